/*
 * Holds the fixed layout values for a character icon: mDesign entries built from a sprite or font
 * name, a source such as "MainAtlas", "MainFont" or "NumFont", two vectors, a color, an NGUI pivot
 * and a position type, plus loose colors, scales and vectors. Every member is a public static
 * field set by its initializer when the class is first used. The nested Option class runs its own
 * initializer separately. No field reads another field of this class, so initialization order
 * within the file does not matter. None of the fields is readonly, so an assignment anywhere
 * changes the value for every later reader.
 */
namespace Setting
{
	using UnityEngine;
	using Pal = ColorSet;

	/// <summary>
	/// Design takes only a name, a zero vector and RELATIVE, unlike the entries below that also
	/// name a sprite or font source. The z values of those entries run from -3 for EditFrame to -70
	/// for Fav, so changing one z moves that entry relative to all the others.
	/// </summary>
	public static class CharactorIcon
	{
		// Structures.
		public static mDesign Design = new mDesign("CharactorIcon",
		                                           new Vector3(0.0f, 0.0f, 0.0f),
		                                           mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Chara uses the overload with no source name. It shares its 140 by 140 second vector with
		/// Frame and its x and y with Select. Its z of -35 lies between Frame at -25 and
		/// LeaderFrame at -40.
		/// </summary>
		public static mDesign Chara = new mDesign("replace",
		                                          new Vector3(0.0f, 0.0f, -35.0f),
		                                          new Vector3(140.0f, 140.0f, 0.0f),
		                                          mLayout.color(),
		                                          UIWidget.Pivot.Center,
		                                          mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Fav is the only icon entry offset from the center, at 45 on both x and y. It has the
		/// most negative z of these entries, -70, and its color is Pal.Yellow.b, the same value
		/// LeaderLabel uses.
		/// </summary>
		public static mDesign Fav = new mDesign("FavIcon",
		                                         "MainAtlas",
		                                         new Vector3(45.0f, 45.0f, -70.0f),
		                                         new Vector3(45.0f, 45.0f, 0.0f),
		                                         Pal.Yellow.b,
		                                         UIWidget.Pivot.Center,
		                                         mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Lock and Replace take identical arguments apart from the sprite name. Editing the
		/// vectors or color of one leaves the other unchanged.
		/// </summary>
		public static mDesign Lock = new mDesign("LockIcon",
		                                         "MainAtlas",
		                                         new Vector3(0.0f, 0.0f, -30.0f),
		                                         new Vector3(96.0f, 96.0f, 0.0f),
		                                         mLayout.color(),
		                                         UIWidget.Pivot.Center,
		                                         mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Same vectors, pivot and mLayout.color() call as Lock; only "ReplaceIcon" differs.
		/// </summary>
		public static mDesign Replace = new mDesign("ReplaceIcon",
		                                            "MainAtlas",
		                                            new Vector3(0.0f, 0.0f, -30.0f),
		                                            new Vector3(96.0f, 96.0f, 0.0f),
		                                            mLayout.color(),
		                                            UIWidget.Pivot.Center,
		                                            mDesign.PositionType.RELATIVE);

		/// <summary>
		/// A bare sprite name rather than an mDesign. The same string names the Scout entry's icon
		/// in Footer.LeftMenu.
		/// </summary>
		public static string SupportIcon   = "SearchIcon";
		/// <summary>
		/// Color is a struct, so a reader gets its own copy, and editing that copy does not change
		/// this field.
		/// </summary>
		public static Color  SupportColor  = Pal.Green.e;

		/// <summary>
		/// Frame passes Pal.Mono.c directly, the same shade DisableEffectColor wraps in
		/// mLayout.color. Its z of -25 is nearer zero than Chara's -35.
		/// </summary>
		public static mDesign Frame = new mDesign("CharaFrame",
		                                          "MainAtlas",
		                                          new Vector3(0.0f, 0.0f, -25.0f),
		                                          new Vector3(140.0f, 140.0f, 0.0f),
		                                          Pal.Mono.c,
		                                          UIWidget.Pivot.Center,
		                                          mDesign.PositionType.RELATIVE);

		/// <summary>
		/// EditFrame and LeaderEditFrame both draw the "Frame03" sprite at z -3. EditFrame is
		/// centered with a 210 by 210 second vector, while the leader version is moved 258 along x
		/// and stretched to 726 on x.
		/// </summary>
		public static mDesign EditFrame = new mDesign("Frame03",
		                                          "MainAtlas",
		                                          new Vector3(0.0f, 0.0f, -3.0f),
		                                          new Vector3(210.0f, 210.0f, 0.0f),
		                                          mLayout.color(),
		                                          UIWidget.Pivot.Center,
		                                          mDesign.PositionType.RELATIVE);

		/// <summary>
		/// The leader frame keeps EditFrame's 210 on y and grows only on x, just as EditScaleLeader
		/// keeps 150 on y and grows from 150 to 665 on x.
		/// </summary>
		public static mDesign LeaderEditFrame = new mDesign("Frame03",
		                                          "MainAtlas",
		                                          new Vector3(258.0f, 0.0f, -3.0f),
		                                          new Vector3(726.0f, 210.0f, 0.0f),
		                                          mLayout.color(),
		                                          UIWidget.Pivot.Center,
		                                          mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Among the mDesign entries, only this one passes an explicit 1.0 to mLayout.color. Select
		/// passes 0.5, and the rest pass no argument or one. Its 150 by 150 second vector is 10
		/// larger on each axis than Chara's.
		/// </summary>
		public static mDesign LeaderFrame = new mDesign("OptionFrame02",
		                                                "MainAtlas",
		                                                new Vector3(0.0f, 0.0f, -40.0f),
		                                                new Vector3(150.0f, 150.0f, 0.0f),
		                                                mLayout.color(Pal.Red.b, 1.0f),
		                                                UIWidget.Pivot.Center,
		                                                mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Uses "NumFont" with a plain mFont(17), whose 17 equals the second vector's y. Its z of
		/// -55 matches Level, LevelLabel and Rank.
		/// </summary>
		public static mDesign LeaderLabel = new mDesign("replace",
		                                                "NumFont",
		                                                new Vector3(-22.0f, 48.0f, -55.0f),
		                                                new Vector3(80.0f, 17.0f, 0.0f),
		                                                new mFont(17),
		                                                Pal.Yellow.b,
		                                                UIWidget.Pivot.Center,
		                                                mDesign.PositionType.RELATIVE);

		/// <summary>
		/// RareColor here is Pal.Orange.a, a different field from Option.RareColor, which is
		/// Pal.Yellow.b. The two must be edited separately.
		/// </summary>
		public static Color MemberColor = Pal.Blue.b;
		public static Color RareColor   = Pal.Orange.a;

		// For editing.
		public static mDesign Dummy = new mDesign("Plane",
		                                          "MainAtlas",
		                                          new Vector3 (0.0f, 0.0f, 0.0f),
		                                          new Vector3(180.0f, 180.0f, 0.0f),
		                                          mLayout.color(0),
		                                          UIWidget.Pivot.Center,
		                                          mDesign.PositionType.RELATIVE);

		// Component Settings.
		public static mDesign Level = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3 (-60.0f, -64.0f, -55.0f),
		                                          new Vector3(80.0f, 30.0f, 1.0f),
		                                          new mFont(30,
		                                                    UILabel.Effect.Outline,
		                                                    Pal.Mono.black,
		                                                    new Vector2(4.0f, 4.0f),
		                                                    UILabel.Overflow.ResizeFreely),
		                                          Pal.Mono.f,
		                                          UIWidget.Pivot.BottomLeft,
		                                          mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Mirrors Level: x is +60 with a BottomRight pivot where Level has -60 with BottomLeft,
		/// and the font size and second vector grow from 30 to 45. Both use a 4 by 4 Pal.Mono.black
		/// outline and ResizeFreely overflow.
		/// </summary>
		public static mDesign LevelLabel = new mDesign("replace",
		                                               "MainFont",
		                                               new Vector3 (60.0f, -67.0f, -55.0f),
		                                               new Vector3(85.0f, 45.0f, 1.0f),
		                                               new mFont(45,
		                                                         UILabel.Effect.Outline,
		                                                         Pal.Mono.black,
		                                                         new Vector2(4.0f, 4.0f),
		                                                         UILabel.Overflow.ResizeFreely),
		                                               Pal.Mono.f,
		                                               UIWidget.Pivot.BottomRight,
		                                               mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Rank's mFont leaves out the overflow argument that Level and LevelLabel pass, so it gets
		/// whatever the four-argument mFont form sets. Its outline offset is 3 by 3 against their 4
		/// by 4. Its TopLeft pivot at (-60, 56) stands opposite Level's BottomLeft at (-60, -64).
		/// </summary>
		public static mDesign Rank = new mDesign("replace",
		                                         "MainFont",
		                                         new Vector3(-60.0f, 56.0f, -55.0f),
		                                         new Vector3(90.0f, 90.0f, 1.0f),
		                                         new mFont(42,
		                                         UILabel.Effect.Outline,
		                                         Pal.Mono.black,
		                                         new Vector2(3.0f, 3.0f)),
		                                         Pal.Mono.f,
		                                         UIWidget.Pivot.TopLeft,
		                                         mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Select has the same x, y and 140 by 140 second vector as Chara, at z -45. It passes
		/// Pal.Blue.c with 0.5 to mLayout.color, the same pair Footer.Button.Touch uses.
		/// </summary>
		public static mDesign Select = new mDesign("Plane",
		                                           "MainAtlas",
		                                           new Vector3(0.0f, 0.0f, -45.0f),
		                                           new Vector3(140.0f, 140.0f, 1.0f),
		                                           mLayout.color(Pal.Blue.c, 0.5f),
		                                           UIWidget.Pivot.Center,
		                                           mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Plain vectors with z 1. EditScaleLeader differs only on x, 665 against 150.
		/// </summary>
		public static Vector3 EditScale       = new Vector3(150.0f, 150.0f, 1.0f);
		public static Vector3 EditScaleLeader = new Vector3(665.0f, 150.0f, 1.0f);

		/// <summary>
		/// Each of the three Disable colors passes a Mono shade with 1.0 to mLayout.color: b for
		/// the main color, c for the effect and a for the background.
		/// </summary>
		public static Color DisableColor      = mLayout.color(Pal.Mono.b, 1.0f);
		public static Color DisableEffectColor = mLayout.color(Pal.Mono.c, 1.0f);
		public static Color DisableBGColor    = mLayout.color(Pal.Mono.a, 1.0f);

		// Header情報分の調整.
		public static float HeaderScale = 1.28f;
		/// <summary>
		/// One factor per orientation. Applied to a 140 value, 1.28 gives 179.2 and 1.06 gives
		/// 148.4.
		/// </summary>
		public static float HeaderScaleLandscape = 1.06f;

		// Option側設定.
		public static class Option
		{
			// Structures.
			public static mDesign Design = new mDesign("Option",
			                                          new Vector3(0.0f, 45.0f, 0.0f),
			                                          mDesign.PositionType.RELATIVE);

			/// <summary>
			/// Option.Design lifts the group to y 45, and NamePosition sits at y -45, the same
			/// distance the other way. Label's z of -66 is one less than this frame's -65.
			/// </summary>
			public static mDesign Frame = new mDesign("OptionFrame02",
			                                          "MainAtlas",
			                                          new Vector3(0.0f, 0.0f, -65.0f),
			                                          new Vector3(175.0f, 90.0f, 1.0f),
			                                          mLayout.color(),
			                                          UIWidget.Pivot.Center,
			                                          mDesign.PositionType.RELATIVE);

			// Components.
			public static mDesign Label = new mDesign("replace",
			                                          "MainFont",
			                                          new Vector3(0.0f, -1.0f, -66.0f),
			                                          new Vector3(200.0f, 26.0f, 1.0f),
			                                          new mFont(26),
			                                          Pal.Mono.a,
			                                          UIWidget.Pivot.Center,
			                                          mDesign.PositionType.RELATIVE);

			// Colors.
			public static Vector3 NamePosition = new Vector3(0.0f, -45.0f, 0.0f);
			/// <summary>
			/// Inside Option, the unqualified name RareColor resolves to this Pal.Yellow.b field
			/// and hides the outer Pal.Orange.a one.
			/// </summary>
			public static Color   RareColor    = Pal.Yellow.b;
			/// <summary>
			/// NewColor is the same Pal.Green.c that FusionDetail uses for Main.Select and
			/// Success.BarColorMax.
			/// </summary>
			public static Color   NewColor     = Pal.Green.c;
			/// <summary>
			/// RareFGColor uses Pal.Mono.f, the shade the level and rank labels use.
			/// </summary>
			public static Color   RareFGColor  = Pal.Mono.f;
		}
	}
}
