using System;
using System.IO;
using UnityEngine;
using Xunit;

public class mLocalNetworkManagerTests
{
	/// <summary>
	/// Entries are stamped with the game time they are written at; a log saved and read back by
	/// the init of a restarted game comes back in time order, whatever the order of writing.
	/// </summary>
	[Fact]
	public void ARestartedGameReadsTheSavedLogBackInTimeOrder()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid().ToString("N")));
		EngineLoop.Reset();
		mResource.Instance = new GameObject("mResource").AddComponent<mResource>();
		mResource.Tempo = new mTempo();
		mResource.Time = new mTimeManager();

		mLocalNetworkManager log = new mLocalNetworkManager();
		log.init(null, null, null, null, false);
		mResource.Time.adjust(2.0f + mResource.Instance.UserAdjustTime);
		log.setStartLog("rival", 12, 3);
		mResource.Time.adjust(1.0f + mResource.Instance.UserAdjustTime);
		log.setEndLog("player", 10, 2);
		log.saveData();

		mLocalNetworkManager restarted = new mLocalNetworkManager();
		restarted.init(null, null, null, null, true);

		Assert.Equal(2, restarted.statusData.Count);
		Assert.Equal(mLocalNetworkManager.LogType.End, restarted.statusData[0].type);
		Assert.Equal("player", restarted.statusData[0].id);
		Assert.Equal(1.0f, restarted.statusData[0].time, 3);
		Assert.Equal(mLocalNetworkManager.LogType.Start, restarted.statusData[1].type);
		Assert.Equal(12, restarted.statusData[1].n);
		Assert.Equal(3, restarted.statusData[1].num);
	}
}
