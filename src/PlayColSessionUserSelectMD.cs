/*
 * Runs the colosseum session member-selection page. It shows three own-team seats and three
 * opposing seats, filled from the shared NetworkData room state, plus one random-matching button
 * whose action depends on mode. setFrame and setContents build the seats and the blackout overlay,
 * and setInit seats the player and joins a room handed over in tmpRoomData. Update polls the room
 * every frame, calls dataUpdate to rebuild the seats when the user list changes, and calls
 * dataConnect once every seat is connected. Random matching runs setRandomPreProcess, then
 * setRandomProcess, then setRandomEnd or setRandomStop through mResource.Thread, with isLoading
 * blocking re-entry and pausing Update. Choosing a seat or confirming the match writes values into
 * mResource.Mode and loads the next session page with unLeaveRoom set, so setEnd keeps the
 * connection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class PlayColSessionUserSelectMD : PageModule {
	/// <summary>
	/// Page stages compared with &lt; and &gt;=, so the declared order None &lt; Attach &lt;
	/// Selecting &lt; Selected matters. dataUpdate moves to Attach once more than one user is
	/// listed and to Selecting once more than five are. Only dataConnect sets Selected.
	/// </summary>
	public enum Mode
	{
		None = 0,
		Attach,
		Selecting,
		Selected
	}
	/// <summary>
	/// Seats indexed 0..2 on each side. me[0] is reserved for the player. Enemy index i matches
	/// seat number i + 3, the number setSelect(int) receives.
	/// </summary>
	public CharaData[] me;
	public CharaData[] enemy;
	/// <summary>
	/// One button with three roles chosen in setRandom by mode: start random matching, clear a
	/// filling match, or confirm a complete one.
	/// </summary>
	public GenericButton randomMatching;
	public GenericButton[] meButton;
	public GenericButton[] enemyButton;
	
	public UIPanel blackOut;
	/// <summary>
	/// Set at the end of setShow and cleared in OnDestroy; Update and setRandom do nothing until it
	/// is true.
	/// </summary>
	public bool isStarted;
	/// <summary>
	/// True while a random match or a clear is running. It pauses Update, and the waiting loops in
	/// the random coroutines quit once it is cleared.
	/// </summary>
	public bool isLoading;
	public bool isFinish;
	
	/// <summary>
	/// While true, setRandomStop and the long-press setCancel do nothing. The two clear paths set
	/// it, and setClearProcess resets it when the leave has finished.
	/// </summary>
	public bool isNotSuspend = false;
	/// <summary>
	/// Result of the Connect call in setFrame. setInit treats false as a failed join of a
	/// handed-over room.
	/// </summary>
	public bool isConnect = false;
	/// <summary>
	/// Set by setInit when a handed-over room could not be joined; setShow then shows
	/// MatchingRequestCancel instead of the tutorial prompt.
	/// </summary>
	public bool isRoomError = false;
	/// <summary>
	/// Unrelated to NetworkController.isMaster. Update sets it while this device is in a room it
	/// does not host with more than one active user, and locks back, edit, footer and random
	/// controls. When any of those conditions stops holding, or the user no longer has a number,
	/// Update resets it and runs setClearProcess.
	/// </summary>
	public bool isMaster = false;
	/// <summary>
	/// Set from setRandomConfimation until dataUpdate or setRandomStop clears it. While it is set,
	/// hidden() leaves the overlay up, so intermediate hides during matching do not flicker it.
	/// </summary>
	public bool isRandomSetting = false;
	
	public Mode mode;

	/// <summary>
	/// Last accepted copy of the network user list, keyed by list index. Update compares it with
	/// NetworkData each frame to decide whether dataUpdate must run.
	/// </summary>
	public Dictionary<int, NetworkData.UserData> userList;
	/// <summary>
	/// Maps a user ID to a seat number 0..5. It is parsed from and written back to the mode value
	/// LocationList as comma-separated ID.number pairs, so "a.1,b.4" gives a→1 and b→4. On the
	/// master, dataUpdate uses it to keep users in the seats they were given.
	/// </summary>
	public Dictionary<string, int> locationList;
	/// <summary>
	/// Candidate pool built by setRandomProcess from stored users and dummies; isExistChara
	/// searches it to avoid duplicates.
	/// </summary>
	public List<CharaData> tmpChara;
	/// <summary>
	/// One SortStructure per candidate, pairing the player with that candidate, ordered so the
	/// closest party point comes first.
	/// </summary>
	public List<SortStructure> tmpSort;
	/// <summary>
	/// Both teams as currently seated, rebuilt by dataUpdate. setRandom reads its averages when
	/// confirming.
	/// </summary>
	public SortStructure selectedSort;
	/// <summary>
	/// Set when moving on to a follow-up session page. setEnd then keeps the connection, and
	/// setCancel(string, string) ignores leaving users.
	/// </summary>
	public bool unLeaveRoom = false;
	public WindowController staminaCure;
	private EffectController<Fade> fade;
	public UILabel clickLabel;
	public EffectController<OnOff> clickEffect;
	/// <summary>
	/// Guards showClickLabel and unshowClickLabel so repeated calls neither restart nor pause the
	/// hint effect twice.
	/// </summary>
	public bool isClickEnable = false;
	/// <summary>
	/// True only after setInit joined a handed-over room; passed on as the mode value ColInvited.
	/// </summary>
	public bool isInvited = false;

	/// <summary>
	/// Pairs two parties and exposes averages over them. Random matching uses it to rank single
	/// candidates against the player, and dataUpdate uses it to carry the final teams' figures.
	/// </summary>
	public class SortStructure
	{
		public List<CharaData> me;
		public List<CharaData> enemy;

		public SortStructure(List<CharaData> me, List<CharaData> enemy)
		{
			this.me = me;
			this.enemy = enemy;
		}

		/// <summary>
		/// Absolute gap between the two averaged party points; 120 against 95 gives 25. Random
		/// matching sorts ascending on it, so the candidate closest in strength comes first.
		/// </summary>
		public int avgPoint
		{
			get
			{
				return Mathf.Abs(myPoint - enemyPoint);
			}
		}

		/// <summary>
		/// Floor of the mean exp, computed in float. Exp of 10, 20 and 25 gives floor(55/3) = 18. A
		/// null or empty list gives 0.
		/// </summary>
		public long myExp
		{
			get
			{
				if(me == null || me.Count <= 0) return 0;
				float avg = 0;
				foreach(CharaData c in me) avg += c.exp;
				return Mathf.FloorToInt(avg / me.Count);
			}
		}

		public long enemyExp
		{
			get
			{
				if(enemy == null || enemy.Count <= 0) return 0;
				float avg = 0;
				foreach(CharaData c in enemy) avg += c.exp;
				return Mathf.FloorToInt(avg / enemy.Count);
			}
		}

		/// <summary>
		/// Null members are skipped but still counted in the divisor, so empty seats pull the
		/// average down. Points 90, 60 and one empty seat give floor(150/3) = 50. A null or empty
		/// list gives 0.
		/// </summary>
		public int myPoint
		{
			get
			{
				if(me == null || me.Count <= 0) return 0;
				float avg = 0;
				foreach(CharaData c in me) 
				{ 
					if(c == null) continue;
					avg += c.unitsPartyPoint; 
				}
				return Mathf.FloorToInt(avg / me.Count);
			}
		}

		public int enemyPoint
		{
			get
			{
				if(enemy == null || enemy.Count <= 0) return 0;
				float avg = 0;
				foreach(CharaData c in enemy) 
				{
					if(c == null) continue;
					avg += c.unitsPartyPoint; 
				}
				return Mathf.FloorToInt(avg / enemy.Count);
			}
		}
	}

	/// <summary>
	/// Seats per team that random matching fills up to. It also bounds the random pick window over
	/// the sorted candidates.
	/// </summary>
	public int Count = 3;
	
	protected override void initData()
	{
		// ページの初期データ登録
		base.initData(
			"PlayColSessionUserSelect",
			"ICol",
			Localization.Get("PlayColSessionUserSelectPage"),
			Localization.Get("ColMode"),
			false,
			ModeData.Mode.Play,
			false,
			false,
			true,
			false,
			true,
			new mDefine[0],
			new mDefine[0]
		);
	}

	/// <summary>
	/// Linear search of the candidate pool by ID; a null or empty pool gives false. Random matching
	/// uses it so a user or dummy is added at most once.
	/// </summary>
	private bool isExistChara(string ID)
	{
		if(tmpChara == null || tmpChara.Count <= 0) return false;
		foreach(CharaData c in tmpChara)
		{ 
			if(c.ID == ID) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Resets seat arrays, buttons and user tracking before setContents builds on them. It also
	/// restores the seat map from the mode value and opens the network connection, keeping the
	/// result in isConnect.
	/// </summary>
	protected override void setFrame()
	{
		base.setFrame();
		controller.infomationModule.sub(pageName);
		// 初期化
		controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
		mode = Mode.None;
		unLeaveRoom = false;
		me = new CharaData[3];
		enemy = new CharaData[3];
		meButton = new GenericButton[3];
		enemyButton = new GenericButton[3];
		userList = new Dictionary<int, NetworkData.UserData>();
		locationList = new Dictionary<string, int>();
		// Each comma-separated entry is split on '.' into an ID and a seat number. When an ID
		// repeats, its first number wins.
		if(!string.IsNullOrEmpty(mResource.Mode.now<string>("LocationList",null)))
		{
			string[] splitLocationList = mResource.Mode.now<string>("LocationList",null).Split(',');
			foreach(string tmpLocationList in splitLocationList)
			{

				string[] tmpSplit = tmpLocationList.Split('.');
				if(!locationList.ContainsKey(tmpSplit[0]))
				{
					locationList.Add(tmpSplit[0], int.Parse(tmpSplit[1]));
				}
			}
		}
		isConnect = mResource.NetworkController.Connect(false);
		// Keeps the demo mode from cancelling this page. In demo mode the footer is disabled as
		// well.
		isDemoUnUseCancel = true;
		if(mResource.Instance.scene.DemoMode)
		{
			controller.footerModule.setAllDisable();
		}
		// Built once and shown later. The cure button of the stamina error calls
		// setStaminaCheckConfimation, which shows it, and its own buttons call back setStamina.
		staminaCure = WindowController.Init("StaminaResume", new PayPrizmWindow(this.gameObject, "setStamina", Localization.Get("Infomation"), Localization.Get("StaminaResume"), new mButton("resume", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")));
	}
	
	protected override void setContents()
	{
		base.setContents();
		// ブラックアウト
		blackOut = mLayout.setPanel(
			Setting.Common.BlackOut.DesignBig.clone.set(transform).add(mResource.Instance.scene.isLandscape ? - Setting.Common.LandscapeOffset : Vector3.zero).set(0).set(false)
		);
		// Both branches build the same overlay and differ only in the label and icon layouts. The
		// overlay has a translucent backdrop with a collider at z -500 to catch touches in front
		// of the page, and a long-press watcher that calls setCancel(bool).
		if(mResource.Instance.scene.isLandscape)
		{
			var d0 = mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled).set(mLayout.color(Setting.ColorSet.Mono.black, 0.75f)));
			BoxCollider box0 = d0.gameObject.AddComponent<BoxCollider>();
			box0.size = Setting.Common.BlackOut.BackgroundBig.scale;
			box0.center = new Vector3(0, 0, -500);
			d0.gameObject.AddComponent<mLongPressWatch>().init(gameObject, "setCancel");
			mLayout.setLabel(Setting.PlayUserSelect.SubjectLandscape.clone.set(Localization.Get("NetwordConnecting")).set(blackOut.transform));
			mLayout.setLabel(Setting.PlayUserSelect.ControlLandscape.clone.set(Localization.Get("NetwordConnectingExplain")).set(blackOut.transform));
			mLayout.setSpriteAnimation(Setting.PlayUserSelect.LoadingIconLandscape.clone.set(blackOut.transform), 10, Setting.PlayUserSelect.LoadingIcon.name);
		}
		else
		{
			var d0 = mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled).set(mLayout.color(Setting.ColorSet.Mono.black, 0.75f)));
			BoxCollider box0 = d0.gameObject.AddComponent<BoxCollider>();
			box0.size = Setting.Common.BlackOut.BackgroundBig.scale;
			box0.center = new Vector3(0, 0, -500);
			d0.gameObject.AddComponent<mLongPressWatch>().init(gameObject, "setCancel");
			mLayout.setLabel(Setting.PlayUserSelect.Subject.clone.set(Localization.Get("NetwordConnecting")).set(blackOut.transform));
			mLayout.setLabel(Setting.PlayUserSelect.Control.clone.set(Localization.Get("NetwordConnectingExplain")).set(blackOut.transform));
			mLayout.setSpriteAnimation(Setting.PlayUserSelect.LoadingIcon.clone.set(blackOut.transform), 10, Setting.PlayUserSelect.LoadingIcon.name);
		}

		// The click hint uses its own text and position on a SmartTV box, and starts hidden in
		// both cases.
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox)
		{
			clickLabel = mLayout.setLabel(Setting.PlayCol.ClickLabel.clone.set(Localization.Get("ClickBackSTB")).set(Setting.PlayCol.LandscapeClickLabelPos).set(blackOut.transform).set(false));
		}
		else
		{
			clickLabel = mLayout.setLabel(Setting.PlayCol.ClickLabel.clone.set(Localization.Get("ClickBack")).set(blackOut.transform).set(false));
		}

		// Both effects are prewarmed here and replayed by show, hidden and showClickLabel. The
		// overlay starts at alpha 0, so the first show fades in from transparent.
		clickEffect = EffectController<OnOff>.Prewarm(clickLabel.gameObject, "ClickNextEffect", new OnOff(clickLabel, 2000, 1, 255, 0, OnOff.OnOffType.SOFT, mTransform.EASETYPE.NONE));
		blackOut.alpha = 0;
		fade = EffectController<Fade>.Prewarm(gameObject, "BlackOutFade", new Fade(blackOut, 0, 255, mTransform.EASETYPE.NONE));
		
		controller.footerModule.setAllEnable();
		
		// The random button starts with the DecideRandomMatching label. dataUpdate and dataConnect
		// relabel it as the mode advances.
		randomMatching = GenericButton.Initialize(0, gameObject, "setRandom", null, Localization.Get("DecideRandomMatching"), null, GenericButton.Mode.RandomMatching, Setting.ColorSet.Green.c, false, contents.transform, new Vector3(0, -45, 0));
		mLayout.setLabelWidth(1.0f, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);

		// Each own seat gets its position from ColSessionPositionMe. Seat 0 is tagged YOU and the
		// others Connecting until Update sees them connected.
		for(int i = 0; i < me.Length; i++)
		{
			meButton[i] = GenericButton.Initialize(0, gameObject, "setSelect", null, i.ToString(), me[i], GenericButton.Mode.MatchingMulti, Setting.ColorSet.Blue.c, false, contents.transform, Setting.PlayUserSelect.ColSessionPositionMe[i]);
			// A seat holding the player's own chara is disabled so the player cannot pick
			// themselves; any other seat stays selectable.
			if (me[i] is CharaData && (me[i] as CharaData).ID == mResource.User.chara.ID)
			{
				meButton[i].setDisable(true);
			}
			else
			{
				meButton[i].setDisable(false);
			}

			if(i == 0)
			{
				meButton[i].setNetworkStatus(Localization.Get("YOU"), Setting.GenericButton.MatchingSingle.StatusYou);
			}
			else
			{
				meButton[i].setNetworkStatus(Localization.Get("Connecting"), Setting.GenericButton.MatchingSingle.StatusConnecting);
			}
		}
		
		// Opposing seats are numbered i + 3, so they never collide with own seats 0..2 in
		// setSelect.
		for(int i = 0; i < enemy.Length; i++)
		{
			enemyButton[i] = GenericButton.Initialize(0, gameObject, "setSelect", null, (i + 3).ToString(), enemy[i], GenericButton.Mode.MatchingMulti, Setting.ColorSet.Red.c, false, contents.transform, Setting.PlayUserSelect.ColSessionPositionEnemy[i]);
			enemyButton[i].setDisable(false);
			enemyButton[i].setNetworkStatus(Localization.Get("Connecting"), Setting.GenericButton.MatchingSingle.StatusConnecting);
		}

		// Re-entering with more than one user already in the room goes straight to Attach. It arms
		// the leave confirmation for the follow-up session pages, the same setup dataUpdate
		// performs when a second user first appears.
		if(mResource.NetworkController.data.userList.size > 1)
		{
			mode = Mode.Attach;
			List<ModeData.Mode> tmpCancelCheck = new List<ModeData.Mode>() {
				ModeData.Mode.Play_Col_Session_UserMenu,
				ModeData.Mode.Play_Col_Session_UnitSelect,
				ModeData.Mode.Play_Col_Session_MusicSelect,
				ModeData.Mode.Play_Col_Session_UserMusicSelect
			};
			controller.nowPage.isPushCancel = true;
			EnableMoveCheck(Localization.Get("MatchExitConfimation"), tmpCancelCheck);
			randomMatching.label.text = Localization.Get("ClearThisMatchingSingleRemain");
			mLayout.setLabelWidth(1.0f, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		}
	}
	
	/// <summary>
	/// Waits up to NetworkTimeout seconds for the network connection. On timeout it shows an error
	/// whose close button calls forceReturn, which goes back one module.
	/// </summary>
	protected override IEnumerator thumbCheck() {
		float timeOut = mResource.Time.time + Setting.www.NetworkTimeout;
		while (!PhotonNetwork.connected){
			if (timeOut < mResource.Time.time) {
				WindowController.Init("Error", new ErrorWindow(
					gameObject,
					"forceReturn",
					Localization.Get("ERROR"),
					Localization.Get("network related exception"),
					new mButton("close", Localization.Get("CLOSE"))
				), WindowController.WindowOption.Show);
				yield break;
			}
			yield return null;
		}
	}

	public void forceReturn(string mode)
	{
		controller.backModule();
	}

	/// <summary>
	/// Runs once the page is visible and ends by setting isStarted, which lets Update start
	/// polling.
	/// </summary>
	protected override void setShow()
	{
		base.setShow();
		controller.infomationModule.set("ColSessionUserSelect");

		// On a device that does not host the room, every seat and the random button are disabled,
		// so only the host can change seats or matching.
		if(!mResource.NetworkController.isMaster)
		{
			for(int i = 0; i < me.Length; i++)
			{
				if(meButton[i] == null) continue;
				meButton[i].setDisable(true);
			}
			for(int i = 0; i < enemy.Length; i++)
			{
				if(enemyButton[i] == null) continue;
				enemyButton[i].setDisable(true);
			}
			randomMatching.setDisable(true);
		}

		// A failed handed-over room takes precedence over the tutorial. The tutorial only shows
		// outside a room, when isTutorial is false for HomeInColosseumSession and true for
		// HomeInColosseum.
		if(isRoomError)
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(
				gameObject,
				"close",
				Localization.Get("ERROR"),
				Localization.Get("MatchingRequestCancel"),
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show);
		}
		else if(!mResource.NetworkController.InRoom && !mResource.User.isTutorial("HomeInColosseumSession") && mResource.User.isTutorial("HomeInColosseum"))
		{
			mResource.Instance.turoailWindow.set("HomeInColosseumSession");
		}
		isStarted = true;
	}
	
	/// <summary>
	/// Leaving the page disconnects, unless a hand-off to another session page or setPrePushExit
	/// has set unLeaveRoom.
	/// </summary>
	protected override void setEnd()
	{
		base.setEnd();
		if(this.unLeaveRoom) return;

		mResource.NetworkController.Disconnect(false);
	}

	public override void setPrePushExit()
	{
		this.unLeaveRoom = true;
	}

	/// <summary>
	/// Only the cure choice opens the prepared stamina window; close does nothing.
	/// </summary>
	public void setStaminaCheckConfimation(string mode)
	{
		if (mode == "cure")
		{
			WindowController.Show(staminaCure, staminaCure.e<PayPrizmWindow>());
		}
	}

	/// <summary>
	/// Seat tap carrying the seat's data. It checks stamina, then whether a room can be made for
	/// the current MediaID. It then records the seat number (tmpNumber, set by setCharaData) and
	/// the occupant's ID as ReplaceID, saves the seat map and opens the user menu with the room
	/// kept.
	/// </summary>
	public void setSelect(CharaData data)
	{
		// A null seat does nothing. Empty seats are handled by setSelect(int) instead.
		if(data == null) return;
		
		if(mResource.User.stamina <= 0)
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(
				gameObject,
				"setStaminaCheckConfimation",
				Localization.Get("ERROR"),
				Localization.Get("StaminaMinusConfimationCol"),
				new mButton("cure", Localization.Get("CURE"), "CureIcon"),
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show);
			return;
		}

		// When isCreateRoom refuses the MediaID, the NetworkCountIsMax error is shown and nothing
		// is stored.
		if(!mResource.NetworkController.isCreateRoom(mResource.Mode.get<string>("MediaID")))
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(
				gameObject,
				"close",
				Localization.Get("ERROR"),
				Localization.Get("NetworkCountIsMax"),
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show);
			return;
		}

		// Set before the module load so setEnd does not disconnect while the user menu takes over.
		unLeaveRoom = true;
		mResource.Mode.transfer("MediaID");
		mResource.Mode.set("SetNumber", data.tmpNumber);
		mResource.Mode.set("ReplaceID", data.ID);
		// Written back in the same ID.number form that setFrame parses. For example a→1 and b→4
		// becomes "a.1,b.4".
		if(locationList.Count > 0)
		{
			List<string> tmpLocationList = new List<string>();
			foreach(KeyValuePair<string, int> tmpLocation in locationList)
			{
				tmpLocationList.Add(tmpLocation.Key + "." + tmpLocation.Value);
			}
			mResource.Mode.set("LocationList", string.Join(",", tmpLocationList.ToArray()));
		}
		controller.loadModule(ModeData.Mode.Play_Col_Session_UserMenu);
	}

	/// <summary>
	/// Seat tap by number. Seat 0 is the player's own and is ignored, 1..2 are own seats and 3..5
	/// opposing seats. An empty seat removes any earlier ReplaceID from the mode values instead of
	/// leaving a previous one in place.
	/// </summary>
	public void setSelect(int data)
	{
		if(data <= 0) return;
		
		if(mResource.User.stamina <= 0)
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(
				gameObject,
				"setStaminaCheckConfimation",
				Localization.Get("ERROR"),
				Localization.Get("StaminaMinusConfimationCol"),
				new mButton("cure", Localization.Get("CURE"), "CureIcon"),
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show);
			return;
		}

		if(!mResource.NetworkController.isCreateRoom(mResource.Mode.get<string>("MediaID")))
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(
				gameObject,
				"close",
				Localization.Get("ERROR"),
				Localization.Get("NetworkCountIsMax"),
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show);
			return;
		}

		unLeaveRoom = true;
		mResource.Mode.transfer("MediaID");
		mResource.Mode.set("SetNumber", data);
		// Opposing numbers are shifted back by 3: seat 4 reads enemy[1], seat 2 reads me[2].
		if(data >= 3)
		{
			if(enemy[data - 3] != null)
			{
				mResource.Mode.set("ReplaceID", enemy[data - 3].ID);
			}
			else
			{
				mResource.Mode.delNow("ReplaceID");
			}
		}
		else
		{
			if(me[data] != null)
			{
				mResource.Mode.set("ReplaceID", me[data].ID);
			}
			else
			{
				mResource.Mode.delNow("ReplaceID");
			}
		}

		if(locationList.Count > 0)
		{
			List<string> tmpLocationList = new List<string>();
			foreach(KeyValuePair<string, int> tmpLocation in locationList)
			{
				tmpLocationList.Add(tmpLocation.Key + "." + tmpLocation.Value);
			}
			mResource.Mode.set("LocationList", string.Join(",", tmpLocationList.ToArray()));
		}
		controller.loadModule(ModeData.Mode.Play_Col_Session_UserMenu);
	}

	/// <summary>
	/// The guards skip taps before setShow, during a running match or clear, while controls are
	/// disabled, or while a window is open.
	/// </summary>
	public void setRandom()
	{
		if(!isStarted) return;
		if(isLoading) return;
		if(!mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if(mResource.Status.chk(Setting.Flag.View.Window)) return;
		// With no reachability at all, the page's loadError coroutine reports the failure before
		// any room work starts.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		// Stamina is checked for every button role, so even clearing or confirming needs stamina
		// above 0.
		if(mResource.User.stamina <= 0)
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(
				gameObject,
				"setStaminaCheckConfimation",
				Localization.Get("ERROR"),
				Localization.Get("StaminaMinusConfimationColRandom"),
				new mButton("cure", Localization.Get("CURE"), "CureIcon"),
				new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			), WindowController.WindowOption.Show);
			return;
		}

		// 確定
		if(mode == Mode.Selected)
		{
			// Confirm branch. It resolves the music from MediaID when one is set, copies the five
			// other members' IDs, URIs, dummy and local flags and the team averages into mode
			// values, and closes the room. It then goes to unit selection when the music is fixed,
			// or to music selection otherwise.
			string tmpMediaID = null;
			// The get slot is checked before the now slot. tmpMediaID stays null when both are
			// empty, which later sends the flow to music selection.
			if(!string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID")) || !string.IsNullOrEmpty(mResource.Mode.now<string>("MediaID")))
			{
				if(!string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID")))
				{
					mResource.Mode.transfer("MediaID");
					tmpMediaID = mResource.Mode.get<string>("MediaID");
				}
				else if(!string.IsNullOrEmpty(mResource.Mode.now<string>("MediaID")))
				{
					tmpMediaID = mResource.Mode.now<string>("MediaID");
				}

				// IDsearch maps the media ID to a MediaEvent key. When that yields nothing, or the
				// entry has no musicID, the raw MediaID is used as the key instead.
				if(!string.IsNullOrEmpty(Setting.MediaEvent.IDsearch(tmpMediaID)) && !string.IsNullOrEmpty(Setting.MediaEvent.Data[Setting.MediaEvent.IDsearch(tmpMediaID)].media.musicID))
				{
					mResource.Mode.set("MusicID", Setting.MediaEvent.Data[Setting.MediaEvent.IDsearch(tmpMediaID)].media.musicID);
				}
				else
				{
					mResource.Mode.set("MusicID", Setting.MediaEvent.Data[tmpMediaID].media.musicID);
				}
				// The chosen music is also published to the room as this user's process and music
				// value.
				mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.MusicSelected);
				mResource.NetworkController.data.setMusic(mResource.User.ID, mResource.Mode.now<string>("MusicID"));
			}

			// Mode Selected is only set by dataConnect, which Update calls when every seat holds a
			// connected member, so all five other seats are filled when this runs.
			mResource.Mode.set("MultiUserIDEnemy01", enemy[0].ID);
			mResource.Mode.set("MultiUserIDEnemy02", enemy[1].ID);
			mResource.Mode.set("MultiUserIDEnemy03", enemy[2].ID);
			mResource.Mode.set("MultiUserIDMe01", me[1].ID);
			mResource.Mode.set("MultiUserIDMe02", me[2].ID);
			mResource.Mode.set("MultiUserURIEnemy01", enemy[0].Uri);
			mResource.Mode.set("MultiUserURIEnemy02", enemy[1].Uri);
			mResource.Mode.set("MultiUserURIEnemy03", enemy[2].Uri);
			mResource.Mode.set("MultiUserURIMe01", me[1].Uri);
			mResource.Mode.set("MultiUserURIMe02", me[2].Uri);
			mResource.Mode.set("MultiUserDummyEnemy01", enemy[0].isDummy ? 1 : 0);
			mResource.Mode.set("MultiUserDummyEnemy02", enemy[1].isDummy ? 1 : 0);
			mResource.Mode.set("MultiUserDummyEnemy03", enemy[2].isDummy ? 1 : 0);
			mResource.Mode.set("MultiUserDummyMe01", me[1].isDummy ? 1 : 0);
			mResource.Mode.set("MultiUserDummyMe02", me[2].isDummy ? 1 : 0);
			mResource.Mode.set("MultiUserLocalEnemy01", enemy[0].isLocal ? 1 : 0);
			mResource.Mode.set("MultiUserLocalEnemy02", enemy[1].isLocal ? 1 : 0);
			mResource.Mode.set("MultiUserLocalEnemy03", enemy[2].isLocal ? 1 : 0);
			mResource.Mode.set("MultiUserLocalMe01", me[1].isLocal ? 1 : 0);
			mResource.Mode.set("MultiUserLocalMe02", me[2].isLocal ? 1 : 0);

			// The averages come from selectedSort, built in dataUpdate from the three seats per
			// side, with empty seats counted as zero.
			mResource.Mode.set("MultiUserPartyPointEnemy", selectedSort.enemyPoint);
			mResource.Mode.set("MultiUserPartyPointMe", selectedSort.myPoint);
			mResource.Mode.set("MultiUserExpEnemy", selectedSort.enemyExp);
			mResource.Mode.set("MultiUserExpMe", selectedSort.myExp);

			mResource.Mode.set("ColInvited", isInvited ? 1 : 0);

			// The room is closed before leaving, and unLeaveRoom keeps setEnd from disconnecting
			// during the hand-off.
			if(mResource.NetworkController.InRoom)
			{
				mResource.NetworkController.CloseRoom();
			}
			this.unLeaveRoom = true;

			if(!string.IsNullOrEmpty(tmpMediaID))
			{
				controller.loadModule(ModeData.Mode.Play_Col_Session_UnitSelect);
			}
			else
			{
				controller.loadModule(ModeData.Mode.Play_Col_Session_MusicSelect);
			}
		}

		// キャンセル
		else if(mode == Mode.Selecting)
		{
			// Reached in Selecting, when the room is full but not everyone is connected.
			// Confirming calls setClearConfimation.
			WindowController.Init("ClearConfimation", new ErrorWindow(
				gameObject,
				"setClearConfimation",
				Localization.Get("Confimation"),
				Localization.Get("MatchingClearConfimation"),
				new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
				new mButton("no", Localization.Get("NO"), "CloseIcon")
			), WindowController.WindowOption.Show);
		}
		else
		{
			// None and Attach both come here. Confirming calls setRandomConfimation to start
			// random matching.
			WindowController.Init("RandomConfimation", new ErrorWindow(
				gameObject,
				"setRandomConfimation",
				Localization.Get("Confimation"),
				Localization.Get("RandomMatchingConfimation"),
				new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
				new mButton("no", Localization.Get("NO"), "CloseIcon")
			), WindowController.WindowOption.Show);	
		}
	}

	/// <summary>
	/// Only yes continues. isNotSuspend keeps a long press and setRandomStop from aborting the
	/// leave that follows.
	/// </summary>
	public void setClearConfimation(string mode)
	{
		if(mode != "yes") return;
		if(isLoading) return;
		isLoading = true;
		isNotSuspend = true;
		blackOut.cachedGameObject.SetActive(true);
		randomMatching.setDisable(true);
		show();
		StartCoroutine(setClearProcess());
	}

	/// <summary>
	/// Leaves the room and waits, with no timeout, until InRoom turns false. It then resets seat
	/// tracking, rebuilds the seats from NetworkData, blocks input for 0.4 seconds and reports the
	/// clear.
	/// </summary>
	public IEnumerator setClearProcess()
	{
		mResource.NetworkController.LeaveRoom();
		while(mResource.NetworkController.InRoom)
		{
			yield return null;
		}
		this.isLoading = false;
		this.isNotSuspend = false;
		randomMatching.setDisable(false);
		// New empty maps drop every seat memory, so the next match starts with free seat
		// placement.
		locationList = new Dictionary<string, int>();
		userList = new Dictionary<int, NetworkData.UserData>();
		hidden();
		dataUpdate();
		mResource.Instance.Disable(false);
		yield return new WaitForSeconds(0.4f);
		mResource.Instance.Enable(false);
		WindowController.Init("ClearConfimation", new ErrorWindow(
			gameObject,
			"close",
			Localization.Get("Confimation"),
			Localization.Get("MatchingClearFinish"),
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
		), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Only yes continues. It shows the overlay and click hint, and isRandomSetting keeps the
	/// overlay up until dataUpdate or setRandomStop clears it.
	/// </summary>
	public void setRandomConfimation(string mode)
	{
		if(mode != "yes") return;
		if(isLoading) return;
		isLoading = true;
		isNotSuspend = false;
		isRandomSetting = true;
		blackOut.cachedGameObject.SetActive(true);
		randomMatching.setDisable(true);
		show();
		mResource.Thread.main = setRandomPreProcess();
	}

	/// <summary>
	/// Connects when not connected and waits for the lobby, quitting if isLoading is cleared, for
	/// example by a long-press stop. When Connect itself fails it goes straight on, and the room
	/// join in setRandomProcess then fails into setRandomStop.
	/// </summary>
	public IEnumerator setRandomPreProcess()
	{
		if(!PhotonNetwork.connected && mResource.NetworkController.Connect(false))
		{
			while(!PhotonNetwork.insideLobby)
			{
				yield return null;
				if(!isLoading) yield break;
			}
		}
		mResource.Thread.load = setRandomProcess();
	}

	/// <summary>
	/// Random matching: joins an open ColSession room of the player's rank (or opens one), takes the
	/// smaller side, and waits MatchingTimeout seconds for the room to fill. Then the room's master
	/// fills each side up to Count with members played on this device: the registered users
	/// (UserMeta) and the dummy users are gathered in tmpChara, ordered in tmpSort by their party
	/// point difference to the player, and each seat takes one of the Count closest left. Update and
	/// dataUpdate take the room from there; when too few are found the matching is suspended.
	/// </summary>
	public IEnumerator setRandomProcess()
	{
		// Outside a room, it joins or creates a ColSession room for the event key of MediaID and
		// waits up to NetworkTimeout. A refused join or a timeout both stop the matching with the
		// suspend notice.
		if(!mResource.NetworkController.InRoom)
		{
			if(!mResource.NetworkController.JoinRoom(NetworkData.RoomType.ColSession, true, Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID", null))))
			{
				mResource.Thread.main = setRandomStop(true);
				yield break;
			}
			float wait = mResource.Time.time + Setting.www.NetworkTimeout;
			while(!mResource.NetworkController.InRoom)
			{
				yield return null;
				if(!isLoading) yield break;
				if(wait < mResource.Time.time)
				{
					mResource.Thread.main = setRandomStop(true);
					yield break;
				}
			}
		}
		// Counts listed users whose team equals the argument. It is evaluated on each call, so it
		// sees users added by the fill loop below.
		System.Func<int, int> teamCount = team => {
			int n = 0;
			foreach(NetworkData.UserData user in mResource.NetworkController.data.userList)
			{
				if(user != null && mResource.NetworkController.data.getTeam(user.ID) == team) n++;
			}
			return n;
		};
		// The host, or a joiner whose team 1 is not larger than team 2, takes team 1. With two on
		// team 1 and one on team 2, a joiner goes to team 2. MoveNext runs addTeam up to its first
		// yield, so the team is set at once.
		addTeam(mResource.User.ID, mResource.NetworkController.isMaster || teamCount(1) <= teamCount(2) ? 1 : 2).MoveNext();

		int member = NetworkData.RoomMember[NetworkData.RoomType.ColSession];
		float time = mResource.Time.time + Setting.www.MatchingTimeout;
		// Waits for the room to reach its ColSession member count, for at most MatchingTimeout
		// seconds. A cleared isLoading ends the coroutine here.
		while(mResource.NetworkController.data.userActiveCount() < member && time > mResource.Time.time)
		{
			yield return null;
			if(!isLoading) yield break;
		}

		// Only the host fills a short room. Other devices go straight to setRandomEnd and receive
		// the seats through the room data.
		if(mResource.NetworkController.data.userActiveCount() < member && mResource.NetworkController.isMaster)
		{
			tmpChara = new List<CharaData>();
			try
			{
				// Excludes the guest account, the player, and records whose Version is above this
				// app's version; results are capped at ListMaxCount.
				KiiCorp.Cloud.Storage.KiiQuery query = new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.And(
					KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
					KiiCorp.Cloud.Storage.KiiClause.NotEquals("ID", mResource.User.ID),
					KiiCorp.Cloud.Storage.KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion)));
				query.Limit = Setting.Common.ListMaxCount;
				foreach(KiiWrapperObject obj in KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "RandomList", ModeData.SortMode.None))
				{
					// Records without ID, IDs already in the pool, and users already on a team in
					// this room are skipped.
					if(!obj.Has("ID") || isExistChara(obj.GetString("ID")) || mResource.NetworkController.data.getTeam(obj.GetString("ID")) > 0) continue;
					tmpChara.Add(new CharaData(obj, obj.Has("UseChara") ? obj.GetInt("UseChara") : 0));
				}
			}
			catch(System.Exception e)
			{
				// A failed query is only logged, so enabled dummies can still fill the teams.
				Debug.Log(e.Message);
			}
			// Dummies that are disabled, marked as event dummies, or already pooled are skipped.
			// The rest are built at the player's chara level.
			foreach(KeyValuePair<string, FixedSetting.DummyUser> dummy in Setting.DummyUser.Data)
			{
				if(!dummy.Value.enable || dummy.Value.isEvent || isExistChara(dummy.Key)) continue;
				CharaData data = new CharaData(dummy.Value.get(mResource.User.chara.charaLevel));
				data.isDummy = true;
				tmpChara.Add(data);
			}

			// Party points are computed for the player and every candidate before pairing, because
			// avgPoint reads unitsPartyPoint.
			mResource.User.chara.getUnitsPartyPoint();
			tmpSort = new List<SortStructure>();
			foreach(CharaData data in tmpChara)
			{
				data.getUnitsPartyPoint();
				tmpSort.Add(new SortStructure(new List<CharaData>() { mResource.User.chara }, new List<CharaData>() { data }));
			}
			// Ascending by point gap, so index 0 is the candidate closest in strength to the
			// player.
			tmpSort.Sort((a, b) => a.avgPoint - b.avgPoint);

			for(int team = 1; team <= 2; team++)
			{
				while(teamCount(team) < Count && tmpSort.Count > 0)
				{
					// Random pick among the first Count entries. With 7 candidates and Count 3 it
					// draws 0, 1 or 2, because the int Random.Range excludes its maximum. Each
					// pick is removed, so the window slides to the next closest.
					int pick = Random.Range(0, Mathf.Min(Count, tmpSort.Count));
					CharaData data = tmpSort[pick].enemy[0];
					tmpSort.RemoveAt(pick);
					// The user is registered as local with its dummy flag, gets its chara data,
					// then joins the team, all synchronously through MoveNext.
					mResource.NetworkController.data.addUser(data.ID, true, data.isDummy);
					setData(data.ID, data, true, data.isDummy).MoveNext();
					addTeam(data.ID, team).MoveNext();
				}
			}
			// When the pool runs out before both teams reach Count, the matching is stopped with
			// the suspend notice.
			if(teamCount(1) < Count || teamCount(2) < Count)
			{
				mResource.Thread.main = setRandomStop(true);
				yield break;
			}
		}
		mResource.Thread.main = setRandomEnd();
	}

	/// <summary>
	/// setProc, setData, addTeam and closeRoom all do their work before their only yield. Callers
	/// here run them synchronously with a single MoveNext.
	/// </summary>
	public IEnumerator setProc(string ID, NetworkData.Process process)
	{
		mResource.NetworkController.data.setProcess(ID, process);
		yield return null;
	}

	/// <summary>
	/// The ID is added to the room with its local and dummy flags before its chara data is
	/// attached.
	/// </summary>
	public IEnumerator setData(string ID, CharaData data, bool isLocal, bool isDummy)
	{
		mResource.NetworkController.data.addID(ID, isLocal, isDummy);
		mResource.NetworkController.data.setCharaData(ID, data);
		yield return null;
	}

	public IEnumerator addTeam(string ID, int team)
	{
		mResource.NetworkController.data.addTeam(ID, team);
		yield return null;
	}

	public IEnumerator closeRoom()
	{
		// 部屋を閉める
		mResource.NetworkController.CloseRoom();
		yield return null;
	}

	/// <summary>
	/// Runs only while started and still loading. StopAllCoroutines stops coroutines started on
	/// this component, such as a pending setClearProcess. The overlay stays up while
	/// isRandomSetting is set, until dataUpdate clears it.
	/// </summary>
	public IEnumerator setRandomEnd()
	{
		if(!isStarted) yield break;
		if(!isLoading) yield break;
		isLoading = false;
		base.StopAllCoroutines();
		hidden();
		randomMatching.setDisable(false);
	}

	/// <summary>
	/// Does nothing while isNotSuspend is set, so a clear cannot be cut short. Otherwise it resets
	/// the matching flags, leaves the room and hides the overlay, showing the suspend notice only
	/// when isWindow is true.
	/// </summary>
	public IEnumerator setRandomStop(bool isWindow)
	{
		if(!isStarted) yield break;
		if(!isLoading) yield break;
		if(isNotSuspend) yield break;
		isLoading = false;
		isRandomSetting = false;
		base.StopAllCoroutines();
		randomMatching.setDisable(false);
		mResource.NetworkController.LeaveRoom();
		hidden();
		if(isWindow)
		{
			WindowController.Init("UserSeleted", new ErrorWindow(
				gameObject,
				"close",
				Localization.Get("Confimation"),
				Localization.Get("ColSessionUserSuspend"),
				new mButton("exit", Localization.Get("CLOSE"), "SubmitIcon")
			), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Per-frame room sync. It is skipped before setShow, during loading, and while a window is
	/// open.
	/// </summary>
	void Update()
	{
		if(!isStarted) return;
		if(isLoading) return;
		if(mResource.Status.chk(Setting.Flag.View.Window)) return;
		bool isUpdate = false;
		bool isCassette = false;
		// Entering a room hosted by someone else with more than one active user locks the page's
		// navigation and the random button.
		if(!isMaster)
		{
			if(mResource.NetworkController.InRoom && !mResource.NetworkController.isMaster && mResource.NetworkController.data.userActiveCount() > 1)
			{
				isMaster = true;
				controlModule.setState(ModeData.ControlMode.Back, false);
				controlModule.setState(ModeData.ControlMode.Edit, false);
				controller.footerModule.setAllDisable();
				controller.nowPage.disableBack = true;
				controller.nowPage.disableScout = true;
				randomMatching.setDisable(true);
			}
		}
		else if(isMaster)
		{
			// Leaving that state, because there is no room, this device became host, it is alone,
			// or it lost its number, unlocks navigation and runs a full clear with the overlay
			// shown.
			if(!mResource.NetworkController.InRoom || mResource.NetworkController.isMaster || mResource.NetworkController.data.userActiveCount() <= 1 || mResource.NetworkController.data.getNumber(mResource.User.ID, -1) < 0)
			{
				isMaster = false;
				controller.footerModule.setAllEnable();
				controller.nowPage.disableBack = false;
				controller.nowPage.disableScout = false;
				isLoading = true;
				isNotSuspend = true;
				blackOut.cachedGameObject.SetActive(true);
				randomMatching.setDisable(true);
				show();
				randomMatching.setDisable(false);
				mResource.Thread.main = setClearProcess();
			}
		}
		// A new, emptied or replaced slot marks isUpdate. The whole frame returns early as soon as
		// any listed user lacks a team or chara data, so seats are only rebuilt once every user's
		// data has arrived.
		for(int i = 0; i < mResource.NetworkController.data.userList.size; i++)
		{
			if(mResource.NetworkController.data.userList[i] == null) continue;
			if(string.IsNullOrEmpty(mResource.NetworkController.data.userList[i].ID)) continue;
			if(!userList.ContainsKey(i))
			{
				isUpdate = true;
			}
			else if(userList[i] == null)
			{
				isUpdate = true;
			}
			else if(mResource.NetworkController.data.userList[i] != null && userList[i].ID != mResource.NetworkController.data.userList[i].ID)
			{
				isUpdate = true;
			}
			if(mResource.NetworkController.data.getTeam(mResource.NetworkController.data.userList[i].ID, -1) < 0)
			{
				return;
			}
			if(mResource.NetworkController.data.getCharaData(mResource.NetworkController.data.userList[i].ID) == null)
			{
				return;
			}
			userList[i] = mResource.NetworkController.data.userList[i];
		}
		// Seat map entries for users no longer listed are collected first and removed afterwards,
		// because removing while enumerating the dictionary would throw.
		List<string> locationKeys = new List<string>();
		foreach(KeyValuePair<string, int> location in locationList)
		{
			bool isExist = false;
			foreach(KeyValuePair<int, NetworkData.UserData> user in userList)
			{
				if(user.Value == null) continue;
				if(user.Value.ID == location.Key)
				{
					isExist = true;
				}
			}
			if(!isExist)
			{
				locationKeys.Add(location.Key);
			}
		}
		foreach(string tmpLocationKeys in locationKeys)
		{
			locationList.Remove(tmpLocationKeys);
		}

		// isCassette stays true while any seat is empty or not yet connected; the player's own
		// seat is skipped.
		for(int i = 0; i < me.Length; i++)
		{
			if(me[i] != null && meButton[i] != null)
			{
				if (me[i] is CharaData && (me[i] as CharaData).ID == mResource.User.chara.ID)
				{
					continue;
				}
				// Local or dummy entries count as connected at once. Remote ones count as
				// connected once their process reaches UserSelected.
				if(!me[i].isConnect && me[i].isLocal)
				{
					me[i].isConnect = true;
					meButton[i].setNetworkStatus(Localization.Get("Connected"), Setting.GenericButton.MatchingSingle.StatusConnected);
					meButton[i].setDisable(true);
				}
				else if(!me[i].isConnect && mResource.NetworkController.data.getProcess(me[i].ID) >= NetworkData.Process.UserSelected)
				{
					me[i].isConnect = true;
					meButton[i].setNetworkStatus(Localization.Get("Connected"), Setting.GenericButton.MatchingSingle.StatusConnected);
					meButton[i].setDisable(true);
				}
				if(!me[i].isConnect) isCassette = true;
			}
			else
			{
				isCassette = true;
			}
		}
		for(int i = 0; i < enemy.Length; i++)
		{
			if(enemy[i] != null && enemyButton[i] != null)
			{
				// A local opposing member is marked connected without disabling its button. A
				// remote one is marked connected once its process reaches UserSelected, and its
				// button is disabled then.
				if(!enemy[i].isConnect && enemy[i].isLocal)
				{
					enemy[i].isConnect = true;
					enemyButton[i].setNetworkStatus(Localization.Get("Connected"), Setting.GenericButton.MatchingSingle.StatusConnected);
				}
				else if(!enemy[i].isConnect && mResource.NetworkController.data.getProcess(enemy[i].ID) >= NetworkData.Process.UserSelected)
				{
					enemy[i].isConnect = true;
					enemyButton[i].setNetworkStatus(Localization.Get("Connected"), Setting.GenericButton.MatchingSingle.StatusConnected);
					enemyButton[i].setDisable(true);
				}
				if(!enemy[i].isConnect) isCassette = true;
			}
			else
			{
				isCassette = true;
			}
		}
		// Seats are rebuilt only on frames where the user list changed, not every frame.
		if(isUpdate)
		{
			dataUpdate();
		}
		// Once every seat is connected and the match is not yet confirmed, dataConnect locks it
		// in. Setting Selected there keeps this from repeating.
		if(!isCassette && mode < Mode.Selected)
		{
			dataConnect();
		}
	}

	/// <summary>
	/// Rebuilds the six seats from NetworkData. Each listed user with chara data gets its party
	/// point and goes to tmpMe or tmpEnemy by team 1 or 2, and the player's own team is always
	/// shown on the me side. On the host, seats are then rearranged to follow locationList. Finally
	/// the mode, the random button and the player's process are advanced.
	/// </summary>
	public void dataUpdate()
	{
		me = new CharaData[3];
		enemy = new CharaData[3];
		CharaData[] tmpLocation;

		List<CharaData> tmpMe = new List<CharaData>();
		List<CharaData> tmpEnemy = new List<CharaData>();
		
		foreach(NetworkData.UserData user in mResource.NetworkController.data.userList)
		{
			// The player's entry is pointed at the local chara; other users get the data stored in
			// the room.
			if (user.ID == mResource.User.chara.ID)
			{
				user.data = mResource.User.chara as CharaData;
			}
			else
			{
				user.data = mResource.NetworkController.data.getCharaData(user.ID);
			}
			// Users with no chara data yet are left out of both teams.
			if(user.data == null) continue;
			user.data.getUnitsPartyPoint();
			if(mResource.NetworkController.data.getTeam(user.ID) == 1)
			{
				tmpMe.Add(user.data);
			}
			else if(mResource.NetworkController.data.getTeam(user.ID) == 2)
			{
				tmpEnemy.Add(user.data);
			}
		}
		// The player is on team 1, so team 1 fills the blue side and team 2 the red side.
		if(tmpMe.Contains(mResource.User.chara))
		{
			// me[0] is reserved for the player, and the others fill from 1 in list order. The
			// order B, player, C gives me = player, B, C.
			int i = 1;
			foreach(CharaData charaData in tmpMe)
			{
				if (charaData.ID == mResource.User.chara.ID)
				{
					me[0] = mResource.User.chara;
				}
				else
				{
					me[i] = charaData;
					i++;
				}
			}
			// Host only. The first pass puts the player at 0 and each user with a seat map entry
			// at that seat. The second pass drops everyone else into the first free seat. With a
			// map of {C:1} and me = player, B, C, the result is player, C, B.
			if(mResource.NetworkController.isMaster)
			{
				tmpLocation = new CharaData[3];
				for(int j = 0; j < me.Length; j++) 
				{
					if(me[j] == null) continue;
					if (me[j].ID == mResource.User.chara.ID)
					{
						tmpLocation[0] = me[j];
					}
					else if (locationList.ContainsKey(me[j].ID))
					{
						tmpLocation[locationList[me[j].ID]] = me[j];
					}
				}
				for(int j = 0; j < me.Length; j++) 
				{
					if(me[j] == null) continue;
					bool tmpIsExist = false;
					for(int k = 0; k < tmpLocation.Length; k++)
					{
						if (tmpLocation[k] == null) continue;
						if(tmpLocation[k].ID == me[j].ID)
						{
							tmpIsExist = true;
							break;
						}
					}
					if(!tmpIsExist)
					{
						for(int k = 0; k < tmpLocation.Length; k++)
						{
							if(tmpLocation[k] != null) continue;
							tmpLocation[k] = me[j];
							break;
						}
					}
				}
				me = tmpLocation;
			}
			// setCharaData skips index 0, so the player's seat button is never rebuilt here.
			for(int i2 = 0; i2 < me.Length; i2++)
			{
				setCharaData(i2, mParams.Target.Me);
			}

			i = 0;
			foreach(CharaData charaData in tmpEnemy)
			{
				enemy[i] = charaData;
				i++;
			}

			// Opposing seat numbers in the map are 3..5, hence the - 3: an entry of 4 lands in
			// enemy[1]. The player is never on this side, so there is no fixed slot 0.
			if(mResource.NetworkController.isMaster)
			{
				tmpLocation = new CharaData[3];
				for(int j = 0; j < enemy.Length; j++) 
				{
					if(enemy[j] == null) continue;
					if(locationList.ContainsKey(enemy[j].ID))
					{
						tmpLocation[locationList[enemy[j].ID] - 3] = enemy[j];
					}
				}
				for(int j = 0; j < enemy.Length; j++) 
				{
					if(enemy[j] == null) continue;
					bool tmpIsExist = false;
					for(int k = 0; k < tmpLocation.Length; k++)
					{
						if (tmpLocation[k] == null) continue;
						if(tmpLocation[k].ID == enemy[j].ID)
						{
							tmpIsExist = true;
							break;
						}
					}
					if(!tmpIsExist)
					{
						for(int k = 0; k < tmpLocation.Length; k++)
						{
							if(tmpLocation[k] != null) continue;
							tmpLocation[k] = enemy[j];
							break;
						}
					}
				}
				enemy = tmpLocation;
			}
			for(int i2 = 0; i2 < enemy.Length; i2++)
			{
				setCharaData(i2, mParams.Target.Enemy);
			}
			// selectedSort is rebuilt from copies of the current seat arrays; empty seats take
			// part as zero.
			if(me.Length > 0 && enemy.Length > 0)
			{
				selectedSort = new SortStructure(new List<CharaData>(me), new List<CharaData>(enemy));
				Debug.Log("Me:" + selectedSort.myPoint + ", Enemy:" + selectedSort.enemyPoint);
			}
		}
		else
		{
			// The player is not on team 1, so the same layout runs with the teams swapped and team
			// 2 shown as me. When the player is not listed at all, me[0] stays empty.
			int i = 1;
			foreach(CharaData charaData in tmpEnemy)
			{
				if (charaData.ID == mResource.User.chara.ID)
				{
					me[0] = mResource.User.chara;
				}
				else
				{
					me[i] = charaData;
					i++;
				}
			}
			if(mResource.NetworkController.isMaster)
			{
				tmpLocation = new CharaData[3];
				for(int j = 0; j < me.Length; j++) 
				{
					if(me[j] == null) continue;
					if (me[j].ID == mResource.User.chara.ID)
					{
						tmpLocation[0] = me[j];
					}
					else if (locationList.ContainsKey(me[j].ID))
					{
						tmpLocation[locationList[me[j].ID]] = me[j];
					}
				}
				for(int j = 0; j < me.Length; j++) 
				{
					if(me[j] == null) continue;
					bool tmpIsExist = false;
					for(int k = 0; k < tmpLocation.Length; k++)
					{
						if (tmpLocation[k] == null) continue;
						if(tmpLocation[k].ID == me[j].ID)
						{
							tmpIsExist = true;
							break;
						}
					}
					if(!tmpIsExist)
					{
						for(int k = 0; k < tmpLocation.Length; k++)
						{
							if(tmpLocation[k] != null) continue;
							tmpLocation[k] = me[j];
							break;
						}
					}
				}
				me = tmpLocation;
			}
			for(int i2 = 0; i2 < me.Length; i2++)
			{
				setCharaData(i2, mParams.Target.Me);
			}

			i = 0;
			foreach(CharaData charaData in tmpMe)
			{
				enemy[i] = charaData;
				i++;
			}

			if(mResource.NetworkController.isMaster)
			{
				tmpLocation = new CharaData[3];
				for(int j = 0; j < enemy.Length; j++) 
				{
					if(enemy[j] == null) continue;
					if(locationList.ContainsKey(enemy[j].ID))
					{

						tmpLocation[locationList[enemy[j].ID] - 3] = enemy[j];
					}
				}
				for(int j = 0; j < enemy.Length; j++) 
				{
					if(enemy[j] == null) continue;
					bool tmpIsExist = false;
					for(int k = 0; k < tmpLocation.Length; k++)
					{
						if (tmpLocation[k] == null) continue;
						if(tmpLocation[k].ID == enemy[j].ID)
						{
							tmpIsExist = true;
							break;
						}
					}
					if(!tmpIsExist)
					{
						for(int k = 0; k < tmpLocation.Length; k++)
						{
							if(tmpLocation[k] != null) continue;
							tmpLocation[k] = enemy[j];
							break;
						}
					}
				}
				enemy = tmpLocation;
			}
			for(int i2 = 0; i2 < enemy.Length; i2++)
			{
				setCharaData(i2, mParams.Target.Enemy);
			}
			if(me.Length > 0 && enemy.Length > 0)
			{
				selectedSort = new SortStructure(new List<CharaData>(me), new List<CharaData>(enemy));
				Debug.Log("Me:" + selectedSort.myPoint + ", Enemy:" + selectedSort.enemyPoint);
			}
		}

		// The thresholds use the listed user count. Six listed users move the mode to Selecting
		// and the button to clear; two move it to Attach with the leave check armed. An empty list
		// returns to None and removes the leave check.
		if(mResource.NetworkController.data.userList.size > 5 && mode < Mode.Selecting)
		{
			mode = Mode.Selecting;
			randomMatching.label.text = Localization.Get("ClearThisMatchingSingle");
			mLayout.setLabelWidth(1.0f, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		}
		else if(mResource.NetworkController.data.userList.size > 1 && mode < Mode.Attach)
		{
			mode = Mode.Attach;
			List<ModeData.Mode> tmpCancelCheck = new List<ModeData.Mode>() {
				ModeData.Mode.Play_Col_Session_UserMenu,
				ModeData.Mode.Play_Col_Session_UnitSelect,
				ModeData.Mode.Play_Col_Session_MusicSelect,
				ModeData.Mode.Play_Col_Session_UserMusicSelect
			};
			controller.nowPage.isPushCancel = true;
			EnableMoveCheck(Localization.Get("MatchExitConfimation"), tmpCancelCheck);
			randomMatching.label.text = Localization.Get("ClearThisMatchingSingleRemain");
			mLayout.setLabelWidth(1.0f, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		}
		else if(mResource.NetworkController.data.userList.size < 1 && mode >= Mode.Attach)
		{
			mode = Mode.None;
			DisableMoveCheck();
			controller.nowPage.isPushCancel = false;
			randomMatching.label.text = Localization.Get("DecideRandomMatching");
			mLayout.setLabelWidth(1.0f, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		}
		// Only the host keeps the random button usable.
		if(!mResource.NetworkController.isMaster) randomMatching.setDisable(true);
		// The user is marked as having reached user selection, unless it is already at UserSelected or
		// later.
		if(mResource.NetworkController.data.getProcess(mResource.User.ID) < NetworkData.Process.UserSelected)
		{
			if(mResource.NetworkController.isMaster)
			{
				mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.UserSelected);
			}
			else
			{
				mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.UserSelected);
			}
		}
		// Cleared before hidden, so the overlay really fades now that the seats are in place.
		isRandomSetting = false;
		hidden();
		randomMatching.setDisable(!mResource.NetworkController.isMaster);
	}
	
	/// <summary>
	/// Fades the overlay up from its current alpha, scaled from 0..1 to 0..255: alpha 0.4 starts at
	/// 102 and rises to 255. It also starts the click hint.
	/// </summary>
	public void show()
	{
		fade.OnPlayPause();
		fade.Play(blackOut.cachedGameObject, blackOut.cachedTransform, 150, fade.clone.set(blackOut, (int)(blackOut.alpha * 255), 255, mTransform.EASETYPE.NONE));
		showClickLabel();
	}
	
	/// <summary>
	/// Does nothing while random matching holds the overlay. Otherwise it stops the hint and fades
	/// to 0 with EffectOption.Disable.
	/// </summary>
	public void hidden()
	{
		if(isRandomSetting) return;
		fade.OnPlayPause();
		unshowClickLabel();
		fade.Play(blackOut.cachedGameObject, blackOut.cachedTransform, 150, fade.clone.set(blackOut, (int)(blackOut.alpha * 255), 0, mTransform.EASETYPE.NONE), EffectController.EffectOption.Disable);
	}

	/// <summary>
	/// Leaving through the move-check confirmation disconnects, which gives up the room.
	/// </summary>
	public override void setMoveCheckInterupt()
	{
		base.setMoveCheckInterupt();
		mResource.NetworkController.Disconnect(true);
	}

	/// <summary>
	/// Locks in the match. Mode Selected turns the random button into the confirm action in
	/// setRandom, seats and navigation are locked, the room is closed, and this user's process
	/// becomes UserDecide.
	/// </summary>
	public void dataConnect()
	{
		mode = Mode.Selected;
		randomMatching.label.text = Localization.Get("DecideThisMatchingSingle");
		mLayout.setLabelWidth(1.0f, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		randomMatching.setLight();

		hidden();
		randomMatching.setDisable(false);
		controlModule.setState(ModeData.ControlMode.Back, false);
		controlModule.setState(ModeData.ControlMode.Edit, false);
		controller.footerModule.setAllDisable();
		controller.nowPage.disableBack = true;
		controller.nowPage.disableScout = true;

		for(int i = 0; i < me.Length; i++)
		{
			if(meButton[i] != null)
			{
				meButton[i].setDisable(true);
			}
		}
		for(int i = 0; i < enemy.Length; i++)
		{
			if(enemyButton[i] != null)
			{
				enemyButton[i].setDisable(true);
			}
		}
		randomMatching.setDisable(false);

		mResource.NetworkController.CloseRoom();
		mResource.NetworkController.data.setProcess(mResource.User.chara.ID, NetworkData.Process.UserDecide);

		mResource.Audio.audioPlay(controller.sScout());
		WindowController.Init("UserSeleted", new ErrorWindow(
			gameObject,
			"close",
			Localization.Get("Confimation"),
			Localization.Get("ColSessionUserSelected"),
			new mButton("exit", Localization.Get("OK"), "SubmitIcon")
		), WindowController.WindowOption.Show);
	}
	
	/// <summary>
	/// Recreates the button of seat i when its occupant changed; the parameter me is the side and
	/// shadows the field. Own seat 0 and out-of-range indexes are ignored. An empty seat gets a
	/// blank button, unless its current button already has no data. A filled seat is skipped when
	/// its button label already equals the occupant's ID; otherwise it is rebuilt with tmpNumber
	/// set to the seat number (i, or i + 3 on the enemy side).
	/// </summary>
	public void setCharaData(int i, mParams.Target me)
	{
		if(me == mParams.Target.Me)
		{
			if(i <= 0) return;
			if(this.me.Length <= i) return;
			
			if(this.me[i] == null)
			{
				if(meButton[i] != null && meButton[i].cachedGameObject != null)
				{
					if(meButton[i].data == null) return;
					Destroy(meButton[i].cachedGameObject);
				}
				
				meButton[i] = GenericButton.Initialize(0, gameObject, "setSelect", null, i.ToString(), null, GenericButton.Mode.MatchingMulti, Setting.ColorSet.Blue.c, false, contents.transform, Setting.PlayUserSelect.ColSessionPositionMe[i]);
				if(mResource.NetworkController.isMaster)
				{
					meButton[i].setDisable(false);
				}
				else
				{
					meButton[i].setDisable(true);
				}
				return;
			}
			// Matching label and ID means the button already shows this occupant, so it is not
			// recreated.
			if(meButton[i].labelText == this.me[i].ID) return;

			if(meButton[i] != null && meButton[i].cachedGameObject != null)
			{
				Destroy(meButton[i].cachedGameObject);
			}
			if(this.me[i] != null)
			{
				this.me[i].tmpNumber = i;
			}
			meButton[i] = GenericButton.Initialize(0, gameObject, "setSelect", null, i.ToString(), this.me[i], GenericButton.Mode.MatchingMulti, Setting.ColorSet.Blue.c, false, contents.transform, Setting.PlayUserSelect.ColSessionPositionMe[i]);
			if(mResource.NetworkController.isMaster)
			{
				meButton[i].setDisable(false);
			}
			else
			{
				meButton[i].setDisable(true);
			}
			meButton[i].setNetworkStatus(Localization.Get("Connecting"), Setting.GenericButton.MatchingSingle.StatusConnecting);
		}
		else
		{
			if(enemy.Length <= i) return;
			
			if(enemy[i] == null)
			{
				if(enemyButton[i] != null && enemyButton[i].cachedGameObject != null)
				{
					if(enemyButton[i].data == null) return;
					Destroy(enemyButton[i].cachedGameObject);
				}
				enemyButton[i] = GenericButton.Initialize(0, gameObject, "setSelect", null, (i + 3).ToString(), null, GenericButton.Mode.MatchingMulti, Setting.ColorSet.Red.c, false, contents.transform, Setting.PlayUserSelect.ColSessionPositionEnemy[i]);
				if(mResource.NetworkController.isMaster)
				{
					enemyButton[i].setDisable(false);
				}
				else
				{
					enemyButton[i].setDisable(true);
				}
				return;
			}
			if(enemyButton[i].labelText == enemy[i].ID) return;

			if(enemyButton[i] != null && enemyButton[i].cachedGameObject != null)
			{
				Destroy(enemyButton[i].cachedGameObject);
			}
			if(enemy[i] != null)
			{
				enemy[i].tmpNumber = i + 3;
			}
			enemyButton[i] = GenericButton.Initialize(0, gameObject, "setSelect", null, (i + 3).ToString(), enemy[i], GenericButton.Mode.MatchingMulti, Setting.ColorSet.Red.c, false, contents.transform, Setting.PlayUserSelect.ColSessionPositionEnemy[i]);
			if(mResource.NetworkController.isMaster)
			{
				enemyButton[i].setDisable(false);
			}
			else
			{
				enemyButton[i].setDisable(true);
			}
			enemyButton[i].setNetworkStatus(Localization.Get("Connecting"), Setting.GenericButton.MatchingSingle.StatusConnecting);
		}
	}
	
	/// <summary>
	/// Long press on the overlay. On press-down, unless isNotSuspend is set, random matching stops
	/// without the notice. Touch and drag are forwarded to mControl around it.
	/// </summary>
	public void setCancel(bool isDown)
	{
		if(!mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		mControl.touch(isDown);

		if(isDown && !isNotSuspend)
		{
			mResource.Thread.main = setRandomStop(false);
		}

		mControl.drag(isDown);
	}
	
	/// <summary>
	/// Back returns home when ReturnHomeMode is positive, and otherwise goes to the previous
	/// module. Other control modes do nothing here.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if (mode == ModeData.ControlMode.None) return;
		if(mode == ModeData.ControlMode.Back)
		{
			if(mResource.Mode.get<int>("ReturnHomeMode", 0) > 0)
			{
				controller.backHome();
				return;
			}
			else
			{
				controller.backModule();
				return;
			}
		}
	}

	/// <summary>
	/// Clearing isStarted makes the random coroutines' end and stop handlers do nothing after the
	/// page is gone.
	/// </summary>
	void OnDestroy()
	{
		isStarted = false;
	}
	
	/// <summary>
	/// Removes the given user from the room data, the seat map and userList, rebuilds the seats and
	/// shows Name in the CancelMatching notice. It is ignored once unLeaveRoom is set.
	/// </summary>
	public override void setCancel(string ID, string Name)
	{
		if(unLeaveRoom) return;
		mResource.NetworkController.data.clearUser(ID);
		locationList.Remove(ID);
		// Matching keys are collected first and removed afterwards, because the dictionary cannot
		// change while it is being enumerated.
		List<int> userKeys = new List<int>();
		foreach(KeyValuePair<int, NetworkData.UserData> user in userList)
		{
			if(user.Value.ID != ID) continue;
			userKeys.Add(user.Key);
		}
		foreach(int tmpUserKeys in userKeys)
		{
			userList.Remove(tmpUserKeys);
		}
		dataUpdate();
		WindowController.Init("Canecel", new ErrorWindow(
			gameObject,
			"close",
			Localization.Get("Confimation"),
			string.Format(Localization.Get("CancelMatching"), Name),
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
		), WindowController.WindowOption.Show);
	}
	
	/// <summary>
	/// Turns the hint on and starts its effect only if it is not already playing.
	/// </summary>
	private void showClickLabel()
	{
		if(isClickEnable) return;
		isClickEnable = true;
		if(!clickLabel.cachedGameObject.activeSelf) clickLabel.cachedGameObject.SetActive(true);
		if(!clickEffect.isPlaying()) clickEffect.Play(0, clickEffect.clone, EffectController.TimeResource.Time);
	}
	
	private void unshowClickLabel()
	{
		if(!isClickEnable) return;
		isClickEnable = false;
		clickEffect.OnPlayPause();
		if(clickLabel.cachedGameObject.activeSelf) clickLabel.cachedGameObject.SetActive(false);
	}

	// 初期化
	protected override IEnumerator setInit(bool overwrite)
	{
		// The player is placed in seat 0 first. A failure here ends initialisation through the
		// page's Error coroutine with the localised message.
		try
		{
			me[0] = mResource.User.chara;
			setInitEndProcess();
		}
		catch(System.Exception e)
		{
			Debug.Log(e.StackTrace);
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}
		// A room handed over in tmpRoomData is joined here. With no connection, no lobby within
		// NetworkTimeout, or a refused join, isRoomError is set for setShow to report.
		if(!string.IsNullOrEmpty(mResource.NetworkController.tmpRoomData))
		{
			// ネットワークがつながらない場合
			if(!isConnect)
			{
				isRoomError = true;
			}
			else
			{
				float timeOut = mResource.Time.time + Setting.www.NetworkTimeout;
				while(!PhotonNetwork.insideLobby && timeOut > mResource.Time.time)
				{
					yield return null;
					if(isError) yield break;
				}

				if(!PhotonNetwork.insideLobby)
				{
					Debug.Log("CantInslideLobby");
					isRoomError = true;
				}
				else if(mResource.NetworkController.JoinRoom(mResource.NetworkController.tmpRoomData, NetworkData.RoomType.ColSession))
				{
					// Waits with no timeout for the room, stopping only if the page enters its
					// error state. isInvited is set only after the join completes.
					while(!PhotonNetwork.inRoom)
					{
						yield return null;
						if(isError) yield break;
					}
					isInvited = true;
				}
				else
				{
					Debug.Log("CantJoinRoom");
					isRoomError = true;
				}
				// The handed-over room and media are consumed, so a rebuilt page does not join
				// again. The media becomes the pending MediaID for seat selection and
				// confirmation.
				mResource.NetworkController.tmpRoomData = null;

				if(!string.IsNullOrEmpty(mResource.NetworkController.tmpMediaData))
				{
					mResource.Mode.set("MediaID", mResource.NetworkController.tmpMediaData);
					mResource.NetworkController.tmpMediaData = null;
				}
			}
		}
		if(!isError) 
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}

	/// <summary>
	/// Only resume continues. It needs at least one prizm in charge and free combined: 0 + 0 - 1
	/// &lt; 0 opens the purchase list. Otherwise input is disabled, interruption is blocked and
	/// setPrizm spends one prizm.
	/// </summary>
	public void setStamina(string mode)
	{
		// スタミナ回復チェック
		if (mode == "resume")
		{
			if(mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0)
			{
				WindowController.Init("ItemWindow", new PrizmWindow(
					gameObject,
					"boughtPrizm",
					Localization.Get("PrizmList"),
					Localization.Get("PrizmEmpty"),
					new mButton("close", Localization.Get("CANCEL")),
					new mButton("bought", Localization.Get("BOUGHT"))
				), WindowController.WindowOption.Show);
				return;
			}
			else
			{
				isCantInterrupt = true;
				mResource.Instance.Disable(true);
				mResource.Thread.load = setPrizm();
			}
		}
	}

	/// <summary>
	/// Any choice except close shows PrizmBought, and its close button reopens the stamina window
	/// through setRetry.
	/// </summary>
	public void boughtPrizm(string mode)
	{
		if (mode != "close")
		{
			WindowController.Init("InfomationWindow", new InfomationWindow(
				gameObject,
				"setRetry",
				Localization.Get("Infomation"),
				Localization.Get("PrizmBought"),
				new mButton("close", Localization.Get("Back"), "BackIcon")
			), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Reopens the stamina window after a purchase so the player can cure at once.
	/// </summary>
	public void setRetry(string mode)
	{
		WindowController.Show(staminaCure, staminaCure.e<PayPrizmWindow>().set());
		return;
	}

	/// <summary>
	/// Refreshes the user, spends one prizm, fills stamina to maxStamina, stamps lastPaid with the
	/// current UTC Unix time and saves. On any exception it calls Reburt and shows the error.
	/// Success continues only while the page still exists and is not in error.
	/// </summary>
	protected IEnumerator setPrizm()
	{
		try
		{
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			int tmpMoney = mResource.User.redPrizm(1);
			mResource.User.stamina = mResource.User.maxStamina;
			mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch(System.Exception e)
		{
			mResource.User.Reburt();
			mResource.Thread.main = this.Error(Localization.Get(e.Message));
			yield break;
		}
		if(!isExist())
		{
			yield break;
		}
		if(!isError) 
		{
			mResource.Thread.main = setPrizmUpdate();
		}
	}

	/// <summary>
	/// Re-enables input and passes StaminaPaid to mResource.Ad. It then plays the cure sound and
	/// refreshes the prizm and stamina displays before showing StaminaCured.
	/// </summary>
	protected IEnumerator setPrizmUpdate()
	{
		isCantInterrupt = false;
		mResource.Ad.set(new Dictionary<string, object>{{"StaminaPaid", 1}});
		mResource.Instance.Enable(false);
		mResource.Audio.audioPlay(controller.sCure());
		controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);
		controller.statusModule.setStamina(mResource.User.stamina);
		WindowController.Init("InfomationWindow", new InfomationWindow(
			gameObject,
			"close",
			Localization.Get("Infomation"),
			Localization.Get("StaminaCured"),
			new mButton("close", Localization.Get("CLOSE"))
		), WindowController.WindowOption.Show);
		yield return null;
	}
}
