/*
 * Static layout for the tutorial overlay: window, blackout and label designs with portrait values,
 * separate landscape positions, sizes and offsets, and enum-keyed tables that place the window and
 * character. Many values are set to fit each other: label offsets are half a label width, and the
 * dark bands sit symmetric about y 640. Every value is a mutable static, so a change made at run
 * time is seen by every later reader.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Setting
{
/// <summary>
/// Worked numbers: LabelOffset's x of -335 is half of Label's 670 width and LabelOffsetLandscape's
/// -450 half of LandscapeLabelSize's 900, so adding the offset to a centre gives a TopLeft corner;
/// Tips uses -160 for its 320 width the same way. Top at y 48 and Bottom at 1232 sit 592 either
/// side of 640, and their landscape positions 250 and 1030 sit 390 either side.
/// </summary>
public static class Tutorial
{
	#region TutorialPage

	/// <summary>
	/// VRPosition and ContentsVRPosition differ by one in z (-650 and -651), near Design's -700.
	/// The WindowPostion and CharaPostion tables are read by key, and the Dictionary indexer throws
	/// KeyNotFoundException for a TutorialController enum value not listed. Landscape character x
	/// is 100 or 700 instead of 200 or 600, while bottom y stays 690 in both tables.
	/// </summary>
	public static mDesign Design = new mDesign("Tutorial", new Vector3(0, 0, -700), mDesign.PositionType.RELATIVE);

	//VR用のコンテンツポジション
	public static Vector3 VRPosition = new Vector3(0, 0, -650);

	//VR用のコンテンツポジション
	public static Vector3 ContentsVRPosition = new Vector3(0, 0, -651);

	//窓全体
	public static mDesign Background = new mDesign("WindowFrame01", "MainAtlas", new Vector3(400, 640, 1), new Vector3(740, 300, 1), ColorSet.Mono.f, UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE);
	//全面暗幕
	public static mDesign BlackOut = new mDesign("Plane", "MainAtlas", new Vector3(400, 640, 8), new Vector3(1282, 1282, 1), mLayout.color(ColorSet.Mono.black, 0.85f), UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE);

	//上暗幕
	public static mDesign Top = new mDesign("Plane", "MainAtlas", new Vector3(400, 48, 8), new Vector3(1282, 100, 1), mLayout.color(ColorSet.Mono.black, 0.85f), UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE);
	//上暗幕横モード用
	public static Vector3 TopLandscapePos = new Vector3(400, 250, 8);

	//下暗幕
	public static mDesign Bottom = new mDesign("Plane", "MainAtlas", new Vector3(400, 1232, 8), new Vector3(1282, 100, 1), mLayout.color(ColorSet.Mono.black, 0.85f), UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE);
	//下暗幕横モード用
	public static Vector3 BottomLandscapePos = new Vector3(400, 1030, 8);

	//解説文（左右文字列あり）
	public static mDesign ClickLabel = new mDesign("replace", "MainFont", new Vector3(780, 1255, -55), new Vector3(800, 80, 1), new mFont(32), ColorSet.Mono.e, UIWidget.Pivot.Right, mDesign.PositionType.ABSOLUTE);
	//解説文（左右文字列あり）横モード用
	public static Vector3 LandscapeClickLabelPos = new Vector3(1020, 270, -55);

	//解説文（左右文字列なし）
	public static mDesign Label = new mDesign("replace", "MainFont", new Vector3(400, 640, -55), new Vector3(670, 250, 1), new mFont(36), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.ABSOLUTE);
	//解説文（左右文字列なし）横モード用
	public static Vector3 LandscapeLabelSize = new Vector3(900, 185);

	//解説文（左上の小さな解説テキスト用）
	public static mDesign Tips = new mDesign("replace", "MainFont", new Vector3(-160, 72, -55), new Vector3(320, 150, 1), new mFont(30), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE);
	//解説（Tips）の背景サイズ
	public static Vector3 TipsBackgroundScale = new Vector3(400, 200);

	//丸抜き画像
	public static mDesign Circle = new mDesign("replace", new Vector3(0, 0, -10), new Vector3(200, 200, 1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE);

	//キャラクター用
	public static mDesign Chara = new mDesign("replace", new Vector3(400, 640, 5), new Vector3(450, 600, 1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE);

	//スマートフォンのチュートリアルに使われる変数
	//小さな解説スペース用ウィンドウ
	public static Vector3 MiniWindowScale = new Vector3(740, 140, 1);
	//小さな解説スペース用ウィンドウ横用
	public static Vector3 MiniWindowLandscapeScale = new Vector3(1000, 140, 1);
	//中央寄せのためのオフセット値（小ウィンドウ用）
	public static Vector3 LabelOffset = new Vector3(-335, 110, 0);
	//中央寄せのためのオフセット値（小ウィンドウ用）
	public static Vector3 LabelOffsetMini = new Vector3(-335, 34, 0);
	//中央寄せのためのオフセット値（大ウィンドウ用）
	public static Vector3 LabelOffsetLandscape = new Vector3(-450, 90, 0);
	//中央寄せのためのオフセット値（大ウィンドウ用）
	public static Vector3 LabelOffsetLandscapeMini = new Vector3(-450, 40, 0);

	//横向きで使われるスケール
	public static Vector3 LandscapeScale = new Vector3(1000, 250, 1);
	//ウィンドウの位置情報（縦）
	public static Dictionary<TutorialController.WindowPosition, Vector3> WindowPostion = new Dictionary<TutorialController.WindowPosition, Vector3>(){
		{TutorialController.WindowPosition.Top, new Vector3(400, 440, 2)},
		{TutorialController.WindowPosition.Bottom, new Vector3(400, 1020, 2)},
	};
	//ウィンドウの位置情報（横）
	public static Dictionary<TutorialController.WindowPosition, Vector3> WindowPostionLandscape = new Dictionary<TutorialController.WindowPosition, Vector3>(){
		{TutorialController.WindowPosition.Top, new Vector3(400, 580, 2)},
		{TutorialController.WindowPosition.Bottom, new Vector3(400, 890, 2)},
	};
	//キャラクターポジションの情報(タブレット・フィーチャーフォン用）
	public static Dictionary<TutorialController.CharaPosition, Vector3> CharaPostion = new Dictionary<TutorialController.CharaPosition, Vector3>(){
		{TutorialController.CharaPosition.TopLeft, new Vector3(200, 290, 5)},
		{TutorialController.CharaPosition.TopRight, new Vector3(600, 290, 5)},
		{TutorialController.CharaPosition.BottomLeft, new Vector3(200, 690, 5)},
		{TutorialController.CharaPosition.BottomRight, new Vector3(600, 690, 5)},
	};
	//キャラクターポジションの情報(スマートフォン用）
	public static Dictionary<TutorialController.CharaPosition, Vector3> CharaPostionLandscape = new Dictionary<TutorialController.CharaPosition, Vector3>(){
		{TutorialController.CharaPosition.TopLeft, new Vector3(100, 420, 5)},
		{TutorialController.CharaPosition.TopRight, new Vector3(700, 420, 5)},
		{TutorialController.CharaPosition.BottomLeft, new Vector3(100, 690, 5)},
		{TutorialController.CharaPosition.BottomRight, new Vector3(700, 690, 5)},
	};
	#endregion TutorialPage
}

}
