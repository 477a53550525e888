/*
 * Lets the player pick a difficulty level in practice mode for the music whose "MusicID" is
 * already in the mode data. chkInit stops the page with an error when that ID is empty.
 * setContents builds a level list from Simple to Hell and loads that music's thumbnail into the
 * background. A level chosen through setSelect is kept in selectID. setControl(Select) then passes
 * MusicID, MusicBaught and VSLevel on and opens the practice confirmation page. setShow shows the
 * thumbnail background, and setExit removes it.
 */
using UnityEngine;

public class PlayPracticeLevelSelectMD : PageModule
{
	protected LevelListModule listModule;
	protected GameData.GameLevel selectID;
	protected int myRating = 0;

	protected override void initData()
	{
		base.initData(
			
			"PlayPracticeLevelSelect",
			"IPractice",
			Localization.Get("PlayLevelSelectPage"),
			Localization.Get("PracticeMode"),
			false,
			ModeData.Mode.Play,
			
			false,
			false,
			true,
			false,
			false,
			new mDefine[]
			{
			},
			new mDefine[]
			{
			});
	}
	
	protected override bool chkInit()
	{
		// setContents indexes Setting.Music.Data with this ID several times, so an empty ID ends
		// the page here with an InvalidData error task instead of building it.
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
			transform, controller,
			Setting.PlayVS.LeftMenu,
			Setting.PlayVS.RightMenu);
	}
	
	protected override void setContents()
	{
		base.setContents();
		
		// The "setSelect" string matches the public setSelect method below, which receives the
		// level chosen in the list.
		listModule = LevelListModule.Initialize(
			
			gameObject,
			"setSelect",
			
			new LevelList(
			    
				controller,
				GameData.GameMode.Practice,
				false, false, false, false,
				null,
				0,
				GameData.GameLevel.Simple,
				
				GameData.GameLevel.Hell),
				
			Setting.Common.ListView,
			Setting.LevelList.Background,
			Setting.LevelList.Grid,
			controller.sSequence(),
			
			new Vector3(400, 690, 0),
			contents.transform, controller);
		
		listModule.setShow();
		
		LoadImage l = gameObject.AddComponent<LoadImage>();
		
		// The thumbnail is loaded under the music's ID, and the SetLoadedImage below uses that
		// same ID to place it into the background thumb image.
		l.init(
            
			Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID,
			LoadImage.getURL(LoadImage.Type.MusicThumb),
			Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb,
			Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb,
			Setting.CharactorIcon.Chara.scale,
			null,
			mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
		
		SetLoadedImage s = gameObject.AddComponent<SetLoadedImage>();
		
		s.init(
            
			Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID,
			mResource.Instance.Background.thumbImage);
	}
	
	protected override void setShow()
	{
		base.setShow();
		
		if (mResource.MainKeyManager != null)
		{
			mResource.MainKeyManager.on(KeyCode.RightArrow);
		}
		
		mResource.Instance.Background.setThumb();
		
		controller.infomationModule.set("LevelSelect");
	}
	
	public void setSelect(GameData.GameLevel level)
	{
		// Levels outside Simple..Hell are ignored, so selectID only changes to a level inside the
		// range the list was built with.
		if (level < GameData.GameLevel.Simple ||
			level > GameData.GameLevel.Hell)
		{
			return;
		}

		selectID = level;
		
		setControl(ModeData.ControlMode.Select);
	}
	
	public void setSelectConfimation(string mode)
	{
		// Only the exact answer "yes" goes on; any other string leaves the page as it is.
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
		// Input is dropped while an animation runs or while the control flag is off, so a double
		// tap cannot load the next page twice.
		if (mResource.Status.anime() ||
			!mResource.Status.chk(Setting.Flag.Control.Enable))
		{
			return;
		}
		
		if (mode == ModeData.ControlMode.NONE)
		{
			return;
		}

		if (mode == ModeData.ControlMode.Select)
		{
			mResource.Mode.transfer("MusicID");
			mResource.Mode.transfer("MusicBaught");
			// The level is stored as its integer enum value under "VSLevel" for the confirmation
			// page.
			mResource.Mode.set("VSLevel", (int)selectID);
			
			controller.loadModule(ModeData.Mode.Play_Practice_Confimation);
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
	
	protected override System.Collections.IEnumerator setInit(bool overwrite)
	{
		// No data is loaded here; any exception from setInitEndProcess is logged with its stack
		// trace and shown as a localized error, and setInitEnd is scheduled only when no error was
		// flagged.
		try
		{
			setInitEndProcess();
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.StackTrace);
			
			mResource.Thread.main = Error(Localization.Get(ex.Message));
			
			yield break;
		}

		if (!isError)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
