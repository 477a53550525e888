// Stand-in for the Kii cloud SDK (not the real SDK): JsonOrg.JsonObject, a real JSON object with parsing back,
// and the plain JSON tree (string, long, double, bool, null, Dictionary<string, object>, List<object>) the stand-in keeps values in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonOrg
{
	public class JsonObject
	{
		internal readonly Dictionary<string, object> map;

		public JsonObject() { map = new Dictionary<string, object>(); }

		/// <summary>Parses JSON text; anything but an object throws JsonException.</summary>
		public JsonObject(string json)
		{
			map = PlainJson.Parse(json) as Dictionary<string, object>;
			if (map == null) throw new JsonException("not a JSON object");
		}

		internal JsonObject(Dictionary<string, object> values) { map = values; }

		public JsonObject Put(string key, object value)
		{
			// A null value is stored under the key, so Has then returns true. In org.json, on
			// which the SDK's JsonObject is modelled, put with null removes the key instead.
			map[key] = PlainJson.From(value);
			return this;
		}

		public bool Has(string key) { return map.ContainsKey(key); }

		public string GetString(string key) { return PlainJson.AsString(Get(key)); }

		public double GetDouble(string key) { return PlainJson.AsDouble(Get(key)); }

		object Get(string key)
		{
			object v;
			if (!map.TryGetValue(key, out v)) throw new JsonException("no value for " + key);
			return v;
		}

		public override string ToString() { return PlainJson.Write(map); }
	}

	/// <summary>Conversion between .NET values, the plain JSON tree and JSON text (not part of the SDK's surface).</summary>
	internal static class PlainJson
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions {
			IncludeFields = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			Converters = { new TreeConverter() }
		};

		internal static object Parse(string json) { return JsonSerializer.Deserialize<object>(json, Options); }

		internal static string Write(object tree) { return JsonSerializer.Serialize<object>(tree, Options); }

		/// <summary>A value as the tree keeps it; throws ArgumentException for a type JSON cannot hold.</summary>
		internal static object From(object v)
		{
			switch (v) {
			case null: return null;
			case string s: return s;
			case bool b: return b;
			case int or long or short or byte or sbyte or ushort or uint: return Convert.ToInt64(v);
			case float f: return (double)f;
			case double or decimal: return Convert.ToDouble(v);
			case byte[] bytes: return Convert.ToBase64String(bytes);
			case JsonObject j: return Copy(j.map);
			case IDictionary d:
				var map = new Dictionary<string, object>();
				foreach (DictionaryEntry e in d) map[(string)e.Key] = From(e.Value);
				return map;
			case IEnumerable list:
				var items = new List<object>();
				foreach (object o in list) items.Add(From(o));
				return items;
			}
			throw new ArgumentException("a JSON value cannot be a " + v.GetType().Name);
		}

		internal static object Copy(object v)
		{
			if (v is Dictionary<string, object> d) {
				var map = new Dictionary<string, object>();
				foreach (var e in d) map[e.Key] = Copy(e.Value);
				return map;
			}
			if (v is List<object> l) return l.ConvertAll(Copy);
			return v;
		}

		internal static string AsString(object v)
		{
			switch (v) {
			case null: return null;
			case string s: return s;
			case bool b: return b ? "true" : "false";
			case long l: return l.ToString(CultureInfo.InvariantCulture);
			case double d: return d.ToString("R", CultureInfo.InvariantCulture);
			}
			return Write(v);
		}

		internal static double AsDouble(object v)
		{
			switch (v) {
			case long l: return l;
			case double d: return d;
			case string s: return double.Parse(s, CultureInfo.InvariantCulture);
			}
			throw new FormatException("not a number: " + AsString(v));
		}

		internal static long AsLong(object v) { return v is long l ? l : (long)AsDouble(v); }

		internal static bool AsBool(object v)
		{
			if (v is bool b) return b;
			if (v is string s && (s == "true" || s == "false")) return s == "true";
			throw new FormatException("not a boolean: " + AsString(v));
		}

		sealed class TreeConverter : JsonConverter<object>
		{
			public override object Read(ref Utf8JsonReader r, Type type, JsonSerializerOptions o)
			{
				switch (r.TokenType) {
				case JsonTokenType.StartObject:
					var map = new Dictionary<string, object>();
					while (r.Read() && r.TokenType != JsonTokenType.EndObject) {
						string key = r.GetString();
						r.Read();
						map[key] = Read(ref r, type, o);
					}
					return map;
				case JsonTokenType.StartArray:
					var list = new List<object>();
					while (r.Read() && r.TokenType != JsonTokenType.EndArray) list.Add(Read(ref r, type, o));
					return list;
				case JsonTokenType.String: return r.GetString();
				case JsonTokenType.Number: return r.TryGetInt64(out long l) ? l : r.GetDouble();
				case JsonTokenType.True: return true;
				case JsonTokenType.False: return false;
				}
				return null;
			}

			public override void Write(Utf8JsonWriter w, object v, JsonSerializerOptions o)
			{
				switch (v) {
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case long l: w.WriteNumberValue(l); break;
				case double d: w.WriteNumberValue(d); break;
				case Dictionary<string, object> map:
					w.WriteStartObject();
					foreach (var e in map) { w.WritePropertyName(e.Key); Write(w, e.Value, o); }
					w.WriteEndObject();
					break;
				case List<object> list:
					w.WriteStartArray();
					foreach (object e in list) Write(w, e, o);
					w.WriteEndArray();
					break;
				default: JsonSerializer.Serialize(w, v, v.GetType(), o); break;
				}
			}
		}
	}
}
