/*
 * Shows the confirmation page before a Col session VS match and then starts it. setInit reads the
 * player's rating for the chosen music and loads the opponent character, using a cached URI or a
 * Kii query, and decides whether the match costs stamina. The page hooks then build the thumbnail,
 * the info panel, the bet and speed buttons and the stamina windows. A submit can come from the
 * thumbnail, the control module, the recording dialogs or a received network command. It runs
 * setStaminaCheck and then setGameStartProcess, which builds the GameData and switches the scene
 * to Game mode. Each step recomputes the stamina cost from the same mode values, and Update turns
 * the leave-page check on or off as the network room is joined or lost.
 */
using UnityEngine;
using System.Collections;
using KiiCorp.Cloud.Storage;
using static GameData;
using System;
using System.Collections.Generic;
using static FixedSetting;
public class PlayColSessionConfimationMD : PageModule
{
    /// <summary>
    /// Music thumbnail button created in setContents; its callback name is setStart and setShow
    /// lights it.
    /// </summary>
    protected ThumbButton thumb = null;

    /// <summary>
    /// Info panel created in setContents; setBetCatch pushes the chosen bet and twice that bet into
    /// it.
    /// </summary>
    protected PlayInfomationModule infomation = null;

    /// <summary>
    /// Opponent character built in setInit. Its ID, type, isDummy and rating go into the GameData,
    /// and setStaminaCheck stops early when its ID is null.
    /// </summary>
    protected CharaData userData = null;

    /// <summary>
    /// Created only in portrait. In landscape it stays null, and the control module's Edit state
    /// takes its role.
    /// </summary>
    private GenericButton recButton = null;

    /// <summary>
    /// Portrait-only like recButton; in landscape the control module's Send state opens the
    /// face-cam dialog instead.
    /// </summary>
    private GenericButton camButton = null;

    protected GameObject staminaObj = null;

    /// <summary>
    /// Shown when stamina after the match cost would be -100 or lower, and shown again by setRetry.
    /// Its buttons report to setStamina, and setEnd destroys it.
    /// </summary>
    public WindowController staminaResume = null;

    /// <summary>
    /// Shown when the player picks "cure" in the negative-stamina confirmation; it reports to
    /// setStamina just as staminaResume does.
    /// </summary>
    public WindowController staminaCure = null;

    public WindowController unitselectWindow = null;

    protected EffectController<Flash> thumbFlash = null;

    /// <summary>
    /// Prewarmed in setFrame to fade the BGM from its current volume down to 0; played once the
    /// game starts.
    /// </summary>
    protected EffectController<Fade> bgmFade = null;

    /// <summary>
    /// Player's rating on this music, read in setInit from the cached record or a query; 0 when no
    /// record exists. It is written into BattleInfo.
    /// </summary>
    protected int myRating = 0;

    /// <summary>
    /// Parented under the controller's button layer rather than this page, so setExit destroys it
    /// explicitly.
    /// </summary>
    protected GenericButton sortButton = null;

    /// <summary>
    /// Last parsed bet from setBetCatch; it is passed unchanged into BattleInfo at game start.
    /// </summary>
    public int betGold = 0;

    /// <summary>
    /// Once set by a positive bet, the bet notice window is not shown again while this page lives.
    /// </summary>
    public bool isBetConfimation = false;

    /// <summary>
    /// Room state seen on the previous Update, so the move check is toggled only when the state
    /// changes.
    /// </summary>
    protected bool isConnected = false;

    /// <summary>
    /// True only when the match is neither an invitation nor a media match; when false, every
    /// stamina cost expression on this page evaluates to 0.
    /// </summary>
    protected bool isStaminaUse = false;

    protected override void initData()
    {
        // Registers the page name, layout key, localized titles and the Play mode with the base
        // page; PageModule gives the boolean flags and the empty define arrays their meaning.
        base.initData("PlayColSessionConfimation", "ICol", Localization.Get("PlayConfimationVSPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play, false, false, true, true, false, new mDefine[0], new mDefine[0]);
    }

    /// <summary>
    /// Nearly every later step indexes Setting.Music.Data or the asset images by MusicID. Without
    /// it, ShowError is queued on the frame task and initialisation stops by returning false.
    /// </summary>
    protected override bool chkInit()
    {
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty)))
        {
            mResource.Thread.frameTask = this.ShowError("InvalidData");
            return false;
        }
        return base.chkInit();
    }

    /// <summary>
    /// Portrait gets separate record and face-cam buttons beside a portrait control module.
    /// Landscape uses another right menu and loads the wide thumbnail.
    /// </summary>
    protected override void setFrame()
    {
        base.setFrame();
        this.controller.infomationModule.sub(this.pageName);
        if (!mResource.Instance.scene.isLandscape)
        {
            this.controlModule = ControlModule.Initialize(base.gameObject, base.transform, this.controller, Setting.PlayConfimation.LeftMenu, Setting.PlayConfimation.RightMenu);
            // The button starts disabled when isSupportEveryPlay is false or the scene is in demo
            // mode.
            this.recButton = GenericButton.Initialize(0, base.gameObject, "setRec", "RecIcon", Localization.Get("Rec"), null, GenericButton.Mode.BigMenu, Setting.PlayConfimation.RecButtonColor, !mUtil.isSupportEveryPlay() || mResource.Instance.scene.DemoMode, base.transform, Setting.GenericButton.SubmitButtonPosition);
            // Uses the same disable rule as the record button, placed at the submit position plus
            // SubmitButtonOffset so the two buttons do not overlap.
            this.camButton = GenericButton.Initialize(0, base.gameObject, "setFaceCam", "MicIcon", Localization.Get("InCam"), null, GenericButton.Mode.BigMenu, Setting.PlayConfimation.MicButtonColor, !mUtil.isSupportEveryPlay() || mResource.Instance.scene.DemoMode, base.transform, Setting.GenericButton.SubmitButtonPosition + Setting.GenericButton.SubmitButtonOffset);
        }
        else
        {
            this.controlModule = ControlModule.Initialize(base.gameObject, base.transform, this.controller, Setting.PlayConfimation.LeftMenu, Setting.PlayConfimation.RightMenuLandscape);
        }
        // The start volume comes from TransVolumeInt of the BGM volume and the mute flag, so a
        // muted player fades from that value; the end volume is 0 with no easing.
        this.bgmFade = EffectController<Fade>.Prewarm(base.gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE), new EffectController.EffectOption[0]);
        if (mResource.Instance.scene.isLandscape)
        {
            LoadImage mode = base.gameObject.AddComponent<LoadImage>();
            // The landscape image key is MusicID plus "L"; thumbCheck and setGameStartProcess look
            // up the same key.
            string path = mResource.Mode.get<string>("MusicID", string.Empty) + "L";
            string baseURL = LoadImage.getURL(LoadImage.Type.MusicThumb);
            mode.init(path, baseURL, Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumbLand, Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumbLand, Setting.ThumbButton.ImageLand.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand));
        }
        this.isDemoUnUseCancel = true;
    }

    /// <summary>
    /// Polls each frame until the thumbnail, and in landscape also the "L" image, is in the asset
    /// cache, or until ThumbCheckWaitTime passes. Then it clears the progress flag and enables the
    /// footer.
    /// </summary>
    protected override IEnumerator thumbCheck()
    {
        mResource.Loading.progress(Setting.Flag.State.ImageLoad);
        // This deadline ends the loop even when images are missing. setGameStartProcess therefore
        // checks ContainsKey and falls back to an alternative image.
        float waitTime = mResource.Time.time + Setting.Common.ThumbCheckWaitTime;
        while (true)
        {
            // Yielding first lets at least one frame pass before the cache is checked.
            yield return null;
            int i = 0;
            bool isComplete = true;
            if (!mResource.Instance.scene.isLandscape)
            {
                if (!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty)))
                {
                    isComplete = false;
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
                    isComplete = false;
                }
                else
                {
                    mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / 2f);
                }
                if (!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty) + "L"))
                {
                    isComplete = false;
                }
                else
                {
                    mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / 2f);
                }
            }
            i++;
            // The timeout is checked before completion, and either one ends the loop.
            if (waitTime < mResource.Time.time)
            {
                break;
            }
            if (isComplete)
            {
                break;
            }
        }
        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
        this.controller.footerModule.setAllEnable();
        yield break;
    }

    /// <summary>
    /// Lays out the speed button, the thumbnail at (225, 680), the info panel at (610, 680) and two
    /// stamina windows. The two windows share an ID and differ only in title and message.
    /// </summary>
    protected override void setContents()
    {
        base.setContents();
        // In landscape the sort position is shifted by LandscapeOffset; in portrait it is used as
        // is.
        this.sortButton = GenericButton.Initialize(0, base.gameObject, "setSpeed", null, Localization.Get("SettingPlaySpeed"), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, this.controller.buttonLayer.transform, Setting.List.Pagenation.RightSortPosition + ((!mResource.Instance.scene.isLandscape) ? Vector3.zero : Setting.Common.LandscapeOffset));
        this.thumb = ThumbButton.Initialize(0, base.gameObject, "setStart", ThumbButton.Mode.Play, mResource.Mode.get<string>("MusicID", string.Empty), Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, null, Setting.ColorSet.Yellow.c, false, this.contents.transform, new Vector3(225f, 680f, 0f));
        // Receives the opponent userData, VSLevel cast to GameLevel and the callback name setBet
        // for the bet control.
        this.infomation = PlayInfomationModule.Initialize(base.gameObject, "setBet", PlayInfomationModule.Mode.ColSession, mResource.User.chara, this.userData, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), this.contents.transform, new Vector3(610f, 680f, 0f));
        this.staminaResume = WindowController.Init("StaminaResume", new PayPrizmWindow(base.gameObject, "setStamina", Localization.Get("ERROR"), Localization.Get("StaminaNotEnough"), new mButton("resume", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[0]);
        this.staminaCure = WindowController.Init("StaminaResume", new PayPrizmWindow(base.gameObject, "setStamina", Localization.Get("Infomation"), Localization.Get("StaminaResume"), new mButton("resume", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[0]);
        // In landscape, Send and Edit stand in for the face-cam and record buttons, so they are
        // switched off when recording is not supported.
        if (mResource.Instance.scene.isLandscape && !mUtil.isSupportEveryPlay())
        {
            this.controlModule.setState(ModeData.ControlMode.Send, false);
            this.controlModule.setState(ModeData.ControlMode.Edit, false);
        }
        // Recording stays unavailable until the tutorial has reached the Ver100 step.
        if (mResource.User.tutorialMode < TutorialController.Mode.Ver100)
        {
            if (!mResource.Instance.scene.isLandscape)
            {
                this.recButton.setDisable(true);
                this.camButton.setDisable(true);
            }
            else
            {
                this.controlModule.setState(ModeData.ControlMode.Send, false);
                this.controlModule.setState(ModeData.ControlMode.Edit, false);
            }
        }
    }

    /// <summary>
    /// Lights the thumbnail, enables the left-arrow key and, while the tutorial is in its Play
    /// step, shows the tutorial prompt for this page.
    /// </summary>
    protected override void setShow()
    {
        base.setShow();
        this.thumb.setLight();
        if (mResource.MainKeyManager != null)
        {
            mResource.MainKeyManager.on(KeyCode.LeftArrow);
        }
        this.controller.infomationModule.set("ConfimationVS", new string[0]);
        if (mResource.User.tutorialMode == TutorialController.Mode.Play)
        {
            mResource.Instance.turoailWindow.Play("PlayConfimationInPlay");
        }
    }

    /// <summary>
    /// Also removes the submit light from the control module when one exists.
    /// </summary>
    public override void setExit()
    {
        base.setExit();
        if (this.controlModule != null)
        {
            this.controlModule.disableLight(ModeData.ControlMode.Submit);
        }
        if (this.sortButton != null && this.sortButton.gameObject != null)
        {
            UnityEngine.Object.Destroy(this.sortButton.gameObject);
        }
    }

    /// <summary>
    /// When ColFamousUser is set, betting is not offered and only an explanation window opens.
    /// Otherwise a gold list opens and reports the chosen amount to setBetCatch.
    /// </summary>
    public void setBet(string mode)
    {
        if (mResource.Mode.get<int>("ColFamousUser", 0) > 0)
        {
            WindowController.Init("SetBet", new ErrorWindow(base.gameObject, "close", Localization.Get("Confimation"), Localization.Get("BetGoldFamousNotExplain"), new mButton("exit", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[]
            {
                WindowController.WindowOption.Show
            });
        }
        else
        {
            WindowController.Init("SetBet", new GoldListWindow(base.gameObject, "setBetCatch", Localization.Get("BetGold"), Localization.Get("BetGoldExplain"), new mButton(string.Empty, Localization.Get("CLOSE"), "CloseIcon"), new mButton("bet", Localization.Get("Bet"), "BetIcon")), new WindowController.WindowOption[]
            {
                WindowController.WindowOption.Show
            });
        }
    }

    /// <summary>
    /// Empty or non-numeric input returns without changing anything. For "500", the panel shows 500
    /// and 1000, betGold becomes 500, and the notice opens once. A bet of 0 sets betGold to 0
    /// without a notice and leaves the flag unset, so a later positive bet still shows the notice.
    /// </summary>
    public void setBetCatch(string bet)
    {
        int i = 0;
        if (string.IsNullOrEmpty(bet))
        {
            return;
        }
        if (!int.TryParse(bet, out i))
        {
            return;
        }
        i = int.Parse(bet);
        this.infomation.setBet(i, i * 2);
        this.betGold = i;
        if (!this.isBetConfimation)
        {
            if (i > 0)
            {
                this.isBetConfimation = true;
                WindowController.Init("ConfimationBet", new ErrorWindow(base.gameObject, "close", Localization.Get("Confimation"), string.Format(Localization.Get("BetGoldConfimation"), i), new mButton("exit", Localization.Get("OK"), "SubmitIcon")), new WindowController.WindowOption[]
                {
                    WindowController.WindowOption.Show
                });
            }
        }
    }

    public void setSpeed()
    {
        // The slider is bound to the setting key SettingPlayersSpeed2. Its current value is read
        // with getSetting when the window opens.
        InputSlider.SliderStructure slideStructure = new InputSlider.SliderStructure("SettingPlayersSpeed2", "SettingPlaySpeed", "SettingPlaySpeedExplain", 3);
        WindowController.Init("SettingPlaySpeed", new SlideWindow(base.gameObject, "close", SlideWindow.Type.One, slideStructure, slideStructure.title, slideStructure.infomation, mResource.Mode.getSetting("SettingPlayersSpeed2"), new mButton("ok", Localization.Get("OK"), "SubmitIcon")), new WindowController.WindowOption[]
        {
            WindowController.WindowOption.Show
        });
    }

    /// <summary>
    /// Routes through setControl, so the animation and enable guards apply as they do for the
    /// control-module submit.
    /// </summary>
    public void setStart()
    {
        this.setControl(ModeData.ControlMode.Submit);
    }

    /// <summary>
    /// Shows the music's information window; closing it returns to this page without starting.
    /// </summary>
    public void setStart_long()
    {
        WindowController.Init("RecDialog", new MusicInfomationWindow(base.gameObject, "close", mResource.Mode.get<string>("MusicID", string.Empty), null, new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[]
        {
            WindowController.WindowOption.Show
        });
    }

    /// <summary>
    /// The answer goes to setRecConfimation.
    /// </summary>
    public void setRec()
    {
        WindowController.Init("RecDialog", new InfomationWindow(base.gameObject, "setRecConfimation", Localization.Get("Confimation"), Localization.Get("GameRecExplain"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[]
        {
            WindowController.WindowOption.Show
        });
    }

    /// <summary>
    /// "yes" stores Rec = 1 and submits. Any other answer removes Rec with delNow, so a flag left
    /// over from an earlier answer is not carried into the game.
    /// </summary>
    public void setRecConfimation(string mode)
    {
        if (mode == "yes")
        {
            mResource.Mode.set("Rec", 1);
            this.setControl(ModeData.ControlMode.Submit);
        }
        else
        {
            mResource.Mode.delNow("Rec");
        }
    }

    public void setFaceCam()
    {
        WindowController.Init("RecDialog", new InfomationWindow(base.gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("GameCamExplain"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[]
        {
            WindowController.WindowOption.Show
        });
    }

    /// <summary>
    /// "yes" sets both Rec and FaceCam before submitting. GameData reads them with now&lt;int&gt;,
    /// so both flags are needed for a face-cam recording.
    /// </summary>
    public void setFaceCamConfimation(string mode)
    {
        if (mode == "yes")
        {
            mResource.Mode.set("Rec", 1);
            mResource.Mode.set("FaceCam", 1);
            this.setControl(ModeData.ControlMode.Submit);
        }
        else
        {
            mResource.Mode.delNow("Rec");
            mResource.Mode.delNow("FaceCam");
        }
    }

    /// <summary>
    /// Input is disabled here and enabled again by the coroutine, which then shows a completion
    /// dialog whose "yes" leads back through setFaceCamConfimation.
    /// </summary>
    public void setFaceCamRequest(string mode)
    {
        mResource.Instance.Disable(true);
        base.StartCoroutine(this.setFaceCamRequestProcess());
    }

    public IEnumerator setFaceCamRequestProcess()
    {
        mResource.Instance.Enable(false);
        WindowController.Init("RecDialog", new ErrorWindow(base.gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("FaceCamComplete"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon")), new WindowController.WindowOption[]
        {
            WindowController.WindowOption.Show
        });
        yield return null;
        yield break;
    }

    /// <summary>
    /// "yes" shows the same completion dialog as setFaceCamRequestProcess; any other answer clears
    /// both recording flags.
    /// </summary>
    public void setFaceCamSetting(string mode)
    {
        if (mode == "yes")
        {
            WindowController.Init("RecDialog", new ErrorWindow(base.gameObject, "setFaceCamConfimation", Localization.Get("Confimation"), Localization.Get("FaceCamComplete"), new mButton("yes", Localization.Get("PLAY"), "PlayIcon")), new WindowController.WindowOption[]
            {
                WindowController.WindowOption.Show
            });
        }
        else
        {
            mResource.Mode.delNow("Rec");
            mResource.Mode.delNow("FaceCam");
        }
    }

    /// <summary>
    /// Input is ignored while an animation runs or controls are disabled. Submit starts the stamina
    /// check, Edit and Send open the record and face-cam dialogs, and Back returns to the previous
    /// module.
    /// </summary>
    public override void setControl(ModeData.ControlMode mode)
    {
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            return;
        }
        if (mode == ModeData.ControlMode.None)
        {
            return;
        }
        if (mode == ModeData.ControlMode.Submit)
        {
            base.StartCoroutine(this.setStaminaCheck());
        }
        if (mode == ModeData.ControlMode.Edit)
        {
            this.setRec();
        }
        if (mode == ModeData.ControlMode.Send)
        {
            this.setFaceCam();
        }
        if (mode == ModeData.ControlMode.Back)
        {
            this.controller.backModule();
        }
    }

    /// <summary>
    /// Stops when the opponent has no ID or MusicID is unset. The cost is (int)(getUseStamina(...)
    /// * ColStaminaAdjust), or 0 when isStaminaUse is false. With stamina 30 and cost 50, the
    /// result is -20 and a confirmation quoting 20 opens. With stamina 10 and cost 120, the result
    /// is -110 and the resume window opens instead.
    /// </summary>
    public IEnumerator setStaminaCheck()
    {
        if (this.userData.ID == null || mResource.Mode.isGet("MusicID") == false)
        {
            yield break;
        }
        mResource.Instance.turoailWindow.Close();
        // Waits until any closing window, such as the tutorial closed just above, has finished
        // exiting before another window opens.
        while (mResource.Status.chk(Setting.Flag.Process.WindowExit))
        {
            yield return null;
        }
        // At -100 or lower the match cannot start at all; only the stamina recovery window is
        // offered.
        if (mResource.User.stamina - ((!this.isStaminaUse) ? 0 : ((int)(mParams.getUseStamina(mResource.User.useStamina, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, false, null, 0, true, true, false) * Setting.Game.ColStaminaAdjust))) <= -100)
        {
            WindowController.Show(this.staminaResume, this.staminaResume.e<PayPrizmWindow>(), new WindowController.WindowOption[0]);
            yield break;
        }
        if (mResource.User.stamina - ((!this.isStaminaUse) ? 0 : ((int)(mParams.getUseStamina(mResource.User.useStamina, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, false, null, 0, true, true, false) * Setting.Game.ColStaminaAdjust))) < 0)
        {
            // The quoted shortfall is the absolute remaining stamina clamped to 0–100. The player
            // can go ahead with negative stamina, recover, or cancel.
            WindowController.Init("StaminaCheck", new ErrorWindow(base.gameObject, "setStaminaCheckConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("StaminaMinusConfimation"), mUtil.range(Mathf.Abs(mResource.User.stamina - ((!this.isStaminaUse) ? 0 : ((int)(mParams.getUseStamina(mResource.User.useStamina, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, false, null, 0, true, true, false) * Setting.Game.ColStaminaAdjust)))), 0, 100)), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("cure", Localization.Get("CURE"), "CureIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), new WindowController.WindowOption[]
            {
                WindowController.WindowOption.Show
            });
            yield break;
        }
        base.StartCoroutine(this.setGameStartProcess());
        yield break;
    }

    /// <summary>
    /// "cure" opens the recovery window and "yes" starts the match. "no" or any other value does
    /// nothing, which leaves the player on this page.
    /// </summary>
    public void setStaminaCheckConfimation(string mode)
    {
        if (mode == "cure")
        {
            WindowController.Show(this.staminaCure, this.staminaCure.e<PayPrizmWindow>(), new WindowController.WindowOption[0]);
        }
        else if (mode == "yes")
        {
            base.StartCoroutine(this.setGameStartProcess());
        }
    }

    /// <summary>
    /// Shows the stamina left after the cost, disables input, tells peers about the submit and
    /// fades out the music. It then animates the title thumbnail and builds the GameData before
    /// handing off to Game mode.
    /// </summary>
    public IEnumerator setGameStartProcess()
    {
        this.controller.statusModule.setStamina(mResource.User.stamina - ((!this.isStaminaUse) ? 0 : ((int)(mParams.getUseStamina(mResource.User.useStamina, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, false, null, 0, true, true, false) * Setting.Game.ColStaminaAdjust))));
        mResource.Instance.Disable(false);
        mResource.Instance.turoailWindow.Close();
        // The submit is sent to peers only when a command manager exists and scene.isCommandRecv
        // is false.
        if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv)
        {
            this.sendCommand(ModeData.ControlMode.Submit, null, false);
        }
        if (mResource.MainKeyManager != null)
        {
            mResource.MainKeyManager.off();
        }
        this.bgmFade.Play((long)Setting.Game.Start.FadeOutTime, this.bgmFade.clone.set(mResource.Audio.audioBGM), new EffectController.EffectOption[0]);
        mResource.Audio.audioPlay(this.controller.sGameStart());
        // The panel is placed shifted by DefaultWidth on x; GameStartMoveIn then animates it, and
        // the loop below waits for that animation to finish.
        mResource.Mode.thumbTexture = mLayout.setPanel(Setting.GameCommon.TitleThumbPanel.clone.add(new Vector3((float)mLayout.DefaultWidth, 0f, 0f)).set(mResource.Instance.root));
        if (!mResource.Instance.scene.isLandscape)
        {
            mLayout.setTexture(Setting.GameCommon.TitleThumb.clone.set(mResource.Mode.thumbTexture.transform).set((!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", null))) ? mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music) : mResource.Asset.images[mResource.Mode.get<string>("MusicID", null)]));
        }
        else
        {
            mLayout.setTexture(Setting.GameCommon.TitleThumbLand.clone.set(mResource.Mode.thumbTexture.transform).set((!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", null) + "L")) ? mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand) : mResource.Asset.images[mResource.Mode.get<string>("MusicID", null) + "L"]));
        }
        this.controller.effect.GameStartMoveIn.Play(mResource.Mode.thumbTexture.cachedGameObject, mResource.Mode.thumbTexture.cachedTransform, (long)Setting.Game.Start.AnimationTime, this.controller.effect.GameStartMoveIn.clone, EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
        while (this.controller.effect.GameStartMoveIn.next)
        {
            yield return null;
        }
        // Takes the first ColQuest entry, in dictionary order, whose type is Event and whose date
        // and term, when above zero, bracket the current UTC time. Finding one switches BattleInfo
        // to the Event rating mode with that ID.
        string eventID = null;
        foreach (KeyValuePair<string, ColQuestPlayer> tmp in Setting.ColQuest.Data)
        {
            ColQuestPlayer p = tmp.Value;
            if (p.quest.showType != ColQuestPlayer.ShowType.Event)
            {
                continue;
            }
            if (tmp.Value.quest.date > 0L)
            {
                if (tmp.Value.quest.date > mUtil.DateTime2UnixTime(System.DateTime.UtcNow))
                {
                    continue;
                }
            }
            if (tmp.Value.quest.term > 0L)
            {
                if (tmp.Value.quest.term < mUtil.DateTime2UnixTime(System.DateTime.UtcNow))
                {
                    continue;
                }
            }
            eventID = tmp.Key;
            break;
        }
        // IDsearch may return null or empty; both become an empty string before being stored in
        // GameData.
        string mediaID = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID", string.Empty));
        if (string.IsNullOrEmpty(mediaID))
        {
            mediaID = string.Empty;
        }
        // The previous game data is cleared before it is replaced.
        mResource.Game.clearData();
        // The main opponent comes from userData (Enemy01), the two allies from the Me01 and Me02
        // keys, and the two other enemies from Enemy02 and Enemy03. BattleInfo starts as DRAW with
        // the stamina cost, both ratings, bonus gold and experience scaled by ColGoldAdjust and
        // ColExpAdjust, and the bet. The network is used unless ColUnUseNetwork is above zero.
        mResource.Game = new GameData(GameMode.VS, WrapperMode.Collosseum, mResource.Instance.getPlayID(), GameState.INIT, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.now<int>("Rec", 0) > 0, mResource.Mode.now<int>("FaceCam", 0) > 0, new MusicInfo(mResource.Mode.get<string>("MusicID", null)), new UserInfo(this.userData.ID, this.userData.type, this.userData.isDummy, mResource.Mode.get<string>("MultiUserPhoneEnemy01", string.Empty)), new UserInfo[]
        {
            new UserInfo("M1" + mResource.Mode.get<string>("MultiUserIDMe01", string.Empty), mResource.Mode.get<string>("MultiUserIDMe01", string.Empty), mParams.UserType.Random, mResource.Mode.get<int>("MultiUserDummyMe01", 0) > 0, mResource.Mode.get<string>("MultiUserPhoneMe01", string.Empty)),
            new UserInfo("M2" + mResource.Mode.get<string>("MultiUserIDMe02", string.Empty), mResource.Mode.get<string>("MultiUserIDMe02", string.Empty), mParams.UserType.Random, mResource.Mode.get<int>("MultiUserDummyMe02", 0) > 0, mResource.Mode.get<string>("MultiUserPhoneMe01", string.Empty))
        }, new UserInfo[]
        {
            new UserInfo("E1" + mResource.Mode.get<string>("MultiUserIDEnemy02", string.Empty), mResource.Mode.get<string>("MultiUserIDEnemy02", string.Empty), mParams.UserType.Random, mResource.Mode.get<int>("MultiUserDummyEnemy02", 0) > 0, mResource.Mode.get<string>("MultiUserPhoneEnemy02", string.Empty)),
            new UserInfo("E2" + mResource.Mode.get<string>("MultiUserIDEnemy03", string.Empty), mResource.Mode.get<string>("MultiUserIDEnemy03", string.Empty), mParams.UserType.Random, mResource.Mode.get<int>("MultiUserDummyEnemy03", 0) > 0, mResource.Mode.get<string>("MultiUserPhoneEnemy03", string.Empty))
        }, new BattleInfo(GameResult.DRAW, (!this.isStaminaUse) ? 0 : ((int)(mParams.getUseStamina(mResource.User.useStamina, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("MusicBaught", 0) > 0, false, null, 0, true, true, false) * Setting.Game.ColStaminaAdjust)), mResource.User.stamina, 0, this.myRating, this.userData.rating, 0f, 0f, (int)(mParams.getBonusGold(mResource.Mode.get<long>("MultiUserExpMe", 1L), mResource.Mode.get<int>("MultiUserPartyPointMe", 1), mResource.Mode.get<int>("MultiUserPartyPointEnemy", 1), mResource.Mode.get<long>("MultiUserExpEnemy", 1L), mParams.UserType.Random, 0, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), false, BattleTower.StageType.Normal, true) * Setting.Game.ColGoldAdjust), (int)(mParams.getBonusExp(mResource.Mode.get<long>("MultiUserExpMe", 1L), mResource.Mode.get<int>("MultiUserPartyPointMe", 1), mResource.Mode.get<int>("MultiUserPartyPointEnemy", 1), mResource.Mode.get<long>("MultiUserExpEnemy", 1L), mParams.UserType.Random, 0, (GameLevel)mResource.Mode.get<int>("VSLevel", 0), mResource.Mode.get<string>("MusicID", string.Empty), false, BattleTower.StageType.Normal, true) * Setting.Game.ColExpAdjust), this.betGold, (!string.IsNullOrEmpty(eventID)) ? RatingMode.Event : RatingMode.Normal, eventID), new NetworkInfo(mResource.Mode.get<int>("ColUnUseNetwork", 0) <= 0, mResource.NetworkController.room), mediaID, AutomaticMode.None, null, null);
        mResource.Game.me = mResource.User.chara;
        mResource.User.UpdateMeta(KiiWrapper.SaveLevel.Save);
        this.controller.toOtherController();
        // Collects asset keys for controller.finish. Equipment images and ad thumbnails are added
        // once each; the music keys in both orientations and ModeImage are appended without a
        // duplicate check.
        List<string> denyList = new List<string>();
        foreach (CharaData cdata in mResource.User.charaData)
        {
            foreach (EquipmentData data in cdata.equipment)
            {
                if (!denyList.Contains(data.image))
                {
                    denyList.Add(data.image);
                }
                if (!denyList.Contains(data.largeImage))
                {
                    denyList.Add(data.largeImage);
                }
            }
        }
        foreach (string tmp2 in Setting.Advertise.Get())
        {
            if (Setting.Advertise.Data.ContainsKey(tmp2))
            {
                if (!denyList.Contains(Setting.Advertise.Data[tmp2].ad.thumb))
                {
                    denyList.Add(Setting.Advertise.Data[tmp2].ad.thumb);
                }
            }
        }
        denyList.Add(mResource.Game.music.ID);
        denyList.Add(mResource.Game.music.ID + "L");
        foreach (string tmp3 in Setting.Play.ModeImage)
        {
            denyList.Add(tmp3);
        }
        // The controller is destroyed and the scene switched only after finish completes.
        yield return base.StartCoroutine(this.controller.finish(denyList));
        mResource.Component.destroy(this.controller.gameObject);
        mResource.Instance.scene.mode(ModeData.Mode.Game);
        yield break;
    }

    /// <summary>
    /// Only "resume" does anything. With fewer than one prizm in total (charge plus free), the
    /// purchase list opens. Otherwise interruption and input are blocked, and setPrizm is queued on
    /// the load thread.
    /// </summary>
    public void setStamina(string mode)
    {
        if (mode == "resume")
        {
            if (mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0)
            {
                WindowController.Init("ItemWindow", new PrizmWindow(base.gameObject, "boughtPrizm", Localization.Get("PrizmList"), Localization.Get("PrizmEmpty"), new mButton("close", Localization.Get("CANCEL"), null), new mButton("bought", Localization.Get("BOUGHT"), null)), new WindowController.WindowOption[]
                {
                    WindowController.WindowOption.Show
                });
            }
            else
            {
                this.isCantInterrupt = true;
                mResource.Instance.Disable(true);
                mResource.Thread.load = this.setPrizm();
            }
        }
    }

    /// <summary>
    /// Any answer but "close" shows a notice whose callback, setRetry, reopens the recovery window.
    /// </summary>
    public void boughtPrizm(string mode)
    {
        if (mode != "close")
        {
            WindowController.Init("InfomationWindow", new InfomationWindow(base.gameObject, "setRetry", Localization.Get("Infomation"), Localization.Get("PrizmBought"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]
            {
                WindowController.WindowOption.Show
            });
        }
    }

    public void setRetry(string mode)
    {
        WindowController.Show(this.staminaResume, this.staminaResume.e<PayPrizmWindow>().set(), new WindowController.WindowOption[0]);
    }

    /// <summary>
    /// Network commands other than Submit are ignored. Submit goes straight to setStaminaCheck,
    /// skipping the animation and enable guards in setControl.
    /// </summary>
    public override void setCommand(mCommandManager.Command command)
    {
        if (command.controlCommand != ModeData.ControlMode.Submit)
        {
            return;
        }
        base.StartCoroutine(this.setStaminaCheck());
    }

    /// <summary>
    /// After the base send, also sends a challenge carrying the music, the level, the user ID and
    /// the chosen character.
    /// </summary>
    public override void sendCommand(ModeData.ControlMode mode, object val = null, bool enableDup = false)
    {
        base.sendCommand(mode, val, enableDup);
        mResource.NetworkController.SendChallenge(mResource.Mode.get<string>("MusicID", string.Empty), mResource.Mode.get<int>("VSLevel", 0), mResource.User.ID, mResource.User.useChara);
    }

    /// <summary>
    /// Reads the player's rating for this music and loads the opponent, then decides whether
    /// stamina is used. Any exception logs its stack trace, shows an error and skips setInitEnd.
    /// </summary>
    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            // A cached empty string means an earlier query found no record, so the rating becomes
            // 0 without querying again.
            if (mResource.User.musicGameList.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty)))
            {
                KiiWrapperObject bestobj = null;
                if (!string.IsNullOrEmpty(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID", string.Empty)]))
                {
                    bestobj = KiiWrapperObject.CreateByUri(new Uri(mResource.User.musicGameList[mResource.Mode.get<string>("MusicID", string.Empty)]), KiiWrapper.SaveLevel.UnSaveAndKeep);
                }
                if (bestobj != null)
                {
                    this.myRating = bestobj.GetInt("Rating");
                }
                else
                {
                    this.myRating = 0;
                }
            }
            else
            {
                // Queries the music's user-list bucket for this user, limited to one row. The URI
                // is cached in musicGameList, or an empty string when nothing is found, so the
                // next visit takes the cached branch.
                this.query = new KiiQuery(KiiClause.Equals("ID", mResource.User.ID));
                this.query.Limit = 1;
                this.result = KiiWrapper.Bucket(mResource.Mode.get<string>("MusicID", string.Empty) + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(this.query, string.Empty, ModeData.SortMode.None);
                if (this.result.Count > 0)
                {
                    this.myRating = this.result[0].GetInt("Rating");
                }
                else
                {
                    this.myRating = 0;
                }
                if (this.result.Count > 0)
                {
                    mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID", string.Empty), this.result[0].Uri.ToString());
                }
                else
                {
                    mResource.User.musicGameList.Add(mResource.Mode.get<string>("MusicID", string.Empty), string.Empty);
                }
            }
            // A dummy opponent is built from Setting.DummyUser at the player's own character
            // level. Otherwise the opponent is loaded from the stored URI, or failing that from a
            // UserMeta query.
            if (mResource.Mode.get<int>("MultiUserDummyEnemy01", 0) > 0)
            {
                this.userData = new CharaData(Setting.DummyUser.Data[mResource.Mode.get<string>("MultiUserIDEnemy01", string.Empty)].get(mResource.User.chara.charaLevel));
                this.userData.isDummy = true;
            }
            else if (!string.IsNullOrEmpty(mResource.Mode.get<string>("MultiUserURIEnemy01", string.Empty)))
            {
                KiiWrapperObject obj = KiiWrapperObject.CreateByUri(new Uri(mResource.Mode.get<string>("MultiUserURIEnemy01", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
                // A record without UseChara uses character index 0.
                this.userData = new CharaData(obj, (!obj.Has("UseChara")) ? 0 : obj.GetInt("UseChara"));
            }
            else
            {
                this.query = new KiiQuery(KiiClause.Equals("ID", mResource.Mode.get<string>("MultiUserURIEnemy01", string.Empty)));
                this.query.Limit = 1;
                KiiWrapperResult kiiResult = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(this.query, "EnemyData", ModeData.SortMode.None);
                this.userData = new CharaData(kiiResult[0], (!kiiResult[0].Has("UseChara")) ? 0 : kiiResult[0].GetInt("UseChara"));
            }
            this.userData.type = mParams.UserType.Random;
            // Invited matches and media matches cost no stamina.
            if (mResource.Mode.get<int>("ColInvited", 0) <= 0 && string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID", null)))
            {
                this.isStaminaUse = true;
            }
            else
            {
                this.isStaminaUse = false;
            }
            this.setInitEndProcess();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.StackTrace);
            mResource.Thread.main = this.Error(Localization.Get(e.Message));
            yield break;
        }
        if (!this.isError)
        {
            mResource.Thread.main = this.setInitEnd(overwrite);
        }
        yield break;
    }

    /// <summary>
    /// Reloads the user, spends one prizm, refills stamina to maxStamina, records the payment time
    /// and saves. On any exception it calls Reburt and shows the error instead of updating.
    /// </summary>
    protected IEnumerator setPrizm()
    {
        try
        {
            mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
            int charge = mResource.User.redPrizm(1);
            mResource.User.stamina = mResource.User.maxStamina;
            mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
            mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
        }
        catch (Exception e)
        {
            mResource.User.Reburt();
            mResource.Thread.main = this.Error(Localization.Get(e.Message));
            yield break;
        }
        // Stops quietly when the page no longer exists, so no UI is touched after it is gone.
        if (!this.isExist())
        {
            yield break;
        }
        if (!this.isError)
        {
            mResource.Thread.main = this.setPrizmUpdate();
        }
        yield break;
    }

    /// <summary>
    /// Lifts the interruption block, reports a StaminaPaid event, enables input, then refreshes the
    /// prizm and stamina displays and tells the player.
    /// </summary>
    protected IEnumerator setPrizmUpdate()
    {
        this.isCantInterrupt = false;
        mResource.Ad.set(new Dictionary<string, object>
        {

            {
                "StaminaPaid",
                1
            }
        });
        mResource.Instance.Enable(false);
        mResource.Audio.audioPlay(this.controller.sCure());
        this.controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);
        this.controller.statusModule.setStamina(mResource.User.stamina);
        WindowController.Init("InfomationWindow", new InfomationWindow(base.gameObject, "close", Localization.Get("Infomation"), Localization.Get("StaminaCured"), new mButton("close", Localization.Get("CLOSE"), null)), new WindowController.WindowOption[]
        {
            WindowController.WindowOption.Show
        });
        yield return null;
        yield break;
    }

    /// <summary>
    /// Only the first error shows a window; later calls return at once while isError is set. Both
    /// of its buttons report to exit.
    /// </summary>
    public IEnumerator ShowError(string key)
    {
        if (this.isError)
        {
            yield break;
        }
        Debug.Log(key);
        this.isError = true;
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        // The error window hangs on the controller's object rather than this page.
        WindowController.Init("InputError", new ErrorWindow(this.controller.cachedGameObject, "exit", Localization.Get("ERROR"), key, new mButton("retry", Localization.Get("RETRY"), null), new mButton("home", Localization.Get("HomePage"), null)), new WindowController.WindowOption[]
        {
            WindowController.WindowOption.Show
        });
        yield return null;
        yield break;
    }

    protected IEnumerator addData()
    {
        try
        {
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = this.Error(Localization.Get(e.Message));
            yield break;
        }
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        yield break;
    }

    /// <summary>
    /// Only staminaResume is destroyed here.
    /// </summary>
    protected override void setEnd()
    {
        if (this.staminaResume != null)
        {
            this.staminaResume.Destroy();
        }
    }

    /// <summary>
    /// Acts on changes only. Leaving the room turns the move check off; joining it turns the check
    /// on with the exit confirmation text and the listed modes.
    /// </summary>
    private void Update()
    {
        if (mResource.NetworkController == null)
        {
            return;
        }
        if (this.isConnected)
        {
            if (!mResource.NetworkController.InRoom)
            {
                this.isConnected = false;
                this.DisableMoveCheck();
            }
        }
        else if (!this.isConnected && mResource.NetworkController.InRoom)
        {
            this.isConnected = true;
            List<ModeData.Mode> ModeList = new List<ModeData.Mode>
            {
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
            this.EnableMoveCheck(Localization.Get("ColNetworkExitConfimation"), ModeList);
        }
    }

    /// <summary>
    /// Any interrupted page move also disconnects from the network.
    /// </summary>
    public override void setMoveCheckInterupt()
    {
        base.setMoveCheckInterupt();
        mResource.NetworkController.Disconnect(true, true);
    }
}
