/*
 * Gives a 750-high window a centred size-28 heading and a 128 by 128 LoadingIcon sprite from
 * LoadingAtlas just below the centre, and scales x and y to 0.7.
 */
using UnityEngine;

namespace Setting
{
	public static class ReviewWindow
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
		/// The icon's 128 by 128 box centred at y -5 covers y -69 to 59, about 176 units below the
		/// heading.
		/// </summary>
		public static mDesign LoadingIcon = new mDesign("LoadingIcon", "LoadingAtlas",
		                                                new Vector3(0, -5, -30),
		                                                new Vector3(128, 128, 1),
		                                                mLayout.color(),
		                                                UIWidget.Pivot.Center,
		                                                mDesign.PositionType.RELATIVE);
		
		/// <summary>
		/// The z of 1 leaves depth unscaled while x and y shrink to 0.7.
		/// </summary>
		public static Vector3 Scale = new Vector3(0.7f,0.7f,1);
	}
}
