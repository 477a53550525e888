/*
 * Builds a menu list: a common set of entries plus one of four account sets, chosen by whether the
 * scene is the SmartPath variant and whether the user is verified. Choosing an entry either opens
 * the contact URL for AcountRemove or loads the module for that mode. Back returns home or to the
 * previous module depending on disableBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OtherMyPageMenuMD : PageModule
{
    protected ScrollListModule menuList;

    protected override void initData()
    {
        base.initData("MyPageMenu", "IUser", Localization.Get("MyMenuPage"), Localization.Get("OtherPage"), false, ModeData.Mode.Other, false, false, false, false, false, new mDefine[0], new mDefine[0]);
    }

    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);
        base.controlModule = ControlModule.Initialize(base.gameObject, base.transform, this.controller, Setting.OtherFriend.LeftMenu, Setting.OtherFriend.RightMenu);
        // The list reports choices by calling "setSelect" by method name on this GameObject.
        this.menuList = ScrollListModule.Initialize(ID, ScrollListModule.Type.Menu, this.gameObject, "setSelect", Setting.Common.ScrollView, this.contents.transform, new Vector3(400, 640), controller, true);

        this.menuList.add(Setting.OtherMyPage.MenuList);
        // Exactly one of the four account menu sets is appended after the common entries.
        if (mResource.Instance.scene.isSmartPath)
        {
            if (mResource.User.verified)
            {
                this.menuList.add(Setting.OtherMyPage.AccoutMenuListVerifiedSmartPass);
            }
            else
            {
                this.menuList.add(Setting.OtherMyPage.AccoutMenuListNotVerifiedSmartPass);
            }
        }
        else
        {
            if (mResource.User.verified)
            {
                this.menuList.add(Setting.OtherMyPage.AccoutMenuListVerified);
            }
            else
            {
                this.menuList.add(Setting.OtherMyPage.AccoutMenuListNotVerified);
            }
        }
        this.menuList.setShow(true);
    }

    protected override void setContents()
    {
        base.setContents();
    }

    protected override void setShow()
    {
        base.setShow();
        controller.infomationModule.set("MyPageMenu", new string[] { });
        // Opens the tutorial window only when no tutorial is running and the user is unverified,
        // with isTutorial false for "UserInfomationInPresent" and true for "OtherInPresent".
        if (!TutorialController.isTutorial() && !mResource.User.isTutorial("UserInfomationInPresent") && !mResource.User.verified && mResource.User.isTutorial("OtherInPresent"))
        {
            mResource.Instance.turoailWindow.set("UserInfomationInPresent");
        }
    }

    public override void setExit()
    {
        base.setExit();
    }

    public void setSelect(ModeData.Mode mode)
    {
        // AcountRemove opens the external contact page instead of loading a module.
        if (mode == ModeData.Mode.AcountRemove)
        {
            Application.OpenURL(Setting.www.ContactUs);
        }
        else
        {
            this.controller.loadModule(mode);
        }
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            return;
        }

        if (mode == ModeData.ControlMode.None)
        {
        }
        else if (mode == ModeData.ControlMode.Back)
        {
            // When back is disabled on the current page, Back goes to the home page rather than
            // the previous module.
            if (controller.nowPage.disableBack)
            {
                controller.backHome();
            }
            else
            {
                controller.backModule();
            }
        }
    }

    /// <summary>
    /// No waiting is needed because setFrame builds the whole menu at once.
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
        if (!this.isError)
        {
            mResource.Thread.main = setInitEnd(overwrite);
        }
    }
}
