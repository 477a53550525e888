/*
 * Logs an existing account back in on the guest login page, using a mail address already held in
 * mode data and a password typed into the form. setFrame builds the input fields and a submit
 * button that calls setLogin, which validates the password, stashes some locally stored values,
 * and starts LoginProcessComunicate on the load thread. That coroutine signs in, swaps the
 * password for a generated one and signs in again, then hands off to LoginProcess on the main
 * thread. LoginProcess wipes local storage and writes the stashed values back, handles the
 * smart-pass prompt, the network wait, Lobi sign-up and downloads, then shows a success window
 * whose close reloads through moveLogin.
 */
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using Kayac.Lobi.SDK;

public class GuestLoginMD : PageModule
{
	/// <summary>
	/// Read from PlayerPrefs in setLogin and written back in LoginProcess after
	/// PlayerPrefs.DeleteAll has wiped it; stays empty when the key was absent, and then nothing is
	/// restored.
	/// </summary>
	public string downloadList = String.Empty;
	/// <summary>
	/// Carried over across the wipe in the same way as downloadList, for the base download list
	/// key.
	/// </summary>
	public string downloadBaseList = String.Empty;
	/// <summary>
	/// Read from the encrypted database before the wipe and written back after RemoveAllFields; an
	/// empty value means nothing is restored.
	/// </summary>
	public string billingstatus = String.Empty;
	/// <summary>
	/// Copied from the first login's user data before the account is re-read; LoginProcess uses it
	/// to decide whether to show the smart-pass move prompt.
	/// </summary>
	public bool prevSmartPass = false;

	/// <summary>
	/// True while the smart-pass prompt is open; LoginProcess waits on it each frame, and
	/// setUserCreateInfomation clears it on a yes answer.
	/// </summary>
	public bool smartPassWindow = false;

	public GuestLoginMD() : base() { }

	protected override void initData()
	{
		base.initData("GuestLogin", "ILogin", Localization.Get("LoginSubject"), string.Empty, false, ModeData.Mode.Play, false, false, false, true, false, new mDefine[] { }, new mDefine[] { });
	}

	protected override bool chkInit()
	{
		// The page needs a mail address stored in mode data, and PassResetProcess stores one; with
		// none, an error task is queued and initialisation stops by returning false.
		if (string.IsNullOrEmpty(mResource.Mode.get<string>("MailAddress", string.Empty)))
		{
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}

		return base.chkInit();
	}

	protected override void setFrame()
	{
		base.setFrame();
		controller.infomationModule.sub(this.pageName);
		base.controlModule = ControlModule.Initialize(base.gameObject, transform, controller, Setting.GuestLogin.LeftMenu, Setting.GuestLogin.RightMenu);

		int i = 0;
		InputText preItem = null;

		// Each field gets a running index and is chained to the next one through setNextItem in
		// FormList enumeration order; the last field has no successor.
		foreach (KeyValuePair<string, InputText.InputTextStructure> itemStructure in Setting.GuestLogin.FormList)
		{
			itemStructure.Value.itemModule = InputText.Initialize(i, base.gameObject, "setForm", itemStructure.Value, mLayout.LinePosition.None, contents.transform, Vector3.zero, controller);
			if (preItem != null)
			{
				preItem.setNextItem(itemStructure.Value.itemModule.label);
			}
			preItem = itemStructure.Value.itemModule;
			i++;
		}

		// The submit button calls setLogin by name, and its position depends on whether the scene
		// is in landscape.
		GenericButton.Initialize(0, base.gameObject, "setLogin", "SubmitIcon", Localization.Get("Submit"), null,
			GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform,
			(!mResource.Instance.scene.isLandscape) ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape);

		isDemoUnUseCancel = true;

	}

	protected override void setShow()
	{
		base.setShow();
		controller.infomationModule.set("Login");
	}

	protected override void setEnd()
	{
		base.setEnd();
		// Only fields that setFrame actually created are ended; a null itemModule means that field
		// was never built.
		foreach (KeyValuePair<string, InputText.InputTextStructure> itemStructure in Setting.GuestLogin.FormList)
		{
			if (itemStructure.Value.itemModule != null)
			{
				itemStructure.Value.itemModule.setEnd();
			}
		}
	}


	public void setForget()
	{
		mResource.Audio.audioPlay(controller.sClick());

		controller.loadModule(ModeData.Mode.PassReset);
	}

	/// <summary>
	/// Returns true when the field is invalid and false when it passes, setting or clearing the
	/// field's error text to match. Example: with limitLow 4 and limitHigh 16, a 3-character entry
	/// gets InputInvalid and returns true, while an 8-character entry clears the error and returns
	/// false. A field with no module also counts as invalid.
	/// </summary>
	public bool setForm(string ID)
	{
		if (Setting.GuestLogin.FormList[ID].itemModule == null)
			return true;

		string text = Setting.GuestLogin.FormList[ID].get();
		if (text == null || text.Length < 1)
		{
			Setting.GuestLogin.FormList[ID].itemModule.setError(Localization.Get("InputNull"));
			return true;
		}

		if (text.Length < Setting.GuestLogin.FormList[ID].limitLow || text.Length > Setting.GuestLogin.FormList[ID].limitHigh)
		{
			Setting.GuestLogin.FormList[ID].itemModule.setError(Localization.Get("InputInvalid"));
			return true;
		}

		Setting.GuestLogin.FormList[ID].itemModule.setError(string.Empty);
		return false;
	}

	public void setLogin()
	{
		// Input is disabled and the loading overlay is shown before validation, so a failed check
		// goes through showError, which re-enables input.
		mResource.Instance.Disable(false);
		mResource.Progress.set("LoginProcess", 0f);
		mResource.Loading.show(Localization.Get("LoadingData"), "LoginProcess");
		if (setForm("Password"))
		{
			// The message passed here is the text of a new FormatException, and showError runs it
			// through Localization.Get.
			mResource.Thread.main = showError(new System.FormatException().Message);
			return;
		}
		// These stored values are captured into fields now because LoginProcess clears PlayerPrefs
		// and the database. Their keys are sha256 hashes of the names, and the billing status is
		// read once to test it and again to keep it.
		if (!string.IsNullOrEmpty(ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256("BillingStatus"))))
		{
			billingstatus = ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256("BillingStatus"));
		}
		if (PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.DownloadList)))
		{
			downloadList = PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.DownloadList));
		}
		if (PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.BaseDownloadList)))
		{
			downloadBaseList = PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.BaseDownloadList));
		}
		// The mail address comes from mode data, not from the form; only the password is typed on
		// this page.
		mResource.Thread.load = LoginProcessComunicate(mResource.Mode.get<string>("MailAddress", string.Empty), Setting.GuestLogin.FormList["Password"].get());
	}

	protected IEnumerator LoginProcessComunicate(string mailAddress, string passWord)
	{
		try {
			// Both strings pass through String2Narrow before they are used for either login.
			mailAddress = mUtil.String2Narrow(mailAddress);
			passWord = mUtil.String2Narrow(passWord);

			mResource.User = new UserData(KiiLoaderLogin.Login(mailAddress, passWord), false);

			// A missing Version entry, or a version newer than the running app, stops the login
			// with a version error; equal or older versions continue. Example: an account Version
			// of 12 with AppVersion 11 is rejected.
			if (!mResource.User.meta.Has("Version") || mResource.User.meta.GetInt("Version") > mResource.Instance.scene.AppVersion)
			{
				mResource.Thread.main = VersionError("VersionInvalidData", true);
				yield break;
			}

			mResource.Progress.set("LoginProcess", 0.25f);

			mResource.User.charaData = CharaData.GetCharaData(mResource.User.meta, mResource.User.maxEquipSet);

			// Saved before the user is replaced by the second login, which passes true to UserData
			// where the first passed false.
			prevSmartPass = mResource.User.prevSmartPass;

			// The typed password is replaced with a generated one of Setting.Bucket.PasswordLength
			// characters. The session is then logged out, the cache cleared, and a fresh login
			// made with the new password, so the account ends up signed in under a password the
			// user never typed.
			string newPass = mUtil.GenerateCode(Setting.Bucket.PasswordLength);
			KiiWrapperUser.ChangePassword(newPass, passWord);

			mResource.Progress.set("LoginProcess", 0.35f);

			KiiWrapperUser.LogOut();

			mResource.Progress.set("LoginProcess", 0.5f);

			KiiCacheSystem.DeleteAll();
			mResource.User = new UserData(KiiLoaderLogin.Login(mailAddress, newPass), true);

			mResource.Progress.set("LoginProcess", 0.75f);

			mResource.User.charaData = CharaData.GetCharaData(mResource.User.meta, mResource.User.maxEquipSet);

			// The new session's access token is stored for later requests.
			KiiLoaderLogin.setAccessToken(KiiWrapperUser.AccessToken);
		}
		catch (KiiCorp.Cloud.Storage.BadRequestException e1)
		{
			Debug.Log(e1.StackTrace);
			mResource.Thread.main = showError("LoginError");
			yield break;
		}
		catch (System.Exception e2)
		{
			Debug.Log(e2.StackTrace);
			mResource.Thread.main = showError(Localization.Get(e2.Message));
			yield break;
		}

		// If the page no longer exists, stop without starting the main-thread step.
		if (!isExist())
		{
			yield break;
		}

		mResource.Thread.main = LoginProcess();
	}

	protected IEnumerator LoginProcess()
	{

		// Every PlayerPrefs key and database field is wiped here, which is why setLogin stashed
		// the download lists and billing status first. The frame yields separate the wipe, the
		// save-data reset and the reload of mode data.
		PlayerPrefs.DeleteAll();
		ZMonoSingleton<ZDatabase>.instance.RemoveAllFields();
		yield return null;

		mResource.User.deleteSaveData();
		mResource.Mode.savetoken();
		mResource.Instance.turoailWindow.init();

		yield return null;

		// Each stashed value is restored only when non-empty, under the same hashed key it was
		// read from.
		mResource.Mode.loaddata();
		if (!string.IsNullOrEmpty(downloadList))
		{
			PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList), downloadList);
			PlayerPrefs.Save();
		}
		if (!string.IsNullOrEmpty(downloadBaseList))
		{
			PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.BaseDownloadList), downloadBaseList);
			PlayerPrefs.Save();
		}
		if (!string.IsNullOrEmpty(billingstatus))
		{
			ZMonoSingleton<ZDatabase>.instance.WriteEnc(mUtil.sha256("BillingStatus"), billingstatus);
		}
		

		mResource.Progress.set("LoginProcess", 0.85f);
		yield return null;
		// The prompt appears only when the account had smart pass before and this scene does not
		// use it. Both flags are cleared on the user, and the coroutine waits for
		// setUserCreateInfomation; a no answer exits the app instead.
		if (!mResource.Instance.scene.isSmartPath && prevSmartPass)
		{
			smartPassWindow = true;
			WindowController.Init("UserCreateInfomation", new MessageWindow(gameObject, "setUserCreateInfomation", Localization.Get("SmartPassMoveTitle"), Localization.Get("SmartPassMoveExplain"), new mButton("yes", Localization.Get("ConfimationYes"), "SubmitIcon"), new mButton("no", Localization.Get("ConfimationNo"), "CloseIcon")), WindowController.WindowOption.Show);
			mResource.User.prevSmartPass = false;
			mResource.User.isSmartPass = false;
			while (smartPassWindow)
			{
				yield return null;
			}
		}

		// Connectivity is checked once per frame; after about a thousand frames without a
		// connection (now passes 1000), it gives up with a network error.
		int now = 0;
		while (Application.internetReachability == NetworkReachability.NotReachable)
		{
			if (now > 1000)
			{
				mResource.Thread.main = showError(Localization.Get("network related exception"));
				yield break;
			}
			now++;
			yield return null;
		}
		
		// The Lobi account is signed up and then renamed to the user's name. Each call reports
		// back through LobiCallBack on this GameObject (base.name), which sets LobiUpdated, and
		// each wait ends with InvalidData if LobiError becomes true.
		LobiCoreBridge.SetAccountBaseName(mResource.User.name);
		LobiCoreAPIBridge.SignupWithBaseName(base.name, "LobiCallBack", mResource.User.name);
		while (!LobiUpdated)
		{
			if (LobiError)
			{
				mResource.Thread.main = showError(Localization.Get("InvalidData"));
				yield break;
			}

			yield return null;
		}

		LobiCoreAPIBridge.UpdateUserName(base.name, "LobiCallBack", mResource.User.name);
		while (!LobiUpdated)
		{
			if (LobiError)
			{
				mResource.Thread.main = showError(Localization.Get("InvalidData"));
				yield break;
			}
			yield return null;
		}

		// A stored purchase is replayed only for a non-guest user who has a billing status and no
		// purchase already in progress. The PurchaseProcess flag is set before chkItemAndroid
		// runs, so this condition fails on a later pass.
		if (!mResource.User.isGuest && !string.IsNullOrEmpty(ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256("BillingStatus"))) && !mResource.Status.chk(Setting.Flag.Process.PurchaseProcess))
		{
			Dictionary<string, object> res = mUtil.RestoreBillingStatus(ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256("BillingStatus")));
			if (res != null)
			{
				mResource.Status.set(Setting.Flag.Process.PurchaseProcess);
				mResource.chkItemAndroid(null, null, (string)res["_LocalID"], res);
			}
		}
		// Push setup and the location coroutine run only for non-guest accounts.
		if (!mResource.User.isGuest)
		{
			UserData.InstallPush();
			mResource.Thread.main = mResource.Instance.LocationStart(1);
		}

		mResource.Progress.set("LoginProcess", 1f);

		// If the rebuilt download list has entries, a confirmation window opens and the coroutine
		// waits until scene.isDownload goes false. The resulting list is then saved as a
		// comma-joined string under the hashed DownloadList key.
		mResource.CreateDownloadList();
		if (mResource.DL.Count > 0)
		{
			mResource.Instance.scene.isDownload = true;
			WindowController.Init("DownloadManager", new InfomationWindow(mResource.Instance.scene.gameObject, "setDonwloadConfimation", Localization.Get("DownloadAssetConfimation"), Localization.Get("DownloadAssetConfimationExplain"),
									   new mButton("yes", Localization.Get("Download"), "PlayIcon"), new mButton("skip", Localization.Get("SkipDownload"), "CloseIcon")), WindowController.WindowOption.Show);
			while (mResource.Instance.scene.isDownload)
			{
				yield return null;
			}
			PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList), string.Join(",", mResource.DL.downloadList.ToArray()));
			PlayerPrefs.Save();
		}

		// Progress and the loading overlay are removed and input is re-enabled before the success
		// window appears; closing that window calls moveLogin.
		mResource.Progress.unset("LoginProcess");
		mResource.Loading.hidden();
		mResource.Instance.Enable(false);

		WindowController.Init("InputError", new InfomationWindow(gameObject, "moveLogin", Localization.Get("Infomation"), Localization.Get("LoginSuccess"),
								   new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
	}

	public void moveLogin(string mode)
	{
		controller.setReload();
	}

	/// <summary>
	/// Any callback message counts as completion; its text is not inspected.
	/// </summary>
	public void LobiCallBack(string message)
	{
		LobiUpdated = true;
	}

	/// <summary>
	/// Input is ignored while an animation runs or control is disabled; only Back has an effect,
	/// returning to the previous module.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
			return;

		if (mode == ModeData.ControlMode.None)
		{
			return;
		}
		if (mode == ModeData.ControlMode.Back)
		{
			controller.backModule();
		}
	}

	/// <summary>
	/// Any answer other than yes resets the mode to the top mode, clears and saves the access
	/// token, and exits the app; yes only releases the wait in LoginProcess.
	/// </summary>
	public void setUserCreateInfomation(string mode)
	{
		if (mode != "yes")
		{
			mResource.Mode.mode = mResource.Instance.scene.topMode;
			mResource.Mode.setting.AccessToken = null;
			mResource.Mode.savetoken();
			controller.appExit("Exit");
		}
		else
		{
			smartPassWindow = false;
		}
	}

	/// <summary>
	/// Allows interruption again and re-enables input before showing the error window. The text is
	/// looked up with Localization.Get here, including text that callers have already looked up.
	/// </summary>
	protected IEnumerator showError(string text)
	{
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text),
								   new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	/// <summary>
	/// setInitEndProcess runs first and any exception it throws becomes an Error task; setInitEnd
	/// is queued only while isError is still false.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			setInitEndProcess();
		}
		catch (System.Exception e)
		{
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if (!isError)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
