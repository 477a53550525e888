/*
 * Runs the single-player colosseum confirmation page. It shows the chosen music's thumbnail, the
 * opponent's panel with betting, a play-speed slider and recording options, and turns a confirmed
 * start into a new GameData before switching the scene to Game. setInit fills myRating, userData
 * and isStaminaUse from the cloud. setStaminaCheck and setGameStartProcess read those fields, so a
 * start only makes sense after setInit has finished. Choices made in dialogs pass between methods
 * through mode keys such as "MusicID", "Rec" and "FaceCam". Update watches the network room and
 * turns a leave-confirmation check on or off as the connection changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using KiiCorp.Cloud.Storage;

public class PlayColSingleConfimationMD : PageModule {

	protected ThumbButton thumb;
	protected PlayInfomationModule infomation;
	/// <summary>
	/// Opponent data, filled by setInit from a dummy entry, a stored object URI or a query on user
	/// meta; its type is always set to Random there.
	/// </summary>
	protected CharaData userData;
	
	/// <summary>
	/// Created only in portrait, so they stay null in landscape; setContents checks the orientation
	/// before disabling them.
	/// </summary>
	GenericButton recButton;
	GenericButton camButton;

	protected GameObject staminaObj;
	
	/// <summary>
	/// Opened when the projected stamina would reach -100 or below; its buttons call setStamina,
	/// which acts only on "resume".
	/// </summary>
	public WindowController staminaResume;
	/// <summary>
	/// Opened from the "cure" choice of the stamina warning and routed to setStamina like
	/// staminaResume.
	/// </summary>
	public WindowController staminaCure;
	public WindowController unitselectWindow;
	
	protected EffectController<Flash> thumbFlash;
	/// <summary>
	/// Prewarmed in setFrame to fade from the current BGM volume to 0, and played when the game
	/// starts.
	/// </summary>
	protected EffectController<Fade> bgmFade;
	
	/// <summary>
	/// The player's rating on this music, or 0 when no record exists; it goes into the BattleInfo
	/// of the new game.
	/// </summary>
	protected int myRating;
	
	#region new
	protected GenericButton sortButton;
	/// <summary>
	/// Last accepted bet, copied into BattleInfo at game start; stays 0 if the player never bets.
	/// </summary>
	public int betGold;
	/// <summary>
	/// Once set, the bet notice is not shown again for this page instance, because nothing shown
	/// here resets it.
	/// </summary>
	public bool isBetConfimation;
	#endregion

	/// <summary>
	/// Last seen room state, so Update reacts only when the room state changes rather than on every
	/// frame.
	/// </summary>
	protected bool isConnected = false;
	
	/// <summary>
	/// When false, every stamina-cost expression in this class evaluates to 0, so the game is free.
	/// </summary>
	protected bool isStaminaUse = false;
	
	protected override void initData () {
		base.initData(
			"PlayColSingleConfimation",
			"ICol",
			Localization.Get("PlayConfimationVSPage"),
			Localization.Get("ColMode"),
			false,
			ModeData.Mode.Play,
			false,
			false,
			true,
			true,
			false
		);
	}

	/// <summary>
	/// Every later step uses MusicID as a key into Setting.Music.Data and the image cache, so
	/// without it init stops here and an error window is queued on frameTask instead.
	/// </summary>
	protected override bool chkInit () {
		if(string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID",string.Empty))){
			mResource.Thread.frameTask = ShowError("InvalidData");
			return false;
		}
		return base.chkInit();
	}
	
	protected override void setFrame () {
		
		base.setFrame();

		controller.infomationModule.sub(pageName);
		
		// Portrait gets separate Rec and FaceCam buttons. Landscape uses the landscape right menu,
		// where the same dialogs are reached through the Edit and Send control modes.
		if(!mResource.Instance.scene.isLandscape){
			controlModule = ControlModule.Initialize(
				gameObject,
				transform,
				controller,
				Setting.PlayConfimation.LeftMenu,
				Setting.PlayConfimation.RightMenu
			);
			
			// The flag passed here is true when EveryPlay is unsupported or the scene is in demo
			// mode.
			recButton = GenericButton.Initialize(0, gameObject, "setRec", "RecIcon", Localization.Get("Rec"), null, GenericButton.Mode.BigMenu, Setting.PlayConfimation.RecButtonColor, !mUtil.isSupportEveryPlay() || mResource.Instance.scene.DemoMode, transform, Setting.GenericButton.SubmitButtonPosition);
			camButton = GenericButton.Initialize(0, gameObject, "setFaceCam", "MicIcon", Localization.Get("InCam"), null, GenericButton.Mode.BigMenu, Setting.PlayConfimation.MicButtonColor, !mUtil.isSupportEveryPlay() || mResource.Instance.scene.DemoMode, transform, Setting.GenericButton.SubmitButtonPosition + Setting.GenericButton.SubmitButtonOffset);
		}
		else{
			controlModule = ControlModule.Initialize(
				gameObject,
				transform,
				controller,
				Setting.PlayConfimation.LeftMenu,
				Setting.PlayConfimation.RightMenuLandscape
			);
		}
		
		bgmFade = EffectController<Fade>.Prewarm(
			gameObject,
			"BGMFadeOut",
			new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE)
		);
		
		// Landscape also needs the wide thumbnail, cached under MusicID plus "L"; thumbCheck waits
		// for it and setGameStartProcess looks it up by the same key.
		if(mResource.Instance.scene.isLandscape){
			var load = gameObject.AddComponent<LoadImage>();
			var key = mResource.Mode.get<string>("MusicID",string.Empty) + "L";
			var url = LoadImage.getURL(LoadImage.Type.MusicThumb);
			var path = Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.thumbLand;
			load.init(key, url, path, Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.thumbLand, Setting.ThumbButton.ImageLand.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand));
			
		}
		
		isDemoUnUseCancel = true;
	}
	
	/// <summary>
	/// Polls once per frame until the thumbnails this orientation needs are in the image cache, or
	/// until the wait time runs out, then clears the progress flag and enables the footer. Portrait
	/// waits for one image, landscape for two.
	/// </summary>
	protected override IEnumerator thumbCheck () {
		mResource.Loading.progress(Setting.Flag.State.ImageLoad);
		
		var time = mResource.Time.time;
		for (int i = 0 ;; i++){
			yield return null;
			
			var isAllEnd = true;
			
			if(!mResource.Instance.scene.isLandscape){
				if(!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty))){
					isAllEnd = false;
				}
				else{
					mResource.Progress.set(Setting.Flag.State.ImageLoad, 0f / 1f);
				}
			}
			else{
				if(!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty))){
					isAllEnd = false;
				}
				else{
					mResource.Progress.set(Setting.Flag.State.ImageLoad, 0f / 2f);
				}
				
				if(!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty) + "L")){
					isAllEnd = false;
				}
				else{
					mResource.Progress.set(Setting.Flag.State.ImageLoad, 0f / 2f);
				}
			}
			
			// The timeout is checked before isAllEnd, so missing images do not block the page. For
			// example, with a wait time of 5 that starts at 10.0, the loop ends on the first frame
			// after 15.0. setGameStartProcess then falls back to an alternative image.
			if(time + Setting.Common.ThumbCheckWaitTime < mResource.Time.time){
				break;
			}
			
			if(isAllEnd){
				break;
			}
		}
		
		mResource.Progress.unset(Setting.Flag.State.ImageLoad);
		
		controller.footerModule.setAllEnable();
	}

	protected override void setContents () {
		
		base.setContents();
		
		// Parented to controller.buttonLayer rather than this page, which is why setExit destroys
		// its GameObject itself.
		sortButton = GenericButton.Initialize(
			0,
			gameObject, "setSpeed",
			null,
			Localization.Get("SettingPlaySpeed"),
			null,
			GenericButton.Mode.SortButton,
			Setting.List.Pagenation.SortColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.RightSortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero)
		);
		
		#region THUMB
		// Reports taps through the "setStart" callback name, which leads into the same Submit path
		// as the control menu.
		thumb = ThumbButton.Initialize(
			0,
			gameObject,
			"setStart",
			ThumbButton.Mode.Play,
			mResource.Mode.get<string>("MusicID",string.Empty),
			Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.thumb,
			null,
			Setting.ColorSet.Yellow.c,
			false,
			contents.transform,
			new Vector3(225, 680, 0)
		);
		#endregion
		
		#region RIGHT

		// Receives userData, which setInit fills, and sends its bet interactions to setBet.
		infomation = PlayInfomationModule.Initialize(
			gameObject,
			"setBet",
			PlayInfomationModule.Mode.ColSingle,
			mResource.User.chara,
			userData,
			(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
			mResource.Mode.get<string>("MusicID",string.Empty),
			contents.transform,
			new Vector3(610, 680, 0)
		);
		#endregion
		
		staminaResume = WindowController.Init("StaminaResume", new PayPrizmWindow(
			gameObject, 
			"setStamina",
			Localization.Get("ERROR"),
			Localization.Get("StaminaNotEnough"),
			new mButton("resume", Localization.Get("CURE"), "CureIcon"),
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
		));
		
		staminaCure = WindowController.Init("StaminaResume", new PayPrizmWindow(
			gameObject, 
			"setStamina",
			Localization.Get("Infomation"),
			Localization.Get("StaminaResume"),
			new mButton("resume", Localization.Get("CURE"), "CureIcon"),
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
		));
		
		// Send and Edit map to setFaceCam and setRec in setControl, so turning them off hides
		// recording in landscape when EveryPlay is unavailable.
		if(mResource.Instance.scene.isLandscape && !mUtil.isSupportEveryPlay()){
			controlModule.setState(ModeData.ControlMode.Send, false);
			controlModule.setState(ModeData.ControlMode.Edit, false);
		}
		
		// Recording options stay locked until the tutorial reaches Ver100.
		if(mResource.User.tutorialMode < TutorialController.Mode.Ver100){
			// Portrait disables the buttons, and landscape disables the control modes that open
			// the same dialogs.
			if(!mResource.Instance.scene.isLandscape){
				recButton.setDisable();
			    camButton.setDisable();
			}
			else{
				controlModule.setState(ModeData.ControlMode.Send, false);
				controlModule.setState(ModeData.ControlMode.Edit, false);
			}
		}
	}
	
	protected override void setShow () {
		base.setShow();
		
		thumb.setLight();
		
		// The key manager may be absent, so the left-arrow key is enabled only when one exists.
		if(mResource.MainKeyManager != null){
			mResource.MainKeyManager.on(KeyCode.LeftArrow);
		}
		controller.infomationModule.set("ConfimationVS", new string[0]);
		
		// The tutorial hint appears only while the tutorial is in its Play stage.
		if(mResource.User.tutorialMode == TutorialController.Mode.Play){
			mResource.Instance.turoailWindow.Play("PlayConfimationInPlay");
		}
	}

	public override void setExit () {
		base.setExit();
		// controlModule may not exist if setFrame never ran, hence the null check before removing
		// the Submit highlight.
		if(controlModule != null){
			controlModule.disableLight(ModeData.ControlMode.Submit);
		}
		if(sortButton != null && sortButton.gameObject != null){
			GameObject.Destroy(sortButton.gameObject);
		}
	}
	
	/// <summary>
	/// Users marked with ColFamousUser above 0 only get an explanation window and cannot bet.
	/// Everyone else gets the gold list, whose result goes to setBetCatch.
	/// </summary>
	public void setBet (string mode) {
		if(mResource.Mode.get<int>("ColFamousUser") > 0){
			WindowController.Init("SetBet", new ErrorWindow(
			gameObject, 
			"close",
			Localization.Get("Confimation"),
			Localization.Get("BetGoldFamousNotExplain"),
			new mButton("exit", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show);
		}
		else{
			WindowController.Init("SetBet", new GoldListWindow(
			gameObject, 
			"setBetCatch",
			Localization.Get("BetGold"),
			Localization.Get("BetGoldExplain"),
			new mButton(string.Empty, Localization.Get("CLOSE"), "CloseIcon"),
			new mButton("bet", Localization.Get("Bet"), "BetIcon")
			), WindowController.WindowOption.Show);
		}
	}
	
	/// <summary>
	/// An empty or non-numeric value, such as one from a button whose id is empty, returns at once
	/// and leaves the bet as it was.
	/// </summary>
	public void setBetCatch (string bet) {

		var betNum = 0;
		if(string.IsNullOrEmpty(bet) || !int.TryParse(bet, out betNum)){
			return;
		}

		betNum = int.Parse(bet);
		// The panel shows the stake and double it as the payout, so a bet of 100 shows 100 and
		// 200.
		infomation.setBet(betNum, betNum * 2);
		betGold = betNum;
		
		// A bet of 0 still resets betGold to 0 but shows no notice. Only the first positive bet
		// shows the confirmation.
		if(!isBetConfimation && betNum > 0){
			isBetConfimation = true;
			WindowController.Init("ConfimationBet", new ErrorWindow(
			gameObject, 
			"close",
			Localization.Get("Confimation"),
			string.Format(Localization.Get("BetGoldConfimation"), betNum),
			new mButton("exit", Localization.Get("OK"), "SubmitIcon")
			), WindowController.WindowOption.Show);
		}
	}
	
	public void setSpeed () {
		
		var emo = new InputSlider.SliderStructure(
			"SettingPlayersSpeed2",
			"SettingPlaySpeed",
			"SettingPlaySpeedExplain",
			3
		);
		
		// The slider opens at the stored "SettingPlayersSpeed2" value, and the window closes
		// through "close".
		WindowController.Init("SettingPlaySpeed", new SlideWindow(
			gameObject, 
			"close",
			SlideWindow.Type.One,
			emo,
			emo.title,
			emo.infomation,
			mResource.Mode.getSetting("SettingPlayersSpeed2"),
			new mButton("ok", Localization.Get("OK"), "SubmitIcon")
		), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Goes through setControl so the animation and control-enabled checks there also guard a tap
	/// on the thumbnail.
	/// </summary>
	public void setStart () {
		setControl(ModeData.ControlMode.Submit);
	}
	
	public void setStart_long () {
		// Shows read-only music details for the current MusicID; its only button closes it.
		WindowController.Init("RecDialog", new MusicInfomationWindow(
			gameObject, 
			"close",
			mResource.Mode.get<string>("MusicID",string.Empty),
			null,
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
		), WindowController.WindowOption.Show);
	}

	public void setRec () {
		
		WindowController.Init("RecDialog", new InfomationWindow(
			gameObject, 
			"setRecConfimation",
			Localization.Get("Confimation"),
			Localization.Get("GameRecExplain"),
			new mButton("yes", Localization.Get("PLAY"), "PlayIcon"),
			new mButton("no", Localization.Get("CLOSE"), "CloseIcon")
		), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// "yes" stores Rec=1 and starts at once. Any other answer removes Rec, so a cancelled dialog
	/// clears an earlier choice. setGameStartProcess reads the flag with Mode.now.
	/// </summary>
	public void setRecConfimation (string mode) {
		if(mode == "yes"){
			mResource.Mode.set("Rec",1);
			setControl(ModeData.ControlMode.Submit);
		}
		else{
			mResource.Mode.delNow("Rec");
		}
	}
	
	public void setFaceCam () {
		WindowController.Init("RecDialog", new InfomationWindow(
			gameObject, 
			"setFaceCamConfimation",
			Localization.Get("Confimation"),
			Localization.Get("GameCamExplain"),
			new mButton("yes", Localization.Get("PLAY"), "PlayIcon"),
			new mButton("no", Localization.Get("CLOSE"), "CloseIcon")
		), WindowController.WindowOption.Show);
	}
	
	/// <summary>
	/// Face cam also sets Rec, so the new game gets both flags. Cancelling removes both.
	/// </summary>
	public void setFaceCamConfimation (string mode) {
		if(mode == "yes"){
			mResource.Mode.set("Rec",1);
			mResource.Mode.set("FaceCam",1);
			setControl(ModeData.ControlMode.Submit);
		}
		else{
			mResource.Mode.delNow("Rec");
			mResource.Mode.delNow("FaceCam");
		}
	}
	
	/// <summary>
	/// Input is turned off before the coroutine starts. The coroutine turns it back on and shows
	/// the completion dialog, whose "yes" returns to setFaceCamConfimation.
	/// </summary>
	public void setFaceCamRequest (string mode) {
		mResource.Instance.Disable(true);
		StartCoroutine(setFaceCamRequestProcess());
	}
	
	public IEnumerator setFaceCamRequestProcess () {
		
		mResource.Instance.Enable(false);

		WindowController.Init("RecDialog", new ErrorWindow(
			gameObject, 
			"setFaceCamConfimation",
			Localization.Get("Confimation"),
			Localization.Get("FaceCamComplete"),
			new mButton("yes", Localization.Get("PLAY"), "PlayIcon")
		), WindowController.WindowOption.Show);
		
		yield return null;
	}
	
	/// <summary>
	/// "yes" shows the same completion dialog as setFaceCamRequestProcess. Anything else clears
	/// both recording flags.
	/// </summary>
	public void setFaceCamSetting (string mode) {
		if(mode == "yes"){
			WindowController.Init("RecDialog", new ErrorWindow(
				gameObject, 
				"setFaceCamConfimation",
				Localization.Get("Confimation"),
				Localization.Get("FaceCamComplete"),
				new mButton("yes", Localization.Get("PLAY"), "PlayIcon")
			), WindowController.WindowOption.Show);
		}
		else{
			
			mResource.Mode.delNow("Rec");
			mResource.Mode.delNow("FaceCam");
		}
	}

	public override void setControl (ModeData.ControlMode mode) {
		
		// Input is ignored while an animation runs or while the control flag is off, so a repeated
		// tap cannot start two stamina checks in that state.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)){
			return;
		}
		
		if(mode == ModeData.ControlMode.None){
			return;
		}
		else if(mode == ModeData.ControlMode.Submit){
			StartCoroutine(setStaminaCheck());
		}
		else if(mode == ModeData.ControlMode.Edit){
			setRec();
		}
		else if(mode == ModeData.ControlMode.Send){
			setFaceCam();
		}
		else if(mode == ModeData.ControlMode.Back){
			controller.backModule();
		}
	}
	
	/// <summary>
	/// Projected stamina is the current stamina minus the cost, where cost is
	/// (int)(getUseStamina(...) * ColStaminaAdjust) when isStaminaUse is set and 0 otherwise. The
	/// cast truncates, so 7.5 becomes 7. The same expression appears in setGameStartProcess and
	/// BattleInfo, so any change has to be repeated in all three.
	/// </summary>
	public IEnumerator setStaminaCheck () {
		
		var id = userData.ID;
		
		// Leaves without starting if the opponent has no ID or MusicID is missing from the mode
		// data.
		if(id == null){
			yield break;
		}
		
		if(!mResource.Mode.isGet("MusicID")){
			yield break;
		}
		
		// Closes the tutorial window and waits for its exit to finish, so the next window does not
		// open while it is still closing.
		mResource.Instance.turoailWindow.Close();
		while(mResource.Status.chk(Setting.Flag.Process.WindowExit)){
			yield return null;
		}
		
		if(mResource.User.stamina - (isStaminaUse ? (int)(mParams.getUseStamina(
			mResource.User.useStamina,
			(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
			mResource.Mode.get<string>("MusicID",string.Empty),
			(mResource.Mode.get<int>("MusicBaught",0) > 0),
			false,
			null
		) * Setting.Game.ColStaminaAdjust) : 0) <= -100){
			// Stamina 20 with cost 130 gives -110, which is at or below -100, so the player must
			// cure before playing.
			WindowController.Show(staminaResume, staminaResume.e<PayPrizmWindow>());
		}
		else if(mResource.User.stamina - (isStaminaUse ? (int)(mParams.getUseStamina(
			mResource.User.useStamina,
			(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
			mResource.Mode.get<string>("MusicID",string.Empty),
			(mResource.Mode.get<int>("MusicBaught",0) > 0),
			false,
			null
		) * Setting.Game.ColStaminaAdjust) : 0) < 0){
	
			// Between -100 and 0 the player may still play. For example, stamina 20 with cost 50
			// gives -30, and the message shows 30, the absolute value clamped to 0–100. The
			// choices go to setStaminaCheckConfimation.
			WindowController.Init("StaminaCheck", new ErrorWindow(
				gameObject,
				"setStaminaCheckConfimation",
				Localization.Get("Confimation"),
				string.Format(Localization.Get("StaminaMinusConfimation"), mUtil.range(Mathf.Abs(mResource.User.stamina - (isStaminaUse ? (int)(mParams.getUseStamina(
					mResource.User.useStamina,
					(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
					mResource.Mode.get<string>("MusicID",string.Empty),
					(mResource.Mode.get<int>("MusicBaught",0) > 0),
					false,
					null
				) * Setting.Game.ColStaminaAdjust) : 0)),0,100)),
				new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
				new mButton("cure", Localization.Get("CURE"), "CureIcon"),
				new mButton("no", Localization.Get("NO"), "CloseIcon")
			), WindowController.WindowOption.Show);
		}
		else{
			// Enough stamina, or a free game, goes straight to the start sequence.
			StartCoroutine(setGameStartProcess());
		}
	}
	
	/// <summary>
	/// "cure" opens the cure window and "yes" starts the game. "no" matches no branch, so nothing
	/// happens.
	/// </summary>
	public void setStaminaCheckConfimation (string mode) {
		if(mode == "cure"){
			WindowController.Show(staminaCure, staminaCure.e<PayPrizmWindow>());
		}
		else if(mode == "yes"){
			StartCoroutine(setGameStartProcess());
		}
		else if(mode == "cure"){
			setStamina("resume");
		}
	}
	
	public IEnumerator setGameStartProcess (){
		
		// Only the status bar shows the deducted value here. mResource.User.stamina itself is
		// passed unchanged into BattleInfo below.
		controller.statusModule.setStamina(
			mResource.User.stamina - (isStaminaUse ? (int)(mParams.getUseStamina(
			mResource.User.useStamina,
			(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
			mResource.Mode.get<string>("MusicID",string.Empty),
			(mResource.Mode.get<int>("MusicBaught",0) > 0),
			false,
			null
		) * Setting.Game.ColStaminaAdjust) : 0)
		);
		
		mResource.Instance.Disable(false);
		
		mResource.Instance.turoailWindow.Close();
		
		// The start is broadcast only when a command manager exists and the scene is not in its
		// command-receive state, so a start that came from a received command is not sent out
		// again.
		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv){
			sendCommand(ModeData.ControlMode.Submit);
		}
		
		if(mResource.MainKeyManager != null){
			mResource.MainKeyManager.off();
		}
		
		bgmFade.Play(Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));
		
		mResource.Audio.audioPlay(controller.sGameStart());

		// The title panel is placed one DefaultWidth to the right, and GameStartMoveIn then
		// animates it in. The loop below waits until that animation reports no next step.
		var thumbTexture = mLayout.setPanel(
			Setting.GameCommon.TitleThumbPanel.clone
				.add(new Vector3(mLayout.DefaultWidth, 0, 0))
				.set(mResource.Instance.root)
		);
		
		if(!mResource.Instance.scene.isLandscape){
			mLayout.setTexture(Setting.GameCommon.TitleThumb.clone
				.set(thumbTexture.transform)
				.set(mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",null)) ? mResource.Asset.images[mResource.Mode.get<string>("MusicID",null)] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music))
			);
		}
		else{
			mLayout.setTexture(Setting.GameCommon.TitleThumbLand.clone
				.set(thumbTexture.transform)
				.set(mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",null) + "L") ? mResource.Asset.images[mResource.Mode.get<string>("MusicID",null) + "L"] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand))
			);
		}
		
		mResource.Mode.thumbTexture = thumbTexture;

		controller.effect.GameStartMoveIn.Play(
			mResource.Mode.thumbTexture.cachedGameObject,
			mResource.Mode.thumbTexture.cachedTransform,
			Setting.Game.Start.AnimationTime,
			controller.effect.GameStartMoveIn.clone
		);
		
		while(controller.effect.GameStartMoveIn.next){
			yield return null;
		}
		
		string eventID = null;
		
		// Picks the first Event-type colosseum quest that is active now. A date or term of 0 means
		// no bound on that side, so a quest with both at 0 always qualifies. When several qualify,
		// iteration order of Setting.ColQuest.Data decides which one wins.
		foreach(var tmp in Setting.ColQuest.Data){
			if(tmp.Value.quest.showType != FixedSetting.ColQuestPlayer.ShowType.Event){
				continue;
			}
			
			if(tmp.Value.quest.date > 0){
				if(tmp.Value.quest.date > mUtil.DateTime2UnixTime(DateTime.UtcNow)){
					continue;
				}
			}

			if(tmp.Value.quest.term > 0){
				if(tmp.Value.quest.term < mUtil.DateTime2UnixTime(DateTime.UtcNow)){
					continue;
				}
			}
				
			eventID = tmp.Key;
			break;
		}
		
		var mediaID = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID",string.Empty));
		// Normalises a failed media lookup to an empty string before it is stored in GameData.
		if(string.IsNullOrEmpty(mediaID)){
			mediaID = string.Empty;
		}

		// The previous game's data is cleared before it is replaced.
		mResource.Game.clearData();
		// Recording flags come from Mode.now, while the other values come from Mode.get. Bonus
		// gold and bonus exp are both scaled by ColExpAdjust. Rating mode becomes Event only when
		// eventID was found above.
		mResource.Game = new GameData(
			GameData.GameMode.VS,
			GameData.WrapperMode.Collosseum,
			mResource.Instance.getPlayID(),
			GameData.GameState.INIT,
			(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
			(mResource.Mode.now<int>("Rec",0) > 0),
			(mResource.Mode.now<int>("FaceCam",0) > 0),
			new GameData.MusicInfo(
				mResource.Mode.get<string>("MusicID",null)
			),
			new GameData.UserInfo(
				userData.ID,
				userData.type,
				userData.isDummy,
				mResource.Mode.get<string>("VSUserPhone",string.Empty)
			),
			new GameData.BattleInfo(
				GameData.GameResult.DRAW,
				(isStaminaUse ? (int)(mParams.getUseStamina(
					mResource.User.useStamina,
					(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
					mResource.Mode.get<string>("MusicID",string.Empty),
					(mResource.Mode.get<int>("MusicBaught",0) > 0),
					false,
					null
				) * Setting.Game.ColStaminaAdjust)	: 0),
				mResource.User.stamina,
				0,
				myRating,
				userData.rating,
				0f,
				0f,
				(int)(mParams.getBonusGold(
					mResource.User.exp,
					mResource.User.chara.partyPoint,
					mResource.Mode.get<int>("VSUserPartyPoint",1),
					mResource.Mode.get<long>("VSUserExp",1),
					mParams.UserType.Random,
					0,
					(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
					mResource.Mode.get<string>("MusicID",string.Empty)
				) * Setting.Game.ColExpAdjust),
				(int)(mParams.getBonusExp(
					mResource.User.exp,
					mResource.User.chara.partyPoint,
					mResource.Mode.get<int>("VSUserPartyPoint",1),
					mResource.Mode.get<long>("VSUserExp",1),
					mParams.UserType.Random,
					0,
					(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
					mResource.Mode.get<string>("MusicID",string.Empty)
				) * Setting.Game.ColExpAdjust),
				betGold,
				string.IsNullOrEmpty(eventID) ? GameData.RatingMode.Normal : GameData.RatingMode.Event,
				eventID
			),
			new GameData.NetworkInfo(
				(mResource.Mode.get<int>("ColUnUseNetwork",0) <= 0),
				mResource.NetworkController.room
			),
			mediaID,
			GameData.AutomaticMode.None
		);
		
		mResource.Game.me = mResource.User.chara;
		
		mResource.User.UpdateMeta(KiiWrapper.SaveLevel.Save);
		
		controller.toOtherController();
		
		#region ASSET-BUNDLES
		// Collects image keys that are passed to controller.finish: equipment images of every
		// owned character, thumbnails of listed ads, both orientations of the current music's
		// thumbnail, and the mode images. Duplicates are skipped only for the first two groups.
		var denyList = new List<string>();
		foreach(var cdata in mResource.User.charaData){
			foreach(var data in cdata.equipment){
				if(!denyList.Contains(data.image)){
					denyList.Add(data.image);
				}
				if(!denyList.Contains(data.largeImage)){
					denyList.Add(data.largeImage);
				}
			}
		}
		foreach(var tmp in Setting.Advertise.Get()){
			if(Setting.Advertise.Data.ContainsKey(tmp)){
				if(!denyList.Contains(Setting.Advertise.Data[tmp].ad.thumb)){
					denyList.Add(Setting.Advertise.Data[tmp].ad.thumb);
				}
			}
		}
		denyList.Add(mResource.Game.music.ID);
		denyList.Add(mResource.Game.music.ID + "L");
		foreach(var tmp in Setting.Play.ModeImage){
			denyList.Add(tmp);
		}
		#endregion
		
		// The controller is destroyed and the scene switches to Game only after finish has run to
		// completion.
		yield return StartCoroutine(controller.finish(denyList));
		
		mResource.Component.destroy(controller.gameObject);
		
		mResource.Instance.scene.mode(ModeData.Mode.Game);
	}
	
	public void setStamina (string mode) {
		
		if(mode == "resume"){
			// A purchase is offered when the player holds fewer than one prizm in total. For
			// example, 0 charged plus 0 free minus 1 is -1, so the purchase window opens.
			if(mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0){
				WindowController.Init("ItemWindow", new PrizmWindow(
					gameObject, 
					"boughtPrizm",
					Localization.Get("PrizmList"),
					Localization.Get("PrizmEmpty"),
					new mButton("close", Localization.Get("CANCEL")),
					new mButton("bought", Localization.Get("BOUGHT"))
				), WindowController.WindowOption.Show);
			}
			else{
				// Interrupts and input stay blocked until setPrizmUpdate runs, or until an error
				// replaces the main thread.
				isCantInterrupt = true;
				mResource.Instance.Disable(true);
				mResource.Thread.load = setPrizm();
			}
		}
	}
	
	public void boughtPrizm (string mode) {
		// Any answer except "close" shows a notice whose callback, setRetry, reopens the stamina
		// window.
		if(mode != "close"){
			WindowController.Init("InfomationWindow", new InfomationWindow(
				gameObject,
				"setRetry",
				Localization.Get("Infomation"),
				Localization.Get("PrizmBought"),
				new mButton("close", Localization.Get("Back"), "BackIcon")
			), WindowController.WindowOption.Show);
		}
	}
	
	public void setRetry (string mode) {
		// Calls set() on the existing window content before showing it again.
		WindowController.Show(staminaResume, staminaResume.e<PayPrizmWindow>().set());
	}

	/// <summary>
	/// A Submit command from the network starts the stamina check directly, without the animation
	/// and control checks that setControl applies.
	/// </summary>
	public override void setCommand (mCommandManager.Command command) {
		
		if(command.controlCommand != ModeData.ControlMode.Submit){
			return;
		}
		
		StartCoroutine(setStaminaCheck());
	}
	
	/// <summary>
	/// After the base sends the command, a challenge is also sent with the music, level, user ID
	/// and the character in use.
	/// </summary>
	public override void sendCommand (ModeData.ControlMode mode, object val = null, bool enableDup = false) {
		
		base.sendCommand(mode, val, enableDup);
		
		mResource.NetworkController.SendChallenge(
			mResource.Mode.get<string>("MusicID",string.Empty),
			mResource.Mode.get<int>("VSLevel",0),
			mResource.User.ID,
			mResource.User.useChara
		);
	}

	protected override IEnumerator setInit (bool overwrite) {

		try{
			
			// musicGameList caches, per music, the URI of the player's record, or an empty string
			// once a lookup found none. A cached empty entry therefore gives rating 0 without a
			// query.
			if(mResource.User.musicGameList.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty))){
			
				KiiWrapperObject obj = null;
				if(!string.IsNullOrEmpty(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID",string.Empty)])){
					obj = KiiWrapperObject.CreateByUri(new Uri(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID",string.Empty)]), KiiWrapper.SaveLevel.UnSaveAndKeep);
				}
				
				if(obj != null){
					myRating = obj.GetInt("Rating");
				}
				else{
					myRating = 0;
				}
			}
			else{
				// On a cache miss, the player's record is looked up in the music's user-list
				// bucket. Whatever the result, the outcome is cached, so later visits take the
				// cached branch.
				var query = new KiiQuery(KiiClause.Equals("ID", mResource.User.ID));
				query.Limit = 1;
				var result = KiiWrapper.Bucket(mResource.Mode.get<string>("MusicID",string.Empty) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, string.Empty);
				
				if(result.Count > 0){
					myRating = result[0].GetInt("Rating");
				}
				else{
					myRating = 0;
				}
					
				if(result.Count > 0){
					mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID",string.Empty), result[0].Uri.ToString());
				}
				else{
					mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID",string.Empty), string.Empty);
				}
			}
			
			// Opponent source, in order of priority: a dummy built from Setting.DummyUser for the
			// player's character level, then a stored object URI, then a query on user meta by
			// VSUserID that takes the first result.
			if(mResource.Mode.get<int>("VSUserIsDummy",0) > 0){
				userData = new CharaData(Setting.DummyUser.Data[mResource.Mode.get<string>("VSUserID",string.Empty)].get(mResource.User.chara.charaLevel));
				userData.isDummy = true;
			}
			else if(!string.IsNullOrEmpty(mResource.Mode.get<string>("VSUserURI",string.Empty))){
				var obj = KiiWrapperObject.CreateByUri(new Uri(mResource.Mode.get<string>("VSUserURI",string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
				userData = new CharaData(obj, (obj.Has("UseChara") ? obj.GetInt("UseChara") : 0));
			}
			else{
				var query = new KiiQuery(KiiClause.Equals("ID", mResource.Mode.get<string>("VSUserID",string.Empty)));
				query.Limit = 1;
				var result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "EnemyData");
				userData = new CharaData(result[0], (result[0].Has("UseChara") ? result[0].GetInt("UseChara") : 0));
			}
			
			userData.type = mParams.UserType.Random;
			
			// Games are free when the player was invited or a MediaID is set. Otherwise stamina is
			// charged.
			if(mResource.Mode.get<int>("ColInvited",0) > 0 || !string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID",null))){
				isStaminaUse = false;
			}
			else{
				isStaminaUse = true;
			}
			
			setInitEndProcess();
		}
		catch(Exception e){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

        if(!isError){
			mResource.Thread.main = setInitEnd(overwrite);
        }
        else{
        	yield break;
        }
		
		yield break;
	}
	
	/// <summary>
	/// Refreshes the user, spends one red prizm, refills stamina to its maximum and stamps lastPaid
	/// as the current UTC Unix time before saving. If any step throws, Reburt is called and an
	/// error is shown.
	/// </summary>
	protected IEnumerator setPrizm () {
		
		try{
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);

			var charge = mResource.User.redPrizm(1);

			mResource.User.stamina = mResource.User.maxStamina;
			mResource.User.lastPaid = mUtil.DateTime2UnixTime(DateTime.UtcNow);
			
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch(Exception e){
			mResource.User.Reburt();
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		// Stops if the page no longer exists, so no update runs against a page that is gone.
		if(!isExist()){
			yield break;
		}
		
		if(!isError){
			mResource.Thread.main = setPrizmUpdate();
        }

		yield break;
	}
	
	/// <summary>
	/// Frees interrupts again, records a "StaminaPaid" ad event, turns input back on, and refreshes
	/// the prizm total and stamina on the status bar before confirming the cure.
	/// </summary>
	protected IEnumerator setPrizmUpdate () {
		
		isCantInterrupt = false;
		
		var ad = new Dictionary<string, object>(){
			{"StaminaPaid",1}
		};
		mResource.Ad.set(ad);
		
		mResource.Instance.Enable(false);
		mResource.Audio.audioPlay(controller.sCure());
		controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);
		controller.statusModule.setStamina(mResource.User.stamina);
		WindowController.Init("InfomationWindow", new InfomationWindow(
			gameObject,
			"close",
			Localization.Get("Infomation"),
			Localization.Get("StaminaCured"),
			new mButton("close", Localization.Get("CLOSE"))
		), WindowController.WindowOption.Show);

		
		yield return null;
	}
	
	/// <summary>
	/// Guarded by isError, so only the first error opens a window. It hides loading and clears
	/// LoadProcess so the page does not stay in its loading state, and the window answers on the
	/// controller's object through "exit".
	/// </summary>
	public IEnumerator ShowError (string key) {
		
		if(isError){
			yield break;
		}
		
		Debug.Log(key);
		
		isError = true;
		mResource.Loading.hidden();
		mResource.Status.unset(Setting.Flag.Process.LoadProcess);
		WindowController.Init("InputError", new ErrorWindow(
			controller.cachedGameObject,
			"exit",
			Localization.Get("ERROR"),
			key,
			new mButton("retry", Localization.Get("RETRY")),
			new mButton("home", Localization.Get("HomePage"))
		), WindowController.WindowOption.Show);
		
		yield return null;
	}
	
	protected IEnumerator addData () {
		
		try{
		}
		catch(Exception e){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		// Clears the load flag only when the try block completes without an exception.
		mResource.Status.unset(Setting.Flag.Process.LoadProcess);
	}
	
	/// <summary>
	/// Tears down the stamina window built in setContents.
	/// </summary>
	protected override void setEnd () {
		if(staminaResume != null){
			staminaResume.Destroy();
		}
	}
	
	/// <summary>
	/// Reacts only to changes in room state. Entering a room turns on the move check with the
	/// listed modes and the localized exit message, and leaving the room turns it off. Nothing
	/// happens when there is no network controller.
	/// </summary>
	void Update () {
		
		if(mResource.NetworkController == null){return;}
		
		if(isConnected){
			if(!mResource.NetworkController.InRoom){
				isConnected = false;
				DisableMoveCheck();
			}
		}
		else if(!isConnected && mResource.NetworkController.InRoom){
			isConnected = true;
			
			var denyList = new List<ModeData.Mode>{
				ModeData.Mode.Play_Col_Session_UnitSelect,
				ModeData.Mode.Play_Col_Session_LevelSelect,
				ModeData.Mode.Play_Col_Session_Confimation,
				ModeData.Mode.Play_Col_Session_SupportSelect,
				ModeData.Mode.Play_Col_Session_MusicSelect,
				ModeData.Mode.Play_Col_Session_MusicConfimation,
				ModeData.Mode.Play_Col_Single_UnitSelect,
				ModeData.Mode.Play_Col_Single_LevelSelect,
				ModeData.Mode.Play_Col_Single_Confimation,
				ModeData.Mode.Play_Col_Single_SupportSelect,
				ModeData.Mode.Play_Col_Single_MusicSelect,
				ModeData.Mode.Play_Col_Single_MusicConfimation,
				ModeData.Mode.Shop_MusicSelect,
				ModeData.Mode.Shop_ArtistSelect,
				ModeData.Mode.Other_Music,
				ModeData.Mode.Other_MusicRanking,
				ModeData.Mode.Other_MusicScoreRanking
			};
			
			EnableMoveCheck(Localization.Get("ColNetworkExitConfimation"), denyList);
		}
	}
	
	/// <summary>
	/// After the base handles the interrupted move, the network connection is dropped.
	/// </summary>
	public override void setMoveCheckInterupt () {
		
		base.setMoveCheckInterupt();
		mResource.NetworkController.Disconnect(true, true);
	}
	
}
