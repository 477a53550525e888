/*
 * Lets the player pick the difficulty for a VS match on a song chosen on an earlier page. chkInit
 * stops the page when mode data has no MusicID. setContents builds a level list limited to Simple
 * through Hell, shows that song's thumbnail and sets LevelListTarget to Normal. A tapped level
 * (setSelect), setVRNext and a "yes" confirmation all go through setControl. setControl passes on
 * the music and opponent keys, stores VSLevel and loads the VS confirmation module.
 */
using UnityEngine;
using System.Collections;

public class PlayVSLevelSelectMD : PageModule
{
	/// <summary>
	/// Built in setContents and read by setControl and setCommand; commands arriving before it
	/// exists are dropped.
	/// </summary>
	protected LevelListModule listModule;
	
	/// <summary>
	/// Stays None until a level is tapped; on Select it then falls back to the list's current
	/// item.
	/// </summary>
	protected GameData.GameLevel selectID = GameData.GameLevel.None;
	
	protected int myRating;
	
	protected override void initData()
	{
		base.initData(
			"PlayVSLevelSelect", 
			"IVS", 
			Localization.Get("PlayLevelSelectPage"),
			Localization.Get("VSMode"),
			false, 
			ModeData.Mode.Play, 
			false, 
			false, 
			true, 
			false, 
			false);
	}
	
	protected override bool chkInit()
	{
		// With no MusicID the thumbnail lookups in setContents have nothing to use, so an error
		// frame task is queued and false is returned before base.chkInit runs.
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
		
		controlModule = ControlModule.Initialize(
			gameObject, 
			transform, 
			controller,
			Setting.PlayVS.LeftMenu,
			Setting.PlayVS.RightMenu);
	}
	
	protected override void setContents()
	{
		base.setContents();
		
		// The handler name "setSelect" matches the public method below, and the Simple to Hell
		// bounds match the range that setSelect accepts.
		listModule = LevelListModule.Initialize(
			gameObject,
			"setSelect", 
			new LevelList(controller, GameData.GameMode.VS, false, false, false, false, null, 0, GameData.GameLevel.Simple, GameData.GameLevel.Hell),
			Setting.Common.ListView, 
			Setting.LevelList.Background,
			Setting.LevelList.Grid,
			controller.sSequence(), 
			new Vector3(400, 690, 0), 
			contents.transform, 
			controller);
		listModule.setShow();
		
		// The thumbnail and its background copy are both looked up in Setting.Music.Data by the
		// same MusicID that chkInit checked.
		gameObject.AddComponent<LoadImage>().init(
			Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID,
			LoadImage.getURL(LoadImage.Type.MusicThumb),
			Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb,
			Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb,
			Setting.CharactorIcon.Chara.scale,
			null,
			mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
		
		gameObject.AddComponent<SetLoadedImage>().init(
			Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID,
			mResource.Instance.Background.thumbImage);
		
		mResource.Mode.set("LevelListTarget", GameData.GameLevel.Normal.ToString());
		
		// In demo mode the Back control is disabled, so the player cannot leave this page through
		// it.
		if (mResource.Instance.scene.DemoMode)
		{
			controlModule.setState(ModeData.ControlMode.Back, false);
		}
	}
	
	protected override void setShow()
	{
		base.setShow();
		
		// The key manager may be absent; RightArrow is enabled only when it exists.
		if (mResource.MainKeyManager != null)
		{
			mResource.MainKeyManager.on(KeyCode.RightArrow);
		}
		mResource.Instance.Background.setThumb();
		
		controller.infomationModule.set("LevelSelect");
		
		// The level select tutorial window opens only in Play tutorial mode, and only while
		// "LevelSelectInPlay" is not yet marked done.
		if (mResource.User.tutorialMode == TutorialController.Mode.Play)
		{
			if (!mResource.User.isTutorial("LevelSelectInPlay"))
			{	
				mResource.Instance.turoailWindow.set("LevelSelectInPlay");
			}
		}
	}
	
	public void setVRNext()
	{
		StartCoroutine(setVRNextWait());
	}
	
	/// <summary>
	/// setControl drops any input while an animation runs or control is disabled, so this coroutine
	/// polls once per frame until both clear and then sends Select.
	/// </summary>
	private IEnumerator setVRNextWait()
	{
		while(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
		{
			yield return null;
		}
		setControl(ModeData.ControlMode.Select);
	}
	
	public void setSelect(GameData.GameLevel level)
	{
		// Anything outside Simple..Hell, such as None, is ignored and selectID keeps its earlier
		// value.
		if (level < GameData.GameLevel.Simple || GameData.GameLevel.Hell < level)
		{
			return;
		}
		
		selectID = level;
		setControl(ModeData.ControlMode.Select);
	}

	public void setSelectConfimation(string mode)
	{
		// Any answer except the exact string "yes" is ignored.
		if (mode != "yes")
		{
			return;
		}
		setControl(ModeData.ControlMode.Select);
	}

	public override void setExit()
	{
		mResource.Instance.Background.unsetThumb();
	}
	
	public override void setControl(ModeData.ControlMode mode)
	{
		// Input is dropped, not queued, during animations or while the control flag is off.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
		{
			return;
		}
		
		if (mode == ModeData.ControlMode.None)
		{
			return;
		}
		
		if (mode == ModeData.ControlMode.Select)
		{
			// The music and VS opponent keys set by earlier pages are transferred before
			// loadModule is called below.
			mResource.Mode.transfer("MusicID");
			mResource.Mode.transfer("MusicBaught");
			mResource.Mode.transfer("VSUserID");
			mResource.Mode.transfer("VSUserType");
			mResource.Mode.transfer("VSUserIsDummy");
			mResource.Mode.transfer("VSUserRanking");
			mResource.Mode.transfer("VSUserPartyPoint");
			mResource.Mode.transfer("VSUserExp");
			// If Select arrives without a tapped level, for example from the control menu, the
			// list's current item supplies the level.
			if (selectID == GameData.GameLevel.None)
			{
				selectID = ((LevelList)listModule.list).get().level;
			}
			// VSLevel is stored as the enum's int value.
			mResource.Mode.set("VSLevel", (int)selectID);
			controller.loadModule(ModeData.Mode.Play_VS_Confimation);
		}
		
		if (mode == ModeData.ControlMode.Back)
		{
			controller.backModule();
		}
	}
	
	public override void setCommand(mCommandManager.Command command)
	{
		if (listModule == null)
		{
			return;
		}
		listModule.setCommand(command);
	}
	
	/// <summary>
	/// Exceptions from setInitEndProcess are logged and shown with e.Message as a localization key;
	/// otherwise setInitEnd runs on the main thread slot unless isError is set.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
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
}
