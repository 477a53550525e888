/*
 * Side-button tables for the help page: one Back button on the left, keyed by ControlMode.Back,
 * and an empty right map, so the page shows no right-hand buttons.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class OtherHelp
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back	, new MenuStructure("BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
	}
}
