/*
 * A settings page that lets the user change their display name. setFrame builds one input per
 * entry in Setting.UserNameChange.FormList, each prefilled with the current name, and adds a
 * submit button. setUserNameChange validates the "Name" field and asks for confirmation. On "yes",
 * setUserNameChangeConfimation locks the page and runs UserNameChangeProcessComunicate on the load
 * thread, which writes the name into the user records and saves them. It then hands
 * UserNameChangeProcess to the main thread, which updates the name through the Lobi bridge when it
 * is ready and waits for LobiCallBack. Every exit path goes through showError or the success
 * window, and both unlock the page again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using Kayac.Lobi.SDK;
using MiniJSON;

public class OtherUserNameChangeMD : PageModule {

	public OtherUserNameChangeMD() {
	}

	protected override void initData() {
		base.initData("OtherUserNameChange", "ILabel", Localization.Get("UserNameChangeSubject"), string.Empty, false, ModeData.Mode.Other, false, false, false, true, false);
 	}
	
	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.UserNameChange.LeftMenu, Setting.UserNameChange.RightMenu);
		
		// loop is passed as each field's index, and "setForm" is the callback name the field is
		// built with.
		int loop = 0;
		InputText prevForm = null;
		foreach (KeyValuePair<string, InputText.InputTextStructure> data in Setting.UserNameChange.FormList) {
			data.Value.itemModule = InputText.Initialize(loop, gameObject, "setForm", data.Value, mLayout.LinePosition.Bottom, contents.transform, Vector3.zero, controller).set(mResource.User.name);
			// Each field's next item is set to the following field's label, chaining the inputs in
			// FormList order; the last field gets no next item.
			if (prevForm != null) prevForm.setNextItem(data.Value.itemModule.label);
			prevForm = data.Value.itemModule;
			loop ++;
		}
		
		GenericButton.Initialize
			(
				0, gameObject, "setUserNameChange", "SubmitIcon", Localization.Get("Submit"), null, 
				GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform,
				!mResource.Instance.scene.isLandscape ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape
			);         
		
	}

	protected override void setContents() {
		base.setContents();
	}
	
	protected override void setShow() {
		base.setShow();
		controller.infomationModule.set("UserNameChange");
	}
	
	protected override void setEnd() {
		base.setEnd();
		// The form modules stay stored in the shared Setting.UserNameChange.FormList, so each one
		// is ended here when the page closes.
		foreach (KeyValuePair<string, InputText.InputTextStructure> data in Setting.UserNameChange.FormList) {
			if (data.Value.itemModule != null) data.Value.itemModule.setEnd();
		}
	}

	public void setFilter() {
		Application.OpenURL(Setting.www.FilterURL);
	}

	/// <summary>
	/// Returns true when the field fails and false when it passes, showing or clearing the field's
	/// error text as it goes. A field with no module also returns true, so the submit path treats
	/// it as a failure. Example: with limitLow 2 and limitHigh 8, "abc" (length 3) clears the error
	/// and returns false, while "" reports InputNull.
	/// </summary>
	public bool setForm(string ID) {
		if (Setting.UserNameChange.FormList[ID].itemModule == null) return true;
		
		string form = Setting.UserNameChange.FormList[ID].get();
        if (form == null || form.Length < 1)  {
			Setting.UserNameChange.FormList[ID].itemModule.setError(Localization.Get("InputNull"));
			return true;
		}
		if (form.Length < Setting.UserNameChange.FormList[ID].limitLow ||
			form.Length > Setting.UserNameChange.FormList[ID].limitHigh) {
			Setting.UserNameChange.FormList[ID].itemModule.setError(Localization.Get("InputInvalid"));
			return true;
		}
		Setting.UserNameChange.FormList[ID].itemModule.setError(string.Empty);
		return false;
	}

	public void setUserNameChange() {
		mResource.Audio.audioPlay(controller.sClick());
		if (setForm("Name")) {
			// The generic message of a new FormatException goes through showError, which passes it
			// through Localization.Get.
			mResource.Thread.main = showError(new FormatException().Message);
			return;
		}
		
		// These fixed bounds of 2 to 8 characters are checked apart from the field's own limits,
		// and the same numbers fill the message. For example, "A" (length 1) is rejected here even
		// if limitLow allowed it.
		if (string.IsNullOrEmpty(Setting.UserNameChange.FormList["Name"].get()) ||
			Setting.UserNameChange.FormList["Name"].get().Length < 2 ||
			Setting.UserNameChange.FormList["Name"].get().Length > 8) {
			mResource.Thread.main = showError(string.Format(Localization.Get("InputInvalidUserName"), 2, 8));
			return;
		}
		
		if (Setting.UserNameChange.FormList["Name"].get() == mResource.User.name) {
			mResource.Thread.main = showError(Localization.Get("UserNameNotChange"));
			return;
		}
		
		// A non-empty result from NGWordCheck means the name was refused, and that result is
		// inserted into the error message.
		if (!string.IsNullOrEmpty(mUtil.NGWordCheck(Setting.UserNameChange.FormList["Name"].get()))) {
			mResource.Thread.main = showError(string.Format(Localization.Get("NGWordUserName"), mUtil.NGWordCheck(Setting.UserNameChange.FormList["Name"].get())));
			return;
		}
		
		// The Yes/No window calls setUserNameChangeConfimation with the button id "yes" or "no".
		WindowController.Init("UserNameConfimation",
			new ErrorWindow(gameObject, "setUserNameChangeConfimation", Localization.Get("Confimation"),
				string.Format(Localization.Get("InputUserNameConfimation"), Setting.UserNameChange.FormList["Name"].get()),
				new mButton("yes", Localization.Get("YES")),
				new mButton("no", Localization.Get("NO"))
			),
			WindowController.WindowOption.Show
		);		
	}
	
	/// <summary>
	/// Expects JSON whose "result" object holds "success" as a numeric string. A value above zero
	/// sets LobiUpdated, and anything else sets LobiError. Both flags are polled by
	/// UserNameChangeProcess. Other shapes make the casts or int.Parse throw.
	/// </summary>
	public void LobiCallBack(string message){
		Debug.Log(message);
		if (int.Parse((string)((IDictionary)((IDictionary)Json.Deserialize(message))["result"])["success"]) > 0) {
			LobiUpdated = true;
		} else {
			LobiError = true;
		}
	}
	
	public void setUserNameChangeConfimation(string mode) {
		if (mode != "yes") return;

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			return;
		}
		
		// The page stays locked until showError or the end of UserNameChangeProcess re-enables it.
		isCantInterrupt = true;
		mResource.Instance.Disable(true);
		
		// The name is read from the field at confirmation time, not at submit time.
		mResource.Thread.load = UserNameChangeProcessComunicate(Setting.UserNameChange.FormList["Name"].get());
	}
	
	protected IEnumerator UserNameChangeProcessComunicate(string mailAddress) {
		try {
			// The name is normalised once here, so every copy stored below holds the same string.
			mailAddress = mUtil.String2Narrow(mailAddress, true);
			
			mResource.User.data["Name"] = mailAddress;
			// A display name shorter than 4 characters gets "__" appended: "Ken" becomes "Ken__",
			// while "Kenta" is kept as is.
			mResource.User.data.Displayname = mailAddress.Length < 4 ? mailAddress + "__" : mailAddress;
			
			mResource.User.meta["Name"] = mailAddress;
			foreach(CharaData tmp in mResource.User.charaData) tmp.userName = mailAddress;
			
			// Any exception in this block, including from the save, has its message shown as a
			// localization key, and the coroutine stops before the Lobi step.
			mResource.User.Update(KiiWrapper.SaveLevel.Save);
		}
		catch(Exception e) {
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}
		
		// Stops when the page object no longer exists, so the follow-up is not started on a
		// destroyed page.
		if (!isExist()) yield break;
				
		mResource.Thread.main = UserNameChangeProcess();
	}

	protected IEnumerator UserNameChangeProcess() {
		// If the Lobi bridge is not ready, the remote update is skipped and the code goes straight
		// to the success path.
		if (LobiCoreBridge.IsReady()) {
			LobiUpdated = false;
			LobiCoreAPIBridge.UpdateUserName(ID, "LobiCallBack", Setting.UserNameChange.FormList["Name"].get());
			// Waits frame by frame for LobiCallBack for up to 1001 frames, about 17 seconds at 60 fps,
			// then gives up with the same error as a failed update.
			int now = 0;
			while(!LobiUpdated) {
				if (LobiError || now++ > 1000) {
					mResource.Thread.main = showError(Localization.Get("InvalidData"));
					yield break;
				}
				yield return null;
			}
		}
		
		// Yields one more frame before the success steps.
		yield return null;

		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		mResource.Audio.audioPlay(controller.sSuccess());
		// The header label is refreshed from mResource.User.name rather than from the form.
		controller.headerModule.userName.text = mResource.User.name;
		// Closing this window calls moveTop, which loads the Other mode.
		WindowController.Init("InputError",
			new InfomationWindow(gameObject, "moveTop", Localization.Get("Infomation"),
				string.Format(Localization.Get("UserNameChangeSuccess"), mResource.User.name),
				new mButton("Close", Localization.Get("CLOSE"))
			),
			WindowController.WindowOption.Show, WindowController.WindowOption.SoundMute
		);	
	}
	
	public void moveTop(string mode) {
		controller.loadModule(ModeData.Mode.Other);
	}
		
	public override void setControl(ModeData.ControlMode mode) {
		// Input is ignored during animations or while the control flag is off. Edit opens the
		// filter URL, and Back returns to the previous page.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if (mode == ModeData.ControlMode.None) return;
		
		if (mode == ModeData.ControlMode.Edit) {
			setFilter();
			return;
		}
		if (mode == ModeData.ControlMode.Back) {
			controller.backModule();
			return;
		}
	}
	
	/// <summary>
	/// Unlocks the page and shows an error window. The text is used as a localization key, and the
	/// single yield makes this a one-step coroutine.
	/// </summary>
	protected IEnumerator showError(string text) {
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InputError",
			new ErrorWindow(gameObject, "close", Localization.Get("ERROR"),
				Localization.Get(text),
				new mButton("Close", Localization.Get("CLOSE"))
			),
			WindowController.WindowOption.Show
		);
		yield return null;
	}
	
	/// <summary>
	/// Any exception from setInitEndProcess becomes an error page. Otherwise setInitEnd runs unless
	/// isError is already set.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			setInitEndProcess();
		}
		catch(Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
}
