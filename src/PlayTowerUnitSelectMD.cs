/*
 * Tower-mode unit selection page: it requires a music ID and tower data in the mode data, loads
 * tower data if none is set, shows a unit list, and forwards the picked unit to the support-select
 * module. A picked id is stored by setSelect, which may first ask for confirmation through a
 * window whose answer arrives in setSelectConfimation. setControl then carries the mode keys
 * forward and loads the next module. The overrides hook into the PageModule lifecycle, and each
 * stage re-checks that tower data is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayTowerUnitSelectMD : PageModule
{
    
    /// <summary>
    /// Stays null until setContents builds the list, and it does so only when tower data is set, so
    /// setCommand checks it before use.
    /// </summary>
    protected UnitListModule listModule;
    /// <summary>
    /// Set by setSelect; the Select branch of setControl does nothing while this is null or empty.
    /// </summary>
    protected string selectID;
    protected int myRating;
    
    public PlayTowerUnitSelectMD() { }
    
    protected override void initData()
    {
        initData("PlayTowerUnitSelect", "ITower", Localization.Get("PlayUnitSelectPage"), Localization.Get("TowerMode"), false, ModeData.Mode.Play, false, false, true, false, false, new mDefine[0], new mDefine[0]);
    }
    
    protected override bool chkInit()
    {
        // Both MusicID and TowerData must be non-empty, otherwise an error task is queued on the
        // frame thread and the base check is skipped.
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty)))
        {
            mResource.Thread.frameTask = Error("InvalidData");
            return false;
        }
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("TowerData", string.Empty)))
        {
            mResource.Thread.frameTask = Error("InvalidData");
            return false;
        }
        return base.chkInit();
    }
    
    protected override void setFrame()
    {
        base.setFrame();
        
        this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);
        
        // Loading may still leave the tower unset, so each following line checks isSet again.
        if (!mResource.Tower.isSet()) mResource.Tower = TowerData.loadData();
        if (mResource.Tower.isSet() && mResource.Tower.item != null) controller.infomationModule.setTreasure(mResource.Tower.item.Count);
        // The subtitle is the title of the current stage, read from the BattleTower settings entry
        // for this tower ID.
        if (mResource.Tower.isSet()) controller.infomationModule.sub(Setting.BattleTower.Data[mResource.Tower.ID].getTitle(mResource.Tower.nowStageNum));
        // The image is added under TowerBG only if that key is absent, so the orientation seen at
        // the first add decides which variant stays.
        if (mResource.Instance.scene.isLandscape) { if (!mResource.Asset.images.ContainsKey("TowerBG")) mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand)); }
        else { if (!mResource.Asset.images.ContainsKey("TowerBG")) mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.Tower)); }
    }
    
    protected override void setContents()
    {
        // Without tower data no contents are built; setShow then sends the user home instead.
        if (!mResource.Tower.isSet()) return;

        base.setContents();
        
        mResource.Instance.Background.change("TowerBG");
        
        // The string "setSelect" matches the public method below that takes the chosen unit id.
        listModule = UnitListModule.Initialize(this.gameObject, "setSelect", UnitListModule.Mode.TowerPlay, new UnitList(controller, UnitList.Mode.TowerSelect, false), Setting.Common.ListView, Setting.UnitList.Select.Background, Setting.UnitList.Select.Grid, controller.sSequence(), new Vector3(400f, 690f, 0f), contents.transform, controller);
        
        listModule.setShow();
        
        // Loads the music thumbnail by the current MusicID, with the alternative music image as
        // fallback, and ties it to the background thumb image.
        this.gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID, LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.CharactorIcon.Chara.scale, (string)null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));this.gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID, mResource.Instance.Background.thumbImage);
    }
    
    protected override void setShow()
    {
        if (!mResource.Tower.isSet()) { controller.backHome(); return; }
        
        base.setShow();
        
        if (mResource.MainKeyManager != null) mResource.MainKeyManager.on(KeyCode.RightArrow);
        
        mResource.Instance.Background.setThumb();
        
        this.controller.infomationModule.set("UnitSelectVS");
    }
    
    /// <summary>
    /// Undoes the thumb and treasure display set up in setShow and setFrame.
    /// </summary>
    public override void setExit()
    {
        mResource.Instance.Background.unsetThumb();
        controller.infomationModule.unsetTreasure();
    }

    protected override void setEnd()
    {
        base.setEnd();
        
        mResource.Instance.Background.reload(mResource.Mode.mode, BackgroundModule.Mode.Tower);
    }

    public void setSelect(string id)
    {
        // A null or empty id is ignored, and any earlier selectID stays.
        if (id == null || id.Length < 1) return;
        this.selectID = id;
        
        // Confirmation is asked when the configured threshold is at or above the computed match;
        // for example threshold 50 with match 40 opens the window, match 60 goes straight to
        // Select.
        if (Setting.Common.AttributionMatching >= mParams.getAttributionMatch(mResource.Tower.chara, mResource.Mode.get<string>("MusicID", string.Empty), true, null))
            WindowController.Init("ErrorWindow", new ErrorWindow(this.gameObject, "setSelectConfimation", Localization.Get("Confimation"), Localization.Get("UnitAttributionConfimation"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "MinusIcon")), WindowController.WindowOption.Show);
        else 
            setControl(ModeData.ControlMode.Select);
    }
    public void setSelectConfimation(string mode)
    {
        // Any answer other than "yes" keeps the stored id but does not move on.
        if (mode != "yes") return;
        setControl(ModeData.ControlMode.Select);
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        // Input is dropped during animation or while the control flag is off, and this also covers
        // the path from the confirmation window.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
        if (mode == ModeData.ControlMode.None) return;
        
        if (mode == ModeData.ControlMode.Select)
        {
            if (this.selectID == null || this.selectID.Length < 1) return;
                
            // Each key below is passed on through transfer before the support-select module is
            // loaded.
            mResource.Mode.transfer("MusicID");
            mResource.Mode.transfer("TowerData");
            mResource.Mode.transfer("MusicBaught");
            mResource.Mode.transfer("VSUserID");
            mResource.Mode.transfer("VSUserURI");
            mResource.Mode.transfer("VSUserType");
            
            mResource.Mode.transfer("VSUserIsDummy");
            mResource.Mode.transfer("VSUserRanking");
            mResource.Mode.transfer("VSUserPartyPoint");
            mResource.Mode.transfer("VSUserExp");
            controller.loadModule(ModeData.Mode.Play_Tower_SupportSelect);
        }

        if (mode == ModeData.ControlMode.Back)
        {
            controller.backModule();
        }
    }

    public override void setCommand(mCommandManager.Command command)
    {
        if (listModule == null) return;
        listModule.setCommand(command);
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            // If this throws, the stack trace is logged, the main thread gets an error with the
            // localized message, and the coroutine stops; setInitEnd runs only when no error is
            // flagged.
            setInitEndProcess();
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if (!isError) mResource.Thread.main = setInitEnd(overwrite);
    }
}
