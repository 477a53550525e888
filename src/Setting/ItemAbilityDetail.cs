/*
 * Static menu tables for an ability-item detail screen, with a separate landscape variant of the
 * right menu.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
public static class ItemAbilityDetail
{
	#region

	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};
	/// <summary>
	/// Holds Submit ("Learn", Green.c) and Remove ("ItemRemove", Red.c), while the plain RightMenu
	/// stays empty; each key repeats the ControlMode inside its entry.
	/// </summary>
	public static Dictionary<ControlMode, MenuStructure> RightMenuLandscape = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Submit, new MenuStructure( "SkillIcon", "Learn", ControlMode.Submit, ColorSet.Green.c )},
		{ControlMode.Remove, new MenuStructure( "MinusIcon", "ItemRemove", ControlMode.Remove, ColorSet.Red.c )}
	};

	#endregion

}
}
