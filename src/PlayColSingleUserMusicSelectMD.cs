/*
 * Runs the Play-mode page where the user picks a track for a VS match, opens a shop or detail
 * page, or moves between music folders. setInit and setReload fill mData according to demo mode,
 * tutorial progress and the "MyFolderMode" and "Folder" mode values; setContents and setUpdate
 * turn mData into a MusicList and MusicListModule and add a folder header whenever musicFolder is
 * set. Choosing a file records the choice with the network controller, shows a waiting window and
 * starts waitingProcess, which loads the confirmation page. Folder moves (Select on a folder, Up,
 * the back key) write mode values and PlayerPrefs, destroy the list module and call update, which
 * re-runs setReload and setUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Playモードの楽曲選択紙芝居クラス
public class PlayColSingleUserMusicSelectMD : PageModule {
	/// <summary>
	/// Entries shown in the list, keyed by int. setInit and setReload fill it, and thumbCheck scans
	/// it. The Up and back-key paths set it to null before reloading so the next load rebuilds it.
	/// </summary>
	protected Dictionary<int,MusicList.MusicMetaData> mData;

	protected MusicList musicList;
	protected MusicListModule musicListModule;

	/// <summary>
	/// Set only on the folder branch of setInit or setReload. When it is null the page shows the
	/// top-level list: Up is disabled and back and scout stay off.
	/// </summary>
	protected MusicList.MusicFolderData musicFolder;

	protected UIPanel folderObj;
	protected UILabel folderLabel;

	protected GenericButton DetailButton;

	/// <summary>
	/// Shown after a file is chosen. Its close button calls suspendWait, which cancels
	/// waitingProcess.
	/// </summary>
	protected WindowController waitingWindow;

	// 初期化
	protected override void initData () {
		initData( "PlayColSingleUserMusicSelect", "ICol",
							Localization.Get( "PlayUserMusicSelectPage" ), Localization.Get( "ColMode" ),
							false, ModeData.Mode.Play,
							false, false, true, true ,true
		);
	}

	/// <summary>
	/// Builds the menus. The Detail button, which calls setDetail, exists only in portrait. The
	/// page starts with back, scout and the footer disabled; setContents re-enables back and scout
	/// when a folder is open.
	/// </summary>
	protected override void setFrame () {
		base.setFrame();

		// Infomationの消去
		controller.infomationModule.sub( pageName );
		
		// コントロールモジュールを初期化
		controlModule = ControlModule.Initialize( gameObject, transform, controller, Setting.PlayMusicSelect.LeftMenu,
																							!mResource.Instance.scene.isLandscape ? Setting.PlayMusicSelect.RightMenu : Setting.PlayMusicSelect.RightMenuLandscape );

		// 決定ボタンを初期化
		if( !mResource.Instance.scene.isLandscape ) DetailButton = GenericButton.Initialize( 0, gameObject, "setDetail", "DetailIcon", Localization.Get("Detail"),
																																												null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, mResource.Instance.scene.DemoMode,
																																												transform, Setting.GenericButton.SubmitButtonPosition );

		// Demo mode blocks the Back control, so the user can't leave this page.
		if( mResource.Instance.scene.DemoMode ) controlModule.setState( ModeData.ControlMode.Back, false );

		// 待機ウィンドウをセット
		waitingWindow = WindowController.Init( "NetworkWait",
																					new WaitingWindow( gameObject, "suspendWait", Localization.Get("WaitingNetwork"), Localization.Get("WaitingNetworkExplain"),
																														new mButton( "close", Localization.Get("CLOSE"), "CloseIcon")
																					)
		);

		controller.footerModule.setAllDisable();
		controller.nowPage.disableBack = true;
		controller.nowPage.disableScout = true;
	}
	
	/// <summary>
	/// Expects mData to have been filled by setInit. The list module calls "setSelect" on this
	/// object when an entry is picked.
	/// </summary>
	protected override void setContents () {
		base.setContents();

		musicList = new MusicList( gameObject, mData );
		musicListModule = MusicListModule.Initialize( gameObject, "setSelect", GameData.GameMode.VS, musicList,
																									Setting.Common.ListView, Setting.MusicList.Item.Design, Setting.MusicList.Grid,
																									controller.sSequence(), new Vector3( 400, 690, 0 ), contents.transform, controller );
		// Inside a folder, a header with the folder name is built (it starts inactive in
		// setFolderObject) and then activated. Back and scout are enabled so the user can leave
		// the folder; at top level both stay off.
		if( musicFolder != null ) {
			setFolderObject();
			folderLabel.text = musicFolder.name;
			mLayout.setLabelWidth( Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel );
			folderObj.cachedGameObject.SetActive( true );

			controller.footerModule.setAllDisable();
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
		} else {
			controller.footerModule.setAllDisable();
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
		}

		// Up is enabled only inside a folder, matching the early return in setControl's Up branch.
		if( musicFolder == null ) controlModule.setState( ModeData.ControlMode.Up, false );
		else controlModule.setState( ModeData.ControlMode.Up, true );
	}

	protected override void setShow() {
		base.setShow();

		musicListModule.setShow();
		controller.infomationModule.set( "MusicSelectColUser" );
	}

	/// <summary>
	/// Polls once per frame until every File entry has its thumbnail in the image cache, and with
	/// SampleSound on also its "Sample"+ID clip in the audio cache, or until ThumbCheckWaitTime has
	/// passed. Progress is count / (mData.Count * 2) with samples and count / mData.Count without.
	/// For example, with 4 entries and count 2 that gives 2/8 = 0.25 or 2/4 = 0.5. count rises only
	/// for File entries, but the denominator counts every entry.
	/// </summary>
	protected override IEnumerator thumbCheck () {
		mResource.Loading.progress( Setting.Flag.State.ImageLoad );
		
		float time = mResource.Time.time;

		while( true ) {
			yield return null;

			int count = 0;
			bool Check = true;
			foreach( KeyValuePair<int,MusicList.MusicMetaData> tmp in mData ) {
				if( tmp.Value.type != mParams.MusicFileType.File ) continue;
				if( mResource.Mode.setting.SampleSound ) {
					if( !mResource.Asset.images.ContainsKey( tmp.Value.ID ) ) Check = false;
					else mResource.Progress.set( Setting.Flag.State.ImageLoad, (float)count / (float)( mData.Count * 2 ) );
					if( !mResource.Asset.audios.ContainsKey( "Sample" + tmp.Value.ID ) ) Check = false;
					else mResource.Progress.set( Setting.Flag.State.ImageLoad, (float)count / (float)( mData.Count * 2 ) );
				} else {
					if( !mResource.Asset.images.ContainsKey( tmp.Value.ID ) ) Check = false;
					else mResource.Progress.set( Setting.Flag.State.ImageLoad, (float)count / (float)( mData.Count ) );
				}
				count ++;
			}
			
			// The timeout is checked before the completion flag. Either one ends the loop, and the
			// progress flag is unset in both cases.
			if( time + Setting.Common.ThumbCheckWaitTime < mResource.Time.time ) break;
			if( Check ) break;
		}
		
		mResource.Progress.unset( Setting.Flag.State.ImageLoad );
	}
	
	/// <summary>
	/// Runs after setReload, which update(mode) triggers. It builds a new list module from the
	/// reloaded mData and repeats the folder header and back, scout and Up rules of setContents.
	/// </summary>
	protected override void setUpdate ( ModeData.ControlMode mode ) {
		base.setUpdate( mode );
		
		musicList = new MusicList( gameObject, mData );
		musicListModule = MusicListModule.Initialize( gameObject, "setSelect", GameData.GameMode.VS, musicList,
																									Setting.Common.ListView, Setting.MusicList.Item.Design, Setting.MusicList.Grid,
																									controller.sSequence(), new Vector3( 400, 690, 0 ), contents.transform, controller );
		if( musicFolder != null ) {
			setFolderObject();
			folderLabel.text = musicFolder.name;
			mLayout.setLabelWidth( Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel );
			folderObj.cachedGameObject.SetActive( true );

			controller.footerModule.setAllDisable();
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
		} else {
			controller.footerModule.setAllDisable();
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
		}

		if( musicFolder == null ) controlModule.setState( ModeData.ControlMode.Up, false );
		else controlModule.setState( ModeData.ControlMode.Up, true );
	}
	
	/// <summary>
	/// Only re-shows the existing list module; it builds nothing new.
	/// </summary>
	protected override void setReshow (ModeData.ControlMode mode) {
		base.setReshow (mode);

		musicListModule.setShow();
	}
	
	public override void setExit () {
		if( musicListModule != null ) musicListModule.PreDestroy();
	}

	/// <summary>
	/// Reached from the Detail button or the Submit control. A shop entry with an empty ID opens
	/// artist select (ShopMode 1). A shop entry with an ID opens music select for that artist
	/// (ShopMode 2, ArtistData = ID). Both shop paths clear the stored MusicVSTarget key. A folder
	/// only gets an info window, with the "my folder" text when its ID is empty. Any other entry
	/// opens the music detail page with MusicID set.
	/// </summary>
	public void setDetail() {
		if( musicList.get().type == mParams.MusicFileType.Shop ) {
			if( string.IsNullOrEmpty( musicList.get().ID ) ) {
				mResource.Mode.set( "ShopMode", 1 );

				mResource.Mode.set( "DisableMode", 1 );
				PlayerPrefs.DeleteKey( mUtil.sha256( "MusicVSTarget" ) );
				controller.loadModule( ModeData.Mode.Shop_ArtistSelect );
			} else {
				mResource.Mode.set( "ShopMode", 2 );
				mResource.Mode.set( "DisableMode", 1 );
				mResource.Mode.set( "ArtistData", musicList.get().ID );
				PlayerPrefs.DeleteKey( mUtil.sha256( "MusicVSTarget" ) );
				controller.loadModule( ModeData.Mode.Shop_MusicSelect );
			}
		} else if( musicList.get().type == mParams.MusicFileType.Folder ) {
			WindowController.Init( "InfomationWindow", 
																new InfomationWindow( gameObject, "close", Localization.Get("Infomation"),
																													string.IsNullOrEmpty( musicList.get().ID ) ? Localization.Get("ThisIsMyFolder") : string.Format( Localization.Get("ThisIsFolder"), musicList.get().name ),
																													new mButton( "close", Localization.Get("CLOSE"), "CloseIcon" )
																), WindowController.WindowOption.Show
			);
		} else {
			mResource.Mode.set( "DisableMode", 1 );
			mResource.Mode.set( "MusicID", musicList.get().ID );
			controller.loadModule( ModeData.Mode.Other_Music );
		}
	}

	/// <summary>
	/// Builds the folder header panel, inactive and with an empty label. Callers fill in the label
	/// text, fit its width and activate the panel.
	/// </summary>
	protected void setFolderObject () {
		folderObj = mLayout.setPanel( Setting.PlayMusicSelect.Folder.Design.clone.set( contents.transform ).set( false ) );
		folderLabel = mLayout.setLabel( Setting.PlayMusicSelect.Folder.FolderLabel.clone.set( "" ).set( folderObj.transform ) );
		mLayout.setSprite( Setting.PlayMusicSelect.Folder.FolderIcon.clone.set( folderObj.transform ).set( UIBasicSprite.Type.Sliced ) );
	}

	/// <summary>
	/// Opens the artist's URL for the current entry. It returns silently in demo mode, when the
	/// music or artist is not in the settings tables, or when the URL is empty.
	/// </summary>
	public void setArtist() {
		if( mResource.Instance.scene.DemoMode ) return;
		if( !Setting.Music.Data.ContainsKey( musicList.get().ID ) ) return;
		if( !Setting.Artist.Data.ContainsKey( Setting.Music.Data[ musicList.get().ID ].music.artistID ) ) return;
		if( string.IsNullOrEmpty( Setting.Artist.Data[ Setting.Music.Data[ musicList.get().ID ].music.artistID ].artist.url ) ) return;

		Application.OpenURL( Setting.Artist.Data[ Setting.Music.Data[ musicList.get().ID ].music.artistID ].artist.url );
	}
	
	/// <summary>
	/// Callback named in MusicListModule.Initialize. id is ignored, because setControl reads the
	/// current selection from musicList.
	/// </summary>
	public void setSelect( string id ) {
		setControl( ModeData.ControlMode.Select );
	}
	
	public override void setControl ( ModeData.ControlMode mode ) {
		// Every control is ignored while an animation runs or while the Enable control flag is
		// off.
		if( mResource.Status.anime() || !mResource.Status.chk( Setting.Flag.Control.Enable ) ) return; // Enableではない場合はコントロールしない
		
		if( mode == ModeData.ControlMode.None ) return;
		
		if( mode == ModeData.ControlMode.Select ) {
			// A null entry or a null ID is ignored. An empty ID still passes, because it marks the
			// shop top entry or the user's own folder.
			if( musicList.get() == null || musicList.get().ID == null ) return;

			if( musicList.get().type == mParams.MusicFileType.Shop ) {
				if( string.IsNullOrEmpty( musicList.get().ID ) ) {
					mResource.Mode.set( "ShopMode", 1 );

					mResource.Mode.set( "DisableMode", 1 );
					PlayerPrefs.DeleteKey( mUtil.sha256( "MusicVSTarget" ) );
					controller.loadModule( ModeData.Mode.Shop_ArtistSelect );
				} else {
					mResource.Mode.set( "ShopMode", 2 );
					mResource.Mode.set( "DisableMode", 1 );
					mResource.Mode.set( "ArtistData", musicList.get().ID );
					PlayerPrefs.DeleteKey( mUtil.sha256( "MusicVSTarget" ) );
					controller.loadModule( ModeData.Mode.Shop_MusicSelect );
				}
			} else if( musicList.get().type == mParams.MusicFileType.File ) {
				mResource.Mode.set( "MusicID", musicList.get().ID );
					
				mResource.Mode.transfer( "VSUserID" );
				mResource.Mode.transfer( "VSUserURI" );
				mResource.Mode.transfer( "VSUserType" );
				mResource.Mode.transfer( "VSUserIsDummy" );
				mResource.Mode.transfer( "VSUserIsLocal" );
				mResource.Mode.transfer( "VSUserPartyPoint" );
				mResource.Mode.transfer( "VSUserExp" );
					
				mResource.NetworkController.data.setProcess( mResource.User.ID, NetworkData.Process.MusicSelected );
				mResource.NetworkController.data.setMusic( mResource.User.ID, musicList.get().ID );
					
				mResource.Mode.set( "MusicBaught", musicList.get().isBaught ? 1 : 0 );

				WindowController.Show( waitingWindow, waitingWindow.window );
					
				StartCoroutine( waitingProcess() );
			} else {
				mResource.Mode.set( "MyFolderMode", 1 );
				mResource.Mode.set( "Folder", musicList.get().ID );
				PlayerPrefs.DeleteKey( mUtil.sha256( "MusicVSTarget" ) );
				PlayerPrefs.SetString( mUtil.sha256( "MusicVSFolder" ), musicList.get().ID );
				PlayerPrefs.Save();

				if( musicListModule != null ) musicListModule.PreDestroy();
				update( mode );
			}
		}
		
		if( mode == ModeData.ControlMode.Back ) {
			controller.backModule();
		}

		// Inside a folder, MyFolderMode > 0 removes the folder mode values, so the reload shows
		// the top-level list. Otherwise it enters folder mode with ListTarget = this folder and
		// Folder = its backID. The current folder ID is saved as MusicVSTarget. State is cleared
		// so setReload and setUpdate start from scratch.
		if( mode == ModeData.ControlMode.Up ) {
			if( musicFolder == null ) return;

			if( mResource.Mode.now<int>( "MyFolderMode", 0 ) > 0 ) {
				mResource.Mode.delNow( "MyFolderMode" );
				mResource.Mode.delNow( "Folder" );
			} else {
				mResource.Mode.set( "MyFolderMode", 1 );            mResource.Mode.set( "ListTarget", musicFolder.ID );
				mResource.Mode.set( "Folder", musicFolder.backID );
			}
			PlayerPrefs.SetString( mUtil.sha256( "MusicVSTarget" ), musicFolder.ID );
			PlayerPrefs.DeleteKey( mUtil.sha256( "MusicVSFolder" ) );
			PlayerPrefs.Save();
			mData = null;
			musicList = null;
			musicFolder = null;
			if( musicListModule != null ) musicListModule.PreDestroy();
			update( mode );
		}

		// Submit takes the same routes as the Detail button.
		if( mode == ModeData.ControlMode.Submit ) setDetail();
	}
	
	/// <summary>
	/// Waits until chkProcess reports MusicSelected. It then closes the window and waits for the
	/// WindowExit flag to clear, so the close finishes before the confirmation page loads.
	/// suspendWait can stop it at either wait.
	/// </summary>
	public IEnumerator waitingProcess () {
		while( !mResource.NetworkController.data.chkProcess( NetworkData.Process.MusicSelected ) ) yield return null;

		waitingWindow.Close();
		while( mResource.Status.chk( Setting.Flag.Process.WindowExit ) ) yield return null;
		controller.loadModule( ModeData.Mode.Play_Col_Single_MusicConfimation );
	}
	
	/// <summary>
	/// Called by the waiting window's close button. It stops waitingProcess, but the MusicSelected
	/// process and MusicID set in setControl stay as they are.
	/// </summary>
	public void suspendWait ( string mode ) {
		StopAllCoroutines();
	}

	/// <summary>
	/// When a MyFolderMode value exists, the back key does the same as Up, plays the click sound
	/// and returns true to consume the key. Otherwise the base handler runs.
	/// </summary>
	public override bool keyDownBackFook () {
		if( mResource.Mode.isGetNow( "MyFolderMode" ) ) {
			mResource.Audio.audioPlay( sClickMain() );

			if( mResource.Mode.now<int>( "MyFolderMode", 0 ) > 0 ) {
				mResource.Mode.delNow( "MyFolderMode" );
				mResource.Mode.delNow( "Folder" );
			} else {
				mResource.Mode.set( "MyFolderMode", 1 );            mResource.Mode.set( "ListTarget", musicFolder.ID );
				mResource.Mode.set( "Folder", musicFolder.backID );
			}
			PlayerPrefs.SetString( mUtil.sha256( "MusicVSTarget" ), musicFolder.ID );
			PlayerPrefs.DeleteKey( mUtil.sha256( "MusicVSFolder" ) );
			PlayerPrefs.Save();
			mData = null;
			musicList = null;
			musicFolder = null;
			if( musicListModule != null ) musicListModule.PreDestroy();
			update( ModeData.ControlMode.Up );

			return true;
		}

		return base.keyDownBackFook();
	}

	/// <summary>
	/// Commands are dropped until the list module exists.
	/// </summary>
	public override void setCommand ( mCommandManager.Command command ) {
		if( musicListModule == null ) return;
		
		musicListModule.setCommand( command );
	}
	
	/// <summary>
	/// count is the size of the user's MusicFileList bucket and is passed as the list size. Demo
	/// mode and users whose tutorial mode is below Ver100 get the tutorial random list. Outside
	/// folder mode, other users get the full list. In folder mode, an empty Folder gives a random
	/// list from the user's musicSelect; otherwise the folder's data and list are loaded. In folder
	/// mode a missing folder falls back to GetMyFolder, so musicFolder is non-null and Up stays
	/// usable.
	/// </summary>
	protected override IEnumerator setInit ( bool overwrite ) {
		try {
			int count = mResource.User.data.bucket( Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep ).Count( "" );
				
			// MusicListを得る(本当はユーザが作成したフォルダじゃないと選択させるべきではないが、開発者に渡されてしまっている曲も考えられる)
			if( mResource.Instance.scene.DemoMode ) {
				mData = MusicList.GetRandomMusicList( mResource.User.data, Setting.InitUserData.TutorialMusicSelect,
																							count, mParams.Genre.AllGenre, true, null, null, null );
			} else if( !mResource.Mode.isGetNow( "MyFolderMode" ) || mResource.Mode.now<int>( "MyFolderMode", 0 ) == 0 ) {
				if( mResource.User.tutorialMode >= TutorialController.Mode.Ver100 ) {
					mData = MusicList.GetMusicList( mResource.User.data, "",
																					GameData.GameMode.VS, count, mParams.Genre.AllGenre, true, true, true, null, null, null );
				} else {
					mData = MusicList.GetRandomMusicList( mResource.User.data, Setting.InitUserData.TutorialMusicSelect,
																								count, mParams.Genre.AllGenre, true, null, null, null );
				}
			} else {
				if( string.IsNullOrEmpty( mResource.Mode.now<string>( "Folder", "" ) ) ) {
					mData = MusicList.GetRandomMusicList( mResource.User.data, mResource.User.musicSelect,
																								count, mParams.Genre.AllGenre, true, null, null, null );
				} else {
					musicFolder = MusicList.GetFolderData( mResource.User.data, mResource.Mode.now<string>( "Folder", "" ) );
					
					mData = MusicList.GetMusicList( mResource.User.data, mResource.Mode.now<string>( "Folder", "" ),
																					GameData.GameMode.VS, count, mParams.Genre.AllGenre, true, true, true, null, null, null );
				}
				if( musicFolder == null ) musicFolder = MusicList.GetMyFolder();
			}
			setInitEndProcess();
		} catch( Exception e ) {
			// Any exception becomes an Error routine on the main thread handle, using the
			// exception message as a localization key. The end step is skipped.
			mResource.Thread.main = Error( Localization.Get( e.Message ) );
			yield break;
		}
		
		// The end routine runs only when no error was flagged.
		if( !isError ) mResource.Thread.main = setInitEnd( overwrite );
	}
	
	/// <summary>
	/// Uses the same data selection as setInit. It finishes with setReloadEnd(mode, overwrite),
	/// which leads on to setUpdate.
	/// </summary>
	protected override IEnumerator setReload ( ModeData.ControlMode mode, bool overwrite ) {
		try {
			int count = mResource.User.data.bucket( Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep ).Count( "" );
				
			// MusicListを得る(本当はユーザが作成したフォルダじゃないと選択させるべきではないが、開発者に渡されてしまっている曲も考えられる)
			if( mResource.Instance.scene.DemoMode ) {
				mData = MusicList.GetRandomMusicList( mResource.User.data, Setting.InitUserData.TutorialMusicSelect,
																							count, mParams.Genre.AllGenre, true, null, null, null );
			} else if( !mResource.Mode.isGetNow( "MyFolderMode" ) || mResource.Mode.now<int>( "MyFolderMode", 0 ) == 0 ) {
				if( mResource.User.tutorialMode >= TutorialController.Mode.Ver100 ) {
					mData = MusicList.GetMusicList( mResource.User.data, "",
																					GameData.GameMode.VS, count, mParams.Genre.AllGenre, true, true, true, null, null, null );
				} else {
					mData = MusicList.GetRandomMusicList( mResource.User.data, Setting.InitUserData.TutorialMusicSelect,
																								count, mParams.Genre.AllGenre, true, null, null, null );
				}
			} else {
				if( string.IsNullOrEmpty( mResource.Mode.now<string>( "Folder", "" ) ) ) {
					mData = MusicList.GetRandomMusicList( mResource.User.data, mResource.User.musicSelect,
																								count, mParams.Genre.AllGenre, true, null, null, null );
				} else {
					musicFolder = MusicList.GetFolderData( mResource.User.data, mResource.Mode.now<string>( "Folder", "" ) );
					
					mData = MusicList.GetMusicList( mResource.User.data, mResource.Mode.now<string>( "Folder", "" ),
																					GameData.GameMode.VS, count, mParams.Genre.AllGenre, true, true, true, null, null, null );
				}
				if( musicFolder == null ) musicFolder = MusicList.GetMyFolder();
			}

			setReloadEndProcess();
		} catch( Exception e ) {
			mResource.Thread.main = Error( Localization.Get( e.Message ) );
			yield break;
		}

		if( !isError ) mResource.Thread.main = setReloadEnd( mode, overwrite );
	}
}
