/*
 * Layout and timing for a toast message: a 700 by 80 frame with a 680 by 64 label, both centred on
 * the module.
 */
using UnityEngine;
using Setting;

namespace Setting {
public static class ToastBox
{
  /** design list */
  public static mDesign Design = new mDesign(
      "ToastBox", //name
      new Vector3(400, 1140, -705)
      );

  /// <summary>
  /// Its z is 0, while Design's position has z = -705.
  /// </summary>
  public static Vector3 LandscapePosition = new Vector3(400, 910, 0);
  public static Vector3 MoveAnimation = new Vector3(0, 20, 0);

  public static mDesign Label = new mDesign(
      "replace", "MainFont", //FONT
      new Vector3(0, 0, -60), //position
      new Vector3(680, 64, 1), //size
      new mFont(
        52, //size
        UILabel.Overflow.ResizeFreely
        ), //size
      ColorSet.Mono.f, // color
      UIWidget.Pivot.Center
      );

  public static mDesign Background = new mDesign(
      "WindowFrame01",
      "MainAtlas", //atlas
      new Vector3(0, 0, 2), //position
      new Vector3(700, 80, 1), //size
      mLayout.color(0.9f), //color
      UIWidget.Pivot.Center);

  public static int AnimationTime = 300;
  /// <summary>
  /// Created once and shared by every coroutine that yields this field.
  /// </summary>
  public static WaitForSeconds WaitTime = new WaitForSeconds(2f);
}
}
