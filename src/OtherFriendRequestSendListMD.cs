/*
 * Shows the friend requests the signed-in user has sent, one page at a time, and lets the user
 * withdraw one. setInit reads the user's friend-list bucket under "MyList" and keeps entries
 * flagged PreRegist and not New. It resolves each entry to a user-meta object, either through a
 * stored MetaURI or through one ID query whose URIs are then saved back. It then sorts the results
 * into data. setReload repeats this using stored MetaURIs only. setContents and setUpdate rebuild
 * the scroll list from data, setShow and setReshow print the item range, and a selected row leads
 * through two windows to a coroutine that deletes both sides of the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 送信したフレンド申請画面
public class OtherFriendRequestSendListMD : PageModule {
	// 送信したフレンド申請画面用呼び出しクラス
	public int count;
	/// <summary>
	/// Row picked in setSelect; the removal confirmation, the removal coroutine and the success
	/// window all read its ID or userName, so it must stay set until the success window opens.
	/// </summary>
	public CharaData selectData;
	/// <summary>
	/// Built by setInit or setReload from the resolved meta objects; setSelect scans its data
	/// dictionary for a matching CharaData ID.
	/// </summary>
	public UserListData data;
	public ScrollListModule listModule;
	/// <summary>
	/// Filtered "MyList" entries; the removal coroutine finds the entry to delete here by its "ID"
	/// string, so a load must have run before any removal.
	/// </summary>
	public KiiWrapperResult idList;
	/// <summary>
	/// Zero-based page index, kept in the mode value "ListSeekCount" so the page survives leaving
	/// and returning; it is also part of the scroll list ID.
	/// </summary>
	private int seek;
	/// <summary>
	/// Gates both the Next button state and the Next control; while false, paging forward is
	/// refused.
	/// </summary>
	private bool hasNext;
	// ソート変更用
	public ModeData.SortMode sortMode = ModeData.SortMode.RequestTime;
	// 送信したフレンド申請画面リスト用
	private GenericButton prevButton;
	private GenericButton nextButton;
	/// <summary>
	/// Its label shows the localized name of the current sortMode and is rewritten after every
	/// rebuild.
	/// </summary>
	private GenericButton sortButton;
	
	// 初期データの設定
	protected override void initData() {
		// 初期値の設定
		base.initData("OtherFriendRequestSendList", "IUser", Localization.Get("OtherFriendRequestSendListPage"), Localization.Get("OtherFriendPage"), false, ModeData.Mode.Other, false, false, true, false, false);
	}
	
	// 画面の描画イベント
	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(this.pageName);
		controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.OtherFriendRequestSendList.LeftMenu, Setting.OtherFriendRequestSendList.RightMenu);
		// Restores the sort order that setControl writes on each toggle.
		sortMode = mResource.Mode.setting.SortModeRequest;
		// Falls back to page 0 when no "ListSeekCount" value is stored.
		seek = mResource.Mode.now<int>("ListSeekCount", 0);
	}
	
	// コンテンツの描画イベント
	protected override void setContents() {
		base.setContents();
		// The list ID joins the page ID, seek and sortMode, so every page and sort pair gets its
		// own list; page 2 sorted by Name gives ID + "2" + "Name".
		listModule = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(), ScrollListModule.Type.FriendUser, this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true).setGesture(this.gameObject, "setGesture");
		prevButton = GenericButton.Initialize(0, this.gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + ((mResource.Instance.scene.isLandscape) ? Setting.List.Pagenation.LandscapePosition : (Vector3.zero)));
		nextButton = GenericButton.Initialize(0, this.gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + ((mResource.Instance.scene.isLandscape) ? Setting.List.Pagenation.LandscapePosition : (Vector3.zero)));
		prevButton.transform.localScale = nextButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		sortButton = GenericButton.Initialize(0, this.gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + ((mResource.Instance.scene.isLandscape) ? Setting.Common.LandscapeOffset : (Vector3.zero)));
		// Rows are added only when data is set and non-empty; otherwise the list is shown empty.
		if (data.isSet() && data.Count > 0) {
			listModule.add(null, Setting.ColorSet.Red.c, data);
		}
		if (listModule != null) {
			listModule.setShow(true);
		}
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		// Prev is disabled on the first page (seek 0), and Next is disabled unless hasNext is
		// true.
		if (seek > 0) {
			prevButton.setDisable(false);
		}
		else {
			prevButton.setDisable(true);
		}
		if (hasNext) {
			nextButton.setDisable(false);
		}
		else {
			nextButton.setDisable(true);
		}
	}

	// 各ラベル等の描画イベント
	protected override void setShow() {
		base.setShow();
		// The three format values are the total, the first item number and the last item number on
		// this page. For example, with ListMaxCount 20, seek 1 and count 45, the first value comes
		// from 1 * 20 + 1 = 21. The last is 40 because 45 >= 40. On seek 2 the last is 45, because
		// 45 < 60. With count 0 the first value is 0.
		controller.infomationModule.set("ListCountFormat", new string[] { count.ToString(), ((count > 0) ? mUtil.low (seek * Setting.Common.ListMaxCount + 1, 1) : 0).ToString(), ((count >= ((seek + 1) * Setting.Common.ListMaxCount)) ? ((seek + 1) * Setting.Common.ListMaxCount).ToString () : count.ToString()) });
	}

	// 画面のアップデート
	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);
		// After a page or sort change, a fresh list is created under the new combined ID instead
		// of refilling the old one.
		listModule = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(), ScrollListModule.Type.FriendUser, this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true).setGesture(this.gameObject, "setGesture");
		if (data.isSet() && data.Count > 0) {
			listModule.add(null, Setting.ColorSet.Blue.c, data);
		}
		if (listModule != null) {
			listModule.setShow(true);
		}
		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		if (seek > 0) {
			prevButton.setDisable(false);
		}
		else {
			prevButton.setDisable(true);
		}
		if (hasNext) {
			nextButton.setDisable(false);
		}
		else {
			nextButton.setDisable(true);
		}
	}

	// 各ラベル等のリビルド
	protected override void setReshow(ModeData.ControlMode mode) {
		base.setReshow(mode);
		controller.infomationModule.set("ListCountFormat", new string[] { count.ToString(), ((count > 0) ? mUtil.low (seek * Setting.Common.ListMaxCount + 1, 1) : 0).ToString(), ((count >= ((seek + 1) * Setting.Common.ListMaxCount)) ? ((seek + 1) * Setting.Common.ListMaxCount).ToString () : count.ToString()) });
	}
	
	// 画面の終了イベント
	public override void setExit() {
		// The three buttons hang under controller.buttonLayer rather than this page, so they are
		// destroyed here explicitly.
		if (nextButton != null && nextButton.gameObject != null) GameObject.Destroy(nextButton.gameObject);
		if (prevButton != null && prevButton.gameObject != null) GameObject.Destroy(prevButton.gameObject);
		if (sortButton != null && sortButton.gameObject != null) GameObject.Destroy(sortButton.gameObject);
	}
	
	/// <summary>
	/// Scroll gestures page forward for a positive direction and back for a negative one; zero does
	/// nothing.
	/// </summary>
	public void setGesture(int direction) {
		if (direction > 0) setNext();
		else if (direction < 0) setPrev();
	}
	public void setPrev() {setControl(ModeData.ControlMode.Prev);}
	public void setNext() {setControl(ModeData.ControlMode.Next);}
	public void setSort() {setControl(ModeData.ControlMode.Sort);}
	
	/// <summary>
	/// Empty ids are ignored. The scan keeps the last CharaData whose ID matches, and if nothing
	/// matches no window opens. The window's callback receives "remove" or "no".
	/// </summary>
	public void setSelect(string id) {
		if (id == null || id == "") return;
		selectData = null;
		foreach (KeyValuePair<string, CharaData> data in this.data.data) {
			if (data.Value.ID == id) {
				selectData = data.Value;
			}
		}
		if (selectData == null) return;
		WindowController.Init("UserInfomation", new UserInfomationWindow(this.gameObject, "setSelectConfimation", Localization.Get("OtherFriendRequestSendConfimation"), selectData, new mButton("remove", Localization.Get("Remove"), "MinusIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	public void setSelectConfimation(string mode) {
		// Only "remove" continues to the second confirmation; any other answer just leaves the
		// window closed.
		if (mode == "remove") {
			setRemoveFriendRequestSend();
		}
	}
	
	public void setRemoveFriendRequestSend() {
		if (selectData == null) return;
		// The yes/no answer arrives in setRemoveFriendRequestSendComfimation with the user name
		// shown in the message.
		WindowController.Init(controller, "RemoveConfimation", new ErrorWindow(this.gameObject, "setRemoveFriendRequestSendComfimation", Localization.Get("Confimation"), string.Format(Localization.Get("FriendRequestRemoveConfimation"), selectData.userName), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "MinusIcon")), WindowController.WindowOption.Show);
	}
	
	public void setRemoveFriendRequestSendComfimation(string mode) {
		if (mode == "yes") {
			// The offline check runs before input is blocked, so a network error window appears
			// without locking the page.
			if(Application.internetReachability == NetworkReachability.NotReachable) {
				mResource.Thread.main = loadError("network related exception");
				return;
			}
			// Locks the page and input before the coroutine is queued;
			// setRemoveFriendRequestSendEnd and showError release both again.
			isCantInterrupt = true;
			mResource.Instance.Disable(true);
			mResource.Thread.load = setRemoveFriendRequestSendProcess(selectData.ID);
		}
	}
	
	/// <summary>
	/// The own side is the idList entry whose "ID" equals the given id. The other side comes from
	/// its TargetURI, or else from the other user's "TargetList" entry carrying the current user's
	/// ID. If either side is missing, a NullData error is shown, and any exception shows its
	/// localized message.
	/// </summary>
	protected IEnumerator setRemoveFriendRequestSendProcess(string data) {
		try {
			KiiWrapperObject meObj = null;
			KiiWrapperObject targetObj = null;
			foreach(KiiWrapperObject ob in idList) {
				if(ob.GetString("ID") == data) {
					meObj = ob;
				}
			}
			if(meObj == null) {
				mResource.Thread.main = showError(Localization.Get("NullData"));
				yield break;
			}
			if(meObj.Has("TargetURI")) {
				targetObj = KiiWrapperObject.CreateByUri(new Uri(meObj.GetString("TargetURI")), KiiWrapper.SaveLevel.Save);
			}
			else {
				// The stored "ID" is used as the user name for this lookup.
				KiiWrapperUser u = KiiWrapperUser.FindUserByUserName(meObj.GetString("ID"));
				KiiWrapperResult TarRes = u.bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep).Query(new KiiCorp.Cloud.Storage.KiiQuery(), "TargetList");
				foreach(KiiWrapperObject ob in TarRes) {
					if(ob.GetString("ID") == mResource.User.ID) {
						targetObj = ob;
						break;
					}
				}
			}
			if(targetObj == null) {
				mResource.Thread.main = showError(Localization.Get("NullData"));
				yield break;
			}
			// The own entry is deleted before the other user's; an exception from either delete
			// lands in the catch below.
			meObj.Delete(Setting.Bucket.User.FriendList + "MyList");
			targetObj.Delete(Setting.Bucket.User.FriendList + "TargetList");
		} catch(Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// Stops quietly if the page no longer exists, and reports success only when no error flag
		// was raised.
		if(!isExist()) yield break;
		if(!isError) mResource.Thread.main = setRemoveFriendRequestSendEnd(data);
	}
	
	protected IEnumerator setRemoveFriendRequestSendEnd(string data) {
		isCantInterrupt = false;
		mResource.Audio.audioPlay(controller.sRemove());
		mResource.Instance.Enable(false);
		WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setRemoveFriendRequestSendNext", Localization.Get("Infomation"), string.Format(Localization.Get("OtherFriendRemoveSuccess"), selectData.userName), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.SoundMute, WindowController.WindowOption.Show);
		
		yield break;
	}
	
	/// <summary>
	/// Reloading the page makes the withdrawn request drop out of the list.
	/// </summary>
	protected void setRemoveFriendRequestSendNext(string mode) {
		controller.reloadModule();
	}
	
	// 操作を行ったときのイベントハンドラ (入力チェック)
	public override void setControl(ModeData.ControlMode mode) {
		// All input is ignored while an animation runs or while the control-enable flag is off.
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		switch(mode) {
			case ModeData.ControlMode.None:
			break;
			case ModeData.ControlMode.Sort:
				// Sorting toggles Name to RequestTime and any other mode to Name. The choice is
				// stored both in the settings and in PlayerPrefs under a hashed key, so it
				// persists between launches.
				if(sortMode == ModeData.SortMode.Name) {
					sortMode = ModeData.SortMode.RequestTime;
				} else {
					sortMode = ModeData.SortMode.Name;
				}
				mResource.Mode.setting.SortModeRequest = sortMode;
				PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeRequest"), (int)sortMode);
				PlayerPrefs.Save();
				update (mode);
			break;
			case ModeData.ControlMode.Next:
				// Each page move stores the new seek before update, so setUpdate and a later
				// setFrame see the same page.
				if(!hasNext) break;
				seek ++;
				mResource.Mode.set("ListSeekCount", seek);
				update(mode);
			break;
			case ModeData.ControlMode.Prev:
				if(seek <= 0) break;
				seek --;
				mResource.Mode.set("ListSeekCount", seek);
				update (mode);
			break;
			case ModeData.ControlMode.Back:
				controller.backModule();
			break;
		}
	}

	protected IEnumerator showError(string text) {
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InputError", new ErrorWindow(this.gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}
	
	// Kii Cloud 初期読込クエリ実行
	protected override IEnumerator setInit(bool overwrite = false) {
		try {
			// The bucket's save level depends on the mode value "AlwaysLoad": above 0 uses Save,
			// otherwise UnSaveAndKeep.
			query = new KiiCorp.Cloud.Storage.KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket (Setting.Bucket.User.FriendList, (mResource.Mode.get<int>("AlwaysLoad", 0) > 0) ? KiiWrapper.SaveLevel.Save : KiiWrapper.SaveLevel.UnSaveAndKeep);
			idList = bucket.Query(query, "MyList");
			KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
			foreach(KiiWrapperObject o in idList) {
				// An entry is kept when PreRegist is true and New is absent or false; count is the
				// total after this filter.
				if(o.Has("PreRegist") && o.GetBoolean("PreRegist")) {
					if(!o.Has("New") || !o.GetBoolean("New")) {
						tList.Add(o);
					}
				}
			}
			idList = tList;
			count = idList.Count;
			if(idList.Count > 0) {
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
				List<string> uriList = new List<string>();
				List<KiiCorp.Cloud.Storage.KiiClause> clauseList = new List<KiiCorp.Cloud.Storage.KiiClause>();
				foreach(KiiWrapperObject o in idList) {
					// Entries with a cached MetaURI are loaded directly by URI, while the rest
					// become ID clauses for a single query.
					if(o.Has("MetaURI")) {
						uriList.Add(o.GetString("MetaURI"));
					}
					else {
						clauseList.Add(KiiCorp.Cloud.Storage.KiiClause.Equals("ID", o.GetString("ID")));
					}
				}
				if(clauseList.Count > 0) {
					KiiCorp.Cloud.Storage.KiiClause[] clauses = clauseList.ToArray();
					// The query excludes the hashed guest ID, accepts Version up to the running
					// app version and matches any collected ID.
					query = new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.And(KiiCorp.Cloud.Storage.KiiClause.NotEquals ("ID", mUtil.sha256(Setting.InitUserData.GuestID)), KiiCorp.Cloud.Storage.KiiClause.LessThanOrEqual ("Version", mResource.Instance.scene.AppVersion), KiiCorp.Cloud.Storage.KiiClause.Or(clauses)));
					query.Limit = Setting.Common.LoadMaxCount;
					result = KiiWrapper.Bucket (Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.SaveAndKeep).Query(query);
					// Each matched meta URI is saved back into its entry as MetaURI, so later
					// loads and setReload can skip the query.
					foreach(KiiWrapperObject o in idList) {
						foreach(KiiWrapperObject t in result) {
							if(o.GetString("ID") == t.GetString("ID")) {
								o["MetaURI"] = t.Uri.ToString();
								o.Save(KiiWrapper.SaveLevel.SaveAndKeep);
							}
						}
					}
				}
				// URI-loaded objects are appended after the queried ones; the sort below sets the
				// final order.
				foreach(string tmp in uriList) {
					result.Add(KiiWrapperObject.CreateByUri(new System.Uri(tmp), KiiWrapper.SaveLevel.UnSaveAndKeep));
				}
				result.Sort(sortMode);
				data = new UserListData(result, 100);
			}
			else {
				data = new UserListData();
			}
			this.setInitEndProcess();
		} catch(Exception e) {
			Debug.Log (e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
	
	// Kii Cloud 再読込クエリ実行
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite = false) {
		try {
			query = new KiiCorp.Cloud.Storage.KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			// Unlike setInit, this reload uses only entries that already have a MetaURI, so
			// unresolved entries still add to count but show no row.
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket (Setting.Bucket.User.FriendList);
			idList = bucket.Query(query, "MyList");
			KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
			foreach(KiiWrapperObject o in idList) {
				if(o.Has("PreRegist") && o.GetBoolean("PreRegist")) {
					if(!o.Has("New") || !o.GetBoolean("New")) {
						tList.Add(o);
					}
				}
			}
			idList = tList;
			count = idList.Count;
			if(idList.Count > 0) {
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
				foreach(KiiWrapperObject o in idList) {
					if(o.Has("MetaURI")) {
						result.Add(KiiWrapperObject.CreateByUri(new System.Uri(o.GetString("MetaURI")), KiiWrapper.SaveLevel.UnSaveAndKeep));
					}
				}
				result.Sort(sortMode);
				data = new UserListData(result, 100);
			}
			else {
				data = new UserListData();
			}
			this.setReloadEndProcess();
		} catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError) mResource.Thread.main = setReloadEnd(mode, overwrite);
	}
}
