/*
 * Runs the tower-mode difficulty picker for the current stage. It lists only the levels between
 * the stage's startLevel and endLevel, shows the chosen music's thumbnail, and on a pick stores
 * the level as "VSLevel" and loads the tower confirmation page. chkInit refuses to build the page
 * unless the "MusicID" and "TowerData" mode values are non-empty. setContents and setShow both
 * stop early when tower data cannot be loaded, and setShow then sends the player home. The list
 * reports picks to setSelect, which goes through setControl so the same status checks apply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayTowerLevelSelectMD : PageModule
{
	protected LevelListModule listModule;

	/// <summary>
	/// Set by setSelect and read by the Select case of setControl.
	/// </summary>
	protected GameData.GameLevel selectID;
	protected int myRating;

	protected override void initData()
	{
		base.initData("PlayTowerLevelSelect", "ITower", 
		              Localization.Get("PlayLevelSelectPage"), Localization.Get("TowerMode"),
		              false, ModeData.Mode.Play, false, false, true, false, false);
	}

	/// <summary>
	/// Each failed check queues an error on the frame task and returns false, so the page is not
	/// built.
	/// </summary>
	protected override bool chkInit()
	{
		if(string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty)))
		{
			mResource.Thread.frameTask = Error("InvalidData");
			
			return false;
		}

		if(string.IsNullOrEmpty(mResource.Mode.get<string>("TowerData", string.Empty)))
		{
			mResource.Thread.frameTask = Error("InvalidData");
			
			return false;
		}

		return base.chkInit();
	}

	protected override void setFrame()
	{
		base.setFrame();

		this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, this.controller,
		                                              Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);

		if(!mResource.Tower.isSet())
			mResource.Tower  = TowerData.loadData();

		if(mResource.Tower.isSet() && mResource.Tower.item != null)
			this.controller.infomationModule.setTreasure(mResource.Tower.item.Count);

		if(mResource.Tower.isSet())
			this.controller.infomationModule.sub(Setting.BattleTower.Data[mResource.Tower.ID].getTitle(mResource.Tower.nowStageNum));

		if(mResource.Instance.scene.isLandscape)
		{
			if(!mResource.Asset.images.ContainsKey("TowerBG"))
				mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand));
		}
		else
		{
			if(!mResource.Asset.images.ContainsKey("TowerBG"))
				mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.Tower));
		}
	}

	protected override void setContents()
	{
		// Returns before base.setContents when tower data is missing, leaving listModule null so
		// setCommand ignores input.
		if(!mResource.Tower.isSet()) return;

		base.setContents();

		mResource.Instance.Background.change("TowerBG");

		// The list is bounded by the current stage's startLevel and endLevel and reports picks to
		// setSelect.
		this.listModule = LevelListModule.Initialize(this.gameObject, "setSelect",
		                                             new LevelList(this.controller, GameData.GameMode.VS, false, false, false, true, mResource.Tower.ID,
		                                                           mResource.Tower.nowStageNum, 
		                                                           Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].startLevel,
		                                                           Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].endLevel), 
		                                             Setting.Common.ListView, Setting.LevelList.Background, 
		                                             Setting.LevelList.Grid, this.controller.sSequence(), new Vector3(400f, 690f, 0f), this.contents.transform, this.controller);
		this.listModule.setShow();

		this.gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID,
		                                               LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb,
		                                               Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.CharactorIcon.Chara.scale, null, 
		                                               mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));

		this.gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID,
		                                                    mResource.Instance.Background.thumbImage);

		// Stores GameData.GameLevel.Normal's name as the "LevelListTarget" mode value.
		mResource.Mode.set("LevelListTarget", string.Empty + GameData.GameLevel.Normal.ToString());
	}

	protected override void setShow()
	{
		if(!mResource.Tower.isSet())
		{
			this.controller.backHome();
			return;
		}

		base.setShow();

		if(mResource.MainKeyManager != null)
			mResource.MainKeyManager.on(KeyCode.RightArrow);

		mResource.Instance.Background.setThumb();

		this.controller.infomationModule.set("LevelSelect");
	}

	public void setSelect(GameData.GameLevel level)
	{
		// Values outside Simple..Hell are ignored and leave selectID unchanged.
		if(level < GameData.GameLevel.Simple || level > GameData.GameLevel.Hell) return;
		
		this.selectID = level;
		
		this.setControl(ModeData.ControlMode.Select);
	}

	/// <summary>
	/// Any answer other than "yes" is ignored; "yes" repeats Select with the stored selectID.
	/// </summary>
	public void setSelectConfimation(string mode)
	{
		if(mode != "yes") return;

		this.setControl(ModeData.ControlMode.Select);
	}

	public override void setExit()
	{
		mResource.Instance.Background.unsetThumb();

		this.controller.infomationModule.unsetTreasure();
	}

	protected override void setEnd()
	{
		base.setEnd();

		mResource.Instance.Background.reload(mResource.Mode.mode, BackgroundModule.Mode.Tower);
	}

	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		
		if(mode == ModeData.ControlMode.NULL) return;
		
		switch(mode)
		{
			// Passes the music, tower and VS-user keys to Mode.transfer, then stores the picked
			// level as an int before loading the confirmation page.
			case ModeData.ControlMode.Select:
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

				mResource.Mode.set("VSLevel", (int)this.selectID);

				this.controller.loadModule(ModeData.Mode.Play_Tower_Confimation);

				break;

			case ModeData.ControlMode.Back:

				this.controller.backModule();

				break;
		}
	}

	/// <summary>
	/// Commands arriving before the list exists are dropped.
	/// </summary>
	public override void setCommand(mCommandManager.Command command)
	{
		if(this.listModule == null) return;
		
		this.listModule.setCommand(command);
	}

	/// <summary>
	/// Same flow as other pages, but the stack trace is logged before the error runs on the main
	/// thread.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			setInitEndProcess();
		}
		catch (Exception e)
		{
			Debug.Log(e.StackTrace);

			mResource.Thread.main = Error(Localization.Get(e.Message));
			
			yield break;
		}
		
		if(!isError)
			mResource.Thread.main = setInitEnd(overwrite);
	}
}
