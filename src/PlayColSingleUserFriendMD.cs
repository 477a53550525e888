/*
 * Shows the signed-in user's friend list as a paged, sortable scroll list, and sends a col-battle
 * request to the friend the user picks. setInit and setReload load the friend list, drop
 * pre-registered entries and friends already in the current network room, and resolve each
 * friend's meta object into data. Picking a friend opens a confirmation window. A yes answer runs
 * a coroutine chain (setSelectPreCalc → setSelectCalc → setSelectEnd): it makes sure Photon is
 * connected, creates a hidden room if needed, messages the friend's topic, and records the friend
 * in the network data and in the saved LocationList. Paging state (seek) and sort mode are saved
 * to mResource.Mode so the list comes back on the same page and order.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using KiiCorp.Cloud.Storage;

public class PlayColSingleUserFriendMD : PageModule {

	/// <summary>
	/// Friends shown in the list; setSelect and the select coroutines look up the chosen entry by
	/// data.data[selectUri].
	/// </summary>
	public UserListData data = default(UserListData);
	public ScrollListModule listModule = null;
	public KiiWrapperResult idList;

	/// <summary>
	/// Key into data.data for the friend picked in setSelect; the later confirmation and select
	/// steps all read the entry through it.
	/// </summary>
	public string selectUri = null;
	protected string delID = null;
	/// <summary>
	/// Friends left after pre-registered entries are removed, counted before friends already in the
	/// room are skipped, so it can be larger than the number of rows shown.
	/// </summary>
	public int count = 0;

	/// <summary>
	/// Zero-based page index, restored from and saved to the "ListSeekCount" mode value.
	/// </summary>
	private int seek = 0;
	public ModeData.SortMode sortMode = ModeData.SortMode.Time;

	/// <summary>
	/// Next is enabled only when this is true; setControl ignores Next while it is false.
	/// </summary>
	private bool hasNext = false;
	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;

	/// <summary>
	/// Maps a user ID to the SetNumber slot it was assigned; saved as the "LocationList" string
	/// "id.n,id.n".
	/// </summary>
	public Dictionary<string , int> locationList = null;

	protected override void initData () {
		initData("PlayColSingleUserFriend" , "ICol" , (Localization.Get("PlayColSingleUserFriendPage")) , Localization.Get("ColMode") , false , ModeData.Mode.Other , false , false , true , false , false );
	}
	

	protected override void setFrame () {
		base.setFrame();

		controller.infomationModule.sub(pageName);

		controlModule = ControlModule.Initialize(gameObject , transform , controller , Setting.PlayCol.LeftMenu , Setting.PlayCol.RightMenu);
	
		sortMode = mResource.Mode.setting.SortModeUser;
		
		// Restores the page index so returning to this page shows the same page.
		seek = mResource.Mode.now<int>("ListSeekCount" , 0);
		
		this.locationList = new Dictionary<string , int>();
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList"))) {
			// Each comma-separated entry must be "id.number"; int.Parse throws on a non-integer
			// part, and when an ID repeats only its first entry is kept.
			string[] tmpLocationArray = mResource.Mode.get<string>("LocationList").Split(",".ToCharArray());
			foreach(string tmpLocation in tmpLocationArray) {
				string[] tmp = tmpLocation.Split(".".ToCharArray());
				if(!this.locationList.ContainsKey(tmp[0])) this.locationList.Add(tmp[0] , int.Parse(tmp[1]));
			}
		}
		
		isDemoUnUseCancel = true;
		if(mResource.NetworkController.data.userList.size > 1) controller.nowPage.isPushCancel = true;
	}

	protected override void setContents() {

		base.setContents();
		// The list ID combines the page index and sort mode, so it changes whenever either
		// changes.
		listModule = ScrollListModule.Initialize( ID + seek + sortMode.ToString() , ScrollListModule.Type.FriendUser , gameObject , "setSelect" , Setting.Common.ScrollView , contents.transform , new Vector3(400 , 640 , 0) , controller);
		listModule.setGesture(this.gameObject , "setGesture");
		// Pagination buttons are parented to controller.buttonLayer, not to this page, which is
		// why setExit destroys them itself.
		prevButton = GenericButton.Initialize( 0 , gameObject , "setPrev" , Setting.List.Pagenation.PrevButton , Setting.List.Pagenation.PrevButton , null , GenericButton.Mode.Circle , Setting.List.Pagenation.PrevColor , false , controller.buttonLayer.transform , Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton = GenericButton.Initialize( 0 , gameObject , "setNext" , Setting.List.Pagenation.NextButton , Setting.List.Pagenation.NextButton , null , GenericButton.Mode.Circle , Setting.List.Pagenation.NextColor , false , controller.buttonLayer.transform , Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		prevButton.transform.localScale = nextButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		sortButton = GenericButton.Initialize( 0 , gameObject , "setSort" , null , Localization.Get(ModeData.SortModeName[(int)sortMode]) , null , GenericButton.Mode.SortButton , Setting.List.Pagenation.SortColor , false , controller.buttonLayer.transform , Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));
		controller.footerModule.setAllDisable();

		// The list is only filled when data has been set and holds rows; an empty friend list
		// leaves it empty.
		if( data.isSet() && data.Count > 0) listModule.add( null ,  Setting.ColorSet.Blue.c , data );
		if(listModule != null) listModule.setShow(true);

		
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f , Setting.GenericButton.SortButton.Button.labelDesign , sortButton.label);
		
		// Prev is disabled on the first page (seek 0), which matches setControl refusing to go
		// below zero.
		if(seek > 0) prevButton.setDisable(false);
		else prevButton.setDisable(true);
		
		if(hasNext) nextButton.setDisable(false);
		else nextButton.setDisable(true);
	}
	

	protected override void setShow () {
		base.setShow();

		// Fills the format with total, first row and last row of the current page. The last value
		// is the smaller of count and (seek+1)*ListMaxCount: with count 25, a page size of 10 and
		// seek 2, this gives 25; with seek 0 it gives 10. When count is 0 the first value is 0.
		controller.infomationModule.set("ListCountFormat" , new string[]{count.ToString() , (count > 0 ? mUtil.low(( seek * Setting.Common.ListMaxCount ) + 1 , 1) : 0).ToString() , count < ( (seek+1) * Setting.Common.ListMaxCount) ? count.ToString() : ((seek+1) * Setting.Common.ListMaxCount).ToString() });

		if(mResource.User.newFriendRequest > 0) controlModule.activeLight(ModeData.ControlMode.Recieve);
	}

	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);

		// Rebuilds the list for the new page or sort after update(mode); the buttons made in
		// setContents are reused and only re-enabled or relabelled.
		listModule = ScrollListModule.Initialize( ID + seek + sortMode.ToString() , ScrollListModule.Type.FriendUser , gameObject , "setSelect" , Setting.Common.ScrollView , contents.transform , new Vector3(400 , 640 , 0) , controller);
		listModule.setGesture(this.gameObject , "setGesture");

		if( data.isSet() && data.Count > 0) listModule.add( null ,	Setting.ColorSet.Blue.c , data );
		if(listModule != null) listModule.setShow(true);
		
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f , Setting.GenericButton.SortButton.Button.labelDesign , sortButton.label);
		if(seek > 0) prevButton.setDisable(false);
		else prevButton.setDisable(true);
		
		if(hasNext) nextButton.setDisable(false);
		else nextButton.setDisable(true);
	}
	

	protected override void setReshow (ModeData.ControlMode mode) {
		base.setReshow(mode);

		// Same counts as setShow, refreshed when the page is shown again.
		controller.infomationModule.set("ListCountFormat" , new string[]{count.ToString() , (count > 0 ? mUtil.low(( seek * Setting.Common.ListMaxCount ) + 1 , 1) : 0).ToString() , count < ( (seek+1) * Setting.Common.ListMaxCount) ? count.ToString() : ((seek+1) * Setting.Common.ListMaxCount).ToString() });
	}

	public override void setExit() {
		// Each button is checked for null, so this is harmless if setContents never ran.
		if(nextButton != null && nextButton.gameObject != null) Destroy(nextButton.gameObject);
		if(prevButton != null && prevButton.gameObject != null) Destroy(prevButton.gameObject);
		if(sortButton != null && sortButton.gameObject != null) Destroy(sortButton.gameObject);
	}

	public void setGesture(int direction) {
		// A positive direction pages forward and a negative one pages back; 0 does nothing.
		if(direction > 0) setNext();
		else if(direction < 0) setPrev();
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

	/// <summary>
	/// Called by the scroll list with the tapped row's URI; an empty URI is ignored.
	/// </summary>
	public void setSelect(string uri) {
		if(string.IsNullOrEmpty(uri)) return;

		selectUri = uri;
		
		WindowController.Init( 
			"UserInfomation" , 
			new UserInfomationWindow(
				base.gameObject , 
				"setSelectConfimation" , 
				Localization.Get("ColBattleRequestConfimation") ,
				data.data[selectUri] , 
				new mButton("yes" , Localization.Get("YES") , "SubmitIcon") , 
				new mButton("no" , Localization.Get("NO") , "CloseIcon")
			) ,
			WindowController.WindowOption.Show ) ;
	}

	/// <summary>
	/// Any answer other than "yes" closes without effect.
	/// </summary>
	public void setSelectConfimation(string mode) {
		if(mode != "yes") return;
		
		// When the chosen friend is already in the room's user list, an error is shown and no
		// request is sent.
		if( mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0) {
			foreach(NetworkData.UserData tmpUserData in mResource.NetworkController.data.userList) {
				if( data.data[selectUri].ID == tmpUserData.ID ) {
					mResource.Thread.main = showError("AlreadyExistMatching");
					return;
				}
			}
		}

		// Input is disabled here and turned back on in setSelectEnd or showError.
		mResource.Instance.Disable(true);

		controller.nowPage.isPushCancel = true;
		mResource.Thread.main = setSelectPreCalc(selectUri);
	}

	public IEnumerator setSelectPreCalc(string uri) {
		// Without internet the chain stops at once with a load error.
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}
		// Connects only if not already connected. When Connect returns true, it waits a frame at a
		// time until Photon reports insideLobby and aborts if isError is set. When Connect returns
		// false, it goes straight on to setSelectCalc.
		if(!PhotonNetwork.connected && mResource.NetworkController.Connect(false)) {
			while(!PhotonNetwork.insideLobby) {
				yield return null;
				if(isError) {
					mResource.Thread.main = Error(Localization.Get("Invalid Data"));
					yield break;
				}
			}
		}

		// The next step is handed to mResource.Thread.load, not Thread.main.
		mResource.Thread.load = setSelectCalc(uri);
	}

	public IEnumerator setSelectCalc(string uri) {

		//部屋の作成
		if(!PhotonNetwork.inRoom) {
			// The room is created for the ColSingle type with the event found for the current
			// MediaID. If CreateRoom returns false, no message is sent and setSelectEnd runs
			// directly.
			if(mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSingle , false , Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID")) , false)) {
				while(mResource.NetworkController.inRoomProcess) {
					yield return null;
					if(isError) {
						mResource.Thread.main = Error(Localization.Get("Can't go into room"));
						yield break;
					}
				}
			}
			else {
				mResource.Thread.main = setSelectEnd(uri);
				yield break;
			}
			// Hides the new room from Photon lobby listings so it can only be joined through the
			// request message.
			PhotonNetwork.room.visible = false;
		}

		// Blocks interruption until setSelectEnd or showError clears it.
		isCantInterrupt = true;

		try {
			// The friend is looked up by user name using the stored ID. If no user is found, no
			// message is sent and the chain still goes on. A found user without the topic throws,
			// which ends in the error path.
			KiiWrapperUser targetUser = KiiWrapperUser.FindUserByUserName(data.data[selectUri].ID);
			if(targetUser != null) {
				KiiWrapperTopic topic = targetUser.topic(Setting.Bucket.Topic.UserTopic);
				if(topic != null) {
					// The message carries the room name and MediaID so the receiving side can find
					// this room.
					topic.SendMessage(ModeData.Mode.Play_Col_Single_UserSelect , string.Format(Localization.Get("ColBattleSubject") ,mResource.User.name) , string.Format(Localization.Get("ColBattleRequest") , mResource.User.name) , mResource.NetworkController.room.name , mResource.Mode.get<string>("MediaID"));
				}
				else
					throw new Exception();
			}
		}
		catch(Exception e) {
			//通信エラーなど
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		// Stops quietly if isExist() reports false, before setSelectEnd runs.
		if(!isExist()) yield break;

		if(!isError) {
			mResource.Thread.main = setSelectEnd(uri);
		}
	}

	public IEnumerator setSelectEnd(string uri) {
		// The master client adds itself to team 1 before the friend is added.
		if(PhotonNetwork.isMasterClient) mResource.NetworkController.data.addTeam(mResource.User.ID , 1);
		
		// When a ReplaceID is set, that user is removed from both the location map and the network
		// data before the new friend takes its place.
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID"))) {
			locationList.Remove(mResource.Mode.get<string>("ReplaceID"));
			mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID"));
		}

		mResource.NetworkController.data.addUser(data.data[selectUri].ID);
		
		mResource.NetworkController.data.addID(data.data[selectUri].ID);
		mResource.NetworkController.data.setCharaData(data.data[selectUri].ID , data.data[selectUri]);
		// Slots 3 and up go to team 2 and lower slots to team 1: SetNumber 1 gives team 1,
		// SetNumber 4 gives team 2.
		mResource.NetworkController.data.addTeam(data.data[selectUri].ID , mResource.Mode.get<int>("SetNumber") >= 3 ? 2 : 1);
		locationList[data.data[selectUri].ID] = mResource.Mode.get<int>("SetNumber");
	
		// The map is written back as "id.n" pairs joined by commas, the same format setFrame
		// parses.
		if(locationList.Count > 0) {
			List<string> tmpArray = new List<string>();
			foreach(KeyValuePair<string , int> tmp in locationList) tmpArray.Add(tmp.Key + "." + tmp.Value);
			mResource.Mode.set("LocationList" , string.Join("," , tmpArray.ToArray()) , disk:2);
		}

		isCantInterrupt = false;

		mResource.Instance.Enable(false);

		WindowController.Init( 
			"Selected" , 
			new ErrorWindow(
				gameObject , 
				"setSelectEndConfimation" , 
				Localization.Get("Confimation") , 
				string.Format(Localization.Get("ColBattleRequestSent") , data.data[selectUri].userName) , 
				new mButton("exit" , Localization.Get("CLOSE") , "CloseIcon")
			) ,
			WindowController.WindowOption.Show ) ;
		

		yield return null;
	}

	public void setSelectEndConfimation(string mode) {
		
		// Saves the chosen friend's meta URI under "CharaData_" plus the slot number, then goes
		// back two modules. The mode argument is not read.
		mResource.Mode.set( "CharaData_" + mResource.Mode.get<int>("SetNumber") , data.data[selectUri].Uri , disk:2 );
		
		controller.backModule(2);
	}



	public override void setControl(ModeData.ControlMode mode) {
		// Every control is ignored while an animation runs or control is disabled.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if(mode == ModeData.ControlMode.None) return;

		if(mode == ModeData.ControlMode.Sort) {
			// Sort toggles between Name and JoinTime; any mode other than Name, including the
			// default Time, switches to Name.
			if(sortMode == ModeData.SortMode.Name) sortMode = ModeData.SortMode.JoinTime;
			else sortMode = ModeData.SortMode.Name;
			
			mResource.Mode.setting.SortModeUser = sortMode;
			// The setting is saved under a SHA-256 hashed key, so it persists across launches as
			// well as in mResource.Mode.
			PlayerPrefs.SetInt( mUtil.sha256("SettingSortModeUser") , (int)sortMode);
			PlayerPrefs.Save();

			update(mode);
		}

		if(mode == ModeData.ControlMode.Next) {
			// Paging forward needs hasNext; paging back stops at seek 0. Each change is saved to
			// "ListSeekCount" before update so setFrame can restore it.
			if(!hasNext) return;
			seek++;
			mResource.Mode.set("ListSeekCount" , seek);
			update(mode);
		}
		if(mode == ModeData.ControlMode.Prev) {
			if(seek <= 0) return;
			seek--;
			mResource.Mode.set("ListSeekCount" , seek);
			update(mode);
		}
		if(mode == ModeData.ControlMode.New) controller.loadModule(ModeData.Mode.Other_Friend_Register);
		if(mode == ModeData.ControlMode.Send) controller.loadModule(ModeData.Mode.Other_Friend_Request_SendList);
		if(mode == ModeData.ControlMode.Recieve) controller.loadModule(ModeData.Mode.Other_Friend_Request_ReceiveList);
		if(mode == ModeData.ControlMode.Back) controller.backModule();
	}

	public override void setCancel( string ID , string Name ) {
		// Removes the cancelled user from the network data, then tells the user by window.
		mResource.NetworkController.data.clearUser(ID);
		
		WindowController.Init( 
			"Canecel" , 
			new ErrorWindow(
				gameObject , 
				"close" , 
				Localization.Get("Confimation") , 
				string.Format(Localization.Get("CancelMatching") , Name) , 
				new mButton("close" , Localization.Get("CLOSE") , "CloseIcon")
			) ,
			WindowController.WindowOption.Show ) ;
	}

	/// <summary>
	/// Loads up to LoadMaxCount friend entries and drops any whose PreRegist flag is true. Friends
	/// with a cached MetaURI are loaded by URI. The rest are looked up in the UserMeta bucket, and
	/// the URIs found are written back to the friend entries for later reloads.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList , KiiWrapper.SaveLevel.UnSaveAndKeep);
			idList = bucket.Query(query , "MyList" , sort:ModeData.SortMode.None);
			
			KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save , ModeData.SortMode.None);
			foreach(KiiWrapperObject friendObj in idList) {
				if( (!friendObj.Has("PreRegist") || !friendObj.GetBoolean("PreRegist")) ) tList.Add(friendObj);
			}
			idList = tList;

			count = idList.Count;
			if(idList.Count > 0) {
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save , ModeData.SortMode.None);
			
				List<string> uriList = new List<string>();
				List<KiiClause> clauseList = new List<KiiClause>();
				int i = 0;
				foreach(KiiWrapperObject friendObj in idList) {
					bool isHit = false;
					// Friends already in the current room's user list are skipped, so they cannot
					// be picked twice.
					if( mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0) {
						foreach(NetworkData.UserData data in mResource.NetworkController.data.userList) {
							if(data.ID == friendObj.GetString("ID")) isHit = true;
						}
					}
					if(isHit) continue;

					if(friendObj.Has("MetaURI")) uriList.Add(friendObj.GetString("MetaURI"));

					else clauseList.Add(KiiClause.Equals("ID", friendObj.GetString("ID")));
				}
				if(clauseList.Count > 0) {
					KiiClause[] clauses = clauseList.ToArray();
					// The meta query matches any of the friend IDs, excludes the hashed guest ID
					// and skips entries whose Version is above the running app version.
					query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID" , mUtil.sha256(Setting.InitUserData.GuestID)) , KiiClause.LessThanOrEqual("Version" , mResource.Instance.scene.AppVersion) , KiiClause.Or(clauses)));
					query.Limit = Setting.Common.LoadMaxCount;
					result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta , KiiWrapper.SaveLevel.SaveAndKeep).Query(query , string.Empty , sort:ModeData.SortMode.None);
				
					// Both lists are compared in full, so each match costs friends × results
					// comparisons. Each matched friend is saved with its new MetaURI.
					foreach(KiiWrapperObject friendObj in idList) {
						foreach(KiiWrapperObject metaObj in result) {
							if(friendObj.GetString("ID") == metaObj.GetString("ID")) {
								friendObj["MetaURI"] = metaObj.Uri.ToString();
								friendObj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
							}
						}
					}
				}

				foreach(string tmp in uriList) result.Add(KiiWrapperObject.CreateByUri(new Uri(tmp)));
				
				// Cached-URI friends are added after the queried ones, so the final order comes
				// only from this sort.
				result.Sort(sortMode);
				this.data = new UserListData(result , 100);
			}
			
			else this.data = default(UserListData);
			
			// Runs only when loading succeeded; any exception shows the localized message instead
			// and skips setInitEnd.
			setInitEndProcess();

		}
		catch(Exception e) {
			//通信エラーなど
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if(!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
	
	//通常のエラーダイアログ表示
	protected IEnumerator showError( string text ) {
		// Clears the interrupt block and re-enables input, undoing setSelectConfimation, before
		// the error window opens.
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init( 
			"InputError" , 
			new ErrorWindow(
				gameObject , 
				"close" , 
				Localization.Get("ERROR") , 
				Localization.Get(text) , 
				new mButton("Close" , Localization.Get("CLOSE"))
			) ,
			WindowController.WindowOption.Show ) ;
			
		yield return null;
	}

	/// <summary>
	/// Like setInit, but only friends with a cached MetaURI are shown. Friends whose meta has never
	/// been resolved are left out until setInit runs again.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode , bool overwrite) {
		try {
			//ユーザー一覧を取得
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList , KiiWrapper.SaveLevel.UnSaveAndKeep);
			idList = bucket.Query( query , "MyList" , sort:ModeData.SortMode.None );

			KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save , ModeData.SortMode.None);
			foreach(KiiWrapperObject friendObj in idList) {
				if( (!friendObj.Has("PreRegist") || !friendObj.GetBoolean("PreRegist")) ) tList.Add(friendObj);
			}
			idList = tList;
			
			count = idList.Count;

			if(idList.Count > 0) {
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save , ModeData.SortMode.None);
				
				foreach(KiiWrapperObject friendObj in idList) {
					bool isHit = false;
					if( mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0) {
						foreach(NetworkData.UserData data in mResource.NetworkController.data.userList) {
							if(data.ID == friendObj.GetString("ID")) isHit = true;
						}
					}
					if(isHit) continue;

					if(!friendObj.Has("MetaURI")) continue;
					
					result.Add(KiiWrapperObject.CreateByUri(new Uri(friendObj.GetString("MetaURI")) , KiiWrapper.SaveLevel.UnSaveAndKeep));
				}
				
				result.Sort(sortMode);

				this.data = new UserListData(result , 100);
			}
			
			else this.data = default(UserListData);

			setReloadEndProcess();

		}
		catch(Exception e) {
			// Unlike setInit, the stack trace is not logged here.
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if(!isError) {
			mResource.Thread.main = setReloadEnd(mode , overwrite);
		}
	}
}
