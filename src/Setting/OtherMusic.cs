/*
 * Side-button tables for the music page: a Back button on the left and one Remove entry on the
 * right, kept in both a default map and a landscape map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class OtherMusic
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back	, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Remove	, new MenuStructure(
										"MinusIcon", "ItemRemove", ModeData.ControlMode.Remove,
										ColorSet.Red.c)},
		};
		/// <summary>
		/// Holds the same Remove entry as RightMenu, but in its own dictionary built from its own
		/// new MenuStructure instance, so editing one map leaves the other unchanged.
		/// </summary>
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenuLandscape = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Remove	, new MenuStructure(
										"MinusIcon", "ItemRemove", ModeData.ControlMode.Remove,
										ColorSet.Red.c)},
		};
	}
}
