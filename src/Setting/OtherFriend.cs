/*
 * Static menu settings for the friend hub page: a Back-only left menu, an empty right menu, and a
 * four-entry MenuList for the friend list, received and sent request lists, and registration.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
/// <summary>
/// MenuList colours: Blue.c for the friend list, Yellow.b for both request lists, Green.c for
/// registration; the List keeps this order.
/// </summary>
public static class OtherFriend
{
	#region OtherFriend

	//メニュー
	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};

	//モード一覧
	public static List<MenuStructure> MenuList = new List<MenuStructure>(){
		new MenuStructure(string.Empty, "OtherFriendPage", Mode.Other_Friend,  ColorSet.Blue.c),
		new MenuStructure(string.Empty, "OtherFriendRequestReceiveListPage", Mode.Other_Friend_Request_ReceiveList,  ColorSet.Yellow.b),
		new MenuStructure(string.Empty, "OtherFriendRequestSendListPage", Mode.Other_Friend_Request_SendList,  ColorSet.Yellow.b),
		new MenuStructure(string.Empty, "OtherFriendRegisterPage", Mode.Other_Friend_Register,  ColorSet.Green.c),
	};

	#endregion OtherFriend
}

}
