using UnityEngine;

using Setting;

namespace Setting {
/// <summary>
/// Layout constants for the unit list; the root is placed at an absolute position and every other
/// entry below is positioned relative to it.
/// </summary>
public static class ScoutList
{
  /** design list */
  public static mDesign Design = new mDesign(
      "UnitListModule", //name
      new Vector3(400, 640, 6), //position
      mDesign.PositionType.ABSOLUTE);

  /// <summary>
  /// Z of 2 puts the frame behind the thumb and labels, whose z values are lower.
  /// </summary>
  public static mDesign Background = new mDesign(
      "Frame01", /*name*/ "MainAtlas", //atlas
      new Vector3(0, 0, 2), //position
      new Vector3(600, 500, 1), //size
      mLayout.color(ColorSet.Mono.f, 0.65f), //color
      UIWidget.Pivot.Center, //pivot
      mDesign.PositionType.RELATIVE
      );

  /// <summary>
  /// The sprite name "replace" is a placeholder overwritten at runtime, so no atlas is given.
  /// </summary>
  public static mDesign Thumb  = new mDesign(
      "replace", //name. need not atlas
      new Vector3(-100, 20, 1), //position
      new Vector3(450, 650, 1), //size
      mLayout.color(), //color
      UIWidget.Pivot.Center, //pivot
      mDesign.PositionType.RELATIVE
      );

  /* 複数ユニットを並べる時の距離 */
  public static Vector3 Grid = new Vector3(800, 0, 0);

  /// <summary>
  /// Pivot Right makes the text grow leftwards from x = 280, so longer titles stay inside the
  /// 600-wide background.
  /// </summary>
  public static mDesign Title = new mDesign(
      "replace", "MainFont", //font
      new Vector3(280, 100, -55), //position
      new Vector3(560, 140, 1), //size
      new mFont(
        100, //size
        UILabel.Effect.Outline8,
        ColorSet.Mono.black,
        new Vector2(6, 6), //effect distance
        UILabel.Overflow.ResizeFreely //overflow
        ),
      ColorSet.Mono.f, //color
      UIWidget.Pivot.Right, //pivot
      mDesign.PositionType.RELATIVE
      );

  /// <summary>
  /// Same right-aligned layout as Title at half the font size, sitting 70 units lower.
  /// </summary>
  public static mDesign Label = new mDesign(
      "replace", "MainFont", //font
      new Vector3(280, 30, -55), //position
      new Vector3(560, 140, 1), //size
      new mFont(
        56, //size
        UILabel.Effect.Outline8,
        ColorSet.Mono.black,
        new Vector2(3, 3), //effect distance
        UILabel.Overflow.ResizeFreely //overflow
        ),
      ColorSet.Mono.f, //color
      UIWidget.Pivot.Right, //pivot
      mDesign.PositionType.RELATIVE
      );

  /* label角度（カードと同じ分だけ回転） */
  public static Vector3 Angle = new Vector3(0, 0, 4);


  /** design left arrow*/
  public static mDesign LeftArrow = new mDesign(
      "Triangle",
      "MainAtlas",
      new Vector3(-370, 50, -65), //position
      new Vector3(80, 80, 1), //size
      mLayout.color(0.75f), //color
      UIWidget.Pivot.Center,
      mDesign.PositionType.RELATIVE
      );

  /** design right arrow*/
  public static mDesign RightArrow = new mDesign(
      "Triangle",
      "MainAtlas",
      new Vector3(370, 50, -65), //position
      new Vector3(80, 80, 1), //size
      mLayout.color(0.75f), //color
      UIWidget.Pivot.Center,
      mDesign.PositionType.RELATIVE
      );

  /// <summary>
  /// Arrow tint while pressed; LeftMoveX and RightMoveX are equal and opposite so one step each way
  /// returns to the start.
  /// </summary>
  public static Color ClickArrowColor = mLayout.color(ColorSet.Blue.c, 0.95f);
  /* 左に動かすときのx移動値 */
  public static int LeftMoveX = -300;
  /* 右に動かすときのx移動値 */
  public static int RightMoveX = 300;
  /* 自動再生の再生時間 */
  public static float AutoPlayTime = 4f;

  /** design select  */
  public static mDesign Select = new mDesign(
      "Frame01",
      "MainAtlas",
      new Vector3(0, 0, -45), //position
      new Vector3(0, 0, 0), //size
      mLayout.color(ColorSet.Blue.c, 0.5f), //color
      UIWidget.Pivot.Center,
      mDesign.PositionType.RELATIVE);
}
}
