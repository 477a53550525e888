/*
 * Holds one note of a rhythm chart: its ticks, board lane and position, note type and flick
 * direction, attribute, and per-note runtime state. The full constructor derives the judgement
 * window with setTick and then rolls the attribute, cure and type in that order. Each roll reseeds
 * Unity's global Random from note values, so a given chart always gets the same results. The
 * static SetHold and ResetFrick helpers edit a whole note list around index i, looking ahead to
 * neighbours that share tickTiming. The static judge helpers turn timing gaps and touch movement
 * into scores, directions and lanes. The nested types carry display objects, network results,
 * per-side score data and enumerator handles for each note.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicScoreData {
	/// <summary>
	/// Both constructors set this to true, and isSet returns it.
	/// </summary>
	public bool isInit;
	public string ID;
	public int num;
	
	public int itemNum;
	public int itemFullNum;
	
	public int locSeq;
	public int attSeq;
	
	/// <summary>
	/// In the full constructor setTick overwrites tickStart and tickEnd. tickTiming is the hit
	/// moment, tickTimingStart and tickTimingEnd bound the judgement window, and tickEnd ends up
	/// after the window. The short constructor sets every timing field to the given tickEnd
	/// instead.
	/// </summary>
	public long tickStart;
	public long tickDummyEnd;
	
	public long tickTimingStart;
	public long tickTiming;
	public long tickTimingEnd;
	public long tickTimingDuration;
	public long tickEnd;
	
	public int value;
	
	public Vector3 TargetLocation;
	public Vector3 DummyLoacation;
	public int LocationNumber;
	public int DummyLocationNumber;
	
	public mParams.Attribution attribution;
	public int attributionNum;
	
	/// <summary>
	/// Set to SupportFlick or WhiteStone by setOther. ResetFrick clears SupportFlick back to None.
	/// </summary>
	public WrapperType wapperType;
	public enum WrapperType {
		None,
		WhiteStone,
		SupportFlick
	}
	
	public GameData.GameLevel level;
	
	public CIRCLEFLAG flag;
	
	/// <summary>
	/// Both constructors create an 8-slot array whose slots start out null. setNetworkData builds a
	/// separate, filled array.
	/// </summary>
	public NetworkData[] net;
	
	
	//hold
	public Vector3 targetHoldSize;
	/// <summary>
	/// Set only by SetHold, as the regular timing ticks shifted later by holdTime.
	/// </summary>
	public long tickHoldTimingStart;
	public long tickHoldTiming;
	public long tickHoldDummyEnd;
	public long tickHoldTimingEnd;
	
	/// <summary>
	/// The constructors allocate obj. func and data are structs, so their enumerator and reference
	/// fields start out null.
	/// </summary>
	public ScoreObject obj;
	public Func func;
	public Data data;
	
	//PlayLog
	public Dictionary<string, string> PlayLog;
	
	#region public
	
	#region 種類
	public Type type;
	public enum Type {
		Normal, Flick, Hold,
	}
	#region 方向
	public Direction direction;
	public enum Direction {
		None,Left,Right,Up,UpRight,UpLeft
	}
	#endregion
	#endregion
	
	/// <summary>
	/// Stays 0 unless SetHold picks a length from Setting.Game.HoldTime. It can stay set even when
	/// the note does not become a hold.
	/// </summary>
	public long holdTime;

	#region コンストラクタ，デストラクタ
	/// <summary>
	/// Fields such as value, level, LocationNumber and ID must be stored before setTick and the
	/// roll methods read them. setTick replaces tickEnd, so the seeds used later in setAttribution,
	/// setCure and setType are built from the extended tickEnd. ID is also used as the key into
	/// Setting.Music.Data.
	/// </summary>
	public MusicScoreData(string ID,
		int itemNum,
		int itemFullNum,
		long tickStart, long tickEnd,
		int value,
		Vector3 targetLocation,
		Vector3 dummyLoacation,
		int LocationNumber,
		int dummyLocationNumber,
		GameData.GameLevel level,
		int tempo
		) {
		isInit = true;
		
		//set tick
		this.ID = ID;
		this.tickStart = tickStart;
		this.tickEnd = tickEnd;
		this.value = value;
		
		//set board
		this.level = level;
		TargetLocation = targetLocation;
		DummyLoacation = dummyLoacation;
		DummyLocationNumber = dummyLocationNumber;
		this.LocationNumber = LocationNumber;
		
		//local
		setTick(tickStart, tickEnd, tempo, level);
		
		
		flag = CIRCLEFLAG.NONE;
		obj = new ScoreObject();
		attribution = mParams.Attribution.NONE;
		attributionNum = 0;
		net = new NetworkData[8];
		PlayLog = new Dictionary<string, string>();
		
		//score display
		this.itemNum = itemNum;
		this.itemFullNum = itemFullNum;
		
		// type is reset to Normal here so that setType's early return for Hold cannot fire on a
		// new note.
		this.type = Type.Normal;
		this.direction = Direction.None;
		this.holdTime = 0;
		
		// setCure runs after setAttribution so that a Perf result replaces the rolled attribute.
		// setType runs last and does not touch the attribute.
		setAttribution();
		setCure();
		setType();
	}
	
	/// <summary>
	/// Lightweight form that skips setTick and every roll. All timing ticks collapse onto tickEnd,
	/// tickTimingDuration stays 0, level is None, and the type is always Normal.
	/// </summary>
	public MusicScoreData(string ID, long tickStart, long tickEnd, int value) {
		isInit = true;
		
		//set tick
		this.ID = ID;
		this.tickStart = tickStart;
		this.tickEnd = tickEnd;
		this.value = value;
		
		flag = CIRCLEFLAG.NONE;
		
		tickDummyEnd = tickEnd;
		tickTiming = tickEnd;
		tickTimingEnd = tickEnd;
		tickTimingStart = tickEnd;
		
		TargetLocation = Vector3.zero;
		LocationNumber = 0;
		
		obj = new ScoreObject();
		net = new NetworkData[8];
		PlayLog = new Dictionary<string, string>();
		
		level = GameData.GameLevel.None;
		attribution = mParams.Attribution.NONE;
		attributionNum = 0;
		
		itemNum = itemFullNum = 0;
		
		this.type = Type.Normal;
		this.direction = Direction.None;
		this.holdTime = 0;
	}
	
	/// <summary>
	/// Replaces obj with a fresh ScoreObject, which drops its links to scene objects and
	/// neighbouring notes.
	/// </summary>
	public void Dispose() {
		obj = new ScoreObject();
		func.me = new Func.Me();
		func.enemy = new Func.Enemy();
		// Because Func and Data are structs, assigning a new value resets every field, nested me
		// and enemy included.
		func = new Func();
		data.me = new Data.Me();
		data.enemy = new Data.Enemy();
		data = new Data();
	}
	
	/// <summary>
	/// Returns seven new NetworkData instances, each already filled with its charge, skill and
	/// combo tables.
	/// </summary>
	public static NetworkData[] setNetworkData(int n) {
		NetworkData[] data = new NetworkData[7];
		for(int i = 0; i < 7; i++) {
			data[i] = new NetworkData();
		}
		
		return data;
	}
	
	#endregion
	
	public bool isSet() {
		return isInit;
	}
	
	/// <summary>
	/// Exact comparison against the current stage, which setFlag moves NONE, then SHOWED, then
	/// TOUCHED.
	/// </summary>
	public bool getFlag(CIRCLEFLAG flag) {
		return (flag == this.flag);
	}
	
	public Type getType() {
		return type;
	}
	
	public Direction getDirection() {
		return direction;
	}
	
	/// <summary>
	/// tickDummyEnd converts a board distance into ticks by dividing by board speed times play
	/// speed. For example, a range of 2, a speed.y of 0.01 and a play speed of 1 give 200 ticks
	/// before the hit.
	/// </summary>
	void setTick(long tickStart, long tickEnd, int tempo, GameData.GameLevel level) {
		this.tickStart = tickStart;
		tickTiming = tickEnd;
		// The portrait and landscape branches use separate range and speed tables.
		if(!mResource.Instance.scene.isLandscape)
			tickDummyEnd = (long)(tickEnd - (Setting.Game.DisableDummyRange / (Setting.Game.BoardMoveSpeed[level].y * Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed])));
		else
			tickDummyEnd = (long)(tickEnd - (Setting.Game.DisableDummyRangeLandscape / (Setting.Game.BoardMoveSpeedLandscape[level].y * Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed])));
		
		// For example, a JudgeOutTime of 60 and a tempoAdjust of 1 give a window of 1860 to 1980
		// around a hit at 1920. tickEnd then becomes 1980 plus DisableTick[level] divided by play
		// speed.
		tickTimingDuration = (long)(Setting.Game.JudgeOutTime * mUtil.tempoAdjust(tempo));
		tickTimingStart = tickEnd - tickTimingDuration;
		tickTimingEnd = tickEnd + tickTimingDuration;
		this.tickEnd = tickTimingEnd + (long)(Setting.Game.DisableTick[level] / Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed]);
		
	}
	
	public void setTargetLocation(Vector3 location) {
		TargetLocation = location;
	}
	
	#region 特殊効果
	
	/// <summary>
	/// Forces the note back to Normal. A Perf attribute is re-rolled by setAttribution, whose genre
	/// branch only yields Light, Dark, Fire, Water or Leaf.
	/// </summary>
	public void setLast() {
		type = Type.Normal;
		if(attribution == mParams.Attribution.Perf) {
			setAttribution();
		}
	}
	
	#region setHold
	
	/// <summary>
	/// Returns unless at least two notes follow i and value is below 126. Adjust mode is skipped,
	/// and levels up to Normal get holds only in PracticeTutorial.
	/// </summary>
	public static void SetHold(List<MusicScoreData> list, int i, GameData.GameLevel level) {
		if((list.Count - 2) <= i) return;
		if(list[i].value >= 126) return;
		if(mResource.Game.mode == GameData.GameMode.Adjust) return;
		if(level <= GameData.GameLevel.Normal) {
			if (mResource.Game.mode != GameData.GameMode.PracticeTutorial)
				return;
		}
		
		// The note needs at least HoldDuration ticks before the next note at a different time.
		// That note is i+1, or i+2 when i+1 is simultaneous, or i+3 when i+1 and i+2 both are. For
		// example, ticks 0, 0, 960 with a HoldDuration of 480 pass on the second test.
		if((list[i + 1].tickTiming - list[i].tickTiming) < Setting.Game.HoldDuration) {
			if (list.Count <= i + 2 || list[i + 1].tickTiming != list[i].tickTiming
				 || (list[i + 2].tickTiming - list[i + 1].tickTiming) < Setting.Game.HoldDuration) {
				if (list.Count <= i + 3 || list[i + 2].tickTiming != list[i + 1].tickTiming || list[i + 1].tickTiming != list[i].tickTiming
					 || (list[i + 3].tickTiming - list[i + 2].tickTiming) < Setting.Game.HoldDuration) {
					return;
				}
			}
		}
		
		// The first entry in enumeration order whose Key fits within the gap measured as above
		// sets holdTime. If no entry fits, holdTime keeps its previous value.
		foreach(KeyValuePair<int, int> ret in Setting.Game.HoldTime) {
			if(ret.Key <= (list[i + 1].tickTiming - list[i].tickTiming)) {
				list[i].holdTime = ret.Value;
				break;
			} else if(list.Count > i + 2 && list[i + 1].tickTiming == list[i].tickTiming && ret.Key <= (list[i + 2].tickTiming - list[i + 1].tickTiming)) {
				list[i].holdTime = ret.Value;
				break;
			} else if(list.Count > i + 3 && list[i + 2].tickTiming == list[i + 1].tickTiming && list[i + 1].tickTiming == list[i].tickTiming
				 && ret.Key <= (list[i + 3].tickTiming - list[i + 2].tickTiming)) {
				list[i].holdTime = ret.Value;
				break;
			}
		}
		
		// Holds shorter than 1920 ticks are kept only when a draw below 100 lands at 50 or above.
		// Seeding from tickTiming+1 makes that choice repeat for the same chart.
		if(list[i].holdTime < 1920) {
			Random.seed = (int)(list[i].tickTiming + 1);
			if(Random.Range(0, 100) < 50) {
				return;
			}
		}
		
		// The hold end ticks are the note's own ticks plus holdTime. tickEnd is extended too, so
		// the note outlives the hold.
		list[i].type = Type.Hold;
		
		list[i].tickHoldTimingStart = list[i].tickTimingStart + list[i].holdTime;
		list[i].tickHoldTiming = list[i].tickTiming + list[i].holdTime;
		list[i].tickHoldTimingEnd = list[i].tickTimingEnd + list[i].holdTime;
		list[i].tickEnd = list[i].tickEnd + list[i].holdTime;
		if(!mResource.Instance.scene.isLandscape) {
			// The hold line length is board speed times play speed times holdTime. For example, a
			// speed.y of 0.01, a play speed of 1 and 960 ticks give 9.6 units.
			list[i].targetHoldSize = Setting.Game.BoardMoveSpeed[list[i].level] * Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed] * (float)(list[i].holdTime);
			list[i].tickHoldDummyEnd = (long)(list[i].tickHoldTiming - (Setting.Game.DisableDummyRange / (Setting.Game.BoardMoveSpeed[list[i].level].y * Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed])));
		} else {
			list[i].targetHoldSize = Setting.Game.BoardMoveSpeedLandscape[list[i].level] * Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed] * (float)(list[i].holdTime);
			list[i].tickHoldDummyEnd = (long)(list[i].tickHoldTiming - (Setting.Game.DisableDummyRangeLandscape / (Setting.Game.BoardMoveSpeedLandscape[list[i].level].y * Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed])));
		}
	}
	
	#endregion
	
	#region resetFrick
	
	/// <summary>
	/// Strips Flick types and SupportFlick wrappers. Notes with value 126 are left alone in the two
	/// tutorial modes.
	/// </summary>
	public static void ResetFrick(List<MusicScoreData> list, int i, bool hasPrev = false) {
		if(list[i].value == 126) {
			if (mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
				mResource.Game.mode == GameData.GameMode.Tutorial)
				return;
		}
		
		// Without a previous note, note i always loses its flick, even when no chord follows.
		if(!hasPrev) {
			if(list[i].type == Type.Flick) {
				list[i].type = Type.Normal;
			}
			
			if(list[i].wapperType == WrapperType.SupportFlick) {
				list[i].wapperType = WrapperType.None;
			}
		}
		
		// When i and i+1 share a tick, notes i-1 through i+2 are cleared, so flicks are not placed
		// in or right beside a two-note chord.
		if(list.Count > i + 1 && list[i + 1].tickTiming == list[i].tickTiming) {
			if(list[i].type == Type.Flick) {
				list[i].type = Type.Normal;
			}
			
			if(list[i].wapperType == WrapperType.SupportFlick) {
				list[i].wapperType = WrapperType.None;
			}
			
			if(list[i + 1].type == Type.Flick) {
				list[i + 1].type = Type.Normal;
			}
			
			if(list[i + 1].wapperType == WrapperType.SupportFlick) {
				list[i + 1].wapperType = WrapperType.None;
			}
			
			if(i - 1 >= 0 && list[i - 1].type == Type.Flick) {
				list[i - 1].type = Type.Normal;
			}
			
			if(i - 1 >= 0 && list[i - 1].wapperType == WrapperType.SupportFlick) {
				list[i - 1].wapperType = WrapperType.None;
			}
			
			if(list.Count > i + 2 && list[i + 2].type == Type.Flick) {
				list[i + 2].type = Type.Normal;
			}
			
			if(list.Count > i + 2 && list[i + 2].wapperType == WrapperType.SupportFlick) {
				list[i + 2].wapperType = WrapperType.None;
			}
		}
		
		// For a three-note chord, the clearing widens to i-1 through i+3.
		if(list.Count > i + 2 && list[i + 1].tickTiming == list[i].tickTiming && list[i + 2].tickTiming == list[i + 1].tickTiming) {
			if(list[i].type == Type.Flick) {
				list[i].type = Type.Normal;
			}
			
			if(list[i].wapperType == WrapperType.SupportFlick) {
				list[i].wapperType = WrapperType.None;
			}
			
			if(list[i + 1].type == Type.Flick) {
				list[i + 1].type = Type.Normal;
			}
			
			if(list[i + 1].wapperType == WrapperType.SupportFlick) {
				list[i + 1].wapperType = WrapperType.None;
			}
			
			if(list[i + 2].type == Type.Flick) {
				list[i + 2].type = Type.Normal;
			}
			
			if(list[i + 2].wapperType == WrapperType.SupportFlick) {
				list[i + 2].wapperType = WrapperType.None;
			}
			
			if(i - 1 >= 0 && list[i - 1].type == Type.Flick) {
				list[i - 1].type = Type.Normal;
			}
			
			if(i - 1 >= 0 && list[i - 1].wapperType == WrapperType.SupportFlick) {
				list[i - 1].wapperType = WrapperType.None;
			}
			
			if(list.Count > i + 3 && list[i + 3].type == Type.Flick) {
				list[i + 3].type = Type.Normal;
			}
			
			if(list.Count > i + 3 && list[i + 3].wapperType == WrapperType.SupportFlick) {
				list[i + 3].wapperType = WrapperType.None;
			}
		}
	}
	#endregion
	
	#region setType
	/// <summary>
	/// Hold notes keep their type. Adjust mode, the SmartTVBox layout and value 127 always give
	/// Normal.
	/// </summary>
	public void setType() {
		if(type == Type.Hold)
			return;
		
		if(mResource.Game.mode == GameData.GameMode.Adjust) {
			type = Type.Normal;
			return;
		}
		
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) {
			type = Type.Normal;
			return;
		}
		
		if(value == 127) {
			type = Type.Normal;
			return;
		}
		
		Random.seed = (int)(value + tickEnd + 1);
		// Unity's integer Range excludes its upper bound, so per runs from 1 to 99. For example,
		// an ArrowPercent of 20 makes 20 of those 99 outcomes a flick. Value 126 is always a
		// flick.
		int per = Random.Range(1, 100);
		
		if(per <= Setting.Game.ArrowPercent[level] || value == 126) {
			//矢印
			type = Type.Flick;
			int p = 0;
			// Each retry reseeds with p incremented, starting one below the type seed. Lanes 1 and
			// below reject Left and UpLeft, and lanes 3 and above reject Right and UpRight.
			do {
				Random.seed = (int)(value + tickEnd + p++);
				direction = (Direction)(mUtil.range(Random.Range(1, 6), 1, 5));
			} while(LocationNumber <= 1 && (direction == Direction.Left || direction == Direction.UpLeft) ||
				LocationNumber >= 3 && (direction == Direction.Right || direction == Direction.UpRight));
		} else {
			type = Type.Normal;
		}
	}
	
	/// <summary>
	/// Picks a direction from val with no randomness: start at val mod 6, step up, and wrap into 1
	/// to 5 until the lane allows it. For example, val 10 in lane 1 tries UpLeft, then Left, and
	/// settles on Right.
	/// </summary>
	public void setFlick(int val) {
		if(type != Type.Flick)
			return;
		
		int d = val % 6;
		do {
			d++;
			if(d <= 0 || d > 5) {
				d = 1;
			}
			direction = (Direction)d;
		} while(LocationNumber <= 1 && (direction == Direction.Left || direction == Direction.UpLeft) ||
			LocationNumber >= 3 && (direction == Direction.Right || direction == Direction.UpRight));
	}
	#endregion

	/// <summary>
	/// In Tutorial mode, notes with value below 120 copy the attribute of the first equipped item
	/// instead of rolling.
	/// </summary>
	public void setAttribution() {
		if(mResource.Game.mode == GameData.GameMode.Tutorial && value < 120) {
			attribution = mResource.User.chara.equipment[0].attribution;
			attributionNum = (int)attribution;
			return;
		}
		Random.seed = (int)(value + tickEnd);
		// per runs from 0 to 98. Entries 2 to 5 of the genre's row act as cumulative thresholds
		// for Light, Dark, Fire and Water, and the rest is Leaf. For example, weights of 20 each
		// give Light for 0 to 19, up to Water for 60 to 79, and Leaf for 80 to 98.
		int per = Random.Range(0, 99);
		FixedSetting.Music music = Setting.Music.Data[ID];
		mParams.Genre genre = music.music.genre;
		if(per < mParams.GenreAttribution[genre][2]) {
			attribution = mParams.Attribution.Light;
			attributionNum = (int)attribution;
		} else if(per < mParams.GenreAttribution[genre][2] + mParams.GenreAttribution[genre][3]) {
			attribution = mParams.Attribution.Dark;
			attributionNum = (int)attribution;
		} else if(per < mParams.GenreAttribution[genre][2] + mParams.GenreAttribution[genre][3] + mParams.GenreAttribution[genre][4]) {
			attribution = mParams.Attribution.Fire;
			attributionNum = (int)attribution;
		} else if(per < mParams.GenreAttribution[genre][2] + mParams.GenreAttribution[genre][3] + mParams.GenreAttribution[genre][4] + mParams.GenreAttribution[genre][5]) {
			attribution = mParams.Attribution.Water;
			attributionNum = (int)attribution;
		} else {
			attribution = mParams.Attribution.Leaf;
			attributionNum = (int)attribution;
		}
	}
	
	/// <summary>
	/// Values 125 and up, and Adjust mode, are never Perf. In Tutorial mode, value 85 is always
	/// Perf.
	/// </summary>
	public void setCure() {
		if(value >= 125)
			return;
		
		if(mResource.Game.mode == GameData.GameMode.Adjust)
			return;
		
		if(mResource.Game.mode == GameData.GameMode.Tutorial) {
			if(value == 85) {
				attribution = mParams.Attribution.Perf;
				attributionNum = (int)attribution;
				return;
			}
		}
		
		// Only notes whose tickTiming is a multiple of 480 can become Perf.
		if(!(tickTiming % 480 == 0))
			return;
		
		// The song ID fixes a rate from 1 to 29 per thousand, and the note's tickEnd fixes the
		// draw. For example, a rate of 10 succeeds on 11 of 1000 draws because the test includes
		// equality.
		Random.seed = mUtil.String2Int(ID);
		int per = Random.Range(1, 30);
		Random.seed = (int)tickEnd;
		if(Random.Range(0, 1000) <= per) {
			attribution = mParams.Attribution.Perf;
			attributionNum = (int)attribution;
		}
	}
	
	/// <summary>
	/// Applies the SupportFlick and WhiteStone wrappers. Values 125 and up, holds, Adjust mode and
	/// an empty or null mes are skipped.
	/// </summary>
	public void setOther(bool auto = false) {
		if(value >= 125)
			return;
		
		if(type == Type.Hold)
			return;
		
		if(mResource.Game.mode == GameData.GameMode.Adjust)
			return;
		
		if(mResource.Game.mes == null || mResource.Game.mes.Length <= 0)
			return;
		
		int per;

		Random.seed = mUtil.String2Int(ID);
		per = Random.Range(100, 500);
		mParams.Attribution attrib = attribution;
		Random.seed = (int)tickEnd;
		// Success comes from a draw of at most per out of 10000, with per between 100 and 499 for
		// each song, or from any upward diagonal flick.
		if(Random.Range(0, 10000) <= per || (type == Type.Flick && (direction == Direction.UpLeft || direction == Direction.UpRight))) {
			if(attribution == mParams.Attribution.Perf)
				return;
			
			// Only the centre lane becomes a support flick, unless auto is set.
			if(LocationNumber != 2 && !auto)
				return;
			
			type = Type.Normal;
			attribution = attrib;
			attributionNum = (int)attribution;
			wapperType = WrapperType.SupportFlick;
		}
		
		// Reseeding with the same two values reproduces both earlier draws. This branch is
		// therefore entered exactly when the random part of the first test succeeded.
		Random.seed = mUtil.String2Int(ID);
		per = Random.Range(100, 500);
		Random.seed = (int)tickEnd;
		if(Random.Range(0, 10000) <= per) {
			// This return leaves the whole method, so notes that are not on a 480 boundary never
			// become WhiteStone.
			if(!(tickTiming % 480 == 0))
				return;
			
			type = Type.Normal;
			attribution = mParams.Attribution.NONE;
			attributionNum = (int)attribution;
			wapperType = WrapperType.WhiteStone;
		}
	}
	#endregion
	
	#endregion

	#region common
	
	/// <summary>
	/// Scores one minus distance over judgeRange for the before gap, the after gap and their
	/// average. It keeps the largest and clamps the result to 0 to 1. For example, a range of 100
	/// with gaps of 30 and 50 gives 0.7, 0.5 and 0.6, so 0.7.
	/// </summary>
	public static float judgeTiming(float tickRangeAfter, float tickRangeBefore, float judgeRange) {
		float b = ((judgeRange - tickRangeBefore) / judgeRange);
		float a = ((judgeRange - tickRangeAfter) / judgeRange);
		float c = ((judgeRange - (tickRangeAfter + tickRangeBefore) / 2) / judgeRange);
		float result = b;
		if(result < a) {
			result = a;
		}
		if(result < c) {
			result = c;
		}
		if(result < 0) {
			result = 0;
		}
		if(result > 1) {
			result = 1;
		}
		return result;
	}
	
	/// <summary>
	/// Divides by Setting.Game.JudgeOutTime rather than judgeRange, and the result is not clamped.
	/// For example, (60 - 20) / 60 gives about 0.67.
	/// </summary>
	public static float judgeTiming(float tickRangeBefore, float judgeRange) {
		return ((judgeRange - tickRangeBefore) / Setting.Game.JudgeOutTime);
	}
	
	/// <summary>
	/// Movement on an axis counts only beyond SwipeMinMove. A diagonal target accepts either its
	/// horizontal part or an upward move, so UpLeft passes on a left swipe or an up swipe. None
	/// never passes.
	/// </summary>
	public static bool judgeSwipe(MusicScoreData.Direction dirct, Vector3 before, Vector3 after) {
		bool isSwipeX = false;
		bool isSwipeY = false;
		float SwipeX = 0;
		float SwipeY = 0;
		
		if(Mathf.Abs(after.x - before.x) > Setting.Game.TouchControl.SwipeMinMove.x) {
			isSwipeX = true;
			SwipeX = after.x - before.x;
		}
		
		if(Mathf.Abs(after.y - before.y) > Setting.Game.TouchControl.SwipeMinMove.y) {
			isSwipeY = true;
			SwipeY = after.y - before.y;
		}
		
		if(dirct == Direction.Left || dirct == Direction.UpLeft) {
			if(isSwipeX && SwipeX < 0) {
				return true;
			}
		}
		
		if(dirct == Direction.Right || dirct == Direction.UpRight) {
			if(isSwipeX && SwipeX > 0) {
				return true;
			}
		}
		
		if(dirct == Direction.Up || dirct == Direction.UpLeft || dirct == Direction.UpRight) {
			if(isSwipeY && SwipeY > 0) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The result depends only on horizontal movement: -1 for left, 1 for right, and 0 when the
	/// move stays within SwipeMinMove.x.
	/// </summary>
	public static int judgeSupportSwipe(Vector3 before, Vector3 after) {
		bool isSwipeX = false;
		bool isSwipeY = false;
		float SwipeX = 0;
		float SwipeY = 0;
		
		if(Mathf.Abs(after.x - before.x) > Setting.Game.TouchControl.SwipeMinMove.x) {
			isSwipeX = true;
			SwipeX = after.x - before.x;
		}
		
		if(Mathf.Abs(after.y - before.y) > Setting.Game.TouchControl.SwipeMinMove.y) {
			isSwipeY = true;
			SwipeY = after.y - before.y;
		}
		
		if(isSwipeX && SwipeX < 0) {
			return -1;
		}
		
		if(isSwipeX && SwipeX > 0) {
			return 1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Maps x to lanes 1 to 3 at the two AreaSplit boundaries. A value exactly on a boundary goes
	/// to the lane on the right.
	/// </summary>
	public static int judgeLoccation(Vector3 input) {
		if(input.x < Setting.Game.TouchControl.AreaSplit[0].x) {
			return 1;
		} else if(input.x < Setting.Game.TouchControl.AreaSplit[1].x) {
			return 2;
		} else {
			return 3;
		}
	}
	
	/// <summary>
	/// The absolute gap between the two long ticks, returned as a float.
	/// </summary>
	public float getTickRange(long tick, long timing) {
		return Mathf.Abs(timing - tick);
	}
	#endregion

	/// <summary>
	/// Advances one stage per call. TOUCHED and any other value stay unchanged.
	/// </summary>
	public void setFlag() {
		if(flag == CIRCLEFLAG.NONE) {
			flag = CIRCLEFLAG.SHOWED;
		} else if(flag == CIRCLEFLAG.SHOWED) {
			flag = CIRCLEFLAG.TOUCHED;
		}
	}

	#region ScoreObject
	
	/// <summary>
	/// Per-note scene objects, input state and links to neighbouring notes. Dispose replaces the
	/// whole instance.
	/// </summary>
	public class ScoreObject {
		
		public MusicScoreData nextLocData;
		public MusicScoreData prevLocData;
		public MusicScoreData prevData;
		
		public GameObject obj;
		public Transform transform;
		
		public SpriteRenderer stone;
		public Transform stoneTransform;
		
		public SpriteRenderer Arrow;
		public SpriteRenderer ArrowDummy;
		public Transform ArrowTransform;
		public Transform ArrowDummyTransform;
		
		public SpriteRenderer skillActive;
		public Transform skillActiveTransform;
		public EffectController<OnOff> activeEffect;
		
		public float timing;
		public float timingHoldOn;
		
		public SpriteRenderer holdLine;
		public SpriteRenderer holdLineDummy;
		public SpriteRenderer holdStone;
		public SpriteRenderer holdActive;
		public Transform holdLineTransform;
		public Transform holdLineDummyTransform;
		public Transform holdStoneTransform;
		public Transform holdActiveTransform;
		
		public GameObject touchArea;
		public GameTouchControlMiniModule touchControl;
		
		//val
		public float tickRange;
		public float tickRangeBefore;
		
		public bool Click;
		public long ClickTime;
		public bool Clicked;
		public long ClickedTime;
		public bool SkillClick;
		
		public bool destroid;
		public bool deQueued;
		public bool enQueued;
		
		public bool Showed;
		public Vector3 beforeClick;
		public bool skillStanby;
		public bool scoreSent;
		
		public bool dummyUseDazzle;
		public bool dummyUseDarkness;
		
		public bool dummyFinished;
		public bool dummyHoldFinished;
		
		public bool isNotesAudio;
		public bool isHoldNotesAudio;
		
		public MusicScoreData.Direction swipeDirection;
		public MusicScoreData.Direction bSwipeDirection;
		public int swipeInt;
		public bool rePos;
		
		public bool transparent;
		
		public Vector3 dummyStart;
		public Vector3 dummyEnd;
		public Vector3 ChargePosition;
	}
	
	#endregion

	// <!-- Start of NetworkData class  -->
	#region NetworkData class

	public class NetworkData {
		// 本当は使いたいぜんぶの情報をここで定義する。
		public bool isScoreSet, isPointSet;
		public float score;
		public float point;
		public float perfPoint;
		public GameScoreEffect.DamageEffectType damageType;
		public GameData.FantasticEffect fantasticEffect;
		public string SupportFlickID;
		public bool Paralysis;
		
		public bool Seal;
		
		public mParams.StatusEffect freeEffect;
		
		public GameData.HarmonyEffect harmonyEffect;
		
		public int isCombo;
		public bool isFever;
		public int comboNum;
		public int fcomboNum;
		public float crytical;
		public int runner;
		
		
		/// <summary>
		/// Allocates 5 charge entries, 9 skill entries and a 30 by 9 combo table, all filled, so
		/// every instance creates 284 nested objects. runner starts at -1 and crytical starts at 1.
		/// </summary>
		public NetworkData() {
			isScoreSet = isPointSet = false;
			score = 0;
			point = 0;
			perfPoint = 0;
			damageType = GameScoreEffect.DamageEffectType.Normal;
			fantasticEffect = GameData.FantasticEffect.None;
			SupportFlickID = null;
			Paralysis = false;
			freeEffect = mParams.StatusEffect.NONE;
			harmonyEffect = GameData.HarmonyEffect.None;
			isCombo = 0;
			isFever = false;
			crytical = 1f;
			runner = -1;
			
			Seal = false;
			
			charge = new ChargeData[5];
			for(int i = 0; i < 5; i++) {
				charge[i] = new ChargeData();
			}
			
			skill = new SkillData[9];
			combo = new SkillData[30][];
			
			for(int i = 0; i < 9; i ++) {
				skill[i] = new SkillData();
			}
			
			for(int i = 0; i < 30; i ++) {
				combo[i] = new SkillData[9];
				for(int j = 0; j < 9; j ++) {
					combo[i][j] = new SkillData();
				}
			}
		}
		
		// Skillの構造体
		// 必ず使うので、こっちでnewしたい。
		
		public class SkillData {
			public bool isSkillSet;
			public bool isSkillDamageSet;
			public string skillID;
			public string skillSID;
			public mParams.Attribution attribution;
			public bool isReflect;
			public bool isSuccess;
			public float damage;
			public GameScoreEffect.DamageEffectType skillDamageType;
			
			public SkillData() {
				isSkillSet = false;
				skillID = null;
				skillSID = null;
				isSkillDamageSet = false;
				attribution = mParams.Attribution.NONE;
				isReflect = false;
				isSuccess = false;
				damage = 0;
				skillDamageType = GameScoreEffect.DamageEffectType.Normal;
			}
		}
		
		public SkillData[] skill;
		public SkillData[][] combo;
		
		/// <summary>
		/// One charge slot, five of which are created by each NetworkData.
		/// </summary>
		public class ChargeData {
			public bool isSet;
			public int num;
			public float point;
			public bool isReady;
			
			public ChargeData() {
				isSet = false;
				num = 0;
				point = 0;
				isReady = false;
			}
		}
		
		public ChargeData[] charge;

	}
	#endregion <!-- End of NetwordData class -->
	
	#region Data
	/// <summary>
	/// Me and Enemy hold matching score, skill, combo and status fields for the two sides. Being
	/// structs, they are copied on assignment, so changes made through a copy do not reach the
	/// note.
	/// </summary>
	public struct Data {
		public Me me;
		public Enemy enemy;
		
		public struct Enemy {
			public GameScoreModule.ScoreData scoreData;
			public EquipmentData.SkillData skillData;
			public EquipmentData.SkillData addSkillData;
			public BetterList<int> chargeList;
			public int combo;
			public int fcombo;
			public int skillRunner;
			public bool updateOnly;
			public bool feverSkill;
			public int comboSkill;
			public GameData.HarmonyEffect harmonyEffect;
			public bool movedHarmony;
			public bool paralysis;
			public bool seal;
			public float damageAdjust;
			public mParams.StatusEffect freeStatus;
			public int supportSource;
			public bool isDoneSlipDamage;
			public bool comboSet;
			public bool fcomboSet;
			//runner
			public bool NetworkSent;
			public bool ProcessEnd;
			public bool ProcessEndLog;
			public bool ScoreSent;
			public bool ScoreGet;
			public string supportFlickID;
		}
		
		public struct Me {
			public GameScoreModule.ScoreData scoreData;
			public EquipmentData.SkillData skillData;
			public EquipmentData.SkillData addSkillData;
			public BetterList<int> chargeList;
			public int combo;
			public int fcombo;
			public int skillRunner;
			public bool updateOnly;
			public bool feverSkill;
			public int comboSkill;
			public GameData.HarmonyEffect harmonyEffect;
			public bool movedHarmony;
			public bool paralysis;
			public bool seal;
			public mParams.StatusEffect freeStatus;
			public int supportSource;
			public float damageAdjust;
			public bool isDoneSlipDamage;
			public bool comboSet;
			public bool fcomboSet;
			//runner
			public bool NetworkSent;
			public bool ProcessEnd;
			public bool ProcessEndLog;
			public bool ScoreSent;
			public bool ScoreGet;
			public string supportFlickID;
		}
	}
	#endregion
	
	#region Func
	/// <summary>
	/// Holds enumerator handles for each side, all null until assigned. Dispose clears them by
	/// assigning a new struct.
	/// </summary>
	public struct Func {
		
		public System.Collections.IEnumerator setEvent;
		
		public Me me;
		public Enemy enemy;
		
		public struct Me {
			public System.Collections.IEnumerator touchObject;
			public System.Collections.IEnumerator setShow;
			public System.Collections.IEnumerator holdObject;
			public System.Collections.IEnumerator destroyObject;
			public System.Collections.IEnumerator setSkillStanby;
			public System.Collections.IEnumerator unsetSkillStanby;
			//入力されたその時に呼ばれる
			//ルートクラスで分岐
			public System.Collections.IEnumerator hit;
			public System.Collections.IEnumerator normal;
			public System.Collections.IEnumerator click;
			public System.Collections.IEnumerator cure;
			public System.Collections.IEnumerator miss;
			public System.Collections.IEnumerator reflect;
			public System.Collections.IEnumerator damage;
			public System.Collections.IEnumerator charge;
			public System.Collections.IEnumerator buff;
			public System.Collections.IEnumerator debuff;
			//スキルMiss
			public System.Collections.IEnumerator skillMiss;
			public System.Collections.IEnumerator skillCure;
			public System.Collections.IEnumerator skillActiveCure;
			public System.Collections.IEnumerator statusFree;
			public System.Collections.IEnumerator skillCharge;
			public System.Collections.IEnumerator statusEffect;
			
			public System.Collections.IEnumerator comboSkill;
			public System.Collections.IEnumerator feverSkill;
			public System.Collections.IEnumerator harmonySkill;
			public System.Collections.IEnumerator setScore;
			public System.Collections.IEnumerator scoreProcess;
			public System.Collections.IEnumerator setPlayRecord;
			public System.Collections.IEnumerator changeWinner;
			public System.Collections.IEnumerator endScore;
			public System.Collections.IEnumerator endLog;
			
			public System.Collections.IEnumerator runSkill;
			public System.Collections.IEnumerator endSkill;
			public System.Collections.IEnumerator addSkill;
			//others
			public System.Collections.IEnumerator footerUpdateGage;
			
			//次弾では使用しないが使用する弾が出てくるとき
			public System.Collections.IEnumerator startSealProcess;
			
			//チーム編成表示時
			public System.Collections.IEnumerator teamAppear;
			
			public System.Collections.IEnumerator scoreSend;
			public System.Collections.IEnumerator gageAnime;
		}
		
		//とりあえず構造体はそのままに。
		public struct Enemy {
			public System.Collections.IEnumerator hit;
			public System.Collections.IEnumerator normal;
			public System.Collections.IEnumerator click;
			public System.Collections.IEnumerator cure;
			public System.Collections.IEnumerator miss;
			public System.Collections.IEnumerator damage;
			public System.Collections.IEnumerator reflect;
			public System.Collections.IEnumerator buff;
			public System.Collections.IEnumerator debuff;
			//スキルMiss
			public System.Collections.IEnumerator skillMiss;
			public System.Collections.IEnumerator skillCure;
			public System.Collections.IEnumerator skillActiveCure;
			public System.Collections.IEnumerator statusFree;
			public System.Collections.IEnumerator skillCharge;
			public System.Collections.IEnumerator statusEffect;
			public System.Collections.IEnumerator comboSkill;
			public System.Collections.IEnumerator feverSkill;
			public System.Collections.IEnumerator harmonySkill;
			public System.Collections.IEnumerator setScore;
			public System.Collections.IEnumerator scoreProcess;
			public System.Collections.IEnumerator setPlayRecord;
			public System.Collections.IEnumerator changeWinner;
			public System.Collections.IEnumerator endScore;
			public System.Collections.IEnumerator endLog;
			public System.Collections.IEnumerator startSealProcess;
			
			//スキル
			public System.Collections.IEnumerator runSkill;
			public System.Collections.IEnumerator endSkill;
			public System.Collections.IEnumerator addSkill;
			//others
			public System.Collections.IEnumerator scoreSend;
			public System.Collections.IEnumerator gageAnime;
		}
	}
	
	#endregion
}
