/*
 * Finds a movie by id as "<id>.ogv" under Application.persistentDataPath, and either records that
 * local path in mResource.Asset.query or downloads the file from a server picked by test mode and
 * language. init starts setMovie with onlySave false, which only checks the disk and reports a
 * missing file. load starts it with onlySave true, which goes to the network and hands the bytes
 * to FileWrite. The id is registered with mResource.Progress and mResource.Download while work is
 * pending. It is unregistered when setMovie ends, when the component is disabled or destroyed, or
 * when the Android back key cancels.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class LoadMovie : mObject
{
	public string id;

	public string filepath;

	public ErrorWindow error;

	public bool isError;

	public bool isNotFound;

	public string flag;

	private WWW www;

	private bool enableBack;

	private double timer;

	/// <summary>
	/// Starts true, and is cleared when the local file is missing or a download is attempted.
	/// </summary>
	public bool isExist;

	private bool onlySave;

	private bool isDisposed;

	/// <summary>
	/// Example: id "op01" gives filepath "op01.ogv". The id is registered with mResource.Progress
	/// before setMovie starts, and the component is returned so the call can be chained.
	/// </summary>
	public LoadMovie init(string id, string flag, ErrorWindow error, bool enableBack)
	{
		this.id = id;
		this.filepath = id + ".ogv";
		this.error = error;
		this.enableBack = enableBack;
		this.flag = flag;
		this.timer = mResource.Time.time;
		this.isError = false;
		this.isExist = true;
		this.onlySave = false;
		mResource.Progress.set(this.id);
		base.StartCoroutine(this.setMovie());
		return this;
	}

	/// <summary>
	/// Same setup as init but with onlySave true; error and enableBack keep whatever values the
	/// component already had.
	/// </summary>
	public LoadMovie load(string id, string flag)
	{
		this.id = id;
		this.filepath = id + ".ogv";
		this.error = error;
		this.enableBack = enableBack;
		this.flag = flag;
		this.timer = mResource.Time.time;
		this.isError = false;
		this.isExist = true;
		this.onlySave = true;
		mResource.Progress.set(this.id);
		base.StartCoroutine(this.setMovie());
		return this;
	}

	public IEnumerator setMovie()
	{
		string folder = string.Format("{0}", Application.persistentDataPath);
		string path = string.Format("{0}/{1}", folder, this.filepath);
		if (!this.onlySave)
		{
			if (!File.Exists(path))
			{
				// A missing file removes the query entry and shows the localized "File not found"
				// message when an error window was given.
				this.isExist = false;
				mResource.Asset.query.Remove(this.id);
				this.isError = true;
				if (this.error != null)
				{
					WindowController.Init("ErrorWindow", this.error.set(Localization.Get("File not found")), new WindowController.WindowOption[]
					{
						WindowController.WindowOption.Show
					});
				}
				mResource.Asset.destroyQuery(this.id);
				mResource.Download.unset(this.id);
			}
			else
			{
				bool errorFlag = false;
				try
				{
					// The file exists, so progress is marked complete and the full local path,
					// such as "<persistentDataPath>/op01.ogv", becomes the query value for the id.
					mResource.Progress.set(this.id, 1f);
					if (!this.onlySave)
					{
						mResource.Asset.query[this.id] = path;
					}
				}
				catch (Exception ex)
				{
					Exception e = ex;
					Debug.Log(e.StackTrace);
					this.isError = true;
					if (this.error != null)
					{
						WindowController.Init("ErrorWindow", this.error.set(Localization.Get(e.Message)), new WindowController.WindowOption[]
						{
							WindowController.WindowOption.Show
						});
					}
					mResource.Asset.destroyQuery(this.id);
				}
				mResource.Progress.unset(this.id);
				mResource.Download.unset(this.id);
			}
		}
		else
		{
			bool errorFlag = false;
			// With onlySave set, or with a scene flag forcing reloads, the request goes to the
			// network even when the file already exists.
			if (!File.Exists(path) || this.onlySave || mResource.Instance.scene.loadAlways || mResource.Instance.scene.loadAlwaysSound)
			{
				this.isExist = false;
				if (!mResource.Instance.scene.disableNetwork && Application.internetReachability != NetworkReachability.NotReachable)
				{
					errorFlag = false;
					mResource.Download.set(this.id);
					if (this.Destroid || this.isDisposed)
					{
						yield break;
					}
					try
					{
						this.www = new WWW(string.Format("{0}/{1}", (!mResource.Instance.scene.TestMode) ? ((mResource.Instance.lang != mResource.Language.Japanese) ? Setting.www.EN.Movie : Setting.www.JP.Movie) : Setting.www.Test.Movie, this.filepath));
					}
					catch (Exception ex2)
					{
						Exception e2 = ex2;
						Debug.Log(e2.Message + e2.StackTrace);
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
						// Dispose, OnDisable or OnDestroy may run while the coroutine is
						// suspended; noticing that here ends the load with isError set.
						if (this.Destroid || this.isDisposed || this.www == null)
						{
							this.isError = true;
							yield break;
						}
						mResource.Progress.set(this.id, this.www.progress);
					}
					if (this.Destroid || this.isDisposed)
					{
						yield break;
					}
					try
					{
						if (!errorFlag && this.www.error == null)
						{
							mResource.Progress.set(this.id, 1f);
							if (!this.onlySave)
							{
								mResource.Asset.query[this.id] = path;
							}
							// Writing is handed to mResource.Thread.load as an iterator rather
							// than run on this component, which destroys itself at the end of
							// setMovie.
							mResource.Thread.load = this.FileWrite(path, folder, this.www.bytes);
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
						}
						mResource.Download.unset(this.id);
					}
					catch (Exception ex3)
					{
						Exception e3 = ex3;
						Debug.Log(e3.StackTrace);
						this.isError = true;
						if (this.error != null)
						{
							WindowController.Init("ErrorWindow", this.error.set(Localization.Get(e3.Message)), new WindowController.WindowOption[]
							{
								WindowController.WindowOption.Show
							});
						}
						mResource.Asset.destroyQuery(this.id);
						mResource.Download.unset(this.id);
						this.Dispose();
					}
					yield return null;
					mResource.Progress.unset(this.id);
				}
				else
				{
					// No network: fail at once, release any request, and clear the query entry and
					// the status flag.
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
					mResource.Asset.destroyQuery(this.id);
					mResource.Download.unset(this.id);
					if (this.flag != null)
					{
						mResource.Status.unset(this.flag);
					}
				}
			}
			else
			{
				errorFlag = false;
				try
				{
					mResource.Progress.set(this.id, 1f);
					if (!this.onlySave)
					{
						mResource.Asset.query[this.id] = path;
					}
				}
				catch (Exception ex4)
				{
					Exception e4 = ex4;
					Debug.Log(e4.StackTrace);
					this.isError = true;
					if (this.error != null)
					{
						WindowController.Init("ErrorWindow", this.error.set(Localization.Get(e4.Message)), new WindowController.WindowOption[]
						{
							WindowController.WindowOption.Show
						});
					}
					mResource.Asset.destroyQuery(this.id);
				}
				mResource.Progress.unset(this.id);
				mResource.Download.unset(this.id);
			}
		}
		// Common exit for every branch that does not end early: unregister, mark destroyed,
		// disable and destroy the component.
		mResource.Progress.unset(this.id);
		mResource.Download.unset(this.id);
		this.Destroid = true;
		base.enabled = false;
		UnityEngine.Object.Destroy(this);
		yield return -1;
		yield break;
	}

	/// <summary>
	/// Does nothing for null or empty data. Otherwise it waits while mResource.Download.count() is
	/// three or more, giving up if isError is set, and then registers the id for the write.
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
			yield return null;
		}
		mResource.Download.set(this.id);
		yield return null;
		try
		{
			// The old file is deleted first so the write replaces it. An IO failure is only
			// logged, and the id is still unregistered.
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
		// Only a request still running without error is disposed here; a finished or failed one is
		// dropped by clearing the field.
		if (string.IsNullOrEmpty(this.www.error) && !this.www.isDone)
		{
			this.www.Dispose();
		}
		this.www = null;
	}

	private void Update()
	{
		if (this.enableBack && Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			this.keyDownBack();
		}
	}

	/// <summary>
	/// Acts only while mResource.Progress.chk reports the id and the grace time is over. With timer
	/// 10 and BackEnableTime 2, presses before time 12 are ignored.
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
		// Stopping the coroutines skips setMovie's own cleanup, so the error display and
		// unregistering happen here instead.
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
		mResource.Download.unset(this.id);
	}

	/// <summary>
	/// Unregisters before id is cleared, because the unset calls need the id.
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
}
