/*
 * Shows the media list page. A selection stores the chosen media's ID in the "MediaID" mode value
 * and opens the detail page, which reads that value back in its chkInit.
 */
using UnityEngine;
using System.Collections;

public class PlayMediaMenuMD : PageModule
{
    /// <summary>
    /// Created in setContents. Until then setCommand drops commands because this is still null.
    /// </summary>
    protected MediaListModule listModule;
    protected GameData.GameLevel selectID;
    protected int myRating = 0;

    protected override void initData()
    {
        base.initData("PlayMediaMenu",
            "IMedia",
            Localization.Get("PlayMediaMenuPage"),
            Localization.Get("MediaMode"),
            false,
            ModeData.Mode.Play,
            false,
            false,
            true,
            false,
            false,
            new mDefine[0],
            new mDefine[0]
        );
    }

    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);
        controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayMediaDetail.LeftMenu, Setting.PlayMediaDetail.RightMenu);
    }

    protected override void setContents()
    {
        base.setContents();
        listModule = MediaListModule.Initialize(gameObject, "setSelect", new MediaList(controller), Setting.Common.ListView, Setting.MediaList.Background, Setting.MediaList.Grid, controller.sSequence(), new Vector3(400, 690, 0), contents.transform, controller);
        listModule.setShow();
    }

    protected override void setShow()
    {
        base.setShow();
        if (mResource.MainKeyManager != null)
        {
            // Enables the right-arrow key only when a key manager exists.
            mResource.MainKeyManager.on(KeyCode.RightArrow);
        }
        controller.infomationModule.set("MediaSelect");

        // Shows the "HomeInOnAir" tutorial until it has been seen. The detail page's follow-up
        // hint requires that this one was seen.
        if (!TutorialController.isTutorial() && !mResource.User.isTutorial("HomeInOnAir"))
        {
            mResource.Instance.turoailWindow.set("HomeInOnAir");
        }
    }

    public void setSelect(string id)
    {
        // The stored ID comes from the list's current item through get(), not from the id
        // argument.
        mResource.Mode.set("MediaID", ((MediaList)listModule.list).get().ID);
        controller.loadModule(ModeData.Mode.Play_Media_Detail);
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            return;
        }

        if (mode == ModeData.ControlMode.NULL)
        {
            return;
        }

        if (mode == ModeData.ControlMode.Back)
        {
            // Back always returns to the previous module.
            controller.backModule();
        }
    }

    public override void setCommand(mCommandManager.Command command)
    {
        if (listModule == null)
        {
            return;
        }

        listModule.setCommand(command);
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            // This page has nothing to fetch, so init goes straight to its end process and then to
            // setInitEnd.
            setInitEndProcess();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        if (isError)
        {
            yield break;
        }

        mResource.Thread.main = setInitEnd(overwrite);
    }
}
