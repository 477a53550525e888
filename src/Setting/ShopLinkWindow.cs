/*
 * Lays out a 750-high window with a centred size-28 heading at y 245 and a 128 by 128 LoadingIcon
 * from LoadingAtlas, and scales x and y to 0.7.
 */
using UnityEngine;

namespace Setting
{
	public static class ShopLinkWindow
	{
		public static int Height = 750;
		
		public static mDesign Label = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3(0, 245, -55),
		                                          new Vector3(560, 28, 1),
		                                          new mFont(28),
		                                          ColorSet.Mono.e,
		                                          UIWidget.Pivot.Center,
		                                          mDesign.PositionType.RELATIVE);
		
		 /// <summary>
		 /// A Center pivot at (0, -5) puts the icon's edges at x -64 and 64 and at y -69 and 59.
		 /// </summary>
		 public static mDesign LoadingIcon = new mDesign("LoadingIcon", "LoadingAtlas",
   		                                                new Vector3(0, -5, -30),
   		                                                new Vector3(128, 128, 1),
   		                                                mLayout.color(),
   		                                                UIWidget.Pivot.Center,
   		                                                mDesign.PositionType.RELATIVE);
   		/// <summary>
   		/// Shrinks x and y to 0.7 and keeps z at 1.
   		/// </summary>
   		public static Vector3 Scale = new Vector3(0.7f,0.7f,1);
	}
}
