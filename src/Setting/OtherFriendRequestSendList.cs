/*
 * Static menu tables for the sent friend-request list: only a Back entry on the left, keyed and
 * moded as Back, and an empty right menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Setting;
using static ModeData;

namespace Setting
{
public static class OtherFriendRequestSendList
{
	#region OtherFriendRequest

	//メニュー
	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};

	#endregion OtherFriendRequest
}

}
