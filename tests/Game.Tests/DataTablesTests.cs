/*
 * Builds the game's data tables the way the game does, from an asset bundle made of the
 * Resources/Data CSV files, then checks each table against the raw cells of its file and checks
 * that every song's score file exists under the local content tree. LoadTables writes into static
 * state (Setting.*, mResource.Instance), so each test calls it first, and the Engine collection
 * keeps these tests from running alongside other engine tests. Root() comes from BootTests through
 * the static using.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static BootTests;

/// <summary>
/// xUnit runs tests in one collection one at a time, which matters here because the loaded tables
/// and mResource.Instance are static and shared.
/// </summary>
[Collection("Engine")]
public class DataTablesTests
{
	// A cell of a table file: the row whose first field is id, the field at column.
	static string Cell(string table, string id, int column)
	{
		// The expected value is read straight from the CSV on disk, not through the bundle, so a
		// loader that drops or shifts a field shows up as a mismatch.
		string text = File.ReadAllText(Path.Combine(Root(), "Resources", "Data", table + ".csv"));
		// Each parsed line is split into fields, and the first row whose first field equals id is
		// taken; First throws if no row has that id, so a missing row fails the test instead of
		// comparing against nothing.
		return CSV.Parser.ParseText(text).Select(CSV.Parser.SplitCsvLine).First(r => r[0] == id)[column];
	}

	/// <summary>
	/// What SceneController.setTextDataProcess does with the data bundle: every text asset is matched
	/// by name to its FixedSetting.CSVData path and handed to its Setting.* loader, in the same order.
	/// The bundle is built from the Resources/Data files, as the content server's main.unity3d is.
	/// </summary>
	static void LoadTables()
	{
		GameObject host = new GameObject("mResource");
		host.SetActive(false);
		mResource.Instance = host.AddComponent<mResource>();
		mResource.Instance.scene = host.AddComponent<SceneController>();

		string data = Path.Combine(Root(), "Resources", "Data");
		// A fresh directory named with a new Guid for each call, so the two tests, which both
		// build the bundle, never write to the same file.
		string bundle = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N"), "main.unity3d");
		AssetBundle.Build(bundle, Directory.GetFiles(data).ToDictionary(f => Path.GetFileName(f), f => File.ReadAllBytes(f)));
		UnityEngine.Object[] assets = new WWW(new Uri(bundle).AbsoluteUri).assetBundle.LoadAllAssetsAsync<TextAsset>().allAssets;
		// Maps a CSVData path to its asset by removing the Data/ prefix; Single throws unless
		// exactly one asset has that name, so a missing or duplicated table fails here at load
		// time.
		Func<string, string> text = path => ((TextAsset)assets.Single(a => a.name == path.Replace("Data/", string.Empty))).text;

		Setting.Equipment.Add(text(FixedSetting.CSVData.EquipmentDataPath));
		Setting.Ability.Add(text(FixedSetting.CSVData.AbilityDataPath));
		Setting.Skill.Add(text(FixedSetting.CSVData.SkillDataPath));
		Setting.SkillCondition.Add(text(FixedSetting.CSVData.SkillConditionPath));
		Setting.Fusion.Add(text(FixedSetting.CSVData.FusionDataPath));
		Setting.Tuner.Add(text(FixedSetting.CSVData.TunerDataPath));
		Setting.Item.Add(text(FixedSetting.CSVData.ItemDataPath));
		// Map is loaded twice, first the regular rows with false and later the event rows with
		// true; both end up in Setting.Map.Data, which the E0000001 assertion relies on.
		Setting.Map.Add(text(FixedSetting.CSVData.MapDataPath), false);
		Setting.Help.Add(text(FixedSetting.CSVData.HelpDataPath));
		Setting.DummyUser.Add(text(FixedSetting.CSVData.DummyUserDataPath), false);
		Setting.BattleTower.Add(text(FixedSetting.CSVData.BattleTowerDataPath), false);
		Setting.Advertise.Add(text(FixedSetting.CSVData.AdDataPath));
		Setting.TutorialData.Add(text(FixedSetting.CSVData.TutorialDataPath));
		Setting.Advertise.Add(text(FixedSetting.CSVData.AdEventPath));
		Setting.Map.Add(text(FixedSetting.CSVData.MapEventDataPath), true);
		// Runs only after the event ad rows and the event map rows are loaded; the Scout_E0000001
		// banner checked at the end of the first test comes from this step.
		Setting.Advertise.Scout();
		Setting.DummyUser.Add(text(FixedSetting.CSVData.EventUserDataPath), true);
		Setting.Advertise.Chara();
		Setting.Artist.Add(text(FixedSetting.CSVData.ArtistDataPath), false);
		Setting.Music.Add(text(FixedSetting.CSVData.MusicDataPath), false);
		Setting.BattleTower.Add(text(FixedSetting.CSVData.EventTowerDataPath), true);
		// Follows the event tower load just above it, which is what produces the Tower_BT9000001
		// banner.
		Setting.Advertise.Tower();
		Setting.FamousPlayer.Add(text(FixedSetting.CSVData.FamousDataPath));
		Setting.Media.Add(text(FixedSetting.CSVData.MediaDataPath));
		Setting.MediaEvent.Add(text(FixedSetting.CSVData.MediaEventPath));
		Setting.ColQuest.Add(text(FixedSetting.CSVData.ColQuestPath));
		Setting.Advertise.ColQuest();
		// Present takes the present table and the code list together; the second test's codes are
		// checked through Setting.Present.CodeList.
		Setting.Present.Add(text(FixedSetting.CSVData.PresentDataPath), text(FixedSetting.CSVData.CodeListPath), false);
		Setting.NGWord.Add(text(FixedSetting.CSVData.NGWordDataPath));
	}

	[Fact]
	public void EveryTableLoadsFromTheDataBundleWithTheValuesOfItsFile()
	{
		LoadTables();

		// Enum fields are cast to int so they compare with the number stored in the cell.
		Assert.Equal(int.Parse(Cell("EquipmentData", "C0000001", 8)), (int)Setting.Equipment.Data["C0000001"].equipment.attribution);
		Assert.Equal(Cell("AbilityData", "AB0001", 22), Setting.Ability.Data["AB0001"].ability.skillID);
		Assert.Equal(Cell("SkillData", "SK0001", 4), Setting.Skill.Data["SK0001"].skill.script);
		Assert.Equal(int.Parse(Cell("SkillConditionData", "SC0001", 8)), Setting.SkillCondition.Data["SC0001"].condition.data[0].intData);
		Assert.Equal(Cell("FusionData", "F0000001", 7), Setting.Fusion.Data["F0000001"].fusion.charaID);
		Assert.Equal(int.Parse(Cell("TunerData", "TU000001", 5)), Setting.Tuner.Data["TU000001"].tuner.exp);
		Assert.Equal(Cell("ItemData", "IM000001", 14), Setting.Item.Data["IM000001"].item.dataID);
		// The loaded list joined with commas must equal one raw cell, so that cell holds the whole
		// comma-separated list as a single field.
		Assert.Equal(Cell("MapData", "T0000001", 30), string.Join(",", Setting.Map.Data["T0000001"].map.normalData));
		Assert.Equal(Cell("HelpData", "H0000001", 4), Setting.Help.Data["H0000001"].help.urlData["English"]);
		Assert.Equal(Cell("DummyUserData", "VSPlay01", 2), Setting.DummyUser.Data["VSPlay01"].text.nameData["English"]);
		Assert.Equal(Cell("BattleTowerData", "BT0000001", 21), Setting.BattleTower.Data["BT0000001"].battleTower.stageData[0].userID);
		Assert.Equal(Cell("AdvertiseData", "A0000001", 7), Setting.Advertise.Data["A0000001"].ad.key);
		Assert.Equal(int.Parse(Cell("TutorialData", "HomeInVSPlay", 3)), (int)Setting.TutorialData.Data["HomeInVSPlay"][0].tutorial.type);
		Assert.Equal(Cell("EventData", "A0000002", 8), Setting.Advertise.Data["A0000002"].ad.data);
		Assert.Equal(Cell("MapEventData", "E0000001", 30), string.Join(",", Setting.Map.Data["E0000001"].map.normalData));
		// term is a long, so the cell is parsed as long for the comparison to match types.
		Assert.Equal(long.Parse(Cell("EventUserData", "EU000001", 20)), Setting.DummyUser.Data["EU000001"].term);
		Assert.Equal(Cell("ArtistData", "AR000001", 6), Setting.Artist.Data["AR000001"].text.nameData["English"]);
		Assert.Equal(Cell("MusicData", "M0000002", 20), Setting.Music.Data["M0000002"].music.data);
		Assert.Equal(long.Parse(Cell("EventTowerData", "BT9000001", 20)), Setting.BattleTower.Data["BT9000001"].battleTower.term);
		Assert.Equal(int.Parse(Cell("FamousPlayerData", "VSPlay01", 5)), (int)Setting.FamousPlayer.Data["VSPlay01"].player.type);
		Assert.Equal(Cell("MediaData", "MD000001", 19), Setting.Media.Data["MD000001"].media.musicID);
		Assert.Equal(Cell("MediaEventData", "ME000001", 7), Setting.MediaEvent.Data["ME000001"].media.mediaID);
		Assert.Equal(int.Parse(Cell("ColQuestData", "Q0000001", 12)), Setting.ColQuest.Data["Q0000001"].quest.count);
		Assert.Equal(Cell("PresentData", "GIFTWORD", 14), Setting.Present.Data["GIFTWORD"].present.data[0]);
		Assert.True(Setting.Present.CodeList.contains(Cell("CodeList", "CODEAAAA0001", 0)));
		Assert.Contains(Cell("NGWordData", "ngword", 0), Setting.NGWord.NGWordList.data);

		// The event rows become banners of the event list.
		Assert.True(Setting.Advertise.Data.ContainsKey("Scout_E0000001"));
		Assert.True(Setting.Advertise.Data.ContainsKey("Tower_BT9000001"));
	}

	/// <summary>
	/// The battle reads a song's score from the content server at LoadText.getURL(Music)/music.data,
	/// JSON whose "score" list GameLoadModule hands to MusicData.Deserialize.
	/// </summary>
	[Fact]
	public void EverySongHasItsScoreWhereTheBattleAsksForIt()
	{
		LoadTables();

		foreach (FixedSetting.Music song in Setting.Music.Data.Values) {
			Uri url = new Uri(LoadText.getURL(LoadText.Type.Music) + "/" + song.music.data);
			// Only the URL's path is kept, with its leading slash removed, and it is looked up
			// under Root()/content; for example a URL path of /a/b.data becomes
			// Root()/content/a/b.data, so the content tree must mirror the server's layout.
			string file = Path.Combine(Root(), "content", url.AbsolutePath.TrimStart('/'));
			// The casts fail with InvalidCastException if the JSON root is not an object or score
			// is not a list, which also fails the test.
			var score = (List<object>)((Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(file)))["score"];
			Assert.Contains(score.Cast<Dictionary<string, object>>(), s => (string)s["event"] == "set_tempo");
			// MiniJSON gives integers as long, hence the cast before the comparison.
			Assert.Contains(score.Cast<Dictionary<string, object>>(), s => (string)s["event"] == "note_on" && (long)s["value"] >= 24);
		}
	}
}
