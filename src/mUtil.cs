using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using KiiCorp.Cloud.Storage;

/// <summary>
/// 共通処理。Several are extension methods, e.g. count.range(0, max), time.UnixTime2DateTime().
/// </summary>
public static class mUtil
{
	#region Hash
	/// <summary>
	/// SHA-256 of the UTF-8 text as lower-case hex: the key of PlayerPrefs, ZDatabase and Kii names.
	/// </summary>
	public static string sha256(string text)
	{
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash) sb.Append(b.ToString("x2"));
		return sb.ToString();
	}

	/// <summary>
	/// A seed from text: the same text gives the same number on every device.
	/// </summary>
	public static int String2Int(string text)
	{
		int seed = 0;
		foreach (char c in text) seed = unchecked(seed * 31 + c);
		return seed;
	}
	#endregion

	#region Number
	/// <summary>
	/// value kept within min and max (both included).
	/// </summary>
	public static int range(this int value, int min, int max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	public static long range(this long value, long min, long max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	public static float range(this float value, float min, float max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	public static double range(this double value, double min, double max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	/// <summary>
	/// value, but not below min.
	/// </summary>
	public static int low(this int value, int min = 0)
	{
		return value < min ? min : value;
	}

	public static long low(this long value, long min)
	{
		return value < min ? min : value;
	}

	public static float low(this float value, float min)
	{
		return value < min ? min : value;
	}

	/// <summary>
	/// value, but not above max.
	/// </summary>
	public static float high(this float value, float max)
	{
		return value > max ? max : value;
	}

	/// <summary>
	/// ミリ秒を秒に
	/// </summary>
	public static float ms2s(float ms)
	{
		return ms / 1000f;
	}

	/// <summary>
	/// How much a judge window counted in ticks is widened at this tempo, so it lasts as long as
	/// at tempo 120 (ticks pass faster as the tempo rises, see mTempo.Tick2Time).
	/// </summary>
	public static float tempoAdjust(int tempo)
	{
		return tempo / 120f;
	}

	/// <summary>
	/// Time (ms) of a list move over count items: animationTime for one item, growing with the square
	/// root of the count; no time (the list snaps) when it moves none.
	/// </summary>
	public static int CalcListTime(int animationTime, int count)
	{
		if (count <= 0) return 0;
		return (int)(animationTime * Math.Sqrt(count));
	}

	/// <summary>
	/// 現在のフレームレート
	/// </summary>
	public static float getFPS()
	{
		return 1f / Time.unscaledDeltaTime;
	}
	#endregion

	#region Time
	/// <summary>
	/// UNIX時間（秒）に
	/// </summary>
	public static long DateTime2UnixTime(this DateTime time)
	{
		return new DateTimeOffset(time.ToUniversalTime()).ToUnixTimeSeconds();
	}

	/// <summary>
	/// UNIX時間（秒）から（UTC）
	/// </summary>
	public static DateTime UnixTime2DateTime(this long time)
	{
		return DateTimeOffset.FromUnixTimeSeconds(time).UtcDateTime;
	}
	#endregion

	#region Sound
	/// <summary>
	/// A volume setting (0 to 1) as AudioSource.volume; 0 when muted.
	/// </summary>
	public static float TransVolumeFloat(this float volume, bool mute)
	{
		return mute ? 0f : volume.range(0f, 1f);
	}

	/// <summary>
	/// A volume setting (0 to 1) on the 0 to 255 scale of Fade; 0 when muted.
	/// </summary>
	public static int TransVolumeInt(this float volume, bool mute)
	{
		return (int)(TransVolumeFloat(volume, mute) * 255f);
	}
	#endregion

	#region Show / Hide
	// Light: only the drawing component is switched; the object keeps running.
	// Heavy: the whole object (with its children) is switched on or off.
	// Score: a note of the score board; a note object switched off counts as gone.

	public static void enableLight(UILabel label) { label.enabled = true; }
	public static void disableLight(UILabel label) { label.enabled = false; }
	public static bool checkLight(UILabel label) { return label.enabled; }

	public static void enableLight(SpriteRenderer sprite) { sprite.enabled = true; }
	public static void disableLight(SpriteRenderer sprite) { sprite.enabled = false; }

	/// <summary>
	/// A bare object has no drawing component of its own, so it is switched whole.
	/// </summary>
	public static void enableLight(GameObject obj) { obj.SetActive(true); }
	public static void disableLight(GameObject obj) { obj.SetActive(false); }
	public static bool checkLight(GameObject obj) { return obj.activeSelf; }

	public static void enableHeavy(UIWidget widget) { widget.gameObject.SetActive(true); }
	public static void disableHeavy(UIWidget widget) { widget.gameObject.SetActive(false); }
	public static bool checkHeavy(UIWidget widget) { return widget.gameObject.activeSelf; }

	public static void enableHeavy(GameObject obj) { obj.SetActive(true); }
	public static void disableHeavy(GameObject obj) { obj.SetActive(false); }

	public static void enableScore(SpriteRenderer sprite) { sprite.enabled = true; }
	public static void disableScore(SpriteRenderer sprite) { sprite.enabled = false; }
	public static bool checkScore(SpriteRenderer sprite) { return sprite != null && sprite.enabled; }

	public static void enableScore(GameObject obj) { obj.SetActive(true); }
	public static void disableScore(GameObject obj) { obj.SetActive(false); }
	public static bool checkScore(GameObject obj) { return obj != null && obj.activeSelf; }

	public static void Play(ParticleSystem particle) { particle.Play(); }
	public static void Stop(ParticleSystem particle) { particle.Stop(); }
	#endregion

	#region Text
	/// <summary>
	/// 全角英数記号を半角に。Free text (isText, names and passwords) keeps the long vowel mark;
	/// for codes, IDs and addresses the dash-like marks an IME gives all become '-'.
	/// </summary>
	public static string String2Narrow(string text, bool isText = true)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		foreach (char c in text) {
			if (c >= '\uFF01' && c <= '\uFF5E') sb.Append((char)(c - 0xFEE0));
			else if (c == '\u3000') sb.Append(' ');
			else if (!isText && "ー‐―−–—".IndexOf(c) >= 0) sb.Append('-');
			else sb.Append(c);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Width of the text in half-width units: 1 for ASCII and half-width kana, 2 for the rest.
	/// </summary>
	public static int Length(string text)
	{
		int length = 0;
		foreach (char c in text) length += (c < 0x80 || (c >= '\uFF61' && c <= '\uFF9F')) ? 1 : 2;
		return length;
	}

	/// <summary>
	/// Each character once, in the order it first appears.
	/// </summary>
	public static string removeDupulicateText(string text)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		HashSet<char> used = new HashSet<char>();
		foreach (char c in text) if (used.Add(c)) sb.Append(c);
		return sb.ToString();
	}

	/// <summary>
	/// The first word of Setting.NGWord's list found in the text (letters compared as half-width and
	/// in either case), or null.
	/// </summary>
	public static string NGWordCheck(string text)
	{
		if (string.IsNullOrEmpty(text) || Setting.NGWord.NGWordList.data == null) return null;
		string target = String2Narrow(text);
		foreach (string word in Setting.NGWord.NGWordList.data) {
			if (string.IsNullOrEmpty(word)) continue;
			if (target.IndexOf(String2Narrow(word), StringComparison.OrdinalIgnoreCase) >= 0) return word;
		}
		return null;
	}

	/// <summary>
	/// The address as registered. Kii keeps it as it was entered, so nothing is hidden in it.
	/// </summary>
	public static string decryptMail(string mail)
	{
		return mail;
	}

	/// <summary>
	/// A random code of letters and digits (user names, passwords).
	/// </summary>
	public static string GenerateCode(int length)
	{
		return randomText("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", length);
	}

	/// <summary>
	/// A random room ID of capitals and digits (no '_', which separates the parts of a room name).
	/// </summary>
	public static string GenerateNetworkID(int length)
	{
		return randomText("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length);
	}

	private static string randomText(string chars, int length)
	{
		StringBuilder sb = new StringBuilder(length);
		for (int i = 0; i < length; i++) sb.Append(chars[RandomNumberGenerator.GetInt32(chars.Length)]);
		return sb.ToString();
	}

	public static SystemLanguage getSystemLanguage()
	{
		return Application.systemLanguage;
	}
	#endregion

	#region Color
	/// <summary>
	/// The colour of each attribution (mParams.attributionColor, or the strong
	/// mParams.attributionSColor) with the given alpha.
	/// </summary>
	public static Color[] setAttributionColor(float alpha, bool isStrong = false)
	{
		Color[] source = isStrong ? mParams.attributionSColor : mParams.attributionColor;
		Color[] colors = new Color[source.Length];
		for (int i = 0; i < source.Length; i++) {
			colors[i] = source[i];
			colors[i].a = alpha;
		}
		return colors;
	}
	#endregion

	#region List
	/// <summary>
	/// Shuffles in place with mResource.Random's seeded sequence (seed it first), so devices that
	/// share the seed get the same order.
	/// </summary>
	public static void sShuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--) swap(list, i, mResource.Random.srange(i + 1));
	}

	/// <summary>
	/// Shuffles in place.
	/// </summary>
	public static void Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--) swap(list, i, mResource.Random.range(i + 1));
	}

	private static void swap<T>(List<T> list, int a, int b)
	{
		T tmp = list[a];
		list[a] = list[b];
		list[b] = tmp;
	}
	#endregion

	#region Query
	/// <summary>
	/// Page data as text: "key=value" joined by ',', each part escaped, the value led by its type
	/// (i int, l long, f float, d double, b bool, s text), so setQuery gives the same values back.
	/// Null values are left out.
	/// </summary>
	public static string getQuery(Dictionary<string, object> data)
	{
		if (data == null) return string.Empty;
		List<string> parts = new List<string>(data.Count);
		foreach (KeyValuePair<string, object> d in data) {
			if (d.Value == null) continue;
			string type = d.Value is int || d.Value is Enum ? "i" : d.Value is long ? "l" : d.Value is float ? "f" : d.Value is double ? "d" : d.Value is bool ? "b" : "s";
			string value = d.Value is Enum ? ((int)Convert.ToInt64(d.Value)).ToString() : Convert.ToString(d.Value, CultureInfo.InvariantCulture);
			parts.Add(Uri.EscapeDataString(d.Key) + "=" + type + Uri.EscapeDataString(value));
		}
		return string.Join(",", parts.ToArray());
	}

	/// <summary>
	/// Adds the values of a getQuery text to data (a key already there is overwritten) and returns it.
	/// </summary>
	public static Dictionary<string, object> setQuery(string query, Dictionary<string, object> data)
	{
		if (string.IsNullOrEmpty(query)) return data;
		foreach (string part in query.Split(',')) {
			int eq = part.IndexOf('=');
			if (eq < 1 || eq + 1 >= part.Length) continue;
			string key = Uri.UnescapeDataString(part.Substring(0, eq));
			string value = Uri.UnescapeDataString(part.Substring(eq + 2));
			switch (part[eq + 1]) {
			case 'i': data[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
			case 'l': data[key] = long.Parse(value, CultureInfo.InvariantCulture); break;
			case 'f': data[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
			case 'd': data[key] = double.Parse(value, CultureInfo.InvariantCulture); break;
			case 'b': data[key] = bool.Parse(value); break;
			default: data[key] = value; break;
			}
		}
		return data;
	}
	#endregion

	#region Billing
	/// <summary>
	/// The purchase being credited, kept (as "BillingStatus") until it is done, so it can be credited
	/// again after a crash: the store's answer, the item and the user it is for.
	/// </summary>
	public static string CreateBillingStatus(string localID, Dictionary<string, object> res, string authID, int max)
	{
		Dictionary<string, object> status = new Dictionary<string, object>(res);
		status["_LocalID"] = localID;
		status["_AuthID"] = authID;
		status["_Max"] = max;
		return MiniJSON.Json.Serialize(status);
	}

	/// <summary>
	/// A kept purchase, or null when there is none or it belongs to another user than the one
	/// signed in.
	/// </summary>
	public static Dictionary<string, object> RestoreBillingStatus(string status)
	{
		if (string.IsNullOrEmpty(status)) return null;
		Dictionary<string, object> res = MiniJSON.Json.Deserialize(status) as Dictionary<string, object>;
		if (res == null || !res.ContainsKey("_LocalID")) return null;
		if (mResource.User == null || !res.ContainsKey("_AuthID") || (string)res["_AuthID"] != mResource.User.AuthID) return null;
		return res;
	}
	#endregion

	#region Storage
	/// <summary>
	/// Free space (MB) of the drive that holds path.
	/// </summary>
	public static long AvailableStorageMB(string path)
	{
		return new DriveInfo(Path.GetFullPath(path)).AvailableFreeSpace / (1024 * 1024);
	}

	/// <summary>
	/// Deletes the downloaded files (everything in mResource.Instance.CacheDataPath).
	/// </summary>
	public static void CacheDirectryClear()
	{
		DirectoryInfo dir = new DirectoryInfo(mResource.Instance.CacheDataPath);
		if (!dir.Exists) return;
		foreach (FileInfo file in dir.GetFiles()) file.Delete();
		foreach (DirectoryInfo sub in dir.GetDirectories()) sub.Delete(true);
	}

	public static void CacheDirectryDelete(string dir, string file)
	{
		string path = Path.Combine(dir, file);
		if (File.Exists(path)) File.Delete(path);
	}

	/// <summary>
	/// Waits until dir/file exists, or timeout seconds.
	/// </summary>
	public static IEnumerator CacheFileWait(string dir, string file, float timeout)
	{
		float end = Time.time + timeout;
		while (!File.Exists(Path.Combine(dir, file)) && Time.time < end) yield return null;
	}
	#endregion

	#region Location
	/// <summary>
	/// The point a user without a known location is given (0, 0).
	/// </summary>
	public static KiiGeoPoint GetLocationDefault()
	{
		return new KiiGeoPoint(0, 0);
	}

	public static void SetLocationDefault()
	{
		mResource.Instance.Latitude = GetLocationDefault().Latitude;
		mResource.Instance.Longitude = GetLocationDefault().Longitude;
	}

	/// <summary>
	/// The device's last position (Input.location, once it runs).
	/// </summary>
	public static void SetLocation()
	{
		mResource.Instance.Latitude = Input.location.lastData.latitude;
		mResource.Instance.Longitude = Input.location.lastData.longitude;
	}
	#endregion

	#region Device
	public static bool iOS7Check()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer && SystemInfo.operatingSystem.IndexOf("OS 7.") >= 0;
	}

	/// <summary>
	/// Play recording runs on phones only.
	/// </summary>
	public static bool isSupportEveryPlay()
	{
		return Application.isMobilePlatform;
	}

	/// <summary>
	/// Accepts a server certificate only when the check found nothing wrong with it.
	/// </summary>
	public static bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
	{
		return sslPolicyErrors == SslPolicyErrors.None;
	}
	#endregion
}
