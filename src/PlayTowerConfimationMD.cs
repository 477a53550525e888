/*
 * Drives the confirmation page shown before a battle-tower match. It checks that a music ID and
 * tower data are in the mode store, builds the frame, thumbnail, opponent panel and stamina
 * windows, and in setInit reads the player's rating and the opponent's data from Kii Cloud
 * buckets. A Submit, whether from local input through setControl or from a received command
 * through setCommand, runs setStaminaCheck. That check may open cure or confirmation windows or
 * hand off to setGameStartProcess. setGameStartProcess builds the tower VS GameData, gathers
 * textures to preload and switches the scene to Game, with shared state kept in mResource (Mode,
 * Tower, User, Game).
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class PlayTowerConfimationMD : PageModule
{
    /// <summary>
    /// Created only in setContents, which returns early without tower data, and setShow sends the
    /// player home in that case before it lights the thumb. Its callback name is setStart.
    /// </summary>
    protected ThumbButton thumb;
    protected PlayInfomationModule infomation = null;
    /// <summary>
    /// Opponent character, assigned in setInit only when tower data is set. setStaminaCheck stops
    /// while its ID is null, and setGameStartProcess stores it as mResource.Game.enemy.
    /// </summary>
    protected CharaData userData;
    /// <summary>
    /// The record and face-cam buttons exist only in portrait; landscape reaches the same dialogs
    /// through the Edit and Send control modes instead.
    /// </summary>
    private GenericButton recButton;
    private GenericButton camButton;
    protected GameObject staminaObj = null;
    /// <summary>
    /// Shown when the stamina after this stage's cost would be -100 or lower; setRetry reopens it
    /// after a purchase notice.
    /// </summary>
    public WindowController staminaResume = null;
    /// <summary>
    /// Same window type and callback as staminaResume with a different title and message; opened by
    /// the "cure" answer of the stamina confirmation dialog.
    /// </summary>
    public WindowController staminaCure = null;
    public WindowController unitselectWindow = null;
    protected EffectController<Flash> thumbFlash;
    /// <summary>
    /// Prewarmed in setFrame and played when the game starts, fading the BGM out.
    /// </summary>
    protected EffectController<Fade> bgmFade;
    /// <summary>
    /// Player's rating on this music, read in setInit; 0 when no record exists. Passed into the
    /// BattleInfo of the new game.
    /// </summary>
    protected int myRating = 0;
    /// <summary>
    /// Parented to controller.buttonLayer rather than this page's contents, so setExit destroys it
    /// explicitly.
    /// </summary>
    protected GenericButton sortButton;

    public PlayTowerConfimationMD() : base() {}

    protected override void initData()
    {
        base.initData("PlayTowerConfimation", "ITower", Localization.Get("PlayConfimationTowerPage"), Localization.Get("TowerMode"), false, ModeData.Mode.Play, false, false, true, true, false, new mDefine[0], new mDefine[0]);
    }

    protected override bool chkInit()
    {
        // MusicID and TowerData must both be non-empty; otherwise an error window is queued on the
        // frame task and false is returned, so base.chkInit never runs.
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty)))
        {
            mResource.Thread.frameTask = ShowError("InvalidData");
            return false;
        }

        if (string.IsNullOrEmpty(mResource.Mode.get<string>("TowerData", string.Empty)))
        {
            mResource.Thread.frameTask = ShowError("InvalidData");
            return false;
        }

        return base.chkInit();
    }

    protected override void setFrame()
    {
        base.setFrame();

        // In portrait the face-cam button sits at the submit position plus SubmitButtonOffset so
        // it does not overlap the record button; both receive the negated recording-support check
        // as their flag.
        if (!mResource.Instance.scene.isLandscape)
        {
            controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayConfimation.LeftMenu, Setting.PlayConfimation.RightMenu);
            recButton = GenericButton.Initialize(0, gameObject, "setRec", "RecIcon", Localization.Get("Rec"), null, GenericButton.Mode.BigMenu, Setting.PlayConfimation.RecButtonColor, !mUtil.isSupportEveryPlay(), transform, Setting.GenericButton.SubmitButtonPosition);
            camButton = GenericButton.Initialize(0, gameObject, "setFaceCam", "MicIcon", Localization.Get("InCam"), null, GenericButton.Mode.BigMenu, Setting.PlayConfimation.MicButtonColor, !mUtil.isSupportEveryPlay(), transform, Setting.GenericButton.SubmitButtonPosition+Setting.GenericButton.SubmitButtonOffset);
        }
        else
        {
            controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayConfimation.LeftMenu, Setting.PlayConfimation.RightMenuLandscape);
        }


        // Fades from the current BGM volume (converted from the volume setting and the mute flag)
        // down to 0 with no easing.
        bgmFade = EffectController<Fade>.Prewarm(gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));

        // Loads tower data from storage when none is in memory. The later steps check isSet again
        // because the load may still leave it unset.
        if (!mResource.Tower.isSet())
        {
            mResource.Tower = TowerData.loadData();
        }

        // The treasure count is shown only when an item list exists; setExit clears it again.
        if (mResource.Tower.isSet() && mResource.Tower.item != null)
        {
            controller.infomationModule.setTreasure(mResource.Tower.item.Count);
        }

        if(mResource.Tower.isSet())
        {
            // Subtitle is the title of the current stage, looked up in the settings entry for this
            // tower ID.
            controller.infomationModule.sub(Setting.BattleTower.Data[mResource.Tower.ID].getTitle(mResource.Tower.nowStageNum));
        }

        if (mResource.Instance.scene.isLandscape)
        {
            // Registers a fallback image under "TowerBG" for the current orientation only when no
            // entry exists yet; setContents switches the background to this key.
            if (!mResource.Asset.images.ContainsKey("TowerBG"))
            {
                mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand));
            }
        }
        else
        {
            if (!mResource.Asset.images.ContainsKey("TowerBG"))
            {
                mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.Tower));
            }
        }

        if(mResource.Instance.scene.isLandscape)
        {
            // Landscape also loads the landscape thumbnail under the key MusicID + "L". thumbCheck
            // waits for that key and setGameStartProcess draws from it.
            LoadImage image = gameObject.AddComponent<LoadImage>();
            image.init(mResource.Mode.get<string>("MusicID", string.Empty) + "L", LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumbLand, Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumbLand, Setting.ThumbButton.ImageLand.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand));
        }
    }

    protected override IEnumerator thumbCheck()
    {
        // Polls once per frame until the needed thumbnails are in the image table or
        // ThumbCheckWaitTime has passed. Portrait needs the MusicID key; landscape needs both
        // MusicID and MusicID + "L". For example, with a wait time of 5 started at time 10, the
        // loop ends once time passes 15 even if images are still missing.
        if(!mResource.Tower.isSet()) yield break;

        mResource.Loading.progress(Setting.Flag.State.ImageLoad);
        float time = mResource.Time.time;

        while (true)
        {
            // Yields before the first check so loading has at least one frame to register images.
            yield return null;
            int i = 0;
            bool flag = true;

            if (!mResource.Instance.scene.isLandscape)
            {
                if (!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty)))
                {
                    flag = false;
                }
                else
                {
                    mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / 1f);
                }
            }
            else
            {
                if (!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty)))
                {
                    flag = false;
                }
                else
                {
                    mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / 2f);
                }

                if (!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty) + "L"))
                {
                    flag = false;
                }
                else
                {
                    mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / 2f);
                }
            }

            i++;

            // Timeout and success each end the loop; in both cases the ImageLoad progress state is
            // then unset.
            if (time + Setting.Common.ThumbCheckWaitTime < mResource.Time.time)
            {
                break;
            }

            if (flag)
            {
                break;
            }
        }

        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
    }

    protected override void setContents()
    {
        // The background switches before the tower check, so the tower backdrop shows even when
        // setShow is about to return home.
        mResource.Instance.Background.change("TowerBG");

        if(!mResource.Tower.isSet()) return;

        base.setContents();

        // In landscape the sort position is shifted by LandscapeOffset.
        sortButton = GenericButton.Initialize(0, gameObject, "setSpeed", null, Localization.Get("SettingPlaySpeed"), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.RightSortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));

        thumb = ThumbButton.Initialize(0, gameObject, "setStart",ThumbButton.Mode.Play, mResource.Mode.get<string>("MusicID", string.Empty), Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, null, Setting.ColorSet.Yellow.c, false, contents.transform, new Vector3(225f, 680f, 0f));
        // The panel pairs the tower's own character with the opponent loaded in setInit, at the VS
        // level from the mode store.
        infomation = PlayInfomationModule.Initialize(PlayInfomationModule.Mode.TowerVS, mResource.Tower.chara, userData, (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), contents.transform, new Vector3(610f, 680f, 0f));

        // Both stamina windows share the id "StaminaResume" and the callback setStamina, which
        // reacts only to the "resume" answer.
        staminaResume = WindowController.Init("StaminaResume", new PayPrizmWindow(gameObject, "setStamina", Localization.Get("ERROR"), Localization.Get("StaminaNotEnough"), new mButton("resume", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")));
        staminaCure = WindowController.Init("StaminaResume", new PayPrizmWindow(gameObject, "setStamina", Localization.Get("Infomation"), Localization.Get("StaminaResume"), new mButton("resume", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")));

        // Landscape without recording support disables Send and Edit, which setControl maps to the
        // face-cam and record dialogs.
        if (mResource.Instance.scene.isLandscape && !mUtil.isSupportEveryPlay())
        {
            controlModule.setState(ModeData.ControlMode.Send, false);
            controlModule.setState(ModeData.ControlMode.Edit, false);
        }

        // Enables the left-arrow key; setShow enables it again and setGameStartProcess turns all
        // keys off.
        if(mResource.MainKeyManager != null) {
            mResource.MainKeyManager.on(KeyCode.LeftArrow);
        }

        // Before the Ver100 tutorial stage, recording and face cam are unavailable in either
        // orientation.
        if (mResource.User.tutorialMode < TutorialController.Mode.Ver100)
        {
            if (!mResource.Instance.scene.isLandscape)
            {
                recButton.setDisable(true);
                camButton.setDisable(true);
            }
            else
            {
                controlModule.setState(ModeData.ControlMode.Send, false);
                controlModule.setState(ModeData.ControlMode.Edit, false);
            }
        }
    }

    protected override void setShow()
    {
        // Without tower data the page is never shown and control returns home.
        if(!mResource.Tower.isSet())
        {
            controller.backHome();
            return;
        }
        else
        {
            base.setShow();

            if (mResource.MainKeyManager != null)
            {
                mResource.MainKeyManager.on(KeyCode.LeftArrow);
            }

            // Lights the thumbnail button used to start the stage.
            thumb.setLight();
            controller.infomationModule.set("ConfimationVS");

            // The tutorial hint plays only while the user is in the Play tutorial mode.
            if (mResource.User.tutorialMode == TutorialController.Mode.Play)
            {
                mResource.Instance.turoailWindow.Play("PlayConfimationInPlay");
            }
        }
    }

    public override void setExit()
    {
        // Turns off the Submit light, removes the sort button and clears the treasure count set in
        // setFrame.
        base.setExit();

        if (controlModule != null)
        {
            controlModule.disableLight(ModeData.ControlMode.Submit);
        }

        if(sortButton != null && sortButton.gameObject != null) {
            Destroy(sortButton.gameObject);
        }

        controller.infomationModule.unsetTreasure();
    }

    protected override void setEnd()
    {
        base.setEnd();

        // Restores the tower background for the current mode, then destroys the resume window.
        mResource.Instance.Background.reload(mResource.Mode.mode, BackgroundModule.Mode.Tower);

        if(staminaResume != null) {
            staminaResume.Destroy();
        }
    }

    // Common
    public void setSpeed()
    {
        // Opens a slider window bound to the "SettingPlayersSpeed2" setting, starting from its
        // current value; the trailing 3 is passed to the slider structure unchanged.
        InputSlider.SliderStructure structure = new InputSlider.SliderStructure("SettingPlayersSpeed2", "SettingPlaySpeed", "SettingPlaySpeedExplain", 3);
        WindowController.Init("SettingPlaySpeed", new SlideWindow(gameObject, "close", SlideWindow.Type.One, structure, structure.title, structure.infomation, mResource.Mode.getSetting("SettingPlayersSpeed2"), new mButton("ok", Localization.Get("OK"), "SubmitIcon")), WindowController.WindowOption.Show);
    }

    public void setStart()
    {
        // Routes the thumb tap through setControl so the animation and enable-flag guards apply
        // before the stamina check.
        setControl(ModeData.ControlMode.Submit);
    }

    public void setStart_long()
    {
        // Shows music information for the selected music with only a close button.
        WindowController.Init("RecDialog", new MusicInfomationWindow(gameObject, "close", mResource.Mode.get<string>("MusicID", string.Empty), null, new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
    }

    public void setRec()
    {
        // Confirmation dialog whose answer goes to setRecConfimation.
        WindowController.Init("RecDialog", new InfomationWindow(gameObject, "setRecConfimation", Localization.Get("Confimation"), Localization.Get("GameRecExplain"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
    }

    public void setRecConfimation(string mode)
    {
        // "yes" sets the Rec flag and submits through the stamina check. Any other answer deletes
        // Rec so an earlier choice does not carry into the game, which reads it with Mode.now.
        if (mode == "yes")
        {
            mResource.Mode.set("Rec", 1);
            setControl(ModeData.ControlMode.Submit);
        }
        else
        {
            mResource.Mode.delNow("Rec");
        }
    }

    public void setFaceCam()
    {
        WindowController.Init("RecDialog", new InfomationWindow(gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("GameCamExplain"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
    }

    public void setFaceCamConfimation(string mode)
    {
        // Face cam implies recording, so "yes" sets both flags and declining clears both.
        if (mode == "yes")
        {
            mResource.Mode.set("Rec", 1);
            mResource.Mode.set("FaceCam", 1);
            setControl(ModeData.ControlMode.Submit);
        }
        else
        {
            mResource.Mode.delNow("Rec");
            mResource.Mode.delNow("FaceCam");
        }
    }

    public void setFaceCamRequest(string mode)
    {
        // Disables the instance before the coroutine re-enables it and shows the completion
        // dialog; that dialog's "yes" reaches setFaceCamConfimation, which sets both flags and
        // submits.
        mResource.Instance.Disable(true);
        StartCoroutine(setFaceCamRequestProcess());
    }

    public IEnumerator setFaceCamRequestProcess()
    {
        mResource.Instance.Enable(false);
        WindowController.Init("RecDialog", new ErrorWindow(gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("FaceCamComplete"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon")), WindowController.WindowOption.Show);
        yield return null;
    }

    public void setFaceCamSetting(string mode)
    {
        // "yes" shows the same completion dialog as setFaceCamRequestProcess; any other answer
        // clears both recording flags.
        if (mode == "yes")
        {
            WindowController.Init("RecDialog", new ErrorWindow(gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("FaceCamComplete"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon")), WindowController.WindowOption.Show);
        }
        else
        {
            mResource.Mode.delNow("Rec");
            mResource.Mode.delNow("FaceCam");
        }
    }

    // Original
    public override void setControl(ModeData.ControlMode mode)
    {
        // Ignored during animation, when the Enable control flag is not set, or for None. Each
        // mode matches at most one branch: Submit starts the stamina check, Edit opens recording,
        // Send opens face cam and Back returns to the previous module.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable) || mode == ModeData.ControlMode.None)
        {
            return;
        }

        if (mode == ModeData.ControlMode.Submit)
        {
            StartCoroutine(setStaminaCheck());
        }

        if (mode == ModeData.ControlMode.Edit)
        {
            setRec();
        }

        if (mode == ModeData.ControlMode.Send)
        {
            setFaceCam();
        }

        if (mode == ModeData.ControlMode.Back)
        {
            controller.backModule();
        }
    }

    public IEnumerator setStaminaCheck()
    {
        // Stops when the opponent is not loaded or no MusicID is stored.
        if (userData.ID == null) yield break;

        if (!mResource.Mode.isGet("MusicID")) yield break;

        // Closes the tutorial window and waits until its window-exit process ends, so the next
        // dialog does not open over a closing one.
        mResource.Instance.turoailWindow.Close();

        while (mResource.Status.chk(Setting.Flag.Process.WindowExit))
        {
            yield return null;
        }

        // The cost is 0 when continuing a tower run, otherwise getUseStamina for this level, music
        // and stage. With stamina 20 and a cost of 130 the result is -110, at most -100, so
        // staminaResume opens. With a cost of 50 the result is -30, so the next check asks for
        // confirmation. With a result of 0 or more the game starts directly.
        if (mResource.User.stamina - (mResource.Tower.isContinue ? 0 : mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, true, mResource.Tower.ID, mResource.Tower.nowStageNum)) <= -100)
        {
            WindowController.Show(staminaResume, staminaResume.e<PayPrizmWindow>());
            yield break;
        }

        if (mResource.User.stamina - (mResource.Tower.isContinue ? 0 : mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, true, mResource.Tower.ID, mResource.Tower.nowStageNum)) < 0)
        {
            // The shortfall shown is the absolute value clamped to 0..100, so -30 displays as 30.
            // The yes, cure and no answers go to setStaminaCheckConfimation.
            WindowController.Init("StaminaCheck", new ErrorWindow(gameObject, "setStaminaCheckConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("StaminaMinusConfimation"), mUtil.range(Mathf.Abs(mResource.User.stamina - (mResource.Tower.isContinue ? 0 : mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, true, mResource.Tower.ID, mResource.Tower.nowStageNum))), 0, 100)), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("cure", Localization.Get("CURE"), "CureIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
            yield break;
        }

        StartCoroutine(setGameStartProcess());
    }

    public void setStaminaCheckConfimation(string mode)
    {
        // "cure" opens the cure window and "yes" starts despite the shortfall; "no" does nothing.
        if (mode == "cure")
        {
            WindowController.Show(staminaCure, staminaCure.e<PayPrizmWindow>());
        }
        else if (mode == "yes")
        {
            StartCoroutine(setGameStartProcess());
        }
    }

    public IEnumerator setGameStartProcess()
    {
        // Shows the stamina after the same cost used in setStaminaCheck, which can be negative
        // when the player confirmed a shortfall.
        controller.statusModule.setStamina(mResource.User.stamina - (mResource.Tower.isContinue ? 0 : mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, true, mResource.Tower.ID, mResource.Tower.nowStageNum)));

        mResource.Instance.Disable(false);

        mResource.Instance.turoailWindow.Close();

        // Sends the Submit to other peers only when a command manager exists and this start did
        // not come from a received command, so a received start is not sent back out.
        if (mResource.CommandManager != null
            && !mResource.Instance.scene.isCommandRecv)
        {
            sendCommand(ModeData.ControlMode.Submit);
        }

        if (mResource.MainKeyManager != null)
        {
            mResource.MainKeyManager.off();
        }

        // Fades the current BGM source over FadeOutTime while the game-start sound plays.
        bgmFade.Play(Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));
        mResource.Audio.audioPlay(controller.sGameStart());

        // The title panel is placed one DefaultWidth to the right of the root so the move-in
        // animation can slide it into view. If thumbCheck timed out, the alternative image is used
        // instead.
        mResource.Mode.thumbTexture = mLayout.setPanel(Setting.GameCommon.TitleThumbPanel.clone.add(new Vector3(mLayout.DefaultWidth, 0f, 0f)).set(mResource.Instance.root));

        if (!mResource.Instance.scene.isLandscape)
        {
            mLayout.setTexture(Setting.GameCommon.TitleThumb.clone.set(mResource.Mode.thumbTexture.transform).set(mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", null)) ? mResource.Asset.images[mResource.Mode.get<string>("MusicID", null)] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)));
        }
        else
        {
            mLayout.setTexture(Setting.GameCommon.TitleThumbLand.clone.set(mResource.Mode.thumbTexture.transform).set(mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", null) + "L") ? mResource.Asset.images[mResource.Mode.get<string>("MusicID", null) + "L"] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand)));
        }

        // The loop waits until the move-in effect reports no next step.
        controller.effect.GameStartMoveIn.Play(mResource.Mode.thumbTexture.cachedGameObject, mResource.Mode.thumbTexture.cachedTransform, Setting.Game.Start.AnimationTime, controller.effect.GameStartMoveIn.clone, EffectController.TimeResource.Time);
        while (controller.effect.GameStartMoveIn.next)
        {
            yield return null;
        }

        // Clears the previous game and builds a BattleTower VS game. Rec and FaceCam come from
        // Mode.now. The stamina cost is 0 when continuing. Bonus gold and exp use the opponent's
        // party point and exp (default 1) and the current stage type, or Normal without tower
        // data.
        mResource.Game.clearData();
        mResource.Game = new GameData(GameData.GameMode.VS, GameData.WrapperMode.BattleTower, mResource.Instance.getPlayID(), GameData.GameState.INIT, (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.now<int>("Rec", 0) > 0, mResource.Mode.now<int>("FaceCam", 0) > 0, new GameData.MusicInfo(mResource.Mode.get<string>("MusicID", null)), new GameData.UserInfo(userData.ID, userData.type, userData.isDummy, string.Empty), new GameData.BattleInfo(GameData.GameResult.None, mResource.Tower.isContinue ? 0 : mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, true, mResource.Tower.ID, mResource.Tower.nowStageNum), mResource.User.stamina, 0, myRating, userData.rating, 0, 0, mParams.getBonusGold(mResource.User.exp, mResource.User.chara.partyPoint, mResource.Mode.get<int>("VSUserPartyPoint", 1), mResource.Mode.get<long>("VSUserExp", 1), (mParams.UserType)mResource.Mode.get<int>("VSUserType", (int)mParams.UserType.None), mResource.Mode.get<int>("VSUserRanking", 0), (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), true, mResource.Tower.isSet() ? Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].type : FixedSetting.BattleTower.StageType.Normal, false), mParams.getBonusExp(mResource.User.exp, mResource.User.chara.partyPoint, mResource.Mode.get<int>("VSUserPartyPoint", 1), mResource.Mode.get<long>("VSUserExp", 1), (mParams.UserType)mResource.Mode.get<int>("VSUserType", (int)mParams.UserType.None), mResource.Mode.get<int>("VSUserRanking", 0), (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), true, mResource.Tower.isSet() ? Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].type : FixedSetting.BattleTower.StageType.Normal, false)), new GameData.NetworkInfo(false), string.Empty, GameData.AutomaticMode.None);
        // The player's side is the tower's character, not the user's currently selected one.
        mResource.Game.me = mResource.Tower.chara;
        mResource.Game.enemy = userData;

        mResource.User.UpdateMeta();

        controller.toOtherController();

        // Collects textures to preload: every owned character's equipment images, advert
        // thumbnails, both music thumbnails, then mode and level images. Only the first two
        // sources are checked for duplicates.
        List<string> loadTexture = new List<string>();
        foreach (CharaData info in mResource.User.charaData)
        {
            foreach (EquipmentData info2 in info.equipment)
            {
                if (!loadTexture.Contains(info2.image))
                {
                    loadTexture.Add(info2.image);
                }

                if (!loadTexture.Contains(info2.largeImage))
                {
                    loadTexture.Add(info2.largeImage);
                }
            }
        }

        foreach (string name in Setting.Advertise.Get())
        {
            if (Setting.Advertise.Data.ContainsKey(name) && !loadTexture.Contains(Setting.Advertise.Data[name].ad.thumb))
            {
                loadTexture.Add(Setting.Advertise.Data[name].ad.thumb);
            }
        }

        loadTexture.Add(mResource.Game.music.ID);
        loadTexture.Add(mResource.Game.music.ID + "L");

        string[] modeImageList = Setting.Play.ModeImage;
        for (int i = 0; i < modeImageList.Length; i++)
        {
            string str2 = modeImageList[i];
            loadTexture.Add(str2);
        }
        string[] levelImageList = Setting.Play.LevelImage;
        for (int j = 0; j < levelImageList.Length; j = j + 1)
        {
            string str3 = levelImageList[j];
            loadTexture.Add(str3);
        }

        // Waits for the controller to finish loading these textures before destroying it and
        // switching the scene to Game.
        yield return StartCoroutine(controller.finish(loadTexture));

        mResource.Component.destroy(controller.gameObject);
        mResource.Instance.scene.mode(ModeData.Mode.Game);
    }

    public void setStamina(string mode)
    {
        if (mode == "resume")
        {
            // A refill needs one prizm from paid plus free; with 0 charge and 1 free the total
            // minus 1 is 0, so it proceeds. With none left the prizm list window opens instead.
            if (mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0)
            {
                WindowController.Init("ItemWindow", new PrizmWindow(gameObject, "boughtPrizm", Localization.Get("PrizmList"), Localization.Get("PrizmEmpty"), new mButton("close", Localization.Get("CANCEL")), new mButton("bought", Localization.Get("BOUGHT"))), WindowController.WindowOption.Show);
            }
            else
            {
                isCantInterrupt = false;
                mResource.Instance.Disable(true);
                // The refill runs as a load-thread task with the instance disabled; setPrizmUpdate
                // re-enables it.
                mResource.Thread.load = setPrizm();
            }
        }
    }

    public void boughtPrizm(string mode)
    {
        // Any answer but "close" shows a notice whose callback setRetry reopens the resume window.
        if (mode != "close")
        {
            WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setRetry", Localization.Get("Infomation"), Localization.Get("PrizmBought"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
        }
    }

    public void setRetry(string mode)
    {
        // Calls set() on the window before showing it again.
        WindowController.Show(staminaResume, staminaResume.e<PayPrizmWindow>().set());
    }

    // Extend
    public override void setCommand(mCommandManager.Command command)
    {
        // A received Submit runs the same stamina check as a local one; other commands are
        // ignored.
        if (command.controlCommand != ModeData.ControlMode.Submit)
        {
            return;
        }

        StartCoroutine(setStaminaCheck());
    }

    public override void sendCommand(ModeData.ControlMode mode, object val = null, bool enableDup = false)
    {
        base.sendCommand(mode, val, enableDup);
        // After the base send, also sends a challenge with the music, VS level, user ID and
        // selected character.
        mResource.NetworkController.SendChallenge(mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("VSLevel", 0), mResource.User.ID, mResource.User.useChara);
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            // Any exception logs the stack, shows an error and ends; otherwise setInitEndProcess
            // runs and, unless an error was flagged, setInitEnd is queued on the main thread.
            if (mResource.Tower.isSet())
            {
                // musicGameList caches the record URI per music; an empty string marks a previous
                // lookup that found nothing, so the rating is 0 without another query.
                if (mResource.User.musicGameList.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty)))
                {
                    KiiWrapperObject wrapper3 = null;
                    if (!string.IsNullOrEmpty(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID", string.Empty)]))
                    {
                        wrapper3 = KiiWrapperObject.CreateByUri(new System.Uri(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID", string.Empty)]), KiiWrapper.SaveLevel.UnSaveAndKeep);
                    }

                    if (wrapper3 != null)
                    {
                        myRating = wrapper3.GetInt("Rating");
                    }
                    else
                    {
                        myRating = 0;
                    }
                }
                else
                {
                    // Queries the MusicID + UserList bucket for this user's record with a limit of
                    // 1, reads Rating and caches its URI, or an empty string when no record
                    // exists.
                    query = new KiiQuery(KiiClause.Equals("ID", mResource.User.ID));
                    query.Limit = 1;
                    result = KiiWrapper.Bucket(mResource.Mode.get<string>("MusicID", string.Empty) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query);
                    if (result.Count > 0)
                    {
                        myRating = result[0].GetInt("Rating");
                    }
                    else
                    {
                        myRating = 0;
                    }

                    if (result.Count > 0)
                    {
                        mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID", string.Empty), result[0].Uri.ToString());
                    }
                    else
                    {
                        mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID", string.Empty), string.Empty);
                    }
                }

                // A dummy opponent comes from settings at the tower character's level. Otherwise
                // the opponent loads from the stored URI, or else from a query by VSUserID that
                // takes the first result.
                if (mResource.Mode.get<int>("VSUserIsDummy", 0) > 0)
                {
                    userData = new CharaData(Setting.DummyUser.Data[mResource.Mode.get<string>("VSUserID", string.Empty)].get(mResource.Tower.chara.charaLevel));
                    userData.isDummy = true;
                }
                else if (!string.IsNullOrEmpty(mResource.Mode.get<string>("VSUserURI", string.Empty)))
                {
                    userData = CharaData.GetCharaData(KiiWrapperObject.CreateByUri(new System.Uri(mResource.Mode.get<string>("VSUserURI", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep));
                }
                else
                {
                    query = new KiiQuery(KiiClause.Equals("ID", mResource.Mode.get<string>("VSUserID", string.Empty)));
                    query.Limit = 1;
                    KiiWrapperResult result2 = KiiWrapper.Bucket(mResource.Mode.get<string>("MusicID", string.Empty) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "EnemyData");
                    userData = CharaData.GetCharaData(result2[0]);
                }

                // Type comes from the mode store; ranking is set only for Ranker opponents.
                userData.type = mResource.Mode.get<mParams.UserType>("VSUserType", mParams.UserType.None);

                if (userData.type == mParams.UserType.Ranker)
                {
                    userData.ranking = mResource.Mode.get<int>("VSUserRanking", 0);
                }
            }

            setInitEndProcess();

        }
        catch (System.Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if (!isError)
        {
            mResource.Thread.main = setInitEnd(overwrite);
        }
    }

    protected IEnumerator setPrizm()
    {
        try
        {
            // Refreshes the user, spends one prizm through redPrizm, fills stamina to the maximum,
            // stamps lastPaid with the current UTC Unix time and saves. On failure User.Reburt is
            // called before the error is shown.
            mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
            int charge = mResource.User.redPrizm(1);
            mResource.User.stamina = mResource.User.maxStamina;
            mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
            mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
        }
        catch (System.Exception e)
        {
            mResource.User.Reburt();
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        // Stops when the page no longer exists after the save.
        if (!isExist()) yield break;

        if (!isError)
        {
            mResource.Thread.main = setPrizmUpdate();
        }
    }

    protected IEnumerator setPrizmUpdate()
    {
        isCantInterrupt = false;
        // Records a StaminaPaid event, re-enables input, plays the cure sound and refreshes the
        // prizm total and stamina in the status bar.
        mResource.Ad.set(new Dictionary<string, object>() { { "StaminaPaid", 1 } });
        mResource.Instance.Enable(false);
        mResource.Audio.audioPlay(controller.sCure());
        controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);
        controller.statusModule.setStamina(mResource.User.stamina);
        WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "close", Localization.Get("Infomation"), Localization.Get("StaminaCured"), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
        yield return null;
    }

    public IEnumerator ShowError(string key)
    {
        // Only the first error opens a window. Setting isError also stops later steps that check
        // it, such as setInitEnd and setPrizmUpdate.
        if (isError) yield break;

        Debug.Log(key);

        isError = true;
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        // The window reports to "exit" with retry and home buttons, after the loading screen is
        // hidden and the LoadProcess flag is cleared.
        WindowController.Init("InputError", new ErrorWindow(controller.cachedGameObject, "exit", Localization.Get("ERROR"), key, new mButton("retry", Localization.Get("RETRY")), new mButton("home", Localization.Get("HomePage"))), WindowController.WindowOption.Show);
        yield return null;
    }

    protected IEnumerator addData()
    {
        try
        {
        }
        catch (System.Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        // Clears the LoadProcess flag once the try block finishes without an exception.
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
    }
}
