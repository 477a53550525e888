/*
 * Keeps a scrolling ring of scout entries. init builds one display object for each usable id into
 * mData, repeating the id list until it holds at least five. mView then maps view positions around
 * pointView to clones of those entries. next and prev shift pointView and pointData together, drop
 * the view slot that leaves the window and fill the slot that enters it, renaming and moving the
 * shared object. mData is created only by init, so init must run before any lookup.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Random = UnityEngine.Random;
public class ScoutList : mList {
	/// <summary>
	/// Holds the display object built for one entry, with its transform cached and its click
	/// sprite.
	/// </summary>
	public class ScoutViewData {
		public GameObject obj;
		public Transform tfm;
		public UISprite click;
		public ScoutViewData(GameObject obj, UISprite click){
			this.obj   = obj;
			this.click = click;
			this.tfm   = obj.transform;
		}
	}
	/// <summary>
	/// Pairs an id with its index in mData and the view built for it; clones share that view, so
	/// moving a clone moves the original's object too.
	/// </summary>
	public class ScoutMetaData : mList.MetaData{
		public ScoutViewData item;
		public int number;

		/// <summary>
		/// Concatenating with string.Empty turns a null id into an empty ID.
		/// </summary>
		public ScoutMetaData(string    id, int number){
			this.ID     = string.Empty + id;
			this.number = number;
		}
		public ScoutMetaData(string id, int number, ScoutViewData item){
			this.ID         = id;
			this.number     = number;
			this.item       = item;
		}
		/// <summary>
		/// Copies the ID and number but not the view: the new instance refers to the same
		/// ScoutViewData.
		/// </summary>
		public ScoutMetaData clone{
			get{return new ScoutMetaData(this.ID, this.number, this.item);}
		}
		/// <summary>
		/// Renames and moves the shared object in place and returns this instance, so callers can
		/// chain clone after it.
		/// </summary>
		public ScoutMetaData get(string name, Vector3 pos){
			this.item.obj.name     = name;
			this.item.tfm.localPosition = pos;
			return this;
		}
	}

	public string SoundName;
	private bool onSound = false;
	public PageController controller;
	public GameObject target;
	public List<string> idList;
	/// <summary>
	/// With the default of 3, prevItem and nextItem keep the window at keys pointView - 2 to
	/// pointView + 2, which is five slots.
	/// </summary>
	public static int viewCount = 3;

	/// <summary>
	/// mView is keyed by view position, which can go negative after next; mData is keyed from 0 to
	/// Count - 1 in fill order.
	/// </summary>
	public Dictionary<int, ScoutMetaData> mView;
	public Dictionary<int, ScoutMetaData> mData;

	public ScoutList(PageController controller, GameObject target, List<string> ids){
		this.pointView   = 0;
		this.pointData   = 0;
		this.SoundName      = null;
		this.defaultDesign = new mDesign();
		this.itemDesign    = new mDesign();
		this.grid          = Vector3.zero;
		this.transition = TRANSITION.NONE;
		this.target = target;
		this.controller = controller;
		this.idList = ids;
		// A capacity of viewCount * 2 + 2 is 8 for the default viewCount, above the five slots the
		// window keeps.
		this.mView = new Dictionary<int, ScoutMetaData>(viewCount * 2 + 2);
		this.pointRange = new mRange();
	}

	/// <summary>
	/// Returns one dictionary per mData entry, holding the ID and a load key made by prefixing the
	/// ID with music; an id repeated during init appears once per copy.
	/// </summary>
	public Dictionary<string, object>[] getIDList(){
		Dictionary<string, object> data;
		Dictionary<string, object>[] idList = new Dictionary<string, object>[this.mData.Count];

		int i = 0;
		foreach(KeyValuePair<int, ScoutMetaData> pair in this.mData){
			data = new Dictionary<string, object>(8);
			data.Add("id", pair.Value.ID);
			data.Add("loadkey", "music" + pair.Value.ID);
			idList[i] = data;

			i ++;
		}

		return idList;
	}

	/// <summary>
	/// next steps through nextItem, which lowers both pointers, and prev through prevItem, which
	/// raises them; next(2) is two single steps, each playing the sound when allowed.
	/// </summary>
	public override void next(bool isSound = true) {	next(1, isSound);}
	public override void prev(bool isSound = true) {	prev(1, isSound);}
	public override void next(int num, bool isSound = true) {
		for (int i = 0; i < num; i ++){	nextItem(isSound);}
	}
	public override void prev(int num, bool isSound = true) {
		for (int i = 0; i < num; i ++){	prevItem(isSound);}
	}

	public ScoutMetaData get() 				{return mView[pointView];}
	/// <summary>
	/// Adds point to pointData and passes the sum through the base class range helper, with bounds
	/// 0 and mData.Count, before indexing mData.
	/// </summary>
	public ScoutMetaData get(int point) 	{int number = this.range(pointData + point, 0, mData.Count); return mData[number];}
	public ScoutMetaData getData() 			{return mData[0];}
	public ScoutMetaData getData(int point)	{return mData[point];}
	public ScoutMetaData rand()				{return mData[Random.Range(0, mData.Count - 1)];}

	/// <summary>
	/// Matches on the ID string rather than the integer key, scanning every entry.
	/// </summary>
	public override bool ContainsKey(string ID) {
		foreach (var pair in mData) {if (pair.Value.ID == ID) return true;}
		return false;
	}

	public override void active(bool flag) {
		this.mView[pointView].item.obj.SetActive(flag);
	}

	public override void activeAll(bool flag) {
		foreach(var pair in this.mView){
			pair.Value.item.obj.SetActive(flag);	
		}
	}

	/// <summary>
	/// Compares by ID, so copies of the current id made while filling mData are left untouched
	/// along with the current slot.
	/// </summary>
	public override void activeOther(bool flag) {
		foreach(var pair in this.mView){
			if(pair.Value.ID != this.mView[pointView].ID){
				pair.Value.item.obj.SetActive(flag);
			}
		}
	}

	public override Vector3 init(GameObject settle, mDesign design, Transform parent, Vector3 grid, string soundName) {
		this.onSound = false;
		this.settle    = settle;
		this.parent    = parent;
		this.SoundName = soundName;

		this.mView = new Dictionary<int, ScoutMetaData>(viewCount * 2 + 2);
		this.mData = new Dictionary<int, ScoutMetaData>();
		var num = 0;

		if (this.idList.Count > 0) {
			// The whole id list is repeated until there are at least 5 entries, so the ring always
			// covers the visible slots. If no id is in Setting.Equipment.Data, nothing is added
			// and this loop stops after one pass.
			while (this.mData.Count < 5) {
				foreach (var id in this.idList) {
					if (!Setting.Equipment.Data.ContainsKey(id)) continue;
					// Keys run on across passes: with two usable ids the loop stops after three
					// passes, at keys 0 to 5.
					this.mData.Add(num, new ScoutMetaData(id, num, this.initData(id, num)));
					num ++;
				}
				if (num == 0) break;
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
		// onSound is still false here, so these two steps play no sound even though isSound is
		// true.
		this.prev(true);this.prev(true);

		// Sound is enabled only after the initial layout, so later next and prev calls can play
		// it.
		this.onSound = true;

		return this.reset();
	}

	/// <summary>
	/// Builds one entry's display under parent: a thumbnail with an alternative image, and two
	/// components added to target that load the image keyed as L plus the equipment image and put
	/// it into that thumbnail. It then adds name and text labels turned to Setting.ScoutList.Angle,
	/// and the click sprite.
	/// </summary>
	private ScoutViewData initData(string tmp, int i){
		var obj = mLayout.setObject(string.Empty + tmp, parent, grid * i, mLayout.scale());
		var thumbnail = mLayout.setTexture(Setting.ScoutList.Thumb.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage)).set(obj.transform));
		this.target.AddComponent<LoadImage>().init("L" + Setting.Equipment.Data[tmp].image, LoadImage.getURL(LoadImage.Type.CharactorIcon), "L" + Setting.Equipment.Data[tmp].image, "L" + Setting.Equipment.Data[tmp].image, Setting.ScoutList.Thumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage));
		this.target.AddComponent<SetLoadedImage>().init("L" + Setting.Equipment.Data[tmp].image, thumbnail);

		UILabel label;
		label = mLayout.setLabelWidth(Setting.ScoutList.Title, mLayout.setLabel(Setting.ScoutList.Title.clone.set(Setting.Equipment.Data[tmp].text.name).set(obj.transform)));
		label.transform.localEulerAngles = Setting.ScoutList.Angle;
		label = mLayout.setLabelWidth(Setting.ScoutList.Label, mLayout.setLabel(Setting.ScoutList.Label.clone.set(Setting.Equipment.Data[tmp].text.text).set(obj.transform)));
		label.transform.localEulerAngles = Setting.ScoutList.Angle;

		var click      = mLayout.setSprite(Setting.ScoutList.Select.clone.set(obj.transform).set(UIBasicSprite.Type.Tiled).set(false));
		return new ScoutViewData(obj, click);
	}

	private void create(){
		// The view is a clone that shares the data entry's object, which is renamed to view-data
		// (for example 0-0) and moved to the slot position.
		this.mView[pointView] = mData[pointData].get(string.Format("{0}-{1}", pointView, pointData), this.setPostion(pointView)).clone;
	}
	
	/// <summary>
	/// Steps the window up by one: when pointView goes from 4 to 5, key 2 is dropped and key 7 is
	/// filled if missing, leaving keys 3 to 7.
	/// </summary>
	private Vector3 prevItem(bool isSound = true){
		//ポインタ追加
		pointView++;
		pointData++;

		//方向に応じて適切な更新をだな
		if(this.mView.ContainsKey(pointView - viewCount      )){this.mView.Remove(pointView - viewCount);}
		if(!this.mView.ContainsKey(pointView + (viewCount - 1))){
			// The data index is pointData + 2 run through range, so the new slot shows the entry
			// two ahead of the current one.
			int number = this.range(pointData + (viewCount - 1), 0, this.mData.Count);
			mView[pointView + (viewCount - 1)] = mData[number].get(pointView + (viewCount - 1) + "-" + number, this.setPostion(pointView + (viewCount - 1))).clone;
		}

		// Sound needs both flags, a non-null SoundName and a loaded clip under that name;
		// otherwise the step is silent.
		if(onSound && isSound){
			if(SoundName != null && mResource.Asset.audios.ContainsKey(SoundName)) {
				mResource.Audio.audioPlay(SoundName);
			}
		}

		// The panel position is returned, but next and prev discard it.
		return this.panelPostion(pointView);
	}
	/// <summary>
	/// Mirror of prevItem: when pointView goes from 5 to 4, key 7 is dropped and key 2 is filled
	/// with the entry two before pointData.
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
