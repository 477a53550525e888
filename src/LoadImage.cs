/*
 * Loads a texture for `id` from an asset bundle and stores it in `mResource.Asset.images`. The
 * bundle comes from a local cache file when one exists; otherwise it is downloaded and its bytes
 * are handed on to be cached. `init` and `load` start at once, while `preload` only stores the
 * parameters and waits for `loadStart`. `load` sets `onlySave`, which fetches and caches the
 * bundle without keeping its texture. `mResource.Download` limits concurrent loads and stops two
 * loads of the same id. `mResource.Progress` tracks each id while it loads, and on failure the
 * `altanative` texture, when set, is stored instead.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class LoadImage : mObject {
	public string pid;
	public string id;
	public Vector3 scale;
	public string filepath;
	public string cacheFile;
	public string flag;
	public string cachePath;
	public ErrorWindow error;
	public bool isError;
	public bool isNotFound;
	/// <summary>
	/// This is the fallback texture stored under `id` when loading fails.
	/// </summary>
	public Texture altanative;
	private WWW www;
	private string URL;
	public bool readFlag;
	public byte[] imageBytes;
	
	/// <summary>
	/// When true, the bundle is fetched and cached, but no texture is read from it and the bundle
	/// is unloaded with its objects.
	/// </summary>
	private bool onlySave;

	private bool isDisposed;
	
	public enum Type {
		MusicThumb,
		AdvertiseThumb,
		CharactorIcon,
		MapIcon,
		SkillIcon,
		ItemIcon,
		LargeImage,
		Background,
		ModeImage,
		TwitterIcon,
	}
	
	public LoadImage() {
	}
	
	/// <summary>
	/// `altanative` is kept only when `altanativeUse` is true. An empty `cachePath` falls back to
	/// `mResource.Instance.CacheDataPath`.
	/// </summary>
	public LoadImage init(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, ErrorWindow error, Texture altanative, bool altanativeUse, string cachePath = null) {
	
		this.id = id;
		this.filepath = filepath;
		this.error = error;
		this.scale = scale;
		this.flag = flag;
		URL = url;
		this.cacheFile = cacheFile;
		isError = false;
		
		this.scale = mLayout.SetUpTexSize(this.scale);

		// An existing progress entry means another loader holds this id, so this one disables
		// itself and starts nothing.
		if(mResource.Progress.chk(this.id)) {
			this.enabled = false;
			return this;
		}

		mResource.Progress.set(this.id);

		onlySave = false;
		if(altanativeUse) {
			this.altanative = altanative;
		} else {
			this.altanative = null;
		}

		if(string.IsNullOrEmpty(cachePath)) {
			this.cachePath = mResource.Instance.CacheDataPath;
		} else {
			this.cachePath = cachePath;
		}
		
		StartCoroutine(setImage());
		return this;
	}

	public LoadImage init(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, ErrorWindow error) {
		return init(id, url, filepath, cacheFile, scale, flag, error, null, false);
	}
	
	public LoadImage init(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, Texture altanative) {
		return init(id, url, filepath, cacheFile, scale, flag, null, altanative, false);
	}
	
	public LoadImage init(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag) {
		return init(id, url, filepath, cacheFile, scale, flag, null, null, false);
	}
	
	public LoadImage init(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, ErrorWindow error, bool altanativeUse) {
		return init(id, url, filepath, cacheFile, scale, flag, error, null, altanativeUse);
	}
	
	public LoadImage init(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, Texture altanative, bool altanativeUse) {
		return init(id, url, filepath, cacheFile, scale, flag, null, altanative, altanativeUse);
	}
	
	public LoadImage init(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, bool altanativeUse) {
		return init(id, url, filepath, cacheFile, scale, flag, null, null, altanative != null);
	}
	
	/// <summary>
	/// Nothing is registered or started here, and `onlySave`, `altanative`, `cachePath` and
	/// `isError` keep their current values; `loadStart` later enables the component and runs
	/// `setImage`.
	/// </summary>
	public LoadImage preload(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag) {
		this.id = id;
		this.filepath = filepath;
		this.error = null;
		this.scale = scale;
		this.flag = flag;
		URL = url;
		this.cacheFile = cacheFile;

		this.scale = mLayout.SetUpTexSize(this.scale);

		this.enabled = false;
		return this;
	}
	
	/// <summary>
	/// The `onlySave` path: it goes through the same steps as `init` but never keeps the texture.
	/// </summary>
	public LoadImage load(string id, string url, string filepath, string cacheFile, Vector3 scale, string flag) {
		this.id = id;
		this.filepath = filepath;
		this.error = null;
		this.scale = scale;
		this.flag = flag;
		URL = url;
		this.cacheFile = cacheFile;
		this.isError = false;
		this.scale = mLayout.SetUpTexSize(this.scale);

		onlySave = true;

		if(mResource.Progress.chk(this.id)) {
			this.enabled = false;
			return this;
		}
		mResource.Progress.set(this.id);
		
		this.altanative = null;
		
		if(string.IsNullOrEmpty(cachePath)) {
			cachePath = mResource.Instance.CacheDataPath;
		} else {
			cachePath = cachePath;
		}
		
		StartCoroutine(setImage());
		return this;
	}
	
	/// <summary>
	/// This starts `setImage` without checking or setting a progress entry, unlike `init` and
	/// `load`.
	/// </summary>
	public void loadStart() {
		this.enabled = true;
		StartCoroutine(setImage());
	}
	
	/// <summary>
	/// TestMode picks the test host, Japanese the JP one, any other language EN; LargeImage shares
	/// the Chara host, and an unlisted type returns null.
	/// </summary>
	public static string getURL(Type type) {
		if(type == Type.MusicThumb) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Img : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Img : Setting.www.EN.Img;
		} else if(type == Type.AdvertiseThumb) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Ad : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Ad : Setting.www.EN.Ad;
		} else if(type == Type.CharactorIcon) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Chara : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Chara : Setting.www.EN.Chara;
		} else if(type == Type.MapIcon) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Map : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Map : Setting.www.EN.Map;
		} else if(type == Type.SkillIcon) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Skill : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Skill : Setting.www.EN.Skill;
		} else if(type == Type.ItemIcon) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Item : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Item : Setting.www.EN.Item;
		} else if(type == Type.LargeImage) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Chara : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Chara : Setting.www.EN.Chara;
		} else if(type == Type.Background) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Background : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Background : Setting.www.EN.Background;
		} else if(type == Type.ModeImage) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Mode : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Mode : Setting.www.EN.Mode;
		} else if(type == Type.TwitterIcon) {
			return mResource.Instance.scene.TestMode ? Setting.www.Test.Artist : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Artist : Setting.www.EN.Artist;
		}
		
		
		return null;
	}
	
	public System.Collections.IEnumerator setImage() {
		// Image extensions are rewritten to the bundle extension and then lower-cased; for
		// example, `chara/01.png` becomes `chara/01.unity3d`.
		if(!string.IsNullOrEmpty(filepath)){ 
			filepath = filepath.Replace(".png", ".unity3d");
			filepath = filepath.Replace(".jpeg", ".unity3d");
			filepath = filepath.Replace(".jpg", ".unity3d");
			filepath = filepath.Replace(".tiff", ".unity3d");
			filepath = filepath.ToLower();
		}
	
		if(!string.IsNullOrEmpty(cacheFile)){ 
			cacheFile = cacheFile.Replace(".png", ".unity3d");
			cacheFile = cacheFile.Replace(".jpeg", ".unity3d");
			cacheFile = cacheFile.Replace(".jpg", ".unity3d");
			cacheFile = cacheFile.Replace(".tiff", ".unity3d");
			cacheFile = cacheFile.ToLower();
		}

	
		// The cache file is looked up as `cachePath/cacheFile`, using the rewritten name.
		string folder = string.Format("{0}", cachePath);
		string path = string.Format("{0}/{1}", folder, cacheFile);
		
		
		// When a texture is already in memory and only a display load was asked for, the coroutine
		// waits on the download queue and then skips to the cleanup at the end.
		if(!onlySave && mResource.Asset.images.ContainsKey(id) && mResource.Asset.images[id] != null) {
			yield return StartCoroutine(mResource.Download.wait());
		} else if(!File.Exists(path) || mResource.Instance.scene.loadAlways) {

			if(!mResource.Instance.scene.disableNetwork && Application.internetReachability != NetworkReachability.NotReachable) {
				bool errorFlag = false;

				yield return StartCoroutine(mResource.Download.wait());
	
				// The coroutine waits while three or more downloads are registered. If `id` is
				// already registered, another loader has it and this one stops.
				while(mResource.Download.count() >= 3) {
					if(Destroid) {
						yield break;
					}
					yield return Setting.www.WaitTime;
				}
				if(mResource.Download.chk(id)) {
					yield break;
				}
				mResource.Download.set(id);

				yield return StartCoroutine(mResource.Download.wait());

				if(Destroid || isDisposed) {
					yield break;
				}
				
				try {
					if(string.IsNullOrEmpty(filepath)) {
						// An empty `filepath` means `URL` is the whole bundle address. Otherwise
						// the address is built as `URL/AssetBundleFolder/filepath`.
						www = new WWW(string.Format("{0}", URL));
					} else {
						www = new WWW(string.Format("{0}/{1}/{2}", URL, Setting.www.AssetBundleFolder, filepath));
					}
				} catch(Exception e) {
					Debug.Log(e.Message + e.StackTrace);
					yield break;
				}
		
				I = 0;
				// As in the data loader, `I` counts frames, `TryCount` caps the wait, and a set
				// `unreachableNetwork` holds the loop open.
				while((!www.isDone && I < Setting.www.TryCount && www.error == null) || mResource.Instance.scene.unreachableNetwork) {
			
					if(mResource.Instance.scene.disableNetwork || Application.internetReachability == NetworkReachability.NotReachable) {
						errorFlag = true;
						break;
					}
					
					yield return null;
			
					if(Destroid || isDisposed || www == null) {
						yield break;
					}
					
					mResource.Progress.set(id, www.progress);
					
			
					I++;
				}
		
				if(Destroid || isDisposed) {
					yield break;
				}
				
				if(I < Setting.www.TryCount && !errorFlag && www.error == null && www.assetBundle != null) {
					
					if(!onlySave) {
						// The asset name is `filepath` without its extension, upper-cased; for
						// example, `chara/01.unity3d` gives `CHARA/01`. The `as` cast stores null
						// if the asset is not a Texture.
						var req = string.IsNullOrEmpty(filepath) ? www.assetBundle.LoadAllAssetsAsync<Texture>() : www.assetBundle.LoadAssetAsync<Texture>(filepath.Replace(".unity3d", string.Empty).ToUpper());
						while(!req.isDone){
							yield return null;
						}
					
						mResource.Asset.images[id] = req.asset as Texture;
						mResource.Asset.loadImage.Add(id);
					
						yield return null;
					}
					
					mResource.Progress.set(id, 1);
			        mResource.Download.unset(id);
					
					// Unloading with `true` also destroys objects loaded from the bundle, which
					// suits `onlySave`. Otherwise `false` keeps the stored texture alive.
					if (www.assetBundle != null && onlySave) {
						www.assetBundle.Unload(true);
					} else {
						www.assetBundle.Unload(false);
					}
					
					// The write is only created here and stored in `mResource.Thread.load`; this
					// method does not start it itself.
					mResource.Thread.load = FileWrite(path, folder, www.bytes);

					yield return null;
			
					Dispose();
			
				} else {
					if(www.error != null) {
						isNotFound = true;
					}
					isError = true;
			
					if(error != null) {
						WindowController.Init("ErrorWindow", error, WindowController.WindowOption.Show);
					}
					
					// A failure stores the fallback texture when one is set; otherwise the image
					// entry is removed.
					if(altanative != null) {
						mResource.Asset.images[id] = altanative;
					} else {
						mResource.Asset.destroyImage(id);
					}
					mResource.Download.unset(id);
					Debug.Log("error" + id + www.error);
				}
				
				yield return null;
				
				mResource.Progress.unset(id);
			} else {
				// This branch covers a disabled network or no reachability, so normally no request
				// exists yet.
				if(www != null) {
					Dispose();
				}
				isError = true;
		
				if(error != null) {
					WindowController.Init("ErrorWindow", error, WindowController.WindowOption.Show);
				}
		
				if(altanative != null) {
					mResource.Asset.images[id] = altanative;
				} else {
					mResource.Asset.destroyImage(id);
				}

				if(flag != null) {
					mResource.Status.unset(flag);
				}
			}
		} else {
			bool errorFlag = false;
			
			// Reading from the cache uses the same throttle and duplicate check as the network
			// path.
			yield return StartCoroutine(mResource.Download.wait());
	
			while(mResource.Download.count() >= 3) {
				if(Destroid) {
					yield break;
				}
				yield return Setting.www.WaitTime;
			}
			if(mResource.Download.chk(id)) {
				yield break;
			}
			mResource.Download.set(id);

			yield return StartCoroutine(mResource.Download.wait());

			if(Destroid || isDisposed) {
				yield break;
			}
			
			try {
				www = new WWW(string.Format("file:///{0}", path));
			} catch(Exception e) {
				Debug.Log(e.Message + e.StackTrace);
				yield break;
			}
			I = 0;
			while(!www.isDone && I < Setting.www.TryCount && www.error == null) {
				yield return null;
			
				if(Destroid || isDisposed || www == null) {
					yield break;
				}
					
				mResource.Progress.set(id, www.progress);
				
				I++;
			}
	
			if(Destroid || isDisposed) {
				yield break;
			}
				
			// Unlike the network path, nothing is written back here, because the bundle is already
			// on disk.
			if(I < Setting.www.TryCount && !errorFlag && www.error == null && www.assetBundle != null) {
					
				if(!onlySave) {
					var req = string.IsNullOrEmpty(filepath) ? www.assetBundle.LoadAllAssetsAsync<Texture>() : www.assetBundle.LoadAssetAsync<Texture>(filepath.Replace(".unity3d", string.Empty).ToUpper());
					while(!req.isDone){
						yield return null;
					}
					
					mResource.Asset.images[id] = req.asset as Texture;
					mResource.Asset.loadImage.Add(id);
					
					yield return null;
				}
					
				mResource.Progress.set(id, 1);
		        mResource.Download.unset(id);
					
				if (www.assetBundle != null && onlySave) {
					www.assetBundle.Unload(true);
				} else {
					www.assetBundle.Unload(false);
				}
				
				yield return null;
			
				Dispose();
			
			} else {
				if(www.error != null) {
					isNotFound = true;
				}
				isError = true;
			
				if(error != null) {
					WindowController.Init("ErrorWindow", error, WindowController.WindowOption.Show);
				}
					
				if(altanative != null) {
					mResource.Asset.images[id] = altanative;
				} else {
					mResource.Asset.destroyImage(id);
				}
				mResource.Download.unset(id);
				Debug.Log("error" + www.error);
			}
				
			yield return null;
				
			mResource.Progress.unset(id);
		}
		// Every path that does not exit early ends here. The component is marked finished and
		// disabled but not destroyed, which `Stop` checks through `Destroid` and `enabled`.
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
		Destroid = true;
		this.enabled = false;
		imageBytes = null;
	}
	
	/// <summary>
	/// Only an error-free request is queued for disposal; in every case, `isDisposed` makes the
	/// running coroutine exit at its next check.
	/// </summary>
	public void Dispose() {
		if(www == null) return;
		if(isDisposed) return;
		isDisposed = true;
	
		if(string.IsNullOrEmpty(www.error)) {
			mResource.Instance.disposeQueue.Enqueue(www);			
		}
	}
	
	/// <summary>
	/// Stop cancels only a live, enabled load that holds a progress entry and has no image key yet;
	/// a key with a null value still counts as present. It then takes the error path and destroys
	/// the component.
	/// </summary>
	public void Stop() {
		if(Destroid) return;
		if(!this.enabled) return;
		if(!mResource.Progress.chk(id)) return;
		if(mResource.Asset.images.ContainsKey(id)) return;
		StopAllCoroutines();
		isError = true;
	
		if(error != null) {
			WindowController.Init("ErrorWindow", error, WindowController.WindowOption.Show);
		}
	
		if(altanative != null) {
			mResource.Asset.images[id] = altanative;
		} else {
			mResource.Asset.destroyImage(id);
		}
		mResource.Download.unset(id);
		Destroy(this);
	}
	
	/// <summary>
	/// Null or empty bytes write nothing. The write waits on the same three-download throttle,
	/// gives up if `isError` is set, and holds a download entry for `id` while it runs. Write
	/// errors are logged and swallowed, and the download and progress entries are cleared either
	/// way.
	/// </summary>
	public System.Collections.IEnumerator FileWrite(string path, string folder, byte[] bArray) {
		if(bArray == null || bArray.Length < 1) {
			yield break;
		}
		
		while(mResource.Download.count() >= 3) {
			if(isError) {
				yield break;
			}
			yield return Setting.www.WaitTime;
		}
		mResource.Download.set(id);
		yield return null;

		try {
			if(File.Exists(path)) {
				File.Delete(path);
			}
			File.WriteAllBytes(path, bArray);
		} catch(Exception e) {
			Debug.Log(e.Message);
		}
		
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
	}
	
	/// <summary>
	/// Reading waits on a looser limit of five downloads, checked every frame. On success,
	/// `imageBytes` holds the file contents, and a read error leaves it unchanged. `readFlag` is
	/// cleared when the read is done.
	/// </summary>
	public System.Collections.IEnumerator FileRead(string path) {
		if(!File.Exists(path)) {
			yield break;
		}
		
		while(mResource.Download.count() >= 5) {
			if(Destroid) {
				yield break;
			}
			yield return null;
		}
		mResource.Download.set(id);
		yield return null;

		try {
			imageBytes = File.ReadAllBytes(path);
		} catch(Exception e) {
			Debug.Log(e.Message);
		}
		yield return null;
		
		
		readFlag = false;
		mResource.Download.unset(id);
	}
	
	public void iPhoneBackupFlag(string path) {
	}

	void OnDestroy() {
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
		Destroid = true;
		// The id and path are cleared only after the entries keyed by `id` have been removed.
		id = null;
		filepath = null;
		Dispose();
	}
	
	/// <summary>
	/// This also runs when `setImage` disables the component at its end; `Dispose` then returns
	/// early because `isDisposed` or a null `www` stops it.
	/// </summary>
	void OnDisable() {
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
		Dispose();
	}
}
