/*
 * Sends a friend request to another player found by friend code. The entered code is looked up in
 * the user-meta bucket and the found player is shown for confirmation. On "yes",
 * OtherFriendRegisterProcess writes a linked pair of PreRegist friend-list objects, one in each
 * player's bucket, and notifies the other player. Each step is a coroutine that hands the next one
 * to mResource.Thread.main or load, and every failure goes through showError, which restores
 * input. Input stays disabled from submission until a window appears.
 */
using UnityEngine;

using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

using KiiCorp.Cloud.Storage;




public class OtherFriendRegisterMD : PageModule {

	public CharaData data;
	public string requestID;



	protected override void initData () {
		base.initData (
			"OtherFriendRegister",
			"IUser",
			Localization.Get("OtherFriendRegisterPage"),
			Localization.Get("OtherFriendPage"),

			false,
			ModeData.Mode.Other,

			false,
			false,
			false,
			true,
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
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.OtherFriendRegister.LeftMenu, Setting.OtherFriendRegister.RightMenu);

		// Each form field gets its index as its number and is chained to the following field's
		// label through setNextItem, in FormList order.
		int count = 0;
		InputText prevForm = null;
		foreach(KeyValuePair<string, InputText.InputTextStructure> f in Setting.OtherFriendRegister.FormList){
			f.Value.itemModule = InputText.Initialize(count, gameObject, "setForm", f.Value, mLayout.LinePosition.Bottom, contents.transform, Vector3.zero, controller);
			if(prevForm != null){
				prevForm.setNextItem(f.Value.itemModule.label);
			}
			prevForm = f.Value.itemModule;
			++count;
		}


		// The submit button calls setOtherFriendRegister; its position depends on the screen
		// orientation.
		GenericButton.Initialize(0, gameObject, "setOtherFriendRegister", "SubmitIcon", Localization.Get("Submit"), null, GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform, !mResource.Instance.scene.isLandscape ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape);


	}


	protected override void setContents () {
		base.setContents();
	}

	protected override void setShow () {
		base.setShow();

		controller.infomationModule.set("OtherFriendRequest", new string[0]);

		// On the first step of the Present tutorial, the friend-request support tutorial is
		// played.
		if(mResource.User.tutorialMode == TutorialController.Mode.Present && mResource.User.tutorialModeSeq == 0){
			mResource.Instance.turoailWindow.Play("FriendRequestInSupport");
		}
	}



	public void setFriend () {
		Application.OpenURL (Setting.www.FriendURL);
	}

	/// <summary>
	/// Validates one field: empty input gives InputNull, a length outside limitLow to limitHigh
	/// gives InputInvalid, and anything else clears the error. With limits 8 and 12, "abc" has
	/// length 3 and is marked invalid.
	/// </summary>
	public void setForm (string ID) {

		if(Setting.OtherFriendRegister.FormList[ID].itemModule == null){
			return;
		}

		string tmp = Setting.OtherFriendRegister.FormList[ID].get();

		if(tmp == null || tmp.Length < 1){
			Setting.OtherFriendRegister.FormList[ID].itemModule.setError(Localization.Get("InputNull"));
		}else if(tmp.Length < Setting.OtherFriendRegister.FormList[ID].limitLow || tmp.Length > Setting.OtherFriendRegister.FormList[ID].limitHigh){
			Setting.OtherFriendRegister.FormList[ID].itemModule.setError(Localization.Get("InputInvalid"));
		}else{
			Setting.OtherFriendRegister.FormList[ID].itemModule.setError(string.Empty);
		}
	}


	public void setOtherFriendRegister () {

		if(!mResource.Status.chk(Setting.Flag.Control.Enable)){
			return;
		}

		// With no network, the request is refused before any input is disabled.
		if(Application.internetReachability == NetworkReachability.NotReachable){
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		// Blocks interruption and input until a result window is shown; showError and the
		// confirmation step undo this.
		isCantInterrupt = true;
		mResource.Instance.Disable(true);

		mResource.Audio.audioPlay(controller.sClick());

		requestID = Setting.OtherFriendRegister.FormList["FriendCode"].get();

		mResource.Thread.load = OtherFriendRegisterProcessComunicate(requestID);

	}

	protected IEnumerator OtherFriendRegisterProcessComunicate (string id) {
		try {

			// The code passes through mUtil.String2Narrow before the self check and the lookup.
			id = mUtil.String2Narrow(id, false);

			// Entering one's own code is rejected before any server query.
			if(id == mResource.User.ID){
				mResource.Thread.main = showError("ThisIsMyFriendCode");
				yield break;
			}

			query = new KiiQuery(KiiClause.Equals("ID", id));
			query.Limit = 1;

			KiiWrapperResult result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);

			if(result==null||result.Count<1){
				mResource.Thread.main = showError("NullFriendData");
				yield break;
			}
			// A record with no Version, or one newer than this app's, is refused with a version
			// error instead of being shown.
			if(!result[0].Has("Version") || result[0].GetInt("Version") > mResource.Instance.scene.AppVersion){
				mResource.Thread.main = VersionError("VersionInvalidData", true);
				yield break;
			}

			data = new CharaData(result[0], result[0].GetInt("UseChara"));

		} catch(Exception e) {
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}


		// If the page was left while the query ran, nothing more is shown.
		if(!isExist()){
			yield break;
		}
		mResource.Thread.main = OtherFriendRegisterComfimation();
	}

	protected IEnumerator OtherFriendRegisterComfimation () {

		yield return null;

		isCantInterrupt = false;
		mResource.Instance.Enable(false);

		// The window calls OtherFriendRegisterStart with "yes" or "no"; only "yes" continues.
		WindowController.Init("UserInfomation", new UserInfomationWindow(gameObject, "OtherFriendRegisterStart", Localization.Get("OtherFriendRegisterComfimation"), data, new mButton("yes", Localization.Get("Submit"), "SubmitIcon"), new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[] {
			WindowController.WindowOption.Show
		});
	}
	public void OtherFriendRegisterStart (string mode) {
		if(mode=="yes"){
			mResource.Instance.Disable(true);
			mResource.Thread.load = OtherFriendRegisterProcess();
		}
	}
	protected IEnumerator OtherFriendRegisterProcess () {
		try {
			// The request is refused if the target already appears in this user's list, or this
			// user already appears in the target's list, whether confirmed or pending.
			KiiWrapperResult myRes = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
			foreach(KiiWrapperObject ob in myRes){
				if(ob.GetString("ID") == data.ID){
					mResource.Thread.main = showError("ComflictData");
					yield break;
				}
			}
			KiiWrapperUser u = KiiWrapperUser.FindUserByUserName(data.ID);
			KiiWrapperResult TarRes = u.bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep).Query(new KiiQuery(), "TargetList", ModeData.SortMode.None);

			foreach(KiiWrapperObject ob in TarRes){
				if(ob.GetString("ID") == mResource.User.ID){
					mResource.Thread.main = showError("ComflictData");
					yield break;
				}
			}

			// Compares the existing list sizes with this user's maxFriend and with the target's
			// MaxFriend value.
			if(myRes.Count > mResource.User.maxFriend){
				mResource.Thread.main = showError("MaxMyFriendData");
				yield break;
			}
			if(TarRes.Count > u.GetInt("MaxFriend")){
				mResource.Thread.main = showError("MaxYouFriendData");
				yield break;
			}

			KiiWrapperObject o = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.Save).NewKiiObject();
			KiiWrapperObject t = u.bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.Save).NewKiiObject();


			// Both new objects grant read access to anonymous users and write access to any
			// authenticated user, so either player can later read or update the shared entries.
			KiiObjectAcl acl = o.origin.Acl(ObjectAction.READ_EXISTING_OBJECT);
			KiiACLEntry<KiiObject, ObjectAction> aclEntry = acl.Subject(KiiAnonymousUser.Get());
			aclEntry.Save(ACLOperation.GRANT);

			KiiObjectAcl aclT = t.origin.Acl(ObjectAction.READ_EXISTING_OBJECT);
			KiiACLEntry<KiiObject, ObjectAction> aclTEntry = aclT.Subject(KiiAnonymousUser.Get());
			aclTEntry.Save(ACLOperation.GRANT);


			acl = o.origin.Acl(ObjectAction.WRITE_EXISTING_OBJECT);
			aclEntry = acl.Subject(KiiAnyAuthenticatedUser.Get());
			aclEntry.Save(ACLOperation.GRANT);

			aclT = t.origin.Acl(ObjectAction.WRITE_EXISTING_OBJECT);
			aclTEntry = aclT.Subject(KiiAnyAuthenticatedUser.Get());
			aclTEntry.Save(ACLOperation.GRANT);


			// t goes into the target's bucket and describes this user; o stays in this user's
			// bucket and describes the target. Both start as PreRegist, so the friend-list page
			// leaves them out. t is marked New and o is not, and both share one UTC timestamp.
			t["ID"] = mResource.User.ID;
			t["MetaURI"] = mResource.User.meta.Uri.ToString();
			t["Name"] = mResource.User.name;
			t["PreRegist"] = true;

			o["ID"] = data.ID;
			o["MetaURI"] = data.Uri;
			o["Name"] = u.Displayname;
			o["PreRegist"] = true;



			t["New"] = true;
			o["New"] = false;
			t["Time"] = o["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);

			// t is saved first so its Uri exists for o's TargetURI. o is then saved so that t can
			// be saved again with o's URI, leaving the two entries pointing at each other.
			t.Save(KiiWrapper.SaveLevel.Save);

			o["TargetURI"] = t.Uri.ToString();
			o.Save(KiiWrapper.SaveLevel.SaveAndKeep);

			t["TargetURI"] = o.Uri.ToString();
			t.Save(KiiWrapper.SaveLevel.SaveAndKeep);


			// Adds both new objects to the local caches keyed by the bucket name plus "MyList" or
			// "TargetList".
			KiiCacheSystem.AddItem(Setting.Bucket.User.FriendList + "MyList", o.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
			KiiCacheSystem.AddItem(Setting.Bucket.User.FriendList + "TargetList", t.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);

			// The notification is skipped when the target has no topic; both entries are already
			// saved either way.
			KiiWrapperTopic topic = u.topic(Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save);
			if(topic!=null){
				topic.SendMessage(ModeData.Mode.Other_Friend_Request_ReceiveList, string.Format(Localization.Get("RecievedFriendRequestSubject"), mResource.User.name), string.Format(Localization.Get("RecievedFriendRequest"), mResource.User.name), null, null);
			}

		} catch(Exception e) {

			Debug.Log(e.StackTrace);

			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}

		if(!isExist()){
			yield break;
		}
		mResource.Thread.main = OtherFriendRegisterEnd();
	}

	protected IEnumerator OtherFriendRegisterEnd () {
		yield return null;

		mResource.Audio.audioPlay(controller.sSuccess());

		mResource.Instance.Enable(false);

		WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "moveTop", Localization.Get("Infomation"), Localization.Get("OtherFriendRegisterSuccess"), new mButton("Close", Localization.Get("CLOSE"))), new WindowController.WindowOption[] {
			WindowController.WindowOption.SoundMute,
			WindowController.WindowOption.Show
		});
	}

	public void moveTop (string mode) {
		// Any button on the success window leaves this page by stepping back one module.
		controller.backModule(1);
	}



	protected override void setEnd () {
		base.setEnd();

		// Form modules are stored in the shared Setting.OtherFriendRegister.FormList, so each one
		// that was created is ended here.
		foreach(KeyValuePair<string, InputText.InputTextStructure> f in Setting.OtherFriendRegister.FormList){
			if(f.Value.itemModule != null){
				f.Value.itemModule.setEnd();
			}
		}
	}

	public override void setControl (ModeData.ControlMode mode) {
		if(mResource.Status.anime() ||!mResource.Status.chk(Setting.Flag.Control.Enable)){
			return;
		}
		if(mode == ModeData.ControlMode.None){
			return;
		}

		if(mode == ModeData.ControlMode.Select){
			setFriend();
		}

		if(mode == ModeData.ControlMode.Back){
			controller.backModule();
		}
	}

	/// <summary>
	/// Restores interruption and input before showing the error, so every failure path leaves the
	/// page usable.
	/// </summary>
	protected IEnumerator showError (string text) {
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), new WindowController.WindowOption[] {
			WindowController.WindowOption.Show
		});
		yield return null;
	}

	protected override IEnumerator setInit (bool overwrite) {

		try {

			setInitEndProcess();

		} catch(Exception e) {

			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}


		if (!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
