// Stand-in for the Kii cloud SDK (not the real SDK): KiiPushPlugin, the Unity push component that gives this device's push
// token and hands each message sent to this device to the game (GetLastMessage, OnPushMessageReceived).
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

		/// <summary>On the next frame, hands the message to the plugin components when this device is one of those it goes to.</summary>
		internal static void Deliver(List<string> devices, Dictionary<string, object> data)
		{
			var values = new Dictionary<string, string>();
			var tree = new Dictionary<string, object>();
			foreach (var e in data) tree[e.Key] = values[e.Key] = PlainJson.AsString(e.Value);
			string json = PlainJson.Write(tree);
			EngineLoop.Post(() => {
				if (!devices.Contains(DeviceToken)) return;
				foreach (KiiPushPlugin plugin in FindObjectsOfType<KiiPushPlugin>()) {
					plugin.lastMessage = json;
					if (plugin.OnPushMessageReceived != null) plugin.OnPushMessageReceived(new ReceivedMessage(values));
				}
			});
		}
	}
}
