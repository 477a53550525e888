/*
 * Builds the support-character picker for VS play. setInit queries friends and random users into
 * selectList, and setContents shows them in a scroll list beside a panel with the song's
 * attribution icons and the user's own unit. Tapping an entry opens a confirmation window; yes
 * swaps the picked leader into the user's equipment, saves it as a string, carries the VS mode
 * values forward and loads level select. selectData holds the pick across the confirmation, skill
 * and fusion windows, whose Back and callback strings name methods of this class. In demo mode the
 * strongest entry is confirmed without a window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class PlayVSSupportSelectMD : PageModule
{
	/// <summary>
	/// Number of supports gathered by setInit, friends plus random fill; it can stay below
	/// SupportCount when the queries return too few users.
	/// </summary>
	public int count;
	public string rdata = null;

	/// <summary>
	/// Last equipment entry flagged isSupport in the user's equipment when setInit ran, i.e. the
	/// support currently in use.
	/// </summary>
	public EquipmentData sdata;
	/// <summary>
	/// Candidate under consideration; set by either setSelect overload, read by the fusion and
	/// skill windows to come back to it, and cleared when the confirmation is declined.
	/// </summary>
	public CharaData selectData;
	/// <summary>
	/// Candidates built by setInit, friends first and then random users; setSelect(string) looks
	/// entries up here by ID.
	/// </summary>
	public List<CharaData> selectList;

	public ScrollListModule list;

	public UIPanel InfomationPanel;

	protected GameObject AttArea;
	/// <summary>
	/// Attribution icons keyed by slot index times ten (0, 10, … 90), so the fill loop in
	/// setContents can step its key by ten for each ten attribution points.
	/// </summary>
	protected Dictionary<int, UISprite> AttSprite;

	/// <summary>
	/// Character opened from a fusion window, kept so the skill windows' Back handlers can reopen
	/// it.
	/// </summary>
	protected EquipmentData fusionSelectData;
	protected string fusionSelectSkillData;
	/// <summary>
	/// Fusion ID last opened in the detail window, reopened by setFusionCharaReturn.
	/// </summary>
	protected string fusionData;
	/// <summary>
	/// Tuner ID last opened, reopened by setFusionCharaTunerSkillReturn.
	/// </summary>
	protected string fusionSelectTuner;


	public ModeData.SortMode sortMode = ModeData.SortMode.Level;

	protected override void initData()
	{
		base.initData(
			"PlayVSSupportSelect",
			"IVS",
			Localization.Get("PlayVSSupportSelectPage"),
			string.Empty,
			false,
			ModeData.Mode.Play,
			false,
			false,
			true,
			false,
			false,
			new mDefine[] {},
			new mDefine[] {}
			);
	}

	protected override bool chkInit()
	{
		// The song ID must be present because setContents indexes Setting.Music.Data with it;
		// without it the page reports InvalidData and stops initialising.
		if(string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty)))
		{
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}

		return base.chkInit();
	}

	protected override void setFrame()
	{
		base.setFrame();

		controlModule = ControlModule.Initialize(
			UIParent: gameObject,
			Parent: transform,
			Manager: controller,
			LeftMenu: Setting.PlaySupportSelect.LeftMenu,
			RightMenu: Setting.PlaySupportSelect.RightMenu
			);

		// 左右に情報を追加
		controller.infomationModule.sub(pageName);
	}

	protected override void setContents()
	{
		base.setContents();

		// Row taps call setSelect by name, so the UIMethod string must stay in step with that
		// method's name.
		list = ScrollListModule.Initialize(
			ID: this.ID,
			Type: ScrollListModule.Type.SupportUserCol,
			UIParent: gameObject,
			UIMethod: "setSelect",
			Data: Setting.PlaySupportSelect.ScrollView,
			Parent: contents.transform,
			Position: new Vector3(400f, 585f, 0f),
			Manager: controller,
			isCenter: true
			);
		// Fills the list with the candidates in selectList.
		list.add(null, Color.white, selectList);

		// 情報
		InfomationPanel = mLayout.setPanel(Setting.PlaySupportSelect.InfomationPanel.Design.clone.set(contents.transform));
		UISprite BackgroundSprite = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically, mLayout.setSprite(Setting.PlaySupportSelect.InfomationPanel.Background.clone.set(InfomationPanel.transform)));
		// The collider makes the background catch pointer hits over the information panel.
		BackgroundSprite.gameObject.AddComponent<BoxCollider>();

		// 属性一致
		AttSprite = new Dictionary<int, UISprite>();
		AttArea = mLayout.setObject(Setting.PlaySupportSelect.InfomationPanel.Attribution.Design.clone.set(InfomationPanel.transform));
		// Ten icon slots in a 5 by 2 grid: i % 5 picks the column through GridX and i / 5 the row
		// through GridY, so slot 7 sits in column 2 of the second row.
		for(int i = 0; i < 10; ++i)
		{
			UISprite Temp = mLayout.setSprite(Setting.PlaySupportSelect.InfomationPanel.Attribution.Icon.clone.set(AttArea.transform).add(Setting.PlaySupportSelect.InfomationPanel.Attribution.GridX * (i % 5) + Setting.PlaySupportSelect.InfomationPanel.Attribution.GridY * (i / 5)));
			// Second-row icons get one more depth so they draw over the first row where they
			// overlap.
			if(i >= 5) { ++Temp.depth; }

			AttSprite.Add(i * 10, Temp);
		}

		// k is shared across all attributes, so icons fill consecutive slots: if the genre gives
		// 20 to attribute 2 and 30 to attribute 3, keys 0 and 10 get the first icon and 20, 30 and
		// 40 the second.
		int k = 0;
		for(int att = 2; att <= 6; ++att)
		{
			// One icon per started ten points, since j runs 0, 10, 20… while below the value, so
			// 15 gives two icons. The total over attributes 2 to 6 must stay within ten icons, or
			// AttSprite has no key 100 and the lookup throws. Slots not reached keep the sprite
			// they were created with.
			for(int j = 0;  j < mParams.GenreAttribution[Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.genre][att]; k += 10, j += 10)
			{
				AttSprite[k].spriteName = Setting.Common.AttIconName[att];
			}
		}


		// キャラ
		UnitViewModule Unit = UnitViewModule.Initialize(
			null,
			null,
			mResource.User.chara,
			charactor.Mode.NonEquipment,
			null,
			UnitViewModule.Mode.Line,
			InfomationPanel.transform,
			Setting.PlaySupportSelect.InfomationPanel.UnitPosition,
			controller,
			false
			);
		// The unit view built above shows the user's own character without equipment, scaled after
		// creation.
		Unit.transform.localScale = Setting.PlaySupportSelect.InfomationPanel.UnitScale;


		if(list != null)
		{
			list.setShow(isShow: true);
		}
	}

	protected override void setShow()
	{
		base.setShow();
		controller.infomationModule.set("PlaySupportSelect");

		mResource.Instance.Background.setThumb();

		// In demo mode the entry with the highest strongPoint is chosen; the strict comparison
		// keeps the first of equal entries, and if none is above zero nothing is selected.
		if(mResource.Instance.scene.DemoMode)
		{
			string selectId = null;
			int maxPoint = 0;
			foreach(UserBoxModule Data in list.ObjectList)
			{
				if(Data == null) { continue; }
				if(maxPoint >= Data.strongPoint) { continue; }
				selectId = Data.data.ID;
				maxPoint = Data.strongPoint;
			}

			if(!string.IsNullOrEmpty(selectId))
			{
				setSelect(selectId);
			}
		}
		else
		{
			// Outside demo mode the support-select tutorial opens only while the play tutorial
			// runs and this step has not been recorded.
			if(mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("SupportSelectInPlay"))
			{
				mResource.Instance.turoailWindow.set("SupportSelectInPlay");
			}
		}
	}

	/// <summary>
	/// Undoes setShow's background thumbnail and clears treasure info from the information module.
	/// </summary>
	public override void setExit()
	{
		mResource.Instance.Background.unsetThumb();
		controller.infomationModule.unsetTreasure();
	}

	/// <summary>
	/// Opens the fusion list for a character ID; Back returns to the confirmation through
	/// setFusionListReturn, items open setFusionDetail and character entries setFusionCharaList.
	/// </summary>
	public void setFusionList(string id)
	{
		WindowController.Init("FusionList", new FusionListWindow(
			parent:			gameObject,
			Back:			"setFusionListReturn",
			Method:			"setFusionDetail",
			CharaMethod:	"setFusionCharaList",
			Type:			id,
			Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
			), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Remembers the fusion ID so setFusionCharaReturn can reopen this detail after a character or
	/// tuner window; selectData must be set, as the selected leader's ID is passed.
	/// </summary>
	public void setFusionDetail(string id)
	{
		fusionData = id;
		WindowController.Init("FusionDetail", new FusionInfomationWindow(
			parent:			gameObject,
			Back:			"setFusionReturn",
			CharaMethod:	"setFusionChara",
			TunerMethod:	"setFusionTuner",
			ID:				id,
			Chara:			selectData.leader.ID,
			Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
			), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Tuner window for a fusion; its Back goes to setFusionCharaReturn, which reopens the fusion
	/// detail from fusionData.
	/// </summary>
	public void setFusionTuner(string id)
	{
		fusionSelectTuner = id;
		WindowController.Init("FusionDetail", new TunerInfomationWindow(
			parent:			gameObject,
			Back:			"setFusionCharaReturn",
			SkillMethod:	"setFusionCharaTunerSkill",
			ID:				id,
			skillNum:		0,
			isEdit:			false,
			Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
			), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Character opened from fusion detail: a fresh EquipmentData is built from the ID with zero
	/// for the other two values and kept so skill windows can return here through
	/// setFusionCharaSkillReturn.
	/// </summary>
	public void setFusionChara(string id)
	{
		fusionSelectData = new EquipmentData(id, 0L, 0);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(
			parent:			gameObject,
			Back:			"setFusionCharaReturn",
			SkillMethod:	"setFusionCharaSkill",
			Method:			null,
			Data:			fusionSelectData,
			Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
			), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Same as setFusionChara but reached from the fusion list, so Back returns to the list and
	/// skills come back through setFusionCharaListSkillReturn.
	/// </summary>
	public void setFusionCharaList(string id)
	{
		fusionSelectData = new EquipmentData(id, 0L, 0);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(
			parent:			gameObject,
			Back:			"setFusionListCharaReturn",
			SkillMethod:	"setFusionCharaListSkill",
			Method:			null,
			Data:			fusionSelectData,
			Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
			), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// An empty skill ID shows the ability-new-set notice, an ID found in Setting.Ability.Data
	/// opens its skill window, and any other ID opens nothing. Both windows return to the tuner
	/// through setFusionCharaTunerSkillReturn.
	/// </summary>
	public void setFusionCharaTunerSkill(string id)
	{
		fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id))
		{
			WindowController.Init("InfomationWindow", new InfomationWindow(
				parent:			gameObject,
				Back:			"setFusionCharaTunerSkillReturn",
				Title:			Localization.Get("Infomation"),
				Text:			Localization.Get("AbilityNewSet"),
				Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
				), WindowController.WindowOption.Show);
		}
		else if(Setting.Ability.Data.ContainsKey(id))
		{
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				parent:			gameObject,
				Back:			"setFusionCharaTunerSkillReturn",
				ID:				id,
				skillNum:		0,
				isEdit:			false,
				Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
				), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Same three cases as setFusionCharaTunerSkill, returning to the fusion character window.
	/// </summary>
	public void setFusionCharaSkill(string id)
	{
		fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id))
		{
			WindowController.Init("InfomationWindow", new InfomationWindow(
				parent:			gameObject,
				Back:			"setFusionCharaSkillReturn",
				Title:			Localization.Get("Infomation"),
				Text:			Localization.Get("AbilityNewSet"),
				Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
				), WindowController.WindowOption.Show);
		}
		else if(Setting.Ability.Data.ContainsKey(id))
		{
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				parent:			gameObject,
				Back:			"setFusionCharaSkillReturn",
				ID:				id,
				skillNum:		0,
				isEdit:			false,
				Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
				), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Same three cases, returning to the character window opened from the fusion list.
	/// </summary>
	public void setFusionCharaListSkill(string id)
	{
		fusionSelectSkillData = id;
		if(string.IsNullOrEmpty(id))
		{
			WindowController.Init("InfomationWindow", new InfomationWindow(
				parent:			gameObject,
				Back:			"setFusionCharaListSkillReturn",
				Title:			Localization.Get("Infomation"),
				Text:			Localization.Get("AbilityNewSet"),
				Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
				), WindowController.WindowOption.Show);
		}
		else if(Setting.Ability.Data.ContainsKey(id))
		{
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				parent:			gameObject,
				Back:			"setFusionCharaListSkillReturn",
				ID:				id,
				skillNum:		0,
				isEdit:			false,
				Close:			new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
				), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// These Back handlers ignore mode and rebuild the previous window from the field saved when it
	/// was opened.
	/// </summary>
	public void setFusionCharaSkillReturn(string mode)
	{
		setFusionChara(fusionSelectData.ID);
	}

	public void setFusionCharaTunerSkillReturn(string mode)
	{
		setFusionTuner(fusionSelectTuner);
	}

	public void setFusionCharaReturn(string mode)
	{
		setFusionDetail(fusionData);
	}

	public void setFusionCharaListSkillReturn(string mode)
	{
		setFusionCharaList(fusionSelectData.ID);
	}

	/// <summary>
	/// Both the list's character window and the fusion detail go back to the fusion list of the
	/// selected leader.
	/// </summary>
	public void setFusionListCharaReturn(string mode)
	{
		setFusionList(selectData.leader.ID);
	}

	/// <summary>
	/// Leaving the fusion list re-enters the selection confirmation, which reruns the exp
	/// adjustment.
	/// </summary>
	public void setFusionListReturn(string mode)
	{
		setSelect(selectData);
	}

	public void setFusionReturn(string mode)
	{
		setFusionList(selectData.leader.ID);
	}

	/// <summary>
	/// An unknown ID leaves selectData null and opens nothing; a match starts the confirmation
	/// coroutine.
	/// </summary>
	public void setSelect(string id)
	{
		if(string.IsNullOrEmpty(id)) { return; }
		selectData = null;

		// 選択されたキャラを取得
		foreach(CharaData Data in selectList)
		{
			if(Data.ID != id) { continue; }
			selectData = Data;
			break;
		}

		if(selectData == null) { return; }
		StartCoroutine(setSelectConfimation());
	}

	/// <summary>
	/// Returns to the confirmation with an already chosen candidate, as the fusion and skill
	/// windows do.
	/// </summary>
	public void setSelect(CharaData selectData)
	{
		if(selectData == null) { return; }
		this.selectData = selectData;

		if(this.selectData == null) { return; }
		StartCoroutine(setSelectConfimation());
	}

	/// <summary>
	/// Closes any tutorial window and waits until the window-exit flag clears before another window
	/// is opened. The leader's exp is rescaled against the user's character and maxLevel each time
	/// this runs, then Restruct is called on the leader.
	/// </summary>
	public IEnumerator setSelectConfimation()
	{
		mResource.Instance.turoailWindow.Close();

		while(mResource.Status.chk(Setting.Flag.Process.WindowExit))
		{
			yield return null;
		}

		// 経験値の補正
		selectData.leader.exp = CharaData.getSupportExp(selectData.leader.exp, mResource.User.chara, selectData.leader.maxLevel);
		selectData.leader.Restruct();

		// Demo mode skips the window and confirms at once.
		if(mResource.Instance.scene.DemoMode)
		{
			setSelectStart("yes");
			yield break;
		}

		// Submit sends yes and Close sends no to setSelectStart; the skill button calls setSkill
		// and the method button calls setFusionList.
		WindowController.Init("SelectConfimation", new CharactorInfomationWindow(
			parent:			gameObject,
			Back:			"setSelectStart",
			SkillMethod:	"setSkill",
			Method:			"setFusionList",
			Data:			selectData.leader,
			Submit:			new mButton("yes", Localization.Get("Select"), "SubmitIcon"),
			Close:			new mButton("no", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// An empty skill ID shows the ability-new-set notice, otherwise the skill window; both return
	/// to the confirmation through setSkillReturn.
	/// </summary>
	public void setSkill(string data)
	{
		if(string.IsNullOrEmpty(data))
		{
			WindowController.Init("InfomationWindow", new InfomationWindow(
				parent:		gameObject,
				Back:		"setSkillReturn",
				Title:		Localization.Get("Infomation"),
				Text:		Localization.Get("AbilityNewSet"),
				Close:		new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
				), WindowController.WindowOption.Show);
		}
		else
		{
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(
				parent:		gameObject,
				Back:		"setSkillReturn",
				ID:			data,
				skillNum:	0,
				isEdit:		false,
				Close:		new mButton(ID: "close", Text: Localization.Get("Back"), Sprite: "BackIcon")
				), WindowController.WindowOption.Show);
		}
	}

	public void setSkillReturn()
	{
		setSelect(selectData);
	}

	/// <summary>
	/// Anything but yes drops the pick. Yes blocks interruption and disables input before the save
	/// runs on the load thread; setSelectEnd re-enables input, and both setSelectEnd and showError
	/// clear isCantInterrupt.
	/// </summary>
	public void setSelectStart(string mode)
	{
		if(mode != "yes")
		{
			selectData = null;
			return;
		}

		isCantInterrupt = true;
		mResource.Instance.Disable(true);

		mResource.Thread.load = setSelectProcess(selectData);
	}

	public IEnumerator setSelectProcess(CharaData data)
	{
		try
		{
			// サポートを削除
			for(int i = 0; i < mResource.User.chara.equipment.Count; ++i)
			{
				if(mResource.User.chara.equipment[i] == null)
				{
					continue;
				}

				if(mResource.User.chara.equipment[i].isSupport)
				{
					mResource.User.chara.equipment.RemoveAt(i);
				}
			}

			// 選択したサポートを追加
			data.leader.exp = CharaData.getSupportExp(data.leader.exp, mResource.User.chara, selectData.leader.maxLevel);
			// The added entry records its owner's ID as parentID, gets number 4 and is not a
			// leader.
			data.leader.parentID = data.ID;
			data.leader.number = 4;
			data.leader.isLeader = false;
			data.leader.Restruct();
			mResource.User.chara.equipment.Add(data.leader);

			// 装備を文字列にして保存
			mResource.User.chara.data["Equipment" + (mResource.User.useChara + 1)] = EquipmentData.GetEquipment2String(mResource.User.chara.equipment);
			mResource.User.chara.Restruct();
		}
		catch(System.Exception Exception)
		{
			mResource.Thread.main = showError(Localization.Get(Exception.Message));
			yield break;
		}

		// ローカルにデータが存在するか？
		if(!isExist()) { yield break; }
		if(!isError)
		{
			mResource.Thread.main = setSelectEnd();
		}
	}

	/// <summary>
	/// Re-enables input, carries the song and opponent values into the next mode with transfer,
	/// then loads the VS level select.
	/// </summary>
	public IEnumerator setSelectEnd()
	{
		mResource.Instance.Enable(false);

		// データを保存
		mResource.Mode.transfer("MusicID");
		mResource.Mode.transfer("MusicBaught");
		mResource.Mode.transfer("VSUserID");
		mResource.Mode.transfer("VSUserType");
		mResource.Mode.transfer("VSUserIsDummy");
		mResource.Mode.transfer("VSUserRanking");
		mResource.Mode.transfer("VSUserPartyPoint");
		mResource.Mode.transfer("VSUserExp");

		isCantInterrupt = false;
		controller.loadModule(ModeData.Mode.Play_VS_LevelSelect);
		yield break;
	}

	/// <summary>
	/// Ignores input while animating or when control is disabled; only Back is acted on, stepping
	/// back a page.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return; }
		if(mode == ModeData.ControlMode.None) { return; }
		if(mode == ModeData.ControlMode.Back) { controller.backModule(); }
	}

	/// <summary>
	/// Clears isCantInterrupt so the page can be left after a failed save, and shows the message in
	/// an error window.
	/// </summary>
	protected IEnumerator showError(string text)
	{
		isCantInterrupt = false;
		WindowController.Init("InputError", new ErrorWindow(
			parent:		gameObject,
			Method:		"close",
			Title:		Localization.Get("ERROR"),
			Text:		Localization.Get(text),
			Close:		new mButton(ID: "Close", Text: Localization.Get("CLOSE"))
			), WindowController.WindowOption.Show);
		yield return null;
	}

	/// <summary>
	/// The shared random is seeded from the user's seed while supports are chosen and reseeded at
	/// the end.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			// モードごとの初期化処理
			mResource.Random.srand = new System.Random(mResource.User.seed);

			int Count = 0;
			selectList = new List<CharaData>();

			// 条件付きでサポートキャラを集める
			query = new KiiQuery();
			// Reads the user's friend list, up to LoadMaxCount entries.
			query.Limit = Setting.Common.LoadMaxCount;
			KiiWrapperResult Results = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "MyList", ModeData.SortMode.None);

			// Clause holds ID-equals tests for the chosen friends and NotClause the matching
			// not-equals tests; both are sized from the friend count bounded by SupportCount, and
			// the loop below stops at SupportCount.
			KiiClause[] Clause = new KiiClause[mUtil.range(Results.Count, 0, Setting.InitUserData.SupportCount)];
			KiiClause[] NotClause = new KiiClause[mUtil.range(Results.Count, 0, Setting.InitUserData.SupportCount)];
			if(Results.Count > 0)
			{
				int Controller = 0;
				// Shuffling first means a random subset of friends is used when there are more
				// than SupportCount.
				Results.sShuffle();
				foreach(KiiWrapperObject Result in Results)
				{
					Clause[Controller] = KiiClause.Equals("ID", Result.GetString("ID"));
					NotClause[Controller ++] = KiiClause.NotEquals("ID", Result.GetString("ID"));

					if(Controller >= Setting.InitUserData.SupportCount) { break; }
				}

				// 有効なキャラ一覧
				query = new KiiQuery(KiiClause.And(
					KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
					KiiClause.NotEquals("ID", mResource.User.ID),
					KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
					KiiClause.Or(Clause)));
				// Friends come from user metadata: not the guest, not the user, not on a newer app
				// version, and matching one chosen ID; newest-modified first, up to
				// SupportFriendCount.
				query.SortByDesc("_modified");
				query.Limit = Setting.InitUserData.SupportFriendCount;
				KiiWrapperResult results = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "SupportFriend", ModeData.SortMode.None);
				foreach(KiiWrapperObject Result in results)
				{
					// The user's own ID is skipped again per result, as in the random passes.
					if(Result.GetString("ID") == mResource.User.ID) { continue; }

					selectList.Add(CharaData.GetCharaDataWithNumber(Result).setType(mParams.UserType.Friend));
					++Count;
				}
			}

			// 不足している場合はランダムに補充
			if(Setting.InitUserData.SupportCount > Count)
			{
				// When friends fall short, random users are queried; if friends existed, NotClause
				// keeps every chosen friend out so nobody is listed twice. Example: SupportCount 5
				// with 3 friends found leaves 2 to fill.
				if(Results.Count > 0)
				{
					query = new KiiQuery(KiiClause.And(
						KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
						KiiClause.NotEquals("ID", mResource.User.ID),
						KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
						KiiClause.And(NotClause)));
				}
				else
				{
					query = new KiiQuery(KiiClause.And(
						KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
						KiiClause.NotEquals("ID", mResource.User.ID),
						KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion)));
				}
				query.SortByDesc("_modified");
				query.Limit = Setting.InitUserData.SupportGetCount;
				KiiWrapperBucket SupportBucket = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep);
				KiiWrapperResult RandomResults = SupportBucket.Query(query, "SupportRandom", ModeData.SortMode.None);
				// Random pool: up to SupportGetCount newest users, shuffled so picks vary.
				RandomResults.sShuffle();

				// 初期装備のキャラは後回し
				foreach(KiiWrapperObject Result in RandomResults)
				{
					if(Result.GetString("ID") == mResource.User.ID) { continue; }

					// This pass skips users whose leader is in FirstEquipment; the second pass
					// takes only those, so they are used only to make up a shortfall.
					CharaData Chara = CharaData.GetCharaDataWithNumber(Result).setType(mParams.UserType.Random);
					if(Setting.InitUserData.FirstEquipment.Contains(Chara.leader.ID)) { continue; }

					selectList.Add(Chara);
					++Count;
					if(Setting.InitUserData.SupportCount <= Count) { break; }
				}

				if(Setting.InitUserData.SupportCount > Count)
				{
					foreach(KiiWrapperObject Result in RandomResults)
					{
						if(Result.GetString("ID") == mResource.User.ID) { continue; }

						CharaData Chara = CharaData.GetCharaDataWithNumber(Result).setType(mParams.UserType.Random);
						if(!Setting.InitUserData.FirstEquipment.Contains(Chara.leader.ID)) { continue; }

						selectList.Add(Chara);
						++Count;
						if(Setting.InitUserData.SupportCount <= Count) { break; }
					}
				}
			}

			count = Count;

			// サポートの初期化
			foreach(CharaData Data in selectList)
			{
				// Each candidate's leader exp is rescaled against the user's character before
				// display.
				Data.leader.exp = CharaData.getSupportExp(Data.leader.exp, mResource.User.chara, Data.leader.maxLevel);
				Data.Restruct();
			}

			// 現在のサポート
			foreach(EquipmentData Data in mResource.User.chara.equipment)
			{
				// If several entries are flagged isSupport, the last one is kept.
				if(Data.isSupport)
				{
					sdata = Data;
				}
			}

			// Reseeded from the user ID plus today's UTC date, so the sequence is the same for one
			// user throughout a day.
			mResource.Random.srand = new System.Random(UserData.GetSeed(mResource.User.ID + System.DateTime.UtcNow.ToShortDateString()));
			setInitEndProcess();
		}
		catch(System.Exception Exception)
		{
			// Failures log the stack trace and show the localized message; setInitEnd is not
			// scheduled.
			Debug.Log(Exception.StackTrace);
			mResource.Thread.main = Error(Localization.Get(Exception.Message));
			yield break;
		}

		if(!isError)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
