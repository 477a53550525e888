/*
 * Static menu settings for the about page: a Back-only left menu, an empty right menu, and two
 * mode lists, the second a two-entry subset of the first.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{
/// <summary>
/// MenuList has five entries, four in Yellow.b and the last, ReviewMenu, in Green.c;
/// MenuListSmartPass repeats only Term and PrivacyPolicy with the same modes and colours. The two
/// lists are separate objects, so editing one leaves the other unchanged.
/// </summary>
public static class OtherAbout
{
	#region OtherAbout

	//メニュー
	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};
	public static Dictionary<ControlMode, MenuStructure> RightMenu = new Dictionary<ControlMode, MenuStructure>(){
	};

	//モード一覧
	public static List<MenuStructure> MenuList = new List<MenuStructure>(){
		new MenuStructure(string.Empty, "AboutCyreRex", Mode.Other_AboutEgg,  ColorSet.Yellow.b),
		new MenuStructure(string.Empty, "AboutMathru", Mode.Other_AboutMathru,  ColorSet.Yellow.b),
		new MenuStructure(string.Empty, "Term", Mode.Other_Term,  ColorSet.Yellow.b),
		new MenuStructure(string.Empty, "PrivacyPolicy", Mode.Other_Privacy,  ColorSet.Yellow.b),
		new MenuStructure(string.Empty, "ReviewMenu", Mode.Other_Review,  ColorSet.Green.c),
	};

	//モード一覧（スマートパス用）
	public static List<MenuStructure> MenuListSmartPass = new List<MenuStructure>(){
		new MenuStructure(string.Empty, "Term", Mode.Other_Term,  ColorSet.Yellow.b),
		new MenuStructure(string.Empty, "PrivacyPolicy", Mode.Other_Privacy,  ColorSet.Yellow.b),
	};
	#endregion OtherAbout
}

}
