/*
 * Static menu settings for the gift page: a Back-only left menu, an empty right menu, and a
 * two-entry MenuList whose label keys, PresentWord and ItemCode, match the names of the
 * PresentWord and ItemCode settings classes; both use Blue.b.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
public static class OtherGift
{
	#region OtherGift

	//メニュー
	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};
	//モード一覧
	public static List<MenuStructure> MenuList = new List<MenuStructure>(){
		new MenuStructure(string.Empty, "PresentWord", Mode.Item_PresentWord,  ColorSet.Blue.b),
		new MenuStructure(string.Empty, "ItemCode", Mode.Item_ItemCode,  ColorSet.Blue.b),
	};
	#endregion OtherGift
}
}
