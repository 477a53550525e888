/*
 * Shared page-level settings: empty resource arrays, mode lists for guest and unverified states,
 * press and gesture sizes, scroll bar sprites reused by other screens such as ItemUnacquire, and
 * module timings and slide positions for portrait and landscape.
 */
using UnityEngine;
using System.Collections.Generic;
using static ModeData;

namespace Setting
{

public static class Page
{
	#region parameter
	//ページ引き渡し時のリソース
	public static mDefine[] DefineResource = new mDefine[] {};
	//添付オブジェクト
	public static mDefine[] DefineObject = new mDefine[] {};
	//ゲストモードで操作可能なページのリスト
	public static List<Mode> GuestMode = new List<Mode>(){
		Mode.Guest_Login,
		Mode.PassReset,
	};
    //仮エンター中で操作可能なページのリスト
    public static List<Mode> NonVerifyMode = new List<Mode>(){
		Mode.Play,
	};

	/// <summary>
	/// Starts empty, unlike GuestMode and NonVerifyMode; all three are mutable static lists shared
	/// by every reader.
	/// </summary>
	public static List<Mode> Disablemode = new List<Mode>();

	//押し込み時の移動量
	public static Vector3 PressedMove = new Vector3(5, -5, 0);
	//スプラッシュ消去時間
	public static int SplashDelTime = 1000;
	//スワイプ判別を行うY方向の大きさ
	public static int GestureLengthY = 40;
	//スワイプ判別を行うX方向の横幅
	public static int GestureLengthX = 200;
	#endregion

	public static class ScrollBar
	{
		/// <summary>
		/// Background and Foreground differ only in z (-20 and -21) and alpha of Mono.black (0.15
		/// and 0.85).
		/// </summary>
		public static mDesign Background = new mDesign( "Plane", "MainAtlas", new Vector3(0,0,-20), new Vector3(15, 810, 1), mLayout.color(ColorSet.Mono.black, 0.15f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		public static mDesign Foreground = new mDesign( "Plane", "MainAtlas", new Vector3(0,0,-21), new Vector3(15, 810, 1), mLayout.color(ColorSet.Mono.black, 0.85f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
	}

	//モジュール情報
	public static class Module
	{
		//共通パラメータ
		public static WaitForSeconds AnimationInWait = new WaitForSeconds(0.1f);
		/// <summary>
		/// The WaitForSeconds above is one cached instance that coroutines can yield again and
		/// again. The Landspace positions below are offset by 240, so Prev is 240 - 1280 = -1040
		/// and Next is 240 + 1320 = 1560, while Portrate uses -800 and 800 around 0.
		/// </summary>
		public static int AnimationIn = 240;
		//黒フェード
		public static int FadeInTime = 200;
		//メニューオブジェクトプールの初期生成数
		public static int MenuObjectPoolCount = 105;
		//アイコンオブジェクトプールの初期生成数
		public static int IconObjectPoolCount = 105;
		//コンテンツ間隔
		public static Vector3 GridSpaceVertical = new Vector3(0,4,0);

		//縦のパラメータ
		public static class Portrate
		{
			//パネルポジション
			public static Vector3 PanelPosition = new Vector3(0,0,5);
			//通常ポジション
			public static Vector3 DefaultPosition = new Vector3(0,0,1);
			//左方向ポジション
			public static Vector3 PrevPosition = new Vector3(-800,0,0);
			//右方向ポジション
			public static Vector3 NextPosition = new Vector3(800,0,0);
		}

		//横のパラメータ
		public static class Landspace
		{
			//パネルポジション
			public static Vector3 PanelPosition = new Vector3(0,0,5);
			//通常ポジション
			public static Vector3 DefaultPosition = new Vector3(240,0,1);
			//左方向ポジション
			public static Vector3 PrevPosition = new Vector3(-1040,0,0);
			//右方向ポジション
			public static Vector3 NextPosition = new Vector3(1560,0,0);
		}
	}
}

}
