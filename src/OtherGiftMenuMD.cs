/*
 * Shows the gift menu as a fixed list from Setting.OtherGift.MenuList, where picking a row loads
 * the chosen mode. It also offers the "OtherInGift" tutorial, but only after "OtherInPresent" is
 * done and outside a running tutorial. setInit has nothing to fetch and only finishes
 * initialization.
 */
using System;
using System.Collections;
using UnityEngine;

// ギフトメニュー
public class OtherGiftMenuMD : PageModule {
	/// <summary>
	/// Created and filled in setFrame, so the menu exists before setContents and setShow run.
	/// </summary>
	protected ScrollListModule menuList;
	
	// 初期データの設定
	protected override void initData(){
		// 初期値の設定
		base.initData("GiftMenu", "IItem", Localization.Get("GiftPage"), Localization.Get("OtherPage"), false, ModeData.Mode.Other, false, false, false, false, false);
	}
	
	// 画面の描画イベント
	protected override void setFrame() {
		// 基本設定
		base.setFrame();
		// 便利情報ウィンドウの更新
		controller.infomationModule.sub(this.pageName);
		// メニューボタンリストの描画
		controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.OtherFriend.LeftMenu, Setting.OtherFriend.RightMenu);
		// Row clicks call setSelect by name with a ModeData.Mode value.
		menuList = ScrollListModule.Initialize(ID, ScrollListModule.Type.Menu, this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);
		menuList.add(Setting.OtherGift.MenuList);
		menuList.setShow(true);
	}
	// コンテンツの描画イベント
	protected override void setContents() {
		// 基本設定
		base.setContents();
	}
	// 各ラベル等の描画イベント
	protected override void setShow() {
		// 基本設定
		base.setShow();
		// 便利情報ラベルの描画
		controller.infomationModule.set("GiftMenu");
		// チュートリアル
		if(!TutorialController.isTutorial() && !mResource.User.isTutorial("OtherInGift") && mResource.User.isTutorial("OtherInPresent")) mResource.Instance.turoailWindow.set("OtherInGift");
	}
	// 画面の終了イベント
	public override void setExit() {
		// 基本設定
		base.setExit();
	}
	
	// メニュー切り換え処理
	// @PARAM	mode:	画面名
	public void setSelect(ModeData.Mode mode) {controller.loadModule(mode);}
	
	// 操作を行ったときのイベントハンドラ (入力チェック)
	public override void setControl(ModeData.ControlMode mode) {
		// Input is dropped during animations or while the control-enable flag is off.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		switch(mode) {
			case ModeData.ControlMode.None:
			break;
			case ModeData.ControlMode.Back:
				// Pages marked disableBack return straight to home instead of stepping back one
				// module.
				if(controller.nowPage.disableBack) controller.backHome();
				else controller.backModule();
			break;
		}
	}
	
	// Kii Cloud 初期読込クエリ実行
	protected override IEnumerator setInit(bool overwrite = false) {
		try {
			this.setInitEndProcess();
		} catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
}
