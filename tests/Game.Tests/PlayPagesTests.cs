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

	// A new account from the title to the Play page: the title tapped, then each first-run window answered
	// (the name, its confirmation, the terms, no optional download, the bonus) as it comes.
	static void ToPlayPage()
	{
		FrameworkTests.Boot();
		Assert.True(EngineLoop.RunUntil(() => {
			TitleMovie title = Object.FindObjectOfType<TitleMovie>();
			return title != null && title.enabled && mResource.Status.chk(Setting.Flag.Control.Enable);
		}, 6000), "no title screen");
		UICamera.Click(Object.FindObjectOfType<TitleMovie>().gameObject);
		string[] answers = { "OK", "YES", "AGREE", "SkipDownload", "CLOSE" };
		Assert.True(EngineLoop.RunUntil(() => {
			if (Time.frameCount % 10 == 0) answers.Any(FrameworkTests.Tap);
			return Pages() != null && Pages().nowPage is PlayMD && FrameworkTests.Windows() == "";
		}, 12000), "no Play page; windows " + FrameworkTests.Windows());
		Shown<PlayMD>();
	}

	// Waits until page T is shown and takes input (a page that takes pushes allows them at the end of its entry).
	static T Shown<T>() where T : PageModule
	{
		Assert.True(EngineLoop.RunUntil(() => Pages() != null && Pages().nowPage is T && !Pages().nowPage.isInterrupt && !mResource.Loading.isShow
			&& (mResource.Status.chk(Setting.Flag.Control.EnablePush) || !Pages().nowPage.isAutoPush)
			&& mResource.Status.chk(Setting.Flag.Control.Enable) && !mResource.Status.anime(), 3000),
			"no " + typeof(T).Name + (Pages() != null && Pages().nowPage != null ? " interrupt=" + Pages().nowPage.isInterrupt + " error=" + Pages().nowPage.isError : "") + " loading=" + mResource.Loading.isShow + " enable=" + mResource.Status.chk(Setting.Flag.Control.Enable) + " anime=" + mResource.Status.anime() + "; page " + (Pages() == null || Pages().nowPage == null ? "none" : Pages().nowPage.GetType().Name) + ", windows " + FrameworkTests.Windows());
		EngineLoop.Run(10);
		return (T)Pages().nowPage;
	}

	// A tap on the middle of page T's list (where its chosen entry stands) once the list takes touches.
	static void TapMiddle<T>() where T : ListModule
	{
		T list = null;
		Assert.True(EngineLoop.RunUntil(() => (list = Pages().nowPage.GetComponentsInChildren<T>().LastOrDefault(l => l.enabled)) != null, 600), "no " + typeof(T).Name);
		Assert.True(UICamera.Press(list.gameObject, new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f)));
		EngineLoop.Run(5);
		UICamera.Release();
		EngineLoop.Run(5);
	}

	// Another player's record in an app bucket, made from a CPU player of the data tables.
	static void OtherPlayer(string id, string bucket)
	{
		KiiWrapperObject cpu = Setting.DummyUser.Data.Values.First(d => d.enable && !d.isEvent).get(1);
		KiiWrapperObject player = KiiWrapper.Bucket(bucket, KiiWrapper.SaveLevel.Save).NewKiiObject();
		foreach (string key in cpu.Keys) player[key] = cpu[key];
		player["ID"] = id;
		player["Rating"] = 120;
		player.Save(KiiWrapper.SaveLevel.Save);
	}

	/// <summary>
	/// Job 10: a VS battle against stored player data. The song chosen in the music list, the rival tapped
	/// in the user list (a player who has played that song), the unit, the support and the level are what
	/// the confirmation page builds the battle's GameData from; then the game controller takes over.
	/// </summary>
	[Fact]
	public void TheVSChainStartsABattleOnTheChosenSongAgainstTheChosenRival()
	{
		ToPlayPage();
		// Another player, as the server keeps them: a user meta (the supports come from these) and a record
		// in each song's user list (the rivals come from these).
		OtherPlayer("RIVAL", Setting.Bucket.App.UserMeta);
		foreach (string song in Setting.Music.Data.Keys) OtherPlayer("RIVAL", song + Setting.Bucket.App.UserList);

		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_VS_MusicSelect);
		Shown<PlayVSMusicSelectMD>();
		TapMiddle<MusicListModule>();
		// The first entry is the random folder; the tap opens it and the list is made again from its songs.
		Assert.True(EngineLoop.RunUntil(() => mResource.Mode.now<int>("MyFolderMode", 0) == 1, 600));
		Shown<PlayVSMusicSelectMD>();
		TapMiddle<MusicListModule>();
		PlayVSUserSelectMD users = Shown<PlayVSUserSelectMD>();
		string music = mResource.Mode.get<string>("MusicID");
		Assert.True(Setting.Music.Data.ContainsKey(music));

		UserBoxModule box = users.GetComponentsInChildren<UserBoxModule>().First(b => b.data != null && b.data.ID == "RIVAL");
		Assert.True(UICamera.Click(box.gameObject));
		Shown<PlayVSUnitSelectMD>().gameObject.SendMessage("setSelect", mResource.User.chara.ID);
		PlayVSSupportSelectMD support = Shown<PlayVSSupportSelectMD>();
		var dq = new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.And(
						KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
						KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mResource.User.ID),
						KiiCorp.Cloud.Storage.KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion)));
		dq.SortByDesc("_modified"); dq.Limit = Setting.InitUserData.SupportGetCount;
		var dr = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(dq, "SupportRandom", ModeData.SortMode.None);
		System.IO.File.WriteAllText("/tmp/playdbg.txt", "metas " + dr.Count + " " + string.Join(",", dr.Select(o => o.GetString("ID") + ":" + o["Version"])) + " support " + support.selectList.Count + " count=" + support.count + " now=" + Pages().nowPage.GetType().Name + " same=" + (Pages().nowPage == support) + " limit " + Setting.InitUserData.SupportGetCount + " cnt " + Setting.InitUserData.SupportCount + " first=" + string.Join(",", Setting.InitUserData.FirstEquipment));
		support.gameObject.SendMessage("setSelect", support.selectList[0].ID);
		FrameworkTests.Answer("CharactorInfomationWindow", "Select");
		Shown<PlayVSLevelSelectMD>().gameObject.SendMessage("setSelect", GameData.GameLevel.Hard);
		Shown<PlayVSConfimationMD>().gameObject.SendMessage("setStart");

		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<GameController>() != null, 3000), "no game; windows " + FrameworkTests.Windows());
		Assert.Equal(GameData.GameMode.VS, mResource.Game.mode);
		Assert.Equal(music, mResource.Game.music.ID);
		Assert.Equal(GameData.GameLevel.Hard, mResource.Game.gameLevel);
		Assert.Equal("RIVAL", mResource.Game.enemy.ID);
		EngineLoop.Reset();
	}
}
