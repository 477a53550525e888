// Stand-in for the Kii cloud SDK (not the real SDK): KiiPushPlugin, the Unity push component that gives this device's push
// token and hands the game the messages the stand-in server keeps for this device, as a phone does: those that came while the
// game was not running at its start (the last one through GetLastMessage, as if the game was opened from its notification),
// one that comes while it runs through OnPushMessageReceived. Each handed over is marked delivered in the store.
using System;
using System.Collections.Generic;
using JsonOrg;
using KiiCorp.Cloud.Storage;
using UnityEngine;

namespace KiiCorp.Cloud.Unity
{
	public class KiiPushPlugin : MonoBehaviour
	{
		public delegate void KiiPushMessageReceivedCallback(ReceivedMessage message);

		public event KiiPushMessageReceivedCallback OnPushMessageReceived;

		string lastMessage;

		/// <summary>The game starts: the last of this device's undelivered messages is the one it was opened with.</summary>
		void Awake()
		{
			List<Dictionary<string, string>> came = Undelivered();
			if (came.Count > 0) lastMessage = Write(came[came.Count - 1]);
		}

		/// <summary>The JSON of the last message this device received (string values), or null.</summary>
		public string GetLastMessage() { return lastMessage; }

		/// <summary>
		/// This device's push token: made once and kept in persistentDataPath, as the push service of a phone keeps it.
		/// </summary>
		static string DeviceToken {
			get {
				string file = System.IO.Path.Combine(Application.persistentDataPath, "KiiPushToken.txt");
				if (!System.IO.File.Exists(file)) System.IO.File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return System.IO.File.ReadAllText(file).Trim();
			}
		}

		/// <summary>Answers this device's push token on the next frame.</summary>
		public void RegisterPush(Action<string, Exception> callback)
		{
			string token = DeviceToken;
			EngineLoop.Post(() => callback(token, null));
		}

		/// <summary>Takes this device's messages not yet delivered from the store, oldest first, and marks them delivered.</summary>
		static List<Dictionary<string, string>> Undelivered()
		{
			var came = new List<Dictionary<string, string>>();
			lock (KiiServer.Gate) {
				List<PushRec> kept;
				if (!KiiServer.Data.Pushes.TryGetValue(DeviceToken, out kept)) return came;
				foreach (PushRec m in kept) {
					if (m.Delivered) continue;
					m.Delivered = true;
					came.Add(m.Data);
				}
				if (came.Count > 0) KiiServer.SaveAccounts();
			}
			return came;
		}

		static string Write(Dictionary<string, string> values)
		{
			var tree = new Dictionary<string, object>();
			foreach (var e in values) tree[e.Key] = e.Value;
			return PlainJson.Write(tree);
		}

		/// <summary>On the next frame, the plugin components of the running game hand their device's new messages to the game.</summary>
		internal static void Deliver()
		{
			EngineLoop.Post(() => {
				foreach (KiiPushPlugin plugin in FindObjectsOfType<KiiPushPlugin>()) {
					foreach (Dictionary<string, string> values in Undelivered()) {
						plugin.lastMessage = Write(values);
						if (plugin.OnPushMessageReceived != null) plugin.OnPushMessageReceived(new ReceivedMessage(values));
					}
				}
			});
		}
	}
}
