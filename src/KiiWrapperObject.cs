/*
 * Wraps a Kii Cloud object for cache-aware reads and writes. Typed getters return defaults instead
 * of failing when the object or key is absent. Save, SaveAllFields, Refresh, Delete and the URI
 * factories consult KiiCacheSystem before, or instead of, the server. The cache key is the
 * object's URI when it has one, otherwise bucketName. Delete always calls the server; the other
 * calls reach it only for Save-family levels or a cache miss.
 */
using KiiCorp.Cloud.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonOrg;

public class KiiWrapperObject : Dictionary<string, object>
{
	KiiObject _data;
	public string bucketName = "";
	KiiWrapper.SaveLevel level;
	/// <summary>
	/// True when the wrapped object was served from KiiCacheSystem instead of being fetched from
	/// the server.
	/// </summary>
	public	bool	isCache	= false;

	public KiiWrapperObject(KiiObject obj, bool isCache, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		this._data		= obj;
		this.level	= level;
		this.isCache	= isCache;
	}
	public KiiWrapperObject(KiiObject obj, string bucketName, bool isCache,KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		this._data		= obj;
		this.bucketName	= bucketName;
		this.level	= level;
		this.isCache	= isCache;
	}

	public KiiObject origin
	{
		get { return _data; }
		set { _data = value; }
	}

	/// <summary>
	/// Keys and the string indexer are redeclared here and reach the wrapped KiiObject, not the
	/// inherited Dictionary storage. Through a Dictionary-typed reference, the base members are
	/// used instead.
	/// </summary>
	public IEnumerable<string> Keys
	{
		get
		{
			if(_data == null)
				return null;
			return _data.Keys();
		}
	}


	public object this[string key]
	{
		get
		{
			if(_data == null)
				return null;
			return _data[key];
		}
		set
		{
			if(_data == null)
				return;
			_data[key] = value;
		}
	}

	public int GetInt(string key)
	{
		// A null object or a missing key yields the type's default (0, false or null) instead of
		// an exception, so callers cannot tell an absent field from a stored zero.
		if(_data == null || !_data.Has(key))
			return 0;
		return	_data.GetInt(key);
	}

	public long GetLong(string key)
	{
		if(_data == null || !_data.Has(key))
			return 0;
		return	_data.GetLong(key);
	}

	public double GetDouble(string key)
	{
		if(_data == null || !_data.Has(key))
			return 0;
		return	_data.GetDouble(key);
	}

	public string GetString(string key)
	{
		if(_data == null || !_data.Has(key))
			return null;
		return	_data.GetString(key);
	}

	public bool GetBoolean(string key)
	{
		if(_data == null || !_data.Has(key))
			return false;
		return	_data.GetBoolean(key);
	}

	public byte[]	GetByteArray(string key)
	{
		if(_data == null || !_data.Has(key))
			return null;
		return	_data.GetByteArray(key);
	}

	public KiiGeoPoint GetGeoPoint(string key)
	{
		// A missing point comes back as (0,0), not null.
		if(_data == null || !_data.Has(key))
			return	new KiiGeoPoint(0,0);
		return _data.GetGeoPoint(key);
	}

	public JsonObject GetJsonObject(string key)
	{
		if(_data == null || !_data.Has(key))
			return null;
		return	_data.GetJsonObject(key);
	}

	public bool Has(string key)
	{
		if(_data == null || !_data.Has(key))
			return	false;
		return	true;
	}

	public void SetGeoPoint(string key, KiiGeoPoint point)
	{
		if(_data == null)
			return;
		_data.SetGeoPoint(key,point);
	}


	///////////////////////////////////////////////////////////////////////////////
	public Uri Uri
	{
		get
		{
			if(_data == null)
				return null;
			return _data.Uri;
		}
	}

	public void Save(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		// The cache is written first, whatever the level and even when _data is null. The server
		// save follows only for the three Save-family levels.
		KiiCacheSystem.Save(_data,this.Uri == null ? this.bucketName : this.Uri.ToString(),level,true);

		if(_data != null)
		{
			if(level == KiiWrapper.SaveLevel.Save || level == KiiWrapper.SaveLevel.SaveAndKeep || level == KiiWrapper.SaveLevel.SaveAndLocalKeep)
			{
				//開発統計用
				mResource.Instance.APICall ++;

				// The "_URI" key is removed from the object just before it is sent.
				_data.Remove("_URI");
				_data.Save();
			}
		}
	}

	public void SaveAllFields(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		KiiCacheSystem.Save(_data,this.Uri == null ? this.bucketName : this.Uri.ToString(),level,true);

		if(_data != null)
		{
			if(level == KiiWrapper.SaveLevel.Save || level == KiiWrapper.SaveLevel.SaveAndKeep || level == KiiWrapper.SaveLevel.SaveAndLocalKeep)
			{
				//開発統計用
				mResource.Instance.APICall ++;

				_data.Remove("_URI");
				_data.SaveAllFields(true);
			}
		}
	}

	public void Refresh(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		if(_data == null)
			return;

		// For other levels Refresh does nothing, and the object keeps the values it already holds.
		if(level == KiiWrapper.SaveLevel.Save || level == KiiWrapper.SaveLevel.SaveAndKeep || level == KiiWrapper.SaveLevel.SaveAndLocalKeep)
		{
			//開発統計用
			mResource.Instance.APICall ++;

			_data.Refresh();
		}
	}

	/// <summary>
	/// Remove the specified key.
	/// </summary>
	public void Remove(string key)
	{
		if(_data == null)
			return;
		_data.Remove(key);
	}

	/// <summary>
	/// Deletes this object
	/// </summary>
	public void Delete(string bucketName = "")
	{
		if(_data == null)
			return;

		// The object's own cache entry is always dropped. When a bucket name is given, the object
		// is also removed from the cached lists under that name and under name + "MyList". The
		// server delete then runs whatever the level.
		KiiCacheSystem.Delete(this.Uri == null ? this.bucketName : this.Uri.ToString());
		if(!string.IsNullOrEmpty(bucketName)) {
			KiiCacheSystem.DeleteItem(bucketName,this.Uri == null ? this.bucketName : this.Uri.ToString(),level);
			KiiCacheSystem.DeleteItem(bucketName + "MyList",this.Uri == null ? this.bucketName : this.Uri.ToString(),level);
		}

		//開発統計用
		mResource.Instance.APICall ++;

		_data.Delete();
	}

	public static KiiWrapperObject CreateByUri(Uri uri, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		bool	isCache	= true;	// キャッシュ用フラグ

		// Serves the cached copy unless it is missing or the level is Save-family. Otherwise it
		// builds the object from the URI, refreshes it from the server and caches it under its
		// URI.
		KiiObject obj = KiiCacheSystem.Load(uri.ToString(),level);

		if(obj == null || level == KiiWrapper.SaveLevel.Save ||
		   level == KiiWrapper.SaveLevel.SaveAndKeep || level == KiiWrapper.SaveLevel.SaveAndLocalKeep)
		{
			obj = KiiObject.CreateByUri(uri);

			//開発統計用
			mResource.Instance.APICall ++;

			obj.Refresh();

			if(obj != null)
				KiiCacheSystem.Save(obj,obj.Uri.ToString(),level,true);
			isCache	= false;
		}

		return new KiiWrapperObject(obj,obj.Uri.ToString(),isCache,level);
	}

	public static KiiWrapperObject CreateMetaByUri(Uri uri, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		bool	isCache	= true;	// キャッシュ用フラグ

		KiiObject obj = KiiCacheSystem.Load(uri.ToString(),level);
		// Equipment and EquipmentName, plus their numbered forms 1 to 5 (Equipment1 to
		// EquipmentName5), are read from the cached copy before any refetch.
		Dictionary<string, string> info = new Dictionary<string, string>();
		if(obj != null)
		{
			if(obj.Has("Equipment"))
				info.Add("Equipment",obj.GetString("Equipment"));
			if(obj.Has("EquipmentName"))
				info.Add("EquipmentName",obj.GetString("EquipmentName"));

			for(int i = 1;i <= 5;i ++)
			{
				if(obj.Has("Equipment" + i))
					info.Add("Equipment" + i,obj.GetString("Equipment" + i));
				if(obj.Has("EquipmentName" + i))
					info.Add("EquipmentName" + i,obj.GetString("EquipmentName" + i));

			}
		}

		if(obj == null || level == KiiWrapper.SaveLevel.Save ||
		   level == KiiWrapper.SaveLevel.SaveAndKeep || level == KiiWrapper.SaveLevel.SaveAndLocalKeep)
		{
			obj = KiiObject.CreateByUri(uri);

			//開発統計用
			mResource.Instance.APICall ++;

			obj.Refresh();

			// The saved equipment fields are written over the freshly refreshed object, so the
			// cached equipment values win over the server's before the merged object is cached
			// again.
			if(info != null)
			{
				if(info.ContainsKey("Equipment"))
					obj["Equipment"]	= info["Equipment"];
				if(info.ContainsKey("EquipmentName"))
					obj["EquipmentName"]	= info["EquipmentName"];
				for(int i = 1;i <= 5;i ++)
				{
					if(info.ContainsKey("Equipment" + i))
						obj["Equipment" + i]	= info["Equipment" + i];
					if(info.ContainsKey("EquipmentName" + i))
						obj["EquipmentName" + i]	= info["EquipmentName" + i];
				}
			}

			if(obj != null)
				KiiCacheSystem.Save(obj,obj.Uri.ToString(),level,true);
			isCache	= false;
			return new KiiWrapperObject(obj,obj.Uri.ToString(),isCache,level);
		}
		else
		{
			if(info != null && info.Count > 0)
			{
				if(info.ContainsKey("Equipment"))
					obj["Equipment"]	= info["Equipment"];
				if(info.ContainsKey("EquipmentName"))
					obj["EquipmentName"]	= info["EquipmentName"];
				for(int i = 1;i <= 5;i ++)
				{
					if(info.ContainsKey("Equipment" + i))
						obj["Equipment" + i]	= info["Equipment" + i];
					if(info.ContainsKey("EquipmentName" + i))
						obj["EquipmentName" + i]	= info["EquipmentName" + i];
				}
			}

			// On a cache hit, the cached object is returned with isCache still true.
			return	new KiiWrapperObject(obj,obj.Uri.ToString(),isCache,level);
		}
	}
}
