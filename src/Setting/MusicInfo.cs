/*
 * Holds layout for a music information panel placed at y -305 under its parent. It has a
 * background frame, a right-aligned rank label, a star element and a slide animation. Two nested
 * groups add attribution icons laid out on a grid, and event bubbles with a MaxCount of 3 and icon
 * and colour pairs for stamina, experience and gold. The Design name is the same as
 * PlayViewInfo.Design, which differs only in position.
 */
using UnityEngine;

namespace Setting {
	public static class MusicInfo {
		public static mDesign Design = new mDesign(
			"MusicListInfomationPanel",
			new Vector3(0, -305, -9),
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign Background = new mDesign(
			"TitleFrame",	"MainAtlas",
			new Vector3(0, -295, 1),
			new Vector3(802, 120, 1),
			mLayout.color(),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		/// <summary>
		/// Rank uses a Right pivot, so x 380 fixes the label's right edge and its 500-wide box
		/// reaches left to x -120.
		/// </summary>
		public static mDesign Rank = new mDesign(
			"replace", "MainFont",
			new Vector3(380, 18, -60),
			new Vector3(500, 120, 1),
			new mFont(96, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(6, 6)),
			ColorSet.Mono.e,
			UIWidget.Pivot.Right,
			mDesign.PositionType.RELATIVE
			);
		
		public static Vector3 Position = new Vector3(30, 530, 0);
		
		
		public static mDesign CampaignStar = new mDesign(
			"star", "MainFont",
			new Vector3(332, -15, -1),
			new Vector3(36, 36, 1),
			new mFont(120, UILabel.Effect.Outline, ColorSet.Mono.e, new Vector2(5, 5)),
			ColorSet.Yellow.c,
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		/// <summary>
		/// AnimationMove shifts 15 units on y. The AnimationTime of 150 matches
		/// PlayViewInfo.AnimationTime.
		/// </summary>
		public static int AnimationTime = 150;
		public static Vector3 AnimationMove = new Vector3(0, 15, 0);
		
		public static class Attribution {
			public static mDesign Design = new mDesign(
				"AttributionPanel",
				new Vector3(-350, 40, 0),
				mDesign.PositionType.RELATIVE
				);
			
			/// <summary>
			/// Position has the same x of -350 as Design, but y 0 where Design has 40.
			/// </summary>
			public static Vector3 Position = new Vector3(-350, 0, 0);
			
			public static mDesign Icon = new mDesign(
				"replace", "MainAtlas",
				new Vector3(0, 0, -2),
				new Vector3(64, 64, 1),
				ColorSet.Mono.e,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			
			/// <summary>
			/// GridX equals the 64-unit Icon width, so icons whose centres are one GridX apart
			/// touch edge to edge. GridY moves 45 down and 1 toward negative z.
			/// </summary>
			public static Vector3 GridX = new Vector3(64, 0, 0);
			public static Vector3 GridY = new Vector3(0, -45, -1);
		}
		
		public static class EventPanel {
			
			public static mDesign Design = new mDesign(
				"EventPanel",
				new Vector3(-285, 130, 0),
				mDesign.PositionType.RELATIVE
				);

			public static mDesign Obj = new mDesign(
				"EventObj",
				new Vector3(0, 0, 0),
				mDesign.PositionType.RELATIVE
				);
			
			public static mDesign Icon = new mDesign(
				"Fukidashi01",	"MainAtlas",
				new Vector3(0, 0, -2),
				new Vector3(215, 130, 1),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);
			
			public static mDesign Label = new mDesign(
				"replace", "MainFont",
				new Vector3(-4, -3, -55),
				new Vector3(160, 80, 1),
				new mFont(35),
				ColorSet.Mono.f,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);
			
			public static int MaxCount = 3;
			/// <summary>
			/// Grid steps 110 up, which is 20 less than the 130-tall bubble Icon, so bubbles one
			/// step apart overlap by 20. Jump is a smaller 10-unit y offset.
			/// </summary>
			public static Vector3 Grid = new Vector3(0, 110, 0);
			public static Vector3 Jump = new Vector3(0, 10, 0);
			
			/// <summary>
			/// Each bonus kind pairs an icon name with a colour: stamina with green, experience
			/// with blue and gold with yellow.
			/// </summary>
			public static string StaminaIcon = "BonusStamina";
			public static Color StaminaColor = ColorSet.Green.b;

			public static string ExpIcon = "BonusExp";
			public static Color ExpColor = ColorSet.Blue.e;

			public static string GoldIcon = "BonusGold";
			public static Color GoldColor = ColorSet.Yellow.b;
		}
	}
}
