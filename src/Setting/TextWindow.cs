/*
 * Gives a 400-high window one centred size-28 heading at y 75, the same heading that SlideWindow
 * uses but without a bar below it.
 */
using UnityEngine;

namespace Setting
{
	public static class TextWindow
	{
		public static int Height = 400;
		
		public static mDesign Infomation = new mDesign("replace",
		                                               "MainFont",
		                                               new Vector3(0, 75, -55),
		                                               new Vector3(560, 28, 1),
		                                               new mFont(28),
		                                               ColorSet.Mono.e,
		                                               UIWidget.Pivot.Center,
		                                               mDesign.PositionType.RELATIVE);
		
		
	}
}
