/*
 * Holds the game's configuration as mutable public static fields in nested static classes. These
 * cover service addresses and keys, cache and network limits, shared wait objects, fallback image
 * names and a test label design. Test, JP and EN expose the same set of fields, so code can switch
 * between them by choosing a class, and the paths in each are built from that class's Base or
 * TestBase. Each class initializes its fields in declaration order before first use. Any code may
 * reassign a field at run time, since none is const or readonly.
 */
namespace Setting {
	using UnityEngine;

	public static class www {
		public static int CacheImage                                    = 3000;
		public static int CacheSound                                    = 1000;
		/// <summary>
		/// The asset bundle folder name is a single fixed value here and does not vary by platform
		/// within this class.
		/// </summary>
		public static string AssetBundleFolder                          = "Android";
		/// <summary>
		/// RSAPublicKey
		/// </summary>
		public static string SmartpathPublicKey                         = "YOUR_SMARTPASS_PUBLIC_KEY";
		public static string SmartpathPublicMainKey                    = "YOUR_SMARTPASS_PUBLIC_MAIN_KEY";
		/// <summary>
		/// Filter AccessURL
		/// </summary>
		public static string FilterURL                                  = "http://www.filter.example/mobile_domain";
		/// <summary>
		/// Wordpress url
		/// </summary>
		public static string TermURL                                    = "http://help.app.example/wp-content/contents/HelpMenu/Terms.html";
		/// <summary>
		/// Each address field in this group is used as it stands; only GooglePlayReviewURL is taken
		/// from another field.
		/// </summary>
		public static string PrivacyURL                                 = "http://www.app.example/wp-content/contents/HelpMenu/Privacy.html";
		public static string PrivacyURLSP                               = "http://www.app.example/wp-content/contents/HelpMenu/PrivacySP.html";
		public static string FriendURL                                  = "https://www.facebook.com/exampleapp/";
		public static string TallavanNetURL                               = "http://www.developer.example/apps/1481.html";
		public static string ShareHomeURL                               = "http://www.app.example/";
		public static string EGGURL                                     = "http://www.company.example";
		public static string NewInfomationURL                           = "http://www.app.example/";
		public static string GooglePlayURL                              = "https://play.google.com/store/apps/details?id=com.example.app";
		public static string AppStoreURL                                = "https://itunes.apple.com/app/idYOUR_APP_ID";
		/// <summary>
		/// Takes GooglePlayURL's value when the class initializes; reassigning GooglePlayURL later
		/// leaves this field unchanged, because only the string reference was copied.
		/// </summary>
		public static string GooglePlayReviewURL                        = GooglePlayURL;
		public static string AppStoreReviewURL                          = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_ID&pageNumber=0&sortOrdering=1&type=Purple+Software&mt=8";
		public static string ContactUs                                  = "https://docs.google.com/forms/d/YOUR_FORM_ID/viewform";
		/// <summary>
		/// TwitterAcount holds an account name rather than an address, unlike the fields around it.
		/// </summary>
		public static string TwitterAcount                              = "exampleapp_official";

		/// <summary>
		/// Wait
		/// </summary>
		public static WaitForSeconds WaitTime                           = new WaitForSeconds(0.1f);
		public static int TryCount                                      = 3600;
		public static float ImageWaitTime                               = 30;
		public static int FreeSpace                                     = 499;
		public static long MaxCacheFileSize                             = 999999;
		public static int MatchingMaxCount                              = 20;
		public static int MatchingTimeout                               = 10;
		public static int NetworkTimeout                                = 5;
		public static int PingTimeout                                   = 3000;
		public static int NetworkRandomStart                            = 0;
		public static int NetworkRandomEnd                              = 3;
		public static int MatchingPartyPointRange                       = 100;
		/// <summary>
		/// Like WaitTime, this WaitForSeconds object is created once and shared by every coroutine
		/// that yields it, so yielding it allocates nothing new.
		/// </summary>
		public static WaitForSeconds CommandBufferWaitTime              = new WaitForSeconds(1);
		/// <summary>
		/// Unlike the WaitForSeconds fields around it, this wait is a plain float, so callers must
		/// build their own wait from it; ImageWaitTime and BackEnableTime are plain floats as well.
		/// </summary>
		public static float NetworkBufferWaitTime                       = 5f;
		public static WaitForSeconds FileWaitTime                       = new WaitForSeconds(0.5f);
		public static WaitForSeconds DestroyWaitTime                    = new WaitForSeconds(0.5f);
		public static float BackEnableTime                              = 1f;
		public static int LogDay                                        = 30;

		/// <summary>
		/// Web Resource
		/// </summary>
		public static class Test {
			/// <summary>
			/// Each regional class starts with its own KiiInitializer value, ending in TEST here
			/// and in JP or EN in the other two.
			/// </summary>
			public static string KiiInitializer                             = "mResource/TEST";
			public static string KiiCloudAPPID                              = "YOUR_KII_APP_ID";
			public static string KiiCloudAPPKEY                             = "YOUR_KII_APP_KEY";
			public static string AccessKey                                  = "YOUR_ACCESS_KEY";
			/// <summary>
			/// Base and TestBase hold the same text as written, so every Test path matches what
			/// Base would give; changing TestBase alone moves only Json, Asset, Background and VR.
			/// </summary>
			public static string Base                                       = "http://www.app.example/wp-content/contents";
			public static string TestBase                                   = "http://www.app.example/wp-content/contents";
			/// <summary>
			/// These paths are joined from Base or TestBase during static initialization, which
			/// runs in declaration order. If a line is moved above Base, it reads Base as null, and
			/// Gate, for example, becomes just "/GoogleInApps.php".
			/// </summary>
			public static string Gate                                       = Base + "/GoogleInApps.php";
			public static string Json                                       = TestBase + "/json";
			public static string Img                                        = Base + "/thumb";
			public static string Chara                                      = Base + "/chara";
			public static string Artist                                     = Base + "/artist";
			public static string Map                                        = Base + "/map";
			public static string Ad                                         = Base + "/ad";
			public static string Sound                                      = Base + "/snd";
			public static string Asset                                      = TestBase + "/ast";
			public static string Movie                                      = Base + "/mov";
			public static string Background                                 = TestBase + "/bg";
			public static string Mode                                       = Base + "/mode";
			/// <summary>
			/// Skill and Item both end in /item, so they are equal strings; editing one leaves the
			/// other as it was.
			/// </summary>
			public static string Skill                                      = Base + "/item";
			public static string Item                                       = Base + "/item";
			/// <summary>
			/// VR and Asset are built from the same base and suffix, so they hold equal paths.
			/// </summary>
			public static string VR                                         = TestBase + "/ast";
			public static string Data                                       = Base + "/data";
			/// <summary>
			/// Twitter and Lobi are absolute addresses not joined to Base, so changing Base leaves
			/// them alone.
			/// </summary>
			public static string Twitter                                    = "https://pbs.twimg.com/profile_images";
			public static string Lobi                                       = "https://assets.nakamap.com/img/user";
		}
		/// <summary>
		/// JP matches Test except for KiiInitializer and for building Json, Asset, Background and
		/// VR from Base instead of TestBase.
		/// </summary>
		public static class JP {
			public static string KiiInitializer                             = "mResource/JP";
			public static string KiiCloudAPPID                              = "YOUR_KII_APP_ID"; 
			public static string KiiCloudAPPKEY                             = "YOUR_KII_APP_KEY";
			public static string AccessKey                                  = "YOUR_ACCESS_KEY";
			public static string Base                                       = "http://www.app.example/wp-content/contents";
			public static string TestBase                                   = "http://www.app.example/wp-content/contents";
			public static string Gate                                       = Base + "/GoogleInApps.php";
			public static string Json                                       = Base + "/json";
			public static string Img                                        = Base + "/thumb";
			public static string Chara                                      = Base + "/chara";
			public static string Artist                                     = Base + "/artist";
			public static string Map                                        = Base + "/map";
			public static string Ad                                         = Base + "/ad";
			public static string Sound                                      = Base + "/snd";
			public static string Asset                                      = Base + "/ast";
			public static string Movie                                      = Base + "/mov";
			public static string Background                                 = Base + "/bg";
			public static string Mode                                       = Base + "/mode";
			public static string Skill                                      = Base + "/item";
			public static string Item                                       = Base + "/item";
			public static string VR                                         = Base + "/ast";
			public static string Data                                       = Base + "/data";
			public static string Twitter                                    = "https://pbs.twimg.com/profile_images";
			public static string Lobi                                       = "https://assets.nakamap.com/img/user";
		}
		/// <summary>
		/// EN differs from JP only in its KiiInitializer value.
		/// </summary>
		public static class EN {
			public static string KiiInitializer                             = "mResource/EN";
			public static string KiiCloudAPPID                              = "YOUR_KII_APP_ID";
			public static string KiiCloudAPPKEY                             = "YOUR_KII_APP_KEY";
			public static string AccessKey                                  = "YOUR_ACCESS_KEY";
			public static string Base                                       = "http://www.app.example/wp-content/contents";
			public static string TestBase                                   = "http://www.app.example/wp-content/contents";
			public static string Gate                                       = Base + "/GoogleInApps.php";
			public static string Json                                       = Base + "/json";
			public static string Img                                        = Base + "/thumb";
			public static string Chara                                      = Base + "/chara";
			public static string Artist                                     = Base + "/artist";
			public static string Map                                        = Base + "/map";
			public static string Ad                                         = Base + "/ad";
			public static string Sound                                      = Base + "/snd";
			public static string Asset                                      = Base + "/ast";
			public static string Movie                                      = Base + "/mov";
			public static string Background                                 = Base + "/bg";
			public static string Mode                                       = Base + "/mode";
			public static string Skill                                      = Base + "/item";
			public static string Item                                       = Base + "/item";
			public static string VR                                         = Base + "/ast";
			public static string Data                                       = Base + "/data";
			public static string Twitter                                    = "https://pbs.twimg.com/profile_images";
			public static string Lobi                                       = "https://assets.nakamap.com/img/user";
		}
		/// <summary>
		/// Each value here is the value of the same-named field in AltImgAsset with mResource/ in
		/// front; for example, Chara is mResource/ followed by CharaIcon.
		/// </summary>
		public static class AltImg {
			public static string LImage = "mResource/LargeImageIcon";
			public static string Chara = "mResource/CharaIcon";
			public static string Skill = "mResource/SkillIcon";
			public static string Fukubiki = "mResource/FukubikiIcon";
			public static string Tuner = "mResource/TunerIcon";
			public static string ScoutMap = "mResource/ScoutMapIcon";
			public static string ScoutTicket = "mResource/ScoutTicketIcon";
			public static string Item = "mResource/ItemIcon";
			public static string MusicIcon = "mResource/MusicIcon";
			public static string Movie = "mResource/MovieLoad";
			// SCALE
			public static string Music = "mResource/ThumbLoad";
			public static string MusicLand = "mResource/ThumbLand";
			public static string Advertise = "mResource/AdvertiseLoad";
			public static string Folder = "mResource/FolderIcon";
			// GAME
			public static string Background = "mResource/ThumbBackground";
			public static string Landground = "mResource/ThumbLandground";
			public static string MenuImage = "mResource/MenuImage";
			public static string CutOut = "mResource/Cutout";
			public static string GameBG = "mResource/GameBackground";
			public static string GameLBG = "mResource/GameLandground";
			public static string UVAnime = "mResource/SpecialBG";
			public static string Speed = "mResource/Speed";
			public static string Kiri = "mResource/Kiri";
			// SHOP
			public static string Prizm = "mResource/PrizmIcon";
			public static string Shop = "mResource/ShopIcon";
			// TUTORIAL
			public static string TutorialNyabe = "mResource/TutorialNyabe";
			public static string TutorialWonder = "mResource/TutorialWonder";
			// TOWER DEFENSE
			public static string Tower = "mResource/TowerBG";
			public static string TowerLand = "mResource/TowerBGLandscape";
			public static string TowerEnt = "mResource/TowerEntranceBG";
			public static string TowerEntLand = "mResource/TowerEntranceBGLandscape";
			public static string ColosseumLand = "mResource/ColosseumBGLandscape";
		}
		/// <summary>
		/// Holds the same names as AltImg without the mResource/ prefix, plus four entries AltImg
		/// lacks.
		/// </summary>
		public static class AltImgAsset {
			public static string LImage = "LargeImageIcon";
			public static string Chara = "CharaIcon";
			public static string Skill = "SkillIcon";
			public static string Fukubiki = "FukubikiIcon";
			public static string Tuner = "TunerIcon";
			public static string ScoutMap = "ScoutMapIcon";
			public static string ScoutTicket = "ScoutTicketIcon";
			public static string Item = "ItemIcon";
			public static string MusicIcon = "MusicIcon";
			public static string Movie = "MovieLoad";
			// SCALE
			public static string Music = "ThumbLoad";
			public static string MusicLand = "ThumbLand";
			public static string Advertise = "AdvertiseLoad";
			public static string Folder = "FolderIcon";
			// GAME
			public static string Background = "ThumbBackground";
			public static string Landground = "ThumbLandground";
			public static string MenuImage = "MenuImage";
			public static string CutOut = "Cutout";
			public static string GameBG = "GameBackground";
			public static string GameLBG = "GameLandground";
			public static string UVAnime = "SpecialBG";
			public static string Speed = "Speed";
			public static string Kiri = "Kiri";
			// SHOP
			public static string Prizm = "PrizmIcon";
			public static string Shop = "ShopIcon";
			// TUTORIAL
			public static string TutorialNyabe = "TutorialNyabe";
			public static string TutorialWonder = "TutorialWonder";
			// TOWER DEFENSE
			public static string Tower = "TowerBG";
			public static string TowerLand = "TowerBGLandscape";
			public static string TowerEnt = "TowerEntranceBG";
			public static string TowerEntLand = "TowerEntranceBGLandscape";
			/// <summary>
			/// GameFront, GameFrontLand, Gold and PrizmPiece have no AltImg counterpart, so only
			/// code that reads AltImgAsset can reach them.
			/// </summary>
			public static string GameFront = "GameFront";
			public static string GameFrontLand = "GameFrontLand";
			public static string Gold = "GoldIcon";
			public static string PrizmPiece = "PrizmPieceIcon";
			public static string ColosseumLand = "ColosseumBGLandscape";
		}
		public static class ShareURL {
			public static string Facebook                               = "http://www.facebook.com";
			public static string Twitter                                = "http://www.twitter.com";
			public static string Line                                   = "http://www.line.com";
		}
		/// <summary>
		/// PCMaster, Edit and PC share the value 1, while Android and iPhone share the value 2.
		/// </summary>
		public static class DefaultPlayerID {
			public static string PCMaster                               = "1";
			public static string Edit                                   = "1";
			public static string PC                                     = "1";
			public static string Android                                = "2";
			public static string iPhone                                 = "2";
		}
	}
	public static class TestModule {
		/// <summary>
		/// Built when TestModule initializes, so Setting.ColorSet.Mono.black and mLayout.color()
		/// must already be usable at that point.
		/// </summary>
		public static mDesign TestString                                = new mDesign("replace", "MainFont",
																						new Vector3(395f, 625f, -55f),
																						new Vector3(800f, 500f, 1f),
																						new mFont(32,
																								  UILabel.Effect.Outline,
																								  Setting.ColorSet.Mono.black,
																								  new Vector2(2, 2)
																						),
																						mLayout.color(),
																						UIWidget.Pivot.TopRight,
																						mDesign.PositionType.RELATIVE);
		/// <summary>
		/// The {0} slot takes one argument through string.Format, which throws FormatException if
		/// none is given; the \n splits the result into two lines.
		/// </summary>
		public static string Text                                       = "TestMode\nAPICall={0}";
	}
}
