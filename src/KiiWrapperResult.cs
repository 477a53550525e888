/*
 * Wraps a page of cloud query results, or a plain list of objects, as a list of KiiWrapperObject
 * entries that can be enumerated, indexed, reordered or filtered. Each constructor converts the
 * source objects once and then applies the requested SortMode to the converted list. The
 * query-based constructors also keep the original query result. HasNext, NextKiiQuery and
 * GetNextQueryResult read that result for paging, and HasNext consults KiiCacheSystem before it. A
 * further page comes back as a new instance rather than being appended to this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class KiiWrapperResult : IEnumerable< KiiWrapperObject > {
	/// <summary>
	/// Source query page; it stays null for the list-based constructors, so those results have no
	/// live paging.
	/// </summary>
	KiiQueryResult< KiiObject > _data;
	public string bucketName;
	/// <summary>
	/// Converted entries in their current order; Sort may replace this with a filtered list.
	/// </summary>
	List< KiiWrapperObject > _conv;
	KiiWrapper.SaveLevel level;
	public bool isCache;

	public KiiWrapperResult(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save, ModeData.SortMode sort = ModeData.SortMode.None) {
		_data = null;
		isCache = false;
		_conv = new List< KiiWrapperObject >();
	}

	public KiiWrapperResult(KiiQueryResult< KiiObject > obj, bool isCache, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save, ModeData.SortMode sort = ModeData.SortMode.None) {
		_data = obj;
		this.level = level;
		this.isCache = isCache;

		_conv = new List< KiiWrapperObject >();
		if(_data != null) {
			foreach(KiiObject user in _data) {
				_conv.Add(new KiiWrapperObject(user, isCache, this.level));
			}
			Sort(sort);
		}
	}

	public KiiWrapperResult(KiiQueryResult< KiiObject > obj, string bucketName, bool isCache, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save, ModeData.SortMode sort = ModeData.SortMode.None) {
		_data = obj;
		this.bucketName = bucketName;
		this.level = level;
		this.isCache = isCache;

		_conv = new List< KiiWrapperObject >();
		if(_data != null) {
			foreach(KiiObject user in _data) {
				_conv.Add(new KiiWrapperObject(user, bucketName, isCache, this.level));
			}
			Sort(sort);
		}
	}

	public KiiWrapperResult(List< KiiObject > obj, bool isCache, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save, ModeData.SortMode sort = ModeData.SortMode.None) {
		_conv = new List< KiiWrapperObject >();
		this.level = level;
		this.isCache = isCache;
		if(obj != null) {
			foreach(KiiObject user in obj) {
				_conv.Add(new KiiWrapperObject(user, isCache, this.level));
			}
			Sort(sort);
		}
	}

	public KiiWrapperResult(List< KiiObject > obj, string bucketName, bool isCache, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save, ModeData.SortMode sort = ModeData.SortMode.None) {
		this.bucketName = bucketName;
		this.level = level;
		this.isCache = isCache;
		_conv = new List< KiiWrapperObject >();
		if(obj != null) {
			foreach(KiiObject user in obj) {
				_conv.Add(new KiiWrapperObject(user, bucketName, isCache, this.level));
			}
			Sort(sort);
		}
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	/// <summary>
	/// Each mode checks only the first entry for its key and leaves the order unchanged when that
	/// key is missing there. Name, Type and Attribution order ascending, while the Time-based modes
	/// and Level put the largest value first. The comparisons are differences cast to int.
	/// </summary>
	public void Sort(ModeData.SortMode sort) {
		if(_conv == null || _conv.Count <= 0) return;
		if(sort == ModeData.SortMode.Attribution) {
			if(! _conv[0].Has("Attribution")) return;
			_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
				return a.GetInt("Attribution") - b.GetInt("Attribution");
			} );
		}
		else if(sort == ModeData.SortMode.Distance) {
			// Distance compares values scaled by 100000 and truncated, so 1.234567 against
			// 1.234560 gives (int)0.7 = 0 and the two entries count as equal.
			if(! _conv[0].Has("_calculated") || ! _conv[0].GetJsonObject("_calculated").Has(Setting.Bucket.DistanceCalcLabel)) return;
			_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
				return (int)(a.GetJsonObject("_calculated").GetDouble(Setting.Bucket.DistanceCalcLabel) * 100000 - b.GetJsonObject("_calculated").GetDouble(Setting.Bucket.DistanceCalcLabel) * 100000);
			} );
		}
		else if(sort == ModeData.SortMode.Level) {
			// Exp takes priority over Rank; if the first entry has neither, nothing changes.
			if(_conv[0].Has("Exp")) {
				_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
					return (int)b.GetLong("Exp") - (int)a.GetLong("Exp");
				} );
			}
			else if(_conv[0].Has("Rank")) {
				_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
					return b.GetInt("Rank") - a.GetInt("Rank");
				} );
			}
		}
		else if(sort == ModeData.SortMode.Name) {
			if(! _conv[0].Has("Name")) return;
			_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
				return string.Compare(a.GetString("Name"), b.GetString("Name"));
			} );
		}
		else if(sort == ModeData.SortMode.Time) {
			if(! _conv[0].Has("Time")) return;
			_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
				return (int)b.GetLong("Time") - (int)a.GetLong("Time");
			} );
		}
		else if(sort == ModeData.SortMode.JoinTime) {
			if(! _conv[0].Has("Time")) return;
			_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
				return (int)b.GetLong("Time") - (int)a.GetLong("Time");
			} );
		}
		else if(sort == ModeData.SortMode.RequestTime) {
			if(! _conv[0].Has("Time")) return;
			_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
				return (int)b.GetLong("Time") - (int)a.GetLong("Time");
			} );
		}
		else if(sort == ModeData.SortMode.Type) {
			if(! _conv[0].Has("Type")) return;
			_conv.Sort(delegate (KiiWrapperObject a, KiiWrapperObject b) {
				return a.GetInt("Type") - b.GetInt("Type");
			} );
		}
		else if(sort == ModeData.SortMode.Favorite) {
			// Favorite filters rather than orders: only entries with a positive Favorite value
			// stay, in their existing order, and the rest are dropped from this result.
			List< KiiWrapperObject > objs = new List< KiiWrapperObject >();
			foreach(KiiWrapperObject obj in _conv) {
				if(obj.Has("Favorite") && obj.GetInt("Favorite") > 0) {
					objs.Add(obj);
				}
			}
			_conv = objs;
		}
	}

	public void Add(KiiWrapperObject obj) {
		if(_conv == null) return;
		_conv.Add(obj);
	}

	public new int Count {
		get {
			if(_conv == null) return 0;
			return _conv.Count;
		}
	}

	public new KiiWrapperObject this [int key] {
		get {
			if(_conv == null) return null;
			// An out-of-range key raises the List indexer's ArgumentOutOfRangeException.
			return (KiiWrapperObject)_conv[key];
		}
		set {
			if(_conv == null) return;
			_conv[key] = value;
		}
	}

	public bool HasNext {
		get {
			// A non-negative cached value decides the answer, with 0 meaning no more pages and any
			// positive value meaning more. A negative value falls back to the live query, or to
			// false when there is none.
			int aux = KiiCacheSystem.LoadHasNext(bucketName, level);
			if(aux >= 0) {
				return aux > 0;
			} else {
				if(_data == null) return false;
				return _data.HasNext;
			}
		}
	}

	public KiiQuery NextKiiQuery {
		get {
			// Without a live query an empty KiiQuery is returned instead of null.
			if(_data == null) return new KiiQuery();
			return _data.NextKiiQuery;
		}
	}

	/// <summary>
	/// Returns null without a source query, and returns this same instance for cached results or
	/// when no further page exists, so callers cannot rely on a new instance to detect the end.
	/// Otherwise it counts one API call and fetches the next page as a non-cached result with the
	/// same bucket and level but no sorting.
	/// </summary>
	public KiiWrapperResult GetNextQueryResult() {
		if(_data == null) return null;
		if(isCache) {
			return this;
		}

		if(! _data.HasNext) return this;
		mResource.Instance.APICall++;
		return new KiiWrapperResult(_data.GetNextQueryResult(), bucketName, false, this.level);
	}

	public void Shuffle() {
		if(_conv == null) return;
		mUtil.Shuffle(_conv);
	}

	public void sShuffle() {
		if(_conv == null) return;
		mUtil.sShuffle(_conv);
	}

	/// <summary>
	/// Enumerates the live list, so calling Add or the index setter during a foreach makes the
	/// enumerator throw.
	/// </summary>
	public new IEnumerator< KiiWrapperObject > GetEnumerator() {
		return _conv.GetEnumerator();
	}
}
