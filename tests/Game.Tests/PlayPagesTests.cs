using System.IO;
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
	static void ToPlayPage(string kii = null, string name = "Taro")
	{
		BootTests.Install();
		if (kii != null) System.Environment.SetEnvironmentVariable("KII_DATA", kii);
		BootTests.Launch();
		BootTests.Do(File.ReadAllLines(Path.Combine(BootTests.Root(), "example", "newuser.txt")).Select(c => c == "type Taro" ? "type " + name : c).ToArray());
		Shown<PlayMD>();
	}

	// A second device on the server of the player OtherPlayer made, on the Colosseum menu's choice.
	static void Colosseum(ModeData.Mode choice)
	{
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"));
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_Col_ModeSelect);
		Shown<PlayColModeSelectMD>().gameObject.SendMessage("setSelect", choice);
	}

	// Taps text in window W once it shows, until it has gone (the page may show a button of that text too).
	static void Answer(string window, string text)
	{
		System.Func<WindowController> open = () => Object.FindObjectsOfType<WindowController>().FirstOrDefault(w => w.window != null && w.window.GetType().Name == window);
		Assert.True(Until(() => open() != null, 3000), window + " never opened; open: " + Windows());
		Assert.True(Until(() => {
			WindowController w = open();
			if (w == null) return true;
			GenericButton button = w.GetComponentsInChildren<GenericButton>().FirstOrDefault(b => b.GetComponentsInChildren<UILabel>().Any(l => l.text == text));
			if (Time.frameCount % 10 == 0 && button != null) UICamera.Click(button.gameObject);
			return false;
		}, 600), window + " did not close on " + text + " (window input " + mResource.Status.chk(Setting.Flag.Control.EnableWindow) + ", anime " + mResource.Status.anime() + ")");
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

	// A tap across page T's list at x (0 the left edge, 1 the right): its chosen entry stands in the
	// middle, and the arrows at the sides move the list.
	static void Tap<T>(float x) where T : ListModule
	{
		Assert.True(UICamera.Press(List<T>().gameObject, new Vector2(UnityEngine.Screen.width * x, UnityEngine.Screen.height / 2f)));
		EngineLoop.Run(5);
		UICamera.Release();
		EngineLoop.Run(5);
	}

	// The first song of music page T's list, moved to with the right arrow; a folder on the way is opened
	// (the list is made again from its songs).
	static void ChooseSong<T>() where T : PageModule
	{
		Shown<T>();
		for (int i = 0; i < 20; i++) {
			MusicList.MusicMetaData entry = ((MusicList)List<MusicListModule>().list).get();
			if (entry.type == mParams.MusicFileType.File) {
				Tap<MusicListModule>(0.5f);
				Assert.True(Until(() => !(Pages().nowPage is T), 600), "the song was not taken");
				return;
			}
			if (entry.type == mParams.MusicFileType.Folder) {
				Tap<MusicListModule>(0.5f);
				Assert.True(Until(() => mResource.Mode.now<int>("MyFolderMode", 0) == 1, 600), "the folder did not open");
				Shown<T>();
			}
			else Tap<MusicListModule>(0.9f);
		}
		Assert.Fail("no song in the list");
	}

	// Another player, who played on a first device before this one: their user meta (where the supports
	// come from), kept under more IDs too when asked (as more players, or as the table's famous players);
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
	/// Job 10: a VS battle against stored player data. The song chosen in the music list, the rival tapped
	/// in the user list (a player who has played that song), the unit, the support and the level are what
	/// the confirmation page builds the battle's GameData from; then the game controller takes over.
	/// </summary>
	[Fact]
	public void TheVSChainStartsABattleOnTheChosenSongAgainstTheChosenRival()
	{
		string rival = OtherPlayer();
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"));

		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_VS_MusicSelect);
		ChooseSong<PlayVSMusicSelectMD>();
		PlayVSUserSelectMD users = Shown<PlayVSUserSelectMD>();
		string music = mResource.Mode.get<string>("MusicID");
		Assert.True(Setting.Music.Data.ContainsKey(music));

		UserBoxModule box = users.GetComponentsInChildren<UserBoxModule>().First(b => b.data != null && b.data.ID == rival);
		Assert.True(UICamera.Click(box.gameObject));
		Shown<PlayVSUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		PlayVSSupportSelectMD support = Shown<PlayVSSupportSelectMD>();
		support.gameObject.SendMessage("setSelect", support.selectList[0].ID);
		Answer("CharactorInfomationWindow", "Select");
		Shown<PlayVSLevelSelectMD>().gameObject.SendMessage("setSelect", GameData.GameLevel.Hard);
		Shown<PlayVSConfimationMD>().gameObject.SendMessage("setStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.GameMode.VS, mResource.Game.mode);
		Assert.Equal(music, mResource.Game.music.ID);
		Assert.Equal(GameData.GameLevel.Hard, mResource.Game.gameLevel);
		Assert.Equal(rival, mResource.Game.enemy.ID);
		EngineLoop.Reset();
	}

	/// <summary>
	/// Job 12: a Battle Tower run. The tower chosen on the map is saved as the run; its start movie brings
	/// the floor's opponent (a CPU player of the tower's table), and the battle starts on the tower wrapper
	/// against them with the song and level chosen.
	/// </summary>
	[Fact]
	public void ATowerRunStartsTheFloorBattleAgainstTheFloorsOpponent()
	{
		string support = OtherPlayer();
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"));
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_Tower_MapSelect);
		string tower = Setting.BattleTower.Data.Keys.First();
		Shown<PlayTowerMapSelectMD>().gameObject.SendMessage("setSelect", tower);
		Answer("TowerInfomationWindow", "Select");
		Shown<PlayTowerUnitConfimationMD>().gameObject.SendMessage("setStart");
		Answer("ErrorWindow", "Start");
		Assert.Equal(tower, mResource.Tower.ID);
		ChooseSong<PlayTowerMusicSelectMD>();
		Shown<PlayTowerUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		Shown<PlayTowerSupportSelectMD>().gameObject.SendMessage("setSelect", support);
		Answer("CharactorInfomationWindow", "Select");
		Shown<PlayTowerLevelSelectMD>().gameObject.SendMessage("setSelect", GameData.GameLevel.Normal);
		Shown<PlayTowerConfimationMD>().gameObject.SendMessage("setStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.WrapperMode.BattleTower, mResource.Game.wapperMode);
		Assert.Equal(Setting.BattleTower.Data[tower].battleTower.stageData[0].userID, mResource.Game.enemy.ID);
		Assert.Equal(GameData.GameLevel.Normal, mResource.Game.gameLevel);
		EngineLoop.Reset();
	}

	/// <summary>
	/// Job 13: a Colosseum single battle by random matching. With nobody else in the room when the wait
	/// runs out, the room's master (this player) pairs with a player kept on this device (a registered
	/// one or a CPU player); the song, unit, support and level then lead to the battle against them on
	/// the Colosseum wrapper.
	/// </summary>
	[Fact]
	public void ARandomColosseumMatchWithNobodyInTheRoomStartsTheBattleAgainstAKeptPlayer()
	{
		string support = OtherPlayer();
		Colosseum(ModeData.Mode.Play_Col_Single_UserSelect);
		Shown<PlayColSingleUserSelectMD>().gameObject.SendMessage("setRandom");
		Answer("ErrorWindow", "YES");
		Answer("ErrorWindow", "OK");
		Pages().nowPage.gameObject.SendMessage("setRandom");
		ChooseSong<PlayColSingleMusicSelectMD>();
		string rival = mResource.Mode.get<string>("VSUserID");
		string music = mResource.Mode.get<string>("MusicID");
		Shown<PlayColSingleUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		if (Until(() => Windows() != "" || !(Pages().nowPage is PlayColSingleUnitSelectMD), 300) && Windows() != "") Answer("ErrorWindow", "YES");
		Shown<PlayColSingleSupportSelectMD>().gameObject.SendMessage("setSelect", support);
		Answer("CharactorInfomationWindow", "Select");
		Shown<PlayColSingleLevelSelectMD>().gameObject.SendMessage("setSelect", GameData.GameLevel.Normal);
		Shown<PlayColSingleConfimationMD>().gameObject.SendMessage("setStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.WrapperMode.Collosseum, mResource.Game.wapperMode);
		Assert.Equal(rival, mResource.Game.user.ID);
		Assert.Equal(music, mResource.Game.music.ID);
		EngineLoop.Reset();
	}

	/// <summary>
	/// Job 15: the famous-player challenge. A famous player of the table, kept as a user, is listed under
	/// their category; tapping them and a song leads through the Colosseum unit, support and level pages
	/// to a battle against them.
	/// </summary>
	[Fact]
	public void AFamousPlayerChosenInTheirCategoryIsTheBattlesOpponent()
	{
		string support = OtherPlayer(() => Setting.FamousPlayer.Data.Values.Select(f => f.ID));
		Colosseum(ModeData.Mode.Play_Col_Famous_CatSelect);
		FixedSetting.FamousPlayer famous = Setting.FamousPlayer.Data.Values.First();
		Shown<PlayColFamousCatSelectMD>().gameObject.SendMessage("setSelect", (int)famous.player.type);
		UserBoxModule box = Shown<PlayColFamousUserSelectMD>().GetComponentsInChildren<UserBoxModule>().First(b => b.data != null && b.data.ID == famous.ID);
		Assert.True(UICamera.Click(box.gameObject));
		Answer("UserInfomationWindow", "YES");
		ChooseSong<PlayColFamousMusicSelectMD>();
		string music = mResource.Mode.get<string>("MusicID");
		Shown<PlayColSingleUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		if (Until(() => Windows() != "" || !(Pages().nowPage is PlayColSingleUnitSelectMD), 300) && Windows() != "") Answer("ErrorWindow", "YES");
		Shown<PlayColSingleSupportSelectMD>().gameObject.SendMessage("setSelect", support);
		Answer("CharactorInfomationWindow", "Select");
		Shown<PlayColSingleLevelSelectMD>().gameObject.SendMessage("setSelect", GameData.GameLevel.Normal);
		Shown<PlayColSingleConfimationMD>().gameObject.SendMessage("setStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(famous.ID, mResource.Game.user.ID);
		Assert.Equal(music, mResource.Game.music.ID);
		EngineLoop.Reset();
	}

	/// <summary>
	/// Job 14: a Colosseum session (three against three) by random matching. With nobody else in the room,
	/// the master fills both teams from the players kept on this device; the song, unit, support and level
	/// lead to the team battle.
	/// </summary>
	[Fact]
	public void ARandomSessionMatchFillsBothTeamsAndStartsTheTeamBattle()
	{
		string support = OtherPlayer(() => new[] { "P2", "P3", "P4", "P5" });
		Colosseum(ModeData.Mode.Play_Col_Session_UserSelect);
		Shown<PlayColSessionUserSelectMD>().gameObject.SendMessage("setRandom");
		Answer("ErrorWindow", "YES");
		Answer("ErrorWindow", "OK");
		Pages().nowPage.gameObject.SendMessage("setRandom");
		string[] enemies = { mResource.Mode.get<string>("MultiUserIDEnemy01"), mResource.Mode.get<string>("MultiUserIDEnemy02"), mResource.Mode.get<string>("MultiUserIDEnemy03") };
		ChooseSong<PlayColSessionMusicSelectMD>();
		Shown<PlayColSessionUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		if (Until(() => Windows() != "" || !(Pages().nowPage is PlayColSessionUnitSelectMD), 300) && Windows() != "") Answer("ErrorWindow", "YES");
		Shown<PlayColSessionSupportSelectMD>().gameObject.SendMessage("setSelect", support);
		Answer("CharactorInfomationWindow", "Select");
		Shown<PlayColSessionLevelSelectMD>().gameObject.SendMessage("setSelect", GameData.GameLevel.Normal);
		Shown<PlayColSessionConfimationMD>().gameObject.SendMessage("setStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.WrapperMode.Collosseum, mResource.Game.wapperMode);
		Assert.Equal(enemies, new[] { mResource.Game.user.ID }.Concat(mResource.Game.userEnemies.Select(u => u.ID)));
		Assert.Equal(2, mResource.Game.userMes.Length);
		EngineLoop.Reset();
	}

	/// <summary>
	/// Job 19: the event banners. The Play page's event list shows the running events of the data table;
	/// tapping one takes the player where the event's action points (here the table's free-play event:
	/// the practice songs).
	/// </summary>
	[Fact]
	public void TappingTheFreePlayEventOpensThePracticeSongs()
	{
		ToPlayPage();
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_EventList);
		Assert.True(Until(() => Object.FindObjectsOfType<EventBoxModule>().Length > 0 && mResource.Status.chk(Setting.Flag.Control.EnableWindow), 600), "no events; " + Where());
		Until(() => false, 60);
		string freePlay = Setting.Advertise.Get().Single(id => Setting.Advertise.Data.ContainsKey(id) && Setting.Advertise.Data[id].ad.key == "Practice");
		EventBoxModule banner = Object.FindObjectsOfType<EventBoxModule>()
			.Single(b => b.GetComponentsInChildren<UILabel>().Any(l => l.text == Setting.Advertise.Data[freePlay].text.name));
		Assert.True(UICamera.Click(banner.gameObject));
		Shown<PlayPracticeMusicSelectMD>();
		EngineLoop.Reset();
	}

	/// <summary>
	/// Job 17: Colosseum quests and the ranking event. A quest of the table is listed and opens its
	/// details on a tap; the running ranking event is offered on the Colosseum menu and its ranking lists
	/// the players the event's user list holds.
	/// </summary>
	[Fact]
	public void TheQuestListAndTheRankingEventShowTheTablesQuestsAndTheRankedPlayers()
	{
		string other = OtherPlayer();
		Colosseum(ModeData.Mode.Play_Col_QuestList);
		QuestBoxModule quest = Shown<PlayColQuestListMD>().GetComponentsInChildren<QuestBoxModule>().First();
		Assert.True(UICamera.Click(quest.gameObject));
		Answer("ColQuestInfomationWindow", "CLOSE");

		Pages().backModule();
		Shown<PlayColModeSelectMD>().gameObject.SendMessage("setSelect", ModeData.Mode.Play_Col_RankingEvent);
		Shown<PlayColRankingEventMD>().gameObject.SendMessage("setRanking");
		Assert.Contains(Shown<PlayColRankingEventListMD>().GetComponentsInChildren<UserBoxModule>(), b => b.data != null && b.data.ID == other);
		EngineLoop.Reset();
	}

	/// <summary>
	/// Job 18: the media (venue) mode. The show on air in the media tables is listed; its page takes the
	/// player's entry with a phone number, which lands in the show's user list.
	/// </summary>
	[Fact]
	public void EnteringTheShowOnAirPutsThePlayerInItsUserList()
	{
		ToPlayPage();
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_Media_Menu);
		Shown<PlayMediaMenuMD>().gameObject.SendMessage("setSelect", string.Empty);
		string media = mResource.Mode.get<string>("MediaID");
		Assert.True(Setting.Media.Data.ContainsKey(media));
		Shown<PlayMediaDetailMD>().gameObject.SendMessage("setEntry");
		Answer("ErrorWindow", "YES");
		Assert.True(Until(() => Object.FindObjectsOfType<UIInput>().Length > 0, 600), "no phone input; " + Where());
		Assert.True(UICamera.Click(Object.FindObjectsOfType<UIInput>().Last().gameObject));
		UICamera.Type("0312345678");
		Answer("TextWindow", "OK");
		Answer("ErrorWindow", "OK");

		KiiWrapperResult entries = KiiWrapper.Bucket(media + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.Save)
			.Query(new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("ID", mResource.User.ID)), "Test", ModeData.SortMode.None);
		Assert.Equal("0312345678", entries.Single().GetString("Phone"));
		EngineLoop.Reset();
	}

	/// <summary>
	/// Job 16: Play View. The log of another player's battle is listed; choosing it and the player to
	/// watch starts that battle played by itself from the log (offline automatic play), on its song.
	/// </summary>
	[Fact]
	public void WatchingALoggedBattleReplaysItOnItsSong()
	{
		string other = OtherPlayer();
		Colosseum(ModeData.Mode.Play_View_PlaySelect);
		PlayViewBoxModule logged = Shown<PlayViewPlaySelectMD>().GetComponentsInChildren<PlayViewBoxModule>().Single();
		Assert.True(UICamera.Click(logged.gameObject));
		Answer("PlayViewInfomationWindow", "YES");
		string uri = mResource.Mode.get<string>("PlayViewURI");
		Shown<PlayViewUserSelectMD>().gameObject.SendMessage("setSelect", 0);
		Answer("UserInfomationWindow", "YES");
		Shown<PlayViewConfimationMD>().gameObject.SendMessage("setStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.AutomaticMode.Offline, mResource.Game.isAutomatic);
		Assert.Equal(uri, mResource.Game.automaticID);
		Assert.Equal(logged.data.musicID, mResource.Game.music.ID);
		Assert.Equal(other, mResource.Game.autoPlayID);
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
