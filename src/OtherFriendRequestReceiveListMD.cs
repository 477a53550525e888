/*
 * Shows the current user's pending incoming friend requests as a paged, sortable scroll list and
 * lets the user accept or decline each one. setInit and setReload read the user's FriendList
 * "MyList" entries and keep those flagged PreRegist and New. They resolve each entry to a
 * user-meta object and build data, which setContents and setUpdate render with prev, next and sort
 * buttons. Tapping a row opens a window; an allow or deny choice starts a process coroutine on
 * mResource.Thread.load that edits the request records and lowers newFriendRequest. That coroutine
 * then hands an End coroutine to mResource.Thread.main, which shows a result window whose close
 * reloads the module. The sort mode and page index survive rebuilds through mResource.Mode, and
 * the sort choice is also written to PlayerPrefs.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class OtherFriendRequestReceiveListMD : PageModule {
	/// <summary>
	/// Starting value only: setFrame replaces it with the stored SortModeRequest setting, and
	/// setControl toggles it.
	/// </summary>
	public ModeData.SortMode sortMode = ModeData.SortMode.RequestTime;
	/// <summary>
	/// Number of filtered request entries found by setInit or setReload; setShow and setReshow use
	/// it for the range text.
	/// </summary>
	public int
		count = 0;
	/// <summary>
	/// Row chosen in setSelect; the allow and deny paths and their success windows read its ID and
	/// userName, so they depend on a successful setSelect.
	/// </summary>
	public CharaData selectData = null;
	public UserListData
		data;
	public ScrollListModule
		listModule;
	/// <summary>
	/// Filtered MyList records (PreRegist and New both true); the add and remove processes search
	/// it by ID to find the current user's side of a request.
	/// </summary>
	public KiiWrapperResult
		idList;

	/// <summary>
	/// Zero-based page index, restored from the mode key ListSeekCount in setFrame and written back
	/// there by setControl.
	/// </summary>
	int seek = 0;
	/// <summary>
	/// The next button and the Next control are enabled only while this is true.
	/// </summary>
	bool hasNext = false;

	GenericButton
		prevButton,
		nextButton,
		sortButton;

	protected override void initData() {
		// Passes the page identifier, the localized page and parent titles and mode Other to the
		// base overload, with empty menu definition arrays.
		this.initData (
			"OtherFriendRequestReceiveList",
			"IUser",
			Localization.Get("OtherFriendRequestReceiveListPage"),
			Localization.Get("OtherFriendPage"),
			false,
			ModeData.Mode.Other,
			false,
			false,
			true,
			false,
			false,
			new mDefine[]{ },
			new mDefine[]{ }
		);
	}

	protected override void setFrame () {
		base.setFrame ();

		this.controller.infomationModule.sub (
			this.pageName
		);
		
		this.controlModule = ControlModule.Initialize (
			this.gameObject,
			this.transform,
			this.controller,
			Setting.OtherFriendRequestReceiveList.LeftMenu,
			Setting.OtherFriendRequestReceiveList.RightMenu
		);

		// Both values are loaded here, before setContents, because the list key and the paging
		// button states depend on them.
		sortMode = mResource.Mode.setting.SortModeRequest;
		seek = mResource.Mode.now<int> ("ListSeekCount");
	}

	protected override void setContents () {
		base.setContents ();

		// The key joins ID, page index and the sort mode's enum name, so each page and order gets
		// its own list; for example, seek 2 with RequestTime gives ID + "2RequestTime".
		this.listModule = ScrollListModule.Initialize (
			ID + seek.ToString () + sortMode.ToString (),
			ScrollListModule.Type.FriendUser,
			this.gameObject,
			"setSelect",
			Setting.Common.ScrollView,
			this.contents.transform,
			new Vector3 (400 , 640 , 0),
			this.controller
		).setGesture (
			this.gameObject,
			"setGesture"
		);

		this.prevButton = GenericButton.Initialize (
			0,
			this.gameObject,
			"setPrev",
			Setting.List.Pagenation.PrevButton,
			Setting.List.Pagenation.PrevButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.PrevColor,
			false,
			this.controller.buttonLayer.transform,
			Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero)
		);
		
		this.nextButton = GenericButton.Initialize (
			0,
			this.gameObject,
			"setNext",
			Setting.List.Pagenation.NextButton,
			Setting.List.Pagenation.NextButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.NextColor,
			false,
			this.controller.buttonLayer.transform,
			Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero)
		);

		// Both circular paging buttons share the same scale.
		Vector3 tS = Setting.List.Pagenation.CircleButtonScale;
		this.prevButton.transform.localScale = tS;
		this.nextButton.transform.localScale = tS;

		this.sortButton = GenericButton.Initialize (
			0,
			this.gameObject,
			"setSort",
			null,
			Localization.Get (ModeData.SortModeName [(int)this.sortMode]),
			null,
			GenericButton.Mode.SortButton,
			Setting.List.Pagenation.SortColor,
			false,
			this.controller.buttonLayer.transform,
			Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero)
		);

		// Rows are added only when data is set and holds at least one entry; the first build uses
		// green, while setUpdate uses blue.
		if (this.data.isSet () && this.data.Count > 0) {
			this.listModule.add (
				null,
				Setting.ColorSet.Green.c,
				this.data
			);
		}
		
		if (this.listModule != null) {
			this.listModule.setShow (true);
		}

		this.sortButton.label.text = Localization.Get (ModeData.SortModeName[(int)this.sortMode]);
		mLayout.setLabelWidth (1f , Setting.GenericButton.SortButton.Button.labelDesign , this.sortButton.label);

		// Prev is disabled on the first page (seek 0), and next is disabled unless hasNext is
		// true.
		if (this.seek > 0) {
			this.prevButton.setDisable (false);
		}else{
			this.prevButton.setDisable (true);
		}

		if (this.hasNext) {
			this.nextButton.setDisable (false);
		}else{
			this.nextButton.setDisable (true);
		}
	}

	protected override void setShow () {
		base.setShow ();

		// Fills ListCountFormat with the total and the first and last positions on this page. With
		// ListMaxCount 20, seek 1 and count 25, the first is 1*20+1 = 21 (through low(1)), and the
		// last is 25 because 25 < 40. With count 50, the last is capped at 40. With count 0, the
		// first is 0.
		this.controller.infomationModule.set (
			"ListCountFormat",
			new string[] {
				this.count.ToString(),
				((this.count > 0) ? (this.seek * Setting.Common.ListMaxCount + 1).low (1).ToString() : 0.ToString()),
				((this.count < (this.seek + 1) * Setting.Common.ListMaxCount) ? this.count.ToString() : ((this.seek + 1) * Setting.Common.ListMaxCount).ToString())
			}
		);
	}

	protected override void setUpdate (ModeData.ControlMode mode) {
		// Reached through update after Sort, Next or Prev; it rebuilds the list under the new seek
		// and sort key, then refreshes the sort label and paging buttons as setContents does.
		base.setUpdate (mode);

		this.listModule = ScrollListModule.Initialize (
			ID + seek.ToString () + sortMode.ToString (),
			ScrollListModule.Type.FriendUser,
			this.gameObject,
			"setSelect",
			Setting.Common.ScrollView,
			this.contents.transform,
			new Vector3 (400 , 640 , 0),
			this.controller
		).setGesture (
			this.gameObject,
			"setGesture"
		);
		
		if (this.data.isSet () && this.data.Count > 0) {
			this.listModule.add (
				null,
				Setting.ColorSet.Blue.c,
				this.data
			);
		}
		
		if (this.listModule != null) {
			this.listModule.setShow (true);
		}
		
		this.sortButton.label.text = Localization.Get (ModeData.SortModeName[(int)this.sortMode]);
		mLayout.setLabelWidth (1f , Setting.GenericButton.SortButton.Button.labelDesign , this.sortButton.label);
		
		if (this.seek > 0) {
			this.prevButton.setDisable (false);
		}else{
			this.prevButton.setDisable (true);
		}
		
		if (this.hasNext) {
			this.nextButton.setDisable (false);
		}else{
			this.nextButton.setDisable (true);
		}
	}

	protected override void setReshow (ModeData.ControlMode mode) {
		base.setReshow (mode);

		// Repeats the range text of setShow so the counts follow the current seek when the page is
		// shown again.
		this.controller.infomationModule.set (
			"ListCountFormat",
			new string[] {
				this.count.ToString(),
				((this.count > 0) ? (this.seek * Setting.Common.ListMaxCount + 1).low (1).ToString() : 0.ToString()),
				((this.count < (this.seek + 1) * Setting.Common.ListMaxCount) ? this.count.ToString() : ((this.seek + 1) * Setting.Common.ListMaxCount).ToString())
			}
		);
	}

	public override void setExit () {
		// The three buttons were created on the controller's button layer rather than under this
		// page, so they are destroyed here one by one, each after a null check.
		if (this.nextButton != null && this.nextButton.gameObject != null) {
			Destroy (this.nextButton.gameObject);
		}
		
		if (this.prevButton != null && this.prevButton.gameObject != null) {
			Destroy (this.prevButton.gameObject);
		}
		
		if (this.sortButton != null && this.sortButton.gameObject != null) {
			Destroy (this.sortButton.gameObject);
		}
	}

	/// <summary>
	/// Gesture callback from the scroll list: a positive direction pages forward, a negative one
	/// pages back, and zero does nothing.
	/// </summary>
	public void setGesture (int direction) {
		if (direction > 0) {
			this.setNext ();
		}else if (direction < 0) {
			this.setPrev ();
		}
	}

	public void setPrev () {
		this.setControl (ModeData.ControlMode.Prev);
	}

	public void setNext () {
		this.setControl (ModeData.ControlMode.Next);
	}

	public void setSort () {
		this.setControl (ModeData.ControlMode.Sort);
	}

	public void setSelect (string id) {
		// An empty ID returns before selectData is touched.
		if (string.IsNullOrEmpty (id)) {
			return;
		}

		this.selectData = null;

		// The loop does not break, so if several entries share an ID the last match is kept; with
		// no match no window opens.
		foreach (KeyValuePair<string,CharaData> ob in this.data.data) {
			if (ob.Value.ID == id) {
				this.selectData = ob.Value;
			}
		}

		if (this.selectData == null) {
			return;
		}
		
		// The window reports "allow", "deny" or "no" to setSelectConfimation.
		WindowController.Init (
			"UserInfomation",
			new UserInfomationWindow (
				this.gameObject,
				"setSelectConfimation",
				Localization.Get ("OtherFriendRequestReceiveConfimation"),
				this.selectData,
				new mButton (
					"allow",
					Localization.Get("Allow"),
					"SubmitIcon"
				),
				new mButton (
					"deny",
					Localization.Get("Deny"),
					"MinusIcon"
				),
				new mButton (
					"no",
					Localization.Get ("CLOSE"),
					"CloseIcon"
				)
			),
			WindowController.WindowOption.Show
		);
	}

	public void setSelectConfimation (string mode) {
		// "allow" accepts at once, "deny" asks again first, and any other value such as "no" does
		// nothing.
		if (mode == "allow") {
			this.setFriendRequestReceiveAdd ();
		}else if (mode == "deny") {
			this.setRemoveFriendRequestReceive ();
		}
	}

	public void setRemoveFriendRequestReceive () {
		if (this.selectData == null) {
			return;
		}
		
		// A second yes/no question is shown before declining; the answer goes to
		// setRemoveFriendRequestReceiveComfimation.
		WindowController.Init (
			this.controller,
			"RemoveConfimation",
			new ErrorWindow (
				this.gameObject,
				"setRemoveFriendRequestReceiveComfimation",
				Localization.Get ("Confimation"),
				string.Format (Localization.Get("FriendRequestDenyConfimation"), this.selectData.userName),
				new mButton (
					"yes",
					Localization.Get("YES")
				),
				new mButton (
					"no",
					Localization.Get("NO")
				)
			),
			WindowController.WindowOption.Show
		);
	}

	public void setRemoveFriendRequestReceiveComfimation (string mode) {
		if (mode == "yes") {
			// When offline, an error is shown and no process is started.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				mResource.Thread.main = this.loadError ("network related exception");
				return;
			}

			// Interruption and input stay locked until the End coroutine or showError releases
			// them; the server work runs in the load thread slot.
			this.isCantInterrupt = true;

			mResource.Instance.Disable (true);
			mResource.Thread.load = this.setRemoveFriendRequestReceiveProcess (this.selectData.ID);
		}
	}

	protected IEnumerator setRemoveFriendRequestReceiveProcess (string data) {
		try {
			KiiWrapperObject meObj = null;
			KiiWrapperObject targetObj = null;

			// The last matching entry wins; meObj is the current user's own MyList record for this
			// requester.
			foreach (KiiWrapperObject ob in this.idList) {
				if (ob.GetString ("ID") == data) {
					meObj = ob;
				}
			}
			
			if (meObj == null) {
				mResource.Thread.main = this.showError (Localization.Get ("NullData"));
				yield break;
			}

			// The requester's matching record is loaded by the stored TargetURI when present.
			// Otherwise the requester is found by a user name equal to the entry's ID, and their
			// TargetList is scanned for the record whose ID is the current user's.
			if (meObj.Has ("TargetURI")) {
				targetObj = KiiWrapperObject.CreateByUri (
					new System.Uri (meObj.GetString ("TargetURI")),
					KiiWrapper.SaveLevel.Save
				);
			}else{
				KiiWrapperUser u = KiiWrapperUser.FindUserByUserName (meObj.GetString ("ID"));

				KiiWrapperBucket bucket = u.bucket (
					Setting.Bucket.User.FriendList,
					KiiWrapper.SaveLevel.SaveAndKeep
				);
				
				KiiWrapperResult tArray = bucket.Query (
					new KiiQuery (),
					"TargetList",
					ModeData.SortMode.None
				);
				
				foreach (KiiWrapperObject ob in tArray) {
					if (ob.GetString ("ID") == mResource.User.ID) {
						targetObj = ob;
						break;
					}
				}
			}

			if (targetObj == null) {
				mResource.Thread.main = this.showError (Localization.Get ("NullData"));
				yield break;
			}

			// Both sides of the request are deleted, each with the FriendList bucket name joined
			// to MyList or TargetList.
			meObj.Delete (Setting.Bucket.User.FriendList + "MyList");
			targetObj.Delete (Setting.Bucket.User.FriendList + "TargetList");
			
			// The unread request counter drops by one, passed through low(0), and the user is
			// updated with UnSaveAndKeep.
			mResource.User.newFriendRequest = (mResource.User.newFriendRequest - 1).low (0);
			
			mResource.User.Update (
				KiiWrapper.SaveLevel.UnSaveAndKeep
			);
		} catch (System.Exception e) {
			Debug.Log (e.StackTrace);
			mResource.Thread.main = this.Error (Localization.Get (e.Message));
			yield break;
		}
		
		// Nothing more happens if the page no longer exists, and the End step is skipped when an
		// error was flagged.
		if (!this.isExist ()) {
			yield break;
		}

		if (!this.isError) {
			mResource.Thread.main = this.setRemoveFriendRequestReceiveEnd (data);
		}

		yield break;
	}
	
	protected IEnumerator setRemoveFriendRequestReceiveEnd (string data) {
		// Runs on the main thread. It releases the interrupt lock, plays the remove sound,
		// re-enables input, refreshes the footer badge for mode Other and shows a success window
		// whose close reloads the module.
		this.isCantInterrupt = false;

		mResource.Audio.audioPlay (
			this.controller.sRemove ()
		);
		
		mResource.Instance.Enable (false);

		this.controller.footerModule.setBatch (
			ModeData.Mode.Other,
			mResource.User.newFriendRequest
		);

		WindowController.Init (
			"InfomationWindow",
			new InfomationWindow (
				this.gameObject,
				"setRemoveFriendRequestReceiveNext",
				Localization.Get ("Infomation"),
				string.Format (Localization.Get("OtherFriendRemoveSuccess"), this.selectData.userName),
				new mButton (
					"Close",
					Localization.Get("CLOSE")
				)
			),
			WindowController.WindowOption.SoundMute,
			WindowController.WindowOption.Show
		);

		yield break;
	}

	protected void setRemoveFriendRequestReceiveNext (string mode) {
		this.controller.reloadModule ();
	}

	public void setFriendRequestReceiveAdd () {
		if (this.selectData == null) {
			return;
		}

		// Accepting skips the second confirmation used for declining and goes straight to the yes
		// branch.
		this.setAddFriendRequestReceiveComfimation ("yes");
	}
	
	public void setAddFriendRequestReceiveComfimation (string mode) {
		if (mode == "yes") {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				mResource.Thread.main = this.loadError ("network related exception");
				return;
			}
			
			this.isCantInterrupt = true;

			mResource.Instance.Disable (true);
			mResource.Thread.load = this.setAddFriendRequestReceiveProcess (this.selectData.ID);
		}
	}
	
	protected IEnumerator setAddFriendRequestReceiveProcess (string data) {
		try {
			KiiWrapperObject meObj = null;
			KiiWrapperObject targetObj = null;
			
			foreach (KiiWrapperObject ob in this.idList) {
				if (ob.GetString ("ID") == data) {
					meObj = ob;
				}
			}
			
			if (meObj == null) {
				mResource.Thread.main = this.showError (Localization.Get ("NullData"));
				yield break;
			}
			
			// Unlike removal, there is no lookup by user name: without a TargetURI the process
			// ends with the NullData error.
			if (meObj.Has ("TargetURI")) {
				targetObj = KiiWrapperObject.CreateByUri (
					new System.Uri (meObj.GetString ("TargetURI")),
					KiiWrapper.SaveLevel.Save
				);
			}

			if (targetObj == null) {
				mResource.Thread.main = this.showError (Localization.Get ("NullData"));
				yield break;
			}
			
			// Clearing PreRegist and New on both records turns the request into a friendship;
			// setInit and setReload keep only entries with both flags true, so the row disappears
			// after the reload.
			meObj["PreRegist"] = false;
			targetObj["PreRegist"] = false;

			meObj["New"] = false;
			targetObj["New"] = false;

			meObj.Save (
				KiiWrapper.SaveLevel.SaveAndKeep
			);

			targetObj.Save (
				KiiWrapper.SaveLevel.SaveAndKeep
			);

			mResource.User.newFriendRequest = (mResource.User.newFriendRequest - 1).low (0);

			mResource.User.Update (
				KiiWrapper.SaveLevel.UnSaveAndKeep
			);

			// Notifies the requester through their user topic, found by a user name equal to the
			// request ID; if either lookup returns null, the accept still completes without a
			// message.
			KiiWrapperUser u = KiiWrapperUser.FindUserByUserName (data);

			if (u != null) {
				KiiWrapperTopic topic = u.topic (
					Setting.Bucket.Topic.UserTopic,
					KiiWrapper.SaveLevel.Save
				);

				if (topic != null) {
					topic.SendMessage (
						ModeData.Mode.Other_Friend,
						string.Format (Localization.Get ("RecievedFriendAllowSubject"), mResource.User.name),
						string.Format (Localization.Get ("RecievedFriendAllow"), mResource.User.name),
						null,
						null
					);
				}
			}
		} catch (System.Exception e) {
			Debug.Log (e.StackTrace);
			mResource.Thread.main = this.Error (Localization.Get (e.Message));
			yield break;
		}
		
		if (!this.isExist ()) {
			yield break;
		}
		
		if (!this.isError) {
			mResource.Thread.main = this.setAddFriendRequestReceiveEnd (data);
		}
		
		yield break;
	}
	
	protected IEnumerator setAddFriendRequestReceiveEnd (string data) {
		// Same ending as the removal path, but with the success sound and the add-success text.
		this.isCantInterrupt = false;

		mResource.Audio.audioPlay (
			this.controller.sSuccess ()
		);
		
		mResource.Instance.Enable (false);
		
		this.controller.footerModule.setBatch (
			ModeData.Mode.Other,
			mResource.User.newFriendRequest
		);
		
		WindowController.Init (
			"InfomationWindow",
			new InfomationWindow (
				this.gameObject,
				"setAddFriendRequestReceiveNext",
				Localization.Get ("Infomation"),
				string.Format (Localization.Get("OtherFriendAddSuccess"), this.selectData.userName),
				new mButton (
					"Close",
					Localization.Get("CLOSE")
				)
			),
			WindowController.WindowOption.SoundMute,
			WindowController.WindowOption.Show
		);
		
		yield break;
	}
	
	protected void setAddFriendRequestReceiveNext (string mode) {
		this.controller.reloadModule ();
	}

	public override void setControl (ModeData.ControlMode mode) {
		// All controls are ignored while an animation runs or while the control enable flag is
		// off.
		if (mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable)) {
			return;
		}

		if (mode == ModeData.ControlMode.None) {
			return;
		}

		if (mode == ModeData.ControlMode.Sort) {
			// Sort toggles between Name and RequestTime, and any other current mode switches to
			// Name. The choice goes to the mode setting and to PlayerPrefs under the key returned
			// by mUtil.sha256.
			if (this.sortMode == ModeData.SortMode.Name) {
				this.sortMode = ModeData.SortMode.RequestTime;
			}else{
				this.sortMode = ModeData.SortMode.Name;
			}
			
			mResource.Mode.setting.SortModeRequest = this.sortMode;
			PlayerPrefs.SetInt (
				mUtil.sha256 ("SettingSortModeRequest"),
				(int)this.sortMode
			);
			PlayerPrefs.Save ();

			this.update (mode);
		}

		// Paging changes seek only within its bounds. It stores the new value under ListSeekCount
		// so a rebuilt page keeps its position, then calls update.
		if (mode == ModeData.ControlMode.Next) {
			if (!hasNext) {
				return;
			}

			this.seek++;
			mResource.Mode.set ("ListSeekCount" , this.seek);
			
			this.update (mode);
		}

		if (mode == ModeData.ControlMode.Prev) {
			if (this.seek <= 0) {
				return;
			}

			this.seek--;
			mResource.Mode.set ("ListSeekCount" , this.seek);
			
			this.update (mode);
		}

		if (mode == ModeData.ControlMode.Back) {
			// Back goes home when the current page disables back, and otherwise returns to the
			// previous module.
			if (this.controller.nowPage.disableBack) {
				this.controller.backHome ();
			}else{
				this.controller.backModule ();
			}
		}
	}

	protected IEnumerator showError (string text) {
		// Error path for the process coroutines: releases the interrupt lock and input, then shows
		// an error window whose button calls close, with the text looked up through
		// Localization.Get.
		this.isCantInterrupt = false;

		mResource.Instance.Enable (false);
		
		WindowController.Init (
			"InputError",
			new ErrorWindow (
				this.gameObject,
				"close",
				Localization.Get ("ERROR"),
				Localization.Get (text),
				new mButton (
					"Close",
					Localization.Get("CLOSE")
				)
			),
			WindowController.WindowOption.Show
		);
		
		yield return null;
	}

	protected override IEnumerator setInit (bool overwrite) {
		try {
			this.query = new KiiQuery ();
			this.query.Limit = Setting.Common.LoadMaxCount;

			// The save level is SaveAndKeep when the mode value AlwaysLoad is above zero, and Save
			// otherwise.
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket (
				Setting.Bucket.User.FriendList,
				(mResource.Mode.get <int> ("AlwaysLoad") > 0) ? KiiWrapper.SaveLevel.SaveAndKeep : KiiWrapper.SaveLevel.Save
			);
			
			idList = bucket.Query (
				this.query,
				"MyList",
				ModeData.SortMode.None
			);

			KiiWrapperResult tList = new KiiWrapperResult (
				KiiWrapper.SaveLevel.Save,
				ModeData.SortMode.None
			);

			// Only records with both PreRegist and New present and true count as pending incoming
			// requests.
			foreach (KiiWrapperObject o in this.idList) {
				if (
					o.Has ("PreRegist") &&
					o.GetBoolean ("PreRegist") &&
					o.Has ("New") &&
					o.GetBoolean ("New")
				) {
					tList.Add (o);
				}
			}
			
			this.idList = tList;

			// count is taken after filtering, so it counts pending requests only.
			this.count = this.idList.Count;

			if (this.idList.Count > 0) {
				this.result = new KiiWrapperResult (
					KiiWrapper.SaveLevel.Save,
					ModeData.SortMode.None
				);
				
				List<string> uriList = new List<string> ();
				List<KiiClause> clauseList = new List<KiiClause> ();
				
				// Records that already cache a MetaURI are loaded directly later; the rest become
				// ID clauses for one user-meta query.
				foreach (KiiWrapperObject o in this.idList) {
					if (o.Has ("MetaURI")) {
						uriList.Add (o.GetString ("MetaURI"));
					}else{
						clauseList.Add (KiiClause.Equals ("ID" , o.GetString ("ID")));
					}
				}
				
				if (clauseList.Count > 0) {
					KiiClause[] clauses = clauseList.ToArray ();

					// Matches user-meta objects whose ID is one of the uncached IDs, excluding the
					// hashed guest ID and any object whose Version is above the app's version.
					this.query = new KiiQuery (
						KiiClause.And (
							KiiClause.NotEquals (
								"ID",
								mUtil.sha256 (
									Setting.InitUserData.GuestID
								)
							),
							KiiClause.LessThanOrEqual (
								"Version",
								mResource.Instance.scene.AppVersion
							),
							KiiClause.Or (
								clauses
							)
						)
					);
					
					this.query.Limit = Setting.Common.LoadMaxCount;
					
					this.result = KiiWrapper.Bucket (
						Setting.Bucket.App.UserMeta,
						KiiWrapper.SaveLevel.SaveAndKeep
					).Query (
						this.query,
						string.Empty,
						ModeData.SortMode.None
					);
					
					// Each found object's URI is saved as MetaURI on the matching request record,
					// so later loads, including setReload, can fetch it by URI.
					foreach (KiiWrapperObject o in this.idList) {
						foreach (KiiWrapperObject t in this.result) {
							if (o.GetString ("ID") == t.GetString ("ID")) {
								o["MetaURI"] = t.Uri.ToString ();
								o.Save (KiiWrapper.SaveLevel.SaveAndKeep);
							}
						}
					}
				}
				
				// Cached-URI objects are appended after the queried ones, and the combined result
				// is then sorted by sortMode.
				foreach (string tmp in uriList) {
					this.result.Add (
						KiiWrapperObject.CreateByUri (
							new System.Uri (tmp),
							KiiWrapper.SaveLevel.UnSaveAndKeep
						)
					);
				}
				
				this.result.Sort (
					this.sortMode
				);

				this.data = new UserListData (
					this.result,
					100
				);
			}else{
				// With no pending requests, data is reset to its default value.
				this.data = default (UserListData);
			}

			this.setInitEndProcess ();
		} catch (System.Exception e) {
			Debug.Log (e.StackTrace);
			mResource.Thread.main = this.Error (Localization.Get (e.Message));
			yield break;
		}

		if (!this.isError) {
			mResource.Thread.main = this.setInitEnd (overwrite);
		}

		yield break;
	}

	/// <summary>
	/// Reload variant: reads MyList with UnSaveAndKeep and builds result only from entries that
	/// already carry a MetaURI. Entries without one still count toward count but are not resolved
	/// or listed.
	/// </summary>
	protected override IEnumerator setReload (ModeData.ControlMode mode , bool overwrite) {
		try {
			this.query = new KiiQuery ();
			this.query.Limit = Setting.Common.LoadMaxCount;
			
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket (
				Setting.Bucket.User.FriendList,
				KiiWrapper.SaveLevel.UnSaveAndKeep
			);
			
			this.idList = bucket.Query (
				this.query,
				"MyList",
				ModeData.SortMode.None
			);
			
			KiiWrapperResult tList = new KiiWrapperResult (
				KiiWrapper.SaveLevel.Save,
				ModeData.SortMode.None
			);
			
			foreach (KiiWrapperObject o in this.idList) {
				if (
					o.Has ("PreRegist") &&
					o.GetBoolean ("PreRegist") &&
					o.Has ("New") &&
					o.GetBoolean ("New")
				) {
					tList.Add (o);
				}
			}
			
			this.idList = tList;
			
			this.count = this.idList.Count;
			
			if (this.idList.Count > 0) {
				this.result = new KiiWrapperResult (
					KiiWrapper.SaveLevel.Save,
					ModeData.SortMode.None
				);
				
				foreach (KiiWrapperObject o in this.idList) {
					if (o.Has ("MetaURI")) {
						this.result.Add (
							KiiWrapperObject.CreateByUri (
								new System.Uri (o.GetString ("MetaURI")),
								KiiWrapper.SaveLevel.UnSaveAndKeep
							)
						);
					}
				}
				
				this.result.Sort (
					this.sortMode
				);
				
				this.data = new UserListData (
					this.result,
					100
				);
			}else{
				this.data = default (UserListData);
			}

			this.setReloadEndProcess ();	
		} catch (System.Exception e) {
			mResource.Thread.main = this.Error (Localization.Get (e.Message));
			yield break;
		}

		if (!this.isError) {
			mResource.Thread.main = this.setReloadEnd (mode , overwrite);
		}

		yield break;
	}
}
