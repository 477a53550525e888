// Stand-in for the Unity engine (not Unity): WWW, WWWForm and AssetBundle. No network: a URL's path is read from $GAME_CONTENT.
//
// AssetBundle file format of this stand-in (not Unity's): UTF-8 text "SIAB1" (5 bytes), then an int32 count, then per asset
// a BinaryWriter string (length-prefixed UTF-8 name, e.g. "SkillData.csv" or "data/SkillData.csv"), an int32 length and the bytes.
// AssetBundle.Build writes such a file from names and bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A web request answered from this machine: http(s)://any.host/a/b.csv reads $GAME_CONTENT/a/b.csv (default "content"),
	/// file:// reads that local file. A missing file gives error "404". Done when made.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly byte[] mBytes;
		AssetBundle mBundle;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string file = LocalPath(url);
			if (file != null && File.Exists(file)) {
				mBytes = File.ReadAllBytes(file);
				responseHeaders = new Dictionary<string, string> { { "STATUS", "HTTP/1.1 200 OK" }, { "CONTENT-LENGTH", mBytes.Length.ToString() } };
			} else {
				mBytes = new byte[0];
				error = "404";
				responseHeaders = new Dictionary<string, string> { { "STATUS", "HTTP/1.1 404 Not Found" } };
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
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return null;
			if (uri.IsFile) return uri.LocalPath;
			string path = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
			return path.Length == 0 ? null : Path.Combine(ContentRoot, path);
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public int bytesDownloaded { get { return mBytes.Length; } }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public byte[] bytes { get { return mBytes; } }
		public string text {
			get {
				int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
			}
		}
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(mBytes); return t; } }
		public Texture2D textureNonReadable { get { return texture; } }
		public AudioClip audioClip { get { return new AudioClip(); } }
		public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType) { return new AudioClip(); }
		public AudioClip GetAudioClip(bool threeD) { return new AudioClip(); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return new AudioClip(); }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(mBytes); }
		public AssetBundle assetBundle { get { return mBundle ?? (mBundle = error == null ? AssetBundle.LoadFromMemory(mBytes) : null); } }
		public override bool keepWaiting { get { return false; } }
		public void Dispose() { }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
		public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
	}

	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	/// <summary>Form fields encoded as application/x-www-form-urlencoded.</summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { files.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { AddBinaryData(fieldName, contents); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data {
			get {
				var parts = fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))
					.Concat(files.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(Convert.ToBase64String(f.Value))));
				return Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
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

		public static AssetBundle LoadFromMemory(byte[] binary)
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
		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null; }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) }; }
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; }
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return LoadFromMemoryAsync(binary); }
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return LoadFromMemory(binary); }
		public static AssetBundle CreateFromFile(string path) { return LoadFromFile(path); }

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

		public bool Contains(string name) { return Key(name) != null; }
		public string[] GetAllAssetNames() { return assets.Keys.ToArray(); }
		public Object mainAsset { get { return assets.Count > 0 ? LoadAsset(assets.Keys.First()) : null; } }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type)
		{
			string k = Key(name);
			if (k == null) return null;
			string shortName = Path.GetFileNameWithoutExtension(k.Replace('\\', '/'));
			if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(shortName, assets[k]);
			return Resources.Placeholder(shortName, type);
		}
		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { asset = LoadAsset(name, type) }; }
		public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { return new AssetBundleRequest { allAssets = LoadAllAssets(typeof(T)) }; }
		public AssetBundleRequest LoadAllAssetsAsync(Type type) { return new AssetBundleRequest { allAssets = LoadAllAssets(type) }; }
		public Object[] LoadAllAssets() { return assets.Keys.Select(k => LoadAsset(k)).ToArray(); }
		public Object[] LoadAllAssets(Type type) { return assets.Keys.Select(k => LoadAsset(k, type)).Where(o => o != null).ToArray(); }
		public Object Load(string name) { return LoadAsset(name); }
		public Object Load(string name, Type type) { return LoadAsset(name, type); }
		public AssetBundleRequest LoadAsync(string name, Type type) { return LoadAssetAsync(name, type); }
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

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}
}
