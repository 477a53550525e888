/*
 * Wraps a Kii Cloud bucket so that queries and counts go through KiiCacheSystem under the key
 * bucketName + queryCode. The three Save-family levels always call the server and refresh the
 * cache. Other levels call the server only when nothing is cached. New objects created from it
 * inherit the bucket's name and level.
 */
using KiiCorp.Cloud.Storage;
using System;
using System.Collections.Generic;

public class KiiWrapperBucket
{
	KiiBucket _data;
	string	bucketName = "";
	KiiWrapper.SaveLevel	level;

	/// <summary>
	/// Leaves bucketName empty, so the cache keys here are the queryCode alone.
	/// </summary>
	public KiiWrapperBucket(KiiBucket obj, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		this._data = obj;
		this.level	= level;
	}
	public KiiWrapperBucket(KiiBucket obj, string bucketName, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
	{
		this._data = obj;
		this.bucketName	= bucketName;
		this.level	= level;
	}

	public KiiWrapperObject NewKiiObject()
	{
		return new KiiWrapperObject(_data.NewKiiObject(),bucketName,false,level);
	}

	public KiiWrapperResult Query(KiiQuery query, string queryCode = "",ModeData.SortMode sort = ModeData.SortMode.None)
	{
		bool	isCache	= true;	// キャッシュ用フラグ

		// Example: bucket "Items" with queryCode "Mine" reads and writes the cache entry
		// "ItemsMine".
		List<KiiObject> list = KiiCacheSystem.LoadList(bucketName + queryCode,level);

		if(list == null || level == KiiWrapper.SaveLevel.Save ||
		   level == KiiWrapper.SaveLevel.SaveAndKeep || level == KiiWrapper.SaveLevel.SaveAndLocalKeep)
		{
			//開発統計用
			mResource.Instance.APICall ++;

			KiiQueryResult<KiiObject>	result	= _data.Query(query);

			// A null result is returned without caching. Otherwise the list and its HasNext flag
			// are stored under the same key.
			if(result != null)
			{
				KiiCacheSystem.SaveList(result,bucketName + queryCode,level);
				KiiCacheSystem.SaveHasNext(result.HasNext,bucketName + queryCode,level);
			}
			isCache	= false;
			return	new KiiWrapperResult(result,bucketName + queryCode,isCache,level,sort);
		}
		else if(level == KiiWrapper.SaveLevel.UnSaveAndFileSave && list != null)
		{
			// UnSaveAndFileSave writes the cached list back again, and still returns it as a cache
			// hit.
			KiiCacheSystem.SaveList(list,bucketName + queryCode,level);
		}

		return	new KiiWrapperResult(list,bucketName + queryCode,isCache,level,sort);
	}

	public int Count(string queryCode = "")
	{
		int count = KiiCacheSystem.LoadCount(bucketName + queryCode,level);

		// A negative stored count means nothing is cached. Both Count overloads share the key
		// bucketName + queryCode, so a filtered and an unfiltered count with the same queryCode
		// overwrite each other.
		if(count < 0 || level == KiiWrapper.SaveLevel.Save ||
		   level == KiiWrapper.SaveLevel.SaveAndKeep || level == KiiWrapper.SaveLevel.SaveAndLocalKeep)
		{
			//開発統計用
			mResource.Instance.APICall ++;

			int	c = _data.Count();
			KiiCacheSystem.SaveCount(c,bucketName + queryCode,level);
			count = c;
		}
		return	count;
	}

	public int Count(KiiQuery query, string queryCode = "")
	{
		int count = KiiCacheSystem.LoadCount(bucketName + queryCode,level);

		if(count < 0 || level == KiiWrapper.SaveLevel.Save ||
		   level == KiiWrapper.SaveLevel.SaveAndKeep || level == KiiWrapper.SaveLevel.SaveAndLocalKeep)
		{
			//開発統計用
			mResource.Instance.APICall ++;

			int	c = _data.Count(query);
			KiiCacheSystem.SaveCount(c,bucketName + queryCode,level);
			count = c;
		}
		return	count;
	}

	public KiiBucketAcl Acl(BucketAction action)
	{
		return _data.Acl(action);
	}
}
