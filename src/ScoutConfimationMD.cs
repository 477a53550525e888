/*
 * Runs the confirmation page for scouting on one map. The pay phase shows the candidates and the
 * ticket, gold or prizm buttons, charges the player and draws the scouted characters. The pick
 * phase then lets the player recruit one, or in multi mode exactly six, which are saved to the
 * user's EquipmentList bucket. The phases hand state over through mode data keys: MapData and
 * MapDataURI come in, scoutProcessEnd writes SelectList, MultiMode and MultiList, and setSelectEnd
 * deletes them. Slow steps are coroutines assigned to mResource.Thread.main or .load, each queuing
 * the next only when no error was raised. Whether SelectList is present decides, in setFrame,
 * setContents, setShow and setButton, which phase is built.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using System.Collections;
using System.Collections.Generic;

public class ScoutConfimationMD : PageModule {
	/// <summary>
	/// Key into Setting.Map.Data, read from mode data in chkInit; nearly every map lookup in this
	/// class indexes with it.
	/// </summary>
	public string data;
	/// <summary>
	/// Candidate pools for the pay phase, filled in setInit either from the map's fixed lists or
	/// generated from its drop type and levels.
	/// </summary>
	protected List<string> rareCharaList;
	protected List<string> normalCharaList;
	protected ScoutListModule listModule;
	/// <summary>
	/// Multiplier for the prizm price: 1 after setGold, setTicket or setPrizm, and
	/// Setting.Main.MultiScoutCount after setMultiPrizm. setPrizmConfimation reads it to choose
	/// between a single and a multi scout.
	/// </summary>
	public int multiPrice = 1;
	/// <summary>
	/// Number of objects already in the user's EquipmentList bucket, counted in setInit and checked
	/// against maxEquipment before each scout.
	/// </summary>
	public int count;
	/// <summary>
	/// True when the MapDataURI object has Type 9 and MapMode is not positive; it swaps the pay
	/// buttons for a single ticket button and changes the remove texts.
	/// </summary>
	public bool hasTicket;
	/// <summary>
	/// Set just before setSelectProcess runs so that showError re-enables the page instead of
	/// fading the black overlay out.
	/// </summary>
	public bool isLastProcess;
	public int ticketCount;
	/// <summary>
	/// Full-screen overlay created inactive in setContents; scoutStart fades it in to cover the
	/// draw and setFade fades it out again.
	/// </summary>
	public UIPanel blackOut;
	/// <summary>
	/// Equipment ID picked in single mode; it feeds the level calculation, the recruit window and
	/// the success message.
	/// </summary>
	public string selectData;
	/// <summary>
	/// Character last tapped in multi mode; setData adds it to or removes it from mSelectData.
	/// </summary>
	public EquipmentData eData;
	/// <summary>
	/// Characters currently chosen in multi mode, matched by URI; the submit button is only enabled
	/// once it holds six.
	/// </summary>
	public List<EquipmentData> mSelectData;
	/// <summary>
	/// Entries of the form "ID_index", so two draws of the same ID stay distinct; written back to
	/// MultiList whenever the choice changes.
	/// </summary>
	public List<string> setList;
	/// <summary>
	/// IDs drawn by scoutProcess, stored as comma-joined SelectList so the pick phase survives a
	/// reload.
	/// </summary>
	public List<string> selectList;
	public List<string> rareList;
	public List<string> normalList;
	public ScrollListModule list;
	protected EffectController<Fade> bgmFade;
	protected GenericButton submitButton;
	protected GenericButton removeButton;
	protected MovieTexModule movie;
	protected MovieTexModule rareMovie;
	/// <summary>
	/// Set when any drawn character is rare and never reset in this class; setFade plays the rare
	/// movie only when it is true.
	/// </summary>
	protected bool isRareInclude;
	protected UnitViewModule unitView;
	/// <summary>
	/// Fusion window state: these remember the last IDs shown so that the *Return callbacks can
	/// reopen the parent window.
	/// </summary>
	protected EquipmentData fusionSelectData;
	protected string fusionSelectSkillData;
	protected string fusionData;
	protected string fusionSelectTuner;

	/// <summary>
	/// Registers this page with the base class under ModeData.Mode.Scout with a localized title;
	/// the flags are passed through unchanged.
	/// </summary>
	protected override void initData() {
		base.initData(
			"ScoutConfimation",
			"IScout",
			Localization.Get("ScoutConfimationPage"),
			string.Empty,
			false,
			ModeData.Mode.Scout,
			false,
			false,
			true,
			false,
			false
		);
	}

	protected override bool chkInit () {
		// Without a map key no Setting.Map.Data lookup can work, so an error task is queued and
		// initialisation stops here.
		if (string.IsNullOrEmpty(mResource.Mode.get<string>("MapData", string.Empty))) {
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}
		data = mResource.Mode.get<string>("MapData", string.Empty);
		return base.chkInit();
	}

	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(string.Empty);
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.ScoutConfimation.LeftMenu, Setting.ScoutConfimation.RightMenu);
		// A SelectList means the scout has already been paid for, so Back, Edit, the footer and
		// scouting are locked until setSelectMove releases them after a character is recruited.
		if (mResource.Mode.isGetNow("SelectList")) {
			controlModule.setState(ModeData.ControlMode.Back, false);
			controlModule.setState(ModeData.ControlMode.Edit, false);
			controller.footerModule.setAllDisable();
			controller.nowPage.isPushCancel = true;
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
		}
	}

	protected override void setContents() {
		base.setContents();
		if (mResource.Mode.isGetNow("SelectList")) {
			// Multi pick phase; scoutProcessEnd sets MultiMode to 1 only when more than one scout
			// was drawn.
			if(mResource.Mode.isGetNow("MultiMode") && mResource.Mode.now<int>("MultiMode", 0) > 0) {
				controlModule.setState(ModeData.ControlMode.Remove, false);
				controller.infomationModule.sub(Setting.Map.Data[data].text.name);
				// An empty SelectList still splits into one empty entry, so the list is never null
				// here.
				selectList = new List<string>(mResource.Mode.now<string>("SelectList", string.Empty).Split(new char[]{ ',' }));
				if (!string.IsNullOrEmpty(mResource.Mode.now<string>("MultiList", string.Empty))) {
					// MultiList starts as every drawn entry with its index (see scoutProcessEnd),
					// so all draws begin selected, and setData rewrites it on every toggle.
					setList = new List<string>(mResource.Mode.now<string>("MultiList", string.Empty).Split(new char[]{ ',' }));
				} else {
					setList = new List<string>();
				}
				mSelectData = new List<EquipmentData>();
				foreach (string tmp in setList) {
					if (string.IsNullOrEmpty(tmp)) {
						continue;
					}
					// Inside this loop data is the local split, not the map key: "abc_2" yields ID
					// "abc", and the whole token "abc_2" becomes the URI that setData compares.
					string[] data = tmp.Split(new char[]{ '_' });
					mSelectData.Add(new EquipmentData(data[0], tmp, 0, 0));
				}
				list = ScrollListModule.Initialize(
					ID,
					ScrollListModule.Type.ScoutCharaMultiList,
					gameObject,
					"setSelect",
					Setting.StatusFusionMaterialSelect.GridView,
					contents.transform,
					new Vector3(400, 550, 0f),
					controller,
					true
				);
				rareList = new List<string>();
				foreach (string tmp in selectList) {
					// A map with fixed rare data classifies by membership; otherwise
					// Setting.Equipment.isRare decides from the map's rareLevel and the scout drop
					// bounds.
					if (Setting.Map.Data[data].map.isGetRareData) {
						if (Setting.Map.Data[data].map.rareData.Contains(tmp)) {
							rareList.Add(tmp);
						}
					} else {
						if (Setting.Equipment.isRare(tmp, Setting.Map.Data[data].map.rareLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper)) {
							rareList.Add(tmp);
						}
					}
				}
				// rareList is built only from selectList entries, so any rare entry sets the flag.
				foreach (string tmp in rareList) {
					if (selectList.Contains(tmp)) {
						isRareInclude = true;
					}
				}
				list.add(
					selectList,
					rareList,
					setList
				);
				unitView = UnitViewModule.Initialize(
					gameObject,
					"setSelect",
					mSelectData,
					contents.transform,
					new Vector3(260, 905, 0f),
					controller
				);
				unitView.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				// setButton swaps the remove button for a submit button; the block below enables
				// it only once six characters are chosen.
				setButton();
				if (submitButton != null) {
					if (mSelectData.Count >= 6) {
						submitButton.setDisable(false);
						submitButton.setLight();
					} else {
						submitButton.disableLight();
						submitButton.setDisable(true);
					}
				}
			} else {
				// Single pick phase: the same rare classification, but a plain scroll list with no
				// chosen-unit view.
				controlModule.setState(ModeData.ControlMode.Remove, false);
				controller.infomationModule.sub(Setting.Map.Data[data].text.name);
				selectList = new List<string>(mResource.Mode.now<string>("SelectList", string.Empty).Split(new char[]{ ',' }));
				list = ScrollListModule.Initialize(
					ID,
					ScrollListModule.Type.ScoutCharaList,
					gameObject,
					"setSelect",
					Setting.Common.ScrollView,
					contents.transform,
					new Vector3(400, 640, 0f),
					controller,
					true
				);
				rareList = new List<string>();
				foreach (string tmp in selectList) {
					if (Setting.Map.Data[data].map.isGetRareData) {
						if (Setting.Map.Data[data].map.rareData.Contains(tmp)) {
							rareList.Add(tmp);
						}
					} else {
						if (Setting.Equipment.isRare(tmp, Setting.Map.Data[data].map.rareLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper)) {
							rareList.Add(tmp);
						}
					}
				}
				foreach (string tmp in rareList) {
					if (selectList.Contains(tmp)) {
						isRareInclude = true;
					}
				}
				list.add(
					selectList,
					rareList
				);
			}
		} else {
			// Pay phase: the candidate list opens the equipment list page through setCharaSelect.
			controller.infomationModule.sub(Setting.Map.Data[data].text.name);
			listModule = ScoutListModule.Initialize(
				gameObject,
				"setCharaSelect",
				new ScoutList(
					controller,
					gameObject,
					rareCharaList.Count > 0 ? rareCharaList : normalCharaList
				),
				Setting.Common.ListView,
				Setting.ScoutList.Background,
				Setting.ScoutList.Grid,
				controller.sSequence(),
				new Vector3(400, 690, 0f),
				contents.transform,
				controller
			);
			// A ticket replaces the gold and prizm buttons completely, so a ticket scout cannot
			// also be paid for with currency.
			if (hasTicket) {
				GenericButton.Initialize(
					0,
					gameObject,
					"setTicket",
					string.Format(Localization.Get("ScoutTicketButtonCount"), ticketCount),
					Localization.Get("ScoutTicketButtonLabel"),
					null,
					GenericButton.Mode.InFrameTicket,
					Setting.ColorSet.Blue.c,
					false,
					contents.transform,
					new Vector3(76, -240, 0f)
				);
			} else {
				// The gold button is disabled when the user's gold is below the price; if the map
				// does not allow gold, it shows "--" and is always disabled.
				if (Setting.Map.Data[data].map.enableGold) {
					GenericButton.Initialize(
						0,
						gameObject,
						"setGold",
						string.Empty + Setting.Map.Data[data].map.gold,
						Localization.Get("ScoutGoldButtonLabel"),
						null,
						GenericButton.Mode.InFrameGold,
						Setting.ColorSet.Yellow.b,
						(mResource.User.gold - Setting.Map.Data[data].map.gold < 0),
						contents.transform,
						new Vector3(-280, -260, 0f)
					);
				} else {
					GenericButton.Initialize(
						0,
						gameObject,
						"setGold",
						"--",
						Localization.Get("ScoutGoldButtonLabel"),
						null,
						GenericButton.Mode.InFrameGold,
						Setting.ColorSet.Yellow.b,
						true,
						contents.transform,
						new Vector3(-280, -260, 0f)
					);
				}
				GenericButton.Initialize(
					0,
					gameObject,
					"setPrizm",
					string.Empty + Setting.Map.Data[data].map.prizm,
					Localization.Get("ScoutPrizmButtonLabel"),
					null,
					GenericButton.Mode.InFramePrizm,
					Setting.ColorSet.Red.c,
					false,
					contents.transform,
					new Vector3(280, -260, 0f)
				);
				// Multi price after the user's percentage discount, e.g. prizm 50, MultiScoutCount
				// 10 and multiScoutPrice 10 give 500 - (int)(500 * 0.1) = 450; the cast drops
				// fractions of the discount.
				int multiMax = Setting.Map.Data[data].map.prizm * Setting.Main.MultiScoutCount;
				multiMax = multiMax - (int)(multiMax * (mResource.User.multiScoutPrice / 100f));
				// The multi button stays disabled until the ScoutSelectFinishInUnit tutorial flag
				// is set.
				GenericButton.Initialize(
					0,
					gameObject,
					"setMultiPrizm",
					string.Empty + multiMax,
					Localization.Get("ScoutMultiPrizmButtonLabel"),
					null,
					GenericButton.Mode.InFrameMulti,
					Setting.ColorSet.Red.c,
					!mResource.User.isTutorial("ScoutSelectFinishInUnit"),
					contents.transform,
					new Vector3(0, -250, -5f)
				);
			}
			// Black
			blackOut = mLayout.setPanel(
				Setting.Common.BlackOut.DesignBig.clone
					.set(transform)
					.add(
						mResource.Instance.scene.isLandscape ?
						-Setting.Common.LandscapeOffset :
						Vector3.zero
					)
					.set(0)
					.set(false)
			);
			mLayout.setSprite(
				Setting.Common.BlackOut.BackgroundBig.clone
					.set(blackOut.transform)
					.set(UIBasicSprite.Type.Tiled)
					.set(Color.white)
			);
			// Fade
			bgmFade = EffectController<Fade>.Prewarm(gameObject, "BGMFadeOut",
				new Fade(
					(int)(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute)),
					0,
					mTransform.EASETYPE.NONE
				)
			);
			// The scout movie sits at depth -500 and the rare movie at -505; width and depth swap
			// for landscape, and the rare clip is chosen by language.
			if (mResource.Instance.scene.isLandscape) {
				movie = MovieTexModule.Initialize("ScoutMovieLandscape", -500, new Vector3(128f, 0f, 80f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, controller);
			} else {
				movie = MovieTexModule.Initialize("ScoutMovie", -500, new Vector3(80f, 0f, 128f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, controller);
			}
			if (mResource.Instance.scene.isLandscape) {
				if (mResource.Instance.lang == mResource.Language.Japanese) {
					rareMovie = MovieTexModule.Initialize("ScoutRareJPLandscape", -505, new Vector3(128f, 0f, 80f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, controller);
				} else {
					rareMovie = MovieTexModule.Initialize("ScoutRareENLandscape", -505, new Vector3(128f, 0f, 80f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, controller);
				}
			} else {
				if (mResource.Instance.lang == mResource.Language.Japanese) {
					rareMovie = MovieTexModule.Initialize("ScoutRareJP", -505, new Vector3(80f, 0f, 128f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, controller);
				} else {
					rareMovie = MovieTexModule.Initialize("ScoutRareEN", -505, new Vector3(80f, 0f, 128f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, controller);
				}
			}
		}
		// Only one of these exists: list in the pick phase, listModule in the pay phase.
		if (list != null) {
			list.setShow(true);
		}
		if (listModule != null) {
			listModule.setShow();
		}
	}

	/// <summary>
	/// In the multi pick phase the remove button is destroyed and one disabled submit button is
	/// created. In the pay phase a remove button is created that sends ModeData.ControlMode.Remove.
	/// The early returns keep repeated calls from stacking buttons, and the single pick phase gets
	/// neither button.
	/// </summary>
	public void setButton() {
		if (mResource.Mode.isGetNow("SelectList")) {
			if(mResource.Mode.isGetNow("MultiMode") && mResource.Mode.now<int>("MultiMode", 0) > 0) {
				if (removeButton != null) {
					Destroy(removeButton.gameObject);
				}
				if (submitButton != null) {
					return;
				}
				if (!mResource.Instance.scene.isLandscape) {
					submitButton = GenericButton.Initialize(
						0,
						gameObject,
						"setDecide",
						"SubmitIcon",
						Localization.Get("Submit"),
						null,
						GenericButton.Mode.BigMenu,
						Setting.ColorSet.Green.c,
						true,
						transform,
						Setting.GenericButton.SubmitButtonPosition
					);
				} else {
					submitButton = GenericButton.Initialize(
						0,
						gameObject,
						"setDecide",
						"SubmitIcon",
						Localization.Get("Submit"),
						null,
						GenericButton.Mode.LandMenu,
						Setting.ColorSet.Green.c,
						true,
						transform,
						Setting.GenericButton.SubmitButtonSidePosition
					);
				}
			}
		} else {
			if (removeButton != null) {
				return;
			}
			if (!mResource.Instance.scene.isLandscape) {
				removeButton = GenericButton.Initialize(
					0,
					gameObject,
					"setControl",
					"SubmitIcon",
					Localization.Get("Submit"),
					ModeData.ControlMode.Remove,
					GenericButton.Mode.Menu,
					Setting.ColorSet.Red.c,
					false,
					transform,
					Setting.GenericButton.SubmitButtonPosition
				);
				// Basic maps cannot be removed, so the button is shown but disabled.
				if (Setting.Map.Data[data].map.isBasic) {
					removeButton.setDisable(true);
				}
			} else {
				removeButton = GenericButton.Initialize(
					0,
					gameObject,
					"setControl",
					"SubmitIcon",
					Localization.Get("Submit"),
					ModeData.ControlMode.Remove,
					GenericButton.Mode.LandMenu,
					Setting.ColorSet.Red.c,
					false,
					transform,
					Setting.GenericButton.SubmitButtonPosition
				);
				if (Setting.Map.Data[data].map.isBasic) {
					removeButton.setDisable(true);
				}
			}
		}
	}

	/// <summary>
	/// Loads the scout movie audio, then polls every frame until the large image ("L" + image name)
	/// of each shown candidate is in mResource.Asset.images or ThumbCheckWaitTime has passed. IDs
	/// missing from the equipment data are skipped and do not advance i. With four candidates,
	/// progress reports 0, 0.25, 0.5 and 0.75 as they are found.
	/// </summary>
	protected override IEnumerator thumbCheck() {
		if (!isLoad) {
			yield break;
		}
		mResource.Loading.progress(Setting.Flag.State.ImageLoad);
		float time = mResource.Time.time;
		yield return StartCoroutine(mAsset.loadAssetAudio(new mDefine[]{
			new mDefine(
				"AudioClip",
				"scoutmovie.unity3d",
				"ScoutMovie"
			)
		}, controller.showError(Localization.Get("network related exception"))));
		while (true) {
			yield return null;
			int i = 0;
			bool flag = true;
			if (rareCharaList.Count > 0) {
				foreach (string tmp in rareCharaList) {
					if (!Setting.Equipment.Data.ContainsKey(tmp)) {
						continue;
					}
					if (!mResource.Asset.images.ContainsKey("L" + Setting.Equipment.Data[tmp].image)) {
						flag = false;
					} else {
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / (float)rareCharaList.Count);
					}
					i++;
				}
			} else {
				foreach (string tmp in normalCharaList) {
					if (!Setting.Equipment.Data.ContainsKey(tmp)) {
						continue;
					}
					if (!mResource.Asset.images.ContainsKey("L" + Setting.Equipment.Data[tmp].image)) {
						flag = false;
					} else {
						mResource.Progress.set(Setting.Flag.State.ImageLoad, (float)i / (float)normalCharaList.Count);
					}
					i++;
				}
			}
			// The time limit is checked on every pass, so a missing image delays the page by at
			// most ThumbCheckWaitTime.
			if (time + Setting.Common.ThumbCheckWaitTime < mResource.Time.time) {
				break;
			}
			if (flag) {
				break;
			}
		}
		mResource.Progress.unset(Setting.Flag.State.ImageLoad);
	}

	/// <summary>
	/// Tutorial prompts move forward in order: ScoutDetailInUnit first, then ScoutSelectInUnit once
	/// in the pick phase, then ScoutSelectFinishInUnit back in the pay phase.
	/// </summary>
	protected override void setShow() {
		base.setShow();
		mResource.Asset.loadSound(Setting.ScoutConfimation.DefineSoundResource);
		if (mResource.Mode.isGetNow("SelectList")) {
			controller.infomationModule.set("ScoutConfimation");
		} else {
			controller.infomationModule.msg(Setting.Map.Data[data].text.text);
		}
		if (!TutorialController.isTutorial() && mResource.User.isTutorial("ScoutInUnit")) {
			if (!mResource.User.isTutorial("ScoutDetailInUnit")) {
				mResource.Instance.turoailWindow.set("ScoutDetailInUnit");
			} else if (!mResource.User.isTutorial("ScoutSelectInUnit") && mResource.Mode.isGetNow("SelectList")) {
				mResource.Instance.turoailWindow.set("ScoutSelectInUnit");
			} else if (mResource.User.isTutorial("ScoutSelectInUnit") && !mResource.Mode.isGetNow("SelectList") && !mResource.User.isTutorial("ScoutSelectFinishInUnit")) {
				mResource.Instance.turoailWindow.set("ScoutSelectFinishInUnit");
			}
		}
	}

	/// <summary>
	/// Entered via update(Select) from scoutProcessEnd and rebuilds the pick phase UI the way
	/// setContents does. The single branch uses the selectList field that scoutProcess just filled
	/// instead of rereading mode data.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);
		if(mResource.Mode.isGetNow("MultiMode") && mResource.Mode.now<int>("MultiMode", 0) > 0) {
			controlModule.setState(ModeData.ControlMode.Remove, false);
			controller.infomationModule.sub(Setting.Map.Data[data].text.name);
			selectList = new List<string>(mResource.Mode.now<string>("SelectList", string.Empty).Split(new char[]{ ',' }));
			if (!string.IsNullOrEmpty(mResource.Mode.now<string>("MultiList", string.Empty))) {
				setList = new List<string>(mResource.Mode.now<string>("MultiList", string.Empty).Split(new char[]{ ',' }));
			} else {
				setList = new List<string>();
			}
			mSelectData = new List<EquipmentData>();
			foreach (string tmp in setList) {
				if (string.IsNullOrEmpty(tmp)) {
					continue;
				}
				string[] data = tmp.Split(new char[]{ '_' });
				mSelectData.Add(new EquipmentData(data[0], tmp, 0, 0));
			}
			list = ScrollListModule.Initialize(
				ID,
				ScrollListModule.Type.ScoutCharaMultiList,
				gameObject,
				"setSelect",
				Setting.StatusFusionMaterialSelect.GridView,
				contents.transform,
				new Vector3(400, 550, 0f),
				controller,
				true
			);
			rareList = new List<string>();
			foreach (string tmp in selectList) {
				if (Setting.Map.Data[data].map.isGetRareData) {
					if (Setting.Map.Data[data].map.rareData.Contains(tmp)) {
						rareList.Add(tmp);
					}
				} else {
					if (Setting.Equipment.isRare(tmp, Setting.Map.Data[data].map.rareLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper)) {
						rareList.Add(tmp);
					}
				}
			}
			foreach (string tmp in rareList) {
				if (selectList.Contains(tmp)) {
					isRareInclude = true;
				}
			}
			list.add(
				selectList,
				rareList,
				setList
			);
			unitView = UnitViewModule.Initialize(
				gameObject,
				"setSelect",
				mSelectData,
				contents.transform,
				new Vector3(260, 905, 0f),
				controller
			);
			unitView.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			setButton();
		} else {
			list = ScrollListModule.Initialize(
				ID,
				ScrollListModule.Type.ScoutCharaList,
				gameObject,
				"setSelect",
				Setting.Common.ScrollView,
				contents.transform,
				new Vector3(400, 640, 0f),
				controller,
				true
			);
			rareList = new List<string>();
			foreach (string tmp in selectList) {
				if (Setting.Map.Data[data].map.isGetRareData) {
					if (Setting.Map.Data[data].map.rareData.Contains(tmp)) {
						rareList.Add(tmp);
					}
				} else {
					if (Setting.Equipment.isRare(tmp, Setting.Map.Data[data].map.rareLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper)) {
						rareList.Add(tmp);
					}
				}
			}
			foreach (string tmp in rareList) {
				if (selectList.Contains(tmp)) {
					isRareInclude = true;
				}
			}
			list.add(
				selectList,
				rareList
			);
		}
		if (list != null) {
			list.setShow(true);
		}
		// A Move update only repositions; every other update locks navigation as setFrame does for
		// the pick phase.
		if (mode != ModeData.ControlMode.Move) {
			controlModule.setState(ModeData.ControlMode.Back, false);
			controlModule.setState(ModeData.ControlMode.Edit, false);
			controlModule.setState(ModeData.ControlMode.Remove, false);
			controller.footerModule.setAllDisable();
			controller.nowPage.isPushCancel = true;
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
		}
	}

	/// <summary>
	/// Refreshes the submit button for the current choice count and, unless only moving, starts
	/// setFade(true) to reveal the draw result.
	/// </summary>
	protected override void setReshow(ModeData.ControlMode mode) {
		base.setReshow(mode);
		if (submitButton != null) {
			if (mSelectData.Count >= 6) {
				submitButton.setDisable(false);
				submitButton.setLight();
			} else {
				submitButton.disableLight();
				submitButton.setDisable(true);
			}
		}
		if (mode != ModeData.ControlMode.Move) {
			mResource.Instance.Disable(false);
			mResource.Thread.main = setFade(true);
		}
	}

	/// <summary>
	/// With audio set, it waits for the scout movie, stops the one-shot audio, then plays and waits
	/// for the rare movie if a rare was drawn. It then plays the scout sound, fades the overlay
	/// from 255 to 0 and the BGM back from 0 to its volume, and re-enables input. showError passes
	/// false to skip straight to the fades.
	/// </summary>
	private IEnumerator setFade(bool audio) {
		if (audio) {
			// Movie
			if (movie.isFileReady()) {
				while (movie != null && movie.isPlaying) {
					yield return null;
				}
			}
			mResource.Audio.audioShot.Stop();
			if (isRareInclude && rareMovie.isFileReady()) {
				rareMovie.Play(audio ? controller.sRare() : null);
				yield return null;
				while (rareMovie != null && rareMovie.isPlaying) {
					yield return null;
				}
			}
			mResource.Instance.Disable(false);
		}
		// Audio
		if (audio) {
			mResource.Audio.audioPlay(controller.sScout());
		}
		// Black
		mResource.Instance.fadeIn.Play(
			Setting.Common.BlackOut.AnimationTime,
			mResource.Instance.fadeIn.clone.set(blackOut, 255, 0, mTransform.EASETYPE.NONE)
		);
		mResource.Instance.fadeOut.Play(
			Setting.Common.BlackOut.AnimationTime,
			mResource.Instance.fadeOut.clone.set(
				mResource.Audio.audioBGM,
				0,
				(int)(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute)),
				mTransform.EASETYPE.NONE
			)
		);
		// The wait ends as soon as either fade finishes, because the condition requires both to be
		// still running.
		while (mResource.Instance.fadeIn.next && mResource.Instance.fadeOut.next) {
			yield return null;
		}
		blackOut.cachedGameObject.SetActive(false);
		mResource.Instance.Enable(false);
		controller.infomationModule.set("ScoutConfimation");
		// Shows the pick tutorial the first time the result appears.
		if (!TutorialController.isTutorial() && !mResource.User.isTutorial("ScoutSelectInUnit") && mResource.Mode.isGetNow("SelectList")) {
			mResource.Instance.turoailWindow.set("ScoutSelectInUnit");
		}
	}

	/// <summary>
	/// Releases the scout movie audio and both movie objects when the page is left.
	/// </summary>
	public override void setExit() {
		// Audio
		mResource.Asset.clearSound(new mDefine[]{
			new mDefine(
				"AudioClip",
				"scoutmovie.unity3d",
				"ScoutMovie"
			)
		});
		// Movie
		if (movie != null && movie.gameObject != null) {
			Destroy(movie.gameObject);
		}
		if (rareMovie != null && rareMovie.gameObject != null) {
			Destroy(rareMovie.gameObject);
		}
	}

	/// <summary>
	/// Ignores IDs unknown to the equipment data; otherwise it moves MapData along to the equipment
	/// list page.
	/// </summary>
	public void setCharaSelect(string ID) {
		if (string.IsNullOrEmpty(ID) || !Setting.Equipment.Data.ContainsKey(ID)) {
			return;
		}
		mResource.Mode.transfer("MapData");
		controller.loadModule(ModeData.Mode.Scout_EquipList);
	}

	/// <summary>
	/// Opens the fusion window chain. Each window is given the names of the methods to call back,
	/// and fusionData, fusionSelectTuner and fusionSelectData hold the last IDs so that the *Return
	/// methods can step back one window at a time.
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
	/// The second ID is the tapped character in multi mode, or selectData in single mode.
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
				eData != null ? eData.ID : selectData,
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
	/// <summary>
	/// The three skill handlers differ only in their return callback. An empty ID shows the
	/// AbilityNewSet notice, and an ID missing from Setting.Ability.Data opens nothing.
	/// </summary>
	public void setFusionCharaTunerSkill(string id) {
		fusionSelectSkillData = id;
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
	/// Each return handler reopens the window one level up from the ID it remembered.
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
		if (eData != null) {
			setFusionList(eData.ID);
		} else {
			setFusionList(selectData);
		}
	}
	/// <summary>
	/// Back to the character window: the EquipmentData overload when a multi-mode character was
	/// tapped, the string overload otherwise.
	/// </summary>
	public void setFusionListReturn(string mode) {
		if (eData != null) {
			setSelect(eData);
		} else {
			setSelect(selectData);
		}
	}
	public void setFusionReturn(string mode) {
		if (eData != null) {
			setFusionList(eData.ID);
		} else {
			setFusionList(selectData);
		}
	}

	/// <summary>
	/// Multi mode tap. The yes button reads Out when this URI is already chosen and Add otherwise;
	/// either way setSelectStart passes it to setData, which toggles it.
	/// </summary>
	public void setSelect(EquipmentData data) {
		if (data == null) {
			return;
		}
		eData = data;
		bool flg = false;
		foreach (EquipmentData tmp in mSelectData) {
			if (tmp.URI == data.URI) {
				flg = true;
				break;
			}
		}
		WindowController.Init("CharactorInfomation",
			new CharactorInfomationWindow(
				gameObject,
				"setSelectStart",
				"setSkillSelect",
				"setFusionList",
				eData,
				flg ?
				new mButton("yes", Localization.Get("Out"), "MinusIcon") :
				new mButton("yes", Localization.Get("Add"), "PlusIcon"),
				new mButton("no", Localization.Get("CANCEL"), "CloseIcon")
			),
			WindowController.WindowOption.Show
		);
	}
	/// <summary>
	/// A long press skips the window and toggles the character at once.
	/// </summary>
	public void setSelect_long(EquipmentData data) {
		if (data == null) {
			return;
		}
		mResource.Audio.audioPlay(controller.sLongPress());
		eData = data;
		setData();
	}

	/// <summary>
	/// Toggles eData in mSelectData. Any entry with the same URI is removed; if none was found,
	/// eData is added unless six are already chosen, in which case an error window is shown and
	/// nothing changes. The loop runs backwards so that RemoveAt does not shift entries still to be
	/// visited.
	/// </summary>
	public void setData() {
		if (eData == null) {
			return;
		}
		bool flg = false;
		for (int i = mSelectData.Count - 1;i >= 0;i--) {
			if (mSelectData[i] == null) {
				mSelectData.RemoveAt(i);
			}
			if (mSelectData[i].URI == eData.URI) {
				flg = true;
				mSelectData.RemoveAt(i);
			}
		}
		if (!flg) {
			if (mSelectData.Count >= 6) {
				WindowController.Init("ErrorWindow",
					new ErrorWindow(
						gameObject,
						"close",
						Localization.Get("ERROR"),
						Localization.Get("ScoutMultilMaxError"),
						new mButton("close", Localization.Get("CLOSE"))
					),
					WindowController.WindowOption.Show
				);
				return;
			}
			mSelectData.Add(eData);
		}
		// Rewrites MultiList at once so a reload restores the current choice.
		if(mSelectData.Count > 0) {
			setList = new List<string>();
			foreach (EquipmentData tmp in mSelectData) {
				setList.Add(tmp.URI);
			}
			mResource.Mode.set("MultiList", string.Join(",", setList.ToArray()));
		} else {
			setList = new List<string>();
			mResource.Mode.set("MultiList", string.Empty);
		}
		if (submitButton != null) {
			if (mSelectData.Count >= 6) {
				submitButton.setDisable(false);
				submitButton.setLight();
			} else {
				submitButton.disableLight();
				submitButton.setDisable(true);
			}
		}
		list.setFav(new List<string>(){ eData.URI });
		// The chosen-unit view is destroyed and rebuilt from the updated list.
		if (unitView != null) {
			Destroy(unitView.gameObject);
		}
		unitView = UnitViewModule.Initialize(
			gameObject,
			"setSelect",
			mSelectData,
			contents.transform,
			new Vector3(260, 905, 0f),
			controller
		);
		unitView.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
	}
	/// <summary>
	/// Single mode tap: keeps the ID and opens the recruit window.
	/// </summary>
	public void setSelect(string id) {
		if (string.IsNullOrEmpty(id)) {
			return;
		}
		selectData = id;
		StartCoroutine(setSelectConfimation());
	}
	/// <summary>
	/// Return from the skill window: multi mode reopens the tapped character, single mode reopens
	/// the recruit window.
	/// </summary>
	public void setSelectReturn(string mode) {
		if(mResource.Mode.isGetNow("MultiMode") && mResource.Mode.now<int>("MultiMode", 0) > 0) {
			setSelect(eData);
		} else {
			StartCoroutine(setSelectConfimation());
		}
	}
	/// <summary>
	/// The tutorial window is closed first and the loop waits until the WindowExit flag clears, so
	/// that the recruit window does not open during another window's exit.
	/// </summary>
	public IEnumerator setSelectConfimation() {
		mResource.Instance.turoailWindow.Close();
		while (mResource.Status.chk(Setting.Flag.Process.WindowExit)) {
			yield return null;
		}
		int mapLevel = Setting.Map.Data[data].map.mapLevel;
		// Recruit level, e.g. mapLevel 20, dropLevel 5 and iniLevel 1 give 15 + 1 = 16, passed to
		// mUtil.range with the bounds 1 and maxLevel. setSelectProcess repeats this calculation
		// for the saved Exp.
		int dropLevel = mapLevel - Setting.Equipment.Data[selectData].equipment.dropLevel;
		int level = mUtil.range(dropLevel + Setting.Equipment.Data[selectData].equipment.iniLevel, 1, Setting.Equipment.Data[selectData].equipment.maxLevel);
		WindowController.Init("CharactorInfomation",
			new CharactorInfomationWindow(
				gameObject,
				"setSelectStart",
				"setSkillSelect",
				"setFusionList",
				new EquipmentData(selectData, mParams.Level2Exp(level), 0),
				new mButton("yes", Localization.Get("Recruit"), "SubmitIcon"),
				new mButton("no", Localization.Get("CANCEL"), "CloseIcon")
			),
			WindowController.WindowOption.Show
		);
	}
	/// <summary>
	/// The ability number comes from the AbilityNumber mode data, -1 when it is absent.
	/// </summary>
	public void setSkillSelect(string id) {
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow",
				new InfomationWindow(
					gameObject,
					"setSelectReturn",
					Localization.Get("Infomation"),
					Localization.Get("AbilityNewSet"),
					new mButton("yes", Localization.Get("RETURN"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation",
				new SkillInfomationWindow(
					gameObject,
					"setSelectReturn",
					id,
					mResource.Mode.now<int>("AbilityNumber", -1),
					false,
					new mButton("yes", Localization.Get("RETURN"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}
	/// <summary>
	/// Any answer but yes drops the pending choice. In multi mode yes only toggles the character;
	/// in single mode it saves the recruit at once.
	/// </summary>
	public void setSelectStart(string mode) {
		if (mode != "yes") {
			eData = null;
			selectData = null;
			return;
		}
		if(mResource.Mode.isGetNow("MultiMode") && mResource.Mode.now<int>("MultiMode", 0) > 0) {
			setData();
		} else {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				// No network connection.
				mResource.Thread.main = loadError("network related exception");
				return;
			}
			// Locks the page and marks the final step so that showError restores it instead of
			// fading.
			isCantInterrupt = true;
			mResource.Loading.show(Localization.Get("LoadingData"));
			mResource.Instance.Disable(false);
			isLastProcess = true;
			mResource.Thread.load = setSelectProcess(selectData);
		}
	}
	/// <summary>
	/// Multi mode submit. Fewer than six chosen reuses the max-count error text; otherwise every
	/// chosen character is saved, so the ID passed is empty.
	/// </summary>
	public void setDecide() {
		if (mSelectData.Count < 6) {
			WindowController.Init("ErrorWindow",
				new ErrorWindow(
					gameObject,
					"close",
					Localization.Get("ERROR"),
					Localization.Get("ScoutMultilMaxError"),
					new mButton("close", Localization.Get("CLOSE"))
				),
				WindowController.WindowOption.Show
			);
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			// No network connection.
			mResource.Thread.main = loadError("network related exception");
			return;
		}
		isCantInterrupt = true;
		mResource.Loading.show(Localization.Get("LoadingData"));
		mResource.Instance.Disable(false);
		isLastProcess = true;
		mResource.Thread.load = setSelectProcess(string.Empty);
	}
	/// <summary>
	/// Creates one object in the user's EquipmentList bucket per recruit, with Exp from the recruit
	/// level, and copies ability list, name, rank, rarity and attribution from the equipment data.
	/// Each object is saved and also added to the cached "MyList". Multi mode reads tmp.ID, the
	/// part before "_", and ignores id. Any exception shows the error and stops the chain.
	/// </summary>
	public IEnumerator setSelectProcess(string id) {
		try {
			if(mResource.Mode.isGetNow("MultiMode") && mResource.Mode.now<int>("MultiMode", 0) > 0) {
				foreach (EquipmentData tmp in mSelectData) {
					int mapLevel = Setting.Map.Data[data].map.mapLevel;
					int dropLevel = mapLevel - Setting.Equipment.Data[tmp.ID].equipment.dropLevel;
					int level = mUtil.range(dropLevel + Setting.Equipment.Data[tmp.ID].equipment.iniLevel, 1, Setting.Equipment.Data[tmp.ID].equipment.maxLevel);
					KiiWrapperObject Data = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.Save).NewKiiObject();
					Data["ID"] = tmp.ID;
					Data["ParentID"] = mResource.User.ID;
					Data["Set"] = false;
					Data["Time"] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
					Data["Exp"] = mParams.Level2Exp(level);
					Data["Plus"] = 0;
					Data["CreateTime"] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);

					// Ability
					Data["Ability"] = string.Join(",", Setting.Equipment.Data[Data.GetString("ID")].equipment.abilityList.ToArray());
					Data["Name"] = Setting.Equipment.Data[Data.GetString("ID")].text.name;
					Data["Rank"] = (int)Setting.Equipment.Data[Data.GetString("ID")].equipment.rank;
					Data["Rarity"] = (int)Setting.Equipment.Data[Data.GetString("ID")].equipment.rarity;
					Data["Attribution"] = (int)Setting.Equipment.Data[Data.GetString("ID")].equipment.attribution;

					Data.Save(KiiWrapper.SaveLevel.SaveAndKeep);

					// UnSave&Keep
					KiiCacheSystem.AddItem(Setting.Bucket.User.EquipmentList + "MyList", Data.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
				}
			} else {
				int mapLevel = Setting.Map.Data[data].map.mapLevel;
				int dropLevel = mapLevel - Setting.Equipment.Data[id].equipment.dropLevel;
				int level = mUtil.range(dropLevel + Setting.Equipment.Data[id].equipment.iniLevel, 1, Setting.Equipment.Data[id].equipment.maxLevel);
				KiiWrapperObject Data = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.Save).NewKiiObject();
				Data["ID"] = id;
				Data["ParentID"] = mResource.User.ID;
				Data["Set"] = false;
				Data["Time"] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
				Data["Exp"] = mParams.Level2Exp(level);
				Data["Plus"] = 0;
				Data["CreateTime"] = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);

				// Ability
				Data["Ability"] = string.Join(",", Setting.Equipment.Data[Data.GetString("ID")].equipment.abilityList.ToArray());
				Data["Name"] = Setting.Equipment.Data[Data.GetString("ID")].text.name;
				Data["Rank"] = (int)Setting.Equipment.Data[Data.GetString("ID")].equipment.rank;
				Data["Rarity"] = (int)Setting.Equipment.Data[Data.GetString("ID")].equipment.rarity;
				Data["Attribution"] = (int)Setting.Equipment.Data[Data.GetString("ID")].equipment.attribution;

				Data.Save(KiiWrapper.SaveLevel.SaveAndKeep);

				// UnSave&Keep
				KiiCacheSystem.AddItem(Setting.Bucket.User.EquipmentList + "MyList", Data.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
			}
		} catch (System.Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}
		// Check Intarruption
		if (!isExist()) {
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = setSelectEnd();
		}
	}
	/// <summary>
	/// Shows the success message and clears MultiMode, MultiList and SelectList so that the page
	/// next opens in the pay phase. A single close button is used when a ticket scout left at most
	/// one use, or during the select tutorial. Both windows call setSelectMove.
	/// </summary>
	public IEnumerator setSelectEnd() {
		isCantInterrupt = false;
		mResource.Audio.audioPlay(controller.sScoutSuccess());
		if ((mResource.Mode.now<int>("ScoutPaymentTicket", 0) > 0 && ticketCount <= 1) || (!TutorialController.isTutorial() && mResource.User.isTutorial("ScoutSelectInUnit") && !mResource.User.isTutorial("ScoutSelectFinishInUnit"))) {
			WindowController.Init("SelectConfimation",
				new ErrorWindow(
					gameObject,
					"setSelectMove",
					Localization.Get("Infomation"),
					mResource.Mode.isGetNow("MultiMode") && mResource.Mode.now<int>("MultiMode", 0) > 0 ?
					Localization.Get("ScoutMemberSelectedMultiTutorial") :
					string.Format(Localization.Get("ScoutMemberSelectedTutorial"), Setting.Equipment.Data[selectData].text.name),
					new mButton("close", Localization.Get("CLOSE"))
				),
				WindowController.WindowOption.Show,
				WindowController.WindowOption.SoundMute
			);
		} else {
			mResource.Instance.Enable(false);
			WindowController.Init("SelectConfimation",
				new ErrorWindow(
					gameObject,
					"setSelectMove",
					Localization.Get("Infomation"),
					mResource.Mode.isGetNow("MultiMode") && mResource.Mode.now<int>("MultiMode", 0) > 0 ?
					Localization.Get("ScoutMemberSelectedMulti") :
					string.Format(Localization.Get("ScoutMemberSelected"), Setting.Equipment.Data[selectData].text.name),
					new mButton("yes", Localization.Get("YES")),
					new mButton("no", Localization.Get("NO"))
				),
				WindowController.WindowOption.Show,
				WindowController.WindowOption.SoundMute
			);
		}
		mResource.Mode.delNow("MultiMode");
		mResource.Mode.delNow("MultiList");
		mResource.Mode.delNow("SelectList");
		controller.saveModeData();
		yield break;
	}
	/// <summary>
	/// Unlocks the navigation set in setFrame. In the tutorial it always reloads; otherwise yes
	/// reloads this page for another scout and no goes back, after the Setting.Page.Disablemode
	/// footer entries are disabled.
	/// </summary>
	public void setSelectMove(string mode) {
		if (!TutorialController.isTutorial() && mResource.User.isTutorial("ScoutSelectInUnit") && !mResource.User.isTutorial("ScoutSelectFinishInUnit")) {
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
			controller.nowPage.isPushCancel = false;
			controller.statusModule.setEnable();
			controller.setMenu();
			controller.reloadModule();
		} else {
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
			controller.nowPage.isPushCancel = false;
			controller.statusModule.setEnable();
			controller.setMenu();
			foreach (ModeData.Mode tmp in Setting.Page.Disablemode) {
				controller.footerModule.setDisable(tmp, true);
			}
			if (mode == "yes") {
				controller.reloadModule();
			} else {
				controller.backModule();
			}
		}
	}

	/// <summary>
	/// Exits quietly when gold is not allowed or too low, which the disabled button already
	/// reflects. It resets multiPrice so that a gold scout always counts as single.
	/// </summary>
	public void setGold() {
		if (!Setting.Map.Data[data].map.enableGold) {
			return;
		}
		if (mResource.User.gold < Setting.Map.Data[data].map.gold) {
			return;
		}
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}
		multiPrice = 1;
		WindowController.Init("GoldConfimation",
			new ErrorWindow(
				gameObject,
				"setGoldConfimation",
				Localization.Get("Confimation"),
				(!TutorialController.isTutorial()) ?
				string.Format(Localization.Get("ScoutGoldUseConfimation"), Setting.Map.Data[data].map.gold) :
				Localization.Get("ScoutGoldUseConfimationTutorial"),
				new mButton("yes", Localization.Get("Start"), "SubmitIcon"),
				new mButton("no", Localization.Get("CANCEL"), "CloseIcon")
			),
			WindowController.WindowOption.Show
		);
	}
	public void setGoldConfimation(string mode) {
		if (mode != "yes") {
			return;
		}
		// Requires room beyond the new character: with maxEquipment 100 a count of 99 is refused,
		// since 99 + 1 >= 100, while 98 passes.
		if ((count + 1) >= mResource.User.maxEquipment) {
			mResource.Thread.main = Error(Localization.Get("MaxEquipment"));
			return;
		}
		mResource.Instance.Disable(false);
		mResource.Thread.main = scoutStart(mParams.PaymentType.Gold);
	}

	/// <summary>
	/// Ticket scout: a confirmation naming the map, then scoutStart with the Ticket payment type.
	/// </summary>
	public void setTicket() {
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}
		multiPrice = 1;
		WindowController.Init("PrizmConfimation",
			new ErrorWindow(
				gameObject,
				"setTicketConfimation",
				Localization.Get("Confimation"),
				string.Format(Localization.Get("ScoutTicketUseConfimation"), Setting.Map.Data[data].text.name),
				new mButton("yes", Localization.Get("Start"), "SubmitIcon"),
				new mButton("no", Localization.Get("CANCEL"), "CloseIcon")
			),
			WindowController.WindowOption.Show
		);
	}
	public void setTicketConfimation(string mode) {
		if (mode != "yes") {
			return;
		}
		if ((count + 1) >= mResource.User.maxEquipment) {
			mResource.Thread.main = Error(Localization.Get("MaxEquipment"));
			return;
		}
		mResource.Instance.Disable(false);
		mResource.Thread.main = scoutStart(mParams.PaymentType.Ticket);
	}

	public void setPrizm() {
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}
		multiPrice = 1;
		WindowController.Init("PrizmConfimation",
			new ErrorWindow(
				gameObject,
				"setPrizmConfimation",
				Localization.Get("Confimation"),
				string.Format(Localization.Get("ScoutPrizmUseConfimation"), Setting.Map.Data[data].map.prizm),
				new mButton("yes", Localization.Get("Start"), "SubmitIcon"),
				new mButton("no", Localization.Get("CANCEL"), "CloseIcon")
			),
			WindowController.WindowOption.Show
		);
	}
	/// <summary>
	/// Shows the discounted multi price, computed as in setContents, and sets multiPrice for
	/// setPrizmConfimation.
	/// </summary>
	public void setMultiPrizm() {
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}
		multiPrice = Setting.Main.MultiScoutCount;
		int prizm = Setting.Map.Data[data].map.prizm * multiPrice;
		prizm = prizm - (int)(prizm * (mResource.User.multiScoutPrice / 100f));
		WindowController.Init("PrizmConfimation",
			new ErrorWindow(
				gameObject,
				"setMultiPrizmConfimation",
				Localization.Get("Confimation"),
				string.Format(Localization.Get("ScoutPrizmUseConfimation"), prizm),
				new mButton("yes", Localization.Get("Start"), "SubmitIcon"),
				new mButton("no", Localization.Get("CANCEL"), "CloseIcon")
			),
			WindowController.WindowOption.Show
		);
	}

	public void setMultiPrizmConfimation(string mode) {
		if (mode != "yes") {
			return;
		}
		// When the map has no rare candidates, an extra confirmation is shown; its yes goes
		// straight to setPrizmConfimation.
		if (rareCharaList.Count <= 0) {
			WindowController.Init("PrizmConfimation",
				new ErrorWindow(
					gameObject,
					"setPrizmConfimation",
					Localization.Get("Confimation"),
					Localization.Get("ScoutMultiPrizmNonRareConfimation"),
					new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
					new mButton("no", Localization.Get("NO"), "CloseIcon")
				),
				WindowController.WindowOption.Show
			);
			return;
		}
		setPrizmConfimation("yes");
	}

	public void setPrizmConfimation(string mode) {
		if (mode != "yes") {
			return;
		}
		// A single scout costs the map price; a multi scout costs price times multiPrice minus the
		// percentage discount and also needs room for six, e.g. count 94 with max 100 is refused.
		int redPrizm = Setting.Map.Data[data].map.prizm;
		if (multiPrice > 1) {
			redPrizm = Setting.Map.Data[data].map.prizm * multiPrice;
			redPrizm = redPrizm - (int)(redPrizm * (mResource.User.multiScoutPrice / 100f));
			if ((count + 6) >= mResource.User.maxEquipment) {
				mResource.Thread.main = Error(Localization.Get("MaxEquipment"));
				return;
			}
		}
		if ((count + 1) >= mResource.User.maxEquipment) {
			mResource.Thread.main = Error(Localization.Get("MaxEquipment"));
			return;
		}
		// Charged and free prizm are added together; a shortfall opens the purchase window instead
		// of scouting.
		if (mResource.User.prizm_charge + mResource.User.prizm_free - redPrizm < 0) {
			// No Prizm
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
		} else {
			// OK
			mResource.Instance.Disable(false);
			mResource.Thread.main = scoutStart(mParams.PaymentType.Prizm, multiPrice);
		}
	}
	/// <summary>
	/// After a purchase, the notice's only button answers "close", which setPrizmConfimation
	/// ignores, so the player starts the scout again from its button.
	/// </summary>
	public void boughtPrizm(string mode) {
		if (mode != "close") {
			WindowController.Init("InfomationWindow",
				new InfomationWindow(
					gameObject,
					"setPrizmConfimation",
					Localization.Get("Infomation"),
					Localization.Get("PrizmBought"),
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	/// <summary>
	/// Turns off MainKeyManager input, closes the tutorial, checks the network, starts the scout
	/// movie with the BGM fade, and fades the overlay in from 0 to 255. Only once that fade ends
	/// does scoutProcess run on the load thread, so the draw happens behind a covered screen.
	/// </summary>
	public IEnumerator scoutStart(mParams.PaymentType type, int multi = 1) {
		if (mResource.MainKeyManager != null) {
			mResource.MainKeyManager.off();
		}
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}

		isCantInterrupt = true;
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			// No network connection.
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}
		// Movie
		if (movie.isFileReady()) {
			bgmFade.Play(Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));
			movie.Play("ScoutMovie");
		}
		// Black
		blackOut.cachedGameObject.SetActive(true);
		mResource.Instance.fadeIn.Play(
			Setting.Common.BlackOut.AnimationTime,
			mResource.Instance.fadeIn.clone.set(blackOut, 0, 255, mTransform.EASETYPE.NONE)
		);
		while (mResource.Instance.fadeIn.next) {
			yield return null;
		}
		mResource.Thread.load = scoutProcess(type, multi);
	}

	/// <summary>
	/// Refreshes the user, charges the chosen payment, consumes the ticket, then draws multi rounds
	/// of candidates into selectList and saves the user. Any exception calls mResource.User.Reburt
	/// and reports the message instead.
	/// </summary>
	public IEnumerator scoutProcess(mParams.PaymentType type, int multi = 1) {
		try {
			int charge = 0;
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			if (type == mParams.PaymentType.Gold) {
				if (multi > 1) {
					int gold = (Setting.Map.Data[data].map.gold * multi);
					gold = gold - (int)(gold * (mResource.User.multiScoutPrice / 100f));
					mResource.User.redGold(gold);
				} else {
					mResource.User.redGold(Setting.Map.Data[data].map.gold);
				}
			}
			if (type == mParams.PaymentType.Prizm) {
				if (multi > 1) {
					int prizm = (Setting.Map.Data[data].map.prizm * multi);
					prizm = prizm - (int)(prizm * (mResource.User.multiScoutPrice / 100f));
					charge = mResource.User.redPrizm(mUtil.low(prizm, 0));
				} else {
					charge = mResource.User.redPrizm(mUtil.low(Setting.Map.Data[data].map.prizm, 0));
				}
				mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
			}
			if (type == mParams.PaymentType.Ticket) {
				query = new KiiQuery(KiiClause.And(
					KiiClause.Equals("ID", mResource.Mode.get<string>("MapData", string.Empty)),
					KiiClause.Equals("Type", 9)
				));
				KiiWrapperObject ticket = KiiWrapperObject.CreateByUri(new System.Uri(mResource.Mode.get<string>("MapDataURI", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
				if (ticket == null) {
					mResource.Thread.main = Error(Localization.Get("ScoutTicketUseError"));
					yield break;
				}
				// A ticket with more than one use loses one when MapMode is not positive;
				// otherwise the ticket object is deleted from ScoutMapList.
				if (ticket.Has("Num") && ticket.GetInt("Num") > 1 && mResource.Mode.get<int>("MapMode", 0) <= 0) {
					ticket["Num"] = ticket.GetInt("Num") - 1;
					ticket.Save(KiiWrapper.SaveLevel.Save);
				} else {
					ticket.Delete(Setting.Bucket.User.ScoutMapList);
				}
			}

			selectList = new List<string>();
			List<string> tmpSelectList = new List<string>();
			for (int l = 0; l < multi; l++) {
				// The draw repeats until getRandomItem returns a list of at least selectCount
				// entries. The pools come from the map's fixed lists, or are regenerated on every
				// try from its drop type and levels. The rare chance is the user's rareGacha times
				// the map's rareProb.
				do {
					do {
						if (Setting.Map.Data[data].map.normalData != null) {
							normalList = new List<string>();
							rareList = new List<string>();
							foreach (string tmp in Setting.Map.Data[data].map.normalData) {
								normalList.Add(tmp);
							}
							if (Setting.Map.Data[data].map.rareData != null) {
								foreach (string tmp in Setting.Map.Data[data].map.rareData) {
									rareList.Add(tmp);
								}
							}
						} else {
							normalList = Setting.Equipment.getRandomItemList(Setting.Map.Data[data].map.normalCount, Setting.Map.Data[data].map.dropType, Setting.Map.Data[data].map.mapLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper);
							rareList = Setting.Equipment.getRandomItemList(Setting.Map.Data[data].map.rareCount, Setting.Map.Data[data].map.dropType, Setting.Map.Data[data].map.rareLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper);
						}
						tmpSelectList = Setting.Equipment.getRandomItem(normalList, rareList, Setting.Map.Data[data].map.selectCount, (mResource.User.rareGacha * Setting.Map.Data[data].map.rareProb), 0);
					} while (tmpSelectList == null);
				} while (tmpSelectList.Count < Setting.Map.Data[data].map.selectCount);
				foreach (string tmp in tmpSelectList) {
					selectList.Add(tmp);
				}
				// In a multi scout, the first entry of selectList is replaced with the map's first
				// fixed rare entry when the map has one.
				if (multi > 1) {
					rareList = new List<string>();
					if (Setting.Map.Data[data].map.rareData != null) {
						foreach (string tmp in Setting.Map.Data[data].map.rareData) {
							rareList.Add(tmp);
						}
					}
					if (rareList != null && rareList.Count > 0) {
						selectList[0] = rareList[0];
					}
				}
			}
			// Update
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		} catch (System.Exception e) {
			mResource.User.Reburt();
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = scoutProcessEnd(type, multi);
		}
	}

	/// <summary>
	/// Records ScoutPaid through mResource.Ad for prizm, refreshes the gold display, and flags a
	/// ticket payment for setSelectEnd. It then writes the pick phase keys, saves mode data and
	/// calls update(Select), which runs setUpdate and then setReshow.
	/// </summary>
	public IEnumerator scoutProcessEnd(mParams.PaymentType type, int multi = 1) {
		if(type == mParams.PaymentType.Prizm) {
			mResource.Ad.set(
				new Dictionary<string, object>() {
					{ "ScoutPaid", 1 }
				}
			);
		}

		if (type == mParams.PaymentType.Gold) {
			controller.statusModule.setGold(mResource.User.gold);
		}
		if (type == mParams.PaymentType.Ticket) {
			mResource.Mode.set("ScoutPaymentTicket", 1);
		}

		// MultiList indexes each draw, e.g. [a, b, a] becomes "a_0,b_1,a_2"; it is only written
		// for 1 to 6 draws.
		if (multi > 1) {
			mResource.Mode.set("MultiMode", 1);
			if(selectList.Count > 0 && selectList.Count <= 6) {
				int i = 0;
				setList = new List<string>();
				foreach (string tmp in selectList) {
					setList.Add(tmp + "_" + i);
					i++;
				}
				mResource.Mode.set("MultiList", string.Join(",", setList.ToArray()));
			}
		}
		if (selectList.Count > 0) {
			mResource.Mode.set("SelectList", string.Join(",", selectList.ToArray()));
		}
		controller.saveModeData();
		isCantInterrupt = false;
		update(ModeData.ControlMode.Select);
		yield break;
	}

	/// <summary>
	/// Input is ignored while an animation runs or control is disabled; Edit opens the equipment
	/// list and Remove asks before deleting the map.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode) {
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}
		if (mode == ModeData.ControlMode.None) {
			return;
		}
		if (mode == ModeData.ControlMode.Edit) {
			mResource.Mode.transfer("MapData");
			controller.loadModule(ModeData.Mode.Scout_EquipList);
		}
		if (mode == ModeData.ControlMode.Back) {
			controller.backModule();
		}
		if (mode == ModeData.ControlMode.Remove) {
			setRemove();
		}
	}

	/// <summary>
	/// The confirmation text depends on whether a ticket or a map is being removed; only the submit
	/// answer proceeds.
	/// </summary>
	public void setRemove() {
		WindowController.Init("RemoveConfimation",
			new ErrorWindow(
				gameObject,
				"setRemoveConfimation",
				Localization.Get("Confimation"),
				hasTicket ?
				string.Format(Localization.Get("ScoutticketRemoveConfimation"), Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].text.name) :
				string.Format(Localization.Get("ScoutmapRemoveConfimation"), Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].text.name),
				new mButton("submit", Localization.Get("ItemRemove"), "SubmitIcon"),
				new mButton("cancel", Localization.Get("CANCEL"), "MinusIcon")
			),
			WindowController.WindowOption.Show
		);
	}
	public void setRemoveConfimation(string mode) {
		if (mode != "submit") {
			return;
		}
		isCantInterrupt = true;
		mResource.Instance.Disable(true);
		mResource.Thread.load = setRemoveProcess();
	}

	/// <summary>
	/// Clears the saved MapList scroll position, then uses up one ticket or deletes the map object.
	/// Unlike scoutProcess, the ticket decrement here does not check MapMode.
	/// </summary>
	public IEnumerator setRemoveProcess() {
		try {
			ScrollListModule.deletePosition(ScrollListModule.Type.MapList);
			KiiWrapperObject ticket = KiiWrapperObject.CreateByUri(new System.Uri(mResource.Mode.get<string>("MapDataURI", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
			if (hasTicket) {
				if (ticket.Has("Num") && ticket.GetInt("Num") > 1) {
					ticket["Num"] = ticket.GetInt("Num") - 1;
					ticket.Save(KiiWrapper.SaveLevel.Save);
				} else {
					ticket.Delete(Setting.Bucket.User.ScoutMapList);
				}
			} else {
				ticket.Delete(Setting.Bucket.User.ScoutMapList);
			}
		} catch (System.Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// Check Intarruption
		if (!isExist()) {
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = setRemoveEnd();
		}
	}
	/// <summary>
	/// Sets the Removed mode flag and shows the result; closing it goes back one page.
	/// </summary>
	public IEnumerator setRemoveEnd() {
		mResource.Mode.set("Removed", 1);
		isCantInterrupt = false;
		mResource.Audio.audioPlay(controller.sRemove());
		mResource.Instance.Enable(false);
		WindowController.Init("InfomationWindow",
			new InfomationWindow(
				gameObject,
				"setRemoveEndConfimation",
				Localization.Get("Infomation"),
				hasTicket ?
				string.Format(Localization.Get("ScoutticketRemoveSuccess"), Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].text.name) :
				string.Format(Localization.Get("ScoutmapRemoveSuccess"), Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].text.name),
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			),
			WindowController.WindowOption.SoundMute,
			WindowController.WindowOption.Show
		);
		yield break;
	}
	public void setRemoveEndConfimation(string mode) {
		controller.backModule(1);
	}

	/// <summary>
	/// Recovers the screen before the error window. During a scout it fades the overlay out without
	/// movies; after a recruit attempt it re-enables input and restores the submit button state.
	/// </summary>
	protected IEnumerator showError(string text) {
		isCantInterrupt = false;
		if (!isLastProcess) {
			mResource.Thread.main = setFade(false);
		} else {
			mResource.Instance.Enable(false);
			if (submitButton != null) {
				if (mSelectData.Count >= 6) {
					submitButton.setDisable(false);
					submitButton.setLight();
				} else {
					submitButton.disableLight();
					submitButton.setDisable(true);
				}
			}
		}
		WindowController.Init("InputError",
			new ErrorWindow(
				gameObject,
				"close",
				Localization.Get("ERROR"),
				Localization.Get(text),
				new mButton("Close", Localization.Get("CLOSE"))
			),
			WindowController.WindowOption.Show
		);
		yield return null;
	}

	/// <summary>
	/// Destroys both movie objects, releases the page sounds and resets the background.
	/// </summary>
	protected override void setEnd() {
		base.setEnd();
		if (movie != null) {
			Destroy(movie.gameObject);
		}
		if (rareMovie != null) {
			Destroy(rareMovie.gameObject);
		}
		mResource.Asset.clearSound(Setting.ScoutConfimation.DefineSoundResource);
		mResource.Instance.Background.reload(ModeData.Mode.None, BackgroundModule.Mode.None);
	}

	/// <summary>
	/// Counts the user's equipment, detects a ticket from MapDataURI, and builds the pay phase
	/// candidate pools. On failure it reports the error, passing whether the page is still in the
	/// pay phase.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			KiiWrapperBucket bucket = KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.UnSaveAndKeep);
			count = bucket.Count(string.Empty);

			// TImeLimited
			if (!string.IsNullOrEmpty(mResource.Mode.get<string>("MapDataURI", string.Empty))) {
				KiiWrapperObject ticket = KiiWrapperObject.CreateByUri(new System.Uri(mResource.Mode.get<string>("MapDataURI", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
				if (ticket != null && ticket.Has("Type") && ticket.GetInt("Type") == 9) {
					hasTicket = true;
					// A ticket without Num counts as one use.
					ticketCount = ticket.Has("Num") ? ticket.GetInt("Num") : 1;
				}
				if (mResource.Mode.get<int>("MapMode", 0) > 0) {
					hasTicket = false;
				}
			}

			normalCharaList = new List<string>();
			rareCharaList = new List<string>();
			if (Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].map.normalData != null) {
				normalCharaList = Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].map.normalData;
				if (Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].map.rareData != null) {
					rareCharaList = Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].map.rareData;
				}
			} else {
				normalCharaList = Setting.Equipment.getItemList(Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].map.dropType, Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].map.mapLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper);
				rareCharaList = Setting.Equipment.getItemList(Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].map.dropType, Setting.Map.Data[mResource.Mode.get<string>("MapData", string.Empty)].map.rareLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper);
			}
			setInitEndProcess();
		} catch (System.Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message), !mResource.Mode.isGetNow("SelectList"));
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}

	/// <summary>
	/// Move queues the end step at once. The ticket state is refreshed in every mode, so that
	/// hasTicket and ticketCount follow any use made since setInit.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite) {
		if (mode == ModeData.ControlMode.Move) {
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
		try {
			// TImeLimited
			if (!string.IsNullOrEmpty(mResource.Mode.get<string>("MapDataURI", string.Empty))) {
				KiiWrapperObject ticket = KiiWrapperObject.CreateByUri(new System.Uri(mResource.Mode.get<string>("MapDataURI", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
				if (ticket != null && ticket.Has("Type") && ticket.GetInt("Type") == 9) {
					hasTicket = true;
					ticketCount = ticket.Has("Num") ? ticket.GetInt("Num") : 1;
				}
				if (mResource.Mode.get<int>("MapMode", 0) > 0) {
					hasTicket = false;
				}
			}
			setReloadEndProcess();
		} catch (System.Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message), false);
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
	}
}
