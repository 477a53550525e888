/*
 * Runs the shop page where the user watches a rewarded ad once per UTC day for a random prize.
 * Entry is gated by fukubikiEnable, which compares the stored ad time with today's date. setSelect
 * either shows the ad, whose success or failure listeners call startProcess or startError, or goes
 * straight to startProcess. startProcess runs showedProcess to pick prisms or an item and save,
 * then showedProcessEnd shows the result. Closing that window calls showedProcessConfimation,
 * which leaves the page; setExit removes the ad listeners added in setFrame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ショップ選択ページ制御
public class ShopUnityAdsMD : PageModule {

	public Charactor3DImage chara3DImage;

	// ボタン設置
	public GenericButton startButton;
	
	/// <summary>
	/// True only when the last reward's UTC day differs from today and adGetItem is not empty; it
	/// sets the submit button's light, the character mode, the message text and whether OnPress
	/// acts.
	/// </summary>
	public bool fukubikiEnable;
	
	
	
	// 初期化。
	protected override void initData() {
		// Registers the page with the Shop mode and empty define lists; the localized page title
		// comes from the ShopUnityAdsPage key.
		base.initData("ShopUnityAds", "IShopUnityAds", Localization.Get("ShopUnityAdsPage"), string.Empty, false, ModeData.Mode.Shop, false, false, false, false, false, new mDefine[0], new mDefine[0]);
	}
	
	// フレーム設定
	protected override void setFrame () {
		base.setFrame();
		
		// インフォメーション
		controller.infomationModule.sub(pageName);
		
		// 広告再読み込み
		if (mResource.UnityAds != null) { mResource.UnityAds.LoadAd(); }
		
		// Compares whole UTC days as yyyyMMdd strings, so a reward at 23:59 UTC allows another at
		// 00:00 UTC. For example, 20240101 against 20240102 is eligible, and a same-day timestamp
		// is not.
		fukubikiEnable = mUtil.UnixTime2DateTime(mResource.User.adTime).ToString("yyyyMMdd") != DateTime.UtcNow.ToString("yyyyMMdd") 
			&& mResource.User.adGetItem.Count > 0;
		
		// フレーム設置
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.ShopUnityAds.MsgWindow.clone.set(contents.transform)));
		mLayout.AddWidgetCollider(this.gameObject, Setting.ShopUnityAds.Collider.scale, Setting.ShopUnityAds.Collider.position);
		
		// コントロールバー
		if (!mResource.Instance.scene.isLandscape) {
			// Portrait builds its own submit and prize-list buttons; the start button gets the
			// inverse of fukubikiEnable and is lit only when eligible.
			this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.ShopUnityAds.LeftMenu, Setting.ShopUnityAds.RightMenu);
			startButton = GenericButton.Initialize(0, this.gameObject, "setSelect", "SubmitIcon", Localization.Get("UnityAdsChallenge"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, !fukubikiEnable, this.transform, Setting.GenericButton.SubmitButtonPosition);
			GenericButton.Initialize(0, this.gameObject, "setPrizeList", "ListIcon", Localization.Get("UnityAdsItemList"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Yellow.b, false, this.transform, Setting.GenericButton.SubmitButtonPosition + Setting.GenericButton.SubmitBigButtonOffset);
			if (fukubikiEnable) {
				startButton.setLight();
			}
		}
		else {
			// Landscape has no start button and drives the submit state through the control bar
			// instead.
			this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.ShopUnityAds.LeftMenu, Setting.ShopUnityAds.RightMenuLandscape);
			controlModule.setState(ModeData.ControlMode.Submit, fukubikiEnable);
			if (fukubikiEnable) {
				controlModule.activeLight(ModeData.ControlMode.Submit);
			}
		}
		
		// 広告結果制御
		if (mResource.UnityAds != null) {
			// These listeners must be removed in setExit, or a later ad result would call back
			// into this page after it has gone.
			mResource.UnityAds.OnSuccess.AddListener(startProcess);
			mResource.UnityAds.OnFailure.AddListener(startError);
		}
	}
	
	// コンテンツ設定
	protected override void setContents () {
		base.setContents();
		
		// 3Dキャラクター
		this.chara3DImage = Charactor3DImage.Initialize(0, null, fukubikiEnable ? "yes" : null, Charactor3DImage.Mode.Fukubiki, this.transform, new Vector3(400f, 640f, 0f));
		
		// テキスト
		mLayout.setLabelWidth(1f, Setting.ShopUnityAds.MsgText, mLayout.setLabel(
				Setting.ShopUnityAds.MsgText.clone.set(contents.transform).set(fukubikiEnable 
				? string.Format(Localization.Get("UnityAdsMsgEnable"), DateTime.UtcNow.ToString("yyyy"), DateTime.UtcNow.ToString("MM"), DateTime.UtcNow.ToString("dd")) 
				: string.Format(Localization.Get("UnityAdsMsgDisable"), DateTime.UtcNow.ToString("yyyy"), DateTime.UtcNow.ToString("MM"), DateTime.UtcNow.ToString("dd")))
				));
	}
	
	protected override void setShow () {
		base.setShow();
		if (chara3DImage != null) { chara3DImage.setShow(); }
		
		// インフォメーションを追加。
		controller.infomationModule.set("ShopUnityAds");
		
		// When free storage is at or below the configured limit, an error window opens, and
		// closing it returns to the previous page through setErrorReturn.
		if (mUtil.AvailableStorageMB(Application.persistentDataPath) <= Setting.www.FreeSpace) {
			WindowController win = WindowController.Init("DownloadManager", new ErrorWindow(this.gameObject, "setErrorReturn", 
				Localization.Get("FileStrageAdsError"), Localization.Get("FileStrageAdsErrorExplain"), 
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
		}
		
	}
	
	// エラー処理終了
	public void setErrorReturn(string mode) {
		controller.backModule();
	}
	
	public override void setExit () {
		base.setExit();
		if (chara3DImage != null) { chara3DImage.setEnd(); }
		if (mResource.UnityAds != null) {
			mResource.UnityAds.OnSuccess.RemoveListener(startProcess);
			mResource.UnityAds.OnFailure.RemoveListener(startError);
		}
	}
		
	// リストを表示する
	public void setPrizeList() {
		
	
		// The list always starts with the two prism entries, followed by each candidate item in
		// adGetItem; setSelectReturn rebuilds the same list.
		List<string> items = new List<string> {"Prizm_1", "Prizm_2"};
		foreach (string t in mResource.User.adGetItem) {
			items.Add(t);
		}
		
		WindowController win = WindowController.Init("Prize",new ItemListWindow(this.gameObject, "close", "setItemDetail",
			Localization.Get("UnityAdsItemListSubject"), Localization.Get("UnityAdsItemListExplain"), items, 
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	// アイテムの詳細
	public void setItemDetail(string id) {
		
		// 存在しない場合
		if (string.IsNullOrEmpty(id) || !Setting.Item.isExist(id)) {
			// An empty or unknown id hides the black overlay and re-enables input without opening
			// a detail window.
			mResource.Black.hidden(false);
			mResource.Instance.Enable(false);
			return;	
		}
		
		mResource.Black.show();
		WindowController win = WindowController.Init("BattleTowerWindowItem", 
			new ItemInfomationWindow(this.gameObject, "setSelectReturn", null, id, 0, false,
			new mButton("no", Localization.Get("RETURN"), "BackIcon")), WindowController.WindowOption.Show);
	}
	/// <summary>
	/// Called when the item detail window closes; it reopens the prize list so the user lands back
	/// where they were.
	/// </summary>
	public void setSelectReturn(string mode) 
	{
		List<string> items = new List<string> {"Prizm_1", "Prizm_2"};
		foreach (string t in mResource.User.adGetItem) {
			items.Add(t);
		}
		
		WindowController win = WindowController.Init("Prize",new ItemListWindow(this.gameObject, "close", "setItemDetail",
			Localization.Get("UnityAdsItemListSubject"), Localization.Get("UnityAdsItemListExplain"), items, 
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}
	
	
	
	public int getPrizm;
	public string selectedItem;
	
	/// <summary>
	/// Locks input and the back action before the ad starts; startErrorEnd or
	/// showedProcessConfimation releases them. A responseCode of 0, or no ready rewardedVideo
	/// placement, skips the ad and grants the reward directly.
	/// </summary>
	public void setSelect() {
		if (mResource.UnityAds != null) {
			mResource.Instance.Disable(true);
			controller.disableBack = true;
			if (mResource.UnityAds.responseCode == 0 || !UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo") ) {
				startProcess();
			}
			else {
				mResource.UnityAds.ShowAd();
			}
		}
	}
	
	/// <summary>
	/// Fires on the ad failure event; the window's close calls startErrorEnd.
	/// </summary>
	public void startError() {
		WindowController win = WindowController.Init("StartError", 
			new ErrorWindow(this.gameObject, "startErrorEnd", Localization.Get("ERROR"), Localization.Get("UnityAdsError"),
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	public void startErrorEnd(string mode) 
	{
		// Undoes the locks set in setSelect so the page can be used again after an ad failure.
		controller.disableBack = false;
		mResource.Instance.Enable(false);
	}
	
	public void startProcess() {
		// With no network, this reports a load error instead of granting anything.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
		}
		else {
			// 進行不能フラグ
			isCantInterrupt = true;
			// isCantInterrupt is set first so the page is not interrupted while the reward is
			// decided and saved.
			mResource.Instance.Disable(true);
			mResource.Thread.load = showedProcess();
		}
	}
	public IEnumerator showedProcess() {
		try {
			
			// 更新
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			
			// 報酬の決定
			mResource.Random.seed((int) mUtil.DateTime2UnixTime(DateTime.UtcNow));
			// Seeded from the current Unix second. With PrizmOnePercent 5 and PrizmTwoPercent 1,
			// the cutoff is (5+1)*10 = 60: r up to 10 gives 2 prisms, 11 to 60 gives 1, and
			// anything higher gives an item.
			int r = mResource.Random.srange(0, 10000);
			if (r <= (Setting.InitUserData.PrizmOnePercent + Setting.InitUserData.PrizmTwoPercent) * 10) {
				
				// 報酬
				if (r <= Setting.InitUserData.PrizmTwoPercent * 10) {
					getPrizm = 2;
				}
				else {
					getPrizm = 1;
				}
				
				// プリズムの更新
				selectedItem = null;
				// Adds to the free prisms but clamps the total to 0..maxPrizm, so a full balance
				// gains nothing.
				mResource.User.prizm_free = mUtil.range(mResource.User.prizm_free + getPrizm, 0, mResource.User.maxPrizm);
				
			}
			else {
				
				// tmp is the same list object as adGetItem, so sShuffle reorders the user's
				// candidate list, and the first entry after shuffling is the prize.
				List<string> tmp = mResource.User.adGetItem;
				mUtil.sShuffle(tmp);
				
				// アイテム
				getPrizm = 0;
				selectedItem = tmp[0];
				
				// 所持チェックなどを考慮せずそのまま追加。
				GameData.getDrop(selectedItem);
			}
			
			// ディリー時間更新
			mResource.User.adTime = mUtil.DateTime2UnixTime(DateTime.UtcNow);
			
			// セーブする
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
			
			
		}
		catch (Exception e) {
			// Any exception inside the reward block shows a localized error and stops, so the
			// result window is never opened.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		// インスタンスが消されてい場合は終了する。
		if (!isExist()) {
			// Stops quietly if this page instance was removed while the save ran.
			yield break;
		}
		
		if (!isError) { mResource.Thread.main = showedProcessEnd(); }	
	}
	/// <summary>
	/// Releases the interrupt and input locks, clears the shop badge, and sets the item badge when
	/// unacquired items are waiting.
	/// </summary>
	public IEnumerator showedProcessEnd() {
		
		// 進行不能フラグを解除する
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		
		// サウンド再生
		mResource.Audio.audioPlay(controller.sSuccess());
		
		// バッジの表示を更新
		controller.footerModule.setBatch(ModeData.Mode.Shop, 0);
		
		if (mResource.User.unacquiredItem > 0) {
			controller.footerModule.setBatch(ModeData.Mode.Item, mResource.User.unacquiredItem);
		}
		
		// 完了。
		if (getPrizm > 0 && string.IsNullOrEmpty(selectedItem)) {
			// A prism win has a null selectedItem, so it uses a plain message window with the
			// prism count formatted into the text.
			WindowController win = WindowController.Init("GotItem", new ErrorWindow(this.gameObject, "showedProcessConfimation", 
				Localization.Get("UnityAdsGet"), string.Format(Localization.Get("UnityAdsPrizmGet"), getPrizm), 
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show, WindowController.WindowOption.SoundMute);
		}
		else {
			// Every other case shows the won item's information window; both windows call
			// showedProcessConfimation when closed.
			WindowController win = WindowController.Init("GotItem", new ItemInfomationWindow(this.gameObject, "showedProcessConfimation",
				Localization.Get("UnityAdsGet"), selectedItem, 0, false,
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show, WindowController.WindowOption.SoundMute);
		}
		yield return null;
	}
	// 完了を入力したらこのメソッドがコールバックされる。
	public void showedProcessConfimation() {
		// Restores the back action before leaving, because setSelect disabled it.
		controller.disableBack = false;
		controller.backModule();
	}
	
	/* ---------------------------------------------------------- */
	/*		Control
	/* ---------------------------------------------------------- */
	
	// ボタンを押したときのイベント
	private void OnPress(bool isDown) {
		// A press on this page's own collider acts only when eligible and control is enabled, and
		// it fires on release.
		if (!fukubikiEnable) {
			return;
		}
		
		// 操作可能状態か確認する
		if (!mResource.Status.chk(Setting.Flag.Control.Enable)) { 
			return;
		}
		
		// 離したとき
		if (!isDown) {
			setSelect();
		}
	}
		
	// 外部から、モードを指定してコントロールを行う。
	public override void setControl(ModeData.ControlMode mode) {
		// Ignores input while an animation runs or control is off. Submit starts the ad, Edit
		// opens the prize list, Back leaves the page, and None does nothing.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { 
			return;
		}
		
		// 戻る
		if (mode == ModeData.ControlMode.None) {
			return;
		}
		else if (mode == ModeData.ControlMode.Submit) {
			setSelect();
		}
		else if (mode == ModeData.ControlMode.Edit) {
			setPrizeList();
		}
		else if (mode == ModeData.ControlMode.Back) {	
			controller.backModule();
		}
	}
	
	
	// 初期化
	protected override IEnumerator setInit(bool overwrite) {
		// Any exception in setInitEndProcess becomes a localized error and ends initialization;
		// otherwise setInitEnd runs on the main thread unless an error flag is already set.
		try {
			setInitEndProcess();
		}
		catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
