// Stand-in for the Lobi recording SDK (not the real library): nothing is captured, posted or shown;
// the calls keep the state the game sets.
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public class LobiRec : MonoBehaviour
	{
		static int width, height;

		public static void SetResolution(int width, int height)
		{
			LobiRec.width = width;
			LobiRec.height = height;
		}
	}

	/// <summary>Marks a camera whose picture would be recorded.</summary>
	public class LobiRecCamera : MonoBehaviour
	{
	}

	public static class LobiRecBridge
	{
		public enum LiveWipeStatus
		{
			None,
			InCamera
		}

		static bool capturing, micEnable;
		static float micVolume = 1f, gameSoundVolume = 1f;
		static LiveWipeStatus wipeStatus;
		static float wipeX, wipeY, wipeSize;
		static int capturePerFrame = 1;
		static string dismissObject, dismissMethod;
		static string postTitle, postText, postCategory;
		static long postScore;

		public static bool IsCapturing() { return capturing; }
		public static void StartCapturing() { capturing = true; }
		public static void StopCapturing() { capturing = false; }
		public static void SetMicEnable(bool enable) { micEnable = enable; }
		public static void SetMicVolume(float volume) { micVolume = volume; }
		public static void SetGameSoundVolume(float volume) { gameSoundVolume = volume; }
		public static void SetLiveWipeStatus(LiveWipeStatus status) { wipeStatus = status; }
		public static void SetCapturePerFrame(int frames) { capturePerFrame = frames; }
		public static void SetWipePositionX(float x) { wipeX = x; }
		public static void SetWipePositionY(float y) { wipeY = y; }
		public static void SetWipeSquareSize(float size) { wipeSize = size; }

		/// <summary>Keeps who is told when the post view closes; no post view is ever shown, so it is never told.</summary>
		public static void RegisterDismissingPostVideoViewNotification(string gameObjectName, string methodName)
		{
			dismissObject = gameObjectName;
			dismissMethod = methodName;
		}

		/// <summary>Keeps what would be posted; no video exists to post.</summary>
		public static void PresentLobiPost(string title, string postDescription, long score, string category)
		{
			postTitle = title;
			postText = postDescription;
			postScore = score;
			postCategory = category;
		}

		public static void PresentLobiPlay()
		{
			Debug.Log("Lobi: PresentLobiPlay (no video viewer here)");
		}
	}
}
