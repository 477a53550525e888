// Stand-in for the Unity engine (not Unity): Input (keys that a test or the start sets, a location service) and PlayerPrefs (a real store in a file under persistentDataPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51,
		Q = 113, W = 119,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7,
		JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15,
		JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}

	public enum IMECompositionMode { Auto = 0, Off = 2 }

	public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }
	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
	}
	/// <summary>A device: no location unless a test enables it; Start runs at once (Failed when not enabled by the user).</summary>
	public class LocationService
	{
		public bool isEnabledByUser { get; set; }
		public LocationServiceStatus status { get; private set; } = LocationServiceStatus.Stopped;
		public LocationInfo lastData { get; set; }
		public void Start() { status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	/// <summary>
	/// Keys as a test or the start sets them (stand-in-only setters: PressKey, ReleaseKey).
	/// A key pressed between frames is "down" during the next frame, held until released, and "up" during the frame after the release.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
		static int lastFrame = -1;

		public static IMECompositionMode imeCompositionMode { get; set; }
		public static LocationService location { get; private set; } = new LocationService();

		/// <summary>Stand-in only: presses a key (down in the next frame, held until ReleaseKey).</summary>
		public static void PressKey(KeyCode key) { pendingDown.Add(key); }
		/// <summary>Stand-in only: releases a key (up in the next frame).</summary>
		public static void ReleaseKey(KeyCode key) { pendingUp.Add(key); }

		internal static void Sync()
		{
			if (lastFrame == Time.frameCount) return;
			lastFrame = Time.frameCount;
			down.Clear();
			up.Clear();
			foreach (KeyCode k in pendingDown) { if (held.Add(k)) down.Add(k); }
			foreach (KeyCode k in pendingUp) { if (held.Remove(k)) up.Add(k); }
			pendingDown.Clear();
			pendingUp.Clear();
		}

		public static bool GetKey(KeyCode key) { Sync(); return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { Sync(); return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { Sync(); return up.Contains(key); }

		internal static void ResetState()
		{
			held.Clear(); down.Clear(); up.Clear(); pendingDown.Clear(); pendingUp.Clear();
			lastFrame = -1;
			location = new LocationService();
		}
	}

	/// <summary>Int, float and string preferences kept in memory and written to $persistentDataPath/PlayerPrefs.json by Save (and at Quit).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Store {
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				string path = FilePath;
				if (File.Exists(path)) {
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path))) {
						foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
							JsonElement kind = p.Value[0], v = p.Value[1];
							switch (kind.GetString()) {
								case "i": prefs[p.Name] = v.GetInt32(); break;
								case "f": prefs[p.Name] = v.GetSingle(); break;
								default: prefs[p.Name] = v.GetString(); break;
							}
						}
					}
				}
				return prefs;
			}
		}

		internal static void Reload() { prefs = null; }

		public static void Save()
		{
			var outp = new Dictionary<string, object[]>();
			foreach (var p in Store) outp[p.Key] = new object[] { p.Value is int ? "i" : p.Value is float ? "f" : "s", p.Value };
			File.WriteAllText(FilePath, JsonSerializer.Serialize(outp));
		}

		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static void SetString(string key, string value) { Store[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Store.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Store.TryGetValue(key, out object v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Store.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteKey(string key) { Store.Remove(key); }
		public static void DeleteAll() { Store.Clear(); }
	}
}
