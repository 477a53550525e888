// Stand-in for the Unity engine (not Unity): Resources and the asset types (TextAsset read from $GAME_RESOURCES, prefabs made from script class names or a .prefab file, blank art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] mBytes;
		internal TextAsset(string name, byte[] bytes) { this.name = name; mBytes = bytes; }
		/// <summary>The bytes as UTF-8 (a byte order mark is dropped).</summary>
		public string text {
			get {
				int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
			}
		}
	}

	public enum FilterMode { Point = 0, Bilinear = 1 }

	/// <summary>Blank art: keeps the settings its callers set.</summary>
	public class Texture : Object
	{
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] encoded;
		internal Texture2D() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; } = new Texture2D();
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Keeps its shader, color and texture.</summary>
	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public class Font : Object
	{
		public Material material { get; set; }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
	}
	public enum FontStyle { Normal = 0 }

	/// <summary>Blank sound: keeps its length.</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public int frequency { get; set; } = 44100;
		public bool LoadAudioData() { return true; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public void RecalculateNormals() { }
	}

	/// <summary>
	/// Resources.Load: a TextAsset is the file of that path under $GAME_RESOURCES (default "Resources"), any extension.
	/// A path whose last part names a MonoBehaviour class of the loaded assemblies gives a game object of that name carrying it
	/// (the prefab the editor would hold), and so does a file `path.prefab` listing the component classes, one a line (a prefab whose
	/// name is no class, e.g. an atlas); a Component type asked for gives a game object carrying it; other art is a blank object
	/// of the asked type (a blank texture when no type is asked for). Loaded assets are kept, so a path loads the same object each time.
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
			if (file != null && file.EndsWith(".prefab") && type == typeof(GameObject)) return Prefab(last, File.ReadAllText(file));
			return Placeholder(last, type);
		}

		/// <summary>A prefab from its description (a .prefab file or a bundle entry): its component classes, one a line, each
		/// followed by the names of its fields that hold an asset (a blank one of the field's type, e.g. a font's dynamic font).</summary>
		internal static GameObject Prefab(string name, string classes)
		{
			// A line "/name" is a child object of that name (a particle's parts, which the code finds by name).
			string[] children = classes.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("/")).Select(l => l.Substring(1)).ToArray();
			classes = string.Join("\n", classes.Split('\n').Where(l => !l.Trim().StartsWith("/")));
			GameObject go = GameObject.CreateAsset(name);
			foreach (string[] l in classes.Split('\n').Select(l => l.Split(new[] { ' ', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries)).Where(l => l.Length > 0)) {
				Component c = go.CreateComponent(Lifecycle.FindType(l[0], typeof(Component)));
				foreach (FieldInfo f in l.Skip(1).Select(n => c.GetType().GetField(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))) f.SetValue(c, Placeholder(name, f.FieldType));
			}
			go.WakeTree();
			foreach (string child in children) GameObject.CreateAsset(child).transform.parent = go.transform;
			return go;
		}

		/// <summary>
		/// What the editor would hold for an asset that is not here: a prefab of a script class, or blank art
		/// (a blank texture when no type is asked for and no script class has the name).
		/// </summary>
		internal static Object Placeholder(string last, Type type)
		{
			Type script = type == typeof(Object) || type == typeof(GameObject) ? Lifecycle.FindType(last, typeof(MonoBehaviour)) : null;
			if (script != null || type == typeof(GameObject)) {
				GameObject go = GameObject.CreateAsset(last);
				if (script != null) go.CreateComponent(script);
				go.WakeTree();
				return go;
			}
			if (type == typeof(Object)) type = typeof(Texture2D);
			if (typeof(Component).IsAssignableFrom(type)) {
				GameObject go = GameObject.CreateAsset(last);
				Component c = type == typeof(Transform) ? go.transform : go.CreateComponent(type);
				go.WakeTree();
				return c;
			}
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type == typeof(Material)) return new Material((Shader)null) { name = last };
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = last;
			return o;
		}

		/// <summary>The text assets of the folder (for text types); nothing for art.</summary>
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path);
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), typeof(TextAsset)))
				.Where(o => o != null).ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
