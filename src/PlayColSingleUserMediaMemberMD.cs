/*
 * Shows a paged, sortable list of users who are members of the current media, and lets the player
 * pick one as the rival for a single col battle. Member IDs come from the media and its event, and
 * are queried from the user-meta bucket. Picking a user opens a confirmation, and on "yes" the
 * work runs as coroutines chained through mResource.Thread: setSelectPreCalc connects,
 * setSelectCalc joins or creates a room and messages the user, and setSelectEnd registers them
 * with a team and slot. The locationList slot map, and the selectUri chosen in setSelect, are
 * shared across all of these steps.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class PlayColSingleUserMediaMemberMD : PageModule {
	public UserListData data;
	public ScrollListModule listModule;
	public string selectUri;
	protected string delID;
	public int count;
	/// <summary>
	/// Zero-based page index, restored from "ListSeekCount" in setFrame and written back on every
	/// Prev/Next so the page survives a reload.
	/// </summary>
	private int seek;
	private bool hasNext;
	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;
	/// <summary>
	/// Maps a user ID to the slot number (SetNumber) they occupy; parsed from the "LocationList"
	/// mode string and rewritten in setSelectEnd.
	/// </summary>
	public Dictionary<string, int> locationList;
	public ModeData.SortMode sortMode = ModeData.SortMode.Time;

	protected override void initData() {
		base.initData("PlayColSingleUserMediaMember", "ICol", Localization.Get("PlayColSingleUserMediaMemberPage"), Localization.Get("ColMode"), false, ModeData.Mode.Other, false , false, true, false, true, new mDefine[] {}, new mDefine[] {});
	}

	protected override void setFrame() {
		base.setFrame();

		// Default
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject, this.transform, this.controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);

		// Restores the last sort choice; setControl keeps this setting and PlayerPrefs in step
		// when the sort is toggled.
		sortMode = mResource.Mode.setting.SortModeMulti;

		seek = mResource.Mode.now<int>("ListSeekCount");

		locationList = new Dictionary<string, int>();
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList"))) {
			// Format is "ID.slot" pairs joined by commas, e.g. "abc.1,def.3" becomes {abc:1,
			// def:3}; each entry is expected to hold a '.' followed by an integer.
			string[] LocationList = mResource.Mode.get<string>("LocationList").Split(","[0]);
			foreach(string List in LocationList) {
				string[] Data = List.Split("."[0]);
				// With a duplicated ID only the first slot is kept.
				if(!locationList.ContainsKey(Data[0])) {
					locationList.Add(Data[0], int.Parse(Data[1]));
				}
			}
		}

		// WalkThroughチュートリアルの警告無効
		isDemoUnUseCancel = true;

		// Once another user is already in the network user list, the page is marked as push-cancel
		// so the matching can be cancelled from here.
		if(mResource.NetworkController.data.userList.size > 1) {
			controller.nowPage.isPushCancel = true;
		}
	}

	protected override void setContents() {
		base.setContents();

		// The list key includes the page index and sort mode, so each page and sort combination
		// gets its own list ID.
		listModule = ScrollListModule.Initialize( ID + seek.ToString() + sortMode.ToString() , ScrollListModule.Type.FriendUser , this.gameObject , "setSelect" , Setting.Common.ScrollView , contents.transform , new Vector3(400f, 640f, 0f) , controller , true)
													.setGesture(this.gameObject , "setGesture");

		// Both pager buttons sit on the controller's button layer, shifted by the landscape offset
		// when the scene is landscape.
		prevButton = GenericButton.Initialize(0, this.gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton = GenericButton.Initialize(0, this.gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;

		// ソート要素生成
		sortButton = GenericButton.Initialize(0, this.gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));

		controller.footerModule.setAllDisable();

		// An unset or empty result adds nothing, leaving the list empty.
		if(this.data.isSet() && this.data.Count > 0) {
			listModule.add(null, Setting.ColorSet.Blue.c , this.data);
		}

		if(listModule != null) {
			listModule.setShow(true);
		}

		// ソートボタンを変更
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode] + "Entry");
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		// Prev is disabled on the first page, since setControl refuses to go below zero anyway.
		if(seek > 0) {
			prevButton.setDisable(false);
		} else {
			prevButton.setDisable(true);
		}

		if(hasNext) {
			nextButton.setDisable(false);
		} else {
			nextButton.setDisable(true);
		}
	}

	protected override void setShow() {
		base.setShow();

		// Fills the count line with total, first and last shown index; e.g. with ListMaxCount 20,
		// count 45 and seek 1 it passes "45", 21 (after mUtil.low) and 40, while count 45 on seek
		// 2 gives a last index of 45, and count 0 gives a first index of 0.
		controller.infomationModule.set("ListCountFormat", new string[] {
			this.count.ToString(),
			((this.count > 0) ? mUtil.low((this.seek * Setting.Common.ListMaxCount) + 1 , 1) : 0).ToString(),
			((this.count < ((this.seek + 1) * Setting.Common.ListMaxCount)) ? this.count.ToString() : ((this.seek + 1) * Setting.Common.ListMaxCount).ToString())
		});

		// Pending friend requests light up the Recieve control.
		if(mResource.User.newFriendRequest > 0) {
			controlModule.activeLight(ModeData.ControlMode.Recieve);
		}
	}

	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);

		// Rebuilds the list under the new key after a sort or page change, but reuses the buttons
		// built in setContents, so that must have run first.
		listModule = ScrollListModule.Initialize( ID + seek.ToString() + sortMode.ToString() , ScrollListModule.Type.FriendUser , this.gameObject , "setSelect" , Setting.Common.ScrollView , contents.transform , new Vector3(400f, 640f, 0f) , controller , true)
													.setGesture(this.gameObject , "setGesture");

		if(this.data.isSet() && this.data.Count > 0) {
			listModule.add(null, Setting.ColorSet.Blue.c , this.data);
		}

		if(listModule != null) {
			listModule.setShow(true);
		}

		// ソートボタンを変更
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode] + "Entry");
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		if(seek > 0) {
			prevButton.setDisable(false);
		} else {
			prevButton.setDisable(true);
		}

		if(hasNext) {
			nextButton.setDisable(false);
		} else {
			nextButton.setDisable(true);
		}
	}

	protected override void setReshow(ModeData.ControlMode mode) {
		base.setReshow(mode);

		controller.infomationModule.set("ListCountFormat", new string[] {
			this.count.ToString(),
			((this.count > 0) ? mUtil.low((this.seek * Setting.Common.ListMaxCount) + 1 , 1) : 0).ToString(),
			((this.count < ((this.seek + 1) * Setting.Common.ListMaxCount)) ? this.count.ToString() : ((this.seek + 1) * Setting.Common.ListMaxCount).ToString())
		});
	}

	/// <summary>
	/// The three buttons are parented to the controller's button layer rather than this page, so
	/// they are destroyed here when the page exits.
	/// </summary>
	public override void setExit() {
		if(nextButton != null && nextButton.gameObject != null) {
			Destroy(nextButton.gameObject);
		}
		if(prevButton != null && prevButton.gameObject != null) {
			Destroy(prevButton.gameObject);
		}
		if(sortButton != null && sortButton.gameObject != null) {
			Destroy(sortButton.gameObject);
		}
	}

	/// <summary>
	/// A positive swipe pages forward and a negative one back; zero does nothing.
	/// </summary>
	public void setGesture(int direction) {
		if(direction > 0) {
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

	/// <summary>
	/// Stores the URI for every later step of the selection chain, which all read
	/// data.data[selectUri], so the URI must be a key of the loaded list.
	/// </summary>
	new public void setSelect(string uri) {
		if(string.IsNullOrEmpty(uri)) {
			return;
		}

		selectUri = uri;
		WindowController.Init("UserInfomation" , new UserInfomationWindow(
			this.gameObject , "setSelectConfimation"
			, Localization.Get("ColBattleRequestConfimation")
			, data.data[selectUri]
			, new mButton("yes" , Localization.Get("YES") , "SubmitIcon")
			, new mButton("no" , Localization.Get("NO") , "CloseIcon")
		) , WindowController.WindowOption.Show);
	}

	public void setSelectConfimation(string mode) {
		// Any answer but "yes" cancels without touching state.
		if(mode != "yes") {
			return;
		}

		// Refuses a user whose ID already matches someone in the room's user list.
		if(mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0) {
			// すでに部屋に人がいる場合の処理
			foreach(NetworkData.UserData userData in mResource.NetworkController.data.userList) {
				if(data.data[selectUri].ID == userData.ID) {
					mResource.Thread.main = showError("AlreadyExistMatching");
					return;
				}
			}
		}

		// Input stays disabled until setSelectEnd or showError re-enables it.
		mResource.Instance.Disable(true);

		controller.nowPage.isPushCancel = true;

		mResource.Thread.main = setSelectPreCalc(selectUri);
	}

	public IEnumerator setSelectPreCalc(string uri) {
		// Without any internet reachability the chain stops before trying to connect.
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}

		// とりあえず接続中でなければ
		if (!PhotonNetwork.connected) {
			// If Connect() returns true, this waits frame by frame for the lobby and aborts once
			// isError is set; if it returns false, the chain goes on without waiting.
			if(mResource.NetworkController.Connect()) {
				while(!PhotonNetwork.insideLobby) {
					yield return null;
					if(isError == true) {
						mResource.Thread.main = Error(Localization.Get("Invalid Data"));
						yield break;
					}
				}
			}
		}

		// Hands over to the load thread rather than the main one.
		mResource.Thread.load = setSelectCalc(uri);
	}


	public IEnumerator setSelectCalc(string uri) {
		if(PhotonNetwork.inRoom == false) {

			// If CreateRoom fails this goes straight to setSelectEnd and stops here.
			if(mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSingle , false , Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID")) , false)) {
				// Polls each frame until the room join finishes, stopping with an error if isError
				// is raised meanwhile.
				while(mResource.NetworkController.inRoomProcess) {
					yield return null;
					if(isError == true) {
						mResource.Thread.main = Error(Localization.Get("Can't go into room"));
						yield break;
					}
				}
			} else {
				// ルームにいっている場合は次へ
				mResource.Thread.main = setSelectEnd(uri);
				yield break;
			}

			// 一応バトルの部屋はすべて非表示に
			PhotonNetwork.room.visible = false;
		}

		// Blocks interruption while the remote lookup and registration run; setSelectEnd and
		// showError clear it.
		isCantInterrupt = true;

		// ユーザーデータ取得＆マッチングを行う
		try {
			// The member ID is used as the user name for the lookup. If found, their user topic
			// receives the request with this room's name and the MediaID so they can join; a found
			// user without a topic ends in the generic catch, and a null user gets no message but
			// still proceeds.
			KiiWrapperUser userListData = KiiWrapperUser.FindUserByUserName(data.data[selectUri].ID);

			if(userListData != null) {
				KiiWrapperTopic topicData = userListData.topic(Setting.Bucket.Topic.UserTopic);
				if(topicData != null){
					// 相手の存在が確認できたらメッセージを送る
					topicData.SendMessage(ModeData.Mode.Play_Col_Single_UserSelect , string.Format(Localization.Get("ColBattleSubject") , mResource.User.name) , string.Format(Localization.Get("ColBattleRequest") , mResource.User.name) , mResource.NetworkController.room.name , mResource.Mode.get<string>("MediaID"));
				} else {
					throw new Exception();
				}
			}
		}catch(NotFoundException) {
			// A member with no account (a player the operators keep, as the tutorial's rival) is sent nothing either, and has no
			// device to come from: they are played on this one, as random matching's kept players.
			mResource.NetworkController.data.addUser(data.data[selectUri].ID, true, false);
			mResource.NetworkController.data.addID(data.data[selectUri].ID, true, false);
		}catch(Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if(isExist() == false) {
			yield break;
		}

		if(isError == false) {
			mResource.Thread.main = setSelectEnd(uri);
		}
	}

	public IEnumerator setSelectEnd(string uri) {
		// Matching対象としてUriだけを遷移させる
		if(PhotonNetwork.isMasterClient) {
			// Masterの場合は、２Pで登録を行う
			mResource.NetworkController.data.addTeam(mResource.User.ID, 1);
		}

		// The user being replaced loses both their slot and their network entry before the new
		// user takes over.
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID"))) {
			locationList.Remove(mResource.Mode.get<string>("ReplaceID"));
			mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID"));
		}

		mResource.NetworkController.data.addUser(data.data[selectUri].ID);
		mResource.NetworkController.data.addID(data.data[selectUri].ID);
		mResource.NetworkController.data.setCharaData(data.data[selectUri].ID, data.data[selectUri]);
		// Slots 3 and above go to team 2 and lower slots to team 1, e.g. SetNumber 2 gives team 1
		// and SetNumber 4 gives team 2.
		mResource.NetworkController.data.addTeam(data.data[selectUri].ID, (mResource.Mode.get<int>("SetNumber") >= 3) ? 2 : 1);

		// Assigning by indexer overwrites any earlier slot for the same user instead of throwing
		// like Add.
		locationList[data.data[selectUri].ID] = mResource.Mode.get<int>("SetNumber");

		// ユーザーの表示位置を固定設定して管理
		// ID.Numberの場合
		if(locationList.Count > 0) {
			// Writes the map back in the same "ID.slot" comma format that setFrame parses, e.g.
			// {abc:1, def:3} becomes "abc.1,def.3".
			List<string> tmpArray = new List<string>();
			foreach(KeyValuePair<string, int> tmp in locationList) {
				tmpArray.Add(tmp.Key + "." + tmp.Value);
			}
			mResource.Mode.set("LocationList" ,string.Join("," , tmpArray.ToArray()) , 2);
		}

		isCantInterrupt = false;

		mResource.Instance.Enable(false);

		WindowController.Init("Selected" , new ErrorWindow(
			this.gameObject
			, "setSelectEndConfimation"
			, Localization.Get("Confimation")
			, string.Format(Localization.Get("ColBattleRequestSent") , data.data[selectUri].userName)
			, new mButton("exit" , Localization.Get("CLOSE") , "CloseIcon")
		) , WindowController.WindowOption.Show);

		yield return null;
	}

	public void setSelectEndConfimation(string mode) {
		// Whatever button closed the window, the chosen user's Uri is stored under a per-slot key
		// such as "CharaData_3" before stepping back two modules.
		mResource.Mode.set("CharaData_" + mResource.Mode.get<int>("SetNumber") , data.data[selectUri].Uri , 2);
		controller.backModule(2);
	}

	override public void setControl(ModeData.ControlMode mode) {
		// Input is ignored while an animation runs or control is disabled.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}

		if(mode == ModeData.ControlMode.None) {
			return ;
		}

		// ソート
		if(mode == ModeData.ControlMode.Sort) {
			// Sort toggles between Name and Time, and any other mode becomes Name; the choice is
			// saved under a hashed PlayerPrefs key, and update() reloads through setReload.
			if(sortMode == ModeData.SortMode.Name) {
				sortMode = ModeData.SortMode.Time;
			} else {
				sortMode = ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeMulti = sortMode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeMulti"), (int)sortMode);
			PlayerPrefs.Save();
			update(mode);
		}

		// ページ移動（次）
		if(mode == ModeData.ControlMode.Next) {
			// Next is a no-op when hasNext is false.
			if(!hasNext) {
				return ;
			}
			seek ++;
			mResource.Mode.set("ListSeekCount" , seek);

			update(mode);
		}

		// ページ移動（前）
		if(mode == ModeData.ControlMode.Prev) {
			// Prev is a no-op on page 0.
			if(seek <= 0) {
				return ;
			}
			seek --;
			mResource.Mode.set("ListSeekCount" , seek);

			update(mode);
		}

		if(mode == ModeData.ControlMode.New) {
			controller.loadModule(ModeData.Mode.Other_Friend_Register);
		}

		if(mode == ModeData.ControlMode.Send) {
			controller.loadModule(ModeData.Mode.Other_Friend_Request_SendList);
		}

		if(mode == ModeData.ControlMode.Recieve) {
			controller.loadModule(ModeData.Mode.Other_Friend_Request_ReceiveList);
		}

		// 戻る
		if(mode == ModeData.ControlMode.Back) {
			controller.backModule();
		}
	}

	/// <summary>
	/// Drops the cancelled user from the network data and tells the player by name.
	/// </summary>
	public override void setCancel(string ID , string Name) {
		mResource.NetworkController.data.clearUser(ID);

		WindowController.Init("Canecel" , new ErrorWindow(
			this.gameObject
			, "close"
			, Localization.Get("Confimation")
			, string.Format(Localization.Get("CancelMatching") , Name)
			, new mButton("close" , Localization.Get("CLOSE") , "CloseIcon")
		) , WindowController.WindowOption.Show);
	}

	protected override IEnumerator setInit(bool overwrite) {
		try {
			// Collects candidate IDs from the media's artists and masters, plus those of its event
			// when the media maps to a known event.
			string eventID = Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID" , string.Empty));

			List<string> memberIDs = new List<string>();
			memberIDs.AddRange(Setting.Media.Data[mResource.Mode.get<string>("MediaID" , string.Empty)].media.artistIDs);
			memberIDs.AddRange(Setting.Media.Data[mResource.Mode.get<string>("MediaID" , string.Empty)].media.masterIDs);

			if(!string.IsNullOrEmpty(eventID) && Setting.MediaEvent.Data.ContainsKey(eventID)) {
				memberIDs.AddRange(Setting.MediaEvent.Data[eventID].media.artistIDs);
				memberIDs.AddRange(Setting.MediaEvent.Data[eventID].media.masterIDs);
			}

			// Only the media's own lists decide whether a query runs; event members are added to
			// it but cannot trigger it alone.
			if(Setting.Media.Data[mResource.Mode.get<string>("MediaID" , string.Empty)].media.artistIDs.Count > 0 || Setting.Media.Data[mResource.Mode.get<string>("MediaID" , string.Empty)].media.masterIDs.Count > 0) {
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);

				List<string> ids = new List<string>();
				List<KiiClause> clauseList = new List<KiiClause>();

				foreach(string clauseItem in memberIDs) {
					// Duplicates are skipped, so ["a","b","a"] yields two ID clauses.
					if(ids.Contains(clauseItem)) {
						continue;
					}

					ids.Add(clauseItem);
					clauseList.Add(KiiClause.Equals("ID" , clauseItem));
				}

				if(clauseList.Count > 0) {
					KiiClause[] clauses = clauseList.ToArray();

					// Matches any listed ID, excluding the hashed guest ID and the current user,
					// and only users whose Version is at most this app's version.
					query = new KiiQuery(KiiCorp.Cloud.Storage.KiiClause.And(
						KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
						KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mResource.User.ID),
						KiiCorp.Cloud.Storage.KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
						KiiCorp.Cloud.Storage.KiiClause.Or(clauses)
					)
					);
					query.Limit = Setting.Common.LoadMaxCount;

					result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.SaveAndKeep).Query(query, string.Empty , ModeData.SortMode.None);
				}
				// If no clause was built, the empty result created above is sorted instead, so
				// result is never left unset on this branch.
				result.Sort(sortMode);

				data = new UserListData(result, 100);
			} else {
				data = default;
			}

			// ここまでに必要なデータクエリは撮るだけ取っている
			setInitEndProcess();
		} catch(Exception e) {

			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if(isError == false) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}

	protected IEnumerator showError(string text) {
		// Undoes the input lock and interruption block set during selection, then shows the
		// localized error.
		isCantInterrupt = false;

		mResource.Instance.Enable(false);

		WindowController.Init("InputError" , new ErrorWindow(
			this.gameObject
			, "close"
			, Localization.Get("ERROR")
			, Localization.Get(text)
			, new mButton("Close" , Localization.Get("CLOSE"))
		) , WindowController.WindowOption.Show);
		yield return null;
	}

	/// <summary>
	/// Re-sorts the result cached by setInit instead of querying again, so a sort toggle needs no
	/// network; setInit must have set result first.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite) {
		try {
			result.Sort(sortMode);

			data = new UserListData(result, 100);
			setReloadEndProcess();
		} catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if(isError == false) {
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}
