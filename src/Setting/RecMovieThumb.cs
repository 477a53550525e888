/*
 * Lays out a 750-high window with a centred size-28 heading at y 245 and a 128 by 128 LoadingIcon
 * from LoadingAtlas near the centre, and scales it to 0.7 on x and y.
 */
using UnityEngine;

namespace Setting
{
	public static class RecMovieThumb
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
		/// Centred at (0, -5), the icon spans y -69 to 59. Its z of -30 lies between zero and the
		/// label's -55.
		/// </summary>
		public static mDesign LoadingIcon = new mDesign("LoadingIcon", "LoadingAtlas",
		                                                new Vector3(0, -5, -30),
		                                                new Vector3(128, 128, 1),
		                                                mLayout.color(),
		                                                UIWidget.Pivot.Center,
		                                                mDesign.PositionType.RELATIVE);
		
		/// <summary>
		/// Shrinks x and y to 0.7 and leaves z at 1.
		/// </summary>
		public static Vector3 Scale = new Vector3(0.7f,0.7f,1);
	}
}
