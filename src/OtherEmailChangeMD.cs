/*
 * Lets the user register an email address or change it, the title and success text depending on
 * whether the user is verified. setFrame creates one input per FormList entry, pre-filled with the
 * current address, plus a submit button that calls setEmailChange. That method checks the network,
 * locks input, validates the "Email" field with setForm and starts a load-thread coroutine that
 * rejects the guest ID and addresses already in use, changes the email and may mark a tutorial
 * step. On success the main thread unlocks input and shows a window whose close loads the Other
 * page.
 */
using UnityEngine;
using System.Collections;

public class OtherEmailChangeMD : PageModule {
	/* Frame Define */
	protected override void initData() {
		base.initData("OtherEmailChange", "IconSetting", mResource.User.verified ? Localization.Get("EmailChangeSubject") : Localization.Get ("EmailRegisterPage"), string.Empty, false, ModeData.Mode.Other, false, false, false, true, false);
	}
	protected override void setFrame() {
		base.setFrame ();
		controller.infomationModule.sub (pageName);
		controlModule = ControlModule.Initialize (gameObject, transform, controller, Setting.EmailChange.LeftMenu, Setting.EmailChange.RightMenu);
		
		int i = 0;
		InputText AnterItem = null;
		foreach(System.Collections.Generic.KeyValuePair<string,InputText.InputTextStructure> tmp in Setting.EmailChange.FormList) {
			// Each field is linked to the next field's label as its next item, so fields follow
			// FormList order; i is the field's index.
			tmp.Value.itemModule  = InputText.Initialize (i, gameObject, "setForm",tmp.Value, mLayout.LinePosition.Bottom, contents.transform, Vector3.zero,controller).set(mResource.User.mail);
			
			if(AnterItem != null)
				AnterItem.setNextItem(tmp.Value.itemModule.label);
			AnterItem = tmp.Value.itemModule;
			i++;
		}
		//送信
		GenericButton.Initialize (0, gameObject, "setEmailChange", "SubmitIcon", Localization.Get("Submit"), null, GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform, !mResource.Instance.scene.isLandscape ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape);
	}
	protected override void setContents() {
		base.setContents ();


	}
	
	/* Frame Control */
	protected override void setShow() {
		base.setShow ();
		controller.infomationModule.set ("EmailChange");
		
		// Shows the UserRegisterInPresent hint outside the tutorial, for an unverified user, once
		// UserInfomationInPresent is marked and UserRegisterInPresent is not.
		if(!TutorialController.isTutorial() && !mResource.User.verified && mResource.User.isTutorial("UserInfomationInPresent") && !mResource.User.isTutorial("UserRegisterInPresent")) {
			mResource.Instance.turoailWindow.set("UserRegisterInPresent");
		}
	}
	protected override void setEnd() {
		base.setEnd ();
		// Ends each input created in setFrame; entries without a module are skipped.
		foreach (System.Collections.Generic.KeyValuePair<string,InputText.InputTextStructure> tmp in Setting.EmailChange.FormList) {
			if(tmp.Value.itemModule != null)
				tmp.Value.itemModule.setEnd ();
		}
	}
	
	/* Button Control */
	public void setFilter() {
		Application.OpenURL(Setting.www.FilterURL);
	}
	/// <summary>
	/// Returns true when the field is invalid and false when it passes, so callers treat true as an
	/// error; a missing module counts as invalid.
	/// </summary>
	public bool setForm(string ID) {
		if (Setting.EmailChange.FormList[ID].itemModule == null)
			return true;
		
		string forms = Setting.EmailChange.FormList [ID].get ();
		
		if (forms == null || forms.Length < 1) {
			Setting.EmailChange.FormList[ID].itemModule.setError (Localization.Get ("InputNull"));
			return true;
		}
		// Lengths below limitLow or above limitHigh are rejected; the error text is cleared only
		// when the value passes both checks.
		if (forms.Length < Setting.EmailChange.FormList[ID].limitLow || forms.Length > Setting.EmailChange.FormList[ID].limitHigh) {
			Setting.EmailChange.FormList[ID].itemModule.setError (Localization.Get ("InputInvalid"));
			return true;
		}
		
		Setting.EmailChange.FormList[ID].itemModule.setError (string.Empty);
		
		return false;
	}
	public void setEmailChange() {
		
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError ("network related exception");
			return;
		}
		
		// Input is locked before validation, so a validation failure goes through showError, which
		// unlocks it.
		isCantInterrupt = true;
		mResource.Instance.Disable (true);

		mResource.Audio.audioPlay (controller.sClick ());

		if (setForm ("Email")) {
			// The exception's message is used as the text key for the error window.
			mResource.Thread.main = showError (new System.FormatException().Message);
			return;
		}

		mResource.Thread.load = EmailChangeProcessComunicate (Setting.EmailChange.FormList["Email"].get());
	}
	protected IEnumerator EmailChangeProcessComunicate(string mailAddress) {
		try {
			// The narrowed address is the one compared and stored.
			mailAddress = mUtil.String2Narrow(mailAddress,false);

			// This throw lands in the outer catch, which shows the exception's message.
			if(mailAddress == Setting.InitUserData.GuestID) 
				throw new System.FormatException();
			try {
				// A found user stops with the duplicate error; a failing lookup is only logged and
				// the change goes ahead.
				if (KiiWrapperUser.FindUserByEmail (mailAddress) != null) {
					mResource.Thread.main = showError ("EmailChangeErrorDuplicate");
					yield break;
				}
			} catch(System.Exception e) {
				Debug.Log(e.Message);
			}
			
			KiiWrapperUser.ChangeEmail(mailAddress);

			// Marks the registering step only during the tutorial, for an unverified user who has
			// UserRegisterInPresent but not yet UserRegisteringInPresent.
			if(TutorialController.isTutorial() && !mResource.User.verified && mResource.User.isTutorial("UserRegisterInPresent") && !mResource.User.isTutorial("UserRegisteringInPresent")) {
				mResource.User.setTutorial("UserRegisteringInPresent");
			}
		} catch (System.Exception e) {
			mResource.Thread.main = showError (Localization.Get (e.Message));
			yield break;
		}
		// Continue on the main thread only while isExist() holds.
		if(!isExist()) 
			yield break;
		
		mResource.Thread.main = EmailChangeProcess();
	}
	protected IEnumerator EmailChangeProcess() {

		// Waits one frame before unlocking input; the success text is chosen from verified as it
		// stands at that point.
		yield return null;

		isCantInterrupt = false;
		mResource.Instance.Enable (false);
		WindowController.Init ("InputError", new InfomationWindow(gameObject, "moveTop", Localization.Get("Infomation"), Localization.Get(mResource.User.verified ? "EmailChangeSuccess" : "EmailRegisterSuccess"), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
	}
	public void moveTop(string mode) {
		controller.loadModule (ModeData.Mode.Other);
	}
	/* Input */
	public override void setControl(ModeData.ControlMode mode) {
		if (mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable))
			return;
		
		if (mode == ModeData.ControlMode.Null)
			return;
		if (mode == ModeData.ControlMode.Edit) {
			setFilter();
		}
		// Back always goes to the previous module; Edit opens the filter page.
		if (mode == ModeData.ControlMode.Back) {
			controller.backModule ();
		}
	}
	
	protected IEnumerator showError(string text) {
		// Unlocks input before showing the localized error text; the window calls back "close".
		isCantInterrupt = false;
		mResource.Instance.Enable (false);
		WindowController.Init ("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}
	
	/* Communication */
	protected override IEnumerator setInit(bool overwrite) {
		try {
			setInitEndProcess();
		} catch (System.Exception e) {
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}
		
		if(!isError)
			mResource.Thread.main = setInitEnd (overwrite);
	}
}
