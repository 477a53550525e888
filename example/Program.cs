// The start (not part of the game): does the engine's part for the first scene, as Unity does when it loads it, and no more.
// It builds what the content server would hold from the repo's own files, creates the objects the scene holds and the code
// finds, adds SceneController last (its Awake is the game's first line), then runs the engine stand-in's loop and reads the
// user's commands (README, "Start"): tap <name or path>, hold <name or path>, drag <name or path> <fraction>, back, type <text>,
// wait <frames or name>, screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using KiiCorp.Cloud.Storage;
using KiiCorp.Cloud.Unity;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Start
{
	/// <summary>How long a tap (or a wait for a name) waits for its object to appear (the first boot downloads for a while).</summary>
	static readonly TimeSpan TapWait = TimeSpan.FromSeconds(30), RestWait = TimeSpan.FromSeconds(3);
	/// <summary>Milliseconds a frame lasts at least: 16 (real time) for a user at a terminal, 1 for a command file. The game's
	/// background threads (mTaskManager) step every 100 ms of real time, so frames must not race far ahead of them.</summary>
	public static int FrameTime = 1;
	/// <summary>Half a second: a user looks that long after a tap or the back key, and at a target before touching it.</summary>
	const int AfterTap = 30;

	public static int Main(string[] args)
	{
		Content();
		Scene();
		if (args.Length == 0 && !Console.IsInputRedirected) { FrameTime = 16; Live(); }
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
			if (lines.TryDequeue(out string line)) Do(line);
			else Frame();
		}
	}

	/// <summary>Builds into $GAME_CONTENT what the boot and the pages download, from the game's own settings and tables: the base
	/// list and its bundles, the movies, the data bundle (the tables of $GAME_RESOURCES/Data), the character images, game
	/// backgrounds and song thumbnails the tables name, and the song sound bundles. Art and movies are blank, a song is silence as long as its score.</summary>
	public static void Content()
	{
		string contents = Path.Combine(Env("GAME_CONTENT", "content"), "wp-content", "contents");
		string data = Path.Combine(Env("GAME_RESOURCES", "Resources"), "Data");
		var bundles = new List<mDefine>();
		bundles.AddRange(Setting.Main.DefineAssetResource);
		bundles.AddRange(Setting.Title.DefineAssetResource);
		bundles.AddRange(Setting.Game.DefineAssetResource);
		bundles.AddRange(Setting.Main.DefineAssetSoundResource);
		bundles.AddRange(Setting.Game.DefineAssetSoundResource);
		bundles.AddRange(Setting.Main.DefineAssetMovieSoundResource);
		foreach (string alt in Setting.Main.AlternativeImagePath.Values) bundles.Add(new mDefine("Texture", alt.ToLower() + ".unity3d", alt));
		foreach (mDefine d in bundles) Bundle(Path.Combine(contents, "ast", "Android", d.resource), d.component == "UIAtlas" || d.component == "UIFont" ? d.component : "");
		string list = string.Join("\n", bundles.Select(d => "Android/" + d.resource + ",1").Distinct()) + "\n";
		Put(Path.Combine(contents, "ast", "BaseData.csv"), Encoding.UTF8.GetBytes(list));
		foreach (string movie in Setting.Main.DefineMovieResource.Concat(Setting.Main.DefineMovieResourceLandscape).Concat(Setting.Main.DefineMovieJPResource)
			.Concat(Setting.Main.DefineMovieJPResourceLandscape).Concat(Setting.Main.DefineMovieENResource).Concat(Setting.Main.DefineMovieENResourceLandscape))
			Put(Path.Combine(contents, "mov", movie + ".ogv"), Encoding.UTF8.GetBytes(movie));
		Put(Path.Combine(contents, "data", "Android", FixedSetting.DLData.Main.DataAssetPath), Directory.GetFiles(data, "*.csv").ToDictionary(Path.GetFileName, File.ReadAllBytes));
		// the images named by the tables (Setting.Equipment, Setting.Music columns), each with its "L" (large or landscape) one
		foreach (string[] row in Rows(Path.Combine(data, "EquipmentData.csv"), 5)) Images(Path.Combine(contents, "chara", "Android"), row[4]);
		foreach (string[] row in Rows(Path.Combine(data, "MusicData.csv"), 31)) Images(Path.Combine(contents, "bg", "Android"), row[30]);
		// the songs' thumbnails (MusicData's thumb) and their landscape ones (FixedSetting.Music.MusicData.thumbLand: "MM" made "LM")
		foreach (string[] row in Rows(Path.Combine(data, "MusicData.csv"), 13)) {
			if (row[12].Length == 0) continue;
			foreach (string name in new[] { row[12], row[12].Replace("MM", "LM") }) Bundle(Path.Combine(contents, "thumb", "Android", Path.ChangeExtension(name, ".unity3d").ToLower()), "");
		}
		foreach (string[] row in Rows(Path.Combine(data, "MusicData.csv"), 22)) {
			if (row[21].Length == 0) continue;
			string file = Path.ChangeExtension(row[21], ".unity3d").ToLower(), score = Path.Combine(contents, "json", row[20]);
			Bundle(Path.Combine(contents, "snd", "Android", file), File.Exists(score) ? Silence(Seconds(score)) : new byte[0]);
			Bundle(Path.Combine(contents, "snd", "Android", "s" + file), "");
		}
	}

	static IEnumerable<string[]> Rows(string table, int columns)
	{
		return File.ReadLines(table).Where(l => l.Length > 0).Select(CSV.Parser.SplitCsvLine).Where(r => r.Length >= columns);
	}

	/// <summary>An image as LoadImage asks it ("X.png": bundle x.unity3d, asset X), and its "L" one.</summary>
	static void Images(string folder, string image)
	{
		if (image.Length == 0) return;
		foreach (string name in new[] { image, "L" + image }) Bundle(Path.Combine(folder, Path.ChangeExtension(name, ".unity3d").ToLower()), "");
	}

	/// <summary>Seconds from the start to the score's last tick (ticks a beat: "speed"; beats a minute: the first "set_tempo"), and 2 more.</summary>
	static int Seconds(string score)
	{
		double speed = 480, tempo = 0, last = 0;
		foreach (JsonElement e in JsonDocument.Parse(File.ReadAllText(score)).RootElement.GetProperty("score").EnumerateArray()) {
			string name = e.GetProperty("event").GetString();
			if (name == "speed") speed = e.GetProperty("value").GetDouble();
			if (name == "set_tempo" && tempo == 0) tempo = e.GetProperty("value").GetDouble();
			if (e.TryGetProperty("tick", out JsonElement tick)) last = Math.Max(last, tick.GetDouble());
		}
		return (int)Math.Ceiling(last / speed * 60 / (tempo > 0 ? tempo : 120)) + 2;
	}

	/// <summary>A WAV file of silence: PCM, 8-bit mono at 1000 Hz (1000 bytes a second).</summary>
	static byte[] Silence(int seconds)
	{
		int n = 1000 * seconds;
		var m = new MemoryStream();
		var w = new BinaryWriter(m);
		w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + n); w.Write(Encoding.ASCII.GetBytes("WAVE"));
		w.Write(Encoding.ASCII.GetBytes("fmt ")); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(1000); w.Write(1000); w.Write((short)1); w.Write((short)8);
		w.Write(Encoding.ASCII.GetBytes("data")); w.Write(n); w.Write(Enumerable.Repeat((byte)128, n).ToArray());
		return m.ToArray();
	}

	/// <summary>A bundle holding one asset named as the code loads it (the file name in upper case): blank art,
	/// a prefab carrying the given component (an atlas, a font), or the given sound.</summary>
	static void Bundle(string path, string component) { Bundle(path, Encoding.UTF8.GetBytes(component)); }
	static void Bundle(string path, byte[] asset)
	{
		Put(path, new Dictionary<string, byte[]> { { Path.GetFileNameWithoutExtension(path).ToUpper(), asset } });
	}
	static void Put(string path, Dictionary<string, byte[]> assets)
	{
		string made = path + "." + Guid.NewGuid().ToString("N");
		AssetBundle.Build(made, assets);
		Replace(path, made);
	}
	static void Put(string path, byte[] bytes)
	{
		string made = path + "." + Guid.NewGuid().ToString("N");
		Directory.CreateDirectory(Path.GetDirectoryName(made));
		File.WriteAllBytes(made, bytes);
		Replace(path, made);
	}

	/// <summary>Moves the file made to the path when none is there or it differs (a table or setting changed): a rename, so
	/// that a start running beside this one never reads half a file.</summary>
	static void Replace(string path, string made)
	{
		if (File.Exists(path) && File.ReadAllBytes(path).AsSpan().SequenceEqual(File.ReadAllBytes(made))) File.Delete(made);
		else File.Move(made, path, true);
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
		// SceneController is the first class loaded: it wakes before mNetworkController, whose Awake turns its object off.
		GameObject scene = new GameObject("SceneController");
		scene.SetActive(false);
		GameObject network = new GameObject("mNetworkController");
		network.transform.parent = scene.transform;
		network.AddComponent<PhotonView>();
		network.AddComponent<mNetworkController>();
		new GameObject("PushReceiver").AddComponent<PushReceiver>();
		new GameObject("KiiPushPlugin").AddComponent<KiiPushPlugin>();
		SceneController controller = scene.AddComponent<SceneController>();
		controller.isAutoPlay = Environment.GetEnvironmentVariable("GAME_AUTOPLAY") == "1";
		scene.SetActive(true);
		return controller;
	}

	static void Frame()
	{
		EngineLoop.Frame();
		Rivals();
		Thread.Sleep(FrameTime);
	}

	/// <summary>The Kii store the rivals stand in.</summary>
	static string rivalsIn;

	/// <summary>The game server's tutorial rivals, as its operators put them: each player of Setting.InitUserData.TutorialUserList
	/// (a row of the DummyUser table) in the user meta and on every song's user list, where the VS page and the battle look them
	/// up; and each song's play counters, which any player writes. Written through the Kii stand-in once the game has its tables
	/// and a user is logged in, where the store lacks them.</summary>
	static void Rivals()
	{
		if (rivalsIn == Environment.GetEnvironmentVariable("KII_DATA") || KiiUser.CurrentUser == null || Setting.Music.Data.Count == 0) return;
		string[] ids = Setting.InitUserData.TutorialUserList.Values.SelectMany(l => l).Distinct().Where(Setting.DummyUser.Data.ContainsKey).ToArray();
		if (ids.Length == 0) return;
		rivalsIn = Environment.GetEnvironmentVariable("KII_DATA");
		// every player's battle against them writes their record
		foreach (string bucket in Setting.Music.Data.Keys.Select(m => m + Setting.Bucket.App.UserList).Append(Setting.Bucket.App.UserMeta))
			foreach (string id in ids) Keep(bucket, id, Setting.DummyUser.Data[id].get(1));
		// The songs' play counters, which every player's battle counts up (Setting.Bucket.SetInfomation).
		foreach (string bucket in new[] { Setting.Bucket.App.MusicPlayInfo, Setting.Bucket.App.MusicSPPlayInfo })
			foreach (string music in Setting.Music.Data.Keys) Keep(bucket, music, null);
	}

	/// <summary>An object of the ID given in the bucket, with the fields given, that every player may write; none when one is there.</summary>
	static void Keep(string bucket, string id, KiiWrapperObject fields)
	{
		if (Kii.Bucket(bucket).Query(new KiiQuery(KiiClause.Equals("ID", id))).Count > 0) return;
		KiiObject record = Kii.Bucket(bucket).NewKiiObject();
		if (fields != null) foreach (string key in fields.Keys) record[key] = fields[key];
		// In the user meta a rival's unit is also their first (Equipment1), as a player's is: the Colosseum's lists read that one
		// (the famous player of the FamousPlayerData table is the tutorial's rival).
		if (fields != null && bucket == Setting.Bucket.App.UserMeta) { record["Equipment1"] = fields["Equipment"]; record["EquipmentName1"] = fields["EquipmentName"]; }
		record["ID"] = id;
		record.Acl(ObjectAction.WRITE_EXISTING_OBJECT).Subject(KiiAnyAuthenticatedUser.Get()).Save(ACLOperation.GRANT);
		record.Save();
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !EngineLoop.Quit; i++) Frame();
	}

	/// <summary>Runs frames until the target can be tapped (see Find) and has been so, at rest, for half a second, as a user
	/// sees it before touching it (a window ignores touches while it opens, a list while it moves); one that never comes to
	/// rest (a bubble that keeps jumping) is tapped once it has been there for RestWait; at most TapWait. Returns it or null.</summary>
	static GameObject Await(string target) { return Await(target, out _); }
	static GameObject Await(string target, out GameObject named)
	{
		GameObject go = null;
		named = null;
		Vector2 at = Vector2.zero;
		var waited = System.Diagnostics.Stopwatch.StartNew();
		var shown = System.Diagnostics.Stopwatch.StartNew(); // half a second of real time too: the task runners step in real time
		var there = System.Diagnostics.Stopwatch.StartNew();
		for (int seen = 0; (seen < AfterTap || shown.ElapsedMilliseconds < 500) && there.Elapsed < RestWait && waited.Elapsed < TapWait && !EngineLoop.Quit; Frame()) {
			GameObject now = Find(target, out named);
			Vector2 over = now != null ? Over(named) : Vector2.zero;
			if (now == null || now != go) there.Restart();
			seen = now != null && now == go && over.Equals(at) ? seen + 1 : 0;
			if (seen == 0) shown.Restart();
			else Thread.Sleep(Math.Max(0, 16 - FrameTime)); // the look runs at the screen's pace, 60 frames a second, as the game's clock does
			go = now;
			at = over;
		}
		return go != null && go == Find(target, out named) ? go : null;
	}

	/// <summary>Runs one command; false when it could not be done.</summary>
	public static bool Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1] : "";
		if (w[0].Length == 0 || w[0].StartsWith("#")) return true;
		switch (w[0]) {
			case "wait":
				if (int.TryParse(arg, out int frames)) Run(frames);
				else if (Await(arg) == null) { Console.WriteLine("not on the screen: " + arg); return false; }
				return true;
			case "screen": Console.Write(Screen()); return true;
			case "type":
				UIInput input = UICamera.selectedObject != null ? UICamera.selectedObject.GetComponent<UIInput>() : null;
				if (input == null) { Console.WriteLine("no input selected: tap one first"); return false; }
				input.value = "";
				UICamera.Type(arg);
				Frame();
				return true;
			case "back":
				Input.PressKey(KeyCode.Escape);
				Frame();
				Input.ReleaseKey(KeyCode.Escape);
				Run(AfterTap);
				return true;
			case "tap":
			case "hold":
				GameObject go = Await(arg, out GameObject named);
				if (go == null || !UICamera.Press(go, Over(named))) { Console.WriteLine("nothing to tap: " + arg); return false; }
				Run(w[0] == "hold" ? 60 : 5);
				UICamera.Release();
				Run(AfterTap);
				return true;
			case "drag":
				// the finger lands as a tap does, slides along what it hits (its box) to that fraction of its width, and lifts
				int cut = arg.LastIndexOf(' ');
				float along = 0f;
				GameObject on = null, held = cut > 0 && float.TryParse(arg.Substring(cut + 1), System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out along) ? Await(arg.Substring(0, cut), out on) : null;
				BoxCollider box = held != null ? held.GetComponent<BoxCollider>() : null;
				Vector2 from = box != null ? Over(on) : Vector2.zero;
				if (box == null || !UICamera.Press(held, from)) { Console.WriteLine("nothing to drag: " + arg); return false; }
				Vector2 to = Over(held.transform.TransformPoint(new Vector3(box.center.x + (along - 0.5f) * box.size.x, box.center.y, 0f)));
				for (int i = 1; i <= 10; i++) {
					UICamera.Drag(new Vector2(from.x + (to.x - from.x) * i / 10f, from.y + (to.y - from.y) * i / 10f));
					Frame();
				}
				Run(5);
				UICamera.Release();
				Run(AfterTap);
				return true;
			default:
				Console.WriteLine("commands: tap <name or path>, hold <name or path>, drag <name or path> <fraction>, back, type <text>, wait <frames or name>, screen");
				return false;
		}
	}

	/// <summary>What a finger on the target hits: the target (the last active object under the UI root whose path ends with
	/// the given name or path, or that carries a component of that name, e.g. UIInput) or, when it takes no touch (a label on
	/// a button), its nearest ancestor that does.</summary>
	public static GameObject Find(string target) { return Find(target, out _); }
	/// <summary>As Find; named is the object the name or path names (found or its descendant). One on the screen wins over
	/// one off it (a list holds copies of its entries beyond its ends).</summary>
	static GameObject Find(string target, out GameObject named)
	{
		GameObject found = null, match = null;
		Walk((go, path, depth) => {
			if (path != target && !path.EndsWith("/" + target) && go.GetComponent(target) == null) return;
			for (Transform t = go.transform; t != null; t = t.parent)
				if (Touchable(t.gameObject)) {
					if (match == null || OnScreen(go) || !OnScreen(match)) { found = t.gameObject; match = go; }
					return;
				}
		});
		named = match;
		return found;
	}

	/// <summary>The screen point a finger on the object touches: the one that mLayout.input() (x * adjustX - DefaultWidth / 2,
	/// y * adjustY - DefaultHeight / 2, design units from the centre) turns back into its position under the UI root.</summary>
	static Vector2 Over(GameObject go) { return Over(go.transform.position); }
	/// <summary>As Over, for a point in the world.</summary>
	static Vector2 Over(Vector3 at)
	{
		Vector3 p = UnderRoot(at);
		return new Vector2((p.x + mLayout.DefaultWidth / 2) / mLayout.adjustX(), (p.y + mLayout.DefaultHeight / 2) / mLayout.adjustY());
	}

	static Vector3 UnderRoot(GameObject go) { return UnderRoot(go.transform.position); }
	static Vector3 UnderRoot(Vector3 at)
	{
		return UnityEngine.Object.FindObjectOfType<UIRoot>().transform.InverseTransformPoint(at);
	}

	static bool OnScreen(GameObject go)
	{
		Vector3 p = UnderRoot(go);
		return Math.Abs(p.x) <= mLayout.DefaultWidth / 2 && Math.Abs(p.y) <= mLayout.DefaultHeight / 2;
	}

	static bool Touchable(GameObject go) { return go.GetComponents<Collider>().Any(c => c.enabled); }

	/// <summary>The screen: the active objects under the UI root in tree order, with their labels' text; * marks what can be tapped.</summary>
	public static string Screen()
	{
		var s = new StringBuilder();
		Walk((go, path, depth) => {
			UILabel label = go.GetComponent<UILabel>();
			s.Append(new string(' ', depth * 2)).Append(go.name);
			if (Touchable(go)) s.Append(" *");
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
