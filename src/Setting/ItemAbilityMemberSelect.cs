/*
 * Static menu tables for an ability-item member selection screen: a Back entry on the left and an
 * empty right menu.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
public static class ItemAbilityMemberSelect
{
	#region

	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};

	#endregion

}
}
