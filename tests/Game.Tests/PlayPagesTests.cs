using System.Linq;
using UnityEngine;
using Xunit;
using static BootTests;

/// <summary>
/// The Play jobs as the program joins them: a new user on a fresh install through the start program (BootTests),
/// then the page's own taps and the messages its lists send, page after page.
/// </summary>
[Collection("Engine")]
public class PlayPagesTests
{

	// The open windows with their labels, e.g. "ErrorWindow[ERROR|network related exception|RETRY]".
	static string Windows()
	{
		return string.Join(" ", Object.FindObjectsOfType<WindowController>().Select(w => (w.window == null ? "?" : w.window.GetType().Name)
			+ "[" + string.Join("|", w.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t))) + "]"));
	}

	// A new user (example/newuser.txt, with the name given) on a fresh install, to the Play page; a second
	// device may join the Kii store of a first one.
	static void ToPlayPage(string kii = null, string name = "Taro", bool autoPlay = false)
	{
		BootTests.Install();
		if (kii != null) System.Environment.SetEnvironmentVariable("KII_DATA", kii);
		BootTests.Launch();
		BootTests.Made(name, kii == null, () => BootTests.Do(BootTests.NewUserCommands(name)));
		Shown<PlayMD>();
		Object.FindObjectOfType<SceneController>().isAutoPlay = autoPlay; // as GAME_AUTOPLAY=1 sets it, after the tutorial's battle
	}

	// A second device on the server of the player OtherPlayer made, on the Colosseum menu's entry of that label,
	// through the start: the Play mode list steps to the Colosseum (ColMode) and opens it.
	static void Colosseum(string entry, bool autoPlay = false)
	{
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"), "Taro", autoPlay);
		Do("wait 60", "tap ColMode", "tap ColMode", "wait 120", "tap ColMode", "tap " + entry);
	}

	// The page shown and the windows open, for a failure message.
	static string Where()
	{
		return "page " + (Pages() == null || Pages().nowPage == null ? "none" : Pages().nowPage.GetType().Name) + ", windows " + Windows();
	}

	// Waits until page T is shown and takes input (a page that takes pushes allows them at the end of its entry).
	static T Shown<T>() where T : PageModule
	{
		Assert.True(Until(() => Pages() != null && Pages().nowPage is T && !Pages().nowPage.isInterrupt && !mResource.Loading.isShow
			&& (mResource.Status.chk(Setting.Flag.Control.EnablePush) || !Pages().nowPage.isAutoPush)
			&& mResource.Status.chk(Setting.Flag.Control.Enable) && !mResource.Status.anime(), 3000),
			"no " + typeof(T).Name + "; " + Where());
		EngineLoop.Run(10);
		return (T)Pages().nowPage;
	}

	// Page T's list once it takes touches.
	static T List<T>() where T : ListModule
	{
		T list = null;
		Assert.True(Until(() => (list = Pages().nowPage.GetComponentsInChildren<T>().LastOrDefault(l => l.enabled)) != null, 600), "no " + typeof(T).Name);
		return list;
	}

	// The first song of music page T's list, stepped to by taps on its arrow (Triangle); a folder on the way is
	// opened (the list is made again from its songs); the song in the middle is tapped.
	static void ChooseSong<T>() where T : PageModule
	{
		Shown<T>();
		for (int i = 0; i < 20; i++) {
			MusicList.MusicMetaData entry = ((MusicList)List<MusicListModule>().list).get();
			if (entry.type == mParams.MusicFileType.File) {
				Do("tap MusicListModule");
				Assert.True(Until(() => !(Pages().nowPage is T), 600), "the song was not taken");
				return;
			}
			if (entry.type == mParams.MusicFileType.Folder) {
				Do("tap MusicListModule");
				Assert.True(Until(() => mResource.Mode.now<int>("MyFolderMode", 0) == 1, 600), "the folder did not open");
				Shown<T>();
			}
			else Do("tap Triangle", "wait 30");
		}
		Assert.Fail("no song in the list");
	}

	// From unit page T through the start: the song the roulette of a match drew is confirmed (OK) where there is one;
	// the unit (a team not full is confirmed), the support (Hana's unless named), SIMPLE, the confirmation's own taps, the start.
	static void UnitSupportLevelStart<T>(string support = "Hana", params string[] confirm) where T : PageModule
	{
		if (Until(() => Windows() != "" || Pages().nowPage is T, 3000) && Windows() != "") Do("tap OK");
		Do("tap UnitListModule");
		if (Until(() => Windows() != "" || !(Pages().nowPage is T), 300) && Windows() != "") Do("tap YES");
		Do("tap " + support, "tap Select", "tap SIMPLE", "wait 600");
		Do(confirm);
		Do("tap PlayStart");
	}

	// The battle begun on the song, played by itself to its end (lost, the continue is offered and declined; won, the
	// rewards' windows come, their chain having started the save): the user's experience above what it was, and their
	// one record on the song's (the event's) user list holds the score; gives that record.
	static KiiWrapperObject PlayedAndSaved(string music, long exp)
	{
		Do("wait TouchControl", "wait 1500");
		Assert.True(Until(Ended, 6000), "no end of the battle; " + Where());
		if (Start.Find("NO") != null) Do("tap NO");
		Assert.True(Until(() => mResource.Game.isUpdate, 3000), "the result was not saved; " + Where());
		KiiWrapperObject meta = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save)
			.Query(new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("ID", mResource.User.ID)), "Test", ModeData.SortMode.None)[0];
		Assert.True(meta.GetLong("Exp") > exp, "no experience saved");
		string list = (string.IsNullOrEmpty(mResource.Game.battle.ratingID) ? music : mResource.Game.battle.ratingID) + Setting.Bucket.App.UserList;
		KiiWrapperResult record = KiiWrapper.Bucket(list, KiiWrapper.SaveLevel.Save)
			.Query(new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("ID", mResource.User.ID)), "Record", ModeData.SortMode.None);
		Assert.True(record.Count == 1 && record[0].GetLong("Point") == (long)mResource.Game.battle.score && mResource.Game.battle.score > 0, "no score on " + list);
		return record[0];
	}

	// The battle's end as the user meets it: the result's windows, or the continue's NO; a box the battle won (a drop) waits
	// for the user's taps first (it comes, its lid opens, then the windows), each tapped as it waits.
	static bool Ended()
	{
		if (Start.Find("NEXT") == null && Start.Find("GameResultModule") != null) Start.Do("tap GameResultModule");
		return Start.Find("NO") != null || Start.Find("NEXT") != null;
	}

	// The result's windows tapped through (the rewards' NEXT, the share offer's CLOSE) until the result page is there.
	static void ThroughTheRewards()
	{
		for (int i = 0; i < 40 && !(Pages() != null && Pages().nowPage is GameResultMD); i++) // a window closing may lie under the next
			Start.Do(Start.Find("ShareResult") != null ? "tap CLOSE" : Start.Find("NEXT") != null ? "tap NEXT" : "wait 30");
	}

	// The saved battle's rating against the rival's, as the confirmation read it (a win's change up, a loss's down, mParams.getRatingValue), added to
	// its record (floored at 0), and the gold the rank window counts on a win (the battle's money, up to the cap) to the
	// gold the user had; then, through the result's windows, the result page draws the rating as "N (+M)" or "N (-M)".
	static void RatedAndPaid(KiiWrapperObject record, int gold)
	{
		bool won = mResource.Game.battle.result == GameData.GameResult.WIN;
		int rating = mResource.Game.battle.prevRating, rival = mResource.Game.enemy.rating;
		int earned = won ? mParams.getRatingValue(rating, rival) : -mParams.getRatingValue(rival, rating);
		Assert.Equal(System.Math.Max(0, rating + earned), record.GetInt("Rating"));
		mResource.User.Refresh();
		Assert.Equal(won ? System.Math.Min(gold + mResource.Game.battle.maxMoney, mResource.User.maxGold) : gold, (long)mResource.User.gold);
		Assert.True(!won || mResource.Game.battle.maxMoney > 0, "no money won");
		ThroughTheRewards();
		if (Until(() => Windows().Contains("MusicBuyConfimation"), 600)) Do("tap CANCEL"); // the song, not bought, is offered
		Shown<GameResultMD>();
		Assert.Contains("\"" + System.Math.Max(0, rating + earned) + " (" + (won ? "+" : "") + earned + ")\"", Start.Screen());
	}

	// Another player, who played on a first device before this one: their user meta (where the supports
	// come from), kept under more IDs too when asked (as more players);
	// and, as the server keeps them, their rating record in each song's and each event's user list (where
	// the rivals and the rankings come from) and the log of one battle. Gives that player's ID; the Kii
	// store is left in KII_DATA for the next device.
	static string OtherPlayer(System.Func<System.Collections.Generic.IEnumerable<string>> alsoAs = null)
	{
		ToPlayPage(null, "Hana");
		foreach (string other in alsoAs == null ? new string[0] : alsoAs()) {
			KiiWrapperObject meta = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save).NewKiiObject();
			foreach (string key in mResource.User.chara.data.Keys) meta[key] = mResource.User.chara.data[key];
			meta["ID"] = other;
			meta.Save(KiiWrapper.SaveLevel.Save);
		}
		foreach (string list in Setting.Music.Data.Keys.Concat(Setting.ColQuest.Data.Keys)) {
			KiiWrapperObject record = KiiWrapper.Bucket(list + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.Save).NewKiiObject();
			foreach (string key in mResource.User.chara.data.Keys) record[key] = mResource.User.chara.data[key];
			record["Rating"] = 120;
			record["RatingE"] = 120;
			record.Save(KiiWrapper.SaveLevel.Save);
		}
		// Their battle against the table's CPU player on the first song but the tutorial's, as Play View lists it.
		KiiWrapperObject cpu = Setting.DummyUser.Data.Values.First(d => d.enable && !d.isEvent).get(1);
		KiiWrapperObject log = KiiWrapper.Bucket(Setting.Bucket.App.PlayLogList, KiiWrapper.SaveLevel.Save).NewKiiObject();
		log["PlayerData"] = 0;
		log["Music"] = Setting.Music.Data.Keys.First(m => m != Setting.InitUserData.TutorialMusicID);
		log["Time"] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
		log["Version"] = mResource.Instance.scene.AppVersion;
		foreach (KiiWrapperObject player in new[] { mResource.User.chara.data, cpu }) {
			string who = player.GetString("ID");
			log[who + "_Team"] = player == cpu ? 2 : 1;
			log[who + "_Chara"] = player.GetString("Equipment");
			log[who + "_Name"] = player.GetString("Name");
			log[who + "_UnitName"] = player.GetString("EquipmentName");
			log[who + "_URI"] = player == cpu ? who : mResource.User.chara.Uri;
			log[who + "_Level"] = (int)GameData.GameLevel.Normal;
		}
		log.Save(KiiWrapper.SaveLevel.Save);
		string id = mResource.User.ID;
		EngineLoop.Reset();
		return id;
	}

	/// <summary>
	/// A VS battle against stored player data, chosen through the start: the Play page's event list offers the
	/// event rival's VS, the song is taken from its folder, the rival (a player who has played that song) tapped in the
	/// user list, then the unit, the support and the level lead to the confirmation, which builds the battle's GameData.
	/// Played by itself to its end (a loss's continue declined), the result's experience and score are in the store, and
	/// the rating lost against the rival's is on the result page (the record's, at 0, stays) with no gold won.
	/// </summary>
	[Fact]
	public void TheVSChainStartsABattleOnTheChosenSongAgainstTheChosenRival()
	{
		string rival = OtherPlayer();
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"), "Taro", true);
		Do("wait 60", "tap EventList", "tap EventList", "tap イベント相手1", "wait 600", "tap MusicListModule", "wait 600", "tap MusicListModule");
		string music = Shown<PlayVSUserSelectMD>() == null ? null : mResource.Mode.get<string>("MusicID");
		int gold = mResource.User.gold;
		Do("tap Hana", "tap UnitListModule", "tap Hana", "tap Select", "tap SIMPLE", "wait 600", "tap PlayStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.GameMode.VS, mResource.Game.mode);
		Assert.Equal(music, mResource.Game.music.ID);
		Assert.Equal(GameData.GameLevel.Simple, mResource.Game.gameLevel);
		Assert.Equal(rival, mResource.Game.enemy.ID);
		RatedAndPaid(PlayedAndSaved(music, 0), gold);
		EngineLoop.Reset();
	}

	/// <summary>
	/// A Battle Tower run. The tower chosen on the map is saved as the run; its start movie brings
	/// the floor's opponent (a CPU player of the tower's table), and the battle starts on the tower wrapper
	/// against them with the song and level chosen. Played by itself and won, the result's save records the
	/// floor (MaxTowerNum in the store) and the result page's Next goes on to the next floor's start.
	/// </summary>
	[Fact]
	public void ATowerRunStartsTheFloorBattleAgainstTheFloorsOpponent()
	{
		OtherPlayer();
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"), "Taro", true);
		string tower = Setting.BattleTower.Data.Keys.First();
		Do("wait 60", "tap BattleTowerMode", "tap 0000_MapButton", "tap Select", "wait 120", "tap Start", "wait 120", "tap 0002_MenuButton/Start");
		ChooseSong<PlayTowerMusicSelectMD>();
		UnitSupportLevelStart<PlayTowerUnitSelectMD>("相手1");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.WrapperMode.BattleTower, mResource.Game.wapperMode);
		Assert.Equal(tower, mResource.Tower.ID);
		Assert.Equal(Setting.BattleTower.Data[tower].battleTower.stageData[0].userID, mResource.Game.enemy.ID);
		Assert.Equal(GameData.GameLevel.Simple, mResource.Game.gameLevel);
		Do("wait TouchControl", "wait 1500");
		// won: the rewards' windows, then the end page, lead to the result page
		for (int i = 0; i < 40 && !(Pages() != null && Pages().nowPage is GameResultMD); i++) {
			Do("wait 60");
			string button = new[] { "CLOSE", "NEXT", "OK" }.FirstOrDefault(b => Start.Screen().Contains(b + " \"" + b + "\""));
			if (button != null) Start.Do("tap " + button);
		}
		// the song, not bought, is offered
		if (Until(() => Windows().Contains("MusicBuyConfimation"), 600)) Do("tap CANCEL");
		Shown<GameResultMD>();
		Assert.Equal(GameData.GameResult.WIN, mResource.Game.battle.result);
		KiiWrapperObject meta = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save)
			.Query(new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("ID", mResource.User.ID)), "Test", ModeData.SortMode.None)[0];
		Assert.Equal(Setting.BattleTower.Data[tower].battleTower.startFloor, meta.GetInt("MaxTowerNum"));
		// the floor's song is the tutorial battle's: the player's record on its user list stays one
		Assert.Equal(1, KiiWrapper.Bucket(mResource.Game.music.ID + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.Save)
			.Query(new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("ID", mResource.User.ID)), "Record", ModeData.SortMode.None).Count);
		Do("tap Next");
		Shown<PlayTowerMusicSelectMD>();
		Assert.Equal(1, mResource.Tower.nowStageNum);
		EngineLoop.Reset();
	}

	/// <summary>
	/// A Colosseum single battle by random matching. With nobody else in the room when the wait
	/// runs out, the room's master (this player) pairs with a player kept on this device (a registered
	/// one or a CPU player); the song, unit, support and level then lead to the battle against them on
	/// the Colosseum wrapper.
	/// </summary>
	[Fact]
	public void ARandomColosseumMatchWithNobodyInTheRoomStartsTheBattleAgainstAKeptPlayer()
	{
		OtherPlayer();
		Colosseum("SingleBattle");
		Do("tap DecideRandomMatching", "tap YES", "tap OK", "tap DecideRandomMatching");
		ChooseSong<PlayColSingleMusicSelectMD>();
		string rival = mResource.Mode.get<string>("VSUserID");
		string music = mResource.Mode.get<string>("MusicID");
		UnitSupportLevelStart<PlayColSingleUnitSelectMD>();

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.WrapperMode.Collosseum, mResource.Game.wapperMode);
		Assert.Equal(rival, mResource.Game.user.ID);
		Assert.Equal(music, mResource.Game.music.ID);
		EngineLoop.Reset();
	}

	/// <summary>
	/// The famous-player challenge, by a new user with nothing put in the store: the table's famous player is a
	/// player the store holds (the tutorial's rival, whom the start keeps), listed under their category; tapping them and a
	/// song leads through the Colosseum unit, support (the same player) and level pages to a battle against them, which
	/// plays itself to its end; its result (the experience, the score on the battle's user list) is in the store, won against
	/// their rating: the rating earned on the result page and the record, the gold the rank window counted the user's.
	/// </summary>
	[Fact]
	public void AFamousPlayerChosenInTheirCategoryIsTheBattlesOpponent()
	{
		ToPlayPage(null, "Taro", true);
		Do("wait 60", "tap ColMode", "tap ColMode", "wait 120", "tap ColMode", "tap FamousBattle");
		FixedSetting.FamousPlayer famous = Setting.FamousPlayer.Data.Values.First();
		Do("tap " + famous.player.type);
		UserBoxModule box = Shown<PlayColFamousUserSelectMD>().GetComponentsInChildren<UserBoxModule>().FirstOrDefault(b => b.data != null && b.data.ID == famous.ID);
		Assert.True(box != null, famous.ID + " not listed");
		string boxName = box.name; // their box in the support list is named so too
		Do("tap " + boxName, "tap YES");
		ChooseSong<PlayColFamousMusicSelectMD>();
		string music = mResource.Mode.get<string>("MusicID");
		long exp = mResource.User.meta.GetLong("Exp");
		int gold = mResource.User.gold;
		UnitSupportLevelStart<PlayColSingleUnitSelectMD>(boxName);

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(famous.ID, mResource.Game.user.ID);
		Assert.Equal(music, mResource.Game.music.ID);
		KiiWrapperObject record = PlayedAndSaved(music, exp);
		// the battle's log, as Play View lists it, with the log kept while it played
		KiiWrapperResult log = KiiWrapper.Bucket(Setting.Bucket.App.PlayLogList, KiiWrapper.SaveLevel.Save)
			.Query(new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("PlayerData", 0)), "Log", ModeData.SortMode.None);
		Assert.True(log.Count == 1 && log[0].GetString("Music") == music && log[0].GetInt(mResource.User.ID + "_Team") == 1 && log[0].GetInt(famous.ID + "_Team") == 2
			&& log[0].GetString("PlayLogData").Contains(famous.ID), "no log of the battle");
		RatedAndPaid(record, gold);
		EngineLoop.Reset();
	}

	/// <summary>
	/// A Colosseum session (three against three) by random matching. With nobody else in the room,
	/// the master fills both teams from the players kept on this device; the song, unit, support and level
	/// lead to the team battle, each player in their own place. Played by itself to its end, the result's
	/// windows are tapped through to the result page, and its score is on the song's (the event's) user list. The player,
	/// given gold, bets 100 of it on the confirmation: the battle takes the stake, and a win pays back twice it with the gold
	/// the rank window counted.
	/// </summary>
	[Fact]
	public void ARandomSessionMatchFillsBothTeamsAndStartsTheTeamBattle()
	{
		OtherPlayer(() => new[] { "P2", "P3", "P4", "P5" });
		Colosseum("SessionBattle", true);
		mResource.User.gold = 1000;
		mResource.User.Update();
		Do("tap DecideRandomMatching", "tap YES", "tap OK", "tap DecideRandomMatching");
		string[] enemies = { mResource.Mode.get<string>("MultiUserIDEnemy01"), mResource.Mode.get<string>("MultiUserIDEnemy02"), mResource.Mode.get<string>("MultiUserIDEnemy03") };
		ChooseSong<PlayColSessionMusicSelectMD>();
		UnitSupportLevelStart<PlayColSessionUnitSelectMD>("Hana", "tap ClickAndBet", "tap 9999_100", "tap OK");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.WrapperMode.Collosseum, mResource.Game.wapperMode);
		Assert.Equal(100, mResource.Game.battle.betGold);
		Assert.Equal(enemies, new[] { mResource.Game.user.ID }.Concat(mResource.Game.userEnemies.Select(u => u.ID)));
		Assert.Equal(2, mResource.Game.userMes.Length);
		Assert.True(Until(() => mResource.Game.mes != null && mResource.Game.enemies != null && mResource.Game.id2netNum.Count == 6, 3000), "the six players have no places; " + Where());
		Assert.Equal(enemies, new[] { mResource.Game.enemy.ID }.Concat(mResource.Game.enemies.Select(c => c.ID)));
		// lost, the continue is offered and declined; then the result's windows (the bonus, the rank ...; won, the share offer)
		Assert.True(Until(Ended, 6000), "no end of the battle; " + Where());
		if (Start.Find("NO") != null) Do("tap NO");
		ThroughTheRewards();
		Assert.True(Until(() => Pages() != null && Pages().nowPage is GameResultMD && mResource.Game.isUpdate, 3000), "the result was not saved; " + Where());
		string list = (string.IsNullOrEmpty(mResource.Game.battle.ratingID) ? mResource.Game.music.ID : mResource.Game.battle.ratingID) + Setting.Bucket.App.UserList;
		KiiWrapperResult record = KiiWrapper.Bucket(list, KiiWrapper.SaveLevel.Save)
			.Query(new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("ID", mResource.User.ID)), "Record", ModeData.SortMode.None);
		Assert.True(record.Count == 1 && record[0].GetLong("Point") == (long)mResource.Game.battle.score && mResource.Game.battle.score > 0, "no score on " + list);
		mResource.User.Refresh();
		Assert.Equal(mResource.Game.battle.result == GameData.GameResult.WIN ? System.Math.Min(900 + mResource.Game.battle.maxMoney + 200, mResource.User.maxGold) : 900, (long)mResource.User.gold);
		EngineLoop.Reset();
	}

	/// <summary>
	/// A bet on the Colosseum single battle's confirmation, by a player given gold: 100 taken from the bet list stays
	/// when the list is opened again and closed with CLOSE, and the battle takes it.
	/// </summary>
	[Fact]
	public void ClosingTheBetListWithoutAPickKeepsTheBetPlaced()
	{
		OtherPlayer();
		Colosseum("SingleBattle");
		mResource.User.gold = 1000;
		mResource.User.Update();
		Do("tap DecideRandomMatching", "tap YES", "tap OK", "tap DecideRandomMatching");
		ChooseSong<PlayColSingleMusicSelectMD>();
		UnitSupportLevelStart<PlayColSingleUnitSelectMD>("Hana", "tap ClickAndBet", "tap 9999_100", "tap OK", "tap BetGoldTitle", "tap CLOSE");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(100, mResource.Game.battle.betGold);
		EngineLoop.Reset();
	}

	/// <summary>
	/// The event banners. The Play page's event list shows the running events of the data table;
	/// tapping one takes the player where the event's action points (here the table's free-play event:
	/// the practice songs).
	/// </summary>
	[Fact]
	public void TappingTheFreePlayEventOpensThePracticeSongs()
	{
		ToPlayPage();
		Do("wait 60", "tap EventList", "tap EventList", "tap " + Setting.Advertise.Data.Values.Single(a => a.ad.key == "Practice").text.name);
		Shown<PlayPracticeMusicSelectMD>();
		EngineLoop.Reset();
	}

	/// <summary>
	/// An announcement row of the data table with its date label (column 9) and start label (column 11) but
	/// an empty date value (column 10) is skipped: the boot loads the rows after it, the title shows and the
	/// free-play event still opens the practice songs.
	/// </summary>
	[Fact]
	public void AnAnnouncementRowWithAnEmptyDateValueIsSkippedAndTheFreePlayEventStillOpens()
	{
		string resources = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ads-" + System.Guid.NewGuid().ToString("N"));
		BootTests.Copy(System.IO.Path.Combine(Root(), "Resources"), resources);
		string table = System.IO.Path.Combine(resources, "Data", "AdvertiseData.csv");
		System.IO.File.WriteAllText(table, "A0000000,お知らせ,Notice,,,,1,Practice,,None,,1970-01-01,0,,4102444800,,お知らせです。,A notice.\n" + System.IO.File.ReadAllText(table));
		BootTests.Install();
		System.Environment.SetEnvironmentVariable("GAME_RESOURCES", resources);
		try {
			BootTests.Launch();
			BootTests.Made("Adrow", true, () => BootTests.Do(BootTests.NewUserCommands("Adrow")));
			Shown<PlayMD>();
			Do("wait 60", "tap EventList", "tap EventList", "tap " + Setting.Advertise.Data["A0000001"].text.name);
			Shown<PlayPracticeMusicSelectMD>();
		} finally {
			System.Environment.SetEnvironmentVariable("GAME_RESOURCES", System.IO.Path.Combine(Root(), "Resources"));
			EngineLoop.Reset();
		}
	}

	/// <summary>
	/// Colosseum quests and the ranking event. A quest of the table is listed and opens its
	/// details on a tap; the running ranking event is offered on the Colosseum menu and its ranking lists
	/// the players the event's user list holds.
	/// </summary>
	[Fact]
	public void TheQuestListAndTheRankingEventShowTheTablesQuestsAndTheRankedPlayers()
	{
		string other = OtherPlayer();
		Colosseum("ColQuest");
		Do("tap QuestBoxModule", "wait ColQuestSub", "tap CLOSE", "wait 60", "back", "wait 120");
		Do("tap " + Setting.ColQuest.Data.Values.First(q => q.quest.termType == GameData.RatingMode.Event).text.name, "tap ShowRanking");
		Assert.Contains(Shown<PlayColRankingEventListMD>().GetComponentsInChildren<UserBoxModule>(), b => b.data != null && b.data.ID == other);
		EngineLoop.Reset();
	}

	/// <summary>
	/// The media (venue) mode. The Play mode list never offers it; the show's start is pushed to the player (as
	/// the server does), and the push opens the media menu; the show in the media tables, in its viewing time, offers its
	/// view, which lists the show's battles to watch (Play View).
	/// </summary>
	[Fact]
	public void ThePushedShowOnAirOffersItsBattlesToWatch()
	{
		ToPlayPage();
		mResource.User.data.topic(Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save).SendMessage(ModeData.Mode.Play_Media_Menu, "OnAir", "OnAir");
		Do("tap YES", "wait 120", "tap MediaListModule");
		string media = mResource.Mode.get<string>("MediaID");
		Assert.True(Setting.Media.Data.ContainsKey(media));
		Do("tap MediaView");
		Shown<PlayViewPlaySelectMD>();
		Assert.Equal(media, mResource.Mode.get<string>("MediaID"));
		EngineLoop.Reset();
	}

	/// <summary>
	/// The show's side: its master (the tables name the new user so) has the admin menu on the pushed show's detail;
	/// the single battle's SelectByMember lists the show's artist (a player the start keeps, with no account), who is picked
	/// and played on this device; the battle plays itself to its saved result, and its Play View entry names the show's episode.
	/// </summary>
	[Fact]
	public void TheShowsMasterBattlesItsArtistPickedByMember()
	{
		ToPlayPage(null, "Taro", true);
		FixedSetting.Media.MediaData show = Setting.Media.Data.Values.First().media;
		show.masterIDs.Add(mResource.User.ID);
		try {
			mResource.User.data.topic(Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save).SendMessage(ModeData.Mode.Play_Media_Menu, "OnAir", "OnAir");
			Do("tap YES", "wait 120", "tap MediaListModule", "tap SettingAdminMenu", "tap SettingMediaSingle", "tap FusionBaseIcon", "tap SelectByMember");
			Assert.Contains(Shown<PlayColSingleUserMediaMemberMD>().GetComponentsInChildren<UserBoxModule>(), b => b.data != null && b.data.ID == show.artistIDs[0]);
			string media = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID"));
			long exp = mResource.User.meta.GetLong("Exp");
			Do("tap 9999_" + show.artistIDs[0], "tap YES", "tap CLOSE", "tap OK", "tap DecideRandomMatching");
			UnitSupportLevelStart<PlayColSingleUnitSelectMD>("9999_" + show.artistIDs[0]);
			Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
			Assert.Equal(show.artistIDs[0], mResource.Game.user.ID);
			PlayedAndSaved(mResource.Game.music.ID, exp);
			KiiWrapperResult log = KiiWrapper.Bucket(Setting.Bucket.App.PlayLogList, KiiWrapper.SaveLevel.Save)
				.Query(new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("PlayerData", 0)), "Log", ModeData.SortMode.None);
			Assert.True(log.Count == 1 && log[0].GetString("MediaID") == media && log[0].GetInt(show.artistIDs[0] + "_Team") == 2, "no log of the show's battle");
		} finally {
			show.masterIDs.Remove(mResource.User.ID);
		}
		EngineLoop.Reset();
	}

	/// <summary>
	/// Play View. The log of another player's battle is listed; choosing it and the player to
	/// watch starts that battle played by itself from the log (offline automatic play), on its song.
	/// </summary>
	[Fact]
	public void WatchingALoggedBattleReplaysItOnItsSong()
	{
		string other = OtherPlayer();
		Colosseum("PlayViewBattle");
		PlayViewBoxModule logged = Shown<PlayViewPlaySelectMD>().GetComponentsInChildren<PlayViewBoxModule>().Single();
		Do("tap " + logged.name, "tap YES", "tap Hana", "tap YES", "wait 600", "tap PlayStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.AutomaticMode.Offline, mResource.Game.isAutomatic);
		Assert.Equal(logged.data.uri, mResource.Game.automaticID);
		Assert.Equal(logged.data.musicID, mResource.Game.music.ID);
		Assert.Equal(other, mResource.Game.autoPlayID);
		// the watched players play it to its end, the result page of a watched battle
		Assert.True(Until(() => Pages() != null && Pages().nowPage is GameResultMD, 12000), "no end of the watched battle; " + Where());
		EngineLoop.Reset();
	}

	/// <summary>
	/// Play View with too little stamina: the watch costs more than is left (less than 100 short), so the page asks to
	/// play into negative stamina, and its YES starts the watched battle.
	/// </summary>
	[Fact]
	public void WatchingWithTooLittleStaminaStartsOnTheConfirmation()
	{
		OtherPlayer();
		Colosseum("PlayViewBattle");
		PlayViewBoxModule logged = Shown<PlayViewPlaySelectMD>().GetComponentsInChildren<PlayViewBoxModule>().Single();
		Do("tap " + logged.name, "tap YES", "tap Hana", "tap YES", "wait 600");
		Shown<PlayViewConfimationMD>();
		mResource.User.stamina = 0;
		Do("tap PlayStart", "wait 60", "tap YES");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(logged.data.uri, mResource.Game.automaticID);
		EngineLoop.Reset();
	}

	/// <summary>
	/// The rating bands the VS rival search works in (PlayVSUserSelectMD.setInit): a rating belongs to the
	/// first band whose upper threshold it does not pass, and a rating of 0 (a new player) has no band,
	/// so only the nearest ratings are searched.
	/// </summary>
	[Fact]
	public void ARatingFallsInTheFirstBandWhoseThresholdItDoesNotPass()
	{
		Assert.Equal(mParams.RANK.NONE, mParams.getRank(0));
		Assert.Equal(mParams.RANK.G, mParams.getRank(120));
		Assert.Equal(mParams.RANK.G, mParams.getRank(mParams.threshold[1]));
		Assert.Equal(mParams.RANK.F, mParams.getRank(mParams.threshold[1] + 1));
		Assert.Equal(mParams.RANK.E, mParams.getRank(1500));
	}
}
