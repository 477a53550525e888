/*
 * Menu tables for a famous-category selection screen: a Back button, an empty right map and three
 * entries. Unlike the other menu lists, these entries pass an image file name rather than an empty
 * string as the first argument.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class PlayColFamousCatST
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		/// <summary>
		/// The entries' target modes repeat the first three target modes of PlayCol.MenuList.
		/// </summary>
		static public List<MenuStructure> MenuList = new List<MenuStructure>()
		{
			new MenuStructure("MU0000045.png", "FamousTalent", ModeData.Mode.Play_Col_Single_UserSelect,
							ColorSet.Yellow.b),
			new MenuStructure("MU0000046.png", "FamousIdol", ModeData.Mode.Play_Col_Famous_CatSelect,
							ColorSet.Yellow.b),
			new MenuStructure("MU0000047.png", "SessionActor", ModeData.Mode.Play_Col_Session_UserSelect,
							ColorSet.Red.c),
		};
	}
}
