/*
 * Holds the 800x1280 design-resolution constants and the global quality state, converts between
 * top-left pixel coordinates, screen touches and centred local coordinates, and builds NGUI
 * widgets and plain GameObjects from mDesign, mButton, mScrollPanel and mInput descriptions. Most
 * setX(design) overloads create a child through mComponent.CreateObject under design.parent and
 * pass it to a setX(component, design) overload that applies parent, layer, position, size, colour
 * and active state in the same order. SetUpQuaritySetting chooses the Fastest tier and the render
 * size at startup. SetUpTexture and SetUpVSyncSetting read that tier, so until it runs they see
 * the default Fastest.
 */
using UnityEngine;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public static class mLayout
{
	#region Const
	/// <summary>
	/// None of these four fields is read or written by the methods in this class.
	/// </summary>
	public static Vector3 BeforeScale = Vector3.one;
	public static int CurWindowsWidth = 0;
	public static int CurWindowsHeight = 0;
	public static float CurScaling = 1f;

	/// <summary>
	/// Design resolution in UI units. Most layout arithmetic below halves these values to move
	/// between a top-left origin and a centred origin, for example 400 and 640.
	/// </summary>
	public static int DefaultWidth = 800;
	public static int DefaultHeight = 1280;
	
	/// <summary>
	/// Static initialisers run in textual order, so these fields can copy DefaultWidth and
	/// DefaultHeight because those are declared above. SetUpQuaritySetting later overwrites
	/// ScreenWidth and ScreenHeight with the render resolution it picks.
	/// </summary>
	public static int ScreenWidth = mLayout.DefaultWidth;
	public static int ScreenHeight = mLayout.DefaultHeight;
	/// <summary>
	/// Unscaled device size in pixels, recorded by SetUpQuaritySetting before it changes the
	/// resolution. Until then it holds the design size.
	/// </summary>
	public static int RealScreenWidth = mLayout.DefaultWidth;
	public static int RealScreenHeight = mLayout.DefaultHeight;
	/// <summary>
	/// SetUpQuaritySetting assigns the design size here in every branch, so the UI root size stays
	/// 800x1280 whatever the device is.
	/// </summary>
	public static int UIRootWidth = mLayout.DefaultWidth;
	public static int UIRootHeight = mLayout.DefaultHeight;
	/// <summary>
	/// The rate computed in SetUpQuaritySetting. That method divides the device's sides by it to
	/// get ScreenWidth and ScreenHeight. Its default is 1.
	/// </summary>
	public static float ScaleAdjust = 1f;

	/// <summary>
	/// DefaultClip is the softness that the setClip overloads use when no edge is given, 40 units
	/// on each axis.
	/// </summary>
	public static Vector3	DefaultSize = new Vector3(DefaultWidth, DefaultHeight, 0);
	public static Vector3	DefaultClip = new Vector3(40, 40, 0);
	
	/// <summary>
	/// SetUpQuaritySetting captures this before it forces Portrait or LandscapeRight, so it keeps
	/// the orientation the device started in.
	/// </summary>
	public static ScreenOrientation initialOrientation;
	public static int RefreshRate = 60;
	
	/// <summary>
	/// The three quality tiers chosen by SetUpQuaritySetting. Fastest goes with quality level 0,
	/// Fast with 1 and Normal with 2, and SetUpTexture and SetUpVSyncSetting branch on the tier.
	/// </summary>
	public enum Fastest
	{
		Normal,
		Fast,
		Fastest,
	};
	
	/// <summary>
	/// This stays Fastest until SetUpQuaritySetting runs, so texture and timing setup before then
	/// takes the lowest tier's settings.
	/// </summary>
	public static Fastest isFastest = Fastest.Fastest;
	public static bool isEnableUse = false;
	public static bool isCacheUse = false;

	public static class DefaultAlpha
	{
		public static Color n = new Color(1f, 1f, 1f, 0f);	
		public static Color s = new Color(1f, 1f, 1f, 0.25f);	
		public static Color m = new Color(1f, 1f, 1f, 0.5f);	
		public static Color l = new Color(1f, 1f, 1f, 0.75f);	
	};
	
	public static Vector3	DefaultScale		= 			Vector3.one;
	public static Vector3	DefaultPosition		= 			Vector3.zero;

	/// <summary>
	/// These offsets are one full design screen in each direction, written as literals. Changing
	/// DefaultWidth or DefaultHeight does not move them.
	/// </summary>
	public static Vector3	Top					= 			new Vector3(0, 1280, 0);
	public static Vector3	Bottom				=			new Vector3(0, -1280, 0);
	public static Vector3	Left				=			new Vector3(-800, 0, 0);
	public static Vector3	Right				=			new Vector3(800, 0, 0);

	///////////////////
	#endregion 

	#region Initial Settings

	public static void CameraSetting()
	{
		// Unity's orthographicSize is half the visible height, so this camera shows 2 world units
		// vertically. If no camera is tagged MainCamera, Camera.main is null and this line throws.
		Camera.main.orthographic = true;
		Camera.main.orthographicSize = 1f;
		Debug.Log("Player: " + mResource.PlayerID);
	}

	public static GameObject InitGameObject(GameObject obj, string name, Transform parent)
	{
		// The parent is assigned before the local scale and position. Assigning transform.parent
		// keeps the world pose, so writing the local values afterwards makes them relative to the
		// new parent. Returns the same object so the call can be chained.
		obj.name = name;
		obj.transform.parent = parent;
		obj.transform.localScale = scale();
		obj.transform.localPosition = position();
		return obj;
	}

	public static int LocationNumber = 0;

	/// <summary>
	/// These two vectors are computed once, at class initialisation, from the screen size at that
	/// moment. input(Vector3) uses them, so a later Screen.SetResolution does not change its
	/// result. adjustX() and adjustY() reread the screen on every call.
	/// </summary>
	public static Vector3 adjustVX = adjustX() * Vector3.right;
	public static Vector3 adjustVY = adjustY() * Vector3.up;
	/// <summary>
	/// Half the design width and height, so input(Vector3) shifts x by 400 and y by 640.
	/// </summary>
	public static Vector3 adjustVC = new Vector3(DefaultWidth / 2f, DefaultHeight / 2f, 0f);

	/// <summary>
	/// Appends the size suffix from getPixel. For example "icon" becomes "iconBig" on a screen
	/// taller than 800 pixels.
	/// </summary>
	public static string getImage(string imageName)
	{
		return imageName + getPixel();
	}

	public static string getPixel()
	{
		// The test is strictly greater than, so a screen exactly 800 pixels high gets "Small".
		if (Screen.height > 800)	return	"Big";
		else						return	"Small";
	}
	#endregion
	
	#region Custom Converter
	
	public static Color transrateColor(string color)
	{
		// Reads two hex digits per channel from the start of the string. Eight or more characters
		// give RGBA, six or seven give RGB with alpha 1, and anything shorter gives white. For
		// example "FF800080" yields (1, 0.502, 0, 0.502). The string must start with the digits: a
		// prefix such as '#' shifts the pairs, and int.Parse throws a FormatException on them.
		if (8 <= color.Length)
		{
			return new Color(
				int.Parse(color.Substring(0, 2), NumberStyles.HexNumber) / 255f,
				int.Parse(color.Substring(2, 2), NumberStyles.HexNumber) / 255f,
				int.Parse(color.Substring(4, 2), NumberStyles.HexNumber) / 255f,
				int.Parse(color.Substring(6, 2), NumberStyles.HexNumber) / 255f);
		}
		else if (6 <= color.Length)
		{
			return new Color(
				int.Parse(color.Substring(0, 2), NumberStyles.HexNumber) / 255f,
				int.Parse(color.Substring(2, 2), NumberStyles.HexNumber) / 255f,
				int.Parse(color.Substring(4, 2), NumberStyles.HexNumber) / 255f);
		}
		else return mLayout.color();
	}

	/// <summary>
	/// カラー型から、String型のカラーコードへ変換
	/// </summary>
	/// <param name="color"></param>
	/// <returns></returns>
	public static string transrateColor(Color color)
	{
		// Each channel is scaled to 0–255 and truncated, then written in lowercase hex and padded
		// to two digits. Alpha is dropped. For example Color(1, 0.5, 0) gives 255, 127 and 0,
		// which is "ff7f00".
		string red = System.Convert.ToString((int)(color.r * 255), 16);
		string green = System.Convert.ToString((int)(color.g * 255), 16);
		string blue = System.Convert.ToString((int)(color.b * 255), 16);
		if (red.Length < 2) red = "0" + red;
		if (green.Length < 2) green = "0" + green;
		if (blue.Length < 2) blue = "0" + blue;
		return red + green + blue;
	}

	/// <summary>
	/// 左上が原点に対する0,0から見た位置変換
	/// </summary>
	public static float alignX(float x)
	{
		// Converts a top-left pixel x, with y growing downward, to a centred x with y growing
		// upward. With the design size, (0,0) becomes (-400, 640) and (800,1280) becomes (400,
		// -640).
		return x - (DefaultWidth / 2f);
	}
	public static float alignY(float y)
	{
		return (DefaultHeight / 2f) - y;
	}

	/// <summary>
	/// 左上が原点に対する0,0から見た位置変換
	/// </summary>
	public static float alignX(float x, Vector3 scale)
	{
		// The same conversion, but relative to a box of size scale instead of the design screen.
		// With scale (200,100), the point (0,0) becomes (-100, 50).
		return x - (scale.x / 2f);
	}
	public static float alignY(float y, Vector3 scale)
	{
		return (scale.y / 2f) - y;
	}
	/// <summary>
	/// 左上が原点に対する0,0から見た位置変換
	/// </summary>
	public static Vector2 align(Vector2 position)
	{
		// The align overloads apply alignX and alignY per axis. The Vector3 forms pass z through
		// unchanged.
		return new Vector2(mLayout.alignX(position.x), mLayout.alignY(position.y));
	}
	public static Vector3 align(Vector3 position)
	{
		return new Vector3(mLayout.alignX(position.x), mLayout.alignY(position.y), position.z);
	}
	public static Vector2 align(Vector2 position, Vector3 scale)
	{
		return new Vector2(mLayout.alignX(position.x, scale), mLayout.alignY(position.y, scale));
	}
	public static Vector3 align(Vector3 position, Vector3 scale)
	{
		return new Vector3(mLayout.alignX(position.x, scale), mLayout.alignY(position.y, scale), position.z);
	}
	public static Vector3 depth(Vector3 position, double depth)
	{
		// Takes a double and narrows it to float. Calls that pass an int or a float resolve to the
		// float overload further down.
		return new Vector3(position.x, position.y, (float)depth);
	}
	/// <summary>
	/// 右下が原点に対する0,0から見た位置変換
	/// </summary>
	public static float RalignX(float x)
	{
		// This is the mirror of alignX for x: x = 0 becomes 400. The y conversion is the same as
		// alignY.
		return x + (DefaultWidth / 2f);
	}
	public static float RalignY(float y)
	{
		return (DefaultHeight / 2f) - y;
	}
	public static Vector3 Ralign(Vector3 position)
	{
		return new Vector3(mLayout.RalignX(position.x), mLayout.RalignY(position.y), position.z);
	}

	/// <summary>
	/// 画面積の割合計算
	/// </summary>
	public static float adjustX()
	{
		// Ratio of design units to device pixels. On a 1080-pixel-wide screen it is 800/1080,
		// about 0.741. It is recomputed from Screen on every call.
		return (float)DefaultWidth / (float)Screen.width;
	}
	public static float adjustY()
	{
		return (float)DefaultHeight / (float)Screen.height;
	}
	public static Vector3 adjust()
	{
		return new Vector3(adjustX(), adjustY(), 1f);
	}
	public static Vector3 adjust(Vector2 input)
	{
		// Maps a screen-pixel point with a bottom-left origin into design units with the y axis
		// flipped to a top-left origin. On a 1080x1920 screen, (540, 1920) maps to (400, 0). The
		// returned z is always 1.
		return new Vector3(adjustX() * input.x, DefaultHeight - (adjustY() * input.y), 1f);
	}

	/// <summary>
	/// 画面積の原点から見た位置
	/// </summary>
	public static float zeroX()
	{
		// Half the design width, and minus half the design height: 400 and -640.
		return DefaultWidth / 2f;
	}
	public static float zeroY()
	{
		return -DefaultHeight / 2f;
	}
	/// <summary>
	/// Each filter keeps one component and zeroes the other two. Normalize zeroes only z, which is
	/// how every Two-dimension design loses its depth in the setX methods below.
	/// </summary>
	public static Vector3 filterX(Vector3 position)
	{
		return new Vector3(position.x, 0f, 0f);
	}
	public static Vector3 filterY(Vector3 position)
	{
		return new Vector3(0f, position.y, 0f);
	}
	public static Vector3 filterZ(Vector3 position)
	{
		return new Vector3(0f, 0f, position.z);
	}
	public static Vector3 Normalize(Vector3 position)
	{
		return new Vector3(position.x, position.y, 0f);
	}
	public static Vector3 input()
	{
		// Scales NGUI's last touch position, in screen pixels, into design units and subtracts
		// half the design size, so the screen centre maps to (0,0) with y up. On 1080x1920, (0,0)
		// maps to (-400, -640) and (1080,1920) maps to (400, 640).
		return new Vector3(
			UICamera.lastTouchPosition.x * adjustX() - DefaultWidth / 2,
			(UICamera.lastTouchPosition.y * adjustY() - DefaultHeight / 2), 0f); 
	}
	public static Vector3 input(Vector3 input)
	{
		// Uses the vectors cached at class initialisation, so the mapping reflects the screen size
		// from that time. The input's z is ignored and the result's z is 0.
		return (input.x * adjustVX) + (input.y * adjustVY) - adjustVC;
	}
	public static float GetAngle(Vector3 p1,Vector3 p2) {
		// Atan2 of the offset gives the direction from p1 to p2 in degrees, counterclockwise from
		// +x, in the range -180 to 180. For example (0,0) to (0,1) gives 90, and (0,0) to (-1,0)
		// gives 180.
		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;
		float rad = Mathf.Atan2(dy, dx);
		return rad * Mathf.Rad2Deg;
	}
	
	#endregion
	
	#region Custom Setting

	public static float alphaTrans(int alpha)
	{
		// Neither overload clamps. The float-to-int cast truncates, so 0.5 becomes 127, not 128.
		return (float)alpha / 255f;
	}
	public static int alphaTrans(float alpha)
	{
		return (int)(alpha * 255f);
	}
	public static Color color(Color c)
	{
		return new Color(c.r, c.g, c.b, c.a);
	}
	public static Color color(Color c, int a)
	{
		// Color is a struct passed by value, so only this local copy gets the new alpha. The
		// caller's colour is unchanged.
		c.a = (float)a/255f;
		return c;
	}
	public static Color color(Color c, float a)
	{
		c.a = a;
		return c;
	}
	public static Color color(int r, int g, int b)
	{
		return mLayout.color(r, g, b, 255);
	}
	public static Color color(int r, int g, int b, int a)
	{
		return new Color((float)r/255f, (float)g/255f, (float)b/255f, (float)a/255f);
	}
	/// <summary>
	/// Here RGB are read on the 0–255 scale but alpha is taken as 0–1. Overload resolution matters:
	/// color(255,0,0,128) picks the int overload and gives alpha 0.502, while color(255,0,0,0.5f)
	/// gives 0.5.
	/// </summary>
	public static Color color(int r, int g, int b, float a)
	{
		return new Color((float)r/255f, (float)g/255f, (float)b/255f, a);
	}
	public static Vector3 scale()
	{
		// These return mutable static fields, so reassigning DefaultScale or DefaultPosition
		// changes the defaults for InitGameObject, design, setObject, setPanel and the
		// scroll-panel builders.
		return DefaultScale;
	}
	public static Vector3 position()
	{
		return DefaultPosition;
	}
	public static Vector3 position(Vector3 position, float depth)
	{
		position.z = depth;
		return position;
	}
	public static Vector3 depth(Vector3 position, float depth)
	{
		position.z = depth;
		return position;
	}

	public static Color color()
	{
		return Color.white;
	}
	public static Color color(int a)
	{
		return mLayout.color(Color.white, a);
	}
	public static Color color(float a)
	{
		return mLayout.color(Color.white, a);
	}

	public static UIWidget.Pivot	pivot()
	{
		return UIWidget.Pivot.Center;
	}
	#endregion

	#region Common Setting

	/// <summary>
	/// 共通設定
	/// </summary>
	public static mDesign design(string name)
	{
		// Every design starts at the default position and scale, white, with a centre pivot.
		// Callers adjust it afterwards.
		return new mDesign(name, string.Empty, position(), scale(), color(), pivot());
	}

	/// <summary>
	/// デザインを反映
	/// </summary>
	public static GameObject setObject(GameObject obj, mDesign design)
	{
		// The parent is set first so the local position and scale written below are relative to
		// it. When the layer is None, design.parent must be non-null because its layer is copied.
		obj.transform.parent = design.parent;

		if (design.layer == mDesign.Layer.None)
			obj.gameObject.layer = design.parent.gameObject.layer;
		else
			obj.gameObject.layer = (int)design.layer;

		// For Two-dimension designs Normalize forces z to 0. ABSOLUTE designs read positionAlign
		// and all others read position. The sprite, label, texture, 2D, panel and button builders
		// repeat this same selection.
		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				obj.transform.localPosition = Normalize(design.positionAlign);
			else
				obj.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				obj.transform.localPosition = design.positionAlign;
			else
				obj.transform.localPosition = design.position;
		}

		// isStatic is only ever switched on here. A design with isStatic false leaves whatever
		// flag the object already had.
		if (design.isStatic)
			obj.isStatic = true;
		
		obj.name				= design.name;
		obj.transform.localScale		= design.scale;
		// Here design.scale is the transform scale. Widget builders such as setSprite instead
		// treat scale as the pixel size and use relativeScale for the transform.
		obj.SetActive(design.initActive);
		return obj;
	}

	/// <summary>
	/// デザインを反映（現存オブジェクトに複製）
	/// </summary>
	public static GameObject setObject(mDesign design)
	{
		// The new child comes from mComponent.CreateObject under design.parent, and the overload
		// above then positions and names it.
		return setObject(mComponent.CreateObject(design.parent), design);
	}
	
	/// <summary>
	/// 共通設定
	/// </summary>
	public static GameObject setObject(string name, Transform parent, Vector3 position, Vector3 scale)
	{
		// The nested transform initialiser writes into the new object's own Transform in order:
		// parent, then localPosition, then localScale. The local values therefore end up relative
		// to the new parent.
		return new GameObject()
		{
			name		= name,
			transform =
			{
				parent		= parent,
				localPosition	= position,
				localScale		= scale,
			}
		};
	}
	
	/// <summary>
	/// 共通設定
	/// </summary>
	public static GameObject setObject(string name, Transform parent)
	{
		return setObject(name, parent, position(), scale());
	}

	/// <summary>
	/// デザインを反映
	/// </summary>
	public static UIPanel	setPanel(GameObject obj, mDesign design)
	{
		// This follows the same steps as setObject(obj, design). In addition, the panel takes its
		// depth from design.depth and its alpha from the design colour.
		UIPanel panel			= obj.AddComponent<UIPanel>();
		panel.transform.parent	= design.parent;
		
		if (design.layer == mDesign.Layer.None)
			obj.gameObject.layer = design.parent.gameObject.layer;
		else
			obj.gameObject.layer = (int)design.layer;

		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				panel.transform.localPosition = Normalize(design.positionAlign);
			else
				panel.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				panel.transform.localPosition = design.positionAlign;
			else
				panel.transform.localPosition = design.position;
		}
		// Only the alpha channel of design.color is used. UIPanel has no tint, so RGB are ignored.
		panel.alpha				= design.color.a;

		if (design.isStatic)
			obj.isStatic = true;
			
		panel.name				= design.name;
		panel.transform.localScale		= design.scale;
		panel.depth				= design.depth;
		obj.SetActive(design.initActive);
		return panel;
	}

	/// <summary>
	/// デザインを反映（現存オブジェクトに複製）
	/// </summary>
	public static UIPanel	setPanel(mDesign design)
	{
		return setPanel(mComponent.CreateObject(design.parent), design);
	}
	
	/// <summary>
	/// UIパネルを設定
	/// </summary>
	public static UIPanel	setPanel(GameObject obj)
	{
		UIPanel panel = obj.AddComponent<UIPanel>();
		// Depth is the negated local z, truncated toward zero. A z of -5 gives depth 5, and -2.7
		// gives 2.
		panel.depth = -(int)obj.transform.localPosition.z;
		return panel;
	}
	public static UIPanel	setPanel(GameObject obj, int depth)
	{
		UIPanel panel = obj.AddComponent<UIPanel>();
		panel.depth = depth;
		return panel;
	}
	public static UIPanel	setPanel(GameObject obj, Transform parent, int depth)
	{
		UIPanel panel = obj.AddComponent<UIPanel>();
		panel.transform.parent = parent;
		panel.transform.localPosition =	Vector3.zero;
		panel.transform.localScale =		Vector3.one;
		panel.depth = depth;
		return panel;
	}
	public static UIPanel	setPanel(GameObject obj, int depth, int alpha)
	{
		UIPanel panel	= obj.AddComponent<UIPanel>();
		panel.depth		= depth;
		panel.alpha		= mLayout.alphaTrans(alpha);
		return panel;
	}
	/// <summary>
	/// In this overload the depth is the integer part of position.z without negation. For example,
	/// z = 3 gives depth 3.
	/// </summary>
	public static UIPanel	setPanel(GameObject obj, Transform parent, Vector3 position, Vector3 scale, int alpha)
	{
		UIPanel panel	= obj.AddComponent<UIPanel>();
		obj.transform.parent			= parent;
		obj.transform.localPosition		= position;
		obj.transform.localScale		= scale;
		// The 0–255 alpha is mapped to 0–1, as in the other overloads.
		panel.alpha						= mLayout.alphaTrans(alpha);
		panel.depth						= (int)position.z;
		return panel;
	}
	
	/// <summary>
	/// オブジェクト名指定
	/// </summary>
	public static UIPanel	setPanel(string name, Transform parent, Vector3 position, Vector3 scale, int alpha)
	{
		// A fresh GameObject gets the panel with depth equal to minus z, and is then named and
		// placed. Through the depth overloads below, setPanel(name, parent, 3) ends with local z 3
		// and panel depth -3.
		UIPanel panel					= setPanel(new GameObject(), -(int)position.z, alpha);
		panel.name						= name;
		panel.transform.parent			= parent;
		panel.transform.localPosition	= position;
		panel.transform.localScale		= scale;
		return panel;
	}
	
	/// <summary>
	/// 初期設定関数
	/// </summary>
	public static UIPanel	setPanel(string name, Transform parent)
	{
		return setPanel(name, parent, position(), scale(), 255);
	}
	public static UIPanel	setPanel(string name, Transform parent, int depth)
	{
		// The depth becomes the z offset from the default position. The alpha is fully opaque,
		// since 255 maps to 1.
		return setPanel(name, parent, position() + new Vector3(0, 0, depth), scale(), 255);
	}
	public static UIPanel	setPanel(string name, Transform parent, int depth, int alpha)
	{
		return setPanel(name,	parent, position() + new Vector3(0, 0, depth), scale(), alpha);
	}

	/// <summary>
	/// クリップの設定
	/// </summary>
	public static UIPanel	setClip(UIPanel panel, UIDrawCall.Clipping clipType, Vector3 edge)
	{
		// Softness is only written for SoftClip. Other clip types leave any earlier clipSoftness
		// on the panel as it was.
		panel.clipping = clipType;
		if (UIDrawCall.Clipping.SoftClip == clipType)
			panel.clipSoftness = edge;
		return panel;
	}
	public static UIPanel	setClip(UIPanel panel, UIDrawCall.Clipping clipType)
	{
		return setClip(panel, clipType, mLayout.DefaultClip);
	}

	/// <summary>
	/// クリップ範囲の設定
	/// </summary>
	public static UIPanel	setClip(this UIPanel panel, mDesign clip, UIDrawCall.Clipping clipType, Vector3 edge)
	{
		// If the clip design is not set, the panel is returned untouched, and even the clipping
		// type stays as it was. baseClipRegion is NGUI's centre x, centre y, width and height,
		// here taken from the design's position and scale.
		if (clip.isSet())
		{
			panel.clipping			= clipType;
			if (clip.positionType == mDesign.PositionType.ABSOLUTE)
				panel.baseClipRegion	= new Vector4(clip.positionAlign.x, clip.positionAlign.y, clip.scale.x, clip.scale.y);
			else
				panel.baseClipRegion	= new Vector4(clip.position.x, clip.position.y, clip.scale.x, clip.scale.y);
			if (UIDrawCall.Clipping.SoftClip == clipType)
				panel.clipSoftness		= edge;
		}
		return panel;
	}
	public static UIPanel	setClip(UIPanel panel, mDesign clip)
	{
		return setClip(panel, clip, UIDrawCall.Clipping.SoftClip, DefaultClip);
	}
	public static UIPanel	setClip(UIPanel panel, mDesign clip, UIDrawCall.Clipping clipType)
	{
		return setClip(panel, clip, clipType, DefaultClip);
	}

	/// <summary>
	/// スプライト設定
	/// </summary>
	public static UISprite	setSprite(UISprite sprite, mDesign design)
	{
		// The atlas sprite is looked up by design.name, which also becomes the object name, so the
		// design name must match a sprite in design.atlas.
		sprite.transform.parent = design.parent;

		if (design.layer == mDesign.Layer.None)
			sprite.gameObject.layer = design.parent.gameObject.layer;
		else
			sprite.gameObject.layer = (int)design.layer;

		sprite.depth = design.depth;
		sprite.pivot = design.pivot;
		sprite.atlas = design.atlas;
		sprite.spriteName = design.name;
		sprite.name = design.name;
		sprite.color = design.color;

		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				sprite.transform.localPosition = Normalize(design.positionAlign);
			else
				sprite.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				sprite.transform.localPosition = design.positionAlign;
			else
				sprite.transform.localPosition = design.position;
		}

		if (design.isStatic)
			sprite.gameObject.isStatic = true;

		// design.scale is the pixel size of the widget, truncated to int. relativeScale is the
		// transform scale applied on top of it.
		sprite.width = (int)design.scale.x;
		sprite.height = (int)design.scale.y;
		sprite.transform.localScale = design.relativeScale;
		
		sprite.type = design.spriteType;
		sprite.transform.gameObject.SetActive(design.initActive);
		
		return sprite;
	}

	/// <summary>
	/// デザインを反映（現存オブジェクトに複製）
	/// </summary>
	public static UISprite setSprite(mDesign design)
	{
		return setSprite(mComponent.CreateObject<UISprite>(design.parent), design);
	}

	/// <summary>
	/// スプライト属性
	/// </summary>
	public static UISprite setSpriteAttribute(mLayout.SpriteType type, UISprite sprite)
	{
		return setSpriteAttribute(type, UIBasicSprite.Flip.Nothing, Vector3.zero, sprite);
	}
	public static UISprite setSpriteAttribute(mLayout.SpriteType type, UIBasicSprite.Flip flip, UISprite sprite)
	{
		return setSpriteAttribute(type, flip, Vector3.zero, sprite);
	}

	/// <summary>
	/// スプライト属性
	/// </summary>
	public static UISprite setSpriteAttribute(mLayout.SpriteType type, UIBasicSprite.Flip flip, Vector3 rotate, UISprite sprite)
	{
		// Maps SpriteType to NGUI sprite settings. None and TileTileSimple match no branch and
		// leave the current type as it was. TileTileInvisible is Advanced with an invisible centre
		// and tiled borders, and CenterEmpty is Sliced with an invisible centre.
		if (type == mLayout.SpriteType.Bar)
		{
			sprite.type = UIBasicSprite.Type.Simple;
		}
		if (type == mLayout.SpriteType.BarTile)
		{
			sprite.type = UIBasicSprite.Type.Tiled;
		}
		if (type == mLayout.SpriteType.TileTileTile)
		{
			sprite.type = UIBasicSprite.Type.Sliced;
		}
		if (type == mLayout.SpriteType.TileTileInvisible)
		{
			sprite.type = UIBasicSprite.Type.Advanced;
			sprite.centerType = UIBasicSprite.AdvancedType.Invisible;
			sprite.leftType = sprite.rightType =
			sprite.topType = sprite.bottomType = UIBasicSprite.AdvancedType.Tiled;
		}
		if (type == mLayout.SpriteType.CenterEmpty)
		{
			sprite.type = UIBasicSprite.Type.Sliced;
			sprite.centerType = UIBasicSprite.AdvancedType.Invisible;
		}
		// Flip and rotation are always written. The shorter overloads pass Flip.Nothing and a zero
		// rotation, which replaces any rotation the sprite already had.
		sprite.flip = flip;
		sprite.transform.localEulerAngles = rotate;
		
		return sprite;
	}

	/// <summary>
	/// スプライト設定
	/// </summary>
	public static SpriteRenderer	set2D(SpriteRenderer sprite, mDesign design)
	{
		// This uses Unity's own SpriteRenderer rather than NGUI. design.depth becomes the sorting
		// order, and design.scale is applied as the transform scale, not as a pixel size.
		sprite.transform.parent = design.parent;

		if (design.layer == mDesign.Layer.None)
			sprite.gameObject.layer = design.parent.gameObject.layer;
		else
			sprite.gameObject.layer = (int)design.layer;

		sprite.sortingOrder = design.depth;

		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				sprite.transform.localPosition = Normalize(design.positionAlign);
			else
				sprite.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				sprite.transform.localPosition = design.positionAlign;
			else
				sprite.transform.localPosition = design.position;
		}

		// The sprite is fetched from design.atlas2D by the design name.
		sprite.sprite = design.atlas2D.get(design.name);
		
		if (design.isStatic)
			sprite.gameObject.isStatic = true;

		sprite.name = design.name;
		sprite.color = design.color;
		sprite.transform.localScale = design.scale;
		
		sprite.transform.gameObject.SetActive(design.initActive);
		
		return sprite;
	}
	
	public static SpriteRenderer	set2D(mDesign design)
	{
		return set2D(mComponent.CreateObject<SpriteRenderer>(design.parent), design);
	}

	public static UISprite setBG(UISprite sprite, mDesign design)
	{
		sprite.transform.parent = design.parent;

		if (design.layer == mDesign.Layer.None)
			sprite.gameObject.layer = design.parent.gameObject.layer;
		else
			sprite.gameObject.layer = (int)design.layer;

		sprite.depth = design.depth;
		sprite.pivot = design.pivot;
		sprite.atlas = design.atlas;
		sprite.spriteName = design.name;
		sprite.name = design.name;
		sprite.color = design.color;

		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				sprite.transform.localPosition = Normalize(design.positionAlign);
			else
				sprite.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				sprite.transform.localPosition = design.positionAlign;
			else
				sprite.transform.localPosition = design.position;
		}

		if (design.isStatic)
			sprite.gameObject.isStatic = true;

		sprite.width = (int)design.scale.x;
		sprite.height = (int)design.scale.y;
		sprite.transform.localScale = design.relativeScale;
		
		sprite.type = design.spriteType;
		// After the same steps as setSprite, the sprite ends up Sliced with a tiled centre,
		// whatever design.spriteType held.
		sprite.centerType = UIBasicSprite.AdvancedType.Tiled;
		sprite.type = UIBasicSprite.Type.Sliced;
		
		sprite.transform.gameObject.SetActive(design.initActive);
		
		return sprite;
	}
	
	public static UISprite setBG(mDesign design)
	{
		return setBG(mComponent.CreateObject<UISprite>(design.parent), design);
	}
	
	/// <summary>
	/// テクスチャ設定
	/// </summary>
	public static MeshRenderer	set2DTexture(MeshRenderer tex, mDesign design)
	{
		tex.transform.parent = design.parent;

		if (design.layer == mDesign.Layer.None)
			tex.gameObject.layer = design.parent.gameObject.layer;
		else
			tex.gameObject.layer = (int)design.layer;
			
		// Each call builds a new quad mesh 2 local units square at z = 1, made of two triangles
		// (0,1,2) and (0,2,3) that share the diagonal from vertex 0 to vertex 2.
		Mesh mMesh = new Mesh();
		mMesh.name = "mMesh";
		mMesh.vertices = new Vector3[] {
			new Vector3(-1,  1, 1),
			new Vector3( 1,  1, 1),
			new Vector3( 1, -1, 1),
			new Vector3(-1, -1, 1),
		};
		// The UVs are a quarter turn from the vertex order: top-left gets (0,0) and top-right gets
		// (0,1). Together with the z rotation below, this fixes how the texture is oriented.
		mMesh.uv = new Vector2[] {
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0),
		};
		mMesh.triangles = new int[] {
			0, 1, 2,
			0, 2, 3,
		};
		mMesh.RecalculateNormals();
		
		MeshFilter mMesh_filter = (MeshFilter)tex.gameObject.AddComponent(typeof(MeshFilter));
		mMesh_filter.mesh = mMesh;
		
		// Reading renderer.material gives this renderer its own material instance, so the shader,
		// texture and colour set here affect only this object.
		tex.material.shader = Shader.Find("Unlit/Transparent Colored");

		tex.name = design.name;
		tex.material.mainTexture = design.texture;
		tex.material.color = design.color;
		tex.castShadows = false;
		tex.receiveShadows = false;
		
		if (design.isStatic)
			tex.gameObject.isStatic = true;
		
		// The 90° is added to the current rotation, so calling this on an already rotated object
		// accumulates. After the turn, design.scale.x stretches along the parent's y axis and
		// scale.y along its x axis, each on top of the quad's 2-unit size.
		tex.transform.localEulerAngles += new Vector3(0,0,90);
		
		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				tex.transform.localPosition = Normalize(design.positionAlign);
			else
				tex.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				tex.transform.localPosition = design.positionAlign;
			else
				tex.transform.localPosition = design.position;
		}

		tex.transform.localScale = design.scale;
		
		tex.transform.gameObject.SetActive(design.initActive);
		return tex;
	}

	/// <summary>
	/// デザインを反映（現存オブジェクトに複製）
	/// </summary>
	public static MeshRenderer	set2DTexture(mDesign design)
	{
		return set2DTexture(mComponent.CreateObject<MeshRenderer>(design.parent), design);
	}

	/// <summary>
	/// パネルバックグラウンド設定
	/// </summary>
	public static UIPanel	setPanelBackground(mBackGround bg)
	{
		// The background sprite is placed under the new panel and forced to Tiled. setBackground
		// below does the same under a plain GameObject.
		UIPanel panel = setPanel(bg.panel);
		setSprite(bg.design.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		return panel;
	}
	
	public static GameObject	setBackground(mBackGround bg)
	{
		GameObject obj = setObject(bg.panel);
		setSprite(bg.design.set(obj.transform).set(UIBasicSprite.Type.Tiled));
		return obj;
	}
	
	/// <summary>
	/// テクスチャ設定
	/// </summary>
	public static UITexture	setTexture(UITexture texture, mDesign design)
	{
		// The steps match setSprite: design.scale sets the pixel width and height, and
		// relativeScale sets the transform.
		texture.transform.parent = design.parent;

		if (design.layer == mDesign.Layer.None)
			texture.gameObject.layer = design.parent.gameObject.layer;
		else
			texture.gameObject.layer = (int)design.layer;

		texture.depth = design.depth;
		texture.pivot = design.pivot;

		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				texture.transform.localPosition = Normalize(design.positionAlign);
			else
				texture.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				texture.transform.localPosition = design.positionAlign;
			else
				texture.transform.localPosition = design.position;
		}
			
		if (design.isStatic)
			texture.gameObject.isStatic = true;
			
		texture.name = design.name;
		texture.mainTexture = design.texture;
		texture.width = (int)design.scale.x;
		texture.height = (int)design.scale.y;
		texture.transform.localScale = design.relativeScale;
		texture.color = design.color;

		texture.transform.gameObject.SetActive(design.initActive);
		return texture;
	}

	/// <summary>
	/// デザインを反映（現存オブジェクトに複製）
	/// </summary>
	public static UITexture	setTexture(mDesign design)
	{
		// Clones design.textureResource and casts the clone with as. If the clone is not a
		// UITexture, the cast gives null and setTexture fails on its first line.
		return setTexture(UnityEngine.Object.Instantiate(design.textureResource) as UITexture, design);
	}

	public static UITexture copyTexture(UITexture newResource, UITexture texture, Transform parent, Vector3 position, Vector3 scale)
	{
		// Only pivot, name, texture and pixel size are copied from texture. Depth is minus
		// position.z, the scale is reset to one, and the parent is set before the local position
		// so the position is relative to it.
		UITexture newTexture = UnityEngine.Object.Instantiate(newResource) as UITexture;
		newTexture.transform.parent = parent;
		newTexture.depth = -(int)position.z;
		newTexture.pivot = texture.pivot;
		
		newTexture.name = texture.name;
		newTexture	.mainTexture = texture.mainTexture;
		newTexture.transform.localScale = Vector3.one;
		newTexture.width = texture.width;
		newTexture.height = texture.height;
		newTexture.transform.localPosition = position;
		
		return newTexture;
	}

	public static Texture getTexture(string URI)
	{
		return mResource.Asset.getTextureURI(URI);
	}

	/// <summary>
	/// ラベル設定
	/// </summary>
	public static UILabel	setLabel(UILabel label, mDesign design)
	{
		// Like setSprite, this uses design.scale for the pixel box and relativeScale for the
		// transform. The font size comes from design.size rounded up, so 23.2 becomes 24.
		label.transform.parent = design.parent;
	
		if (design.layer == mDesign.Layer.None)
			label.gameObject.layer = design.parent.gameObject.layer;
		else
			label.gameObject.layer = (int)design.layer;

		label.depth = design.depth;
		label.pivot = design.pivot;
		label.fontSize = Mathf.CeilToInt(design.size);
		label.bitmapFont = design.font;
		label.name = design.name;
		label.color = design.color;
		label.transform.localScale = design.relativeScale;
		
		if (design.isStatic)
			label.gameObject.isStatic = true;
		label.keepCrispWhenShrunk = UILabel.Crispness.Never;
		label.text = design.text;
		
		// The overflow method from the font style is applied only when a bitmap font is set.
		if(design.font != null)
		{
			label.overflowMethod = design.fontStyle.overflow;
		}

		label.width = (int)design.scale.x;
		label.height = (int)design.scale.y;
		
		// Both the style being set and onStyle must hold. A positive maxWidth then replaces the
		// width just taken from design.scale, and a positive maxLine caps the line count. Effect
		// settings are copied only when the style is not None.
		if (design.fontStyle.isSet() && design.fontStyle.onStyle)
		{
			//センテンスがセット項目を越える場合は、調整
			if (0 < design.fontStyle.maxWidth)
			{
				label.width = design.fontStyle.maxWidth;
			}

			if (0 < design.fontStyle.maxLine)
			{
				label.maxLineCount = design.fontStyle.maxLine;
			}

			if (UILabel.Effect.None != design.fontStyle.style)
			{
				label.effectStyle = design.fontStyle.style;
				label.effectColor = design.fontStyle.styleColor;
				label.effectDistance = design.fontStyle.styleWidth;
			}
		}

		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				label.transform.localPosition = Normalize(design.positionAlign);
			else
				label.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				label.transform.localPosition = design.positionAlign;
			else
				label.transform.localPosition = design.position;
		}
		
		label.transform.gameObject.SetActive(design.initActive);

		return label;
	}

	/// <summary>
	/// デザインを反映（現存オブジェクトに複製）
	/// </summary>
	public static UILabel	setLabel(mDesign design)
	{
		return setLabel(mComponent.CreateObject<UILabel>(design.parent), design);
	}

	/// <summary>
	/// 太字ラベル設定（NGUI の [b] タグで囲む）
	/// </summary>
	public static UILabel	setLabelBold(mDesign design)
	{
		UILabel label = setLabel(design);
		// The tags are added to the label after setLabel, so design.text keeps its original
		// string.
		label.text = "[b]" + label.text + "[/b]";
		return label;
	}
	
	/// <summary>
	/// ラベルサイズを計算する関数
	/// </summary>
	public static Vector3	getLabelSize(string text, Vector3 contentsSize, int fontSize)
	{
		// Estimates a text block's size in pixels. Each line is taken as mUtil.Length(line) ×
		// fontSize / 2 wide. An empty string returns zero.
		if (text.Length < 1)
		{
			return Vector3.zero;
		}
		
		float length = 0;
		int line = 0;
		
		// Splits on the '\n' character. A trailing newline therefore adds an empty line, which
		// still counts toward the height.
		string[] lines = text.Split("\n"[0]);
		line = lines.Length;
		
		for (int i = 0; i < lines.Length; i++)
		{
			int tmp = (int)(mUtil.Length(lines[i]) * fontSize / 2f);
			// Extra wrapped lines are counted before the width is capped. With contentsSize.x 100
			// and fontSize 20, lines where mUtil.Length gives 3 and 12 are 30 and 120 wide. The
			// second adds 1 line, for 3 in total, and the result is (100, 60, 0).
			if (contentsSize.x < tmp)	line += (int)(tmp / contentsSize.x);
			if (tmp > contentsSize.x)	tmp = (int)contentsSize.x;
			if (length < tmp)			length = tmp;
		}

		// The height is the line count times the font size, with no spacing between lines.
		return new Vector3(length, line * fontSize, 0);
	}

	/// <summary>
	/// ラベルにグラデーションを加える関数
	/// </summary>
	public	static	UILabel	setLabelGradiate(Color start, Color end, UILabel label)
	{
		label.gradientTop = start;
		label.gradientBottom = end;
		label.applyGradient = true;
		return label;
	}
	
	/// <summary>
	/// ラベルの長さを調整する関数
	/// </summary>
	public	static	UILabel	setLabelWidth(mDesign design, UILabel label)
	{
		return setLabelWidth(2f, design, label, 1);
	}
	public	static	UILabel	setLabelWidth(float byteNum, mDesign design, UILabel label)
	{
		return setLabelWidth(byteNum, design, label, 1);
	}
	public	static	UILabel	setLabelWidth(mDesign design, UILabel label, float ScaleAdjust)
	{
		// The parameter named ScaleAdjust hides the static ScaleAdjust field inside this overload,
		// so the value passed in is what reaches the four-argument version.
		return setLabelWidth(2f, design, label, ScaleAdjust);
	}
	public	static	UILabel setLabelWidth(float byteNum, mDesign design, UILabel label, float scaleAdjust)
	{
		// ResizeFreely lets the label take its natural width. The transform's x scale then shrinks
		// it toward the design width, using design.fontStyle.size as the font size.
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.transform.localScale = mLayout.setLabelWidth(label.text, design.scale, design.fontStyle.size, byteNum) * scaleAdjust;
		return label;
	}
	
	/// <summary>
	/// ラベルの長さを調整困難な時に使用する
	/// </summary>
	public	static	Vector3	setLabelWidth(string text, Vector3 contentSize, int fontSize)
	{
		return setLabelWidth(text, contentSize, fontSize, 2f);
	}
	public	static	Vector3	setLabelWidth(string text, Vector3 contentSize, int fontSize, float byteNum)
	{
		// An empty string returns Vector3.one, so the label keeps its scale.
		if (text.Length < 1)	return Vector3.one;
		
		float length = 0;
		int line = 0;

		line = text.Split("\n"[0]).Length;

		for (int i = 0; i < line; i++)
		{
			int len = (int)(mUtil.Length(text.Split("\n"[0])[i]) * fontSize / byteNum);
			if (length < len) length = len;
		}

		// The ratio of available width to the longest estimated line goes through mUtil.range with
		// bounds 0 and 1. Adding one and subtracting right turns (r,0,0) into (r,1,1), so only x
		// shrinks. For example, width 200 against a 300-unit line gives a ratio of about 0.667
		// before the range call.
		return (mUtil.range(contentSize.x / length, 0f, 1f) * Vector3.right) + Vector3.one - Vector3.right;
	}

	public	static	string	setColorLabel(string text, Color color)
	{
		return text;
	}

	/// <summary>
	/// ボタン設定
	/// </summary>
	public	static	UIButton	setButton(GameObject obj, mButton button, GameObject target, bool state)
	{
		// The root object is placed from button.design, with scale as the transform scale. The
		// clickable sprite and the optional label become its children.
		obj.transform.parent				= button.design.parent;
		obj.name							= button.design.name;

		if (button.design.layer == mDesign.Layer.None)
			obj.gameObject.layer = button.design.parent.gameObject.layer;
		else
			obj.gameObject.layer = (int)button.design.layer;

		if (button.design.dimention == mDesign.Dimention.Two)
		{
			if (button.design.positionType == mDesign.PositionType.ABSOLUTE)
				obj.transform.localPosition = Normalize(button.design.positionAlign);
			else
				obj.transform.localPosition = Normalize(button.design.position);
		}
		else
		{
			if (button.design.positionType == mDesign.PositionType.ABSOLUTE)
				obj.transform.localPosition = button.design.positionAlign;
			else
				obj.transform.localPosition = button.design.position;
		}
		obj.transform.localScale			= button.design.scale;
		
		// The UIButton, its colours, the collider and the watcher components all go on this sprite
		// child, not on obj. The method returns that child's UIButton.
		UISprite button_sprite				= setSprite(button.buttonDesign.set(obj.transform));
		
		button_sprite.centerType			= UIBasicSprite.AdvancedType.Tiled;
		button_sprite.type					= UIBasicSprite.Type.Sliced;
		
		// With tweenTarget set to the sprite itself, NGUI applies the hover, pressed and disabled
		// colours to the button's own sprite.
		UIButton obj_button					= button_sprite.gameObject.AddComponent<UIButton>();
		obj_button.tweenTarget				= button_sprite.gameObject;
		
		if (button.labelDesign.isSet())
		{
			if (button.labelDesign.objectType == mDesign.ObjectType.SPRITE)
				setSprite(button.labelDesign.set(obj.transform));
			else if (button.labelDesign.objectType == mDesign.ObjectType.LABEL)
			{
				// The label's font size and design scale are read before setLabel, and then used
				// to shrink the label's x scale to fit.
				int fontsize					= button.labelDesign.fontStyle.size;
				Vector3 scale					= button.labelDesign.scale;
				
				UILabel label					= setLabel(button.labelDesign.set(obj.transform));
				label.transform.localScale		= setLabelWidth(label.text, scale, fontsize);
			}
		}

		obj_button.hover = (state) ? button.buttonDesign.color : button.buttonDesign.color;
		obj_button.pressed = button.color;
		
		// A duration of 0 makes the colour switch between states instantly. onClick takes the
		// event list itself, not a copy, so later changes to button.eventList reach the button.
		obj_button.duration					= 0f;
		obj_button.disabledColor			= button.buttonDesign.color;
		obj_button.onClick					= button.eventList;
		stateButton(obj_button, state);
		
		// The collider matches the button sprite's width and height with zero depth. If the sprite
		// object already has a BoxCollider, that one is kept unchanged.
		AddWidgetCollider(obj_button.gameObject, new Vector3(button.buttonDesign.scale.x, button.buttonDesign.scale.y, 0f));
		
		// Only the sprite child holding the UIButton is deactivated. obj itself stays active.
		if (!button.design.initActive)
			obj_button.gameObject.SetActive(button.design.initActive);
		// mWatchButton is added only when the button has active flags, and mDraggableInput only
		// when a drag panel is given.
		if (0 < button.activeFlagList.Count)
			obj_button.gameObject.AddComponent<mWatchButton>().init(obj_button, button.audioClip, button.activeFlagList, button.animeOff);
		
		if (button.dragPanel != null)
			obj_button.gameObject.AddComponent<mDraggableInput>().init(button.dragPanel);

		return obj_button;
	}

	public	static	UIButton	setButton(mButton button, GameObject target, bool state)
	{
		// The object is created without a parent, and setButton then reparents it to
		// button.design.parent.
		return setButton(mComponent.CreateObject(), button, target, state);
	}
	public	static	UIButton	setButton(GameObject obj, mButton button, GameObject target)
	{
		return setButton(obj, button, target, true);
	}
	public	static	UIButton	setButton(mButton button, GameObject target)
	{
		return setButton(button, target, true);
	}
	public	static	UIButton	setButton(GameObject obj, mButton button, bool state)
	{
		return setButton(obj, button, null, state);
	}
	public	static	UIButton	setButton(mButton button, bool state)
	{
		return setButton(button, null, state);
	}
	public	static	UIButton	setButton(GameObject obj, mButton button)
	{
		return setButton(obj, button, null, true);
	}
	public	static	UIButton	setButton(mButton button)
	{
		return setButton(button, null, true);
	}

	public	static	UIButton	stateButton(UIButton button, bool state)
	{
		if (button != null)
			button.isEnabled = state;
		return button;
	}
	public	static	UIButton[]	stateButton(UIButton[] buttons, bool state)
	{
		// Null entries are skipped. A null array throws when the foreach starts.
		foreach (UIButton buttonA in buttons)
		{
			if (buttonA != null)
				buttonA.isEnabled = state;
		}
		return buttons;
	}

	public	static	UIButton	updeateButton(UIButton button)
	{
		// AddWidgetCollider without a size reuses an existing BoxCollider unchanged, so this only
		// adds a 1x1x1 box when none exists.
		AddWidgetCollider(button.gameObject);
		return button;
	}
	
	public	static	BoxCollider	setCollider(GameObject target, mCollider collider)
	{
		// An existing BoxCollider is reused and given the new size and centre.
		BoxCollider box = AddWidgetCollider(target); 
		box.size = collider.scale;

		// ABSOLUTE aligns the position inside a box the size of collider.offset, so position (0,0)
		// with offset (200,100) gives centre (-100, 50). Otherwise the position is used directly
		// as the centre.
		if (collider.positionType == mCollider.PositionType.ABSOLUTE)
			box.center = mLayout.align(collider.position, collider.offset);
		else
			box.center = collider.position;

		return box;
	}
	public	static	void	delCollider(GameObject target)
	{
		// Only the first BoxCollider found is removed. Unity destroys it at the end of the current
		// frame, not immediately.
		GameObject.Destroy(target.GetComponent<BoxCollider>());
	}
	
	/// <summary>
	/// スライドパネル設定
	/// </summary>
	public	static	GameObject	setScrollPanel(UIPanel target, mScrollPanel scrollPanel)
	{
		// Clips target to the scroll design's area, then builds the scroll object. The collider
		// sits at the design position, with the design scale as both its size and its alignment
		// offset.
		GameObject obj = setScrollPanel(
			setClip(target, scrollPanel.design.clone, scrollPanel.clipping, scrollPanel.clipEdge),
			scrollPanel.design.clone.set(scrollPanel.design.parent),
			new mCollider(scrollPanel.design.position, scrollPanel.design.scale, scrollPanel.design.scale, mCollider.PositionType.RELATIVE)
			);
		return	obj;
	}
	public	static	GameObject	setScrollPanel(GameObject target, mScrollPanel scrollPanel)
	{
		return	setScrollPanel(setPanel(target), scrollPanel);
	}
	public	static	GameObject	setScrollPanel(mScrollPanel scrollPanel)
	{
		UIPanel panel = setPanel(scrollPanel.panelDesign.clone.set(scrollPanel.panelDesign.parent));
		return	setScrollPanel(panel, mScrollPanel.clone(scrollPanel, scrollPanel.design.clone.set(panel.transform)));
	}
	
	public	static	GameObject	setScrollPanel(UIPanel target, mDesign design, mCollider collider)
	{
		// The collider goes on the target panel's object. The returned "ScrolPanel" object is a
		// separate child of design.parent.
		if (collider.isSet())
			setCollider(target.gameObject, collider);
		
		GameObject obj = new GameObject();
		obj.AddComponent<mObject>();
		
		obj.name							= "ScrolPanel";
		obj.transform.parent				= design.parent;
		
		if (design.layer == mDesign.Layer.None)
			obj.gameObject.layer = design.parent.gameObject.layer;
		else
			obj.gameObject.layer = (int)design.layer;

		obj.transform.localScale			= mLayout.scale();
		
		// A Two-dimension design puts the object at z 0. Otherwise it keeps the design's z.
		if (design.dimention == mDesign.Dimention.Two)
			obj.transform.localPosition		= mLayout.depth(mLayout.position(), 0);
		else
			obj.transform.localPosition		= mLayout.depth(mLayout.position(), design.position.z);

		obj.SetActive(design.initActive);
		return	obj;
	}
	
	public	static	GameObject	setScrollPanel(UIPanel target, mDesign design)
	{
		return	setScrollPanel(target, design, new mCollider());
	}
	/// <summary>
	/// スライドビュー設定
	/// </summary>
	public	static	UIDragScrollView	setDragScrollView(UIPanel target, mScrollPanel scrollPanel)
	{
		UIDragScrollView view = setDragScrollView(
			setClip(target, scrollPanel.design.clone, scrollPanel.clipping, scrollPanel.clipEdge),
			scrollPanel.design.clone.set(scrollPanel.design.parent),
			new mCollider(scrollPanel.design.position, scrollPanel.design.scale, scrollPanel.design.scale, mCollider.PositionType.RELATIVE),
			scrollPanel.dragDirection,
			scrollPanel.dragAmount,
			scrollPanel.dragEffect
			);
		
		// mWatchScrollPanel is attached only when a view was built and flags are present.
		if (view != null && 0 < scrollPanel.activeFlagList.Count)
			view.gameObject.AddComponent<mWatchScrollPanel>().init(view, scrollPanel.activeFlagList, scrollPanel.animeOff);
		
		return	view;
	}

	public	static	UIDragScrollView	setDragScrollView(GameObject target, mScrollPanel scrollPanel)
	{
		return	setDragScrollView(setPanel(target), scrollPanel);
	}
	public	static	UIDragScrollView	setDragScrollView(mScrollPanel scrollPanel)
	{
		// The panel is built from panelDesign, then setClipCollider fills the screen above and
		// below it. The inner design is cloned and parented under the panel, and contents length,
		// adjust position, flags and messages are copied onto the cloned scroll panel.
		UIPanel panel = setPanel(scrollPanel.panelDesign.clone.set(scrollPanel.panelDesign.parent));
		setClipCollider(panel, scrollPanel);
		
		if (!scrollPanel.scrollBar.isSet())
		{
			return	setDragScrollView(panel, 
				mScrollPanel.clone(scrollPanel, scrollPanel.design.clone.set(panel.transform))
				.set(scrollPanel.contentsLength)
				.set(scrollPanel.adjustPosition)
				.set(scrollPanel.activeFlagList)
				.set(scrollPanel.sendMsgList)
				
			);
		}
		else
		{
			UIDragScrollView drag = setDragScrollView(panel, 
				mScrollPanel.clone(scrollPanel, scrollPanel.design.clone.set(panel.transform))
				.set(scrollPanel.contentsLength)
				.set(scrollPanel.adjustPosition)
				.set(scrollPanel.activeFlagList)
				.set(scrollPanel.sendMsgList)
				
			);
			// The scroll bar always becomes the vertical bar, whatever the drag direction, and it
			// is shown only while dragging.
			UIScrollBar scrollBar = setScrollBar(scrollPanel.scrollBar);
			drag.scrollView.verticalScrollBar = scrollBar;
			drag.scrollView.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
			
			return drag;
		}
	}
	
	public	static	UIDragScrollView	setDragScrollView(GameObject obj, UIPanel panel, mDesign design, mCollider collider, UIScrollView.Movement dragDirection, float amount, UIScrollView.DragEffect effect)
	{
		// The UIScrollView goes on the panel's object. A new "DragContent" child carries the
		// UIDragScrollView that feeds drags to it.
		UIScrollView view				= panel.gameObject.AddComponent<UIScrollView>();
		view.movement					= dragDirection;
		view.dragEffect					= effect;
		
		GameObject obj_scroll			= new GameObject();
		obj_scroll.AddComponent<mObject>();
		view.smoothDragStart 			= true;
		view.momentumAmount				= amount;
		
		UIDragScrollView view_scroll	= obj_scroll.AddComponent<UIDragScrollView>();
		view_scroll.scrollView 			= view;
		
		// The collider goes on DragContent, so touches on that area start the drag.
		if (collider.isSet())
			setCollider(view_scroll.gameObject, collider);
		
		view_scroll.name				= "DragContent";
		view_scroll.transform.parent	= panel.transform;
		view_scroll.transform.localScale	= mLayout.scale();

		if (design.dimention == mDesign.Dimention.Two)
			view_scroll.transform.localPosition = mLayout.depth(mLayout.position(), 0);
		else
			view_scroll.transform.localPosition = mLayout.depth(mLayout.position(), design.position.z);

		// The panel's whole object takes design.initActive, including the scroll view and
		// DragContent.
		panel.gameObject.SetActive(design.initActive);
		return view_scroll;
	}
	
	public	static	void	setClipCollider(UIPanel panel, mScrollPanel design)
	{
		float hight, move;
		// Adds two wide colliders beside the panel, filling the space from the scroll area's top
		// edge up to the design top and from its bottom edge down to the design bottom. Both are
		// 802 units wide. Their size comes from localScale, because AddWidgetCollider gives a
		// 1x1x1 box.
		GameObject obj					= new GameObject();
		obj.transform.parent			= panel.transform.parent;
		obj.name						= "UpperCollider";
		// The edge is measured in the space above the panel's parent: that parent's y offset is
		// added here and subtracted when the object is placed. With positionAlign.y 100, offset 0
		// and design height 400, the top edge is 300. The move is (640-300)/2 = 170, so the centre
		// is 470 and the height 340, spanning 300 to 640. The z is 0.5 less than the lower
		// collider's.
		hight							= design.panelDesign.positionAlign.y + panel.transform.parent.localPosition.y + design.design.scale.y / 2;
		move							= (mLayout.DefaultHeight / 2 - hight) / 2;
		obj.transform.localPosition		= new Vector3(0, hight + move - panel.transform.parent.localPosition.y, design.design.position.z + design.panelDesign.position.z - 0.5f);
		obj.transform.localScale		= new Vector3(mLayout.DefaultWidth + 2, mLayout.DefaultHeight / 2 - hight, 1);
		AddWidgetCollider(obj);
	
		GameObject obj2					= new GameObject();
		obj2.transform.parent			= panel.transform.parent;
		obj2.name						= "DownerCollider";
		// With the same numbers, the bottom edge is -100. The move is (640-100)/2 = 270, so the
		// centre is -370 and the height 540, spanning -640 to -100.
		hight							= design.panelDesign.positionAlign.y + panel.transform.parent.localPosition.y - design.design.scale.y / 2;
		move							= (mLayout.DefaultHeight / 2 + hight) / 2;
		obj2.transform.localPosition	= new Vector3(0, hight - move - panel.transform.parent.localPosition.y, design.design.position.z + design.panelDesign.position.z);
		obj2.transform.localScale		= new Vector3(mLayout.DefaultWidth + 2,	mLayout.DefaultHeight / 2 + hight, 1);
		AddWidgetCollider(obj2);
	}
	
	public	static	UIDragScrollView	setDragScrollView(GameObject obj, UIPanel panel, mDesign design, mCollider collider, UIScrollView.Movement dragDirection, float amount)
	{
		return	setDragScrollView(obj, panel, design, collider, dragDirection, amount, UIScrollView.DragEffect.MomentumAndSpring);
	}
	public	static	UIDragScrollView	setDragScrollView(UIPanel panel, mDesign design, mCollider collider, UIScrollView.Movement dragDirection, float amount)
	{
		return	setDragScrollView(null, panel, design, collider, dragDirection, amount, UIScrollView.DragEffect.MomentumAndSpring);
	}
	public	static	UIDragScrollView	setDragScrollView(UIPanel panel, mDesign design, mCollider collider, UIScrollView.Movement dragDirection, float amount, UIScrollView.DragEffect effect)
	{
		return	setDragScrollView(null, panel, design, collider, dragDirection, amount, effect);
	}

	public	static	UIDragScrollView	setDragScrollView(UIDragScrollView panel, int length, mScrollPanel scrollPanel, Vector3 adjustSize)//Gridの長さ補正
	{
		// Adds a UIGrid to DragContent and sizes the scroll area for length items. adjustSize is
		// first lowered by half a row height.
		UIGrid grid		= setGrid(panel, scrollPanel);
		adjustSize		-= new Vector3(0, Mathf.Abs(scrollPanel.Grid.y) / 2, 0);
		Vector3 dimension;
		if(scrollPanel.Grid.arrangement == UIGrid.Arrangement.Horizontal && scrollPanel.Grid.rowLimit > 1)
		{
			// With fewer items than rowLimit, only a single row's height counts.
			if(length<scrollPanel.Grid.rowLimit)
			{
				dimension = new Vector3(Mathf.Abs(scrollPanel.Grid.x)*(scrollPanel.Grid.rowLimit-1), Mathf.Abs(scrollPanel.Grid.y), Mathf.Abs(scrollPanel.Grid.z));
			}
			else
			{
				// With a horizontal grid of more than one column, the height is the row height
				// times the row count. For example Grid.y = 100, rowLimit = 3
				// and length = 7 gives 100 * 3 = 300.
				dimension = new Vector3(Mathf.Abs(scrollPanel.Grid.x)*(scrollPanel.Grid.rowLimit-1), Mathf.Abs(scrollPanel.Grid.y)*Mathf.CeilToInt((float)length/(float)scrollPanel.Grid.rowLimit), Mathf.Abs(scrollPanel.Grid.z));
			}
		}
		else
		{
			dimension = new Vector3(Mathf.Abs(scrollPanel.Grid.x), Mathf.Abs(scrollPanel.Grid.y), Mathf.Abs(scrollPanel.Grid.z)) * length;
		}
		// Takes the content size modulo the viewport size, halves it and subtracts adjustSize.
		// With cells (100,120,0) in a vertical grid, 5 items and a 400x300 viewport, the dimension
		// is (500,600,0) and adjustSize becomes (0,-60,0). The position is then (-100,0,0)×0.5 +
		// (0,60,0) = (-50, 60, 0).
		Vector3 position	= new Vector3(-dimension.x % scrollPanel.design.scale.x, dimension.y % scrollPanel.design.scale.y, 0) * 0.5f - adjustSize;
		panel.scrollView.transform.localPosition += position;	
		// repositionNow asks the grid to lay out its children again on its next update.
		grid.repositionNow	= true;
		// The DragContent collider grows by twice the content size. The clip region is shifted
		// against the move, so the visible window stays where it was while the content moves by
		// position.
		panel.GetComponent<BoxCollider>().size	+= dimension * 2;
		panel.scrollView.panel.baseClipRegion 	= new Vector4(panel.scrollView.panel.baseClipRegion.x - position.x, panel.scrollView.panel.baseClipRegion.y - position.y, panel.scrollView.panel.baseClipRegion.z, panel.scrollView.panel.baseClipRegion.w);
		return	panel;
	}
	public	static	UIDragScrollView	setDragScrollView(UIDragScrollView panel, int length, mScrollPanel scrollPanel)
	{
		return	setDragScrollView(panel, length, scrollPanel, Vector3.zero);
	}
	
	public	static	UIDragScrollView	setDragScrollView(UIDragScrollView panel, mScrollPanel scrollPanel, Vector3 contentsSize, Vector3 adjustSize)//Gridの長さ補正
	{
		setGrid(panel, scrollPanel, new mGrid(contentsSize));
		Vector3 dimension	= new Vector3(Mathf.Abs(contentsSize.x), Mathf.Abs(contentsSize.y), Mathf.Abs(contentsSize.z));
		Vector3 position	= new Vector3(dimension.x % scrollPanel.design.scale.x, dimension.y % scrollPanel.design.scale.y, 0) * 0.5f - adjustSize;
		panel.scrollView.transform.localPosition += position;	
		panel.GetComponent<BoxCollider>().size	+= dimension * 2;
		panel.scrollView.panel.baseClipRegion = new Vector4(panel.scrollView.panel.baseClipRegion.x - position.x, panel.scrollView.panel.baseClipRegion.y - position.y, panel.scrollView.panel.baseClipRegion.z, panel.scrollView.panel.baseClipRegion.w);
		return	panel;
	}
	public	static	UIDragScrollView	setDragScrollView(UIDragScrollView panel, mScrollPanel scrollPanel, Vector3 contentsSize)
	{
		return	setDragScrollView(panel, scrollPanel, contentsSize, Vector3.zero);
	}
	
	public	static	IEnumerator	startDragScrollView(UIDragScrollView panel, Vector3 initPosition, Vector3 initOffset, Vector4 clipRegeon)
	{
		// Waits two frames before applying the position and clip values, and one more before
		// refreshing the scroll bars. Both overloads are iterators, so nothing runs unless they
		// are started with StartCoroutine.
		yield return null;
		yield return null;
		
		panel.scrollView.transform.localPosition = initPosition;
		panel.scrollView.panel.clipOffset = initOffset;
		panel.scrollView.panel.baseClipRegion = clipRegeon;
		yield return null;
		
		panel.scrollView.UpdateScrollbars(true);
	}
	public	static	IEnumerator	startDragScrollView(UIDragScrollView panel)
	{
		// A null panel ends the coroutine at once.
		if (panel == null)
			yield break;
		
		yield return null;
		yield return null;
		
		// SetDragAmount(0,0,false) moves the view to its start. It is applied again after the
		// scroll-bar update.
		panel.scrollView.SetDragAmount(0, 0, false);
		yield return null;
		
		panel.scrollView.UpdateScrollbars(true);
		yield return null;
		
		panel.scrollView.SetDragAmount(0, 0, false);
	}

	/// <summary>
	/// スクロールバーの追加
	/// </summary>
	public	static	UIScrollBar setScrollBar(GameObject obj, mScrollBar scrollBar)
	{
		// The bar object is parented and placed like the other builders. It gets two Sliced sprite
		// children, a foreground and a background, both sized to scrollBar.width and
		// scrollBar.height.
		UIScrollBar sBar					= obj.AddComponent<UIScrollBar>();
		sBar.name							= scrollBar.design.name;
		sBar.transform.parent				= scrollBar.design.parent;
		sBar.transform.localScale				= Vector3.one;
		
		if (scrollBar.design.dimention == mDesign.Dimention.Two)
		{
			if (scrollBar.design.positionType == mDesign.PositionType.ABSOLUTE)
				sBar.transform.localPosition = Normalize(scrollBar.design.positionAlign);
			else
				sBar.transform.localPosition = Normalize(scrollBar.design.position);
		}
		else
		{
			if (scrollBar.design.positionType == mDesign.PositionType.ABSOLUTE)
				sBar.transform.localPosition = scrollBar.design.positionAlign;
			else
				sBar.transform.localPosition = scrollBar.design.position;
		}
		// The designs are cloned before being parented, so the sprites are built from copies of
		// fgDesign and bgDesign.
		UISprite foregroundWidget			= setSprite(scrollBar.fgDesign.clone.set(sBar.transform).set(UIBasicSprite.Type.Sliced));
		UISprite backgroundWidget			= setSprite(scrollBar.bgDesign.clone.set(sBar.transform).set(UIBasicSprite.Type.Sliced).set(false));
		backgroundWidget.width				= (int)scrollBar.width;
		backgroundWidget.height				= (int)scrollBar.height;
		foregroundWidget.width				= (int)scrollBar.width;
		foregroundWidget.height				= (int)scrollBar.height;
		sBar.foregroundWidget				= foregroundWidget;
		sBar.backgroundWidget				= backgroundWidget;
		sBar.fillDirection					= scrollBar.direction;
		sBar.alpha							= 1;
		return sBar;
	}
	public	static	UIScrollBar setScrollBar(mScrollBar scrollbar)
	{
		return setScrollBar(mComponent.CreateObject(scrollbar.design.parent), scrollbar);
	}
	
	/// <summary>
	/// スライドルールの追加
	/// </summary>
	public	static	UIGrid	setGrid(UIDragScrollView obj, mScrollPanel design, mGrid grid)
	{
		// Copies the cell size, arrangement and per-line limit from grid and turns on smooth
		// animation. The mScrollPanel argument is not read here.
		UIGrid view				= obj.gameObject.AddComponent<UIGrid>();
		view.cellWidth			= grid.x;
		view.cellHeight			= grid.y;
		view.arrangement		= grid.arrangement;
		view.maxPerLine			= grid.rowLimit;
		view.animateSmoothly	= true;
		return	view;
	}
	public	static	UIGrid	setGrid(UIDragScrollView obj, mScrollPanel design)
	{
		return	setGrid(obj, design, design.Grid);
	}

	#endregion
	
	#region Extend Component

	/// <summary>
	/// ウィジットにコライダーをセットする場合のMethod
	/// </summary>
	public static BoxCollider AddWidgetCollider(GameObject obj, Vector3 size, Vector3 position, bool duplicate)
	{
		// A null object gives null. Unless duplicate is true, an existing BoxCollider is returned
		// as it is, without the given size or centre. With duplicate true, a further collider is
		// always added.
		if (obj == null)
			return null;
		else
		if (!duplicate)
		{
			BoxCollider col = obj.GetComponent<BoxCollider>();
			if (col != null)
				return col;
		}
		
		BoxCollider boxCollider = obj.AddComponent<BoxCollider>();
		
		boxCollider.size = size;
		boxCollider.center = position;
		boxCollider.isTrigger = false;
		
		return boxCollider;
	}
	public static BoxCollider AddWidgetCollider(GameObject obj, Vector3 size, Vector3 position)
	{
		return AddWidgetCollider(obj, size, position, false);
	}
	public static BoxCollider AddWidgetCollider(GameObject obj, Vector3 size)
	{
		return AddWidgetCollider(obj, size, Vector3.zero, false);
	}
	public static BoxCollider AddWidgetCollider(GameObject obj, Vector3 size, float depth)
	{
		// This form always reuses an existing BoxCollider. A new one is centred at (0,0,depth).
		if (obj == null)
			return null;
		else
		{
			BoxCollider col = obj.GetComponent<BoxCollider>();
			if (col != null)
				return col;
		}
		
		BoxCollider boxCollider = obj.AddComponent<BoxCollider>();
		
		boxCollider.size = size;
		boxCollider.center = new Vector3(0f, 0f, depth);
		boxCollider.isTrigger = false;
		
		return boxCollider;
	}

	public static BoxCollider AddWidgetCollider(GameObject obj)
	{
		// The unit box takes its real size from the object's transform scale, as setClipCollider
		// relies on.
		return AddWidgetCollider(obj, Vector3.one);
	}

	//アニメーションを構成
	public static UISpriteAnimation setSpriteAnimation(UISprite sprite, mDesign design, int frameRate, string prefix, bool loop)
	{
		// Depth comes from minus design.position.z, not from design.depth. Pixel size and
		// transform scale follow setSprite.
		sprite.transform.parent = design.parent;
		sprite.depth = (int)-design.position.z;
		sprite.pivot = design.pivot;

		if (design.layer == mDesign.Layer.None)
			sprite.gameObject.layer = design.parent.gameObject.layer;
		else
			sprite.gameObject.layer = (int)design.layer;

		if (design.dimention == mDesign.Dimention.Two)
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				sprite.transform.localPosition = Normalize(design.positionAlign);
			else
				sprite.transform.localPosition = Normalize(design.position);
		}
		else
		{
			if (design.positionType == mDesign.PositionType.ABSOLUTE)
				sprite.transform.localPosition = design.positionAlign;
			else
				sprite.transform.localPosition = design.position;
		}

		sprite.atlas = design.atlas;
		// The first frame shown is the design name followed by "00", so a design named "coin"
		// starts on "coin00". The animation then uses prefix to find its frames.
		sprite.spriteName = design.name + "00";
		sprite.name = design.name;
		sprite.color = design.color;

		sprite.width = (int)design.scale.x;
		sprite.height = (int)design.scale.y;
		sprite.transform.localScale = design.relativeScale;
		
		UISpriteAnimation comp = sprite.gameObject.AddComponent<UISpriteAnimation>();
		comp.loop = loop;
		comp.namePrefix = prefix;
		comp.framesPerSecond = frameRate;
		
		sprite.transform.gameObject.SetActive(design.initActive);
		
		return comp;
	}

	public static UISpriteAnimation setSpriteAnimation(mDesign design, int frameRate, string prefix, bool loop)
	{
		return setSpriteAnimation(mComponent.CreateObject<UISprite>(design.parent), design, frameRate, prefix, loop);
	}

	public static UISpriteAnimation setSpriteAnimation(mDesign design, int frameRate, string prefix)
	{
		return setSpriteAnimation(mComponent.CreateObject<UISprite>(design.parent), design, frameRate, prefix, false);
	}

	public static UIInput setInput(UILabel label, mInput input)
	{
		// The UIInput is added to the label's own object, and the watcher and drag components join
		// it there when flags or a drag panel are present.
		UIInput inputText = label.gameObject.AddComponent<UIInput>();
		if (0 < input.activeFlagList.Count)
			inputText.gameObject.AddComponent<mWatchInput>().init(inputText, input.audioClip, input.activeFlagList, input.animeOff);
		
		if (input.dragPanel != null)
			inputText.gameObject.AddComponent<mDraggableInput>().init(input.dragPanel);

		inputText.label = label;
		// A value saved in PlayerPrefs under "Input" plus the input's name, for example
		// "Inputuser", takes priority over the label's text. Nothing is saved here.
		inputText.value = PlayerPrefs.HasKey("Input" + input.name) ? PlayerPrefs.GetString("Input" + input.name) : label.text;
		inputText.onSubmit = input.submitList;
		inputText.onChange = input.changeList;
		// The validator is assigned only when one is given. Otherwise UIInput keeps its existing
		// onValidate.
		if (input.validator != null) inputText.onValidate = input.validator;
		inputText.characterLimit = 0;
		inputText.keyboardType = input.keyType; 
		inputText.inputType = input.inputType;
		inputText.activeTextColor = input.color;
		
		// If a BoxCollider already exists, it keeps its size. The centre from
		// buttonDesign.position is applied in either case.
		BoxCollider collider = AddWidgetCollider(inputText.gameObject, new Vector3(input.buttonDesign.scale.x, input.buttonDesign.scale.y, 0f));
		collider.center = input.buttonDesign.position;

		return inputText;
	}

	public static UIInput setInput(mInput input)
	{
		// Builds the label from input.design first, then turns it into the input field.
		return setInput(setLabel(input.design), input);
	}

	#endregion

	#region Sample Asset

	/// <summary>
	/// These values are the keys of mResource.Asset.resourceTex that AlternativeImage looks up.
	/// </summary>
	public enum AlternativeImageType
	{
		None,					//No Image -> No Image
		Music,					//No MusicImage -> DownLoad Image
		Advertise,				//No AdvImage -> NetWork Image
		Folder,					//Kagami Image -> CutOut Image
		CutOut,					//AlpahMask Image -> Crop Image
		TutorialNyabe,			//MenuNyabe Image
		TutorialWonder,			//MenuWonder Image
		Chara,					//No MusicChara -> Unfind Image
		Skill,					//No Skill Image -> Unfind Image
		Item,					//No Item Image -> No Image
		Movie,					//No Movie Image -> No Image
		LargeImage,				//Yuruyuru image -> No Image
		Background,				//Background Image -> No Image
		Landground,				//Landground image -> No Image
		MenuImage,				//Menu Texture	--->	No Image
		GameBG,					//GameBackground	--->	No Image
		GameLBG,				//GameLBackground	--->	No Image
		UVAnime,				//Skill Image		--->	Gif
		Speed,					//speed image		--->	Gif
		Prizm,					//Prizm image		--->	Gif
		Shop,					//Shop image		--->	Gif
		MusicLand,				//Landscape		--->	No Image
		TowerEntLand,			//Landscape		--->	No Image	
		TowerEnt,				//Tower Enterance	--->	No Image
		TowerLand,				//Landscape		--->	No Image
		Tower,					//Tower image		--->	No Image
		Kiri,  					//Kiri image		--->	No Image
		Tuner,					//Tuner image		--->	No Image
		Fukubiki,				//Fukubiki image	--->	No Image
		ScoutMap,				//Scout Map image	--->	Gif
		ScoutTicket,			//Scout Ticket		--->	Gif
		MusicIcon,				//music icon		---> 	No Image
		GameFront,				//Game Front midium	--->	Gif
		GameFrontLand,			//Game Front larage	--->	Gif	
		Gold,					//Get Gold midium  ->-- Gif
		ColosseumLand,			// Landscape --->	No Image
		PrizmPiece,				// PrizmPiece --->	No Image
	};
	
	/// <summary>
	/// リストに存在する代替テクスチャを探し、存在しない場合はnull 
	/// </summary>
	public	static	Texture	AlternativeImage(AlternativeImageType type)
	{
		// A type with no entry in the table gives null.
		if (!mResource.Asset.resourceTex.ContainsKey(type))	return	null;
		
		return mResource.Asset.resourceTex[type];
	}
	#endregion
	#region SetUp Game Rate
	public static Texture SetUpTexture(Texture tex)
	{
		// graphicsMemorySize is in megabytes. The first MemoryAdjust pair in iteration order whose
		// key exceeds it sets the mip bias. For example, with pairs (256, 0.5) and (512, 0.25) and
		// 300 MB, 0.25 is chosen. If no key is larger, the bias is left as it was.
		int memory = SystemInfo.graphicsMemorySize;
		
		foreach (KeyValuePair<int, float> par in mResource.MemoryAdjust)
		{
			if(memory < par.Key)
			{
				tex.mipMapBias = par.Value;
				break;
			}
		}
		
		// Fastest uses point filtering. The other tiers use bilinear filtering.
		if (isFastest == Fastest.Fastest)
		{
			tex.filterMode = FilterMode.Point;
		}
		else 
		if (isFastest == Fastest.Fast)
		{
			tex.filterMode = FilterMode.Bilinear;
		}
		else 
		{
			tex.filterMode = FilterMode.Bilinear;
		}
		
		return tex;
	}

	public static Vector3 SetUpTexSize(Vector3 scale)
	{
		if (isFastest == Fastest.Fastest)
		{
			scale *= 1f;
		}
		else
		if (isFastest == Fastest.Fast)
		{
			scale *= 1f;
		}
		return scale;
	}
	
	#endregion
	
	#region SetConstView
	
	/// <summary>
	/// 現在の解像度と、システムのスペック判定を行い、ゲームサイズを設定
	/// </summary>
	public static void SetUpQuaritySetting(SceneController.LandscapeMode land, bool isLand)
	{
		// versionMajor defaults to 18 when the OS string has no "API-<digits> " part. memory
		// weights graphics memory twice and adds system memory, both in megabytes.
		int versionMajor = 18; // API 18 JellyBean, 16 ICS, 11 HoneyComb
		int memory = SystemInfo.graphicsMemorySize * 2 + SystemInfo.systemMemorySize;
		Regex reg = new Regex(@"API-(?<version>[0-9]*) ");
		Match m = reg.Match(SystemInfo.operatingSystem);
		// If the pattern matches but the digit group is empty, TryParse fails and sets
		// versionMajor to 0, which puts portrait devices in the Fastest tier.
		if(m.Success && int.TryParse(m.Groups["version"].Value, out versionMajor))
		{
			versionMajor = int.Parse(m.Groups["version"].Value);
		}
		
		Debug.Log("Android Version : " + versionMajor);
		
		// The real screen size and orientation are stored before anything changes them.
		mLayout.initialOrientation = Screen.orientation;
		int maxHeight = Screen.width;
		int minHeight = Screen.height;
		mLayout.RealScreenWidth = Screen.width;
		mLayout.RealScreenHeight = Screen.height;
		
		// After the swap, maxHeight holds the longer side and minHeight the shorter, whatever the
		// current orientation.
		if (maxHeight < minHeight)
		{
			int tmp = maxHeight;
			maxHeight = minHeight;
			minHeight = tmp;
		}
		
		if (!isLand)
		{
			Screen.orientation = ScreenOrientation.Portrait;
			// Portrait tiers depend on the CPU and API level. Two or fewer cores or API 16 and
			// below gives Fastest, API 20 and below gives Fast, and anything newer gives Normal.
			// The reference heights are 960, 1120 and 1280.
			if (SystemInfo.processorCount <= 2 || versionMajor <= 16) 
			{ 											//最低レベルの場合
				Debug.Log ("Fastest");
				isFastest = Fastest.Fastest;
				QualitySettings.SetQualityLevel(0);
				Time.fixedDeltaTime = mResource.FastestFixedUpdateStep;
				// rate comes from the screen height over the tier's reference height through
				// mUtil.low with 1. Both sides are divided by it, so a rate of 1.5 turns a
				// 1080x1920 screen into 720x1280.
				float rate = mUtil.low(Screen.height / 960f, 1f);
				UIRootWidth = mLayout.DefaultWidth;
				UIRootHeight = mLayout.DefaultHeight;
				ScreenWidth = (int)(minHeight / rate);
				ScreenHeight = (int)(maxHeight / rate);
				ScaleAdjust = rate;
				// LobiRec.SetResolution gets the same size that Screen.SetResolution applies, in
				// fullscreen at 60 Hz. The short side is used as the width in portrait.
				Kayac.Lobi.SDK.LobiRec.SetResolution((int)(minHeight / rate), (int)(maxHeight / rate));
				Screen.SetResolution((int)(minHeight / rate), (int)(maxHeight / rate), true, 60);
			}
			else
			if (versionMajor <= 20)
			{ 
				Debug.Log ("Fast");
				isFastest = Fastest.Fast;
				QualitySettings.SetQualityLevel(1);
				float rate = mUtil.low(Screen.height / 1120f, 1f);
				Time.fixedDeltaTime = mResource.FastFixedUpdateStep;
				UIRootWidth = mLayout.DefaultWidth;
				UIRootHeight = mLayout.DefaultHeight;
				ScreenWidth = (int)(minHeight / rate);
				ScreenHeight = (int)(maxHeight / rate);
				ScaleAdjust = rate;
				Kayac.Lobi.SDK.LobiRec.SetResolution((int)(minHeight / rate), (int)(maxHeight / rate));
				Screen.SetResolution((int)(minHeight / rate), (int)(maxHeight / rate), true, 60);
			}
			else               
			{
				Debug.Log ("Normal");
				isFastest = Fastest.Normal;
				QualitySettings.SetQualityLevel(2);
				float rate = mUtil.low(Screen.height / 1280f, 1f);
				Time.fixedDeltaTime = mResource.FixedUpdateStep;
				UIRootWidth = mLayout.DefaultWidth;
				UIRootHeight = mLayout.DefaultHeight;
				ScreenWidth = (int)(minHeight / rate);
				ScreenHeight = (int)(maxHeight / rate);
				ScaleAdjust = rate;
				Kayac.Lobi.SDK.LobiRec.SetResolution((int)(minHeight / rate), (int)(maxHeight / rate));
				Screen.SetResolution((int)(minHeight / rate), (int)(maxHeight / rate), true, 60);
			}
		}
		else
		{
			// Landscape tiers depend on the combined memory figure compared with
			// mResource.FastestQuality and FastQuality. The rate is taken from Screen.width, and
			// the long side becomes the width.
			Screen.orientation = ScreenOrientation.LandscapeRight;
			if (memory < mResource.FastestQuality) 
			{ 											//最低レベルの場合
				Debug.Log ("Fastest");
				isFastest = Fastest.Fastest;
				QualitySettings.SetQualityLevel(0);
				Time.fixedDeltaTime = mResource.FastestFixedUpdateStep;
				float rate = mUtil.low(Screen.width / 960f, 1f);
				UIRootWidth = mLayout.DefaultWidth;
				UIRootHeight = mLayout.DefaultHeight;
				ScreenWidth = (int)(maxHeight / rate);
				ScreenHeight = (int)(minHeight / rate);
				ScaleAdjust = rate;
				Kayac.Lobi.SDK.LobiRec.SetResolution((int)(maxHeight / rate), (int)(minHeight / rate));
				Screen.SetResolution((int)(maxHeight / rate), (int)(minHeight / rate), true, 60);
			}
			else
			if (memory < mResource.FastQuality) 
			{ 
				Debug.Log ("Fast");
				isFastest = Fastest.Fast;
				QualitySettings.SetQualityLevel(1);
				float rate = mUtil.low(Screen.width / 1120f, 1f);
				Time.fixedDeltaTime = mResource.FastFixedUpdateStep;
				UIRootWidth = mLayout.DefaultWidth;
				UIRootHeight = mLayout.DefaultHeight;
				ScreenWidth = (int)(maxHeight / rate);
				ScreenHeight = (int)(minHeight / rate);
				ScaleAdjust = rate;
				Kayac.Lobi.SDK.LobiRec.SetResolution((int)(maxHeight / rate), (int)(minHeight / rate));
				Screen.SetResolution((int)(maxHeight / rate), (int)(minHeight / rate), true, 60);
			}
			else               
			{
				Debug.Log ("Normal");
				isFastest = Fastest.Normal;
				QualitySettings.SetQualityLevel(2);
				float rate = mUtil.low(Screen.width / 1280f, 1f);
				Time.fixedDeltaTime = mResource.FixedUpdateStep;
				UIRootWidth = mLayout.DefaultWidth;
				UIRootHeight = mLayout.DefaultHeight;
				ScreenWidth = (int)(maxHeight / rate);
				ScreenHeight = (int)(minHeight / rate);
				ScaleAdjust = rate;
				Kayac.Lobi.SDK.LobiRec.SetResolution((int)(maxHeight / rate), (int)(minHeight / rate));
				Screen.SetResolution((int)(maxHeight / rate), (int)(minHeight / rate), true, 60);
			}
			
		}
	}
	#endregion

	public static void SetUpVSyncSetting()
	{
		// vSyncCount 1 syncs each frame to the display refresh. The fixed step is chosen again
		// from the tier already picked, so calling this after SetUpQuaritySetting keeps the same
		// value.
		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = Setting.Game.DefaultTargetFPS;
		if (isFastest == Fastest.Fastest)
		{
			Time.fixedDeltaTime = mResource.FastestFixedUpdateStep;
		}
		else if (isFastest == Fastest.Fast)
		{
			Time.fixedDeltaTime = mResource.FastFixedUpdateStep;
		}
		else
		{
			Time.fixedDeltaTime = mResource.FixedUpdateStep;
		}
		Time.maximumDeltaTime = Setting.Game.DefaultMaxFPS;
	}
	

	/// <summary>
	/// 文字列をBase64へ暗号化
	/// </summary>
	public static	string	String2Base64(string text)
	{
		// This is reversible Base64 encoding, not encryption. The text is first turned into UTF-16
		// little-endian bytes, so "A" becomes the bytes 41 00 and the result "QQA=".
		return	System.Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(text));
	}
	/// <summary>
	/// Base64を文字列へ解読
	/// </summary>
	public static	string	Base642String(string text)
	{
		// The input must be valid Base64, or FromBase64String throws a FormatException. The bytes
		// are decoded as UTF-16, so only output of String2Base64 round-trips to the original text.
		return	System.Text.Encoding.Unicode.GetString(System.Convert.FromBase64String(text));
	}

	#region System
	
	/// <summary>
	/// setSpriteAttribute maps these values to NGUI sprite types. None and TileTileSimple have no
	/// mapping there.
	/// </summary>
	public enum SpriteType
	{
		None = 0,
		/// <summary>
		/// 中央と、縁で別々のスプライトでなりたつ
		/// </summary>
		TileTileTile,
		/// <summary>
		/// 画像全体で、1パターン
		/// </summary>
		TileTileSimple,
		/// <summary>
		/// 中央が空洞化している
		/// </summary>
		CenterEmpty,
		/// <summary>
		/// 画像全体を横伸びさせたい時
		/// </summary>
		Bar,
		/// <summary>
		/// 画像全体を縦伸びさせたい時縦
		/// </summary>
		BarTile,
		/// <summary>
		/// 画像を引き伸ばすときの為に、縁の画像を伸ばさないようにする
		/// </summary>
		TileTileInvisible,
	};
	
	public enum LinePosition
	{
		None,
		Top,
		Bottom,
		Both
	};
	#endregion
};
