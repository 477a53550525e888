/*
 * Shows the player's confirmed friends as a paged, sortable list, and lets them open one friend's
 * profile or move to the friend-request pages. setInit and setReload query the user's friend-list
 * bucket, drop entries flagged PreRegist, turn each remaining entry into a user-meta object and
 * wrap the sorted result in data. setContents and setUpdate build the scroll list from data for
 * the current seek page and sort mode. setControl changes seek or sortMode and calls update, which
 * triggers that rebuild. seek and sortMode are also written to shared mode state and to
 * PlayerPrefs, so the page and the ordering are restored when the page is reopened.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;

using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

public class OtherFriendMD : PageModule {


	public UserListData data;
	public ScrollListModule listModule;


	/// <summary>
	/// Friend-list entries left after PreRegist filtering; their Count is what count holds.
	/// </summary>
	public KiiWrapperResult idList;

	protected string delID;


	public int count;
	/// <summary>
	/// Zero-based page index, restored from the "ListSeekCount" mode value in setFrame and written
	/// back whenever Next or Prev changes it.
	/// </summary>
	private int seek;
	/// <summary>
	/// Gates the Next button's enabled state and the Next control in setControl.
	/// </summary>
	private bool hasNext;
	public ModeData.SortMode sortMode = ModeData.SortMode.Time;

	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;








	protected override void initData () {
		base.initData (
			"OtherFriend",
			"IUser",
			Localization.Get("OtherFriendPage"),
			string.Empty,
			false,
			ModeData.Mode.Other,

			false,
			false,
			true,
			false,
			false,

			new mDefine[] {
			},
			new mDefine[] {
			}
		);
	}

	protected override void setFrame () {
		base.setFrame();

		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.OtherFriend.LeftMenu, Setting.OtherFriend.RightMenu);

		// Sort mode and page come from shared state rather than the field defaults, so reopening
		// the page restores the last ordering and page.
		sortMode = mResource.Mode.setting.SortModeUser;
		seek = mResource.Mode.now<int>("ListSeekCount", 0);
	}

	protected override void setContents () {
		base.setContents();

		// The list ID joins ID, seek and sortMode, so each page and ordering gets its own list
		// identity; for example, page 2 sorted by name yields ID + "2Name".
		listModule = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(), ScrollListModule.Type.FriendUser, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400, 640, 0), controller, true).setGesture(gameObject, "setGesture");

		// Both pagination buttons are parented to controller.buttonLayer rather than to this page,
		// so setExit must destroy them. In landscape their positions are shifted by
		// LandscapePosition.
		prevButton = GenericButton.Initialize (0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton = GenericButton.Initialize (0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
		nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;

		sortButton = GenericButton.Initialize(0, gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));

		// Rows are added only when data holds entries, so an empty friend list shows a blank list.
		if(data.isSet()&&data.Count>0){
			listModule.add(null, Setting.ColorSet.Blue.c, data);
		}

		if(listModule!=null){
			listModule.setShow(true);
		}

		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		// Prev is disabled on the first page (seek 0), where setControl would ignore it anyway.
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

	protected override void setShow () {
		base.setShow();

		// Fills the header with the total, the first shown position and the last shown position.
		// The last is the smaller of count and (seek+1)*ListMaxCount: with a page size of 20, seek
		// 1 and 45 friends it is 40; at seek 2 it is 45. The first is 0 when there are no friends.
		controller.infomationModule.set("ListCountFormat", new string[] {
			count.ToString(),
			(count>0 ? mUtil.low((seek * Setting.Common.ListMaxCount)+1, 1) : 0).ToString(),
			count < (seek+1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek+1) * Setting.Common.ListMaxCount).ToString()
		});

		// Highlights the Receive control while there are incoming friend requests.
		if(mResource.User.newFriendRequest>0){
			controlModule.activeLight(ModeData.ControlMode.Recieve);
		}

	}

	protected override void setUpdate (ModeData.ControlMode mode) {
		base.setUpdate(mode);

		// Rebuilds the scroll list under the new seek/sort ID after Next, Prev or Sort. The rest
		// repeats setContents so the buttons and the sort label match the new state.
		listModule = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(), ScrollListModule.Type.FriendUser, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400, 640, 0), controller, true).setGesture(gameObject, "setGesture");

		if(data.isSet()&&data.Count>0){
			listModule.add(null, Setting.ColorSet.Blue.c, data);
		}

		if(listModule!=null){
			listModule.setShow(true);
		}

		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1.0f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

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

	protected override void setReshow (ModeData.ControlMode mode) {
		base.setReshow(mode);

		// On reshow only the count header is refreshed; the list is kept as it is.
		controller.infomationModule.set("ListCountFormat", new string[] {
			count.ToString(),
			(count>0 ? mUtil.low((seek * Setting.Common.ListMaxCount)+1, 1) : 0).ToString(),
			count < (seek+1) * Setting.Common.ListMaxCount ? count.ToString() : ((seek+1) * Setting.Common.ListMaxCount).ToString()
		});

	}

	/// <summary>
	/// The three buttons live under controller.buttonLayer and would otherwise outlive this page.
	/// </summary>
	public override void setExit () {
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
	/// A positive swipe direction pages forward, a negative one pages back, and zero does nothing.
	/// </summary>
	public void setGesture (int direction) {
		if(direction > 0){
			setNext();
		}else
		if(direction < 0){
			setPrev();
		}
	}

	public void setPrev () {
		setControl(ModeData.ControlMode.Prev);
	}

	public void setNext () {
		setControl(ModeData.ControlMode.Next);
	}

	public void setSort () {
		setControl(ModeData.ControlMode.Sort);
	}

	/// <summary>
	/// uri is a key into data.data. The entry's own Uri is stored for the Other_User page, together
	/// with view mode 1.
	/// </summary>
	public void setSelect (string uri) {

		if(string.IsNullOrEmpty(uri)){
			return;
		}

		mResource.Mode.set("UserData", data.data[uri].Uri);
		mResource.Mode.set("UserViewMode", 1);
		controller.loadModule(ModeData.Mode.Other_User);
	}

	public override void setControl (ModeData.ControlMode mode) {
		// Input is ignored while an animation runs or while control is disabled, so taps during a
		// transition do nothing.
		if(mResource.Status.anime() ||!mResource.Status.chk(Setting.Flag.Control.Enable)){
			return;
		}
		if(mode == ModeData.ControlMode.None){
			return;
		}

		// Sort toggles: Name switches to JoinTime, and any other mode, including the initial Time,
		// switches to Name. The choice is saved to shared settings and to PlayerPrefs under a
		// sha256-hashed key.
		if(mode == ModeData.ControlMode.Sort){
			if(sortMode == ModeData.SortMode.Name){
				sortMode = ModeData.SortMode.JoinTime;
			}else{
				sortMode = ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeUser = sortMode;
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeUser"), (int)sortMode);
			PlayerPrefs.Save();
			update(mode);
		}
		// Next requires hasNext and Prev requires seek above 0. The new seek is stored before
		// update so that the rebuilt page reads it.
		if(mode == ModeData.ControlMode.Next){
			if(!hasNext){
				return;
			}
			++seek;
			mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}
		if(mode == ModeData.ControlMode.Prev){
			if(seek<=0){
				return;
			}
			--seek;
			mResource.Mode.set("ListSeekCount", seek);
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


	protected override IEnumerator setInit (bool overwrite) {
	
		try {

			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;

			// A positive "AlwaysLoad" mode value makes the bucket use SaveLevel.Save; otherwise it
			// uses SaveAndKeep.
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList, mResource.Mode.get<int>("AlwaysLoad", 0) > 0 ? KiiWrapper.SaveLevel.Save : KiiWrapper.SaveLevel.SaveAndKeep);
			idList = bucket.Query(query, "MyList", ModeData.SortMode.None);
			KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
			// Entries whose PreRegist is missing or false are kept. Entries with PreRegist true,
			// as written by the register page for a pending request, are left out of both the list
			// and count.
			foreach(KiiWrapperObject o in idList) {
				if(!o.Has("PreRegist")||!o.GetBoolean("PreRegist")){
					tList.Add(o);
				}
			}
			idList = tList;
			count = idList.Count;

			if(idList.Count > 0){
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);
				List<string> uriList = new List<string>();
				List<KiiClause> clauseList = new List<KiiClause>();
				// Entries that already carry their meta object's URI are fetched by URI. The
				// others become ID clauses for one combined query.
				foreach(KiiWrapperObject o in idList) {
					if(o.Has("MetaURI")){
						uriList.Add(o.GetString("MetaURI"));
					}else{
							clauseList.Add(KiiClause.Equals("ID", o.GetString("ID")));
					}
				}
				if(clauseList.Count>0){
					KiiClause[] clauses = clauseList.ToArray();
					// Looks up the missing meta objects by ID, excluding the hashed guest ID and
					// any record whose Version is newer than this app's.
					query = new KiiQuery(KiiClause.And(
						KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
						KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
						KiiClause.Or(clauses)
					));
					query.Limit = Setting.Common.LoadMaxCount;
					result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.SaveAndKeep).Query(query, string.Empty, ModeData.SortMode.None);

					// Writes each found meta URI back into the matching friend entry and saves it,
					// so later loads and setReload can fetch it directly by URI.
					foreach(KiiWrapperObject o in idList) {
						foreach (KiiWrapperObject t in result) {
							if(o.GetString("ID")==t.GetString("ID")){
								o["MetaURI"] = t.Uri.ToString();
								o.Save(KiiWrapper.SaveLevel.SaveAndKeep);
							}
						}
					}

				}
				// URI-known entries are appended after the query results. The whole set is then
				// sorted by the current sortMode and wrapped with a value of 100.
				foreach(string tmp in uriList){
					Debug.Log(tmp);
					result.Add(KiiWrapperObject.CreateByUri(new Uri(tmp), KiiWrapper.SaveLevel.UnSaveAndKeep));
				}
				result.Sort(sortMode);
				data = new UserListData(result, 100);
			}else{
				data = default(UserListData);
			}

			setInitEndProcess();

		} catch(Exception e) {

			// Any failure hands the main thread an error coroutine with the localized message and
			// stops. setInitEnd runs only when no error was flagged.
			Debug.Log(e.StackTrace);

			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}


		if (!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}

	protected override IEnumerator setReload (ModeData.ControlMode mode, bool overwrite) {
		try {
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			// Unlike setInit, reload lists only entries that already carry a MetaURI. Entries
			// still lacking one are counted in count but not listed.
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			idList = bucket.Query(query, "MyList", ModeData.SortMode.None);
			KiiWrapperResult tList = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);

			foreach(KiiWrapperObject o in idList) {
				if(!o.Has("PreRegist")||!o.GetBoolean("PreRegist")){
					tList.Add(o);
				}
			}
			idList = tList;
			count = idList.Count;

			if(idList.Count > 0) {
				result = new KiiWrapperResult(KiiWrapper.SaveLevel.Save, ModeData.SortMode.None);

				foreach(KiiWrapperObject o in idList) {
					if(o.Has("MetaURI")){
						result.Add(KiiWrapperObject.CreateByUri(new Uri(o.GetString("MetaURI")), KiiWrapper.SaveLevel.UnSaveAndKeep));
					}
				}

				result.Sort(sortMode);
				data = new UserListData(result, 100);
			}else{
				data = default(UserListData);
			}

			setReloadEndProcess();

		} catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if (!isError) {
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}
