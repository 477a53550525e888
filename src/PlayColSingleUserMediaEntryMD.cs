using UnityEngine;

using System.Collections;
using System.Collections.Generic;

#if NET_4_6 || NET_STANDARD_2_0
using System.Linq;
#endif

using KiiCorp.Cloud.Storage;

public class PlayColSingleUserMediaEntryMD : PageModule {

    public UserListData data;
    public ScrollListModule listModule;
    public KiiWrapperResult idList;
    public string selectUri;
    protected string delID;
    public int count;
    private int seek;
    private bool hasNext;
    private GenericButton prevButton;
    private GenericButton nextButton;
    private GenericButton sortButton = null;
    public ModeData.SortMode sortMode = ModeData.SortMode.Time;
    public Dictionary<string, int> locationList;
    
    protected override void initData() {
        this.initData(
            "PlayColSingleUserMediaEntry",
            "ICol",
            Localization.Get("PlayColSingleUserMediaEntryPage"),
            Localization.Get("ColMode"), false, ModeData.Mode.Other, false, false, true, false, true,
            new mDefine[0], new mDefine[0]
        );
    }

    protected override void setFrame() {
        base.setFrame();
        
        this.controller.infomationModule.sub(this.pageName);

        this.controlModule = ControlModule.Initialize(
            this.gameObject, this.transform, this.controller,
            Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu
        );
        
        sortMode = mResource.Mode.setting.SortModeMulti;
        
        seek = mResource.Mode.now<int>("ListSeekCount");
        
        locationList = new Dictionary<string, int>();
        if(!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList"))) {
            string[] list = mResource.Mode.get<string>("LocationList").Split(",".ToCharArray());
            for(int loop = 0; loop < list.Length; loop++) {
                string[] set = list[loop].Split(".".ToCharArray());
                if(!locationList.ContainsKey(set[0])) {
                    locationList.Add(set[0], int.Parse(set[1]));
                }
            }
        }
        
        isDemoUnUseCancel = true;
        if(mResource.NetworkController.data.userList.size > 1)
            controller.nowPage.isPushCancel = true;
    }

    protected override void setContents() {
        base.setContents();
        
        this.listModule = ScrollListModule.Initialize(
            ID + seek.ToString() + sortMode.ToString(), 
            ScrollListModule.Type.FriendUser, 
            this.gameObject, "setSelect", Setting.Common.ScrollView,
            this.contents.transform, new Vector3(400f, 640f, 0f), controller, true
        ).setGesture(gameObject, "setGesture");
        
        prevButton = GenericButton.Initialize(
            0, gameObject, "setPrev",
            Setting.List.Pagenation.PrevButton,
            Setting.List.Pagenation.PrevButton,
            null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform,
            Setting.List.Pagenation.PrevPosition+(mResource.Instance.scene.isLandscape?Setting.List.Pagenation.LandscapePosition:Vector3.zero)
        );
        
        nextButton = GenericButton.Initialize(
            0, gameObject, "setNext",
            Setting.List.Pagenation.NextButton,
            Setting.List.Pagenation.NextButton,
            null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform,
            Setting.List.Pagenation.NextPosition+(mResource.Instance.scene.isLandscape?Setting.List.Pagenation.LandscapePosition:Vector3.zero)
        );
        
        nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
        
        this.sortButton = GenericButton.Initialize(
            0, gameObject, "setSort",
            null, Localization.Get(ModeData.SortModeName[(int)(sortMode)]), null, GenericButton.Mode.SortButton,
            Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, 
            Setting.List.Pagenation.SortPosition+(mResource.Instance.scene.isLandscape?Setting.Common.LandscapeOffset:Vector3.zero)
        );
        
        this.controller.footerModule.setAllDisable();
        
        if(data.isSet() && data.Count > 0) {
            this.listModule.add(null, Setting.ColorSet.Blue.c, data);
        }
        
        if(this.listModule != null)
            this.listModule.setShow();
        this.sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)(sortMode)] + "Entry");
        mLayout.setLabelWidth(
            1f,
            Setting.GenericButton.SortButton.Button.labelDesign,
            this.sortButton.label
        );

        if (seek > 0) {
            prevButton.setDisable(false);
        } else {
            prevButton.setDisable(true);
        }

        if (hasNext) {
            nextButton.setDisable(false);
        } else {
            nextButton.setDisable(true);
        }
    }

    protected override void setShow() {
        base.setShow();
        this.controller.infomationModule.set(
            "ListCountFormat", 
            new string[]{ 
                this.count.ToString(), 
                (this.count > 0 ? mUtil.low(this.seek * Setting.Common.ListMaxCount + 1) : 0).ToString(), 
                this.count < (this.seek + 1) * Setting.Common.ListMaxCount ? this.count.ToString() : ((this.seek + 1) * Setting.Common.ListMaxCount).ToString()
            }
        );

        if (mResource.User.newFriendRequest > 0) {
            controlModule.activeLight(ModeData.ControlMode.Recieve);
        }
    }

    protected override void setUpdate(ModeData.ControlMode mode) {
        base.setUpdate(mode);
        
        this.listModule = ScrollListModule.Initialize(
            ID + seek.ToString() + sortMode.ToString(), 
            ScrollListModule.Type.FriendUser, 
            this.gameObject, "setSelect", Setting.Common.ScrollView,
            this.contents.transform, new Vector3(400f, 640f, 0f), controller, true
        ).setGesture(gameObject, "setGesture");
        
        if(data.isSet() && data.Count > 0) {
            this.listModule.add(null, Setting.ColorSet.Blue.c, data);
        }

        if(this.listModule != null)
            this.listModule.setShow();

        this.sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)(sortMode)] + "Entry");
        mLayout.setLabelWidth(
            1f,
            Setting.GenericButton.SortButton.Button.labelDesign,
            this.sortButton.label
        );
        
        if (seek > 0) {
            prevButton.setDisable(false);
        } else {
            prevButton.setDisable(true);
        }

        if (hasNext) {
            nextButton.setDisable(false);
        } else {
            nextButton.setDisable(true);
        }
    }

    protected override void setReshow(ModeData.ControlMode mode) {
        base.setReshow(mode);
        this.controller.infomationModule.set(
            "ListCountFormat", 
            new string[]{
                this.count.ToString(), 
                (this.count > 0 ? mUtil.low(this.seek * Setting.Common.ListMaxCount + 1) : 0).ToString(), 
                this.count < (this.seek + 1) * Setting.Common.ListMaxCount ? this.count.ToString() : ((this.seek + 1) * Setting.Common.ListMaxCount).ToString()
            }
        );
    }

    public override void setExit() {
        if (nextButton != null && nextButton.gameObject != null) {
            GameObject.Destroy(nextButton.gameObject);
        }

        if (prevButton != null && prevButton.gameObject != null) {
            GameObject.Destroy(prevButton.gameObject);
        }

        if (sortButton != null && sortButton.gameObject != null) {
            GameObject.Destroy(sortButton.gameObject);
        }
    }

    public void setGesture(int direction){
        if(direction > 0){
            setNext();
        } else if(direction < 0) {
            setPrev();
        }
    }

    public void setPrev() {
        setControl(ModeData.ControlMode.Prev);
    }

    public void setNext() {
        setControl(ModeData.ControlMode.Next);
    }

    public void setSort() {
        setControl(ModeData.ControlMode.Sort);
    }
    
    public void setSelect(string uri) {
        if(string.IsNullOrEmpty(uri)) return;
        selectUri = uri;
        WindowController.Init("UserInfomation", new UserInfomationWindow(
            gameObject,
            "setSelectConfimation",
            Localization.Get("ColBattleRequestConfimation"),
            data.data[selectUri],
            new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
            (data.data[selectUri].data.Has("Favorite") && data.data[selectUri].data.GetInt("Favorite") > 0 ? new mButton("fab", Localization.Get("Out"), "MinusIcon") : new mButton("fab", Localization.Get("Register"), "StarIcon")),
            new mButton("no", Localization.Get("NO"), "CloseIcon")
        ), WindowController.WindowOption.Show);
    }

    public void setSelectConfimation(string mode) {
        if (mode == "no") return;
        
        if(mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0) {
            foreach(NetworkData.UserData userData in mResource.NetworkController.data.userList) {
                if(data.data[selectUri].ID == userData.ID) {
                    mResource.Thread.main = showError("AlreadyExistMatching");
                    return;
                }
            }
        }
        
        mResource.Instance.Disable();
        this.controller.nowPage.isPushCancel = true;
        
        if(mode == "fab") {
            mResource.Thread.main = setEntryCheck(selectUri);
        } else {
            mResource.Thread.main = setSelectPreCalc(selectUri);
        }
    }

    public IEnumerator setEntryCheck(string uri) {
        
        try {
            
            this.query = new KiiQuery(KiiClause.Equals("ID", data.data[selectUri].ID));
            this.query.Limit = 1;
            
            KiiWrapperResult r = KiiWrapper.Bucket(mResource.Mode.get<string>("MediaID") + Setting.Bucket.App.UserList, KiiWrapper.SaveLevel.SaveAndKeep).Query(
                this.query, "", ModeData.SortMode.None);
                
            foreach(KiiWrapperObject obj in r) {
                if(Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID")) == obj.GetString("EventID")) {
                    if(obj.Has("Favorite") && obj.GetInt("Favorite") > 0)
                        obj["Favorite"] = 0;
                    else
                        obj["Favorite"] = 1;
                    obj.Save(KiiWrapper.SaveLevel.Save);
                }
            }
            
        } catch(System.Exception e) {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        if (!isError) {
            mResource.Thread.main = setEntryCheckEnd();
        }
    }

    public IEnumerator setEntryCheckEnd() {
        
        mResource.Instance.Enable(false);
        
        WindowController.Init("EntryWindow", new ErrorWindow(
            this.gameObject, "setEntryCheckConfimationEnd", 
            Localization.Get("Confimation"), 
            string.Format((data.data[selectUri].data.Has("Favorite") && data.data[selectUri].data.GetInt("Favorite") > 0 ? Localization.Get("MediaEntryUnCheck") : Localization.Get("MediaEntryCheck")), data.data[selectUri].userName),
        
            new mButton("close", Localization.Get("OK"), "SubmitIcon")
        ), WindowController.WindowOption.Show);
        
        yield return null;
    }

    public void setEntryCheckConfimationEnd(string mode) {
        this.controller.reloadModule();
    }

    public IEnumerator setSelectPreCalc(string uri) {
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            mResource.Thread.main = loadError("network related exception");
            yield break;
        }
        
        if(!PhotonNetwork.connected && mResource.NetworkController.Connect(false)) {
            while(!PhotonNetwork.insideLobby) {
                yield return null;
                if(isError) {
                    mResource.Thread.main = Error(Localization.Get("Invalid Data"));
                    yield break;
                }
            }
        }

        mResource.Thread.load = setSelectCalc(uri);
    }

    public IEnumerator setSelectCalc(string uri) {
        if(!PhotonNetwork.inRoom) {
            if(mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSingle, false, Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID")), false)) {
                while(mResource.NetworkController.inRoomProcess) {
                    yield return null;
                    if(isError) {
                        mResource.Thread.main = Error(Localization.Get("Can't go into room"));
                        yield break;
                    }
                }
            } else {
                mResource.Thread.main = setSelectEnd(uri);
                yield break;
            }
            PhotonNetwork.room.visible = false;
        }

        isCantInterrupt = true;
        try {
			KiiWrapperUser u = KiiWrapperUser.FindUserByUserName( data.data[selectUri].ID );
            if( u != null ) {
                KiiWrapperTopic topic = u.topic( Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save);
                if(topic != null)
                {
                    topic.SendMessage (
                        ModeData.Mode.Play_Col_Single_UserSelect,
                        string.Format(Localization.Get("ColBattleSubject"), mResource.User.name),
                        string.Format(Localization.Get("ColBattleRequest"), mResource.User.name),
                        mResource.NetworkController.room.name,
                        mResource.Mode.get<string>("MediaID")
                    );
                } else {
                    throw new System.Exception();
                }
            }
        } catch(System.Exception e) {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        
        if(!isExist())
            yield break;
        
        if (!isError) {
            mResource.Thread.main = setSelectEnd(uri);
        }
    }

    public IEnumerator setSelectEnd(string uri) {

        if(PhotonNetwork.isMasterClient) {
            mResource.NetworkController.data.addTeam(mResource.User.ID, 1);
        }
        
        if(!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID"))) {
            this.locationList.Remove(mResource.Mode.get<string>("ReplaceID"));
            mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID"));
        }

        mResource.NetworkController.data.addUser(data.data[selectUri].ID);
        mResource.NetworkController.data.addID(data.data[selectUri].ID);
        mResource.NetworkController.data.setCharaData(data.data[selectUri].ID, data.data[selectUri]);
        mResource.NetworkController.data.addTeam(data.data[selectUri].ID, (mResource.Mode.get<int>("SetNumber") >= 3 ? 2 : 1));
        
        this.locationList[data.data[selectUri].ID] = (mResource.Mode.get<int>("SetNumber"));

        if(this.locationList.Count > 0) {
            List<string> tmpArray = new List<string>();
            foreach(KeyValuePair<string, int> tmp in locationList) {
                tmpArray.Add(tmp.Key + "." + tmp.Value);
            }
            mResource.Mode.set("LocationList", string.Join(",", tmpArray.ToArray()), 2);
        }

        foreach (KiiWrapperObject obj in idList) {
            if (obj.GetString("ID") == data.data[selectUri].ID) {
                if(mResource.Mode.get<int>("SetNumber") >= 3)
                    mResource.Mode.set("MultiUserPhoneEnemy0" + (mResource.Mode.get<int>("SetNumber") - 2), obj.GetString("Phone"), 2);
                else
                    mResource.Mode.set("MultiUserPhoneMe0" + (mResource.Mode.get<int>("SetNumber")), obj.GetString("Phone"), 2);
                break;
            }
        }
        
        isCantInterrupt = false;
        mResource.Instance.Enable(false);

        WindowController.Init("Selected", new ErrorWindow(
            this.gameObject, "setSelectEndConfimation", 
            Localization.Get("Confimation"), 
            string.Format(Localization.Get("ColBattleRequestSent"), data.data[selectUri].userName),
            new mButton("exit", Localization.Get("CLOSE"), "CloseIcon")
        ), WindowController.WindowOption.Show);

        yield return null;
    }

    public void setSelectEndConfimation(string mode) {
        mResource.Mode.set("CharaData_" + mResource.Mode.get<int>("SetNumber"), data.data[selectUri].Uri, 2);
        this.controller.backModule(2);
    }

    public override void setControl(ModeData.ControlMode mode) {
        
        if(
            mResource.Status.anime() ||
            !mResource.Status.chk(Setting.Flag.Control.Enable)
        ) return;

        if(mode == ModeData.ControlMode.None) return;

        if(mode == ModeData.ControlMode.Sort) {
            if(sortMode == ModeData.SortMode.Name) {
                sortMode = ModeData.SortMode.Time;
            } else if(sortMode == ModeData.SortMode.Time) {
                sortMode = ModeData.SortMode.Favorite;
            } else {
                sortMode = ModeData.SortMode.Name;
            }
            
            mResource.Mode.setting.SortModeMulti = sortMode;
            PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeMulti"), (int)sortMode);
            PlayerPrefs.Save();
            
            this.update(mode);
        }
        
        if(mode == ModeData.ControlMode.Next) {
            if (!hasNext) {
                return;
            }

            seek++;
            mResource.Mode.set("ListSeekCount", seek);

            this.update(mode);
        }
        
        if(mode == ModeData.ControlMode.Prev) {
            if (seek <= 0) {
                return;
            }

            seek--;
            mResource.Mode.set("ListSeekCount", seek);
            
            this.update(mode);
        }
        
        if(mode == ModeData.ControlMode.New) {
            this.controller.loadModule(ModeData.Mode.Other_Friend_Register);
            return;
        }
        
        if(mode == ModeData.ControlMode.Send) {
            this.controller.loadModule(ModeData.Mode.Other_Friend_Request_SendList);
            return;
        }
        
        if(mode == ModeData.ControlMode.Recieve) {
            this.controller.loadModule(ModeData.Mode.Other_Friend_Request_ReceiveList);
            return;
        }
        
        if(mode == ModeData.ControlMode.Back) {
            this.controller.backModule();
            return;
        }
    }

    public override void setCancel(string ID, string Name){
        mResource.NetworkController.data.clearUser(ID);
        
        WindowController.Init("Canecel", new ErrorWindow(
            gameObject,
            "close",
            Localization.Get("Confimation"),
            string.Format(Localization.Get("CancelMatching"), Name),
            new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
        ), WindowController.WindowOption.Show);
    }

    protected override IEnumerator setInit(bool overwrite) {

        try {
            string eventID = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID", string.Empty));
            if(sortMode == ModeData.SortMode.Favorite) {
                this.query = new KiiQuery(KiiClause.And(
                    KiiClause.Equals("EventID", eventID),
                    KiiClause.GreaterThan("Favorite", 0)
                ));
            } else {
                this.query = new KiiQuery(KiiClause.Equals("EventID", eventID));
            }
            this.query.SortByDesc("_modified");
            this.query.Limit = Setting.Common.LoadMaxCount;

            KiiWrapperBucket bucket = KiiWrapper.Bucket(
                mResource.Mode.get<string>("MediaID", string.Empty) + Setting.Bucket.App.UserList,
                KiiWrapper.SaveLevel.SaveAndKeep
            );

            this.idList = bucket.Query(this.query, "MyList", ModeData.SortMode.None);

            count = idList.Count;
            if (idList.Count > 0) {
                Debug.Log(idList.Count);

                result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);

                List<KiiClause> clauseList = new List<KiiClause>();
                foreach(KiiWrapperObject obj in idList) {
                    clauseList.Add(KiiClause.Equals("ID", obj.GetString("ID")));
                }
                if(clauseList.Count > 0) {
                    KiiClause[] clauses = clauseList.ToArray();

                    this.query = new KiiQuery(KiiClause.And(
                        KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
                        KiiClause.NotEquals("ID", mResource.User.ID),
                        KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
                        KiiClause.Or(
                           clauses
                        )
                    ));
                    this.query.Limit = Setting.Common.LoadMaxCount;

                    result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.SaveAndKeep).Query(this.query, "", ModeData.SortMode.None);
                }

                foreach (KiiWrapperObject r1 in result) {
                    foreach (KiiWrapperObject r2 in idList) {
                        if (r1.GetString("ID") == r2.GetString("ID")) {
                            r1["Favorite"] = r2.GetInt("Favorite");
                            break;
                        }
                    }
                }

                result.Sort(sortMode);
                data = new UserListData(result, 100);
                
                foreach(KeyValuePair<string, CharaData> tmp in data.data) {
                    foreach(KiiWrapperObject idData in idList){
                        if(tmp.Key == idData.GetString("ID")) {
                            tmp.Value.phoneNumber = idData.GetString("Phone");
                            break;
                        }
                    }
                }
                
            } else {
                data = default(UserListData);
            }

            this.setInitEndProcess();
        } catch (System.Exception e) {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        if (!isError) {
            mResource.Thread.main = setInitEnd(overwrite);
        }
    }

    protected IEnumerator showError(string text) {
        
        isCantInterrupt = false;
        mResource.Instance.Enable(false);
        
        WindowController.Init("InputError", new ErrorWindow(
            gameObject,
            "close",
            Localization.Get("ERROR"),
            Localization.Get(text),
            new mButton("Close", Localization.Get("CLOSE"))
        ), WindowController.WindowOption.Show);
        
        yield return null;
    }
    
    protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite) {
        
        try {
            string eventID = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID", string.Empty));
            if(sortMode == ModeData.SortMode.Favorite) {
                this.query = new KiiQuery(KiiClause.And(
                    KiiClause.Equals("EventID", eventID),
                    KiiClause.GreaterThan("Favorite", 0)
                ));
            } else {
                this.query = new KiiQuery(KiiClause.Equals("EventID", eventID));
            }
            this.query.SortByDesc("_modified");
            this.query.Limit = Setting.Common.LoadMaxCount;
            
            KiiWrapperBucket bucket = KiiWrapper.Bucket(
                mResource.Mode.get<string>("MediaID", string.Empty) + Setting.Bucket.App.UserList,
                KiiWrapper.SaveLevel.SaveAndKeep
            );

            this.idList = bucket.Query(this.query, "MyList", ModeData.SortMode.None);
            
            KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
            
            count = idList.Count;
            if (idList.Count > 0) {

                result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
                
                List<KiiClause> clauseList = new List<KiiClause>();
                foreach(KiiWrapperObject obj in idList) {
                    clauseList.Add(KiiClause.Equals("ID", obj.GetString("ID")));
                }
                if(clauseList.Count > 0) {
                    KiiClause[] clauses = clauseList.ToArray();
                    
                    this.query = new KiiQuery(KiiClause.And(
                        KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
                        KiiClause.NotEquals("ID", mResource.User.ID),
                        KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
                        KiiClause.Or(
                            clauses
                        )
                    ));
                    this.query.Limit = Setting.Common.LoadMaxCount;

                    result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.SaveAndKeep).Query(this.query, "", ModeData.SortMode.None);
                }

                foreach (KiiWrapperObject r1 in result) {
                    foreach (KiiWrapperObject r2 in idList) {
                        if (r1.GetString("ID") == r2.GetString("ID")) {
                            r1["Favorite"] = r2.GetInt("Favorite");
                            break;
                        }
                    }
                }

                result.Sort(sortMode);
                data = new UserListData(result, 100);
                
                foreach(KeyValuePair<string, CharaData> tmp in data.data) {
                    foreach(KiiWrapperObject idData in idList){
                        if(tmp.Key == idData.GetString("ID")) {
                            tmp.Value.data["Favorite"] = idData.GetInt("Favorite");
                            tmp.Value.phoneNumber = idData.GetString("Phone");
                            break;
                        }
                    }
                }
            } else {
                data = default(UserListData);
            }

            this.setReloadEndProcess();
        } catch (System.Exception e) {
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        if (!isError) {
            mResource.Thread.main = setReloadEnd(mode, overwrite);
        }
    }
}
