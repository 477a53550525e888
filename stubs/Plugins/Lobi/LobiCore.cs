// Stand-in for the Lobi game-service SDK (not the real library): the service keeps its accounts and every score sent
// in a file beside the Kii stand-in's store, $KII_DATA/lobi.json (KII_DATA defaults to .data/kii), so a later start and
// the other devices (GAME_DATA) on that store find them; a device keeps its own account's uid, persistentDataPath/lobi.txt.
// Account calls keep their values and answer success, on the next frame, by sending a JSON message to the
// method the caller names on the GameObject the caller names (as the native bridge does).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	/// <summary>The service's store, this device's account and the way answers reach the callers; shared by the bridges.</summary>
	static class LobiService
	{
		internal class User
		{
			public string uid;
			public string name;
			public string icon = string.Empty;
		}

		internal class Sent
		{
			public string uid;
			public long score;
			public DateTime at;
		}

		/// <summary>What the service keeps: every account signed up, by uid, and every score sent, by ranking.</summary>
		internal class Store
		{
			public Dictionary<string, User> users = new Dictionary<string, User>();
			public Dictionary<string, List<Sent>> rankings = new Dictionary<string, List<Sent>>();
		}

		/// <summary>Held while the store is read, changed and written back.</summary>
		internal static readonly object Gate = new object();
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		internal static string baseName;
		/// <summary>Name and icon set before any signup on this device; the next signup takes them.</summary>
		internal static string pendingName, pendingIcon;

		static string StoreFile { get { return Path.Combine(Environment.GetEnvironmentVariable("KII_DATA") ?? Path.Combine(".data", "kii"), "lobi.json"); } }
		static string DeviceFile { get { return Path.Combine(Application.persistentDataPath, "lobi.txt"); } }

		/// <summary>The store as its file holds it; empty when nothing was kept yet.</summary>
		internal static Store Load()
		{
			return File.Exists(StoreFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(StoreFile), Options) : new Store();
		}

		internal static void Save(Store store)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(StoreFile)));
			File.WriteAllText(StoreFile, JsonSerializer.Serialize(store, Options));
		}

		/// <summary>This device's account, null until a signup on this device.</summary>
		internal static User Self(Store store)
		{
			User user = null;
			if (File.Exists(DeviceFile)) store.users.TryGetValue(File.ReadAllText(DeviceFile).Trim(), out user);
			return user;
		}

		internal static void SetSelf(User user)
		{
			File.WriteAllText(DeviceFile, user.uid);
		}

		/// <summary>Calls objectName.method(message) at the start of the next frame, like UnitySendMessage.</summary>
		internal static void Answer(string objectName, string method, Dictionary<string, object> result)
		{
			string message = MiniJSON.Json.Serialize(new Dictionary<string, object> { { "result", result } });
			EngineLoop.Post(() => {
				GameObject target = GameObject.Find(objectName);
				if (target != null) target.SendMessage(method, message);
				else Debug.LogWarning("Lobi: no GameObject named " + objectName + " for " + method);
			});
		}

		internal static void AnswerSuccess(string objectName, string method, bool success)
		{
			Answer(objectName, method, new Dictionary<string, object> { { "success", success ? "1" : "0" } });
		}
	}

	public static class LobiCoreBridge
	{
		/// <summary>True once this device has signed up an account.</summary>
		public static bool IsReady()
		{
			lock (LobiService.Gate) return LobiService.Self(LobiService.Load()) != null;
		}

		public static void SetAccountBaseName(string baseName)
		{
			LobiService.baseName = baseName;
		}
	}

	public static class LobiCoreAPIBridge
	{
		/// <summary>Makes a new account named baseName, kept by the service and used on this device from now on; a device
		/// that has signed up keeps its account.</summary>
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName)
		{
			lock (LobiService.Gate) {
				LobiService.Store store = LobiService.Load();
				if (LobiService.Self(store) == null) {
					LobiService.User user = new LobiService.User {
						uid = "lobi" + (store.users.Count + 1),
						name = LobiService.pendingName ?? baseName ?? LobiService.baseName,
						icon = LobiService.pendingIcon ?? string.Empty
					};
					store.users[user.uid] = user;
					LobiService.Save(store);
					LobiService.SetSelf(user);
				}
				LobiService.pendingName = LobiService.pendingIcon = null;
			}
			LobiService.AnswerSuccess(gameObjectName, callbackMethodName, true);
		}

		public static void UpdateUserName(string gameObjectName, string callbackMethodName, string name)
		{
			lock (LobiService.Gate) {
				LobiService.Store store = LobiService.Load();
				LobiService.User self = LobiService.Self(store);
				if (self != null) { self.name = name; LobiService.Save(store); }
				else LobiService.pendingName = name;
			}
			LobiService.AnswerSuccess(gameObjectName, callbackMethodName, true);
		}

		public static void UpdateUserIcon(string gameObjectName, string callbackMethodName, string iconPath)
		{
			lock (LobiService.Gate) {
				LobiService.Store store = LobiService.Load();
				LobiService.User self = LobiService.Self(store);
				if (self != null) { self.icon = iconPath; LobiService.Save(store); }
				else LobiService.pendingIcon = iconPath;
			}
			LobiService.AnswerSuccess(gameObjectName, callbackMethodName, true);
		}
	}
}
