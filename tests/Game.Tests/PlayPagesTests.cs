using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Play jobs as the program joins them: a first run to the Play page (FrameworkTests.Boot), then the
/// page's own taps and the messages its lists send, page after page.
/// </summary>
[Collection("Engine")]
public class PlayPagesTests
{
	static PageController Pages() { return FrameworkTests.Pages(); }

	// Frames until done, each at least a millisecond apart: the pages' loads run on mTaskManager's threads,
	// which take a turn every 100 ms, so a wait counted in frames alone can run out before they do.
	static bool Until(System.Func<bool> done, int frames)
	{
		for (int i = 0; i < frames; i++) {
			if (done()) return true;
			EngineLoop.Frame();
			System.Threading.Thread.Sleep(1);
		}
		return done();
	}

	// A new account from the title to the Play page: the title tapped, then each first-run window answered
	// (the name, its confirmation, the terms, no optional download, the bonus) as it comes. A second
	// device may join the Kii store of a first one.
	static void ToPlayPage(string kii = null)
	{
		FrameworkTests.Boot();
		if (kii != null) System.Environment.SetEnvironmentVariable("KII_DATA", kii);
		Assert.True(Until(() => {
			TitleMovie title = Object.FindObjectOfType<TitleMovie>();
			return title != null && title.enabled && mResource.Status.chk(Setting.Flag.Control.Enable);
		}, 12000), "no title screen");
		UICamera.Click(Object.FindObjectOfType<TitleMovie>().gameObject);
		string[] answers = { "OK", "YES", "AGREE", "SkipDownload", "CLOSE" };
		Assert.True(Until(() => {
			if (Time.frameCount % 10 == 0) answers.Any(FrameworkTests.Tap);
			return Pages() != null && Pages().nowPage is PlayMD && FrameworkTests.Windows() == "";
		}, 12000), "no Play page; windows " + FrameworkTests.Windows());
		Shown<PlayMD>();
	}

	// Taps text in window W once it shows, until it has gone (the page may show a button of that text too).
	static void Answer(string window, string text)
	{
		System.Func<WindowController> open = () => Object.FindObjectsOfType<WindowController>().FirstOrDefault(w => w.window != null && w.window.GetType().Name == window);
		Assert.True(Until(() => open() != null, 3000), window + " never opened; open: " + FrameworkTests.Windows());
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
		return "page " + (Pages() == null || Pages().nowPage == null ? "none" : Pages().nowPage.GetType().Name) + ", windows " + FrameworkTests.Windows();
	}

	// Waits until page T is shown and takes input (a page that takes pushes allows them at the end of its entry).
	static T Shown<T>() where T : PageModule
	{
		Assert.True(Until(() => Pages() != null && Pages().nowPage is T && !Pages().nowPage.isInterrupt && !mResource.Loading.isShow
			&& (mResource.Status.chk(Setting.Flag.Control.EnablePush) || !Pages().nowPage.isAutoPush)
			&& mResource.Status.chk(Setting.Flag.Control.Enable) && !mResource.Status.anime(), 3000),
			"no " + typeof(T).Name + (Pages() != null && Pages().nowPage != null ? " interrupt=" + Pages().nowPage.isInterrupt + " error=" + Pages().nowPage.isError : "") + " loading=" + mResource.Loading.isShow + " enable=" + mResource.Status.chk(Setting.Flag.Control.Enable) + " anime=" + mResource.Status.anime() + "; page " + (Pages() == null || Pages().nowPage == null ? "none" : Pages().nowPage.GetType().Name) + ", windows " + FrameworkTests.Windows());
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
	// come from) and, as the server keeps it, their rating record in each song's user list (where the
	// rivals come from); their meta may be kept under more IDs too (as more players, or as the famous
	// players of the table). Gives that player's ID; the store is left in KII_DATA for the next device.
	static string OtherPlayer(System.Func<System.Collections.Generic.IEnumerable<string>> alsoAs = null)
	{
		ToPlayPage();
		foreach (string other in alsoAs == null ? new string[0] : alsoAs()) {
			KiiWrapperObject meta = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save).NewKiiObject();
			foreach (string key in mResource.User.chara.data.Keys) meta[key] = mResource.User.chara.data[key];
			meta["ID"] = other;
			meta.Save(KiiWrapper.SaveLevel.Save);
		}
		foreach (string song in Setting.Music.Data.Keys) {
			KiiWrapperObject record = KiiWrapper.Bucket(song + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.Save).NewKiiObject();
			foreach (string key in mResource.User.chara.data.Keys) record[key] = mResource.User.chara.data[key];
			record["Rating"] = 120;
			record.Save(KiiWrapper.SaveLevel.Save);
		}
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
	/// Job 11: free (practice) play. A new player owns no song, so the practice list offers the shop; a
	/// free song bought there is listed on return, and the song and level chosen are what the practice
	/// starts from, with no rival.
	/// </summary>
	[Fact]
	public void ThePracticeChainStartsAPracticeOnTheChosenSongAndLevel()
	{
		ToPlayPage();
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_Practice_MusicSelect);
		Shown<PlayPracticeMusicSelectMD>();
		Assert.Equal(mParams.MusicFileType.Shop, ((MusicList)List<MusicListModule>().list).get().type);
		Tap<MusicListModule>(0.5f);
		string song = Setting.Music.Data.First(m => m.Value.music.price == 0 && m.Key != Setting.InitUserData.TutorialMusicID).Key;
		Shown<ShopArtistSelectMD>().gameObject.SendMessage("setSelect", Setting.Music.Data[song].music.artistID);
		Shown<ShopMusicSelectMD>().gameObject.SendMessage("setSelect", song);
		Answer("MusicInfomationWindow", "BUY");
		Answer("InfomationWindow", "NO");
		ChooseSong<PlayPracticeMusicSelectMD>();
		Shown<PlayPracticeLevelSelectMD>().gameObject.SendMessage("setSelect", GameData.GameLevel.Simple);
		Shown<PlayPracticeConfimationMD>().gameObject.SendMessage("setStart");

		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; " + Where());
		Assert.Equal(GameData.GameMode.Practice, mResource.Game.mode);
		Assert.Equal(song, mResource.Game.music.ID);
		Assert.Equal(GameData.GameLevel.Simple, mResource.Game.gameLevel);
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
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"));
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_Col_ModeSelect);
		Shown<PlayColModeSelectMD>().gameObject.SendMessage("setSelect", ModeData.Mode.Play_Col_Single_UserSelect);
		Shown<PlayColSingleUserSelectMD>().gameObject.SendMessage("setRandom");
		Answer("ErrorWindow", "YES");
		Answer("ErrorWindow", "OK");
		Pages().nowPage.gameObject.SendMessage("setRandom");
		ChooseSong<PlayColSingleMusicSelectMD>();
		string rival = mResource.Mode.get<string>("VSUserID");
		string music = mResource.Mode.get<string>("MusicID");
		Shown<PlayColSingleUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		if (Until(() => FrameworkTests.Windows() != "" || !(Pages().nowPage is PlayColSingleUnitSelectMD), 300) && FrameworkTests.Windows() != "") Answer("ErrorWindow", "YES");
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
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"));
		FixedSetting.FamousPlayer famous = Setting.FamousPlayer.Data.Values.First();
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_Col_ModeSelect);
		Shown<PlayColModeSelectMD>().gameObject.SendMessage("setSelect", ModeData.Mode.Play_Col_Famous_CatSelect);
		Shown<PlayColFamousCatSelectMD>().gameObject.SendMessage("setSelect", (int)famous.player.type);
		UserBoxModule box = Shown<PlayColFamousUserSelectMD>().GetComponentsInChildren<UserBoxModule>().First(b => b.data != null && b.data.ID == famous.ID);
		Assert.True(UICamera.Click(box.gameObject));
		Answer("UserInfomationWindow", "YES");
		ChooseSong<PlayColFamousMusicSelectMD>();
		string music = mResource.Mode.get<string>("MusicID");
		Shown<PlayColSingleUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		if (Until(() => FrameworkTests.Windows() != "" || !(Pages().nowPage is PlayColSingleUnitSelectMD), 300) && FrameworkTests.Windows() != "") Answer("ErrorWindow", "YES");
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
		ToPlayPage(System.Environment.GetEnvironmentVariable("KII_DATA"));
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_Col_ModeSelect);
		Shown<PlayColModeSelectMD>().gameObject.SendMessage("setSelect", ModeData.Mode.Play_Col_Session_UserSelect);
		Shown<PlayColSessionUserSelectMD>().gameObject.SendMessage("setRandom");
		Answer("ErrorWindow", "YES");
		Answer("ErrorWindow", "OK");
		Pages().nowPage.gameObject.SendMessage("setRandom");
		string[] enemies = { mResource.Mode.get<string>("MultiUserIDEnemy01"), mResource.Mode.get<string>("MultiUserIDEnemy02"), mResource.Mode.get<string>("MultiUserIDEnemy03") };
		ChooseSong<PlayColSessionMusicSelectMD>();
		Shown<PlayColSessionUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		if (Until(() => FrameworkTests.Windows() != "" || !(Pages().nowPage is PlayColSessionUnitSelectMD), 300) && FrameworkTests.Windows() != "") Answer("ErrorWindow", "YES");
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
}
