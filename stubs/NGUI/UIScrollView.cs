// Stand-in for NGUI (not the real library): UIScrollView (a clipped panel whose content moves), UIDragScrollView
// (the object that hands presses and drags to it), UICenterOnChild and UIGrid. Moving the content moves the panel
// and shifts its clip offset back, so the clip area stays where it is on screen; nothing is drawn.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public enum ShowCondition
	{
		Always,
		OnlyIfNeeded,
		WhenDragging,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool smoothDragStart = true;
	public float momentumAmount = 35f;
	public UIProgressBar verticalScrollBar;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;

	bool mPressed;
	bool mDragging;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	bool horizontal { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	bool vertical { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	/// <summary>The box around the active widgets under the scroll view, in the panel's space.</summary>
	public Bounds bounds
	{
		get
		{
			bool any = false;
			Bounds b = new Bounds(Vector3.zero, Vector3.zero);
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				if (!w.enabled) continue;
				Vector4 e = w.LocalEdges();
				Vector3 a = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(e.x, e.y, 0f)));
				Vector3 c = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(e.z, e.w, 0f)));
				if (!any) b = new Bounds(a, Vector3.zero);
				b.Encapsulate(a);
				b.Encapsulate(c);
				any = true;
			}
			return b;
		}
	}

	/// <summary>Center and size of the visible area, in the panel's space.</summary>
	Vector4 View()
	{
		UIPanel p = panel;
		if (p == null) return Vector4.zero;
		Vector4 r = p.baseClipRegion;
		return new Vector4(r.x + p.clipOffset.x, r.y + p.clipOffset.y, r.z, r.w);
	}

	/// <summary>Moves the content by relative (in the panel's parent space) and the clip offset the other way.</summary>
	internal void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	/// <summary>Scrolls so that the view sits at x (0 left .. 1 right) and y (0 top .. 1 bottom) of the content, on the axes the scroll view moves along.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 v = View();
		float cx = v.x, cy = v.y;
		if (horizontal) cx = Mathf.LerpUnclamped(b.min.x + v.z * 0.5f, b.max.x - v.z * 0.5f, x);
		if (vertical) cy = Mathf.LerpUnclamped(b.max.y - v.w * 0.5f, b.min.y + v.w * 0.5f, y);
		MoveRelative(new Vector3(v.x - cx, v.y - cy, 0f));
		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Sets the vertical scroll bar's value from where the view is in the content (0 top .. 1 bottom).</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (verticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 v = View();
		float content = b.size.y;
		verticalScrollBar.value = content > v.w ? (b.max.y - (v.y + v.w * 0.5f)) / (content - v.w) : 0f;
	}

	/// <summary>Stops a spring-back; moves here are immediate, so there is none to stop.</summary>
	public void DisableSpring() { }

	/// <summary>A mouse-wheel turn: moves the content by delta along the axis it moves on.</summary>
	public void Scroll(float delta)
	{
		if (!enabled || delta == 0f) return;
		MoveRelative(vertical ? new Vector3(0f, -delta, 0f) : new Vector3(delta, 0f, 0f));
	}

	/// <summary>Moves the content back so that the view lies within it (or shows its top left when it is smaller).</summary>
	void RestrictWithinBounds()
	{
		Bounds b = bounds;
		Vector4 v = View();
		float cx = v.x, cy = v.y;
		if (horizontal) cx = b.size.x > v.z ? Mathf.Clamp(v.x, b.min.x + v.z * 0.5f, b.max.x - v.z * 0.5f) : b.min.x + v.z * 0.5f;
		if (vertical) cy = b.size.y > v.w ? Mathf.Clamp(v.y, b.min.y + v.w * 0.5f, b.max.y - v.w * 0.5f) : b.max.y - v.w * 0.5f;
		if (cx != v.x || cy != v.y) MoveRelative(new Vector3(v.x - cx, v.y - cy, 0f));
	}

	/// <summary>A press on the content (from UIDragScrollView); letting go ends a drag.</summary>
	internal void Press(bool pressed)
	{
		if (!enabled) return;
		if (pressed)
		{
			mPressed = true;
			return;
		}
		mPressed = false;
		if (!mDragging) return;
		mDragging = false;
		if (onDragFinished != null) onDragFinished();
		if (dragEffect == DragEffect.MomentumAndSpring) RestrictWithinBounds();
		if (onStoppedMoving != null) onStoppedMoving();
	}

	/// <summary>A drag on the content (from UIDragScrollView): moves it by delta along its axes.</summary>
	internal void Drag(Vector2 delta)
	{
		if (!enabled || !mPressed) return;
		if (!mDragging)
		{
			mDragging = true;
			if (onDragStarted != null) onDragStarted();
		}
		MoveRelative(new Vector3(horizontal ? delta.x : 0f, vertical ? delta.y : 0f, 0f));
		if (dragEffect == DragEffect.None) RestrictWithinBounds();
	}
}

/// <summary>Put on content (with a collider) to scroll its scroll view when it is pressed and dragged.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled) scrollView.Drag(delta);
	}
}

/// <summary>On start, scrolls its panel so that its child nearest the view's center (or itself, with no
/// child) is centered, then calls onCenter with that object and, on the next frame, onFinished.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public delegate void OnFinished();

	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	public OnFinished onFinished;

	void Start()
	{
		UIPanel p = UIPanel.Find(transform);
		UIScrollView view = p != null ? p.GetComponent<UIScrollView>() : null;
		if (view == null) return;
		Transform pt = p.transform;
		Vector4 r = p.baseClipRegion;
		Vector3 center = new Vector3(r.x + p.clipOffset.x, r.y + p.clipOffset.y, 0f);

		Transform target = transform;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			float d = (pt.InverseTransformPoint(child.position) - center).sqrMagnitude;
			if (d < best)
			{
				best = d;
				target = child;
			}
		}

		Vector3 offset = pt.InverseTransformPoint(target.position) - center;
		if (view.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		if (view.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		offset.z = 0f;
		view.MoveRelative(-offset);

		// As with a spring, the finish handlers are those set when centering starts.
		OnFinished finished = onFinished;
		if (onCenter != null) onCenter(target.gameObject);
		if (finished != null) EngineLoop.Post(() => finished());
	}
}

/// <summary>Lays its active children out in cells, a row (or column) of maxPerLine at a time.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells per line; 0 means one line.</summary>
	public int maxPerLine = 0;
	public bool animateSmoothly = false;
	/// <summary>Set to lay the children out again on the next frame.</summary>
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	void Reposition()
	{
		if (arrangement == Arrangement.CellSnap) return;
		int x = 0, y = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
