/*
 * Lays out a 500-high payment window: a top-left message label and, below it, one Prizm row in
 * which a red subject text is followed by a red number label.
 */
using UnityEngine;

namespace Setting
{
	public static class PayPrizmWindow
	{
		public static int Height = 500;
		
		/// <summary>
		/// Top-left at y 105 with height 180, so the label's bottom is at y -75.
		/// </summary>
		public static mDesign Label = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3(-285, 105, -50),
		                                          new Vector3(570, 180, 1),
		                                          new mFont(36),
		                                          ColorSet.Mono.f,
		                                          UIWidget.Pivot.TopLeft,
		                                          mDesign.PositionType.RELATIVE);
		
		public static class Prizm
		{
			/// <summary>
			/// The Left pivot at x -285 and the width of 225 end the subject at x -60.
			/// </summary>
			public static mDesign Subject = new mDesign(string.Empty, "MainFont",
			                                            new Vector3(-285, -70, -55),
			                                            new Vector3(225, 36, 0),
			                                            new mFont(36),
			                                            ColorSet.Red.c,
			                                            UIWidget.Pivot.Left,
			                                            mDesign.PositionType.RELATIVE);
			
			/// <summary>
			/// Also Left-pivoted, starting at x 0, so the number reads left to right after the
			/// subject. It sits 2 units lower, at y -72, and uses the larger size-48 NumFont.
			/// </summary>
			public static mDesign Label = new mDesign(string.Empty, "NumFont",
			                                          new Vector3(0, -72, -60),
			                                          new Vector3(300, 48, 0),
			                                          new mFont(48),
			                                          ColorSet.Red.c,
			                                          UIWidget.Pivot.Left,
			                                          mDesign.PositionType.RELATIVE);	
		}
	}
}
