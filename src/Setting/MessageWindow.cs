/*
 * Gives a 750-high window one large top-left message label, 620 by 450 from (-300, 235). Its font
 * is built with NGUI's ShrinkContent overflow mode, which shrinks long text to fit the box instead
 * of letting it spill out.
 */
using UnityEngine;

namespace Setting
{
	public static class MessageWindow
	{
		public static int Height = 750;
		
		public static mDesign Label = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3(-300, 235, -50),
		                                          new Vector3(620, 450, 1),
		                                          new mFont(36, UILabel.Overflow.ShrinkContent),
		                                          ColorSet.Mono.f,
		                                          UIWidget.Pivot.TopLeft,
		                                          mDesign.PositionType.RELATIVE);
	}
}
