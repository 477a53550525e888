/*
 * A music selection page for the col famous flow, built on the VS game mode list. setInit and
 * setReload choose mData based on demo mode, folder mode, the "Folder" key and tutorial progress.
 * setContents and setUpdate then turn mData into a MusicList and its MusicListModule. Selecting a
 * song passes the VS opponent keys on and loads unit selection. Selecting a folder or moving up
 * stores the position in mode data and PlayerPrefs, destroys the list and calls update, which
 * reloads mData and rebuilds the list. The Up control is enabled only while musicFolder is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class PlayColFamousMusicSelectMD : PageModule {

	protected Dictionary<int, MusicList.MusicMetaData> mData;			//曲リスト情報
	protected MusicList musicList;										//曲リスト情報
	protected MusicListModule musicListModule;
	/// <summary>
	/// The folder being shown, or null at the top level. It decides whether Up is enabled and
	/// whether the folder header is drawn.
	/// </summary>
	protected MusicList.MusicFolderData musicFolder;
	protected UIPanel folderObj;
	protected UILabel folderLabel;
	/// <summary>
	/// Created only in portrait layout, so it stays null in landscape.
	/// </summary>
	protected GenericButton DetailButton;

	public PlayColFamousMusicSelectMD() {
	}

	protected override void initData() {
		base.initData("PlayColFamousMusicSelect", "IVS", Localization.Get("PlayMusicSelectPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play, false, false, true, true, true);
	}
	
	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayMusicSelect.LeftMenu, !mResource.Instance.scene.isLandscape ? Setting.PlayMusicSelect.RightMenu : Setting.PlayMusicSelect.RightMenuLandscape);

		if (!mResource.Instance.scene.isLandscape) {
			DetailButton = GenericButton.Initialize(0, gameObject, "setDetail", "DetailIcon", Localization.Get("Detail"), null, GenericButton.Mode.BigMenu,
				Setting.ColorSet.Green.c, mResource.Instance.scene.DemoMode, transform, Setting.GenericButton.SubmitButtonPosition);
		}
	}
	
	protected override void setContents() {
		base.setContents();
		// mData must already have been filled by setInit before this runs.
		musicList = new MusicList(gameObject, mData);
		musicListModule = MusicListModule.Initialize(gameObject, "setSelect", GameData.GameMode.VS, musicList, Setting.Common.ListView,
			Setting.MusicList.Item.Design, Setting.MusicList.Grid, controller.sSequence(), new Vector3(400, 690, 0),
			contents.transform, controller, false, false);

		// Up is enabled only inside a folder.
		if (musicFolder == null) controlModule.setState(ModeData.ControlMode.Up, false);
		else controlModule.setState(ModeData.ControlMode.Up, true);
	}
	
	protected override void setShow() {
		base.setShow();
		musicListModule.setShow();
		controller.infomationModule.set("MusicSelectVS");
	}
	
	/// <summary>
	/// Polls once per frame until every File entry has its thumbnail, keyed by ID, and, when
	/// SampleSound is on, its "Sample"+ID audio, whose data is then loaded. Non-file entries are
	/// skipped and do not advance index. Progress is index over the entry count, doubled with
	/// sample sound: for 10 entries, index 3 reports 0.15. The loop also ends after
	/// ThumbCheckWaitTime.
	/// </summary>
	protected override IEnumerator thumbCheck() {
		mResource.Loading.progress(Setting.Flag.State.ImageLoad);
		float startTime = mResource.Time.time;
		while (true) {
			// The yield comes first, so each check happens at least one frame after the last.
			yield return null;
			int index = 0;
			bool checker = true;
			foreach (KeyValuePair<int, MusicList.MusicMetaData> id in mData) {
				if (id.Value.type != mParams.MusicFileType.File) continue;

				if (mResource.Mode.setting.SampleSound) {
					if (!mResource.Asset.images.ContainsKey(id.Value.ID)) checker = false;
					else mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)index / (float)(mData.Count * 2));
					if (!mResource.Asset.audios.ContainsKey("Sample" + id.Value.ID)) checker = false;
					else {
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)index / (float)(mData.Count * 2));
						mResource.Asset.audios["Sample" + id.Value.ID].LoadAudioData();
					}
				}
				else {
					if (!mResource.Asset.images.ContainsKey(id.Value.ID)) checker = false;
					else mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)index / (float)(mData.Count));
				}
				index ++;
			}
			// The timeout ends the wait even if some assets are still missing.
			if (startTime + Setting.Common.ThumbCheckWaitTime < mResource.Time.time) break;
			if (checker) break;
		}
		mResource.Progress.unset(Setting.Flag.State.ImageLoad);
	}
	
	/// <summary>
	/// Runs after update has reloaded mData. It rebuilds the list, and inside a folder it adds the
	/// header panel with the folder name, fitted to the label width setting.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);
		musicList = new MusicList(gameObject, mData);
		musicListModule = MusicListModule.Initialize(gameObject, "setSelect", GameData.GameMode.VS, musicList, Setting.Common.ListView,
			Setting.MusicList.Item.Design, Setting.MusicList.Grid, controller.sSequence(), new Vector3(400, 690, 0),
			contents.transform, controller, false, false);

		if (musicFolder != null) {
			setFolderObject();
			folderLabel.text = musicFolder.name;
			mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
			folderObj.cachedGameObject.SetActive(true);
		}

		if (musicFolder == null) controlModule.setState(ModeData.ControlMode.Up, false);
		else controlModule.setState(ModeData.ControlMode.Up, true);
	}
	
	/// <summary>
	/// Shows the existing list module again without rebuilding it.
	/// </summary>
	protected override void setReshow(ModeData.ControlMode mode) {
		base.setReshow(mode);
		
		musicListModule.setShow();
	}
	
	public override void setExit() {
		if (musicListModule != null) musicListModule.PreDestroy();
	}
		
	/// <summary>
	/// Acts on the current list selection. A shop entry with an empty ID opens artist selection
	/// (ShopMode 1), and one with an ID opens that artist's music (ShopMode 2); both clear the
	/// saved MusicVSTarget. A folder shows an info window, where an empty ID means the user's own
	/// folder. Any other entry opens the music detail page.
	/// </summary>
	public void setDetail() {
		// A missing selection or a null ID does nothing, but an empty ID is allowed and carries
		// meaning below.
		if (musicList.get() == null || musicList.get().ID == null) return;
		if (musicList.get().type == mParams.MusicFileType.Shop ) {
			if (string.IsNullOrEmpty(musicList.get().ID)) {
    			mResource.Mode.set("ShopMode", 1);
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
    			controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
    		}
    		else {
    			mResource.Mode.set("ShopMode", 2);
    			mResource.Mode.set("ArtistData", musicList.get().ID);
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
    			controller.loadModule(ModeData.Mode.Shop_MusicSelect);
    		}
			return;
		}
		if (musicList.get().type == mParams.MusicFileType.Folder ) {
			WindowController.Init("InfomationWindow",
				new InfomationWindow(gameObject, "close", Localization.Get("Infomation"), 
					string.IsNullOrEmpty(musicList.get().ID) ? Localization.Get("ThisIsMyFolder") : string.Format(Localization.Get("ThisIsFolder"), musicList.get().name),
					new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
				),
				WindowController.WindowOption.Show
			);
			return;
		}
		mResource.Mode.set("MusicID", musicList.get().ID);
		controller.loadModule(ModeData.Mode.Other_Music);
	}
	
	protected void setFolderObject() {
		// Builds the folder header from cloned layout settings: a panel under contents, an empty
		// label and a sliced icon inside it. setUpdate fills in the label.
		folderObj = mLayout.setPanel(Setting.PlayMusicSelect.Folder.Design.clone.set(contents.transform).set(false));
		folderLabel = mLayout.setLabel(Setting.PlayMusicSelect.Folder.FolderLabel.clone.set(string.Empty).set(folderObj.transform));
		mLayout.setSprite(Setting.PlayMusicSelect.Folder.FolderIcon.clone.set(folderObj.transform).set(UIBasicSprite.Type.Sliced));
	}

	/// <summary>
	/// Opens the artist URL only when the music, its artist and a non-empty URL all exist, and
	/// never in demo mode.
	/// </summary>
	public void setArtist() {
		if (mResource.Instance.scene.DemoMode) return;
		if (!Setting.Music.Data.ContainsKey(musicList.get().ID) || !Setting.Artist.Data.ContainsKey(Setting.Music.Data[musicList.get().ID].music.artistID) ||
			string.IsNullOrEmpty(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url)) return;
		Application.OpenURL(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url);
	}
	
	/// <summary>
	/// The id argument is ignored, and the list's current selection is used instead.
	/// </summary>
	public void setSelect(string id) {
		setControl(ModeData.ControlMode.Select);
	}

	public override void setControl(ModeData.ControlMode mode) {
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if (mode == ModeData.ControlMode.None) return;
		
		if (mode == ModeData.ControlMode.Select) {
			if (musicList.get() == null || musicList.get().ID == null) return;
			// Shop entries are routed the same way as in setDetail.
			if (musicList.get().type == mParams.MusicFileType.Shop ) {
				if (string.IsNullOrEmpty(musicList.get().ID)) {
    				mResource.Mode.set("ShopMode", 1);
					PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
    				controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
    			}
    			else {
    				mResource.Mode.set("ShopMode", 2);
    				mResource.Mode.set("ArtistData", musicList.get().ID);
					PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
    				controller.loadModule(ModeData.Mode.Shop_MusicSelect);
    			}
				return;
			}
			// For a song, the ID and the bought flag (1 or 0) are stored. The VS opponent keys are
			// passed on with transfer, and both col flags are set to 1 before unit selection
			// loads.
			if (musicList.get().type == mParams.MusicFileType.File) {
				mResource.Mode.set("MusicID", musicList.get().ID);
				mResource.Mode.set("MusicBaught", musicList.get().isBaught ? 1 : 0);
				mResource.Mode.transfer("VSUserID");
				mResource.Mode.transfer("VSUserType");
				mResource.Mode.transfer("VSUserIsDummy");
				mResource.Mode.transfer("VSUserRanking");
				mResource.Mode.transfer("VSUserPartyPoint");
				mResource.Mode.transfer("VSUserExp");
				mResource.Mode.set("ColUnUseNetwork", 1);
				mResource.Mode.set("ColFamousUser", 1);
				controller.loadModule(ModeData.Mode.Play_Col_Single_UnitSelect);
				return;
			}
			// Any other entry type is handled as a folder. The page enters folder mode on it,
			// remembers it under the hashed MusicVSFolder key, destroys the old list and calls
			// update, which reloads through setReload.
			mResource.Mode.set("MyFolderMode", 1);
			mResource.Mode.set("Folder", musicList.get().ID);
			PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
			PlayerPrefs.SetString(mUtil.sha256("MusicVSFolder"), musicList.get().ID);
			PlayerPrefs.Save();
			if (musicListModule != null) musicListModule.PreDestroy();
			update(mode);
			return;
		}
		
		if (mode == ModeData.ControlMode.Back) {
			// A positive ReturnHomeMode makes Back go home instead of to the previous page.
			if (mResource.Mode.get<int>("ReturnHomeMode", 0) > 0) {
	    		controller.backHome();
	    	}
	    	else {
				controller.backModule();
			}
			return;
		}
		
		// Up does nothing at the top level. If the current level is in folder mode, both keys are
		// cleared, which returns to the top list. Otherwise folder mode is set on the parent
		// (backID) with the current folder as ListTarget. In both cases the current folder ID is
		// saved as MusicVSTarget.
		if (mode == ModeData.ControlMode.Up) {
			if (musicFolder == null) return;
			if (mResource.Mode.now<int>("MyFolderMode", 0) > 0){
				mResource.Mode.delNow("MyFolderMode");
				mResource.Mode.delNow("Folder");
			}
			else {
				mResource.Mode.set("MyFolderMode", 1);
				mResource.Mode.set("ListTarget", musicFolder.ID);
				mResource.Mode.set("Folder", musicFolder.backID);
			}
			PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), musicFolder.ID);
			PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSFolder"));
			PlayerPrefs.Save();
			// These are cleared so that setReload works out the list and folder again from the
			// mode data.
			mData = null;
			musicList = null;
			musicFolder = null;
			if (musicListModule != null) musicListModule.PreDestroy();
			update(mode);
			return;
		}
		
		if (mode == ModeData.ControlMode.Submit) {
			setDetail();
			return;
		}
	}
	
	/// <summary>
	/// The back key behaves like Up while inside folder mode. Otherwise it goes home when
	/// ReturnHomeMode is set, back when there is page history, and home again as the last resort.
	/// Every branch plays the click sound and returns true, so the key is always handled here.
	/// </summary>
	public override bool keyDownBackFook() {
		if (mResource.Mode.isGetNow("MyFolderMode") && mResource.Mode.now<int>("MyFolderMode", 0) > 0){
			mResource.Audio.audioPlay(sClickMain());
			if (mResource.Mode.now<int>("MyFolderMode", 0) > 0){
				mResource.Mode.delNow("MyFolderMode");
				mResource.Mode.delNow("Folder");
			}
			else {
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
			if (musicListModule != null) musicListModule.PreDestroy();
			update(ModeData.ControlMode.Up);
			return true;
		} 
		if (mResource.Mode.get<int>("ReturnHomeMode", 0) > 0) {
			mResource.Audio.audioPlay(sClickMain());
			controller.backHome();
			return true;
		} 
		if (mResource.Mode.pastMode.Count > 0) {
			mResource.Audio.audioPlay(sClickMain());
			controller.backModule();
			return true;
		}
		mResource.Audio.audioPlay(sClickMain());
		controller.backHome();
		return true;
	}
	
	/// <summary>
	/// Commands are passed to the list only once it exists.
	/// </summary>
	public override void setCommand(mCommandManager.Command command) {
		if (musicListModule == null) return;
		
		musicListModule.setCommand(command);
	}
	
	
	protected override IEnumerator setInit(bool overwrite) {
		try {
			// A user still on the VSPlay tutorial step is moved to Play and saved.
			if (mResource.User.tutorialMode == TutorialController.Mode.VSPlay) {
				mResource.User.tutorialMode = TutorialController.Mode.Play;
				mResource.User.Update(KiiWrapper.SaveLevel.Save);
			}
			// The number of entries in the user's MusicFileList bucket is passed to every list
			// builder below.
			int listNum = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
			// Demo mode always shows the fixed tutorial selection.
			if (mResource.Instance.scene.DemoMode) {
    			mData = MusicList.GetRandomMusicList(mResource.User.data, Setting.InitUserData.TutorialMusicSelect,
    				listNum, mParams.Genre.AllGenre, true);
			}
    		else {
    			// Outside folder mode the full VS list appears only after the tutorial reaches
    			// Ver100; before that a fixed tutorial selection is used.
    			if (!mResource.Mode.isGetNow("MyFolderMode") || mResource.Mode.now<int>("MyFolderMode", 0) == 0) {
    				if (mResource.User.tutorialMode >= TutorialController.Mode.Ver100) {
    					mData = MusicList.GetMusicList(mResource.User.data, string.Empty, GameData.GameMode.VS,
							listNum, mParams.Genre.AllGenre, true, true, true);
					}
    				else {
    					mData = MusicList.GetRandomMusicList(mResource.User.data, Setting.InitUserData.TutorialMusicSelect,
    						listNum, mParams.Genre.AllGenre, true);
					}
    			}
    			else {
					if (string.IsNullOrEmpty(mResource.Mode.now<string>("Folder", string.Empty))) {
						mData = MusicList.GetRandomMusicList(mResource.User.data, mResource.User.musicSelect, listNum, mParams.Genre.AllGenre, true);
					}
					else {
						// A named folder supplies both the folder header data and its songs.
						musicFolder = MusicList.GetFolderData(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty));
    					mData = MusicList.GetMusicList(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty), GameData.GameMode.VS,
							listNum, mParams.Genre.AllGenre, true, true, true);
					}
    				if (musicFolder == null) musicFolder = MusicList.GetMyFolder();
    			}
    		}
			setInitEndProcess();
		}
		catch(Exception e) {
			// The exception message is used as the localization key of the error page.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (!isError) mResource.Thread.main = setInitEnd(overwrite);
	}	
	
	/// <summary>
	/// Runs after update, with the same list selection as setInit but without the tutorial step,
	/// and ends in setReloadEnd instead of setInitEnd.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite) {
		try {
			int listNum = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
			if (mResource.Instance.scene.DemoMode) {
    			mData = MusicList.GetRandomMusicList(mResource.User.data, Setting.InitUserData.TutorialMusicSelect,
    				listNum, mParams.Genre.AllGenre, true);
			}
    		else {
    			if (!mResource.Mode.isGetNow("MyFolderMode") || mResource.Mode.now<int>("MyFolderMode", 0) == 0) {
    				if (mResource.User.tutorialMode >= TutorialController.Mode.Ver100) {
    					mData = MusicList.GetMusicList(mResource.User.data, string.Empty, GameData.GameMode.VS,
							listNum, mParams.Genre.AllGenre, true, true, true);
					}
    				else {
    					mData = MusicList.GetRandomMusicList(mResource.User.data, Setting.InitUserData.TutorialMusicSelect,
    						listNum, mParams.Genre.AllGenre, true);
					}
    			}
    			else {
					if (string.IsNullOrEmpty(mResource.Mode.now<string>("Folder", string.Empty))) {
						mData = MusicList.GetRandomMusicList(mResource.User.data, mResource.User.musicSelect, listNum, mParams.Genre.AllGenre, true);
					}
					else {
						musicFolder = MusicList.GetFolderData(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty));
    					mData = MusicList.GetMusicList(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty), GameData.GameMode.VS,
							listNum, mParams.Genre.AllGenre, true, true, true);
					}
    				// The same fallback as in setInit: musicFolder is never left null in folder
    				// mode.
    				if (musicFolder == null) musicFolder = MusicList.GetMyFolder();
    			}
    		}
			setReloadEndProcess();
		}
		catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		
		if (!isError) mResource.Thread.main = setReloadEnd(mode, overwrite);
	}
}
