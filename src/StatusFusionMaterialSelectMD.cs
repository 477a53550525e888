/*
 * Lets the player pick up to six equipment entries as fusion material. It loads the user's
 * equipment list from a Kii bucket and shows it in a paged, sortable grid, with a preview of the
 * chosen materials. The choice is kept as a comma-joined URI string under the mode key
 * "MaterialData". The setInit and setReload coroutines fill data, disableList, setList and
 * materialChara before setContents or setUpdate build the grid and unit view from them. A tapped
 * item opens a detail window whose callbacks chain through setSelectStart, setData and
 * setConfimation to add or remove that entry.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using System;
using System.Collections;
using System.Collections.Generic;

public class StatusFusionMaterialSelectMD : PageModule
{

    protected UIDragScrollView scrollPanel;
    public ScrollListModule grid;

    /// <summary>
    /// Number of objects returned by the last bucket query; setShow and setReshow use it for the
    /// total and the last index in "ListCountFormat".
    /// </summary>
    public int count;
    /// <summary>
    /// Entry currently being inspected or toggled. It is set by setSelect and setSelect_long and
    /// cleared by setSelectStart on any answer other than "yes"; setData and setConfimation do
    /// nothing while it is null.
    /// </summary>
    public EquipmentData sdata;
    /// <summary>
    /// Full query result, rebuilt by setInit and by setReload for every mode except Move.
    /// </summary>
    public List<EquipmentData> data;
    /// <summary>
    /// Chosen material entries, capped at six by setConfimation and handed to UnitViewModule for
    /// the preview.
    /// </summary>
    protected List<EquipmentData> materialChara;
    /// <summary>
    /// URIs of materialChara in the same order. The grid flags these items as set, and setSelect
    /// uses the list to label its first button Out or Add.
    /// </summary>
    protected List<string> setList;
    /// <summary>
    /// URIs the grid flags as disabled; setInit puts the "BaseData" value here when it is present.
    /// </summary>
    protected List<string> disableList;
    /// <summary>
    /// The Level initializer is replaced in setFrame by the saved setting, and setControl cycles
    /// it.
    /// </summary>
    public ModeData.SortMode sortMode = ModeData.SortMode.Level;


    /// <summary>
    /// Zero-based page index. It is restored from and written back to the "ListSeekCount" mode
    /// value, so the page survives leaving and re-entering the screen.
    /// </summary>
    private int seek;
    /// <summary>
    /// Gates the Next control in setControl and decides whether nextButton is enabled.
    /// </summary>
    private bool hasNext;
    private GenericButton prevButton;
    private GenericButton nextButton;
    private GenericButton sortButton;
    private UnitViewModule unitView;

    protected EquipmentData fusionSelectData;
    /// <summary>
    /// Id of the skill window last opened from a character or tuner window.
    /// </summary>
    protected string fusionSelectSkillData;
    /// <summary>
    /// Id passed to the fusion detail window, kept so setFusionCharaReturn can reopen that window.
    /// </summary>
    protected string fusionData;
    /// <summary>
    /// Id of the tuner window last opened, kept so setFusionCharaTunerSkillReturn can reopen it.
    /// </summary>
    protected string fusionSelectTuner;

    // Setup before setFrame
    protected override void initData()
    {
        // Registers the page name, group and localized title with the base page; the flags and the
        // two empty mDefine arrays are passed through unchanged.
        base.initData(
            "StatusFusionMaterialSelect" ,
            "IStatus",
            Localization.Get("StatusFusionMaterialSelectPage"),
            string.Empty,
            false,
            ModeData.Mode.Status,
            false,
            false,
            true,
            false,
            false,
            new mDefine[]{
            },
            new mDefine[]{
            }
        );
    }

    // Setup Instance
    protected override void setFrame()
    {
        base.setFrame();
        // Puts the page name into the information bar before the side menus are built.
        this.controller.infomationModule.sub(pageName);
        this.controlModule = ControlModule.Initialize(
            this.gameObject,
            this.transform,
            controller,
            Setting.StatusFusionMaterialSelect.LeftMenu,
            Setting.StatusFusionMaterialSelect.RightMenu
        );
        // Restores the saved sort mode, so the Level initializer only matters if the setting
        // itself holds Level.
        this.sortMode = mResource.Mode.setting.SortModeChara;
        // Resumes on the page last viewed; the default is 0, the first page.
        this.seek = mResource.Mode.now<int>("ListSeekCount" ,0);
    }

    // Setup Contents
    protected override void setContents()
    {
        base.setContents();

        // Pager buttons call setPrev and setNext by name on this object; in landscape a shared
        // offset is added to their positions.
        this.prevButton = GenericButton.Initialize(
            ID : 0 ,
            target : gameObject,
            function : "setPrev",
            spriteName : Setting.List.Pagenation.PrevButton,
            spriteBG : Setting.List.Pagenation.PrevButton,
            texture : null,
            mode : GenericButton.Mode.Circle,
            color : Setting.List.Pagenation.PrevColor,
            locale : false,
            parent : this.controller.buttonLayer.transform,
            position :Setting.List.Pagenation.PrevPosition+ (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero)
        );
        this.nextButton = GenericButton.Initialize(
            ID : 0 ,
            target : gameObject,
            function : "setNext",
            spriteName : Setting.List.Pagenation.NextButton,
            spriteBG : Setting.List.Pagenation.NextButton,
            texture : null,
            mode : GenericButton.Mode.Circle,
            color : Setting.List.Pagenation.NextColor,
            locale : false,
            parent : this.controller.buttonLayer.transform,
            position : Setting.List.Pagenation.NextPosition+ (mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero)
        );
        // Both pager buttons get the same circle scale in one chained assignment.
        this.nextButton.transform.localScale= this.prevButton.transform.localScale= Setting.List.Pagenation.CircleButtonScale;
        // The sort label is looked up by the integer value of sortMode, so ModeData.SortModeName
        // must have an entry for every SortMode value.
        this.sortButton = GenericButton.Initialize(
            ID : 0 ,
            target : gameObject,
            function : "setSort",
            spriteName : null,
            spriteBG : Localization.Get(ModeData.SortModeName[(int)sortMode]),
            texture : null,
            mode : GenericButton.Mode.SortButton,
            color : Setting.List.Pagenation.SortColor,
            locale : false,
            parent : this.controller.buttonLayer.transform,
            position : Setting.List.Pagenation.SortPosition+ (mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero)
        );
        // Tiled background, flipped vertically, placed under contents.
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile ,UIBasicSprite.Flip.Vertically , mLayout.setSprite(Setting.StatusFusionMaterialSelect.Background.clone.set(contents.transform)));
        // Turns off every footer entry while picking materials; setExit restores the menu.
        this.controller.footerModule.setAllDisable();

        // アイテムグリッドの生成
        this.grid = ScrollListModule.Initialize(
            ID + seek.ToString() + sortMode.ToString() ,
            ScrollListModule.Type.FusionList ,
            gameObject ,
            "setSelect" ,
            Setting.StatusFusionMaterialSelect.GridView ,
            contents.transform,
            new Vector3(400,550,0) ,
            controller,
            true
            ).setGesture(gameObject ,"setGesture");
        // Items whose URI is in setList show as chosen, and those in disableList show as disabled.
        this.grid.add(
            data : data ,
            FlagSetIDList : setList ,
            FlagDisableIDList : disableList
        );
        this.grid.setShow( true);
        // The preview lists materialChara; tapping one calls setSelect, which opens the same
        // detail window as the grid.
        this.unitView = UnitViewModule.Initialize(
            gameObject ,
            "setSelect",
            materialChara,
            contents.transform ,
            new Vector3 ( 260 , 905 , 0 ) ,
            controller
        );
        this.unitView.transform.localScale = new Vector3(0.8f,0.8f,1);

        sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
        mLayout.setLabelWidth( 1f,Setting.GenericButton.SortButton.Button.labelDesign,this.sortButton.label );
        // Prev is enabled only past the first page, and Next only while hasNext holds.
        if(seek > 0 ) {
            prevButton.setDisable(false);
        }else {
            prevButton.setDisable(true);
        }
        if(hasNext) {
            nextButton.setDisable(false);
        }else {
            nextButton.setDisable(true);
        }

    }

    // Setup Localization
    protected override void setShow()
    {
        base.setShow();

        // Three values: the total count, the first shown index and the last shown index. For the
        // last index, with count 45 and a page size of 20, seek 1 gives 45 < 40 false, so 40; seek
        // 2 gives 45 < 60, so 45. With count 0 the first index is 0.
        this.controller.infomationModule.set("ListCountFormat" , new string[]{
            this.count.ToString() ,
            (this.count>0 ?(mUtil.low(seek * Setting.Common.GridMaxCount + 1 , 1)):0).ToString() ,
            (count < (seek + 1) * Setting.Common.GridMaxCount) ? count.ToString() : ((seek + 1) * Setting.Common.GridMaxCount).ToString() ,
        });
        // Runs only outside a scripted tutorial, once "FusionMaterialStart" is done and before
        // "FusionMaterialSelect" is. check collects distinct URIs of entries that cannot be picked
        // freely: those equipped on any of the user's characters, those marked favourite and those
        // in disableList.
        if(!TutorialController.isTutorial() && mResource.User.isTutorial("FusionMaterialStart") && !mResource.User.isTutorial("FusionMaterialSelect")) {
            List<string> check = new List<string>();
            foreach(EquipmentData tmp in data) {
                foreach(CharaData chara in mResource.User.charaData){
                    foreach(EquipmentData equip in chara.equipment){
                        if(equip.URI == tmp.URI && !check.Contains(tmp.URI)) {
                            check.Add(tmp.URI);
                        }
                    }
                }
                if(tmp.isFav && !check.Contains(tmp.URI)) {
                    check.Add(tmp.URI);
                }
                foreach(string tmpDis in disableList) {
                    if(tmpDis == tmp.URI && !check.Contains(tmp.URI)) {
                        check.Add(tmp.URI);
                    }
                }
            }

            // If every entry landed in check, which is also true for an empty list, a "no
            // material" message plays; otherwise the select step of the tutorial is set up.
            if(check.Count >= data.Count) {
                mResource.Instance.turoailWindow.Play("FusionMaterialSelectNoneChara");
            }else {
                mResource.Instance.turoailWindow.set("FusionMaterialSelect");
            }
        }
    }

    // Update Contents Fast Method
    protected override void setUpdate(ModeData.ControlMode mode)
    {
        // After paging or sorting, the grid is rebuilt under a new seek/sortMode ID. The
        // background and unit view are created again, but the pager and sort buttons from
        // setContents are reused and only refreshed.
        base.setUpdate(mode);

        this.grid = ScrollListModule.Initialize(
            ID + seek.ToString() + sortMode.ToString() ,
            ScrollListModule.Type.FusionList ,
            gameObject ,
            "setSelect" ,
            Setting.StatusFusionMaterialSelect.GridView ,
            contents.transform,
            new Vector3(400,550,0) ,
            controller,
            true
            ).setGesture(gameObject ,"setGesture");
        this.grid.add(
            data : data ,
            FlagSetIDList : setList ,
            FlagDisableIDList : disableList
        );
        this.grid.setShow( true);
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile ,UIBasicSprite.Flip.Vertically , mLayout.setSprite(Setting.StatusFusionMaterialSelect.Background.clone.set(contents.transform)));
        this.unitView = UnitViewModule.Initialize(
            gameObject ,
            "setSelect",
            materialChara,
            contents.transform ,
            new Vector3 ( 260 , 905 , 0 ) ,
            controller
        );
        this.unitView.transform.localScale = new Vector3(0.8f,0.8f,1);

        // Shows the sort mode chosen in setControl.
        sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
        mLayout.setLabelWidth( 1f,Setting.GenericButton.SortButton.Button.labelDesign,this.sortButton.label );
        if(seek > 0 ) {
            prevButton.setDisable(false);
        }else {
            prevButton.setDisable(true);
        }
        if(hasNext) {
            nextButton.setDisable(false);
        }else {
            nextButton.setDisable(true);
        }
    }


    // Update Localization
    protected override void setReshow(ModeData.ControlMode mode){
        base.setReshow(mode);

        this.controller.infomationModule.set("ListCountFormat" , new string[]{
            this.count.ToString() ,
            (this.count>0 ?(mUtil.low(seek * Setting.Common.GridMaxCount + 1 , 1)):0).ToString() ,
            (count < (seek + 1) * Setting.Common.GridMaxCount) ? count.ToString() : ((seek + 1) * Setting.Common.GridMaxCount).ToString() ,
        });
        // Moves the tutorial on to its end step once the select step has been seen.
        if(!TutorialController.isTutorial() && mResource.User.isTutorial("FusionMaterialSelect") && !mResource.User.isTutorial("FusionMaterialEnd")) {
            mResource.Instance.turoailWindow.set("FusionMaterialEnd");
        }
    }

    // Cleanup and call setExit and Destroy
    public override void  setExit()
    {
        // Restores the menu, then disables the footer modes listed in Setting.Page.Disablemode.
        this.controller.setMenu();
        foreach(ModeData.Mode disable in Setting.Page.Disablemode) {
            this.controller.footerModule.setDisable(disable , true);
        }
        // The three buttons sit under controller.buttonLayer, not under this page's contents, so
        // they are destroyed here one by one, with each null-checked.
        if(this.nextButton != null && this.nextButton.gameObject != null) {
            GameObject.Destroy(this.nextButton.gameObject);
        }
        if(this.prevButton != null && this.prevButton.gameObject != null) {
            GameObject.Destroy(this.prevButton.gameObject);
        }
        if(this.sortButton != null && this.sortButton.gameObject != null) {
            GameObject.Destroy(this.sortButton.gameObject);
        }
    }

    // Update Interface Event
    #region Interface Event

    // Setup Interface Gesture Event
    public void setGesture(int direction) {
        // A positive direction pages forward and a negative one pages back; 0 does nothing.
        if(direction > 0) {
            setNext();
        }else if(direction < 0) {
            setPrev();
        }
    }

    // PrevPager
    public void setPrev(){
        setControl(ModeData.ControlMode.Prev);
    }

    // NextPager
    public void setNext(){
        setControl(ModeData.ControlMode.Next);
    }
    // SortButton
    public void setSort(){
        setControl(ModeData.ControlMode.Sort);
    }

    /// <summary>
    /// A long press skips the detail window and toggles the entry at once through setData, still
    /// passing through the rank check.
    /// </summary>
    public void setSelect_long(EquipmentData data) {
        if(data == null ) {
            return;
        }
        mResource.Audio.audioPlay(this.controller.sLongPress());
        this.sdata = data;
        setData();
    }


    /// <summary>
    /// Opens the fusion list for id. Closing it calls setFusionListReturn, a detail pick calls
    /// setFusionDetail, and a character pick calls setFusionCharaList.
    /// </summary>
    public void setFusionList(string id){
        WindowController.Init("FusionList" , new FusionListWindow(
            this.gameObject ,
            "setFusionListReturn" , // mode
            "setFusionDetail", // function
            "setFusionCharaList" ,// function
            id,
            new mButton("close" ,Localization.Get("Back"),"BackIcon")
        ) , WindowController.WindowOption.Show);
    }

    /// <summary>
    /// Needs sdata to be set, since its ID goes to the window. The stored id lets the character and
    /// tuner windows opened from here return to this detail.
    /// </summary>
    public void setFusionDetail(string id) {
        this.fusionData = id;
        WindowController.Init("FusionDetail" , new FusionInfomationWindow(
            this.gameObject ,
            "setFusionReturn" , // mode
            "setFusionChara" , // Setup Function
            "setFusionTuner" , // Setup Function
            id ,
            this.sdata.ID,
            new mButton("close" , Localization.Get("Back") , "BackIcon")
        ) , WindowController.WindowOption.Show);
    }
    /// <summary>
    /// Closing the tuner window calls setFusionCharaReturn, which reopens the fusion detail for
    /// fusionData.
    /// </summary>
    public void setFusionTuner(string id) {
        this.fusionSelectTuner = id;
        WindowController.Init("FusionDetail" , new TunerInfomationWindow(
            this.gameObject ,
            "setFusionCharaReturn" , // mode
            "setFusionCharaTunerSkill" , // Setup Function
            id ,
            0,
            false,
            new mButton("close" , Localization.Get("Back") , "BackIcon")
        ) , WindowController.WindowOption.Show);
    }
    /// <summary>
    /// Used from the fusion detail; closing goes back to that detail and a skill pick goes to
    /// setFusionCharaSkill.
    /// </summary>
    public void setFusionChara(string id ) {
        this.fusionSelectData = new EquipmentData( id , 0 , 0);
        WindowController.Init("CharactorInfomation" , new CharactorInfomationWindow(
            this.gameObject ,
            "setFusionCharaReturn" , // mode
            "setFusionCharaSkill" , // Setup Function
            null , // Setup List Function
            this.fusionSelectData,
            new mButton("close" , Localization.Get("Back") , "BackIcon")
        ) , WindowController.WindowOption.Show);
    }

    /// <summary>
    /// Same as setFusionChara but reached from the fusion list, so closing returns to the list and
    /// skills use the list variant.
    /// </summary>
    public void setFusionCharaList(string id ) {
        this.fusionSelectData = new EquipmentData( id , 0 , 0);
        WindowController.Init("CharactorInfomation" , new CharactorInfomationWindow(
            this.gameObject ,
            "setFusionListCharaReturn" , // mode
            "setFusionCharaListSkill" , // Setup Function
            null , // Setup List Function
            this.fusionSelectData,
            new mButton("close" , Localization.Get("Back") , "BackIcon")
        ) , WindowController.WindowOption.Show);
    }


    /// <summary>
    /// An empty id shows an information notice instead of a skill. A non-empty id opens a window
    /// only when Setting.Ability.Data has it; otherwise nothing opens. The next two methods differ
    /// only in the return callback.
    /// </summary>
    public void setFusionCharaTunerSkill(string id) {
        this.fusionSelectSkillData = id;
        if(string.IsNullOrEmpty(id)) {
            WindowController.Init("InfomationWindow" , new InfomationWindow(
                this.gameObject ,
                "setFusionCharaTunerSkillReturn" , // Setup Mode
                Localization.Get("Infomation") , // Setup Title
                Localization.Get("AbilityNewSet") , // Setup Description
                new mButton("close" , Localization.Get("Back") , "BackIcon")
            ) , WindowController.WindowOption.Show);
        }else{
            if(Setting.Ability.Data.ContainsKey(id)) {
                WindowController.Init("CharactorInfomation" , new SkillInfomationWindow(
                    this.gameObject ,
                    "setFusionCharaTunerSkillReturn" , // Setup Mode
                    id ,
                    0 ,
                    false,
                    new mButton("close" , Localization.Get("Back") , "BackIcon")
                ) , WindowController.WindowOption.Show);
            }
        }
    }
    public void setFusionCharaSkill(string id) {
        this.fusionSelectSkillData = id;
        if(string.IsNullOrEmpty(id)) {
            WindowController.Init("InfomationWindow" , new InfomationWindow(
                this.gameObject ,
                "setFusionCharaSkillReturn" , // Setup Mode
                Localization.Get("Infomation") , // Setup Title
                Localization.Get("AbilityNewSet") , // Setup Description
                new mButton("close" , Localization.Get("Back") , "BackIcon")
            ) , WindowController.WindowOption.Show);
        }else{
            if(Setting.Ability.Data.ContainsKey(id)) {
                WindowController.Init("CharactorInfomation" , new SkillInfomationWindow(
                    this.gameObject ,
                    "setFusionCharaSkillReturn" , // Setup Mode
                    id ,
                    0 ,
                    false,
                    new mButton("close" , Localization.Get("Back") , "BackIcon")
                ) , WindowController.WindowOption.Show);
            }
        }
    }

    public void setFusionCharaListSkill(string id) {
        this.fusionSelectSkillData = id;
        if(string.IsNullOrEmpty(id)) {
            WindowController.Init("InfomationWindow" , new InfomationWindow(
                this.gameObject ,
                "setFusionCharaListSkillReturn" , // Setup Mode
                Localization.Get("Infomation") , // Setup Title
                Localization.Get("AbilityNewSet") , // Setup Description
                new mButton("close" , Localization.Get("Back") , "BackIcon")
            ) , WindowController.WindowOption.Show);
        }else{
            if(Setting.Ability.Data.ContainsKey(id)) {
                WindowController.Init("CharactorInfomation" , new SkillInfomationWindow(
                    this.gameObject ,
                    "setFusionCharaListSkillReturn" , // Setup Mode
                    id ,
                    0 ,
                    false,
                    new mButton("close" , Localization.Get("Back") , "BackIcon")
                ) , WindowController.WindowOption.Show);
            }
        }
    }



    /// <summary>
    /// The return callbacks reopen the window one level up using the stored ids. Skill returns to
    /// character or tuner, character returns to detail or list, and detail returns to list.
    /// </summary>
    public void setFusionCharaSkillReturn(string mode) {
        setFusionChara(fusionSelectData.ID);
    }

    public void setFusionCharaTunerSkillReturn(string mode) {
        setFusionTuner(fusionSelectTuner);
    }

    public void setFusionCharaReturn(string mode){
        setFusionDetail(fusionData);
    }

    public void setFusionCharaListSkillReturn(string mode) {
        setFusionCharaList(fusionSelectData.ID);
    }

    public void setFusionListCharaReturn(string mode) {
        setFusionList(sdata.ID);
    }
    /// <summary>
    /// Closing the fusion list goes back to the selection window for sdata.
    /// </summary>
    public void setFusionListReturn(string mode) {
        setSelect(sdata);
    }
    public void setFusionReturn(string mode) {
        setFusionList(sdata.ID);
    }
    /// <summary>
    /// Ignores null. The first button reads Out when the entry is already chosen and Add otherwise;
    /// both send "yes" to setSelectStart, which toggles the entry.
    /// </summary>
    public void setSelect(EquipmentData data ) {
        if(data == null) {
            return;
        }
        this.sdata = data;
        WindowController.Init("CharactorInfomation" , new CharactorInfomationWindow(
            this.gameObject ,
            "setSelectStart" , // mode
            "setSkillSelect" , // function
            "setFusionList",
            this.sdata,
            setList.Contains(data.URI)?new mButton("yes" , Localization.Get("Out") , "MinusIcon"):new mButton("yes" , Localization.Get("Add") , "PlusIcon"),
            new mButton("no" ,Localization.Get("CANCEL"),"CloseIcon")
        ) , WindowController.WindowOption.Show);
    }

    public void setSelectReturn(string mode) {
        setSelect(sdata);
    }

    /// <summary>
    /// Same empty or unknown id handling as the other skill methods, but the window also gets the
    /// "AbilityNumber" mode value (default -1) and returns to setSelect.
    /// </summary>
    public void setSkillSelect(string id) {
        if(string.IsNullOrEmpty(id)) {
            WindowController.Init("InfomationWindow" , new InfomationWindow(
                this.gameObject ,
                "setSelectReturn" , // Setup Mode
                Localization.Get("Infomation") , // Setup Title
                Localization.Get("AbilityNewSet") , // Setup Description
                new mButton("yes" , Localization.Get("RETURN") , "BackIcon")
            ) , WindowController.WindowOption.Show);
        }else{
            if(Setting.Ability.Data.ContainsKey(id)) {
                WindowController.Init("CharactorInfomation" , new SkillInfomationWindow(
                    this.gameObject ,
                    "setSelectReturn" , // Setup Mode
                    id ,
                    mResource.Mode.now<int>("AbilityNumber" ,-1) ,
                    false,
                    new mButton("yes" , Localization.Get("RETURN") , "BackIcon")
                ) , WindowController.WindowOption.Show);
            }
        }
    }

    /// <summary>
    /// Cancelling clears sdata, so a later setData or setConfimation stops early.
    /// </summary>
    public void setSelectStart(string mode ){
        if(mode != "yes") {
            this.sdata = null;
            return;
        }
        setData();
    }
    public void setData() {
        if(sdata == null) {
            return;
        }
        // Adding an entry of rank 5 or higher asks for confirmation first; removing one, or adding
        // a lower rank, goes straight to setConfimation. For example, rank 5 not in setList opens
        // the prompt, while the same entry already chosen is removed at once.
        if(5 <= (int)sdata.rank && !setList.Contains(sdata.URI)) {
            WindowController.Init("ErrorWindow" , new ErrorWindow(
                this.gameObject ,
                "setConfimation" , // Setup call back function name
                Localization.Get("Confimation") , // Setup Title label
                Localization.Get("FusionMaterialRankConfimation") , // Setup Error description
                new mButton("yes" , Localization.Get("YES") , "SubmitIcon") ,
                new mButton("no" , Localization.Get("NO") , "CloseIcon")
            ) , WindowController.WindowOption.Show);
        }else{
            setConfimation("yes");
        }
    }
    public void setConfimation(string mode) {
        if(sdata == null) {
            return;
        }
        if(mode != "yes") {
            return;
        }
        // Walking the list backwards lets RemoveAt drop every match of the URI without skipping
        // the element that shifts down; flag records whether this call was a removal.
        bool flag = false;
        for(int i = materialChara.Count - 1 ; i >= 0 ; i -- ) {
            if(materialChara == null) {
                materialChara.RemoveAt(i);
            }
            if(materialChara[i].URI == sdata.URI) {
                flag = true;
                materialChara.RemoveAt(i);
            }
        }
        if(!flag) {
            // With six already chosen, an add is refused with an error before anything is stored.
            if(materialChara.Count >= 6) {
                WindowController.Init("ErrorWindow" , new ErrorWindow(
                    this.gameObject ,
                    "close" , // Setup call back function name
                    Localization.Get("ERROR") , // Setup Title label
                    Localization.Get("FusionMaterialMaxError") , // Setup Error description
                    new mButton("close" , Localization.Get("CLOSE"))
                ) , WindowController.WindowOption.Show);
                return;
            }
            materialChara.Add(sdata);
        }
        // setList is rebuilt from materialChara and saved; three entries become "u1,u2,u3", and an
        // empty list stores an empty string.
        if(materialChara.Count > 0) {
            setList = new List<string>();
            foreach(EquipmentData tmp in materialChara) {
                setList.Add(tmp.URI);
            }
            mResource.Mode.set("MaterialData" ,string.Join("," ,setList.ToArray()), 1);
        }else {
            setList = new List<string>();
            mResource.Mode.set("MaterialData" ,string.Empty, 1);
        }
        // Only the toggled URI is passed to grid.setFav, not the whole set.
        grid.setFav(new List<string>(){
            sdata.URI
        });
        
        // The preview is destroyed and built again so it lists the updated materialChara.
        if(this.unitView != null) {
            GameObject.Destroy(this.unitView.gameObject);
        }
        this.unitView = UnitViewModule.Initialize(
            gameObject ,
            "setSelect",
            materialChara,
            contents.transform ,
            new Vector3 ( 260 , 905 , 0 ) ,
            controller
        );
        this.unitView.transform.localScale = new Vector3(0.8f,0.8f,1);
    }
    #endregion
    // Control Data
    // Forced Call Controll
    public override void setControl(ModeData.ControlMode mode) {
        // Input is ignored while an animation runs or while the control flag is off.
        if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable) ) {
            return;
        }
        if(mode == ModeData.ControlMode.None) {
            return;
        }
        // Sort cycles Name, Time, Attribution, Level and back to Name; any other value starts
        // again at Name. The choice is stored in settings and in PlayerPrefs under a SHA-256
        // hashed key.
        if(mode == ModeData.ControlMode.Sort) {
            if(this.sortMode == ModeData.SortMode.Name) {
                this.sortMode = ModeData.SortMode.Time;
            }else if (this.sortMode == ModeData.SortMode.Time) {
                this.sortMode = ModeData.SortMode.Attribution;
            }else if(this.sortMode == ModeData.SortMode.Attribution) {
                this.sortMode = ModeData.SortMode.Level;
            }else {
                this.sortMode = ModeData.SortMode.Name;
            }
            mResource.Mode.setting.SortModeChara = this.sortMode;
            PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeChara") , (int)this.sortMode);
            PlayerPrefs.Save();
            update(mode);
        }
        // Next stops when hasNext is false. seek is saved before update so a rebuilt page resumes
        // at the new index.
        if(mode == ModeData.ControlMode.Next) {
            if(!this.hasNext) {
                return;
            }
            this.seek ++ ;
            mResource.Mode.set("ListSeekCount" , seek);
            this.update(mode);
        }
        // Prev stops at page 0, so seek never goes negative.
        if(mode == ModeData.ControlMode.Prev) {
            if(this.seek <= 0 ) {
                return;
            }
            this.seek --;
            mResource.Mode.set("ListSeekCount" , seek);
            this.update(mode);
        }
        if(mode == ModeData.ControlMode.Back) {
            controller.backModule();
            return;
        }
    }

    // Setup Thread
    protected override IEnumerator setInit(bool overwrite)
    {
        try {
            // Queries the user's equipment bucket in sortMode order, limited to LoadMaxCount
            // objects; each result becomes an EquipmentData.
            query = new KiiQuery();
            query.Limit = Setting.Common.LoadMaxCount;
            KiiWrapperBucket bucket  = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList,KiiWrapper.SaveLevel.UnSaveAndKeep);
            result = bucket.Query(query ,"MyList" ,sortMode);
            count = result.Count;
            data = new List<EquipmentData>();
            foreach(KiiWrapperObject o in result) {
                this.data.Add( new EquipmentData(o,1));
            }
            this.disableList = new List<string>();
            // A base entry already chosen is disabled in the grid and sets isPushCancel; a tuner
            // only sets isPushCancel.
            if(!string.IsNullOrEmpty(mResource.Mode.get<string>("BaseData" ,string.Empty))){
                this.controller.nowPage.isPushCancel = true;
                this.disableList.Add(mResource.Mode.get<string>("BaseData" ,string.Empty));
            }
            if(!string.IsNullOrEmpty(mResource.Mode.get<string>("TunerData" ,string.Empty))){
                this.controller.nowPage.isPushCancel = true;
            }
            this.setList = new List<string>();
            this.materialChara = new List<EquipmentData>();
            // Restores the saved selection by splitting "MaterialData" on commas and building one
            // object per part. This keeps materialChara and setList in the stored order.
            if(!string.IsNullOrEmpty(mResource.Mode.get<string>("MaterialData" ,string.Empty))){
                this.controller.nowPage.isPushCancel = true;
                string[] materialArray = mResource.Mode.get<string>("MaterialData" ,string.Empty).Split(new char[]{','});
                foreach(string tmp in materialArray) {
                    KiiWrapperObject o = KiiWrapperObject.CreateByUri(
                            EquipmentData.getURI(tmp) , KiiWrapper.SaveLevel.UnSaveAndKeep
                    );
                    EquipmentData temp = new EquipmentData(o,1);
                    this.materialChara.Add(temp);
                    this.setList.Add(temp.URI);
                }
            }
            setInitEndProcess();
        }catch(Exception e ) {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        // setInitEnd is queued only when the end process has not set isError.
        if(!isError){
            mResource.Thread.main = setInitEnd(overwrite);
        }
    }

    // Setup Thread
    protected override IEnumerator setReload(ModeData.ControlMode mode ,bool overwrite)
    {
        try {
            // A Move reuses the loaded data. Any other mode, such as paging or sorting, queries
            // again with the current sortMode and replaces count and data.
            if( mode != ModeData.ControlMode.Move ){
                query = new KiiQuery();
                query.Limit = Setting.Common.LoadMaxCount;
    
    
                KiiWrapperBucket bucket  = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList,KiiWrapper.SaveLevel.UnSaveAndKeep);
                result = bucket.Query(query , "MyList" , sortMode );
                count = result.Count;
                data = new List<EquipmentData>();
                foreach(KiiWrapperObject o in result) {
                    data.Add( new EquipmentData(o,1));
                }
            }

            setReloadEndProcess();
        }catch(Exception e ) {
            // Unlike setInit, the stack trace is not logged; the localized message goes to Error
            // and the coroutine ends.
            mResource.Thread.main = Error(Localization.Get(e.Message));
            yield break;
        }
        if(!isError){
            mResource.Thread.main = setReloadEnd(mode ,overwrite);
        }
    }
}
