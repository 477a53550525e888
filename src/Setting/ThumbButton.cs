/*
 * Layout constants for a thumbnail button: a module Design, images for portrait, landscape and
 * movie thumbnails, a start icon and label, normal and disabled colors, and selection overlays.
 * Depths step from -25 for images to -35 for start pieces and -45 for overlays.
 */
using UnityEngine;
using Setting;

namespace Setting {
public static class ThumbButton
{
  /** design list */
  public static mDesign Design = new mDesign(
      "ThumbButton", //name
      new Vector3(400, 640, 0), //position
      mDesign.PositionType.ABSOLUTE
      );

  /// <summary>
  /// Portrait size 400 by 640; ImageLand swaps the two sides.
  /// </summary>
  public static mDesign Image = new mDesign(
      "Thumb", //name
      new Vector3(0, 0, -25), //position
      new Vector3(400, 640, 1), //size
      mLayout.color()); //color

  public static mDesign ImageLand = new mDesign(
      "Thumb", //name
      new Vector3(0, 0, -25), //position
      new Vector3(640, 400, 1), //size
      mLayout.color()); //color

  /// <summary>
  /// 400 by 300, with no landscape twin.
  /// </summary>
  public static mDesign Movie = new mDesign(
      "Thumb", //name
      new Vector3(0, 0, -25), //position
      new Vector3(400, 300, 1), //size
      mLayout.color()); //color

  /* gacha exexute button */
  public static mDesign StartIcon = new mDesign(
      "PlayStart", //name
      "MainAtlas",
      new Vector3(0, 50, -35), //position
      new Vector3(220, 220, 1), //size
      mLayout.color()); //color

  /// <summary>
  /// A plain name string, not a design; the code that reads it decides how it is applied.
  /// </summary>
  public static string StartIconLight = "PlayStartLight";

  /// <summary>
  /// Movie variant of StartIcon: 160 instead of 220, centred at y = 0 instead of 50.
  /// </summary>
  public static Vector3 StartIconMovieScale = new Vector3(160, 160, 1);
  public static Vector3 StartIconMoviePosition = new Vector3(0, 0, -35);

  /// <summary>
  /// Reuses the PlayStart name, 155 units below the icon's y = 50.
  /// </summary>
  public static mDesign StartLabel = new mDesign(
      "PlayStart", //name
      "MainAtlas",
      new Vector3(0, -105, -35), //position
      new Vector3(376, 80, 1), //size
      mLayout.color()); //color

  public static string StartLabelLight = "Light";

  public static Color NormalBGColor = mLayout.color();
  public static Color NormalFGColor = mLayout.color();
  public static Color NormalFGColorWhite = ColorSet.Mono.f;

  /// <summary>
  /// Disabled colors use Mono.b at full alpha behind and Mono.c in front.
  /// </summary>
  public static Color DisabledBGColor = mLayout.color(ColorSet.Mono.b, 1f);
  public static Color DisabledFGColor = ColorSet.Mono.c;

  /** design select */
  public static mDesign Select = new mDesign(
      "Plane",
      "MainAtlas",
      new Vector3(0, 0, -45), //position
      new Vector3(400, 640, 1), //size
      mLayout.color(ColorSet.Blue.c, 0.5f), //color
      UIWidget.Pivot.Center,
      mDesign.PositionType.RELATIVE);

  /// <summary>
  /// Same size as ImageLand, so this overlay matches the landscape image.
  /// </summary>
  public static mDesign SelectLand = new mDesign(
      "Plane",
      "MainAtlas",
      new Vector3(0, 0, -45), //position
      new Vector3(640, 400, 1), //size
      mLayout.color(ColorSet.Blue.c, 0.5f), //color
      UIWidget.Pivot.Center,
      mDesign.PositionType.RELATIVE);
}
}
