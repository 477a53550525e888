/*
 * Lets the player choose the song for a VS match. setInit and setReload fill mData from user data
 * with the same rules, based on demo mode, tutorial progress and the MyFolderMode and Folder mode
 * keys. setContents and setUpdate then build the list UI from mData in the same way. setControl
 * acts on the chosen entry by type: shop entries open shop pages; a song stores MusicID and
 * MusicBaught and opens VS user select; a folder stores its ID and rebuilds the page in place. Up
 * and the back key leave a folder, store the list position in PlayerPrefs under sha256-hashed key
 * names, clear the page state and call update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayVSMusicSelectMD : PageModule
{
	/// <summary>
	/// Entries keyed by int, filled by setInit or setReload, walked by thumbCheck, and set to null
	/// before an Up rebuild.
	/// </summary>
	protected Dictionary<int, MusicList.MusicMetaData> mData;
	
	protected MusicList musicList;
	protected MusicListModule musicListModule;
	
	/// <summary>
	/// Null at the top level. Once a folder is open it drives the folder header and the Up control,
	/// and it supplies the ID and backID used when leaving.
	/// </summary>
	protected MusicList.MusicFolderData musicFolder;
	
	protected UIPanel folderObj;
	protected UILabel folderLabel;
	
	/// <summary>
	/// Created only in portrait; in landscape it stays null and the Submit control does the detail
	/// action instead.
	/// </summary>
	protected GenericButton DetailButton;
	
	protected override void initData()
	{
		base.initData(
			"PlayVSMusicSelect", 
			"IVS", 
			Localization.Get("PlayMusicSelectPage"),
			Localization.Get("VSMode"),
			false, 
			ModeData.Mode.Play, 
			false, 
			false, 
			true, 
			true, 
			true);
	}
	
	protected override void setFrame()
	{
		base.setFrame();
		controller.infomationModule.sub(pageName);
		
		controlModule = ControlModule.Initialize(
			gameObject, 
			transform, 
			controller,
			Setting.PlayMusicSelect.LeftMenu,
			!mResource.Instance.scene.isLandscape ? Setting.PlayMusicSelect.RightMenu : Setting.PlayMusicSelect.RightMenuLandscape);	

		if (!mResource.Instance.scene.isLandscape)
		{
			DetailButton = GenericButton.Initialize(0,
				gameObject,
				"setDetail", 
				"DetailIcon", 
				Localization.Get("Detail"),
				null,
				GenericButton.Mode.BigMenu,
				Setting.ColorSet.Green.c,
				mResource.Instance.scene.DemoMode,
				transform,
				Setting.GenericButton.SubmitButtonPosition);
		}
	}
	
	protected override void setContents()
	{
		base.setContents();
		// setUpdate repeats this list build after an in-place update.
		musicList = new MusicList(gameObject, mData);
		musicListModule = MusicListModule.Initialize(
			gameObject, 
			"setSelect", 
			GameData.GameMode.VS, 
			musicList, 
			Setting.Common.ListView, 
			Setting.MusicList.Item.Design, 
			Setting.MusicList.Grid,
			controller.sSequence(),
			new Vector3(400, 690, 0),
			contents.transform,
			controller,
			false,
			false);
		
		// The folder header is built hidden by setFolderObject and shown here only when a folder
		// is open.
		if (musicFolder != null)
		{
			setFolderObject();
			folderLabel.text = musicFolder.name;
			mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
			folderObj.cachedGameObject.SetActive(true);
		}
		// Up is enabled only while a folder is open, matching the null check in setControl's Up
		// branch.
		if (musicFolder == null)
		{
			controlModule.setState(ModeData.ControlMode.Up, false);
		}
		else
		{
			controlModule.setState(ModeData.ControlMode.Up, true);
		}
		
		// Before the Ver100 tutorial stage the detail action is disabled. Landscape disables
		// Submit; portrait disables DetailButton, the only orientation where that button was
		// created.
		if ((int)mResource.User.tutorialMode < (int)TutorialController.Mode.Ver100)
		{
			if (mResource.Instance.scene.isLandscape)
			{
				controlModule.setState(ModeData.ControlMode.Submit, false);
			}
			else
			{
				DetailButton.setDisable(true);
			}
		}
	}
	
	protected override void setShow()
	{
		base.setShow();
		musicListModule.setShow();
		
		controller.infomationModule.set("MusicSelectVS");

		if (mResource.User.tutorialMode == TutorialController.Mode.Play)
		{
			if (!mResource.User.isTutorial("MusicSelectInPlay"))
			{	
				mResource.Instance.turoailWindow.set("MusicSelectInPlay");
			}
		}
	}
	
	/// <summary>
	/// Waits for each File entry to have its thumbnail, and its sample clip when SampleSound is on.
	/// It stops when all are present or when ThumbCheckWaitTime has passed since the start.
	/// </summary>
	protected override IEnumerator thumbCheck()
	{
		mResource.Loading.progress(Setting.Flag.State.ImageLoad);
		float timer = mResource.Time.time;
		while (true)
		{
			yield return null;
			int cnt = 0;
			bool countUp = true;
			foreach (KeyValuePair<int, MusicList.MusicMetaData> data in mData)
			{
				if (data.Value.type != mParams.MusicFileType.File)
				{
					// Folder and shop entries are skipped: they do not block completion and do not
					// advance cnt.
					continue;
				}
				if (mResource.Mode.setting.SampleSound)
				{
					if (!mResource.Asset.images.ContainsKey(data.Value.ID))
					{
						countUp = false;
					}
					else
					{
						// With samples on, each entry counts for an image and a clip. For example,
						// 4 song entries with the third ready report 2/8 = 0.25; cnt is the
						// entry's position, not the number loaded.
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)cnt / (float)(mData.Count * 2));
					}
					
					if (!mResource.Asset.audios.ContainsKey("Sample" + data.Value.ID))
					{
						countUp = false;
					}
					else
					{
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)cnt / (float)(mData.Count * 2));
						// LoadAudioData is called on each pass for every sample clip already
						// present, not just once.
						mResource.Asset.audios["Sample" + data.Value.ID].LoadAudioData();
					}
				}
				else
				{
					if (!mResource.Asset.images.ContainsKey(data.Value.ID))
					{
						countUp = false;
					}
					else
					{
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)cnt / (float)(mData.Count));
					}
				}
				cnt++;
			}
			
			// The timeout is checked only after a full pass, and it ends the wait even when items
			// are still missing.
			if (timer + Setting.Common.ThumbCheckWaitTime < mResource.Time.time)
			{
				break;
			}
			if (countUp)
			{
				break;
			}
		}
		mResource.Progress.unset(Setting.Flag.State.ImageLoad);
	}
	
	/// <summary>
	/// Rebuilds the list and folder header from the reloaded mData, as setContents does, but does
	/// not repeat the tutorial disabling.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode)
	{
		base.setUpdate(mode);
		musicList = new MusicList(gameObject, mData);
		musicListModule = MusicListModule.Initialize(
			gameObject, 
			"setSelect", 
			GameData.GameMode.VS, 
			musicList, 
			Setting.Common.ListView, 
			Setting.MusicList.Item.Design, 
			Setting.MusicList.Grid,
			controller.sSequence(),
			new Vector3(400, 690, 0),
			contents.transform,
			controller,
			false,
			false);
		
		if (musicFolder != null)
		{
			setFolderObject();
			folderLabel.text = musicFolder.name;
			mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
			folderObj.cachedGameObject.SetActive(true);
		}
		if (musicFolder == null)
		{
			controlModule.setState(ModeData.ControlMode.Up, false);
		}
		else
		{
			controlModule.setState(ModeData.ControlMode.Up, true);
		}
	}
	
	protected override void setReshow(ModeData.ControlMode mode)
	{
		base.setReshow(mode);
		musicListModule.setShow();
	}
	
	public override void setExit()
	{
		if (musicListModule != null)
		{
			musicListModule.PreDestroy();
		}
	}
	
	/// <summary>
	/// Branches on the current entry type. A shop entry with an empty ID opens artist select
	/// (ShopMode 1). A shop entry with an ID opens that artist's songs (ShopMode 2, with the ID as
	/// ArtistData). A folder shows an information window, worded for "my folder" when the ID is
	/// empty. A song opens its music detail page.
	/// </summary>
	public void setDetail()
	{
		if (musicList.get().type == mParams.MusicFileType.Shop)
		{
			if (string.IsNullOrEmpty(musicList.get().ID))
			{
				mResource.Mode.set("ShopMode", 1);
				// Clearing the saved list target before entering the shop means the saved position
				// is gone when this list is rebuilt.
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
				controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
			}
			else
			{
				mResource.Mode.set("ShopMode", 2);
				mResource.Mode.set("ArtistData", musicList.get().ID);
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
				controller.loadModule(ModeData.Mode.Shop_MusicSelect);
			}
		}
		else if (musicList.get().type == mParams.MusicFileType.Folder)
		{
			WindowController.Init(
				"InfomationWindow",
				new InfomationWindow(gameObject, "close", Localization.Get("Infomation"),
				string.IsNullOrEmpty(musicList.get().ID) ? Localization.Get("ThisIsMyFolder") : string.Format(Localization.Get("ThisIsFolder"), musicList.get().name),
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")),
				WindowController.WindowOption.Show);
		}
		else
		{
			mResource.Mode.set("MusicID", musicList.get().ID);
			controller.loadModule(ModeData.Mode.Other_Music);
		}
	}
	
	/// <summary>
	/// Builds the folder panel hidden, with an empty label and a sliced icon; callers fill in the
	/// text, size the label and activate the panel.
	/// </summary>
	protected void setFolderObject()
	{
		folderObj = mLayout.setPanel(Setting.PlayMusicSelect.Folder.Design.clone.set(contents.transform).set(false));
		folderLabel = mLayout.setLabel(Setting.PlayMusicSelect.Folder.FolderLabel.clone.set(string.Empty).set(folderObj.transform));
		mLayout.setSprite(Setting.PlayMusicSelect.Folder.FolderIcon.clone.set(folderObj.transform).set(UIBasicSprite.Type.Sliced));
	}
	
	/// <summary>
	/// Does nothing in demo mode, or when the song, its artist or the artist URL is missing; each
	/// lookup in this chain depends on the one before.
	/// </summary>
	public void setArtist()
	{
		if (mResource.Instance.scene.DemoMode)
		{
			return;
		}
		
		if (!Setting.Music.Data.ContainsKey(musicList.get().ID) ||
			!Setting.Artist.Data.ContainsKey(Setting.Music.Data[musicList.get().ID].music.artistID) ||
			string.IsNullOrEmpty(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url))
		{
			return;
		}
		Application.OpenURL(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url);
	}
	
	/// <summary>
	/// The id argument is unused; Select always acts on the list's current item.
	/// </summary>
	public void setSelect(string id)
	{
		setControl(ModeData.ControlMode.Select);
	}
	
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
		
		if (mode == ModeData.ControlMode.Select)
		{
			// A missing entry or a null ID stops Select; an empty ID is still allowed, since shop
			// entries rely on it.
			if (musicList.get() == null || musicList.get().ID == null)
			{
				return;
			}
			if (musicList.get().type == mParams.MusicFileType.Shop)
			{
				if (string.IsNullOrEmpty(musicList.get().ID))
				{
					mResource.Mode.set("ShopMode", 1);
					PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
					controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
				}
				else
				{
					mResource.Mode.set("ShopMode", 2);
					mResource.Mode.set("ArtistData", musicList.get().ID);
					PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
					controller.loadModule(ModeData.Mode.Shop_MusicSelect);
				}
			}
			else if (musicList.get().type == mParams.MusicFileType.File)
			{
				// MusicBaught is stored as 1 or 0, and MusicID is what the level select page later
				// checks in chkInit.
				mResource.Mode.set("MusicID", musicList.get().ID);
				mResource.Mode.set("MusicBaught", (musicList.get().isBaught ? 1 : 0));
				controller.loadModule(ModeData.Mode.Play_VS_UserSelect);
			}
			else
			{
				// Any other type is treated as a folder and opened. MyFolderMode and Folder are
				// the keys setReload reads to load the folder's contents. The folder ID is saved
				// to PlayerPrefs, the old list is destroyed, and then update rebuilds the page.
				mResource.Mode.set("MyFolderMode", 1);
				mResource.Mode.set("Folder", musicList.get().ID);
				
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
				PlayerPrefs.SetString(mUtil.sha256("MusicVSFolder"), musicList.get().ID);
				PlayerPrefs.Save();
				
				if (musicListModule != null)
				{
					musicListModule.PreDestroy();
				}
				update(mode);
			}
		}
		
		if (mode == ModeData.ControlMode.Back)
		{
			// A positive ReturnHomeMode sends Back to the home page instead of the previous
			// module.
			if (mResource.Mode.get<int>("ReturnHomeMode", 0) > 0)
			{
				controller.backHome();
			}
			else
			{
				controller.backModule();
			}
		}
		
		if (mode == ModeData.ControlMode.Up)
		{
			if (musicFolder == null)
			{
				return;
			}
			// When MyFolderMode is set, its current entries are deleted to return to the top
			// level. Otherwise the parent is opened, with the left folder as ListTarget and backID
			// as the new Folder.
			if (mResource.Mode.now<int>("MyFolderMode", 0) > 0)
			{
				mResource.Mode.delNow("MyFolderMode");
				mResource.Mode.delNow("Folder");
			}
			else
			{
				mResource.Mode.set("MyFolderMode", 1);
				mResource.Mode.set("ListTarget", musicFolder.ID);
				mResource.Mode.set("Folder", musicFolder.backID);
			}

			// The folder being left is saved as the list target and the saved folder is cleared,
			// so the rebuilt list starts at the top level next time.
			PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), musicFolder.ID);
			PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSFolder"));
			PlayerPrefs.Save();
			
			// The page state is cleared before the old list is destroyed and update rebuilds it
			// from fresh data.
			mData = null;
			musicList = null;
			musicFolder = null;
			
			if (musicListModule != null)
			{
				musicListModule.PreDestroy();
			}
			update(mode);
		}
		
		if (mode == ModeData.ControlMode.Submit)
		{
			setDetail();
		}
	}
	
	/// <summary>
	/// Handles the hardware back key and always reports it handled, playing a click on every path.
	/// Inside a folder it leaves the folder the same way as Up. Otherwise it goes home when
	/// ReturnHomeMode is set or there is no past mode, and goes back one module when there is.
	/// </summary>
	public override bool keyDownBackFook()
	{
		if (mResource.Mode.isGetNow("MyFolderMode") && mResource.Mode.now<int>("MyFolderMode", 0) > 0)
		{
			mResource.Audio.audioPlay(sClickMain());
			
			if (mResource.Mode.now<int>("MyFolderMode", 0) > 0)
			{
				mResource.Mode.delNow("MyFolderMode");
				mResource.Mode.delNow("Folder");
			}
			else
			{
				mResource.Mode.set("MyFolderMode", 1);
				mResource.Mode.set("ListTarget", musicFolder.ID);
				mResource.Mode.set("Folder", musicFolder.backID);
			}

			PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), musicFolder.ID);
			PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSFolder"));
			PlayerPrefs.Save();
			
			mData = null;
			musicList = null;
			musicFolder = null;
			
			if (musicListModule != null)
			{
				musicListModule.PreDestroy();
			}
			update(ModeData.ControlMode.Up);
			return true;
		}
		else if (mResource.Mode.get<int>("ReturnHomeMode", 0) > 0)
		{
			mResource.Audio.audioPlay(sClickMain());
			controller.backHome();
			return true;
		}			
		else if (mResource.Mode.pastMode.Count > 0)
		{
			mResource.Audio.audioPlay(sClickMain());
			controller.backModule();
			return true;
		}
		else
		{
			mResource.Audio.audioPlay(sClickMain());
			controller.backHome();
			return true;
		}
	}
	
	public override void setCommand(mCommandManager.Command command)
	{
		if (musicListModule == null)
		{
			return;
		}
		musicListModule.setCommand(command);
	}
	
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			// Reaching this page during the VSPlay tutorial moves the user to the Play tutorial
			// stage and saves that.
			if (mResource.User.tutorialMode == TutorialController.Mode.VSPlay)
			{
				mResource.User.tutorialMode = TutorialController.Mode.Play;
				mResource.User.Update();
			}
			
			// remain is the count from the user's MusicFileList bucket and is passed to every list
			// builder.
			int remain = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count();
			
			// Demo mode and pre-Ver100 tutorial users get the tutorial's random list. Past Ver100
			// they get the full VS list. With MyFolderMode set, an empty Folder gives a random
			// list from the user's musicSelect, and a named Folder gives that folder's contents.
			if (mResource.Instance.scene.DemoMode)
			{
				mData = MusicList.GetRandomMusicList(mResource.User.data, Setting.InitUserData.TutorialMusicSelect, remain, mParams.Genre.AllGenre, true);
			}
			else
			{
				if (!mResource.Mode.isGetNow("MyFolderMode") || mResource.Mode.now<int>("MyFolderMode", 0) == 0)
				{
					if ((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100)
					{
						mData = MusicList.GetMusicList(mResource.User.data, string.Empty, GameData.GameMode.VS, remain, mParams.Genre.AllGenre, true, true, true);
					}
					else
					{
						mData = MusicList.GetRandomMusicList(mResource.User.data, Setting.InitUserData.TutorialMusicSelect, remain, mParams.Genre.AllGenre, true);
					}
				}
				else
				{
					if (string.IsNullOrEmpty(mResource.Mode.now<string>("Folder", string.Empty)))
					{
						mData = MusicList.GetRandomMusicList(mResource.User.data, mResource.User.musicSelect, remain, mParams.Genre.AllGenre, true);
					}
					else
					{
						musicFolder = MusicList.GetFolderData(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty));
						mData = MusicList.GetMusicList(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty), GameData.GameMode.VS, remain, mParams.Genre.AllGenre, true, true, true);				
					}
					
					// In folder mode musicFolder falls back to GetMyFolder when no folder data was
					// found.
					if (musicFolder == null)
					{
						musicFolder = MusicList.GetMyFolder();
					}
				}
			}
			
			setInitEndProcess();
		}
		catch (System.Exception e)
		{
			// The exception message is used as a localization key for the error shown.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (!isError)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
	
	/// <summary>
	/// Uses the same list selection as setInit, without the tutorial stage change, and finishes
	/// through setReloadEnd.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite)
	{
		try
		{
			int remain = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count();
			
			if (mResource.Instance.scene.DemoMode)
			{
				mData = MusicList.GetRandomMusicList(mResource.User.data, Setting.InitUserData.TutorialMusicSelect, remain, mParams.Genre.AllGenre, true);
			}
			else
			{
				if (!mResource.Mode.isGetNow("MyFolderMode") || mResource.Mode.now<int>("MyFolderMode", 0) == 0)
				{
					if ((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100)
					{
						mData = MusicList.GetMusicList(mResource.User.data, string.Empty, GameData.GameMode.VS, remain, mParams.Genre.AllGenre, true, true, true);
					}
					else
					{
						mData = MusicList.GetRandomMusicList(mResource.User.data, Setting.InitUserData.TutorialMusicSelect, remain, mParams.Genre.AllGenre, true);
					}
				}
				else
				{
					if (string.IsNullOrEmpty(mResource.Mode.now<string>("Folder", string.Empty)))
					{
						mData = MusicList.GetRandomMusicList(mResource.User.data, mResource.User.musicSelect, remain, mParams.Genre.AllGenre, true);
					}
					else
					{
						musicFolder = MusicList.GetFolderData(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty));
						mData = MusicList.GetMusicList(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty), GameData.GameMode.VS, remain, mParams.Genre.AllGenre, true, true, true);				
					}
					
					if (musicFolder == null)
					{
						musicFolder = MusicList.GetMyFolder();
					}
				}
			}
			
			setReloadEndProcess();
		}
		catch (System.Exception e)
		{
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (!isError)
		{
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}
