/*
 * Gets a match ready for automatic play and starts it once the user confirms. setInit builds the
 * match description (data, me, enemy) in one of two ways. It reads it from the network room's
 * custom properties when PlayViewNetwork is set, or otherwise from the stored object at
 * PlayViewURI, and it picks as "me" the player whose ID equals PlayViewUser. setInit also stores
 * level and isBaught, which setContents and the stamina and start coroutines read afterward. A
 * Submit, whether from the thumbnail, a control or a received command, runs setStaminaCheck, which
 * may offer a prizm cure before setGameStartProcess builds GameData and switches the scene to Game
 * mode. unLeaveRoom is shared between the back key, game start and setEnd, and decides whether the
 * network connection is dropped when the page ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class PlayViewConfimationMD : PageModule {
	/// <summary>
	/// Music thumbnail; it is tapped or long-pressed to start play or show music details, and is
	/// lit in setShow.
	/// </summary>
	protected ThumbButton thumb;

	protected PlayInfomationModule infomation;

	GenericButton recButton;
	GenericButton camButton;

	protected GameObject staminaObj;

	/// <summary>
	/// Shown when stamina after the cost would be -100 or lower, and again by setRetry after a
	/// prizm purchase.
	/// </summary>
	public WindowController staminaResume;
	/// <summary>
	/// Offered from the stamina confirmation's "cure" button; it has the same window name and
	/// callback as staminaResume but a different title and message.
	/// </summary>
	public WindowController staminaCure;
	public WindowController unitselectWindow;

	protected EffectController<Flash> thumbFlash;
	protected EffectController<Fade> bgmFade;

	protected int myRating = 0;

	/// <summary>
	/// Match description built in setInit; its musicID, mediaID and uri feed the thumbnail, image
	/// checks and GameData.
	/// </summary>
	protected PlayViewBoxModule.BoxStructure data;
	/// <summary>
	/// Read from the VSLevel mode value and cast to GameData.GameLevel wherever it is used.
	/// </summary>
	protected int level = 0;

	/// <summary>
	/// Set from the MusicBaught mode value; it goes into every stamina cost calculation.
	/// </summary>
	protected bool isBaught = false;

	/// <summary>
	/// The player whose ID matches PlayViewUser, with enemy holding the other side's lead player;
	/// both stay null if no player matches.
	/// </summary>
	protected CharaData me;
	protected CharaData enemy;

	public bool isConnect = false;
	public bool isRoomError = false;

	/// <summary>
	/// When true, setEnd keeps the network connection; set by the back key and at game start.
	/// </summary>
	public bool unLeaveRoom = false;

	public PlayViewConfimationMD() : base() {}

	protected override void initData() {
		this.initData("PlayViewConfimation", "ICol", Localization.Get("PlayViewConfimationPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play, false, false, true, true, false, new mDefine[]{}, new mDefine[]{});
	}

	protected override bool chkInit() {
		// The page needs a room or object URI to load from; without one the error window is queued
		// as a frame task and initialisation stops.
		if (String.IsNullOrEmpty(mResource.Mode.get<string>("PlayViewURI", String.Empty))) {
			mResource.Thread.frameTask = ShowError("InvalidData");
			return false;
		}
		return base.chkInit();
	}

	protected override void setFrame() {
		base.setFrame();
		this.controller.infomationModule.sub(pageName);
		if (!mResource.Instance.scene.isLandscape)
		{
			// Only portrait layout gets separate record and face-cam buttons; they are created
			// disabled when EveryPlay is unsupported or in demo mode.
			this.controlModule = ControlModule.Initialize(gameObject, this.transform, this.controller, Setting.PlayConfimation.LeftMenu, Setting.PlayConfimation.RightMenu);
		
			this.recButton = GenericButton.Initialize(0, gameObject, "setRec", "RecIcon", Localization.Get("Rec"), null, GenericButton.Mode.BigMenu, Setting.PlayConfimation.RecButtonColor, !mUtil.isSupportEveryPlay() || mResource.Instance.scene.DemoMode, this.transform, Setting.GenericButton.SubmitButtonPosition);
			this.camButton = GenericButton.Initialize(0, gameObject, "setFaceCam", "MicIcon", Localization.Get("InCam"), null, GenericButton.Mode.BigMenu, Setting.PlayConfimation.MicButtonColor, !mUtil.isSupportEveryPlay() || mResource.Instance.scene.DemoMode, this.transform, Setting.GenericButton.SubmitButtonPosition + Setting.GenericButton.SubmitButtonOffset);
		
		}else{
			// In landscape the right-hand landscape menu is used instead of the two buttons.
			this.controlModule = ControlModule.Initialize(gameObject, this.transform, this.controller, Setting.PlayConfimation.LeftMenu, Setting.PlayConfimation.RightMenuLandscape);
		}

		// Prewarmed fade from the current BGM volume (with mute applied) down to 0, played when
		// the game starts.
		this.bgmFade = EffectController<Fade>.Prewarm(this.gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));
		this.isDemoUnUseCancel = true;
	}

	protected override IEnumerator thumbCheck() {
		mResource.Loading.progress(Setting.Flag.State.ImageLoad);
		// Polls once per frame until the music image is in the asset cache or the
		// ThumbCheckWaitTime has elapsed since s, whichever comes first.
		float s = mResource.Time.time;
		while(true) {
			yield return null;
			int i = 0;
			bool check = true;
			if(!mResource.Instance.scene.isLandscape)
			{
				if (!mResource.Asset.images.ContainsKey(this.data.musicID)) {
					check = false;
				} else {
					mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / (float)1);
				}
				i++;
			}else{
				if (!mResource.Asset.images.ContainsKey(this.data.musicID)) {
					check = false;
				} else {
					mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / (float)2);
				}
				i++;

			}
			
			
			if (s + Setting.Common.ThumbCheckWaitTime < mResource.Time.time) {
				break;
			}
			if (check) {
				break;
			}
		}
		// The progress flag is cleared whether the image arrived or the wait timed out.
		mResource.Progress.unset(Setting.Flag.State.ImageLoad);
	}

	protected override void setContents() {
		base.setContents();
		if(mResource.Instance.scene.isLandscape)
		{
			
			// Landscape also loads a wide thumbnail under the key musicID + "L", which
			// setGameStartProcess looks up later.
			LoadImage loadImage = this.gameObject.AddComponent<LoadImage>();
			loadImage.init(this.data.musicID + "L", LoadImage.getURL(LoadImage.Type.MusicThumb),Setting.Music.Data[this.data.musicID].music.thumbLand,Setting.Music.Data[this.data.musicID].music.thumbLand, Setting.ThumbButton.ImageLand.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand));
		
		}
		this.thumb = ThumbButton.Initialize(0, gameObject, "setStart", ThumbButton.Mode.Play, this.data.musicID, Setting.Music.Data[this.data.musicID].music.thumb, null, Setting.ColorSet.Yellow.c, false, contents.transform, new Vector3(225, 680, 0));
		this.infomation = PlayInfomationModule.Initialize(gameObject, "setBet", PlayInfomationModule.Mode.PlayView, this.me, this.enemy, (GameData.GameLevel)this.level, this.data.musicID, contents.transform, new Vector3(610, 680, 0));
		
		// Both stamina windows call setStamina, which acts only on "resume".
		this.staminaResume = WindowController.Init("StaminaResume", new PayPrizmWindow(gameObject, "setStamina", Localization.Get("ERROR"), Localization.Get("StaminaNotEnough"), new mButton("resume", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")));
		this.staminaCure = WindowController.Init("StaminaResume", new PayPrizmWindow(gameObject, "setStamina", Localization.Get("Infomation"), Localization.Get("StaminaResume"), new mButton("resume", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")));
		// In landscape the Send and Edit controls stand for face cam and recording (see
		// setControl), so they are disabled when EveryPlay is unsupported.
		if(mResource.Instance.scene.isLandscape && !mUtil.isSupportEveryPlay()){
			this.controlModule.setState(ModeData.ControlMode.Send, false);
			this.controlModule.setState(ModeData.ControlMode.Edit, false);
		}
	}

	protected override void setShow() {
		base.setShow();
		// Enables the left arrow key for this page; setGameStartProcess turns keys off again.
		if (mResource.MainKeyManager != null) {
			mResource.MainKeyManager.on(KeyCode.LeftArrow);
		}
		this.thumb.setLight();
		this.controller.infomationModule.set("ConfimationView");
	}

	public override void setExit() {
		base.setExit();

		if(this.controlModule != null){
			this.controlModule.disableLight(ModeData.ControlMode.Submit);
		}
	}

	public override bool keyDownBackFook() {
		// Backing out keeps the network connection, because setEnd skips the disconnect when this
		// is set.
		this.unLeaveRoom = true;
		return base.keyDownBackFook();
	}

	/// <summary>
	/// Goes through setControl so a thumbnail tap gets the same animation and enable-flag gating as
	/// the Submit control.
	/// </summary>
	public void setStart() {
		
		this.setControl(ModeData.ControlMode.Submit);
	}

	public void setStart_long() {
		WindowController.Init("RecDialog", new MusicInfomationWindow(gameObject, "close", this.data.musicID, null, new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Confirmation for recording; the answer is handled by setRecConfimation.
	/// </summary>
	public void setRec() {
		WindowController.Init("RecDialog", new InfomationWindow(gameObject, "setRecConfimation", Localization.Get("Confimation"), Localization.Get("GameRecExplain"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	public void setRecConfimation(string mode) {

		// On "yes" the Rec value is stored and play starts at once; any other answer removes it.
		// setGameStartProcess reads Rec into GameData.
		if (mode.Equals("yes")) {
			mResource.Mode.set("Rec", 1);
			
			setControl(ModeData.ControlMode.Submit);
		} else {
			mResource.Mode.delNow("Rec");
		}
		

	}

	public void setFaceCam() {
		WindowController.Init("RecDialog", new InfomationWindow(gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("GameCamExplain"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	public void setFaceCamConfimation(string mode) {

		// Face cam implies recording, so both Rec and FaceCam are set, and both are removed on any
		// answer other than "yes".
		if (mode.Equals("yes")) {
			mResource.Mode.set("Rec", 1);
			mResource.Mode.set("FaceCam", 1);
			
			setControl(ModeData.ControlMode.Submit);
		} else {
			mResource.Mode.delNow("Rec");
			mResource.Mode.delNow("FaceCam");
		}
		
	}

	public void setFaceCamRequest(string mode) {
		// Input is disabled here and re-enabled in the coroutine before the completion window is
		// shown.
		mResource.Instance.Disable(true);
		StartCoroutine(setFaceCamRequestProcess());
	}

	public IEnumerator setFaceCamRequestProcess() {

		mResource.Instance.Enable(false);
		WindowController.Init("RecDialog", new ErrorWindow(gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("FaceCamComplete"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon")), WindowController.WindowOption.Show);
	
		
		yield return null;
	}

	public void setFaceCamSetting(string mode) {

		// On "yes" this shows the same completion window as setFaceCamRequestProcess; otherwise
		// the recording values are cleared.
		if (mode.Equals("yes")) {
			WindowController.Init("RecDialog", new ErrorWindow(gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("FaceCamComplete"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon")), WindowController.WindowOption.Show);	
		} else {
			mResource.Mode.delNow("Rec");
			mResource.Mode.delNow("FaceCam");
		}
		
	}

	public override void setControl(ModeData.ControlMode mode) {
		// Control is ignored while an animation runs or while the control-enable flag is off, so
		// repeated taps during transitions do nothing.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}
		switch(mode) {
			case ModeData.ControlMode.NONE:
				return;
			case ModeData.ControlMode.Submit:
				// Submit never starts the game directly; it always passes through the stamina
				// check first.
				StartCoroutine(setStaminaCheck());
				break;
			case ModeData.ControlMode.Edit:
				this.setRec();
				break;
			case ModeData.ControlMode.Send:
				this.setFaceCam();
				break;
			case ModeData.ControlMode.Back:
				this.controller.backModule();
				break;
		}
	}

	public IEnumerator setStaminaCheck() {
		// Closes the tutorial window and waits until its exit process flag clears before any
		// stamina window is shown.
		mResource.Instance.turoailWindow.Close();
		while(mResource.Status.chk(Setting.Flag.Process.WindowExit)) {
			yield return null;
		}
		// The cost is getUseStamina times ColStaminaAdjust, truncated to int. For example, with
		// stamina 10 and an adjusted cost of 120 the result is -110, which is -100 or lower, so
		// only the paid cure window is offered.
		if (mResource.User.stamina - (int)(mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)this.level, this.data.musicID, this.isBaught)*Setting.Game.ColStaminaAdjust) <= -100) {
			WindowController.Show(this.staminaResume, this.staminaResume.e<PayPrizmWindow>());
			yield break;
		}
		// A smaller deficit asks for confirmation and shows the shortfall clamped to 0..100. For
		// example, with stamina 30 and a cost of 50 the result is -20, and 20 is displayed with
		// yes, cure and no choices.
		if (mResource.User.stamina - (int)(mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)this.level, this.data.musicID, this.isBaught)*Setting.Game.ColStaminaAdjust) < 0) {
			WindowController.Init("StaminaCheck", new ErrorWindow(gameObject, "setStaminaCheckConfimation", Localization.Get("Confimation"), String.Format(Localization.Get("StaminaMinusConfimationPlayView"), mUtil.range(Mathf.Abs(mResource.User.stamina - (int)(mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)this.level, this.data.musicID, this.isBaught)*Setting.Game.ColStaminaAdjust)), 0, 100)), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("cure", Localization.Get("CURE"), "CureIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);

			yield break;
		}
		// The start is reached directly only when stamina covers the full cost.
		StartCoroutine(setGameStartProcess());
	}

	public void setStaminaCheckConfimation(string mode) {
		// "cure" opens the stamina cure window and "yes" starts despite the deficit; "no" does
		// nothing.
		if (mode == "cure") {
			WindowController.Show(this.staminaCure, this.staminaCure.e<PayPrizmWindow>());
		} else if (mode == "yes") {
			StartCoroutine(setGameStartProcess());
		} else if (mode == "cure") {
			setStamina("resume");
		}
	}

	public IEnumerator setGameStartProcess() {

		// The status display shows stamina minus the adjusted cost before the game starts; this
		// line only sets the displayed value.
		controller.statusModule.setStamina(mResource.User.stamina - (int)(mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)this.level, this.data.musicID, this.isBaught)*Setting.Game.ColStaminaAdjust));
		mResource.Instance.Disable(false);
		mResource.Instance.turoailWindow.Close();

		// Submit is forwarded to connected peers only when this start was not itself triggered by
		// a received command.
		if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) {
			sendCommand(ModeData.ControlMode.Submit);
		}

		if (mResource.MainKeyManager != null) {
			mResource.MainKeyManager.off();
		}

		// Fades out the BGM source from its current volume over the start fade time.
		this.bgmFade.Play(Setting.Game.Start.FadeOutTime, this.bgmFade.clone.set(mResource.Audio.audioBGM));

		mResource.Audio.audioPlay(controller.sGameStart());
		// Creates the title thumbnail panel one default width to the right under the root, so the
		// move-in animation can slide it into view.
		mResource.Mode.thumbTexture = mLayout.setPanel(Setting.GameCommon.TitleThumbPanel.clone.add(new Vector3(mLayout.DefaultWidth,0,0)).set(mResource.Instance.root));
		if(!mResource.Instance.scene.isLandscape){
			// Uses the music image cached under musicID, or the landscape one under musicID + "L",
			// and falls back to the alternative image when it is not loaded.
			mLayout.setTexture(Setting.GameCommon.TitleThumb.clone.set(mResource.Mode.thumbTexture.transform).set(mResource.Asset.images.ContainsKey(this.data.musicID) ? mResource.Asset.images[this.data.musicID] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)));
		}else{
			mLayout.setTexture(Setting.GameCommon.TitleThumbLand.clone.set(mResource.Mode.thumbTexture.transform).set(mResource.Asset.images.ContainsKey(this.data.musicID+"L") ? mResource.Asset.images[this.data.musicID + "L"] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand)));
		}
		controller.effect.GameStartMoveIn.Play(mResource.Mode.thumbTexture.cachedGameObject, mResource.Mode.thumbTexture.cachedTransform, Setting.Game.Start.AnimationTime, controller.effect.GameStartMoveIn.clone, EffectController.TimeResource.Time);
		// Waits until the move-in animation has finished before the game data is built.
		while (controller.effect.GameStartMoveIn.next) {
			yield return null;
		}

		string eventID = null;
		// Picks the first event-type quest in enumeration order whose start date is unset (0) or
		// already reached and whose end term is unset or not yet passed.
		foreach (KeyValuePair<string, FixedSetting.ColQuestPlayer> tmp in Setting.ColQuest.Data) {
			if (tmp.Value.quest.showType != FixedSetting.ColQuestPlayer.ShowType.Event) {
				continue;
			}
			if (tmp.Value.quest.date > 0 && tmp.Value.quest.date > mUtil.DateTime2UnixTime(DateTime.UtcNow)) {
				continue;
			}
			if (tmp.Value.quest.term > 0 && tmp.Value.quest.term < mUtil.DateTime2UnixTime(DateTime.UtcNow)) {
				continue;
			}
			eventID = tmp.Key;
			break;
		}

		// From here the page hands over to the game, so setEnd must keep the network connection.
		this.unLeaveRoom = true;

		// Old game data is cleared before it is replaced. The battle info carries the adjusted
		// stamina cost and the current stamina, and the automatic mode is Online only when
		// PlayViewNetwork is set.
		mResource.Game.clearData();
		mResource.Game = new GameData(GameData.GameMode.VS, GameData.WrapperMode.Collosseum, mResource.Instance.getPlayID(), GameData.GameState.INIT, (GameData.GameLevel)this.level, mResource.Mode.now<int>("Rec", 0) > 0, mResource.Mode.now<int>("FaceCam", 0) > 0, new GameData.MusicInfo(this.data.musicID),
		new GameData.UserInfo(this.enemy.ID, mParams.UserType.Random, this.enemy.isDummy),
		new GameData.BattleInfo(GameData.GameResult.DRAW, (int)(mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)this.level, this.data.musicID, this.isBaught)*Setting.Game.ColStaminaAdjust), mResource.User.stamina),
		new GameData.NetworkInfo(
			mResource.Mode.get<int>("PlayViewNetwork", 0) > 0,
			mResource.NetworkController.room
		), this.data.mediaID,
		mResource.Mode.get<int>("PlayViewNetwork", 0) > 0 ?
		GameData.AutomaticMode.Online :
		GameData.AutomaticMode.Offline,
		this.data.uri, me.ID);
		// The watched players, on their sides, at the watched level: in automatic play the loading keeps the level and team
		// they come with (GameLoadModule sets them only for a player's own battle).
		mResource.Game.me = this.me;
		mResource.Game.enemy = this.enemy;
		// Both players are set to the watched level, and me is placed on team 1 and the enemy on
		// team 2.
		this.me.gameLevel = this.enemy.gameLevel = (GameData.GameLevel)this.level;
		this.me.teamNum = 1;
		this.enemy.teamNum = 2;
		mResource.User.UpdateMeta(KiiWrapper.SaveLevel.Save);
		controller.toOtherController();

		// Collects image keys for controller.finish: equipment images and large images of all user
		// characters, ad thumbnails, both music thumbnails, and the play mode images. The list is
		// kept without duplicates only for the equipment and ad entries.
		List<string> denyList = new List<string>();
		foreach(CharaData cdata in mResource.User.charaData) {
			foreach(EquipmentData data in cdata.equipment) {
				if (!denyList.Contains(data.image)) {
					denyList.Add(data.image);
				}
				if (!denyList.Contains(data.largeImage)) {
					denyList.Add(data.largeImage);
				}
			}
		}
		foreach(string tmp in Setting.Advertise.Get()) {
			if (Setting.Advertise.Data.ContainsKey(tmp)) {
				if (!denyList.Contains(Setting.Advertise.Data[tmp].ad.thumb)) {
					denyList.Add(Setting.Advertise.Data[tmp].ad.thumb);
				}
			}
		}
		denyList.Add(mResource.Game.music.ID);
		denyList.Add(mResource.Game.music.ID+"L");

		foreach(string tmp in Setting.Play.ModeImage) {
			denyList.Add(tmp);
		}
		
		// Waits for the controller to finish before destroying it and switching the scene to Game
		// mode.
		yield return StartCoroutine(this.controller.finish(denyList));

		mResource.Component.destroy(this.controller.gameObject);
		mResource.Instance.scene.mode(ModeData.Mode.Game);
	}

	public void setStamina(string mode) {
		switch(mode) {
			case "resume":
				// One prizm is needed. Free and charged prizms are summed, so a total of 0 opens
				// the purchase list instead.
				if (mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0) {
					WindowController.Init("ItemWindow", new PrizmWindow(gameObject, "boughtPrizm", Localization.Get("PrizmList"), Localization.Get("PrizmEmpty"), new mButton("close", Localization.Get("CANCEL") ), new mButton("bought", Localization.Get("BOUGHT") )), WindowController.WindowOption.Show);
					return;
				}
				// Blocks interruption and input while setPrizm runs on the load thread;
				// setPrizmUpdate releases both.
				isCantInterrupt = true;
				mResource.Instance.Disable(true);
				mResource.Thread.load = setPrizm();
				break;
		}
	}

	public void boughtPrizm(string mode) {
		// Any answer other than "close" confirms the purchase, and closing that notice reopens the
		// cure window through setRetry.
		if (mode != "close") {
			WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setRetry", Localization.Get("Infomation"), Localization.Get("PrizmBought"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		}
	}

	public void setRetry(string mode) {
		// The window is refreshed with set() before it is shown again.
		WindowController.Show(this.staminaResume, this.staminaResume.e<PayPrizmWindow>().set());
	}

	public override void setCommand(mCommandManager.Command command) {
		switch(command.controlCommand) {
			case ModeData.ControlMode.Submit:
				// A Submit received from a peer runs the same stamina check as a local Submit.
				StartCoroutine(setStaminaCheck());
				break;
		}
	}

	public override void sendCommand(ModeData.ControlMode mode, object val = null, bool enableDup = false) {
		base.sendCommand(mode, val, enableDup);
		// After the base send, a challenge with the music, level, user ID and used character is
		// also sent over the network controller.
		mResource.NetworkController.SendChallenge(data.musicID, level, mResource.User.ID, mResource.User.useChara);
	}

	protected IEnumerator joinRoom() {
		// Returns without joining while a join is in progress or a room is already joined, so
		// repeated calls cannot start a second join.
		if (mResource.NetworkController.inRoomProcess) {
			yield break;
		}
		if (mResource.NetworkController.InRoom) {
			yield break;
		}
		mResource.NetworkController.JoinRoom(mResource.Mode.get<string>("PlayViewURI", String.Empty), NetworkData.RoomType.None, null, true);
		yield return null;

	}

	protected override IEnumerator setInit(bool overwrite) {

		// A network match needs an active room. Without one, an error is shown with automatic back
		// navigation set to two steps.
		if (mResource.Mode.get<int>("PlayViewNetwork", 0) > 0 && !PhotonNetwork.inRoom) {
			backCount = 2;
			autoBack = true;
			mResource.Thread.main = Error(Localization.Get("network related exception"));
			yield break;
		}

		// Any exception in either branch is logged and turned into an error window. This includes
		// a player ID that lacks one of the per-player entries, because the dictionary lookups
		// below throw.
		try {
			if (mResource.Mode.get<int>("PlayViewNetwork", 0) > 0 && PhotonNetwork.inRoom) {
				RoomInfo roomInfo = PhotonNetwork.room;
				string me = null;
				string enemy = null;
				List<string> mes = new List<string>();
				List<string> enemies = new List<string>();
				Dictionary<string, string> name = new Dictionary<string, string>();
				Dictionary<string, string> unit = new Dictionary<string, string>();
				Dictionary<string, string> uri = new Dictionary<string, string>();
				Dictionary<string, string> data = new Dictionary<string, string>();
				// Player IDs come from the room properties ID1 to ID6, and empty slots are
				// skipped. Team 1 fills me first and then mes; any other team value fills enemy
				// and then enemies. Repeated IDs are ignored.
				for(int i=1;i<=6;i++) {
					if (!roomInfo.customProperties.ContainsKey("ID" + i)) {
						continue;
					}
					if (String.IsNullOrEmpty((string)roomInfo.customProperties["ID" + i])) {
						continue;
					}
					string id = (string)roomInfo.customProperties["ID" + i];
					if (roomInfo.customProperties.ContainsKey(id + "_Team")) {
						if ((int)roomInfo.customProperties[id + "_Team"] == 1) {
							if (String.IsNullOrEmpty(me)) {
								me = id;
							} else if (me != id && !mes.Contains(id)) {
								mes.Add(id);
							}
						} else if (String.IsNullOrEmpty(enemy)) {
							enemy = id;
						} else if (enemy != id && !enemies.Contains(id)) {
							enemies.Add(id);
						}
					}
					// Per-player properties are keyed as ID_Data, ID_Name, ID_Unit and ID_URI; the
					// first value seen for an ID is kept.
					if (roomInfo.customProperties.ContainsKey(id + "_Data") && !data.ContainsKey(id)) {
						data.Add(id, (string)roomInfo.customProperties[id + "_Data"]);
					}
					if (roomInfo.customProperties.ContainsKey(id + "_Name") && !name.ContainsKey(id)) {
						name.Add(id, (string)roomInfo.customProperties[id + "_Name"]);
					}
					if (roomInfo.customProperties.ContainsKey(id + "_Unit") && !unit.ContainsKey(id)) {
						unit.Add(id, (string)roomInfo.customProperties[id + "_Unit"]);
					}
					if (roomInfo.customProperties.ContainsKey(id + "_URI") && !uri.ContainsKey(id)) {
						uri.Add(id, (string)roomInfo.customProperties[id + "_URI"]);
					}
				}
				CharaData meData = null;
				CharaData enemyData = null;
				List<CharaData> mesData = new List<CharaData>();
				List<CharaData> enemiesData = new List<CharaData>();
				if (!String.IsNullOrEmpty(me)) {
					// Each player's version comes from ID_Version and defaults to the app version
					// when that property is absent.
					meData = CharaData.GetCharaData(me, uri[me], name[me], unit[me], data[me], roomInfo.customProperties.ContainsKey(me + "_Version") ? (int)roomInfo.customProperties[me + "_Version"] : mResource.Instance.scene.AppVersion);
				}
				if (!String.IsNullOrEmpty(enemy)) {
					enemyData = CharaData.GetCharaData(enemy, uri[enemy], name[enemy], unit[enemy], data[enemy], roomInfo.customProperties.ContainsKey(enemy + "_Version") ? (int)roomInfo.customProperties[enemy + "_Version"] : mResource.Instance.scene.AppVersion);
				}
				foreach(string tmp in mes) {
					if (!String.IsNullOrEmpty(tmp)) {
						mesData.Add(CharaData.GetCharaData(tmp, uri[tmp], name[tmp], unit[tmp], data[tmp], roomInfo.customProperties.ContainsKey(tmp + "_Version") ? (int)roomInfo.customProperties[tmp + "_Version"] : mResource.Instance.scene.AppVersion));
					}
				}
				foreach(string tmp in enemies) {
					if (!String.IsNullOrEmpty(tmp)) {
						enemiesData.Add(CharaData.GetCharaData(tmp, uri[tmp], name[tmp], unit[tmp], data[tmp], roomInfo.customProperties.ContainsKey(tmp + "_Version") ? (int)roomInfo.customProperties[tmp + "_Version"] : mResource.Instance.scene.AppVersion));
					}
				}
				// When a MediaID is present, the title and text come from the media entry of that
				// media event; otherwise they come from the music settings. The first argument is
				// true for this room-based source.
				if(roomInfo.customProperties.ContainsKey("MediaID") && !String.IsNullOrEmpty((string)roomInfo.customProperties["MediaID"]))
				{
					this.data = new PlayViewBoxModule.BoxStructure(
						true,
						roomInfo.name,
						Setting.Media.Data[Setting.MediaEvent.Data[(string)roomInfo.customProperties["MediaID"]].media.mediaID].text.name,
						Setting.Media.Data[Setting.MediaEvent.Data[(string)roomInfo.customProperties["MediaID"]].media.mediaID].text.text,
						(string)roomInfo.customProperties["Music"],
						(long)roomInfo.customProperties["Time"],
						(string)roomInfo.customProperties["MediaID"],
						meData,
						enemyData,
						mesData.ToArray(),
						enemiesData.ToArray()
					);
				}else{
					this.data = new PlayViewBoxModule.BoxStructure(
						true,
						roomInfo.name,
						Setting.Music.Data[(string)roomInfo.customProperties["Music"]].text.name,
						Setting.Music.Data[(string)roomInfo.customProperties["Music"]].text.text,
						(string)roomInfo.customProperties["Music"],
						(long)roomInfo.customProperties["Time"],
						null,
						meData,
						enemyData,
						mesData.ToArray(),
						enemiesData.ToArray()
					);
				}

				// A PlayViewUser match on team 1 makes that player me with enemy as the opponent.
				// The team 2 check runs afterward and overrides it on a match.
				if (meData != null && meData.ID == mResource.Mode.get<string>("PlayViewUser", (string)null)) {
					this.me = meData;
					this.enemy = enemyData;
				} else if (mesData != null && mesData.Count > 0) {
					for(int i=0;i<mesData.Count;i++) {
						if (mesData[i].ID == mResource.Mode.get<string>("PlayViewUser", (string)null)) {
							this.me = mesData[i];
							this.enemy = enemyData;
							break;
						}
					}
				}

				// When the watched user is on the second team, the sides are swapped so the
				// watched user becomes me and the first team's lead becomes enemy.
				if (enemyData != null && enemyData.ID == mResource.Mode.get<string>("PlayViewUser", (string)null)) {
					this.me = enemyData;
					this.enemy = meData;
				} else if (enemiesData != null && enemiesData.Count > 0) {
					for(int i=0;i<enemiesData.Count;i++) {
						if (enemiesData[i].ID == mResource.Mode.get<string>("PlayViewUser", (string)null)) {
							this.me = enemiesData[i];
							this.enemy = meData;
							break;
						}
					}
				}
			} else {
				// Without a network room, the match is read from the stored object at PlayViewURI.
				KiiWrapperObject room = KiiWrapperObject.CreateByUri(new Uri(mResource.Mode.get<string>("PlayViewURI", (string)null)), KiiWrapper.SaveLevel.UnSaveAndKeep);
				string me = null;
				string enemy = null;
				List<string> mes = new List<string>();
				List<string> enemies = new List<string>();
				Dictionary<string, string> name = new Dictionary<string, string>();
				Dictionary<string, string> unit = new Dictionary<string, string>();
				Dictionary<string, string> uri = new Dictionary<string, string>();
				Dictionary<string, string> data = new Dictionary<string, string>();
				// Keys are "player_field" pairs. The room-wide keys Music, Time, MediaID and
				// Version are skipped, along with any key without an underscore. For example,
				// "abc_Team" gives player abc and field Team.
				foreach(string keys in room.Keys) {
					if (keys == "Music") {
						continue;
					}
					if (keys == "Time") {
						continue;
					}
					if (keys == "MediaID") {
						continue;
					}
					if (keys == "Version") {
						continue;
					}
					string[] keya = keys.Split("_"[0]);
					if (keya.Length <= 1) {
						continue;
					}
					if (keya[1] == "Team") {
						if (room.GetInt(keys) == 1) {
							if (String.IsNullOrEmpty(me)) {
								me = keya[0];
							} else if (me != keya[0] && !mes.Contains(keya[0])) {
								mes.Add(keya[0]);
							}
						} else if (String.IsNullOrEmpty(enemy)) {
							enemy = keya[0];
						} else if (enemy != keya[0] && !enemies.Contains(keya[0])) {
							enemies.Add(keya[0]);
						}
					}
					// The field names here differ from the room properties: Chara holds the data
					// and UnitName holds the unit.
					if (keya[1] == "Chara" && !data.ContainsKey(keya[0])) {
						data.Add(keya[0], room.GetString(keys));
					}
					if (keya[1] == "Name" && !name.ContainsKey(keya[0])) {
						name.Add(keya[0], room.GetString(keys));
					}
					if (keya[1] == "UnitName" && !unit.ContainsKey(keya[0])) {
						unit.Add(keya[0], room.GetString(keys));
					}
					if (keya[1] == "URI" && !uri.ContainsKey(keya[0])) {
						uri.Add(keya[0], room.GetString(keys));
					}
				}
				CharaData meData = null;
				CharaData enemyData = null;
				List<CharaData> mesData = new List<CharaData>();
				List<CharaData> enemiesData = new List<CharaData>();
				if (!String.IsNullOrEmpty(me)) {
					// A single room-wide Version is used for every player in this branch.
					meData = CharaData.GetCharaData(me, uri[me], name[me], unit[me], data[me], (int)room.GetInt("Version"));
				}
				if (!String.IsNullOrEmpty(enemy)) {
					enemyData = CharaData.GetCharaData(enemy, uri[enemy], name[enemy], unit[enemy], data[enemy], (int)room.GetInt("Version"));
				}
				foreach(string tmp in mes) {
					if (!String.IsNullOrEmpty(tmp)) {
						mesData.Add(CharaData.GetCharaData(tmp, uri[tmp], name[tmp], unit[tmp], data[tmp], (int)room.GetInt("Version")));
					}
				}
				foreach(string tmp in enemies) {
					if (!String.IsNullOrEmpty(tmp)) {
						enemiesData.Add(CharaData.GetCharaData(tmp, uri[tmp], name[tmp], unit[tmp], data[tmp], (int)room.GetInt("Version")));
					}
				}
				// Same title and text selection as the room branch, but the first argument is
				// false and the object's URI is stored in its place.
				if (room.Has("MediaID") && !String.IsNullOrEmpty(room.GetString("MediaID"))) {
					this.data = new PlayViewBoxModule.BoxStructure(
						false,
						room.Uri.ToString(),
						Setting.Media.Data[Setting.MediaEvent.Data[room.GetString("MediaID")].media.mediaID].text.name,
						Setting.Media.Data[Setting.MediaEvent.Data[room.GetString("MediaID")].media.mediaID].text.text,
						(string)room.GetString("Music"),
						(long)room.GetLong("Time"),
						room.GetString("MediaID"),
						meData,
						enemyData,
						mesData.ToArray(),
						enemiesData.ToArray()
					);
				}else {
					this.data = new PlayViewBoxModule.BoxStructure(
						false,
						room.Uri.ToString(),
						Setting.Music.Data[room.GetString("Music")].text.name,
						Setting.Music.Data[room.GetString("Music")].text.text,
						(string)room.GetString("Music"),
						(long)room.GetLong("Time"),
						room.GetString("MediaID"),
						meData,
						enemyData,
						mesData.ToArray(),
						enemiesData.ToArray()
					);
				}

				if (meData != null && meData.ID == mResource.Mode.get<string>("PlayViewUser", (string)null)) {
					this.me = meData;
					this.enemy = enemyData;
				} else if (mesData != null && mesData.Count > 0) {
					for(int i=0;i<mesData.Count;i++) {
						if (mesData[i].ID == mResource.Mode.get<string>("PlayViewUser", (string)null)) {
							this.me = mesData[i];
							this.enemy = enemyData;
							break;
						}
					}
				}

				if (enemyData != null && enemyData.ID == mResource.Mode.get<string>("PlayViewUser", (string)null)) {
					this.me = enemyData;
					this.enemy = meData;
				} else if (enemiesData != null && enemiesData.Count > 0) {
					for(int i=0;i<enemiesData.Count;i++) {
						if (enemiesData[i].ID == mResource.Mode.get<string>("PlayViewUser", (string)null)) {
							this.me = enemiesData[i];
							this.enemy = meData;
							break;
						}
					}
				}

				
			}

			// Level and purchase state come from mode values in both branches.
			level = mResource.Mode.get<int>("VSLevel", 0);
			isBaught = mResource.Mode.get<int>("MusicBaught", 0) > 0;

				setInitEndProcess();
		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// setInitEnd is scheduled only when no error was raised during the steps above.
		if (!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
		
	}

	protected IEnumerator setPrizm() {
		try {

			// Refreshes the user first so the prizm charge and stamina refill apply to current
			// values. Any failure calls Reburt on the user before the error is shown.
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);

			int charge = mResource.User.redPrizm(1);
			// The cure refills stamina to the maximum and records the payment time as the current
			// UTC Unix time.
			mResource.User.stamina = mResource.User.maxStamina;
			mResource.User.lastPaid = mUtil.DateTime2UnixTime(DateTime.UtcNow);
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);

		} catch (Exception e) {
			mResource.User.Reburt();
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		// Stops if the page no longer exists after the save, so no window is opened on a destroyed
		// page.
		if (!isExist()) {
			yield break;
		}
			if (!isError) {
				mResource.Thread.main = setPrizmUpdate();
			}

	}

	protected IEnumerator setPrizmUpdate() {
		// Reverses the interrupt block and input disable set in setStamina, then updates the prizm
		// total and stamina shown in the status bar.
		isCantInterrupt = false;
		mResource.Ad.set(new Dictionary<string, object>(){ { "StaminaPaid", 1 } });
		mResource.Instance.Enable(false);

		mResource.Audio.audioPlay(controller.sCure());

		controller.statusModule.setPrizm(mResource.User.prizm_free+mResource.User.prizm_charge);
		controller.statusModule.setStamina(mResource.User.stamina);

		WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "close", Localization.Get("Infomation"), Localization.Get("StaminaCured"), new mButton("close", Localization.Get("CLOSE") )), WindowController.WindowOption.Show);
		yield return null;
	}

	public IEnumerator ShowError(string key) {
		// Only the first error is shown; isError blocks later calls.
		if (isError) {
			yield break;
		}
		Debug.Log(key);
		isError = true;
		
			// Hides the loading display and clears the load process flag so the error window can
			// take input.
			mResource.Loading.hidden(false, true);

		mResource.Status.unset(Setting.Flag.Process.LoadProcess);
		
		// The error window is created on the controller's object with the "exit" callback,
		// offering retry or going home.
		WindowController.Init("InputError", new ErrorWindow(controller.cachedGameObject, "exit", Localization.Get("ERROR"), key, new mButton("retry", Localization.Get("RETRY") ), new mButton("home", Localization.Get("HomePage") )), WindowController.WindowOption.Show);
		yield return null;
	}

	protected IEnumerator addData() {
		try {

		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// The load process flag is cleared only when the try block completes without error.
		mResource.Status.unset(Setting.Flag.Process.LoadProcess);
	}

	protected override void setEnd() {

		// The stamina resume window is destroyed every time, including when the room is kept.
		if (staminaResume != null) {
			staminaResume.Destroy();
		}

		if (unLeaveRoom) {
			return;
		}
		// Disconnects only when the page ends by some path other than the back key or a game
		// start.
		mResource.NetworkController.Disconnect(false, true);
	}
}
