// Stand-in for NGUI (not the real library): UIWidget, the base of every drawn element. It keeps the
// color, alpha, depth, size, pivot and draw region its callers set; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	// Serialized, so that Instantiate copies them with the object.
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	/// <summary>The part of the widget that is drawn (x0, y0, x1, y1 in 0..1).</summary>
	public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public Transform cachedTransform { get { return transform; } }

	public GameObject cachedGameObject { get { return gameObject; } }

	/// <summary>Left, bottom, right and top edges of the widget in its own local space, from its pivot and size.</summary>
	internal Vector4 LocalEdges()
	{
		float px = 0.5f, py = 0.5f;
		switch (mPivot)
		{
			case Pivot.TopLeft: px = 0f; py = 1f; break;
			case Pivot.Top: py = 1f; break;
			case Pivot.TopRight: px = 1f; py = 1f; break;
			case Pivot.Left: px = 0f; break;
			case Pivot.Right: px = 1f; break;
			case Pivot.BottomLeft: px = 0f; py = 0f; break;
			case Pivot.Bottom: py = 0f; break;
			case Pivot.BottomRight: px = 1f; py = 0f; break;
		}
		float left = -px * mWidth;
		float bottom = -py * mHeight;
		return new Vector4(left, bottom, left + mWidth, bottom + mHeight);
	}
}
