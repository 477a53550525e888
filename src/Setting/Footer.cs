/*
 * Defines the footer: a menu table keyed by ModeData.Mode, portrait and landscape placements, and
 * shared button designs, all as public static fields set by initializers on first use. LeftMenu
 * maps each mode to a FooterModule.MenuStructure built from an icon sprite name, a page name and
 * the same mode again as its key. RightMenu starts empty. Landscape carries the portrait
 * magnitudes of 335 and 134 on y instead of x. The nested Button and Batch classes run their own
 * static initializers, separate from Footer's.
 */
namespace Setting
{
	using UnityEngine;
	using System.Collections.Generic;
	using Menu = FooterModule.MenuStructure;
	using Pal = ColorSet;

	/// <summary>
	/// Menu and Pal are using aliases for FooterModule.MenuStructure and ColorSet, and they apply
	/// only inside this namespace block of this file. Each LeftMenu entry's third argument repeats
	/// its key, so adding a mode means writing it twice.
	/// </summary>
	public static class Footer
	{
		// メニュー構成
		public static Dictionary<ModeData.Mode, Menu> LeftMenu = new Dictionary<ModeData.Mode, Menu>
		{
			// ホーム.
			{ ModeData.Mode.Play,   new Menu("HomeIcon",   "HomePage",        ModeData.Mode.Play)   },
			// ユニット.
			{ ModeData.Mode.Status, new Menu("UnitIcon",   "UnitPage",        ModeData.Mode.Status) },
			// アイテム.
			{ ModeData.Mode.Item,   new Menu("ItemIcon",   "ItemPage",        ModeData.Mode.Item)   },
			// スカウト.
			{ ModeData.Mode.Scout,  new Menu("SearchIcon", "ScoutPage",       ModeData.Mode.Scout)  },
			// ショップ.
			{ ModeData.Mode.Shop,   new Menu("ShopIcon",   "ShopPage",        ModeData.Mode.Shop)   },
			// その他.
			{ ModeData.Mode.Other,  new Menu("OtherIcon", "OtherPage",        ModeData.Mode.Other)  },
		};
		/// <summary>
		/// RightMenu has no entries, so its indexer throws KeyNotFoundException for any mode and
		/// TryGetValue returns false. LeftMenu's collection initializer calls Add once per entry.
		/// Repeating a mode there would throw ArgumentException during static initialization, which
		/// surfaces as a TypeInitializationException on Footer.
		/// </summary>
		public static Dictionary<ModeData.Mode, Menu> RightMenu = new Dictionary<ModeData.Mode, Menu>
		{
		};

		// Portrate.
		public static class Portrate
		{
			// Modules.
			public static mDesign Design = new mDesign("FooterModule",
			                                           new Vector3(0.0f, -568.0f, 0.0f),
			                                           mDesign.PositionType.RELATIVE);

			// Background.
			public static mDesign Background = new mDesign("HeaderFrame",
			                                               "MainAtlas",
			                                               new Vector3(0.0f, 0.0f, 0.0f),
			                                               new Vector3(800.0f, 190.0f, 1.0f),
			                                               mLayout.color(),
			                                               UIWidget.Pivot.Center,
			                                               mDesign.PositionType.RELATIVE);

			// Background2.
			public static mDesign Background2 = new mDesign("SubMenuFrame",
			                                               "MainAtlas",
			                                               new Vector3(0.0f, 130.0f, 1.0f),
			                                               new Vector3(800.0f, 116.0f, 1.0f),
			                                               mLayout.color(),
			                                               UIWidget.Pivot.Center,
			                                               mDesign.PositionType.RELATIVE);

			// for Single.
			public static Vector3 LeftPosition  = new Vector3(-335.0f, 0.0f, 0.0f);
			/// <summary>
			/// Portrait places the left and right groups at x -335 and 335. Each grid offset has
			/// the opposite sign to its position: GridLeft is +134 and GridRight is -134.
			/// </summary>
			public static Vector3 RightPosition = new Vector3( 335.0f, 0.0f, 0.0f);
			public static Vector3 GridLeft  = new Vector3( 134.0f, 0.0f, 0.0f);
			public static Vector3 GridRight = new Vector3(-134.0f, 0.0f, 0.0f);
		}

		// Landscape.
		public static class Landscape
		{
			// Modules.
			public static mDesign Design = new mDesign("FooterModule",
			                                           new Vector3(-568.0f, 0.0f, -90.0f),
			                                           mDesign.PositionType.RELATIVE);

			// Background.
			public static mDesign Background = new mDesign("HeaderFrame",
			                                               "MainAtlas",
			                                               new Vector3(0.0f, 0.0f, 0.0f),
			                                               new Vector3(800.0f, 200.0f, 1.0f),
			                                               mLayout.color(),
			                                               UIWidget.Pivot.Center,
			                                               mDesign.PositionType.RELATIVE);

			// for Single.
			public static Vector3 LeftPosition  = new Vector3(0.0f,  335.0f, 0.0f);
			/// <summary>
			/// Landscape uses the same 335 and 134 magnitudes on y, with left at +335 and its grid
			/// at -134. Its Background has a y of 200 where the portrait one has 190, and it has no
			/// Background2.
			/// </summary>
			public static Vector3 RightPosition = new Vector3(0.0f, -335.0f, 0.0f);
			public static Vector3 GridLeft  = new Vector3(0.0f, -134.0f, 0.0f);
			public static Vector3 GridRight = new Vector3(0.0f,  134.0f, 0.0f);
		}

		// Common Button Information.
		public static class Button
		{
			// メニューボタンの設定(スプライトベース).
			public static mButton Design = new mButton(Pal.Blue.c,
			                                           new mDesign("MenuButton",
			                                                       new Vector3(0.0f, 0.0f, -1.0f),
			                                                       mDesign.PositionType.RELATIVE),
			                                           new mDesign("MenuFrame01",
			                                                       "MainAtlas",
			                                                       new Vector3(0.0f, 0.0f, -1.0f),
			                                                       new Vector3(138.0f, 138.0f, 1.0f),
			                                                       Color.white,
			                                                       UIWidget.Pivot.Center,
			                                                       mDesign.PositionType.RELATIVE),
			                                           new mDesign("replace",
			                                                       "MainAtlas",
			                                                       new Vector3(0.0f, 17.0f, -1.0f),
			                                                       new Vector3(64.0f, 64.0f, 1.0f),
			                                                       Pal.Mono.a,
			                                                       UIWidget.Pivot.Center,
			                                                       mDesign.PositionType.RELATIVE));

			// ラベル.
			public static mDesign Label = new mDesign("replace",
			                                          "MainFont",
			                                          new Vector3(0.0f, -33.0f, -55.0f),
			                                          new Vector3(80.0f, 30.0f, 1.0f),
			                                          new mFont(30, UILabel.Overflow.ResizeFreely),
			                                          Pal.Mono.a,
			                                          UIWidget.Pivot.Center,
			                                          mDesign.PositionType.RELATIVE);

			// タッチエフェクト.
			public static mDesign Touch = new mDesign("MenuFrame01Light",
			                                          "MainAtlas",
			                                          new Vector3(0.0f, 0.0f, -1.0f),
			                                          new Vector3(150.0f, 150.0f, 1.0f),
			                                          mLayout.color(Pal.Blue.c, 0.5f),
			                                          UIWidget.Pivot.Center,
			                                          mDesign.PositionType.RELATIVE);

			// 色.
			public static Color SelectedBGColor  = Pal.Blue.c;
			/// <summary>
			/// SelectedBGColor equals the Pal.Blue.c passed first to Button.Design and Batch.Design
			/// and to mLayout.color in Touch. Changing one of them leaves the others unchanged.
			/// </summary>
			public static Color SelectedFGColor  = Pal.Mono.f;
			/// <summary>
			/// Button.Design and Batch.Design each build an mButton from a color and three
			/// mDesigns: a name-only root, a frame sprite from "MainAtlas", and a "replace" entry.
			/// Batch's root is offset to (35, 35), and its third entry uses "MainFont" with
			/// mFont(36) rather than an atlas.
			/// </summary>
			public static Color DisabledBGColor  = Color.white;
			/// <summary>
			/// The disabled pair is Color.white with Pal.Mono.e, while the selected foreground and
			/// the Batch label use Pal.Mono.f.
			/// </summary>
			public static Color DisabledFGColor  = Pal.Mono.e;

			// バトン送りボタンの設定.
			public static class Batch
			{
				// デザイン設定.
				public static mButton Design = new mButton(Pal.Blue.c,
				                                           new mDesign("Batch",
				                                                       new Vector3( 35.0f,  35.0f, 0.0f),
				                                                       mDesign.PositionType.RELATIVE),
				                                           new mDesign("BatchFrame",
				                                                       "MainAtlas",
				                                                       new Vector3(0.0f, 0.0f, -30.0f),
				                                                       new Vector3(72.0f, 72.0f, 1.0f),
				                                                       Pal.Red.a,
				                                                       UIWidget.Pivot.Center,
				                                                       mDesign.PositionType.RELATIVE),
				                                           new mDesign("replace",
				                                                       "MainFont",
				                                                       new Vector3(0.0f, -2.0f, -55.0f),
				                                                       new Vector3(72.0f, 36.0f, 0.0f),
				                                                       new mFont(36),
				                                                       Pal.Mono.f,
				                                                       UIWidget.Pivot.Center,
				                                                       mDesign.PositionType.RELATIVE));
			}
		}
	}
}
