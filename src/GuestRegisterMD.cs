/*
 * Registers a new account from an email and a display name on the guest register page. setFrame
 * builds the form from Setting.GuestRegister.FormList along with a submit button that calls
 * setRegister, which checks both fields and starts RegisterProcessComunicate on the load thread.
 * That coroutine creates the account under a random unused user name and a random password,
 * initialises its user data, logs in and keeps the access token. RegisterProcess then clears
 * PlayerPrefs, saves the token, and shows a success window whose close reloads the controller.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class GuestRegisterMD : PageModule
{
	/// <summary>
	/// Builder and wrapper for the account being created, both set in RegisterProcessComunicate.
	/// </summary>
	protected KiiUser.Builder builder;
	protected KiiWrapperUser user;

	public GuestRegisterMD() : base() { }

	protected override void initData()
	{
		base.initData("GuestRegister", "IRegister", Localization.Get("RegisterSubject"), string.Empty, false, ModeData.Mode.Play, false, false, false, true, false, new mDefine[] { }, new mDefine[] { });
	}

	protected override void setFrame()
	{
		// The side menus reuse Setting.GuestLogin's LeftMenu and RightMenu.
		base.controlModule = ControlModule.Initialize(base.gameObject, transform, controller, Setting.GuestLogin.LeftMenu, Setting.GuestLogin.RightMenu);
		int i = 0;
		InputText preItem = null;

		foreach (KeyValuePair<string, InputText.InputTextStructure> itemStructure in Setting.GuestRegister.FormList)
		{
			itemStructure.Value.itemModule = InputText.Initialize(i, base.gameObject, "setForm", itemStructure.Value, mLayout.LinePosition.None, contents.transform, Vector3.zero, controller);
			if (preItem != null)
			{
				preItem.setNextItem(itemStructure.Value.itemModule.label);
			}
			preItem = itemStructure.Value.itemModule;
			i++;
		}

		GenericButton.Initialize(0, base.gameObject, "setRegister", "SubmitIcon", Localization.Get("Submit"), null,
			GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform,
			(!mResource.Instance.scene.isLandscape) ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape);
	}

	protected override void setShow()
	{
		base.setShow();
		controller.infomationModule.set("Register");

	}

	protected override void setEnd()
	{
		base.setEnd();
		foreach (KeyValuePair<string, InputText.InputTextStructure> itemStructure in Setting.GuestRegister.FormList)
		{
			if (itemStructure.Value.itemModule != null)
			{
				itemStructure.Value.itemModule.setEnd();
			}
		}
	}

	public void setTerm()
	{
		UnityEngine.Application.OpenURL(Setting.www.TermURL);
	}

	public void setFilter()
	{
		UnityEngine.Application.OpenURL(Setting.www.FilterURL);
	}

	/// <summary>
	/// Follows the same contract as the login form check: true means invalid and sets the field's
	/// error text, while false clears it.
	/// </summary>
	public bool setForm(string ID)
	{
		if (Setting.GuestRegister.FormList[ID].itemModule == null)
			return true;

		string text = Setting.GuestRegister.FormList[ID].get();
		if (text == null || text.Length < 1)
		{
			Setting.GuestRegister.FormList[ID].itemModule.setError(Localization.Get("InputNull"));
			return true;
		}

		if (text.Length < Setting.GuestRegister.FormList[ID].limitLow || text.Length > Setting.GuestRegister.FormList[ID].limitHigh)
		{
			Setting.GuestRegister.FormList[ID].itemModule.setError(Localization.Get("InputInvalid"));
			return true;
		}

		Setting.GuestRegister.FormList[ID].itemModule.setError(string.Empty);
		return false;
	}

	public void setRegister()
	{
		// Ignored unless control is enabled; input then stays disabled until showError or
		// RegisterProcess re-enables it.
		if (!mResource.Status.chk(Setting.Flag.Control.Enable))
			return;

		mResource.Instance.Disable(true);
		mResource.Audio.audioPlay(controller.sClick());
		if (setForm("Email"))
		{
			mResource.Thread.main = showError(new System.FormatException().Message);
			return;
		}
		if (setForm("Name"))
		{
			mResource.Thread.main = showError(new System.FormatException().Message);
			return;
		}

		mResource.Thread.load = RegisterProcessComunicate(Setting.GuestRegister.FormList["Email"].get(), Setting.GuestRegister.FormList["Name"].get());
	}

	protected IEnumerator RegisterProcessComunicate(string mailAddress, string userName)
	{
		try
		{
			// The guest placeholder ID, an invalid email and an invalid display name all throw
			// FormatException, which the outer catch turns into an error window.
			if (mailAddress == Setting.InitUserData.GuestID)
			{
				throw new System.FormatException();
			}

			if (!KiiUser.IsValidEmail(mailAddress))
			{
				throw new System.FormatException();
			}

			if (!KiiUser.IsValidDisplayName(userName))
			{
				throw new System.FormatException();
			}

			string id = string.Empty;

			try
			{
				// Draws IDLength-character codes until FindUserByUserName returns null for one. If
				// the lookup throws, the exception is only logged and the last drawn id is used.
				do
				{
					id = mUtil.GenerateCode(Setting.Bucket.IDLength);
				}
				while (KiiWrapperUser.FindUserByUserName(id) != null);
			}
			catch (System.Exception e)
			{
				Debug.Log(e.StackTrace);
			}

			// The generated password is never shown to the user; the login below uses it together
			// with the random id.
			string password = mUtil.GenerateCode(Setting.Bucket.PasswordLength);

			builder = KiiUser.BuilderWithName(id);
			builder.WithEmail(mailAddress);

			user = new KiiWrapperUser(builder.Build());
			user["Name"] = userName;
			// Display names shorter than 4 characters get two underscores appended; for example,
			// Bob becomes Bob__, while the Name field keeps Bob.
			user.Displayname = userName.Length < 4 ? userName + "__" : userName;
			user.Register(password);


			// User data for the new account is initialised before logging in with the generated id
			// and password.
			UserData.InitData(new UserData(user, true));

			mResource.User = new UserData(KiiLoaderLogin.Login(id, password), true);
			mResource.User.charaData = CharaData.GetCharaData(mResource.User.meta, mResource.User.maxEquipSet);
			KiiLoaderLogin.setAccessToken(KiiUser.AccessToken);
		}
		catch (System.Exception e)
		{
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}

		if (!isExist())
		{
			yield break;
		}

		mResource.Thread.main = RegisterProcess();
	}

	protected IEnumerator RegisterProcess()
	{
		// All PlayerPrefs are cleared once the registration has succeeded, before the new account's
		// token is saved; a failed registration keeps them.
		PlayerPrefs.DeleteAll();
		mResource.Mode.savetoken();

		yield return null;

		mResource.Instance.Enable(false);

		WindowController.Init("InputError", new InfomationWindow(gameObject, "moveLogin", Localization.Get("Infomation"), Localization.Get("RegisterSuccess"),
								   new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);

		yield return null;
	}

	/// <summary>
	/// Closing the success window reloads through the controller; the button argument is not used.
	/// </summary>
	public void moveLogin(string mode)
	{
		controller.setReload();
	}

	protected IEnumerator showError(string text)
	{
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InputError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), Localization.Get(text),
								   new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	/// <summary>
	/// Select opens the terms page and Edit opens the filter page, both in the external browser
	/// through Application.OpenURL; Back returns to the previous module.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
			return;

		if (mode == ModeData.ControlMode.None)
		{
			return;
		}
		if (mode == ModeData.ControlMode.Select)
		{
			setTerm();
		}
		if (mode == ModeData.ControlMode.Edit)
		{
			setFilter();
		}
		if (mode == ModeData.ControlMode.Back)
		{
			controller.backModule();
		}
	}

	/// <summary>
	/// Any exception from setInitEndProcess becomes an Error task; otherwise setInitEnd is queued
	/// unless isError is set.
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
