// Stand-in for the Kii cloud SDK (not the real SDK): the Kii entry point, the server-code entry and the exceptions.
// Initialize only keeps the app id, key and site; nothing is contacted.
using System;
using JsonOrg;

namespace KiiCorp.Cloud.Storage
{
	public static class Kii
	{
		public enum Site { US, JP }

		internal static string AppId, AppKey;
		internal static Site AppSite;

		public static void Initialize(string appId, string appKey, Site site)
		{
			AppId = appId;
			AppKey = appKey;
			AppSite = site;
		}

		public static KiiBucket Bucket(string name) { return new KiiBucket("", name); }

		public static KiiTopic Topic(string name) { return new KiiTopic("", name); }

		public static KiiServerCodeEntry ServerCodeEntry(string name) { return new KiiServerCodeEntry(name); }
	}

	public class KiiServerCodeEntryArgument
	{
		internal JsonObject Args;

		public static KiiServerCodeEntryArgument NewArgument(JsonObject args) { return new KiiServerCodeEntryArgument { Args = args }; }
	}

	public class KiiServerCodeExecResult
	{
		public JsonObject ReturnedValue { get; internal set; }
	}

	/// <summary>
	/// The app's server functions are not here. The purchase check "GoogleInAppPurchase" answers unpaid, always;
	/// any other function is not found on the stand-in server.
	/// </summary>
	public class KiiServerCodeEntry
	{
		readonly string name;

		internal KiiServerCodeEntry(string name) { this.name = name; }

		public KiiServerCodeExecResult Execute(KiiServerCodeEntryArgument argument)
		{
			if (name != "GoogleInAppPurchase") throw new NotFoundException("server code " + name + " is not available");
			return new KiiServerCodeExecResult { ReturnedValue = new JsonObject().Put("returnedValue", "unpaid") };
		}
	}

	/// <summary>No network is used, so nothing throws this; the callers catch it.</summary>
	public class NetworkException : Exception {}

	/// <summary>An error answer of the server, with its HTTP status.</summary>
	public class CloudException : Exception
	{
		public int Status { get; private set; }

		public CloudException(int status, string message) : base(message) { Status = status; }
	}

	public class BadRequestException : CloudException { public BadRequestException(string message) : base(400, message) {} }

	public class UnauthorizedException : CloudException { public UnauthorizedException(string message) : base(401, message) {} }

	public class ForbiddenException : CloudException { public ForbiddenException(string message) : base(403, message) {} }

	public class NotFoundException : CloudException { public NotFoundException(string message) : base(404, message) {} }

	public class ConflictException : CloudException { public ConflictException(string message) : base(409, message) {} }
}
