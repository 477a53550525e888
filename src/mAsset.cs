/*
 * Caches loaded asset bundles, textures, audio clips, query strings and arbitrary data under
 * string keys, plus fallback textures keyed by image type. Clips either come straight from
 * Resources through loadSound or are loaded by LoadBase components that the static coroutines
 * attach to mResource.Instance's game object. Those coroutines poll the audios or resourceTex maps
 * and finish only once something else adds the entry. Each destroy method removes one key and
 * clears its progress entry through mResource.Progress. For sounds and images it also drops a
 * companion bundle stored under a "Sound_" or "Image_" prefixed key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mAsset
{
	/// <summary>
	/// Bundles are released with Unload(true), which also destroys any objects that were loaded
	/// from them.
	/// </summary>
	public Dictionary<string, AssetBundle> asset = new Dictionary<string, AssetBundle>(32);

	public Dictionary<string, Texture> images = new Dictionary<string, Texture>(32);

	public Dictionary<string, AudioClip> audios = new Dictionary<string, AudioClip>(32);

	public Dictionary<string, string> query = new Dictionary<string, string>(64);

	public Dictionary<string, object> data = new Dictionary<string, object>(16);

	/// <summary>
	/// Names that clearImage walks; an entry is removed from this list once its image has been
	/// cleared.
	/// </summary>
	public List<string> loadImage = new List<string>(16);

	public Object textureOriginal;

	public Dictionary<mLayout.AlternativeImageType, Texture> resourceTex = new Dictionary<mLayout.AlternativeImageType, Texture>(8);

	/// <summary>
	/// Set to false only when loadAssetAudio finishes without error.
	/// </summary>
	public static bool loadAssetAudioFlag = false;

	public static bool loadAssetAltImageFlag = false;

	/// <summary>
	/// Reset at the start of each static load coroutine and set to true when a loader reports an
	/// error.
	/// </summary>
	public static bool loadAssetError = false;

	public mAsset()
	{
		// Loads a template UITexture from the Resources path in the main settings;
		// getTextureResource returns it cast back.
		textureOriginal = Resources.Load(Setting.Main.UITexture, typeof(UITexture));
	}

	public void loadSound(params mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			// Skips empty resource paths and names already cached, so a second call for the same
			// name keeps the first clip.
			if (item[i].resource.Length >= 1 && !audios.ContainsKey(item[i].name))
			{
				audios[item[i].name] = Resources.Load(item[i].resource, typeof(AudioClip)) as AudioClip;
			}
		}
	}

	public IEnumerator clearSound(params mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			if (item[i].resource.Length >= 1 && audios.ContainsKey(item[i].name) && !(audios[item[i].name] == null))
			{
				// Waits a frame after unloading, then destroyAudio removes the key, stops any
				// source still holding the clip and drops the progress and "Sound_" bundle
				// entries.
				Resources.UnloadAsset(audios[item[i].name]);
				yield return null;
				destroyAudio(item[i].name);
			}
		}
	}

	public UITexture getTextureResource()
	{
		return textureOriginal as UITexture;
	}

	public Texture getTextureURI(string URI)
	{
		Object @object = Resources.Load(URI, typeof(Texture));
		return @object as Texture;
	}

	public Texture getAlternativeImage(mLayout.AlternativeImageType type)
	{
		if (resourceTex.ContainsKey(type) && resourceTex[type] != null)
		{
			return resourceTex[type];
		}
		return null;
	}

	public bool hasSound(string name)
	{
		return audios.ContainsKey(name) && audios[name] != null;
	}

	public IEnumerator clearImage(List<string> denyList)
	{
		// Walks backwards so RemoveAt(j) never shifts entries not yet visited. A null denyList
		// clears every entry, names in denyList are kept, and empty names stay in the list.
		for (int j = loadImage.Count - 1; j >= 0; j--)
		{
			if (!string.IsNullOrEmpty(loadImage[j]) && (denyList == null || !denyList.Contains(loadImage[j])))
			{
				destroyImage(loadImage[j]);
				if (images.ContainsKey(loadImage[j]))
				{
					Object.Destroy(images[loadImage[j]]);
					images[loadImage[j]] = null;
				}
				loadImage.RemoveAt(j);
				// Yields after each removal, so clearing spreads over one frame per image.
				yield return null;
			}
		}
	}

	public IEnumerator clearAudio(List<string> denyList = null)
	{
		// Copies the keys first because destroyWWWAudio removes them from the dictionary. Unlike
		// destroyAudio it never calls Resources.UnloadAsset, and it clears one clip per frame.
		string[] list = new string[audios.Count];
		audios.Keys.CopyTo(list, 0);
		string[] array = list;
		foreach (string key in array)
		{
			destroyWWWAudio(key);
			yield return null;
		}
	}

	public IEnumerator clearData()
	{
		destroyDatas();
		// Does all its work synchronously and ends on its first step.
		yield break;
	}

	public void destroyWWWAudio(string key)
	{
		if (audios.ContainsKey(key))
		{
			// Stops any source playing this clip before the reference is dropped.
			mResource.Audio.chkAudioSource(audios[key]);
			audios[key] = null;
			audios.Remove(key);
			mResource.Progress.unset(key);
			mResource.Asset.destroyAsset("Sound_" + key);
		}
	}

	public void destroyAudio(string key)
	{
		if (audios.ContainsKey(key))
		{
			mResource.Audio.chkAudioSource(audios[key]);
			if (audios[key] != null)
			{
				Resources.UnloadAsset(audios[key]);
			}
			audios[key] = null;
			audios.Remove(key);
			mResource.Progress.unset(key);
			mResource.Asset.destroyAsset("Sound_" + key);
		}
	}

	public void destroyImage(string key)
	{
		if (images.ContainsKey(key))
		{
			images[key] = null;
			images.Remove(key);
			mResource.Progress.unset(key);
			mResource.Asset.destroyAsset("Image_" + key);
		}
	}

	public void destroyAsset(string key)
	{
		if (asset.ContainsKey(key))
		{
			if (asset[key] != null)
			{
				asset[key].Unload(true);
			}
			asset.Remove(key);
			mResource.Progress.unset(key);
		}
	}

	/// <summary>
	/// Reverse lookup: keys are gathered first because removing entries while enumerating a
	/// Dictionary throws. A bundle stored under several keys is removed under all of them.
	/// </summary>
	public void destroyAsset(AssetBundle obj)
	{
		List<string> list = new List<string>();
		foreach (KeyValuePair<string, AssetBundle> item in asset)
		{
			if (item.Value == obj)
			{
				list.Add(item.Key);
			}
		}
		foreach (string item2 in list)
		{
			if (asset[item2] != null)
			{
				asset[item2].Unload(true);
			}
			asset.Remove(item2);
			mResource.Progress.unset(item2);
		}
	}

	public void destroyQuery(string key)
	{
		if (query.ContainsKey(key))
		{
			query[key] = null;
			query.Remove(key);
			mResource.Progress.unset(key);
		}
	}

	public void destroyData(string key)
	{
		if (data.ContainsKey(key))
		{
			data[key] = null;
			data.Remove(key);
			mResource.Progress.unset(key);
		}
	}

	public void destroyAudios()
	{
		string[] list = new string[audios.Count];
		audios.Keys.CopyTo(list, 0);
		string[] array = list;
		foreach (string key in array)
		{
			destroyAudio(key);
		}
	}

	public void destroyImages()
	{
		string[] list = new string[images.Count];
		images.Keys.CopyTo(list, 0);
		string[] array = list;
		foreach (string key in array)
		{
			destroyImage(key);
		}
	}

	public void destroyImages(List<string> denyList)
	{
		string[] list = new string[images.Count];
		images.Keys.CopyTo(list, 0);
		string[] array = list;
		foreach (string text in array)
		{
			// denyList must not be null here, because Contains would throw; clearImage is the
			// variant that accepts null.
			if (!denyList.Contains(text))
			{
				destroyImage(text);
			}
		}
	}

	public void destroyAssets()
	{
		string[] list = new string[asset.Count];
		asset.Keys.CopyTo(list, 0);
		string[] array = list;
		foreach (string key in array)
		{
			destroyAsset(key);
		}
	}

	public void destroyQueries()
	{
		string[] list = new string[query.Count];
		query.Keys.CopyTo(list, 0);
		string[] array = list;
		foreach (string key in array)
		{
			destroyQuery(key);
		}
	}

	public void destroyDatas()
	{
		string[] list = new string[data.Count];
		data.Keys.CopyTo(list, 0);
		string[] array = list;
		foreach (string key in array)
		{
			destroyData(key);
		}
	}

	public void destroyResourceTex(mLayout.AlternativeImageType key)
	{
		if (resourceTex.ContainsKey(key))
		{
			resourceTex[key] = null;
			resourceTex.Remove(key);
		}
	}

	/// <summary>
	/// Adds one LoadBase per item, then waits on the items in order, yielding frames until audios
	/// contains each name. If that item's loader reports isError, it logs the name, replaces
	/// mResource.Thread.main with the error coroutine, sets loadAssetError and stops. An empty
	/// array finishes at once and clears the flag.
	/// </summary>
	public static IEnumerator loadAssetAudio(mDefine[] item, IEnumerator error)
	{
		List<LoadBase> mods = new List<LoadBase>();
		loadAssetError = false;
		for (int j = 0; j < item.Length; j++)
		{
			mods.Add(mResource.Instance.gameObject.AddComponent<LoadBase>().init(item[j].name, item[j].component, item[j].resource, item[j].resource, Application.persistentDataPath, mLayout.AlternativeImageType.None));
		}
		int i = 0;
		while (i < item.Length)
		{
			while (!mResource.Asset.audios.ContainsKey(item[i].name))
			{
				if (mods[i].isError)
				{
					Debug.Log(item[i].name);
					mResource.Thread.main = error;
					loadAssetError = true;
					yield break;
				}
				yield return null;
			}
			i++;
		}
		loadAssetAudioFlag = false;
	}

	/// <summary>
	/// Works like loadAssetAudio but waits on resourceTex keys. mods[i] is matched to the i-th key
	/// because both loops enumerate the same unchanged dictionary in the same order.
	/// </summary>
	public static IEnumerator loadAssetAltImage(Dictionary<mLayout.AlternativeImageType, string> item, IEnumerator error)
	{
		List<LoadBase> mods = new List<LoadBase>();
		loadAssetError = false;
		foreach (KeyValuePair<mLayout.AlternativeImageType, string> tmp in item)
		{
			// Builds the bundle file name, for example "Title" becomes "title.unity3d".
			string path = tmp.Value.ToLower() + ".unity3d";
			mods.Add(mResource.Instance.gameObject.AddComponent<LoadBase>().init(tmp.Value, "Texture", path, path, Application.persistentDataPath, tmp.Key));
		}
		int i = 0;
		foreach (KeyValuePair<mLayout.AlternativeImageType, string> tmp2 in item)
		{
			while (!mResource.Asset.resourceTex.ContainsKey(tmp2.Key))
			{
				if (mods[i].isError)
				{
					Debug.Log(tmp2.Key);
					mResource.Thread.main = error;
					loadAssetError = true;
					yield break;
				}
				yield return null;
			}
			i++;
		}
		loadAssetAltImageFlag = false;
	}
}
