using UnityEngine;
using System.Collections.Generic;

namespace Setting {
	//メインループ
	public static class Main{		
		
		//公開暗号文字列
		public static string LocalCryptString_1 = "LOCAL_CRYPT_KEY_1";
		//開発暗号文字列
		public static string LocalCryptString_2 = "LOCAL_CRYPT_KEY_2";
		
		//アニメーション待ち時間
		public static WaitForSeconds AnimationWait = new WaitForSeconds(0.15f);
		//テスト用座標を格納しています
		public static Vector3 TestPosition = new Vector3(800.0f, 640.0f, 0.0f);
		
		//リソースフォルダのパス
		public static string mResourcePath = "mResource";
		
		/// <summary>
		/// Like mResourcePath, this is a bare relative name with no leading or trailing slash, so
		/// callers must add any separator when joining it to another path.
		/// </summary>
		public static string lobiRecPath = "LobiRec";
		
		//Texture検索パス
		public static string UITexture = "mResource/Texture";
		
		//アニメーションのフレーム数
		public static int AnimationFrameRate = 15;
		//スカウト一回の出現数
		public static int MultiScoutCount = 6;
		
		/*-------リソース読み込みセクション-------*/
		//全般で使うリソースはここに登録する
		public static mDefine[] DefineResource = new mDefine[] {
			new mDefine("UIAtlas","Atlas/BaseAtlas","BaseAtlas"),
			new mDefine("UIAtlas","Atlas/LoadingAtlas","LoadingAtlas"),
			new mDefine("UIFont", "Atlas/MainFont", "MainFont"),
			new mDefine("PageController","Controller/PageController"),
			new mDefine("GameController","Controller/GameController"),
			new mDefine("TitleController", "Controller/TitleController")
		};
		
		//SEは全部ここにパスを書く
		public static mDefine[] DefineSoundResource = new mDefine[] {
			new mDefine("AudioClip", "Material/Sound/Click01", "Click01"),
			new mDefine("AudioClip", "Material/Sound/Info", "Info")
		};
		
		//バンドルデータを利用する設定書くファイルパスは省略する
		//書いた場合はファイルパスを追加する
		public static mDefine[] DefineAssetResource = new mDefine[] {
			new mDefine("UIAtlas", "mainatlas.unity3d", "MainAtlas"),
			new mDefine("UIFont", "numfont.unity3d", "NumFont")
		};
		
		/// <summary>
		/// Entries follow the same pattern as DefineAssetResource: type name, bundle file name,
		/// then lookup name. The lookup name need not match the file, as with skillmove01.unity3d
		/// registered as "Title". The BGM keys "mainTheme_main" and "mainTheme_intro" used by
		/// Sound.BGMInit match the third arguments of the last two entries.
		/// </summary>
		public static mDefine[] DefineAssetSoundResource = new mDefine[] {
			new mDefine("AudioClip", "challenge.unity3d", "Challenge"),
			new mDefine("AudioClip", "close.unity3d", "Close"),
			new mDefine("AudioClip", "sequence.unity3d", "Sequence"),
			new mDefine("AudioClip", "quation.unity3d", "Quation"),
			new mDefine("AudioClip", "cure.unity3d", "StaminaCure"),
			new mDefine("AudioClip", "itemget.unity3d", "ItemGet"),
			new mDefine("AudioClip", "failed.unity3d", "Failed"),
			new mDefine("AudioClip", "rare.unity3d", "Rare"),
			new mDefine("AudioClip", "skillmove01.unity3d", "Title"),
			new mDefine("AudioClip", "maintheme_intro.unity3d", "mainTheme_intro"),
			new mDefine("AudioClip", "maintheme_main.unity3d", "mainTheme_main")
		};
		
		/// <summary>
		/// Uses the same three-part form as the entries above. Several lookup names here, such as
		/// ScoutMovie, TuningMovie and DangeonMovie, are spelled the same as entries in
		/// DefineMovieResource.
		/// </summary>
		public static mDefine[] DefineAssetMovieSoundResource = new mDefine[] {
			new mDefine("AudioClip", "scoutmovie.unity3d", "ScoutMovie"),
			new mDefine("AudioClip", "dangeonmovemovieend.unity3d", "DangeonMoveMovieEnd"),
			new mDefine("AudioClip", "dangeonmovemovieendtreasure.unity3d", "DangeonMoveMovieEndTreasure"),
			new mDefine("AudioClip", "dangeonmovie.unity3d", "DangeonMovie"),
			new mDefine("AudioClip", "dangeonmovemoviestart.unity3d", "DangeonMoveMovieStart"),
			new mDefine("AudioClip", "tuningmovie.unity3d", "TuningMovie")
		};
		
		/// <summary>
		/// The mResource prefix is written out as text rather than built from mResourcePath.
		/// Changing mResourcePath therefore leaves this path unchanged, and the same holds for
		/// UITexture, KeyboardManager, OVRFloor and SkyboxPath.
		/// </summary>
		public static string SplashScreenTex = "mResource/Splash";
		
		/// <summary>
		/// The second vector is 1280 by 1280. It is square and as long as the longer side of both
		/// the 800 by 1280 and the 1280 by 800 fade planes below, so it is the same in either
		/// orientation.
		/// </summary>
		public static mDesign SplashScreenDesign = new mDesign(
			"replace",
			new Vector3(0.0f,0.0f,0.0f),
			new Vector3(1280.0f,1280.0f,1.0f),
			mLayout.color());
		
		/// <summary>
		/// The collection initializer calls Add for each pair, so a repeated enum key would throw
		/// while Main's static fields are being set up. An indexer lookup with an enum value not
		/// listed here throws KeyNotFoundException. LargeImage is the one key whose AltImgAsset
		/// member has a different name, LImage.
		/// </summary>
		public static Dictionary<mLayout.AlternativeImageType,string> AlternativeImagePath = new Dictionary<mLayout.AlternativeImageType, string>(){
			{
				mLayout.AlternativeImageType.Music,
				www.AltImgAsset.Music
			},
			{
				mLayout.AlternativeImageType.MusicLand,
				www.AltImgAsset.MusicLand
			},
			{
				mLayout.AlternativeImageType.Chara,
				www.AltImgAsset.Chara
			},
			{
				mLayout.AlternativeImageType.Skill,
				www.AltImgAsset.Skill
			},
			{
				mLayout.AlternativeImageType.Fukubiki,
				www.AltImgAsset.Fukubiki
			},
			{
				mLayout.AlternativeImageType.Item,
				www.AltImgAsset.Item
			},
			{
				mLayout.AlternativeImageType.MusicIcon,
				www.AltImgAsset.MusicIcon
			},
			{
				mLayout.AlternativeImageType.ScoutMap,
				www.AltImgAsset.ScoutMap
			},
			{
				mLayout.AlternativeImageType.ScoutTicket,
				www.AltImgAsset.ScoutTicket
			},
			{
				mLayout.AlternativeImageType.Tuner,
				www.AltImgAsset.Tuner
			},
			{
				mLayout.AlternativeImageType.LargeImage,
				www.AltImgAsset.LImage
			},
			{
				mLayout.AlternativeImageType.Folder,
				www.AltImgAsset.Folder
			},
			{
				mLayout.AlternativeImageType.Movie,
				www.AltImgAsset.Movie
			},
			{
				mLayout.AlternativeImageType.Background,
				www.AltImgAsset.Background
			},
			{
				mLayout.AlternativeImageType.Landground,
				www.AltImgAsset.Landground
			},
			{
				mLayout.AlternativeImageType.MenuImage,
				www.AltImgAsset.MenuImage
			},
			{
				mLayout.AlternativeImageType.TutorialNyabe,
				www.AltImgAsset.TutorialNyabe
			},
			{
				mLayout.AlternativeImageType.TutorialWonder,
				www.AltImgAsset.TutorialWonder
			},
			{
				mLayout.AlternativeImageType.CutOut,
				www.AltImgAsset.CutOut
			},
			{
				mLayout.AlternativeImageType.GameBG,
				www.AltImgAsset.GameBG
			},
			{
				mLayout.AlternativeImageType.GameLBG,
				www.AltImgAsset.GameLBG
			},
			{
				mLayout.AlternativeImageType.UVAnime,
				www.AltImgAsset.UVAnime
			},
			{
				mLayout.AlternativeImageType.Speed,
				www.AltImgAsset.Speed
			},
			{
				mLayout.AlternativeImageType.Kiri,
				www.AltImgAsset.Kiri
			},
			{
				mLayout.AlternativeImageType.Prizm,
				www.AltImgAsset.Prizm
			},
			{
				mLayout.AlternativeImageType.Shop,
				www.AltImgAsset.Shop
			},
			{
				mLayout.AlternativeImageType.Tower,
				www.AltImgAsset.Tower
			},
			{
				mLayout.AlternativeImageType.TowerLand,
				www.AltImgAsset.TowerLand
			},
			{
				mLayout.AlternativeImageType.TowerEnt,
				www.AltImgAsset.TowerEnt
			},
			{
				mLayout.AlternativeImageType.TowerEntLand,
				www.AltImgAsset.TowerEntLand
			},
			{
				mLayout.AlternativeImageType.GameFront,
				www.AltImgAsset.GameFront
			},
			{
				mLayout.AlternativeImageType.GameFrontLand,
				www.AltImgAsset.GameFrontLand
			},
			{
				mLayout.AlternativeImageType.Gold,
				www.AltImgAsset.Gold
			},
			{
				mLayout.AlternativeImageType.PrizmPiece,
				www.AltImgAsset.PrizmPiece
			},
			{
				mLayout.AlternativeImageType.ColosseumLand,
				www.AltImgAsset.ColosseumLand
			}
		};
		
		
		//ムービー暗号化ファイルパス
		public static string[] DefineMovieResource = new string[] {
			"ScoutMovie",
			"TuningMovie",
			"DangeonMovie",
			"DangeonMoveMovieStart",
			"DangeonMoveMovieEnd",
			"DangeonClearMovie",
			"DangeonLoseMovie"
		};
		
		/// <summary>
		/// Holds the same seven movies in the same order as DefineMovieResource, and only the first
		/// two names gain the Landscape suffix. Index i therefore names the same movie in both
		/// arrays, so a caller choosing by orientation can keep the same index.
		/// </summary>
		public static string[] DefineMovieResourceLandscape = new string[] {
			"ScoutMovieLandscape",
			"TuningMovieLandscape",
			"DangeonMovie",
			"DangeonMoveMovieStart",
			"DangeonMoveMovieEnd",
			"DangeonClearMovie",
			"DangeonLoseMovie"
		};
		
		/// <summary>
		/// The four entries line up by position with DefineMovieENResource, so index 1 is the
		/// super-success tuning movie in both languages.
		/// </summary>
		public static string[] DefineMovieJPResource = new string[] {
			"ScoutRareJP",
			"TuningMovieSuperSuccessJP",
			"TuningMovieSuccessJP",
			"DangeonMoveMovieEndTreasureJP"
		};
		
		/// <summary>
		/// Only the first three names gain the Landscape suffix. The treasure movie at index 3 is
		/// the same name in portrait and landscape.
		/// </summary>
		public static string[] DefineMovieJPResourceLandscape = new string[] {
			"ScoutRareJPLandscape",
			"TuningMovieSuperSuccessJPLandscape",
			"TuningMovieSuccessJPLandscape",
			"DangeonMoveMovieEndTreasureJP"
		};
		
		/// <summary>
		/// The English counterpart of DefineMovieJPResource, with the same order and count of four.
		/// </summary>
		public static string[] DefineMovieENResource = new string[] {
			"ScoutRareEN",
			"TuningMovieSuperSuccessEN",
			"TuningMovieSuccessEN",
			"DangeonMoveMovieEndTreasureEN"
		};
		
		/// <summary>
		/// Like the Japanese landscape list, this keeps the portrait treasure movie name at index
		/// 3.
		/// </summary>
		public static string[] DefineMovieENResourceLandscape = new string[] {
			"ScoutRareENLandscape",
			"TuningMovieSuperSuccessENLandscape",
			"TuningMovieSuccessENLandscape",
			"DangeonMoveMovieEndTreasureEN"
		};
		
		//BGM暗号化ファイルパス
		public static mDefine[] DefineBGMResource = new mDefine[] {
		};
		
		//ゲーム終了遅延スリープ時間
		public static int ApplicationQuitTime = 250;
		
		//フリック判定感度
		public static int minDelta = 10;
		//ロングプレス判定時間
		public static float LongPressTime = 0.4f;
		
		//保存可能キー
		public static string[] SaveKeyInt = new string[]{
			"SettingSoundMute",
			"SettingVibrate",
			"SettingPlayingLevel",
			"SettingAnimation",
			"SettingKakutuki",
			"SettingTouchMode",
			"SettingLowFrame",
			"SettingSortModeChara",
			"SettingSortModeUser",
			"SettingSortModeRequest",
			"SettingSortModeSkill",
			"SettingSortModeItem",
			"SettingSortModeLobi",
			"UseUnit",
			"SettingSampleSound",
			"SettingSortModeMap",
			"SettingSortModeItemMap",
			"SettingSortModeItemTuner",
			"SettingSortModeMulti",
			"SettingSortModeLocation",
			"SettingTowerSeek",
			"SettngRichEffect"
		};
		//保存可能キー
		public static string[] SaveKeyFloat = new string[]{
			"SettingPlayVolume",
			"SettingBGMVolume",
			"SettingSEVolume",
			"UserTimingAdjust",
			"SettingPlayersSpeed2"
		};
		
		//保存可能キー
		public static string[] SaveKeyString = new string[]{
			"AccessTokenJP",
			"AccessTokenEN",
			"AccessTokenTEST",
			"Tutorial",
			"AllowMode",
			"MusicVSTarget",
			"MusicTowerTarget",
			"MusicVSFolder",
			"MusicTowerFolder",
			"MusicPracticeTarget",
			"MusicPracticeFolder",
			"DownloadList",
			"BaseDownloadList",
			"SettingTowerSeekID"
		};
		
		//保存可能キー
		public static string[] SaveKeyEncInt = new string[]{
		};
		
		/// <summary>
		/// Empty, like SaveKeyEncInt, so any loop over it does nothing. The save-key arrays are
		/// split by stored type (int, float, string) and by plain versus encrypted storage.
		/// </summary>
		public static string[] SaveKeyEncFloat = new string[]{
		};
		
		//保存可能キー
		public static string[] SaveKeyEncString = new string[]{
			"GameData",
			"TowerData",
			"CacheData",
			"BillingStatus",
			"PlayLogData"
		};
		
		/// <summary>
		/// Some names here, such as SettingPlayingLevel, SettingPlayVolume, SettingBGMVolume and
		/// SettingSEVolume, also appear in SaveKeyInt or SaveKeyFloat. A lookup by name can
		/// therefore hit more than one list.
		/// </summary>
		public static string[] PrefKeys = new string[]{
			"Mode",
			"MusicRank",
			"GachaRank",
			"GameMode",
			"GameResult",
			"FreeMusicID",
			"SearchText",
			"SearchCat",
			"StageMusicID",
			"MusicID",
			"MusicName",
			"MusicArtist",
			"MusicImage",
			"TotalPoint",
			"BonusPoint",
			"ClearTime",
			"Time",
			"MyLife",
			"EnemyLife",
			"Combo",
			"AdvID",
			"GameIsStage",
			"PlayID",
			"TutorialFreePlay",
			"TutorialTitle",
			"TutorialGameResult",
			"TutorialItemCode",
			"TutorialShop",
			"TutorialSetting",
			"TutorialStage",
			"TutorialTop",
			"TutorialMonsterEdit",
			"SettingPlayingLevel",
			"SettingPlayVolume",
			"SettingBGMVolume",
			"SettingSEVolume",
			"StagePositionX",
			"StagePositionY"
		};
		
		//新着 時間
		public static int NewTime = 60 * 60 * 24;
		
		//フェードテクスチャ設定
		public static mBackGround FadeTextureFront = new mBackGround(
			mBackGround.Type.Vertical,
			new mDesign("FrontBG",new Vector3(400.0f,640.0f,-500.0f)),
			new mDesign(
				"Plane",
				"MainAtlas",
				new Vector3(0.0f,0.0f,0.0f),
				new Vector3(800.0f,1280.0f,1.0f),
				ColorSet.Mono.black)
		);
		
		//フェードテクスチャ設定
		public static mBackGround FadeTextureBack = new mBackGround(
			mBackGround.Type.Vertical,
			new mDesign("BackBG",new Vector3(400.0f,640.0f,500.0f)),
			new mDesign(
				"Plane",
				"MainAtlas",
				new Vector3(0.0f,0.0f,0.0f),
				new Vector3(800.0f,1280.0f,1.0f),
				ColorSet.Mono.black)
		);
		
		//フェードテクスチャ設定
		public static mBackGround FadeTextureFrontLand = new mBackGround(
			mBackGround.Type.Vertical,
			new mDesign("FrontBG",new Vector3(400.0f,640.0f,-500.0f)),
			new mDesign(
				"Plane",
				"MainAtlas",
				new Vector3(0.0f,0.0f,0.0f),
				new Vector3(1280.0f,800.0f,1.0f),
				ColorSet.Mono.black)
		);
		
		//フェードテクスチャ設定
		public static mBackGround FadeTextureBackLand = new mBackGround(
			mBackGround.Type.Vertical,
			new mDesign("BackBG",new Vector3(400.0f,640.0f,500.0f)),
			new mDesign(
				"Plane",
				"MainAtlas",
				new Vector3(0.0f,0.0f,0.0f),
				new Vector3(1280.0f,800.0f,1.0f),
				ColorSet.Mono.black)
		);
		
		//入力フォームのカーソルを点滅
		public static mDesign KeyCursor = new mDesign(
			"Plane",
			"BaseAtlas",
			new Vector3(0.0f, 0.0f, 0.0f),
			new Vector3(1.0f, 1.0f, 1.0f),
			mLayout.color(ColorSet.Blue.c));
		
		/// <summary>
		/// Resource path under the mResource folder, again written out in full.
		/// </summary>
		public static string KeyboardManager = "mResource/KeyboardManager";
		public static string OVRFloor = "mResource/Plane";
		
		
		/// <summary>
		/// The Prizm, Gold, GoldNone and PrizmPiece groups each pair a name prefix, an icon pattern
		/// and text prefixes.
		/// </summary>
		public static string PrizmNamePrefix = "PrizmName";
		/// <summary>
		/// A string.Format pattern. For example, string.Format(PrizmIconPrefix, 3) yields
		/// "Prizm3.png".
		/// </summary>
		public static string PrizmIconPrefix = "Prizm{0}.png";
		public static string PrizmTextPrefix = "PrizmText";
		public static string PriceTextPrefix = "PriceText";
		
		public static string GoldNamePrefix = "GoldName";
		public static string GoldIconPrefix = "Gold{0}.png";
		public static string GoldTextPrefix = "GoldText";
		public static string GoldTextItemPrefix = "GoldItemText";
		
		/// <summary>
		/// This group has no item-text entry, unlike the Gold group above.
		/// </summary>
		public static string GoldNoneNamePrefix = "GoldNameNone";
		/// <summary>
		/// Identical to GoldIconPrefix, so the "none" variant resolves to the same icon file for
		/// the same argument.
		/// </summary>
		public static string GoldNoneIconPrefix = "Gold{0}.png";
		public static string GoldNoneTextPrefix = "GoldTextNone";
		
		public static string PrizmPieceNamePrefix = "PrizmPieceName";
		/// <summary>
		/// Formats like the other icon patterns: argument 2 gives "PrizmPiece2.png".
		/// </summary>
		public static string PrizmPieceIconPrefix = "PrizmPiece{0}.png";
		public static string PrizmPieceTextPrefix = "PrizmPieceText";
		public static string PricePieceTextPrefix = "PricePieceText";
		
		/// <summary>
		/// In-game placement sits slightly higher and farther away than the menu position: y 0.5
		/// against 0.3, and z 4.0 against 3.5.
		/// </summary>
		public static Vector3 OVRPosition = new Vector3(0.0f, 0.3f, 3.5f);
		public static Vector3 OVRPositionInGame = new Vector3(0.0f, 0.5f, 4.0f);
		public static float OVRScale = 2.5f;
		/// <summary>
		/// Each axis is 1/256, so 256 UI units become one world unit. For example, a 1280-unit-tall
		/// layout becomes 5 units tall at this scale.
		/// </summary>
		public static Vector3 OVRUIRootScale = new Vector3(1.0f/256.0f,1.0f/256.0f,1.0f/256.0f);
		public static Vector3 OVRAngle = new Vector3(0.0f, 0.0f, 0.0f);
		
		public static Vector3 OVRCameraPosition = new Vector3(0.0f, -0.35f, -0.5f);
		/// <summary>
		/// Only the Y component is non-zero: -80 degrees.
		/// </summary>
		public static Vector3 OVRCameraAngle = new Vector3(0.0f, -80.0f, 0.0f);
		/// <summary>
		/// The clip region is 825 by 1290, slightly larger than the 800 by 1280 portrait layout
		/// used by the fade planes.
		/// </summary>
		public static Vector2 OVRClip = new Vector2(825.0f, 1290.0f);
		/// <summary>
		/// The soft edge is 50 on X and 20 on Y, so the feathering is wider at the sides than at
		/// the top and bottom.
		/// </summary>
		public static Vector2 OVRClipSoft = new Vector2(50.0f, 20.0f);
		
		public static string ColosseumObj = "Movie/The_Aerial_Colosseum";
		public static string SkyboxPath = "mResource/SkyBox";
		
		/// <summary>
		/// Sets process-wide state from Main's settings and singletons. Every step overwrites a
		/// global value, so calling it again repeats the same assignments.
		/// </summary>
		public static void Init() {
			// Only Japanese selects the Japanese table. Every other value of lang falls through to
			// English.
			if(mResource.Instance.lang == mResource.Language.Japanese) {
				Localization.language = "Japanese";
			}
			else {
				Localization.language = "English";
			}
			mLayout.CameraSetting();
			
			// With NeverSleep the device does not dim or lock from inactivity while the app runs.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			// Turns IME composition off for text input globally, not just for one field.
			UnityEngine.Input.imeCompositionMode = IMECompositionMode.Off;
			
			// Records the rate reported by the current resolution, which is an integer in hertz,
			// for later use through mLayout.
			mLayout.RefreshRate = Screen.currentResolution.refreshRate;
			
			// Sets the target frame rate from Game.DefaultTargetFPS rather than from the refresh
			// rate just read.
			Application.targetFrameRate = Game.DefaultTargetFPS;
		}
		
		public static int AdjustiOS7Height() {
			int height = 0;
			return height;
		}
		
		public static Vector3 AdjustiOS7Vector() {
			Vector3 vec = Vector3.zero;
			return vec;
		}
		
	}
	
	/// <summary>
	/// The nested static classes only group values by feature. Fields are reached through full
	/// paths such as Drop.Item.NormalCount or Drop.Scout.ScoutUpper.
	/// </summary>
	public static class Drop {
		public static class Item {
			public static int NormalCount = 10;
			public static int RareCount = 1;
			public static int RareLevel = 10;
			public static int ItemLower = 5;
			public static int ItemUpper = 5;
			public static int ItemRanker = 3;
			
		}
		
		/// <summary>
		/// Holds a lower and upper pair: 0 and 5.
		/// </summary>
		public static class Scout {
			public static int ScoutLower = 0;
			public static int ScoutUpper = 5;
		}
	}
	
	/// <summary>
	/// All values are floats, so any product with them stays fractional until a caller rounds it.
	/// </summary>
	public static class FusionSetting {
		
		public static float NormalExp = 2.5f; // 経験値
		public static float NormalGold = 125.0f; // ゴールド
		public static float NormalGoldExp = 0.10f; // ゴールド経験値
		public static float NormalPrizm = 0.075f; // プリズム
		public static float NormalPrizmExp = 0.00003f; // プリズム経験値
		
		/// <summary>
		/// The Level, Plus and success groups repeat the Gold and Prizm pairing seen in the Normal
		/// fields.
		/// </summary>
		public static float LevelGold = 1.5f;
		public static float LevelPrizm = 1.2f;
		
		public static float PlusGold = 1.2f;
		/// <summary>
		/// PlusGoldPlus is 1000 while PlusPrizmPlus is 0.5, so the two sides of each pair are on
		/// very different magnitudes.
		/// </summary>
		public static float PlusGoldPlus = 1000.0f;
		public static float PlusPrizm = 1.2f;
		public static float PlusPrizmPlus = 0.5f;
		
		public static float LevelSuccess = 1.0f;
		public static float DropLevelSuccess = 1.75f;
		
		public static float PlusSuccess = 10.0f;
		public static float PlusSuccessStart = 20.0f;
		
		public static float EvoluteSuccess = 1.5f;
	}
	
	public static class Sound {
		
		/// <summary>
		/// These are ints, not 0-to-1 floats. A caller passing them to an API that takes a fraction
		/// must divide first; for example, 75 / 100f gives 0.75.
		/// </summary>
		public static int SourceVolume = 100;
		public static int BGMVolume = 25;
		public static int ShotVolume = 75;
		
		/// <summary>
		/// Game maps to null, so a caller must null-check the inner dictionary before reading
		/// "main" or "intro". A mode not listed here makes the indexer throw.
		/// </summary>
		public static Dictionary<ModeData.Mode,Dictionary<string,string>> BGMInit = new Dictionary<ModeData.Mode, Dictionary<string, string>>(){
			{
				ModeData.Mode.None,
				new Dictionary<string, string>(){
					{"main","mainTheme_main"},
					{"intro","mainTheme_intro"}
				}
			},{
				ModeData.Mode.Game,
				null
			}
		};
		
		/// <summary>
		/// Keyed by the same track names used as lookup names in the sound lists, such as
		/// "mainTheme_main". An unlisted name makes the indexer throw.
		/// </summary>
		public static Dictionary<string, int> BGMTempo = new Dictionary<string, int>(){
			{
				"mainTheme_main",
				124
			},
			{
				"endTheme",
				105
			}
		};
	}
	
	/// <summary>
	/// Starting values for a new user, tutorial content lists and a few fixed limits.
	/// </summary>
	public static class InitUserData {
		public static string TutorialMusicID = "M0000001";
		public static string AdjustMusicID = "M9999999";
		public static string GuestID = "guest@guest.example";
		public static string GuestKey = "GUEST_KEY_PLACEHOLDER";
		
		/// <summary>
		/// A format pattern: string.Format(InitUnit, 2) gives "Unit2".
		/// </summary>
		public static string InitUnit = "Unit{0}";
		/// <summary>
		/// The file name is the first ID in FirstEquipment with ".png" added.
		/// </summary>
		public static string InitImage = "C0000001.png";
		
		/// <summary>
		/// Five IDs, one per equipment slot.
		/// </summary>
		public static List<string> FirstEquipment = new List<string>(){
			"C0000001",//装備1
			"C0000002",//装備2
			"C0000003",//装備3
			"C0000014",//装備4
			"C0000015",//装備5
		};
		
		/// <summary>
		/// Also five entries, so a caller can pair position i here with slot i in the ID lists.
		/// </summary>
		public static List<int> SecondEquipment = new List<int>(){
			1,//装備1
			2,//装備2
			3,//装備3
			4,//装備4
			0,//装備5
		};
		
		/// <summary>
		/// Holds the same five IDs as FirstEquipment, rotated so that the third one comes first.
		/// </summary>
		public static List<string> ThirdEquipment = new List<string>(){
			"C0000003",//装備3
			"C0000014",//装備4
			"C0000015",//装備5
			"C0000001",//装備1
			"C0000002",//装備2
		};
		
		/// <summary>
		/// Same content as FirstEquipment, but it is a separate List instance, so changing one does
		/// not change the other.
		/// </summary>
		public static List<string> FirstScoutEquipment = new List<string>(){
			"C0000001",//装備1
			"C0000002",//装備2
			"C0000003",//装備3
			"C0000014",//装備4
			"C0000015",//装備5
		};
		
		/// <summary>
		/// Starts empty, so new users begin with no entries here.
		/// </summary>
		public static List<string> FirstAbility = new List<string>(){
		};
		
		// ﾋｬｸﾒｰﾄﾙ
		public static int LocationSearchArea = 100000;
		// 左上の緯度経度XY
		public static Vector2 TopLeftlocation = new Vector2(-5000f,5000f);
		// 右下の緯度経度XY
		public static Vector2 BottomRightlocation = new Vector2(5000f,-5000f);
		
		//最大セット数保持
		public static int MaxEquipSetCount = 5;
		
		//最大貰える金額
		public static int MaxBonusGold = 3000;
		
		//新着数
		public static int NewItemCount = 10;
		
		public static int PrizmOnePercent = 300;
		public static int PrizmTwoPercent = 50;
		
		//使用可能アイテム
		public static Dictionary<TutorialController.Mode,string> TutorialItem = new Dictionary<TutorialController.Mode,string>(){
			{TutorialController.Mode.Play,"S_P_Perf01"}
		};
		//動き一覧表示
		public static Dictionary<mParams.Attribution,string> TutorialSkillItem = new Dictionary<mParams.Attribution,string>(){
			{mParams.Attribution.NONE,"S_P_Perf01"},
			{mParams.Attribution.Light,"S_A_Light02"},
			{mParams.Attribution.Dark,"S_A_Dark02"},
			{mParams.Attribution.Fire,"S_A_Fire02"},
			{mParams.Attribution.Water,"S_A_Water02"},
			{mParams.Attribution.Leaf,"S_A_Leaf02"},
		};
		
		//最初に使用できる楽曲
		public static int TutorialMusicSelect = 5;
		/// <summary>
		/// Equal to TutorialMusicSelect, and each TutorialUserList entry below holds exactly five
		/// names. This lets a count of 5 cover every listed item.
		/// </summary>
		public static int TutorialUserSelect = 5;
		
		//サポーター設定
		public static int SupportFriendCount = 5;
		/// <summary>
		/// SupportCount and SupportGetCount are both 10, twice SupportFriendCount.
		/// </summary>
		public static int SupportCount = 10;
		public static int SupportGetCount = 10;
		
		// 背景素材
		public static string InitBGImage = "B0000001.jpg";
		
		// チュートリアル用称号指定
		public static Dictionary<TutorialController.Mode,string> TutorialUserTitle = new Dictionary<TutorialController.Mode, string>(){
			{TutorialController.Mode.VSPlay,"Beginner"},
			{TutorialController.Mode.Play,"Beginner"},
			{TutorialController.Mode.Skill,"Trial"}
		};
		
		// チュートリアル用楽曲リスト指定
		public static Dictionary<TutorialController.Mode,List<string>> TutorialUserList = new Dictionary<TutorialController.Mode, List<string>>() {
			{
				TutorialController.Mode.VSPlay,
				new List<string>(){
					"VSPlay01",
					"VSPlay02",
					"VSPlay03",
					"VSPlay04",
					"VSPlay05"
				}
			},
			{
				TutorialController.Mode.Play,
				new List<string>(){
					"VSPlay01",
					"VSPlay02",
					"VSPlay03",
					"VSPlay04",
					"VSPlay05"
				}
			},
			{
				TutorialController.Mode.Skill,
				new List<string>(){
					"CnPlay01",
					"CnPlay02",
					"CnPlay03",
					"CnPlay04",
					"CnPlay05"
				}
			}
		};
		
		// チュートリアル用称号指定
		public static Dictionary<TutorialController.Mode,string> TutorialMapTitle = new Dictionary<TutorialController.Mode, string>(){
			{TutorialController.Mode.Unit,"Beginner"},
			{TutorialController.Mode.Support,"Beginner"}
		};
		
		// チュートリアル用楽曲リスト指定
		public static Dictionary<TutorialController.Mode,List<string>> TutorialMapList = new Dictionary<TutorialController.Mode, List<string>>() {
			{
				TutorialController.Mode.Unit,
				new List<string>(){
					"T0000001"
				}
			},
			{
				TutorialController.Mode.Support,
				new List<string>(){
					"T0000001"
				}
			}
		};
		
		// タワー
		public static string InitTowerID = "BT0000001";
		
		// VR専用楽曲
		public static List<string> VRMusic = new List<string>(){
			"M0000022",
			"M0000023",
			"M0000045",
			"M0000005",
			"M0000060",
			"M0000035",
			"M0000061",
			"M0000062",
			"M0000063",
			"M0000064",
			"M0000065",
			"M0000066",
			"M0000067",
			"M0000068",
			"M0000073",
			"M0000074",
			"M0000075",
			"M0000076",
			"M0000077",
			"M0000078",
			"M0000079",
			"M0000080",
			"M0000083"
		};
		
		//スマートパス特典配布数
		public static int SmartPassPrizmPiece = 2;
	}
}
