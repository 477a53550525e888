/*
 * Loads one asset bundle for a component and either unpacks one named asset into the shared
 * mResource tables or only refreshes its cache file. init or load records the request, skips it if
 * mResource.Progress already tracks the id, and starts the setImage coroutine. setImage does
 * nothing when the asset is already in memory. Otherwise it downloads the bundle from the asset
 * server or reads it from the cache folder, reports progress each frame, and caps parallel
 * transfers through mResource.Download. Downloaded bytes are handed to FileWrite to be written
 * back to the cache. The component then destroys itself, and OnDestroy and OnDisable clear the
 * id's progress and download entries.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// リソースローダー
/// </summary>
public class LoadBase : mObject
{

	public string pid;

	public string id;

	/// <summary>
	/// Asset kind that setImage compares against "AudioClip", "Texture", "UIAtlas" or "UIFont";
	/// init and load force it to "Texture" whenever imageType is not None.
	/// </summary>
	public string type;

	/// <summary>
	/// Path relative to both cachePath and the server's AssetBundleFolder; with ".unity3d" removed
	/// and upper-cased, it also names the asset inside the bundle.
	/// </summary>
	public string filepath;

	public string cacheFile;

	/// <summary>
	/// Status key cleared through mResource.Status.unset when the network is unavailable; when it
	/// is null, that step is skipped.
	/// </summary>
	public string flag;

	/// <summary>
	/// Cache folder; when init or load gets a null or empty value, mResource.Instance.CacheDataPath
	/// is used instead.
	/// </summary>
	public string cachePath;

	/// <summary>
	/// Set when a transfer or read fails or the network is off; FileWrite stops waiting for a
	/// download slot once it is set.
	/// </summary>
	public bool isError;

	public bool isNotFound;
	
	/// <summary>
	/// Request in flight; Dispose hands it to mResource.Instance.disposeQueue rather than releasing
	/// it here.
	/// </summary>
	private WWW www;

	public bool readFlag;
	
	public byte[] imageBytes;
	
	/// <summary>
	/// Key into mResource.Asset.resourceTex for textures; any value other than None turns the load
	/// into a texture load.
	/// </summary>
	public mLayout.AlternativeImageType imageType;

	/// <summary>
	/// False for init and true for load. When true, setImage skips the in-memory checks, extracts
	/// nothing, and unloads the bundle together with all its objects after the bytes are taken for
	/// caching.
	/// </summary>
	private bool onlySave;

	/// <summary>
	/// Set once by Dispose; setImage checks it after each wait and stops if it is set.
	/// </summary>
	private bool isDisposed;
	
	/// <summary>
	/// Starts a load that puts the asset into memory (onlySave false). If mResource.Progress
	/// already tracks the id, the component is disabled and returned without starting anything, so
	/// only one loader works per id. Otherwise the id is registered before setImage starts.
	/// </summary>
	public LoadBase init(string id, string type, string filepath, string cacheFile, string cachePath = null, mLayout.AlternativeImageType imageType = mLayout.AlternativeImageType.None)
	{
		this.id = id;
		this.filepath = filepath;
		this.flag = this.flag;
		this.type = type;
		this.imageType = imageType;
		this.cacheFile = cacheFile;
		this.isError = false;

        if (this.imageType != mLayout.AlternativeImageType.None)
			this.type = "Texture";

        if (mResource.Progress.chk(this.id)) {
            base.enabled = false;
            return this;
        }

		mResource.Progress.set(this.id);
		this.onlySave = false;

        if (string.IsNullOrEmpty(cachePath)) {
            this.cachePath = mResource.Instance.CacheDataPath;
		} else {
			this.cachePath = cachePath;
		}
		
        
		
		// The coroutine runs on this component, so destroying the component ends the load.
		base.StartCoroutine(this.setImage());
		return this;
	}
	
	/// <summary>
	/// Does the same bookkeeping as init but sets onlySave, so the bundle is only fetched and
	/// cached, not unpacked into the shared tables.
	/// </summary>
	public LoadBase load(string id, string type, string filepath, string cacheFile, string cachePath = null, mLayout.AlternativeImageType imageType = mLayout.AlternativeImageType.None)
	{
		this.id = id;
		this.filepath = filepath;
		this.flag = this.flag;
		this.type = type;
		this.imageType = imageType;
		this.cacheFile = cacheFile;
		this.isError = false;
		this.onlySave = true;

		if (this.imageType != mLayout.AlternativeImageType.None)
			this.type = "Texture";
		
		if (mResource.Progress.chk(this.id)) {
            base.enabled = false;
            return this;
		}
		
		mResource.Progress.set(this.id);
		
		if (string.IsNullOrEmpty(cachePath)) {
			this.cachePath = mResource.Instance.CacheDataPath;
		} else {
			this.cachePath = cachePath;
		}
		
		
		
		base.StartCoroutine(this.setImage());
		return this;
	}


	//続き
	public void loadStart()
	{
		base.enabled = true;
		base.StartCoroutine(this.setImage());
	}

	/// <summary>
	/// Takes one of three paths. It does nothing when the asset is already loaded, downloads when
	/// the cache file is missing or a scene flag forces reloading, and otherwise reads the cached
	/// file through a file URL. Both fetching paths share the same steps: wait for a slot, register
	/// the id, poll the request one frame at a time, unpack by type, then release.
	/// </summary>
	public IEnumerator setImage()
	{
		string folder = string.Format("{0}", this.cachePath);
		// Full cache path: cachePath "/data" and filepath "se/a.unity3d" give
		// "/data/se/a.unity3d". FileWrite writes to this path and the local branch reads from it.
		string path = string.Format("{0}/{1}", folder, this.filepath);
		
		// Each empty branch means the requested object is already held in memory, so control drops
		// straight to the final cleanup. onlySave bypasses the first four checks so that a
		// cache-only request still fetches, but a bundle stored as "Base_"+id still skips it.
		if (!this.onlySave && this.type == "AudioClip" && mResource.Asset.audios.ContainsKey(this.id) && mResource.Asset.audios[this.id] != null)
		{
		}else if (!this.onlySave && this.type == "Texture" && mResource.Asset.resourceTex.ContainsKey(this.imageType) && mResource.Asset.resourceTex[this.imageType] != null)
		{
		}else if (!this.onlySave && this.type == "UIAtlas" && mResource.Component.resource.ContainsKey(this.id) && mResource.Component.resource[this.id] != null)
		{
		}else if (!this.onlySave && this.type == "UIFont" && mResource.Component.resource.ContainsKey(this.id) && mResource.Component.resource[this.id] != null)
		{
		}else if (mResource.Asset.asset.ContainsKey("Base_" + this.id) && mResource.Asset.asset["Base_" + this.id] != null)
		{
		}else if (!File.Exists(path) || mResource.Instance.scene.loadAlways || mResource.Instance.scene.loadAlwaysSound){
            // Drops any bundle kept under "Base_"+id before fetching a new copy.
            mResource.Asset.destroyAsset("Base_" + this.id);
            yield return null;
            // When the scene disables networking or the device reports no reachability, the else
            // branch below marks the request failed instead of downloading.
            if (!mResource.Instance.scene.disableNetwork && Application.internetReachability != NetworkReachability.NotReachable)
            {
                bool errorFlag = false;
                yield return base.StartCoroutine(mResource.Download.wait());
                // Proceeds only once fewer than three ids are registered in mResource.Download,
                // checking Destroid on each wait so that a destroyed loader stops.
                while (mResource.Download.count() >= 3)
                {
                    if (this.Destroid)
                    {
                        yield break;
                    }
                    yield return Setting.www.WaitTime;
                }
                // If another loader is already downloading this id, this one stops here.
                if (mResource.Download.chk(this.id))
                {
                    yield break;
                }
                mResource.Download.set(this.id);
                yield return base.StartCoroutine(mResource.Download.wait());
                if (this.Destroid || this.isDisposed)
                {
                    yield break;
                }
                try
                {
                    // The URL is host/AssetBundleFolder/filepath?t=unixtime. The host depends on
                    // TestMode and language, and the time query makes each request URL distinct.
                    this.www = new WWW(string.Format("{0}/{1}/{2}", (mResource.Instance.scene.TestMode ? Setting.www.Test.Asset : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Asset : Setting.www.EN.Asset), Setting.www.AssetBundleFolder, this.filepath + "?t=" + mUtil.DateTime2UnixTime(DateTime.UtcNow)));
                }
                catch (Exception ex)
                {
                    Exception ex2 = ex;
                    Debug.Log(ex2.Message + ex2.StackTrace);
                    yield break;
                }
                this.I = 0;
                while (!www.isDone && this.I < Setting.www.TryCount && www.error == null || mResource.Instance.scene.unreachableNetwork)
                {
                    if (mResource.Instance.scene.disableNetwork || Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        errorFlag = true;
                        break;
                    }
                    yield return null;
                    if (this.Destroid || this.isDisposed || www == null)
                    {
                        yield break;
                    }
                    mResource.Progress.set(this.id, this.www.progress);
                    this.I++;
                }
                if (this.Destroid || this.isDisposed)
                {
                    yield break;
                }
                // Success needs the frame budget unspent, no reachability break, no request error,
                // and a bundle; anything else goes to the failure branch.
                if (this.I < Setting.www.TryCount && !errorFlag && www.error == null && this.www.assetBundle != null)
                {
                    if (!this.onlySave)
                    {
                        if (this.type == "AudioClip")
                        {
                            // The asset name is filepath without ".unity3d", upper-cased:
                            // "se/click.unity3d" is looked up as "SE/CLICK".
                            AssetBundleRequest req = www.assetBundle.LoadAssetAsync<AudioClip>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
                            while (!req.isDone)
                            {
                                yield return null;
                            }
                            mResource.Asset.audios[this.id] = (req.asset as AudioClip);
                            yield return null;
                        }
                        if (this.type == "Texture")
                        {
                            AssetBundleRequest req = www.assetBundle.LoadAssetAsync<Texture>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
                            while (!req.isDone)
                            {
                                yield return null;
                            }
                            mResource.Asset.resourceTex[this.imageType] = (req.asset as Texture);
                            yield return null;
                        }
                        if (this.type == "UIAtlas")
                        {
                            AssetBundleRequest req = www.assetBundle.LoadAssetAsync<GameObject>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
                            while (!req.isDone)
                            {
                                yield return null;
                            }
                            mResource.Component.load[this.id] = (req.asset as GameObject);
                            // The atlas prefab is kept in Component.load and its UIAtlas component
                            // in Component.resource; the atlas texture is then passed to
                            // mLayout.SetUpTexture.
                            mResource.Component.resource[this.id] = (mResource.Component.load[this.id] as GameObject).GetComponent("UIAtlas");
                            mLayout.SetUpTexture(((UIAtlas)mResource.Component.resource[this.id]).texture);
                            yield return null;
                        }
                        if (this.type == "UIFont")
                        {
                            AssetBundleRequest req = www.assetBundle.LoadAssetAsync<GameObject>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
                            while (!req.isDone)
                            {
                                yield return null;
                            }
                            mResource.Component.load[this.id] = (req.asset as GameObject);
                            mResource.Component.resource[this.id] = (mResource.Component.load[this.id] as GameObject).GetComponent("UIFont");
                            yield return null;
                        }
                    }
                    mResource.Progress.set(this.id, 1f);
                    mResource.Download.unset(this.id);
                    // Unity's Unload(true) also destroys objects loaded from the bundle, which
                    // suits cache-only requests. Unload(false) frees the bundle but keeps the
                    // clip, texture or prefab just stored in the shared tables.
                    if (this.www.assetBundle != null && this.onlySave)
                    {
                        this.www.assetBundle.Unload(true);
                    }
                    else
                    {
                        this.www.assetBundle.Unload(false);
                    }

                    // The write is not started here. The FileWrite iterator is stored in
                    // mResource.Thread.load, carrying the downloaded bytes and the same cache path
                    // that the local branch reads.
                    mResource.Thread.load = this.FileWrite(path, folder, this.www.bytes);
                    yield return null;
                    this.Dispose();
                }
                else
                {
                    yield return null;
                    // On failure, isError is set for callers and the download slot is freed.
                    this.isError = true;
                    yield return null;
                    mResource.Download.unset(this.id);
                    yield return null;
                }
                yield return null;
                mResource.Progress.unset(this.id);
                yield return Setting.www.DestroyWaitTime;
            }
            else {
                // With the network unavailable, the request is marked failed, any audio stored
                // under the id is destroyed, and flag, if set, is cleared from mResource.Status.
                if (www != null) {
                    this.Dispose();
                }
                this.isError = true;
                mResource.Asset.destroyAudio(this.id);
                if (this.flag != null)
                {
                    mResource.Status.unset(this.flag);
                }
            }
		}else{
			mResource.Asset.destroyAsset("Base_" + this.id);
			yield return null;
			bool errorFlag = false;
			yield return base.StartCoroutine(mResource.Download.wait());
			while (mResource.Download.count() >= 3) {
				if (this.Destroid) {
					yield break;
				}
				yield return Setting.www.WaitTime;
			}
			if (mResource.Download.chk(this.id)) {
				yield break;
			}
			mResource.Download.set(this.id);
			if (this.Destroid || this.isDisposed) {
				yield break;
			}
			try {
				this.www = new WWW(string.Format("file:///{0}", path));
			} catch (Exception ex) {
				Exception ex2 = ex;
				Debug.Log(ex2.Message + ex2.StackTrace);
				yield break;
			}
			this.I = 0;
			// Unlike the download loop, this one has no unreachableNetwork override; it ends on
			// completion, on error, or after TryCount frames.
			while (!this.www.isDone && this.I < Setting.www.TryCount && this.www.error == null) {
				yield return null;
				if (this.Destroid || this.isDisposed || this.www == null) {
					yield break;
				}
				mResource.Progress.set(this.id, this.www.progress);
				this.I++;
			}
			if (this.Destroid || this.isDisposed) {
				yield break;
			}
			if (this.I < Setting.www.TryCount && !errorFlag && this.www.error == null && this.www.assetBundle != null) {
				if (!this.onlySave) {
					if (this.type == "AudioClip") {
						AssetBundleRequest req = this.www.assetBundle.LoadAssetAsync<AudioClip>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
						while (!req.isDone) {
							yield return null;
						}
						mResource.Asset.audios[this.id] = (req.asset as AudioClip);
						yield return null;
					}
					if (this.type == "Texture") {
						AssetBundleRequest req = this.www.assetBundle.LoadAssetAsync<Texture>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
						while (!req.isDone) {
							yield return null;
						}
						mResource.Asset.resourceTex[this.imageType] = (req.asset as Texture);
						yield return null;
					}
					if (this.type == "UIAtlas") {
						AssetBundleRequest req = this.www.assetBundle.LoadAssetAsync<GameObject>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
						while (!req.isDone) {
							yield return null;
						}
						mResource.Component.load[this.id] = (req.asset as GameObject);
						mResource.Component.resource[this.id] = (mResource.Component.load[this.id] as GameObject).GetComponent("UIAtlas");
						mLayout.SetUpTexture(((UIAtlas)mResource.Component.resource[this.id]).texture);
						yield return null;
					}
					if (this.type == "UIFont") {
						AssetBundleRequest req = this.www.assetBundle.LoadAssetAsync<GameObject>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
						while (!req.isDone) {
							yield return null;
						}
						mResource.Component.load[this.id] = (req.asset as GameObject);
						mResource.Component.resource[this.id] = (mResource.Component.load[this.id] as GameObject).GetComponent("UIFont");
						yield return null;
					}
				}
				mResource.Progress.set(this.id, 1f);
				mResource.Download.unset(this.id);
				if (this.www.assetBundle != null && this.onlySave) {
					this.www.assetBundle.Unload(true);
				} else {
                    this.www.assetBundle.Unload(false);
				}
			} else {
				this.isError = true;
				mResource.Download.unset(this.id);
			}
			// Here Dispose runs on both outcomes, whereas the download path disposes only on
			// success.
			this.Dispose();
			yield return null;
			mResource.Progress.unset(this.id);
			yield return Setting.www.DestroyWaitTime;
		}
		
		// Final cleanup for any path that reaches the end, including the already-loaded case: it
		// frees the id, marks the loader finished, and destroys the component, which runs
		// OnDestroy.
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
		this.Destroid = true;

        base.enabled =false;
        UnityEngine.Object.Destroy(this);
	}
	
	/// <summary>
	/// Runs at most once and only when a request exists; a request that has an error string is
	/// marked disposed but not queued.
	/// </summary>
	public void Dispose()
	{
		if (this.www == null) {
			return;
		}
		if (this.isDisposed) {
			return;
		}
		this.isDisposed = true;
		if (string.IsNullOrEmpty(this.www.error)) {
			mResource.Instance.disposeQueue.Enqueue(this.www);
		}
	}
	
	/// <summary>
	/// Returns at once for null or empty bytes. Otherwise it waits until fewer than three ids are
	/// active, giving up if isError becomes set, then registers the id while it replaces the file.
	/// An I/O exception is logged with its stack trace only, and the id's download and progress
	/// entries are cleared either way.
	/// </summary>
	public IEnumerator FileWrite(string path, string folder, byte[] bArray) {
        if (bArray == null || bArray.Length < 1) {
            yield break;
        }
		while (mResource.Download.count() >= 3) {
			if (this.isError) {
				yield break;
			}
			yield return Setting.www.WaitTime;
		}
		mResource.Download.set(this.id);
		yield return null;
		try {
			if (File.Exists(path)) {
                File.Delete(path);
            }
            File.WriteAllBytes(path, bArray);
		} catch (Exception ex) {
			Exception ex2 = ex;
			Debug.Log(ex2.StackTrace);
		}
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
	}

	public void iPhoneBackupFlag(string path)
	{
	}
	
	/// <summary>
	/// The entries are unset before id is nulled, because both calls need the id; Destroid stops
	/// any loop that checks it.
	/// </summary>
	private void OnDestroy()
	{
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
		this.Destroid = true;
		this.id = null;
		this.filepath = null;
		if (this.www != null) {
			this.Dispose();
		}
	}
	
	/// <summary>
	/// Releases the id's download and progress entries and queues the request, as on destroy, but
	/// leaves id and Destroid unchanged.
	/// </summary>
	private void OnDisable()
	{
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
		if (this.www != null) {
			this.Dispose();
		}
	}
}
