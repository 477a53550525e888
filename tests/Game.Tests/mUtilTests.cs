/*
 * Tests a full-width capitalised NG word against a lower-case list entry, where NGWordCheck
 * returns the matched word or null. Also tests that mixed-type page data encoded by
 * mCommandManager.getQuery decodes through setQuery with its target mode and value types intact.
 */
using System.Collections.Generic;
using Xunit;

public class mUtilTests
{
	[Fact]
	public void AnNGWordIsFoundInWideOrCapitalLetters()
	{
		// The list is a shared static, so it is replaced first and words set elsewhere do not
		// change this result.
		Setting.NGWord.NGWordList = new FixedSetting.NGWordList(true);
		Setting.NGWord.NGWordList.set("baka");

		Assert.Equal("baka", mUtil.NGWordCheck("ＢＡＫＡman"));
		Assert.Null(mUtil.NGWordCheck("Taro"));
	}

	[Fact]
	public void PageDataSentAsACommandArrivesWithItsTypes()
	{
		// PageController.sendCommand(mode, "_Back", 2) with the page's data ...
		Dictionary<string, object> data = new Dictionary<string, object>() {
			{ "LocationList", "U01.3,U02.5" },
			{ "VSUserExp", 1200L },
			{ "ListOffset_Prizm", -12.5f },
			{ "_Back", 1 },
			{ "_Count", 2 },
		};
		string sent = mCommandManager.getQuery(ModeData.Mode.Status_Detail, ModeData.Mode.Status_EquipList, data);

		mCommandManager.Command command = mCommandManager.setQuery(sent);

		// ... which PageController.setCommand reads with (int)command.data["_Count"].
		Assert.Equal(ModeData.Mode.Status_EquipList, command.modeCommand);
		Assert.Equal(2, (int)command.data["_Count"]);
		Assert.Equal("U01.3,U02.5", command.data["LocationList"]);
		// These comparisons go through object equality, so a long or float decoded as another
		// numeric type would fail.
		Assert.Equal(1200L, command.data["VSUserExp"]);
		Assert.Equal(-12.5f, command.data["ListOffset_Prizm"]);
	}
}
