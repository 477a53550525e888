/*
 * A page that lists the famous-player categories for the col mode. setFrame fills a scroll list
 * with a leading entry 0 followed by each category from Setting.FamousPlayer.searchCategory as an
 * int. Picking an entry stores it as "FamousCategory" and loads the famous user selection page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class PlayColFamousCatSelectMD : PageModule {
	
	protected ScrollListModule menuList;

	public PlayColFamousCatSelectMD() {
	}

	protected override void initData() {
		base.initData("PlayColFamousCatSelect", "ICol", Localization.Get("PlayColFamousCatSelectPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play);
	}
	
	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
		
		menuList = ScrollListModule.Initialize(ID, ScrollListModule.Type.FamousCategory, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400, 640, 0), controller);

		List<int> catlist = new List<int>();
		// Entry 0 always comes first, ahead of the searched categories.
		catlist.Add(0);
		foreach(mParams.FamousPlayerType type in Setting.FamousPlayer.searchCategory()) catlist.Add((int)type);
		menuList.add(catlist);

		menuList.setShow();
	}
	
	protected override void setContents() {
		base.setContents();
	}
	
	protected override void setShow() {
		base.setShow();
		controller.infomationModule.set("ColFamousCatSelect");
	}

	public void setSelect(int cat) {
		// The chosen category number is stored in the mode data for the next page to read.
		mResource.Mode.set("FamousCategory", cat);
		controller.loadModule(ModeData.Mode.Play_Col_Famous_UserSelect);
	}
	
	public override void setControl(ModeData.ControlMode mode) {
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if (mode == ModeData.ControlMode.None) return;

		if (mode == ModeData.ControlMode.Back) {
			controller.backModule();
			return;
		}
	}
	
	protected override IEnumerator setInit(bool overwrite) {
		try {
			setInitEndProcess();
		}
		catch(Exception e) {
			// The stack trace is logged, and the exception message becomes the localization key of
			// the error page.
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
}
