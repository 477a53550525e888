/*
 * Runs the settings page: it builds a scroll list of sliders, switches and buttons from the
 * Setting.OtherSetting lists. Each slider opens its own slide window, and each switch reloads its
 * stored value into mResource.Mode. The cache-clear and download buttons open yes/no windows whose
 * callbacks disable input, clear the cache directory in a coroutine given to
 * mResource.Thread.calc, then pass the follow-up coroutine (or showError) to
 * mResource.Thread.main. The download flow ends in setDonwloadFinish, which stores the download
 * list in PlayerPrefs. The adjust button fades out the BGM and the screen, replaces mResource.Game
 * with adjust-mode data and switches the scene to game mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 設定モード データ保持クラス
/// </summary>
public class OtherSettingMD : PageModule
{
	/// <summary>入力フォーム</summary>
	protected ScrollListModule formPanel;
	/// <summary>BGM切り替え時アニメーション</summary>
	protected EffectController<Fade> bgmFade;
	/// <summary>入力フォームウィンドウコントローラ配列</summary>
	protected Dictionary<string, WindowController> slideWindows;
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void initData()
	{
		// Registers this page under mode Other, with the "OtherSetting" name, the "IconSetting"
		// icon and the localized subject; the boolean flags and the two empty mDefine arrays go to
		// the base as they are.
		base.initData ("OtherSetting", "IconSetting", Localization.Get("OtherSettingSubject"), string.Empty, false, ModeData.Mode.Other, false, false, true, true, false, new mDefine[]{}, new mDefine[]{});
	}

	/// <summary>
	/// 基本フレーム生成
	/// </summary>
	protected override void setFrame ()
	{
		// The base frame runs first; the info module, control module and scroll list are then
		// attached on top of it.
		base.setFrame ();

		controller.infomationModule.sub (pageName);

		// フレーム生成
		controlModule = ControlModule.Initialize (gameObject, transform, controller, Setting.OtherSetting.LeftMenu, Setting.OtherSetting.RightMenu);

		// 基本パネル プレハブ呼出
		formPanel = ScrollListModule.Initialize (ID, ScrollListModule.Type.Setting, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3 (400, 640, 0), controller, true);
		// The fade's start volume is read from the BGM volume and mute settings when the frame is
		// built, and its end value is 0 with no easing; setAdjust later clones it to fade out the
		// playing BGM.
		bgmFade = EffectController<Fade>.Prewarm (gameObject, "BGMFadeOut", 
		                                          new Fade (mUtil.TransVolumeInt (mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));
	}
	
	/// <summary>
	/// 入力用スライド・フォームの初期化
	/// </summary>
	protected override void setContents ()
	{
		base.setContents ();
		
		// 入力用スライド
		this.slideWindows = new Dictionary<string, WindowController> ();
		// One slide window is built per FormList entry, keyed by the same string that setForm
		// later receives. Since FormList is a dictionary, keys are unique and Add cannot throw on
		// a duplicate. Each window starts from mResource.Mode.getSetting(key).
		foreach(KeyValuePair<string, InputSlider.SliderStructure> forms in Setting.OtherSetting.FormList){
			this.slideWindows.Add (forms.Key, WindowController.Init (forms.Key, new SlideWindow (gameObject, "close", SlideWindow.Type.One,
			                                                               forms.Value, forms.Value.title, forms.Value.infomation, mResource.Mode.getSetting (forms.Key),
			                                                               new mButton("ok", Localization.Get("OK"), "SubmitIcon")
			)));
		}
		
		// フォームセット
		this.formPanel.add ("setForm", Setting.ColorSet.Blue.c, new List<InputSlider.SliderStructure> (Setting.OtherSetting.FormList.Values));
		// The lists are added in the order sliders, switches, buttons. The first argument of each
		// add matches this class's handler names setForm, setSwitch and setButton.
		this.formPanel.add ("setSwitch", Setting.ColorSet.Blue.c, new List<InputSwitch.InputSwitchStructure> (Setting.OtherSetting.SwitchList.Values));
		this.formPanel.add ("setButton", Setting.ColorSet.Blue.c, new List<InputButton.InputButtonStructure> (Setting.OtherSetting.ButtonList.Values));
		formPanel.setShow (true);
	}

	/// <summary>
	/// 表示時、情報画面セット
	/// </summary>
	protected override void setShow ()
	{
		base.setShow ();
		// Points the info module at this page's key each time the page is shown.
		controller.infomationModule.set ("OtherSetting");
	}

	/// <summary>
	/// 退出処理
	/// </summary>
	public override void setExit ()
	{
		// Flushes every pending PlayerPrefs write when leaving the page; this override does not
		// call the base exit.
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// 入力フォーム スライド時
	/// </summary>
	/// <param name="ID">Window ID</param>
	public void setForm(string ID)
	{
		// An ID with no slide window, such as a switch or button key, is ignored instead of
		// throwing KeyNotFoundException.
		if (!this.slideWindows.ContainsKey (ID)) {
			return;
		}
		WindowController.Show (this.slideWindows[ID], this.slideWindows[ID].window);
	}

	/// <summary>
	/// 入力フォーム 切替時
	/// </summary>
	/// <param name="ID">Window ID</param>
	public void setSwitch(string ID)
	{
		mResource.Audio.audioPlay (controller.sClick ());

		// Reads the int stored under the key built by mUtil.sha256(ID), defaulting to 0 when it is
		// missing, and pushes it into mResource.Mode. Nothing is written to PlayerPrefs here.
		mResource.Mode.setSetting (ID, PlayerPrefs.GetInt (mUtil.sha256 (ID), 0));
	}

	/// <summary>
	/// ボタン 押下時
	/// </summary>
	/// <param name="ID">Window ID</param>
	public void setButton(string ID)
	{
		// Button presses are dropped while the control-enable flag is off or the window flag is
		// set, so no sound plays and no second window opens.
		if (!mResource.Status.chk (Setting.Flag.Control.Enable) || mResource.Status.chk (Setting.Flag.View.Window)) {
			return;
		}

		mResource.Audio.audioPlay (controller.sClick ());

		// "cacheclear" and "download" open confirmation windows whose buttons call back with "yes"
		// or "no". Any other ID except "adjust" only plays the click sound.
		if (ID == "cacheclear") {
			WindowController.Init ("ErrorWindow", new ErrorWindow (gameObject, "setCacheClearConfimation", 
			                                                       Localization.Get ("Confimation"), Localization.Get ("CacheClearConfimation"),
			                                                       new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))), WindowController.WindowOption.Show);
		} else if (ID == "download") {
			WindowController.Init ("ErrorWindow", new ErrorWindow (gameObject, "setDownloadConfimation", 
			                                                       Localization.Get ("Confimation"), Localization.Get ("DownloadConfimation"),
			                                                       new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))), WindowController.WindowOption.Show);
		} else if (ID == "adjust") {	// 音ずれ調整
			// The same steps as the Submit path in setCommand: Disable(false), then the adjust
			// coroutine.
			mResource.Instance.Disable(false);
			StartCoroutine (setAdjust());
		}
	}

	/// <summary>
	/// キャッシュクリア ウィンドウ 表示時
	/// </summary>
	/// <param name="mode">Positive: yes</param>
	public void setCacheClearConfimation(string mode)
	{
		// Any answer other than "yes", including "no", leaves everything unchanged.
		if (mode != "yes") {
			return;
		}

		// Input stays disabled until setCacheClearEnd or showError calls Enable(false).
		mResource.Instance.Disable(true);
		mResource.Thread.calc = setCacheClearStart();
	}

	// 内部スレッド処理
	public IEnumerator setCacheClearEnd()
	{
		// Clearing the cache also forgets the stored download list.
		PlayerPrefs.DeleteKey (mUtil.sha256 (Setting.Flag.State.DownloadList));
		PlayerPrefs.Save ();

		mResource.Instance.Enable (false);
		WindowController.Init ("InfomationWindow", new InfomationWindow (gameObject, "close", 
		                                                                 Localization.Get ("Infomation"), Localization.Get ("CacheClearComplete"),
		                                                                 new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield break;
	}
	
	// 内部スレッド処理
	protected IEnumerator setCacheClearStart()
	{
		try {
			// C# does not allow yield return inside a try that has a catch, so only the clear call
			// sits in the try. On an exception, only showError is queued on Thread.main and
			// setCacheClearEnd never runs.
			mUtil.CacheDirectryClear ();
		} catch (System.Exception e) {
			mResource.Thread.main = showError(e.Message);
			yield break;
		}
		mResource.Thread.main = setCacheClearEnd();
	}

	/// <summary>
	/// ダウンロード ウィンドウ 表示時
	/// </summary>
	/// <param name="mode">Positive: yes</param>
	public void setDownloadConfimation(string mode)
	{
		if (mode != "yes") {
			return;
		}

		mResource.Instance.Disable(true);
		// The old list is deleted and a base list is built before the cache is cleared. The full
		// list is only built later, in setDownloadEnd.
		PlayerPrefs.DeleteKey (mUtil.sha256 (Setting.Flag.State.DownloadList));
		PlayerPrefs.Save ();

		mResource.CreateBaseDownloadList ();
		mResource.Thread.calc = setDownloadStart();
	}
	
	// 内部スレッド処理
	public IEnumerator setDownloadEnd()
	{
		// Waits one frame before building the download list and one after it.
		yield return null;
		mResource.CreateDownloadList ();
		yield return null;

		mResource.Instance.Enable (false);

		mResource.Download.clear ();

		// The download window reports back through setDonwloadFinish with a mode string; "success"
		// is passed as its success mode.
		WindowController.Init ("DownloadManager", new DownloadWindow (gameObject, "setDonwloadFinish", "success", DownloadWindow.Mode.Cache, 
		                                                              Localization.Get ("DownloadAsset"),
		                                          				      new mButton("close", Localization.Get ("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);

		yield break;
	}

	/// <summary>
	/// ダウンロード完了時
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void setDonwloadFinish(string mode)
	{
		if (!mResource.Status.chk (Setting.Flag.Control.Enable) || mResource.Status.chk (Setting.Flag.View.Window)) {
			return;
		}

		// "success" saves the list joined with commas; for example, a list of "a" and "b" is
		// stored as "a,b". "errorfs" and "error" offer a retry through setDonwloadFinishError. Any
		// other mode does nothing.
		if (mode == "success") {
			WindowController.Init ("DownloadManager", new ErrorWindow (gameObject, "close", Localization.Get ("DownloadAssetSuccess"), Localization.Get ("DownloadAssetSuccessExplain"), 
			                                                           new mButton("close", Localization.Get ("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
			PlayerPrefs.SetString (mUtil.sha256 (Setting.Flag.State.DownloadList), string.Join(",", mResource.DL.downloadList.ToArray()));
			PlayerPrefs.Save ();
		} else if (mode == "errorfs") {
			WindowController.Init ("DownloadManager", new ErrorWindow (gameObject, "setDonwloadFinishError", Localization.Get ("DownloadAssetErrorFS"), Localization.Get ("DownloadAssetErrorExplainFS"), 
			                                                           new mButton("yes", Localization.Get ("RETRY"), "SubmitIcon"),
			                                                           new mButton("no", Localization.Get ("NO"), "CloseIcon")), WindowController.WindowOption.Show);
		} else if (mode == "error") {
			WindowController.Init ("DownloadManager", new ErrorWindow (gameObject, "setDonwloadFinishError", Localization.Get ("DownloadAssetError"), Localization.Get ("DownloadAssetErrorExplain"), 
			                                                           new mButton("yes", Localization.Get ("RETRY"), "SubmitIcon"),
			                                                           new mButton("no", Localization.Get ("NO"), "CloseIcon")), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// エラー発生時
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void setDonwloadFinishError(string mode)
	{
		if (!mResource.Status.chk (Setting.Flag.Control.Enable) || mResource.Status.chk (Setting.Flag.View.Window)) {
			return;
		}
		// "yes" rebuilds the list and reopens the same download window. Any other answer saves the
		// current downloadList as it is, like the success path but without the success window.
		if (mode == "yes") {
			mResource.CreateDownloadList ();
			WindowController.Init ("DownloadManager", new DownloadWindow (gameObject, "setDonwloadFinish", "success", DownloadWindow.Mode.Cache, 
			                                                              Localization.Get ("DownloadAsset"),
			                                                              new mButton("close", Localization.Get ("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
		} else {
			PlayerPrefs.SetString (mUtil.sha256 (Setting.Flag.State.DownloadList), string.Join(",", mResource.DL.downloadList.ToArray()));
			PlayerPrefs.Save ();
		}
	}

	// 内部スレッド処理
	protected IEnumerator setDownloadStart()
	{
		try {
			mUtil.CacheDirectryClear ();
		} catch (System.Exception e) {
			mResource.Thread.main = showError(e.Message);
			yield break;
		}
		mResource.Thread.main = setDownloadEnd();
	}

	/// <summary>
	/// コントロール割り当て
	/// </summary>
	/// <param name="mode">Mode</param>
	public override void setControl (ModeData.ControlMode mode)
	{
		// Control input is ignored during animation or while controls are disabled; only Back
		// acts, and every other mode falls through doing nothing.
		if (mResource.Status.anime() || !mResource.Status.chk (Setting.Flag.Control.Enable)) {
			return;
		}

		if (mode == ModeData.ControlMode.None) {
			return;
		} else if (mode == ModeData.ControlMode.Back) {
			controller.backModule();
		}
	}

	/// <summary>
	/// 音ずれ調整
	/// </summary>
	public IEnumerator setAdjust()
	{
		// BGMフェードアウト
		bgmFade.Play (Setting.Game.Start.FadeOutTime, bgmFade.clone.set (mResource.Audio.audioBGM));

		// A Submit command is sent only when a command manager exists and the scene is not flagged
		// as receiving commands.
		if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) {
			sendCommand(ModeData.ControlMode.Submit, null);
		}
		if (mResource.MainKeyManager != null) {
			mResource.MainKeyManager.off();
		}
		// フェード演出
		mResource.Instance.fadeIn.Play(mResource.Instance.fadeFront.cachedGameObject, mResource.Instance.fadeFront.cachedTransform,
		                               Setting.Title.FadeAnimationTime, mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255));
		// Waits frame by frame until the front fade (0 to 255) finishes, so the game data is only
		// swapped once the screen is covered.
		while(mResource.Instance.fadeIn.next){
			yield return null;
		}

		// The old game data is cleared before being replaced. The new data runs in Adjust mode
		// with the adjust music ID, the user's stamina and zeroed battle values; the user's
		// character is "me" and there is no enemy.
		mResource.Game.clearData ();
		mResource.Game = new GameData(GameData.GameMode.Adjust, GameData.WrapperMode.None, mResource.Instance.getPlayID(), GameData.GameState.INIT, GameData.GameLevel.Normal, false, false,
		                              new GameData.MusicInfo(Setting.InitUserData.AdjustMusicID), new GameData.UserInfo(),
		                              new GameData.BattleInfo(GameData.GameResult.DRAW, 0,
		                                                      mResource.User.stamina, 0,
		                                                      0, 0,
		                                                      0f, 0f,
		                                                      0L, 0L,
		                                                      0, GameData.RatingMode.Normal, string.Empty),
		                              new GameData.NetworkInfo(false),
		                              string.Empty, GameData.AutomaticMode.None);
		mResource.Game.me = mResource.User.chara;
		mResource.Game.enemy = null;
		
		// 現在のページを消す
		yield return StartCoroutine (mResource.Instance.endObject (null, mResource.Instance.root));
		Destroy (controller.gameObject);
		
		mResource.Instance.Disable (true);
		mResource.Instance.scene.mode (ModeData.Mode.Game);
	}
	
	// コマンド実行
	public override void setCommand(mCommandManager.Command command)
	{
		// Only Submit commands start the adjust flow; all others are ignored.
		if (command.controlCommand != ModeData.ControlMode.Submit) {
			return;
		}
		mResource.Instance.Disable(false);
		StartCoroutine(setAdjust());
	}

	/// <summary>
	/// 例外処理（通常）
	/// </summary>
	/// <returns>The error.</returns>
	/// <param name="text">Text.</param>
	protected IEnumerator showError(string text)
	{
		// The text is used as a localization key, so an exception message with no matching entry
		// goes straight to Localization.Get. Input is re-enabled before the window opens.
		isCantInterrupt = false;
		mResource.Instance.Enable (false);
		WindowController.Init ("InputError", new ErrorWindow (gameObject, "close", 
		                                                      Localization.Get ("ERROR"), Localization.Get (text),
		                                                      new mButton("Close", Localization.Get ("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	/// <summary>
	/// 各要素に対し初期化
	/// 失敗した場合エラー
	/// </summary>
	/// <param name="overwrite">If set to <c>true</c> overwrite.</param>
	protected override IEnumerator setInit(bool overwrite)
	{
		// An exception from setInitEndProcess is reported through Error with its localized
		// message. setInitEnd, which receives overwrite, is queued only when isError stays false.
		try{
			setInitEndProcess ();
		}catch(System.Exception e){
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = setInitEnd (overwrite);
		}
	}
}
