/*
 * Shows the user's scout maps as a paged, sortable scroll list and opens the scout confirmation
 * page for the map the user picks. setInit and setReload query the user's ScoutMapList bucket in
 * the current sort order. They keep only entries whose ID is known and enabled in Setting.Map.Data
 * and rebuild map, uri and newList from them. setContents and setUpdate then build the scroll list
 * and refresh the pagination and sort buttons from that state. Buttons and swipes all go through
 * setControl, which moves seek or cycles the sort, saves the change to mResource.Mode or settings,
 * and calls update so setFrame can restore it on a later visit.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using System;
using System.Collections;
using System.Collections.Generic;

public class ItemScoutMapListMD : PageModule{
    public                                                                              ModeData.SortMode       sortMode                        = ModeData.SortMode.Name;               // 管理.ソートモード
    /// <summary>
    /// Holds only entries typed as ScoutMap, each ID once, in query order; it is rebuilt from
    /// nothing on every load, so nothing from an earlier sort or page survives.
    /// </summary>
    protected                                                                           List<string>            map                             = null;                                 // 管理.マップID一覧
    public                                                                              List<string>            newList                         = null;                                 // 管理.新規登録マップ一覧
    /// <summary>
    /// Filled for every known, enabled entry whatever its Type, keeping the first URI seen when an
    /// ID repeats; setSelect reads it.
    /// </summary>
    protected                                                                           Dictionary<string, string>                  uri           = null;                                 // 管理.URI一覧
    protected                                                                           ScrollListModule        scoutList                       = null;                                 // 部隊一覧.モジュール
    /// <summary>
    /// Set to the raw number of query results before any filtering, so it can be larger than the
    /// number of rows in map; setShow and setReshow display it as the total.
    /// </summary>
    public                                                                              int                     count                           = 0;                                    // カウント数
    /// <summary>
    /// A zero-based page index, not an item offset: setShow multiplies it by
    /// Setting.Common.ListMaxCount to get the displayed range.
    /// </summary>
    private                                                                             int                     seek                            = 0;                                    // ロード開始位置
    /// <summary>
    /// Gates both the next button and the Next control; while false, paging forward is refused.
    /// </summary>
    private                                                                             bool                    hasNext                         = false;                                // 残りデータ件数が存在しているか
    private                                                                             GenericButton           prevButton                      = null;                                 // プレボタン
    private                                                                             GenericButton           nextButton                      = null;                                 // ネクストボタン
    private                                                                             GenericButton           sortButton                      = null;                                 // ソートボタン
    /// <summary>
    /// Registers the page name, its group and its localized title with the base page.
    /// </summary>
    protected override void initData(){
                                                             base.initData("ItemScoutMapList", "IItem", Localization.Get("ItemScoutMapListPage"));
    }
    protected override void setFrame(){
        base.setFrame();
                                                          controller.infomationModule.sub(pageName);
                                              controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.StatusAbilitySelect.LeftMenu, Setting.StatusAbilitySelect.RightMenu);
                                                    // Restores the sort mode and page from an earlier
                                                    // visit; the CursorOrigin check below runs
                                                    // afterwards, so it overrides the saved page.
                                                    sortMode  = mResource.Mode.setting.SortModeItemMap;
                                                         seek = mResource.Mode.now<int>("ListSeekCount", 0);
        // A positive CursorOrigin is an item position turned into its page: with ListMaxCount 10,
        // a CursorOrigin of 25 gives 2.5, floored to page 2.
        if(mResource.Mode.get<int>("CursorOrigin", 0) > 0){ seek = Mathf.FloorToInt((float)mResource.Mode.get<int>("CursorOrigin", 0) / (float)Setting.Common.ListMaxCount); }
    }
    protected override void setContents(){
            base.setContents();
            
            // シーン描画
                                                        scoutList = ScrollListModule.Initialize(ID, ScrollListModule.Type.MapList, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true).setGesture(gameObject, "setGesture");
                                                         // Both pagination buttons sit on the controller's
                                                         // button layer, shifted by the landscape offset when
                                                         // the scene is landscape, and share one circle
                                                         // scale.
                                                         prevButton = GenericButton.Initialize(0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null,            GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : new Vector3(0f, 0f, 0f)));
                                                         nextButton = GenericButton.Initialize(0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null,            GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : new Vector3(0f, 0f, 0f)));
                                                         nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
                                                         // The label starts as the localized name of the
                                                         // current sort mode.
                                                         sortButton = GenericButton.Initialize(0, gameObject, "setSort",         null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : new Vector3(0f, 0f, 0f)));

            // Opening this list grants the Scout mode to the user if it was not yet allowed.
            if(!mResource.User.isAllowMode(ModeData.Mode.Scout)){ mResource.User.setAllowMode(ModeData.Mode.Scout); }
            // The footer is unlocked only once the tutorial has reached the Ver100 stage or passed
            // it.
            if(((TutorialController.Mode)mResource.User.tutorialMode) >= TutorialController.Mode.Ver100){ controller.footerModule.setAllEnable(); }
            // Rows are added only when the load found at least one map, but the list is shown
            // either way.
            if(map != null && map.Count > 0){ scoutList.add("", mParams.ItemTypeColor[(int)mParams.ItemType.ScoutMap], map);}
            if(scoutList != null){ scoutList.setShow(true); }

            // SortLabel
                                                        sortButton.label.text       = Localization.Get(ModeData.SortModeName[(int)sortMode]);
            // Runs after the text is set so the width matches the current sort mode's name.
            mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

            // With no maps there is nothing to reorder, so sorting is disabled.
            if(map.Count < 1){ sortButton.setDisable(true); }
            // Prev is usable only past the first page, and Next only while hasNext is true.
            if(seek > 0){ prevButton.setDisable(false); }else{ prevButton.setDisable(true); }
            if(hasNext){ nextButton.setDisable(false); }else{ nextButton.setDisable(true); }
    }
    protected override void setShow(){
                                    base.setShow();
                                    // Sends the total, the first and the last item number of the
                                    // current page. The first is seek * ListMaxCount + 1 passed
                                    // through mUtil.low, or 0 when count is 0. The last is the
                                    // smaller of count and (seek + 1) * ListMaxCount: with
                                    // ListMaxCount 10 and count 23, seek 2 gives a last of 23 and
                                    // seek 1 gives 20.
                                    controller.infomationModule.set("ListCountFormat", new string[]{ count.ToString(), (count > 0 ? mUtil.low(seek * Setting.Common.ListMaxCount + 1, 1) : 0).ToString(), count < (seek + 1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString() });
    }
    /// <summary>
    /// Builds a new scroll list from the current map and refreshes the sort label and button
    /// states, reusing the buttons created in setContents instead of making new ones.
    /// </summary>
    protected override void setUpdate(ModeData.ControlMode mode){
                        base.setUpdate(mode);
                        scoutList = ScrollListModule.Initialize(ID, ScrollListModule.Type.MapList, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true).setGesture(gameObject, "setGesture");

        if(map != null && map.Count > 0){scoutList.add("", mParams.ItemTypeColor[(int)mParams.ItemType.ScoutMap], map);}
        if(scoutList != null){scoutList.setShow(true);}

        // SortLabel
                                    sortButton.label.text       = Localization.Get(ModeData.SortModeName[(int)sortMode]);
        mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

        // Uses the same rules as setContents: an empty map disables sorting, and paging follows
        // seek and hasNext.
        if(map.Count < 1){ sortButton.setDisable(true); }
        if(seek > 0){ prevButton.setDisable(false); }else{ prevButton.setDisable(true); }
        if(hasNext){ nextButton.setDisable(false); }else{ nextButton.setDisable(true); }
    }
    protected override void setReshow(ModeData.ControlMode mode){
                    base.setReshow(mode);

                    // Recomputes the range text with the same formula as setShow when the page is
                    // shown again.
                    controller.infomationModule.set("ListCountFormat", new string[]{ count.ToString(), (count > 0 ? mUtil.low(seek * Setting.Common.ListMaxCount + 1, 1) : 0).ToString(), count < (seek + 1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString() });
    }
    /// <summary>
    /// Hands the chosen map to the confirmation page. An empty ID is ignored, and nothing happens
    /// while the ScoutSelectFinishInUnit tutorial step is not reached and the tutorial map list has
    /// an entry for the Unit mode.
    /// </summary>
    public                                             void setSelect(string ID){
        if(string.IsNullOrEmpty(ID)){ return; }
        if(!mResource.User.isTutorial("ScoutSelectFinishInUnit") && Setting.InitUserData.TutorialMapList.ContainsKey(TutorialController.Mode.Unit)){ return; }
                                         mResource.Mode.set("MapData", ID);
                                         // This page sets MapMode to 1; the ticket list's
                                         // setSelect leaves MapMode untouched.
                                         mResource.Mode.set("MapMode", 1);
        // When this ID has no URI, delNow is called on MapDataURI so that a URI left from an
        // earlier selection is not paired with this map.
        if(uri.ContainsKey(ID)){         mResource.Mode.set("MapDataURI", uri[ID]);
        }else{                           mResource.Mode.delNow("MapDataURI"); }
                                       controller.loadModule(ModeData.Mode.ScoutConfimation);
    }
    /// <summary>
    /// The buttons are parented to the controller's button layer rather than to this page, so they
    /// are destroyed here on exit.
    /// </summary>
    public override void setExit(){
        if(nextButton){ GameObject.Destroy(nextButton.gameObject); }
        if(prevButton){ GameObject.Destroy(prevButton.gameObject); }
        if(sortButton){ GameObject.Destroy(sortButton.gameObject); }
    }
    /// <summary>
    /// A positive direction pages forward and a negative one pages back; zero does nothing. Both
    /// paths pass through setControl and its guards.
    /// </summary>
    public                                             void setGesture(int direction){
        if(direction > 0){ setNext(); }else if(direction < 0){ setPrev(); }
    }
    public                                             void setPrev(){ setControl(ModeData.ControlMode.Prev); }
    public                                             void setNext(){ setControl(ModeData.ControlMode.Next); }
    public                                             void setSort(){ setControl(ModeData.ControlMode.Sort); }
    /// <summary>
    /// Ignored while an animation runs or the control-enable flag is off. Sort, Next and Prev store
    /// the new seek in ListSeekCount before update, so setFrame can restore it; modes other than
    /// these and Back do nothing.
    /// </summary>
    public override                                    void setControl(ModeData.ControlMode mode){
        if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)){ return; }

        if(mode == ModeData.ControlMode.None){
            return;
        }else if(mode == ModeData.ControlMode.Sort){
            // Cycles Name, Time, Level and back to Name, and any other mode also becomes Name. The
            // choice goes to SortModeItemMap and to PlayerPrefs under a SHA-256 hashed key, both
            // of which the ticket list also uses.
            if (sortMode == ModeData.SortMode.Name){ sortMode = ModeData.SortMode.Time;
            }else if(sortMode == ModeData.SortMode.Time){ sortMode = ModeData.SortMode.Level;
            }else{ sortMode = ModeData.SortMode.Name; }                  mResource.Mode.setting.SortModeItemMap = sortMode; PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeItemMap"), (int)sortMode); PlayerPrefs.Save();
                                                                                                                                      // A new order always starts again from the first
                                                                                                                                      // page.
                                                                                                                                      seek = 0;  mResource.Mode.set("ListSeekCount", seek);
                                           update(mode);

        }else if(mode == ModeData.ControlMode.Next){
            // There is no further page, so seek stays as it is and nothing reloads.
            if(!hasNext){ return; }
                                                                            seek++;  mResource.Mode.set("ListSeekCount", seek);
                                           update(mode);

        }else if(mode == ModeData.ControlMode.Prev){
            // Already on the first page, so seek never drops below 0.
            if(seek <= 0){return;}
                                                                            seek--;  mResource.Mode.set("ListSeekCount", seek);
                                           update(mode);

        }else if(mode == ModeData.ControlMode.Back){
            controller.backModule();
        }
    }
    /// <summary>
    /// Loads up to LoadMaxCount entries through the wrapper's "MyList" query in the current
    /// sortMode and replaces map, uri and newList.
    /// </summary>
    protected override IEnumerator      setInit(bool overwrite){
        try{
                             query = new KiiCorp.Cloud.Storage.KiiQuery();
                             query.Limit  = Setting.Common.LoadMaxCount;

            var bucket       = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
                            result       = bucket.Query(query, "MyList", sortMode);
                            count        = result.Count;
                                map      = new List<string>();
                                uri      = new Dictionary<string, string>();
                                newList  = new List<string>();

            foreach(var list in result){
                // An ID missing from Setting.Map.Data, or whose map is disabled, is skipped
                // entirely and gets neither a URI nor a row.
                if(!Setting.Map.Data.ContainsKey(list.GetString("ID"))){ continue; }
                if(!Setting.Map.Data[list.GetString("ID")].map.enable){ continue; }
                if(!uri.ContainsKey(list.GetString("ID"))){ uri.Add(list.GetString("ID"), list.Uri.ToString()); }
                // Only ScoutMap entries become rows, and an ID repeated in the results is added
                // once.
                if(!map.Contains(list.GetString("ID"))
                    && list.GetInt("Type") == (int)mParams.ItemType.ScoutMap){
                                map.Add(list.GetString("ID"));
                    // Counts as new while CreateTime plus Setting.Main.NewTime is still after the
                    // current Unix time: with CreateTime 1000 and NewTime 600, a current time of
                    // 1500 marks it new and 1600 does not.
                    if(list.Has("CreateTime") && mUtil.DateTime2UnixTime(DateTime.UtcNow) < (list.GetLong("CreateTime") + Setting.Main.NewTime)){ newList.Add(list.GetString("ID")); }
                }
            }

            // This call is inside the try, so a failure here also takes the error path.
            setInitEndProcess();

        }catch(Exception e){
            // Any exception hands the main thread slot to the Error coroutine with the localized
            // message and ends here, so setInitEnd is never scheduled.
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        // setInitEnd follows only when no error has been flagged.
        if(!isError){mResource.Thread.main = setInitEnd(overwrite);}
        yield break;
    }
    /// <summary>
    /// Repeats setInit's load with the current sortMode, but ends with setReloadEndProcess and
    /// hands off to setReloadEnd with the given control mode.
    /// </summary>
    protected override IEnumerator      setReload(ModeData.ControlMode mode, bool overwrite){
        try{
                             query = new KiiCorp.Cloud.Storage.KiiQuery();
                             query.Limit  = Setting.Common.LoadMaxCount;
            var bucket       = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
                            result       = bucket.Query(query, "MyList", sortMode);
                            count        = result.Count;
                                map      = new List<string>();
                                uri      = new Dictionary<string, string>();
                                newList  = new List<string>();

            foreach(var list in result){
                if(!Setting.Map.Data.ContainsKey(list.GetString("ID"))){ continue; }
                if(!Setting.Map.Data[list.GetString("ID")].map.enable){ continue; }
                if(!uri.ContainsKey(list.GetString("ID"))){ uri.Add(list.GetString("ID"), list.Uri.ToString()); }
                if(!map.Contains(list.GetString("ID"))
                    && list.GetInt("Type") == (int)mParams.ItemType.ScoutMap){
                                map.Add(list.GetString("ID"));
                    if(list.Has("CreateTime") && mUtil.DateTime2UnixTime(DateTime.UtcNow) < (list.GetLong("CreateTime") + Setting.Main.NewTime)){ newList.Add(list.GetString("ID")); }
                }
            }

            setReloadEndProcess();

        }catch(Exception e){
            // A failed reload reports through Error and skips setReloadEnd.
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if(!isError){mResource.Thread.main = setReloadEnd(mode, overwrite);}
        yield break;
    }
}
