// Stand-in for Unity Ads (not the real library): no ad is ever filled. Initialize keeps the game id,
// IsReady is false, and Show answers ShowResult.Failed through the caller's callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static string gameId;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId)
		{
			Advertisement.gameId = gameId;
		}

		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}
