/*
 * Static menu tables for a tuner-item detail screen, with an extra right-menu table for landscape.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
public static class ItemTunerDetail
{
	#region

	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};
	/// <summary>
	/// Unlike ItemAbilityDetail's landscape table, this one offers only Remove, with no Submit
	/// entry.
	/// </summary>
	public static Dictionary<ControlMode, MenuStructure> RightMenuLandscape = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Remove, new MenuStructure( "MinusIcon", "ItemRemove", ControlMode.Remove, ColorSet.Red.c )}
	};
	#endregion
}
}
