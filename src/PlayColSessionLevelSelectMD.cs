/*
 * Shows the level list for a Col session, takes a level from Simple to Hell, stores it and hands
 * off to the session confirmation page. The base page calls chkInit, which refuses to build
 * without a MusicID in the mode data, then setFrame, setContents and setShow build the frame, the
 * list and the music-thumbnail background. A list pick through setSelect or a Select control both
 * end in setControl, which passes the listed mode keys to transfer, writes VSLevel and loads the
 * next module. Meanwhile Update watches whether the network controller is in a room and arms or
 * disarms a move check whose interrupt disconnects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static GameData;

public class PlayColSessionLevelSelectMD : PageModule {
    /// <summary>
    /// Built in setContents and null until then, which is why setCommand checks it before
    /// forwarding input.
    /// </summary>
    protected LevelListModule listModule;
    /// <summary>
    /// Level picked so far; None means no pick yet, and setControl then falls back to the list's
    /// current entry.
    /// </summary>
    protected GameLevel selectID = GameLevel.None;
    
    protected int myRating = 0;
    /// <summary>
    /// Room state last seen by Update, so the move check is only enabled or disabled when that
    /// state changes, not on every frame.
    /// </summary>
    protected bool isConnected;

    public PlayColSessionLevelSelectMD()
        : base() { }
    protected override void initData() {
        // Registers the page name, the localized titles and Play mode with the base page; both
        // mDefine arrays are empty.
        base.initData (
            "PlayColSessionLevelSelect", "ICol",
            Localization.Get("PlayLevelSelectPage"), Localization.Get("ColMode"),
            false, ModeData.Mode.Play, false, false, false, false, false, new mDefine[] {  }, new mDefine[] { }
        );
    }
    protected override bool chkInit () {
        // setContents looks up the music data by MusicID, so without it an InvalidData error task
        // is queued and init stops before the base checks run.
        if (string.IsNullOrEmpty (mResource.Mode.get<string> ("MusicID", string.Empty))) {
            mResource.Thread.frameTask = Error ("InvalidData");
            return false;
        }
        return base.chkInit ();
    }
    //フレームを生成する
    protected override void setFrame() {
        base.setFrame ();
        controller.infomationModule.sub (pageName);
        // The control bar uses the PlayVS left and right menu settings.
        controlModule = ControlModule.Initialize (gameObject, transform, controller, Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);
        controller.footerModule.setAllEnable ();

        isDemoUnUseCancel = true;
    }
    //コンテンツを生成する
    protected override void setContents () {
        // After the base contents, builds a VS-mode list bounded from Simple to Hell, the same
        // range setSelect accepts, passing "setSelect" as the event name and placing it at (400,
        // 690) under contents.
        base.setContents();
        //レベルリストモジュールを生成
        listModule = LevelListModule.Initialize (gameObject,
                                                 "setSelect",
                                                 new LevelList (controller, GameMode.VS, true, true, false, false, null, 0, GameLevel.Simple, GameLevel.Hell),
                                                 Setting.Common.ListView, Setting.LevelList.Background, Setting.LevelList.Grid,
                                                 controller.sSequence (), new Vector3 (400f, 690f, 0f),
                                                 contents.transform, controller);

        //背景変更用
        gameObject.AddComponent<LoadImage> ().init (
                Setting.Music.Data [mResource.Mode.get<string> ("MusicID", string.Empty)].ID,
                LoadImage.getURL (LoadImage.Type.MusicThumb),
                Setting.Music.Data [mResource.Mode.get<string> ("MusicID", string.Empty)].music.thumb,
                Setting.Music.Data [mResource.Mode.get<string> ("MusicID", string.Empty)].music.thumb, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage (mLayout.AlternativeImageType.Music)
                );
        // Both image components are keyed by the same music entry ID; the second is given the
        // shared background's thumbImage, which setShow switches to and setExit releases.
        gameObject.AddComponent<SetLoadedImage> ().init (Setting.Music.Data [mResource.Mode.get<string> ("MusicID", string.Empty)].ID, mResource.Instance.Background.thumbImage);


        //デモ時はコントローラのBackボタンを使用不可にする
        if (mResource.Instance.scene.DemoMode)
            controlModule.setState(ModeData.ControlMode.Back, false);

        // Shown last, after the Back button state for demo mode has been set.
        listModule.setShow ();
    }
    protected override void setShow() {
        // Enables right-arrow tracking only when a key manager exists, then switches the
        // background to the music thumbnail and sets the LevelSelect help text.
        base.setShow ();
        
        //右キー 取得処理開始
        if (mResource.MainKeyManager != null)
            mResource.MainKeyManager.on (KeyCode.RightArrow);
        
        //カスタム背景に変更
        mResource.Instance.Background.setThumb();
        //ボタン説明
        controller.infomationModule.set ("LevelSelect");
    }
    
    //イベント受取:レベル選択
    public void setSelect (GameLevel level) {
        // Levels outside Simple..Hell, None included, are ignored, so selectID keeps its
        // previous value and the page does not advance.
        if (level < GameLevel.Simple || GameLevel.Hell < level) {
            return;
        }
        selectID = level;
        
        // A valid pick goes straight into setControl's Select path, so it is still dropped while
        // an animation runs or the control flag is off.
        setControl (ModeData.ControlMode.Select);
    }
    
        
    //ダイアログイベント
    public void setSelectConfimation (string mode) {
        //イベント判定
        if (mode != "yes") return;
        
        //マッチングへ
        setControl (ModeData.ControlMode.Select);
    }
    
    /// <summary>
    /// Undoes the setThumb call made in setShow.
    /// </summary>
    public override void setExit () {
        mResource.Instance.Background.unsetThumb ();
    }
    
    public override void setControl (ModeData.ControlMode mode) {
        // Input is ignored during animations or while the Enable control flag is cleared, for
        // every mode, Back included.
        if (mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable))
            return;

        //イベント判定
        if (mode == ModeData.ControlMode.UnUse)
            return;

        // Select is reached from a list pick, from a yes in the dialog event, or from the control
        // bar.
        if (mode == ModeData.ControlMode.Select) {
            //VS対戦用の変数を全て破棄
            mResource.Mode.transfer ("MediaID");
            mResource.Mode.transfer ("MultiUserPhoneEnemy01");
            mResource.Mode.transfer ("MultiUserPhoneEnemy02");
            mResource.Mode.transfer ("MultiUserPhoneEnemy03");
            mResource.Mode.transfer ("MultiUserPhoneMe01");
            mResource.Mode.transfer ("MultiUserPhoneMe02");
            mResource.Mode.transfer ("MusicID");
            mResource.Mode.transfer ("MusicBaught");
            mResource.Mode.transfer ("MultiUserIDEnemy01");
            mResource.Mode.transfer ("MultiUserIDEnemy02");
            mResource.Mode.transfer ("MultiUserIDEnemy03");
            mResource.Mode.transfer ("MultiUserIDMe01");
            mResource.Mode.transfer ("MultiUserIDMe02");
            mResource.Mode.transfer ("MultiUserURIEnemy01");
            mResource.Mode.transfer ("MultiUserURIEnemy02");
            mResource.Mode.transfer ("MultiUserURIEnemy03");
            mResource.Mode.transfer ("MultiUserURIMe01");
            mResource.Mode.transfer ("MultiUserURIMe02");
            mResource.Mode.transfer ("MultiUserDummyEnemy01");
            mResource.Mode.transfer ("MultiUserDummyEnemy02");
            mResource.Mode.transfer ("MultiUserDummyEnemy03");
            mResource.Mode.transfer ("MultiUserDummyMe01");
            mResource.Mode.transfer ("MultiUserDummyMe02");
            mResource.Mode.transfer ("MultiUserLocalEnemy01");
            mResource.Mode.transfer ("MultiUserLocalEnemy02");
            mResource.Mode.transfer ("MultiUserLocalEnemy03");
            mResource.Mode.transfer ("MultiUserLocalMe01");
            mResource.Mode.transfer ("MultiUserLocalMe02");
            mResource.Mode.transfer ("MultiUserPartyPointEnemy");
            mResource.Mode.transfer ("MultiUserPartyPointMe");
            mResource.Mode.transfer ("MultiUserExpEnemy");
            mResource.Mode.transfer ("MultiUserExpMe");
            mResource.Mode.transfer ("ColInvited");
            mResource.Mode.transfer ("ColFamousUser");

            //レベル選択
            if (selectID == GameLevel.None)
                selectID = ((LevelList)listModule.list).get ().level;
            
            // Example: picking Hell stores (int)GameLevel.Hell under VSLevel; a Select with no
            // prior pick stores the level of the list's current entry instead.
            mResource.Mode.set ("VSLevel", (int)selectID);
            
            //決定
            controller.loadModule (ModeData.Mode.Play_Col_Session_Confimation);
        }
        
        // Checked separately from Select, and also subject to the gate at the top.
        if (mode == ModeData.ControlMode.Back)
            controller.backModule ();
    }
    public override void setCommand (mCommandManager.Command command) {
        // Commands that arrive before setContents are dropped, since the list does not exist yet.
        if (listModule == null)
            return;
        listModule.setCommand (command);
    }
    protected override IEnumerator setInit (bool overwrite) {
        try {
            // If this throws, the stack trace is logged and the main thread task becomes an error
            // page keyed by the localized exception message.
            setInitEndProcess ();
        } catch (Exception e) {
            //エラーページ
            Debug.Log (e.StackTrace);
            mResource.Thread.main = Error (Localization.Get (e.Message));
            yield break;
        }
        
        // Continues to setInitEnd only when isError is not set.
        if (!isError)
            mResource.Thread.main = setInitEnd (overwrite);
    }
    void Update() {
        // Without a network controller, room state is not tracked and isConnected keeps its value.
        if (mResource.NetworkController == null) {
            return;
        }

        if (isConnected) {
            // Leaving the room disables the move check once and clears isConnected.
            if (!mResource.NetworkController.InRoom) {
                isConnected = false;
                DisableMoveCheck();
                return;
            }
        }
        else {
            if (!isConnected && mResource.NetworkController.InRoom) {
                // Entering a room enables the move check with the localized exit confirmation and
                // the listed Col session, Col single, shop and Other music pages.
                isConnected = true;
                EnableMoveCheck(Localization.Get("ColNetworkExitConfimation"), 
                                new List<ModeData.Mode>()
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
                                });
            }
        }
    }

    public override void setMoveCheckInterupt()
    {
        // Runs the base handling first, then disconnects from the network with both flags true.
        base.setMoveCheckInterupt();
        mResource.NetworkController.Disconnect(true, true);
    }
}
