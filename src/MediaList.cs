/*
 * Runs a scrolling carousel of media entries. init builds one laid-out GameObject per entry from
 * Setting.Media.Data into mData, keyed 0..Count-1, and fills mView with entries around pointView.
 * The next and prev calls step pointView and pointData together through nextItem and prevItem.
 * Each step drops the view that leaves the window, adds the one that enters, plays the scroll
 * sound once onSound is set, and returns panelPostion for the new point. View entries are clones
 * that share the data entry's MediaViewData, so moving or renaming a view moves that same
 * GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MediaList : mList {
	public class MediaViewData {
		public GameObject obj = null;
		public Transform tfm = null;
		public UISprite click = null;
		/// <summary>
		/// Reads obj.transform at once, so obj must not be null.
		/// </summary>
		public MediaViewData(GameObject obj, UISprite click) {
			this.obj = obj;
			this.click = click;
			this.tfm = obj.transform;
		}
	}
	public class MediaMetaData : mList.MetaData {
		public MediaViewData item = null;
		public int number = 0;
		public MediaMetaData(string id, MediaViewData item)
		: base() {
			// Concatenating with "" turns a null id into an empty string rather than a null ID.
			this.ID = "" + id;
			this.item = item;
		}
		public MediaMetaData(string id)
		: base() {
			this.ID = "" + id;
		}
		/// <summary>
		/// Makes a new wrapper around the same MediaViewData, so no GameObject is copied; number is
		/// not carried over and is 0 in the clone.
		/// </summary>
		public MediaMetaData clone {
			get {
				return new MediaMetaData(ID, item);
			}
		}
		/// <summary>
		/// Renames and moves the shared GameObject, then returns itself so callers can chain clone.
		/// </summary>
		public MediaMetaData get(string name, Vector3 pos) {
			this.item.obj.name = name;
			this.item.tfm.localPosition = pos;
			return this;
		}
	}
	/// <summary>
	/// Sets the window size for prevItem and nextItem: at 3, a step removes the view key three
	/// behind the new point and adds one two ahead.
	/// </summary>
	public static int viewCount = 3;
	public string SoundName = null;
	/// <summary>
	/// Stays false during init so the setup steps make no sound.
	/// </summary>
	bool onSound = false;
	public PageController controller = null;
	/// <summary>
	/// Keys here are view positions and can go negative; mData keys run 0..Count-1.
	/// </summary>
	public Dictionary<int, MediaMetaData> mView = null;
	public Dictionary<int, MediaMetaData> mData = null;
	public MediaList(PageController controller) {
		this.pointView = 0;
		this.pointData = 0;
		this.SoundName = null;
		this.defaultDesign = new mDesign();
		this.itemDesign = new mDesign();
		this.grid = Vector3.zero;
		this.transition = TRANSITION.NONE;
		this.controller = controller;
		this.mView = new Dictionary<int, MediaMetaData>(8);
		this.pointRange = new mRange();
	}
	/// <summary>
	/// Builds one dictionary per mData entry, so an ID that init repeated appears more than once.
	/// </summary>
	public Dictionary<string, object>[] getIDList() {
		Dictionary<string, object>[] list = new Dictionary<string, object>[mData.Count];
		int i = 0;
		foreach (KeyValuePair<int, MediaMetaData> pair in mData) {
			list[i] = new Dictionary<string, object>(8) {
				{ "id", pair.Value.ID },
				{ "loadkey", "music" + pair.Value.ID },
			};
			i++;
		}
		return list;
	}
	public override void next(bool isSound = true) {
		next(1, isSound);
	}
	public override void prev(bool isSound = true) {
		prev(1, isSound);
	}
	public override void next(int num, bool isSound = true) {
		for(int i = 0; i < num; i++) {
			nextItem(isSound);
		}
	}
	public override void prev(int num, bool isSound = true) {
		for(int i = 0; i < num; i++) {
			prevItem(isSound);
		}
	}

	public MediaMetaData get() {
		return mView[pointView];
	}
	public MediaMetaData get(int point) {
		// The offset is relative to pointData, and the result is passed through the base range
		// with bounds 0 and mData.Count before lookup.
		int n = range(pointData + point, 0, mData.Count);
		return mData[n];
	}
	public MediaMetaData getData() {
		return mData[0];
	}
	public MediaMetaData getData(int point) {
		// Uses the key directly, so a point outside 0..Count-1 throws KeyNotFoundException.
		return mData[point];
	}
	public MediaMetaData rand() {
		// The integer Random.Range excludes its upper bound, giving a key from 0 to Count-1, which
		// matches the contiguous keys init assigns.
		return mData[UnityEngine.Random.Range(0, mData.Count)];
	}
	public override bool ContainsKey(string ID) {
		// Matches on the media ID string, not on the integer key, by scanning every entry.
		foreach(KeyValuePair<int, MediaMetaData> pair in mData) {
			if(pair.Value.ID == ID) {
				return true;
			}
		}
		return false;
	}
	public override void active(bool flag) {
		mView[pointView].item.obj.SetActive(flag);
	}
	public override void activeAll(bool flag) {
		foreach(KeyValuePair<int, MediaMetaData> pair in mView) {
			pair.Value.item.obj.SetActive(flag);
		}
	}
	public override void activeOther(bool flag) {
		foreach(KeyValuePair<int, MediaMetaData> pair in mView) {
			// Compares IDs, so any duplicate entry of the current media is also left unchanged.
			if(pair.Value.ID == mView[pointView].ID) {
			} else {
				pair.Value.item.obj.SetActive(flag);
			}
		}
	}

	public override Vector3 init(GameObject settle, mDesign design, Transform parent, Vector3 grid, string soundName) {
		this.onSound = false;
		this.settle = settle;
		this.parent = parent;
		this.SoundName = soundName;
		this.mView = new Dictionary<int, MediaMetaData>(8);
		this.mData = new Dictionary<int, MediaMetaData>();
		int n = 0;
		// Repeats the whole media set until at least five entries exist, so with two media there
		// are six entries (keys 0..5) and duplicates of the same ID appear; an empty
		// Setting.Media.Data stops the loop after one pass with no entries.
		while (mData.Count < 5) {
			foreach(KeyValuePair<string, FixedSetting.Media> pair in Setting.Media.Data) {
				mData.Add(n, new MediaMetaData(pair.Key, initData(n, pair.Key)));
				n++;
			}
			if (n == 0) {
				break;
			}
		}
		this.defaultDesign = design.set(this.parent);
		this.itemDesign = design;
		this.grid = grid;
		this.pointView = 0;
		this.pointData = 0;
		// Places the current entry, twice advances by forward(mData.Count) and places again, then
		// runs prev twice, which calls prevItem and fills view keys ahead; onSound is still false
		// here.
		create();
		forward(mData.Count);
		create();
		forward(mData.Count);
		create();
		prev();
		prev();
		// Enables the scroll sound only after setup is done.
		this.onSound = true;
		return reset();
	}
	MediaViewData initData(int i, string id) {
		// Lays entry i out at grid times i, so with grid (300,0,0) entry 2 sits at (600,0,0).
		GameObject obj = mLayout.setObject(""+id, parent, grid * i, mLayout.scale());
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.MediaList.Background.clone.set(obj.transform)));
		UITexture Image = mLayout.setTexture(Setting.MediaList.Thumb.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)).set(obj.transform));
		// Chooses the Japanese or English image name; the thumbnail starts with the alternative
		// menu image and the added components are given that name and the texture.
		if(mResource.Instance.lang == mResource.Language.Japanese) {
			controller.gameObject.AddComponent<LoadImage>().init(Setting.Media.Data[id].media.imageJP, LoadImage.getURL(LoadImage.Type.ModeImage), Setting.Media.Data[id].media.imageJP, Setting.Media.Data[id].media.imageJP, Setting.MediaList.Thumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage));
			controller.gameObject.AddComponent<SetLoadedImage>().init(Setting.Media.Data[id].media.imageJP, Image);
		} else {
			controller.gameObject.AddComponent<LoadImage>().init(Setting.Media.Data[id].media.imageEN, LoadImage.getURL(LoadImage.Type.ModeImage), Setting.Media.Data[id].media.imageEN, Setting.Media.Data[id].media.imageEN, Setting.MediaList.Thumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage));
			controller.gameObject.AddComponent<SetLoadedImage>().init(Setting.Media.Data[id].media.imageEN, Image);
		}
		mLayout.setLabelWidth(Setting.MediaList.Title, mLayout.setLabel(Setting.MediaList.Title.clone.set(Setting.Media.Data[id].text.name).set(obj.transform)));
		if(!String.IsNullOrEmpty(Setting.MediaEvent.IDsearch(id))) {
			FixedSetting.MediaEvent media = Setting.MediaEvent.Data[Setting.MediaEvent.IDsearch(id)];
			// An entry that is on air gets a mono-tinted thumbnail and an OnAir label.
			if(media.media.OnAirNow()) {
				Image.color = mLayout.color(Setting.ColorSet.Mono.a);
				mLayout.setLabelWidth(Setting.MediaList.OnAir, mLayout.setLabel(Setting.MediaList.OnAir.clone.set(Localization.Get("OnAir")).set(obj.transform)));
			}
		}
		GameObject back = null;
		// The channel box sits 35 units below the entry and the message box 165 units below.
		back = mLayout.setObject(Setting.MediaList.Box.Design.clone.set(new Vector3(0, -35, 0)).set(obj.transform));
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.MediaList.Box.Background.clone.set(back.transform)));
		mLayout.setLabelWidth(1f, Setting.MediaList.Box.Channel, mLayout.setLabel(Setting.MediaList.Box.Channel.clone.set(Setting.Media.Data[id].text.channel).set(back.transform)));
		mLayout.setLabelWidth(1f, Setting.MediaList.Box.ChannelTime, mLayout.setLabel(Setting.MediaList.Box.ChannelTime.clone.set(Setting.Media.Data[id].text.time).set(back.transform)));
		GameObject msg = mLayout.setObject(Setting.MediaList.Box.Design.clone.set(new Vector3(0, -165, 0)).set(obj.transform));
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.MediaList.Box.BackgroundMsg.clone.set(msg.transform)));
		mLayout.setLabel(Setting.MediaList.Box.Message.clone.set(Setting.Media.Data[id].text.text).set(msg.transform));
		UISprite click = mLayout.setSprite(Setting.MediaList.Select.clone.set(obj.transform).set(Setting.ColorSet.Blue.c).set(UIBasicSprite.Type.Tiled).set(false));
		return new MediaViewData(obj, click);
	}
	void create() {
		// Names the object "pointView-pointData", for example "0-0" on the first call.
		mView[pointView] = mData[pointData].get("" + pointView + "-" + pointData, setPostion(pointView)).clone;
	}

	Vector3 prevItem(bool isSound = true) {
		// Moves up; from pointView 0, key -2 is removed if present and key 3 is added unless it
		// already exists, with data from the range-bounded index pointData + 2.
		pointView++;
		pointData++;
		if (mView.ContainsKey(pointView - viewCount)) {
			mView.Remove(pointView - viewCount);
		}
		int newPoint = pointView + (viewCount - 1);
		if (!mView.ContainsKey(newPoint)) {
			int n = range(pointData + (viewCount - 1), 0, mData.Count);
			mView[newPoint] = mData[n].get("" + newPoint + "-" + n, setPostion(newPoint)).clone;
		}
		// Sound needs both flags, a SoundName, and a clip of that name in mResource.Asset.audios.
		if (onSound && isSound) {
			if(SoundName != null) {
				if(mResource.Asset.audios.ContainsKey(SoundName)) {
					mResource.Audio.audioPlay(SoundName);
				}
			}
		}
		return panelPostion(pointView);
	}

	Vector3 nextItem(bool isSound = true) {
		// Moves down; from pointView 0, key 2 is removed and key -3 is added, with data from the
		// range-bounded index pointData - 2.
		pointView--;
		pointData--;
		if (mView.ContainsKey(pointView + viewCount)) {
			mView.Remove(pointView + viewCount);
		}
		int newPoint = pointView - (viewCount - 1);
		if (!mView.ContainsKey(newPoint)) {
			int n = range(pointData - (viewCount - 1), 0, mData.Count);
			mView[newPoint] = mData[n].get("" + newPoint + "-" + n, setPostion(newPoint)).clone;
		}
		if (onSound && isSound) {
			if(SoundName != null) {
				if(mResource.Asset.audios.ContainsKey(SoundName)) {
					mResource.Audio.audioPlay(SoundName);
				}
			}
		}
		return panelPostion(pointView);
	}
}
