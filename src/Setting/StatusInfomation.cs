/*
 * Layout constants for a status panel, in two parallel sets. Portrate and Landscape each give a
 * module Design plus Prizm, Gold and Stamina subclasses with matching member names. Each mDesign
 * bundles a name or sprite, an atlas or font, a position, a size, a color and a pivot. The bare
 * Vector3 fields hold offsets only. Every field is a mutable public static, so a write anywhere
 * changes the value for all later readers.
 */
using UnityEngine;
using Setting;

namespace Setting {
public static class StatusInfomation {
  /// <summary>
  /// Held as an int with no unit here; the code that runs the count decides how 350 is read.
  /// </summary>
  public static int CountAnimationTime = 350;

  /// <summary>
  /// Portrait set: its module sits at y = 643 - 150 = 493, relative to its parent.
  /// </summary>
  public static class Portrate
  {
    /* design*/
    public static mDesign Design = new mDesign(
        "StatusModule", //name
        new Vector3(0, 643-150, 0), //position
        mDesign.PositionType.RELATIVE
        );

    /// <summary>
    /// Offset only; x = -310 lies left of the gauge track, which starts at -221.
    /// </summary>
    public static Vector3 StatusIconPosition = new Vector3(-310, 0, 0);

    /** design horizontal Line*/
    public static mDesign Line01 = new mDesign(
        "Plane",
        "MainAtlas", //atlas
        new Vector3(90, -10, -2), //position
        new Vector3(620, 4, 1), //size
        ColorSet.Mono.c, //color
        UIWidget.Pivot.Center
        );

    /** design vertical Line 1 */
    public static mDesign Line02 = new mDesign(
        "LineDot",
        "MainAtlas",
        new Vector3(120, -55, -2), //position
        new Vector3(4, 80, 1), //size
        ColorSet.Mono.c, //color
        UIWidget.Pivot.Center
        );

    #region prizm
    /// <summary>
    /// Prizm and Gold mirror each other: icons at x = 172 and -172 on y = -52, with labels seven
    /// units lower at y = -59.
    /// </summary>
    public static class Prizm {
      /// <summary>
      /// Centred 64-unit icon spanning x 140 to 204, right of the dotted divider at x = 120.
      /// </summary>
      public static mDesign Icon = new mDesign(
          "Prizm",
          "MainAtlas", //atlas
          new Vector3(172, -52, -1), //position
          new Vector3(64, 64, 1), //size
          mLayout.color()); //color

      /// <summary>
      /// Right pivot fixes the right edge at x = 390, the same edge as Stamina.MaxLabel and
      /// Stamina.Timer. ResizeFreely lets the label widen, so 150 is only its starting width.
      /// </summary>
      public static mDesign Label = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(390, -59, -60), //position
          new Vector3(150, 48, 1), //size
          new mFont(48,
          UILabel.Overflow.ResizeFreely
          ), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Right
          );
    }
    #endregion
    public static class Gold
    {
      /// <summary>
      /// Mirror of Prizm.Icon, spanning x -204 to -140.
      /// </summary>
      public static mDesign Icon = new mDesign(
        "Gold",
        "MainAtlas",
        new Vector3(-172, -52, -1), //position
        new Vector3(64, 64, 1), //size
        mLayout.color());

      /// <summary>
      /// A right edge at 100 with a width of 235 gives a starting span of -135 to 100, left of the
      /// divider at x = 120.
      /// </summary>
      public static mDesign Label = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(100, -59, -60), //position
          new Vector3(235, 48, 1), //size
          new mFont(48,
          UILabel.Overflow.ResizeFreely
          ), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Right
          );
    }

    /// <summary>
    /// Gauge pieces share y = 69 and a height of 42 and are left-pivoted, so each x is a left edge.
    /// </summary>
    public static class Stamina {
      /// <summary>
      /// Track spans x -221 to 399, matching Line01's span of 90 ± 310 = -220 to 400 within one
      /// unit.
      /// </summary>
      public static mDesign GageBG = new mDesign(
          "Plane",
          "MainAtlas",
          new Vector3(-221, 69, -1), //position
          new Vector3(620, 42, 1), //size
          ColorSet.Mono.black, UIWidget.Pivot.Left);

      /// <summary>
      /// Starts at -71 = -221 + 150, where GageFGMinus ends, and 150 + 470 = 620 fills the track;
      /// changing one width alone leaves a gap or an overlap.
      /// </summary>
      public static mDesign GageFG = new mDesign(
          "StaminaBar",
          "MainAtlas",
          new Vector3(-71, 69, -2), //position
          new Vector3(470, 42, 1), //size
          mLayout.color(), UIWidget.Pivot.Left);

      /// <summary>
      /// Shares the track's left edge; z = -2 puts the fills on a different layer from the track at
      /// -1.
      /// </summary>
      public static mDesign GageFGMinus = new mDesign(
          "MinusStaminaBar",
          "MainAtlas",
          new Vector3(-221, 69, -2), //position
          new Vector3(150, 42, 1), //size
          mLayout.color(), UIWidget.Pivot.Left);

      /// <summary>
      /// Left-pivoted text at y = 67, inside the 42-high band around y = 69.
      /// </summary>
      public static mDesign StatusDown = new mDesign(
          "replace", "MainFont", //FONT
          new Vector3(-45, 67, -55), //position
          new Vector3(400, 32, 1), //size
          new mFont(32,
          UILabel.Overflow.ResizeFreely
          ), //size
          ColorSet.Mono.f, // color
          UIWidget.Pivot.Left
          );

      /// <summary>
      /// Left edge at -212, nine units inside the track, on the y = 23 row shared with Label and
      /// MinusPosition.
      /// </summary>
      public static mDesign Subject = new mDesign(
           "replace", "NumFont", //FONT
           new Vector3(-212, 23, -60), //position
          new Vector3(112, 32, 1), //size
          new mFont(32,
          UILabel.Overflow.ResizeFreely
          ), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Left
          );

      /// <summary>
      /// Centred at x = 268, so its width of 48 spans 244 to 292, between Label's right edge at 246
      /// and MaxLabel's starting left edge at 290.
      /// </summary>
      public static mDesign Sep = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3 (268, 10, -60), //position
          new Vector3(48, 48, 1), //size
          new mFont(48), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Center
          );

      /// <summary>
      /// x = 250 - 4 = 246 is the right edge of the large 100-size number, which widens leftward,
      /// away from Sep.
      /// </summary>
      public static mDesign Label = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(250 - 4, 23, -60), //position
          new Vector3(210, 100, 1), //size
          new mFont(100, UILabel.Effect.Outline8, ColorSet.Mono.black,
            new Vector2(6, 6),
            UILabel.Overflow.ResizeFreely
            ), //size
          mLayout.color(), // color
          UIWidget.Pivot.Right
          );

      /// <summary>
      /// Starting span 290 to 390, right-aligned on the same edge as Timer.
      /// </summary>
      public static mDesign MaxLabel = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(390, 10, -60), //position
          new Vector3(100, 48, 1), //size
          new mFont(48, 
              UILabel.Overflow.ResizeFreely
              ), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Right
          );

      /// <summary>
      /// Same row as Timer (y 113 against 110), but it ends at x = 200, before the timer's starting
      /// left edge at 390 - 185 = 205.
      /// </summary>
      public static mDesign TimerSubject = new mDesign(
          "replace", "MainFont", //FONT
          new Vector3(200, 113, -60), //position
          new Vector3(160, 32, 1), //size
          new mFont(32), //size
          ColorSet.Mono.c, // color
          UIWidget.Pivot.Right
          );

      /// <summary>
      /// At its starting width of 185 it spans 205 to 390.
      /// </summary>
      public static mDesign Timer = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(390, 110, -60), //position
          new Vector3(185, 36, 1), //size
          new mFont(36), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Right
          );
      /// <summary>
      /// Offset on the y = 23 row; z is 0 here but -60 in the Landscape copy.
      /// </summary>
      public static Vector3 MinusPosition = new Vector3(330, 23, 0f);
    }
  }
  /// <summary>
  /// Landscape set: the module sits at x = -458 + 142 = -316 and y = -185. Every right- or
  /// top-right-pivoted label here uses x = 155, so they line up in one column.
  /// </summary>
  public static class Landscape
  {
    /* design*/
    public static mDesign Design = new mDesign(
        "StatusModule", //name
        new Vector3(-458 + 142,-185,0), mDesign.PositionType.RELATIVE); //position

    /// <summary>
    /// Centred 360 by 450 frame spanning x -170 to 190 and y -225 to 225.
    /// </summary>
    public static mDesign Background = new mDesign(
        "Frame03",
        "MainAtlas", //atlas
        new Vector3(10, 0, -1), //position
        new Vector3(360, 450, 1), //size
        mLayout.color()); //color

    /// <summary>
    /// Offset only, on Line03's row at y = 120 and left of that line's span of 9.5 to 158.5.
    /// </summary>
    public static Vector3 StatusIconPosition = new Vector3(-65, 120, 0);

    /** design horizontal Line*/
    public static mDesign Line01 = new mDesign(
        "Plane",
        "MainAtlas", //atlas
        new Vector3(10, -68, -3), //position
        new Vector3(298, 4, 1), //size
        ColorSet.Mono.c, //color
        UIWidget.Pivot.Center
        );

    /** design vertical Line 1 */
    public static mDesign Line02 = new mDesign(
        "LineDot",
        "MainAtlas",
        new Vector3(14, -134, -3), //position
        new Vector3(4, 298, 1), //size
        ColorSet.Mono.c, //color
        UIWidget.Pivot.Center
        );

    /** design horizontal Line 2 */
    public static mDesign Line03 = new mDesign(
        "Plane",
        "MainAtlas", //atlas
        new Vector3(84, 120, -3), //position
        new Vector3(149, 4, 1), //size
        ColorSet.Mono.c, //color
        UIWidget.Pivot.Center
        );

    /// <summary>
    /// Top-right corner at (155, 185), 40 units below the frame's top edge.
    /// </summary>
    public static mDesign UserLabel = new mDesign(
        "replace", "MainFont", //FONT
        new Vector3(155, 185, -55), //position
        new Vector3(145, 64, 1), //size
        new mFont(32), //size
        ColorSet.Mono.black, // color
        UIWidget.Pivot.TopRight
        );

    #region prizm
    /// <summary>
    /// Icons at x = -100 and labels ending at 155; the Gold row sits 64 below the Prizm row.
    /// </summary>
    public static class Prizm {
      /// <summary>
      /// Centred 64-unit icon spanning x -132 to -68.
      /// </summary>
      public static mDesign Icon = new mDesign(
          "Prizm",
          "MainAtlas", //atlas
          new Vector3(-100, -102, -2), //position
          new Vector3(64, 64, 1), //size
          mLayout.color()); //color

      /// <summary>
      /// Starting span -45 to 155, widening leftward from the fixed right edge.
      /// </summary>
      public static mDesign Label = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(155, -109, -60), //position
          new Vector3(200, 48, 1), //size
          new mFont(48,
          UILabel.Overflow.ResizeFreely
          ), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Right
          );
    }
    #endregion
    public static class Gold
    {
      /// <summary>
      /// At -102 - 64 = -166, so the two 64-unit icons touch edge to edge.
      /// </summary>
      public static mDesign Icon = new mDesign(
        "Gold",
        "MainAtlas", //atlas
        new Vector3(-100, -166, -2), //position
        new Vector3(64, 64, 1), //size
        mLayout.color()); //color

      /// <summary>
      /// Nine units below its icon's centre, where Prizm's label sits seven below.
      /// </summary>
      public static mDesign Label = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(155, -175, -60), //position
          new Vector3(200, 48, 1), //size
          new mFont(48,
          UILabel.Overflow.ResizeFreely
          ), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Right
          );
    }

    /// <summary>
    /// Same tiling as the portrait gauge at a smaller scale: track from -139 to 159, minus fill
    /// from -139 to -69, main fill from -69 to 159.
    /// </summary>
    public static class Stamina {
      /// <summary>
      /// Width 298 matches Line01's span of 10 ± 149 = -139 to 159.
      /// </summary>
      public static mDesign GageBG = new mDesign(
          "Plane",
          "MainAtlas",
          new Vector3(-139, 25, -2), //position
          new Vector3(298, 42, 1), //size
          ColorSet.Mono.black, UIWidget.Pivot.Left);

      /// <summary>
      /// -69 = -139 + 70 and 70 + 228 = 298, so the two fills cover the track with no gap.
      /// </summary>
      public static mDesign GageFG = new mDesign(
          "StaminaBar",
          "MainAtlas",
          new Vector3(-69, 25, -3), //position
          new Vector3(228, 42, 1), //size
          mLayout.color(), UIWidget.Pivot.Left);

      /// <summary>
      /// Its width of 70 sets where GageFG must begin.
      /// </summary>
      public static mDesign GageFGMinus = new mDesign(
          "MinusStaminaBar",
          "MainAtlas",
          new Vector3(-139, 25, -3), //position
          new Vector3(70, 42, 1), //size
          mLayout.color(), UIWidget.Pivot.Left);

      /// <summary>
      /// y = 22 lies inside the 42-high band around y = 25.
      /// </summary>
      public static mDesign StatusDown = new mDesign(
          "replace", "MainFont", //FONT
          new Vector3(-5, 22, -60), //position
          new Vector3(300, 26, 1), //size
          new mFont(26,
          UILabel.Overflow.ResizeFreely
          ), //size
          ColorSet.Mono.f, // color
          UIWidget.Pivot.Left
          );

      /// <summary>
      /// Left edge at -136, three units inside the track, on a row below the bar at y = -30.
      /// </summary>
      public static mDesign Subject = new mDesign(
           "replace", "NumFont", //FONT
           new Vector3(-136, -30, -60), //position
          new Vector3(100, 26, 1), //size
          new mFont(26,
          UILabel.Overflow.ResizeFreely
          ), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Left
          );

      /// <summary>
      /// Sep and MaxLabel share a row at y = -52 below Label, not beside it; Sep spans x 27 to 63.
      /// </summary>
      public static mDesign Sep = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3 (45, -52, -60), //position
          new Vector3(36, 36, 1), //size
          new mFont(36), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Center
          );

      /// <summary>
      /// Right edge 155 at y = -8, above the Sep and MaxLabel row.
      /// </summary>
      public static mDesign Label = new mDesign(
         "replace", "NumFont", //FONT
         new Vector3(155, -8, -60), //position
         new Vector3(172, 76, 1), //size
         new mFont(76, UILabel.Effect.Outline8, ColorSet.Mono.black,
           new Vector2(5, 5),
           UILabel.Overflow.ResizeFreely
           ), //size
         mLayout.color(), // color
         UIWidget.Pivot.Right
          );

      /// <summary>
      /// Starting span 75 to 155, just right of Sep's edge at 63.
      /// </summary>
      public static mDesign MaxLabel = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(155, -52, -60), //position
          new Vector3(80, 36, 1), //size
          new mFont(36,
              UILabel.Overflow.ResizeFreely
              ), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Right
          );

      /// <summary>
      /// Stacked above Timer (y 90 against 56) in the 155 column, where the portrait set places
      /// them side by side.
      /// </summary>
      public static mDesign TimerSubject = new mDesign(
          "replace", "MainFont", //FONT
          new Vector3(155, 90, -60), //position
          new Vector3(160, 27, 1), //size
          new mFont(25), //size
          ColorSet.Mono.c, // color
          UIWidget.Pivot.Right
          );

      public static mDesign Timer = new mDesign(
          "replace", "NumFont", //FONT
          new Vector3(155, 56, -60), //position
          new Vector3(150, 30, 1), //size
          new mFont(28), //size
          ColorSet.Mono.black, // color
          UIWidget.Pivot.Right
          );

      /// <summary>
      /// z = -60 here, the labels' depth, against 0 in the portrait copy.
      /// </summary>
      public static Vector3 MinusPosition = new Vector3(115, -45, -60f);
    }
  }
}
}
