/*
 * Menu tables for the my-page screen: a Back button, an empty right map and a two-entry main list.
 * Four account lists are split by Verified or NotVerified and by plain or SmartPass. Every account
 * list targets Other_EmailChange for its email entry, whichever text key that entry shows.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class OtherMyPage
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		/// <summary>
		/// The user page entry comes first in Green.c; the name change entry follows in Yellow.b.
		/// </summary>
		static public List<MenuStructure> MenuList = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "MyUserPage", ModeData.Mode.Other_User,
							ColorSet.Green.c),
			new MenuStructure(string.Empty, "OtherUserNameChangePage", ModeData.Mode.Other_UserNameChange,
							ColorSet.Yellow.b),
		};
		
		/// <summary>
		/// The Verified and NotVerified lists differ only in the first entry's text key,
		/// EmailChangePage versus EmailRegisterPage. Both keep the AcountRemove entry in Red.b as
		/// the second item.
		/// </summary>
		static public List<MenuStructure> AccoutMenuListVerified = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "EmailChangePage", ModeData.Mode.Other_EmailChange,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "AcountRemovePage", ModeData.Mode.AcountRemove,
							ColorSet.Red.b),
		};
		
		static public List<MenuStructure> AccoutMenuListNotVerified = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "EmailRegisterPage", ModeData.Mode.Other_EmailChange,
							ColorSet.Yellow.b),
			new MenuStructure(string.Empty, "AcountRemovePage", ModeData.Mode.AcountRemove,
							ColorSet.Red.b),
		};
		
		/// <summary>
		/// The SmartPass variants keep only the email entry and drop the AcountRemove entry, so
		/// each holds a single item.
		/// </summary>
		static public List<MenuStructure> AccoutMenuListVerifiedSmartPass = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "EmailChangePage", ModeData.Mode.Other_EmailChange,
							ColorSet.Yellow.b)
		};
		
		static public List<MenuStructure> AccoutMenuListNotVerifiedSmartPass = new List<MenuStructure>()
		{
			new MenuStructure(string.Empty, "EmailRegisterPage", ModeData.Mode.Other_EmailChange,
							ColorSet.Yellow.b),
		};
	}
}
