/*
 * Static tables for the top-level "other" menu page. The left and right side-button maps are
 * empty. Two ordered lists of menu entries each pair a text key with a target ModeData.Mode and a
 * colour. The SmartPass list is a four-entry subset of the eight-entry full list, in the same
 * relative order and with the same colours.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class Other
	{
		/// <summary>
		/// Both side maps are empty but not null, so this page adds no side buttons and a lookup
		/// finds zero entries.
		/// </summary>
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
		};
		/// <summary>
		/// Entries keep list order: the first uses Green.c, the next four use Blue.b and the last
		/// three use Yellow.b. Every entry passes string.Empty as its first argument.
		/// </summary>
		static public List<MenuStructure> MenuList = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "MyMenuPage", ModeData.Mode.Other_MyPage,
							ColorSet.Green.c),
			new MenuStructure(string.Empty, "OtherEveryplayPage", ModeData.Mode.Everyplay,
							ColorSet.Blue.b),
			new MenuStructure(string.Empty, "OtherLobiPage", ModeData.Mode.Other_LobiCommunity,
							ColorSet.Blue.b),
			new MenuStructure(string.Empty, "OtherFriendPage", ModeData.Mode.Other_FriendMenu,
							ColorSet.Blue.b),
			new MenuStructure(string.Empty, "GiftPage", ModeData.Mode.Other_Gift,
							ColorSet.Blue.b),
			new MenuStructure(string.Empty, "OtherHelpPage", ModeData.Mode.Other_Help,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "OtherSettingPage", ModeData.Mode.Other_Setting,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "AboutPage", ModeData.Mode.Other_About,
							ColorSet.Yellow.b),
		};
		static public List<MenuStructure> MenuListSmartPass = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "MyMenuPage", ModeData.Mode.Other_MyPage,
							ColorSet.Green.c),
			new MenuStructure(string.Empty, "OtherFriendPage", ModeData.Mode.Other_FriendMenu,
							ColorSet.Blue.b),
			new MenuStructure(string.Empty, "OtherHelpPage", ModeData.Mode.Other_Help,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "OtherSettingPage", ModeData.Mode.Other_Setting,
							ColorSet.Yellow.b),
		};
	}
}
