/*
 * Static settings for present-word entry: one Code field checked by InputValidator.PresentWord,
 * the menu tables, and a sound entry identical to ItemCode's.
 */
using System.Collections.Generic;
using UnityEngine;
using Setting;
using static ModeData;

namespace Setting
{
/// <summary>
/// Uses the same "Code" form key as ItemCode, but the two FormList dictionaries are separate
/// objects. Here the format call and the trailing arguments both use 4 and 16, and
/// "InputPresentWord" has no markers for them.
/// </summary>
public static class PresentWord
{

	#region member
	//入力フォームパラメータ
	public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>(){
				{"Code", new InputText.InputTextStructure("Code", "PresentWord" ,string.Format("InputPresentWord", 4, 16 ), UIInput.InputType.Standard, UIInput.KeyboardType.ASCIICapable, new UIInput.OnValidate(InputValidator.PresentWord), 4, 16 ) },
				};

	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};

	//ゲット時のサウンドデータ
	public static mDefine[] DefineSoundResource = new mDefine[]{
		new mDefine( "AudioClip", "Material/Sound/ItemGet", "ItemGet" ),
	};

	#endregion member

}
}
