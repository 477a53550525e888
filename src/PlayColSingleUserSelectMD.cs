/*
 * Runs the screen where a colosseum single match is set up: the player's slot and one opponent
 * slot are shown as buttons, and a shared Photon room holds each user's team, character data and
 * progress step. setFrame and setContents build the page, setInit joins a room passed in by an
 * invitation, and setRandom leads to one of three paths: a random match (setRandomPreProcess,
 * setRandomProcess, then setRandomEnd or setRandomStop), clearing the current match, or moving to
 * the next module once the match is decided. Update polls the room data each frame, calls
 * dataUpdate when the user list changes and calls dataConnect when every opponent slot is
 * connected. The flags isLoading, isNotSuspend, isRandomSetting and unLeaveRoom are shared by
 * these paths and decide whether input, cancel presses, the black-out fade and leaving the room
 * are allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

#region General
using KiiCorp.Cloud.Storage;
using Random = UnityEngine.Random;
#endregion

public partial class PlayColSingleUserSelectMD : PageModule
{
	/// <summary>
	/// Slot arrays; setFrame and dataUpdate size both to one, so index 0 is the only slot, and
	/// me[0] is the player's own character whichever room team the player is on.
	/// </summary>
	public CharaData[]	 me;
	public CharaData[]	 enemy;

	/// <summary>
	/// Main action button; the mode decides what pressing it does: start a random match, clear the
	/// match, or go on once the match is decided.
	/// </summary>
	public GenericButton randomMatching;
	/// <summary>
	/// Buttons parallel to me and enemy; each button's label text is its slot number, with me slots
	/// counting from 0 and enemy slots from 3, and setSelect(int) maps that number back to an
	/// array.
	/// </summary>
	public GenericButton[] meButton;
	public GenericButton[]  enemyButton;

	/// <summary>
	/// Overlay shown while a network step runs; show and hidden fade its alpha, and a long press on
	/// it reaches setCancel(bool).
	/// </summary>
	public UIPanel	blackOut;

	/// <summary>
	/// Gates Update, setRandom and the end coroutines; it is set at the end of setShow and cleared
	/// in OnDestroy.
	/// </summary>
	public bool		isStarted							  = false;
	/// <summary>
	/// True while a random or clear process runs; Update and setRandom do nothing meanwhile, and
	/// the waiting loops quit once it is cleared.
	/// </summary>
	public bool		isLoading							  = false;
	public bool		isFinish							  = false;
	/// <summary>
	/// Blocks setRandomStop and the long-press cancel; clearing a match sets it so that leaving the
	/// room cannot be interrupted.
	/// </summary>
	public bool		isNotSuspend						  = false;
	/// <summary>
	/// Result of the Connect call in setFrame; setInit treats false as a room error for an
	/// invitation.
	/// </summary>
	public bool		isConnect							  = false;
	/// <summary>
	/// Set by setInit when an invited room cannot be joined; setShow then shows the error window.
	/// </summary>
	public bool		isRoomError							  = false;
	/// <summary>
	/// Separate from NetworkController.isMaster: Update sets it while this device is a non-master
	/// member of a room with another active user, locking navigation, and clears it, with a match
	/// clear, once that no longer holds.
	/// </summary>
	public bool		isMaster							  = false;
	/// <summary>
	/// While true, hidden returns at once, so the overlay stays up from the random confirmation
	/// until dataUpdate or setRandomStop clears it.
	/// </summary>
	public bool		isRandomSetting						  = false;

	public Mode					mode					  = Mode.None;
	/// <summary>
	/// Order matters because Update and dataUpdate compare with &lt; and &gt;=: None &lt; Selecting
	/// &lt; Selected. Selecting means a second user is in the room; Selected means dataConnect has
	/// confirmed the opponent.
	/// </summary>
	public enum Mode { None, Selecting, Selected}
	/// <summary>
	/// Local copy of the room's user list, keyed by list index, which Update compares each frame to
	/// detect joins and replaced users.
	/// </summary>
	public Dictionary<int, NetworkData.UserData>		
							userList;
	/// <summary>
	/// Built from the comma-separated "key.number" entries of the LocationList mode value and
	/// written back in the same format before moving to the user menu; setCancel(string, string)
	/// drops a leaving user's entry.
	/// </summary>
	public Dictionary<string, int>						
							locationList;
	/// <summary>
	/// How many of the closest candidates setRandomProcess draws from at random.
	/// </summary>
	public int				Count						  = 3;
	/// <summary>
	/// Candidate opponents gathered by setRandomProcess; isExistChara checks it to skip duplicate
	/// IDs.
	/// </summary>
	public List<CharaData>	tmpChara;
	public List<SortStructure>
							tmpSort;
	/// <summary>
	/// Pairing of me and enemy built by dataUpdate; setRandom reads the opponent's average point
	/// and exp from it.
	/// </summary>
	public SortStructure	selectedSort				  = null;

	/// <summary>
	/// When true, setEnd keeps the network connection and setCancel(string, string) ignores
	/// departures; it is set just before loading a module that continues the match.
	/// </summary>
	public bool				unLeaveRoom					  = false;

	/// <summary>
	/// Paid stamina refill window; its buttons call setStamina.
	/// </summary>
	public WindowController	staminaCure;

	private EffectController<Fade>
							fade;

	public UILabel	clickLabel;
	public EffectController<OnOff>
							clickEffect;
	/// <summary>
	/// Makes showClickLabel and unshowClickLabel do nothing when called again in the same state.
	/// </summary>
	public bool		isClickEnable						  = false;

	/// <summary>
	/// True once setInit has joined a room from an invitation; setRandom passes it on as
	/// ColInvited.
	/// </summary>
	public bool		isInvited							  = false;

	/// <summary>
	/// Pairs two sides of characters and compares their averages; setRandomProcess sorts the
	/// candidate pairs by avgPoint, and dataUpdate keeps the chosen pair.
	/// </summary>
	public class SortStructure
	{
		public List<CharaData> me;
		public List<CharaData> enemy;

		public SortStructure(List<CharaData> me, List<CharaData> enemy)
		{ this.me = me; this.enemy = enemy; }

		/// <summary>
		/// Absolute gap between the two sides' average party points; for example, myPoint 1200 and
		/// enemyPoint 950 give 250. A smaller value means a closer match.
		/// </summary>
		public int	avgPoint
		{
			get
			{ return Mathf.Abs(myPoint - enemyPoint); }
		}

		/// <summary>
		/// Mean exp of the side, floored; a null or empty list gives 0.
		/// </summary>
		public long	myExp
		{
			get
			{
				if (me == null || me.Count <= 0) return 0;

				float exp = 0f;
				for (int i = 0; i < me.Count; i++) exp += me[i].exp;
				return Mathf.FloorToInt(exp / me.Count);
			}
		}

		public long	enemyExp
		{
			get
			{
				if (enemy == null || enemy.Count <= 0) return 0;

				float exp = 0f;
				for (int i = 0; i < enemy.Count; i++) exp += enemy[i].exp;
				return Mathf.FloorToInt(exp / enemy.Count);
			}
		}

		/// <summary>
		/// Null entries add nothing but still count in the divisor, so points of 100 plus one null
		/// entry average to 50; the result is floored.
		/// </summary>
		public int	myPoint
		{
			get
			{
				if (me == null || me.Count <= 0) return 0;

				float	pt = 0;
				foreach (CharaData data in me)
				{
					if (data == null) continue;
					pt += data.unitsPartyPoint;
				}

				return Mathf.FloorToInt(pt / me.Count);
			}
		}

		/// <summary>
		/// Same averaging as myPoint, applied to the enemy list.
		/// </summary>
		public int enemyPoint
		{
			get
			{
				if (enemy == null || enemy.Count <= 0) return 0;

				float	pt = 0;
				foreach (CharaData data in enemy)
				{
					if (data == null) continue;
					pt += data.unitsPartyPoint;
				}

				return Mathf.FloorToInt(pt / enemy.Count);
			}
		}
	}

	/// <summary>
	/// Registers the page name, icon, title strings and play mode with the base page; PageModule
	/// interprets the boolean options.
	/// </summary>
	protected override void initData()
	{
		base.initData("PlayColSingleUserSelect",
			"ICol", Localization.Get("PlayColSingleUserSelectPage"), Localization.Get("ColMode"),
			false, ModeData.Mode.Play, false, false, true, false, true);
	}

	/// <summary>
	/// Linear search of tmpChara by ID; returns false for a null or empty list, so the first
	/// candidate is always accepted.
	/// </summary>
	private bool isExistChara(string ID)
	{
		if (tmpChara == null || tmpChara.Count <= 0) return false;

		foreach (CharaData data in tmpChara)
		{ if (data.ID == ID) return true; }

		return false;
	}

	/// <summary>
	/// Resets the page state on each entry: single-slot arrays, an empty user cache, and the
	/// location list restored from the LocationList mode value.
	/// </summary>
	protected override void setFrame()
	{
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);

		mode = Mode.None;
		unLeaveRoom = false;
		me = new CharaData[1];
		enemy = new CharaData[1];
		meButton = new GenericButton[1];
		enemyButton = new GenericButton[1];
		userList = new Dictionary<int, NetworkData.UserData>();
		locationList = new Dictionary<string, int>();
		// Each entry is split at '.' into a key and a number; for example, "a.2,b.5" gives a→2 and
		// b→5, and a repeated key keeps its first value.
		if (!String.IsNullOrEmpty(mResource.Mode.now<string>("LocationList")))
		{
			string[] locations = mResource.Mode.now<string>("LocationList").Split(',');
			foreach (string loc in locations)
			{
				string[] v = loc.Split('.');
				if (!locationList.ContainsKey(v[0])) locationList.Add(v[0], Int32.Parse(v[1]));
			}
		}

		// Starts the network connection; setInit uses the result when an invitation is pending.
		isConnect = mResource.NetworkController.Connect(false);
		isDemoUnUseCancel = true;

		#region Demo
		if (mResource.Instance.scene.DemoMode)
		{
			controller.footerModule.setAllDisable();
		}
		#endregion

		// The refill window calls setStamina with the pressed button's name.
		staminaCure = WindowController.Init("StaminaResume", new PayPrizmWindow(gameObject,
		"setStamina", Localization.Get("Infomation"), Localization.Get("StaminaResume"),
		new mButton("resume", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")));
	}

	protected override void setContents()
	{
		base.setContents();

		blackOut = mLayout.setPanel(
			Setting.Common.BlackOut.DesignBig
			.clone.set(transform).add(mResource.Instance.scene.isLandscape ? -Setting.Common.LandscapeOffset : Vector3.zero).set(0).
			set(false));
		// The landscape and portrait branches build the same overlay and differ only in offset,
		// label and loading-icon designs.
		if (mResource.Instance.scene.isLandscape)
		{
			UISprite sprite = mLayout.setSprite(
				Setting.Common.BlackOut.BackgroundBig.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled).
				set(mLayout.color(Setting.ColorSet.Mono.black, .75f)));
			// The collider lets the tinted background receive touches, and mLongPressWatch reports
			// the press state to setCancel(bool).
			BoxCollider collider = sprite.gameObject.AddComponent<BoxCollider>();
			collider.size					  = Setting.Common.BlackOut.BackgroundBig.scale;
			collider.center					  = new Vector3(0, 0, -500f);
			sprite.gameObject.AddComponent<mLongPressWatch>().init(this.gameObject, "setCancel");

			mLayout.setLabel(Setting.PlayUserSelect.SubjectLandscape.clone.set(Localization.Get("NetwordConnecting")).set(blackOut.transform));
			mLayout.setLabel(Setting.PlayUserSelect.ControlLandscape.clone.set(Localization.Get("NetwordConnectingExplain")).set(blackOut.transform));

			mLayout.setSpriteAnimation(Setting.PlayUserSelect.LoadingIconLandscape.clone.set(blackOut.transform), 10, Setting.PlayUserSelect.LoadingIcon.name, true);
		}
		else
		{
			UISprite sprite = mLayout.setSprite(
				Setting.Common.BlackOut.BackgroundBig.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled).
				set(mLayout.color(Setting.ColorSet.Mono.black, .75f)));
			BoxCollider collider = sprite.gameObject.AddComponent<BoxCollider>();
			collider.size					  = Setting.Common.BlackOut.BackgroundBig.scale;
			collider.center					  = new Vector3(0, 0, -500f);
			sprite.gameObject.AddComponent<mLongPressWatch>().init(this.gameObject, "setCancel");

			mLayout.setLabel(Setting.PlayUserSelect.Subject.clone.set(Localization.Get("NetwordConnecting")).set(blackOut.transform));
			mLayout.setLabel(Setting.PlayUserSelect.Control.clone.set(Localization.Get("NetwordConnectingExplain")).set(blackOut.transform));

			mLayout.setSpriteAnimation(Setting.PlayUserSelect.LoadingIcon.clone.set(blackOut.transform), 10, Setting.PlayUserSelect.LoadingIcon.name, true);
		}

		// The smart TV box layout gets its own hint text and position for the click label.
		if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox)
			clickLabel = mLayout.setLabel(Setting.PlayCol.
				ClickLabel.clone.set(Localization.Get("ClickBackSTB")).
				set(Setting.PlayCol.LandscapeClickLabelPos).
				set(blackOut.transform).
				set(false));
		else
			clickLabel = mLayout.setLabel(Setting.PlayCol.
				ClickLabel.clone.set(Localization.Get("ClickBack")).
				set(blackOut.transform).
				set(false));

		// Blinking effect prepared here and started by showClickLabel.
		clickEffect = EffectController<OnOff>.Prewarm(clickLabel.gameObject, "ClickNextEffect",
			new OnOff(clickLabel, 2000, 1, 255, 0, OnOff.OnOffType.SOFT));

		// The overlay starts transparent; the fade is prepared from 0 to 255, and show and hidden
		// replace that range on each call.
		blackOut.alpha = 0f;
		fade = EffectController<Fade>.Prewarm(gameObject, "BlackOutFade", new Fade(blackOut, 0, 255));

		controller.footerModule.setAllEnable();

		randomMatching = GenericButton.Initialize(0, this.gameObject, "setRandom", null,
		Localization.Get("DecideRandomMatching"),
		null, GenericButton.Mode.RandomMatching, Setting.ColorSet.Green.c, false, contents.transform,
		new Vector3(0, -45f, 0));
		mLayout.setLabelWidth(1, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);


		// me[0] may still be null here, because setInit fills it later; the button is built either
		// way and locked, since the player's own slot cannot be chosen.
		for (int i = 0; i < me.Length; i ++)
		{
			if (me[i] != null) me[i].tmpNumber = i;
			meButton[i] = GenericButton.Initialize(0, this.gameObject, "setSelect", null, i.ToString(),
				me[i], GenericButton.Mode.MatchingSingle, Setting.ColorSet.Blue.c, false, contents.transform,
				Setting.PlayUserSelect.ColSessionPositionMe[i]);
			meButton[i].setDisable(true);
			// Slot 0 is labelled as the player; any other me slot starts as connecting.
			if (i == 0) meButton[i].setNetworkStatus(Localization.Get("YOU"), Setting.GenericButton.MatchingSingle.StatusYou);
			else meButton[i].setNetworkStatus(Localization.Get("Connecting"), Setting.GenericButton.MatchingSingle.StatusConnecting);
		}

		for (int i = 0; i < enemy.Length; i ++)
		{
			// Enemy slots are numbered from 3 so that setSelect(int) can tell them apart from me
			// slots; enemy[0] becomes slot 3.
			if (enemy[i] != null) enemy[i].tmpNumber = i + 3;
			enemyButton[i] = GenericButton.Initialize(0, this.gameObject, "setSelect", null, (i + 3).ToString(),
				enemy[i], GenericButton.Mode.MatchingSingle, Setting.ColorSet.Red.c, false, contents.transform,
				Setting.PlayUserSelect.ColSessionPositionEnemy[i]);
			enemyButton[i].setDisable(false);
			enemyButton[i].setNetworkStatus(Localization.Get("Connecting"), Setting.GenericButton.MatchingSingle.StatusConnecting);
		}

		// When the room already holds more than one user on entry, the page starts in Selecting,
		// with EnableMoveCheck given the match flow's modules and the exit confirmation text.
		if (mResource.NetworkController.data.userList.size > 1)
		{
			mode							  = Mode.Selecting;
			List<ModeData.Mode> modes = new List<ModeData.Mode>() {
					ModeData.Mode.Play_Col_Single_UserMenu,
					ModeData.Mode.Play_Col_Single_UnitSelect,
					ModeData.Mode.Play_Col_Single_MusicSelect,
					ModeData.Mode.Play_Col_Single_UserMusicSelect,
				};
			EnableMoveCheck(Localization.Get("MatchExitConfimation"), modes);
			randomMatching.label.text		  = Localization.Get("ClearThisMatchingSingle");
			mLayout.setLabelWidth(1, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		}
	}

	/// <summary>
	/// Waits up to NetworkTimeout for Photon to connect, one frame per loop; on timeout it shows an
	/// error window whose close calls forceReturn, which sends the user back.
	/// </summary>
	protected override IEnumerator thumbCheck()
	{
		float time							  = mResource.Time.time + Setting.www.NetworkTimeout;
		while (!PhotonNetwork.connected) { if (time < mResource.Time.time) { WindowController.Init("Error", new ErrorWindow(this.gameObject,
		"forceReturn", Localization.Get("ERROR"), Localization.Get("network related exception"),
		new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show); yield break; } else yield return null; }
	}

	public void forceReturn(string mode)
	{ controller.backModule(); }

	protected override void setShow()
	{
		base.setShow();
		controller.infomationModule.set("ColSingleUserSelect");

		// On a non-master device, every slot button is locked, because only the room master picks
		// slots.
		if (!mResource.NetworkController.isMaster)
		{
			for (int i = 0; i < me.Length; i ++)
			{
				if (meButton[i] == null) continue;
				meButton[i].setDisable(true);
			}
			for (int i = 0; i < enemy.Length; i ++)
			{
				if (enemyButton[i] == null) continue;
				enemyButton[i].setDisable(true);
			}
		}

		// A failed invitation from setInit is reported here; otherwise, outside any room, the
		// single colosseum tutorial step runs once after the general colosseum step is done.
		if (isRoomError) WindowController.Init("RandomConfimation", new ErrorWindow(this.gameObject,
			"close", Localization.Get("ERROR"), Localization.Get("MatchingRequestCancel"),
			new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
		else if (!mResource.NetworkController.InRoom)
		{
			if (mResource.User.isTutorial("HomeInColosseum") &&
				!mResource.User.isTutorial("HomeInColosseumSingle"))
				mResource.Instance.turoailWindow.set("HomeInColosseumSingle");
		}

		// Set last, so Update and setRandom stay inactive until the page is shown.
		isStarted							  = true;
	}

	#region CancelCheck
	/// <summary>
	/// Leaving the page disconnects unless unLeaveRoom says the next module still needs the room.
	/// </summary>
	protected override void setEnd()
	{
		base.setEnd();

		if (unLeaveRoom) return;

		mResource.NetworkController.Disconnect(false, true);
	}

	/// <summary>
	/// Marks this exit as one that keeps the room, so setEnd skips the disconnect.
	/// </summary>
	public override void setPrePushExit()
	{ unLeaveRoom						  = true; }
	#endregion

	/// <summary>
	/// Callback of the no-stamina windows; only the cure button opens the refill window.
	/// </summary>
	public void	setStaminaCheckConfimation(string mode)
	{
		if (mode == "cure") WindowController.Show(staminaCure, staminaCure.e<PayPrizmWindow>());
	}

	/// <summary>
	/// myを押した時
	/// </summary>
	/// <param name="data">CharaData</param>
	public void setSelect(CharaData data)
	{
		// Both setSelect overloads check stamina and whether a room can be created for the current
		// MediaID, then hand SetNumber and ReplaceID to the user menu module.
		if (data == null) return;
		if (mResource.User.stamina <= 0)
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(this.gameObject,
			"setStaminaCheckConfimation", Localization.Get("ERROR"), Localization.Get("StaminaMinusConfimationCol"),
			new mButton("cure", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
			return;
		}

		if (!mResource.NetworkController.isCreateRoom(
			mResource.Mode.get<string>("MediaID")))
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(this.gameObject,
			"close", Localization.Get("ERROR"), Localization.Get("NetworkCountIsMax"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")),
			WindowController.WindowOption.Show);
			return;
		}

		// Set before loading the next module so that setEnd keeps the connection.
		unLeaveRoom							  = true;

		mResource.Mode.transfer("MediaID");
		mResource.Mode.set("SetNumber",	data.tmpNumber);
		mResource.Mode.set("ReplaceID",	data.ID);
		// The location list is written back as "key.value" pairs joined by commas, the format
		// setFrame parses.
		if (locationList.Count > 0)
		{
			List<string> strs				  = new List<string>();
			foreach (KeyValuePair<string, int> item in locationList)
			{ strs.Add(item.Key + "." + item.Value); }
			mResource.Mode.set("LocationList",string.Join(",", strs.ToArray()));
		}

		controller.loadModule(ModeData.Mode.Play_Col_Single_UserMenu);
	}

	/// <summary>
	/// Takes a slot number from a button label; 0 and below are ignored, so the player's own slot
	/// never opens the menu.
	/// </summary>
	public void setSelect(int data)
	{
		if (data <= 0) return;
		if (mResource.User.stamina <= 0)
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(this.gameObject,
			"setStaminaCheckConfimation", Localization.Get("ERROR"), Localization.Get("StaminaMinusConfimationCol"),
			new mButton("cure", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
			return;
		}

		if (!mResource.NetworkController.isCreateRoom(
			mResource.Mode.get<string>("MediaID")))
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(this.gameObject,
			"close", Localization.Get("ERROR"), Localization.Get("NetworkCountIsMax"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")),
			WindowController.WindowOption.Show);
			return;
		}

		unLeaveRoom							  = true;

		mResource.Mode.transfer("MediaID");
		mResource.Mode.set("SetNumber",	data);
		// Slots 3 and up map to enemy[data - 3], so slot 3 maps to enemy[0]; lower slots map to
		// me[data]. An empty slot deletes ReplaceID so that no older value is carried over.
		if (data >= 3)
		{
			if (enemy[data - 3] != null)
				mResource.Mode.set("ReplaceID", enemy[data - 3].ID);
			else
				mResource.Mode.delNow("ReplaceID");
		}
		else
		{
			if (me[data] != null)
				mResource.Mode.set("ReplaceID", me[data].ID);
			else
				mResource.Mode.delNow("ReplaceID");
		}
		if (locationList.Count > 0)
		{
			List<string> strs				  = new List<string>();
			foreach (KeyValuePair<string, int> item in locationList)
			{ strs.Add(item.Key + "." + item.Value); }
			mResource.Mode.set("LocationList",string.Join(",", strs.ToArray()));
		}

		controller.loadModule(ModeData.Mode.Play_Col_Single_UserMenu);
	}

	/// <summary>
	/// randomブラケットを押した時(定番ユーザ選択時)
	/// </summary>
	public void setRandom()
	{
		// Ignored before setShow, while a process runs, while control is disabled, or while a
		// window is open.
		if (!isStarted) return;
		if (isLoading) return;
		if (!mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if (mResource.Status.chk(Setting.Flag.View.Window)) return;

		// With no network at all, only the load error is shown.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			mResource.Thread.main = loadError("network related exception");
			return;
		}

		if (mResource.User.stamina <= 0)
		{
			WindowController.Init("RandomConfimation", new ErrorWindow(this.gameObject,
			"setStaminaCheckConfimation", Localization.Get("ERROR"), Localization.Get("StaminaMinusConfimationColRandom"),
			new mButton("cure", Localization.Get("CURE"), "CureIcon"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
			return;
		}

		// In Selected the match is decided: the media's music is stored when a MediaID exists, the
		// opponent's data and the pairing's averages go into the mode values, the room is closed,
		// and the flow moves to unit select with a media or to music select without one.
		if (mode == Mode.Selected)
		{
			string MediaID = null;
			if (!string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID")) ||
				!string.IsNullOrEmpty(mResource.Mode.now<string>("MediaID")))
			{
				// A MediaID held in get is moved with transfer and then read; otherwise the now
				// value is used.
				if (!string.IsNullOrEmpty(mResource.Mode.get<string>("MediaID")))
				{
					mResource.Mode.transfer("MediaID");
					MediaID = mResource.Mode.get<string>("MediaID");
				}
				else
				{
					MediaID = mResource.Mode.now<string>("MediaID");
				}

				// IDsearch maps the MediaID to an event key; when that key's media has a music ID
				// it is used, otherwise Data is indexed with the MediaID itself.
				if (!string.IsNullOrEmpty(Setting.MediaEvent.IDsearch(MediaID)) &&
					!string.IsNullOrEmpty(Setting.MediaEvent.Data[Setting.MediaEvent.IDsearch(MediaID)].media.musicID))
					mResource.Mode.set("MusicID", Setting.MediaEvent.Data[Setting.MediaEvent.IDsearch(MediaID)].media.musicID);
				else
					mResource.Mode.set("MusicID", Setting.MediaEvent.Data[MediaID].media.musicID);
				// Marks this user as having chosen music and publishes the music ID in the room
				// data.
				mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.MusicSelected);
				mResource.NetworkController.data.setMusic(mResource.User.ID, mResource.Mode.now<string>("MusicID"));
			}
			mResource.Mode.set("VSUserID",			enemy[0].ID);
			mResource.Mode.set("VSUserURI",			enemy[0].Uri);
			mParams.UserType type					  = mParams.UserType.Random;
			mResource.Mode.set("VSUserType",		(int)type);
			mResource.Mode.set("VSUserIsDummy",		enemy[0].isDummy ? 1 : 0);
			mResource.Mode.set("VSUserIsLocal",		enemy[0].isLocal ? 1 : 0);
			// Points and exp come from selectedSort, which dataUpdate built from the current
			// pairing.
			mResource.Mode.set("VSUserPartyPoint",	selectedSort.enemyPoint);
			mResource.Mode.set("VSUserExp",			selectedSort.enemyExp);
			mResource.Mode.set("ColInvited",		isInvited ? 1 : 0);

			if (mResource.NetworkController.InRoom) mResource.NetworkController.CloseRoom();
			// Keeps the connection through setEnd, because the next module continues the match.
			unLeaveRoom							  = true;
			if (!string.IsNullOrEmpty(MediaID))
				controller.loadModule(ModeData.Mode.Play_Col_Single_UnitSelect);
			else
				controller.loadModule(ModeData.Mode.Play_Col_Single_MusicSelect);
		}
		else if (mode == Mode.Selecting)
			WindowController.Init("ClearConfimation", new ErrorWindow(this.gameObject,
			"setClearConfimation", Localization.Get("Confimation"), Localization.Get("MatchingClearConfimation"),
			new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
		else
			WindowController.Init("RandomConfimation", new ErrorWindow(this.gameObject,
			"setRandomConfimation", Localization.Get("Confimation"), Localization.Get("RandomMatchingConfimation"),
			new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// On yes, starts leaving the match with the overlay shown; isNotSuspend keeps a long press
	/// from cancelling it.
	/// </summary>
	public void setClearConfimation(string mode)
	{
		if (mode == "yes")
		{
			if (isLoading) return;
			isLoading						  = true;
			isNotSuspend					  = true;
			blackOut.cachedGameObject.SetActive(true);
			randomMatching.setDisable(true);
			show();
			StartCoroutine(setClearProcess());
		}
	}

	/// <summary>
	/// Leaves the room and waits, with no timeout, until NetworkController reports it is out; the
	/// local state is then reset, and dataUpdate rebuilds the now empty slots.
	/// </summary>
	public IEnumerator setClearProcess()
	{
		mResource.NetworkController.LeaveRoom();
		while (mResource.NetworkController.InRoom)
		{ yield return null; }

		isLoading							  = false;
		isNotSuspend						  = false;
		randomMatching.setDisable(false);
		// The location list and user cache are emptied so that the next match starts fresh.
		locationList						  = new Dictionary<string, int>();
		hidden();
		userList							  = new Dictionary<int, NetworkData.UserData>();
		dataUpdate();
		// Input is off for 0.4 seconds while the fade-out runs, and the finish notice is shown
		// afterwards.
		mResource.Instance.Disable(false);
		yield return new WaitForSeconds(0.4f);
		mResource.Instance.Enable(false);
		WindowController.Init("ClearConfimation", new ErrorWindow(this.gameObject,
		"close", Localization.Get("Confimation"), Localization.Get("MatchingClearFinish"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")),
		WindowController.WindowOption.Show);
	}

	/// <summary>
	/// On yes, starts random matching; isNotSuspend is false so a long press on the overlay can
	/// stop it, and isRandomSetting keeps the overlay up until the match data arrive.
	/// </summary>
	public void setRandomConfimation(string mode)
	{
		if (mode == "yes")
		{
			if (isLoading) return;
			isLoading							  = true;
			isNotSuspend						  = false;
			isRandomSetting						  = true;
			blackOut.cachedGameObject.SetActive(true);
			randomMatching.setDisable(true);
			show();
			mResource.Thread.main				  = setRandomPreProcess();
		}
	}

	/// <summary>
	/// Connects first when Photon is not connected and waits for the lobby, giving up if isLoading
	/// is cleared; when already connected, or when Connect returns false, it goes on to
	/// setRandomProcess at once.
	/// </summary>
	public IEnumerator setRandomPreProcess()
	{ if(!PhotonNetwork.connected && mResource.NetworkController.Connect(false)) { while (!PhotonNetwork.insideLobby) { yield return null; if (!isLoading) yield break; } }
	mResource.Thread.load				  = setRandomProcess(); }

	/// <summary>
	/// Random matching: joins an open ColSingle room of the player's rank (or opens one) and waits
	/// MatchingTimeout seconds for an opponent. When nobody comes, the room's master takes one
	/// played on this device: the registered users (UserMeta) and the dummy users are gathered in
	/// tmpChara, paired with the player in tmpSort by party point difference, and one of the Count
	/// closest becomes team 2. Update and dataUpdate take the room from there.
	/// </summary>
	public IEnumerator setRandomProcess()
	{
		// The join uses the ColSingle room type and the event key of the current MediaID; a
		// refused join, or no room within NetworkTimeout, ends with the suspend notice.
		if (!mResource.NetworkController.InRoom)
		{
			if (!mResource.NetworkController.JoinRoom(NetworkData.RoomType.ColSingle, true, Setting.MediaEvent.IDsearch(mResource.Mode.get<string>("MediaID", null))))
			{ mResource.Thread.main = setRandomStop(true); yield break; }
			float wait					  = mResource.Time.time + Setting.www.NetworkTimeout;
			while (!mResource.NetworkController.InRoom)
			{
				yield return null;
				if (!isLoading) yield break;
				if (wait < mResource.Time.time) { mResource.Thread.main = setRandomStop(true); yield break; }
			}
		}
		// MoveNext runs the helper up to its yield, so the team is written at once: team 1 for the
		// room master, team 2 otherwise.
		addTeam(mResource.User.ID, mResource.NetworkController.isMaster ? 1 : 2).MoveNext();

		// Waits up to MatchingTimeout for a second active user.
		float time						  = mResource.Time.time + Setting.www.MatchingTimeout;
		while (mResource.NetworkController.data.userActiveCount() < 2 && time > mResource.Time.time)
		{ yield return null; if (!isLoading) yield break; }

		// Only the master adds an opponent played on this device when nobody joined; a non-master
		// device just goes to setRandomEnd.
		if (mResource.NetworkController.data.userActiveCount() < 2 && mResource.NetworkController.isMaster)
		{
			tmpChara						  = new List<CharaData>();
			try
			{
				// The Kii query selects user records other than the one with the SHA-256 of the
				// guest ID and the player's own, with Version up to this app's version, capped at
				// ListMaxCount.
				KiiQuery query				  = new KiiQuery(KiiClause.And(
					KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
					KiiClause.NotEquals("ID", mResource.User.ID),
					KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion)));
				query.Limit					  = Setting.Common.ListMaxCount;
				foreach (KiiWrapperObject obj in KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "RandomList", ModeData.SortMode.None))
				{
					// Records without an ID, and IDs already gathered, are skipped; a missing
					// UseChara counts as 0.
					if (!obj.Has("ID") || isExistChara(obj.GetString("ID"))) continue;
					tmpChara.Add(new CharaData(obj, obj.Has("UseChara") ? obj.GetInt("UseChara") : 0));
				}
			}
			catch (Exception e) { Debug.Log(e.Message); }
			// Enabled, non-event dummies are added at the player's character level and marked
			// isDummy.
			foreach (KeyValuePair<string, FixedSetting.DummyUser> dummy in Setting.DummyUser.Data)
			{
				if (!dummy.Value.enable || dummy.Value.isEvent || isExistChara(dummy.Key)) continue;
				CharaData data				  = new CharaData(dummy.Value.get(mResource.User.chara.charaLevel));
				data.isDummy				  = true;
				tmpChara.Add(data);
			}
			// With no candidate at all, matching ends with the suspend notice.
			if (tmpChara.Count <= 0) { mResource.Thread.main = setRandomStop(true); yield break; }

			mResource.User.chara.getUnitsPartyPoint();
			tmpSort							  = new List<SortStructure>();
			foreach (CharaData data in tmpChara)
			{
				data.getUnitsPartyPoint();
				tmpSort.Add(new SortStructure(new List<CharaData>() { mResource.User.chara }, new List<CharaData>() { data }));
			}
			// Sorted ascending by point gap, then one of the first Count entries is drawn. For
			// example, gaps of 40, 90, 120 and 300 give index 0, 1 or 2; with only two candidates,
			// Min limits the draw to 0 or 1.
			tmpSort.Sort((a, b) => a.avgPoint - b.avgPoint);
			CharaData enemyData				  = tmpSort[Random.Range(0, Mathf.Min(Count, tmpSort.Count))].enemy[0];

			// The chosen opponent is added to the room data as local, and as dummy when it is one,
			// with its character data and on team 2.
			mResource.NetworkController.data.addUser(enemyData.ID, true, enemyData.isDummy);
			setData(enemyData.ID, enemyData, true, enemyData.isDummy).MoveNext();
			addTeam(enemyData.ID, 2).MoveNext();
		}
		// Ends the loading state whether or not a second user came.
		mResource.Thread.main				  = setRandomEnd();
	}

	/// <summary>
	/// Each of these helpers does its work on the first MoveNext and then yields once, so callers
	/// can run them synchronously, as setRandomProcess does.
	/// </summary>
	public IEnumerator setProc(string ID, NetworkData.Process process)
	{
		mResource.NetworkController.data.setProcess(ID, process);
		yield return null;
	}

	public IEnumerator setData(string ID, CharaData data, bool isLocal, bool isDummy)
	{
		mResource.NetworkController.data.addID(ID, isLocal, isDummy);
		mResource.NetworkController.data.setCharaData(ID, data);
		yield return null;
	}

	public IEnumerator closeRoom()
	{
		mResource.NetworkController.CloseRoom();
		yield return null;
	}

	public IEnumerator addTeam(string ID, int team)
	{
		mResource.NetworkController.data.addTeam(ID, team);
		yield return null;
	}

	/// <summary>
	/// Hands control back after random matching and leaves the room as it is; hidden still waits
	/// for isRandomSetting, which dataUpdate clears once the opponent's data are read.
	/// </summary>
	public IEnumerator setRandomEnd()
	{
		if (!isStarted) yield break;
		if (!isLoading) yield break;
		isLoading							  = false;
		// Stops the coroutines started on this component with StartCoroutine, such as
		// setClearProcess from setClearConfimation.
		StopAllCoroutines();
		hidden();
		randomMatching.setDisable(false);
		yield break;
	}

	/// <summary>
	/// Aborts random matching; it does nothing when the page isn't started, nothing is loading, or
	/// the running process must not be suspended.
	/// </summary>
	public IEnumerator setRandomStop(bool isWindow)
	{
		if (!isStarted) yield break;
		if (!isLoading) yield break;
		if (isNotSuspend) yield break;
		isLoading							  = false;
		// isRandomSetting is cleared before hidden so that the overlay actually fades out.
		isRandomSetting						  = false;
		StopAllCoroutines();
		randomMatching.setDisable(false);
		mResource.NetworkController.LeaveRoom();
		hidden();
		if (isWindow)
		WindowController.Init("UserSeleted", new ErrorWindow(this.gameObject,
		"close", Localization.Get("Confimation"), Localization.Get("ColSessionUserSuspend"), new mButton("exit", Localization.Get("CLOSE"), "SubmitIcon")),
		WindowController.WindowOption.Show);
		yield break;
	}

	/// <summary>
	/// Polls the room once per frame, but not while loading or while a window is open.
	/// </summary>
	private void Update()
	{
		if (!isStarted) return;
		if (isLoading) return;
		if (mResource.Status.chk(Setting.Flag.View.Window)) return;

		// This isFinish is a local, separate from the field; it stays false only when every enemy
		// slot is filled and connected.
		bool isUpdate						  = false;
		bool isFinish						  = false;
		// A non-master device that shares the room with another active user locks its navigation
		// and the main button.
		if (!isMaster && mResource.NetworkController.InRoom &&
			!mResource.NetworkController.isMaster &&
			mResource.NetworkController.data.userActiveCount() > 1)
		{
			isMaster						  = true;
			controlModule.setState(ModeData.ControlMode.Back, false);
			controlModule.setState(ModeData.ControlMode.Edit, false);
			controller.footerModule.setAllDisable();
			controller.nowPage.disableBack	  = true;
			controller.nowPage.disableScout	  = true;
			randomMatching.setDisable(true);
		}
		else if (isMaster &&
			(!mResource.NetworkController.InRoom ||
			mResource.NetworkController.isMaster || mResource.NetworkController.data.userActiveCount() <= 1 ||
			mResource.NetworkController.data.getNumber(mResource.User.ID, -1) < 0))
		{
			// The lock ends when this device leaves the room, becomes master, is left alone, or
			// has lost its number in the room; the match is then cleared, as with
			// setClearConfimation.
			isMaster						  = false;
			controller.footerModule.setAllEnable();
			controller.nowPage.disableBack	  = false;
			controller.nowPage.disableScout	  = false;
			isLoading						  = true;
			isNotSuspend					  = true;
			blackOut.cachedGameObject.SetActive(true);
			randomMatching.setDisable(true);
			show();
			mResource.Thread.main			  = setClearProcess();
		}

		// Compares the room users with the local cache: a new index, a null cache entry or a
		// changed ID marks an update. A user without a team or character data yet ends this
		// frame's Update early, so the slots are rebuilt only once all data are present.
		for (int i = 0; i < mResource.NetworkController.data.userList.size; i ++)
		{
			if (mResource.NetworkController.data.userList[i] == null) continue;
			if (string.IsNullOrEmpty(mResource.NetworkController.data.userList[i].ID)) continue;
			if (!userList.ContainsKey(i)) isUpdate = true;
			else if (userList[i] == null) isUpdate = true;
			else if (mResource.NetworkController.data.userList[i] != null && userList[i].ID != mResource.NetworkController.data.userList[i].ID) isUpdate = true;
			if (mResource.NetworkController.data.getTeam(mResource.NetworkController.data.userList[i].ID, -1) < 0) return;
			if (mResource.NetworkController.data.getCharaData(mResource.NetworkController.data.userList[i].ID) == null) return;
			userList[i] = mResource.NetworkController.data.userList[i];
		}

		// A local opponent counts as connected at once; a remote one counts once its process in
		// the room data reaches UserDecide, which dataConnect sets on the other device.
		for (int i = 0; i < enemy.Length; i ++)
		{
			if (enemy[i] != null && enemyButton[i] != null)
			{
				if (!enemy[i].isConnect)
				{
					if (enemy[i].isLocal)
					{
						enemy[i].isConnect = true;
						enemyButton[i].setNetworkStatus(Localization.Get("Connected"), Setting.GenericButton.MatchingSingle.StatusConnected);
					}
					else if (mResource.NetworkController.data.getProcess(enemy[i].ID) >= NetworkData.Process.UserDecide)
					{
						enemy[i].isConnect = true;
						enemyButton[i].setNetworkStatus(Localization.Get("Connected"), Setting.GenericButton.MatchingSingle.StatusConnected);
						enemyButton[i].setDisable(true);
					}
				}

				if (!enemy[i].isConnect) isFinish = true;
			}
			else isFinish						  = true;
		}

		if (isUpdate) dataUpdate();
		// When all slots are connected and the mode is still below Selected, dataConnect decides
		// the match.
		if (!isFinish) if (mode < Mode.Selected) dataConnect();
	}

	/// <summary>
	/// Fades the overlay from its current alpha up to full; for example, alpha 0.4 starts the fade
	/// at 102 of 255, so an interrupted fade-out reverses from where it stopped.
	/// </summary>
	public void show()
	{
		fade.OnPlayPause();
		fade.Play(blackOut.cachedGameObject, blackOut.cachedTransform, 150,
			fade.clone.set(blackOut, (int)(blackOut.alpha * 255), 255));
		showClickLabel();
	}

	/// <summary>
	/// Does nothing while isRandomSetting is set; otherwise it stops the click hint and fades to 0
	/// from the current alpha, with the Disable option.
	/// </summary>
	public void hidden()
	{
		if (isRandomSetting) return;

		fade.OnPlayPause();
		unshowClickLabel();
		fade.Play(blackOut.cachedGameObject, blackOut.cachedTransform, 150,
			fade.clone.set(blackOut, (int)(blackOut.alpha * 255), 0), EffectController.EffectOption.Disable);
	}

	/// <summary>
	/// Leaving through the move confirmation disconnects from the network.
	/// </summary>
	public override void setMoveCheckInterupt()
	{
		base.setMoveCheckInterupt();
		mResource.NetworkController.Disconnect(true, true);
	}

	/// <summary>
	/// Rebuilds the slots from the room's user list: each user's character comes from the player's
	/// own data or from the room data, users without data are skipped, and teams 1 and 2 are
	/// collected separately.
	/// </summary>
	public void	dataUpdate()
	{
		me									  = new CharaData[1];
		enemy								  = new CharaData[1];
		List<CharaData>	meChara				  = new List<CharaData>();
		List<CharaData>	enemyChara			  = new List<CharaData>();
		foreach(NetworkData.UserData userData in mResource.NetworkController.data.userList)
		{
			if (userData.ID == mResource.User.chara.ID) { userData.data = mResource.User.chara; }
			else  { userData.data			  = mResource.NetworkController.data.getCharaData(userData.ID); }

			if (userData.data == null) continue;
			userData.data.getUnitsPartyPoint();
			if (mResource.NetworkController.data.getTeam(userData.ID) == 1)
				meChara.Add(userData.data);
			else if (mResource.NetworkController.data.getTeam(userData.ID) == 2)
				enemyChara.Add(userData.data);
		}

		// The player is always shown as me: when the player is on team 1, the first team 2
		// character is the enemy; otherwise, the first team 1 character is.
		if (meChara.Contains(mResource.User.chara))
		{
			if (meChara.Count > 0 && meChara[0] != null) me[0] = mResource.User.chara;
			if (enemyChara.Count > 0 && enemyChara[0] != null) enemy[0] = enemyChara[0];

			// setCharaData returns at once for me slot 0, so only the enemy button is rebuilt.
			setCharaData(0, mParams.Target.Me);
			setCharaData(0, mParams.Target.Enemy);

			if (me[0] != null && enemy[0] != null)
			{
				selectedSort				  = new SortStructure(new List<CharaData>(me), new List<CharaData>(enemy));
				Debug.Log(string.Format("Me:{0}, Enemy:{1}", selectedSort.myPoint, selectedSort.enemyPoint));
			}
		}
		else
		{
			if (enemyChara.Count > 0 && enemyChara[0] != null) me[0] = mResource.User.chara;
			if (meChara.Count > 0 && meChara[0] != null) enemy[0] = meChara[0];

			setCharaData(0, mParams.Target.Me);
			setCharaData(0, mParams.Target.Enemy);

			if (me[0] != null && enemy[0] != null)
			{
				selectedSort				  = new SortStructure(new List<CharaData>(me), new List<CharaData>(enemy));
				Debug.Log(string.Format("Me:{0}, Enemy:{1}", selectedSort.myPoint, selectedSort.enemyPoint));
			}
		}

		// Mode follows the room size: a second user moves None to Selecting and turns on the exit
		// confirmation, and dropping back to one user returns to None and turns it off.
		if (mResource.NetworkController.data.userList.size > 1 && mode < Mode.Selecting)
		{
			mode							  = Mode.Selecting;
			List<ModeData.Mode> modes = new List<ModeData.Mode>() {
					ModeData.Mode.Play_Col_Single_UserMenu,
					ModeData.Mode.Play_Col_Single_UnitSelect,
					ModeData.Mode.Play_Col_Single_MusicSelect,
					ModeData.Mode.Play_Col_Single_UserMusicSelect,
				};
			controller.nowPage.isPushCancel	  = true;
			EnableMoveCheck(Localization.Get("MatchExitConfimation"), modes);
			randomMatching.label.text		  = Localization.Get("ClearThisMatchingSingle");
			mLayout.setLabelWidth(1, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		}
		else if (mResource.NetworkController.data.userList.size <= 1 && mode >= Mode.Selecting)
		{
			mode							  = Mode.None;
			DisableMoveCheck();
			controller.nowPage.isPushCancel	  = false;
			randomMatching.label.text		  = Localization.Get("DecideRandomMatching");
			mLayout.setLabelWidth(1, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		}

		// Raises the player's process to UserSelected when it is lower; a later step is never
		// lowered.
		if (mResource.NetworkController.data.getProcess(mResource.User.ID) < NetworkData.Process.UserSelected)
		{
			if (mResource.NetworkController.isMaster)
				mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.UserSelected);
			else
				mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.UserSelected);
		}

		// Clears isRandomSetting so that hidden can fade the overlay; only the room master can
		// press the main button.
		isRandomSetting						  = false;
		hidden();
		randomMatching.setDisable(!mResource.NetworkController.isMaster);
	}

	/// <summary>
	/// Decides the match: the mode becomes Selected, the main button is relabelled and enabled for
	/// the final press, navigation and slot buttons are locked, the room is closed, and this user's
	/// process becomes UserDecide, which the other device's Update reads.
	/// </summary>
	public void dataConnect()
	{
		mode								  = Mode.Selected;
		randomMatching.label.text			  = Localization.Get("DecideThisMatchingSingle");
		mLayout.setLabelWidth(1, Setting.GenericButton.RandomMatching.Button.labelDesign, randomMatching.label);
		randomMatching.setDisable(false);
		randomMatching.setLight();
		hidden();
		controlModule.setState(ModeData.ControlMode.Back, false);
		controlModule.setState(ModeData.ControlMode.Edit, false);
		controller.footerModule.setAllDisable();
		controller.nowPage.disableBack		  = true;
		controller.nowPage.disableScout		  = true;
		for (int i = 0; i < me.Length; i ++)
		{ if (meButton[i] != null) meButton[i].setDisable(true); }
		for (int i = 0; i < enemy.Length; i ++)
		{ if (enemyButton[i] != null) enemyButton[i].setDisable(true); }
		randomMatching.setDisable(false);
		mResource.NetworkController.CloseRoom();
		mResource.NetworkController.data.setProcess(mResource.User.chara.ID, NetworkData.Process.UserDecide);
		mResource.Audio.audioPlay(controller.sScout());
		WindowController.Init("UserSeleted", new ErrorWindow(this.gameObject,
		"close", Localization.Get("Confimation"), Localization.Get("ColSessionUserSelected"), new mButton("exit", Localization.Get("OK"), "SubmitIcon")),
		WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Rebuilds one slot button to match its array entry. An empty slot gets an empty button,
	/// unless its button already has no data. A filled slot is skipped when the button's label
	/// already equals the character ID; otherwise the old button is destroyed and a new one is
	/// created. Only the room master gets enabled buttons.
	/// </summary>
	public void	setCharaData(int i, mParams.Target me)
	{
		if (me == mParams.Target.Me)
		{
			// Index 0 of me holds the player and is never rebuilt here.
			if (i <= 0) return;
			if (this.me.Length <= i) return;
			if (this.me[i] == null)
			{
				if (meButton[i] != null && meButton[i].gameObject != null)
				{
					if (meButton[i].data == null) return;
					Destroy(meButton[i].gameObject);
				}
				meButton[i] = GenericButton.Initialize(0, this.gameObject, "setSelect", null, i.ToString(),
					null, GenericButton.Mode.MatchingSingle, Setting.ColorSet.Blue.c, false, contents.transform,
					Setting.PlayUserSelect.ColSessionPositionMe[i]);
				if (mResource.NetworkController.isMaster)
					meButton[i].setDisable(false);
				else
					meButton[i].setDisable(true);
			}
			else
			{
				if (meButton[i].labelText == this.me[i].ID) return;
				if (meButton[i] != null && meButton[i].gameObject != null) Destroy(meButton[i].gameObject);

				if (this.me[i] != null) this.me[i].tmpNumber = i;
				meButton[i] = GenericButton.Initialize(0, this.gameObject, "setSelect", null,
					i.ToString(), this.me[i], GenericButton.Mode.MatchingSingle, Setting.ColorSet.Blue.c, false, contents.transform,
					Setting.PlayUserSelect.ColSessionPositionMe[i]);
				if (mResource.NetworkController.isMaster)
					meButton[i].setDisable(false);
				else
					meButton[i].setDisable(true);
				meButton[i].setNetworkStatus(Localization.Get("Connecting"), Setting.GenericButton.MatchingSingle.StatusConnecting);
			}
		}
		else
		{
			if (enemy.Length <= i) return;
			if (enemy[i] == null)
			{
				if (enemyButton[i] != null && enemyButton[i].gameObject != null)
				{
					if (enemyButton[i].data == null) return;
					Destroy(enemyButton[i].gameObject);
				}
				enemyButton[i] = GenericButton.Initialize(0, this.gameObject, "setSelect", null, (i + 3).ToString(),
					null, GenericButton.Mode.MatchingSingle, Setting.ColorSet.Red.c, false, contents.transform,
					Setting.PlayUserSelect.ColSessionPositionEnemy[i]);
				if (mResource.NetworkController.isMaster)
					enemyButton[i].setDisable(false);
				else
					enemyButton[i].setDisable(true);
			}
			else
			{
				if (enemyButton[i].labelText == enemy[i].ID) return;
				if (enemyButton[i] != null && enemyButton[i].gameObject != null) Destroy(enemyButton[i].gameObject);

				if (enemy[i] != null) enemy[i].tmpNumber = i + 3;
				enemyButton[i] = GenericButton.Initialize(0, this.gameObject, "setSelect", null, (i + 3).ToString(),
					enemy[i], GenericButton.Mode.MatchingSingle, Setting.ColorSet.Red.c, false, contents.transform,
					Setting.PlayUserSelect.ColSessionPositionEnemy[i]);
				if (mResource.NetworkController.isMaster)
					enemyButton[i].setDisable(false);
				else
					enemyButton[i].setDisable(true);
				enemyButton[i].setNetworkStatus(Localization.Get("Connecting"), Setting.GenericButton.MatchingSingle.StatusConnecting);
			}
		}
	}

	/// <summary>
	/// Long-press callback from the overlay; touch and drag state are passed to mControl, and a
	/// press down while suspension is allowed stops random matching without a notice.
	/// </summary>
	public void setCancel(bool isDown)
	{
		if (!mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		mControl.touch(isDown);

		// if suspend push area.
		if (isDown && !isNotSuspend)
		{ mResource.Thread.main				  = setRandomStop(false); }

		mControl.drag(isDown);
	}

	/// <summary>
	/// Back goes home when ReturnHomeMode is above 0, and to the previous module otherwise; all
	/// other modes are ignored.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		if (mode == ModeData.ControlMode.None) return;
		else if (mode == ModeData.ControlMode.Back)
		{
			if (mResource.Mode.get<int>("ReturnHomeMode") > 0)
				controller.backHome();
			else
				controller.backModule();
		}
	}

	/// <summary>
	/// Makes setRandomEnd and setRandomStop do nothing if they run after the page is gone.
	/// </summary>
	private void OnDestroy()
	{ isStarted							  = false;}

	/// <summary>
	/// Called when a user leaves the match; it is ignored once unLeaveRoom is set. The user is
	/// removed from the room data, the location list and the local cache, the slots are rebuilt,
	/// and a notice with the user's name is shown.
	/// </summary>
	public override void setCancel(string ID, string Name)
	{
		if (unLeaveRoom) return;

		mResource.NetworkController.data.clearUser(ID);
		locationList.Remove(ID);
		List<int> removes = new List<int>();
		foreach (KeyValuePair<int, NetworkData.UserData> v in userList)
		{
			if (v.Value.ID != ID) continue;
			removes.Add(v.Key);
		}
		foreach (int remove in removes)
		{ userList.Remove(remove); }
		dataUpdate();
		WindowController.Init("Canecel", new ErrorWindow(this.gameObject,
		"close", Localization.Get("Confimation"), string.Format(Localization.Get("CancelMatching"), Name), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")),
		WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Shows the click hint and starts its blinking unless it is already playing.
	/// </summary>
	private void showClickLabel()
	{
		if (isClickEnable) return;

		isClickEnable						  = true;
		if (!clickLabel.cachedGameObject.activeSelf) { clickLabel.cachedGameObject.SetActive(true); }
		if (!clickEffect.isPlaying())
		{
			clickEffect.Play(0, clickEffect.clone,
				EffectController.TimeResource.Time);
		}
	}

	/// <summary>
	/// Pauses the blinking and hides the hint.
	/// </summary>
	private void unshowClickLabel()
	{
		if (!isClickEnable) return;

		isClickEnable						  = false;
		clickEffect.OnPlayPause();
		if (clickLabel.cachedGameObject.activeSelf) { clickLabel.cachedGameObject.SetActive(false); }
	}

	#region Init
	/// <summary>
	/// Puts the player in me slot 0, then handles a pending invitation before setInitEnd runs; any
	/// exception in the first step is shown as an error and ends the init.
	/// </summary>
	override protected IEnumerator		  setInit(bool overwrite)
	{
		#region ErrorCheck
		try
		{
			me[0]						  = mResource.User.chara;
			setInitEndProcess();
		}
		catch (Exception e)
		{ Debug.Log(e.StackTrace); mResource.Thread.main = Error(Localization.Get(e.Message)); yield break; }
		#endregion

		// An invitation room is joined only after the lobby is reached within NetworkTimeout; no
		// connection, no lobby, or a refused join sets isRoomError for setShow.
		if (!String.IsNullOrEmpty(mResource.NetworkController.tmpRoomData))
		{
			if (!isConnect) { isRoomError	  = true; }
			else
			{
				float time					  = mResource.Time.time + Setting.www.NetworkTimeout;
				while (!PhotonNetwork.insideLobby && time > mResource.Time.time)
				{ yield return null; if (isError) yield break; }

				if(!PhotonNetwork.insideLobby) { isRoomError = true; }
				else if (mResource.NetworkController.JoinRoom(mResource.NetworkController.tmpRoomData, NetworkData.RoomType.ColSingle))
				{
					// Waits for the room with no timeout; only an error ends the wait.
					while (!PhotonNetwork.inRoom)
					{ yield return null; if (isError) yield break; }
					isInvited				  = true;
				}
				else { isRoomError			  = true; }
				// The pending invitation data are cleared after use so that a later entry doesn't
				// join again; the invitation's media becomes the MediaID.
				mResource.NetworkController.tmpRoomData = null;
				if (!String.IsNullOrEmpty(mResource.NetworkController.tmpMediaData))
				{
					mResource.Mode.set("MediaID", mResource.NetworkController.tmpMediaData);
					mResource.NetworkController.tmpMediaData = null;
				}
			}
		}

		if (!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
	#endregion

	/// <summary>
	/// On resume, the refill needs at least one prizm across charged and free: 0 charged and 1 free
	/// passes, while 0 and 0 opens the purchase window.
	/// </summary>
	public void setStamina(string mode)
	{
		if (mode == "resume")
		{
			if (mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0)
			{
				WindowController.Init("ItemWindow", new PrizmWindow(gameObject,
				"boughtPrizm", Localization.Get("PrizmList"), Localization.Get("PrizmEmpty"),
				new mButton("close", Localization.Get("CANCEL")), new mButton("bought", Localization.Get("BOUGHT"))), WindowController.WindowOption.Show);
			}
			else
			{
				// Input stays locked until setPrizmUpdate or an error ends the refill.
				isCantInterrupt				  = true;
				mResource.Instance.Disable(true);
				mResource.Thread.load		  = setPrizm();
			}
		}
	}

	/// <summary>
	/// Any button but close leads to a notice whose button calls setRetry.
	/// </summary>
	public void	boughtPrizm(string mode)
	{
		if (mode != "close")
		WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject,
		"setRetry", Localization.Get("Infomation"), Localization.Get("PrizmBought"), new mButton("close", Localization.Get("Back"), "BackIcon")),
		WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Reopens the refill window after a purchase.
	/// </summary>
	public void setRetry(string mode)
	{ WindowController.Show(staminaCure, staminaCure.e<PayPrizmWindow>().set()); }

	#region Prize
	/// <summary>
	/// Refreshes the user, spends one prizm, refills stamina to the maximum, stores the current UTC
	/// time as Unix time in lastPaid, and saves; any exception reverts the user data and shows the
	/// error.
	/// </summary>
	protected IEnumerator			  setPrizm()
	{
		try
		{
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			int	charge				  = mResource.User.redPrizm(1);
			mResource.User.stamina = mResource.User.maxStamina;
			mResource.User.lastPaid = mUtil.DateTime2UnixTime(DateTime.UtcNow);
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch (Exception e) { mResource.User.Reburt(); mResource.Thread.main = Error(Localization.Get(e.Message)); yield break; }
		// Stops if the page was removed while the save ran.
		if (!isExist()) yield break;

		if (!isError) mResource.Thread.main = setPrizmUpdate();
	}

	/// <summary>
	/// Unlocks interruption and input, records the StaminaPaid event, plays the cure sound, updates
	/// the prizm and stamina display, and shows the confirmation.
	/// </summary>
	protected IEnumerator setPrizmUpdate()
	{
		isCantInterrupt = false;
		mResource.Ad.set(new Dictionary<string, object>()
		{
			{"StaminaPaid", 1},
		});
		mResource.Instance.Enable(false);
		mResource.Audio.audioPlay(controller.sCure());
		controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);
		controller.statusModule.setStamina(mResource.User.stamina);
		WindowController.Init("InfomationWindow", new InfomationWindow(this.gameObject,
		"close", Localization.Get("Infomation"), Localization.Get("StaminaCured"), new mButton("close", Localization.Get("CLOSE"))),
		WindowController.WindowOption.Show);
		yield return null;
	}
	#endregion
}
