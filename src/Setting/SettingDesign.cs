/*
 * Holds screen configuration as static data only. Each static class in the Setting namespace
 * describes one screen through public static fields: left and right menus keyed by
 * ModeData.ControlMode, ordered menu lists that point at ModeData.Mode values, input forms keyed
 * by field name, and NGUI layout entries built from mDesign and related objects. None of the
 * classes contains a method, so nothing here runs logic of its own. Each class's field
 * initializers run once, in textual order, the first time that class is touched. The fields are
 * public and not readonly, so any caller that reassigns or mutates one changes it for every later
 * reader in the process.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	#region Status
	/// <summary>
	/// Top-level status screen. Its side menus start empty, and its entries come from MenuList.
	/// </summary>
	public static class Status
	{
		/// <summary>
		/// A single static instance that starts empty, so anything added here is seen by every user
		/// of Status.LeftMenu.
		/// </summary>
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		/// <summary>
		/// These entries take ModeData.Mode targets rather than ControlMode keys, and an empty
		/// first string, unlike the Back entries in the side menus. The list keeps the order
		/// written here, with UnitEdit first.
		/// </summary>
		public static List<MenuStructure> MenuList = new List<MenuStructure> ()
		{
			new MenuStructure("",					"UnitEdit",		ModeData.Mode.Status_Unit_Edit,		ColorSet.Blue.c),
			new MenuStructure("",					"EquipList",	ModeData.Mode.Status_EquipList,		ColorSet.Blue.c),
			new MenuStructure("",					"Fusion",		ModeData.Mode.Status_Fusion,		ColorSet.Blue.c),
		};
	}
	#endregion

	#region StatusUnitEdit
	/// <summary>
	/// Unit edit screen: a Back entry on the left, nothing on the right, and one text field.
	/// </summary>
	public static class StatusUnitEdit
	{
		/// <summary>
		/// In every menu dictionary in this file, the key equals the ControlMode passed to its
		/// MenuStructure, so keep the two in step when adding entries. Repeating a key makes
		/// Dictionary.Add throw inside the collection initializer, which fails static
		/// initialization of the whole class.
		/// </summary>
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		/// <summary>
		/// Keyed by the same string that is passed as the InputTextStructure's first argument
		/// ("Name" here), so the dictionary key and the structure's own first value agree.
		/// </summary>
		public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>()
		{
			{"Name",	new InputText.InputTextStructure("Name",		"UnitName",			"InputUnitName",				UIInput.InputType.Standard,		UIInput.KeyboardType.Default,		InputValidator.UnitName,	4,	8)},
		};
	}
	#endregion

	#region StatusAbilitySelect
	/// <summary>
	/// Like the other sub screens, it has only a Back entry on the left and an empty right menu.
	/// </summary>
	public static class StatusAbilitySelect
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
	}
	#endregion

	#region StatusFusionMaterialSelect
	/// <summary>
	/// Fusion material screen: besides the menus, it holds a scrolling grid layout and a framed
	/// background block.
	/// </summary>
	public static class StatusFusionMaterialSelect
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		/// <summary>
		/// The outer mDesign and the scroll bar's mDesign both use ABSOLUTE positioning and share y
		/// 705. The panel's own mDesign is RELATIVE at the origin with an 800 by 550 vector. The
		/// scroll bar's 550 matches that 550, and its x of 792.5 equals 800 minus half of its 15.
		/// </summary>
		public static mScrollPanel GridView = new mScrollPanel
			(
				UIDrawCall.Clipping.SoftClip,
				new Vector3 (0f, 0f, 0f),
				UIScrollView.Movement.Vertical,
				60f,
				UIScrollView.DragEffect.MomentumAndSpring,
				new mGrid
				(
					new Vector3 (150f, 150f, 0f),
					5,
					UIGrid.Arrangement.Horizontal
				),
				new mDesign
				(
					"GridView",
					new Vector3 (400f, 705f, -1f),
					mDesign.PositionType.ABSOLUTE
				),
				new mDesign
				(
					"GridView",
					new Vector3 (0f, 0f, 5f),
					new Vector3 (800f, 550f, 1f),
					mLayout.color (),
					UIWidget.Pivot.Center,
					mDesign.PositionType.RELATIVE				),
				new mScrollBar
				(
					15,
					550,
					UIProgressBar.FillDirection.TopToBottom,
					new mDesign
					(
						"ScrollBar",
						new Vector3 (792.5f, 705f, 0f),
						mDesign.PositionType.ABSOLUTE
					),
					Page.ScrollBar.Foreground,
					Page.ScrollBar.Background
				)
			);
		/// <summary>
		/// A RELATIVE, centre-pivoted MainAtlas entry at y -330 with an 802 by 190 vector, below
		/// the grid panel's origin.
		/// </summary>
		public static mDesign Background = new mDesign
			(
				"TitleFrame",
				"MainAtlas",
				new Vector3 (0, -330f, 1f),
				new Vector3 (802f, 190f, 1f),
				mLayout.color (),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
	}
	#endregion

	#region StatusDetail
	/// <summary>
	/// Detail screen, the only one in this file whose right menu has an entry when the class loads.
	/// </summary>
	public static class StatusDetail
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		/// <summary>
		/// Remove uses ColorSet.Red.c, the only red entry among the side-menu dictionaries in this
		/// file.
		/// </summary>
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Remove,	new MenuStructure("MinusIcon",		"UnitRemove",			ModeData.ControlMode.Remove,	ColorSet.Red.c)},
		};
	}
	#endregion

	#region StatusEquipList
	public static class StatusEquipList
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
	}
	#endregion

	#region StatusFusion
	/// <summary>
	/// Fusion screen: besides the menus, it names one sound resource.
	/// </summary>
	public static class StatusFusion
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		/// <summary>
		/// Each mDefine takes three strings: a type name ("AudioClip"), a path under
		/// Material/Sound, and a short name equal to that path's last segment.
		/// </summary>
		public static mDefine[] DefineSoundResource = new mDefine[]
		{
			new mDefine("AudioClip",		"Material/Sound/ItemGet",		"ItemGet"),
		};
	}
	#endregion

	#region StatusFusionBaseSelect
	/// <summary>
	/// Another sub screen with only a Back entry on the left.
	/// </summary>
	public static class StatusFusionBaseSelect
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
	}
	#endregion

	#region StatusFusionTunerSelect
	/// <summary>
	/// Same menu shape as StatusFusionBaseSelect.
	/// </summary>
	public static class StatusFusionTunerSelect
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
	}
	#endregion

	#region StatusSupportList
	/// <summary>
	/// Same menu shape as the other sub screens.
	/// </summary>
	public static class StatusSupportList
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
	}
	#endregion

	#region Shop
	/// <summary>
	/// Shop hub: two ordered entry lists and two empty side menus.
	/// </summary>
	public static class Shop
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		/// <summary>
		/// Five entries, each pointing at a Shop_ mode. The colours group them: blue for the first
		/// two, red for both Prizm entries, and green for stamina.
		/// </summary>
		public static List<MenuStructure> MenuList = new List<MenuStructure>()
		{
			new MenuStructure("",					"MusicShop",					ModeData.Mode.Shop_ArtistSelect,			ColorSet.Blue.c),
			new MenuStructure("",					"UnityAds",						ModeData.Mode.Shop_UnityAds,				ColorSet.Blue.c),
			new MenuStructure("",					"PrizmExchange",				ModeData.Mode.Shop_PrizmExchange,			ColorSet.Red.c),
			new MenuStructure("",					"StaminaShop",					ModeData.Mode.Shop_StaminaResume,			ColorSet.Green.c),
			new MenuStructure("",					"PrizmShop",					ModeData.Mode.Shop_PrizmResume,				ColorSet.Red.c),
		};
		/// <summary>
		/// Holds only the PrizmExchange and StaminaShop entries of MenuList, with the same labels,
		/// modes and colours. They are new MenuStructure objects, so changing an entry in one list
		/// leaves the other list's entry untouched.
		/// </summary>
		public static List<MenuStructure> MenuListSmartPass = new List<MenuStructure>()
		{
			new MenuStructure("",					"PrizmExchange",				ModeData.Mode.Shop_PrizmExchange,			ColorSet.Red.c),
			new MenuStructure("",					"StaminaShop",					ModeData.Mode.Shop_StaminaResume,			ColorSet.Green.c),
		};
	}
	#endregion

	#region ShopPrizmExchange
	/// <summary>
	/// Prizm exchange screen. It holds a message window and its text, two icons with EN variants,
	/// two arrows, and two nested groups, PrizmPiece and Prizm, stacked one above the other.
	/// </summary>
	public static class ShopPrizmExchange
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		/// <summary>
		/// A separate instance from RightMenu, and empty here. In ShopUnityAds, the landscape
		/// variant is the one that holds entries.
		/// </summary>
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenuLandscape = new Dictionary<ModeData.ControlMode, MenuStructure> ();

		/// <summary>
		/// Centre-pivoted frame at y 190 with a 750 by 150 vector.
		/// </summary>
		public static mDesign MsgWindow = new mDesign
		(
			"WindowFrame01",						"MainAtlas",
			new Vector3 (0, 190f, 0f),
			new Vector3 (750f, 150f, 1f),
			mLayout.color (),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
		);
		/// <summary>
		/// Placed at x -320 with a TopLeft pivot and y 230, which is 40 above the window's 190. Its
		/// first argument is the string "replace", as in every entry in this file that is built
		/// with an mFont.
		/// </summary>
		public static mDesign MsgText = new mDesign
		(
			"replace",	"MainFont",
			new Vector3 (-320, 230f, -55f),
			new Vector3 (750, 150f, 1f),
			new mFont (45),
			ColorSet.Mono.f,
			UIWidget.Pivot.TopLeft,
			mDesign.PositionType.RELATIVE
		);
		/// <summary>
		/// Icon1 and Icon2 share x -315 and a 56 by 56 vector. They sit 48 apart vertically (210
		/// and 162), one above the other.
		/// </summary>
		public static mDesign Icon1 = new mDesign
		(
			"PrizmPiece",
			"MainAtlas",
			new Vector3 (-315, 210f, 0f),
			new Vector3 (56f, 56f, 1f),
			mLayout.color (),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
		);
		public static mDesign Icon2 = new mDesign
		(
			"Prizm",
			"MainAtlas",
			new Vector3 (-315, 162f, 0f),
			new Vector3 (56f, 56f, 1f),
			mLayout.color (),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
		);

		/// <summary>
		/// Same sprite, position, vector and colour as Icon1, just as Icon2EN matches Icon2. A
		/// layout change to one pair therefore has to be repeated in the other for them to stay
		/// equal.
		/// </summary>
		public static mDesign Icon1EN = new mDesign
		(
			"PrizmPiece",
			"MainAtlas",
			new Vector3 (-315, 210f, 0f),
			new Vector3 (56f, 56f, 1f),
			mLayout.color (),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
		);

		public static mDesign Icon2EN = new mDesign
		(
			"Prizm",
			"MainAtlas",
			new Vector3 (-315, 162f, 0f),
			new Vector3 (56f, 56f, 1f),
			mLayout.color (),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
		);

		/// <summary>
		/// The two arrows mirror each other: x -200 and 200, the same y of -112, a 96 by 64 vector
		/// and ColorSet.Red.c.
		/// </summary>
		public static mDesign Yajirushi1 = new mDesign
		(
			"Yajirushi",
			"MainAtlas",
			new Vector3 (-200, -112f, 0f),
			new Vector3 (96f, 64f, 1f),
			ColorSet.Red.c,
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
		);
		public static mDesign Yajirushi2 = new mDesign
		(
			"Yajirushi",
			"MainAtlas",
			new Vector3 (200, -112f, 0f),
			new Vector3 (96f, 64f, 1f),
			ColorSet.Red.c,
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
		);

		/// <summary>
		/// Upper group of five members. Prizm below repeats each of them 220 lower.
		/// </summary>
		public static class PrizmPiece
		{
			/// <summary>
			/// At y 0 with a 220 height value, while Prizm.Window sits at -220 with the same 750 by
			/// 220 vector.
			/// </summary>
			public static mDesign Window = new mDesign
			(
				"Frame03",						"MainAtlas",
				new Vector3 (0, 0f, 0f),
				new Vector3 (750f, 220f, 1f),
				mLayout.color (),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Its y of 40 appears as -180 in Prizm.Subject. Likewise Background -25 becomes -245,
			/// Icon -27 becomes -247 and Label -37 becomes -257. Moving a group therefore means
			/// applying the same y shift to all five of its members.
			/// </summary>
			public static mDesign Subject = new mDesign
			(
				"replace",	"MainFont",
				new Vector3 (-320, 40f, -55f),
				new Vector3 (750, 150f, 1f),
				new mFont (45),
				ColorSet.Mono.a,
				UIWidget.Pivot.Left,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Within each group, z grows more negative from Window at 0 to Background -5, Icon
			/// -10, Subject -55 and Label -60. New members keep their place relative to these
			/// values.
			/// </summary>
			public static mDesign Background = new mDesign
			(
				"Frame01",						"MainAtlas",
				new Vector3 (0, -25f, -5f),
				new Vector3 (650f, 80f, 1f),
				ColorSet.Mono.a,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Icon = new mDesign
			(
				"PrizmPiece",
				"MainAtlas",
				new Vector3 (-245, -27f, -10f),
				new Vector3 (64f,64f, 1f),
				mLayout.color (),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Right pivot at x 260, using NumFont at size 64, larger than the 45 of Subject and
			/// placed on the opposite side from it.
			/// </summary>
			public static mDesign Label = new mDesign
			(
				"replace",	"NumFont",
				new Vector3 (260, -37f, -60f),
				new Vector3 (750, 150f, 1f),
				new mFont (64),
				ColorSet.Mono.f,
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);
		}
		/// <summary>
		/// Same five members as PrizmPiece, each moved down by 220 in y. The only other difference
		/// is the Icon sprite, "Prizm" instead of "PrizmPiece".
		/// </summary>
		public static class Prizm
		{
			public static mDesign Window = new mDesign
			(
				"Frame03",						"MainAtlas",
				new Vector3 (0, -220f, 0f),
				new Vector3 (750f, 220f, 1f),
				mLayout.color (),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Subject = new mDesign
			(
				"replace","MainFont",
				new Vector3 (-320, -180f, -55f),
				new Vector3 (750, 150f, 1f),
				new mFont (45),
				ColorSet.Mono.a,
				UIWidget.Pivot.Left,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Background = new mDesign
			(
				"Frame01",						"MainAtlas",
				new Vector3 (0, -245f, -5f),
				new Vector3 (650f, 80f, 1f),
				ColorSet.Mono.a,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Icon = new mDesign
			(
				"Prizm",
				"MainAtlas",
				new Vector3 (-245, -247f, -10f),
				new Vector3 (64f,64f, 1f),
				mLayout.color (),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			public static mDesign Label = new mDesign
			(
				"replace",	"NumFont",
				new Vector3 (260, -257f, -60f),
				new Vector3 (750, 150f, 1f),
				new mFont (64),
				ColorSet.Mono.f,
				UIWidget.Pivot.Right,
				mDesign.PositionType.RELATIVE
			);
		}
	}
	#endregion

	#region ShopUnityAds
	/// <summary>
	/// Ad screen. It has Back on the left, entries only in the landscape right menu, a message
	/// window with its text, and one collider-named entry.
	/// </summary>
	public static class ShopUnityAds
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		/// <summary>
		/// Submit in green and Edit in yellow, with icon names SubmitIcon and ListIcon. The
		/// portrait RightMenu above stays empty.
		/// </summary>
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenuLandscape = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Submit,	new MenuStructure("SubmitIcon",		"UnityAdsChallenge",		ModeData.ControlMode.Submit,	ColorSet.Green.c)},
			{ModeData.ControlMode.Edit,		new MenuStructure("ListIcon",		"UnityAdsItemList",			ModeData.ControlMode.Edit,		ColorSet.Yellow.b)},
		};
		/// <summary>
		/// Same sprite and 750 by 150 vector as the PrizmExchange window, but centred at y -300
		/// instead of 190.
		/// </summary>
		public static mDesign MsgWindow = new mDesign
		(
			"WindowFrame01",						"MainAtlas",
			new Vector3 (0, -300f, 0f),
			new Vector3 (750f, 150f, 1f),
			mLayout.color (),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
		);
		/// <summary>
		/// Its y of -260 is 40 above the window's -300, the same offset PrizmExchange uses (230
		/// against 190). Its width value is 1250.
		/// </summary>
		public static mDesign MsgText = new mDesign
		(
			"replace",	"MainFont",
			new Vector3 (-320, -260f, -55f),
			new Vector3 (1250, 150f, 1f),
			new mFont (45),
			ColorSet.Mono.f,
			UIWidget.Pivot.TopLeft,
			mDesign.PositionType.RELATIVE
		);
		/// <summary>
		/// Uses the four-argument mDesign form: a string, a position, a size vector and RELATIVE,
		/// with no atlas, font or colour.
		/// </summary>
		public static mDesign Collider = new mDesign
		(
			"replace",
			new Vector3 (0, 0, 5f),
			new Vector3 (800f, 250f, 1f),
			mDesign.PositionType.RELATIVE
		);
	}
	#endregion

	#region GameResult
	/// <summary>
	/// Result screen. It has regular and Tower menu sets, an AnimationTime value, and a nested
	/// Result layout with Score and Params groups.
	/// </summary>
	public static class GameResult
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		/// <summary>
		/// The Tower menus start empty, except RightMenuTowerLandscape, which holds Next.
		/// </summary>
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenuTower = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenuTower = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenuTowerLandscape = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Next,		new MenuStructure("NextIcon",		"Next",					ModeData.ControlMode.Next,		ColorSet.Yellow.b)},
		};
		/// <summary>
		/// A plain integer with no unit stated in this file. Since it is a mutable static, changing
		/// it affects every reader.
		/// </summary>
		public static int AnimationTime = 500;

		public static class Result
		{
			/// <summary>
			/// Three-argument form: a string, a position 100 below the origin, and RELATIVE.
			/// </summary>
			public static mDesign Design = new mDesign
			(
				"Main",
				new Vector3 (0, -100f, 0f),
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Unlike the other entries, it passes ColorSet.Mono.f and 0.75f to mLayout.color
			/// instead of calling it with no arguments.
			/// </summary>
			public static mDesign Background = new mDesign
			(
				"Frame01",						"MainAtlas",
				new Vector3 (0, 0f, -26f),
				new Vector3 (380f, 400f, 1f),
				mLayout.color (ColorSet.Mono.f, 0.75f),
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Rank, Score.Subject and Score.Label all use UILabel.Effect.Outline in
			/// ColorSet.Mono.black. Here the size is 160 with a 4 by 4 vector, while the Score pair
			/// use 28 with 2 by 2 and 42 with 3 by 3.
			/// </summary>
			public static mDesign Rank = new mDesign
			(
				"replace",	"NumFont",
				new Vector3 (-95, 300f, -60f),
				new Vector3 (160f, 160f, 1f),
				new mFont (160, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2 (4, 4)),
				ColorSet.Mono.f,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Left pivot at x -165, the same x and pivot as Params.Subject, so the two line up on
			/// the left.
			/// </summary>
			public static mDesign Stats = new mDesign
			(
				"replace",	"NumFont",
				new Vector3 (-165, 150f, -60f),
				new Vector3 (300f, 36f, 1f),
				new mFont (36),
				ColorSet.Mono.a,
				UIWidget.Pivot.Left,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// A 330 by 4 strip at y 135, between Stats at 150 and the Params row at 100.
			/// </summary>
			public static mDesign Line = new mDesign
			(
				"Plane",						"MainAtlas",
				new Vector3 (0, 135f, -27f),
				new Vector3 (330f, 4f, 1f),
				ColorSet.Mono.c,
				UIWidget.Pivot.Center,
				mDesign.PositionType.RELATIVE
			);
			/// <summary>
			/// Right-pivoted pair at x 175: Subject at y 270, and Label 45 lower at 225.
			/// </summary>
			public static class Score
			{
				public static mDesign Subject = new mDesign
				(
					"replace",	"MainFont",
					new Vector3 (175, 270f, -55f),
					new Vector3 (180f, 28f, 1f),
					new mFont (28, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2 (2, 2)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Label = new mDesign
				(
					"replace",	"NumFont",
					new Vector3 (175, 225f, -60f),
					new Vector3 (300f, 42f, 1f),
					new mFont (42, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2 (3, 3)),
					ColorSet.Mono.f,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
			}
			/// <summary>
			/// One row at y 100: Subject is left-pivoted at x -165 and Label right-pivoted at x
			/// 165, both using 30-point MainFont.
			/// </summary>
			public static class Params
			{
				public static mDesign Subject = new mDesign
				(
					"replace",	"MainFont",
					new Vector3 (-165, 100f, -55f),
					new Vector3 (120f, 30f, 1f),
					new mFont (30),
					ColorSet.Mono.b,
					UIWidget.Pivot.Left,
					mDesign.PositionType.RELATIVE
				);
				public static mDesign Label = new mDesign
				(
					"replace",	"MainFont",
					new Vector3 (165, 100f, -55f),
					new Vector3 (300f, 30f, 1f),
					new mFont (30),
					ColorSet.Mono.a,
					UIWidget.Pivot.Right,
					mDesign.PositionType.RELATIVE
				);
				/// <summary>
				/// A vector with only a y of -38, kept beside the Params pair. That is 8 more than
				/// their 30-point font size.
				/// </summary>
				public static Vector3 Grid = new Vector3(0, -38f, 0f);
			}
		}
	}
	#endregion

	#region GuestLogin
	/// <summary>
	/// Guest login: one password field and a Back entry.
	/// </summary>
	public static class GuestLogin
	{
		/// <summary>
		/// Uses UIInput.InputType.Password with an ASCIICapable keyboard and the Alphanumeric
		/// validator, whereas the name fields in this file use the Default keyboard.
		/// </summary>
		public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>()
		{
			{"Password",	new InputText.InputTextStructure("Password",	"Password",				string.Format("InputPassword",	4, 16),			UIInput.InputType.Password,		UIInput.KeyboardType.ASCIICapable,	InputValidator.Alphanumeric,	4, 16)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
	}
	#endregion
	#region GuestRegister
	/// <summary>
	/// Guest registration: two text fields and a Back entry.
	/// </summary>
	public static class GuestRegister
	{
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
		/// <summary>
		/// Both keys equal their structure's first argument. Email pairs InputValidator.Email with
		/// ASCIICapable, and Name pairs InputValidator.UserName with Default.
		/// </summary>
		public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>()
		{
			{"Email",	new InputText.InputTextStructure("Email",		"MailAddress",				string.Format("InputMailAddress",		4, 32),			UIInput.InputType.Standard,		UIInput.KeyboardType.ASCIICapable,	InputValidator.Email,		4, 64)},
			{"Name",	new InputText.InputTextStructure("Name",		"UserName",					string.Format("InputUserName",			4, 12),			UIInput.InputType.Standard,		UIInput.KeyboardType.Default,		InputValidator.UserName,	4, 12)},
		};
	}
	#endregion
	#region PassReset
	/// <summary>
	/// Password reset. Its Email field has the same types, validator and numbers as
	/// GuestRegister's, but its third argument is built from "InputMailAddressLogin" instead of
	/// "InputMailAddress".
	/// </summary>
	public static class PassReset
	{
		public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure> ()
		{
			{"Email",	new InputText.InputTextStructure("Email",		"MailAddress",			string.Format("InputMailAddressLogin",	4, 32),			UIInput.InputType.Standard,		UIInput.KeyboardType.ASCIICapable,	InputValidator.Email,		4, 64)},
		};
		/// <summary>
		/// Same single Back entry as every other sub screen here.
		/// </summary>
		public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ()
		{
			{ModeData.ControlMode.Back,		new MenuStructure("BackIcon",		"Back",					ModeData.ControlMode.Back,		ColorSet.Blue.c)},
		};
		public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure> ();
	}
	#endregion
}
