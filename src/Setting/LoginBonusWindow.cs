/*
 * Lays out a 600-high reward window: a top-left message label, then three rows named Login,
 * LoginPrizm and Support. Each row has a left-anchored subject text, a centred 64 by 64 icon and a
 * right-anchored number label. The rows share x positions and sizes and differ in y, sprite and
 * number colour. Adding a row means copying one nested class and shifting each of its y values by
 * the same step. Each nested class is a separate static class whose fields are initialized before
 * its own first use.
 */
using UnityEngine;

namespace Setting
{
	public static class LoginBonusWindow
	{
		public static int Height = 600;
		
		/// <summary>
		/// Top-left at (-285, 155) with width 570 and height 180, so the box runs from x -285 to
		/// 285 and from y 155 down to -25, above the first row's y of 40.
		/// </summary>
		public static mDesign Label = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3(-285, 155, -50),
		                                          new Vector3(570, 180, 1),
		                                          new mFont(36),
		                                          ColorSet.Mono.f,
		                                          UIWidget.Pivot.TopLeft,
		                                          mDesign.PositionType.RELATIVE);
		
		//ログイン
		public static class Login
		{
			/// <summary>
			/// Starts with empty text. With its Left pivot at x -285 and width 450, it ends at x
			/// 165.
			/// </summary>
			public static mDesign Subject = new mDesign(string.Empty, "MainFont",
			                                            new Vector3(-285, 40, -55),
			                                            new Vector3(450, 36, 0),
			                                            new mFont(36),
			                                            ColorSet.Mono.f,
			                                            UIWidget.Pivot.Left,
			                                            mDesign.PositionType.RELATIVE);
			/// <summary>
			/// The icon centre at y 45 is 5 above the subject's 40, and the number label sits at
			/// 38.
			/// </summary>
			public static mDesign Icon = new mDesign("Gold", "MainAtlas",
			                                         new Vector3(50, 45, -2),
			                                         new Vector3(64, 64, 1),
			                                         mLayout.color(),
			                                         UIWidget.Pivot.Center,
			                                         mDesign.PositionType.RELATIVE);
			
			/// <summary>
			/// A Right pivot at x 260 gives numbers a fixed right edge, so values of different
			/// length stay right-aligned across the rows.
			/// </summary>
			public static mDesign Label = new mDesign(string.Empty, "NumFont",
			                                          new Vector3(260, 38, -60),
			                                          new Vector3(300, 48, 0),
			                                          new mFont(48),
			                                          ColorSet.Yellow.b,
			                                          UIWidget.Pivot.Right,
			                                          mDesign.PositionType.RELATIVE);
			
		}
		//ログイン
		public static class LoginPrizm
		{
			/// <summary>
			/// Each row sits 70 below the one before: subjects at 40, -30 and -100, icons at 45,
			/// -25 and -95, labels at 38, -32 and -102.
			/// </summary>
			public static mDesign Subject = new mDesign(string.Empty, "MainFont",
			                                            new Vector3(-285, -30, -55),
			                                            new Vector3(450, 36, 0),
			                                            new mFont(36),
			                                            ColorSet.Mono.f,
			                                            UIWidget.Pivot.Left,
			                                            mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Uses the PrizmPiece sprite where the other two rows use Gold.
			/// </summary>
			public static mDesign Icon = new mDesign("PrizmPiece", "MainAtlas",
			                                         new Vector3(50, -25, -2),
			                                         new Vector3(64, 64, 1),
			                                         mLayout.color(),
			                                         UIWidget.Pivot.Center,
			                                         mDesign.PositionType.RELATIVE);
			
			/// <summary>
			/// Differs from the other rows' labels in its y and in using ColorSet.Red.c instead of
			/// ColorSet.Yellow.b.
			/// </summary>
			public static mDesign Label = new mDesign(string.Empty, "NumFont",
			                                          new Vector3(260, -32, -60),
			                                          new Vector3(300, 48, 0),
			                                          new mFont(48),
			                                          ColorSet.Red.c,
			                                          UIWidget.Pivot.Right,
			                                          mDesign.PositionType.RELATIVE);
			
		}
		
		//補助
		public static class Support
		{
			/// <summary>
			/// Same x, size and font as the Login subject, moved down 140, from 40 to -100.
			/// </summary>
			public static mDesign Subject = new mDesign(string.Empty, "MainFont",
			                                            new Vector3(-285, -100, -55),
			                                            new Vector3(450, 36, 0),
			                                            new mFont(36),
			                                            ColorSet.Mono.f,
			                                            UIWidget.Pivot.Left,
			                                            mDesign.PositionType.RELATIVE);
			public static mDesign Icon = new mDesign("Gold", "MainAtlas",
			                                         new Vector3(50, -95, -2),
			                                         new Vector3(64, 64, 1),
			                                         mLayout.color(),
			                                         UIWidget.Pivot.Center,
			                                         mDesign.PositionType.RELATIVE);
			
			
			/// <summary>
			/// Same yellow colour and right edge as the Login label.
			/// </summary>
			public static mDesign Label = new mDesign(string.Empty, "NumFont",
			                                          new Vector3(260, -102, -60),
			                                          new Vector3(300, 48, 0),
			                                          new mFont(48),
			                                          ColorSet.Yellow.b,
			                                          UIWidget.Pivot.Right,
			                                          mDesign.PositionType.RELATIVE);
		}
	}
}
