/*
 * Shows the level choice for a single-player collaboration match on an already chosen piece of
 * music, then hands the match setup on to the confirmation page. chkInit refuses to open without a
 * MusicID in mode data, and setContents builds a level list bounded to Simple through Hell and
 * loads that music's thumbnail. A level chosen from the list callback, or confirmed with "yes",
 * goes through setControl, which passes on the mode keys, writes VSLevel and loads
 * Play_Col_Single_Confimation. Update follows the network room state every frame and arms a move
 * check while in a room; interrupting that check disconnects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayColSingleLevelSelectMD : PageModule
{
	protected LevelListModule listModule;
	/// <summary>
	/// Level picked through setSelect; setControl falls back to the list's current entry when this
	/// is still None.
	/// </summary>
	protected GameData.GameLevel selectID;
	protected int myRating;

	protected override void initData() { initData("PlayColSingleLevelSelect", "ICol",
			Localization.Get("PlayLevelSelectPage"), Localization.Get("ColMode"),
			false, ModeData.Mode.Play, false, false, false, false, false); }
	protected override bool chkInit() {
		// Every later step indexes Setting.Music.Data with this key, so an empty MusicID stops the
		// page here with an InvalidData error instead of opening it.
		if(string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", ""))) {
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}
		return base.chkInit();
	}

	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);
		if(mResource.Instance.scene.DemoMode)
			controlModule.setState(ModeData.ControlMode.Back, false);
		controller.footerModule.setAllEnable();
		isDemoUnUseCancel = true;
	}
	protected override void setContents() {
		base.setContents();
		// The callback name "setSelect" routes list picks to setSelect below, and the Simple to
		// Hell bounds match the range that method accepts.
		listModule = LevelListModule.Initialize(gameObject, "setSelect", new LevelList(controller, GameData.GameMode.VS, true, false, false,
																					   false, null, 0, GameData.GameLevel.Simple, GameData.GameLevel.Hell),
											   Setting.Common.ListView, Setting.LevelList.Background, Setting.LevelList.Grid,
											   controller.sSequence(), new Vector3(400, 690, 0), contents.transform, controller);

		gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", "")].ID,
												  LoadImage.getURL(LoadImage.Type.MusicThumb),
												  Setting.Music.Data[mResource.Mode.get<string>("MusicID", "")].music.thumb,
												  Setting.Music.Data[mResource.Mode.get<string>("MusicID", "")].music.thumb,
												  Setting.CharactorIcon.Chara.scale,
												  null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
		gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", "")].ID,
													   mResource.Instance.Background.thumbImage);
		listModule.setShow();
	}
	protected override void setShow() {
		base.setShow();
		if(mResource.MainKeyManager != null)
			mResource.MainKeyManager.on(KeyCode.RightArrow);
		mResource.Instance.Background.setThumb();
		controller.infomationModule.set("LevelSelect");
	}
	public void setSelect(GameData.GameLevel level) {
		// Values outside Simple to Hell are dropped without touching selectID or changing page.
		if(level < GameData.GameLevel.Simple || level > GameData.GameLevel.Hell) return;
		selectID = level;
		setControl(ModeData.ControlMode.Select);
	}
	public void setSelectConfimation(string mode) {
		// Any answer other than "yes" leaves the page as it is; "yes" reuses whatever selectID
		// holds.
		if(mode != "yes") return;
		setControl(ModeData.ControlMode.Select);
	}

	public override void setExit() { mResource.Instance.Background.unsetThumb(); }

	public override void setControl(ModeData.ControlMode mode) {
		// Input is ignored while an animation runs or while the control-enable flag is off.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if(mode == ModeData.ControlMode.Standerd) return;
		if(mode == ModeData.ControlMode.Select) {
			// These keys are passed on through mResource.Mode.transfer so the confirmation page
			// keeps the same opponent, music and collaboration flags; only VSLevel is written
			// fresh below.
			mResource.Mode.transfer("MediaID");
			mResource.Mode.transfer("VSUserPhone");
			mResource.Mode.transfer("MusicID");
			mResource.Mode.transfer("MusicBaught");
			mResource.Mode.transfer("VSUserID");
			mResource.Mode.transfer("VSUserURI");
			mResource.Mode.transfer("VSUserType");
			mResource.Mode.transfer("VSUserIsDummy");
			mResource.Mode.transfer("VSUserIsLocal");
			mResource.Mode.transfer("VSUserPartyPoint");
			mResource.Mode.transfer("VSUserExp");
			mResource.Mode.transfer("ColUnUseNetwork");
			mResource.Mode.transfer("ColInvited");
			mResource.Mode.transfer("ColFamousUser");
			// When nothing was picked yet, the entry the list currently points at becomes the
			// level.
			if(selectID == GameData.GameLevel.None) selectID = ((LevelList)listModule.list).get().level;
			mResource.Mode.set("VSLevel", (int)selectID);
			controller.loadModule(ModeData.Mode.Play_Col_Single_Confimation); }
		if(mode == ModeData.ControlMode.Back) controller.backModule();
	}
	public override void setCommand(mCommandManager.Command command) {
		if(listModule == null) return;
		listModule.setCommand(command);
	}

	protected override IEnumerator setInit(bool overwrite) {
		// An exception from setInitEndProcess shows its message, localized, as an error and ends
		// the coroutine before setInitEnd is queued.
		try { setInitEndProcess(); } catch(System.Exception e) { Debug.Log(e.StackTrace); mResource.Thread.main = Error(Localization.Get(e.Message)); yield break; }
		if(!isError) mResource.Thread.main = setInitEnd(overwrite);
	}

	/// <summary>
	/// Last seen InRoom state, so Update acts only on a change: once on joining and once on
	/// leaving, not every frame.
	/// </summary>
	protected bool isConnected;
	void Update() {
		if(mResource.NetworkController == null) return;
		if(isConnected) {
			if(!mResource.NetworkController.InRoom) {
				isConnected = false;
				DisableMoveCheck();
			}
		} else {
			// On joining a room, EnableMoveCheck is armed with the disconnect confirmation text
			// and the list of collaboration, shop and music pages below.
			if(!isConnected && mResource.NetworkController.InRoom) {
				isConnected = true;
				var check = new List<ModeData.Mode>() {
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
					ModeData.Mode.Other_MusicScoreRanking,
				};
				EnableMoveCheck(Localization.Get("ColNetworkExitConfimation"), check);
			}
		}
	}
	public override void setMoveCheckInterupt() {
		base.setMoveCheckInterupt();
		// After the base handling, leaving through the move check also drops the network
		// connection.
		mResource.NetworkController.Disconnect(true, true);
	}
}
