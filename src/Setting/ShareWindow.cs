/*
 * Gives a 750-high window a centred size-28 heading and a 128 by 128 LoadingIcon sprite from
 * LoadingAtlas, and scales x and y to 0.7.
 */
using UnityEngine;

namespace Setting
{
	public static class ShareWindow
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
		/// Centred at (0, -5) with z -30, the icon spans x -64 to 64 and y -69 to 59.
		/// </summary>
		public static mDesign LoadingIcon = new mDesign("LoadingIcon", "LoadingAtlas",
		                                                new Vector3(0, -5, -30),
		                                                new Vector3(128, 128, 1),
		                                                mLayout.color(),
		                                                UIWidget.Pivot.Center,
		                                                mDesign.PositionType.RELATIVE);
		/// <summary>
		/// 0.7 on x and y, with z kept at 1.
		/// </summary>
		public static Vector3 Scale = new Vector3(0.7f,0.7f,1);
	}
}
