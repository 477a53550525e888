/*
 * Static settings for item-code entry: one Code field that NGUI checks character by character
 * through InputValidator.ItemCode, the menu tables, and a sound entry identical to the one in
 * PresentWord.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
public static class ItemCode
{
	#region

	//入力フォームパラメータ
	public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>(){
				{"Code", new InputText.InputTextStructure("Code", "ItemCode" ,string.Format("InputItemCode", 4, 4), UIInput.InputType.Standard, UIInput.KeyboardType.ASCIICapable, new UIInput.OnValidate(InputValidator.ItemCode), 4, 4 ) },
				};

	/// <summary>
	/// A duplicate key in any of these collection initializers would throw when the class is first
	/// used.
	/// </summary>
	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};

	//ゲット時のサウンドデータ
	public static mDefine[] DefineSoundResource = new mDefine[]{
		new mDefine( "AudioClip", "Material/Sound/ItemGet", "ItemGet" ),
	};

	#endregion

}
}
