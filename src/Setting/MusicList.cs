/*
 * Lays out a horizontally paged music list. It has an absolute root at (400, 590), left and right
 * arrows, a 380-unit step between items, and per-item thumbnail and selection planes of 352 by
 * 560. A nested Folder group adds a smaller square thumbnail inside a frame, stacked background
 * and foreground frames, and label, shop label and info text placed below.
 */
using UnityEngine;

namespace Setting {
	public static class MusicList {
		public static mDesign Design = new mDesign(
			"MusicListModule",
			new Vector3(400, 590, 1),
			mDesign.PositionType.ABSOLUTE
			);
		
		/// <summary>
		/// A Grid of 380 leaves 28 units between the 352-wide items.
		/// </summary>
		public static Vector3 Grid = new Vector3( 380, 0, 0);
		
		/// <summary>
		/// The arrows sit at ±315 with y 50, the same y as Item.Design. Adding ArrowOffset's -50
		/// brings that y back to 0.
		/// </summary>
		public static mDesign LeftArrow = new mDesign(
			"Triangle",	"MainAtlas",
			new Vector3(-315, 50, -35),
			new Vector3(96, 96, 1),
			mLayout.color(0.75f),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign RightArrow = new mDesign(
			"Triangle",	"MainAtlas",
			new Vector3( 315, 50, -35),
			new Vector3(96, 96, 1),
			mLayout.color(0.75f),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		public static Vector3 ArrowOffset = new Vector3( 0, -50, 0);
		
		public static Color ClickArrowColor = mLayout.color(ColorSet.Blue.c, 0.95f);
		public static Color UnDisableColor = mLayout.color();
		/// <summary>
		/// Each move step is ±190, half the 380 Grid.
		/// </summary>
		public static int LeftMoveX = -190;
		public static int RightMoveX = 190;
		
		
		public static class Item {
			public static mDesign Design = new mDesign( 
				"MusicListObject",
				new Vector3(0, 50, 1),
				mDesign.PositionType.RELATIVE
				);
			
			/// <summary>
			/// Design4Item differs from Design only in y, which is 0 instead of 50.
			/// </summary>
			public static mDesign Design4Item = new mDesign( 
				"MusicListObject",
				new Vector3(0, 0, 1),
				mDesign.PositionType.RELATIVE
				);
			
			public static mDesign Thumb = new mDesign(
				"Thumb",	
				new Vector3(0, 0, -25),
				new Vector3(352, 560, 1),
				ColorSet.Mono.b,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);
			
			
			/// <summary>
			/// Select covers Thumb exactly, with the same size and centre, in half-alpha blue. Its
			/// z is -80 against Thumb's -25.
			/// </summary>
			public static mDesign Select = new mDesign(
				"Plane", "MainAtlas",
				new Vector3(0, 0, -80),
				new Vector3(352, 560, 1),
				mLayout.color(ColorSet.Blue.c, 0.5f),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);
			
			
			public static class Folder {				
				public static mDesign Thumb = new mDesign(
					"Thumb",	
					new Vector3(0, 110, -25),
					new Vector3(200, 200, 1),
					ColorSet.Mono.b,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
				
				/// <summary>
				/// Foreground is 20 units smaller than Background on each axis, leaving a 10-unit
				/// border, and it sits one unit further along negative z.
				/// </summary>
				public static mDesign Background = new mDesign(
					"Frame01",	"MainAtlas",
					new Vector3(0, 0, 0),
					new Vector3(352, 560, 1),
					mLayout.color(ColorSet.Mono.f, 0.65f),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign Foreground = new mDesign(
					"Frame01",	"MainAtlas",
					new Vector3(0, 0, -1),
					new Vector3(332, 540, 1),
					mLayout.color(ColorSet.Mono.black, 0.95f),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
				
				/// <summary>
				/// Frame is a 225-unit square around the 200-unit Thumb at the same (0, 110),
				/// leaving 12.5 units on each side.
				/// </summary>
				public static mDesign Frame = new mDesign(
					"CharaFrame",	"MainAtlas",
					new Vector3(0, 110, -6),
					new Vector3(225, 225, 1),
					ColorSet.Mono.d,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign Label = new mDesign(
					"replace", "MainFont",
					new Vector3(0, -135, -55),
					new Vector3(520, 42, 1),
					new mFont(42),
					ColorSet.Mono.e,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
				
				/// <summary>
				/// ShopLabel has the same position as Label but uses a 286 by 168 box and size 36
				/// text, instead of 520 by 42 and size 42.
				/// </summary>
				public static mDesign ShopLabel = new mDesign(
					"replace", "MainFont",
					new Vector3(0, -135, -55),
					new Vector3(286, 168, 1),
					new mFont(36),
					ColorSet.Mono.e,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign Info = new mDesign(
					"replace", "MainFont",
					new Vector3(0, -200, -55),
					new Vector3(520, 30, 1),
					new mFont(30),
					ColorSet.Mono.e,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
			}
		}
	}
}
