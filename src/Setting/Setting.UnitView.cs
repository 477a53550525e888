/*
 * Static layout values for a unit view module. It has an absolutely placed root with a relative
 * content node, and start points with step vectors for the normal, edit and list layouts. Two
 * label sets describe a leader block, one for the normal layout and one for the edit layout. All
 * fields are public, static and writable.
 */
using UnityEngine;

namespace Setting
{
	public static class UnitView
	{
		/// <summary>
		/// This is the same absolute point (400, 640) as TowerDetail.Design.
		/// </summary>
		public static mDesign Design = new mDesign("UnitViewModule", new Vector3(400f, 640f, 0f),mDesign.PositionType.ABSOLUTE);
		public static mDesign Contents = new mDesign("Contents", new Vector3(0f,0f,0f),mDesign.PositionType.RELATIVE);
		
		public static Vector3 Position = new Vector3(-225f, -75f,0f);
		/// <summary>
		/// Stepping from Position by 150 gives x -225 + 150n, so n = 3 lands at 225 and mirrors the
		/// first slot.
		/// </summary>
		public static Vector3 Grid = new Vector3(150f,0f,0f);

		public static Vector3 GridEquipList = new Vector3(45f,0f,0f);
		public static Vector3 GridChange = new Vector3(160,0f,0f);


		/// <summary>
		/// y is -65 - 21 = -86. Stepping by GridEdit, the fourth slot lands at -258 + 3 × 172 =
		/// 258, which mirrors the first.
		/// </summary>
		public static Vector3 PositionEdit = new Vector3(-258, -65f-21f,0f);
		public static Vector3 GridEdit = new Vector3(172f,0f,0f);
		
		/// <summary>
		/// List rows start at y 300 and step down 150 each, so the third row sits at 0.
		/// </summary>
		public static Vector3 PositionList = new Vector3(0, 300f,0f);
		public static Vector3 GridList = new Vector3(0f, -150f,0f);
		public static class Leader
		{
			/// <summary>
			/// LeaderEdit sits 11 higher (86 against 75). This is the same 11 that separates
			/// Position.y of -75 from PositionEdit.y of -86. Each Position x also matches its
			/// layout's start x.
			/// </summary>
			public static mDesign Design = new mDesign("Leader", new Vector3(0f, 75f,0f));
			public static Vector3 Position = new Vector3(-225, 0f,0f);
			/// <summary>
			/// This right-pivot subject ends at x 525, 5 past the end of the left-pivot line at 70
			/// + 450 = 520.
			/// </summary>
			public static mDesign Subject = new mDesign("replace", "NumFont", new Vector3(525f, 45f, -55f),new Vector3(450f,34f,1),new mFont(34),ColorSet.Mono.c,UIWidget.Pivot.Right);
			public static mDesign Line = new mDesign("Plane", "MainAtlas", new Vector3(70f, 40f, -3f),new Vector3(450f, 4f,1),ColorSet.Mono.c,UIWidget.Pivot.Left);
			/// <summary>
			/// Both Label and Text clamp overflowing content. Label's width of 780 here compares
			/// with 475 in LeaderEdit.
			/// </summary>
			public static mDesign Label = new mDesign("replace", "MainFont", new Vector3(80f, 0f, -55f),new Vector3(780f,52f,1),new mFont(52,UILabel.Effect.Outline,ColorSet.Mono.a,new Vector2(3f,3f),UILabel.Overflow.ClampContent),ColorSet.Mono.e,UIWidget.Pivot.Left);
			public static mDesign Text = new mDesign("replace", "MainFont", new Vector3(85f, -50f, -55f),new Vector3(780f,28f,1),new mFont(28,UILabel.Effect.Outline,ColorSet.Mono.a,new Vector2(2f,2f),UILabel.Overflow.ClampContent),ColorSet.Mono.d,UIWidget.Pivot.Left);
		}
		public static class LeaderEdit
		{
			public static mDesign Design = new mDesign("Leader", new Vector3(0f, 86f,0f));
			public static Vector3 Position = new Vector3(-258, 0f,0f);
			/// <summary>
			/// This subject ends at x 568, 2 short of the line's end at 70 + 500 = 570.
			/// </summary>
			public static mDesign Subject = new mDesign("replace", "NumFont", new Vector3(568f, 45f, -55f),new Vector3(480f,34f,1),new mFont(34),ColorSet.Mono.d,UIWidget.Pivot.Right);
			public static mDesign Line = new mDesign("Plane", "MainAtlas", new Vector3(70f, 40f, -5f),new Vector3(500f, 4f,1),ColorSet.Mono.d,UIWidget.Pivot.Left);
			public static mDesign Label = new mDesign("replace", "MainFont", new Vector3(93f, 0f, -55f),new Vector3(475f,52f,1),new mFont(52,UILabel.Overflow.ClampContent),ColorSet.Mono.a,UIWidget.Pivot.Left);
			public static mDesign Text = new mDesign("replace", "MainFont", new Vector3(98f, -50f, -55f),new Vector3(470f,28f,1),new mFont(28,UILabel.Overflow.ClampContent),ColorSet.Mono.b,UIWidget.Pivot.Left);
		}
	}
}
