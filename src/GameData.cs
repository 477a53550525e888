/*
 * Holds the state of one song battle as a struct: its mode, level, song, players, result and
 * network role. It converts that state to and from a flat string-keyed dictionary in which numbers
 * are stored as long or double and flags as 1/0. getQuery writes the game's own keys and then lets
 * MusicInfo, UserInfo, BattleInfo and the characters append theirs; setInitQuery and setCharaQuery
 * read them back. saveData and loadData keep that dictionary encrypted in ZDatabase. After a game,
 * preSaveToServer prepares the shared mResource.Game, saveToServer applies quests, tower progress,
 * drops, experience, gold and server records, and afterSaveToServer saves locally and marks the
 * upload finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using KiiCorp.Cloud.Storage;

public partial struct GameData
{
	/// <summary>
	/// Stored as (long)mode and read back by casting, so the order of the members is part of the
	/// saved format, and reordering them changes what old saves decode to.
	/// </summary>
	public enum GameMode
	{
		/// <summary>
		/// update() treats None as "no mode given" and keeps the current mode.
		/// </summary>
		None,
		Practice,
		VS,
		Tutorial,
		PracticeTutorial,
		Adjust
	}

	/// <summary>
	/// Collosseum turns on quest counting and the shared play log in saveToServer; BattleTower
	/// makes the save move the tower run on through setTower.
	/// </summary>
	public enum WrapperMode
	{
		None,
		BattleTower,
		Collosseum
	}

	/// <summary>
	/// Saved by numeric value like GameMode. None is the "not given" value that update() skips.
	/// </summary>
	public enum GameLevel
	{
		None,
		Simple,
		Normal,
		Hard,
		Extream,
		Hell,
		VeryEasy,
		PowerBeginner
	}

	/// <summary>
	/// setInitQuery reads both state and initState from the one "GameState" key.
	/// </summary>
	public enum GameState
	{
		INIT,
		LOADDATA,
		TEST,
		READY,
		START,
		PLAYING,
		PLAYINGEND,
		CLEAR,
		NOTCLEAR,
		FINISH,
		RECORD,
		GAMERESULT
	}

	/// <summary>
	/// WIN earns rating, gold and full experience; LOSE loses rating and gets reduced experience;
	/// DRAW earns no rating and no gold.
	/// </summary>
	public enum GameResult
	{
		None,
		DRAW,
		WIN,
		LOSE
	}

	/// <summary>
	/// Each value is the index into PlayPointLabel, PlayPointThrethold and PlayPointColor, and
	/// chkPlay returns the threshold index cast to this type.
	/// </summary>
	public enum PlayPoint
	{
		None,
		Miss,
		Good,
		Great,
		Perfect,
		Fantastic
	}

	/// <summary>
	/// Picks the rating key suffix in getRaringModeString. setQuest skips Event quests and restarts
	/// Day, Month and Year quest counters when a new term begins.
	/// </summary>
	public enum RatingMode
	{
		Normal,
		Day,
		Month,
		Year,
		Event
	}

	/// <summary>
	/// chkFantastic returns only None, Fever or FullCharge.
	/// </summary>
	public enum FantasticEffect
	{
		None,
		FullCharge,
		FullChargeAll,	//フルチャージ
		Fever,
		Crytical
	}

	/// <summary>
	/// Any value other than None makes the two-argument NetworkInfo.isCalc answer false unless the
	/// caller passes isAutomatic. It also skips setRating, the Practice ranking exchange and the
	/// Colosseum play log.
	/// </summary>
	public enum AutomaticMode
	{
		None,
		Offline,
		Online
	}

	public enum HarmonyEffect
	{
		None,
		Cure,
		FullCharge
	}

	/// <summary>
	/// isInit tells a filled value from a default one: the constructor and setQuery set it, and
	/// GameData.update and getQuery act only on set values.
	/// </summary>
	public struct MusicInfo
	{
		public bool isInit;
		public string ID;
		public FixedSetting.Music music;
		public FixedSetting.Artist artist;

		public MusicInfo(string id)
		{
			isInit = true;
			ID = id;
			music = Setting.Music.Data[ID];
			// The artist is found through the music record's artistID, so the music lookup has to
			// come first.
			artist = Setting.Artist.Data[music.music.artistID];
		}

		public bool isSet()
		{
			return isInit;
		}

		public Dictionary<string, object> getQuery(Dictionary<string, object> query)
		{
			// Dictionary.Add throws if the key already exists, so the dictionary passed in must
			// not already hold "MusicID".
			query.Add("MusicID", ID);
			return query;
		}

		public void setQuery(Dictionary<string, object> query)
		{
			// The value counts as set even when the key is missing; the Setting lookups run only
			// when an ID is known.
			isInit = true;
			if (query.ContainsKey("MusicID")) ID = (string)query["MusicID"];

			if (!string.IsNullOrEmpty(ID)){
				music = Setting.Music.Data[ID];
				artist = Setting.Artist.Data[music.music.artistID];
			}
		}
	}

	/// <summary>
	/// Every key is prefixed with Num so several users fit in one dictionary. The main user has an
	/// empty Num and writes plain keys such as "UserID", while a team member with Num "A" writes
	/// "AUserID".
	/// </summary>
	public struct UserInfo
	{
		public bool isInit;
		public string Num;
		public string ID;
		public bool isDummy;
		public mParams.UserType type;
		public int useChara;
		public string Phone;
		
		/// <summary>
		/// Leaves Num empty, so this user writes and reads the unprefixed keys.
		/// </summary>
		public UserInfo(string ID, mParams.UserType type, bool isDummy, string Phone = "")
		{
			isInit = true;
			Num = string.Empty;
			this.ID = ID;
			this.isDummy = isDummy;
			this.type = type;
			useChara = 0;
			this.Phone = Phone;
		}
		
		/// <summary>
		/// The session GameData constructor copies each member's Num into meIDs or enemyIDs, and
		/// setInitQuery later uses those Nums to read this user back.
		/// </summary>
		public UserInfo(string Num, string ID, mParams.UserType type, bool isDummy, string Phone = "")
		{
			isInit = true;
			
			this.Num = Num;
			this.ID = ID;
			this.isDummy = isDummy;
			this.type = type;
			useChara = 0;
			this.Phone = Phone;
		}
		
		public bool isSet()
		{
			return isInit;
		}
		
		public Dictionary<string, object> getQuery(Dictionary<string, object> query)
		{
			query.Add(Num+"UserID", ID);
			query.Add(Num+"UserType", (long)type);
			// Enum and bool values are written as long (bool as 1 or 0) because setQuery unboxes
			// them with (long), which throws if the boxed value is any other type.
			query.Add(Num+"UserIsDummy", (long)(isDummy ? 1 : 0));
			query.Add(Num+"UserUseChara", (long)useChara);
			query.Add(Num+"UserPhone", Phone);
			return query;
		}
		
		public void setQuery(Dictionary<string, object> query)
		{
			isInit = true;
			
			// This overload reads only the unprefixed keys and leaves Num as it is, so it restores
			// the main user.
			if (query.ContainsKey("UserID")) ID = (string)query["UserID"];
			if (query.ContainsKey("UserType")) type = (mParams.UserType)(int)(long)query["UserType"];
			if (query.ContainsKey("UserIsDummy")) isDummy = (long)query["UserIsDummy"] > 0;
			if (query.ContainsKey("UserUseChara")) useChara = (int)(long)query["UserUseChara"];
			if (query.ContainsKey("UserPhone")) Phone = (string)query["UserPhone"];
		}
		
		public void setQuery(Dictionary<string, object> query, string Num)
		{
			// An empty Num returns at once, leaving the entry default with isInit false.
			if (string.IsNullOrEmpty(Num)) return;
			isInit = true;
			
			this.Num = Num;
			// Num is stored first, so a later getQuery writes the entry back under the same
			// prefix.
			if (query.ContainsKey(Num+"UserID")) ID = (string)query[Num+"UserID"];
			if (query.ContainsKey(Num+"UserType")) type = (mParams.UserType)(int)(long)query[Num+"UserType"];
			if (query.ContainsKey(Num+"UserIsDummy")) isDummy = (long)query[Num+"UserIsDummy"] > 0;
			if (query.ContainsKey(Num+"UserUseChara")) useChara = (int)(long)query[Num+"UserUseChara"];
			if (query.ContainsKey(Num+"UserPhone")) Phone = (string)query[Num+"UserPhone"];
			
		}
	}

	public struct BattleInfo
	{
		public bool isInit;
		public GameResult result;
		public int stamina;
		/// <summary>
		/// nowStamina is neither written by getQuery nor read by setQuery, so it does not survive a
		/// save and load.
		/// </summary>
		public int nowStamina;
		public float score;
		/// <summary>
		/// Held as a float but written as a long, so a reload keeps only the whole part.
		/// </summary>
		public float playPoint;
		/// <summary>
		/// The constructors put the rival's rating here; setRating compares it with prevRating.
		/// </summary>
		public int rating;
		public float money;		//お金
		public float exp;		//経験値
		/// <summary>
		/// maxMoney and maxExp are the amounts saveToServer grants on a win; on a loss the
		/// experience is derived from maxExp instead.
		/// </summary>
		public long maxMoney;		//お金の上限値
		public long maxExp;		//経験値の上限値
		/// <summary>
		/// The stake; saveToServer adds twice this amount to the user's gold when the battle is
		/// won.
		/// </summary>
		public int betGold;
		/// <summary>
		/// prevRating is the player's rating before the battle, earnRating is the change that
		/// setRating fixes, and nowRating is the rating after it.
		/// </summary>
		public int prevRating;
		public int earnRating;
		public int nowRating;

		//bonus
		public bool isFullCombo;

		/// <summary>
		/// These judgement counts are the inputs to getPercent.
		/// </summary>
		public int numFantastic;
		public int numPerfect;
		public int numGreat;
		public int numGood;
		public int numMiss;
		public int numMaxCombo;
		public float numDamage;		//与えたダメージ
		public float numDamageToMe;	//被ダメージ

		public bool isComboBonus;
		public bool isFever;
		public bool isFeverBonus;
		public bool isShareBonus;

		/// <summary>
		/// When not empty, this selects the user-list bucket in saveToServer in place of the song
		/// ID.
		/// </summary>
		public string ratingID;

		public RatingMode ratingMode;

		#region constructor
		/// <summary>
		/// Assigning this = new BattleInfo() zeroes every field first, which a struct constructor
		/// needs before it sets only some of them. A fresh battle starts as a DRAW with isFullCombo
		/// true.
		/// </summary>
		public BattleInfo(int stamina)
		{
			this = new BattleInfo();

			ratingMode = RatingMode.Normal;

			numMaxCombo = 0;
			isFullCombo = true;
			isInit = true;
			rating = 0;
			prevRating = 0;
			nowRating = 0;
			earnRating = 0;
			score = 0.0f;
			result = GameResult.DRAW;
			maxExp = 0;
			maxMoney = 0;
			this.stamina = stamina;
			playPoint = 0;
			money = 0;
			exp = 0;
		}

		/// <summary>
		/// myRating seeds both prevRating and nowRating, and EnemyRating goes to rating. The int
		/// playPoint is widened to float.
		/// </summary>
		public BattleInfo(GameResult result, int stamina, int nowStamina, int playPoint = 0, int myRating = 0, int EnemyRating = 0, float money = 0f, float exp = 0f,long maxMoney = 0, long maxExp = 0, int betGold = 0, RatingMode rmode = RatingMode.Normal, string rID = "")
		{
			this = new BattleInfo();

			isFullCombo = true;
			this.betGold = betGold;

			this.nowStamina = nowStamina;
			numMaxCombo = 0;

			ratingMode = rmode;
			ratingID = rID;

			isInit = true;
			this.result = result;
			this.stamina = stamina;
			this.rating = EnemyRating;
			this.playPoint = playPoint;
			this.money = money;
			this.exp = exp;
			this.maxExp = maxExp;
			this.maxMoney = maxMoney;

			score = 0.0f;
			prevRating = myRating;
			earnRating = 0;
			nowRating = myRating;
		}
		#endregion

		#region getData
		/// <summary>
		/// Maps the rating mode to a key name; Normal, and any value not tested here, give
		/// "Rating". For example, Month gives "RatingM".
		/// </summary>
		public string getRaringModeString()
		{
			if(ratingMode == RatingMode.Event){
				return "RatingE";
			}
			
			if(ratingMode == RatingMode.Year){
				return "RatingY";
			}
			
			if(ratingMode == RatingMode.Month){
				return "RatingM";
			}
			
			if(ratingMode == RatingMode.Day){
				return "RatingD";
			}
			
			return "Rating";
		}

		/// <summary>
		/// Each grade's share of all judged notes, as a whole percent. Miss is the remainder, so
		/// the five values add to 100 after rounding. Example: 1 Fantastic, 1 Great and 1 Miss give
		/// 33 and 33, and Miss gets 100 - 33 - 0 - 33 - 0 = 34.
		/// </summary>
		public int getPercent(PlayPoint point)
		{
			// max is a float so that count * 100 / max divides in floating point. Integer division
			// would cut 100 / 3 to 33 before Mathf.RoundToInt could round it.
			float max = numFantastic + numPerfect + numGreat + numGood + numMiss;

			if (point == PlayPoint.Miss) {
				// Computed from the other four results rather than from numMiss, so rounding
				// errors end up in Miss.
				return mUtil.range(100 - getPercent(PlayPoint.Fantastic) - getPercent(PlayPoint.Perfect) - getPercent(PlayPoint.Great) - getPercent(PlayPoint.Good),0,100);
			}else if (point == PlayPoint.Good) {
				return mUtil.range(Mathf.RoundToInt(numGood * 100 / max),0,100);
			}else if (point == PlayPoint.Great) {
				return mUtil.range(Mathf.RoundToInt(numGreat * 100 / max),0,100);
			}else if (point == PlayPoint.Perfect) {
				return mUtil.range(Mathf.RoundToInt(numPerfect * 100 / max),0,100);
			}else if (point == PlayPoint.Fantastic) {
				return mUtil.range(Mathf.RoundToInt(numFantastic * 100 / max),0,100);
			}

			// PlayPoint.None has no share and gives 0.
			return 0;
		}
		#endregion

		public bool isSet()
		{
			return isInit;
		}

		/// <summary>
		/// The float fields score, playPoint, numDamage and numDamageToMe are written as long and
		/// lose their fractions; money and exp are written as double to keep theirs.
		/// </summary>
		public Dictionary<string, object> getQuery(Dictionary<string, object> query)
		{
			query.Add("BattleResult", (long)result);
			query.Add("BattleStamina", (long)stamina);
			query.Add("BattlePlayPoint", (long)playPoint);
			query.Add("BattleRating", (long)rating);
			query.Add("BattleScore", (long)score);
			query.Add("BattleMoney", (double)money);
			query.Add("BattleExp", (double)exp);
			query.Add("BattleMaxMoney", maxMoney);
			query.Add("BattleMaxExp", maxExp);
			query.Add("BattleBetGold", (long)betGold);
			query.Add("BattlePrevRating", (long)prevRating);
			query.Add("BattleEarnRating", (long)earnRating);
			query.Add("BattleNowRating", (long)nowRating);

			query.Add("BattleFullCombo", (long)(isFullCombo ? 1 : 0));
			query.Add("BattleNumFantastic", (long)numFantastic);
			query.Add("BattleNumPerfect", (long)numPerfect);
			query.Add("BattleNumGreat", (long)numGreat);
			query.Add("BattleNumGood", (long)numGood);
			query.Add("BattleNumMiss", (long)numMiss);
			query.Add("BattleNumMaxCombo", (long)numMaxCombo);
			query.Add("BattleNumDamage", (long)numDamage);
			query.Add("BattleNumDamageToMe", (long)numDamageToMe);

			query.Add("BattleIsComboBonus", (long)(isComboBonus ? 1 : 0));
			query.Add("BattleIsFever", (long)(isFever ? 1 : 0));
			query.Add("BattleIsFeverBonus", (long)(isFeverBonus ? 1 : 0));
			query.Add("BattleIsShareBonus", (long)(isShareBonus ? 1 : 0));

			query.Add("BattleRatingMode", (long)ratingMode);
			query.Add("BattleRatingID", ratingID);

			return query;
		}

		/// <summary>
		/// Every key is optional, and a missing key leaves its field as it was. The casts must
		/// match the types getQuery wrote, since unboxing to the wrong type throws.
		/// </summary>
		public void setQuery(Dictionary<string, object> query)
		{
			isInit = true;
			if (query.ContainsKey("BattleResult")) result = (GameResult)(int)(long)query["BattleResult"];
			if (query.ContainsKey("BattleStamina")) stamina = (int)(long)query["BattleStamina"];
			if (query.ContainsKey("BattlePlayPoint")) playPoint = (int)(long)query["BattlePlayPoint"];
			// Read back through int, so the score comes back as a whole number.
			if (query.ContainsKey("BattleScore")) score = (int)(long)query["BattleScore"];
			if (query.ContainsKey("BattleRating")) rating = (int)(long)query["BattleRating"];
			if (query.ContainsKey("BattleMoney")) money = (float)(double)query["BattleMoney"];
			if (query.ContainsKey("BattleExp")) exp = (float)(double)query["BattleExp"];
			if (query.ContainsKey("BattleMaxMoney")) maxMoney = (long)query["BattleMaxMoney"];
			if (query.ContainsKey("BattleMaxExp")) maxExp = (long)query["BattleMaxExp"];
			if (query.ContainsKey("BattleBetGold")) betGold = (int)(long)query["BattleBetGold"];
			if (query.ContainsKey("BattlePrevRating")) prevRating = (int)(long)query["BattlePrevRating"];
			if (query.ContainsKey("BattleEarnRating")) earnRating = (int)(long)query["BattleEarnRating"];
			if (query.ContainsKey("BattleNowRating")) nowRating = (int)(long)query["BattleNowRating"];

			if (query.ContainsKey("BattleFullCombo")) isFullCombo = (long)query["BattleFullCombo"] > 0;
			if (query.ContainsKey("BattleNumFantastic")) numFantastic = (int)(long)query["BattleNumFantastic"];
			if (query.ContainsKey("BattleNumPerfect")) numPerfect = (int)(long)query["BattleNumPerfect"];
			if (query.ContainsKey("BattleNumGreat")) numGreat = (int)(long)query["BattleNumGreat"];
			if (query.ContainsKey("BattleNumGood")) numGood = (int)(long)query["BattleNumGood"];
			if (query.ContainsKey("BattleNumMiss")) numMiss = (int)(long)query["BattleNumMiss"];
			if (query.ContainsKey("BattleNumMaxCombo")) numMaxCombo = (int)(long)query["BattleNumMaxCombo"];
			if (query.ContainsKey("BattleNumDamage")) numDamage = (int)(long)query["BattleNumDamage"];
			if (query.ContainsKey("BattleNumDamageToMe")) numDamageToMe = (int)(long)query["BattleNumDamageToMe"];

			if (query.ContainsKey("BattleIsComboBonus")) isComboBonus = (long)query["BattleIsComboBonus"] > 0;
			if (query.ContainsKey("BattleIsFever")) isFever = (long)query["BattleIsFever"] > 0;
			if (query.ContainsKey("BattleIsFeverBonus")) isFeverBonus = (long)query["BattleIsFeverBonus"] > 0;
			if (query.ContainsKey("BattleIsShareBonus")) isShareBonus = (long)query["BattleIsShareBonus"] > 0;

			if (query.ContainsKey("BattleRatingMode")) ratingMode = (RatingMode)(int)(long)query["BattleRatingMode"];
			if (query.ContainsKey("BattleRatingID")) ratingID = (string)query["BattleRatingID"];

		}
	}

	public struct NetworkInfo
	{
		/// <summary>
		/// The raw flag. isNetwork also requires the controller to be in a room, so leaving the
		/// room turns every networked check off.
		/// </summary>
		public bool _isNetwork;
		public bool isNetwork {
			get { return mResource.NetworkController.InRoom && _isNetwork; }
		}
		public bool isMaster{
			get { return mResource.NetworkController.isMaster; }
		}
		public Room roomInfo;
		/// <summary>
		/// Keyed by player ID, with one flag per index n. A true flag marks an entry given up by
		/// unset: isCalc then lets this client compute it and isSend stops sending it.
		/// </summary>
		public Dictionary<string, bool[]> throughList;
		/// <summary>
		/// Captures the master role at construction, whereas isMaster reads the controller each
		/// time it is used.
		/// </summary>
		public bool gMaster;
		
		/// <summary>
		/// Produces an info with _isNetwork false and no room, so isNetwork reads false and both
		/// isCalc overloads answer true without checking players.
		/// </summary>
		public NetworkInfo(bool isNetwork)
		{
			_isNetwork = false;
			roomInfo = null;
			gMaster = mResource.NetworkController.isMaster;
			throughList = new Dictionary<string, bool[]>();
		}
		
		public NetworkInfo(bool isNetwork, Room roominfo)
		{
			_isNetwork = isNetwork;
			roomInfo = roominfo;
			gMaster = mResource.NetworkController.isMaster;
			throughList = new Dictionary<string, bool[]>();
		}

		public void ThroughSet(string id, int length)
		{
			// Dictionary.Add throws if the ID is already registered. The array length must cover
			// every n later passed to isCalc, unset or isSend.
			throughList.Add(id, new bool[length]);
		}
		
		/// <summary>
		/// Offline, every player is computed here. Online, this client computes its own player, and
		/// the master also computes players the controller reports as local.
		/// </summary>
		public bool isCalc(string id)
		{
			if (!isNetwork) return true;
			if (id == mResource.Game.me.ID) return true;
			return mResource.NetworkController.isMaster && mResource.NetworkController.data.isLocal(id);
		}
		
		public bool isCalc(string id, int n, bool isAutomatic = false)
		{
			// During automatic play only callers that pass isAutomatic get a yes.
			if (mResource.Game.isAutomatic != AutomaticMode.None && !isAutomatic) return false;

			if (!isNetwork) return true;
			if (id == mResource.Game.me.ID) return true;
			// && binds tighter than ||, so a given-up entry counts even on a non-master.
			// throughList[id] is read only when the first part is false, and it throws for an ID
			// never passed to ThroughSet.
			return mResource.NetworkController.isMaster && mResource.NetworkController.data.isLocal(id) || throughList[id][n];
		}
		
		public void unset(string id, int n, string place)
		{
			// Writes the lost ID, the index, the current ping and the caller's place tag to the
			// log.
			Debug.Log("Lost:"+id+" "+n+" "+PhotonNetwork.GetPing()+" "+place);
			// Normal play marks the entry given up. Automatic play instead ends both sides'
			// processing of score entry n for that player's network slot, which id2netNum must
			// hold.
			if (mResource.Game.isAutomatic == AutomaticMode.None)
				throughList[id][n] = true;
			else {
				mResource.Game.networkChara[mResource.Game.id2netNum[id]].score.mdata[n].data.me.ProcessEnd = true;
				mResource.Game.networkChara[mResource.Game.id2netNum[id]].score.mdata[n].data.enemy.ProcessEnd = true;
			}
		}
		
		public bool isSend(string id, int n)
		{
			// Offline nothing is sent. Online, an entry is sent until unset marks it.
			if (!isNetwork) return false;
			
			return !throughList[id][n];
		}
		
	}

	public GameMode mode;
	public WrapperMode wapperMode;
	public GameLevel gameLevel;
	public bool isRestart;
	public string PlayID;
	public GameState state;
	/// <summary>
	/// The state the game was created or loaded in; it stays fixed while state moves on.
	/// </summary>
	public GameState initState;
	/// <summary>
	/// setQuest fills questList with the keys of quests completed by this game and questItemList
	/// with one reward entry per quest, such as "Gold_500", in the same order.
	/// </summary>
	public Queue<string> questList;
	public Queue<string> questItemList;
	public string questID;
	public List<string> questItem;
	public AutomaticMode isAutomatic;
	public string automaticID;
	public string autoPlayID;
	public bool isRec;
	public bool isFaceCam;
	/// <summary>
	/// isUpdate becomes true when the upload ends (or when the Practice score is sent to the
	/// ranking). isStartUpdate stays true while a save is under way and is cleared when it finishes
	/// or fails.
	/// </summary>
	public bool isUpload;
	public bool isUpdate;
	public bool isStartUpdate;
	public bool updating;
	public string itemRecord;
	public bool isFinished;
	public bool isGetBonus;
	public bool isShowedAd;
	/// <summary>
	/// saveToServer waits while isWaitUpdate is true and quitUpdate is false; quitUpdate drops the
	/// save.
	/// </summary>
	public bool isWaitUpdate;
	public bool quitUpdate;
	public bool isSession;
	public bool continued;
	public int continueCount;
	public float time;
	public string MediaID;
	public bool isUseSkill;
	/// <summary>
	/// One more than the larger team's member count; the solo constructor uses 1.
	/// </summary>
	public int maxCharaCount;
	/// <summary>
	/// The Num prefixes of the teammates' and rivals' UserInfo keys, saved comma-joined under
	/// "GameMyIDs" and "GameEnemyIDs".
	/// </summary>
	public string[] meIDs;
	public string[] enemyIDs;
	public CharaData me;
	public CharaData enemy;
	public CharaData[] mes;
	public CharaData[] enemies;
	/// <summary>
	/// Nine character slots for networked play; id2netNum maps a player ID to its slot, and
	/// NetworkInfo.unset relies on it.
	/// </summary>
	public CharaData[] networkChara;
	public Dictionary<string, int> id2netNum;
	public string item;
	public int prizmPiece;
	public MusicData fullScore;
	public List<int> whiteStone;
	public List<int> cureStone;
	public List<int> flickStone;
	public List<int> sflickStone;
	public CharaData.PlayBackData[] playData;
	/// <summary>
	/// The dictionary loadData read from storage. preSaveToServer rebuilds the rival from it.
	/// </summary>
	public Dictionary<string, object> restartQuery;
	public bool isReady;
	/// <summary>
	/// -1 means no ranking has been fetched; preSaveToServer requests the ranking only while
	/// rankingPoint is at most -1.
	/// </summary>
	public int rankingNum;
	public long rankingPoint;
	public MusicInfo music;
	public UserInfo user;
	public UserInfo[] userMes;
	public UserInfo[] userEnemies;
	public BattleInfo battle;
	public NetworkInfo network;
	
	public static string[] PlayPointLabel = new string[]{"None", "Miss", "Good", "Great", "Perfect", "Fantastic"};

	/// <summary>
	/// chkPlay returns the first index whose threshold is at least the score, so each value is an
	/// upper bound. For example, 0.6 gives Great (index 3), 0.9 gives Perfect, 0 gives Miss and -2
	/// gives None.
	/// </summary>
	public static float[] PlayPointThrethold = new float[]{ -1f, 0, 0.5f, 0.85f, 1.0f, 1.1f };

	/// <summary>
	/// Indexed by PlayPoint like the label table.
	/// </summary>
	public static Color[] PlayPointColor = new Color[]{Setting.ColorSet.Mono.e, Setting.ColorSet.Mono.e, Setting.ColorSet.Blue.c, Setting.ColorSet.Green.c, Setting.ColorSet.Yellow.b, Setting.ColorSet.Red.b};

	public static string[] GameLevelLabel = new string[]{"None", "SIMPLE", "NORMAL", "HARD", "EXTREME", "HELL"};

	public static Color[] GameLevelColor = new Color[]{Setting.ColorSet.Mono.b, Setting.ColorSet.Green.b, Setting.ColorSet.Blue.b, Setting.ColorSet.Yellow.b, Setting.ColorSet.Red.b, Setting.ColorSet.Red.a};

	/// <summary>
	/// Scores above 1.1 pass every threshold and fall through to Fantastic, as scores between 1.0
	/// and 1.1 do at index 5.
	/// </summary>
	public static PlayPoint chkPlay(float score)
	{
		for (int i = 0; i < PlayPointThrethold.Length; i++)
		{
			if (PlayPointThrethold[i] >= score) return (PlayPoint)i;
		}

		return PlayPoint.Fantastic;
	}

	/// <summary>
	/// Only scores above PlayPointThrethold[4] (1.0) can trigger an effect. Fever is tried first,
	/// so it wins when both would hit.
	/// </summary>
	public static FantasticEffect chkFantastic(float score, int fcombo, long fevertime, long fantastictime, int attNum, float scoreAdjust, GameLevel glevel)
	{
		if (score <= PlayPointThrethold[4]) return FantasticEffect.None;

		if (mResource.Time.tick > fevertime)
		{
			// Reaching exactly FantasticComboFever always gives Fever; at any other combo it
			// depends on the roll below.
			if ( fcombo == Setting.Game.FantasticComboFever )
			{
				return FantasticEffect.Fever;
			}else{
				// The roll over 0–10000 is compared with getFantasticFever × 10, so that value
				// acts as a per-mille chance: 5 gives about 50 in 10000, or 0.5%.
				if (mResource.Random.range(0, 10000) <= mParams.getFantasticFever(fcombo, glevel) * 10)
				{
					return FantasticEffect.Fever;
				}
			}
		}

		// The FullCharge chance scales the per-mille value by FantasticFullChargePerf, indexed by
		// attNum limited to 1–5 (so the table needs at least six entries), and by scoreAdjust.
		// Both this and Fever wait until the tick passes their own timestamps.
		if (mResource.Time.tick > fantastictime && mResource.Random.range(0, 10000) <= mParams.getFantasticCharge(fcombo, glevel) * Setting.Game.FantasticFullChargePerf[mUtil.range(attNum,1,5)] * scoreAdjust * 10)
		{
			return FantasticEffect.FullCharge;
		}

		return FantasticEffect.None;
	}

	#region clear

	/// <summary>
	/// Drops the quest results setQuest produced; clearData calls it before resetting the struct.
	/// </summary>
	public void clearQuestData()
	{
		questItem = null;
		questID = null;
		questList = null;
		questItemList = null;
	}

	#endregion

	/// <summary>
	/// The solo constructor: isSession is false, there are no team arrays, and maxCharaCount is 1.
	/// rankingNum and rankingPoint start at -1, meaning no ranking yet.
	/// </summary>
	public GameData (GameMode mode, WrapperMode wapperMode, string PlayID, GameState state, GameLevel level, bool isRec, bool isFaceCam, MusicInfo musicInfo, UserInfo vsInfo, BattleInfo battleInfo, NetworkInfo networkInfo, string MediaID = "", AutomaticMode isAutomatic = AutomaticMode.None, string automaticID = null, string autoPlayID = null)
	{
		this = new GameData();

		this.mode = mode;
		this.PlayID = PlayID;
		this.wapperMode = wapperMode;
		this.state = state;
		gameLevel = level;
		initState = this.state;
		this.isRec = isRec;
		this.isFaceCam = isFaceCam;
		music = musicInfo;
		user = vsInfo;
		battle = battleInfo;
		prizmPiece = 0;
		item = null;
		continued = false;
		continueCount = 0;
		network = networkInfo;
		isRestart = false;
		time = 0;
		isUpdate = false;
		isStartUpdate = false;
		me = null;
		enemy = null;
		// Created here so later code can add to it without a null check; loadData replaces it with
		// the stored dictionary.
		restartQuery = new Dictionary<string, object>(32);
		isFinished = false;
		isUpload = false;
		itemRecord = string.Empty;
		isSession = false;
		this.MediaID = MediaID;
		updating = false;
		this.automaticID = automaticID;
		this.autoPlayID = autoPlayID;
		maxCharaCount = 1;
		networkChara = new CharaData[9];
		isWaitUpdate = false;
		quitUpdate = false;
		whiteStone = new List<int>();
		cureStone = new List<int>();
		flickStone = new List<int>();
		sflickStone = new List<int>();
		id2netNum = new Dictionary<string, int>();
		questID = null;
		questItem = null;
		questList = null;
		questItemList = null;
		isReady = false;
		rankingNum = -1;
		rankingPoint = -1;
		this.isAutomatic = isAutomatic;


	}

	/// <summary>
	/// The team constructor. vsMeInfo and vsEnemyInfo must not be null, because their lengths are
	/// read, and each member's Num becomes its entry in meIDs or enemyIDs.
	/// </summary>
	public GameData (GameMode mode, WrapperMode wapperMode, string PlayID, GameState state, GameLevel level, bool isRec, bool isFaceCam, MusicInfo musicInfo, UserInfo vsInfo, UserInfo[] vsMeInfo, UserInfo[] vsEnemyInfo, BattleInfo battleInfo, NetworkInfo networkInfo, string MediaID = "", AutomaticMode isAutomatic = AutomaticMode.None, string automaticID = null, string autoPlayID = null)
	{
		this = new GameData();

		this.mode = mode;
		this.PlayID = PlayID;
		this.wapperMode = wapperMode;
		this.state = state;
		gameLevel = level;
		initState = this.state;
		this.isRec = isRec;
		this.isFaceCam = isFaceCam;
		music = musicInfo;
		user = vsInfo;
		userMes = vsMeInfo;
		prizmPiece = 0;
		userEnemies = vsEnemyInfo;
		battle = battleInfo;
		item = null;
		continued = false;
		continueCount = 0;
		network = networkInfo;
		updating = false;
		this.automaticID = automaticID;
		isRestart = false;
		time = 0;
		isUpdate = false;
		isStartUpdate = false;
		me = null;
		enemy = null;
		restartQuery = new Dictionary<string, object>(32);
		isFinished = false;
		isUpload = false;
		itemRecord = string.Empty;
		isSession = true;
		meIDs = new string[vsMeInfo.Length];
		isGetBonus = false;
		this.MediaID = MediaID;
		for (int i = 0; i < vsMeInfo.Length; i++)
		{
			meIDs[i] = vsMeInfo[i].Num;
		}

		enemyIDs = new string[ vsEnemyInfo.Length ];
		this.autoPlayID = autoPlayID;
		for (int i = 0; i < vsEnemyInfo.Length; i++)
		{
			enemyIDs[i] = vsEnemyInfo[i].Num;
		}

		// Adding 1 to both sides leaves the comparison unchanged. For example, 2 teammates and 3
		// rivals give maxCharaCount 4.
		if (meIDs.Length + 1 < enemyIDs.Length + 1) {
			maxCharaCount = enemyIDs.Length + 1;
		} else {
			maxCharaCount = meIDs.Length + 1;
		}

		networkChara = new CharaData[9];

		whiteStone = new List<int>();
		cureStone = new List<int>();
		flickStone = new List<int>();
		sflickStone = new List<int>();

		id2netNum = new Dictionary<string, int>();

		questID = null;
		questItem = null;
		questList = null;
		questItemList = null;

		isReady = false;
		rankingNum = -1;
		rankingPoint = -1;
		isWaitUpdate = false;
		quitUpdate = false;

		this.isAutomatic = isAutomatic;
	}

	/// <summary>
	/// A game counts as present only with a non-empty PlayID; a default struct, or one after
	/// clearData, has none.
	/// </summary>
	public bool isSet()
	{
		return PlayID != null && PlayID.Length > 0;
	}

	/// <summary>
	/// The rating the fixed result earns (mParams.getRatingValue), for a player's own VS battle (VS, Colosseum,
	/// tower), not a watched one: a win the change from the player's rating to the rival's, a loss minus the change
	/// from the rival's to the player's, a draw none; nowRating is the rating after it, floored as the save floors it.
	/// </summary>
	public void setRating()
	{
		if (mode != GameMode.VS || isAutomatic != AutomaticMode.None) return;
		battle.earnRating = battle.result == GameResult.WIN ? mParams.getRatingValue(battle.prevRating, battle.rating) : battle.result == GameResult.LOSE ? -mParams.getRatingValue(battle.rating, battle.prevRating) : 0;
		battle.nowRating = mUtil.range(battle.prevRating + battle.earnRating, 0, 9999);
	}

	/// <summary>
	/// Merges another game's state into this one. Values marked "not given" keep the current ones:
	/// a None mode or level, a null PlayID, unset music, user or battle, null characters and empty
	/// ID arrays. State, time, flags, item, rankings and the automatic fields are copied
	/// unconditionally. network, the team UserInfo arrays, the quest fields, playData and
	/// restartQuery are not touched.
	/// </summary>
	public void update(GameData data)
	{
		// A source without a PlayID is ignored as a whole.
		if (!data.isSet()) return;

		state = data.state;

		if (data.mode != GameMode.None) mode = data.mode;
		if (data.PlayID != null)	PlayID = data.PlayID;
		if (data.gameLevel != GameLevel.None) gameLevel = data.gameLevel;

		if (data.music.isSet()) music = data.music;
		if (data.user.isSet()) user = data.user;
		if (data.battle.isSet()) battle = data.battle;

		time = data.time;

		isUpdate = data.isUpdate;
		isStartUpdate = data.isStartUpdate;
		isSession = data.isSession;
		isGetBonus = data.isGetBonus;

		itemRecord = data.itemRecord;
		continued = data.continued;
		rankingNum = data.rankingNum;
		rankingPoint = data.rankingPoint;
		continueCount = data.continueCount;
		maxCharaCount = data.maxCharaCount;
		item = data.item;
		prizmPiece = data.prizmPiece;
        wapperMode = data.wapperMode;

		if (data.me != null) me = data.me;
		if (data.enemy != null) enemy = data.enemy;

		if (data.meIDs != null && data.meIDs.Length > 0) meIDs = data.meIDs;
		if (data.enemyIDs != null && data.enemyIDs.Length > 0) enemyIDs = data.enemyIDs;

		MediaID = data.MediaID;
		isAutomatic = data.isAutomatic;
		automaticID = data.automaticID;
		autoPlayID = data.autoPlayID;

	}

	/// <summary>
	/// Builds a fresh dictionary in this order: game keys, song, main user, team users, battle,
	/// then me and enemy. Each part uses Add, so two parts must never write the same key; the Num
	/// prefixes keep the team users apart.
	/// </summary>
	public Dictionary<string, object> getQuery()
	{
		Dictionary<string, object> query = new Dictionary<string, object>(32);
		
		query.Add("GameMode", (long)mode);
		query.Add("GameWrapperMode", (long)wapperMode);
		query.Add("GameState", (long)state);
		query.Add("GameIsSession", (long)(isSession ? 1 : 0));
		query.Add("GameLevel", (long)gameLevel);

		query.Add("GameRankingNum", (long)rankingNum);
		query.Add("GameRankingPoint", rankingPoint);

		query.Add("GameTime", (double)time);

		query.Add("GameIsGetBonus", (long)(isGetBonus ? 1 : 0));

		query.Add("GameItemRec", itemRecord);

		query.Add("GameUpdate", (long)(isUpdate ? 1 : 0));
		query.Add("GameIsStartUpdate", (long)(isStartUpdate ? 1 : 0));
		query.Add("GameContinue", (long)(continued ? 1 : 0));

		query.Add("GameMedia", MediaID);

		query.Add("GameContinueCount", (long)continueCount);
		query.Add("GameMaxCharaCount", (long)maxCharaCount);
		// The playback data goes in as one string, and setInitQuery turns it back with
		// CharaData.setPlayBackSaveString.
		query.Add("GamePlayBack", CharaData.getPlayBackSaveString(playData, false));
		query.Add("GamePrizmPiece", (long)prizmPiece);

		query.Add("GameIsAutomatic", (long)isAutomatic);
		query.Add("GameAutomatic", automaticID);
		query.Add("GameAutomaticPlayer", autoPlayID);

		// The IDs are joined with commas and later split on commas, so a Num must not itself
		// contain a comma.
		if (meIDs != null && meIDs.Length > 0) query.Add("GameMyIDs", string.Join(",", meIDs));
		if (enemyIDs != null && enemyIDs.Length > 0) query.Add("GameEnemyIDs", string.Join(",", enemyIDs));

		// item and PlayID are written only when not null; setInitQuery sets item to null when its
		// key is missing.
		if (item != null) query.Add("GameItem", item);
		if (PlayID != null) query.Add("GamePlayID", PlayID);

		if (music.isSet()) query = music.getQuery(query);
		if (user.isSet()) query = user.getQuery(query);

		if (userMes != null && userMes.Length > 0){
			for (int i = 0; i < userMes.Length; i ++){
				// Each member adds to the same dictionary, so the returned reference is not
				// needed.
				userMes[i].getQuery(query);
			}
		}

		if (userEnemies != null && userEnemies.Length > 0){
			for (int i = 0; i < userEnemies.Length; i ++){
				userEnemies[i].getQuery(query);
			}
		}

		if (battle.isSet()) query = battle.getQuery(query);

		if (me != null) query = me.getQuery(query);
		if (enemy != null) query = enemy.getQuery(query);

		return query;
	}

	/// <summary>
	/// The reverse of getQuery. Any key may be missing, and a missing key keeps the current field.
	/// meIDs and enemyIDs are read before the team arrays are rebuilt from them.
	/// </summary>
	public void setInitQuery(Dictionary<string, object> query)
	{
		if (query.ContainsKey("GameTime")) time = (float)(double)query["GameTime"];
		if (query.ContainsKey("GameMode")) mode = (GameMode)(int)(long)query["GameMode"];
        if (query.ContainsKey("GameWrapperMode")) wapperMode = (WrapperMode)(int)(long)query["GameWrapperMode"];
		if (query.ContainsKey("GameState")) state = (GameState)(int)(long)query["GameState"];
		// The same stored state also becomes initState, so a loaded game starts from the state it
		// was saved in.
		if (query.ContainsKey("GameState")) initState = (GameState)(int)(long)query["GameState"];
		if (query.ContainsKey("GameIsSession")) isSession = (long)query["GameIsSession"] > 0;
		if (query.ContainsKey("GameLevel")) gameLevel = (GameLevel)(int)(long)query["GameLevel"];

		if (query.ContainsKey("GameIsGetBonus")) isGetBonus = (long)query["GameIsGetBonus"] > 0;

		if (query.ContainsKey("GameMedia")) MediaID = (string)query["GameMedia"];
		if (query.ContainsKey("GamePlayID")) PlayID = (string)query["GamePlayID"];

		if (query.ContainsKey("GameItemRec")) itemRecord = (string)query["GameItemRec"];

		if (query.ContainsKey("GameUpdate")) isUpdate = (long)query["GameUpdate"] > 0;
		if (query.ContainsKey("GameIsStartUpdate")) isStartUpdate = (long)query["GameIsStartUpdate"] > 0;
		if (query.ContainsKey("GameContinue")) continued =(long)query["GameContinue"] > 0;

		if (query.ContainsKey("GameContinueCount")) continueCount = (int)(long)query["GameContinueCount"];
		if (query.ContainsKey("GameMaxCharaCount")) maxCharaCount = (int)(long)query["GameMaxCharaCount"];
		if (query.ContainsKey("GameRankingNum")) rankingNum = (int)(long)query["GameRankingNum"];
		if (query.ContainsKey("GameRankingPoint")) rankingPoint = (long)query["GameRankingPoint"];
		if (query.ContainsKey("GamePlayBack")) playData = CharaData.setPlayBackSaveString((string)query["GamePlayBack"]);

		if (query.ContainsKey("GameMyIDs")) meIDs = ((string)query["GameMyIDs"]).Split(',');
		if (query.ContainsKey("GameEnemyIDs")) enemyIDs = ((string)query["GameEnemyIDs"]).Split(',');

		// A missing key clears item rather than keeping it, so a drop saved as absent stays
		// absent.
		if (query.ContainsKey("GameItem")) item = (string)query["GameItem"];
		else item = null;

		if (query.ContainsKey("GamePrizmPiece")) prizmPiece = (int)(long)query["GamePrizmPiece"];

		if (query.ContainsKey("GameIsAutomatic")) isAutomatic = (AutomaticMode)(int)(long)query["GameIsAutomatic"];
		if (query.ContainsKey("GameAutomatic")) automaticID = (string)query["GameAutomatic"];
		if (query.ContainsKey("GameAutomaticPlayer")) autoPlayID = (string)query["GameAutomaticPlayer"];

		// These calls run even with no matching keys, and they mark music, user and battle as set,
		// which update() and getQuery rely on.
		music.setQuery(query);
		user.setQuery(query);

		if (meIDs != null && meIDs.Length > 0)
		{
			// A new array of default entries, each then filled from the keys prefixed with its
			// Num.
			userMes = new UserInfo[meIDs.Length];

			for (int i = 0; i < meIDs.Length; i ++){
				userMes[i].setQuery(query, meIDs[i]);
			}
		}

		if (enemyIDs != null && enemyIDs.Length > 0) {
			userEnemies = new UserInfo[ enemyIDs.Length ];
			
			for (int i = 0; i < enemyIDs.Length; i ++){
				userEnemies[i].setQuery(query, enemyIDs[i]);
			}
		}

		battle.setQuery(query);
	}

	/// <summary>
	/// me must already exist because it is used without a check. enemy is read only in modes that
	/// have a rival, and mes and enemies need at least as many slots as meIDs and enemyIDs.
	/// </summary>
	public void setCharaQuery(Dictionary<string, object> query)
	{

		// A null or empty dictionary leaves every character unchanged.
		if (query == null || query.Count <= 0) return;

		me.setQuery(query);

		if (mode != GameMode.Practice && mode != GameMode.Adjust && mode != GameMode.PracticeTutorial) enemy.setQuery(query);

		if (meIDs != null && meIDs.Length > 0){
			for (int i = 0; i < meIDs.Length; i ++){
				if (mes[i] != null) mes[i].setQuery(query);
			}
		}

		if (enemyIDs != null && enemyIDs.Length > 0) {
			for (int i = 0; i < enemyIDs.Length; i ++){
				if (enemies[i] != null) enemies[i].setQuery(query);
			}
		}
	}

	public void clearData()
	{
		// Both stored fields are keyed by the SHA-256 of their names, the same keys saveData and
		// loadData use.
		ZDatabase.instance.RemoveField(mUtil.sha256("GameData"));
		ZDatabase.instance.RemoveField(mUtil.sha256("PlayLogData"));
		clearQuestData();
		// Resetting to the default struct empties PlayID, so isSet() is false afterwards.
		this = new GameData();
	}

	public void Dispose()
	{
	}

	public void saveData()
	{

		// The whole game, including characters and team users, is serialized through getQuery,
		// turned into one string by mUtil.getQuery and written encrypted.
		Dictionary<string, object> data = getQuery();

		if (data != null && data.Count > 0) {
			ZDatabase.instance.WriteEnc( mUtil.sha256("GameData"), mUtil.getQuery(data) );
		}
	}

	/// <summary>
	/// Returns a default game, with isSet() false, unless an encrypted "GameData" string exists. In
	/// that case the string is parsed into restartQuery and applied through setInitQuery, and
	/// restartQuery is kept for later rebuilding.
	/// </summary>
	public static GameData loadData()
	{
		GameData gameData = new GameData ();


		gameData.restartQuery = new Dictionary<string, object> (32);

		if (ZDatabase.instance.ReadEncString (mUtil.sha256 ("GameData")) != null && ZDatabase.instance.ReadEncString (mUtil.sha256 ("GameData")).Length > 0) {
			gameData.restartQuery = mUtil.setQuery(ZDatabase.instance.ReadEncString (mUtil.sha256 ("GameData")), gameData.restartQuery);
			
			gameData.setInitQuery (gameData.restartQuery);
		}

		return gameData;
	}

	public static IEnumerator preSaveToServer()
	{
		// The tower and the game are reloaded from storage only when the copies in mResource are
		// not set.
		if (!mResource.Tower.isSet ()) {
			mResource.Tower = TowerData.loadData();
		}
		
		if (!mResource.Game.isSet ()) {
			mResource.Game = loadData();
		}
		// A result sent again from its saved record (the result page reopened by the next start, whose save runs before the
		// page reads the rival): the rival is rebuilt from that record, for the page and for the record the save stores again.
		if (mResource.Game.enemy == null && mResource.Game.restartQuery.ContainsKey(mResource.Game.user.ID + "_BaseID")) mResource.Game.enemy = new CharaData(mResource.Game.user.ID, mResource.Game.restartQuery);
		// Marks the save as under way; afterSaveToServer or a failure in saveToServer clears it.
		mResource.Game.isStartUpdate = true;
		
		// Waits one frame before the ranking exchange starts.
		yield return null;
		if (mResource.Game.isSet ()) {
			// Every game is ready at once except the player's own Practice game, which stays
			// unready here so that saveToServer waits, up to its timeout, for the ranking
			// callbacks.
			mResource.Game.isReady = true;
			if ( mResource.Game.mode == GameData.GameMode.Practice && mResource.Game.isAutomatic == GameData.AutomaticMode.None ) {
				mResource.Game.isReady = false;
				
				if (Kayac.Lobi.SDK.LobiCoreBridge.IsReady ()) {
					// The first pass sends this song's playPoint to the ranking and sets isUpdate.
					// A later pass only fetches the player's own ranking entry, and only while
					// rankingPoint is still -1 or lower.
					if (!mResource.Game.isUpdate) {
						Kayac.Lobi.SDK.LobiRankingAPIBridge.SendRanking (mResource.Instance.name, "LobiCallBack", mResource.Game.music.ID, (long)mResource.Game.battle.playPoint);
						mResource.Game.isUpdate = true;
					} else {
						if (mResource.Game.rankingPoint <= -1) {
							Kayac.Lobi.SDK.LobiRankingAPIBridge.GetRanking (mResource.Instance.name, "RankingCallBack", mResource.Game.music.ID, mResource.Mode.setting.SortModeLobi, Kayac.Lobi.SDK.LobiRankingAPIBridge.RankingCursorOrigin.Self, 1, 1);
						}
					}
				} else {
					// With the ranking SDK not ready, it signs up under the user's name instead,
					// with UserCheckCallback as the callback.
					Kayac.Lobi.SDK.LobiCoreAPIBridge.SignupWithBaseName (mResource.Instance.name, "UserCheckCallback", mResource.User.name);
				}
			}
		}
		
		// The next step of the save, saveToServer, is handed over through
		// mResource.Thread.nonClearLoad.
		mResource.Thread.nonClearLoad = saveToServer();
	}

	/// <summary>
	/// The server half of the save that preSaveToServer starts: waits, at most NetworkTimeout
	/// seconds, for the ranking exchange to make the game ready, counts this game's colosseum quests
	/// (setQuest), moves a tower run on (setTower), grants the battle's drop, adds the battle's experience, writes a VS battle's
	/// record on the song's user list and the user record back. Success goes on to
	/// afterSaveToServer; a failure rolls the user back and ends the upload with isUpdate unset, which
	/// the result page reports.
	/// </summary>
	public static IEnumerator saveToServer()
	{
		// A deadline of now plus NetworkTimeout; the loop ends on isReady or at the deadline, so a
		// callback that never arrives delays the save by at most that long.
		float time = mResource.Time.time + Setting.www.NetworkTimeout;
		while (!mResource.Game.isReady && time > mResource.Time.time) {
			yield return null;
		}
		// A tower battle not won waits for the end page: a declined continue (isWaitUpdate unset) is saved, a continue (quitUpdate) is not.
		while (mResource.Game.isWaitUpdate && !mResource.Game.quitUpdate) yield return null;
		// A dropped save clears isStartUpdate and ends without saving anything or calling
		// afterSaveToServer.
		if (mResource.Game.quitUpdate) { mResource.Game.isStartUpdate = false; yield break; }
		try {
			// A battle's rewards are saved once: the battle's entry on the user's battle log (GameLoadModule's SetBattleLog)
			// is marked when they are, and a result sent again saves only the user record.
			KiiWrapperObject battleLog = Setting.Bucket.GetBattleLog(mResource.Game.PlayID, mResource.User.data);
			// saved is true only when the battle log entry exists and already holds "Update"; then
			// only the user record below is written.
			bool saved = battleLog != null && battleLog.Has("Update");
			if (mResource.Game.isSet() && !saved) {
				// setQuest can itself grant gold, Prizm or an item through getDrop before the
				// battle's own drop and experience are added.
				setQuest();
				setTutorialMode();
				if (mResource.Game.wapperMode == WrapperMode.BattleTower && mResource.Tower.isSet()) setTower();
				// The battle's drop, as the result announced it (GameLoadModule.getDrop): the item to its box, the Prizm pieces to the user's.
				getDrop(mResource.Game.item);
				mResource.User.prizm_piece = mUtil.range(mResource.User.prizm_piece + mResource.Game.prizmPiece, 0, mResource.User.maxPrizmPiece);
				// The experience the result's rank window counts up: maxExp, or on a loss the low
				// value scaled by LoseExpAdjust, up to the user's cap.
				mResource.User.exp += mUtil.range(mResource.Game.battle.result != GameResult.LOSE ? mResource.Game.battle.maxExp : (int)(mParams.getLowExp(mResource.Game.me.exp, mResource.Game.me.partyPoint, mResource.Game.battle.maxExp) * Setting.Game.LoseExpAdjust), 0, mResource.User.maxExp - mResource.User.exp);
				// The gold the result's rank window counts up on a win (maxMoney, up to the user's cap), with a won bet's payout,
				// twice the stake GameLoadModule took from the user's gold (the bet window's count).
				if (mResource.Game.battle.result == GameResult.WIN) mResource.User.gold = (int)mUtil.range(mResource.User.gold + mResource.Game.battle.maxMoney + mResource.Game.battle.betGold * 2, 0, mResource.User.maxGold);
				// A VS battle's record on the song's user list (the event's, for an event battle), which the result's ranking
				// and the rival lists read: CloneMetaData adds the rating earned and keeps the best score.
				if (mResource.Game.mode == GameMode.VS) {
					// The bucket name is ratingID, or the song ID when ratingID is empty, followed
					// by the UserList suffix.
					KiiWrapperBucket list = KiiWrapper.Bucket((string.IsNullOrEmpty(mResource.Game.battle.ratingID) ? mResource.Game.music.ID : mResource.Game.battle.ratingID) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.Save);
					// Looks for the player's own entry by user ID; a new object is created when
					// there is none.
					KiiWrapperResult mine = list.Query(new KiiQuery(KiiClause.Equals("ID", mResource.User.ID)));
					mResource.User.CloneMetaData(mine.Count > 0 ? mine[0] : list.NewKiiObject(), mResource.Game.battle.earnRating, mResource.Game.battle.ratingID, (long)mResource.Game.battle.score).Save(KiiWrapper.SaveLevel.SaveAndKeep);
				}
				// A Colosseum battle's log, which Play View lists (PlayViewPlaySelectMD.setInit) and a watcher replays from the
				// entry's URI (mLocalNetworkManager.init): its song and players, and the log the battle kept as "PlayLogData".
				if (mResource.Game.wapperMode == WrapperMode.Collosseum && mResource.Game.isAutomatic == AutomaticMode.None) {
					KiiWrapperObject log = KiiWrapper.Bucket(Setting.Bucket.App.PlayLogList, KiiWrapper.SaveLevel.Save).NewKiiObject();
					log["PlayerData"] = 0;
					log["Music"] = mResource.Game.music.ID;
					log["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
					log["MediaID"] = mResource.Game.MediaID;
					log["Version"] = mResource.Instance.scene.AppVersion;
					// Covers me and enemy, then every teammate and rival, replacing null arrays
					// with empty ones and skipping null characters. Each player writes keys
					// prefixed with its ID.
					foreach (CharaData chara in new CharaData[] { mResource.Game.me, mResource.Game.enemy }.Concat(mResource.Game.mes ?? new CharaData[0]).Concat(mResource.Game.enemies ?? new CharaData[0])) {
						if (chara == null) continue;
						log[chara.ID + "_Team"] = chara.teamNum;
						log[chara.ID + "_Chara"] = chara.data.GetString("Equipment");
						log[chara.ID + "_Name"] = chara.data.GetString("Name");
						log[chara.ID + "_UnitName"] = chara.data.GetString("EquipmentName");
						log[chara.ID + "_URI"] = chara.Uri;
						log[chara.ID + "_Level"] = (int)mResource.Game.gameLevel;
					}
					// The log text kept by the local network controller, which afterSaveToServer
					// clears once the save has finished.
					log["PlayLogData"] = mResource.LocalNetworkController.logText();
					log.Save(KiiWrapper.SaveLevel.Save);
				}
			}
			// The user record is written even when the rewards were already saved, so a resent
			// result still stores the user.
			mResource.User.Update(KiiWrapper.SaveLevel.Save);
			// The mark is written only after the user record is saved, so a failure before this
			// point leaves the entry unmarked.
			if (battleLog != null && !saved) {
				battleLog["Update"] = 1;
				battleLog.Save(KiiWrapper.SaveLevel.SaveAndKeep);
			}
		} catch (Exception e) {
			// Only the exception message is logged.
			Debug.Log(e.Message);
			mResource.User.Reburt();
			mResource.Game.isStartUpdate = false;
			yield break;
		}
		// Success hands over to afterSaveToServer through the same nonClearLoad slot.
		mResource.Thread.nonClearLoad = afterSaveToServer();
	}

	/// <summary>
	/// Saves the game and the tower locally, clears the local network log, waits a frame, and only
	/// then sets isUpdate and clears isStartUpdate.
	/// </summary>
	public static IEnumerator afterSaveToServer()
	{
		Debug.Log("SaveData");
        if (mResource.Game.isSet())
        {
            // saveData runs before isUpdate is set below, so the stored "GameUpdate" value is the
            // one this step started with.
            mResource.Game.saveData();
        }
        if (mResource.Tower.isSet())
        {
            mResource.Tower.saveData();
        }
        if (mResource.LocalNetworkController != null)
        {
            mResource.LocalNetworkController.clearData();
        }
		yield return null;
		mResource.Game.isUpdate = true;
		mResource.Game.isStartUpdate = false;
	}

	/// <summary>
	/// A tower floor's result: a win moves the run to the next floor and records the floor in MaxTowerNum (a new
	/// record lets the clear page offer the next tower); the last floor's win clears the tower with its bonus gold.
	/// Any other result ends the run.
	/// </summary>
	private static void setTower()
	{
		FixedSetting.BattleTower.BattleTowerData tower = Setting.BattleTower.Data[mResource.Tower.ID].battleTower;
		if (mResource.Game.battle.result != GameResult.WIN) {
			// Every result other than WIN, a DRAW included, ends the run without moving the floor.
			mResource.Tower.isFinish = true;
			return;
		}
		mResource.Tower.isContinue = false;
		// For example, startFloor 10, nowStageNum 3 and MaxTowerNum 12 give 13 > 12, so
		// isNextStage is true and MaxTowerNum becomes 13.
		mResource.Tower.isNextStage = tower.startFloor + mResource.Tower.nowStageNum > mResource.User.MaxTowerNum;
		mResource.User.MaxTowerNum = Math.Max(mResource.User.MaxTowerNum, tower.startFloor + mResource.Tower.nowStageNum);
		mResource.Tower.stageNum = mResource.Tower.nextStageNum;
		// The run is cleared once the next stage number reaches the tower's floor count.
		if (mResource.Tower.nextStageNum >= tower.floorCount) {
			mResource.Tower.isClear = true;
			mResource.User.gold = mUtil.range(mResource.User.gold + tower.bonusGold, 0, mResource.User.maxGold);
		}
	}

	/// <summary>
	/// Moves the tutorial step on after a game: a tutorial game moves FreePlay to Play, and a VS
	/// game played at Play moves it to Ver100. Every other combination leaves the step unchanged.
	/// </summary>
	private static void setTutorialMode()
	{
		if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial) {
			if (mResource.User.tutorialMode == TutorialController.Mode.FreePlay) {
				mResource.User.tutorialMode = TutorialController.Mode.Play;
			}
		} else if (mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Play) {
			mResource.User.tutorialMode = TutorialController.Mode.Ver100;
		}
	}

	/// <summary>
	/// Grants one item by its type and returns the item ID, or null for an empty ID. A
	/// type-specific list that is already full sends the item to the unacquired list instead.
	/// </summary>
	public static string getDrop(string item)
	{
		if (string.IsNullOrEmpty(item)) return null;

		FixedSetting.Item data = Setting.Item.Data[item];
		KiiWrapperResult res;
		KiiQuery query;

		if (data.item.type == mParams.ItemType.Prizm) {
			// For a Prizm item, dataID holds the amount. Free Prizm is limited by itself first,
			// and any excess of free plus paid Prizm over the maximum then goes to redPrizm. For
			// example, with a maximum of 100, free 60, paid 30 and a gain of 20: free becomes 80,
			// the total is 110, and redPrizm(10) is called.
			mResource.User.prizm_free = mUtil.range(mResource.User.prizm_free + int.Parse(data.item.dataID), 0, mResource.User.maxPrizm);
			if (mResource.User.prizm_free + mResource.User.prizm_charge > mResource.User.maxPrizm) {
				mResource.User.redPrizm(mResource.User.prizm_free + mResource.User.prizm_charge - mResource.User.maxPrizm);
			}
		} else if (data.item.type == mParams.ItemType.PrizmPiece) {
			mResource.User.prizm_piece = mUtil.range(mResource.User.prizm_piece + int.Parse(data.item.dataID), 0, mResource.User.maxPrizmPiece);
		} else if (data.item.type == mParams.ItemType.Tuner) {
			KiiWrapperBucket tunerBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			res = tunerBucket.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
			// When the tuner list is full, the item goes to the unacquired list. If that list is
			// also full, its oldest entry (sorted by Time, ascending) is deleted first.
			if (res.Count >= mResource.User.maxItem) {
				KiiWrapperBucket unacquired = KiiWrapperUser.Bucket(Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);
				query = new KiiQuery();
				query.SortByAsc("Time");
				res = unacquired.Query(query, "MyList", ModeData.SortMode.None);
				if (res.Count >= mResource.User.maxUnacquired) res[0].Delete(string.Empty);

				KiiWrapperObject newObj = unacquired.NewKiiObject();
				// The unacquired entry stores the item ID, not the tuner's dataID, with the item's
				// rarity as its rank.
				newObj["ID"] = item;
				newObj["Name"] = data.text.name;
				newObj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Type"] = (int)data.item.type;
				newObj["Rank"] = (int)data.item.rarity;
				newObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
				KiiCacheSystem.AddItem(Setting.Bucket.User.UnacquiredList + "MyList", newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
				mResource.User.unacquiredItem = mUtil.range(mResource.User.unacquiredItem + 1, 0, mResource.User.maxUnacquired);
			} else {
				// A free slot adds the tuner itself, described from its Setting.Tuner record, and
				// puts it in the cached MyList.
				KiiWrapperObject newObj = tunerBucket.NewKiiObject();
				newObj["ID"] = data.item.dataID;
				newObj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				FixedSetting.Tuner tuner = Setting.Tuner.Data[newObj.GetString("ID")];
				newObj["Name"] = tuner.text.name;
				newObj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Type"] = (int)tuner.tuner.type;
				newObj["Attribution"] = (int)tuner.tuner.attribution;
				newObj["Rank"] = (int)tuner.tuner.rank;
				newObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
				KiiCacheSystem.AddItem(Setting.Bucket.User.TunerList + "MyList", newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
			}
		}

		// The conditions test different types, so at most one branch below runs for an item.
		if (data.item.type == mParams.ItemType.ScoutMap || data.item.type == mParams.ItemType.ScoutTicket) {
			KiiWrapperBucket mapBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			res = mapBucket.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
			if (res.Count >= mResource.User.maxItem) {
				KiiWrapperBucket unacquired = KiiWrapperUser.Bucket(Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);
				query = new KiiQuery();
				query.SortByAsc("Time");
				res = unacquired.Query(query, "MyList", ModeData.SortMode.None);
				if (res.Count >= mResource.User.maxUnacquired) res[0].Delete(string.Empty);

				KiiWrapperObject newObj = unacquired.NewKiiObject();
				newObj["ID"] = item;
				newObj["Name"] = data.text.name;
				newObj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Type"] = (int)data.item.type;
				newObj["Rank"] = (int)data.item.rarity;
				newObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
				KiiCacheSystem.AddItem(Setting.Bucket.User.UnacquiredList + "MyList", newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
				mResource.User.unacquiredItem = mUtil.range(mResource.User.unacquiredItem + 1, 0, mResource.User.maxUnacquired);
			} else {
				// found is the last owned entry with the same dataID.
				KiiWrapperObject found = null;
				foreach (KiiWrapperObject owned in res) {
					if (owned.GetString("ID") == data.item.dataID) found = owned;
				}

				// A new map or ticket entry starts with Num 1.
				if (found == null) {
					KiiWrapperObject newObj = mapBucket.NewKiiObject();
					newObj["ID"] = data.item.dataID;
					newObj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
					FixedSetting.Map map = Setting.Map.Data[newObj.GetString("ID")];
					newObj["Name"] = map.text.name;
					newObj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
					newObj["Type"] = (int)data.item.type;
					newObj["Rank"] = (int)map.map.rank;
					newObj["Num"] = 1;
					newObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
					KiiCacheSystem.AddItem(Setting.Bucket.User.ScoutMapList + "MyList", newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
				} else if (data.item.type == mParams.ItemType.ScoutTicket) {
					if (!found.Has("Num")) found["Num"] = 1;
					else found["Num"] = found.GetInt("Num") + 1;
					found.Save(KiiWrapper.SaveLevel.SaveAndKeep);
				}
			}
		}

		if (data.item.type == mParams.ItemType.Skill) {
			KiiWrapperBucket abilityBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			res = abilityBucket.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
			// Skills have their own limit, maxAbility, but overflow to the same unacquired list.
			if (res.Count >= mResource.User.maxAbility) {
				KiiWrapperBucket unacquired = KiiWrapperUser.Bucket(Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);
				query = new KiiQuery();
				query.SortByAsc("Time");
				res = unacquired.Query(query, "MyList", ModeData.SortMode.None);
				if (res.Count >= mResource.User.maxUnacquired) res[0].Delete(string.Empty);

				KiiWrapperObject newObj = unacquired.NewKiiObject();
				newObj["ID"] = item;
				newObj["Name"] = data.text.name;
				newObj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Type"] = (int)data.item.type;
				newObj["Rank"] = (int)data.item.rarity;
				newObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
				KiiCacheSystem.AddItem(Setting.Bucket.User.UnacquiredList + "MyList", newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
				mResource.User.unacquiredItem = mUtil.range(mResource.User.unacquiredItem + 1, 0, mResource.User.maxUnacquired);
			} else {
				KiiWrapperObject newObj = abilityBucket.NewKiiObject();
				newObj["ID"] = data.item.dataID;
				newObj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				FixedSetting.Ability ability = Setting.Ability.Data[newObj.GetString("ID")];
				newObj["Name"] = ability.text.name;
				newObj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Type"] = (int)ability.ability.type;
				newObj["Attribution"] = (int)ability.ability.attribution;
				newObj["Rank"] = (int)ability.ability.rank;
				newObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
				KiiCacheSystem.AddItem(Setting.Bucket.User.AbilityList + "MyList", newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
			}
		}

		if (data.item.type == mParams.ItemType.Music) {
			KiiWrapperBucket musicBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			res = musicBucket.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
			// Music uses the maxMusic limit; a song already owned is not added again.
			if (res.Count >= mResource.User.maxMusic) {
				KiiWrapperBucket unacquired = KiiWrapperUser.Bucket(Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);
				query = new KiiQuery();
				query.SortByAsc("Time");
				res = unacquired.Query(query, "MyList", ModeData.SortMode.None);
				if (res.Count >= mResource.User.maxUnacquired) res[0].Delete(string.Empty);

				KiiWrapperObject newObj = unacquired.NewKiiObject();
				newObj["ID"] = item;
				newObj["Name"] = data.text.name;
				newObj["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				newObj["Type"] = (int)data.item.type;
				newObj["Rank"] = (int)data.item.rarity;
				newObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
				KiiCacheSystem.AddItem(Setting.Bucket.User.UnacquiredList + "MyList", newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
				mResource.User.unacquiredItem = mUtil.range(mResource.User.unacquiredItem + 1, 0, mResource.User.maxUnacquired);
			} else {
				bool isOwned = false;
				foreach (KiiWrapperObject owned in res) {
					if (owned.GetString("ID") == data.item.dataID) {
						isOwned = true;
						break;
					}
				}

				if (!isOwned) {
					KiiWrapperObject newObj = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.Save).NewKiiObject();
					newObj["ID"] = data.item.dataID;
					FixedSetting.Music musicData = Setting.Music.Data[newObj.GetString("ID")];
					newObj["Name"] = musicData.text.name;
					newObj["Artist"] = musicData.music.artistID;
					newObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
					KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList", newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
					// A new song is cached both in MyList and in the MyList for its artist.
					KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList" + newObj.GetString("Artist"), newObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
				}
			}
		}

		return item;
	}

	/// <summary>
	/// Counts Colosseum quest progress for this game, pays each quest that reaches its target, and
	/// records the finished quests and rewards in questList and questItemList for display.
	/// </summary>
	public static void setQuest()
	{
		if (mResource.Game.wapperMode != GameData.WrapperMode.Collosseum) return;

		bool isNew = false;
		mResource.Game.questList = new Queue<string>();
		mResource.Game.questItemList = new Queue<string>();
		KiiWrapperObject questObj;
		// Defaults to now, so a new progress object never counts as starting a new term.
		long lastTime = mUtil.DateTime2UnixTime(DateTime.UtcNow);

		// The progress object is found through the URI in the user's meta, or else as the first
		// QuestData entry with Time above 0; if neither exists, a new one is created.
		if (mResource.User.meta.Has("QuestURI")) {
			questObj = KiiWrapperObject.CreateByUri(new System.Uri(mResource.User.meta.GetString("QuestURI")), KiiWrapper.SaveLevel.UnSaveAndKeep);
			if (questObj != null) {
				if (questObj.Has("Time")) lastTime = questObj.GetLong("Time");
			} else {
				isNew = true;
				questObj = KiiWrapperUser.Bucket(Setting.Bucket.User.QuestData, KiiWrapper.SaveLevel.UnSaveAndFileSave).NewKiiObject();
			}
		} else {
			KiiWrapperBucket questBucket = KiiWrapperUser.Bucket(Setting.Bucket.User.QuestData, KiiWrapper.SaveLevel.UnSaveAndFileSave);
			KiiWrapperResult res = questBucket.Query(new KiiQuery(KiiClause.GreaterThan("Time", 0)), "MyList", ModeData.SortMode.None);
			if (res != null && res.Count > 0) {
				questObj = res[0];
				if (questObj.Has("Time")) lastTime = questObj.GetLong("Time");
			} else {
				isNew = true;
				questObj = questBucket.NewKiiObject();
			}
		}

		foreach (KeyValuePair<string, FixedSetting.ColQuestPlayer> pair in Setting.ColQuest.Data)
		{
			if (pair.Value.quest.termType == GameData.RatingMode.Event) continue;

			int add = 0;
			// add becomes 1 when this game meets the quest's type: Win for any win, SingleWin for
			// a win without teammates, SessionWin for a win with teammates, and FullCombo for a
			// full combo.
			if (pair.Value.quest.type == FixedSetting.ColQuestPlayer.Type.Win && mResource.Game.battle.result == GameData.GameResult.WIN) add = 1;
			if (pair.Value.quest.type == FixedSetting.ColQuestPlayer.Type.SingleWin && mResource.Game.battle.result == GameData.GameResult.WIN
			    && (mResource.Game.userMes == null || mResource.Game.userMes.Length <= 0)) add = 1;
			if (pair.Value.quest.type == FixedSetting.ColQuestPlayer.Type.SessionWin && mResource.Game.battle.result == GameData.GameResult.WIN
			    && mResource.Game.userMes != null && mResource.Game.userMes.Length > 0) add = 1;
			if (pair.Value.quest.type == FixedSetting.ColQuestPlayer.Type.FullCombo && mResource.Game.battle.isFullCombo) add = 1;

			// Once the term has changed since lastTime (compared as UTC dates), the counter
			// restarts at add. Otherwise it grows while below the target. At the target, add is
			// reset to 0, so a finished quest pays once per term. For example, a daily target of
			// 3: 2 becomes 3 and pays; a later win that day pays nothing.
			if (questObj.Has(pair.Key)) {
				if (pair.Value.quest.termType == GameData.RatingMode.Day) {
					if (mUtil.UnixTime2DateTime(lastTime).Date != DateTime.UtcNow.Date) {
						questObj[pair.Key] = add;
					} else if (pair.Value.quest.count > questObj.GetInt(pair.Key)) {
						questObj[pair.Key] = questObj.GetInt(pair.Key) + add;
					} else {
						add = 0;
					}
				}

				if (pair.Value.quest.termType == GameData.RatingMode.Month) {
					if (mUtil.UnixTime2DateTime(lastTime).Year != DateTime.UtcNow.Year || mUtil.UnixTime2DateTime(lastTime).Month != DateTime.UtcNow.Month) {
						questObj[pair.Key] = add;
					} else if (pair.Value.quest.count > questObj.GetInt(pair.Key)) {
						questObj[pair.Key] = questObj.GetInt(pair.Key) + add;
					} else {
						add = 0;
					}
				}

				if (pair.Value.quest.termType == GameData.RatingMode.Year) {
					if (mUtil.UnixTime2DateTime(lastTime).Year != DateTime.UtcNow.Year) {
						questObj[pair.Key] = add;
					} else if (pair.Value.quest.count > questObj.GetInt(pair.Key)) {
						questObj[pair.Key] = questObj.GetInt(pair.Key) + add;
					} else {
						add = 0;
					}
				}
			} else {
				// A quest seen for the first time starts at add.
				questObj[pair.Key] = add;
			}

			// Reaching the target pins the counter at count and queues the quest. One bonus type
			// is drawn from bonus[0] only, and every gold or Prizm amount added is limited by the
			// user's maximum.
			if (pair.Value.quest.count <= questObj.GetInt(pair.Key) && add > 0) {
				questObj[pair.Key] = pair.Value.quest.count;
				mResource.Game.questList.Enqueue(pair.Key);

				FixedSetting.ColQuestPlayer.BonusType bonusType = pair.Value.quest.bonus[0].randomGet();

				if (bonusType == FixedSetting.ColQuestPlayer.BonusType.Gold) {
					mResource.Game.questItemList.Enqueue("Gold_" + pair.Value.quest.bonus[0].gold);
					mResource.User.gold = mUtil.range(mResource.User.gold + pair.Value.quest.bonus[0].gold, 0, mResource.User.maxGold);
				}

				if (bonusType == FixedSetting.ColQuestPlayer.BonusType.Prizm) {
					mResource.Game.questItemList.Enqueue("Prizm_" + pair.Value.quest.bonus[0].prizm);
					mResource.User.prizm_free = mUtil.range(mResource.User.prizm_free + pair.Value.quest.bonus[0].prizm, 0, mResource.User.maxPrizm);
				}

				if (bonusType == FixedSetting.ColQuestPlayer.BonusType.PiecePirzm) {
					mResource.Game.questItemList.Enqueue("PrizmPiece_" + pair.Value.quest.bonus[0].piecePrizm);
					mResource.User.prizm_piece = mUtil.range(mResource.User.prizm_piece + pair.Value.quest.bonus[0].piecePrizm, 0, mResource.User.maxPrizmPiece);
				}

				if (bonusType == FixedSetting.ColQuestPlayer.BonusType.Item) {
					// After mUtil.Shuffle, the first entry of the bonus item list is granted
					// through getDrop and queued.
					mUtil.Shuffle<string>(pair.Value.quest.bonus[0].items);
					getDrop(pair.Value.quest.bonus[0].items[0]);
					mResource.Game.questItemList.Enqueue(pair.Value.quest.bonus[0].items[0]);
				}
			}
		}

		// The new Time becomes lastTime for the next game's term check.
		questObj["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
		questObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
		// The URI goes into the user's meta, which saveToServer writes with the user record.
		mResource.User.meta["QuestURI"] = questObj.Uri.ToString();
		if (isNew) {
			// A newly created progress object is added to the cached QuestData list.
			KiiCacheSystem.AddItem(Setting.Bucket.User.QuestData, questObj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
	}
}
