/*
 * Shows the About menu and turns a picked entry into opening a web page. setFrame fills the scroll
 * list from one of two menu lists chosen by isSmartPath, and setSelect maps the chosen mode to a
 * URL, picking the privacy page by the same flag. The Back control goes home or to the previous
 * module, and setInit loads nothing before finishing.
 */
using UnityEngine;
using System.Collections;

public class OtherAboutMenuMD : PageModule {
	protected ScrollListModule menuList = null;

	/* Frame Define */
	protected override void initData() {
		base.initData("AboutMenu", "IItem", Localization.Get("AboutPage"), Localization.Get("OtherPage"), false, ModeData.Mode.Other, false, false, false, false, false);
	}
	protected override void setFrame() {
		base.setFrame ();
		controller.infomationModule.sub (pageName);
		controlModule = ControlModule.Initialize (gameObject, transform, controller, Setting.OtherFriend.LeftMenu, Setting.OtherFriend.RightMenu);
		
		// The whole list is built here, so setContents adds nothing; the list calls setSelect with
		// the entry's mode.
		menuList = ScrollListModule.Initialize (ID, ScrollListModule.Type.Menu, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3 (400, 640, 0), controller);
		if (mResource.Instance.scene.isSmartPath) {
			menuList.add (Setting.OtherAbout.MenuListSmartPass);
		} else {
			menuList.add (Setting.OtherAbout.MenuList);
		}
		menuList.setShow (true);
	}
	protected override void setContents() {
		base.setContents ();



	}
	
	/* Frame Control */
	protected override void setShow() {
		base.setShow ();
		controller.infomationModule.set ("AboutMenu");
	}
	public override void setExit() {
		base.setExit ();
	}
	
	/* Button Control */
	public void setSelect(ModeData.Mode mode) {
		// Each mode opens at most one URL; modes without a branch do nothing.
		if (mode == ModeData.Mode.Other_AboutEgg) {
			Application.OpenURL(Setting.www.EGGURL);
		}
		if (mode == ModeData.Mode.Other_AboutTallavan) {
			Application.OpenURL(Setting.www.TallavanNetURL);
		}
		if (mode == ModeData.Mode.Other_Term) {
			Application.OpenURL(Setting.www.TermURL);
		}
		// The privacy page depends on isSmartPath, matching the menu list chosen in setFrame.
		if (mResource.Instance.scene.isSmartPath) {
			if (mode == ModeData.Mode.Other_Privacy) {
				Application.OpenURL(Setting.www.PrivacyURLSP);
			}
		} else {
			if (mode == ModeData.Mode.Other_Privacy) {
				Application.OpenURL(Setting.www.PrivacyURL);
			}
		}
		if (mode == ModeData.Mode.Other_Review) {
			Application.OpenURL(Setting.www.GooglePlayReviewURL);
		}
	}
	
	/* Input */
	public override void setControl(ModeData.ControlMode mode) {
		if (mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable))
			return;
		
		if (mode == ModeData.ControlMode.Null)
			return;
		if (mode == ModeData.ControlMode.Back) {
			// Pages flagged disableBack go home instead of to the previous module.
			if (controller.nowPage.disableBack) {
				controller.backHome ();
			} else {
				controller.backModule ();
			}
		}
	}
	
	/* Communication */
	protected override IEnumerator setInit(bool overwrite) {
		// Nothing to load; the try only sends a failure of setInitEndProcess to Error.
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
