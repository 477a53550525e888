/*
 * Holds layout for a play information screen rooted at absolute (400, 640). It has a user card, a
 * level card and a versus block with stamina and bonus rows. The character position and the name
 * label come in mirrored pairs, each with its own pivot. Both card backgrounds use a Top pivot, so
 * y 0 is their top edge and they extend down by their height.
 */
using UnityEngine;

namespace Setting {
	public static class PlayInfomation {
	
		public static mDesign Design = new mDesign(
			"PlayInfomationModule",
			new Vector3(400, 640, 0),
			mDesign.PositionType.ABSOLUTE
			);
		
		public static mDesign Box = new mDesign(
			"Box",
			new Vector3(0, 0, 0),
			mDesign.PositionType.RELATIVE
			);
		
		
		/// <summary>
		/// SpaceY is negative, so adding it to InitY step by step gives 350, 315, 280 and so on.
		/// </summary>
		public static int InitY = 350;
		public static int SpaceY = -35;
	
		
		public static class User {
			/// <summary>
			/// With a Top pivot, this 380 by 200 frame runs from y 0 down to -200.
			/// </summary>
			public static mDesign Background = new mDesign(
				"Frame03",	"MainAtlas",
				new Vector3(0, 0, 1),
				new Vector3(380, 200, 1),
				mLayout.color(),
				UIWidget.Pivot.Top,
				mDesign.PositionType.RELATIVE
				);
			
			/// <summary>
			/// Both character positions sit at y -100, the frame's vertical middle, and mirror each
			/// other on x.
			/// </summary>
			public static Vector3 CharaPosition = new Vector3(-90, -100, 0);
			public static Vector3 CharaPositionRev = new Vector3(90, -100, 0);
			
			public static mDesign Name = new mDesign(
				"replace", "MainFont",
				new Vector3(145, -45, -55),
				new Vector3(300, 100, 1),
				new mFont(45, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(4, 4)),
				ColorSet.Mono.f,
				UIWidget.Pivot.TopRight,
				mDesign.PositionType.RELATIVE
				);
			
			/// <summary>
			/// NameRev mirrors Name's x (-145 against 145), flips the pivot from TopRight to
			/// BottomLeft, and widens the box from 300 to 350.
			/// </summary>
			public static mDesign NameRev = new mDesign(
				"replace", "MainFont",
				new Vector3(-145, -165, -55),
				new Vector3(350, 100, 1),
				new mFont(45, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(4, 4)),
				ColorSet.Mono.f,
				UIWidget.Pivot.BottomLeft,
				mDesign.PositionType.RELATIVE
				);
			
			/// <summary>
			/// VS sits at y -200, the bottom edge of the user frame, and uses NumFont.
			/// </summary>
			public static mDesign VS = new mDesign(
				"replace", "NumFont",
				new Vector3(0, -200, -60),
				new Vector3(300, 100, 1),
				new mFont(96, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(4, 4)),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);
			
			/// <summary>
			/// Winner sits at y -100, the middle of the frame. WinnerAngle holds a 12-degree
			/// rotation about z.
			/// </summary>
			public static mDesign Winner = new mDesign(
				"replace", "MainFont",
				new Vector3(0, -100, -62),
				new Vector3(300, 80, 1),
				new mFont(80, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(4, 4)),
				mLayout.color(),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);
			
			public static Vector3 WinnerAngle = new Vector3(0, 0, 12);
			public static Color DisableColor = ColorSet.Mono.b;
		}
		
		
		public static class Level {
			/// <summary>
			/// BackgroundVS uses the same frame sprite as the user card but is 370 tall, so it runs
			/// from y 0 down to -370.
			/// </summary>
			public static mDesign BackgroundVS = new mDesign(
				"Frame03",	"MainAtlas",
				new Vector3(0, 0, 1),
				new Vector3(380, 370, 1),
				mLayout.color(),
				UIWidget.Pivot.Top,
				mDesign.PositionType.RELATIVE
				);
			
			public static mDesign Label = new mDesign(
				"replace", "MainFont",
				new Vector3(0, -72, -55),
				new Vector3(350, 100, 1),
				new mFont(64, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(3, 3)),
				ColorSet.Mono.f,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
				);		
		}
		
		public static class VS {
			public static mDesign Title = new mDesign(
				"replace", "MainFont",
				new Vector3(-150, -125, -55),
				new Vector3(450, 36, 1),
				new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(2, 2), UILabel.Overflow.ResizeFreely),
				ColorSet.Mono.f,
				UIWidget.Pivot.Left,
				mDesign.PositionType.RELATIVE
				);
		
			/// <summary>
			/// Line has a Right pivot at x 160 and is 80 wide, so it spans x 80 to 160 and is 5
			/// units tall.
			/// </summary>
			public static mDesign Line = new mDesign(
				"Plane", "MainAtlas",
				new Vector3(160, -120, 1),
				new Vector3(80, 5, 1),
				ColorSet.Mono.b,
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
				);

			
			/// <summary>
			/// Stamina, ExpLabel and GoldLabel all use a Right pivot with their right edges at x
			/// 145, so their numbers line up on the right.
			/// </summary>
			public static mDesign Stamina = new mDesign(
				"replace", "NumFont",
				new Vector3(145, -175, -60),
				new Vector3(300, 45, 1),
				new mFont(45),
				ColorSet.Mono.a,
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
				);
			
			public static class Bonus {
				/// <summary>
				/// The exp row sits at y -265 and -270 and the gold row at -310 and -317. In each
				/// row a right-pivoted title near x -35 is followed by a 155-wide number label. The
				/// gold title is an atlas sprite rather than text.
				/// </summary>
				public static mDesign ExpTitle = new mDesign(
					"replace", "MainFont",
					new Vector3(-40, -265, -55),
					new Vector3(240, 36, 1),
					new mFont(30),
					ColorSet.Mono.c,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign ExpLabel = new mDesign(
					"replace", "NumFont",
					new Vector3(145, -270, -60),
					new Vector3(155, 40, 1),
					new mFont(40),
					ColorSet.Mono.a,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
					);

				public static mDesign GoldTitle = new mDesign(
					"MonoGold", "MainAtlas",
					new Vector3(-33, -310, -5),
					new Vector3(56, 56, 1),
					mLayout.color(),
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
					);
				
				public static mDesign GoldLabel = new mDesign(
					"replace", "NumFont",
					new Vector3(145, -317, -60),
					new Vector3(155, 40, 1),
					new mFont(40),
					ColorSet.Mono.a,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
					);
	
			}
		}
		
	}
}
