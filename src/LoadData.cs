/*
 * Posts the string entries of `value` as a form to a gate URL and stores the response text in
 * `mResource.Asset.query[id]`, with its progress kept under `id` in `mResource.Progress`. `init`
 * sets the fields, records the start time and starts the `setQuery` coroutine. That coroutine runs
 * the request, records success or error, clears its progress and download entries and destroys the
 * component. `keyDownBack` can cancel a request once a grace time has passed. `Dispose` puts an
 * error-free `WWW` on the shared dispose queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoadData : mObject {
	public string id;
	public string key;
	public Dictionary<string, object> value;
	public string flag;
	public ErrorWindow error;
	public bool isError;
	public bool isNotFound;
	public bool overwrite;
	private WWW www;
	private double timer;
	
	private bool isDisposed;
	
	public LoadData() {
	}
	
	/// <summary>
	/// With `overwrite` false, a non-null cached entry for `id` makes `setQuery` skip the network
	/// and go straight to cleanup. `enableBack` is accepted but never read here.
	/// </summary>
	public LoadData init(string id, string key, Dictionary<string, object> value, string flag, ErrorWindow error, bool enableBack, bool overwrite) {
		this.id = id;
		this.key = key;
		this.flag = flag;
		// A null `value` becomes an empty dictionary, so the form is sent with no fields.
		this.value = value == null ? new Dictionary<string, object>(32) : value;
		this.error = error;
		this.overwrite = overwrite;
		// Dropping the cached entry first means a failed fetch leaves no stale text under this id.
		if(this.overwrite) {
			mResource.Asset.destroyQuery(this.id);
		}
		// This is the start time that `keyDownBack` measures its grace period from.
		timer = mResource.Time.time;
		isError = false;
		mResource.Progress.set(this.id);
		
		StartCoroutine(setQuery());
		return this;
	}
	public LoadData init(string id, string key, Dictionary<string, object> value, string flag) {
		return init(id, key, value, flag, null, false, true);
	}
	public LoadData init(string id, string key, Dictionary<string, object> value, string flag, bool overwrite) {
		return init(id, key, value, flag, null, false, overwrite);
	}
	public LoadData init(string id, string key, Dictionary<string, object> value, string flag, ErrorWindow error, bool enableBack) {
		return init(id, key, value, flag, error, enableBack, true);
	}
	
	public System.Collections.IEnumerator setQuery() {
		
		if(!mResource.Asset.query.ContainsKey(id) || mResource.Asset.query[id] == null || overwrite) {
			
			if(!mResource.Instance.scene.disableNetwork && Application.internetReachability != NetworkReachability.NotReachable) {
				bool errorFlag = false;
		
				// The request is not built until `mResource.Status.anime()` returns false.
				while(mResource.Status.anime()) {
					yield return null;
				}
		
				if(Destroid || isDisposed) {
					yield break;
				}
				try {
					var wwwForm = new WWWForm();
					foreach(var tmp in value) {
						// Each value is cast to string, so a non-string entry throws; the catch
						// below logs it and ends the coroutine.
						wwwForm.AddField(tmp.Key, (string)tmp.Value);
					}
					www = new WWW(string.Format("{0}", mResource.Instance.scene.TestMode ? Setting.www.Test.Gate : (int)mResource.Instance.lang == 0 ? Setting.www.JP.Gate :  Setting.www.EN.Gate), wwwForm);
				} catch(Exception e) {
					Debug.Log(e.Message + e.StackTrace);
					yield break;
				}
		
				I = 0;
				mResource.Progress.set(id);
				// `I` counts frames. A set `unreachableNetwork` keeps the loop running even after
				// the request finishes. Leaving the loop with `I` at `TryCount` counts as a
				// timeout.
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
				
				// Success needs all four conditions, so a timeout, a lost connection, an error or
				// null text all go to the error branch.
				if(I < Setting.www.TryCount && !errorFlag && www.error == null && www.text != null) {
					mResource.Progress.set(id, 1);
					
					mResource.Asset.query[id] = www.text;
			
					yield return null;
			
					Dispose();
				} else {
					// Only a reported error sets `isNotFound`; a timeout or a lost connection sets
					// just `isError`.
					if(www.error != null) {
						isNotFound = true;
					}
					isError = true;
			
					if(error != null) {
						WindowController.Init("ErrorWindow", error, WindowController.WindowOption.Show);
					}
					
					mResource.Asset.destroyQuery(id);
				}
				yield return null;
				
				mResource.Progress.unset(id);
				
				yield return Setting.www.DestroyWaitTime;
			} else {
				isError = true;
		
				if(error != null) {
					WindowController.Init("ErrorWindow", error, WindowController.WindowOption.Show);
				}
		
				mResource.Asset.destroyQuery(id);
		
				if(flag != null) {
					mResource.Status.unset(flag);
				}
				if(www != null) {
					Dispose();
				}
			}
		}
		// The cached, success and failure paths all reach this cleanup and the final `Destroy`.
		mResource.Progress.unset(id);
		mResource.Download.unset(id);
		
		yield return Setting.www.DestroyWaitTime;
		
		Destroy(this);
		
	}
	
	public void Dispose() {
		if(www == null) return;
		if(isDisposed) return;
		isDisposed = true;
		
		if(string.IsNullOrEmpty(www.error)) {
			mResource.Instance.disposeQueue.Enqueue(www);			
		}
	}
	
	void Update() {
	}
	
	void keyDownBack() {
		// Ignored unless a progress entry for `id` exists and the grace time has passed. If
		// `timer` is 10 and `BackEnableTime` is 2, calls before time 12 return early.
		if(!mResource.Progress.chk(id) || (timer + Setting.www.BackEnableTime) > mResource.Time.time) return;
		
		StopAllCoroutines();
		isError = true;
		
		if(error != null) {
			WindowController.Init("ErrorWindow", error, WindowController.WindowOption.Show);
		}
		
		if(flag != null) {
			mResource.Status.unset(flag);
		}
		
		mResource.Asset.destroyQuery(id);
		
		if(www != null) {
			Dispose();
		}
		
		mResource.Progress.unset(id);
		
		Destroy(this);
	}
	
	void OnDestroy() {
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
		Destroid = true;
		// `id` is cleared only after the progress and download entries under it have been removed.
		id = null;
		if(www != null) {
			Dispose();
		}
	}
	
	void OnDisable() {
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
		if(www != null) {
			Dispose();
		}
	}
}
