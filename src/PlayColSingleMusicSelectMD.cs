/*
 * Runs the song-choice page of the single "Col" play mode, including folder browsing and a
 * hand-off to a network room partner. setInit and setReload fill mData from user data, choosing
 * the source by demo mode, tutorial progress and the "MyFolderMode"/"Folder" mode values.
 * setContents and setUpdate then wrap mData in a MusicList and MusicListModule and add a folder
 * header when a folder is open. setControl routes a selection three ways: a shop entry opens a
 * shop page, a song stores the choice and moves on, and a folder entry opens that folder. Update
 * watches network room membership and turns the leave-page confirmation on or off when it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayColSingleMusicSelectMD : PageModule {
    /// <summary>
    /// Song entries for the list, keyed by int; filled by setInit/setReload, read by thumbCheck and
    /// MusicList, and set to null when leaving a folder so the next load rebuilds it.
    /// </summary>
    protected Dictionary<int, MusicList.MusicMetaData> mData;
    protected MusicList musicList;
    protected MusicListModule musicListModule;
    /// <summary>
    /// Folder currently open, or null at the top level; it decides whether the folder header is
    /// built, whether Back/Scout are enabled and whether the Up control is active.
    /// </summary>
    protected MusicList.MusicFolderData musicFolder;

    protected UIPanel folderObj;
    protected UILabel folderLabel;

    protected GenericButton DetailButton;

    /// <summary>
    /// Network wait window built in setFrame and shown only when a song is chosen while in a room;
    /// its button is registered with the method name suspendWait.
    /// </summary>
    protected WindowController waitingWindow;

    /// <summary>
    /// Room state last seen by Update, so that the move-check calls run only when InRoom changes
    /// and not every frame.
    /// </summary>
    protected bool isConnected;

    #region LifeCycle

    public PlayColSingleMusicSelectMD() {
    }

    /// <summary>
    /// Hands the page name, icon key, localized titles, mode and positional flags to the base class
    /// in one call.
    /// </summary>
    protected override void initData() {
        base.initData(
          "PlayColSingleMusicSelect",
          "ICol",
          Localization.Get("PlayMusicSelectPage"),
          Localization.Get("ColMode"),
          false,
          ModeData.Mode.Play,
          false,
          false,
          true,
          true,
          true
        );
    }

    protected override void setFrame() {
        base.setFrame();

        controller.infomationModule.sub(pageName);

        // The right-hand menu set depends on orientation, so portrait and landscape get different
        // controls.
        this.controlModule = ControlModule.Initialize(gameObject, transform, controller,
            Setting.PlayMusicSelect.LeftMenu,
            mResource.Instance.scene.isLandscape ?
            Setting.PlayMusicSelect.RightMenuLandscape :
            Setting.PlayMusicSelect.RightMenu
        );

        // The Detail button is created only in portrait; in landscape DetailButton stays null.
        // Pressing it calls setDetail by name, and it is built disabled-or-not according to
        // DemoMode.
        if (!mResource.Instance.scene.isLandscape) {
            DetailButton = GenericButton.Initialize(
              0, gameObject,
              "setDetail",
              "DetailIcon",
              Localization.Get("Detail"),
              null,
              GenericButton.Mode.BigMenu,
              Setting.ColorSet.Green.c,
              mResource.Instance.scene.DemoMode,
              transform,
              Setting.GenericButton.SubmitButtonPosition
            );
        }
        // In demo mode the Back control is turned off so the page cannot be left that way.
        if (mResource.Instance.scene.DemoMode) {
            controlModule.setState(ModeData.ControlMode.Back, false);
        }

        this.waitingWindow = WindowController.Init(
          WindowController.Register.NetworkWait.ToString(),
          new WaitingWindow(
            gameObject,
            "suspendWait",
            Localization.Get("WaitingNetwork"),
            Localization.Get("WaitingNetworkExplain"),
            new mButton(
              WindowController.WindowButton.close.ToString(),
              Localization.Get("CLOSE"),
              "CloseIcon"
            )
          )
        );

        // Back and Scout start disabled; setContents/setUpdate enable them again only when a
        // folder is open.
        controller.footerModule.setAllEnable();
        controller.nowPage.disableBack = true;
        controller.nowPage.disableScout = true;
    }

    protected override void setContents() {
        base.setContents();

        musicList = new MusicList(
          gameObject,
          mData
        );

        musicListModule = MusicListModule.Initialize(
          gameObject,
          "setSelect",
          GameData.GameMode.VS,
          musicList,
          Setting.Common.ListView,
          Setting.MusicList.Item.Design,
          Setting.MusicList.Grid,
          controller.sSequence(),
          new Vector3(400f, 690f, 0f),
          contents.transform,
          controller,
          false,
          false
        );

        // The header shows the open folder's name, and its label width is fitted to that text.
        if (musicFolder != null) {
            setFolderObject();
            folderLabel.text = musicFolder.name;
            mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);

            controller.nowPage.disableBack = false;
            controller.nowPage.disableScout = false;

        } else {
            controller.nowPage.disableBack = true;
            controller.nowPage.disableScout = true;
        }

        // Up is enabled only inside a folder, matching the guard in setControl that ignores Up
        // when musicFolder is null.
        if (musicFolder == null) {
            controlModule.setState(ModeData.ControlMode.Up, false);
        } else {
            controlModule.setState(ModeData.ControlMode.Up, true);
        }
    }

    protected override void setShow() {
        base.setShow();

        musicListModule.setShow();

        controller.infomationModule.set("MusicSelectCol");
    }

    /// <summary>
    /// Polls once per frame until every File entry has its thumbnail (and its "Sample"+ID clip when
    /// SampleSound is on) or ThumbCheckWaitTime has passed. Progress uses i, which counts only File
    /// entries. With SampleSound on the divisor is doubled: with 10 entries, at i = 3 the value is
    /// 3 / 20 = 0.15, and without it 3 / 10 = 0.3.
    /// </summary>
    protected override IEnumerator thumbCheck() {
        mResource.Loading.progress(Setting.Flag.State.ImageLoad);

        float processTime = mResource.Time.time;

        while (true) {
            // Waiting a frame before each pass gives the loaders time between checks.
            yield return null;

            int i = 0;
            bool loadChk = true;
            foreach (KeyValuePair<int, MusicList.MusicMetaData> tmp in mData) {
                if (tmp.Value.type != mParams.MusicFileType.File) {
                    continue;
                }

                if (mResource.Mode.setting.SampleSound) {
                    if (!mResource.Asset.images.ContainsKey(tmp.Value.ID)) {
                        loadChk = false;
                    } else {
                        mResource.Progress.set(Setting.Flag.State.ImageLoad, ((float)i / ((float)mData.Count * 2)));
                    }

                    if (!mResource.Asset.audios.ContainsKey("Sample" + tmp.Value.ID)) {
                        loadChk = false;
                    } else {
                        mResource.Progress.set(Setting.Flag.State.ImageLoad, ((float)i / ((float)mData.Count * 2)));

                        // Clips that are already present get LoadAudioData on every pass while the
                        // loop continues.
                        mResource.Asset.audios["Sample" + tmp.Value.ID].LoadAudioData();
                    }

                } else {
                    if (!mResource.Asset.images.ContainsKey(tmp.Value.ID)) {
                        loadChk = false;
                    } else {
                        mResource.Progress.set(Setting.Flag.State.ImageLoad, ((float)i / (float)mData.Count));
                    }
                }

                i++;

            }

            // The timeout is checked before completeness, so the loop ends on whichever comes
            // first.
            if (processTime + Setting.Common.ThumbCheckWaitTime < mResource.Time.time) {
                break;
            }

            if (loadChk == true) {
                break;
            }
        }

        // The ImageLoad progress flag is cleared whether loading finished or timed out.
        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
    }

    /// <summary>
    /// Rebuilds the list the same way as setContents. It also activates the folder header's
    /// GameObject explicitly.
    /// </summary>
    protected override void setUpdate(ModeData.ControlMode mode) {
        base.setUpdate(mode);

        musicList = new MusicList(
          gameObject,
          mData
        );

        musicListModule = MusicListModule.Initialize(
          gameObject,
          "setSelect",
          GameData.GameMode.VS,
          musicList,
          Setting.Common.ListView,
          Setting.MusicList.Item.Design,
          Setting.MusicList.Grid,
          controller.sSequence(),
          new Vector3(400f, 690f, 0f),
          contents.transform,
          controller,
          false,
          false
        );

        if (musicFolder != null) {
            setFolderObject();
            folderLabel.text = musicFolder.name;
            mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
            folderObj.cachedGameObject.SetActive(true);

            controller.nowPage.disableBack = false;
            controller.nowPage.disableScout = false;

        } else {
            controller.nowPage.disableBack = true;
            controller.nowPage.disableScout = true;
        }

        if (musicFolder == null) {
            controlModule.setState(ModeData.ControlMode.Up, false);
        } else {
            controlModule.setState(ModeData.ControlMode.Up, true);
        }
    }

    /// <summary>
    /// Only the list is shown again; list and folder state are kept as they are.
    /// </summary>
    protected override void setReshow(ModeData.ControlMode mode) {
        base.setReshow(mode);

        musicListModule.setShow();
    }

    /// <summary>
    /// Releases the list module if one was built.
    /// </summary>
    public override void setExit() {
        if (musicListModule != null) {
            musicListModule.PreDestroy();
        }
    }

    /// <summary>
    /// Detail/Submit action on the current entry. A shop entry with an empty ID opens artist select
    /// with ShopMode 1; with an ID it opens shop music select with ShopMode 2 and ArtistData set to
    /// that ID. A folder entry shows an info window that uses the "my folder" text when the ID is
    /// empty, otherwise the folder name. Any other entry opens the music page for its ID.
    /// </summary>
    public void setDetail() {
        if (musicList.get().type == mParams.MusicFileType.Shop) {
            if (string.IsNullOrEmpty(musicList.get().ID)) {
                mResource.Mode.set("ShopMode", 1);
                mResource.Mode.set("DisableMode", 1);
                mResource.Mode.set("PushDisableMode", 1);

                // The saved list target is stored under a sha256-hashed key name, the same form
                // used everywhere else on this page.
                PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));

                controller.loadModule(
                  ModeData.Mode.Shop_ArtistSelect
                );
            } else {
                mResource.Mode.set("ShopMode", 2);
                mResource.Mode.set("DisableMode", 1);
                mResource.Mode.set("PushDisableMode", 1);
                mResource.Mode.set("ArtistData", musicList.get().ID);

                PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));

                controller.loadModule(
                  ModeData.Mode.Shop_MusicSelect
                );
            }
        } else if (musicList.get().type == mParams.MusicFileType.Folder) {
            WindowController.Init(
                WindowController.Register.InfomationWindow.ToString(),
                new InfomationWindow(
                  gameObject,
                  WindowController.WindowButton.close.ToString(),
                  Localization.Get("Infomation"),
                  string.IsNullOrEmpty(musicList.get().ID) ? Localization.Get("ThisIsMyFolder") : string.Format(Localization.Get("ThisIsFolder"), musicList.get().name),
                  new mButton(
                    WindowController.WindowButton.close.ToString(),
                    Localization.Get("CLOSE"),
                    "CloseIcon"
                  )
                ),
                WindowController.WindowOption.Show
            );
        } else {
            mResource.Mode.set("DisableMode", 1);
            mResource.Mode.set("PushDisableMode", 1);
            mResource.Mode.set("MusicID", musicList.get().ID);

            controller.loadModule(
              ModeData.Mode.Other_Music
            );
        }
    }

    /// <summary>
    /// Builds the folder header: a panel under contents, a label with empty text and a sliced icon,
    /// both parented to the panel. The fields are overwritten on each call.
    /// </summary>
    protected void setFolderObject() {
        folderObj = mLayout.setPanel(
          Setting.PlayMusicSelect.Folder.Design.clone
            .set(contents.transform)
            .set(false)
        );

        folderLabel = mLayout.setLabel(
          Setting.PlayMusicSelect.Folder.FolderLabel.clone
            .set(string.Empty)
            .set(folderObj.transform)
        );

        mLayout.setSprite(
          Setting.PlayMusicSelect.Folder.FolderIcon.clone
            .set(folderObj.transform)
            .set(UIBasicSprite.Type.Sliced)
        );
    }

    /// <summary>
    /// Opens the selected song's artist URL in the browser. It returns early in demo mode, when the
    /// song or its artist is not in Setting data, or when the URL is empty.
    /// </summary>
    public void setArtist() {
        if (mResource.Instance.scene.DemoMode) {
            return;
        }

        if (!Setting.Music.Data.ContainsKey(musicList.get().ID)) {
            return;
        }

        if (!Setting.Artist.Data.ContainsKey(Setting.Music.Data[musicList.get().ID].music.artistID)) {
            return;
        }

        if (string.IsNullOrEmpty(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url)) {
            return;
        }

        Application.OpenURL(
          Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url
        );
    }

    /// <summary>
    /// List item callback; the id argument is not used, and the current entry is read from
    /// musicList.get() inside setControl.
    /// </summary>
    public void setSelect(
      string id
    ) {
        setControl(ModeData.ControlMode.Select);
    }

    public override void setControl(
      ModeData.ControlMode mode
    ) {
        // All input is dropped while an animation runs or while the control-enable flag is off.
        if (mResource.Status.anime()) {
            return;
        }
        if (!mResource.Status.chk(Setting.Flag.Control.Enable)) {
            return;
        }

        if (mode == ModeData.ControlMode.Null) {
            return;
        }

        if (mode == ModeData.ControlMode.Select) {
            // A selection needs a current entry with a non-null ID; an empty ID is still accepted,
            // because shop-top and "my folder" entries use it.
            if (musicList.get() == null || musicList.get().ID == null) {
                return;
            }

            if (musicList.get().type == mParams.MusicFileType.Shop) {
                if (string.IsNullOrEmpty(musicList.get().ID)) {
                    mResource.Mode.set("ShopMode", 1);
                    mResource.Mode.set("DisableMode", 1);
                    mResource.Mode.set("PushDisableMode", 1);

                    PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));

                    controller.loadModule(
                      ModeData.Mode.Shop_ArtistSelect
                    );
                } else {
                    mResource.Mode.set("ShopMode", 2);
                    mResource.Mode.set("DisableMode", 1);
                    mResource.Mode.set("PushDisableMode", 1);
                    mResource.Mode.set("ArtistData", musicList.get().ID);

                    PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));

                    controller.loadModule(
                      ModeData.Mode.Shop_MusicSelect
                    );
                }

            } else if (musicList.get().type == mParams.MusicFileType.File) {
                // For a song, the VS opponent values, MediaID and ColInvited are carried forward
                // into the next page with transfer, and MusicID is set to the chosen song.
                mResource.Mode.transfer("MediaID");
                mResource.Mode.transfer("VSUserPhone");
                mResource.Mode.set("MusicID", musicList.get().ID);
                mResource.Mode.transfer("VSUserID");
                mResource.Mode.transfer("VSUserURI");
                mResource.Mode.transfer("VSUserType");
                mResource.Mode.transfer("VSUserIsDummy");
                mResource.Mode.transfer("VSUserIsLocal");
                mResource.Mode.transfer("VSUserPartyPoint");
                mResource.Mode.transfer("VSUserExp");
                mResource.Mode.transfer("ColInvited");

                // Marks this user's network state as MusicSelected with the chosen song, so the
                // partner can see the choice.
                mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.MusicSelected);
                mResource.NetworkController.data.setMusic(mResource.User.ID, musicList.get().ID);

                mResource.Mode.set("MusicBaught", musicList.get().isBaught ? 1 : 0);

                // Outside a room the flow goes straight to unit select. Inside a room the wait
                // window is shown and waitingProcess waits for the MusicSelected state before
                // going to confirmation.
                if (!mResource.NetworkController.InRoom) {
                    controller.loadModule(
                      ModeData.Mode.Play_Col_Single_UnitSelect
                    );
                } else {
                    WindowController.Show(waitingWindow, waitingWindow.window);

                    StartCoroutine(waitingProcess());
                }

            } else {
                // Any other type is treated as a folder. Folder mode is entered with that ID, the
                // ID is remembered under MusicVSFolder and MusicVSTarget is cleared. The old list
                // module is then released before update runs.
                mResource.Mode.set("MyFolderMode", 1);
                mResource.Mode.set("Folder", musicList.get().ID);

                PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSTarget"));
                PlayerPrefs.SetString(mUtil.sha256("MusicVSFolder"), musicList.get().ID);
                PlayerPrefs.Save();

                if (musicListModule != null) {
                    musicListModule.PreDestroy();
                }

                update(mode);
            }
        }

        if (mode == ModeData.ControlMode.Back) {
            controller.backModule();
        }

        // Up only acts inside a folder. With MyFolderMode above zero it clears the folder values
        // to return to the top level. Otherwise it enters folder mode at the parent (backID) and
        // sets ListTarget to the current folder.
        if (mode == ModeData.ControlMode.Up) {
            if (musicFolder == null) {
                return;
            }

            if (mResource.Mode.now<int>("MyFolderMode", 0) > 0) {
                mResource.Mode.delNow("MyFolderMode");
                mResource.Mode.delNow("Folder");
            } else {
                mResource.Mode.set("MyFolderMode", 1);
                mResource.Mode.set("ListTarget", musicFolder.ID);
                mResource.Mode.set("Folder", musicFolder.backID);
            }            

            // The folder being left is saved as MusicVSTarget, and the saved open-folder key is
            // removed.
            PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), musicFolder.ID);
            PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSFolder"));
            PlayerPrefs.Save();

            // These are cleared so the reload reads fresh data; a stale musicFolder would
            // otherwise keep the header and Up enabled.
            mData = null;
            musicList = null;
            musicFolder = null;

            if (musicListModule != null) {
                musicListModule.PreDestroy();
            }

            update(mode);
        }

        // Submit does the same as the Detail button.
        if (mode == ModeData.ControlMode.Submit) {
            setDetail();
        }
    }

    /// <summary>
    /// Waits until chkProcess reports MusicSelected, closes the wait window and waits for the
    /// WindowExit flag to clear. It then waits four more frames before loading the music
    /// confirmation page.
    /// </summary>
    public IEnumerator waitingProcess() {
        while (!mResource.NetworkController.data.chkProcess(NetworkData.Process.MusicSelected)) {
            yield return null;
        }

        waitingWindow.Close();

        while (mResource.Status.chk(Setting.Flag.Process.WindowExit)) {
            yield return null;
        }

        yield return null;
        yield return null;
        yield return null;
        yield return null;

        controller.loadModule(
          ModeData.Mode.Play_Col_Single_MusicConfimation
        );
    }

    /// <summary>
    /// Button callback of the wait window. It stops every coroutine started on this component,
    /// waitingProcess among them, so the page stays put; the mode argument is not used.
    /// </summary>
    public void suspendWait(
      string mode
    ) {
        StopAllCoroutines();
    }

    /// <summary>
    /// Device back inside folder mode acts like Up: it plays the click, clears the folder values
    /// and saves the target keys. It then releases the list and calls update with Up, and returns
    /// true so the base handler does not run. Outside folder mode the base handler decides.
    /// </summary>
    public override bool keyDownBackFook() {
        if (mResource.Mode.isGetNow("MyFolderMode") && mResource.Mode.now<int>("MyFolderMode", 0) > 0) {
            mResource.Audio.audioPlay(sClickMain());

            if (mResource.Mode.now<int>("MyFolderMode", 0) > 0) {
                mResource.Mode.delNow("MyFolderMode");
                mResource.Mode.delNow("Folder");
            } else {
                mResource.Mode.set("MyFolderMode", 1);
                mResource.Mode.set("ListTarget", musicFolder.ID);
                mResource.Mode.set("Folder", musicFolder.backID);
            }            

            // musicFolder.ID is read here without a null check; in folder mode, outside demo mode,
            // setInit/setReload fall back to GetMyFolder, so the field is set.
            PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), musicFolder.ID);
            PlayerPrefs.DeleteKey(mUtil.sha256("MusicVSFolder"));
            PlayerPrefs.Save();

            mData = null;
            musicList = null;
            musicFolder = null;

            if (musicListModule != null) {
                musicListModule.PreDestroy();
            }

            update(ModeData.ControlMode.Up);

            return true;
        } else {
            return base.keyDownBackFook();
        }
    }

    /// <summary>
    /// Commands go to the list module only after it exists.
    /// </summary>
    public override void setCommand(
      mCommandManager.Command command
    ) {
        if (musicListModule == null) {
            return;
        }

        musicListModule.setCommand(command);
    }

    /// <summary>
    /// Chooses the source for mData, with bucketCount taken from the user's MusicFileList bucket.
    /// Demo mode and tutorials below Ver100 use the tutorial random list. Otherwise, outside folder
    /// mode, it loads the full VS list for the top level (empty folder ID). In folder mode, an
    /// empty Folder gives a random list from the user's musicSelect, and a folder ID gives that
    /// folder's data and songs.
    /// </summary>
    protected override IEnumerator setInit(
      bool overwrite
    ) {
        try {
            int bucketCount = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);

            if (mResource.Instance.scene.DemoMode) {
                mData = MusicList.GetRandomMusicList(
                  mResource.User.data,
                  Setting.InitUserData.TutorialMusicSelect,
                  bucketCount,
                  mParams.Genre.AllGenre,
                  true
                );

            } else if (!mResource.Mode.isGetNow("MyFolderMode") || mResource.Mode.now<int>("MyFolderMode", 0) == 0) {
                if ((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100) {
                    mData = MusicList.GetMusicList(
                      mResource.User.data,
                      string.Empty,
                      GameData.GameMode.VS,
                      bucketCount,
                      mParams.Genre.AllGenre,
                      true,
                      true,
                      true
                    );
                } else {
                    mData = MusicList.GetRandomMusicList(
                      mResource.User.data,
                      Setting.InitUserData.TutorialMusicSelect,
                      bucketCount,
                      mParams.Genre.AllGenre,
                      true
                    );
                }
            } else {
                if (string.IsNullOrEmpty(mResource.Mode.now<string>("Folder", string.Empty))) {
                    mData = MusicList.GetRandomMusicList(
                      mResource.User.data,
                      mResource.User.musicSelect,
                      bucketCount,
                      mParams.Genre.AllGenre,
                      true
                    );
                } else {
                    musicFolder = MusicList.GetFolderData(
                      mResource.User.data,
                      mResource.Mode.now<string>("Folder", string.Empty)
                    );

                    mData = MusicList.GetMusicList(
                      mResource.User.data,
                      mResource.Mode.now<string>("Folder", string.Empty),
                      GameData.GameMode.VS,
                      bucketCount,
                      mParams.Genre.AllGenre,
                      true,
                      true,
                      true
                    );
                }

                // Any folder-mode branch that found no folder falls back to the user's own folder,
                // so musicFolder is set there.
                if (musicFolder == null) {
                    musicFolder = MusicList.GetMyFolder();
                }
            }

            setInitEndProcess();
        } catch (Exception e) {
            mResource.Thread.main = Error(
              Localization.Get(e.Message)
            );

            yield break;
        }

        // setInitEnd is queued on the main thread only when no error was recorded.
        if (!isError) {
            mResource.Thread.main = setInitEnd(overwrite);
        }
    }

    /// <summary>
    /// Selects mData the same way as setInit, but finishes with setReloadEndProcess and queues
    /// setReloadEnd with the triggering mode.
    /// </summary>
    protected override IEnumerator setReload(
      ModeData.ControlMode mode,
      bool overwrite
    ) {
        try {
            int bucketCount = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);

            if (mResource.Instance.scene.DemoMode) {
                mData = MusicList.GetRandomMusicList(
                  mResource.User.data,
                  Setting.InitUserData.TutorialMusicSelect,
                  bucketCount,
                  mParams.Genre.AllGenre,
                  true
                );

            } else if (!mResource.Mode.isGetNow("MyFolderMode") || mResource.Mode.now<int>("MyFolderMode", 0) == 0) {
                if ((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100) {
                    mData = MusicList.GetMusicList(
                      mResource.User.data,
                      string.Empty,
                      GameData.GameMode.VS,
                      bucketCount,
                      mParams.Genre.AllGenre,
                      true,
                      true,
                      true
                    );
                } else {
                    mData = MusicList.GetRandomMusicList(
                      mResource.User.data,
                      Setting.InitUserData.TutorialMusicSelect,
                      bucketCount,
                      mParams.Genre.AllGenre,
                      true
                    );
                }
            } else {
                if (string.IsNullOrEmpty(mResource.Mode.now<string>("Folder", string.Empty))) {
                    mData = MusicList.GetRandomMusicList(
                      mResource.User.data,
                      mResource.User.musicSelect,
                      bucketCount,
                      mParams.Genre.AllGenre,
                      true
                    );
                } else {
                    musicFolder = MusicList.GetFolderData(
                      mResource.User.data,
                      mResource.Mode.now<string>("Folder", string.Empty)
                    );

                    mData = MusicList.GetMusicList(
                      mResource.User.data,
                      mResource.Mode.now<string>("Folder", string.Empty),
                      GameData.GameMode.VS,
                      bucketCount,
                      mParams.Genre.AllGenre,
                      true,
                      true,
                      true
                    );
                }

                if (musicFolder == null) {
                    musicFolder = MusicList.GetMyFolder();
                }
            }

            setReloadEndProcess();
        } catch (Exception e) {
            mResource.Thread.main = Error(
              Localization.Get(e.Message)
            );

            yield break;
        }

        if (!isError) {
            mResource.Thread.main = setReloadEnd(mode, overwrite);
        }
    }

    #endregion

    #region Live Update Functions

    /// <summary>
    /// Checks the room state every frame but acts only on changes. It returns early while
    /// NetworkController is null.
    /// </summary>
    void Update() {
        if (mResource.NetworkController == null) {
            return;
        }

        #region DisableMoveCheck

        // On leaving a room the leave-page confirmation is turned off.
        if (isConnected) {
            if (!mResource.NetworkController.InRoom) {
                isConnected = false;

                DisableMoveCheck();
            }
        }

        #endregion

        #region EnableMoveCheck

        // On joining a room the leave-page confirmation is turned on with a localized message. It
        // is passed a list of Col session and single pages, shop pages and music info pages as the
        // modes to ignore.
        if (!isConnected) {
            if (mResource.NetworkController.InRoom) {
                isConnected = true;

                List<ModeData.Mode> ignorePageList = new List<ModeData.Mode>();
                ignorePageList.Add(ModeData.Mode.Play_Col_Session_UnitSelect);
                ignorePageList.Add(ModeData.Mode.Play_Col_Session_LevelSelect);
                ignorePageList.Add(ModeData.Mode.Play_Col_Session_Confimation);
                ignorePageList.Add(ModeData.Mode.Play_Col_Session_SupportSelect);
                ignorePageList.Add(ModeData.Mode.Play_Col_Session_MusicSelect);
                ignorePageList.Add(ModeData.Mode.Play_Col_Session_MusicConfimation);
                ignorePageList.Add(ModeData.Mode.Play_Col_Single_UnitSelect);
                ignorePageList.Add(ModeData.Mode.Play_Col_Single_LevelSelect);
                ignorePageList.Add(ModeData.Mode.Play_Col_Single_Confimation);
                ignorePageList.Add(ModeData.Mode.Play_Col_Single_SupportSelect);
                ignorePageList.Add(ModeData.Mode.Play_Col_Single_MusicSelect);
                ignorePageList.Add(ModeData.Mode.Play_Col_Single_MusicConfimation);
                ignorePageList.Add(ModeData.Mode.Shop_MusicSelect);
                ignorePageList.Add(ModeData.Mode.Shop_ArtistSelect);
                ignorePageList.Add(ModeData.Mode.Other_Music);

                ignorePageList.Add(ModeData.Mode.Other_MusicRanking);
                ignorePageList.Add(ModeData.Mode.Other_MusicScoreRanking);

                EnableMoveCheck(
                    Localization.Get("ColNetworkExitConfimation"),
                    ignorePageList
                );
            }
        }

        #endregion
    }

    #endregion

    #region public Abstract Functions

    #region MoveModule

    /// <summary>
    /// When leaving the page through the move-check interrupt, the network connection is closed
    /// after the base handling.
    /// </summary>
    public override void setMoveCheckInterupt() {
        base.setMoveCheckInterupt();
        mResource.NetworkController.Disconnect(true, true);
    }

    #endregion

    #endregion
}
