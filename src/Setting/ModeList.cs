/*
 * Lays out a horizontally scrolling mode picker. It has an absolute root, a soft-clipped scroll
 * panel with an 800 by 300 view, an inner panel, and per-entry background, thumbnail, title and
 * selection frame, with left and right arrows and move steps for paging. The clip view, the panel
 * and both arrows all sit at y -100, so they share one row.
 */
using UnityEngine;

namespace Setting {
	public static class ModeList {
		public static mDesign Design = new mDesign(
			"ModeListModule",
			new Vector3(400, 640, -1),
			mDesign.PositionType.ABSOLUTE
			);
				
		public static mScrollPanel ListView = new mScrollPanel(
			UIDrawCall.Clipping.SoftClip,
			new Vector3(0, 0, 0),
			new mDesign(
				"ClipView",
				new Vector3(0, -100, -1),
				new Vector3(800, 300, 1),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				)
			);
		
		public static mDesign Panel = new mDesign(
			"ModeListModulePanel",
			new Vector3(0, -100, 0),
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign Background = new mDesign(
			"Frame01",	"MainAtlas",
			new Vector3(0, 0, 1),
			new Vector3(600, 200, 1),
			mLayout.color(ColorSet.Mono.f, 0.65f),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		/// <summary>
		/// Thumb is 560 by 180 inside the 600 by 200 Background, inset 20 units left and right and
		/// 10 top and bottom. Title's x of -280 is Thumb's left edge, and with a Left pivot the
		/// title starts there.
		/// </summary>
		public static mDesign Thumb = new mDesign(
			"replace",
			new Vector3(0, 0, -15),
			new Vector3( 560, 180, 1),
			mLayout.color(),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign Title = new mDesign(
			"replace", "MainFont",
			new Vector3(-280, 90, -55),
			new Vector3(520, 140, 1),
			new mFont(80, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(6, 6), UILabel.Overflow.ResizeFreely),
			ColorSet.Mono.f,
			UIWidget.Pivot.Left,
			mDesign.PositionType.RELATIVE
			);
		
		/// <summary>
		/// Entries are 620 apart, 20 more than the 600-wide Background, which leaves a 20-unit gap
		/// between neighbours.
		/// </summary>
		public static Vector3 Grid = new Vector3( 620, 0, 0);
		
		public static mDesign LeftArrow = new mDesign(
			"Triangle",	"MainAtlas",
			new Vector3(-360, -100, -25),
			new Vector3(80, 80, 1),
			mLayout.color(0.75f),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign RightArrow = new mDesign(
			"Triangle",	"MainAtlas",
			new Vector3( 360, -100, -25),
			new Vector3(80, 80, 1),
			mLayout.color(0.75f),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		public static Color ClickArrowColor = mLayout.color(ColorSet.Blue.c, 0.95f);
		/// <summary>
		/// The move steps are ±300, half the 600-unit Background width rather than the 620 Grid
		/// spacing.
		/// </summary>
		public static int LeftMoveX = -300;
		public static int RightMoveX = 300;



		/// <summary>
		/// Select uses the same sprite, size and centre as Background, tinted blue at half alpha,
		/// with a z of -45 against Background's 1.
		/// </summary>
		public static mDesign Select = new mDesign(
			"Frame01",	"MainAtlas",
			new Vector3(0, 0, -45),
			new Vector3(600, 200, 1),
			mLayout.color(ColorSet.Blue.c, 0.5f),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
	}
}
