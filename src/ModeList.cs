/*
 * Builds a carousel of game modes. init filters the configured mode list into mData, builds a
 * panel for each entry, and fills mView, whose keys are view slots around pointView. next and prev
 * move pointView and pointData together one step at a time, adding the panel that enters the
 * window and removing the one that leaves. They can also play a sound. mData stays null until init
 * runs, so every data accessor depends on init having been called first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModeList : mList {
	
	/// <summary>
	/// prevItem and nextItem add the key viewCount-1 away from pointView and remove the key
	/// viewCount away. With the value 3, the window spans pointView-2 through pointView+2.
	/// </summary>
	public static int  viewCount = 3;
	public string      SoundName;
	
	/// <summary>
	/// Stays false while init positions the window, so the two prev calls made there play no sound.
	/// </summary>
	private bool onSound;
	
	public PageController controller;
	
	/**
	 * 現在のメタデータ
	 */
	public Dictionary<int, ModeMetaData> mView;

	/// <summary>
	/// 全メタデータ
	/// </summary>
	public Dictionary<int, ModeMetaData> mData;

	/**
	 * コンストラクタ
	 */
	public ModeList(PageController controller) {
		pointView     = 0;
		pointData     = 0;
		
		SoundName       = null;
		
		defaultDesign   = default;
		itemDesign      = default;
		grid            = Vector3.zero;
		transition      = TRANSITION.NONE;
		this.controller = controller;
		// init replaces this map; mData is created only in init.
		mView           = new Dictionary<int, ModeMetaData>(8);
		
		pointRange      = default;
		
	}
	public Dictionary<string,object>[] getIDList(){
		Dictionary<string,object>[] data = new Dictionary<string, object>[mData.Count];
		int i = 0;
		foreach (KeyValuePair<int,ModeMetaData> item in mData) {
			// ID is the mode's ToString, so the loadkey is "music" plus the mode name. Entries
			// follow dictionary enumeration order.
			data[i] = new Dictionary<string, object>(8){{"id",item.Value.ID},{"loadkey","music" + item.Value.ID}};
			i ++;
		}
		return data;
	}

	public override void next(bool isSound = true) {

		// Delegates to nextItem, which decrements pointView and pointData.
		next(1, isSound);

	}

	public override void prev(bool isSound = true) {

		// Delegates to prevItem, which increments pointView and pointData.
		prev(1, isSound);

	}

	public override void next(int num, bool isSound = true) {

		for(int i = 0 ; i < num ; i++) {
			nextItem(isSound);
		}

	}

	public override void prev(int num, bool isSound = true) {

		for(int i = 0 ; i < num ; i++) {
			prevItem(isSound);
		}

	}

	/**
	 * 現在選択状態 にある要素を返す
	 */
	public new ModeMetaData get() {
		// Throws KeyNotFoundException if pointView has no view entry.
		return mView[ pointView ];
	}

	/**
	 * 1つ前(マイナス)、1つ先(プラス)って行く感じ
	 */
	public new ModeMetaData get(int point) {
		// The offset is relative to pointData. The base-class range maps the sum onto mData, whose
		// keys run from 0 to Count-1 in insertion order.
		return mData[range( pointData + point, 0, mData.Count )];
	}
	
	/**
	 * 先頭の要素のデータを返す
	 */
	public new ModeMetaData getData() {
		return mData[0];
	}

	/**
	 * 指定した番号の要素のデータを返す
	 */
	public new ModeMetaData getData(int point) {
		return mData[point];
	}

	/**
	 * ランダムに要素を返す
	 */
	public new ModeMetaData rand() {
		// The integer Random.Range excludes its upper bound, so the result is always an existing
		// key from 0 to Count-1.
		return mData[ Random.Range( 0, mData.Count ) ];
	}
	
	/**
	 * IDでサーチ
	 */
	public override bool ContainsKey(string ID) {
		
		// A linear scan that compares each entry's ID, which is the mode's ToString.
		foreach ( KeyValuePair<int, ModeMetaData> data in mData ) {
			if( data.Value.ID == ID ) {
				return true;
			}
		}
		
		return false;
		
	}
	
	// 表示非表示
	public override void active(bool flag) {
		mView[ pointView ].item.obj.SetActive(flag);
	}
	
	// 表示非表示
	public override void activeAll(bool flag) {
		foreach ( KeyValuePair<int, ModeMetaData> data in mView ) {
			data.Value.item.obj.SetActive(flag);
		}
	}
	
	// 表示非表示
	public override void activeOther(bool flag) {
		foreach ( KeyValuePair<int, ModeMetaData> data in mView ) {
			// Entries that share the current ID are left alone too, which includes repeated modes.
			if( data.Value.ID != mView[ pointView ].ID ) {
				data.Value.item.obj.SetActive(flag);
			}
		}
	}

	/**
	 * アイテム初期化
	 */
	public override Vector3 init(GameObject settle, mDesign design, Transform parent, Vector3 grid, string soundName) {
		
		onSound = false;
		
		this.settle   = settle;
		this.parent   = parent;
		SoundName     = soundName;

		mView = new Dictionary<int, ModeMetaData>(8);
		mData = new Dictionary<int, ModeMetaData>();

		#region 初期化
		// The outer loop repeats the whole filtered list until mData holds at least five entries,
		// with count as sequential keys. If three modes pass the filter, two passes give six
		// entries, with repeated modes each getting their own panel.
		for (int i = 0,count = 0; mData.Count < 5; i++){
			for(int j = 0; j < Setting.Play.ModeList.Length; j++){
				// During the tutorial, the event list, tower, media, Col and practice modes are
				// skipped. Outside it, VS is skipped.
				if (TutorialController.isTutorial()) {
					if (Setting.Play.ModeList [j] == ModeData.Mode.Play_EventList) {
						continue;
					}
				} else {
					if (Setting.Play.ModeList [j] == ModeData.Mode.Play_VS_MusicSelect) {
						continue;
					}
				}
				if (TutorialController.isTutorial()) {
					if (Setting.Play.ModeList [j] == ModeData.Mode.Play_Tower_MapSelect) {
						continue;
					}
				}
				if (TutorialController.isTutorial()) {
					if (Setting.Play.ModeList [j] == ModeData.Mode.Play_Media_Menu) {
						continue;
					}
				}
				// Media menu is skipped in every case.
				if (Setting.Play.ModeList [j] == ModeData.Mode.Play_Media_Menu) {
					continue;
				}
				// Demo mode removes event, tower, practice, VS and media.
				if (mResource.Instance.scene.DemoMode && (Setting.Play.ModeList[j] == ModeData.Mode.Play_EventList || Setting.Play.ModeList[j] == ModeData.Mode.Play_Tower_MapSelect || Setting.Play.ModeList[j] == ModeData.Mode.Play_Practice_MusicSelect || Setting.Play.ModeList[j] == ModeData.Mode.Play_VS_MusicSelect ||Setting.Play.ModeList[j] == ModeData.Mode.Play_Media_Menu)){
					continue;
				}
				if (TutorialController.isTutorial()) {
					if (Setting.Play.ModeList [j] == ModeData.Mode.Play_Col_ModeSelect) {
						continue;
					}
				}
				if (TutorialController.isTutorial()) {
					if (Setting.Play.ModeList [j] == ModeData.Mode.Play_Practice_MusicSelect) {
						continue;
					}
				}
				// The index j is also used for ModeImage and ModeLabel, so those arrays must line
				// up with ModeList.
				mData.Add(count, new ModeMetaData(Setting.Play.ModeList[j], initData(j)));
				count++;
			}
		}
		#endregion
		
		defaultDesign = design.set(this.parent);

		itemDesign    = design;

		this.grid = grid;

		pointView = 0;
		pointData = 0;

		// create places the current data panel at view key 0, interleaved with the base class's
		// forward. The two muted prev calls then raise pointView and pointData by two.
		create();
		forward(mData.Count);
		create();
		forward(mData.Count);
		create();
		prev(true);
		prev(true);

		onSound = true;

		return reset();

	}


	private ModeViewData initData(int i) {
		// The panel is named after its list index and offset by grid times that index under
		// parent.
		GameObject obj = mLayout.setObject(Setting.ModeList.Panel.clone
			.set( "" + i )
			.set( parent )
			.set( grid * i )
		);
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.ModeList.Background.clone
			.set( obj.transform )
		));
		UITexture  image = mLayout.setTexture(Setting.ModeList.Thumb.clone
			.set( mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage) )
			.set( obj.transform )
		);
		// Each call adds a LoadImage to the controller's GameObject, keyed by ModeImage[i] with
		// the menu alternative image as a fallback. SetLoadedImage receives the same key together
		// with the thumbnail texture.
		this.controller.gameObject.AddComponent<LoadImage>().init(
			Setting.Play.ModeImage[i],
			LoadImage.getURL(LoadImage.Type.ModeImage),
			Setting.Play.ModeImage[i],
			Setting.Play.ModeImage[i],
			Setting.ModeList.Thumb.scale,
			null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)
		);
		this.controller.gameObject.AddComponent<SetLoadedImage>().init(Setting.Play.ModeImage[i],image);
		mLayout.setLabelWidth(Setting.ModeList.Title, mLayout.setLabel(Setting.ModeList.Title.clone
			.set( obj.transform )
			.set( Localization.Get(Setting.Play.ModeLabel[i]) )
		));
		UISprite click = mLayout.setSprite(Setting.ModeList.Select.clone
			.set( obj.transform )
			.set( UIBasicSprite.Type.Tiled )
			.set( false )
		);

		return new ModeViewData( obj, click );
	}


	/**
	 * 物を作る
	 */
	private void create() {
		// The view name has the form "view-data", for example "0-0". get moves the shared panel,
		// and clone wraps it in a new entry.
		mView[pointView] = mData[ pointData ].get(pointView + "-" + pointData, setPostion(pointView)).clone;
	}

	
	/**
	 * 前に戻る
	 */
	private Vector3 prevItem(bool isSound=true) {

		// For example, when pointView goes from 0 to 1, key -2 is removed and key 3 is filled from
		// data index range(pointData+2) if it is absent.
		pointView ++;
		pointData ++;
		
		if( mView.ContainsKey( pointView - viewCount ) ) {
			mView.Remove ( pointView - viewCount );
		}

		if( !mView.ContainsKey( pointView + viewCount - 1 ) ) {
			int point = range(pointData + viewCount - 1, 0, mData.Count );
			mView[ pointView + viewCount - 1 ] = mData[point].get(pointView + viewCount - 1 + "-" + point, setPostion(pointView + viewCount - 1)).clone;
		}

		// Sound plays only after init, when requested, and only if SoundName is set and that clip
		// is loaded.
		if( onSound && isSound && SoundName != null && mResource.Asset.audios.ContainsKey( SoundName ) ) {
			mResource.Audio.audioPlay( SoundName );
		}
		// The public next and prev methods discard this position.
		return panelPostion( pointView );
		
	}
	

	/**
	 * 次に進む
	 */
	private Vector3 nextItem(bool isSound=true) {

		// For example, when pointView goes from 0 to -1, key 2 is removed and key -3 is filled
		// from range(pointData-2).
		pointView --;
		pointData --;
		
		if( mView.ContainsKey( pointView + viewCount ) ) {
			mView.Remove ( pointView + viewCount );
		}

		if( !mView.ContainsKey( pointView - ( viewCount - 1 ) ) ) {
			int point = range(pointData - (viewCount - 1) , 0, mData.Count );
			mView[ pointView - ( viewCount - 1 ) ] = mData[ point ].get( pointView - ( viewCount - 1 ) + "-" + point, setPostion( pointView - ( viewCount - 1 ) ) ).clone;
		}
		
		if( onSound && isSound && SoundName != null && mResource.Asset.audios.ContainsKey( SoundName ) ) {
			mResource.Audio.audioPlay( SoundName );
		}
		return panelPostion( pointView );
		
	}

	

	// ViewData
	public class ModeViewData {

		public GameObject    obj;
		public UISprite click;
		public Transform     tfm;

		// コンストラクタ
		public ModeViewData(GameObject obj, UISprite click) {
			this.obj    = obj;
			this.click  = click;
			// The transform is cached so get can move the panel directly.
			tfm         = obj.transform;
		}
	}
	
	
	/**
	 * メタデータクラス
	 */
	public class ModeMetaData : mList.MetaData {

		public ModeViewData   item;
		public ModeData.Mode   data;

		/// <summary>
		/// This constructor leaves item null, so calling get on the result would throw.
		/// </summary>
		public ModeMetaData(ModeData.Mode data) {

			this.data = data;
			ID        = data.ToString();

		}
		
		
		/**
		 * コンストラクタ
		 */
		public ModeMetaData(ModeData.Mode data, ModeViewData item) {

		this.data = data;
			ID        = data.ToString();
			this.item = item;

		}


		/**
		 * 自身のクローンを作成する
		 */
		public ModeMetaData clone {

			get {

				// The new wrapper shares the same ModeViewData, so every clone moves the same
				// GameObject.
				return new ModeMetaData(data, item);

			}

		}

		/**
		 * 初期化する
		 */
		public ModeMetaData get(string name, Vector3 pos) {

			// This changes the shared panel and returns the same instance.
			item.obj.name      = name;
			item.tfm.localPosition = Setting.ModeList.Panel.position + pos;

			return this;

		}

	}
}
