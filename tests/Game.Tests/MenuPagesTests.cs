using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the Status, Item, Scout, Shop and Other menus (shared/gaps/boot-and-jobs.md §7, jobs 22-38) as the
/// program joins them: a new user started by the start program (example/) reaches the Play page, then the footer,
/// the pages' lists and buttons and the windows' buttons are tapped, page after page. The Kii stand-in keeps the data.
/// </summary>
[Collection("Engine")]
public class MenuPagesTests
{
	static string Root()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "example", "newuser.txt"))) return d.FullName;
		throw new DirectoryNotFoundException("example/newuser.txt");
	}

	/// <summary>
	/// A fresh install: the first scene, then a new user (example/newuser.txt) to the Play page. The app settings read
	/// at login (made on the empty server by UserData.NewAppData) get the Prizm piece cap the pages read
	/// (UserData.maxPrizmPiece), which that default lacks, as the operators would set it.
	/// </summary>
	static void NewUser()
	{
		string device = Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(Root(), "Resources"));
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.Combine(Root(), "content"));
		Environment.SetEnvironmentVariable("GAME_DATA", device);
		Environment.SetEnvironmentVariable("KII_DATA", Path.Combine(device, "kii"));
		EngineLoop.Reset();
		Start.Content();
		Start.Scene();
		foreach (string c in File.ReadAllLines(Path.Combine(Root(), "example", "newuser.txt"))) Assert.True(Start.Do(c), c);
		Shown<PlayMD>();
		mResource.User.apps["MaxPrizmPiece"] = "9999";
	}

	static PageController Pages() { return UnityEngine.Object.FindObjectOfType<PageController>(); }

	/// <summary>Frames until done, each a millisecond long at least (the page loads run on mTaskManager's threads).</summary>
	static bool Until(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames; i++) {
			if (done()) return true;
			EngineLoop.Frame();
			System.Threading.Thread.Sleep(1);
		}
		return done();
	}

	// The open windows with their labels, e.g. "ErrorWindow[ERROR|network related exception|RETRY]".
	static string Windows()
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
	static T Shown<T>() where T : PageModule
	{
		Assert.True(Until(() => Pages() != null && Pages().nowPage is T && Ready() && Windows() == ""),
			"no " + typeof(T).Name + "; page " + (Pages() == null || Pages().nowPage == null ? "none" : Pages().nowPage.GetType().Name) + ", windows " + Windows());
		Until(() => false, 10);
		return (T)Pages().nowPage;
	}

	/// <summary>A finger on what shows text (a button, a list entry), once it takes touches; e.g. the footer's "UnitPage".</summary>
	static void Tap(string text)
	{
		Assert.True(Start.Do("tap " + text), "nothing to tap: " + text + "; windows " + Windows() + "\n" + Start.Screen());
	}

	/// <summary>Waits for a window showing text and taps its button answer.</summary>
	static void Answer(string text, string answer)
	{
		Assert.True(Until(() => Windows().Contains(text) && mResource.Status.chk(Setting.Flag.Control.EnableWindow)), text + " never opened; open: " + Windows());
		Tap(answer);
		Assert.True(Until(() => !Windows().Contains(text)), text + " did not close on " + answer);
	}

	static int Count(string bucket)
	{
		return KiiWrapperUser.Bucket(bucket, KiiWrapper.SaveLevel.Save).Count(string.Empty);
	}

	/// <summary>
	/// Job 25: a scout with gold. The map chosen on the Scout page, its gold button and the start take 100 gold;
	/// the character picked from the scouted ones and recruited joins the user's characters.
	/// </summary>
	[Fact]
	public void AGoldScoutTakesTheMapsGoldAndTheRecruitedCharacterJoins()
	{
		NewUser();
		mResource.User.gold = 1000;
		mResource.User.Update();
		int before = Count(Setting.Bucket.User.EquipmentList);

		Tap("ScoutPage");
		Shown<ScoutMD>();
		Tap("9998_T0000001");
		Shown<ScoutConfimationMD>();
		Tap("ScoutGoldButtonLabel");
		Answer("ScoutGoldUseConfimation", "Start");
		Assert.True(Until(() => mResource.Mode.isGetNow("SelectList")), "no scout; windows " + Windows());
		Assert.Equal(900, mResource.User.gold);
		string chosen = mResource.Mode.now<string>("SelectList").Split(',')[0];

		Pages().nowPage.SendMessage("setSelect", chosen);
		Answer(Localization.Get("Recruit"), "Recruit");
		Answer("ScoutMemberSelected", "NO");
		Shown<ScoutMD>();
		Assert.Equal(before + 1, Count(Setting.Bucket.User.EquipmentList));
		mResource.User.Refresh();
		Assert.Equal(900, mResource.User.gold);
	}
	/// <summary>Types text into the page's first input box (tapped first, as a finger selects it); typing on past a
	/// full box goes on in the next, as the boxes move the focus.</summary>
	static void Type(string text)
	{
		UIInput box = UnityEngine.Object.FindObjectsOfType<UIInput>().First();
		Assert.True(UICamera.Click(box.gameObject), "no input");
		Assert.True(Start.Do("type " + text), "type " + text);
	}

	/// <summary>
	/// Job 35: the present word. Other, Gift, PresentWord: the word of the Present table (GIFTWORD, 5 Prizm) typed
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
	/// Job 35: the item code. Other, Gift, ItemCode: the code of the Present and CodeList tables typed into its three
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
		Type("CODEAAAA0001");
		Tap("Submit");
		Assert.True(Until(() => Pages().nowPage is ItemCodeMD && Ready() && mResource.User.prizm_piece == pieces + 3), "no pieces; windows " + Windows());

		Assert.True(Start.Do("back"));
		Shown<OtherGiftMenuMD>();
		Tap("ItemCode");
		Shown<ItemCodeMD>();
		Type("CODEAAAA0001");
		Tap("Submit");
		Answer("ThisCodeUsed", "CLOSE");
		Assert.Equal(pieces + 3, mResource.User.prizm_piece);
	}

	/// <summary>
	/// Job 29: buying Prizm. Shop, PrizmShop: the Prizm list of the store; a pack tapped goes to the store, which
	/// (the stand-in has none) ends it unpaid: no Prizm is credited and the list stays open until closed.
	/// </summary>
	[Fact]
	public void APrizmPurchaseTheStoreLeavesUnpaidCreditsNothing()
	{
		NewUser();
		int prizm = mResource.User.prizm_free + mResource.User.prizm_charge;
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("PrizmShop");
		Assert.True(Until(() => Windows().Contains("PrizmWindow") && mResource.Status.chk(Setting.Flag.Control.EnableWindow)), "no Prizm list; " + Windows());
		Tap("9999_prizm005");
		Assert.True(Until(() => !mResource.Status.chk(Setting.Flag.Process.PurchaseProcess) && !mResource.Loading.isShow), "the purchase did not end");
		Assert.Equal(prizm, mResource.User.prizm_free + mResource.User.prizm_charge);
		mResource.User.Refresh();
		Assert.Equal(prizm, mResource.User.prizm_free + mResource.User.prizm_charge);
		Answer("PrizmWindow", "CANCEL");
		Shown<ShopMD>();
	}

	/// <summary>
	/// Job 30: refilling stamina. Shop, StaminaShop: the refill window's CURE spends one Prizm and fills the stamina.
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
	/// Job 31: exchanging Prizm pieces. Shop, PrizmExchange: 250 pieces give 2 Prizm for 200 pieces.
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
	/// Job 32: the rewarded video. Shop, UnityAds: with no ad filled (the stand-in fills none) the daily lottery is
	/// drawn all the same: a Prizm or one of the prizes the operators list (AdGetItem, here a tuner) is given, once a day.
	/// </summary>
	[Fact]
	public void TheDailyLotteryIsDrawnOnceWhenNoAdIsFilled()
	{
		NewUser();
		mResource.User.apps["AdGetItem"] = "IU000001";
		int prizm = mResource.User.prizm_free;
		int tuners = Count(Setting.Bucket.User.TunerList);
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("UnityAds");
		Shown<ShopUnityAdsMD>();
		Tap("UnityAdsChallenge");
		Answer("UnityAdsGet", "CLOSE");
		Shown<ShopMD>();
		Assert.True(mResource.User.prizm_free > prizm || Count(Setting.Bucket.User.TunerList) > tuners, "no prize");
		Assert.False(mResource.User.isFukubiki);
	}

}
