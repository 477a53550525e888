/*
 * Holds layout for a parameter list at absolute (400, 640). Each row has an icon inside a
 * red-tinted frame, a left-aligned name label and a right-aligned value label. Three seven-entry
 * arrays give each slot's offset, name and icon name, and slot 0 holds "None" in both string
 * arrays.
 */
using UnityEngine;

namespace Setting {
	public static class ParamList {
		public static mDesign Design = new mDesign(
			"ParamListModule",
			new Vector3(400, 640, 0),
			mDesign.PositionType.ABSOLUTE
			);
		
		public static mDesign Contents = new mDesign(
			"Contents",
			new Vector3(0, 0, 0),
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign Item = new mDesign(
			"ParamItem",
			new Vector3(0, 0, 0),
			mDesign.PositionType.RELATIVE
			);	
		
		public static mDesign Icon = new mDesign(
			"replace", "MainAtlas",
			new Vector3(-325, 0, -15),
			new Vector3(32, 32, 1),
			ColorSet.Mono.e,
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		/// <summary>
		/// Frame is a 48-unit square around the 32-unit Icon at the same (-325, 0), leaving an
		/// 8-unit margin on each side.
		/// </summary>
		public static mDesign Frame = new mDesign(
			"CharaFrame", "MainAtlas",
			new Vector3(-325, 0, -10),
			new Vector3(48, 48, 0),
			mLayout.color(ColorSet.Red.b, 1.0f),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		/// <summary>
		/// Label has a Left pivot at x -285 and Top has a Right pivot at x -25, so each text grows
		/// inward from that fixed edge.
		/// </summary>
		public static mDesign Label = new mDesign(
			"replace", "MainFont",
			new Vector3(-285, -3, -55),
			new Vector3(225, 42, 1),
			new mFont(42, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2, 2)),
			ColorSet.Mono.e,
			UIWidget.Pivot.Left,
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign Top = new mDesign(
			"replace", "MainFont",
			new Vector3(-25, -3, -55),
			new Vector3(250, 42, 1),
			new mFont(42, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2, 2)),
			ColorSet.Mono.e,
			UIWidget.Pivot.Right,
			mDesign.PositionType.RELATIVE
			);
		
		/// <summary>
		/// Slots 1 to 6 form two columns (x 0 and 375) by three rows (y 52, 0 and -52). Slot 3 and
		/// slot 0 both sit at the origin.
		/// </summary>
		public static Vector3[] Position = new Vector3[7]{
			new Vector3( 0, 0, 0),
			new Vector3( 0, 52, 0),
			new Vector3( 375, 52, 0),
			new Vector3( 0, 0, 0),
			new Vector3( 375, 0, 0),
			new Vector3( 0, -52, 0),
			new Vector3( 375, -52, 0),
		};
		
		public static string[] Name = new string[7]{
			"None",
			"PerformancePoint",
			"AtkPoint",
			"AtkPoint",
			"AtkPoint",
			"AtkPoint",
			"AtkPoint",
		};
		
		public static string[] IconName = new string[7]{
			"None",
			"CureIcon",
			"LightIcon",
			"DarkIcon",
			"FireIcon",
			"WaterIcon",
			"LeafIcon",
		};
	}
}
