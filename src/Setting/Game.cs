/*
 * Holds the tuning table for the play screen as one static class of public static fields: menu
 * entries, tick lengths, judgement and gauge rates, per-difficulty and per-rank dictionaries,
 * reward factors, sound and atlas resource lists, and NGUI layout descriptors grouped into nested
 * static classes, often as portrait, landscape and OVR variants. There are no methods. Every value
 * comes from a field initializer, and those run in a type initializer the first time a class is
 * touched, each nested class on its own first touch. Because nothing is const or readonly, any
 * code can reassign a value, and every later reader sees the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameData;
using static mParams;
using static FixedSetting;

namespace Setting
{
	/// <summary>
	/// Game behaves as one shared, writable settings store, so a field reassigned in one mode stays
	/// changed for every later reader until it is set again. All top-level initializers run
	/// together in the type initializer. A repeated key in a dictionary initializer makes
	/// Dictionary.Add throw there, and any exception at that stage makes every later access to Game
	/// throw TypeInitializationException. The tick fields are whole multiples of OneTurnTick
	/// (1920): TickDelay and RestertDelay are 2 of them, FinishCheckTick (15360) is 8,
	/// FeverSkillCoolTime (30720) is 16 and FinishTickOffset (61440) is 32.
	/// </summary>
	public static class Game
	{
		/// <summary>
		/// プレイ中項目リスト
		/// </summary>
		public static List<MenuStructure> MenuList = new List<MenuStructure>()
		{
			new MenuStructure(
				"U0000029.png",
				"Retire",
				ModeData.Mode.Game_Retire,
				ColorSet.Red.c
			),
			new MenuStructure(
				"U0000031.png",
				"AdjustMode",
				ModeData.Mode.Play_Adjust,
				ColorSet.Blue.c
			)
		};

		/// <summary>
		/// プレイ中(FreePlay版)項目リスト
		/// </summary>
		public static List<MenuStructure> MenuListFree = new List<MenuStructure>()
		{
			new MenuStructure(
				"U0000029.png",
				"Finish",
				ModeData.Mode.Game_Retire,
				ColorSet.Red.c
			),
			new MenuStructure(
				"U0000031.png",
				"AdjustMode",
				ModeData.Mode.Play_Adjust,
				ColorSet.Blue.c
			)
		};

		/// <summary>
		/// パラメータ調整中項目リスト
		/// </summary>
		public static List<MenuStructure> MenuListAdjust = new List<MenuStructure>()
		{
			new MenuStructure(
				"U0000029.png",
				"Finish",
				ModeData.Mode.Game_Retire,
				ColorSet.Red.c
			)
		};

		/// <summary>
		/// デモ演奏かどうか
		/// </summary>
		public static bool IsAutoMode = true;

		/// <summary>
		/// 引いた時に文字が小さくなる率
		/// </summary>
		public static float BaughtReduce = 0.80f;

		/// <summary>
		/// フレームレート
		/// </summary>
		public static int FrameRate = 60;
		/// <summary>
		/// 通信待ち時間。通信のする間隔
		/// </summary>
		public static float NetworkWatingTime = 1f;
		/// <summary>
		/// TickがMapのOffsetぶん進む時間
		/// </summary>
		public static int TickDelay = 3840;
		/// <summary>
		/// 終了のチェック
		/// </summary>
		public static int FinishCheckTick = 15360;
		/// <summary>
		/// 終了を表示する時間
		/// </summary>
		public static int FinishTickOffset = 61440;
		/// <summary>
		/// ポーズ後の待ち
		/// </summary>
		public static int RestertDelay = 3840;

		/// <summary>
		/// モーション開始時点のフレームレート一時停止
		/// </summary>
		public static int CantAnimationFPS = 30;
		/// <summary>
		/// 1小節の長さ
		/// </summary>
		public static int OneTurnTick = 1920;
		/// <summary>
		/// ノーツが表示から処理に移る距離
		/// </summary>
		public static float JudgeOutTime = 360f;
		/// <summary>
		/// VR拡張時の判定幅の追加幅
		/// </summary>
		public static int RangeOffsetOVR = 360;
		/// <summary>
		/// リザルト表示前の待ち時間
		/// </summary>
		public static float LastWaitTime = 3.0f;
		/// <summary>
		/// 全体マップの最小単位
		/// </summary>
		public static int MaxMinMap = 480;

		/// <summary>
		/// 挑戦継続の調整値のスコア幅
		/// </summary>
		public static float ContinueLifeAdjust = 1.5f;
		/// <summary>
		/// 自由プレイスコアの最大値
		/// </summary>
		public static int FreePlayMaxScore = 500000;
		/// <summary>
		/// フリープレイでの曲のクリア度
		/// </summary>
		public static float FreePlayClear = 0.75f;
		/// <summary>
		/// どれぐらいコンボをしたらボーナスが発生するか
		/// </summary>
		public static int FreePlayComboMode = 100;
		/// <summary>
		/// ベース点
		/// </summary>
		public static float FreeBasePoint = 3f;
		/// <summary>
		/// フリープレイ熟練時のゲージ増減を調整する値
		/// </summary>
		public static float AdjustFree = 1.3f;

		/// <summary>
		/// 何回のコンボでステータスが敗北時に変化するか
		/// </summary>
		public static int ComboTick = 4;
		/// <summary>
		/// 増加時間
		/// </summary>
		public static float ComboTimeAdjust = 2f;
		/// <summary>
		/// 何回のコンボでステータスが勝利時に変化するか
		/// </summary>
		public static int FeverTick = 16;
		/// <summary>
		/// 増加時間
		/// </summary>
		public static float FeverTimeAdjust = 2f;
		/// <summary>
		/// 失敗時のステータスによる減少量(50%最大)
		/// </summary>
		public static int DazzleScoreAdjust = 50;
		/// <summary>
		/// 失敗時のステータスによる減少量(75%最大)
		/// </summary>
		public static int DarknessScoreAdjust = 75;
		/// <summary>
		/// ステータスの精度調整基準パーセント
		/// </summary>
		public static float StatusEffectMissThreshold = 0.2f;
		/// <summary>
		/// 連戦勝利時の調整値
		/// </summary>
		public static float ContinueStrongAdjust = 10f;
		/// <summary>
		/// 連戦勝利時の最大値
		/// </summary>
		public static float ContinueStrongAdjustMax = 75f;
		/// <summary>
		/// 連戦敗北時の調整値
		/// </summary>
		public static float ContinuePlayAdjust = 5f;
		/// <summary>
		/// 連戦敗北時の最大値
		/// </summary>
		public static float ContinuePlayAdjustMax = 50f;

		/// <summary>
		/// 判定幅の開始（深い値ほど精度が高い）
		/// </summary>
		public static float FantasticThreshold = 0.91f;
		/// <summary>
		/// 一つのコンボが後退する判定幅
		/// </summary>
		public static float FantasticThresholdRate = 0.0025f;
		/// <summary>
		/// 判定幅の開始（深い値ほど精度が高い）(最大値)
		/// </summary>
		public static float FantasticThresholdMax = 0.935f;
		

		/// <summary>
		/// コンボを何回入力すると発動待機状態になるか
		/// </summary>
		public static int FantasticComboFever = 10;
		/// <summary>
		/// 上乗せ部分の設定パーセンテージ
		/// </summary>
		public static float FantasticComboFeverBasePercent = 0f;
		/// <summary>
		/// 上乗せ部分の設定ベースパーセンテージ
		/// </summary>
		public static float FantasticComboFeverBaseRate = 50f;
		/// <summary>
		/// 必要最大ゲージ
		/// </summary>
		public static Dictionary<GameLevel, float> FantasticFeverMax = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 0f },
			{ GameLevel.Normal, 250f },
			{ GameLevel.Hard, 500f },
			{ GameLevel.Extream, 750f },
			{ GameLevel.Hell, 1000f }
		};

		/// <summary>
		/// コンボを何回入力すると発動待機状態になるか
		/// </summary>
		public static float FantasticComboFullChargeBasePercent = 0f;
		/// <summary>
		/// 上乗せ部分の設定ベースパーセンテージ
		/// </summary>
		public static float FantasticComboFullChargeBaseRate = 0f;
		/// <summary>
		/// チャージ完了から何秒後に発動するか
		/// </summary>
		public static int FantasticComboFullChargeCoolTime = 0;
		/// <summary>
		/// 必要最大ゲージ
		/// </summary>
		public static Dictionary<GameLevel, float> FantasticChargeMax = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 60f },
			{ GameLevel.Normal, 60f },
			{ GameLevel.Hard, 80f },
			{ GameLevel.Extream, 80f },
			{ GameLevel.Hell, 100f }
		};
		/// <summary>
		/// Chargeを入力タイミングごとに変化させる値
		/// </summary>
		public static float[] FantasticFullChargePerf = new float[]{
			1f,
			1f,
			0.65f,
			0.45f,
			0.35f,
			0.25f
		};
		/// <summary>
		/// 上限幅（セッション用）
		/// </summary>
		public static float FantasticValueUpperRate01 = 0.05f;
		/// <summary>
		/// レベル1
		/// </summary>
		public static float FantasticValueUpperRate02 = 0.1f;
		/// <summary>
		/// 上限幅（セッション用）
		/// </summary>
		public static float FantasticValueUpperRate01Session = 0.05f;
		/// <summary>
		/// レベル1
		/// </summary>
		public static float FantasticValueUpperRate02Session = 0.1f;
		/// <summary>
		/// 必要最大ゲージ
		/// </summary>
		public static Dictionary<GameLevel, float> FantasticValueMax = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 1.5f },
			{ GameLevel.Normal, 1.5f },
			{ GameLevel.Hard, 1.8f },
			{ GameLevel.Extream, 2.5f },
			{ GameLevel.Hell, 3f }
		};
		/// <summary>
		/// 必要最大ゲージ
		/// </summary>
		public static Dictionary<GameLevel, float> FantasticValueMaxSession = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 1.5f },
			{ GameLevel.Normal, 1.5f },
			{ GameLevel.Hard, 2f },
			{ GameLevel.Extream, 3f },
			{ GameLevel.Hell, 4f }
		};
		/// <summary>
		/// クリティカルゲージの基礎幅
		/// </summary>
		public static float CryticalValueUpperBase = 1.2f;
		/// <summary>
		/// レベル1
		/// </summary>
		public static float CryticalValueUpperRate01 = 0.025f;
		/// <summary>
		/// レベル2
		/// </summary>
		public static float CryticalValueUpperRate02 = 0.05f;
		/// <summary>
		/// 必要最大ゲージ
		/// </summary>
		public static Dictionary<GameLevel, float> CryticalValueMax = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 1.5f },
			{ GameLevel.Normal, 1.5f },
			{ GameLevel.Hard, 1.8f },
			{ GameLevel.Extream, 2.5f },
			{ GameLevel.Hell, 3f }
		};
		/// <summary>
		/// ハーモニーの獲得パーセンテージ
		/// </summary>
		public static float HarmonyCureAdjust = 0.075f;
		/// <summary>
		/// スキルで獲得できるHPパーセンテージ
		/// </summary>
		public static float SkillCureAdjust = 0.2f;
		/// <summary>
		/// 開始までのTick
		/// </summary>
		public static Dictionary<GameLevel, int> DelayTick = new Dictionary<GameLevel, int>()
		{
			{ GameLevel.Simple, 6240 },
			{ GameLevel.Normal, 6240 },
			{ GameLevel.Hard, 5760 },
			{ GameLevel.Extream, 5040 },
			{ GameLevel.Hell, 4800 }
		};
		/// <summary>
		/// 開始までのTick(OVR拡張時)
		/// </summary>
		public static Dictionary<GameLevel, int> DelayTickOVR = new Dictionary<GameLevel, int>()
		{
			{ GameLevel.Simple, 2400 },
			{ GameLevel.Normal, 2400 },
			{ GameLevel.Hard, 2160 },
			{ GameLevel.Extream, 1920 },
			{ GameLevel.Hell, 1800 }
		};
		/// <summary>
		/// ボード無効化アニメーションのTick
		/// </summary>
		public static Dictionary<GameLevel, int> DisableTick = new Dictionary<GameLevel, int>()
		{
			{ GameLevel.Simple, 100 },
			{ GameLevel.Normal, 80 },
			{ GameLevel.Hard, 60 },
			{ GameLevel.Extream, 50 },
			{ GameLevel.Hell, 40 }
		};
		/// <summary>
		/// 拡大・縮小を行う値
		/// </summary>
		public static Dictionary<GameLevel, Vector3> BoardMoveSpeed = new Dictionary<GameLevel, Vector3>()
		{
			{ GameLevel.Simple, new Vector3( 0.0f , 1.2f, 0.0f) },
			{ GameLevel.Normal, new Vector3( 0.0f , 1.4f, 0.0f) },
			{ GameLevel.Extream, new Vector3( 0.0f , 1.8f, 0.0f) },
			{ GameLevel.Hard, new Vector3( 0.0f , 1.6f, 0.0f) },
			{ GameLevel.Hell, new Vector3( 0.0f , 2.0f, 0.0f) }
		};
		/// <summary>
		/// 拡大・縮小を行う値(横向き)
		/// </summary>
		public static Dictionary<GameLevel, Vector3> BoardMoveSpeedLandscape = new Dictionary<GameLevel, Vector3>()
		{
			{ GameLevel.Simple, new Vector3( 0.0f , 1.0f, 0.0f) },
			{ GameLevel.Normal, new Vector3( 0.0f , 1.2f, 0.0f) },
			{ GameLevel.Extream, new Vector3( 0.0f , 1.6f, 0.0f) },
			{ GameLevel.Hard, new Vector3( 0.0f , 1.4f, 0.0f) },
			{ GameLevel.Hell, new Vector3( 0.0f , 1.8f, 0.0f) }
		};
		/// <summary>
		/// 拡大・縮小を行う値(OVR)
		/// </summary>
		public static Dictionary<GameLevel, Vector3> BoardMoveSpeedOVR = new Dictionary<GameLevel, Vector3>()
		{
			{ GameLevel.Simple, new Vector3( 0.0f , 3.0f, 0.0f) },
			{ GameLevel.Normal, new Vector3( 0.0f , 3.2f, 0.0f) },
			{ GameLevel.Extream, new Vector3( 0.0f , 4.1f, 0.0f) },
			{ GameLevel.Hard, new Vector3( 0.0f , 3.6f, 0.0f) },
			{ GameLevel.Hell, new Vector3( 0.0f , 4.5f, 0.0f) }
		};
		/// <summary>
		/// ターゲットフレームレート
		/// </summary>
		public static int TargetFPS = 90;
		/// <summary>
		/// 低フレームレート時のターゲットフレームレート
		/// </summary>
		public static int LowFrameFPS = 90;
		/// <summary>
		/// 初期化時フレームレート
		/// </summary>
		public static int DefaultTargetFPS = -1;
		/// <summary>
		/// VR初期化時フレームレート
		/// </summary>
		public static int OVRTargetFPS = -1;
		/// <summary>
		/// 初期化時経過時間
		/// </summary>
		public static float MaxFPS = 0.015f;
		/// <summary>
		/// 初期化時経過時間
		/// </summary>
		public static float MaxFPSMild = 0.015f;
		/// <summary>
		/// 初期化時経過時間
		/// </summary>
		public static float MaxFPSVeryMild = 0.015f;
		/// <summary>
		/// 初期化時経過時間
		/// </summary>
		public static float DefaultMaxFPS = 0.1f;
		/// <summary>
		/// 点線の移動時間
		/// </summary>
		public static float ScoreBoardSmoothingTime = 0.01f;
		/// <summary>
		/// 点線の移動時間(最遅)
		/// </summary>
		public static float ScoreBoardMaxSpeedTime = 0.1f;
		/// <summary>
		/// VR拡張時
		/// </summary>
		public static float OVRMaxFPS = 0.3f;
		/// <summary>
		/// BPMでの動きで調整が出たので、FPSを57に変更した
		/// </summary>
		public static float ProcessUpdateFramerate = 57f;
		/// <summary>
		/// 音声のバッファ
		/// </summary>
		public static int AudioBuffer = 0;
		/// <summary>
		/// 音声のバッファサイズ1024を最低値として設定(1024,2048,4096,8192)
		/// </summary>
		public static int AudioBufferFastest = 1024;
		/// <summary>
		/// 処理上判定幅に入っているノーツが消える値
		/// </summary>
		public static int DisableDummyRange = 1200;
		
		/// <summary>
		/// 処理上判定幅に入っているノーツが消える値
		/// </summary>
		public static int DisableDummyRangeLandscape = 500;
		/// <summary>
		/// 処理上判定幅に入っているノーツが消える値(Oculus)
		/// </summary>
		public static int DisableDummyRangeOVR = 600;
		/// <summary>
		/// 最低スコア判定
		/// </summary>
		public static float MinTimingScore = 0.15f;

		/// <summary>
		/// ダメージのアジャスト
		/// </summary>
		public static float DamageAdjust = 1f;
		/// <summary>
		/// スキルのアジャスト
		/// </summary>
		public static float SkillAdjust = 0.45f;
		/// <summary>
		/// ダメージ上限
		/// </summary>
		public static int MaxDamage = 99999;
		/// <summary>
		/// スキル発動までに必要なアイテム
		/// </summary>
		public static int BaseItems = 500;
		/// <summary>
		/// 初期HP。FantasticTimeWaitの間隔
		/// </summary>
		public static float InitLpPoint = 0f;
		/// <summary>
		/// Perfectをいくつでスキルを打つか
		/// </summary>
		public static float PerfParamAdjust = 1f;
		/// <summary>
		/// こっちの攻撃の値の変化(GoodScore以上ならDamageAdjust。以下ならこの倍率がかかる)
		/// </summary>
		public static float AtackAdjust = 0.75f;
		/// <summary>
		/// ゲームのChargeに加算できます
		/// チャージが上がる倍率
		/// </summary>
		public static float ChargeAdjust = 0.65f;
		/// <summary>
		/// ホールドのTick
		/// </summary>
		public static int HoldDuration = 1920;
		/// <summary>
		/// ダメ入力
		/// </summary>
		public static float PlayDataMinMiss = 0.65f;
		/// <summary>
		/// Maxロングレスポンスの判定幅(全体)
		/// </summary>
		public static float AdjustMaxLp = 1.65f;
		/// <summary>
		/// Session用のMaxロングレスポンスの判定幅(全体)
		/// </summary>
		public static float AdjustMaxLpSession = 1f;
		/// <summary>
		/// Freeプレイ用のMaxロングレスポンスの判定幅(全体)
		/// </summary>
		public static float AdjustMaxLpFree = 1.2f;
		/// <summary>
		/// Skillあたりの拡大値
		/// </summary>
		public static int FeverSkillCoolTime = 30720;
		/// <summary>
		/// 負けた時の獲得ポイントの低減率
		/// </summary>
		public static float LoseExpAdjust = 0.5f;
		
		/// <summary>
		/// Combo１UpあたりのPerf上昇率
		/// </summary>
		public static float ComboPerfAdjust = 0.001f;
		/// <summary>
		/// Combo１UpあたりのDamage上昇率
		/// </summary>
		public static float ComboDamageAdjust = 0.0015f;
		/// <summary>
		/// Combo１UpあたりのCure上昇率
		/// </summary>
		public static float ComboCureAdjust = 0.0015f;
		/// <summary>
		/// 属性違いのダメージを与えた場合にダメージを減らす値(通常属性)
		/// </summary>
		public static float SlipDamageAdjust = 0.25f;
		/// <summary>
		/// 属性違いのダメージを与えた場合にダメージを減らす値(10秒属性)
		/// </summary>
		public static float SPSlipDamageAdjust = 5f;
		/// <summary>
		/// 属性違いのHPを回復した場合にHPを回復する値
		/// </summary>
		public static float SlipCureAdjust = 5f;
		/// <summary>
		/// 再生スピード
		/// </summary>
		public static float[] PlaySpeedArray = new float[]{
			0.5f,
			1.0f,
			1.5f,
			2.0f,
			2.0f
		};
		/// <summary>
		/// 判定の硬い遅いのためのHoldTickの値
		/// </summary>
		public static Dictionary<int, int> HoldTime = new Dictionary<int, int>()
		{
			{ 3840, 1920 },
			{ 1440, 960 }
		};

		
		/// <summary>
		/// 経験値ボーナスの調整
		/// </summary>
		public static float ExpBonusAdjust = 0.7f;
		/// <summary>
		/// お金ボーナスの調整
		/// </summary>
		public static float GoldBonusAdjust = 0.3f;
		/// <summary>
		/// パーティ経験値ボーナスの調整
		/// </summary>
		public static float ExpPartyAdjust = 190f;
		/// <summary>
		/// パーティお金ボーナスの調整
		/// </summary>
		public static float GoldPartyAdjust = 190f;
		/// <summary>
		/// スタミナ調整
		/// </summary>
		public static float AdjustStamina = 1.55f;
		/// <summary>
		/// スタミナ調整
		/// </summary>
		public static float AdjustColStamina = 1f;
		/// <summary>
		/// 連戦時のスタミナ調整
		/// </summary>
		public static float AdjustSessionStamina = 1.5f;
		/// <summary>
		/// 動画を見た時のボーナス量
		/// </summary>
		public static float StaminaPlayView = 0.5f;
		/// <summary>
		/// Musicのボーナス
		/// </summary>
		public static float StaminaMusicBonus = 2f;
		/// <summary>
		/// Musicの経験値ボーナス
		/// </summary>
		public static float ExpMusicBonus = 1.3f;
		/// <summary>
		/// Musicのお金ボーナス
		/// </summary>
		public static float GoldMusicBonus = 1.1f;
		/// <summary>
		/// Shareのボーナス
		/// </summary>
		public static float ShareBonus = 1.5f;
		/// <summary>
		/// Share動画のボーナス
		/// </summary>
		public static float ShareMovieBonus = 2f;
		/// <summary>
		/// 支援FPのボーナス
		/// </summary>
		public static float SupportBonus = 0.5f;
		/// <summary>
		/// チュートリアル用のスタミナ
		/// </summary>
		public static int TutorialStamina = 10;
		/// <summary>
		/// バトルタワーのスタミナ
		/// </summary>
		public static float TowerStamina = 1f;
		/// <summary>
		/// スタミナの調整値
		/// </summary>
		public static float TowerStaminaRate = 0.1f;
		/// <summary>
		/// レベル帯の制限
		/// </summary>
		public static int SkillPartyPoint = 3;
		/// <summary>
		/// コレクションバトル
		/// </summary>
		public static float ColStaminaAdjust = 2f;
		/// <summary>
		/// Holds 1, the same as ColGoldAdjust below, while ColStaminaAdjust above holds 2. In the
		/// collection-battle group only the stamina figure differs from 1, and LevelColBonus adds
		/// per-level values that run from 2 at Simple to 3 at Hell in steps of 0.25.
		/// </summary>
		public static float ColExpAdjust = 1f;
		/// <summary>
		/// A separate field from ColExpAdjust even though both hold 1, so the money figure can
		/// change without touching what experience readers get, and the reverse holds too.
		/// </summary>
		public static float ColGoldAdjust = 1f;
		/// <summary>
		/// Levelでのスタミナ調整
		/// </summary>
		public static Dictionary<GameLevel, float> LevelStamina = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 1 },
			{ GameLevel.Normal, 1 },
			{ GameLevel.Hard, 1.5f },
			{ GameLevel.Extream, 2f },
			{ GameLevel.Hell, 2.5f }
		};
		/// <summary>
		/// Levelでの経験値ボーナス
		/// </summary>
		public static Dictionary<GameLevel, float> LevelBonus = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 0.75f },
			{ GameLevel.Normal, 1 },
			{ GameLevel.Hard, 2f },
			{ GameLevel.Extream, 3f },
			{ GameLevel.Hell, 5f }
		};
		/// <summary>
		/// バトルタワーLevelでのボーナス
		/// </summary>
		public static Dictionary<GameLevel, float> LevelTowerBonus = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 2f },
			{ GameLevel.Normal, 2.25f },
			{ GameLevel.Hard, 2.5f },
			{ GameLevel.Extream, 2.75f },
			{ GameLevel.Hell, 3f }
		};
		/// <summary>
		/// コレクションバトルLevelでのボーナス
		/// </summary>
		public static Dictionary<GameLevel, float> LevelColBonus = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 2f },
			{ GameLevel.Normal, 2.25f },
			{ GameLevel.Hard, 2.5f },
			{ GameLevel.Extream, 2.75f },
			{ GameLevel.Hell, 3f }
		};
		/// <summary>
		/// タワーボーナスの調整
		/// </summary>
		public static Dictionary<FixedSetting.BattleTower.StageType, float> LevelTowerBonusBoss = new Dictionary<FixedSetting.BattleTower.StageType, float>()
		{
			{ FixedSetting.BattleTower.StageType.Normal, 1f},
			{ FixedSetting.BattleTower.StageType.MiddleBoss, 1.2f },
			{ FixedSetting.BattleTower.StageType.Boss, 1.5f },
			{ FixedSetting.BattleTower.StageType.EventBoss, 2f }
		};
		/// <summary>
		/// Musicランクでのボーナス
		/// </summary>
		public static Dictionary<RANK, float> MusicRankBonus = new Dictionary<RANK, float>()
		{
			{ RANK.NONE, 1 },
			{ RANK.G, 0.85f },
			{ RANK.F, 0.9f },
			{ RANK.E, 0.95f },
			{ RANK.D, 1f },
			{ RANK.C, 1.05f },
			{ RANK.B, 1.1f },
			{ RANK.A, 1.15f },
			{ RANK.S, 1.2f }
		};
		/// <summary>
		/// コレクションバトル用..
		/// </summary>
		public static Dictionary<GameLevel, int> ArrowPercent = new Dictionary<GameLevel, int>()
		{
			{ GameLevel.Simple, 0 },
			{ GameLevel.Normal, 10 },
			{ GameLevel.Hard, 5 },
			{ GameLevel.Extream, 10 },
			{ GameLevel.Hell, 15 }
		};
		/// <summary>
		/// [ミスした時のチャージを上げる係数]
		/// 数字が高いほどアクセル
		/// </summary>
		public static Dictionary<GameLevel, float> MissAdjust = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 0.125f },
			{ GameLevel.Normal, 0.125f },
			{ GameLevel.Hard, 0.125f },
			{ GameLevel.Extream, 0.125f },
			{ GameLevel.Hell, 0.125f }
		};
		/// <summary>
		/// Missした時のチャージ上げる値(初見時)
		/// </summary>
		public static Dictionary<GameLevel, float> MissAdjustFree = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 0.625f },
			{ GameLevel.Normal, 0.625f },
			{ GameLevel.Hard, 0.625f },
			{ GameLevel.Extream, 0.625f },
			{ GameLevel.Hell, 0.625f }
		};
		/// <summary>
		/// [Fantasticを基準にした、チャージが増加する率]
		/// チャージが増えやすくするなら高く、難易度を調整するなら低く
		/// </summary>
		public static Dictionary<GameLevel, float> PerfAdjust = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 0.0135f },
			{ GameLevel.Normal, 0.0135f },
			{ GameLevel.Hard, 0.0135f },
			{ GameLevel.Extream, 0.0135f },
			{ GameLevel.Hell, 0.0135f }
		};
		/// <summary>
		/// [Fantasticを基準にした、チャージが増加する率 セッション用]
		/// </summary>
		public static Dictionary<GameLevel, float> PerfAdjustSession = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 0.0075f },
			{ GameLevel.Normal, 0.0075f },
			{ GameLevel.Hard, 0.0075f },
			{ GameLevel.Extream, 0.0075f },
			{ GameLevel.Hell, 0.0075f }
		};
		/// <summary>
		/// [冒頭Fantasticを基準にした、HPを回復する率]
		/// HPの回復量に影響。HPの平均的な回復を求め、上げるの下げるを調整。熟練者は下げ、初心者なら上げる。
		/// 数字が高いほどHPが回復する
		/// </summary>
		public static Dictionary<GameLevel, float> CureAdjust = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 0.25f },
			{ GameLevel.Normal, 0.25f },
			{ GameLevel.Hard, 0.25f },
			{ GameLevel.Extream, 0.25f },
			{ GameLevel.Hell, 0.25f }
		};
		/// <summary>
		/// [Fantasticを基準にした、HPを回復する率 セッション用]
		/// </summary>
		public static Dictionary<GameLevel, float> CureAdjustSession = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 0.08f },
			{ GameLevel.Normal, 0.08f },
			{ GameLevel.Hard, 0.08f },
			{ GameLevel.Extream, 0.08f },
			{ GameLevel.Hell, 0.08f }
		};
		/// <summary>
		/// Maps each of the five levels Simple, Normal, Hard, Extream and Hell to 1, so no
		/// difficulty reads a different value. The int literals become float through C#'s implicit
		/// conversion. Indexing with a GameLevel that has no entry throws KeyNotFoundException, so
		/// a new level has to be added here and to every other GameLevel table in this class.
		/// </summary>
		public static Dictionary<GameLevel, float> GameRankAdjustMe = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 1},
			{ GameLevel.Normal, 1},
			{ GameLevel.Hard, 1},
			{ GameLevel.Extream, 1},
			{ GameLevel.Hell, 1}
		};
		/// <summary>
		/// Same five keys and all-1 values as GameRankAdjustMe above, but a separate dictionary, so
		/// one side can change without the other. The pair matches the Me/Enemy split of
		/// PlayerRankAdjustMe and PlayerRankAdjustEnemy, which likewise hold 1 for every RANK key
		/// from NONE to S.
		/// </summary>
		public static Dictionary<GameLevel, float> GameRankAdjustEnemy = new Dictionary<GameLevel, float>()
		{
			{ GameLevel.Simple, 1},
			{ GameLevel.Normal, 1},
			{ GameLevel.Hard, 1},
			{ GameLevel.Extream, 1},
			{ GameLevel.Hell, 1}
		};
		/// <summary>
		/// Missする確率
		/// </summary>
		public static Dictionary<GameLevel, int> EnemyMissPercent = new Dictionary<GameLevel, int>()
		{
			{ GameLevel.Simple, 1 },
			{ GameLevel.Normal, 2 },
			{ GameLevel.Hard, 3 },
			{ GameLevel.Extream, 5 },
			{ GameLevel.Hell, 5 }
		};
		/// <summary>
		/// 最大コンボのボーナスパーセント率
		/// </summary>
		public static Dictionary<GameLevel, int> EnemyFantasticPercent = new Dictionary<GameLevel, int>()
		{
			{ GameLevel.Simple, 200 },
			{ GameLevel.Normal, 180 },
			{ GameLevel.Hard, 160 },
			{ GameLevel.Extream, 120 },
			{ GameLevel.Hell, 100 }
		};
		/// <summary>
		/// (1-100) 
		/// </summary>
		public static Dictionary<GameLevel, int> EnemyMissPercentAdd = new Dictionary<GameLevel, int>()
		{
			{ GameLevel.Simple, 5 },
			{ GameLevel.Normal, 4 },
			{ GameLevel.Hard, 3 },
			{ GameLevel.Extream, 2 },
			{ GameLevel.Hell, 2 }
		};
		/// <summary>
		/// レベルに応じて、最低何レベルか
		/// </summary>
		public static int EnemyMissPercentAddLevel = 10;
		/// <summary>
		/// チュートリアル用のミス確率
		/// </summary>
		public static int EnemyMissPercentTutorial = 3;
		/// <summary>
		/// 倒した時のScore
		/// </summary>
		public static Dictionary<GameLevel, int> EnemyScore = new Dictionary<GameLevel, int>()
		{
			{ GameLevel.Simple, 70 },
			{ GameLevel.Normal, 60 },
			{ GameLevel.Hard, 50 },
			{ GameLevel.Extream, 50 },
			{ GameLevel.Hell, 50 }
		};
		
		/// <summary>
		/// チャージに対する係数
		/// </summary>
		public static Dictionary<RANK, float> MusicRankAdjust = new Dictionary<RANK, float>()
		{
			{ RANK.NONE, 1 },
			{ RANK.G, 1f },
			{ RANK.F, 1f },
			{ RANK.E, 1f },
			{ RANK.D, 1f },
			{ RANK.C, 1f },
			{ RANK.B, 1f },
			{ RANK.A, 1f },
			{ RANK.S, 1f }
		};
		/// <summary>
		/// 攻撃力に影響する
		/// </summary>
		public static Dictionary<RANK, float> PlayerRankAdjustMe = new Dictionary<RANK, float>()
		{
			{ RANK.NONE, 1 },
			{ RANK.G, 1f },
			{ RANK.F, 1f },
			{ RANK.E, 1f },
			{ RANK.D, 1f },
			{ RANK.C, 1f },
			{ RANK.B, 1f },
			{ RANK.A, 1f },
			{ RANK.S, 1f }
		};
		/// <summary>
		/// 被ダメージに影響
		/// </summary>
		public static Dictionary<RANK, float> PlayerRankAdjustEnemy = new Dictionary<RANK, float>()
		{
			{ RANK.NONE, 1},
			{ RANK.G, 1f },
			{ RANK.F, 1f },
			{ RANK.E, 1f },
			{ RANK.D, 1f },
			{ RANK.C, 1f },
			{ RANK.B, 1f },
			{ RANK.A, 1f },
			{ RANK.S, 1f }
		};

		/// <summary>
		/// 属性ボーナスが対戦相手に反映される時の調整値
		/// </summary>
		public static float[] AttributionChargeAdjust = new float[]{
			1f,
			1f,
			0.25f,
			0.1f,
			0.05f,
			0.025f,
			0f
		};
		/// <summary>
		/// Eight factors, one more than AttributionChargeAdjust above. They fall from 1 to 0.285
		/// but never reach 0, while the other table ends at 0. Index 7 is valid only here; the same
		/// index on AttributionChargeAdjust throws IndexOutOfRangeException, so one index used on
		/// both must stay between 0 and 6. Worked example: at index 2 this table gives 0.6 and the
		/// other gives 0.25, so this side keeps 2.4 times as much.
		/// </summary>
		public static float[] AttributionChargeSkillAdjust = new float[]{
			1f,
			1f,
			0.6f,
			0.45f,
			0.4f,
			0.325f,
			0.3f,
			0.285f
		};
		/// <summary>
		/// 特定の調整値
		/// </summary>
		public static float MaxPerformanceAdjust = 3f;
		/// <summary>
		/// With MaxPerformanceAdjust (3) above it spans 0.75 to 3, a ratio of 4 between the ends.
		/// If the two are used as the bounds of a clamp, this value must stay below 3, or the
		/// interval between them is empty.
		/// </summary>
		public static float MinPerformanceAdjust = 0.75f;
		/// <summary>
		/// 一定以上Missすると、失敗。 Fantastic・COMBO回数が前回基準を5下回ったら失敗
		/// </summary>
		public static float LoseFantasticAdjust = 10f;
		/// <summary>
		/// Half of LoseFantasticAdjust (10) above. The pair shares the Lose prefix and the summary
		/// there, which ties failure to passing a miss limit.
		/// </summary>
		public static float LoseCureAdjust = 5f;

		#region リソース
		/// <summary>
		/// Starts as an empty mDefine array, as do DefineResource, DefineSoundResource and
		/// DefineAssetResource below, so a foreach over any of them does nothing until a filled
		/// array is assigned. A zero-length array rather than null lets readers take Length or loop
		/// without a null check. Of the Define arrays, only DefineAssetSoundResource and
		/// Define2DResource get entries here.
		/// </summary>
		public static mDefine[] DefineObject = new mDefine[0];


		/// <summary>
		/// The tutorial identifiers are plain, distinct string literals. LandTutorialID is this
		/// value with the suffix Landscape, the same portrait/landscape pairing the layout classes
		/// below follow. A string changed here no longer matches anything keyed by the old text.
		/// </summary>
		public static string FreeTutorialID = "FreeTutorial";
		public static string LandTutorialID = "FreeTutorialLandscape";
		/// <summary>
		/// Each ID is a separate mutable field, so reassigning one at run time affects only readers
		/// of that field. The other tutorial strings stay as declared.
		/// </summary>
		public static string VSTutorialID = "VSTutorial";
		public static string PlayTutorialID = "PlayTutorial";
		public static string SessionTutorialID = "SessionTutorial";
		/// <summary>
		/// An int threshold of 50, five times EnemyMissPercentAddLevel (10). Because it is an
		/// integer, comparisons against it are exact, with no floating-point rounding.
		/// </summary>
		public static int StrongPlayLevel = 50;

		/// <summary>
		/// サウンド取得ディレクトリ
		/// </summary>
		public static mDefine[] DefineResource = new mDefine[0];
		/// <summary>
		/// サウンド取得ディレクトリ
		/// </summary>
		public static mDefine[] DefineSoundResource = new mDefine[0];
		/// <summary>
		/// Asset取得ディレクトリ
		/// </summary>
		public static mDefine[] DefineAssetResource = new mDefine[0];
		/// <summary>
		/// Asset取得ディレクトリ
		/// </summary>
		public static mDefine[] DefineAssetSoundResource = new mDefine[]{
			new mDefine("AudioClip", "damage01.unity3d", "Damage01"),
			new mDefine("AudioClip", "damage02.unity3d", "Damage02"),
			new mDefine("AudioClip", "damage05.unity3d", "Damage05"),

			new mDefine("AudioClip", "charged.unity3d", "Charged"),

			new mDefine("AudioClip", "fantastic.unity3d", "Fantastic"),
			new mDefine("AudioClip", "fantasticeffect.unity3d", "FantasticEffect"),

			new mDefine("AudioClip", "skillmove01.unity3d", "SkillMove01"),
			new mDefine("AudioClip", "skillmove02.unity3d", "SkillMove02"),

			new mDefine("AudioClip", "cure01.unity3d", "Cure"),

			new mDefine("AudioClip", "last.unity3d", "Last"),

			new mDefine("AudioClip", "bonus.unity3d", "Bonus"),

			new mDefine("AudioClip", "combo.unity3d", "Combo"),

			new mDefine("AudioClip", "start.unity3d", "Start"),
			new mDefine("AudioClip", "tam.unity3d", "Tam"),

			new mDefine("AudioClip", "itemget.unity3d", "ItemGet"),
			new mDefine("AudioClip", "itemopen.unity3d", "ItemOpen"),

			new mDefine("AudioClip", "info.unity3d", "Info"),
			new mDefine("AudioClip", "close.unity3d", "Close"),

			new mDefine("AudioClip", "click01.unity3d", "Click01"),
			new mDefine("AudioClip", "quation.unity3d", "Quation"),
			new mDefine("AudioClip", "boo.unity3d", "Boo"),

			new mDefine("AudioClip", "paralysis.unity3d", "Paralysis"),

			new mDefine("AudioClip", "shield.unity3d", "Shield"),
			new mDefine("AudioClip", "abs.unity3d", "Abs"),
			new mDefine("AudioClip", "ref.unity3d", "Ref"),
			new mDefine("AudioClip", "dazzle.unity3d", "Dazzle"),
			new mDefine("AudioClip", "poison.unity3d", "Poison"),
			new mDefine("AudioClip", "shine.unity3d", "Shine"),
			new mDefine("AudioClip", "reflection.unity3d", "Reflection")
		};
		/// <summary>
		/// 2次元オリジナルリソース
		/// </summary>
		public static mDefine[] Define2DResource = new mDefine[]{
			new mDefine("Atlas", "Game/Material/GameMoveAtlas" , "GameMoveAtlas")
		};

		#endregion

		/// <summary>
		/// Kinectの設定
		/// </summary>
		public static class Kinect
		{
			/// <summary>
			/// Has no initializer, so it holds 0f, the default float, until code assigns it. It is
			/// the only Kinect field without a preset value.
			/// </summary>
			public static float AdjustGame;
			/// <summary>
			/// Adjust (0.2) is a third larger than MovmentJudge (0.15) below; the two differ by
			/// 0.05. Both are mutable statics, so a change here reaches every Kinect reader.
			/// </summary>
			public static float Adjust = 0.2f;
			public static float MovmentJudge = 0.15f;
		}

		/// <summary>
		/// スタート時アニメーション
		/// </summary>
		public static class Start
		{
			/// <summary>
			/// The int timings in Start (500, 100, 500, 500) are bare numbers. The three
			/// WaitForSeconds fields carry their delay in seconds (0.8, 0.5 and 1), fixed when each
			/// one is constructed.
			/// </summary>
			public static int SplashDelTime = 500;
			public static int FadeOutTime = 100;
			public static int AnimationTime = 500;
			/// <summary>
			/// One WaitForSeconds object, created once when Start is first touched, is shared by
			/// every coroutine that yields it, so no new one is built per wait. Its 0.8-second
			/// delay is fixed at construction, so a different delay means assigning a new instance
			/// to this field.
			/// </summary>
			public static WaitForSeconds AnimationTestTime = new WaitForSeconds(0.8f);
			/// <summary>
			/// Half a second. Skill.WaitTime below also waits 0.5 seconds, but as a separate
			/// instance, so replacing one leaves the other as it is.
			/// </summary>
			public static WaitForSeconds RecWaitTime = new WaitForSeconds(0.5f);
			/// <summary>
			/// One second, the longest of the three waits in Start. The same sharing rule applies:
			/// every yield of this field reuses this one object.
			/// </summary>
			public static WaitForSeconds FinishWaitTime = new WaitForSeconds(1f);
			/// <summary>
			/// Equal to SplashDelTime and AnimationTime above (500). FadeOutTime is the odd one out
			/// at 100.
			/// </summary>
			public static int FinishTime = 500;
		}
		/// <summary>
		/// アイコン
		/// </summary>
		public static class Icon
		{
			/// <summary>
			/// メッセージアイコン
			/// </summary>
			public static string MsgIcon = "ExIcon";
			/// <summary>
			/// Copied from ColorSet.Mono.f when Icon is first initialized. Color is a struct, so
			/// later changes to the source do not flow into this field.
			/// </summary>
			public static Color MsgColor = ColorSet.Mono.f;
		}

		/// <summary>
		/// スキル設定
		/// </summary>
		public static class Skill
		{
			/// <summary>
			/// Uses the three-argument mDesign form: a name, a Vector3 and a position type.
			/// StatusEffect, Motion and ScoreEffect build their Design the same way at the origin.
			/// SkillEffect's Design differs only in a z of -21.
			/// </summary>
			public static mDesign Design = new mDesign("Skill", new Vector3(0f, 0f, 0f), mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Path and Sound below are independent literals. Sound is Path with "/Sound" appended,
			/// so changing Path does not move Sound with it.
			/// </summary>
			public static string Path = "Game/Skill";
			public static string Sound = "Game/Skill/Sound";
			/// <summary>
			/// Shared 0.5-second wait, built once. Start.RecWaitTime has the same length but is a
			/// separate object.
			/// </summary>
			public static WaitForSeconds WaitTime = new WaitForSeconds(0.5f);
		}

		/// <summary>
		/// ステータスエフェクト
		/// </summary>
		public static class StatusEffect
		{
			/// <summary>
			/// Container descriptor for the status-effect group, RELATIVE and at the origin. The
			/// Icon and Label entries below carry their own offsets.
			/// </summary>
			public static mDesign Design = new mDesign("StatusEffect", new Vector3(0f, 0f, 0f), mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Its name argument is the literal "replace", the same literal many descriptors below
			/// use for damage numbers, labels and skill text. It draws from MainAtlas with a z of
			/// -24.
			/// </summary>
			public static mDesign Icon = new mDesign(
				"replace",
				"MainAtlas",
				new Vector3(0f, 0f, -24f),
				new Vector3(64f, 64f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Black NGUI outline with a 2×2 offset on a 30-size NumFont. With Pivot.Right, NGUI
			/// anchors the label's right edge at its position, so longer text grows leftward from x
			/// 36, toward the icon at x 0.
			/// </summary>
			public static mDesign Label = new mDesign(
				string.Empty,
				"NumFont",
				new Vector3(36f, -24f, -55f),
				new Vector3(90f, 45f, 0f),
				new mFont(30, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2f, 2f)),
				ColorSet.Mono.e,
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// The portrait player and enemy rows below share x -322 and a +72 x step, and differ
			/// only in y: 105 for the player, 250 for the enemy.
			/// </summary>
			public static Vector3 MyPosition = new Vector3(-322f, 105f, 0f);
			public static Vector3 MyGrid = new Vector3(72f, 0f, 0f);
			public static Vector3 EnemyPosition = new Vector3(-322f, 250f, 0f);
			public static Vector3 EnemyGrid = new Vector3(72f, 0f, 0f);
			/// <summary>
			/// In landscape the player row starts at x -590 and steps +72, while the enemy row
			/// starts at x 590 and steps -72. The two rows are mirror images about x 0 at the same
			/// y of 255.
			/// </summary>
			public static Vector3 MyPositionLandscape = new Vector3(-590f, 255f, 0f);
			public static Vector3 MyGridLandscape = new Vector3(72f, 0f, 0f);
			public static Vector3 EnemyPositionLandscape = new Vector3(590f, 255f, 0f);
			public static Vector3 EnemyGridLandscape = new Vector3(-72f, 0f, 0f);
			/// <summary>
			/// Duration (500) and StartTick below are separate ints. StartTick (1960) is 40 more
			/// than the outer OneTurnTick (1920).
			/// </summary>
			public static int Duration = 500;
			public static int StartTick = 1960;
			/// <summary>
			/// Five, the same figure as several other Count fields in this file, such as
			/// ChargeAnimation.Count and Hold.Count.
			/// </summary>
			public static int Count = 5;
			/// <summary>
			/// Up, Count and Down colours take the b shade of Blue, Green and Red. Each is copied
			/// from ColorSet when StatusEffect first initializes.
			/// </summary>
			public static Color Upcolor = ColorSet.Blue.b;
			public static Color Countcolor = ColorSet.Green.b;
			public static Color Downcolor = ColorSet.Red.b;
			/// <summary>
			/// Drawn from GameMoveAtlas, the atlas name Define2DResource registers. It uses an
			/// alpha-style argument of 0.75 and a Vector3 built from two numbers, so its z is 0.
			/// </summary>
			public static mDesign DazzleMe = new mDesign(
				"Dazzle",
				"GameMoveAtlas",
				new Vector3(0f, 3200f, 250f),
				new Vector3(1000f, 325f),
				mLayout.color(0.75f),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Its numbers (-1.25, 1.1, 0.25) are on a far smaller scale than DazzleMe's (3200,
			/// 1000, 325). The landscape twin differs only in its second Vector3 (1.3, 0.35).
			/// </summary>
			public static mDesign DazzleMeSub = new mDesign(
				"Dazzle",
				"GameMoveAtlas",
				new Vector3(0f, -1.25f, 0f),
				new Vector3(1.1f, 0.25f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Unlike the player-side Dazzle entries it draws from MainAtlas, with 0.5 passed to
			/// mLayout.color instead of 0.75.
			/// </summary>
			public static mDesign DazzleEnemy = new mDesign(
				"Dazzle",
				"MainAtlas",
				new Vector3(0f, 50f, -46f),
				new Vector3(1500f, 750f, 1f),
				mLayout.color(0.5f),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// mLayout.color gets a single 0 here. The Darkness pair below uses the two-argument
			/// form with ColorSet.Mono.a, and the two colours differ only in the second argument (1
			/// versus 0).
			/// </summary>
			public static Color DazzleStartColor = mLayout.color(0);
			public static Color DarknessColor = mLayout.color(ColorSet.Mono.a, 1f);
			public static Color DarknessStartColor = mLayout.color(ColorSet.Mono.a, 0);
			/// <summary>
			/// Landscape counterpart of DazzleMe: y falls from 3200 to 2000, z from 250 to 0, and
			/// the second Vector3 widens from 1000 to 1800.
			/// </summary>
			public static mDesign DazzleMeLandscape = new mDesign(
				"Dazzle",
				"GameMoveAtlas",
				new Vector3(0f, 2000f, 0f),
				new Vector3(1800f, 350f),
				mLayout.color(0.75f),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign DazzleMeSubLandscape = new mDesign(
				"Dazzle",
				"GameMoveAtlas",
				new Vector3(0f, -1.25f, 0f),
				new Vector3(1.3f, 0.35f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// The enemy overlay in landscape is 8000 wide against 1500 in portrait, and sits at y
			/// 0 instead of 50, with the same z of -46.
			/// </summary>
			public static mDesign DazzleEnemyLandscape = new mDesign(
				"Dazzle",
				"MainAtlas",
				new Vector3(0f, 0f, -46f),
				new Vector3(8000f, 650f, 1f),
				mLayout.color(0.5f),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// アニメーション
			/// </summary>
			public static class Paralysis
			{
				/// <summary>
				/// The design name is "Paralyze", spelled apart from the class name. Code finding
				/// the object by name must use this literal.
				/// </summary>
				public static mDesign Design = new mDesign("Paralyze", new Vector3(0f, 0f, 0f), mDesign.PositionType.RELATIVE);
				/// <summary>
				/// "Game/" is also the Path value in HitAnimation, FlickAnimation, HoldAnimation
				/// and GrooveScore.Stone, but each is its own literal, so changing the prefix means
				/// editing every copy. Joined with NameBar the pieces give "Game/ParalysisBar".
				/// </summary>
				public static string Path = "Game/";
				public static string NameBar = "ParalysisBar";
				public static string NameFooter = "ParalysisFooter";
				public static string NameEnemy = "ParalysisEnemy";
				/// <summary>
				/// The portrait bars sit at y 155 for the player and y 200 for the enemy, 45 apart,
				/// while the gauges below are placed at y 160 and y 200.
				/// </summary>
				public static Vector3 BarMePos = new Vector3(0f, 155f, 0f);
				public static Vector3 BarEnemyPos = new Vector3(0f, 200f, 0f);
				/// <summary>
				/// Written with the int literal -320, which C# widens to float. The value is
				/// identical to -320f.
				/// </summary>
				public static Vector3 MePos = new Vector3(0f, -320, 0f);
				public static Vector3 EnemyPos = new Vector3(0f, 0f, 0f);
				
				/// <summary>
				/// The landscape player position is the origin. The two landscape bars mirror each
				/// other at x -300 and 300, both at y 315.
				/// </summary>
				public static Vector3 MePosLandscape = new Vector3(0f, 0f, 0f);
				public static Vector3 BarMePosLandscape = new Vector3(-300f, 315f, 0f);
				public static Vector3 BarEnemyPosLandscape = new Vector3(300f, 315f, 0f);
				/// <summary>
				/// Landscape enemy size (5, 1, 1) and scale 1.5 are kept apart from the OVR pair
				/// below, which uses (5, 3, 1) and 10.
				/// </summary>
				public static Vector3 LandscapeSizeEnemy = new Vector3(5f, 1f, 1f);
				public static float LandscapeScaleEnemy = 1.5f;
				
				/// <summary>
				/// The OVR bars mirror each other at x ±315 and share z 250 with MePosOVR, while
				/// EnemyPosOVR sits much deeper at z 3000.
				/// </summary>
				public static Vector3 BarMePosOVR = new Vector3(-315f, -40f, 250f);
				public static Vector3 BarEnemyPosOVR = new Vector3(315f, -40f, 250f);
				public static Vector3 MePosOVR = new Vector3(0f, -150f, 250f);
				/// <summary>
				/// z is the int literal 3000, widened to float.
				/// </summary>
				public static Vector3 EnemyPosOVR = new Vector3(0f, 0f, 3000);
				public static Vector3 OVRSizeEnemy = new Vector3(5f, 3f, 1f);
				public static Vector3 OVRSizeMe = new Vector3(2f, 1.5f, 1f);

				/// <summary>
				/// The OVR scales are 10 for the enemy and 5 for both the bar and the player,
				/// against 1.5 for the landscape enemy.
				/// </summary>
				public static float OVRScaleEnemy = 10f;
				public static float OVRScaleBar = 5f;
				public static float OVRScaleMe = 5f;

				/// <summary>
				/// GageMe and GageEnemy are identical apart from the y of the first Vector3 (160
				/// versus 200). Both use ParalysisWindow from MainAtlas tinted with
				/// ColorSet.Yellow.c.
				/// </summary>
				public static mDesign GageMe = new mDesign("ParalysisWindow", "MainAtlas", new Vector3(0f, 160f, -24f), new Vector3(780f, 72f, 1f), ColorSet.Yellow.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign GageEnemy = new mDesign("ParalysisWindow", "MainAtlas", new Vector3(0f, 200f, -24f), new Vector3(780f, 72f, 1f), ColorSet.Yellow.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// Character windows: the player one at y -570 with a second Vector3 of (800, 170),
				/// the enemy one at the origin with (200, 200).
				/// </summary>
				public static mDesign CharaMe = new mDesign("ParalysisWindow", "MainAtlas", new Vector3(0f, -570f, -45f), new Vector3(800f, 170f, 1f), ColorSet.Yellow.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign CharaEnemy = new mDesign("ParalysisWindow", "MainAtlas", new Vector3(0f, 0f, -40f), new Vector3(200f, 200f, 1f), ColorSet.Yellow.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

				
				/// <summary>
				/// Landscape gauges sit left and right of centre at x -325 and 308, both at y 72.
				/// Their second Vector3 is 690 wide against 780 in portrait.
				/// </summary>
				public static mDesign GageMeLandscape = new mDesign("ParalysisWindow", "MainAtlas", new Vector3(-325f, 72f, -24f), new Vector3(690f, 72f, 1f), ColorSet.Yellow.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign GageEnemyLandscape = new mDesign("ParalysisWindow", "MainAtlas", new Vector3(308f, 72f, -24f), new Vector3(690f, 72f, 1f), ColorSet.Yellow.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// In landscape the player window moves up from y -570 to -340 and becomes (830,
				/// 160). The enemy window matches its portrait values.
				/// </summary>
				public static mDesign CharaMeLandscape = new mDesign("ParalysisWindow", "MainAtlas", new Vector3(0f, -340f, -45f), new Vector3(830f, 160f, 1f), ColorSet.Yellow.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign CharaEnemyLandscape = new mDesign("ParalysisWindow", "MainAtlas", new Vector3(0f, 0f, -40f), new Vector3(200f, 200f, 1f), ColorSet.Yellow.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			}

			/// <summary>
			/// ダメージ部分のアニメーション
			/// </summary>
			public static class DamageAnimation
			{
				/// <summary>
				/// Pivot.BottomRight anchors the number's bottom-right corner at its position under
				/// NGUI, so the text extends left and up from the set point.
				/// </summary>
				public static mDesign Anime = new mDesign(
					"replace",
					"NumFont",
					new Vector3(0f, 0f, -62f),
					new Vector3(400f, 90f, 1f),
					new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2f, 2f)),
					mLayout.color(1f),
					UIWidget.Pivot.BottomRight,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Prefix characters for damage ("-") and healing ("+").
				/// SkillEffect.DamageAnimation repeats the same two literals in its own fields, so
				/// keeping the two classes alike means editing both.
				/// </summary>
				public static string DamageFont = "-";
				public static string CureFont = "+";
				/// <summary>
				/// 80 for the enemy against the 36 in Anime's mFont. SkillEffect.DamageAnimation
				/// also sets its EnemyFontSize to 80.
				/// </summary>
				public static int EnemyFontSize = 80;
				/// <summary>
				/// Count 2 and AnimationTime 250. The skill version of this class uses Count 5 with
				/// the same 250.
				/// </summary>
				public static int Count = 2;
				public static int AnimationTime = 250;
				/// <summary>
				/// The move vector (1, 0, 1) has no y part.
				/// SkillEffect.DamageAnimation.AnimationMove holds the same value.
				/// </summary>
				public static Vector3 AnimationMove = new Vector3(1f, 0f, 1f);
				/// <summary>
				/// Player and enemy numbers share x 390 and sit 140 apart in y (80 and 220).
				/// </summary>
				public static Vector3 Position = new Vector3(390f, 80f, 0f);
				public static Vector3 PositionEnemy = new Vector3(390f, 220f, 0f);
				/// <summary>
				/// The landscape positions mirror about x 0 (-630 for the player, 630 for the
				/// enemy) at the same y of 250.
				/// </summary>
				public static Vector3 PositionLandscape = new Vector3(-630f, 250f, 0f);
				public static Vector3 PositionEnemyLandscape = new Vector3(630f, 250f, 0f);
				/// <summary>
				/// A 10-unit y offset, the same as SkillEffect.DamageAnimation.JumpOffeset.
				/// </summary>
				public static Vector3 JumpOffeset = new Vector3(0f, 10f, 0f);
			}
		}

		/// <summary>
		/// 3Dオブジェクトの設定
		/// </summary>
		public static class ThreeD
		{
			/// <summary>
			/// Portrait and landscape tilts differ (10° and 25° about x), as do positions:
			/// landscape is 240 higher in y and 20 further in z.
			/// </summary>
			public static Vector3 Position = new Vector3(0f, -400f, 10f);
			public static Vector3 Angle = new Vector3(10f, 0f, 0f);
			public static Vector3 PositionLandscape = new Vector3(0f, -160f, 30f);
			public static Vector3 AngleLandscape = new Vector3(25f, 0f, 0f);
			/// <summary>
			/// Depth -250 matches the z of every EnemyImage.Position entry. FarDepth is 3000.
			/// </summary>
			public static int Depth = -250;
			public static int FarDepth = 3000;
			/// <summary>
			/// ChangeAnimationTime is 350, against the 150 of AnimationTime below.
			/// </summary>
			public static int ChangeAnimationTime = 350;
			/// <summary>
			/// Back and BackMe both copy ColorSet.Blue.b, and BackEnemy copies ColorSet.Red.b.
			/// BackEndEnemy uses Unity's Color.red constant, opaque pure red.
			/// </summary>
			public static Color Back = ColorSet.Blue.b;
			public static Color BackMe = ColorSet.Blue.b;
			public static Color BackEnemy = ColorSet.Red.b;
			public static Color BackEndEnemy = Color.red;
			/// <summary>
			/// OnOffDuration 100 and AnimationTime 150 match the pair in EnemyImage.Image and
			/// EnemyImageLandscape.Image.
			/// </summary>
			public static int OnOffDuration = 100;
			public static int AnimationTime = 150;
			/// <summary>
			/// The enemy centre sits at z 1300 in portrait and z 1650 in landscape, with y -320 and
			/// -230.
			/// </summary>
			public static mDesign EnemyCenter = new mDesign("EnemyCenter", new Vector3(0f, -320f, 1300f), mDesign.PositionType.RELATIVE);
			public static mDesign EnemyCenterLandscape = new mDesign("EnemyCenter", new Vector3(0f, -230f, 1650f), mDesign.PositionType.RELATIVE);
		}

		/// <summary>
		/// タッチ領域の設定
		/// </summary>
		public static class TouchControl
		{
			/// <summary>
			/// Four-argument form with a second Vector3 of (800, 1280, 1). The landscape class
			/// below passes the same values.
			/// </summary>
			public static mDesign Design = new mDesign("TouchControl", new Vector3(0f, 0f, 0f), new Vector3(800f, 1280f, 1f), mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Three entries read by index together with AreaPosition below: index 0 is the left
			/// area, 1 the centre, 2 the right. The widths 255, 300 and 255 add up to 810. Both
			/// arrays must keep length 3.
			/// </summary>
			public static Vector3[] AreaSize = new Vector3[]{
				new Vector3(255f, 1280f, 1f),
				new Vector3(300f, 1280f, 1f),
				new Vector3(255f, 1280f, 1f)
			};
			/// <summary>
			/// Centre x values paired index by index with AreaSize. The middle sits 4 right of 0,
			/// and the outer ones at -275 and 280 are not quite symmetric.
			/// </summary>
			public static Vector3[] AreaPosition = new Vector3[]{
				new Vector3(-275f, 0f, 1f),
				new Vector3(4f, 0f, 1f),
				new Vector3(280f, 0f, 1f)
			};
			/// <summary>
			/// Two split points at x -128 and 128, one fewer than the number of areas. The
			/// landscape class uses the same two values.
			/// </summary>
			public static Vector3[] AreaSplit = new Vector3[]{
				new Vector3(-128f, 0f, 0f),
				new Vector3(128f, 0f, 0f)
			};
			/// <summary>
			/// The zero vector in portrait, against (10, 10, 0) in landscape.
			/// </summary>
			public static Vector3 SwipeMinMove = new Vector3(0f, 0f, 0f);
			/// <summary>
			/// 0.5 in both touch classes.
			/// </summary>
			public static float WaitTime = 0.5f;
		}

		/// <summary>
		/// タッチ領域の設定-ランドスケープ
		/// </summary>
		public static class TouchControlLandscape
		{
			/// <summary>
			/// Same descriptor arguments as the portrait Design. Only the area arrays and
			/// SwipeMinMove differ between the two classes.
			/// </summary>
			public static mDesign Design = new mDesign("TouchControl", new Vector3(0f, 0f, 0f), new Vector3(800f, 1280f, 1f), mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Landscape widths 450, 380 and 450 add up to 1280, with the centre narrower than the
			/// sides. In portrait the centre is wider.
			/// </summary>
			public static Vector3[] AreaSize = new Vector3[]{
				new Vector3(450f, 800f, 1f),
				new Vector3(380f, 800f, 1f),
				new Vector3(450f, 800f, 1f)
			};
			/// <summary>
			/// Centres at -415, 0 and 415, exactly symmetric, unlike the portrait offsets.
			/// </summary>
			public static Vector3[] AreaPosition = new Vector3[]{
				new Vector3(-415f, 0f, 1f),
				new Vector3(0f, 0f, 1f),
				new Vector3(415f, 0f, 1f)
			};
			public static Vector3[] AreaSplit = new Vector3[]{
				new Vector3(-128f, 0f, 0f),
				new Vector3(128f, 0f, 0f)
			};
			/// <summary>
			/// Non-zero in x and y, while portrait's SwipeMinMove is zero.
			/// </summary>
			public static Vector3 SwipeMinMove = new Vector3(10f, 10f, 0f);
			public static float WaitTime = 0.5f;
		}

		/// <summary>
		/// モーション設定
		/// </summary>
		public static class Motion
		{
			/// <summary>
			/// Motion container at the origin. Its nested classes hold timing and transform values
			/// for each motion.
			/// </summary>
			public static mDesign Design = new mDesign("MotionEffect", new Vector3(0f, 0f, 0f), mDesign.PositionType.RELATIVE);

			/// <summary>
			/// ProccessUpdateの時間調整間隔
			/// </summary>
			public static int TestTime = 500;

			/// <summary>
			/// モーション1の設定
			/// </summary>
			public static class Attack01
			{
				/// <summary>
				/// StopMotion is false for Attack01, Attack02 and Attack03, and true for Damage,
				/// PreDie and Die below.
				/// </summary>
				public static bool StopMotion = false;
				/// <summary>
				/// ムーブモーション
				/// </summary>
				public static int AttackTime = 1000;
				/// <summary>
				/// A 100-unit rise in y. Attack03 repeats it together with Attack02's spin.
				/// </summary>
				public static Vector3 AttackMove = new Vector3(0f, 100f, 0f);
			}

			/// <summary>
			/// モーション2の設定
			/// </summary>
			public static class Attack02
			{
				public static bool StopMotion = false;
				/// <summary>
				/// 回転モーション
				/// </summary>
				public static int AttackTime = 1000;
				/// <summary>
				/// A 15° turn about y. Attack03.AttackSpin holds the same value.
				/// </summary>
				public static Vector3 AttackSpin = new Vector3(0f, 15f, 0f);
			}

			/// <summary>
			/// モーション3の設定
			/// </summary>
			public static class Attack03
			{
				/// <summary>
				/// Attack03 carries both AttackMove and AttackSpin, copying Attack01's move and
				/// Attack02's spin values. All three attacks share AttackTime 1000.
				/// </summary>
				public static bool StopMotion = false;
				/// <summary>
				/// ダメージモーション
				/// </summary>
				public static int AttackTime = 1000;
				public static Vector3 AttackMove = new Vector3(0f, 100f, 0f);
				public static Vector3 AttackSpin = new Vector3(0f, 15f, 0f);
			}

			/// <summary>
			/// ダメージ時の設定
			/// </summary>
			public static class Damage
			{
				/// <summary>
				/// Damage, PreDie and Die each set StopMotion to true, unlike the attack motions.
				/// </summary>
				public static bool StopMotion = true;
				/// <summary>
				/// ダメージモーション
				/// </summary>
				public static int AnimationTime = 500;
				/// <summary>
				/// AnimationWait (1000) is twice AnimationTime (500).
				/// </summary>
				public static int AnimationWait = 1000;
				/// <summary>
				/// 90° about x, the same value as Die.EndAngle. AnimationSpinDie adds 180° about z
				/// and uses 60° about x.
				/// </summary>
				public static Vector3 AnimationSpin = new Vector3(90f, 0, 0);
				public static Vector3 AnimationSpinDie = new Vector3(60f, 0, 180f);
				/// <summary>
				/// (0, -100, 140) matches Die.EndPosition.
				/// </summary>
				public static Vector3 AnimationPosition = new Vector3(0f, -100f, 140f);
			}

			/// <summary>
			/// ダメージで発動するが、死んでない時の設定
			/// </summary>
			public static class PreDie
			{
				/// <summary>
				/// PreDie pairs a 500 time with a rise of 100 in y, the same as Attack01's move.
				/// </summary>
				public static bool StopMotion = true;
				/// <summary>
				/// ムーブモーション
				/// </summary>
				public static int AnimationTime = 500;
				public static Vector3 AttackMove = new Vector3(0f, 100f, 0f);
				/// <summary>
				/// DefaultRotate is the zero rotation and AttackRotate is 180° about z; the two
				/// differ only in z.
				/// </summary>
				public static Vector3 DefaultRotate = new Vector3(0f, 0f, 0f);
				public static Vector3 AttackRotate = new Vector3(0f, 0f, 180f);
			}

			/// <summary>
			/// ダメージ時の設定
			/// </summary>
			public static class Die
			{
				/// <summary>
				/// Die has the longest AnimationTime of the damage-side classes (1000, against
				/// 500).
				/// </summary>
				public static bool StopMotion = true;
				/// <summary>
				/// ダメージモーション
				/// </summary>
				public static int AnimationTime = 1000;
				/// <summary>
				/// A half turn backwards about x (-180°). EndAngle below is 90°.
				/// </summary>
				public static Vector3 AnimationSpin = new Vector3(-180f, 0, 0);
				/// <summary>
				/// The start offset (0, 0, 150) and the EndPosition (0, -100, 140) differ by 100 in
				/// y and 10 in z.
				/// </summary>
				public static Vector3 AnimationPosition = new Vector3(0f, 0, 150f);
				public static Vector3 AnimationMove = new Vector3(0f, 100, 0);
				/// <summary>
				/// EndAngle (90, 0, 0) matches Damage.AnimationSpin. DieAngleAdjust has only an x
				/// part of 1.
				/// </summary>
				public static Vector3 EndAngle = new Vector3(90f, 0, 0);
				public static Vector3 DieAngleAdjust = new Vector3(1f, 0, 0);
				public static Vector3 EndPosition = new Vector3(0f, -100f, 140f);
			}
		}

		/// <summary>
		/// スコアオブジェクトの設定
		/// </summary>
		public static class ScoreEffect
		{
			/// <summary>
			/// ScoreEffect container at the origin. Its nested classes describe combo, miss,
			/// charge, hit, flick and hold effects.
			/// </summary>
			public static mDesign Design = new mDesign("ScoreEffect", new Vector3(0f, 0f, 0f), mDesign.PositionType.RELATIVE);

			/// <summary>
			/// スコアアニメーション
			/// </summary>
			public static class ComboAnimation
			{
				/// <summary>
				/// The combo group is raised to y 160 relative to its parent.
				/// </summary>
				public static mDesign Design = new mDesign("ComboAnimationEffect", new Vector3(0f, 160f, 0f), mDesign.PositionType.RELATIVE);

				/// <summary>
				/// This descriptor passes no PositionType argument, unlike most below. A 96-size
				/// font with a 4×4 outline in ColorSet.Mono.a.
				/// </summary>
				public static mDesign Label = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(0f, 25f, -62f),
					new Vector3(350f, 96f, 0f),
					new mFont(96, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(4f, 4f)),
					mLayout.color(),
					UIWidget.Pivot.Center
					);

				/// <summary>
				/// Identical to Label except for z, -63 against -62.
				/// </summary>
				public static mDesign LabelFantastic = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(0f, 25f, -63f),
					new Vector3(350f, 96f, 0f),
					new mFont(96, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(4f, 4f)),
					mLayout.color(),
					UIWidget.Pivot.Center
					);

				/// <summary>
				/// Fixed text "COMBO" tinted with ColorSet.Yellow.e.End, at z -61. SubjectFantastic
				/// differs only in z, -63.
				/// </summary>
				public static mDesign Subject = new mDesign(
					"COMBO",
					"NumFont",
					new Vector3(0f, -22f, -61f),
					new Vector3(180f, 36f, 0f),
					new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Yellow.e.End,
					UIWidget.Pivot.Center
					);

				public static mDesign SubjectFantastic = new mDesign(
					"COMBO",
					"NumFont",
					new Vector3(0f, -22f, -63f),
					new Vector3(180f, 36f, 0f),
					new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Yellow.e.End,
					UIWidget.Pivot.Center
					);
				/// <summary>
				/// Written as UnityEngine.Vector3, the same type the imported Vector3 name refers
				/// to, so it mixes freely with the other vectors.
				/// </summary>
				public static UnityEngine.Vector3 MovePosition = new UnityEngine.Vector3(0f,5f,-63f);
				public static UnityEngine.Vector3 ComboPosition = new UnityEngine.Vector3(0f,-60f,-61f);
				/// <summary>
				/// 0.4 in x and y with z left at 1.
				/// </summary>
				public static UnityEngine.Vector3 ComboScale = new UnityEngine.Vector3(0.4f,0.4f,1f);
				/// <summary>
				/// The enemy combo sits at (80, 415). Free play uses (0, 165), 5 above this group's
				/// Design y of 160.
				/// </summary>
				public static Vector3 EnemyPosition = new Vector3(80f, 415f, 0f);
				public static Vector3 FreePosition = new Vector3(0f, 165f, 0f);
				/// <summary>
				/// A float, unlike most AnimationTime and AnimationWait fields in this file, which
				/// are ints.
				/// </summary>
				public static float AnimationWait = 0.64f;
				/// <summary>
				/// Small and big scales differ by 0.1 for both sides: 0.9 to 1 for the player, 0.5
				/// to 0.6 for the enemy.
				/// </summary>
				public static Vector3 SmallScale = new Vector3(0.9f, 0.9f, 1f);
				public static Vector3 BigScale = new Vector3(1f, 1f, 1f);
				public static Vector3 SmallScaleEnemy = new Vector3(0.5f, 0.5f, 1f);
				public static Vector3 BigScaleEnemy = new Vector3(0.6f, 0.6f, 1f);
				/// <summary>
				/// LandscapePosition and FreeLandscapePosition hold the same (-450, 120, 0), but as
				/// separate fields.
				/// </summary>
				public static Vector3 LandscapePosition = new Vector3(-450f, 120f, 0f);
				public static Vector3 EnemyLandscapePosition = new Vector3(90f, 280f, 0f);
				public static Vector3 FreeLandscapePosition = new Vector3(-450f, 120f, 0f);
				/// <summary>
				/// EnemyColor reads ColorSet.Red.g.End. The two effect colours pass Red.c and
				/// Yellow.c through mLayout.color.
				/// </summary>
				public static Color EnemyColor = ColorSet.Red.g.End;
				public static Color EffectColor = mLayout.color(ColorSet.Red.c);
				public static Color EffectFreeColor = mLayout.color(ColorSet.Yellow.c);

				/// <summary>
				/// 記念コンボ
				/// </summary>
				public static class Memorial
				{
					/// <summary>
					/// Memorial combo count of 50.
					/// </summary>
					public static int MemorialCount = 50;
				}
			}

			/// <summary>
			/// ミス時のアニメーション
			/// </summary>
			public static class MissAnimation
			{
				/// <summary>
				/// Miss sprite from GameMoveAtlas with Pivot.Bottom, so under NGUI it grows upward
				/// from its position. Its second argument is a Vector2 (88, 88).
				/// </summary>
				public static mDesign Design = new mDesign(
					"Miss",
					"GameMoveAtlas",
					new Vector3(0f, 0f, 1f),
					new Vector2(88f, 88f),
					mLayout.color(),
					UIWidget.Pivot.Bottom,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// The combo label uses Pivot.Top at y -0.1 and the text label uses Pivot.Bottom at
				/// y 0.2, so one extends down and the other up from nearly the same point.
				/// </summary>
				public static mDesign Combo = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(0f, -0.1f, -62f),
					new Vector3(320f, 64f, 0f),
					new mFont(64, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2f, 2f)),
					ColorSet.Red.b,
					UIWidget.Pivot.Top
				);
				public static mDesign Label = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(0f, 0.2f, -60f),
					new Vector3(400f, 64f, 0f),
					new mFont(42, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Red.b,
					UIWidget.Pivot.Bottom
				);

				/// <summary>
				/// 60 in x and y. ConditionMissAnimation uses twice that, 120.
				/// </summary>
				public static Vector3 EnemyScale = new Vector3(60f, 60f, 1f);
				/// <summary>
				/// AnimationTime 120 is an int, AnimationWait 0.5 a float.
				/// </summary>
				public static int AnimationTime = 120;
				public static float AnimationWait = 0.5f;
				public static Vector3 AnimationMove = new Vector3(0f, 10f, 0f);
				/// <summary>
				/// Nine entries. Indexes 0–2 are the lane positions x -287, 0 and 291 at y -275.
				/// Indexes 3–8 are all (0, -80, -50). PositionLandscape also has nine entries, so
				/// the same index can be used for both.
				/// </summary>
				public static Vector3[] Position = new Vector3[]{
					new Vector3(-287f, -275f, 0f),
					new Vector3(0f, -275f, 0f),
					new Vector3(291f, -275f, 0f),
					new Vector3(0f, -80f, -50f),
					new Vector3(0f, -80f, -50f),
					new Vector3(0f, -80f, -50f),
					new Vector3(0f, -80f, -50f),
					new Vector3(0f, -80f, -50f),
					new Vector3(0f, -80f, -50f)
				};
				/// <summary>
				/// Team move of 30 in y and a team scale of 65, slightly above EnemyScale's 60.
				/// </summary>
				public static Vector3 PositionTeamMove = new Vector3(0f, 30f, 0f);
				public static Vector3 PositionTeamScale = new Vector3(65f, 65f, 1f);
				/// <summary>
				/// (110, 415, 0), equal to PositionEnemyLandscape below, so enemy misses sit at the
				/// same point in both orientations.
				/// </summary>
				public static Vector3 PositionEnemy = new Vector3(110f, 415f, 0f);
				/// <summary>
				/// Nine entries. Indexes 0–2 are lanes at x -330, 0 and 330, indexes 3–5 sit at x
				/// 320 and indexes 6–8 at x -320, all at y -60 except the lanes at y -80.
				/// </summary>
				public static Vector3[] PositionLandscape = new Vector3[]{
					new Vector3(-330f, -80f, -50f),
					new Vector3(0f, -80f, -50f),
					new Vector3(330f, -80f, -50f),

					new Vector3(320f, -60f, -50f),
					new Vector3(320f, -60f, -50f),
					new Vector3(320f, -60f, -50f),
					new Vector3(-320f, -60f, -50f),
					new Vector3(-320f, -60f, -50f),
					new Vector3(-320f, -60f, -50f)
				};
				public static Vector3 PositionEnemyLandscape = new Vector3(110f, 415f, 0f);
				/// <summary>
				/// Six, while ConditionMissAnimation.Count is 3.
				/// </summary>
				public static int Count = 6;
			}

			/// <summary>
			/// 条件ミス時のアニメーション
			/// </summary>
			public static class ConditionMissAnimation
			{
				/// <summary>
				/// Same sprite, atlas and pivot as MissAnimation.Design, with a second argument of
				/// 180 against 88.
				/// </summary>
				public static mDesign Design = new mDesign(
					"Miss",
					"GameMoveAtlas",
					new Vector3(0f, 0f, 1f),
					new Vector2(180f, 180f),
					mLayout.color(),
					UIWidget.Pivot.Bottom,
					mDesign.PositionType.RELATIVE
				);

				/// <summary>
				/// Twice MissAnimation.EnemyScale. AnimationMove below is half as large (5 against
				/// 10).
				/// </summary>
				public static Vector3 EnemyScale = new Vector3(120f, 120f, 1f);
				public static int AnimationTime = 120;
				public static Vector3 AnimationMove = new Vector3(0f, 5f, 0f);
				/// <summary>
				/// The portrait and landscape positions are equal pairs: (0, -500) for the player
				/// and (0, 220) for the enemy.
				/// </summary>
				public static Vector3 PositionMe = new Vector3(0f, -500, 0);
				public static Vector3 PositionEnemy = new Vector3(0f, 220f, 0f);
				public static Vector3 PositionMeLandscape = new Vector3(0f, -500, 0);
				public static Vector3 PositionEnemyLandscape = new Vector3(0f, 220f, 0f);
				public static int Count = 3;
			}

			/// <summary>
			/// チャージオブジェクトのアニメーション
			/// </summary>
			public static class ChargeAnimation
			{
				/// <summary>
				/// Sphere sprite from GameMoveAtlas, passed 0.5 through mLayout.color, with a
				/// second argument of (96, 96).
				/// </summary>
				public static mDesign Design = new mDesign(
					"Sphere",
					"GameMoveAtlas",
					new Vector3(0f, 0f, 5f),
					new Vector2(96f, 96f),
					mLayout.color(0.5f),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);

				/// <summary>
				/// The same three lane points as HitAnimation.Position (x -287, 0, 291 at y -415).
				/// </summary>
				public static Vector3[] Position = new Vector3[]{
					new Vector3(-287f, -415f, 0f),
					new Vector3(0f, -415f, 0f),
					new Vector3(291f, -415f, 0f)
				};

				/// <summary>
				/// Five targets at y -580, evenly spaced by 152 in x: -342, -190, -38, 114, 266.
				/// Five is also the value of Count below.
				/// </summary>
				public static Vector3[] Target = new Vector3[]{
					new Vector3(-342f, -580f, 5f),
					new Vector3(-190f, -580f, 5f),
					new Vector3(-38f, -580f, 5f),
					new Vector3(114f, -580f, 5f),
					new Vector3(266f, -580f, 5f)
				};

				/// <summary>
				/// Landscape lanes at x -355, 0 and 355, y -250, with z 5 where the portrait lanes
				/// use 0.
				/// </summary>
				public static Vector3[] PositionLandscape = new Vector3[]{
					new Vector3(-355f, -250f, 5f),
					new Vector3(0f, -250f, 5f),
					new Vector3(355f, -250f, 5f)
				};

				/// <summary>
				/// Five landscape targets at y -325, but not evenly spaced: the gaps are 160, 150,
				/// 150 and 160.
				/// </summary>
				public static Vector3[] TargetLandscape = new Vector3[]{
					new Vector3(-310f, -325f, 5f),
					new Vector3(-150f, -325f, 5f),
					new Vector3(0f, -325f, 5f),
					new Vector3(150f, -325f, 5f),
					new Vector3(310f, -325f, 5f)
				};

				/// <summary>
				/// The enemy target (0, 300) comes with an area vector of (100, 100, 0) below.
				/// </summary>
				public static Vector3 TargetEnemy = new Vector3(0f, 300f, 5f);

				public static Vector3 TargetEnemyArea = new Vector3(100f, 100f, 0f);
				/// <summary>
				/// AnimationTimeRange (240) is one third of AnimationTime (720).
				/// </summary>
				public static int AnimationTime = 720;
				public static int AnimationTimeRange = 240;
				public static int Count = 5;
				/// <summary>
				/// OneShotCount 1 against Count 5.
				/// </summary>
				public static int OneShotCount = 1;


				/// <summary>
				/// Four ease types for x and, below, four for y. Read with one shared index they
				/// stay paired: index 1 gives BACK_OUT with QUINT_IN. Adding to only one array
				/// leaves an index valid in that array alone.
				/// </summary>
				public static mTransform.EASETYPE[] xEase = new mTransform.EASETYPE[] {
					mTransform.EASETYPE.QUART_OUT,
					mTransform.EASETYPE.BACK_OUT,
					mTransform.EASETYPE.SINE_IN,
					mTransform.EASETYPE.SINE_OUT
				};
				public static mTransform.EASETYPE[] yEase = new mTransform.EASETYPE[] {
					mTransform.EASETYPE.BACK_IN,
					mTransform.EASETYPE.QUINT_IN,
					mTransform.EASETYPE.SINE_IN,
					mTransform.EASETYPE.QUAD_IN
				};
			}

			/// <summary>
			/// クリック時のアニメーション
			/// </summary>
			public static class HitAnimation
			{
				/// <summary>
				/// HitAnimation and FlickAnimation build their Anime from the same arguments
				/// ("ClickCircle", z 3, RELATIVE), each as its own value.
				/// </summary>
				public static mDesign Anime = new mDesign("ClickCircle", new Vector3(0f, 0f, 3f), mDesign.PositionType.RELATIVE);
				/// <summary>
				/// The OVR scale of 200 is ten times the normal 20 in x and y, and both keep z at
				/// 1.
				/// </summary>
				public static Vector3 Scale = new Vector3(20f, 20f, 1f);
				public static Vector3 OVRScale = new Vector3(200f, 200f, 1f);
				public static string Path = "Game/";
				/// <summary>
				/// Under Path "Game/", the names are ClickMove here, FlickEffect in FlickAnimation
				/// and HoldMove in HoldAnimation.
				/// </summary>
				public static string Name = "ClickMove";
				/// <summary>
				/// Three, matching the three lane entries in Position.
				/// </summary>
				public static int Count = 3;
				public static int AnimationTime = 200;
				/// <summary>
				/// The same lanes as ChargeAnimation.Position. PositionLandscape below matches
				/// ChargeAnimation.PositionLandscape in x and y but has z 0.
				/// </summary>
				public static Vector3[] Position = new Vector3[]{
					new Vector3(-287f, -415f, 0f),
					new Vector3(0f, -415f, 0f),
					new Vector3(291f, -415f, 0f)
				};
				public static Vector3[] PositionLandscape = new Vector3[]{
					new Vector3(-355f, -250f, 0f),
					new Vector3(0f, -250f, 0f),
					new Vector3(355f, -250f, 0f)
				};
			}

			/// <summary>
			/// フリック時のアニメーション
			/// </summary>
			public static class FlickAnimation
			{
				/// <summary>
				/// Same descriptor arguments as HitAnimation.Anime. Only Name and AnimationTime
				/// differ (500 against 200).
				/// </summary>
				public static mDesign Anime = new mDesign("ClickCircle", new Vector3(0f, 0f, 3f), mDesign.PositionType.RELATIVE);
				public static string Path = "Game/";
				public static string Name = "FlickEffect";
				public static int Count = 3;
				public static int AnimationTime = 500;
				/// <summary>
				/// Three lane starting points, one per entry in each PositionTarget array.
				/// </summary>
				public static Vector3[] Position = new Vector3[]{
					new Vector3(-287f, -415f, 0f),
					new Vector3(0f, -415f, 0f),
					new Vector3(291f, -415f, 0f)
				};

				/// <summary>
				/// Keyed by MusicScoreData.Direction with five entries, each holding three targets
				/// in lane order. Left is at x -1125, -880, -635 and Right mirrors it at 635, 880,
				/// 1125, both at y -380. UpLeft and UpRight use the same x values at y 500. Up
				/// spreads -245, 0, 245 at y 800. A Direction with no entry makes the indexer throw
				/// KeyNotFoundException; TryGetValue avoids that.
				/// </summary>
				public static Dictionary<MusicScoreData.Direction, Vector3[]> PositionTarget = new Dictionary<MusicScoreData.Direction, Vector3[]>()
				{
					{
						MusicScoreData.Direction.Left,
						new Vector3[]{
							new Vector3(-1125f, -380f, 0f),
							new Vector3(-880f, -380f, 0f),
							new Vector3(-635f, -380f, 0f)
						}
					},
					{
						MusicScoreData.Direction.Right,
						new Vector3[]{
							new Vector3(635f, -380f, 0f),
							new Vector3(880f, -380f, 0f),
							new Vector3(1125f, -380f, 0f)
						}
					},
					{
						MusicScoreData.Direction.UpLeft,
						new Vector3[]{
							new Vector3(-1125f, 500f, 0f),
							new Vector3(-880f, 500f, 0f),
							new Vector3(-635f, 500f, 0f)
						}
					},
					{
						MusicScoreData.Direction.UpRight,
						new Vector3[]{
							new Vector3(635f, 500f, 0f),
							new Vector3(880f, 500f, 0f),
							new Vector3(1125f, 500f, 0f)
						}
					},
					{
						MusicScoreData.Direction.Up,
						new Vector3[]{
							new Vector3(-245f, 800f, 0f),
							new Vector3(0f, 800f, 0f),
							new Vector3(245f, 800f, 0f)
						}
					}
				};


				/// <summary>
				/// Landscape lanes at x -355, 0 and 355, the same as
				/// HitAnimation.PositionLandscape.
				/// </summary>
				public static Vector3[] PositionLandscape = new Vector3[]{
					new Vector3(-355f, -250f, 0f),
					new Vector3(0f, -250f, 0f),
					new Vector3(355f, -250f, 0f)
				};
			}

			/// <summary>
			/// ホールド時のアニメーション
			/// </summary>
			public static class HoldAnimation
			{
				/// <summary>
				/// "HoldCircle" rather than the "ClickCircle" the tap and flick effects use.
				/// </summary>
				public static mDesign Anime = new mDesign("HoldCircle", new Vector3(0f, 0f, 3f), mDesign.PositionType.RELATIVE);
				public static string Path = "Game/";
				public static string Name = "HoldMove";
				public static int Count = 3;
				/// <summary>
				/// A 5° z rotation and a Duration of 500.
				/// </summary>
				public static Vector3 Angle = new Vector3(0f, 0f, 5f);
				public static int Duration = 500;
				public static Vector3[] Position = new Vector3[]{
					new Vector3(-287f, -415f, 0f),
					new Vector3(0f, -415f, 0f),
					new Vector3(291f, -415f, 0f)
				};
				public static Vector3[] PositionLandscape = new Vector3[]{
					new Vector3(-355f, -250f, 0f),
					new Vector3(0f, -250f, 0f),
					new Vector3(355f, -250f, 0f)
				};
			}
		}

		/// <summary>
		/// スキルオブジェクトの設定
		/// </summary>
		public static class SkillEffect
		{
			/// <summary>
			/// The skill-effect container is pushed to z -21, while the other effect containers
			/// stay at 0.
			/// </summary>
			public static mDesign Design = new mDesign("SkillEffect", new Vector3(0f, 0f, -21f), mDesign.PositionType.RELATIVE);

			/// <summary>
			/// スキルアニメーション
			/// </summary>
			public static class SkillAnimation
			{
				public static mDesign Design = new mDesign("SkillAnimationEffect", new Vector3(0f, 0f, 0f), mDesign.PositionType.RELATIVE);
				/// <summary>
				/// Base scale 1.5. In OVR the player side uses 1.15 and the enemy side 4.
				/// </summary>
				public static float Scale = 1.5f;
				public static float ScaleVR = 1.15f;
				public static float ScaleVREnemy = 4f;
				/// <summary>
				/// Keyed by FixedSetting.Skill.AnimationPosition. Ground and Sky differ only by 100
				/// in y at z 1050, while UptoTheSky moves far back to (0, 1170, 8000). Any
				/// AnimationPosition without an entry throws KeyNotFoundException on indexer
				/// access.
				/// </summary>
				public static Dictionary<FixedSetting.Skill.AnimationPosition, Vector3> PositionEnemy = new Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>() {
					{ FixedSetting.Skill.AnimationPosition.Ground, new Vector3(0f, -405f, 1050f) },
					{ FixedSetting.Skill.AnimationPosition.Sky, new Vector3(0f, -305f, 1050f) },
					{ FixedSetting.Skill.AnimationPosition.UptoTheSky, new Vector3(0f, 1170f, 8000f) }
				};
				/// <summary>
				/// Player-side Ground and Sky are only 40 apart in y (-790 and -750) at z 580.
				/// UptoTheSky keeps y -750 and moves to z 5000.
				/// </summary>
				public static Dictionary<FixedSetting.Skill.AnimationPosition, Vector3> PositionMe = new Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>() {
					{ FixedSetting.Skill.AnimationPosition.Ground, new Vector3(0f, -790f, 580f) },
					{ FixedSetting.Skill.AnimationPosition.Sky, new Vector3(0f, -750f, 580f) },
					{ FixedSetting.Skill.AnimationPosition.UptoTheSky, new Vector3(0f, -750f, 5000f) }
				};
				/// <summary>
				/// Enemy move points mirror each other at x ±260. The player ones below mirror at
				/// ±315, closer to the viewer in y and deeper in z.
				/// </summary>
				public static Vector3[] MovePositionEnemy = new Vector3[]{
					new Vector3(260f, -445f, 900f),
					new Vector3(-260f, -445f, 900f)
				};
				public static Vector3[] MovePositionMe = new Vector3[]{
					new Vector3(315f, -500f, 1000f),
					new Vector3(-315f, -500f, 1000f)
				};

				/// <summary>
				/// In landscape the enemy Ground and Sky are 60 apart in y (-375 and -315) at z
				/// 550. UptoTheSky is (0, 460, 4500).
				/// </summary>
				public static Dictionary<FixedSetting.Skill.AnimationPosition, Vector3> PositionEnemyLandscape = new Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>() {
					{ FixedSetting.Skill.AnimationPosition.Ground, new Vector3(0f, -375f, 550f) },
					{ FixedSetting.Skill.AnimationPosition.Sky, new Vector3(0f, -315f, 550f) },
					{ FixedSetting.Skill.AnimationPosition.UptoTheSky, new Vector3(0f, 460f, 4500f) }
				};
				/// <summary>
				/// Player landscape Ground and Sky are just 10 apart (-500 and -490) at z 300.
				/// UptoTheSky sits at z 3000.
				/// </summary>
				public static Dictionary<FixedSetting.Skill.AnimationPosition, Vector3> PositionMeLandscape = new Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>() {
					{ FixedSetting.Skill.AnimationPosition.Ground, new Vector3(0f, -500f, 300f) },
					{ FixedSetting.Skill.AnimationPosition.Sky, new Vector3(0f, -490f, 300f) },
					{ FixedSetting.Skill.AnimationPosition.UptoTheSky, new Vector3(0f, -450f, 3000f) }
				};

				/// <summary>
				/// Landscape move points mirror at x ±305 for the enemy and ±355 for the player.
				/// </summary>
				public static Vector3[] MovePositionEnemyLandscape = new Vector3[]{
					new Vector3(305f, -355f, 450f),
					new Vector3(-305f, -355f, 450f)
				};
				public static Vector3[] MovePositionMeLandscape = new Vector3[]{
					new Vector3(355f, -385f, 500f),
					new Vector3(-355f, -385f, 500f)
				};
				/// <summary>
				/// 500, the same as Motion.TestTime.
				/// </summary>
				public static int TestTime = 500;
			}

			/// <summary>
			/// クリック時演出
			/// </summary>
			public static class ClickAnimation
			{
				/// <summary>
				/// Sprite "SkillEffect" from GameMoveAtlas, with a second argument of (400, 400).
				/// </summary>
				public static mDesign Anime = new mDesign(
					"SkillEffect",
					"GameMoveAtlas",
					new Vector3(0f, 0f, 2f),
					new Vector2(400f, 400f),
					mLayout.color(1f),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// 320 per run, with Count 4 and a 12° z angle below.
				/// </summary>
				public static int AnimationTime = 320;
				public static string Path = "Game/";
				public static string Name = "SkillMove";
				public static int Count = 4;
				public static Vector3 Angle = new Vector3(0f, 0f, 12f);
				/// <summary>
				/// Built from a Vector2 and stored in a Vector3, so the implicit conversion sets z
				/// to 0. HitAnimation.OVRScale has z 1.
				/// </summary>
				public static Vector3 OVRScale = new Vector2(200f, 200f);
				/// <summary>
				/// The player positions are in lane order: left, centre, right.
				/// </summary>
				public static Vector3[] Position = new Vector3[]{
					new Vector3(-287f, -415f, 0f),
					new Vector3(0f, -415f, 0f),
					new Vector3(291f, -415f, 0f)
				};
				/// <summary>
				/// The enemy positions are ordered centre, right, left (x 0, 260, -260), so index 0
				/// means the centre here but the left lane in Position. Code indexing both with one
				/// number gets different lanes.
				/// </summary>
				public static Vector3[] PositionEnemy = new Vector3[]{
					new Vector3(0f, 365f, 0f),
					new Vector3(260f, 365f, 0f),
					new Vector3(-260f, 365f, 0f)
				};
				/// <summary>
				/// Landscape player lanes at ±355 and y -250. The enemy landscape list below keeps
				/// the centre, right, left order with ±335 at y 100.
				/// </summary>
				public static Vector3[] PositionLandscape = new Vector3[]{
					new Vector3(-355f, -250f, 0f),
					new Vector3(0f, -250f, 0f),
					new Vector3(355f, -250f, 0f)
				};
				public static Vector3[] PositionEnemyLandscape = new Vector3[]{
					new Vector3(0f, 100f, 0f),
					new Vector3(335f, 100f, 0f),
					new Vector3(-335f, 100f, 0f)
				};
			}

			/// <summary>
			/// スキルアニメーション表示
			/// </summary>
			public static class DamageAnimation
			{
				/// <summary>
				/// The font size 56 in the mFont equals FontSize below. Pivot.Bottom makes NGUI
				/// grow the text upward from its position.
				/// </summary>
				public static mDesign Anime = new mDesign(
					"replace",
					"NumFont",
					new Vector3(0f, 0f, -62f),
					new Vector3(600f, 100f, 1f),
					new mFont(56, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(4f, 4f)),
					mLayout.color(1f),
					UIWidget.Pivot.Bottom,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Same prefixes as StatusEffect.DamageAnimation, held as separate literals.
				/// </summary>
				public static string DamageFont = "-";
				public static string CureFont = "+";
				/// <summary>
				/// Critical sizes are 12 larger for the player (56 to 68) and 15 larger for the
				/// enemy (80 to 95).
				/// </summary>
				public static int FontSize = 56;
				public static int FontSizeCrytical = 68;
				public static int EnemyFontSize = 80;
				public static int EnemyFontSizeCrytical = 95;
				/// <summary>
				/// Count 5. Healing runs 450, 200 longer than the 250 for damage.
				/// </summary>
				public static int Count = 5;
				public static int AnimationTime = 250;
				public static int CureAnimationTime = 450;
				public static Vector3 AnimationMove = new Vector3(1f, 0f, 1f);
				/// <summary>
				/// Player numbers at (0, 225) and enemy numbers far below at (0, -615).
				/// </summary>
				public static Vector3 Position = new Vector3(0f, 225f, 0f);
				public static Vector3 PositionEnemy = new Vector3(0f, -615f, 0f);
				/// <summary>
				/// In landscape the player number sits at x 300 and the enemy one at -300, the
				/// reverse of StatusEffect.DamageAnimation, where the player side is negative.
				/// </summary>
				public static Vector3 PositionLandscape = new Vector3(300f, 220f, 0f);
				public static Vector3 PositionEnemyLandscape = new Vector3(-300f, 220f, 0f);
				/// <summary>
				/// A 10-unit jump offset with JumpCount 3.
				/// </summary>
				public static Vector3 JumpOffeset = new Vector3(0f, 10f, 0f);
				public static int JumpCount = 3;
			}

			/// <summary>
			/// クリティカルアニメーション表示
			/// </summary>
			public static class CriticalAnimation
			{
				public static mDesign Design = new mDesign(
					"CriticalAnimationEffect",
					new Vector3(0f, 0f, 0f),
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Title, X and Label share a 600-wide second Vector3 and MainFont, with font sizes
				/// 48, 48 and 56.
				/// </summary>
				public static mDesign Title = new mDesign(
					"replace",
					"MainFont",
					new Vector3(0f, 0f, -80f),
					new Vector3(600f, 100f, 1f),
					new mFont(48, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(4f, 4f)),
					mLayout.color(1f),
					UIWidget.Pivot.Bottom,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Pivot.BottomRight at x -40, while Label below uses Pivot.BottomLeft at x -30.
				/// Under NGUI's pivot rule the X text ends at -40 and the number starts at -30,
				/// leaving a 10-unit gap between them.
				/// </summary>
				public static mDesign X = new mDesign(
					"replace",
					"MainFont",
					new Vector3(-40f, -40f, -81f),
					new Vector3(600f, 100f, 1f),
					new mFont(48, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(4f, 4f)),
					mLayout.color(1f),
					UIWidget.Pivot.BottomRight,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Label = new mDesign(
					"replace",
					"MainFont",
					new Vector3(-30f, -40f, -81f),
					new Vector3(600f, 100f, 1f),
					new mFont(56, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(4f, 4f)),
					mLayout.color(1f),
					UIWidget.Pivot.BottomLeft,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Count 5. AnimationTotalTime (800) exceeds AnimationTime plus AnimationWait (200
				/// + 350 = 550) by 250.
				/// </summary>
				public static int Count = 5;
				public static int AnimationTime = 200;
				public static int AnimationWait = 350;
				public static int AnimationTotalTime = 800;
				/// <summary>
				/// Every resting position has Start and End points at the same y, mirrored in x:
				/// ±800 in portrait and ±1280 in landscape. The landscape player rests at x -450,
				/// the enemy at x 0.
				/// </summary>
				public static Vector3 Position = new Vector3(0f, 60f, 0f);
				public static Vector3 PositionEnemy = new Vector3(0f, -625f, 0f);
				public static Vector3 PositionLandscape = new Vector3(-450f, 20f, 0f);
				public static Vector3 PositionEnemyLandscape = new Vector3(0f, -400f, 0f);
				public static Vector3 PositionStart = new Vector3(800f, 60f, 0f);
				public static Vector3 PositionEnemyStart = new Vector3(800f, -625f, 0f);
				public static Vector3 PositionLandscapeStart = new Vector3(1280f, 20f, 0f);
				public static Vector3 PositionEnemyLandscapeStart = new Vector3(1280f, -400f, 0f);
				public static Vector3 PositionEnd = new Vector3(-800f, 60f, 0f);
				public static Vector3 PositionEnemyEnd = new Vector3(-800f, -625f, 0f);
				public static Vector3 PositionLandscapeEnd = new Vector3(-1280f, 20f, 0f);
				public static Vector3 PositionEnemyLandscapeEnd = new Vector3(-1280f, -400f, 0f);
			}

			/// <summary>
			/// 残りアニメーション表示
			/// </summary>
			public static class TextAnimation
			{
				/// <summary>
				/// The player label gets a 1500-wide second Vector3 and size 64. The enemy version
				/// below is 600 wide with size 42.
				/// </summary>
				public static mDesign Anime = new mDesign(
					"replace",
					"MainFont",
					new Vector3(0f, 0f, -62f),
					new Vector3(1500f, 80f, 1f),
					new mFont(64, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(4f, 4f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign AnimeEnemy = new mDesign(
					"replace",
					"MainFont",
					new Vector3(0f, 0f, -62f),
					new Vector3(600f, 64f, 1f),
					new mFont(42, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3f, 3f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Count 3, AnimationTime 200 and AnimationWait 1000.
				/// </summary>
				public static int Count = 3;
				public static int AnimationTime = 200;
				public static int AnimationWait = 1000;
				/// <summary>
				/// AnimationMove (0, -610) is 20 below Position (0, -590). For the enemy, 250 is 10
				/// below PositionEnemy's 260.
				/// </summary>
				public static Vector3 AnimationMove = new Vector3(0f, -610f, 0f);
				public static Vector3 AnimationMoveEnemy = new Vector3(0f, 250f, 0f);
				public static Vector3 Position = new Vector3(0f, -590f, 0f);
				public static Vector3 PositionEnemy = new Vector3(0f, 260f, 0f);
				/// <summary>
				/// AnimationMoveLandscape equals the portrait AnimationMove (0, -610) even though
				/// PositionLandscape is (-280, 255). The enemy landscape move is 210 against a
				/// position y of 255.
				/// </summary>
				public static Vector3 AnimationMoveLandscape = new Vector3(0f, -610f, 0f);
				public static Vector3 AnimationMoveEnemyLandscape = new Vector3(0f, 210f, 0f);
				public static Vector3 PositionLandscape = new Vector3(-280f, 255f, 0f);
				public static Vector3 PositionEnemyLandscape = new Vector3(280f, 255f, 0f);
			}

			/// <summary>
			/// 使用可能スキルを表示
			/// </summary>
			public static class SpecialSkill
			{
				/// <summary>
				/// Size-108 NumFont with a 5×5 outline at y 160. The landscape copy below moves to
				/// y 305 and is otherwise identical.
				/// </summary>
				public static mDesign Anime = new mDesign(
					"replace",
					"NumFont",
					new Vector3(0f, 160f, -70f),
					new Vector3(1600f, 108f, 1f),
					new mFont(108, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(5f, 5f)),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);

				public static mDesign AnimeLandscape = new mDesign(
					"replace",
					"NumFont",
					new Vector3(0f, 305f, -70f),
					new Vector3(1600f, 108f, 1f),
					new mFont(108, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(5f, 5f)),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// AnimationMove is an int of 1000, half of AnimationTime (2000).
				/// </summary>
				public static int AnimationTime = 2000;
				public static int AnimationMove = 1000;
				/// <summary>
				/// The Harmony labels sit at y 100 in portrait and y 250 in landscape, both 1000
				/// wide with a size-48 font.
				/// </summary>
				public static mDesign Harmony = new mDesign(
					"replace",
					"MainFont",
					new Vector3(0f, 100f, -55f),
					new Vector3(1000f, 52f, 1f),
					new mFont(48, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(3f, 3f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign HarmonyLandscape = new mDesign(
					"replace",
					"MainFont",
					new Vector3(0f, 250f, -55f),
					new Vector3(1000f, 52f, 1f),
					new mFont(48, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(3f, 3f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);

				/// <summary>
				/// Speech-bubble settings for the special-skill display. Design and DesignLandscape
				/// use the two-argument mDesign form, which passes no PositionType.
				/// </summary>
				public static class Fukidashi
				{
					/// <summary>
					/// At (400, 90) in portrait, and at (400, 320) with z -19 in landscape.
					/// </summary>
					public static mDesign Design = new mDesign(
						"Fukidashi",
						new Vector3(400f, 90f, 0f)
						);
					public static mDesign DesignLandscape = new mDesign(
						"Fukidashi",
						new Vector3(400f, 320f, -19f)
						);
					/// <summary>
					/// EnemyFukidashi background from MainAtlas, (320, 80).
					/// </summary>
					public static mDesign Background = new mDesign(
						"EnemyFukidashi",
						"MainAtlas",
						new Vector3(0f, 0f, 0f),
						new Vector3(320f, 80f, 1f),
						mLayout.color(),
						UIWidget.Pivot.Center,
						mDesign.PositionType.RELATIVE
						);
					/// <summary>
					/// The text uses the one-argument mFont(36), without the outline settings most
					/// labels here carry, and is coloured ColorSet.Mono.a.
					/// </summary>
					public static mDesign Text = new mDesign(
						"replace",
						"MainFont",
						new Vector3(0f, 5f, -55f),
						new Vector3(500f, 52f, 1f),
						new mFont(36),
						ColorSet.Mono.a,
						UIWidget.Pivot.Center,
						mDesign.PositionType.RELATIVE
						);
				}
			}
		}

		/// <summary>
		/// 敵GUIの設定
		/// </summary>
		public static class EnemyGUI
		{
			/// <summary>
			/// At (400, 440), 42 below MyGUI.Design's (400, 482). Both use the two-argument mDesign
			/// form.
			/// </summary>
			public static mDesign Design = new mDesign(
				"EnemyGUIPanel",
				new Vector3(400f, 440f, 0f)
			);

			/// <summary>
			/// HP部分
			/// </summary>
			public static class HP
			{
				/// <summary>
				/// Taking the first Vector3 as position and the second as size, the centred
				/// background spans x -375 to 375. GageFG below, Left-pivoted at -352 and 700 wide,
				/// spans -352 to 348, inside the frame by 23 on the left and 27 on the right.
				/// </summary>
				public static mDesign GageBG = new mDesign(
					"GameLifeGage",
					"MainAtlas",
					new Vector3(0f, 0f, -9f),
					new Vector3(750f, 90f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// With NGUI's Pivot.Left the bar's left edge stays at -352 when its width changes,
				/// so a shorter bar shrinks toward the right end.
				/// </summary>
				public static mDesign GageFG = new mDesign(
					"EnemyBar",
					"MainAtlas",
					new Vector3(-352f, 1f, -10f),
					new Vector3(700f, 32f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// The enemy HP number uses Pivot.BottomRight at (370, -10) in ColorSet.Red.f.
				/// MyGUI.HP.Point uses TopRight at (370, 0) in Blue.g.
				/// </summary>
				public static mDesign Point = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(370f, -10f, -60f),
					new Vector3(500f, 46f, 0f),
					new mFont(46, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3f, 3f)),
					ColorSet.Red.f,
					UIWidget.Pivot.BottomRight,
					mDesign.PositionType.RELATIVE
				);

				/// <summary>
				/// A 1.15 enlargement in x and y with a 50 animation time. The landscape class
				/// repeats both values.
				/// </summary>
				public static Vector3 BigScale = new Vector3(1.15f, 1.15f, 1f);
				public static int AnimationTime = 50;
			}


		}

		/// <summary>
		/// 敵GUIの設定-ランドスケープ
		/// </summary>
		public static class EnemyGUILandscape
		{
			/// <summary>
			/// At (703, 315), while MyGUILandscape.Design is at (97, 315). Each is 303 from x 400,
			/// the x of Footer.Design, so the two panels are symmetric about it.
			/// </summary>
			public static mDesign Design = new mDesign(
				"EnemyGUIPanel",
				new Vector3(703f, 315f, 0f)
			);

			/// <summary>
			/// HP部分
			/// </summary>
			public static class HP
			{
				/// <summary>
				/// Background 645 wide, against 750 in portrait.
				/// </summary>
				public static mDesign GageBG = new mDesign(
					"GameLifeGage",
					"MainAtlas",
					new Vector3(0f, 0f, -9f),
					new Vector3(645f, 90f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Taking the Vector3s as position and size, the Left-pivoted bar spans x -302 to
				/// 298. MyGUILandscape.HP.GageFG covers the same span from a Right pivot, so the
				/// two bars shrink toward opposite ends.
				/// </summary>
				public static mDesign GageFG = new mDesign(
					"EnemyBar",
					"MainAtlas",
					new Vector3(-302f, 1f, -10f),
					new Vector3(600f, 32f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Pivot.TopRight at x 300, mirroring MyGUILandscape.HP.Point's TopLeft at x -300.
				/// </summary>
				public static mDesign Point = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(300f, 0f, -60f),
					new Vector3(500f, 56f, 0f),
					new mFont(46, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3f, 3f)),
					ColorSet.Red.f,
					UIWidget.Pivot.TopRight,
					mDesign.PositionType.RELATIVE
				);

				public static Vector3 BigScale = new Vector3(1.15f, 1.15f, 1f);
				public static int AnimationTime = 50;
			}


		}

		/// <summary>
		/// 敵画像の設定
		/// </summary>
		public static class EnemyImage
		{
			/// <summary>
			/// Enemy image container at the origin, RELATIVE.
			/// </summary>
			public static mDesign Design = new mDesign(
				"EnemyImagePanel",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Three slots ordered centre, right, left (x 0, 185, -185), all at z -250, the value
			/// of ThreeD.Depth.
			/// </summary>
			public static Vector3[] Position = new Vector3[]{
				new Vector3(0f, 0f, -250f),
				new Vector3(185f, 0f, -250f),
				new Vector3(-185f, 0f, -250f)
			};

			public static Vector3 Angle = new Vector3(0f, 0f, 0f);
			/// <summary>
			/// Scale 0.7 with zero rotation. The landscape class uses 0.5.
			/// </summary>
			public static Vector3 Scale = new Vector3(0.7f, 0.7f, 1f);

			/// <summary>
			/// ZeroPosition (0, -335, 1600) comes with a 90° x rotation in ZeroAngle.
			/// </summary>
			public static Vector3 ZeroPosition = new Vector3(0f, -335f, 1600f);
			public static Vector3 ZeroAngle = new Vector3(90f, 0f, 0f);


			/// <summary>
			/// Passes no PositionType argument. The label sits 125 up in a 45-size MainFont tinted
			/// ColorSet.Red.b.
			/// </summary>
			public static mDesign Label = new mDesign(
				string.Empty,
				"MainFont",
				new Vector3(0f, 125f, -60f),
				new Vector3(400f, 64f, 0f),
				new mFont(45, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
				ColorSet.Red.b,
				UIWidget.Pivot.Bottom
			);
			/// <summary>
			/// Seal overlay for the enemy image. The landscape variant enlarges the icon from 160
			/// to 192 and keeps AnimationTime 120.
			/// </summary>
			public static class Seal
			{
				public static mDesign Icon = new mDesign(
					"SealIcon",
					"MainAtlas",
					new Vector3(0f, 35, -43f),
					new Vector3(160f, 160f, 0f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static int AnimationTime = 120;
			}
			/// <summary>
			/// 敵画像
			/// </summary>
			public static class Image
			{
				/// <summary>
				/// Six-argument form with no atlas name, built from "replace", a zero Vector3 and
				/// (450, 600, 1).
				/// </summary>
				public static mDesign LargeImage = new mDesign(
					"replace",
					new Vector3(0f, 0f, 0f),
					new Vector3(450f, 600f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// 0.66 in x and y. SpecialColor passes Color.white with 0.5 through mLayout.color,
				/// unlike MyImage.SpecialColor, which is plain Color.white.
				/// </summary>
				public static Vector3 Scale = new Vector3(0.66f, 0.66f, 1f);
				public static Color SpecialColor = mLayout.color(Color.white, 0.5f);
				/// <summary>
				/// OnOffDuration 100 and AnimationTime 150, the same pair as ThreeD.
				/// </summary>
				public static int OnOffDuration = 100;
				public static int AnimationTime = 150;
			}
		}

		/// <summary>
		/// 敵画像の設定-ランドスケープ
		/// </summary>
		public static class EnemyImageLandscape
		{
			public static mDesign Design = new mDesign(
				"EnemyImagePanel",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Landscape slots keep the centre, right, left order at x 0, 325 and -325, with y -120
			/// and z -1000, where portrait uses z -250.
			/// </summary>
			public static Vector3[] Position = new Vector3[]{
				new Vector3(0f, -120f, -1000f),
				new Vector3(325f, -120f, -1000f),
				new Vector3(-325f, -120f, -1000f)
			};
			/// <summary>
			/// A Plane sprite with Mono.black at 0.5 passed through mLayout.color, at y -200, with
			/// a second argument of (3000, 2000).
			/// </summary>
			public static mDesign Black = new mDesign(
				"Plane",
				"MainAtlas",
				new Vector3(0f, -200f, 0f),
				new Vector3(3000f, 2000f, 0f),
				mLayout.color(ColorSet.Mono.black, 0.5f),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// Landscape scale 0.5. ZeroPosition (0, -340, 1565) is close to the portrait (0, -335,
			/// 1600).
			/// </summary>
			public static Vector3 Angle = new Vector3(0f, 0f, 0f);
			public static Vector3 Scale = new Vector3(0.5f, 0.5f, 1f);
			public static Vector3 ZeroPosition = new Vector3(0f, -340f, 1565f);
			public static Vector3 ZeroAngle = new Vector3(90f, 0, 0);


			/// <summary>
			/// Raised to y 380, against 125 in portrait, with a 2× ScaleLabel below.
			/// </summary>
			public static mDesign Label = new mDesign(
				string.Empty,
				"MainFont",
				new Vector3(0f, 380f, -60f),
				new Vector3(400f, 64f, 0f),
				new mFont(45, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
				ColorSet.Red.b,
				UIWidget.Pivot.Bottom
			);
			public static Vector3 ScaleLabel = new Vector3(2f, 2f, 1f);
			/// <summary>
			/// Seal icon at 192, 1.2 times the portrait 160.
			/// </summary>
			public static class Seal
			{
				public static mDesign Icon = new mDesign(
					"SealIcon",
					"MainAtlas",
					new Vector3(0f, 35, -43f),
					new Vector3(192f, 192f, 0f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static int AnimationTime = 120;
			}
			/// <summary>
			/// 敵画像
			/// </summary>
			public static class Image
			{
				/// <summary>
				/// Red Tile at 0.5 from GameMoveAtlas, with the Vector2 (150, 94).
				/// </summary>
				public static mDesign DamagePanel = new mDesign(
					"Tile",
					"GameMoveAtlas",
					new Vector3(0f, 0f, -2f),
					new Vector2(150f, 94f),
					mLayout.color(Color.red, 0.5f),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Scale 1 in landscape, against 0.66 in the portrait Image class. OnOffDuration
				/// and AnimationTime stay at 100 and 150.
				/// </summary>
				public static Vector3 Scale = new Vector3(1f, 1f, 1f);
				public static Color SpecialColor = mLayout.color(Color.white, 0.5f);
				public static int OnOffDuration = 100;
				public static int AnimationTime = 150;
			}
		}

		/// <summary>
		/// グルーブオブジェクトの設定
		/// </summary>
		public static class GrooveScore
		{
			/// <summary>
			/// Groove-score container at the origin.
			/// </summary>
			public static mDesign Design = new mDesign(
				"GrooveScoreStone",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// The portrait scale has z 0, while ScaleLandscape below is 1.5 in all three axes.
			/// </summary>
			public static Vector3 Scale = new Vector3(1.4f, 1.4f, 0f);
			/// <summary>
			/// A 285° x rotation in portrait and 295° in landscape.
			/// </summary>
			public static Vector3 Angle = new Vector3(285f, 0, 0);
			/// <summary>
			/// Three lane targets at x -200, 0 and 200, 200 apart like ScoreBoard.Grid.
			/// </summary>
			public static Vector3[] target = new Vector3[]{
				new Vector3(-200f, 0f, 0f),
				new Vector3(0f, 0f, 0f),
				new Vector3(200f, 0, 0)
			};

			public static Vector3 AngleLandscape = new Vector3(295f, 0, 0);
			public static Vector3 ScaleLandscape = new Vector3(1.5f, 1.5f, 1.5f);
			public static Vector3 Adjust = new Vector3(0, 0, 0);

			/// <summary>
			/// WaitTime 120, an int.
			/// </summary>
			public static int WaitTime = 120;
			/// <summary>
			/// 石のオブジェクト
			/// </summary>
			public static class Stone
			{
				/// <summary>
				/// Image, Active and Skill grow 72, 88, 104 in steps of 16, with z -2, -3 and -1.
				/// </summary>
				public static mDesign Image = new mDesign(
					"replace",
					"GameMoveAtlas",
					new Vector3(0f, 0f, -2f),
					new Vector2(72f, 72f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Active = new mDesign(
					"ActiveBall",
					"GameMoveAtlas",
					new Vector3(0f, 0f, -3f),
					new Vector2(88f, 88f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Skill = new mDesign(
					"SphereBall",
					"GameMoveAtlas",
					new Vector3(0f, 0f, -1f),
					new Vector2(104f, 104f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);

				/// <summary>
				/// Path "Game/" with Name "StoneLight".
				/// </summary>
				public static string Path = "Game/";
				public static string Name = "StoneLight";

				/// <summary>
				/// Seven names: index 0 is "None" and indexes 1 to 6 name the balls. An index of 7
				/// or more throws IndexOutOfRangeException. RainbowStone below is a separate field,
				/// not an array entry.
				/// </summary>
				public static string[] IconName = new string[] {
					"None",
					"CureBall",
					"LightBall",
					"DarkBall",
					"FireBall",
					"WaterBall",
					"LeafBall"
				};
				public static string RainbowStone = "RainbowBall";

				/// <summary>
				/// If each next stone takes a depth ReduceDepth (7) lower than the one before, then
				/// from 10000 the 100th step reaches 10000 - 100 × 7 = 9300, and the value goes
				/// below 0 after 1429 steps.
				/// </summary>
				public static int StartDepth = 10000;
				/// <summary>
				/// The touch pair is float: a start of -5 with a 0.01 step.
				/// </summary>
				public static float StartDepthTouch = -5f;
				public static int ReduceDepth = 7;
				public static float ReduceDepthTouch = 0.01f;
				/// <summary>
				/// ActiveDuration 500. ParticleLandscapeScale doubles the size in landscape.
				/// </summary>
				public static int ActiveDuration = 500;
				public static float ParticleLandscapeScale = 2f;
			}

			/// <summary>
			/// 効果線
			/// </summary>
			public static class Arrow
			{
				/// <summary>
				/// Pivot.Left puts the arrow's left edge at its origin, so the z rotations in
				/// Direction below swing it about that edge.
				/// </summary>
				public static mDesign Image = new mDesign(
					"Arrow",
					"GameMoveAtlas",
					new Vector3(0f, 0f, 2f),
					new Vector2(96f, 96f),
					mLayout.color(),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);

				/// <summary>
				/// Five z rotations: 180, 0, 90, 45 and 135. A positive z rotation in Unity turns
				/// +x toward +y, so 0 points along +x, 180 along -x and 90 along +y.
				/// </summary>
				public static Vector3[] Direction = new Vector3[]{
					new Vector3(0f, 0f, 180f),
					new Vector3(0f, 0f, 0f),
					new Vector3(0f, 0f, 90f),
					new Vector3(0f, 0f, 45f),
					new Vector3(0f, 0f, 135f)
				};
			}

			/// <summary>
			/// ホールドオブジェクト
			/// </summary>
			public static class Hold
			{
				/// <summary>
				/// The chain uses Pivot.Top, so it hangs downward from its point under NGUI. The
				/// landscape line below moves to z -7 and becomes (80, 80).
				/// </summary>
				public static mDesign Line = new mDesign(
					"HoldChain",
					"GameMoveAtlas",
					new Vector3(0f, 0f, 3f),
					new Vector2(74f, 80f),
					mLayout.color(),
					UIWidget.Pivot.Top,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// The hold sphere is (180, 180) in portrait and (200, 200) in landscape.
				/// </summary>
				public static mDesign Image = new mDesign(
					"Sphere",
					"GameMoveAtlas",
					new Vector3(0f, 0f, 3f),
					new Vector2(180f, 180f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign LineLandscape = new mDesign(
					"HoldChain",
					"GameMoveAtlas",
					new Vector3(0f, 0f, -7f),
					new Vector2(80f, 80f),
					mLayout.color(),
					UIWidget.Pivot.Top,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Three zero angles, one per lane.
				/// </summary>
				public static Vector3[] LineAngle = new Vector3[]{
					new Vector3(0f, 0f, 0f),
					new Vector3(0f, 0f, 0f),
					new Vector3(0f, 0f, 0f)
				};
				public static mDesign ImageLandscape = new mDesign(
					"Sphere",
					"GameMoveAtlas",
					new Vector3(0f, 0f, -7f),
					new Vector2(200f, 200f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				
				/// <summary>
				/// Hold scale 0.78, a zero Angle and Count 5.
				/// </summary>
				public static float Scale = 0.78f;
				public static Vector3 Angle = new Vector3(0f, 0f, 0f);

				public static int Count = 5;
			}
		}

		/// <summary>
		/// 自分GUIの設定
		/// </summary>
		public static class MyGUI
		{
			/// <summary>
			/// At (400, 482), 42 above EnemyGUI.Design in y.
			/// </summary>
			public static mDesign Design = new mDesign(
				"MyGUIPanel",
				new Vector3(400f, 482f, 0f)
			);

			/// <summary>
			/// HP部分
			/// </summary>
			public static class HP
			{
				/// <summary>
				/// Same geometry as EnemyGUI.HP.GageBG.
				/// </summary>
				public static mDesign GageBG = new mDesign(
					"GameLifeGage",
					"MainAtlas",
					new Vector3(0f, 0f, -9f),
					new Vector3(750f, 90f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Same first and second Vector3 and pivot as EnemyGUI.HP.GageFG, with the "MeBar"
				/// sprite instead of "EnemyBar".
				/// </summary>
				public static mDesign GageFG = new mDesign(
					"MeBar",
					"MainAtlas",
					new Vector3(-352f, 1f, -10f),
					new Vector3(700f, 32f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Pivot.TopRight at (370, 0) in ColorSet.Blue.g.
				/// </summary>
				public static mDesign Point = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(370f, 0f, -60f),
					new Vector3(500f, 46f, 0f),
					new mFont(46, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3f, 3f)),
					ColorSet.Blue.g,
					UIWidget.Pivot.TopRight,
					mDesign.PositionType.RELATIVE
				);
				public static int AnimationTime = 50;
			}
			/// <summary>
			/// HP部分
			/// </summary>
			public static class HPFree
			{
				/// <summary>
				/// The free-play gauge moves up 17 for the background and 18 for the bar.
				/// </summary>
				public static mDesign GageBG = new mDesign(
					"GameLifeGage",
					"MainAtlas",
					new Vector3(0f, 17f, -9f),
					new Vector3(750f, 90f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign GageFG = new mDesign(
					"MeBar",
					"MainAtlas",
					new Vector3(-352f, 18f, -10f),
					new Vector3(700f, 32f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// A Plane box with Pivot.Right at x 352. Taking the second Vector3 as size, its
				/// 175 width spans 177 to 352, covering the right part of GageFG, which ends at
				/// 348.
				/// </summary>
				public static mDesign GageWaku = new mDesign(
					"Plane",
					"MainAtlas",
					new Vector3(352f, 18f, -11f),
					new Vector3(175f, 40f, 1f),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// A size-88 number at (380, -720) with Pivot.TopRight. PointSubject below uses
				/// size 39 at (378, -692).
				/// </summary>
				public static mDesign Point = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(380f, -720, -60f),
					new Vector3(800f, 88f, 0f),
					new mFont(88),
					ColorSet.Mono.f,
					UIWidget.Pivot.TopRight,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign PointSubject = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(378f, -692, -60f),
					new Vector3(700f, 39f, 0f),
					new mFont(39),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
			}
		}

		/// <summary>
		/// 自分GUIの設定-ランドスケープ
		/// </summary>
		public static class MyGUILandscape
		{
			/// <summary>
			/// At (97, 315), the mirror of EnemyGUILandscape.Design about x 400.
			/// </summary>
			public static mDesign Design = new mDesign(
				"MyGUIPanel",
				new Vector3(97f, 315f, 0f)
			);

			/// <summary>
			/// HP部分
			/// </summary>
			public static class HP
			{
				/// <summary>
				/// Background 645 wide.
				/// </summary>
				public static mDesign GageBG = new mDesign(
					"GameLifeGage",
					"MainAtlas",
					new Vector3(0f, 0f, -9f),
					new Vector3(645f, 90f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Pivot.Right at x 298 with 600 width spans -302 to 298, the same span as the
				/// enemy bar, but a shorter bar keeps its right edge fixed.
				/// </summary>
				public static mDesign GageFG = new mDesign(
					"MeBar",
					"MainAtlas",
					new Vector3(298f, 1f, -10f),
					new Vector3(600f, 32f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Pivot.TopLeft at x -300 in ColorSet.Blue.g.
				/// </summary>
				public static mDesign Point = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(-300f, 0f, -60f),
					new Vector3(500f, 56f, 0f),
					new mFont(46, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3f, 3f)),
					ColorSet.Blue.g,
					UIWidget.Pivot.TopLeft,
					mDesign.PositionType.RELATIVE
				);
				public static int AnimationTime = 50;
			}
			/// <summary>
			/// HP部分
			/// </summary>
			public static class HPFree
			{
				/// <summary>
				/// Taking the Vector3s as position and size, the free landscape background spans x
				/// -327 to 933 (303 ± 630). The bar below spans -287 to 888, and GageWaku,
				/// Right-pivoted at 893 and 300 wide, spans 593 to 893.
				/// </summary>
				public static mDesign GageBG = new mDesign(
					"GameLifeGage",
					"MainAtlas",
					new Vector3(303f, 0f, -9f),
					new Vector3(1260f, 90f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign GageFG = new mDesign(
					"MeBar",
					"MainAtlas",
					new Vector3(-287f, 1f, -10f),
					new Vector3(1175f, 32f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign GageWaku = new mDesign(
					"Plane",
					"MainAtlas",
					new Vector3(893f, 1f, -11f),
					new Vector3(300f, 40f, 1f),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Size-68 number at (908, -662) with Pivot.TopRight. PointSubject sits far to the
				/// left at x -112 with size 39.
				/// </summary>
				public static mDesign Point = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(908f, -662, -60f),
					new Vector3(800f, 68f, 0f),
					new mFont(68),
					ColorSet.Mono.f,
					UIWidget.Pivot.TopRight,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign PointSubject = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(-112f, -690   , -60f),
					new Vector3(700f, 39f, 0f),
					new mFont(39),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
			}
		}

		/// <summary>
		/// 自分画像の設定
		/// </summary>
		public static class MyImage
		{
			public static mDesign Design = new mDesign(
				"MyImagePanel",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Plain Color.red for damage and Color.white for special. EnemyImage uses white at 0.5
			/// passed through mLayout.color instead.
			/// </summary>
			public static Color DamageColor = Color.red;
			public static Color SpecialColor = Color.white;

		}

		/// <summary>
		/// 自分のチームの設定
		/// </summary>
		public static class MyTeam
		{
			public static mDesign Design = new mDesign(
				"MyTeamPanel",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Two team slots at x ±320. PositionBefore below sits 80 further out at ±400 with the
			/// same y.
			/// </summary>
			public static Vector3[] Position = new Vector3[]{
				new Vector3(-320f, -10f, 0f),
				new Vector3(320f, -10f, 0f)
			};
			public static Vector3[] PositionBefore = new Vector3[]{
				new Vector3(-400f, -10f, 0f),
				new Vector3(400f, -10f, 0f)
			};
			/// <summary>
			/// In landscape the slots keep x ±520, and PositionBeforeLandscape differs only in y,
			/// -320 against -400.
			/// </summary>
			public static Vector3[] PositionLandscape = new Vector3[]{
				new Vector3(-520f, -400f, 0f),
				new Vector3(520f, -400f, 0f)
			};
			public static Vector3[] PositionBeforeLandscape = new Vector3[]{
				new Vector3(-520f, -320f, 0f),
				new Vector3(520f, -320f, 0f)
			};
			/// <summary>
			/// AnimationTime 250 and AnimationWait 2000.
			/// </summary>
			public static int AnimationTime = 250;
			public static int AnimationWait = 2000;

			public static Vector3 IconPosition = new Vector3(0f, 0f, 0f);
			public static Vector3 IconScale = new Vector3(1f, 1f, 1f);

			/// <summary>
			/// The name background sits at y -60 with z -45. The name text at y -62, z -60 lies in
			/// front of it.
			/// </summary>
			public static mDesign NameBackground = new mDesign(
				"WindowFrame02",
				"MainAtlas",
				new Vector3(0f, -60f, -45f),
				new Vector3(200f, 90f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);

			public static mDesign Name = new mDesign(
				string.Empty,
				"MainFont",
				new Vector3(0f, -62f, -60f),
				new Vector3(250f, 80f, 0f),
				new mFont(30),
				ColorSet.Mono.f,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// A "replace" label in a 42-size MainFont, ColorSet.Red.b.
			/// </summary>
			public static mDesign Label = new mDesign(
				"replace",
				"MainFont",
				new Vector3(0f, -80f, -60f),
				new Vector3(400f, 64f, 0f),
				new mFont(42, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
				ColorSet.Red.b,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Team seal icon at 150 with AnimationTime 120.
			/// </summary>
			public static class Seal
			{
				public static mDesign Icon = new mDesign(
					"SealIcon",
					"MainAtlas",
					new Vector3(0f, 0f, -43f),
					new Vector3(150f, 150f, 0f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static int AnimationTime = 120;
			}
			/// <summary>
			/// 吹き出し
			/// </summary>
			public static class Fukidashi
			{
				public static mDesign Design = new mDesign(
					"Fukidashi",
					new Vector3(0f, 0f, -25f),
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Two bubble positions mirrored at x ±30. Flip below has two entries read by the
				/// same index: index 0 gives +30 with no flip, index 1 gives -30 with a horizontal
				/// flip. MyTeam.Position also has two entries.
				/// </summary>
				public static Vector3[] Position = new Vector3[]{
					new Vector3(30f, 100f, -25f),
					new Vector3(-30f, 100f, -25f)
				};
				
				public static UIBasicSprite.Flip[] Flip = new UIBasicSprite.Flip[]{
					UIBasicSprite.Flip.Nothing,
					UIBasicSprite.Flip.Horizontally
				};

				/// <summary>
				/// Fukidashi02 background (250, 100). The name label is 340 wide in a 32-size font.
				/// </summary>
				public static mDesign Background = new mDesign(
					"Fukidashi02",
					"MainAtlas",
					new Vector3(0f, 0f, 0f),
					new Vector3(250f, 100f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Name = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(0f, 2f, -60f),
					new Vector3(340f, 52f, 0f),
					new mFont(32),
					ColorSet.Mono.a,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
			}
		}

		/// <summary>
		/// 真ん中部分GUIの設定
		/// </summary>
		public static class ScoreBoard
		{
			/// <summary>
			/// Scoreboard container and board at the origin.
			/// </summary>
			public static mDesign Design = new mDesign(
				"ScoreBoardPanel",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Board = new mDesign(
				"ScoreBoard",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// An empty name with (0, 700) and a very large second Vector3 (8000, 15000).
			/// </summary>
			public static mDesign Clip = new mDesign(
				string.Empty,
				new Vector3(0f, 700, 0f),
				new Vector3(8000f, 15000f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// A 90° x rotation with ThreeDPosition (0, -850, 900). The landscape version uses (0,
			/// -500, 410).
			/// </summary>
			public static Vector3 ThreeDAngle = new Vector3(90f, 0f, 0f);
			public static Vector3 ThreeDPosition = new Vector3(0f, -850f, 900f);
			public static int ScoreFadeTime = 300;
			/// <summary>
			/// Lanes step 200 in x. Touch below starts at x -200, so the three lanes fall at -200,
			/// 0 and 200.
			/// </summary>
			public static Vector3 Grid = new Vector3(200, 0, 0);
			/// <summary>
			/// GrooveLine from GameMoveAtlas in ColorSet.Mono.e with the Vector2 (72, 100).
			/// </summary>
			public static mDesign Touch = new mDesign(
				"GrooveLine",
				"GameMoveAtlas",
				new Vector3(-200f, 0f, 1f),
				new Vector2(72f, 100f),
				ColorSet.Mono.e,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign TouchLabel = new mDesign(
				"replace",
				"GameMoveAtlas",
				new Vector3(0f, 85f, -25f),
				new Vector3(80f, 80f),
				ColorSet.Mono.e,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// Three sprite names, one per lane. TouchScale and TouchPosition below also have three
			/// entries, so lane i reads index i from each list. These are Lists, so an Add on only
			/// one of them changes its length alone.
			/// </summary>
			public static List<string> TouchLabelSprite = new List<string>(){
				"STBButton1",
				"STBButton2",
				"STBButton3"
			};
			public static List<Vector2> TouchScale = new List<Vector2>(){
				new Vector2(75f, 100f),
				new Vector2(82f, 100f),
				new Vector2(73f, 100f)
			};
			/// <summary>
			/// Lane x values -198, 4 and 203 sit slightly off the 200 grid.
			/// </summary>
			public static List<Vector3> TouchPosition = new List<Vector3>(){
				new Vector3(-198f, 0f, 1f),
				new Vector3(4f, 0f, 1f),
				new Vector3(203f, 0f, 1f)
			};

			public static int AnimationTime = 240;

			/// <summary>
			/// 真ん中部分GUI場に表示されるオブジェクトの設定
			/// </summary>
			public static class ClickHere
			{
				/// <summary>
				/// The hint is at the left lane (x -200). The arrow is at y 40 and the label at y
				/// 90.
				/// </summary>
				public static mDesign Design = new mDesign(
					"ClickHere",
					new Vector3(-200f, 0f, 0f),
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Arrow = new mDesign(
					"Next",
					"MainAtlas",
					new Vector3(0f, 40f, 0f),
					new Vector3(56f, 56f, 1f),
					ColorSet.Yellow.b,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// ShrinkContent makes NGUI scale the text down to fit the label area instead of
				/// overflowing.
				/// </summary>
				public static mDesign Label = new mDesign(
					"replace",
					"MainFont",
					new Vector3(0f, 90f, 0f),
					new Vector3(180f, 48f, 1f),
					new mFont(48, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f), UILabel.Overflow.ShrinkContent),
					ColorSet.Red.b,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Four runs of 500. The landscape ClickHere holds the same values.
				/// </summary>
				public static int AnimationCount = 4;
				public static int AnimationTime = 500;
			}
		}

		/// <summary>
		/// 真ん中部分GUIの設定
		/// </summary>
		public static class ScoreBoardLandscape
		{
			public static mDesign Design = new mDesign(
				"ScoreBoardPanel",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Board = new mDesign(
				"ScoreBoard",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// The landscape clip moves to y 250 with (8000, 10000), where 10000 is an int literal
			/// widened to float.
			/// </summary>
			public static mDesign Clip = new mDesign(
				string.Empty,
				new Vector3(0f, 250, 0f),
				new Vector3(8000f, 10000, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static Vector3 ThreeDAngle = new Vector3(90f, 0f, 0f);
			public static Vector3 ThreeDPosition = new Vector3(0f, -500f, 410f);
			public static int ScoreFadeTime = 300;
			public static Vector3 Grid = new Vector3(200, 0, 0);
			public static mDesign Touch = new mDesign(
				"GrooveLine",
				"GameMoveAtlas",
				new Vector3(-200f, 0f, 1f),
				new Vector2(72f, 100f),
				ColorSet.Mono.e,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// Landscape lane widths 73, 84 and 75, roughly the portrait 75, 82, 73 in reverse.
			/// Positions below sit at -203, -1 and 204.
			/// </summary>
			public static List<Vector2> TouchScale = new List<Vector2>(){
				new Vector2(73f, 100f),
				new Vector2(84f, 100f),
				new Vector2(75f, 100f)
			};
			public static List<Vector3> TouchPosition = new List<Vector3>(){
				new Vector3(-203f, 0f, 1f),
				new Vector3(-1f, 0f, 1f),
				new Vector3(204f, 0f, 1f)
			};

			/// <summary>
			/// AnimationTime 240, as in portrait.
			/// </summary>
			public static int AnimationTime = 240;

			/// <summary>
			/// 真ん中部分GUI場に表示されるオブジェクトの設定
			/// </summary>
			public static class ClickHere
			{
				/// <summary>
				/// The landscape ClickHere descriptors repeat the portrait arguments exactly.
				/// </summary>
				public static mDesign Design = new mDesign(
					"ClickHere",
					new Vector3(-200f, 0f, 0f),
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Arrow = new mDesign(
					"Next",
					"MainAtlas",
					new Vector3(0f, 40f, 0f),
					new Vector3(56f, 56f, 1f),
					ColorSet.Yellow.b,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Label = new mDesign(
					"replace",
					"MainFont",
					new Vector3(0f, 90f, 0f),
					new Vector3(180f, 48f, 1f),
					new mFont(48, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f), UILabel.Overflow.ShrinkContent),
					ColorSet.Red.b,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static int AnimationCount = 4;
				public static int AnimationTime = 500;
			}
		}

		/// <summary>
		/// フッターGUIの設定
		/// </summary>
		public static class Footer
		{
			/// <summary>
			/// Marked ABSOLUTE at (400, 640), unlike the RELATIVE containers elsewhere.
			/// </summary>
			public static mDesign Design = new mDesign(
				"FooterPanel",
				new Vector3(400f, 640f, 0f),
				mDesign.PositionType.ABSOLUTE
			);
			/// <summary>
			/// GameFooter at y -560 with (800, 200). The landscape background sits at y -400 with
			/// (1284, 240).
			/// </summary>
			public static mDesign Background = new mDesign(
				"GameFooter",
				"MainAtlas",
				new Vector3(0f, -560f, 0f),
				new Vector3(800f, 200f, 0f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign BackgroundLandscape = new mDesign(
				"GameFooter",
				"MainAtlas",
				new Vector3(0f, -400f, 0f),
				new Vector3(1284f, 240f, 0f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// ColorSet.Mono.a. MusicInfomation.FreePlayColor uses the same source.
			/// </summary>
			public static Color FreePlayColor = ColorSet.Mono.a;

			/// <summary>
			/// スキル発動オブジェクトの設定
			/// </summary>
			public static class Active
			{
				/// <summary>
				/// Design and DesignLandscape are built from identical arguments ("Active", (0, 95,
				/// 0), RELATIVE) as separate values.
				/// </summary>
				public static mDesign Design = new mDesign(
					"Active",
					new Vector3(0f, 95f, 0f),
					mDesign.PositionType.RELATIVE
				);
				public static mDesign DesignLandscape = new mDesign(
					"Active",
					new Vector3(0f, 95f, 0f),
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// SkillStanby background (190, 80) at z -36. The label sits in front at z -50.
				/// </summary>
				public static mDesign Background = new mDesign(
					"SkillStanby",
					"MainAtlas",
					new Vector3(0f, 0f, -36f),
					new Vector3(190f, 80f, 0f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
                public static mDesign Label = new mDesign(
					"replace",
					"MainFont",
					new Vector3(0f, 5f, -50f),
					new Vector3(200f, 45f, 0f),
					new mFont(30),
					ColorSet.Mono.a,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
			}

			/// <summary>
			/// シールアニメーションの設定
			/// </summary>
			public static class Seal
			{
				/// <summary>
				/// Footer seal icon at 128. Its AnimationTime 480 is four times the 120 used by the
				/// other Seal classes.
				/// </summary>
				public static mDesign Icon = new mDesign(
					"SealIcon",
					"MainAtlas",
					new Vector3(0f, 0f, -43f),
					new Vector3(128f, 128f, 0f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static int AnimationTime = 480;
			}

			/// <summary>
			/// 一番最初のフッターを管理する
			/// </summary>
			public static class Chara
			{
				/// <summary>
				/// The character panel sits at y -560, the same y as the footer background.
				/// </summary>
				public static mDesign Design = new mDesign(
					"FooterCharaPanel",
					new Vector3(0f, -560, 0f),
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// If slots step by Grid from Position, they fall at x -320, -160, 0, 160 and 320
				/// for five entries.
				/// </summary>
				public static Vector3 Position = new Vector3(-320f, -580f, 0f);
				public static Vector3 Grid = new Vector3(160, 0, 0);
				/// <summary>
				/// A non-uniform scale, 1.15 in x and 1.18 in y.
				/// </summary>
				public static Vector3 Scale = new Vector3(1.15f, 1.18f, 1f);

				/// <summary>
				/// Taking the Vector3s as position and size, the Left-pivoted bar spans x -60 to
				/// 60. Its frame, GageBG, is centred and 150 wide, spanning -75 to 75.
				/// </summary>
				public static mDesign Gage = new mDesign(
					"SkillBar",
					"MainAtlas",
					new Vector3(-60f, -35f, -38f),
					new Vector3(120f, 12f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign GageBG = new mDesign(
					"SkillBarFrame",
					"MainAtlas",
					new Vector3(0f, -35f, -37f),
					new Vector3(150f, 64f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);

				/// <summary>
				/// The landscape panel sits at y -300. Its slot row starts at (-320, -400).
				/// </summary>
				public static mDesign DesignLanscape = new mDesign(
					"FooterCharaPanel",
					new Vector3(0f, -300, 0f),
					mDesign.PositionType.RELATIVE
				);
				public static Vector3 PositionLandscape = new Vector3(-320f, -400f, 0f);

				/// <summary>
				/// The landscape gauge and frame move to y 20 from -35, keeping x and size.
				/// </summary>
				public static mDesign GageLandscape = new mDesign(
					"SkillBar",
					"MainAtlas",
					new Vector3(-60f, 20f, -38f),
					new Vector3(120f, 12f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign GageBGLandscape = new mDesign(
					"SkillBarFrame",
					"MainAtlas",
					new Vector3(0f, 20f, -37f),
					new Vector3(150f, 64f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static int AnimationTime = 50;
			}

			/// <summary>
			/// チャージ部分のアニメーション設定
			/// </summary>
			public static class Charge
			{
				/// <summary>
				/// A Plane sprite with 0.5 passed to mLayout.color, (160, 160).
				/// </summary>
				public static mDesign Icon = new mDesign(
					"Plane",
					"MainAtlas",
					new Vector3(0f, 0f, -36f),
					new Vector3(160f, 160f, 1f),
					mLayout.color(0.5f),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// AnimationTime is the int 120 and AnimationWait the float 0.12, numerically 120 /
				/// 1000.
				/// </summary>
				public static int AnimationTime = 120;
				public static float AnimationWait = 0.12f;
			}
		}

		/// <summary>
		///  楽曲情報オブジェクトの設定
		/// </summary>
		public static class MusicInfomation
		{
			public static mDesign Design = new mDesign(
				"MusicInfomationPanel",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// GameHeader at y 595 with (800, 110).
			/// </summary>
			public static mDesign Background = new mDesign(
				"GameHeader",
				"MainAtlas",
				new Vector3(0f, 595f, 0f),
				new Vector3(800f, 110f, 0f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// ABSOLUTE, Pivot.Left at (15, 105). FreePlayPosition below holds the same (15, 105,
			/// -55), and BattleTowerPosition is 70 greater in y.
			/// </summary>
			public static mDesign Rec = new mDesign(
				string.Empty,
				"MainFont",
				new Vector3(15f, 105f, -55f),
				new Vector3(200f, 36f, 0f),
				new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2f, 2f), UILabel.Overflow.ClampContent),
				ColorSet.Red.c,
				UIWidget.Pivot.Left,
				mDesign.PositionType.ABSOLUTE
			);
			/// <summary>
			/// Right-pivoted at x 785, so under NGUI the text grows leftward from there.
			/// ClampContent keeps text within the label area.
			/// </summary>
			public static mDesign Time = new mDesign(
				string.Empty,
				"NumFont",
				new Vector3(785f, 105f, -60f),
				new Vector3(450f, 36f, 0f),
				new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2f, 2f), UILabel.Overflow.ClampContent),
				ColorSet.Mono.f,
				UIWidget.Pivot.Right,
				mDesign.PositionType.ABSOLUTE
			);

			public static Color FreePlayColor = ColorSet.Mono.a;
			public static Vector3 FreePlayPosition = new Vector3(15f, 105f, -55f);
			public static Vector3 BattleTowerPosition = new Vector3(15f, 175f, -55f);

			/// <summary>
			/// AnimationTime 250, also used by the landscape class.
			/// </summary>
			public static int AnimationTime = 250;

			/// <summary>
			/// FreePlay is right-aligned at x 785, like Time, one unit higher (106 against 105).
			/// </summary>
			public static mDesign FreePlay = new mDesign(
				string.Empty,
				"MainFont",
				new Vector3(785f, 106f, -55f),
				new Vector3(300f, 36f, 0f),
				new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3f, 3f), UILabel.Overflow.ClampContent),
				ColorSet.Mono.f,
				UIWidget.Pivot.Right,
				mDesign.PositionType.ABSOLUTE
			);

			/// <summary>
			/// ユーザー名の設定
			/// </summary>
			public static class User
			{
				/// <summary>
				/// The VS mark is at x 17 in NumFont. The enemy name starts at x 110 and is clamped
				/// to its area.
				/// </summary>
				public static mDesign VS = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(17f, 109f, -60f),
					new Vector3(100f, 36f, 0f),
					new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(3f, 3f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Left,
					mDesign.PositionType.ABSOLUTE
				);
				public static mDesign Enemy = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(110f, 106f, -55f),
					new Vector3(200f, 36f, 0f),
					new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3f, 3f), UILabel.Overflow.ClampContent),
					ColorSet.Mono.f,
					UIWidget.Pivot.Left,
					mDesign.PositionType.ABSOLUTE
				);
			}

			/// <summary>
			/// 楽曲情報の設定
			/// </summary>
			public static class Music
			{
				/// <summary>
				/// The title is left-aligned from x 15 and the artist right-aligned at x 785, both
				/// at y 37 and clamped.
				/// </summary>
				public static mDesign Title = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(15f, 37f, -55f),
					new Vector3(780f, 36f, 0f),
					new mFont(36, UILabel.Overflow.ClampContent),
					ColorSet.Mono.a,
					UIWidget.Pivot.Left,
					mDesign.PositionType.ABSOLUTE
				);
				public static mDesign Artist = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(785f, 37f, -55f),
					new Vector3(600f, 36f, 0f),
					new mFont(36, UILabel.Overflow.ClampContent),
					ColorSet.Mono.a,
					UIWidget.Pivot.Right,
					mDesign.PositionType.ABSOLUTE
				);
			}

			/// <summary>
			/// 経験値情報の設定
			/// </summary>
			public static class Exp
			{
				/// <summary>
				/// The Exp subject is left-aligned at x 363. The value is right-aligned at x 592,
				/// an int literal.
				/// </summary>
				public static mDesign Subject = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(363f, 103f, -55f),
					new Vector3(120f, 30f, 0f),
					new mFont(30, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2f, 2f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Left,
					mDesign.PositionType.ABSOLUTE
				);
				public static mDesign Label = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(592, 105f, -60f),
					new Vector3(150f, 32f, 0f),
					new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(3f, 3f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Right,
					mDesign.PositionType.ABSOLUTE
				);
			}

			/// <summary>
			/// お金情報の設定
			/// </summary>
			public static class Money
			{
				/// <summary>
				/// Gold icon at (632, 101). Its value is right-aligned at x 783.
				/// </summary>
				public static mDesign Icon = new mDesign(
					"MonoGold",
					"MainAtlas",
					new Vector3(632f, 101f, -1f),
					new Vector3(48f, 48f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.ABSOLUTE
				);
				public static mDesign Label = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(783f, 105f, -60f),
					new Vector3(150f, 32f, 0f),
					new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(3f, 3f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Right,
					mDesign.PositionType.ABSOLUTE
				);
			}

			/// <summary>
			/// プレイP情報の設定
			/// </summary>
			public static class PlayPoint
			{
				/// <summary>
				/// The PlayPoint subject uses MainFont and the value BoldFont, both in
				/// ColorSet.Mono.e.
				/// </summary>
				public static mDesign Subject = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(465f, 66f, -55f),
					new Vector3(150f, 32f, 0f),
					new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Mono.e,
					UIWidget.Pivot.Left,
					mDesign.PositionType.ABSOLUTE
				);
				public static mDesign Label = new mDesign(
					string.Empty,
					"BoldFont",
					new Vector3(777f, 66f, -55f),
					new Vector3(140f, 32f, 0f),
					new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right,
					mDesign.PositionType.ABSOLUTE
				);
			}

			/// <summary>
			/// 宝箱情報の設定
			/// </summary>
			public static class Treasure
			{
				/// <summary>
				/// The treasure group at (-355, 527). Its label sits 65 to the right of the icon.
				/// </summary>
				public static mDesign Design = new mDesign(
					"Treasure",
					new Vector3(-355f, 527f, 0f),
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Icon = new mDesign(
					"TreasureIcon",
					"MainAtlas",
					new Vector3(0f, 0f, 1f),
					new Vector3(48f, 48f, 1f),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Label = new mDesign(
					"replace",
					"MainFont",
					new Vector3(65f, -2f, -55f),
					new Vector3(96f, 48f, 1f),
					new mFont(48),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
			}

			/// <summary>
			/// ネットワーク情報の設定
			/// </summary>
			public static class Network
			{
				/// <summary>
				/// The disconnect icon shares x and y (-355, 527) with Treasure.Design. Connect
				/// below names the other sprite, "ConnectIcon".
				/// </summary>
				public static mDesign Icon = new mDesign(
					"DisconnectIcon",
					"MainAtlas",
					new Vector3(-355f, 527f, 1f),
					new Vector3(48f, 48f, 1f),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static string Connect = "ConnectIcon";
			}
		}

		/// <summary>
		///  楽曲情報オブジェクトの設定
		/// </summary>
		public static class MusicInfomationLandscape
		{
			public static mDesign Design = new mDesign(
				"MusicInfomationPanel",
				new Vector3(0f, 0f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// The landscape header sits at y 370 and is 1285 wide.
			/// </summary>
			public static mDesign Background = new mDesign(
				"GameHeader",
				"MainAtlas",
				new Vector3(0f, 370f, 0f),
				new Vector3(1285f, 110f, 0f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// The Rec label stays ABSOLUTE at (885, 580).
			/// </summary>
			public static mDesign Rec = new mDesign(
				string.Empty,
				"MainFont",
				new Vector3(885f, 580f, -55f),
				new Vector3(200f, 36f, 0f),
				new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2f, 2f), UILabel.Overflow.ClampContent),
				ColorSet.Red.c,
				UIWidget.Pivot.Left,
				mDesign.PositionType.ABSOLUTE
			);
			/// <summary>
			/// Time is RELATIVE in landscape at (600, 360), where the portrait Time is ABSOLUTE.
			/// </summary>
			public static mDesign Time = new mDesign(
				string.Empty,
				"NumFont",
                new Vector3(600f, 360f, -60f),
				new Vector3(450f, 36f, 0f),
				new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(1f, 1f)),
				ColorSet.Mono.f,
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);

			public static Color FreePlayColor = ColorSet.Mono.a;
			/// <summary>
			/// FreePlayPosition matches Rec's (885, 580, -55). BattleTowerPosition is 60 greater in
			/// y, against 70 in portrait.
			/// </summary>
			public static Vector3 FreePlayPosition = new Vector3(885f, 580f, -55f);
			public static Vector3 BattleTowerPosition = new Vector3(885f, 640f, -55f);

			public static int AnimationTime = 250;

			/// <summary>
			/// FreePlay is right-aligned at x 625 with a plain mFont(36).
			/// </summary>
			public static mDesign FreePlay = new mDesign(
				string.Empty,
				"MainFont",
				new Vector3(625f, 370f, -55f),
				new Vector3(300f, 36f, 0f),
				new mFont(36),
				ColorSet.Mono.f,
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// ユーザー名の設定
			/// </summary>
			public static class User
			{
				/// <summary>
				/// VS at x -20 and the enemy name at x 30, both at y 370 in a 30-size font.
				/// </summary>
				public static mDesign VS = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(-20f, 370f, -55f),
					new Vector3(100f, 36f, 0f),
					new mFont(30),
					ColorSet.Mono.a,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Enemy = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(30f, 370f, -55f),
					new Vector3(180f, 36f, 0f),
					new mFont(30),
					ColorSet.Mono.a,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
			}
			public static class UserDemo
			{
				/// <summary>
				/// Me is Right-pivoted at x -60 and Enemy Left-pivoted at x 60, so their text grows
				/// away from centre. VS, centred with width 100, spans -50 to 50 and leaves 10 on
				/// each side.
				/// </summary>
				public static mDesign Me = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(-60f, 245f, -55f),
					new Vector3(300f, 46f, 0f),
					new mFont(46, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Blue.c,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign VS = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(0f, 245f, -55f),
					new Vector3(100f, 46f, 0f),
					new mFont(46, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Enemy = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(60f, 245f, -55f),
					new Vector3(300f, 46f, 0f),
					new mFont(46, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Red.c,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
			}

			/// <summary>
			/// 楽曲情報の設定
			/// </summary>
			public static class Music
			{
				/// <summary>
				/// The landscape title is left-aligned at x -600 and 2000 wide. TitleDemo sits at x
				/// -625 and is 4000 wide.
				/// </summary>
				public static mDesign Title = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(-600f, 365f, -55f),
					new Vector3(2000f, 32f, 0f),
					new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(3f, 3f)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign TitleDemo = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(-625f, 370f, -55f),
					new Vector3(4000f, 36f, 0f),
					new mFont(36, UILabel.Overflow.ClampContent),
					ColorSet.Mono.a,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
			}

			/// <summary>
			/// 経験値情報の設定
			/// </summary>
			public static class Exp
			{
				/// <summary>
				/// The Exp subject is left-aligned at x 215 and its value right-aligned at x 435,
				/// both in size 30.
				/// </summary>
				public static mDesign Subject = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(215f, 370f, -55f),
					new Vector3(120f, 30f, 0f),
					new mFont(30),
					ColorSet.Mono.a,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Label = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(435f, 367f, -60f),
					new Vector3(150f, 32f, 0f),
					new mFont(30),
					ColorSet.Mono.a,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
			}

			/// <summary>
			/// お金情報の設定
			/// </summary>
			public static class Money
			{
				/// <summary>
				/// Gold icon at (485, 371). The value is right-aligned at x 625, the same x as
				/// FreePlay.
				/// </summary>
				public static mDesign Icon = new mDesign(
					"MonoGold",
					"MainAtlas",
					new Vector3(485f, 371f, -1f),
					new Vector3(48f, 48f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Label = new mDesign(
					string.Empty,
					"NumFont",
					new Vector3(625f, 367f, -60f),
					new Vector3(150f, 30f, 0f),
					new mFont(30),
					ColorSet.Mono.a,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
			}

			/// <summary>
			/// プレイP情報の設定
			/// </summary>
			public static class PlayPoint
			{
				/// <summary>
				/// The landscape PlayPoint descriptors repeat the portrait arguments, including
				/// ABSOLUTE.
				/// </summary>
				public static mDesign Subject = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(465f, 66f, -55f),
					new Vector3(150f, 32f, 0f),
					new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Mono.e,
					UIWidget.Pivot.Left,
					mDesign.PositionType.ABSOLUTE
				);
				public static mDesign Label = new mDesign(
					string.Empty,
					"BoldFont",
					new Vector3(777f, 66f, -55f),
					new Vector3(140f, 32f, 0f),
					new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2f, 2f)),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right,
					mDesign.PositionType.ABSOLUTE
				);
			}

			/// <summary>
			/// 宝箱情報の設定
			/// </summary>
			public static class Treasure
			{
				/// <summary>
				/// The treasure group moves to (515, 55). The icon and label match portrait.
				/// </summary>
				public static mDesign Design = new mDesign(
					"Treasure",
					new Vector3(515f, 55f, 0f),
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Icon = new mDesign(
					"TreasureIcon",
					"MainAtlas",
					new Vector3(0f, 0f, 1f),
					new Vector3(48f, 48f, 1f),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Label = new mDesign(
					"replace",
					"MainFont",
					new Vector3(65f, -2f, -55f),
					new Vector3(96f, 48f, 1f),
					new mFont(48),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
			}

			/// <summary>
			/// ネットワーク情報の設定
			/// </summary>
			public static class Network
			{
				/// <summary>
				/// The landscape disconnect icon at (-355, 480), 47 lower than in portrait.
				/// </summary>
				public static mDesign Icon = new mDesign(
					"DisconnectIcon",
					"MainAtlas",
					new Vector3(-355f, 480f, 1f),
					new Vector3(48f, 48f, 1f),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				public static string Connect = "ConnectIcon";
			}
		}

		/// <summary>
		/// ボーナスウィンドウの設定
		/// </summary>
		public static class BonusWindow
		{
			/// <summary>
			/// The bonus window at y -500 in portrait and -300 in landscape, both at z -251.
			/// </summary>
			public static mDesign Design = new mDesign(
				"BonusWindowPanel",
				new Vector3(0f, -500f, -251f),
				mDesign.PositionType.RELATIVE
			);
			public static mDesign DesignLandscape = new mDesign(
				"BonusWindowPanel",
				new Vector3(0f, -300f, -251f),
				mDesign.PositionType.RELATIVE
			);
			public static Vector3 AnimationMove = new Vector3(0f, 100f, 0f);
			/// <summary>
			/// WindowWait is a float, 0.5. WaitTime below is typed double, the only double here,
			/// and the int literal 5 converts implicitly.
			/// </summary>
			public static float WindowWait = 0.5f;
			public static double WaitTime = 5;
			/// <summary>
			/// ウィンドウの設定
			/// </summary>
			public static class Window
			{
				public static mDesign Panel = new mDesign(
					"WindowPanel",
					new Vector3(0f, 0f, 0f),
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// WindowFrame01 background (650, 80).
				/// </summary>
				public static mDesign Icon = new mDesign(
					"WindowFrame01",
					"MainAtlas",
					new Vector3(0f, 0f, -1f),
					new Vector3(650f, 80f, 1f),
					mLayout.color(),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Left-pivoted at x -300. ResizeFreely lets NGUI size the label to its text. Point
				/// below is Right-pivoted at x 300, so the two sit 600 apart.
				/// </summary>
				public static mDesign Label = new mDesign(
					string.Empty,
					"MainFont",
					new Vector3(-300f, 0f, -55f),
					new Vector3(720f, 52f, 0f),
					new mFont(42, UILabel.Overflow.ResizeFreely),
					mLayout.color(ColorSet.Mono.e, 1f),
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// The full label size (1100, 34) is wider than the 720 the Label descriptor starts
				/// with.
				/// </summary>
				public static Vector3 FullLabelSize = new Vector3(1100f, 34f, 0f);
				public static mDesign Point = new mDesign(
					"replace",
					"MainFont",
					new Vector3(300f, 0, -55f),
					new Vector3(340f, 60f, 0f),
					 new mFont(45, UILabel.Overflow.ResizeFreely),
					mLayout.color(ColorSet.Mono.e, 1f),
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// Depth -5, Count 5 and AnimationTime 250. AnimationWait is 10000.
				/// </summary>
				public static int Depth = -5;
				public static int Count = 5;
				public static int AnimationTime = 250;
				public static int AnimationWait = 10000;
			}

		}

		/// <summary>
		/// ゲーム情報ウィンドウの設定
		/// </summary>
		public static class GameInfoWindow
		{
			/// <summary>
			/// The info panel at z -252, in front of BonusWindow's -251.
			/// </summary>
			public static mDesign Design = new mDesign(
				"GameInfoPanel",
				new Vector3(0f, 0f, -252f),
				mDesign.PositionType.RELATIVE
				);
			/// <summary>
			/// A size-180 label with an 8×8 outline at y 80. The landscape version centres at y 0.
			/// </summary>
			public static mDesign Label = new mDesign(
				"replace",
				"MainFont",
				new Vector3(0f, 80f, -155f),
				new Vector3(750f, 250f, 1f),
				new mFont(180, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(8f, 8f)),
				ColorSet.Mono.f,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign LabelLandscape = new mDesign(
				"replace",
				"MainFont",
				new Vector3(0f, 0f, -155f),
				new Vector3(750f, 250f, 1f),
				new mFont(180, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(8f, 8f)),
				ColorSet.Mono.f,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// StartScale of 5 in x and y and a 15° z angle.
			/// </summary>
			public static Vector3 StartScale = new Vector3(5f, 5f, 1f);
			public static Vector3 Angle = new Vector3(0f, 0f, 15f);
			public static int AnimationTime = 350;
			public static int AnimationShake = 1000;
			/// <summary>
			/// A shared 2-second WaitForSeconds, built once like those in Start.
			/// </summary>
			public static WaitForSeconds AnimationWait = new WaitForSeconds(2f);
		}

		/// <summary>
		/// ゲーム情報ウィンドウの設定
		/// </summary>
		public static class GameInfoWindowDemo
		{
			/// <summary>
			/// The demo label at x -320, 480 wide, size 118. SecondPosition below mirrors it at x
			/// 320 with the same y and z.
			/// </summary>
			public static mDesign Label = new mDesign(
				"replace",
				"MainFont",
				new Vector3(-320f, 0f, -155f),
				new Vector3(480f, 250f, 1f),
				new mFont(118, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(6f, 6f)),
				ColorSet.Mono.f,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static Vector3 SecondPosition = new Vector3(320f, 0f, -155f);
		}

		/// <summary>
		/// スペシャル演出の追加ウィンドウ設定
		/// </summary>
		public static class SpecialAddWindow
		{
			/// <summary>
			/// At (0, 180, -252). The landscape version sits at (0, 330, -250).
			/// </summary>
			public static mDesign Design = new mDesign(
				"SpecialAddWindowPanel",
				new Vector3(0f, 180f, -252f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// UVAnime strip (2400, 80) with no atlas argument.
			/// </summary>
			public static mDesign Background = new mDesign(
				"UVAnime",
				new Vector3(0f, 0f, 10f),
				new Vector3(2400f, 80f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// ResizeFreely label with a 4×4 outline. The landscape copy widens it from 700 to
			/// 1200.
			/// </summary>
			public static mDesign Small = new mDesign(
				"replace",
				"MainFont",
				new Vector3(0f, -5f, -70f),
				new Vector3(700f, 72f, 1f),
				new mFont(52, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(4f, 4f), UILabel.Overflow.ResizeFreely),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Equal to SpecialWindow.TextSmallRightPos (-328, -120, -55).
			/// </summary>
			public static Vector3 TextSmallRightPos = new Vector3(-328f, -120f, -55f);
			/// <summary>
			/// A -10° angle with a start of +10°. Landscape uses ±5.
			/// </summary>
			public static Vector3 Angle = new Vector3(0f, 0f, -10f);
			public static Vector3 AngleStart = new Vector3(0f, 0f, 10f);
            /// <summary>
            /// Start, wait and end x values of -1200, 0 and 1200 are symmetric about 0. Landscape
            /// uses ±1500.
            /// </summary>
            public static Vector3 AnimationMoveStart = new Vector3(-1200f, 0f, 0f);
			public static Vector3 AnimationMoveWait = Vector3.zero;
			public static Vector3 AnimationMoveEnd = new Vector3(1200f, 0f, 0f);
			public static int AnimationTime = 200;
			/// <summary>
			/// A float 0.5 here, while SpecialAddWindowLandscape.AnimationWait is the int 500. The
			/// two orientation classes store this wait in different types.
			/// </summary>
			public static float AnimationWait = 0.5f;
			/// <summary>
			/// Depth 66, the value shared by the four special window classes.
			/// </summary>
			public static int Depth = 66;
		}

		/// <summary>
		/// スペシャル演出の追加ウィンドウ設定-ランドスケープ
		/// </summary>
		public static class SpecialAddWindowLandscape
		{
			/// <summary>
			/// z -250, against -252 in portrait.
			/// </summary>
			public static mDesign Design = new mDesign(
				"SpecialAddWindowPanel",
				new Vector3(0f, 330f, -250f),
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Background = new mDesign(
				"UVAnime",
				new Vector3(0f, 0f, 10f),
				new Vector3(3000f, 80f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Small = new mDesign(
				"replace",
				"MainFont",
				new Vector3(0f, -5f, -70f),
				new Vector3(1200f, 72f, 1f),
				new mFont(52, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(4f, 4f), UILabel.Overflow.ResizeFreely),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// (-566, -110, -70), against portrait's (-328, -120, -55).
			/// </summary>
			public static Vector3 TextSmallRightPos = new Vector3(-566f, -110f, -70f);
			public static Vector3 Angle = new Vector3(0f, 0f, -5f);
			public static Vector3 AngleStart = new Vector3(0f, 0f, 5f);
			public static Vector3 AnimationMoveStart = new Vector3(-1500f, 0f, 0f);
			public static Vector3 AnimationMoveWait = Vector3.zero;
			public static Vector3 AnimationMoveEnd = new Vector3(1500f, 0f, 0f);
			public static int AnimationTime = 200;
			/// <summary>
			/// An int, unlike the float in SpecialAddWindow.
			/// </summary>
			public static int AnimationWait = 500;
			public static int Depth = 66;
		}

		/// <summary>
		/// スペシャル演出の設定
		/// </summary>
		public static class SpecialWindow
		{
			public static mDesign Design = new mDesign(
				"SpecialWindowPanel",
				new Vector3(0f, 180f, -250f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// UVAnime (800, 150).
			/// </summary>
			public static mDesign Background = new mDesign(
				"UVAnime",
				new Vector3(0f, 0f, 10f),
				new Vector3(800f, 150f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// A "replace" descriptor at (-325, 100) with no atlas, scaled 0.85 by SkillScale.
			/// IconRightPos puts the mirrored place at x 225.
			/// </summary>
			public static mDesign Icon = new mDesign(
				"replace",
				new Vector3(-325f, 100f, 5f),
				new Vector3(420f, 560f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static Vector3 SkillScale = new Vector3(0.85f, 0.85f, 1f);
			public static Vector3 IconRightPos = new Vector3(225f, 0f, 5f);
			/// <summary>
			/// Right-pivoted at x 380 in size 128. Small below is Right-pivoted at x 328.
			/// </summary>
			public static mDesign Text = new mDesign(
				"replace",
				"MainFont",
				new Vector3(380f, -40f, -70f),
				new Vector3(700f, 180f, 1f),
				new mFont(128, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(6f, 6f), UILabel.Overflow.ResizeFreely),
				mLayout.color(),
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Small = new mDesign(
				"replace",
				"MainFont",
				new Vector3(328f, -120f, -70f),
				new Vector3(700f, 72f, 1f),
				new mFont(52, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(4f, 4f), UILabel.Overflow.ResizeFreely),
				mLayout.color(),
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// x -380 mirrors Text's x 380 with the same y of -40, but z is -55 where Text uses
			/// -70. TextSmallRightPos mirrors Small's 328 in the same way.
			/// </summary>
			public static Vector3 TextRightPos = new Vector3(-380f, -40f, -55f);
			public static Vector3 TextSmallRightPos = new Vector3(-328f, -120f, -55f);
			/// <summary>
			/// A -20° angle with a +20° start. AnimationTime is 3000.
			/// </summary>
			public static Vector3 Angle = new Vector3(0f, 0f, -20f);
			public static Vector3 AngleStart = new Vector3(0f, 0f, 20f);
			public static int AnimationTime = 3000;
			public static int Depth = 66;
		}

		/// <summary>
		/// スペシャル演出の設定
		/// </summary>
		public static class SpecialWindowLandscape
		{
			/// <summary>
			/// The landscape window at (0, 210, -250).
			/// </summary>
			public static mDesign Design = new mDesign(
				"SpecialWindowPanel",
				new Vector3(0f, 210f, -250f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// UVAnime at y 110, (1282, 100).
			/// </summary>
			public static mDesign Background = new mDesign(
				"UVAnime",
				new Vector3(0f, 110f, 10f),
				new Vector3(1282f, 100f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// The icon at (-490, -50). IconRightPos mirrors x to 490 but uses y 15.
			/// </summary>
			public static mDesign Icon = new mDesign(
				"replace",
				new Vector3(-490, -50f, 5f),
				new Vector3(360f, 480f, 1f),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static Vector3 SkillScale = new Vector3(0.8f, 0.8f, 1f);
			public static Vector3 IconRightPos = new Vector3(490f, 15f, 5f);
			/// <summary>
			/// Taking the Vector3s as position and size, the Right-pivoted text spans x -560 to
			/// 640.
			/// </summary>
			public static mDesign Text = new mDesign(
				"replace",
				"MainFont",
				new Vector3(640f, 30f, -70f),
				new Vector3(1200f, 180f, 1f),
				new mFont(128, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(6f, 6f), UILabel.Overflow.ResizeFreely),
				mLayout.color(),
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Small = new mDesign(
				"replace",
				"MainFont",
				new Vector3(630f, -60f, -70f),
				new Vector3(1200f, 72f, 1f),
				new mFont(52, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(4f, 4f), UILabel.Overflow.ResizeFreely),
				mLayout.color(),
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// TextRightPos (-640, 30, -70) mirrors Text's x with the same y and z.
			/// TextSmallRightPos mirrors Small's 630 at y -60.
			/// </summary>
			public static Vector3 TextRightPos = new Vector3(-640f, 30f, -70f);
			public static Vector3 TextSmallRightPos = new Vector3(-630f, -60f, -70f);
			/// <summary>
			/// ±5° in landscape. AnimationTime 3000 and Depth 66 match portrait.
			/// </summary>
			public static Vector3 Angle = new Vector3(0f, 0f, -5f);
			public static Vector3 AngleStart = new Vector3(0f, 0f, 5f);
			public static int AnimationTime = 3000;
			public static int Depth = 66;
		}
	}
}
