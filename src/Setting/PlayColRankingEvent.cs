/*
 * Layout for the ranking-event screen, split into three nested classes for stacked panels. Image
 * sits at the top with its background at y 145, Term in the middle at y -190, and Msg at the
 * bottom at y -315; each uses a WindowFrame01 background 750 wide. Text designs sit at z -55 and
 * backgrounds at z -2.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class PlayColRankingEvent
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		
		public static class Image
		{
			static public mDesign Background = new mDesign(
													"WindowFrame01", "MainAtlas",
													new Vector3(   0f, 145f, -2f),
													new Vector3(   750f,  280f,   1f),
													mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Clip uses the shorter constructor with only a name, position, size and position
			/// type. Its 735 by 275 box is slightly smaller than the 750 by 280 background.
			/// </summary>
			static public mDesign Clip = new mDesign(
													"Clip",
													new Vector3(   0f, 72.5f, -10f),
													new Vector3( 735f, 275f, 0f),
													mDesign.PositionType.RELATIVE);
			/// <summary>
			/// The texture box is 800 by 500, larger than the clip box, at z -5.
			/// </summary>
			static public mDesign Texture = new mDesign(
													"replace",
													new Vector3(   0f, 0f, -5f),
													new Vector3( 800f,  500f,   1f),
													mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			/// <summary>
			/// Subject and Label share y -10 but are anchored from opposite sides. Subject is
			/// left-pivoted at x 285 in MainFont size 45, and Label is right-pivoted at x 275 in
			/// NumFont size 72.
			/// </summary>
			static public mDesign Subject = new mDesign(
													"replace", "MainFont",
													new Vector3( 285f,  -10f, -55f),
													new Vector3( 560f,   45f,   1f),
													new mFont(45, UILabel.Effect.Outline, ColorSet.Mono.a,new Vector2(3,3)), ColorSet.Mono.e,
													UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			static public mDesign Label = new mDesign(
													"replace", "NumFont",
													new Vector3( 275f,  -10f, -55f), new Vector3( 700f,  72f,   1f),
													new mFont(72, UILabel.Effect.Outline, ColorSet.Mono.a,new Vector2(4,4)), mLayout.color(),
													UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
			static public mDesign RankSubjectJP = new mDesign(
													"replace", "MainFont",
													new Vector3( 285f,   70f, -55f), new Vector3( 560f,   56f,   1f),
													new mFont(56, UILabel.Effect.Outline, ColorSet.Mono.a,new Vector2(3,3)), ColorSet.Mono.e,
													UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			/// <summary>
			/// The rank label uses NumFont at size 150 with a 5 by 5 outline. The JP and EN copies
			/// differ only in x: 280 versus 347.
			/// </summary>
			static public mDesign RankLabelJP = new mDesign(
													"replace", "NumFont",
													new Vector3( 280f,   80f, -55f), new Vector3( 500f,  150f,   1f),
													new mFont(150, UILabel.Effect.Outline, ColorSet.Mono.a,new Vector2(5,5)), mLayout.color(),
													UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
			/// <summary>
			/// The EN subject moves from x 285 to -175 and keeps the JP subject's left pivot, size
			/// and font.
			/// </summary>
			static public mDesign RankSubjectEN = new mDesign(
													"replace", "MainFont",
													new Vector3(-175f,   70f, -55f), new Vector3( 560f,   56f,   1f),
													new mFont(56, UILabel.Effect.Outline, ColorSet.Mono.a,new Vector2(3,3)), ColorSet.Mono.e,
													UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			static public mDesign RankLabelEN = new mDesign(
													"replace", "NumFont",
													new Vector3( 347f,   80f, -55f), new Vector3( 500f,  150f,   1f),
													new mFont(150, UILabel.Effect.Outline, ColorSet.Mono.a,new Vector2(5,5)), mLayout.color(),
													UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
		}
		/// <summary>
		/// Term row: the subject is left-pivoted at x -340 and the label right-pivoted at x 340,
		/// both at y -192; the label is coloured Green.c.
		/// </summary>
		public static class Term
		{
			static public mDesign Background = new mDesign(
													"WindowFrame01", "MainAtlas",
													new Vector3(   0f, -190f, -2f),
													new Vector3( 750f,   80f, 1f),
													mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			static public mDesign Subject = new mDesign(
													"replace", "MainFont",
													new Vector3(-340f, -192f, -55f), new Vector3( 400f,   36f,   1f),
													new mFont(36), ColorSet.Mono.e,
													UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
			static public mDesign Label = new mDesign(
													"replace", "MainFont",
													new Vector3( 340f, -192f, -55f), new Vector3( 860f,   36f,   1f),
													new mFont(36), ColorSet.Green.c,
													UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
		}
		/// <summary>
		/// The 750 by 150 background is centred at y -315, so it spans -390 to -240. The label's
		/// TopLeft pivot at y -265 with height 104 reaches down to -369, inside the panel.
		/// </summary>
		public static class Msg
		{
			static public mDesign Background = new mDesign(
													"WindowFrame01", "MainAtlas",
													new Vector3(   0f, -315f, -2f),
													new Vector3( 750f,  150f, 1f),
													mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			static public mDesign Label = new mDesign(
													"replace", "MainFont",
													new Vector3(-340f, -265f, -55f), new Vector3( 680f,  104f,   1f),
													new mFont(26), ColorSet.Mono.e,
													UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE);
		}
	}
}
