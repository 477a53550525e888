/*
 * Holds the game's shared lookup tables and the static formulas that read them. Enum values double
 * as indexes into parallel label, image, icon and color arrays, so member order and array order
 * must change together. Growth curves for performance, stamina, generic points and ability slots
 * are sums over ParamUpTable. Experience and level conversions feed the experience and gold reward
 * formulas. Status-effect stacking rules, genre and attribute matching, stamina cost and equipment
 * fusion previews read these tables together with Setting, Localization and mResource data. No
 * method here writes a static field; updateEffect changes only the array it is given.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class mParams {

	//================================================================================
	// ### Enum ### 
	//================================================================================
	public enum ItemType {
		/// <summary>
		/// Values index ItemTypeLabel, ItemTypeImage and ItemTypeColor, which list entries in this
		/// same order, and GetItemTypeColor casts an item's type straight to an index, so a new
		/// member must be appended to all four together.
		/// </summary>
		None,
		Prizm,
		Member,
		Skill,
		Music,
		Battle,
		Avatar,
		Variaty,
		ScoutMap,
		ScoutTicket,
		Tuner,
		PrizmPiece
	}

	public enum DropType {
		A,
		B,
		C,
		D
	}

	public enum Paramater {
		NONE,
		Stamina,
		Perf,
		Light,
		Dark,
		Fire,
		Water,
		Leaf,
		AbilitySlot,
		Atk
	}
	
	/// <summary>
	/// The numeric values matter: NONE is 0 and S is 8. This matches the nine entries of RankLabel,
	/// RankColor, RankBGColor, BonusGold, threshold, thresholdLevel, CapPoint and CapAbilitySlot.
	/// getResultRank also multiplies by (float)RANK.S, RANK.B and RANK.E, that is 8, 6 and 3.
	/// </summary>
	public enum RANK{
		NONE,
		G,
		F,
		E,
		D,
		C,
		B,
		A,
		S
	}

	public enum SpecialSkill {
		/// <summary>
		/// Combo is 0 and Fever 1, matching the order of SpecialSkillLabel and SpecialSkillColor.
		/// </summary>
		Combo,
		Fever
	}

	public enum AGE{
		Child,
		Teen,
		Young,
		Middle,
		Old
	}

	public enum SEX{
		Female,
		Male
	}

	public enum Attribution {
		/// <summary>
		/// Values 0 to 6 index attributionColor, its sibling color arrays and the seven-slot
		/// GenreAttribution rows. The matching code only looks at Light (2) through Leaf (6), so
		/// NONE and Perf never count as a genre match.
		/// </summary>
		NONE,
		Perf,
		Light,
		Dark,
		Fire,
		Water,
		Leaf
	}
	
	/// <summary>
	/// GenreAttribution, GenreDropType, GenreDayType and GenreDateType each have an entry for every
	/// member, so a lookup by any Genre value finds a row; a new member needs an entry in all four.
	/// </summary>
	public enum Genre{
		AllGenre,
		Pops,
		BalladPops,
		HighSpeedPops,
		TechnoPops,
		Rock,
		RockBallad,
		HardRock,
		Metal,
		TechnoRock,
		Jazz,
		HighSpeedJazz,
		Classic,
		Blues,
		Folk,
		World,
		Oriental,
		Japan,
		Latin,
		Electronica,
		Dance,
		House,
		Trance,
		EuroBeat,
		Psychedelia,
		RandB,
		HipHop,
		Reggae,
		EasyListening
	}

	public enum MusicFileType {
		None,
		File,
		Folder,
		Shop
	}

	public enum PaymentType {
		None,
		Gold,
		Prizm,
		Ticket
	}

	// ダメージ以外自スコア
	public enum Life {
		Perf,
		Damage
	}
	
	public enum FamousPlayerType {
		FamousRanking,
		Talent,
		Idol,
		Actor,
		Gamer,
		Singer,
		Creator,
		NetSinger,
		NetDancer,
		NetCreator
	}
	
	/// <summary>
	/// Values index UserTypeLabel, UserTypeColor and UserTypeBonus, seven entries each in this
	/// order; getBonusExpEnemy and getBonusGoldBase cast the type straight to an index.
	/// </summary>
	public enum UserType{
		None,
		Ranker,
		PickUp,
		Random,
		Friend,
		Event,
		Online
	}

	/// <summary>
	/// GetTalk uses TalkLabel[(int)talk], whose strings repeat these member names in the same
	/// order, to build a localization key.
	/// </summary>
	public enum TALK{
		None,
		Male0001,
		Female0001,
		Male0002,
		Female0002,
		Cool0001,
		Male0003,
		Male0004
	}
	
	// キャラクターの状態に関するスキル
	public enum StatusEffect {
		/// <summary>
		/// Declaration order carries meaning here. StatusEffectLabel, StatusEffectImage,
		/// StatusEffectIcon and StatusEffectColor are parallel arrays indexed by (int)StatusEffect.
		/// checkEffect and updateEffect index the per-character effect arrays the same way, so
		/// inserting a member shifts every later entry in all of them.
		/// </summary>
		NONE,
		Miss,

		Buff,
		DeBuff,

		ParamBuff,
		ParamDeBuff,

		StatusBuff,
		StatusDeBuff,

		AtkUp,
		AtkDown,

		/// <summary>
		/// normalizeEffect maps each DN member below onto the UP member in the same position, so an
		/// up/down pair can be handled under the single UP key.
		/// </summary>
		PERFUP,
		LIGHTUP,
		DARKUP,
		FIREUP,
		WATERUP,
		LEAFUP,

		PERFDN,
		LIGHTDN,
		DARKDN,
		FIREDN,
		WATERDN,
		LEAFDN,

		Poison,
		BadPoison,
		Paralysis,
		Seal,
		Dazzle,
		Darkness,
		Bless,

		LightATK,
		DarkATK,
		FireATK,
		WaterATK,
		LeafATK,

		/// <summary>
		/// Within one element the three families rank REF above ABS above DEF. checkEffect refuses
		/// a weaker one while a stronger one is active, and updateEffect switches the weaker ones
		/// off when a stronger one is applied.
		/// </summary>
		LightDEF,
		DarkDEF,
		FireDEF,
		WaterDEF,
		LeafDEF,

		LightABS,
		DarkABS,
		FireABS,
		WaterABS,
		LeafABS,
		
		LightREF,
		DarkREF,
		FireREF,
		WaterREF,
		LeafREF,

		StatusDEF,

		PoisonFree,
		BadPoisonFree,
		ParalysisFree,
		SealFree,
		DazzleFree,
		DarknessFree,
		BlessFree,

		Free,

		BuffRemove,
		DebuffRemove,
		ParamBuffRemove,
		ParamDebuffRemove,
		StatusBuffRemove,
		StatusDebuffRemove,

		Reflect
	}

	public enum StatusEffectType {
		Buff,
		DeBuff
	}

	// スキル発動条件
	public enum Target {
		/// <summary>
		/// getTarget converts Me and Enemy between the caster's and the receiver's point of view;
		/// any other target value, Test included, comes back as All.
		/// </summary>
		NONE,
		Me,
		Enemy,
		All,
		Test
	}
	
	public enum FieldEffect{
		NONE,
		Params,
		NoSkill,
		NoStatusEffect
	}
	
	public enum AIControl{
		/// <summary>
		/// AIControlLabel spells these names in the same order, so (int)value indexes it.
		/// </summary>
		NONE,
		Me,
		MeRandom,
		MeLPMax,
		MeLPMin,
		MeMLPMax,
		MeMLPMin,
		MeLPU75,
		MeLPL75,
		MeLPU50,
		MeLPL50,
		MeLPU25,
		MeLPL25,
		MeLPL00,
		MePoison,
		MeParalysis,
		MeSeal,
		MeDazzle,
		MeDarkness,
		MeBless,
		MeULight,
		MeDLight,
		MeUDark,
		MeDDark,
		MeUFire,
		MeDFire,
		MeUWater,
		MeDWater,
		MeULeaf,
		MeDLeaf,
		EnRandom,
		EnLPMax,
		EnLPMin,
		EnMLPMax,
		EnMLPMin,
		EnLPU50,
		EnLPL50,
		EnLPU25,
		EnLPL25,
		EnULight,
		EnDLight,
		EnUDark,
		EnDDark,
		EnUFire,
		EnDFire,
		EnUWater,
		EnDWater,
		EnULeaf,
		EnDLeaf	
	}
	
	public enum TuningType{
		Basic,
		Plus,
		Evolution,
		Skill
	}

	// ボーナスタイプ
	public enum GameClearBonus{
		/// <summary>
		/// Keys for GameClearExpBonus and GameClearGoldBonus; neither table holds all eight, so a
		/// lookup needs a key check first.
		/// </summary>
		FullCombo,
		Perfect100,
		Perfect90,
		Perfect80,
		Damage,
		ComboSkill,
		FeverSkill,
		Fever
	}

	/// <summary>
	/// The level fields of a user record; their names are the keys FixedSetting writes.
	/// </summary>
	public enum ParamType {
		PlayLevel,
		Rating,
		Point,
		Exp,
		Plus
	}
	
	//================================================================================
	// ### Data ### 
	//================================================================================

	// パラメータアップテーブル(今の所全部同じ)
	public static int[] ParamUpTable = new int[]{
		15,12,8,10,11,10,9,10,13,12,8,10,9,10,12,10,8,10,9,11,
		10,12,11,10,11,9,12,12,11,9,12,10,7,9,8,11,11,10,9,8,
		13,8,7,12,9,9,12,11,9,10,11,10,8,10,10,8,8,10,11,10,
		11,9,8,8,9,10,10,8,9,10,12,10,8,13,9,10,9,11,10,8,
		9,8,11,11,8,10,12,9,10,12,10,11,8,10,9,13,8,10,9,15
	};

	/// <summary>
	/// Indexed by (int)RANK. The threshold-style tables below share that indexing, with entry 0
	/// belonging to RANK.NONE.
	/// </summary>
	public static string[] RankLabel = new string[]{"NONE","G","F","E","D","C","B","A","S"};
	public static int[] BonusGold = new int[]{0,25,50,75,100,125,150,175,200};
	/// <summary>
	/// Upper bounds per rank for getRank: a value belongs to the first rank whose bound it does not
	/// exceed. For example, 700 passes 0 and 500 and stops at 1000, index 2, RANK.F.
	/// getScoreBasePoint halves the gap between neighbouring entries.
	/// </summary>
	public static int[] threshold = {0,500,1000,2000,3500,6000,10000,25000,99999};
	/// <summary>
	/// Level bounds read by getClass in the same first-fit way: level 12 exceeds 0, 5 and 10 and
	/// stops at 18, which is index 3, RANK.E.
	/// </summary>
	public static int[] thresholdLevel = {0,5,10,18,28,40,56,76,99};
	/// <summary>
	/// Holds the same values as threshold, one per RANK index.
	/// </summary>
	public static int[] CapPoint = {0,500,1000,2000,3500,6000,10000,25000,99999};
	public static int[] CapAbilitySlot = {0,2,3,4,5,6,7,8,9};

	/// <summary>
	/// Nine colors, one per RANK value from NONE to S; RankBGColor below follows the same order.
	/// </summary>
	public static Color[] RankColor = {
		Setting.ColorSet.Mono.e,
		Setting.ColorSet.Mono.d,
		Setting.ColorSet.Blue.a,
		Setting.ColorSet.Blue.c,
		Setting.ColorSet.Green.a,
		Setting.ColorSet.Yellow.a,
		Setting.ColorSet.Red.a,
		Setting.ColorSet.Red.c,
		Setting.ColorSet.Yellow.c
	};
	
	public static Color[] RankBGColor = {
		Setting.ColorSet.Mono.e,
		Setting.ColorSet.Mono.c,
		Setting.ColorSet.Blue.c,
		Setting.ColorSet.Blue.d,
		Setting.ColorSet.Green.c,
		Setting.ColorSet.Yellow.c,
		Setting.ColorSet.Red.c,
		Setting.ColorSet.Red.d,
		Setting.ColorSet.Yellow.d
	};
	
	// SpecialSkillLabel
	public static string[] SpecialSkillLabel = new string[]{"Combo","Fever"};
	
	// SpecialSkillColor
	public static Color[] SpecialSkillColor = {
		Setting.ColorSet.Red.c,
		Setting.ColorSet.Yellow.c,
	};

	// ソフトキャップ補正
	public static int basePerfPoint = 500;	//初期値
	/// <summary>
	/// getPerfPoint scales between basePerfPoint and this value by the running ParamUpTable sum
	/// divided by 1000. The table's 100 entries add up to exactly 1000, so level 100 lands on 9999.
	/// </summary>
	public static int maxPerfPoint = 9999;  //最大値
	public static int baseStamina = 80;	    //初期値
	/// <summary>
	/// getStamina scales between 80 and this value the same way. For example, level 1 takes only
	/// the first entry, 15, and gives 80 + (int)(160 × 0.015) = 82.
	/// </summary>
	public static int maxStamina = 240;     //最大値

	// 編成数テーブル
	public static Dictionary<int, int> EquipCountTable = new Dictionary<int, int>(){
		{0,2},
		{30,3},
		{45,4}
	};
	// 最大編成数
	public static int maxEquipCount = 5;
	
	public static int RatingBase = 8;
	
	// Attribution
	public static Color[] attributionColor = {
		Setting.ColorSet.Mono.e,
		Setting.ColorSet.Red.d,
		Setting.ColorSet.Yellow.c,
		Setting.ColorSet.Purple.c,
		Setting.ColorSet.Red.c,
		Setting.ColorSet.Blue.c,
		Setting.ColorSet.Green.c
	};
	
	/// <summary>
	/// Gradient start colors per Attribution, in the same seven-entry order as attributionColor;
	/// attributionGradEnd pairs with it.
	/// </summary>
	public static Color[] attributionGradStart = {
		Setting.ColorSet.Mono.f,
		Setting.ColorSet.Red.d,
		Setting.ColorSet.Yellow.c,
		Setting.ColorSet.Purple.c,
		Setting.ColorSet.Red.c,
		Setting.ColorSet.Blue.c,
		Setting.ColorSet.Green.c
	};

	public static Color[] attributionGradEnd = {
		Setting.ColorSet.Mono.e,
		Setting.ColorSet.Red.h,
		Setting.ColorSet.Yellow.b,
		Setting.ColorSet.Purple.b,
		Setting.ColorSet.Red.b,
		Setting.ColorSet.Blue.b,
		Setting.ColorSet.Green.b
	};
	
	public static Color[] attributionSColor = {
		Color.white,
		Color.magenta,
		Color.yellow,
		mLayout.color(138,43,226),
		Color.red,
		Color.blue,
		Color.green
	};

	//skillColor
	public static Dictionary<string, Color> skillColor  = new Dictionary<string, Color>(){
		{"Heal", Setting.ColorSet.Blue.c},
		{"BuffStatus", Setting.ColorSet.Green.c},
		{"DeBuffStatus", Setting.ColorSet.Red.a},
		{"Poison", Setting.ColorSet.Purple.b},
		{"Paralysis",  Setting.ColorSet.Yellow.a},
		{"Seal", Setting.ColorSet.Yellow.b},
		{"Dazzle", Setting.ColorSet.Mono.d},
		{"Darkness", Setting.ColorSet.Mono.a},
		{"Bless",Setting.ColorSet.Yellow.c}
	};

# region タスク定義

	//================================================================================
	// ### Genre Data ### 
	//================================================================================
	
	// ジャンルのアトリビュート情報
	// Perf,Light,Dark,Fire,Water,Leaf
	public static Dictionary<Genre, int[]> GenreAttribution = new Dictionary<Genre, int[]>(){
		{Genre.AllGenre,      new int[]{0,0,20,20,20,20,20}},
		{Genre.Pops,          new int[]{0,0,20,20,20,20,20}},
		{Genre.BalladPops,    new int[]{0,0,20,0,0,20,60}},
		{Genre.HighSpeedPops, new int[]{0,0,40,0,40,0,20}},
		{Genre.TechnoPops,    new int[]{0,0,80,0,0,20,0}},
		{Genre.Rock,          new int[]{0,0,20,20,40,20,0}},
		{Genre.RockBallad,    new int[]{0,0,40,0,20,20,20}},
		{Genre.HardRock,      new int[]{0,0,0,60,40,0,0}},
		{Genre.Metal,         new int[]{0,0,0,20,60,20,0}},
		{Genre.TechnoRock,    new int[]{0,0,0,40,0,60,0}},
		{Genre.Jazz,          new int[]{0,0,0,0,20,40,40}},
		{Genre.HighSpeedJazz, new int[]{0,0,20,20,0,40,20}},
		{Genre.Classic,       new int[]{0,0,20,20,0,20,40}},
		{Genre.Blues,         new int[]{0,0,0,40,0,40,20}},
		{Genre.Folk,          new int[]{0,0,20,20,0,40,20}},
		{Genre.World,         new int[]{0,0,20,20,20,0,40}},
		{Genre.Oriental,      new int[]{0,0,40,0,40,0,20}},
		{Genre.Japan,         new int[]{0,0,0,20,0,40,40}},
		{Genre.Latin,         new int[]{0,0,0,0,60,0,40}},
		{Genre.Electronica,   new int[]{0,0,0,40,20,40,0}},
		{Genre.Dance,         new int[]{0,0,40,0,20,40,0}},
		{Genre.House,         new int[]{0,0,0,40,0,20,40}},
		{Genre.Trance,        new int[]{0,0,60,0,40,0,0}},
		{Genre.EuroBeat,      new int[]{0,0,40,0,60,0,0}},
		{Genre.Psychedelia,   new int[]{0,0,0,80,0,20,0}},
		{Genre.RandB,         new int[]{0,0,20,40,0,0,40}},
		{Genre.HipHop,        new int[]{0,0,0,40,20,40,0}},
		{Genre.Reggae,        new int[]{0,0,20,40,40,0,0}},
		{Genre.EasyListening, new int[]{0,0,0,0,0,20,80}}
	};
	
	// ジャンルのドロップ情報
	public static Dictionary<Genre, DropType> GenreDropType = new Dictionary<Genre, DropType>(){
		{Genre.AllGenre,      DropType.A},
		{Genre.Pops,          DropType.A},
		{Genre.BalladPops,    DropType.A},
		{Genre.HighSpeedPops, DropType.A},
		{Genre.TechnoPops,    DropType.A},
		{Genre.Rock,          DropType.B},
		{Genre.RockBallad,    DropType.B},
		{Genre.HardRock,      DropType.B},
		{Genre.Metal,         DropType.B},
		{Genre.TechnoRock,    DropType.B},
		{Genre.Jazz,          DropType.C},
		{Genre.HighSpeedJazz, DropType.C},
		{Genre.Classic,       DropType.C},
		{Genre.Blues,         DropType.C},
		{Genre.Folk,          DropType.C},
		{Genre.World,         DropType.C},
		{Genre.Oriental,      DropType.C},
		{Genre.Japan,         DropType.C},
		{Genre.Latin,         DropType.C},
		{Genre.Electronica,   DropType.D},
		{Genre.Dance,         DropType.D},
		{Genre.House,         DropType.D},
		{Genre.Trance,        DropType.D},
		{Genre.EuroBeat,      DropType.D},
		{Genre.Psychedelia,   DropType.D},
		{Genre.RandB,         DropType.D},
		{Genre.HipHop,        DropType.D},
		{Genre.Reggae,        DropType.D},
		{Genre.EasyListening, DropType.C},
	};
		
	// ジャンルの曜日
	public static Dictionary<Genre, DayOfWeek> GenreDayType = new Dictionary<Genre, DayOfWeek>(){
		{Genre.AllGenre,      DayOfWeek.Sunday},
		{Genre.Pops,          DayOfWeek.Friday},
		{Genre.BalladPops,    DayOfWeek.Friday},
		{Genre.HighSpeedPops, DayOfWeek.Friday},
		{Genre.TechnoPops,    DayOfWeek.Friday},
		{Genre.Rock,          DayOfWeek.Tuesday},
		{Genre.RockBallad,    DayOfWeek.Tuesday},
		{Genre.HardRock,      DayOfWeek.Tuesday},
		{Genre.Metal,         DayOfWeek.Tuesday},
		{Genre.TechnoRock,    DayOfWeek.Tuesday},
		{Genre.Jazz,          DayOfWeek.Thursday},
		{Genre.HighSpeedJazz, DayOfWeek.Thursday},
		{Genre.Classic,       DayOfWeek.Thursday},
		{Genre.Blues,         DayOfWeek.Thursday},
		{Genre.Folk,          DayOfWeek.Thursday},
		{Genre.World,         DayOfWeek.Thursday},
		{Genre.Oriental,      DayOfWeek.Thursday},
		{Genre.Japan,         DayOfWeek.Thursday},
		{Genre.Latin,         DayOfWeek.Monday},
		{Genre.Electronica,   DayOfWeek.Wednesday},
		{Genre.Dance,         DayOfWeek.Wednesday},
		{Genre.House,         DayOfWeek.Wednesday},
		{Genre.Trance,        DayOfWeek.Wednesday},
		{Genre.EuroBeat,      DayOfWeek.Wednesday},
		{Genre.Psychedelia,   DayOfWeek.Wednesday},
		{Genre.RandB,         DayOfWeek.Monday},
		{Genre.HipHop,        DayOfWeek.Monday},
		{Genre.Reggae,        DayOfWeek.Monday},
		{Genre.EasyListening, DayOfWeek.Thursday},
	};
	
	// ジャンルの日付type
	public static Dictionary<Genre, int> GenreDateType = new Dictionary<Genre, int>(){
		{Genre.AllGenre,      7},
		{Genre.Pops,          7},
		{Genre.BalladPops,    6},
		{Genre.HighSpeedPops, 9},
		{Genre.TechnoPops,    8},
		{Genre.Rock,          9},
		{Genre.RockBallad,    6},
		{Genre.HardRock,      9},
		{Genre.Metal,         9},
		{Genre.TechnoRock,    8},
		{Genre.Jazz,          6},
		{Genre.HighSpeedJazz, 9},
		{Genre.Classic,       7},
		{Genre.Blues,         6},
		{Genre.Folk,          6},
		{Genre.World,         5},
		{Genre.Oriental,      5},
		{Genre.Japan,         6},
		{Genre.Latin,         9},
		{Genre.Electronica,   8},
		{Genre.Dance,         8},
		{Genre.House,         6},
		{Genre.Trance,        9},
		{Genre.EuroBeat,      9},
		{Genre.Psychedelia,   8},
		{Genre.RandB,         7},
		{Genre.HipHop,        4},
		{Genre.Reggae,        4},
		{Genre.EasyListening, 7},
	};
	
	/// <summary>
	/// Only Monday to Friday have entries, so a lookup with Saturday or Sunday must check the key
	/// first.
	/// </summary>
	public static Dictionary<DayOfWeek, string> WeekEventIDTabel = new Dictionary<DayOfWeek, string>(){
		{DayOfWeek.Monday,    "I0000001"},
		{DayOfWeek.Tuesday,   "I0000002"},
		{DayOfWeek.Wednesday, "I0000003"},
		{DayOfWeek.Thursday,  "I0000004"},
		{DayOfWeek.Friday,    "I0000005"}
	};
	
	// マンスリー
	public static Dictionary<int, string> MonthEventIDTabel = new Dictionary<int, string>(){
		{4,   "I0000006"},
		{5,   "I0000007"},
		{6,   "I0000008"},
		{7,   "I0000009"},
		{8,   "I0000010"},
		{9,   "I0000011"}
	};

	//================================================================================
	// ### Bonus Data ### 
	//================================================================================
	
	public static Dictionary<GameClearBonus, float> GameClearExpBonus = new Dictionary<GameClearBonus, float>(){
		{GameClearBonus.FullCombo, 	1.2f},
		{GameClearBonus.Perfect100, 1.2f},
		{GameClearBonus.Perfect90,  1.2f},
		{GameClearBonus.Perfect80,  1.1f},
		{GameClearBonus.Damage,    	1.1f},
	};
	
	/// <summary>
	/// Unlike the exp table, this one has Fever, FeverSkill and ComboSkill keys but no Perfect90,
	/// Perfect80 or Damage key.
	/// </summary>
	public static Dictionary<GameClearBonus, float> GameClearGoldBonus = new Dictionary<GameClearBonus, float>(){
		{GameClearBonus.FullCombo, 	1.2f},
		{GameClearBonus.Perfect100, 1.2f},
		{GameClearBonus.Fever, 		1.1f},
		{GameClearBonus.FeverSkill, 1.1f},
		{GameClearBonus.ComboSkill, 1.1f},
	};

	//================================================================================
	// ### AIControl Data ### 
	//================================================================================
	
	public static string[] TalkLabel = new string[]{"None", "Male0001", "Female0001", "Male0002", "Female0002", "Cool0001", "Male0003", "Male0004"};
	public static string[] UserTypeLabel = new string[]{"None","RANKER","PICK UP","RANDOM","FRIEND","EVENT","ONLINE"};
	public static Color [] UserTypeColor = {
		Setting.ColorSet.Mono.f,
		Setting.ColorSet.Red.c,
		Setting.ColorSet.Yellow.b,
		Setting.ColorSet.Green.b,
		Setting.ColorSet.Blue.a,
		Setting.ColorSet.Green.c,
		Setting.ColorSet.Blue.c
	};
	/// <summary>
	/// Reward multiplier per UserType: Ranker and Event get 1.2, PickUp 1.1 and the rest 1.
	/// getBonusExpEnemy and getBonusGoldBase multiply by it alongside the ranker adjustment.
	/// </summary>
	public static float[] UserTypeBonus = {
		1f,1.2f,1.1f,1f,1f,1.2f,1f
	};

	// ニ重適用されるエフェクト
	// 上下、属性
	public static List<StatusEffect> NonDuplicateStatusEffect = new List<StatusEffect>(){
		StatusEffect.Poison,
		StatusEffect.BadPoison,
		StatusEffect.Paralysis,
		StatusEffect.Seal ,
		StatusEffect.Dazzle ,
		StatusEffect.Darkness ,
		StatusEffect.Bless,
	};
	
	// カウントされるエフェクト
	public static List<StatusEffect> CountStatusEffect = new List<StatusEffect>(){
		StatusEffect.StatusDEF,

		StatusEffect.LightATK,
		StatusEffect.DarkATK,
		StatusEffect.FireATK,
		StatusEffect.WaterATK,
		StatusEffect.LeafATK,

		StatusEffect.LightDEF,
		StatusEffect.DarkDEF,
		StatusEffect.FireDEF,
		StatusEffect.WaterDEF,
		StatusEffect.LeafDEF,

		StatusEffect.LightABS,
		StatusEffect.DarkABS,
		StatusEffect.FireABS,
		StatusEffect.WaterABS,
		StatusEffect.LeafABS,

		StatusEffect.LightREF,
		StatusEffect.DarkREF,
		StatusEffect.FireREF,
		StatusEffect.WaterREF,
		StatusEffect.LeafREF		
	};
	
	// バフのスキルリスト
	public static Dictionary<StatusEffect, List<StatusEffect>> StatusEffectArea = new Dictionary<StatusEffect, List<StatusEffect>>(){
		{StatusEffect.Buff  ,new List<StatusEffect>(){
			StatusEffect.AtkUp,
			StatusEffect.PERFUP,
			StatusEffect.LIGHTUP,
			StatusEffect.DARKUP,
			StatusEffect.FIREUP,
			StatusEffect.WATERUP,
			StatusEffect.LEAFUP,
			
			StatusEffect.Bless,
			
			StatusEffect.LightATK,
			StatusEffect.DarkATK,
			StatusEffect.FireATK,
			StatusEffect.WaterATK,
			StatusEffect.LeafATK,
			
			StatusEffect.LightDEF,
			StatusEffect.DarkDEF,
			StatusEffect.FireDEF,
			StatusEffect.WaterDEF,
			StatusEffect.LeafDEF,
	
			StatusEffect.LightABS,
			StatusEffect.DarkABS,
			StatusEffect.FireABS,
			StatusEffect.WaterABS,
			StatusEffect.LeafABS,
			
			StatusEffect.LightREF,
			StatusEffect.DarkREF,
			StatusEffect.FireREF,
			StatusEffect.WaterREF,
			StatusEffect.LeafREF,
			
			StatusEffect.StatusDEF,
			
			StatusEffect.DebuffRemove,
			StatusEffect.ParamDebuffRemove,
			StatusEffect.StatusDebuffRemove
		}},
		
		{StatusEffect.DeBuff, new List<StatusEffect>(){
			StatusEffect.AtkDown,
			StatusEffect.PERFDN,
			StatusEffect.LIGHTDN,
			StatusEffect.DARKDN,
			StatusEffect.FIREDN,
			StatusEffect.WATERDN,
			StatusEffect.LEAFDN,
			
			StatusEffect.Poison,
			StatusEffect.BadPoison,
			StatusEffect.Paralysis,
			StatusEffect.Seal,
			StatusEffect.Dazzle,
			StatusEffect.Darkness,
			
			StatusEffect.BuffRemove,
			StatusEffect.ParamBuffRemove,
			StatusEffect.StatusBuffRemove
		}},
		
		{StatusEffect.ParamBuff, new List<StatusEffect>(){
			StatusEffect.PERFUP,
			StatusEffect.LIGHTUP,
			StatusEffect.DARKUP,
			StatusEffect.FIREUP,
			StatusEffect.WATERUP,
			StatusEffect.LEAFUP
		}},
		
		{StatusEffect.ParamDeBuff, new List<StatusEffect>(){
			StatusEffect.PERFDN,
			StatusEffect.LIGHTDN,
			StatusEffect.DARKDN,
			StatusEffect.FIREDN,
			StatusEffect.WATERDN,
			StatusEffect.LEAFDN
		}},
		
		{StatusEffect.StatusBuff, new List<StatusEffect>(){
			StatusEffect.Bless,
			
			StatusEffect.LightDEF,
			StatusEffect.DarkDEF,
			StatusEffect.FireDEF,
			StatusEffect.WaterDEF,
			StatusEffect.LeafDEF,
			
			StatusEffect.LightABS,
			StatusEffect.DarkABS,
			StatusEffect.FireABS,
			StatusEffect.WaterABS,
			StatusEffect.LeafABS,
			
			StatusEffect.LightREF,
			StatusEffect.DarkREF,
			StatusEffect.FireREF,
			StatusEffect.WaterREF,
			StatusEffect.LeafREF,
			
			StatusEffect.StatusDEF
		}},
		
		{StatusEffect.StatusDeBuff, new List<StatusEffect>(){
			StatusEffect.Poison,
			StatusEffect.BadPoison,
			StatusEffect.Paralysis,
			StatusEffect.Seal,
			StatusEffect.Dazzle,
			StatusEffect.Darkness
		}},
	};

	/// <summary>
	/// Display text per StatusEffect in declaration order; some strings differ from the member
	/// names, for example Miss shows as MISS and Reflect as REF.
	/// </summary>
	public static string[] StatusEffectLabel = new string[]{"NONE","MISS","Buff","DeBuff","ParamBuff","ParamDeBuff","StatusBuff","StatusDeBuff","AtkUP","AtkDN","PERFUP", "LIGHTUP", "DARKUP", "FIREUP", "WATERUP", "LEAFUP", "PERFDN", "LIGHTDN", "DARKDN", "FIREDN", "WATERDN", "LEAFDN", "Poison","BadPoison","Paralysis","Seal","Dazzle","Darkness","Bless","LightATK", "DarkATK", "FireATK", "WaterATK", "LeafATK", "LightDEF", "DarkDEF", "FireDEF", "WaterDEF", "LeafDEF", "LightABS", "DarkABS", "FireABS", "WaterABS", "LeafABS", "LightREF", "DarkREF", "FireREF", "WaterREF", "LeafREF", "StatusDEF", "PoisonFree","BadPoisonFree","ParalysisFree","SealFree","DazzleFree","DarknessFree","BlessFree", "Free", "BuffRemove","DebuffRemove","ParamBuffRemove","ParamDebuffRemove","StatusBuffRemove","StatusDebuffRemove","REF"};
	/// <summary>
	/// Several effects share one image: every element ATK uses PowIcon, and PERFUP and PERFDN both
	/// use CureIcon. The plus or minus distinction for such pairs sits in the matching
	/// StatusEffectIcon entries.
	/// </summary>
	public static string[] StatusEffectImage = new string[]{"NONE","MISS","Buff","DeBuff","ParamBuff","ParamDeBuff","StatusBuff","StatusDeBuff","AtkIcon","AtkIcon",  "CureIcon", "LightIcon", "DarkIcon", "FireIcon", "WaterIcon", "LeafIcon",  "CureIcon", "LightIcon", "DarkIcon", "FireIcon", "WaterIcon", "LeafIcon", "PoisonIcon","PoisonIcon","ParalysisIcon","SealIcon","DazzleIcon","DarknessIcon","BlessIcon","PowIcon", "PowIcon", "PowIcon", "PowIcon", "PowIcon","DefIcon", "DefIcon", "DefIcon", "DefIcon", "DefIcon", "AbsIcon", "AbsIcon", "AbsIcon", "AbsIcon", "AbsIcon", "RefIcon", "RefIcon", "RefIcon", "RefIcon", "RefIcon", "StatusDefIcon", "PoisonFreeIcon","PoisonFreeIcon","ParalysisFreeIcon","SealFreeIcon","DazzleFreeIcon","DarknessFreeIcon","BlessFreeIcon", "Free", "BuffRemove","DebuffRemove","ParamBuffRemove","ParamDebuffRemove","StatusBuffRemove","StatusDebuffRemove","RefIcon"};
	public static string[] StatusEffectIcon = new string[]{"NONE","ExIcon","PlusIcon","MinusIcon","PlusIcon","MinusIcon","PlusIcon","MinusIcon","PlusIcon","MinusIcon",  "PlusIcon",  "PlusIcon", "PlusIcon", "PlusIcon", "PlusIcon", "PlusIcon",  "MinusIcon", "MinusIcon", "MinusIcon", "MinusIcon", "MinusIcon", "MinusIcon", "ExIcon","ExIcon",  "ExIcon",  "ExIcon",  "ExIcon",  "ExIcon",  "ExIcon", 	"LightAtkIcon", "DarkAtkIcon", "FireAtkIcon", "WaterAtkIcon", "LeafAtkIcon", "LightDefIcon", "DarkDefIcon", "FireDefIcon", "WaterDefIcon", "LeafDefIcon", "LightAbsIcon", "DarkAbsIcon", "FireAbsIcon", "WaterAbsIcon", "LeafAbsIcon", "LightRefIcon", "DarkRefIcon", "FireRefIcon", "WaterRefIcon", "LeafRefIcon", "StatusDefIcon",  "FreeIcon","FreeIcon","FreeIcon","FreeIcon","FreeIcon","FreeIcon","FreeIcon",  "FreeIcon", "BuffRemove","DebuffRemove","ParamBuffRemove","ParamDebuffRemove","StatusBuffRemove","StatusDebuffRemove","RefIcon"};
	/// <summary>
	/// Reads attributionColor entries 1 to 6. C# runs static field initializers in source order, so
	/// attributionColor must stay declared above this array; otherwise it would still be null when
	/// these slots are read.
	/// </summary>
	public static Color[] StatusEffectColor = new Color[]{
		Setting.ColorSet.Mono.e, //NONE
		Setting.ColorSet.Mono.e, //MISS
		
		Setting.ColorSet.Blue.c, //Buff
		Setting.ColorSet.Red.c, //DeBuff
		
		Setting.ColorSet.Blue.c, //ParamBuff
		Setting.ColorSet.Red.c, //ParamDeBuff
		
		Setting.ColorSet.Blue.c, //StatusBuff
		Setting.ColorSet.Red.c, //StatusDeBuff
		
		Setting.ColorSet.Mono.e, //AtkUP
		Setting.ColorSet.Mono.e, //AtkDN
		
		attributionColor[1], //PERFUP
		attributionColor[2], //LIGHTUP
		attributionColor[3], //DARKUP
		attributionColor[4], //FIREUP
		attributionColor[5], //WATERUP
		attributionColor[6], //LEAFUP
		attributionColor[1], //PERFDN
		attributionColor[2], //LIGHTDN
		attributionColor[3], //DARKDN
		attributionColor[4], //FIREDN
		attributionColor[5], //WATERDN
		attributionColor[6], //LEAFDN

		Setting.ColorSet.Purple.c, //Poison
		Setting.ColorSet.Purple.c, //BadPoison
		Setting.ColorSet.Yellow.b, //Paralysis
		Setting.ColorSet.Yellow.b, //Seal
		Setting.ColorSet.Mono.d, //Dazzle
		Setting.ColorSet.Mono.b, //Darkness
		Setting.ColorSet.Yellow.c, //Bless
		
		attributionColor[2],//LightATK
		attributionColor[3],//DarkATK
		attributionColor[4],//FireATK
		attributionColor[5],//WaterATK
		attributionColor[6],//LeafATK
		
		attributionColor[2],//LightDEF
		attributionColor[3],//DarkDEF
		attributionColor[4],//FireDEF
		attributionColor[5],//WaterDEF
		attributionColor[6],//LeafDEF

		attributionColor[2],//LightABS
		attributionColor[3],//DarkABS
		attributionColor[4],//FireABS
		attributionColor[5],//WaterABS
		attributionColor[6],//LeafABS

		attributionColor[2], //LightREF
		attributionColor[3], //DarkREF
		attributionColor[4], //FireREF
		attributionColor[5], //WaterREF
		attributionColor[6], //LeafREF
		
		Setting.ColorSet.Red.c, //StatusDEF
		
		Setting.ColorSet.Red.c, //PoisonFree
		Setting.ColorSet.Red.c, //BadPoisonFree
		Setting.ColorSet.Red.c, //ParalysisFree
		Setting.ColorSet.Red.c, //SealFree
		Setting.ColorSet.Red.c, //DazzleFree
		Setting.ColorSet.Red.c, //DarknessFree
		Setting.ColorSet.Red.c, //BlessFree
		
		Setting.ColorSet.Red.c, //Free
		
		Setting.ColorSet.Red.c, //BuffRemove
		Setting.ColorSet.Red.c, //DebuffRemove
		Setting.ColorSet.Red.c, //ParamBuffRemove
		Setting.ColorSet.Red.c, //ParamDebuffRemove
		Setting.ColorSet.Red.c, //StatusBuffRemove
		Setting.ColorSet.Red.c,  //StatusDebuffRemove

		Setting.ColorSet.Mono.e, //REF
	};
	
	// フィールドエフェクト
	public static string[] FieldEffectLabel = new string[]{"NONE", "Params", "NoSkill", "NoStatusEffect"};
	
	public static string[] AIControlLabel = new string[]{"NONE",
		"Me","MeRandom",
		"MeLPMax", "MeLPMin", "MeMLPMax", "MeMLPMin", "MeLPU75","MeLPL75","MeLPU50","MeLPL50","MeLPU25","MeLPL25","MeLPL00",
		"MePoison","MeParalysis","MeSeal","MeDazzle","MeDarkness","MeBless",
		"MeULight","MeDLight","MeUDark","MeDDark","MeUFire","MeDFire","MeUWater","MeDWater","MeULeaf","MeDLeaf",
		"EnRandom",
		"EnLPMax", "EnLPMin", "EnMLPMax", "EnMLPMin", "EnLPU50","EnLPL50","EnLPU25","EnLPL25",
		"EnULight","EnDLight","EnUDark","EnDDark","EnUFire","EnDFire","EnUWater","EnDWater","EnULeaf","EnDLeaf"
	};
	
	//================================================================================
	// ### Item Data ### 
	//================================================================================

	public static string[] ItemTypeLabel = new string[]{"None", "Prizm", "Member", "Skill", "Music", "Battle", "Avatar", "Variaty", "ScoutMap", "ScoutTicket", "Tuner", "PrizmPiece"};
	public static string[] ItemTypeImage = new string[]{"None", "PrizmIcon", "ShopMemberIcon", "BookIcon", "MusicIcon", "ShopBattleIcon", "ShopAvatarIcon", "ShopVariatyIcon", "ScoutMapIcon", "ScoutTicketIcon", "TunerIcon", "PrizmPieceIcon"};
	/// <summary>
	/// Index 3, the Skill slot, is what GetItemTypeColor falls back to when a skill item's ability
	/// is missing from Setting.Ability.Data.
	/// </summary>
	public static Color[] ItemTypeColor = {Setting.ColorSet.Mono.e, Setting.ColorSet.Red.c, Setting.ColorSet.Red.b, Setting.ColorSet.Orange.a, Setting.ColorSet.Orange.b, Setting.ColorSet.Red.b,Setting.ColorSet.Red.b, Setting.ColorSet.Red.b, Setting.ColorSet.Blue.d, Setting.ColorSet.Blue.d, Setting.ColorSet.Purple.c, Setting.ColorSet.Red.c};

	//================================================================================
	// ### Game Data ### 
	//================================================================================

#endregion タスク定義

	//================================================================================
	// ### Method ### 
	//================================================================================

	// ネットワークランクの取得
	public static int getNetworkRank(int partyPoint, int level){
		// Returns 1 whatever partyPoint and level are.
		return 1;
	}

	// TALK
	public static string GetTalk(string key, TALK talk){
		// Builds "Talk_" + key + "_" + the label for talk; for example, key "Win" with
		// TALK.Female0001 looks up Talk_Win_Female0001.
		return Localization.Get("Talk_" + key + "_" + TalkLabel[(int)talk]);
	}

	/// <summary>
	/// When the caster is passed as Enemy, its Target.Me skill resolves to Enemy and its
	/// Target.Enemy skill to Me. A caster passed as Me or Test keeps the target as given.
	/// </summary>
	public static Target getTarget(Target target, Target me){
		if(me == Target.Me || me ==Target.Test){
			if(target == Target.Me)return Target.Me;
			if(target == Target.Enemy)return Target.Enemy;
		}else if(me == Target.Enemy){
			//自分がEnemyだった場合
			if(target == Target.Me)return Target.Enemy;
			if(target == Target.Enemy)return Target.Me;
		}
		// Reached for every other combination, such as a target of All or NONE, or a caster value
		// of All or NONE.
		return Target.All;
	}
	
	// 解除の正規化
	public static StatusEffect normalizeEffect(StatusEffect effect){
		
		// 減
		if(effect == StatusEffect.AtkDown)return StatusEffect.AtkUp;
		// Together with the AtkDown line above, each down effect returns its up counterpart; for
		// example, FIREDN gives FIREUP. Every other value, up effects included, falls through
		// unchanged.
		if(effect == StatusEffect.PERFDN)return StatusEffect.PERFUP;
		if(effect == StatusEffect.LIGHTDN)return StatusEffect.LIGHTUP;
		if(effect == StatusEffect.DARKDN)return StatusEffect.DARKUP;
		if(effect == StatusEffect.FIREDN)return StatusEffect.FIREUP;
		if(effect == StatusEffect.WATERDN)return StatusEffect.WATERUP;
		if(effect == StatusEffect.LEAFDN)return StatusEffect.LEAFUP;
		
		return effect;
	}
	
	// 状態異常が重複できるか調べる
	public static bool checkEffect(StatusEffect effect, CharaData.StatusEffectValue[] data, CharaData.StatusEffectValue[] Abdata){
		// Both arrays are indexed by (int)StatusEffect and need slots up to LeafREF; null slots
		// count as inactive. A false result means the effect may not be applied. The first two
		// checks refuse Poison while BadPoison is active and Dazzle while Darkness is active, the
		// same pairs that updateEffect resolves the other way.
		if(effect == StatusEffect.Poison && data[(int)StatusEffect.BadPoison] != null && data[(int)StatusEffect.BadPoison].isActive)return false;
		
        if(effect == StatusEffect.Dazzle && data[(int)StatusEffect.Darkness] != null && data[(int)StatusEffect.Darkness].isActive)return false;
		
		// Buff
		// 光(全部弱点)
        if(effect == StatusEffect.LightDEF && Abdata[(int)StatusEffect.LightABS] != null && Abdata[(int)StatusEffect.LightABS].isActive)return false;
        if(effect == StatusEffect.LightDEF && Abdata[(int)StatusEffect.LightREF] != null && Abdata[(int)StatusEffect.LightREF].isActive)return false;
        if(effect == StatusEffect.LightABS && Abdata[(int)StatusEffect.LightREF] != null && Abdata[(int)StatusEffect.LightREF].isActive)return false;

        // Against Abdata only, an active effect of the same kind also blocks a repeat: LightDEF
        // over LightDEF, LightABS over LightABS, LightREF over LightREF. data is not checked for
        // repeats.
        if(effect == StatusEffect.LightDEF && Abdata[(int)StatusEffect.LightDEF] != null && Abdata[(int)StatusEffect.LightDEF].isActive)return false;
        if(effect == StatusEffect.LightABS && Abdata[(int)StatusEffect.LightABS] != null && Abdata[(int)StatusEffect.LightABS].isActive)return false;
        if(effect == StatusEffect.LightREF && Abdata[(int)StatusEffect.LightREF] != null && Abdata[(int)StatusEffect.LightREF].isActive)return false;

        // Against data only the stronger-family checks apply: DEF is refused under ABS or REF, and
        // ABS under REF. Dark, Fire, Water and Leaf below repeat this exact pattern with their own
        // members.
        if(effect == StatusEffect.LightDEF && data[(int)StatusEffect.LightABS] != null && data[(int)StatusEffect.LightABS].isActive)return false;
        if(effect == StatusEffect.LightDEF && data[(int)StatusEffect.LightREF] != null && data[(int)StatusEffect.LightREF].isActive)return false;
        if(effect == StatusEffect.LightABS && data[(int)StatusEffect.LightREF] != null && data[(int)StatusEffect.LightREF].isActive)return false;

		// 闇(全部弱点)
        if(effect == StatusEffect.DarkDEF && Abdata[(int)StatusEffect.DarkABS] != null && Abdata[(int)StatusEffect.DarkABS].isActive)return false;
        if(effect == StatusEffect.DarkDEF && Abdata[(int)StatusEffect.DarkREF] != null && Abdata[(int)StatusEffect.DarkREF].isActive)return false;
        if(effect == StatusEffect.DarkABS && Abdata[(int)StatusEffect.DarkREF] != null && Abdata[(int)StatusEffect.DarkREF].isActive)return false;

        if(effect == StatusEffect.DarkDEF && Abdata[(int)StatusEffect.DarkDEF] != null && Abdata[(int)StatusEffect.DarkDEF].isActive)return false;
        if(effect == StatusEffect.DarkABS && Abdata[(int)StatusEffect.DarkABS] != null && Abdata[(int)StatusEffect.DarkABS].isActive)return false;
        if(effect == StatusEffect.DarkREF && Abdata[(int)StatusEffect.DarkREF] != null && Abdata[(int)StatusEffect.DarkREF].isActive)return false;
		
        if(effect == StatusEffect.DarkDEF && data[(int)StatusEffect.DarkABS] != null && data[(int)StatusEffect.DarkABS].isActive)return false;
        if(effect == StatusEffect.DarkDEF && data[(int)StatusEffect.DarkREF] != null && data[(int)StatusEffect.DarkREF].isActive)return false;
        if(effect == StatusEffect.DarkABS && data[(int)StatusEffect.DarkREF] != null && data[(int)StatusEffect.DarkREF].isActive)return false;
		
		// 火(全部弱点)
        if(effect == StatusEffect.FireDEF && Abdata[(int)StatusEffect.FireABS] != null && Abdata[(int)StatusEffect.FireABS].isActive)return false;
        if(effect == StatusEffect.FireDEF && Abdata[(int)StatusEffect.FireREF] != null && Abdata[(int)StatusEffect.FireREF].isActive)return false;
        if(effect == StatusEffect.FireABS && Abdata[(int)StatusEffect.FireREF] != null && Abdata[(int)StatusEffect.FireREF].isActive)return false;

        if(effect == StatusEffect.FireDEF && Abdata[(int)StatusEffect.FireDEF] != null && Abdata[(int)StatusEffect.FireDEF].isActive)return false;
        if(effect == StatusEffect.FireABS && Abdata[(int)StatusEffect.FireABS] != null && Abdata[(int)StatusEffect.FireABS].isActive)return false;
        if(effect == StatusEffect.FireREF && Abdata[(int)StatusEffect.FireREF] != null && Abdata[(int)StatusEffect.FireREF].isActive)return false;
		
        if(effect == StatusEffect.FireDEF && data[(int)StatusEffect.FireABS] != null && data[(int)StatusEffect.FireABS].isActive)return false;
        if(effect == StatusEffect.FireDEF && data[(int)StatusEffect.FireREF] != null && data[(int)StatusEffect.FireREF].isActive)return false;
        if(effect == StatusEffect.FireABS && data[(int)StatusEffect.FireREF] != null && data[(int)StatusEffect.FireREF].isActive)return false;
		
		// 水(全部弱点)
        if(effect == StatusEffect.WaterDEF && Abdata[(int)StatusEffect.WaterABS] != null && Abdata[(int)StatusEffect.WaterABS].isActive)return false;
        if(effect == StatusEffect.WaterDEF && Abdata[(int)StatusEffect.WaterREF] != null && Abdata[(int)StatusEffect.WaterREF].isActive)return false;
        if(effect == StatusEffect.WaterABS && Abdata[(int)StatusEffect.WaterREF] != null && Abdata[(int)StatusEffect.WaterREF].isActive)return false;

        if(effect == StatusEffect.WaterDEF && Abdata[(int)StatusEffect.WaterDEF] != null && Abdata[(int)StatusEffect.WaterDEF].isActive)return false;
        if(effect == StatusEffect.WaterABS && Abdata[(int)StatusEffect.WaterABS] != null && Abdata[(int)StatusEffect.WaterABS].isActive)return false;
        if(effect == StatusEffect.WaterREF && Abdata[(int)StatusEffect.WaterREF] != null && Abdata[(int)StatusEffect.WaterREF].isActive)return false;
		
        if(effect == StatusEffect.WaterDEF && data[(int)StatusEffect.WaterABS] != null && data[(int)StatusEffect.WaterABS].isActive)return false;
        if(effect == StatusEffect.WaterDEF && data[(int)StatusEffect.WaterREF] != null && data[(int)StatusEffect.WaterREF].isActive)return false;
        if(effect == StatusEffect.WaterABS && data[(int)StatusEffect.WaterREF] != null && data[(int)StatusEffect.WaterREF].isActive)return false;
		
		// 木(全部弱点)
        if(effect == StatusEffect.LeafDEF && Abdata[(int)StatusEffect.LeafABS] != null && Abdata[(int)StatusEffect.LeafABS].isActive)return false;
        if(effect == StatusEffect.LeafDEF && Abdata[(int)StatusEffect.LeafREF] != null && Abdata[(int)StatusEffect.LeafREF].isActive)return false;
        if(effect == StatusEffect.LeafABS && Abdata[(int)StatusEffect.LeafREF] != null && Abdata[(int)StatusEffect.LeafREF].isActive)return false;

        if(effect == StatusEffect.LeafDEF && Abdata[(int)StatusEffect.LeafDEF] != null && Abdata[(int)StatusEffect.LeafDEF].isActive)return false;
        if(effect == StatusEffect.LeafABS && Abdata[(int)StatusEffect.LeafABS] != null && Abdata[(int)StatusEffect.LeafABS].isActive)return false;
        if(effect == StatusEffect.LeafREF && Abdata[(int)StatusEffect.LeafREF] != null && Abdata[(int)StatusEffect.LeafREF].isActive)return false;
		
        if(effect == StatusEffect.LeafDEF && data[(int)StatusEffect.LeafABS] != null && data[(int)StatusEffect.LeafABS].isActive)return false;
        if(effect == StatusEffect.LeafDEF && data[(int)StatusEffect.LeafREF] != null && data[(int)StatusEffect.LeafREF].isActive)return false;
        if(effect == StatusEffect.LeafABS && data[(int)StatusEffect.LeafREF] != null && data[(int)StatusEffect.LeafREF].isActive)return false;
		
		// Any effect not named above, such as Bless, Seal or a parameter buff, is allowed whatever
		// the arrays hold.
		return true;
	}
	
	// 状態異常情報の更新
	public static CharaData.StatusEffectValue[] updateEffect(StatusEffect effect, CharaData.StatusEffectValue[] data){
		// Changes the given array in place and returns that same array. BadPoison switches an
		// existing Poison off and Darkness switches Dazzle off; null slots are skipped.
		if(effect == StatusEffect.BadPoison && data[(int)StatusEffect.Poison]!= null)data[(int)StatusEffect.Poison].isActive = false;
        if(effect == StatusEffect.Darkness && data[(int)StatusEffect.Dazzle]!= null)data[(int)StatusEffect.Dazzle].isActive = false;
		
		// 光(全部逆)
        if(effect == StatusEffect.LightREF && data[(int)StatusEffect.LightDEF]!= null)data[(int)StatusEffect.LightDEF].isActive = false;
        // With the line above, a new LightREF deactivates LightDEF and LightABS, and a new
        // LightABS deactivates LightDEF; a DEF effect switches nothing off. The other four
        // elements follow the same pattern.
        if(effect == StatusEffect.LightREF && data[(int)StatusEffect.LightABS]!= null)data[(int)StatusEffect.LightABS].isActive = false;
        if(effect == StatusEffect.LightABS && data[(int)StatusEffect.LightDEF]!= null)data[(int)StatusEffect.LightDEF].isActive = false;

		// 闇(全部逆)
        if(effect == StatusEffect.DarkREF && data[(int)StatusEffect.DarkDEF]!= null)data[(int)StatusEffect.DarkDEF].isActive = false;
        if(effect == StatusEffect.DarkREF && data[(int)StatusEffect.DarkABS]!= null)data[(int)StatusEffect.DarkABS].isActive = false;
        if(effect == StatusEffect.DarkABS && data[(int)StatusEffect.DarkDEF]!= null)data[(int)StatusEffect.DarkDEF].isActive = false;
		
		// 火(全部逆)
        if(effect == StatusEffect.FireREF && data[(int)StatusEffect.FireDEF]!= null)data[(int)StatusEffect.FireDEF].isActive = false;
        if(effect == StatusEffect.FireREF && data[(int)StatusEffect.FireABS]!= null)data[(int)StatusEffect.FireABS].isActive = false;
        if(effect == StatusEffect.FireABS && data[(int)StatusEffect.FireDEF]!= null)data[(int)StatusEffect.FireDEF].isActive = false;
		
		// 水(全部逆)
        if(effect == StatusEffect.WaterREF && data[(int)StatusEffect.WaterDEF]!= null)data[(int)StatusEffect.WaterDEF].isActive = false;
        if(effect == StatusEffect.WaterREF && data[(int)StatusEffect.WaterABS]!= null)data[(int)StatusEffect.WaterABS].isActive = false;
        if(effect == StatusEffect.WaterABS && data[(int)StatusEffect.WaterDEF]!= null)data[(int)StatusEffect.WaterDEF].isActive = false;
		
		// 木(全部逆)
        if(effect == StatusEffect.LeafREF && data[(int)StatusEffect.LeafDEF]!= null)data[(int)StatusEffect.LeafDEF].isActive = false;
        if(effect == StatusEffect.LeafREF && data[(int)StatusEffect.LeafABS]!= null)data[(int)StatusEffect.LeafABS].isActive = false;
        if(effect == StatusEffect.LeafABS && data[(int)StatusEffect.LeafDEF]!= null)data[(int)StatusEffect.LeafDEF].isActive = false;
		
		return data;
	}

	// エフェクトのタイプを取得
	public static StatusEffectType CheckBuff(StatusEffect sts){
		// Anything outside the Buff list counts as DeBuff, including NONE, Miss, Reflect and the
		// Free family. For example, PoisonFree is not in the Buff list, so it returns DeBuff.
		if( StatusEffectArea[StatusEffect.Buff].Contains(sts) ){
			return StatusEffectType.Buff;
		}else{
			return StatusEffectType.DeBuff;
		}
	}

	// エフェクトのタイプを調べる
	public static bool getBuffType(StatusEffect sts, StatusEffect type){
		// StatusEffectArea has six category keys; any other value of type, such as AtkUp, answers
		// false. The ParamBuff and StatusBuff lists are subsets of Buff, and ParamDeBuff and
		// StatusDeBuff of DeBuff. For example, Bless is true for StatusBuff and for Buff but false
		// for ParamBuff.
		if(!StatusEffectArea.ContainsKey(type))return false;
		
		if(StatusEffectArea[type].Contains(sts)){
			return true;
		}else{
			return false;
		}
	}


	// アイテムタイプの色を取得
	public static Color GetItemTypeColor(string id){
		// Null, empty or unknown IDs fall back to entry 0, the None color.
		if(string.IsNullOrEmpty(id) || !Setting.Item.Data.ContainsKey(id))return ItemTypeColor[0];
		// Skill items are colored by their ability's Attribution through attributionColor rather
		// than by item type.
		if(Setting.Item.Data[id].item.type == ItemType.Skill){
			if(!Setting.Ability.Data.ContainsKey(Setting.Item.Data[id].item.dataID))return ItemTypeColor[3];
			return attributionColor[(int)Setting.Ability.Data[Setting.Item.Data[id].item.dataID].ability.attribution];
		}
		// Every other item type casts straight to its ItemTypeColor slot.
		return ItemTypeColor[(int)Setting.Item.Data[id].item.type];
	}

	// パーフォマンスポイント算出
	public static int getPerfPoint(int level){
		// 0 - 99 => 0 - 9
		level = mUtil.low(level-1, 0);
		// The level becomes a table index, with level 1 at index 0, and the loop adds entries 0
		// through that index inclusive. Level 1 sums 15 and level 2 sums 27, giving 500 +
		// (int)(9499 × 0.015) = 642 and 500 + (int)(9499 × 0.027) = 756. The loop stays inside the
		// 100-entry table only for levels up to 100.
		float sum = 0;
		for(int i=0;i<=level;i++){
			sum += ParamUpTable[i];
		}
		return mUtil.range(basePerfPoint + (int)( (maxPerfPoint - basePerfPoint) * (sum / 1000)), 0, 99999);
	}
	
	// パーフォマンスポイント差分
	public static int diffPerfPoint(int prev, int next){
		// Gain from a level change; for example, 1 to 2 gives 756 - 642 = 114. The result is
		// negative when next is below prev.
		return getPerfPoint(next) - getPerfPoint(prev);
	}

	// スタミナ算出
	public static int getStamina(int level){
		// 0 - 99 => 0 - 9
		level = mUtil.low(level-1, 0);
		// Uses the same summation over the same table as getPerfPoint, so stamina and performance
		// grow along the same curve between their own base and max.
		float sum = 0;
		for(int i=0;i<=level;i++){
			sum += ParamUpTable[i];
		}
		return mUtil.range(baseStamina + (int)((maxStamina - baseStamina) * (sum / 1000)),0, 999);
	}
	
	// スタミナ差分
	public static int diffStamina(int prev, int next){
		return getStamina(next) - getStamina(prev); 
	}
	
	// 編成数取得
	public static int getEquipCount(int level){
		// Keeps the value of the last table key not above level, so it depends on the pairs being
		// enumerated in the ascending order they are declared. Level 40 passes keys 0 and 30 and
		// returns 3, and level 45 and up returns 4. maxEquipCount 5 is not in the table, so this
		// never returns it.
		level = mUtil.low(level, 0);
        int res = 0;
        foreach (KeyValuePair<int, int> pair in EquipCountTable)
        {
            if (pair.Key <= level)
            {
                res = pair.Value;
            }
        }
        return res;
	}

    /// <summary>
    /// Reverse lookup of the level at which count becomes available; for example, 4 gives 45. A
    /// count not in the table, 5 included, gives 0.
    /// </summary>
    public static int Level2EquipCount(int count)
    {
        foreach (KeyValuePair<int, int> pair in EquipCountTable)
        {
            if (pair.Value == count)
			{
                return pair.Key;
            }
        }
        return 0;
    }
	
	// 編成数差分
	public static int diffEquipCount(int prev, int next){
		return getEquipCount(next) - getEquipCount(prev); 
	}
	
	// 追加パラメーター(アイテム)
	public static int upAbilityPoint(int value, int original, int percent){
		// Adds the part of original beyond 100 percent: value 300, original 200 and percent 150
		// give 300 + (int)(200 × 50 / 100) = 400. A percent below 100 subtracts instead.
		return mUtil.range(value + (int)(original * (percent - 100f) / 100f), 0, 9999);
	}
	
	/// <summary>
	/// Mirror of upAbilityPoint: it takes the same amount back, so up then down with identical
	/// arguments returns the start value unless the 0 to 9999 bounds cut in.
	/// </summary>
	public static int donwAbilityPoint(int value, int original, int percent){
		return mUtil.range(value - (int)(original * (percent - 100f) / 100f), 0, 9999);
	}

	// 追加パラメーター
	public static int upAbilityPercent(int value, int original, int percent){
		// original does not enter the result here: percent 120 adds 20 to value whatever original
		// is, within the bounds 0 and 999.
		return mUtil.range(value + (int)(100f * (percent - 100f) / 100f), 0,999);
	}

	public static int donwAbilityPercent(int value, int original, int percent){
		return mUtil.range(value - (int)(100f * (percent - 100f) / 100f), 0,999);
	}

	/// <summary>
	/// Float overloads follow the int versions but keep fractions, since nothing is cast to int.
	/// </summary>
	public static float upAbilityPoint(float value, float original, int percent){
		return mUtil.range(value + (original * (percent - 100) / 100), 0, 9999);
	}
	
	public static float donwAbilityPoint(float value, float original, int percent){
		return mUtil.range(value - (original * (percent - 100) / 100), 0, 9999);
	}
	
	// 追加パラメーター
	public static float upAbilityPercent(float value, float original, int percent){
		return mUtil.range(value + 100f * (percent - 100f) / 100f, 0,999);
	}
	
	public static float donwAbilityPercent(float value, float original, int percent){
		return mUtil.range(value - 100f * (percent - 100f) / 100f, 0,999);
	}

	// 割合
	public static float percentAbilityPoint(int value, int original, int percent){
		// Scales value itself rather than adding to it: value 300 at percent 120 gives 360,
		// truncated to int before it is returned as float; original is not read.
		return mUtil.range((int)(value * percent /100f), 0, 9999);
	}
	
	// 追加パラメーター
	public static float percentAbilityPoint(float value, float original, int percent){
		return mUtil.range(value * percent / 100, 0,9999);
	}


	// スコアランクごとの初期ポイント計算
	public static int getScoreBasePoint(RANK rank){
		// Half the width of the rank's threshold band: RANK.C (index 5) gives (6000 - 3500) / 2 =
		// 1250. RANK.NONE compares index 0 with itself and yields 0.
		return (int) ((threshold[(int)rank] - threshold[mUtil.low((int)rank-1, 0)]) / 2f );
	}
	
	// ソフトキャップ補正(汎用)
	public static int getPoint(int level, int maxLevel, int basePoint, int capPoint){
		// 0 - 99 => 0 - 9
		level = (int) mUtil.range((level-1) * (99f / maxLevel),0,99);
		// Unlike getPerfPoint, the level is stretched onto 0..99 by maxLevel. With maxLevel 50,
		// level 26 maps to (int)(25 × 1.98) = 49 and level 50 reaches only index 97. Level 51
		// reaches index 99, where the full table sum of 1000 yields capPoint.
		float sum = 0;
		for(int i=0;i<=level;i++){
			sum += ParamUpTable[i];
		}
		return mUtil.range(basePoint + (int)((capPoint - basePoint) * (sum / 1000)),0, 99999);
	}
	
	// 差分
	public static int diffPoint(int prev, int next, int maxLevel, int basePoint, int capPoint){
		return getPoint(next, maxLevel, basePoint, capPoint) - getPoint(prev, maxLevel, basePoint, capPoint);
	}
	
	// アビリティスロット算出(汎用)
	public static int getAbilitySlot(int level, int basePoint, int capPoint){
		// 0 - 99 => 0 - 9
		level = mUtil.low(level-1, 0);
		float sum = 0;
		// The loop stops before the index (i < level), so level 1 adds nothing and returns
		// basePoint. Level 100 sums 99 entries, 1000 minus the last 15, which is 985. With base 2
		// and cap 9 that gives 2 + (int)(7 × 0.985) = 8. The result is bounded by 0 and 9.
		for(int i=0;i<level;i++){
			sum += ParamUpTable[i];
		}
		return mUtil.range(basePoint + (int)((capPoint - basePoint) * (sum / 1000)),0 ,9);
	}
	
	// パーフォマンスポイント差分
	public static int diffAbilitySlot(int prev, int next, int basePoint, int capPoint){
		return getAbilitySlot(next, basePoint, capPoint) - getAbilitySlot(prev, basePoint, capPoint);
	}
	
	// まずレベルに変換
	public static long Level2Exp(int level){
		// Cubic curve with level 1 at 0 experience: level 2 needs 70, level 3 needs 260 and level
		// 4 needs 630.
		return (long)Mathf.Pow(level, 3) * 10 - 10;
	}
	
	// 求めてる経験値から現在のレベル
	public static int Exp2Level(long exp){
		// Inverse of Level2Exp, rounded down: 100 experience gives the cube root of 11, about
		// 2.22, so level 2.
		return Mathf.FloorToInt(Mathf.Pow( (exp + 10f) / 10f, 0.33333333f));
	}
	
	private static long Exp2Next(long exp){	return Level2Exp(Exp2Level(exp) + 1);	}	//NextレベルのExp
	private static long Exp2Now(long exp){	return Level2Exp(Exp2Level(exp)); }			//現在のレベルに必要なExp
	/// <summary>
	/// Experience still missing to the next level: at 100 the next level starts at Level2Exp(3) =
	/// 260, so 160 remains.
	/// </summary>
	public static long Exp2Need(long exp){	 //次に必要な経験値を求める
		long next = Exp2Next(exp);
		if(next < 0) return 0;
		return next - exp;
	}
	
	// 次のレベルの何％か
	public static float Exp2NeedRate(long exp){
		// Fraction of the current level already filled: at 100 the span is 260 - 70 = 190 and 160
		// is missing, giving 1 - 160/190, about 0.16. A span of zero or less reports 1.
		float full = Exp2Need(exp);
		float diff = Exp2Diff(exp);
		
		if(full < 0 || diff <= 0)return 1f;
		
		return 1f - (full/ diff);
	}
	
	private static long Exp2Diff(long exp){ //次のLvの経験値ー現在のレベルの経験値 = レベルアップに必要な経験値
		long next = Exp2Next(exp);
		if(next < 0) return 0;
		return next - Exp2Now(exp);
	}
	
	private static int Exp2LevelDiff(long exp1, long exp2){		return Exp2Level(exp2) - Exp2Level(exp1);	}	//LVの差
	
	// 差分(EXPだけの値がわかるはず)
	public static long[] Exp2DiffArray(long exp1, long exp2){
		// Returns one entry per level crossed plus a final partial entry, so exp2 must not sit at
		// a lower level than exp1. For 100 to 300 (levels 2 and 3), entry 0 is the whole level-2
		// span 260 - 70 = 190. The last entry is Exp2Diff(300) - Exp2Need(300) = 370 - 330 = 40,
		// the progress into level 3.
		int lvb = Exp2Level(exp1);
		int lva = Exp2Level(exp2);
		long[] output = new long[lva-lvb+1];
		int count = 0;
		for(int i=lvb;i<lva;i++){
			output[count] = Level2Exp(i+1) - Level2Exp(i);
			count ++;
		}
		output[count] = Exp2Diff(exp2) - Exp2Need(exp2);
		return output;
	}
	
	// RANKクラスの取得
	public static RANK getClass(int level){
		// A level of 0 or less returns RANK.NONE; above 99 the loop ends without a match and
		// RANK.G is returned.
		for(int i=0;i<thresholdLevel.Length;i++){
			if(level <= thresholdLevel[i]){
				return (RANK)i;
			}
		}
		return RANK.G;
	}

	// リザルトで表示
	public static Vector3 setLevelStar(int num, int max, Vector3 maxWidth){
		// Spreads up to five markers evenly across maxWidth, centred on zero. With max 3 and width
		// (400,0,0) the step is 100, so marker 1 sits at -100 and marker 3 at 100. num and max are
		// bounded to 1..5 first.
		return -(maxWidth/2) + (maxWidth/((mUtil.range(max, 1,5) + 1))) * mUtil.range(num, 1,5);
	}
	
	// 取得できる経験値の期待値を求める
	public static int getBonusExpBase(int MyPartyPoint, long MyExp, int partyPoint, long exp, UserType type, int rank){
		// Enemy part plus own part. The own part always uses UserType.Random and rank 0, so both
		// its user-type factor and its ranker factor are 1.
		return getBonusExpEnemy(partyPoint, exp, type, rank) + getBonusExpEnemy(MyPartyPoint, MyExp, UserType.Random,0);
	}
	
	// 取得できる経験値の期待値を求める
	public static int getBonusExpEnemy(int partyPoint, long exp, UserType type, int rank){
		// Blends a level term at 60 percent with half the party point at 40 percent, then applies
		// the user-type, ranker and global multipliers. For example, exp 100 gives a level term of
		// 79 and partyPoint 200 gives 100, so 79 × 0.6 + 100 × 0.4 = 87.4 before the multipliers.
		return (int)((getExpBaseBonus(exp) * 0.6f + getPartyBaseBonus(partyPoint) * 0.4f) * UserTypeBonus[(int)type] * adjustRankBonus(type, rank) * Setting.Game.ExpBonusAdjust);
	}
	
	// 取得できるゴールドの期待値を求める
	public static int getBonusGoldBase(int partyPoint, long exp, UserType type, int ranking){
		// Same inputs as the exp version with the weights swapped, 40 percent level term and 60
		// percent party term, and scaled by GoldBonusAdjust instead.
		return (int)((getExpBaseBonus(exp) * 0.4f + getPartyBaseBonus(partyPoint) * 0.6f) * UserTypeBonus[(int)type] * adjustRankBonus(type, ranking) * Setting.Game.GoldBonusAdjust);
	}
	
	// ランカーのランク補正
	public static float adjustRankBonus(UserType type, int rank){
		if(type == UserType.Ranker){
			// The ranker bonus falls by 0.04 per place: rank 1 gives 1.40 and rank 6 gives 1.20.
			// From rank 11 on it stays at the lower bound of 1.
			return mUtil.range(1.44f - rank * 0.04f ,1f, 10f);
		}else{
			return 1f;
		}
	}
	
	// レベル補正
	public static int getExpBaseBonus(long exp){
		// Current level span divided by level × (level/10 + 1). Exp 100 is level 2 with span 190
		// and divisor 2 × 1.2 = 2.4, giving 79. Exp 0 is level 1 with span 70 and divisor 1.1,
		// giving 63.
		return (int)((Exp2Next(exp) - Exp2Now(exp)) / (Exp2Level(exp) * (Exp2Level(exp) / 10f + 1)));
	}
	
	// 隊長の戦闘力補正
	public static int getPartyBaseBonus(int partyPoint){
		return (int)(partyPoint / 2f);
	}
	
	// 低LVユーザー向け経験値を算出
	public static long getLowExp(long exp, int partyPoint, long minExp){
		// Returns the smaller of minExp and the Random-type bonus computed from exp and
		// partyPoint.
		int current = getBonusExpEnemy(partyPoint, exp, UserType.Random, 0);
		if(current > minExp)return minExp;
		return current;
	}
	
	// 曲ごとの消費スタミナ量
	public static int getUseStamina(int stamina, GameData.GameLevel level, string musicID, bool isBaught, bool isTower=false, string towerID = null, int towerCount = 0, bool isCol = false, bool isSession = false, bool isAuto = false){
		
		// Cases are checked in this order and the first that applies wins: tutorial, auto play,
		// tower stage with a known towerID, col, then the normal formula. The tutorial cost is
		// divided by StaminaMusicBonus when the song is bought.
		if(TutorialController.isTutorial())return (int)(Setting.Game.TutorialStamina / (isBaught ? Setting.Game.StaminaMusicBonus : 1));
	
		// Auto play ignores bought status, genre and level; it scales the given stamina by
		// StaminaPlayView over AdjustStamina.
		if(isAuto)return Mathf.RoundToInt(stamina * Setting.Game.StaminaPlayView / Setting.Game.AdjustStamina);
		
		if(isTower && !string.IsNullOrEmpty(towerID) && Setting.BattleTower.Data.ContainsKey(towerID)){
			// The tower cost comes from the stage entry at towerCount, so towerCount must be a
			// valid stage index for that tower.
			return Mathf.RoundToInt(Setting.BattleTower.Data[towerID].battleTower.stageData[towerCount].stamina / Setting.Game.AdjustStamina / (isBaught ? Setting.Game.StaminaMusicBonus : 1));
		}
		
		if(isCol){
			// isSession only changes the result inside this col case.
			return Mathf.RoundToInt(stamina * Setting.Game.AdjustColStamina * (isSession ? Setting.Game.AdjustSessionStamina : 1) / Setting.Game.AdjustStamina / (isBaught ? Setting.Game.StaminaMusicBonus : 1));
		}
		
		// Normal play divides by StaminaMusicBonus when the song is bought or when its genre's
		// GenreDayType equals today's DayOfWeek in UTC, such as any Rock-family song on a UTC
		// Tuesday. No genre maps to Saturday. The multiplier is LevelStamina for the difficulty,
		// or TowerStamina plus TowerStaminaRate per towerCount when isTower is set without a known
		// towerID. musicID must exist in Setting.Music.Data.
		return Mathf.RoundToInt(stamina / Setting.Game.AdjustStamina / ( GenreDayType[Setting.Music.Data[musicID].music.genre] == DateTime.UtcNow.DayOfWeek || isBaught ? Setting.Game.StaminaMusicBonus : 1) 
		    * (isTower ? Setting.Game.TowerStamina + Setting.Game.TowerStaminaRate * towerCount : Setting.Game.LevelStamina[level]));
	}

	// 実際に算出する経験値の計算
	public static int getBonusExp(long MyExp, int myPartyPoint, int partyPoint, long exp, UserType type, int rank, GameData.GameLevel level, string musicID, bool isTower=false, FixedSetting.BattleTower.StageType towerType = FixedSetting.BattleTower.StageType.Normal, bool isCol = false){

		// The three branches share the base and the party factor; isTower is checked before isCol.
		// The party factor ExpPartyAdjust / myPartyPoint is bounded to 0.75..1.2, so a smaller
		// myPartyPoint raises it toward 1.2. Tower uses LevelTowerBonus times LevelTowerBonusBoss
		// for towerType, col uses LevelColBonus, and normal play uses LevelBonus with the genre
		// date bonus.
		if(isTower){
			return (int)(getBonusExpBase(partyPoint, MyExp, partyPoint, exp, type, rank) 
		                 * mUtil.range(Setting.Game.ExpPartyAdjust / myPartyPoint, 0.75f, 1.2f)
			             * (isTower ? (Setting.Game.LevelTowerBonus[level] * Setting.Game.LevelTowerBonusBoss[towerType]) : Setting.Game.LevelBonus[level])
			             * Setting.Game.MusicRankBonus[Setting.Music.Data[musicID].music.rank]
			);
		}else if(isCol){
			return (int)(getBonusExpBase(partyPoint, MyExp, partyPoint, exp, type, rank) 
		                 * mUtil.range(Setting.Game.ExpPartyAdjust / myPartyPoint, 0.75f, 1.2f)
				             * Setting.Game.LevelColBonus[level]
				             * Setting.Game.MusicRankBonus[Setting.Music.Data[musicID].music.rank]
				        );
		}else{
			// The date bonus compares GenreDateType with the second digit of today's UTC day of
			// month. On the 17th, "dd" is "17", digit 7, which matches AllGenre, Pops, Classic,
			// RandB and EasyListening. The table holds only 4 to 9, so days ending in 0 to 3 give
			// no bonus.
			return (int)(getBonusExpBase(partyPoint, MyExp, partyPoint, exp, type, rank) 
		         * mUtil.range(Setting.Game.ExpPartyAdjust / myPartyPoint, 0.75f, 1.2f)
		         * (GenreDateType[Setting.Music.Data[musicID].music.genre] == int.Parse( DateTime.UtcNow.ToString("dd").Substring(1,1)) ? Setting.Game.ExpMusicBonus : 1f)
		         * (isTower ? (Setting.Game.LevelTowerBonus[level] * Setting.Game.LevelTowerBonusBoss[towerType]) : Setting.Game.LevelBonus[level])
		         * Setting.Game.MusicRankBonus[Setting.Music.Data[musicID].music.rank]
		        );
		}
	}
	
		// 実際に算出するゴールドの計算
	public static int getBonusGold(long MyExp, int myPartyPoint, int partyPoint, long exp, UserType type, int rank,  GameData.GameLevel level, string musicID, bool isTower=false, FixedSetting.BattleTower.StageType towerType = FixedSetting.BattleTower.StageType.Normal, bool isCol = false){

		// Mirrors getBonusExp with the gold base, GoldPartyAdjust and GoldMusicBonus in place of
		// their exp counterparts.
		if(isTower){
			return (int)(getBonusGoldBase(partyPoint, MyExp, type, rank) 
				             * mUtil.range(Setting.Game.GoldPartyAdjust / myPartyPoint, 0.75f, 1.2f)
				             * (isTower ? (Setting.Game.LevelTowerBonus[level] * Setting.Game.LevelTowerBonusBoss[towerType]) : Setting.Game.LevelBonus[level])
				             * Setting.Game.MusicRankBonus[Setting.Music.Data[musicID].music.rank]
				            );
		}else if(isCol){
			return (int)(getBonusGoldBase(partyPoint, MyExp, type, rank) 
			             * mUtil.range(Setting.Game.GoldPartyAdjust / myPartyPoint, 0.75f, 1.2f)
				             * Setting.Game.LevelColBonus[level] 
				             * Setting.Game.MusicRankBonus[Setting.Music.Data[musicID].music.rank]
				            );
		}else{
			return (int)(getBonusGoldBase(partyPoint, MyExp, type, rank) 
				             * mUtil.range(Setting.Game.GoldPartyAdjust / myPartyPoint, 0.75f, 1.2f)
				             * (GenreDateType[Setting.Music.Data[musicID].music.genre] == int.Parse( DateTime.UtcNow.ToString("dd").Substring(1,1)) ? Setting.Game.GoldMusicBonus : 1f)
				             * (isTower ? (Setting.Game.LevelTowerBonus[level] * Setting.Game.LevelTowerBonusBoss[towerType]) : Setting.Game.LevelBonus[level])
				             * Setting.Game.MusicRankBonus[Setting.Music.Data[musicID].music.rank]
				            );
		}
	}
	
	// こっちのほうが強いかの指標を算出
	public static int getStrongPoint(int myPartyPoint, int enemyPartyPoint){
		// Enemy strength relative to ours on a 0..100 scale: equal parties give 50, and an enemy
		// at double our party point gives 100.
		return mUtil.range((int)((float)enemyPartyPoint / (float)myPartyPoint * 50), 0, 100);
	}
	
	// ランクに応じてポイントを変換
	public static RANK getRank(int param){
		// Values above 99999 match no bound and return RANK.G.
		for(int i=0;i<threshold.Length;i++){
			if(param <= threshold[i])return (RANK)i;
		}
		return RANK.G;
	}
	
	public static string getRankLabel(RANK rank){
		string output = string.Empty;
		// Repeats one localized Star per rank step, so RANK.S (8) gives eight and RANK.NONE gives
		// none.
		for(int i=0;i<(int)rank;i++){
			output += Localization.Get("Star");
		}
		return output;
	}
	
	// レーティング計算
	public static int getRatingValue(int winnerRating, int loserRating){
		// Points moved after a match: 16 plus 4 percent of how far the loser was rated above the
		// winner. Winner 1500 and loser 1730 give 16 + (int)9.2 = 25. Reversed, (int)(-9.2)
		// truncates toward zero to -9, giving 7. The result is bounded to 0..64.
		return mUtil.range(16 + (int)((loserRating - winnerRating) * 0.04f), 0, 64);
	}
	
	public static string getAbilityLabel(string id){
		
		// Skill abilities format ActiveSkill with the linked skill's cost, Combo formats
		// ComboSkill with the ability's threshold, Fever uses fixed text, and any other type is
		// Passive. id must exist in Setting.Ability.Data.
		if(Setting.Ability.Data[id].ability.type == FixedSetting.Ability.Type.Skill){
			return string.Format(Localization.Get("ActiveSkill"), Setting.Skill.Data[Setting.Ability.Data[id].ability.skillID].skill.cost);
		}else if(Setting.Ability.Data[id].ability.type == FixedSetting.Ability.Type.Combo){
			return string.Format(Localization.Get("ComboSkill"), Setting.Ability.Data[id].ability.threshold);
		}else if(Setting.Ability.Data[id].ability.type == FixedSetting.Ability.Type.Fever){
			return Localization.Get("FeverSkill");
		}else{
			return Localization.Get("PassiveSkill");
		}
	}
	
	/// <summary>
	/// Starts at 50 and moves once per counted member. A member whose Attribution index (2..6) has
	/// a positive weight for the song's genre adds ceil(weight × share / 60). Any other member
	/// subtracts share, where share = ceil(100 / members counted). An unknown musicID returns 0.
	/// </summary>
	public static int getAttributionMatch(CharaData data, string musicID, bool useSupport = true, EquipmentData addData = null){
		// 初期属性値
		if(!Setting.Music.Data.ContainsKey(musicID))return 0;
		
		int count = 50;
		int cost = 0;
		foreach(EquipmentData e in data.equipment){
			// With useSupport false, members whose parentID is set to another character are
			// skipped here and in the scoring loop, so they neither change the share nor score.
			if(!useSupport && !string.IsNullOrEmpty(e.parentID) && e.parentID != data.ID){
				continue;
			}
			
			cost ++;
		}
		
		// addData is scored as one extra member on top of the equipment list.
		if(addData != null){
			cost ++;
		}

		// Example: four members on a Rock song (Light 20, Dark 20, Fire 40, Water 20, Leaf 0) give
		// a share of 25. Fire adds ceil(1000/60) = 17, Light adds ceil(500/60) = 9, and Leaf and
		// Perf each subtract 25, so 50 + 17 + 9 - 25 - 25 = 26. With nothing counted and no
		// addData, no loop body runs and 50 is returned.
		cost = Mathf.CeilToInt(100f / cost);
		
		foreach(EquipmentData e in data.equipment){
			if(!useSupport && !string.IsNullOrEmpty(e.parentID) && e.parentID != data.ID){
				continue;
			}
			
			bool isMatch = false;
			int matchAdd = 0;
			// GenreAttribution rows are indexed by Attribution value. Every row's weights at 2..6
			// sum to 100, and slots 0 and 1 are 0 in every row.
			for(int i=2;i<=6;i++){
				if(GenreAttribution[Setting.Music.Data[musicID].music.genre][i] > 0 && i == (int)e.attribution){
					isMatch = true;
					matchAdd = GenreAttribution[Setting.Music.Data[musicID].music.genre][i];
				}
			}
			
			if(!isMatch){
				count -= cost;
			}else{
				count += Mathf.CeilToInt(matchAdd * cost / 60f);
			}
		}
		
		if(addData != null){
			bool isMatch = false;
			int matchAdd = 0;
			for(int i=2;i<=6;i++){
				if(GenreAttribution[Setting.Music.Data[musicID].music.genre][i] > 0 && i == (int)addData.attribution){
					isMatch = true;
					matchAdd = GenreAttribution[Setting.Music.Data[musicID].music.genre][i];
				}
			}
			
			if(!isMatch){
				count -= cost;
			}else{
				count += Mathf.CeilToInt(matchAdd * cost / 60f);
			}
		}
		
		return mUtil.range(count, 0, 100);
	}

	// 初期属性値
	public static int getGenreMatch(CharaData data,Genre genre, bool useSupport = true, EquipmentData addData = null){
		
		// Same scoring as getAttributionMatch, but it takes the Genre directly, so there is no
		// unknown-song case.
		int count = 50;
		int cost = 0;
		
		foreach(EquipmentData e in data.equipment){
			if(!useSupport && !string.IsNullOrEmpty(e.parentID) && e.parentID != data.ID){
				continue;
			}
			
			cost ++;
		}
		
		if(addData != null){
			cost ++;
		}
		
		cost = Mathf.CeilToInt(100f / cost);
		
		foreach(EquipmentData e in data.equipment){
			if(!useSupport && !string.IsNullOrEmpty(e.parentID) && e.parentID != data.ID){
				continue;
			}
			
			bool isMatch = false;
			int matchAdd = 0;
			for(int i=2;i<=6;i++){
				if(GenreAttribution[genre][i] > 0 && i == (int)e.attribution){
					isMatch = true;
					matchAdd = GenreAttribution[genre][i];
				}
			}
			
			if(!isMatch){
				count -= cost;
			}else{
				count += Mathf.CeilToInt(matchAdd * cost / 60f);
			}
		}
		
		if(addData != null){
			bool isMatch = false;
			int matchAdd = 0;
			for(int i=2;i<=6;i++){
				if(GenreAttribution[genre][i] > 0 && i == (int)addData.attribution){
					isMatch = true;
					matchAdd = GenreAttribution[genre][i];
				}
			}
			
			if(!isMatch){
				count -= cost;
			}else{
				count += Mathf.CeilToInt(matchAdd * cost / 60f);
			}
		}
		
		return mUtil.range(count, 0, 100);
	}
	
	//初期属性値がマッチしているかを確かめる
	public static bool chkAttribution(CharaData data, string musicID){
		// 初期属性値
		if(!Setting.Music.Data.ContainsKey(musicID))return false;
		// True when any equipped member has an attribution that the genre weights above 0; unlike
		// the match scores, support members are never filtered out here.
		bool isOK = false;
		for(int i=2;i<=6;i++){
			if(GenreAttribution[Setting.Music.Data[musicID].music.genre][i] > 0){
				foreach(EquipmentData e in data.equipment){
					if(i == (int)e.attribution){
						isOK = true;
					}
				}
			}
		}
		
		return isOK;
	}

	// リザルトランク
	public static RANK getResultRank(int fantastic, int perfect, int great, int good, int miss){
		// Each count is divided by 100. Fantastic and perfect weigh 8 (RANK.S), great weighs 6
		// (RANK.B), good weighs 3 (RANK.E), and miss is not used. For example, 50/30/20/0 gives 4
		// + 2.4 + 1.2 = 7.6, truncated to 7, RANK.A. The total is bounded between G and S.
		int result = mUtil.range( (int)((float)RANK.S * (fantastic / 100f) + (float)RANK.S * (perfect / 100f) + (float)RANK.B * (great / 100f) + (float)RANK.E * (good / 100f)) , (int)RANK.G, (int)RANK.S);
		return (RANK)result;
	}
	
	// コンボ特別演出
	public static float getFantasticValue(int combo, GameData.GameLevel level, bool isSession){
		// Linear in combo with two slopes from GameData.PlayPointThrethold[5]: the first 10 combos
		// add UpperRate01 each and later ones UpperRate02, capped per difficulty. Session play
		// uses its own rates and caps.
		if(isSession){
			if(combo <= 10){
				return mUtil.range(GameData.PlayPointThrethold[5] + combo * Setting.Game.FantasticValueUpperRate01Session, 0, Setting.Game.FantasticValueMaxSession[level]);
			}else{
				return mUtil.range(GameData.PlayPointThrethold[5] + 10 * Setting.Game.FantasticValueUpperRate01Session + (combo-10) * Setting.Game.FantasticValueUpperRate02Session, 0, Setting.Game.FantasticValueMaxSession[level]);
			}
		}else{
			if(combo <= 10){
				return mUtil.range(GameData.PlayPointThrethold[5] + combo * Setting.Game.FantasticValueUpperRate01, 0, Setting.Game.FantasticValueMax[level]);
			}else{
				return mUtil.range(GameData.PlayPointThrethold[5] + 10 * Setting.Game.FantasticValueUpperRate01 + (combo-10) * Setting.Game.FantasticValueUpperRate02, 0, Setting.Game.FantasticValueMax[level]);
			}
		}
	}
	
	/// <summary>
	/// Same two-slope shape, starting from CryticalValueUpperBase plus a random term
	/// mResource.Random.range(0, 3) / 10. The session and non-session branches compute identical
	/// expressions, so isSession does not change the result.
	/// </summary>
	public static float getCryticalValue(int combo, GameData.GameLevel level, bool isSession){
		if(isSession){
			if(combo <= 10){
				return mUtil.range(Setting.Game.CryticalValueUpperBase + mResource.Random.range(0, 3) / 10f + combo * Setting.Game.CryticalValueUpperRate01, 0, Setting.Game.CryticalValueMax[level]);
			}else{
				return mUtil.range(Setting.Game.CryticalValueUpperBase + mResource.Random.range(0, 3) / 10f + 10 * Setting.Game.CryticalValueUpperRate01 + (combo-10) * Setting.Game.CryticalValueUpperRate02, 0, Setting.Game.CryticalValueMax[level]);
			}
		}else{
			if(combo <= 10){
				return mUtil.range(Setting.Game.CryticalValueUpperBase + mResource.Random.range(0, 3) / 10f + combo * Setting.Game.CryticalValueUpperRate01, 0, Setting.Game.CryticalValueMax[level]);
			}else{
				return mUtil.range(Setting.Game.CryticalValueUpperBase + mResource.Random.range(0, 3) / 10f + 10 * Setting.Game.CryticalValueUpperRate01 + (combo-10) * Setting.Game.CryticalValueUpperRate02, 0, Setting.Game.CryticalValueMax[level]);
			}
		}
	}

	// feverチャージ
	public static bool isFantastic(float score, int level){
		// The bar rises by FantasticThresholdRate per level up to FantasticThresholdMax, and score
		// must be strictly above it.
		if(score > mUtil.range(Setting.Game.FantasticThreshold + Setting.Game.FantasticThresholdRate * level, 0, Setting.Game.FantasticThresholdMax)){
			return true;
		}
		return false;
	}

	// feverチャージ
	public static float getFantasticCharge(int combo, GameData.GameLevel level){
		// Grows by FantasticComboFullChargeBaseRate per combo from the base percent, capped per
		// difficulty.
		return mUtil.range(Setting.Game.FantasticComboFullChargeBasePercent + combo * Setting.Game.FantasticComboFullChargeBaseRate, 0, Setting.Game.FantasticChargeMax[level]);
	}

	// comboフィーバー
	public static float getFantasticFever(int combo, GameData.GameLevel level){
		// No fever value until combo exceeds FantasticComboFever; above it, only the excess combos
		// count toward the rate.
		if(combo <= Setting.Game.FantasticComboFever)return 0;
		return mUtil.range(Setting.Game.FantasticComboFeverBasePercent + (combo - Setting.Game.FantasticComboFever) * Setting.Game.FantasticComboFeverBaseRate,0, Setting.Game.FantasticFeverMax[level]);
	}
	
	//----------フュージョン関係------------------------------------------------------
	// 獲得ゴールド数を算出
	public static int getFusionGold(string id, int level, int plus,long expplus, int plusplus){
		// Unknown equipment gives 0. The base mixes dropLevel, expplus and plusplus. level and
		// plus each add a factor of 1 plus their setting times their share of maxLevel or plusMax.
		// The product is bounded to 100..99999.
		if(!Setting.Equipment.Data.ContainsKey(id))return 0;
		
		/*素材によるゴールド量の変化を調整*/
		float basePlus = Setting.Equipment.Data[id].equipment.dropLevel * Setting.FusionSetting.NormalGold + expplus * Setting.FusionSetting.NormalGoldExp + plusplus * Setting.FusionSetting.PlusGoldPlus;
		
		float levelPlus = 1 + (level * Setting.FusionSetting.LevelGold) / Setting.Equipment.Data[id].equipment.maxLevel;
		float plusPlus = 1 + (plus * Setting.FusionSetting.PlusGold)    / Setting.Equipment.Data[id].equipment.plusMax;

		return mUtil.range((int)(basePlus * levelPlus *plusPlus),100,99999);
	}

	// 獲得プリズム数を算出
	public static int getFusionPrizm(string id, int level, int plus,long expplus, int plusplus){
		if(!Setting.Equipment.Data.ContainsKey(id))return 0;
		
		// Until the user's FusionEnd tutorial check passes, the reward is a flat 1. After that it
		// has the same shape as getFusionGold with the prizm settings, bounded to 1..5.
		if(!mResource.User.isTutorial("FusionEnd"))return 1;
		
		/*素材によるゴールド量の変化を調整*/
		float basePlus  = Setting.Equipment.Data[id].equipment.dropLevel * Setting.FusionSetting.NormalPrizm + expplus * Setting.FusionSetting.NormalPrizmExp + plusplus * Setting.FusionSetting.PlusPrizmPlus;
		float levelPlus = 1 + (level * Setting.FusionSetting.LevelPrizm) / Setting.Equipment.Data[id].equipment.maxLevel;
		float plusPlus  = 1 + (plus  * Setting.FusionSetting.PlusPrizm)  / Setting.Equipment.Data[id].equipment.plusMax;
		return mUtil.range((int)(basePlus * levelPlus *plusPlus),1,5);
	}

	/*成功表示で反映する合成結果作成*/
	public static EquipmentData getFusionSuccess(EquipmentData chara, List<EquipmentData> material, int level, int plus, List<string> tuner){
		// Builds the result shown on success; a null base and a null or empty material list give
		// new EquipmentData(0). It gathers recipe candidates for the base and lets the materials
		// pick evolution targets. It then totals the plus gain and material experience and applies
		// them to res, which is built from chara.URI.
		if(chara == null || material == null || material.Count < 1)return new EquipmentData(0);
		float exp = 0;
		
		int plusAdd = 0;
		string idEvo = null;
		List<string> idEvoCand = new List<string>();
		mParams.TuningType type = mParams.TuningType.Basic;
		
		List<string> fusionCand = new List<string>();
		
		// Candidate recipes are looked up by base ID, then group, then attribution, each call
		// receiving the previous list. Tuners carrying fusionIDs run the three overloads again
		// with those IDs.
		fusionCand = Setting.Fusion.search(fusionCand, chara.ID);
		fusionCand = Setting.Fusion.searchInst(fusionCand, chara.groupID);
		fusionCand = Setting.Fusion.searchAtt(fusionCand, chara.attribution);
		
		// チューナーに追加要素があるか
		if(tuner != null && tuner.Count > 0){
			foreach(string id_tuner in tuner){
				if(Setting.Tuner.Data.ContainsKey(id_tuner)){
					if(Setting.Tuner.Data[id_tuner].tuner.fusionIDs != null && Setting.Tuner.Data[id_tuner].tuner.fusionIDs.Count > 0){
						fusionCand = Setting.Fusion.search(fusionCand, Setting.Tuner.Data[id_tuner].tuner.fusionIDs, chara.ID);
						fusionCand = Setting.Fusion.searchInst(fusionCand, Setting.Tuner.Data[id_tuner].tuner.fusionIDs, chara.groupID);
						fusionCand = Setting.Fusion.searchAtt(fusionCand, Setting.Tuner.Data[id_tuner].tuner.fusionIDs, chara.attribution);
					}
				}
			}
		}
		
		foreach(EquipmentData m in material){
			string evoID = null;
	
			// 進化できるかの条件を作成するぞ
			if(fusionCand.Count > 0){
				// Each material may name an evolution target through Setting.Fusion.match; each
				// target is kept once.
				evoID = Setting.Fusion.match(fusionCand, m.ID, material, m.attribution, m.groupID);
				if(!string.IsNullOrEmpty(evoID) && !idEvoCand.Contains(evoID))idEvoCand.Add(evoID);
			}
		
			// チューナーで素になっている数
			if(tuner != null && tuner.Count > 0){
				// Tuner plus values are added once per material, so two materials with one tuner
				// of plus 1 add 2.
				foreach(string id in tuner){
					if(string.IsNullOrEmpty(id) || !Setting.Tuner.Data.ContainsKey(id))continue;
					if(Setting.Tuner.Data[id].tuner.plus > 0)plusAdd += Setting.Tuner.Data[id].tuner.plus;
				}
			}
	
			//同じだったら
			if(chara.ID == m.ID) {
				// A material with the same ID as the base adds one plus.
				plusAdd ++;			
			}
			
			// exp取得
			exp += mUtil.range((m.exp / 2f) * (1 + (Setting.Equipment.Data[m.ID].equipment.dropLevel / 100f)),500, 999999);
		}
		
		//進化先が現状を超えて存在していたら
		foreach(string v in idEvoCand){
			// Among targets found in Setting.Equipment.Data the highest dropLevel wins; on a tie
			// the later candidate replaces the earlier one because of >=.
			if(!Setting.Equipment.Data.ContainsKey(v))continue;
			if(string.IsNullOrEmpty(idEvo)){
				idEvo = v;
			}else{
				if(Setting.Equipment.Data[v].equipment.dropLevel >= Setting.Equipment.Data[idEvo].equipment.dropLevel){
					idEvo = v;
				}
			}
		}
			
		EquipmentData res = new EquipmentData(EquipmentData.getObject(chara.URI, KiiWrapper.SaveLevel.UnSaveAndKeep), 0);
		
		// プラス値をアップデート
		if(plusAdd > 0){
			// On success the plus gain is plusAdd + 1, one more than getFusionView and
			// getFusionFailed apply, bounded by maxPlus. With plusAdd 0 nothing changes.
			res.plus = mUtil.range(res.plus + plusAdd + 1, 0, res.maxPlus);
		}
		
		// 進化先のアップデート
		if(!string.IsNullOrEmpty(idEvo)){
			// Evolving swaps the ID and restarts experience from 0 before the material experience
			// is added.
			res.ID   = idEvo;
			res.plus = mUtil.range(res.plus, 0, res.maxPlus);
			//フュージョンしてるから0。EvRだったら残る
			res.exp  = 0;
		}
		
		//チューナーの経験値補正を取得
		float tunerExp = 0;
		if(tuner != null && tuner.Count > 0)foreach(string id in tuner)tunerExp += Setting.Tuner.Data[id].tuner.exp;
		
		// Each material contributes at least 500. Tuner exp values are percentages added to 100,
		// so a total of 50 multiplies by 1.5. For example, one material with exp 2000 and
		// dropLevel 20 gives 1000 × 1.2 = 1200, then 1800 after that tuner, and the success path
		// doubles it to 3600.
		exp *= (tunerExp + 100) / 100;
	
		// 素材と同数は最期に＋
		exp = mUtil.range(exp * 2, material.Count * 500, 999999);
		// The doubled total is floored at 500 per material, then added to res.exp and bounded by
		// res.maxExp before Restruct.
		res.exp = mUtil.range(res.exp + (long)exp, 0, res.maxExp);
		res.Restruct();
		return res;
	}
	
	/*フュージョン結果を作成*/
	public static EquipmentData getFusionView(EquipmentData chara, List<EquipmentData> material, int level, int plus, List<string> tuner){
		// Same steps as the success version with three differences. Plus gains plusAdd without the
		// extra 1. An evolution also rebuilds abilityData from the target's abilityList.
		// Experience is not doubled, so the 1800 example above stays 1800.
		if(chara == null || material == null || material.Count < 1)return new EquipmentData(0);
		float exp = 0;
		
		int plusAdd = 0;
		string idEvo = null;
		List<string> idEvoCand = new List<string>();
		mParams.TuningType type = mParams.TuningType.Basic;
		
		List<string> fusionCand = new List<string>();

		fusionCand = Setting.Fusion.search(fusionCand, chara.ID);
		fusionCand = Setting.Fusion.searchInst(fusionCand, chara.groupID);
		fusionCand = Setting.Fusion.searchAtt(fusionCand, chara.attribution);
		
		// チューナーに追加要素があるか
		if(tuner != null && tuner.Count > 0){
			foreach(string id_tuner in tuner){
				if(Setting.Tuner.Data.ContainsKey(id_tuner)){
					if(Setting.Tuner.Data[id_tuner].tuner.fusionIDs != null && Setting.Tuner.Data[id_tuner].tuner.fusionIDs.Count > 0){
						fusionCand = Setting.Fusion.search(fusionCand, Setting.Tuner.Data[id_tuner].tuner.fusionIDs, chara.ID);
						fusionCand = Setting.Fusion.searchInst(fusionCand, Setting.Tuner.Data[id_tuner].tuner.fusionIDs, chara.groupID);
						fusionCand = Setting.Fusion.searchAtt(fusionCand, Setting.Tuner.Data[id_tuner].tuner.fusionIDs, chara.attribution);
					}
				}
			}
		}
		
		foreach(EquipmentData m in material){
			string evoID = null;
	
			// 進化できるかの条件を作成するぞ
			if(fusionCand.Count > 0){
				evoID = Setting.Fusion.match(fusionCand, m.ID, material, m.attribution, m.groupID);
				if(!string.IsNullOrEmpty(evoID) && !idEvoCand.Contains(evoID))idEvoCand.Add(evoID);
			}
		
			// チューナーで素になっている数
			if(tuner != null && tuner.Count > 0){
				foreach(string id in tuner){
					if(string.IsNullOrEmpty(id) || !Setting.Tuner.Data.ContainsKey(id))continue;
					if(Setting.Tuner.Data[id].tuner.plus > 0)plusAdd += Setting.Tuner.Data[id].tuner.plus;
				}
			}
	
			//同じだったら
			if(chara.ID == m.ID) {
				plusAdd ++;			
			}

			// exp取得
			exp += mUtil.range((m.exp / 2f) * (1 + (Setting.Equipment.Data[m.ID].equipment.dropLevel / 100f)), 500, 999999);
		}
		
		//進化先が現状を超えて存在していたら
		foreach(string v in idEvoCand){
			if(!Setting.Equipment.Data.ContainsKey(v))continue;
			if(string.IsNullOrEmpty(idEvo)){
				idEvo = v;
			}else{
				if(Setting.Equipment.Data[v].equipment.dropLevel >= Setting.Equipment.Data[idEvo].equipment.dropLevel){
					idEvo = v;
				}
			}
		}
		
		EquipmentData res = new EquipmentData(EquipmentData.getObject(chara.URI, KiiWrapper.SaveLevel.UnSaveAndKeep), 0);
		
		// プラス値をアップデート
		if(plusAdd > 0){
			res.plus = mUtil.range(res.plus + plusAdd, 0, res.maxPlus);
		}
		
		// 進化先のアップデート
		if(!string.IsNullOrEmpty(idEvo)){
			res.ID   = idEvo;
			res.plus = mUtil.range(res.plus, 0, res.maxPlus);
			res.exp  = 0;
			// abilityData becomes the target's ability IDs joined with commas; Restruct is called
			// here and again at the end.
			res.abilityData = string.Join(",",Setting.Equipment.Data[idEvo].equipment.abilityList.ToArray());
			// 通常アビリティの再度コンバート
			res.Restruct();
		}
		
		//チューナーの経験値補正を取得
		float tunerExp = 0;
		if(tuner != null && tuner.Count > 0)foreach(string id in tuner)tunerExp += Setting.Tuner.Data[id].tuner.exp;
		
		exp *= (tunerExp + 100) / 100;
		
		// 素材と同数は最期に＋
		exp = mUtil.range(exp * 1, material.Count * 500, 999999);
		res.exp = mUtil.range(res.exp + (long)exp, 0, res.maxExp);
		res.Restruct();
		return res;
	}

	/*フュージョン失敗表示で反映する合成結果作成*/
	public static EquipmentData getFusionFailed(EquipmentData chara, List<EquipmentData> material, int level, int plus, List<string> tuner){
		// Failure skips recipe lookup and evolution, so ID and abilities stay as they are. Plus
		// still rises by plusAdd. Experience is the undoubled material total, floored at 500 per
		// material.
		if(chara == null || material == null || material.Count < 1)return new EquipmentData(0);
		float exp = 0;
		
		int plusAdd = 0;
		string idEvo = null;
		List<string> idEvoCand = new List<string>();
		mParams.TuningType type = mParams.TuningType.Basic;

		foreach(EquipmentData m in material){

			// チューナーで素になっている数
			if(tuner != null && tuner.Count > 0){
				foreach(string id in tuner){
					if(string.IsNullOrEmpty(id) || !Setting.Tuner.Data.ContainsKey(id))continue;
					if(Setting.Tuner.Data[id].tuner.plus > 0)plusAdd += Setting.Tuner.Data[id].tuner.plus;
				}
			}
	
			//同じだったら
			if(chara.ID == m.ID) {
				plusAdd ++;			
			}
			
			// exp取得
			exp += mUtil.range((m.exp / 2f) * (1 + (Setting.Equipment.Data[m.ID].equipment.dropLevel / 100f)), 500, 999999);
		}
		
		EquipmentData res = new EquipmentData(EquipmentData.getObject(chara.URI, KiiWrapper.SaveLevel.UnSaveAndKeep), 0);
		
		// プラス値をアップデート
		if(plusAdd > 0){
			res.plus = mUtil.range(res.plus + plusAdd, 0, res.maxPlus);
		}

		//チューナーの経験値補正を取得
		float tunerExp = 0;
		if(tuner != null && tuner.Count > 0)foreach(string id in tuner)tunerExp += Setting.Tuner.Data[id].tuner.exp;

		exp *= (tunerExp + 100) / 100;
		
		// 素材と同数は最期に＋
		exp = mUtil.range(exp, material.Count * 500, 999999);
		res.exp = mUtil.range(res.exp + (long)exp, 0, res.maxExp);
		res.Restruct();
		return res;
	}
	
	// フュージョンで得られるスキル結果を獲得
	public static List<string> getFusionSkill(EquipmentData baseChara, EquipmentData fusionChara, List<string> tuner){
		
		// Union of three sources: the base's abilityOrigin IDs, the evolved form's abilityList
		// when fusionChara has a different ID, and the skillIDs of known tuners. First-appearance
		// order is kept and duplicates are dropped. fusionChara must not be null.
		if(baseChara == null)return new List<string>();
		
		List<string> abilityids = new List<string>();
		
		foreach(EquipmentData.AbilityData a in baseChara.abilityOrigin){
			if(!abilityids.Contains(a.ID))abilityids.Add(a.ID);
		}
		
		// 素材になるものでベースと違うものがフュージョンされていたら。
		if(baseChara.ID != fusionChara.ID){
			foreach(string a in Setting.Equipment.Data[fusionChara.ID].equipment.abilityList){
				if(!abilityids.Contains(a))abilityids.Add(a);
			}
		}
		
		if(tuner != null && tuner.Count > 0){
			foreach(string id in tuner){
				if(string.IsNullOrEmpty(id) || !Setting.Tuner.Data.ContainsKey(id))continue;
				foreach(string a in Setting.Tuner.Data[id].tuner.skillIDs){
					if(!abilityids.Contains(a))abilityids.Add(a);
				}
			}
		}
		return abilityids;
	}
	
	// 得られたスキルの内容を確認
	public static int getFusionSkillSet(EquipmentData baseChara, EquipmentData fusionChara, List<string> tuner){
		// Priority: 1 when any known tuner brings skills, else 2 when the ID changed, else 0.
		if(baseChara == null)return 0;

		if(tuner != null && tuner.Count > 0){
			foreach(string id in tuner){
				if(string.IsNullOrEmpty(id) || !Setting.Tuner.Data.ContainsKey(id))continue;
				if(Setting.Tuner.Data[id].tuner.skillIDs.Count > 0)return 1;
			}
		}
		
		if(baseChara.ID != fusionChara.ID){
			return 2;
		}
		
		return 0;
	}
	
	// 得られたスキルの内容を確認
	public static bool getFusionSkillEvoSet(EquipmentData baseChara, EquipmentData fusionChara, List<string> tuner){
		if(baseChara == null)return false;

		if(baseChara.ID != fusionChara.ID){
			return true;
		}
		
		return false;
	}
	
	// 得られたスキルの内容を確認
	public static bool getFusionSkillTunerSet(EquipmentData baseChara, EquipmentData fusionChara, List<string> tuner){
		if(baseChara == null)return false;

		// Answers from the first tuner ID found in Setting.Tuner.Data and ignores the rest.
		if(tuner != null && tuner.Count > 0){
			foreach(string id in tuner){
				if(string.IsNullOrEmpty(id) || !Setting.Tuner.Data.ContainsKey(id))continue;
				return (Setting.Tuner.Data[id].tuner.skillIDs.Count > 0);
			}
		}
		
		return false;
	}
	
	// フュージョンで得られるスキル結果を獲得
	public static int getFusionPlus(EquipmentData baseChara, EquipmentData fusionChara){
		// For an evolved result the whole plus counts; for the same ID only the rise over the base
		// counts. Both are bounded to 0..99.
		if(baseChara == null || fusionChara == null)return 0;
		if(baseChara.ID != fusionChara.ID){
			return mUtil.range(fusionChara.plus, 0, 99);
		}else{
			return mUtil.range(fusionChara.plus - baseChara.plus, 0, 99);
		}
	}
	
	// フュージョンで得られるスキル結果を獲得
	public static long getFusionExp(EquipmentData baseChara, EquipmentData fusionChara){
		// Same rule as getFusionPlus applied to experience, bounded by the result's maxExp.
		if(baseChara == null || fusionChara == null)return 0L;
		if(baseChara.ID != fusionChara.ID){
			return mUtil.range(fusionChara.exp,0 ,fusionChara.maxExp);
		}else{
			return mUtil.range(fusionChara.exp - baseChara.exp,0 ,fusionChara.maxExp);
		}
	}

	// 同じ進化先になれると、成功率は100になる
	public static int getFusionSuccess(EquipmentData baseChara, EquipmentData fusionChara, List<string> tuner){
		// Success rate in percent. After an evolution, the first recipe in Setting.Fusion.Data
		// whose charaID is the result and whose base matches by ID, attribution or group sets the
		// starting rate. No match keeps 100.
		if(baseChara == null ||fusionChara == null)return 0;
		if(baseChara.ID != fusionChara.ID){
			int output = 100;
			// マッチング
			foreach(KeyValuePair<string, FixedSetting.Fusion> pair in Setting.Fusion.Data){
				if(pair.Value.fusion.charaID == fusionChara.ID){
					if(baseChara.ID				== pair.Value.fusion.baseID){
						output = pair.Value.fusion.success;
						break;
					}else if(pair.Value.fusion.baseAttribution != Attribution.NONE && baseChara.attribution == pair.Value.fusion.baseAttribution){
						output = pair.Value.fusion.success;
						break;
					}else if(!string.IsNullOrEmpty(pair.Value.fusion.baseGroup)	&& baseChara.groupID 	== pair.Value.fusion.baseGroup){
						output = pair.Value.fusion.success;
						break;
					}
				}
			}
			
			// 成功率を下げる
			int tunerAdd = 0;
			if(tuner != null && tuner.Count > 0){
				foreach(string id in tuner){
					if(string.IsNullOrEmpty(id) || !Setting.Tuner.Data.ContainsKey(id))continue;
					tunerAdd += Setting.Tuner.Data[id].tuner.success;
				}
			}
			
			// The penalty from dropLevel, plus and level, scaled by EvoluteSuccess, is subtracted,
			// and the result is held to 1..100. Tuner success is added after that and the final
			// value is bounded to 0..100, so tuners can raise it back toward 100.
			return mUtil.range(mUtil.range(output - (int)((Setting.Equipment.Data[fusionChara.ID].equipment.dropLevel * Setting.FusionSetting.DropLevelSuccess 
			                                                                   + (fusionChara.plus > 0 ? Setting.FusionSetting.PlusSuccessStart : 0)
			                                                                   + (fusionChara.plus * Setting.FusionSetting.PlusSuccess)
			                                                                   + (fusionChara.level * Setting.FusionSetting.LevelSuccess)) * Setting.FusionSetting.EvoluteSuccess), 1, 100) + tunerAdd,0 ,100);
		}else{
			// 成功率を下げる
			int tunerAdd = 0;
			if(tuner != null && tuner.Count > 0){
				foreach(string id in tuner){
					if(string.IsNullOrEmpty(id) || !Setting.Tuner.Data.ContainsKey(id))continue;
					tunerAdd += Setting.Tuner.Data[id].tuner.success;
				}
			}
			
			// Same-ID case: the plus terms use only the rise fusionChara.plus - baseChara.plus,
			// and there is no EvoluteSuccess factor.
			return mUtil.range(mUtil.range(100 - (int)((Setting.Equipment.Data[fusionChara.ID].equipment.dropLevel * Setting.FusionSetting.DropLevelSuccess 
			                                                                                             + (fusionChara.plus != baseChara.plus ? Setting.FusionSetting.PlusSuccessStart : 0)
			                                                                                             + ((fusionChara.plus - baseChara.plus) * Setting.FusionSetting.PlusSuccess)
			                                                                                             + (fusionChara.level * Setting.FusionSetting.LevelSuccess) / 1)), 1, 100) + tunerAdd,0 ,100);
		}
	}

	//区切り文字の後ろを除去
	public static string DesirializeStringID(string data) {
		// Returns the part before the first colon, so "E001:3" gives "E001"; strings without a
		// colon, and null, come back unchanged.
		if(!string.IsNullOrEmpty(data) && data.IndexOf(":") >= 0){
			string[] arr = data.Split(':');
			return arr[0];
		}
		return data;
	}
}
