// Stand-in for the Kii cloud SDK (not the real SDK): KiiBucket, KiiQuery, KiiClause and KiiQueryResult. Queries are
// evaluated for real by the stand-in server: clauses, the geo distance clause (with its _calculated distance), sort,
// limit and paging.
using System;
using System.Collections.Generic;
using JsonOrg;

namespace KiiCorp.Cloud.Storage
{
	public class KiiBucket
	{
		internal readonly string scope, name;

		internal KiiBucket(string scope, string name)
		{
			this.scope = scope;
			this.name = name;
		}

		public KiiObject NewKiiObject() { return new KiiObject(scope, name, null); }

		public KiiBucketAcl Acl(BucketAction action)
		{
			return new KiiBucketAcl(action, (act, subject) => {
				if (scope == "" || KiiServer.Me != scope) throw new ForbiddenException("only the owner may change the ACL of " + name);
				BucketRec b = KiiServer.Bucket(scope, name, true);
				KiiServer.Grant(b.Acl, act, subject);
				KiiServer.SaveBucket(b);
			});
		}

		/// <summary>The matching objects in order, or null when the bucket was never written to.</summary>
		List<KeyValuePair<ObjRec, Dictionary<string, object>>> Match(KiiQuery query)
		{
			BucketRec b = KiiServer.Bucket(scope, name, false);
			if (b == null) {
				if (!KiiServer.Allowed(KiiServer.Bucket(scope, name, true).Acl, "QUERY_OBJECTS_IN_BUCKET")) throw new ForbiddenException("no permission to query " + name);
				return new List<KeyValuePair<ObjRec, Dictionary<string, object>>>();
			}
			if (!KiiServer.Allowed(b.Acl, "QUERY_OBJECTS_IN_BUCKET")) throw new ForbiddenException("no permission to query " + name);
			var found = new List<KeyValuePair<ObjRec, Dictionary<string, object>>>();
			foreach (ObjRec r in b.Objects.Values) {
				var calc = new Dictionary<string, object>();
				if (query.clause == null || query.clause.Match(r, calc)) found.Add(new KeyValuePair<ObjRec, Dictionary<string, object>>(r, calc));
			}
			// creation order, then the query's sort (stable)
			found.Sort((x, y) => x.Key.Created.CompareTo(y.Key.Created));
			if (query.sortKey != null) {
				var sorted = new List<KeyValuePair<ObjRec, Dictionary<string, object>>>(found);
				int n = 0;
				var order = new Dictionary<ObjRec, int>();
				foreach (var e in found) order[e.Key] = n++;
				sorted.Sort((x, y) => {
					int c = KiiClause.Compare(KiiClause.Field(x.Key, x.Value, query.sortKey), KiiClause.Field(y.Key, y.Value, query.sortKey));
					if (query.descending) c = -c;
					return c != 0 ? c : order[x.Key].CompareTo(order[y.Key]);
				});
				found = sorted;
			}
			return found;
		}

		/// <summary>
		/// Evaluates the query in process under KiiServer.Gate and returns the page at once, where
		/// the Kii SDK sends the query to the Kii Cloud server over the network.
		/// </summary>
		public KiiQueryResult<KiiObject> Query(KiiQuery query)
		{
			lock (KiiServer.Gate) {
				var found = Match(query);
				int limit = query.Limit > 0 ? query.Limit : int.MaxValue;
				var result = new KiiQueryResult<KiiObject>();
				for (int i = query.offset; i < found.Count && result.Count < limit; i++) {
					ObjRec r = found[i].Key;
					var o = new KiiObject(scope, name, r.Id);
					o.Load(r);
					if (found[i].Value.Count > 0) o.fields["_calculated"] = PlainJson.Copy(found[i].Value);
					result.Add(o);
				}
				if (query.offset + result.Count < found.Count) {
					result.next = query.Next(query.offset + result.Count);
					result.nextPage = () => Query(result.next);
				}
				return result;
			}
		}

		public int Count() { return Count(new KiiQuery()); }

		public int Count(KiiQuery query)
		{
			lock (KiiServer.Gate) return Match(query).Count;
		}
	}

	public class KiiQueryResult<T> : List<T>
	{
		internal KiiQuery next;
		internal Func<KiiQueryResult<T>> nextPage;

		public bool HasNext { get { return next != null; } }

		/// <summary>The query for the next page, or null when this is the last one.</summary>
		public KiiQuery NextKiiQuery { get { return next; } }

		public KiiQueryResult<T> GetNextQueryResult()
		{
			if (nextPage == null) throw new InvalidOperationException("there is no next page");
			return nextPage();
		}
	}

	public class KiiQuery
	{
		internal readonly KiiClause clause;
		internal string sortKey;
		internal bool descending;
		internal int offset;

		public KiiQuery() {}

		public KiiQuery(KiiClause clause) { this.clause = clause; }

		/// <summary>The page size; 0 (not set) returns every match.</summary>
		public int Limit { get; set; }

		public void SortByAsc(string key) { sortKey = key; descending = false; }

		public void SortByDesc(string key) { sortKey = key; descending = true; }

		internal KiiQuery Next(int from)
		{
			return new KiiQuery(clause) { sortKey = sortKey, descending = descending, offset = from, Limit = Limit };
		}
	}

	public class KiiClause
	{
		readonly Func<ObjRec, Dictionary<string, object>, bool> test;

		KiiClause(Func<ObjRec, Dictionary<string, object>, bool> test) { this.test = test; }

		internal bool Match(ObjRec r, Dictionary<string, object> calc) { return test(r, calc); }

		/// <summary>A field of a stored object: its own fields, the server's _id/_owner/_created/_modified, or a dotted path.</summary>
		internal static object Field(ObjRec r, Dictionary<string, object> calc, string key)
		{
			switch (key) {
			case "_id": return r.Id;
			case "_owner": return r.Owner;
			case "_created": return r.Created;
			case "_modified": return r.Modified;
			}
			object v = r.Fields;
			if (key.StartsWith("_calculated.")) {
				v = calc;
				key = key.Substring("_calculated.".Length);
			}
			foreach (string part in key.Split('.')) {
				var map = v as Dictionary<string, object>;
				if (map == null || !map.TryGetValue(part, out v)) return null;
			}
			return v;
		}

		static bool IsNumber(object v) { return v is long || v is double; }

		/// <summary>Orders numbers with numbers and strings with strings; a missing value comes first.</summary>
		internal static int Compare(object a, object b)
		{
			if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
			if (IsNumber(a) && IsNumber(b)) return PlainJson.AsDouble(a).CompareTo(PlainJson.AsDouble(b));
			if (a is string sa && b is string sb) return string.CompareOrdinal(sa, sb);
			if (a is bool ba && b is bool bb) return ba.CompareTo(bb);
			return string.CompareOrdinal(a.GetType().Name, b.GetType().Name);
		}

		static bool Same(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b)) return PlainJson.AsDouble(a) == PlainJson.AsDouble(b);
			return a != null && a.Equals(b);
		}

		/// <summary>Whether a field and a value can be ordered against each other.</summary>
		static bool Comparable(object a, object b) { return (IsNumber(a) && IsNumber(b)) || (a is string && b is string); }

		public static KiiClause Equals(string key, object value)
		{
			object v = PlainJson.From(value);
			return new KiiClause((r, c) => Same(Field(r, c, key), v));
		}

		public static KiiClause NotEquals(string key, object value)
		{
			object v = PlainJson.From(value);
			return new KiiClause((r, c) => !Same(Field(r, c, key), v));
		}

		public static KiiClause GreaterThan(string key, object value) { return Ordered(key, value, n => n > 0); }
		public static KiiClause LessThan(string key, object value) { return Ordered(key, value, n => n < 0); }
		public static KiiClause LessThanOrEqual(string key, object value) { return Ordered(key, value, n => n <= 0); }

		static KiiClause Ordered(string key, object value, Func<int, bool> ok)
		{
			object v = PlainJson.From(value);
			return new KiiClause((r, c) => {
				object f = Field(r, c, key);
				return Comparable(f, v) && ok(Compare(f, v));
			});
		}

		public static KiiClause And(params KiiClause[] clauses)
		{
			return new KiiClause((r, c) => {
				foreach (KiiClause k in clauses) if (!k.Match(r, c)) return false;
				return true;
			});
		}

		public static KiiClause Or(params KiiClause[] clauses)
		{
			return new KiiClause((r, c) => {
				foreach (KiiClause k in clauses) if (k.Match(r, c)) return true;
				return false;
			});
		}

		/// <summary>Objects whose point lies within radius metres of center; the distance goes to _calculated[label].</summary>
		public static KiiClause GeoDistance(string key, KiiGeoPoint center, double radius, string label)
		{
			return new KiiClause((r, c) => {
				KiiGeoPoint p = KiiGeoPoint.From(Field(r, c, key));
				if (p == null) return false;
				double d = Metres(center, p);
				if (d > radius) return false;
				if (label != null) c[label] = d;
				return true;
			});
		}

		static double Metres(KiiGeoPoint a, KiiGeoPoint b)
		{
			double rad = Math.PI / 180;
			double dLat = (b.Latitude - a.Latitude) * rad, dLon = (b.Longitude - a.Longitude) * rad;
			double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(a.Latitude * rad) * Math.Cos(b.Latitude * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
			return 2 * 6371000 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
		}
	}
}
