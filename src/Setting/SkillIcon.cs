using UnityEngine;
using Setting;

namespace Setting {
/// <summary>
/// Layout constants for a skill icon; z values order the layers, with lower values drawn in front
/// (Fav at -70 above Add at -30 above Icon at -35).
/// </summary>
public static class SkillIcon
{
  /** design list */
  public static mDesign Design = new mDesign(
      "SkillIcon", //name
      new Vector3(0, 0, 0), //position
      mDesign.PositionType.RELATIVE
      );

  /// <summary>
  /// Sprite name "replace" is set at runtime; a 112 icon sits inside the 128 frame, leaving an
  /// 8-unit border on each side.
  /// </summary>
  public static mDesign Icon = new mDesign(
      "replace", //name
      new Vector3(0, 0, -35), //position
      new Vector3(112, 112, 0), //size
      mLayout.color()); //color

  /** design add */
  public static mDesign Add = new mDesign(
      "AddIcon", "MainAtlas", //atlas
      new Vector3(35, 35, -30), //position
      new Vector3(64, 64, 0), //size
      ColorSet.Mono.f); //color

  /** design fav */
  public static mDesign Fav = new mDesign(
      "FavIcon", "MainAtlas", //atlas
      new Vector3(35, 35, -70), //position
      new Vector3(45, 45, 0), //size
      ColorSet.Yellow.b); //color

  /** design frame */
  public static mDesign Frame = new mDesign(
      "SkillFrame", //name
      "MainAtlas", //atlas
      new Vector3(0, 0, -25), //position
      new Vector3(128, 128, 0), //size
      ColorSet.Mono.c); //color

  /** design edit frame */
  public static Vector3 EditScale = new Vector3(150, 150, 1f);
  /// <summary>
  /// Leader width is the normal 150 plus 515 extra for the leader's name and line column.
  /// </summary>
  public static Vector3 EditScaleLeader = new Vector3(150 + 515, 150, 1f);
  /// <summary>
  /// EditFrame sits at z -3, behind the icon layers, so the edit frame does not cover the icon.
  /// </summary>
  public static mDesign EditFrame = new mDesign(
      "SkillFrame", //name
      "MainAtlas", //atlas
      new Vector3(0, 0, -3), //position
      new Vector3(128, 128, 0), //size
      mLayout.color()); //color

  /** design leader label */
  public static mDesign LeaderLabel = new mDesign(
      "replace", "MainFont", //FONT
      new Vector3(0, 53, -55), //position
      new Vector3(128, 52, 1), //size
      new mFont(26), //size
      ColorSet.Mono.a, // color
      UIWidget.Pivot.Center
      );

  /** design dummy bg*/
  public static mDesign Dummy = new mDesign(
      "Plane",
      "MainAtlas",
      new Vector3(0, 0, 0), //position
      new Vector3(180, 180, 0), //size
      mLayout.color(0), //color
      UIWidget.Pivot.Center,
      mDesign.PositionType.RELATIVE
      );

  /// <summary>
  /// Bottom-right pivot anchors the rank number to the icon's lower right corner whatever its
  /// width.
  /// </summary>
  public static mDesign Rank = new mDesign(
      "replace", "MainFont", //FONT
      new Vector3(55, -63, -55), //position
      new Vector3(90, 90, 1), //size
      new mFont(42,
        UILabel.Effect.Outline,
        ColorSet.Mono.black,
        new Vector2(3, 3)
        ),
      ColorSet.Mono.f, // color
      UIWidget.Pivot.BottomRight
      );

  /// <summary>
  /// Translucent blue highlight drawn over the 128 frame at z -45, in front of the icon.
  /// </summary>
  public static mDesign Select = new mDesign(
      "Frame01",
      "MainAtlas",
      new Vector3(0, 0, -45), //position
      new Vector3(128, 128, 1), //size
      mLayout.color(ColorSet.Blue.c, 0.5f), //color
      UIWidget.Pivot.Center,
      mDesign.PositionType.RELATIVE);

  /// <summary>
  /// Greys applied together to the icon, effect and background when a skill is disabled.
  /// </summary>
  public static Color DisableColor = mLayout.color(ColorSet.Mono.b, 1f);
  public static Color DisableEffectColor = mLayout.color(ColorSet.Mono.c, 1f);
  public static Color DisableBGColor = mLayout.color(ColorSet.Mono.a, 1f);

  /// <summary>
  /// Extra parts shown only for the leader slot; x offsets extend right of the icon into the
  /// widened area.
  /// </summary>
  public static class Leader
  {
    /** design frame */
    public static mDesign Frame = new mDesign(
        "Frame03",
        "MainAtlas", //atlas
        new Vector3(160, 0, -3), //position
        new Vector3(455, 170, 0), //size
        mLayout.color()); //color

    /** design background */
    public static mDesign Background = new mDesign(
        "Frame01", //name
        "MainAtlas", //atlas
        new Vector3(0, 0, -4), //position
        new Vector3(128, 128, 0), //size
        ColorSet.Mono.c); //color

    /// <summary>
    /// Pivot Right puts the line's right end at x = 350, so it spans x 65 to 350.
    /// </summary>
    public static mDesign Line = new mDesign(
        "Plane",
        "MainAtlas",
        new Vector3(350, 25, -4), //position
        new Vector3(285, 3, 0), //size
        ColorSet.Mono.c, //color
        UIWidget.Pivot.Right
        );

    /// <summary>
    /// Title ends at x = 350 like Line and sits just above it (y 15 versus 25).
    /// </summary>
    public static mDesign Title = new mDesign(
        "replace",
        "NumFont", //FONT
        new Vector3(350, 15, -60), //position
        new Vector3(200, 28, 1), //size
        new mFont(28), //size
        ColorSet.Mono.c, // color
        UIWidget.Pivot.BottomRight
        );

    public static mDesign Label = new mDesign(
        "replace",
        "MainFont", //FONT
        new Vector3(75, 0, -55), //position
        new Vector3(450, 42, 1), //size
        new mFont(42), //size
        ColorSet.Mono.a, // color
        UIWidget.Pivot.TopLeft
        );

    /// <summary>
    /// Highlight centred at x 150 to match ColOffset, covering the icon plus the name column.
    /// </summary>
    public static mDesign Select = new mDesign(
        "Plane",
        "MainAtlas",
        new Vector3(150, 0, -45), //position
        new Vector3(420, 115, 1), //size
        mLayout.color(ColorSet.Blue.c, 0.5f), //color
        UIWidget.Pivot.Center,
        mDesign.PositionType.RELATIVE);


    /// <summary>
    /// Column offset and size used for the leader cell; 150 equals EditScale's width.
    /// </summary>
    public static Vector3 ColOffset = new Vector3(150, 0, 0);
    public static Vector3 ColSize = new Vector3(430, 128, 1);
  }

  /// <summary>
  /// Option badge placed 45 units above its parent.
  /// </summary>
  public static class Option
  {
    /* branch from leader */
    public static mDesign Design = new mDesign(
        "Option", //name
        new Vector3(0, 45, 0), //position
        mDesign.PositionType.RELATIVE);

    /** design frame */
    public static mDesign Frame = new mDesign(
        "OptionFrame02",
        "MainAtlas", //atlas
        new Vector3(0, 0, -65), //position
        new Vector3(175, 90, 1), //size
        mLayout.color()); //color

    /** design name label */
    public static mDesign Label = new mDesign(
        "replace", "MainFont", //FONT
        new Vector3(0, 0 - 1, -66), //position
        new Vector3(200, 26, 1), //size
        new mFont(26), //size
        ColorSet.Mono.a, // color
        UIWidget.Pivot.Center
        );

    /// <summary>
    /// Offset placing the name 45 units below the option badge, mirroring its +45.
    /// </summary>
    public static Vector3 NamePosition = new Vector3(0, -45, 0);

    /// <summary>
    /// Badge colours for rare and new options; RareFGColor is the text colour on the rare badge.
    /// </summary>
    public static Color RareColor = ColorSet.Yellow.b;
    public static Color NewColor = ColorSet.Green.c;
    public static Color RareFGColor = ColorSet.Mono.f;
  }
}
}
