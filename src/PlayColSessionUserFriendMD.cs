/*
 * Shows a paged, sortable list of the user's friends and sends a session invitation to the one
 * picked. setInit and setReload read the friend-list bucket, drop pre-registered entries, resolve
 * each friend to a user-meta object and sort the results into data. setContents and setUpdate
 * build the scroll list and page buttons from data, seek and sortMode. Picking a row runs a chain
 * of calls: setSelect, then setSelectConfimation, then the coroutines setSelectPreCalc,
 * setSelectCalc and setSelectEnd. Every step reads the same selectUri, and the chain ends with the
 * friend registered in the network data and the slot map saved as "LocationList".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KiiCorp.Cloud.Storage;
using ExitGames.Client.Photon;

public class PlayColSessionUserFriendMD : PageModule
{
	/// <summary>
	/// Friend rows keyed by meta-object URI; rebuilt by setInit and setReload, and indexed with
	/// selectUri during selection.
	/// </summary>
	new public UserListData data;
	public ScrollListModule listModule;
	/// <summary>
	/// Friend-list entries left after entries flagged PreRegist are removed; its size becomes
	/// count.
	/// </summary>
	public KiiWrapperResult idList;
	/// <summary>
	/// Row chosen in setSelect; every later selection step looks up data.data with it, so it must
	/// not change mid-chain.
	/// </summary>
	public string selectUri;
	protected string delID;
	/// <summary>
	/// Friend total shown in the info label; it is set before users already in the room are
	/// skipped, so it can exceed the rows shown.
	/// </summary>
	public int count;
	/// <summary>
	/// The Time default is replaced in setFrame by the saved user sort mode.
	/// </summary>
	new public ModeData.SortMode sortMode = ModeData.SortMode.Time;
	/// <summary>
	/// Zero-based page index, persisted under "ListSeekCount" so it survives rebuilding the page.
	/// </summary>
	private int seek;
	/// <summary>
	/// Gates both the Next control and the next button's enabled state.
	/// </summary>
	private bool hasNext;
	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;
	/// <summary>
	/// Maps a user ID to the slot number (SetNumber) it fills; stored in Mode as "id.slot" pairs
	/// joined by commas.
	/// </summary>
	public Dictionary<string,int> locationList;

	public PlayColSessionUserFriendMD():base()
	{
	}
	
	protected override void initData()
	{
		base.initData("PlayColSessionUserFriend","ICol",Localization.Get("PlayColSessionUserFriendPage"),Localization.Get("ColMode"),false,ModeData.Mode.Other,false,false,true,false,false);
	}
	
	protected override void setFrame()
	{
		base.setFrame();
		controller.infomationModule.sub(pageName);
		// The sort mode and page index are restored here, so setContents can build the matching
		// list key.
		controlModule = ControlModule.Initialize(this.gameObject,this.transform,controller,Setting.PlayCol.LeftMenu,Setting.PlayCol.RightMenu);
		sortMode = mResource.Mode.setting.SortModeUser;
		seek = mResource.Mode.now<int>("ListSeekCount",0);
		locationList = new Dictionary<string, int>();
		// Parses the stored pairs, e.g. "a.1,b.3" gives {a:1, b:3}; when an ID repeats, only its
		// first slot is kept.
		if (!string.IsNullOrEmpty(mResource.Mode.get<string>("LocationList")))
		{
			string[] tmpLocationList = mResource.Mode.get<string>("LocationList").Split(",".ToCharArray());
			foreach (string tmp in tmpLocationList)
			{
				string[] tmpUser = tmp.Split(".".ToCharArray());
				if (!locationList.ContainsKey(tmpUser[0]))
				{
					locationList.Add(tmpUser[0],int.Parse(tmpUser[1]));
				}
			}
		}
		isDemoUnUseCancel = true;
		// Once more than one user is already registered, the page allows cancel pushes.
		if (mResource.NetworkController.data.userList.size > 1)
		{
			controller.nowPage.isPushCancel = true;
		}
	}
	
	protected override void setContents()
	{
		base.setContents();
		// The list ID combines ID, page and sort mode, e.g. page 2 sorted by Name gives
		// ID+"2Name". Each page and order therefore gets its own list. Horizontal gestures are
		// routed to setGesture.
		listModule = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(),ScrollListModule.Type.FriendUser,this.gameObject,"setSelect",Setting.Common.ScrollView,contents.transform,new Vector3(400.0f,640.0f,0.0f),controller,true).setGesture(this.gameObject,"setGesture");
		prevButton = GenericButton.Initialize(0,this.gameObject,"setPrev",Setting.List.Pagenation.PrevButton,Setting.List.Pagenation.PrevButton,null,GenericButton.Mode.Circle,Setting.List.Pagenation.PrevColor,false,controller.buttonLayer.transform,Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton = GenericButton.Initialize(0,this.gameObject,"setNext",Setting.List.Pagenation.NextButton,Setting.List.Pagenation.NextButton,null,GenericButton.Mode.Circle,Setting.List.Pagenation.NextColor,false,controller.buttonLayer.transform,Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		// Both circle buttons share one scale; only their positions differ, shifted when the scene
		// is landscape.
		prevButton.transform.localScale = nextButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		sortButton = GenericButton.Initialize(0,this.gameObject,"setSort",null,Localization.Get(ModeData.SortModeName[(int)sortMode]),null,GenericButton.Mode.SortButton,Setting.List.Pagenation.SortColor,false,controller.buttonLayer.transform,Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));
		controller.footerModule.setAllDisable();
		// A list with no rows is left empty rather than added.
		if (data.isSet() && data.Count > 0)
		{
			listModule.add(null,Setting.ColorSet.Blue.c,data);
		}
		if (listModule != null)
		{
			listModule.setShow(true);
		}
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f,Setting.GenericButton.SortButton.Button.labelDesign,sortButton.label);
		// Prev is enabled only past the first page; Next follows hasNext.
		if (seek > 0)
		{
			prevButton.setDisable(false);
		}
		else
		{
			prevButton.setDisable(true);
		}
		if (hasNext)
		{
			nextButton.setDisable(false);
		}
		else
		{
			nextButton.setDisable(true);
		}
	}
	
	protected override void setShow()
	{
		base.setShow();
		// Passes the total, the first row number and the last row number. With ListMaxCount 20,
		// seek 1 and count 35, the last is min(35, 40) = 35 and the first comes from 21 through
		// mUtil.low. When count is 0 the first is 0.
		controller.infomationModule.set("ListCountFormat",count.ToString(),(count > 0 ? mUtil.low((seek * Setting.Common.ListMaxCount) + 1,1) : 0).ToString(),(count < (seek + 1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString()));
		// Lights the Recieve control while friend requests are pending.
		if (mResource.User.newFriendRequest > 0)
		{
			controlModule.activeLight(ModeData.ControlMode.Recieve);
		}
	}
	
	protected override void setUpdate(ModeData.ControlMode mode)
	{
		base.setUpdate(mode);
		// Called after a page or sort change; a new list is built under the new key instead of
		// reusing the old one.
		listModule = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(),ScrollListModule.Type.FriendUser,this.gameObject,"setSelect",Setting.Common.ScrollView,contents.transform,new Vector3(400.0f,640.0f,0.0f),controller,true).setGesture(this.gameObject,"setGesture");
		if (data.isSet() && data.Count > 0)
		{
			listModule.add(null,Setting.ColorSet.Blue.c,data);
		}
		if (listModule != null)
		{
			listModule.setShow(true);
		}
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f,Setting.GenericButton.SortButton.Button.labelDesign,sortButton.label);
		if (seek > 0)
		{
			prevButton.setDisable(false);
		}
		else
		{
			prevButton.setDisable(true);
		}
		if (hasNext)
		{
			nextButton.setDisable(false);
		}
		else
		{
			nextButton.setDisable(true);
		}
	}
	
	protected override void setReshow(ModeData.ControlMode mode)
	{
		base.setReshow(mode);
		// Only the count label is refreshed on reshow; the list itself is kept.
		controller.infomationModule.set("ListCountFormat",count.ToString(),(count > 0 ? mUtil.low((seek * Setting.Common.ListMaxCount) + 1,1) : 0).ToString(),(count < (seek + 1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.ListMaxCount).ToString()));
	}
	
	/// <summary>
	/// The three buttons live under controller.buttonLayer rather than this page, so they are
	/// destroyed here explicitly.
	/// </summary>
	public override void setExit()
	{
		if (nextButton != null && nextButton.gameObject != null)
		{
			Destroy(nextButton.gameObject);
		}
		if (prevButton != null && prevButton.gameObject != null)
		{
			Destroy(prevButton.gameObject);
		}
		if (sortButton != null && sortButton.gameObject != null)
		{
			Destroy(sortButton.gameObject);
		}
	}
	
	/// <summary>
	/// A positive direction pages forward, a negative one back, and zero does nothing.
	/// </summary>
	public void setGesture(int direction)
	{
		if (direction > 0)
		{
			setNext();
		}
		else
		if (direction < 0)
		{
			setPrev();
		}
	}

	public void setPrev()
	{
		setControl(ModeData.ControlMode.Prev);
	}

	public void setNext()
	{
		setControl(ModeData.ControlMode.Next);
	}
	
	public void setSort()
	{
		setControl(ModeData.ControlMode.Sort);
	}
	
	/// <summary>
	/// An empty URI is ignored. Otherwise the row is kept and a yes/no window shows that user's
	/// data, calling back into setSelectConfimation.
	/// </summary>
	public void setSelect(string uri)
	{
		if (string.IsNullOrEmpty(uri))
		{
			return;
		}
		selectUri = uri;
		WindowController.Init("UserInfomation",new UserInfomationWindow(this.gameObject,"setSelectConfimation",Localization.Get("ColBattleRequestConfimation"),data.data[selectUri],new mButton("yes",Localization.Get("YES"),"SubmitIcon"),new mButton("no",Localization.Get("NO"),"CloseIcon")),WindowController.WindowOption.Show);
	}
	
	public void setSelectConfimation(string mode)
	{
		// Any answer other than "yes" ends the selection.
		if (mode != "yes")
		{
			return;
		}
		// A friend who is already in the current room's user list is refused with an error window,
		// and no invitation is sent.
		if (mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0)
		{
			foreach (NetworkData.UserData tmp in mResource.NetworkController.data.userList)
			{
				if (data.data[selectUri].ID == tmp.ID)
				{
					mResource.Thread.main = showError("AlreadyExistMatching");
					return;
				}
			}
		}
		// Input is disabled for the coroutine chain; it is re-enabled by setSelectEnd or
		// showError.
		mResource.Instance.Disable(true);
		controller.nowPage.isPushCancel = true;
		mResource.Thread.main = setSelectPreCalc(selectUri);
	}
	
	/// <summary>
	/// Without internet reachability the chain stops with a load error. If not connected and
	/// Connect starts, it waits frame by frame for the lobby and aborts on isError. If Connect
	/// returns false it continues at once. The next step is queued on the load thread slot.
	/// </summary>
	public IEnumerator setSelectPreCalc(string uri)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}
		if (!PhotonNetwork.connected && mResource.NetworkController.Connect(false))
		{
			while (!PhotonNetwork.insideLobby)
			{
				yield return null;
				if (isError)
				{
					mResource.Thread.main = Error(Localization.Get("Invalid Data"));
					yield break;
				}
			}
		}
		mResource.Thread.load = setSelectCalc(uri);
		yield break;
	}
	
	/// <summary>
	/// Creates a hidden ColSession room tied to the current media when none is joined, waiting
	/// while inRoomProcess holds. If CreateRoom returns false, it jumps straight to setSelectEnd
	/// and sends no message.
	/// </summary>
	public IEnumerator setSelectCalc(string uri)
	{
		if (!PhotonNetwork.inRoom)
		{
			if (mResource.NetworkController.CreateRoom(NetworkData.RoomType.ColSession,false,Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID")),false))
			{
				while (mResource.NetworkController.inRoomProcess)
				{
					yield return null;
					if (isError)
					{
						mResource.Thread.main = Error(Localization.Get("Can't go into room"));
						yield break;
					}
				}
			}
			else
			{
				mResource.Thread.main = setSelectEnd(uri);
				yield break;
			}
			// Photon's visible flag set to false keeps the room out of lobby listings, so only
			// invited users join it.
			PhotonNetwork.room.visible = false;
		}
		// The send is marked uninterruptible; setSelectEnd clears the flag again.
		isCantInterrupt = true;
		try
		{
			// Finds the friend by ID and sends the invitation with the room name and media ID on
			// their user topic. A missing topic throws and ends in an error window. A missing user
			// skips sending.
			KiiWrapperUser user = KiiWrapperUser.FindUserByUserName(data.data[selectUri].ID);
			if(user != null)
			{
				KiiWrapperTopic topic = user.topic(Setting.Bucket.Topic.UserTopic,KiiWrapper.SaveLevel.Save);
				if(topic != null)
				{
					topic.SendMessage(ModeData.Mode.Play_Col_Session_UserSelect,string.Format(Localization.Get("ColBattleSubject"),mResource.User.name),string.Format(Localization.Get("ColBattleRequest"),mResource.User.name),mResource.NetworkController.room.name,mResource.Mode.get<string>("MediaID"));
				}
				else
				{
					throw new Exception();
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// Stops quietly when isExist() reports false, so the end step does not run.
		if (!isExist())
		{
			yield break;
		}
		if (!isError)
		{
			mResource.Thread.main = setSelectEnd(uri);
		}
	}

	/// <summary>
	/// The master client puts itself on team 1, and any user named by "ReplaceID" is dropped from
	/// both the slot map and the network data. The friend is then added and placed on team 2 when
	/// SetNumber is 3 or more, otherwise team 1. For example, slot 3 gives team 2 and slot 2 gives
	/// team 1.
	/// </summary>
	public IEnumerator setSelectEnd(string uri)
	{
		if (PhotonNetwork.isMasterClient)
		{
			mResource.NetworkController.data.addTeam(mResource.User.ID,1);
		}
		if (!string.IsNullOrEmpty(mResource.Mode.get<string>("ReplaceID")))
		{
			locationList.Remove(mResource.Mode.get<string>("ReplaceID"));
			mResource.NetworkController.data.clearUser(mResource.Mode.get<string>("ReplaceID"));
		}
		mResource.NetworkController.data.addUser(data.data[selectUri].ID);
		mResource.NetworkController.data.addID(data.data[selectUri].ID);
		mResource.NetworkController.data.setCharaData(data.data[selectUri].ID,data.data[selectUri]);
		mResource.NetworkController.data.addTeam(data.data[selectUri].ID,mResource.Mode.get<int>("SetNumber") >= 3 ? 2 : 1);
		// The slot map is saved back in the same "id.slot" comma format that setFrame parses.
		locationList[data.data[selectUri].ID] = mResource.Mode.get<int>("SetNumber");
		if (locationList.Count > 0)
		{
			List<string> tmpArray = new List<string>();
			foreach (KeyValuePair<string,int> tmp in locationList)
			{
				tmpArray.Add(tmp.Key + "." + tmp.Value);
			}
			mResource.Mode.set("LocationList",string.Join(",",tmpArray.ToArray()),2);
		}
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("Selected",new ErrorWindow(this.gameObject,"setSelectEndConfimation",Localization.Get("Confimation"),string.Format(Localization.Get("ColBattleRequestSent"),data.data[selectUri].userName),new mButton("exit",Localization.Get("CLOSE"),"CloseIcon")),WindowController.WindowOption.Show);
		yield return null;
	}
	
	/// <summary>
	/// Runs on closing the sent notice: stores the friend's URI under "CharaData_" plus the slot
	/// number, then goes back two modules.
	/// </summary>
	public void setSelectEndConfimation(string mode)
	{
		mResource.Mode.set("CharaData_" + mResource.Mode.get<int>("SetNumber"),data.data[selectUri].Uri,2);
		controller.backModule(2);
	}
	
	public override void setControl(ModeData.ControlMode mode)
	{
		// All controls are ignored while an animation runs or the control flag is off.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
		{
			return;
		}
		if(mode == ModeData.ControlMode.Dead)
		{
			return;
		}
		if (mode == ModeData.ControlMode.Sort)
		{
			// Sorting toggles between Name and JoinTime; any other current mode, such as the Time
			// default, switches to Name. The choice is saved in settings and in PlayerPrefs under
			// a hashed key.
			if (sortMode == ModeData.SortMode.Name)
			{
				sortMode = ModeData.SortMode.JoinTime;
			}
			else
			{
				sortMode = ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeUser = sortMode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeUser"),(int)sortMode);
			PlayerPrefs.Save();
			update(mode);
		}
		if (mode == ModeData.ControlMode.Next)
		{
			// Paging does nothing past either end; otherwise the new page index is saved and the
			// list is rebuilt through update.
			if (!hasNext)
			{
				return;
			}
			seek++;
			mResource.Mode.set("ListSeekCount",seek);
			update(mode);
		}
		if (mode == ModeData.ControlMode.Prev)
		{
			if (seek <= 0)
			{
				return;
			}
			seek--;
			mResource.Mode.set("ListSeekCount",seek);
			update(mode);
		}
		if(mode == ModeData.ControlMode.New)
		{
			controller.loadModule(ModeData.Mode.Other_Friend_Register);
		}
		if(mode == ModeData.ControlMode.Send)
		{
			controller.loadModule(ModeData.Mode.Other_Friend_Request_SendList);
		}
		if(mode == ModeData.ControlMode.Recieve)
		{
			controller.loadModule(ModeData.Mode.Other_Friend_Request_ReceiveList);
		}
		if(mode == ModeData.ControlMode.Back)
		{
			controller.backModule();
		}
	}
	
	/// <summary>
	/// Removes the cancelled user from the network data and tells the user by name.
	/// </summary>
	public override void setCancel(string ID,string Name)
	{
		mResource.NetworkController.data.clearUser(ID);
		WindowController.Init("Canecel",new ErrorWindow(this.gameObject,"close",Localization.Get("Confimation"),string.Format(Localization.Get("CancelMatching"),Name),new mButton("close",Localization.Get("CLOSE"),"CloseIcon")),WindowController.WindowOption.Show);

	}

	/// <summary>
	/// The friend list is capped at LoadMaxCount entries. Entries with a stored MetaURI are loaded
	/// by URI. The rest are looked up in the user-meta bucket by ID, and each match found gets its
	/// URI saved on the friend entry for later loads. The rows are then sorted by sortMode.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList,KiiWrapper.SaveLevel.UnSaveAndKeep);
			idList = bucket.Query(query,"MyList",ModeData.SortMode.None);
			KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save,ModeData.SortMode.None);
			foreach (KiiWrapperObject obj in idList)
			{
				// An entry counts as a friend unless PreRegist is present and true.
				if (!obj.Has("PreRegist") || obj.GetBoolean("PreRegist") == false)
				{
					tList.Add(obj);
				}
			}
			idList = tList;
			count = idList.Count;
			if (idList.Count > 0)
			{
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save,ModeData.SortMode.None);
				List<string> uriList = new List<string>();
				List<KiiClause> clauseList = new List<KiiClause>();
				foreach (KiiWrapperObject obj in idList)
				{
					if (obj.Has("MetaURI"))
					{
						uriList.Add(obj.GetString("MetaURI"));
					}
					else
					{
						clauseList.Add(KiiClause.Equals("ID",obj.GetString("ID")));
					}
				}
				if (clauseList.Count > 0)
				{
					KiiClause[] clauses = clauseList.ToArray();
					// All three conditions must hold: not the hashed guest ID, Version no newer
					// than the app's, and an ID equal to one of the unresolved friends.
					query = new KiiQuery(KiiClause.And(KiiClause.NotEquals("ID",mUtil.sha256(Setting.InitUserData.GuestID)),KiiClause.LessThanOrEqual("Version",mResource.Instance.scene.AppVersion),KiiClause.Or(clauses)));
					query.Limit = Setting.Common.LoadMaxCount;
					result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta,KiiWrapper.SaveLevel.SaveAndKeep).Query( query,string.Empty,ModeData.SortMode.None);
					foreach (KiiWrapperObject obj in idList)
					{
						bool breakLabel = false;
						// A friend already in the room's user list is skipped only for caching the
						// URI; its query result stays in result.
						if (mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0)
						{
							foreach (NetworkData.UserData tmp in mResource.NetworkController.data.userList)
							{
								if (tmp.ID == obj.GetString("ID"))
								{
									breakLabel = true;
								}
							}
						}
						if (breakLabel)
						{
							continue;
						}
						foreach (KiiWrapperObject tObj in result)
						{
							if (obj.GetString("ID") == tObj.GetString("ID"))
							{
								obj["MetaURI"] = tObj.Uri.ToString();
								obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
							}
						}
					}
				}
				foreach (string tmp in uriList)
				{
					result.Add(KiiWrapperObject.CreateByUri(new Uri(tmp),KiiWrapper.SaveLevel.UnSaveAndKeep));
				}
				result.Sort(sortMode);
				data = new UserListData(result,100);
			}
			else
			{
				data = new UserListData();
			}
			// setInitEndProcess runs inside the try, so its failures also end in the error window.
			setInitEndProcess();
		}
		catch (Exception e)
		{
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!isError)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
	
	/// <summary>
	/// Clears the uninterruptible flag and re-enables input before showing the error, so a failed
	/// selection leaves the page usable.
	/// </summary>
	protected IEnumerator showError(string text)
	{
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InputError",new ErrorWindow(this.gameObject,"close",Localization.Get("ERROR"),Localization.Get(text),new mButton("Close",Localization.Get("CLOSE"))),WindowController.WindowOption.Show);
		yield return null;
	}

	/// <summary>
	/// Unlike setInit, it makes no meta query: only entries that already have a MetaURI and are not
	/// in the current room become rows.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode,bool overwrite)
	{
		try
		{
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList,KiiWrapper.SaveLevel.UnSaveAndKeep);
			idList = bucket.Query(query,"MyList",ModeData.SortMode.None);
			KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save,ModeData.SortMode.None);
			foreach (KiiWrapperObject obj in idList)
			{
				if (!obj.Has("PreRegist") || obj.GetBoolean("PreRegist") == false)
				{
					tList.Add(obj);
				}
			}
			idList = tList;
			count = idList.Count;
			if (idList.Count > 0)
			{
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save,ModeData.SortMode.None);
				foreach(KiiWrapperObject obj in idList)
				{
					bool breakLabel = false;
					if (mResource.NetworkController.InRoom && mResource.NetworkController.data.userList != null && mResource.NetworkController.data.userList.size > 0)
					{
						foreach (NetworkData.UserData tmp in mResource.NetworkController.data.userList)
						{
							if (tmp.ID == obj.GetString("ID"))
							{
								breakLabel = true;
							}
						}
					}
					if (breakLabel)
					{
						continue;
					}
					if (obj.Has("MetaURI"))
					{
						result.Add(KiiWrapperObject.CreateByUri(new Uri(obj.GetString("MetaURI")),KiiWrapper.SaveLevel.UnSaveAndKeep));
					}
				}
				result.Sort(sortMode);
				data = new UserListData(result,100);
			}
			else
			{
				data = new UserListData();
			}
			setReloadEndProcess();
		}
		catch (Exception e)
		{
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!isError)
		{
			mResource.Thread.main = setReloadEnd(mode,overwrite);
		}
	}
}
