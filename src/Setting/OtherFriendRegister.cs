/*
 * Static settings for friend registration: one FriendCode field checked by
 * InputValidator.Alphanumeric, plus the menu tables.
 */
using System.Collections.Generic;
using UnityEngine;
using Setting;
using static ModeData;

namespace Setting
{
/// <summary>
/// The format call gets 4 and 32, the same pair as the field's last two arguments, but
/// "InputFriendCode" has no {0} or {1} markers, so string.Format returns it unchanged.
/// </summary>
public static class OtherFriendRegister
{
	#region OtherFriend

	//登録フォームパラメータ
	public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>(){
				{"FriendCode", new InputText.InputTextStructure( "FriendCode", "FriendCode", string.Format("InputFriendCode", 4, 32), UIInput.InputType.Standard, UIInput.KeyboardType.ASCIICapable, new UIInput.OnValidate(InputValidator.Alphanumeric), 4, 32 ) },
	};


	//メニュー
	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};

	#endregion OtherFriend
}

}
