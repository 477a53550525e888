/*
 * Drives the unit-selection page of the collaborative session flow. chkInit refuses to start
 * without a MusicID in mode data. setContents builds a unit list that reports picks to setSelect
 * and shows the song's thumbnail as the background. A pick that scores low on attribution
 * matching, or leaves equipment unfilled, first opens a yes/no window answered through
 * setSelectConfimation. setControl then hands the session keys to Mode.transfer and loads the
 * support-select module. Update polls the network room every frame and keeps isConnected in step
 * with it. That flag also changes what the back key does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayColSessionUnitSelectMD : PageModule
{
    /// <summary>
    /// Created in setContents; setCommand drops every command until it exists.
    /// </summary>
    protected UnitListModule listModule;
    /// <summary>
    /// Written by setSelect and read by setControl, which refuses to advance while it is null or
    /// empty.
    /// </summary>
    protected string selectID;
    protected int myRating;
    /// <summary>
    /// Last room state seen by Update, so the move check is switched only when that state changes,
    /// not on every frame.
    /// </summary>
    protected bool isConnected;

    protected override void initData()
    {
        base.initData("PlayColSessionUnitSelect", "ICol", Localization.Get("PlayUnitSelectPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play, false, false, false, false, false, new mDefine[]{ }, new mDefine[]{ });
    }
    /// <summary>
    /// Returning false with an Error frame task queued stops base initialisation when MusicID is
    /// missing or empty.
    /// </summary>
    protected override bool chkInit()
    {
        // データ不整合
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty)))
        {
            mResource.Thread.frameTask = Error("InvalidData");
            return false;
        }
        return base.chkInit();
    }
    protected override void setFrame()
    {
        base.setFrame();

        controller.infomationModule.sub(pageName);
        controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);

        controller.footerModule.setAllEnable();


        // Checked only once, when the frame is built: inside a network room both the Back control
        // and the page's back and scout are disabled, and outside a room they are enabled. Update
        // does not revisit these flags.
        if(mResource.NetworkController.InRoom)
        {
            controlModule.setState(ModeData.ControlMode.Back, false);
            controller.nowPage.disableBack = true;
            controller.nowPage.disableScout = true;
        }
        else
        {
            controlModule.setState(ModeData.ControlMode.Back, true);
            controller.nowPage.disableBack = false;
            controller.nowPage.disableScout = false;
        }
    }
    protected override void setContents()
    {
        base.setContents();

        // "setSelect" is the handler name given to the list for selections, so renaming setSelect
        // means changing this string.
        listModule = UnitListModule.Initialize(gameObject, "setSelect", UnitListModule.Mode.ColPlay, new UnitList(controller, UnitList.Mode.Select, false), Setting.Common.ListView, Setting.UnitList.Select.Background, Setting.UnitList.Select.Grid, controller.sSequence(), new Vector3(400.0f, 690.0f, 0.0f), contents.transform, controller);

        // バックグラウンドへの楽曲設定
        gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID, LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
        // Both image components use the same MusicID entry, so the thumbnail that setShow turns on
        // belongs to the chosen song.
        gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID,mResource.Instance.Background.thumbImage);

        listModule.setShow();
    }

    protected override void setShow()
    {
        base.setShow();

        // MainKeyManager may be absent, so arrow-key focus is only set when it exists.
        if (mResource.MainKeyManager != null)
        {
            mResource.MainKeyManager.on(KeyCode.RightArrow);
        }

        // setThumb here is paired with unsetThumb in setExit.
        mResource.Instance.Background.setThumb();
        controller.infomationModule.set("UnitSelectVS");
    }

    public override void setExit()
    {
        mResource.Instance.Background.unsetThumb();
    }

    public void setSelect(string id)
    {
        // Null or empty ids are ignored and any earlier selectID is kept.
        if (id == null || id.Length < 1) return;
        selectID = id;

        // The match threshold is inclusive. With AttributionMatching 50, a match of 50 or 40 opens
        // the confirmation window, while 60 moves on to the equipment check.
        if (Setting.Common.AttributionMatching >= mParams.getAttributionMatch(mResource.User.chara, mResource.Mode.get<string>("MusicID", string.Empty), true))
        {
            WindowController.Init("ErrorWindow", new ErrorWindow(gameObject, "setSelectConfimation", Localization.Get("Confimation"), Localization.Get("UnitAttributionConfimation"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "MinusIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
            return;
        }
        // Skipped during the tutorial. Otherwise, equipping fewer units than equipCount asks the
        // player to confirm first.
        if (mResource.User.chara.getEquipCount() < mResource.User.equipCount && !TutorialController.isTutorial())
        {
            WindowController.Init("ErrorWindow", new ErrorWindow(gameObject, "setSelectConfimation", Localization.Get("Confimation"), Localization.Get("UnitNotFull"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "MinusIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
            return;
        }

        setControl(ModeData.ControlMode.Select);
    }
    /// <summary>
    /// Only the "yes" button proceeds. "no" leaves selectID set, so a later confirmed pick can
    /// still advance.
    /// </summary>
    public void setSelectConfimation(string mode)
    {
        if (mode != "yes") return;
        setControl(ModeData.ControlMode.Select);
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        // Input is dropped while an animation runs or control is disabled, and that includes a
        // "yes" arriving from setSelectConfimation.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
            return;
        if (mode == ModeData.ControlMode.NULL)
            return;

        if (mode == ModeData.ControlMode.Select)
        {
            // 値不整合
            if (selectID == null || selectID.Length < 1)
                return;

            // Each session key below goes through Mode.transfer before the support-select module
            // loads. A key the next page needs must be added to this list.
            mResource.Mode.transfer("MediaID");

            mResource.Mode.transfer("MultiUserPhoneEnemy01");
            mResource.Mode.transfer("MultiUserPhoneEnemy02");
            mResource.Mode.transfer("MultiUserPhoneEnemy03");
            mResource.Mode.transfer("MultiUserPhoneMe01");
            mResource.Mode.transfer("MultiUserPhoneMe02");
            mResource.Mode.transfer("MusicID");
            mResource.Mode.transfer("MusicBaught");

            mResource.Mode.transfer("MultiUserIDEnemy01");
            mResource.Mode.transfer("MultiUserIDEnemy02");
            mResource.Mode.transfer("MultiUserIDEnemy03");
            mResource.Mode.transfer("MultiUserIDMe01");
            mResource.Mode.transfer("MultiUserIDMe02");

            mResource.Mode.transfer("MultiUserURIEnemy01");
            mResource.Mode.transfer("MultiUserURIEnemy02");
            mResource.Mode.transfer("MultiUserURIEnemy03");
            mResource.Mode.transfer("MultiUserURIMe01");
            mResource.Mode.transfer("MultiUserURIMe02");

            mResource.Mode.transfer("MultiUserDummyEnemy01");
            mResource.Mode.transfer("MultiUserDummyEnemy02");
            mResource.Mode.transfer("MultiUserDummyEnemy03");

            mResource.Mode.transfer("MultiUserDummyMe01");
            mResource.Mode.transfer("MultiUserDummyMe02");

            mResource.Mode.transfer("MultiUserLocalEnemy01");
            mResource.Mode.transfer("MultiUserLocalEnemy02");
            mResource.Mode.transfer("MultiUserLocalEnemy03");

            mResource.Mode.transfer("MultiUserLocalMe01");
            mResource.Mode.transfer("MultiUserLocalMe02");

            mResource.Mode.transfer("MultiUserPartyPointEnemy");
            mResource.Mode.transfer("MultiUserPartyPointMe");

            mResource.Mode.transfer("MultiUserExpEnemy");
            mResource.Mode.transfer("MultiUserExpMe");

            mResource.Mode.transfer("ColInvited");
            mResource.Mode.transfer("ColFamousUser");

            controller.loadModule(ModeData.Mode.Play_Col_Session_SupportSelect);
        }
        if (mode == ModeData.ControlMode.Back)
        {
            controller.backModule();
        }
    }

    /// <summary>
    /// Forwards page commands to the unit list once it exists.
    /// </summary>
    public override void setCommand(mCommandManager.Command command)
    {
        if (listModule == null)
            return;

        listModule.setCommand(command);
    }

    /// <summary>
    /// Exceptions from setInitEndProcess are logged and shown through Error with their message used
    /// as a localisation key. setInitEnd is queued only if no error flag was raised.
    /// </summary>
    protected override IEnumerator setInit(bool overwrite)
    {
        try{
            setInitEndProcess();
        }catch(System.Exception e){
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if (!isError) {
            mResource.Thread.main = setInitEnd(overwrite);
        }

    }



    /// <summary>
    /// Returning true marks the back key as handled. While connected to a room it only shows an
    /// error window.
    /// </summary>
    public override bool keyDownBackFook()
    {
        if (isConnected)
        {
            WindowController.Init("BackError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get("ConnectBackError"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
            return true;
        }
        else
        {
            // Count is checked first so Peek is only called on a non-empty history. When the page
            // just before was MusicConfimation, backModule(2) skips over that page.
            if (mResource.Mode.pastMode.Count > 0
                && mResource.Mode.pastMode.Peek() == ModeData.Mode.Play_Col_Session_MusicConfimation)
            {
                mResource.Audio.audioPlay(controller.sClickMain());
                controller.backModule(2);
                return true;
            }
            else
            {
                return base.keyDownBackFook();
            }
        }
    }

    void Update()
    {
        // No network controller means nothing to track.
        if (mResource.NetworkController == null)
            return;

        if (isConnected)
        {
            // Leaving the room turns the move check off again.
            if (!mResource.NetworkController.InRoom)
            {
                isConnected = false;
                DisableMoveCheck();
            }
        }
        else if (!isConnected && mResource.NetworkController.InRoom)
        {
            // Runs once per join, because isConnected is set before the list is built.
            isConnected = true;

            List<ModeData.Mode> tmpList = new List<ModeData.Mode>()
            {
                ModeData.Mode.Play_Col_Session_UnitSelect
                ,ModeData.Mode.Play_Col_Session_LevelSelect
                ,ModeData.Mode.Play_Col_Session_Confimation
                ,ModeData.Mode.Play_Col_Session_SupportSelect
                ,ModeData.Mode.Play_Col_Session_MusicSelect
                ,ModeData.Mode.Play_Col_Session_MusicConfimation
                ,ModeData.Mode.Play_Col_Single_UnitSelect
                ,ModeData.Mode.Play_Col_Single_LevelSelect
                ,ModeData.Mode.Play_Col_Single_Confimation
                ,ModeData.Mode.Play_Col_Single_SupportSelect
                ,ModeData.Mode.Play_Col_Single_MusicSelect
                ,ModeData.Mode.Play_Col_Single_MusicConfimation
                ,ModeData.Mode.Shop_MusicSelect
                ,ModeData.Mode.Shop_ArtistSelect
                ,ModeData.Mode.Other_Music
                ,ModeData.Mode.Other_MusicRanking
                ,ModeData.Mode.Other_MusicScoreRanking
            };
            // The message and mode list are handed to EnableMoveCheck together. The list names the
            // collaborative session and single pages along with the music shop and music info
            // pages.
            EnableMoveCheck(Localization.Get("ColNetworkExitConfimation"), tmpList);
        }
    }

    /// <summary>
    /// After the base interrupt handling, the network controller is disconnected with both flags
    /// true.
    /// </summary>
    public override void setMoveCheckInterupt()
    {
        base.setMoveCheckInterupt();
        mResource.NetworkController.Disconnect(true, true);
    }
}
