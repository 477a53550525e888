using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;
using static BootTests;

/// <summary>
/// The jobs around the start through the start program (example/),
/// as a user runs them: a fresh install each (BootTests), the title, then the user's commands.
/// </summary>
[Collection("Engine")]
public class BootJobsTests
{

	static bool On<T>() { return Pages() != null && Pages().nowPage is T && mResource.Status.chk(Setting.Flag.Control.Enable); }

	/// <summary>Runs frames, a millisecond apart as the start does from a file, until done (at most a minute).</summary>
	static void Until(Func<bool> done, string what)
	{
		Stopwatch t = Stopwatch.StartNew();
		for (; !done(); EngineLoop.Frame(), Thread.Sleep(1)) Assert.True(t.Elapsed.TotalMinutes < 1 && !EngineLoop.Quit, what);
	}

	static void Login()
	{
		BootTests.Do("wait TouchToStart", "wait 300", "tap TouchToStart", "wait HomePage");
	}

	/// <summary>The server's records as they stand between two starts on a later day: the Kii stand-in's store is copied,
	/// edited, and KII_DATA points at the copy (the stand-in reads a store it has not read yet).</summary>
	static void Server(Action<string> edit)
	{
		string from = Environment.GetEnvironmentVariable("KII_DATA"), to = from + "+";
		BootTests.Copy(from, to);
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

	/// <summary>Taro logged in on each of the six days before; today the daily bonus (gold and Prizm pieces) and the
	/// consecutive bonus of the seventh day show, one window after the other (the amounts: UserData.NewAppData).</summary>
	[Fact]
	public void AReturningUserGetsTheDailyAndTheConsecutiveLoginBonus()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		BootTests.Close();
		long yesterday = mUtil.DateTime2UnixTime(DateTime.UtcNow.AddDays(-1));
		Server(store => Edit(store, "buckets/app.UserMeta.json", Taro, f => { f["LoginTime"] = yesterday; f["LoginCount"] = 6; }));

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
		BootTests.Home();
		Assert.Equal(100, mResource.User.gold);
		Assert.Equal(daily + consecutive, mResource.User.prizm_piece);
		Assert.Equal(0, mResource.User.continueLogin);
		BootTests.Close();
	}

	/// <summary>Tutorial: a new account is asked (example/newuser.txt skips); the practice battle of the first run,
	/// on the tutorial song (TutorialData holds no guide for it and its score no guide events, so nothing waits for a tap),
	/// is played note by note as BattleTests does and ends on the result page, the tutorial moved on to Play.</summary>
	[Fact]
	public void ANewAccountPlaysTheTutorialBattle()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser("tap SkipTutorial");
		Assert.Equal(TutorialController.Mode.FreePlay, mResource.User.tutorialMode);
		BootTests.Do("tap ToTutorial", "tap SkipDownload", "tap CLOSE");
		Until(() => mResource.Game.isSet() && mResource.Game.state == GameData.GameState.PLAYING, "the tutorial battle did not start");
		Assert.Equal(GameData.GameMode.PracticeTutorial, mResource.Game.mode);
		var notes = mResource.Game.me.score.mdata;
		Assert.NotEmpty(notes);
		int next = 0;
		bool down = false;
		Until(() => {
			if (down) { UICamera.Release(); down = false; }
			else if (next < notes.Count && mResource.Time.tick >= notes[next].tickTiming) down = UICamera.Press(notes[next++].obj.touchArea);
			return On<GameResultMD>() && mResource.Game.isUpdate && !mResource.Game.isStartUpdate;
		}, "no result page");
		Assert.Equal(notes.Count, mResource.Game.battle.numPerfect);
		Assert.Equal(TutorialController.Mode.Play, mResource.User.tutorialMode);
		BootTests.Close();
	}

	/// <summary>The app ends on a page the user went to (the program's end, as the system ends it: OnApplicationQuit
	/// saves the mode and the page history); the next start, after the title, opens that page again, with the values it
	/// was handed (the song list: the artist chosen). Its history is not kept: TitleController.finish ends the title with
	/// mResource.endObject, whose DeleteSaveData keeps only the keys Setting.Main.SaveKey* list, so back goes home.</summary>
	[Fact]
	public void TheNextStartReopensTheLastPage()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		BootTests.Home();
		BootTests.Do("tap ShopPage", "tap MusicShop", "tap 9999_AR000001", "wait 9999_M0000002");
		Until(() => On<ShopMusicSelectMD>(), "no song list");
		BootTests.Close();

		BootTests.Launch();
		Login();
		BootTests.Do("wait 9999_M0000002");
		Until(() => On<ShopMusicSelectMD>(), "the song list did not open again");
		BootTests.Do("back");
		Until(() => On<PlayMD>(), "back did not go home");
		BootTests.Close();
	}

	/// <summary>On a battle's result: the app ended on the tutorial VS battle's result page opens it again at each
	/// next start, the rival rebuilt from the saved battle (the page had only the battle's rival, gone with the app), and the
	/// result sent again grants its drop (the tutorial's item) no more.</summary>
	[Fact]
	public void TheNextStartReopensABattlesResultWithItsRival()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser("tap HomePage");
		Until(() => On<GameResultMD>(), "no result page");
		int Items() => KiiCorp.Cloud.Storage.KiiUser.CurrentUser.Bucket(Setting.Bucket.User.AbilityList).Query(new KiiCorp.Cloud.Storage.KiiQuery()).Count();
		int items = Items();
		for (int start = 2; start <= 3; start++) {
			BootTests.Close();
			mResource.Game = new GameData(); // the app's memory is gone with it: the next start has the battle's saved record only

			BootTests.Launch();
			Login();
			Until(() => On<GameResultMD>() && mResource.Game.isUpdate, "the result page did not open again");
			Assert.Contains("相手1 \"相手1\"", Start.Screen());
			Assert.Equal(items, Items());
		}
		BootTests.Close();
	}

	/// <summary>A long press on TakeOver asks to reset the local data; yes clears the device's Kii cache and logs in
	/// again, to the main page instead of the page the app ended on.</summary>
	[Fact]
	public void ALongPressOnTakeOverResetsTheLocalDataAndLogsInAgain()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		BootTests.Home();
		BootTests.Do("tap OtherPage");
		Until(() => On<OtherMD>(), "no Other page");
		string stale = Path.Combine(mResource.Instance.DataPath, ".Cache", "stale");
		File.WriteAllText(stale, "");
		BootTests.Close();

		BootTests.Launch();
		BootTests.Do("wait TouchToStart", "wait 300");
		BootTests.Do("hold TakeOver", "wait AutoResetMode", "tap YES", "wait HomePage");
		Until(() => On<PlayMD>(), "no main page after the reset");
		Assert.False(File.Exists(stale));
		Assert.Equal("Taro", mResource.User.name);
		BootTests.Close();
	}

	/// <summary>The back key on the main page ends the app, after its fade.</summary>
	[Fact]
	public void TheBackKeyEndsTheAppFromTheMainPage()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		BootTests.Home();
		BootTests.Do("back");
		Until(() => EngineLoop.Quit, "the app did not end");
		BootTests.Close();
	}

	/// <summary>A guest who tapped TakeOver goes back from the password-reset page to the title; back on the title
	/// ends the app.</summary>
	[Fact]
	public void TheBackKeyLeavesTheTakeOverForTheTitleAndTheTitleForGood()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.Do("wait TouchToStart", "wait 300", "tap TakeOver");
		Until(() => On<PassResetMD>() && Pages().isEnableKeyDownBack(), "no password reset page");
		BootTests.Do("back", "wait TouchToStart", "wait 300");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<TitleController>());
		BootTests.Do("back");
		Until(() => EngineLoop.Quit, "the app did not end");
		BootTests.Close();
	}

	/// <summary>The camera button of a page captures the screen and offers it to share; Share hands the text and
	/// the picture to SocialConnector (the stand-in logs it).</summary>
	[Fact]
	public void TheCameraButtonSharesAScreenshot()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		BootTests.Home();
		BootTests.Do("tap MuteButton/Frame02", "wait CaptureShare");
		Until(() => Start.Find("LoadingIcon") == null, "the picture did not load");
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { BootTests.Do("tap SHARE"); }
		finally { Console.SetOut(console); }
		string shared = log.ToString().Split('\n').Single(l => l.StartsWith("SocialConnector.Share:"));
		string picture = shared.Substring(shared.IndexOf("image=") + 6).Trim();
		Assert.StartsWith(Application.persistentDataPath, picture);
		Assert.True(File.Exists(picture), picture);
		BootTests.Close();
	}

	/// <summary>A friend request pushed to a user whose game is not running: Hanako, on a second device, registers
	/// Taro's friend code (OtherFriendRegisterMD pushes it to his topic); Taro's next start, opened from the message, goes
	/// to his received requests, which hold Hanako's.</summary>
	[Fact]
	public void APushedFriendRequestOpensTheReceivedRequests()
	{
		string taro = MenuPagesTests.NewUser(), code = mResource.User.ID;
		MenuPagesTests.NewUser("Hanako", true);
		string hanako = mResource.User.ID;
		MenuPagesTests.Register(code);
		BootTests.Close();
		Environment.SetEnvironmentVariable("GAME_DATA", taro);
		BootTests.Launch();
		Login();
		Until(() => On<OtherFriendRequestReceiveListMD>() && Start.Find("9999_" + hanako) != null, "no received request");
		BootTests.Close();
	}

	/// <summary>A song's ranking record the user's data keeps (musicGameList, as the song ranking keeps it, saved with the
	/// user's meta as a JSON object) is read back at the next start, and that start's save keeps it.</summary>
	[Fact]
	public void TheSongRankingRecordsTheUserKeepsAreReadBackAtTheNextStart()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		Until(() => On<PlayMD>(), "no Play page");
		string uri = "kiicloud://buckets/M1UserList/objects/rec1";
		mResource.User.musicGameList["M1"] = uri;
		mResource.User.Update();
		BootTests.Close();

		BootTests.Launch();
		Login();
		Assert.True(mResource.User.musicGameList.ContainsKey("M1"), "the kept record is gone");
		Assert.Equal(uri, mResource.User.musicGameList["M1"]);
		mResource.User.Update();
		Assert.Contains("M1", mResource.User.meta.GetString("MusicGameURIList"));
		BootTests.Close();
	}
}
