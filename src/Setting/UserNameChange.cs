/*
 * Form for changing the user name: a Back button, an empty right map and one text field keyed
 * Name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting
{
	// ===========================================================
	static public class UserNameChange
	{
		static public Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>()
		{
			{ModeData.ControlMode.Back	, new MenuStructure(
										"BackIcon", "Back", ModeData.ControlMode.Back,
										ColorSet.Blue.c)},
		};
		static public Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>();
		/// <summary>
		/// The field uses standard input and the default keyboard. It passes
		/// InputValidator.UnitName as a UIInput.OnValidate delegate, and 2 and 8 as its final two
		/// arguments.
		/// </summary>
		static public Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>()
		{
			{"Name"		, new InputText.InputTextStructure("Name",  "UserNameRegister", "InputUserName",UIInput.InputType.Standard, UIInput.KeyboardType.Default, new UIInput.OnValidate(InputValidator.UnitName),2,8)},
		};
	}
}
