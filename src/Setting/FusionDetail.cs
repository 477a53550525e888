/*
 * Holds layout values for the fusion detail screen. An absolutely placed root sits over three
 * groups: Detail, with tinted backgrounds, icons, slot positions, scales and a material grid;
 * Subject, for the titles; and Main, with experience and success bars and a skill grid. Every
 * value is a public static field fixed by its initializer, and each nested static class runs its
 * own initializer on first use, apart from the outer class. Several pairs mirror each other around
 * x 0, such as the base and tuner backgrounds at -202 and 202 and the subject titles at -320 and
 * 320. Moving one side leaves its partner where it was.
 */
namespace Setting
{
	using UnityEngine;
	using Pal = ColorSet;

	/// <summary>
	/// The root Design is the only entry in this file with ABSOLUTE; every other mDesign here
	/// passes RELATIVE. Its x of 400 matches Control.Portrate.Design.
	/// </summary>
	public static class FusionDetail
	{
		// 基本デザイン.
		public static mDesign Design = new mDesign("FusionDetailModule",
		                                           new Vector3(400.0f, 640.0f, 0.0f),
		                                           mDesign.PositionType.ABSOLUTE);

		// 各ページ.
		public static class Detail
		{
			/// <summary>
			/// BackgroundBase and BackgroundTuner share a second vector and z 5 and mirror on x at
			/// -202 and 202. Their tints differ only in palette family, Red.a against Yellow.a,
			/// each passed to mLayout.color with 0.2.
			/// </summary>
			public static mDesign BackgroundBase = new mDesign("Plane",
			                                                   "MainAtlas",
			                                                   new Vector3(-202.0f, -85.0f, 5.0f),
			                                                   new Vector3(405.0f, 180.0f, 1.0f),
			                                                   mLayout.color(Pal.Red.a, 0.2f),
			                                                   UIWidget.Pivot.Center,
			                                                   mDesign.PositionType.RELATIVE);

			/// <summary>
			/// Keeps y -85 and z 5 in step with BackgroundBase; changing one without the other
			/// breaks the pair.
			/// </summary>
			public static mDesign BackgroundTuner = new mDesign("Plane",
			                                                    "MainAtlas",
			                                                   new Vector3( 202.0f, -85.0f, 5.0f),
			                                                   new Vector3(405.0f, 180.0f, 1.0f),
			                                                   mLayout.color(Pal.Yellow.a, 0.2f),
			                                                   UIWidget.Pivot.Center,
			                                                   mDesign.PositionType.RELATIVE);

			/// <summary>
			/// BackgroundMaterial is centered on x, lower at y -285, with an 815 by 220 second
			/// vector. Its Blue.a tint uses the same 0.2 as the two backgrounds above.
			/// </summary>
			public static mDesign BackgroundMaterial = new mDesign("Plane",
			                                                       "MainAtlas",
			                                                       new Vector3(0.0f, -285.0f, 5.0f),
			                                                       new Vector3(815.0f, 220.0f, 1.0f),
			                                                       mLayout.color(Pal.Blue.a, 0.2f),
			                                                       UIWidget.Pivot.Center,
			                                                       mDesign.PositionType.RELATIVE);

			// Icon Settings.
			public static mDesign AddIcon = new mDesign("AddIcon",
			                                            "MainAtlas",
			                                            new Vector3(0.0f, -175.0f, 3.0f),
			                                            new Vector3(128.0f, 128.0f, 1.0f),
			                                            mLayout.color(Pal.Mono.c),
			                                            UIWidget.Pivot.Center,
			                                            mDesign.PositionType.RELATIVE);

			/// <summary>
			/// ArrowIcon's z of 4 lies between the backgrounds' 5 and AddIcon's 3. It passes
			/// Pal.Mono.f with 0.25 to mLayout.color, while AddIcon passes Pal.Mono.c alone.
			/// </summary>
			public static mDesign ArrowIcon = new mDesign("ArrowIcon",
			                                              "MainAtlas",
			                                              new Vector3(0.0f,  -95.0f, 4.0f),
			                                              new Vector3(300.0f, 96.0f, 1.0f),
			                                              mLayout.color(Pal.Mono.f, 0.25f),
			                                              UIWidget.Pivot.Center,
			                                              mDesign.PositionType.RELATIVE);

			// Position Settings.
			public static Vector3 BasePosition      = new Vector3(-205.0f, -95.0f, 0.0f);
			/// <summary>
			/// Close to mirrored but not exact: y is -95 for base and -92 for tuner, and x is ±205,
			/// not the ±202 of the backgrounds.
			/// </summary>
			public static Vector3 TunerPosition     = new Vector3( 205.0f, -92.0f, 0.0f);
			/// <summary>
			/// FusionPosition sits above both slots at y 40 and is centered on x.
			/// </summary>
			public static Vector3 FusionPosition    = new Vector3(   0.0f,  40.0f, 0.0f);

			// Scale Settings.
			public static Vector3 FusionScale       = new Vector3( 1.35f, 1.35f, 1.35f);
			/// <summary>
			/// The fusion scale is the larger of the two: a 100 value times 1.35 gives 135, and
			/// times 1.15 gives 115.
			/// </summary>
			public static Vector3 BaseScale         = new Vector3( 1.15f, 1.15f, 1.15f);

			// Position Settings.
			public static Vector3 MaterialBasePosition  = new Vector3(-300.0f, -300.0f, 0.0f);
			/// <summary>
			/// Each step from MaterialBasePosition by MaterialGridXPosition adds 150 to x. Ten
			/// positions, indices 0 to 9 to match MaterialGridCount, run from x -300 to 1050.
			/// </summary>
			public static Vector3 MaterialGridXPosition = new Vector3( 150.0f,    0.0f, 0.0f);
			/// <summary>
			/// All components are zero, so adding it leaves y at -300 for every step.
			/// </summary>
			public static Vector3 MaterialGridYPosition = new Vector3(   0.0f,    0.0f, 0.0f);

			// Grids Settings.
			public static int MaterialGridCount = 10;

			// Subject (Title) Settings.
			public static class Subject
			{
				// Structures.
				public static mDesign Design = new mDesign("FusionDetailTitle",
				                                           new Vector3(0.0f, 0.0f, 0.0f),
				                                           mDesign.PositionType.RELATIVE);

				/// <summary>
				/// TitleBG and Title share the origin. Title's z of -60 is below TitleBG's -45, and
				/// Title's second vector is 200 wide against the background's 150.
				/// </summary>
				public static mDesign TitleBG = new mDesign("WindowFrame01",
				                                            "MainAtlas",
				                                            new Vector3(0.0f, 0.0f, -45.0f),
				                                            new Vector3(150.0f, 45.0f, 1.0f),
				                                            mLayout.color(),
				                                            UIWidget.Pivot.Center,
				                                            mDesign.PositionType.RELATIVE);

				public static mDesign Title = new mDesign("replace",
				                                          "MainFont",
				                                          new Vector3(0.0f, 0.0f, -60.0f),
				                                          new Vector3(200.0f, 45.0f, 1.0f),
				                                          new mFont(24),
				                                          Pal.Mono.f,
				                                          UIWidget.Pivot.Center,
				                                          mDesign.PositionType.RELATIVE);

				// Position Settings.
				public static Vector3 BasePosition      = new Vector3(-320.0f, 20.0f, 0.0f);
				/// <summary>
				/// The base and tuner title positions mirror at x -320 and 320 with the same y of
				/// 20.
				/// </summary>
				public static Vector3 TunerPosition     = new Vector3( 320.0f, 20.0f, 0.0f);
				/// <summary>
				/// MaterialPosition keeps the base title's x of -320 and drops to y -215.
				/// </summary>
				public static Vector3 MaterialPosition  = new Vector3(-320.0f, -215.0f, 0.0f);
				/// <summary>
				/// Holds the same zero vector as Subject.Design.
				/// </summary>
				public static Vector3 FusionPosition    = new Vector3(   0.0f, 0.0f, 0.0f);
			}
		}

		// main set.
		public static class Main
		{
			// Structures.
			public static mDesign Design = new mDesign("Main",
			                                           new Vector3(-225.0f, -125.0f, 0.0f),
			                                           mDesign.PositionType.RELATIVE);

			/// <summary>
			/// Main.Design sits at (-225, -125). Background draws "Frame03", the same sprite
			/// CharactorIcon's EditFrame uses, and calls mLayout.color() with no arguments.
			/// </summary>
			public static mDesign Background = new mDesign("Frame03",
			                                                   "MainAtlas",
			                                                   new Vector3(0.0f, 0.0f, 0.0f),
			                                                   new Vector3(800.0f, 200.0f, 1.0f),
			                                                   mLayout.color(),
			                                                   UIWidget.Pivot.Center,
			                                                   mDesign.PositionType.RELATIVE);

			/// <summary>
			/// Select sits at z -45 over the background at 0. It passes the same Pal.Green.c that
			/// Success.BarColorMax holds, with 0.5, to mLayout.color.
			/// </summary>
			public static mDesign Select = new mDesign("Frame03Light",
			                                                   "MainAtlas",
			                                                   new Vector3(0.0f, 0.0f, -45.0f),
			                                                   new Vector3(740.0f, 140.0f, 1.0f),
			                                                   mLayout.color(Pal.Green.c, 0.5f),
			                                                   UIWidget.Pivot.Center,
			                                                   mDesign.PositionType.RELATIVE);

			// for Exp.
			public static class Exp
			{
				/// <summary>
				/// Subject has a Left pivot at x -328 and Label a Right pivot at x 195, both in
				/// Pal.Mono.b. Label uses "NumFont" at size 39, while Subject uses "MainFont" at
				/// 32.
				/// </summary>
				public static mDesign Subject = new mDesign("replace",
				                                            "MainFont",
				                                            new Vector3(-328.0f, -40.0f, -55.0f),
				                                            new Vector3(250.0f, 32.0f, 1.0f),
				                                            new mFont(32),
				                                            Pal.Mono.b,
				                                            UIWidget.Pivot.Left,
				                                            mDesign.PositionType.RELATIVE);

				public static mDesign Label = new mDesign("replace",
				                                          "NumFont",
				                                          new Vector3(195.0f, -45.0f, -60.0f),
				                                          new Vector3(200.0f, 39.0f, 1.0f),
				                                          new mFont(39),
				                                          Pal.Mono.b,
				                                          UIWidget.Pivot.Right,
				                                          mDesign.PositionType.RELATIVE);

				/// <summary>
				/// BarBG and BarFG share their position, second vector and Left pivot. They differ
				/// only in z, -1 and -2, and in color: white at 0.5 through mLayout.color against a
				/// plain Pal.Mono.b.
				/// </summary>
				public static mDesign BarBG = new mDesign("Plane",
				                                              "MainAtlas",
				                                              new Vector3(-140.0f, 13.0f, -1.0f),
				                                              new Vector3(280.0f, 25.0f, 1.0f),
				                                              mLayout.color(Color.white, 0.5f),
				                                              UIWidget.Pivot.Left,
				                                              mDesign.PositionType.RELATIVE);

				/// <summary>
				/// BarFG's Pal.Mono.b is passed directly, not through mLayout.color as BarBG's
				/// color is.
				/// </summary>
				public static mDesign BarFG = new mDesign("Plane",
				                                              "MainAtlas",
				                                              new Vector3(-140.0f, 13.0f, -2.0f),
				                                              new Vector3(280.0f, 25.0f, 1.0f),
				                                              Pal.Mono.b,
				                                              UIWidget.Pivot.Left,
				                                              mDesign.PositionType.RELATIVE);
			}

			// for Success.
			public static class Success
			{
				/// <summary>
				/// Success.Design moves its group to z -1 and leaves x and y at 0.
				/// </summary>
				public static mDesign Design = new mDesign("Success",
				                                           new Vector3(0.0f, 0.0f, -1.0f),
				                                           mDesign.PositionType.RELATIVE);

				/// <summary>
				/// Title uses size 30 in a 350 by 45 second vector, left-pivoted at x -327, one
				/// unit right of the success bars' -326.
				/// </summary>
				public static mDesign Title = new mDesign("replace",
				                                          "MainFont",
				                                          new Vector3(-327.0f, 45.0f, -55.0f),
				                                          new Vector3(350.0f, 45.0f, 1.0f),
				                                          new mFont(30),
				                                          Pal.Mono.b,
				                                          UIWidget.Pivot.Left,
				                                          mDesign.PositionType.RELATIVE);

				/// <summary>
				/// The success bars repeat the Exp pair's structure at x -326 with a 518 by 39
				/// second vector, but BarBG is Color.black and BarFG is Pal.Mono.d.
				/// </summary>
				public static mDesign BarBG = new mDesign("Plane",
				                                          "MainAtlas",
				                                          new Vector3(-326.0f, 10.0f, -1.0f),
				                                          new Vector3(518.0f, 39.0f, 1.0f),
				                                          Color.black,
				                                          UIWidget.Pivot.Left,
				                                          mDesign.PositionType.RELATIVE);

				/// <summary>
				/// BarFG's z of -2 is one below BarBG's -1, the same ordering the Exp bars use.
				/// </summary>
				public static mDesign BarFG = new mDesign("Plane",
				                                          "MainAtlas",
				                                          new Vector3(-326.0f, 10.0f, -2.0f),
				                                          new Vector3(518.0f, 39.0f, 1.0f),
				                                          Pal.Mono.d,
				                                          UIWidget.Pivot.Left,
				                                          mDesign.PositionType.RELATIVE);

				/// <summary>
				/// BarColorMax is a separate Color from BarFG's Pal.Mono.d; it holds Pal.Green.c.
				/// </summary>
				public static Color BarColorMax = Pal.Green.c;

				/// <summary>
				/// Label uses "NumFont" at size 64 with a 3 by 3 Pal.Mono.black outline and
				/// ResizeFreely overflow. Its Right pivot at x 185 is ten units left of the Exp
				/// label's 195.
				/// </summary>
				public static mDesign Label = new mDesign("replace",
				                                          "NumFont",
				                                          new Vector3(185.0f, 20.0f, -60.0f),
				                                          new Vector3(200.0f, 64.0f, 1.0f),
				                                          new mFont(64,
				                                                    UILabel.Effect.Outline,
				                                                    Pal.Mono.black,
				                                                    new Vector2(3.0f, 3.0f),
				                                                    UILabel.Overflow.ResizeFreely),
				                                          mLayout.color(),
				                                          UIWidget.Pivot.Right,
				                                          mDesign.PositionType.RELATIVE);
			}

			// for LvUpSelected
			public static class SkillList
			{
				/// <summary>
				/// SkillList.Design's x of 225 is equal and opposite to Main.Design's -225.
				/// </summary>
				public static mDesign Design = new mDesign("Skill",
				                                           new Vector3(225.0f, -315.0f, 0.0f),
				                                           mDesign.PositionType.RELATIVE);

				/// <summary>
				/// Start point of the skill grid, before any GridX or GridY step is added.
				/// </summary>
				public static Vector3 Position = new Vector3(-200.0f, 150.0f, 0.0f);
				/// <summary>
				/// Each GridX step adds 150 on x. For example, column 2 from Position gives x -200
				/// + 2·150 = 100.
				/// </summary>
				public static Vector3 GridX = new Vector3(150.0f, 0.0f, 0.0f);
				/// <summary>
				/// Each GridY step subtracts 140 on y. For example, row 1 gives y 150 - 140 = 10,
				/// so column 2, row 1 lands at (100, 10).
				/// </summary>
				public static Vector3 GridY = new Vector3(0.0f, -140.0f, 0.0f);
			}
		}
	}
}
