/*
 * Drives the confirmation page shown before a VS match against one opponent. setInit looks up the
 * player's own rating for the chosen music and loads the opponent's character data, and setFrame
 * and setContents build the thumbnail, info panel, speed slider and recording options. On submit,
 * from a button, a key or a received command, setStaminaCheck compares stamina with the match cost
 * and either opens a refill or confirmation window or runs setGameStartProcess. That coroutine
 * builds a fresh GameData from the shared mResource.Mode keys (MusicID, VSLevel, Rec, FaceCam and
 * the VSUser values) and switches the scene to Game mode.
 */
using UnityEngine;

using KiiCorp.Cloud.Storage;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayVSConfimationMD : PageModule
{
    /// <summary>
    /// Play button built from the music thumbnail; a tap submits through setStart and a long press
    /// opens the music information window.
    /// </summary>
    protected	ThumbButton         thumb;
    protected	PlayInfomationModule    infomation;

    /// <summary>
    /// Opponent character data, filled in setInit from a dummy table, a stored URI or a bucket
    /// query, then read by the info panel, setStaminaCheck and the GameData built at game start.
    /// </summary>
    protected	CharaData           userData;
    GenericButton  recButton;
    GenericButton  camButton;

    protected   GameObject          staminaObj = null;

    public      WindowController    staminaResume;
    public      WindowController    staminaCure;
    public      WindowController    unitselectWindow;

    protected   EffectController<Flash> thumbFlash;
    protected   EffectController<Fade>  bgmFade;

    /// <summary>
    /// The player's own rating for the chosen music, set in setInit (0 when no record exists) and
    /// passed into the battle info at game start.
    /// </summary>
    protected  int  myRating;

    protected   GenericButton  sortButton;

    public  PlayVSConfimationMD(){}

    protected override void initData()
    {
        // Registers the page name, key, titles, mode and flag set with the base page; both define
        // lists are empty.
        base.initData(
            "PlayVSConfimation",
            "IVS",
            Localization.Get("PlayConfimationVSPage"),
            Localization.Get("VSMode"),
            false,
            ModeData.Mode.Play,
            false,
            false,
            true,
            true,
            false,
            new mDefine[]
            {
            },
            new mDefine[]
            {
            }
        );
    }

    protected override bool chkInit()
    {
        // A page without a MusicID cannot build its thumbnail or stamina cost, so it schedules the
        // error window on the frame thread and refuses to initialize.
        if(string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID",string.Empty)))
        {
            mResource.Thread.frameTask   = ShowError("InvalidData");
            return  false;
        }
        return  base.chkInit();
    }

    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);

        // Portrait layout gets separate Rec and face-cam buttons, disabled when EveryPlay is
        // unsupported or in demo mode; landscape has no such buttons and reaches the same actions
        // through the Edit and Send controls instead, as routed in setControl.
        if(!mResource.Instance.scene.isLandscape)
        {
            controlModule   = ControlModule.Initialize(gameObject,transform,controller,Setting.PlayConfimation.LeftMenu,Setting.PlayConfimation.RightMenu);
            recButton       = GenericButton.Initialize(0,gameObject,"setRec","RecIcon",Localization.Get("Rec"),null,GenericButton.Mode.BigMenu,Setting.PlayConfimation.RecButtonColor,!mUtil.isSupportEveryPlay()||mResource.Instance.scene.DemoMode,transform,Setting.GenericButton.SubmitButtonPosition);
            camButton       = GenericButton.Initialize(0,gameObject,"setFaceCam","MicIcon",Localization.Get("InCam"),null,GenericButton.Mode.BigMenu,Setting.PlayConfimation.MicButtonColor,!mUtil.isSupportEveryPlay()||mResource.Instance.scene.DemoMode,transform,Setting.GenericButton.SubmitButtonPosition+Setting.GenericButton.SubmitButtonOffset);
        }
        else
        {
            controlModule   = ControlModule.Initialize(gameObject,transform,controller,Setting.PlayConfimation.LeftMenu,Setting.PlayConfimation.RightMenuLandscape);
        }

        // Prepares a fade from the current BGM volume (after mute is applied) down to 0, played
        // later in setGameStartProcess when the match begins.
        bgmFade     = EffectController<Fade>.Prewarm(gameObject,"BGMFadeOut",new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume,mResource.Mode.setting.SoundMute),0,mTransform.EASETYPE.NONE));

        if(mResource.Instance.scene.isLandscape)
        {
            // Landscape also needs the wide thumbnail, stored under the key MusicID followed by
            // "L"; thumbCheck waits for that key alongside the plain one.
            LoadImage loadImage = gameObject.AddComponent<LoadImage>();
            loadImage.init(mResource.Mode.get<string>("MusicID",string.Empty)+"L",LoadImage.getURL(LoadImage.Type.MusicThumb),Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.thumbLand,Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.thumbLand,Setting.ThumbButton.ImageLand.scale,null,mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand));
        }
    }

    protected override IEnumerator thumbCheck()
    {
        mResource.Loading.progress(Setting.Flag.State.ImageLoad);

        // Polls once per frame until the needed images are in Asset.images: the MusicID key alone
        // in portrait, or both MusicID and MusicID+"L" in landscape.
        float timeout   = mResource.Time.time;
        while(true)
        {
            yield return null;

            int     n       = 0;
            bool    isLoad  = true;

            if(!mResource.Instance.scene.isLandscape)
            {
                if(!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty)))
                {
                    isLoad  = false;
                }
                else
                {
                    mResource.Progress.set(Setting.Flag.State.ImageLoad,n/(mResource.Instance.scene.isLandscape?2f:1f));
                }
            }
            else
            {
                if(!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty)))
                {
                    isLoad  = false;
                }
                else
                {
                    mResource.Progress.set(Setting.Flag.State.ImageLoad,n/(mResource.Instance.scene.isLandscape?2f:1f));
                }

                if(!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty)+"L"))
                {
                    isLoad  = false;
                }
                else
                {
                    mResource.Progress.set(Setting.Flag.State.ImageLoad,n/(mResource.Instance.scene.isLandscape?2f:1f));
                }
            }

            n++;

            // Gives up after Setting.Common.ThumbCheckWaitTime seconds from the start; leaving on
            // timeout is not treated as an error, and later code falls back to alternative images
            // when a key is missing.
            if(timeout+Setting.Common.ThumbCheckWaitTime < mResource.Time.time)
            {
                break;
            }

            if(isLoad)
            {
                break;
            }
        }

        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
    }

    protected override void setContents()
    {
        base.setContents();
        // The speed sort button is parented to the controller's button layer rather than this
        // page's contents, and in landscape it is shifted by the landscape offset.
        sortButton      = GenericButton.Initialize(
            0,
            gameObject,
            "setSpeed",
            null,
            Localization.Get("SettingPlaySpeed"),
            null,
            GenericButton.Mode.SortButton,
            Setting.List.Pagenation.SortColor,
            false,
            controller.buttonLayer.transform,
            Setting.List.Pagenation.RightSortPosition+(mResource.Instance.scene.isLandscape ?  Setting.Common.LandscapeOffset : Vector3.zero)
       );
        thumb           = ThumbButton.Initialize(0,gameObject,"setStart",ThumbButton.Mode.Play,mResource.Mode.get<string>("MusicID",string.Empty),Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.thumb,null,Setting.ColorSet.Yellow.c,false,contents.transform,new Vector3(225,680,0));
        // The info panel is given the opponent's userData and the VS level, so setInit has to have
        // filled userData before this runs.
        infomation      = PlayInfomationModule.Initialize(PlayInfomationModule.Mode.VS,mResource.User.chara,userData,(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),mResource.Mode.get<string>("MusicID",string.Empty),contents.transform,new Vector3(610,680,0));

        // Two refill windows built from the same prism-payment window type: staminaResume for a
        // large shortfall and staminaCure when the player picks Cure from the confirmation; both
        // report back to setStamina.
        staminaResume   = WindowController.Init("StaminaResume",new PayPrizmWindow(gameObject,"setStamina",Localization.Get("ERROR"),Localization.Get("StaminaNotEnough"),new mButton("resume",Localization.Get("CURE"),"CureIcon"),new mButton("close",Localization.Get("CLOSE"),"CloseIcon")));
        staminaCure     = WindowController.Init("StaminaResume",new PayPrizmWindow(gameObject,"setStamina",Localization.Get("Infomation"),Localization.Get("StaminaResume"),new mButton("resume",Localization.Get("CURE"),"CureIcon"),new mButton("close",Localization.Get("CLOSE"),"CloseIcon")));
        // In landscape the Send and Edit controls stand in for face cam and Rec, so they are
        // turned off when EveryPlay is unsupported.
        if(mResource.Instance.scene.isLandscape && !mUtil.isSupportEveryPlay())
        {
            controlModule.setState(ModeData.ControlMode.Send,false);
            controlModule.setState(ModeData.ControlMode.Edit,false);
        }
        // Recording and face camera stay off until the tutorial reaches Ver100.
        if(mResource.User.tutorialMode < TutorialController.Mode.Ver100)
        {
            if(!mResource.Instance.scene.isLandscape)
            {
                recButton.setDisable(true);
                camButton.setDisable(true);
            }
            else
            {
                controlModule.setState(ModeData.ControlMode.Send,false);
                controlModule.setState(ModeData.ControlMode.Edit,false);
            }
        }
    }

    protected override void setShow()
    {
        base.setShow();

        // Highlights the play thumbnail and enables the left-arrow key on the main key manager
        // when one exists.
        thumb.setLight();
        if(mResource.MainKeyManager != null)    mResource.MainKeyManager.on(KeyCode.LeftArrow);

        controller.infomationModule.set("ConfimationVS");

        if(mResource.User.tutorialMode == TutorialController.Mode.Play)
        {
            // The in-play tutorial window is shown only once per user, while the tutorial is in
            // Play mode.
            if(!mResource.User.isTutorial("PlayConfimationInPlay"))
            {
                mResource.Instance.turoailWindow.set("PlayConfimationInPlay");
            }
        }
    }

    public  override    void setExit()
    {
        base.setExit();

        if(controlModule != null)   controlModule.disableLight(ModeData.ControlMode.Submit);
        // The sort button lives outside this page's hierarchy, so it has to be destroyed here when
        // the page exits.
        if(sortButton != null && sortButton.gameObject != null) UnityEngine.Object.Destroy(sortButton.gameObject);
    }

    public  void    setSpeed()
    {
        // Opens a one-slider window bound to the SettingPlayersSpeed2 setting, starting from its
        // current value.
        InputSlider.SliderStructure slider  = new InputSlider.SliderStructure("SettingPlayersSpeed2","SettingPlaySpeed","SettingPlaySpeedExplain",3);
        WindowController.Init("SettingPlaySpeed",new SlideWindow(gameObject,"close",SlideWindow.Type.One,slider,slider.title,slider.infomation,mResource.Mode.getSetting("SettingPlayersSpeed2"),new mButton("ok",Localization.Get("OK"),"SubmitIcon")),WindowController.WindowOption.Show);
    }

    public  void    setStart()
    {
        setControl(ModeData.ControlMode.Submit);
    }

    public  void    setStart_long()
    {
        WindowController.Init("RecDialog",new MusicInfomationWindow(gameObject,"close",mResource.Mode.get<string>("MusicID",string.Empty),null,new mButton("close",Localization.Get("CLOSE"),"CloseIcon")),WindowController.WindowOption.Show);
    }

    public  void    setRec()
    {
        WindowController.Init("RecDialog",new InfomationWindow(gameObject,"setRecConfimation",Localization.Get("Confimation"),Localization.Get("GameRecExplain"),new mButton("yes",Localization.Get("PLAY"),"PlayIcon"),new mButton("no",Localization.Get("CLOSE"),"CloseIcon")),WindowController.WindowOption.Show);
    }

    /// <summary>
    /// Answer from the Rec dialog: "yes" sets the Rec flag and submits at once; any other answer
    /// removes the flag, so an earlier choice does not carry into the game.
    /// </summary>
    public  void    setRecConfimation(string mode)
    {
        if(mode == "yes")
        {
            mResource.Mode.set("Rec",1);

            setControl(ModeData.ControlMode.Submit);
        }
        else
        {
            mResource.Mode.delNow("Rec");
        }
    }

    public  void    setFaceCam()
    {
        WindowController.Init("RecDialog",new InfomationWindow(gameObject,"setFaceCamConfimation",Localization.Get("Confimation"),Localization.Get("GameCamExplain"),new mButton("yes",Localization.Get("PLAY"),"PlayIcon"),new mButton("no",Localization.Get("CLOSE"),"CloseIcon")),WindowController.WindowOption.Show);
    }

    /// <summary>
    /// Face cam implies recording, so "yes" sets both Rec and FaceCam before submitting, and any
    /// other answer clears both.
    /// </summary>
    public  void    setFaceCamConfimation(string mode)
    {
        if(mode == "yes")
        {
            mResource.Mode.set("Rec",1);
            mResource.Mode.set("FaceCam",1);

            setControl(ModeData.ControlMode.Submit);
        }
        else
        {
            mResource.Mode.delNow("Rec");
            mResource.Mode.delNow("FaceCam");
        }
    }

    public  void    setFaceCamRequest(string mode)
    {
        mResource.Instance.Disable(true);
        StartCoroutine(setFaceCamRequestProcess());
    }

    /// <summary>
    /// Re-enables input and shows the completion window, whose "yes" goes back through
    /// setFaceCamConfimation and starts the game with face cam on.
    /// </summary>
    public  IEnumerator setFaceCamRequestProcess()
    {
        mResource.Instance.Enable();
        WindowController.Init("RecDialog",new ErrorWindow(gameObject,"setFaceCamConfimation",Localization.Get("Confimation"),Localization.Get("FaceCamComplete"),new mButton("yes",Localization.Get("PLAY"),"PlayIcon")),WindowController.WindowOption.Show);
		yield return	null;
    }

    /// <summary>
    /// "yes" shows the same completion window as setFaceCamRequestProcess; any other answer clears
    /// both recording flags.
    /// </summary>
    public  void    setFaceCamSetting(string mode)
    {
        if(mode == "yes")
        {
            WindowController.Init("RecDialog",new ErrorWindow(gameObject,"setFaceCamConfimation",Localization.Get("Confimation"),Localization.Get("FaceCamComplete"),new mButton("yes",Localization.Get("PLAY"),"PlayIcon")),WindowController.WindowOption.Show);
        }
        else
        {
            mResource.Mode.delNow("Rec");
            mResource.Mode.delNow("FaceCam");
        }
    }

    public  override    void    setControl(ModeData.ControlMode mode)
    {
        // All controls are ignored while an animation runs or control is disabled, which also
        // keeps a second submit from starting a second stamina check during the start sequence.
        if(mResource.Status.anime()||!mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            return;
        }

        if(mode == ModeData.ControlMode.None)
        {
            return;
        }
        // Submit goes through the stamina check instead of starting directly; Edit and Send open
        // the Rec and face-cam dialogs used by the landscape layout.
        if(mode == ModeData.ControlMode.Submit)
        {
            StartCoroutine(setStaminaCheck());
        }
        if(mode == ModeData.ControlMode.Edit)
        {
            setRec();
        }
        if(mode == ModeData.ControlMode.Send)
        {
            setFaceCam();
        }
        if(mode == ModeData.ControlMode.Back)
        {
            // Back hands over to the controller's previous module and skips the other branches.
            controller.backModule();
            return;
        }
 
    }

    public  IEnumerator setStaminaCheck()
    {
        // Without an opponent ID or a MusicID there is nothing to start, so the check quits
        // quietly.
        if(userData.ID == null||!mResource.Mode.isGet("MusicID")) yield break;
 
        mResource.Instance.turoailWindow.Close();

        // Waits for the tutorial window's close to finish before any stamina window opens, so two
        // windows never overlap.
        while(mResource.Status.chk(Setting.Flag.Process.WindowExit))
        {
            yield return    null;
        }

        // A remaining stamina of -100 or lower after paying the cost opens the prism refill window
        // and stops. For example, stamina 10 with cost 120 gives -110, which lands here.
        if(mResource.User.stamina-mParams.getUseStamina(
            mResource.User.useStamina,
			(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
			mResource.Mode.get<string>("MusicID",string.Empty),
			mResource.Mode.get<int>("MusicBaught",0)>0,
			false,
			null,
			0,
			false,
			false,
			false
		) <= -100)
		{
            WindowController.Show(staminaResume,staminaResume.e<PayPrizmWindow>());
            yield break;
		}

        // A smaller shortfall asks for confirmation. For example, stamina 30 with cost 50 gives
        // -20, and the message shows Abs(-20) = 20 passed through mUtil.range with bounds 0 and
        // 100; Yes starts anyway, Cure opens the refill window and No does nothing.
        if(mResource.User.stamina-mParams.getUseStamina(
            mResource.User.useStamina,
			(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
			mResource.Mode.get<string>("MusicID",string.Empty),
			mResource.Mode.get<int>("MusicBaught",0)>0,
			false,
			null,
			0,
			false,
			false,
			false
		) < 0)
		{
            WindowController.Init("StaminaCheck",new ErrorWindow(gameObject,"setStaminaCheckConfimation",Localization.Get("Confimation"),string.Format(Localization.Get("StaminaMinusConfimation"),mUtil.range(
                Mathf.Abs(
                    mResource.User.stamina-mParams.getUseStamina(
                        mResource.User.useStamina,
                        (GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
                        mResource.Mode.get<string>("MusicID",string.Empty),
                        mResource.Mode.get<int>("MusicBaught",0)>0,
                        false,
                        null,
                        0,
                        false,
                        false,
                        false
                    )
                ),
                0,
                100
                )),new mButton("yes",Localization.Get("YES"),"SubmitIcon"),new mButton("cure",Localization.Get("CURE"),"CureIcon"),new mButton("no",Localization.Get("NO"),"CloseIcon")),WindowController.WindowOption.Show);
            yield break;
		}

        // Enough stamina (remaining at 0 or above) starts the game with no window.
        StartCoroutine( setGameStartProcess() );
    }

    public  void    setStaminaCheckConfimation(string mode)
    {
        // Callback of the shortfall confirmation; "no" falls through both branches and only closes
        // the window.
        if(mode == "cure")
        {
            WindowController.Show(staminaCure,staminaCure.e<PayPrizmWindow>());
        }
        else if(mode == "yes")
        {
            StartCoroutine( setGameStartProcess() );
        }
    }

	public	IEnumerator	setGameStartProcess()
	{
        // Shows the stamina left after the cost in the status bar right away; the stored value
        // stays as it is and is handed to the battle info below instead.
        controller.statusModule.setStamina(mResource.User.stamina-mParams.getUseStamina(
            mResource.User.useStamina,
			(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
			mResource.Mode.get<string>("MusicID",string.Empty),
			mResource.Mode.get<int>("MusicBaught",0)>0,
			false,
			null,
			0,
			false,
			false,
			false
		));

        mResource.Instance.Disable(false);
        mResource.Instance.turoailWindow.Close();

        // Sends the submit command to other devices only when this start began locally; a start
        // triggered by a received command is not echoed back.
        if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv)
        {
            sendCommand(ModeData.ControlMode.Submit);
        }
        if(mResource.MainKeyManager != null)    mResource.MainKeyManager.off();

        bgmFade.Play(Setting.Game.Start.FadeOutTime,bgmFade.clone.set(mResource.Audio.audioBGM));
        mResource.Audio.audioPlay(controller.sGameStart());
		// The title thumbnail panel is placed one screen width to the right of its set position,
		// so the move-in effect can slide it onto the screen.
		mResource.Mode.thumbTexture	= mLayout.setPanel
		(
			Setting.GameCommon.TitleThumbPanel.clone
			.add(new Vector3(mLayout.DefaultWidth,0,0))
			.set(mResource.Instance.root)
		);
        if(!mResource.Instance.scene.isLandscape)
        {
            // Uses the portrait or landscape thumbnail checked for in thumbCheck, falling back to
            // the matching alternative image when its key is absent.
            mLayout.setTexture
            (
                Setting.GameCommon.TitleThumb.clone
                .set(mResource.Mode.thumbTexture.transform)
                .set(mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",null)) ? mResource.Asset.images[mResource.Mode.get<string>("MusicID",null)] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music))
            );
        }
        else
        {
            mLayout.setTexture
            (
                Setting.GameCommon.TitleThumbLand.clone
                .set(mResource.Mode.thumbTexture.transform)
                .set(mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID",null)+"L") ? mResource.Asset.images[mResource.Mode.get<string>("MusicID",null)+"L"] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand))
            );
        }
        controller.effect.GameStartMoveIn.Play(mResource.Mode.thumbTexture.cachedGameObject,mResource.Mode.thumbTexture.cachedTransform,Setting.Game.Start.AnimationTime, controller.effect.GameStartMoveIn.clone ,EffectController.TimeResource.Time);
        // Blocks the rest of the start until the move-in animation has finished.
        while(controller.effect.GameStartMoveIn.next)
        {
            yield return    null;
        }

        mResource.Game.clearData();
        // Builds a new VS GameData in place of the cleared one: Rec and FaceCam come from the
        // current mode values, the battle info holds the stamina cost, current stamina, both
        // ratings, and the bonus gold and experience worked out from both players' experience,
        // party points, the opponent type and ranking, level and music.
        mResource.Game = new GameData(
					GameData.GameMode.VS,
					GameData.WrapperMode.None,
                    mResource.Instance.getPlayID(),
					GameData.GameState.INIT,

					(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
					mResource.Mode.now<int>("Rec",0)>0,
					mResource.Mode.now<int>("FaceCam",0)>0,

                    new GameData.MusicInfo(mResource.Mode.get<string>("MusicID",null)),
					new GameData.UserInfo(userData.ID,userData.type,userData.isDummy,string.Empty),
					new GameData.BattleInfo(
						GameData.GameResult.DRAW,
						mParams.getUseStamina(
                            mResource.User.useStamina,
							(GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
							mResource.Mode.get<string>("MusicID",string.Empty),
							mResource.Mode.get<int>("MusicBaught",0)>0,
							false,
							null,
							0,
							false,
							false,
							false
						),
						mResource.User.stamina,0,
						myRating,
						userData.rating,
						0,0,
                        (long)mParams.getBonusGold(
                            mResource.User.exp,
                            mResource.User.chara.partyPoint,
                            mResource.Mode.get<int>("VSUserPartyPoint",1),
                            mResource.Mode.get<long>("VSUserExp",1L),
                            (mParams.UserType)mResource.Mode.get<int>("VSUserType",0),
                            mResource.Mode.get<int>("VSUserRanking",0),
                            (GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
                            mResource.Mode.get<string>("MusicID",string.Empty),
							false,
							FixedSetting.BattleTower.StageType.Normal,
							false
                            ),
                        (long)mParams.getBonusExp(
                            mResource.User.exp,
                            mResource.User.chara.partyPoint,
                            mResource.Mode.get<int>("VSUserPartyPoint",1),
                            mResource.Mode.get<long>("VSUserExp",1L),
                            (mParams.UserType)mResource.Mode.get<int>("VSUserType",0),
                            mResource.Mode.get<int>("VSUserRanking",0),
                            (GameData.GameLevel)mResource.Mode.get<int>("VSLevel",0),
                            mResource.Mode.get<string>("MusicID",string.Empty),
							false,
							FixedSetting.BattleTower.StageType.Normal,
							false
                            ),
						0,
						GameData.RatingMode.Normal,
                        string.Empty
					),
					new GameData.NetworkInfo(false),
                    string.Empty,
					GameData.AutomaticMode.None,
					null,
					null
				);
        mResource.Game.me       = mResource.User.chara;
        mResource.Game.enemy    = userData;

        // Saves the user's meta data before handing over to the game scene.
        mResource.User.UpdateMeta(KiiWrapper.SaveLevel.Save);

        controller.toOtherController();

        // Collects image keys to pass to controller.finish: every equipment image and large image
        // of every owned character and each listed advertisement thumbnail, each added once, then
        // both music thumbnail keys and the play mode images.
        List<string>    denyList    = new List<string>();
        foreach(CharaData cdata in mResource.User.charaData)
        {
            foreach(EquipmentData data in cdata.equipment)
            {
                if(!denyList.Contains(data.image))              denyList.Add(data.image);
                if(!denyList.Contains(data.largeImage))         denyList.Add(data.largeImage);
            }
        }
        foreach(string tmp in Setting.Advertise.Get())
        {
            if(Setting.Advertise.Data.ContainsKey(tmp))
            {
                if(!denyList.Contains(Setting.Advertise.Data[tmp].ad.thumb))   denyList.Add(Setting.Advertise.Data[tmp].ad.thumb);
            }
        }
        
        denyList.Add(mResource.Game.music.ID);
        denyList.Add(mResource.Game.music.ID+"L");
        foreach(string tmp in Setting.Play.ModeImage)
        {
            denyList.Add(tmp);
        }

        yield return    StartCoroutine(controller.finish(denyList));

        // The page's controller object is destroyed only after finish completes, and then the
        // scene mode changes to Game.
        mResource.Component.destroy(controller.gameObject);
		mResource.Instance.scene.mode(ModeData.Mode.Game);
	}

    public  void    setStamina(string mode)
    {
        // Refill costs one prism; with fewer than one prism in total (charged plus free) the
        // purchase window opens instead.
        if(mode == "resume")
        {
            if(mResource.User.prizm_charge+mResource.User.prizm_free-1<0)
            {
                WindowController.Init("ItemWindow",new PrizmWindow(gameObject,"boughtPrizm",Localization.Get("PrizmList"),Localization.Get("PrizmEmpty"),new mButton("close",Localization.Get("CANCEL")),new mButton("bought",Localization.Get("BOUGHT"))),WindowController.WindowOption.Show);
            }
            else
            {
                // Blocks interruption and input while setPrizm runs on the load thread;
                // setPrizmUpdate lifts both on success.
                isCantInterrupt = true;
                mResource.Instance.Disable(true);
                mResource.Thread.load    = setPrizm();
            }
		}
    }

    public  void    boughtPrizm(string mode)
    {
		// Any answer other than "close" from the purchase window shows a notice whose callback,
		// setRetry, reopens the refill window.
		if(mode != "close")
		{
            WindowController.Init(
                "InfomationWindow",
                new InfomationWindow(
                    gameObject,
                    "setRetry",
                    Localization.Get("Infomation"),
                    Localization.Get("PrizmBought"),
                    new mButton("close",Localization.Get("Back"),"BackIcon")
                ),
                WindowController.WindowOption.Show
            );
		}
    }

    public  void    setRetry(string mode)
    {
        WindowController.Show(staminaResume,staminaResume.e<PayPrizmWindow>().set());
    }

    public  override    void setCommand(mCommandManager.Command command)
    {
        // Only submit commands received from other devices are acted on, and they go through the
        // same stamina check as a local submit.
        if(command.controlCommand != ModeData.ControlMode.Submit)
        {
            return;
        }
        StartCoroutine(setStaminaCheck());
    }

    public  override    void sendCommand(ModeData.ControlMode mode, object val = null, bool enableDup = false)
    {
        // After the base command is sent, a challenge carrying the music, VS level, user ID and
        // chosen character is also sent over the network controller.
        base.sendCommand(mode, val, enableDup);

        // ゲームバトルリクエスト
        mResource.NetworkController.SendChallenge(
            mResource.Mode.get<string>("MusicID",string.Empty),
            mResource.Mode.get<int>("VSLevel",0),
            mResource.User.ID,
            mResource.User.useChara
        );
    }

	protected	override	IEnumerator	setInit(bool overwrite)
	{
		try
		{
            // The player's record URI per music is cached in musicGameList; an empty string marks
            // a music already known to have no record, so it gives rating 0 with no server query.
            if(mResource.User.musicGameList.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty)))
            {
                KiiWrapperObject mire = null;
                if(!string.IsNullOrEmpty(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID",string.Empty)]))
                {
                    mire    = KiiWrapperObject.CreateByUri(new Uri(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID",string.Empty)]),KiiWrapper.SaveLevel.UnSaveAndKeep);
                }

                if(mire != null)
                {
                    myRating    = mire.GetInt("Rating");
                }
                else
                {
                    myRating    = 0;
                }
            }
            else
            {
                // First visit for this music: reads the player's own entry from the music's
                // user-list bucket, at most one result, and caches its URI or an empty string for
                // next time.
                KiiQuery query    = new KiiQuery(KiiClause.Equals("ID",mResource.User.ID));
                query.Limit = 1;
                KiiWrapperResult result = KiiWrapper.Bucket(mResource.Mode.get<string>("MusicID",string.Empty)+Setting.Bucket.App.UserList,KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query,string.Empty,ModeData.SortMode.None);
                if(result.Count > 0)
                {
                    myRating    = result[0].GetInt("Rating");
                }
                else
                {
                    myRating    = 0;
                }
                if(result.Count > 0)
                {
                    mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID",string.Empty),result[0].Uri.ToString());
                }
                else
                {
                    mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID",string.Empty),string.Empty);
                }
            }

            // The opponent comes from one of three sources, checked in this order: a dummy user
            // scaled to the player's character level, a stored object URI, or a query of the
            // music's user list by VSUserID.
            if(mResource.Mode.get<int>("VSUserIsDummy",0) > 0)
            {
                userData            = new CharaData(Setting.DummyUser.Data[mResource.Mode.get<string>("VSUserID",string.Empty)].get(mResource.User.chara.charaLevel));
                userData.isDummy    = true;
            }
            else if(!string.IsNullOrEmpty(mResource.Mode.get<string>("VSUserURI",string.Empty)))
            {
                userData            = CharaData.GetCharaData(KiiWrapperObject.CreateByUri(new Uri(mResource.Mode.get<string>("VSUserURI",string.Empty)),KiiWrapper.SaveLevel.UnSaveAndKeep));
            }
            else
            {
                KiiQuery query    = new KiiQuery(KiiClause.Equals("ID",mResource.Mode.get<string>("VSUserID",string.Empty)));
                query.Limit = 1;
                KiiWrapperResult result = KiiWrapper.Bucket(mResource.Mode.get<string>("MusicID",string.Empty)+Setting.Bucket.App.UserList,KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query,"EnemyData",ModeData.SortMode.None);
                userData    = CharaData.GetCharaData(result[0]);
            }
            // The opponent type always comes from the mode values; the ranking is copied only for
            // rankers.
            userData.type   = mResource.Mode.get<mParams.UserType>("VSUserType",mParams.UserType.None);
            if(userData.type == mParams.UserType.Ranker)
            {
                userData.ranking    = mResource.Mode.get<int>("VSUserRanking",0);
            }

			setInitEndProcess();
		}
		catch (Exception whale)
		{
			Debug.Log(whale.StackTrace);
			mResource.Thread.main = Error(Localization.Get(whale.Message));
            yield break;
		}
		
		if(!isError)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}

		yield break;
	}

    protected   IEnumerator setPrizm()
    {
        try
        {
            // オンラインだったらデータ更新して最新の情報に。
            mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
            // Inside one try: refresh the user, spend one red prism, fill stamina to the maximum
            // and stamp the payment time as Unix time, then update the user.
            int     charge  = mResource.User.redPrizm(1);
            mResource.User.stamina          = mResource.User.maxStamina;
            mResource.User.lastPaid         = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
            mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
        }
        catch (Exception u)
        {
            // On failure the user's local changes are rolled back with Reburt before the error is
            // shown.
            mResource.User.Reburt();
            mResource.Thread.main = Error(Localization.Get(u.Message));
            yield break;
        }

        // アプリ削除チェック
        if(!isExist())
        {
            yield break;
        }

        if(!isError)
        {
            mResource.Thread.main = setPrizmUpdate();
        }

        yield break;
    }

    protected   IEnumerator setPrizmUpdate()
    {
        isCantInterrupt = false;

        // Records a StaminaPaid event, re-enables input and plays the cure sound before refreshing
        // the prism and stamina shown in the status bar.
        mResource.Ad.set(new Dictionary<string,object>()
        {
            {"StaminaPaid",1},
        });

        mResource.Instance.Enable();

        mResource.Audio.audioPlay(controller.sCure());

        controller.statusModule.setPrizm(mResource.User.prizm_free+mResource.User.prizm_charge);
        controller.statusModule.setStamina(mResource.User.stamina);

        WindowController.Init("InfomationWindow",new InfomationWindow(gameObject,"close",Localization.Get("Infomation"),Localization.Get("StaminaCured"),new mButton("close",Localization.Get("CLOSE"))),WindowController.WindowOption.Show);

		yield return	null;
    }

    public      IEnumerator     ShowError(string key)
    {
        // Only the first error is shown; isError is set here and also stops setInit and setPrizm
        // from moving on.
        if(isError) yield break;

        Debug.Log(key);

        isError     = true;

        mResource.Loading.hidden(false,true);

        mResource.Status.unset(Setting.Flag.Process.LoadProcess);

        // The error window is attached to the controller's object and offers Retry or Home, both
        // handled by its "exit" callback.
        WindowController.Init("InputError",new ErrorWindow(controller.cachedGameObject,"exit",Localization.Get("ERROR"),key,new mButton("retry",Localization.Get("RETRY")),new mButton("home",Localization.Get("HomePage"))),WindowController.WindowOption.Show);
		yield return	null;
    }

    protected   IEnumerator     addData()
    {
        try
        {
        }
        catch (Exception whale)
        {
			Debug.Log(whale.StackTrace);
            mResource.Thread.main = Error(Localization.Get(whale.Message));

            yield break;
        }

        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
    }

    protected  override void setEnd()
    {
        // Destroys the refill window when the page ends.
        if(staminaResume != null)   staminaResume.Destroy();
    }
}
