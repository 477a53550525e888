/*
 * Lists the users registered for the current media event, page by page, and lets the player either
 * toggle a user's Favorite flag or pick that user for a session slot. setInit and setReload build
 * data from two queries: the event's user-list bucket, then the matching user metadata. setFrame
 * and setContents restore the page index, sort mode and slot map and then draw the list and
 * buttons. Picking a row opens a window whose answer starts a chain of coroutines, each passed to
 * mResource.Thread. The room chain runs setSelectPreCalc, setSelectCalc, then setSelectEnd. Every
 * step reads the entry at selectUri, which setSelect stores first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
public class PlayColSessionUserMediaEntryMD : PageModule
{
	/// <summary>
	/// Built by setInit/setReload from the sorted metadata; its data dictionary is indexed by the
	/// string the list passes to setSelect, and its keys are matched against ID values when phone
	/// numbers are attached.
	/// </summary>
	public UserListData data;
	public ScrollListModule listModule;
	/// <summary>
	/// Raw rows from the event user-list bucket; they carry each user's Favorite and Phone values
	/// and are read again in setSelectEnd to find the chosen user's Phone.
	/// </summary>
	public KiiWrapperResult idList;
	/// <summary>
	/// Key of the row chosen in setSelect; every later step of both the favorite flow and the room
	/// flow reads data.data[selectUri], so it must be set before they run.
	/// </summary>
	public string selectUri;
	protected string delID;
	/// <summary>
	/// Number of idList rows, not of displayed rows; metadata filtering in setInit can leave fewer
	/// entries than this.
	/// </summary>
	public int count;
	/// <summary>
	/// Zero-based page index, saved as the mode value "ListSeekCount" and folded into the list
	/// module ID.
	/// </summary>
	private int seek;
	/// <summary>
	/// Gates both the Next control and the enabled state of the next button.
	/// </summary>
	private bool hasNext;
	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;
	/// <summary>
	/// Maps a user ID to the slot number ("SetNumber") that user was placed in, and is
	/// round-tripped through the mode value "LocationList".
	/// </summary>
	public Dictionary<string,int> locationList;
	public ModeData.SortMode sortMode = ModeData.SortMode.Time;
    public PlayColSessionUserMediaEntryMD():base(){}
	protected override void initData ()
	{
		base.initData("PlayColSessionUserMediaEntry","ICol", Localization.Get("PlayColSessionUserMediaEntryPage"), Localization.Get("ColMode"), false, ModeData.Mode.Other, false, false, true, false, true, new mDefine[0], new mDefine[0]);
	}
	/// <summary>
	/// Restores paging, sort and slot state before setContents, which needs seek and sortMode to
	/// build the list ID.
	/// </summary>
	protected override void setFrame ()
	{
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject,this.transform,controller,Setting.PlayCol.LeftMenu,Setting.PlayCol.RightMenu);
		sortMode = mResource.Mode.setting.SortModeMulti;
		seek = mResource.Mode.now<int>("ListSeekCount",0);
		locationList = new Dictionary<string,int>();
		// Parses "id.slot,id.slot" pairs, e.g. "a.3,b.1" gives {a:3, b:1}; if an ID repeats, the
		// first slot wins, and every entry needs a '.' followed by an integer for int.Parse.
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList"))){
			string[] tmps = mResource.Mode.get<string>("LocationList").Split(","[0]);
			foreach(string tmp in tmps){
				string[] tmp2 = tmp.Split("."[0]);
				if(!locationList.ContainsKey(tmp2[0])){
					locationList.Add (tmp2[0],int.Parse(tmp2[1]));
				}
			}
		}
		isDemoUnUseCancel = true;
		// Cancel pushes are allowed once the network user list holds more than one user.
		if(mResource.NetworkController.data.userList.size>1){
			controller.nowPage.isPushCancel = true;
		}
	}

	protected override void setContents ()
	{
		base.setContents();
		// The list ID joins ID, seek and sortMode, e.g. ID "P", page 2, Time gives "P2Time", so
		// each page and sort pair gets its own list module.
		listModule = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(), ScrollListModule.Type.FriendUser, this.gameObject, "setSelect",Setting.Common.ScrollView, contents.transform, new Vector3(400,640,0),controller,true).setGesture(this.gameObject,"setGesture");
		// Circle paging buttons are parented to controller.buttonLayer and shifted by the
		// landscape offset when the scene is landscape.
		prevButton = GenericButton.Initialize(0, this.gameObject, "setPrev",Setting.List.Pagenation.PrevButton,Setting.List.Pagenation.PrevButton,null, GenericButton.Mode.Circle,Setting.List.Pagenation.PrevColor,false,controller.buttonLayer.transform,Setting.List.Pagenation.PrevPosition+(mResource.Instance.scene.isLandscape?Setting.List.Pagenation.LandscapePosition:Vector3.zero));
		nextButton = GenericButton.Initialize(0, this.gameObject, "setNext",Setting.List.Pagenation.NextButton,Setting.List.Pagenation.NextButton,null, GenericButton.Mode.Circle,Setting.List.Pagenation.NextColor,false,controller.buttonLayer.transform,Setting.List.Pagenation.NextPosition+(mResource.Instance.scene.isLandscape?Setting.List.Pagenation.LandscapePosition:Vector3.zero));
		nextButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		// Starts with the plain sort-mode name; the label is replaced with the "Entry" variant a
		// few lines below.
		sortButton = GenericButton.Initialize(0, this.gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton,Setting.List.Pagenation.SortColor,false,controller.buttonLayer.transform,Setting.List.Pagenation.SortPosition+(mResource.Instance.scene.isLandscape?Setting.Common.LandscapeOffset:Vector3.zero));
		controller.footerModule.setAllDisable();
		// Rows are added only when data is set and non-empty; otherwise the list is shown empty.
		if(this.data.isSet()&&this.data.Count>0){
			listModule.add(null,Setting.ColorSet.Blue.c,data);
		}
		if(this.listModule!=null){
			listModule.setShow(true);
		}
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode] + "Entry");
		mLayout.setLabelWidth(1,Setting.GenericButton.SortButton.Button.labelDesign,sortButton.label);
		// Previous is enabled only after the first page.
		if(seek>0){
			prevButton.setDisable(false);
		}else{
			prevButton.setDisable(true);
		}
		if(hasNext){
			nextButton.setDisable(false);
		}else{
			nextButton.setDisable(true);
		}
	}
	protected override void setShow (){
		base.setShow ();
		// Header values are total count, first index of the page (through mUtil.low, or 0 when
		// empty), and last index capped at count; e.g. with a ListMaxCount of 20 and seek 1, the
		// cap is 40, so count 30 shows "30" and count 45 shows "40".
		controller.infomationModule.set("ListCountFormat",new string[]{count.ToString(),(count>0?mUtil.low(seek*Setting.Common.ListMaxCount + 1,1):0).ToString(),count<((seek+1)*Setting.Common.ListMaxCount)?count.ToString():((seek+1)*Setting.Common.ListMaxCount).ToString()});
		// Lights the Receive control while friend requests are pending.
		if(mResource.User.newFriendRequest>0){
			controlModule.activeLight (ModeData.ControlMode.Recieve);
		}
	}
	/// <summary>
	/// Rebuilds the list for the new seek or sortMode after a Sort, Next or Prev, reusing the
	/// buttons made in setContents instead of creating them again.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode){
		base.setUpdate (mode);
		listModule = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(), ScrollListModule.Type.FriendUser, this.gameObject, "setSelect",Setting.Common.ScrollView, contents.transform, new Vector3(400,640,0),controller,true).setGesture(this.gameObject,"setGesture");
		if(this.data.isSet()&&this.data.Count>0){
			listModule.add(null,Setting.ColorSet.Blue.c,data);
		}
		if(this.listModule!=null){
			listModule.setShow(true);
		}
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode] + "Entry");
		mLayout.setLabelWidth(1,Setting.GenericButton.SortButton.Button.labelDesign,sortButton.label);
		if(seek>0){
			prevButton.setDisable(false);
		}else{
			prevButton.setDisable(true);
		}
		if(hasNext){
			nextButton.setDisable(false);
		}else{
			nextButton.setDisable(true);
		}
	}
	/// <summary>
	/// Only the count header is refreshed on reshow; the list is left as it is.
	/// </summary>
	protected override void setReshow(ModeData.ControlMode mode){
		base.setReshow (mode);
		controller.infomationModule.set("ListCountFormat",new string[]{count.ToString(),(count>0?mUtil.low(seek*Setting.Common.ListMaxCount + 1,1):0).ToString(),count<((seek+1)*Setting.Common.ListMaxCount)?count.ToString():((seek+1)*Setting.Common.ListMaxCount).ToString()});
	}
	/// <summary>
	/// The buttons live under controller.buttonLayer rather than this object, so they are destroyed
	/// here explicitly.
	/// </summary>
	public override void setExit ()
	{
		if(nextButton!=null&&nextButton.gameObject!=null){
			Destroy(nextButton.gameObject);
		}
		if(prevButton!=null&&prevButton.gameObject!=null){
			Destroy(prevButton.gameObject);
		}
		if(sortButton!=null&&sortButton.gameObject!=null){
			Destroy(sortButton.gameObject);
		}
	}
	/// <summary>
	/// Positive swipe direction pages forward, negative pages back, zero does nothing.
	/// </summary>
	public void setGesture(int direction){
		if(direction>0){
			this.setNext ();
		}else if(direction<0){
			this.setPrev ();
		}
	}
	public void setPrev(){
		setControl(ModeData.ControlMode.Prev);
	}
	public void setNext(){
		setControl(ModeData.ControlMode.Next);
	}
	public void setSort(){
		setControl(ModeData.ControlMode.Sort);
	}
	/// <summary>
	/// An empty key is ignored. The middle button reads "Out" when the entry's Favorite is above 0
	/// and "Register" otherwise, and each button's id ("yes", "fab", "no") is passed to
	/// setSelectConfimation.
	/// </summary>
	public void setSelect(string uri){
		if(string.IsNullOrEmpty(uri)){
			return;
		}
		selectUri = uri;
		WindowController.Init(
			"UserInfomation",
			new UserInfomationWindow(this.gameObject,"setSelectConfimation",Localization.Get("ColBattleRequestConfimation"),data.data[selectUri],new mButton("yes",Localization.Get("YES"),"SubmitIcon"),(data.data[selectUri].data.Has ("Favorite") && data.data[selectUri].data.GetInt ("Favorite")>0)?new mButton("fab",Localization.Get("Out"),"MinusIcon"):new mButton("fab",Localization.Get("Register"),"StarIcon"),new mButton("no",Localization.Get("NO"),"CloseIcon")),
			WindowController.WindowOption.Show
		);
	}
	public void setSelectConfimation(string mode){
		if(mode=="no"){
			return;
		}
		// A user already in the current room's user list is refused before any network work
		// starts.
		if(mResource.NetworkController.InRoom && mResource.NetworkController.data.userList!=null && mResource.NetworkController.data.userList.size>0){
			foreach(NetworkData.UserData user in mResource.NetworkController.data.userList){
				if(data.data[selectUri].ID==user.ID){
					mResource.Thread.main = showError("AlreadyExistMatching");
					return;
				}
			}
		}
		// Input stays disabled until the end window or showError re-enables it; "fab" toggles the
		// favorite, and any other answer starts the room flow.
		mResource.Instance.Disable(true);
		this.controller.nowPage.isPushCancel = true;
		if(mode=="fab"){
			mResource.Thread.main = setEntryCheck (selectUri);
		}else{
			mResource.Thread.main = setSelectPreCalc(selectUri);
		}
	}
	/// <summary>
	/// Reads the entry at selectUri, fetches at most one matching row from the event user-list
	/// bucket, and flips Favorite between 0 and 1 only if that row's EventID matches the current
	/// event.
	/// </summary>
	public IEnumerator setEntryCheck(string uri){
		try{
			query = new KiiQuery(KiiClause.Equals("ID",data.data[selectUri].ID));
			query.Limit = 1;
			KiiWrapperResult temp = KiiWrapper.Bucket(mResource.Mode.get<string>("MediaID")+Setting.Bucket.App.UserList,KiiWrapper.SaveLevel.SaveAndKeep).Query(query,string.Empty,ModeData.SortMode.None);
			foreach(KiiWrapperObject tmp in temp){
				if(Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID"))==tmp.GetString("EventID")){
					if(tmp.Has ("Favorite") && tmp.GetInt ("Favorite")>0){
						tmp["Favorite"] = 0;
					}else{
						tmp["Favorite"] = 1;
					}
					tmp.Save(KiiWrapper.SaveLevel.Save);
				}
			}
		}catch(System.Exception e){
			Debug.Log(e.StackTrace);
			// On an exception the localized message is shown through Error and the chain stops.
			mResource.Thread.main=(Error(Localization.Get(e.Message)));
			yield break;
		}
		if(!isError){
			mResource.Thread.main=(setEntryCheckEnd());
		}
	}
	///////////////////////////////
	/// /選択時
	/// ///////////////////////////
	public IEnumerator setEntryCheckEnd(){
		mResource.Instance.Enable(false);
		WindowController.Init(
			"EntryWindow",
			new ErrorWindow(this.gameObject,"setEntryCheckConfimationEnd",Localization.Get("Confimation"),(data.data[selectUri].data.Has ("Favorite") && data.data[selectUri].data.GetInt ("Favorite")>0)?string.Format(Localization.Get("MediaEntryUnCheck"),data.data[selectUri].userName):string.Format(Localization.Get("MediaEntryCheck"),data.data[selectUri].userName),new mButton("close",Localization.Get("OK"),"SubmitIcon")),
			WindowController.WindowOption.Show
		);
		yield return null;
	}
	///////////////////////////////
	/// /選択時
	/// ///////////////////////////
	public void setEntryCheckConfimationEnd(string mode){
		// Reloads so the list is queried again and picks up the changed Favorite value.
		controller.reloadModule();
	}
	/// <summary>
	/// Stops with loadError when there is no network. When Photon is not connected and Connect
	/// accepts, it waits a frame at a time until the lobby is reached, aborting if isError is
	/// raised. The room step then runs on Thread.load.
	/// </summary>
	public IEnumerator setSelectPreCalc(string uri){
		if(Application.internetReachability == NetworkReachability.NotReachable){
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}
		if(!PhotonNetwork.connected){
			if(mResource.NetworkController.Connect (false)){
				while(!PhotonNetwork.insideLobby){
					yield return null;
					if(isError){
						mResource.Thread.main = Error(Localization.Get("Invalid Data"));
						yield break;
					}
				}
			}
		}
		mResource.Thread.load=(setSelectCalc(uri));
	}
	public IEnumerator setSelectCalc(string uri){
		// Outside a room, a ColSession room for the event is created and awaited frame by frame.
		// If CreateRoom refuses, the flow skips straight to setSelectEnd without sending any
		// message.
		if(!PhotonNetwork.inRoom){
			if(mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSession,false,Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID")),false))
			{
				while(mResource.NetworkController.inRoomProcess)
				{
					yield return null;
					if(isError){
						mResource.Thread.main = Error(Localization.Get("Can't go into room"));
						yield break;
					}
				}
			}else{
				mResource.Thread.main=(setSelectEnd(uri));
				yield break;
			}
			// The newly created room is hidden from listings.
			PhotonNetwork.room.visible = false;
		}
		// Interruption is blocked from here until setSelectEnd or showError clears it.
		isCantInterrupt = true;
		try{
			// The invitation carries the room name and MediaID. A missing topic throws into the
			// catch and shows an error, while a user not found sends nothing and still continues.
			KiiWrapperUser u = KiiWrapperUser.FindUserByUserName(data.data[selectUri].ID);
			if(u!=null){
				KiiWrapperTopic topic = u.topic(Setting.Bucket.Topic.UserTopic,KiiWrapper.SaveLevel.Save);
				if(topic!=null){
					topic.SendMessage(ModeData.Mode.Play_Col_Session_UserSelect,string.Format(Localization.Get("ColBattleSubject"),mResource.User.name),string.Format(Localization.Get("ColBattleRequest"),mResource.User.name),mResource.NetworkController.room.name,mResource.Mode.get<string>("MediaID"));
				}else{
					throw new System.Exception();
				}
			}
		}catch(System.Exception e){
			Debug.Log(e.StackTrace);
			mResource.Thread.main=(Error(Localization.Get(e.Message)));
			yield break;
		}
		// The chain ends quietly when isExist() reports false.
		if(!isExist ()){
			yield break;
		}
		if(!isError){
			mResource.Thread.main=(setSelectEnd(uri));
		}
	}
	public IEnumerator setSelectEnd(string uri){
		// The master client places its own user in team 1.
		if(PhotonNetwork.isMasterClient){
			mResource.NetworkController.data.addTeam(mResource.User.ID,1);
		}
		// When "ReplaceID" is set, the user previously in that place is dropped from both
		// locationList and the network data.
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID"))){
			locationList.Remove(mResource.Mode.get<string>("ReplaceID"));
			mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID"));
		}
		mResource.NetworkController.data.addUser(data.data[selectUri].ID);
		mResource.NetworkController.data.addID(data.data[selectUri].ID);
		mResource.NetworkController.data.setCharaData(data.data[selectUri].ID,data.data[selectUri]);
		// Slots 3 and above go to team 2, lower slots to team 1.
		mResource.NetworkController.data.addTeam(data.data[selectUri].ID,(mResource.Mode.get<int>("SetNumber")>=3)?2:1);
		locationList[data.data[selectUri].ID] = mResource.Mode.get<int>("SetNumber");
		// Writes locationList back in the same "id.slot" comma-joined form that setFrame parses.
		if(locationList.Count>0){
			List<string> tmpArray = new List<string>();
			foreach(var tmp in locationList){
				tmpArray.Add (tmp.Key+"."+tmp.Value);
			}
			mResource.Mode.set("LocationList",string.Join(",",tmpArray.ToArray()),2);
		}
		foreach(KiiWrapperObject obj in idList){
			if(obj.GetString("ID")!=data.data[selectUri].ID){continue;}
			// The phone number is stored under a per-slot key: slot 4 gives
			// "MultiUserPhoneEnemy02" and slot 2 gives "MultiUserPhoneMe02". Only the first
			// matching idList row is used.
			if(mResource.Mode.get<int>("SetNumber")>=3){
				mResource.Mode.set("MultiUserPhoneEnemy0"+(mResource.Mode.get<int>("SetNumber")-2),obj.GetString("Phone"),2);
			}else{
				mResource.Mode.set("MultiUserPhoneMe0"+mResource.Mode.get<int>("SetNumber"),obj.GetString("Phone"),2);
			}
			break;
		}
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init(
			"Selected",
			new ErrorWindow(this.gameObject,"setSelectEndConfimation",Localization.Get("Confimation"),string.Format(Localization.Get("ColBattleRequestSent"),data.data[selectUri].userName),new mButton("exit",Localization.Get("CLOSE"),"CloseIcon")),
			WindowController.WindowOption.Show
		);
		yield return null;
	}
	///////////////////////////////
	/// /選択時
	/// ///////////////////////////
	public void setSelectEndConfimation(string mode){
		mResource.Mode.set("CharaData_"+mResource.Mode.get<int>("SetNumber"),this.data.data[selectUri].Uri,2);
		controller.backModule(2);
	}
	public override void setControl(ModeData.ControlMode mode){
		// Controls are ignored during animation or while the control-enable flag is off.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)){
			return;
		}
		if(mode == ModeData.ControlMode.None){return;}
		if(mode == ModeData.ControlMode.Sort){
			// Sort cycles Name to Time to Favorite to Name; any other current mode falls back to
			// Name. The choice is kept in the settings and in PlayerPrefs under a sha256-hashed
			// key.
			if(this.sortMode==ModeData.SortMode.Name){
				this.sortMode = ModeData.SortMode.Time;
			}else if(this.sortMode==ModeData.SortMode.Time){
				this.sortMode = ModeData.SortMode.Favorite;
			}else{
				this.sortMode = ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeMulti = this.sortMode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeMulti"),(int)this.sortMode);
			PlayerPrefs.Save();
			update (mode);
		}
		if(mode == ModeData.ControlMode.Next){
			// Next does nothing without a next page, and Prev does nothing on page 0; otherwise
			// the new seek is saved before updating.
			if(!hasNext){
				return;
			}
			this.seek ++;
			mResource.Mode.set("ListSeekCount",seek);
			update (mode);
		}
		if(mode == ModeData.ControlMode.Prev){
			if(seek<=0){
				return;
			}
			this.seek--;
			mResource.Mode.set("ListSeekCount",seek);
			update(mode);
		}
		if(mode == ModeData.ControlMode.New){
			controller.loadModule(ModeData.Mode.Other_Friend_Register);
		}
		if(mode == ModeData.ControlMode.Send){
			controller.loadModule(ModeData.Mode.Other_Friend_Request_SendList);
		}
		if(mode == ModeData.ControlMode.Recieve){
			controller.loadModule(ModeData.Mode.Other_Friend_Request_ReceiveList);
		}
		if(mode == ModeData.ControlMode.Back){
			controller.backModule();
		}
	}
	/// <summary>
	/// Removes the cancelled user from the network data and tells the player who cancelled.
	/// </summary>
	public override void setCancel (string ID, string Name)
	{
		mResource.NetworkController.data.clearUser(ID);
		WindowController.Init(
			"Canecel",
			new ErrorWindow(this.gameObject,"close",Localization.Get("Confimation"),string.Format(Localization.Get("CancelMatching"),Name),new mButton("close",Localization.Get("CLOSE"),"CloseIcon")),
			WindowController.WindowOption.Show
		);
	}
	///////////////////////////////
	/// /初期表示時
	/// ///////////////////////////
	protected override IEnumerator setInit(bool overwrite){
		try{
			string eventID = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID",string.Empty));
			if(sortMode == ModeData.SortMode.Favorite){
				query = new KiiQuery(KiiClause.And(KiiClause.Equals("EventID",eventID),KiiClause.GreaterThan("Favorite",0)));
			}else{
				query = new KiiQuery(KiiClause.Equals("EventID",eventID));
			}
			query.SortByDesc("_modified");
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapper.Bucket(mResource.Mode.get<string>("MediaID",string.Empty) + Setting.Bucket.App.UserList,KiiWrapper.SaveLevel.SaveAndKeep);
			idList = bucket.Query(query,"MyList",ModeData.SortMode.None);
			count = idList.Count;
			if(idList.Count>0){
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save,ModeData.SortMode.None);
				List<KiiClause> clauseList = new List<KiiClause>();
				foreach(KiiWrapperObject o in idList){
					clauseList.Add(KiiClause.Equals("ID",o.GetString("ID")));
				}
				if(clauseList.Count>0){
					KiiClause[] clauses = clauseList.ToArray();
					query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID",mUtil.sha256(Setting.InitUserData.GuestID)),KiiClause.NotEquals("ID",mResource.User.ID),KiiClause.LessThanOrEqual("Version",mResource.Instance.scene.AppVersion),KiiClause.Or(clauses)));
					query.Limit=Setting.Common.LoadMaxCount;
					result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta,KiiWrapper.SaveLevel.SaveAndKeep).Query(query,string.Empty,ModeData.SortMode.None);
				}
				// Favorite is copied from idList onto each metadata row so that sorting by
				// Favorite and the select window can see it.
				foreach(KiiWrapperObject o in result){
					foreach(KiiWrapperObject t in idList){
						if(o.GetString("ID")==t.GetString("ID")){
							o["Favorite"] = t.GetInt("Favorite");
							break;
						}
					}
				}
				result.Sort(sortMode);
				// Phone numbers from idList are attached after the entries are built, matched by
				// key.
				data = new UserListData (result,100);
				foreach(var tmp in data.data){
					foreach(KiiWrapperObject o in idList){
						if(tmp.Key==o.GetString("ID")){
							tmp.Value.phoneNumber = o.GetString("Phone");
							break;
						}
					}
				}
			}else{
				// With no event rows, an empty list is built and count stays 0.
				data = new UserListData ();
			}
			setInitEndProcess();
		}
		catch(System.Exception e){
			Debug.Log(e.StackTrace);
			mResource.Thread.main=(Error(Localization.Get(e.Message)));
			yield break;
		}
		if(!isError){
			mResource.Thread.main=(setInitEnd(overwrite));
		}
	}
	/////////////////////////////////
	/// /Selected時
	/// //////////////////////////////
	protected IEnumerator showError (string text)
	{
		isCantInterrupt = false;
		mResource.Instance.Enable (false);
		WindowController.Init (
			"InputError", 
			new ErrorWindow (this.gameObject, "close", Localization.Get ("ERROR"), Localization.Get (text), new mButton ("Close", Localization.Get ("CLOSE"))),
			WindowController.WindowOption.Show
			);
		yield return null;
	}
	/////////////////////////////////////
	/// /Back時
	/// //////////////////////////////////
	protected override IEnumerator setReload (ModeData.ControlMode mode, bool overwrite)
	{
		try{
			string eventID = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID",string.Empty));
			if(sortMode == ModeData.SortMode.Favorite){
				query = new KiiQuery(KiiClause.And(KiiClause.Equals("EventID",eventID),KiiClause.GreaterThan("Favorite",0)));
			}else{
				query = new KiiQuery(KiiClause.Equals("EventID",eventID));
			}
			query.SortByDesc("_modified");
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapper.Bucket(mResource.Mode.get<string>("MediaID",string.Empty) + Setting.Bucket.App.UserList,KiiWrapper.SaveLevel.SaveAndKeep);
			idList = bucket.Query(query,"MyList",ModeData.SortMode.None);
			count = idList.Count;
			if(idList.Count>0){
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save,ModeData.SortMode.None);
				List<KiiClause> clauseList = new List<KiiClause>();
				foreach(KiiWrapperObject o in idList){
					clauseList.Add(KiiClause.Equals("ID",o.GetString("ID")));
				}
				if(clauseList.Count>0){
					KiiClause[] clauses = clauseList.ToArray();
					query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID",mUtil.sha256(Setting.InitUserData.GuestID)),KiiClause.NotEquals("ID",mResource.User.ID),KiiClause.LessThanOrEqual("Version",mResource.Instance.scene.AppVersion),KiiClause.Or(clauses)));
					query.Limit=Setting.Common.LoadMaxCount;
					result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta,KiiWrapper.SaveLevel.SaveAndKeep).Query(query,string.Empty,ModeData.SortMode.None);
				}
				foreach(KiiWrapperObject o in result){
					foreach(KiiWrapperObject t in idList){
						if(o.GetString("ID")==t.GetString("ID")){
							o["Favorite"] = t.GetInt("Favorite");
							break;
						}
					}
				}
				result.Sort(sortMode);
				data = new UserListData (result,100);
				foreach(var tmp in data.data){
					foreach(KiiWrapperObject o in idList){
						if(tmp.Key==o.GetString("ID")){
							tmp.Value.phoneNumber = o.GetString("Phone");
							break;
						}
					}
				}
			}else{
				data = new UserListData ();
			}
			setReloadEndProcess();
		}
		catch(System.Exception e){
			mResource.Thread.main=(Error(Localization.Get(e.Message)));
			yield break;
		}
		if(!isError){
			mResource.Thread.main=(setReloadEnd(mode,overwrite));
		}
	}
}
