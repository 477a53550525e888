using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/**
 * Mobage gamelib Util classes and structs
 * 
 */


/**
 * 動的ロード用データ定義用
 *
 */
public struct mLoadDefine
{
	public enum LoadType
	{
		Value,
		List,
		Dict
	}
	/**
	 * 名称
	 * 
	 */
	public string name;
	
	/**
	 * タイプ
	 * 
	 * Struct型の場合 Vector3 Color
	 *   の場合はaramSizeをVector3.sizeなどで入力
	 * 
	 */
	public System.Type type;
	
	/**
	 * 読み込み配列サイズ
	 * 
	 * 
	 */
	public int arraySize; 
	
	/***
	 * 再帰定義
	 */
	public mLoadDefine[] child;
	
	/**
	 * 内部データ型
	 * 
	 */
	public LoadType loadType;
	
	/**
	 * 初期化フラグ
	 * 
	 */
	public bool isInit;
	
	/**
	 * 単一の値用
	 * 
	 */
	public mLoadDefine(string name, System.Type type)
	{
		isInit = true;
		this.name = name;
		this.type = type;
		this.loadType = LoadType.Value;
		this.arraySize = 0;
		this.child = null;
	}
	
	/**
	 * Dictionary用
	 * 
	 */
	public mLoadDefine(string name, System.Type type, mLoadDefine[] child)
	{
		isInit = true;
		this.name = name;
		this.type = type;
		this.arraySize = 0;
		// Only the exact type Dictionary<object, object> is treated as a dictionary; any other
		// type falls back to a single value and the child definitions are dropped.
		if (type != typeof(Dictionary<object, object>)) {
			this.loadType = LoadType.Value;
			this.child = null;
		} else {
			this.loadType = LoadType.Dict;
			this.child = child;
		}
	}
	
	/**
	 * List用
	 * 
	 */
	public mLoadDefine(string name, System.Type type, int arraySize, mLoadDefine[] child)
	{
		isInit = true;
		this.name = name;
		this.type = type;
		// Only the exact type List<object> is treated as a list; other types drop the array size
		// and children.
		if (type != typeof(List<object>)) {
			this.loadType = LoadType.Value;
			this.arraySize = 0;
			this.child = null;
		} else {
			this.loadType = LoadType.List;
			this.arraySize = arraySize;
			this.child = child;
		}
	}
	
	/**
	 * 読み込みデータのチェック
	 * 
	 * @param IDictionary data
	 * @param mLoadDefine loadDefine
	 * @param string key
	 * @return bool
	 */
	public static bool chk(IDictionary data, mLoadDefine loadDefine, string key)
	{
		// Fails unless the named entry exists, is non-null and has exactly the declared runtime
		// type; subclasses do not match.
		if (data == null || !data.Contains(loadDefine.name) || data[loadDefine.name] == null || data[loadDefine.name].GetType() != loadDefine.type) {
			return false;
		}
		if (loadDefine.loadType == LoadType.List) {
			foreach (mLoadDefine define in loadDefine.child) {
				// Each child definition is checked against the whole list, so every element must
				// satisfy every child definition.
				if (!chk((IList) data[loadDefine.name], loadDefine.arraySize, define, key)) {
					return false;
				}
			}
		}
		if (loadDefine.loadType == LoadType.Dict) {
			foreach (mLoadDefine define in loadDefine.child) {
				if (!chk((IDictionary) data[loadDefine.name], define, key)) {
					return false;
				}
			}
		}
		return true;
	}

	/**
	 * IListの場合のチェック
	 * 
	 */
	public static bool chk(IList data, int arraySize, mLoadDefine loadDefine, string key)
	{
		// The list must have at least arraySize elements; longer lists pass.
		if (data == null || data.Count < arraySize) {
			return false;
		}
		if (loadDefine.loadType == LoadType.Value) {
			for (var i = 0; i < data.Count; ++i) { // Array or List
				// Elements must not be null, as GetType is called on each element.
				if (data[i].GetType() != loadDefine.type) {
					return false;
				}
			}
		}
		if (loadDefine.loadType == LoadType.List) {
			for (var i = 0; i < data.Count; ++i) { // Array or List
				if (data[i].GetType() != loadDefine.type) {
					return false;
				}
				// Nested lists and dictionaries use only the first child definition.
				if (!chk((IList) data[i], loadDefine.arraySize, loadDefine.child[0], key)) {
					return false;
				}
			}
		}
		if (loadDefine.loadType == LoadType.Dict) {
			for (var i = 0; i < data.Count; ++i) { // Array or List
				if (data[i].GetType() != loadDefine.type) {
					return false;
				}
				if (!chk((IDictionary) data[i], loadDefine.child[0], key)) {
					return false;
				}
			}
		}
		return true;
	}

	public bool isSet()
	{
		return this.isInit;
	}
}

/**
 * mLoad用のデータ型
 * 
 */
public struct mAtlas
{
	public Dictionary<string, Sprite> data;
	
	private bool isInit;
	private string top;
	
	/**
	 * 初期化
	 * 
	 * @param Sprite[] sprites 読み込んだスプライトの一覧
	 */
	public mAtlas(Sprite[] sprites)
	{
		top = null;
		data = new Dictionary<string, Sprite>();
		this.isInit = false;
		// An empty or null sprite set leaves the atlas unset, so get returns null.
		if (sprites == null || sprites.Length < 1) {
			return;
		}
		this.isInit = true;
		foreach (Sprite sprite in sprites) {
			// On duplicate sprite names, the first sprite is kept.
			if (data.ContainsKey(sprite.name)) {
				continue;
			}
			data.Add(sprite.name, sprite);
			// top ends as the last unique sprite name and serves as the fallback for unknown keys.
			top = sprite.name;
		}
	}
	
	/**
	 * Resourcesから読み込み
	 * 
	 * @param string path 読み込むスプライトパス
	 * @return @see mAtlas の初期化した値
	 */
	public static mAtlas Load(string path)
	{
		if (string.IsNullOrEmpty(path)) {
			// An empty path returns a default atlas whose data is null and which reports unset.
			return default(mAtlas);
		}
		return new mAtlas(Resources.LoadAll<Sprite>(path));
	}
	
	/**
	 * 取得
	 * 
	 * @param string key スプライトキー
	 * @return Sprite
	 */
	public Sprite get(string key)
	{
		if (!this.isSet() || string.IsNullOrEmpty(key)) {
			return null;
		}
		if (!this.data.ContainsKey(key)) {
			// An unknown key returns the fallback sprite instead of null.
			return this.data[top];
		}
		return this.data[key];
	}
	
	/***
	 * 一覧から取得
	 *
	 * @param string atlas アトラス名
	 * @param string key スプライトキー
	 * @return Sprite
	 */
	public static Sprite Get(string atlas, string key)
	{
		return mResource.Component.getAtlas(atlas).get(key);
	}
	
	/**
	 * 指定したアトラスの一覧をDictionaryで返す
	 * 
	 * @param string atlas アトラス名
	 * @return Dictionary<string, Sprite>
	 */
	public static Dictionary<string, Sprite> List(string atlas)
	{
		return mResource.Component.getAtlas(atlas).data;
	}
	
	/**
	 * dispose (unload)
	 */
	public void Dispose()
	{
		// Values are copied to an array first so the dictionary is not enumerated while assets
		// unload.
		Sprite[] images = new List<Sprite>(this.data.Values).ToArray();
		for (var i = images.Length - 1; i >= 0; --i) {
			Resources.UnloadAsset(images[i]);
		}
		this.data.Clear();
		images = null;
		this.data = null;
		this.isInit = false;
		this.top = null;
	}
	
	public bool isSet()
	{
		return this.isInit;
	}
}

/**
 * min - max の値を持つstruct
 * 
 */
public struct mRange
{
	public int min;
	public int max;
	
	public bool isInit;
	
	/**
	 * @param int min
	 * @param int max
	 */
	public mRange(int min, int max)
	{
		isInit = true;
		// Arguments given in reverse order are swapped, so min is never greater than max.
		if (max < min) {
			this.min = max;
			this.max = min;
		} else {
			this.min = min;
			this.max = max;
		}
	}
	
	public mRange clone
	{
		get {
			return new mRange(this.min, this.max);
		}
	}
	
	public bool isSet()
	{
		return this.isInit;
	}
}

/**
 * 開始・終了の時間を保持するstruct
 *
 */
public struct mTime
{
	public double start; //!< start time
	public double end; //!< end time
	public double animation; //!< animation duration time
	public double wait; //!< animation wait time
	
	public bool isInit;
	
	/**
	 * @param double start
	 * @param double end
	 */
	public mTime(double start, double end)
	{
		isInit = true;
		this.animation = 0.0;
		this.wait = 0.0;
		this.start = start;
		this.end = end;
	}

    /**
	 * @param double start
	 * @param double end
	 * @param animation アニメーションの適用時間
	 * @param wait アニメーション開始までのインターバル
	 */
	public mTime(double start, double end, double animation, double wait)
	{
		isInit = true;
		this.start = start;
		this.end = end;
		this.animation = animation;
		this.wait = wait;
	}
	
	/**
	 * 値をセットする
	 *
	 * @param double start
	 * @param double end
	 * @return TimeStruct
	 */
	public mTime set(double start, double end)
	{
		isInit = true;
		this.start = start;
		this.end = end;
		return this;
	}
	
	/**
	 * 値をセットする
	 *
	 * @param double start
	 * @param double end
	 * @param animation アニメーションの適用時間
	 * @param wait アニメーション開始までのインターバル
	 * @return TimeStruct
	 */
	public mTime set(double start, double end, double animation, double wait)
	{
		isInit = true;
		this.start = start;
		this.end = end;
		this.animation = animation;
		this.wait = wait;
		return this;
	}
	
	/**
	 * startとendに引数で指定した時間を加算する
	 *
	 * @param float time 微調整したい時間
	 */
	public void offset(double time)
	{
		this.start += time;
		this.end += time;
	}
	
	/**
	 * startとendの差を返す
	 */
	public double duration()
	{
		return this.end - this.start;
	}
	
	/**
	 * クローンを返す
	 * 
	 * @param mTime time
	 * @return mTime clone
	 * 
	 */
	public static mTime instance(mTime time)
	{
		return new mTime(time.start, time.end, time.animation, time.wait);
	}
	
	/**
	 * 初期化状態をチェックする
	 * 
	 * @return 初期化されているかの値
	 * 
	 */
	public bool isSet()
	{
		return this.isInit;
	}
}

/**
 * 
 * 座標ごとの開始・終了時間を保持するstruct
 */
public struct mTimePosition
{
	public mTime time;
	public Vector3 start;
	public Vector3 end;
	
	public bool isInit;
	
	public mTimePosition(Vector3 start, Vector3 end)
	{
		isInit = true;
		this.time = default(mTime);
		this.start = start;
		this.end = end;
	}
	
	public mTimePosition(mTime time, Vector3 start, Vector3 end)
	{
		isInit = true;
		this.time = time;
		this.start = start;
		this.end = end;
	}
	
	public bool isSet()
	{
		return this.isInit;
	}
}

/**
 * ドラッグの座標状態を保持するstruct
 *
 */
public struct mDrag
{
	/**
	 * ドラッグ開始時間
	 */
	public double timeOffset;

	/**
	 * ドラッグの移動更新距離 * 
	 */
	public Vector3 moveOffset;
	
	/**
	 * ドラッグの総移動距離 
	 */
	public Vector3 sequenceOffset;
	
	/**
	 * ドラッグの移動座標
	 */
	public Vector3 position;
	
	/**
	 * 初期化フラグ
	 */
	public bool isInit;
	/**
	 * 移動を開始したかのフラグ
	 */
	public bool isStarted;
	
	/**
	 * 初期化
	 */
	public mDrag(bool flag)
	{
		isStarted = false;
		isInit = flag;
		timeOffset = 0.0;
		moveOffset = Vector3.zero;
		sequenceOffset = Vector3.zero;
		position = Vector3.zero;
	}
	
	/**
	 * 初期位置を設定する
	 *
	 * @param Vector3 defaultPosition
	 */
	public mDrag(Vector3 defaultPosition)
	{
		isStarted = false;
		isInit = true;
		timeOffset = 0.0;
		position = defaultPosition;
		moveOffset = Vector3.zero;
		sequenceOffset = Vector3.zero;
	}
	
	/**
	 * 初期位置と潤歩位置を設定
	 *
	 * @param Vector3 defaultPosition 初期位置
	 * @param Vector3 sequenceOffset 状態更新座標
	 */
	public mDrag(Vector3 defaultPosition, Vector3 sequenceOffset)
	{
		isStarted = false;
		isInit = true;
		timeOffset = 0.0;
		position = defaultPosition;
		moveOffset = Vector3.zero;
		this.sequenceOffset = sequenceOffset;
	}
	
	/**
	 * ドラッグ状態のX座標を取る
	 *
	 * @param float x
	 * @return float
	 */
	public float dragX(float x)
	{
		return position.x = (mLayout.adjustX() * x) - moveOffset.x + sequenceOffset.x;
	}
	
	/**
	 * ドラッグ状態のY座標を取る
	 *
	 * @param float x
	 * @return float
	 */
	public float dragY(float y)
	{
		// The Y result adds sequenceOffset.y.
		return position.y = (mLayout.adjustY() * y) - moveOffset.y + sequenceOffset.y;
	}
	
	/**
	 * ドラッグ状態のXY座標を取る
	 *
	 * @param Vector3 position
	 * @return Vector3
	 */
	public Vector3 drag(Vector3 position)
	{
		position = new Vector3((mLayout.adjustX() * position.x) - moveOffset.x + sequenceOffset.x, (mLayout.adjustY() * position.y) - moveOffset.y + sequenceOffset.y, position.z);
		return position;
	}
	
	/*
	 * ドラッグ状態のX座標を取る
	 *
	 * @param float x
	 * @param x座標Min
	 * @param x座標Max
	 * @return float
	 */
	public float dragRangeX(float x, double Min, double Max)
	{
		// The range variants ignore sequenceOffset and clamp the result between Min and Max.
		return position.x = (float) mUtil.range((mLayout.adjustX() * x) - moveOffset.x, Min, Max);
	}
	
	/**
	 * ドラッグ状態のY座標を取る
	 *
	 * @param float y
	 * @param y座標Min
	 * @param y座標Max
	 * @return float
	 */
	public float dragRangeY(float y, double Min, double Max)
	{
		return position.y = (float) mUtil.range((mLayout.adjustY() * y) - moveOffset.y, Min, Max);
	}
	
	/**
	 * 時間をセットする
	 *
	 * @param double time
	 */
	public void setOffset(double time)
	{
		timeOffset = time;
	}
	
	/**
	 * ドラッグの更新開始
	 * 
	 * 
	 * @param Vector3 pressPosition
	 */
	public void OnPress(Vector3 pressPosition)
	{
		// Stores the distance between the scaled press point and the current position, so later
		// drag calls keep the grab point under the finger.
		moveOffset = new Vector3((mLayout.adjustX() * pressPosition.x) - position.x, (mLayout.adjustY() * pressPosition.y) - position.y, position.z);
	}
	
	/**
	 * 初期位置をリセット
	 *
	 * @param Vector3 defaultPosition
	 */
	public void reset(Vector3 defaultPosition)
	{
		this.isStarted = false;
		this.position = defaultPosition;
		this.moveOffset = Vector3.zero;
		this.sequenceOffset = Vector3.zero;
	}
	
	/***
	 * 初期位置と状態更新座標を設定してリセット
	 *
	 * @param Vector3 defaultPosition
	 * @param Vector3 sequenceOffset
	 */
	public void reset(Vector3 defaultPosition, Vector3 sequenceOffset)
	{
		this.isStarted = false;
		this.position = defaultPosition;
		this.moveOffset = Vector3.zero;
		this.sequenceOffset = sequenceOffset;
	}
	
	/***
	 * 初期化状態をチェックする
	 *
	 * @return bool
	 */
	public bool isSet()
	{
		return this.isInit;
	}
}

/***
 * TempoのStruct
 * 
 */
public class mTempo
{
	/***
	 * @var mTempoItem データ
	 *
	 */
	public struct mTempoItem
	{
		public int tempo;
		public long tick;
		public float time;
		public bool isSet;
		/***
		 * Tick毎のテンポクラス生成
		 * @param long tick
		 * @param int tempo
		 * @param float time
		 */
		public mTempoItem(long tick, int tempo, float time)
		{
			this.isSet = true;
			this.tick = tick;
			this.tempo = tempo;
			this.time = time;
		}
	}
	
	private int pointer;
	
	public bool isInit;
	
	public int value = 120;
	
	private mTempoItem itemTmp;
	
	public BetterList<mTempoItem> tempo;
	
	/***
	 * 初期化
	 *
	 */
	public mTempo()
	{
		this.isInit = true;
		this.itemTmp = default(mTempoItem);
		this.tempo = new BetterList<mTempoItem>();
		this.pointer = 0;
	}
	
	/**
	 * 値を入れる
	 */
	public void set(long tick, int tempo)
	{
		// While entries are being added, pointer counts them, so pointer - 1 is the last added
		// entry. Call start() after loading so pointer tracks playback again.
		if (this.pointer > 0) {
			this.tempo.Add(new mTempoItem(tick, tempo, this.calcStartTime(tick)));
		} else {
			// The first entry has no predecessor, so its start time is its own tick converted at
			// its own tempo; an entry at tick 0 starts at 0 seconds.
			this.tempo.Add(new mTempoItem(tick, tempo, Tick2Time(tick, tempo)));
		}
		this.pointer++;
	}
	
	private float calcStartTime(long tick)
	{
		if (this.pointer <= 0) {
			return 0;
		}
		// Start time of a tempo change is the previous entry's start time plus the ticks since
		// that entry, played at the previous entry's tempo. Entries must therefore be added in
		// ascending tick order.
		return this.tempo[this.pointer - 1].time + Tick2Time(tick - this.tempo[this.pointer - 1].tick, this.tempo[this.pointer - 1].tempo);
	}
	
	/**
	 * Tickから時間を出す
	 */
	private float getTime(long tick, int tempo)
	{
		if (this.pointer > 0) {
			return this.tempo[this.pointer].time + Tick2Time(tick - this.tempo[this.pointer].tick, tempo);
		}
		return Tick2Time(tick, tempo);
	}
	
	/**
	 * オフセットの位置を取得する
	 * @param int offset
	 * @return mTempoItem
	 */
	public mTempoItem get(int offset)
	{
		// The index is clamped to the range 0 to size; whether size itself can come back depends
		// on mUtil.range.
		return this.tempo[mUtil.range(this.pointer + offset, 0, tempo.size)];
	}
	
	/**
	 * 指定Tick時の値をを取得
	 * @return mTempoItem
	 */
	public mTempoItem get(long tick)
	{
		for (int i = 0; i < this.tempo.size; i++) {
			// Walks the list in order and keeps the last entry whose tick is at or before the
			// requested tick. itemTmp persists between calls, so a leftover value can be returned
			// on the first loop pass.
			if (this.itemTmp.isSet && this.itemTmp.tick <= tick) {
				if (this.tempo[i].tick > tick) {
					return this.itemTmp;
				}
			}
			this.itemTmp = this.tempo[i];
		}
		return this.itemTmp;
	}
	
	/**
	 * 現在の値を取得
	 * @return mTempoItem
	 */
	public mTempoItem get()
	{
		return this.tempo[mUtil.range(this.pointer, 0, this.tempo.size)];
	}
	
	/**
	 * 位置とオフセット指定した値を取得する
	 * @param int offset 現在の位置を起点にオフセットする数値
	 * @param int tempo 値がなかったときに使われるtempo
	 * @return mTempoItem テンポ
	 */
	public mTempoItem get(int offset, int tempo)
	{
		if (this.tempo.size <= 0) {
			return new mTempoItem(0, tempo, 0F);
		}
		return this.tempo[mUtil.range(this.pointer + offset, 0, this.tempo.size)];
	}
	
	/**
	 * 時間、テンポを初期状態にする
	 */
	public void start()
	{
		this.pointer = 0;
	}
	
	/**
	 * 時間、テンポの更新
	 */
	public void update(float time)
	{
		// A time at or below zero rewinds to the first entry, such as when playback restarts.
		if (time <= 0) {
			this.start();
		}
		// Moves forward at most one entry per call, so a jump past several tempo changes takes
		// several calls to catch up.
		if (this.tempo.size > this.pointer + 1) {
			if (this.tempo[this.pointer + 1].time <= time) {
				this.pointer++;
			}
		}
	}
	
	/**
	 * Timeから現在Tickを算出
	 */
	public long nowTick(float time)
	{
		if (this.pointer > 0) {
			// Ticks are counted from the current entry's tick plus elapsed time converted at that
			// entry's tempo. This needs the pointer to have been advanced by update() for the
			// given time.
			return this.tempo[this.pointer].tick + Time2Tick(time - this.tempo[this.pointer].time, this.tempo[this.pointer].tempo);
		}
		return Time2Tick(time, this.tempo[this.pointer].tempo);
	}
	/**
	 * Timeから現在Tickを小数点まで算出
	 */
	public float nowTickFloat(float time)
	{
		if (this.pointer > 0) {
			return this.tempo[this.pointer].tick + Time2Tick(time - this.tempo[this.pointer].time, this.tempo[this.pointer].tempo);
		}
		return Time2Tick(time, this.tempo[this.pointer].tempo);
	}
	
	/**
	 * TickからTime
	 */
	public float time(long tick)
	{
		mTempoItem item = this.get(tick);
		return item.time + Tick2Time(tick - item.tick, item.tempo);
	}
	
	/**
	 * Tickから時間を計算する
	 * 
	 * @param long tick
	 * @param int tempo
	 * @return float 時間
	 */
	public static float Tick2Time(long tick, int tempo)
	{
		// One beat is 480 ticks, so seconds = tick * 60 / (tempo * 480). Example: tick 960 at
		// tempo 120 gives 960 * 60 / 57600 = 1.0 second.
		return (float) tick * 60.0F / ((float) tempo * 480.0F);
	}
	
	/**
	 * 時間からTickを計算する
	 * 
	 * @param float time
	 * @param int tempo
	 * @return long tick
	 */
	public static long Time2Tick(float time, int tempo)
	{
		// Inverse of Tick2Time, truncated toward zero by the long cast. Example: 1.0 second at
		// tempo 120 gives 1.0 * 57600 / 60 = 960 ticks.
		return (long) (time * ((float) tempo * 480.0F) / 60.0F);
	}
	
	/**
	 * isInitをチェックする
	 * 
	 * @return bool
	 */
	public bool isSet()
	{
		return this.isInit && this.tempo.size > 0;
	}
}

/**
 * アニメーションのステータスなどを保持するキューの考える
 */
public class mStatus
{
	/**
	 * 対象の設定状態
	 */
	public enum Type
	{
		Local,
		Global,
		Animation,
		Destroy,
		Error
	}
	
	/**
	 * タイプ
	 */
	private Type type;
	/**
	 * 存在
	 */
	private bool InDestroy;
	/**
	 * アニメーションステータスリスト
	 */
	private List<string> listAnimation = new List<string>(16);
	/**
	 * ローカル状態リスト
	 */
	private Dictionary<string, bool> listLocal = new Dictionary<string, bool>(16);
	/**
	 * グローバル状態リスト
	 */
	private Dictionary<string, bool> listGlobal = new Dictionary<string, bool>(8);
	/**
	 * エラー状態リスト
	 */
	private Dictionary<string, string> listError = new Dictionary<string, string>(8);
	
	/**
	 * 値を入れる（ローカル）
	 * 
	 * @param string name 
	 * @see mStatus.set(string name, bool status = true, Type type = Type.Local)
	 */
	public void set(string name)
	{
		this.set(name, true, Type.Local);
	}
	
	/**
	 * 値を入れる
	 * 
	 * @param Type type 対象のStatus型指定
	 * @see mStatus.set(string name, bool status = true, Type type = Type.Local)
	 */
	public void set(Type type)
	{
		if (type == Type.Destroy) {
			InDestroy = true;
		}
	}
	
	/**
	 * status切り替えを実行する
	 * 
	 * @param string type 対象のステータス型名
	 * @see mStatus.set(string name, bool status = true, Type type = Type.Local)
	 */
	public void set(string name, Type type)
	{
		this.set(name, true, type);
	}

	/**
	 * 値を入れる
	 * 
	 * @param string name ステータス名
	 * @param bool status ステータスの値
	 * @see mStatus.set(string name, bool status = true, Type type = Type.Local)
	 */
	public void set(string name, bool status)
	{
		this.set(name, status, Type.Local);
	}

	/**
	 * 値を保持する
	 *
	 * @param string name ステータスキー
	 * @param bool status 状態フラグ
	 * @param Type type ステータス型 Local / Global / Animation
	 */
	public void set(string name, bool status, Type type)
	{
		if (type == Type.Destroy) {
			InDestroy = status;
		} else if (type == Type.Animation && !listAnimation.Contains(name)) {
			listAnimation.Add(name);
		} else if (type == Type.Global) {
			listGlobal[name] = status;
		} else {
			listLocal[name] = status;
		}
	}
	
	/**
	 * エラー登録
	 * 
	 * @param string id エラーID
	 * @param string msg エラー用メッセージ
	 */
	public void error(string id, string msg)
	{
		listError[id] = msg;
	}

	
	/**
	 * 値を破棄する
	 * 
	 * @param Type type タイプ
	 */
	public void unset(Type type)
	{
		if (type == Type.Destroy) {
			InDestroy = false;
		}
	}
	
	/**
	 * 値を破棄する
	 * 
	 * @param string name ステータス名
	 */
	public void unset(string name)
	{
		listAnimation.Remove(name);
		listLocal.Remove(name);
		listGlobal.Remove(name);
	}

	/**
	 * チェック
	 *
	 * @return bool 何かしらのステータスを保持しているかを返す
	 */
	public bool chk()
	{
		return listLocal.Count > 0 || listGlobal.Count > 0 || listAnimation.Count > 0;
	}
	
	/**
	 * 値を返す
	 * 
	 * @param string name ステータス名
	 * @return bool
	 */
	public bool chk(string name)
	{
		if (string.IsNullOrEmpty(name)) {
			return false;
		}
		// Animation entries take priority, then local, then global.
		if (listAnimation.Contains(name)) {
			return true;
		}
		if (listLocal.ContainsKey(name)) {
			return listLocal[name];
		}
		if (listGlobal.ContainsKey(name)) {
			return listGlobal[name];
		}
		return false;
	}
	
	/**
	 * 全てのステータスを削除
	 *
	 */
	public void clear()
	{
		this.clear(Type.Local);
		this.clear(Type.Global);
		this.clear(Type.Animation);
	}
	
	/**
	 * 指定したステータスを全削除
	 *
	 * @param Type type
	 */
	
	public void clear(Type type)
	{
		if (type == Type.Animation) {
			this.listAnimation.Clear();
		} else if (type == Type.Global) {
			this.listGlobal.Clear();
		} else {
			this.listLocal.Clear();
		}
	}
	
	/**
	 * 配列指定した値を一気に削除する
	 *
	 * @param string[] list
	 */
	public void clear(string[] list)
	{
		foreach (string name in list) {
			this.listLocal.Remove(name);
			this.listGlobal.Remove(name);
			this.listAnimation.Remove(name);
		}
		list = null;
	}
	
	/**
	 * 現在アニメーションステータスがあるかをチェック
	 *
	 */
	public bool anime()
	{
		return false;
	}
	
	/**
	 * 
	 * エラーチェック
	 *
	 */
	public bool isError()
	{
		return listError.Count > 0;
	}
	
	/**
	 * エラー取得
	 * 
	 * @param string key
	 * @return string
	 */
	public string getErrorMsg(string key)
	{
		if (listError.ContainsKey(key)) {
			return listError[key];
		}
		return string.Empty;
	}
	
	/**
	 * エラー削除　
	 * 
	 */
	public void clearError()
	{
		listError.Clear();
	}

	/**
	 * 破棄チェック
	 *
	 */
	public bool destroy()
	{
		return InDestroy;
	}
	
	/**
	 * debug
	 *
	 * @return string[]
	 */
	public string[] debugLocal()
	{
		List<string> list = new List<string>(16);
		foreach (string value in listLocal.Keys) {
			list.Add(value);
		}
		if (list.Count > 0) {
			return list.ToArray();
		}
		return new string[0];
	}
	
	/**
	 * debug
	 *
	 * @return string[]
	 */
	public string[] debugGlobal()
	{
		List<string> list = new List<string>(8);
		foreach (string value in listGlobal.Keys) {
			list.Add(value);
		}
		if (list.Count > 0) {
			return list.ToArray();
		}
		return new string[0];
	}

	/**
	 * debug
	 *
	 * @return string[]
	 */
	public string[] debugAnimation()
	{
		if (listAnimation.Count > 0) {
			return listAnimation.ToArray();
		}
		return new string[0];
	}

	/**
	 * debug
	 *
	 * @return string[]
	 */
	public string[] debugError()
	{
		List<string> list = new List<string>(8);
		foreach (string value in listError.Keys) {
			list.Add(value + " " + listError[value]);
		}
		if (list.Count > 0) {
			return list.ToArray();
		}
		return new string[0];
	}
}

/**
 * ステータス
 */
public class mProgress
{
	/**
	 * 進捗
	 */
	private Dictionary<string, float> list = new Dictionary<string, float>(16);
	// The loaders also set and unset from mTaskManager's threads (FileWrite), so each call holds the object.
	
	/**
	 * 値を入れる
	 *
	 * @param string name
	 * @see mStatus.set(string name, bool status = true, Type type = Type.Local)
	 */
	public void set(string name)
	{
		this.set(name, 0);
	}
	/**
	 * ステータスを保持する
	 *
	 * @param string name ステータスキー
	 * @param float status 状態フラグ 0 ~
	 * 
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void set(string name, float progress)
	{
		// Progress is stored clamped between 0 and 1.
		this.list[name] = mUtil.range(progress, 0F, 1F);
	}

	/**
	 * 値を破棄する
	 * 
	 * @param string name ステータス名
	 * 
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void unset(string name)
	{
		if (string.IsNullOrEmpty(name)) {
			return;
		}
		this.list.Remove(name);
		if (this.list.Count < 1) {
			this.clear();
		}
	}
	
	/**
	 * 値を返す
	 * @param string name ステータス名
	 * @return bool
	 */

	[MethodImpl(MethodImplOptions.Synchronized)]
	public float get(string name)
	{
		if (this.list.ContainsKey(name)) {
			return list[name];
		}
		return 0;
	}
	
	/**
	 * チェック
	 *
	 * @return bool 何かしらのステータスを保持しているかを返す
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public bool chk()
	{
		return this.list.Count > 0;
	}
	
	/**
	 * 値を返す
	 * 
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public bool chk(string name)
	{
		return this.list.ContainsKey(name);
	}

	/**
	 * 全てのステータスを削除
	 *
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void clear()
	{
		this.list.Clear();
	}
	
	/**
	 * debug
	 *
	 * @return string[]
	 */
	public string[] debug()
	{
		List<string> list = new List<string>(16);
		foreach (string value in this.list.Keys) {
			list.Add(value);
		}
		if (list.Count > 0) {
			return list.ToArray();
		}
		return new string[0];
	}
}

/**
 * 個別ダウンロードリスト
 *
 */
public class mDownload
{
	/**
	 * ダウンロードリスト
	 */
	public List<string> list = new List<string>(16);
	// Set and unset from mTaskManager's threads too (the loaders' FileWrite), so each call holds the object.
	
	/**
	 * 値を入れる
	 *
	 * @param string name
	 * @see mStatus.set(string name, bool status = true, Type type = Type.Local)
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void set(string name)
	{
		if (this.list == null) {
			this.list = new List<string>(16);
		}
		if (!this.list.Contains(name)) {
			this.list.Add(name);
		}
	}

	/**
	 * 値を破棄する
	 * 
	 * @param string name ステータス名
	 * 
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void unset(string name)
	{
		if (this.list == null) {
			this.list = new List<string>(16);
		}
		if (string.IsNullOrEmpty(name)) {
			return;
		}
		if (list.Contains(name)) {
			this.list.Remove(name);
		}
		// Also strips empty and null names that set() may have added.
		this.list.Remove(string.Empty);
		this.list.Remove(null);
	}

	/**
	 * チェック
	 *
	 * @return bool 何かしらのステータスを保持しているかを返す
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public bool chk()
	{
		return this.list.Count > 0;
	}
	
	/**
	 * 同じダウンロード名の読み込みを防止する
	 * 
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public bool chk(string name)
	{
		return list.Contains(name);
	}
	
	/**
	 * ランダムに少し待つ処理
	 * 
	 * @return IEnumerator
	 */
	public IEnumerator wait(int interval)
	{
		// Waits a random number of frames, at least one.
		int r = mResource.Random.range(1, interval);
		for (var i = 0; i < r; ++i) {
			yield return null;
		}
	}
	
	/**
	 * ランダムに少し待つ処理
	 * 
	 * @return IEnumerator
	 */
	public IEnumerator wait()
	{
		int r = mResource.Random.range(1, 5);
		for (var i = 0; i < r; ++i) {
			yield return null;
		}
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public int count()
	{
		if (list == null) {
			list = new List<string>(16);
		}
		return list.Count;
	}
	
	/**
	 * 全てのステータスを削除
	 *
	 */
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void clear()
	{
		list.Clear();
	}
}

/**
 * 時間をマネージメントするクラス
 *
 */
public class mTimeManager
{
	/**
	 * 経過時間
	 */
	private float _timeFree = 0.0f;
	
	/**
	 * ゲーム時間
	 */
	private float _seekFree = 0.0f;
	
	/**
	 * 固定用ゲーム時間
	 * 
	 */
	private float _seekFixed;
	
	/**
	 * 時間調節待機用
	 */
	private float _adjustFree;
	/**
	 * 時間調節待機用
	 */
	private float _adjustPending;
	/**
	 * 時間調節
	 */
	private float _seekPending;
	
	/**
	 * 開始フラグ
	 */
	private bool timerStarted;
	/**
	 * タイムを一時停止しているか
	 */
	private bool pauseFlag;
	
	/**
	 * Tick記録の用
	 */
	private long _tick;
	
	/**
	 * 初期化
	 */
	public mTimeManager()
	{
		_seekFixed = 0F;
		_adjustFree = 0F;
		//audioSource.time のロック秒数
		_seekPending = 0F;
		_seekFree = 0F;
		pauseFlag = false;
		_timeFree = 0F;
		timerStarted = false;
		mResource.Tempo.value = 120;
		// Computed after the tempo value is reset to 120, so the initial tick uses that default.
		_tick = this.tickCalc;
	}
	
	/**
	 * 開始処理
	 */
	public void start()
	{
		this._seekFixed = 0F;
		this._adjustFree = 0F;
		this._adjustPending = 0F;
		// The pending value is truncated to whole seconds, so it differs from the audio time and
		// the first playing frame in timeUpdate resets the sync reference.
		this._seekPending = (int) mResource.Audio.audioSource.time;
		this._seekFree = mResource.Audio.audioSource.time;
		this.pauseFlag = false;
		this.timerStarted = true;
		if (mResource.Tempo.isSet()) {
			mResource.Tempo.update(0F);
		}
		this._tick = this.tickCalc;
	}
	
	/**
	 * 開始処理
	 */
	public void start(float time)
	{
		this._seekFixed = 0F;
		this._adjustFree = 0F;
		this._adjustPending = 0F;
		this._seekPending = 0F;
		this._seekFree = time;
		this.pauseFlag = false;
		this.timerStarted = true;
		if (mResource.Tempo.isSet()) {
			mResource.Tempo.update(0F);
		}
		this._tick = this.tickCalc;
	}
	
	/**
	 * 停止処理
	 */
	public void stop()
	{
		this._seekFixed = 0F;
		this._adjustFree = 0F;
		this._adjustPending = 0F;
		this._seekPending = 0F;
		this._seekFree = 0F;
		this.timerStarted = false;
		if (mResource.Tempo.isSet()) {
			mResource.Tempo.start();
		}
		this._tick = 0;
	}
	
	/**
	 * 一時停止
	 * UpdateのSeek値について等更新をやめる
	 */
	public void pause()
	{
		this.pauseFlag = true;
	}
	
	/**
	 * Updateの再開
	 */
	public void unpause()
	{
		this.pauseFlag = false;
	}
	
	/**
	 * 停止中
	 */
	public bool isPause()
	{
		return this.pauseFlag;
	}
	
	/**
	 * 現在のTick
	 */
	public long tick
	{
		get {
			return _tick;
		}
	}

	/**
	 * 現在Tickの計算
	 * @return Tick
	 */
	public long tickCalc
	{
		get {
			// Without a tempo map, the fixed tempo value is used with 480 ticks per beat.
			return mResource.Tempo.isSet() ? mResource.Tempo.nowTick(this.seek) : (long) (this.seek * mResource.Tempo.value * 480.0F / 60.0F);
		}
	}
	
	/**
	 * 現在ゲーム時刻を返す
	 */
	public float seek
	{
		get {
			// User latency adjustment is subtracted here, so every tick and tempo lookup built on
			// seek includes it.
			return _seekFree - mResource.Instance.UserAdjustTime;
		}
	}
	
	/**
	 * 全体の経過時間
	 */
	public float time
	{
		get {
			return _timeFree;
		}
	}
	
	/**
	 * 時刻を強制設定する
	 */
	public void adjust(float time)
	{
		this._seekFree = time;
	}
	
	/**
	 * テンポの取得
	 */
	public int tempo
	{
		get {
			// Falls back to the fixed tempo value when no tempo map is loaded.
			return mResource.Tempo.isSet() ? mResource.Tempo.get().tempo : mResource.Tempo.value;
		}
	}
	
	/**
	 * 開始の時刻
	 */
	public float startTime
	{
		get {
			return (float) AudioSettings.dspTime;
		}
	}
	
	/**
	 * tickとtimeの単純計算
	 *
	 * @param double tick
	 * @return double
	 */
	public float Tick2Time(long tick)
	{
		return (float) tick * 60.0F / ((float) tempo * 480.0F);
	}
	
	/**
	 * tickとtimeの単純計算
	 *
	 * @param float time
	 * @return float
	 */
	public long Time2Tick(float time)
	{
		return (long) (time * ((float) tempo * 480.0f) / 60.0F);
	}

	/**
	 * フレームを処理するたびに行う処理
	 * 
	 * _timeFree = 経過時間, _seekFree = 現在位置
	 */
	public void timeUpdate()
	{
		_timeFree += Time.smoothDeltaTime;
		// timeUpdate //
		if (!this.pauseFlag) {
			// SeekTime //
			if (!mResource.Mode.setting.Smoothing) {
				// All smoothing branches currently add the same unscaled frame time, so game time
				// ignores Time.timeScale.
				_seekFree += Time.unscaledDeltaTime;
			} else {
				if (mLayout.isFastest == mLayout.Fastest.Fastest) {
					_seekFree += Time.unscaledDeltaTime;
				} else if (mLayout.isFastest == mLayout.Fastest.Fast) {
					_seekFree += Time.unscaledDeltaTime;
				} else {
					_seekFree += Time.unscaledDeltaTime;
				}
			}
			// SeekTimeにズレが起きないように修正する //
			if (this.timerStarted && mResource.Audio.audioSource.isPlaying) {
				// The audio clock reports the same value over several frames. When it changes, the
				// reference resets to it; otherwise the reference is advanced by frame time so it
				// keeps moving between audio updates.
				if (this._seekPending != mResource.Audio.audioSource.time) {
					this._seekPending = this._adjustFree = mResource.Audio.audioSource.time;
				} else {
					this._adjustFree += Time.unscaledDeltaTime;
				}
				// Closes one sixtieth of the gap between the audio-based time and the game time
				// each frame, so drift is corrected gradually instead of in a jump. Example: a gap
				// of 0.06 s moves seek by 0.001 s this frame.
				this._adjustPending = (this._adjustFree - this._seekFree) / 60;
				//60分することで細かく滑らかに合わせる
				
				this._seekFree += this._adjustPending;
				if (mResource.Tempo.isSet()) {
					mResource.Tempo.update(this.seek);
				}
			}
			// The cached tick is refreshed only while not paused, so tick holds its last value
			// during a pause.
			this._tick = this.tickCalc;
		}
	}
	
	/**
	 * 固定フレーム毎の更新処理
	 */
	public void timeFixedUpdate()
	{
		
	}
}

/**
 * クリック判定
 *
 */
public static class mControl
{
	/**
	 * クリックダウン
	 * 
	 */
	public static bool touchDown()
	{
		mResource.Status.set("OnPress", true);
		return true;
	}

	/**
	 * クリックアップ
	 *
	 */
	public static bool touchUp()
	{
		mResource.Status.set("OnPress", false);
		return false;
	}
	
	/**
	 * ドラッグダウン
	 * 
	 */
	public static bool dragDown()
	{
		mResource.Status.set("OnPress", true);
		mResource.Status.set("OnDrag", true);
		return true;
	}
	
	/**
	 * ドラッグアップ
	 * 
	 */
	public static bool dragUp()
	{
		mResource.Status.set("OnPress", false);
		mResource.Status.set("OnDrag", false);
		return false;
	}
	
	/**
	 * 弾く
	 */
	public static bool touch(bool check)
	{
		if (check) {
			return touchDown();
		}
		return touchUp();
	}
	
	public static bool drag()
	{
		return dragDown();
	}
	
	public static bool drag(Vector2 delta)
	{
		// A drag already in progress continues even when movement is below the minimum delta.
		if (mResource.Status.chk("OnDrag") || Mathf.Abs(delta.x) > Setting.Main.minDelta || Mathf.Abs(delta.y) > Setting.Main.minDelta) {
			return dragDown();
		}
		return false;
	}
	public static bool drag(bool check)
	{
		if (!check) {
			return dragUp();
		}
		return true;
	}
}
