/*
 * Positions for a skill view: a module placed at (400, 640) and a contents node at its origin.
 */
using UnityEngine;
using Setting;

namespace Setting {
public static class SkillView
{
  /** design list */
  public static mDesign Design = new mDesign(
      "UnitViewModule", //name
      new Vector3(400, 640, 0), //position
      mDesign.PositionType.ABSOLUTE
      );

  /** design contents */
  public static mDesign Contents = new mDesign(
      "Contents", //name
      new Vector3(0, 0, 0), //position
      mDesign.PositionType.RELATIVE
      );

  /// <summary>
  /// Starting offset at (-225, -75); Grid beside it holds a 150-unit x offset.
  /// </summary>
  public static Vector3 Position = new Vector3(-225, -75, 0);
  public static Vector3 Grid = new Vector3(150, 0, 0);
}
}
