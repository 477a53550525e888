// Stand-in for the Kii cloud SDK (not the real SDK): the in-process stand-in of the Kii server. It keeps the accounts,
// buckets, objects, ACLs, topics and each device's push messages of this app in memory and saves them as JSON files under
// $KII_DATA (default .data/kii), so a second start finds what the first one left. No network is contacted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using JsonOrg;

namespace KiiCorp.Cloud.Storage
{
	internal class UserRec
	{
		public string Id, Name, Password, Email, Displayname, Country;
		public long Created, Modified;
		public Dictionary<string, object> Fields = new Dictionary<string, object>();
		/// <summary>Push installations: device token -> development flag.</summary>
		public Dictionary<string, bool> Installs = new Dictionary<string, bool>();
	}

	internal class ObjRec
	{
		public string Id, Owner;
		public long Created, Modified;
		public Dictionary<string, object> Fields = new Dictionary<string, object>();
		public Dictionary<string, List<string>> Acl = new Dictionary<string, List<string>>();
	}

	internal class BucketRec
	{
		public string Scope, Name;
		public Dictionary<string, List<string>> Acl = new Dictionary<string, List<string>>();
		public Dictionary<string, ObjRec> Objects = new Dictionary<string, ObjRec>();
	}

	internal class TopicRec
	{
		public string Scope, Name;
		public Dictionary<string, List<string>> Acl = new Dictionary<string, List<string>>();
		public List<string> Subscribers = new List<string>();
		public List<Dictionary<string, object>> Messages = new List<Dictionary<string, object>>();
	}

	/// <summary>A push message kept for one device until the device has it: its values as the device gets them (strings).</summary>
	internal class PushRec
	{
		public string Sender;
		public long Time;
		public Dictionary<string, string> Data = new Dictionary<string, string>();
		public bool Delivered;
	}

	internal class Accounts
	{
		public Dictionary<string, UserRec> Users = new Dictionary<string, UserRec>();
		public Dictionary<string, string> Tokens = new Dictionary<string, string>();
		public Dictionary<string, TopicRec> Topics = new Dictionary<string, TopicRec>();
		/// <summary>The push service's messages for each device: device token -> the messages sent to it, oldest first.</summary>
		public Dictionary<string, List<PushRec>> Pushes = new Dictionary<string, List<PushRec>>();
	}

	internal static class KiiServer
	{
		internal const string Anonymous = "ANONYMOUS_USER", AnyAuthenticated = "ANY_AUTHENTICATED_USER";
		internal static readonly object Gate = new object();
		static string dir;
		static bool written;
		static Accounts accounts;
		static Dictionary<string, BucketRec> buckets;
		static long lastTime;

		/// <summary>The data of the folder $KII_DATA names, read again when the variable points elsewhere or the folder was removed.</summary>
		internal static Accounts Data {
			get {
				string d = Path.GetFullPath(Environment.GetEnvironmentVariable("KII_DATA") ?? Path.Combine(".data", "kii"));
				if (d != dir || (written && !Directory.Exists(d))) {
					dir = d;
					written = Directory.Exists(d);
					string file = Path.Combine(dir, "accounts.json");
					accounts = File.Exists(file) ? JsonSerializer.Deserialize<Accounts>(File.ReadAllText(file), PlainJson.Options) : new Accounts();
					buckets = new Dictionary<string, BucketRec>();
					string bdir = Path.Combine(dir, "buckets");
					if (Directory.Exists(bdir)) {
						foreach (string f in Directory.GetFiles(bdir, "*.json")) {
							BucketRec b = JsonSerializer.Deserialize<BucketRec>(File.ReadAllText(f), PlainJson.Options);
							buckets[b.Scope + "/" + b.Name] = b;
						}
					}
				}
				return accounts;
			}
		}

		internal static void SaveAccounts()
		{
			Directory.CreateDirectory(dir);
			written = true;
			File.WriteAllText(Path.Combine(dir, "accounts.json"), JsonSerializer.Serialize(accounts, PlainJson.Options));
		}

		internal static void SaveBucket(BucketRec b)
		{
			string bdir = Path.Combine(dir, "buckets");
			Directory.CreateDirectory(bdir);
			written = true;
			string name = (b.Scope == "" ? "app" : "user." + b.Scope) + "." + b.Name + ".json";
			File.WriteAllText(Path.Combine(bdir, name), JsonSerializer.Serialize(b, PlainJson.Options));
		}

		/// <summary>Milliseconds since 1970, strictly rising so _modified orders every save.</summary>
		internal static long Now()
		{
			lastTime = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), lastTime + 1);
			return lastTime;
		}

		internal static string NewId() { return Guid.NewGuid().ToString("N"); }

		/// <summary>The bucket record; with create false a bucket never written to gives null.</summary>
		internal static BucketRec Bucket(string scope, string name, bool create)
		{
			Accounts loaded = Data; // reads the folder first
			BucketRec b;
			if (!buckets.TryGetValue(scope + "/" + name, out b) && create) {
				b = new BucketRec { Scope = scope, Name = name };
				// app buckets: any logged-in user creates and queries; user buckets: their owner only
				string who = scope == "" ? AnyAuthenticated : scope;
				b.Acl["CREATE_OBJECTS_IN_BUCKET"] = new List<string> { who };
				b.Acl["QUERY_OBJECTS_IN_BUCKET"] = new List<string> { who };
				buckets[scope + "/" + name] = b;
			}
			return b;
		}

		internal static TopicRec Topic(string scope, string name, bool create)
		{
			TopicRec t;
			if (!Data.Topics.TryGetValue(scope + "/" + name, out t) && create) {
				t = new TopicRec { Scope = scope, Name = name };
				t.Acl["SUBSCRIBE_TO_TOPIC"] = new List<string> { scope == "" ? AnyAuthenticated : scope };
				Data.Topics[scope + "/" + name] = t;
			}
			return t;
		}

		internal static string Me { get { return KiiUser.CurrentUser == null ? null : KiiUser.CurrentUser.ID; } }

		/// <summary>Whether an ACL list names the current user: by id, as any logged-in user, or as anyone (anonymous).</summary>
		internal static bool Allowed(Dictionary<string, List<string>> acl, string action)
		{
			List<string> who;
			if (!acl.TryGetValue(action, out who)) return false;
			string me = Me;
			return who.Contains(Anonymous) || (me != null && (who.Contains(AnyAuthenticated) || who.Contains(me)));
		}

		internal static void Grant(Dictionary<string, List<string>> acl, string action, string subject)
		{
			List<string> who;
			if (!acl.TryGetValue(action, out who)) acl[action] = who = new List<string>();
			if (!who.Contains(subject)) who.Add(subject);
		}

		internal static UserRec RequireLogin()
		{
			UserRec u;
			if (Me == null || !Data.Users.TryGetValue(Me, out u)) throw new UnauthorizedException("login required");
			return u;
		}

		internal static UserRec UserByName(string name)
		{
			foreach (UserRec u in Data.Users.Values) if (u.Name == name) return u;
			return null;
		}

		internal static UserRec UserByEmail(string email)
		{
			foreach (UserRec u in Data.Users.Values) if (u.Email != null && u.Email == email) return u;
			return null;
		}

		internal static string Hash(string password)
		{
			return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(password ?? "")));
		}

		/// <summary>The stand-in's mail server: each mail to an address is appended to $KII_DATA/mail/ADDRESS.txt.</summary>
		internal static void Mail(string address, string text)
		{
			string mdir = Path.Combine(dir, "mail");
			Directory.CreateDirectory(mdir);
			File.AppendAllText(Path.Combine(mdir, address + ".txt"), text + "\n");
		}
	}
}
