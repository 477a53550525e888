// Stand-in for the Unity engine (not Unity): WWW, WWWForm and AssetBundle. No network: a URL's path is read from $GAME_CONTENT.
//
// AssetBundle file format of this stand-in (not Unity's): UTF-8 text "SIAB1" (5 bytes), then an int32 count, then per asset
// a BinaryWriter string (length-prefixed UTF-8 name, e.g. "SkillData.csv" or "data/SkillData.csv"), an int32 length and the bytes.
// AssetBundle.Build writes such a file from names and bytes. An entry loaded as a GameObject is a prefab: its bytes list the
// component classes, one a line (as a .prefab file under Resources); an entry loaded as an AudioClip that is a WAV file gives blank
// sound of its length; an empty entry gives the blank asset Resources would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A web request answered from this machine: http(s)://any.host/a/b.csv reads $GAME_CONTENT/a/b.csv (default "content"),
	/// file:// reads that local file. A missing file gives error "404". A form post goes to a script of the game's server, which is
	/// not here: it answers "1", whatever the folder holds, which the game's only post, the purchase check, reads as refused. Done when made.
	/// </summary>
	public class WWW : IDisposable
	{
		readonly byte[] mBytes;
		AssetBundle mBundle;
		bool bundleRead;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }
		WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string file = LocalPath(url);
			if (postData != null) {
				mBytes = Encoding.UTF8.GetBytes("1");
			} else if (file != null && File.Exists(file)) {
				mBytes = File.ReadAllBytes(file);
			} else {
				mBytes = new byte[0];
				error = "404";
			}
		}

		internal static string ContentRoot {
			get {
				string v = Environment.GetEnvironmentVariable("GAME_CONTENT");
				return Path.GetFullPath(string.IsNullOrEmpty(v) ? "content" : v);
			}
		}

		/// <summary>The file standing for the URL, or null when the URL has no path.</summary>
		internal static string LocalPath(string url)
		{
			// file:// then the path, with any number of slashes before it (the game writes "file:///" + an absolute path).
			if (url.StartsWith("file://")) { string p = Uri.UnescapeDataString(url.Substring(7)).TrimStart('/'); return Path.IsPathRooted(p) ? p : "/" + p; }
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return null;
			string path = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
			return path.Length == 0 ? null : Path.Combine(ContentRoot, path);
		}

		internal string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public byte[] bytes { get { return mBytes; } }
		public string text {
			get {
				int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
			}
		}
		/// <summary>Blank art holding the bytes (no image decoding here).</summary>
		public Texture2D textureNonReadable { get { return new Texture2D { encoded = mBytes }; } }
		/// <summary>Blank sound.</summary>
		public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType) { return new AudioClip(); }
		/// <summary>The bytes read as a bundle (once; null with an error logged when they are not one).</summary>
		public AssetBundle assetBundle {
			get {
				if (!bundleRead) { bundleRead = true; mBundle = error == null ? AssetBundle.LoadFromMemory(mBytes) : null; }
				return mBundle;
			}
		}
		public void Dispose() { }

		internal static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}

	public enum AudioType { MPEG = 13 }

	/// <summary>Form fields encoded as application/x-www-form-urlencoded.</summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		internal Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		internal byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); } }
	}

	/// <summary>A bundle of assets in this stand-in's own format (see the file header). Text assets come back as TextAsset.</summary>
	public class AssetBundle : Object
	{
		static readonly byte[] Magic = Encoding.ASCII.GetBytes("SIAB1");
		readonly Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();

		/// <summary>Stand-in only: writes a bundle file holding the given assets (name -> bytes).</summary>
		public static void Build(string path, Dictionary<string, byte[]> contents)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			using (var w = new BinaryWriter(File.Create(path), Encoding.UTF8)) {
				w.Write(Magic);
				w.Write(contents.Count);
				foreach (var p in contents) { w.Write(p.Key); w.Write(p.Value.Length); w.Write(p.Value); }
			}
		}

		internal static AssetBundle LoadFromMemory(byte[] binary)
		{
			if (binary == null || binary.Length < Magic.Length || !binary.Take(Magic.Length).SequenceEqual(Magic)) {
				Debug.LogError("The AssetBundle can't be loaded because it is not a valid bundle.");
				return null;
			}
			AssetBundle b = new AssetBundle();
			using (var r = new BinaryReader(new MemoryStream(binary), Encoding.UTF8)) {
				r.ReadBytes(Magic.Length);
				int n = r.ReadInt32();
				for (int i = 0; i < n; i++) { string name = r.ReadString(); b.assets[name] = r.ReadBytes(r.ReadInt32()); }
			}
			return b;
		}

		/// <summary>The entry of that name: whole name, or the file name with or without extension (case ignored).</summary>
		string Key(string name)
		{
			if (name == null) return null;
			if (assets.ContainsKey(name)) return name;
			string n = name.Replace('\\', '/');
			foreach (string k in assets.Keys) {
				string kn = k.Replace('\\', '/');
				string file = kn.Substring(kn.LastIndexOf('/') + 1);
				if (string.Equals(kn, n, StringComparison.OrdinalIgnoreCase) || string.Equals(file, n, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(file), n, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.ChangeExtension(kn, null), n, StringComparison.OrdinalIgnoreCase)) return k;
			}
			return null;
		}

		public Object LoadAsset(string name, Type type)
		{
			string k = Key(name);
			if (k == null) return null;
			string shortName = Path.GetFileNameWithoutExtension(k.Replace('\\', '/'));
			if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(shortName, assets[k]);
			if (type == typeof(GameObject) && assets[k].Length > 0) return Resources.Prefab(shortName, Encoding.UTF8.GetString(assets[k]));
			if (type == typeof(AudioClip) && assets[k].Length >= 44 && Encoding.ASCII.GetString(assets[k], 0, 4) == "RIFF") return Wave(shortName, assets[k]);
			return Resources.Placeholder(shortName, type);
		}

		/// <summary>Blank sound as long as the WAV file: its data chunk's size over the byte rate, at its sample rate.</summary>
		static AudioClip Wave(string name, byte[] wav)
		{
			int at = 12;
			while (at + 8 <= wav.Length && Encoding.ASCII.GetString(wav, at, 4) != "data") at += 8 + BitConverter.ToInt32(wav, at + 4);
			int size = at + 8 <= wav.Length ? BitConverter.ToInt32(wav, at + 4) : 0;
			return new AudioClip { name = name, frequency = BitConverter.ToInt32(wav, 24), length = (float)size / BitConverter.ToInt32(wav, 28) };
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { asset = LoadAsset(name, type) }; }
		public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object
		{
			return new AssetBundleRequest { allAssets = assets.Keys.Select(k => LoadAsset(k, typeof(T))).Where(o => o != null).ToArray() };
		}
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); mDestroyed = true; }
	}

	/// <summary>The bundle list object of a manifest bundle (no members are called).</summary>
	public class AssetBundleManifest : Object { }

	public class AssetBundleRequest : AsyncOperation
	{
		Object[] mAll;
		public Object asset { get; internal set; }
		public Object[] allAssets { get { return mAll ?? (asset != null ? new[] { asset } : new Object[0]); } internal set { mAll = value; asset = value.Length > 0 ? value[0] : null; } }
	}
}
