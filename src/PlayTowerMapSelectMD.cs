/*
 * Tower map selection page. setInit splits the tower definitions into regular maps (mapList) and
 * event towers (eventList) and works out which page of ten regular maps to open on (seek).
 * setFrame builds the black-out cover, the intro movie, the scrolling overlay and the mode button,
 * and blocks input. setShow then either resumes a tower run already in progress or runs
 * towerStart, which plays the intro, builds the list for the current mode and gives control back.
 * A chosen id is kept in selectData across the info and item windows until setSelectConfimation
 * stores it under "TowerData" and loads the unit confirmation mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class PlayTowerMapSelectMD : PageModule {
	/// <summary>
	/// Which list the page shows; the value is stored as an int in mResource.Mode.setting.TowerMode
	/// and cast back in setFrame.
	/// </summary>
	public enum Mode {
		Single = 0,
		Event = 1,
	}
	
	public Mode mode;
	public UIPanel blackOut;
	protected EffectController<Fade> bgmFade;
	protected EffectController<Fade> ExitFade;
	protected EffectController<Fade> kiriFade;
	protected string selectData;
	protected TowerMapModule mapModule;
	protected ScrollListModule eventListModule;
	protected MovieTexModule startMovie;
	protected MovieTexModule towerMovie;
	protected MovieTexModule towerMovieTreasure;
	/// <summary>
	/// Ids of regular towers, in the order they pass the filters in setInit; seek pages through
	/// this list in groups of ten.
	/// </summary>
	public List<string> mapList;
	public List<string> eventList;
	/// <summary>
	/// Zero-based page of mapList that holds the user's next floor, or the last page when no tower
	/// holds it; see setInit.
	/// </summary>
	public int seek;
	
	public UITexture UVAnime;
	/// <summary>
	/// Update scrolls UVAnime only while this is true; setShow sets it and setEnd clears it.
	/// </summary>
	public bool UVAnimeStarted;
	protected EffectController<OnOff> fade;

	public GenericButton eventButton;
	public UIPanel eventButtonPanel;
	public EffectController<Fade> eventButtonFade;
	
	protected override void initData()
	{
		base.initData("PlayTowerMapSelect", "ITower", Localization.Get("PlayTowerMapSelectPage"),Localization.Get("TowerMode"), false,
			ModeData.Mode.Play, false, false, true, true, false, new mDefine[]{}, new mDefine[]{});
	}
		
	protected override void setFrame()
	{
		base.setFrame();
		
		controller.infomationModule.sub(pageName);
		
		if(mResource.Instance.scene.isLandscape){
			controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayMapSelect.LeftMenuLandscape, Setting.PlayMapSelect.RightMenu);
		}else{
			controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayMapSelect.LeftMenu, Setting.PlayMapSelect.RightMenu);
		}
		
		// Tower data is loaded only if not already set; a cleared tower is discarded, so only a run
		// still in progress carries over into setShow, which resumes it.
		if(!mResource.Tower.isSet()){
			// A cleared run is discarded on the next line, so only a run still in progress reaches
			// setShow, which resumes it.
			mResource.Tower = TowerData.loadData();
		}
		
		if(mResource.Tower.isSet() && mResource.Tower.isClear){
			mResource.Tower.clearData();	
		}	
		
		// The mode chosen on an earlier visit is restored here, before the list module is built in
		// towerStart.
		mode = (Mode)mResource.Mode.setting.TowerMode;
		
		// Black-out cover that hides the page until towerStart hides it once the intro has
		// finished.
		blackOut = mLayout.setPanel(Setting.Common.BlackOut.DesignBig.clone.set(contents.transform).add((mResource.Instance.scene.isLandscape)?-Setting.Common.LandscapeOffset:Vector3.zero).set(0).set(false));
		mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled).set(Color.white));
		
		// Pre-built fade from the current BGM volume down to 0; towerStart reuses the same
		// controller with other values to bring the volume back.
		bgmFade = EffectController<Fade>.Prewarm(gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute),0,mTransform.EASETYPE.NONE));	
		
		if(mResource.Instance.scene.isLandscape){
			startMovie = MovieTexModule.Initialize("DangeonMovie", 1.5f, new Vector3(80,0,80), false, MovieTexModule.FadeType.BlackWhite, mResource.Instance.rootPanel.transform, new Vector3(0,-45,0) + Setting.Common.LandscapeOffset, controller);
		}else{
			startMovie = MovieTexModule.Initialize("DangeonMovie", 1.5f, new Vector3(80,0,80), false, MovieTexModule.FadeType.BlackWhite, mResource.Instance.rootPanel.transform, new Vector3(0,-45,0), controller);
		}
		
		if(mResource.Instance.scene.isLandscape){
			// The key is added only when missing, so visiting again does not add a duplicate key;
			// towerStart switches the background to this key.
			if(mResource.Asset.images.ContainsKey("TowerEntranceBG") == false){
				mResource.Asset.images.Add("TowerEntranceBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerEntLand));
			}
		}else{
			if(mResource.Asset.images.ContainsKey("TowerEntranceBG") == false){
				mResource.Asset.images.Add("TowerEntranceBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerEnt));
			}
		}
		
		UVAnime = mLayout.setTexture(Setting.PlayMovie.UVAnime.clone.set(transform).set(0).set(false).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Kiri)));
		UVAnime.uvRect = Setting.PlayMovie.UVScaleX;
		// The fog overlay starts inactive; setShow activates it and starts this OnOff effect at
		// the same time as UVAnimeStarted.
		fade = EffectController<OnOff>.Prewarm(gameObject, "KiriFade", new OnOff(UVAnime, 2000,30,128,0, OnOff.OnOffType.SOFT,mTransform.EASETYPE.NONE));
		
		UVAnimeStarted = false;
		
		if(mResource.Tower.isSet()){
			
		}else if(!mResource.User.isTutorial("PlayInBattleTower")){
			// Loads the large image only for users who have not yet seen the "PlayInBattleTower"
			// tutorial; towerStart opens that tutorial window at the end.
			gameObject.AddComponent<LoadImage>().init(
				"L"+Setting.Equipment.Data["C0000056"].image, 
				LoadImage.getURL(LoadImage.Type.LargeImage), 
				"L"+Setting.Equipment.Data["C0000056"].image, 
				"L"+Setting.Equipment.Data["C0000056"].image,
				Setting.Common.Chara.scale,
				null,
				mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage));
		}else{
			
		}
		
		if(mResource.Instance.scene.isLandscape){
			controlModule.setText(ModeData.ControlMode.Fab, Localization.Get("TowerEventFloor"));
		}else{
			// In portrait the mode switch is a separate button that calls setEvent; in landscape
			// the control bar's Fab slot takes its place (see setControl).
			eventButton = GenericButton.Initialize(0, gameObject, "setEvent", "AtkIcon", Localization.Get("TowerEventFloor"), null, GenericButton.Mode.FullSizeBig, Setting.ColorSet.Green.c, false, transform, new Vector3(245, -410, 0));
			eventButton.panel.depth = 9;
			eventButton.cachedTransform.localScale = new Vector3(0.75f,0.75f,1);
			eventButtonPanel = mLayout.setPanel(eventButton.cachedGameObject, 8, 0);
			eventButtonFade = EffectController<Fade>.Prewarm(eventButton.gameObject, "EventButtonEffect", new Fade(eventButtonPanel,0,255,mTransform.EASETYPE.NONE));
			
			// Stays hidden until towerStart or setReshow has set its label, then fades in.
			eventButton.cachedGameObject.SetActive(false);
		}
		
		// Back, the footer and the page's back and scout actions stay off while the intro plays;
		// towerStart turns them on again.
		controlModule.setState(ModeData.ControlMode.Back, false);
		controlModule.setState(ModeData.ControlMode.Edit, false);
		
		controller.footerModule.setAllDisable();
		
		controller.nowPage.disableBack = true;
		controller.nowPage.disableScout = true;
	}
	
	protected override void setContents()
	{
		base.setContents();
		ExitFade = EffectController<Fade>.Prewarm(gameObject, "ExitFade", new Fade(contents,255,0,mTransform.EASETYPE.NONE));	
		// Both exit fades are built here because UVAnime already exists from setFrame; setExit
		// replays them starting from the current alpha.
		kiriFade = EffectController<Fade>.Prewarm(gameObject, "KiriFade", new Fade(UVAnime,255,0,mTransform.EASETYPE.NONE));	
		
		// Contents stay invisible until towerStart sets alpha to 1 after the intro.
		contents.alpha = 0.0f;
	}
	
	protected override void setShow()
	{
		base.setShow();
		
		if(mResource.Tower.isSet()){
			// Resuming a run: the saved tower id is passed on and this page hands straight over to
			// the start-movie mode without building any list.
			mResource.Mode.set("TowerData",mResource.Tower.ID);
			
			controller.loadModule(ModeData.Mode.Play_Tower_StartMovie);
		}else{
			UVAnime.gameObject.SetActive(true);
			UVAnimeStarted = true;
			fade.Play(0, fade.clone);
			StartCoroutine(towerStart());
		}
	}
	
	protected override void setUpdate(ModeData.ControlMode mode){
		base.setUpdate(mode);
		
		// Builds a new list module for the current mode. setEvent changes the mode and then calls
		// update(Submit), so this code sees the mode that was just chosen.
		if(this.mode == Mode.Event){
			mResource.Mode.delNow("SeqCount");
			eventListModule = ScrollListModule.Initialize(
				ID+"Event",
				ScrollListModule.Type.TowerEventList,
				gameObject,
				"setSelect",
				Setting.Common.ScrollView,
				contents.transform,
				new Vector3(400,640,0),
				controller,
				true);
			
			eventListModule.add(eventList);
		}else{
			mResource.Mode.delNow("SeqCount");
			mapModule = TowerMapModule.Initialize(
				ID,
				gameObject,
				"setSelect",
				"setControl",
				Setting.TowerMap.ScrollView,
				seek,
				contents.transform,
				new Vector3(400,640,0),
				controller);
			
			mapModule.add(mapList);
		}
	}
	
	protected override void setReshow(ModeData.ControlMode mode)
	{
		base.setReshow(mode);
		
		// The label always names the mode you would switch to: "TowerSingleFloor" while events are
		// shown, "TowerEventFloor" while regular maps are shown.
		if(this.mode == Mode.Event){
			controller.infomationModule.set("MapSelectTowerEvent");
		
			if(mResource.Instance.scene.isLandscape){
				controlModule.setText(ModeData.ControlMode.Fab, Localization.Get("TowerSingleFloor"));
				controlModule.setState(ModeData.ControlMode.Fab, true);
			}else {
				if(eventButton != null){
					eventButton.label.text = Localization.Get("TowerSingleFloor");
					eventButton.cachedGameObject.SetActive(true);
					eventButtonFade.Play(300, eventButtonFade.clone.set(eventButtonPanel,0,255,mTransform.EASETYPE.NONE));
				}
			}
			if(eventListModule != null){
				eventListModule.setShow(false);
			}
		}else{
			controller.infomationModule.set("MapSelectTower");
			
			if(mResource.Instance.scene.isLandscape){
				controlModule.setText(ModeData.ControlMode.Fab, Localization.Get("TowerEventFloor"));
				controlModule.setState(ModeData.ControlMode.Fab, true);
			}else {
				if(eventButton != null){
					eventButton.label.text = Localization.Get("TowerEventFloor");
					// In portrait, with no event towers, the switch button is disabled before it
					// is shown; the landscape Fab stays enabled either way.
					if(eventList.Count <= 0){
						eventButton.setDisable(true);
					}
					eventButton.cachedGameObject.SetActive(true);
					eventButtonFade.Play(300, eventButtonFade.clone.set(eventButtonPanel,0,255,mTransform.EASETYPE.NONE));
				}
			}
			if(mapModule != null){
				mapModule.setShow();
			}
		}
	}
	
	public void setEvent()
	{
		// Both branches store the new mode under a SHA-256 hashed key and save it at once, disable
		// input and fade the portrait button out; the list is rebuilt through update(Submit).
		if(mode == Mode.Event){
			mode = Mode.Single;
			mResource.Instance.Disable();
			mResource.Mode.setting.TowerMode = (int)mode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingTowerMode"), mResource.Mode.setting.TowerMode);
			PlayerPrefs.Save();

			if(mResource.Instance.scene.isLandscape){

			}else if(eventButton != null){
				eventButtonFade.Play(300, eventButtonFade.clone.set(eventButtonPanel,255,0,mTransform.EASETYPE.NONE));
			}
		}else{
			mode = Mode.Event;
			mResource.Instance.Disable();
			mResource.Mode.setting.TowerMode = (int)mode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingTowerMode"), mResource.Mode.setting.TowerMode);
			PlayerPrefs.Save();
			
			if(mResource.Instance.scene.isLandscape){

			}else if(eventButton != null){
				eventButtonFade.Play(300, eventButtonFade.clone.set(eventButtonPanel,255,0,mTransform.EASETYPE.NONE));
			}
		}
		
		update(ModeData.ControlMode.Submit);
	}
	
	public void setSingle()
	{
		update(ModeData.ControlMode.Submit);
	}
	
	/// <summary>
	/// Intro coroutine: input is disabled at the start and enabled again only after the list, the
	/// background and the mode button are ready.
	/// </summary>
	public IEnumerator towerStart()
	{
		mResource.Instance.Disable();
		
		// Waits until the intro movie's audio clip has loaded from its asset bundle; on a load
		// error the error callback built from controller.showError is passed in.
		yield return StartCoroutine(mAsset.loadAssetAudio(new mDefine[]{new mDefine("AudioClip","dangeonmovie.unity3d", "DangeonMovie")}, controller.showError(Localization.Get("network related exception"))));
		
		if(mResource.MainKeyManager != null){
			mResource.MainKeyManager.off();
		}
		
		if(mResource.Instance.turoailWindow.isPlaying){
			mResource.Instance.turoailWindow.Close();
		}
		
		// The movie and the BGM fade run only when the movie file is ready; if it is not, the wait
		// and the fade back in further down are skipped too.
		if(this.startMovie.isFileReady()){
			bgmFade.Play((long)Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));
			
			this.startMovie.Play("DangeonMovie");
		}
		
		// The list is built while the movie is still playing, so it is ready when the contents
		// become visible.
		if(mode == Mode.Event){
			eventListModule = ScrollListModule.Initialize(
				ID+"Event",
				ScrollListModule.Type.TowerEventList,
				gameObject,
				"setSelect",
				Setting.Common.ScrollView,
				contents.transform,
				new Vector3(400,640,0),
				controller,
				true);
			
			eventListModule.add(eventList);
		}else{
			mapModule = TowerMapModule.Initialize(
				ID,
				gameObject,
				"setSelect",
				"setControl",
				Setting.TowerMap.ScrollView,
				seek,
				contents.transform,
				new Vector3(400,640,0),
				controller);
			
			mapModule.add(mapList);
		}
		
		if(this.startMovie.isFileReady()){
			// Polls once per frame until the movie stops, then fades the BGM from 0 back to the
			// volume set in settings over 500.
			while(this.startMovie != null && this.startMovie.isPlaying == true){
				yield return null;
			}
			
			bgmFade.Play(500, bgmFade.clone.set(mResource.Audio.audioBGM, 0, mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), mTransform.EASETYPE.NONE));
		}
		
		controlModule.setState(ModeData.ControlMode.Back, true);
		
		
		controller.nowPage.disableBack = false;
		controller.nowPage.disableScout = false;

		controller.statusModule.setEnable();
		controller.setMenu();
			
		contents.alpha = 1.0f;

		blackOut.cachedGameObject.SetActive(false);

		// The entrance background is not applied when the next mode is already unit confirmation.
		if(mResource.Mode.nextMode != ModeData.Mode.Play_Tower_UnitConfimation){
			mResource.Instance.Background.change("TowerEntranceBG");
		}
		
		if(mode == Mode.Event){
			if(mResource.Instance.scene.isLandscape){
				controlModule.setText(ModeData.ControlMode.Fab, Localization.Get("TowerSingleFloor"));
				controlModule.setState(ModeData.ControlMode.Fab, true);
			}else {
				if(eventButton != null){
					eventButton.label.text = Localization.Get("TowerSingleFloor");
					eventButton.cachedGameObject.SetActive(true);
					eventButtonFade.Play(300, eventButtonFade.clone.set(eventButtonPanel,0,255,mTransform.EASETYPE.NONE));
				}
			}
		}else{
			if(mResource.Instance.scene.isLandscape){
				controlModule.setText(ModeData.ControlMode.Fab, Localization.Get("TowerEventFloor"));
				controlModule.setState(ModeData.ControlMode.Fab, true);
			}else {
				if(eventButton != null){
					eventButton.label.text = Localization.Get("TowerEventFloor");
					if(eventList.Count <= 0){
						eventButton.setDisable(true);
					}
					eventButton.cachedGameObject.SetActive(true);
					eventButtonFade.Play(300, eventButtonFade.clone.set(eventButtonPanel,0,255,mTransform.EASETYPE.NONE));
				}
			}
		}
		
		mResource.Instance.Enable();
		
		if(mode == Mode.Event){
			controller.infomationModule.set("MapSelectTowerEvent");
			
			if(eventListModule != null){
				eventListModule.setShow(false);
			}
		}else{
			controller.infomationModule.set("MapSelectTower");
			
			if(mapModule != null){
				mapModule.setShow();
			}
		}

		if(mResource.MainKeyManager != null){
			mResource.MainKeyManager.on();
		}
		
		// Opens the tower tutorial window once the page is interactive, for users who have not yet
		// seen it.
		if(!(mResource.User.isTutorial("PlayInBattleTower"))){
			mResource.Instance.turoailWindow.set("PlayInBattleTower");
		}
		
		yield break;
	}
	
	public override void setExit()
	{
		// Frees the intro movie's audio clip loaded in towerStart.
		mResource.Asset.clearSound(new mDefine("AudioClip","dangeonmovie.unity3d", "DangeonMovie"));
		
		controller.infomationModule.unsetTreasure();
		fade.OnPlayPause();
		if(ExitFade != null){
			ExitFade.Play(150, ExitFade.clone.set(this.contents,255,0,mTransform.EASETYPE.NONE));
		}
		
		if(kiriFade != null){
			// The fog fade starts from its current alpha rather than full: for alpha 0.5 it runs
			// from (int)127.5 = 127 down to 0 over 150.
			kiriFade.Play(150, kiriFade.clone.set(UVAnime,(int)(UVAnime.alpha*255),0,mTransform.EASETYPE.NONE));
		}
	}
	
	protected override void setEnd()
	{
		base.setEnd();
		
		mResource.Instance.Background.reload(mResource.Mode.mode, BackgroundModule.Mode.Tower);
		
		// Stops the per-frame UV scroll in Update.
		UVAnimeStarted = false;
	}
	
	/// <summary>
	/// Paging callback from TowerMapModule: "next" moves one step forward and any other value one
	/// step back, both within mapList.
	/// </summary>
	public void setControl(string mode)
	{
		if(mode == "next"){
			mapModule.update(1,mapList);
		}else{
			mapModule.update(-1,mapList);
		}
	}
	
	public void setSelect(string mode)
	{
		// Ids not found in Setting.BattleTower.Data, as well as null or empty ones, are ignored.
		if(string.IsNullOrEmpty(mode) || Setting.BattleTower.Data.ContainsKey(mode) == false){return;}
		
		if(mapModule != null){
			mapModule.setPosition(mode);
		}
		
		// Kept so setSelectReturn can reopen the same tower window after the item window and
		// setSelectConfimation can store it.
		selectData = mode;
		
		WindowController.Init("BattleTowerWindow",
			new TowerInfomationWindow(this.gameObject,"setSelectConfimation", "setItemSelect", mode, false, 
				new mButton("yes",Localization.Get("Select"),"SubmitIcon"),
				new mButton("no",Localization.Get("CANCEL"),"CloseIcon")),
			WindowController.WindowOption.Show);
	}

	public void setItemSelect(string id)
	{
		// An unknown or empty item id closes the flow: the black overlay is hidden and input is
		// enabled again.
		if(string.IsNullOrEmpty(id) || Setting.Item.Data.ContainsKey(id) == false){
			mResource.Black.hidden();
			mResource.Instance.Enable();
			return;
		}
		
		WindowController.Init("BattleTowerWindowItem",
			new ItemInfomationWindow(this.gameObject,"setSelectReturn", null, id, 0, false, 
				new mButton("no",Localization.Get("RETURN"),"BackIcon")),
			WindowController.WindowOption.Show);
	}
	
	public void setSelectReturn(string mode)
	{
		// Reopens the tower window for selectData; the button value passed in is not read.
		WindowController.Init("BattleTowerWindow",
			new TowerInfomationWindow(this.gameObject,"setSelectConfimation", "setItemSelect", selectData, false, 
				new mButton("yes",Localization.Get("Select"),"SubmitIcon"),
				new mButton("no",Localization.Get("CANCEL"),"CloseIcon")),
			WindowController.WindowOption.Show);
	}
	
	
	public void setSelectConfimation(string mode)
	{
		mResource.Black.hidden();
		
		// Any answer other than "yes" cancels: the overlay is hidden and input is enabled again,
		// and selectData stays set.
		if(mode != "yes"){
			mResource.Instance.Enable();
			return;
		}
		
		mResource.Mode.set("TowerData",selectData);
		
		controller.loadModule(ModeData.Mode.Play_Tower_UnitConfimation);
	}
	
	void Update()
	{
		if(UVAnime == null || !UVAnimeStarted){return;}
		
		if(!mTaskManager.isAnimeEnable()){return;}
		
		// Moves the fog texture's UV rectangle sideways by UVMoveX each frame, so the overlay
		// appears to drift; nothing runs while task-manager animation is off.
		UVAnime.uvRect = new Rect(UVAnime.uvRect.x + Setting.PlayMovie.UVMoveX, UVAnime.uvRect.y, UVAnime.uvRect.width, UVAnime.uvRect.height);
	}
	
	public override void setControl(ModeData.ControlMode mode)
	{
		// Control input is ignored while a status animation is running or the control-enable flag
		// is off.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)){return;}
		
		if(mode == ModeData.ControlMode.None){return;}
		
		// Fab is the landscape counterpart of the portrait event button.
		if(mode == ModeData.ControlMode.Fab){
			setEvent();
		}
		
		if(mode == ModeData.ControlMode.Back){
			if(mResource.Mode.get<int>("ReturnHomeMode", 0) > 0){
				controller.backHome();
			}else{
				controller.backHome();
			}
		}
	}
	
	/// <summary>
	/// Builds both lists and seek from Setting.BattleTower.Data. Skipped: towers that are not
	/// available, event towers for users with MaxTowerNum below 2, towers not enabled for test mode
	/// when in test mode, and expired event towers. Outside test mode, event towers whose start
	/// time is still in the future are skipped as well.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try{
			mapList = new List<string>();
			eventList = new List<string>();
			int i = 0;
			seek = -1;
			
			foreach(KeyValuePair<string, FixedSetting.BattleTower> tmp in Setting.BattleTower.Data){
				FixedSetting.BattleTower data = tmp.Value;
				
				if(!data.battleTower.isAvailable){continue;}
				
				if(mResource.User.MaxTowerNum < 2 && data.battleTower.isEvent){continue;}
				
				if(mResource.Instance.scene.TestMode && !data.battleTower.isEnableTest){continue;}
				
				if(!mResource.Instance.scene.TestMode && data.battleTower.isEvent){
					// Outside test mode an event tower is kept only when startDate <= now <= term,
					// with both values compared as Unix time in UTC.
					if(data.battleTower.startDate > mUtil.DateTime2UnixTime(System.DateTime.UtcNow) || data.battleTower.term < mUtil.DateTime2UnixTime(System.DateTime.UtcNow)){
						continue;
					}
				}
				
				if(mResource.Instance.scene.TestMode && data.battleTower.isEvent && data.battleTower.term < mUtil.DateTime2UnixTime(System.DateTime.UtcNow)){
					continue;
				}
				
				// Picks the tower whose floor range holds the user's next floor, MaxTowerNum + 1.
				// For example, MaxTowerNum 24 gives next floor 25; a tower with startFloor 21 and
				// floorCount 10 covers floors 21 to 30, and as the thirteenth regular map (i = 12)
				// it sets seek = 1. An event tower also sets seek here, from the count of regular
				// maps before it.
				if(data.battleTower.startFloor <= mResource.User.MaxTowerNum + 1 && mResource.User.MaxTowerNum + 1 < data.battleTower.startFloor + data.battleTower.floorCount){
					seek = Mathf.FloorToInt(i / 10f);
				}
				
				if(data.battleTower.isEvent){
					eventList.Add(data.ID);
				}else{
					mapList.Add(data.ID);
				}
				
				// i counts only regular maps, because seek pages through mapList alone.
				if(!data.battleTower.isEvent){
					i++;
				}
			}
			
			if(seek < 0){
				// Fallback to the last page: 25 regular maps give floor(24/10) = 2, while 0 maps
				// give floor(-0.1) = -1.
				seek = Mathf.FloorToInt((i - 1) / 10f);
			}
			
			setInitEndProcess();
		}catch(System.Exception e){
			// The exception message is passed to Localization as a key, and the page's error
			// coroutine replaces the main thread; setInitEnd is not reached.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if(!isError){
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
	
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite)
	{
		// Reload does no work of its own and only runs the end process, which leaves mapList,
		// eventList and seek as they were.
		try{
			setReloadEndProcess();
		}catch(System.Exception e){
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if(!isError){
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}
