/*
 * Lets the player pick a support character before a session play and attaches it to the current
 * party. setInit fills selectList from the friend list and then from random recent users.
 * setContents shows that list beside a panel of genre attribute icons and the player's own unit.
 * Picking an entry opens a confirmation window, from which skill and fusion windows can be
 * chained; each "Return" callback reopens the previous window from ids stored in fields.
 * Confirming runs setSelectProcess on the load thread, which saves the equipment and leads to
 * setSelectEnd, which moves to level select. Update enables or disables a leave-confirmation
 * whenever the network room state changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class PlayColSessionSupportSelectMD : PageModule
{
	/// <summary>
	/// Number of support entries gathered by setInit, counting friends and random users together.
	/// </summary>
	public int count;
	public string rdata;
	/// <summary>
	/// Support-flagged equipment found in the user's equipment during setInit; if several are
	/// flagged, the last one wins.
	/// </summary>
	public EquipmentData sdata;
	/// <summary>
	/// Entry being confirmed; setSelect sets it, a non-"yes" answer clears it, and the fusion
	/// return callbacks read its leader ID.
	/// </summary>
	public CharaData selectData;
	public List<CharaData> selectList;
	public ModeData.SortMode sortMode = ModeData.SortMode.Level;
	public ScrollListModule list;
	public UIPanel InfomationPanel;
	protected GameObject AttArea;
	/// <summary>
	/// Attribute icon slots keyed by multiples of ten (0, 10, … 90), one key per slot built in
	/// setContents.
	/// </summary>
	protected Dictionary<int,UISprite> AttSprite;

	protected override void initData(){
		initData ("PlayColSessionSupportSelect","ICol",Localization.Get ("PlayColSessionSupportSelectPage"));
	}

	protected override bool chkInit(){
		// The page needs a MusicID in mode data; without one an InvalidData error is queued and
		// initialisation stops here.
		if (string.IsNullOrEmpty (mResource.Mode.get ("MusicID", string.Empty))) {
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}
		return base.chkInit ();
	}

	protected override void setFrame(){
		base.setFrame ();
		controlModule = ControlModule.Initialize (gameObject, transform, controller,Setting.PlaySupportSelect.LeftMenu,Setting.PlaySupportSelect.RightMenu);
		controller.infomationModule.sub (pageName);
		controller.footerModule.setAllEnable ();
		isDemoUnUseCancel = true;
	}

	protected override void setContents(){
		base.setContents ();
		// The list calls back into this page by the method name "setSelect" when the player picks
		// an entry.
		list = ScrollListModule.Initialize (ID, ScrollListModule.Type.SupportUserCol, this.gameObject, "setSelect", Setting.PlaySupportSelect.ScrollView, contents.transform, new Vector3 (400.0f, 585.0f, 0.0f),controller,true);
		list.add (null, Color.white, selectList);
		if (list != null) {
			list.setShow(true);
		}

		//InfomationPanel
		InfomationPanel = mLayout.setPanel(Setting.PlaySupportSelect.InfomationPanel.Design.clone.set(contents.transform));
		var Border = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,UIBasicSprite.Flip.Vertically,
		mLayout.setSprite(Setting.PlaySupportSelect.InfomationPanel.Background.clone.set(InfomationPanel.transform)));
		Border.gameObject.AddComponent<BoxCollider>();
		
		//Attribution
		AttSprite = new Dictionary<int,UISprite>();
		AttArea = mLayout.setObject(Setting.PlaySupportSelect.InfomationPanel.Attribution.Design.clone.set(InfomationPanel.transform));
		// Ten icon slots in two rows of five: offset = GridX*(i%5) + GridY*(i/5), so i=7 is column
		// 2, row 1; second-row sprites are drawn one depth higher.
		for (int i = 0; i < 10; i++) {
			var sp = mLayout.setSprite (Setting.PlaySupportSelect.InfomationPanel.Attribution.Icon.clone.set (AttArea.transform).add (Setting.PlaySupportSelect.InfomationPanel.Attribution.GridX * (int)(i % 5) + Setting.PlaySupportSelect.InfomationPanel.Attribution.GridY * (int)(i / 5)));
			if(i >= 5){
				sp.depth++;
			}
			AttSprite.Add (i * 10, sp);
		}
		// cnt walks the slot keys in steps of ten, so the slots fill in order across both rows.
		int cnt = 0;
		for (int i = 2; i <= 6; i++) {
			// Each attribute index 2..6 gets one icon per started 10 of the music genre's value,
			// e.g. 30 gives 3 icons and 25 also gives 3; the indices' totals must fit the ten
			// slots (keys up to 90) or the dictionary lookup throws.
			for (int j = 0; j < mParams.GenreAttribution[Setting.Music.Data [mResource.Mode.get ("MusicID", string.Empty)].music.genre][i]; j += 10) {
				AttSprite[cnt].spriteName = Setting.Common.AttIconName [i];
				cnt += 10;
			}
		}
		
		//Unit
		var unit = UnitViewModule.Initialize (null, null, mResource.User.chara, 0,null,UnitViewModule.Mode.Line, InfomationPanel.transform, Setting.PlaySupportSelect.InfomationPanel.UnitPosition, controller, false);
		unit.transform.localScale = Setting.PlaySupportSelect.InfomationPanel.UnitScale;
	}

	protected override void setShow () {
		base.setShow ();
		controller.infomationModule.set ("PlaySupportSelect", new string[]{ });
		// The background thumbnail set here is removed again in setExit.
		mResource.Instance.Background.setThumb ();
	}

	public override void setExit (){
		mResource.Instance.Background.unsetThumb ();
		controller.infomationModule.unsetTreasure ();
	}

	protected EquipmentData fusionSelectData;
	/// <summary>
	/// Opens the fusion list for a character id; closing it returns to confirmation, a detail pick
	/// goes to setFusionDetail and a character pick to setFusionCharaList.
	/// </summary>
	public void setFusionList(string id){
		WindowController.Init("FusionList", new FusionListWindow(
			gameObject,"setFusionListReturn",
			"setFusionDetail","setFusionCharaList",
			id,
			new mButton("close",Localization.Get("Back"),"BackIcon")),WindowController.WindowOption.Show);
	}

	protected string fusionData;
	public void setFusionDetail(string id){
		// Remembered so setFusionCharaReturn can reopen this same detail window.
		fusionData = id;
		WindowController.Init("FusionDetail", new FusionInfomationWindow(
			gameObject,"setFusionReturn",
			"setFusionChara","setFusionTuner",
			id,selectData.leader.ID,
			new mButton("close",Localization.Get("Back"),"BackIcon")),WindowController.WindowOption.Show);
	}

	protected string fusionSelectTuner;
	public void setFusionTuner(string id){
		// Remembered so setFusionCharaTunerSkillReturn can reopen this tuner window.
		fusionSelectTuner = id;
		WindowController.Init("FusionDetail", new TunerInfomationWindow(
			gameObject,"setFusionCharaReturn","setFusionCharaTunerSkill",
			id,0,false,
			new mButton("close",Localization.Get("Back"),"BackIcon")),WindowController.WindowOption.Show);
	}

	public void setFusionChara(string id){
		// A fresh EquipmentData with zeroed numeric values is built for display; its ID is what
		// the skill return callbacks use to reopen this window.
		fusionSelectData = new EquipmentData (id, 0, 0);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(
			gameObject,"setFusionCharaReturn","setFusionCharaSkill",null,
			fusionSelectData,
			new mButton("close",Localization.Get("Back"),"BackIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Same window as setFusionChara, but its return and skill callbacks lead back towards the
	/// fusion list instead of the fusion detail.
	/// </summary>
	public void setFusionCharaList(string id){
		fusionSelectData = new EquipmentData (id, 0, 0);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(
			gameObject,"setFusionListCharaReturn","setFusionCharaListSkill",null,
			fusionSelectData,
			new mButton("close",Localization.Get("Back"),"BackIcon")), WindowController.WindowOption.Show);
	}

	protected string fusionSelectSkillData;
	/// <summary>
	/// An empty id shows the "AbilityNewSet" notice; a known ability opens its skill window; a
	/// non-empty id missing from Setting.Ability.Data opens nothing. The two methods below differ
	/// only in their return callback.
	/// </summary>
	public void setFusionCharaTunerSkill(string id){
		fusionSelectSkillData = id;
		if (string.IsNullOrEmpty (id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(
				gameObject,"setFusionCharaTunerSkillReturn",
				Localization.Get("Infomation"),Localization.Get("AbilityNewSet"),
				new mButton("close",Localization.Get("Back"),"BackIcon")),WindowController.WindowOption.Show);
		} else if(Setting.Ability.Data.ContainsKey (id)){
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				gameObject,"setFusionCharaTunerSkillReturn",
				id, 0,false,
				new mButton("close",Localization.Get("Back"),"BackIcon")), WindowController.WindowOption.Show);
		}
	}

	public void setFusionCharaSkill(string id){
		fusionSelectSkillData = id;
		if (string.IsNullOrEmpty (id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(
				gameObject,"setFusionCharaSkillReturn",
				Localization.Get("Infomation"),Localization.Get("AbilityNewSet"),
				new mButton("close",Localization.Get("Back"),"BackIcon")),WindowController.WindowOption.Show);
		} else if(Setting.Ability.Data.ContainsKey (id)){
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				gameObject,"setFusionCharaSkillReturn",
				id, 0,false,
				new mButton("close",Localization.Get("Back"),"BackIcon")), WindowController.WindowOption.Show);
		}
	}

	public void setFusionCharaListSkill(string id){
		fusionSelectSkillData = id;
		if (string.IsNullOrEmpty (id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(
				gameObject,"setFusionCharaListSkillReturn",
				Localization.Get("Infomation"),Localization.Get("AbilityNewSet"),
				new mButton("close",Localization.Get("Back"),"BackIcon")),WindowController.WindowOption.Show);
		} else if(Setting.Ability.Data.ContainsKey (id)){
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				gameObject,"setFusionCharaListSkillReturn",
				id, 0,false,
				new mButton("close",Localization.Get("Back"),"BackIcon")), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// The return callbacks form a back chain: skill to character, tuner skill to tuner, character
	/// or tuner to fusion detail, list character to fusion list, detail to fusion list, fusion list
	/// to confirmation.
	/// </summary>
	public void setFusionCharaSkillReturn(string mode){
		setFusionChara (fusionSelectData.ID);
	}
	
	public void setFusionCharaTunerSkillReturn(string mode){
		setFusionTuner (fusionSelectTuner);
	}
	
	public void setFusionCharaReturn(string mode){
		setFusionDetail (fusionData);
	}

	public void setFusionCharaListSkillReturn(string mode){
		setFusionCharaList (fusionSelectData.ID);
	}
	
	public void setFusionListCharaReturn(string mode){
		setFusionList (selectData.leader.ID);
	}

	public void setFusionListReturn(string mode){
		setSelect (selectData);
	}
	
	public void setFusionReturn(string mode){
		setFusionList (selectData.leader.ID);
	}

	/// <summary>
	/// Linear search of selectList by ID; selectData is cleared first, so an unknown id leaves
	/// nothing selected and no window opens.
	/// </summary>
	public void setSelect(string id){
		if (string.IsNullOrEmpty (id)) {
			return;
		}
		selectData = null;
		foreach (CharaData data in selectList) {
			if (data.ID == id) {
				selectData = data;
				break;
			}
		}
		if (selectData == null) {
			return;
		}
		StartCoroutine( setSelectConfimation());
	}
	
	/// <summary>
	/// Overload used to reopen confirmation for an entry already held, without searching the list.
	/// </summary>
	public void setSelect(CharaData selectData){
		if (selectData == null) {
			return;
		}
		this.selectData = selectData;
		if (this.selectData == null) {
			return;
		}
		StartCoroutine (setSelectConfimation ());
	}

	/// <summary>
	/// Closes the tutorial window and waits frame by frame until the WindowExit flag clears before
	/// opening the confirmation.
	/// </summary>
	public IEnumerator setSelectConfimation(){
		mResource.Instance.turoailWindow.Close ();
		while (mResource.Status.chk(Setting.Flag.Process.WindowExit)) {
			yield return null;
		}
		
		// getSupportExp takes the current exp as input, so each reopening recomputes from the
		// previous result; Restruct follows so the leader reflects it.
		selectData.leader.exp = CharaData.getSupportExp (selectData.leader.exp, mResource.User.chara, selectData.leader.maxLevel);
		selectData.leader.Restruct ();
		// "yes"/"no" go to setSelectStart, the skill button to setSkill and the fusion button to
		// setFusionList.
		WindowController.Init ("SelectConfimation", new CharactorInfomationWindow (
			gameObject, "setSelectStart", 
			"setSkill", "setFusionList",
			selectData.leader,
			new mButton ("yes", Localization.Get ("Select"), "SubmitIcon"), 
			new mButton ("no", Localization.Get ("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Unlike the fusion skill handlers, a non-empty id opens a skill window without checking
	/// Setting.Ability.Data.
	/// </summary>
	public void setSkill(string data){
		if (string.IsNullOrEmpty (data)) {
            WindowController.Init("InfomationWindow", new InfomationWindow(
            	gameObject, "setSkillReturn",
            	Localization.Get("Infomation"), Localization.Get("AbilityNewSet"),
            	new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		} else{
            WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
			    gameObject, "setSkillReturn",
			    data, 0, false,
			    new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		}
	}

	public void setSkillReturn(){
		setSelect (selectData);
	}

	/// <summary>
	/// Any answer other than "yes" drops the selection; "yes" blocks interruption and disables
	/// input until setSelectEnd or showError undoes both.
	/// </summary>
	public void setSelectStart(string mode){
		if (mode != "yes") {
			this.selectData = null;
			return;
		}
		isCantInterrupt = true;
		mResource.Instance.Disable (true);
		mResource.Thread.load = setSelectProcess(selectData);
	}

	/// <summary>
	/// Drops support-flagged entries from the user's equipment, appends the chosen leader as a
	/// non-leader with number 4 and parentID set to the chosen entry's ID, then stores and updates
	/// the serialised equipment.
	/// </summary>
	public IEnumerator setSelectProcess(CharaData data){
		try {
			for (int i=0; i<mResource.User.chara.equipment.Count; i++) {
				if(mResource.User.chara.equipment[i] == null){
					continue;
				}
				if(mResource.User.chara.equipment[i].isSupport){
					mResource.User.chara.equipment.RemoveAt(i);
				}
			}
			data.leader.exp = CharaData.getSupportExp (data.leader.exp, mResource.User.chara, selectData.leader.maxLevel);
			data.leader.parentID = data.ID;
			data.leader.number = 4;
			data.leader.isLeader = false;
			data.leader.Restruct ();
			mResource.User.chara.equipment.Add (data.leader);
		
		// The key is one-based on the active character, e.g. useChara 0 writes "Equipment1".
		mResource.User.chara.data ["Equipment" + (mResource.User.useChara+1)] = EquipmentData.GetEquipment2String (mResource.User.chara.equipment);
		mResource.User.chara.Update ();
		} catch (System.Exception e) {
			// The exception message is used as a localisation key for the error window, and the
			// page stays on this step.
			mResource.Thread.main = showError (Localization.Get(e.Message));
			yield break;
		}
		// Stops quietly if the page no longer exists by the time the save finishes.
		if (!isExist ()) {
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = setSelectEnd ();
		}
	}
	
	
	/// <summary>
	/// Re-enables input, calls Mode.transfer for the session's media, music and multi-user keys,
	/// then loads the level select page.
	/// </summary>
	public IEnumerator setSelectEnd (){
		mResource.Instance.Enable (false);
		mResource.Mode.transfer ("MediaID");
		mResource.Mode.transfer ("MultiUserPhoneEnemy01");
		mResource.Mode.transfer ("MultiUserPhoneEnemy02");
		mResource.Mode.transfer ("MultiUserPhoneEnemy03");
		mResource.Mode.transfer ("MultiUserPhoneMe01");
		mResource.Mode.transfer ("MultiUserPhoneMe02");
		mResource.Mode.transfer ("MusicID");
		mResource.Mode.transfer ("MusicBaught");
		mResource.Mode.transfer ("MultiUserIDEnemy01");
		mResource.Mode.transfer ("MultiUserIDEnemy02");
		mResource.Mode.transfer ("MultiUserIDEnemy03");
		mResource.Mode.transfer ("MultiUserIDMe01");
		mResource.Mode.transfer ("MultiUserIDMe02");
		mResource.Mode.transfer ("MultiUserURIEnemy01");
		mResource.Mode.transfer ("MultiUserURIEnemy02");
		mResource.Mode.transfer ("MultiUserURIEnemy03");
		mResource.Mode.transfer ("MultiUserURIMe01");
		mResource.Mode.transfer ("MultiUserURIMe02");
		mResource.Mode.transfer ("MultiUserDummyEnemy01");
		mResource.Mode.transfer ("MultiUserDummyEnemy02");
		mResource.Mode.transfer ("MultiUserDummyEnemy03");
		mResource.Mode.transfer ("MultiUserDummyMe01");
		mResource.Mode.transfer ("MultiUserDummyMe02");
		mResource.Mode.transfer ("MultiUserLocalEnemy01");
		mResource.Mode.transfer ("MultiUserLocalEnemy02");
		mResource.Mode.transfer ("MultiUserLocalEnemy03");
		mResource.Mode.transfer ("MultiUserLocalMe01");
		mResource.Mode.transfer ("MultiUserLocalMe02");
		mResource.Mode.transfer ("MultiUserPartyPointEnemy");
		mResource.Mode.transfer ("MultiUserPartyPointMe");
		mResource.Mode.transfer ("MultiUserExpEnemy");
		mResource.Mode.transfer ("MultiUserExpMe");
		mResource.Mode.transfer ("ColInvited");
		mResource.Mode.transfer ("ColFamousUser");

		// Clears the interruption block set in setSelectStart before leaving the page.
		isCantInterrupt = false;
		controller.loadModule (ModeData.Mode.Play_Col_Session_LevelSelect);
		yield break;
	}

	public override void setControl (ModeData.ControlMode mode){
		// Input is ignored during animations or while the Enable control flag is off; only Back
		// has an effect.
		if (mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable)) {
			return;
		}
		if (mode == ModeData.ControlMode.None) {
		} else if (mode == ModeData.ControlMode.Back) {
			controller.backModule ();
		}
	}

	/// <summary>
	/// Restores input and interruptibility set off by setSelectStart, then shows the error window.
	/// </summary>
	protected IEnumerator showError(string text){
		mResource.Instance.Enable (false);
		isCantInterrupt = false;
		WindowController.Init ("InputError", new ErrorWindow(gameObject,"close",Localization.Get("ERROR"),Localization.Get(text),
				new mButton("Close",Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield return null;
	}

	#region INIT
	protected override IEnumerator setInit(bool overwrite){
		try{
			// The shared random is seeded with the user's seed while the list is built and
			// reseeded at the end.
			mResource.Random.srand = new System.Random (mResource.User.seed);
			int c = 0;
			selectList = new List<CharaData>();

			// First reads the user's friend list, up to LoadMaxCount entries.
			query = new KiiQuery();
			query.Limit = Setting.Common.LoadMaxCount;
			var result = KiiWrapperUser.Bucket (Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query (query, "MyList");

			// Both arrays hold at most SupportCount friend IDs; the loop below stops filling them
			// at that count.
			var clause = new KiiClause[mUtil.range (result.Count, 0, Setting.InitUserData.SupportCount)];
			var notclause = new KiiClause[mUtil.range (result.Count, 0, Setting.InitUserData.SupportCount)];
			if(result.Count > 0){
				int i = 0;
				// Shuffling first means a random subset of friends is picked when there are more
				// than SupportCount.
				result.sShuffle();
				foreach(KiiWrapperObject obj in result){
					clause[i] = KiiClause.Equals ("ID", obj.GetString ("ID"));
					notclause[i++] = KiiClause.NotEquals ("ID", obj.GetString ("ID"));
					if (i >= Setting.InitUserData.SupportCount) {
						break;
					}
				}

				// Friend query: excludes the hashed guest ID and the user, keeps versions no newer
				// than the app, and matches any picked friend ID.
				query = new KiiQuery (

					KiiClause.And (new[] {
						KiiClause.NotEquals ("ID", mUtil.sha256 (Setting.InitUserData.GuestID)),
						KiiClause.NotEquals ("ID", mResource.User.ID),
						KiiClause.LessThanOrEqual ("Version", mResource.Instance.scene.AppVersion),
						KiiClause.Or (clause)
					})

				);

				// Most recently modified first, capped at SupportFriendCount.
				query.SortByDesc ("_modified");
				query.Limit = Setting.InitUserData.SupportFriendCount;
				var result2 = KiiWrapper.Bucket (Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query (query, "SupportFriend");
				foreach (KiiWrapperObject obj in result2) {
					// The user's own record is skipped even though the query already excludes it.
					if (obj.GetString ("ID") == mResource.User.ID) {
						continue;
					}
					selectList.Add (CharaData.GetCharaDataWithNumber (obj).setType (mParams.UserType.Friend));
					c++;
				}

			}
			// If friends did not fill SupportCount, random users make up the rest, excluding
			// picked friends when there are any.
			if (Setting.InitUserData.SupportCount > c) {
				if(result.Count > 0){
					query = new KiiQuery (
					KiiClause.And (new[] {
						KiiClause.NotEquals ("ID", mUtil.sha256 (Setting.InitUserData.GuestID)),
						KiiClause.NotEquals ("ID", mResource.User.ID),
						KiiClause.LessThanOrEqual ("Version", mResource.Instance.scene.AppVersion),
						KiiClause.And (notclause)
					})
				    );
				} else {
					query = new KiiQuery (
					KiiClause.And (new[] {
						KiiClause.NotEquals ("ID", mUtil.sha256 (Setting.InitUserData.GuestID)),
						KiiClause.NotEquals ("ID", mResource.User.ID),
						KiiClause.LessThanOrEqual ("Version", mResource.Instance.scene.AppVersion)
					})
					);
				}
				query.SortByDesc ("_modified");
				query.Limit = Setting.InitUserData.SupportGetCount;
				var resultb = KiiWrapper.Bucket (Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep);
				var result2 = resultb.Query (query, "SupportRandom");
				// Shuffled so the first pass sees the fetched users in random order rather than by
				// modification time.
				result2.sShuffle();
				foreach (KiiWrapperObject obj in result2) {
					if (obj.GetString ("ID") == mResource.User.ID) {
						continue;
					}
					var chara = CharaData.GetCharaDataWithNumber (obj).setType (mParams.UserType.Random);
					// First pass skips users whose leader is a starting character; the second pass
					// adds only those, and only if still short. E.g. SupportCount 5 with 2 friends
					// and 2 other users gives c=4, and one starter fills the last place.
					if(Setting.InitUserData.FirstEquipment.Contains(chara.leader.ID)){
						continue;
					}
					selectList.Add (chara);
					c++;
					if(Setting.InitUserData.SupportCount <= c){
						break;
					}
				}

				if (Setting.InitUserData.SupportCount > c) {
					foreach (KiiWrapperObject obj in result2) {
						if (obj.GetString ("ID") == mResource.User.ID) {
							continue;
						}
						var chara = CharaData.GetCharaDataWithNumber (obj).setType (mParams.UserType.Random);
						if(!Setting.InitUserData.FirstEquipment.Contains(chara.leader.ID)){
							continue;
						}
						selectList.Add (chara);
						c++;
						if(Setting.InitUserData.SupportCount <= c){
							break;
						}
					}
				}
			}

			count = c;

			// Support exp is computed once here for every gathered entry, before display.
			foreach (CharaData data in selectList) {
				data.leader.exp = CharaData.getSupportExp (data.leader.exp, mResource.User.chara, data.leader.maxLevel);
				data.Restruct();
			}

			foreach (EquipmentData data in mResource.User.chara.equipment) {
				if(data.isSupport){
					sdata = data;
				}
			}
			// Seed from the user ID plus the UTC short date, so the same user on the same day gets
			// the same seed.
			mResource.Random.srand = new System.Random (UserData.GetSeed (mResource.User.ID + System.DateTime.UtcNow.ToShortDateString ()));
			setInitEndProcess ();
		} catch (System.Exception e) {
			// Any failure logs the stack trace and shows the error page; setInitEnd runs only when
			// no error was raised.
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error (Localization.Get(e.Message));
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = setInitEnd (overwrite);
		}
	}
	#endregion

	/// <summary>
	/// Last-seen room state, so Update acts only when joining or leaving a room.
	/// </summary>
	protected bool isConnected = false;
	// Update is called once per frame
	void Update () {
		if(mResource.NetworkController == null){
			return;
		}
		if(isConnected){
			// Leaving the room removes the leave-confirmation check.
			if(!mResource.NetworkController.InRoom){
				isConnected = false;
				DisableMoveCheck();
			}
		}else if(!isConnected && mResource.NetworkController.InRoom){
			// Joining a room turns on the check with this confirmation message and these modes.
			isConnected = true;
			List<ModeData.Mode> modelist = new List<ModeData.Mode>{
				ModeData.Mode.Play_Col_Session_UnitSelect,
				ModeData.Mode.Play_Col_Session_LevelSelect,
				ModeData.Mode.Play_Col_Session_Confimation,
				ModeData.Mode.Play_Col_Session_SupportSelect,
				ModeData.Mode.Play_Col_Session_MusicSelect,
				ModeData.Mode.Play_Col_Session_MusicConfimation,
				ModeData.Mode.Play_Col_Single_UnitSelect,
				ModeData.Mode.Play_Col_Single_LevelSelect,
				ModeData.Mode.Play_Col_Single_Confimation,
				ModeData.Mode.Play_Col_Single_SupportSelect,
				ModeData.Mode.Play_Col_Single_MusicSelect,
				ModeData.Mode.Play_Col_Single_MusicConfimation,


				ModeData.Mode.Shop_MusicSelect,
				ModeData.Mode.Shop_ArtistSelect,
				ModeData.Mode.Other_Music,
				ModeData.Mode.Other_MusicRanking,
				ModeData.Mode.Other_MusicScoreRanking,
			};
			EnableMoveCheck (Localization.Get("ColNetworkExitConfimation"), modelist);
		}
	}

	/// <summary>
	/// When the leave-confirmation interrupts a move, the base handling runs and then the network
	/// connection is closed.
	/// </summary>
	public override void setMoveCheckInterupt ()
	{
		base.setMoveCheckInterupt ();
		mResource.NetworkController.Disconnect (true, true);
	}

}
