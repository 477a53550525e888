/*
 * Static layout for the unacquired-item screen: a vertical scroll panel built from NGUI clipping
 * and drag settings, a framed text box, and a Back menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Setting;
using static ModeData;

namespace Setting
{
/// <summary>
/// Sizes line up across members: the scroll bar's 15 width and 550 height match the 15-wide
/// Page.ScrollBar sprites and the 550-high grid view, and its x of 792.5 is 800 minus half of 15.
/// The label's x of -350 is half its 700 width, so with a TopLeft pivot it spans -350 to 350,
/// centred like the 760-wide frame.
/// </summary>
public static class ItemUnacquire
{
	#region

	public static Dictionary<ControlMode, MenuStructure> LeftMenu = new Dictionary<ControlMode, MenuStructure>(){
		{ControlMode.Back, new MenuStructure( "BackIcon", "Back", ControlMode.Back, ColorSet.Blue.c )},
	};

	//スクロールパネル
	public static mScrollPanel ListView = new mScrollPanel(
		UIDrawCall.Clipping.SoftClip,
		new Vector3(0,0,0),
		UIScrollView.Movement.Vertical,
		60f,
		UIScrollView.DragEffect.MomentumAndSpring,
		new mGrid(InfomationBox.Grid),
		new mDesign("GridView", new Vector3(400, 705, -1), mDesign.PositionType.ABSOLUTE),
		new mDesign("GridView", new Vector3(0,0,5), new Vector3(800, 550, 1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE),
		new mScrollBar(
			15,
			550,
			UIProgressBar.FillDirection.TopToBottom,
			new mDesign("ScrollBar", new Vector3(792.5f, 705, 0),mDesign.PositionType.ABSOLUTE),
			Page.ScrollBar.Foreground,
			Page.ScrollBar.Background
		)
	);

	//背景デザイン
	public static mDesign Background = new mDesign( "WindowFrame01", "MainAtlas", new Vector3(0, -320, 1), new Vector3(760, 140, 1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

	//文字
	public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3(-350, -268, -55), new Vector3(700, 120, 1), new mFont(27), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE );



	#endregion

}
}
