// Stand-in for the Unity engine (not Unity): Resources and the asset types (TextAsset read from $GAME_RESOURCES, prefabs made from script class names, blank art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] mBytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { mBytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; mBytes = bytes; }
		public byte[] bytes { get { return (byte[])mBytes.Clone(); } }
		/// <summary>The bytes as UTF-8 (a byte order mark is dropped).</summary>
		public string text {
			get {
				int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	/// <summary>Blank art: keeps its size and settings.</summary>
	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { this.format = format; }
		Color[] Pixels { get { return pixels ?? (pixels = new Color[width * height]); } }
		public Color GetPixel(int x, int y) { return Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h) { width = w; height = h; pixels = null; return true; }
		/// <summary>No image decoding here: the bytes are kept, the size stays.</summary>
		public bool LoadImage(byte[] data) { encoded = data; return data != null && data.Length > 0; }
		internal byte[] encoded;
		public byte[] EncodeToPNG() { return encoded ?? new byte[0]; }
		public byte[] EncodeToJPG() { return encoded ?? new byte[0]; }
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
		public Sprite() { texture = new Texture2D(2, 2); rect = new Rect(0f, 0f, 2f, 2f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit }; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	/// <summary>Keeps its shader, color, texture and the properties set on it.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; foreach (var p in source.props) props[p.Key] = p.Value; name = source.name; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get<Vector2>("_MainTex_ST_offset"); } set { props["_MainTex_ST_offset"] = value; } }
		public Vector2 mainTextureScale { get { return props.ContainsKey("_MainTex_ST_scale") ? (Vector2)props["_MainTex_ST_scale"] : Vector2.one; } set { props["_MainTex_ST_scale"] = value; } }
		T Get<T>(string n) { return props.TryGetValue(n, out object v) && v is T ? (T)v : default(T); }
		public bool HasProperty(string n) { return props.ContainsKey(n); }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return props.ContainsKey(n) ? Get<Color>(n) : Color.white; }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { return Get<float>(n); }
		public void SetInt(string n, int i) { props[n] = (float)i; }
		public int GetInt(string n) { return (int)Get<float>(n); }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n); }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		public Vector4 GetVector(string n) { return Get<Vector4>(n); }
		public void SetTextureOffset(string n, Vector2 v) { props[n + "_offset"] = v; }
		public void SetTextureScale(string n, Vector2 v) { props[n + "_scale"] = v; }
		public void CopyPropertiesFromMaterial(Material m) { foreach (var p in m.props) props[p.Key] = p.Value; }
	}

	public class Font : Object
	{
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
	}
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

	/// <summary>Blank sound: keeps its length.</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public int samples { get { return (int)(length * frequency); } }
		public int frequency { get; set; } = 44100;
		public int channels { get; set; } = 2;
		public bool isReadyToPlay { get { return true; } }
		public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Unloaded;
		public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
		public bool UnloadAudioData() { loadState = AudioDataLoadState.Unloaded; return true; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals() { }
	}

	/// <summary>
	/// Resources.Load: a TextAsset is the file of that path under $GAME_RESOURCES (default "Resources"), any extension.
	/// A path whose last part names a MonoBehaviour class of the loaded assemblies gives a game object of that name carrying it
	/// (the prefab the editor would hold); a Component type asked for gives a game object carrying it; other art is a blank object
	/// of the asked type. Loaded assets are kept, so a path loads the same object each time.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static string Root {
			get {
				string v = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				return Path.GetFullPath(string.IsNullOrEmpty(v) ? "Resources" : v);
			}
		}

		internal static void ClearCache() { cache.Clear(); }

		static string FindFile(string path)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Path.GetFileName(full);
			if (File.Exists(full)) return full;
			return Directory.GetFiles(dir, file + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f).FirstOrDefault();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			string key = systemTypeInstance.FullName + "|" + path;
			if (cache.TryGetValue(key, out Object found) && found) return found;
			Object o = Make(path, systemTypeInstance, FindFile(path));
			if (o != null) cache[key] = o;
			return o;
		}

		internal static Object Make(string path, Type type, string file)
		{
			string last = path.Replace('\\', '/').TrimEnd('/');
			last = last.Substring(last.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset)) && file != null) return new TextAsset(last, File.ReadAllBytes(file));
			if (type == typeof(TextAsset)) return null;
			return Placeholder(last, type);
		}

		/// <summary>What the editor would hold for an asset that is not here: a prefab of a script class, or blank art.</summary>
		internal static Object Placeholder(string last, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) {
				GameObject go = GameObject.CreateAsset(last);
				Type script = Lifecycle.FindType(last, typeof(MonoBehaviour));
				if (script != null) go.CreateComponent(script);
				go.WakeTree();
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type)) {
				GameObject go = GameObject.CreateAsset(last);
				Component c = type == typeof(Transform) ? go.transform : go.CreateComponent(type);
				go.WakeTree();
				return c;
			}
			if (type == typeof(Sprite)) return new Sprite { name = last };
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = last };
			if (type == typeof(Material)) return new Material((Shader)null) { name = last };
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null && !type.IsSubclassOf(typeof(ScriptableObject))) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = last;
			return o;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		/// <summary>The text assets of the folder (for text types); nothing for art.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path);
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), typeof(TextAsset)))
				.Where(o => o != null).ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
