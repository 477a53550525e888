/*
 * Waits for an image under a key to appear in mResource.Asset.images and assigns it to a UITexture
 * or to a MeshRenderer's material. init and set start the matching watcher coroutine by name, so
 * set and unset can stop it by name. While a watcher runs, the ImageLoading status flag stays
 * raised; it is lowered on assignment or destruction.
 */
using UnityEngine;
using System.Collections;

public class SetLoadedImage : mObject {
	
	public string		key;
	public UITexture	texture;
	public MeshRenderer	mesh;
	public float		waitTime;
	
	public SetLoadedImage	init( string key, UITexture texture ) {
		this.key		= key;
		this.texture	= texture;
		this.mesh		= null;
		this.enabled	= true;
		this.waitTime	= mResource.Random.range(100,1000);
		StartCoroutine("watchImageTexture");
		return this;
	}

	public SetLoadedImage	init( string key ) {
		// The cast picks the UITexture overload, since a bare null would match both the UITexture
		// and the MeshRenderer overloads.
		return init( key,(UITexture)null );
	}

	public SetLoadedImage	set( string key, UITexture texture ) {
		this.key		= key;
		this.texture	= texture;
		this.mesh		= null;
		this.enabled	= true;
		StopCoroutine("watchImageTexture");
		StartCoroutine("watchImageTexture");
		return this;
	}
	
	public SetLoadedImage	init( string key, MeshRenderer mesh ) {
		this.key		= key;
		this.texture	= null;
		this.mesh		= mesh;
		this.enabled	= true;
		this.waitTime	= mResource.Random.range(100,1000);
		StartCoroutine("watchImageMesh");
		return this;
	}
	
	public SetLoadedImage	set( string key, MeshRenderer mesh ) {
		this.key		= key;
		this.texture	= null;
		this.mesh		= mesh;
		this.enabled	= true;
		StopCoroutine("watchImageMesh");
		StartCoroutine("watchImageMesh");
		return this;
	}
	
	public SetLoadedImage	unset() {
		key		= string.Empty;
		texture	= null;
		mesh	= null;
		this.enabled	= false;
		StopCoroutine("watchImageMesh");
		StopCoroutine("watchImageTexture");
		return this;
	}
	
	public IEnumerator	watchImageTexture() {
		mResource.Status.set(Setting.Flag.Process.ImageLoading);
		yield return null;
		yield return StartCoroutine(mResource.Download.wait(5));
		// With no texture given, the UITexture on this GameObject is used.
		if( texture==null ) {
			texture	= gameObject.GetComponent<UITexture>() as UITexture;
		}
		// There is no time limit: the loop waits each frame until the key appears or unset stops
		// it.
		while( !mResource.Asset.images.ContainsKey(key) ) {
			yield return null;
		}
		if( !mResource.Asset.images.ContainsKey(key) || texture==null || texture.gameObject==null ) {
			yield break;
		}
		texture.mainTexture	= mResource.Asset.images[key];
		mResource.Status.unset(Setting.Flag.Process.ImageLoading);
		
		// The texture watcher only disables the component when done, whereas the mesh watcher
		// destroys it.
		this.enabled		= false;
	}
	
	public IEnumerator	watchImageMesh() {
		
		mResource.Status.set(Setting.Flag.Process.ImageLoading);
		yield return null;
		yield return StartCoroutine(mResource.Download.wait(5));
		while( !mResource.Asset.images.ContainsKey(key) ) {
			yield return null;
		}
		if( !mResource.Asset.images.ContainsKey(key) || mesh==null || mesh.material==null ) {
			yield break;
		}
		mesh.material.mainTexture	= mResource.Asset.images[key];
		mResource.Status.unset(Setting.Flag.Process.ImageLoading);
		
		Destroy(this);
	}
	
	void OnDestroy() {
		mResource.Status.unset(Setting.Flag.Process.ImageLoading);
	}
}
