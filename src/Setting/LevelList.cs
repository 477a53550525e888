/*
 * Static layout for a level list module. It holds a 600x500 background, a thumbnail, a large title
 * and a pair of side arrows. The nested Box and Bonus classes describe a 560x100 info strip with
 * stamina, exp and gold entries. Grid, ClickArrowColor and the two move distances are plain values
 * stored for callers. They are not applied by anything here.
 */
using UnityEngine;

namespace Setting
{
	public static class LevelList
	{
		/// <summary>
		/// This is the only entry in the file that passes ABSOLUTE. Every other mDesign here passes
		/// RELATIVE.
		/// </summary>
		public static mDesign Design = new mDesign("UnitListModule", new Vector3(400f, 640f, -1f), mDesign.PositionType.ABSOLUTE);

		/// <summary>
		/// Background and Select share the sprite name, the centre and the 600x500 size. They
		/// differ in colour and in z (2 vs -45).
		/// </summary>
		public static mDesign Background = new mDesign("Frame01", "MainAtlas",
		                                                new Vector3(0f, 0f, 2f), new Vector3(600f, 500f, 1f), mLayout.color(ColorSet.Mono.f, 0.65f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		/// <summary>
		/// The 560x220 thumbnail centred at y 130 spans y 20 to 240, which is 10 below the
		/// background's top edge at 250.
		/// </summary>
		public static mDesign Thumb = new mDesign("replace",
		                                           new Vector3(0f, 130f, 1f), new Vector3(560f, 220f, 1f), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		/// <summary>
		/// The Left pivot at x -280 matches Box.Title's x. The font is size 108 with an 8-way
		/// outline, a 6x6 offset and ResizeFreely overflow.
		/// </summary>
		public static mDesign Title = new mDesign("replace", "MainFont",
		                                           new Vector3(-280f, 230f, -55f), new Vector3(520f, 140f, 1f), new mFont(108, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(6f, 6f), UILabel.Overflow.ResizeFreely),
		                                           ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

		/// <summary>
		/// The x step of 640 is 40 more than the background's width of 600.
		/// </summary>
		public static Vector3 Grid = new Vector3(640f, 0f, 0f);

		/// <summary>
		/// The two arrows are mirrored at x ±370, which is 70 beyond the background's half-width of
		/// 300. They share the sprite name, size, z and mLayout.color(0.75f).
		/// </summary>
		public static mDesign LeftArrow = new mDesign("Triangle", "MainAtlas",
		                                               new Vector3(-370f, 0f, -65f), new Vector3(80f, 80f, 1f), mLayout.color(0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		public static mDesign RightArrow = new mDesign("Triangle", "MainAtlas",
		                                                new Vector3(370f, 0f, -65f), new Vector3(80f, 80f, 1f), mLayout.color(0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		public static Color ClickArrowColor = mLayout.color(ColorSet.Blue.c, 0.95f);

		/// <summary>
		/// LeftMoveX and RightMoveX have the same magnitude, 300, with opposite signs.
		/// </summary>
		public static int LeftMoveX = -300;
		public static int RightMoveX = 300;


		public static mDesign Select = new mDesign("Frame01", "MainAtlas",
		                                            new Vector3(0f, 0f, -45f), new Vector3(600f, 500f, 1f), mLayout.color(ColorSet.Blue.c, 0.5f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);


		/// <summary>
		/// The strip's root sits at z -1 relative. Its title is left-aligned at (-280,40) near the
		/// top of the 100-high background. Stamina is right-aligned at x 250.
		/// </summary>
		public static class Box
		{
			public static mDesign Design = new mDesign("Box", new Vector3(0f, 0f, -1f), mDesign.PositionType.RELATIVE);

			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
			                                                new Vector3(0f, 0f, 2f), new Vector3(560f, 100f, 1f), mLayout.color(ColorSet.Mono.black, 0.95f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			public static mDesign Title = new mDesign("replace", "MainFont",
			                                           new Vector3(-280f, 40f, -55f), new Vector3(450f, 48f, 1f), new mFont(48, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(4f, 4f), UILabel.Overflow.ResizeFreely),
			                                           ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

			public static mDesign Stamina = new mDesign("replace", "NumFont",
			                                             new Vector3(250f, -15f, -60f), new Vector3(300f, 56f, 1f), new mFont(56),
			                                             ColorSet.Mono.e, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);


			/// <summary>
			/// ExpLabel right-pivoted at x 20 with a width of 140 spans -120 to 20. The 64-wide
			/// GoldTitle centred at 65 spans 33 to 97. GoldLabel spans 110 to 250, so its right
			/// edge lines up with Box.Stamina's.
			/// </summary>
			public static class Bonus
			{
				public static mDesign ExpTitle = new mDesign("replace", "MainFont",
				                                              new Vector3(-250f, -15f, -55f), new Vector3(240f, 36f, 1f), new mFont(36),
				                                              ColorSet.Mono.d, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

				public static mDesign ExpLabel = new mDesign("replace", "NumFont",
				                                              new Vector3(20f, -18f, -60f), new Vector3(140f, 45f, 1f), new mFont(45),
				                                              ColorSet.Mono.e, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);

				public static mDesign GoldTitle = new mDesign("MonoGold", "MainAtlas",
				                                               new Vector3(65f, -11f, -5f), new Vector3(64f, 64f, 1f), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

				public static mDesign GoldLabel = new mDesign("replace", "NumFont",
				                                               new Vector3(250f, -18f, -60f), new Vector3(140f, 48f, 1f), new mFont(48),
				                                               ColorSet.Mono.e, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
			}
		}
	}
}
