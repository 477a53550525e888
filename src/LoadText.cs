using System;
using System.Collections;
using UnityEngine;

public class LoadText : mObject
{
	public string id;

	public string filepath;

	public string flag;

	public ErrorWindow error;

	public bool isError;

	public bool isNotFound;

	private WWW www;

	private bool enableBack;

	private double timer;

	private bool isDisposed;

	public LoadText init(string id, string filepath, string flag, ErrorWindow error, bool enableBack)
	{
		this.id = id;
		this.filepath = filepath;
		this.flag = flag;
		this.error = error;
		this.enableBack = enableBack;
		this.timer = mResource.Time.time;
		this.isError = false;
		mResource.Progress.set(this.id);
		base.StartCoroutine(this.setQuery());
		return this;
	}

	public LoadText init(string id, string filepath, string flag)
	{
		return this.init(id, filepath, flag, null, false);
	}

	public static string getURL(LoadText.Type type)
	{
		if (type == LoadText.Type.Music)
		{
			return (!mResource.Instance.scene.TestMode) ? ((mResource.Instance.lang != mResource.Language.Japanese) ? Setting.www.EN.Json : Setting.www.JP.Json) : Setting.www.Test.Json;
		}
		if (type != LoadText.Type.Asset)
		{
			return (!mResource.Instance.scene.TestMode) ? ((mResource.Instance.lang != mResource.Language.Japanese) ? Setting.www.EN.Base : Setting.www.JP.Base) : Setting.www.Test.Base;
		}
		return (!mResource.Instance.scene.TestMode) ? ((mResource.Instance.lang != mResource.Language.Japanese) ? Setting.www.EN.Base : Setting.www.JP.Base) : Setting.www.Test.TestBase;
	}

	public IEnumerator setQuery()
	{
		// A non-null entry already stored for the id skips fetching and goes straight to the exit.
		if (!mResource.Asset.query.ContainsKey(this.id) || mResource.Asset.query[this.id] == null)
		{
			if (!mResource.Instance.scene.disableNetwork && Application.internetReachability != NetworkReachability.NotReachable)
			{
				bool errorFlag = false;
				// Holds the request until mResource.Status.anime() reports false, then stops if
				// the component was torn down meanwhile.
				while (mResource.Status.anime())
				{
					yield return null;
				}
				if (this.Destroid || this.isDisposed)
				{
					yield break;
				}
				try
				{
					// The ?t= parameter is computed from the current UTC time, so repeated
					// requests use different URLs.
					this.www = new WWW(this.filepath + "?t=" + mUtil.DateTime2UnixTime(DateTime.UtcNow));
				}
				catch (Exception ex)
				{
					Exception e = ex;
					Debug.Log(e.Message + e.StackTrace);
					yield break;
				}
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
				// Needs completion within TryCount frames, no network loss, no error and non-null
				// text.
				if (this.I < Setting.www.TryCount && !errorFlag && this.www.error == null && this.www.text != null)
				{
					mResource.Progress.set(this.id, 1f);
					mResource.Asset.query[this.id] = this.www.text;
					yield return null;
					this.Dispose();
				}
				else
				{
					this.isError = true;
					if (this.error != null)
					{
						WindowController.Init("ErrorWindow", this.error, new WindowController.WindowOption[]
						{
							WindowController.WindowOption.Show
						});
					}
					mResource.Asset.destroyQuery(this.id);
				}
				yield return null;
				mResource.Progress.unset(this.id);
				yield return Setting.www.DestroyWaitTime;
			}
			else
			{
				this.isError = true;
				if (this.error != null)
				{
					WindowController.Init("ErrorWindow", this.error, new WindowController.WindowOption[]
					{
						WindowController.WindowOption.Show
					});
				}
				mResource.Asset.destroyQuery(this.id);
				if (this.flag != null)
				{
					mResource.Status.unset(this.flag);
				}
				if (this.www != null)
				{
					this.Dispose();
				}
			}
		}
		// Also reached when the entry already existed: unregister, wait, then destroy the
		// component.
		mResource.Progress.unset(this.id);
		mResource.Download.unset(this.id);
		yield return Setting.www.DestroyWaitTime;
		UnityEngine.Object.Destroy(this);
		yield break;
	}

	/// <summary>
	/// Sets isDisposed so setQuery's checks end the coroutine; a request without error is queued on
	/// mResource.Instance.disposeQueue rather than disposed here.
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

	private void Update()
	{
		if (this.enableBack && Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			this.keyDownBack();
		}
	}

	/// <summary>
	/// Same gating as the other loaders. It destroys the component directly, and the resulting
	/// OnDestroy unsets mResource.Download.
	/// </summary>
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
		mResource.Asset.destroyQuery(this.id);
		if (this.www != null)
		{
			this.Dispose();
		}
		mResource.Progress.unset(this.id);
		UnityEngine.Object.Destroy(this);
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

	public enum Type
	{
		Music,
		Data,
		VR,
		Asset
	}
}
