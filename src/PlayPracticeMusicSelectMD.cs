/*
 * Practice-mode music selection page that lists music, shop entries and folders for the folder
 * held in mode data under "Folder". setInit and setReload read that folder and its entries into
 * musicFolder and mData. setContents and setUpdate then build the list module from them and show a
 * folder header, with the Up control, when inside a folder that has an ID. Selecting a file opens
 * level select, and selecting a shop entry opens the shop. Selecting a folder saves it and
 * rebuilds the page through update. Up, or back inside a folder, stores the parent folder, clears
 * the cached list state and rebuilds. thumbCheck waits for thumbnails, and sample sounds when
 * enabled, until they load or a timeout passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayPracticeMusicSelectMD : PageModule
{
	/// <summary>
	/// Entries of the current folder, filled by setInit or setReload and set to null before a
	/// folder change so old entries are not reused.
	/// </summary>
	protected Dictionary<int, MusicList.MusicMetaData> mData;

	protected MusicList musicList;
	protected MusicListModule musicListModule;

	/// <summary>
	/// Current folder; when the lookup by "Folder" returns null it falls back to
	/// MusicList.GetMyFolder().
	/// </summary>
	protected MusicList.MusicFolderData musicFolder;
	protected UIPanel folderObj;
	protected UILabel folderLabel;
	
	/// <summary>
	/// Only created in portrait; in landscape the Submit control of the right menu opens the
	/// details instead.
	/// </summary>
	protected GenericButton DetailButton;
	
	protected override void initData()
	{
		base.initData(
			
			"PlayPracticeMusicSelect",
			"IPractice",
			Localization.Get("PlayMusicSelectFreePage"),
			Localization.Get("PracticeMode"),
			false,
			ModeData.Mode.Play,
			
			false,
			false,
			true,
			
			true,
			true,
			new mDefine[]
			{
			},
			new mDefine[]
			{
			});
	}
	
	protected override void setFrame()
	{
		base.setFrame();
		
		controller.infomationModule.sub(pageName);
		
		controlModule = ControlModule.Initialize(
			
			gameObject,
			transform, controller,
			Setting.PlayMusicSelect.LeftMenu,
			!mResource.Instance.scene.isLandscape ? Setting.PlayMusicSelect.RightMenu : Setting.PlayMusicSelect.RightMenuLandscape);
		
		if (!mResource.Instance.scene.isLandscape)
		{
			DetailButton = GenericButton.Initialize(
				
				0, 
				gameObject,
				"setDetail",
				"DetailIcon",
				Localization.Get("Detail"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, false, transform, Setting.GenericButton.SubmitButtonPosition);
		}
	}

	protected override void setContents()
	{
		base.setContents();
		
		// mData must already be filled by setInit, since the list is built straight from it.
		musicList = new MusicList(gameObject, mData);
		
		musicListModule = MusicListModule.Initialize(
			
		    gameObject,
			"setSelect",
			
			GameData.GameMode.Practice,
			
			musicList,
			Setting.Common.ListView,
			Setting.MusicList.Item.Design,
			Setting.MusicList.Grid,
			controller.sSequence(),
			
			new Vector3(400, 690, 0),
			contents.transform, controller,
			false,
			false);
		
		// The header and the Up control appear only when the current folder has a non-empty ID;
		// otherwise Up is disabled so there is nowhere to go up to.
		if (musicFolder != null &&
		    !string.IsNullOrEmpty(musicFolder.ID))
		{
			setFolderObject();
			
			folderLabel.text = musicFolder.name;
			
			mLayout.setLabelWidth(
				
				Setting.PlayMusicSelect.Folder.FolderLabel,
				folderLabel);
			
			folderObj.gameObject.SetActive(true);
			
			controlModule.setState(ModeData.ControlMode.Up, true);
		}
		else
		{
			controlModule.setState(ModeData.ControlMode.Up, false);
		}
		
		// Before the tutorial reaches Ver100, details are blocked through
		// whichever control the orientation uses.
		if (mResource.User.tutorialMode < TutorialController.Mode.Ver100)
		{
			if (!mResource.Instance.scene.isLandscape)
			{
				// DetailButton exists only in portrait (see setFrame), so the landscape case
				// disables the Submit control instead.
				DetailButton.setDisable(true);
			}
			else
			{
				controlModule.setState(ModeData.ControlMode.Submit, false);
			}
		}
	}

	protected override void setShow()
	{
		base.setShow();
		
		musicListModule.setShow();
		
		controller.infomationModule.set("MusicSelectPractice");
		
		// The HomeInFreePlay tutorial window opens only at tutorial stage Ver100 and only until
		// that step is marked as seen.
		if (mResource.User.tutorialMode == TutorialController.Mode.Ver100 &&
			!mResource.User.isTutorial("HomeInFreePlay"))
		{
			mResource.Instance.turoailWindow.set("HomeInFreePlay");
		}
	}
	
	protected override IEnumerator thumbCheck()
	{
		mResource.Loading.progress(Setting.Flag.State.ImageLoad);
		
		float timestamp = mResource.Time.time;
		
		// Each frame, res stays true only if every File entry has its thumbnail in the image cache
		// and, with SampleSound on, its "Sample"+ID clip in the audio cache; other entry types are
		// skipped.
		while (true)
		{
			yield return null;
			
			int i = 0;
			
			bool res = true;
			
			foreach (KeyValuePair<int, MusicList.MusicMetaData> pair in mData)
			{
				if (pair.Value.type != mParams.MusicFileType.File)
				{
					continue;
				}
				
				if (mResource.Mode.setting.SampleSound)
				{
					if (!mResource.Asset.images.ContainsKey(pair.Value.ID))
					{
						res = false;
					}
					else
					{
						// With sample sounds the fraction is halved: with 10 entries, the fourth
						// file (i = 3) reports 3 / 20 = 0.15, and without samples it reports 3 /
						// 10 = 0.3.
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / (mData.Count * 2));
					}
					
					if (!mResource.Asset.audios.ContainsKey("Sample" + pair.Value.ID))
					{
						res = false;
					}
					else
					{
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / (mData.Count * 2));
						// A sample clip that is already in the cache has its audio data loaded as
						// soon as it is found.
						mResource.Asset.audios["Sample" + pair.Value.ID].LoadAudioData();
					}
				}
				else
				{
					if (!mResource.Asset.images.ContainsKey(pair.Value.ID))
					{
						res = false;
					}
					else
					{
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / mData.Count);
					}
				}

				i++;
			}
			
			// The timeout is checked before res, so the wait ends after ThumbCheckWaitTime even if
			// some images or samples never arrive.
			if (timestamp + Setting.Common.ThumbCheckWaitTime < mResource.Time.time)
			{
				break;
			}
			
			if (res)
			{
				break;
			}
		}

		mResource.Progress.unset(Setting.Flag.State.ImageLoad);
	}
	
	protected override void setUpdate(ModeData.ControlMode mode)
	{
		base.setUpdate(mode);
		
		// Runs after update reloads mData, and rebuilds the list and folder header the same way
		// setContents does.
		musicList = new MusicList(gameObject, mData);
		
		musicListModule = MusicListModule.Initialize(
            
			gameObject,
		    "setSelect",
		
			GameData.GameMode.Practice,
		
			musicList,
			Setting.Common.ListView,
			Setting.MusicList.Item.Design,
			Setting.MusicList.Grid,
			controller.sSequence(),
		
			new Vector3(400, 690, 0),
			contents.transform, controller,
			false,
			false);
		
		if (musicFolder != null &&
			!string.IsNullOrEmpty(musicFolder.ID))
		{
			setFolderObject();
			
			folderLabel.text = musicFolder.name;
			
			mLayout.setLabelWidth(
			
				Setting.PlayMusicSelect.Folder.FolderLabel,
				folderLabel);
			
			folderObj.gameObject.SetActive(true);
			
			controlModule.setState(ModeData.ControlMode.Up, true);
		}
		else
		{
			controlModule.setState(ModeData.ControlMode.Up, false);
		}
	}
	
	protected override void setReshow(ModeData.ControlMode mode)
	{
		base.setReshow(mode);
		
		musicListModule.setShow();
	}
	
	public override void setExit()
	{
		// The list module may not exist if the page exits before setContents ran.
		if (musicListModule != null)
		{
			musicListModule.PreDestroy();
		}
	}
	
	public void setDetail()
	{
		// A shop entry with an empty ID opens artist selection (ShopMode 1); a shop entry with an
		// ID passes that ID on as "ArtistData" and opens shop music selection (ShopMode 2). In
		// both cases the saved practice list target is cleared.
		if (musicList.get().type == mParams.MusicFileType.Shop)
		{
			if (string.IsNullOrEmpty(musicList.get().ID))
			{
				mResource.Mode.set("ShopMode", 1);
				// PlayerPrefs keys are stored as the SHA-256 of their name through mUtil.sha256.
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeTarget"));

				controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
			}
			else
			{
				mResource.Mode.set("ShopMode", 2);
				mResource.Mode.set("ArtistData", musicList.get().ID);
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeTarget"));

				controller.loadModule(ModeData.Mode.Shop_MusicSelect);
			}
		}
		else if (musicList.get().type == mParams.MusicFileType.Folder)
		{
			WindowController.Init("InfomationWindow", new InfomationWindow(
				
				gameObject,
				"close",
				Localization.Get("Infomation"),
				
				string.IsNullOrEmpty(musicList.get().ID) ? Localization.Get("ThisIsMyFolder") : string.Format(Localization.Get("ThisIsFolder"), musicList.get().name),
				
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")),
				
				WindowController.WindowOption.Show);
		}
		else
		{
			// Any other entry type opens the music detail page for its ID.
			mResource.Mode.set("MusicID", musicList.get().ID);
			
			controller.loadModule(ModeData.Mode.Other_Music);
		}
	}
	
	protected void setFolderObject()
	{
		// Builds the header panel, its empty label and a sliced icon under contents; the callers
		// fill in the label text, fit its width and activate the panel.
		folderObj = mLayout.setPanel(
			
			Setting.PlayMusicSelect.Folder.Design.clone.set(contents.transform).set(false));
		
		folderLabel = mLayout.setLabel(
			
			Setting.PlayMusicSelect.Folder.FolderLabel.clone.set(string.Empty).set(folderObj.transform));
		
		mLayout.setSprite(
			
			Setting.PlayMusicSelect.Folder.FolderIcon.clone.set(folderObj.transform).set(UIBasicSprite.Type.Sliced));
	}
	
	public void setArtist()
	{
		// The artist page opens only when the music, its artist and a non-empty artist URL all
		// exist; otherwise nothing happens.
		if (Setting.Music.Data.ContainsKey(musicList.get().ID) &&
			Setting.Artist.Data.ContainsKey(Setting.Music.Data[musicList.get().ID].music.artistID) &&
			!string.IsNullOrEmpty(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url))
		{
			Application.OpenURL(
				Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url);
		}
	}
	
	public void setSelect(string id)
	{
		// The id argument is ignored; the choice is read again from musicList.get().
		setControl(ModeData.ControlMode.Select);
	}
	
	public override void setControl(ModeData.ControlMode mode)
	{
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
            // Only a null ID is rejected here, because an empty ID is meaningful for shop entries
            // (artist selection) and folders (my folder).
            if (this.musicList.get() == null || this.musicList.get().ID == null)
			{
				return;
			}

			if (musicList.get().type == mParams.MusicFileType.Shop)
			{
				if (string.IsNullOrEmpty(musicList.get().ID))
				{
					mResource.Mode.set("ShopMode", 1);
					PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeTarget"));

					controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
				}
				else
				{
					mResource.Mode.set("ShopMode", 2);
					mResource.Mode.set("ArtistData", musicList.get().ID);
					PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeTarget"));

					controller.loadModule(ModeData.Mode.Shop_MusicSelect);
				}
			}
			else if (musicList.get().type == mParams.MusicFileType.File)
			{
				mResource.Mode.set("MusicID", musicList.get().ID);
				mResource.Mode.set("MusicBaught", musicList.get().isBaught ? 1 : 0);

				controller.loadModule(ModeData.Mode.Play_Practice_LevelSelect);
			}
			else
			{
				// Folders and any other non-File, non-Shop type open as a folder: the chosen ID is
				// saved as the folder to reopen, the list is torn down, and update rebuilds the
				// page from the new "Folder" value.
				mResource.Mode.set("MyFolderMode", 1);
				mResource.Mode.set("Folder", musicList.get().ID);
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeTarget"));
				PlayerPrefs.SetString(mUtil.sha256("MusicPracticeFolder"), musicList.get().ID);
				
				if (musicListModule != null)
				{
					musicListModule.PreDestroy();
				}
				
				update(mode);
			}
		}
		
		if (mode == ModeData.ControlMode.Back)
		{
			// When "ReturnHomeMode" is positive, Back goes straight home instead of to the
			// previous page.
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
			
			// A folder with neither an ID nor a parent ID is the top level, so the folder keys are
			// removed. Otherwise the parent becomes "Folder", and the folder being left is stored
			// as "ListTarget".
			if (string.IsNullOrEmpty(musicFolder.ID) &&
				string.IsNullOrEmpty(musicFolder.backID))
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
			
			// The folder being left is saved as the list target and the saved folder is removed,
			// so the selection is kept when the page is opened again.
			PlayerPrefs.SetString(mUtil.sha256("MusicPracticeTarget"), musicFolder.ID);
			PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeFolder"));
			PlayerPrefs.Save();

			// The cached data is cleared before update so the rebuilt page cannot show entries
			// from the folder just left.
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
	
	public override bool keyDownBackFook()
	{
		// Inside a folder, the back key runs the same steps as the Up control. Outside one, it
		// goes home when "ReturnHomeMode" is positive, to the previous page when there is page
		// history, and home otherwise. Each path plays the click sound and returns true.
		if (mResource.Mode.isGetNow("MyFolderMode") &&
			mResource.Mode.now<int>("MyFolderMode", 0) > 0)
		{
			mResource.Audio.audioPlay(sClickMain());
			
			if (string.IsNullOrEmpty(musicFolder.ID) &&
				string.IsNullOrEmpty(musicFolder.backID))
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
			
			PlayerPrefs.SetString(mUtil.sha256("MusicPracticeTarget"), musicFolder.ID);
			PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeFolder"));
			PlayerPrefs.Save();
			
			mData = null;
			musicList = null;
			musicFolder = null;
			
			if (musicListModule != null)
			{
				musicListModule.PreDestroy();
			}
				
			update(ModeData.ControlMode.Up);

			return(true);
		}
		
		if (mResource.Mode.get<int>("ReturnHomeMode", 0) > 0)
		{
			mResource.Audio.audioPlay(sClickMain());
			
			controller.backHome();
			
			return(true);
		}
		else if (mResource.Mode.pastMode.Count > 0)
		{
			mResource.Audio.audioPlay(sClickMain());
			
			controller.backModule();
			
			return(true);
		}

		mResource.Audio.audioPlay(sClickMain());
			
		controller.backHome();
			
		return(true);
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
			// The number of entries in the MusicFileList bucket is passed to GetMusicList along
			// with the folder from mode data.
			int reciteTotalCount = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
			
			musicFolder = MusicList.GetFolderData(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty));

			mData = MusicList.GetMusicList(
				
				mResource.User.data,
				mResource.Mode.now<string>("Folder", string.Empty),
				GameData.GameMode.Practice,
				reciteTotalCount,
				mParams.Genre.AllGenre,
				true,
				true,
				true,
				null, null, null,
				false);
			
			if (musicFolder == null)
			{
				musicFolder = MusicList.GetMyFolder();
			}

			setInitEndProcess();
		}
		catch (System.Exception ex)
		{
			mResource.Thread.main = Error(Localization.Get(ex.Message));
			
			yield break;
		}

		if (!isError)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
	
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite)
	{
		// Same loading as setInit, but it is used after update and finishes through
		// setReloadEndProcess and setReloadEnd with the control mode that caused the reload.
		try
		{
			int reciteTotalCount = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
			
			musicFolder = MusicList.GetFolderData(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty));
			
			mData = MusicList.GetMusicList(
				
				mResource.User.data,
				mResource.Mode.now<string>("Folder", string.Empty),
				GameData.GameMode.Practice,
				reciteTotalCount,
				mParams.Genre.AllGenre,
				true,
				true,
				true,
				null, null, null,
				false);
			
			if (musicFolder == null)
			{
				musicFolder = MusicList.GetMyFolder();
			}
			
			setReloadEndProcess();
		}
		catch (System.Exception ex)
		{
			mResource.Thread.main = Error(Localization.Get(ex.Message));
			
			yield break;
		}

		if (!isError)
		{
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}
