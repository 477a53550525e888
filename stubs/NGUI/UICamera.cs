// Stand-in for NGUI (not the real library): UICamera, the event source of the UI. It keeps the current
// touch, the hovered and the selected object; selecting sends OnSelect(false) to the old and OnSelect(true)
// to the new object, as NGUI does.
//
// Stand-in only (not in NGUI), for the start program or a test, since there is no screen to touch:
//   UICamera.Press(go[, screenPos])  presses go: it becomes hovered and selected and gets OnPress(true).
//   UICamera.Drag(screenPos)         moves the pressing finger there: the pressed object gets OnDrag(delta).
//   UICamera.Release()               releases the pressed object: OnPress(false), then OnClick.
//   UICamera.Click(go[, screenPos])  Press then Release.
//   UICamera.Type(text)              types text, one character at a time, into the selected UIInput.
//   UICamera.Submit()                submits the selected UIInput (runs its onSubmit).
// Messages go out by SendMessage (DontRequireReceiver). As with NGUI's raycast, a press reaches only an
// active object that has an enabled collider; Press and Click return false when it does not.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One touch (or the mouse): where it is.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		internal GameObject pressed;
	}

	/// <summary>The touch being handled while an event is sent; null between events.</summary>
	public static MouseOrTouch currentTouch;

	/// <summary>Screen position of the last touch.</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;

	/// <summary>The object under the touch.</summary>
	public static GameObject hoveredObject;

	static GameObject mSelected;
	static readonly MouseOrTouch mTouch = new MouseOrTouch();

	public bool allowMultiTouch = true;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// <summary>The object that has the focus (an input being typed into, for one).</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			Notify(old, "OnSelect", false);
			Notify(value, "OnSelect", true);
		}
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static bool Hittable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		foreach (Collider c in go.GetComponents<Collider>())
			if (c.enabled) return true;
		return false;
	}

	/// <summary>Stand-in only: presses target at the given screen position (see the file header).</summary>
	public static bool Press(GameObject target, Vector2 screenPos)
	{
		lastTouchPosition = screenPos;
		return Press(target);
	}

	/// <summary>Stand-in only: presses target where the last touch was (see the file header).</summary>
	public static bool Press(GameObject target)
	{
		if (mTouch.pressed != null) Release();
		if (!Hittable(target)) return false;
		mTouch.pos = lastTouchPosition;
		mTouch.pressed = target;
		hoveredObject = target;
		currentTouch = mTouch;
		selectedObject = target;
		Notify(target, "OnPress", true);
		currentTouch = null;
		return true;
	}

	/// <summary>Stand-in only: moves the pressing finger to the screen position; the pressed object gets OnDrag with
	/// the move in pixels (see the file header).</summary>
	public static void Drag(Vector2 screenPos)
	{
		GameObject go = mTouch.pressed;
		if (go == null) return;
		Vector2 delta = screenPos - mTouch.pos;
		lastTouchPosition = mTouch.pos = screenPos;
		currentTouch = mTouch;
		Notify(go, "OnDrag", delta);
		currentTouch = null;
	}

	/// <summary>Stand-in only: releases the pressed object, which then gets OnClick (see the file header).</summary>
	public static void Release()
	{
		GameObject go = mTouch.pressed;
		if (go == null) return;
		mTouch.pos = lastTouchPosition;
		currentTouch = mTouch;
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		mTouch.pressed = null;
		currentTouch = null;
	}

	/// <summary>Stand-in only: a press and release on target at the given screen position.</summary>
	public static bool Click(GameObject target, Vector2 screenPos)
	{
		if (!Press(target, screenPos)) return false;
		Release();
		return true;
	}

	/// <summary>Stand-in only: a press and release on target.</summary>
	public static bool Click(GameObject target)
	{
		if (!Press(target)) return false;
		Release();
		return true;
	}

	/// <summary>Stand-in only: types text into the selected input, a character at a time, as a keyboard
	/// would; when a change moves the focus, the following characters go to the new input.</summary>
	public static void Type(string text)
	{
		foreach (char c in text)
		{
			UIInput input = mSelected != null ? mSelected.GetComponent<UIInput>() : null;
			if (input != null && input.enabled && input.gameObject.activeInHierarchy) input.Insert(c);
		}
	}

	/// <summary>Stand-in only: submits the selected input, as the keyboard's return key does.</summary>
	public static void Submit()
	{
		UIInput input = mSelected != null ? mSelected.GetComponent<UIInput>() : null;
		if (input != null && input.enabled && input.gameObject.activeInHierarchy) input.Submit();
	}
}
