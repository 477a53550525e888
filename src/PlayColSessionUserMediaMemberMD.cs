/*
 * Lists the users whose IDs belong to the current media's artist and master sets, and lets the
 * player invite one into a hidden Photon session room. setInit queries the Kii user bucket once
 * and keeps the result; setReload only re-sorts it, and setContents and setUpdate rebuild the
 * scroll list for the current page (seek) and sort order. Picking a row runs setSelect, then
 * setSelectConfimation, then the coroutine chain setSelectPreCalc, setSelectCalc and setSelectEnd,
 * each handed to mResource.Thread. selectUri and locationList carry state between these steps, and
 * locationList is read from and written back to the "LocationList" mode value.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class PlayColSessionUserMediaMemberMD : PageModule {
	#region params
	//List Data
	public UserListData data;
	//List ScrollList
	public ScrollListModule listModule;
	protected string delID;
	//List Count
	public int count = 0;
	//list Seek
	private int seek = 0;
	//list NextPage
	private bool hasNext = false;
	//sortmode
	public ModeData.SortMode sortMode = ModeData.SortMode.Time;

	//Navigation
	//prevbutton
	private GenericButton prevButton;
	//nextbutton
	private GenericButton nextButton;
	//sortbutton
	private GenericButton sortButton;

	/// <summary>
	/// Slot number per user ID, parsed from and serialized back to the "LocationList" mode string
	/// in the form "id.slot,id.slot".
	/// </summary>
	public Dictionary<string,int> locationList;
	#endregion

	#region ModuleMethod
	protected override void initData(){
		base.initData("PlayColSessionUserMediaMember", "ICol", Localization.Get("PlayColSessionUserMediaMemberPage"), Localization.Get("ColMode"), false, ModeData.Mode.Other, false, false, true, false, true, new mDefine[0], new mDefine[0]);
	}

	protected override void setFrame(){
		base.setFrame();

		controller.infomationModule.sub(this.pageName);

		this.controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);

		// Sort mode and page index are read from shared settings and mode data, so returning to
		// the page keeps the previous order and page; the page index defaults to 0.
		this.sortMode = mResource.Mode.setting.SortModeMulti;

		this.seek = mResource.Mode.now<int>("ListSeekCount", 0);
		this.locationList = new Dictionary<string, int>();
		// Parses "a.1,b.3" into {a:1, b:3}: each comma-separated entry is split on '.', the part
		// before it is the key and the part after is parsed as an int; a repeated key keeps its
		// first value.
		if (!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList"))) {
			string[] locationNumber = mResource.Mode.get<string>("LocationList").Split(',');
			foreach(string num in locationNumber){
				var split = num.Split('.');
				if(!locationList.ContainsKey(split[0])){
					this.locationList.Add(split[0],int.Parse(split[1]));
				}
			}
		}
		this.isDemoUnUseCancel = true;
		if (mResource.NetworkController.data.userList.size > 1) {
			controller.nowPage.isPushCancel = true;
		}
	}

	protected override void setContents(){
		base.setContents();
		// The list key combines ID, seek and sortMode, so each page and sort order gets its own
		// list; swipe directions come back through setGesture for paging.
		this.listModule = ScrollListModule.Initialize(this.ID + this.seek + this.sortMode, ScrollListModule.Type.FriendUser, gameObject, "setSelect", Setting.Common.ScrollView, this.contents.transform, new Vector3(400f, 640f, 0f), this.controller, true).setGesture(this.gameObject, "setGesture");

		// Paging and sort buttons are parented to the controller's button layer rather than this
		// page, which is why setExit destroys them explicitly; in landscape an offset is added to
		// each position.
		this.prevButton = GenericButton.Initialize(0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));

		this.nextButton = GenericButton.Initialize(0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));

		this.nextButton.transform.localScale = this.prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;

		this.sortButton = GenericButton.Initialize(0, gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[(int)this.sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));
		controller.footerModule.setAllDisable();
		// Rows are only added when data was loaded and is non-empty; setInit leaves data as
		// default when the media has no artist or master IDs of its own.
		if (this.data.isSet() && this.data.Count > 0) {
			listModule.add(null, Setting.ColorSet.Blue.c, this.data);
		}
		if (this.listModule != null) {
			this.listModule.setShow();
		}
		// The initial sort label is replaced by the localized key with "Entry" appended, then its
		// width is fitted to the sort button design.
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)this.sortMode] + "Entry");
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		//prevdisable
		if (this.seek > 0) {
			// Prev is enabled only past the first page, and Next only when hasNext is set, the
			// same conditions setControl checks before paging.
			this.prevButton.setDisable(false);
		} else {
			this.prevButton.setDisable(true);
		}
		//nextdisable
		if (this.hasNext) {
			this.nextButton.setDisable(false);
		} else {
			this.nextButton.setDisable(true);
		}
	}

	protected override void setShow(){
		base.setShow();
		// Shows the total, first and last row numbers of the current page. With a page size of 20,
		// seek 1 and count 35: first is 1*20+1 = 21 (passed through mUtil.low with 1), last is 35
		// because 35 < 40; with count 0 the first number is 0.
		this.controller.infomationModule.set("ListCountFormat", new string[]{"" + this.count, "" + ((this.count > 0) ? mUtil.low(this.seek * Setting.Common.ListMaxCount + 1, 1) : 0), "" + ((this.count < (this.seek + 1) * Setting.Common.ListMaxCount) ? this.count : (this.seek + 1) * Setting.Common.ListMaxCount)});
		// A pending friend request highlights the Recieve control, which setControl maps to the
		// received-request list page.
		if (mResource.User.newFriendRequest > 0) {
			this.controlModule.activeLight(ModeData.ControlMode.Recieve);
		}
	}

	protected override void setUpdate(ModeData.ControlMode mode){
		base.setUpdate(mode);
		// Rebuilds the list for the new seek or sortMode; the buttons made in setContents are
		// reused, and only their label and enabled state change.
		this.listModule = ScrollListModule.Initialize(this.ID + this.seek + this.sortMode, ScrollListModule.Type.FriendUser, gameObject, "setSelect", Setting.Common.ScrollView, this.contents.transform, new Vector3(400f, 640f, 0f), this.controller, true).setGesture(this.gameObject, "setGesture");

		if (this.data.isSet() && this.data.Count > 0) {
			listModule.add(null, Setting.ColorSet.Blue.c, this.data);
		}
		if (this.listModule != null) {
			this.listModule.setShow();
		}
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)this.sortMode] + "Entry");
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		//prevdisable
		if (this.seek > 0) {
			this.prevButton.setDisable(false);
		} else {
			this.prevButton.setDisable(true);
		}
		//nextdisable
		if (this.hasNext) {
			this.nextButton.setDisable(false);
		} else {
			this.nextButton.setDisable(true);
		}
	}

	protected override void setReshow(ModeData.ControlMode mode){
		base.setReshow(mode);
		this.controller.infomationModule.set("ListCountFormat", new string[]{"" + this.count, "" + ((this.count > 0) ? mUtil.low(this.seek * Setting.Common.ListMaxCount + 1, 1) : 0), "" + ((this.count < (this.seek + 1) * Setting.Common.ListMaxCount) ? this.count : (this.seek + 1) * Setting.Common.ListMaxCount)});
	}

	public override void setExit(){
		if (this.nextButton != null && this.nextButton.gameObject != null) {
			UnityEngine.Object.Destroy(this.nextButton.gameObject);
		}
		if (this.prevButton != null && this.prevButton.gameObject != null) {
			UnityEngine.Object.Destroy(this.prevButton.gameObject);
		}
		if (this.sortButton != null && this.sortButton.gameObject != null) {
			UnityEngine.Object.Destroy(this.sortButton.gameObject);
		}
	}
	#endregion

	#region ControlMethod
	///<summary>
	/// method setGesture
	///</summary>
	public void setGesture(int direction){
		// Positive direction goes to the next page, negative to the previous; zero does nothing.
		if (direction > 0) {
			this.setNext();
		} else if (direction < 0) {
			this.setPrev();
		}
	}
	///<summary>
	/// method setPrev
	///</summary>
	public void setPrev(){
		this.setControl(ModeData.ControlMode.Prev);
	}
	///<summary>
	/// method setNext
	///</summary>
	public void setNext(){
		this.setControl(ModeData.ControlMode.Next);
	}
	///<summary>
	/// method setSort
	///</summary>
	public void setSort(){
		this.setControl(ModeData.ControlMode.Sort);
	}

	/// <summary>
	/// URI key into data.data of the row being invited; every later step of the selection chain
	/// reads it, so it must stay unchanged while that chain runs.
	/// </summary>
	public string selectUri;
	public void setSelect(string uri){
		// Empty URIs are ignored; otherwise the user's details are shown in a yes/no window whose
		// answer comes back to setSelectConfimation.
		if (string.IsNullOrEmpty(uri)) {
			return;
		}
		this.selectUri = uri;
		WindowController.Init("UserInfomation", new UserInfomationWindow(this.gameObject, "setSelectConfimation", Localization.Get("ColBattleRequestConfimation"), this.data.data[this.selectUri], new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	public void setSelectConfimation(string mode){
		// Any answer other than "yes" cancels without side effects.
		if (mode != "yes") {
			return;
		}
		// Inside a room, a user already in the network user list cannot be invited again; the
		// row's ID is compared with each entry's ID.
		if (mResource.NetworkController.InRoom) {
			if (mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0) {
				foreach (NetworkData.UserData user in mResource.NetworkController.data.userList) {
					if (this.data.data[this.selectUri].ID == user.ID) {
						mResource.Thread.main = this.showError("AlreadyExistMatching");
						return;
					}
				}
			}
		}
		// Input stays disabled and cancel pushing is enabled while the chain runs; setSelectEnd
		// and showError call mResource.Instance.Enable afterwards.
		mResource.Instance.Disable(true);
		controller.nowPage.isPushCancel = true;
		mResource.Thread.main = this.setSelectPreCalc(this.selectUri);
	}

	/// <summary>
	/// Makes sure Photon is reachable and connected before setSelectCalc: without network
	/// reachability it stops via loadError; when not connected and Connect(false) returns true it
	/// waits a frame at a time until the lobby is joined, aborting on isError; if Connect returns
	/// false it still continues.
	/// </summary>
	public IEnumerator setSelectPreCalc(string uri){
		//unreachable
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = this.loadError("network related exception");
			yield break;
		}
		if (!PhotonNetwork.connected && mResource.NetworkController.Connect(false)) {
			while (!PhotonNetwork.insideLobby) {
				yield return null;
				//error
				if (this.isError) {
					mResource.Thread.main = this.Error(Localization.Get("Invalid Data"));
					yield break;
				}
			}
		}
		// Room creation and messaging run on the load slot rather than the main one.
		mResource.Thread.load = this.setSelectCalc(uri);
	}

	/// <summary>
	/// Puts the player in a room, messages the chosen user, then hands off to setSelectEnd. Outside
	/// a room a ColSession room is created for the media's event ID and the coroutine waits while
	/// inRoomProcess is set; if CreateRoom returns false it skips messaging and goes straight to
	/// setSelectEnd.
	/// </summary>
	public IEnumerator setSelectCalc(string uri){
		//create
		if (!PhotonNetwork.inRoom) {
			//create data
			if (mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSession, false, Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID")), false)) {
				while (mResource.NetworkController.inRoomProcess) {
					yield return null;
					if (this.isError) {
						mResource.Thread.main = this.Error(Localization.Get("Can't go into room"));
						yield break;
					}
				}
			} else {
				mResource.Thread.main = this.setSelectEnd(uri);
				yield break;
			}
			// A newly created room is hidden from the lobby room list; the chosen user gets its
			// name in the message below.
			PhotonNetwork.room.visible = false;
		}
		// Interruptions are blocked from here until setSelectEnd or showError clears the flag.
		this.isCantInterrupt = true;
		try{
			// The row's ID is looked up as a Kii user name; a null user is passed over with no
			// message, while a missing topic throws and ends in the generic Exception handler with
			// that exception's default message.
			KiiWrapperUser user = KiiWrapperUser.FindUserByUserName(this.data.data[this.selectUri].ID);
			if (user != null) {
				KiiWrapperTopic topic = user.topic(Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save);
				if (topic != null) {
					// The message carries the localized subject and body filled with the player's
					// name, plus the current room name and the MediaID.
					topic.SendMessage(ModeData.Mode.Play_Col_Session_UserSelect, string.Format(Localization.Get("ColBattleSubject"), mResource.User.name), string.Format(Localization.Get("ColBattleRequest"), mResource.User.name), mResource.NetworkController.room.name, mResource.Mode.get<string>("MediaID"));
				} else {
					throw new Exception();
				}
			}
		} catch(NotFoundException){
			// A member with no account (a player the operators keep, as the tutorial's rival) is sent nothing either, and has no
			// device to come from: they are played on this one, as random matching's kept players.
			mResource.NetworkController.data.addUser(this.data.data[this.selectUri].ID, true, false);
			mResource.NetworkController.data.addID(this.data.data[this.selectUri].ID, true, false);
		} catch(Exception e){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}

		if (!this.isExist()) {
			yield break;
		}
		if (!this.isError) {
			mResource.Thread.main = this.setSelectEnd(uri);
		}
	}

	/// <summary>
	/// Records the invited user in the network data and the slot map, then shows the sent
	/// confirmation.
	/// </summary>
	public IEnumerator setSelectEnd(string uri){
		// The master client also registers its own ID in team 1.
		if (PhotonNetwork.isMasterClient) {
			mResource.NetworkController.data.addTeam(mResource.User.ID, 1);
		}
		// A non-empty ReplaceID user is removed from locationList and the network data before the
		// new user is added.
		if (!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID"))) {
			this.locationList.Remove(mResource.Mode.get<string>("ReplaceID"));
			mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID"));
		}
		mResource.NetworkController.data.addUser(this.data.data[this.selectUri].ID);
		mResource.NetworkController.data.addID(this.data.data[this.selectUri].ID);
		mResource.NetworkController.data.setCharaData(this.data.data[this.selectUri].ID, this.data.data[this.selectUri]);
		// Team follows the slot number: below 3 gives team 1, 3 and above give team 2; e.g.
		// SetNumber 2 gives team 1, SetNumber 4 gives team 2.
		mResource.NetworkController.data.addTeam(this.data.data[this.selectUri].ID, (mResource.Mode.get<int>("SetNumber") >= 3) ? 2 : 1);
		// The slot map is then written back to "LocationList" as "id.slot" entries joined by
		// commas, the format setFrame parses.
		this.locationList[this.data.data[this.selectUri].ID] = mResource.Mode.get<int>("SetNumber");
		if (this.locationList.Count > 0) {
			List<string> tmpArray = new List<string>();
			foreach(KeyValuePair<string, int> tmp in this.locationList){
				tmpArray.Add(tmp.Key + "." + tmp.Value);
			}
			mResource.Mode.set("LocationList", string.Join(",", tmpArray.ToArray()), ModeData.Option.Override);
		}
		this.isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("Selected", new ErrorWindow(this.gameObject, "setSelectEndConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("ColBattleRequestSent"), this.data.data[this.selectUri].userName), new mButton("exit", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
		yield return null;
	}

	public void setSelectEndConfimation(string mode){
		// After the confirmation closes, the row's URI is stored under "CharaData_" plus the slot
		// number, e.g. "CharaData_3", and backModule is given 2, unlike the single step used by
		// Back.
		mResource.Mode.set("CharaData_" + mResource.Mode.get<int>("SetNumber"), this.data.data[this.selectUri].Uri, ModeData.Option.Override);
		controller.backModule(2);
	}
	
	///<summary>
	/// method setControl
	///</summary>
	public override void setControl(ModeData.ControlMode mode){
		// Ignored while an animation runs or the control flag is off.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}
		if (mode == ModeData.ControlMode.None) {
			return;
		}

		// Sort toggles between Name and Time (any other mode becomes Name), saves the choice in
		// settings and in PlayerPrefs under a sha256-hashed key, then calls update.
		if (mode == ModeData.ControlMode.Sort) {
			if(this.sortMode == ModeData.SortMode.Name){
				this.sortMode = ModeData.SortMode.Time;
			}else{
				this.sortMode = ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeMulti = this.sortMode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeMulti"), (int)this.sortMode);
			PlayerPrefs.Save();
			this.update(mode);
		}

		// Next and Prev move seek by one within bounds and store it as "ListSeekCount", which
		// setFrame reads back.
		if (mode == ModeData.ControlMode.Next) {
			if (!this.hasNext) {
				return;
			}
			this.seek++;
			mResource.Mode.set("ListSeekCount", this.seek);
			this.update(mode);
		}

		if (mode == ModeData.ControlMode.Prev) {
			if (this.seek <= 0) {
				return;
			}
			this.seek--;
			mResource.Mode.set("ListSeekCount", this.seek);
			this.update(mode);
		}

		// New, Send and Recieve open the friend register, sent-request and received-request pages.
		if (mode == ModeData.ControlMode.New) {
			controller.loadModule(ModeData.Mode.Other_Friend_Register);
		}
		if (mode == ModeData.ControlMode.Send) {
			controller.loadModule(ModeData.Mode.Other_Friend_Request_SendList);
		}
		if (mode == ModeData.ControlMode.Recieve) {
			controller.loadModule(ModeData.Mode.Other_Friend_Request_ReceiveList);
		}

		if (mode == ModeData.ControlMode.Back) {
			controller.backModule();
		}
	}
	///<summary>
	/// method setCancel
	///</summary>
	public override void setCancel(string ID, string Name){
		// Removes the user from the network data and tells the player the matching was cancelled.
		mResource.NetworkController.data.clearUser(ID);
		WindowController.Init("Canecel", new ErrorWindow(this.gameObject, "close", Localization.Get("Confimation"), string.Format(Localization.Get("CancelMatching"), Name), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}
	#endregion

	#region CalculateMethod
	///<summary>
	/// method setInit
	///</summary>
	protected override IEnumerator setInit(bool overwrite){
		try{
			//filter
			string eventID = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID",(string.Empty)));
			List<string> memberIDs = new List<string>();
			memberIDs.AddRange(Setting.Media.Data[mResource.Mode.get<string>("MediaID",(string.Empty))].media.artistIDs);
			memberIDs.AddRange(Setting.Media.Data[mResource.Mode.get<string>("MediaID",(string.Empty))].media.masterIDs);
			if (!string.IsNullOrEmpty(eventID) && Setting.MediaEvent.Data.ContainsKey(eventID)) {
				memberIDs.AddRange(Setting.MediaEvent.Data[eventID].media.artistIDs);
				memberIDs.AddRange(Setting.MediaEvent.Data[eventID].media.masterIDs);
			}

			// Querying happens only when the media itself has artist or master IDs; otherwise data
			// is left default and no rows are added, even if the event has IDs.
			if (Setting.Media.Data[mResource.Mode.get<string>("MediaID",(string.Empty))].media.artistIDs.Count > 0 ||Setting.Media.Data[mResource.Mode.get<string>("MediaID",(string.Empty))].media.masterIDs.Count > 0) {
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
				List<string> ids = new List<string>();
				List<KiiCorp.Cloud.Storage.KiiClause> clauseList = new List<KiiCorp.Cloud.Storage.KiiClause>();
				foreach (string sepcial in memberIDs) {
					// Duplicate IDs are skipped so each gets one Equals clause.
					if (ids.Contains(sepcial)) {
						continue;
					}
					ids.Add(sepcial);
					clauseList.Add(KiiClause.Equals("ID", sepcial));
				}
				if (clauseList.Count > 0) {
					var clauses = clauseList.ToArray();
					// Matches any listed ID, but never the guest account's hashed ID or the
					// player's own ID, and only users whose Version is at most the app version; at
					// most LoadMaxCount rows come back.
					query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)), KiiClause.NotEquals("ID", mResource.User.ID), KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion), KiiClause.Or(clauses)));
					query.Limit = Setting.Common.LoadMaxCount;
					result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.SaveAndKeep).Query(query);
				}
				result.Sort(sortMode);
				// The sorted query result stays in result so setReload can re-sort it without
				// another query.
				this.data = new UserListData(result, 100);
			} else {
				this.data = default(UserListData);
			}
			this.setInitEndProcess();
		} catch(Exception e){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}
		if (!this.isError) {
			mResource.Thread.main = this.setInitEnd(overwrite);
		}
	}

	protected IEnumerator showError(string text){
		// Error exit of the selection chain: clears the interrupt block and re-enables input
		// before showing the message.
		this.isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InputError", new ErrorWindow(this.gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	///<summary>
	/// method setReload
	///</summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite){
		try{
			// Re-sorts the rows from setInit with the current sortMode; the bucket is not queried
			// again.
			result.Sort(sortMode);
			this.data = new UserListData(result, 100);
			this.setReloadEndProcess();
		} catch(Exception e){
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}
		if (!this.isError) {
			mResource.Thread.main = this.setReloadEnd(mode, overwrite);
		}
	}
	#endregion
}
