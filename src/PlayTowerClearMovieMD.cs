/*
 * Plays the tower result movie and then walks the player through the rewards, all driven by the
 * shared mResource.Tower state. setFrame loads tower data if needed, builds the black-out panel
 * and BGM fade, and picks the clear or lose movie. setContents saves the tower data and hides the
 * contents, then setShow either redirects away or starts the towerStart coroutine. After the
 * movie, a clear runs a chain of window callbacks (gold bonus, item list, optional review prompt,
 * next-stage notice) that ends in setNextStage; any other result ends in setHome. Both endings
 * clear the tower data and load another mode.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Setting;

public class PlayTowerClearMovieMD : PageModule
{
	public UIPanel blackOut;
	public CharaData chara;
	/// <summary>
	/// Prewarmed in setContents; setExit plays it to fade the contents from 255 to 0 over 150.
	/// </summary>
	protected EffectController<Fade> ExitFade;
	/// <summary>
	/// Created in setFrame only when tower data is set, and setShow starts towerStart only in that
	/// same case.
	/// </summary>
	protected MovieTexModule movie;
	protected MovieTexModule movieTreasure;
	public WindowController goldWindow;

	protected override void initData()
	{
		base.initData("PlayTowerClearMovie", "ITower", Localization.Get("PlayTowerClearMoviePage"), Localization.Get("TowerMode"), false, ModeData.Mode.Play, false, false, true, true, false, new mDefine[]{}, new mDefine[]{});
	}

	protected override void setFrame()
	{
		base.setFrame();

		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayMovie.LeftMenu, Setting.PlayMovie.RightMenu);

		// Tries to load saved tower data when none is in memory; the checks below test isSet again
		// because the load may still leave it unset.
		if(!mResource.Tower.isSet()) {
			mResource.Tower = TowerData.loadData();
		}
		if(mResource.Tower.isSet() && mResource.Tower.item != null) {
			controller.infomationModule.setTreasure(mResource.Tower.item.Count);
		}

		if(mResource.Tower.isSet()) {
			// The floor number is clamped to 0..floorCount-1. For example, with floorCount 10 and
			// nextStageNum 10, the title for floor 9 is shown.
			controller.infomationModule.sub(Setting.BattleTower.Data[mResource.Tower.ID].getTitle(mUtil.range(mResource.Tower.nextStageNum, 0, Setting.BattleTower.Data[mResource.Tower.ID].battleTower.floorCount - 1)));
		}
		else {
			controller.infomationModule.sub(string.Empty);
		}

		blackOut = mLayout.setPanel(Setting.Common.BlackOut.DesignBig.clone.@set(transform).@add(mResource.Instance.scene.isLandscape ? -Setting.Common.LandscapeOffset : Vector3.zero).set(0).@set(false));
		mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.@set(blackOut.transform).set(UIBasicSprite.Type.Tiled).set(Color.white));
		bgmFade = EffectController<Fade>.Prewarm(gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));

		// Only a cleared, unfinished tower gets the clear movie. Every other state that is set,
		// including a finished tower, gets the lose movie with the white-to-black fade.
		if(mResource.Tower.isSet()) {
			if(mResource.Tower.isClear && !mResource.Tower.isFinish) {
				if(mResource.Instance.scene.isLandscape) {
					movie = MovieTexModule.Initialize("DangeonClearMovie", 1.5f, new Vector3(80, 0, 80), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, new Vector3(0, -45, 0) + Setting.Common.LandscapeOffset, controller);
				}
				else {
					movie = MovieTexModule.Initialize("DangeonClearMovie", 1.5f, new Vector3(80, 0, 80), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, new Vector3(0, -45, 0), controller);
				}
			}
			else {
				if(mResource.Instance.scene.isLandscape) {
					movie = MovieTexModule.Initialize("DangeonLoseMovie", 1.5f, new Vector3(80, 0, 80), true, MovieTexModule.FadeType.WhiteBlack, mResource.Instance.rootPanel.transform, new Vector3(0, -45, 0) + Setting.Common.LandscapeOffset, controller);
				}
				else {
					movie = MovieTexModule.Initialize("DangeonLoseMovie", 1.5f, new Vector3(80, 0, 80), true, MovieTexModule.FadeType.WhiteBlack, mResource.Instance.rootPanel.transform, new Vector3(0, -45, 0), controller);
				}
			}
		}

		if(mResource.Instance.scene.isLandscape) {
			// The key is added only once, so a later visit in the other orientation keeps the
			// first image. towerStart switches to it after a clear.
			if(!mResource.Asset.images.ContainsKey("TowerEntranceBG")) {
				mResource.Asset.images.Add("TowerEntranceBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerEntLand));
			}
		}
		else {
			if(!mResource.Asset.images.ContainsKey("TowerEntranceBG")) {
				mResource.Asset.images.Add("TowerEntranceBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerEnt));
			}
		}

		// Locks every way off the page while the movie plays. setShow's redirect branches,
		// setNextStage and setHome undo this.
		controlModule.setState(ModeData.ControlMode.Back, false);
		controlModule.setState(ModeData.ControlMode.Edit, false);
		controller.footerModule.setAllDisable();
		controller.nowPage.disableBack = true;
		controller.nowPage.disableScout = true;

		if(mResource.Tower.isSet()) {
			// The window calls setGoldBonus on this gameObject when closed, which starts the
			// reward chain. The flag passes whether the tower was cleared and not finished.
			goldWindow = WindowController.Init("TowerGoldWindow", new TowerBonusWindow(gameObject, "setGoldBonus", Localization.Get("TowerGoldBonus"), string.Format(Localization.Get("TowerGoldBonusExplain"), Setting.BattleTower.Data[mResource.Tower.ID].text.name), mResource.Tower.ID, (mResource.Tower.isClear && !mResource.Tower.isFinish) ? true : false, new mButton("close", Localization.Get("Next"), "NextIcon")));
		}
	}

	protected override void setContents()
	{
		base.setContents();

		ExitFade = EffectController<Fade>.Prewarm(gameObject, "ExitFade", new Fade(contents, 255, 0, mTransform.EASETYPE.NONE));

		// The contents stay invisible until towerStart sets the alpha to 1 after the movie.
		contents.alpha = 0f;

		if(mResource.Tower.isSet()) {
			mResource.Tower.saveData();
		}
	}

	protected override void setShow()
	{
		base.setShow();

		// With no tower data it goes home. A tower neither cleared nor finished returns to the
		// start movie with its ID stored. Otherwise the result sequence runs.
		if(!mResource.Tower.isSet()) {
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
			controller.statusModule.setEnable();
			controller.setMenu();

			controller.backHome();
		}
		else if(!mResource.Tower.isClear && !mResource.Tower.isFinish) {
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
			controller.statusModule.setEnable();
			controller.setMenu();

			mResource.Mode.set("TowerData", mResource.Tower.ID);
			controller.loadModule(ModeData.Mode.Play_Tower_StartMovie);
		}
		else {
			StartCoroutine(towerStart());
		}
	}

	/// <summary>
	/// Prewarmed in setFrame to fade from the configured BGM volume to 0. towerStart fades out
	/// before the movie and back in after it.
	/// </summary>
	protected EffectController<Fade> bgmFade = null;

	public IEnumerator towerStart()
	{
		mResource.Instance.Disable(false);
		if(mResource.MainKeyManager != null) {
			mResource.MainKeyManager.off();
		}

		if(mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}

		// If the movie file is not ready, playback and both BGM fades are skipped and the results
		// are shown at once.
		if(movie.isFileReady()) {
			bgmFade.Play((long)Setting.Game.Start.FadeOutTime, bgmFade.clone.@set(mResource.Audio.audioBGM));

			if(mResource.Tower.isClear && !mResource.Tower.isFinish) {
				movie.Play(controller.sRare());
			}
			else {
				movie.Play(controller.sFailed());
			}

			// Waits one frame at a time. The null check also ends the wait if the movie is gone.
			while(movie != null && movie.isPlaying) {
				yield return null;
			}

			// Fades the BGM back in from 0 to the configured volume over 500.
			bgmFade.Play(500, bgmFade.clone.@set(mResource.Audio.audioBGM, 0, mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), mTransform.EASETYPE.NONE));
		}

		if(mResource.Tower.isClear && !mResource.Tower.isFinish) {
			mResource.Instance.Background.change("TowerEntranceBG");
		}
		else {
			mResource.Instance.Background.reload(ModeData.Mode.None, BackgroundModule.Mode.None);
		}

		contents.alpha = 1;
		blackOut.cachedGameObject.SetActive(false);
		mResource.Instance.Enable(false);
		controller.infomationModule.msg(string.Empty);

		// A clear refreshes the gold display and opens the gold window. Any other result returns
		// straight to Play mode through setHome.
		if(mResource.Tower.isClear && !mResource.Tower.isFinish) {
			controller.statusModule.setGold(mResource.User.gold);
			WindowController.Show(goldWindow, goldWindow.window);
		}
		else {
			setHome("no");
		}
	}

	public override void setExit()
	{
		controller.infomationModule.unsetTreasure();

		// Removes the movie object so it does not outlive the page.
		if(movie != null && movie.gameObject != null) {
			GameObject.Destroy(movie.gameObject);
		}

		if(ExitFade != null) {
			ExitFade.Play(150, ExitFade.clone.@set(contents, 255, 0, mTransform.EASETYPE.NONE));
		}
	}

	protected override void setEnd()
	{
		base.setEnd();

		// Restores the background for the current mode in tower style.
		mResource.Instance.Background.reload(mResource.Mode.mode,
											 BackgroundModule.Mode.Tower);
	}

	public void setGoldBonus(string mode)
	{
		// With no items, the item list and review steps are skipped. Otherwise the list window
		// closes into setReview, and tapping an entry calls setItemDetail.
		if(mResource.Tower.item == null || mResource.Tower.item.Count < 1) {
			setItemBonus("no");
		}
		else {
			WindowController.Init("TowerItemWindow", new ItemListWindow(gameObject,
								  "setReview",
								  "setItemDetail",
								  Localization.Get("TowerItemBonus"),
								  Localization.Get("TowerItemBonusExplain"),
								  mResource.Tower.item,
								  new mButton("close", Localization.Get("CLOSE"), "CloseIcon")),
								  WindowController.WindowOption.Show);

			bool setFlag = false;
			// IDs missing from Setting.Item.Data are skipped. The tutorial is queued if any listed
			// item is a PrizmPiece and that tutorial has not been seen.
			foreach(string id in mResource.Tower.item) {
				if(!Setting.Item.Data.ContainsKey(id)) {
					continue;
				}
				
				FixedSetting.Item item = Setting.Item.Data[id];
				if(item.item.type == mParams.ItemType.PrizmPiece) {
					setFlag = true;
				}
			}

			if(setFlag && !mResource.User.isTutorial("PlayInPieceOfPrizm")) {
				mResource.Instance.turoailWindow.set("PlayInPieceOfPrizm");
			}

			if(mResource.User.unacquiredItem > 0) {
				controller.footerModule.setBatch(ModeData.Mode.Item, mResource.User.unacquiredItem);
			}
		}
	}

	public void setItemDetail(string id)
	{
		// Empty or unknown IDs are ignored. The detail window's return goes to setSelectReturn,
		// which rebuilds the item list via setGoldBonus.
		if(string.IsNullOrEmpty(id) || !Setting.Item.Data.ContainsKey(id)) {
			return;
		}

		WindowController.Init("BattleTowerWindowItem", new ItemInfomationWindow(gameObject,
																				"setSelectReturn",
																				null,
																				id,
																				0, false,
																				new mButton("no", Localization.Get("RETURN"), "BackIcon")),
													   WindowController.WindowOption.Show);
	}

	public void setSelectReturn(string mode)
	{
		setGoldBonus("yes");
	}

	public void setReview(string mode)
	{
		// The review prompt can appear only while lastReview is 0 or less, and then only when the
		// random roll is 50 or less. Either button ends in setReviewConfimation, which continues
		// to setItemBonus.
		if(mResource.User.lastReview <= 0 && mResource.Random.range(0, 100) <= 50) {
			WindowController.Init("ReviewWinow", new ReviewWindow(gameObject,
																  "setReviewConfimation",
																  Localization.Get("LetsReviewTitle"),
																  Localization.Get("LetsReview"),
																  string.Empty,
																  new mButton("review", Localization.Get("Review"), "EditIcon"),
																  new mButton("close", Localization.Get("NEXT"), "NextIcon")),
								  WindowController.WindowOption.Show);
		}
		else {
			setItemBonus("close");
		}
	}

	public void setReviewConfimation(string mode)
	{
		setItemBonus("close");
	}

	public void setItemBonus(string mode)
	{
		string nextStage = null;
		int minValue = 0;
		if(mResource.Tower.isNextStage) {
			// Walks the towers in dictionary order, skipping unavailable and event towers. When
			// the current tower is reached, minValue becomes its start floor, and the first tower
			// after it with a higher start floor is the next stage. For example, with A(1), B(11),
			// C(21) and current B, the result is C. Towers enumerated before the current one are
			// never chosen, and a start floor of 0 finds nothing.
			foreach(KeyValuePair<string, FixedSetting.BattleTower> data in Setting.BattleTower.Data) {
				if(!data.Value.battleTower.isAvailable) {
					continue;
				}

				if(data.Value.battleTower.isEvent) {
					continue;
				}

				if(data.Key == mResource.Tower.ID) {
					minValue = data.Value.battleTower.startFloor;
				}

				if(minValue > 0
				&& minValue < data.Value.battleTower.startFloor) {
					nextStage = data.Key;
					break;
				}
			}
		}

		// The notice appears only for a cleared, unfinished tower with a next stage, and its
		// button continues to setNextStage.
		if(mResource.Tower.isClear 
		&& !mResource.Tower.isFinish 
		&& !string.IsNullOrEmpty(nextStage)) {
			WindowController.Init("LoseConfimation", 
								  new ErrorWindow(gameObject,
												  "setNextStage",
												  Localization.Get("Infomation"),
												  string.Format(Localization.Get("TowerNextFloor"), Setting.BattleTower.Data[nextStage].getTitle(0)),
												  new mButton("next", Localization.Get("Next"))),
								  WindowController.WindowOption.Show);
		}
		else {
			setNextStage("next");
		}
	}

	public void setNextStage(string mode)
	{
		// Stores the tower ID for map select before the tower data is cleared.
		mResource.Mode.set("TowerData", mResource.Tower.ID);
		controller.nowPage.disableBack = false;
		controller.nowPage.disableScout = false;
		controller.statusModule.setEnable();
		controller.setMenu();

		if(mResource.Tower.isSet()) {
			mResource.Tower.clearData();
		}
		controller.loadModule(ModeData.Mode.Play_Tower_MapSelect);
	}

	public void setHome(string mode)
	{
		controller.nowPage.disableBack = false;
		controller.nowPage.disableScout = false;
		controller.statusModule.setEnable();
		controller.setMenu();

		// Data is cleared only if set, so reaching here after a redirect does nothing extra.
		if(mResource.Tower.isSet()) {
			mResource.Tower.clearData();
		}
		controller.loadModule(ModeData.Mode.Play);
	}

	public override void setControl(ModeData.ControlMode mode)
	{
		// Input is ignored during animations or when control is disabled. No mode, including Home,
		// triggers any action here.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}

		if(mode == ModeData.ControlMode.Home) {
			return;
		}
	}

	protected override IEnumerator setInit(bool overwrite)
	{
		// If the end process throws, the main thread switches to an error coroutine with the
		// localized exception message. Otherwise initialization finishes unless isError is set.
		try {
			setInitEndProcess();
		}
		catch(Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if(!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
