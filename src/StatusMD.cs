/*
 * Shows the Status menu entries from Setting.Status.MenuList in a scroll list and hands the chosen
 * mode to controller.loadModule. setFrame also grants the Status mode if the user lacks it and
 * enables the footer once the tutorial step is Ver100 or later. setShow opens the "UnitInUnit"
 * guide window outside the tutorial until the user has seen it. setInit loads nothing.
 */
using UnityEngine;

using KiiCorp.Cloud.Storage;

using System;
using System.Collections;
using System.Collections.Generic;

public class StatusMD : PageModule
{
	#region Initialize Variable

	protected ScrollListModule menuList;

	#endregion

	public StatusMD()
		: base()
	{

	}

	protected override void
	initData()
	{

		base.initData ("Status", "IStatus", Localization.Get ("UnitPage"), null, true, ModeData.Mode.Status, true); 
	}

	protected override void
	setFrame()
	{

		base.setFrame ();

		controller.infomationModule.sub (pageName);

		controlModule = ControlModule.Initialize (gameObject, transform, controller, Setting.Status.LeftMenu, Setting.Status.RightMenu);

		menuList = ScrollListModule.Initialize (ID, ScrollListModule.Type.Menu, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3 (400f, 640f, 0f), controller, true);
		// A typed null local makes the call resolve to the add overload taking
		// List<ModeData.Mode>.
		List <ModeData.Mode> _null = null;
		menuList.add (Setting.Status.MenuList, _null);
		menuList.setShow (true);

		if (!mResource.User.isAllowMode (ModeData.Mode.Status))
		{
			mResource.User.setAllowMode (ModeData.Mode.Status);
		}

		// The footer is enabled only when the tutorial has reached the Ver100 step.
		if (mResource.User.tutorialMode >= TutorialController.Mode.Ver100) 
		{
			controller.footerModule.setAllEnable ();
		}
	}

	protected override void
	setContents()
	{

		base.setContents ();
	}

	protected override void
	setShow()
	{

		base.setShow ();

		controller.infomationModule.set ("Unit");

		// The guide appears only outside the tutorial and only while "UnitInUnit" is not yet
		// marked as seen.
		if (!TutorialController.isTutorial ()
			&& !mResource.User.isTutorial ("UnitInUnit"))
		{
			mResource.Instance.turoailWindow.set ("UnitInUnit");
		}
	}

	public void
	setSelect(ModeData.Mode mode)
	{

		controller.loadModule (mode);
	}

	protected override IEnumerator
	setInit (bool overwrite)
	{
		
		/* init start */
		
		try 
		{
			/* init end */

			setInitEndProcess ();

		}
		catch(Exception e)
		{
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}

		if (!isError)
			mResource.Thread.main = setInitEnd (overwrite);
	}
}
