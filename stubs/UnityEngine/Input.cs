// Stand-in for the Unity engine (not Unity): Input (keys, mouse and touches that a test or the start sets) and PlayerPrefs (a real store in a file under persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7,
		JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15,
		JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum IMECompositionMode { Auto = 0, On = 1, Off = 2 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }
	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
		public float altitude { get; set; }
		public float horizontalAccuracy { get; set; }
		public double timestamp { get; set; }
	}
	/// <summary>A device: no location; keeps the state its callers set.</summary>
	public class LocationService
	{
		public bool isEnabledByUser { get; set; }
		public LocationServiceStatus status { get; set; } = LocationServiceStatus.Stopped;
		public LocationInfo lastData { get; set; }
		public void Start() { status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
		public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { Start(); }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	/// <summary>
	/// Keys, mouse buttons and touches as a test or the start sets them (stand-in-only setters: PressKey, ReleaseKey, SetTouches, mousePosition).
	/// A key pressed between frames is "down" during the next frame, held until released, and "up" during the frame after the release.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
		static Touch[] mTouches = new Touch[0];
		static int lastFrame = -1;

		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool anyKey { get { Sync(); return held.Count > 0; } }
		public static bool anyKeyDown { get { Sync(); return down.Count > 0; } }
		public static string inputString { get; set; } = "";
		public static IMECompositionMode imeCompositionMode { get; set; }
		public static LocationService location { get; } = new LocationService();
		public static Vector3 acceleration { get; set; }

		/// <summary>Stand-in only: presses a key (down in the next frame, held until ReleaseKey).</summary>
		public static void PressKey(KeyCode key) { pendingDown.Add(key); }
		/// <summary>Stand-in only: releases a key (up in the next frame).</summary>
		public static void ReleaseKey(KeyCode key) { pendingUp.Add(key); }
		/// <summary>Stand-in only: the touches seen from now on.</summary>
		public static void SetTouches(params Touch[] touches) { mTouches = touches ?? new Touch[0]; }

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
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		static KeyCode Parse(string name) { return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None; }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool GetButton(string name) { return false; }
		public static bool GetButtonDown(string name) { return false; }
		public static bool GetButtonUp(string name) { return false; }
		public static float GetAxis(string name) { return 0f; }
		public static float GetAxisRaw(string name) { return 0f; }

		public static int touchCount { get { return mTouches.Length; } }
		public static Touch[] touches { get { return mTouches.ToArray(); } }
		public static Touch GetTouch(int index) { return mTouches[index]; }

		internal static void ResetState()
		{
			held.Clear(); down.Clear(); up.Clear(); pendingDown.Clear(); pendingUp.Clear();
			mTouches = new Touch[0];
			mousePosition = Vector3.zero;
			lastFrame = -1;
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
