/*
 * Lists help topics from Setting.Help.Data that have a URL and opens the chosen topic's URL in a
 * web view window. In isSmartPath mode, three topics with fixed URLs are left out. The list object
 * is created in setFrame and filled in setContents. No data is fetched at load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ヘルプ
public class OtherHelpMD : PageModule {
	protected ScrollListModule menuList;
	
	// 初期データの設定
	protected override void initData(){
		// 初期値の設定
		base.initData("OtherHelp", "IOther", Localization.Get("OtherHelpPage"), Localization.Get("OtherPage"), false, ModeData.Mode.Other, false, false, true, false, false);
	}
	
	// 画面の描画イベント
	protected override void setFrame() {
		// 基本設定
		base.setFrame();
		// 便利情報ウィンドウの更新
		controller.infomationModule.sub(this.pageName);
		// メニューボタンリストの描画
		controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.OtherHelp.LeftMenu, Setting.OtherHelp.RightMenu);
		// Created empty here; setContents fills it once the keys are filtered.
		menuList = ScrollListModule.Initialize(ID, ScrollListModule.Type.Menu, this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);
	}
	// コンテンツの描画イベント
	protected override void setContents() {
		// 基本設定
		base.setContents();
		// Keys with a null or empty URL are always skipped, and the Contains check keeps any key
		// from appearing twice.
		List<string> list = new List<string>();
		// This branch also drops three topics matched by their exact fixed URL.
		if (mResource.Instance.scene.isSmartPath) {
			foreach(string key in Setting.Help.Data.Keys) {
				if (string.IsNullOrEmpty(Setting.Help.Data[key].help.url)) continue;
				if (Setting.Help.Data[key].help.url == "https://twitter.com/sample_account") continue;
				if (Setting.Help.Data[key].help.url == "http://help.example/wp-content/contents/HelpMenu/IapError.html") continue;
				if (Setting.Help.Data[key].help.url == "http://help.example/wp-content/contents/HelpMenu/SharePlay.html") continue;
				if (!list.Contains(key)) list.Add (key);
			}
		}
		else {
			foreach(string key in Setting.Help.Data.Keys) {
				if (string.IsNullOrEmpty(Setting.Help.Data[key].help.url)) continue;
				if (!list.Contains(key)) list.Add (key);
			}
		}
		menuList.add(list);
		menuList.setShow(true);
	}
	// 各ラベル等の描画イベント
	protected override void setShow() {
		// 基本設定
		base.setShow();
		// 便利情報ラベルの描画
		controller.infomationModule.set("OtherHelp");

	}
	
	// 操作を行ったときのイベントハンドラ (入力チェック)
	public override void setControl(ModeData.ControlMode mode) {
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		switch(mode) {
			case ModeData.ControlMode.None:
			break;
			case ModeData.ControlMode.Back:
				controller.backModule();
			break;
		}
	}
	
	// メニュー切り換え処理
	// @PARAM	mode:	画面名
	public void setSelect(string mode) {
		// A web view opens only for a non-empty key that exists in Setting.Help.Data; unknown keys
		// do nothing.
		if(mode != null && mode != "" && Setting.Help.Data.ContainsKey(mode)) WindowController.Init("NewInfomation", new WebViewWindow(this.gameObject, "close", Setting.Help.Data[mode].help.url, new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
	}
	
	// Kii Cloud 初期読込クエリ実行
	protected override IEnumerator setInit(bool overwrite = false) {
		// The empty try leaves nothing to fail, so setInitEnd is queued whenever no error flag is
		// already set.
		try {
		} catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
}
