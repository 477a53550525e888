// Stand-in for the Kii cloud SDK (not the real SDK): KiiObject and KiiGeoPoint. Objects are saved in buckets of the
// stand-in server; reads and writes are checked against the object's and the bucket's ACL for the current user.
using System;
using System.Collections.Generic;
using System.Linq;
using JsonOrg;

namespace KiiCorp.Cloud.Storage
{
	public class KiiGeoPoint
	{
		public double Latitude { get; private set; }
		public double Longitude { get; private set; }

		public KiiGeoPoint(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		internal Dictionary<string, object> ToJson()
		{
			return new Dictionary<string, object> { { "_type", "point" }, { "lat", Latitude }, { "lon", Longitude } };
		}

		internal static KiiGeoPoint From(object v)
		{
			var map = v as Dictionary<string, object>;
			if (map == null || !map.ContainsKey("lat") || !map.ContainsKey("lon")) return null;
			return new KiiGeoPoint(PlainJson.AsDouble(map["lat"]), PlainJson.AsDouble(map["lon"]));
		}
	}

	public class KiiObject
	{
		/// <summary>Fields the server keeps itself, never stored among the object's own.</summary>
		static readonly HashSet<string> Reserved = new HashSet<string> { "_id", "_owner", "_created", "_modified", "_version", "_calculated" };

		internal readonly string scope, bucket;
		internal string id;
		internal Dictionary<string, object> fields = new Dictionary<string, object>();
		readonly HashSet<string> changed = new HashSet<string>();
		readonly List<KeyValuePair<string, string>> pendingAcl = new List<KeyValuePair<string, string>>();

		internal KiiObject(string scope, string bucket, string id)
		{
			this.scope = scope;
			this.bucket = bucket;
			this.id = id;
		}

		/// <summary>kiicloud://buckets/B/objects/ID or kiicloud://users/U/buckets/B/objects/ID; the object is not read until Refresh.</summary>
		public static KiiObject CreateByUri(Uri uri)
		{
			if (uri == null || uri.Scheme != "kiicloud") throw new ArgumentException("not a Kii object URI: " + uri);
			string[] p = (uri.Host + uri.AbsolutePath).Trim('/').Split('/');
			if (p.Length == 4 && p[0] == "buckets" && p[2] == "objects") return new KiiObject("", p[1], p[3]);
			if (p.Length == 6 && p[0] == "users" && p[2] == "buckets" && p[4] == "objects") return new KiiObject(p[1], p[3], p[5]);
			throw new ArgumentException("not a Kii object URI: " + uri);
		}

		public Uri Uri {
			get {
				if (id == null) return null;
				return new Uri("kiicloud://" + (scope == "" ? "" : "users/" + scope + "/") + "buckets/" + bucket + "/objects/" + id);
			}
		}

		public object this[string key] {
			get { object v; return fields.TryGetValue(key, out v) ? PlainJson.Copy(v) : null; }
			set {
				fields[key] = PlainJson.From(value);
				changed.Add(key);
			}
		}

		public void SetGeoPoint(string key, KiiGeoPoint point)
		{
			fields[key] = point.ToJson();
			changed.Add(key);
		}

		/// <summary>The object's own keys; names starting with "_" are the SDK's (e.g. a "_URI" the caller set) and are left out.</summary>
		public IEnumerable<string> Keys() { return fields.Keys.Where(k => !k.StartsWith("_")).ToList(); }
		public bool Has(string key) { return fields.ContainsKey(key); }

		public void Remove(string key)
		{
			fields.Remove(key);
			changed.Remove(key);
		}

		public int GetInt(string key) { return (int)PlainJson.AsLong(Get(key)); }
		public long GetLong(string key) { return PlainJson.AsLong(Get(key)); }
		public double GetDouble(string key) { return PlainJson.AsDouble(Get(key)); }
		public string GetString(string key) { return PlainJson.AsString(Get(key)); }
		public bool GetBoolean(string key) { return PlainJson.AsBool(Get(key)); }
		public byte[] GetByteArray(string key) { return Convert.FromBase64String(GetString(key)); }

		public KiiGeoPoint GetGeoPoint(string key)
		{
			KiiGeoPoint p = KiiGeoPoint.From(Get(key));
			if (p == null) throw new FormatException(key + " is not a geo point");
			return p;
		}

		public JsonObject GetJsonObject(string key)
		{
			var map = Get(key) as Dictionary<string, object>;
			if (map == null) throw new FormatException(key + " is not a JSON object");
			return new JsonObject((Dictionary<string, object>)PlainJson.Copy(map));
		}

		object Get(string key)
		{
			object v;
			if (!fields.TryGetValue(key, out v)) throw new KeyNotFoundException(key);
			return v;
		}

		public KiiObjectAcl Acl(ObjectAction action)
		{
			return new KiiObjectAcl(action, (act, subject) => {
				if (id == null) { pendingAcl.Add(new KeyValuePair<string, string>(act, subject)); return; }
				BucketRec b;
				ObjRec r = Find(out b);
				if (KiiServer.Me == null || (r.Owner != KiiServer.Me && b.Scope != KiiServer.Me)) throw new ForbiddenException("only the owner may change the ACL");
				KiiServer.Grant(r.Acl, act, subject);
				KiiServer.SaveBucket(b);
			});
		}

		ObjRec Find(out BucketRec b)
		{
			b = KiiServer.Bucket(scope, bucket, false);
			ObjRec r;
			if (b == null || !b.Objects.TryGetValue(id, out r)) throw new NotFoundException("OBJECT_NOT_FOUND");
			return r;
		}

		/// <summary>Read: the owner, the owner of the user bucket, a READ grant, or the bucket's query permission.</summary>
		internal static bool CanRead(BucketRec b, ObjRec r)
		{
			return (KiiServer.Me != null && (r.Owner == KiiServer.Me || b.Scope == KiiServer.Me)) ||
				KiiServer.Allowed(r.Acl, "READ_EXISTING_OBJECT") || KiiServer.Allowed(b.Acl, "QUERY_OBJECTS_IN_BUCKET");
		}

		static bool CanWrite(BucketRec b, ObjRec r)
		{
			return (KiiServer.Me != null && (r.Owner == KiiServer.Me || b.Scope == KiiServer.Me)) || KiiServer.Allowed(r.Acl, "WRITE_EXISTING_OBJECT");
		}

		/// <summary>Sends the fields set since the last read (all of a new object).</summary>
		public void Save() { Write(false); }

		/// <summary>Saves now; the callback gets the object and the exception (null on success) on the next frame.</summary>
		public void Save(Action<KiiObject, Exception> callback)
		{
			Exception error = null;
			// Unlike the Kii SDK, whose callback form runs the save in the background and returns
			// at once, this stub finishes the save on the calling thread before returning and
			// defers only the callback.
			try { Write(false); } catch (Exception e) { error = e; }
			UnityEngine.EngineLoop.Post(() => callback(this, error));
		}

		/// <summary>
		/// The overwrite argument is ignored here, so every call replaces the stored fields; in the
		/// Kii SDK, false makes the save fail when the object changed on the server since it was
		/// last read.
		/// </summary>
		public void SaveAllFields(bool overwrite) { Write(true); }

		void Write(bool all)
		{
			lock (KiiServer.Gate) {
				BucketRec b = KiiServer.Bucket(scope, bucket, true);
				ObjRec r;
				long now = KiiServer.Now();
				if (id != null && b.Objects.TryGetValue(id, out r)) {
					if (!CanWrite(b, r)) throw new ForbiddenException("no permission to write the object");
					if (all) r.Fields.Clear();
					foreach (var e in fields) {
						if (!Reserved.Contains(e.Key) && (all || changed.Contains(e.Key))) r.Fields[e.Key] = PlainJson.Copy(e.Value);
					}
				} else {
					if (!KiiServer.Allowed(b.Acl, "CREATE_OBJECTS_IN_BUCKET")) throw new ForbiddenException("no permission to create objects in " + bucket);
					r = new ObjRec { Id = id ?? KiiServer.NewId(), Owner = KiiServer.Me, Created = now };
					if (r.Owner != null) {
						KiiServer.Grant(r.Acl, "READ_EXISTING_OBJECT", r.Owner);
						KiiServer.Grant(r.Acl, "WRITE_EXISTING_OBJECT", r.Owner);
					}
					foreach (var e in fields) if (!Reserved.Contains(e.Key)) r.Fields[e.Key] = PlainJson.Copy(e.Value);
					foreach (var g in pendingAcl) KiiServer.Grant(r.Acl, g.Key, g.Value);
					pendingAcl.Clear();
					b.Objects[r.Id] = r;
					id = r.Id;
				}
				r.Modified = now;
				KiiServer.SaveBucket(b);
				Load(r);
			}
		}

		internal void Load(ObjRec r)
		{
			fields = (Dictionary<string, object>)PlainJson.Copy(r.Fields);
			changed.Clear();
		}

		public void Refresh()
		{
			lock (KiiServer.Gate) {
				if (id == null) throw new InvalidOperationException("the object is not saved");
				BucketRec b;
				ObjRec r = Find(out b);
				if (!CanRead(b, r)) throw new ForbiddenException("no permission to read the object");
				Load(r);
			}
		}

		public void Delete()
		{
			lock (KiiServer.Gate) {
				if (id == null) throw new InvalidOperationException("the object is not saved");
				BucketRec b;
				ObjRec r = Find(out b);
				if (!CanWrite(b, r)) throw new ForbiddenException("no permission to delete the object");
				b.Objects.Remove(id);
				KiiServer.SaveBucket(b);
			}
		}
	}
}
