/*
 * Fetches a whole asset bundle by id and keeps it in mResource.Asset.asset. It downloads from a
 * host chosen by Type when the copy under Application.persistentDataPath is missing or reloading
 * is forced, and otherwise reads that copy from disk. init records the request in
 * mResource.Progress and starts setAsset, which limits parallel downloads through
 * mResource.Download, polls the request one frame at a time, and on failure sets isError and can
 * show an ErrorWindow. Downloaded bytes go to FileWrite to refresh the disk copy unless alwaysLoad
 * is set. On Android the back key can cancel a slow load, and get<T> pulls named assets out of a
 * stored bundle.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Loader型
/// </summary>
public class LoadAsset : mObject
{

	/// <summary>
	/// Type
	/// 0 / VR素材
	/// 1 / Data素材
	/// </summary>
	public enum Type
	{
		VR,
		Data
	}

	public enum AssetType{
		Sound,
		TextData,
		MusicAtlas
	}

	public string id;

	/// <summary>
	/// Relative path used both under persistentDataPath and under the server's AssetBundleFolder.
	/// </summary>
	public string filepath;

	/// <summary>
	/// Status key cleared from mResource.Status when the load is cancelled or the network is
	/// disabled; when it is null, that step is skipped.
	/// </summary>
	public string flag;

	/// <summary>
	/// Window shown on failure or cancellation; when it is null, nothing is shown.
	/// </summary>
	public ErrorWindow error;

	public Type type;

	public bool isError;

	/// <summary>
	/// Set only when the request reports an error string, as opposed to other failures such as
	/// running out of frames.
	/// </summary>
	public bool isNotFound;

	public int version;

	private WWW www;

	private bool enableBack;

	/// <summary>
	/// Holds mResource.Time.time from when init ran; keyDownBack measures BackEnableTime from this
	/// value.
	/// </summary>
	private double timer;

	private bool onlySave;

	/// <summary>
	/// Forces a download even when a disk copy exists, and skips writing the downloaded bytes back.
	/// </summary>
	private bool alwaysLoad;

	private bool isDisposed;

	/// <summary>
	/// Unlike LoadBase.init, this has no duplicate check: the id is registered in
	/// mResource.Progress and setAsset starts at once.
	/// </summary>
	public LoadAsset init(string id, Type type, string filepath, string flag, ErrorWindow error, bool enableBack, int version, bool alwaysLoad = false)
	{
		this.id = id;
		this.filepath = filepath;
		this.flag = flag;
		this.error = error;
		this.version = version;
		this.enableBack = enableBack;
		this.timer = mResource.Time.time;
		this.alwaysLoad = alwaysLoad;
		this.isError = false;
		this.onlySave = false;
		this.type = type;
		mResource.Progress.set(this.id);
		base.StartCoroutine(this.setAsset());
		return this;
	}

	/// <summary>
	/// The shorter overloads default to no error window, back key off, version 1, and alwaysLoad
	/// false.
	/// </summary>
	public LoadAsset init(string id, Type type, string filepath, string flag)
	{
		return this.init(id, type, filepath, flag, null, false, 1, false);
	}

	public LoadAsset init(string id, Type type, string filepath, string flag, int version)
	{
		return this.init(id, type, filepath, flag, null, false, version, false);
	}

    public LoadAsset init(string id, Type type, string filepath, string flag, ErrorWindow error, bool enableBack)
    {
        return this.init(id, type, filepath, flag, error, enableBack, 1, false);
    }

	/// <summary>
	/// Picks the test host in TestMode, otherwise the Japanese or English host by language. VR and
	/// Data have their own entries, and any other value falls back to the Base entry.
	/// </summary>
	public static string getURL(Type type)
	{
        if (type == Type.VR)
            return mResource.Instance.scene.TestMode ? Setting.www.Test.VR : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.VR : Setting.www.EN.VR;
        if (type == Type.Data)
            return mResource.Instance.scene.TestMode ? Setting.www.Test.Data : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Data : Setting.www.EN.Data;
        return mResource.Instance.scene.TestMode ? Setting.www.Test.Base : mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Base : Setting.www.EN.Base;
	}

	/// <summary>
	/// Takes one of three paths. It does nothing if a bundle is already stored under id, downloads
	/// if the disk copy is missing or alwaysLoad or a scene flag forces it, and otherwise reads the
	/// disk copy. Both fetch paths end by storing the bundle in mResource.Asset.asset under id.
	/// </summary>
	public IEnumerator setAsset()
	{
		string folder = string.Format("{0}", Application.persistentDataPath);
		string path = string.Format("{0}/{1}", folder, this.filepath);

        if (mResource.Asset.asset.ContainsKey(this.id) && mResource.Asset.asset[this.id] != null)
        {
        }
        else if (!File.Exists(path) || this.alwaysLoad || mResource.Instance.scene.loadAlways || mResource.Instance.scene.loadAlwaysSound)
        {
            // Only disableNetwork is tested before starting; lost reachability is caught inside
            // the polling loop.
            if (!mResource.Instance.scene.disableNetwork)
            {
                mResource.Asset.destroyAsset(this.id);
                yield return null;
                bool errorFlag = false;
                yield return base.StartCoroutine(mResource.Download.wait());
                // Waits while two or more downloads are registered, so this loader runs alongside
                // at most one other; FileWrite uses a limit of three.
                while (mResource.Download.count() >= 2)
                {
                    if (this.Destroid)
                    {
                        yield break;
                    }
                    yield return Setting.www.WaitTime;
                }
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
                    // The URL is host/AssetBundleFolder/filepath?t=unixtime, with the host taken
                    // from getURL(type).
                    www = new WWW(string.Format("{0}/{1}/{2}?t={3}", new object[]
                            {
                                LoadAsset.getURL(this.type),
                                Setting.www.AssetBundleFolder,
                                this.filepath,
                                mUtil.DateTime2UnixTime(DateTime.UtcNow)
                            }));
                }
                catch (Exception ex)
                {
                    Exception ex2 = ex;
                    Debug.Log(ex2.Message + ex2.StackTrace);
                    yield break;
                }
                this.I = 0;
                // Grouped as (not done and under TryCount and no error) or unreachableNetwork;
                // while that flag is set, only the reachability break, a teardown check, or the
                // flag clearing ends the loop.
                while (!this.www.isDone && this.I < Setting.www.TryCount && this.www.error == null || mResource.Instance.scene.unreachableNetwork)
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
                if (this.I < Setting.www.TryCount && !errorFlag && www.error == null && this.www.assetBundle != null)
                {
                    if (!this.onlySave)
                    {
                    }
                    mResource.Progress.set(this.id, 1f);
                    mResource.Download.unset(this.id);
                    if (this.www.assetBundle != null && this.onlySave)
                    {
                        this.www.assetBundle.Unload(true);
                    }
                    else
                    {
                        // The bundle itself stays loaded and is stored by id; get<T> reads named
                        // assets from it later.
                        mResource.Asset.asset[this.id] = this.www.assetBundle;
                    }
                    // With alwaysLoad, the disk copy is left unchanged. Otherwise the write
                    // iterator is stored in mResource.Thread.load rather than run here.
                    if (!this.alwaysLoad)
                    {
                        mResource.Thread.load = this.FileWrite(path, folder, this.www.bytes);
                    }
                    yield return null;
                    this.Dispose();
                }
                else
                {
                    // A request error marks the file as not found; exhausting TryCount frames or
                    // getting no bundle only sets isError.
                    if (this.www.error != null)
                    {
                        this.isNotFound = true;
                    }
                    this.isError = true;
                    if (this.error != null)
                    {
                        WindowController.Init("ErrorWindow", this.error, new WindowController.WindowOption[]
                            {
                                WindowController.WindowOption.Show
                            });
                    }
                    mResource.Download.unset(this.id);
                }
                yield return null;
                mResource.Progress.unset(this.id);
                yield return Setting.www.DestroyWaitTime;
            }
            else {
                if (www != null) {
                    this.Dispose();
                }
                this.isError = true;
                if (this.error != null) {
                    WindowController.Init("ErrorWindow", this.error, new WindowController.WindowOption[]
                        {
                            WindowController.WindowOption.Show
                        });
                }
                // When the network is disabled, any audio stored under id is also destroyed and
                // flag is cleared.
                mResource.Asset.destroyAudio(this.id);
                if (this.flag != null) {
                    mResource.Status.unset(this.flag);
                }
            }
        } else {
            mResource.Asset.destroyAsset(this.id);
            yield return null;
            bool errorFlag = false;
            yield return base.StartCoroutine(mResource.Download.wait());
            while (mResource.Download.count() >= 2)
            {
                if (this.Destroid)
                {
                    yield break;
                }
                yield return Setting.www.WaitTime;
            }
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

                this.www = new WWW(string.Format("file:///{0}", path));
            }
            catch (Exception ex)
            {
                Exception ex2 = ex;
                Debug.Log(ex2.Message + ex2.StackTrace);
                yield break;
            }
            this.I = 0;
            // Reading from disk has no unreachableNetwork override.
            while (!this.www.isDone && (this.I < Setting.www.TryCount && this.www.error == null))
            {
                yield return null;
                if (this.Destroid || this.isDisposed || this.www == null)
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
            if (this.I < Setting.www.TryCount && !errorFlag && this.www.error == null && this.www.assetBundle != null)
            {
                if (!this.onlySave)
                {
                }
                mResource.Progress.set(this.id, 1f);
                mResource.Download.unset(this.id);
                if (this.www.assetBundle != null && this.onlySave)
                {
                    this.www.assetBundle.Unload(true);
                }
                else
                {
                    mResource.Asset.asset[this.id] = this.www.assetBundle;
                }
                yield return null;
                this.Dispose();
            }
            else
            {
                yield return null;
                if (this.www.error != null)
                {
                    this.isNotFound = true;
                }
                this.isError = true;
                yield return null;
                if (this.error != null)
                {
                    WindowController.Init("ErrorWindow", this.error, new WindowController.WindowOption[]
                        {
                            WindowController.WindowOption.Show
                        });
                }
                mResource.Download.unset(this.id);
                yield return null;
            }
            yield return null;
            mResource.Progress.unset(this.id);
            yield return Setting.www.DestroyWaitTime;
        }
        // Final cleanup for every path that reaches the end: it clears the id's entries, waits
        // DestroyWaitTime, then destroys the component.
        mResource.Progress.unset(this.id);
        mResource.Download.unset(this.id);
        yield return Setting.www.DestroyWaitTime;
        UnityEngine.Object.Destroy(this);
	}

	/// <summary>
	/// Runs at most once per loader; a request with an error is marked disposed but not queued.
	/// </summary>
	public void Dispose()
	{
		if (this.www == null)
		{
			return;
		}
		if (this.isDisposed)
		{
			return;
		}
		this.isDisposed = true;
		if (string.IsNullOrEmpty(this.www.error))
		{
			mResource.Instance.disposeQueue.Enqueue(this.www);
		}
	}

	/// <summary>
	/// Works like LoadBase.FileWrite, except that it resets progress to 0 before writing and logs
	/// only the exception message.
	/// </summary>
	public IEnumerator FileWrite(string path, string folder, byte[] bArray)
	{
		if (bArray == null || bArray.Length < 1)
		{
			yield break;
		}
		while (mResource.Download.count() >= 3)
		{
			if (this.isError)
			{
				yield break;
			}
			yield return Setting.www.WaitTime;
		}
		mResource.Download.set(this.id);
		yield return null;
		try
		{
			mResource.Progress.set(this.id, 0f);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			File.WriteAllBytes(path, bArray);
		}
		catch (Exception ex)
		{
			Exception ex2 = ex;
			Debug.Log(ex2.Message);
		}
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
	}

	public void iPhoneBackupFlag(string path)
	{
	}
	
	/// <summary>
	/// Checked every frame; only on Android with enableBack set does Escape, the back key, trigger
	/// a cancel.
	/// </summary>
	private void Update()
	{
		if (this.enableBack && Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			this.keyDownBack();
		}
	}

	/// <summary>
	/// Ignored unless the id is still in progress and BackEnableTime has passed since init: with
	/// timer 10 and BackEnableTime 5, presses before time 15 do nothing. Otherwise it stops
	/// setAsset, marks the error, shows the window, clears flag, drops any stored bundle, releases
	/// the request, and destroys the component.
	/// </summary>
	private void keyDownBack()
	{
		if (!mResource.Progress.chk(this.id) || this.timer + Setting.www.BackEnableTime > (double)mResource.Time.time)
		{
			return;
		}
		base.StopAllCoroutines();
		this.isError = true;
		if (this.error != null)
		{
			WindowController.Init("ErrorWindow", this.error, new WindowController.WindowOption[]
				{
					WindowController.WindowOption.Show
				});
		}
		if (this.flag != null)
		{
			mResource.Status.unset(this.flag);
		}
		mResource.Asset.destroyAsset(this.id);
		if (this.www != null)
		{
			this.Dispose();
		}
		mResource.Progress.unset(this.id);
		UnityEngine.Object.Destroy(this);
	}
	
	/// <summary>
	/// The entries are unset before id is nulled, because both calls need the id.
	/// </summary>
	private void OnDestroy()
	{
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
		this.Destroid = true;
		this.id = null;
		this.filepath = null;
		if (this.www != null)
		{
			this.Dispose();
		}
	}
	
	private void OnDisable()
	{
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
		if (this.www != null)
		{
			this.Dispose();
		}
	}

	/// <summary>
	/// Maps the requested type to a bundle entry name. AudioClip reads "S"+key, TextAsset reads
	/// "D"+key, Material always reads "MusicAtlas" whatever the key, and any other type returns
	/// null. Example: get&lt;TextAsset&gt;(bundle, "12") loads "D12".
	/// </summary>
	public static T get<T>(AssetBundle bundle, string key) where T : UnityEngine.Object
	{
		if (typeof(T).Name == "AudioClip")
		{
			return (T)((object)bundle.LoadAsset("S" + key, typeof(T)));
		}
		if (typeof(T).Name == "TextAsset")
		{
			return (T)((object)bundle.LoadAsset("D" + key, typeof(T)));
		}
		if (typeof(T).Name == "Material")
		{
			return (T)((object)bundle.LoadAsset("MusicAtlas", typeof(T)));
		}
		return (T)((object)null);
	}
}
