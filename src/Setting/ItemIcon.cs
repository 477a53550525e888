/*
 * Fixed layout entries for an item icon, built once as static mDesign, Vector3 and Color values:
 * sprite or font names, offsets, sizes, colours and pivots. Every mDesign here passes RELATIVE
 * positioning. The nested Rare class lays out a wider row that sets a 128-square background beside
 * a frame, label and title. The fields are public, mutable statics, so assigning one changes it
 * for every later reader.
 */
using UnityEngine;

namespace Setting
{
	public static class ItemIcon
	{
		/// <summary>
		/// Root entry with only a name and a zero offset, and no size, colour or pivot.
		/// </summary>
		public static mDesign Design = new mDesign("ItemIcon", new Vector3(0f, 0f, 0f), mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Icon, Frame and Select are all centred at (0,0) with a 128x128 size, so they cover the
		/// same square and differ only in z (-35, -25, -45). Unlike Frame, this call passes no
		/// atlas name.
		/// </summary>
		public static mDesign Icon = new mDesign("replace",
		                                          new Vector3(0f, 0f, -35f), new Vector3(128f, 128f, 0f), ColorSet.Mono.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Fav and Add share the (35,35) corner offset but differ in size (45 vs 64) and z (-70 vs
		/// -30).
		/// </summary>
		public static mDesign Fav = new mDesign("FavIcon", "MainAtlas",
		                                         new Vector3(35f, 35f, -70f), new Vector3(45f, 45f, 0f), ColorSet.Yellow.b, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		public static mDesign Add = new mDesign("AddIcon", "MainAtlas",
		                                         new Vector3(35f, 35f, -30f), new Vector3(64f, 64f, 0f), ColorSet.Mono.f, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		public static mDesign Frame = new mDesign("SkillFrame", "MainAtlas",
		                                           new Vector3(0f, 0f, -25f), new Vector3(128f, 128f, 0f), ColorSet.Mono.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		public static mDesign Dummy = new mDesign("Plane", "MainAtlas",
		                                           new Vector3(0f, 0f, 0f), new Vector3(180f, 180f, 0f), mLayout.color(0), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		/// <summary>
		/// With a BottomRight pivot at (55,-63), the 90x90 box's lower-right corner sits at that
		/// point and the box extends up and left from it. The font is size 42 with a black outline
		/// offset 3x3.
		/// </summary>
		public static mDesign Rank = new mDesign("replace", "MainFont",
		                                          new Vector3(55f, -63f, -55f), new Vector3(90f, 90f, 1f), new mFont(42, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3f, 3f)),
		                                          ColorSet.Mono.f, UIWidget.Pivot.BottomRight, mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Uses the same sprite name as Rare.Background. Its colour is Blue.c passed to
		/// mLayout.color with 0.5f.
		/// </summary>
		public static mDesign Select = new mDesign("Frame01", "MainAtlas",
		                                            new Vector3(0f, 0f, -45f), new Vector3(128f, 128f, 1f), mLayout.color(ColorSet.Blue.c, 0.5f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		/// <summary>
		/// EditScale and EditScaleLeader share a height of 150 and differ only in x (150 vs 665).
		/// </summary>
		public static Vector3 EditScale = new Vector3(150f, 150f, 1f);

		public static Vector3 EditScaleLeader = new Vector3(665f, 150f, 1f);

		/// <summary>
		/// Each disable colour passes 1f to mLayout.color and uses a different Mono shade (b, c,
		/// a).
		/// </summary>
		public static Color DisableColor = mLayout.color(ColorSet.Mono.b, 1f);
		public static Color DisableEffectColor = mLayout.color(ColorSet.Mono.c, 1f);
		public static Color DisableBGColor = mLayout.color(ColorSet.Mono.a, 1f);


		/// <summary>
		/// The frame is centred at x 160 with a width of 455, so it spans x -67.5 to 387.5. The
		/// right-pivoted line spans x 65 to 350, and the BottomRight title ends at the same x 350.
		/// </summary>
		public static class Rare
		{
			public static mDesign Frame = new mDesign("Frame03", "MainAtlas",
			                                           new Vector3(160f, 0f, -3f), new Vector3(455f, 170f, 0f), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
			                                                new Vector3(0f, 0f, -4f), new Vector3(128f, 128f, 0f), ColorSet.Mono.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			public static mDesign Line = new mDesign("Plane", "MainAtlas",
			                                          new Vector3(350f, 25f, -4f), new Vector3(285f, 3f, 0f), ColorSet.Mono.c, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);

			public static mDesign Title = new mDesign("replace", "NumFont",
			                                           new Vector3(350f, 15f, -60f), new Vector3(200f, 28f, 1f), new mFont(28),
			                                           ColorSet.Mono.c, UIWidget.Pivot.BottomRight, mDesign.PositionType.RELATIVE);

			public static mDesign Label = new mDesign("replace", "MainFont",
			                                           new Vector3(75f, 0f, -55f), new Vector3(450f, 42f, 1f), new mFont(42),
			                                           ColorSet.Mono.a, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE);

			public static mDesign Select = new mDesign("Plane", "MainAtlas",
			                                            new Vector3(150f, 0f, -45f), new Vector3(420f, 115f, 1f), mLayout.color(ColorSet.Blue.c, 0.5f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			
			/// <summary>
			/// ColOffset's x of 150 matches the x of Rare.Select, and ColSize's width of 430 is 10
			/// more than Select's 420.
			/// </summary>
			public static Vector3 ColOffset = new Vector3(150f, 0f, 0f);
			public static Vector3 ColSize = new Vector3(430f, 128f, 1f);
		}
	}
}
