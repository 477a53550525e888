/*
 * Shows the confirmation page for a practice game on the song whose id is stored in mode data
 * under MusicID, and starts that game. chkInit refuses to open without that id. setFrame builds
 * controls that differ by orientation and prewarms a BGM fade; thumbCheck waits for the
 * thumbnails; setContents adds the speed button, the thumbnail and the info panel. A Submit,
 * whether from the thumbnail, the controls or a remote command, runs setStaminaCheck and then
 * setGameStartProcess. That method fades the BGM, animates the thumbnail and builds a new practice
 * GameData from the mode values VSLevel, Rec and FaceCam. It then finishes the controller and
 * switches the scene to Game.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayPracticeConfimationMD : PageModule
{
    /// <summary>
    /// Created in setContents; setShow highlights it, and tapping it calls setStart.
    /// </summary>
    protected ThumbButton thumb;
    protected PlayInfomationModule infomation;

    /// <summary>
    /// recButton and camButton exist only in portrait and stay null in landscape.
    /// </summary>
    private GenericButton recButton;
    private GenericButton camButton;
    protected GameObject staminaObj;

    protected EffectController<Flash> thumbFlash;
    /// <summary>
    /// Prewarmed in setFrame and played when the game starts.
    /// </summary>
    protected EffectController<Fade> bgmFade;

    /// <summary>
    /// Passed into the new game's BattleInfo; nothing on this page changes it from 0.
    /// </summary>
    protected int myRating = 0;

    /// <summary>
    /// Parented to controller.buttonLayer rather than this page, so setExit destroys it explicitly.
    /// </summary>
    protected GenericButton sortButton;

    protected override void initData()
    {
        base.initData(
            "PlayPracticeConfimation",
            "IPractice",
            Localization.Get( "PlayConfimationFreePage"),
            Localization.Get( "PracticeMode"),
            false, ModeData.Mode.Play, false,
            false, true, true, false
        );
    }

    protected override bool chkInit()
    {
        // Without a MusicID the page reports an error and skips the base check. Every later
        // MusicID lookup depends on this check.
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty)))
        {
            // "InvalidData" is passed to ShowError unlocalized and shown as the message text.
            mResource.Thread.frameTask = ShowError("InvalidData");
            return false;
        }
        return base.chkInit();
    }

    protected override void setFrame()
    {
        base.setFrame();

        controller.infomationModule.sub(pageName);

        if (!mResource.Instance.scene.isLandscape)
        {
            controlModule = ControlModule.Initialize(
                gameObject,
                transform,
                controller,
                Setting.PlayConfimation.LeftMenu,
                Setting.PlayConfimation.RightMenu
            );

            recButton = GenericButton.Initialize(
                0,
                gameObject,
                "setRec",
                "RecIcon",
                Localization.Get("Rec"),
                null,
                GenericButton.Mode.BigMenu,
                Setting.PlayConfimation.RecButtonColor,
                !mUtil.isSupportEveryPlay(),
                transform,
                Setting.GenericButton.SubmitButtonPosition
            );

            // The face-cam button sits at the submit position plus SubmitButtonOffset, so it does
            // not overlap the record button.
            camButton = GenericButton.Initialize(
                0,
                gameObject,
                "setFaceCam",
                "MicIcon",
                Localization.Get("InCam"),
                null,
                GenericButton.Mode.BigMenu,
                Setting.PlayConfimation.MicButtonColor,
                !mUtil.isSupportEveryPlay(),
                transform,
                Setting.GenericButton.SubmitButtonPosition + Setting.GenericButton.SubmitButtonOffset
            );
        }
        else
        {
            controlModule = ControlModule.Initialize(
                gameObject,
                transform,
                controller,
                Setting.PlayConfimation.LeftMenu,
                Setting.PlayConfimation.RightMenuLandscape
            );
        }

        // The fade starts at the current BGM volume, with mute taken into account, and ends at 0.
        bgmFade = EffectController<Fade>.Prewarm(
            gameObject,
            "BGMFadeOut",
            new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute),
            0,
            mTransform.EASETYPE.NONE)
        );

        // In landscape the wide thumbnail is loaded under the key MusicID + "L", which thumbCheck
        // and setGameStartProcess look up.
        if (mResource.Instance.scene.isLandscape)
        {
            LoadImage loadImage = gameObject.AddComponent<LoadImage>();
            string thumbID = mResource.Mode.get<string>("MusicID", string.Empty) + "L";
            string url = LoadImage.getURL(LoadImage.Type.MusicThumb);
            string thumbLand = Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumbLand;
            loadImage.init(thumbID, url, thumbLand, thumbLand, Setting.ThumbButton.ImageLand.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand));
        }
    }

    /// <summary>
    /// Waits each frame until the needed thumbnails are loaded or ThumbCheckWaitTime has passed.
    /// With a start time of 10 and a wait time of 3, it gives up once the time passes 13. On
    /// timeout the page goes on without the images, and setGameStartProcess falls back to the
    /// alternative image.
    /// </summary>
    protected override IEnumerator thumbCheck()
    {
        mResource.Loading.progress(Setting.Flag.State.ImageLoad);
        float time = mResource.Time.time;
        while (true)
        {
            yield return 0;
            // count is reset to 0 every pass, so the progress set below is always 0.
            int count = 0;
            bool isLoad = true;
            if (!mResource.Instance.scene.isLandscape)
            {
                if (!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty))) { isLoad = false; }
                else { mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)count / 1); }
            }
            else
            {
                if (!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty))) { isLoad = false; }
                else { mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)count / 2); }
                // Landscape needs both the normal and the "L" thumbnail before isLoad stays true.
                if (!mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID", string.Empty)+"L")) { isLoad = false; }
                else { mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)count / 2); }
            }
            count++;

            if ((time + Setting.Common.ThumbCheckWaitTime) < mResource.Time.time) { break; }
            else if (isLoad) { break; }
        }

        // The progress entry is removed whether the images loaded or the wait timed out.
        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
    }

    protected override void setContents()
    {
        base.setContents();

        // Pressing the speed button calls setSpeed; in landscape it is shifted by LandscapeOffset.
        sortButton = GenericButton.Initialize(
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
            Setting.List.Pagenation.RightSortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero)
        );

        thumb = ThumbButton.Initialize(
            0,
            gameObject,
            "setStart",
            ThumbButton.Mode.Play,
            mResource.Mode.get<string>("MusicID", string.Empty),
            Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb,
            null,
            Setting.ColorSet.Yellow.c,
            false,
            contents.transform,
            new Vector3(225f, 680f, 0f)
        );

        // The VSLevel mode value, 0 when missing, is cast to the game level that the panel shows.
        infomation = PlayInfomationModule.Initialize(
            PlayInfomationModule.Mode.Practice,
            null,
            null,
            (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0),
            mResource.Mode.get<string>("MusicID", string.Empty),
            contents.transform,
            new Vector3 (610f, 680f, 0.0f)
        );

        // recButton and camButton are only created in portrait, so they are disabled only in that
        // layout when the tutorial mode is below 9.
        if ((int)mResource.User.tutorialMode < (int)TutorialController.Mode.Ver100 && !mResource.Instance.scene.isLandscape)
        {
            recButton.setDisable(true);
            camButton.setDisable(true);
        }
    }

    protected override void setShow()
    {
        base.setShow();
        thumb.setLight();

        // The left-arrow key is enabled only when a key manager exists.
        if (mResource.MainKeyManager != null) { mResource.MainKeyManager.on(KeyCode.LeftArrow); }
        controller.infomationModule.set("ConfimationPractice");

    }

    public override void setExit()
    {
        base.setExit();

        if (controlModule != null) { controlModule.disableLight(ModeData.ControlMode.Submit); }
        // The sort button is checked for null because setExit can run when setContents never
        // created it.
        if(sortButton != null && sortButton.gameObject != null)Destroy(sortButton.gameObject);
    }

    public void setSpeed()
    {
        // Opens a one-slider window for the SettingPlayersSpeed2 setting, starting from its
        // current value; its OK button calls close.
        InputSlider.SliderStructure data = new InputSlider.SliderStructure("SettingPlayersSpeed2", "SettingPlaySpeed", "SettingPlaySpeedExplain",3);
        WindowController.Init(
            "SettingPlaySpeed",
            new SlideWindow(gameObject, "close", SlideWindow.Type.One, data,
                data.title,
                data.infomation,
                mResource.Mode.getSetting("SettingPlayersSpeed2"),
                new mButton("ok", Localization.Get("OK"), "SubmitIcon")
            ),
            WindowController.WindowOption.Show
        );
    }

    public void setStart()
    {
        // A tap on the thumbnail takes the same guarded path as a Submit control.
        setControl(ModeData.ControlMode.Submit);
    }

    public void setStart_long()
    {
        WindowController.Init(
            "RecDialog",
            new MusicInfomationWindow(gameObject, "close",
                mResource.Mode.get<string>("MusicID", string.Empty),
                null,
                new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
            ),
            WindowController.WindowOption.Show
        );
    }

    public void setRec()
    {
        WindowController.Init(
            "RecDialog",
            new InfomationWindow(gameObject, "setRecConfimation",
                Localization.Get("Confimation"),
                Localization.Get("GameRecExplain"),
                new mButton("yes", Localization.Get("PLAY"), "PlayIcon"),
                new mButton("no", Localization.Get("CLOSE"), "CloseIcon")

            ),
            WindowController.WindowOption.Show
        );
    }

    public void setRecConfimation(string mode)
    {
        // "yes" marks the game for recording and starts it; any other answer removes Rec, so a
        // recording flag from an earlier answer is not passed into the game.
        if (mode == "yes")
        {
            mResource.Mode.set("Rec", 1);
            setControl(ModeData.ControlMode.Submit);
        }
        else { mResource.Mode.delNow("Rec"); }
    }

    public void setFaceCam()
    {
        WindowController.Init(
            "RecDialog",
            new InfomationWindow(gameObject, "setFaceCamConfimation",
                Localization.Get("Confimation"),
                Localization.Get("GameCamExplain"),
                new mButton("yes", Localization.Get("PLAY"), "PlayIcon"),
                new mButton("no", Localization.Get("CLOSE"), "CloseIcon")

            ),
            WindowController.WindowOption.Show
        );
    }

    public void setFaceCamConfimation(string mode)
    {
        // "yes" sets both Rec and FaceCam and starts the game; any other answer removes both
        // flags.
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
        mResource.Instance.Disable(true);
        StartCoroutine(setFaceCamRequestProcess());
    }

    /// <summary>
    /// The window's only button is "yes" and it calls setFaceCamConfimation, so pressing it sets
    /// both flags and starts the game.
    /// </summary>
    public IEnumerator setFaceCamRequestProcess()
    {
        mResource.Instance.Enable(false);
        WindowController.Init(
            "RecDialog",
            new ErrorWindow(gameObject, "setFaceCamConfimation",
                Localization.Get("Confimation"),
                Localization.Get("FaceCamComplete"),
                new mButton("yes", Localization.Get("PLAY"), "PlayIcon")
            ),
            WindowController.WindowOption.Show
        );
        yield return 0;
    }

    public void setFaceCamSetting(string mode)
    {
        // "yes" shows the same completion window as setFaceCamRequestProcess; any other answer
        // clears Rec and FaceCam.
        if (mode == "yes")
        {
            WindowController.Init(
                "RecDialog",
                new ErrorWindow(gameObject, "setFaceCamConfimation",
                    Localization.Get("Confimation"),
                    Localization.Get("FaceCamComplete"),
                    new mButton("yes", Localization.Get("PLAY"), "PlayIcon")
                ),
                WindowController.WindowOption.Show
            );
        }
        else
        {
            mResource.Mode.delNow("Rec");
            mResource.Mode.delNow("FaceCam");
        }
    }



    public override void setControl(ModeData.ControlMode mode)
    {
        // Input is ignored while an animation runs or while the control flag is off.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return; }
        if (mode == ModeData.ControlMode.None) { return; }

        // The checks are separate ifs, but a mode can match only one. Submit starts the game, Edit
        // opens the recording dialog, Send opens the face-cam dialog and Back returns to the
        // previous module.
        if (mode == ModeData.ControlMode.Submit)
        {
            StartCoroutine(setStaminaCheck());
        }
        if (mode == ModeData.ControlMode.Edit) { setRec(); }
        if (mode == ModeData.ControlMode.Send) { setFaceCam(); }
        if (mode == ModeData.ControlMode.Back) { controller.backModule(); }
    }

    public IEnumerator setStaminaCheck()
    {
        // The coroutine stops at once without a MusicID.
        if (!mResource.Mode.isGet("MusicID")) { yield break; }
        mResource.Instance.turoailWindow.Close();
        // After the tutorial window is closed, it waits while the WindowExit flag is set so the
        // start does not overlap a closing window.
        while (mResource.Status.chk(Setting.Flag.Process.WindowExit)) { yield return 0; }
        StartCoroutine(setGameStartProcess());
    }

    public IEnumerator setGameStartProcess()
    {
        // Input is disabled for the whole start sequence.
        mResource.Instance.Disable(false);
        mResource.Instance.turoailWindow.Close();

        // The start is forwarded to remote peers only when a command manager exists and this start
        // did not itself come in as a command, so a received start is not sent back.
        if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv)
        {
            sendCommand(ModeData.ControlMode.Submit);
        }

        if (mResource.MainKeyManager != null) { mResource.MainKeyManager.off(); }
        // The BGM fades to 0 over FadeOutTime while the start sound plays.
        bgmFade.Play((long)Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));
        mResource.Audio.audioPlay(controller.sGameStart());

        // The thumbnail panel is placed one DefaultWidth to the right of the root and moved in by
        // GameStartMoveIn below.
        mResource.Mode.thumbTexture = mLayout.setPanel(Setting.GameCommon.TitleThumbPanel.clone.add(new Vector3(mLayout.DefaultWidth, 0f, 0f)).set(mResource.Instance.root));

        if (!mResource.Instance.scene.isLandscape)
        {
            // The loaded thumbnail is used when its key is present, and otherwise the alternative
            // image for that orientation.
            mLayout.setTexture(
                Setting.GameCommon.TitleThumb.clone.set(mResource.Mode.thumbTexture.transform).set(
                (mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID")) ? mResource.Asset.images[mResource.Mode.get<string>("MusicID")] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)))
            );
        }
        else
        {
            mLayout.setTexture(
                Setting.GameCommon.TitleThumbLand.clone.set(mResource.Mode.thumbTexture.transform).set(
                (mResource.Asset.images.ContainsKey(mResource.Mode.get<string>("MusicID") + "L") ? mResource.Asset.images[mResource.Mode.get<string>("MusicID") + "L"] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand)))
            );
        }
        controller.effect.GameStartMoveIn.Play(mResource.Mode.thumbTexture.cachedGameObject, mResource.Mode.thumbTexture.cachedTransform, (long)Setting.Game.Start.AnimationTime, controller.effect.GameStartMoveIn.clone, EffectController.TimeResource.Time);
        // The coroutine waits until the move-in animation finishes before building the game.
        while (controller.effect.GameStartMoveIn.next) { yield return 0; }

        // The previous game's data is cleared before being replaced.
        mResource.Game.clearData();
        mResource.Game = new GameData(
            GameData.GameMode.Practice,
            GameData.WrapperMode.None,
            mResource.Instance.getPlayID(),
            GameData.GameState.INIT,
            (GameData.GameLevel)mResource.Mode.get<int>("VSLevel", 0),
            mResource.Mode.now<int>("Rec", 0) > 0,
            mResource.Mode.now<int>("FaceCam", 0) > 0,
            new GameData.MusicInfo(mResource.Mode.get<string>("MusicID")),
            new GameData.UserInfo(),
            new GameData.BattleInfo(GameData.GameResult.DRAW, 0, mResource.User.stamina, 0, myRating),
            new GameData.NetworkInfo(false)
        );
        mResource.Game.me = mResource.User.chara;
        // The user's character is assigned to the game, then the user metadata is saved.
        mResource.User.UpdateMeta(KiiWrapper.SaveLevel.Save);

        controller.toOtherController();

        // Image keys are gathered from every character's equipment, from advertisement thumbnails
        // and from this song's thumbnails and mode images, then handed to controller.finish.
        // Equipment and advertisement keys are added without duplicates; the rest are added as
        // they come.
        List<string> denyList = new List<string>();
        foreach (CharaData cdata in mResource.User.charaData)
        {
            foreach(EquipmentData data in cdata.equipment)
            {
                if (!denyList.Contains(data.image)) { denyList.Add(data.image); }
                if (!denyList.Contains(data.largeImage)) { denyList.Add(data.largeImage); }
            }
        }

        foreach (string tmp in Setting.Advertise.Get())
        {
            if(Setting.Advertise.Data.ContainsKey(tmp) && !denyList.Contains(Setting.Advertise.Data[tmp].ad.thumb))
            {
                denyList.Add(Setting.Advertise.Data[tmp].ad.thumb);
            }
        }

        denyList.Add(mResource.Game.music.ID);
        denyList.Add(mResource.Game.music.ID + "L");

        foreach (string tmp in Setting.Play.ModeImage)
        {
            denyList.Add(tmp);
        }

        yield return StartCoroutine(controller.finish( denyList ));

        // Once finish completes, the controller object is destroyed and the scene switches to
        // Game.
        mResource.Component.destroy(controller.gameObject);
        mResource.Instance.scene.mode(ModeData.Mode.Game);
    }

    public override void setCommand(mCommandManager.Command command)
    {
        // A Submit received from a remote peer starts the same start sequence as a local Submit.
        if (command.controlCommand == ModeData.ControlMode.Submit) { StartCoroutine(setStaminaCheck()); }
    }

    public override void sendCommand(ModeData.ControlMode mode, object val = null, bool enableDup = false)
    {
        base.sendCommand(mode, val, enableDup);
        // After the base send, the song, the level, the user ID and the character in use are also
        // sent as a challenge.
        mResource.NetworkController.SendChallenge(
            mResource.Mode.get<string>("MusicID", string.Empty),
            mResource.Mode.get<int>("VSLevel", 0),
            mResource.User.ID,
            mResource.User.useChara
        );
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        // This page has no data to fetch, so init only runs setInitEndProcess. If that throws, the
        // stack trace is logged, an error coroutine takes over the main thread, and init stops.
        try
        {
            setInitEndProcess();
        }
        catch (Exception ex)
        {
            Debug.Log(ex.StackTrace);

            mResource.Thread.main = Error(Localization.Get(ex.Message));
            yield break;
        }

        if (!isError) { mResource.Thread.main = setInitEnd(overwrite); }
    }

    public IEnumerator ShowError(string key)
    {
        // The isError guard makes a second call return at once, so only one error window opens.
        if (isError) { yield break; }
        Debug.Log(key);
        isError = true;
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        // Loading is hidden and LoadProcess is cleared before the window opens. Both of its
        // buttons, retry and home, call exit on the controller's game object.
        WindowController.Init(
            "InputError",
            new ErrorWindow(controller.cachedGameObject, "exit",
                    Localization.Get("ERROR"),
                    key,
                    new mButton("retry", Localization.Get("RETRY")),
                    new mButton("home", Localization.Get("HomePage")
                )
            ),
            WindowController.WindowOption.Show
        );
        yield return null;
    }
}
