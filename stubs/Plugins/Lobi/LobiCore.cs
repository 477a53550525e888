// Stand-in for the Lobi game-service SDK (not the real library): one account kept in this process.
// Account calls keep their values and answer success, on the next frame, by sending a JSON message to the
// method the caller names on the GameObject the caller names (as the native bridge does).
using System.Collections.Generic;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	/// <summary>The account and the way answers reach the callers; shared by the bridges.</summary>
	static class LobiService
	{
		internal class User
		{
			internal string uid;
			internal string name;
			internal string icon = string.Empty;
		}

		/// <summary>Every account signed up in this process, by uid.</summary>
		internal static readonly Dictionary<string, User> users = new Dictionary<string, User>();
		/// <summary>The signed-up account in use, null until the first signup.</summary>
		internal static User self;
		internal static string baseName;
		/// <summary>Name and icon set before any signup; the next signup takes them.</summary>
		internal static string pendingName, pendingIcon;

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
		/// <summary>True once an account has been signed up.</summary>
		public static bool IsReady()
		{
			return LobiService.self != null;
		}

		public static void SetAccountBaseName(string baseName)
		{
			LobiService.baseName = baseName;
		}
	}

	public static class LobiCoreAPIBridge
	{
		/// <summary>Makes a new account named baseName and uses it from now on.</summary>
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName)
		{
			LobiService.User user = new LobiService.User {
				uid = "lobi" + (LobiService.users.Count + 1),
				name = LobiService.pendingName ?? baseName ?? LobiService.baseName,
				icon = LobiService.pendingIcon ?? string.Empty
			};
			LobiService.pendingName = LobiService.pendingIcon = null;
			LobiService.users[user.uid] = user;
			LobiService.self = user;
			LobiService.AnswerSuccess(gameObjectName, callbackMethodName, true);
		}

		public static void UpdateUserName(string gameObjectName, string callbackMethodName, string name)
		{
			if (LobiService.self != null) LobiService.self.name = name;
			else LobiService.pendingName = name;
			LobiService.AnswerSuccess(gameObjectName, callbackMethodName, true);
		}

		public static void UpdateUserIcon(string gameObjectName, string callbackMethodName, string iconPath)
		{
			if (LobiService.self != null) LobiService.self.icon = iconPath;
			else LobiService.pendingIcon = iconPath;
			LobiService.AnswerSuccess(gameObjectName, callbackMethodName, true);
		}
	}
}
