/*
 * Runs the music selection page for tower play mode. On init or reload it fills a dictionary of
 * tracks for the current tower stage. The list is filtered by the stage's genre, artist list and
 * fixed music list, and ordered by a seed built from user ID, UTC date, tower ID and tower number.
 * It is then shown through a MusicList and a MusicListModule. Select, Up and the back key share
 * the mode keys MyFolderMode and Folder: entering a folder sets them, and leaving one clears or
 * rewrites them, drops mData, musicList and musicFolder, and rebuilds the list. Choosing a track
 * forwards TowerData and the VS opponent values to the unit select module.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class PlayTowerMusicSelectMD : PageModule {
    /// <summary>
    /// Tracks keyed by int, filled by setInit or setReload and read by setContents, setUpdate and
    /// thumbCheck; it is set to null when leaving a folder so the next load builds a fresh one.
    /// </summary>
    protected Dictionary<int, MusicList.MusicMetaData> mData;
    /// <summary>
    /// Wraps mData for the view; get() returns the highlighted entry that setDetail, setArtist and
    /// setControl act on.
    /// </summary>
    protected MusicList musicList;
    /// <summary>
    /// Created in setContents and setUpdate; PreDestroy is called on it before every rebuild and on
    /// exit.
    /// </summary>
    protected MusicListModule musicListModule;
    /// <summary>
    /// Folder being browsed, or null at the top level; it is set only on the folder branch of
    /// setInit and setReload, and while it is null the Up control is hidden and ignored.
    /// </summary>
    protected MusicList.MusicFolderData musicFolder;
    /// <summary>
    /// Folder header panel and its label, created by setFolderObject only when musicFolder is set.
    /// </summary>
    protected UIPanel folderObj;
    protected UILabel folderLabel;
    /// <summary>
    /// Created only in portrait, so it stays null in landscape, where the tutorial gating hides the
    /// Submit control instead.
    /// </summary>
    protected GenericButton DetailButton;

    public PlayTowerMusicSelectMD () : base () {}

    /// <summary>
    /// Registers the page with the base class: page name, layout key, localized title and subtitle,
    /// Play mode, a row of flags, and two empty mDefine arrays.
    /// </summary>
    protected override void initData () {
        base.initData (
            "PlayTowerMusicSelect",
            "IVS",
            Localization.Get("PlayMusicSelectPage"),
            Localization.Get("TowerMode"),
            false,
            ModeData.Mode.Play,
            false,
            false,
            true,
            true,
            true,
            new mDefine[0],
            new mDefine[0]
        );
    }

    protected override bool chkInit () {
        // The page refuses to open unless the mode store holds a non-empty TowerData string;
        // otherwise an InvalidData error becomes the frame task and base checks are skipped.
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("TowerData", string.Empty))) {
            mResource.Thread.frameTask = Error ("InvalidData");
            return false;
        } else {
            return base.chkInit ();
        }
    }

    protected override void setFrame () {
        base.setFrame ();

        // The right menu layout depends on screen orientation; the left menu is the same for both.
        controlModule = ControlModule.Initialize (
            gameObject,
            transform,
            controller,
            Setting.PlayMusicSelect.LeftMenu,
            mResource.Instance.scene.isLandscape ? Setting.PlayMusicSelect.RightMenuLandscape : Setting.PlayMusicSelect.RightMenu
        );

        // Loads tower data from storage when none is set; the checks below test isSet again
        // because loading may still leave it unset.
        if (!mResource.Tower.isSet()) {
            mResource.Tower = TowerData.loadData();
        }

        // The treasure count is shown only when the item list exists.
        if (mResource.Tower.isSet() && mResource.Tower.item != null) {
            controller.infomationModule.setTreasure(mResource.Tower.item.Count);
        }

        if (mResource.Tower.isSet()) {
            // The stage title is looked up by tower ID and the current stage number.
            controller.infomationModule.sub (
                Setting.BattleTower.Data[mResource.Tower.ID].getTitle(mResource.Tower.nowStageNum)
            );
        }

        if (mResource.Instance.scene.isLandscape) {
            // TowerBG is added only if absent, so whichever orientation variant was registered
            // first stays in the image cache.
            if (!mResource.Asset.images.ContainsKey("TowerBG")) {
                mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(type: mLayout.AlternativeImageType.TowerLand));
            }
        } else {
            if (!mResource.Asset.images.ContainsKey("TowerBG")) {
                mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(type: mLayout.AlternativeImageType.Tower));
            }
        }

        if (!mResource.Instance.scene.isLandscape) {
            // The Detail button calls setDetail by name when pressed.
            DetailButton = GenericButton.Initialize (
                0,
                gameObject,
                "setDetail",
                "DetailIcon",
                Localization.Get("Detail"),
                null,
                GenericButton.Mode.BigMenu,
                Setting.ColorSet.Green.c,
                false,
                transform,
                Setting.GenericButton.SubmitButtonPosition
            );
        }

        // Back is hidden as a control, but back stays enabled and set to return home.
        controlModule.setState (setting:ModeData.ControlMode.Back, display:false);
        controller.nowPage.disableBack = false;
        controller.nowPage.backToHome = true;
    }

    protected override void setContents () {
        base.setContents ();

        // Depends on the TowerBG entry that setFrame registers.
        mResource.Instance.Background.change("TowerBG");

        // Built from the mData that setInit or setReload left behind.
        musicList = new MusicList (
            parent : gameObject,
            data : mData
        );

        // Items call setSelect by name; the window is 400 wide and 650 + 40 = 690 high.
        musicListModule = MusicListModule.Initialize (
            parent : gameObject,
            callback : "setSelect",
            gameMode : GameData.GameMode.VS,
            contentList : musicList,
            viewType : Setting.Common.ListView,
            designSetting : Setting.MusicList.Item.Design,
            gridSetting : Setting.MusicList.Grid,
            seInfomationModule : controller.sSequence(),
            windowSetting : new Vector3 (400f, 650f + 40f, 0f),
            target : contents.transform,
            controller : controller,
            useMoveKey : true
        );

        if (musicFolder != null) {
            // The header label takes the folder name and is resized to fit before the panel is
            // activated.
            setFolderObject();

            folderLabel.text = musicFolder.name;
            mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
            folderObj.cachedGameObject.SetActive(true);
        }

        // Up is visible only inside a folder, matching the early return in setControl's Up branch.
        if (musicFolder == null) {
            controlModule.setState (setting:ModeData.ControlMode.Up, display:false);
        } else {
            controlModule.setState (setting:ModeData.ControlMode.Up, display:true);
        }

        // チュートリアル
        if (mResource.User.tutorialMode < TutorialController.Mode.Play) {
            if (!mResource.Instance.scene.isLandscape) {
                DetailButton.setDisable(true);
            } else {
                controlModule.setState (setting:ModeData.ControlMode.Submit, display:false);
            }
        }
    }

    protected override void setShow () {
        // If tower data is still missing after setFrame, the page goes home instead of showing.
        if (!mResource.Tower.isSet()) {
            controller.backHome();
            return;
        }

        base.setShow ();

        // Shows the list first, then sets the information text for VS music select.
        musicListModule.setShow();

        controller.infomationModule.set ("MusicSelectVS");
    }

    /// <summary>
    /// Waits frame by frame until every File entry has its thumbnail, and its sample audio too when
    /// SampleSound is on, or until ThumbCheckWaitTime passes. Progress is reported under the
    /// ImageLoad flag as c over the entry count, doubled when samples are counted. For example,
    /// with 10 entries, samples on and c = 4, progress is 4 / 20 = 0.2.
    /// </summary>
    protected override IEnumerator thumbCheck() {
        if (!mResource.Tower.isSet()) {
            yield break;
        }

        mResource.Loading.progress (Setting.Flag.State.ImageLoad);
        var time = mResource.Time.time;
        while (true) {
            yield return null;

            // c and flag are reset on every pass, so progress and readiness reflect only the
            // latest scan.
            var c = 0;
            var flag = true;
            foreach (var tmp in mData) {
                // Non-File entries such as folders and shop items are skipped and do not advance
                // c.
                if (tmp.Value.type != mParams.MusicFileType.File) {
                } else {
                    if (mResource.Mode.setting.SampleSound) {
                        if (! mResource.Asset.images.ContainsKey(tmp.Value.ID)) {
                            flag = false;
                        } else {
                            mResource.Progress.set (Setting.Flag.State.ImageLoad, c / (float)(mData.Count*2));
                        }

                        if (! mResource.Asset.audios.ContainsKey("Sample" + tmp.Value.ID)) {
                            flag = false;
                        } else {
                            mResource.Progress.set (Setting.Flag.State.ImageLoad, c / (float)(mData.Count*2));

                            // LoadAudioData runs for each cached sample on every pass until the
                            // loop ends.
                            mResource.Asset.audios["Sample" + tmp.Value.ID].LoadAudioData();
                        }
                    } else {
                        if (! mResource.Asset.images.ContainsKey(tmp.Value.ID)) {
                            flag = false;
                        } else {
                            mResource.Progress.set (Setting.Flag.State.ImageLoad, c / (float)(mData.Count));
                        }
                    }

                    c++;
                }
            }
            // The timeout is tested after a full scan, so the last pass still updates progress;
            // either exit reaches the unset below.
            if (time + Setting.Common.ThumbCheckWaitTime < mResource.Time.time ) {
                break;
            }
            if (flag) {
                break;
            }
        }
        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
    }

    /// <summary>
    /// Rebuilds the list and the folder header after base update handling, the same way setContents
    /// does but without the background switch or the tutorial gating.
    /// </summary>
    protected override void setUpdate (ModeData.ControlMode mode) {
        base.setUpdate (mode);

        musicList = new MusicList (
            parent : gameObject,
            data : mData
        );

        musicListModule = MusicListModule.Initialize (
            parent : gameObject,
            callback : "setSelect",
            gameMode : GameData.GameMode.VS,
            contentList : musicList,
            viewType : Setting.Common.ListView,
            designSetting : Setting.MusicList.Item.Design,
            gridSetting : Setting.MusicList.Grid,
            seInfomationModule : controller.sSequence(),
            windowSetting : new Vector3 (400f, 650f + 40f, 0f),
            target : contents.transform,
            controller : controller,
            useMoveKey : true
        );

        // Repeats the header setup from setContents; musicFolder here reflects the latest reload.
        if (musicFolder != null) {
            setFolderObject();

            folderLabel.text = musicFolder.name;
            mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
            folderObj.cachedGameObject.SetActive(true);
        }

        if (musicFolder == null) {
            controlModule.setState (setting:ModeData.ControlMode.Up, display:false);
        } else {
            controlModule.setState (setting:ModeData.ControlMode.Up, display:true);
        }
    }

    /// <summary>
    /// On reshow only the list module is shown again; its data is kept.
    /// </summary>
    protected override void setReshow (ModeData.ControlMode mode) {
        base.setReshow (mode);

        musicListModule.setShow();
    }

    /// <summary>
    /// Tears down the list module, if one was made, and removes the treasure display added in
    /// setFrame.
    /// </summary>
    public override void setExit () {
        if (musicListModule != null) musicListModule.PreDestroy();

        controller.infomationModule.unsetTreasure();
    }

    protected override void setEnd () {
        base.setEnd();

        // Restores the tower background for the current mode once the page ends.
        mResource.Instance.Background.reload(mResource.Mode.mode, BackgroundModule.Mode.Tower);
    }

    /// <summary>
    /// Acts on the highlighted entry for Submit and the Detail button. A Shop entry with an empty
    /// ID opens artist select with ShopMode 1; a Shop entry with an ID opens music select with
    /// ShopMode 2 and that ID as ArtistData. A Folder entry opens an info window, and any other
    /// type opens the music info module with MusicID. Both shop paths delete the stored tower
    /// target first.
    /// </summary>
    public void setDetail () {
        // それぞれの詳細を
        if (musicList.get().type == mParams.MusicFileType.Shop) {
            if (string.IsNullOrEmpty(musicList.get().ID)) {
                // アーティストだった場合は１
                mResource.Mode.set("ShopMode", 1);
                // ターゲットを破棄
                PlayerPrefs.DeleteKey(mUtil.sha256 ("MusicTowerTarget"));

                controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
            } else {
                // 楽曲だった場合は２
                mResource.Mode.set("ShopMode", 2);
                // アーティストを
                mResource.Mode.set("ArtistData", musicList.get().ID);
                // ターゲットを破棄
                PlayerPrefs.DeleteKey(mUtil.sha256 ("MusicTowerTarget"));

                controller.loadModule(ModeData.Mode.Shop_MusicSelect);
            }
        } else if (musicList.get().type == mParams.MusicFileType.Folder) {
            // The info text tells an empty-ID folder apart from a named one, whose name fills the
            // format string; the window's close button calls close by name.
            WindowController.Init (
                "InfomationWindow",
                new InfomationWindow (
                    gameObject,
                    "close",
                    Localization.Get("Infomation"),
                    string.IsNullOrEmpty(musicList.get().ID)
                        ? Localization.Get("ThisIsMyFolder")
                        : string.Format(Localization.Get("ThisIsFolder"), musicList.get().name),
                    new mButton ("close", Localization.Get("CLOSE"), "CloseIcon")
                ),
                new WindowController.WindowOption[]{WindowController.WindowOption.Show}
            );
        } else {
            // Reached by File entries and any type other than Shop or Folder.
            mResource.Mode.set ("MusicID", musicList.get().ID);
            controller.loadModule (ModeData.Mode.Other_Music);
        }
    }

    /// <summary>
    /// Builds the folder header panel under contents, with an empty label and a sliced folder icon
    /// as children of the panel; callers fill the label text and activate the panel.
    /// </summary>
    protected void setFolderObject () {
        folderObj = mLayout.setPanel(Setting.PlayMusicSelect.Folder.Design.clone.set(contents.transform).set(false));
        folderLabel = mLayout.setLabel(Setting.PlayMusicSelect.Folder.FolderLabel.clone.set(string.Empty).set(folderObj.transform));
        mLayout.setSprite(Setting.PlayMusicSelect.Folder.FolderIcon.clone.set(folderObj.transform).set(UIBasicSprite.Type.Sliced));
    }

    /// <summary>
    /// Opens the artist URL in the browser only when the highlighted ID is a known music entry
    /// whose artist is known and has a non-empty URL; otherwise it does nothing.
    /// </summary>
    public void setArtist () {
        // 楽曲データがあり、かつアーティストが判明している場合
        if (Setting.Music.Data.ContainsKey(musicList.get().ID) && Setting.Artist.Data.ContainsKey(Setting.Music.Data[musicList.get().ID].music.artistID) && !string.IsNullOrEmpty(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url)) {
            // URLで配布している場合は、ブラウザで飛ばす
            Application.OpenURL (Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url);

            return;
        }
    }
    #region implemented abstract members of ScrollPage
    /// <summary>
    /// List item callback; the id argument is unused, and routing through setControl applies the
    /// same status gating and reads the highlighted entry.
    /// </summary>
    public void setSelect (string id) {
        setControl (ModeData.ControlMode.Select);
    }

    /// <summary>
    /// Dispatches one control mode after gating. Input is dropped while an animation runs or the
    /// Enable control flag is off. Select acts on the highlighted entry, Back goes home, Up leaves
    /// the current folder, and Submit delegates to setDetail.
    /// </summary>
    public override void setControl (ModeData.ControlMode mode) {
        // ゲーム内通信中とシステム中の場合、コントロールを認めない
        // ユーザがコントロールを許可していない時はブロックする
        if (
            mResource.Status.anime() ||
            ! mResource.Status.chk(Setting.Flag.Control.Enable)
        ) {
            return;
        }

        // もし、modeが何もない状態だったら、何もしない
        if (mode == ModeData.ControlMode.None) {
            return;
        }

        // もし、modeがセレクトだったら
        if (mode == ModeData.ControlMode.Select) {
            // A missing entry or a null ID is ignored; an empty ID still passes, which Shop artist
            // entries rely on.
            if (musicList.get() == null || musicList.get().ID == null) {
                return;
            }

            // それぞれの詳細を
            if (musicList.get().type == mParams.MusicFileType.Shop) {
                if (string.IsNullOrEmpty(musicList.get().ID)) {
                    // アーティストだった場合は１
                    mResource.Mode.set("ShopMode", 1);
                    // ターゲットを破棄
                    PlayerPrefs.DeleteKey(mUtil.sha256 ("MusicTowerTarget"));

                    controller.loadModule(ModeData.Mode.Shop_ArtistSelect);
                } else {
                    // 楽曲だった場合は２
                    mResource.Mode.set("ShopMode", 2);
                    // アーティストを
                    mResource.Mode.set("ArtistData", musicList.get().ID);
                    // ターゲットを破棄
                    PlayerPrefs.DeleteKey(mUtil.sha256 ("MusicTowerTarget"));

                    controller.loadModule(ModeData.Mode.Shop_MusicSelect);
                }
            } else if (musicList.get().type == mParams.MusicFileType.File) {
                // TowerData and the VS opponent values are forwarded into the next module, and
                // MusicBaught stores ownership as 1 or 0.
                mResource.Mode.set ("MusicID", musicList.get().ID);
                mResource.Mode.transfer("TowerData");
                mResource.Mode.transfer("VSUserID");
                mResource.Mode.transfer("VSUserURI");
                mResource.Mode.transfer("VSUserType");
                mResource.Mode.transfer("VSUserIsDummy");
                mResource.Mode.transfer("VSUserRanking");
                mResource.Mode.transfer("VSUserPartyPoint");
                mResource.Mode.transfer("VSUserExp");
                mResource.Mode.set ("MusicBaught", musicList.get().isBaught ? 1 : 0);

                controller.loadModule (ModeData.Mode.Play_Tower_UnitSelect);
            } else {
                // Any other type, such as a folder, is entered: MyFolderMode 1 and Folder set to
                // the entry ID make the next load take the folder branch, and an empty ID there
                // gives the randomized my-folder list.
                mResource.Mode.set("MyFolderMode", 1);
                mResource.Mode.set("Folder", musicList.get().ID);

                if (musicListModule != null) musicListModule.PreDestroy();
                update(mode);
            }
        }

        // もし、modeが戻る状態だったら
        if (mode == ModeData.ControlMode.Back) {
            controller.backHome ();
        }

        /********	上へ	********/
        if (mode == ModeData.ControlMode.Up) {
            // At the top level there is nothing to go up from.
            if (musicFolder == null) {
                return;
            }
            // With MyFolderMode above zero, both keys are removed and the next load returns to the
            // top list. Otherwise the page steps to the parent via backID and keeps the current
            // folder ID as ListTarget.
            if (mResource.Mode.now<int> ("MyFolderMode", 0) > 0) {
                mResource.Mode.delNow("MyFolderMode");
                mResource.Mode.delNow("Folder");
            } else {
                mResource.Mode.set("MyFolderMode", 1);

                mResource.Mode.set ("ListTarget", musicFolder.ID);
                mResource.Mode.set("Folder", musicFolder.backID);
            }

            // Remembers the folder being left in PlayerPrefs under a hashed key; the shop paths
            // delete the same key.
            PlayerPrefs.SetString (mUtil.sha256 ("MusicTowerTarget"), musicFolder.ID);
            PlayerPrefs.Save();

            // Clearing these means the header and Up stay hidden unless the next load sets a
            // folder again.
            mData = null;
            musicList = null;
            musicFolder = null;

            if (musicListModule != null) musicListModule.PreDestroy();
            update(mode);
        }
        /********	上へ	********/

        // もし、modeが決定だったら
        if (mode == ModeData.ControlMode.Submit) {
            setDetail();
        }
    }

    #region implemented abstract members of Page

    /// <summary>
    /// Inside a folder, back does the same step as Up and rebuilds with the Up mode. Outside one it
    /// goes home when ReturnHomeMode is positive or backToHome is set, otherwise to the previous
    /// module if history exists, else home. Every branch plays the click sound and returns true.
    /// </summary>
    public override bool keyDownBackFook () {
        // isGetNow is checked before the value, so a missing key counts as top level.
        if (mResource.Mode.isGetNow("MyFolderMode") && mResource.Mode.now<int>("MyFolderMode", 0) > 0) {
            mResource.Audio.audioPlay (sClickMain ());			// クリック音再生

            if (mResource.Mode.now<int> ("MyFolderMode", 0) > 0) {
                mResource.Mode.delNow("MyFolderMode");
                mResource.Mode.delNow("Folder");
            } else {
                mResource.Mode.set("MyFolderMode", 1);

                mResource.Mode.set ("ListTarget", musicFolder.ID);
                mResource.Mode.set("Folder", musicFolder.backID);
            }

            // Inside a folder, setInit or setReload has set musicFolder to the folder data or to
            // GetMyFolder.
            PlayerPrefs.SetString (mUtil.sha256 ("MusicTowerTarget"), musicFolder.ID);
            PlayerPrefs.Save();

            mData = null;
            musicList = null;
            musicFolder = null;

            if (musicListModule != null) musicListModule.PreDestroy();
            update(ModeData.ControlMode.Up);
            return true;
        }else if (mResource.Mode.get<int> ("ReturnHomeMode", 0) > 0 || backToHome) {
            mResource.Audio.audioPlay (sClickMain ());			// クリック音再生

            controller.backHome ();
            return true;
        } else if (mResource.Mode.pastMode.Count > 0) {
            mResource.Audio.audioPlay (sClickMain ());			// クリック音再生

            controller.backModule ();
            return true;
        } else {
            mResource.Audio.audioPlay (sClickMain ());			// クリック音再生

            controller.backHome ();
            return true;
        }
    }

    public override void setCommand (mCommandManager.Command command) {
        // Commands are dropped until setContents has created the list module.
        if (musicListModule == null) {
            return;
        }

        musicListModule.setCommand (command);
    }

    /// <summary>
    /// Builds mData inside a try, so any exception becomes an error on the main thread, with its
    /// message used as a localization key. If no error flag is set, setInitEnd(overwrite) runs
    /// next. Nothing happens unless tower data is set.
    /// </summary>
    protected override IEnumerator setInit (bool overwrite) {
        try {
            if (mResource.Tower.isSet()) {
                // The shared random generator is seeded with user ID, UTC date string, tower ID
                // and tower number while lists are built, so the same user, day and tower entry
                // give the same order.
                mResource.Random.srand = new System.Random(UserData.GetSeed(mResource.User.ID + System.DateTime.UtcNow.ToShortDateString() + mResource.Tower.ID + mResource.Tower.Number));

                /****	チュートリアル	****/
                if (mResource.User.tutorialMode == TutorialController.Mode.VSPlay) {
                    mResource.User.tutorialMode = TutorialController.Mode.Play;
                    mResource.User.Update(KiiWrapper.SaveLevel.Save);
                }

                // The count of the user's music file list caps how many entries the list functions
                // return.
                var musicCount = mResource.User.data.bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);

                /****	フォルダ指定	****/
                if (!mResource.Mode.isGetNow("MyFolderMode") || mResource.Mode.now<int>("MyFolderMode", 0) == 0) {
                    // Past the tutorial, the list uses the stage's genre, artist and music filters
                    // and the same seed string. Before it, a fixed tutorial selection across all
                    // genres is used, showing owned tracks only and with no seed.
                    if (mResource.User.tutorialMode >= TutorialController.Mode.Play) {
                        mData = MusicList.GetMusicList (
                            mResource.User.data,							//	ユーザデータ
                            string.Empty,						//	プレイ中の楽曲
                            GameData.GameMode.VS,						//	ゲームモード
                            musicCount,							            //	取得数
                            Setting.BattleTower.getGenre (mResource.Tower.ID, mResource.Tower.nowStageNum),							            //	絞り込むジャンル
                            false,										//	購入済みしか表示しない
                            false,										//	購入済み含めて表示しない
                            true,											//	ジャンル絞り込み後に表示数を切り捨てる
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].artistList,			//	ボスバトル用アーティスト絞り込み
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].musicList,				//	ボスバトル用固定楽曲絞込み
                            mResource.User.ID + System.DateTime.UtcNow.ToShortDateString() + mResource.Tower.ID + mResource.Tower.Number,											//	順番固定用シード値
                            true
                        );
                    } else {
                        mData = MusicList.GetRandomMusicList (
                            mResource.User.data,							//	ユーザデータ
                            Setting.InitUserData.TutorialMusicSelect,		//	プレイ中の楽曲
                            musicCount,							            //	取得数
                            mParams.Genre.AllGenre,							//	絞り込むジャンル
                            true,										    //	購入済みしか表示しない
                            null,		                                    //	ボスバトル用アーティスト絞り込み
                            null,				                            //	ボスバトル用固定楽曲絞込み
                            null											//	順番固定用シード値
                        );
                    }
                }
                /****	フォルダ指定	****/
                else {
                    /****	Myフォルダならランダム	****/
                    if (string.IsNullOrEmpty(mResource.Mode.now<string>("Folder", string.Empty))) {
                        mData = MusicList.GetRandomMusicList (
                            mResource.User.data,							//	ユーザデータ
                            mResource.User.musicSelect,			//	プレイ中の楽曲
                            musicCount,								    //	取得数
                            Setting.BattleTower.getGenre (mResource.Tower.ID, mResource.Tower.nowStageNum),							//	絞り込むジャンル
                            true,											//	購入済みしか表示しない
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].artistList,			//	ボスバトル用アーティスト絞り込み
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].musicList,			//	ボスバトル用固定楽曲絞込み
                            mResource.User.ID + System.DateTime.UtcNow.ToShortDateString() + mResource.Tower.ID + mResource.Tower.Number											//	順番固定用シード値
                        );
                    } else {
                        /****	その他のフォルダ内容	****/
                        musicFolder = MusicList.GetFolderData (
                            mResource.User.data,
                            mResource.Mode.now<string>("Folder", string.Empty)
                        );

                        mData = MusicList.GetMusicList (
                            mResource.User.data,							//	ユーザデータ
                            mResource.Mode.now<string>("Folder", string.Empty),			//	プレイ中の楽曲
                            GameData.GameMode.VS,						//	ゲームモード
                            musicCount,							            //	取得数
                            Setting.BattleTower.getGenre (mResource.Tower.ID, mResource.Tower.nowStageNum),							//	絞り込むジャンル
                            false,										//	購入済みしか表示しない
                            false,										//	購入済み含めて表示しない
                            true,											//	ジャンル絞り込み後に表示数を切り捨てる
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].artistList,			//	ボスバトル用アーティスト絞り込み
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].musicList,		//	ボスバトル用固定楽曲絞込み
                            mResource.User.ID + System.DateTime.UtcNow.ToShortDateString() + mResource.Tower.ID + mResource.Tower.Number,											//	順番固定用シード値
                            true
                        );
                    }

                    // Falls back to the user's own folder, so inside folder mode musicFolder is
                    // non-null and Up stays available.
                    if (musicFolder == null) {
                        musicFolder = MusicList.GetMyFolder();
                    }
                }
                /****	フォルダ指定	****/

                mResource.Random.srand = new System.Random(UserData.GetSeed(mResource.User.ID + System.DateTime.UtcNow.ToShortDateString()));
            }

            // 初期化を終える
            setInitEndProcess ();
        } catch (System.Exception e) {
            // yield break skips setInitEnd after an error.
            mResource.Thread.main = Error (Localization.Get(e.Message));
            yield break;
        }

        if (!isError) {
            mResource.Thread.main = setInitEnd (overwrite);
        }
    }

    /// <summary>
    /// Same list building as setInit but without the tutorial step, finishing with
    /// setReloadEnd(mode, overwrite).
    /// </summary>
    protected override IEnumerator setReload (ModeData.ControlMode mode, bool overwrite) {
        try {

            if (mResource.Tower.isSet()) {
                // Same seed as setInit, so a reload keeps the order shown before.
                mResource.Random.srand = new System.Random(UserData.GetSeed(mResource.User.ID + System.DateTime.UtcNow.ToShortDateString() + mResource.Tower.ID + mResource.Tower.Number));

                var musicCount = mResource.User.data.bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);

                /****	フォルダ指定	****/
                if (!mResource.Mode.isGetNow("MyFolderMode") || mResource.Mode.now<int>("MyFolderMode", 0) == 0) {
                    if (mResource.User.tutorialMode >= TutorialController.Mode.Play) {
                        mData = MusicList.GetMusicList (
                            mResource.User.data,							//	ユーザデータ
                            string.Empty,						//	プレイ中の楽曲
                            GameData.GameMode.VS,						//	ゲームモード
                            musicCount,							            //	取得数
                            Setting.BattleTower.getGenre (mResource.Tower.ID, mResource.Tower.nowStageNum),							            //	絞り込むジャンル
                            false,										//	購入済みしか表示しない
                            false,										//	購入済み含めて表示しない
                            true,											//	ジャンル絞り込み後に表示数を切り捨てる
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].artistList,			//	ボスバトル用アーティスト絞り込み
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].musicList,				//	ボスバトル用固定楽曲絞込み
                            mResource.User.ID + System.DateTime.UtcNow.ToShortDateString() + mResource.Tower.ID + mResource.Tower.Number,											//	順番固定用シード値
                            true
                        );
                    } else {
                        mData = MusicList.GetRandomMusicList (
                            mResource.User.data,							//	ユーザデータ
                            Setting.InitUserData.TutorialMusicSelect,		//	プレイ中の楽曲
                            musicCount,							            //	取得数
                            mParams.Genre.AllGenre,							//	絞り込むジャンル
                            true,										    //	購入済みしか表示しない
                            null,		                                    //	ボスバトル用アーティスト絞り込み
                            null,				                            //	ボスバトル用固定楽曲絞込み
                            null											//	順番固定用シード値
                        );
                    }
                }
                /****	フォルダ指定	****/
                else {
                    /****	Myフォルダならランダム	****/
                    if (string.IsNullOrEmpty(mResource.Mode.now<string>("Folder", string.Empty))) {
                        mData = MusicList.GetRandomMusicList (
                            mResource.User.data,							//	ユーザデータ
                            mResource.User.musicSelect,			//	プレイ中の楽曲
                            musicCount,								    //	取得数
                            Setting.BattleTower.getGenre (mResource.Tower.ID, mResource.Tower.nowStageNum),							//	絞り込むジャンル
                            true,											//	購入済みしか表示しない
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].artistList,			//	ボスバトル用アーティスト絞り込み
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].musicList,		//	ボスバトル用固定楽曲絞込み
                            mResource.User.ID + System.DateTime.UtcNow.ToShortDateString() + mResource.Tower.ID + mResource.Tower.Number											//	順番固定用シード値
                        );
                    } else {
                        /****	その他のフォルダ内容	****/
                        musicFolder = MusicList.GetFolderData (
                            mResource.User.data,
                            mResource.Mode.now<string>("Folder", string.Empty)
                        );

                        mData = MusicList.GetMusicList (
                            mResource.User.data,							//	ユーザデータ
                            mResource.Mode.now<string>("Folder", string.Empty),			//	プレイ中の楽曲
                            GameData.GameMode.VS,						//	ゲームモード
                            musicCount,							            //	取得数
                            Setting.BattleTower.getGenre (mResource.Tower.ID, mResource.Tower.nowStageNum),							//	絞り込むジャンル
                            false,										//	購入済みしか表示しない
                            false,										//	購入済み含めて表示しない
                            true,											//	ジャンル絞り込み後に表示数を切り捨てる
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].artistList,			//	ボスバトル用アーティスト絞り込み
                            Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].musicList,		//	ボスバトル用固定楽曲絞込み
                            mResource.User.ID + System.DateTime.UtcNow.ToShortDateString() + mResource.Tower.ID + mResource.Tower.Number,											//	順番固定用シード値
                            true
                        );
                    }

                    // Same fallback as setInit, so the header and Up remain after a reload in
                    // folder mode.
                    if (musicFolder == null) {
                        musicFolder = MusicList.GetMyFolder();
                    }
                }
                /****	フォルダ指定	****/

                mResource.Random.srand = new System.Random(UserData.GetSeed(mResource.User.ID + System.DateTime.UtcNow.ToShortDateString()));
            }

            // 初期化を終える
            setReloadEndProcess ();
        } catch (System.Exception e) {
            // Errors are handled as in setInit, and setReloadEnd is skipped.
            mResource.Thread.main = Error (Localization.Get(e.Message));
            yield break;
        }

        if (!isError) {
            mResource.Thread.main = setReloadEnd (mode, overwrite);
        }
    }
    #endregion
    #endregion
}
