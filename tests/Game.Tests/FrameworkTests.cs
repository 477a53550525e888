using System;
using System.IO;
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
	/// A fresh install started by the start program (example/): the engine's part of the first scene, with the
	/// repo's Resources and content folders, then the commands that take a new user from the title to the Play page.
	/// </summary>
	static void NewUserOnThePlayPage()
	{
		string device = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(Root(), "Resources"));
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.Combine(Root(), "content"));
		Environment.SetEnvironmentVariable("GAME_DATA", device);
		Environment.SetEnvironmentVariable("KII_DATA", Path.Combine(device, "kii"));
		BootTests.End();
		Start.Content();
		Start.Scene();
		BootTests.Started();
		foreach (string c in File.ReadAllLines(Path.Combine(Root(), "example", "newuser.txt"))) Assert.True(Start.Do(c), c);
	}

	// Frames as the start runs them (at least 1 ms each): the pages load on mTaskManager's threads, which step in real time.
	static bool Until(Func<bool> done)
	{
		for (int i = 0; i < 12000 && !done(); i++) {
			EngineLoop.Frame();
			System.Threading.Thread.Sleep(1);
		}
		return done();
	}

	static PageController Pages()
	{
		return UnityEngine.Object.FindObjectOfType<PageController>();
	}

	/// <summary>
	/// The page history: a value the Play page holds is what the next page gets from Mode.get, and Back
	/// gives the Play page its own data again.
	/// </summary>
	[Fact]
	public void TheNextPageGetsThePageDataAndBackGivesItBack()
	{
		NewUserOnThePlayPage();
		Assert.True(Until(() => Pages() != null && Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable)), "no Play page");
		Assert.False(string.IsNullOrEmpty(mResource.User.ID));

		mResource.Mode.set("ListSeekCount", 3);
		Pages().loadModule(ModeData.Mode.Other);
		Assert.True(Until(() => Pages().nowPage is OtherMD && mResource.Status.chk(Setting.Flag.Control.Enable)), "no Other page");
		Assert.Equal(ModeData.Mode.Other, mResource.Mode.mode);
		Assert.Equal(3, mResource.Mode.get<int>("ListSeekCount"));
		Assert.Equal(0, mResource.Mode.now<int>("ListSeekCount"));

		Pages().backModule();
		Assert.True(Until(() => Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable)), "Back did not reopen the Play page");
		Assert.Equal(ModeData.Mode.Play, mResource.Mode.mode);
		Assert.Equal(3, mResource.Mode.now<int>("ListSeekCount"));
		Assert.Empty(mResource.Mode.pastMode);
		EngineLoop.Reset();
	}
}
