/*
 * Loads an image for an id into mResource.Asset.images. It reads the cached file under
 * cachePath/cacheFile when one exists; otherwise it fetches from URL plus filepath and hands the
 * bytes over for writing to that file. Every init overload funnels into the full init, which skips
 * an id already marked in mResource.Progress and starts setImage. preload only stores parameters
 * for a later loadStart, and load downloads and caches without publishing the texture. Progress
 * holds per-id progress, and Download tracks active ids so that loaders wait while three are
 * running. On failure, the fallback texture replaces the image if there is one; otherwise the
 * image is destroyed, and an error window opens when one was given.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LoadTexture : mObject {
	public enum Type
	{
		LobiImage,
	}
	
	public string			pid;
	public string			id;
	public Vector3			scale;
	public string			filepath;
	public string			cacheFile;
	public string 			flag;
	public string			cachePath;
	public ErrorWindow		error;
	public bool				isError		= false;
	public bool				isNotFound	= false;
	public Texture			altanative;
	
	private WWW 	www;
	private string 	URL;
	public  bool 	readFlag	= false;
	public  byte[] 	imageBytes;
	private bool	onlySave	= false;
	private bool	isDisposed;
	
	public LoadTexture	init( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, ErrorWindow error, Texture altanative, bool altanativeUse, string cachePath = null ) {
		this.id 		= id;
		this.filepath 	= filepath;
		this.error 		= error;
		this.scale 		= scale;
		this.flag 		= flag;
		this.URL 		= url;
		this.cacheFile	= cacheFile;
		this.isError	= false;
		
		this.scale	= mLayout.SetUpTexSize(scale);
		// A second loader for an id still in progress disables itself instead of starting another
		// request.
		if( mResource.Progress.chk(this.id) ) {
			this.enabled	= false;
			return this;
		}
		mResource.Progress.set(this.id);
		this.onlySave	= false;
		// A fallback is kept only when altanativeUse is true, so the overload taking only a
		// texture stores none.
		if( altanativeUse ) {
			this.altanative	= altanative;
		} else {
			this.altanative	= null;
		}
		
		if( string.IsNullOrEmpty(cachePath) ) {
			this.cachePath	= mResource.Instance.CacheDataPath;
		} else {
			this.cachePath	= cachePath;
		}
		StartCoroutine(setImage());
		return this;
	}
	
	public LoadTexture	init( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, ErrorWindow error ) {
		return init( id,url,filepath,cacheFile,scale,flag,error,null,false );
	}
	
	public LoadTexture	init( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, Texture altanative ) {
		return init( id,url,filepath,cacheFile,scale,flag,null,altanative,false );
	}
	
	public LoadTexture 	init( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag ) {
		return init( id,url,filepath,cacheFile,scale,flag,null,null,false );
	}
	
	public LoadTexture	init( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, ErrorWindow error, bool altanativeUse ) {
		return init( id,url,filepath,cacheFile,scale,flag,error,null,altanativeUse );
	}
	
	public LoadTexture	init( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, Texture altanative, bool altanativeUse ) {
		return init( id,url,filepath,cacheFile,scale,flag,null,altanative,altanativeUse );
	}
	
	public LoadTexture 	init( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag, bool altanativeUse ) {
		return init( id,url,filepath,cacheFile,scale,flag,null,null,altanativeUse );
	}
	
	/// <summary>
	/// Only records the request and disables the component, without marking Progress; nothing loads
	/// until loadStart.
	/// </summary>
	public LoadTexture	preload( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag ) {
		this.id 		= id;
		this.filepath 	= filepath;
		this.error 		= null;
		this.scale 		= scale;
		this.flag 		= flag;
		this.URL 		= url;
		this.cacheFile	= cacheFile;
		
		this.scale	= mLayout.SetUpTexSize(scale);
		this.enabled	= false;
		return this;
	}
	
	public LoadTexture	load( string id, string url, string filepath, string cacheFile, Vector3 scale, string flag ) {
		this.id 		= id;
		this.filepath 	= filepath;
		this.error 		= null;
		this.scale 		= scale;
		this.flag 		= flag;
		this.URL 		= url;
		this.cacheFile	= cacheFile;
		this.isError	= false;
		
		this.scale	= mLayout.SetUpTexSize(scale);
		// onlySave makes setImage skip storing the texture and adding the id to loadImage, so the
		// bytes only reach the cache file.
		this.onlySave	= true;
		if( mResource.Progress.chk(this.id) ) {
			this.enabled	= false;
			return this;
		}
		mResource.Progress.set(this.id);
		altanative 		= null;
		StartCoroutine(setImage());
		return this;
	}
	
	public void loadStart() {
		this.enabled	= true;
		StartCoroutine(setImage());
	}
	
	/// <summary>
	/// Test mode wins over language, any language other than Japanese gets the EN address, and
	/// other types return null.
	/// </summary>
	public static string getURL( Type type ) {
		
		switch( type ) {
		case Type.LobiImage	: return ( mResource.Instance.scene.TestMode ? Setting.www.Test.Lobi : ( mResource.Instance.lang == mResource.Language.Japanese ? Setting.www.JP.Lobi : Setting.www.EN.Lobi ) );
		default	: break;
		}	return null;
	}
	
	public IEnumerator setImage() {
		
		string folder	= string.Format("{0}",cachePath);
		string path		= string.Format("{0}/{1}",folder,cacheFile);
		// When an image for the id is already loaded, this only waits on the download queue and
		// ends.
		if( mResource.Asset.images.ContainsKey(id)&&mResource.Asset.images[id]!=null ) {
			yield return StartCoroutine(mResource.Download.wait());
		} else if( !File.Exists(path) || mResource.Instance.scene.loadAlways ) {
			if( !mResource.Instance.scene.disableNetwork && Application.internetReachability != NetworkReachability.NotReachable ) {
				bool	errorFlag	= false;
				yield return StartCoroutine(mResource.Download.wait());
				// Waits while three or more downloads are active. It then leaves if another loader
				// already registered this id, since that loader fills the same entry.
				while( mResource.Download.count() >= 3 ) {
					if( Destroid ) {
						yield break;
					}
					yield return Setting.www.WaitTime;
				}
				if( mResource.Download.chk(id) ) {
					yield break;
				}
				mResource.Download.set(id);
				yield return StartCoroutine(mResource.Download.wait());
				if( Destroid || isDisposed ) {
					yield break;
				}
				// A failure to create the request is logged and ends the coroutine at once,
				// skipping the cleanup at its end.
				try {
					if( string.IsNullOrEmpty(filepath) ) {
						www	= new WWW( string.Format( "{0}",URL ) );
					} else {
						www	= new WWW( string.Format( "{0}/{1}",URL,filepath ) );
					}
				}
				catch( System.Exception e ) {
					Debug.Log(e.Message + e.StackTrace );
					yield break;
				}
				I	= 0;
				while( !www.isDone&&I<Setting.www.TryCount&&www.error==null||mResource.Instance.scene.unreachableNetwork ) {
					if( mResource.Instance.scene.disableNetwork || Application.internetReachability == NetworkReachability.NotReachable ) {
						errorFlag	= true;
						break;
					}
					yield return null;
					if( Destroid || isDisposed || www==null ) {
						yield break;
					}
					mResource.Progress.set(id,www.progress);
					I++;
				}
				if( Destroid || isDisposed ) {
					yield break;
				}
				// Success needs an error-free request with a texture. The bytes go to
				// mResource.Thread.load as a FileWrite coroutine rather than being written here.
				if( I<Setting.www.TryCount && !errorFlag && www.error==null && www.textureNonReadable!=null ) {
					mResource.Progress.set(id,1f);
					if( !onlySave ) {
						mResource.Asset.images[id]	= www.textureNonReadable;
					}
					mResource.Download.unset(id);
					if( !onlySave ) {
						mResource.Asset.loadImage.Add(id);
					}
					mResource.Thread.load	= FileWrite( path,folder,www.bytes );
					yield return null;
					Dispose();
					
				} else {
					yield return null;
					if( www.error != null ) {
						isNotFound	= true;
					}
					isError	= true;
					yield return null;
					if( error != null ) {
						WindowController.Init( "ErrorWindow", error, WindowController.WindowOption.Show );
					}
					if( altanative!=null ) {
						mResource.Asset.images[id]	= altanative;
					} else {
						mResource.Asset.destroyImage(id);
					}
					mResource.Download.unset(id);
					yield return null;
					
				}
				yield return null;
				mResource.Progress.unset(id);
			} else {

				if( www!=null ) {
					Dispose();
				}
				isError	= true;
				if( error != null ) {
					WindowController.Init( "ErrorWindow", error, WindowController.WindowOption.Show );
				}
				// Here the fallback is stored when given, otherwise the image for the id is
				// destroyed, as on the other failure paths.
				if( altanative!=null ) {
					mResource.Asset.images[id]	= altanative;
				} else {
					mResource.Asset.destroyImage(id);
				}
				// Only this no-network failure clears the caller's status flag.
				if( flag != null ) {
					mResource.Status.unset(flag);
				}
			}
		} else {

			bool	errorFlag	= false;
			yield return StartCoroutine(mResource.Download.wait());
			while( mResource.Download.count() >= 3 ) {
				if( Destroid ) {
					yield break;
				}
				yield return Setting.www.WaitTime;
			}
			if( mResource.Download.chk(id) ) {
				yield break;
			}
			mResource.Download.set(id);
			yield return StartCoroutine(mResource.Download.wait());
			if( Destroid || isDisposed ) {
				yield break;
			}
			try {
				www	= new WWW( string.Format( "file:///{0}",path ) );
			}
			catch( System.Exception e ) {
				Debug.Log(e.Message + e.StackTrace );
				yield break;
			}
			I	= 0;
			while( !www.isDone&&I<Setting.www.TryCount&&www.error==null ) {
				yield return null;
				if( Destroid || isDisposed || www==null ) {
					yield break;
				}
				mResource.Progress.set(id,www.progress);
				I++;
			}
			if( Destroid || isDisposed ) {
				yield break;
			}
			if( I<Setting.www.TryCount && !errorFlag && www.error==null && www.textureNonReadable!=null ) {
				mResource.Progress.set(id,1f);
				if( !onlySave ) {
					mResource.Asset.images[id]	= www.textureNonReadable;
				}
				mResource.Download.unset(id);
				if( !onlySave ) {
					mResource.Asset.loadImage.Add(id);
				}
				yield return null;
				Dispose();
				
			} else {
				if( www.error != null ) {
					isNotFound	= true;
				}
				if( error != null ) {
					WindowController.Init( "ErrorWindow", error, WindowController.WindowOption.Show );
				}
				if( altanative!=null ) {
					mResource.Asset.images[id]	= altanative;
				} else {
					mResource.Asset.destroyImage(id);
				}
				mResource.Download.unset(id);
			}
			yield return null;
			mResource.Progress.unset(id);
		}
		// Every path reaching the end clears the id from both registries, marks the loader
		// finished and disables it.
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
		Destroid	= true;
		this.enabled	= false;
		imageBytes		= null;
	}
	
	/// <summary>
	/// Runs at most once per loader, and a request that ended with an error is not queued on
	/// disposeQueue.
	/// </summary>
	public void	Dispose() {
		if( www==null ) {
			return;
		}
		if( isDisposed ) {
			return;
		}
		isDisposed	= true;
		if( string.IsNullOrEmpty(www.error)) {
			mResource.Instance.disposeQueue.Enqueue(www);
		}
	}
	
	/// <summary>
	/// Cancels only a load in flight, meaning one not finished, enabled, registered in Progress and
	/// with no image yet. It then applies setImage's failure handling and destroys this component.
	/// </summary>
	public void	Stop() {
		
		if( Destroid ) {
			return;
		}
		if( !this.enabled ) {
			return;
		}
		if( !mResource.Progress.chk(id) ) {
			return;
		}
		if( mResource.Asset.images.ContainsKey(id) ) {
			return;
		}
		StopAllCoroutines();
		isError	= true;
		if( error != null ) {
			WindowController.Init( "ErrorWindow", error, WindowController.WindowOption.Show );
		}
		if( altanative!=null ) {
			mResource.Asset.images[id]	= altanative;
		} else {
			mResource.Asset.destroyImage(id);
		}
		mResource.Download.unset(id);
		
		Destroy(this);
	}
	
	/// <summary>
	/// Null or empty data writes nothing. Otherwise it waits for fewer than three active downloads
	/// unless the load failed, registers the id, replaces any existing file and logs IO exceptions
	/// instead of throwing.
	/// </summary>
	public IEnumerator FileWrite( string path, string folder, byte[] bArray ) {
		
		if( bArray==null || bArray.Length < 1 ) {
			yield break;
		}
		while( mResource.Download.count() >= 3 ) {
			if( isError ) {
				yield break;
			}
			yield return Setting.www.WaitTime;
		}
		mResource.Download.set(id);
		yield return null;
		
		try {
			mResource.Progress.set(id,0f);
			if( File.Exists( path ) ) {
				File.Delete( path );
			}
			File.WriteAllBytes( path, bArray );
		} catch( System.Exception e ) {
			Debug.Log(e.Message);
		}
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
	}
	
	/// <summary>
	/// Like FileWrite, but it waits for fewer than two active downloads, and the bytes end up in
	/// imageBytes.
	/// </summary>
	public IEnumerator FileRead( string path ) {
		
		if( !File.Exists( path ) ) {
			yield break;
		}
		while( mResource.Download.count() >= 2 ) {
			if( Destroid ) {
				yield break;
			}
			yield return Setting.www.WaitTime;
		}
		mResource.Download.set(id);
		yield return null;
		
		try {
			imageBytes	= File.ReadAllBytes( path );
		} catch( System.Exception e ) {
			Debug.Log(e.Message);
		}
		yield return null;
		readFlag	= false;
		mResource.Download.unset(id);
	}
	
	public void	iPhoneBackupFlag( string path ) {
	}
	
	void OnDestroy() {
		mResource.Download.unset(id);
		mResource.Progress.unset(id);
		Destroid = true;
		id		= null;
		filepath= null;
		if( www!=null ) {
			Dispose();
		}
	}
	
	/// <summary>
	/// Disabling, including the end of setImage, releases the id in both registries and disposes
	/// any request.
	/// </summary>
	void OnDisable() {

		mResource.Download.unset(id);
		mResource.Progress.unset(id);
		if( www!=null ) {
			Dispose();
		}
	}
}
