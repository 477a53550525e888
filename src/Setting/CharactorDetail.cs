/*
 * Static layout constants for a character detail screen: a module placed at absolute (400, 640)
 * and nested classes for main stats, attributes, skill detail, skill list, skill, item, parts,
 * exchange, user and registration panels. A panel usually pairs a Design, made of a group name and
 * an offset, with a Frame01 background from MainAtlas and with MainFont or NumFont labels named
 * "replace", each given a position, size, font, colour and pivot. Most panel Designs sit at x −225
 * or x +225, 450 apart, and SkillDetail sits at 0. The file holds values only, with no logic.
 */
using UnityEngine;

namespace Setting
{
	public static class CharactorDetail
	{
		// Panel
		public static mDesign Design = new mDesign("CharactorDetailModule", new Vector3(400, 640, 0), mDesign.PositionType.ABSOLUTE);
		// Panel//

		// Main
		public static class Main
		{
			/// <summary>
			/// The offset (−225, −125) puts this block in the left column.
			/// </summary>
			public static mDesign Design = new mDesign("Main", new Vector3(-225, -125, 0), mDesign.PositionType.RELATIVE);

			/// <summary>
			/// The background is 310×255 and centred on 0, so its edges lie at x ±155 and y ±127.5.
			/// The labels below at x ±140 leave a 15-unit margin inside it.
			/// </summary>
			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(310, 255, 1), mLayout.color(ColorSet.Mono.f, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			/// <summary>
			/// Rank is left-pivoted at x −155, the background's left edge, and at y 150, above its
			/// top edge of 127.5. It uses an outline effect in black.
			/// </summary>
			public static mDesign Rank = new mDesign("replace", "MainFont",
				new Vector3(-155, 150, -55), new Vector3(320, 44, 1), new mFont(44, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2, 2)), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			/// <summary>
			/// FusionButtonWindow keeps FusionButton's x of −295 and sits 125 units lower (240 −
			/// 125 = 115).
			/// </summary>
			public static Vector3 FusionButton = new Vector3(-295, 240, 0);
			public static Vector3 FusionButtonWindow = new Vector3(-295, 115, 0);

			public static Vector3 Scale = new Vector3(1, 1, 1);

			// Level
			public static class Level
			{
				/// <summary>
				/// Subject is left-pivoted at x −140 and 130 wide, spanning −140 to −10. Label is
				/// right-pivoted at x 140 and 145 wide, spanning −5 to 140, so the two do not
				/// overlap. The same split repeats in Exp and Params.
				/// </summary>
				public static mDesign Subject = new mDesign("replace", "MainFont",
					new Vector3(-140, 82, -55), new Vector3(130, 45, 1), new mFont(45), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// 98 − 18 puts the number at y 80, two units below the subject at 82.
				/// </summary>
				public static mDesign Label = new mDesign("replace", "NumFont",
					new Vector3(140, 98 - 18, -60), new Vector3(145, 45, 1), new mFont(45), ColorSet.Mono.a, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
			}
			// Level//

			// Exp
			public static class Exp
			{
				public static mDesign Subject = new mDesign("replace", "MainFont",
					new Vector3(-140, 40, -55), new Vector3(130, 26, 1), new mFont(26), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// 40 − 2 gives y 38, two below the subject line at 40.
				/// </summary>
				public static mDesign Label = new mDesign("replace", "NumFont",
					new Vector3(140, 40 - 2, -60), new Vector3(145, 28, 1), new mFont(28), ColorSet.Mono.b, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// BarBG and BarFG share position (−140, 13), left pivot and 280×25 size, so at
				/// this size the foreground covers the whole track. They differ only in z (−1 and
				/// −2) and colour.
				/// </summary>
				public static mDesign BarBG = new mDesign("Plane", "MainAtlas",
					new Vector3(-140, 13, -1), new Vector3(280, 25, 1), mLayout.color(Color.white, 0.5f), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				public static mDesign BarFG = new mDesign("Plane", "MainAtlas",
					new Vector3(-140, 13, -2), new Vector3(280, 25, 1), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			}
			// Exp//

			// Params
			public static class Params
			{
				public static mDesign Subject = new mDesign("replace", "MainFont",
					new Vector3(-140, -45, -55), new Vector3(130, 30, 1), new mFont(30), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// −12 − 36 gives y −48, three below the subject at −45.
				/// </summary>
				public static mDesign Label = new mDesign("replace", "NumFont",
					new Vector3(140, -12 - 36, -60), new Vector3(145, 36, 1), new mFont(36), ColorSet.Mono.a, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);

				/// <summary>
				/// Grid is a step of 50 units down the y axis.
				/// </summary>
				public static Vector3 Grid = new Vector3(0, -50, 0);
			}
			// Params//
		}
		// Main//

		// Att
		public static class Att
		{
			/// <summary>
			/// Att sits at (−225, −320), 195 below Main's −125 in the same left column.
			/// </summary>
			public static mDesign Design = new mDesign("Attribution", new Vector3(-225, -320, 0), mDesign.PositionType.RELATIVE);

			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(310, 115, 1), mLayout.color(ColorSet.Mono.f, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			/// <summary>
			/// SkillPosition and TunerPosition share x −225 and z 1 and are 140 apart in y.
			/// </summary>
			public static Vector3 SkillPosition = new Vector3(-225, -210, 1);
			public static Vector3 TunerPosition = new Vector3(-225, -350, 1);

			/// <summary>
			/// SkillBackground keeps the 310 width of the other backgrounds, with a height of 60.
			/// </summary>
			public static mScale SkillBackground = new mScale(310, 60, 1);

			public static mDesign Subject = new mDesign("replace", "MainFont",
				new Vector3(-140, 25, -55), new Vector3(220, 30, 1), new mFont(30), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

			/// <summary>
			/// Icon and Label are both right-pivoted at x 140, and the 36×36 icon spans x 104 to
			/// 140.
			/// </summary>
			public static mDesign Icon = new mDesign("replace", "MainAtlas",
				new Vector3(140, 27, -4), new Vector3(36, 36, 1), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
			public static mDesign Label = new mDesign("replace", "MainFont",
				new Vector3(140, 25, -55), new Vector3(240, 32, 1), new mFont(32), ColorSet.Mono.a, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);

			public static Vector3 Grid = new Vector3(0, -50, 0);
			public static Vector3 Scale = new Vector3(1, 1, 1);
		}
		// Att//

		// SkillDetail
		public static class SkillDetail
		{
			/// <summary>
			/// SkillDetail is centred at x 0 across both columns, and its 760-wide background
			/// reaches x ±380.
			/// </summary>
			public static mDesign Design = new mDesign("Detail", new Vector3(0, -320, 0), mDesign.PositionType.RELATIVE);

			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(760, 130, 1), mLayout.color(ColorSet.Mono.f, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			/// <summary>
			/// The label is top-left pivoted at (−360, 42) and sized 720×126, so it spans x −360 to
			/// 360 inside the background's ±380. ShrinkContent overflow lets the NGUI label shrink
			/// text that would not fit that box.
			/// </summary>
			public static mDesign Label = new mDesign("replace", "MainFont",
				new Vector3(-360, 42, -55), new Vector3(720, 126, 1), new mFont(30, UILabel.Overflow.ShrinkContent), ColorSet.Mono.a, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE);
		}
		// SkillDetail//

		// SkillList
		public static class SkillList
		{
			/// <summary>
			/// SkillList sits in the right column at (225, −315).
			/// </summary>
			public static mDesign Design = new mDesign("Skill", new Vector3(225, -315, 0), mDesign.PositionType.RELATIVE);

			/// <summary>
			/// LeaderPos, Position and PositionBig share x −200 and rise in y from 0 to 150 to 290.
			/// TunerOffset is 150 downward.
			/// </summary>
			public static Vector3 LeaderPos = new Vector3(-200, 0, 0);
			public static Vector3 Position = new Vector3(-200, 0 + 150, 0);
			public static Vector3 PositionBig = new Vector3(-200, 0 + 290, 0);
			public static Vector3 TunerOffset = new Vector3(0, -150, 0);

			/// <summary>
			/// GridX is 150 to the right and GridY is 140 down; adding one of each to Position
			/// gives (−50, 10, 0).
			/// </summary>
			public static Vector3 GridX = new Vector3(150, 0, 0);
			public static Vector3 GridY = new Vector3(0, -140, 0);
		}
		// SkillList//

		// Skill
		public static class Skill
		{
			/// <summary>
			/// This block reuses the group name Main, at (−225, −70), 55 units above Main.Design.
			/// </summary>
			public static mDesign Design = new mDesign("Main", new Vector3(-225, -70, 0), mDesign.PositionType.RELATIVE);

			/// <summary>
			/// The background is 200 tall with edges at y ±100, so Rank at y 120 sits above its top
			/// edge, as in Main.
			/// </summary>
			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(310, 200, 1), mLayout.color(ColorSet.Mono.f, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			public static mDesign Rank = new mDesign("replace", "MainFont",
				new Vector3(-155, 120, -55), new Vector3(320, 44, 1), new mFont(44, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2, 2)), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			public static mDesign SkillType = new mDesign("replace", "MainFont",
				new Vector3(-140, 55, -55), new Vector3(280, 42, 1), new mFont(42), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

			public static Vector3 Scale = new Vector3(1, 1, 1);

			// Params
			public static class Params
			{
				public static mDesign Subject = new mDesign("replace", "MainFont",
					new Vector3(-140, -15, -55), new Vector3(130, 30, 1), new mFont(30), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// The number sits at y −18, three below the subject at −15, matching Main.Params.
				/// </summary>
				public static mDesign Label = new mDesign("replace", "NumFont",
					new Vector3(140, -18, -60), new Vector3(145, 36, 1), new mFont(36), ColorSet.Mono.a, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);

				public static Vector3 Grid = new Vector3(0, -50, 0);
			}
			// Params//
		}
		// Skill//

		public static class Item
		{
			/// <summary>
			/// Item also uses the group name Main and is placed at (−225, −340).
			/// </summary>
			public static mDesign Design = new mDesign("Main", new Vector3(-225, -340, 0), mDesign.PositionType.RELATIVE);

			/// <summary>
			/// 60 + 20 gives an 80-unit-tall background with edges at y ±40. Rank at 65 lies above
			/// it, and SkillType at −2 sits near its centre.
			/// </summary>
			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(310, 60 + 20, 1), mLayout.color(ColorSet.Mono.f, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			public static mDesign Rank = new mDesign("replace", "MainFont",
				new Vector3(-155, 65, -55), new Vector3(320, 44, 1), new mFont(44, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2, 2)), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			public static mDesign SkillType = new mDesign("replace", "MainFont",
				new Vector3(-140, -2, -55), new Vector3(280, 42, 1), new mFont(42), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

			public static Vector3 Scale = new Vector3(1, 1, 1);
		}

		// PartList
		public static class Part
		{
			/// <summary>
			/// Part sits in the right column at (225, −115), mirroring Main's x.
			/// </summary>
			public static mDesign Design = new mDesign("Part", new Vector3(225, -115, 0), mDesign.PositionType.RELATIVE);

			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(310, 250, 1), mLayout.color(ColorSet.Mono.f, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			public static mDesign Title = new mDesign("replace", "MainFont",
				new Vector3(-140, 90, -55), new Vector3(280, 36, 1), new mFont(36), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Line is a 290×4 Plane at y 60, between Title at 90 and the top of Label at 40.
			/// </summary>
			public static mDesign Line = new mDesign("Plane", "MainAtlas",
				new Vector3(0, 60, 0), new Vector3(290, 4, 1), ColorSet.Mono.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Label is top-left pivoted at (−140, 40) and 145 tall, so it runs down to y −105,
			/// inside the background's bottom edge at −125.
			/// </summary>
			public static mDesign Label = new mDesign("replace", "MainFont",
				new Vector3(-140, 40, -60), new Vector3(280, 145, 1), new mFont(30), ColorSet.Mono.a, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE);
		}
		// PartList//

		// Exchange
		public static class Exchange
		{
			/// <summary>
			/// Exchange has no Design entry. The 600×250 Background and the 560×230 Foreground
			/// leave a border of 20 units on each side and 10 at top and bottom, and Foreground is
			/// one unit nearer in z.
			/// </summary>
			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(600, 250, 1), mLayout.color(ColorSet.Mono.f, 0.65f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			public static mDesign Foreground = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, -1), new Vector3(560, 230, 1), mLayout.color(ColorSet.Mono.black, 0.95f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Select matches Foreground's size exactly and has z −45, ahead of both frames in z.
			/// </summary>
			public static mDesign Select = new mDesign("Plane", "MainAtlas",
				new Vector3(0, 0, -45), new Vector3(560, 230, 1), mLayout.color(ColorSet.Blue.c, 0.5f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			/// <summary>
			/// Name is right-pivoted at x 285, 15 inside the background's right edge at 300, and is
			/// 400 wide.
			/// </summary>
			public static mDesign Name = new mDesign("replace", "MainFont",
				new Vector3(285, 90, -55), new Vector3(400, 56, 1), new mFont(56, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(4, 4)), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
			public static Vector3 Position = new Vector3(-195, 45, 0);
			public static Vector3 Scale = new Vector3(0.8f, 0.8f, 1);

			// Arrow
			public static class Arrow
			{
				/// <summary>
				/// Up and Down use the same Yajirushi sprite and colour, mirrored at x −150 and 150
				/// on the same y of 45.
				/// </summary>
				public static mDesign Up = new mDesign("Yajirushi", "MainAtlas",
					new Vector3(-150, 45, -30), new Vector3(64, 64, 1), ColorSet.Blue.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Down = new mDesign("Yajirushi", "MainAtlas",
					new Vector3(150, 45, -30), new Vector3(64, 64, 1), ColorSet.Blue.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign UpText = new mDesign("replace", "MainFont",
					new Vector3(-300, 17, -55), new Vector3(150, 32, 1), new mFont(30, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2, 2)), ColorSet.Blue.c, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				public static mDesign DownText = new mDesign("replace", "MainFont",
					new Vector3(-300, 302, -55), new Vector3(150, 32, 1), new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2, 2)), ColorSet.Red.c, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			}
			// Arrow//

			// Params
			public static class Params
			{
				/// <summary>
				/// Subject is left-pivoted at −100 and Label is right-pivoted at 245.
				/// </summary>
				public static mDesign Subject = new mDesign("replace", "MainFont",
					new Vector3(-100, 42, -55), new Vector3(130, 30, 1), new mFont(30), ColorSet.Mono.d, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				public static mDesign Label = new mDesign("replace", "NumFont",
					new Vector3(245, 39, -60), new Vector3(145, 36, 1), new mFont(36), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);

				/// <summary>
				/// Rows step 40 apart here, tighter than the 50 used by Main.Params.
				/// </summary>
				public static Vector3 Grid = new Vector3(0, -40, 0);
			}
			// Params//

			// Charactor
			public static class Charactor
			{
				// Skill
				public static class Skill
				{
					/// <summary>
					/// The leader skill sits at x −214, 94 left of SkillPosition at −120. Stepping
					/// SkillGrid's 84 from −120 gives −36, then 48, and SkillScale is 0.6 on x and
					/// y.
					/// </summary>
					public static Vector3 LeaderSkillPosition = new Vector3(-214, -63, 0);
					public static Vector3 SkillPosition = new Vector3(-120, -63, 0);
					public static Vector3 SkillGrid = new Vector3(84, 0, 0);
					public static Vector3 SkillScale = new Vector3(0.6f, 0.6f, 1);
				}
				// Skill//
			}
			// Charactor//

			public static class Skill
			{
				/// <summary>
				/// Type and Label share a left pivot at x −245 and are 42 apart in y.
				/// </summary>
				public static mDesign Type = new mDesign("replace", "MainFont",
					new Vector3(-245, -40, -55), new Vector3(300, 30, 1), new mFont(30), ColorSet.Mono.d, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				public static mDesign Label = new mDesign("replace", "MainFont",
					new Vector3(-245, -82, -55), new Vector3(490, 36, 1), new mFont(36), ColorSet.Mono.e, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			}
		}
		// Exchange//

		// User
		public static class User
		{
			/// <summary>
			/// User sits at (−225, −135) in the left column, and MyPagePos shares its x at y −5.
			/// </summary>
			public static mDesign Design = new mDesign("User", new Vector3(-225, -135, 0), mDesign.PositionType.RELATIVE);

			public static Vector3 MyPagePos = new Vector3(-225, -5, 0);

			/// <summary>
			/// The background is 140 tall, with edges at y ±70.
			/// </summary>
			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(310, 140, 1), mLayout.color(ColorSet.Mono.f, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			public static Vector3 Scale = new Vector3(1, 1, 1);

			// Level
			public static class Level
			{
				/// <summary>
				/// Subject and Label keep the ±140 left/right split of Main.Level, at y 29 and 27.
				/// </summary>
				public static mDesign Subject = new mDesign("replace", "MainFont",
					new Vector3(-140, 29, -55), new Vector3(130, 45, 1), new mFont(45), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				public static mDesign Label = new mDesign("replace", "NumFont",
					new Vector3(140, 27, -60), new Vector3(145, 45, 1), new mFont(45), ColorSet.Mono.a, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
			}
			// Level//

			// Exp
			public static class Exp
			{
				public static mDesign Subject = new mDesign("replace", "MainFont",
					new Vector3(-140, -13, -55), new Vector3(130, 26, 1), new mFont(26), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				public static mDesign Label = new mDesign("replace", "NumFont",
					new Vector3(140, -15, -60), new Vector3(145, 28, 1), new mFont(28), ColorSet.Mono.b, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// As in Main.Exp, BarBG and BarFG coincide at (−140, −40) with size 280×25 and
				/// differ only in z and colour.
				/// </summary>
				public static mDesign BarBG = new mDesign("Plane", "MainAtlas",
					new Vector3(-140, -40, -1), new Vector3(280, 25, 1), mLayout.color(Color.white, 0.5f), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
				public static mDesign BarFG = new mDesign("Plane", "MainAtlas",
					new Vector3(-140, -40, -2), new Vector3(280, 25, 1), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			}
			// Exp//
		}
		// User//

		// Registration
		public static class Registration
		{
			/// <summary>
			/// Registration sits at (−225, −150) in the left column, with a 310×115 background.
			/// </summary>
			public static mDesign Design = new mDesign("Registration", new Vector3(-225, -150, 0), mDesign.PositionType.RELATIVE);

			public static mDesign Background = new mDesign("Frame01", "MainAtlas",
				new Vector3(0, 0, 0), new Vector3(310, 115, 1), mLayout.color(ColorSet.Mono.f, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			/// <summary>
			/// Subject at y 18 and Label at y −22 are stacked 40 apart, both left-pivoted at x
			/// −140.
			/// </summary>
			public static mDesign Subject = new mDesign("replace", "MainFont",
				new Vector3(-140, 18, -55), new Vector3(280, 36, 1), new mFont(36), ColorSet.Mono.a, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			public static mDesign Label = new mDesign("replace", "MainFont",
				new Vector3(-140, -22, -55), new Vector3(460, 30, 1), new mFont(30), ColorSet.Mono.b, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

			public static Vector3 Scale = new Vector3(1, 1, 1);
		}
		// Registration//
	}
}
