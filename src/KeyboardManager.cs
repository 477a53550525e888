/*
 * Drives keyboard and gamepad navigation over registered UI widgets. Callers register widgets into
 * four groups with set, seed starting points with start, then switch navigation on with on and off
 * with off. While enabled, Update reads arrow and confirm keys, and update moves a two-sprite
 * cursor to the entry chosen by search. search takes the nearest entry in the pressed direction
 * from find, wraps within a group through findMax, or hands over to another group depending on the
 * layout mode. Per-group dictionaries hold the entries, a remembered reference point and the last
 * index, and the current entry is shared by movement, confirm and slider code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KeyboardManager : mObject
{
	/// <summary>
	/// Status key tested through mResource.Status.chk at the start of every Update; when it is null
	/// or empty, Update does nothing. on also compares it with Setting.Flag.Control.Enable and
	/// EnableWindow to decide which tutorial usage flag to raise.
	/// </summary>
	public string flag;

	/// <summary>
	/// One navigable entry: the object that receives selection and clicks, the object whose
	/// transform places the cursor, an offset, a size, and an optional scroll view or slider. find
	/// and findMax only consider it while posTarget is active and target carries an enabled
	/// Collider.
	/// </summary>
	public class KeyboardStructure
	{
		/// <summary>
		/// Receives UICamera selection and the OnClick/OnPress messages; it is also what set
		/// compares to reject duplicates within a group.
		/// </summary>
		public GameObject target;
		/// <summary>
		/// Gives the cursor its position; it equals target unless a separate object is passed.
		/// </summary>
		public GameObject posTarget;
		/// <summary>
		/// Cached transform of posTarget, read on every search and cursor placement.
		/// </summary>
		public Transform posTrans;
		/// <summary>
		/// Offset added to posTrans.position, already multiplied by the UI root's local scale in
		/// the constructors; z is always 0.
		/// </summary>
		public Vector3 position;
		/// <summary>
		/// Size in UI units. The cursor width and height come from it, and find uses half of it,
		/// times the UI root scale, as the band that counts as the same row or column.
		/// </summary>
		public Vector3 scale;
		public Type type = Type.None;
		/// <summary>
		/// Set through set(GameObject, UIDragScrollView); when present, moving onto the entry
		/// recenters this scroll view on posTarget.
		/// </summary>
		public UIDragScrollView scroll = null;
		/// <summary>
		/// Only read when type is SliderObject; Left and Right then change its value instead of
		/// moving the cursor.
		/// </summary>
		public UISlider slider = null;
		/// <summary>
		/// Of these values, only SelectOnTap, SelectOnTapTapDisable and SliderObject change
		/// behaviour in enter and Update; None and KeepOnUpdate take the same path, sending OnClick
		/// on release.
		/// </summary>
		public enum Type {
			None,
			KeepOnUpdate,//常時取得
			SelectOnTap,//選択時にタップと等価
			SelectOnTapTapDisable,
			SliderObject,
		}
		/// <summary>
		/// Multiplies the offset by the UI root's local scale. Example: an offset of (20, -10, 5)
		/// with a root scale of 0.0025 becomes (0.05, -0.025, 0). posTarget is target itself here.
		/// </summary>
		public KeyboardStructure(KeyboardStructure.Type type, GameObject target, Vector3 position, Vector3 scale) {
			this.type = type;
			this.target = target;
			this.position = new Vector3(position.x * mResource.Instance.uiRootTransform.localScale.x, position.y * mResource.Instance.uiRootTransform.localScale.y, 0f);
			this.scale = scale;
			this.posTarget = target;
			this.posTrans = posTarget.transform;
		}
		/// <summary>
		/// Same as above, except the cursor follows posTarget while selection and clicks still go
		/// to target.
		/// </summary>
		public KeyboardStructure(KeyboardStructure.Type type, GameObject target, GameObject posTarget, Vector3 position, Vector3 scale) {
			this.type = type;
			this.target = target;
			this.position = new Vector3(position.x * mResource.Instance.uiRootTransform.localScale.x, position.y * mResource.Instance.uiRootTransform.localScale.y, 0f);
			this.scale = scale;
			this.posTarget = posTarget;
			this.posTrans = posTarget.transform;
		}
		/// <summary>
		/// Variant that also stores the slider driven by Left and Right when type is SliderObject.
		/// </summary>
		public KeyboardStructure(KeyboardStructure.Type type, GameObject target, GameObject posTarget, Vector3 position, Vector3 scale, UISlider slider) {
			this.slider = slider;
			this.type = type;
			this.target = target;
			this.position = new Vector3(position.x * mResource.Instance.uiRootTransform.localScale.x, position.y * mResource.Instance.uiRootTransform.localScale.y, 0f);
			this.scale = scale;
			this.posTarget = posTarget;
			this.posTrans = posTarget.transform;
		}
		/// <summary>
		/// Attaches the scroll view that update and on recenter when this entry gets the cursor.
		/// </summary>
		public void set(UIDragScrollView panel) {
			this.scroll = panel;
		}
	}
	/// <summary>
	/// Four groups, also walked as the integers 0 to 3 in Initialize, reset and start; a new value
	/// would need those loops widened.
	/// </summary>
	public enum Group {
		Menu,
		SubMenu,
		Main,
		Control,
	}
	/// <summary>
	/// Chooses the axis that crosses groups in search. Portrate hands over between groups on Up and
	/// Down and wraps within a group on Left and Right; Landscape does the reverse.
	/// </summary>
	public enum Mode {
		Portrate,
		Landscape,
	}
	/// <summary>
	/// True when confirm is active in the given phase. Up tests for a release this frame, Down for
	/// a press this frame, and None for the key being held. In a SmartTVBox scene, joystick buttons
	/// 0, 1 and 7 count instead of Return.
	/// </summary>
	public static bool isEnter(KeyState state) {
		if(state == KeyState.Up) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyUp(KeyCode.JoystickButton0) || Input.GetKeyUp(KeyCode.JoystickButton1) || Input.GetKeyUp(KeyCode.JoystickButton7);
			return Input.GetKeyUp(KeyCode.Return);
		} else if(state == KeyState.Down) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.JoystickButton7);
			return Input.GetKeyDown(KeyCode.Return);
		}
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKey(KeyCode.JoystickButton0) || Input.GetKey(KeyCode.JoystickButton1) || Input.GetKey(KeyCode.JoystickButton7);
		return Input.GetKey(KeyCode.Return);
	}
	/// <summary>
	/// Same three-phase test for cancel. Escape always counts, and in a SmartTVBox scene joystick
	/// button 13 counts as well.
	/// </summary>
	public static bool isCencel(KeyState state) {
		if(state == KeyState.Up) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyUp(KeyCode.JoystickButton13) || Input.GetKeyUp(KeyCode.Escape);
			return Input.GetKeyUp(KeyCode.Escape);
		} else if(state == KeyState.Down) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyDown(KeyCode.JoystickButton13) || Input.GetKeyDown(KeyCode.Escape);
			return Input.GetKeyDown(KeyCode.Escape);
		}
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKey(KeyCode.JoystickButton13) || Input.GetKey(KeyCode.Escape);
		return Input.GetKey(KeyCode.Escape);
	}
	/// <summary>
	/// Three-phase test for the game menu key: Menu, plus joystick button 2 in a SmartTVBox scene.
	/// </summary>
	public static bool isGameMenu(KeyState state) {
		if(state == KeyState.Up) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.JoystickButton2);
			return Input.GetKeyUp(KeyCode.Menu);
		} else if(state == KeyState.Down) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyUp(KeyCode.JoystickButton2);
			return Input.GetKeyDown(KeyCode.Menu);
		}
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKey(KeyCode.Menu) || Input.GetKeyUp(KeyCode.JoystickButton2);
		return Input.GetKey(KeyCode.Menu);
	}
	/// <summary>
	/// Left tab: Alpha1 on a keyboard, or joystick buttons 15 and 3 in a SmartTVBox scene.
	/// isTabRight below uses Alpha3, or buttons 17 and 14.
	/// </summary>
	public static bool isTabLeft(KeyState state) {
		if(state == KeyState.Up) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyUp(KeyCode.JoystickButton15) || Input.GetKeyUp(KeyCode.JoystickButton3);
			return Input.GetKeyDown(KeyCode.Alpha1);
		} else if(state == KeyState.Down) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyDown(KeyCode.JoystickButton15) || Input.GetKeyUp(KeyCode.JoystickButton3);
			return Input.GetKeyDown(KeyCode.Alpha1);
		}
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKey(KeyCode.JoystickButton15) || Input.GetKeyUp(KeyCode.JoystickButton3);
		return Input.GetKey(KeyCode.Alpha1);
	}
	public static bool isTabRight(KeyState state) {
		if(state == KeyState.Up) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyUp(KeyCode.JoystickButton17) || Input.GetKeyUp(KeyCode.JoystickButton14);
			return Input.GetKeyDown(KeyCode.Alpha3);
		} else if(state == KeyState.Down) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyDown(KeyCode.JoystickButton17) || Input.GetKeyUp(KeyCode.JoystickButton14);
			return Input.GetKeyDown(KeyCode.Alpha3);
		}
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKey(KeyCode.JoystickButton17) || Input.GetKeyUp(KeyCode.JoystickButton14);
		return Input.GetKey(KeyCode.Alpha3);
	}
	/// <summary>
	/// Second pair of tab tests: Q, or joystick buttons 18 and 4; isMTabRight uses W, or buttons 19
	/// and 5. Update has a branch for isMTabLeft that does nothing.
	/// </summary>
	public static bool isMTabLeft(KeyState state) {
		if(state == KeyState.Up) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyUp(KeyCode.JoystickButton18) || Input.GetKeyUp(KeyCode.JoystickButton4);
			return Input.GetKeyDown(KeyCode.Q);
		} else if(state == KeyState.Down) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyDown(KeyCode.JoystickButton18) || Input.GetKeyUp(KeyCode.JoystickButton4);
			return Input.GetKeyDown(KeyCode.Q);
		}
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKey(KeyCode.JoystickButton18) || Input.GetKeyUp(KeyCode.JoystickButton4);
		return Input.GetKey(KeyCode.Q);
	}
	public static bool isMTabRight(KeyState state) {
		if(state == KeyState.Up) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyUp(KeyCode.JoystickButton19) || Input.GetKeyUp(KeyCode.JoystickButton5);
			return Input.GetKeyDown(KeyCode.W);
		} else if(state == KeyState.Down) {
			if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKeyDown(KeyCode.JoystickButton19) || Input.GetKeyUp(KeyCode.JoystickButton5);
			return Input.GetKeyDown(KeyCode.W);
		}
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) return Input.GetKey(KeyCode.JoystickButton19) || Input.GetKeyUp(KeyCode.JoystickButton5);
		return Input.GetKey(KeyCode.W);
	}
	/// <summary>
	/// Phase argument for the static key tests; None means the key is held.
	/// </summary>
	public enum KeyState {
		None,
		Up,
		Down,
	}

	/// <summary>
	/// Frame sprite that marks the current entry; it is sized and moved in update, on and Update.
	/// </summary>
	public UISprite cursor = null;
	/// <summary>
	/// Second sprite over the same rectangle; it plays the appearFG flash when the cursor first
	/// shows.
	/// </summary>
	public UISprite cursorLight = null;
	/// <summary>
	/// Prewarmed flash on cursorLight. It is played when the cursor goes from hidden to shown and
	/// paused by off.
	/// </summary>
	protected EffectController<Flash> appearFG = null;
	/// <summary>
	/// Factory. Builds a fresh GameObject with this component under transform, creates both cursor
	/// sprites hidden, and fills the three per-group dictionaries. The manager is returned
	/// disabled, so Update does nothing until on is called. colDepth becomes the z of the added
	/// collider.
	/// </summary>
	public static KeyboardManager Initialize(string flag, Group group, Mode mode, Transform transform, bool isTutorial = false, int colDepth = 0) {
		GameObject obj = new GameObject();
		KeyboardManager ou = obj.AddComponent<KeyboardManager>();
		ou.flag = flag;
		ou.nowGroup = group;
		ou.mode = mode;
		ou.colDepth = colDepth;
		mLayout.setPanel(ou.gameObject, transform, 999);
		ou.cursor = mLayout.setSprite(Setting.Main.KeyCursor.clone.set(ou.transform).set(UIBasicSprite.Type.Sliced));
		ou.cursorLight = mLayout.setSprite(Setting.Main.KeyCursor.clone.set(ou.transform).set(UIBasicSprite.Type.Sliced));
		// The flash grows the light sprite from its current scale to 1.5 times that scale, using
		// the shared touch effect settings and a quartic ease-out.
		ou.appearFG = EffectController<Flash>.Prewarm(ou.cursorLight.gameObject, "KeyboardLightEffectFG", new Flash(ou.cursorLight, Setting.Common.Effect.TouchEffectMax, 0, ou.cursorLight.transform.localScale, ou.cursorLight.transform.localScale*1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
		// With an invisible centre, the sliced cursor draws only its border, so the widget under
		// it stays visible.
		ou.cursor.centerType = UIBasicSprite.AdvancedType.Invisible;
		ou.cursor.gameObject.SetActive(false);
		ou.cursorLight.gameObject.SetActive(false);
		ou.isTutorial = isTutorial;
		ou.dataSort = new Dictionary<Group, List<KeyboardStructure>>();
		ou.dataPos = new Dictionary<Group, Vector2>();
		ou.nowPos = new Dictionary<Group, int>();
		// Adds one empty list, a (0, 0) reference point and index 0 per group; every other method
		// indexes these dictionaries without checking for missing keys.
		for(int i=0;i<4;i++) {
			ou.dataSort.Add((Group)i, new List<KeyboardStructure>());
			ou.dataPos.Add((Group)i, new Vector2(0f,0f));
			ou.nowPos.Add((Group)i, 0);
		}
		// Disabled so Unity skips Update until on enables it.
		ou.enabled = false;
		//コライダー追加
		ou.col = mLayout.AddWidgetCollider(ou.gameObject, Setting.Common.Collider.scale,new Vector3(0f,0f,(float)colDepth));
		// The collider starts disabled; OnPress returns at once while it stays so.
		ou.col.enabled = false;
		return ou;
	}
	/// <summary>
	/// Replaces the status key, then clears registrations as reset does.
	/// </summary>
	public void init(string flag) {
		this.flag = flag;
		reset();
	}
	/// <summary>
	/// Drops every registration except Menu entries whose target still exists, resets every
	/// remembered index to 0, and hides the cursor. dataPos is left as it was.
	/// </summary>
	public void reset() {
		List<KeyboardStructure> list = new List<KeyboardStructure>();
		// The surviving Menu entries are copied first, because the loop below clears the Menu list
		// too. The != null test also drops targets that Unity has destroyed.
		for(int i=0;i<dataSort[Group.Menu].Count;i++) {
			if(dataSort[Group.Menu][i].target != null) {
				list.Add(dataSort[Group.Menu][i]);
			}
		}
		for(int i=0;i<4;i++) {
			dataSort[(Group)i].Clear();
			nowPos[(Group)i] = 0;
		}
		// The copy becomes the new Menu list.
		dataSort[Group.Menu] = list;
		off();
	}
	public void on() {
		on(KeyCode.None);
	}
	/// <summary>
	/// Shows the cursor and starts navigation. A code other than None moves the cursor once in that
	/// direction before it is drawn.
	/// </summary>
	public void on(KeyCode code) {
		// In touch mode, keyboard navigation stays off entirely.
		if(mResource.Mode.setting.TouchMode) return;
		// While a tutorial window plays and this manager is not marked as the tutorial's own, only
		// the usage flag matching the status key is raised, and navigation is not enabled.
		if(!isTutorial && mResource.Instance.turoailWindow != null && mResource.Instance.turoailWindow.isPlaying) {
			if(flag == Setting.Flag.Control.Enable) mResource.Instance.turoailWindow.isKeyboardUsed = true;
			if(flag == Setting.Flag.Control.EnableWindow) mResource.Instance.turoailWindow.isKeyboardUsedWindow = true;
			return;
		}
		// Enabling lets Update run. Setting nowCode to DownArrow makes Update refresh the vertical
		// part of dataPos.
		enabled = true;
		nowCode = KeyCode.DownArrow;
		//初期化
		if(dataSort[Group.Main] != null && dataSort[Group.Main].Count > 0) {
			// The starting group is the first non-empty one in the order Main, SubMenu, Control,
			// Menu; if all are empty, nowGroup keeps its value.
			nowGroup = Group.Main;
		} else if(dataSort[Group.SubMenu] != null && dataSort[Group.SubMenu].Count > 0) {
			nowGroup = Group.SubMenu;
		} else if(dataSort[Group.Control] != null && dataSort[Group.Control].Count > 0) {
			nowGroup = Group.Control;
		} else if(dataSort[Group.Menu] != null && dataSort[Group.Menu].Count > 0) {
			nowGroup = Group.Menu;
		}
		// With KeyCode.None, the cursor appears on the current entry, as set earlier by start or a
		// previous move.
		if(code != KeyCode.None) update(nowGroup, code);
		if(now != null && now.posTarget != null) {
			Transform trans = cursor.cachedTransform;
			Vector3 pos = now.posTrans.position + now.position;
			cursorLight.cachedTransform.position = pos;
			trans.position = pos;
			// Converts the entry size through the object's world scale and back by the root scale.
			// Example: scale.x 200, lossyScale.x 0.0025 and root scale 0.0025 give a width of 200;
			// the int cast truncates any fraction.
			cursor.width = cursorLight.width = (int)(now.scale.x * now.posTrans.lossyScale.x / mResource.Instance.uiRootTransform.localScale.x);
			cursor.height = cursorLight.height = (int)(now.scale.y * now.posTrans.lossyScale.y / mResource.Instance.uiRootTransform.localScale.y);
			// The flash plays only on the hidden-to-shown change, not on every call.
			if(cursor.cachedGameObject.activeSelf == false) {
				cursor.cachedGameObject.SetActive(true);
				cursorLight.cachedGameObject.SetActive(true);
				appearFG.Play(0,appearFG.effect);
			}
			//カメラの位置を調整
			if(now.scroll != null) {
				// Adds a UICenterOnChild to posTarget and calls Scroll by a negligible amount on
				// the entry's scroll view; update destroys that component on the next vertical
				// move.
				now.posTarget.AddComponent<UICenterOnChild>();
				now.scroll.scrollView.Scroll(0.000001f);
			}
		}
	}
	public void off() {
		off(false);
	}
	/// <summary>
	/// Stops navigation and hides the cursor. With disableMode true, the centering component on the
	/// current entry is destroyed rather than only disabled.
	/// </summary>
	public void off(bool disableMode) {
		enabled = false;
		// Clears any selection made by enter.
		if(UICamera.selectedObject != null) UICamera.selectedObject = null;
		if(now != null && now.posTarget != null && now.posTarget.GetComponent<UICenterOnChild>()) now.posTarget.GetComponent<UICenterOnChild>().enabled = false;
		cursor.cachedGameObject.SetActive(false);
		appearFG.OnPlayPause();
		cursorLight.cachedGameObject.SetActive(false);
		if(disableMode && now != null && now.posTarget != null && now.posTarget.GetComponent<UICenterOnChild>() != null) {
			Destroy(now.posTarget.GetComponent<UICenterOnChild>());
		}
	}
	/// <summary>
	/// Registers an entry in group unless one with the same target is already there. The first
	/// registration wins; later calls with that target change nothing. Calls made while dataSort is
	/// still null are ignored.
	/// </summary>
	public void set(
		Group group,
		KeyboardStructure.Type type,
		GameObject target,
		GameObject posTarget,
		Vector3 position,
		Vector3 scale,
		UISlider slider) {
		if(dataSort == null) return;
		foreach(KeyboardStructure ks in dataSort[group]) {
			if(ks.target != null && ks.target.Equals(target)) {
				return;
			}
		}
		dataSort[group].Add(new KeyboardStructure(type, target, posTarget, position, scale, slider));
	}
	/// <summary>
	/// Same duplicate rule, without a slider.
	/// </summary>
	public void set(
		Group group,
		KeyboardStructure.Type type,
		GameObject target,
		GameObject posTarget,
		Vector3 position,
		Vector3 scale) {
		if(dataSort == null) return;
		foreach(KeyboardStructure ks in dataSort[group]) {
			if(ks.target != null && ks.target.Equals(target)) {
				return;
			}
		}
		dataSort[group].Add(new KeyboardStructure(type, target, posTarget, position, scale));
	}
	/// <summary>
	/// The shorter overloads below fill in defaults: type None, an offset of Vector3.zero, and
	/// posTarget equal to target, and each passes on to the six-argument form.
	/// </summary>
	public void set(
		Group group,
		GameObject target,
		GameObject posTarget,
		Vector3 position,
		Vector3 scale) {
		set(group, KeyboardStructure.Type.None, target, posTarget, position, scale);
	}

	public void set(
		Group group,
		KeyboardStructure.Type type,
		GameObject target,
		GameObject posTarget,
		Vector3 scale) {
		set(group, type, target, posTarget, Vector3.zero, scale);
	}
	public void set(
		Group group,
		GameObject target,
		GameObject posTarget,
		Vector3 scale) {
		set(group, KeyboardStructure.Type.None, target, posTarget, Vector3.zero, scale);
	}

	public void set(
		Group group,
		KeyboardStructure.Type type,
		GameObject target,
		Vector3 position,
		Vector3 scale) {
		set(group, type, target, target, position, scale);
	}
	public void set(
		Group group,
		GameObject target,
		Vector3 position,
		Vector3 scale) {
		set(group, target, target, position, scale);
	}

	public void set(
		Group group,
		KeyboardStructure.Type type,
		GameObject target,
		Vector3 scale) {
		set(group, type, target, Vector3.zero, scale);
	}
	public void set(
		Group group,
		GameObject target,
		Vector3 scale) {
		set(group, target, Vector3.zero, scale);
	}
	

	/// <summary>
	/// Registers an NGUI button, sized from its UISprite. The button's world position goes into the
	/// offset slot, so the constructor scales it by the UI root and it is added to the button's own
	/// position on every lookup.
	/// </summary>
	public void set(Group group, UIButton button) {
		if(button == null || button.gameObject == null) return;
		UISprite sprite = button.gameObject.GetComponent<UISprite>();
		set(group, button.gameObject, button.gameObject.transform.position, new Vector3(sprite.width, sprite.height, 1f));
	}
	/// <summary>
	/// As above, but sized from the button's col.size instead of a sprite.
	/// </summary>
	public void set(Group group, GenericButton button) {
		if(button == null || button.gameObject == null) return;
		set(group, button.gameObject, button.gameObject.transform.position, button.col.size);
	}
	/// <summary>
	/// Attaches panel to the Main entry whose target is obj. Other groups are not searched, and
	/// nothing happens if obj is not registered in Main.
	/// </summary>
	public void set(GameObject obj, UIDragScrollView panel) {
		for(int i=0;i<dataSort[Group.Main].Count;i++) {
			if(obj.Equals(dataSort[Group.Main][i].target)) {
				dataSort[Group.Main][i].set(panel);
			}
		}
	}
	/// <summary>
	/// Registered entries per group, in registration order; nowPos indexes into these lists.
	/// </summary>
	public Dictionary<Group, List<KeyboardStructure>> dataSort = null;
	/// <summary>
	/// Remembered reference point per group. x is updated on horizontal moves and y on vertical
	/// ones, so moving up and then down keeps the same column.
	/// </summary>
	public Dictionary<Group, Vector2> dataPos = null;
	/// <summary>
	/// Index of the last chosen entry per group; search uses it when it hands over to that group.
	/// </summary>
	public Dictionary<Group, int> nowPos = null;
	/// <summary>
	/// Current entry, read by the cursor code, enter and the slider keys. It stays null until start
	/// or a move sets it.
	/// </summary>
	public KeyboardStructure now = null;
	/// <summary>
	/// Group currently navigated; search may change it when it hands over to another group.
	/// </summary>
	public Group nowGroup;
	/// <summary>
	/// Direction of the last move; it decides which axis of dataPos Update refreshes.
	/// </summary>
	public KeyCode nowCode;
	public Mode mode;
	/// <summary>
	/// When true, a playing tutorial window does not block this manager.
	/// </summary>
	public bool isTutorial = false;
	public int colDepth;
	public BoxCollider col = null;
	/// <summary>
	/// Seeds each non-empty group with its topmost usable entry (findMax with DownArrow picks the
	/// largest y) and stores that entry's point in dataPos. now ends as the top entry of the last
	/// group, in enum order, that yields one. Without this call, dataPos stays at (0, 0) from
	/// Initialize.
	/// </summary>
	public void start() {
		//タップ位置を一番上にする
		for(int j=0;j<4;j++) {
			if(dataSort[(Group)j] == null || dataSort[(Group)j].Count < 1) continue;
			KeyboardStructure now = findMax((Group)j, KeyCode.DownArrow);
			if(now != null) {
				nowPos[(Group)j] = dataSort[(Group)j].IndexOf(now);
				dataPos[(Group)j] = now.posTrans.position + now.position;
				this.now = now;
			}
		}
	}
	/// <summary>
	/// NGUI press callback on the manager's own collider. It returns at once while the collider is
	/// disabled and otherwise does nothing.
	/// </summary>
	private void OnPress(bool isDown) {
		if(!col.enabled) return;
	}
	/// <summary>
	/// Per-frame input while enabled. Slider keys are checked before cursor tracking and movement,
	/// and at most one action is taken per frame.
	/// </summary>
	private void Update() {
		//ステータスの取得
		if(string.IsNullOrEmpty(flag) || !mResource.Status.chk(flag)) return;

		//チュートリアル中
		if(!isTutorial && mResource.Instance.turoailWindow != null && mResource.Instance.turoailWindow.isPlaying) return;

		//スライダー
		if(now != null && now.type == KeyboardStructure.Type.SliderObject && now.slider != null) {
			// On a slider entry, Left and Right adjust the value and return, so they never move
			// the cursor.
			if(Input.GetKeyDown(KeyCode.LeftArrow)) {
				slider(KeyCode.LeftArrow);
				return;
			} else if(Input.GetKeyDown(KeyCode.RightArrow)) {
				slider(KeyCode.RightArrow);
				return;
			}
		}
		//カーソルの場所を典さく
		if(cursor.cachedGameObject != null && cursor.cachedGameObject.activeSelf && now != null && now.posTarget != null) {
			// The cursor follows the current object every frame, so it stays on it while the
			// object moves.
			Transform trans = cursor.cachedTransform;
			Vector3 pos = now.posTrans.position + now.position;
			cursorLight.cachedTransform.position = pos;
			trans.position = pos;
			// Only the axis of the last move is refreshed, and the other coordinate keeps its
			// remembered value.
			if(nowCode == KeyCode.DownArrow) {
				dataPos[nowGroup] = new Vector2(dataPos[nowGroup].x, now.posTrans.position.y + now.position.y);
			} else if(nowCode == KeyCode.UpArrow) {
				dataPos[nowGroup] = new Vector2(dataPos[nowGroup].x, now.posTrans.position.y + now.position.y);
			} else if(nowCode == KeyCode.LeftArrow) {
				dataPos[nowGroup] = new Vector2(now.posTrans.position.x + now.position.x, dataPos[nowGroup].y);
			} else if(nowCode == KeyCode.RightArrow) {
				dataPos[nowGroup] = new Vector2(now.posTrans.position.x + now.position.x, dataPos[nowGroup].y);
			}
		}
		//入力処理
		if(Input.GetKeyDown(KeyCode.UpArrow)) {
			update(nowGroup, KeyCode.UpArrow);
		} else if(Input.GetKeyDown(KeyCode.DownArrow)) {
			update(nowGroup, KeyCode.DownArrow);
		} else if(Input.GetKeyDown(KeyCode.LeftArrow) && UICamera.selectedObject == null) {
			// Left and Right only navigate while no widget is selected; update clears the
			// selection on every move.
			update(nowGroup, KeyCode.LeftArrow);
		} else if(Input.GetKeyDown(KeyCode.RightArrow) && UICamera.selectedObject == null) {
			update(nowGroup, KeyCode.RightArrow);
		} else if(isEnter(KeyState.Down)) {
			// Press selects and release clicks. Both go through isEnter, so gamepad buttons count
			// in a SmartTVBox scene.
			enter(true);
		} else if(isEnter(KeyState.Up)) {
			enter(false);
		} else if(isMTabLeft(KeyState.Down)) {
		}
	}
	/// <summary>
	/// Lets other code inject a key. Down and Up move the cursor, and KeypadEnter presses and then
	/// releases after 0.5 seconds. Left, Right and other codes are ignored.
	/// </summary>
	public void SetKey(KeyCode code) {
		if(code == KeyCode.DownArrow) {
			update(nowGroup, KeyCode.DownArrow);
		}
		if(code == KeyCode.UpArrow) {
			update(nowGroup, KeyCode.UpArrow);
		}
		if(code == KeyCode.KeypadEnter) {
			enter(true);
			// Invoke calls SetKeyAfter by name after half a second, supplying the release half of
			// enter.
			Invoke("SetKeyAfter", 0.5f);
		}
	}
	public void SetKeyAfter() {
		enter(false);
	}

	/// <summary>
	/// Moves the current slider by one step; now must hold a slider, as Update checks. Example:
	/// with numberOfSteps 5 the step is 1 / 4 = 0.25, so a value of 0.5 becomes 0.75 on Right. The
	/// result passes through mUtil.range with bounds 0 and 1.
	/// </summary>
	public void slider(KeyCode code) {
		float val = 1f / (now.slider.numberOfSteps - 1);
		if(code == KeyCode.RightArrow) now.slider.value = mUtil.range(now.slider.value + val, 0f, 1f);
		else now.slider.value = mUtil.range(now.slider.value - val, 0f, 1f);
	}
	/// <summary>
	/// On press, selects the target for SelectOnTap, SelectOnTapTapDisable and SliderObject
	/// entries. On release, sends OnClick and then OnPress(false) for every other type.
	/// </summary>
	public void enter(bool isDown) {
		if(now == null || now.target == null) return;
		if(isDown) {
			if(now.type == KeyboardStructure.Type.SelectOnTap || now.type == KeyboardStructure.Type.SelectOnTapTapDisable || now.type == KeyboardStructure.Type.SliderObject) {
				UICamera.selectedObject = now.target;
			}
		}
		if(isDown) {
			return;
		} else {
			//もしスライダーであれば
			if(now.type != KeyboardStructure.Type.SelectOnTapTapDisable && now.type != KeyboardStructure.Type.SliderObject) {
				// With DontRequireReceiver, targets lacking these methods are skipped silently.
				now.target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				now.target.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
	}
	/// <summary>
	/// Moves the cursor from the current entry in direction code. search may switch this.nowGroup,
	/// so the local copy taken first shows whether the group changed.
	/// </summary>
	private void update(Group group, KeyCode code) {
		Group nowGroup = this.nowGroup;
		// Clearing the selection returns Left and Right to navigation in Update.
		if(UICamera.selectedObject != null) UICamera.selectedObject = null;
		//上下移動の場合はセンター解除
		if(code != KeyCode.RightArrow && code != KeyCode.LeftArrow && now != null && now.posTarget != null && now.posTarget.GetComponent<UICenterOnChild>()) Destroy(now.posTarget.GetComponent<UICenterOnChild>());
		//移動先を検索
		KeyboardStructure next = search(group, code);
		//見つかったら移動する
		if(next != null && next.posTarget != null) {
			//移動
			now = next;
			// Placement and sizing match on: posTarget's position plus offset, with the size
			// converted back by the root scale.
			Transform trans = cursor.cachedTransform;
			Vector3 pos = now.posTrans.position + now.position;
			cursorLight.cachedTransform.position = pos;
			trans.position = pos;
			cursor.width = cursorLight.width = (int)(now.scale.x * now.posTrans.lossyScale.x / mResource.Instance.uiRootTransform.localScale.x);
			cursor.height = cursorLight.height = (int)(now.scale.y * now.posTrans.lossyScale.y / mResource.Instance.uiRootTransform.localScale.y);
			if(cursor.cachedGameObject.activeSelf == false) {
				cursor.cachedGameObject.SetActive(true);
				cursorLight.cachedGameObject.SetActive(true);
				appearFG.Play(0,appearFG.effect);
			}
			//カメラの位置を調整
			if(now.scroll != null) {
				// Recenters only on vertical moves or when the group changed, so sideways moves
				// within a row leave the scroll view where it is.
				if(code != KeyCode.RightArrow && code != KeyCode.LeftArrow || this.nowGroup != nowGroup) {
					now.posTarget.AddComponent<UICenterOnChild>();
					now.scroll.scrollView.Scroll(0.000001f);
				}
			}
		}
	}
	/// <summary>
	/// Picks the next entry for an arrow key. find gives the nearest entry in that direction. When
	/// there is none, the cross-group axis for the mode hands over to another non-empty group, and
	/// the other axis wraps to the far edge of the same group through findMax. Returns null for an
	/// empty group, or when the handover finds no other group with entries.
	/// </summary>
	private KeyboardStructure search(Group group, KeyCode code) {
		if(dataSort == null || dataSort[group] == null || dataSort[group].Count < 1) return null;
		// On the cross axis, groups are tried in a cycle. Up, and Right in Landscape, go from Menu
		// to SubMenu to Control to Main and back to Menu, skipping empty groups. Down and Left run
		// the cycle the other way.
		if(code == KeyCode.UpArrow) {
			KeyboardStructure now = find(group, code);
			if(now == null) {
				if(mode == Mode.Portrate) {
					if(group == Group.Menu) {
						//次のグローブがないか
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							// Groups other than Main are re-entered at their remembered index
							// nowPos.
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							// Main is instead entered at its edge facing the move. With Up,
							// findMax picks its lowest entry; with Down, its highest.
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[group] = new Vector2(dataPos[group].x, nnow.posTrans.position.y + nnow.position.y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.SubMenu) {
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[group] = new Vector2(dataPos[group].x, nnow.posTrans.position.y + nnow.position.y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.Control) {
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[group] = new Vector2(dataPos[group].x, nnow.posTrans.position.y + nnow.position.y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.Main) {
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
				} else {
					// This is not the cross axis in this mode, so the cursor wraps to the lowest
					// entry of the same group.
					now = findMax(group, code);
				}
			}
			// Only a move that stays inside the group reaches here; it records the direction, the
			// index and the new y.
			if(now != null) {
				nowCode = code;
				nowPos[group] = dataSort[group].IndexOf(now);
				dataPos[group] = new Vector2(dataPos[group].x, now.posTrans.position.y + now.position.y);
			}
			return now;
		} else if(code == KeyCode.DownArrow) {
			KeyboardStructure now = find(group, code);
			if(now == null) {
				if(mode == Mode.Portrate) {
					if(group == Group.Menu) {
						//次のグローブがないか
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[group] = new Vector2(dataPos[group].x, nnow.posTrans.position.y + nnow.position.y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.SubMenu) {
						//次のグローブがないか
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[group] = new Vector2(dataPos[group].x, nnow.posTrans.position.y + nnow.position.y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.Control) {
						//次のグローブがないか
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[group] = new Vector2(dataPos[group].x, nnow.posTrans.position.y + nnow.position.y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.Main) {
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
				} else {
					// Wraps to the highest entry of the group.
					now = findMax(group, code);
				}
			}
			if(now != null) {
				nowCode = code;
				nowPos[group] = dataSort[group].IndexOf(now);
				dataPos[group] = new Vector2(dataPos[group].x, now.posTrans.position.y + now.position.y);
			}
			return now;
		} else if(code == KeyCode.LeftArrow) {
			KeyboardStructure now = find(group, code);
			if(now == null) {
				// Horizontal handover happens only in Landscape; the order matches Down above.
				if(mode == Mode.Landscape) {
					if(group == Group.Menu) {
						//次のグローブがないか
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[nowGroup] = new Vector2(nnow.posTrans.position.x + nnow.position.x, dataPos[nowGroup].y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.SubMenu) {
						//次のグローブがないか
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[nowGroup] = new Vector2(nnow.posTrans.position.x + nnow.position.x, dataPos[nowGroup].y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.Control) {
						//次のグローブがないか
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[nowGroup] = new Vector2(nnow.posTrans.position.x + nnow.position.x, dataPos[nowGroup].y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.Main) {
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
				} else {
					// Wraps to the rightmost entry.
					now = findMax(group, code);
				}
			}
			if(now != null) {
				nowCode = code;
				nowPos[group] = dataSort[group].IndexOf(now);
				dataPos[group] = new Vector2(now.posTrans.position.x + now.position.x, dataPos[group].y);
			}
			return now;
		} else if(code == KeyCode.RightArrow) {
			KeyboardStructure now = find(group, code);
			if(now == null) {
				if(mode == Mode.Landscape) {
					if(group == Group.Menu) {
						//次のグローブがないか
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[nowGroup] = new Vector2(nnow.posTrans.position.x + nnow.position.x, dataPos[nowGroup].y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.SubMenu) {
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[nowGroup] = new Vector2(nnow.posTrans.position.x + nnow.position.x, dataPos[nowGroup].y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.Control) {
						//次のグローブがないか
						if(dataSort[Group.Main].Count > 0) {
							nowGroup = Group.Main;
							KeyboardStructure nnow = findMax(nowGroup, code);
							nowPos[nowGroup] = dataSort[nowGroup].IndexOf(nnow);
							dataPos[nowGroup] = new Vector2(nnow.posTrans.position.x + nnow.position.x, dataPos[nowGroup].y);
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
					if(group == Group.Main) {
						//次のグローブがないか
						if(dataSort[Group.Menu].Count > 0) {
							nowGroup = Group.Menu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.SubMenu].Count > 0) {
							nowGroup = Group.SubMenu;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
						if(dataSort[Group.Control].Count > 0) {
							nowGroup = Group.Control;
							return dataSort[nowGroup][nowPos[nowGroup]];
						}
					}
				} else {
					// Wraps to the leftmost entry.
					now = findMax(group, code);
				}
			}
			if(now != null) {
				nowCode = code;
				nowPos[group] = dataSort[group].IndexOf(now);
				dataPos[group] = new Vector2(now.posTrans.position.x + now.position.x, dataPos[group].y);
			}
			return now;
		}
		// Keys other than the four arrows select nothing.
		return null;
	}
	/// <summary>
	/// Finds the nearest usable entry strictly beyond dataPos in direction code, measured by
	/// straight-line distance in x and y. Entries whose centre lies within half their own scaled
	/// size of dataPos on the moving axis are skipped, which excludes the current entry and its row
	/// or column.
	/// </summary>
	public KeyboardStructure find(Group group,KeyCode code) {
		// -1 marks that no candidate has been found yet.
		float nowLengthVari = -1f, nowLengthHori = -1f;
		KeyboardStructure next = null;
		if(code == KeyCode.DownArrow) {
			foreach(KeyboardStructure now in dataSort[group]) {
				if(now == null || now.posTarget == null || now.posTarget.activeSelf == false) continue;
				if(now.target == null || now.target.GetComponent<Collider>() == null || now.target.GetComponent<Collider>().enabled == false) continue;
				if(dataPos[group].y <= now.posTrans.position.y + now.position.y) continue;
				//自身を除き
				if(Mathf.Abs(dataPos[group].y - (now.posTrans.position.y + now.position.y)) <= now.scale.y * mResource.Instance.uiRootTransform.localScale.y / 2f) continue;
				// Example with root scale 1 and dataPos (0, 100) moving down: an entry at (80, 80)
				// with height 50 lies within 25 and is skipped as the same row. One at (0, 40) is
				// 60 away and is kept unless a nearer one follows.
				if(nowLengthVari > Vector2.Distance(dataPos[group], now.posTrans.position + now.position) || nowLengthVari < 0f) {
					nowLengthVari = Vector2.Distance(dataPos[group], now.posTrans.position + now.position);
					next = now;
				}
			}
		} else if(code == KeyCode.UpArrow) {
			foreach(KeyboardStructure now in dataSort[group]) {
				if(now == null || now.posTarget == null || now.posTarget.activeSelf == false) continue;
				if(now.target == null || now.target.GetComponent<Collider>() == null || now.target.GetComponent<Collider>().enabled == false) continue;
				if(dataPos[group].y >= now.posTrans.position.y + now.position.y) continue;
				//自身を除き
				if(Mathf.Abs(dataPos[group].y - (now.posTrans.position.y + now.position.y)) <= now.scale.y * mResource.Instance.uiRootTransform.localScale.y / 2f) continue;
				if(nowLengthVari > Vector2.Distance(dataPos[group], now.posTrans.position + now.position) || nowLengthVari < 0f) {
					nowLengthVari = Vector2.Distance(dataPos[group], now.posTrans.position + now.position);
					next = now;
				}
			}
		} else if(code == KeyCode.RightArrow) {
			foreach(KeyboardStructure now in dataSort[group]) {
				if(now == null || now.posTarget == null || now.posTarget.activeSelf == false) continue;
				if(now.target == null || now.target.GetComponent<Collider>() == null || now.target.GetComponent<Collider>().enabled == false) continue;
				if(dataPos[group].x >= now.posTrans.position.x + now.position.x) continue;
				//自身を除き
				if(Mathf.Abs(dataPos[group].x - (now.posTrans.position.x + now.position.x)) <= now.scale.x * mResource.Instance.uiRootTransform.localScale.x / 2f) continue;
				if(nowLengthHori > Vector2.Distance(dataPos[group], now.posTrans.position + now.position) || nowLengthHori < 0f) {
					nowLengthHori = Vector2.Distance(dataPos[group], now.posTrans.position + now.position);
					next = now;
				}
			}
		} else if(code == KeyCode.LeftArrow) {
			foreach(KeyboardStructure now in dataSort[group]) {
				if(now == null || now.posTarget == null || now.posTarget.activeSelf == false) continue;
				if(now.target == null || now.target.GetComponent<Collider>() == null || now.target.GetComponent<Collider>().enabled == false) continue;
				if(dataPos[group].x <= now.posTrans.position.x + now.position.x) continue;
				//自身を除き
				if(Mathf.Abs(dataPos[group].x - (now.posTrans.position.x + now.position.x)) <= now.scale.x * mResource.Instance.uiRootTransform.localScale.x / 2f) continue;
				if(nowLengthHori > Vector2.Distance(dataPos[group], now.posTrans.position + now.position) || nowLengthHori < 0f) {
					nowLengthHori = Vector2.Distance(dataPos[group], now.posTrans.position + now.position);
					next = now;
				}
			}
		}
		return next;
	}
	/// <summary>
	/// Finds the usable entry at the far edge of the group for wrapping: the lowest centre for Up,
	/// the highest for Down, the rightmost for Left and the leftmost for Right. A tracking value of
	/// zero means nothing has been chosen yet.
	/// </summary>
	public KeyboardStructure findMax(Group group, KeyCode code) {
		float nowLengthVari = 0f, nowLengthHori = 0f;
		KeyboardStructure next = null;
		if(code == KeyCode.UpArrow) {
			foreach(KeyboardStructure now in dataSort[group]) {
				if(now == null || now.posTarget == null || now.posTarget.activeSelf == false) continue;
				if(now.target == null || now.target.GetComponent<Collider>() == null || now.target.GetComponent<Collider>().enabled == false) continue;
				// Keeps the smallest y seen so far.
				if(nowLengthVari > now.posTrans.position.y + now.position.y || nowLengthVari == 0f) {
					nowLengthVari = now.posTrans.position.y + now.position.y;
					next = now;
				}
			}
		} else if(code == KeyCode.DownArrow) {
			foreach(KeyboardStructure now in dataSort[group]) {
				if(now == null || now.posTarget == null || now.posTrans == null || now.posTarget.activeSelf == false) continue;
				if(now.target == null || now.target.GetComponent<Collider>() == null || now.target.GetComponent<Collider>().enabled == false) continue;
				// Keeps the largest y seen so far; start relies on this to find the top entry.
				if(nowLengthVari < now.posTrans.position.y + now.position.y || nowLengthVari == 0f) {
					nowLengthVari = now.posTrans.position.y + now.position.y;
					next = now;
				}
			}
		} else if(code == KeyCode.LeftArrow) {
			foreach(KeyboardStructure now in dataSort[group]) {
				if(now == null || now.posTarget == null || now.posTarget.activeSelf == false) continue;
				if(now.target == null || now.target.GetComponent<Collider>() == null || now.target.GetComponent<Collider>().enabled == false) continue;
				// Keeps the largest x seen so far.
				if(nowLengthHori < now.posTrans.position.x + now.position.x || nowLengthHori == 0f) {
					nowLengthHori = now.posTrans.position.x + now.position.x;
					next = now;
				}
			}
		} else if(code == KeyCode.RightArrow) {
			foreach(KeyboardStructure now in dataSort[group]) {
				if(now == null || now.posTarget == null || now.posTarget.activeSelf == false) continue;
				if(now.target == null || now.target.GetComponent<Collider>() == null || now.target.GetComponent<Collider>().enabled == false) continue;
				// Keeps the smallest x seen so far.
				if(nowLengthHori > now.posTrans.position.x + now.position.x || nowLengthHori == 0f) {
					nowLengthHori = now.posTrans.position.x + now.position.x;
					next = now;
				}
			}
		}
		// Null when no entry in the group is active with an enabled collider.
		return next;
	}
}
