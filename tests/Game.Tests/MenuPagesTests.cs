using System;
using System.IO;
using System.Linq;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;
using static BootTests;

/// <summary>
/// The jobs of the Status, Item, Scout, Shop and Other menus as the
/// program joins them: a new user started by the start program (example/) reaches the Play page, then the footer,
/// the pages' lists and buttons and the windows' buttons are tapped, page after page. The Kii stand-in keeps the data.
/// </summary>
[Collection("Engine")]
public class MenuPagesTests
{
	/// <summary>The server (the Kii stand-in's store) of the running test; each new user's device is a folder of its own.</summary>
	static string server;

	/// <summary>The app on a device is started: the one running before is closed first (its preferences are saved to
	/// its own device).</summary>
	static void Device(string device)
	{
		Application.Quit();
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(Root(), "Resources"));
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.Combine(Root(), "content"));
		Environment.SetEnvironmentVariable("GAME_DATA", device);
		Environment.SetEnvironmentVariable("KII_DATA", server);
		BootTests.End();
		Start.Content();
		Start.Scene();
		BootTests.Started();
	}

	/// <summary>
	/// A fresh install (on a fresh server unless sameServer): the first scene, then a new user (example/newuser.txt,
	/// with the name given) to the Play page, beforeBattle (if any) run as the tutorial's battle starts. Returns the device's folder.
	/// </summary>
	internal static string NewUser(string name = "Taro", bool sameServer = false, Action beforeBattle = null)
	{
		string device = Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N"));
		if (!sameServer) server = Path.Combine(device, "kii");
		Device(device);
		BootTests.Made(name, !sameServer && beforeBattle == null, () => {
			foreach (string c in BootTests.NewUserCommands(name)) {
				if (c == "tap PlayStart") beforeBattle?.Invoke();
				Assert.True(Start.Do(c), c + "; windows " + Windows());
			}
		});
		device = Environment.GetEnvironmentVariable("GAME_DATA");
		server = Environment.GetEnvironmentVariable("KII_DATA");
		Played();
		return device;
	}

	/// <summary>The app started again on a device: the saved token logs the user in.</summary>
	static void Relaunch(string device)
	{
		Device(device);
		foreach (string c in new[] { "wait TouchToStart", "wait 300", "tap TouchToStart" }) Assert.True(Start.Do(c), c);
	}

	/// <summary>
	/// On the Play page, the app settings read at login (made on the empty server by UserData.NewAppData) get the Prizm
	/// piece cap the pages read (UserData.maxPrizmPiece), which that default lacks, as the operators would set it.
	/// </summary>
	static void Played()
	{
		Shown<PlayMD>();
		mResource.User.apps["MaxPrizmPiece"] = "9999";
	}

	// The open windows with their labels, e.g. "ErrorWindow[ERROR|network related exception|RETRY]".
	internal static string Windows()
	{
		return string.Join(" ", UnityEngine.Object.FindObjectsOfType<WindowController>().Select(w => (w.window == null ? "?" : w.window.GetType().Name)
			+ "[" + string.Join("|", w.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t))) + "]"));
	}

	static bool Ready()
	{
		return mResource.Status.chk(Setting.Flag.Control.Enable) && !mResource.Status.anime() && !mResource.Loading.isShow
			&& !Pages().nowPage.isInterrupt;
	}

	/// <summary>Waits until page T is shown and takes input, with no window open.</summary>
	internal static T Shown<T>() where T : PageModule
	{
		Assert.True(Until(() => Pages() != null && Pages().nowPage is T && Ready() && Windows() == ""),
			"no " + typeof(T).Name + "; page " + (Pages() == null || Pages().nowPage == null ? "none" : Pages().nowPage.GetType().Name) + ", windows " + Windows());
		Until(() => false, 10);
		return (T)Pages().nowPage;
	}

	/// <summary>A finger on what shows text (a button, a list entry), once it takes touches; e.g. the footer's "UnitPage".</summary>
	internal static void Tap(string text)
	{
		Assert.True(Start.Do("tap " + text), "nothing to tap: " + text + "; windows " + Windows() + "\n" + Start.Screen());
	}

	/// <summary>Waits for a window showing text and taps its button answer.</summary>
	internal static void Answer(string text, string answer)
	{
		Assert.True(Until(() => Windows().Contains(text) && mResource.Status.chk(Setting.Flag.Control.EnableWindow)), text + " never opened; open: " + Windows());
		Tap(answer);
		Assert.True(Until(() => !Windows().Contains(text)), text + " did not close on " + answer);
	}

	/// <summary>The objects of one of the user's buckets, as the server holds them.</summary>
	static KiiObject[] Objects(string bucket)
	{
		return KiiUser.CurrentUser.Bucket(bucket).Query(new KiiQuery()).ToArray();
	}

	static int Count(string bucket) { return Objects(bucket).Length; }

	/// <summary>
	/// A scout with gold. The map chosen on the Scout page, its gold button and the start take the map's 100
	/// gold; the character picked from the scouted ones and recruited joins the user's characters.
	/// </summary>
	[Fact]
	public void AGoldScoutTakesTheMapsGoldAndTheRecruitedCharacterJoins()
	{
		NewUser();
		mResource.User.gold = 1000;
		mResource.User.Update();
		int before = Count(Setting.Bucket.User.EquipmentList);
		string chosen = Scout();
		Assert.Equal(before + 1, Count(Setting.Bucket.User.EquipmentList));
		Assert.Contains(Objects(Setting.Bucket.User.EquipmentList), o => o.GetString("ID") == chosen && o.GetString("ParentID") == mResource.User.ID);
		mResource.User.Refresh();
		Assert.Equal(900, mResource.User.gold);
	}

	/// <summary>Scout, map 1, its gold button and the start; the first scouted character tapped and recruited. Returns its id.</summary>
	static string Scout()
	{
		Tap("ScoutPage");
		Shown<ScoutMD>();
		Tap("9998_T0000001");
		Shown<ScoutConfimationMD>();
		Tap("ScoutGoldButtonLabel");
		Answer("ScoutGoldUseConfimation", "Start");
		Assert.True(Until(() => mResource.Mode.isGetNow("SelectList")), "no scout; windows " + Windows());
		string chosen = mResource.Mode.now<string>("SelectList").Split(',')[0];
		Tap("9999_" + chosen);
		Answer("Recruit", "Recruit");
		// The scout guide's note (CLOSE) once the list's show has set its step (ScoutConfimationMD.setShow), else NO.
		Assert.True(Until(() => Windows().Contains("ScoutMemberSelected")), "no recruit; " + Windows());
		Answer("ScoutMemberSelected", Windows().Contains("Tutorial") ? "CLOSE" : "NO");
		Shown<PageModule>();
		return chosen;
	}

	/// <summary>Types text into the page's input box, tapped first, as a finger selects it.</summary>
	static void Type(string text)
	{
		Tap("UIInput");
		Assert.True(Start.Do("type " + text), "type " + text);
	}

	/// <summary>The item code CODE-AAAA-0001 typed as a user of the start can: the three boxes carry no name, so a tap
	/// reaches the last; a full box moves the focus on, from the last to the first.</summary>
	static void TypeCode()
	{
		Type("0001CODEAAAA");
	}

	/// <summary>
	/// The present word. Other, Gift, PresentWord: the word of the Present table (GIFTWORD, 5 Prizm) typed
	/// and submitted gives its Prizm once; the same word again is refused as used and gives nothing.
	/// </summary>
	[Fact]
	public void APresentWordGivesItsPrizmOnceAndIsRefusedTheSecondTime()
	{
		NewUser();
		int prizm = mResource.User.prizm_free;
		Tap("OtherPage");
		Shown<OtherMD>();
		Tap("GiftPage");
		Shown<OtherGiftMenuMD>();
		Tap("PresentWord");
		Shown<ItemPresentWordMD>();
		Type("GIFTWORD");
		Tap("Submit");
		Assert.True(Until(() => Pages().nowPage is ItemPresentWordMD && Ready() && mResource.User.prizm_free == prizm + 5), "no Prizm; windows " + Windows());
		Assert.Equal(1, Count(Setting.Bucket.User.ItemCodeList));

		Assert.True(Start.Do("back"));
		Shown<OtherGiftMenuMD>();
		Tap("PresentWord");
		Shown<ItemPresentWordMD>();
		Type("GIFTWORD");
		Tap("Submit");
		Answer("ThisWordUsed", "CLOSE");
		Assert.Equal(prizm + 5, mResource.User.prizm_free);
		Assert.Equal(1, Count(Setting.Bucket.User.ItemCodeList));
	}

	/// <summary>
	/// The item code. Other, Gift, ItemCode: the code of the Present and CodeList tables typed into its three
	/// boxes (CODE-AAAA-0001, 3 Prizm pieces) gives its pieces once; the same code again is refused as used.
	/// </summary>
	[Fact]
	public void AnItemCodeGivesItsPrizmPiecesOnceAndIsRefusedTheSecondTime()
	{
		NewUser();
		int pieces = mResource.User.prizm_piece;
		Tap("OtherPage");
		Shown<OtherMD>();
		Tap("GiftPage");
		Shown<OtherGiftMenuMD>();
		Tap("ItemCode");
		Shown<ItemCodeMD>();
		TypeCode();
		Tap("Submit");
		Assert.True(Until(() => Pages().nowPage is ItemCodeMD && Ready() && mResource.User.prizm_piece == pieces + 3), "no pieces; windows " + Windows());

		Assert.True(Start.Do("back"));
		Shown<OtherGiftMenuMD>();
		Tap("ItemCode");
		Shown<ItemCodeMD>();
		TypeCode();
		Tap("Submit");
		Answer("ThisCodeUsed", "CLOSE");
		Assert.Equal(pieces + 3, mResource.User.prizm_piece);
	}

	/// <summary>
	/// Buying Prizm. Shop, PrizmShop: the Prizm list of the store; a pack tapped and paid at the store (the test's
	/// own approval: the stand-in has no store) is logged and its receipt sent to the game's check, which refuses it even
	/// with a "0" where the content server's check would be: no Prizm is credited. The purchase's end, which the code
	/// shares with a verified one, shows "PrizmBought".
	/// </summary>
	[Fact]
	public void APaidPrizmPurchaseTheReceiptCheckRefusesCreditsNothing()
	{
		NewUser();
		int prizm = mResource.User.prizm_free + mResource.User.prizm_charge;
		string gate = Path.Combine(Root(), "content", "wp-content", "contents", "GoogleInApps.php");
		File.WriteAllText(gate, "0");
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("PrizmShop");
		Assert.True(Until(() => Windows().Contains("PrizmWindow") && mResource.Status.chk(Setting.Flag.Control.EnableWindow)), "no Prizm list; " + Windows());
		Unibiller.StandInOnlyApproveNextPurchase("""{"json":"{\"productId\":\"prizm005\",\"orderId\":\"GPA.1\",\"packageName\":\"app\",\"purchaseToken\":\"t1\"}"}""");
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(TextWriter.Synchronized(log));
		Tap("9999_prizm005");
		bool ended = Until(() => Count("PurchaseHistory") == 1 && !mResource.Status.chk(Setting.Flag.Process.PurchaseProcess) && !mResource.Loading.isShow);
		Console.SetOut(console);
		File.Delete(gate);
		Assert.True(ended, "the purchase did not end");
		Assert.Contains("Update NG", log.ToString()); // mResource.chkItemAndroidDataSend: the check refused the receipt
		Assert.Equal(prizm, mResource.User.prizm_free + mResource.User.prizm_charge);
		mResource.User.Refresh();
		Assert.Equal(prizm, mResource.User.prizm_free + mResource.User.prizm_charge);
		Answer("PrizmBought", "CLOSE");
		Shown<ShopMD>();
	}

	/// <summary>
	/// Refilling stamina. Shop, StaminaShop: the refill window's CURE spends one Prizm and fills the stamina.
	/// The user has spent stamina and holds Prizm (as after battles and a present).
	/// </summary>
	[Fact]
	public void AStaminaRefillSpendsOnePrizmAndFillsTheStamina()
	{
		NewUser();
		mResource.User.stamina = 10;
		mResource.User.prizm_free = 3;
		mResource.User.Update();
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("StaminaShop");
		Answer("StaminaResume", "CURE");
		Answer("StaminaCured", "CLOSE");
		Assert.Equal(mResource.User.maxStamina, mResource.User.stamina);
		Assert.Equal(2, mResource.User.prizm_free);
	}

	/// <summary>
	/// Exchanging Prizm pieces. Shop, PrizmExchange: 250 pieces give 2 Prizm for 200 pieces.
	/// </summary>
	[Fact]
	public void APrizmExchangeTurnsEachHundredPiecesIntoOnePrizm()
	{
		NewUser();
		mResource.User.prizm_piece = 250;
		mResource.User.Update();
		int prizm = mResource.User.prizm_free;
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("PrizmExchange");
		Shown<ShopPrizmExchangeMD>();
		Tap("PrizmExchangeLabel");
		Answer("PrizmExchangeConfimation", "YES");
		Answer("PrizmExchangeSuccess", "CLOSE");
		Assert.Equal(50, mResource.User.prizm_piece);
		Assert.Equal(prizm + 2, mResource.User.prizm_free);
	}

	/// <summary>
	/// The rewarded video. Shop, UnityAds: the page of a new user is on (the app data names the prizes,
	/// AdGetItem); with no ad filled (the stand-in fills none) its button draws at once: a Prizm or one of the prizes,
	/// kept on the server with the draw's time. A second try the same day finds the page off and its button idle.
	/// </summary>
	[Fact]
	public void TheDailyLotteryIsDrawnOnceWhenNoAdIsFilled()
	{
		NewUser();
		string[] lists = { Setting.Bucket.User.TunerList, Setting.Bucket.User.ScoutMapList, Setting.Bucket.User.AbilityList };
		int prizm = mResource.User.prizm_free, items = lists.Sum(Count);
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("UnityAds");
		Assert.True(Shown<ShopUnityAdsMD>().fukubikiEnable, "the video page is off");
		Tap("UnityAdsChallenge");
		Answer("UnityAdsGet", "CLOSE");
		Shown<ShopMD>();
		mResource.User.Refresh();
		Assert.True(mResource.User.prizm_free > prizm || lists.Sum(Count) == items + 1, "no prize");
		Assert.True(mResource.User.adTime > 0, "no AdShowTime");
		Tap("UnityAds");
		Assert.False(Shown<ShopUnityAdsMD>().fukubikiEnable, "the video page is on again the same day");
		Tap("UnityAdsChallenge");
		Assert.False(Until(() => Windows() != "", 1000), "a second draw: " + Windows());
	}

	/// <summary>
	/// The video page opened a second time: Shop, UnityAds, back, UnityAds, then the video finishes (its
	/// OnSuccess, which the ad stand-in never fills, called here): one prize is drawn, none more for the page left
	/// before. The odds are set to the prizes (no Prizm) for the draw, so the count is exact.
	/// </summary>
	[Fact]
	public void AFinishedVideoDrawsOnePrizeAfterTheVideoPageWasOpenedTwice()
	{
		NewUser();
		string[] lists = { Setting.Bucket.User.TunerList, Setting.Bucket.User.ScoutMapList, Setting.Bucket.User.AbilityList };
		int prizm = mResource.User.prizm_free, items = lists.Sum(Count);
		int one = Setting.InitUserData.PrizmOnePercent, two = Setting.InitUserData.PrizmTwoPercent;
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("UnityAds");
		Shown<ShopUnityAdsMD>();
		Assert.True(Start.Do("back"));
		Shown<ShopMD>();
		Tap("UnityAds");
		Shown<ShopUnityAdsMD>();
		Setting.InitUserData.PrizmOnePercent = Setting.InitUserData.PrizmTwoPercent = 0;
		try {
			mResource.UnityAds.OnSuccess.Invoke();
			Answer("UnityAdsGet", "CLOSE");
			Shown<ShopMD>();
			Until(() => false, 1000); // a second draw, if any, has time to land
		} finally {
			Setting.InitUserData.PrizmOnePercent = one;
			Setting.InitUserData.PrizmTwoPercent = two;
		}
		mResource.User.Refresh();
		Assert.Equal(1, lists.Sum(Count) - items + (mResource.User.prizm_free - prizm) / 2);
	}

	/// <summary>
	/// Buying a song. Shop, MusicShop, the artist, the song (M0000003, 3 Prizm), BUY: the price is paid and the
	/// song joins the user's songs.
	/// </summary>
	[Fact]
	public void BuyingASongPaysItsPriceAndAddsItToTheUsersSongs()
	{
		NewUser();
		mResource.User.prizm_free = 5;
		mResource.User.Update();
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("MusicShop");
		Shown<ShopArtistSelectMD>();
		Tap("9999_AR000001");
		Shown<ShopMusicSelectMD>();
		Tap("9998_M0000003");
		Answer("MusicBuyConfimation", "BUY");
		Answer("MusicBaught", "CLOSE");
		Assert.Equal(5 - Setting.Music.Data["M0000003"].music.price, mResource.User.prizm_free);
		Assert.Contains(Objects(Setting.Bucket.User.MusicFileList), o => o.GetString("ID") == "M0000003");
	}

	/// <summary>Another player's record in a song's ranking bucket, as the server keeps it (made from a CPU player of
	/// the tables).</summary>
	static void Player(string id, string name, string song, int rating)
	{
		KiiWrapperObject cpu = Setting.DummyUser.Data.Values.First(d => d.enable && !d.isEvent).get(1);
		KiiWrapperObject player = KiiWrapper.Bucket(song + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.Save).NewKiiObject();
		foreach (string key in cpu.Keys) player[key] = cpu[key];
		player["ID"] = id;
		player["Name"] = name;
		player["Rating"] = rating;
		player.Save(KiiWrapper.SaveLevel.Save);
	}

	/// <summary>
	/// A song's ranking. The song 曲1 (free) bought in the shop, its page opened from Item, MusicItem and its
	/// Ranking button: the players of that song are listed by rating, highest first.
	/// </summary>
	[Fact]
	public void ASongsRankingListsItsPlayersHighestRatingFirst()
	{
		NewUser();
		Player("RIVAL1", "Rival1", "M0000002", 200);
		Player("RIVAL2", "Rival2", "M0000002", 300);
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("MusicShop");
		Shown<ShopArtistSelectMD>();
		Tap("9999_AR000001");
		Shown<ShopMusicSelectMD>();
		Tap("9999_M0000002");
		Answer("MusicBuyConfimation", "BUY");
		Answer("MusicBaught", "CLOSE");
		// Item, MusicItem: the song list takes touches once its images are waited for; the artist's folder in the
		// middle, then the song beside the shop link: the arrow steps to it and the middle opens it.
		Tap("ItemPage");
		Shown<ItemMD>();
		BootTests.Do("tap MusicItem", "wait 600", "tap MusicListModule", "wait 600", "tap Triangle", "tap MusicListModule");
		Shown<OtherMusicMD>();
		Tap("Ranking");
		Shown<OtherMusicRankingMD>();
		string screen = Start.Screen();
		Assert.Contains("\"Rival2\"", screen);
		Assert.True(screen.IndexOf("\"Rival2\"") < screen.IndexOf("\"Rival1\""), screen);
	}

	/// <summary>
	/// The user name. Other, MyMenuPage, OtherUserNameChangePage: a name with an NG word of the table is refused;
	/// a good one, confirmed, is saved on the server and shown in the header.
	/// </summary>
	[Fact]
	public void ANewUserNameIsCheckedForNGWordsThenSavedAndShown()
	{
		NewUser();
		Tap("OtherPage");
		Shown<OtherMD>();
		Tap("MyMenuPage");
		Shown<OtherMyPageMenuMD>();
		Tap("OtherUserNameChangePage");
		Shown<OtherUserNameChangeMD>();
		Type("ngword");
		Tap("Submit");
		Answer("NGWordUserName", "CLOSE");
		Type("Hanako");
		Tap("Submit");
		Answer("InputUserNameConfimation", "YES");
		Answer("UserNameChangeSuccess", "CLOSE");
		Shown<OtherMD>();
		Assert.Equal("Hanako", Pages().headerModule.userName.text);
		mResource.User.Refresh();
		Assert.Equal("Hanako", mResource.User.name);
	}

	/// <summary>
	/// The full download. Other, OtherSettingPage, the download button, YES: the cache is emptied and every
	/// optional asset (here the songs' sound bundles of the content server) is downloaded to the device; the list of
	/// what is there is kept for the next start.
	/// </summary>
	[Fact]
	public void TheFullDownloadFetchesEverySongsSoundToTheDevice()
	{
		NewUser();
		Tap("OtherPage");
		Shown<OtherMD>();
		Tap("OtherSettingPage");
		Shown<OtherSettingMD>();
		Tap("DonwloadAssetUpdate");
		Answer("DownloadConfimation", "YES");
		Assert.True(Until(() => Windows().Contains("DownloadAssetSuccess"), 20000), "no download; windows " + Windows());
		Answer("DownloadAssetSuccess", "CLOSE");
		string[] kept = PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.DownloadList)).Split(',');
		foreach (FixedSetting.Music song in Setting.Music.Data.Values.Where(m => !string.IsNullOrEmpty(m.music.sound))) {
			Assert.Contains("S" + song.music.sound, kept);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, ("S" + song.music.sound).Replace(".mp3", ".unity3d").ToLower())), song.ID);
		}
	}

	/// <summary>
	/// The timing calibration. Other, OtherSettingPage, TimingAdjust: the calibration song's timing event opens
	/// the TimingAdjust window; a finger dragging its slider changes the user's timing, which is kept on the device and
	/// read at the next start, for the battles to come.
	/// </summary>
	[Fact]
	public void TheTimingDraggedInTheCalibrationIsKeptAfterARestart()
	{
		string device = NewUser();
		Tap("OtherPage");
		Shown<OtherMD>();
		Tap("OtherSettingPage");
		Shown<OtherSettingMD>();
		Tap("TimingAdjust");
		Assert.True(Start.Do("wait TimingAdjustExplain"), "no TimingAdjust window; windows " + Windows());
		Assert.True(Start.Do("drag UISlider 0.9"), Start.Screen());
		Assert.Contains("\"310\"", Start.Screen());
		Tap("Exit");
		Shown<PlayMD>();

		Relaunch(device);
		BootTests.Home();
		Assert.Equal(0.9f * 0.8f - mResource.Instance.AndroidSlideAdjustTime, mResource.Instance.UserAdjustTime, 3);
	}

	/// <summary>
	/// Help. Other, OtherHelpPage: a topic of the Help table opens its page in the web view window, which
	/// closes back onto the help list.
	/// </summary>
	[Fact]
	public void AHelpTopicOpensItsPageInTheWebView()
	{
		NewUser();
		Tap("OtherPage");
		Shown<OtherMD>();
		Tap("OtherHelpPage");
		Shown<OtherHelpMD>();
		Tap("9999_H0000001");
		Assert.True(Until(() => Windows().Contains("WebViewWindow")), "no web view; " + Windows());
		WebViewWindow web = (WebViewWindow)UnityEngine.Object.FindObjectsOfType<WindowController>().Single().window;
		Assert.Equal(Setting.Help.Data["H0000001"].help.url, web.url);
		Answer("WebViewWindow", "CLOSE");
		Shown<OtherHelpMD>();
	}

	/// <summary>
	/// Friends. Jiro's friend code registered by Taro on another device (Other, OtherFriendPage,
	/// OtherFriendRegisterPage) is a request on both sides; Jiro's next start on his device opens his received
	/// requests (the request's push); he allows it there, and both are friends.
	/// </summary>
	[Fact]
	public void AFriendRequestByCodeIsAllowedByTheOtherUserAndBothAreFriends()
	{
		string jiroDevice = NewUser("Jiro");
		string jiro = mResource.User.ID;
		NewUser("Taro", true);
		string taro = mResource.User.ID;
		Register(jiro);
		Assert.True(Friend(jiro).GetBoolean("PreRegist"));

		Relaunch(jiroDevice);
		Shown<OtherFriendRequestReceiveListMD>();
		Tap("Taro");
		Answer("OtherFriendRequestReceiveConfimation", "Allow");
		Answer("OtherFriendAddSuccess", "CLOSE");
		Assert.False(Friend(taro).GetBoolean("PreRegist"));
	}

	/// <summary>
	/// A sent request cancelled. Taro registers Jiro's friend code, then removes the request from his sent
	/// requests (OtherFriendRequestSendListPage): the request is gone.
	/// </summary>
	[Fact]
	public void ASentFriendRequestRemovedIsGone()
	{
		NewUser("Jiro");
		string jiro = mResource.User.ID;
		NewUser("Taro", true);
		Register(jiro);
		Shown<OtherFriendMenuMD>();
		Tap("OtherFriendRequestSendListPage");
		Shown<OtherFriendRequestSendListMD>();
		Tap("Jiro");
		Answer("OtherFriendRequestSendConfimation", "Remove");
		Answer("FriendRequestRemoveConfimation", "YES");
		Answer("OtherFriendRemoveSuccess", "CLOSE");
		Assert.Null(Friend(jiro));
	}

	/// <summary>
	/// A new user's friend list and message list, as the server keeps them: other players' clients, logged in, look in
	/// them and add to them (as Taro's does above with his request); a client that is not logged in is granted neither.
	/// </summary>
	[Fact]
	public void ANewUsersFriendAndMessageListsAreOpenToLoggedInPlayersOnly()
	{
		NewUser("Jiro");
		foreach (string bucket in new[] { Setting.Bucket.User.FriendList, Setting.Bucket.User.MessageList }) {
			string acl = File.ReadAllText(Path.Combine(server, "buckets", "user." + KiiUser.CurrentUser.ID + "." + bucket + ".json"));
			Assert.Contains("ANY_AUTHENTICATED_USER", acl);
			Assert.DoesNotContain("ANONYMOUS_USER", acl);
		}
	}

	/// <summary>Other, OtherFriendPage, OtherFriendRegisterPage: the friend code typed and the user found confirmed.</summary>
	internal static void Register(string code)
	{
		Tap("OtherPage");
		Shown<OtherMD>();
		Tap("OtherFriendPage");
		Shown<OtherFriendMenuMD>();
		Tap("OtherFriendRegisterPage");
		Shown<OtherFriendRegisterMD>();
		Type(code);
		Tap("Submit");
		Answer("OtherFriendRegisterComfimation", "Submit");
		Answer("OtherFriendRegisterSuccess", "CLOSE");
	}

	/// <summary>The user's friend record of another user, as the server holds it (null when there is none).</summary>
	static KiiObject Friend(string id)
	{
		return Objects(Setting.Bucket.User.FriendList).FirstOrDefault(o => o.GetString("ID") == id);
	}

	/// <summary>
	/// The unit. Status, UnitEdit, the second member, Exchange: the member list offers the user's other
	/// characters; the one picked takes that place in the unit and in the user's profile (UserMeta, kept on the
	/// device until the next battle sends it).
	/// </summary>
	[Fact]
	public void AMemberExchangedInTheUnitIsKeptInTheProfile()
	{
		NewUser();
		EquipmentData other = Exchanged();
		Assert.Equal(other.URI, mResource.User.chara.equipment[1].URI);
		Assert.Contains(other.URI + ":" + other.ID, mResource.User.meta.GetString("Equipment" + (mResource.User.useChara + 1)));
	}

	/// <summary>Status, UnitEdit, the second member, Exchange: the last character of the member list takes its place
	/// (which opens the tutorial's gate to the leader and the support). Returns that character.</summary>
	static EquipmentData Exchanged()
	{
		Tap("UnitPage");
		Shown<StatusMD>();
		Tap("UnitEdit");
		Shown<StatusUnitEditMD>();
		Tap("-5-0/UnitViewModule/Contents/CharactorIcon/Module/replace");
		Answer(Localization.Get("RemoveUnit"), "Exchange");
		Shown<StatusMemberSelectListMD>();
		EquipmentData other = TapIcon("DragContent/CharactorIcon");
		Answer("ExchangeAfter", "Exchange");
		Shown<StatusUnitEditMD>();
		return other;
	}

	/// <summary>
	/// The unit's support. Once a member has been exchanged (the tutorial's gate), UnitEdit's empty support slot
	/// opens the support list; another user picked and exchanged for the unit's placeholder becomes its support, saved
	/// to the server and there after a restart. The rebuilt page goes on: a page change and back, another member exchanged
	/// (the icons' pooled parts, given back as the old page goes, are handed out again).
	/// </summary>
	[Fact]
	public void ASupportPickedForTheUnitIsKeptAfterARestart()
	{
		NewUser("Hana");
		string hana = mResource.User.ID;
		string device = NewUser("Taro", true);
		Exchanged();
		Tap("-5-0/UnitViewModule/Contents/CharactorIcon/Module/SearchIcon");
		Shown<StatusSupportListMD>();
		Tap("Hana");
		Answer("ExchangeAfter", "Exchange");
		Shown<StatusUnitEditMD>();
		Exchanged();
		Tap("HomePage");
		Shown<PlayMD>();

		Relaunch(device);
		BootTests.Home();
		Assert.Equal(hana, mResource.User.chara.equipment.Single(e => e.isSupport).parentID);
		Assert.Contains(":" + hana + ":", mResource.User.meta.GetString("Equipment" + (mResource.User.useChara + 1)));
	}

	/// <summary>
	/// An unacquired drop. The tutorial's battle is played with no room in the user's abilities: its drop goes to
	/// the unacquired list (GameData.getDrop); with the room back, Item, UnacquireItem, the drop, Get: it joins the
	/// user's abilities and leaves the unacquired list.
	/// </summary>
	[Fact]
	public void AnUnacquiredGiftTakenJoinsTheUsersItems()
	{
		string drop = Setting.InitUserData.TutorialItem[TutorialController.Mode.Play];
		NewUser("Taro", false, () => { mResource.User.maxAbility = 0; mResource.User.Update(); });
		Assert.Empty(Objects(Setting.Bucket.User.AbilityList));
		Assert.Contains(Objects(Setting.Bucket.User.UnacquiredList), o => o.GetString("ID") == drop);
		mResource.User.maxAbility = 100;

		Tap("ItemPage");
		Shown<ItemMD>();
		Tap("UnacquireItem");
		Shown<ItemUnacquireMD>();
		Tap("9999_" + drop);
		Answer("ItemUnacquireWindow", "Get");
		Answer("ItemAddSuccess", "CLOSE");
		Assert.Empty(Objects(Setting.Bucket.User.UnacquiredList));
		Assert.Contains(Objects(Setting.Bucket.User.AbilityList), o => o.GetString("ID") == Setting.Item.Data[drop].item.dataID);
	}

	/// <summary>
	/// Fusion. A character scouted (every first character is in one of the units, which can't be material);
	/// Status, Fusion: the leader chosen as the base and the scouted one as the material, the gold button and the
	/// start: gold (no Prizm) is paid, the base gains experience and the material is used up.
	/// </summary>
	[Fact]
	public void AFusionPaysItsGoldFeedsTheMaterialToTheBaseAndUsesItUp()
	{
		NewUser();
		mResource.User.gold = 5000;
		mResource.User.Update();
		Scout();
		int gold = mResource.User.gold, prizm = mResource.User.prizm_free;
		Tap("UnitPage");
		Shown<StatusMD>();
		Tap("Fusion");
		Shown<StatusFusionMD>();
		Tap("FusionBaseIcon");
		Shown<StatusFusionBaseSelectMD>();
		EquipmentData fed = TapIcon("DragContent/CharactorIcon");
		Answer("Select", "Select");
		Shown<StatusFusionMD>();
		Tap("FusionMaterialIcon");
		Shown<StatusFusionMaterialSelectMD>();
		EquipmentData material = TapIcon("CharactorIcon/Module/Option"); // the new one: the others are in units
		Answer("Add", "Add");
		Assert.True(Start.Do("back"));
		Shown<StatusFusionMD>();
		Tap("FusionGoldButtonLabel");
		Answer("FusionGoldUseConfimation", "Start");
		Answer("FusionConfimation", "YES");
		Assert.True(Until(() => Windows().Contains("Fusion") && !Windows().Contains("FusionConfimation")), "no fusion; " + Windows());
		Results();
		Shown<StatusFusionMD>();
		// The material is used up at once, or, when the fused character has more skills than slots, once the skills kept
		// are confirmed on the page that is rebuilt for that choice.
		Func<bool> choosing = () => UnityEngine.Object.FindObjectsOfType<GenericButton>().Any(b => b.functionName == "setSkillSubmit");
		Assert.True(Until(() => choosing() || !Objects(Setting.Bucket.User.EquipmentList).Any(o => o.Uri.ToString().EndsWith("/" + material.URI))), "the material is kept and no skill choice shows");
		if (choosing()) {
			// The fused character has more skills than slots: the skills kept (those chosen at first) are confirmed.
			Tap("Next");
			Answer("FusionSkillSelectConfimation", "CLOSE");
			Shown<StatusFusionMD>();
			Tap("Submit");
			Answer("FusionSkillConfimation", "YES");
			Results();
			Shown<StatusFusionMD>();
		}
		Assert.True(mResource.User.gold < gold);
		Assert.Equal(prizm, mResource.User.prizm_free);
		KiiObject[] characters = Objects(Setting.Bucket.User.EquipmentList);
		Assert.DoesNotContain(characters, o => o.Uri.ToString().EndsWith("/" + material.URI));
		Assert.True(characters.Single(o => o.Uri.ToString().EndsWith("/" + fed.URI)).GetLong("Exp") > fed.exp);
	}

	/// <summary>Taps through the windows of results shown one after another (Next, then CLOSE on the last).</summary>
	static void Results()
	{
		for (string shown; (shown = Windows()) != "";) {
			Tap(shown.Contains("|Next]") ? "Next" : "CLOSE");
			Assert.True(Until(() => Windows() != shown), "the results stopped at " + shown);
		}
	}

	/// <summary>Taps the character icon named so (the last of its list) and returns its character.</summary>
	static EquipmentData TapIcon(string target)
	{
		Assert.True(Start.Do("wait " + target), "no " + target + "\n" + Start.Screen());
		EquipmentData chara = Start.Find(target).GetComponent<CharactorIcon>().data;
		Tap(target);
		return chara;
	}

	/// <summary>Other, MyMenuPage, EmailRegisterPage: the address typed and submitted.</summary>
	static void RegisterEmail(string address)
	{
		Tap("OtherPage");
		Shown<OtherMD>();
		Tap("MyMenuPage");
		Shown<OtherMyPageMenuMD>();
		Tap("EmailRegisterPage");
		Shown<OtherEmailChangeMD>();
		Type(address);
		Tap("Submit");
	}

	/// <summary>
	/// The e-mail address. Registered by one user (Other, MyMenuPage, EmailRegisterPage) it is the account's
	/// address on the server; another user who gives the same address is refused.
	/// </summary>
	[Fact]
	public void AnEmailAddressRegisteredIsTheAccountsAndNoOtherUserCanTakeIt()
	{
		NewUser("Jiro");
		RegisterEmail("jiro@mail.example");
		Answer("Success", "CLOSE");
		Assert.Equal("jiro@mail.example", KiiUser.CurrentUser.Email);

		NewUser("Taro", true);
		RegisterEmail("jiro@mail.example");
		Answer("EmailChangeErrorDuplicate", "CLOSE");
		Assert.Null(KiiUser.CurrentUser.Email);
	}

	/// <summary>
	/// Taking the account over to another device. The user has registered an address; on the new device the
	/// title's TakeOver opens the password reset, whose mail (the Kii stand-in's mail folder) brings a new password;
	/// logged in with it, the device plays as that user.
	/// </summary>
	[Fact]
	public void AnAccountIsTakenOverOnANewDeviceWithTheResetPassword()
	{
		NewUser("Jiro");
		string jiro = mResource.User.ID;
		RegisterEmail("jiro@mail.example");
		Answer("Success", "CLOSE");

		Device(Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N")));
		foreach (string c in new[] { "wait TouchToStart", "wait 300", "tap TakeOver" }) Assert.True(Start.Do(c), c);
		Shown<PassResetMD>();
		Type("jiro@mail.example");
		Tap("Submit");
		Answer("PassResetSuccess", "CLOSE");
		Shown<GuestLoginMD>();
		string mail = File.ReadAllText(Path.Combine(server, "mail", "jiro@mail.example.txt"));
		Type(mail.Substring(mail.LastIndexOf(' ') + 1).Trim());
		Tap("Submit");
		Answer("DownloadAssetConfimation", "SkipDownload");
		Answer("DownloadAssetSkip", "CLOSE");
		Answer("LoginSuccess", "CLOSE");
		Assert.True(Until(() => Pages().nowPage is PlayMD), "no Play page; " + Windows());
		Assert.Equal(jiro, mResource.User.ID);
		Assert.Equal("Jiro", Pages().headerModule.userName.text);
	}

	/// <summary>
	/// An ability item. The user holds the one the tutorial's battle dropped (a skill's); Item,
	/// AbilityItem, the item, Learn, a member without it, an empty skill slot, Learn: the member has the ability and the
	/// item is used up.
	/// </summary>
	[Fact]
	public void AnAbilityItemTaughtToAMemberIsLearnedAndUsedUp()
	{
		NewUser();
		string ability = Setting.Item.Data[Setting.InitUserData.TutorialItem[TutorialController.Mode.Play]].item.dataID;

		Tap("ItemPage");
		Shown<ItemMD>();
		Tap("AbilityItem");
		Shown<ItemAbilityMD>();
		Tap("SkillIcon");
		Shown<ItemAbilityDetailMD>();
		Tap("Learn");
		Shown<ItemAbilityMemberSelectMD>();
		EquipmentData member = TapIcon("DragContent/CharactorIcon");
		Assert.DoesNotContain(member.abilityOrigin, a => a.ID == ability);
		Assert.True(Until(() => Windows().StartsWith("CharactorInfomationWindow") && mResource.Status.chk(Setting.Flag.Control.EnableWindow)), Windows());
		Tap("AddIcon");
		Answer("SkillExchangeWindow", "Learn");
		Answer("AbilitySet", "CLOSE");
		Assert.Empty(Objects(Setting.Bucket.User.AbilityList));
		Assert.Contains(ability, Objects(Setting.Bucket.User.EquipmentList).Single(o => o.Uri.ToString().EndsWith("/" + member.URI)).GetString("Ability"));
	}

	/// <summary>
	/// An ability that another device of the user has taught meanwhile: gone from the server, still in this device's
	/// list. Status, UnitEdit, a member exchanged, the leader, its empty skill slot, the ability, Learn: the server
	/// refuses to delete it, the error shows, and the leader keeps the skills it had, on the server and in the unit.
	/// </summary>
	[Fact]
	public void AnAbilityUsedUpOnAnotherDeviceIsNotLearnedByTheLeader()
	{
		NewUser();
		string ability = Setting.Item.Data[Setting.InitUserData.TutorialItem[TutorialController.Mode.Play]].item.dataID;
		EquipmentData leader = mResource.User.chara.equipment[0];
		Func<string> saved = () => Objects(Setting.Bucket.User.EquipmentList).Single(o => o.Uri.ToString().EndsWith("/" + leader.URI)).GetString("Ability");
		string before = saved();
		Objects(Setting.Bucket.User.AbilityList).Single().Delete(); // as the other device's Learn does
		Exchanged();
		Tap("-5-0/UnitViewModule/Contents/Leader/CharactorIcon/Module/replace");
		Tap("AddIcon");
		Shown<StatusAbilitySelectMD>();
		Tap("SkillIcon");
		Answer("SkillExchangeWindow", "Learn");
		Assert.True(Until(() => Windows().Contains("OBJECT_NOT_FOUND")), Windows());
		Until(() => saved() == before);
		Assert.Equal(before, saved());
		Assert.DoesNotContain(mResource.User.chara.equipment.Single(e => e.URI == leader.URI).abilityOrigin, a => a.ID == ability);
	}

	/// <summary>
	/// The same through the Item page. Status, UnitEdit, a member exchanged (the last of the member list joins the
	/// unit); Item, AbilityItem, the ability, Learn, that member, its empty skill slot, Learn: the server refuses to
	/// delete it, the error shows, and the member keeps the skills it had, on the server and in the unit.
	/// </summary>
	[Fact]
	public void AnAbilityUsedUpOnAnotherDeviceIsNotLearnedThroughTheItemPage()
	{
		NewUser();
		string ability = Setting.Item.Data[Setting.InitUserData.TutorialItem[TutorialController.Mode.Play]].item.dataID;
		Objects(Setting.Bucket.User.AbilityList).Single().Delete(); // as the other device's Learn does
		EquipmentData member = Exchanged();
		Func<string> saved = () => Objects(Setting.Bucket.User.EquipmentList).Single(o => o.Uri.ToString().EndsWith("/" + member.URI)).GetString("Ability");
		string before = saved();
		Tap("ItemPage");
		Tap("AbilityItem");
		Tap("SkillIcon");
		Tap("Learn");
		Shown<ItemAbilityMemberSelectMD>();
		Assert.Equal(member.URI, TapIcon("DragContent/CharactorIcon").URI);
		Assert.True(Until(() => Windows().StartsWith("CharactorInfomationWindow") && mResource.Status.chk(Setting.Flag.Control.EnableWindow)), Windows());
		Tap("AddIcon");
		Answer("SkillExchangeWindow", "Learn");
		Assert.True(Until(() => Windows().Contains("OBJECT_NOT_FOUND")), Windows());
		Until(() => saved() == before);
		Assert.Equal(before, saved());
		Assert.DoesNotContain(mResource.User.chara.equipment.Single(e => e.URI == member.URI).abilityOrigin, a => a.ID == ability);
	}

	/// <summary>
	/// A character's skills. Status, UnitEdit, a member exchanged (the tutorial's gate), the leader: its window
	/// shows the character; its skill 1 (AB0001),
	/// RemoveSkill, confirmed in the pay window: one Prizm is paid and the leader no longer has the skill. (EquipList's
	/// icons carry one name each, so a tap there names only the last, a character with no skill 1.)
	/// </summary>
	[Fact]
	public void RemovingASkillOfTheLeaderCostsOnePrizm()
	{
		NewUser();
		mResource.User.prizm_free = 3;
		mResource.User.Update();
		EquipmentData leader = mResource.User.chara.equipment[0];
		Exchanged();
		Tap("-5-0/UnitViewModule/Contents/Leader/CharactorIcon/Module/replace");
		Tap("SkillIcon/Star1"); // skill 1, after the leader skill
		Answer("SkillInfomationWindow", "RemoveSkill");
		Answer("SkillRemoveConfimation", "RemoveSkill");
		Answer("SkillRemoved", "CLOSE");
		Assert.Equal(2, mResource.User.prizm_free);
		Assert.DoesNotContain("AB0001", Objects(Setting.Bucket.User.EquipmentList).Single(o => o.Uri.ToString().EndsWith("/" + leader.URI)).GetString("Ability"));
	}

}
