/*
 * Lists the user's music files and folders for the folder stored in mResource.Mode under "Folder",
 * and lets the user open a file or move between folders. setInit and setReload read that folder
 * into musicFolder and its entries into mData. setContents and setUpdate then build a MusicList
 * and MusicListModule from mData, plus a folder header with an enabled Up control when the folder
 * has an ID. Selecting a file stores its ID and URI and loads Other_Music. Selecting a folder,
 * pressing Up or using the back key rewrites the folder keys in mode state and PlayerPrefs,
 * destroys the list module and calls update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemMusicListMD : PageModule
{
    /// <summary>
    /// Entries of the current folder, keyed by int; filled by setInit and setReload, and set to
    /// null before moving up a folder.
    /// </summary>
    protected Dictionary<int, MusicList.MusicMetaData> mData;
    protected MusicList musicList;
    protected MusicListModule musicListModule;
    /// <summary>
    /// Folder being shown; when GetFolderData returns null, the loaders fall back to
    /// MusicList.GetMyFolder().
    /// </summary>
    protected MusicList.MusicFolderData musicFolder;
    /// <summary>
    /// Header panel and label, created by setFolderObject only when musicFolder has a non-empty ID.
    /// </summary>
    protected UIPanel folderObj;
    protected UILabel folderLabel;

    // Constructor
    // ----------------------------------------------------------------------
    public ItemMusicListMD()
    {
    }

    // 初期設定
    // ----------------------------------------------------------------------
    protected override void initData()
    {
        base.initData("ItemMusicList", "IMusic", Localization.Get("ItemMusicListPage"), Localization.Get("ItemPage"), false, ModeData.Mode.Item, false, false, true, true, true, new mDefine[]{}, new mDefine[]{});
    }

    // Frame 設定
    // ----------------------------------------------------------------------
    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);
        controlModule = ControlModule.Initialize(gameObject, gameObject.transform, controller, Setting.ItemMusicList.LeftMenu, Setting.ItemMusicList.RightMenu);
    }

    // Contents 設定
    // ----------------------------------------------------------------------
    protected override void setContents()
    {
        base.setContents();

        musicList = new MusicList(gameObject, mData);
        // The list calls setSelect on this gameObject by name when an entry is picked.
        musicListModule = MusicListModule.Initialize(gameObject, "setSelect", GameData.GameMode.None, musicList, Setting.Common.ListView, Setting.MusicList.Item.Design4Item, Setting.MusicList.Grid, controller.sSequence(), new Vector3(400f, 690f, 0f), contents.transform, controller, false, false);

        // A non-empty folder ID shows the folder name in the header and enables Up; an empty ID or
        // a null folder disables Up.
        if(musicFolder != null && !string.IsNullOrEmpty(musicFolder.ID)){
            setFolderObject();
            folderLabel.text = musicFolder.name;
            // Fits the label width to the new folder name after the text is set.
            mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
            folderObj.cachedGameObject.SetActive(true);
            controlModule.setState(ModeData.ControlMode.Up, true);
        }else{
            controlModule.setState(ModeData.ControlMode.Up, false);
        }
    }

    // 表示設定
    // ----------------------------------------------------------------------
    protected override void setShow()
    {
        base.setShow();
        musicListModule.setShow();
        controller.infomationModule.set("MusicList");
    }

    // サムネチェック
    // ----------------------------------------------------------------------
    protected override IEnumerator thumbCheck()
    {
        // Shows the image-load progress state until this coroutine unsets it at the end.
        mResource.Loading.progress(Setting.Flag.State.ImageLoad);
        float time = mResource.Time.time;

        while(true)
        {
            // Polls once per frame; each pass starts with f true and sets it false when any entry
            // is still missing.
            yield return null;

            int i = 0;
            bool f = true;
            foreach (KeyValuePair<int, MusicList.MusicMetaData> tmp in mData)
            {
                // Only File entries are checked; other entries are skipped and do not advance i.
                if (tmp.Value.type != mParams.MusicFileType.File) continue;

                // With SampleSound on, a file needs both its image, keyed by its ID, and its
                // sample audio, keyed by "Sample" + ID.
                if (mResource.Mode.setting.SampleSound)
                {
                    if (!mResource.Asset.images.ContainsKey(tmp.Value.ID))
                    {
                        f = false;
                    }else{
                        // i counts the File entries checked earlier in this pass, and the divisor
                        // is doubled here; with 4 entries and i = 2 the value is 2/8 = 0.25,
                        // against 2/4 = 0.5 in the image-only branch.
                        mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i/(float)(mData.Count*2));
                    }
                    if (!mResource.Asset.audios.ContainsKey("Sample" + tmp.Value.ID))
                    {
                        f = false;
                    }else{
                        mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i/(float)(mData.Count*2));
                    }
                }else
                {
                    if (!mResource.Asset.images.ContainsKey(tmp.Value.ID))
                    {
                        f = false;
                    }else{
                        mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i/(float)(mData.Count));
                    }
                }

                i++;
            }

        	// Stops once Setting.Common.ThumbCheckWaitTime has passed since entry, even if assets
        	// are missing, or as soon as a full pass finds everything.
        	if (time + Setting.Common.ThumbCheckWaitTime < mResource.Time.time)break;
            if(f)break;
        }

        mResource.Progress.unset(Setting.Flag.State.ImageLoad);
    }

    // 更新設定
    // ----------------------------------------------------------------------
    protected override void setUpdate(ModeData.ControlMode mode)
    {
        base.setUpdate(mode);

        // Rebuilds the list from the current mData and musicFolder the same way setContents does.
        musicList = new MusicList(gameObject, mData);
        musicListModule = MusicListModule.Initialize(gameObject, "setSelect", GameData.GameMode.None, musicList, Setting.Common.ListView, Setting.MusicList.Item.Design4Item, Setting.MusicList.Grid, controller.sSequence(), new Vector3(400f, 690f, 0f), contents.transform, controller, false, false);

        if(musicFolder != null && !string.IsNullOrEmpty(musicFolder.ID))
        {
            setFolderObject();
            folderLabel.text = musicFolder.name;
            mLayout.setLabelWidth(Setting.PlayMusicSelect.Folder.FolderLabel, folderLabel);
            folderObj.cachedGameObject.SetActive(true);
            controlModule.setState(ModeData.ControlMode.Up, true);
        }else{
            controlModule.setState(ModeData.ControlMode.Up, false);
        }
    }

    // 再表示設定
    // ----------------------------------------------------------------------
    protected override void setReshow(ModeData.ControlMode mode)
    {
        base.setReshow(mode);
        musicListModule.setShow();
    }

    // 終了設定
    // ----------------------------------------------------------------------
    public override void setExit()
    {
        // Only releases the list module; the null check covers an exit before the module was
        // built.
        if(musicListModule != null) musicListModule.PreDestroy();
    }

    // フォルダ移動オブジェクトの初期化
    // ----------------------------------------------------------------------
    protected void setFolderObject()
    {
        // The header is built under contents from the PlayMusicSelect folder design; callers fill
        // the label and then call SetActive(true) on it.
        folderObj = mLayout.setPanel(Setting.PlayMusicSelect.Folder.Design.clone.set(contents.transform).set(false));
        folderLabel = mLayout.setLabel(Setting.PlayMusicSelect.Folder.FolderLabel.clone.set(string.Empty).set(folderObj.transform));
        mLayout.setSprite(Setting.PlayMusicSelect.Folder.FolderIcon.clone.set(folderObj.transform).set(UIBasicSprite.Type.Sliced));
    }

    // アーティストへアクセス
    // ----------------------------------------------------------------------
    public void setArtist()
    {
        // Each lookup is guarded, so a missing music entry for the selected ID, a missing artist
        // for its artistID or an empty url ends the method before OpenURL.
        if(!Setting.Music.Data.ContainsKey(musicList.get().ID)) return;
        if(!Setting.Artist.Data.ContainsKey(Setting.Music.Data[musicList.get().ID].music.artistID)) return;
        if(string.IsNullOrEmpty(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url)) return;

        Application.OpenURL(Setting.Artist.Data[Setting.Music.Data[musicList.get().ID].music.artistID].artist.url);
    }

    // 選択
    // ----------------------------------------------------------------------
    public void setSelect(string id)
    {
        // The id argument is not used; setControl reads the current entry from musicList.get().
        setControl(ModeData.ControlMode.Select);
    }

    // コントロール処理
    // ----------------------------------------------------------------------
    public override void setControl(ModeData.ControlMode mode)
    {
        // Input is ignored while an animation runs or control is disabled, and Home does nothing
        // on this page.
        if(mResource.Status.anime() ||  !mResource.Status.chk(Setting.Flag.Control.Enable))return;
        if(mode == ModeData.ControlMode.Home) return;

        if(mode == ModeData.ControlMode.Select)
        {
            // Returns when no entry is selected or the entry has no ID.
            if(musicList.get() == null || musicList.get().ID == null) return;

            if(musicList.get().type == mParams.MusicFileType.File)
            {
                // For a file entry, its ID and URI are handed to the Other_Music page through
                // mResource.Mode.
                mResource.Mode.set("MusicID", musicList.get().ID);
                mResource.Mode.set("MusicIDURI", musicList.get().uri);
                controller.loadModule(ModeData.Mode.Other_Music);
            }else{
                // For a folder entry, it becomes the current folder, and PlayerPrefs swaps the
                // remembered target for this folder; the keys go through mUtil.sha256, so readers
                // must use the same key strings.
                mResource.Mode.set("MyFolderMode", 1);
                mResource.Mode.set("Folder", musicList.get().ID);
                PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeTarget"));
                PlayerPrefs.SetString(mUtil.sha256("MusicPracticeFolder"), musicList.get().ID);

                // The old list module is destroyed before update so that the next build starts
                // fresh.
                if(musicListModule != null) musicListModule.PreDestroy();
                update(mode);
            }
        }

        if(mode == ModeData.ControlMode.Back)
        {
            controller.backModule();
        }

        if(mode == ModeData.ControlMode.Up){
            // Up needs a loaded folder; a null musicFolder does nothing.
            if(musicFolder == null) return;

            // When both IDs are empty, the folder keys are removed. Otherwise ListTarget keeps the
            // folder being left and Folder becomes its backID.
            if(string.IsNullOrEmpty(musicFolder.ID) && string.IsNullOrEmpty(musicFolder.backID)){
                mResource.Mode.delNow("MyFolderMode");
                mResource.Mode.delNow("Folder");
            }else{
                mResource.Mode.set("MyFolderMode", 1);
                mResource.Mode.set("ListTarget", musicFolder.ID);
                mResource.Mode.set("Folder", musicFolder.backID);
            }
            // The folder being left is remembered as the target and the folder key is cleared;
            // Save writes both to storage at once.
            PlayerPrefs.SetString(mUtil.sha256("MusicPracticeTarget"), musicFolder.ID);
            PlayerPrefs.DeleteKey(mUtil.sha256("MusicPracticeFolder"));
            PlayerPrefs.Save();

            // Drops the old folder's data before update.
            mData = null;
            musicList = null;
            musicFolder = null;

            if(musicListModule != null) musicListModule.PreDestroy();

            update(mode);
        }
    }

    // Android 戻るキー処理
    // ----------------------------------------------------------------------
    public override bool keyDownBackFook()
    {
        // While MyFolderMode is set, back works like Up: a positive value removes the folder keys,
        // and any other value moves to the parent. Without it, back returns to the previous mode
        // if pastMode has entries, else goes home. Every branch plays the click sound and returns
        // true.
        if(mResource.Mode.isGetNow("MyFolderMode"))
        {
            mResource.Audio.audioPlay(sClickMain());

            if (mResource.Mode.now<int>("MyFolderMode", 0) > 0)
            {
                mResource.Mode.delNow("MyFolderMode");
                mResource.Mode.delNow("Folder");
            }else{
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

            if(musicListModule != null) musicListModule.PreDestroy();

            update(ModeData.ControlMode.Up);

            return true;
        }else if (mResource.Mode.pastMode.Count>0)
        {
            mResource.Audio.audioPlay(sClickMain());
            controller.backModule();

            return true;
        }else{
            mResource.Audio.audioPlay(sClickMain());
            controller.backHome();

            return true;
        }
    }

    // manipulateKeyに対する指定のコマンドの実行
    // ----------------------------------------------------------------------
    public override void setCommand(mCommandManager.Command command)
    {
        // Commands arriving before the list exists, or after setExit left it null, are dropped.
        if(musicListModule == null) return;
        musicListModule.setCommand(command);
    }

    // 初期化 (初回実行)
    // ----------------------------------------------------------------------
    protected override IEnumerator setInit(bool overwrite)
    {
        try{
            // The bucket's Count with an empty argument is passed to GetMusicList as its count.
            var count = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);

            // A missing Folder key reads as string.Empty, so the folder and the list are both
            // loaded for that empty ID.
            musicFolder = MusicList.GetFolderData(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty));
            mData = MusicList.GetMusicList(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty), GameData.GameMode.None, count, mParams.Genre.AllGenre, true, true, true, null,null,null, false);

            if(musicFolder == null){
                musicFolder = MusicList.GetMyFolder();
            }

            // Errors thrown here or while loading go to Error with the localized exception
            // message, and the coroutine ends.
            setInitEndProcess();
        }catch(System.Exception e){
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if(!isError)mResource.Thread.main = setInitEnd(overwrite);
    }

    // リロード (再表示用)
    // ----------------------------------------------------------------------
    protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite)
    {
        try{
            // Loads the data the same way setInit does, but finishes through setReloadEndProcess
            // and setReloadEnd with the given mode.
            var count = mResource.User.data.bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty);

            musicFolder = MusicList.GetFolderData(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty));
            mData = MusicList.GetMusicList(mResource.User.data, mResource.Mode.now<string>("Folder", string.Empty), GameData.GameMode.None, count, mParams.Genre.AllGenre, true, true, true, null,null,null, false);

            if(musicFolder == null){
                musicFolder = MusicList.GetMyFolder();
            }

            setReloadEndProcess();
        }catch(System.Exception e){
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if(!isError)mResource.Thread.main = setReloadEnd(mode, overwrite);
    }
}
