/*
 * Holds one parsed song chart: playable notes in mdata, event notes in edata, plus tempo and
 * ScoreInfo. Deserialize reads a list of event dictionaries in order, updating settings as it
 * goes, and builds each note through one defineLoacation, which picks a lane per note and computes
 * its positions. During play, updatePointer and updateEventPointer move cursors forward as the
 * tick grows, and get and getEvent read the entry at each cursor. isLast decides whether play is
 * over by reading global game state, and Dispose releases the notes and resets the value to
 * default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Because this is a struct, methods that move pointer or epointer change only the instance they
/// are called on, and a copy held elsewhere keeps its own cursors.
/// </summary>
public struct MusicData
{
	#region properties
	public struct ScoreInfo
	{
		/// <summary>
		/// Count of notes kept after level filtering; itemsFull counts every playable note,
		/// filtered or not.
		/// </summary>
		public int items;
		public int itemsFull;
		/// <summary>
		/// Deserialize stores the adjusted qnt here, not its local speed variable.
		/// </summary>
		public int speed;
		public int minMap;
		public int delayView;
		public int delaySound;
		public int timeSignatureNum;
		public int timeSignatureDen;
		public long delayTick;
		public ScoreInfo(int items, int itemsFull, int speed, int minMap, int delayView, int delaySound, int timeSignatureNum, int timeSignatureDen, long delayTick)
		{
			this.items = items;
			this.itemsFull = itemsFull;
			this.speed = speed;
			this.minMap = minMap;
			this.delayView = delayView;
			this.delaySound = delaySound;
			this.timeSignatureNum = timeSignatureNum;
			this.timeSignatureDen = timeSignatureDen;
			this.delayTick = delayTick;
		}
	}
	public bool isInit;
	public string ID;
	public string data;
	public mTempo tempo;
	/// <summary>
	/// Starts at -1, so get throws until updatePointer has advanced at least once.
	/// </summary>
	public int pointer;
	public int epointer;
	public int restartNum;
	public float lastTimer;
	public List<MusicScoreData> mdata;
	public List<MusicScoreData> edata;
	public BetterList<int> full2num;
	public Queue<MusicScoreData> initQueue;
	public ScoreInfo score;
	#endregion properties

	#region public
	public MusicData(string ID, string data, mTempo tempo, ScoreInfo score, List<MusicScoreData> mdata, List<MusicScoreData> edata)
	{
		this.isInit = true;
		this.ID = ID;
		this.data = data;
		this.tempo = tempo;
		this.mdata = mdata;
		this.pointer = -1;
		this.epointer = -1;
		this.edata = edata;
		this.score = score;
		this.lastTimer = 0;
		this.restartNum = 0;
		this.initQueue = new Queue<MusicScoreData>(256);
		this.full2num = new BetterList<int>();
	}

	public void Dispose()
	{
		if (this.mdata != null)
		{
			foreach (var md in this.mdata)
			{
				md.Dispose();
			}
		}
		if (this.edata != null)
		{
			foreach (var md in this.edata)
			{
				md.Dispose();
			}
		}
		this.mdata = null;
		this.edata = null;
		// Resetting to default sets isInit to false, so isSet then returns false.
		this = new MusicData();
	}

	public bool isSet()
	{
		return isInit;
	}
	public MusicScoreData get()
	{
		return mdata[pointer];
	}
	public MusicScoreData getEvent()
	{
		return edata[epointer];
	}
	public float getScoreParams()
	{
		if (score.items == 0) return 1;
		// Each kept note's share of the base item count, for example a base of 100 with 200 kept
		// notes gives 0.5.
		return (float)Setting.Game.BaseItems / score.items;
	}
	public float getScoreParamsFull()
	{
		if (score.items == 0) return 1;
		// Reciprocal of all playable notes, for example 400 notes give 0.0025.
		return 1f / score.itemsFull;
	}
	public bool updatePointer(long tick)
	{
		if (mdata == null || mdata.Count <= 0) return false;
		// Advances at most one note per call and needs the tick strictly past tickStart; with
		// tickStart values 0 and 480, pointer -1 and tick 1, pointer becomes 0 and tick 480 does
		// not yet reach the next note.
		if (mdata.Count - 1 > pointer && tick > mdata[pointer + 1].tickStart)
		{
			pointer++;
			return true;
		}
		return false;
	}
	public bool updateEventPointer(long tick)
	{
		if (edata.Count <= 0) return false;
		if (edata.Count - 1 > epointer && tick > edata[epointer + 1].tickStart)
		{
			epointer++;
			return true;
		}
		return false;
	}
	public float getLastTick()
	{
		// Reads the global fullScore rather than this instance, and adds the finish offset to the
		// last note's timing.
		if (mResource.Game.fullScore.mdata == null || mResource.Game.fullScore.mdata.Count <= 0) return Setting.Game.FinishTickOffset;
		return mResource.Game.fullScore.mdata[mResource.Game.fullScore.mdata.Count - 1].tickTiming + Setting.Game.FinishTickOffset;
	}
	public bool isLast()
	{
		// A positive lastTimer that has already passed ends play without checking notes.
		if (lastTimer > 0 && lastTimer < mResource.Time.time) return true;
		for (int i = 0; i < mResource.Game.me.score.mdata.Count; i++)
		{
			if (!mResource.Game.me.score.mdata[i].data.me.ProcessEnd)
			{
				return false;
			}
		}
		// In practice, practice-tutorial and adjust modes, only the local player's notes must be
		// processed.
		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
		{

			for (int i = 0; i < mResource.Game.enemy.score.mdata.Count; i++)
			{
				if (!mResource.Game.enemy.score.mdata[i].data.enemy.ProcessEnd)
				{
					return false;
				}
			}

			if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				for (int i = 0; i < mResource.Game.mes.Length; i++)
				{
					for (int n = 0; n < mResource.Game.mes[i].score.mdata.Count; n++)
					{
						if (!mResource.Game.mes[i].score.mdata[n].data.me.ProcessEnd)
						{
							return false;
						}
					}
				}
			}
			if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				for (int i = 0; i < mResource.Game.enemies.Length; i++)
				{
					for (int n = 0; n < mResource.Game.enemies[i].score.mdata.Count; n++)
					{
						if (!mResource.Game.enemies[i].score.mdata[n].data.enemy.ProcessEnd)
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}
	#endregion public

	#region static
	/// <summary>
	/// mdf file parse.
	/// </summary>
	public static MusicData Deserialize(string musicID, List<object> tmp, GameData.GameLevel level)
	{
		// One instance for the whole parse, so lane history and seen ticks carry across all notes.
		var defloc = new defineLoacation();

		mTempo tempo = new mTempo();

		string ID = string.Empty;
		string data = string.Empty;
		int timeSignatureNum = 0;
		int timeSignatureDen = 0;
		// Used as the tick divisor for filtering if no time_signature event comes before the
		// notes.
		int speed = 120;
		long delayTick = 0;

		int delaySound = 0;
		int delayView = 0;

		int qnt = 480;
		int min = 120;
		long tempoValue = 0;

		int s_count1 = 0;	
		int d_count1 = 0;

		List<MusicScoreData> mdata = new List<MusicScoreData>(256);
		List<MusicScoreData> edata = new List<MusicScoreData>(256);

		// Events apply in list order, so a time_signature or set_tempo only affects notes that
		// come after it.
		foreach (IDictionary s in tmp)
		{
			if ((string)s["event"] == "id")
			{
				ID = (string)s["value"];
			}
			else if ((string)s["event"] == "data")
			{
				data = (string)s["value"];
			}
			else if ((string)s["event"] == "speed")
			{
				qnt = (int)(long)s["value"];
			}
			else if ((string)s["event"] == "min")
			{
				min = (int)(long)s["value"];
			}
			else if ((string)s["event"] == "delay_view")
			{
				delayView = (int)(long)s["value"];
			}
			else if ((string)s["event"] == "delay_sound")
			{
				delaySound = (int)(long)s["value"];
			}
			else if ((string)s["event"] == "time_signature")
			{
				var tmp2 = ((string)s["value"]).Split('/');
				timeSignatureNum = int.Parse(tmp2[0]);
				timeSignatureDen = int.Parse(tmp2[1]);
				// With min 120 and 4/4, Simple gives 960, Normal gives 480 and other levels give
				// 240, before the clamp.
				speed = (level == GameData.GameLevel.Simple ? min * timeSignatureNum * 2 : (level == GameData.GameLevel.Normal ? min * timeSignatureNum : min * 2));
				speed = mUtil.range(speed, 0, Setting.Game.MaxMinMap);

				if (level == GameData.GameLevel.Simple)
				{
					// With qnt 480 and a numerator of 4, qnt becomes 960.
					qnt = (int)(qnt * timeSignatureNum / 2f);
				}
				if (level == GameData.GameLevel.Normal)
				{	
					qnt = (int)(qnt * timeSignatureNum / 2f);
				}
				delayTick = Setting.Game.DelayTick[level];
			}
			else if ((string)s["event"] == "set_tempo")
			{
				tempo.set((long)s["tick"], (int)(long)s["value"]);
				tempoValue = (int)(long)s["value"];
			}
			else if ((string)s["event"] == "note_on")
			{
				// Values below 24 become event entries and are not counted as items.
				if ((int)(long)s["value"] < 24)
				{
					edata.Add(new MusicScoreData(musicID,(long)s["tick"],(long)s["tick"], (int)(long)s["value"]));
				}
				else
				{
					// Tutorial mode, VeryEasy and levels at or above PowerBeginner keep every
					// note; other levels keep only ticks that are multiples of speed, so with 480,
					// tick 960 is kept and 1200 is dropped.
					if (mResource.Game.mode == GameData.GameMode.Tutorial || (int)level >= (int)GameData.GameLevel.PowerBeginner || (int)level == (int)GameData.GameLevel.VeryEasy || (long)s["tick"] % speed == 0)
					{
						var n = defloc.setData(musicID, d_count1, s_count1, (long)s["tick"], (int)(long)s["value"], delayTick, level, (int)tempoValue, level == GameData.GameLevel.Hell);
						if (n != null)
						{
							mdata.Add(n);
						}
						// Counts kept notes even when setData returned null for a repeated tick.
						d_count1++;
					}
					s_count1++;
				}
			}
		}
		// Called after every set_tempo event has been recorded.
		tempo.start();
		return new MusicData(ID, data, tempo, new ScoreInfo(d_count1, s_count1, qnt, min, delayView, delaySound, timeSignatureNum, timeSignatureDen,delayTick), mdata, edata);
	}

	/// <summary>
	/// Keeps state between calls: ticks already used, and the last two lanes and ticks, so that
	/// each note's lane depends on the ones before it.
	/// </summary>
	public class defineLoacation
	{
		int prev = 0;
		int prev2 = 0;
		long prevTick = 0;
		long prevTick2 = 0;
		List<long> ticks = new List<long>();
		public MusicScoreData setData(string ID ,int itemNum, int itemFullNum, long tick, int value, long delayTick, GameData.GameLevel level, int tempo, bool duplicate)
		{
			// Unless duplicates are allowed (Hell), a second note on an already used tick is
			// dropped.
			if (!duplicate && ticks.Contains(tick))
			{
				return null;
			}
			if (!duplicate)
			{
				ticks.Add(tick);
			}
			long delay = tick;
			// The start tick is moved earlier by delayTick divided by the play-speed factor, then
			// passed to mUtil.low with 0.
			delay = mUtil.low(delay - (long)(delayTick / Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed]),0);

			// Seeding from the ID, tick and value makes the lane choice repeat for the same chart.
			UnityEngine.Random.seed = (int)(mUtil.String2Int(ID) * 1000 + tick / 10 + value);
			int randX = UnityEngine.Random.Range(0, 3);

			// Lanes are 0 to 2; a lane equal to the previous one is rotated to the next lane,
			// wrapping to 0.
			if (randX == prev)
			{
				randX++;
				if (randX >= 3)
				{
					randX = 0;
				}
			}

			// For a chord note on the same tick as the previous note, keep rotating until the lane
			// differs from the previous lane, and also from the one before when prevTick2 is set.
			if (duplicate && prevTick > 0 && tick == prevTick)
			{
				while (randX == prev || (randX == prev2 && prevTick2 > 0))
				{
					randX++;
					if (randX >= 3)
					{
						randX = 0;
					}
				}
			}
			else if (duplicate&&prevTick2 > 0 && prevTick == prevTick2)
			{
				while (randX == prev || randX == prev2)
				{
					randX++;
					if (randX >= 3)
					{
						randX = 0;
					}
				}
			}

			Vector3 sp = Vector3.zero;
			Vector3 ep = Vector3.zero;
			// Drawn from the first seed's sequence; the reseed below affects only later draws.
			int randY = UnityEngine.Random.Range(0, 3);

			UnityEngine.Random.seed = (int)(mUtil.String2Int(ID) * 1000 + tick / 10 + value + 1);


			if (!mResource.Instance.scene.isLandscape)
			{

				// Position is the lane target plus the level's board speed, scaled by play speed
				// and the tick, so positions grow linearly with the tick.
				sp = Setting.Game.GrooveScore.target[randX] + Setting.Game.BoardMoveSpeed[level] * (Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed]) * tick;
				ep = Setting.Game.GrooveScore.target[randY] + Setting.Game.BoardMoveSpeed[level] * (Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed]) * tick;
			}
			else
			{
				sp = Setting.Game.GrooveScore.target[randX] + Setting.Game.BoardMoveSpeedLandscape[level] * (Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed]) * tick;
				ep = Setting.Game.GrooveScore.target[randY] + Setting.Game.BoardMoveSpeedLandscape[level] * (Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed]) * tick;

			}
			// Shift the history after the lane is final, so the next call compares against this
			// note.
			prev2 = prev;
			prev = randX;
			prevTick2 = prevTick;
			prevTick = tick;
			// Lanes are stored 1-based.
			return new MusicScoreData(ID, itemNum, itemFullNum, delay, tick, value, sp, ep, randX + 1, randY + 1, level, tempo);
		}
	}
	#endregion static
}
