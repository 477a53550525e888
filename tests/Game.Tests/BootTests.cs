using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot jobs through the start program (example/): it does the engine's
/// part for the first scene, then takes a user's commands. Each test is a fresh install: its own persistentDataPath and
/// Kii store; the repo's Resources and content folders.
/// </summary>
[Collection("Engine")]
public class BootTests
{
	internal static string Root()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "example", "newuser.txt"))) return d.FullName;
		throw new DirectoryNotFoundException("example/newuser.txt");
	}

	internal static void Install()
	{
		string data = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(Root(), "Resources"));
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.Combine(Root(), "content"));
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Environment.SetEnvironmentVariable("KII_DATA", Path.Combine(data, "kii"));
		Environment.SetEnvironmentVariable("GAME_AUTOPLAY", null);
	}

	/// <summary>The background threads of the app started last (mTaskManager's four task runners).</summary>
	static Thread[] threads = new Thread[0];

	/// <summary>The app starts: the first scene is loaded.</summary>
	internal static void Launch()
	{
		End();
		Start.Content();
		Start.Scene();
		Started();
	}

	/// <summary>Keeps the threads of the app just started, for End.</summary>
	internal static void Started()
	{
		mTaskManager tasks = UnityEngine.Object.FindObjectOfType<mTaskManager>();
		threads = tasks == null ? new Thread[0] : (Thread[])typeof(mTaskManager).GetField("threads", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tasks);
	}

	/// <summary>Every object of the app is gone; its task runners, which stop on the flag that mTaskManager's OnDestroy
	/// sets once their current step is done, are waited for, so that none of them still runs a task of this app into the
	/// next one (the game's statics, e.g. mResource.Download, are the next app's by then).</summary>
	internal static void End()
	{
		EngineLoop.Reset();
		foreach (Thread t in threads) t?.Join(TimeSpan.FromSeconds(10));
		threads = new Thread[0];
	}

	/// <summary>The app is closed, as the program ends.</summary>
	internal static void Close()
	{
		Application.Quit();
		End();
	}

	internal static PageController Pages() { return UnityEngine.Object.FindObjectOfType<PageController>(); }

	/// <summary>Frames until done, each a millisecond long at least (the page loads run on mTaskManager's threads, which
	/// take a turn every 100 ms of real time).</summary>
	internal static bool Until(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames; i++) {
			if (done()) return true;
			EngineLoop.Frame();
			Thread.Sleep(1);
		}
		return done();
	}

	internal static void Do(params string[] commands)
	{
		foreach (string c in commands) if (!Start.Do(c)) Assert.Fail(c + "\n" + Start.Screen());
	}

	/// <summary>The new user of example/newuser.txt, to its end (see Made) or to the line given (not run).</summary>
	internal static void NewUser(string upTo = null)
	{
		if (upTo != null) Do(NewUserCommands().TakeWhile(l => l != upTo).ToArray());
		else Made("Taro", true, () => Do(NewUserCommands()));
	}

	/// <summary>The commands of example/newuser.txt, the user named as given.</summary>
	internal static string[] NewUserCommands(string name = "Taro")
	{
		return File.ReadAllLines(Path.Combine(Root(), "example", "newuser.txt")).Select(c => c == "type Taro" ? "type " + name : c).ToArray();
	}

	/// <summary>The device (with its own Kii store under it) that a new user's commands left, by the user's name, closed.</summary>
	static readonly Dictionary<string, string> made = new Dictionary<string, string>();

	/// <summary>A new user of the name given, to the main page, by the commands of newUser (example/newuser.txt). On a fresh
	/// store of its own (KII_DATA under GAME_DATA) the first user of a name is kept once the app is closed, and a later one is
	/// a copy of it (GAME_DATA and KII_DATA then name the copy) started again, as a user does (the saved token logs in and the
	/// main page opens): each test needs a user, and the tutorial's battle is played once a run.</summary>
	internal static void Made(string name, bool fresh, Action newUser)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (!fresh || Environment.GetEnvironmentVariable("KII_DATA") != Path.Combine(data, "kii")) { newUser(); return; }
		if (made.TryGetValue(name, out string copy)) {
			Close();
			Copy(copy, data += "+"); // a device and store the Kii stand-in has not read yet
			Environment.SetEnvironmentVariable("GAME_DATA", data);
			Environment.SetEnvironmentVariable("KII_DATA", Path.Combine(data, "kii"));
		} else {
			newUser();
			Close();
			Copy(data, made[name] = Path.Combine(Path.GetTempPath(), "made-" + Guid.NewGuid().ToString("N")));
		}
		Launch();
		Do("wait TouchToStart", "wait 300", "tap TouchToStart");
		Home();
	}

	/// <summary>The main page, ready for touches: what it opens first (the news, then the event list) is closed.</summary>
	internal static void Home()
	{
		Assert.True(Until(() => {
			if (mResource.Status.chk(Setting.Flag.View.Window) && Start.Find("CLOSE") != null) Start.Do("tap CLOSE");
			return Pages() != null && Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable)
				&& mResource.Status.chk(Setting.Flag.Control.EnablePush) && !mResource.Status.chk(Setting.Flag.View.Window);
		}, 60000), "no main page\n" + Start.Screen());
	}

	internal static void Copy(string from, string to)
	{
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(to, Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(f, copy, true);
		}
	}

	static int Users()
	{
		string accounts = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("KII_DATA"), "accounts.json"));
		return accounts.Split("\"Displayname\"").Length - 1;
	}

	[Fact]
	public void TheFirstStartDownloadsTheBaseDataAndShowsTheTitle()
	{
		Install();
		Launch();
		Do("wait TouchToStart", "wait 300");

		Assert.NotNull(UnityEngine.Object.FindObjectOfType<TitleController>());
		Assert.Contains("\"Ver. 1.3.3\"", Start.Screen());
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "mainatlas.unity3d")));
		Assert.True(Setting.Music.Data.ContainsKey("M0000001"));
		Close();
	}

	/// <summary>The new user skips the tutorial: the main page, the guide at the VS battle; the guided VS battle against the
	/// practice rival ends the tutorial (the footer is locked until then), its drop (the tutorial's item) is in the user's
	/// box in the store, and the footer takes taps: UnitPage opens.</summary>
	[Fact]
	public void ANewUserNamesTheAccountSkipsTheTutorialAndReachesTheMainPage()
	{
		Install();
		Launch();
		Do(NewUserCommands());

		Assert.IsType<PlayMD>(Pages().nowPage);
		Assert.Contains("\"Taro\"", Start.Screen());
		Assert.Equal(2, Users()); // the shared guest account and Taro
		Assert.Equal(TutorialController.Mode.Ver100, mResource.User.tutorialMode);
		string drop = Setting.Item.Data[Setting.InitUserData.TutorialItem[TutorialController.Mode.Play]].item.dataID;
		Assert.Contains(KiiCorp.Cloud.Storage.KiiUser.CurrentUser.Bucket(Setting.Bucket.User.AbilityList).Query(new KiiCorp.Cloud.Storage.KiiQuery()), o => o.GetString("ID") == drop);
		Do("tap UnitPage");
		Assert.True(Until(() => Pages().nowPage is StatusMD), "no unit page");
		Close();
	}

	[Fact]
	public void TheSecondStartLogsInWithTheSavedToken()
	{
		Install();
		Launch();
		NewUser();
		Close();

		Launch();
		Do("wait TouchToStart", "wait 300", "tap TouchToStart", "wait HomePage");

		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PlayMD>());
		Assert.Contains("\"Taro\"", Start.Screen());
		Assert.Equal(2, Users()); // no new account
		Close();
	}
}
