/*
 * Shows one user's profile page (3D character, friend-code button, unit line and detail panel) and
 * picks its right-hand menu from the int stored under "UserViewMode" in mResource.Mode. setInit
 * loads the CharaData first and may rewrite that mode to CharaMe or Friend, so setContents,
 * setShow and setControl all see the settled value. Control input then routes to email or name
 * change on the own page, to messaging or friend removal for friends, and to friend registration
 * otherwise. Server work runs as coroutines on mResource.Thread.load, which hand results or errors
 * to coroutines on mResource.Thread.main that open windows. isCantInterrupt and
 * Instance.Disable/Enable bracket each round trip.
 */
using UnityEngine;
using System.Collections;
using KiiCorp.Cloud.Storage;
using System;

public class OtherUserMD : PageModule
{
	/// <summary>
	/// Values are compared against the int under "UserViewMode"; the literal checks for 0 and 3
	/// elsewhere mean MyPage and CharaMe. Modes without their own branch, such as Chara and
	/// CharaWindow, fall into the else branches.
	/// </summary>
	public enum Mode
	{
		MyPage = 0,
		Friend = 1,
		Chara = 2,
		CharaMe = 3,
		CharaWindow = 4,
		FriendRequestSend = 5,
		FriendRequestReceive = 6,
	}
	/// <summary>
	/// Profile being shown. setInit fills it, and OtherFriendRegisterProcessComunicate replaces it
	/// with the freshly queried record. setEnd rebuilds the particle definition from its
	/// attribution.
	/// </summary>
	public CharaData data;
	/// <summary>
	/// Copied from data.ID when registration starts and passed into the lookup coroutine.
	/// </summary>
	public string requestID;
	/// <summary>
	/// Created in setContents, shown in setShow and ended in setExit; the null check in setExit
	/// covers an exit before setContents ran.
	/// </summary>
	public Charactor3DImage chara3DImage;

	public CharactorDetailModule charaDetail;

	//Game Main function
	protected override void initData( ){
		base.initData("OtherUser","IconUser",Localization.Get("OtherUserPage"),string.Empty,false,ModeData.Mode.Other,false,false,true,false,false);
	}
	protected override void setFrame( ) {
		base.setFrame();
		// Blanks the sub text while the frame is built; setContents fills it with data.userName.
		controller.infomationModule.sub(string.Empty);
	}
	protected override void setContents( ) {
		base.setContents();
		
		controller.infomationModule.sub(data.userName);
		
		// Own page (MyPage): verified users get the change menu and unverified users the register
		// menu. Before the Present tutorial stage, Send and Edit are switched off in both cases.
		if( mResource.Mode.get<int>("UserViewMode") == 0 ) {
			
			if( mResource.User.verified ) {
				controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.OtherUser.LeftMenu,Setting.OtherUser.RightMenuForMypageChange);
				if( mResource.User.tutorialMode < TutorialController.Mode.Present ) {
					controlModule.setState(ModeData.ControlMode.Send,false);
					controlModule.setState(ModeData.ControlMode.Edit,false);
				}
				
			}else{
				controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.OtherUser.LeftMenu,Setting.OtherUser.RightMenuForMypageRegister);
				if( mResource.User.tutorialMode < TutorialController.Mode.Present ) {
					controlModule.setState(ModeData.ControlMode.Send,false);
					controlModule.setState(ModeData.ControlMode.Edit,false);
				}else{
					// Highlights Send for an unverified user past the tutorial; on the own page
					// setControl maps Send to the email change module.
					controlModule.activeLight(ModeData.ControlMode.Send);
				}
			}

		}else if( mResource.Mode.get<int>("UserViewMode") == (int)Mode.CharaMe ) {
			controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.OtherUser.LeftMenu,Setting.OtherUser.RightMenuForMypage);
		
		}else if( mResource.Mode.get<int>("UserViewMode") == (int)Mode.Friend ) {
			controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.OtherUser.LeftMenu,Setting.OtherUser.RightMenuForFriend);
		
		}else if( mResource.Mode.get<int>("UserViewMode") == (int)Mode.FriendRequestSend ) {
			controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.OtherUser.LeftMenu,Setting.OtherUser.RightMenuForSendingFriend);
		
		}else if( mResource.Mode.get<int>("UserViewMode") == (int)Mode.FriendRequestReceive ) {
			controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.OtherUser.LeftMenu,Setting.OtherUser.RightMenuForPendingFriend);
		
		}else{
			// Any other mode gets the chara menu with New highlighted, which setControl turns into
			// a friend registration request.
			controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.OtherUser.LeftMenu,Setting.OtherUser.RightMenuForChara);
			controlModule.activeLight(ModeData.ControlMode.New);
		}
		// data.attribution is cast to int and indexes AttName, so it must lie inside that array.
		// setEnd clears a particle built with the same definition.
		mResource.Component.loadParticle(new mDefine[]{ new mDefine("Particle",Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)data.attribution],Setting.Common.Effect.ParticleName), });

		// Must follow loadParticle, because the image takes the particle fetched back by
		// ParticleName.
		chara3DImage = Charactor3DImage.Initialize(0,mResource.Component.getParticle( Setting.Common.Effect.ParticleName ),data.leader,Charactor3DImage.Mode.Single,transform,new Vector3(400,640,0));

		// The button sends "setFriendCode" to this gameObject, and that method has an empty body.
		GenericButton.Initialize(0,gameObject, "setFriendCode", null, data.ID, null, GenericButton.Mode.FriendCode,Setting.ColorSet.Yellow.b,false, contents.transform, new Vector3(215,-150,0) );

		UnitViewModule.Initialize( null , null , data , 0, null , UnitViewModule.Mode.Line , contents.transform, new Vector3( 325,880,0  ) , controller);

		mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile , UIBasicSprite.Flip.Vertically , mLayout.setSprite( Setting.OtherUser.Background.clone.set(
			contents.transform ) )
		);

		// MyPage (0) and CharaMe (3) both show the user's own character, so the detail panel uses
		// its MyPage mode; every other mode uses User.
		if( mResource.Mode.get<int>("UserViewMode") == 0 || mResource.Mode.get<int>("UserViewMode") == 3 ) {
			charaDetail = CharactorDetailModule.Initialize( gameObject,"setSelect",CharactorDetailModule.Mode.MyPage,data,contents.transform,new Vector3( 400,640,0 ));
		}else{
			charaDetail = CharactorDetailModule.Initialize( gameObject,"setSelect",CharactorDetailModule.Mode.User,data,contents.transform,new Vector3( 400,640,0));
		}

		// A positive "IsFooterDisable" makes the page view-only whichever menu was built above:
		// footer off, lights off and every action state cleared.
		if( mResource.Mode.get<int>("IsFooterDisable") > 0 ) {
			controller.footerModule.setAllDisable();
			controlModule.disableLight(ModeData.ControlMode.Send);
			controlModule.disableLight(ModeData.ControlMode.New);
			controlModule.setState(ModeData.ControlMode.Remove,false);
			controlModule.setState(ModeData.ControlMode.Submit,false);
			controlModule.setState(ModeData.ControlMode.New,false);
			controlModule.setState(ModeData.ControlMode.Send,false);
			controlModule.setState(ModeData.ControlMode.Send,false);
			controlModule.setState(ModeData.ControlMode.Edit,false);
		}
	}

	protected override void setShow( ) {
		base.setShow();
		chara3DImage.setShow();
		controller.infomationModule.set("UserInfomation",data.name);

		// Tutorial step 0 and step 1 of the Present stage each play a different guide window when
		// the page appears.
		if( mResource.User.tutorialMode == TutorialController.Mode.Present && mResource.User.tutorialModeSeq == 0 ){
			mResource.Instance.turoailWindow.Play("UserDetailInSupport");
		}

		if( mResource.User.tutorialMode == TutorialController.Mode.Present && mResource.User.tutorialModeSeq == 1 ){
			mResource.Instance.turoailWindow.Play("FriendRequestFinishInSupport");
		}
	}

	public override void setExit( ) {
		base.setExit();
		if( chara3DImage != null ){
			chara3DImage.setEnd();
		}
	}

	protected override void setEnd( ) {
		base.setEnd();
		// data can still be null if setInit failed before assigning it, so the particle is only
		// cleared when data exists.
		if( data != null ){
			mResource.Component.clearParticle( new mDefine[]{ new mDefine("Particle",Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)data.attribution],Setting.Common.Effect.ParticleName ), } );
		}
	}

	//Control function
	public override void setControl( ModeData.ControlMode mode ) {
		// Ignores input while an animation runs or while the global control flag is off.
		if( mResource.Status.anime() || !mResource.Status.chk( Setting.Flag.Control.Enable ) ) return;
		if( mode 			== ModeData.ControlMode.None ) 		return;
		// The branch uses the mode as setInit left it. Any button not handled in the matching
		// branch falls through to the Back check at the end.
		if( mResource.Mode.get<int>("UserViewMode") == 0 ) {
			if( mode 		== ModeData.ControlMode.Send ){// Change Email
				controller.loadModule(ModeData.Mode.Other_EmailChange);
				return;
			}
			if( mode 		== ModeData.ControlMode.Edit ){//ChangeName
				controller.loadModule(ModeData.Mode.Other_UserNameChange);
				return;
			}
		}else if( mResource.Mode.get<int>("UserViewMode") == (int)Mode.Friend ) {
			if( mode 		== ModeData.ControlMode.Send ){// Write Message
				// Calls transfer on the "UserData" entry before the message module loads.
				mResource.Mode.transfer("UserData");
				controller.loadModule(ModeData.Mode.Other_Message_Write);
				return;
			}
			if( mode 		== ModeData.ControlMode.Remove ){// Remove Friend
				setRemoveFriend();
				return;
			}
		}else{
			if( mode 		== ModeData.ControlMode.New ){// Friend Register
				setOtherFriendRegister();
				return;
			}
		}
		if( mode 			== ModeData.ControlMode.Back ) 		controller.backModule();			//Back
	}

	public void setFriendCode() {
	}
	public void setOtherFriendRegister() {
		// Offline shows a load error without blocking input. Otherwise input and the UI are
		// disabled until a main-thread coroutine re-enables them.
		if( !mResource.Status.chk( Setting.Flag.Control.Enable ) ) return;
		if( Application.internetReachability == NetworkReachability.NotReachable ) {
			mResource.Thread.main = loadError("network related exception");
			return;
		}
		isCantInterrupt = true;
		mResource.Instance.Disable(true);

		requestID = data.ID;

		mResource.Thread.load = OtherFriendRegisterProcessComunicate(requestID);
	}
	/// <summary>
	/// Rejects the user's own ID, then asks the app UserMeta bucket for at most one record whose
	/// "ID" matches. It stops at an empty result or an unusable version; otherwise it rebuilds data
	/// from that record and its "UseChara" value, and queues the confirmation window.
	/// </summary>
	protected IEnumerator OtherFriendRegisterProcessComunicate(string id){
		try{
			if( id == mResource.User.ID ){
				mResource.Thread.main = showError("ThisIsMyFriendCode");
				yield break;
			}
			this.query = new KiiQuery( KiiClause.Equals("ID", id )  );
			query.Limit = 1;
			KiiWrapperResult result = KiiWrapper.Bucket( Setting.Bucket.App.UserMeta , KiiWrapper.SaveLevel.Save ).Query(query,string.Empty,ModeData.SortMode.None);
			if( result == null || result.Count < 1 ){
				mResource.Thread.main = showError("NullFriendData");
				yield break;
			}
			// A record without "Version" is rejected. One with Version 5 when AppVersion is 4 is
			// rejected too, while equal or lower versions pass.
			if( !result[0].Has("Version") || result[0].GetInt("Version") > mResource.Instance.scene.AppVersion ) {
				mResource.Thread.main = VersionError("VersionInvalidData",true);
				yield break;
			}
			data = new CharaData(result[0],result[0].GetInt("UseChara"));

		}catch( Exception e ){
			// Any exception message is localized and shown, which also re-enables input through
			// showError.
			mResource.Thread.main = showError( Localization.Get( e.Message ) );
			yield break;
		}
		mResource.Thread.main = OtherFriendRegisterComfimation();
	}

	protected IEnumerator OtherFriendRegisterComfimation() {
		// Waits one step before re-enabling input and opening the window whose "yes"/"no" buttons
		// call OtherFriendRegisterStart.
		yield return null;
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("UserInfomation" , new UserInfomationWindow( gameObject, "OtherFriendRegisterStart" , Localization.Get("OtherFriendRegisterComfimation") , data , new mButton( "yes" , Localization.Get("Submit") , "SubmitIcon" )  , new mButton( "no" , Localization.Get("CLOSE") , "CloseIcon" )  ) ,WindowController.WindowOption.Show );
	}

	public void OtherFriendRegisterStart(string mode) {
		// Only "yes" acts; "no" leaves the window to close with nothing sent.
		if( mode == "yes" ) {
			if( Application.internetReachability == NetworkReachability.NotReachable ) {
				mResource.Thread.main = loadError("network related exception");
				return;
			}
			isCantInterrupt = true;
			mResource.Instance.Disable(true);

			mResource.Thread.load = OtherFriendRegisterProcess();
		}
	}

	/// <summary>
	/// Creates a linked pair of FriendList records: o in the user's own bucket describing the
	/// target, and t in the target's bucket describing the user.
	/// </summary>
	protected IEnumerator OtherFriendRegisterProcess() {
		try{

			
			KiiWrapperResult myRes = KiiWrapperUser.Bucket( Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep ).Query(new KiiQuery(),"MyList",ModeData.SortMode.None);

			// Stops with "ComflictData" if the target's ID already appears in the user's own list.
			foreach( KiiWrapperObject ob in myRes ){
				if( ob.GetString("ID") == data.ID ){
					mResource.Thread.main = showError("ComflictData");
					yield break;
				}
			}
			// The target account is looked up by a user name equal to data.ID.
			KiiWrapperUser u = KiiWrapperUser.FindUserByUserName(data.ID);

			KiiWrapperResult TarRes = u.bucket( Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep ).Query(new KiiQuery(),"TargetList",ModeData.SortMode.None);

			// Reverse check: stops if the user's ID already appears in the target's list.
			foreach( KiiWrapperObject ob in TarRes ){
				if( ob.GetString("ID") == mResource.User.ID ){
					mResource.Thread.main = showError("ComflictData");
					yield break;
				}
			}
			// The comparison is strict. With maxFriend at 50, a list of 50 passes and only 51 or
			// more stops here; the same holds for the target's "MaxFriend".
			if( myRes.Count > mResource.User.maxFriend ){
				mResource.Thread.main = showError("MaxMyFriendData");
				yield break;
			}
			if( TarRes.Count > u.GetInt("MaxFriend") ){
				mResource.Thread.main = showError("MaxYouFriendData");
				yield break;
			}
			KiiWrapperObject o = KiiWrapperUser.Bucket( Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.Save ).NewKiiObject();
			KiiWrapperObject t = u.bucket( Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.Save ).NewKiiObject();

			// Both new records get anonymous read and any-authenticated-user write.
			// setRemoveFriendProcess later deletes the record in the other user's bucket from this
			// side.
			KiiObjectAcl acl = o.origin.Acl( ObjectAction.READ_EXISTING_OBJECT);
			KiiACLEntry<KiiObject , ObjectAction> aclEntry = acl.Subject(KiiAnonymousUser.Get());
			aclEntry.Save( ACLOperation.GRANT );

			KiiObjectAcl aclT = t.origin.Acl( ObjectAction.READ_EXISTING_OBJECT);
			KiiACLEntry<KiiObject , ObjectAction> aclTEntry = aclT.Subject(KiiAnonymousUser.Get());
			aclTEntry.Save( ACLOperation.GRANT );


			KiiObjectAcl acl2 = o.origin.Acl( ObjectAction.WRITE_EXISTING_OBJECT);
			KiiACLEntry<KiiObject , ObjectAction> aclEntry2 = acl2.Subject(KiiAnyAuthenticatedUser.Get());
			aclEntry2.Save( ACLOperation.GRANT );


			KiiObjectAcl aclT2 = t.origin.Acl( ObjectAction.WRITE_EXISTING_OBJECT);
			KiiACLEntry<KiiObject , ObjectAction> aclTEntry2 = aclT2.Subject(KiiAnyAuthenticatedUser.Get());
			aclTEntry2.Save( ACLOperation.GRANT );

			// t describes the current user and is flagged New = true for the receiver, while o is
			// flagged New = false; both carry the same UTC Unix time.
			t["ID"] 		= mResource.User.ID;
			t["MetaURI"] 	= mResource.User.meta.Uri.ToString();
			t["Name"] 		= mResource.User.name;
			t["PreRegist"]	= true;

			o["ID"]	 	= data.ID;
			o["MetaURI"] 	= data.Uri;
			o["Name"] 		= u.Displayname;
			o["PreRegist"]	= true;;
			t["New"] 		= true;
			o["New"] 		= false;
			t["Time"] 		= o["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);;
			// Save order links the pair. t is saved first so its Uri exists for o["TargetURI"],
			// then o is saved, then t is saved again with o's Uri. Removal follows these TargetURI
			// links.
			t.Save(KiiWrapper.SaveLevel.Save);
			o["TargetURI"] 	= t.Uri.ToString();
			o.Save(KiiWrapper.SaveLevel.SaveAndKeep);

			t["TargetURI"] = o.Uri.ToString();
			t.Save(KiiWrapper.SaveLevel.SaveAndKeep);

			// The cache keys combine the bucket name with the "MyList"/"TargetList" tags used by
			// the queries and by Delete in the removal path.
			KiiCacheSystem.AddItem( Setting.Bucket.User.FriendList + "MyList", o.origin , KiiWrapper.SaveLevel.UnSaveAndKeep );
			KiiCacheSystem.AddItem( Setting.Bucket.User.FriendList + "TargetList" , t.origin , KiiWrapper.SaveLevel.UnSaveAndKeep );

			// The notification goes out only when the target's topic exists; no further check
			// follows the send.
			KiiWrapperTopic topic = u.topic( Setting.Bucket.Topic.UserTopic , KiiWrapper.SaveLevel.Save );
			if( topic != null ){
				topic.SendMessage( ModeData.Mode.Other_Friend_Request_ReceiveList , string.Format(Localization.Get("RecievedFriendRequestSubject"),mResource.User.name),string.Format(Localization.Get("RecievedFriendRequest"),mResource.User.name) , null , null );

			}

		}catch( Exception e ){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = showError( Localization.Get( e.Message ) );
			yield break;
		}
		// If the module no longer exists, the success window is skipped.
		if( !isExist() ) yield break;
		mResource.Thread.main = OtherFriendRegisterEnd();

	}

	protected IEnumerator OtherFriendRegisterEnd() {
		yield return null;
		isCantInterrupt = false;
		mResource.Audio.audioPlay(controller.sSuccess());

		mResource.Instance.Enable(false);
		// Opens the success window; its Close button calls moveTop.
		WindowController.Init("InfomationWindow" , new InfomationWindow( gameObject, "moveTop" , Localization.Get("Infomation") , Localization.Get("OtherFriendRegisterSuccess")  , new mButton( "Close" , Localization.Get("CLOSE") )  ) ,WindowController.WindowOption.SoundMute , WindowController.WindowOption.Show );
	}

	public void moveTop( string mode ){
		// Ignores the button string and only replays the tutorial guide at Present stage step 1.
		if( mResource.User.tutorialMode == TutorialController.Mode.Present && mResource.User.tutorialModeSeq == 1 ){
			mResource.Instance.turoailWindow.Play("FriendRequestFinishInSupport");
		}
	}

	public void setRemoveFriend() {
		if( data == null ) return;
		// Opens a yes/no confirmation whose answer goes to setRemoveFriendComfimation.
		WindowController.Init(controller,"RemoveConfimation" , new ErrorWindow( gameObject, "setRemoveFriendComfimation" , Localization.Get("Confimation") , string.Format( Localization.Get("FriendRemoveConfimation") , data.userName ) , new mButton( "yes" , Localization.Get("YES") , "SubmitIcon" ) , new mButton( "no" , Localization.Get("NO") , "MinusIcon" )  ) ,WindowController.WindowOption.Show );
	}

	public void setRemoveFriendComfimation(string mode) {
		if( mode == "yes" ) {
			if( Application.internetReachability == NetworkReachability.NotReachable ) {
				mResource.Thread.main = loadError("network related exception");
				return;
			}
			isCantInterrupt = true;
			mResource.Instance.Disable(true);

			// Input stays disabled until setRemoveFriendEnd or an error coroutine re-enables it.
			mResource.Thread.load = setRemoveFriendProcess(data.ID);
		}
	}

	/// <summary>
	/// The parameter named data holds an ID string and hides the field, so lookups use this.data.
	/// The user's own record is found by ID in "MyList"; with duplicates the last match wins since
	/// the loop doesn't break.
	/// </summary>
	protected IEnumerator setRemoveFriendProcess(string data) {
		try {
			KiiWrapperObject meObj = null;
			KiiWrapperObject targetObj = null;
		
			KiiWrapperResult MyRes = KiiWrapperUser.Bucket( Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep ).Query(new KiiQuery(),"MyList",ModeData.SortMode.None);
			foreach( KiiWrapperObject ob in MyRes ){
				if( ob.GetString("ID") == this.data.ID ){
					meObj = ob;
				}
			}
			if( meObj == null ){
				mResource.Thread.main = showError( Localization.Get("NullData") );				
				yield break;
			}
			// The counterpart comes from the stored TargetURI when present. Otherwise the target's
			// "TargetList" is searched for the current user's ID.
			if( meObj.Has("TargetURI") ){
				targetObj = KiiWrapperObject.CreateByUri(new Uri( meObj.GetString("TargetURI") ),KiiWrapper.SaveLevel.Save);
			}else{

				KiiWrapperUser u = KiiWrapperUser.FindUserByUserName(this.data.ID);
				KiiWrapperResult TarRes = u.bucket( Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep ).Query(new KiiQuery(),"TargetList",ModeData.SortMode.None);

				foreach( KiiWrapperObject ob in TarRes ){
					if( ob.GetString("ID") == mResource.User.ID ){
						targetObj = ob;
						break;
					}
				}
			}
			if( targetObj == null ){
				mResource.Thread.main = showError( Localization.Get("NullData") );				
				yield break;
			}

			// Both records are deleted, each under the cache key that the registration path used
			// to add it.
			meObj.Delete( Setting.Bucket.User.FriendList + "MyList" );
			targetObj.Delete( Setting.Bucket.User.FriendList + "TargetList" );

		}catch( Exception e ){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error( Localization.Get( e.Message ) );
			yield break;
		}
		if( !isExist() ) yield break;
		// The end window only follows when no error was flagged during the process.
		if( !isError ) mResource.Thread.main = setRemoveFriendEnd(data);
	}

	protected IEnumerator setRemoveFriendEnd(string data) {
		// Re-enables input and reports the removal; the close button calls
		// setRemoveFriendEndConfimation.
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InfomationWindow" , new InfomationWindow( gameObject, "setRemoveFriendEndConfimation" , Localization.Get("Confimation") , string.Format( Localization.Get("FriendRemoveConfimationEnd") , this.data.userName )  , new mButton( "close" , Localization.Get("CLOSE") )  ) ,WindowController.WindowOption.Show );
		yield break;
	}
	protected void setRemoveFriendEndConfimation(string data) {
		// Any button returns to the previous module, since the friend shown is gone.
		controller.backModule();
	}

	protected IEnumerator showError( string text ) {
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		// The text is passed through Localization.Get before display, and the window's button
		// calls "close".
		WindowController.Init("InputError" , new ErrorWindow( gameObject, "close" , Localization.Get("ERROR") , Localization.Get(text) , new mButton( "Close" , Localization.Get("CLOSE") )  ) ,WindowController.WindowOption.Show );
		yield return null;
	}

	/// <summary>
	/// Resolves data before the UI is built. The own page uses the user's chara, while other modes
	/// load a record from the URI in "UserData". A positive "UserDataMode" selects GetCharaData
	/// over GetCharaDataWithNumber.
	/// </summary>
	protected override IEnumerator setInit( bool overwrite ){
		try {
			if( mResource.Mode.get<int>("UserViewMode") == 0 ) {
				data = mResource.User.chara;
			}else if( mResource.Mode.get<int>("UserViewMode") == (int)Mode.Friend ) {
				if( mResource.Mode.get<int>("UserDataMode") > 0 ) {
					data = CharaData.GetCharaData(KiiWrapperObject.CreateByUri(new Uri( mResource.Mode.get<string>("UserData") ) ,KiiWrapper.SaveLevel.UnSaveAndKeep));
				}else{
					data = CharaData.GetCharaDataWithNumber(KiiWrapperObject.CreateByUri(new Uri( mResource.Mode.get<string>("UserData") ) ,KiiWrapper.SaveLevel.UnSaveAndKeep));
				}
			}else{
			
				// A URI equal to the user's own meta URI switches the view to CharaMe, so the page
				// shows the own-profile menu.
				if( mResource.Mode.get<string>("UserData") == mResource.User.meta.Uri.ToString() ) {
					data = mResource.User.chara;
					mResource.Mode.exchange("UserViewMode" , (int)Mode.CharaMe );
				}else{
					if( mResource.Mode.get<int>("UserDataMode") > 0 ) {
						data = CharaData.GetCharaData(KiiWrapperObject.CreateByUri(new Uri( mResource.Mode.get<string>("UserData") ) ,KiiWrapper.SaveLevel.UnSaveAndKeep));
					}else{
						data = CharaData.GetCharaDataWithNumber(KiiWrapperObject.CreateByUri(new Uri( mResource.Mode.get<string>("UserData") ) ,KiiWrapper.SaveLevel.UnSaveAndKeep));
					}
				
					// Scans the user's own friend list. A match by "TargetMetaURI" or by ID
					// switches the view to Friend, so the friend menu and friend actions are used.
					KiiWrapperResult r = KiiWrapperUser.Bucket( Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.UnSaveAndKeep ).Query(new KiiQuery(),"MyList",ModeData.SortMode.None);

					bool f = false;
					foreach( KiiWrapperObject o in r ){
						if( ( o.Has("TargetMetaURI") && o.GetString("TargetMetaURI") == data.Uri ) || o.GetString("ID") == data.ID ){
							f = true;
						}
					}
					if( f ){
						mResource.Mode.exchange("UserViewMode" , (int)Mode.Friend );
					}
				}
			}
			setInitEndProcess();
		}catch( Exception e ){
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error( Localization.Get( e.Message ) );
			yield break;
		}
		// setInitEnd is queued on the main thread only when no error was raised during setup.
		if( !isError) mResource.Thread.main = setInitEnd(overwrite);
	}

}
