/*
 * Requests a password reset for an email address typed on the reset page. setFrame builds the form
 * from Setting.PassReset.FormList along with a submit button that calls setPassReset, which checks
 * the Email field and runs PassResetProcessComunicate on the load thread. Once the reset request
 * succeeds, PassResetProcess stores the address in mode data under MailAddress and shows a success
 * window. Closing that window opens the guest login page, whose chkInit requires that stored
 * address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using KiiCorp.Cloud.Storage;

public class PassResetMD : PageModule
{

	public PassResetMD() : base() { }

	protected override void initData()
	{
		base.initData("PassReset", "ILogin", Localization.Get("PassResetSubject"), string.Empty, false, ModeData.Mode.Play, false, false, false, true, false, new mDefine[] { }, new mDefine[] { });
	}

	protected override void setFrame()
	{
		base.setFrame();
		controller.infomationModule.sub(this.pageName);
		base.controlModule = ControlModule.Initialize(base.gameObject, transform, controller, Setting.PassReset.LeftMenu, Setting.PassReset.RightMenu);

		int i = 0;
		InputText preItem = null;

		foreach (KeyValuePair<string, InputText.InputTextStructure> itemStructure in Setting.PassReset.FormList)
		{
			itemStructure.Value.itemModule = InputText.Initialize(i, base.gameObject, "setForm", itemStructure.Value, mLayout.LinePosition.None, contents.transform, Vector3.zero, controller);
			if (preItem != null)
			{
				preItem.setNextItem(itemStructure.Value.itemModule.label);
			}
			preItem = itemStructure.Value.itemModule;
			i++;
		}

		GenericButton.Initialize(0, base.gameObject, "setPassReset", "SubmitIcon", Localization.Get("Submit"), null,
			GenericButton.Mode.UltraBigMenu, Setting.ColorSet.Green.c, false, transform,
			(!mResource.Instance.scene.isLandscape) ? Setting.GenericButton.SubmitBigButtonPosition : Setting.GenericButton.SubmitBigButtonPositionLandscape);

		isDemoUnUseCancel = true;
	}

	protected override void setShow()
	{
		base.setShow();
		controller.infomationModule.set("PassReset");
	}

	protected override void setEnd()
	{
		base.setEnd();
		foreach (KeyValuePair<string, InputText.InputTextStructure> itemStructure in Setting.PassReset.FormList)
		{
			if (itemStructure.Value.itemModule != null)
			{
				itemStructure.Value.itemModule.setEnd();
			}
		}
	}

	public void setFilter()
	{
		UnityEngine.Application.OpenURL(Setting.www.FilterURL);
	}

	/// <summary>
	/// Returns true and sets the matching error text when the field is missing, empty, or outside
	/// limitLow to limitHigh characters; otherwise it clears the error and returns false.
	/// </summary>
	public bool setForm(string ID)
	{
		if (Setting.PassReset.FormList[ID].itemModule == null)
			return true;

		string text = Setting.PassReset.FormList[ID].get();
		if (text == null || text.Length < 1)
		{
			Setting.PassReset.FormList[ID].itemModule.setError(Localization.Get("InputNull"));
			return true;
		}

		if (text.Length < Setting.PassReset.FormList[ID].limitLow || text.Length > Setting.PassReset.FormList[ID].limitHigh)
		{
			Setting.PassReset.FormList[ID].itemModule.setError(Localization.Get("InputInvalid"));
			return true;
		}

		Setting.PassReset.FormList[ID].itemModule.setError(string.Empty);
		return false;
	}

	public void setPassReset()
	{
		// Runs only while control is enabled, and disables input until an error or success window
		// re-enables it.
		if (!mResource.Status.chk(Setting.Flag.Control.Enable))
			return;

		mResource.Instance.Disable(true);
		mResource.Audio.audioPlay(controller.sClick());
		if (setForm("Email"))
		{
			mResource.Thread.main = showError(new System.FormatException().Message);
			return;
		}

		mResource.Thread.load = PassResetProcessComunicate(Setting.PassReset.FormList["Email"].get());
	}

	protected IEnumerator PassResetProcessComunicate(string mailAddress)
	{

		try
		{
			// The address is narrowed before the guest check and the reset request, and this
			// narrowed form is the one later stored in mode data.
			mailAddress = mUtil.String2Narrow(mailAddress);

			// The guest placeholder ID is refused with FormatException; that exception, and any
			// failure from ResetPassword, shows an error and ends the coroutine here.
			if (mailAddress == Setting.InitUserData.GuestID)
			{
				throw new System.FormatException();
			}

			KiiWrapperUser.ResetPassword(mailAddress);
		}
		catch (System.Exception e)
		{
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}

		// Stops if the page no longer exists, so the success step never runs for a removed page.
		if (!isExist())
		{
			yield break;
		}

		mResource.Thread.main = PassResetProcess(mailAddress);
	}

	protected IEnumerator PassResetProcess(string mailAddress)
	{
		yield return null;

		// Stored so that GuestLoginMD.chkInit finds a mail address when moveTop opens the login
		// page.
		mResource.Mode.set("MailAddress", mailAddress);
		mResource.Instance.Enable(false);

		WindowController.Init("InputError", new InfomationWindow(gameObject, "moveTop", Localization.Get("Infomation"), Localization.Get("PassResetSuccess"),
								   new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// The button argument is not used; closing always leads to the guest login page.
	/// </summary>
	public void moveTop(string mode)
	{
		controller.loadModule(ModeData.Mode.Guest_Login);
	}

	/// <summary>
	/// Edit opens the filter page externally, and Back goes to the title instead of the previous
	/// module.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
			return;

		if (mode == ModeData.ControlMode.None)
		{
			return;
		}
		if (mode == ModeData.ControlMode.Edit)
		{
			setFilter();
		}
		if (mode == ModeData.ControlMode.Back)
		{
			controller.backTitle();
		}
	}

	/// <summary>
	/// Allows interruption again and re-enables input before showing the error window, whose close
	/// button calls close.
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
	/// Any exception from setInitEndProcess becomes an Error task with its message looked up;
	/// otherwise setInitEnd is queued unless isError is set.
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
