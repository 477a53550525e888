using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FrameworkTests
{
	// The repo root (the folder of Game.sln), found from the test's own folder.
	static string Root()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
			if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
		}
		throw new DirectoryNotFoundException("Game.sln");
	}

	/// <summary>
	/// The engine's part of the first scene (what SceneController.Awake and mResource.Initialize look up),
	/// with the repo's Resources and content folders and a fresh device and Kii store.
	/// </summary>
	static void Boot()
	{
		string device = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(Root(), "Resources"));
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.Combine(Root(), "content"));
		Environment.SetEnvironmentVariable("GAME_DATA", device);
		Environment.SetEnvironmentVariable("KII_DATA", Path.Combine(device, "kii"));
		EngineLoop.Reset();

		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		GameObject cam = new GameObject("Camera");
		cam.transform.parent = root.transform;
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		cam.AddComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
		GameObject panel = new GameObject("Panel");
		panel.transform.parent = root.transform;
		panel.AddComponent<UIPanel>();
		new GameObject("TaskManager").AddComponent<mTaskManager>();
		new GameObject("AdController").AddComponent<AdController>();
		GameObject net = new GameObject("NetworkController");
		net.AddComponent<PhotonView>();
		net.AddComponent<mNetworkController>();
		new GameObject("PushReceiver").AddComponent<PushReceiver>();
		new GameObject("KiiPushPlugin").AddComponent<KiiCorp.Cloud.Unity.KiiPushPlugin>();
		new GameObject("Scene").AddComponent<SceneController>();
	}

	// The open windows with their labels, e.g. "ErrorWindow[ERROR|network related exception|RETRY]".
	static string Windows()
	{
		return string.Join(" ", UnityEngine.Object.FindObjectsOfType<WindowController>().Select(w => (w.window == null ? "?" : w.window.GetType().Name)
			+ "[" + string.Join("|", w.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t))) + "]"));
	}

	// A tap on the button that shows text, as a finger would (it answers once its window is open).
	static bool Tap(string text)
	{
		GenericButton button = UnityEngine.Object.FindObjectsOfType<GenericButton>()
			.FirstOrDefault(b => b.GetComponentsInChildren<UILabel>().Any(l => l.text == text));
		return button != null && UICamera.Click(button.gameObject);
	}

	// Taps text while the window shows, until the window has gone.
	static void Answer(string window, string text)
	{
		Assert.True(EngineLoop.RunUntil(() => Windows().Contains(window), 3000), window + " never opened; open: " + Windows());
		Assert.True(EngineLoop.RunUntil(() => { if (Time.frameCount % 10 == 0) Tap(text); return !Windows().Contains(window); }, 600), window + " did not close on " + text);
	}

	static PageController Pages()
	{
		return UnityEngine.Object.FindObjectOfType<PageController>();
	}

	/// <summary>
	/// A first run from the start: the base download, the title, a tap, the name, its confirmation and
	/// the terms create the account, and the optional download is skipped; the Play page opens. Then the
	/// page history: a value the Play page holds is what the next page gets from Mode.get, and Back
	/// gives the Play page its own data again.
	/// </summary>
	[Fact]
	public void AFirstRunReachesThePlayPageAndBackReturnsAPageWithItsData()
	{
		Boot();
		Assert.True(EngineLoop.RunUntil(() => {
			TitleMovie title = UnityEngine.Object.FindObjectOfType<TitleMovie>();
			return title != null && title.enabled && mResource.Status.chk(Setting.Flag.Control.Enable);
		}, 6000), "no title screen; open: " + Windows());
		Assert.True(UICamera.Click(UnityEngine.Object.FindObjectOfType<TitleMovie>().gameObject));

		Answer("TextWindow", "OK");
		Answer("ErrorWindow", "YES");
		Answer("WebViewWindow", "AGREE");
		Answer("InfomationWindow", "SkipDownload");
		Answer("ErrorWindow", "CLOSE");
		Assert.True(EngineLoop.RunUntil(() => Pages() != null && Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable), 3000), "no Play page; open: " + Windows());
		Assert.False(string.IsNullOrEmpty(mResource.User.ID));

		mResource.Mode.set("ListSeekCount", 3);
		Pages().loadModule(ModeData.Mode.Other);
		Assert.True(EngineLoop.RunUntil(() => Pages().nowPage is OtherMD && mResource.Status.chk(Setting.Flag.Control.Enable), 3000), "no Other page");
		Assert.Equal(ModeData.Mode.Other, mResource.Mode.mode);
		Assert.Equal(3, mResource.Mode.get<int>("ListSeekCount"));
		Assert.Equal(0, mResource.Mode.now<int>("ListSeekCount"));

		Pages().backModule();
		Assert.True(EngineLoop.RunUntil(() => Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable), 3000), "Back did not reopen the Play page");
		Assert.Equal(ModeData.Mode.Play, mResource.Mode.mode);
		Assert.Equal(3, mResource.Mode.now<int>("ListSeekCount"));
		Assert.Empty(mResource.Mode.pastMode);
		EngineLoop.Reset();
	}
}
