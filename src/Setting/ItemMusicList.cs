/*
 * Static menu tables for a music-item list screen: the left table holds only a Back entry and the
 * right table starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
public static class ItemMusicList
{
	#region Item

	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};

	#endregion Item
}
}
