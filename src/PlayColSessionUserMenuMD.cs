/*
 * Menu page that offers the UserListSessionMedia entry only when a MediaID is set, and the
 * UserListSession entry always. Choosing an entry calls transfer on the MediaID, SetNumber,
 * ReplaceID and LocationList mode values before loading the chosen page, and Back goes home or one
 * page back depending on ReturnHomeMode. setFrame also starts mResource.Instance.LocationStart on
 * the main thread slot, and setInit loads no data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class PlayColSessionUserMenuMD : PageModule {
	#region params
	//List MenuList
	protected List<MenuStructure> menuData;
	//List ScrollList
	protected ScrollListModule menuList;

	#endregion

	#region ModuleMethod
	///<summary>
	/// method initData
	///</summary>
	protected override void initData(){
		base.initData("PlayColSessionUserMenu", "ICol", Localization.Get("PlayColSessionUserMenuPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play, false, false, true, false, false, new mDefine[0], new mDefine[0]);
	}
	///<summary>
	/// method setFrame
	///</summary>
	protected override void setFrame(){
		base.setFrame();

		controller.infomationModule.sub(this.pageName);

		this.controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);

		// The list's setSelect callback receives the chosen entry's ModeData.Mode.
		this.menuList = ScrollListModule.Initialize(this.ID, ScrollListModule.Type.Menu, gameObject, "setSelect", Setting.Common.ScrollView, this.contents.transform, new Vector3(400f, 640f, 0f), this.controller, true);
		controller.footerModule.setAllDisable();
		this.isDemoUnUseCancel = true;
		if (mResource.NetworkController.data.userList.size > 1) {
			controller.nowPage.isPushCancel = true;
		}
		mResource.Thread.main = mResource.Instance.LocationStart();
	}

	///<summary>
	/// method setContents
	///</summary>
	protected override void setContents(){
		base.setContents();
		// Without a MediaID only the general session list is offered.
		if (!string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID"))) {
			this.menuList.add(Setting.PlayCol.UserListSessionMedia);
		}
		this.menuList.add(Setting.PlayCol.UserListSession);
		this.menuList.setShow();
	}

	///<summary>
	/// method setShow
	///</summary>
	protected override void setShow(){
		base.setShow();
		this.controller.infomationModule.set("ColUserMenu");
	}
	#endregion

	#region ControlMethod
	///<summary>
	/// method setSelect
	///</summary>
	public void setSelect(ModeData.Mode mode){
		// These four keys are the ones the member list page reads through mResource.Mode.get, so
		// they are transferred before the next page loads.
		mResource.Mode.transfer("MediaID");
		mResource.Mode.transfer("SetNumber");
		mResource.Mode.transfer("ReplaceID");
		mResource.Mode.transfer("LocationList");
		controller.loadModule(mode);
	}
	
	///<summary>
	/// method setControl
	///</summary>
	public override void setControl(ModeData.ControlMode mode){
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}
		if (mode == ModeData.ControlMode.None) {
			return;
		}
		
		if (mode == ModeData.ControlMode.Back) {
			// A positive ReturnHomeMode goes straight home instead of one page back.
			if (mResource.Mode.get<int>("ReturnHomeMode") > 0) {
				controller.backHome();
			} else {
				controller.backModule();
			}
		}
	}
	///<summary>
	/// method setCancel
	///</summary>
	public override void setCancel(string ID, string Name){
		mResource.NetworkController.data.clearUser(ID);
		WindowController.Init("Canecel", new ErrorWindow(this.gameObject, "close", Localization.Get("Confimation"), string.Format(Localization.Get("CancelMatching"), Name), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}
	#endregion

	#region CalculateMethod
	///<summary>
	/// method setInit
	///</summary>
	protected override IEnumerator setInit(bool overwrite){
		try{
			// There is nothing to load, so init goes straight to its end step.
			this.setInitEndProcess();
		} catch(Exception e){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}
		if (!this.isError) {
			mResource.Thread.main = this.setInitEnd(overwrite);
		}
	}
	#endregion
}
