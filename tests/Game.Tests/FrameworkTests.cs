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
	/// The page history: a value the Play page holds is what the next page gets from Mode.get, and Back
	/// gives the Play page its own data again.
	/// </summary>
	[Fact]
	public void TheNextPageGetsThePageDataAndBackGivesItBack()
	{
		NewUserOnThePlayPage();
		Assert.True(Until(() => Pages() != null && Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable), 12000), "no Play page");
		Assert.False(string.IsNullOrEmpty(mResource.User.ID));

		mResource.Mode.set("ListSeekCount", 3);
		Pages().loadModule(ModeData.Mode.Other);
		Assert.True(Until(() => Pages().nowPage is OtherMD && mResource.Status.chk(Setting.Flag.Control.Enable), 12000), "no Other page");
		Assert.Equal(ModeData.Mode.Other, mResource.Mode.mode);
		Assert.Equal(3, mResource.Mode.get<int>("ListSeekCount"));
		Assert.Equal(0, mResource.Mode.now<int>("ListSeekCount"));

		Pages().backModule();
		Assert.True(Until(() => Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable), 12000), "Back did not reopen the Play page");
		Assert.Equal(ModeData.Mode.Play, mResource.Mode.mode);
		Assert.Equal(3, mResource.Mode.now<int>("ListSeekCount"));
		Assert.Empty(mResource.Mode.pastMode);
		EngineLoop.Reset();
	}
}
