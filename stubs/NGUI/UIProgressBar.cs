// Stand-in for NGUI (not the real library): UIProgressBar, UISlider and UIScrollBar. They keep their value
// (0..1, snapped to numberOfSteps), widgets and fill direction, and run onChange when the value changes. A finger
// pressing, dragging or letting go on a slider (its object's collider) sets the value to where it is along the
// foreground widget. There is no camera to project through: a screen point is taken to span the UI root's
// manual size (the design size the game lays out in), from its centre.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	[SerializeField] float mValue = 1f;
	[SerializeField] float mAlpha = 1f;

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	/// <summary>Number of positions the value can take; 0 or 1 means any value.</summary>
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>0..1, rounded to the nearest step when numberOfSteps is above 1; a change runs onChange.</summary>
	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before != this.value) EventDelegate.Execute(onChange);
		}
	}

	/// <summary>Alpha of the bar's widgets.</summary>
	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = value;
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (backgroundWidget != null) backgroundWidget.alpha = value;
		}
	}

	/// <summary>The value at a screen point: where it falls along the foreground widget, in the fill direction;
	/// the value as it is when there is no foreground widget or UI root.</summary>
	protected float ScreenToValue(Vector2 screenPos)
	{
		UIRoot root = null;
		for (Transform t = foregroundWidget != null ? foregroundWidget.transform : null; t != null && root == null; t = t.parent) root = t.GetComponent<UIRoot>();
		if (root == null) return value;
		Vector3 underRoot = new Vector3(screenPos.x * root.manualWidth / Screen.width - root.manualWidth / 2f, screenPos.y * root.manualHeight / Screen.height - root.manualHeight / 2f, 0f);
		Vector3 local = foregroundWidget.transform.InverseTransformPoint(root.transform.TransformPoint(underRoot));
		Vector4 e = foregroundWidget.LocalEdges();
		switch (fillDirection)
		{
			case FillDirection.RightToLeft: return (e.z - local.x) / (e.z - e.x);
			case FillDirection.BottomToTop: return (local.y - e.y) / (e.w - e.y);
			case FillDirection.TopToBottom: return (e.w - local.y) / (e.w - e.y);
			default: return (local.x - e.x) / (e.z - e.x);
		}
	}
}

public class UISlider : UIProgressBar
{
	/// <summary>A finger pressing or letting go on the slider: the value is where it is.</summary>
	void OnPress(bool pressed) { value = ScreenToValue(UICamera.currentTouch.pos); }

	/// <summary>A finger dragging on the slider: the value follows it.</summary>
	void OnDrag(Vector2 delta) { value = ScreenToValue(UICamera.currentTouch.pos); }
}

public class UIScrollBar : UISlider
{
}
