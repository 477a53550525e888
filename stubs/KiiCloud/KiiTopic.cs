// Stand-in for the Kii cloud SDK (not the real SDK): topics and push. A topic on the stand-in server keeps its
// subscribers and every message sent to it. A message is kept in the store for each device on which its subscribers installed
// push, until that device's KiiPushPlugin hands it to the game. App-scope topics count as made by the app's administrator, so
// they exist; on this server any logged-in user may send to a topic.
using System;
using System.Collections.Generic;
using JsonOrg;
using KiiCorp.Cloud.Unity;

namespace KiiCorp.Cloud.Storage
{
	public class KiiTopic
	{
		internal readonly string scope, name;

		internal KiiTopic(string scope, string name)
		{
			this.scope = scope;
			this.name = name;
		}

		public Uri Uri { get { return new Uri("kiicloud://" + (scope == "" ? "" : "users/" + scope + "/") + "topics/" + name); } }

		internal TopicRec Rec()
		{
			TopicRec t = KiiServer.Topic(scope, name, scope == "");
			if (t == null) throw new NotFoundException("TOPIC_NOT_FOUND");
			return t;
		}

		public bool Exists()
		{
			lock (KiiServer.Gate) return scope == "" || KiiServer.Topic(scope, name, false) != null;
		}

		public void Save()
		{
			lock (KiiServer.Gate) {
				if (scope == "" || KiiServer.Me != scope) throw new ForbiddenException("only the user may create its topics");
				if (KiiServer.Topic(scope, name, false) != null) throw new ConflictException("TOPIC_ALREADY_EXISTS");
				KiiServer.Topic(scope, name, true);
				KiiServer.SaveAccounts();
			}
		}

		public void Delete()
		{
			lock (KiiServer.Gate) {
				Rec();
				if (KiiServer.Me != scope) throw new ForbiddenException("only the owner may delete the topic");
				KiiServer.Data.Topics.Remove(scope + "/" + name);
				KiiServer.SaveAccounts();
			}
		}

		public KiiTopicAcl Acl(TopicAction action)
		{
			return new KiiTopicAcl(action, (act, subject) => {
				TopicRec t = Rec();
				if (scope == "" || KiiServer.Me != scope) throw new ForbiddenException("only the owner may change the ACL of the topic");
				KiiServer.Grant(t.Acl, act, subject);
				KiiServer.SaveAccounts();
			});
		}

		public void SendMessage(KiiPushMessage message)
		{
			lock (KiiServer.Gate) {
				KiiServer.RequireLogin();
				TopicRec t = Rec();
				var sent = new Dictionary<string, object> {
					{ "sender", KiiServer.Me }, { "time", KiiServer.Now() }, { "data", PlainJson.Copy(message.data) },
					{ "gcm", PlainJson.Copy(message.gcm) }, { "apns", PlainJson.Copy(message.apns) } };
				t.Messages.Add(sent);
				var values = new Dictionary<string, string>();
				foreach (var e in message.data) values[e.Key] = PlainJson.AsString(e.Value);
				foreach (string uid in t.Subscribers) {
					UserRec u;
					if (!KiiServer.Data.Users.TryGetValue(uid, out u)) continue;
					foreach (var i in u.Installs) {
						if (!(i.Value ? message.development : message.production)) continue;
						List<PushRec> kept;
						if (!KiiServer.Data.Pushes.TryGetValue(i.Key, out kept)) KiiServer.Data.Pushes[i.Key] = kept = new List<PushRec>();
						kept.Add(new PushRec { Sender = KiiServer.Me, Time = (long)sent["time"], Data = new Dictionary<string, string>(values) });
					}
				}
				KiiServer.SaveAccounts();
				KiiPushPlugin.Deliver();
			}
		}

		/// <summary>Sends now; the callback gets the message and the exception (null on success) on the next frame.</summary>
		public void SendMessage(KiiPushMessage message, Action<KiiPushMessage, Exception> callback)
		{
			Exception error = null;
			try { SendMessage(message); } catch (Exception e) { error = e; }
			UnityEngine.EngineLoop.Post(() => callback(message, error));
		}
	}

	public class KiiPushSubscription
	{
		readonly string user;

		internal KiiPushSubscription(string user) { this.user = user; }

		public bool IsSubscribed(KiiTopic topic)
		{
			lock (KiiServer.Gate) {
				TopicRec t = KiiServer.Topic(topic.scope, topic.name, false);
				return t != null && t.Subscribers.Contains(user);
			}
		}

		public void Subscribe(KiiTopic topic)
		{
			lock (KiiServer.Gate) {
				KiiServer.RequireLogin();
				if (KiiServer.Me != user) throw new ForbiddenException("only the user may subscribe itself");
				TopicRec t = topic.Rec();
				if (t.Scope != user && !KiiServer.Allowed(t.Acl, "SUBSCRIBE_TO_TOPIC")) throw new ForbiddenException("no permission to subscribe to the topic");
				if (t.Subscribers.Contains(user)) throw new ConflictException("already subscribed");
				t.Subscribers.Add(user);
				KiiServer.SaveAccounts();
			}
		}
	}

	public class KiiPushInstallation
	{
		/// <summary>
		/// This stub's enum has only IOS, while the SDK's DeviceType also has ANDROID.
		/// </summary>
		public enum DeviceType { IOS }

		readonly bool development;

		internal KiiPushInstallation(bool development) { this.development = development; }

		/// <summary>Installs push for the logged-in user on the device of that token; the callback gets null or the exception on the next frame.</summary>
		public void Install(string deviceToken, DeviceType type, Action<Exception> callback)
		{
			Exception error = null;
			try {
				lock (KiiServer.Gate) {
					// The type argument is ignored in this stub: only the token and the
					// development flag are stored for the logged-in user. The SDK registers the
					// installation together with its device type.
					KiiServer.RequireLogin().Installs[deviceToken] = development;
					KiiServer.SaveAccounts();
				}
			} catch (Exception e) { error = e; }
			UnityEngine.EngineLoop.Post(() => callback(error));
		}
	}

	public class KiiPushMessageData
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public KiiPushMessageData Put(string key, object value)
		{
			values[key] = PlainJson.From(value);
			return this;
		}
	}

	public class GCMData
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public GCMData Put(string key, string value)
		{
			values[key] = value;
			return this;
		}
	}

	public class APNSData
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public APNSData Put(string key, string value)
		{
			values[key] = value;
			return this;
		}
	}

	public class GCMMessage
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static Builder CreateBuilder() { return new Builder(); }

		public class Builder
		{
			readonly GCMMessage m = new GCMMessage();

			public Builder WithRestrictedPackageName(string name) { m.values["restrictedPackageName"] = name; return this; }
			public Builder WithTimeToLive(int seconds) { m.values["timeToLive"] = (long)seconds; return this; }
			public Builder WithGCMData(GCMData data) { m.values["data"] = PlainJson.Copy(data.values); return this; }
			public GCMMessage Build() { return m; }
		}
	}

	public class APNSMessage
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static Builder CreateBuilder() { return new Builder(); }

		public class Builder
		{
			readonly APNSMessage m = new APNSMessage();

			public Builder WithSound(string sound) { m.values["sound"] = sound; return this; }
			public Builder WithBadge(int badge) { m.values["badge"] = (long)badge; return this; }
			public Builder WithAlertBody(string body) { m.values["alert"] = body; return this; }
			public Builder WithAPNSData(APNSData data) { m.values["data"] = PlainJson.Copy(data.values); return this; }
			public APNSMessage Build() { return m; }
		}
	}

	public class KiiPushMessage
	{
		internal Dictionary<string, object> data, gcm = new Dictionary<string, object>(), apns = new Dictionary<string, object>();
		internal bool development = true, production = true;

		public static Builder BuildWith(KiiPushMessageData data) { return new Builder(data); }

		public class Builder
		{
			readonly KiiPushMessage m = new KiiPushMessage();

			internal Builder(KiiPushMessageData data) { m.data = (Dictionary<string, object>)PlainJson.Copy(data.values); }

			public Builder WithGCMMessage(GCMMessage message) { m.gcm = message.values; return this; }
			public Builder WithAPNSMessage(APNSMessage message) { m.apns = message.values; return this; }
			public Builder SendToDevelopment(bool flag) { m.development = flag; return this; }
			public Builder SendToProduction(bool flag) { m.production = flag; return this; }
			public KiiPushMessage Build() { return m; }
		}
	}

	/// <summary>A push message as the device receives it: every value arrives as a string.</summary>
	public class ReceivedMessage
	{
		public enum MessageType { PUSH_TO_APP, PUSH_TO_USER, DIRECT_PUSH }

		readonly Dictionary<string, string> values;

		internal ReceivedMessage(Dictionary<string, string> values) { this.values = values; }

		/// <summary>Messages sent to a topic are pushes to the user.</summary>
		public MessageType PushMessageType { get { return MessageType.PUSH_TO_USER; } }

		public bool Has(string key) { return values.ContainsKey(key); }

		public string GetString(string key) { return values[key]; }

		public int GetInt(string key) { return int.Parse(values[key], System.Globalization.CultureInfo.InvariantCulture); }
	}
}
