/*
 * Builds the item menu page, a PageModule whose frame holds the left and right controls and a
 * scroll menu filled from Setting.ItemPage.MenuList. Picking a menu entry calls setSelect with a
 * ModeData.Mode, and setSelect asks the controller to load that page. Entering the frame also
 * records Item as an allowed mode for the user and, depending on tutorial progress, enables every
 * footer button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemMD : PageModule
{
    protected ScrollListModule menuList;

    // Constructor
    // ----------------------------------------------------------------------
    public ItemMD()
    {
    }

    // 初期設定
    // ----------------------------------------------------------------------
    protected override void initData()
    {
        // Registers page id "Item", the localized ItemPage title and owning mode Item, with null
        // where ItemMusicListMD passes a parent title and no mDefine entries.
        base.initData("Item", "IItem", Localization.Get("ItemPage"), null, true, ModeData.Mode.Item, true, false, false, false, false, new mDefine[]{}, new mDefine[]{});
    }

    // Frame 設定
    // ----------------------------------------------------------------------
    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);
        controlModule = ControlModule.Initialize(gameObject, gameObject.transform, controller, Setting.ItemPage.LeftMenu, Setting.ItemPage.RightMenu);
        // Menu entries invoke setSelect on this gameObject by name, so renaming setSelect would
        // silently break selection.
        menuList = ScrollListModule.Initialize(ID, ScrollListModule.Type.Menu, gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);
        // A typed null local picks the add overload that takes a List<ModeData.Mode>, where a bare
        // null literal could be ambiguous.
        List<ModeData.Mode> nil = null;
        menuList.add(Setting.ItemPage.MenuList, nil);

        menuList.setShow(true);

        // Grants the Item mode only when it is not yet allowed, so repeat visits do not set it
        // again.
        if (!mResource.User.isAllowMode(ModeData.Mode.Item))
        {
            mResource.User.setAllowMode(ModeData.Mode.Item);
        }

        // The enums are compared as ints, so every tutorial stage at or past Ver100 enables all
        // footer buttons; earlier stages leave the footer unchanged here.
        if ((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100)
        {
            controller.footerModule.setAllEnable();
        }
    }

    // Contents 設定
    // ----------------------------------------------------------------------
    protected override void setContents()
    {
        base.setContents();
    }

    // 表示設定
    // ----------------------------------------------------------------------
    protected override void setShow()
    {
        base.setShow();
        controller.infomationModule.set("Item");

        // Shows the ItemInSkill tutorial window only outside a running tutorial and only while
        // mResource.User.isTutorial("ItemInSkill") is false.
        if (!TutorialController.isTutorial() && !mResource.User.isTutorial("ItemInSkill"))
        {
            mResource.Instance.turoailWindow.set("ItemInSkill");
        }
    }

    // 終了設定
    // ----------------------------------------------------------------------
    public override void setExit()
    {
        base.setExit();
    }

    // 選択
    // ----------------------------------------------------------------------
    public void setSelect(ModeData.Mode mode)
    {
        controller.loadModule(mode);
    }

    // 初期化 (初回実行)
    // ----------------------------------------------------------------------
    protected override IEnumerator setInit(bool overwrite)
    {
        try{
            // On an exception, Error becomes the main coroutine with the localized message and
            // this coroutine stops; otherwise setInitEnd is started only if isError is still
            // false.
            setInitEndProcess();
        }catch(System.Exception e){
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if(!isError)mResource.Thread.main = setInitEnd(overwrite);
    }
}
