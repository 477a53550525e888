/*
 * Static layout values for a tower detail screen: one module with an absolute position, and nested
 * groups for the tower panel and its parameter rows, the item list, the attribution icons and the
 * bonus panel. Each group holds mDesign entries plus offset or step vectors. All fields are
 * public, static and writable, and each nested class builds its values the first time it is used.
 * Code that reads them takes whatever value they hold at that moment.
 */
using UnityEngine;

namespace Setting
{
	public static class TowerDetail
	{
		/// <summary>
		/// 340 + 300 gives y 640. That is the same absolute point (400, 640) used by
		/// UnitView.Design, so the modules share one anchor.
		/// </summary>
		public static mDesign Design = new mDesign("TowerDetailModule", new Vector3(400f, 340f + 300f, 0f),mDesign.PositionType.ABSOLUTE);

		public static class Tower
		{
			public static mDesign Design = new mDesign("Main", new Vector3(-225f, -190f, 0f));
			public static mDesign Background = new mDesign("Frame01", "MainAtlas", new Vector3(0f, 0f, 0f),new Vector3(310f,200f,1f),mLayout.color(ColorSet.Mono.f,0.75f));
			public static mDesign Rank = new mDesign("replace", "MainFont", new Vector3(-155f, 120f, -55f),new Vector3(320f,44f,1f),new mFont(44,UILabel.Effect.Outline,ColorSet.Mono.black,new Vector2(2f,2f)),ColorSet.Mono.f,UIWidget.Pivot.Left);
			public static mDesign SkillType = new mDesign("replace", "MainFont", new Vector3(-140f, 55f, -55f),new Vector3(280f,42f,1f),new mFont(42),ColorSet.Mono.b,UIWidget.Pivot.Left);

			public static Vector3 NoneGanrePos = new Vector3(0f,-90f,0f);

			public static Vector3 Scale = new Vector3(1f,1f,1f);
			
			public static class Params
			{
				public static mDesign Subject = new mDesign("replace", "MainFont", new Vector3(-140f, -15f, -55f),new Vector3(130f,30f,1f),new mFont(30),ColorSet.Mono.b,UIWidget.Pivot.Left);
				/// <summary>
				/// Label and LabelData have the same right-pivot point (140, -18, -60), so they
				/// overlap if both are shown. They differ in font and in width, 145 against 250.
				/// </summary>
				public static mDesign Label = new mDesign("replace", "NumFont", new Vector3(140f, -18f, -60f),new Vector3(145f,36f,1f),new mFont(36),ColorSet.Mono.a,UIWidget.Pivot.Right);
				public static mDesign LabelData = new mDesign("replace", "MainFont", new Vector3(140f, -18f, -60f),new Vector3(250f,36f,1f),new mFont(36),ColorSet.Mono.a,UIWidget.Pivot.Right);

				/// <summary>
				/// Used as a per-row step, this moves each row 50 lower, so the third row sits at
				/// -100 from the first.
				/// </summary>
				public static Vector3 Grid = new Vector3(0f,-50f,0f);
			}
		}
		
		public static class ItemList
		{
			public static mDesign Design = new mDesign("Skill", new Vector3(225f, -315f));
			public static Vector3 RarePos = new Vector3(-200,0f,0f);
			public static Vector3 Position = new Vector3(-200,150,0f);
			/// <summary>
			/// PositionBig is 140 above Position (290 against 150). That is exactly one GridY step
			/// of -140, so it leaves room for one extra row of items.
			/// </summary>
			public static Vector3 PositionBig = new Vector3(-200,290,0f);
			public static Vector3 GridX = new Vector3(150f, 0f, 0f);
			public static Vector3 GridY = new Vector3(0f, -140f, 0f);
		}
		
		public static class Attribution
		{
			/// <summary>
			/// x is -225 - 125 = -350, which is 125 left of the Tower group's x of -225. Position
			/// repeats that x with y 0.
			/// </summary>
			public static mDesign Design = new mDesign("AttributionPanel", new Vector3(-225f-125f, -335f));
			public static Vector3 Position = new Vector3(-225f-125f, 0f);
			public static mDesign Icon = new mDesign("replace", "MainAtlas", new Vector3(0f, 0f, -2f),new Vector3(64f,64f,1f),ColorSet.Mono.e);

			/// <summary>
			/// GridX of 64 equals the icon width of 64, so icons stepped by it sit edge to edge.
			/// Each GridY step moves down 45 and also shifts z by -1.
			/// </summary>
			public static Vector3 GridX = new Vector3(64f,0f,0f);
			public static Vector3 GridY = new Vector3(0f,-45f,-1f);
		}
		
		public static class Bonus
		{
			public static mDesign Design = new mDesign("Bonus", new Vector3(225f, -200f));
			/// <summary>
			/// Title (y 90), Line (y 60) and the Icon and Label pair (y 40 and 41) are stacked over
			/// this 150-high background placed at y 50.
			/// </summary>
			public static mDesign Background = new mDesign("Frame01", "MainAtlas", new Vector3(0f, 50f, 0f),new Vector3(310f,150f,1f),mLayout.color(ColorSet.Mono.f,0.75f));
			public static mDesign Title = new mDesign("replace", "MainFont", new Vector3(-140f, 90f, -55f),new Vector3(280f,36f,1f),new mFont(36),ColorSet.Mono.b,UIWidget.Pivot.Left);
			public static mDesign Line = new mDesign("Plane", "MainAtlas", new Vector3(0f, 60f, 0f),new Vector3(290f,4f,1f),ColorSet.Mono.c);
			/// <summary>
			/// Icon and Label both use a right pivot. The icon's right edge is at x -85 and the
			/// label's at x 140.
			/// </summary>
			public static mDesign Icon = new mDesign("Gold", "MainAtlas", new Vector3(-85f, 40f, -4f),new Vector3(48f,48f,1f),mLayout.color(),UIWidget.Pivot.Right);
			public static mDesign Label = new mDesign("replace", "MainFont", new Vector3(140f, 41f, -55f),new Vector3(145f,32f,1f),new mFont(32),ColorSet.Mono.a,UIWidget.Pivot.Right);

			public static Vector3 Grid = new Vector3(0f,-50f,0f);

			public static Vector3 Scale = new Vector3(1f,1f,1f);
		}
	}
}
