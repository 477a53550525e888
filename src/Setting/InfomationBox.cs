/*
 * Static layout table for information rows, built by static initializers and read by other code to
 * place frames, labels, gauges, icons and badges. Nested classes group settings per row kind
 * (menu, artist, character, quest, user, music, event, batch). Many share coordinates so their
 * pieces line up inside one 750-wide row. Fields are public, static and not readonly, so a caller
 * that replaces one changes it for every later reader. Overlapping pieces, such as a background
 * and its foreground or a gauge and its fill, are set apart only by their third coordinate and
 * colour.
 */
using UnityEngine;

namespace Setting {
	public static class InfomationBox {
		static public mDesign Design = new mDesign(
		   "InfoModule", new Vector3(0, 0, 0)
		);
		/// <summary>
		/// Equals Background's 750x160. Grid's 180 is 20 more than the 160 row height.
		/// </summary>
		static public Vector3 ColSize = new Vector3(750, 160, 1);
		static public Vector3 Grid = new Vector3(0, 180, 0);
		/// <summary>
		/// Foreground below shares this centre, is one unit further along -z and is 700x140,
		/// leaving 25 on each side and 10 top and bottom inside this 750x160 frame.
		/// </summary>
		static public mDesign Background = new mDesign(
			"Frame01", "MainAtlas",
			new Vector3(0, 0, 0),
			new Vector3(750, 160, 1),
			mLayout.color(ColorSet.Mono.f, 0.65f),
			UIWidget.Pivot.Center
		);
		static public mDesign Foreground = new mDesign(
			"Frame01", "MainAtlas",
			new Vector3(0, 0, -1),
			new Vector3(700, 140, 1),
			mLayout.color(ColorSet.Mono.black, 0.95f),
			UIWidget.Pivot.Center
		);
		/// <summary>
		/// At 785x203 this frame is larger than the 750x160 one, adding 17.5 on each side
		/// horizontally and 21.5 vertically.
		/// </summary>
		static public mDesign BackgroundMedia = new mDesign(
			"Frame03", "MainAtlas",
			new Vector3(0, 0, 0),
			new Vector3(785, 203, 1),
			mLayout.color(),
			UIWidget.Pivot.Center
		);
		/// <summary>
		/// Title and Label start at the same x, -165, with Title 70 higher (25 against -45).
		/// Title's 900 width exceeds the 750 row and is passed ClampContent.
		/// </summary>
		static public mDesign Title = new mDesign(
			"replace", "MainFont",
			new Vector3(-165, 25, -55),
			new Vector3(900, 48, 1),
			new mFont(48, UILabel.Overflow.ClampContent ),
			ColorSet.Mono.e, 
			UIWidget.Pivot.Left
		);
		static public mDesign Label = new mDesign(
			"replace", "MainFont",
			new Vector3(-165, -45, -55),
			new Vector3(330, 35, 1),
			new mFont(35),
			ColorSet.Mono.d,
			UIWidget.Pivot.Left
		);
		/// <summary>
		/// Right-pivoted at 320 on nearly Label's line (-42 against -45), so the two fill one line
		/// from opposite ends.
		/// </summary>
		static public mDesign Info = new mDesign(
			"replace", "MainFont",
			new Vector3(320, -42, -55),
			new Vector3(450, 42, 1),
			new mFont(42),
			ColorSet.Mono.d, 
			UIWidget.Pivot.Right
		);
		/// <summary>
		/// Left-pivoted at -212 and 530 long, it reaches x 318, just short of Info's right edge at
		/// 320, and its y of -10 lies between Title and Label.
		/// </summary>
		static public mDesign Line = new mDesign(
			"Plane", "MainAtlas",
			new Vector3(-212, -10, -2),
			new Vector3(530, 6, 1),
			ColorSet.Mono.c,
			UIWidget.Pivot.Left
		);
		/// <summary>
		/// Same blue as Select, but with 0.15 as the second argument instead of 0.5.
		/// </summary>
		static public UnityEngine.Color HighLightColor = mLayout.color(ColorSet.Blue.c, 0.15f);
		static public UnityEngine.Color DisableColor = mLayout.color(ColorSet.Mono.black, 0.35f );
		static public UnityEngine.Color DisableFGColor = ColorSet.Mono.c;
		/// <summary>
		/// OnColor and OffColor pair green and red from the same b shade.
		/// </summary>
		static public UnityEngine.Color OnColor = ColorSet.Green.b;
		static public UnityEngine.Color OffColor = ColorSet.Red.b;
		static public UnityEngine.Color SequenceColor = new UnityEngine.Color( 0.2f, 0.2f, 0.2f );
		/// <summary>
		/// Covers the whole 750x160 row at z -45, further along -z than Background (0) and
		/// Foreground (-1).
		/// </summary>
		static public mDesign Select = new mDesign(
			"Plane", "MainAtlas",
			new Vector3(0, 0, -45),
			new Vector3(750, 160, 1),
			mLayout.color(ColorSet.Blue.c, 0.5f),
			UIWidget.Pivot.Center
		);
		/// <summary>
		/// 200 tall: 40 more than a row and 20 more than the 180 Grid step.
		/// </summary>
		static public mDesign Dummy = new mDesign(
			"Plane", "MainAtlas",
			new Vector3(0, 0, 0),
			new Vector3(750, 200, 1),
			mLayout.color(0),
			UIWidget.Pivot.Center
		);

		/// <summary>
		/// Thumb reuses Foreground's 700x140 inset but is built without an atlas name.
		/// </summary>
		public static class Menu {
			static public mDesign Thumb = new mDesign(
				"Frame01",
				new Vector3(0, 0, -1),
				new Vector3(700, 140, 1),
				mLayout.color(),
				UIWidget.Pivot.Center
			);
			/// <summary>
			/// Title and Label share x -300 and the black Outline8 style, at sizes 56 and 36, both
			/// with ClampContent. A width of 550 keeps each between -300 and 250.
			/// </summary>
			static public mDesign Title = new mDesign(
				"replace", "MainFont",
				new Vector3(-300, 20, -55),
				new Vector3(550, 56, 1),
				new mFont(56, UILabel.Effect.Outline8,
				          ColorSet.Mono.black,
				          new Vector2(4, 4),
				          UILabel.Overflow.ClampContent
				),
				ColorSet.Mono.e, 
				UIWidget.Pivot.Left
			);
			static public mDesign Label = new mDesign(
				"replace", "MainFont", 
				new Vector3(-300, -35, -55),
				new Vector3(550, 36, 1),
				new mFont(36, UILabel.Effect.Outline8,
				          ColorSet.Mono.black,
				          new Vector2(4, 4),
				          UILabel.Overflow.ClampContent
				),
				ColorSet.Mono.e,
				UIWidget.Pivot.Left
			);
			/// <summary>
			/// BarBG and BarFG describe the same 600x36 strip from x -300 to 300, differing only in
			/// colour and z (-2 against -3). Label is right-pivoted at 320, just past the strip's
			/// end.
			/// </summary>
			public static class Bar {
				static public mDesign Label = new mDesign(
					"replace", "NumFont",
					new Vector3(320, -42, -60),
					new Vector3(200, 45, 1),
					new mFont(45, UILabel.Effect.Outline,
					          ColorSet.Mono.black,
					          new Vector2(4, 4)
					),
					ColorSet.Mono.e, 
					UIWidget.Pivot.Right
				);
				static public mDesign BarBG = new mDesign(
					"Plane", "MainAtlas",
					new Vector3(-300, -36, -2),
					new Vector3(600, 36, 1),
					Color.black,
					UIWidget.Pivot.Left
				);
				static public mDesign BarFG = new mDesign(
					"Plane", "MainAtlas",
					new Vector3(-300, -36, -3),
					new Vector3(600, 36, 1),
					ColorSet.Mono.c,
					UIWidget.Pivot.Left
				);
			}
			public class Infomation {
				/// <summary>
				/// Design places this box at (251,57,-10). Its pieces form two rows: gold near y 0
				/// and Prizm near y -50.
				/// </summary>
				public static class Map {
					static public mDesign Design = new mDesign(
						"InfomationBox", new Vector3(251, 57, -10)
					);
					/// <summary>
					/// BackgroundGold, 220 wide and centred at 30, spans -80 to 140.
					/// BackgroundPrizm, 140 wide and centred at 70, spans 0 to 140, so both frames
					/// end at x 140.
					/// </summary>
					static public mDesign BackgroundGold = new mDesign(
						"OptionFrame01", "MainAtlas",
						new Vector3(30, 0, -5),
						new Vector3(220, 80, 1),
						mLayout.color(),
						UIWidget.Pivot.Center
					);
					static public mDesign BackgroundPrizm = new mDesign(
						"OptionFrame01", "MainAtlas",
						new Vector3(70, -50, -5),
						new Vector3(140, 80, 1),
						mLayout.color(),
						UIWidget.Pivot.Center
					);
					static public mDesign PrizmTitle = new mDesign(
						"Prizm", "MainAtlas",
						new Vector3(45, -50, -6),
						new Vector3(42, 42, 1),
						mLayout.color(),
						UIWidget.Pivot.Center
					);
					/// <summary>
					/// PrizmLabel and GoldLabel are both right-pivoted at x 112, so their numbers
					/// share a right edge. The gold label gets 120 of width, the Prizm label 60.
					/// </summary>
					static public mDesign PrizmLabel = new mDesign(
						"replace", "NumFont",
						new Vector3(112, -56, -60),
						new Vector3(60, 32, 1),
						new mFont(32),
						ColorSet.Mono.a, 
						UIWidget.Pivot.Right
					);
					static public mDesign GoldTitle = new mDesign(
						"Gold", "MainAtlas",
						new Vector3(-35, -2, -5),
						new Vector3(42, 42, 1),
						mLayout.color(),
						UIWidget.Pivot.Center
					);
					static public mDesign GoldLabel = new mDesign(
						"replace", "NumFont",
						new Vector3(112, -6, -60),
						new Vector3(120, 32, 1),
						new mFont(32),
						ColorSet.Mono.a,
						UIWidget.Pivot.Right
					);
					/// <summary>
					/// Centred at -20 on the Prizm row's height (-52), left of the Prizm icon at
					/// 45.
					/// </summary>
					static public mDesign Or = new mDesign(
						"replace", "MainFont",
						new Vector3(-20, -52, -55),
						new Vector3(200, 36, 1),
						new mFont(36, UILabel.Effect.Outline,
					          ColorSet.Mono.black,
					          new Vector2(2, 2)
						),
						ColorSet.Mono.f, 
						UIWidget.Pivot.Center
					);
					/// <summary>
					/// Its 50 equals the y gap between GoldLabel (-6) and PrizmLabel (-56).
					/// </summary>
					static public Vector3 PrizmOffset = new Vector3(0, 50,0);
					static public string TicketIcon = "Ticket";
				}
				/// <summary>
				/// The strip runs from -165 for 485, ending at 320, which is where Label's right
				/// pivot sits.
				/// </summary>
				public static class Bar {
					static public mDesign Subject = new mDesign(
						"replace", "MainFont",
						new Vector3(-165, -48, -48),
						new Vector3(300, 28, 1),
						new mFont(28, UILabel.Effect.Outline,
						          ColorSet.Mono.black,
						          new Vector2(3, 3)
						),
						ColorSet.Mono.e, 
						UIWidget.Pivot.Left
					);
					static public mDesign Label = new mDesign(
						"replace", "NumFont",
						new Vector3(320, -48, -60),
						new Vector3(200, 45, 1),
						new mFont(45, UILabel.Effect.Outline,
						          ColorSet.Mono.black,
						          new Vector2(4, 4)
						),
						ColorSet.Mono.e, 
						UIWidget.Pivot.Right
					);
					static public mDesign BarBG = new mDesign(
						"Plane", "MainAtlas",
						new Vector3(-165, -42, -2),
						new Vector3(485, 36, 1),
						Color.black,
						UIWidget.Pivot.Left
					);
					static public mDesign BarFG = new mDesign(
						"Plane", "MainAtlas",
						new Vector3(-165, -42, -3),
						new Vector3(485, 36, 1),
						ColorSet.Mono.c,
						UIWidget.Pivot.Left
					);
				}
			}
		}
		/// <summary>
		/// Repeats Menu.Infomation.Bar field for field. Editing one leaves the other unchanged.
		/// </summary>
		public static class Bar {
			static public mDesign Subject = new mDesign(
				"replace", "MainFont",
				new Vector3(-165, -48, -48),
				new Vector3(300, 28, 1),
				new mFont(28, UILabel.Effect.Outline,
				          ColorSet.Mono.black,
				          new Vector2(3, 3)
				),
				ColorSet.Mono.e, 
				UIWidget.Pivot.Left
			);
			static public mDesign Label = new mDesign(
				"replace", "NumFont",
				new Vector3(320, -48, -60),
				new Vector3(200, 45, 1),
				new mFont(45, UILabel.Effect.Outline,
				          ColorSet.Mono.black,
				          new Vector2(4, 4)
				),
				ColorSet.Mono.e,
				UIWidget.Pivot.Right
			);
			static public mDesign BarBG = new mDesign(
				"Plane", "MainAtlas",
				new Vector3(-165, -42, -2),
				new Vector3(485, 36, 1),
				Color.black,
				UIWidget.Pivot.Left
			);
			static public mDesign BarFG = new mDesign(
				"Plane", "MainAtlas",
				new Vector3(-165, -42, -3),
				new Vector3(485, 36, 1),
				ColorSet.Mono.c,
				UIWidget.Pivot.Left
			);
		}
		/// <summary>
		/// Title matches the top-level Title. Label keeps the top-level position but widens from
		/// 330 to 900.
		/// </summary>
		public static class Artist {
			static public mDesign Title = new mDesign(
				"replace", "MainFont",
				new Vector3(-165, 25, -55),
				new Vector3(900, 48, 1),
				new mFont(48, UILabel.Overflow.ClampContent ),
				ColorSet.Mono.e, 
				UIWidget.Pivot.Left
			);
			static public mDesign Label = new mDesign(
				"replace", "MainFont",
				new Vector3(-165, -45, -55),
				new Vector3(900, 35, 1),
				new mFont(35),
				ColorSet.Mono.d,
				UIWidget.Pivot.Left
			);
			/// <summary>
			/// Centred on the row origin at z -65, further along -z than the other labels at -55.
			/// </summary>
			static public mDesign GotLabel = new mDesign(
				"replace", "MainFont",
				new Vector3(0, 0, -65),
				new Vector3(680, 72, 1),
				new mFont(72, UILabel.Effect.Outline,
				          ColorSet.Mono.a,
				          new Vector2(6, 6)
				),
				ColorSet.Mono.d, 
				UIWidget.Pivot.Center
			);
			/// <summary>
			/// Same placement and size as Music.Icon. The 140 square centred at -283 ends at -213,
			/// leaving 48 before text that starts at -165.
			/// </summary>
			static public mDesign Icon = new mDesign(
				"replace",
				new Vector3(-283, 0, -26),
				new Vector3(140, 140, 0),
				mLayout.color(),
				UIWidget.Pivot.Center
			);
		}
		public static class Chara {
			public static class Exp {
				static public mDesign Subject = new mDesign(
					string.Empty, "MainFont",
					new Vector3(-218, -24, -55),
					new Vector3(200, 30, 0),
					new mFont(30),
					ColorSet.Mono.e,
					UIWidget.Pivot.Left
				);
				static public mDesign Label = new mDesign(
					string.Empty, "NumFont",
					new Vector3(390, -24, -55),
					new Vector3(350, 34, 0),
					new mFont(34),
					mLayout.color(),
					UIWidget.Pivot.Right
				);
				/// <summary>
				/// GageBG and GageFG span x -220 to 390 (610 long), ending at the same x as Label's
				/// and MaxLevelLabel's right pivots. They differ only in colour and z.
				/// </summary>
				static public mDesign GageBG = new mDesign(
					"Plane", "MainAtlas",
					new Vector3(-220, -55, -5),
					new Vector3(610, 28, 1),
					Color.black,
					UIWidget.Pivot.Left
				);
				static public mDesign GageFG = new mDesign(
					"Plane", "MainAtlas",
					new Vector3(-220, -55, -6),
					new Vector3(610, 28, 1),
					ColorSet.Mono.d,
					UIWidget.Pivot.Left
				);
				static public mDesign Lv = new mDesign(
					"replace", "MainFont",
					new Vector3(190, 33, -55),
					new Vector3(50, 32, 1),
					new mFont(32),
					ColorSet.Mono.f,
					UIWidget.Pivot.Left
				);
				/// <summary>
				/// Keeps Lv's y and z but moves x from 190 to 85, which is 105 further left.
				/// </summary>
				static public Vector3 LvMove = new Vector3(85, 33, -55);
				static public mDesign LevelLabel = new mDesign(
					"replace", "MainFont",
					new Vector3(320, 36, -55),
					new Vector3(100, 52, 1),
					new mFont(52),
					ColorSet.Mono.f,
					UIWidget.Pivot.Right
				);
				/// <summary>
				/// Copies LevelLabel's size and font but sits at x 205 instead of 320, 115 to the
				/// left. LevelNext's icon at x 225 lies between those two x values.
				/// </summary>
				static public mDesign PrevLevelLabel = new mDesign(
					"replace", "MainFont",
					new Vector3(205, 36, -55),
					new Vector3(100, 52, 1),
					new mFont(52),
					ColorSet.Mono.f,
					UIWidget.Pivot.Right
				);
				static public mDesign LevelNext = new mDesign(
					"PlayIcon", "MainAtlas",
					new Vector3(225, 40, -6),
					new Vector3(36, 46, 1),
					ColorSet.Mono.d,
					UIWidget.Pivot.Center
				);
				static public mDesign MaxLevelLabel = new mDesign(
					"replace", "MainFont",
					new Vector3(390, 33, -55),
					new Vector3(80, 32, 1),
					new mFont(32),
					ColorSet.Mono.f, 
					UIWidget.Pivot.Right
				);
				static public mDesign NotSupport = new mDesign(
					string.Empty, "MainFont",
					new Vector3(-220, -35, -55),
					new Vector3(1150, 42, 0),
					new mFont(42),
					ColorSet.Mono.f,
					UIWidget.Pivot.Left
				);
			}
			/// <summary>
			/// Its y of 34 lines up with Lv and the level labels (33 to 36), above the gauge at
			/// -55.
			/// </summary>
			static public mDesign Name = new mDesign(
				"replace", "MainFont",
				new Vector3(-225, 34, -55),
				new Vector3(310, 52, 1),
				new mFont(52),
				ColorSet.Mono.f, 
				UIWidget.Pivot.Left
			);
			/// <summary>
			/// Same red as OffColor.
			/// </summary>
			static public UnityEngine.Color SupportLevelColor = ColorSet.Red.b;
		}
		/// <summary>
		/// Background, 250 wide and centred at -280, spans -405 to -155. Label, left-pivoted at
		/// -375, and Number, right-pivoted at -188, both fall inside it.
		/// </summary>
		public static class Quest {
			static public mDesign Design = new mDesign(
				"QuestOption", new Vector3(540, 10, -5 ),
				new Vector3(1, 1, 1)
			);
			static public mDesign Background = new mDesign(
				"OptionFrame01", "MainAtlas",
				new Vector3(-280, 65, 0),
				new Vector3(250, 92, 1),
				mLayout.color(),
				UIWidget.Pivot.Center
			);
			static public mDesign Number = new mDesign(
				"replace", "MainFont",
				new Vector3(-188, 62, -55),
				new Vector3(96, 42, 1),
				new mFont(42),
				ColorSet.Red.b,
				UIWidget.Pivot.Right
			);
			static public mDesign Label = new mDesign(
				"replace", "MainFont",
				new Vector3(-375, 61, -55),
				new Vector3(200, 36, 1),
				new mFont(36),
				ColorSet.Mono.c,
				UIWidget.Pivot.Left
			);
		}
		public static class User {
			public class Ranker {
				/// <summary>
				/// Centred at -305 and 160 wide, it spans -385 to -225. Number at -320 and Label at
				/// -270 sit side by side inside it.
				/// </summary>
				static public mDesign Background = new mDesign(
					"OptionFrame01", "MainAtlas",
					new Vector3(-305, 65, -60),
					new Vector3(160, 92, 1),
					mLayout.color(),
					UIWidget.Pivot.Center
				);
				static public mDesign Number = new mDesign(
					"replace", "MainFont",
					new Vector3(-320, 60, -65),
					new Vector3(96, 48, 1),
					new mFont(48),
					ColorSet.Red.b,
					UIWidget.Pivot.Center
				);
				static public mDesign Label = new mDesign(
					"replace", "MainFont",
					new Vector3(-270, 57, -65),
					new Vector3(60, 30, 1),
					new mFont(30),
					ColorSet.Mono.c,
					UIWidget.Pivot.Center
				);
				/// <summary>
				/// Alternative x,y values that reverse Number's and Label's order (Number at -285,
				/// Label at -335). Their z is 0 instead of -65.
				/// </summary>
				static public Vector3 EnglishNumberPosition = new Vector3( -285, 60, 0);
				static public Vector3 EnglishLabelPosition = new Vector3( -335, 57, 0 );
			}
			/// <summary>
			/// Rating is right-pivoted at 365, and FavIcon's 72 square centred at 330 spans 294 to
			/// 366. Both share y 38 and z -60.
			/// </summary>
			static public mDesign Rating = new mDesign(
				"replace", "NumFont",
				new Vector3(365, 38, -60),
				new Vector3(165, 64, 1),
				new mFont(64, UILabel.Effect.Outline,
				          ColorSet.Mono.black,
				          new Vector2(3, 3)
				),
				mLayout.color(),
				UIWidget.Pivot.Right
			);
			static public mDesign Label = new mDesign(
				"replace", "MainFont",
				new Vector3(-165, -45, -55),
				new Vector3(400, 36, 1),
				new mFont(36, UILabel.Effect.Outline8,
				          ColorSet.Mono.black,
				          new Vector2(4, 4)
				),
				ColorSet.Mono.e,
				UIWidget.Pivot.Left
			);
			static public mDesign FavIcon = new mDesign(
				"FavIcon", "MainAtlas",
				new Vector3(330, 38, -60),
				new Vector3(72, 72, 1),
				ColorSet.Yellow.b,
				UIWidget.Pivot.Center
			);
			/// <summary>
			/// Subject starts at -195 and Label ends at 55. Grid's 265 is a horizontal step, unlike
			/// the vertical 180 and 215 Grid values elsewhere.
			/// </summary>
			public static class Param {
				static public mDesign Subject = new mDesign(
					"replace", "MainFont",
					new Vector3(-195, -45, -55),
					new Vector3(115, 35, 1),
					new mFont(35),
					ColorSet.Mono.d,
					UIWidget.Pivot.Left
				);
				static public mDesign Label = new mDesign(
					"replace", "NumFont",
					new Vector3(55, -48, -60),
					new Vector3(145, 36, 1),
					new mFont(36),
					ColorSet.Mono.e,
					UIWidget.Pivot.Right
				);
				static public Vector3 Grid = new Vector3(265, 0, 0);
			}
			public class Infomation {
				/// <summary>
				/// Label shares this centre (270,55) but is 340 wide against this 240-wide frame,
				/// and sits 5 further along -z (-65 against -60).
				/// </summary>
				static public mDesign Background = new mDesign(
					"OptionFrame01", "MainAtlas",
					new Vector3(270, 55, -60 ),
					new Vector3(240, 100, 1),
					mLayout.color(),
					UIWidget.Pivot.Center
				);
				static public mDesign Label = new mDesign(
					"replace", "MainFont",
					new Vector3(270, 55, -65 ),
					new Vector3(340, 33, 1),
					new mFont(33),
					ColorSet.Mono.a,
					UIWidget.Pivot.Center
				);
			}
			/// <summary>
			/// A bare position and scale with no mDesign. The 0.35 applies to x and y, while z
			/// stays 1.
			/// </summary>
			static public class Unit {
				static public Vector3 Position = new Vector3( 560, 655, 0);
				static public Vector3 Scale = new Vector3(0.35f, 0.35f, 1);
			}
		}
		public static class Music {
			static public mDesign Icon = new mDesign(
				"replace", new Vector3(-283, 0, -26),
				new Vector3(140, 140, 0),
				mLayout.color(),
				UIWidget.Pivot.Center
			);
			/// <summary>
			/// Shares Icon's centre and height but is 152 wide, extending 6 beyond the 140 icon on
			/// each side.
			/// </summary>
			static public mDesign IconFrame = new mDesign(
				"Plane", "MainAtlas",
				new Vector3(-283, 0, -26),
				new Vector3(152, 140, 0),
				ColorSet.Mono.b,
				UIWidget.Pivot.Center
			);
			static public Vector3 Size = new Vector3(140, 224, 0);
			/// <summary>
			/// Rect takes x, y, width, height. Height 0.625 of Size's 224 is 140, the Icon's
			/// height, and y 0.1875 leaves 0.1875 above and below (0.1875 + 0.625 + 0.1875 = 1), a
			/// centred band.
			/// </summary>
			static public Rect Trim = new Rect(0, 0.1875f, 1, 0.625f);
			public static class Infomation {
				/// <summary>
				/// Sits 64 right of and 3 above Map's Design (315,60 against 251,57). Only the
				/// Prizm pieces are laid out here, inside a single 160x80 frame.
				/// </summary>
				static public mDesign Design = new mDesign(
					"InfomationBox", new Vector3(315, 60, -10)
				);
				static public mDesign Background = new mDesign(
					"OptionFrame01", "MainAtlas",
					new Vector3(0, 0, -5),
					new Vector3(160, 80, 1),
					mLayout.color(),
					UIWidget.Pivot.Center
				);
				static public mDesign PrizmTitle = new mDesign(
					"Prizm", "MainAtlas",
					new Vector3(-35, -2, -6),
					new Vector3(42, 42, 1),
					mLayout.color(),
					UIWidget.Pivot.Center
				);
				static public mDesign PrizmLabel = new mDesign(
					"replace", "NumFont",
					new Vector3(50, -6, -60),
					new Vector3(80, 32, 1),
					new mFont(32),
					ColorSet.Mono.a,
					UIWidget.Pivot.Right
				);
			}
		}
		public static class Event {
			/// <summary>
			/// At 754x199, this is 2 larger on each side than Thumb's 750x195, which sits one unit
			/// along -z.
			/// </summary>
			static public mDesign Background = new mDesign(
				"Plane", "MainAtlas",
				new Vector3(0 ,0 ,0 ),
				new Vector3(754, 199, 1),
				mLayout.color(ColorSet.Mono.c),
				UIWidget.Pivot.Center
			);
			static public mDesign Thumb = new mDesign(
				"Frame01",
				new Vector3(0, 0, -1),
				new Vector3(750, 195, 1),
				mLayout.color(),
				UIWidget.Pivot.Center
			);
			/// <summary>
			/// Title is left-pivoted at (-350,70) and Label right-pivoted at (350,-80), placing
			/// them toward opposite corners of the 199-tall card.
			/// </summary>
			static public mDesign Title = new mDesign(
				"replace", "MainFont",
				new Vector3(-350, 70, -55),
				new Vector3(1000, 36, 1),
				new mFont(36, UILabel.Effect.Outline,
				          ColorSet.Mono.black,
				          new Vector2(2, 2),
				          UILabel.Overflow.ClampContent),
				ColorSet.Mono.f,
				UIWidget.Pivot.Left
			);
			static public mDesign Label = new mDesign(
				"replace", "MainFont",
				new Vector3(350, -80, -55),
				new Vector3(1000, 36, 1),
				new mFont(36, UILabel.Effect.Outline,
				          ColorSet.Mono.black,
				          new Vector2(2, 2),
				          UILabel.Overflow.ClampContent),
				ColorSet.Mono.e,
				UIWidget.Pivot.Right
			);
			static public mDesign Select = new mDesign(
				"Plane", "MainAtlas",
				new Vector3(0, 0, -45),
				new Vector3(750, 195, 1),
				mLayout.color(ColorSet.Blue.c, 0.5f),
				UIWidget.Pivot.Center
			);
			/// <summary>
			/// Matches Thumb and Select. Grid's 215 leaves 20 between 195-tall cards, the same gap
			/// as the 160/180 pair at the top.
			/// </summary>
			static public Vector3 ColSize = new Vector3(750, 195, 1);
			static public Vector3 Grid = new Vector3(0, 215, 0);
			/// <summary>
			/// 235 tall, 40 more than a card, just as the top-level Dummy is 40 more than its 160
			/// row.
			/// </summary>
			static public mDesign Dummy = new mDesign(
				"Plane", "MainAtlas",
				new Vector3(0, 0, 0),
				new Vector3(750, 235, 1),
				mLayout.color(0),
				UIWidget.Pivot.Center
			);
		}
		static public class Batch {
			/// <summary>
			/// Built from a colour and three designs: a Batch container at (340,46), an 85x85 frame
			/// at z -30, and a centred 72x39 label at z -55 with font 39.
			/// </summary>
			static public mButton Design = new mButton(
				ColorSet.Blue.c,
				new mDesign("Batch", new Vector3(340, 46, 0)),
				new mDesign(
					"BatchFrame", "MainAtlas",
					new Vector3(0, 0, -30),
					new Vector3(85, 85, 1),
					ColorSet.Red.a,
					UIWidget.Pivot.Center
				)
				,
				new mDesign(
					"replace", "MainFont",
					new Vector3(0, -2, -55),
					new Vector3(72, 39, 0),
					new mFont(39),
					ColorSet.Mono.f,
					UIWidget.Pivot.Center
				)
			);
		}
	}
}
