/*
 * Static settings for the title screen: an asset bundle atlas entry, the user name field, sprite
 * and label designs, press colours and fade timings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Setting
{
/// <summary>
/// Design draws sprite "Thumb" from atlas TitleAtlas, the same name given as the third string of
/// the DefineAssetResource entry. The name field alone uses KeyboardType.Default and a plain key
/// string rather than string.Format; its last arguments are 2 and 8. Design's centre (400, 640) is
/// half of 800 by 1280.
/// </summary>
public static class Title
{
	#region TitlePage

	//遷移リソース
	public static mDefine[] DefineResource = new mDefine[]{
	};
	//添付リソース
	public static mDefine[] DefineAssetResource = new mDefine[]{
		new mDefine( "UIAtlas", "titleatlas.unity3d", "TitleAtlas" ),
	};

	//登録フォームパラメータ
	public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>(){
				{"Name", new InputText.InputTextStructure( "Name", "UserNameRegister", "InputUserName", UIInput.InputType.Standard, UIInput.KeyboardType.Default, new UIInput.OnValidate(InputValidator.UnitName), 2, 8 )},
				};


	//画像デザイン
	public static mDesign Design = new mDesign( "Thumb", "TitleAtlas", new Vector3(400, 640, 0), new Vector3(800, 1285, 1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE );
	//バージョン表記
	public static mDesign Version = new mDesign( "replace", "MainFont", new Vector3(725, 160, 0), new Vector3(780, 100, 1), new mFont(32, UILabel.Effect.Outline, ColorSet.Mono.b, new Vector2(1,1)), ColorSet.Mono.e, UIWidget.Pivot.Right, mDesign.PositionType.ABSOLUTE );
	//文字
	public static mDesign Start = new mDesign( "replace", "MainFont", new Vector3(400, 640, -55), new Vector3(800, 120, 1), new mFont(120, UILabel.Effect.Outline, mLayout.color(ColorSet.Red.c, 0.25f), new Vector2(8,8)), mLayout.color(ColorSet.Mono.e), UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE );

	//補色
	public static Color PressColor = mLayout.color(ColorSet.Red.c, 0.75f);
	//封色
	public static Color PressColorBorder = mLayout.color(ColorSet.Red.c, 0.25f);

	/// <summary>
	/// One cached WaitForSeconds of 1.5 seconds. PressColorBorder above equals the Start label's
	/// outline colour, Red.c at 0.25, while PressColor uses 0.75.
	/// </summary>
	public static WaitForSeconds WaitTime = new WaitForSeconds(1.5f);
	//フェードアニメ
	public static int FadeAnimationTime = 300;
	//タイトルフェードアニメ
	public static int ThumbFadeAnimationTime = 300;
	//BGMフェードアニメ
	public static int BGMFadeTime = 1000;

	#endregion ItemPage
}

}
