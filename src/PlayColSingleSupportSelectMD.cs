/*
 * Shows a page where the player picks one support character before a single-player session of the
 * music stored under the mode key "MusicID". setInit builds the candidate list from the user's
 * friend list and the app's user-meta bucket, and setContents shows it in a scroll list beside a
 * panel of attribute icons for the music's genre. Picking an entry opens a confirmation window
 * whose callbacks lead into skill and fusion sub-windows; each "Return" callback reopens the
 * previous window from ids kept in fields. Confirming writes the choice into the user's equipment,
 * saves it, and loads the level-select page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using KiiCorp.Cloud.Storage;

public class PlayColSingleSupportSelectMD : PageModule {

	/// <summary>
	/// Number of candidates collected by setInit; it can be lower than
	/// Setting.InitUserData.SupportCount when too few users are found.
	/// </summary>
	public int count;
	public string rdata;
	/// <summary>
	/// Set by setInit to the last equipment entry flagged isSupport, or left unchanged if there is
	/// none.
	/// </summary>
	public EquipmentData sdata;
	public ModeData.SortMode sortMode = ModeData.SortMode.Level;
	/// <summary>
	/// Candidate being confirmed; set by setSelect and cleared when the confirmation answer is not
	/// "yes". The fusion return callbacks read selectData.leader.ID, so it must be non-null while
	/// those windows are open.
	/// </summary>
	public CharaData selectData;
	/// <summary>
	/// Built by setInit; setSelect(string) looks candidates up here by ID.
	/// </summary>
	public List<CharaData> selectList;
	public ScrollListModule list;
	public UIPanel InfomationPanel;

	protected GameObject AttArea;
	/// <summary>
	/// Keyed by slot index times ten (0, 10, … 90), matching the step of pos in setContents.
	/// </summary>
	protected Dictionary<int,UISprite> AttSprite;

	/// <summary>
	/// Last seen InRoom state, so Update reacts only when the room state changes.
	/// </summary>
	protected bool isConnected;

	protected override void initData () {
		base.initData("PlayColSingleSupportSelect", "ICol",Localization.Get("PlayColSingleSupportSelectPage"),
		              string.Empty,false,ModeData.Mode.Play,false,false,true,false,false
		              );
	}

	protected override bool chkInit () {
		// setContents indexes Setting.Music.Data with this ID, so the page refuses to start
		// without one.
		if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID",string.Empty))) {
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}
		return base.chkInit ();
	}

	protected override void setFrame () {
		base.setFrame();
		this.controlModule = ControlModule.Initialize(
			this.gameObject,
			this.transform,
			this.controller,
			Setting.PlaySupportSelect.LeftMenu,
			Setting.PlaySupportSelect.RightMenu
			);
		this.controller.infomationModule.sub(this.pageName);
		this.controller.footerModule.setAllEnable();
		this.isDemoUnUseCancel = true;
	}

	protected override void setContents () {
		base.setContents ();
		this.list = ScrollListModule.Initialize(
			this.ID,
			ScrollListModule.Type.SupportUserCol,
			this.gameObject,"setSelect",
			Setting.PlaySupportSelect.ScrollView,
			this.contents.transform,
			new Vector3(400f,585f,0f),
			this.controller,true
			);
		// Shows the candidates exactly as setInit built them; tapping one calls setSelect.
		this.list.add(null,Color.white,this.selectList);
		this.InfomationPanel = mLayout.setPanel(Setting.PlaySupportSelect.InfomationPanel.Design.clone.set(this.contents.transform));
		UISprite SpriteBackground = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
		                                       UIBasicSprite.Flip.Vertically,
		                                       mLayout.setSprite(
			Setting.PlaySupportSelect.InfomationPanel.Background.clone.set(this.InfomationPanel.transform)
			));
		SpriteBackground.gameObject.AddComponent<BoxCollider>();
		this.AttSprite = new Dictionary<int,UISprite>();
		this.AttArea = mLayout.setObject(Setting.PlaySupportSelect.InfomationPanel.Attribution.Design.clone.set(this.InfomationPanel.transform));
		// Lays out ten icon slots in two rows of five at GridX * column + GridY * row; e.g. i = 7
		// is column 2, row 1. Second-row icons get one extra depth so they draw above the first
		// row.
		for (int i=0;i<10;i++) {
			UISprite sprite = mLayout.setSprite(
				Setting.PlaySupportSelect.InfomationPanel.Attribution.Icon.clone
				.set(this.AttArea.transform).add(
				Setting.PlaySupportSelect.InfomationPanel.Attribution.GridX * (int)(i % 5)
				+
				Setting.PlaySupportSelect.InfomationPanel.Attribution.GridY * (int)(i / 5)
				)
				);
			if (i >= 5) {sprite.depth ++;}
			this.AttSprite.Add(i*10,sprite);
		}
		int pos = 0;
		// For attributes 2 to 6, fills one slot for every started 10 of the genre's value; e.g. a
		// value of 25 gives j = 0, 10, 20, so three slots get that attribute's icon and pos moves
		// on by 30. Slots left over keep the Icon design's sprite.
		for (int i=2;i<=6;i++) {
			for (int j=0;j<mParams.GenreAttribution[Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.genre][i]
			     ;j+=10) {
				this.AttSprite[pos].spriteName = Setting.Common.AttIconName[i];
				pos += 10;
			}
		}
		// Shows the user's own character in the panel for comparison with the candidates.
		UnitViewModule uvm = UnitViewModule.Initialize(null,null,mResource.User.chara,0,null,UnitViewModule.Mode.Line,
		                         this.InfomationPanel.transform,Setting.PlaySupportSelect.InfomationPanel.UnitPosition,
		                         this.controller,false);
		uvm.transform.localScale = Setting.PlaySupportSelect.InfomationPanel.UnitScale;
		if (this.list != null) {
			this.list.setShow(true);
		}
	}

	protected override void setShow () {
		base.setShow ();
		this.controller.infomationModule.set("PlaySupportSelect",new string[0]);
		// Paired with unsetThumb in setExit.
		mResource.Instance.Background.setThumb();
	}

	public override void setExit () {
		mResource.Instance.Background.unsetThumb();
		this.controller.infomationModule.unsetTreasure();
	}

	/// <summary>
	/// The fusion windows only pass ids around, so these fields remember which detail, character,
	/// skill and tuner were open; the "Return" callbacks reopen windows from them.
	/// </summary>
	protected EquipmentData fusionSelectData;
	protected string fusionSelectSkillData;
	protected string fusionData;
	protected string fusionSelectTuner;

	/// <summary>
	/// Its callbacks are: back to the confirmation (setFusionListReturn), open a detail
	/// (setFusionDetail), or open a character (setFusionCharaList).
	/// </summary>
	public void setFusionList(string id) {
		WindowController.Init("FusionList",new FusionListWindow(
			this.gameObject,
			"setFusionListReturn",
			"setFusionDetail",
			"setFusionCharaList",
			id,
			new mButton("close",Localization.Get("Back"),"BackIcon")
			),WindowController.WindowOption.Show);
	}

	public void setFusionDetail(string id) {
		// Kept so setFusionCharaReturn can reopen this same detail after a character or tuner
		// window closes.
		this.fusionData = id;
		WindowController.Init("FusionDetail",new FusionInfomationWindow(
			this.gameObject,
			"setFusionReturn",
			"setFusionChara",
			"setFusionTuner",
			id,
			this.selectData.leader.ID,
			new mButton("close",Localization.Get("Back"),"BackIcon")
			),WindowController.WindowOption.Show);
	}

	public void setFusionTuner(string id) {
		this.fusionSelectTuner = id;
		// Closing the tuner window goes back to the fusion detail through setFusionCharaReturn.
		WindowController.Init("FusionDetail",new TunerInfomationWindow(
			this.gameObject,
			"setFusionCharaReturn",
			"setFusionCharaTunerSkill",
			id,
			0,
			false,
			new mButton("close",Localization.Get("Back"),"BackIcon")
			),WindowController.WindowOption.Show);
	}

	public void setFusionChara(string id) {
		// Opened from the fusion detail; its back button returns to that detail, unlike
		// setFusionCharaList, which returns to the fusion list.
		this.fusionSelectData = new EquipmentData(id,0,0);
		WindowController.Init("CharactorInfomation",new CharactorInfomationWindow(
			this.gameObject,
			"setFusionCharaReturn",
			"setFusionCharaSkill",
			null,
			this.fusionSelectData,
			new mButton("close",Localization.Get("Back"),"BackIcon")
			),WindowController.WindowOption.Show);
	}

	public void setFusionCharaList(string id) {
		this.fusionSelectData = new EquipmentData(id,0,0);
		WindowController.Init("CharactorInfomation",new CharactorInfomationWindow(
			this.gameObject,
			"setFusionListCharaReturn",
			"setFusionCharaListSkill",
			null,
			this.fusionSelectData,
			new mButton("close",Localization.Get("Back"),"BackIcon")
			),WindowController.WindowOption.Show);
	}

	public void setFusionCharaTunerSkill(string id) {
		this.fusionSelectSkillData = id;
		// An empty id shows the "new ability" notice. A non-empty id missing from
		// Setting.Ability.Data opens no window. The same holds in the two methods below.
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow",new InfomationWindow(
				this.gameObject,"setFusionCharaTunerSkillReturn",
				Localization.Get("Infomation"),Localization.Get("AbilityNewSet"),
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),WindowController.WindowOption.Show);
		}
		else {
			if (Setting.Ability.Data.ContainsKey(id)) {
				WindowController.Init("CharactorInfomation",new SkillInfomationWindow(
					this.gameObject,
					"setFusionCharaTunerSkillReturn",
					id,
					0,
					false,
					new mButton("close",Localization.Get("Back"),"BackIcon")
					),WindowController.WindowOption.Show);
			}
		}
	}

	public void setFusionCharaSkill(string id) {
		this.fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow",new InfomationWindow(
				this.gameObject,"setFusionCharaSkillReturn",
				Localization.Get("Infomation"),Localization.Get("AbilityNewSet"),
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),WindowController.WindowOption.Show);
			return;
		}
		if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation",new SkillInfomationWindow(
				this.gameObject,
				"setFusionCharaSkillReturn",
				id,
				0,
				false,
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),WindowController.WindowOption.Show);
		}
	}

	public void setFusionCharaListSkill(string id) {
		this.fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow",new InfomationWindow(
				this.gameObject,"setFusionCharaListSkillReturn",
				Localization.Get("Infomation"),Localization.Get("AbilityNewSet"),
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),WindowController.WindowOption.Show);
			return;
		}
		if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation",new SkillInfomationWindow(
				this.gameObject,
				"setFusionCharaListSkillReturn",
				id,
				0,
				false,
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Each of these callbacks ignores mode and steps back one level: a skill goes back to its
	/// character or tuner, a character to its detail or list, the list to the confirmation window.
	/// </summary>
	public void setFusionCharaSkillReturn(string mode) {
		setFusionChara(this.fusionSelectData.ID);
	}

	public void setFusionCharaTunerSkillReturn(string mode) {
		setFusionTuner(this.fusionSelectTuner);
	}

	public void setFusionCharaReturn(string mode) {
		setFusionDetail(this.fusionData);
	}

	public void setFusionCharaListSkillReturn(string mode) {
		setFusionCharaList(this.fusionSelectData.ID);
	}

	public void setFusionListCharaReturn(string mode) {
		setFusionList(this.selectData.leader.ID);
	}

	public void setFusionListReturn(string mode) {
		setSelect(this.selectData);
	}

	public void setFusionReturn(string mode) {
		setFusionList(this.selectData.leader.ID);
	}

	/// <summary>
	/// Linear search by ID. An empty id or no match opens nothing; on no match selectData is left
	/// null.
	/// </summary>
	public void setSelect(string id) {
		if (string.IsNullOrEmpty(id)) {return;}
		this.selectData = null;
		foreach (CharaData data in this.selectList) {
			if (data.ID == id) {
				this.selectData = data;
				break;
			}
		}
		if (this.selectData == null) {return;}
		StartCoroutine(setSelectConfimation());
	}

	/// <summary>
	/// Used by the return callbacks to reopen the confirmation for the current candidate.
	/// </summary>
	public void setSelect(CharaData selectData) {
		if (selectData == null) {return;}
		this.selectData = selectData;
		if (this.selectData == null) {return;}
		StartCoroutine(setSelectConfimation());
	}

	public IEnumerator setSelectConfimation() {
		// Waits while the WindowExit flag is set, so the confirmation is not opened while another
		// window is still closing.
		mResource.Instance.turoailWindow.Close();
		while (mResource.Status.chk(Setting.Flag.Process.WindowExit)) {yield return null;}
		// Recomputes the leader's exp against the user's current character each time the
		// confirmation opens.
		this.selectData.leader.exp = CharaData.getSupportExp(
			this.selectData.leader.exp,
			mResource.User.chara,
			this.selectData.leader.maxLevel
			);
		this.selectData.leader.Restruct();
		// "yes"/"no" go to setSelectStart, the skill button to setSkill, and the fusion button to
		// setFusionList with the leader's ID.
		WindowController.Init("SelectConfimation",new CharactorInfomationWindow(
			this.gameObject,
			"setSelectStart",
			"setSkill",
			"setFusionList",
			this.selectData.leader,
			new mButton("yes",Localization.Get("Select"),"SubmitIcon"),
			new mButton("no",Localization.Get("CLOSE"),"CloseIcon")
			),WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Unlike the fusion skill handlers, a non-empty id is passed on without checking
	/// Setting.Ability.Data.
	/// </summary>
	public void setSkill(string data) {
		if (string.IsNullOrEmpty(data)) {
			WindowController.Init("InfomationWindow",new InfomationWindow(
				this.gameObject,"setSkillReturn",
				Localization.Get("Infomation"),Localization.Get("AbilityNewSet"),
				new mButton("close",Localization.Get("Back"),"BackIcon")
				),WindowController.WindowOption.Show);
			return;
		}
		WindowController.Init("CharactorInfomation",new SkillInfomationWindow(
			this.gameObject,
			"setSkillReturn",
			data,
			0,
			false,
			new mButton("close",Localization.Get("Back"),"BackIcon")
			),WindowController.WindowOption.Show);
	}

	public void setSkillReturn() {
		this.setSelect(this.selectData);
	}

	/// <summary>
	/// Any answer other than "yes" cancels and forgets the candidate. On "yes", interruption and
	/// input stay blocked until setSelectEnd or showError undoes them.
	/// </summary>
	public void setSelectStart(string mode) {
		if (mode != "yes") {
			this.selectData = null;
			return;
		}
		this.isCantInterrupt = true;
		mResource.Instance.Disable(true);
		mResource.Thread.load = setSelectProcess(this.selectData);
	}

	public IEnumerator setSelectProcess(CharaData data) {
		// C# allows no yield return inside a try with a catch, so the whole update below runs in
		// one step of the coroutine.
		try {
			// Drops the entries flagged isSupport before the new support is added.
			for (int i=0;i < mResource.User.chara.equipment.Count;i++) {
				if (mResource.User.chara.equipment[i] == null) {continue;}
				if (mResource.User.chara.equipment[i].isSupport) {
					mResource.User.chara.equipment.RemoveAt(i);
				}
			}
			data.leader.exp = CharaData.getSupportExp(
				data.leader.exp,mResource.User.chara,
				this.selectData.leader.maxLevel
				);
			// Turns the candidate's leader into a support entry: parentID links it to the
			// candidate, number is 4 and it is not the leader.
			data.leader.parentID = data.ID;
			data.leader.number = 4;
			data.leader.isLeader = false;
			data.leader.Restruct();
			mResource.User.chara.equipment.Add(data.leader);
			// The equipment list is stored as a string under the key for the active character;
			// e.g. useChara 0 writes "Equipment1". Update then saves the character.
			mResource.User.chara.data["Equipment" + (mResource.User.useChara+1)] = EquipmentData.GetEquipment2String(mResource.User.chara.equipment);
			mResource.User.chara.Update();
		}
		catch (Exception e) {
			// Any failure in the update goes to showError with the exception message as the
			// localization key; setSelectEnd is then skipped.
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}
		// Stops if the page was left while the update ran.
		if (!this.isExist()) {yield break;}
		if (!this.isError) {mResource.Thread.main = setSelectEnd();}
	}

	/// <summary>
	/// Re-enables input and calls transfer for each listed mode key before loading the
	/// single-player level-select page.
	/// </summary>
	public IEnumerator setSelectEnd() {
		mResource.Instance.Enable(false);
		mResource.Mode.transfer("MediaID");
		mResource.Mode.transfer("VSUserPhone");
		mResource.Mode.transfer("MusicID");
		mResource.Mode.transfer("MusicBaught");
		mResource.Mode.transfer("VSUserID");
		mResource.Mode.transfer("VSUserURI");
		mResource.Mode.transfer("VSUserType");
		mResource.Mode.transfer("VSUserIsDummy");
		mResource.Mode.transfer("VSUserIsLocal");
		mResource.Mode.transfer("VSUserPartyPoint");
		mResource.Mode.transfer("VSUserExp");
		mResource.Mode.transfer("ColUnUseNetwork");
		mResource.Mode.transfer("ColInvited");
		mResource.Mode.transfer("ColFamousUser");
		this.isCantInterrupt = false;
		this.controller.loadModule(ModeData.Mode.Play_Col_Single_LevelSelect);
		yield break;
	}

	public override void setControl(ModeData.ControlMode mode) {
		// Input is ignored during animations or while control is disabled; only Back is handled.
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {return;}
		if (mode == ModeData.ControlMode.None) {
			return;
		}
		else if (mode == ModeData.ControlMode.Back) {
			this.controller.backModule();
		}
	}

	protected IEnumerator showError(string text) {
		// Undoes the blocking set in setSelectStart so the error window can be closed.
		this.isCantInterrupt = false;
		mResource.Instance.Enable(false);
		WindowController.Init("InputError",new ErrorWindow(
			this.gameObject,"close",Localization.Get("ERROR"),Localization.Get(text),
			new mButton("Close",Localization.Get("CLOSE"))
			),WindowController.WindowOption.Show);
		yield return null;
	}

	protected override IEnumerator setInit(bool overwrite) {
		try {
			// The shared random is seeded from the user's seed while candidates are chosen. At the
			// end it is reseeded from the user ID plus the current UTC short date string.
			mResource.Random.srand = new System.Random(mResource.User.seed);
			int count = 0;
			this.selectList = new List<CharaData>();
			this.query = new KiiQuery();
			this.query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperResult list = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList,KiiWrapper.SaveLevel.UnSaveAndKeep)
				.Query(this.query,"MyList",ModeData.SortMode.None);
			// Both clause arrays are sized by mUtil.range over the friend count with bounds 0 and
			// SupportCount, and the loop below stops at SupportCount or at the end of the list.
			KiiClause[] clause = new KiiClause[mUtil.range(list.Count,0,Setting.InitUserData.SupportCount)];
			KiiClause[] notclause = new KiiClause[mUtil.range(list.Count,0,Setting.InitUserData.SupportCount)];
			if (list.Count > 0) {
				int i = 0;
				// Shuffled first, so with more friends than SupportCount a random subset is asked
				// for.
				list.sShuffle();
				foreach (KiiWrapperObject data in list) {
					clause[i] = KiiClause.Equals("ID",data.GetString("ID"));
					notclause[i++] = KiiClause.NotEquals("ID",data.GetString("ID"));
					if (i >= Setting.InitUserData.SupportCount) {break;}
				}
				// Asks for the picked friends, leaving out the guest ID hash, the user and users
				// whose Version is above the running app's version. Results are newest-modified
				// first, capped at SupportFriendCount.
				this.query = new KiiQuery(
					KiiClause.And(
						KiiClause.NotEquals("ID",mUtil.sha256(Setting.InitUserData.GuestID)),
						KiiClause.NotEquals("ID",mResource.User.ID),
						KiiClause.LessThanOrEqual("Version",mResource.Instance.scene.AppVersion),
						KiiClause.Or(clause)
						));
				this.query.SortByDesc("_modified");
				this.query.Limit = Setting.InitUserData.SupportFriendCount;
				KiiWrapperResult userData = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta,KiiWrapper.SaveLevel.UnSaveAndKeep)
					.Query(this.query,"SupportFriend",ModeData.SortMode.None);
				foreach (KiiWrapperObject data in userData) {
					if (data.GetString("ID") == mResource.User.ID) {continue;}
					this.selectList.Add(CharaData.GetCharaDataWithNumber(data).setType(mParams.UserType.Friend));
					count ++;
				}
			}
			// Fills the remaining slots with random users. When friends existed, notclause leaves
			// out every picked friend, including those the friend query did not return.
			if (Setting.InitUserData.SupportCount > count) {
				if (list.Count > 0) {
					this.query = new KiiQuery(
						KiiClause.And(
							KiiClause.NotEquals("ID",mUtil.sha256(Setting.InitUserData.GuestID)),
							KiiClause.NotEquals("ID",mResource.User.ID),
							KiiClause.LessThanOrEqual("Version",mResource.Instance.scene.AppVersion),
							KiiClause.And(notclause)
							));
				} else {
					this.query = new KiiQuery(
						KiiClause.And(
							KiiClause.NotEquals("ID",mUtil.sha256(Setting.InitUserData.GuestID)),
							KiiClause.NotEquals("ID",mResource.User.ID),
							KiiClause.LessThanOrEqual("Version",mResource.Instance.scene.AppVersion)
							));
				}
				this.query.SortByDesc("_modified");
				this.query.Limit = Setting.InitUserData.SupportGetCount;
				KiiWrapperBucket bucket = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta,KiiWrapper.SaveLevel.UnSaveAndKeep);
				KiiWrapperResult userData = bucket.Query(this.query,"SupportRandom",ModeData.SortMode.None);
				// The newest SupportGetCount users are fetched, then shuffled so the pick varies.
				userData.sShuffle();
				foreach (KiiWrapperObject data in userData) {
					if (data.GetString("ID") == mResource.User.ID) {continue;}
					CharaData chara = CharaData.GetCharaDataWithNumber(data).setType(mParams.UserType.Random);
					// First pass skips candidates whose leader ID is in FirstEquipment. The second
					// pass adds only those, so they fill slots only as a fallback. E.g.
					// SupportCount 5, two friends, and a pool of two other users plus four with a
					// FirstEquipment leader gives 2 + 2 + 1.
					if (Setting.InitUserData.FirstEquipment.Contains(chara.leader.ID)) {continue;}
					this.selectList.Add(chara);
					count ++;
					if (Setting.InitUserData.SupportCount <= count) {break;}
				}
				if (Setting.InitUserData.SupportCount > count) {
					foreach (KiiWrapperObject data in userData) {
						if (data.GetString("ID") == mResource.User.ID) {continue;}
						CharaData chara = CharaData.GetCharaDataWithNumber(data).setType(mParams.UserType.Random);
						if (!Setting.InitUserData.FirstEquipment.Contains(chara.leader.ID)) {continue;}
						this.selectList.Add(chara);
						count ++;
						if (Setting.InitUserData.SupportCount <= count) {break;}
					}
				}
			}
			this.count = count;
			// Each candidate's leader exp is recomputed against the user's character before it is
			// listed.
			foreach (CharaData data in this.selectList) {
				data.leader.exp = CharaData.getSupportExp(data.leader.exp,mResource.User.chara,data.leader.maxLevel);
				data.Restruct();
			}
			foreach (EquipmentData data in mResource.User.chara.equipment) {
				if (data.isSupport) {
					this.sdata = data;
				}
			}
			mResource.Random.srand = new System.Random(UserData.GetSeed(mResource.User.ID + DateTime.UtcNow.ToShortDateString()));
			setInitEndProcess();
		}
		catch (Exception e) {
			// Any failure while loading logs the stack trace and goes to Error with the exception
			// message as the key; setInitEnd is then skipped.
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!this.isError) {mResource.Thread.main = setInitEnd(overwrite);}
	}

	/// <summary>
	/// Called each frame; it acts only when InRoom differs from isConnected. Entering a room
	/// enables the move check with the network-exit confirmation text and the listed modes; leaving
	/// the room disables it.
	/// </summary>
	private void Update() {
		if (mResource.NetworkController == null) {return;}
		if (isConnected) {
			if (!mResource.NetworkController.InRoom) {
				isConnected = false;
				DisableMoveCheck();
			}
		} else {
			if (!isConnected && mResource.NetworkController.InRoom) {
				isConnected = true;
				List<ModeData.Mode> modes = new List<ModeData.Mode>(){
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
				EnableMoveCheck(Localization.Get("ColNetworkExitConfimation"),modes);
			}
		}
	}

	public override void setMoveCheckInterupt () {
		base.setMoveCheckInterupt ();
		// When the move check interrupts, the network connection is closed as well.
		mResource.NetworkController.Disconnect(true,true);
	}
}
