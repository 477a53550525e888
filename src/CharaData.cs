/*
 * Builds a playable unit from a stored user record and tracks that unit's state during a match.
 * Each constructor chooses the base or a numbered "Equipment"/"EquipmentName" pair, parses it into
 * an EquipmentData list, and runs a fixed chain of set* methods. That chain fills the raw,
 * working, support-free and curved stat fields, the attribution buckets, the skills and the
 * ability effects. During play the object keeps life, combo, cooldown timers, skill charge and
 * status effect slots, and getParam combines these into the value used in play. The state can be
 * written to and read back from Base64 strings and a query dictionary. Several constructors write
 * the chosen slot back into the shared record's base keys, so creating instances changes that
 * record.
 */
using UnityEngine;
using System.Collections.Generic;
using static FixedSetting;
using System;
using System.IO;
using ExitGames.Client.Photon;

public class CharaData
{
	
	/// <summary>
	/// Backing key-value record. Most properties read and write it directly, so every CharaData
	/// built from the same record sees the same values, including the base
	/// "Equipment"/"EquipmentName" keys that constructors overwrite.
	/// </summary>
	public KiiWrapperObject data;
	public string name;
	/// <summary>
	/// Zero-based unit slot. Record keys for this slot use number + 1, so slot 0 reads "Equipment1"
	/// and "EquipmentName1".
	/// </summary>
	public int number;
	public int tmpNumber;
	public string phoneNumber;
	
	public float sortTmp;
	public bool isDummy;
	public bool isMe;
	public mParams.UserType type;
	public mParams.DropType dropType;
	public bool isUseNetwork;
	public bool isLocal;
	public bool isConnect;
	public int unitsPartyPoint;

	public int ranking;
	public string imageHost;
	/// <summary>
	/// Indexed by attribution number 0..6 and filled by setSupportFlick. A value of -1 points at
	/// the caller's own unit; 0 or 1 points at an entry of the teammate array. Indices 0 and 1 are
	/// never written and stay 0.
	/// </summary>
	public int[] SupportFlickTarget;
	
	public GameData.GameLevel gameLevel;
	public string playLog;
	public MusicData score;
	
	public int networkNum;
	public int teamNum;
	
	/// <summary>
	/// Index in the equipment list of the member whose parentID differs from this ID. setSupport
	/// resets it to -1 before scanning.
	/// </summary>
	public int supportNum = 0;
	public int supportLevel = 0;
	public EquipmentData supportChara;
	
	/// <summary>
	/// Upper bound for life. setLife, damageLife and perfLife all clamp to the range 0..maxLife.
	/// </summary>
	public float maxLife;
	public float life;
	
	/// <summary>
	/// Working stats. They start as the raw sums, are raised by Params abilities, and are scaled
	/// down by stamina or continue penalties.
	/// </summary>
	public int perf;
	public int light;
	public int dark;
	public int fire;
	public int water;
	public int leaf;
	
	/// <summary>
	/// Working stats built only from members that belong to this ID, leaving out any member with a
	/// foreign parentID.
	/// </summary>
	public int perfSup;
	public int lightSup;
	public int darkSup;
	public int fireSup;
	public int waterSup;
	public int leafSup;

	/// <summary>
	/// Raw sums over all members, each clamped to 0..9999. setAbilityParams passes them as the base
	/// value for every Params ability.
	/// </summary>
	public int perfParam;
	public int lightParam;
	public int darkParam;
	public int fireParam;
	public int waterParam;
	public int leafParam;
	
	/// <summary>
	/// Raw sums over own members only. They serve as the base for the *Sup working stats.
	/// </summary>
	public int perfParamSup;
	public int lightParamSup;
	public int darkParamSup;
	public int fireParamSup;
	public int waterParamSup;
	public int leafParamSup;
	
	/// <summary>
	/// Curved stats produced by setCalcParams. getParam reads these when inGame is true.
	/// </summary>
	public int perfCalc;
	public int lightCalc;
	public int darkCalc;
	public int fireCalc;
	public int waterCalc;
	public int leafCalc;
	
	public int combo;

	public int fcombo;
	/// <summary>
	/// Both timers hold the tick at which a cooldown ends. resetFever and resetFantastic set them
	/// to the current tick plus a cool time.
	/// </summary>
	public long feverSkillTimer;
	public long fantasticlTimer;
	public mParams.RANK rank;
	public int partyPoint;
	public mParams.RANK rankSup;
	public int partyPointSup;
	
	public List<EquipmentData.SkillData> skill;
	public List<EquipmentData> equipment;
	public List<EquipmentData.AbilityData> ability;
	/// <summary>
	/// 65 slots filled only from Condition-type abilities. Slots with no matching ability stay
	/// null, which is why every reader null-checks before use.
	/// </summary>
	public StatusEffectValue[] abilityEffect;
	
	/// <summary>
	/// Seven lists, one per attribution number. Members are grouped here by setAttribution, and all
	/// per-attribution skill queries walk these lists.
	/// </summary>
	public List<EquipmentData>[] equipmentAttList;
	public StatusEffectRegist statusEffectRegist;
	/// <summary>
	/// 65 slots indexed by status effect number, all created inactive by setStatusEffect. They are
	/// switched on and off during play and saved by getStatusEffectSaveString.
	/// </summary>
	public StatusEffectValue[] statusEffect;
	/// <summary>
	/// Six replay slots created by setPlayBackSaveString. The save string only covers slots 1..5.
	/// </summary>
	public PlayBackData[] playData;
	/// <summary>
	/// Combo skills grouped by their ability threshold. setSpecialSkill builds it, and several
	/// skills can share one threshold.
	/// </summary>
	public Dictionary<int, List<EquipmentData.SkillData>> comboSkill;
	public List<EquipmentData.SkillData> feverSkill;
	
	/// <summary>
	/// One status or ability effect slot: a time, a strength value and a remaining count, plus an
	/// active flag. Slots are reused through set/unset instead of being replaced, which keeps array
	/// entries non-null.
	/// </summary>
	public class StatusEffectValue
	{
		public long time;
		public int value;
		public int count;
		
		public bool isActive;
		public GameStatusEffectModule.StatusEffectStructure structure;
		
		/// <summary>
		/// Inactive slot. Only this constructor allocates structure; the three-argument constructor
		/// leaves it null.
		/// </summary>
		public StatusEffectValue()
		{
			this.time = 0;
			this.value = 0;
			this.count = 0;
			
			this.isActive = false;
			this.structure = new GameStatusEffectModule.StatusEffectStructure();
		}
		
		/// <summary>
		/// Creates an already active slot. setAbilityEffect and setStatusEffectSaveString use it
		/// when an array entry is still null.
		/// </summary>
		public StatusEffectValue(long time, int value, int count)
		{
			this.time = time;
			this.count = count;
			this.value = value;
			this.isActive = true;
		}
		
		/// <summary>
		/// Activates with value 0 and count 1, and returns the same object so calls can be chained.
		/// </summary>
		public StatusEffectValue set(long time)
		{
			this.time = time;
			this.value = 0;
			this.count = 1;
			
			this.isActive = true;
			
			return this;
		}
		
		public StatusEffectValue set(long time, int value, int count)
		{
			this.time = time;
			this.count = count;
			this.value = value;
			
			this.isActive = true;
			
			return this;
		}
		
		/// <summary>
		/// Clears the values and deactivates the slot but keeps the object, so arrays holding it
		/// stay filled.
		/// </summary>
		public StatusEffectValue unset()
		{
			this.time = 0;
			this.value = 0;
			this.count = 0;
			
			this.isActive = false;
			
			return this;
		}
	}
	
	/// <summary>
	/// Per-debuff chance, in percent, that the effect lands on this character. setAbilityParams
	/// lowers these chances for Regist abilities.
	/// </summary>
	public class StatusEffectRegist
	{
		public Dictionary<mParams.StatusEffect, int> data;
		
		/// <summary>
		/// Every listed effect starts at 100. Effects not listed are treated as 100 by chk.
		/// </summary>
		public StatusEffectRegist()
		{
			this.data = new Dictionary<mParams.StatusEffect, int>()
			{	// 効く確率を指定
				{ mParams.StatusEffect.AtkDown, 100 },
				
				{ mParams.StatusEffect.PERFDN, 100 },
				{ mParams.StatusEffect.LIGHTDN, 100 },
				{ mParams.StatusEffect.DARKDN, 100 },
				{ mParams.StatusEffect.FIREDN, 100 },
				{ mParams.StatusEffect.WATERDN, 100 },
				{ mParams.StatusEffect.LEAFDN, 100 },
				
				{ mParams.StatusEffect.Poison, 100 },
				{ mParams.StatusEffect.BadPoison, 100 },
				{ mParams.StatusEffect.Paralysis, 100 },
				{ mParams.StatusEffect.Seal, 100 },
				{ mParams.StatusEffect.Dazzle, 100 },
				{ mParams.StatusEffect.Darkness, 100 },
			};
		}
		
		/// <summary>
		/// Status and ability slot 49 take priority over the table and over the effect argument.
		/// While status slot 49 is active, one count is used up per call and the slot is unset when
		/// the count reaches zero. The result is 100 minus the combined value: status value 30 with
		/// count 2 plus ability value 20 leaves count 1 and returns 50. Both me.statusEffect and
		/// me.abilityEffect must already be allocated.
		/// </summary>
		public int chk(CharaData me, mParams.StatusEffect effect)
		{
			if (me.statusEffect[49] != null
			&&	me.statusEffect[49].isActive)
			{
				int value = me.statusEffect[49].value;
				
				// A count of 0 or less means the slot never runs out through this path, so it
				// stays active until it is unset elsewhere.
				if (me.statusEffect[49].count > 0)
				{
					me.statusEffect[49].count--;
					if (me.statusEffect[49].count <= 0)
					{
						me.statusEffect[49].unset();
					}
				}
				
				if (me.abilityEffect[49] != null
				&&	me.abilityEffect[49].isActive)
				{
					value += me.abilityEffect[49].value;
				}
				
				return 100 - value;
			}
			else if (me.abilityEffect[49] != null
			&&	me.abilityEffect[49].isActive)
			{
				int value = me.abilityEffect[49].value;
				
				return 100 - value;
			}
			
			if (!this.data.ContainsKey(effect)) return 100;
			
			return this.data[effect];
		}
	}
	
	/// <summary>
	/// Per-step replay of a recorded player. Each entry in data is one step's value, and the
	/// buffers record a skill, fever or fantastic event by step. Missing steps are filled with
	/// random values. Every instance owns its own Random.
	/// </summary>
	public class PlayBackData
	{
		public List<float> data;
		
		public System.Random rand;
		public Dictionary<int, string> skillBuffer;
		public Dictionary<int, string> feverBuffer;
		public Dictionary<int, GameData.FantasticEffect> fantasticBuffer;
		
		public PlayBackData()
		{
			this.data = new List<float>(1024);
			
			this.rand = new System.Random();
			this.skillBuffer = new Dictionary<int, string>(1024);
			this.feverBuffer = new Dictionary<int, string>(1024);
			this.fantasticBuffer = new Dictionary<int, GameData.FantasticEffect>(1024);
		}
		
		public void set(float f)
		{
			this.data.Add(f);
		}
		
		/// <summary>
		/// Appends only while the list is shorter than sec + 1, so recorded values are never
		/// overwritten. The value goes at the end of the list, not at index sec: with Count 3 and
		/// sec 7 it lands at index 3. The first fantastic entry stored for a step is kept.
		/// </summary>
		public void set(int sec, float f, GameData.FantasticEffect fantastic)
		{
			if (this.data.Count <= sec) this.data.Add(f);
			if (this.fantasticBuffer != null && !this.fantasticBuffer.ContainsKey(sec)) this.fantasticBuffer.Add(sec, fantastic);
		}
		
		/// <summary>
		/// True when a value exists at index sec.
		/// </summary>
		public bool isGet(int sec)
		{
			if (this.data == null || this.data.Count <= sec) return false;
			return true;
		}
		
		/// <summary>
		/// Steps with no recorded event report FantasticEffect.None, so callers need no separate
		/// existence check.
		/// </summary>
		public GameData.FantasticEffect isGetFantastic(int sec)
		{
			if (this.fantasticBuffer == null || !this.fantasticBuffer.ContainsKey(sec)) return GameData.FantasticEffect.None;
			return this.fantasticBuffer[sec];
		}
		
		public string isGetSkill(int sec)
		{
			if (this.skillBuffer == null || !this.skillBuffer.ContainsKey(sec)) return null;
			return this.skillBuffer[sec];
		}
		
		/// <summary>
		/// The first skill stored for a step is kept, and later calls for the same step are
		/// ignored; setFever below follows the same rule.
		/// </summary>
		public void setSkill(int sec, string sid)
		{
			if (this.skillBuffer == null || this.skillBuffer.ContainsKey(sec)) return;
			this.skillBuffer.Add(sec, sid);
		}
		
		public string isGetFever(int sec)
		{
			if (this.feverBuffer == null || !this.feverBuffer.ContainsKey(sec)) return null;
			return this.feverBuffer[sec];
		}
		
		public void setFever(int sec, string sid)
		{
			if (this.feverBuffer == null || this.feverBuffer.ContainsKey(sec)) return;
			this.feverBuffer.Add(sec, sid);
		}
		
		/// <summary>
		/// A recorded step goes through scoreAdjust, which may turn it into a miss. A step past the
		/// end of the recording is generated by getRand, which has no tutorial rule.
		/// </summary>
		public float get(int sec, int myLevel, bool tutorial, bool activeFantastic, GameData.GameLevel glevel)
		{
			if (this.data == null || sec >= this.data.Count) return this.getRand(sec, myLevel, activeFantastic, glevel);
			return this.scoreAdjust(this.data[sec], myLevel, tutorial, glevel);
		}
		
		/// <summary>
		/// Counts as recorded only if at least one step value exists; InitEnemyPlayData uses this
		/// to decide which slots to fill.
		/// </summary>
		public bool isSet()
		{
			return (this.data != null && this.data.Count > 0);
		}
		
		public void clear()
		{
			this.data.Clear();
		}
		
		/// <summary>
		/// Produces a synthetic step value. Below level 30 there is first a miss roll. Otherwise
		/// the value is a random base of at least EnemyScore/100 plus level/100, clamped to 0..1,
		/// with a possible 0.5 bonus. EnemyScore * 100 must not exceed 10000, or Random.Next
		/// throws.
		/// </summary>
		public float getRand(int sec, int level, bool activeFantastic, GameData.GameLevel glevel)
		{
			// Miss threshold is EnemyMissPercent * 100 / (level / 6), clamped to 0..10000. With
			// EnemyMissPercent 10 and level 12 that is 1000 / 2 = 500, about a 5% miss. At level 0
			// the float division gives infinity, which is clamped to 10000, so every roll misses.
			if (level < 30 && this.rand.Next(0, 10000) <= mUtil.range((Setting.Game.EnemyMissPercent[glevel] * 100f) / ((float)level / 6), 0f, 10000f))
			{
				return 0f;
			}
			
			// With EnemyScore 50 and level 20, a draw of 7000 gives 0.7 + 0.2 = 0.9. When
			// activeFantastic is set, a second roll against EnemyFantasticPercent * level adds
			// 0.5, so the result can reach 1.5.
			return mUtil.range((this.rand.Next((Setting.Game.EnemyScore[glevel] * 100), 10000) / (float)10000) + ((float)level / 100), 0f, 1f) + ((activeFantastic && this.rand.Next(0, 10000) <= mUtil.range((float)(Setting.Game.EnemyFantasticPercent[glevel] * level), 0f, 10000f)) ? 0.5f : 0f);
		}
		
		// level = Player's Level
		public float scoreAdjust(float score, int myLevel, bool tutorial, GameData.GameLevel glevel)
		{
			// Recorded values pass through unchanged for levels above EnemyMissPercentAddLevel,
			// for non-positive levels, and in a session game.
			if (myLevel > Setting.Game.EnemyMissPercentAddLevel
			||	myLevel <= 0
			||	mResource.Game.isSession)
			{
				return score;
			}
			
			// In tutorial play a flat extra miss chance of EnemyMissPercentTutorial percent is
			// rolled first.
			if (tutorial && this.rand.Next(0, 10000) < Setting.Game.EnemyMissPercentTutorial * 100)
			{
				return 0f;
			}
			
			// Miss chance falls linearly with the player's level: EnemyMissPercentAdd * (1 -
			// myLevel / EnemyMissPercentAddLevel) percent. With Add 20, AddLevel 50 and myLevel 10
			// it is 16%, a roll below 1600 out of 10000.
			if (this.rand.Next(0, 10000) < (Setting.Game.EnemyMissPercentAdd[glevel] - (Setting.Game.EnemyMissPercentAdd[glevel] * ((float)myLevel / (float)Setting.Game.EnemyMissPercentAddLevel))) * 100)
			{
				return 0f;
			}
			
			return score;
		}
	}
	
	/// <summary>
	/// Prefers an explicit "URI" field, then the record object's own Uri, else an empty string.
	/// </summary>
	public string Uri
	{
		get
		{
			if (this.data.Has("URI")) return this.data.GetString("URI");
			else if (this.data.Uri != null) return this.data.Uri.ToString();
			
			return string.Empty;
		}
	}
	
	public string ID
    {
        get { return this.data.GetString("ID"); }
        set { this.data["ID"] = value; }
    }

    public string userName
    {
        // Removes every "__" from the stored name before returning it.
        get { return this.data.GetString("Name").Replace("__", string.Empty); }
        set { this.data["Name"] = value; }
    }

    public long exp
    {
        get { return this.data.GetLong("Exp"); }
        set { this.data["Exp"] = value; }
    }
    
    public int level
    {
    	// Derived from exp on each read, so setting exp changes the level and equipCount.
    	get { return mParams.Exp2Level(this.exp); }
    }
    
    public int version
    {
    	get { return this.data.GetInt("Version"); }
    }

    public int useChara
    {
    	// Missing key reads as 0, so a record without it uses unit slot 0; playLevel below follows
    	// the same rule.
    	get { return (this.data.Has("UseChara")) ? this.data.GetInt("UseChara") : 0; }
    	set { this.data["UseChara"] = value; }
    }
    
    public int playLevel
    {
    	get { return (this.data.Has("PlayLevel")) ? this.data.GetInt("PlayLevel") : 0; }
    	set { this.data["PlayLevel"] = value; }
    }
	
	public string dropItem
	{
		// Null, not empty, when the record has no drop item; rareItem below also returns null when
		// absent.
		get { return (this.data.Has("DropItem")) ? this.data.GetString("DropItem") : null; }
	}
	
	public int dropProb
	{
		get { return (this.data.Has("DropProb")) ? this.data.GetInt("DropProb") : 0; }
	}
	
	public string rareItem
	{
		get { return (this.data.Has("RareItem")) ? this.data.GetString("RareItem") : null; }
	}
	
	public int rareProb
	{
		get { return (this.data.Has("RareProb")) ? this.data.GetInt("RareProb") : 0; }
	}
	
	/// <summary>
	/// Averages partyPoint over every numbered unit "Equipment1".."Equipment99", stopping at the
	/// first missing one. It builds a temporary CharaData per slot; three units at 300, 330 and 360
	/// give 330. Records without "Equipment1" just copy this unit's partyPoint.
	/// </summary>
	public void getUnitsPartyPoint()
	{
		if (this.data == null || !this.data.Has("Equipment1"))
		{
			this.unitsPartyPoint = this.partyPoint;
			return;
		}
		
		float unitsPartyPoint = 0f;
		int maxCount = 0;
		// Each temporary CharaData overwrites the shared base keys, so their values are saved here
		// and written back after the loop. A key that did not exist beforehand keeps the last
		// slot's value.
		bool hasBaseEquipment = this.data.Has("Equipment");
		bool hasBaseEquipmentName = this.data.Has("EquipmentName");
		string baseEquipment = hasBaseEquipment ? this.data.GetString("Equipment") : null;
		string baseEquipmentName = hasBaseEquipmentName ? this.data.GetString("EquipmentName") : null;
		for (int i = 1; i < 100; i++)
		{
			if (!this.data.Has("Equipment" + i)) break;
			
			CharaData tmpChara = new CharaData(this.data, i - 1);
			unitsPartyPoint += tmpChara.partyPoint;
			maxCount++;
		}
		
		if (hasBaseEquipment) this.data["Equipment"] = baseEquipment;
		if (hasBaseEquipmentName) this.data["EquipmentName"] = baseEquipmentName;
		
		// maxCount is at least 1 here because "Equipment1" was confirmed earlier. The average is
		// truncated toward zero.
		this.unitsPartyPoint = (int)(unitsPartyPoint / maxCount);
	}
	
	public string LastPlayMusic
	{
		// With nothing stored, each read calls getMyMusic, which can return a different song every
		// time.
		get { return (!this.data.Has("LastPlayMusic")) ? this.getMyMusic() : this.data.GetString("LastPlayMusic"); }
		set
		{
			// Empty values and the two listed IDs are dropped without a write, so the stored value
			// stays as it was.
			if (string.IsNullOrEmpty(value)) return;
			if (value == "M0000001" || value == "M9999999") return;
			this.data["LastPlayMusic"] = value;
		}
	}
	
	/// <summary>
	/// Scores genres 1..28 with getGenreMatch and keeps the best. maxval starts at 0 and the test
	/// is &gt;=, so any non-negative score replaces AllGenre and ties go to the higher genre
	/// number.
	/// </summary>
	public mParams.Genre getGenre()
	{
		if (this.equipment == null || this.equipment.Count <= 0) return mParams.Genre.AllGenre;
		
		int maxval = 0;
		mParams.Genre maxGenre = mParams.Genre.AllGenre;
		
		for (int i = 1; i <= 28; i++)
		{
			int val = mParams.getGenreMatch(this, (mParams.Genre)i, true, null);
			if (val >= maxval)
			{
				maxval = val;
				maxGenre = (mParams.Genre)i;
			}
		}
		
		return maxGenre;
	}
	
	/// <summary>
	/// Picks a random song whose genre matches getGenre. It falls back to any random song when
	/// there are no members, the genre is AllGenre, or no song has that genre.
	/// </summary>
	public string getMyMusic()
	{
		if (this.equipment == null || this.equipment.Count <= 0) return Setting.Music.GetRandom();
		
		mParams.Genre maxGenre = this.getGenre();
		if (maxGenre == mParams.Genre.AllGenre) return Setting.Music.GetRandom();
		
		List<string> list = new List<string>();
		foreach (KeyValuePair<string, FixedSetting.Music> music in Setting.Music.Data)
    	{
    		FixedSetting.Music m = music.Value;
    		if (m.music.genre == maxGenre) list.Add(music.Value.ID);
    	}
    	
    	if (list.Count <= 0) return Setting.Music.GetRandom();
    	// Shuffling and then taking the first entry gives a uniform pick from the matching songs.
    	mUtil.sShuffle(list);
    	return list[0];
	}
	
	public int rating
    {
        get { return this.data.GetInt("Rating"); }
        set { this.data["Rating"] = value; }
    }
    
    public int eventRating
    {
        get { return this.data.GetInt("RatingE"); }
        set { this.data["RatingE"] = value; }
    }

    public long point
    {
        get { return this.data.GetLong("Point"); }
        set { this.data["Point"] = value; }
    }

    public long time
    {
        get { return this.data.GetLong("Time"); }
        set { this.data["Time"] = value; }
    }

    public EquipmentData leader
    {
        get
        {
            // The leader is the first member. An empty non-null list makes the index throw, and
            // largeImage, talk, color and attribution below all dereference the leader without a
            // null check.
            if (this.equipment == null) return null;
            return this.equipment[0];
        }
    }
	
	public string imageEvent
	{
		get
		{
			// Only the exact language name "Japanese" selects the JP image. Every other language
			// uses the EN key, and a missing key gives an empty string.
			if (Localization.language == "Japanese")
			{
				return (this.data.Has("EventImageJP")) ? this.data.GetString("EventImageJP") : string.Empty;
			}
			else
			{
				return (this.data.Has("EventImageEN")) ? this.data.GetString("EventImageEN") : string.Empty;
			}
		}
	}
    
    public string image
    {
    	// Entries built by the ranking constructor have no equipment, so they fall back to the
    	// image file name stored in imageHost.
    	get { return (this.leader != null) ? this.leader.image : this.imageHost; }
    }

    public string largeImage
    {
        get { return "L" + this.leader.image; }
    }

    public mParams.TALK talk
    {
        get { return this.leader.talk; }
    }

    public Color color
    {
        get { return this.leader.color; }
    }

    public mParams.Attribution attribution
    {
        get { return this.leader.attribution; }
    }
    
    public int equipCount
    {
    	// Dummy units count their actual members. Others get a count from their level, which
    	// getSupportExp also uses as its divisor.
    	get { return (this.isDummy) ? this.equipment.Count : mParams.getEquipCount(this.level); }
    }
    
    public CharaData clone()
    {
    	// Builds from the same record and slot, so the record itself is shared. Runtime state such
    	// as life, combo and timers is not carried over, and the constructor writes this slot back
    	// into the base keys.
    	return new CharaData(this.data, this.number);
    }
    
    public void Update()
    {
    	// Records from a newer app version are left untouched: no reparse and no recalculation.
    	if (this.version > mResource.Instance.scene.AppVersion) return;
    	
    	// Reparses the numbered slot and reruns the full stat chain. Unlike Reflesh, it does not
    	// reload playData.
    	this.name = this.data.GetString("EquipmentName" + (this.number + 1));
    	this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment" + (this.number + 1)));
    	
    	this.setSupport();
        this.setParamater();
        this.setAttribution();
        this.setAbility();
        this.setSkill();
        this.setStatusEffect();
        this.setAbilityParams();
        this.setSpecialSkill();
        this.setRank();
        this.setRankSup();
        this.setCalcParams();
    }
    
    /// <summary>
    /// Reruns the stat chain over the equipment list already in memory, without reading the record
    /// again.
    /// </summary>
    public void Restruct()
    {
    	if (this.version > mResource.Instance.scene.AppVersion) return;
    	
    	this.setSupport();
        this.setParamater();
        this.setAttribution();
        this.setAbility();
        this.setSkill();
        this.setStatusEffect();
        this.setAbilityParams();
        this.setSpecialSkill();
        this.setRank();
        this.setRankSup();
        this.setCalcParams();
    }
    
    /// <summary>
    /// Reparses the base keys, reruns the stat chain, and reloads the replay slots from "PlayBack".
    /// </summary>
    public void Reflesh()
    {
    	if (this.version > mResource.Instance.scene.AppVersion) return;
    	
    	this.name = this.data.GetString("EquipmentName");
    	this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment"));
    	
    	this.setSupport();
        this.setParamater();
        this.setAttribution();
        this.setAbility();
        this.setSkill();
        this.setStatusEffect();
        this.setAbilityParams();
        this.setSpecialSkill();
        this.setRank();
        this.setRankSup();
        this.setCalcParams();
        
        this.playData = CharaData.setPlayBackSaveString(this.data.Has("PlayBack") ? this.data.GetString("PlayBack") : null);
    }

    public CharaData setType(mParams.UserType type)
    {
    	this.type = type;
		return this;
    }
    
    /// <summary>
    /// Average member level, truncated: levels 10, 11 and 13 give 34 / 3 = 11. An empty or null
    /// list gives 1.
    /// </summary>
    public int charaLevel
    {
    	get
    	{
    		if (this.equipment == null || this.equipment.Count <= 0) return 1;
    		
    		float levels = 0f;
    		foreach (EquipmentData data in this.equipment)
    		{
    			levels += data.level;
    		}
    		
    		return (int)(levels / this.equipment.Count);
    	}
    }

	/// <summary>
	/// Flattens every member's abilities into one list. Null members and null ability lists are
	/// skipped.
	/// </summary>
	public void setAbility()
	{
		List<EquipmentData.AbilityData> result = new List<EquipmentData.AbilityData>(24);
		for (int i = 0; i < this.getEquipCount(); i++)
        {
            if (this.equipment[i] != null && this.equipment[i].ability != null) result.AddRange(this.equipment[i].ability);
        }

		this.ability = result;
	}
	
	public void setAttribution()
	{
		// Buckets 0..6 are recreated on each call, so a member's attribution cast to int must fall
		// in that range.
		this.equipmentAttList = new List<EquipmentData>[7];
		for (int att = 0; att <= 6; att++)
		{
			this.equipmentAttList[att] = new List<EquipmentData>();
		}
		
		foreach (EquipmentData equip in this.equipment)
		{
			if (equip == null) continue;
			
			this.equipmentAttList[(int)equip.attribution].Add(equip);
		}
	}
	
	/// <summary>
	/// Removes every member whose parentID names another user. It walks backwards so that RemoveAt
	/// does not shift members that have not been visited yet.
	/// </summary>
	public void ignoreSupport()
	{
        for (int i = this.equipment.Count - 1; i >= 0; i--)
        {
            if (this.equipment[i] == null) continue;

            if (!string.IsNullOrEmpty(this.equipment[i].parentID) && this.equipment[i].parentID != this.ID)
            {
                this.equipment.RemoveAt(i);
            }
        }
	}
    
    /// <summary>
    /// Numbers own members 0, 1, 2… in list order and gives any foreign-parent member number 4.
    /// That member is recorded as supportChara and its list index as supportNum, and if several
    /// exist the last one wins. supportChara is only ever assigned here, never cleared, so a value
    /// from an earlier call remains if no foreign member is found.
    /// </summary>
    public void setSupport()
    {
        this.supportNum = -1;
        int pos = 0;
        
        for (int i = 0; i < this.equipment.Count; i++)
        {
            if (this.equipment[i] == null) continue;

            if (string.IsNullOrEmpty(this.equipment[i].parentID) || this.equipment[i].parentID == this.ID)
            {
				this.equipment[i].number = pos;
                pos++;
            }
            else
            {
                this.supportNum = i;
                this.equipment[i].number = 4;
				this.supportChara = this.equipment[i];
            }
        }
        
        if (this.supportChara != null)
        {
           	// Caps the support member's exp so its level cannot exceed the average level of the
           	// owner's own members; see getSupportExp.
           	this.supportChara.exp = CharaData.getSupportExp(this.supportChara.exp, this, this.supportChara.maxLevel);
            this.supportLevel = this.supportChara.level;
        }
    }
    
    /// <summary>
    /// For attributions 2..6, records which unit has the most members of that attribution.
    /// Candidates are teammates mes[0] and mes[1], skipping index myNum, and then the caller's own
    /// unit, stored as -1. The &gt;= test lets later candidates win ties, so the own unit wins a
    /// tie. Example: mes[0] has 1, mes[1] has 2 and me has 2, giving -1. mes needs at least two
    /// entries with attribution lists built.
    /// </summary>
    public void setSupportFlick(CharaData me, CharaData[] mes, int myNum)
    {
    	if (me == null || mes == null || mes.Length <= 0) return;
    	
    	this.SupportFlickTarget = new int[7];
    	
    	for (int att = 2; att <= 6; att++)
    	{
    		int maxCount = 0;
    		
    		for (int i = 0; i <= 1; i++)
    		{
    			if (mes[i] == null || myNum == i) continue;
    			
    			if (mes[i].equipmentAttList[att].Count >= maxCount)
    			{
    				this.SupportFlickTarget[att] = i;
    				maxCount = mes[i].equipmentAttList[att].Count;
    			}
    		}
    		
    		if (myNum >= 0)
    		{
    			if (me.equipmentAttList[att].Count >= maxCount)
    			{
    				this.SupportFlickTarget[att] = -1;
    				maxCount = me.equipmentAttList[att].Count;
    			}
    		}
    	}
    }
    
    /// <summary>
    /// Resets all stat groups, then sums member stats. Every member adds to *Param; only own
    /// members also add to *ParamSup. Both are clamped to 0..9999 after each addition. The working
    /// values start as copies of these sums, and dropType comes from the first member or defaults
    /// to A.
    /// </summary>
    public void setParamater()
    {
    	this.maxLife = this.life = 0f;
    	
    	this.perf = this.perfParam = this.perfSup = this.perfParamSup = 0;
    	this.light = this.lightParam = this.lightSup = this.lightParamSup = 0;
    	this.dark = this.darkParam = this.darkSup = this.darkParamSup = 0;
    	this.fire = this.fireParam = this.fireSup = this.fireParamSup = 0;
    	this.water = this.waterParam = this.waterSup = this.waterParamSup = 0;
    	this.leaf = this.leafParam = this.leafSup = this.leafParamSup = 0;
    	
        for (int i = 0; i < this.getEquipCount(); i++)
        {
            if (this.equipment[i] == null) continue;

            if (string.IsNullOrEmpty(this.equipment[i].parentID) || this.equipment[i].parentID == this.ID)
            {
				this.perfParamSup = mUtil.range(this.perfParamSup + this.equipment[i].perf, 0, 9999);
				this.lightParamSup = mUtil.range(this.lightParamSup + this.equipment[i].light, 0, 9999);
				this.darkParamSup = mUtil.range(this.darkParamSup + this.equipment[i].dark, 0, 9999);
				this.fireParamSup = mUtil.range(this.fireParamSup + this.equipment[i].fire, 0, 9999);
				this.waterParamSup = mUtil.range(this.waterParamSup + this.equipment[i].water, 0, 9999);
				this.leafParamSup = mUtil.range(this.leafParamSup + this.equipment[i].leaf, 0, 9999);
			}
			
			this.perfParam = mUtil.range(this.perfParam + this.equipment[i].perf, 0, 9999);
			this.lightParam = mUtil.range(this.lightParam + this.equipment[i].light, 0, 9999);
			this.darkParam = mUtil.range(this.darkParam + this.equipment[i].dark, 0, 9999);
			this.fireParam = mUtil.range(this.fireParam + this.equipment[i].fire, 0, 9999);
			this.waterParam = mUtil.range(this.waterParam + this.equipment[i].water, 0, 9999);
			this.leafParam = mUtil.range(this.leafParam + this.equipment[i].leaf, 0, 9999);
		}
		
		
		this.perf = this.perfParam;
		this.light = this.lightParam;
		this.dark = this.darkParam;
		this.fire = this.fireParam;
		this.water = this.waterParam;
		this.leaf = this.leafParam;
		
		this.perfSup = this.perfParamSup;
		this.lightSup = this.lightParamSup;
		this.darkSup = this.darkParamSup;
		this.fireSup = this.fireParamSup;
		this.waterSup = this.waterParamSup;
		this.leafSup = this.leafParamSup;
		
		// The empty list check keeps equipment[0] from throwing; a null list would already have
		// failed in the reset loop's caller chain.
		if (this.equipment.Count > 0)
		{
			this.dropType = this.equipment[0].dropType;
		}
		else
		{
			this.dropType = mParams.DropType.A;
		}
    }
    
    /// <summary>
    /// Only negative stamina weakens the unit. The multiplier is (100 + stamina) / 100, with
    /// stamina clamped to -100..0: stamina -25 turns perf 400 into 300. The *Sup values are not
    /// scaled, and curved stats are recomputed afterwards.
    /// </summary>
    public void setStaminaParams(int stamina)
    {
    	if (stamina >= 0) return;
    	
		float param = ((float)100 + mUtil.range(stamina, -100, 0)) / 100;
    	
    	this.perf = (int)(this.perf * param);
    	this.light = (int)(this.light * param);
    	this.dark = (int)(this.dark * param);
    	this.fire = (int)(this.fire * param);
    	this.leaf = (int)(this.leaf * param);
    	this.water = (int)(this.water * param);
		
		this.setCalcParams();
    }
    
    /// <summary>
    /// Each continue cuts working stats by ContinueStrongAdjust percent, up to
    /// ContinueStrongAdjustMax. With 5 and 30, three continues give a multiplier of 0.85. The
    /// scaling applies to current values, so calling it again compounds the cut.
    /// </summary>
    public void setContinueParams(int count)
    {
    	if (count <= 0) return;
    	
    	float param = ((float)100 + mUtil.range(-count * Setting.Game.ContinueStrongAdjust, -Setting.Game.ContinueStrongAdjustMax, 0f)) / 100;
    	
    	this.perf = (int)(this.perf * param);
    	this.light = (int)(this.light * param);
    	this.dark = (int)(this.dark * param);
    	this.fire = (int)(this.fire * param);
    	this.leaf = (int)(this.leaf * param);
    	this.water = (int)(this.water * param);
		
		this.setCalcParams();
    }
    
    /// <summary>
    /// Returns ContinuePlayAdjust times count, clamped to 0..ContinuePlayAdjustMax and truncated.
    /// It changes no fields.
    /// </summary>
    public int setContinueLevels(int count)
    {
    	return (int)mUtil.range(Setting.Game.ContinuePlayAdjust * count, 0f, Setting.Game.ContinuePlayAdjustMax);
    }
    
    /// <summary>
    /// Must run before setAbilityParams, because that method writes Regist reductions into the
    /// table created here and newly reset each time.
    /// </summary>
    public void setStatusEffect()
    {
    	this.statusEffectRegist = new StatusEffectRegist();
    	
    	this.statusEffect = new StatusEffectValue[65];
    	for (int i = 0; i <= 64; i++)
    	{
    		this.statusEffect[i] = new StatusEffectValue();
    	}
    }
    
    /// <summary>
    /// A fresh array of 65 null slots, so only Condition abilities fill entries; every other slot
    /// stays null.
    /// </summary>
    public void newAbilityEffect()
    {
    	this.abilityEffect = new StatusEffectValue[65];
    	
    	this.abilityEffect = this.setAbilityEffect(this, this.abilityEffect);
    }
    
    /// <summary>
    /// Applies another character's Condition abilities to an existing effect array and returns the
    /// array, which may be a replacement.
    /// </summary>
    public StatusEffectValue[] addAbilityEffect(CharaData data, StatusEffectValue[] me)
    {
    	return this.setAbilityEffect(data, me);
    }
    
    /// <summary>
    /// For each Condition ability, the condition is normalised to an effect number and checkEffect
    /// decides whether it may apply. updateEffect may return a different array. An existing slot is
    /// then re-set with the value stacked through upAbilityPercent; an empty slot is created with
    /// the ability power. Time and count stay 0.
    /// </summary>
    public StatusEffectValue[] setAbilityEffect(CharaData d, StatusEffectValue[] me)
    {
    	for (int i = 0; i < d.getEquipCount(); i++)
	    {
	    	foreach (EquipmentData.AbilityData data in d.equipment[i].ability)
			{
				if (data.ability.ability.type != FixedSetting.Ability.Type.Condition) continue;
				
				mParams.StatusEffect effectNum = mParams.normalizeEffect(data.ability.ability.condition);
				
				if (mParams.checkEffect(effectNum, me, me))
				{
					me = mParams.updateEffect(effectNum, me);
					
					if (me[(int)effectNum] != null)
					{
						me[(int)effectNum].set(0, mParams.upAbilityPercent(me[(int)effectNum].value, me[(int)effectNum].value, data.ability.ability.power), 0);
					}
					else
					{
						me[(int)effectNum] = new StatusEffectValue(0, data.ability.ability.power, 0);
					}
				}
			}
		}
    	
		return me;
    }
    
    /// <summary>
    /// Rebuilds ability effects, then applies each Params ability to both the normal and the
    /// support-free working stat. Each call passes the raw sum as the base next to the current
    /// value. It needs setParamater's sums and setStatusEffect's table to exist first.
    /// </summary>
    public void setAbilityParams()
    {
    	this.newAbilityEffect();
    	
    	for (int i = 0; i < this.getEquipCount(); i++)
        {
        	foreach (EquipmentData.AbilityData data in this.equipment[i].ability)
        	{
        		if (data.ability.ability.type == FixedSetting.Ability.Type.Params)
				{
					if (data.ability.ability.param == mParams.Paramater.Perf)
					{
						this.perf = mParams.upAbilityPoint(this.perf, this.perfParam, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Light)
					{
						this.light = mParams.upAbilityPoint(this.light, this.lightParam, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Dark)
					{
						this.dark = mParams.upAbilityPoint(this.dark, this.darkParam, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Fire)
					{
						this.fire = mParams.upAbilityPoint(this.fire, this.fireParam, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Water)
					{
						this.water = mParams.upAbilityPoint(this.water, this.waterParam, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Leaf)
					{
						this.leaf = mParams.upAbilityPoint(this.leaf, this.leafParam, data.ability.ability.power);
					}

					
					if (data.ability.ability.param == mParams.Paramater.Perf)
					{
						this.perfSup = mParams.upAbilityPoint(this.perfSup, this.perfParamSup, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Light)
					{
						this.lightSup = mParams.upAbilityPoint(this.lightSup, this.lightParamSup, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Dark)
					{
						this.darkSup = mParams.upAbilityPoint(this.darkSup, this.darkParamSup, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Fire)
					{
						this.fireSup = mParams.upAbilityPoint(this.fireSup, this.fireParamSup, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Water)
					{
						this.waterSup = mParams.upAbilityPoint(this.waterSup, this.waterParamSup, data.ability.ability.power);
					}
					
					if (data.ability.ability.param == mParams.Paramater.Leaf)
					{
						this.leafSup = mParams.upAbilityPoint(this.leafSup, this.leafParamSup, data.ability.ability.power);
					}
				}
				else if (data.ability.ability.type == FixedSetting.Ability.Type.Regist)
				{
					// Only conditions in the DeBuff area are affected. Resistance lowers the
					// chance that debuff lands, clamped to 0..100: power 30 turns 100 into 70, and
					// stacks of several abilities subtract one after another.
					if (!mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(data.ability.ability.condition)) continue;
					
					this.statusEffectRegist.data[data.ability.ability.condition] = mUtil.range(this.statusEffectRegist.data[data.ability.ability.condition] - data.ability.ability.power, 0, 100);
				}
			}
		}
    }
    
    /// <summary>
    /// Rank is the rounded mean of six per-stat ranks: the five elements, plus perf divided by
    /// member count, using integer division. partyPoint is the truncated mean of those same six
    /// values. Then rank × SkillPartyPoint is added for the leader ability and for each ability.
    /// Example: light 300, dark 200, fire 100, water 0, leaf 0 and perf 1200 over 4 members give
    /// 900 / 6 = 150 before bonuses. An empty list fails at the integer division.
    /// </summary>
    public void setRank()
    {
    	float rankCalc = 0f;
    	rankCalc += (int)mParams.getRank(this.light);
    	rankCalc += (int)mParams.getRank(this.dark);
    	rankCalc += (int)mParams.getRank(this.fire);
    	rankCalc += (int)mParams.getRank(this.water);
    	rankCalc += (int)mParams.getRank(this.leaf);
    	rankCalc += (int)mParams.getRank(this.perf / this.equipment.Count);
    	
    	this.rank = (mParams.RANK)Mathf.RoundToInt(rankCalc / 6);
    	
    	
    	float pointCalc = 0f;
    	pointCalc += this.light;
    	pointCalc += this.dark;
    	pointCalc += this.fire;
    	pointCalc += this.water;
    	pointCalc += this.leaf;
    	pointCalc += this.perf / this.equipment.Count;
    	pointCalc /= 6;
    	
    	this.partyPoint = (int)pointCalc;

		if (this.equipment != null && this.equipment.Count > 0)
		{
			foreach (EquipmentData data in this.equipment)
			{
				if (data.isLeader) this.partyPoint += (int)data.leaderAbility.ability.ability.rank * Setting.Game.SkillPartyPoint;
				foreach (EquipmentData.AbilityData skill in data.ability)
				{
					this.partyPoint += (int)skill.ability.ability.rank * Setting.Game.SkillPartyPoint;
				}
			}
		}
    }

    /// <summary>
    /// Same calculation as setRank, applied to the support-free *Sup stats and stored in rankSup
    /// and partyPointSup.
    /// </summary>
    public void setRankSup()
    {
    	float rankCalc = 0f;
    	rankCalc += (int)mParams.getRank(this.lightSup);
    	rankCalc += (int)mParams.getRank(this.darkSup);
    	rankCalc += (int)mParams.getRank(this.fireSup);
    	rankCalc += (int)mParams.getRank(this.waterSup);
    	rankCalc += (int)mParams.getRank(this.leafSup);
    	rankCalc += (int)mParams.getRank(this.perfSup / this.equipment.Count);
    	
    	this.rankSup = (mParams.RANK)Mathf.RoundToInt(rankCalc / 6);
    	
    	
    	float pointCalc = 0f;
    	pointCalc += this.lightSup;
    	pointCalc += this.darkSup;
    	pointCalc += this.fireSup;
    	pointCalc += this.waterSup;
    	pointCalc += this.leafSup;
    	pointCalc += this.perfSup / this.equipment.Count;
    	pointCalc /= 6;
    	
    	this.partyPointSup = (int)pointCalc;

		if (this.equipment != null && this.equipment.Count > 0)
		{
			foreach (EquipmentData data in this.equipment)
			{
				if (data.isLeader) this.partyPointSup += (int)data.leaderAbility.ability.ability.rank * Setting.Game.SkillPartyPoint;
				foreach (EquipmentData.AbilityData skill in data.ability)
				{
					this.partyPointSup += (int)skill.ability.ability.rank * Setting.Game.SkillPartyPoint;
				}
			}
		}
    }
    
    /// <summary>
    /// Raises each working stat to a configured power: PerfParamAdjust for perf, AtackAdjust for
    /// the elements. Results are truncated to int. Any method that changes working stats must call
    /// this again, as the stamina and continue methods do.
    /// </summary>
    public void setCalcParams()
    {
    	this.perfCalc = (int)Mathf.Pow((float)this.perf, Setting.Game.PerfParamAdjust);
    	this.lightCalc = (int)Mathf.Pow((float)this.light, Setting.Game.AtackAdjust);
    	this.darkCalc = (int)Mathf.Pow((float)this.dark, Setting.Game.AtackAdjust);
    	this.fireCalc = (int)Mathf.Pow((float)this.fire, Setting.Game.AtackAdjust);
    	this.waterCalc = (int)Mathf.Pow((float)this.water, Setting.Game.AtackAdjust);
    	this.leafCalc = (int)Mathf.Pow((float)this.leaf, Setting.Game.AtackAdjust);
    }
	
	/// <summary>
	/// Recreates the list from every member's charge skills, so setSpecialSkill, which appends to
	/// it, has to run afterwards.
	/// </summary>
	public void setSkill()
    {
		this.skill = new List<EquipmentData.SkillData>(16);
		for (int i = 0; i < this.getEquipCount(); i++)
        {
			if (this.equipment[i].skill != null && this.equipment[i].skill.Count > 0)
			{
				foreach (EquipmentData.SkillData skill in this.equipment[i].skill)
				{
					this.skill.Add(skill);
				}
			}
		}
	}
	
	/// <summary>
	/// Combo and Fever abilities become skills whose length is the ability threshold, and they are
	/// also appended to skill. Combo skills are grouped by threshold: thresholds 50, 50 and 100
	/// give {50: [a, b], 100: [c]}. Fever skills go into a flat list.
	/// </summary>
	public void setSpecialSkill()
    {
		this.comboSkill = new Dictionary<int, List<EquipmentData.SkillData>>();
		this.feverSkill = new List<EquipmentData.SkillData>();
		
		for (int i = 0; i < this.getEquipCount(); i++)
        {
			foreach (EquipmentData.AbilityData ability in this.equipment[i].ability)
			{
				if (ability.ability.ability.type == FixedSetting.Ability.Type.Combo)
				{
					ability.skill.length = ability.ability.ability.threshold;
					this.skill.Add(ability.skill);
					
					if (this.comboSkill.ContainsKey(ability.ability.ability.threshold))
					{
						this.comboSkill[ability.ability.ability.threshold].Add(ability.skill);
					}
					else
					{
						this.comboSkill.Add(ability.ability.ability.threshold, new List<EquipmentData.SkillData>() { ability.skill });
					}
				}
				else if (ability.ability.ability.type == FixedSetting.Ability.Type.Fever)
				{
					ability.skill.length = ability.ability.ability.threshold;
					this.skill.Add(ability.skill);
					
					this.feverSkill.Add(ability.skill);
				}
			}
		}
	}
    
    /// <summary>
    /// Uses the working stats, support member included, when inGame is false.
    /// </summary>
    public int getParam(mParams.Attribution att, bool inGame)
    {
    	return this.getParam(att, inGame, true);
    }
    
    /// <summary>
    /// In game, the curved value is passed first through ability effects and then through status
    /// effects, and useSupport changes nothing. Outside a game, the working stat, or its
    /// support-free copy when useSupport is false, is returned clamped to 0..9999. Any other
    /// attribution returns 0.
    /// </summary>
    public int getParam(mParams.Attribution att, bool inGame, bool useSupport)
	{
		if (useSupport)
		{
			if (att == mParams.Attribution.Perf)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.perfCalc, att), att) : mUtil.range(this.perf, 0, 9999);
			}
			if (att == mParams.Attribution.Light)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.lightCalc, att), att) : mUtil.range(this.light, 0, 9999);
			}
			if (att == mParams.Attribution.Dark)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.darkCalc, att), att) : mUtil.range(this.dark, 0, 9999);
			}
			if (att == mParams.Attribution.Fire)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.fireCalc, att), att) : mUtil.range(this.fire, 0, 9999);
			}
			if (att == mParams.Attribution.Water)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.waterCalc, att), att) : mUtil.range(this.water, 0, 9999);
			}
			if (att == mParams.Attribution.Leaf)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.leafCalc, att), att) : mUtil.range(this.leaf, 0, 9999);
			}
		}
		else
		{
			if (att == mParams.Attribution.Perf)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.perfCalc, att), att) : mUtil.range(this.perfSup, 0, 9999);
			}
			if (att == mParams.Attribution.Light)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.lightCalc, att), att) : mUtil.range(this.lightSup, 0, 9999);
			}
			if (att == mParams.Attribution.Dark)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.darkCalc, att), att) : mUtil.range(this.darkSup, 0, 9999);
			}
			if (att == mParams.Attribution.Fire)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.fireCalc, att), att) : mUtil.range(this.fireSup, 0, 9999);
			}
			if (att == mParams.Attribution.Water)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.waterCalc, att), att) : mUtil.range(this.waterSup, 0, 9999);
			}
			if (att == mParams.Attribution.Leaf)
			{
				return (inGame) ? this.getStatusEffectParam(this.statusEffect, this.getStatusEffectParam(this.abilityEffect, this.leafCalc, att), att) : mUtil.range(this.leafSup, 0, 9999);
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Default form returns the in-game value.
	/// </summary>
	public int getParam(mParams.Attribution att)
	{
		return this.getParam(att, true);
	}

	/// <summary>
	/// Each active slot in the list raises or lowers the running result through upAbilityPoint,
	/// always with the unmodified param as base. Perf uses slots 10 and 16. Each element uses its
	/// own two slots plus the shared slots 8 and 9. The list must have at least 22 entries.
	/// </summary>
	public int getStatusEffectParam(StatusEffectValue[] list, int param, mParams.Attribution att)
    {
    	int result = param;
    	
		if (att == mParams.Attribution.Perf)
		{
			if (list[10] != null && list[10].isActive) result = mParams.upAbilityPoint(result, param, list[10].value);
			if (list[16] != null && list[16].isActive) result = mParams.upAbilityPoint(result, param, list[16].value);
		}
		
		if (att == mParams.Attribution.Light)
		{
			if (list[11] != null && list[11].isActive) result = mParams.upAbilityPoint(result, param, list[11].value);
			if (list[17] != null && list[17].isActive) result = mParams.upAbilityPoint(result, param, list[17].value);
			if (list[8] != null && list[8].isActive) result = mParams.upAbilityPoint(result, param, list[8].value);
			if (list[9] != null && list[9].isActive) result = mParams.upAbilityPoint(result, param, list[9].value);
		}
		
		if (att == mParams.Attribution.Dark)
		{
			if (list[12] != null && list[12].isActive) result = mParams.upAbilityPoint(result, param, list[12].value);
			if (list[18] != null && list[18].isActive) result = mParams.upAbilityPoint(result, param, list[18].value);
			if (list[8] != null && list[8].isActive) result = mParams.upAbilityPoint(result, param, list[8].value);
			if (list[9] != null && list[9].isActive) result = mParams.upAbilityPoint(result, param, list[9].value);
		}
		
		if (att == mParams.Attribution.Fire)
		{
			if (list[13] != null && list[13].isActive) result = mParams.upAbilityPoint(result, param, list[13].value);
			if (list[19] != null && list[19].isActive) result = mParams.upAbilityPoint(result, param, list[19].value);
			if (list[8] != null && list[8].isActive) result = mParams.upAbilityPoint(result, param, list[8].value);
			if (list[9] != null && list[9].isActive) result = mParams.upAbilityPoint(result, param, list[9].value);
		}
		
		if (att == mParams.Attribution.Water)
		{
			if (list[14] != null && list[14].isActive) result = mParams.upAbilityPoint(result, param, list[14].value);
			if (list[20] != null && list[20].isActive) result = mParams.upAbilityPoint(result, param, list[20].value);
			if (list[8] != null && list[8].isActive) result = mParams.upAbilityPoint(result, param, list[8].value);
			if (list[9] != null && list[9].isActive) result = mParams.upAbilityPoint(result, param, list[9].value);
		}
		
		if (att == mParams.Attribution.Leaf)
		{
			if (list[15] != null && list[15].isActive) result = mParams.upAbilityPoint(result, param, list[15].value);
			if (list[21] != null && list[21].isActive) result = mParams.upAbilityPoint(result, param, list[21].value);
			if (list[8] != null && list[8].isActive) result = mParams.upAbilityPoint(result, param, list[8].value);
			if (list[9] != null && list[9].isActive) result = mParams.upAbilityPoint(result, param, list[9].value);
		}

		return result;
    }
    
    public EquipmentData getEquip(int num)
    {
    	if (this.equipment == null) return null;
    	// Out-of-range indices are clamped: with 5 members, num 7 returns member 4 and -2 returns
    	// member 0.
    	return this.equipment[mUtil.range(num, 0, this.equipment.Count - 1)];
    }
    
    public int getEquipCount()
    {
    	return (this.equipment != null) ? this.equipment.Count : 0;
    }
    
    /// <summary>
    /// Matches by member ID. A null or empty list gives false.
    /// </summary>
    public bool chkEquipment(string ID)
    {
    	if (this.equipment == null || this.equipment.Count < 1) return false;
    	
    	for (int i = 0; i < this.equipment.Count; i++)
    	{
    		if (this.equipment[i].ID == ID) return true;
    	}
    	
    	return false;
    }
    
    /// <summary>
    /// Clears both combos and resets every member's charge. With life true, life is set to 0, not
    /// to maxLife.
    /// </summary>
    public void reset(bool life)
    {
    	this.resetCombo();
    	
    	foreach (EquipmentData data in this.equipment)
		{
			data.charge.reset();
		}
		
		if (life) this.setLife(0f);
    }
    
    public float getLifeBar()
    {
    	// Plain float ratio, so maxLife 0 gives NaN or infinity.
    	return this.life / this.maxLife;
    }
    
    public float setLife(float life)
    {
    	return this.life = mUtil.range(life, 0f, this.maxLife);
    }
    
    public float setMaxLife(float life)
    {
    	// Does not re-clamp the current life, so life can stay above a lowered maxLife until the
    	// next setLife or damage.
    	return this.maxLife = life;
    }
    
    public float damageLife(float damage)
    {
    	return this.life = mUtil.range(this.life - damage, 0f, this.maxLife);
    }
    
    public float perfLife(float cure)
    {
    	return this.life = mUtil.range(this.life + cure, 0f, this.maxLife);
    }
    
    public bool isMax()
    {
    	return (this.life >= this.maxLife);
    }
    
    public void resetCombo()
    {
    	this.combo = 0;
		this.fcombo = 0;
    }
    
    public void resetFantastic()
    {
    	this.fantasticlTimer = mResource.Time.tick + Setting.Game.FantasticComboFullChargeCoolTime;
    }
    
    public void resetFever()
    {
    	this.feverSkillTimer = mResource.Time.tick + Setting.Game.FeverSkillCoolTime;
    }
    
    public void resetFever(long time)
    {
    	// The time argument is in turns, converted to ticks with OneTurnTick.
    	this.feverSkillTimer = mResource.Time.tick + (time * Setting.Game.OneTurnTick);
    }
    
    /// <summary>
    /// Each active slot is saved as "index,time,value,count" with RestertDelay added to time.
    /// Entries are joined with "|" and Base64-encoded: slot 3 at time 1000 with a delay of 500
    /// becomes "3,1500,20,2". Slots 0..64 are read, so the array must hold 65 entries.
    /// </summary>
    public string getStatusEffectSaveString()
    {
    	if (this.statusEffect == null || this.statusEffect.Length < 1) return string.Empty;
    	
    	List<string> result = new List<string>(16);
    	
    	for (int i = 0; i <= 64; i++)
    	{
    		if (this.statusEffect[i] != null && this.statusEffect[i].isActive)
    		{
    			result.Add(i + "," + (this.statusEffect[i].time + Setting.Game.RestertDelay) + "," + this.statusEffect[i].value + "," + this.statusEffect[i].count);
    		}
    	}
    	
    	return mLayout.String2Base64(string.Join("|", result.ToArray()));
    }
    
    /// <summary>
    /// Decodes the string and re-activates each listed slot. Lines with fewer than four fields or
    /// an out-of-range index are skipped. Slots not listed are left as they are, so this merges
    /// into current state rather than replacing it, and non-numeric fields make int.Parse throw.
    /// </summary>
    public void setStatusEffectSaveString(string data)
    {
    	if (data == null || data.Length < 1) return;
    	
    	data = mLayout.Base642String(data);
    	
    	List<string> temp = new List<string>(data.Split("|"[0]));
    	foreach (string line in temp)
    	{
    		string[] fields = line.Split(","[0]);
    		if (fields.Length < 4) continue;
    		
    		int index = int.Parse(fields[0]);
    		if (this.statusEffect == null || index < 0 || index >= this.statusEffect.Length) continue;
    		
    		if (this.statusEffect[index] == null)
    		{
    			this.statusEffect[index] = new StatusEffectValue(long.Parse(fields[1]), int.Parse(fields[2]), int.Parse(fields[3]));
    		}
    		else
    		{
    			this.statusEffect[index].set(long.Parse(fields[1]), int.Parse(fields[2]), int.Parse(fields[3]));
    		}
    	}
    }
    
    /// <summary>
    /// Returns the number of the first member of this attribution whose skill is still charging,
    /// meaning not on standby and not running. It returns -1 when skills are off or none is
    /// charging.
    /// </summary>
    public int isChargingSkill(mParams.Attribution att)
    {
    	if (!mResource.Game.isUseSkill) return -1;
    	if (this.equipmentAttList[(int)att].Count < 1) return -1;
		
		for (int i = 0; i < this.equipmentAttList[(int)att].Count; i++)
    	{
    		if (this.equipmentAttList[(int)att][i].charge.isGet()
    		&& !this.equipmentAttList[(int)att][i].charge.get().isStanby(true)
    		&&	!this.equipmentAttList[(int)att][i].charge.get().isRun)
    		{
    			return this.equipmentAttList[(int)att][i].number;
    		}
    	}
    	
    	return -1;
    }
    
    /// <summary>
    /// Returns the first member whose skill is on standby and not running. With flagSet the skill
    /// is marked running, so later calls skip it and getChargedSkill(att) can find it.
    /// </summary>
    public int isChargedSkill(mParams.Attribution att, bool flagSet = false)
    {
    	if (!mResource.Game.isUseSkill) return -1;
    	if (this.equipmentAttList[(int)att].Count < 1) return -1;
		
		for (int i = 0; i < this.equipmentAttList[(int)att].Count; i++)
    	{
    		if (this.equipmentAttList[(int)att][i].charge.isGet()
    		&& this.equipmentAttList[(int)att][i].charge.get().isStanby(true)
    		&& !this.equipmentAttList[(int)att][i].charge.get().isRun)
    		{
    			if (flagSet) this.equipmentAttList[(int)att][i].charge.get().isRun = true;
    			return this.equipmentAttList[(int)att][i].number;
    		}
    	}
    	
    	return -1;
    }
    
    /// <summary>
    /// Only the first network skill entry is checked. Its SID is searched across all members'
    /// charges, and the match is marked running.
    /// </summary>
    public bool isChargedSkillFlagSet(MusicScoreData.NetworkData.SkillData[] skill)
    {
    	if (!mResource.Game.isUseSkill) return false;
    	if (skill == null || skill.Length <= 0) return false;
    	if (string.IsNullOrEmpty(skill[0].skillSID)) return false;
    	
		for (int i = 0; i < this.equipment.Count; i++)
    	{
    		EquipmentData.SkillData charge = this.equipment[i].charge.search(skill[0].skillSID);
    		if (charge != null)
    		{
    			charge.isRun = true;
    			return true;
    		}
    	}
    	
    	
    	return false;
    }
    
    /// <summary>
    /// Unlike isChargedSkill, this checks only isReady and ignores whether the skill is already
    /// running.
    /// </summary>
    public int isChargedSkillNonCalc(mParams.Attribution att)
    {
    	if (!mResource.Game.isUseSkill) return -1;
    	if (this.equipmentAttList[(int)att].Count < 1) return -1;
		
		for (int i = 0; i < this.equipmentAttList[(int)att].Count; i++)
    	{
    		if (this.equipmentAttList[(int)att][i].charge.isGet()
    		&& this.equipmentAttList[(int)att][i].charge.get().isReady)
    		{
    			return this.equipmentAttList[(int)att][i].number;
    		}
    	}
    	
    	return -1;
    }


	/// <summary>
	/// For replayed units: a skill is triggered only at steps where the playback recorded one. The
	/// standby check uses isStanby(false) instead of true.
	/// </summary>
	public int isChargedSkill(mParams.Attribution att, PlayBackData data, int number, bool flagSet)
	{
	    if (!mResource.Game.isUseSkill) return -1;
	    
	    if (!string.IsNullOrEmpty(data.isGetSkill(number)))
	    {
	    	if (this.equipmentAttList[(int)att].Count < 1) return -1;
	    	
	    	for (int i = 0; i < this.equipmentAttList[(int)att].Count; i++)
	    	{
	    	    if (this.equipmentAttList[(int)att][i].charge.isGet()
	    	    &&	this.equipmentAttList[(int)att][i].charge.get().isStanby(false)
	    	    &&	!this.equipmentAttList[(int)att][i].charge.get().isRun)
	    	    {
	    	        if (flagSet) this.equipmentAttList[(int)att][i].charge.get().isRun = true;
	    	        return this.equipmentAttList[(int)att][i].number;
	    	    }
	    	}
	    }
	    
	    return -1;
	}
	
	/// <summary>
	/// True if any member of the attribution has a skill that is still charging, not running, and
	/// isReadySet. This is the one query here that also tolerates a null charge or a null current
	/// skill.
	/// </summary>
	public bool chkStanbySkill(mParams.Attribution att)
	{
		if (this.equipmentAttList[(int)att].Count < 1) return false;
		
		bool result = false;
		
		for (int i = 0; i < this.equipmentAttList[(int)att].Count; i++)
		{
			if (this.equipmentAttList[(int)att][i].charge == null) continue;
			if (this.equipmentAttList[(int)att][i].charge.get() == null) continue;
			
			if (this.equipmentAttList[(int)att][i].charge.isGet()
			&& !this.equipmentAttList[(int)att][i].charge.get().isStanby(true)
		    &&	!this.equipmentAttList[(int)att][i].charge.get().isRun
		    &&	this.equipmentAttList[(int)att][i].charge.get().isReadySet())
		    {
		    	result = true;
		    }
		}
		
		return result;
	}
	
	/// <summary>
	/// Every member of the attribution that holds a charge either gets point added or is filled to
	/// full, not just the first.
	/// </summary>
	public void chargeSkill(mParams.Attribution att, float point, bool full)
	{
		if (this.equipmentAttList[(int)att].Count < 1) return;
		
		for (int i = 0; i < this.equipmentAttList[(int)att].Count; i++)
		{
			if (this.equipmentAttList[(int)att][i].charge == null) continue;
			if (this.equipmentAttList[(int)att][i].charge.isGet())
			{
				if (full)
				{
					this.equipmentAttList[(int)att][i].charge.fullPoint();
				}
				else
				{
					this.equipmentAttList[(int)att][i].charge.addPoint(point);
				}
			}
		}
	}
	
	/// <summary>
	/// Applies network charge data. charge.num is matched against the position in the equipment
	/// list, not against the member number. If two entries target one member, the later one wins.
	/// </summary>
	public void setChargeSkill(MusicScoreData.NetworkData.ChargeData[] charge)
	{
		for (int i = 0; i < this.equipment.Count; i++)
		{
			if (this.equipment[i] == null || this.equipment[i].charge == null || !this.equipment[i].charge.isGet()) continue;
			
			for (int j = 0; j < charge.Length; j++)
			{
				if (!charge[j].isSet) continue;
				
				if (charge[j].num != i) continue;
				
				this.equipment[i].charge.get().setPoint(charge[j].point);
				this.equipment[i].charge.get().isReady = charge[j].isReady;
			}
		}
	}
    
    /// <summary>
    /// Counterpart of isChargedSkill with flagSet: returns the first skill that is both on standby
    /// and running.
    /// </summary>
    public EquipmentData.SkillData getChargedSkill(mParams.Attribution att)
    {
   		if (this.equipmentAttList[(int)att].Count < 1) return null;
		
		for (int i = 0; i < this.equipmentAttList[(int)att].Count; i++)
    	{
    		if (this.equipmentAttList[(int)att][i].charge.isGet()
    		&& this.equipmentAttList[(int)att][i].charge.get().isStanby(true)
    		&&	this.equipmentAttList[(int)att][i].charge.get().isRun)
    		{
    			return this.equipmentAttList[(int)att][i].charge.get();
    		}
    	}
    	
    	return null;
    }
	
	/// <summary>
	/// Searches every member's charge for the SID and returns the first match, or null for an empty
	/// SID.
	/// </summary>
	public EquipmentData.SkillData getChargedSkill(string sid)
	{
		if (string.IsNullOrEmpty(sid)) return null;
		
		for (int i = 0; i < this.equipment.Count; i++)
    	{
    		EquipmentData.SkillData charge = this.equipment[i].charge.search(sid);
    		if (charge != null) return charge;
    	}

		return null;
	}
    
    /// <summary>
    /// Exchanges at most one member's skill. In manual mode the candidate must be running; in
    /// automatic modes forSeal decides. The loop stops at the first successful exchange.
    /// </summary>
    public void exchangeSkill(mParams.Attribution att)
    {
    	if (this.equipmentAttList[(int)att].Count < 1) return;
		
		for (int i = 0; i < this.equipmentAttList[(int)att].Count; i++)
    	{
			if (mResource.Game.isAutomatic == GameData.AutomaticMode.None)
			{
	    		if (this.equipmentAttList[(int)att][i].charge.isGet()
	    		&&	this.equipmentAttList[(int)att][i].charge.get().isRun)
	    		{
	    			if (this.equipmentAttList[(int)att][i].charge.exchange())
	    			{
	    				break;
	    			}
	    		}
			}
			else
			{
	    		if (this.equipmentAttList[(int)att][i].charge.isGet()
	    		&&	this.equipmentAttList[(int)att][i].charge.get().forSeal())
	    		{
	    			if (this.equipmentAttList[(int)att][i].charge.exchange())
	    			{
	    				break;
	    			}
	    		}
			}
    	}
    }
    
    /// <summary>
    /// Each non-null member is written as "URI:chargeString", entries joined with ";" and
    /// Base64-encoded.
    /// </summary>
    public string getChargeDataSaveString()
    {
    	List<string> result = new List<string>(16);
    	foreach (EquipmentData data in this.equipment)
    	{
    		if (data == null) continue;
    		result.Add(data.URI + ":" + data.getChargeDataSaveString());
    	}
    	
    	return mLayout.String2Base64(string.Join(";", result.ToArray()));
    }
    
    /// <summary>
    /// Restores charge strings by URI. Every member with that URI receives the same string.
    /// </summary>
    public void setChargeDataSaveString(string data)
    {
    	if (data == null || data.Length < 1) return;
    	
    	data = mLayout.Base642String(data);
    	
    	List<string> temp = new List<string>(data.Split(";"[0]));
    	foreach (string line in temp)
    	{
    		string URI = line.Split(":"[0])[0];
    		foreach (EquipmentData d in this.equipment)
    		{
    			if (d.URI != URI) continue;
    			d.setChargeDataSaveString(line.Split(":"[0])[1]);
    		}
    	}
    }

	/// <summary>
	/// Fills empty replay slots 1..5 from other recorded slots in a fixed preference order. Slots
	/// are processed in order and filled in place, so a slot filled earlier can feed a later one.
	/// If only slot 4 is recorded, all five end up pointing at slot 4's object, sharing its list
	/// and Random. Slot 0 is not touched.
	/// </summary>
	public static PlayBackData[] InitEnemyPlayData(PlayBackData[] playData)
	{
		if (!playData[1].isSet())
		{
		    if (playData[2].isSet()) { playData[1] = playData[2]; }
		    else if (playData[3].isSet()) { playData[1] = playData[3]; }
		    else if (playData[4].isSet()) { playData[1] = playData[4]; }
		    else if (playData[5].isSet()) { playData[1] = playData[5]; }
		}
		
		if (!playData[2].isSet())
		{
		    if (playData[3].isSet()) { playData[2] = playData[3]; }
		    else if (playData[4].isSet()) { playData[2] = playData[4]; }
		    else if (playData[5].isSet()) { playData[2] = playData[5]; }
		    else if (playData[1].isSet()) { playData[2] = playData[1]; }
		}
		
		if (!playData[3].isSet())
		{
		    if (playData[4].isSet()) { playData[3] = playData[4]; }
		    else if (playData[5].isSet()) { playData[3] = playData[5]; }
		    else if (playData[2].isSet()) { playData[3] = playData[2]; }
		    else if (playData[1].isSet()) { playData[3] = playData[1]; }
		}

		if (!playData[4].isSet())
		{
		    if (playData[5].isSet()) { playData[4] = playData[5]; }
		    else if (playData[3].isSet()) { playData[4] = playData[3]; }
		    else if (playData[2].isSet()) { playData[4] = playData[2]; }
		    else if (playData[1].isSet()) { playData[4] = playData[1]; }
		}
		
		if (!playData[5].isSet())
		{
		    if (playData[4].isSet()) { playData[5] = playData[4]; }
		    else if (playData[3].isSet()) { playData[5] = playData[3]; }
		    else if (playData[2].isSet()) { playData[5] = playData[2]; }
		    else if (playData[1].isSet()) { playData[5] = playData[1]; }
		}
		
		return playData;
	}
	
	/// <summary>
	/// Writes slots 1..5 as "i:v1,v2,…" with each value times 100, truncated. Empty slots become
	/// "i:". When isSave is set and the share of positive values is below PlayDataMinMiss, the
	/// values are dropped: 3 zeros out of 10 gives 0.7. The skill, fever and fantastic buffers are
	/// not saved.
	/// </summary>
	public static string getPlayBackSaveString(PlayBackData[] playData, bool isSave)
    {
    	if (playData == null) return string.Empty;
    	
    	List<string> result = new List<string>(16);
    	
    	for (int i = 1; i < playData.Length; i++)
    	{
    		if (playData[i] == null || playData[i].data == null || playData[i].data.Count <= 0)
    		{
    			result.Add(i + ":");
    			continue;
    		}
    		
    		int missCount = 0;
    		List<string> list = new List<string>(256);
    		foreach (float f in playData[i].data)
    		{
    			list.Add(string.Empty + (int)(f * 100));
    			if ((int)(f * 100) <= 0) missCount++;
    		}
    		
    		result.Add(i + ":" + ((isSave && ((float)(list.Count - missCount) / (float)list.Count) < Setting.Game.PlayDataMinMiss) ? string.Empty : string.Join(",", list.ToArray())));
    	}

    	return mLayout.String2Base64(string.Join("|", result.ToArray()));
    }

    /// <summary>
    /// Always returns six fresh slots, so empty text yields six empty replays. Lines with an empty
    /// side or an out-of-range slot are skipped. Values are divided by 100, so "2:85,0,120" fills
    /// slot 2 with 0.85, 0 and 1.2.
    /// </summary>
    public static PlayBackData[] setPlayBackSaveString(string text)
    {
    	PlayBackData[] playData = new PlayBackData[6];
    	for (int i = 0; i <= 5; i++)
    	{
    		playData[i] = new PlayBackData();
    	}

		if (string.IsNullOrEmpty(text)) return playData; 
		
    	text = mLayout.Base642String(text);
    	
    	string[] data = text.Split("|"[0]);
    	
    	foreach (string line in data)
    	{
    		if (string.IsNullOrEmpty(line)) continue;
    		
    		string[] d = line.Split(":"[0]);
    		
    		if (d.Length < 2 || string.IsNullOrEmpty(d[0]) || string.IsNullOrEmpty(d[1])) continue;
    		
    		int slot = int.Parse(d[0]);
    		if (slot < 0 || slot >= playData.Length) continue;
    		
    		PlayBackData pb = new PlayBackData();
    		string[] myplay = d[1].Split(","[0]);
    		
    		foreach (string l in myplay)
    		{
    			pb.data.Add(int.Parse(l) / 100f);
    		}
    		
    		playData[slot] = pb;
    	}
    	
    	return playData;
    }
    
    /// <summary>
    /// Writes runtime state and then the base record under keys prefixed with this ID.
    /// Dictionary.Add throws if a key is already present, such as two characters with the same ID.
    /// Life is stored as a ratio and only when maxLife is non-zero.
    /// </summary>
    public Dictionary<string, object> getQuery(Dictionary<string, object> query)
    {
    	if (this.maxLife != 0f) query.Add(this.ID + "_Life", ((double)this.life / (double)this.maxLife));
    	query.Add(this.ID + "_Combo", (long)this.combo);
    	query.Add(this.ID + "_FCombo", (long)this.fcombo);
    	query.Add(this.ID + "_Fever", this.feverSkillTimer);
    	query.Add(this.ID + "_Fantastic", this.fantasticlTimer);
    	query.Add(this.ID + "_SkillCharge", this.getChargeDataSaveString());
    	query.Add(this.ID + "_StatusEffect", this.getStatusEffectSaveString());
    	query.Add(this.ID + "_PlayBack", getPlayBackSaveString(this.playData, false));
    	
    	query.Add(this.ID + "_BaseID", this.ID);
    	query.Add(this.ID + "_BaseName", this.userName);
    	// The unit name goes under _BaseUnit, which setBaseQuery stores as "Unit". EquipmentName
    	// travels separately under _BaseEquipmentName.
    	query.Add(this.ID + "_BaseUnit", this.name);
    	query.Add(this.ID + "_BaseExp", this.exp);
    	query.Add(this.ID + "_BaseRating", (long)this.rating);
    	query.Add(this.ID + "_BaseVersion", (long)this.version);
    	query.Add(this.ID + "_BasePoint", this.point);
    	query.Add(this.ID + "_BaseTalk", (long)this.talk);
    	query.Add(this.ID + "_BaseImage", this.image);
    	query.Add(this.ID + "_BaseColor", this.color);
    	query.Add(this.ID + "_BasePlayBack", (this.data.Has("PlayBack")) ? this.data.GetString("PlayBack") : string.Empty);
    	query.Add(this.ID + "_BaseEquipment", (this.data.Has("Equipment")) ? this.data.GetString("Equipment") : string.Empty);
    	query.Add(this.ID + "_BaseEquipmentName", (this.data.Has("EquipmentName")) ? this.data.GetString("EquipmentName") : string.Empty);
    	
    	return query;
    }
    
    public void setQuery(Dictionary<string, object> query)
    {
    	// Rebuilds life from the ratio times the current maxLife, truncated to int, so maxLife
    	// must already be set: 0.5 × 999 gives 499. The casts expect the boxed long values
    	// getQuery stored.
    	if (query.ContainsKey(this.ID + "_Life")) this.life = (int)((double)query[this.ID + "_Life"] * this.maxLife);
    	if (query.ContainsKey(this.ID + "_Combo")) this.combo = (int)(long)query[this.ID + "_Combo"];
    	if (query.ContainsKey(this.ID + "_FCombo")) this.fcombo = (int)(long)query[this.ID + "_FCombo"];
    	if (query.ContainsKey(this.ID + "_Fever")) this.feverSkillTimer = (long)query[this.ID + "_Fever"];
    	if (query.ContainsKey(this.ID + "_Fantastic")) this.fantasticlTimer = (long)query[this.ID + "_Fantastic"];
    	if (query.ContainsKey(this.ID + "_SkillCharge"))
    	{
    		this.setChargeDataSaveString((string)query[this.ID + "_SkillCharge"]);
    	}
    	
    	if (query.ContainsKey(this.ID + "_StatusEffect"))
    	{
    		this.setStatusEffectSaveString((string)query[this.ID + "_StatusEffect"]);
    	}
    	
    	
    	if (query.ContainsKey(this.ID + "_PlayBack"))
    	{
    		this.playData = CharaData.setPlayBackSaveString((string)query[this.ID + "_PlayBack"]);
    	}
    }

    /// <summary>
    /// Replaces the record with a new UserMeta object and copies only the keys present in the
    /// query. Counts stored as long are unboxed, then narrowed to int.
    /// </summary>
    public void setBaseQuery(string id, Dictionary<string, object> query)
    {
		this.data = KiiWrapper
		.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save).NewKiiObject();

		if (query.ContainsKey(id + "_BaseID")) this.data["ID"] = query[id + "_BaseID"];
    	if (query.ContainsKey(id + "_BaseName")) this.data["Name"] =  query[id + "_BaseName"];
    	if (query.ContainsKey(id + "_BaseUnit")) this.data["Unit"] = query[id + "_BaseUnit"];
    	if (query.ContainsKey(id + "_BaseExp")) this.data["Exp"] = (long)query[(id + "_BaseExp")];
    	if (query.ContainsKey(id + "_BaseRating")) this.data["Rating"] = (int)(long)query[(id + "_BaseRating")];
    	if (query.ContainsKey(id + "_BaseVersion")) this.data["Version"] = (int)(long)query[(id + "_BaseVersion")];
    	if (query.ContainsKey(id + "_BasePoint")) this.data["Point"] = (long)query[(id + "_BasePoint")];
    	if (query.ContainsKey(id + "_BaseTalk")) this.data["Talk"] = (int)(long)query[(id + "_BaseTalk")];
    	if (query.ContainsKey(id + "_BaseImage")) this.data["Image"] = query[(id + "_BaseImage")];
    	if (query.ContainsKey(id + "_BaseColor")) this.data["Color"] = query[(id + "_BaseColor")];
    	if (query.ContainsKey(id + "_BasePlayBack")) this.data["PlayBack"] = query[(id + "_BasePlayBack")];
    	if (query.ContainsKey(id + "_BaseEquipment")) this.data["Equipment"] = query[(id + "_BaseEquipment")];
    	if (query.ContainsKey(id + "_BaseEquipmentName")) this.data["EquipmentName"] = query[(id + "_BaseEquipmentName")];
    }
    

    public CharaData(string id, Dictionary<string, object> query)
    {
    	// Reflesh then parses the copied base equipment and playback.
    	this.setBaseQuery(id, query);
    	this.Reflesh();
    }
    
    /// <summary>
    /// Lightweight ranking entry. No equipment is parsed and no stats are computed, so equipment
    /// stays null and image falls back to the file name taken from the given path.
    /// </summary>
    public CharaData(string id, string name, string image, int rank, long score)
    {
		this.data = KiiWrapper
		.Bucket(Setting.Bucket.App.DummyUserList, KiiWrapper.SaveLevel.Save).NewKiiObject();
		
		this.ID = id;
    	this.name = name;
    	this.imageHost = Path.GetFileName(image);
    	this.ranking = rank;
    	this.point = score;
    }

    /// <summary>
    /// Uses the base keys as slot 0. Records from a newer app version get dummy equipment instead
    /// of being parsed. The full stat chain and replay load run in both cases.
    /// </summary>
    public CharaData(KiiWrapperObject user)
    {
    	this.data = user;
    	this.number = 0;
    	
    	if (this.version > mResource.Instance.scene.AppVersion)
	    {
			this.name = this.data.GetString("EquipmentName");
			this.equipment = EquipmentData.GetString2EquipmentDummy();
		}
		else
		{
    		this.name = this.data.GetString("EquipmentName");
    		this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment"));
    	}
    	
    	this.setSupport();
        this.setParamater();
        this.setAttribution();
        this.setAbility();
        this.setSkill();
        this.setStatusEffect();
        this.setAbilityParams();
        this.setSpecialSkill();
        this.setRank();
        this.setRankSup();
        this.setCalcParams();
        
        this.playData = CharaData.setPlayBackSaveString(this.data.Has("PlayBack") ? this.data.GetString("PlayBack") : null);
    }
        
    /// <summary>
    /// Uses the numbered slot when its name is non-empty, otherwise the base keys. When a slot is
    /// used, it is copied into the shared record's base keys.
    /// </summary>
    public CharaData(KiiWrapperObject user, int number)
    {
    	this.data = user;
    	this.number = number;
    	
    	if (this.version > mResource.Instance.scene.AppVersion)
	    {
			if (string.IsNullOrEmpty(this.data.GetString("EquipmentName" + (number + 1))))
			{
				this.name = this.data.GetString("EquipmentName");
	    		this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment"));
			}
			else
			{
				this.name = this.data.GetString("EquipmentName" + (number + 1));
				this.equipment = EquipmentData.GetString2EquipmentDummy();
				this.data["Equipment"] = this.data.GetString("Equipment" + (number + 1));
				this.data["EquipmentName"] = this.data.GetString("EquipmentName" + (number + 1));
			}
		}
		else
		{
			if (string.IsNullOrEmpty(this.data.GetString("EquipmentName" + (number + 1))))
			{
				this.name = this.data.GetString("EquipmentName");
	    		this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment"));
			}
			else
			{
	    		this.name = this.data.GetString("EquipmentName" + (number + 1));
	    		this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment" + (number + 1)));
	    		this.data["Equipment"] = this.data.GetString("Equipment" + (number + 1));
				this.data["EquipmentName"] = this.data.GetString("EquipmentName" + (number + 1));
	    	}
    	}
    	
    	this.setSupport();
        this.setParamater();
        this.setAttribution();
        this.setAbility();
        this.setSkill();
        this.setStatusEffect();
        this.setAbilityParams();
        this.setSpecialSkill();
        this.setRank();
        this.setRankSup();
        this.setCalcParams();
        
        this.playData = CharaData.setPlayBackSaveString(this.data.Has("PlayBack") ? this.data.GetString("PlayBack") : null);
    }

    /// <summary>
    /// exp is written before parsing, so the level-based equipCount and the support exp cap use the
    /// given exp. Without useSupport, foreign members are removed instead of numbered. setSupport
    /// is skipped in that case, so member numbers keep their parsed values and supportNum stays 0.
    /// </summary>
    public CharaData(KiiWrapperObject user, int number, bool useSupport, long exp)
    {
    	this.data = user;
    	this.number = number;
    	this.exp = exp;
    	
    	if (this.version > mResource.Instance.scene.AppVersion)
	    {
			if (string.IsNullOrEmpty(this.data.GetString("EquipmentName" + (number + 1))))
			{
				this.name = this.data.GetString("EquipmentName");
	    		this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment"));
			}
			else
			{
				this.name = this.data.GetString("EquipmentName" + (number + 1));
				this.equipment = EquipmentData.GetString2EquipmentDummy();
				this.data["Equipment"] = this.data.GetString("Equipment" + (number + 1));
				this.data["EquipmentName"] = this.data.GetString("EquipmentName" + (number + 1));
			}
		}
		else
		{
			if (string.IsNullOrEmpty(this.data.GetString("EquipmentName" + (number + 1))))
			{
				this.name = this.data.GetString("EquipmentName");
	    		this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment"));
			}
			else
			{
	    		this.name = this.data.GetString("EquipmentName" + (number + 1));
	    		this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment" + (number + 1)));
	    		this.data["Equipment"] = this.data.GetString("Equipment" + (number + 1));
				this.data["EquipmentName"] = this.data.GetString("EquipmentName" + (number + 1));
	    	}
    	}
    	
    	if (useSupport) this.setSupport();
    	else this.ignoreSupport();
        this.setParamater();
        this.setAttribution();
        this.setAbility();
        this.setSkill();
        this.setStatusEffect();
        this.setAbilityParams();
        this.setSpecialSkill();
        this.setRank();
        this.setRankSup();
        this.setCalcParams();
        
        this.playData = CharaData.setPlayBackSaveString(this.data.Has("PlayBack") ? this.data.GetString("PlayBack") : null);
    }

    /// <summary>
    /// Loads slot useNum. In the current-version branch it is copied into slot number and then into
    /// the base keys. The newer-version branch copies slot useNum straight into the base keys and
    /// leaves slot number untouched.
    /// </summary>
    public CharaData(KiiWrapperObject user, int number, int useNum)
    {
    	this.data = user;
    	this.number = number;
    	
    	if (this.version > mResource.Instance.scene.AppVersion)
    	{
    		this.name = this.data.GetString("EquipmentName" + (useNum + 1));
    		this.equipment = EquipmentData.GetString2EquipmentDummy();
    		this.data["Equipment"] = this.data.GetString("Equipment" + (useNum + 1));
			this.data["EquipmentName"] = this.data.GetString("EquipmentName" + (useNum + 1));
		}
		else
		{
    		this.name = this.data.GetString("EquipmentName" + (useNum + 1));
    		this.equipment = EquipmentData.GetString2Equipment(this.data.GetString("Equipment" + (useNum + 1)));
    		this.data["EquipmentName" + (number + 1)] = this.data.GetString("EquipmentName" + (useNum + 1));
    		this.data["Equipment" + (number + 1)] = this.data.GetString("Equipment" + (useNum + 1));
    		this.data["Equipment"] = this.data.GetString("Equipment" + (number + 1));
			this.data["EquipmentName"] = this.data.GetString("EquipmentName" + (number + 1));
    	}
    	
    	this.setSupport();
        this.setParamater();
        this.setAttribution();
        this.setAbility();
        this.setSkill();
        this.setStatusEffect();
        this.setAbilityParams();
        this.setSpecialSkill();
        this.setRank();
        this.setRankSup();
        this.setCalcParams();
        
        this.playData = CharaData.setPlayBackSaveString(this.data.Has("PlayBack") ? this.data.GetString("PlayBack") : null);
    }
    
    /// <summary>
    /// Difference of working stats, next minus prev. Any other parameter gives 0.
    /// </summary>
    public static long diffParamater(mParams.Paramater param, CharaData prev, CharaData next)
    {
    	if (param == mParams.Paramater.Perf) return next.perf - prev.perf;
    	if (param == mParams.Paramater.Light) return next.light - prev.light;
    	if (param == mParams.Paramater.Dark) return next.dark - prev.dark;
    	if (param == mParams.Paramater.Fire) return next.fire - prev.fire;
    	if (param == mParams.Paramater.Water) return next.water - prev.water;
    	if (param == mParams.Paramater.Leaf) return next.leaf - prev.leaf;
    	return 0;
    }
    
    /// <summary>
    /// Builds "name ( skill skill  ) " for each member, for logging.
    /// </summary>
    public string LogEquipment()
    {
    	string log = string.Empty;
    	foreach (EquipmentData e in this.equipment)
    	{
    		string skills = string.Empty;
    		foreach (EquipmentData.SkillData s in e.skill)
    		{
    			skills += s.skill.text.name + " ";
    		}
    		
    		log += e.name + " ( " + skills + " ) ";
    	}
		return log;
    }
    
    /// <summary>
    /// Averages the levels of members owned by data.ID, dividing by data.equipCount rather than by
    /// the number of owned members. The result is floored, clamped to 1..maxLevel, and then exp is
    /// clamped to at most that level's exp. Own levels 20, 22 and 24 with equipCount 3 give level
    /// 22.
    /// </summary>
    public static long getSupportExp(long exp, CharaData data, int maxLevel)
    {
        int beforeLevel = 0;
        
        for (int i = 0; i < data.equipment.Count; i++)
        {
            if (data.equipment[i] == null) continue;

            if (!string.IsNullOrEmpty(data.equipment[i].parentID) && data.equipment[i].parentID != data.ID) continue;

            beforeLevel += data.equipment[i].level;
        }
        
        beforeLevel = mUtil.range(Mathf.FloorToInt((float)beforeLevel / (float)data.equipCount), 1, maxLevel);
        
        return mUtil.range(exp, 1L, mParams.Level2Exp(beforeLevel));
    }
    
    /// <summary>
    /// Builds a CharaData for each numbered slot up to 100 and keeps the best attribution match for
    /// the song. With &gt;=, ties go to the later slot. An unknown or empty song returns slot 0.
    /// Each build overwrites the base keys, so the winner's slot is copied back at the end.
    /// </summary>
    public static CharaData BestMatchingChara(KiiWrapperObject user, string musicID)
    {
    	int maxval = 0;
		CharaData result = new CharaData(user, 0);
		
		if (string.IsNullOrEmpty(musicID) || !Setting.Music.Data.ContainsKey(musicID))
		{
			return result;
		}
		
		
		for (int i = 1; i <= 100; i++)
    	{
    		if (!user.Has("Equipment" + i)) break;
    		
    		CharaData data = new CharaData(user, i - 1);
    		
			int val = mParams.getAttributionMatch(data, musicID);
			if (val >= maxval)
			{
				maxval = val;
				result = data;
			}
    	}
    	
    	if (!string.IsNullOrEmpty(user.GetString("EquipmentName" + (result.number + 1))))
    	{
    		user["Equipment"] = user.GetString("Equipment" + (result.number + 1));
    		user["EquipmentName"] = user.GetString("EquipmentName" + (result.number + 1));
    	}
    	
    	return result;
    }


	/// <summary>
	/// Overwrites identity and progress on the given record with the caller's ID and name, zeroed
	/// stats and the current app version, then builds slot maxCount from it.
	/// </summary>
	public static CharaData GetDummyCharaData(KiiWrapperObject user, UserData myData, int maxCount)
	{
        user["ID"] = myData.ID;
        user["Name"] = myData.name;
        user["PlayLevel"] = 0;
        user["Rating"] = 0;
        user["Point"] = 0;
        user["Exp"] = 0;
        user["Plus"] = 0;
        user["Version"] = mResource.Instance.scene.AppVersion;
        user["EventImage"] = null;
        
		return new CharaData(user, maxCount);
	}
	
	/// <summary>
	/// Builds a new record holding one unit in the base keys, with PlayLevel 1 and zeroed progress,
	/// and parses it.
	/// </summary>
	public static CharaData GetCharaData(string id, string uri, string name, string unitName, string data, int version)
	{
		KiiWrapperObject user = KiiWrapper
		.Bucket(Setting.Bucket.App.DummyUserList, KiiWrapper.SaveLevel.Save).NewKiiObject();
		
        user["ID"] = id;
        user["URI"] = uri;
        user["Name"] = name;
        user["PlayLevel"] = 1;
        user["Rating"] = 0;
        user["Point"] = 0;
        user["Exp"] = 0;
        user["Plus"] = 0;
        user["Version"] = version;
        user["EventImage"] = null;
        user["EquipmentName"] = unitName;
        user["Equipment"] = data;

		CharaData me = new CharaData(user);
        
		return me;
	}
    
    public static CharaData GetCharaData(
    string id,
    string uri,
    string name,
    string unitName,
    string data,
    int playLevel,
    int rating,
    long point,
    long exp,
    int version,
    bool isLocal,
    bool isDummy
    )
    {
		KiiWrapperObject user = KiiWrapper
		.Bucket(Setting.Bucket.App.DummyUserList, KiiWrapper.SaveLevel.Save).NewKiiObject();
		
        user["ID"] = id;
        user["URI"] = uri;
        user["Name"] = name;
        user["PlayLevel"] = playLevel;
        user["Rating"] = rating;
        user["Point"] = point;
        user["Exp"] = exp;
        user["Plus"] = 0;
        user["Version"] = version;
        user["EventImage"] = null;
        user["EquipmentName"] = unitName;
        user["Equipment"] = data;
        
        // The flags are set by the initializer after the constructor has already run, so the stat
        // chain sees isDummy as false and equipCount is still level-based at that point.
        return new CharaData(user)
        {
        	isLocal = isLocal,
        	isDummy = isDummy
        };
    }

	/// <summary>
	/// Returns maxCount units. Slots without a name are built through the useNum constructor from
	/// slot 1, which copies slot 1 into that slot number inside the record.
	/// </summary>
	public static List<CharaData> GetCharaData(KiiWrapperObject user, int maxCount)
	{
		List<CharaData> result = new List<CharaData>();

		for (int i = 0; i < maxCount; i++)
        {
            if (user.Has("EquipmentName" + (i + 1))) result.Add(new CharaData(user, i));
            else result.Add(new CharaData(user, i, 0));
        }
		return result;
	}
	
	public static CharaData GetCharaData(KiiWrapperObject user)
	{
		return new CharaData(user);
	}
	
	public static CharaData GetCharaDataWithNumber(KiiWrapperObject user, int use)
	{
		// number and useNum are equal, so the slot copies onto itself and then into the base keys.
		return new CharaData(user, use, use);
	}

    public static CharaData GetCharaDataWithNumber(KiiWrapperObject user)
    {
        // Builds the unit chosen by "UseChara", defaulting to slot 0.
        return new CharaData(user, (user.Has("UseChara") ? user.GetInt("UseChara") : 0));
    }

    /// <summary>
    /// Makes an independent record from the current in-memory values. Equipment is re-serialized
    /// with GetEquipment2String, "Rating" is taken from the ranking field, and the unit name is
    /// used for both "Name" and "EquipmentName". Runtime state is not carried.
    /// </summary>
    public static CharaData CloneCharaData(CharaData me)
    {
		KiiWrapperObject user = KiiWrapper
		.Bucket(Setting.Bucket.App.DummyUserList, KiiWrapper.SaveLevel.Save).NewKiiObject();
		
        user["ID"] = me.ID;
        user["Name"] = me.name;
        user["PlayLevel"] = me.playLevel;
        user["Rating"] = me.ranking;
        user["Point"] = me.point;
        user["Exp"] = me.exp;
        user["Plus"] = 0;
        user["Version"] = me.version;
        user["EventImage"] = null;
        user["EquipmentName"] = me.name;
        user["Equipment"] = EquipmentData.GetEquipment2String(me.equipment);
        

		return new CharaData(user);
    }
	
}
