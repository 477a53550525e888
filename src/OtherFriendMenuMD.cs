/*
 * Shows the friend section's menu page: a scroll list built from Setting.OtherFriend.MenuList,
 * where each selection loads the chosen mode, plus back handling. The list is built once in
 * setFrame, setShow only sets the header, and setInit just signals completion.
 */
using UnityEngine;

using System;
using System.Threading;
using System.Collections;



public class OtherFriendMenuMD : PageModule {


	protected ScrollListModule menuList;


	protected override void initData () {
		base.initData(
			"FriendMenu",
			"IFriend",
			Localization.Get("FriendPage"),
			Localization.Get("OtherPage"),

			false,
			ModeData.Mode.Other,

			false,
			false,
			false,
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

		menuList = ScrollListModule.Initialize(ID, ScrollListModule.Type.Menu, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400, 640, 0), controller, true);

		menuList.add(Setting.OtherFriend.MenuList);

		menuList.setShow(true);

	}

	protected override void setContents () {
		base.setContents();
	}

	protected override void setShow () {
		base.setShow();

		controller.infomationModule.set("Friend", new string[0]);

	}


	public override void setExit () {
		base.setExit();
	}



	/// <summary>
	/// Receives the ModeData.Mode attached to the tapped menu entry and loads that page directly.
	/// </summary>
	public void setSelect (ModeData.Mode mode) {
		controller.loadModule(mode);
	}

	public override void setControl (ModeData.ControlMode mode) {
		if(mResource.Status.anime() ||!mResource.Status.chk(Setting.Flag.Control.Enable)){
			return;
		}
		if(mode == ModeData.ControlMode.None){
			return;
		}

		if(mode == ModeData.ControlMode.Back){
			// Pages marked disableBack return to home instead of stepping back one module.
			if(controller.nowPage.disableBack){
				controller.backHome();
			}else{
				controller.backModule();
			}
		}
	}
	/// <summary>
	/// Nothing is loaded here; the try only guards setInitEndProcess so that a failure still
	/// reaches the error path.
	/// </summary>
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
