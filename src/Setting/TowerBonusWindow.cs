/*
 * Lays out a 500-high bonus window: a top-left message label and two rows, Login and Support. Each
 * row has a yellow left-anchored subject, a Gold icon and a yellow right-anchored number. The two
 * rows are 50 apart and differ in icon position and size. Each nested class is a separate static
 * class whose fields are initialized before its own first use.
 */
using UnityEngine;

namespace Setting
{
	public static class TowerBonusWindow
	{
		public static int Height = 500;
		
		/// <summary>
		/// Top-left at (-285, 105), 570 wide and 180 high, so the box spans x -285 to 285 and y 105
		/// to -75.
		/// </summary>
		public static mDesign Label = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3(-285, 105, -50),
		                                          new Vector3(570, 180, 1),
		                                          new mFont(36),
		                                          ColorSet.Mono.f,
		                                          UIWidget.Pivot.TopLeft,
		                                          mDesign.PositionType.RELATIVE);
		
		//ログイン
		public static class Login
		{
			/// <summary>
			/// Subject text starts empty. Its Left pivot at x -285 with width 450 ends it at x 165.
			/// </summary>
			public static mDesign Subject = new mDesign(string.Empty, "MainFont",
			                                            new Vector3(-285, -30, -55),
			                                            new Vector3(450, 36, 0),
			                                            new mFont(36),
			                                            ColorSet.Yellow.b,
			                                            UIWidget.Pivot.Left,
			                                            mDesign.PositionType.RELATIVE);
			/// <summary>
			/// This icon is 56 by 56 and centred at x -20, so it spans x -48 to 8. The Support icon
			/// is 64 by 64 at x 50.
			/// </summary>
			public static mDesign Icon = new mDesign("Gold", "MainAtlas",
			                                         new Vector3(-20, -25, -2),
			                                         new Vector3(56, 56, 1),
			                                         mLayout.color(),
			                                         UIWidget.Pivot.Center,
			                                         mDesign.PositionType.RELATIVE);
			/// <summary>
			/// A Right pivot at x 260 right-aligns the number, 2 units below the subject's y of
			/// -30.
			/// </summary>
			public static mDesign Label = new mDesign(string.Empty, "NumFont",
			                                          new Vector3(260, -32, -60),
			                                          new Vector3(300, 48, 0),
			                                          new mFont(48),
			                                          ColorSet.Yellow.b,
			                                          UIWidget.Pivot.Right,
			                                          mDesign.PositionType.RELATIVE);
			
		}
		
		//補助
		public static class Support
		{
			/// <summary>
			/// 50 below the Login subject, at y -80, with the same x, size, font and colour.
			/// </summary>
			public static mDesign Subject = new mDesign(string.Empty, "MainFont",
			                                            new Vector3(-285, -80, -55),
			                                            new Vector3(450, 36, 0),
			                                            new mFont(36),
			                                            ColorSet.Yellow.b,
			                                            UIWidget.Pivot.Left,
			                                            mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Centred at (50, -75), 5 above the subject's -80, spanning x 18 to 82.
			/// </summary>
			public static mDesign Icon = new mDesign("Gold", "MainAtlas",
			                                         new Vector3(50, -75, -2),
			                                         new Vector3(64, 64, 1),
			                                         mLayout.color(),
			                                         UIWidget.Pivot.Center,
			                                         mDesign.PositionType.RELATIVE);
			
			
			/// <summary>
			/// Matches the Login label except for its y of -82, so both numbers share the right
			/// edge at x 260.
			/// </summary>
			public static mDesign Label = new mDesign(string.Empty, "NumFont",
			                                          new Vector3(260, -82, -60),
			                                          new Vector3(300, 48, 0),
			                                          new mFont(48),
			                                          ColorSet.Yellow.b,
			                                          UIWidget.Pivot.Right,
			                                          mDesign.PositionType.RELATIVE);
		}
	}
}
