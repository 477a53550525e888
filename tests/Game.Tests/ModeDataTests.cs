/*
 * Tests ModeData, which holds the current page's mode and data, using two helpers that copy page
 * navigation. open pushes the current mode and data as a pair and starts an empty dictionary, and
 * back pops that pair. The tests check three things: how far a value set on a page can be read,
 * where an Override write lands after going back, and whether a setting survives a save and a
 * reload on a new ModeData.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ModeDataTests
{
	// What PageController.loadModule does to ModeData when a page opens the next one.
	static void open(ModeData mode, ModeData.Mode next)
	{
		mode.pastMode.Push(mode.mode);
		// Mode and data are pushed together so that back pops matching entries from both stacks.
		mode.pastData.Push(mode.data);
		mode.mode = next;
		mode.data = new Dictionary<string, object>(32);
	}

	// What PageController.backModule(backCount) does: the last page popped is the one shown.
	static void back(ModeData mode, int backCount)
	{
		for (int i = 0; i < backCount; i++) {
			mode.mode = mode.pastMode.Pop();
			mode.data = mode.pastData.Pop();
		}
	}

	[Fact]
	public void AValueSetOnAPageIsReadOnTheNextAndGoesFurtherOnlyWhenTransferred()
	{
		ModeData mode = new ModeData(ModeData.Mode.Play_Col_Single_UserSelect);
		mode.set("MediaID", "M0001");
		mode.set("ReplaceID", "U0002");

		open(mode, ModeData.Mode.Play_Col_Single_UserMenu);
		Assert.Equal("M0001", mode.get<string>("MediaID"));
		// now reads only the dictionary that open just replaced, so the value is null here even
		// though get finds it.
		Assert.Null(mode.now<string>("MediaID"));
		mode.transfer("MediaID");

		open(mode, ModeData.Mode.Play_Col_Single_UserFriend);
		Assert.Equal("M0001", mode.get<string>("MediaID"));
		// ReplaceID was never transferred, so two pages on it cannot be read.
		Assert.False(mode.isGet("ReplaceID"));
	}

	[Fact]
	public void AValueSetTwoPagesBackIsOnThePageThatBackModuleTwoShows()
	{
		ModeData mode = new ModeData(ModeData.Mode.Play_Col_Session_UserSelect);
		mode.set("SetNumber", 1);
		open(mode, ModeData.Mode.Play_Col_Session_UserMenu);
		mode.transfer("SetNumber");
		open(mode, ModeData.Mode.Play_Col_Session_UserCode);

		// PlayColSessionUserCodeMD.setSelectEndConfimation
		mode.set("CharaData_" + mode.get<int>("SetNumber", 0), "kiicloud://users/U0003", ModeData.Option.Override);
		// With SetNumber 1 the key is "CharaData_1". After back(2) it is read on the UserSelect
		// page.
		back(mode, 2);

		Assert.Equal(ModeData.Mode.Play_Col_Session_UserSelect, mode.mode);
		Assert.Equal("kiicloud://users/U0003", mode.now<string>("CharaData_1"));
	}

	[Fact]
	public void ASwitchTappedOnTheSettingsPageIsOnAgainAfterARestart()
	{
		// Clears saved prefs so that loaddata starts with the vibrate switch off.
		PlayerPrefs.DeleteAll();
		GameObject host = new GameObject("mResource");
		host.SetActive(false);
		mResource.Instance = host.AddComponent<mResource>();
		mResource.Instance.scene = host.AddComponent<SceneController>();

		mResource.Mode = new ModeData(ModeData.Mode.Other_Setting);
		mResource.Mode.loaddata();
		Assert.False(mResource.Mode.isSelect("SettingVibrate"));

		// The tap, as OtherSettingMD.setSwitch passes it on; then the page saves its state.
		mResource.Mode.setSetting("SettingVibrate", PlayerPrefs.GetInt(mUtil.sha256("SettingVibrate"), 0));
		mResource.Mode.savedata();

		// The next start: SceneController finds the mode to resume and reads the settings back.
		ModeData restarted = new ModeData(ModeData.Mode.None);
		restarted.loaddata();
		Assert.True(restarted.isSelect("SettingVibrate"));
		// The saved mode is stored under the sha256 of "Mode".
		Assert.Equal((int)ModeData.Mode.Other_Setting, PlayerPrefs.GetInt(mUtil.sha256("Mode")));
	}
}
