/*
 * Holds fixed layout values for a compact parameter row. It includes a module root at absolute
 * (400, 640), relative containers for contents and items, an arrow, an icon, a frame and a
 * right-aligned label, plus per-slot offsets. Every field is a static initializer, so each value
 * is built once when the class is first used and is shared by every reader.
 */
using UnityEngine;

namespace Setting {
	public static class MiniParamList {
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
		
		public static mDesign Arrow = new mDesign(
			"TrianglePlane", "MainAtlas",
			new Vector3(-13, 0, -20),
			new Vector3(24, 24, 1),
			ColorSet.Yellow.b,
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
			
		/// <summary>
		/// UpColor is the same colour Arrow starts with. The two angles are opposite quarter turns
		/// about z, giving the same sprite two facings.
		/// </summary>
		public static Color UpColor = ColorSet.Yellow.b;
		public static Color DownColor = ColorSet.Blue.b;
		public static Vector3 UpAngle = new Vector3(0, 0, 90);
		public static Vector3 DownAngle = new Vector3(0, 0, -90);		
		
		public static mDesign Icon = new mDesign(
			"replace", "MainAtlas",
			new Vector3(-45, 0, -15),
			new Vector3(24, 24, 1),
			ColorSet.Mono.e,
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
				
		/// <summary>
		/// Frame is a 36-unit square at Icon's x and y, around the 24-unit Icon, which leaves a
		/// 6-unit margin on each side. Its z is -10, against -15 for Icon.
		/// </summary>
		public static mDesign Frame = new mDesign(
			"Plane", "MainAtlas",
			new Vector3(-45, 0, -10),
			new Vector3(36, 36, 0),
			mLayout.color(ColorSet.Red.b, 1.0f),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign Top = new mDesign(
			"replace", "MainFont",
			new Vector3(56, 0, -55),
			new Vector3(400, 40, 1),
			new mFont(28, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2, 2)),
			ColorSet.Mono.e,
			UIWidget.Pivot.Right,
			mDesign.PositionType.RELATIVE
			);
	
		/// <summary>
		/// Slot 0 is the origin. Slots 1 to 6 are mirrored pairs around x 0 (±329, ±196, ±64),
		/// spaced about 132 apart.
		/// </summary>
		public static Vector3[] Position = new Vector3[7]{
			new Vector3( 0, 0, 0),
			new Vector3( -329, 0, 0),
			new Vector3( -196, 0, 0),
			new Vector3( -64, 0, 0),
			new Vector3( 64, 0, 0),
			new Vector3( 196, 0, 0),
			new Vector3( 329, 0, 0),
		};
	}	
}
