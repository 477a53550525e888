/*
 * Static layout values for a unit list module in two modes, Select and Edit. Each mode defines a
 * card made of a background, a darker foreground and a click overlay, plus left and right arrows
 * with their move distances, scales and collider offsets. Select also nests an information panel
 * with a matching bar and attribution icons. Edit adds a rename icon. All fields are public,
 * static and writable, and each class fills them on its first use.
 */
using UnityEngine;

namespace Setting
{
	public static class UnitList
	{
		/// <summary>
		/// This is the same (400, 640) anchor as the tower detail and unit view modules, but one
		/// unit forward at z -1.
		/// </summary>
		public static mDesign Design = new mDesign("UnitListModule", new Vector3(400f, 340f + 300f, -1f),mDesign.PositionType.ABSOLUTE);
		public static class Select
		{
			public static mDesign Background = new mDesign("Frame01", "MainAtlas", new Vector3(0f, 60f, 2f),new Vector3(600f,500f,1f),mLayout.color(ColorSet.Mono.f,0.65f));
			/// <summary>
			/// The foreground shares the background's centre but is 40 narrower and 20 shorter, so
			/// a rim of the lighter background shows around it. At z 1 it lies in front of the
			/// background at z 2.
			/// </summary>
			public static mDesign Foreground = new mDesign("Frame01", "MainAtlas", new Vector3(0f, 60f, 1f),new Vector3(560f,480f,1f),mLayout.color(ColorSet.Mono.black,0.95f));
			public static mDesign ParamsBackground = new mDesign("Frame05", "MainAtlas", new Vector3(0f, -95f, 0f),new Vector3(575f,190f,1f),ColorSet.Mono.c);
			public static mDesign Title = new mDesign("replace", "MainFont", new Vector3(-280f, 290f, -55f),new Vector3(520f,140f,1f),new mFont(80,UILabel.Effect.Outline8,ColorSet.Mono.black,new Vector2(6f,6f),UILabel.Overflow.ResizeFreely),ColorSet.Mono.f,UIWidget.Pivot.Left);

			public static Vector3 ParamScale = new Vector3(0.7f,0.7f,1f);

			/// <summary>
			/// Select uses 0.895 here and Edit uses 0.905, a difference of 0.01.
			/// </summary>
			public static Vector3 IconScale = new Vector3(0.895f,0.895f,1f);
			
			/// <summary>
			/// The step of 640 is 40 more than the 600-wide card, so cards stepped by it keep a 40
			/// gap.
			/// </summary>
			public static Vector3 Grid = new Vector3(640f,0f,0f);
			public static Vector3 NormalColliderOffset = new Vector3(0f,50f,0f);
			/// <summary>
			/// For towers the collider is raised by 30 instead of the 50 used for normal units.
			/// </summary>
			public static Vector3 TowerColliderOffset = new Vector3(0f,30f,0f);
			
			/// <summary>
			/// At x ±370 the arrows sit 70 outside the card's half-width of 300.
			/// </summary>
			public static mDesign LeftArrow = new mDesign("Triangle", "MainAtlas", new Vector3(-370f, 60f, -65f),new Vector3(80f,80f,1f),mLayout.color(0.75f));
			public static mDesign RightArrow = new mDesign("Triangle", "MainAtlas", new Vector3(370f, 60f,  -65f),new Vector3(80f,80f,1f),mLayout.color(0.75f));

			public static Color ClickArrowColor = mLayout.color(ColorSet.Blue.c,0.95f);
			
			/// <summary>
			/// The two moves are equal and opposite: ±300 here, against ±150 in Edit.
			/// </summary>
			public static int LeftMoveX = -300;
			public static int RightMoveX = 300;
			/// <summary>
			/// Click has the same position and size as Background but sits at z -45, so it lies in
			/// front of the whole card as blue at 0.5.
			/// </summary>
			public static mDesign Click = new mDesign("Frame01", "MainAtlas", new Vector3(0f, 60f, -45f),new Vector3(600f,500f,1f),mLayout.color(ColorSet.Blue.c,0.5f));

			public static class InfomationPanel
			{
				public static mDesign Design = new mDesign("UnitListInfomationPanel", new Vector3(0f, -305f, -9f));
				/// <summary>
				/// The background sits 10 above the panel's design point (-295 against -305). It is
				/// 802 wide, the same as the tower map collider width.
				/// </summary>
				public static mDesign Background = new mDesign("TitleFrame", "MainAtlas", new Vector3(0f, -295f, 1f),new Vector3(802f,120f,1f),mLayout.color());
				
				public static int AnimationTime = 150;
				
				public static class Matching
				{
					public static mDesign Design = new mDesign("Matching", new Vector3(170f, 15f, -1f));
					public static mDesign Title = new mDesign("replace", "MainFont", new Vector3(-205f, 25f, -55f),new Vector3(350f,45f,1f),new mFont(45,UILabel.Effect.Outline,ColorSet.Mono.black,new Vector2(4f,4f),UILabel.Overflow.ResizeFreely),ColorSet.Mono.f,UIWidget.Pivot.Left);
					/// <summary>
					/// BarBG and BarFG have the same left edge at x -205 and the same 415 by 45
					/// size. BarFG at z -2 sits one unit in front of BarBG.
					/// </summary>
					public static mDesign BarBG = new mDesign("Plane", "MainAtlas", new  Vector3(-205f, -25f, -1f),new Vector3(415f,45f,1f),Color.black,UIWidget.Pivot.Left);
					public static mDesign BarFG = new mDesign("Plane", "MainAtlas", new  Vector3(-205f, -25f, -2f),new Vector3(415f,45f,1f),ColorSet.Mono.d,UIWidget.Pivot.Left);

					public static Color BarColorMax = ColorSet.Green.c;

					/// <summary>
					/// This right-pivot label ends at x 215, which is 5 past the bar's right end at
					/// -205 + 415 = 210.
					/// </summary>
					public static mDesign Label = new mDesign("replace", "NumFont", new Vector3(215f, -35f, -60f),new Vector3(200f,64f,1f),new mFont(64,UILabel.Effect.Outline,ColorSet.Mono.black,new Vector2(3f,3f),UILabel.Overflow.ResizeFreely),mLayout.color(),UIWidget.Pivot.Right);
				}
				public static class Attribution
				{
					/// <summary>
					/// Icon, GridX and GridY match TowerDetail.Attribution. Only the y differs:
					/// -265 here against -335 there.
					/// </summary>
					public static mDesign Design = new mDesign("AttributionPanel", new Vector3(-225f-125f, -265f));
					public static mDesign Icon = new mDesign("replace", "MainAtlas", new Vector3(0f, 0f, -2f),new Vector3(64f,64f,1f),ColorSet.Mono.e);
					public static Vector3 GridX = new Vector3(64f,0f,0f);
					public static Vector3 GridY = new Vector3(0f,-45f,-1f);
				}
			}
		}
		public static class Edit
		{
			/// <summary>
			/// The Edit card is 600 by 180 at y -75. Its foreground is inset by the same 40 and 20
			/// as in Select.
			/// </summary>
			public static mDesign Background = new mDesign("Frame01", "MainAtlas", new Vector3(0f, -75f, 2f),new Vector3(600f,180f,1f),mLayout.color(ColorSet.Mono.f,0.65f));
			public static mDesign Foreground = new mDesign("Frame01", "MainAtlas", new Vector3(0f, -75f, 1f),new Vector3(560f,160f,1f),mLayout.color(ColorSet.Mono.black,0.95f));
			/// <summary>
			/// With a right pivot at x 310, the title's right edge ends 10 past the card's
			/// half-width of 300.
			/// </summary>
			public static mDesign Title = new mDesign("replace", "MainFont", new Vector3(310f, -170f, -55f),new Vector3(520f,140f,1f),new mFont(80,UILabel.Effect.Outline,ColorSet.Mono.black,new Vector2(6f,6f),UILabel.Overflow.ResizeFreely),ColorSet.Mono.f,UIWidget.Pivot.Right);
			
			public static Vector3 ParamScale = new Vector3(0.7f,0.7f,1f);

			public static Vector3 IconScale = new Vector3(0.905f,0.905f,1f);
			
			public static Vector3 Grid = new Vector3(640f,0f,0f);
			public static Vector3 NormalColliderOffset = new Vector3(0f,50f,0f);
			
			public static mDesign LeftArrow = new mDesign("Triangle", "MainAtlas", new Vector3(-370f, -75f, -65f),new Vector3(80f,80f,1f),mLayout.color(0.75f));
			public static mDesign RightArrow = new mDesign("Triangle", "MainAtlas", new Vector3(370f, -75f,  -65f),new Vector3(80f,80f,1f),mLayout.color(0.75f));
			
			public static Color ClickArrowColor = mLayout.color(ColorSet.Blue.c,0.95f);
			
			public static int LeftMoveX = -150;
			public static int RightMoveX = 150;
			/// <summary>
			/// This overlay has the same position and size as Edit.Background, following the same
			/// pattern as Select.Click.
			/// </summary>
			public static mDesign Click = new mDesign("Frame01", "MainAtlas", new Vector3(0f, -75f, -45f),new Vector3(600f,180f,1f),mLayout.color(ColorSet.Blue.c,0.5f));
			/// <summary>
			/// The size's z is 0 here, while the other sizes in this file use 1.
			/// </summary>
			public static mDesign Rename = new mDesign("EditIcon", "MainAtlas", new Vector3(-270f, -165, 0f),new Vector3(56f,56f,0f),ColorSet.Blue.c);
		}
	}
}
