// Stand-in for the Unity engine (not Unity): Time, Debug, Application, Screen, SystemInfo, QualitySettings, Handheld and the device enums.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeRight = 4 }
	public enum DeviceType { Handheld = 1 }
	public enum SystemLanguage { Japanese = 22 }

	public struct Resolution
	{
		public int refreshRate;
	}

	/// <summary>Frame time advanced by EngineLoop (a fixed step per frame, scaled by timeScale).</summary>
	public static class Time
	{
		static double mTime, mUnscaled;
		public static float time { get { return (float)mTime; } }
		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Not smoothed here: it always equals deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		/// <summary>Seconds of frames run so far (unscaled).</summary>
		public static float realtimeSinceStartup { get { return (float)mUnscaled; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.33333334f;

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			// realtimeSinceStartup is frame count times the step, not wall-clock time as in Unity;
			// with a step of 0.02, after 50 frames it reads 1.
			mUnscaled = frameCount * (double)step;
			// deltaTime is the step as given; maximumDeltaTime is never applied, unlike Unity,
			// which caps deltaTime with it.
			deltaTime = step;
			mTime = mUnscaled;
		}
		internal static void ResetClock()
		{
			mTime = mUnscaled = 0d;
			deltaTime = unscaledDeltaTime = 0f;
			frameCount = 0;
		}
	}

	/// <summary>Writes to the console.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		internal static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class Application
	{
		static string Env(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return Path.GetFullPath(string.IsNullOrEmpty(v) ? fallback : v);
		}
		static string Dir(string path) { Directory.CreateDirectory(path); return path; }

		/// <summary>$GAME_DATA/persistent (GAME_DATA defaults to .data under the working directory).</summary>
		public static string persistentDataPath { get { return Dir(Path.Combine(Env("GAME_DATA", ".data"), "persistent")); } }
		/// <summary>$GAME_DATA/cache.</summary>
		public static string temporaryCachePath { get { return Dir(Path.Combine(Env("GAME_DATA", ".data"), "cache")); } }

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Logs the address; nothing is opened.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>Ends the loop: sends OnApplicationQuit, saves PlayerPrefs and sets EngineLoop.Quit.</summary>
		public static void Quit()
		{
			if (EngineLoop.Quit) return;
			EngineLoop.Quit = true;
			EngineLoop.SendQuit();
			PlayerPrefs.Save();
		}
		/// <summary>Writes the capture where a device does, persistentDataPath/filename; no screen is drawn here, so it is empty.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
			Debug.Log("CaptureScreenshot: " + filename);
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static Resolution currentResolution { get { return new Resolution { refreshRate = 60 }; } }
		/// <summary>
		/// Only width and height change; the fullscreen flag and refresh rate are ignored, and
		/// currentResolution stays at 60.
		/// </summary>
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { width = w; height = h; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "stand-in"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
		internal static int level;
		public static void SetQualityLevel(int index) { level = index; }
	}

	/// <summary>A device: vibration does nothing.</summary>
	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public static class Profiler
	{
		/// <summary>
		/// All four Profiler counters return the managed heap size from GC.GetTotalMemory, unlike
		/// Unity's separate native and Mono figures.
		/// </summary>
		public static uint GetTotalReservedMemory() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
		public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
		public static uint GetMonoUsedSize() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
		public static uint GetMonoHeapSize() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
	}
}
