/*
 * Exchanges prizm pieces for free prizm at 100 pieces per prizm. setFrame lays out the message,
 * controls and start button according to orientation, and setContents shows the piece count and
 * the prizm it would yield. The button or Submit calls setSelect, whose confirmation calls
 * startProcess. startProcess checks the prizm cap and the network, then runs showedProcess on the
 * load thread, which hands showedProcessEnd to the main thread; closing the result goes back a
 * page. getPrizm holds the exchange amount shared by these steps.
 */
using KiiCorp.Cloud.Storage;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

/// <summary>
/// ショップのプリズム交換ページモジュールクラス
/// </summary>
public class ShopPrizmExchangeMD : PageModule {
	//Components
	public GenericButton startButton;

	//Local Components
	public int getPrizm;

	/// <summary>
	/// データ初期化
	/// </summary>
	protected override void initData() {
		base.initData("ShopPrizmExchange", "IShopPrizmExchange", Localization.Get("ShopPrizmExchangePage"), string.Empty, false, ModeData.Mode.Shop, false, false, false, false, false, new mDefine[0], new mDefine[0]);
	}

	/// <summary>
	/// 本体データ設置
	/// </summary>
	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.ShopPrizmExchange.MsgWindow.clone.set(contents.transform)));
		mLayout.setLabel(Setting.ShopPrizmExchange.MsgText.clone.set(contents.transform).set(Localization.Get("PrizmExchangeMsg")));

		//操作のレイアウトを作成
		if (!mResource.Instance.scene.isLandscape) {
			controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.ShopPrizmExchange.LeftMenu, Setting.ShopPrizmExchange.RightMenu);
			startButton = GenericButton.Initialize(0, gameObject, "setSelect", "ExchangeIcon", Localization.Get("PrizmExchangeLabel"), null, GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, true, transform, Setting.GenericButton.SubmitBigButtonPosition);
		}
		else {
			controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.ShopPrizmExchange.LeftMenu, Setting.ShopPrizmExchange.RightMenuLandscape);
			startButton = GenericButton.Initialize(0, gameObject, "setSelect", "ExchangeIcon", Localization.Get("PrizmExchangeLabel"), null, GenericButton.Mode.LandMenu, Setting.ColorSet.Green.c, true, transform, Setting.GenericButton.SubmitButtonSidePosition);
		}
	}

	/// <summary>
	/// コンテンツ表示
	/// </summary>
	protected override void setContents() {
		base.setContents();
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.ShopPrizmExchange.PrizmPiece.Window.clone.set(contents.transform)));
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.ShopPrizmExchange.PrizmPiece.Background.clone.set(contents.transform)));
		mLayout.setSprite(Setting.ShopPrizmExchange.PrizmPiece.Icon.clone.set(contents.transform));
		mLayout.setLabel(Setting.ShopPrizmExchange.PrizmPiece.Subject.clone.set(contents.transform).set(Localization.Get("PrizmPieceTitle")));
		mLayout.setLabel(Setting.ShopPrizmExchange.PrizmPiece.Label.clone.set(contents.transform).set(string.Empty + mResource.User.prizm_piece));

		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.ShopPrizmExchange.Prizm.Window.clone.set(contents.transform)));
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.ShopPrizmExchange.Prizm.Background.clone.set(contents.transform)));
		mLayout.setSprite(Setting.ShopPrizmExchange.Prizm.Icon.clone.set(contents.transform));
		mLayout.setLabel(Setting.ShopPrizmExchange.Prizm.Subject.clone.set(contents.transform).set(Localization.Get("PrizmExchangeTitle")));
		// The prizm figure is pieces divided by 100, rounded down; for example, 250 pieces show 2.
		mLayout.setLabel(Setting.ShopPrizmExchange.Prizm.Label.clone.set(contents.transform).set(string.Empty + Mathf.FloorToInt((float)mResource.User.prizm_piece / 100f)));

		mLayout.setSpriteAttribute(mLayout.SpriteType.None, UIBasicSprite.Flip.Vertically, mLayout.setSprite(Setting.ShopPrizmExchange.Yajirushi1.clone.set(contents.transform)));
		mLayout.setSpriteAttribute(mLayout.SpriteType.None, UIBasicSprite.Flip.Vertically, mLayout.setSprite(Setting.ShopPrizmExchange.Yajirushi2.clone.set(contents.transform)));

		// The button is enabled only when at least one whole prizm can be made.
		if(mResource.User.prizm_piece >= 100) { startButton.setDisable(false); }
	}

	public override void setControl(ModeData.ControlMode mode) {
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return;}
		if(mode == ModeData.ControlMode.None) { return; }
		// Submit follows the same path as pressing the start button.
		if(mode == ModeData.ControlMode.Submit) { setSelect(); }
		if(mode == ModeData.ControlMode.Back) { controller.backModule(); }
	}

	#region Popup
	protected override void setShow () {
		base.setShow();

		//アドオンを落とす
		controller.infomationModule.set("ShopPrizmExchange");
	}

	public override void setExit () {
		base.setExit ();
	}

	/// <summary>
	/// 交換プロセス
	/// </summary>
	public void setSelect() {
		// For example, 250 pieces give getPrizm 2, and the confirmation shows 200 pieces for 2
		// prizm.
		getPrizm = Mathf.FloorToInt((float)mResource.User.prizm_piece / 100f);

		WindowController.Init("StartError", new ErrorWindow(gameObject, "startProcess", Localization.Get("Confimation"), string.Format(Localization.Get("PrizmExchangeConfimation"), getPrizm * 100, getPrizm), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
	}
	#endregion

	#region コールバック
	public void startProcess(string mode) {
		// Any answer but "yes" re-enables the button and stops.
		if (mode != "yes") { startButton.setDisable(false); return; }

		//購入確認部
		if(mResource.User.prizm_free + mResource.User.prizm_charge + Mathf.FloorToInt((float)mResource.User.prizm_piece / 100f) > mResource.User.maxPrizm) {
			// The cap counts free plus charged plus the new prizm; for example, with a cap of 100,
			// holding 98 plus 3 from 300 pieces gives 101, which exceeds the cap and opens this
			// error.
			WindowController.Init("StartError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get("PrizmExchangeMaxError"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
			return;
		}

		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		// Blocks interruption and input until showedProcessEnd re-enables them.
		isCantInterrupt = true;
		mResource.Instance.Disable(true);
		mResource.Thread.load = showedProcess();
	}

	public IEnumerator showedProcess() {
		try {
			// The refresh comes first so the amount is recomputed from the latest piece count, not
			// the one shown in the confirmation.
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			getPrizm = Mathf.FloorToInt((float)mResource.User.prizm_piece / 100f);
			// For example, with 250 pieces, free prizm rises by 2 and pieces fall to 50, each
			// passed through mUtil.range with 0 and its maximum as bounds.
			mResource.User.prizm_free = mUtil.range(mResource.User.prizm_free + getPrizm, 0, mResource.User.maxPrizm);
			mResource.User.prizm_piece = mUtil.range(mResource.User.prizm_piece - (getPrizm * 100), 0, mResource.User.maxPrizmPiece);
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		} catch (Exception e) {
			// On failure no lock is released here; the error goes straight to the main thread.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		//データが消されたら表示処理を行わない
		if (!isExist()) { yield break; }

		//処理進行
		if (!isError) { mResource.Thread.main = showedProcessEnd(); }
	}

	public IEnumerator showedProcessEnd() {
		//呼び出し中ロック状態を解除
		isCantInterrupt = false;
		// Releases the lock taken in startProcess.
		mResource.Instance.Enable(false);

		//SE
		mResource.Audio.audioPlay(controller.sSuccess());

		// The success sound is played directly and the window opens with SoundMute; closing it
		// calls showedProcessConfimation.
		WindowController.Init("GotItem", new ErrorWindow(gameObject, "showedProcessConfimation", Localization.Get("PrizmExchangeEnd"), string.Format(Localization.Get("PrizmExchangeSuccess"), getPrizm * 100, getPrizm), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show, WindowController.WindowOption.SoundMute);
		yield return null;
	}

	/// <summary>
	/// 交換完了を確認して前のページに戻る.
	/// </summary>
	public void showedProcessConfimation() {
		controller.backModule();
	}
	#endregion

	#region 初期化
	protected override IEnumerator setInit(bool overwrite) {
		try {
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
