/*
 * Shows the scout tickets the user holds as a paged, sortable scroll list with the number held of
 * each, and opens the scout confirmation page for a chosen ticket. setInit and setReload query the
 * same ScoutMapList bucket as the map list. They keep only ScoutTicket entries whose ID is known
 * and enabled in Setting.Map.Data and store each ID with its Num. setContents and setUpdate build
 * the scroll list and pagination buttons from that state, and setControl handles paging and
 * sorting from both buttons and swipes. The sort mode is kept in SortModeItemMap and its
 * PlayerPrefs key, which the map list also uses, so a sort chosen on either page applies to both.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using System;
using System.Collections;
using System.Collections.Generic;

public class ItemScoutTicketListMD : PageModule{
    public                                                                              ModeData.SortMode       sortMode                        = ModeData.SortMode.Name;               // 管理.ソートモード
    /// <summary>
    /// Maps each ticket ID to the number held, taken from Num, or 1 when the entry has no Num.
    /// </summary>
    protected                                                                           Dictionary<string, int>     map                         = null;                                 // 管理.マップID一覧
    public                                                                              List<string>            newList                     = null;                                 // 管理.新規登録マップ一覧
    /// <summary>
    /// Filled for every known, enabled entry whatever its Type, keeping the first URI per ID;
    /// setSelect reads it.
    /// </summary>
    protected                                                                           Dictionary<string, string>  uri                         = null;                                 // 管理.URI一覧
    protected                                                                           ScrollListModule        scoutList                   = null;                                 // 部隊一覧.モジュール
    /// <summary>
    /// A zero-based page index; setShow multiplies it by Setting.Common.ListMaxCount to get the
    /// displayed item range.
    /// </summary>
    private                                                                             int                     seek                        = 0;                                    // ロード開始位置
    private                                                                             bool                    hasNext                     = false;                                // 残りデータ件数が存在しているか
    /// <summary>
    /// Holds the raw number of query results before filtering, so the displayed total can exceed
    /// the number of ticket rows.
    /// </summary>
    private                                                                             int                     count                       = 0;                                    // カウント数
    private                                                                             GenericButton           prevButton                  = null;                                 // プレボタン
    private                                                                             GenericButton           nextButton                  = null;                                 // ネクストボタン
    private                                                                             GenericButton           sortButton                  = null;                                 // ソートボタン
    protected override void initData(){
                                                                // Registers the page name, its group, its localized
                                                                // title and an extra empty argument with the base
                                                                // page.
                                                                base.initData("ItemScoutTicketList", "IItem", Localization.Get("ItemScoutTicketListPage"), "");
    }
    protected override void setFrame(){
        base.setFrame();
                                                          controller.infomationModule.sub(pageName);
                                              controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.StatusAbilitySelect.LeftMenu, Setting.StatusAbilitySelect.RightMenu);
                                                    // The sort mode is read from the same setting as the
                                                    // map list, and the saved page is restored; unlike
                                                    // the map list, CursorOrigin is not consulted.
                                                    sortMode  = mResource.Mode.setting.SortModeItemMap;
                                                         seek = mResource.Mode.now<int>("ListSeekCount", 0);
    }
    protected override void setContents(){
            base.setContents();
            
            // シーン描画
                                                        scoutList = ScrollListModule.Initialize(ID, ScrollListModule.Type.ScoutTicket, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true).setGesture(gameObject, "setGesture");
                                                         // Pagination buttons live on the controller's button
                                                         // layer and are shifted by the landscape offset when
                                                         // the scene is landscape.
                                                         prevButton = GenericButton.Initialize(0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null,            GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : new Vector3(0f, 0f, 0f)));
                                                         nextButton = GenericButton.Initialize(0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null,            GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : new Vector3(0f, 0f, 0f)));
                                                         nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
                                                         sortButton = GenericButton.Initialize(0, gameObject, "setSort",         null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : new Vector3(0f, 0f, 0f)));

            // The whole ID-to-count dictionary is handed to the list when it has entries, and the
            // list is shown either way.
            if(map != null && map.Count > 0){ scoutList.add(map); }
            if(scoutList != null){ scoutList.setShow(true); }
            
            // SortLabel
                                                        sortButton.label.text       = Localization.Get(ModeData.SortModeName[(int)sortMode]);
            // Runs after the text is set so the width matches the current sort mode's name.
            mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

            // Prev is enabled only after the first page and Next only while hasNext is true; the
            // sort button stays enabled even with no tickets.
            if(seek > 0){ prevButton.setDisable(false); }else{ prevButton.setDisable(true); }
            if(hasNext){ nextButton.setDisable(false); }else{ nextButton.setDisable(true); }
    }
    protected override void setShow(){
                                    base.setShow();
                                    // Sends the total, the first and the last item number of the
                                    // page. With ListMaxCount 10, count 23 and seek 2, the first
                                    // is 21 before mUtil.low and the last is 23, because 23 is
                                    // below 30; when count is 0 the first is 0.
                                    controller.infomationModule.set("ListCountFormat", new string[]{ count.ToString(), (count > 0 ? mUtil.low(seek * Setting.Common.ListMaxCount + 1, 1) : 0).ToString(), count < (seek + 1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString() });
    }
    /// <summary>
    /// Builds a fresh scroll list from the current map and refreshes the label and button states,
    /// reusing the buttons made in setContents.
    /// </summary>
    protected override void setUpdate(ModeData.ControlMode mode){
                        base.setUpdate(mode);
                        scoutList = ScrollListModule.Initialize(ID, ScrollListModule.Type.ScoutTicket, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true).setGesture(gameObject, "setGesture");

        if(map != null && map.Count > 0){scoutList.add(map);}
        if(scoutList != null){scoutList.setShow(true);}

        // SortLabel
                                    sortButton.label.text       = Localization.Get(ModeData.SortModeName[(int)sortMode]);
        mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

        if(seek > 0){ prevButton.setDisable(false); }else{ prevButton.setDisable(true); }
        if(hasNext){ nextButton.setDisable(false); }else{ nextButton.setDisable(true); }
    }
    protected override void setReshow(ModeData.ControlMode mode){
                    base.setReshow(mode);

                    // Recomputes the same range text as setShow when the page is shown again.
                    controller.infomationModule.set("ListCountFormat", new string[]{ count.ToString(), (count > 0 ? mUtil.low(seek * Setting.Common.ListMaxCount + 1, 1) : 0).ToString(), count < (seek + 1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString() });
    }
    /// <summary>
    /// The buttons belong to the controller's button layer, not this page, so they are destroyed
    /// explicitly on exit.
    /// </summary>
    public override void setExit(){
        if(nextButton){ GameObject.Destroy(nextButton.gameObject); }
        if(prevButton){ GameObject.Destroy(prevButton.gameObject); }
        if(sortButton){ GameObject.Destroy(sortButton.gameObject); }
    }
    /// <summary>
    /// A positive direction pages forward and a negative one pages back; zero does nothing.
    /// </summary>
    public                                             void setGesture(int direction){
        if(direction > 0){ setNext(); }else if(direction < 0){ setPrev(); }
    }
    public                                             void setPrev(){ setControl(ModeData.ControlMode.Prev); }
    public                                             void setNext(){ setControl(ModeData.ControlMode.Next); }
    public                                             void setSort(){ setControl(ModeData.ControlMode.Sort); }
    /// <summary>
    /// Stores the ticket's ID as MapData and opens the confirmation page. An empty ID is ignored,
    /// and nothing happens while the ScoutSelectFinishInUnit step is not reached and the tutorial
    /// map list has an entry for the Unit mode. MapMode is left as it was.
    /// </summary>
    public                                             void setSelect(string ID){
        if(string.IsNullOrEmpty(ID)){ return; }
        if(!mResource.User.isTutorial("ScoutSelectFinishInUnit") && Setting.InitUserData.TutorialMapList.ContainsKey(TutorialController.Mode.Unit)){ return; }
                                         mResource.Mode.set("MapData", ID);
        // When this ID has no URI, delNow is called on MapDataURI so that an earlier selection's
        // URI is not paired with this ticket.
        if(uri.ContainsKey(ID)){         mResource.Mode.set("MapDataURI", uri[ID]);
        }else{                           mResource.Mode.delNow("MapDataURI"); }
                                       controller.loadModule(ModeData.Mode.ScoutConfimation);
    }
    /// <summary>
    /// Ignored during an animation or while the control-enable flag is off. Each change to seek is
    /// written to ListSeekCount before update so setFrame can restore it.
    /// </summary>
    public override                                    void setControl(ModeData.ControlMode mode){
        if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)){ return; }

        if(mode == ModeData.ControlMode.None){
            return;
        }else if(mode == ModeData.ControlMode.Sort){
            // Cycles Name, Time, Level and back to Name, and any other value becomes Name. The
            // result is written to the setting and the hashed PlayerPrefs key that the map list
            // also reads.
            if (sortMode == ModeData.SortMode.Name){ sortMode = ModeData.SortMode.Time;
            }else if(sortMode == ModeData.SortMode.Time){ sortMode = ModeData.SortMode.Level;
            }else{ sortMode = ModeData.SortMode.Name; }                  mResource.Mode.setting.SortModeItemMap = sortMode; PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeItemMap"), (int)sortMode); PlayerPrefs.Save();
                                                                                                                                      // A new order starts from the first page.
                                                                                                                                      seek = 0;  mResource.Mode.set("ListSeekCount", seek);
                                           update(mode);

        }else if(mode == ModeData.ControlMode.Next){
            // There is no further page, so seek stays and nothing reloads.
            if(!hasNext){ return; }
                                                                            seek++;  mResource.Mode.set("ListSeekCount", seek);
                                           update(mode);

        }else if(mode == ModeData.ControlMode.Prev){
            // Already on the first page, so seek never goes below 0.
            if(seek <= 0){return;}
                                                                            seek--;  mResource.Mode.set("ListSeekCount", seek);
                                           update(mode);

        }else if(mode == ModeData.ControlMode.Back){
            controller.backModule();
        }
    }
    /// <summary>
    /// Loads up to LoadMaxCount entries from the user's ScoutMapList bucket in the current sortMode
    /// and rebuilds map, uri and newList.
    /// </summary>
    protected override IEnumerator      setInit(bool overwrite){
        try{
                             query = new KiiCorp.Cloud.Storage.KiiQuery();
                             query.Limit  = Setting.Common.LoadMaxCount;

            var bucket       = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
                            result       = bucket.Query(query, "MyList", sortMode);
                            count        = result.Count;
                                map      = new Dictionary<string, int>();
                                uri      = new Dictionary<string, string>();
                                newList  = new List<string>();

            foreach(var list in result){
                // Entries with an unknown or disabled map ID are skipped before any URI or row is
                // recorded.
                if(!Setting.Map.Data.ContainsKey(list.GetString("ID"))){ continue; }
                if(!Setting.Map.Data[list.GetString("ID")].map.enable){ continue; }
                if(!uri.ContainsKey(list.GetString("ID"))){ uri.Add(list.GetString("ID"), list.Uri.ToString()); }
                // Only ScoutTicket entries become rows, and a repeated ID keeps the count from its
                // first occurrence.
                if(!map.ContainsKey(list.GetString("ID"))
                    && list.GetInt("Type") == (int)mParams.ItemType.ScoutTicket){
                          map.Add(list.GetString("ID"), (list.Has("Num") ? list.GetInt("Num") : 1));
                    // Counts as new while CreateTime plus Setting.Main.NewTime is later than the
                    // current Unix time: with CreateTime 1000 and NewTime 600, the entry is new at
                    // 1500 and no longer new at 1600.
                    if(list.Has("CreateTime") && mUtil.DateTime2UnixTime(DateTime.UtcNow) < (list.GetLong("CreateTime") + Setting.Main.NewTime)){ newList.Add(list.GetString("ID")); }
                }
            }

            // This call is inside the try, so its failures also reach the error path.
            setInitEndProcess();

        }catch(Exception e){
            // Logs the stack trace before the localized message goes to Error; setReload does not
            // log it.
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        
        // setInitEnd is scheduled only when no error has been flagged.
        if(!isError){mResource.Thread.main = setInitEnd(overwrite);}
        yield break;
    }
    /// <summary>
    /// Repeats setInit's load for the given control mode, then finishes with setReloadEndProcess
    /// and setReloadEnd.
    /// </summary>
    protected override IEnumerator      setReload(ModeData.ControlMode mode, bool overwrite){
        try{
                             query = new KiiCorp.Cloud.Storage.KiiQuery();
                             query.Limit  = Setting.Common.LoadMaxCount;

            var bucket       = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
                            result       = bucket.Query(query, "MyList", sortMode);
                            count        = result.Count;
                                map      = new Dictionary<string, int>();
                                uri      = new Dictionary<string, string>();
                                newList  = new List<string>();

            foreach(var list in result){
                if(!Setting.Map.Data.ContainsKey(list.GetString("ID"))){ continue; }
                if(!Setting.Map.Data[list.GetString("ID")].map.enable){ continue; }
                if(!uri.ContainsKey(list.GetString("ID"))){ uri.Add(list.GetString("ID"), list.Uri.ToString()); }
                if(!map.ContainsKey(list.GetString("ID"))
                    && list.GetInt("Type") == (int)mParams.ItemType.ScoutTicket){
                          map.Add(list.GetString("ID"), (list.Has("Num") ? list.GetInt("Num") : 1));
                    if(list.Has("CreateTime") && mUtil.DateTime2UnixTime(DateTime.UtcNow) < (list.GetLong("CreateTime") + Setting.Main.NewTime)){ newList.Add(list.GetString("ID")); }
                }
            }

            setReloadEndProcess();

        }catch(Exception e){
            // A failed reload ends here without scheduling setReloadEnd.
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if(!isError){mResource.Thread.main = setReloadEnd(mode, overwrite);}
        yield break;
    }
}
