// Stand-in for NGUI (not the real library): UILabel and UIFont. A label keeps its text, font, size, overflow,
// effect and gradient settings; no text is laid out or drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public enum Crispness
	{
		Never,
		OnDesktop,
		Always,
	}

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] int mSpacingX = 0;

	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
	public bool applyGradient = false;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>The text; null is kept as an empty string.</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	/// <summary>The label's own TrueType font, else the dynamic font of its bitmap font (null when that font is no dynamic one).</summary>
	public Font trueTypeFont
	{
		get { return mTrueTypeFont != null ? mTrueTypeFont : mFont != null ? mFont.dynamicFont : null; }
		set { mTrueTypeFont = value; }
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { mFontStyle = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { mEffectDistance = value; }
	}

	/// <summary>Most lines shown; 0 means no limit.</summary>
	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { mMaxLineCount = value; }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { mSpacingX = value; }
	}

}

public class UIFont : MonoBehaviour
{
	[SerializeField] Material mMat;
	[SerializeField] Font mDynamicFont;

	public Material material { get { return mMat; } }

	public Font dynamicFont { get { return mDynamicFont; } }

	/// <summary>A font drawn from a TrueType font rather than a bitmap.</summary>
	public bool isDynamic { get { return mDynamicFont != null; } }
}
