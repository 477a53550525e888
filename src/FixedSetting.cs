/*
 * Holds the game's fixed data records as nested value types. It starts with tables of resource and
 * download paths, then has one struct for each kind of record: skills, abilities, equipment,
 * towers, music, maps, media and more. Each record is filled entirely through its constructor.
 * Most records pair a TextData, whose dictionaries are keyed "Japanese" and "English" and read
 * through Localization.language, with a data struct that turns raw columns into typed fields.
 * Those columns become lists split on commas, hour and minute pairs split on colons, and names
 * derived by prefixing or replacing text. A few members compute their answer at read time:
 * availability windows against the current UTC Unix time, broadcast and viewing windows at a fixed
 * hour offset, prices that drop to zero in test or demo scenes, and quest names formatted from
 * Setting tables, so their results depend on the clock, scene flags and loaded tables at the
 * moment of the call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// FixedSetting has no fields of its own; it only groups the nested types, so code elsewhere names
/// them as FixedSetting.Skill, FixedSetting.Music and so on.
/// </summary>
public struct FixedSetting {

	/// <summary>
	/// Paths here carry no file extension. They are plain static strings, so a reassignment
	/// anywhere is seen by every later reader.
	/// </summary>
	public struct CSVData {
		public static string SkillDataPath		= "Data/SkillData";
		public static string AbilityDataPath	= "Data/AbilityData";
		public static string EquipmentDataPath	= "Data/EquipmentData";
		public static string MusicDataPath		= "Data/MusicData";
		public static string ArtistDataPath 	= "Data/ArtistData";
		public static string DummyUserDataPath	= "Data/DummyUserData";
		public static string EventUserDataPath	= "Data/EventUserData";
		public static string AdDataPath 		= "Data/AdvertiseData";
		public static string AdEventPath 		= "Data/EventData";
		public static string ItemDataPath 		= "Data/ItemData";
		public static string MapDataPath 		= "Data/MapData";
		public static string MapEventDataPath 	= "Data/MapEventData";
		public static string PresentDataPath 	= "Data/PresentData";
		public static string CodeListPath 		= "Data/CodeList";
		public static string TutorialDataPath 	= "Data/TutorialData";
		public static string HelpDataPath 		= "Data/HelpData";
		public static string BattleTowerDataPath= "Data/BattleTowerData";
		public static string EventTowerDataPath= "Data/EventTowerData";
		public static string TunerDataPath 		= "Data/TunerData";
		public static string FusionDataPath 	= "Data/FusionData";
		public static string FamousDataPath		= "Data/FamousPlayerData";
		public static string ColQuestPath		= "Data/ColQuestData";
		public static string SkillConditionPath	= "Data/SkillConditionData";
		public static string NGWordDataPath		= "Data/NGWordData";
		public static string MediaDataPath		= "Data/MediaData";
		public static string MediaEventPath		= "Data/MediaEventData";
	}

	/// <summary>
	/// Test and Main declare the same field names, so a caller picks a set by choosing the nested
	/// struct. Test's CSV names lack the "Main" suffix that Main uses. The skybox, model, skybox
	/// name and stage entries are identical in both.
	/// </summary>
	public struct DLData {
		public struct Test {
			public static string BaseDataPath = "/ast/BaseData.csv";
			public static string EventPath = "/data/EventData.csv";
			public static string EventMapPath = "/data/MapEventData.csv";
			public static string EventUserPath = "/data/EventUserData.csv";
			public static string MusicPath = "/data/MusicData.csv";
			public static string ArtistPath = "/data/ArtistData.csv";
			public static string PresentPath = "/data/PresentData.csv";
			public static string CodeListPath = "/data/CodeList.csv";
			public static string EventTowerDataPath = "/data/EventTowerData.csv";

			/// <summary>
			/// DataAssetPath is the only bundle name that differs between Test and Main.
			/// </summary>
			public static string DataAssetPath = "test.unity3d";
			public static string SkyBoxPath = "skyboxes.unity3d";
			public static string ModelPath = "unitychan.unity3d";
			public static string UseSkybox = "Night_City_Skybox";
			public static string StagePath = "VRStage.unity3d";

			/// <summary>
			/// Only Test declares TestMoviePath, so code that reads it must go through DLData.Test.
			/// </summary>
			public static string TestMoviePath = "/movie";
		}

		public struct Main {
			public static string BaseDataPath = "/ast/BaseData.csv";
			public static string EventPath = "/data/EventDataMain.csv";
			public static string EventMapPath = "/data/MapEventDataMain.csv";
			public static string EventUserPath = "/data/EventUserDataMain.csv";
			public static string MusicPath = "/data/MusicDataMain.csv";
			public static string ArtistPath = "/data/ArtistDataMain.csv";
			public static string PresentPath = "/data/PresentDataMain.csv";
			public static string CodeListPath = "/data/CodeListMain.csv";
			public static string EventTowerDataPath = "/data/EventTowerDataMain.csv";

			public static string DataAssetPath = "main.unity3d";
			public static string SkyBoxPath = "skyboxes.unity3d";
			public static string ModelPath = "unitychan.unity3d";
			public static string UseSkybox = "Night_City_Skybox";
			public static string StagePath = "VRStage.unity3d";
		}
	}

	/// <summary>
	/// A named condition record: an ID, an image, localized text and up to three condition entries
	/// joined by one ConditionType.
	/// </summary>
	public struct SkillCondition {
		/// <summary>
		/// The values are numbered explicitly from 0 to 18. None is the value ConditionData's
		/// constructor treats as an empty slot, so a built condition list never holds a None entry.
		/// </summary>
		public enum Type {
			None			= 0,
			LifeLess		= 1,
			LifeGreater		= 2,
			LifeLower		= 3,
			LifeHigher		= 4,
			LifeLowerAndRangeLess	= 5,
			LifeLowerAndRangeGreater	= 6,
			LifeHigherAndRangeLess	= 7,
			LifeHigherAndRangeGreater	= 8,
			MyLifeIsMax		= 9,
			EnemyLifeIsMax	= 10,
			MyStatus		= 11,
			EnemyStatus		= 12,
			IncludeGroup	= 13,
			IncludeAttribute= 14,
			ExcludeGroup	= 15,
			ExcludeAttribute= 16,
			AllGroup		= 17,
			AllAttribute	= 18,
		}

		/// <summary>
		/// OR is 0 and AND is 1 by declaration order, so a default ConditionData carries OR.
		/// </summary>
		public enum ConditionType {
			OR,
			AND,
		}

		public string ID;
		public string image;
		public ConditionData condition;
		public TextData text;

		/// <summary>
		/// Only the ten-argument constructor creates the list; a default ConditionData has data set
		/// to null.
		/// </summary>
		public struct ConditionData {
			/// <summary>
			/// The field is spelled conditonType, and code elsewhere must use that spelling.
			/// </summary>
			public ConditionType conditonType;

			/// <summary>
			/// One test of a condition. Which of intData and stringData a given Type uses is
			/// decided by the code that evaluates it; this struct only carries both.
			/// </summary>
			public struct ConditionMeta {
				public Type type;
				public int intData;
				public string stringData;

				public ConditionMeta(Type type, int intData, string stringData)
				{
					this.type = type;
					this.intData = intData;
					this.stringData = stringData;
				}
			}
			/// <summary>
			/// Entries keep slot order, first to third, with empty slots removed.
			/// </summary>
			public List<ConditionMeta> data;

			/// <summary>
			/// Reads three fixed slots and keeps only those whose type is not None, so data holds
			/// zero to three entries. For example, (AND, LifeLess, 30, "", None, 0, "", MyStatus,
			/// 0, "x") gives two entries, LifeLess then MyStatus, and the middle slot's int and
			/// string are discarded.
			/// </summary>
			public ConditionData(ConditionType conditionType,
				Type type1,
				int intData1,
				string stringData1,
				Type type2,
				int intData2,
				string stringData2,
				Type type3,
				int intData3,
				string stringData3)
			{
				conditonType = conditionType;
				// A new list is created for each construction. Copying the struct later copies
				// only the reference, so copies share and mutate the same list.
				data = new List<ConditionMeta>();
				if (type1 != Type.None)
				{
					data.Add(new ConditionMeta(type1, intData1, stringData1));
				}
				if (type2 != Type.None)
				{
					data.Add(new ConditionMeta(type2, intData2, stringData2));
				}
				if (type3 != Type.None)
				{
					data.Add(new ConditionMeta(type3, intData3, stringData3));
				}
			}
		}

		/// <summary>
		/// Both dictionaries receive exactly the keys "Japanese" and "English". The getters index
		/// with Localization.language, so any other language value throws KeyNotFoundException, and
		/// a default TextData has null dictionaries.
		/// </summary>
		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			/// <summary>
			/// The language is read on every access, so a language switch changes the result
			/// without rebuilding the record.
			/// </summary>
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}

		/// <summary>
		/// The parameters take text before condition, the reverse of the field order, so callers
		/// must pass the TextData third.
		/// </summary>
		public SkillCondition(string id, string image, TextData text, ConditionData condition) {
			ID = id;
			this.image = image;
			this.text = text;
			this.condition = condition;
		}
	}

	public struct Skill {
		
		/// <summary>
		/// Attack through Condition are numbered 0 to 3 explicitly; StatusRemove follows implicitly
		/// as 4.
		/// </summary>
		public enum Type {
			Attack = 0,
			Cure = 1,
			Status = 2,
			Condition = 3,
			StatusRemove,
		}
		/// <summary>
		/// This skill-level Target is stored in SkillData.targetType, alongside the separate
		/// mParams.Target stored in SkillData.target; the two are different enums.
		/// </summary>
		public enum Target {
			ALL,
			ONE,
			ME,
		}
		public enum SoundTiming {
			Before,
			After,
		}
		
		public enum AnimationType {
			Stay,Move,
		}
		
		public enum AnimationPosition {
			Ground,Sky,UptoTheSky,
		}
		
		public string ID;
		public string image;
		public SkillData skill;
		public TextData text;
		public SoundData sound;
		public EffectData effect;

		/// <summary>
		/// Plain field storage for a skill's numbers and links. additionalSkill and conditionID are
		/// IDs kept as strings, and nothing here checks them against other tables.
		/// </summary>
		public struct SkillData {
			public string script;
			public Type type;
			public int cost;
			public int power;
			public int success;
			public int length;
			public int cap;
			public Target targetType;
			public mParams.Target target;
			public mParams.Attribution attribution;
			public mParams.StatusEffect condition;
			public string additionalSkill;
			public string conditionID;
			/// <summary>
			/// Parameters arrive as cost, power, cap, success, length, then target before
			/// targetType. Callers must pass cap before success, which differs from the field
			/// declaration order.
			/// </summary>
			public SkillData(string script, Type type, int cost, int power, int cap, int success, int length,mParams.Target target,Target targetType,mParams.Attribution attribution, mParams.StatusEffect condition, string additionalSkill, string conditionID) {
				this.script = script;
				this.type = type;
				this.cost = cost;
				this.power = power;
				this.success = success;
				this.length = length;
				this.cap = cap;
				this.targetType = targetType;
				this.target = target;
				this.attribution = attribution;
				this.condition = condition;
				this.additionalSkill = additionalSkill;
				this.conditionID = conditionID;
			}
		}

		/// <summary>
		/// Holds a sound reference string and whether it plays Before or After, as chosen by the
		/// caller.
		/// </summary>
		public struct SoundData {
			public string data;
			public SoundTiming timing;
			public SoundData(string data,SoundTiming timing) {
				this.data = data;
				this.timing = timing;
			}
		}

		/// <summary>
		/// time is kept as given, and ftime is a float computed from it once at construction.
		/// </summary>
		public struct EffectData {
			public string data;
			public AnimationType type;
			public int time;
			public float ftime;
			public AnimationPosition position;
			public Color color;
			/// <summary>
			/// Parameters arrive as data, time, color, type, position, which differs from field
			/// order; color sits between time and type.
			/// </summary>
			public EffectData(string data,int time, Color color,AnimationType type, AnimationPosition position) {
				this.data = data;
				this.type = type;
				this.time = time;
				this.position = position;
				this.color = color;
				// ftime is derived here through mUtil.ms2s only. Assigning time after construction
				// leaves ftime holding the old value.
				ftime = mUtil.ms2s (time);
			}
		}
		
		/// <summary>
		/// Adds a third dictionary, messageData, with the same two keys. name, text and message all
		/// throw for a language other than the two stored.
		/// </summary>
		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public Dictionary<string, string> messageData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN, string messageJP, string messageEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				messageData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				messageData["Japanese"] = messageJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
				messageData["English"] = messageEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
			public string message { get{ return messageData[Localization.language]; } }
		}
		
		/// <summary>
		/// Arguments arrive as text, skill, sound, effect and are stored unchanged; the nested
		/// structs are copied by value, but their dictionaries are shared references.
		/// </summary>
		public Skill(string id, string image, TextData text, SkillData skill,SoundData sound,EffectData effect) {
			ID = id;
			this.image = image;
			this.skill = skill;
			this.text = text;
			this.sound = sound;
			this.effect = effect;
		}
	}

	public struct Ability {
		
		/// <summary>
		/// Params through Move are numbered 0 to 7 explicitly.
		/// </summary>
		public enum Type {
			Params = 0,
			Attribution = 1,
			Condition = 2,
			Regist = 3,

			Combo = 4,
			Skill = 5,
			Fever = 6,
			Move = 7,
		}
		
		public enum Target {
			All,
			One,
			Me,
		}

		/// <summary>
		/// Values follow declaration order, Ever = 0 through Item = 7, so inserting a member
		/// renumbers every later one.
		/// </summary>
		public enum Timing {
			Ever,
			Attack,
			Deffense,
			Turn,
			Combo,
			Skill,
			Fever,
			Item,
		}

		public string ID;
		public string image;
		public TextData text;
		public AbilityData ability;

		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}
		
		/// <summary>
		/// enableGroup is a comma separated list of group IDs read by isEnable. Null or empty means
		/// the ability applies to every group.
		/// </summary>
		public struct AbilityData {
			public string enableGroup;
			public Type type;
			public mParams.RANK rank;
			public int threshold;
			public mParams.Target target;
			public Target targetType;
			public Timing timing;
			public int power;
            public mParams.Paramater param;
			public mParams.Attribution attribution;
			public mParams.StatusEffect condition;
			public string skillID;
            /// <summary>
            /// The parameters take threshold before power and put timing, param, attribution and
            /// condition after the targets. enableGroup comes last although it is the first field.
            /// </summary>
            public AbilityData(Type type,mParams.RANK rank, int threshold, int power, mParams.Target target, Target targetType, FixedSetting.Ability.Timing timing, mParams.Paramater param,mParams.Attribution attribution, mParams.StatusEffect condition, string skillID, string enableGroup) {
				this.type = type;
				this.rank = rank;
				this.power = power;
				this.threshold = threshold;
				this.targetType = targetType;
				this.timing = timing;
				this.attribution = attribution;
				this.condition = condition;
                this.param = param;
				this.target = target;
				this.skillID = skillID;
                this.enableGroup = enableGroup;
			}
		}


        /// <summary>
        /// An ability applies when its attribution is NONE or equals att, and when enableGroup is
        /// empty or its comma separated entries hold groupID exactly, so group "1" does not match
        /// a list that holds only "11".
        /// </summary>
        public bool isEnable(string groupID,mParams.Attribution att) {
            // An attribution of NONE on the ability is a wildcard. A caller passing att as NONE
            // matches only abilities whose own attribution is also NONE.
            if (ability.attribution != mParams.Attribution.NONE && ability.attribution != att) {
                return false;
            }
            if (string.IsNullOrEmpty(ability.enableGroup)) {
                return true;
            }
            // Split entries are not trimmed, so in "1, 2" the second entry is " 2" and groupID "2"
            // fails to match. Split never yields null, so a null groupID returns false here.
            return Array.IndexOf(ability.enableGroup.Split(","[0]), groupID) >= 0;
        }

		/// <summary>
		/// The parameter named ID shadows the field, which is why the assignment goes through this.
		/// </summary>
		public Ability(string ID, string image, TextData text, AbilityData ability) {
			this.ID = ID;
			this.image = image;
			this.text = text;
			this.ability = ability;
		}
	}

	public struct Equipment {
		/// <summary>
		/// talk is an int stored outside the language dictionaries and does not vary with language.
		/// </summary>
		public struct TextData {
			public int talk;
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(int talk,string nameJP, string nameEN, string textJP, string textEN) {
				this.talk = talk;
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}
		
		/// <summary>
		/// Stats for one equipment record: level bounds, perf and atk with their maxima, plus
		/// values, ability slots and the list of ability IDs.
		/// </summary>
		public struct EquipmentData {
			public string publisherID;
			public mParams.DropType dropType;
			public int dropLevel;
			public string groupID;
			public string groupName;
			public mParams.RANK rank;
			public mParams.RANK rarity;
			public int maxLevel;
			public mParams.Attribution attribution;
			public int perf;
			public int perfMax;
			public int atk;
			public int atkMax;
			public int plusMax;
			public int plusPerf;
			public int plusAtk;
			public bool drop;
			public int iniLevel;
			public int abilitySlot;
			public int abilitySlotMax;
			public string leaderAbility;
			public List<string> abilityList;
			/// <summary>
			/// The parameters arrive in a different order from the fields: attribution and rank
			/// come early, the drop fields follow, and the plus values come after atkMax. Match
			/// calls by position carefully.
			/// </summary>
			public EquipmentData(string publisherID,string groupID, mParams.Attribution attribution, mParams.RANK rank, mParams.RANK rarity, bool drop,int dropLevel,mParams.DropType dropType,int iniLevel,int maxLevel, int perf,int perfMax, int atk,int atkMax,int plusMax,int plusPerf,int plusAtk,int abilitySlot, int abilitySlotMax,string leaderAbility,List<string> abilityList) {
				this.publisherID = publisherID;
				this.dropType = dropType;
				this.dropLevel = dropLevel;
				this.groupID = groupID;
				// groupName is resolved once from the key "Equip_" plus groupID; groupID "12"
				// looks up "Equip_12". The result stays in the language active at construction and
				// does not follow later switches, unlike the TextData getters.
				this.groupName = Localization.Get("Equip_" + this.groupID);
				this.rank = rank;
				this.rarity = rarity;
				this.maxLevel = maxLevel;
				this.drop = drop;
				this.perf = perf;
				this.perfMax = perfMax;
				this.plusMax = plusMax;
				this.plusPerf = plusPerf;
				this.plusAtk = plusAtk;
				this.atk = atk;
				this.atkMax = atkMax;
				this.iniLevel = iniLevel;
				this.abilitySlot = abilitySlot;
				this.abilitySlotMax = abilitySlotMax;
				this.leaderAbility = leaderAbility;
				// The list is stored as passed, not copied, so the caller's list and this field
				// are the same object.
				this.abilityList = abilityList;
				this.attribution = attribution;
			}
		}

		public string ID;
		public string image;
		public string atlas;
		public Color color;
		public TextData text;
		public EquipmentData equipment;
		/// <summary>
		/// The color string is converted once through mLayout.transrateColor. atlas is the second
		/// parameter and image the third, the reverse of the field order.
		/// </summary>
		public Equipment(string ID,string atlas, string image,string color, TextData text, EquipmentData equipment) {
			this.atlas = atlas;
			this.color = mLayout.transrateColor(color);
			this.ID = ID;
			this.image = image;
			this.text = text;
			this.equipment = equipment;
		}
	}

	public struct Tuner {
		
		/// <summary>
		/// Values follow declaration order, Normal = 0 through SkillFusion = 5.
		/// </summary>
		public enum Type {
			Normal = 0,
			Skill,
			Plus,
			SkillPlus,
			Fusion,
			SkillFusion,
		}
		
		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}
		
		/// <summary>
		/// Tuning material data. The ID lists are always non-null after the constructor runs and
		/// are built from separate columns.
		/// </summary>
		public struct TunerData {
			public int success;
			public int exp;
			public Type type;
			public string group;
			public mParams.Attribution attribution;
			public int plus;
			public mParams.RANK rank;
			public List<string> charaIDs;
			public List<string> skillIDs;
			public List<string> fusionIDs;
			/// <summary>
			/// charaID is one comma separated column, while skills and fusions come as three and
			/// five separate columns.
			/// </summary>
			public TunerData(int success, int exp,int plus,Type type,mParams.RANK rank, mParams.Attribution attribution, string group,string charaID , string skillID1, string skillID2, string skillID3,
			                 string fusionID1,string fusionID2,string fusionID3,string fusionID4,string fusionID5) {
				this.type = type;
				this.group = group;
				this.plus = plus;
				this.success = success;
				this.exp = exp;
				this.rank = rank;
				this.rank = rank;
				this.attribution = attribution;
				// All three lists are created first, so none is null after construction even when
				// every ID column is empty.
				skillIDs = new List<string>();
				fusionIDs = new List<string>();
				charaIDs = new List<string>();
				// charaIDs is replaced by the split of charaID without trimming or removing
				// duplicates. "1,2," yields ["1","2",""] and "1,1" yields ["1","1"].
				if (!string.IsNullOrEmpty(charaID))
				{
					charaIDs = new List<string>(charaID.Split(","[0]));
				}
				// Skill slots are added in order, skipping empty ones and any repeat of an earlier
				// ID; slots "a", "", "a" give ["a"].
				if (!string.IsNullOrEmpty (skillID1) && !skillIDs.Contains (skillID1)) {
					skillIDs.Add (skillID1);
				}
				if (!string.IsNullOrEmpty (skillID2) && !skillIDs.Contains (skillID2)) {
					skillIDs.Add (skillID2);
				}
				if (!string.IsNullOrEmpty (skillID3) && !skillIDs.Contains (skillID3)) {
					skillIDs.Add (skillID3);
				}
				// Fusion slots follow the same rule as skills: order is kept, empties are skipped
				// and duplicates dropped, so fusionIDs holds zero to five entries.
				if (!string.IsNullOrEmpty (fusionID1) && !fusionIDs.Contains (fusionID1)) {
					fusionIDs.Add (fusionID1);
				}
				if (!string.IsNullOrEmpty (fusionID2) && !fusionIDs.Contains (fusionID2)) {
					fusionIDs.Add (fusionID2);
				}
				if (!string.IsNullOrEmpty (fusionID3) && !fusionIDs.Contains (fusionID3)) {
					fusionIDs.Add (fusionID3);
				}
				if (!string.IsNullOrEmpty (fusionID4) && !fusionIDs.Contains (fusionID4)) {
					fusionIDs.Add (fusionID4);
				}
				if (!string.IsNullOrEmpty (fusionID5) && !fusionIDs.Contains (fusionID5)) {
					fusionIDs.Add (fusionID5);
				}
			}
		}


		public string ID;
		public string image;
		public TextData text;
		public TunerData tuner;

		/// <summary>
		/// Stores the arguments as given.
		/// </summary>
		public Tuner(string ID, string image, TextData text, TunerData tuner) {
			this.ID = ID;
			this.image = image;
			this.text = text;
			this.tuner = tuner;
		}
		/// <summary>
		/// Uses the same test as Ability.isEnable, against tuner.attribution and tuner.group. It
		/// matches whole comma separated entries of the group string.
		/// </summary>
		public bool isEnable(string groupID,mParams.Attribution att) {
			// As in Ability.isEnable, NONE on the tuner accepts any att, while att NONE matches
			// only a tuner whose attribution is also NONE.
			if (tuner.attribution != mParams.Attribution.NONE && tuner.attribution != att) {
				return false;
			}
			if (string.IsNullOrEmpty(tuner.group)) {
				return true;
			}
			// Entries are not trimmed, so spaces around commas become part of an entry and prevent
			// a match.
			return Array.IndexOf(tuner.group.Split(","[0]), groupID) >= 0;
		}
	}
	public struct Fusion {
		
		public struct TextData {
			public Dictionary<string, string> nameData;
			/// <summary>
			/// Only a name dictionary exists, so Fusion text has no description getter.
			/// </summary>
			public TextData(string nameJP, string nameEN) {
				nameData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				nameData["English"] = nameEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
		}
		
		/// <summary>
		/// A fusion recipe: a base described by ID, group and attribution, a set of material IDs,
		/// and an OR or AND type stored for code that reads it.
		/// </summary>
		public struct FusionData {
			public enum Type {
				OR,
				AND,
			}
			public bool isAvailable;
			public string charaID;
			public int success;
			public string baseID;
			public string baseGroup;
			public mParams.Attribution baseAttribution;
			public string materialGroup;
			public mParams.Attribution materialAttribution;
			public List<string> materialIDs;
			public Type type;
			/// <summary>
			/// Material columns 1 to 5 are added in order, skipping empties and repeats. Columns
			/// "m1", "", "m1", "m2", "" give materialIDs ["m1","m2"].
			/// </summary>
			public FusionData(bool isAvailable,string charaID,int success,string baseID, string baseGroup, mParams.Attribution baseAttribution, string materialGroup,mParams.Attribution materialAttribution, string materialID1, string materialID2, string materialID3, string materialID4, string materialID5, Type type) {
				this.isAvailable = isAvailable;
				this.charaID = charaID;
				this.success = success;
				this.baseID = baseID;
				this.baseGroup = baseGroup;
				this.baseAttribution = baseAttribution;
				this.materialGroup = materialGroup;
				this.materialAttribution = materialAttribution;
				this.type = type;
				materialIDs = new List<string>();
				if (!string.IsNullOrEmpty (materialID1) && !materialIDs.Contains (materialID1)) {
					materialIDs.Add (materialID1);
				}
				if (!string.IsNullOrEmpty (materialID2) && !materialIDs.Contains (materialID2)) {
					materialIDs.Add (materialID2);
				}
				if (!string.IsNullOrEmpty (materialID3) && !materialIDs.Contains (materialID3)) {
					materialIDs.Add (materialID3);
				}
				if (!string.IsNullOrEmpty (materialID4) && !materialIDs.Contains (materialID4)) {
					materialIDs.Add (materialID4);
				}
				if (!string.IsNullOrEmpty (materialID5) && !materialIDs.Contains (materialID5)) {
					materialIDs.Add (materialID5);
				}
			}
		}

		public string ID;
		public string image;
		public TextData text;
		public FusionData fusion;

		public Fusion(string ID, string image, TextData text, FusionData fusion) {
			this.ID = ID;
			this.image = image;
			this.text = text;
			this.fusion = fusion;
		}
	}
	/// <summary>
	/// Tower records: floor layout, drop tables and up to five stages per tower.
	/// </summary>
	public struct BattleTower {

		/// <summary>
		/// Values follow declaration order, Normal = 0 through EventBoss = 3.
		/// </summary>
		public enum StageType {
			Normal,
			MiddleBoss,
			Boss,
			EventBoss,
		}

		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}
		
		public struct BattleTowerData {
			/// <summary>
			/// One stage of a tower. Its lists and level range come from parsing the raw column
			/// strings in the constructor.
			/// </summary>
			public struct StageData {
				public string userID;
				public FixedSetting.BattleTower.StageType type;
				public int tagCount;
				public List<string> musicList;
				public List<string> artistList;
				public mParams.Genre genre;
				public GameData.GameLevel startLevel;
				public GameData.GameLevel endLevel;
				public int stamina;
				/// <summary>
				/// Parameters take artistList before musicList; BattleTowerData's constructor
				/// passes them in that order.
				/// </summary>
				public StageData(string userID, int tagCount,FixedSetting.BattleTower.StageType type, int stamina, mParams.Genre genre,string artistList, string musicList,string level) {
					this.userID = userID;
					this.type = type;
					this.tagCount = tagCount;
					// Stamina is zeroed when the scene is in DemoMode or TestMode at construction
					// time. Stages built before a mode change keep the earlier value, and
					// construction needs mResource.Instance.scene to be reachable.
					if ((mResource.Instance.scene.DemoMode || mResource.Instance.scene.TestMode)) {
						this.stamina = 0;
					} else {
						this.stamina = stamina;
					}
					this.musicList = new List<string>();
					this.genre = genre;
					this.artistList = new List<string>();
					// Music and artist lists are split on commas without trimming or removing
					// duplicates; empty input leaves an empty list.
					if (!string.IsNullOrEmpty(musicList)) {
						string[] output = musicList.Split(","[0]);
						for (int i=0;i<output.Length;i++) {this.musicList.Add(output[i]);}
					}
					if (!string.IsNullOrEmpty(artistList)) {
						string[] output = artistList.Split(","[0]);
						for (int i=0;i<output.Length;i++) {this.artistList.Add(output[i]);}
					}
					// A level string of the form "a-b" gives the start and end levels as integers
					// cast to GameData.GameLevel. "2-4" gives (GameLevel)2 and (GameLevel)4, and
					// "3-5-7" uses only 3 and 5. A string without "-" throws
					// IndexOutOfRangeException on output[1], and non-digits throw FormatException.
					// The cast does not check the range.
					if (!string.IsNullOrEmpty(level)) {
						string[] output = level.Split("-"[0]);
						startLevel = (GameData.GameLevel) (int.Parse(output[0]));
						endLevel = (GameData.GameLevel) (int.Parse(output[1]));
					} else {
						// An empty level column means the full span from Simple to Hell.
						startLevel = GameData.GameLevel.Simple ;
						endLevel = GameData.GameLevel.Hell ;
					}
				}
			}
			public bool isAvailable;
			public bool isEvent;
			public bool isEnableTest;
			public Vector2 position;
			public int startFloor;
			public int floorCount;
			public int bonusGold;
			public int tagMatchCount;
			public mParams.RANK rank;
			public mParams.Genre genre;
			/// <summary>
			/// startDate and term are stored as given; nothing in this struct compares them with
			/// the clock.
			/// </summary>
			public long startDate;
			public long term;
			public int dropProb;
			public int dropProbLast;
			public int rareProb;
			public List<StageData> stageData;
			public List<string> normalDrop;
			public string rareDrop;
            /// <summary>
            /// Each of the five stage slots is kept only when its stageID is non-empty, and the
            /// list is compacted. If stages 1 and 3 are filled, stageData[1] is stage 3. normalDrop
            /// keeps non-empty, non-repeated entries in slot order, and rareDrop is a single string
            /// stored as passed.
            /// </summary>
            public BattleTowerData(bool isAvailable, int positionX, int positionY,int startFloor, int floorCount, int bonusGold, int tagMatchCount,mParams.RANK rank, mParams.Genre genre, long startDate, long term, int dropProb,int dropProbLast, int rareProb,
			                       string stageID1,int tagCount1, StageType type1, int stamina1,mParams.Genre genre1, string artistList1,string musicList1,string level1,
			                       string stageID2,int tagCount2, StageType type2, int stamina2,mParams.Genre genre2, string artistList2,string musicList2,string level2,
			                       string stageID3,int tagCount3, StageType type3, int stamina3,mParams.Genre genre3, string artistList3,string musicList3,string level3,
			                       string stageID4,int tagCount4, StageType type4, int stamina4,mParams.Genre genre4, string artistList4,string musicList4,string level4,
			                       string stageID5,int tagCount5, StageType type5, int stamina5,mParams.Genre genre5, string artistList5,string musicList5,string level5,
			                       string normalDrop1, string normalDrop2, string normalDrop3, string normalDrop4, string normalDrop5,
			                       string rareDrop,bool isEnableTest,bool isEvent) {
				this.isAvailable = isAvailable;
				this.isEvent = isEvent;
				this.isEnableTest = isEnableTest;
				// Integer map coordinates become a Vector2 here.
				position = new Vector2(positionX,positionY);
				this.startFloor = startFloor;
				this.floorCount = floorCount;
				this.bonusGold = bonusGold;
				this.tagMatchCount = tagMatchCount;
				this.rank = rank;
                this.genre = genre;
				this.startDate = startDate;
				this.term = term;
				this.dropProb = dropProb;
				this.rareProb = rareProb;
				this.dropProbLast = dropProbLast;
				stageData = new List<StageData>();
				normalDrop  = new List<string>();
				this.rareDrop = rareDrop;
				if (!string.IsNullOrEmpty(stageID1)) {
					stageData.Add(new StageData(stageID1,tagCount1,type1,stamina1,genre1,artistList1,musicList1,level1));
				}
				if (!string.IsNullOrEmpty(stageID2)) {
					stageData.Add(new StageData(stageID2,tagCount2,type2,stamina2,genre2,artistList2,musicList2,level2));
				}
				if (!string.IsNullOrEmpty(stageID3)) {
					stageData.Add(new StageData(stageID3,tagCount3,type3,stamina3,genre3,artistList3,musicList3,level3));
				}
				if (!string.IsNullOrEmpty(stageID4)) {
					stageData.Add(new StageData(stageID4,tagCount4,type4,stamina4,genre4,artistList4,musicList4,level4));
				}
				if (!string.IsNullOrEmpty(stageID5)) {
					stageData.Add(new StageData(stageID5,tagCount5,type5,stamina5,genre5,artistList5,musicList5,level5));
				}

				if (!string.IsNullOrEmpty(normalDrop1) && !normalDrop.Contains(normalDrop1)) {normalDrop.Add(normalDrop1);}
				if (!string.IsNullOrEmpty(normalDrop2) && !normalDrop.Contains(normalDrop2)) {normalDrop.Add(normalDrop2);}
				if (!string.IsNullOrEmpty(normalDrop3) && !normalDrop.Contains(normalDrop3)) {normalDrop.Add(normalDrop3);}
				if (!string.IsNullOrEmpty(normalDrop4) && !normalDrop.Contains(normalDrop4)) {normalDrop.Add(normalDrop4);}
				if (!string.IsNullOrEmpty(normalDrop5) && !normalDrop.Contains(normalDrop5)) {normalDrop.Add(normalDrop5);}
			}
		}
		public string ID;
		public string eventImageJP;
		public string eventImageEN;
		public TextData text;
		public BattleTowerData battleTower;
		
		/// <summary>
		/// The image argument becomes the Japanese event image and icon becomes the English one,
		/// whatever their names suggest.
		/// </summary>
		public BattleTower(string ID, string image, string icon ,TextData text, BattleTowerData battleTower) {
			this.ID = ID;
			this.eventImageJP = image;
			this.eventImageEN = icon;
			this.text = text;
			this.battleTower = battleTower;
		}
		/// <summary>
		/// The check is an exact comparison with "Japanese", so any other language gets the English
		/// image rather than throwing as the dictionary getters would.
		/// </summary>
		public string eventImage {
			get{ return Localization.language == "Japanese" ? eventImageJP : eventImageEN; }
		}
		/// <summary>
		/// The floorCount argument, not battleTower.floorCount, is added to startFloor. With
		/// startFloor 10, argument 3 and name "Tower" the result is "13F Tower". An event tower
		/// gives "?F Tower" whatever the argument.
		/// </summary>
		public string getTitle(int floorCount) { 
            return (battleTower.isEvent ? "?" : (battleTower.startFloor + floorCount).ToString()) + "F " + text.name;
        }
	}

	public struct Music {
		
		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}
		
		/// <summary>
		/// Music catalogue entry: links, images, sound references, price and an availability
		/// window.
		/// </summary>
		public struct MusicData {
			public string publisherID;
			public bool abailableFlag;
			public long startDate;
			public long term;
			public string artistID;
			public mParams.RANK rank;
			public string data;
			public string thumb;
            public string thumbLand;
			public string miniThumb;
			public string movie;
			public string sound;
			public string demo;
			public string shopLink;
            public string shopMobileLink;
			public string movieLink;
			public string freeLink;
			public string movieThumb;
			public mParams.Genre genre;
			public int _price;
			public string gameBackground;
			public string gameLandground;
            public bool enableOverSea;
			/// <summary>
			/// Besides copying the arguments, the constructor derives three image names and calls
			/// Setting.Artist.CountAdd, so it has a side effect outside this struct.
			/// </summary>
			public MusicData(bool abailable,string artistID,string publisherID,string thumb, string movie, mParams.Genre genre, mParams.RANK rank,string data,string sound,string demo,string shopLink,string shopMobileLink,string movieLink,string movieThumb,string freeLink,int price,string gameBackground, bool enableOverSea,long startDate,long term) {
				this.publisherID = publisherID;
				abailableFlag = abailable;
				this.artistID = artistID;
				this.rank = rank;
				this.data = data;
				this.thumb = thumb;
				// miniThumb gets the same value as thumb; the constructor has no separate mini
				// thumbnail parameter.
				this.miniThumb = thumb;
				this.sound = sound;
				this.demo = demo;
				this.movie = movie;
				this.shopLink = shopLink;
                this.shopMobileLink = shopMobileLink;
				this.movieLink = movieLink;
				this.freeLink = freeLink;
				this.genre = genre;
				this.movieThumb = movieThumb;
				_price = price;
				this.gameBackground = gameBackground;
				// String concatenation with a null gameBackground gives just "L", so
				// gameLandground is never null.
				this.gameLandground = "L" + gameBackground;
                this.enableOverSea = enableOverSea;
                // Every "MM" in thumb becomes "LM", so "MM_01" gives "LM_01". A null thumb throws
                // NullReferenceException here.
                this.thumbLand = thumb.Replace("MM", "LM");
				this.startDate = startDate;
				this.term = term;
				// Runs once for each construction, so building the same music row twice counts its
				// artist twice.
				Setting.Artist.CountAdd(this.artistID);
			} 
			/// <summary>
			/// startDate and term are Unix times compared with the current UTC time, and a value of
			/// 0 or less disables that bound. term is an end time, not a duration. With startDate
			/// 1000 and now 900 the result is false; when now equals term the entry is still
			/// available. After both checks pass, the stored flag decides.
			/// </summary>
			public bool abailable { get{ 
					if (startDate > 0 && mUtil.DateTime2UnixTime(DateTime.UtcNow) < startDate) {
						return false;
					}
					if (term > 0 && mUtil.DateTime2UnixTime(DateTime.UtcNow) > term) {
						return false;
					}
					return abailableFlag;} }
			/// <summary>
			/// The scene flags are checked on every read, unlike tower stamina, which is fixed at
			/// construction. The setter writes _price in any mode, but reads still return 0 while
			/// TestMode or DemoMode is on.
			/// </summary>
			public int price {
				get{ 
					if (mResource.Instance.scene.TestMode || mResource.Instance.scene.DemoMode) {
						return 0;
					} 
					return _price;
				}
				set {
					_price = value;
				}
			}
		}

		public string ID;
		public string code;
		public bool isEvent;
		public TextData text;
		public MusicData music;
        /// <summary>
        /// Parameters arrive as ID, isEvent, code, text, music, which differs from field order.
        /// </summary>
        public Music(string ID, bool isEvent, string code, TextData text, MusicData music) {
			this.code = code;
			this.ID = ID;
			this.text = text;
			this.music = music;
			this.isEvent = isEvent;
		}
	}

	public struct Artist {

		/// <summary>
		/// Values follow declaration order, Music = 0 and Illust = 1.
		/// </summary>
		public enum Type {
			Music,
			Illust,
		}

		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public Dictionary<string, string> siteData;
			/// <summary>
			/// Parameters put the site pair before the text pair, while the dictionaries are read
			/// through separate getters; site throws for languages other than the two stored, just
			/// as name and text do.
			/// </summary>
			public TextData(string nameJP, string nameEN, string siteJP, string siteEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				siteData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				siteData["Japanese"] = siteJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
				siteData["English"] = siteEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
			public string site { get{ return siteData[Localization.language]; } }
		}
		
		/// <summary>
		/// Artist profile links plus a startData and term window, declared below the property that
		/// reads them.
		/// </summary>
		public struct ArtistData {
			public Type type;
			public string thumb;
			public string url;
			public string gameID;
			public string twitter;
			public string facebook;
			public string youtube;
			/// <summary>
			/// The window parameter is named startData and stored in the field of the same name.
			/// </summary>
			public ArtistData(Type type, string thumb, string url, string gameID, string twitter, string facebook, string youtube, long startData, long term) {
				this.type = type;
				this.thumb = thumb;
				this.url = url;
				this.gameID = gameID;
				this.twitter = twitter;
				this.facebook = facebook;
				this.youtube = youtube;
				this.startData = startData;
				this.term = term;
			}
			/// <summary>
			/// Same window rule as MusicData.abailable: 0 or less disables a bound, and equality
			/// with term still counts as available. It ends with true rather than a stored flag.
			/// </summary>
			public bool isAvailable {
				get { 
					if (startData > 0 && mUtil.DateTime2UnixTime(DateTime.UtcNow) < startData) {
						return false;
					}
					if (term > 0 && mUtil.DateTime2UnixTime(DateTime.UtcNow) > term) {
						return false;
					}
					return true;
				}
			}
			public long startData;
			public long term;
		}

		public string ID;
		public string code;
		public string image;
		public bool isEvent;
		public TextData text;
		public ArtistData artist;
		public Artist(string ID, bool isEvent, string code, string image, TextData text, ArtistData artist) {
			this.code = code;
			this.isEvent = isEvent;
			this.ID = ID;
			this.text = text;
			this.artist = artist;
			this.image = image;
		}
	}

	public struct DummyUser {

		/// <summary>
		/// ids, levels and abs are parallel lists, and index i of each belongs to the same
		/// equipment slot. The constructor appends to all three for every slot, including empty
		/// ones, so each holds exactly five entries after construction.
		/// </summary>
		private List<string> ids;
		private List<int> levels;
		private List<string> abs;

		/// <summary>
		/// Chooses how get turns a requested level into experience. Absolute ignores the argument
		/// and Relative adds it to the stored level.
		/// </summary>
		public enum LevelType {
			Relative,
			Absolute,
		}

		/// <summary>
		/// Only name and text are localized. The five message fields are single strings stored for
		/// any language.
		/// </summary>
		public struct TextData {
			public string startMessage;
			public string retryMessage;
			public string endMessage;
			public string clearMessage;
			public string drawMessage;
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN, string startMessage, string retryMessage, string clearMessage, string drawMessage, string endMessage) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
				this.startMessage = startMessage;
				this.retryMessage = retryMessage;
				this.endMessage = endMessage;
				this.clearMessage = clearMessage;
				this.drawMessage = drawMessage;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}

		public string ID;
		/// <summary>
		/// Built by the constructor and reused: get writes into this same object and returns it
		/// each time.
		/// </summary>
		public KiiWrapperObject data;
		public int level;
		public bool enable;
		public long startDate;
		public long term;
		public mParams.Genre  genre;
		public bool isEvent;

		public TextData text;
		public LevelType type;
		/// <summary>
		/// The level argument is kept in the level field and used later by get. playLevel and plus
		/// go straight into data, and Exp starts at 0 until get is called.
		/// </summary>
		public DummyUser(string ID, TextData text, int level, int plus, int playLevel,LevelType type, mParams.Genre genre, int rating,bool enable, string eventImageJP, string eventImageEN,long startDate,long term,
		                 string Equip01,int level01,string ability1,
		                 string Equip02,int level02,string ability2,
		                 string Equip03,int level03,string ability3,
		                 string Equip04,int level04,string ability4,
		                 string Equip05,int level05,string ability5,
		                 string dropItem,int dropProb,string rareItem,int rareProb,
		                 bool isEvent
		  ) {

			this.text = text;
			this.ID = ID;
			// Every construction asks the DummyUserList bucket for a new object. Name is taken
			// from text.name in the language active at that moment and is refreshed later by get.
			data = KiiWrapper.Bucket(Setting.Bucket.App.DummyUserList,KiiWrapper.SaveLevel.Save).NewKiiObject();
			data["ID"] = ID;
			data["Name"] = this.text.name;

			this.type = type;
			data[mParams.ParamType.PlayLevel.ToString()] = playLevel;
			// Rating is first written as 0 and overwritten with the rating argument further down,
			// so the stored value is rating.
			data[mParams.ParamType.Rating.ToString()] = 0;
			data[mParams.ParamType.Point.ToString()] = 0;
			data[mParams.ParamType.Exp.ToString()] = 0;
			data[mParams.ParamType.Plus.ToString()] = plus;
			this.level = level;
			// The scene's AppVersion is captured once, at construction.
			data["Version"] = mResource.Instance.scene.AppVersion;

			data["DropItem"] = dropItem;
			data["DropProb"] = dropProb;
			data["RareItem"] = rareItem;
			data["RareProb"] = rareProb;

			this.genre = genre;
			this.isEvent = isEvent;

			data[mParams.ParamType.Rating.ToString()] = rating;
			data["EventImageJP"] = eventImageJP;
			data["EventImageEN"] = eventImageEN;
			this.enable = enable;
			this.term = term;
			this.startDate = startDate;

			ids = new List<string>();
			levels = new List<int>();
			abs = new List<string>();
			// Slots are appended in order 01 to 05 regardless of whether the equipment ID is
			// empty, keeping the three lists aligned.
			ids.Add(Equip01);levels.Add(level01);abs.Add(ability1);
			ids.Add(Equip02);levels.Add(level02);abs.Add(ability2);
			ids.Add(Equip03);levels.Add(level03);abs.Add(ability3);
			ids.Add(Equip04);levels.Add(level04);abs.Add(ability4);
			ids.Add(Equip05);levels.Add(level05);abs.Add(ability5);

			data["EquipmentName"] = this.text.name;
			// The initial equipment string is built with a level offset of 0, matching what get
			// produces for Absolute users.
			data["Equipment"] = EquipmentData.InitEquipment2String(ids,levels,abs,0);
		}
		/// <summary>
		/// Reads from data rather than from fields, with the same rule as the tower eventImage:
		/// only exactly "Japanese" picks the Japanese image.
		/// </summary>
		public string EventImage {
			get{
				return Localization.language == "Japanese" ? data.GetString("EventImageJP") : data.GetString("EventImageEN"); 
			}
		}

		/// <summary>
		/// Because data is a reference stored in the struct, every call rewrites and returns the
		/// same object. A caller keeping an earlier result sees the values of the latest call.
		/// </summary>
		public KiiWrapperObject get(int level,bool tutorial) {
			data["Name"] = this.text.name;
			data["EquipmentName"] = this.text.name;
			if (type == LevelType.Absolute) {
				// Absolute ignores the level argument. The stored level, or 1 in the tutorial,
				// passes through mUtil.range with bounds 1 and 99 before mParams.Level2Exp, and
				// the equipment string uses offset 0.
				data[mParams.ParamType.Exp.ToString()] = mParams.Level2Exp(mUtil.range((tutorial ? 1:this.level),1,99));
				data["Equipment"] = EquipmentData.InitEquipment2String(ids,levels,abs,0);
			} else {
				// Relative adds the argument to the stored level. With stored level 5 and argument
				// 10, range(15, 1, 99) feeds Level2Exp, and the equipment string gets offset 10.
				// In the tutorial the experience level is 1, but the equipment offset is still the
				// argument.
				data[mParams.ParamType.Exp.ToString()] = mParams.Level2Exp(mUtil.range((tutorial ? 1:level + this.level),1,99));
				data["Equipment"] = EquipmentData.InitEquipment2String(ids,levels,abs,level);
			}

			return data;
		}
		/// <summary>
		/// Shorthand for the non-tutorial case.
		/// </summary>
		public KiiWrapperObject get(int level) {
			return get (level, false);
		}
	}

	public struct Advertise {
		
		/// <summary>
		/// Sun through Sat are numbered 1 to 7 after None = 0. MediaData.OnAirNow subtracts 1 to
		/// compare with System.DayOfWeek, where Sunday is 0; Wed is 4, and 4 - 1 = 3 is
		/// DayOfWeek.Wednesday. The order must stay aligned with DayOfWeek.
		/// </summary>
		public enum DateType {
			None,
			Sun,
			Mon,
			Tue,
			Wed,
			Thu,
			Fri,
			Sat,
		}

		/// <summary>
		/// In MediaData.OnAirNow, Weekly and Monthly add a day test before the time window; other
		/// values are checked against the time window alone.
		/// </summary>
		public enum ActionType {
			None,
			Mode,
			Link,
			Weekly,
			Monthly,
			Scout,
			Chara,
			Tower,
            UnityAds,
            Col,
		}

		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}
		
		/// <summary>
		/// The thumbnail is per language, while key, data and the date fields are single values
		/// stored as given.
		/// </summary>
		public struct AdData {
			public Dictionary<string, string> thumbData;
			public ActionType mode;
			public string key;
			public string data;
			public DateType date;
			public long startTime;
			public long term;
			/// <summary>
			/// The parameters take key before data, the reverse of the field order.
			/// </summary>
			public AdData(string thumbJP, string thumbEN, ActionType mode, string key, string data, DateType date, long startTime, long term) {
				thumbData = new Dictionary<string, string>();
				thumbData["Japanese"] = thumbJP;
				thumbData["English"] = thumbEN;
				this.mode = mode;
				this.data = data;
				this.key = key;
				this.date = date;
				this.startTime = startTime;
				this.term = term;
			}
			public string thumb { get{ return thumbData[Localization.language]; } }
		}

		public string ID;
		public TextData text;
		public AdData ad;
		public Advertise(string ID, TextData text, AdData ad) {
			this.ID = ID;
			this.text = text;
			this.ad = ad;
		}
	}

	public struct Item {
		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}
		
		public struct ItemData {
			public mParams.ItemType type;
			public mParams.RANK rarity;
			public bool drop;
			public int dropLevel;
			public mParams.DropType dropType;
			public int price;
			public string dataID;
			public string tag;
			/// <summary>
			/// Parameters arrive as type, price, rarity, drop, dropLevel, dropType, dataID, tag,
			/// which differs from field order.
			/// </summary>
			public ItemData(mParams.ItemType type,int price, mParams.RANK rarity,bool drop,int dropLevel,mParams.DropType dropType,string dataID, string tag) {
				this.type = type;
				this.price = price;
				this.rarity = rarity;
				this.dataID = dataID;
				this.dropType = dropType;
				this.dropLevel = dropLevel;
				this.tag = tag;
				this.drop = drop;
			}
		}
		
		public string ID;
		public string image;
		public TextData text;
		public ItemData item;
		public Item(string ID, string image, TextData text, ItemData item) {
			this.ID = ID;
			this.text = text;
			this.item = item;
			this.image = image;
		}
	}


	public struct Map {

		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}
		
		/// <summary>
		/// Map rewards and drop tables. The two ID lists are null, not empty, when their column is
		/// empty.
		/// </summary>
		public struct MapData {
			public mParams.RANK rank;
			public mParams.DropType dropType;
			public long term;
			public long startDate;
			public bool enable;
			public int prizm;
			public int gold;
			public int point;
			public int rareLevel;
			public int normalCount;
            public int rareCount;
            public int selectCount;
			public int rareProb;
			public bool enableGold;
			public int mapLevel;
			public bool isBasic;
			public List<string> rareData;
			public List<string> normalData;
			/// <summary>
			/// The parameters take mapLevel and rareLevel before dropType and put isBasic before
			/// the reward counts; match calls by position.
			/// </summary>
			public MapData(bool enable, long startDate, long term, mParams.RANK rank, int mapLevel, int rareLevel ,mParams.DropType dropType,bool isBasic,int point,int prizm,int gold,int normalCount,int rareCount,int selectCount,int rareProb,bool enableGold,string rareData, string normalData) {
				this.enable = enable;
				this.term = term;
				this.startDate = startDate;
				this.rank = rank;
				this.mapLevel = mapLevel;
				this.dropType = dropType;
				this.rareLevel = rareLevel;
				this.point = point;
				this.prizm = prizm;
				this.gold = gold;
				this.isBasic = isBasic;
				this.normalCount = normalCount;
				this.rareCount = rareCount;
                this.selectCount = selectCount;
				this.rareProb = rareProb;
				this.enableGold = enableGold;
				// Set to null first so that an empty column leaves null rather than an empty list;
				// code reading these lists must check for null or use the two properties below.
				this.rareData = null;
				this.normalData = null;
				// Split on commas without trimming or removing duplicates.
				if (!string.IsNullOrEmpty(rareData)) {
					this.rareData = new List<string>(rareData.Split(","[0]));
				}
				if (!string.IsNullOrEmpty(normalData)) {
					this.normalData = new List<string>(normalData.Split(","[0]));
				}
			}
			/// <summary>
			/// Split always yields at least one element, so any non-empty column makes this true,
			/// even "," which yields two empty strings.
			/// </summary>
			public bool isGetData {
				get {
					if (normalData != null && normalData.Count > 0) {
						return true;
					}
					return false;
				}
			}
			/// <summary>
			/// Same test as isGetData, applied to the rare list.
			/// </summary>
			public bool isGetRareData {
				get {
					if (rareData != null && rareData.Count > 0) {
						return true;
					}
					return false;
				}
			}
			
		}
		
		public string ID;
		public string image;
		public string largeImage;
		public string landImage;
		public string eventImageJP;
		public string eventImageEN;
		public TextData text;
		public MapData map;

		public bool isEvent;
		/// <summary>
		/// Parameters arrive as ID, image, eventImageJP, eventImageEN, isEvent, text, map.
		/// </summary>
		public Map(string ID, string image, string eventImageJP, string eventImageEN, bool isEvent , TextData text, MapData map) {
			this.ID = ID;
			this.text = text;
			this.map = map;
			this.eventImageJP = eventImageJP;
			this.eventImageEN = eventImageEN;
			this.isEvent = isEvent;
			this.image = image;
			// The larger variants are derived by prefixing: "map01" gives "Lmap01" and "LLmap01".
			// They always exist as strings even if no such image does.
			this.largeImage = "L" + image;
			this.landImage = "LL" + image;
		}
		/// <summary>
		/// Only exactly "Japanese" picks the Japanese image; every other language gets the English
		/// one.
		/// </summary>
		public string eventImage {
			get{ return Localization.language == "Japanese" ? eventImageJP : eventImageEN; }
		}
	}

	public struct FamousPlayer {
		
		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public Dictionary<string, string> textLongData;
			/// <summary>
			/// Parameters put the short text pair before the long text pair; textLong throws for a
			/// language other than the two stored, just as name and text do.
			/// </summary>
			public TextData(string nameJP, string nameEN, string textJP, string textEN, string textLongJP, string textLongEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				textLongData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				textLongData["Japanese"] = textLongJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
				textLongData["English"] = textLongEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
			public string textLong { get{ return textLongData[Localization.language]; } }
		}

		/// <summary>
		/// A profile record: link strings, two event images, and a date and term stored as given.
		/// </summary>
		public struct PlayerData {
			public mParams.FamousPlayerType type;
			public string twitter;
			public string facebook;
			public string youtube;
			public string other;
			public string eventImage;
			public string eventImageEN;
			public long date;
			public long term;
			/// <summary>
			/// The youtube parameter comes before facebook, the reverse of the field order.
			/// </summary>
			public PlayerData(mParams.FamousPlayerType type, string twitter, string youtube,string facebook, string other, string eventImage, string eventImageEN, long date, long term) {
				this.type = type;
				this.twitter = twitter;
				this.facebook = facebook;
				this.youtube = youtube;
				this.other = other;
				this.eventImage = eventImage;
				this.eventImageEN = eventImageEN;
				this.date = date;
				this.term = term;
			}
		}
		
		/// <summary>
		/// Two IDs are stored, and the ID property picks one by the record's own lang field, not by
		/// Localization.language.
		/// </summary>
		private string _IDJP;
		private string _IDEN;
		public string lang;
		public string image;
		public TextData text;
		public PlayerData player;
		public FamousPlayer(string IDJP,string IDEN, string lang, string image, TextData text, PlayerData player) {
			this._IDJP = IDJP;
			this._IDEN = IDEN;
			this.lang = lang;
			this.text = text;
			this.player = player;
			this.image = image;
		}
		/// <summary>
		/// Only exactly "English" returns the English ID; any other lang value, including null,
		/// returns the Japanese one.
		/// </summary>
		public string ID { 
			get { 
				if ((lang == "English")) {
					return _IDEN;
				} else {
					return _IDJP;
				}
			} 
		}
	}

	public struct Media {

		/// <summary>
		/// None through Radio are numbered 0 to 3 explicitly.
		/// </summary>
		public enum Type {
			None = 0,
			Net = 1,
			TV = 2,
			Radio =3,
		}

		/// <summary>
		/// Four per-language dictionaries. The parameters come in name, channel, time, text order,
		/// and every getter throws for a language other than the two stored.
		/// </summary>
		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public Dictionary<string, string> channelData;
			public Dictionary<string, string> timeData;
			public TextData(string nameJP, string nameEN, string channelJP, string channelEN, string timeJP, string timeEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				timeData = new Dictionary<string, string>();
				channelData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				channelData["Japanese"] = channelJP;
				timeData["Japanese"] = timeJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
				channelData["English"] = channelEN;
				timeData["English"] = timeEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string channel { get{ return channelData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
			public string time { get{ return timeData[Localization.language]; } }
		}

		/// <summary>
		/// A recurring broadcast: an action type and day rule, a daily start and end time, and
		/// jisa, an hour offset used for the window.
		/// </summary>
		public struct MediaData {
			public Type type;
			public string imageJP;
			public string imageEN;
			public string channel;
			public string url;
			public string contents;
			public Advertise.ActionType actionType;
			public Advertise.DateType dateType;
			/// <summary>
			/// TimeSpan(jisa, 0, 0) only allows whole hours, and DateTimeOffset rejects offsets
			/// beyond 14 hours either way, throwing ArgumentOutOfRangeException in OnAirNow.
			/// </summary>
			public int jisa;
			/// <summary>
			/// For Monthly entries this is a day of the month compared with the date at the jisa
			/// offset. A value such as 31 never matches in shorter months.
			/// </summary>
			public int monthlyType;
			public int startH;
			public int startM;
			public int endH;
			public int endM;
			public string musicID;
			public List<string> artistIDs;
			public List<string> masterIDs;
			/// <summary>
			/// The parameters take monthly before dateType and the start and end strings before
			/// jisa.
			/// </summary>
			public MediaData(Type type,string imageJP,string imageEN, Advertise.ActionType actionType,int monthly, Advertise.DateType dateType,string start, string end,int jisa,string masterID,string artistID ,string musicID,string channel,string url,string contents) {
				this.type = type;
				this.imageJP = imageJP;
				this.imageEN = imageEN;
				this.channel = channel;
				this.url = url;
				this.contents = contents;
				this.actionType = actionType;
				this.monthlyType = monthly;
				this.musicID = musicID;
				this.dateType = dateType;
				this.jisa = jisa;
				startH = 0;
				startM = 0;
				endH = 0;
				endM = 0;
				// "21:30" gives startH 21 and startM 30. An empty string leaves 0:00; a value
				// without ":" throws IndexOutOfRangeException, and non-digits throw
				// FormatException.
				if (!string.IsNullOrEmpty (start)) {
					string[] dd = start.Split(":"[0]);
					startH = int.Parse(dd[0]);
					startM = int.Parse(dd[1]);
				}
				if (!string.IsNullOrEmpty (end)) {
					string[] dd = end.Split (":" [0]);
					endH = int.Parse (dd [0]);
					endM = int.Parse (dd [1]);
				}
				// masterIDs and artistIDs are never null after construction; a non-empty column is
				// split on commas as is, without trimming.
				masterIDs = new List<string>();
				if (!string.IsNullOrEmpty(masterID))
				{
					string[] dd = masterID.Split(","[0]);
					masterIDs = new List<string>(dd);
				}
				artistIDs = new List<string>();
				if (!string.IsNullOrEmpty(artistID))
				{
					string[] dd = artistID.Split(","[0]);
					artistIDs = new List<string>(dd);
				}
			}
			/// <summary>
			/// The only clock source for OnAirNow. It returns the local time with the local offset;
			/// OnAirNow converts it and compares by UTC ticks, so the local zone does not change
			/// the answer.
			/// </summary>
			public DateTimeOffset GetNow() {
				return DateTimeOffset.Now;
			}
			/// <summary>
			/// Builds today's start and end at the jisa offset, applies the weekday or day-of-month
			/// test, then checks start &lt;= now &lt; end. With jisa 9 and a window of 21:00 to
			/// 22:00, 12:30 UTC is 21:30 at +09:00, so it returns true. A window whose end is
			/// earlier than its start, such as 23:00 to 01:00, never matches, and empty start and
			/// end give equal times and never match.
			/// </summary>
			public bool OnAirNow() {
				// The year, month and day are read at the jisa offset, like the hour and minute.
				DateTimeOffset now = GetNow().ToOffset(new TimeSpan(jisa, 0, 0));
				DateTimeOffset today_start = new DateTimeOffset(now.Year, now.Month, now.Day, startH, startM, 0, new TimeSpan(jisa, 0, 0));
				DateTimeOffset today_end = new DateTimeOffset(now.Year, now.Month, now.Day ,endH, endM, 0, new TimeSpan(jisa, 0, 0));
				if (actionType == Advertise.ActionType.Weekly) {
					// Weekly with DateType.None is never on air. Otherwise Sun (1) minus 1 must
					// equal DayOfWeek at the jisa offset.
					if (dateType == Advertise.DateType.None || (int) now.DayOfWeek != (int) dateType -1) {
						return false;
					}
				}
				if (actionType == Advertise.ActionType.Monthly) {
					if (monthlyType != now.Day) {
						return false;
					}
				}
				// Comparing UtcTicks compares instants, so the different offsets of the two values
				// do not matter; the clock is read again for each comparison.
				if (today_start.UtcTicks <= GetNow().UtcTicks) {
					if (today_end.UtcTicks > GetNow().UtcTicks) {
						return true;
					}
				}
				return false;
			}
		}

		public string ID;
		public string lang;
		public TextData text;
		public MediaData media;
		public Media(string ID, string lang, TextData text, MediaData media) {
			this.ID = ID;
			this.lang = lang;
			this.text = text;
			this.media = media;
		}
	}


	public struct MediaEvent {


		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> guestData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string guestJP, string guestEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				guestData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				guestData["Japanese"] = guestJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				guestData["English"] = guestEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string guest { get{ return guestData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}

		/// <summary>
		/// A one-off media event tied to a Media entry by mediaID. Five Unix dates each supply a
		/// calendar day, and a parsed hour and minute at the jisa offset completes each moment.
		/// </summary>
		public struct MediaEventData {
			public string mediaID;
			public string url;
			public string contents;
			public Advertise.DateType dateType;
			public int jisa;
			public int startH;
			public int startM;
			public int endH;
			public int endM;
			public int openH;
			public int openM;
			public long startDate;
			public long endDate;
			public long openDate;
			public long viewDate;
			public long viewEndDate;
			public int viewH;
			public int viewM;
			public int viewEndH;
			public int viewEndM;
			public string icon;
			public string image;
			public string musicID;
			public List<string> masterIDs;
			public List<string> artistIDs;
			/// <summary>
			/// The parameters give the open, start and end dates, then their time strings, then the
			/// view dates and view time strings. Each time string follows the same "H:M" parsing as
			/// MediaData, including the exceptions on a malformed value.
			/// </summary>
			public MediaEventData(string mediaID, Advertise.DateType dateType, long openDate,long startDate, long endDate ,string open,string start, string end, long viewDate, long viewEndDate , string view, string viewEnd , int jisa,string masterID, string artistID, string musicID, string icon,string image,string url,string contents) {
				this.mediaID = mediaID;
				this.image = image;
				this.url = url;
				this.contents = contents;
				this.musicID = musicID;
				this.icon = icon;
				this.dateType = dateType;
				this.jisa = jisa;
				openH = 0;
				openM = 0;
				startH = 0;
				startM = 0;
				endH = 0;
				endM = 0;
				viewH = 0;
				viewM = 0;
				viewEndH = 0;
				viewEndM = 0;
				this.openDate = openDate;
				this.startDate = startDate;
				this.endDate = endDate;
				this.viewDate = viewDate;
				this.viewEndDate = viewEndDate;
				// Each time string left empty keeps its 0:00 default, and OnViewNow and IsViewEnd
				// treat a zero view-end date and time as having no end.
				if (!String.IsNullOrEmpty (open)) {
					string[] dd = open.Split(":"[0]);
					openH = int.Parse(dd[0]);
					openM = int.Parse(dd[1]);
				}
				if (!String.IsNullOrEmpty (start)) {
					string[] dd = start.Split(":"[0]);
					startH = int.Parse(dd[0]);
					startM = int.Parse(dd[1]);
				}
				if (!String.IsNullOrEmpty (end)) {
					string[] dd = end.Split (":" [0]);
					endH = int.Parse (dd [0]);
					endM = int.Parse (dd [1]);
				}
				if (!String.IsNullOrEmpty (view)) {
					string[] dd = view.Split (":" [0]);
					viewH = int.Parse (dd [0]);
					viewM = int.Parse (dd [1]);
				}
				if (!String.IsNullOrEmpty (viewEnd)) {
					string[] dd = viewEnd.Split (":" [0]);
					viewEndH = int.Parse (dd [0]);
					viewEndM = int.Parse (dd [1]);
				}
				// Both ID lists are always non-null after construction and hold the untrimmed
				// comma split of a non-empty column.
				masterIDs = new List<string>();
				if (!string.IsNullOrEmpty(masterID))
				{
					string[] dd = masterID.Split(","[0]);
					masterIDs = new List<string>(dd);
				}
				artistIDs = new List<string>();
				if (!string.IsNullOrEmpty(artistID))
				{
					string[] dd = artistID.Split (","[0]);
					artistIDs = new List<string> (dd);
				}
			}
			/// <summary>
			/// Current instant; each check compares by UTC ticks, so the local offset of this value
			/// does not matter.
			/// </summary>
			public DateTimeOffset GetNow() {
				return DateTimeOffset.Now;
			}
			/// <summary>
			/// Wraps the DateTime from mUtil.UnixTime2DateTime with offset zero. Callers take only
			/// its Year, Month and Day and pair them with an hour and minute at the jisa offset. If
			/// the returned date is day D, view "20:00" and jisa 9 give 20:00+09:00 on D, which is
			/// 11:00 UTC on D.
			/// </summary>
			public DateTimeOffset GetNow(long date) {
				DateTime dt = mUtil.UnixTime2DateTime(date);
				return new DateTimeOffset(dt, new TimeSpan(0, 0, 0));
			}
			/// <summary>
			/// Returns false while mediaID is absent from Setting.Media.Data, so the result depends
			/// on that table being loaded when this is called.
			/// </summary>
			public bool OnViewNow() {

				if (!Setting.Media.Data.ContainsKey(mediaID)) {
					return false;
				}

				// The calendar day of viewDate is combined with viewH:viewM at the jisa offset.
				DateTimeOffset view_start = new DateTimeOffset(GetNow(viewDate).Year, GetNow(viewDate).Month, GetNow(viewDate).Day, viewH, viewM, 0, new TimeSpan(jisa, 0, 0));
				// Only when viewEndDate, viewEndH and viewEndM are all zero or less is the view
				// window open-ended: true from view_start on, with no end. Setting any one of them
				// gives a bounded window that uses GetNow(viewEndDate) for its day.
				if (viewEndDate <= 0 && viewEndH <= 0 && viewEndM <= 0) {
					if (view_start.UtcTicks <= GetNow().UtcTicks) {
						return true;
					}
				} else {
					DateTimeOffset view_end = new DateTimeOffset(GetNow(viewEndDate).Year, GetNow(viewEndDate).Month, GetNow(viewEndDate).Day ,viewEndH, viewEndM, 0, new TimeSpan(jisa, 0, 0));
					// Bounded case: start <= now < end, so the end instant itself is already
					// outside the window.
					if (view_start.UtcTicks <= GetNow().UtcTicks) {
						if (view_end.UtcTicks > GetNow().UtcTicks) {
							return true;
						}
					}
				}
				return false;
			}
			/// <summary>
			/// Returns the view moment as a DateTime of unspecified kind, holding the wall-clock
			/// time at the jisa offset rather than UTC. A missing mediaID returns the current UTC
			/// time instead.
			/// </summary>
			public DateTime getViewDate() {
				if (!Setting.Media.Data.ContainsKey(mediaID)) {
					return DateTime.UtcNow;
				} 
				return new DateTime(GetNow(viewDate).Year, GetNow(viewDate).Month, GetNow(viewDate).Day, viewH, viewM, 0);
			}
			/// <summary>
			/// Tri-state result: 1 when the media is missing or the end has passed, -1 when no end
			/// is set (same all-zero rule as OnViewNow), and 0 before the end. Reaching the exact
			/// end instant counts as ended.
			/// </summary>
			public int IsViewEnd() {
				if (!Setting.Media.Data.ContainsKey(mediaID)) {
					return 1;
				}
				if (viewEndDate <= 0 && viewEndH <= 0 && viewEndM <= 0) {
					return -1;
				}
				DateTimeOffset view_end = new DateTimeOffset(GetNow(viewEndDate).Year, GetNow(viewEndDate).Month, GetNow(viewEndDate).Day ,viewEndH, viewEndM, 0, new TimeSpan(jisa, 0, 0));
				if (view_end.UtcTicks <= GetNow().UtcTicks) {
					return 1;
				}
				return 0;
			}
			/// <summary>
			/// Unlike MediaData.OnAirNow, start and end take their days from separate dates, so a
			/// window can span several days. startDate's day at 21:00 and endDate's next day at
			/// 01:00 gives a four-hour window.
			/// </summary>
			public bool OnAirNow() {
				if (!Setting.Media.Data.ContainsKey(mediaID)) {
					return false;
				}
				DateTimeOffset today_start = new DateTimeOffset(GetNow(startDate).Year, GetNow(startDate).Month, GetNow(startDate).Day, startH, startM, 0, new TimeSpan(jisa, 0, 0));
				DateTimeOffset today_end = new DateTimeOffset(GetNow(endDate).Year, GetNow(endDate).Month, GetNow(endDate).Day ,endH, endM, 0, new TimeSpan(jisa, 0, 0));
				if (today_start.UtcTicks <= GetNow().UtcTicks) {
					if (today_end.UtcTicks > GetNow().UtcTicks) {
						return true;
					}
				}
				return false;
			}
			/// <summary>
			/// Opens at openDate plus open time and closes at the same end as OnAirNow, so entry
			/// closes exactly when airing ends. An open time before the start covers the period
			/// before the broadcast.
			/// </summary>
			public bool EntryNow() {
				if (!Setting.Media.Data.ContainsKey(mediaID)) {
					return false;
				}
				DateTimeOffset today_start = new DateTimeOffset(GetNow(openDate).Year, GetNow(openDate).Month, GetNow(openDate).Day, openH, openM, 0, new TimeSpan(jisa, 0, 0));
				DateTimeOffset today_end = new DateTimeOffset(GetNow(endDate).Year, GetNow(endDate).Month, GetNow(endDate).Day ,endH, endM, 0, new TimeSpan(jisa, 0, 0));
				if (today_start.UtcTicks <= GetNow().UtcTicks) {
					if (today_end.UtcTicks > GetNow().UtcTicks) {
						return true;
					}
				}
				return false;
			}
		}

		public string ID;
		public string lang;
		public TextData text;
		public MediaEventData media;
		public MediaEvent(string ID, string lang, TextData text, MediaEventData media) {
			this.ID = ID;
			this.lang = lang;
			this.text = text;
			this.media = media;
		}
	}


	public struct ColQuestPlayer {

		/// <summary>
		/// CharaWin and MusicWin make getName and getText look up quest.data in the equipment or
		/// music table. Other types use the text unformatted.
		/// </summary>
		public enum Type {
			None = 0,
			Win = 1,
			FullCombo = 2,
			SingleWin = 3,
			SessionWin = 4,
			AttWin = 5,
			CharaWin = 6,
			MusicWin = 7,
			RatingPoint  = 8,
		}

		public enum ShowType {
			Fix = 0,
			Random = 1,
			Event = 2,
		}

		public enum RandomType {
			OR,
			AND,
		}

		public enum QuestType {
			None = 0,
			OnOver = 1,
			Top100  = 2,
		}

		/// <summary>
		/// isSet and randomGet check these in the order Gold, PiecePirzm, Prizm, Item, not the
		/// declared order.
		/// </summary>
		public enum BonusType {
			None = 0,
			Gold  = 1,
			Prizm  = 2,
			PiecePirzm = 3,
			Item  = 4,
		}

		public struct TextData {
			public Dictionary<string, string> nameData;
			public Dictionary<string, string> textData;
			public TextData(string nameJP, string nameEN, string textJP, string textEN) {
				nameData = new Dictionary<string, string>();
				textData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				textData["Japanese"] = textJP;
				nameData["English"] = nameEN;
				textData["English"] = textEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
			public string text { get{ return textData[Localization.language]; } }
		}



		/// <summary>
		/// Quest rules plus five bonus tiers. realData is not taken from any argument and starts at
		/// 0.
		/// </summary>
		public struct QuestData
		{
			public ShowType showType;
			public QuestType questType;
			public Type type;
			public int count;
			public string data;
			public RandomType randType;
			public GameData.RatingMode termType;
			public List<BonusData> bonus;
			public int realData;
            public string eventImage;
			public string eventImageEN;
			public long date;
			public long term;
			/// <summary>
			/// The parameters take termType before questType and type, and randType just before the
			/// five bonuses.
			/// </summary>
			public QuestData(ShowType showType, GameData.RatingMode termType, QuestType questType, Type type, int count, string data, string eventImage, string eventImageEN, long date, long term, RandomType randType, BonusData bonus1, BonusData bonus2,BonusData bonus3, BonusData bonus4,BonusData bonus5)
			{
				realData = 0;
				this.questType = questType;
				this.showType = showType;
				this.termType = termType;
				this.type = type;
				this.count = count;
				this.data = data;
				this.randType = randType;
				this.eventImage = eventImage;
				this.eventImageEN = eventImageEN;
				this.date = date;
				this.term = term;
				// All five bonuses are added unconditionally, so bonus always holds five entries,
				// including empty ones. A default BonusData passed in has a null items list, which
				// isSet and randomGet read when the three amounts are zero.
				bonus = new List<BonusData> ();
				bonus.Add (bonus1);
				bonus.Add (bonus2);
				bonus.Add (bonus3);
				bonus.Add (bonus4);
				bonus.Add (bonus5);
			}
			public struct BonusData {
				public int gold;
				public int prizm;
				public int piecePrizm;
				public List<string> items;
				/// <summary>
				/// Empty item columns are skipped but duplicates are kept; items "a", "", "a" give
				/// ["a","a"]. After this constructor items is never null.
				/// </summary>
				public BonusData(int gold, int prizm, int piecePrizm, 
				            string item1, string item2, string item3, string item4, string item5) { 
					this.gold = gold;
					this.prizm = prizm;
					this.piecePrizm = piecePrizm;
					items = new List<string> ();
					if (!string.IsNullOrEmpty (item1)) {
						items.Add (item1);
					}
					if (!string.IsNullOrEmpty (item2)) {
						items.Add (item2);
					}
					if (!string.IsNullOrEmpty (item3)) {
						items.Add (item3);
					}
					if (!string.IsNullOrEmpty (item4)) {
						items.Add (item4);
					}
					if (!string.IsNullOrEmpty (item5)) {
						items.Add (item5);
					}
				}
				/// <summary>
				/// Returns the first kind present in fixed priority. With gold 0, piecePrizm 5 and
				/// prizm 10 the answer is PiecePirzm, even though prizm is also set.
				/// </summary>
				public BonusType isSet() {
					if (gold > 0) {
						return BonusType.Gold;
					}
					if (piecePrizm > 0) {
						return BonusType.PiecePirzm;
					}
					if (prizm > 0) {
						return BonusType.Prizm;
					}
					if (items.Count > 0) {
						return BonusType.Item;
					}
					return BonusType.None;
                }
				/// <summary>
				/// Collects every kind present, shuffles with mUtil.Shuffle and returns the first,
				/// so the pick depends on Shuffle. It returns None when nothing is set and
				/// allocates a new list on each call.
				/// </summary>
				public BonusType randomGet() {
					List<BonusType> types = new List<BonusType> ();
					if (gold > 0) {
						types.Add (BonusType.Gold);
					}
					if (piecePrizm > 0) {
						types.Add (BonusType.PiecePirzm);
					}
					if (prizm > 0) {
						types.Add (BonusType.Prizm);
					}
					if (items.Count > 0) {
						types.Add (BonusType.Item);
					}
					if (types.Count > 0) {
						mUtil.Shuffle (types);
						return types [0];
					}
					return BonusType.None;
				}
			}
		}


		public string ID;
		public string image;
		public TextData text;
		public QuestData quest;

		/// <summary>
		/// text.name serves as a format string with the equipment or music name as {0]. Name "Win
		/// with {0}" and music name "Song" give "Win with Song". If quest.data is not a key, the
		/// raw name is returned with the placeholder intact. Stray braces in a formatted name throw
		/// FormatException.
		/// </summary>
		public string getName() {
			if (quest.type == Type.CharaWin && Setting.Equipment.Data.ContainsKey (quest.data)) {
				return string.Format(text.name,Setting.Equipment.Data[quest.data].text.name);
			} else if (quest.type == Type.MusicWin && Setting.Music.Data.ContainsKey (quest.data)) {
				return string.Format(text.name,Setting.Music.Data[quest.data].text.name);
			} 
			return text.name;
		}
		/// <summary>
		/// Same lookup and formatting as getName, applied to text.text.
		/// </summary>
		public string getText() {
			if (quest.type == Type.CharaWin&& Setting.Equipment.Data.ContainsKey (quest.data)) {
				return string.Format(text.text,Setting.Equipment.Data[quest.data].text.name);
			} else if (quest.type == Type.MusicWin && Setting.Music.Data.ContainsKey (quest.data)) {
				return string.Format(text.text,Setting.Music.Data[quest.data].text.name);
			}
			return text.text;
		}

		public ColQuestPlayer(string ID, string image, TextData text, QuestData quest) {
			this.ID = ID;
			this.text = text;
			this.quest = quest;
			this.image = image;
		}
	}

    
	public struct Present {
		public struct TextData {
			public Dictionary<string, string> nameData;
			public TextData(string nameJP, string nameEN) {
				nameData = new Dictionary<string, string>();
				nameData["Japanese"] = nameJP;
				nameData["English"] = nameEN;
			}
			public string name { get{ return nameData[Localization.language]; } }
		}

		/// <summary>
		/// ItemCode is 0 and PresentWord is 1, stored in PresentData.mode.
		/// </summary>
		public enum Type {
			ItemCode = 0,
			PresentWord = 1,
		}

		/// <summary>
		/// A present with up to five entries in data and two further type and data pairs in
		/// type2/data2 and type3/data3.
		/// </summary>
		public struct PresentData {
			public Type mode;
			public mParams.ItemType type;
			public int level;
			public long term;
			public bool random;
			public List<string> data;
            public mParams.ItemType type2;
			public long date;
			public string data2;
			public mParams.ItemType type3;
			public string data3;

			/// <summary>
			/// data1 to data5 fill the data list, while the data6 parameter is stored in the data2
			/// field and data7 in data3. The parameter names do not line up with the field names.
			/// </summary>
			public PresentData(Type mode, int level,mParams.ItemType type,long date, long term,bool random,string data1,string data2, string data3, string data4,string data5, mParams.ItemType type2,string data6, mParams.ItemType type3,string data7) {
				// The 8 is only the initial capacity; Count starts at 0.
				data = new List<string>(8);
				this.type = type;
				this.random = random;
				this.level = level;
				this.mode = mode;
				this.term = term;
				this.date = date;
				this.type2 = type2;
				this.type3 = type3;
				this.data2 = data6;
				this.data3 = data7;
				// For random presents all five entries are kept, including empty or null ones, so
				// Count is always 5 and positions match columns. Otherwise empties are skipped and
				// later entries move forward: "a", "", "b" gives ["a","b"].
				if (random) {
					data.Add(data1);data.Add(data2);data.Add(data3);data.Add(data4);data.Add(data5);
				} else {
					if (!string.IsNullOrEmpty(data1)) {data.Add(data1);}
					if (!string.IsNullOrEmpty(data2)) {data.Add(data2);}
					if (!string.IsNullOrEmpty(data3)) {data.Add(data3);}
					if (!string.IsNullOrEmpty(data4)) {data.Add(data4);}
					if (!string.IsNullOrEmpty(data5)) {data.Add(data5);}
				}
			}
		}
		
		public string ID;
		public TextData text;
		public PresentData present;
		public Present(string ID, TextData text, PresentData present) {
			this.ID = ID;
			this.text = text;
			this.present = present;
		}
	}
	public struct Tutorial {
		
		
		public struct TextData {
			public Dictionary<string, string> textData;
			public Dictionary<string, string> textDataLand;
			/// <summary>
			/// Every "&lt;br&gt;" becomes a newline, so "A&lt;br&gt;B" is stored as "A\nB". A null
			/// argument throws NullReferenceException on Replace.
			/// </summary>
			public TextData(string textJP, string textEN, string textJPLand, string textENLand) {
				textData = new Dictionary<string, string>();
				textDataLand = new Dictionary<string, string>();
				textData["Japanese"] = textJP.Replace("<br>","\n");
				textData["English"] = textEN.Replace("<br>","\n");
				textDataLand["Japanese"] = textJPLand.Replace("<br>","\n");
				textDataLand["English"] = textENLand.Replace("<br>","\n");
			}
			/// <summary>
			/// The scene's isLandscape is checked on each read, so the same record returns portrait
			/// or landscape text depending on the current orientation.
			/// </summary>
			public string text { 
				get{ 
					if (mResource.Instance.scene.isLandscape) {
						return textDataLand[Localization.language]; 
					} else {
						return textData[Localization.language]; 
					}
				}
			}
		}
		
		/// <summary>
		/// Each placement has a portrait vector and a Land twin, and both sets are stored side by
		/// side.
		/// </summary>
		public struct TutorialData {
			public TutorialController.Type type;
			public TutorialController.CharaPosition charaPos;
			public TutorialController.WindowPosition winPos;
			public Vector3 winManuPos;
			public Vector3 position;
			public Vector3 scale;
			public Vector3 winManuPosLand;
			public Vector3 positionLand;
			public Vector3 scaleLand;
			public string data;
			public bool blackOut;
            public string image;
			/// <summary>
			/// Parameters take blackOut second and winPos before charaPos; the three portrait
			/// vectors come before the three landscape ones, each in the order winManuPos,
			/// position, scale.
			/// </summary>
			public TutorialData(TutorialController.Type type, bool blackOut,
			                    TutorialController.WindowPosition winPos,TutorialController.CharaPosition charaPos,
			                    Vector3 winManuPos, Vector3 position,Vector3 scale, Vector3 winManuPosLand, Vector3 positionLand,Vector3 scaleLand, 
			                    string data, string image) {
				this.type = type;
				this.blackOut = blackOut;
				this.charaPos = charaPos;
				this.winPos = winPos;
				this.position = position;
				this.image = image;
				this.winManuPos = winManuPos;
				this.scale = scale;
				this.data = data;
				this.positionLand = positionLand;
				this.scaleLand = scaleLand;
				this.winManuPosLand = winManuPosLand;

			}
		}
		
		public string ID;
		public int num;
		public TextData text;
		public TutorialData tutorial;
		public Tutorial(string ID, int num, TextData text, TutorialData tutorial) {
			this.ID = ID;
			this.text = text;
			this.num = num;
			this.tutorial = tutorial;
		}
	}
	public struct Help {
		public struct TextData {
			public Dictionary<string, string> textData;
			public TextData(string textJP, string textEN) {
				textData = new Dictionary<string, string>();
				textData["Japanese"] = textJP;
				textData["English"] = textEN;
			}
			public string text {
				get { return textData[Localization.language]; }
			}
		}
		
		/// <summary>
		/// urlData holds a third key, "SP", alongside the two languages.
		/// </summary>
		public struct HelpData {
			public Dictionary<string, string> urlData;
			public HelpData(string urlJP, string urlEN,string SP) {
				urlData = new Dictionary<string, string>();
				urlData["Japanese"] = urlJP;
				urlData["English"] = urlEN;
				urlData["SP"] = SP;
			}
			public string url {
				get { 
					// When the scene's isSmartPath is set, the "SP" URL is returned whatever the
					// language; otherwise the language key is used and throws for a language other
					// than the two stored.
					if (mResource.Instance.scene.isSmartPath) {
						return urlData["SP"];
					} else {
						return urlData[Localization.language];
					}
				}
			}
		}

		public string ID;
		public TextData text;
		public HelpData help;
		public Help(string ID, TextData text, HelpData help) {
			this.ID = ID;
			this.text = text;
			this.help = help;
		}
	}
	/// <summary>
	/// A set of code strings kept in a list.
	/// </summary>
	public struct CodeList {
		public List<string> data;
		/// <summary>
		/// The bool argument is never read; calling this constructor is what creates the list. new
		/// CodeList() or default(CodeList) leaves data null.
		/// </summary>
		public CodeList(bool flag) {
			data = new List<string>();
		}
		/// <summary>
		/// Adds only if absent, using a linear Contains, so the list stays free of duplicates. It
		/// needs the list created by the constructor.
		/// </summary>
		public void set(string tmp) {
			if (!data.Contains(tmp)) {
				data.Add(tmp);
			}
		}
		/// <summary>
		/// Tolerates a null or empty list by returning false, unlike set.
		/// </summary>
		public bool contains(string tmp) {
			if (data == null || data.Count < 1){
				return false;
			} else {
				return data.Contains(tmp);
			}
		}
	}
	/// <summary>
	/// Same shape as CodeList: the flag is ignored, set removes duplicates, and there is no lookup
	/// method.
	/// </summary>
	public struct NGWordList {
		public List<string> data;
		public NGWordList(bool flag) {
			data = new List<string>();
		}
		public void set(string tmp) {
			if (!data.Contains(tmp)) {
				data.Add(tmp);
			}
		}
	}
	public struct Motion{
		public enum Type {
			NONE,
			Random,
			Attack01,
			Attack02,
			Attack03,
			Damage,
			Die,
		}
		/// <summary>
		/// A shared static array holding the three attack motions in order; writing to an element
		/// changes it for every reader.
		/// </summary>
		public static Motion.Type[] typeList = {Type.Attack01,Type.Attack02,Type.Attack03};
	}
}
