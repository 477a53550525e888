// Stand-in for NGUI (not the real library): UIPanel (alpha, depth, clipping and render order of the widgets
// under it), the draw-call clipping modes, UIRoot, UIViewport and UIAnchor's sides. Nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public enum RenderQueue
	{
		Automatic,
		StartAt,
		Explicit,
	}

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public bool widgetsAreStatic = false;

	/// <summary>Alpha of everything under the panel, kept within 0..1.</summary>
	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>Clip area before the offset: center x, y and size z (width), w (height), in the panel's space.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	/// <summary>How far the clip area is moved from baseClipRegion (a scroll view moves it against its own motion).</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Transform cachedTransform { get { return transform; } }

	public GameObject cachedGameObject { get { return gameObject; } }

	/// <summary>Asks for the panel to be rebuilt; nothing is drawn here, so there is nothing to rebuild.</summary>
	public void Refresh() { }

	/// <summary>The nearest panel on t or above it, or null.</summary>
	internal static UIPanel Find(Transform t)
	{
		while (t != null)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
			t = t.parent;
		}
		return null;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}
}

/// <summary>The root of the UI: the height the screen is laid out for.</summary>
public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1280;
	public int manualHeight = 720;

	/// <summary>The height the UI is laid out for; with no screen to fit, the manual height.</summary>
	public int activeHeight { get { return manualHeight; } }
}

/// <summary>Fits a camera's view to the rectangle between two transforms; it keeps them.</summary>
public class UIViewport : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}
}
