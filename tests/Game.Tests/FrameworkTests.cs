using System.Collections;
using System.Threading;
using UnityEngine;
using Xunit;
using static BootTests;

[Collection("Engine")]
public class FrameworkTests
{
	/// <summary>
	/// A fresh install started by the start program (example/): the engine's part of the first scene, with the
	/// repo's Resources and content folders, then the commands that take a new user from the title to the Play page.
	/// </summary>
	static void NewUserOnThePlayPage()
	{
		Install();
		Launch();
		NewUser();
	}


	/// <summary>
	/// The page history: a value the Play page holds is what the next page (the practice song list, which keeps
	/// the history; a top page such as Other drops it) gets from Mode.get, and the back key gives the Play page its own data again.
	/// </summary>
	[Fact]
	public void TheNextPageGetsThePageDataAndBackGivesItBack()
	{
		NewUserOnThePlayPage();
		Assert.True(Until(() => Pages() != null && Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable), 12000), "no Play page");
		Assert.False(string.IsNullOrEmpty(mResource.User.ID));

		mResource.Mode.set("ListSeekCount", 3);
		Do("wait 60", "tap PracticeMode", "tap PracticeMode"); // the side entry steps the list, the middle one opens
		Assert.True(Until(() => Pages().nowPage is PlayPracticeMusicSelectMD && mResource.Status.chk(Setting.Flag.Control.Enable), 12000), "no song list");
		Assert.Equal(ModeData.Mode.Play_Practice_MusicSelect, mResource.Mode.mode);
		Assert.Equal(3, mResource.Mode.get<int>("ListSeekCount"));
		Assert.Equal(0, mResource.Mode.now<int>("ListSeekCount"));

		Do("back");
		Assert.True(Until(() => Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable), 12000), "Back did not reopen the Play page");
		Assert.Equal(ModeData.Mode.Play, mResource.Mode.mode);
		Assert.Equal(3, mResource.Mode.now<int>("ListSeekCount"));
		Assert.Empty(mResource.Mode.pastMode);
		EngineLoop.Reset();
	}

	/// <summary>
	/// mTaskManager's hand-over: a page's load runs on a task runner (load) and hands its end to the main thread
	/// (main), as a page's setInit does with setInitEnd, while Update runs and drops the main tasks. None is lost.
	/// </summary>
	[Fact]
	public void EveryTaskHandedFromTheRunnersToTheMainThreadRuns()
	{
		Install();
		End();
		mTaskManager tasks = new GameObject("mTaskManager").AddComponent<mTaskManager>();
		Started();
		int given = 0, ended = 0;
		IEnumerator Ended() { ended++; yield break; }
		IEnumerator Load() { tasks.main = Ended(); yield break; }
		Assert.True(Until(() => { for (int i = 0; i < 20 && given < 4000; i++, given++) tasks.load = Load(); return ended == 4000; }), ended + " of 4000 ran");
		Close();
	}

	/// <summary>
	/// A page change (clearTasks) while a runner steps the old page's load, and the new page's loads handed over, one
	/// on each runner, before that step ends: the old load's end takes none of the new ones with it.
	/// </summary>
	[Fact]
	public void TheNextPagesLoadsRunWhenTheOldPagesLoadEndsAfterThePageChange()
	{
		Install();
		End();
		mTaskManager tasks = new GameObject("mTaskManager").AddComponent<mTaskManager>();
		Started();
		var stepping = new ManualResetEventSlim();
		var changed = new ManualResetEventSlim();
		int ran = 0;
		IEnumerator Old() { stepping.Set(); changed.Wait(); yield break; }
		IEnumerator Next() { Interlocked.Increment(ref ran); yield break; }
		tasks.load = Old();
		Assert.True(stepping.Wait(5000), "the old load never stepped");
		tasks.clearTasks();
		for (int i = 0; i < 4; i++) tasks.load = Next();
		changed.Set();
		Assert.True(Until(() => ran == 4), ran + " of 4 ran");
		Close();
	}
}
