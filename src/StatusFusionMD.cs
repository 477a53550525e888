/*
 * Drives the fusion screen: the player picks a base character, material characters and tuners,
 * pays in gold or prizm, and the outcome is rolled, saved and presented. Which screen is built
 * depends only on flags in mResource.Mode (FusionFlag, FusionSkillList, FusionConfimation,
 * SetSkillList, FusionEnd), so every lifecycle override repeats the same four-way test: setup
 * screen, result view leading to skill selection, skill selection list, and final result. setInit
 * loads the selections and computes the success and failure previews. setGold or setPrizm lead
 * through confirmation windows to fusionStart, fusionProcess and fusionProcessEnd, which write the
 * flags and call update so the page rebuilds in the next state. setFade then plays the outcome
 * movie and opens a chain of result windows whose callbacks hand control from one to the next.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class StatusFusionMD:PageModule {
	// 各種データの保持
	protected bool isDontMovieUpdate;										// 配合で呼び出されるか
	/// <summary>
	/// Loaded in setInit from the BaseData mode value; compared with charaData in the result
	/// windows to detect evolution and level-up.
	/// </summary>
	protected EquipmentData baseChara = null;								// ベースキャラ
	/// <summary>
	/// Maps each tuner object's URI string to its ID field; the keys are deleted from storage after
	/// fusion and the values feed every mParams calculation. A repeated URI in TunerData makes Add
	/// throw inside setInit's try block.
	/// </summary>
	protected Dictionary<string,string> tunerID = null;						// チューナーの持ち受け用の配列
	protected List<EquipmentData> materialChara = null;						// 素材キャラ
	protected ScrollListModule grid;
	protected SkillViewModule skillView;
	protected GenericButton submitButton = null;							// セットボタン
	/// <summary>
	/// Keys are tagged entries such as "A:2" built in the skill-selection state, values the plain
	/// skill ID; the index suffix keeps repeated IDs distinct as dictionary keys.
	/// </summary>
	protected Dictionary<string,string> skillIDs = null;					// 生成対象のスキルIDと実IDの連想配列
	/// <summary>
	/// Last tagged skill entry tapped in the list; setSkillSelectConfimation and setData act on it
	/// after the window closes.
	/// </summary>
	protected string sdata;													// 対象のデータ保持用
	/// <summary>
	/// Tagged candidates whose plain ID the character does not already carry; also decides whether
	/// result windows show Next or Close.
	/// </summary>
	protected List<string> newSkillID = null;								// 新規スキル、今回の配合で入るスキルID格納用
	protected List<string> listSkillID = null;								// 対象のスキル一覧
	/// <summary>
	/// Holds plain ability IDs of the base after setInit, but tagged "ID:index" entries once the
	/// skill-selection state rebuilds it; submitting needs at least this many selections.
	/// </summary>
	protected List<string> nowSkillID = null;								// 現在セットされているスキルID
	/// <summary>
	/// Tagged entries chosen in the skill list, persisted to FusionSelectSkillList after each
	/// change so a rebuild can restore them.
	/// </summary>
	protected List<string> selectSkillID = null;							// 選択スキルID格納用
	/// <summary>
	/// Plain IDs stripped from selectSkillID in fusionSkillProcess; becomes the SetSkillList mode
	/// value that marks the skill edit as done.
	/// </summary>
	protected List<string> registerSkillID = null;							// セットしたスキルID格納用
	/// <summary>
	/// Multiplied by 100 and compared with a roll of mResource.Random.range(0, 10000), e.g. 75
	/// succeeds when the roll is below 7500.
	/// </summary>
	protected int successPercent;		// 成功率(パーセント)
	protected long expSuccess;			// 成功時の取得EXP
	protected long expFailed;			// 失敗時の取得EXP
	protected int plusSuccess;			// 成功時の取得PLUS
	protected int plusFailed;			// 失敗時の取得PLUS
	/// <summary>
	/// Set only by setGoldConfimation or setPrizmConfimation, then passed to fusionStart by
	/// setFusionConfimation.
	/// </summary>
	protected mParams.PaymentType payType;			// 選択支払い方法
	protected int payPrizm;			// 支払プリズム
	protected int payGold;			// 支払ゴールド
	protected EquipmentData charaDataFailed = null;							// 算出失敗キャラクター
	/// <summary>
	/// Preview shown on the setup screen and used as the ID for gold and prizm pricing and for the
	/// fusion detail windows.
	/// </summary>
	protected EquipmentData charaDataView = null;							// 確認用に返すキャラ(基本的に成功したキャラ)
	protected EquipmentData charaDataSuccess = null;						// 算出成功キャラクター
	// 以下表示系
	public UIPanel blackOut;									// ブラックアウトパネル
	/// <summary>
	/// Prewarmed in setContents to ramp BGM from the current volume down to 0; played when the
	/// tuning movie starts.
	/// </summary>
	protected EffectController<Fade> bgmFade = null;							// BGMフェードエフェクト用
	/// <summary>
	/// Played while the fusion is processed; setFade waits for it to stop before showing the
	/// outcome movie.
	/// </summary>
	protected MovieTexModule movie = null;									// ムービー読み込みコーデック
	/// <summary>
	/// Played by setFade when isSuccess is true; failedMovie is played otherwise.
	/// </summary>
	protected MovieTexModule successMovie = null;							// ムービー読み込みコーデック
	protected MovieTexModule failedMovie = null;							// ムービー読み込みコーデック
	/// <summary>
	/// Created once by showCharactor or showCharactorSkill and reused; the post-fusion states call
	/// setShow on it.
	/// </summary>
	public Charactor3DImage chara3DImage;						// キャラクター表示用のオブジェクト
	public CharactorDetailModule charaDetail;					// キャラクター情報確認用
	protected bool isSuccess;
	/// <summary>
	/// 0 for a normal fusion, which saves the character and consumes materials in fusionProcess;
	/// set to 1 when the selection list is built. Assigned from mParams.getFusionSkillSet in
	/// setInit, and fusionProcessEnd also tests for 2.
	/// </summary>
	protected int isSkillSetMode = 0;
	/// <summary>
	/// Detail panel on the setup screen, shown in setShow.
	/// </summary>
	protected FusionDetailModule fusionButton;					// 配合詳細表示
	protected GenericButton baseButton = null;								// ボタン
	protected GenericButton tunerButton = null;								// ボタン
	protected GenericButton materialButton = null;							// ボタン
	// 以下ウィンドウ表示系
	protected EquipmentData fusionSelectData = null;						// アピリフィルド確認画面で使う番号
	protected string fusionSelectSkillData = null;										// スキルアピリフィルド確認画面で使う番号
	protected string fusionData = null;													// サポートで使う番号
	protected string fusionSelectTuner = null;										// サポートで使う番号
	/// <summary>
	/// Registers the page name, title and ModeData.Mode.Status with the base class; the empty
	/// define arrays declare no extra assets.
	/// </summary>
	protected override void initData() {
		base.initData("StatusFusion", "IStatus", Localization.Get("StatusFusionPage"), string.Empty, false, ModeData.Mode.Status, false, false, true, false, false, new mDefine[0], new mDefine[0]);
	}
	/// <summary>
	/// Picks one of the two precomputed EXP gains by the rolled outcome; before any roll isSuccess
	/// holds the value restored in setInit, false by default.
	/// </summary>
	protected long exp {
		get {
			if (!isSuccess) {
				return expFailed;
			}
			return expSuccess;
		}
	}
	protected long plus {
		get {
			if (!isSuccess) {
				return plusFailed;
			}
			return plusSuccess;
		}
	}
	/// <summary>
	/// Reads the outcome-specific result; the setter writes both fields, so after setInit reloads a
	/// finished fusion from FusionChara the getter returns that one character whatever isSuccess
	/// is.
	/// </summary>
	protected EquipmentData charaData {
		get {
			if (!isSuccess) {
				return charaDataFailed;
			}
			return charaDataSuccess;
		}
		set {
			charaDataSuccess = charaDataFailed = value;
		}
	}
	/// <summary>
	/// Locks Back, Edit, the footer and scouting in both post-fusion states that precede the saved
	/// skill edit, so the player cannot leave mid-flow; setFade releases them in the final result
	/// state.
	/// </summary>
	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(string.Empty);
		controlModule = ControlModule.Initialize(this.gameObject, this.transform, controller, Setting.StatusFusion.LeftMenu, Setting.StatusFusion.RightMenu);
		selectSkillID = new List<string>();
		// The first test matches the result view that leads to skill selection, the second the
		// selection list itself; both apply the same lock.
		if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && !mResource.Mode.isGetNow("FusionConfimation")) {
			#region MenuDisable
			controlModule.setState(ModeData.ControlMode.Back,false);
			controlModule.setState(ModeData.ControlMode.Edit,false);
			controller.footerModule.setAllDisable();
			controller.nowPage.isPushCancel = true;
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
			#endregion
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && mResource.Mode.isGetNow("FusionConfimation")) {
			#region MenuDisable
			controlModule.setState(ModeData.ControlMode.Back,false);
			controlModule.setState(ModeData.ControlMode.Edit,false);
			controller.footerModule.setAllDisable();
			controller.nowPage.isPushCancel = true;
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
			#endregion
		}
	}
	/// <summary>
	/// Builds one of four layouts from the Mode flags; the last branch is the setup screen shown
	/// before any fusion.
	/// </summary>
	protected override void setContents() {
		base.setContents();
		#region BlackOut
		// Full-screen blackout parented to this page and offset for landscape; fusionStart fades
		// it in and setFade fades it out and hides it.
		blackOut = mLayout.setPanel(Setting.Common.BlackOut.DesignBig.clone.set(this.transform).add(mResource.Instance.scene.isLandscape ? -Setting.Common.LandscapeOffset : Vector3.zero).set(0).set(false));
		mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled).set(Color.white));
		bgmFade = EffectController<Fade>.Prewarm(this.gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume,mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));
		#endregion
		// Ensures tower data exists, since fusionProcess and fusionSkillProcess copy the new
		// character into tower edits when it is set.
		if (!mResource.Tower.isSet()) {
			mResource.Tower = TowerData.loadData();
		}
		// Result view of a fusion that grants a skill choice: shows the character and a Next
		// button whose setSkillSubmit moves to the selection list.
		if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && !mResource.Mode.isGetNow("FusionConfimation")) {
			controller.infomationModule.sub(charaData.name);
			DisableMoveCheck();
			showCharactor();
			if (mResource.Instance.scene.isLandscape) {
				submitButton = GenericButton.Initialize(0, this.gameObject, "setSkillSubmit", "NextIcon", Localization.Get("Next"), null, GenericButton.Mode.LandMenu, Setting.ColorSet.Green.c, false, this.transform, Setting.GenericButton.SubmitLandButtonPosition);
			} else {
				submitButton = GenericButton.Initialize(0, this.gameObject, "setSkillSubmit", "NextIcon", Localization.Get("Next"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, false, this.transform, Setting.GenericButton.SubmitButtonPosition);
			}
			submitButton.setLight();
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && mResource.Mode.isGetNow("FusionConfimation")) {
			DisableMoveCheck();
			showCharactorSkill();
			int count = 0;
			isSkillSetMode = 1;
			selectSkillID = new List<string>();
			skillIDs = new Dictionary<string,string>();
			List<string> addSkillID = new List<string>();
			nowSkillID = new List<string>();
			// Candidates arrive as one comma-separated mode value written by fusionProcessEnd.
			listSkillID = new List<string>(mResource.Mode.now<string>("FusionSkillList", string.Empty).Split(","[0]));	// 生成候補のスキル一覧
			if (mResource.Mode.isGetNow("FusionNowSkillList")) {
				// Current skills as written by fusionProcessEnd from nowSkillID; that value is
				// written only when nowSkillID was non-empty.
				addSkillID = new List<string>(mResource.Mode.now<string>("FusionNowSkillList", string.Empty).Split(","[0]));
			} else {
				addSkillID = new List<string>();
			}
			// 何番目かを入れておく
			for (int t=0; t<listSkillID.Count; t++) {
				// Appends each position so duplicates stay separate. Example: FusionSkillList
				// "A,B,A" with FusionNowSkillList "A" gives listSkillID A:0, B:1, A:2, nowSkillID
				// A:0 and A:2, and skillIDs mapping each tagged entry back to its plain ID.
				string key = listSkillID[t];
				listSkillID[t] = key + ":" + count;
				if (addSkillID.Contains(key)) {
					nowSkillID.Add(listSkillID[t]);
				}
				skillIDs.Add(listSkillID[t],key);
				count++;
			}
			// 今付けられているスキルは除く
			newSkillID = new List<string>();
			// Keeps candidates whose plain ID matches no current skill; in the example above only
			// B:1 remains new.
			foreach (string tmp in listSkillID) {
				string[] tmps = tmp.Split(":"[0]);
				bool chk = false;
				foreach (string tmpNow in nowSkillID) {
					string[] tmpsNow = tmpNow.Split(":"[0]);
					if (tmpsNow[0] == tmps[0]) {
						chk = true;
					}
				}
				if (!chk) {
					newSkillID.Add(tmp);
				}
			}
			// First entry into the list preselects current skills the character may keep; once
			// FusionSkillSelectConfimation is set, later builds restore the saved selection
			// instead.
			if (!mResource.Mode.isGetNow("FusionSkillSelectConfimation")) {
				// 今付けられていて継承可能であれば優先でセットする
				foreach (string tmpNow in nowSkillID) {
					string[] tmpsNow = tmpNow.Split(":"[0]);
					// Checked before each add, so with 2 slots and 3 eligible current skills only
					// the first two are preselected.
					if (selectSkillID.Count >= charaData.abilitySlot) {
						break;
					}
					if (!Setting.Ability.Data.ContainsKey(tmpsNow[0])) {
						continue;
					}
					// Skips skills bound to an attribute other than NONE that differs from the
					// character's attribute.
					if (Setting.Ability.Data[tmpsNow[0]].ability.attribution != mParams.Attribution.NONE && Setting.Ability.Data[tmpsNow[0]].ability.attribution != charaData.attribution) {
						continue;
					}
					// Entries go into the selection in their tagged form, as listed in nowSkillID.
					if (!selectSkillID.Contains(skillIDs[tmpNow])) {
						selectSkillID.Add(tmpNow);
					}
				}
				// 保存しておく
				mResource.Mode.set("FusionSelectSkillList",string.Join(",",selectSkillID.ToArray()));
			} else if (string.IsNullOrEmpty(mResource.Mode.now<string>("FusionSelectSkillList", string.Empty))) {
				selectSkillID = new List<string>();
			} else {
				selectSkillID = new List<string>(mResource.Mode.now<string>("FusionSelectSkillList", string.Empty).Split(","[0]));
			}
			// The list and the skill view share selectSkillID and skillIDs, and both report taps
			// to setSkillSelect.
			grid = ScrollListModule.Initialize(this.ID,ScrollListModule.Type.FusionSkillList, this.gameObject, "setSkillSelect", Setting.StatusFusionMaterialSelect.GridView, contents.transform, new Vector3(400, 550, 0), controller, true);
			grid.add(listSkillID, selectSkillID, newSkillID, skillIDs, charaData.groupID, charaData.attribution);
			if(grid != null) {
				grid.setShow(true);
			}
			skillView = SkillViewModule.Initialize(this.gameObject, "setSkillSelect", selectSkillID, skillIDs, charaData.abilitySlot, SkillViewModule.Mode.FusionList, contents.transform, new Vector3(260, 905, 0), controller);
			skillView.transform.localScale = new Vector3(0.8f,0.8f,1f);
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically , mLayout.setSprite(Setting.StatusFusionMaterialSelect.Background.clone.set(contents.transform)));
			#region SubmitButton
			// 決定ボタンの表示
			if (mResource.Instance.scene.isLandscape) {
				submitButton = GenericButton.Initialize(0, this.gameObject, "setSkillSubmit", "SubmitIcon", Localization.Get("Submit"), null, GenericButton.Mode.LandMenu, Setting.ColorSet.Green.c, false, this.transform, Setting.GenericButton.SubmitLandButtonPosition);
			} else {
				submitButton = GenericButton.Initialize(0, this.gameObject, "setSkillSubmit", "SubmitIcon", Localization.Get("Submit"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, false, this.transform, Setting.GenericButton.SubmitButtonPosition);
			}
			// Submit needs at least as many selections as current skills, e.g. 1 chosen against 2
			// current keeps it disabled.
			if (selectSkillID.Count >= nowSkillID.Count) {
				submitButton.setDisable(false);
				submitButton.setLight();
			} else {
				submitButton.setDisable(true);
				submitButton.disableLight();
			}
			#endregion
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && (mResource.Mode.isGetNow("SetSkillList") || !mResource.Mode.isGetNow("FusionSkillList"))) {
			// 配合後
			controller.infomationModule.sub(charaData.name);
			DisableMoveCheck();
			showCharactor();
		} else {
			#region FusionFrame
			controller.infomationModule.sub(pageName);
			// Setup screen: the detail panel shows charaDataView and the three frames open the
			// base, tuner and material pickers.
			fusionButton = FusionDetailModule.Initialize(this.gameObject, "setFusionSuccessDetail", FusionDetailModule.Mode.Fusion, charaDataView, listSkillID, successPercent, expFailed, contents.transform, new Vector3(400f, 430f, 0f));
			baseButton = GenericButton.Initialize(0, this.gameObject, "setBaseSelect", null, null, baseChara, GenericButton.Mode.FusionBaseFrame, Setting.ColorSet.Red.c, false, contents.transform, new Vector3(-170f, 55f, 0f));
			tunerButton = GenericButton.Initialize(0, this.gameObject, "setTunerSelect", null, null, new List<string>(tunerID.Values), GenericButton.Mode.FusionTunerFrame, Setting.ColorSet.Blue.c, false, contents.transform, new Vector3(210f, 55f, 0f));
			materialButton = GenericButton.Initialize(0, this.gameObject, "setMaterialSelect", null, null, materialChara, GenericButton.Mode.FusionMaterialFrame, Setting.ColorSet.Yellow.b, false, contents.transform, new Vector3(0f, -94f, 0f));
			#endregion
			#region PayButton
			// Without a computed result both payment buttons show placeholders and are disabled.
			if (charaData == null) {
				GenericButton.Initialize(0, this.gameObject, "setGold", "--", Localization.Get("FusionGoldButtonLabel"), null, GenericButton.Mode.InFrameGoldFusion, Setting.ColorSet.Yellow.b, true, contents.transform, new Vector3(-280f, -282f, 0f));
				GenericButton.Initialize(0, this.gameObject, "setPrizm", "--", Localization.Get("FusionPrizmButtonLabel"), null, GenericButton.Mode.InFramePrizmFusion, Setting.ColorSet.Red.c, true, contents.transform, new Vector3(280f, -282f, 0f));
			} else {
				// Gold is disabled when the balance would go negative, e.g. 500 gold against a
				// price of 800; prizm stays enabled because setPrizmConfimation offers a purchase
				// when short.
				GenericButton.Initialize(0, this.gameObject, "setGold", payGold.ToString(), Localization.Get("FusionGoldButtonLabel"), null, GenericButton.Mode.InFrameGoldFusion, Setting.ColorSet.Yellow.b, (mResource.User.gold - payGold < 0), contents.transform, new Vector3(-280f, -282f, 0f));
				GenericButton.Initialize(0, this.gameObject, "setPrizm", payPrizm.ToString(), Localization.Get("FusionPrizmButtonLabel"), null, GenericButton.Mode.InFramePrizmFusion, Setting.ColorSet.Red.c, false, contents.transform, new Vector3(280f, -282f, 0f));
			}
			#endregion
			#region MoveCheck
			// Once any selection exists, leaving the page asks for confirmation, except for the
			// three picker modes that return here.
			if (!string.IsNullOrEmpty(mResource.Mode.now<string>("MaterialData", string.Empty)) || !string.IsNullOrEmpty(mResource.Mode.now<string>("BaseData", string.Empty)) || !string.IsNullOrEmpty(mResource.Mode.now<string>("TunerData", string.Empty))) {
				List<ModeData.Mode> ignoreMode = new List<ModeData.Mode>();
				ignoreMode.Add(ModeData.Mode.Status_Fusion_BaseSelect);
				ignoreMode.Add(ModeData.Mode.Status_Fusion_MaterialSelect);
				ignoreMode.Add(ModeData.Mode.Status_Fusion_TunerSelect);
				controller.nowPage.isPushCancel = true;
				EnableMoveCheck(Localization.Get("FusionExitConfimation"), ignoreMode);
			} else {
				controller.nowPage.isPushCancel = false;
			}
			#endregion
			#region Movie
			// Loads the processing movie and both outcome movies ahead of time, landscape swapping
			// the dimensions and language choosing the outcome movies; outcome movies sit at -505
			// against -500 for the processing movie.
			if (mResource.Instance.scene.isLandscape) {
				movie = MovieTexModule.Initialize("TuningMovieLandscape", -500f, new Vector3(128f, 0f, 80f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
			} else {
				movie = MovieTexModule.Initialize("TuningMovie", -500f, new Vector3(80f, 0f, 128f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
			}
			if (mResource.Instance.scene.isLandscape) {
				if (mResource.Instance.lang == mResource.Language.Japanese) {
					successMovie = MovieTexModule.Initialize("TuningMovieSuperSuccessJPLandscape", -505f, new Vector3(128f, 0f, 80f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
					failedMovie = MovieTexModule.Initialize("TuningMovieSuccessJPLandscape", -505f, new Vector3(128f, 0f, 80f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
				} else {
					successMovie = MovieTexModule.Initialize("TuningMovieSuperSuccessENLandscape", -505f, new Vector3(128f, 0f, 80f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
					failedMovie = MovieTexModule.Initialize("TuningMovieSuccessENLandscape", -505f, new Vector3(128f, 0f, 80f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
				}
			} else if (mResource.Instance.lang == mResource.Language.Japanese) {
				successMovie = MovieTexModule.Initialize("TuningMovieSuperSuccessJP", -505f, new Vector3(80f, 0f, 128f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
				failedMovie = MovieTexModule.Initialize("TuningMovieSuccessJP", -505f, new Vector3(80f, 0f, 128f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
			} else {
				successMovie = MovieTexModule.Initialize("TuningMovieSuperSuccessEN", -505f, new Vector3(80f, 0f, 128f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
				failedMovie = MovieTexModule.Initialize("TuningMovieSuccessEN", -505f, new Vector3(80f, 0f, 128f), true, MovieTexModule.FadeType.WhiteWhite, mResource.Instance.rootPanel.transform, Vector3.zero, (MainController)controller);
			}
			#endregion
		}
	}
	/// <summary>
	/// Loads the tuning movie audio bundle before display, showing a network error if loading
	/// fails.
	/// </summary>
	protected override IEnumerator thumbCheck() {
		yield return StartCoroutine(mAsset.loadAssetAudio(new mDefine[]{
			new mDefine("AudioClip", "tuningmovie.unity3d", "TuningMovie"),
		}, controller.showError(Localization.Get("network related exception"))));
	}
	protected override void setShow() {
		base.setShow();
		mResource.Asset.loadSound(Setting.StatusFusion.DefineSoundResource);
		// Post-fusion states show the 3D character and its publisher text; the setup screen shows
		// the detail panel and tutorials instead.
		if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && !mResource.Mode.isGetNow("FusionConfimation")) {
			if (chara3DImage != null) {
				chara3DImage.setShow();
			}
			controller.infomationModule.msg(Setting.Artist.Data[Setting.Equipment.Data[charaData.ID].equipment.publisherID].text.name);
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && mResource.Mode.isGetNow("FusionConfimation")) {
			controller.infomationModule.set("FusionSelectSkill", new string[0]);
			controller.infomationModule.sub(Localization.Get("FusionSelectSkill"));
			if (chara3DImage != null) {
				chara3DImage.setShow();
			}
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && (mResource.Mode.isGetNow("SetSkillList") || !mResource.Mode.isGetNow("FusionSkillList"))) {
			// 配合後
			if (chara3DImage != null) {
				chara3DImage.setShow();
			}
			controller.infomationModule.msg(Setting.Artist.Data[Setting.Equipment.Data[charaData.ID].equipment.publisherID].text.name);
		} else {
			// 配合選択画面を開く
			if (fusionButton != null) {
				fusionButton.setShow();
			}
			controller.infomationModule.set("Fusion", new string[0]);
			#region Tutorial
			// Offers the next tutorial step in order: start, then materials once a base is chosen,
			// then confirmation once base and materials exist.
			if (!TutorialController.isTutorial()) {
				if (!mResource.User.isTutorial("FusionStart")) {
					mResource.Instance.turoailWindow.set("FusionStart");
				} else if (!mResource.User.isTutorial("FusionMaterialStart") && mResource.User.isTutorial("FusionBaseSelect") && baseChara != null) {
					mResource.Instance.turoailWindow.set("FusionMaterialStart");
				} else if (!mResource.User.isTutorial("FusionConfimation") && mResource.User.isTutorial("FusionMaterialSelect") && baseChara != null && materialChara != null && materialChara.Count > 0) {
					mResource.Instance.turoailWindow.set("FusionConfimation");
				}
			}
			#endregion
		}
	}
	/// <summary>
	/// Runs when update is called after fusionProcessEnd, fusionSkillProcessEnd or setSkillSubmit,
	/// rebuilding the view for the new Mode state.
	/// </summary>
	protected override void setUpdate(ModeData.ControlMode mode) {
		base.setUpdate(mode);
		// チュートリアル用
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}
		// Result view before skill selection: replace the submit button, show the character and
		// lock navigation again.
		if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && !mResource.Mode.isGetNow("FusionConfimation")) {
			// 決定ボタンを消す
			if (submitButton != null) {
				GameObject.Destroy(submitButton.gameObject);
			}
			DisableMoveCheck();
			showCharactor();
			// ボタンを生成する
			if (submitButton == null) {
				if (mResource.Instance.scene.isLandscape) {
					submitButton = GenericButton.Initialize(0, this.gameObject, "setSkillSubmit", "NextIcon", Localization.Get("Next"), null, GenericButton.Mode.LandMenu, Setting.ColorSet.Green.c, false, this.transform, Setting.GenericButton.SubmitLandButtonPosition);
				} else {
					submitButton = GenericButton.Initialize(0, this.gameObject, "setSkillSubmit", "NextIcon", Localization.Get("Next"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, false, this.transform, Setting.GenericButton.SubmitButtonPosition);
				}
				submitButton.setLight();
			}
			#region MenuDisable
			controlModule.setState(ModeData.ControlMode.Back,false);
			controlModule.setState(ModeData.ControlMode.Edit,false);
			controller.footerModule.setAllDisable();
			controller.nowPage.isPushCancel = true;
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
			#endregion
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && mResource.Mode.isGetNow("FusionConfimation")) {
			// Same list construction as in setContents, for when the state is reached through
			// update rather than a fresh load.
			DisableMoveCheck();
			showCharactorSkill();
			int count = 0;
			isSkillSetMode = 1;
			selectSkillID = new List<string>();
			skillIDs = new Dictionary<string,string>();
			List<string> addSkillID = new List<string>();
			nowSkillID = new List<string>();
			listSkillID = new List<string>(mResource.Mode.now<string>("FusionSkillList", string.Empty).Split(","[0]));	// 生成候補のスキル一覧
			if (mResource.Mode.isGetNow("FusionNowSkillList")) {
				addSkillID = new List<string>(mResource.Mode.now<string>("FusionNowSkillList", string.Empty).Split(","[0]));
			} else {
				addSkillID = new List<string>();
			}
			// 何番目かを入れておく
			for (int t=0; t<listSkillID.Count; t++) {
				string key = listSkillID[t];
				listSkillID[t] = key + ":" + count;
				if (addSkillID.Contains(key)) {
					nowSkillID.Add(listSkillID[t]);
				}
				skillIDs.Add(listSkillID[t],key);
				count++;
			}
			// 今付けられているスキルは除く
			newSkillID = new List<string>();
			foreach (string tmp in listSkillID) {
				string[] tmps = tmp.Split(":"[0]);
				bool chk = false;
				foreach (string tmpNow in nowSkillID) {
					string[] tmpsNow = tmpNow.Split(":"[0]);
					if (tmpsNow[0] == tmps[0]) {
						chk = true;
					}
				}
				if (!chk) {
					newSkillID.Add(tmp);
				}
			}
			if (!mResource.Mode.isGetNow("FusionSkillSelectConfimation")) {
				// 今付けられていて継承可能であれば優先でセットする
				foreach (string tmpNow in nowSkillID) {
					string[] tmpsNow = tmpNow.Split(":"[0]);
					if (selectSkillID.Count >= charaData.abilitySlot) {
						break;
					}
					if (!Setting.Ability.Data.ContainsKey(tmpsNow[0])) {
						continue;
					}
					if (Setting.Ability.Data[tmpsNow[0]].ability.attribution != mParams.Attribution.NONE && Setting.Ability.Data[tmpsNow[0]].ability.attribution != charaData.attribution) {
						continue;
					}
					if (!selectSkillID.Contains(tmpNow)) {
						selectSkillID.Add(tmpNow);
					}
				}
				// 保存しておく
				mResource.Mode.set("FusionSelectSkillList",string.Join(",",selectSkillID.ToArray()));
			} else if (string.IsNullOrEmpty(mResource.Mode.now<string>("FusionSelectSkillList", string.Empty))) {
				selectSkillID = new List<string>();
			} else {
				selectSkillID = new List<string>(mResource.Mode.now<string>("FusionSelectSkillList", string.Empty).Split(","[0]));
			}
			grid = ScrollListModule.Initialize(this.ID,ScrollListModule.Type.FusionSkillList, this.gameObject, "setSkillSelect", Setting.StatusFusionMaterialSelect.GridView, contents.transform, new Vector3(400, 550, 0), controller, true);
			grid.add(listSkillID, selectSkillID, newSkillID, skillIDs, charaData.groupID, charaData.attribution);
			if(grid != null) {
				grid.setShow(true);
			}
			skillView = SkillViewModule.Initialize(this.gameObject, "setSkillSelect", selectSkillID, skillIDs, charaData.abilitySlot, SkillViewModule.Mode.FusionList, contents.transform, new Vector3(260, 905, 0), controller);
			skillView.transform.localScale = new Vector3(0.8f,0.8f,1f);
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically , mLayout.setSprite(Setting.StatusFusionMaterialSelect.Background.clone.set(contents.transform)));
			#region SubmitButton
			// 決定ボタンの表示
			if (submitButton == null) {
				// Reached only when no submit button exists yet; setData keeps an existing
				// button's state current.
				if (mResource.Instance.scene.isLandscape) {
					submitButton = GenericButton.Initialize(0, this.gameObject, "setSkillSubmit", "SubmitIcon", Localization.Get("Submit"), null, GenericButton.Mode.LandMenu, Setting.ColorSet.Green.c, false, this.transform, Setting.GenericButton.SubmitLandButtonPosition);
				} else {
					submitButton = GenericButton.Initialize(0, this.gameObject, "setSkillSubmit", "SubmitIcon", Localization.Get("Submit"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, false, this.transform, Setting.GenericButton.SubmitButtonPosition);
				}
				if (selectSkillID.Count >= nowSkillID.Count) {
					submitButton.setDisable(false);
					submitButton.setLight();
				} else {
					submitButton.setDisable(true);
					submitButton.disableLight();
				}
			}
			#endregion
			#region MenuDisable
			controlModule.setState(ModeData.ControlMode.Back,false);
			controlModule.setState(ModeData.ControlMode.Edit,false);
			controller.footerModule.setAllDisable();
			controller.nowPage.isPushCancel = true;
			controller.nowPage.disableBack = true;
			controller.nowPage.disableScout = true;
			#endregion
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0) {
			// 配合後
			#region DefaultProcess
			if (mResource.Mode.isGetNow("SetSkillList") || !mResource.Mode.isGetNow("FusionSkillList")) {
				// ボタンをすべて消す
				if (submitButton != null) {
					// Final result: the submit button is removed and the character shown.
					GameObject.Destroy(submitButton.gameObject);
				}
				DisableMoveCheck();
				showCharactor();
			}
			#endregion
		}
	}
	/// <summary>
	/// Runs after the page redraws; shows the 3D character in post-fusion states, then re-enables
	/// input and starts setFade on the main thread.
	/// </summary>
	protected override void setReshow(ModeData.ControlMode mode) {
		base.setReshow(mode);
		// もらったデータで処理を分岐させる
		#region fusionSkillModeProcess
		if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && !mResource.Mode.isGetNow("FusionConfimation")) {
			if (chara3DImage != null) {
				chara3DImage.setShow();
			}
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && mResource.Mode.isGetNow("FusionConfimation")) {
			if (chara3DImage != null) {
				chara3DImage.setShow();
			}
		}
		#endregion
		else if (mResource.Mode.now<int>("FusionFlag", 0) > 0) {
			if (mResource.Mode.isGetNow("SetSkillList") || !mResource.Mode.isGetNow("FusionSkillList")) {
				// 配合後
				#region fusionReturn
				if (chara3DImage != null) {
					chara3DImage.setShow();
				}
				#endregion
			}
		}
		#region Default
		mResource.Instance.Disable(false);
		mResource.Thread.main = setFade(true);
		#endregion
	}
	/// <summary>
	/// Plays the outcome, reveals the page and then opens the window for the current state. With
	/// audio false, as from showError, the movies and sound are skipped but the blackout still
	/// fades.
	/// </summary>
	private IEnumerator setFade(bool audio) {
		if (!isDontMovieUpdate) {
			#region MovieTransition
			if (audio) {
				// Waits for the processing movie to finish before choosing an outcome movie.
				if (movie.isFileReady()) {
					while (movie != null && movie.isPlaying) {
						yield return null;
					}
				}
				#region AudioStop
				mResource.Audio.audioShot.Stop();
				#endregion
				if (isSuccess) {
					#region SuccessMovie
					if (successMovie.isFileReady()) {
						successMovie.Play((audio ? controller.sRare() : null));
						// One frame is yielded after Play so isPlaying can become true before the
						// wait loop tests it.
						yield return null;
						while (successMovie != null && successMovie.isPlaying) {
							yield return null;
						}
					}
					#endregion
				} else {
					#region FailedMovie
					if (failedMovie.isFileReady()) {
						failedMovie.Play((audio ? controller.sRare() : null));
						yield return null;
						while (failedMovie != null && failedMovie.isPlaying) {
							yield return null;
						}
					}
					#endregion
				}
				mResource.Instance.Disable(false);
			}
			#endregion
			#region Animation
			if (audio) {
				mResource.Audio.audioPlay(controller.sScout());
			}
			// Fades the blackout from 255 to 0 and BGM back up to its set volume; the loop ends as
			// soon as either fade finishes.
			mResource.Instance.fadeIn.Play((long)Setting.Common.BlackOut.AnimationTime, mResource.Instance.fadeIn.clone.set(blackOut, 255, 0, mTransform.EASETYPE.NONE));
			mResource.Instance.fadeOut.Play((long)Setting.Common.BlackOut.AnimationTime, mResource.Instance.fadeOut.clone.set(mResource.Audio.audioBGM, 0, mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume,mResource.Mode.setting.SoundMute), mTransform.EASETYPE.NONE));
			while (mResource.Instance.fadeIn.next && mResource.Instance.fadeOut.next) {
				yield return null;
			}
			#endregion
		}
		#region FadeControl
		// Hidden on every path, including when isDontMovieUpdate skipped the fade.
		blackOut.cachedGameObject.SetActive(false);
		#endregion
		// ウィンドウ
		mResource.Instance.Enable(false);
		#region Mode
		// Result view before skill selection: start the result window chain.
		if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && !mResource.Mode.isGetNow("FusionConfimation")) {
			controller.infomationModule.msg(Setting.Artist.Data[Setting.Equipment.Data[charaData.ID].equipment.publisherID].text.name);
			showResultWindow();
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && mResource.Mode.isGetNow("FusionConfimation")) {
			// スキル付け替え選択画面
			controller.infomationModule.set("FusionSelectSkill", new string[0]);
			controller.infomationModule.sub(Localization.Get("FusionSelectSkill"));
			// The slot-limit notice is shown only once; the flag written here makes later rebuilds
			// restore FusionSelectSkillList instead of preselecting.
			if (!mResource.Mode.isGetNow("FusionSkillSelectConfimation")) {
				// 確定までもう1段
				WindowController.Init("ErrorWindow", new ErrorWindow(this.gameObject, "setConfimationEnd",  Localization.Get("Confimation"), string.Format(Localization.Get("FusionSkillSelectConfimation"),charaData.abilitySlot), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
				mResource.Mode.set("FusionSkillSelectConfimation",1);
			}
		}
		// 配合後
		else if (mResource.Mode.now<int>("FusionFlag", 0) > 0) {
			// Final result: a fusion that went through the skill edit jumps to setExpConfimation,
			// otherwise the full chain runs; the navigation locked in setFrame is then released.
			if (mResource.Mode.isGetNow("SetSkillList") || !mResource.Mode.isGetNow("FusionSkillList")) {
				#region fusionReturn
				controller.infomationModule.msg(Setting.Artist.Data[Setting.Equipment.Data[charaData.ID].equipment.publisherID].text.name);
				if (!mResource.Mode.isGetNow("FusionConfimation")) {
					showResultWindow();
				} else {
					setExpConfimation("no");
				}
				#endregion
				#region MenuEnable
				controlModule.setState(ModeData.ControlMode.Back,true);
				controlModule.setState(ModeData.ControlMode.Edit,true);
				controller.nowPage.isPushCancel = false;
				controller.nowPage.disableBack = false;
				controller.nowPage.disableScout = false;
				controller.statusModule.setEnable();
				controller.setMenu();
				#endregion
			}
		}
		#endregion
	}
	/// <summary>
	/// Starts the result chain at the first step that applies: evolution, then PLUS gain, then EXP
	/// gain, else straight to the skill or end step. Each window's callback names the next step.
	/// </summary>
	private void showResultWindow() {
		// ベースキャラから変化していれば進化を確認する
		if (baseChara.ID != charaData.ID) {
			#region EvoConfimation
			WindowController.Init("ExpEarn", new ErrorWindow(this.gameObject, "setEvoConfimation", Localization.Get("FusionEvolutionTitle"), string.Format(Localization.Get("FusionEvolution"), baseChara.name, charaData.name), new mButton("close", Localization.Get("Next"), "NextIcon")), WindowController.WindowOption.Show);
			#endregion
		} else if (plus > 0) {
			#region PlusConfimation
			// Title and text change with the outcome; the button reads Next when new skills
			// follow, otherwise Close.
			WindowController.Init("ExpEarn", new ErrorWindow(this.gameObject, "setEvoConfimation", (isSuccess ? Localization.Get("FusionPlusBonusConfimation") : Localization.Get("Confimation")), (isSuccess ? string.Format(Localization.Get("FusionPlusEarn2"), baseChara.name, charaData.name) : string.Format(Localization.Get("FusionPlusEarn"), baseChara.name, charaData.name)), (newSkillID != null && newSkillID.Count > 0 ? new mButton("close", Localization.Get("Next"), "NextIcon") : new mButton("close", Localization.Get("CLOSE"), "CloseIcon"))), WindowController.WindowOption.Show);
			#endregion
		} else if (exp > 0) {
			#region ExpConfimation
			// Next is shown if the level rose or new skills exist.
			WindowController.Init("ExpEarn", new ErrorWindow(this.gameObject, "setLevelConfimation", (isSuccess ? Localization.Get("FusionExpBonusConfimation") : Localization.Get("Confimation")), (isSuccess ? string.Format(Localization.Get("FusionExpEarn2"), charaData.name, exp) : string.Format(Localization.Get("FusionExpEarn"), charaData.name, exp)), (baseChara.level < charaData.level || (newSkillID != null && newSkillID.Count > 0) ? new mButton("close", Localization.Get("Next"), "NextIcon") : new mButton("close", Localization.Get("CLOSE"), "CloseIcon"))), WindowController.WindowOption.Show);
			#endregion
		} else {
			setExpConfimation("no");
		}
	}
	/// <summary>
	/// Step after evolution or PLUS: shows the EXP gain when there is any, otherwise skips ahead.
	/// The mode argument is ignored.
	/// </summary>
	public void setEvoConfimation(string mode) {
		if (exp > 0) {
			#region WindowAccess
			WindowController.Init("ExpEarn", new ErrorWindow(this.gameObject, "setLevelConfimation", (isSuccess ? Localization.Get("FusionExpBonusConfimation") : Localization.Get("Confimation")), (isSuccess ? string.Format(Localization.Get("FusionExpEarn2"), charaData.name, exp) : string.Format(Localization.Get("FusionExpEarn"), charaData.name, exp)), (baseChara.level < charaData.level || (newSkillID != null && newSkillID.Count > 0) ? new mButton("close", Localization.Get("Next"), "NextIcon") : new mButton("close", Localization.Get("CLOSE"), "CloseIcon"))), WindowController.WindowOption.Show);
			#endregion
		} else {
				setExpConfimation("no");
		}
	}
	/// <summary>
	/// Announces a level-up when the level rose, or when the character evolved and is above level
	/// 1.
	/// </summary>
	public void setLevelConfimation(string mode) {
		// レベルが上がっていれば確認する
		if (baseChara.level < charaData.level || (baseChara.ID != charaData.ID && charaData.level > 1)) {
			#region WindowAccess
			WindowController.Init("ExpEarn", new ErrorWindow(this.gameObject, "setExpConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("FusionLevelUp"), charaData.name, charaData.level), (newSkillID != null && newSkillID.Count > 0 ? new mButton("close", Localization.Get("Next"), "NextIcon") : new mButton("close", Localization.Get("CLOSE"), "CloseIcon"))), WindowController.WindowOption.Show);
			#endregion
		} else {
				setExpConfimation("");
		}
	}
	/// <summary>
	/// Announces acquired skills only after a skill edit, marked by SetSkillList; otherwise goes to
	/// the end step.
	/// </summary>
	public void setExpConfimation(string mode) {
		#region Mode
#region WindowAccess
		if (mResource.Mode.isGetNow("SetSkillList")) {
			WindowController.Init("ExpEarn", new ErrorWindow(this.gameObject, "setConfimationEnd", Localization.Get("Confimation"), string.Format(Localization.Get("FusionSkillEarn"), charaData.name), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
		} else {
				setConfimationEnd("no");
		}
#endregion
		#endregion
	}
	/// <summary>
	/// Last step of every window chain: shows the tutorial matching the current state, and in the
	/// final result refreshes the publisher text.
	/// </summary>
	public void setConfimationEnd(string mode) {
		#region Mode
#region fusionSkillModeProcessModeLoop
		if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && !mResource.Mode.isGetNow("FusionConfimation")) {
			#region Tutorial
			if (!TutorialController.isTutorial()) {
				if (!mResource.User.isTutorial("FusionEndConfimation") && !mResource.User.isTutorial("FusionEnd") && mResource.User.isTutorial("FusionConfimation")) {
					// チュートリアル終了後に処理する項目
					mResource.Instance.turoailWindow.set("FusionEndConfimation");
				}
			}
			#endregion
		} else if (mResource.Mode.now<int>("FusionFlag", 0) > 0 && !mResource.Mode.isGetNow("SetSkillList") && mResource.Mode.isGetNow("FusionSkillList") && mResource.Mode.isGetNow("FusionConfimation")) {
			// 配合スキルを選択したとき
			#region Tutorial
			if (!TutorialController.isTutorial()) {
				if (!mResource.User.isTutorial("FusionSkillConfimation")) {
					// チュートリアル終了後に処理する項目
					mResource.Instance.turoailWindow.set("FusionSkillConfimation");
				}
			}
			#endregion
		}
		#endregion
		else if (mResource.Mode.now<int>("FusionFlag", 0) > 0) {
			// 配合後
			#region DefaultProcess
			if (mResource.Mode.isGetNow("SetSkillList") || !mResource.Mode.isGetNow("FusionSkillList")) {
				controller.infomationModule.msg(Setting.Artist.Data[Setting.Equipment.Data[charaData.ID].equipment.publisherID].text.name);
				#region Tutorial
				if (!TutorialController.isTutorial()) {
					if (!mResource.User.isTutorial("FusionEnd") && mResource.User.isTutorial("FusionConfimation")) {
						// チュートリアル終了後に処理する項目
						mResource.Instance.turoailWindow.set("FusionEnd");
					}
				}
				#endregion
			}
			#endregion
		}
		#endregion
	}
	/// <summary>
	/// Leaving the page releases the tuning audio, the 3D character and any movies whose objects
	/// still exist.
	/// </summary>
	public override void setExit() {
		base.setExit();
		#region Unclear
		// 一応Clearはする
		mResource.Asset.clearSound(new mDefine[]{
			new mDefine("AudioClip", "tuningmovie.unity3d", "TuningMovie"),
		});
		if (chara3DImage != null) {
			chara3DImage.setEnd();
		}
		if (movie != null && movie.gameObject != null) {
			Destroy(movie.gameObject);
		}
		if (successMovie != null && successMovie.gameObject != null) {
			Destroy(successMovie.gameObject);
		}
		if (failedMovie != null && failedMovie.gameObject != null) {
			Destroy(failedMovie.gameObject);
		}
		#endregion
	}
	/// <summary>
	/// Returns silently while no result exists. The attribute particle is loaded before the 3D
	/// image, which takes it by name; the image is created only once, while the detail module is
	/// rebuilt on every call.
	/// </summary>
	public void showCharactor() {
		if (charaData == null) {
			return;
		}
		// 塗り替え
		#region ChangeProperty
		controller.infomationModule.sub(charaData.name);
		// パーティクルのあれ
		mResource.Component.loadParticle(new mDefine[]{
			new mDefine("Particle", Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)charaData.attribution], Setting.Common.Effect.ParticleName),
		});
		if (chara3DImage == null) {
			chara3DImage = Charactor3DImage.Initialize(0, mResource.Component.getParticle(Setting.Common.Effect.ParticleName), charaData, Charactor3DImage.Mode.Single, this.transform, new Vector3(400f, 640f, 0f));
		}
		charaDetail = CharactorDetailModule.Initialize(this.gameObject, "setAbilitySelect", null, charaData, contents.transform, new Vector3(400f, 640f, 0f));
		#endregion
	}
	/// <summary>
	/// Variant for the selection list: same particle and 3D image, without the detail module or
	/// subtitle.
	/// </summary>
	public void showCharactorSkill() {
		if (charaData == null) {
			return;
		}
		// 塗り替え
		#region ChangeProperty
		// パーティクルのあれ
		mResource.Component.loadParticle(new mDefine[]{
			new mDefine("Particle", Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)charaData.attribution], Setting.Common.Effect.ParticleName),
		});
		if (chara3DImage == null) {
			chara3DImage = Charactor3DImage.Initialize(0, mResource.Component.getParticle(Setting.Common.Effect.ParticleName), charaData, Charactor3DImage.Mode.Single, this.transform, new Vector3(400f, 640f, 0f));
		}
		#endregion
	}
	#region Profile
	/// <summary>
	/// data is a tagged entry such as "A:2", of which only "A" is shown; the button offers removal
	/// when the entry is already selected.
	/// </summary>
	public void setSkillSelect(string data) {
		if (data == null) {
			return;
		}
		sdata = data;
		#region WindowAccess
		string[] tmp = data.Split(":"[0]);
		WindowController.Init("SkillInfomation", new SkillInfomationWindow(this.gameObject, "setSkillSelectConfimation", tmp[0], 0, false, (selectSkillID.Contains(data) ? new mButton("yes", Localization.Get("Out"), "MinusIcon") : new mButton("yes", Localization.Get("Add"), "PlusIcon")), new mButton("no", Localization.Get("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
		#endregion
	}
	/// <summary>
	/// Long press toggles the entry at once through setData, without opening the info window.
	/// </summary>
	public void setSkillSelect_long(string data) {
		if (data == null) {
			return;
		}
		mResource.Audio.audioPlay(controller.sLongPress());
		sdata = data;
		setData();
	}
	/// <summary>
	/// Window callback: on "yes" toggles sdata, but refuses to add once all abilitySlot slots are
	/// used; removing an entry is always allowed.
	/// </summary>
	public void setSkillSelectConfimation(string mode) {
		#region Mode
		if (mode == "yes") {
			#region FrameAccess
			// フレーム内の回数以上は設定できない
			if (selectSkillID.Count >= charaData.abilitySlot && !selectSkillID.Contains(sdata)) {
				#region WindowAccess
				WindowController.Init("ErrorWindow", new ErrorWindow(this.gameObject, "close", Localization.Get("ERROR"), string.Format(Localization.Get("FusionSkillMaxError"),charaData.abilitySlot), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
				#endregion
				return;
			}
			#endregion
			setData();
		}
		#endregion
	}
	/// <summary>
	/// Toggles sdata, updates the submit button, persists the selection and rebuilds the views.
	/// Setting isDontMovieUpdate keeps later redraws from replaying the fusion movie.
	/// </summary>
	public void setData() {
		if (selectSkillID.Contains(sdata)) {
			selectSkillID.Remove(sdata);
		} else {
			selectSkillID.Add(sdata);
		}
		// 現在のスキル数以上選択していれば決定できる
		if (selectSkillID.Count >= nowSkillID.Count) {
			submitButton.setDisable(false);
			submitButton.setLight();
		} else {
			submitButton.setDisable(true);
			submitButton.disableLight();
		}
		// 保存しておく
		if (selectSkillID != null && selectSkillID.Count > 0) {
			// An empty selection is stored as an empty string, which the list builders read back
			// as no selection.
			mResource.Mode.set("FusionSelectSkillList",string.Join(",",selectSkillID.ToArray()));
		} else {
			mResource.Mode.set("FusionSelectSkillList",string.Empty);
		}
		isDontMovieUpdate = true;
#region ListRebuild
		if(grid != null && grid.gameObject != null) {
			// Refreshes only the toggled row, while the skill view is destroyed and rebuilt from
			// selectSkillID.
			grid.setFav(new List<string>() { sdata });
		}
		if (skillView != null && skillView.gameObject != null) {
			GameObject.Destroy(skillView.gameObject);
		}
		skillView = SkillViewModule.Initialize(this.gameObject, "setSkillSelect", selectSkillID, skillIDs, charaData.abilitySlot, SkillViewModule.Mode.FusionList, contents.transform, new Vector3(260, 905, 0), controller);
		skillView.transform.localScale = new Vector3(0.8f,0.8f,1f);
#endregion
	}
	/// <summary>
	/// Empty id stands for an unfilled ability slot and shows a notice; ids missing from
	/// Setting.Ability.Data show nothing.
	/// </summary>
	public void setAbilitySelect(string id) {
		#region WindowAccess
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "close", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "close", id, 0, false, new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		}
		#endregion
	}
	public void setBaseSelect() {
		#region Mode
		controller.loadModule(ModeData.Mode.Status_Fusion_BaseSelect);
		#endregion
	}
	/// <summary>
	/// Blocked with a tutorial hint during the tutorial or until FusionMaterialStart is done.
	/// </summary>
	public void setMaterialSelect() {
		if (TutorialController.isTutorial() || !mResource.User.isTutorial("FusionMaterialStart")) {
			// チュートリアル用
			mResource.Instance.turoailWindow.Play("FusionBaseErrorSelect");
			return;
		}
		#region Mode
		controller.loadModule(ModeData.Mode.Status_Fusion_MaterialSelect);
		#endregion
	}
	/// <summary>
	/// Tuners additionally require the FusionEnd tutorial step.
	/// </summary>
	public void setTunerSelect() {
		if (TutorialController.isTutorial() || !mResource.User.isTutorial("FusionMaterialStart")) {
			// チュートリアル用
			mResource.Instance.turoailWindow.Play("FusionBaseErrorSelect");
			return;
		}
		if (TutorialController.isTutorial() || !mResource.User.isTutorial("FusionEnd")) {
			// チュートリアル用
			mResource.Instance.turoailWindow.Play("FusionMaterialErrorSelect");
			return;
		}
		#region Mode
		controller.loadModule(ModeData.Mode.Status_Fusion_TunerSelect);
		#endregion
	}
	/// <summary>
	/// The list, detail, character and skill windows below form a stack; each Return callback
	/// reopens its parent using the id stored by the call that opened it.
	/// </summary>
	public void setFusionList(string id) {
		WindowController.Init("FusionList", new FusionListWindow(this.gameObject, "setFusionListReturn", "setFusionDetail", "setFusionCharaList", id, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
	}
	public void setFusionDetail(string id) {
		fusionData = id;
		WindowController.Init("FusionDetail", new FusionInfomationWindow(this.gameObject, "setFusionReturn", "setFusionChara", "setFusionTuner", id,charaDataView.ID, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
	}
	public void setFusionTuner(string id) {
		fusionSelectTuner = id;
		WindowController.Init("FusionDetail", new TunerInfomationWindow(this.gameObject, "setFusionCharaReturn", "setFusionCharaTunerSkill", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
	}
	/// <summary>
	/// Stored so setFusionCharaSkillReturn can reopen this window after a skill view.
	/// </summary>
	public void setFusionChara(string id) {
		fusionSelectData = new EquipmentData(id,0,0);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(this.gameObject, "setFusionCharaReturn", "setFusionCharaSkill", null, fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
	}
	public void setFusionCharaList(string id) {
		fusionSelectData = new EquipmentData(id,0,0);
		WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(this.gameObject, "setFusionListCharaReturn", "setFusionCharaListSkill", null, fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
	}
	public void setFusionCharaTunerSkill(string id) {
		fusionSelectSkillData = id;
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setFusionCharaTunerSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "setFusionCharaTunerSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		}
	}
	public void setFusionCharaSkill(string id) {
		fusionSelectSkillData = id;
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setFusionCharaSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "setFusionCharaSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		}
	}
	public void setFusionCharaListSkill(string id) {
		fusionSelectSkillData = id;
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setFusionCharaListSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "setFusionCharaListSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		}
	}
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
		setFusionList(charaDataView.ID);
	}
	public void setFusionListReturn(string mode) {
		setFusionSuccessDetail();
	}
	public void setFusionReturn(string mode) {
		// 呼び出し元によって同じ後方画面になる
		setFusionList(charaDataView.ID);
	}
	#endregion
	#region Profile
	/// <summary>
	/// Root of the detail stack: shows charaDataView and chains to its skills and to the fusion
	/// list.
	/// </summary>
	public void setFusionSuccessDetail() {
		if (charaData == null) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "close", Localization.Get("Infomation"), Localization.Get("FusionCharaEmpty"), new mButton("exit", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
		} else {
			WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(this.gameObject, "close", "setFusionDetailSkillSelect", "setFusionList", charaDataView, new mButton("exit", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
		}
	}
	public void setFusionDetailReturn(string mode) {
		setFusionSuccessDetail();
	}
	public void setFusionDetailSkillSelect(string id) {
		if (string.IsNullOrEmpty(id)) {
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setFusionDetailReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("yes", Localization.Get("RETURN"), "BackIcon")), WindowController.WindowOption.Show);
		} else if (Setting.Ability.Data.ContainsKey(id)) {
			// Passes the AbilityNumber mode value, -1 when absent.
			WindowController.Init("CharactorInfomation", new SkillInfomationWindow(this.gameObject, "setFusionDetailReturn", id, mResource.Mode.now<int>("AbilityNumber", -1), false, new mButton("yes", Localization.Get("RETURN"), "BackIcon")), WindowController.WindowOption.Show);
		}
	}
	#endregion
	#region Fusion
	/// <summary>
	/// Opens the gold confirmation only when base, materials and a result exist and the balance
	/// covers payGold; otherwise nothing happens.
	/// </summary>
	public void setGold() {
		#region ErrorCheck
		if (baseChara == null) {
			return;
		}
		if (materialChara == null || materialChara.Count < 1) {
			return;
		}
		if (charaData == null) {
			return;
		}
		if (mResource.User.gold < payGold) {
			// 払えなくてリターンは無理
			return;
		}
		#endregion
		#region MainProcess
		// チュートリアル用
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}
		#region WindowAccess
		WindowController.Init("GoldConfimation", new ErrorWindow(this.gameObject, "setGoldConfimation", Localization.Get("Confimation"), (!TutorialController.isTutorial() ? string.Format(Localization.Get("FusionGoldUseConfimation"), payGold) : Localization.Get("FusionGoldUseConfimationTutorial")), new mButton("yes", Localization.Get("Start"), "SubmitIcon"), new mButton("no", Localization.Get("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
		#endregion
		#endregion
	}
	/// <summary>
	/// Final yes disables input and starts fusionStart on the main thread with the payment type
	/// chosen earlier.
	/// </summary>
	public void setFusionConfimation(string mode) {
		if (mode != "yes") {
			return;
		}
		mResource.Instance.Disable(false);
		// 開始
		mResource.Thread.main = fusionStart(payType);
	}
	/// <summary>
	/// Records the payment type before the second confirmation.
	/// </summary>
	public void setGoldConfimation(string mode) {
		if (mode != "yes") {
			return;
		}
		payType = mParams.PaymentType.Gold;
		#region WindowAccess
		WindowController.Init("Confimation", new ErrorWindow(this.gameObject, "setFusionConfimation", Localization.Get("Confimation"), Localization.Get("FusionConfimation"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
		#endregion
	}
	/// <summary>
	/// Unlike gold, the balance is checked only after confirming, in setPrizmConfimation.
	/// </summary>
	public void setPrizm() {
		#region ErrorCheck
		if (baseChara == null) {
			return;
		}
		if (materialChara == null || materialChara.Count < 1) {
			return;
		}
		if (charaData == null) {
			return;
		}
		#endregion
		#region MainProcess
		// チュートリアル用
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}
		#region WindowAccess
		WindowController.Init("PrizmConfimation", new ErrorWindow(this.gameObject, "setPrizmConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("FusionPrizmUseConfimation"), payPrizm), new mButton("yes", Localization.Get("Start"), "SubmitIcon"), new mButton("no", Localization.Get("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
		#endregion
		#endregion
	}
	public void setPrizmConfimation(string mode) {
		if (mode != "yes") {
			return;
		}
		// Charged and free prizm are pooled, e.g. 30 + 50 covers a price of 80; when short the
		// purchase window opens instead.
		if (mResource.User.prizm_charge + mResource.User.prizm_free < payPrizm) {
			// 払えないからプリズム購入確認ウィンドウを出す
			WindowController.Init("ItemWindow", new PrizmWindow(this.gameObject, "boughtPrizm", Localization.Get("PrizmList"), Localization.Get("PrizmEmpty"), new mButton("close", Localization.Get("CANCEL")), new mButton("bought", Localization.Get("BOUGHT"))), WindowController.WindowOption.Show);
			return;
		}
		#region MainProcess
		payType = mParams.PaymentType.Prizm;
		#region WindowAccess
		WindowController.Init("Confimation", new ErrorWindow(this.gameObject, "setFusionConfimation", Localization.Get("Confimation"), Localization.Get("FusionConfimation"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
		#endregion
		#endregion
	}
	/// <summary>
	/// Any button other than close reports the purchase and routes back to setPrizmConfimation.
	/// </summary>
	public void boughtPrizm(string mode) {
		if (mode != "close") {
			#region WindowAccess
			WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject, "setPrizmConfimation", Localization.Get("Infomation"), Localization.Get("PrizmBought"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
			#endregion
		}
	}
	// 配合用のサーバー通信
	public IEnumerator fusionStart(mParams.PaymentType type) {
		#region MainAudio
		// fusionStart prepares the transition: it blocks interruption, stops when offline, fades
		// BGM into the tuning movie and fades the blackout in fully before handing fusionProcess
		// to the load thread.
		if (mResource.MainKeyManager != null) {
			mResource.MainKeyManager.off();
		}
		#region Tutorial
		// チュートリアル用
		if (mResource.Instance.turoailWindow.isPlaying) {
			mResource.Instance.turoailWindow.Close();
		}
		#endregion
		#endregion
		#region Connect
		// Cleared again by fusionProcessEnd or showError.
		isCantInterrupt = true;
		// 通信エラー(ネットに繋がってない端末かどうか)
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			yield break;
		}
		#endregion
		#region MovieCheck
		// If the movie file is not ready, the fusion runs with only the blackout fade.
		if (movie.isFileReady()) {
			//ここでフェードだな
			bgmFade.Play((long)Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));
			movie.Play("TuningMovie");
		}
		#endregion
		#region Animation
		blackOut.cachedGameObject.SetActive(true);
		mResource.Instance.fadeIn.Play((long)Setting.Common.BlackOut.AnimationTime,mResource.Instance.fadeIn.clone.set(blackOut,0,255,mTransform.EASETYPE.NONE));
		while (mResource.Instance.fadeIn.next) {
			yield return null;
		}
		#endregion
		#region FusionProcess
		// Runs on the load thread; fusionProcess later schedules fusionProcessEnd on the main
		// thread.
		mResource.Thread.load = fusionProcess(type);
		#endregion
	}
	/// <summary>
	/// Deducts the payment, rolls the outcome and saves the character in one try block; any
	/// exception calls Reburt on the user and shows the message as an error. Nothing is saved or
	/// consumed here when isSkillSetMode is not 0.
	/// </summary>
	public IEnumerator fusionProcess(mParams.PaymentType type) {
		// ここで更新する
		#region Update
		try {
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			int charge = 0;
			if (type == mParams.PaymentType.Gold) {
				#region GoldRedCheck
				mResource.User.redGold(payGold);
				#endregion
			}
			if (type == mParams.PaymentType.Prizm) {
				#region PrizmRedCheck
				charge = mResource.User.redPrizm(mUtil.low(payPrizm, 0));
				mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
				#endregion
			}
			// The rolled outcome selects charaDataSuccess or charaDataFailed through charaData for
			// everything that follows.
			int rand = mResource.Random.range(0, 10000);
			if (rand < successPercent * 100) {
				// 差し替えておく
				isSuccess = true;
			} else {
				// 差し替えておく
				isSuccess = false;
			}
			// 失敗時処理 値をセットしないだけ(通常配合の場合)
			if (!isSuccess && isSkillSetMode == 0) {
				// Stores the rolled character, then rewrites every party slot that holds its URI.
				charaData.Restruct();
				charaData.Update(KiiWrapper.SaveLevel.Save);
				for (int t=0; t<mResource.User.charaData.Count; t++) {
					if (mResource.User.charaData[t].equipment == null || mResource.User.charaData[t].equipment.Count < 1) {
						continue;
					}
					// Maps URIs to slot positions; a party holding the same URI twice makes Add
					// throw, which ends in the catch.
					Dictionary<string,int> setList = new Dictionary<string, int>();
					for (int u=0; u<mResource.User.charaData[t].equipment.Count; u++) {
						setList.Add(mResource.User.charaData[t].equipment[u].URI, u);
					}
					if (setList.ContainsKey(charaData.URI)) {
						// The replacement keeps the slot's number, and the party is serialized
						// under Equipment1 for t = 0, Equipment2 for t = 1, and so on, into both
						// the party data and the user meta.
						int number = mResource.User.charaData[t].equipment[setList[charaData.URI]].number;
						charaData.number = number;
						mResource.User.charaData[t].equipment[setList[charaData.URI]] = charaData;
						mResource.User.charaData[t].data["Equipment"+(t+1)] = mResource.User.meta["Equipment"+(t+1)] = EquipmentData.GetEquipment2String(mResource.User.charaData[t].equipment);
						mResource.User.charaData[t].Update();
					}
				}
				// Towerのエディットにも入れる
				if (mResource.Tower.isSet()) {
					// Every tower slot with the same URI is replaced, and only the tower parties
					// that changed are rewritten.
					for (int u=0; u<mResource.Tower.charaData.Count; u++) {
						bool tflag = false;
						for (int v=0; v<mResource.Tower.charaData[u].equipment.Count; v++) {
							if (charaData.URI == mResource.Tower.charaData[u].equipment[v].URI) {
								tflag = true;
								mResource.Tower.charaData[u].equipment[v] = charaData;
							}
						}
						if (tflag) {
							mResource.Tower.chara.data["Equipment"+(u+1)] = EquipmentData.GetEquipment2String(mResource.Tower.charaData[u].equipment);
						}
					}
				}
			} else if (isSuccess && isSkillSetMode == 0) {
				// Same save path as the failure branch; only the rolled character differs.
				charaData.Restruct();
				charaData.Update(KiiWrapper.SaveLevel.Save);
				for (int t=0; t<mResource.User.charaData.Count; t++) {
					if (mResource.User.charaData[t].equipment == null || mResource.User.charaData[t].equipment.Count < 1) {
						continue;
					}
					Dictionary<string,int> setList = new Dictionary<string, int>();
					for (int u=0; u<mResource.User.charaData[t].equipment.Count; u++) {
						setList.Add(mResource.User.charaData[t].equipment[u].URI, u);
					}
					if (setList.ContainsKey(charaData.URI)) {
						int number = mResource.User.charaData[t].equipment[setList[charaData.URI]].number;
						charaData.number = number;
						mResource.User.charaData[t].equipment[setList[charaData.URI]] = charaData;
						mResource.User.charaData[t].data["Equipment"+(t+1)] = mResource.User.meta["Equipment"+(t+1)] = EquipmentData.GetEquipment2String(mResource.User.charaData[t].equipment);
						mResource.User.charaData[t].Update();
					}
				}
				// Towerのエディットにも入れる
				if (mResource.Tower.isSet()) {
					for (int u=0; u<mResource.Tower.charaData.Count; u++) {
						bool tflag = false;
						for (int v=0; v<mResource.Tower.charaData[u].equipment.Count; v++) {
							if (charaData.URI == mResource.Tower.charaData[u].equipment[v].URI) {
								tflag = true;
								mResource.Tower.charaData[u].equipment[v] = charaData;
							}
						}
						if (tflag) {
							mResource.Tower.chara.data["Equipment"+(u+1)] = EquipmentData.GetEquipment2String(mResource.Tower.charaData[u].equipment);
						}
					}
				}
			}
			// 消費
			if ((!isSuccess && isSkillSetMode == 0) || (isSuccess && isSkillSetMode == 0)) {
				// ローカルで消しておく
				if (tunerID != null && tunerID.Count > 0) {
					// Both outcomes of a normal fusion consume the inputs: tuners are rebuilt from
					// their stored URIs and deleted, materials only when they carry a stored
					// object.
					foreach (KeyValuePair<string,string> tmp in tunerID) {
						KiiWrapperObject tuny = KiiWrapperObject.CreateByUri(new Uri(tmp.Key), KiiWrapper.SaveLevel.UnSaveAndKeep);
						tuny.Delete(Setting.Bucket.User.TunerList + "MyList");
					}
				}
				foreach (EquipmentData tmp in materialChara) {
					// オブジェクトを生成しているキャラで つまり通常キャラを素材として使った場合
					if (tmp.data != null) {
						tmp.data.Delete(Setting.Bucket.User.EquipmentList + "MyList");
					}
				}
			}
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		} catch (Exception e) {
			mResource.User.Reburt();
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		#endregion
		#region MainProcess
		// Continues on the main thread only when no error has been flagged.
		if (!isError) {
			mResource.Thread.main = fusionProcessEnd(type);
		}
		#endregion
	}
	/// <summary>
	/// Records the outcome in Mode: FusionFlag selects the post-fusion states, FusionSuccess and
	/// FusionChara let setInit reload the result, and FusionSkillList routes to skill selection.
	/// update(Submit) then drives setUpdate and setReshow.
	/// </summary>
	public IEnumerator fusionProcessEnd(mParams.PaymentType type) {
		#region UpdateEnd
		// 表示更新
		if (type == mParams.PaymentType.Prizm) {
			mResource.Ad.set(new Dictionary<string, object>{
				{"FusionPaid", 1},
			});
		}
		if (type == mParams.PaymentType.Gold) {
			controller.statusModule.setGold(mResource.User.gold);
		}
		// Towerのゲージのやつに入ってきたら保存する
		if (mResource.Tower.isSet()) {
			mResource.Tower.saveData();
		}
		// FusionEnd makes setInit reload only the result character on the next load.
		if ((!isSuccess && isSkillSetMode == 0) || (isSuccess && isSkillSetMode == 0)) {
			mResource.Mode.set("FusionEnd",1);
		}
		#endregion
		#region Mode
		// こんな感じでパラメータ詰める
		mResource.Mode.set("FusionFlag",1);
		mResource.Mode.set("FusionSuccess",(isSuccess ? 1 : 0));
		mResource.Mode.set("FusionChara",charaData.URI);
		// The skill list is handed on only in skill mode 1, or mode 2 after success; without it
		// the final result state follows directly.
		if(isSkillSetMode == 1 ||(isSuccess && isSkillSetMode == 2)) {
			//FusionSkillList このデータを与える
			if (listSkillID != null && listSkillID.Count > 0) {
				mResource.Mode.set("FusionSkillList",string.Join(",",listSkillID.ToArray()));
				if (nowSkillID != null && nowSkillID.Count > 0) {
					mResource.Mode.set("FusionNowSkillList",string.Join(",",nowSkillID.ToArray()));
				}
			}
		}
		// Persists the mode values so the rebuilt page reads them.
		controller.saveModeData();
		#endregion
		#region Reflesh
		isCantInterrupt = false;
		update(ModeData.ControlMode.Submit);
		#endregion
		yield break;
	}
	#endregion
	// スキル付け替え配合用
	public void setSkillSubmit() {
		if (!mResource.Mode.isGetNow("FusionConfimation")) {
			// まずは遷移
			// ボタンをすべて消す
			if (submitButton != null) {
				GameObject.Destroy(submitButton.gameObject);
			}
			mResource.Mode.set("FusionConfimation",1);
			controller.saveModeData();
			isDontMovieUpdate = true;
			update(ModeData.ControlMode.Move);
		} else if (selectSkillID.Count < 1) {
			// 1つはセットする必要がある
			#region WindowAccess
			WindowController.Init("ErrorWindow", new ErrorWindow(this.gameObject, "close", Localization.Get("ERROR"), Localization.Get("FusionSkillMinError"), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
			#endregion
		} else {
			#region WindowAccess
			WindowController.Init("Confimation", new ErrorWindow(this.gameObject, "setSkillSubmitConfimation", Localization.Get("Confimation"), Localization.Get("FusionSkillConfimation"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
			#endregion
		}
	}
	/// <summary>
	/// On yes and when online, blocks input and interruption and runs fusionSkillProcess on the
	/// load thread.
	/// </summary>
	public void setSkillSubmitConfimation(string mode) {
		#region Mode
		if (mode != "yes") {
			return;
		}
		#endregion
		#region Connect
		// 通信エラー(ネットに繋がってない端末かどうか)
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = loadError("network related exception");
			return;
		}
		isCantInterrupt = true;
		mResource.Instance.Disable(true);
		mResource.Thread.load = fusionSkillProcess();
		#endregion
	}
	/// <summary>
	/// Writes the chosen skills to the character and saves it through the same party and tower
	/// updates as fusionProcess, then consumes tuners and materials. Unlike fusionProcess the catch
	/// does not call Reburt.
	/// </summary>
	public IEnumerator fusionSkillProcess() {
		// ここで更新する
		#region Update
		try {
#region Reset
			registerSkillID = new List<string>();
			// Strips the position tag, e.g. "A:2" becomes "A", and rebuilds abilityOrigin in
			// selection order with t as each slot index.
			foreach (string tmp in selectSkillID) {
				string[] tmps = tmp.Split(":"[0]);
				registerSkillID.Add(tmps[0]);
			}
			charaData.abilityOrigin = new List<EquipmentData.AbilityData>();
			for (int t=0; t<registerSkillID.Count; t++) {
				charaData.abilityOrigin.Add(new EquipmentData.AbilityData(charaData, charaData.ID, registerSkillID[t], t));
			}
			// 再セット
			charaData.updateAbilityData();
#endregion
			// 差し替えておく設定変えは保存のみ
			charaData.Restruct();
			charaData.Update(KiiWrapper.SaveLevel.Save);
			for (int t=0; t<mResource.User.charaData.Count; t++) {
				if (mResource.User.charaData[t].equipment == null || mResource.User.charaData[t].equipment.Count < 1) {
					continue;
				}
				Dictionary<string,int> setList = new Dictionary<string, int>();
				for (int u=0; u<mResource.User.charaData[t].equipment.Count; u++) {
					setList.Add(mResource.User.charaData[t].equipment[u].URI, u);
				}
				if (setList.ContainsKey(charaData.URI)) {
					int number = mResource.User.charaData[t].equipment[setList[charaData.URI]].number;
					charaData.number = number;
					mResource.User.charaData[t].equipment[setList[charaData.URI]] = charaData;
					mResource.User.charaData[t].data["Equipment"+(t+1)] = mResource.User.meta["Equipment"+(t+1)] = EquipmentData.GetEquipment2String(mResource.User.charaData[t].equipment);
					mResource.User.charaData[t].Update();
				}
			}
			// Towerのエディットにも入れる
			if (mResource.Tower.isSet()) {
				for (int u=0; u<mResource.Tower.charaData.Count; u++) {
					bool tflag = false;
					for (int v=0; v<mResource.Tower.charaData[u].equipment.Count; v++) {
						if (charaData.URI == mResource.Tower.charaData[u].equipment[v].URI) {
							tflag = true;
							mResource.Tower.charaData[u].equipment[v] = charaData;
						}
					}
					if (tflag) {
						mResource.Tower.chara.data["Equipment"+(u+1)] = EquipmentData.GetEquipment2String(mResource.Tower.charaData[u].equipment);
					}
				}
			}
			// 消費
			if (tunerID != null && tunerID.Count > 0) {
				foreach (KeyValuePair<string,string> tmp in tunerID) {
					KiiWrapperObject tuny = KiiWrapperObject.CreateByUri(new Uri(tmp.Key), KiiWrapper.SaveLevel.UnSaveAndKeep);
					tuny.Delete(Setting.Bucket.User.TunerList);
				}
			}
			foreach (EquipmentData tmp in materialChara) {
				// オブジェクトを生成しているキャラで つまり通常キャラを素材として使った場合
				if (tmp.data != null) {
					tmp.data.Delete(Setting.Bucket.User.EquipmentList + "MyList");
				}
			}
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
#endregion
#region MainProcess
		// Stops if the page is gone before the end step.
		if (!isExist()) {
			yield break;
		}
		if (!isError) {
			mResource.Thread.main = fusionSkillProcessEnd();
		}
#endregion
	}
	/// <summary>
	/// Sets SetSkillList, which moves every state test to the final result, plus FusionEnd and
	/// FusionChara for reloads; isDontMovieUpdate keeps the redraw from replaying the fusion movie.
	/// </summary>
	public IEnumerator fusionSkillProcessEnd() {
		// 表示更新
		// Towerのゲージのやつに入ってきたら保存する
		if (mResource.Tower.isSet()) {
			mResource.Tower.saveData();
		}
		mResource.Mode.set("FusionEnd",1);
		#region Mode
		// こんな感じでパラメータ詰める
		mResource.Mode.set("FusionChara",charaData.URI);
		if (registerSkillID != null && registerSkillID.Count > 0) {
			mResource.Mode.set("SetSkillList",string.Join(",",registerSkillID.ToArray()));
		}
		controller.saveModeData();
		#endregion
		#region Reflesh
		isDontMovieUpdate = true;
		isCantInterrupt = false;
		update(ModeData.ControlMode.Submit);
		#endregion
		yield break;
	}
	/// <summary>
	/// Ignores input during animation or while control is disabled; only Back is handled, by
	/// returning to the previous module.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode) {
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}
		if(mode == ModeData.ControlMode.None) {
			return;
		} else if(mode == ModeData.ControlMode.Back) {
			controller.backModule();
		}
	}
	/// <summary>
	/// Clears the interrupt lock, reveals the page without movie or sound and shows the translated
	/// error.
	/// </summary>
	protected IEnumerator showError(string text) {
		isCantInterrupt = false;
		mResource.Thread.main = this.setFade(false);
		#region WindowAccess
		WindowController.Init("InputError", new ErrorWindow(this.gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		#endregion
		yield return null;
	}
	/// <summary>
	/// Final teardown: destroys the movies, clears page sounds, resets the background and frees the
	/// attribute particle loaded by showCharactor.
	/// </summary>
	protected override void setEnd() {
		base.setEnd();
		#region Unclear
		// 一応Clearはする
		if (movie != null) {
			Destroy(movie.gameObject);
		}
		if (successMovie != null) {
			Destroy(successMovie.gameObject);
		}
		if (failedMovie != null) {
			Destroy(failedMovie.gameObject);
		}
		mResource.Asset.clearSound(Setting.StatusFusion.DefineSoundResource);
		mResource.Instance.Background.reload(ModeData.Mode.None, BackgroundModule.Mode.None);
		// パーティクルのリリース
		if (charaData != null) {
			mResource.Component.clearParticle(new mDefine[]{
				new mDefine("Particle", Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)charaData.attribution], Setting.Common.Effect.ParticleName),
			});
		}
		#endregion
	}
	/// <summary>
	/// Rebuilds page data from Mode values. After a finished fusion, flagged by FusionEnd, only the
	/// outcome and result character are reloaded; otherwise the selections are loaded and all
	/// previews, rates, gains and prices computed. Exceptions route to Error.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		#region Init
		// データ取得など
		#region DataProcess
		try {
			if (mResource.Mode.now<int>("FusionEnd", 0) > 0) {
				if (mResource.Mode.isGetNow("FusionSuccess")) {
					isSuccess = mResource.Mode.now<int>("FusionSuccess", 0) > 0;
				}
				// FusionChara holds the URI written by fusionProcessEnd or fusionSkillProcessEnd;
				// assigning through charaData fills both outcome fields.
				if (!string.IsNullOrEmpty(mResource.Mode.now<string>("FusionChara", string.Empty))) {
					KiiWrapperObject obj = KiiWrapperObject.CreateByUri(EquipmentData.getURI(mResource.Mode.now<string>("FusionChara", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
					charaData = new EquipmentData(obj,1);
				}
			} else {
				// 成功したかどうか、再描画のときに必要になる
				if (mResource.Mode.isGetNow("FusionSuccess")) {
					isSuccess = mResource.Mode.now<int>("FusionSuccess", 0) > 0;
				}
				// チューナーを取得する
				tunerID = new Dictionary<string,string>();
				// TunerData and MaterialData are comma-separated lists, BaseData a single entry.
				if (!string.IsNullOrEmpty(mResource.Mode.now<string>("TunerData", string.Empty))) {
					List<string> tune = new List<string>(mResource.Mode.now<string>("TunerData", string.Empty).Split(","[0]));
					foreach (string tmp in tune) {
						KiiWrapperObject obj = KiiWrapperObject.CreateByUri(new Uri(tmp), KiiWrapper.SaveLevel.UnSaveAndKeep);
						tunerID.Add(obj.Uri.ToString(), obj.GetString("ID"));
					}
				}
				// baseキャラを取得する
				if (!string.IsNullOrEmpty(mResource.Mode.now<string>("BaseData", string.Empty))) {
					KiiWrapperObject obj = KiiWrapperObject.CreateByUri(EquipmentData.getURI(mResource.Mode.now<string>("BaseData", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
					baseChara = new EquipmentData(obj,1);
				}
				// Reset on every load so a previous material list is not reused.
				materialChara = new List<EquipmentData>();
				// 素材キャラを取得する
				if (!string.IsNullOrEmpty(mResource.Mode.now<string>("MaterialData", string.Empty))) {
					string[] materialArray = mResource.Mode.now<string>("MaterialData", string.Empty).Split(","[0]);
					foreach (string tmp in materialArray) {
						KiiWrapperObject obj = KiiWrapperObject.CreateByUri(EquipmentData.getURI(tmp), KiiWrapper.SaveLevel.UnSaveAndKeep);
						EquipmentData chara = new EquipmentData (obj,1);
						materialChara.Add(chara);
					}
				}
				// Previews need a base and at least one material; until then charaData stays null,
				// the checks below skip every calculation and the payment buttons stay disabled.
				if (baseChara != null && materialChara != null && materialChara.Count > 0) {
					charaDataView = mParams.getFusionView(baseChara, materialChara, baseChara.level, baseChara.plus, new List<string>(tunerID.Values));
					charaDataSuccess = mParams.getFusionSuccess(baseChara, materialChara, baseChara.level, baseChara.plus, new List<string>(tunerID.Values));
					charaDataFailed = mParams.getFusionFailed(baseChara, materialChara, baseChara.level, baseChara.plus, new List<string>(tunerID.Values));
				}
				if (baseChara != null) {
					// Plain IDs of the base's current abilities.
					nowSkillID = new List<string>();
					foreach (EquipmentData.AbilityData tmp in baseChara.abilityOrigin) {
						nowSkillID.Add(tmp.ID);
					}
				}
				if (charaData != null) {
					// ここで作成対象作っておく
					isSkillSetMode = mParams.getFusionSkillSet(baseChara, charaDataSuccess, new List<string>(tunerID.Values));
					listSkillID = mParams.getFusionSkill(baseChara, charaDataSuccess, new List<string>(tunerID.Values));
				}
				if (charaData != null) {
					plusSuccess = mParams.getFusionPlus(baseChara, charaDataSuccess);
					expSuccess = mParams.getFusionExp(baseChara, charaDataSuccess);
					plusFailed = mParams.getFusionPlus(baseChara, charaDataFailed);
					expFailed = mParams.getFusionExp(baseChara, charaDataFailed);
					successPercent = mParams.getFusionSuccess(baseChara, charaDataSuccess, new List<string>(tunerID.Values));
				}
				if (charaData != null) {
					// Prices use charaDataView's ID and the failure gains, and are fixed before
					// the roll.
					payGold = mParams.getFusionGold(charaDataView.ID, baseChara.level, baseChara.plus, expFailed, plusFailed);
					payPrizm = mParams.getFusionPrizm(charaDataView.ID, baseChara.level, baseChara.plus, expFailed, plusFailed);
				}
			}
			setInitEndProcess();
		} catch (Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message), !mResource.Mode.isGetNow("FusionData"));
			yield break;
		}
		#endregion
		#region MainProcess
		if (!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
		#endregion
		#endregion
	}
	/// <summary>
	/// Redraw only: the fields already hold the data, so this goes straight to setReloadEnd.
	/// </summary>
	protected override IEnumerator setReload(ModeData.ControlMode mode, bool overwrite) {
		#region Reload
		// データ取得系はないので、表示だけやってあげる
		// 再描画時はすでにデータは入っている
		#region DataProcess
		try {
			setReloadEndProcess();
		} catch (Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message), false);
			yield break;
		}
		#endregion
		#region MainProcess
		if (!isError) {
			mResource.Thread.main = setReloadEnd(mode, overwrite);
		}
		#endregion
		#endregion
	}
}
