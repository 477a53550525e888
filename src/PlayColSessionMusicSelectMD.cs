/*
 * A song-picking page for a networked session. It builds a song dictionary from user data
 * according to mode state (demo, tutorial level, folder mode), shows it through a MusicListModule
 * and acts on the chosen entry. Shop entries open shop pages, folders change the folder mode
 * values and reload, and files pass the session values on, report the choice to the network data,
 * then go to unit select or wait. The fields mData, musicList, musicFolder and musicListModule are
 * rebuilt on each load and reload. Update watches room membership so leaving the page while in a
 * room asks for confirmation and disconnects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using static FixedSetting;
using static mParams;

public class PlayColSessionMusicSelectMD : PageModule
{
	/// <summary>
	/// Song entries filled by setInit or setReload and read by thumbCheck and the list builders;
	/// set to null when going up a folder so the reload starts from scratch.
	/// </summary>
	protected Dictionary<int, MusicList.MusicMetaData> mData;
	protected MusicList musicList;
	protected MusicListModule musicListModule;
	/// <summary>
	/// Non-null only in folder mode; it drives the folder header, whether back and scout are
	/// allowed, and whether the Up control works.
	/// </summary>
	protected MusicList.MusicFolderData musicFolder;
	protected UIPanel folderObj;
	protected UILabel folderLabel;
	protected GenericButton DetailButton;
	protected WindowController waitingWindow;
	/// <summary>
	/// Room state seen on the last frame, so Update acts only when InRoom changes rather than on
	/// every frame.
	/// </summary>
	protected bool isConnected;
	
	protected override void initData(){
		base.initData("PlayColSessionMusicSelect", "ICol",
		                Localization.Get("PlayMusicSelectPage"),
		                Localization.Get("ColMode"),
		                false,
		                ModeData.Mode.Play,
		                false, false, true, true, true);
	}
	/// <summary>
	/// The right menu layout depends on orientation, and the detail button is made only in
	/// portrait, so DetailButton stays null in landscape. Back and scout start disabled and are
	/// enabled later by setContents or setUpdate when a folder is open.
	/// </summary>
	protected override void setFrame(){
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller,
		                                         Setting.PlayMusicSelect.LeftMenu,
		                                         !mResource.Instance.scene.isLandscape ? Setting.PlayMusicSelect.RightMenu : Setting.PlayMusicSelect.RightMenuLandscape);
		if(!mResource.Instance.scene.isLandscape){
			DetailButton = GenericButton.Initialize(0, this.gameObject, "setDetail", "DetailIcon", Localization.Get("Detail"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, mResource.Instance.scene.DemoMode, transform, Setting.GenericButton.SubmitButtonPosition);
		}
		if(mResource.Instance.scene.DemoMode){
			controlModule.setState(ModeData.ControlMode.Back, false);
		}
		// Built once here but shown only from setControl when a file is picked inside a room; its
		// close button calls suspendWait.
		waitingWindow = WindowController.Init("NetworkWait", new WaitingWindow(this.gameObject, "suspendWait",
			Localization.Get("WaitingNetwork"),
			Localization.Get("WaitingNetworkExplain"),
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")));
		controller.nowPage.disableBack = true;
		controller.nowPage.disableScout = true;
		controller.footerModule.setAllEnable();
	}
	/// <summary>
	/// Needs mData from setInit; the list module reports taps through the "setSelect" method name.
	/// </summary>
	protected override void setContents(){
		base.setContents();
		musicList = new MusicList(this.gameObject, mData);
		musicListModule = MusicListModule.Initialize(this.gameObject, "setSelect",
			GameData.GameMode.VS,
			musicList,
			Setting.Common.ListView,
			Setting.MusicList.Item.Design,
			Setting.MusicList.Grid,
			controller.sSequence(), new Vector3(400f, 690f, 0f),
			contents.transform, controller);
		// Inside a folder the header shows its name and back and scout are allowed so the user can
		// leave; at the top level both stay blocked.
		if(musicFolder != null){
			setFolderObject();
			folderLabel.text = musicFolder.name;
			mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
			folderObj.cachedGameObject.SetActive(true);
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
		}else{
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
		}
		// The Up control follows the same rule: it works only when there is a folder to leave.
		if(musicFolder == null){
			controlModule.setState(ModeData.ControlMode.Up, false);
		}else{
			controlModule.setState(ModeData.ControlMode.Up, true);
		}
	}
	protected override void setShow(){
		base.setShow();
		musicListModule.setShow();
		controller.infomationModule.set("MusicSelectCol");
	}
	/// <summary>
	/// Polls once a frame until every File entry has its thumbnail, plus its "Sample" audio when
	/// SampleSound is on, or until ThumbCheckWaitTime passes. Entries of other types are skipped
	/// and neither count nor block the finish. The progress flag is cleared in either case.
	/// </summary>
	protected override IEnumerator thumbCheck(){
		mResource.Loading.progress(Setting.Flag.State.ImageLoad);
		float st = mResource.Time.time;
		while(true){
			yield return null;
			var i = 0;
			var fin = true;
			foreach(var tmp in mData){
				if(tmp.Value.type != MusicFileType.File){
					continue;
				}
				if(mResource.Mode.setting.SampleSound){
					if(!mResource.Asset.images.ContainsKey(tmp.Value.ID)){
						fin = false;
					}else{
						// i counts File entries already passed in this pass, and the denominator
						// is twice the entry count when samples are also awaited. For example,
						// with 10 entries and SampleSound on, the fourth File entry gives 3/20 =
						// 0.15.
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float) i / (float) (mData.Count * 2));
					}
					if(!mResource.Asset.audios.ContainsKey("Sample" + tmp.Value.ID)){
						fin = false;
					}else{
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float) i / (float) (mData.Count * 2));
						// Loaded sample clips get their audio data requested on each pass, so they
						// can play when the list shows them.
						mResource.Asset.audios["Sample" + tmp.Value.ID].LoadAudioData();
					}
				}else{
					if(!mResource.Asset.images.ContainsKey(tmp.Value.ID)){
						fin = false;
					}else{
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float) i / (float) (mData.Count));
					}
				}
				i++;
			}
			// The timeout is checked before the finish flag, so a slow load still ends the loop,
			// and missing assets are simply left out.
			if(st + Setting.Common.ThumbCheckWaitTime < mResource.Time.time){
				break;
			}
			if(fin){
				break;
			}
		}
		mResource.Progress.unset(Setting.Flag.State.ImageLoad);
	}
	/// <summary>
	/// Runs after a reload from update(mode) has rebuilt mData and musicFolder. It rebuilds the
	/// list and header exactly as setContents does, so a change to one must be made to the other.
	/// The old list module is already destroyed by the caller.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode){
		base.setUpdate(mode);
		musicList = new MusicList(this.gameObject, mData);
		musicListModule = MusicListModule.Initialize(this.gameObject, "setSelect",
			GameData.GameMode.VS,
			musicList,
			Setting.Common.ListView,
			Setting.MusicList.Item.Design,
			Setting.MusicList.Grid,
			controller.sSequence(), new Vector3(400f, 690f, 0f),
			contents.transform, controller);
		if(musicFolder != null){
			setFolderObject();
			folderLabel.text = musicFolder.name;
			mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
			folderObj.cachedGameObject.SetActive(true);
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
		}else{
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
		}
		if(musicFolder == null){
			controlModule.setState(ModeData.ControlMode.Up, false);
		}else{
			controlModule.setState(ModeData.ControlMode.Up, true);
		}
	}
	protected override void setReshow(ModeData.ControlMode mode){
		base.setReshow(mode);
		musicListModule.setShow();
	}
	/// <summary>
	/// The null check covers an exit before setContents has built the list.
	/// </summary>
	public override void setExit(){
		if(musicListModule != null){
			musicListModule.PreDestroy();
		}
	}
	/// <summary>
	/// Submit action for the current entry. A Shop entry with an empty ID opens artist select
	/// (ShopMode 1), and one with an ID opens that artist's songs (ShopMode 2, ArtistData). A
	/// Folder shows an info window, where an empty ID means the user's own folder. Any other type
	/// opens the song detail page with MusicID.
	/// </summary>
	public void setDetail(){
		if(musicList.get() == null ||
		   musicList.get().ID == null){
			return;
		}
		if(musicList.get().type == MusicFileType.Shop){
			if(string.IsNullOrEmpty(musicList.get().ID)){
				mResource.Mode.set("ShopMode", 1);
				mResource.Mode.set("DisableMode", 1);
				mResource.Mode.set("PushDisableMode", 1);
				// Pref keys are stored as the sha256 of their name; every read and write here uses
				// the same helper, so the keys match.
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
				controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
			}else{
				mResource.Mode.set("ShopMode", 2);
				mResource.Mode.set("DisableMode", 1);
				mResource.Mode.set("PushDisableMode", 1);
				mResource.Mode.set("ArtistData", musicList.get().ID);
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
				controller.loadModule(ModeData.Mode.Shop_MusicSelect);
			}
		}else if(musicList.get().type == MusicFileType.Folder){
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "close",
			    Localization.Get("Infomation"),
				string.IsNullOrEmpty(musicList.get().ID) ? 
			    Localization.Get("ThisIsMyFolder") : string.Format(Localization.Get("ThisIsFolder"), musicList.get().name),
			    new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			    ), WindowController.WindowOption.Show);
		}else{
			mResource.Mode.set("DisableMode", 1);
			mResource.Mode.set("PushDisableMode", 1);
			mResource.Mode.set("MusicID", musicList.get().ID);
			controller.loadModule(ModeData.Mode.Other_Music);
		}
	}
	
	/// <summary>
	/// Creates the header panel hidden under contents, with an empty label and a sliced icon;
	/// callers fill the text, size the label, then activate the panel.
	/// </summary>
	protected void setFolderObject(){
		folderObj = mLayout.setPanel(
			Setting.PlayMusicSelect.Folder.Design.clone.set(
				contents.transform).set(false));
		folderLabel = mLayout.setLabel(Setting.PlayMusicSelect.Folder.FolderLabel.clone
		                               .set(string.Empty).set(folderObj.transform));
		mLayout.setSprite(Setting.PlayMusicSelect.Folder.FolderIcon.clone
		                  .set(folderObj.transform).set(UIBasicSprite.Type.Sliced));
	}
	/// <summary>
	/// Does nothing in demo mode. It opens the artist URL only when the song is in
	/// Setting.Music.Data, its artist is in Setting.Artist.Data and the URL is not empty.
	/// </summary>
	public void setArtist(){
		if(mResource.Instance.scene.DemoMode){
			return;
		}
		if(!Setting.Music.Data.ContainsKey(musicList.get().ID) ||
		   !Setting.Artist.Data.ContainsKey(Setting.Music.Data[musicList.get().ID].music.artistID) ||
		   string.IsNullOrEmpty(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url)){
			return;
		}
		Application.OpenURL(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url);
	}
	/// <summary>
	/// Callback named in MusicListModule.Initialize; the id argument is ignored, and setControl
	/// reads the current selection from musicList.
	/// </summary>
	public void setSelect(string id){
		setControl(ModeData.ControlMode.Select);
	}
	/// <summary>
	/// Input is dropped while an animation runs or the control flag is off. Each mode is tested by
	/// its own if, and at most one matches.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode){
		if(mResource.Status.anime() ||
		   !mResource.Status.chk(Setting.Flag.Control.Enable)){
			return;
		}
		if(mode == ModeData.ControlMode.skip){
			return;
		}
		if(mode == ModeData.ControlMode.Select){
			if(musicList.get() == null ||
			   musicList.get().ID == null){
				return;
			}
			if(musicList.get().type == MusicFileType.Shop){
				if(string.IsNullOrEmpty(musicList.get().ID)){
					mResource.Mode.set("ShopMode", 1);
					mResource.Mode.set("DisableMode", 1);
					mResource.Mode.set("PushDisableMode", 1);
					PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
					controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
				}else{
					mResource.Mode.set("ShopMode", 2);
					mResource.Mode.set("DisableMode", 1);
					mResource.Mode.set("PushDisableMode", 1);
					mResource.Mode.set("ArtistData", musicList.get().ID);
					PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
					controller.loadModule(ModeData.Mode.Shop_MusicSelect);
				}
			}else if(musicList.get().type == MusicFileType.File){
				mResource.Mode.transfer("MediaID");
				mResource.Mode.transfer("MultiUserPhoneEnemy01");
				mResource.Mode.transfer("MultiUserPhoneEnemy02");
				mResource.Mode.transfer("MultiUserPhoneEnemy03");
				mResource.Mode.transfer("MultiUserPhoneMe01");
				mResource.Mode.transfer("MultiUserPhoneMe02");
				mResource.Mode.set("MusicID", musicList.get().ID);
				mResource.Mode.transfer("MultiUserIDEnemy01");
				mResource.Mode.transfer("MultiUserIDEnemy02");
				mResource.Mode.transfer("MultiUserIDEnemy03");
				mResource.Mode.transfer("MultiUserIDMe01");
				mResource.Mode.transfer("MultiUserIDMe02");
				mResource.Mode.transfer("MultiUserURIEnemy01");
				mResource.Mode.transfer("MultiUserURIEnemy02");
				mResource.Mode.transfer("MultiUserURIEnemy03");
				mResource.Mode.transfer("MultiUserURIMe01");
				mResource.Mode.transfer("MultiUserURIMe02");
				mResource.Mode.transfer("MultiUserDummyEnemy01");
				mResource.Mode.transfer("MultiUserDummyEnemy02");
				mResource.Mode.transfer("MultiUserDummyEnemy03");
				mResource.Mode.transfer("MultiUserDummyMe01");
				mResource.Mode.transfer("MultiUserDummyMe02");
				mResource.Mode.transfer("MultiUserLocalEnemy01");
				mResource.Mode.transfer("MultiUserLocalEnemy02");
				mResource.Mode.transfer("MultiUserLocalEnemy03");
				mResource.Mode.transfer("MultiUserLocalMe01");
				mResource.Mode.transfer("MultiUserLocalMe02");
				mResource.Mode.transfer("MultiUserPartyPointEnemy");
				mResource.Mode.transfer("MultiUserPartyPointMe");
				mResource.Mode.transfer("MultiUserExpEnemy");
				mResource.Mode.transfer("MultiUserExpMe");
				mResource.Mode.transfer("ColInvited");
				mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.MusicSelected);
				mResource.NetworkController.data.setMusic(mResource.User.ID, musicList.get().ID);
				// Stored as 1 or 0 because mode values here are kept as ints.
				mResource.Mode.set("MusicBaught", musicList.get().isBaught ? 1 : 0);
				if(!mResource.NetworkController.InRoom){
					controller.loadModule(ModeData.Mode.Play_Col_Session_UnitSelect);
				}else{
					WindowController.Show(waitingWindow, waitingWindow.window);
					StartCoroutine(waitingProcess());
				}
			}else{
				mResource.Mode.set("MyFolderMode", 1);
				mResource.Mode.set("Folder", musicList.get().ID);
				PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
				PlayerPrefs.SetString(mUtil.sha256("MusicVSFolder"), musicList.get().ID);
				PlayerPrefs.Save();
				if(musicListModule != null){
					musicListModule.PreDestroy();
				}
				update(mode);
			}
		}
		if(mode == ModeData.ControlMode.Back){
			controller.backModule();
		}
		// Leaves the current folder. In folder mode the two mode values are deleted, so the reload
		// shows the top-level list; otherwise folder mode is set to the back folder, with the
		// current folder as list target.
		if(mode == ModeData.ControlMode.Up){
			if(musicFolder == null){
				return;
			}
			if(mResource.Mode.now <int>("MyFolderMode", 0) > 0){
				mResource.Mode.delNow("MyFolderMode");
				mResource.Mode.delNow("Folder");
			}else{
				mResource.Mode.set("MyFolderMode", 1);
				mResource.Mode.set("ListTarget", musicFolder.ID);
				mResource.Mode.set("Folder", musicFolder.backID);
			}
			// Saves the folder being left as the list target, so the reload can point at it, and
			// forgets the saved folder.
			PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), musicFolder.ID);
			PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSFolder"));
			PlayerPrefs.Save();
			// These are cleared so the reload builds them again; musicFolder stays null unless the
			// reload is in folder mode.
			mData = null;
			musicList = null;
			musicFolder = null;
			if(musicListModule != null){
				musicListModule.PreDestroy();
			}
			update(mode);
		}
		if(mode == ModeData.ControlMode.Submit){
			setDetail();
		}
	}
	/// <summary>
	/// Waits until chkProcess reports MusicSelected, then closes the wait window and waits for the
	/// window exit flag to clear. It then waits four more frames before loading the song
	/// confirmation page.
	/// </summary>
	public IEnumerator waitingProcess(){
		while(!mResource.NetworkController.data.chkProcess(NetworkData.Process.MusicSelected)){
			yield return null;
		}
		waitingWindow.Close();
		while(mResource.Status.chk(Setting.Flag.Process.WindowExit)){
			yield return null;
		}
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		controller.loadModule(ModeData.Mode.Play_Col_Session_MusicConfimation);
	}
	/// <summary>
	/// Close-button callback of the wait window. Stopping all coroutines on this component ends
	/// waitingProcess, so the page stays here; the mode argument is unused.
	/// </summary>
	public void suspendWait(string mode){
		StopAllCoroutines();
	}
	
	/// <summary>
	/// In folder mode the back key acts like Up with a click sound and returns true to consume the
	/// key; otherwise the base class handles it.
	/// </summary>
	public override bool keyDownBackFook(){
		if(mResource.Mode.isGetNow("MyFolderMode") &&
		   mResource.Mode.now <int>("MyFolderMode", 0) > 0){
			mResource.Audio.audioPlay(sClickMain());
			if(mResource.Mode.now <int>("MyFolderMode", 0) > 0){
				mResource.Mode.delNow("MyFolderMode");
				mResource.Mode.delNow("Folder");
			}else{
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
			if(musicListModule != null){
				musicListModule.PreDestroy();
			}
			update(ModeData.ControlMode.Up);
			return true;
		}
		return base.keyDownBackFook();
	}
	
	/// <summary>
	/// Commands are dropped until the list module exists.
	/// </summary>
	public override void setCommand(mCommandManager.Command command){
		if(musicListModule == null){
			return;
		}
		musicListModule.setCommand(command);
	}
	
	protected override IEnumerator setInit(bool overwrite){
		try {
			// The music file count is read without saving and passed to each list builder. Demo
			// mode and users below tutorial mode Ver100 get the fixed tutorial selection instead of the
			// full VS list.
			int count = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
			if(mResource.Instance.scene.DemoMode){
				mData = MusicList.GetRandomMusicList(mResource.User.data,
				                                     Setting.InitUserData.TutorialMusicSelect,
					count,
					Genre.AllGenre);
			}else if(!mResource.Mode.isGetNow("MyFolderMode") ||
			         mResource.Mode.now <int>("MyFolderMode", 0) == 0){
				if((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100){
					mData = MusicList.GetMusicList(mResource.User.data,
					                               string.Empty,
					                               GameData.GameMode.VS, count,
					               Genre.AllGenre);
				}else{
					mData = MusicList.GetRandomMusicList(mResource.User.data,
					                                     Setting.InitUserData.TutorialMusicSelect,
						count,
						Genre.AllGenre);
				}
			}else{
				// Folder mode with an empty folder uses the user's own song selection; a named
				// folder loads its folder data and its songs.
				if(string.IsNullOrEmpty(mResource.Mode.now <string>("Folder", string.Empty))){
					mData = MusicList.GetRandomMusicList(mResource.User.data,
					                                     mResource.User.musicSelect,
						count,
						Genre.AllGenre);
				}else{
					musicFolder = MusicList.GetFolderData(mResource.User.data,mResource.Mode.now <string>("Folder", string.Empty));
					mData = MusicList.GetMusicList(mResource.User.data,
					                               mResource.Mode.now <string>("Folder", string.Empty),
						GameData.GameMode.VS,
						count,
						Genre.AllGenre);
				}
				// In folder mode musicFolder gets the user's folder when no named folder was
				// found, so the header and Up control still have a folder.
				if(musicFolder == null){
					musicFolder = MusicList.GetMyFolder();
				}
			}
			setInitEndProcess();
		}
		catch(System.Exception e){
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// Init continues on the main thread only when no error was flagged.
		if(!isError){
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
	/// <summary>
	/// Same list selection as setInit, so the two must be changed together; it ends with
	/// setReloadEnd, which keeps the control mode that started the reload.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite){
		try {
			int count = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);
			if(mResource.Instance.scene.DemoMode){
				mData = MusicList.GetRandomMusicList(mResource.User.data,
				                                     Setting.InitUserData.TutorialMusicSelect,
					count,
					Genre.AllGenre);
			}else if(!mResource.Mode.isGetNow("MyFolderMode") ||
			         mResource.Mode.now <int>("MyFolderMode", 0) == 0){
				if((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100){
					mData = MusicList.GetMusicList(
						mResource.User.data,
					                               string.Empty,
					                               GameData.GameMode.VS, count,
					               Genre.AllGenre);
				}else{
					mData = MusicList.GetRandomMusicList(mResource.User.data,
					                                     Setting.InitUserData.TutorialMusicSelect,
						count,
						Genre.AllGenre);
				}
			}else{
				if(string.IsNullOrEmpty(mResource.Mode.now <string>("Folder", string.Empty))){
					mData = MusicList.GetRandomMusicList(mResource.User.data,
					                                     mResource.User.musicSelect,
						count,
						Genre.AllGenre);
				}else{
					musicFolder = MusicList.GetFolderData(mResource.User.data,mResource.Mode.now <string>("Folder", string.Empty));
					mData = MusicList.GetMusicList(mResource.User.data,
					                               mResource.Mode.now <string>("Folder", string.Empty),
						GameData.GameMode.VS,
						count,
						Genre.AllGenre);
				}
				if(musicFolder == null){
					musicFolder = MusicList.GetMyFolder();
				}
			}
			setReloadEndProcess();
		}
		catch(System.Exception e){
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError){
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
	
	/// <summary>
	/// Checked each frame. Joining a room turns on the move check once, and leaving it turns the
	/// check off once. For example, InRoom going from false to true sets isConnected, and the
	/// frames after that do nothing until InRoom turns false.
	/// </summary>
	private void Update(){
		if(mResource.NetworkController == null){
			return;
		}
		if(isConnected){
			if(!mResource.NetworkController.InRoom){
				isConnected = false;
				DisableMoveCheck();
			}
		}else if(!isConnected && mResource.NetworkController.InRoom){
			isConnected = true;
			// The pages handed to EnableMoveCheck along with the localized confirmation text.
			List<ModeData.Mode> list = new List<ModeData.Mode>();
			list.Add(ModeData.Mode.Play_Col_Session_UnitSelect);
			list.Add(ModeData.Mode.Play_Col_Session_LevelSelect);
			list.Add(ModeData.Mode.Play_Col_Session_Confimation);
			list.Add(ModeData.Mode.Play_Col_Session_SupportSelect);
			list.Add(ModeData.Mode.Play_Col_Session_MusicSelect);
			list.Add(ModeData.Mode.Play_Col_Session_MusicConfimation);
			list.Add(ModeData.Mode.Play_Col_Single_UnitSelect);
			list.Add(ModeData.Mode.Play_Col_Single_LevelSelect);
			list.Add(ModeData.Mode.Play_Col_Single_Confimation);
			list.Add(ModeData.Mode.Play_Col_Single_SupportSelect);
			list.Add(ModeData.Mode.Play_Col_Single_MusicSelect);
			list.Add(ModeData.Mode.Play_Col_Single_MusicConfimation);
			list.Add(ModeData.Mode.Shop_MusicSelect);
			list.Add(ModeData.Mode.Shop_ArtistSelect);
			list.Add(ModeData.Mode.Other_Music);
			list.Add(ModeData.Mode.Other_MusicRanking);
			list.Add(ModeData.Mode.Other_MusicScoreRanking);
			EnableMoveCheck(Localization.Get("ColNetworkExitConfimation"), list);
		}
	}
	
	/// <summary>
	/// After the base handling, the network controller is disconnected, so going ahead past the
	/// confirmation ends the room connection.
	/// </summary>
	public override void setMoveCheckInterupt(){
		base.setMoveCheckInterupt();
		mResource.NetworkController.Disconnect(true, true);
	}
}
