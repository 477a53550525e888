/*
 * Col-mode menu listing the user lists a rival can be picked from: the media member list appears
 * only when a MediaID is set, and the general single list always appears. Choosing an entry
 * carries MediaID, SetNumber, ReplaceID and LocationList forward before loading that module, which
 * is where the member page gets its slot and replacement values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayColSingleUserMenuMD : PageModule {
	protected List<MenuStructure> menuData;
	protected ScrollListModule menuList;

	protected override void initData() {
		base.initData("PlayColSingleUserMenu", "ICol", Localization.Get("PlayColSingleUserMenuPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play, false , false, true, false, false, new mDefine[] {}, new mDefine[] {});
	}

	protected override void setFrame() {
		base.setFrame();

		// Default
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject, this.transform, this.controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);

		menuList = ScrollListModule.Initialize(ID , ScrollListModule.Type.Menu, this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);

		controller.footerModule.setAllDisable();

		isDemoUnUseCancel = true;

		// With another user already in the room, the page is marked as push-cancel.
		if(mResource.NetworkController.data.userList.size > 1) {
			controller.nowPage.isPushCancel = true;
		}

		mResource.Thread.main = mResource.Instance.LocationStart(2);
	}

	protected override void setContents() {
		base.setContents();

		// メニュー
		if(!string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID"))) {
			menuList.add(Setting.PlayCol.UserListSingleMedia);
		}

		menuList.add(Setting.PlayCol.UserListSingle);
		menuList.setShow(true);
	}

	protected override void setShow() {
		base.setShow();

		controller.infomationModule.set("ColUserMenu");
	}

	new public void setSelect(ModeData.Mode mode) {
		// These values must be transferred before loadModule so the next page can read them.
		mResource.Mode.transfer("MediaID");
		mResource.Mode.transfer("SetNumber");
		mResource.Mode.transfer("ReplaceID");
		mResource.Mode.transfer("LocationList");

		controller.loadModule(mode);
	}

	override public void setControl(ModeData.ControlMode mode) {
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}

		if(mode == ModeData.ControlMode.None) {
			return ;
		}

		// 戻る
		if(mode == ModeData.ControlMode.Back) {
			// A positive ReturnHomeMode makes Back go straight home instead of one module back.
			if(mResource.Mode.get<int>("ReturnHomeMode") > 0) {
				controller.backHome();
			} else {
				controller.backModule();
			}
		}
	}

	/// <summary>
	/// Removes the cancelled user from the network data and tells the player by name.
	/// </summary>
	public override void setCancel(string ID , string Name) {
		mResource.NetworkController.data.clearUser(ID);

		WindowController.Init("Canecel" , new ErrorWindow(
			this.gameObject
			, "close"
			, Localization.Get("Confimation")
			, string.Format(Localization.Get("CancelMatching") , Name)
			, new mButton("close" , Localization.Get("CLOSE") , "CloseIcon")
		) , WindowController.WindowOption.Show);
	}

	protected override IEnumerator setInit(bool overwrite) {
		try {
			// There is nothing to load here, so initialisation finishes at once.
			setInitEndProcess();
		} catch(Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if(isError == false) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
