/*
 * Describes a 620-high window with a centred size-28 heading and a 128 by 128 LoadingIcon sprite
 * from LoadingAtlas, placed just below the centre.
 */
using UnityEngine;

namespace Setting
{
	public static class MovieLinkWindow
	{
		public static int Height = 620;
		
		/// <summary>
		/// The heading y is 175 instead of the 245 used by the 750-high windows, which keeps it
		/// inside this shorter window.
		/// </summary>
		public static mDesign Label = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3(0, 175, -55),
		                                          new Vector3(560, 28, 1),
		                                          new mFont(28),
		                                          ColorSet.Mono.e,
		                                          UIWidget.Pivot.Center,
		                                          mDesign.PositionType.RELATIVE);
		
		 /// <summary>
		 /// Centred at y -5, the 128-high icon spans y -69 to 59, well below the heading at 175.
		 /// </summary>
		 public static mDesign LoadingIcon = new mDesign("LoadingIcon", "LoadingAtlas",
   		                                                new Vector3(0, -5, -30),
   		                                                new Vector3(128, 128, 1),
   		                                                mLayout.color(),
   		                                                UIWidget.Pivot.Center,
   		                                                mDesign.PositionType.RELATIVE);
	}
}
