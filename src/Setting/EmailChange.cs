/*
 * Static settings for an email-change screen: one input field, checked by InputValidator.Email
 * through NGUI's OnValidate delegate, plus left and right menu tables keyed by ControlMode.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
public static class EmailChange
{
	#region EmailChange
	//登録フォームパラメータ
	public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>(){
				{"Email", new InputText.InputTextStructure( "Email", "MailAddress", string.Format("InputMailAddressLogin", 4, 32), UIInput.InputType.Standard, UIInput.KeyboardType.ASCIICapable, new UIInput.OnValidate(InputValidator.Email), 4, 64 ) },
	};

	/// <summary>
	/// Only a Back entry, and its dictionary key matches the ControlMode stored in the
	/// MenuStructure, so looking up by key and reading the entry agree.
	/// </summary>
	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};
	#endregion EmailChange
}
}
