/*
 * Drives the screen for editing the user's active team. Tapping a slot in the unit list either
 * opens a character info window or sends the player to a member, support or ability selection
 * module, passing the context through mResource.Mode keys. Fields remember the chosen unit,
 * ability and fusion entries, so the "Return" callbacks of nested windows can reopen the window
 * before them. Removing an ability, removing a member and renaming the team run as coroutines on
 * mResource.Thread.load with input disabled. The matching End coroutine on mResource.Thread.main
 * turns input back on and refreshes the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Window and list callbacks are passed as method-name strings, so renaming any public handler here
/// also means changing the strings that refer to it.
/// </summary>
public class StatusUnitEditMD : PageModule {
	/// <summary>
	/// The slot entry last chosen in setSelect or setSelect_long; the fusion, skill, change and
	/// remove handlers read its URI, ID, number and flags, so those handlers must run after a
	/// selection.
	/// </summary>
	protected EquipmentData selectData;
	/// <summary>
	/// The ability id shown in the skill window; it is set only for ids found in
	/// Setting.Ability.Data, and the removal texts later look it up there.
	/// </summary>
	protected string selectSkillData;
	protected UnitListModule listModule;
	/// <summary>
	/// An entry built from a fusion id with zeroed extra arguments, kept so the skill windows'
	/// return callbacks can reopen its character window.
	/// </summary>
	protected EquipmentData fusionSelectData;
	protected string fusionSelectSkillData;
	/// <summary>
	/// The fusion id of the detail window, kept so setFusionCharaReturn can rebuild that window.
	/// </summary>
	protected string fusionData;
	/// <summary>
	/// The tuner id, kept so setFusionCharaTunerSkillReturn can reopen the tuner window.
	/// </summary>
	protected string fusionSelectTuner;

	public StatusUnitEditMD() {
	}

	protected override void initData() {
		base.initData(
			"StatusUnitEdit", 
			"IStatus",
			Localization.Get("UnitEditPage"), Localization.Get("UnitPage"), false, ModeData.Mode.Status, false, false, true, false, false, 
			new mDefine[] {}, new mDefine[] {});
	}

	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.StatusUnitEdit.LeftMenu, Setting.StatusUnitEdit.RightMenu);
	}

	protected override void setContents() {
		base.setContents();

		// Tower data is loaded here if absent; setRemoveProcess copies changes into tower teams
		// only when it is set.
		if (!mResource.Tower.isSet()) mResource.Tower = TowerData.loadData();

		// The list reports taps by calling the method named "setSelect" on this object.
		listModule = UnitListModule.Initialize(gameObject,
			"setSelect",
			UnitListModule.Mode.Unit,
			new UnitList(gameObject, "setSelect", UnitList.Mode.Edit, controller, false),
			Setting.Common.ListView,
			Setting.UnitList.Edit.Background,
			Setting.UnitList.Edit.Grid,
			controller.sSequence(),
			new Vector3(400, 100*6.9f, 0),
			contents.transform,
			controller
		);
		listModule.setShow();
	}

	protected override void setShow() {
		base.setShow();
		if (mResource.MainKeyManager != null) {
			mResource.MainKeyManager.on(KeyCode.DownArrow);
			mResource.MainKeyManager.on(KeyCode.DownArrow);
		}

		controller.infomationModule.set("UnitEditPage");

		// The hints shown depend on tutorial flags: outside the tutorial and once "UnitInUnit" is
		// set, "UnitEditInUnit" is shown first. After that, "UnitEditFinishInUnitNonSupport" is
		// shown only when "UnitAddingInUnit" is set and it is not yet set itself.
		if (!TutorialController.isTutorial() && mResource.User.isTutorial("UnitInUnit")) {

			if (!mResource.User.isTutorial("UnitEditInUnit")) {
				mResource.Instance.turoailWindow.set("UnitEditInUnit");
			} else {
				if (mResource.User.isTutorial("UnitAddingInUnit") && !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport")) {
					mResource.Instance.turoailWindow.set("UnitEditFinishInUnitNonSupport");
				}
			}
		}
	}

	public override void setExit() {
		// Leaving the page refreshes the status module's equipment display, so edits made here
		// show there.
		controller.statusModule.updateEquipment();
	}

	/// <summary>
	/// Routes a tap on a slot. An empty entry (data.data null) leads to a selection module. A
	/// filled entry opens the character info window, whose buttons call back setAction, setSkill
	/// and setFusionList.
	/// </summary>
	public void setSelect(EquipmentData data) {
		if (data == null) return;
		if (data.data == null) {
			selectData = null;
			// Slot 4 is the support slot and is always allowed. Other slots must lie in
			// 0..equipCount-1, so with equipCount 3 a tap on slot 3 shows the locked message built
			// from Level2EquipCount(4).
			if (data.number < 0 || (data.number != 4 && data.number >= mResource.User.equipCount)) {
				WindowController.Init("ErrorWindow", new ErrorWindow(
					gameObject,
					"close",
					Localization.Get("Error"), string.Format(Localization.Get("EquipLocMsg"), mParams.Level2EquipCount(data.number+1)),
					new mButton("close", Localization.Get("CLOSE"))
				), WindowController.WindowOption.Show);

				return;
			}

			//マルチサポート選択
			if (data.number == 4) {
				if (TutorialController.isTutorial() || !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport")) {
					mResource.Instance.turoailWindow.Play("UnitEditErrorSuuport");
					return;
				}

				// EquipmentData is cleared because the slot is empty, so the next module gets no
				// unit to replace.
				mResource.Mode.delNow("EquipmentData");
				mResource.Mode.set("UnitSetting", true);
				controller.loadModule(ModeData.Mode.Status_SupportList);
			} else {
				//通常キャラ選択
				mResource.Mode.set("EquipmentNumber", data.number);
				mResource.Mode.delNow("EquipmentData");
				mResource.Mode.set("UnitSetting", true);
				controller.loadModule(ModeData.Mode.Status_MemberSelect_List);
			}
		} else {
			//サポートキャラを選択
			if (data.isSupport) {
				if (TutorialController.isTutorial() || !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport")) {
					mResource.Instance.turoailWindow.Play("UnitEditErrorSuuport");
					return;
				}
				selectData = data;
				
				WindowController.Init("CharactorInfomation", 
					new CharactorInfomationWindow(
						gameObject,
						"setAction",
						"setSkill",
						"setFusionList",
						data,
						new mButton("change", Localization.Get("Exchange")),
						new mButton("remove", Localization.Get("RemoveUnit")),
						new mButton("close", Localization.Get("CLOSE"))
					),
					WindowController.WindowOption.Show
				);

				// The selection is sent as a command only when a command manager exists and the
				// scene is not flagged as receiving commands.
				if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) {
					sendCommand(ModeData.ControlMode.Window, selectData.URI);
				}
				if (!TutorialController.isTutorial() && mResource.User.isTutorial("UnitEditFinishInUnitNonSupport") && !mResource.User.isTutorial("UnitEditFinishInSupport") && !mResource.User.isTutorial("UnitEditFinishInUnitDetail")) {
					mResource.Instance.turoailWindow.set("UnitEditFinishInUnitDetail");
				}
			} else {
				if (data.isLeader) {
					if (TutorialController.isTutorial() || !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport")) {
						mResource.Instance.turoailWindow.Play("UnitEditErrorSuuport");
						return;
					}
				}

				// A leader is always slot 0. A non-leader arriving with number 0, as setCommand
				// builds it, gets its slot index by scanning the active team for a matching URI
				// that is neither leader nor support; the last match wins, e.g. team [leader, B,
				// C] with C gives 2.
				if (data.isLeader && data.number != 0) {
					data.number = 0;
				} else if (!data.isLeader && data.number == 0) {
					int i = 0;
					foreach(EquipmentData tGD in mResource.User.chara.equipment) {
						if (data.URI == tGD.URI && !tGD.isLeader && !tGD.isSupport) {
							data.number = i;
						}
						++i;
					}
				}

				selectData = data;

				WindowController.Init("CharactorInfomation", 
					new CharactorInfomationWindow(
						gameObject,
						"setAction",
						"setSkill",
						"setFusionList",
						data,
						new mButton("change", Localization.Get("Exchange")),
						new mButton("remove", Localization.Get("RemoveUnit")),
						new mButton("close", Localization.Get("CLOSE"))
					),
					WindowController.WindowOption.Show
				);

				if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) {
					sendCommand(ModeData.ControlMode.Window, selectData.URI);
				}
				if (!TutorialController.isTutorial() && mResource.User.isTutorial("UnitEditInUnit") && !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport") && !mResource.User.isTutorial("UnitEditInUnitDetail")) {
					mResource.Instance.turoailWindow.set("UnitEditInUnitDetail");
				}
			}
		}
	}

	/// <summary>
	/// Follows the same routing as setSelect but plays a click and, for filled slots, goes straight
	/// to the change module instead of the info window. It stops early at the tutorial stages
	/// checked below.
	/// </summary>
	public void setSelect_long(EquipmentData data) {
		if (data == null) return;

		mResource.Audio.audioPlay(controller.sClickMain());
		if (data.data == null) {
			selectData = null;
			if (data.number < 0 || (data.number != 4 && data.number >= mResource.User.equipCount)) {
				WindowController.Init("ErrorWindow", new ErrorWindow(
					gameObject,
					"close",
					Localization.Get("Error"), string.Format(Localization.Get("EquipLocMsg"), mParams.Level2EquipCount(data.number+1)),
					new mButton("close", Localization.Get("CLOSE"))
				), WindowController.WindowOption.Show);

				return;
			}

			//マルチサポート選択
			if (data.number == 4) {
				if (TutorialController.isTutorial() || !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport")) {
					mResource.Instance.turoailWindow.Play("UnitEditErrorSuuport");
					return;
				}

				mResource.Mode.delNow("EquipmentData");
				mResource.Mode.set("UnitSetting", true);
				controller.loadModule(ModeData.Mode.Status_SupportList);
			} else {
				//通常キャラ選択
				mResource.Mode.set("EquipmentNumber", data.number);
				mResource.Mode.delNow("EquipmentData");
				mResource.Mode.set("UnitSetting", true);
				controller.loadModule(ModeData.Mode.Status_MemberSelect_List);
			}
		} else {
			//サポートキャラを選択
			if (data.isSupport) {
				if (TutorialController.isTutorial() || !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport")) {
					mResource.Instance.turoailWindow.Play("UnitEditErrorSuuport");
					return;
				}
				selectData = data;

				// At this tutorial stage the support entry is only recorded and nothing is opened.
				if (!TutorialController.isTutorial() && mResource.User.isTutorial("UnitEditFinishInUnitNonSupport") && !mResource.User.isTutorial("UnitEditFinishInSupport")) {
					return;
				}

				// A support change passes the unit's ID and exp, while a member change passes its
				// URI and slot number.
				mResource.Mode.set("EquipmentData", selectData.ID);
				mResource.Mode.set("EquipmentExp", selectData.exp);
				mResource.Mode.set("UnitSetting", true);
				controller.loadModule(ModeData.Mode.Status_SupportList);
			} else {
				if (data.isLeader) {
					if (TutorialController.isTutorial() || !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport")) {
						mResource.Instance.turoailWindow.Play("UnitEditErrorSuuport");
						return;
					}
				}

				if (data.isLeader && data.number != 0) {
					data.number = 0;
				} else if (!data.isLeader && data.number == 0) {
					int i = 0;
					foreach(EquipmentData tGD in mResource.User.chara.equipment) {
						if (data.URI == tGD.URI && !tGD.isLeader && !tGD.isSupport) {
							data.number = i;
						}
						++i;
					}
				}

				selectData = data;

				if (!TutorialController.isTutorial() && mResource.User.isTutorial("UnitEditInUnit") && !mResource.User.isTutorial("UnitEditFinishInUnitNonSupport")) {
					return;
				}

				mResource.Mode.set("EquipmentData", selectData.URI);
				mResource.Mode.set("EquipmentNumber", data.number);
				mResource.Mode.set("UnitSetting", true);
				controller.loadModule(ModeData.Mode.Status_MemberSelect_List);
			}
		}
	}

	/// <summary>
	/// Starts the chain of fusion windows for the given id. Each nested window's back button calls
	/// a Return handler that rebuilds the window before it from the stored fields.
	/// </summary>
	public void setFusionList(string id) {
		WindowController.Init("FusionList", 
			new FusionListWindow(
				gameObject,
				"setFusionListReturn",
				"setFusionDetail",
				"setFusionCharaList",
				id,
				new mButton("close", Localization.Get("Back"), "BackIcon")
			),
			WindowController.WindowOption.Show
		);
	}

	/// <summary>
	/// Needs selectData set, because the detail window is built with the selected unit's ID next to
	/// the fusion id.
	/// </summary>
	public void setFusionDetail(string id) {
		fusionData = id;
		WindowController.Init("FusionDetail", 
			new FusionInfomationWindow(
				gameObject,
				"setFusionReturn",
				"setFusionChara",
				"setFusionTuner",
				id,
				selectData.ID,
				new mButton("close", Localization.Get("Back"), "BackIcon")
			),
			WindowController.WindowOption.Show
		);
	}

	public void setFusionTuner(string id) {
		fusionSelectTuner = id;
		WindowController.Init("FusionDetail", 
			new TunerInfomationWindow(
				gameObject,
				"setFusionCharaReturn",
				"setFusionCharaTunerSkill",
				id,
				0,
				false,
				new mButton("close", Localization.Get("Back"), "BackIcon")
			),
			WindowController.WindowOption.Show
		);
	}

	public void setFusionChara(string id) {
		// A fusion character is shown from a new entry built from its id alone, not from the
		// user's own units.
		fusionSelectData = new EquipmentData(id, 0, 0);
		WindowController.Init("CharactorInfomation", 
			new CharactorInfomationWindow(
				gameObject,
				"setFusionCharaReturn",
				"setFusionCharaSkill",
				null,
				fusionSelectData,
				new mButton("close", Localization.Get("Back"), "BackIcon")
			),
			WindowController.WindowOption.Show
		);
	}

	public void setFusionCharaList(string id) {
		fusionSelectData = new EquipmentData(id, 0, 0);
		WindowController.Init("CharactorInfomation", 
			new CharactorInfomationWindow(
				gameObject,
				"setFusionListCharaReturn",
				"setFusionCharaListSkill",
				null,
				fusionSelectData,
				new mButton("close", Localization.Get("Back"), "BackIcon")
			),
			WindowController.WindowOption.Show
		);
	}

	public void setFusionCharaTunerSkill(string id) {
		fusionSelectSkillData = id;
		// An empty skill id shows the "AbilityNewSet" info, a known id shows its skill window, and
		// an unknown non-empty id opens nothing.
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", 
				new InfomationWindow(
					gameObject,
					"setFusionCharaTunerSkillReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"), 
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", 
				new SkillInfomationWindow(
					gameObject,
					"setFusionCharaTunerSkillReturn",
					id,
					0,
					false,
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	public void setFusionCharaSkill(string id) {
		fusionSelectSkillData = id;
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", 
				new InfomationWindow(
					gameObject,
					"setFusionCharaSkillReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"), 
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", 
				new SkillInfomationWindow(
					gameObject,
					"setFusionCharaSkillReturn",
					id,
					0,
					false,
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	public void setFusionCharaListSkill(string id) {
		fusionSelectSkillData = id;
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", 
				new InfomationWindow(
					gameObject,
					"setFusionCharaListSkillReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"), 
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", 
				new SkillInfomationWindow(
					gameObject,
					"setFusionCharaListSkillReturn",
					id,
					0,
					false,
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	/// <summary>
	/// The return handlers below reopen the previous window from the fields their forward handlers
	/// stored, so they rely on those forward handlers having run first.
	/// </summary>
	public void setFusionCharaSkillReturn(string mode) {
		setFusionChara(fusionSelectData.ID);
	}

	public void setFusionCharaTunerSkillReturn(string mode) {
		setFusionTuner(fusionSelectTuner);
	}

	public void setFusionCharaReturn(string mode) {
		setFusionDetail(fusionData);
	}

	public void setFusionCharaListSkillReturn(string mode) {
		setFusionCharaList(fusionSelectData.ID);
	}

	public void setFusionListCharaReturn(string mode) {
		setFusionList(selectData.ID);
	}

	/// <summary>
	/// Going back from the fusion list calls setSelect again, which rebuilds the info window and
	/// may resend the selection command.
	/// </summary>
	public void setFusionListReturn(string mode) {
		setSelect(selectData);
	}

	public void setFusionReturn(string mode) {
		setFusionList(selectData.ID);
	}

	/// <summary>
	/// An empty id marks an empty ability slot. It clears AbilityData and hands the unit's URI,
	/// group and attribution to the ability selection module. A known id opens its skill window
	/// with change and remove buttons, using AbilityNumber from Mode (-1 when unset).
	/// </summary>
	public void setSkill(string id) {
		if (string.IsNullOrEmpty(id)) {
			selectSkillData = null;
			mResource.Mode.delNow("AbilityData");
			mResource.Mode.set("EquipmentData", selectData.URI);
			mResource.Mode.set("EquipmentGroupID", selectData.groupID);
			mResource.Mode.set("EquipmentAttribution", (int)selectData.attribution);
			mResource.Mode.set("UnitSetting", true);
			controller.loadModule(ModeData.Mode.Status_AbilitySelect);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			selectSkillData = id;

			WindowController.Init("CharactorInfomation", 
				new SkillInfomationWindow(
					gameObject,
					"setSkillAction",
					id,
					mResource.Mode.now<int>("AbilityNumber", -1),
					selectData.isSupport,
					new mButton("change", Localization.Get("Exchange")),
					new mButton("remove", Localization.Get("RemoveSkill")),
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);

			if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) {
				sendCommand(ModeData.ControlMode.SubWindow, selectSkillData);
			}
		}
	}

	/// <summary>
	/// Any button other than change or remove goes back to the character info window of selectData.
	/// </summary>
	public void setSkillAction(string mode) {
		if (mode == "change") {
			setSkillChange();
		} else if (mode == "remove") {
			setSkillRemove();
		} else {
			WindowController.Init("CharactorInfomation", 
				new CharactorInfomationWindow(
					gameObject,
					"setAction",
					"setSkill",
					"setFusionList",
					selectData,
					new mButton("change", Localization.Get("Exchange")),
					new mButton("remove", Localization.Get("RemoveUnit")),
					new mButton("close", Localization.Get("CLOSE"))
				),
				WindowController.WindowOption.Show
			);

			if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) {
				sendCommand(ModeData.ControlMode.Window, selectData.URI);
			}
		}
	}

	public void setRemoveConfimation(string mode) {
		if (mode != "submit") return;

		// Removal costs one prizm from paid plus free stock: with 0 and 0 the total is -1, so the
		// shop window opens instead.
		if (mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0) {
			WindowController.Init("ItemWindow", 
				new PrizmWindow(
					gameObject,
					"boughtPrizm",
					Localization.Get("PrizmList"),
					Localization.Get("PrizmEmpty"), 
					new mButton("close", Localization.Get("CANCEL")),
					new mButton("bought", Localization.Get("BOUGHT"))
				),
				WindowController.WindowOption.Show
			);
			return;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		isCantInterrupt = true;
		mResource.Instance.Disable(true);
		// The arguments take 1 prizm and 0 remover items; input stays disabled until setRemoveEnd
		// or an error.
		mResource.Thread.load = setRemoveProcess(1, 0);
	}

	public void boughtPrizm(string mode) {
		// Every button except close shows the bought-prizm info window.
		if (mode != "close") {
			WindowController.Init("InfomationWindow", 
				new InfomationWindow(
					gameObject,
					"setRemove",
					Localization.Get("Infomation"),
					Localization.Get("PrizmBought"), 
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	public void setSkillRemove() {
		WindowController.Init("RemoveConfimation",
			new PayPrizmWindow(
				gameObject,
				"setRemoveConfimation", 
				Localization.Get("Confimation"),
				string.Format(
						Localization.Get("SkillRemoveConfimation"),
						Setting.Ability.Data[selectSkillData].text.name
					 ),
				new mButton("submit", Localization.Get("RemoveSkill"), "SubmitIcon"),
				new mButton("cancel", Localization.Get("CANCEL"), "CloseIcon")
			),
			WindowController.WindowOption.Show
		);
	}

	/// <summary>
	/// Removes the selected ability from a fresh copy of the unit and saves it. A copy is then
	/// written into every team that holds the unit's URI, and into tower teams if loaded, before
	/// charging prizm. Any exception rolls the user data back.
	/// </summary>
	IEnumerator setRemoveProcess(int reducePrizm, int reduceRemover) {
		try {
			// The unit is reloaded by URI and edited as a fresh copy, not the selectData instance
			// shown in the windows.
			KiiWrapperObject source = EquipmentData.getObject(selectData.URI, KiiWrapper.SaveLevel.UnSaveAndKeep);
			EquipmentData tmp = new EquipmentData(source, 0);
			// The ability index comes from Mode AbilityNumber (-1 when unset); any exception here
			// reaches the catch, which rolls the user data back.
			tmp.abilityOrigin.RemoveAt(mResource.Mode.now<int>("AbilityNumber", -1));
			tmp.updateAbilityData();
			tmp.Update(KiiWrapper.SaveLevel.Save);

			for (int i = 0; i < mResource.User.charaData.Count; i++) {
				if (mResource.User.charaData[i].equipment == null || mResource.User.charaData[i].equipment.Count < 1) continue;
				// The map from URI to index is built per team; Dictionary.Add throws on a URI
				// repeated within one team, which also ends in the rollback.
				Dictionary<string, int> setList = new Dictionary<string, int>();
				for (int j = 0; j < mResource.User.charaData[i].equipment.Count; j++) {
					setList.Add(mResource.User.charaData[i].equipment[j].URI, j);
				}
				if (setList.ContainsKey(selectData.URI)) {
					var number = mResource.User.charaData[i].equipment[setList[selectData.URI]].number;
					// Each team gets its own copy built from the saved object, carrying the slot
					// number already in that team.
					mResource.User.charaData[i].equipment[setList[selectData.URI]] = new EquipmentData(source, number);

					// The team string goes into both the team object and the user meta under a
					// 1-based key, e.g. team index 0 writes "Equipment1".
					mResource.User.charaData[i].data["Equipment" + (i + 1)] = 
					mResource.User.meta["Equipment" + (i + 1)] =
						EquipmentData.GetEquipment2String(mResource.User.charaData[i].equipment);
					mResource.User.charaData[i].Update();
				}
			}

			// Tower teams are changed only in memory here; setRemoveEnd writes them with saveData.
			if (mResource.Tower.isSet()) {
				for (int i = 0; i < mResource.Tower.charaData.Count; i++) {
					bool chkSave = false;
					for (int j = 0; j < mResource.Tower.charaData[i].equipment.Count; j++) {
						if (tmp.URI == mResource.Tower.charaData[i].equipment[j].URI) {
							chkSave = true;
							mResource.Tower.charaData[i].equipment[j] = new EquipmentData(source, mResource.Tower.charaData[i].equipment[j].number);
						}
					}
					if (chkSave) {
						mResource.Tower.chara.data["Equipment" + (i + 1)] = EquipmentData.GetEquipment2String(mResource.Tower.charaData[i].equipment);
					}
				}
			}


			int charge = 0;
			// Prizm, last-paid time and remover count change only when a cost is given; the call
			// from setRemoveConfimation takes 1 prizm and leaves abilityRemove as is.
			if (reducePrizm > 0 || reduceRemover > 0) {
				charge = mResource.User.redPrizm(reducePrizm);
				mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
				mResource.User.abilityRemove = mResource.User.abilityRemove - reduceRemover;
			}
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		} catch (System.Exception e) {
			mResource.User.Reburt();
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if (!isExist()) yield break;

		if (!isError) {
			mResource.Thread.main = setRemoveEnd();
		}
	}

	public IEnumerator setRemoveEnd() {
		if (mResource.Tower.isSet()) mResource.Tower.saveData();
		// The "Removed" flag is left in Mode for other modules to read.
		mResource.Mode.set("Removed", 1);

		isCantInterrupt = false;
		mResource.Audio.audioPlay(controller.sRemove());
		mResource.Instance.Enable(false);
		WindowController.Init("InfomationWindow", new InfomationWindow(
				gameObject,
				"setRemoveEndConfimation",
				Localization.Get("Infomation"),
				string.Format(
					Localization.Get("SkillRemoved"),
					Setting.Ability.Data[selectSkillData].text.name
				 ), 
				new mButton("close", Localization.Get("CLOSE"))
			),
			WindowController.WindowOption.SoundMute, WindowController.WindowOption.Show
		);
		yield break;
	}

	public void setRemoveEndConfimation(string mode) {
		mResource.Mode.set("UnitSetting", true);
		// The page reloads with UnitSetting set, so the list is rebuilt from the saved data.
		controller.reloadModule();
	}

	/// <summary>
	/// Passes the current ability id along with the unit's URI, group and attribution, so the
	/// ability selection module knows what to replace.
	/// </summary>
	public void setSkillChange() {
		mResource.Mode.set("AbilityData", selectSkillData);
		mResource.Mode.set("EquipmentData", selectData.URI);
		mResource.Mode.set("EquipmentGroupID", selectData.groupID);
		mResource.Mode.set("EquipmentAttribution", (int)selectData.attribution);
		mResource.Mode.set("UnitSetting", true);

		controller.loadModule(ModeData.Mode.Status_AbilitySelect);
	}

	public void setAction(string mode) {
		if (mode == "change") {
			setChange(selectData.number);
		}
		if (mode == "remove") {
			setOut(selectData.number);
		}
	}

	public override void setControl(ModeData.ControlMode mode) {
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		switch (mode) {
			case ModeData.ControlMode.None: return;
			case ModeData.ControlMode.Back:
				controller.backModule();
			break;
		}
	}

	public void setChange(int number) {
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		// The upper bound here allows number == equipCount, e.g. slots 0..3 and 4 with equipCount
		// 3.
		if (number < 0 || (number != 4 && number > mResource.User.equipCount)) return;

		// MultiSupportサポート選択
		if (number == 4) {
			mResource.Mode.set("EquipmentData", selectData.ID);
			mResource.Mode.set("EquipmentExp", selectData.exp);
			mResource.Mode.set("UnitSetting", true);
			controller.loadModule(ModeData.Mode.Status_SupportList);
		} else {
		// 通常キャラ選択
			mResource.Mode.set("EquipmentData", selectData.URI);
			mResource.Mode.set("EquipmentNumber", number);
			mResource.Mode.set("UnitSetting", true);
			controller.loadModule(ModeData.Mode.Status_MemberSelect_List);
		}
	}

	public void setOut(int number) {
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		// Slot 0 is rejected, so the leader, whom setSelect always sets to 0, can't be removed.
		if (number < 1 || (number != 4 && number > mResource.User.equipCount)) return;

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		isCantInterrupt = true;
		mResource.Instance.Disable(false);
		mResource.Thread.load = setOutCalc(number);
	}

	IEnumerator setOutCalc(int number) {
		try {
			KiiWrapperObject source = mResource.User.chara.data;

			// Slot 4 removes the support entries, while other numbers are used directly as the
			// list index that setSelect resolved.
			if (number == 4) {
				// サポート削除
				for (int i = 0; i < mResource.User.chara.equipment.Count; i++) {
					if (mResource.User.chara.equipment[i].isSupport) mResource.User.chara.equipment.RemoveAt(i);
				}
			} else {
				// パーティ削除
				mResource.User.chara.equipment.RemoveAt(number);
			}

			// The changed team is saved under the active team's 1-based key, e.g. useChara 0
			// writes "Equipment1" in both the team data and the meta.
			source["Equipment" + (mResource.User.useChara + 1)] = 
			mResource.User.meta["Equipment" + (mResource.User.useChara + 1)] =
				EquipmentData.GetEquipment2String(mResource.User.chara.equipment);

			mResource.User.chara.Update();
			mResource.User.UpdateMeta(KiiWrapper.SaveLevel.UnSaveAndKeep);
		} catch(System.Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if (!isExist()) yield break;

		if (!isError) {
			mResource.Thread.main = setOutEnd();
		}
	}

	IEnumerator setOutEnd() {
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		// The list is refreshed only after the save succeeds; on error the old view stays.
		listModule.setUpdate();
		yield break;
	}

	public void setRename(string name) {
		// Opens a text input prefilled with the current team name; its callback setUnitName checks
		// the entry.
		WindowController.Init("UnitNameEdit", 
			new TextWindow(
				gameObject,
				"setUnitName",
				Setting.StatusUnitEdit.FormList["Name"],
				Setting.StatusUnitEdit.FormList["Name"].title,
				Setting.StatusUnitEdit.FormList["Name"].infomation, 
				mResource.User.chara.name,
				new mButton("close", Localization.Get("OK")),
				new mButton("close", Localization.Get("CLOSE"))
			),
			WindowController.WindowOption.Show
		);
	}

	public void setUnitName(string name) {
		// An unchanged or empty name is dropped silently. Lengths outside 2..8 are rejected, e.g.
		// "A" is refused and "Alpha" passes. Then the NG-word check and a network check run before
		// saving.
		if (name == mResource.User.chara.name) return;
		if (string.IsNullOrEmpty(name)) {
			return;
		}
		if (name.Length < 2 || name.Length > 8) {
			mResource.Thread.main = showError("InputInvalid");
			return;
		}

		if (!string.IsNullOrEmpty(mUtil.NGWordCheck(name))) {
			mResource.Thread.main = showError(string.Format(Localization.Get("NGWordUserName"), mUtil.NGWordCheck(name)));
			return;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		isCantInterrupt = true;
		mResource.Instance.Disable(true);
		mResource.Thread.load = setUnitNameProcess(name);
	}

	public IEnumerator setUnitNameProcess(string name)
	{
		try
		{
			KiiWrapperObject source = mResource.User.chara.data;

			// The name is stored under "EquipmentName" plus the 1-based active team index, e.g.
			// "EquipmentName1" for useChara 0.
			source["EquipmentName" + (mResource.User.useChara + 1)] = 
			mResource.User.meta["EquipmentName" + (mResource.User.useChara + 1)] =
				name;

			mResource.User.chara.Update();
			mResource.User.UpdateMeta(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch(System.Exception e)
		{
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
        
		if (!isExist()) yield break;

		if (!isError) {
			mResource.Thread.main = setUnitNameEnd();
		}
	}

	public IEnumerator setUnitNameEnd()
	{
		isCantInterrupt = false;
		mResource.Instance.Enable(false);
		listModule.setRename(mResource.User.chara.name);
		WindowController.Init("InfomationWindow", new InfomationWindow(
			gameObject,
			"close",
			Localization.Get("Infomation"),
			string.Format(
				Localization.Get("UnitNameChanged"),
				mResource.User.chara.name
				),
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
		),WindowController.WindowOption.Show);
		yield break;
	}

	/// <summary>
	/// Received commands are ignored until setContents has built the list. A Window command replays
	/// setSelect with a unit loaded by URI and slot 0, so setSelect resolves the real slot. A
	/// SubWindow command replays setSkill, and any other command goes to the list.
	/// </summary>
	public override void setCommand(mCommandManager.Command command) {
		if (null == listModule) return;

		if (command.controlCommand == ModeData.ControlMode.Window && command.data.ContainsKey("_Value")) {
			setSelect(new EquipmentData(
				EquipmentData.getObject((string)command.data["_Value"], KiiWrapper.SaveLevel.UnSaveAndKeep), 0));
		} else if (command.controlCommand == ModeData.ControlMode.SubWindow && command.data.ContainsKey("_Value")) {
			setSkill((string)command.data["_Value"]);
		} else {
			listModule.setCommand(command);
		}
	}

	protected override IEnumerator setInit(bool overwrite) {
		try {
			setInitEndProcess();
		} catch(System.Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if (!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}

	/// <summary>
	/// Clears isCantInterrupt before showing the error window, so input is not left blocked by an
	/// earlier step.
	/// </summary>
	protected IEnumerator showError(string text) {
		isCantInterrupt = false;
		WindowController.Init("InputError",
			new ErrorWindow(
				gameObject,
				"close",
				Localization.Get("ERROR"),
				Localization.Get(text),
				new mButton("Close", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show
		);
		yield return null;
	}
}
