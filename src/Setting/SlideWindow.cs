/*
 * Lays out a 400-high window: a centred size-28 heading at y 75 and a score bar. The Bar class
 * stacks a number label over two Plane sprites that share the same left edge and size. All fields
 * are mutable public statics initialized before first use.
 */
using UnityEngine;

namespace Setting
{
	public static class SlideWindow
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
		
		//得点バー
		public static class Bar
		{
			/// <summary>
			/// A Center pivot at (8, -36) with width 250 spans x -117 to 133. The font is built
			/// with an outline effect in ColorSet.Mono.black at a (4, 4) offset, and the label's z
			/// of -60 is the lowest of the three bar parts.
			/// </summary>
			public static mDesign Label = new mDesign("replace", "NumFont",
			                                          new Vector3(8, -36, -60),
			                                          new Vector3(250, 48, 1),
			                                          new mFont(48, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(4, 4)),
			                                          ColorSet.Mono.f,
			                                          UIWidget.Pivot.Center,
			                                          mDesign.PositionType.RELATIVE);
	
			/// <summary>
			/// A Left pivot at x -300 with width 600 spans x -300 to 300, centred on 0.
			/// </summary>
			public static mDesign BarBG = new mDesign("Plane", "MainAtlas",
			                                          new Vector3(-300, -3, -2),
			                                          new Vector3(600, 64, 1),
			                                          Color.black,
			                                          UIWidget.Pivot.Left,
			                                          mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Starts at the same left edge and has the same 600 by 64 size as BarBG. Its z is -3
			/// against BarBG's -2, and it uses ColorSet.Mono.e where BarBG uses Color.black.
			/// Because of the Left pivot, any change to its width keeps its left end at x -300.
			/// </summary>
			public static mDesign BarFG = new mDesign("Plane", "MainAtlas",
			                                          new Vector3(-300, -3, -3),
			                                          new Vector3(600, 64, 1),
			                                          ColorSet.Mono.e,
			                                          UIWidget.Pivot.Left,
			                                          mDesign.PositionType.RELATIVE);
		}
	}
}
