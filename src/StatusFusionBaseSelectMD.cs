/*
 * Lets the player choose the base equipment for a fusion from a paged, sortable grid of their
 * equipment list, loaded from a Kii Cloud bucket. setInit runs the query and builds the grid's
 * item list, its marked list (from BaseData) and its disabled list (from MaterialData) out of mode
 * state. setContents and setUpdate then build the grid and set the pagination buttons from those
 * lists. setControl changes the page index or sort order and calls update; setReload re-queries
 * but leaves the marked and disabled lists as setInit built them. Tapping an item opens a chain of
 * info windows whose callbacks are method names on this game object, and confirming goes through
 * setData, which writes BaseData, prunes mismatched tuners and calls controller.backModule.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class StatusFusionBaseSelectMD : PageModule
{
    public ScrollListModule grid;

    /// <summary>
    /// Number of objects returned by the last bucket query; feeds the list counter text in setShow
    /// and setReshow.
    /// </summary>
    public int count = 0;
    /// <summary>
    /// Equipment currently chosen. setSelect and setSelect_long set it, a non-"yes" answer in
    /// setSelectStart clears it, and the fusion-list Return handlers read its ID, so it must be set
    /// before those windows open.
    /// </summary>
    public EquipmentData sdata = null;

    /// <summary>
    /// Grid items for the current sort order, rebuilt by both setInit and setReload.
    /// </summary>
    public List<EquipmentData> data = null;
    /// <summary>
    /// URIs the grid shows as already set; after setInit it holds at most the stored BaseData URI.
    /// </summary>
    public List<string> setList = null;
    /// <summary>
    /// URIs of equipment already listed in MaterialData, passed to the grid as its disabled list.
    /// </summary>
    public List<string> disableList = null;
    public List<EquipmentData> materialChara = null;

    /// <summary>
    /// Starts at Level, but setFrame replaces it with the saved SortModeChara setting.
    /// </summary>
    public ModeData.SortMode sortMode = ModeData.SortMode.Level;

    /// <summary>
    /// Zero-based page index. It is stored under ListSeekCount in mode state, so setFrame can
    /// restore it when the page is rebuilt.
    /// </summary>
    private int seek = 0;
    /// <summary>
    /// Gates both the Next control and the enabled state of the next button.
    /// </summary>
    private bool hasNext = false;
    private GenericButton prevButton = null;
    private GenericButton nextButton = null;
    private GenericButton sortButton = null;


    /// <summary>
    /// Fields that remember which id each window in the fusion-info chain showed, so the matching
    /// Return handler can reopen the window one level up.
    /// </summary>
    protected EquipmentData fusionSelectData = null;
    protected string fusionSelectSkillData = null;
    protected string fusionData = null;
    protected string fusionSelectTuner = null;

    public StatusFusionBaseSelectMD() : base()
    {
    }

    protected override void initData()
    {
        // Registers the page under the name StatusFusionBaseSelect in Status mode, with a
        // localized title; the flags and empty mDefine arrays go to PageModule unchanged.
        base.initData("StatusFusionBaseSelect", "IStatus", Localization.Get("StatusFusionBaseSelectPage"), string.Empty, false, ModeData.Mode.Status, false, false, true, false, false, new mDefine[0], new mDefine[0]);
    }

    protected override void setFrame()
    {
        base.setFrame();

        controller.infomationModule.sub(pageName);

        controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.StatusFusionBaseSelect.LeftMenu, Setting.StatusFusionBaseSelect.RightMenu);

        // Restores the sort order and page index before setContents builds the grid, because both
        // go into the grid's first argument.
        sortMode = mResource.Mode.setting.SortModeChara;

        seek = mResource.Mode.now<int>("ListSeekCount", 0);
    }

    protected override void setContents()
    {
        base.setContents();

        // The three buttons are given controller.buttonLayer.transform rather than this page's
        // transform, which is why setExit destroys them itself. In landscape each position gets an
        // extra offset.
        prevButton = GenericButton.Initialize(0, gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
        nextButton = GenericButton.Initialize(0, gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero));
        prevButton.transform.localScale = nextButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
        sortButton = GenericButton.Initialize(0, gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[(int)sortMode]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero));

        controller.footerModule.setAllDisable();

        // The first argument combines ID, seek and sortMode. The grid calls setSelect on tap and
        // setGesture on swipe.
        grid = ScrollListModule.Initialize(ID + seek + sortMode, ScrollListModule.Type.FusionBaseList, gameObject, "setSelect", Setting.Common.GridView, contents.transform, new Vector3(400f, 640f, 0), controller, true).setGesture(gameObject, "setGesture");
        grid.add(data, setList, disableList);
        grid.setShow(true);

        sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
        mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
        // Prev is enabled only past the first page; Next only when hasNext is set.
        if (seek > 0)
        {
            prevButton.setDisable(false);
        }
        else
        {
            prevButton.setDisable(true);
        }
        if (hasNext)
        {
            nextButton.setDisable(false);
        }
        else
        {
            nextButton.setDisable(true);
        }
    }

    protected override void setShow()
    {
        base.setShow();

        // The three format values are the total, the first shown index and the last shown index.
        // With a page size of 20, count 35 and seek 1, they are "35", mUtil.low(21, 1) and "35",
        // because 35 < 40. With seek 0 the last value is "20", and with count 0 the first index is
        // "0".
        controller.infomationModule.set("ListCountFormat", new string[] { count.ToString(), (count > 0 ? mUtil.low(seek * Setting.Common.GridMaxCount + 1, 1) : 0).ToString(), (count < (seek + 1) * Setting.Common.GridMaxCount) ? count.ToString() : ((seek + 1) * Setting.Common.GridMaxCount).ToString() });

        // Opens the FusionBaseSelect tutorial window only outside the tutorial flow, and only when
        // the user record reports FusionStart but not FusionBaseSelect.
        if (!TutorialController.isTutorial() && mResource.User.isTutorial("FusionStart") && !mResource.User.isTutorial("FusionBaseSelect"))
        {
            mResource.Instance.turoailWindow.set("FusionBaseSelect");
        }
    }

    protected override void setUpdate(ModeData.ControlMode mode)
    {
        base.setUpdate(mode);

        // Rebuilds the grid from the freshly reloaded data without recreating the buttons, which
        // setContents already made. The button and label updates repeat setContents so they
        // reflect the new seek and sortMode.
        grid = ScrollListModule.Initialize(ID + seek + sortMode, ScrollListModule.Type.FusionBaseList, gameObject, "setSelect", Setting.Common.GridView, contents.transform, new Vector3(400f, 640f, 0), controller, true).setGesture(gameObject, "setGesture");
        grid.add(data, setList, disableList);
        grid.setShow(true);
        sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
        mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
        if (seek > 0)
        {
            prevButton.setDisable(false);
        }
        else
        {
            prevButton.setDisable(true);
        }
        if (hasNext)
        {
            nextButton.setDisable(false);
        }
        else
        {
            nextButton.setDisable(true);
        }
    }

    protected override void setReshow(ModeData.ControlMode mode)
    {
        base.setReshow(mode);

        // Refreshes only the counter text when the page is shown again; the grid is left as it is.
        controller.infomationModule.set("ListCountFormat", new string[] { count.ToString(), (count > 0 ? mUtil.low(seek * Setting.Common.GridMaxCount + 1, 1) : 0).ToString(), (count < (seek + 1) * Setting.Common.GridMaxCount) ? count.ToString() : ((seek + 1) * Setting.Common.GridMaxCount).ToString() });
    }

    public override void setExit()
    {
        controller.setMenu();
        // Re-disables the footer modes listed in Setting.Page.Disablemode, after setContents
        // disabled every footer entry.
        foreach (ModeData.Mode mode in Setting.Page.Disablemode)
        {
            controller.footerModule.setDisable(mode, true);
        }

        if (nextButton != null && nextButton.gameObject != null)
        {
            GameObject.Destroy(nextButton.gameObject);
        }
        if (prevButton != null && prevButton.gameObject != null)
        {
            GameObject.Destroy(prevButton.gameObject);
        }
        if (sortButton != null && sortButton.gameObject != null)
        {
            GameObject.Destroy(sortButton.gameObject);
        }
    }

    /// <summary>
    /// A positive swipe direction goes to the next page and a negative one to the previous page;
    /// zero does nothing.
    /// </summary>
    public void setGesture(int direction)
    {
        if (direction > 0)
        {
            setNext();
        }
        else if (direction < 0)
        {
            setPrev();
        }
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

    /// <summary>
    /// A long press skips the confirmation window and commits the item straight through setData.
    /// </summary>
    public void setSelect_long(EquipmentData data)
    {
        if (data == null) return;
        mResource.Audio.audioPlay(controller.sLongPress());

        sdata = data;

        setData();
    }

    public void setFusionList(string id)
    {
        // The list window calls setFusionListReturn on close, setFusionDetail for an entry and
        // setFusionCharaList for a character. id is the chosen item's ID.
        WindowController.Init("FusionList", new FusionListWindow(gameObject, "setFusionListReturn", "setFusionDetail", "setFusionCharaList", id, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
    }

    public void setFusionDetail(string id)
    {
        // Saved so setFusionCharaReturn can reopen this detail window after a character or tuner
        // window closes.
        fusionData = id;
        WindowController.Init("FusionDetail", new FusionInfomationWindow(gameObject, "setFusionReturn", "setFusionChara", "setFusionTuner", id, sdata.ID, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
    }

    public void setFusionTuner(string id)
    {
        fusionSelectTuner = id;
        // Reuses the FusionDetail window name for the tuner window; closing it goes through
        // setFusionCharaReturn, back to the detail window.
        WindowController.Init("FusionDetail", new TunerInfomationWindow(gameObject, "setFusionCharaReturn", "setFusionCharaTunerSkill", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
    }

    public void setFusionChara(string id)
    {
        // Builds an EquipmentData from the id alone, not from an owned object, just to display
        // that character's info.
        fusionSelectData = new EquipmentData(id, 0L, 0);
        WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(gameObject, "setFusionCharaReturn", "setFusionCharaSkill", null, fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
    }

    public void setFusionCharaList(string id)
    {
        fusionSelectData = new EquipmentData(id, 0L, 0);
        // Same as setFusionChara but wired to the list-side Return handlers, so closing goes back
        // to the fusion list instead of the detail window.
        WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(gameObject, "setFusionListCharaReturn", "setFusionCharaListSkill", null, fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
    }

    public void setFusionCharaTunerSkill(string id)
    {
        fusionSelectSkillData = id;
        // An empty id shows the AbilityNewSet message. An id found in Setting.Ability.Data shows
        // that skill. Any other id opens nothing, and fusionSelectSkillData is still overwritten.
        if (string.IsNullOrEmpty(id))
        {
            WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaTunerSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
        else if (Setting.Ability.Data.ContainsKey(id))
        {
            WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaTunerSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
    }
    public void setFusionCharaSkill(string id)
    {
        fusionSelectSkillData = id;
        if (string.IsNullOrEmpty(id))
        {
            WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
        else if (Setting.Ability.Data.ContainsKey(id))
        {
            WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
    }
    public void setFusionCharaListSkill(string id)
    {
        fusionSelectSkillData = id;
        if (string.IsNullOrEmpty(id))
        {
            WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaListSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
        else if (Setting.Ability.Data.ContainsKey(id))
        {
            WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaListSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
    }

    /// <summary>
    /// The Return handlers pair with the openers above: character skill goes back to the character,
    /// tuner skill to the tuner, character or tuner to the detail window, list-side skill to the
    /// list-side character, and list-side character, detail or list to the fusion list or the
    /// selection window.
    /// </summary>
    public void setFusionCharaSkillReturn(string mode)
    {
        setFusionChara(fusionSelectData.ID);
    }

    public void setFusionCharaTunerSkillReturn(string mode)
    {
        setFusionTuner(fusionSelectTuner);
    }

    public void setFusionCharaReturn(string mode)
    {
        setFusionDetail(fusionData);
    }

    public void setFusionCharaListSkillReturn(string mode)
    {
        setFusionCharaList(fusionSelectData.ID);
    }

    public void setFusionListCharaReturn(string mode)
    {
        setFusionList(sdata.ID);
    }

    public void setFusionListReturn(string mode)
    {
        setSelect(sdata);
    }

    public void setFusionReturn(string mode)
    {
        setFusionList(sdata.ID);
    }


    public void setSelect(EquipmentData data)
    {
        if (data == null) return;

        sdata = data;

        // The yes and no buttons both report to setSelectStart. Skill taps go to setSkillSelect
        // and the fusion-list button to setFusionList with sdata's ID.
        WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(gameObject, "setSelectStart", "setSkillSelect", "setFusionList", sdata, new mButton("yes", Localization.Get("Select"), "SubmitIcon"), new mButton("no", Localization.Get("CANCEL"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
    }

    public void setSelectReturn(string mode)
    {
        setSelect(sdata);
    }

    public void setSkillSelect(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setSelectReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("yes", Localization.Get("RETURN"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
        else if (Setting.Ability.Data.ContainsKey(id))
        {
            // Passes the AbilityNumber mode value, defaulting to -1, so the skill window shows
            // which slot it concerns.
            WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setSelectReturn", id, mResource.Mode.now<int>("AbilityNumber", -1), false, new mButton("yes", Localization.Get("RETURN"), "BackIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
        }
    }

    public void setSelectStart(string mode)
    {
        // Any answer other than "yes", including a closed window, drops the pending choice.
        if (mode != "yes")
        {
            sdata = null;
        }
        else
        {
            setData();
        }
    }

    public void setData()
    {
        if (sdata == null) return;

        // The base URI is stored before the tuner check, so it is kept even when tuners are
        // removed.
        mResource.Mode.set("BaseData", sdata.URI, 1);

        if (mResource.Mode.isGet("TunerData"))
        {
            // TunerData is a comma-separated list whose entries are turned into ids through
            // mParams.DesirializeStringID.
            List<string> tunerList = new List<string>(mResource.Mode.get<string>("TunerData", string.Empty).Split(','));
            bool isError = false;

            // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
            // For "a,b,c" where only b fails Tuner.Match against the new base, the list becomes
            // "a,c". Entries missing from Setting.Tuner.Data are kept without a check.
            for (int i = tunerList.Count - 1; i >= 0; i--)
            {
                string id = mParams.DesirializeStringID(tunerList[i]);
                if (Setting.Tuner.Data.ContainsKey(id) && !Setting.Tuner.Match(id, sdata.ID, sdata.groupID, sdata.attribution))
                {
                    isError = true;
                    tunerList.RemoveAt(i);
                }
            }

            if (isError)
            {
                // Writes the filtered list back and tells the player, with the base's name, that
                // tuners were removed. Leaving the page waits for setTunerError.
                mResource.Mode.set("TunerData", string.Join(",", tunerList.ToArray()), 1);
                WindowController.Init("TunerError", new ErrorWindow(gameObject, "setTunerError", Localization.Get("Confimation"), string.Format(Localization.Get("FusionTunerError"), sdata.name), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), new WindowController.WindowOption[] { WindowController.WindowOption.Show });
            }
            else
            {
                controller.backModule();
            }

        }
        else
        {
            controller.backModule();
        }
    }

    public void setTunerError(string mode)
    {
        // When the tuner error window closes, the whole TunerData entry is deleted, then the page
        // backs out.
        mResource.Mode.delete("TunerData");
        controller.backModule();
    }

    public override void setControl(ModeData.ControlMode mode)
    {
        // Every control is ignored while an animation runs or while the control-enable flag is
        // off.
        if (mResource.Status.anime() ||
            !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

        if (mode == ModeData.ControlMode.Idle) return;

        // Sort order cycles Name → Time → Attribution → Level → Favorite → Name; any other value
        // also falls back to Name. The result goes into the settings object and into PlayerPrefs
        // under a SHA-256 hashed key, so it survives restarts.
        if (mode == ModeData.ControlMode.Sort)
        {
            if (sortMode == ModeData.SortMode.Name)
            {
                sortMode = ModeData.SortMode.Time;
            }
            else if (sortMode == ModeData.SortMode.Time)
            {
                sortMode = ModeData.SortMode.Attribution;
            }
            else if (sortMode == ModeData.SortMode.Attribution)
            {
                sortMode = ModeData.SortMode.Level;
            }
            else if (sortMode == ModeData.SortMode.Level)
            {
                sortMode = ModeData.SortMode.Favorite;
            }
            else
            {
                sortMode = ModeData.SortMode.Name;
            }

            mResource.Mode.setting.SortModeChara = sortMode;


            PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeChara"), (int)sortMode);
            PlayerPrefs.Save();

            update(mode);
        }

        // Each page change is saved to ListSeekCount before update, so a rebuilt page resumes on
        // the same page. Next needs hasNext, and Prev stops at page 0.
        if (mode == ModeData.ControlMode.Next)
        {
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

        if (mode == ModeData.ControlMode.Back)
        {
            controller.backModule();
        }

    }

    protected override IEnumerator setInit(bool overwrite)
    {
        // The iterator does all its work in its first step. Any exception logs the stack trace,
        // hands the main thread to the Error coroutine with the localized message and ends, so
        // setInitEnd is never reached.
        try
        {
            setList = new List<string>();
            foreach (EquipmentData data in mResource.User.chara.equipment)
            {
                setList.Add(data.URI);
            }

            // アイテムリストを読み込むにゃん！
            query = new KiiQuery();
            // At most LoadMaxCount objects are fetched, sorted in the bucket query by the current
            // sortMode, so count is capped by that limit.
            query.Limit = Setting.Common.LoadMaxCount;

            KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep);
            result = bucket.Query(query, "MyList", sortMode);

            count = result.Count;
            this.data = new List<EquipmentData>();
            foreach (KiiWrapperObject o in result)
            {
                this.data.Add(new EquipmentData(o, 1));
            }

            // Any earlier contents are replaced. The grid only marks the stored BaseData item as
            // set.
            setList = new List<string>();

            if (!string.IsNullOrEmpty(mResource.Mode.get<string>("BaseData", string.Empty)))
            {
                // isPushCancel is raised whenever a base, tuner or material is already chosen.
                controller.nowPage.isPushCancel = true;
                setList.Add(mResource.Mode.get<string>("BaseData", string.Empty));
            }
            if (!string.IsNullOrEmpty(mResource.Mode.get<string>("TunerData", string.Empty)))
            {
                controller.nowPage.isPushCancel = true;
            }

            disableList = new List<string>();
            materialChara = new List<EquipmentData>();

            if (!string.IsNullOrEmpty(mResource.Mode.get<string>("MaterialData", string.Empty)))
            {
                controller.nowPage.isPushCancel = true;
                // Each MaterialData entry goes through EquipmentData.getURI to load its object.
                // Its URI is added to disableList so a material cannot also be chosen as the base.
                string[] materialArray = mResource.Mode.get<string>("MaterialData", string.Empty).Split(',');
                foreach (string tmp in materialArray)
                {
                    KiiWrapperObject o = KiiWrapperObject.CreateByUri(EquipmentData.getURI(tmp), KiiWrapper.SaveLevel.UnSaveAndKeep);
                    EquipmentData d = new EquipmentData(o, 1);
                    materialChara.Add(d);
                    disableList.Add(d.URI);
                }
            }
            setInitEndProcess();
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        // Moves on to setInitEnd only if no error was flagged during setup.
        if (!isError) mResource.Thread.main = setInitEnd(overwrite);
    }

    protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite)
    {
        try
        {
            // アイテムリストを読み込むにゃん！

            query = new KiiQuery();
            query.Limit = Setting.Common.LoadMaxCount;

            KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep);
            // Re-runs the same capped query with the new sortMode. setList, disableList and
            // materialChara keep the values setInit gave them.
            result = bucket.Query(query, "MyList", sortMode);

            count = result.Count;
            data = new List<EquipmentData>();
            foreach (KiiWrapperObject o in result)
            {
                data.Add(new EquipmentData(o, 1));
            }

            setReloadEndProcess();
        }
        catch (System.Exception e)
        {
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }

        // Like setInit, hands off to setReloadEnd only when no error was flagged.
        if (!isError) mResource.Thread.main = setReloadEnd(mode, overwrite);
    }
}
