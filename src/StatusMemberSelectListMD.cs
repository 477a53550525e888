/*
 * Shows the user's equipment list as a paged, sortable grid and puts the chosen entry into the
 * equipment slot held in the mode key "EquipmentNumber". setInit and setReload query the user's
 * equipment bucket in the current sort order into data, and setContents and setUpdate rebuild the
 * grid from it. The page index seek and the sort order are saved, so a rebuilt page reopens where
 * it was. A pick opens a confirmation window; confirming runs setSelectCalc on the load thread,
 * which rewrites and saves the equipment list, then setSelectEnd returns to the previous module.
 * The fusion and skill windows form a chain of detail windows; each close callback reopens the
 * window before it from the ids stored in the fusion fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class StatusMemberSelectListMD : PageModule {
	public ScrollListModule grid;
	/// <summary>
	/// Total number of objects the bucket query returned, used for the "ListCountFormat" range
	/// text.
	/// </summary>
	public int count;
	/// <summary>
	/// Id last passed to setSelectDetail, kept so setSkillReturn can reopen the same detail window.
	/// </summary>
	public string rdata;
	/// <summary>
	/// Object named by the "EquipmentData" mode key, loaded in setInit; when set, the confirmation
	/// offers Exchange instead of Add.
	/// </summary>
	public EquipmentData sdata;
	public List<EquipmentData> data;
	public EquipmentData selectData;
	/// <summary>
	/// URIs of everything currently in mResource.User.chara.equipment, passed to the grid together
	/// with data.
	/// </summary>
	public List<string> setList;
	public List<string> favList;
	public ModeData.SortMode sortMode = ModeData.SortMode.Level;
	/// <summary>
	/// Zero-based page index, stored under "ListSeekCount" each time it changes, and part of the
	/// grid ID.
	/// </summary>
	private int seek;
	/// <summary>
	/// Only a true value enables the next button and lets setControl move forward a page.
	/// </summary>
	private bool hasNext;
	private GenericButton prevButton;
	private GenericButton nextButton;
	private GenericButton sortButton;
	
	/// <summary>
	/// Fusion window state: each field stores the id that a later return callback needs to reopen
	/// an earlier window.
	/// </summary>
	protected EquipmentData	fusionSelectData;
	protected string		fusionSelectSkillData;
	protected string		fusionData;
	protected string		fusionSelectTuner;
	
	protected override void initData() {
		this.initData("StatusMemberSelectList", "IStatus", Localization.Get("StatusMemberSelectListPage"), string.Empty, false, ModeData.Mode.Status, false, false, true, false, false, new mDefine[]{}, new mDefine[]{});
	}		
	protected override void setFrame() {
		base.setFrame();
		
		controller.infomationModule.sub(this.pageName);		
		// Restores the sort order from the saved setting and the page index from the mode store,
		// so a rebuilt page opens where the user left it.
		controlModule = ControlModule.Initialize(this.gameObject, transform, controller, Setting.StatusEquipList.LeftMenu, Setting.StatusEquipList.RightMenu);
		
		sortMode 	= mResource.Mode.setting.SortModeChara;
		seek = mResource.Mode.now<int>("ListSeekCount", 0);
	}	
	protected override void setContents() {
		base.setContents();
		
		// Both page buttons get an extra offset in landscape; otherwise the offset is
		// Vector3.zero.
		var scrollPosition 	= Setting.List.Pagenation.PrevPosition + (mResource.Instance.scene.isLandscape? Setting.List.Pagenation.LandscapePosition: Vector3.zero);
		var scrollPosition2 = Setting.List.Pagenation.NextPosition + (mResource.Instance.scene.isLandscape? Setting.List.Pagenation.LandscapePosition: Vector3.zero);		
		
		// The buttons are parented to controller.buttonLayer rather than to this page's contents,
		// which is why setExit destroys them itself.
		prevButton = GenericButton.Initialize(0, this.gameObject, "setPrev", Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.PrevColor, false, controller.buttonLayer.transform, scrollPosition);
		nextButton = GenericButton.Initialize(0, this.gameObject, "setNext", Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton, null, GenericButton.Mode.Circle, Setting.List.Pagenation.NextColor, false, controller.buttonLayer.transform, scrollPosition2);			
		
		var buttonScale2	= Setting.List.Pagenation.CircleButtonScale;
		prevButton.transform.localScale = buttonScale2;
		nextButton.transform.localScale = buttonScale2;

		var position = Setting.List.Pagenation.SortPosition + (mResource.Instance.scene.isLandscape? Setting.Common.LandscapeOffset: Vector3.zero);				
		sortButton = GenericButton.Initialize(0, this.gameObject, "setSort", null, Localization.Get(ModeData.SortModeName[ (int)(this.sortMode) ]), null, GenericButton.Mode.SortButton, Setting.List.Pagenation.SortColor, false, controller.buttonLayer.transform, position);
		
		// The ID joins the page ID, the page index and the sort mode, so each page and order gets
		// its own grid ID.
		grid = ScrollListModule.Initialize(
			ID + this.seek.ToString() + this.sortMode.ToString(),
			ScrollListModule.Type.CharaList, this.gameObject, "setSelect",
			Setting.Common.GridView, contents.transform, new Vector3(400, 640, 0), controller, true).setGesture(this.gameObject, "setGesture");
		
		// setList goes in beside data so the grid can match listed objects against the currently
		// equipped URIs.
		grid.add(this.data, this.setList);
		grid.setShow();
		
		sortButton.label.text = Localization.Get(ModeData.SortModeName[ (int)(this.sortMode) ]);
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);

		// Previous is enabled only after the first page, and next only while hasNext is true.
		if(seek > 0) {
			prevButton.setDisable(false);
		}else {
			prevButton.setDisable(true);
		}
				
		if(hasNext == true) {
			nextButton.setDisable(false);
		}else {
			nextButton.setDisable(true);
		}
	}
	protected override void setShow() {
		base.setShow();
		
		// Arguments are total, first and last shown item. With a page size of 10, a total of 25
		// and seek 2, the last is 25, because 25 < 30; at seek 1 it is 20. The first passes (seek
		// * page size) + 1 through mUtil.low with 1, and an empty list gives 0.
		controller.infomationModule.set("ListCountFormat", 
			this.count.ToString(), 
			((this.count > 0)? mUtil.low((this.seek * Setting.Common.GridMaxCount) + 1, 1): 0).ToString(),
			(this.count < ((this.seek + 1) * Setting.Common.GridMaxCount))? this.count.ToString(): ((this.seek + 1) * Setting.Common.GridMaxCount).ToString()
		);
		
		// Starts the "UnitAddInUnit" tutorial window only outside a tutorial scene, after
		// "UnitEditInUnit" is done and before "UnitAddInUnit" is.
		if(!TutorialController.isTutorial() && mResource.User.isTutorial("UnitEditInUnit") && !mResource.User.isTutorial("UnitAddInUnit")) {
		    mResource.Instance.turoailWindow.set("UnitAddInUnit");
		}
	}	
	/// <summary>
	/// Runs after a sort or page change and rebuilds the grid under an ID for the new seek and sort
	/// mode, then refreshes the sort label and the page button states the same way setContents
	/// does.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);
		
		grid = ScrollListModule.Initialize(
			ID + this.seek.ToString() + this.sortMode.ToString(),
			ScrollListModule.Type.CharaList, this.gameObject, "setSelect",
			Setting.Common.GridView, contents.transform, new Vector3(400, 640, 0), controller, true).setGesture(this.gameObject, "setGesture");
		
		grid.add(this.data, this.setList);
		grid.setShow();
		
		sortButton.label.text = Localization.Get(ModeData.SortModeName[ (int)(this.sortMode) ]);
		mLayout.setLabelWidth(1f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label);
		
		if(seek > 0) {
			prevButton.setDisable(false);
		}else {
			prevButton.setDisable(true);
		}
				
		if(hasNext == true) {
			nextButton.setDisable(false);
		}else {
			nextButton.setDisable(true);
		}
	}	
	/// <summary>
	/// Only refreshes the item range text; the grid is left as it is.
	/// </summary>
	protected override void setReshow(ModeData.ControlMode mode) {		
		base.setReshow(mode);
		
		controller.infomationModule.set("ListCountFormat", 
			this.count.ToString(), 
			((this.count > 0)? mUtil.low((this.seek * Setting.Common.GridMaxCount) + 1, 1): 0).ToString(),
			(this.count < ((this.seek + 1) * Setting.Common.GridMaxCount))? this.count.ToString(): ((this.seek + 1) * Setting.Common.GridMaxCount).ToString()
		);		
	}	
	/// <summary>
	/// The page buttons live on the controller's button layer and are not removed with the page, so
	/// they are destroyed here, each guarded against null.
	/// </summary>
	public override void setExit() {
		if (this.nextButton != null && this.nextButton.gameObject != null) {
			GameObject.Destroy(this.nextButton.gameObject);
		}
		if (this.prevButton != null && this.prevButton.gameObject != null) {
			GameObject.Destroy(this.prevButton.gameObject);
		}
		if (this.sortButton != null && this.sortButton.gameObject != null) {
			GameObject.Destroy(this.sortButton.gameObject);
		}
	}
	/// <summary>
	/// A positive swipe direction moves forward a page, a negative one moves back, and zero does
	/// nothing.
	/// </summary>
	public void setGesture(int direction) {
		if(direction > 0) {
			this.setNext();
		}else if(direction < 0) {
			this.setPrev();
		}
	}
	public void setPrev() {
		setControl(ModeData.ControlMode.Prev);
	}
	public void setNext() {
		setControl(ModeData.ControlMode.Next);
	}
	public void setSort() {
		setControl(ModeData.ControlMode.Sort);
	}
	/// <summary>
	/// Takes the same save path as the confirmation's "yes" but skips the window; it returns early
	/// unless a target slot is set in "EquipmentNumber", and it does not set isCantInterrupt.
	/// </summary>
	public void setSelect_long(EquipmentData data) {
		if(data == null || !mResource.Mode.isGet("EquipmentNumber")) {return;}
		
		// With no network, an error is shown on the main thread and no save is started.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
	    	mResource.Thread.main = this.loadError("network related exception");
        	return;
        }
        
        mResource.Audio.audioPlay(controller.sClickMain());
		this.selectData = data;
		// Input stays disabled until setSelectEnd enables it again.
		mResource.Instance.Disable();
		mResource.Thread.load = setSelectCalc(this.selectData, mResource.Mode.get<int>("EquipmentNumber", 0));		
	}
	/// <summary>
	/// Flips the favorite flag on a fresh copy of the object, saves it and records its URI in
	/// favList so setSelectFavoriteEnd can mark the grid.
	/// </summary>
	private IEnumerator setSelectFavoriteCalc(EquipmentData data) {
		try {
			var data2 = EquipmentData.getObject(data.URI, KiiWrapper.SaveLevel.UnSaveAndKeep);
			
			this.favList = new List<string>();					
			var chara = new EquipmentData(data2, 0);			
			if(chara == null) {throw new Exception();}
			
			chara.isFav = !chara.isFav;			
			this.favList.Add(chara.URI);
			chara.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
			
		} catch(Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}
		
		// Stops when the page no longer exists, so nothing touches a closed page.
		if (!isExist()) {yield break;}
		
		if (!this.isError) {
			mResource.Thread.main = this.setSelectFavoriteEnd();
		}
	}
	private IEnumerator setSelectFavoriteEnd() {	
		this.grid.setFav(this.favList);		
		mResource.Instance.Enable();
		
		// Only the favorite order depends on the flag, so only that order triggers a refresh.
		if(this.sortMode == ModeData.SortMode.Favorite) {
			update(ModeData.ControlMode.Fab);
		}
		yield break;
	}

	/// <summary>
	/// Close returns to setFusionListReturn, which reopens the selection confirmation; entries open
	/// fusion details or a character's info.
	/// </summary>
	public void setFusionList(string id) {
		WindowController.Init("FusionList", new FusionListWindow(
			this.gameObject, 
			"setFusionListReturn",            // close
			"setFusionDetail",
			"setFusionCharaList",
			id,
			new mButton("close", Localization.Get("Back"), "BackIcon")),
			WindowController.WindowOption.Show
		);	
	}
	/// <summary>
	/// fusionData is saved first so setFusionCharaReturn can reopen this detail window after a
	/// character or tuner window closes.
	/// </summary>
	public void setFusionDetail(string id) {
		this.fusionData = id;
		WindowController.Init("FusionDetail", new FusionInfomationWindow(
			this.gameObject, 
			"setFusionReturn",            // close
			"setFusionChara",
			"setFusionTuner",
			id, 
			this.selectData.ID,
			new mButton("close", Localization.Get("Back"), "BackIcon")),
			WindowController.WindowOption.Show
		);	
	}
	public void setFusionTuner(string id) {
		// Saved so that closing a tuner skill window reopens this tuner through
		// setFusionCharaTunerSkillReturn.
		this.fusionSelectTuner = id;
		WindowController.Init("FusionDetail", new TunerInfomationWindow(
			this.gameObject, 
			"setFusionCharaReturn",            // close
			"setFusionCharaTunerSkill",
			id,
			0,
			false,
			new mButton("close", Localization.Get("Back"), "BackIcon")),
			WindowController.WindowOption.Show
		);	
	}	
	public void setFusionChara(string id) {
		// Builds the character from its id alone with two zero arguments; fusionSelectData then
		// lets setFusionCharaSkillReturn reopen this window.
		this.fusionSelectData = new EquipmentData(id, 0, 0);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(
			this.gameObject, 
			"setFusionCharaReturn",            // close
			"setFusionCharaSkill",         // skill
			null,
			fusionSelectData,
			new mButton("close", Localization.Get("Back"), "BackIcon")),
			WindowController.WindowOption.Show
		);	
	}
	/// <summary>
	/// Same window as setFusionChara, but its callbacks lead back to the fusion list rather than
	/// the fusion detail.
	/// </summary>
	public void setFusionCharaList(string id) {
		this.fusionSelectData = new EquipmentData(id, 0, 0);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(
			this.gameObject, 
			"setFusionListCharaReturn",            // close
			"setFusionCharaListSkill",         // skill
			null, 
			fusionSelectData,
			new mButton("close", Localization.Get("Back"), "BackIcon")),
			WindowController.WindowOption.Show
		);	
	}
	/// <summary>
	/// An empty id shows the "AbilityNewSet" notice; an id found in Setting.Ability.Data opens its
	/// skill window; any other id opens nothing.
	/// </summary>
	public void setFusionCharaTunerSkill(string id) {
		this.fusionSelectSkillData = id;
		
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(
				this.gameObject,
				"setFusionCharaTunerSkillReturn",
				Localization.Get("Infomation"),
				Localization.Get("AbilityNewSet"),
				new mButton("close", Localization.Get("Back"), "BackIcon")),
				WindowController.WindowOption.Show
			);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				this.gameObject, 
				"setFusionCharaTunerSkillReturn", 
				id,
				0,
				false, 
				new mButton("close", Localization.Get("Back"), "BackIcon")),
				WindowController.WindowOption.Show
			);
		}
	}	
	public void setFusionCharaSkill(string id) {
		this.fusionSelectSkillData = id;
		
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(
				this.gameObject,
				"setFusionCharaSkillReturn",
				Localization.Get("Infomation"),
				Localization.Get("AbilityNewSet"),
				new mButton("close", Localization.Get("Back"), "BackIcon")),
				WindowController.WindowOption.Show
			);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				this.gameObject, 
				"setFusionCharaSkillReturn", 
				id,
				0,
				false, 
				new mButton("close", Localization.Get("Back"), "BackIcon")),
				WindowController.WindowOption.Show
			);
		}
	}
	public void setFusionCharaListSkill(string id) {
		this.fusionSelectSkillData = id;
		
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(
				this.gameObject,
				"setFusionCharaListSkillReturn",
				Localization.Get("Infomation"),
				Localization.Get("AbilityNewSet"),
				new mButton("close", Localization.Get("Back"), "BackIcon")),
				WindowController.WindowOption.Show
			);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				this.gameObject, 
				"setFusionCharaListSkillReturn", 
				id,
				0,
				false, 
				new mButton("close", Localization.Get("Back"), "BackIcon")),
				WindowController.WindowOption.Show
			);
		}
	}
	/// <summary>
	/// Each return handler ignores its mode argument and reopens the window one step back from the
	/// stored ids, e.g. a skill window back to the character, the character back to the fusion
	/// detail.
	/// </summary>
	public void setFusionCharaSkillReturn(string mode) {
		this.setFusionChara(this.fusionSelectData.ID);
	}
	public void setFusionCharaTunerSkillReturn(string mode) {
		this.setFusionTuner(this.fusionSelectTuner);
	}
	public void setFusionCharaReturn(string mode) {
		this.setFusionDetail(this.fusionData);
	}	
	public void setFusionCharaListSkillReturn(string mode) {
		this.setFusionCharaList(this.fusionSelectData.ID);
	}
	public void setFusionListCharaReturn(string mode) {
		this.setFusionList(this.selectData.ID);
	}			
	public void setFusionListReturn(string mode) {
		this.setSelect(this.selectData);
	}
	public void setFusionReturn(string mode) {
		this.setFusionList(this.selectData.ID);
	}

	/// <summary>
	/// Needs a target slot in "EquipmentNumber", otherwise it does nothing; the yes button reads
	/// Exchange when sdata is set and Add when it is not.
	/// </summary>
	public void setSelect(EquipmentData data) {
		if(data == null || !mResource.Mode.isGet("EquipmentNumber")) {return;}
		
		this.selectData = data;
		WindowController.Init("SelectConfimation", new CharactorExchangeWindow(
			this.gameObject, 
			"setSelectConfimation", 
			"setSelectDetail", 
			"setFusionList",
			Localization.Get("Confimation"), 
			this.sdata,
			this.selectData,
			(this.sdata != null)? new mButton("yes", Localization.Get("Exchange"), "SubmitIcon"): new mButton("yes", Localization.Get("Add"), "SubmitIcon"),
			new mButton("no", Localization.Get("CLOSE"), "CloseIcon")),
			WindowController.WindowOption.Show
		);		
	}
	/// <summary>
	/// Shows selectData when the id matches its URI and sdata for any other id; rdata keeps the id
	/// for setSkillReturn.
	/// </summary>
	public void setSelectDetail(string data) {
		if(string.IsNullOrEmpty(data)) {return;}

		this.rdata = data;		
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(
			this.gameObject, 
			"setSelectDetailReturn",            // close
			"setSkill",         // skill
			"setFusionList",
			(data == this.selectData.URI)? this.selectData: sdata,
			new mButton("close", Localization.Get("Back"), "BackIcon")),
			WindowController.WindowOption.Show
		);	
	}
	public void setSelectDetailReturn() {
		setSelect(this.selectData);
	}
	/// <summary>
	/// Unlike the fusion skill handlers, any non-empty id opens a skill window without checking
	/// Setting.Ability.Data.
	/// </summary>
	public void setSkill(string data) {
		if(string.IsNullOrEmpty(data)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(
				this.gameObject,
				"setSkillReturn",
				Localization.Get("Infomation"),
				Localization.Get("AbilityNewSet"),
				new mButton("close", Localization.Get("Back"), "BackIcon")),
				WindowController.WindowOption.Show
			);
		} else {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				this.gameObject, 
				"setSkillReturn", 
				data,
				0,
				false, 
				new mButton("close", Localization.Get("Back"), "BackIcon")),
				WindowController.WindowOption.Show
			);
		}
	}
	public void setSkillReturn() {
		setSelectDetail(rdata);
	}
	/// <summary>
	/// Only "yes" continues; isCantInterrupt is set before the load thread starts and setSelectEnd
	/// clears it.
	/// </summary>
	public void setSelectConfimation(string mode) {
		if(mode != "yes") {return;}
		
		if (Application.internetReachability == NetworkReachability.NotReachable) {
	    	mResource.Thread.main = this.loadError("network related exception");
        	return;
        }
		this.isCantInterrupt = true;
        mResource.Instance.Disable();
		mResource.Thread.load = setSelectCalc(this.selectData, mResource.Mode.get<int>("EquipmentNumber", 0));
	}	
	/// <summary>
	/// Writes the picked object into slot number, then saves the list to the user's data and meta.
	/// The loop keeps the support entry aside (the last one if several), copies the others except
	/// the pick into list, and records the pick's index in del.
	/// </summary>
	public IEnumerator setSelectCalc(EquipmentData data, int number) {
		try {
			var del = -1;
			EquipmentData support = null;
			List<EquipmentData> list = new List<EquipmentData>();
			for(int i = 0; i < mResource.User.chara.equipment.Count; i++) {
				if(mResource.User.chara.equipment[i].isSupport == true) {
					support = mResource.User.chara.equipment[i];
				}else if(data.URI != mResource.User.chara.equipment[i].URI) {
					list.Add(mResource.User.chara.equipment[i]);
				}else {
					del = i;
				}
			}
			// data2 is the picked object as stored, wrapped below into a new EquipmentData at the
			// target index.
			var data2 = EquipmentData.getObject(data.URI, KiiWrapper.SaveLevel.UnSaveAndKeep);
			
			// Slot 0 with the pick already equipped swaps places: for [A,B,C,S] with C picked, the
			// list becomes [C,B,A,S], where S is the support entry.
			if(number == 0 && del >= 0) {
				var tmp = mResource.User.chara.equipment[number];
				mResource.User.chara.equipment[number] = new EquipmentData(data2, number);
				mResource.User.chara.equipment[del] = tmp;
			}else {
				// Otherwise the pick replaces list[number] or is appended when the list is too
				// short: [A,B,C,S] with B picked for slot 2 gives list [A,C], which becomes
				// [A,C,B], then S is appended last.
				if(list.Count <= number) {
					list.Add(new EquipmentData(data2, number));
				}else {
					list[number] = new EquipmentData(data2, number);
				}
				if(support != null) {
					list.Add(support);
				}
				mResource.User.chara.equipment = list;
			}			

			// The same serialized string goes into the character data and the user meta under a
			// key built from useChara + 1, and both are saved.
			mResource.User.chara.data["Equipment" + (mResource.User.useChara + 1)] = EquipmentData.GetEquipment2String(mResource.User.chara.equipment);
			mResource.User.meta["Equipment" + (mResource.User.useChara + 1)] = EquipmentData.GetEquipment2String(mResource.User.chara.equipment);
			mResource.User.chara.Update();
			mResource.User.UpdateMeta(KiiWrapper.SaveLevel.UnSaveAndKeep);
			
		} catch(Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}
		
		if (!isExist()) {yield break;}
		
		if (!this.isError) {
			mResource.Thread.main = this.setSelectEnd();
		}
	}
	public IEnumerator setSelectEnd() {
		// Marks "UnitAddingInUnit" once "UnitAddInUnit" is done and the filled slot is not slot 0,
		// outside a tutorial scene.
		if(!TutorialController.isTutorial() && mResource.User.isTutorial("UnitAddInUnit") && !mResource.User.isTutorial("UnitAddingInUnit") && mResource.Mode.get<int>("EquipmentNumber", 0) != 0) {
		    mResource.User.setTutorial("UnitAddingInUnit");
		}		

		controller.statusModule.updateEquipment();		

		// Clears the flag set in setSelectConfimation and enables the input disabled before the
		// load, then backModule(1) leaves this page.
		this.isCantInterrupt = false;
		mResource.Instance.Enable();
		controller.backModule(1);
		yield break;
	}	
	public override void setControl(ModeData.ControlMode mode) {
		// Does nothing while an animation runs or control is disabled, and the Status mode is
		// ignored here.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {return;}
		if (mode == ModeData.ControlMode.Status) {return;}

		// The sort button cycles Name, Time, Attribution, Level, Favorite, then back to Name; any
		// other value goes to Name. The new order is saved in the mode setting and in PlayerPrefs
		// under a hashed key before the list updates.
		if ((mode == ModeData.ControlMode.Sort)) {
			if(sortMode == ModeData.SortMode.Name) {		
				sortMode = ModeData.SortMode.Time;
			}else if(sortMode == ModeData.SortMode.Time) {		
				sortMode = ModeData.SortMode.Attribution;
			}else if(sortMode == ModeData.SortMode.Attribution) {		
				sortMode = ModeData.SortMode.Level;
			}else if(sortMode == ModeData.SortMode.Level) {		
				sortMode = ModeData.SortMode.Favorite;
			}else {		
				sortMode = ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeChara = sortMode;			
			PlayerPrefs.SetInt(mUtil.sha256("SettingSortModeChara"), (int)(sortMode));
			PlayerPrefs.Save();
			
			this.update(mode);	
		}
		
		// Next needs hasNext and Prev needs seek above 0, so the page index never drops below
		// zero; each move is saved under "ListSeekCount" before the update.
		if ((mode == ModeData.ControlMode.Next)) {
			if(!this.hasNext) {return;}
			this.seek++;
			mResource.Mode.set("ListSeekCount", this.seek);
			this.update(mode);	
		}
		if ((mode == ModeData.ControlMode.Prev)) {
			if(this.seek <= 0) {return;}
			this.seek--;
			mResource.Mode.set("ListSeekCount", this.seek);
			this.update(mode);	
		}
		if (mode == ModeData.ControlMode.Back) {
			controller.backModule();
		}
	}
	
	/// <summary>
	/// Collects the equipped URIs into setList, queries up to Setting.Common.LoadMaxCount objects
	/// in the current sort order, and wraps each result in Simple mode.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			this.setList = new List<string>();
			foreach(EquipmentData tmp in mResource.User.chara.equipment) {
				setList.Add(tmp.URI);	
			}
		
			this.query = new KiiQuery();
			this.query.Limit = Setting.Common.LoadMaxCount;
			var bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			this.result = bucket.Query(query, "MyList", this.sortMode);
			this.count = result.Count;
			this.data = new List<EquipmentData>();
			foreach (KiiWrapperObject result in this.result) {			
				this.data.Add(new EquipmentData(result, EquipmentData.LoadMode.Simple));
			}
			// sdata is loaded only when the mode store holds "EquipmentData"; otherwise it keeps
			// its previous value.
			if(mResource.Mode.isGet("EquipmentData")) {
				var data = KiiWrapperObject.CreateByUri( EquipmentData.getURI(mResource.Mode.get<string>("EquipmentData", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep );
				this.sdata = new EquipmentData(data, EquipmentData.LoadMode.Simple);
			}

			setInitEndProcess();
		} catch(Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}

		// On an exception, Error runs instead and the end step is skipped by the yield break.
		if (!this.isError) {
			mResource.Thread.main = this.setInitEnd(overwrite);
		}
	}
	/// <summary>
	/// Repeats setInit's query for a sort or page change, but leaves setList and sdata as they are
	/// and does not log the stack trace on failure.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite) {
		try {
			this.query = new KiiQuery();
			this.query.Limit = Setting.Common.LoadMaxCount;
			var bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep);			
			this.result = bucket.Query(query, "MyList", this.sortMode);
			this.count  = result.Count;
			this.data = new List<EquipmentData>();
			foreach (KiiWrapperObject result in this.result) {
				this.data.Add(new EquipmentData(result, EquipmentData.LoadMode.Simple));
			}
			
			setReloadEndProcess();			
		} catch(Exception e) {
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}

		if (!this.isError) {
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}
