/*
 * Turns a sound id into an AudioClip loaded from an asset bundle. It prefers a clip or bundle
 * already held in mResource.Asset, then a bundle file in the cache folder, then a download from a
 * server picked by test mode and language. The init overloads run setAudio in load mode, which
 * stores the clip in mResource.Asset.audios and keeps the bundle in mResource.Asset.asset under
 * "Sound_" plus the id. load runs save mode, which stores no clip and unloads the bundle after
 * fetching it. Fetches queue behind mResource.Download, and finished requests pass through Dispose
 * to mResource.Instance.disposeQueue.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class LoadSound : mObject
{
	public string id;

	public string filepath;

	public ErrorWindow error;

	public bool isError;

	public bool isNotFound;

	public string flag;

	public bool stream;

	private WWW www;

	private bool enableBack;

	private double timer;

	private bool onlySave;

	/// <summary>
	/// True while a fetched bundle is being turned into a stored clip; setAudio waits for it to
	/// clear before finishing, and keyDownBack clears it when cancelling.
	/// </summary>
	private bool isImport;

	/// <summary>
	/// Folder holding bundle files; it falls back to mResource.Instance.CacheDataPath when no path
	/// is given.
	/// </summary>
	public string cachePath;

	private bool isDisposed;

	/// <summary>
	/// Keeps a non-empty cachePath argument, otherwise uses mResource.Instance.CacheDataPath. The
	/// id is registered with mResource.Progress before setAudio starts.
	/// </summary>
	public LoadSound init(string id, string filepath, string flag, ErrorWindow error, bool enableBack, bool stream, string cachePath = null)
	{
		this.id = id;
		this.filepath = filepath;
		this.error = error;
		this.stream = stream;
		this.enableBack = enableBack;
		this.flag = flag;
		this.timer = mResource.Time.time;
		this.isError = false;
		this.onlySave = false;
		mResource.Progress.set(this.id);
		if (string.IsNullOrEmpty(cachePath))
		{
			this.cachePath = mResource.Instance.CacheDataPath;
		}
		else
		{
			this.cachePath = cachePath;
		}
		base.StartCoroutine(this.setAudio());
		return this;
	}

	/// <summary>
	/// Shortcut overloads that fill in no error window, no back key, no streaming and the default
	/// cache folder.
	/// </summary>
	public LoadSound init(string id, string filepath, string flag)
	{
		return this.init(id, filepath, flag, null, false, false, null);
	}

	public LoadSound init(string id, string filepath, string flag, bool stream)
	{
		return this.init(id, filepath, flag, null, false, stream, null);
	}

	public LoadSound init(string id, string filepath, string flag, ErrorWindow error, bool enableBack)
	{
		return this.init(id, filepath, flag, error, enableBack, false, null);
	}

	/// <summary>
	/// Save mode with no error window or back key; a cachePath set earlier on this component is
	/// kept, otherwise the default folder is used.
	/// </summary>
	public LoadSound load(string id, string filepath, string flag)
	{
		this.id = id;
		this.filepath = filepath;
		this.error = null;
		this.stream = false;
		this.enableBack = false;
		this.flag = flag;
		this.timer = mResource.Time.time;
		this.isError = false;
		this.onlySave = true;
		mResource.Progress.set(this.id);
		if (string.IsNullOrEmpty(this.cachePath))
		{
			this.cachePath = mResource.Instance.CacheDataPath;
		}
		else
		{
			this.cachePath = this.cachePath;
		}
		base.StartCoroutine(this.setAudio());
		return this;
	}

	public IEnumerator setAudio()
	{
		// Example: "Bgm_Title.mp3" becomes "bgm_title.unity3d" on disk and in the URL, and the
		// asset loaded from the bundle is "BGM_TITLE".
		if (!string.IsNullOrEmpty(this.filepath))
		{
			this.filepath = this.filepath.Replace(".mp3", ".unity3d");
			this.filepath = this.filepath.ToLower();
		}
		string folder = string.Format("{0}", this.cachePath);
		string path = string.Format("{0}/{1}", folder, this.filepath);
		// The != null test uses UnityEngine.Object comparison, so a destroyed clip counts as
		// missing. Save mode enters here even when a clip is held.
		if (this.onlySave || !mResource.Asset.audios.ContainsKey(this.id) || !(mResource.Asset.audios[this.id] != null))
		{
			// A bundle already held under "Sound_" plus the id skips all file and network work.
			if (!mResource.Asset.asset.ContainsKey("Sound_" + this.id) || !(mResource.Asset.asset["Sound_" + this.id] != null))
			{
				// Fetches from the server when the cache file is missing or the scene forces
				// reloads; otherwise the cached file is read.
				if (!File.Exists(path) || mResource.Instance.scene.loadAlways || mResource.Instance.scene.loadAlwaysSound)
				{
					mResource.Asset.destroyAsset("Sound_" + this.id);
					yield return null;
					if (!mResource.Instance.scene.disableNetwork && Application.internetReachability != NetworkReachability.NotReachable)
					{
						bool errorFlag = false;
						yield return base.StartCoroutine(mResource.Download.wait());
						while (mResource.Download.count() >= 3)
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
							this.www = new WWW(string.Format("{0}/{1}/{2}", (!mResource.Instance.scene.TestMode) ? ((mResource.Instance.lang != mResource.Language.Japanese) ? Setting.www.EN.Sound : Setting.www.JP.Sound) : Setting.www.Test.Sound, Setting.www.AssetBundleFolder, this.filepath));
						}
						catch (Exception ex)
						{
							Exception e = ex;
							Debug.Log(e.Message + e.StackTrace);
							yield break;
						}
						// Unlike the cached-file loop below, this one keeps running while
						// scene.unreachableNetwork is set, and losing the network sets errorFlag.
						for (this.I = 0; (!this.www.isDone && this.I < Setting.www.TryCount && this.www.error == null) || mResource.Instance.scene.unreachableNetwork; this.I++)
						{
							if (mResource.Instance.scene.disableNetwork || Application.internetReachability == NetworkReachability.NotReachable)
							{
								errorFlag = true;
								break;
							}
							yield return null;
							if (this.Destroid || this.isDisposed || this.www == null)
							{
								yield break;
							}
							mResource.Progress.set(this.id, this.www.progress);
						}
						if (this.Destroid || this.isDisposed)
						{
							yield break;
						}
						if (this.I < Setting.www.TryCount && !errorFlag && this.www.error == null && this.www.assetBundle != null)
						{
							this.isImport = true;
							if (!this.onlySave)
							{
								AssetBundleRequest req = this.www.assetBundle.LoadAssetAsync<AudioClip>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
								while (!req.isDone)
								{
									yield return null;
								}
								mResource.Asset.audios[this.id] = (req.asset as AudioClip);
								yield return null;
							}
							mResource.Progress.set(this.id, 1f);
							mResource.Download.unset(this.id);
							// Save mode unloads the bundle together with its loaded assets. Load
							// mode keeps it so later loads of the id take the held-bundle branch.
							if (this.www.assetBundle != null && this.onlySave)
							{
								this.www.assetBundle.Unload(true);
							}
							else
							{
								mResource.Asset.asset["Sound_" + this.id] = this.www.assetBundle;
							}
							mResource.Thread.load = this.FileWrite(path, folder, this.www.bytes);
							this.isImport = false;
							yield return null;
							this.Dispose();
						}
						else
						{
							// isNotFound is set only when the request reported an error; timeouts
							// and network loss set isError alone.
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
							Debug.Log("error" + this.www.error);
						}
						while (this.isImport)
						{
							yield return null;
						}
						yield return null;
						mResource.Progress.unset(this.id);
						yield return Setting.www.DestroyWaitTime;
					}
					else
					{
						// No network: fail at once, drop any held clip for the id, and clear the
						// status flag.
						if (this.www != null)
						{
							this.Dispose();
						}
						this.isError = true;
						if (this.error != null)
						{
							WindowController.Init("ErrorWindow", this.error, new WindowController.WindowOption[]
							{
								WindowController.WindowOption.Show
							});
						}
						mResource.Asset.destroyAudio(this.id);
						if (this.flag != null)
						{
							mResource.Status.unset(this.flag);
						}
					}
				}
				else
				{
					mResource.Asset.destroyAsset("Sound_" + this.id);
					yield return null;
					bool errorFlag = false;
					yield return base.StartCoroutine(mResource.Download.wait());
					while (mResource.Download.count() >= 3)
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
					catch (Exception ex2)
					{
						Exception e2 = ex2;
						Debug.Log(e2.Message + e2.StackTrace);
						yield break;
					}
					for (this.I = 0; this.I < Setting.www.TryCount; this.I++)
					{
						if (this.www.isDone)
						{
							break;
						}
						if (this.www.error != null)
						{
							break;
						}
						yield return null;
						if (this.Destroid || this.isDisposed || this.www == null)
						{
							yield break;
						}
						mResource.Progress.set(this.id, this.www.progress);
					}
					if (this.Destroid || this.isDisposed)
					{
						yield break;
					}
					if (this.I < Setting.www.TryCount && !errorFlag && this.www.error == null && this.www.assetBundle != null)
					{
						this.isImport = true;
						if (!this.onlySave)
						{
							AssetBundleRequest req = this.www.assetBundle.LoadAssetAsync<AudioClip>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
							while (!req.isDone)
							{
								yield return null;
							}
							mResource.Asset.audios[this.id] = (req.asset as AudioClip);
							yield return null;
						}
						mResource.Progress.set(this.id, 1f);
						mResource.Download.unset(this.id);
						if (this.www.assetBundle != null && this.onlySave)
						{
							this.www.assetBundle.Unload(true);
						}
						else
						{
							mResource.Asset.asset["Sound_" + this.id] = this.www.assetBundle;
						}
						this.isImport = false;
						yield return null;
						this.Dispose();
					}
					else
					{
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
						Debug.Log("error" + this.www.error);
					}
					while (this.isImport)
					{
						yield return null;
					}
					yield return null;
					mResource.Progress.unset(this.id);
					yield return Setting.www.DestroyWaitTime;
				}
			}
			else if (!this.onlySave)
			{
				// A held bundle only needs the clip extracted from it; in save mode nothing is
				// done.
				AssetBundleRequest cachedReq = mResource.Asset.asset["Sound_" + this.id].LoadAssetAsync<AudioClip>(this.filepath.Replace(".unity3d", string.Empty).ToUpper());
				while (!cachedReq.isDone)
				{
					yield return null;
				}
				mResource.Asset.audios[this.id] = (cachedReq.asset as AudioClip);
				yield return null;
			}
		}
		// Common exit: unregister and disable. The component is left in place, not destroyed.
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
		this.Destroid = true;
		base.enabled = false;
		yield break;
	}

	/// <summary>
	/// Sets isDisposed so the checks in setAudio end the coroutine. A request without error is
	/// queued on mResource.Instance.disposeQueue instead of being disposed here, and the field
	/// stays set, so later calls return early.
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

	private float[] ConvertByteToFloat(byte[] array)
	{
		float[] result = new float[array.Length / 4];
		for (int i = 0; i < result.Length; i++)
		{
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(array, i * 4, 4);
			}
			result[i] = BitConverter.ToSingle(array, i * 4) / 2.14748365E+09f;
		}
		return result;
	}

	/// <summary>
	/// Returns at once for a null request or an empty id. Otherwise, unless in save mode, it stores
	/// the request's compressed MPEG clip under that id, then clears isImport one frame later.
	/// </summary>
	public IEnumerator getAudio(string id, WWW www)
	{
		if (www == null || string.IsNullOrEmpty(id))
		{
			yield break;
		}
		if (!this.onlySave)
		{
			if (this.stream)
			{
				mResource.Asset.audios[id] = www.GetAudioClipCompressed(false, AudioType.MPEG);
			}
			else
			{
				mResource.Asset.audios[id] = www.GetAudioClipCompressed(false, AudioType.MPEG);
			}
		}
		yield return null;
		this.isImport = false;
		yield break;
	}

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
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			File.WriteAllBytes(path, bArray);
		}
		catch (Exception ex)
		{
			Exception e = ex;
			Debug.Log(e.Message);
		}
		mResource.Download.unset(this.id);
		mResource.Progress.unset(this.id);
		yield break;
	}

	public void iPhoneBackupFlag(string path)
	{
	}

	private void Update()
	{
		if (this.enableBack && Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			this.keyDownBack();
		}
	}

	private void keyDownBack()
	{
		if (!mResource.Progress.chk(this.id))
		{
			return;
		}
		if (this.timer + Setting.www.BackEnableTime > (double)mResource.Time.time)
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
		mResource.Asset.destroyAudio(this.id);
		if (this.www != null)
		{
			this.Dispose();
		}
		mResource.Progress.unset(this.id);
		mResource.Download.unset(this.id);
		this.Destroid = true;
		this.isImport = false;
		base.enabled = false;
	}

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
}
