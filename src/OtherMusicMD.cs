/*
 * Shows one music item, chosen by the "MusicID" mode value, with its thumbnail, play information
 * and artist panel, and lets the user buy it with prizm, remove an owned copy, open its rankings
 * or hear a sample. setInit reads the user's "MyList" music file query into baughtList, and
 * setContents uses that list to build the info panel and to disable the Remove control for items
 * the user does not own. Buying and removing start from confirmation windows whose callbacks are
 * method names given as strings. Those callbacks lock the page with isCantInterrupt and
 * mResource.Instance.Disable, then hand a coroutine to mResource.Thread.load. On success that
 * coroutine queues an end coroutine on mResource.Thread.main, which unlocks the page and shows the
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using KiiCorp.Cloud.Storage;

using UnityEngine;

public class OtherMusicMD : PageModule{

	/// <summary>
	/// Registers the page under the key "OtherMusic" with its icon and localized title, in Item
	/// mode, with both menu definition arrays empty.
	/// </summary>
	protected override void initData()
	
		{

		base.initData(
		"OtherMusic",						
		"IconUser",						
		Localization.Get("OtherMusicPage"),	
		string.Empty,						
		false,								
		ModeData.Mode.Item,					
		false,								
		false,								
		true,								
		false,								
		false,								
		new mDefine[]{						
	
		},

		new mDefine[]{						
	
		}
		);
		}

	/// <summary>
	/// Music ID copied from "MusicID" by setSelect; setMusic, setMusicProcess and setPrizmUpdate
	/// read this copy rather than the mode value.
	/// </summary>
	protected string selectData;
	protected ThumbButton thumb;

	/// <summary>
	/// IDs of the music objects found by the "MyList" query in setInit, so setContents can run only
	/// after setInit has filled it.
	/// </summary>
	protected List<string> baughtList;

	protected PlayInfomationModule infomation;
	protected MusicInfoModule musicInfo;

	protected GenericButton removeButton;

	/// <summary>
	/// Created in setFrame only when "SamplePlay" is above zero; otherwise it stays null, which
	/// setSamplePlay and setExit check for.
	/// </summary>
	public SampleSoundPlayer samplePlayer;

	/// <summary>
	/// Every later lookup indexes Setting.Music.Data with "MusicID", so an empty or missing ID
	/// stops initialization here and queues the "InvalidData" error instead.
	/// </summary>
	protected override bool chkInit(){
		
		if(string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID",string.Empty)) == true){
			
			mResource.Thread.frameTask = showError("InvalidData");
			
			return false;
		}
		
		return base.chkInit();
	}


	protected override void setFrame(){

		base.setFrame();

		controller.infomationModule.sub(string.Empty);

		// Portrait and landscape share the left menu but use different right menus.
		if(mResource.Instance.scene.isLandscape == false){

		controlModule = ControlModule.Initialize(gameObject,transform
		,controller
		,Setting.OtherMusic.LeftMenu
		,Setting.OtherMusic.RightMenu
		);
		}
		else{

		controlModule = ControlModule.Initialize(gameObject,transform
		,controller
		,Setting.OtherMusic.LeftMenu
		,Setting.OtherMusic.RightMenuLandscape
		);
		}

		if(mResource.Mode.get<int>("SamplePlay",0) > 0){

		samplePlayer = SampleSoundPlayer.Initialize(new List<string>{
		mResource.Mode.get<string>("MusicID",string.Empty)
		});
		}

		// Mode flags left by the opening page: "PushDisableMode" cancels pushes, and "DisableMode"
		// turns off the whole footer while keeping back and scout enabled.
		if(mResource.Mode.get<int>("PushDisableMode",0) > 0){

		controller.nowPage.isPushCancel = true;
		}

		if(mResource.Mode.get<int>("DisableMode",0) > 0){

		controller.footerModule.setAllDisable();

		controller.nowPage.disableBack = false;
		controller.nowPage.disableScout = false;
		}


	}

	protected override void setContents(){

		base.setContents();

		controller.infomationModule.sub(Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].text.name);

		// The thumbnail gets the setFreeLink callback only outside smart path and only when the
		// music has a free link; otherwise no callback target is passed.
		if(mResource.Instance.scene.isSmartPath == true
		|| string.IsNullOrEmpty(Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.freeLink) == true){

		thumb = ThumbButton.Initialize(
		0,
		null,
		null,
		ThumbButton.Mode.Item,
		mResource.Mode.get<string>("MusicID",string.Empty),
		Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.thumb,
		null,
		Setting.ColorSet.Yellow.c,
		false,
		
		contents.transform,
		new Vector3(225f,690f,0f)
		);
		}
		else{

		thumb = ThumbButton.Initialize(
		0,
		gameObject,
		"setFreeLink",
		ThumbButton.Mode.Item,
		mResource.Mode.get<string>("MusicID",string.Empty),
		Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.thumb,
		null,
		Setting.ColorSet.Yellow.c,
		false,
		
		contents.transform,
		new Vector3(225f,690f,0f)
		);
		}

		// The play information panel reports the user's choice by calling setSelect with a mode
		// string such as "Shop" or "Ranking".
		infomation = PlayInfomationModule.Initialize(
		gameObject,
		"setSelect",
		baughtList,
		PlayInfomationModule.Mode.Item,
		null,
		null,
		GameData.GameLevel.None,
		mResource.Mode.get<string>("MusicID",string.Empty),
		contents.transform,
		new Vector3(610f,690f,0f)
		);

		musicInfo = MusicInfoModule.Initialize(
		gameObject,
		"setArtist",
		MusicInfoModule.Mode.Item ,
		transform,
		new Vector3(0f,-305f,-9f),
		controller
		,false
		,false
		);

		if(mResource.Mode.get<int>("IsFooterDisable",0) > 0){

		controller.footerModule.setAllDisable();
		}

		// Removal is offered only for owned items outside smart path.
		if(mResource.Instance.scene.isSmartPath == true || baughtList.Contains(
		mResource.Mode.get<string>("MusicID",string.Empty)) == false){

		controlModule.setState(ModeData.ControlMode.Remove,false);

		if(removeButton != null){

		removeButton.setDisable(true);
		}
		}
	}

	protected override void setShow(){
		
		base.setShow();

		controller.infomationModule.msg(Setting.Artist.Data[Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.artistID].text.name);

		musicInfo.set(mResource.Mode.get<string>("MusicID",string.Empty),mParams.MusicFileType.File,false,false);

		// The sample plays only when the page was opened with "SamplePlay" and the user's
		// SampleSound setting is on.
		if(mResource.Mode.get<int>("SamplePlay",0) > 0
		&& mResource.Mode.setting.SampleSound == true){

		StartCoroutine(setSamplePlay());
		}
	}
	
	/// <summary>
	/// Waits one frame at a time until the audio asset "Sample" plus the music ID has loaded. For
	/// an ID X it waits for "SampleX". Turning SampleSound off ends the wait, and the final check
	/// then skips playback.
	/// </summary>
	IEnumerator setSamplePlay(){

		if(samplePlayer== null){
			
			yield break;
		}

		while(mResource.Asset.audios.ContainsKey("Sample"+ mResource.Mode.get<string>("MusicID",string.Empty)) == false
		&& mResource.Mode.setting.SampleSound == true
		){
		
		yield return null;
		}
		
		if(mResource.Mode.setting.SampleSound == true){

		samplePlayer.Play(mResource.Mode.get<string>("MusicID",string.Empty));
		}
		
		yield break;
	}

	/// <summary>
	/// Releases the sample player when the page exits, if one was created.
	/// </summary>
	public override void setExit(){

		if(samplePlayer != null){
			
			samplePlayer.Destroy();
		}
	}

	/// <summary>
	/// Opens the artist's URL only when the music entry, its artist entry and a non-empty URL all
	/// exist; otherwise it does nothing.
	/// </summary>
	public void setArtist(){

		if(Setting.Music.Data.ContainsKey(mResource.Mode.get<string>("MusicID",string.Empty)) == false
		|| Setting.Artist.Data.ContainsKey(Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.artistID) == false
		|| string.IsNullOrEmpty(Setting.Artist.Data[Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.artistID].artist.url) == true){
			
			return;
		}

		Application.OpenURL(Setting.Artist.Data[Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.artistID].artist.url);
	}

	
	/// <summary>
	/// "Shop" opens a buy confirmation whose answer goes to setMusic. Both ranking modes pass
	/// MusicID and the three disable flags on to the next module with transfer before loading it.
	/// </summary>
	public void setSelect(string mode){

		selectData = mResource.Mode.get<string>("MusicID",string.Empty);

		if(mode == "Shop"){
			
			WindowController.Init("MusicSelectShop",new MusicInfomationWindow(gameObject,"setMusic",selectData

			,Localization.Get("MusicBuyConfimation")
			,new mButton("yes",Localization.Get("BUY"),"SubmitIcon")
			,new mButton("no",Localization.Get("CANCEL"),"CloseIcon")
			),new WindowController.WindowOption[]{
			
				WindowController.WindowOption.Show
			});
		}
		else if(mode == "Ranking"){

			mResource.Mode.transfer("MusicID");
			mResource.Mode.transfer("DisableMode");
			mResource.Mode.transfer("PushDisableMode");
			mResource.Mode.transfer("IsFooterDisable");

			controller.loadModule(ModeData.Mode.Other_MusicRanking);
		}
		else if(mode == "ScoreRanking"){

			mResource.Mode.transfer("MusicID");
			mResource.Mode.transfer("DisableMode");
			mResource.Mode.transfer("PushDisableMode");
			mResource.Mode.transfer("IsFooterDisable");

			// The score ranking page opens with its cursor reset to 0.
			mResource.Mode.set("CursorOrigin",0);

			controller.loadModule(ModeData.Mode.Other_MusicScoreRanking);
		}
	}

	public void setRemove(){

		WindowController.Init("RemoveConfimation",new ErrorWindow(gameObject,"setRemoveConfimation"

		,Localization.Get("Confimation")
		,string.Format(Localization.Get("MusicRemoveConfimation"),Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].text.name)
		,new mButton("submit",Localization.Get("ItemRemove"),"SubmitIcon")
		,new mButton("cancel",Localization.Get("CANCEL"),"MinusIcon")
		),new WindowController.WindowOption[]{
		
		WindowController.WindowOption.Show
		});
	}

	/// <summary>
	/// Only the "submit" button proceeds. The reachability check comes before the page is locked,
	/// so an offline user gets an error while the page stays usable.
	/// </summary>
	public void setRemoveConfimation(string mode){

		if(mode != "submit"){

			return;
		}

		if(Application.internetReachability == NetworkReachability.NotReachable){

			mResource.Thread.main = loadError("network related exception");

			return;
		}

		isCantInterrupt = true;

		mResource.Instance.Disable(true);
		
		mResource.Thread.load = setRemoveProcess();
	}

	/// <summary>
	/// Removal works on the object URI stored under "MusicIDURI", not on MusicID. It clears the
	/// saved music list scroll position, then drops the item from the full "MyList" cache and from
	/// the per-artist cache list, and finally deletes the stored object.
	/// </summary>
	public IEnumerator setRemoveProcess(){

		if(string.IsNullOrEmpty(mResource.Mode.get<string>("MusicIDURI",string.Empty))){
			
			mResource.Thread.main = Error(Localization.Get("DataInvalid"));
			
			yield break;
		}

		try{

			ScrollListModule.deletePosition(ScrollListModule.Type.MusicList);

			KiiWrapperObject music = KiiWrapperObject.CreateByUri(new System.Uri(mResource.Mode.get<string>("MusicIDURI",string.Empty)),KiiWrapper.SaveLevel.UnSaveAndKeep);		
			
			KiiCacheSystem.DeleteItem(Setting.Bucket.User.MusicFileList + "MyList",music.Uri.ToString(),KiiWrapper.SaveLevel.UnSaveAndKeep);
			// The per-artist cache key is the "MyList" key followed by the object's "Artist"
			// value, the same key setMusicProcess uses when adding.
			KiiCacheSystem.DeleteItem(Setting.Bucket.User.MusicFileList + "MyList" + music.GetString("Artist"),music.Uri.ToString(),KiiWrapper.SaveLevel.UnSaveAndKeep);

			music.Delete(string.Empty);
			
		}
		catch(global::System.Exception exception){
			
			Debug.Log(exception.StackTrace);

			mResource.Thread.main = Error(Localization.Get(exception.Message));

			yield break;
		}
		
		// If the page no longer exists, nothing is queued; if an error was raised, the end step is
		// skipped.
		if(isExist() == false){

			yield break;
		}	
		
		if(isError == false){

			mResource.Thread.main = setRemoveEnd();
		}

		yield break;
	}

	/// <summary>
	/// Stores "Removed" = 1 in the mode data, unlocks the page and shows the success message.
	/// Closing that window runs setRemoveEndConfimation, which goes back one module.
	/// </summary>
	public IEnumerator setRemoveEnd(){

		mResource.Mode.set("Removed",1);

		isCantInterrupt = false;
		
		mResource.Audio.audioPlay(controller.sRemove());
		
		mResource.Instance.Enable(false);
		
		WindowController.Init("InfomationWindow",new InfomationWindow(gameObject,"setRemoveEndConfimation"
		
		,Localization.Get("Infomation")
		,string.Format(Localization.Get("MusicRemoveSuccess"),Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].text.name)
		,new mButton("close",Localization.Get("CLOSE"),"CloseIcon")
		),new WindowController.WindowOption[]{WindowController.WindowOption.SoundMute
		,WindowController.WindowOption.Show
		});

		yield break;
	}
	
	public void setRemoveEndConfimation(string mode){
		
		controller.backModule(1);
	}

	public void setFreeLink(){

		WindowController.Init("FreeLink",new WebViewWindow(gameObject,"close"
		,Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.freeLink
		
		,new mButton(string.Empty,Localization.Get("CLOSE"),"CloseIcon")
		),new WindowController.WindowOption[]{
		
		WindowController.WindowOption.Show
		});
	}

	public void setMusic(string mode){
		
		if(mode != "yes"){
			
			return;
		}
		
		// Paid and free prizm are pooled. For example, 30 charged plus 20 free gives 50, so a
		// price of 60 leaves −10 and opens the prizm purchase window, while a price of 50 leaves 0
		// and the purchase goes ahead.
		int total = mResource.User.prizm_charge + mResource.User.prizm_free;

		if(total - Setting.Music.Data[selectData].music.price < 0){
			
			WindowController.Init("ItemWindow",new PrizmWindow(gameObject,"boughtPrizm"
			,Localization.Get("PrizmList")
			,Localization.Get("PrizmEmpty")
			,new mButton("close",Localization.Get("CANCEL"))
			,new mButton("bought",Localization.Get("BOUGHT"))
			),new WindowController.WindowOption[]{
				
				WindowController.WindowOption.Show
			});
		}
		else{

			isCantInterrupt = true;

			mResource.Instance.Disable(true);

			mResource.Thread.load = setMusicProcess();
		}
	}


	/// <summary>
	/// Every answer except "close" shows the information window; closing it calls returnBaught,
	/// which runs setSelect with selectData.
	/// </summary>
	public void boughtPrizm(string mode){

		if(mode != "close"){

			WindowController.Init("InfomationWindow",new InfomationWindow(gameObject,"returnBaught"
			,Localization.Get("Infomation")
			,Localization.Get("PrizmBought")
			,new mButton("close",Localization.Get("Back"),"BackIcon")
			),new WindowController.WindowOption[]{
				
				WindowController.WindowOption.Show
			});
		}
	}

	public void returnBaught(string mode){
		
		setSelect(selectData);
	}

	/// <summary>
	/// Refreshes the user, then rejects the purchase when the list is full or the ID is already
	/// owned. Otherwise it deducts the price with redPrizm, stamps lastPaid with the current UTC
	/// Unix time and saves a new object with ID, Name and Artist. The object is then added to both
	/// cache lists and the user is updated. Any exception rolls the user back with Reburt before
	/// showing the error.
	/// </summary>
	protected IEnumerator setMusicProcess(){

		try{

			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);	

			// The limit is inclusive: with maxMusic 10 and 10 stored objects, buying is refused.
			if(KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty) >= mResource.User.maxMusic){

					mResource.Thread.main = showError("MaxMusicData");

					yield break;
			}

		KiiWrapperResult result = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.UnSaveAndKeep)
		.Query(new KiiQuery(),"MyList",ModeData.SortMode.None);
		
		foreach(KiiWrapperObject it in result){

					if(it.GetString("ID") == selectData){

						mResource.Thread.main = showError("MusicDataDupulicate");

						yield break;
					}
		  }

		int charge = mResource.User.redPrizm(Setting.Music.Data[selectData].music.price);
			
		mResource.User.lastPaid = mUtil.DateTime2UnixTime(DateTime.UtcNow);

		KiiWrapperObject music = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.Save).NewKiiObject();
			
		music["ID"] = selectData;
		music["Name"] = Setting.Music.Data[selectData].text.name;
		music["Artist"] = Setting.Music.Data[selectData].music.artistID;
			
		music.Save(KiiWrapper.SaveLevel.SaveAndKeep);
			
		KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList",music.origin,KiiWrapper.SaveLevel.UnSaveAndKeep);
		KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList + "MyList" + music.GetString("Artist"),music.origin,KiiWrapper.SaveLevel.UnSaveAndKeep);

		mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch(global::System.Exception exception){

			mResource.User.Reburt();
			
			mResource.Thread.main = Error(Localization.Get(exception.Message));

			yield break;
		}

		if(isExist() == false){
			
			yield break;
		}
		
		if(isError == false){
			
			mResource.Thread.main = setPrizmUpdate();
		}
	}

	/// <summary>
	/// Unlocks the page and shows the new combined prizm total in the status bar; closing the
	/// success window reloads this module.
	/// </summary>
	protected IEnumerator setPrizmUpdate(){

		isCantInterrupt = false;
		
		mResource.Instance.Enable(false);

		mResource.Audio.audioPlay(controller.sCure());

		controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);

		WindowController.Init("InfomationWindow",new InfomationWindow(gameObject,"setMusicBuyEnd"

		,Localization.Get("Infomation")
		,string.Format(Localization.Get("MusicBaught"),Setting.Music.Data[selectData].text.name)	
		,new mButton("close",Localization.Get("CLOSE"))
		),new WindowController.WindowOption[]{
		
		WindowController.WindowOption.Show
		});

		yield return null;
	}

	public void setMusicBuyEnd(string mode){

		controller.reloadModule();
	}

	/// <summary>
	/// Input is ignored during an animation or while the control enable flag is unset; only Back
	/// and Remove do anything.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode){

		if(mResource.Status.anime() == true
		|| mResource.Status.chk(Setting.Flag.Control.Enable) == false){
			
			return;
		}


		if(mode == ModeData.ControlMode.NONE){

			return;
		}

		if(mode == ModeData.ControlMode.Back){

			controller.backModule();
		}

		
		if(mode == ModeData.ControlMode.Remove){
			
			setRemove();
		}
		
	return;
	}

	/// <summary>
	/// The isError guard means only the first error opens a window. The loading overlay is hidden
	/// and the LoadProcess flag cleared, and the raw key is shown as the message, with the window's
	/// "exit" callback sent to the controller's object.
	/// </summary>
	public IEnumerator showError(string key){

		if(isError == true){
			
			yield break;
		}

		Debug.Log(key);
		
		isError = true;
		
		mResource.Loading.hidden(false,true);
		
		mResource.Status.unset(Setting.Flag.Process.LoadProcess);

		WindowController.Init("InputError",new ErrorWindow(controller.cachedGameObject,"exit"

		,Localization.Get("ERROR")
		,key
		,new mButton("retry",Localization.Get("RETRY"))
		,new mButton("home",Localization.Get("HomePage"))
		),new WindowController.WindowOption[]{
		
		WindowController.WindowOption.Show
		});

		yield return null;
	}

	/// <summary>
	/// Builds baughtList from the user's "MyList" query before calling setInitEndProcess.
	/// setInitEnd is queued only when no error was raised; an exception queues an error window
	/// instead.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite){

		try{

			baughtList = new List<string>();

			KiiWrapperResult result = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.UnSaveAndKeep)
			.Query(new KiiQuery(),"MyList",ModeData.SortMode.None);

			foreach(KiiWrapperObject it in result){

					baughtList.Add(it.GetString("ID"));
			}

			setInitEndProcess();
		}
		catch(global::System.Exception exception){

			mResource.Thread.main = Error(Localization.Get(exception.Message));
		
			yield break;
		}

		if(isError == false){
			
			mResource.Thread.main = setInitEnd(overwrite);
		}

		yield break;
	}
}
