using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs around the start (shared/gaps/boot-and-jobs.md §7: 3, 4, 7, 8, 9, 21, 39) through the start program (example/),
/// as a user runs them: a fresh install each (BootTests), the title, then the user's commands.
/// </summary>
[Collection("Engine")]
public class BootJobsTests
{
	static PageController Pages() { return UnityEngine.Object.FindObjectOfType<PageController>(); }

	static bool On<T>() { return Pages() != null && Pages().nowPage is T && mResource.Status.chk(Setting.Flag.Control.Enable); }

	/// <summary>Runs frames, a millisecond apart as the start does from a file, until done (at most a minute).</summary>
	static void Until(Func<bool> done, string what)
	{
		Stopwatch t = Stopwatch.StartNew();
		for (; !done(); EngineLoop.Frame(), Thread.Sleep(1)) Assert.True(t.Elapsed.TotalMinutes < 1 && !EngineLoop.Quit, what);
	}

	/// <summary>The main page, ready for touches: what it opens first (the news, then the event list) is closed, each
	/// window once it has been on the screen for half a second.</summary>
	static void Home()
	{
		GameObject seen = null;
		int frames = 0;
		Until(() => {
			GameObject close = mResource.Status.chk(Setting.Flag.View.Window) ? Start.Find("CLOSE") : null;
			frames = close != null && close == seen ? frames + 1 : 0;
			seen = close;
			if (frames == 30) UICamera.Click(close);
			return On<PlayMD>() && mResource.Status.chk(Setting.Flag.Control.EnablePush) && !mResource.Status.chk(Setting.Flag.View.Window);
		}, "no main page");
	}

	static void Login()
	{
		BootTests.Do("wait TouchToStart", "wait 300", "tap TouchToStart", "wait HomePage");
	}

	/// <summary>A long press: held a second, longer than Setting.Main.LongPressTime.</summary>
	static void Hold(string target)
	{
		BootTests.Do("wait " + target);
		Assert.True(UICamera.Press(Start.Find(target)), target);
		for (int i = 0; i < 60; i++) { EngineLoop.Frame(); Thread.Sleep(1); }
		UICamera.Release();
	}

	/// <summary>The server's records as its operator changes them between two starts: the Kii stand-in's store is copied,
	/// edited, and KII_DATA points at the copy (the stand-in reads a store it has not read yet).</summary>
	static void Server(Action<string> edit)
	{
		string from = Environment.GetEnvironmentVariable("KII_DATA"), to = from + "+";
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(to, Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(f, copy, true);
		}
		edit(to);
		Environment.SetEnvironmentVariable("KII_DATA", to);
	}

	/// <summary>Changes the fields of the records of a store file (accounts.json or buckets/app.NAME.json) that match.</summary>
	static void Edit(string store, string file, Func<JsonObject, bool> which, Action<JsonObject> change)
	{
		string path = Path.Combine(store, file);
		JsonNode json = JsonNode.Parse(File.ReadAllText(path));
		foreach (var rec in (json["Users"] ?? json["Objects"]).AsObject())
			if (which(rec.Value.AsObject())) change(rec.Value["Fields"].AsObject());
		File.WriteAllText(path, json.ToJsonString());
	}

	/// <summary>The number a window shows after the object named so (its label, or its icon).</summary>
	static int Shown(string name)
	{
		string[] lines = Start.Screen().Split('\n');
		int i = Array.FindLastIndex(lines, l => l.Trim() == name || l.Trim().StartsWith(name + " "));
		for (i++; i < lines.Length; i++) if (lines[i].Contains('"')) break;
		return int.Parse(lines[i].Split('"')[1]);
	}

	static bool Taro(JsonObject rec) { return (string)rec["Fields"]["Name"] == "Taro"; }

	/// <summary>Job 3: Taro logged in yesterday and the day before; today the daily bonus (gold and Prizm pieces) and the
	/// consecutive bonus show, one window after the other. The amounts are the operator's settings (ApplicationData).</summary>
	[Fact]
	public void AReturningUserGetsTheDailyAndTheConsecutiveLoginBonus()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		BootTests.Close();
		long yesterday = mUtil.DateTime2UnixTime(DateTime.UtcNow.AddDays(-1));
		Server(store => {
			Edit(store, "buckets/app.ApplicationData.json", o => true, f => {
				f["LoginBonusGold"] = "100"; f["LoginBonusPrizm"] = "10"; f["ContinueBonusPrizm"] = "20"; f["ContinueBonusDay"] = "2";
				f["MaxPrizmPiece"] = "9999"; f["PrizmPieceProb"] = "10";
			});
			Edit(store, "buckets/app.UserMeta.json", Taro, f => { f["LoginTime"] = yesterday; f["LoginCount"] = 1; });
		});

		BootTests.Launch();
		Login();
		BootTests.Do("wait LoginBonusTitle");
		Assert.Equal(100, Shown("LoginBonus"));
		int daily = Shown("PrizmPiece");
		Assert.InRange(daily, 5, 10);
		BootTests.Do("tap CLOSE", "wait ContinueBonusTitle");
		int consecutive = Shown("PrizmPiece");
		Assert.InRange(consecutive, 10, 20);
		BootTests.Do("tap CLOSE");
		Home();
		Assert.Equal(100, mResource.User.gold);
		Assert.Equal(daily + consecutive, mResource.User.prizm_piece);
		Assert.Equal(0, mResource.User.continueLogin);
		BootTests.Close();
	}
	/// <summary>Job 4 starts from an account the server holds with no tutorial state (one made without the game's fields):
	/// it reads as FreePlay, and the title asks for the tutorial or the skip. A new account is not asked: UserData.InitData
	/// stores TutorialController.Main, which is Ver100 ("normal play"), as UserData.Adjust and TutorialController.init do.</summary>
	static void NoTutorialState()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		Assert.Equal(TutorialController.Mode.Ver100, mResource.User.tutorialMode);
		BootTests.Close();
		Server(store => Edit(store, "accounts.json", Taro, f => f.Remove("TutorialMode")));
		BootTests.Launch();
		BootTests.Do("wait TouchToStart", "wait 300", "tap TouchToStart", "wait NewUserDataCreated");
	}

	/// <summary>Job 4, skip: the main page, with the VS guide as the next step.</summary>
	[Fact]
	public void AnAccountWithoutATutorialStateMaySkipTheTutorial()
	{
		NoTutorialState();
		BootTests.Do("tap SkipTutorial");
		Until(() => On<PlayMD>(), "no main page");
		Assert.Equal(TutorialController.Mode.VSPlay, mResource.User.tutorialMode);
		BootTests.Close();
	}

	/// <summary>Job 4, tutorial: the practice battle of the first run starts.</summary>
	[Fact]
	public void AnAccountWithoutATutorialStatePlaysTheTutorialBattle()
	{
		NoTutorialState();
		BootTests.Do("tap ToTutorial");
		Until(() => UnityEngine.Object.FindObjectOfType<GameController>() != null, "no battle");
		Assert.Equal(GameData.GameMode.PracticeTutorial, mResource.Game.mode);
		BootTests.Close();
	}
}
