/*
 * Shows the player's unit list before a tower run and, after up to two confirmation windows,
 * creates, saves and reloads tower data from the TowerData mode value, then loads the tower start
 * movie. The run can start from the portrait start button, the landscape Submit control or picking
 * a unit, and each path goes through setStart, setSelectConfimation and setSelectEnd in that
 * order. setInit loads nothing of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayTowerUnitConfimationMD : PageModule {

    protected UnitListModule listModule;
    protected string selectID;
    protected int myRating;
    public GenericButton startButton;

    protected override void initData() {
        base.initData("PlayTowerUnitConfimation", "IVS", Localization.Get("PlayUnitConfimationPage"), Localization.Get("BattleTowerMode"), false, ModeData.Mode.Play, false, false, true, false, false, new mDefine[0], new mDefine[0]);
	}

    /// <summary>
    /// TowerData must be in the mode data; without it an error task is queued and setup stops.
    /// </summary>
    protected override bool chkInit() {
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("TowerData", string.Empty))) {
            mResource.Thread.frameTask = this.Error("InvalidData");
            return false;
        }

        return base.chkInit();
    }

	protected override void setFrame() {
		base.setFrame();

		// The subtitle shows the stage-0 title of the tower named by the TowerData mode value.
		this.controller.infomationModule.sub(Setting.BattleTower.Data[mResource.Mode.get<string>("TowerData", string.Empty)].getTitle(0));
		this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, this.controller, Setting.PlayUnitConfimation.LeftMenu, !mResource.Instance.scene.isLandscape ? Setting.PlayUnitConfimation.RightMenu : Setting.PlayUnitConfimation.RightMenuLandscape);
		
        // Both tower backgrounds are registered once, picked by orientation; existing entries are
        // kept.
        if (mResource.Instance.scene.isLandscape) {
            if ( ! mResource.Asset.images.ContainsKey("TowerBG")) {
                mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand));
            }
            if ( ! mResource.Asset.images.ContainsKey("TowerEntranceBG")) {
                mResource.Asset.images.Add("TowerEntranceBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerEntLand));
            }
        } else {
            if ( ! mResource.Asset.images.ContainsKey("TowerBG")) {
                mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.Tower));
            }
            if ( ! mResource.Asset.images.ContainsKey("TowerEntranceBG")) {
                mResource.Asset.images.Add("TowerEntranceBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerEnt));
            }
        }

        // Landscape highlights the Submit control in place of a start button; in portrait, the big
        // button calls setStart by name.
        if (mResource.Instance.scene.isLandscape) {
            this.controlModule.activeLight(ModeData.ControlMode.Submit);
        } else {
            this.startButton = GenericButton.Initialize(0, this.gameObject, "setStart", "SubmitIcon", Localization.Get("Start"), null, GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Red.c, false, this.transform, Setting.GenericButton.SubmitBigButtonPosition);
            this.startButton.setLight();
        }
	}

    protected override void setContents() {
		base.setContents();

        // Coming from map select keeps the current background instead of switching to the
        // entrance.
        if (mResource.Mode.prevMode != ModeData.Mode.Play_Tower_MapSelect) {
            mResource.Instance.Background.change("TowerEntranceBG");
        }

        this.listModule = UnitListModule.Initialize(this.gameObject, "setSelect", UnitListModule.Mode.TowerConfimation, 
			new UnitList(this.controller, UnitList.Mode.Select, false), 
			Setting.Common.ListView, Setting.UnitList.Select.Background, Setting.UnitList.Select.Grid, this.controller.sSequence(), 
			new Vector3(400, 690, 0), this.contents.transform, this.controller);

        this.listModule.setShow();
    }

    protected override void setShow() {
		base.setShow();

        if (mResource.MainKeyManager != null) {
            mResource.MainKeyManager.on(KeyCode.RightArrow);
        }

		this.controller.infomationModule.set("UnitConfimation", new string[0]);
    }

	public override void setExit() {
	}

	protected override void setEnd() {
		base.setEnd();

        mResource.Instance.Background.reload(mResource.Mode.mode, BackgroundModule.Mode.Tower);
    }

    /* ---------------------- */

    public void setSelect(string id) {
        if ((id == null) || (id.Length < 1)) {
            return;
        }
        // The unit id is only stored here; picking a unit starts the same flow as the start
        // button.
        this.selectID = id;

        this.setStart();
    }

    /* ---------------------- */

    public void setStart() {
        // Outside the tutorial, when fewer units are equipped than allowed, a yes/no warning asks
        // first; otherwise the flow goes on as if yes had been answered.
        if ((mResource.User.chara.getEquipCount() < mResource.User.equipCount) && !TutorialController.isTutorial()) {
            WindowController.Init("ErrorWindow", new ErrorWindow(this.gameObject, "setSelectConfimation", Localization.Get("Confimation"), Localization.Get("UnitNotFull"), 
                new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
                new mButton("no", Localization.Get("NO"), "MinusIcon")
            ), new WindowController.WindowOption[]{
                WindowController.WindowOption.Show,
            });
        } else {
            this.setSelectConfimation("yes");
        }
    }

    public void setSelectConfimation(string mode) {
        if (mode != "yes") {
            return;
        }

        WindowController.Init("BattleTowerWindowItem",
            new ErrorWindow(this.gameObject, "setSelectEnd", Localization.Get("Confimation"), Localization.Get("TowerUnitConfimation"), 
                new mButton("yes", Localization.Get("Start"), "SubmitIcon"),
                new mButton("no", Localization.Get("CANCEL"), "CloseIcon")
            ), new WindowController.WindowOption[]{
                WindowController.WindowOption.Show,
            });
    }

    public void setSelectEnd(string mode) {
        // New tower data is built from the mode value and the user, saved, and then reloaded, so
        // mResource.Tower holds what loadData returns before the module change.
        if (mode != "yes") { return; }
        mResource.Tower = new TowerData(mResource.Mode.get<string>("TowerData", string.Empty), mResource.User);
        mResource.Tower.saveData();
        mResource.Tower = TowerData.loadData();
		mResource.Mode.transfer("TowerData");

        this.controller.loadModule(ModeData.Mode.Play_Tower_StartMovie);
    }

    /// <summary>
    /// Input is ignored during animations or while controls are disabled. Back leaves the page, and
    /// Submit starts the same flow as the start button.
    /// </summary>
    public override void setControl(ModeData.ControlMode mode) {
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
            return;
        }
            
		if (mode == ModeData.ControlMode.None) {return;}

		if (mode == ModeData.ControlMode.Back) {
			this.controller.backModule();
		}
		if (mode == ModeData.ControlMode.Submit) {
			this.setStart();
		}
	}
    
    /// <summary>
    /// Commands are forwarded to the unit list once it exists.
    /// </summary>
    public override void setCommand(mCommandManager.Command command) {
        if (this.listModule == null) {return;}
		this.listModule.setCommand(command);
	}

    /// <summary>
    /// Setup only runs the end process; any exception is logged and shown as a localised error.
    /// </summary>
    protected override System.Collections.IEnumerator setInit(bool overwrite) {
        try {
			this.setInitEndProcess();
        } catch (System.Exception e) {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = this.Error(Localization.Get(e.Message));
            yield break;
        }

        if ( ! this.isError) {
            mResource.Thread.main = this.setInitEnd(overwrite);
        }
    }
}
