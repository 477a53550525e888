/*
 * Lists nearby users found by a cloud geo query, pages and sorts them, and sends a match invite to
 * the chosen user. setInit runs the query once and filters the rows into result. setReload only
 * re-sorts that same result, and setContents and setUpdate rebuild the scroll list and pagination
 * buttons from data and seek. Choosing a user starts a chain that runs in order: setSelect,
 * setSelectConfimation, setSelectPreCalc, setSelectCalc, then setSelectEnd. That chain joins or
 * creates a hidden room, posts the invite to the user's topic and records the user in network data
 * and the slot map kept under "LocationList".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayColSingleUserLocationMD : PageModule {

	/// <summary>
	/// Paged list built from result with 20 passed as its size argument; data.data is indexed by
	/// the uri passed to setSelect.
	/// </summary>
	public UserListData data;
	public ScrollListModule listModule;
	/// <summary>
	/// Raw query rows before filtering; result holds only the rows that pass every skip rule in
	/// setInit.
	/// </summary>
	public KiiWrapperResult idList;
	/// <summary>
	/// Key into data.data set by setSelect, then read by every later step of the invite chain and
	/// by setSelectEndConfimation, so it must be set before any of them run.
	/// </summary>
	public string selectUri;
	protected string delID;
	public int count;
	public ModeData.SortMode sortMode = ModeData.SortMode.Time;
	/// <summary>
	/// Zero-based page index, persisted under "ListSeekCount" and folded into the list module ID.
	/// </summary>
	int seek;
	bool hasNext;
	GenericButton prevButton;
	GenericButton nextButton;
	GenericButton sortButton;
	/// <summary>
	/// Maps user ID to slot number; it is stored as comma-joined "ID.number" pairs, for example
	/// {u1:2, u3:4} becomes "u1.2,u3.4".
	/// </summary>
	public Dictionary<string,int> locationList;

	protected override void initData(){
		base.initData(
			"PlayColSingleUserLocation",
			"ICol",
			Localization.Get ("PlayColSingleUserLocationPage"),
			Localization.Get ("ColMode"),
			false,
			ModeData.Mode.Other,
			false,
			false,
			true,
			false,
			true
		);
	}

	protected override void setFrame(){
		base.setFrame();

		// Make Info
		controller.infomationModule.sub(pageName);

		// Control Module
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
		// Restores the saved sort mode and page index; the page defaults to 0 when none is stored.
		sortMode = mResource.Mode.setting.SortModeLocation;
		seek = mResource.Mode.now<int>("ListSeekCount", 0);

		locationList = new Dictionary<string, int>();
		// Parses the stored pairs back into the map; for a repeated ID the first entry wins, and
		// each entry needs a dot followed by an integer or the split or the parse throws.
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList", null))){
			string[] ary = mResource.Mode.get<string>("LocationList", null).Split(",".ToCharArray());
			foreach(string distinct in ary){
				string[] distinctary = distinct.Split(".".ToCharArray());
				if(!locationList.ContainsKey(distinctary[0])){
					locationList.Add(distinctary[0], int.Parse(distinctary[1]));
				}
			}
		}

		isDemoUnUseCancel = true;

		// With more than one user already in the network list, the page is flagged so a push
		// cancels it.
		if(mResource.NetworkController.data.userList.size > 1){
			controller.nowPage.isPushCancel = true;
		}
	}

	protected override void setContents(){
		base.setContents();
		// The ID combines page ID, seek and sort mode, so each page and sort pair gets its own
		// list module.
		listModule = ScrollListModule.Initialize(this.ID+seek.ToString()+sortMode.ToString(), ScrollListModule.Type.FriendUser, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f,640f,0f),controller).setGesture(gameObject,"setGesture");

		// Buttons are parented to the controller's button layer rather than this page, which is
		// why setExit destroys them by hand.
		prevButton = GenericButton.Initialize(0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton = GenericButton.Initialize(0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		sortButton = GenericButton.Initialize(0, gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero) );

		controller.footerModule.setAllDisable();

		// Rows are added only when data is set and non-empty, so an empty result shows an empty
		// list.
		if(data.isSet() && data.Count > 0){
			listModule.add(null, Setting.ColorSet.Blue.c, data);
		}
		if(listModule != null){
			listModule.setShow(true);
		}

		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1,Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		// Prev is enabled only past the first page.
		if(seek > 0){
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

	protected override void setShow(){
		base.setShow();

		// Fills total, first and last shown index; with ListMaxCount 20, seek 1 and count 45 the
		// last index is 40, and with count 30 it is 30; the first index is seek*ListMaxCount+1
		// passed through mUtil.low, or 0 when count is 0.
		controller.infomationModule.set("ListCountFormat", new string[]{count.ToString(),(count > 0 ? mUtil.low(seek*Setting.Common.ListMaxCount+1,1): 0).ToString(),(count < (seek+1)*Setting.Common.ListMaxCount ? count.ToString() : ((seek+1)*Setting.Common.ListMaxCount).ToString())});

		// When location access is off, an error window opens whose buttons call back into
		// iosNotificationSetting.
		if(!Input.location.isEnabledByUser){
			WindowController.Init("RandomConfimation", new ErrorWindow(gameObject,"iosNotificationSetting",Localization.Get("ERROR"),Localization.Get("IOSLocationSetting"),new mButton("setting",Localization.Get("OtherSettingPage"),"SettingIcon"),new mButton("close",Localization.Get("Back"),"BackIcon")), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// "setting" opens the Android location-source settings through a JNI intent on the current
	/// activity; every mode then leaves the page.
	/// </summary>
	public void iosNotificationSetting(string mode){
		if(mode == "setting"){
			AndroidJavaClass intentClass = new AndroidJavaClass("android.provider.Settings");
			string ACTION_LOCATION_SOURCE_SETTINGS = intentClass.GetStatic<string>("ACTION_LOCATION_SOURCE_SETTINGS");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject mainActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject intentObj = new AndroidJavaObject("android.content.Intent", ACTION_LOCATION_SOURCE_SETTINGS);
			mainActivity.Call("startActivity", intentObj);
		}
		controller.backModule();
	}

	protected override void setUpdate(ModeData.ControlMode mode){
		base.setUpdate(mode);

		// Repeats setContents' list rebuild after sort or paging, reusing the existing buttons
		// instead of creating new ones.
		listModule = ScrollListModule.Initialize(this.ID+seek.ToString()+sortMode.ToString(), ScrollListModule.Type.FriendUser, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f,640f,0f),controller).setGesture(gameObject,"setGesture");

		if(data.isSet() && data.Count > 0){
			listModule.add(null, Setting.ColorSet.Blue.c, data);
		}
		if(listModule != null){
			listModule.setShow(true);
		}

		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1,Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		if(seek > 0){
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

	protected override void setReshow(ModeData.ControlMode mode){
		base.setReshow(mode);
		// Re-showing only refreshes the count line; the list is left as it is.
		controller.infomationModule.set("ListCountFormat", new string[]{count.ToString(),(count > 0 ? mUtil.low(seek*Setting.Common.ListMaxCount+1,1): 0).ToString(),(count < (seek+1)*Setting.Common.ListMaxCount ? count.ToString() : ((seek+1)*Setting.Common.ListMaxCount).ToString())});
	}

	/// <summary>
	/// Each button is checked for null first, because setContents may not have created them.
	/// </summary>
	public override void setExit(){
		if(nextButton != null && nextButton.gameObject != null){
			Destroy(nextButton.gameObject);
		}
		if(prevButton != null && prevButton.gameObject != null){
			Destroy(prevButton.gameObject);
		}
		if(sortButton != null && sortButton.gameObject != null){
			Destroy(sortButton.gameObject);
		}
	}

	/// <summary>
	/// Positive swipe pages forward, negative pages back, and zero does nothing.
	/// </summary>
	public void setGesture(int direction){
		if(direction > 0){
			setNext();
		}else if(direction < 0){
			setPrev();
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
	/// An empty uri is ignored; the info window's answer goes to setSelectConfimation.
	/// </summary>
	public void setSelect(string uri){
		if(string.IsNullOrEmpty(uri)){
			return;
		}
		selectUri = uri;
		WindowController.Init("UserInfomation", new UserInfomationWindow(gameObject,"setSelectConfimation",Localization.Get("ColBattleRequestConfimation"),data.data[selectUri],new mButton("yes",Localization.Get("YES"),"SubmitIcon"),new mButton("no",Localization.Get("NO"),"CloseIcon")), WindowController.WindowOption.Show);
	}

	public void setSelectConfimation(string mode){
		if(mode != "yes"){ return; }

		// Refuses the invite when the target is already in the current room's user list.
		if(mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0){
			foreach(NetworkData.UserData user in mResource.NetworkController.data.userList){
				if(data.data[selectUri].ID == user.ID){
					mResource.Thread.main = showError("AlreadyExistMatching");
					return;
				}
			}
		}

		// Input is disabled and the page made push-cancellable before the async chain starts;
		// setSelectEnd or showError re-enable input.
		mResource.Instance.Disable(true);
		controller.nowPage.isPushCancel = true;

		mResource.Thread.main = setSelectPreCalc(selectUri);
	}

	/// <summary>
	/// Without network it stops with loadError. If Photon is not connected and Connect succeeds, it
	/// polls once per frame until the lobby is joined or isError is set. If Connect returns false
	/// it goes straight on, then hands setSelectCalc to the load thread.
	/// </summary>
	public IEnumerator setSelectPreCalc(string uri){

		if(Application.internetReachability == NetworkReachability.NotReachable){
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}

		if(!(PhotonNetwork.connected) && mResource.NetworkController.Connect(false)){
			while(!(PhotonNetwork.insideLobby)){
				yield return null;
				if(isError){
					mResource.Thread.main = Error(Localization.Get("Invalid Data"));
					yield break;
				}
			}
		}

		mResource.Thread.load = setSelectCalc(uri);
	}

	public IEnumerator setSelectCalc(string uri){
		// When not in a room, it creates a ColSingle room tied to the media event ID and waits
		// while inRoomProcess is true. If creation returns false, the chain skips the invite
		// message and finishes directly.
		if(!(PhotonNetwork.inRoom)){
			if(mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSingle, false, Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID",null)), false)){
				while(mResource.NetworkController.inRoomProcess){
					yield return null;
					if(isError){
						mResource.Thread.main = Error(Localization.Get("Can't go into room"));
						yield break;
					}
				}
			}else{
				// When CreateRoom returns false, the invite is finished from here.
				mResource.Thread.main = setSelectEnd(uri);
				yield break;
			}
			// Photon does not list hidden rooms in the lobby; the invite carries the room name so
			// the target can still join.
			PhotonNetwork.room.visible = false;
		}

		// Blocks interruption while the invite is sent; setSelectEnd and showError clear the flag.
		isCantInterrupt = true;

		try{
			// If no user is found the message is skipped and the flow still reaches setSelectEnd.
			// A missing topic throws, and the exception's message is used as the localization key
			// for the error.
			KiiWrapperUser user = KiiWrapperUser.FindUserByUserName(data.data[selectUri].ID);
			if(user != null){
				KiiWrapperTopic tOpen = user.topic(Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save);
				if(tOpen != null){
					tOpen.SendMessage(
						ModeData.Mode.Play_Col_Single_UserSelect,
						string.Format(Localization.Get("ColBattleSubject"), mResource.User.name),
						string.Format(Localization.Get("ColBattleRequest"), mResource.User.name),
						mResource.NetworkController.room.name,
						mResource.Mode.get<string>("MediaID",null)
						);
				}else{
					throw new Exception();
				}
			}
		}catch(Exception tOpenE){
			Debug.Log(tOpenE.StackTrace);
			mResource.Thread.main = Error(Localization.Get(tOpenE.Message));
			yield break;
		}

		// Stops quietly when isExist reports false.
		if(!isExist()){ yield break; }
		if(!isError){
			mResource.Thread.main = setSelectEnd(uri);
		}
	}

	public IEnumerator setSelectEnd(string uri){
		// The room master puts itself on team 1.
		if(PhotonNetwork.isMasterClient) {
			mResource.NetworkController.data.addTeam(mResource.User.ID, 1);
		}

		// With a ReplaceID set, the previous occupant is removed from the slot map and from
		// network data before the new user is added.
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID",null))){
			locationList.Remove(mResource.Mode.get<string>("ReplaceID",null));
			mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID",null));
		}

		mResource.NetworkController.data.addUser(data.data[selectUri].ID);
		mResource.NetworkController.data.addID(data.data[selectUri].ID);
		mResource.NetworkController.data.setCharaData(data.data[selectUri].ID, data.data[selectUri]);
		// Slots 3 and above go to team 2 and lower slots to team 1; for example SetNumber 3 gives
		// team 2 and 2 gives team 1.
		mResource.NetworkController.data.addTeam(data.data[selectUri].ID, mResource.Mode.get<int>("SetNumber",0) >= 3 ? 2 : 1);

		// The slot map is written back in the same "ID.number" form that setFrame parses.
		locationList[data.data[selectUri].ID] = mResource.Mode.get<int>("SetNumber",0);

		if(locationList.Count > 0){
			List<string> tmpArray = new List<string>();
			foreach(KeyValuePair<string,int> tmp in locationList){
				tmpArray.Add(tmp.Key + "." + tmp.Value);
			}
			mResource.Mode.set("LocationList", string.Join(",", tmpArray.ToArray()));
		}

		isCantInterrupt = false;
		mResource.Instance.Enable();
		WindowController.Init("Selected", new ErrorWindow(gameObject,"setSelectEndConfimation",Localization.Get("Confimation"),string.Format(Localization.Get("ColBattleRequestSent"), data.data[selectUri].userName),new mButton("exit",Localization.Get("CLOSE"),"CloseIcon")), WindowController.WindowOption.Show);
		yield return null;
	}

	public void setSelectEndConfimation(string mode){
		// Records the chosen user's Uri under "CharaData_" plus the slot number, then goes back
		// two pages.
		mResource.Mode.set("CharaData_" + mResource.Mode.get<int>("SetNumber",0), data.data[selectUri].Uri);
		controller.backModule(2);
	}

	public override void setControl(ModeData.ControlMode mode){
		// Ignored while an animation runs, while the control flag is off, or for None.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable) || mode == ModeData.ControlMode.None){
			return;
		}

		// Sort alternates Name and Distance; any other current mode, such as the default Time,
		// moves to Name. The choice is saved under a hashed PlayerPrefs key.
		if(mode == ModeData.ControlMode.Sort){
			if(sortMode == ModeData.SortMode.Name){
				sortMode = ModeData.SortMode.Distance;
			}else{
				sortMode = ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeLocation = sortMode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeLocation"), (int)sortMode);
			PlayerPrefs.Save ();
			update(mode);
		}

		if(mode == ModeData.ControlMode.Next){
			if(!hasNext){ return; }
			// seek is stored before update so that setUpdate builds the list ID with the new page.
			seek++;
			mResource.Mode.set("ListSeekCount",seek);
			update(mode);
		}
		if(mode == ModeData.ControlMode.Prev){
			if(seek <= 0){ return; }
			seek--;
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
	
		if(mode == ModeData.ControlMode.Back){ controller.backModule();}

	}

	/// <summary>
	/// Drops the cancelled user from network data and tells the player by name.
	/// </summary>
	public override void setCancel(string ID, string Name){
		mResource.NetworkController.data.clearUser(ID);
		WindowController.Init("Canecel",new ErrorWindow(gameObject,"close",Localization.Get("Confimation"),string.Format(Localization.Get("CancelMatching"), Name),new mButton("close",Localization.Get("CLOSE"),"CloseIcon")), WindowController.WindowOption.Show);
	}

	protected override IEnumerator setInit(bool overwrite){
		try{
			// Queries UserMeta rows whose Location lies within 3000 of the user's location,
			// ordered nearest first by the calculated distance label and capped at LoadMaxCount
			// rows.
			query = new KiiCorp.Cloud.Storage.KiiQuery(
				KiiCorp.Cloud.Storage.KiiClause.And(
					KiiCorp.Cloud.Storage.KiiClause.GeoDistance("Location", mResource.User.location, 3000d, Setting.Bucket.DistanceCalcLabel)
				)
			);
			query.Limit = Setting.Common.LoadMaxCount;
			query.SortByAsc("_calculated."+Setting.Bucket.DistanceCalcLabel);
			KiiWrapperBucket bucket = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save);

			idList = bucket.Query(query, "LocationList");
			result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save);

			foreach(KiiWrapperObject identifyRow in idList){
				// Rows sitting exactly at the default location are treated as having no real
				// position and skipped.
				KiiCorp.Cloud.Storage.KiiGeoPoint guestGeo = mUtil.GetLocationDefault();
				// Also skips the guest account's hashed ID, the user's own ID, and rows from a
				// newer app version.
				if(identifyRow.GetString("ID") == mUtil.sha256(Setting.InitUserData.GuestID)){
					continue;
				}
				if(identifyRow.GetString("ID") == mResource.User.ID){
					continue;
				}
				if(identifyRow.GetInt("Version") > mResource.Instance.scene.AppVersion){
					continue;
				}
				if(identifyRow.GetGeoPoint("Location").Latitude == guestGeo.Latitude && identifyRow.GetGeoPoint("Location").Longitude == guestGeo.Longitude){
					continue;
				}
				
				bool tmpFlg = false;
				// Users already in the current room are left out so they cannot be invited twice.
				if(mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0){
					foreach(NetworkData.UserData data in mResource.NetworkController.data.userList){
						if(data.ID == identifyRow.GetString("ID")){
							tmpFlg = true;
						}
					}
				}
				if(tmpFlg){
					continue;
				}

				result.Add(identifyRow);
			}

			// Re-sorts by the chosen mode, overriding the query's distance order.
			result.Sort(sortMode);

			data = new UserListData(result, 20);

			setInitEndProcess();

		}catch(Exception e){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// Moves on to setInitEnd only when no error was raised.
		if(!isError){
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}

	/// <summary>
	/// Ends an invite attempt early: it clears the interrupt lock, re-enables input and shows the
	/// error.
	/// </summary>
	protected IEnumerator showError(string text){ 
		isCantInterrupt = false;

		mResource.Instance.Enable();
		WindowController.Init("InputError", new ErrorWindow(gameObject,"close",Localization.Get("ERROR"),Localization.Get(text), new mButton("Close",Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	/// <summary>
	/// Reuses the result from setInit without querying again; only the order and paging change.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite){
		try{
			result.Sort(sortMode);
			data = new UserListData(result, 20);

			setReloadEndProcess();

		}catch(Exception e){
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError){
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}
