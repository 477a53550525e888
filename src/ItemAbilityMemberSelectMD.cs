/*
 * Lists the user's equipment in a paged, sortable grid so one piece can be chosen to learn or
 * exchange the ability held in the mode value "AbilityData". After chkInit checks that value,
 * setInit or setReload queries the equipment bucket in the current sort order, and setContents or
 * setUpdate rebuilds the grid from the result. Picking an item opens its character window, then
 * the slot chosen there leads through a confirmation (and a prizm prompt when a slot is replaced)
 * to setAbilityCalc on the load thread. setAbilityCalc saves the equipment, copies it into every
 * team that holds it and deletes the used ability record; setAbilityEnd then reports success. The
 * fusion handlers open nested windows, and each Return handler rebuilds the window below from IDs
 * kept in fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class ItemAbilityMemberSelectMD : PageModule {
	public ScrollListModule				grid;
	public int							count = 0;
	public string						aData;
	public EquipmentData				sdata;
	public List<EquipmentData>			data;
	/// <summary>
	/// The equipment chosen in the grid, kept so that the fusion Return handlers, the cancel path
	/// and setAbilityCalc can reopen or change the same piece.
	/// </summary>
	public EquipmentData				selectData;
	/// <summary>
	/// Ability ID passed from the character window for the chosen slot; its emptiness decides both
	/// the Learn/Exchange label and whether a prizm is charged.
	/// </summary>
	public string						selectAData;
	/// <summary>
	/// URIs of the equipment on the user's current chara, built in setInit and passed to the grid
	/// together with the list.
	/// </summary>
	public List<string>					setList;
	public List<string>					favList;

	/// <summary>
	/// Zero-based page index into the grid; restored from and written back to the mode value
	/// "ListSeekCount".
	/// </summary>
	private int							seek = 0;
	private bool						hasNext = false;
	private GenericButton				prevButton = null;
	private GenericButton				nextButton = null;
	private GenericButton				sortButton = null;

	public ModeData.SortMode			sortMode = ModeData.SortMode.Level;

	protected EquipmentData fusionSelectData;
	protected string		fusionSelectSkillData;
	protected string		fusionData;
	protected string		fusionSelectTuner;

	protected override void initData(){
		base.initData(
			"ItemAbilityMemberSelect",
			"IStatus",
			Localization.Get("ItemAbilityMemberSelectPage"),
			string.Empty,
			false,
			ModeData.Mode.Item,
			false,
			false,
			true,
			false,
			true,
			new mDefine[0],
			new mDefine[0]
		);
	}

	protected override bool chkInit(){
		// With no ability to learn the page can't work, so an error frame task is queued and
		// base.chkInit is skipped by returning false.
		if(string.IsNullOrEmpty( mResource.Mode.get<string>("AbilityData",string.Empty) )){
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}
		// Read a second time only after the emptiness check, so aData is never empty past this
		// point.
		aData = mResource.Mode.get<string>("AbilityData",string.Empty);
		return base.chkInit();

	}
	protected override void setFrame(){
		base.setFrame();
		
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject, base.transform, controller, Setting.ItemAbilityMemberSelect.LeftMenu, Setting.ItemAbilityMemberSelect.RightMenu);

		// The tower team is loaded here if absent, because setAbilityCalc and setAbilityEnd update
		// and save it.
		if(!mResource.Tower.isSet()){
			mResource.Tower = TowerData.loadData();
		}

		sortMode = mResource.Mode.setting.SortModeChara;
		// Restores the page the user was on last time, which setControl stores on every Next and
		// Prev.
		seek = mResource.Mode.now<int>("ListSeekCount", 0);
	}

	protected override void setContents(){
		base.setContents();
		
		prevButton = GenericButton.Initialize(
			0,
			this.gameObject,
			"setPrev",
			Setting.List.Pagenation.PrevButton,
			Setting.List.Pagenation.PrevButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.PrevColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.PrevPosition+(mResource.Instance.scene.isLandscape?Setting.List.Pagenation.LandscapePosition:Vector3.zero)
			);
		nextButton = GenericButton.Initialize(
			0,
			this.gameObject,
			"setNext",
			Setting.List.Pagenation.NextButton,
			Setting.List.Pagenation.NextButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.NextColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.NextPosition+(mResource.Instance.scene.isLandscape?Setting.List.Pagenation.LandscapePosition:Vector3.zero)
			);

		// Only the two paging buttons take the circle scale; the sort button keeps its own.
		nextButton.transform.localScale = prevButton.transform.localScale = Setting.List.Pagenation.CircleButtonScale;
		sortButton = GenericButton.Initialize(
			0,
			this.gameObject,
			"setSort",
			null,
			Localization.Get(ModeData.SortModeName[(int)sortMode]),
			null,
			GenericButton.Mode.SortButton,
			Setting.List.Pagenation.SortColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.SortPosition+(mResource.Instance.scene.isLandscape?Setting.Common.LandscapeOffset:Vector3.zero)
			);

		// The grid identifier joins the page ID, the page index and the sort mode, so every page
		// and sort pair gets a different one.
		grid = ScrollListModule.Initialize(
			ID+seek.ToString()+sortMode.ToString(), 
			ScrollListModule.Type.AbilityLearnList,
			this.gameObject, 
			"setSelect",
			Setting.Common.GridView,
			contents.transform, 
			new Vector3(400,640,0),
			controller,
			true
			).setGesture(this.gameObject,"setGesture");
		// aData goes with the list so each grid row can be shown against the ability being
		// learned.
		grid.add(data,setList,aData);
		grid.setShow(true);

		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1f,Setting.GenericButton.SortButton.Button.labelDesign,sortButton.label);
		// Prev is disabled on the first page (seek 0) and Next whenever hasNext is false.
		if(seek>0){ prevButton.setDisable(false); }else{ prevButton.setDisable(true); }
		if(hasNext){ nextButton.setDisable(false); }else{ nextButton.setDisable(true); }
	}

	protected override void setShow(){
		base.setShow();
		// The counter takes the total, the first item on this page and the last. The first is
		// seek*GridMaxCount+1 passed through low(1), or 0 when the list is empty; the last is the
		// smaller of count and (seek+1)*GridMaxCount. With a page size of 20, seek 1 and count 25
		// give 25, 21 and 25.
		controller.infomationModule.set("ListCountFormat",
			new string[]{
				count.ToString(),
				(count>0?(seek*Setting.Common.GridMaxCount+1).low(1):0).ToString(),
				(
					count < (seek+1)*Setting.Common.GridMaxCount?
					count.ToString():
					((seek+1)*Setting.Common.GridMaxCount).ToString()
				)
			}
		);

		// The learn tutorial is shown only outside the tutorial controller, after the detail step
		// is done and before the learn step is.
		if(!TutorialController.isTutorial() && mResource.User.isTutorial("ItemSkillDetailInSkill") && !mResource.User.isTutorial("ItemSkillLearnInSkill")){
			mResource.Instance.turoailWindow.set("ItemSkillLearnInSkill");
		}
	}

	/// <summary>
	/// Runs after a page or sort change; it rebuilds the grid and refreshes the button states,
	/// while the buttons made in setContents are reused.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode){
		base.setUpdate(mode);

		grid = ScrollListModule.Initialize(
			ID+seek.ToString()+sortMode.ToString(), 
			ScrollListModule.Type.AbilityLearnList,
			this.gameObject, 
			"setSelect",
			Setting.Common.GridView,
			contents.transform, 
			new Vector3(400,640,0),
			controller,
			true
			).setGesture(this.gameObject,"setGesture");
		grid.add(data,setList,aData);
		grid.setShow(true);

		sortButton.label.text = Localization.Get(ModeData.SortModeName[(int)sortMode]);
		mLayout.setLabelWidth(1f,Setting.GenericButton.SortButton.Button.labelDesign,sortButton.label);
		if(seek>0){ prevButton.setDisable(false); }else{ prevButton.setDisable(true); }
		if(hasNext){ nextButton.setDisable(false); }else{ nextButton.setDisable(true); }
	}

	/// <summary>
	/// Only the counter is refreshed on reshow; the grid and buttons are left as they are.
	/// </summary>
	protected override void setReshow(ModeData.ControlMode mode){
		base.setReshow(mode);
		controller.infomationModule.set("ListCountFormat",
			new string[]{
				count.ToString(),
				(count>0?(seek*Setting.Common.GridMaxCount+1).low(1):0).ToString(),
				(
					count < (seek+1)*Setting.Common.GridMaxCount?
					count.ToString():
					((seek+1)*Setting.Common.GridMaxCount).ToString()
				)
			}
		);
	}

	/// <summary>
	/// The three buttons were parented under controller.buttonLayer instead of this page, so they
	/// are destroyed here by hand.
	/// </summary>
	public override void setExit(){
		if(nextButton != null)
		if(nextButton.gameObject != null) GameObject.Destroy(nextButton.gameObject);
		if(prevButton != null)
		if(prevButton.gameObject != null) GameObject.Destroy(prevButton.gameObject);
		if(sortButton != null)
		if(sortButton.gameObject != null) GameObject.Destroy(sortButton.gameObject);
	}

	/// <summary>
	/// A positive direction turns to the next page and a negative one to the previous page; zero
	/// does nothing.
	/// </summary>
	public void setGesture(int direction){
		if(direction > 0){
			setNext();
		}else if(direction < 0){
			setPrev();
		}
	}

	public void setPrev(){	setControl(ModeData.ControlMode.Prev);	}
	public void setNext(){	setControl(ModeData.ControlMode.Next);	}
	public void setSort(){	setControl(ModeData.ControlMode.Sort);	}

	/// <summary>
	/// Clearing Control.Enable makes setControl ignore paging and sorting while the favorite toggle
	/// runs on the load thread.
	/// </summary>
	public void setSelect_long(EquipmentData data){
		mResource.Audio.audioPlay(controller.sLongPress());
		mResource.Status.unset(Setting.Flag.Control.Enable);
		mResource.Thread.load = setSelectFavoriteCalc(data);
	}

	/// <summary>
	/// Reads the stored object again, flips isFav, saves it and keeps its URI in favList so the
	/// grid can mark just that row.
	/// </summary>
	private IEnumerator setSelectFavoriteCalc(EquipmentData data){
		try {
			KiiWrapperObject o = EquipmentData.getObject(data.URI, KiiWrapper.SaveLevel.UnSaveAndKeep);
			favList = new List<string>();
			
			EquipmentData tmp = new EquipmentData(o,0);
			if(tmp == null) throw new System.Exception();
			tmp.isFav = !tmp.isFav;
			favList.Add(tmp.URI);
			tmp.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
			
		}catch(System.Exception e){
			UnityEngine.Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// Stops if the page no longer exists, so nothing is scheduled on a page that was left.
		if(!isExist()){ yield break; }
		if(!isError){  mResource.Thread.main = setSelectFavoriteEnd();  }
	}

	private IEnumerator setSelectFavoriteEnd(){
		grid.setFav(favList);
		
		mResource.Instance.Enable(false);
		// Under Favorite sort the toggled item may move, so the list is reloaded instead of only
		// marked.
		if(sortMode == ModeData.SortMode.Favorite){
			update(ModeData.ControlMode.Fab);
		}
		yield break;
	}
	
	/// <summary>
	/// Entry point from the character window; its close, detail and character callbacks lead to the
	/// handlers below.
	/// </summary>
	public void setFusionList(string id){
		WindowController.Init(
			"FusionList", 
			new FusionListWindow(
				this.gameObject,
				"setFusionListReturn",
				"setFusionDetail",
				"setFusionCharaList",
				id,
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),
			WindowController.WindowOption.Show);
	}

	public void setFusionDetail(string id){
		// Kept so setFusionCharaReturn can reopen this detail window after a character or tuner
		// window closes.
		fusionData = id;
		WindowController.Init(
			"FusionDetail", 
			new FusionInfomationWindow(
				this.gameObject,
				"setFusionReturn",
				"setFusionChara",
				"setFusionTuner",
				id,
				selectData.ID,
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),
			WindowController.WindowOption.Show);
	}

	public void setFusionTuner(string id){
		// Kept so setFusionCharaTunerSkillReturn can come back to this tuner window.
		fusionSelectTuner = id;
		WindowController.Init(
			"FusionDetail", 
			new TunerInfomationWindow(
				this.gameObject,
				"setFusionCharaReturn",
				"setFusionCharaTunerSkill",
				id,
				0,
				false,
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),
			WindowController.WindowOption.Show);
	}

	public void setFusionChara(string id){
		// Opened from the fusion detail window; its Return goes back to that detail window by way
		// of fusionData.
		fusionSelectData = new EquipmentData(id,0L,0);
		WindowController.Init(
			"CharactorInfomation", 
			new CharactorInfomationWindow(
				this.gameObject, 
				"setFusionCharaReturn",
				"setFusionCharaSkill",
				(string)null,
				fusionSelectData,
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),
			WindowController.WindowOption.Show);
	}

	public void setFusionCharaList(string id){
		// Same window as setFusionChara but reached from the fusion list, so its callbacks return
		// to the list instead of the detail.
		fusionSelectData = new EquipmentData(id,0L,0);
		WindowController.Init(
			"CharactorInfomation", 
			new CharactorInfomationWindow(
				this.gameObject, 
				"setFusionListCharaReturn",
				"setFusionCharaListSkill",
				(string)null,
				fusionSelectData,
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),
			WindowController.WindowOption.Show);
	}


	public void setFusionCharaTunerSkill(string id){
		fusionSelectSkillData = id;
		// An empty ID is an empty slot and gets a notice; a non-empty ID missing from
		// Setting.Ability.Data opens no window.
		if(string.IsNullOrEmpty(id)){
			WindowController.Init(
				"InfomationWindow", 
				new InfomationWindow(
					this.gameObject, 
					"setFusionCharaTunerSkillReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"),
					new mButton("close",Localization.Get("Back"),"BackIcon")
					),
				WindowController.WindowOption.Show);
		}else if(Setting.Ability.Data.ContainsKey(id)){
			WindowController.Init(
				"CharactorInfomation", 
				new SkillInfomationWindow(
					this.gameObject, 
					"setFusionCharaTunerSkillReturn",
					id,
					0,
					false,
					new mButton("close",Localization.Get("Back"),"BackIcon")
					),
				WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Same as setFusionCharaTunerSkill except that closing returns to the character window through
	/// setFusionCharaSkillReturn.
	/// </summary>
	public void setFusionCharaSkill(string id){
		fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id)){
			WindowController.Init(
				"InfomationWindow", 
				new InfomationWindow(
					this.gameObject, 
					"setFusionCharaSkillReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"),
					new mButton("close",Localization.Get("Back"),"BackIcon")
					),
				WindowController.WindowOption.Show);
		}else if(Setting.Ability.Data.ContainsKey(id)){
			WindowController.Init(
				"CharactorInfomation", 
				new SkillInfomationWindow(
					this.gameObject, 
					"setFusionCharaSkillReturn",
					id,
					0,
					false,
					new mButton("close",Localization.Get("Back"),"BackIcon")
					),
				WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Same as the two handlers above, but closing returns to the character window opened from the
	/// fusion list.
	/// </summary>
	public void setFusionCharaListSkill(string id){
		fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id)){
			WindowController.Init(
				"InfomationWindow", 
				new InfomationWindow(
					this.gameObject, 
					"setFusionCharaListSkillReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"),
					new mButton("close",Localization.Get("Back"),"BackIcon")
					),
				WindowController.WindowOption.Show);
		}else if(Setting.Ability.Data.ContainsKey(id)){
			WindowController.Init(
				"CharactorInfomation", 
				new SkillInfomationWindow(
					this.gameObject, 
					"setFusionCharaListSkillReturn",
					id,
					0,
					false,
					new mButton("close",Localization.Get("Back"),"BackIcon")
					),
				WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Each Return handler below reopens the window one level down from a stored ID: character,
	/// tuner, detail, list character, list, and finally the equipment's own character window.
	/// </summary>
	public void setFusionCharaSkillReturn(string mode){
		setFusionChara(fusionSelectData.ID);
	}
	public void setFusionCharaTunerSkillReturn(string mode){
		setFusionTuner( fusionSelectTuner );
	}
	public void setFusionCharaReturn(string mode){
		setFusionDetail(fusionData);
	}
	public void setFusionCharaListSkillReturn(string mode){
		setFusionCharaList(fusionSelectData.ID);
	}
	public void setFusionListCharaReturn(string mode){
		setFusionList( selectData.ID );
	}
	public void setFusionListReturn(string mode){
		// Closing the fusion list returns to the character window of selectData, not to the grid.
		setSelect( selectData );
	}
	public void setFusionReturn(string mode){
		setFusionList(selectData.ID);
	}

	/// <summary>
	/// A null item is ignored, so selectData keeps the last valid choice.
	/// </summary>
	public void setSelect(EquipmentData data){
		if(data == null){ return; }
		selectData = data;

		WindowController.Init(
			"CharactorInfomation", 
			new CharactorInfomationWindow(
				this.gameObject, 
				"close",
				"setSkillSelect",
				"setFusionList",
				selectData,
				true,
				new mButton("close",Localization.Get("CLOSE"))
				),
			WindowController.WindowOption.Show);

		// Moves the tutorial from the learn step to the learning step once a piece has been
		// chosen.
		if(!TutorialController.isTutorial() && mResource.User.isTutorial("ItemSkillLearnInSkill") && !mResource.User.isTutorial("ItemSkillLearningInSkill")){
			mResource.Instance.turoailWindow.set("ItemSkillLearningInSkill");
		}
	}

	public void setSkillSelect(string data){
		// A running tutorial window is closed first so it does not stay over the exchange window.
		if(mResource.Instance.turoailWindow.isPlaying){
			mResource.Instance.turoailWindow.Close();
		}
		
		selectAData = data;
		WindowController.Init(
			"SelectConfimation", 
			new SkillExchangeWindow(
				this.gameObject,
				"setAbilityConfimation",
				"setAbilityDetail",
				Localization.Get("Confimation"),
				selectAData,
				aData,
				!string.IsNullOrEmpty(selectAData)?
				new mButton("yes",Localization.Get("Exchange"),"SubmitIcon"):
				new mButton("yes",Localization.Get("Learn"),"SubmitIcon"),
				new mButton("no",Localization.Get("BACK"),"BackIcon")
				),
			WindowController.WindowOption.Show);
	}

	/// <summary>
	/// An empty ID gives the new-slot notice in place of skill details; either window returns to
	/// setSkillReturn.
	/// </summary>
	public void setAbilityDetail(string data){
		if(string.IsNullOrEmpty(data)){
			WindowController.Init(
				"InfomationWindow", 
				new InfomationWindow(
					this.gameObject, 
					"setSkillReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"),
					new mButton("close",Localization.Get("Back"),"BackIcon")
				),
				WindowController.WindowOption.Show);
		}else{
			WindowController.Init("CharactorInfomation", 
				new SkillInfomationWindow(
					this.gameObject, 
					"setSkillReturn",
					data,
					0,
					false,
					new mButton("close",Localization.Get("Back"),"BackIcon")
				),
				WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Reopens the exchange window with the slot kept in selectAData.
	/// </summary>
	public void setSkillReturn(){
		setSkillSelect(selectAData);
	}

	public void setAbilityConfimation(string mode){
		if(mode == "no"){  /* キャンセル処理 */
			setSelect(selectData);
			return;
		}

		// A slot that already holds an ability costs one prizm and goes through setReplace; an
		// empty slot is learned directly at no cost.
		if(!string.IsNullOrEmpty(selectAData)){
			WindowController.Init(
				"AbilitySetWindow", 
				new PayPrizmWindow(
					this.gameObject,
					"setReplace",
					Localization.Get("Confimation"),
					Localization.Get("AbilityReplaceExplain"),
					new mButton("yes",Localization.Get("Exchange"),"SubmitIcon"),
					new mButton("no",Localization.Get("CANCEL"),"CloseIcon")
				),
			WindowController.WindowOption.Show);
		}else{
			if(Application.internetReachability == NetworkReachability.NotReachable){ /* 通信できないとき */
				mResource.Thread.main = loadError("network related exception");
				return;
			}
			// Input and interruption are blocked before the load-thread work, which clears them
			// again in setAbilityEnd.
			isCantInterrupt	= true;
			mResource.Instance.Disable(true);
			mResource.Thread.load = setAbilityCalc(aData,0,0);
		}
	}

	public void setReplace(string mode){
		// Any mode other than "yes", including the close of the purchase notice in boughtPrizm,
		// does nothing.
		if(mode == "yes"){
			// Charged and free prizm together must cover the cost of 1; with 0 and 0 the sum is -1
			// and the purchase window opens instead.
			if(mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0){
				WindowController.Init(
					"ItemWindow", 
					new PrizmWindow(
						this.gameObject,
						"boughtPrizm",
						Localization.Get("PrizmList"),
						Localization.Get("PrizmEmpty"),
						new mButton("close",Localization.Get("CANCEL")),
						new mButton("bought",Localization.Get("BOUGHT"))
					),
				WindowController.WindowOption.Show);
				return;
			}

			if(Application.internetReachability == NetworkReachability.NotReachable){ /* 通信できないとき */
				mResource.Thread.main = loadError("network related exception");
				return;
			}
			isCantInterrupt	= true;
			mResource.Instance.Disable(true);
			mResource.Thread.load = setAbilityCalc(aData,1,0);
		}
	}

	/// <summary>
	/// After a purchase the notice calls setReplace with "close", which does nothing, so the user
	/// has to confirm the exchange again.
	/// </summary>
	public void boughtPrizm(string mode){
		if(mode == "close"){
			return;
		}
		WindowController.Init(
			"InfomationWindow", 
			new InfomationWindow(
				this.gameObject, 
				"setReplace",
				Localization.Get("Infomation"),
				Localization.Get("PrizmBought"),
				new mButton("close",Localization.Get("Back"),"BackIcon")
			),
			WindowController.WindowOption.Show);
	}

	/// <summary>
	/// reducePrizm is 1 for a replace and 0 for a new slot; both callers pass 0 for reduceRemover.
	/// </summary>
	private IEnumerator setAbilityCalc(string data, int reducePrizm, int reduceRemover){
		// The slot index comes from the mode value "AbilityNumber"; a negative index or an ability
		// ID not in Setting.Ability.Data stops before any change.
		if(mResource.Mode.now<int>("AbilityNumber", -1) < 0 || !Setting.Ability.Data.ContainsKey(data)){
			mResource.Thread.main = Error("DataInvalid");
			yield break;
		}

		// What the catch puts back when a step after the equipment save fails: the equipment's
		// abilities before the change and the equipment strings of the units that held it.
		KiiWrapperObject o = null;
		string ability = null;
		Dictionary<int,string> units = new Dictionary<int, string>();

		try {
			// The user record is refreshed only when something is spent, so the deduction below
			// starts from the stored balance.
			if(reducePrizm > 0 || reduceRemover > 0) mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			
			o = EquipmentData.getObject(selectData.URI, KiiWrapper.SaveLevel.UnSaveAndKeep);
			EquipmentData tmp = new EquipmentData(o,0);
			if(tmp == null) throw new System.Exception();

			// A slot index at or past the end appends at the next free index: with one ability and
			// index 3 the new one goes in at index 1. Otherwise the slot is overwritten in place.
			if(tmp.abilityOrigin.Count <= mResource.Mode.now<int>("AbilityNumber", -1)){
				tmp.abilityOrigin.Add(new EquipmentData.AbilityData(tmp,tmp.ID,data,tmp.abilityOrigin.Count));
			}else{
				tmp.abilityOrigin[mResource.Mode.now<int>("AbilityNumber", -1)] = new EquipmentData.AbilityData(tmp,tmp.ID,data,mResource.Mode.now<int>("AbilityNumber", -1));
			}
			ability = o.GetString("Ability");
			tmp.updateAbilityData();
			// The equipment is saved before the teams are changed, so every team copy below
			// carries the new abilities.
			tmp.Update(KiiWrapper.SaveLevel.SaveAndKeep);
			
			//ボックス内編成に使われているデータならそちらも更新
			for(int i=0; i<mResource.User.charaData.Count; ++i){
				// Units without equipment are skipped; building the URI map would throw on a URI
				// listed twice, which reaches the catch.
				if(mResource.User.charaData[i].equipment == null || mResource.User.charaData[i].equipment.Count < 1){
					continue;
				}
				Dictionary<string,int> setList = new Dictionary<string, int>();
				for(int j=0;j < mResource.User.charaData[i].equipment.Count; ++j){
					setList.Add(mResource.User.charaData[i].equipment[j].URI,j);
				}
				if(setList.ContainsKey(selectData.URI)){
					// The unit's old equipment string is kept before it is replaced, so the catch
					// can write it back.
					units[i] = mResource.User.charaData[i].data.GetString("Equipment"+(i+1).ToString());
					// The unit's own slot number is copied onto tmp, so the saved string keeps the
					// item's position in that unit.
					int c = mResource.User.charaData[i].equipment[setList[selectData.URI]].number;
					tmp.number = c;
					mResource.User.charaData[i].equipment[setList[selectData.URI]] = tmp;
					mResource.User.charaData[i].data["Equipment"+(i+1).ToString()] = (mResource.User.meta["Equipment"+(i+1).ToString()] = EquipmentData.GetEquipment2String(mResource.User.charaData[i].equipment));
					mResource.User.charaData[i].Update();
				}
			}
			if(mResource.Tower.isSet()){
				for(int i=0; i<mResource.Tower.charaData.Count; i++){
					bool f = false;
					// Every matching tower entry is replaced; the tower is saved only in
					// setAbilityEnd.
					for(int k=0;k < mResource.Tower.charaData[i].equipment.Count; ++k){
						if (tmp.URI == mResource.Tower.charaData[i].equipment[k].URI){
							f = true;
							mResource.Tower.charaData[i].equipment[k] = tmp;
						}
					}
					if(f){
						mResource.Tower.chara.data["Equipment" + (i+1)] = EquipmentData.GetEquipment2String(mResource.Tower.charaData[i].equipment);
					}
				}
				
			}

			//ソースデータの削除仮データ
			KiiWrapperObject ao = KiiWrapperObject.CreateByUri( new System.Uri( mResource.Mode.get<string>("AbilityDataURI", string.Empty) ),KiiWrapper.SaveLevel.UnSaveAndKeep);
			// Deletes the ability record named by the mode value "AbilityDataURI" from the user's
			// ability bucket.
			ao.Delete(Setting.Bucket.User.AbilityList);
			// The ability is used up from here on, so a later failure keeps the equipment as learned.
			ability = null; units.Clear();

			// Spending happens only after the ability is used up, so a failure before this point
			// charges nothing.
			if(reducePrizm > 0 || reduceRemover > 0){
				mResource.User.redPrizm(reducePrizm);
				mResource.User.abilityRemove = mResource.User.abilityRemove - reduceRemover;
			}

			mResource.User.chara.Update();

			if(reducePrizm > 0 || reduceRemover > 0) mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}catch(System.Exception e){
			// On any failure the user record is reverted, so a spend that was not saved is not
			// kept locally. A failure before the ability is used up also puts back the units that
			// held the equipment and the tower team (reloaded as last saved), and once the error is
			// queued saves the equipment again with its old abilities.
			mResource.User.Reburt();
			foreach(KeyValuePair<int,string> unit in units){
				mResource.User.charaData[unit.Key].data["Equipment"+(unit.Key+1).ToString()] = (mResource.User.meta["Equipment"+(unit.Key+1).ToString()] = unit.Value);
				mResource.User.charaData[unit.Key].Update();
			}
			if(ability != null && mResource.Tower.isSet()) mResource.Tower = TowerData.loadData();
			UnityEngine.Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			if(ability != null){ o["Ability"] = ability; o.Save(KiiWrapper.SaveLevel.SaveAndKeep); }
			yield break;
		}
		// Stops if the page was left while the work ran.
		if(!isExist()){ yield break; }
		if(!isError){  mResource.Thread.main = setAbilityEnd();  }
		yield break;
	}

	/// <summary>
	/// Runs on the main thread after setAbilityCalc has succeeded; the tower copy changed there is
	/// saved here.
	/// </summary>
	private IEnumerator setAbilityEnd(){
		if(mResource.Tower.isSet()){
			mResource.Tower.saveData();
		}
		mResource.Audio.audioPlay(controller.sSuccess());

		// Marks the second learning tutorial step as done once the first has been seen.
		if(!TutorialController.isTutorial() && mResource.User.isTutorial("ItemSkillLearningInSkill") && !mResource.User.isTutorial("ItemSkillLearning2InSkill")){
			mResource.User.setTutorial("ItemSkillLearning2InSkill");
		}
		
		isCantInterrupt	= false;
		mResource.Instance.Enable(false);

		// The notice fills in the learned ability's name from Setting.Ability.Data; closing it
		// leads to setAbilityEndConfimation.
		WindowController.Init(
			"InfomationWindow", 
			new InfomationWindow(
				this.gameObject, 
				"setAbilityEndConfimation",
				Localization.Get("Infomation"),
				string.Format(Localization.Get("AbilitySet"),Setting.Ability.Data[aData].text.name),
				new mButton("close",Localization.Get("CLOSE"))
			),
			WindowController.WindowOption.SoundMute,
			WindowController.WindowOption.Show);
		
		yield break;
	}
	public void setAbilityEndConfimation(string mode){
		// Goes back two modules once the ability is set, not just one.
		controller.backModule(2);
	}
	public override void setControl(ModeData.ControlMode mode){
		// Input is ignored during animation or while Control.Enable is cleared, as during the
		// favorite toggle.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}

		if(mode == ModeData.ControlMode.Idle){		return;	}
		
		if(mode == ModeData.ControlMode.Sort){
				 // Sorting cycles Name, Time, Attribution, Level, Favorite and back to Name; any
				 // other mode goes to Name.
				 if (sortMode == ModeData.SortMode.Name){		sortMode = ModeData.SortMode.Time;	}
			else if (sortMode == ModeData.SortMode.Time){		sortMode = ModeData.SortMode.Attribution; }
			else if (sortMode == ModeData.SortMode.Attribution){ sortMode = ModeData.SortMode.Level; }
			else if (sortMode == ModeData.SortMode.Level){		sortMode = ModeData.SortMode.Favorite; }
			else{												sortMode = ModeData.SortMode.Name;	}

			mResource.Mode.setting.SortModeChara = sortMode;
			// The sort mode is kept in player prefs under a hashed key as well as in the in-memory
			// setting.
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeChara"), (int)sortMode);
			PlayerPrefs.Save();
			update(mode);
		}

		if(mode == ModeData.ControlMode.Next){
			// Next is ignored without a further page and Prev on the first page; each move stores
			// seek for setFrame to restore.
			if(!hasNext){	return;	}
			seek++;
			mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}

		if(mode == ModeData.ControlMode.Prev){
			if(seek <= 0){	return;	}
			seek--;
			mResource.Mode.set("ListSeekCount", seek);
			update(mode);
		}

		if(mode == ModeData.ControlMode.Back){
			controller.backModule();
		}
	}

	protected override IEnumerator setInit(bool overwrite){
		try {
			// The URIs of the current chara's equipment are collected for the grid to show against
			// each row.
			setList = new List<string>();
			foreach(EquipmentData data in mResource.User.chara.equipment){
				setList.Add(data.URI);
			}
			
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;

			KiiWrapperBucket b = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			// The query asks for at most Setting.Common.LoadMaxCount items in the current sort
			// order; count is the number returned.
			result = b.Query(query,"MyList",sortMode);
			
			count = result.Count;
			this.data = new List<EquipmentData>();
			foreach(KiiWrapperObject r in result){
				this.data.Add(new EquipmentData(r,1));
			}

			// When the mode holds "EquipmentData", that equipment is read once and cached in
			// mResource.Asset.data under a key built from its ID, and later visits use the cached
			// copy.
			if(mResource.Mode.isGet("EquipmentData")){
				KiiWrapperObject o = null;
				if(!mResource.Asset.data.ContainsKey("UserEquipmentDetailData" + mResource.Mode.get<string>("EquipmentData",string.Empty))){
					o = KiiWrapperObject.CreateByUri( EquipmentData.getURI( mResource.Mode.get<string>("EquipmentData",string.Empty) ),KiiWrapper.SaveLevel.Save);
					o.Refresh(KiiWrapper.SaveLevel.Save);
					sdata = new EquipmentData(o,1);
					mResource.Asset.data.Add("UserEquipmentDetailData" + mResource.Mode.get<string>("EquipmentData",string.Empty),sdata);
				}else{
					sdata = mResource.Asset.data["UserEquipmentDetailData" + mResource.Mode.get<string>("EquipmentData",string.Empty)] as EquipmentData;
				}
			}

			setInitEndProcess();
		}catch(System.Exception e){
			UnityEngine.Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isError){  mResource.Thread.main = setInitEnd(overwrite);	}
	}

	/// <summary>
	/// Reruns the list query for a page or sort change, leaving setList and sdata as setInit left
	/// them.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite){
		try {
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;

			KiiWrapperBucket b = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList,KiiWrapper.SaveLevel.UnSaveAndKeep);
			result = b.Query(query,"MyList",sortMode);

			count = result.Count;
			data = new List<EquipmentData>();
			foreach(KiiWrapperObject r in result){
				data.Add(new EquipmentData(r,1));
			}
			setReloadEndProcess();
		}catch(System.Exception e){
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if(!isError){  mResource.Thread.main = setReloadEnd(mode, overwrite);	}
	}
}
