/*
 * Downloads a batch of game assets one file at a time while showing a message, a "done/total"
 * counter and a progress bar, then reports the outcome to a DownloadWindowReceiver. iniWindow
 * creates the receiver on a new GameObject, and reiniWindow reuses it. setWindow casts the
 * receiver, initializes it with this window and builds the widgets, so it must run before
 * setAfterShow, which writes to those widgets. The coroutine setAfterShow walks the lists held by
 * mResource.DL for the chosen mode. Base mode checks free space under the persistent data path and
 * stamps each file in downloadBaseList; Cache mode checks the temporary cache path and saves
 * downloadList to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class DownloadWindow : Window
{
	/// <summary>
	/// Chooses which group of asset lists setAfterShow walks and whether setButton builds a close
	/// button. Only Cache mode gets one.
	/// </summary>
	public enum Mode{
		Base,
		Cache
	};
	
	/// <summary>
	/// Read by setButton and by the branch at the top of setAfterShow.
	/// </summary>
	public DownloadWindow.Mode mode;
	public string title;
	/// <summary>
	/// Supplies the frame's close function ID in both modes and, in Cache mode, the close button's
	/// image, label and functionValue.
	/// </summary>
	public mButton close;

	/// <summary>
	/// Starts empty in setWindow; each item then shows a localized message with a running number.
	/// </summary>
	public UILabel msgLabel;
	/// <summary>
	/// Shows completed and total items, e.g. "3/12".
	/// </summary>
	public UILabel countLabel;
	/// <summary>
	/// Progress bar fill: its X scale is the completed fraction, from 0 (set in setWindow) up to 1.
	/// </summary>
	public UISprite barFG;

	public string successName;
	
	/// <summary>
	/// Assigned by setButton, and only in Cache mode.
	/// </summary>
	public GenericButton closeButton;

	/// <summary>
	/// Loading animation created last in setWindow.
	/// </summary>
	public UISpriteAnimation wait;
	
	/// <summary>
	/// Only stores its arguments. No widgets exist until setWindow runs, and no receiver exists
	/// until iniWindow runs.
	/// </summary>
	public DownloadWindow(GameObject target,string functionName,string successName,DownloadWindow.Mode mode,string title,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.successName = successName;
		this.mode = mode;
		this.title = title;
		this.close = close;
	}
	
	/// <summary>
	/// Points an existing window at a new caller and rebuilds it. It updates the title label at
	/// once and copies the controller's keyboard manager into mResource.WinKeyManager. It then
	/// rebuilds the Cache-mode close button and re-registers through reiniWindow with the existing
	/// receiver. It returns this so the call can be chained. titleLabel, controller and receiver
	/// must already exist from an earlier setup.
	/// </summary>
	public DownloadWindow set(GameObject target,string functionName,string successName,string title,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.successName = successName;
		this.mode = mode;
		this.title = title;
		this.close = close;
		
		titleLabel.text = this.title;

		// When the controller has no keyboard manager, the current mResource.WinKeyManager is left
		// as it is instead of being cleared.
		if(controller.keyboardManager !=null){
			mResource.WinKeyManager = controller.keyboardManager;
		}
		// setButton runs before reiniWindow, so the button targets the receiver from the earlier
		// setup.
		setButton();
		reiniWindow(controller);
		return this;
	}
	
	/// <summary>
	/// First-time setup: a new GameObject carrying a DownloadWindowReceiver is passed to the base
	/// setup together with the target callback. setWindow and setAfterShow later cast receiver back
	/// to that type.
	/// </summary>
	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target,functionName,controller,new GameObject().AddComponent<DownloadWindowReceiver>());
	}
	
	/// <summary>
	/// Reuses the receiver created by iniWindow instead of making another GameObject. It passes the
	/// stored this.controller, not the argument.
	/// </summary>
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target,functionName,this.controller,receiver);
	}
	
	public override void setWindow(UIPanel panel)
	{
		// Nothing is built until iniWindow has supplied a receiver. The receiver is initialized
		// with this window before any widget exists.
		if(receiver == null) return;
		((DownloadWindowReceiver)receiver).init(this);
		
		// The frame height comes from settings. The close function ID is handed to the frame
		// whatever the mode.
		setFrame(title,Setting.DownloadWindow.Height,close.functionID,panel);
		
		// Both labels start empty; setAfterShow fills them in once downloading begins.
		msgLabel = mLayout.setLabel(Setting.DownloadWindow.Label.clone.set(string.Empty).set(panel.transform));
		countLabel = mLayout.setLabel(Setting.DownloadWindow.Count.clone.set(string.Empty).set(panel.transform));
		// The bar's track is not kept in a field; only the fill above it is resized later.
		mLayout.setSprite(Setting.DownloadWindow.BarBG.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		barFG = mLayout.setSprite(Setting.DownloadWindow.BarFG.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		// An X scale of 0 shows an empty bar until the first item completes.
		barFG.transform.localScale = new Vector3(0.0F,1.0F,1.0F);
		
		// In Cache mode this adds the close button; in Base mode it does nothing.
		setButton();
		
		// The loading animation comes from the LoadingIcon settings, which supply both the sprite
		// and its name.
		wait = mLayout.setSpriteAnimation(Setting.DownloadWindow.LoadingIcon.clone.set(panel.transform),15,Setting.DownloadWindow.LoadingIcon.name,true);
	}
	
	/// <summary>
	/// Only Cache mode gets a button. functionValue becomes the close function ID, and pressing the
	/// button sends "setClose" to the receiver's GameObject. "CloseIcon" is used when close.image
	/// is null or empty. The button is placed at buttonPos plus the single-button offset on the
	/// current panel.
	/// </summary>
	public void setButton()
	{
		if(mode == Mode.Cache){
			functionValue = close.functionID;
			closeButton = GenericButton.Initialize(0,receiver.gameObject,"setClose",string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image,close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,panel.transform,buttonPos+Setting.Window.One.Button01);
		}
	}

	/// <summary>
	/// Number of items finished in the current run. Every list loop shares it, so the counter and
	/// bar keep climbing across lists. setAfterShow resets it to 0.
	/// </summary>
	public int now = 0;
	public bool isLoadUse = true;
	/// <summary>
	/// Downloads every non-empty name in the mode's lists strictly one after another, yielding
	/// frames between steps. The first error ends the whole run: low storage calls
	/// setErrorFreeSpace, and a failed load that is not a not-found calls setError. In both cases
	/// the method returns before the sleep-timeout reset at its end. Only a run that gets through
	/// every list restores the sleep setting and calls setSuccess.
	/// </summary>
	public override IEnumerator setAfterShow()
	{
		// Keeps the screen awake for the length of the download; the normal setting is restored at
		// the end of a successful run.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
		now = 0;
		// Example: with mResource.DL.Count at 40, the bar starts at scale 0/40 = 0 and the label
		// reads "0/40".
		barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
		countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
		
		// Base branch, in this order: movies, base atlases, base fonts, alternative textures, base
		// sounds, movie sounds. Each finished file is stamped with the current UTC Unix time in
		// downloadBaseList.
		if(mode == Mode.Base){
			
			// Running number for the message. It is reset to 1 before the movie, atlas and
			// base-sound lists. So fonts and alternative textures continue the atlas numbering,
			// and movie sounds continue the base-sound numbering.
			int no = 1;
			foreach(string file in mResource.DL.movieList){
				// A null or empty name is skipped without changing now or no.
				if(string.IsNullOrEmpty(file))continue;
				
				// Logs the completed count and total, followed directly by the file name, before
				// each attempt.
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				// Checked before each item, so a run that fills the disk stops at the next file.
				// Free space equal to the threshold already counts as too little.
				if(mUtil.AvailableStorageMB(Application.persistentDataPath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				// no++ increments after formatting, so the first message of a group shows 1.
				msgLabel.text = string.Format(Localization.Get("MovieDownloadNow"),no++);
				
				// The movie's asset entry is destroyed both before this load and again after the
				// file is recorded.
				mResource.Asset.destroyQuery(file);
				
				// The loader is added as a component on the receiver's GameObject. Its process
				// name is the LoadProcess flag with the file name appended.
				LoadMovie mod = receiver.gameObject.AddComponent<LoadMovie>().load(file,Setting.Flag.Process.LoadProcess+file);
				// Polls once per frame until mResource.Progress stops reporting this file as in
				// progress. This loop has no timeout of its own.
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				// A not-found result is not treated as a failure: that file is counted and stamped
				// like a success. Any other error ends the run through setError.
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				// Example: after the 10th of 40 items, now is 10, the label reads "10/40" and the
				// bar's X scale is 10/40 = 0.25. Casting both operands to float keeps the ratio
				// from truncating to 0 through integer division.
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				// A frame passes between each cleanup step, and the loader component is removed
				// once its result has been read.
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				// The name is added on first sight and overwritten afterwards, so a file
				// downloaded again keeps a single entry holding its latest time.
				if( ! mResource.DL.downloadBaseList.ContainsKey(file))
					mResource.DL.downloadBaseList.Add(file,mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
				else mResource.DL.downloadBaseList[file] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
					
				yield return null;
				
				// The movie is released again once recorded. The garbage-collection coroutine then
				// runs to completion before the next file starts, because yielding a started
				// coroutine waits for it to finish.
				mResource.Asset.destroyQuery(file);
				
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}
			
			no = 1;
			// Base atlases load with the UIAtlas type, using the name as file, asset and object
			// name. They are stored under persistentDataPath.
			foreach(string file in mResource.DL.baseTexList){
				if(string.IsNullOrEmpty(file))continue;

				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.persistentDataPath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				// The same UIAtlas definition used by the load is cleared before loading and
				// cleared again after recording.
				mResource.Component.clearResource(new mDefine("UIAtlas", file, file));

				LoadBase mod = receiver.gameObject.AddComponent<LoadBase>().load(file,"UIAtlas",file,file,Application.persistentDataPath,mLayout.AlternativeImageType.None);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadBaseList.ContainsKey(file))
					mResource.DL.downloadBaseList.Add(file,mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
				else mResource.DL.downloadBaseList[file] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
					
				yield return null;
				
				mResource.Component.clearResource(new mDefine("UIAtlas", file, file));
				
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}
			// Same steps as the atlas loop but with the UIFont type. no is not reset here, so
			// message numbers keep counting up from the atlases.
			foreach(string file in mResource.DL.baseFontList){
				if(string.IsNullOrEmpty(file))continue;

				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.persistentDataPath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				mResource.Component.clearResource(new mDefine("UIFont", file, file));

				LoadBase mod = receiver.gameObject.AddComponent<LoadBase>().load(file,"UIFont",file,file,Application.persistentDataPath,mLayout.AlternativeImageType.None);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadBaseList.ContainsKey(file))
					mResource.DL.downloadBaseList.Add(file,mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
				else mResource.DL.downloadBaseList[file] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
					
				yield return null;
				
				mResource.Component.clearResource(new mDefine("UIFont", file, file));
				
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}
			
			// Alternative textures load as type Texture. After recording, this loop goes straight
			// to garbage collection without a second destroyImage.
			foreach(string file in mResource.DL.altTexList){
				if(string.IsNullOrEmpty(file))continue;

				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.persistentDataPath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				mResource.Asset.destroyImage(file);
				
				LoadBase mod = receiver.gameObject.AddComponent<LoadBase>().load(file,"Texture",file,file,Application.persistentDataPath,mLayout.AlternativeImageType.None);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadBaseList.ContainsKey(file))
					mResource.DL.downloadBaseList.Add(file,mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
				else mResource.DL.downloadBaseList[file] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
					
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			no = 1;
			// Base sounds load as AudioClip, and the sound messages restart their numbering at 1.
			foreach(string file in mResource.DL.baseSoundList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.persistentDataPath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("SoundDownloadNow"),no++);
				
				// The audio entry is destroyed before the load and again after the file is
				// stamped.
				mResource.Asset.destroyAudio(file);
				
				LoadBase mod = receiver.gameObject.AddComponent<LoadBase>().load(file,"AudioClip",file,file,Application.persistentDataPath,mLayout.AlternativeImageType.None);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadBaseList.ContainsKey(file))
					mResource.DL.downloadBaseList.Add(file,mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
				else mResource.DL.downloadBaseList[file] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
					
				yield return null;
				
				mResource.Asset.destroyAudio(file);
				
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			// Movie sounds follow the same AudioClip steps and continue the base-sound numbering.
			foreach(string file in mResource.DL.movieSoundList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.persistentDataPath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("SoundDownloadNow"),no++);
				
				mResource.Asset.destroyAudio(file);
				
				LoadBase mod = receiver.gameObject.AddComponent<LoadBase>().load(file,"AudioClip",file,file,Application.persistentDataPath,mLayout.AlternativeImageType.None);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadBaseList.ContainsKey(file))
					mResource.DL.downloadBaseList.Add(file,mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
				else mResource.DL.downloadBaseList[file] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
					
				yield return null;
				
				mResource.Asset.destroyAudio(file);
				
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}
		}else{
			// Cache branch: sounds from fullSoundList and soundList, then images for characters,
			// items, music, artists, backgrounds, modes and ads. Space is measured under
			// temporaryCachePath. Finished names go into downloadList, which is saved to
			// PlayerPrefs.
			int no = 1;
			// fullSoundList and soundList share one sound numbering. In these two loops the
			// message is set before the space check.
			foreach(string file in mResource.DL.fullSoundList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				msgLabel.text = string.Format(Localization.Get("SoundDownloadNow"),no++);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				// Before loading, an image entry with the same name is destroyed; after recording,
				// a WWW audio entry is destroyed instead. LoadSound receives the name as both file
				// and asset name.
				mResource.Asset.destroyImage(file);
				
				LoadSound mod = receiver.gameObject.AddComponent<LoadSound>().load(file,file,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				// Only a name not yet in downloadList is added, so the list never holds
				// duplicates. The whole list is then saved as one comma-joined string under a key
				// that is the SHA-256 of the DownloadList flag. PlayerPrefs.Save writes it out at
				// once, so items finished before an interruption stay recorded.
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				mResource.Asset.destroyWWWAudio(file);
				
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			// Second sound list; same steps as fullSoundList, continuing its numbering.
			foreach(string file in mResource.DL.soundList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				msgLabel.text = string.Format(Localization.Get("SoundDownloadNow"),no++);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				mResource.Asset.destroyImage(file);
				
				LoadSound mod = receiver.gameObject.AddComponent<LoadSound>().load(file,file,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				mResource.Asset.destroyWWWAudio(file);
				
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}
			
			no = 1;
			// Image numbering restarts here and runs on through every image list that follows.
			// Each list uses LoadImage with a URL chosen by its type, here the character icon.
			foreach(string file in mResource.DL.charaList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				mResource.Asset.destroyImage(file);
				
				// LoadImage gets the name as file and asset name, a unit scale vector, and the
				// LoadProcess-prefixed name as its process.
				LoadImage mod = receiver.gameObject.AddComponent<LoadImage>().load(file,LoadImage.getURL(LoadImage.Type.CharactorIcon),file,file,Vector3.one,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				
				// Destroyed again once recorded, as in every image loop here, before garbage
				// collection runs.
				mResource.Asset.destroyImage(file);
				
				yield return null;
				
				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			// Item icons follow the same steps with the ItemIcon URL type.
			foreach(string file in mResource.DL.itemList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				mResource.Asset.destroyImage(file);
				
				LoadImage mod = receiver.gameObject.AddComponent<LoadImage>().load(file,LoadImage.getURL(LoadImage.Type.ItemIcon),file,file,Vector3.one,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				
				mResource.Asset.destroyImage(file);
				
				yield return null;

				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			// Music thumbnails use the image message and the MusicThumb URL type.
			foreach(string file in mResource.DL.musicList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				mResource.Asset.destroyImage(file);

				LoadImage mod = receiver.gameObject.AddComponent<LoadImage>().load(file,LoadImage.getURL(LoadImage.Type.MusicThumb),file,file,Vector3.one,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				
				mResource.Asset.destroyImage(file);
				
				yield return null;

				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			// Artist images use the TwitterIcon URL type.
			foreach(string file in mResource.DL.artistList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				mResource.Asset.destroyImage(file);

				LoadImage mod = receiver.gameObject.AddComponent<LoadImage>().load(file,LoadImage.getURL(LoadImage.Type.TwitterIcon),file,file,Vector3.one,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				
				mResource.Asset.destroyImage(file);
				
				yield return null;

				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			// Backgrounds use the Background URL type. Like the sound loops, this loop and the two
			// after it set the message before the space check.
			foreach(string file in mResource.DL.bgList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				mResource.Asset.destroyImage(file);

				LoadImage mod = receiver.gameObject.AddComponent<LoadImage>().load(file,LoadImage.getURL(LoadImage.Type.Background),file,file,Vector3.one,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				
				mResource.Asset.destroyImage(file);
				
				yield return null;

				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			// Mode images use the ModeImage URL type.
			foreach(string file in mResource.DL.modeList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				mResource.Asset.destroyImage(file);

				LoadImage mod = receiver.gameObject.AddComponent<LoadImage>().load(file,LoadImage.getURL(LoadImage.Type.ModeImage),file,file,Vector3.one,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				
				mResource.Asset.destroyImage(file);
				
				yield return null;

				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}

			// Ad thumbnails use the AdvertiseThumb URL type. This is the last list of the Cache
			// branch.
			foreach(string file in mResource.DL.adList){
				if(string.IsNullOrEmpty(file))continue;
				
				Debug.Log(string.Format("{0}/{1}",now,mResource.DL.Count)+file);
				
				msgLabel.text = string.Format(Localization.Get("ImageDownloadNow"),no++);
				
				if(mUtil.AvailableStorageMB(Application.temporaryCachePath) <= Setting.www.FreeSpace){
					((DownloadWindowReceiver)receiver).setErrorFreeSpace();
					yield break;
				}
				
				mResource.Asset.destroyImage(file);

				LoadImage mod = receiver.gameObject.AddComponent<LoadImage>().load(file,LoadImage.getURL(LoadImage.Type.AdvertiseThumb),file,file,Vector3.one,Setting.Flag.Process.LoadProcess+file);
				while(mResource.Progress.chk(file)){
					yield return null;
				}
				
				if(mod.isError && ! mod.isNotFound){
					((DownloadWindowReceiver)receiver).setError();
					yield break;
				}
				
				now++;
				countLabel.text = string.Format("{0}/{1}",now,mResource.DL.Count);
				barFG.transform.localScale = new Vector3((float)now/(float)mResource.DL.Count,1.0F,1.0F);
				
				yield return null;
				
				if(mod != null)UnityEngine.Object.Destroy(mod);

				yield return null;
				
				if( ! mResource.DL.downloadList.Contains(file)){
					mResource.DL.downloadList.Add(file);
					PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList),string.Join(",",mResource.DL.downloadList.ToArray()));
					PlayerPrefs.Save();
				}
				yield return null;
				
				mResource.Asset.destroyImage(file);
				
				yield return null;

				yield return receiver.StartCoroutine(mFreeMemory.execGC());
				
				yield return null;
			}
		}
		
		// Reached only when no list made an early exit. The system sleep setting is restored, and
		// the receiver is then told of success.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		((DownloadWindowReceiver)receiver).setSuccess();
		yield break;
	}
}
