/*
 * Shows a scrolling ring of character sets in the same way as ScoutList. init fills mData with the
 * tower's characters in TowerSelect mode when tower data is set, and otherwise with the user's
 * equip sets. It repeats the source until at least five entries exist and builds a display for
 * each. mView maps view positions around pointView to clones of those entries, and next and prev
 * shift both pointers and swap the slot at each edge of the window. The mode chooses the layout
 * and modules built for each entry; only Edit mode creates a rename button, so button is null in
 * the others.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Random = UnityEngine.Random;
/// <summary>
/// IDがキャラのキーになっていることに注意すること
/// リストを更新する場合はupdate()を呼びだすこと
/// </summary>
public class UnitList : mList {
	/// <summary>
	/// Display parts of one entry; button is set only in Edit mode.
	/// </summary>
	public class UnitViewData {
		public GameObject obj;
		public Transform tfm;
		public ParamListModule param;
		public UILabel title;
		public GenericButton button;
		public UnitViewModule equip;
		public UISprite click;
		public UnitViewData(GameObject obj, ParamListModule param, UnitViewModule equip, UILabel title, GenericButton button, UISprite click){
			this.obj   = obj;
			this.tfm   = obj.transform;
			this.param = param;
			this.equip = equip;
			this.title = title;
			this.button = button;
			this.click = click;
		}
		/// <summary>
		/// Refreshes the equip and param modules.
		/// </summary>
		public void update(){
			this.equip.setUpdate();
			this.param.setUpdate();
		}
	}
	/// <summary>
	/// number mirrors the character's number; clones share the same view and CharaData.
	/// </summary>
	public class UnitMetaData : mList.MetaData{
		public UnitViewData item;
		public CharaData data;
		public int number;

		public UnitMetaData(CharaData data){
			this.data   = data;
			this.ID     = string.Empty + data.number;
			this.number = data.number;
		}
		public UnitMetaData(CharaData data, UnitViewData item){
			this.data       = data;
			this.ID         = string.Empty + data.number;
			this.number     = data.number;
			this.item       = item;
		}
		/// <summary>
		/// Copies only references, so moving a clone moves the shared object.
		/// </summary>
		public UnitMetaData clone{
			get{return new UnitMetaData(this.data, this.item);}
		}
		/// <summary>
		/// Renames and moves the object in place and returns this instance for chaining.
		/// </summary>
		public UnitMetaData get(string name, Vector3 pos){
			this.item.obj.name     = name;
			this.item.tfm.localPosition = pos;
			return this;
		}
	}
	/// <summary>
	/// Select and TowerSelect build the same read-only layout apart from the data source; Edit adds
	/// a rename button and passes target and functionName to the equip module.
	/// </summary>
	public enum Mode{Select, Edit, TowerSelect};

	public Mode mode;
	public string SoundName;
	private bool onSound = false;
	public PageController controller;
	public bool useSupport;
	/// <summary>
	/// At the default of 3, the window keys span pointView - 2 to pointView + 2.
	/// </summary>
	public static int viewCount = 3;

	public Dictionary<int, UnitMetaData> mView;
	public Dictionary<int, UnitMetaData> mData;

	public GameObject target;
	/// <summary>
	/// target and functionName go to the equip module and the rename button in Edit mode; the
	/// second constructor leaves them null.
	/// </summary>
	public string functionName;

	public UnitList(GameObject target, string functionName, Mode mode, PageController controller, bool useSupport = true){
		this.target = target;
		this.functionName = functionName;
		this.mode        = mode;
		this.pointView   = 0;
		this.pointData   = 0;
		this.SoundName      = null;
		this.defaultDesign = new mDesign();
		this.itemDesign    = new mDesign();
		this.grid          = Vector3.zero;
		this.transition = TRANSITION.NONE;
		this.controller = controller;
		this.useSupport = useSupport;
		this.mView      = new Dictionary<int, UnitMetaData>(viewCount * 2 + 2);
		this.pointRange = new mRange();
	}
	/// <summary>
	/// Builds a list with no callback target, in Select mode by default.
	/// </summary>
	public UnitList(PageController controller, Mode mode = Mode.Select, bool useSupport = true){
		this.target = null;
		this.functionName = null;
		this.mode        = mode;
		this.pointView   = 0;
		this.pointData   = 0;
		this.SoundName      = null;
		this.defaultDesign = new mDesign();
		this.itemDesign    = new mDesign();
		this.grid          = Vector3.zero;
		this.transition = TRANSITION.NONE;
		this.controller = controller;
		this.useSupport = useSupport;
		this.mView      = new Dictionary<int, UnitMetaData>(viewCount * 2 + 2);
		this.pointRange = new mRange();
	}

	/// <summary>
	/// Returns one dictionary per entry, holding the ID and a load key made by prefixing the ID
	/// with music; each repeated copy appears separately.
	/// </summary>
	public Dictionary<string, object>[] getIDList(){
		Dictionary<string, object> data;
		Dictionary<string, object>[] idList = new Dictionary<string, object>[this.mData.Count];

		int i = 0;
		foreach(KeyValuePair<int, UnitMetaData> pair in this.mData){
			data = new Dictionary<string, object>(8);
			data.Add("id", pair.Value.ID);
			data.Add("loadkey", "music" + pair.Value.ID);
			idList[i] = data;

			i ++;
		}

		return idList;
	}

	/// <summary>
	/// next lowers both pointers through nextItem and prev raises them through prevItem, one step
	/// per count.
	/// </summary>
	public override void next(bool isSound = true) {	next(1, isSound);}
	public override void prev(bool isSound = true) {	prev(1, isSound);}
	public override void next(int num, bool isSound = true) {
		for (int i = 0; i < num; i ++){	nextItem(isSound);}
	}
	public override void prev(int num, bool isSound = true) {
		for (int i = 0; i < num; i ++){	prevItem(isSound);}
	}

	public UnitMetaData get() 				{return mView[pointView];}
	/// <summary>
	/// Adds point to pointData and passes the sum through the base class range helper, with bounds
	/// 0 and mData.Count, before indexing mData.
	/// </summary>
	public UnitMetaData get(int point) 		{int number = this.range(pointData + point, 0, mData.Count); return mData[number];}
	public UnitMetaData getData() 			{return mData[0];}
	public UnitMetaData getData(int point)	{return mData[point];}
	public UnitMetaData rand()				{return mData[Random.Range(0, mData.Count - 1)];}

	/// <summary>
	/// Compares ID strings, which are character numbers, across all entries.
	/// </summary>
	public override bool ContainsKey(string ID) {
		foreach (var pair in mData) {if (pair.Value.ID == ID) return true;}
		return false;
	}

	/// <summary>
	/// Disabling is the inverse of flag; the null check is needed because only Edit mode builds a
	/// button.
	/// </summary>
	public override void active(bool flag) {
		this.mView[pointView].item.equip.setDisable(!flag);
		if(this.mView[pointView].item.button != null) {
			this.mView[pointView].item.button.setDisable(!flag);
		}
	}

	public override void activeAll(bool flag) {
		foreach(var pair in this.mView){
			pair.Value.item.equip.setDisable(!flag);	
			if(pair.Value.item.button != null) {
				pair.Value.item.button.setDisable(!flag);
			}
		}
	}

	/// <summary>
	/// Equip modules change only for views whose ID differs from the current one, but the button
	/// change sits outside that check and so reaches every view, the current one included.
	/// </summary>
	public override void activeOther(bool flag) {
		foreach(var pair in this.mView){
			if(pair.Value.ID != this.mView[pointView].ID){
				pair.Value.item.equip.setDisable(!flag);	
			}
			if(pair.Value.item.button != null) {
				pair.Value.item.button.setDisable(!flag);
			}
		}
	}

	public override Vector3 init(GameObject settle, mDesign design, Transform parent, Vector3 grid, string soundName) {
		this.onSound   = false;
		this.settle    = settle;
		this.SoundName = soundName;
		this.parent    = parent;

		this.mView = new Dictionary<int, UnitMetaData>(viewCount * 2 + 2);
		this.mData = new Dictionary<int, UnitMetaData>();
		var num    = 0;

		// Each pass appends the whole source, so with a source of two the loop stops after three
		// passes, at keys 0 to 5.
		while(this.mData.Count < 5){		
			// Tower data is only used when it has been set. Otherwise it falls back to the user's
			// sets even in TowerSelect mode, and initData makes the same choice for that
			// mode.
			if(this.mode == Mode.TowerSelect && mResource.Tower.isSet()){
				for (int i = 0; i < mResource.Tower.charaData.Count; i++) {
					// initData gets i, the index in the source list, rather than num, so repeated
					// copies of a character build views for the same index and get the same object
					// name.
					this.mData.Add(num, new UnitMetaData(mResource.Tower.charaData[i], this.initData(i)));
					num ++;
				}
			}else{
				// maxEquipSet sets how many user sets are read from charaData in each pass.
				for (int i = 0; i < mResource.User.maxEquipSet; i++) {
					this.mData.Add(num, new UnitMetaData(mResource.User.charaData[i], this.initData(i)));
					num ++;
				}
			}
		}

		this.defaultDesign = design.set(this.parent);
		this.itemDesign    = design;
		this.grid			= grid;
		this.pointView		= 0;
		this.pointData		= 0;

		this.create();	this.forward(this.mData.Count);
		this.create();	this.forward(this.mData.Count);
		this.create();	
		// onSound is still false, so these steps are silent; each removes the slot three below the
		// new pointView and fills the one two above if it is missing.
		this.prev(true);this.prev(true);

		// Sound is enabled only after the initial layout.
		this.onSound = true;

		return this.reset();
	}

	/// <summary>
	/// Builds one entry's display under parent, named by the source index and placed at grid times
	/// that index; the branch follows the same data source choice as init.
	/// </summary>
	private UnitViewData initData(int i){
		var obj = mLayout.setObject(string.Empty + i, parent, grid * i, mLayout.scale());

		if(this.mode == Mode.TowerSelect && mResource.Tower.isSet()){
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.UnitList.Select.Background.clone.set(obj.transform)));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.UnitList.Select.Foreground.clone.set(obj.transform)));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.UnitList.Select.ParamsBackground.clone.set(obj.transform)));
			var title = mLayout.setLabelWidth(Setting.UnitList.Select.Title, mLayout.setLabel(Setting.UnitList.Select.Title.clone.set(mResource.Tower.charaData[i].name).set(obj.transform)));

			// Tower entries use the tower view and tower parameter modes, with the tower
			// character's name and its leader's attribution colour on the click sprite.
			var equip         = UnitViewModule.Initialize(null, null, i, null, UnitViewModule.Mode.TowerView, obj.transform, new Vector3(400, 522, 0), this.controller, this.useSupport);
			var param        = ParamListModule.Initialize(ParamListModule.Type.TowerSelect, Setting.ColorSet.Red.b, i, mLayout.LinePosition.None, obj.transform, new Vector3(400, 735, 0), this.controller, this.useSupport);
			var click        = mLayout.setSprite(Setting.UnitList.Select.Click.clone.set(obj.transform).set(mParams.attributionColor[(int)mResource.Tower.charaData[i].leader.attribution]).set(UIBasicSprite.Type.Tiled).set(false));
			
			param.transform.localScale = Setting.UnitList.Select.ParamScale;
			equip.transform.localScale = Setting.UnitList.Select.IconScale;
			return new UnitViewData(obj, param, equip, title, null, click);
		}else if(this.mode == Mode.Select || this.mode == Mode.TowerSelect){
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.UnitList.Select.Background.clone.set(obj.transform)));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.UnitList.Select.Foreground.clone.set(obj.transform)));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.UnitList.Select.ParamsBackground.clone.set(obj.transform)));
			var title = mLayout.setLabelWidth(Setting.UnitList.Select.Title, mLayout.setLabel(Setting.UnitList.Select.Title.clone.set(mResource.User.charaData[i].name).set(obj.transform)));

			var equip         = UnitViewModule.Initialize(null, null, i, null, UnitViewModule.Mode.View, obj.transform, new Vector3(400, 522, 0), this.controller, this.useSupport);
			var param        = ParamListModule.Initialize(ParamListModule.Type.Select, Setting.ColorSet.Red.b, i, mLayout.LinePosition.None, obj.transform, new Vector3(400, 735, 0), this.controller, this.useSupport);
			var click        = mLayout.setSprite(Setting.UnitList.Select.Click.clone.set(obj.transform).set(mParams.attributionColor[(int)mResource.User.charaData[i].leader.attribution]).set(UIBasicSprite.Type.Tiled).set(false));
			
			param.transform.localScale = Setting.UnitList.Select.ParamScale;
			equip.transform.localScale = Setting.UnitList.Select.IconScale;
			return new UnitViewData(obj, param, equip, title, null, click);
		}else{
			// Edit mode: the equip module receives target and functionName, the modules sit
			// higher, and a rename button sends setRename to target.
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.UnitList.Edit.Background.clone.set(obj.transform)));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.UnitList.Edit.Foreground.clone.set(obj.transform)));
			var title = mLayout.setLabelWidth(Setting.UnitList.Edit.Title, mLayout.setLabel(Setting.UnitList.Edit.Title.clone.set(mResource.User.charaData[i].name).set(obj.transform)));

			var equip         = UnitViewModule.Initialize(this.target, this.functionName, i, null, UnitViewModule.Mode.Edit, obj.transform, new Vector3(400, 445, 0), this.controller, this.useSupport);
			var param        = ParamListModule.Initialize(ParamListModule.Type.Normal, Setting.ColorSet.Red.b, i, mLayout.LinePosition.None, obj.transform, new Vector3(400, 705, 0), this.controller, this.useSupport);
			var click        = mLayout.setSprite(Setting.UnitList.Edit.Click.clone.set(obj.transform).set(mParams.attributionColor[(int)mResource.User.charaData[i].leader.attribution]).set(UIBasicSprite.Type.Tiled).set(false));
			// The button's label shows the set's current name.
			var button       = GenericButton.Initialize(0, this.target, "setRename", Setting.UnitList.Edit.Rename.name, Setting.UnitList.Edit.Rename.name, mResource.User.charaData[i].name, GenericButton.Mode.CircleMini, Setting.Infomation.Artist.color, false, obj.transform, Setting.UnitList.Edit.Rename.position);
			
			param.transform.localScale = Setting.UnitList.Edit.ParamScale;
			equip.transform.localScale = Setting.UnitList.Edit.IconScale;
			return new UnitViewData(obj, param, equip, title, button, click);
		}
	}

	private void create(){
		// Stores at pointView a clone that shares the object of mData[pointData], renamed to
		// view-data, such as 0-0.
		this.mView[pointView] = mData[pointData].get(string.Format("{0}-{1}", pointView, pointData), setPostion(pointView)).clone;
	}
	
	/// <summary>
	/// When pointView moves from 4 to 5, key 2 is dropped and, if missing, key 7 is filled with the
	/// entry two past pointData.
	/// </summary>
	private Vector3 prevItem(bool isSound = true){
		//ポインタ追加
		pointView++;
		pointData++;

		//方向に応じて適切な更新をだな
		if(this.mView.ContainsKey(pointView - viewCount      )){this.mView.Remove(pointView - viewCount);}
		if(!this.mView.ContainsKey(pointView + (viewCount - 1))){
			int number = this.range(pointData + (viewCount - 1), 0, this.mData.Count);
			mView[pointView + (viewCount - 1)] = mData[number].get(pointView + (viewCount - 1) + "-" + number, this.setPostion(pointView + (viewCount - 1))).clone;
		}

		// Plays only when both flags are set, SoundName is non-null and that clip is loaded.
		if(onSound && isSound){
			if(SoundName != null && mResource.Asset.audios.ContainsKey(SoundName)) {
				mResource.Audio.audioPlay(SoundName);
			}
		}

		// The returned position is discarded by next and prev.
		return this.panelPostion(pointView);
	}
	/// <summary>
	/// When pointView moves from 5 to 4, key 7 is dropped and key 2 is filled with the entry two
	/// before pointData.
	/// </summary>
	private Vector3 nextItem(bool isSound = true){
		pointView--;
		pointData--;

		//方向に応じて適切な更新をだな
		if(this.mView.ContainsKey(pointView + viewCount)){this.mView.Remove(pointView + viewCount);}
		if(!this.mView.ContainsKey(pointView - (viewCount - 1))){
			int number = this.range(pointData - (viewCount - 1), 0, this.mData.Count);
			this.mView[pointView - (viewCount - 1)] = this.mData[number].get(pointView - (viewCount - 1) + "-" + number, this.setPostion(pointView - (viewCount - 1))).clone;
		}

		if(onSound && isSound){
			if(SoundName != null && mResource.Asset.audios.ContainsKey(SoundName)) {
				mResource.Audio.audioPlay(SoundName);
			}
		}

		return this.panelPostion(pointView);
	}
}
