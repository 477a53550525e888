using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ZDatabaseTests
{
	/// <summary>
	/// GameData.saveData keeps the interrupted game in ZDatabase; the file holds it encrypted, and
	/// after the engine is reset (the store object is gone) GameData.loadData reads it back through
	/// a new store.
	/// </summary>
	[Fact]
	public void TheSavedGameIsEncryptedOnDiskAndReadBackByANewStore()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "zdb-" + Guid.NewGuid().ToString("N")));
		EngineLoop.Reset();

		GameData game = new GameData();
		game.PlayID = "PlayRecord4711";
		game.mode = GameData.GameMode.VS;
		game.gameLevel = GameData.GameLevel.Hard;
		game.saveData();

		string stored = string.Join("\n", Directory.GetFiles(Application.persistentDataPath).Select(File.ReadAllText));
		Assert.NotEmpty(stored);
		Assert.DoesNotContain("PlayRecord4711", stored);

		EngineLoop.Reset();
		GameData loaded = GameData.loadData();

		Assert.Equal("PlayRecord4711", loaded.PlayID);
		Assert.Equal(GameData.GameMode.VS, loaded.mode);
		Assert.Equal(GameData.GameLevel.Hard, loaded.gameLevel);
	}
}
