/*
 * Shows the songs of one artist, taken from the mode value "ArtistData", and lets the user buy one
 * with prizm, recording the purchase in the user's music bucket. The page is built in order:
 * chkInit checks the artist, setInit builds the owned and purchasable ID lists, setFrame creates
 * the scroll list, and setContents fills it. Picking an entry calls setSelect, whose confirmation
 * window calls setMusic. setMusic checks the balance and the network, then runs setMusicProcess on
 * the load thread, which hands setPrizmUpdate to the main thread; its result window ends in
 * setMusicBuyEnd. selectData carries the chosen ID through these callbacks, none of which receives
 * it again.
 */
using KiiCorp.Cloud.Storage;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// ショップ内曲の購入メニューを提供するページモジュールクラス.
/// @see TitleModule
/// </summary>
public class ShopMusicSelectMD : PageModule {
	//Data
	protected string selectData;
	/// <summary>
	/// IDs of this artist's songs that may be offered, sorted by song name in setInit before
	/// setContents hands them to the list.
	/// </summary>
	protected List<string> itemList;
	/// <summary>
	/// IDs already stored in the user's MyList query, passed with itemList so the list can tell
	/// owned entries apart.
	/// </summary>
	protected List<string> baughtList;

	//Contents
	protected ScrollListModule menuList;

	/// <summary>
	/// データ初期化
	/// </summary>
	protected override void initData() {
		base.initData("ShopMusicSelect", "IShopMusicSelect", Localization.Get("ShopMusicSelectPage"), string.Empty, false, ModeData.Mode.Shop, false, false, true, false, false, new mDefine[0], new mDefine[0]);
	}

	/// <summary>
	/// データをチェック
	/// </summary>
	protected override bool chkInit() {
		// Without an artist ID, both the setInit filter and the scroll list key would have nothing
		// to match, so the page queues an InvalidData error and returns false before the base
		// check runs.
		if(String.IsNullOrEmpty(mResource.Mode.get<string>("ArtistData", string.Empty))) {
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}

		return base.chkInit();
	}

	/// <summary>
	/// 本体データ設置
	/// </summary>
	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		
		//Control
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.ShopMusicSelect.LeftMenu, Setting.ShopMusicSelect.RightMenu);

		//Center
		if(!mResource.Tower.isSet()) { mResource.Tower = TowerData.loadData(); }
		// The list key joins the page ID and the artist ID, so each artist gets its own key;
		// "setSelect" names the method called on this gameObject when an entry is picked.
		menuList = ScrollListModule.Initialize(ID + mResource.Mode.get<string>("ArtistData", string.Empty), ScrollListModule.Type.MusicList, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0), controller, true);

		//プッシュ通知
		if(mResource.Mode.get<int>("PushDisableMode", 0) > 0) { controller.nowPage.isPushCancel = true; }

		//ショーモード
		if(mResource.Mode.get<int>("DisableMode", 0) > 0) { controller.footerModule.setAllDisable(); controller.nowPage.disableBack = false; controller.nowPage.disableScout = false;}
	}

	/// <summary>
	/// コンテンツ表示
	/// </summary>
	protected override void setContents() {
		base.setContents();
		// Relies on setInit having filled both lists before contents are shown.
		menuList.add(itemList, baughtList);
		menuList.setShow(true);
	}

	#region Popup
	protected override void setShow () {
		base.setShow();

		//アドオンを落とす
		controller.infomationModule.set("ShopMusicSelect");

		// The buy tutorial opens only outside the main tutorial, after ArtistSelectInShop is done
		// and before MusicBuyInShop is.
		if(!TutorialController.isTutorial() && mResource.User.isTutorial("ArtistSelectInShop") && !mResource.User.isTutorial("MusicBuyInShop")) {
			mResource.Instance.turoailWindow.set("MusicBuyInShop");
		}
	}

	/// <summary>
	/// 購入する楽曲の確認ウィンドウ表示
	/// </summary>
	/// <param name="id">Music ID</param>
	public void setSelect(string id) {
		// An empty ID opens nothing and leaves selectData unchanged.
		if (String.IsNullOrEmpty(id)) { return; }

		// Kept so that setMusic, returnBaught, setMusicProcess and setMusicBuyEnd can read the
		// chosen song, since none of them is passed its ID.
		selectData = id;
		// The window calls setMusic with "yes" or "no" as the button key.
		WindowController.Init("MusicSelectShop", new MusicInfomationWindow(gameObject, "setMusic", id, Localization.Get("MusicBuyConfimation"), new mButton("yes", Localization.Get("BUY"), "SubmitIcon"), new mButton("no", Localization.Get("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// 楽曲購入イベント
	/// </summary>
	/// <param name="mode">確認ウィンドウからのキーイベント内容</param>
	public void setMusic(string mode) {
		// Any key other than "yes" closes without buying.
		if (mode != "yes") { return; }

		//購入確認部
		int prizmTotal = mResource.User.prizm_charge + mResource.User.prizm_free;
		FixedSetting.Music data = Setting.Music.Data[selectData];
		// The balance is charged plus free prizm; for example, 3 charged plus 2 free against a
		// price of 6 gives -1 and opens the prizm window, while a price of exactly 5 passes.
		if (prizmTotal - data.music.price < 0) {
			WindowController.Init("ItemWindow", new PrizmWindow(gameObject, "boughtPrizm", Localization.Get("PrizmList"), Localization.Get("PrizmEmpty"), new mButton("close", Localization.Get("CANCEL")), new mButton("bought", Localization.Get("BOUGHT"))), WindowController.WindowOption.Show);
			return;
		}

		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			// No lock has been taken yet, so an offline failure leaves nothing to release.
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		// Blocks interruption and input until showError or setPrizmUpdate re-enables them.
		isCantInterrupt = true;
		mResource.Instance.Disable(true);
		mResource.Thread.load = setMusicProcess();
	}
	#endregion

	/// <summary>
	/// プリズム追加ウィンドウに飛んだ際のイベント.
	/// </summary>
	/// <param name="mode">確認ウィンドウからのキーイベント内容</param>
	public void boughtPrizm(string mode) {
		if (mode != "close") {
			WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "returnBaught", Localization.Get("Infomation"), Localization.Get("PrizmBought"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// プリズム追加ウィンドウから戻ってきた際のイベント.
	/// </summary>
	/// <param name="mode">確認ウィンドウからのキーイベント内容</param>
	public void returnBaught(string mode) { setSelect(selectData); }

	/// <summary>
	/// 楽曲購入プロセス.
	/// </summary>
	/// <returns>The music process.</returns>
	protected IEnumerator setMusicProcess() {
		// If any step throws, the catch block reverts the user data with Reburt and shows the
		// localized exception message.
		try {
			//最新のユーザー情報を取得(処理中に端末間で同時購入された際、データ非同期状態で上書きされないようにする)
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);

			//存在本数のチェック
			if (KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty) >= mResource.User.maxMusic) {
				// The owned count has reached maxMusic, so the purchase stops before any prizm is
				// taken; showError also releases the lock.
				mResource.Thread.main = showError("MaxMusicData");
				yield break;
			}

			//重複チェック
			KiiWrapperResult result = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
			foreach (KiiWrapperObject tmp in result) {
				if (tmp.GetString("ID") == selectData) {
					mResource.Thread.main = showError("MusicDataDupulicate");
					yield break;
				}
			}

			//お金を引き出して使えるか確認
			var User = mResource.User;
			FixedSetting.Music data = Setting.Music.Data[selectData];
			// The price is deducted only after the count and duplicate checks pass.
			int charge = User.redPrizm(data.music.price);

			//課金が実施されたことをゲーム内に通知
			mResource.User.lastPaid = mUtil.DateTime2UnixTime(DateTime.UtcNow);

			//楽曲購入フラグを立てる
			var obj = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.Save).NewKiiObject();
			// The purchase record stores the song ID, name and artist ID, then is saved with
			// SaveAndKeep.
			obj["ID"] = selectData;
			obj["Name"] = Setting.Music.Data[selectData].text.name;
			obj["Artist"] = Setting.Music.Data[selectData].music.artistID;
			obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);

			//キャッシュ更新
			KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList", obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
			// The same object is cached under the whole-list key and under that key plus the
			// artist ID, matching both list lookups.
			KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList" + obj.GetString("Artist"), obj.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);

			//ユーザー情報の更新
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch (Exception e) {
			//サーバー復元処理
			mResource.User.Reburt();
			// This runs after Reburt, so the error window appears over the reverted user data.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		//データが消されたら表示処理を行わない
		if (!isExist()) { yield break; }
				
		//処理進行
		if (!isError) { mResource.Thread.main = setPrizmUpdate(); }
	}

	/// <summary>
	/// Prizm数値更新＆アドギフ獲得プロセス
	/// </summary>
	/// <returns>The music reinforce process.</returns>
	protected IEnumerator setPrizmUpdate() {
		//課金者処理を発動
		mResource.Ad.set(new Dictionary<string, object>() { { "MusicPaid", 1 } });

		//チュートリアル進行
		if(!TutorialController.isTutorial() && mResource.User.isTutorial("MusicBuyInShop") && !mResource.User.isTutorial("MusicBuyingFinishInShop")) {
			// Moves the tutorial to MusicBuyingFinishInShop only if MusicBuyInShop is already
			// done.
			mResource.User.setTutorial("MusicBuyingFinishInShop");
		}

		//処理中断禁止を解除
		isCantInterrupt = false;
		// Releases the lock taken in setMusic.
		mResource.Instance.Enable(false);
		mResource.Audio.audioPlay(controller.sCure());

		//プリズム数を更新
		controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);

		//エントリーしている流れであれば解除要求は行わない
		if(mResource.Mode.isGet("ShopMode") && mResource.Mode.get<int>("ShopMode", 0) > 0) {
			// A ShopMode above zero means the page was entered to pick a song; "close" (YES) and
			// "no" (NO) both reach setMusicBuyEnd.
			WindowController.Init("ShopInfomation", new InfomationWindow(gameObject, "setMusicBuyEnd", Localization.Get("Infomation"), string.Format(Localization.Get("MusicBaughtContinue"), Setting.Music.Data[selectData].text.name), new mButton("close", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
		} else {
			// Outside that flow, only a single close button is offered.
			WindowController.Init("ShopInfomation", new InfomationWindow(gameObject, "setMusicBuyEnd", Localization.Get("Infomation"), string.Format(Localization.Get("MusicBaught"), Setting.Music.Data[selectData].text.name), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		}		
		yield return null;
	}

	/// <summary>
	/// 楽曲購入終了イベント
	/// </summary>
	public void setMusicBuyEnd(string mode) {
		// Only "no" in the ShopMode flow stores the song and leaves; every other key stays on the
		// page.
		if(mode == "no" && mResource.Mode.isGet("ShopMode") && mResource.Mode.get<int>("ShopMode", 0) > 0) {
			//選択してきた曲を保存
			if(mResource.Mode.get<int>("ShopMode", 0) == 1) {
				// ShopMode 1 stores the artist folder and the song for VS, practice and tower
				// under sha256-hashed keys, then goes back two pages; other positive values store
				// only the song and go back one.
				PlayerPrefs.SetString(mUtil.sha256("MusicVSFolder"), Setting.Music.Data[selectData].music.artistID);
				PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), selectData);
				PlayerPrefs.SetString(mUtil.sha256("MusicPracticeFolder"), Setting.Music.Data[selectData].music.artistID);
				PlayerPrefs.SetString(mUtil.sha256("MusicPracticeTarget"), selectData);
				PlayerPrefs.SetString(mUtil.sha256("MusicTowerFolder"), Setting.Music.Data[selectData].music.artistID);
				PlayerPrefs.SetString(mUtil.sha256("MusicTowerTarget"), selectData);
				PlayerPrefs.Save();
				controller.backModule(2);
			} else {
				PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), selectData);
				PlayerPrefs.SetString(mUtil.sha256("MusicPracticeTarget"), selectData);
				PlayerPrefs.SetString(mUtil.sha256("MusicTowerTarget"), selectData);
				PlayerPrefs.Save();
				controller.backModule(1);
			}
		} else {
			// Marks the bought entry disabled in the list, then shows the finish tutorial once,
			// after MusicBuyingFinishInShop is set.
			menuList.setDisable(selectData);

			//チュートリアル進行
			if (!mResource.User.isTutorial("MusicBuyFinishInShop") && mResource.User.isTutorial("MusicBuyingFinishInShop")) { mResource.Instance.turoailWindow.set("MusicBuyFinishInShop"); }
		}
	}
	
			
	/// <summary>
	/// コントロールモードリアクション
	/// </summary>
	/// <param name="mode">コントロールモード</param>
	public override void setControl(ModeData.ControlMode mode) {
		// Input is ignored during animation or while the control flag is off; only Back acts.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return; }
		if(mode == ModeData.ControlMode.None) { return; }
		if(mode == ModeData.ControlMode.Back) { controller.backModule(); }
	}
	
	/// <summary>
	/// エラーウィンドウ表示.
	/// </summary>
	/// <returns>イテレータ.</returns>
	/// <param name="text">エラーメッセージ.</param>
	protected IEnumerator showError(string text) {
		//呼び出し中ロック状態を解除
		isCantInterrupt = false;
		mResource.Instance.Enable(false);

		// The error window's single button calls "close".
		WindowController.Init("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	#region 初期化
	/// <summary>
	/// Builds baughtList and itemList; an exception shows an error, otherwise setInitEnd runs on
	/// the main thread.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			//保有リスト
			baughtList = new List<string>();
			KiiWrapperResult result = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
			foreach (KiiWrapperObject tmp in result) { baughtList.Add(tmp.GetString("ID")); }

			//購入リストを作る
			itemList = new List<string>();
			// A song is offered only if available (or in test or demo mode), overseas-enabled when
			// the language is English, not the tutorial or adjust song, and by the selected
			// artist.
			foreach (FixedSetting.Music tmp in Setting.Music.Data.Values) {
				//購入要求のあるものだけに限定する
				if (!tmp.music.abailable && !mResource.Instance.scene.TestMode && !mResource.Instance.scene.DemoMode) { continue; }

				//地域
				if(mResource.Instance.lang == mResource.Language.English && !tmp.music.enableOverSea) { continue; }

				//チュートリアル曲と調整用曲は外しておく
				if (tmp.ID == Setting.InitUserData.TutorialMusicID || tmp.ID == Setting.InitUserData.AdjustMusicID) { continue; }

				//指定アーティストのデータだけ抜き出す
				if (tmp.music.artistID != mResource.Mode.get<string>("ArtistData", string.Empty)) { continue; }

				//セット
				itemList.Add(tmp.ID);
			}

			//名前順にソートする
			itemList.Sort((a, b) => Setting.Music.Data[a].text.name.CompareTo(Setting.Music.Data[b].text.name));

			// Called inside try, so its exceptions also reach the error path.
			setInitEndProcess();
		} catch (Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		//処理進行
		if (!isError) { mResource.Thread.main = setInitEnd(overwrite); }
	}
	#endregion
}
