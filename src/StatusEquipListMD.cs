/*
 * Lists the user's equipment from a cloud bucket query in a paged scroll grid, with previous/next
 * and sort buttons, a tap that opens a detail page, and a long press that toggles favourite.
 * setInit and setReload run the query sorted by sortMode and fill data and count, then hand off to
 * their end coroutines on the main thread. setContents and setUpdate build the grid and set which
 * buttons are enabled from seek and hasNext. Button, gesture and back input all go through
 * setControl, which checks the control flag, changes sortMode or seek, and calls update.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class StatusEquipListMD : PageModule
{
    protected UIDragScrollView scrollPanel;

    public ScrollListModule grid;
    public int count;
    /// <summary>
    /// Only the starting value; setFrame replaces it with the stored SortModeChara setting before
    /// any query runs.
    /// </summary>
    public ModeData.SortMode sortMode = ModeData.SortMode.Level;
    public EquipmentData sdata;
    public List<EquipmentData> data;
    public List<string> favList;
    /// <summary>
    /// Zero-based page index, kept in mode state under "ListSeekCount" so the page survives leaving
    /// and coming back.
    /// </summary>
    int seek = 0;
    /// <summary>
    /// Gates both the Next button's enabled state and the Next branch of setControl.
    /// </summary>
    bool hasNext = false;

    GenericButton prevButton;
    GenericButton nextButton;
    GenericButton sortButton;

    protected override void initData()
    {
        base.initData("StatusEquipList", "IStatus", Localization.Get("StatusEquipListPage"), String.Empty, false, ModeData.Mode.Status, false, false, true, false, false, new mDefine[0], new mDefine[0]);
    }

    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);

        controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.StatusEquipList.LeftMenu,Setting.StatusEquipList.RightMenu);

        // Restores the saved sort mode and page before setContents builds the grid from them.
        sortMode = mResource.Mode.setting.SortModeChara;
        seek = mResource.Mode.now<int>("ListSeekCount", 0);
    }

    protected override void setContents()
    {
        base.setContents();

        // The strings "setPrev" and "setNext" name methods on this gameObject; in landscape the
        // landscape offset is added to the base position.
        prevButton = GenericButton.Initialize(0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (!mResource.Instance.scene.isLandscape ? Vector3.zero : Setting.List.Pagenation.LandscapePosition));
        nextButton = GenericButton.Initialize(0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (!mResource.Instance.scene.isLandscape ? Vector3.zero : Setting.List.Pagenation.LandscapePosition));
        prevButton.transform.localScale = nextButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;

        sortButton = GenericButton.Initialize(0, gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (!mResource.Instance.scene.isLandscape ? Vector3.zero : Setting.Common.LandscapeOffset));

        // The grid key joins ID, seek and sortMode, so each page and sort combination gets its own
        // key.
        grid = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(), ScrollListModule.Type.CharaList, gameObject, "setSelect", Setting.Common.GridView, contents.transform, new Vector3(400f, 640f, 0f), controller, true).setGesture(gameObject, "setGesture");
        grid.add(data);
        grid.setShow(true);

        sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
        mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

        // Prev is enabled only when seek > 0, matching the seek <= 0 guard in setControl.
        if (seek > 0) prevButton.setDisable(false);
        else prevButton.setDisable(true);

        if (hasNext) nextButton.setDisable(false);
        else nextButton.setDisable(true);
    }

    protected override void setShow()
    {
        base.setShow();
        // Fills the "showing start–end of count" text. Example with count 25, GridMaxCount 10 and
        // seek 2: start is 2*10+1 = 21 (passed through mUtil.low with 1), and since 25 < 30 the
        // end is 25. With count 0 the start is shown as 0.
        controller.infomationModule.set("ListCountFormat", count.ToString(), (count > 0 ? mUtil.low(seek * Setting.Common.GridMaxCount + 1, 1) : 0).ToString(), count < (seek + 1) * Setting.Common.GridMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.GridMaxCount).ToString());
    }

    protected override void setUpdate(ModeData.ControlMode mode)
    {
        base.setUpdate(mode);

        // Rebuilds the grid after update with the new seek or sortMode, giving it a new key, then
        // repeats the label and button setup from setContents.
        grid = ScrollListModule.Initialize(ID + seek.ToString() + sortMode.ToString(), ScrollListModule.Type.CharaList, gameObject, "setSelect", Setting.Common.GridView, contents.transform, new Vector3(400f, 640f, 0f), controller, true).setGesture(gameObject, "setGesture");
        grid.add(data);
        grid.setShow(true);

        sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
        mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

        if (seek > 0) prevButton.setDisable(false);
        else prevButton.setDisable(true);

        if (hasNext) nextButton.setDisable(false);
        else nextButton.setDisable(true);
    }

    protected override void setReshow(ModeData.ControlMode mode)
    {
        base.setReshow(mode);

        // Same range text as setShow, for when the page is shown again.
        controller.infomationModule.set("ListCountFormat", count.ToString(), (count > 0 ? mUtil.low(seek * Setting.Common.GridMaxCount + 1, 1) : 0).ToString(), count < (seek + 1) * Setting.Common.GridMaxCount ? count.ToString() : ((seek + 1) * Setting.Common.GridMaxCount).ToString());
    }

    public override void setExit()
    {
        // The buttons were created under controller.buttonLayer rather than this page's object, so
        // they are removed here explicitly.
        if (nextButton != null && nextButton.gameObject != null) UnityEngine.Object.Destroy(nextButton.gameObject);
        if (prevButton != null && prevButton.gameObject != null) UnityEngine.Object.Destroy(prevButton.gameObject);
        if (sortButton != null && sortButton.gameObject != null) UnityEngine.Object.Destroy(sortButton.gameObject);
    }

    /// <summary>
    /// A positive direction goes to the next page and a negative one to the previous; zero does
    /// nothing.
    /// </summary>
    public void setGesture(int direction)
    {
        if (direction > 0) setNext();
        else if (direction < 0) setPrev();
    }

    public void setPrev()
    {
        setControl(ModeData.ControlMode.Prev);
    }

    public void setNext()
    {
        setControl(ModeData.ControlMode.Next);
    }

    public void setSort()
    {
        setControl(ModeData.ControlMode.Sort);
    }

    public void setSelect_long(EquipmentData data)
    {
        // The selection is kept in sdata, and the control flag is cleared so setControl ignores
        // input while the favourite toggle runs on the load thread.
        sdata=data;

        mResource.Audio.audioPlay(controller.sLongPress());
        mResource.Status.unset(Setting.Flag.Control.Enable);
        mResource.Thread.load = setSelectFavoriteCalc(sdata);
    }
    IEnumerator setSelectFavoriteCalc(EquipmentData data)
    {
        try
        {
            // Re-reads the object by URI and flips isFav on a fresh EquipmentData before saving
            // it; favList ends up holding just this one URI.
            KiiWrapperObject o = EquipmentData.getObject(data.URI, KiiWrapper.SaveLevel.UnSaveAndKeep);

            favList = new List<string>();
            EquipmentData tmp = new EquipmentData(o, 0);
            if (tmp == null) throw new Exception();
            tmp.isFav = !tmp.isFav;

            favList.Add(tmp.URI);
            tmp.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        // Stops if the page no longer exists by the time the save finishes.
        if (!isExist()) yield break;
        if (!isError) mResource.Thread.main = setSelectFavoriteEnd();
    }
    IEnumerator setSelectFavoriteEnd()
    {
        grid.setFav(favList);
        mResource.Instance.Enable(false);
        // Only under Favorite sort does the list need refreshing, because the toggle changes the
        // order.
        if (sortMode == ModeData.SortMode.Favorite) this.update(ModeData.ControlMode.Fab);

        yield break;
    }

    public void setSelect(EquipmentData data)
    {
        // Null selections are ignored.
        if (data == null) return;

        // Passes the item URI and detail mode through mode state, so they must be set before the
        // detail module loads.
        mResource.Mode.set("EquipmentData", data.URI);
        mResource.Mode.set("StatusDetailMode", (int)ModeData.Mode.Status_Equip_Detail);
        controller.loadModule(ModeData.Mode.Status_Detail);
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        // All input is dropped while an animation runs or while the control flag is cleared, for
        // example during a long-press save.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
        if (mode == ModeData.ControlMode.None) return;

        if (mode == ModeData.ControlMode.Sort)
        {
            // Cycles Name → Time → Attribution → Level → Favorite → Name; any other value falls
            // back to Name. Starting from Level, one press gives Favorite.
            if (sortMode == ModeData.SortMode.Name) sortMode = ModeData.SortMode.Time;
            else if (sortMode == ModeData.SortMode.Time) sortMode = ModeData.SortMode.Attribution;
            else if (sortMode == ModeData.SortMode.Attribution) sortMode = ModeData.SortMode.Level;
            else if (sortMode == ModeData.SortMode.Level) sortMode = ModeData.SortMode.Favorite;
            else sortMode = ModeData.SortMode.Name;

            // Updates the shared setting that setFrame reads, and saves it to PlayerPrefs under a
            // hashed key so it survives a restart.
            mResource.Mode.setting.SortModeChara = sortMode;
            PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeChara"), (int)sortMode);
            PlayerPrefs.Save();
            update(mode);
        }
        if (mode == ModeData.ControlMode.Next)
        {
            // Next and Prev stop at their bounds without calling update, so seek never goes below
            // zero.
            if (!hasNext) return;
            seek++;
            mResource.Mode.set("ListSeekCount", seek);
            update(mode);
        }
        if (mode == ModeData.ControlMode.Prev)
        {
            if (seek <= 0) return;
            seek--;
            mResource.Mode.set("ListSeekCount", seek);
            update(mode);
        }
        if (mode == ModeData.ControlMode.Back) controller.backModule();
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            query=new KiiQuery();
            // At most LoadMaxCount items are fetched, so count is the number returned and not a
            // total beyond that limit.
            query.Limit = Setting.Common.LoadMaxCount;
            KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep);
            result=bucket.Query(query,"MyList",sortMode);
            count = result.Count;

            data = new List<EquipmentData>();
            // Every data entry is rebuilt from the result on each load, replacing the previous
            // list.
            foreach (KiiWrapperObject o in result) data.Add(new EquipmentData(o, 1));

            setInitEndProcess();
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        // The main-thread handoff runs only when no error was raised; on an exception the Error
        // coroutine is scheduled instead.
        if (!isError) mResource.Thread.main = setInitEnd(overwrite);
    }

    /// <summary>
    /// Same query and rebuild as setInit, but it logs no stack trace and ends in setReloadEnd with
    /// the triggering mode.
    /// </summary>
    protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite)
    {
        try
        {
            query=new KiiQuery();
            query.Limit = Setting.Common.LoadMaxCount;
            KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep);
            result=bucket.Query(query,"MyList",sortMode);
            count = result.Count;

            data = new List<EquipmentData>();
            foreach (KiiWrapperObject o in result) data.Add(new EquipmentData(o, 1));

            setReloadEndProcess();
        }
        catch (Exception e)
        {
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        if (!isError) mResource.Thread.main = setReloadEnd(mode, overwrite);
    }
}
