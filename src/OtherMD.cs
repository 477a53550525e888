/*
 * Builds the top "Other" menu and routes each choice. Most choices load another page, but a few
 * call an SDK, open the contact URL or start the tutorial game. setFrame picks the menu by
 * isSmartPath, prepares a BGM fade and unlocks the Other mode for the user. setTutorial fades
 * sound and screen, picks a random dummy opponent, builds tutorial GameData and switches the scene
 * to Game. sendCommand adds a challenge send after the base command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// その他
public class OtherMD : PageModule {
	/// <summary>
	/// Prepared in setFrame with the current BGM volume; setTutorial uses it to fade out the music.
	/// </summary>
	protected EffectController<Fade> bgmFade;
	/// <summary>
	/// Dummy opponent built in setTutorial and stored as the game's enemy.
	/// </summary>
	protected CharaData userData;
	protected ScrollListModule menuList;
	
	// 初期データの設定
	protected override void initData(){
		// 初期値の設定
		base.initData("Other", "IOther", Localization.Get("OtherPage"), null, true, ModeData.Mode.Other, true, false, false, false, false);
	}
	
	// 画面の描画イベント
	protected override void setFrame() {
		// 基本設定
		base.setFrame();
		// 便利情報ウィンドウの更新
		controller.infomationModule.sub(this.pageName);
		// メニューボタンリストの描画
		controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.Other.LeftMenu, Setting.Other.RightMenu);
		menuList = ScrollListModule.Initialize(ID, ScrollListModule.Type.Menu, this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);
		// The isSmartPath flag selects a separate menu list.
		if (mResource.Instance.scene.isSmartPath) {
			menuList.add(Setting.Other.MenuListSmartPass);
		}
		else {
			menuList.add(Setting.Other.MenuList);
		}
		menuList.setShow(true);
		// BGMフェード処理
		bgmFade = EffectController<Fade>.Prewarm(this.gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute)));
		// 特別メニュー解放
		if(!mResource.User.isAllowMode(ModeData.Mode.Other)) mResource.User.setAllowMode(ModeData.Mode.Other);
		// The footer is fully enabled only once the tutorial has reached Ver100 or later.
		if(mResource.User.tutorialMode >= TutorialController.Mode.Ver100) controller.footerModule.setAllEnable();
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
		controller.infomationModule.set("Other");
		// チュートリアル
		if(!mResource.Instance.scene.isSmartPath && !TutorialController.isTutorial() && !mResource.User.isTutorial("OtherInPresent")) mResource.Instance.turoailWindow.set("OtherInPresent");
	}
	
	// メニュー切り換え処理
	// @PARAM	mode:	画面名
	public void setSelect(ModeData.Mode mode) {
		// Four modes are handled here without a page change; every other mode is passed to
		// controller.loadModule.
		if (mode == ModeData.Mode.Everyplay) {
			Kayac.Lobi.SDK.LobiRecBridge.PresentLobiPlay();
		}
		else if (mode == ModeData.Mode.Other_LobiCommunity) {
			LobiCommunityBridge.officialCommunityHandler();
		}
		else if (mode == ModeData.Mode.AcountRemove) {
			Application.OpenURL(Setting.www.ContactUs);
		}
		else if (mode == ModeData.Mode.Play_Tutorial) {
			// A coroutine is used because the tutorial start waits for fades and object teardown.
			this.StartCoroutine(setTutorial());
		}
		else {
			controller.loadModule(mode);
		}
	}
	
	public IEnumerator setTutorial() {
		// Stops at once if controls are disabled, so a second tap during the fade does nothing.
		if(!mResource.Status.chk(Setting.Flag.Control.Enable)) yield break;
		mResource.Instance.Disable(false);
		bgmFade.Play((long)Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM)); // BGMフェードアウト
		if(mResource.MainKeyManager != null) mResource.MainKeyManager.off();
		mResource.Instance.fadeIn.Play(mResource.Instance.fadeFront.cachedGameObject, mResource.Instance.fadeFront.cachedTransform, (long)Setting.Title.FadeAnimationTime, mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255));
		while(mResource.Instance.fadeIn.next) yield return null;
		List<string> keys = new List<string>(Setting.DummyUser.Data.Keys);
		// One dummy user key is picked at random from all keys.
		string key = keys[mResource.Random.rand.Next(0, keys.Count)];
		userData = new CharaData(Setting.DummyUser.Data[key].data);
		userData.isDummy = true;
		userData.type = mParams.UserType.Random;
		// Clears the old game data before a new tutorial GameData replaces it.
		mResource.Game.clearData();
		mResource.Game = new GameData(GameData.GameMode.Tutorial, GameData.WrapperMode.None, mResource.Instance.getPlayID(), GameData.GameState.INIT, GameData.GameLevel.Simple, false, false, new GameData.MusicInfo(Setting.InitUserData.TutorialMusicID), new GameData.UserInfo(userData.ID, userData.type, userData.isDummy, string.Empty), new GameData.BattleInfo(GameData.GameResult.DRAW, 0, mResource.User.stamina, 0, 0, userData.rating, 0f, 0f, 0, 0, 0, GameData.RatingMode.Normal, string.Empty), new GameData.NetworkInfo(false), string.Empty, GameData.AutomaticMode.None, null, null);
		mResource.Game.me = mResource.User.chara;
		mResource.Game.enemy = userData;
		// The teardown coroutine must finish before the controller object is destroyed and the
		// scene mode changes.
		yield return StartCoroutine(mResource.Instance.endObject(null, mResource.Instance.root, false));
		GameObject.Destroy(controller.gameObject);
		mResource.Instance.Disable(true);
		mResource.Instance.scene.mode(ModeData.Mode.Game);
	}
	
	// 対戦申し込みの送信
	public override void sendCommand(ModeData.ControlMode mode, object val = null, bool enableDup = false) {
		// 基本設定
		base.sendCommand(mode, val, enableDup);
		// The challenge uses the stored "MusicID" and "VSLevel", which default to an empty string
		// and 0.
		mResource.NetworkController.SendChallenge(mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("VSLevel", 0), mResource.User.ID, mResource.User.useChara);
	}
	
	// Kii Cloud 初期読込クエリ実行
	protected override IEnumerator setInit(bool overwrite = false) {
		try {
			// No data is loaded here; any exception becomes a localized error window.
			this.setInitEndProcess();
		} catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
}
