/*
 * Holds layout for a popup box: a root, a 20-unit downward move with an AnimationTime of 350, and
 * two variants named User and Chara. Each variant has a window frame and a parameter row made of a
 * subject label, Prev and Next labels, and an arrow between them. The two variants share structure
 * and sprite names and differ only in size. User rows use size 42 text stepped 80 apart, while
 * Chara rows use size 32 text stepped 32 apart.
 */
using UnityEngine;

namespace Setting {
	public static class PopupBox {

		public static mDesign Design = new mDesign(
			"PopupBox",
			new Vector3(0, 0, 0),
			mDesign.PositionType.RELATIVE
			);
		
		public static Vector3 AnimationMove = new Vector3(0, -20, 0);
		public static int AnimationTime = 350;
		
		
		public static class User {
			public static mDesign Background = new mDesign(
				"WindowFrame01",	"MainAtlas",
				new Vector3( 0, 0, -1),
				new Vector3(600, 180, 1),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);
			
			public static class Parameter {
				/// <summary>
				/// Design starts rows at y 40, and one Grid step of -80 reaches -40, so two rows
				/// sit evenly about the centre of the 180-tall frame.
				/// </summary>
				public static mDesign Design = new mDesign(
					"ParameterModule",
					new Vector3(0, 40, 0),
					mDesign.PositionType.RELATIVE
					);	
				
				/// <summary>
				/// Subject's Left pivot at x -250 makes its text start there, while Prev and Next
				/// use Right pivots that end at x 100 and 250.
				/// </summary>
				public static mDesign Subject = new mDesign(
					string.Empty, "MainFont",
					new Vector3(-250, 0, -55),
					new Vector3(200, 42, 0),
					new mFont(42),
					ColorSet.Mono.f,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign Prev = new mDesign(
					"replace", "MainFont",
					new Vector3(100, 0, -55),
					new Vector3(200, 42, 1),
					new mFont(42),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign Next = new mDesign(
					"replace", "MainFont",
					new Vector3(250, 0, -55),
					new Vector3(200, 42, 1),
					new mFont(42),
					mLayout.color(),
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
					);
				
				/// <summary>
				/// Arrow at x 135 lies between Prev's right edge at 100 and Next's right edge at
				/// 250.
				/// </summary>
				public static mDesign Arrow = new mDesign(
					"PlayIcon",	"MainAtlas",
					new Vector3(135, 5, -6),
					new Vector3(36, 48, 1),
					ColorSet.Mono.d,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
				
				public static Vector3 Grid = new Vector3(0, -80, 0);
				
			}
		}
		
		public static class Chara {
			/// <summary>
			/// Chara's frame is 615 by 80, wider and much shorter than User's 600 by 180.
			/// </summary>
			public static mDesign Background = new mDesign(
				"WindowFrame01",	"MainAtlas",
				new Vector3( 0, 0, -1),
				new Vector3(615, 80, 1),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);
			
			public static class Parameter {
				/// <summary>
				/// Design starts at y 16, half of one 32-unit Grid step, so rows at 16 and -16 are
				/// centred on the 80-tall frame.
				/// </summary>
				public static mDesign Design = new mDesign(
					"ParameterModule",
					new Vector3(0, 16, 0),
					mDesign.PositionType.RELATIVE
					);	
				
				public static mDesign Subject = new mDesign(
					string.Empty, "MainFont",
					new Vector3(-260, 0, -55),
					new Vector3(180, 32, 0),
					new mFont(32),
					ColorSet.Mono.f,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign Prev = new mDesign(
					"replace", "MainFont",
					new Vector3(80, 0, -55),
					new Vector3(200, 32, 1),
					new mFont(32),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign Next = new mDesign(
					"replace", "MainFont",
					new Vector3(260, 0, -55),
					new Vector3(200, 32, 1),
					new mFont(32),
					mLayout.color(),
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
					);
				
				/// <summary>
				/// Arrow at x 120 lies between Prev's right edge at 80 and Next's right edge at
				/// 260.
				/// </summary>
				public static mDesign Arrow = new mDesign(
					"PlayIcon",	"MainAtlas",
					new Vector3(120, 0, -6),
					new Vector3(36, 48, 1),
					ColorSet.Mono.d,
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE
					);
				
				/// <summary>
				/// The -32 Grid step matches the size 32 text, so these rows pack tighter than
				/// User's 80-unit step.
				/// </summary>
				public static Vector3 Grid = new Vector3(0, -32, 0);
				
			}
			
		}
	}
	
}
