/*
 * Lets the player pick a support character from friends and other users for the current tower run,
 * then stores it as a support equipment entry of the tower character and moves on to level select.
 * setInit fills selectList from cloud queries, setContents shows it in a scroll list beside a
 * genre attribute grid and the tower character, and a pick goes through setSelect, the
 * confirmation coroutine and setSelectStart before setSelectProcess and setSelectEnd write and
 * save the tower data. Fusion and skill windows open from the confirmation; each names a method
 * called on close, which reopens the previous window from ids kept in fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayTowerSupportSelectMD : PageModule {

	/// <summary>
	/// Number of candidates setInit added to selectList; it is set only when tower data is loaded.
	/// </summary>
	public int count = 0;
	public ModeData.SortMode sortMode = ModeData.SortMode.Level;

    protected override void initData() {
        base.initData("PlayTowerSupportSelect", "ITower", Localization.Get("PlayTowerSupportSelectPage"), string.Empty, false, ModeData.Mode.Play, false, false, true, false, false, new mDefine[0], new mDefine[0]);
    } 


    /// <summary>
    /// MusicID and TowerData must both be in the mode data; if either is missing, an error task is
    /// queued on the frame thread and false stops setup before the base checks run.
    /// </summary>
    protected override bool chkInit() {
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty))) {
            mResource.Thread.frameTask = this.Error("InvalidData");
            return false;
        }

        if (string.IsNullOrEmpty(mResource.Mode.get<string>("TowerData", string.Empty))) {
            mResource.Thread.frameTask = this.Error("InvalidData");
            return false;
        }

        return base.chkInit();
    }

	protected override void setFrame() {
		base.setFrame();
		this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, this.controller, Setting.PlaySupportSelect.LeftMenu, Setting.PlaySupportSelect.RightMenu);

		// Tower data is loaded from storage when not already in memory; the checks below and in
		// setContents and setShow depend on that load.
		if ( ! mResource.Tower.isSet()) {
			mResource.Tower = TowerData.loadData();
		}

		if (mResource.Tower.isSet() && mResource.Tower.item != null) {
			this.controller.infomationModule.setTreasure(mResource.Tower.item.Count);
		}
		if (mResource.Tower.isSet()) {
			this.controller.infomationModule.sub(Setting.BattleTower.Data[mResource.Tower.ID].getTitle(mResource.Tower.nowStageNum));
		}

        // The background is registered once under TowerBG, picked by orientation; an existing
        // entry is kept, so a later orientation change does not replace it.
        if (mResource.Instance.scene.isLandscape) {
            if ( ! mResource.Asset.images.ContainsKey("TowerBG")) {
                mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand));
            }
        } else {
            if ( ! mResource.Asset.images.ContainsKey("TowerBG")) {
                mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.Tower));
            }
        }
	}

	/// <summary>
	/// Candidates built by setInit; setSelect(string) looks ids up here.
	/// </summary>
	public List<CharaData> selectList;
	public ScrollListModule list;
	public string rdata;
	/// <summary>
	/// Support-flagged equipment entry of the tower character, found by setInit.
	/// </summary>
	public EquipmentData sdata;

	public UIPanel InfomationPanel;
	protected GameObject AttArea;
	/// <summary>
	/// Attribute icon sprites keyed by slot index times ten (0, 10, ... 90), matching the step of
	/// 10 used when they are filled.
	/// </summary>
	protected Dictionary<int, UISprite> AttSprite;
    protected override void setContents() {
		// Without tower data no contents are built; setShow then sends the player home.
		if ( ! mResource.Tower.isSet()) {
			return;
		}

		base.setContents();
        
		mResource.Instance.Background.change("TowerBG");

		// Picking a row calls setSelect by name with that row's id.
		this.list = ScrollListModule.Initialize(this.ID, ScrollListModule.Type.SupportUserTower, this.gameObject, "setSelect", Setting.PlaySupportSelect.ScrollView, this.contents.transform, new Vector3(400, 585, 0), this.controller, true);
		this.list.add(null, Color.white, this.selectList);

			if (this.list != null) {
			this.list.setShow(true);
		}

		this.InfomationPanel = mLayout.setPanel(Setting.PlaySupportSelect.InfomationPanel.Design.clone.set(this.contents.transform));
		UISprite AttPanel = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically
			, mLayout.setSprite(Setting.PlaySupportSelect.InfomationPanel.Background.clone.set(this.InfomationPanel.transform)));
		AttPanel.gameObject.AddComponent<BoxCollider>();

		this.AttSprite = new Dictionary<int, UISprite>();
		this.AttArea = mLayout.setObject(Setting.PlaySupportSelect.InfomationPanel.Attribution.Design.clone.set(this.InfomationPanel.transform));
		// Ten icon slots in two rows of five: i % 5 picks the column and i / 5 the row, so i = 7
		// sits in column 2 of row 1. Sprites in the second row draw one depth higher.
		for (int i=0;i<10;i++) {
			UISprite sprite = mLayout.setSprite(Setting.PlaySupportSelect.InfomationPanel.Attribution.Icon.clone.set(this.AttArea.transform).add(Setting.PlaySupportSelect.InfomationPanel.Attribution.GridX * (int)(i % 5) + Setting.PlaySupportSelect.InfomationPanel.Attribution.GridY * (int)(i / 5)));
			if (i >= 5) {
				sprite.depth += 1;
			}
			this.AttSprite.Add(i*10, sprite);
		}

		// Genre attribute values at indexes 2 to 6 for the current music fill slots in steps of
		// 10, in index order. A value of 25 runs j = 0, 10, 20 and fills three slots, so partial
		// steps round up. With 30 at index 2 and 20 at index 3, slots 0 to 20 get icon 2 and slots
		// 30 and 40 get icon 3.
		int AttPosition = 0;
		for (int i=2;i<=6;i++) {
            for (int j=0;j<mParams.GenreAttribution[Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.genre][i];j+=10) {
				this.AttSprite[AttPosition].spriteName = Setting.Common.AttIconName[i];
				AttPosition += 10;
			}
		}

        // The tower's own character is shown in the information panel, scaled by the layout
        // setting.
        UnitViewModule unit = UnitViewModule.Initialize(null, null, mResource.Tower.chara, 0, null, UnitViewModule.Mode.Line, this.InfomationPanel.transform, Setting.PlaySupportSelect.InfomationPanel.UnitPosition, this.controller, false);
        unit.transform.localScale = Setting.PlaySupportSelect.InfomationPanel.UnitScale;
    }

	protected override void setShow() {
		// Without tower data the page goes back home instead of showing.
		if ( ! mResource.Tower.isSet()) {
			this.controller.backHome();
			return;
		}

		base.setShow();

		this.controller.infomationModule.set("PlayTowerSupportSelect", new string[0]);

        mResource.Instance.Background.setThumb();
    }

	/// <summary>
	/// Undoes the thumbnail and treasure display that setShow and setFrame added to the shared
	/// modules.
	/// </summary>
	public override void setExit() {
        mResource.Instance.Background.unsetThumb();
		this.controller.infomationModule.unsetTreasure();
	}

	protected override void setEnd() {
		base.setEnd();

        // Restores the tower background for the mode that is current when this page closes.
        mResource.Instance.Background.reload(mResource.Mode.mode, BackgroundModule.Mode.Tower);
    }

    /* --------------- */

	public void setFusionList(string id) {
		// Opens the fusion list for a character id. Closing it returns to the selection window
		// through setFusionListReturn, and its entries lead to setFusionDetail or
		// setFusionCharaList.
		WindowController.Init("FusionList", new FusionListWindow(this.gameObject, "setFusionListReturn", "setFusionDetail", "setFusionCharaList", id, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
			WindowController.WindowOption.Show,
		});
	}

	public void setFusionDetail(string id) {
		// Kept so that setFusionCharaReturn can reopen this detail after a character or tuner
		// window closes; the leader id comes from selectData, so a pick must be active.
		this.fusionData = id;
		WindowController.Init("FusionDetail", new FusionInfomationWindow(this.gameObject, "setFusionReturn", "setFusionChara", "setFusionTuner", id, this.selectData.leader.ID, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
			WindowController.WindowOption.Show,
		});
	}

	public void setFusionTuner(string id) {
		// Kept so that setFusionCharaTunerSkillReturn can reopen this tuner window after its skill
		// window closes. Closing the tuner itself goes back to the fusion detail.
		this.fusionSelectTuner = id;
		WindowController.Init("FusionDetail", new TunerInfomationWindow(this.gameObject, "setFusionCharaReturn", "setFusionCharaTunerSkill", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
			WindowController.WindowOption.Show,
		});
	}

	public void setFusionChara(string id) {
		// A new EquipmentData is built from the id and kept for the skill return path. Closing
		// this window goes back to the fusion detail.
		this.fusionSelectData = new EquipmentData(id);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(this.gameObject, "setFusionCharaReturn", "setFusionCharaSkill", null, this.fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
			WindowController.WindowOption.Show,
		});
	}

	public void setFusionCharaList(string id) {
		// Same as setFusionChara, but it is reached from the fusion list, so its close and skill
		// callbacks lead back to the list and not to the detail.
		this.fusionSelectData = new EquipmentData(id);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(this.gameObject, "setFusionListCharaReturn", "setFusionCharaListSkill", null, this.fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
			WindowController.WindowOption.Show,
		});
	}

	protected string fusionSelectSkillData;
	public void setFusionCharaTunerSkill(string id) {
		this.fusionSelectSkillData = id;
		// An empty id shows a notice window in place of a skill. A non-empty id that is not in
		// Setting.Ability.Data opens no window at all.
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setFusionCharaTunerSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
				WindowController.WindowOption.Show,
			});
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "setFusionCharaTunerSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
				WindowController.WindowOption.Show,
			});
		}
	}

	public void setFusionCharaSkill(string id) {
		this.fusionSelectSkillData = id;
		// Same three cases as setFusionCharaTunerSkill; only the return callback differs.
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setFusionCharaSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
				WindowController.WindowOption.Show,
			});
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "setFusionCharaSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
				WindowController.WindowOption.Show,
			});
		}
	}

	public void setFusionCharaListSkill(string id) {
		this.fusionSelectSkillData = id;
		// Same three cases again, returning to the character window that was opened from the
		// fusion list.
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setFusionCharaListSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
				WindowController.WindowOption.Show,
			});
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "setFusionCharaListSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
				WindowController.WindowOption.Show,
			});
		}
	}

	/// <summary>
	/// The return methods rebuild the window the player came from, using the ids stored when that
	/// window opened; the mode argument is not read.
	/// </summary>
	public void setFusionCharaSkillReturn(string mode) {
		this.setFusionChara(this.fusionSelectData.ID);
	}

	public void setFusionCharaTunerSkillReturn(string mode) {
		this.setFusionTuner(this.fusionSelectTuner);
	}

	public void setFusionCharaReturn(string mode) {
		this.setFusionDetail(this.fusionData);
	}

	public void setFusionCharaListSkillReturn(string mode) {
		this.setFusionCharaList(this.fusionSelectData.ID);
	}

	public void setFusionListCharaReturn(string mode) {
		this.setFusionList(this.selectData.leader.ID);
	}

	/// <summary>
	/// Leaving the fusion list runs the selection confirmation coroutine again for the current
	/// pick.
	/// </summary>
	public void setFusionListReturn(string mode) {
		this.setSelect(this.selectData);
	}

	public void setFusionReturn(string mode) {
		this.setFusionList(this.selectData.leader.ID);
	}

    /* --------------- */

	protected string fusionSelectTuner;
	protected EquipmentData fusionSelectData;
    public CharaData selectData;
    /// <summary>
    /// Starts the confirmation for the first candidate in selectList with this id. An empty id does
    /// nothing; an id with no match clears selectData and stops.
    /// </summary>
    public void setSelect(string id) {
		if (string.IsNullOrEmpty(id)) {
			return;
		}
		this.selectData = null;
		foreach(var d in this.selectList) {
			if (d.ID == id) {
				this.selectData = d;
				break;
			}
		}
		if (this.selectData == null) {
			return;
		}

        StartCoroutine(this.setSelectConfimation());
    }
	/// <summary>
	/// Reopens the confirmation for a candidate already known, as used by the return callbacks.
	/// </summary>
	public void setSelect(CharaData selectData) {
		if (selectData == null) {
			return;
		}
		this.selectData = selectData;
		if (this.selectData == null) {
			return;
		}

		StartCoroutine(this.setSelectConfimation());
	}

	protected string fusionData;
	/// <summary>
	/// Closes the tutorial window and waits until the window-exit flag clears, so the new window
	/// does not open while another one is closing.
	/// </summary>
	public System.Collections.IEnumerator setSelectConfimation() {
		mResource.Instance.turoailWindow.Close();
		while(mResource.Status.chk(Setting.Flag.Process.WindowExit)) {yield return null;}

		// Leader experience is adjusted with getSupportExp from the tower character and the
		// leader's max level, and Restruct refreshes the leader before the window reads it.
		this.selectData.leader.exp = CharaData.getSupportExp(this.selectData.leader.exp, mResource.Tower.chara, this.selectData.leader.maxLevel);
		this.selectData.leader.Restruct();

		// Yes and no go to setSelectStart, the skill entry goes to setSkill, and the fusion entry
		// goes to setFusionList.
		WindowController.Init("SelectConfimation", new CharactorInfomationWindow(this.gameObject, "setSelectStart", "setSkill", "setFusionList", this.selectData.leader,
                    new mButton("yes", Localization.Get("Select"), "SubmitIcon"),
                    new mButton("no", Localization.Get("CLOSE"), "CloseIcon")
                ), new WindowController.WindowOption[]{
			WindowController.WindowOption.Show,
		});
	}

	/// <summary>
	/// An empty skill id shows a notice instead of a skill window; either way, closing reopens the
	/// confirmation through setSkillReturn.
	/// </summary>
	public void setSkill(string data) {
		if (string.IsNullOrEmpty(data)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
				WindowController.WindowOption.Show,
			});
		} else {
            WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "setSkillReturn", data, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), new WindowController.WindowOption[]{
				WindowController.WindowOption.Show,
			});
		}
	}

	public void setSkillReturn() {
		this.setSelect(this.selectData);
	}

	public void setSelectStart(string mode) {
		// Any answer other than yes drops the pick and leaves the tower data unchanged.
		if (mode != "yes") {
			this.selectData = null;
			return;
		}

		// Interrupts and input are blocked while the tower data is rewritten. setSelectEnd lifts
		// both blocks; showError lifts only the interrupt block.
		this.isCantInterrupt = true;
		mResource.Instance.Disable(true);
		mResource.Thread.load = this.setSelectProcess(this.selectData);
	}

    /// <summary>
    /// Replaces the tower character's support equipment with the chosen candidate's leader and
    /// writes the list back into the character's data.
    /// </summary>
    public System.Collections.IEnumerator setSelectProcess(CharaData data) {
		try {
			// Support-flagged entries are removed before the new one is added; null slots are
			// skipped.
			for (int i=0;i<mResource.Tower.chara.equipment.Count;i++) {
				if (mResource.Tower.chara.equipment[i] == null) {continue;}
				if (mResource.Tower.chara.equipment[i].isSupport) {
					mResource.Tower.chara.equipment.RemoveAt(i);	
				}
			}

			// The leader becomes a non-leader entry whose parentID is the candidate's id, and
			// Restruct refreshes it before it joins the equipment list.
			data.leader.exp = CharaData.getSupportExp(data.leader.exp, mResource.Tower.chara, this.selectData.leader.maxLevel);
			data.leader.parentID = data.ID;
			data.leader.number = 4;
			data.leader.isLeader = false;
			data.leader.Restruct();
			
			mResource.Tower.chara.equipment.Add(data.leader);
			// The list is serialised under a key built from the one-based slot of the tower's
			// current character, so useChara 0 writes Equipment1.
			mResource.Tower.chara.data["Equipment" + (mResource.Tower.useChara + 1)] = EquipmentData.GetEquipment2String(mResource.Tower.chara.equipment);
			mResource.Tower.chara.Restruct();
		} catch(System.Exception e) {
            // Any failure shows a localised error and stops here; nothing is saved, because only
            // setSelectEnd saves.
            mResource.Thread.main = this.showError(Localization.Get(e.Message));
			yield break;
		}

        // Stops if the page was removed while this ran, and skips saving if an error was raised.
        if ( ! this.isExist()) { yield break; }

        if ( ! this.isError) {
            mResource.Thread.main = this.setSelectEnd();
        }
    }

    public System.Collections.IEnumerator setSelectEnd() {
		// Saves first, then passes on the music, tower and versus-user mode values that level
		// select reads, before that module is loaded.
		mResource.Tower.saveData();

		mResource.Instance.Enable(false);
        mResource.Mode.transfer("MusicID");
		mResource.Mode.transfer("TowerData");
		mResource.Mode.transfer("MusicBaught");
        mResource.Mode.transfer("VSUserID");
        mResource.Mode.transfer("VSUserURI");
        mResource.Mode.transfer("VSUserType");
        mResource.Mode.transfer("VSUserIsDummy");
        mResource.Mode.transfer("VSUserRanking");
        mResource.Mode.transfer("VSUserPartyPoint");
        mResource.Mode.transfer("VSUserExp");

        this.isCantInterrupt = false;
        this.controller.loadModule(ModeData.Mode.Play_Tower_LevelSelect);
		yield break;
    }

    /* --------------- */

	public override void setControl(ModeData.ControlMode mode) {
        // Input is ignored while an animation runs or controls are disabled; only Back is handled,
        // and it returns to the previous module.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
            return;
        }
        
		if (mode == ModeData.ControlMode.None) {return;}

		if (mode == ModeData.ControlMode.Back) {
			this.controller.backModule();
		}
	}

	/// <summary>
	/// Clears the interrupt block so the player can leave, then shows the text in an error window.
	/// </summary>
	protected System.Collections.IEnumerator showError(string text) {
		this.isCantInterrupt = false;
		WindowController.Init("InputError", new ErrorWindow(this.gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), new WindowController.WindowOption[]{
			WindowController.WindowOption.Show,
		});
		yield return null;
	}

    /// <summary>
    /// Builds up to SupportCount candidates: friends first, then other users, with users whose
    /// leader is a starter used only as filler. All of it runs only when tower data is loaded;
    /// otherwise setup goes straight to the end process.
    /// </summary>
    protected override System.Collections.IEnumerator setInit(bool overwrite) {
        try {
			if (mResource.Tower.isSet()) {
				// The shared random source is seeded from the user's seed for these picks, then
				// reseeded at the end from the user ID plus the current UTC date.
				mResource.Random.srand = new System.Random(mResource.User.seed);
				int c = 0;
				this.selectList = new List<CharaData>();

				query = new KiiCorp.Cloud.Storage.KiiQuery();
				query.Limit = Setting.Common.LoadMaxCount;
				KiiWrapperResult result = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "MyList", ModeData.SortMode.None);

				// clause holds Equals tests for the picked friends and notclause the matching
				// NotEquals tests. Both are sized with mUtil.range from the friend count and
				// SupportCount, and the loop stops after SupportCount friends.
				KiiCorp.Cloud.Storage.KiiClause[] clause = new KiiCorp.Cloud.Storage.KiiClause[mUtil.range(result.Count, 0, Setting.InitUserData.SupportCount)];
				KiiCorp.Cloud.Storage.KiiClause[] notclause = new KiiCorp.Cloud.Storage.KiiClause[mUtil.range(result.Count, 0, Setting.InitUserData.SupportCount)];
				if (result.Count > 0) {
					int i=0;
					result.sShuffle();
					foreach(KiiWrapperObject o in result) {
						clause[i] = KiiCorp.Cloud.Storage.KiiClause.Equals("ID", o.GetString("ID"));
						notclause[i++] = KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", o.GetString("ID"));
						if (i >= Setting.InitUserData.SupportCount) {
							break;
						}
					}

                    // Friend rows must not be the guest account hash or this user, must have a
                    // version no newer than this client, and must have an ID among the picked
                    // friends. They come newest first, up to SupportFriendCount.
                    query = new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.And(
						KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)), 
						KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mResource.User.ID), 
						KiiCorp.Cloud.Storage.KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
						KiiCorp.Cloud.Storage.KiiClause.Or(clause)
                    ));

					query.SortByDesc("_modified");
					query.Limit = Setting.InitUserData.SupportFriendCount;
					KiiWrapperResult friendResult = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "SupportFriend", ModeData.SortMode.None);
					foreach(KiiWrapperObject o in friendResult) {
						if (o.GetString("ID") == mResource.User.ID) {
							continue;
						} 

						this.selectList.Add(CharaData.GetCharaDataWithNumber(o).setType(mParams.UserType.Friend));
						c++;
					}
				}

                // When friends leave room, other users are queried with the same filters,
                // excluding the picked friends if there were any.
                if (Setting.InitUserData.SupportCount > c) {
                    if (result.Count > 0) {
                        query = new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.And(
                            KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)), 
                            KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mResource.User.ID),
                            KiiCorp.Cloud.Storage.KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
                            KiiCorp.Cloud.Storage.KiiClause.And(notclause)
                        ));
                    } else {
                        query = new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.And(
                            KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
                            KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mResource.User.ID),
                            KiiCorp.Cloud.Storage.KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion)
                        ));
                    }

					query.SortByDesc("_modified");
					query.Limit = Setting.InitUserData.SupportGetCount;
					KiiWrapperBucket bucket = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep);
					result = bucket.Query(query, "SupportRandom", ModeData.SortMode.None);
					result.sShuffle();
					// The first pass takes users whose leader is not in FirstEquipment. The second
					// pass fills the rest from the same shuffled result with users whose leader is
					// in it. With SupportCount 5 and 2 friends, up to 3 come from the first pass;
					// if it finds only 1, the second pass may add 2.
					foreach(KiiWrapperObject o in result) {
						if (o.GetString("ID") == mResource.User.ID) {
							continue;
						}

						CharaData chara = CharaData.GetCharaDataWithNumber(o).setType(mParams.UserType.Random);
						if (Setting.InitUserData.FirstEquipment.Contains(chara.leader.ID)) {
							continue;
						}

						this.selectList.Add(chara);
						c++;
						if (Setting.InitUserData.SupportCount <= c) {
							break;
						}
					}

					if (Setting.InitUserData.SupportCount > c) {
						foreach(KiiWrapperObject o in result) {
							if (o.GetString("ID") == mResource.User.ID) {
								continue;
							} 

							CharaData chara = CharaData.GetCharaDataWithNumber(o).setType(mParams.UserType.Random);
							if ( ! Setting.InitUserData.FirstEquipment.Contains(chara.leader.ID)) {
								continue;
							}

							this.selectList.Add(chara);
							c++;
							if (Setting.InitUserData.SupportCount <= c) {
								break;
							}
						}
					}
				}
				this.count = c;

				// Every candidate's leader experience is adjusted against the tower character
				// before display.
				foreach(CharaData data in this.selectList) {
                    data.leader.exp = CharaData.getSupportExp(data.leader.exp, mResource.Tower.chara, data.leader.maxLevel);
					data.Restruct();
				}

				// If several entries are support, sdata ends up holding the last one.
				foreach(EquipmentData data in mResource.Tower.chara.equipment) {
					if (data.isSupport) {
						this.sdata = data;
					}
				}

				mResource.Random.srand = new System.Random(UserData.GetSeed(mResource.User.ID + System.DateTime.UtcNow.ToShortDateString()));
			}

			this.setInitEndProcess();
        } catch (System.Exception e) {
            Debug.Log(e.StackTrace);
            mResource.Thread.main = this.Error(Localization.Get(e.Message));
            yield break;
        }

        if ( ! this.isError) {
            mResource.Thread.main = this.setInitEnd(overwrite);
        }
    }
}
