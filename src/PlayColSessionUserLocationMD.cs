/*
 * Shows a paged, sortable list of nearby users who have a stored location and lets the player send
 * one of them a session request. setInit queries the user-metadata bucket by distance, filters the
 * results and caches them in result. setReload only re-sorts that cache. Picking a user runs a
 * chain of coroutines: setSelectConfimation, then setSelectPreCalc, setSelectCalc, setSelectEnd
 * and finally setSelectEndConfimation. On the way it joins or creates a hidden room, messages the
 * chosen user's topic, and records the chosen user under the current slot number in the
 * comma-separated "LocationList" mode value.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class PlayColSessionUserLocationMD:PageModule {
	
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
	private GenericButton sortButton;
	public ModeData.SortMode sortMode = ModeData.SortMode.Time;
	/// <summary>
	/// Maps a user ID to the slot number it was assigned to. It is loaded from and saved back to
	/// the "LocationList" mode value as "id.slot" pairs joined by commas.
	/// </summary>
	public Dictionary<string,int> locationList;

	protected override void initData() {
		base.initData(
			"PlayColSessionUserLocation",
			"ICol",
			Localization.Get("PlayColSessionUserLocationPage"),
			Localization.Get("ColMode"),
			false,
			ModeData.Mode.Other,
			false,
			false,
			true,
			false,
			true
		);
	}

	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.PlayCol.LeftMenu,Setting.PlayCol.RightMenu);

		// The sort mode and the page index are restored from mode state, so the list comes back on
		// the same page and order. setControl writes "ListSeekCount" whenever the page changes.
		sortMode = mResource.Mode.setting.SortModeLocation;
		seek = mResource.Mode.now<int>("ListSeekCount",0);

		locationList = new Dictionary<string, int>();
		// Parses the stored pairs, e.g. "a.1,b.3" gives {a:1, b:3}. Each pair is split on '.' into
		// an ID and an int slot, and when an ID repeats, the first pair is kept.
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList",null))){
			string[] setting = mResource.Mode.get<string>("LocationList",null).Split(",".ToCharArray());
			foreach(string location in setting){
				string[] tmp = location.Split(".".ToCharArray());
				if(!locationList.ContainsKey(tmp[0])){
					locationList.Add(tmp[0],int.Parse(tmp[1]));
				}
			}
		}

		//DEMO
		isDemoUnUseCancel = true;

		// With more than one user already in the network user list, the current page is flagged as
		// cancel-pushed.
		if(mResource.NetworkController.data.userList.size > 1){
			controller.nowPage.isPushCancel = true;
		}
	}
	
	protected override void setContents() {
		base.setContents();

		// The list ID combines the page ID, the seek index and the sort mode, so each page and
		// sort combination gets its own list key. setUpdate builds the list the same way.
		listModule = ScrollListModule.Initialize(ID + seek + sortMode
			,ScrollListModule.Type.FriendUser
			,gameObject,"setSelect"
			,Setting.Common.ScrollView,contents.transform
			,new Vector3(400f,640f,0f)
			,controller).setGesture(gameObject,"setGesture");
		prevButton = GenericButton.Initialize(0
			,gameObject,"setPrev"
			,Setting.List.Pagenation.PrevButton,Setting.List.Pagenation.PrevButton,null
			,GenericButton.Mode.Circle
			,Setting.List.Pagenation.PrevColor,false
			,controller.buttonLayer.transform
			,Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero)
		);
		nextButton = GenericButton.Initialize(0
			,gameObject,"setNext"
			,Setting.List.Pagenation.NextButton,Setting.List.Pagenation.NextButton,null
			,GenericButton.Mode.Circle
			,Setting.List.Pagenation.NextColor,false
			,controller.buttonLayer.transform
			,Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero)
		);
		// The same circle scale is assigned to both pagination buttons in one chained assignment.
		nextButton.transform.localScale = prevButton.transform.localScale =  Setting.List.Pagenation.CircleButtonScale;
		sortButton = GenericButton.Initialize(0
			,gameObject,"setSort"
			,null,Localization.Get(ModeData.SortModeName[(int)sortMode]),null
			,GenericButton.Mode.SortButton
			,Setting.List.Pagenation.SortColor,false
			,controller.buttonLayer.transform
			,Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero)
		);
		controller.footerModule.setAllDisable();

		if(data.isSet() && data.Count > 0){ listModule.add(null,Setting.ColorSet.Blue.c,data); }
		if(listModule != null){ listModule.setShow(true); }
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f,Setting.GenericButton.SortButton.Button.labelDesign,sortButton.label);

		// Prev is enabled only past the first page, and Next only when hasNext is set.
		if(seek > 0){ prevButton.setDisable(false); }else{ prevButton.setDisable(true); }
		if(hasNext){ nextButton.setDisable(false); }else{ nextButton.setDisable(true); }
	}

	protected override void setShow() {
		base.setShow();
		// Fills the count label with the total, the first index and the last index shown. If
		// ListMaxCount were 20, with count 45 and seek 2, the first index is 41 (run through
		// mUtil.low with 1) and the last index is min(45, 60) = 45. With count 0, the first index
		// is 0.
		controller.infomationModule.set("ListCountFormat",new string[]{
			count.ToString()
			,(count > 0 ? mUtil.low(seek * Setting.Common.ListMaxCount + 1,1) : 0).ToString()
			,count < (seek + 1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString()
		});

		// If location services are off, a window opens whose buttons call back
		// iosNotificationSetting with "setting" or "close".
		if(!Input.location.isEnabledByUser){
			WindowController.Init("RandomConfimation",
				new ErrorWindow(gameObject,"iosNotificationSetting",Localization.Get("ERROR"),Localization.Get("IOSLocationSetting")
				,new mButton("setting",Localization.Get("OtherSettingPage"),"SettingIcon"),new mButton("close",Localization.Get("Back"),"BackIcon")
				),
				new WindowController.WindowOption[]{
					WindowController.WindowOption.Show
				}
			);
		}
	}

	/// <summary>
	/// On "setting", the Android location-source settings screen is launched through JNI from
	/// Unity's current activity. Either answer then leaves the page with backModule.
	/// </summary>
	public void iosNotificationSetting(string mode){
		if(mode == "setting"){
			AndroidJavaClass setting = new AndroidJavaClass("android.provider.Settings");
			string action = setting.GetStatic<string>("ACTION_LOCATION_SOURCE_SETTINGS");
			AndroidJavaClass tmp = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = tmp.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject intentObj = new AndroidJavaObject("android.content.Intent",action);
			currentActivity.Call("startActivity", intentObj);
		}
		controller.backModule();
	}

	/// <summary>
	/// Rebuilds the list with the current seek and sort mode, then refreshes the sort label and the
	/// Prev/Next enabled state. This repeats the steps in setContents.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);

		listModule = ScrollListModule.Initialize(ID + seek + sortMode
			,ScrollListModule.Type.FriendUser
			,gameObject,"setSelect"
			,Setting.Common.ScrollView,contents.transform
			,new Vector3(400f,640f,0f)
			,controller).setGesture(gameObject,"setGesture");
		if(data.isSet() && data.Count > 0){ listModule.add(null,Setting.ColorSet.Blue.c,data); }
		if(listModule != null){ listModule.setShow(true); }
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f,Setting.GenericButton.SortButton.Button.labelDesign,sortButton.label);

		if(seek > 0){ prevButton.setDisable(false); }else{ prevButton.setDisable(true); }
		if(hasNext){ nextButton.setDisable(false); }else{ nextButton.setDisable(true); }
	}

	protected override void setReshow(ModeData.ControlMode mode) {
		base.setReshow(mode);
		controller.infomationModule.set("ListCountFormat",new string[]{
			count.ToString()
			,(count > 0 ? mUtil.low(seek * Setting.Common.ListMaxCount + 1,1) : 0).ToString()
			,count < (seek + 1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString()
		});
	}

	/// <summary>
	/// The three buttons were created under controller.buttonLayer rather than this page's
	/// contents, so they are destroyed here explicitly.
	/// </summary>
	public override void setExit() {
		if(nextButton != null && nextButton.gameObject != null){
			GameObject.Destroy(nextButton.gameObject);
		}
		if(prevButton != null && prevButton.gameObject != null){
			GameObject.Destroy(prevButton.gameObject);
		}
		if(sortButton != null && sortButton.gameObject != null){
			GameObject.Destroy(sortButton.gameObject);
		}
	}

	/// <summary>
	/// A positive gesture direction moves to the next page, a negative one to the previous page,
	/// and zero does nothing.
	/// </summary>
	public void setGesture(int direction) {
		if(direction > 0){
			setNext();
		}else if(direction < 0){
			setPrev();
		}
	}
	public void setPrev() {setControl(ModeData.ControlMode.Prev);}
	public void setNext() {setControl(ModeData.ControlMode.Next);}
	public void setSort() {setControl(ModeData.ControlMode.Sort);}
	/// <summary>
	/// Remembers the picked URI in selectUri, which every later step of the request chain reads,
	/// and shows the user's details with a yes/no callback.
	/// </summary>
	public void setSelect(string uri) {
		if(string.IsNullOrEmpty(uri)){ return; }
		this.selectUri = uri;

		WindowController.Init("UserInfomation",
			new UserInfomationWindow(gameObject,"setSelectConfimation",Localization.Get("ColBattleRequestConfimation")
			,this.data.data[uri]
			,new mButton("yes",Localization.Get("YES"),"SubmitIcon"),new mButton("no",Localization.Get("NO"),"CloseIcon")
			),
			new WindowController.WindowOption[]{
				WindowController.WindowOption.Show
			}
		);
	}
	/// <summary>
	/// Only "yes" goes on. If the selected user is already in the current room's user list, an
	/// error is shown. Otherwise input is disabled and the connection step starts on the main
	/// thread slot.
	/// </summary>
	public void setSelectConfimation(string mode){
		if(mode != "yes"){ return; }

		//合わせでリクエストを送られていたら
		if(mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0){
			foreach(NetworkData.UserData data in mResource.NetworkController.data.userList){
				if(this.data.data[selectUri].ID == data.ID){
					mResource.Thread.main = showError("AlreadyExistMatching");
					return;
				}
			}
		}

		mResource.Instance.Disable();
		controller.nowPage.isPushCancel = true;
		mResource.Thread.main = setSelectPreCalc(this.selectUri);
	}

	/// <summary>
	/// Stops with a load error when there is no internet. If Photon is disconnected and Connect
	/// succeeds, it waits frame by frame until the client is in the lobby, checking isError on each
	/// frame. It then hands off to setSelectCalc on the load slot.
	/// </summary>
	public IEnumerator setSelectPreCalc(string uri) {
		if(Application.internetReachability == NetworkReachability.NotReachable){
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}

		if(PhotonNetwork.connected == false && mResource.NetworkController.Connect() == true){
			while(PhotonNetwork.insideLobby == false){
				yield return null;
				if(isError){
					mResource.Thread.main = Error(Localization.Get("Invalid Data"));
					yield break;
				}
			}
		}

		mResource.Thread.load = setSelectCalc(uri);
	}

	/// <summary>
	/// When not in a room, it creates a session room tied to the MediaID's media event and waits
	/// while the room process is running. If creation is refused, it jumps straight to setSelectEnd
	/// without sending any message.
	/// </summary>
	public IEnumerator setSelectCalc(string uri) {
		if(PhotonNetwork.inRoom == false){
			//マチングルーム（作成者）を作る
			if(mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSession,false,Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID",null)))){
				while(mResource.NetworkController.inRoomProcess){
					yield return null;
					if(isError){
						mResource.Thread.main = Error(Localization.Get("Can't go into room"));
						yield break;
					}
				}
			}else{
				//既に他のルームに入ってしまったか・・・。
				mResource.Thread.main = setSelectEnd(uri);
				yield break;
			}
			// PhotonNetwork.room is only set when the client is inside a room; a failed room
			// creation has already left above.
			PhotonNetwork.room.visible = false;
		}

		//通信中
		isCantInterrupt = true;

		//マチングルーム（招待者）を作る
		try {
			// Sends the request to the selected user's topic, carrying the room name and MediaID.
			// A null topic throws, which reports an error through Error with the exception's
			// localized message. A null user sends nothing and still reaches setSelectEnd.
			KiiWrapperUser user = KiiWrapperUser.FindUserByUserName(this.data.data[selectUri].ID);
			if(user != null){
				KiiWrapperTopic topic = user.topic(Setting.Bucket.Topic.UserTopic,KiiWrapper.SaveLevel.Save);
				if(topic != null){
					topic.SendMessage(ModeData.Mode.Play_Col_Session_UserSelect
						,string.Format(Localization.Get("ColBattleSubject"),mResource.User.name)
						,string.Format(Localization.Get("ColBattleRequest"),mResource.User.name)
						,mResource.NetworkController.room.name
						,mResource.Mode.get<string>("MediaID",null)
					);
				}else{
					throw new Exception();
				}
			}
		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		// Stops quietly if isExist() returns false, and goes on to setSelectEnd only while no
		// error is flagged.
		if(!isExist()){yield break;}
		if(!isError){
			mResource.Thread.main = setSelectEnd(uri);
		}
	}
	
	/// <summary>
	/// The master client puts itself on team 1. If "ReplaceID" is set, the user being replaced is
	/// removed from locationList and from the network data first.
	/// </summary>
	public IEnumerator setSelectEnd(string uri) {
		if(PhotonNetwork.isMasterClient){
			mResource.NetworkController.data.addTeam(mResource.User.ID,1);
		}
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID",null))){
			locationList.Remove(mResource.Mode.get<string>("ReplaceID",null));
			mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID",null));
		}

		// Registers the selected user and its character data. Slots 3 and above go to team 2 and
		// lower slots to team 1, e.g. SetNumber 3 gives team 2 and SetNumber 2 gives team 1.
		mResource.NetworkController.data.addUser(this.data.data[selectUri].ID);
		mResource.NetworkController.data.addID(this.data.data[selectUri].ID);
		mResource.NetworkController.data.setCharaData(this.data.data[selectUri].ID,this.data.data[selectUri]);
		mResource.NetworkController.data.addTeam(this.data.data[selectUri].ID,mResource.Mode.get<int>("SetNumber") >= 3 ? 2 : 1);

		// Overwrites any earlier slot for this user, then writes the map back in the same
		// "id.slot" comma format that setFrame parses.
		locationList[this.data.data[selectUri].ID] = mResource.Mode.get<int>("SetNumber");
		if(locationList.Count > 0){
			List<string> tmpArray = new List<string>();
			foreach(KeyValuePair<string,int> tmp in locationList){
				tmpArray.Add(tmp.Key + "." + tmp.Value);
			}
			mResource.Mode.set("LocationList",string.Join(",",tmpArray.ToArray()),2);
		}

		//フラグを戻して終了
		isCantInterrupt = false;
		mResource.Instance.Enable();

		WindowController.Init("Selected",
		                      new ErrorWindow(gameObject,"setSelectEndConfimation",Localization.Get("Confimation"),string.Format(Localization.Get("ColBattleRequestSent"),this.data.data[selectUri].userName),new mButton("exit",Localization.Get("CLOSE"),"CloseIcon")
		                      ),
		                      new WindowController.WindowOption[]{
			WindowController.WindowOption.Show
		});

		yield return null;
	}
	/// <summary>
	/// Stores the selected user's URI under a slot-specific key, e.g. SetNumber 2 writes
	/// "CharaData_2", then calls backModule(2).
	/// </summary>
	public void setSelectEndConfimation(string mode){
		mResource.Mode.set("CharaData_" + mResource.Mode.get<int>("SetNumber"),this.data.data[selectUri].Uri,2);
		controller.backModule(2);
	}

	/// <summary>
	/// Input is ignored while an animation runs or while the control-enable flag is off.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode){
		if(mResource.Status.anime() || mResource.Status.chk(Setting.Flag.Control.Enable) == false){ return; }
		if(mode == ModeData.ControlMode.None){ return; }

		// Sort toggles only between Name and Distance: Name becomes Distance, and any other mode,
		// including the Time default, becomes Name. The choice is saved to settings and to
		// PlayerPrefs under a hashed key.
		if(mode == ModeData.ControlMode.Sort){
			if(sortMode == ModeData.SortMode.Name){
				sortMode = ModeData.SortMode.Distance;
			}else{
				sortMode = ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeLocation = sortMode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeLocation"),(int)sortMode);
			PlayerPrefs.Save();
			update(mode);
		}

		// Paging is bounded by hasNext and seek > 0. The new seek is persisted before update so
		// that it is restored later.
		if(mode == ModeData.ControlMode.Next){
			if(!hasNext){ return; }
			seek = seek + 1;
			mResource.Mode.set("ListSeekCount",seek);
			update(mode);
		}
		if(mode == ModeData.ControlMode.Prev){
			if(seek <= 0){ return; }
			seek = seek - 1;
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
	/// Removes the cancelled user from the network data and tells the player whose matching was
	/// cancelled.
	/// </summary>
	public override void setCancel(string ID,string Name) {
		mResource.NetworkController.data.clearUser(ID);
		WindowController.Init("Canecel",
		                      new ErrorWindow(gameObject,"close",Localization.Get("Confimation"),string.Format(Localization.Get("CancelMatching"),Name),new mButton("close",Localization.Get("CLOSE"),"CloseIcon")
		                      ),
		                      new WindowController.WindowOption[]{
			WindowController.WindowOption.Show
		});
	}

	/// <summary>
	/// Queries the bucket for user-metadata objects within a radius of 3000 of the player's
	/// location, limited to LoadMaxCount and sorted nearest first by the calculated distance field.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			query = new KiiQuery(
				KiiClause.And(
					KiiClause.GeoDistance("Location",mResource.User.location,3000,Setting.Bucket.DistanceCalcLabel)
				)
			);
			query.Limit = Setting.Common.LoadMaxCount;
			query.SortByAsc("_calculated." + Setting.Bucket.DistanceCalcLabel);

			KiiWrapperBucket bucket = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta,KiiWrapper.SaveLevel.Save);
			idList = bucket.Query(query,"LocationList");
			result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save);
			// Skips the guest account, the player's own entry, entries with a newer app version,
			// entries whose location equals the default point (no real location), and users
			// already in the current room.
			foreach(KiiWrapperObject obj in idList){
				KiiGeoPoint geo = mUtil.GetLocationDefault();
				if(obj.GetString("ID") == mUtil.sha256(Setting.InitUserData.GuestID)){
					continue;
				}

				if(obj.GetString("ID") == mResource.User.ID){
					continue;
				}
				if(obj.GetInt("Version") > mResource.Instance.scene.AppVersion){
					continue;
				}
				if(obj.GetGeoPoint("Location").Latitude == geo.Latitude && obj.GetGeoPoint("Location").Longitude == geo.Longitude){
					continue;
				}

				bool match = false;
				if(mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0){
					foreach(NetworkData.UserData data in mResource.NetworkController.data.userList){
						if(data.ID == obj.GetString("ID")){ match = true; }
					}
				}
				if(match){
					continue;
				}

				result.Add(obj);
			}

			// The filtered result is kept, so setReload can re-sort it without querying again.
			result.Sort(sortMode);
			this.data = new UserListData(result,20);
			setInitEndProcess();

		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError){
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}

	/// <summary>
	/// Restores interaction (clears isCantInterrupt and re-enables input) before showing the
	/// localized error.
	/// </summary>
	protected IEnumerator showError(string text){
		isCantInterrupt = false;
		mResource.Instance.Enable();
		WindowController.Init("InputError",
			new ErrorWindow(gameObject,"close",
			Localization.Get("ERROR"),Localization.Get(text),new mButton("Close",Localization.Get("CLOSE"))
			),
			new WindowController.WindowOption[]{
				WindowController.WindowOption.Show
		});
		yield return null;
	}

	/// <summary>
	/// Re-sorts the cached result with the current sort mode and rebuilds the list data. No network
	/// query is made.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode,bool overwrite) {
		try {
			result.Sort(sortMode);
			data = new UserListData(result,20);
			setReloadEndProcess();
		} catch (Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError){
			mResource.Thread.main = setReloadEnd(mode,overwrite);
		}
	}
}
