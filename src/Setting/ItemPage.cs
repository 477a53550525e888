/*
 * Static menu settings for the item category page: both side menus start with no entries, and
 * MenuList names six item sub-modes. The List keeps the order written here. Five entries use
 * Blue.c and the last, UnacquireItem, uses Red.c; none sets an icon name, each passing
 * string.Empty.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
public static class ItemPage
{
	#region OtherItem

	//メニュー
	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>();

	// 任意アイテム一覧
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>();

	//モード一覧
	public static List<MenuStructure> MenuList = new List<MenuStructure>(){
		new MenuStructure(string.Empty, "AbilityItem", Mode.Item_Ability,  ColorSet.Blue.c),
		new MenuStructure(string.Empty, "MusicItem", Mode.Item_Music,  ColorSet.Blue.c),
		new MenuStructure(string.Empty, "TunerItem", Mode.Item_Tuner_List,  ColorSet.Blue.c),
		new MenuStructure(string.Empty, "ScoutMapItem", Mode.Item_ScoutMap_List,  ColorSet.Blue.c),
		new MenuStructure(string.Empty, "ScoutTicketItem", Mode.Item_ScoutTicket_List,  ColorSet.Blue.c),
		new MenuStructure(string.Empty, "UnacquireItem", Mode.Item_Unacquire,  ColorSet.Red.c),
	};

	#endregion OtherItem
}

}
