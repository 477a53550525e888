// The start (not part of the game): does the engine's part for the first scene, as Unity does when it loads it, and no more.
// It builds what the content server would hold from the repo's own files, creates the objects the scene holds and the code
// finds, adds SceneController last (its Awake is the game's first line), then runs the engine stand-in's loop and reads the
// user's commands (README, "Start"): tap <name or path>, back, type <text>, wait <frames>, screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using KiiCorp.Cloud.Unity;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Start
{
	/// <summary>Frames a tap waits for its object to appear (10 s).</summary>
	const int TapWait = 600;

	public static int Main(string[] args)
	{
		Content();
		Scene();
		if (args.Length == 0 && !Console.IsInputRedirected) Live();
		else foreach (string line in args.Length > 0 ? File.ReadLines(args[0]) : ReadAll(Console.In)) {
			if (EngineLoop.Quit) break;
			Console.WriteLine("> " + line);
			Do(line);
		}
		Application.Quit();
		return 0;
	}

	static IEnumerable<string> ReadAll(TextReader r)
	{
		for (string line; (line = r.ReadLine()) != null;) yield return line;
	}

	/// <summary>A user at a terminal: frames run in real time while commands are typed.</summary>
	static void Live()
	{
		var lines = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(() => { foreach (string l in ReadAll(Console.In)) lines.Enqueue(l); ended = true; }) { IsBackground = true }.Start();
		while (!EngineLoop.Quit && !(ended && lines.IsEmpty)) {
			if (lines.TryDequeue(out string line)) { Do(line); continue; }
			EngineLoop.Frame();
			Thread.Sleep(16);
		}
	}

	/// <summary>Builds into $GAME_CONTENT what the boot downloads and is missing there: the base list and its bundles, the movies,
	/// the data bundle (the tables of $GAME_RESOURCES/Data) and the song sound bundles (one per MusicData row).
	/// The names come from the game's own settings; art, sound and movies are blank.</summary>
	public static void Content()
	{
		string contents = Path.Combine(Env("GAME_CONTENT", "content"), "wp-content", "contents");
		string data = Path.Combine(Env("GAME_RESOURCES", "Resources"), "Data");
		var bundles = new List<mDefine>();
		bundles.AddRange(Setting.Main.DefineAssetResource);
		bundles.AddRange(Setting.Title.DefineAssetResource);
		bundles.AddRange(Setting.Game.DefineAssetResource);
		bundles.AddRange(Setting.Main.DefineAssetSoundResource);
		foreach (string alt in Setting.Main.AlternativeImagePath.Values) bundles.Add(new mDefine("Texture", alt.ToLower() + ".unity3d", alt));
		foreach (mDefine d in bundles) Bundle(Path.Combine(contents, "ast", "Android", d.resource), d.component == "UIAtlas" || d.component == "UIFont" ? d.component : "");
		string list = Path.Combine(contents, "ast", "BaseData.csv");
		if (!File.Exists(list)) File.WriteAllLines(list, bundles.Select(d => "Android/" + d.resource + ",1").Distinct());
		foreach (string movie in Setting.Main.DefineMovieResource.Concat(Setting.Main.DefineMovieResourceLandscape).Concat(Setting.Main.DefineMovieJPResource)
			.Concat(Setting.Main.DefineMovieJPResourceLandscape).Concat(Setting.Main.DefineMovieENResource).Concat(Setting.Main.DefineMovieENResourceLandscape)) {
			string file = Path.Combine(contents, "mov", movie + ".ogv");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			if (!File.Exists(file)) File.WriteAllText(file, movie);
		}
		string main = Path.Combine(contents, "data", "Android", FixedSetting.DLData.Main.DataAssetPath);
		if (!File.Exists(main)) AssetBundle.Build(main, Directory.GetFiles(data, "*.csv").ToDictionary(Path.GetFileName, File.ReadAllBytes));
		foreach (string row in File.ReadLines(Path.Combine(data, "MusicData.csv"))) {
			string sound = row.Split(',').FirstOrDefault(c => c.EndsWith(".mp3"));
			if (sound == null) continue;
			string file = sound.Replace(".mp3", ".unity3d").ToLower();
			Bundle(Path.Combine(contents, "snd", "Android", file), "");
			Bundle(Path.Combine(contents, "snd", "Android", "s" + file), "");
		}
	}

	/// <summary>A bundle holding one asset named as the code loads it (the file name in upper case): blank art or sound,
	/// or a prefab carrying the given component (an atlas, a font).</summary>
	static void Bundle(string path, string component)
	{
		string asset = Path.GetFileNameWithoutExtension(path).ToUpper();
		if (!File.Exists(path)) AssetBundle.Build(path, new Dictionary<string, byte[]> { { asset, Encoding.UTF8.GetBytes(component) } });
	}

	static string Env(string name, string fallback)
	{
		string v = Environment.GetEnvironmentVariable(name);
		return Path.GetFullPath(string.IsNullOrEmpty(v) ? fallback : v);
	}

	/// <summary>The first scene: the UI root with its camera and panel, the objects the code finds by type, then SceneController.</summary>
	public static SceneController Scene()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.transform.parent = root.transform;
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		camera.AddComponent<BloomOptimized>();
		GameObject panel = new GameObject("Panel");
		panel.transform.parent = camera.transform;
		panel.AddComponent<UIPanel>();
		new GameObject("mTaskManager").AddComponent<mTaskManager>();
		new GameObject("AdController").AddComponent<AdController>();
		GameObject network = new GameObject("mNetworkController");
		network.AddComponent<PhotonView>();
		network.AddComponent<mNetworkController>();
		new GameObject("PushReceiver").AddComponent<PushReceiver>();
		new GameObject("KiiPushPlugin").AddComponent<KiiPushPlugin>();
		return new GameObject("SceneController").AddComponent<SceneController>();
	}

	/// <summary>Runs one command; false when it could not be done.</summary>
	public static bool Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1] : "";
		switch (w[0]) {
			case "": case "#": return true;
			case "wait": EngineLoop.Run(int.Parse(arg)); return true;
			case "screen": Console.Write(Screen()); return true;
			case "type": UICamera.Type(arg); EngineLoop.Frame(); return true;
			case "back":
				Input.PressKey(KeyCode.Escape);
				EngineLoop.Frame();
				Input.ReleaseKey(KeyCode.Escape);
				EngineLoop.Frame();
				return true;
			case "tap":
				GameObject go = null;
				EngineLoop.RunUntil(() => (go = Find(arg)) != null, TapWait);
				if (go == null || !UICamera.Press(go)) { Console.WriteLine("nothing to tap: " + arg); return false; }
				EngineLoop.Run(5);
				UICamera.Release();
				EngineLoop.Frame();
				return true;
			default:
				if (w[0].StartsWith("#")) return true;
				Console.WriteLine("commands: tap <name or path>, back, type <text>, wait <frames>, screen");
				return false;
		}
	}

	/// <summary>The last tappable active object under the UI root whose path ends with the given name or path.</summary>
	public static GameObject Find(string target)
	{
		GameObject found = null;
		Walk((go, path, depth) => {
			if ((path == target || path.EndsWith("/" + target)) && go.GetComponents<Collider>().Any(c => c.enabled)) found = go;
		});
		return found;
	}

	/// <summary>The screen: the active objects under the UI root in tree order, with their labels' text; * marks what can be tapped.</summary>
	public static string Screen()
	{
		var s = new StringBuilder();
		Walk((go, path, depth) => {
			UILabel label = go.GetComponent<UILabel>();
			s.Append(new string(' ', depth * 2)).Append(go.name);
			if (go.GetComponents<Collider>().Any(c => c.enabled)) s.Append(" *");
			if (label != null && label.enabled && label.text.Length > 0) s.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
			s.AppendLine();
		});
		return s.ToString();
	}

	static void Walk(Action<GameObject, string, int> visit)
	{
		UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
		if (root != null) Walk(root.transform, root.name, 0, visit);
	}

	static void Walk(Transform t, string path, int depth, Action<GameObject, string, int> visit)
	{
		if (!t.gameObject.activeSelf) return;
		visit(t.gameObject, path, depth);
		foreach (Transform child in t) Walk(child, path + "/" + child.name, depth + 1, visit);
	}
}
