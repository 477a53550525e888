/*
 * More window layout constants in the Setting namespace, with each window a static class of
 * writable public static fields set once when the class is initialized. Five classes repeat
 * literally the same centered 28-size heading design at Y 245. The two list windows build
 * mScrollPanel values from grid settings in an InfomationBox type and scroll-bar designs in
 * Page.ScrollBar. Because nothing is readonly, an assignment at run time is seen by every later
 * reader.
 */
using UnityEngine;

namespace Setting
{
	/// <summary>
	/// キャラ図鑑用
	/// </summary>
	public static class CharactorInfomationWindow
	{
		/// <summary>
		/// Uses 750, like every window in this file except ErrorWindow (500) and DownloadWindow
		/// (400).
		/// </summary>
		public static int Height = 750;

		/// <summary>
		/// 表示内容
		/// </summary>
		public static mDesign Infomation = new mDesign( "replace", "MainFont", new Vector3( 0, 245f, -55f ), new Vector3( 560f, 28f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// スケール
		/// </summary>
		public static Vector3 Scale = new Vector3( 0.85f, 0.85f, 1f );
	}

	/// <summary>
	/// キャラ図鑑用
	/// </summary>
	public static class ColQuestInfomationWindow
	{
		/// <summary>
		/// Inside this window the QuestData frame (600 by 250, centered at Y -100) holds the quest
		/// texts. AcheaveData's bars start at X -270 with a left pivot and are 540 wide, so they
		/// end at X 270, symmetric about the center; BarBG and BarFG differ only in Z (-2 against
		/// -3) and color. CharaScale (0.65) is smaller than the window Scale (0.85).
		/// </summary>
		public static int Height = 750;
		
		/// <summary>
		/// 表示内容
		/// </summary>
		public static mDesign Infomation = new mDesign( "replace", "MainFont", new Vector3( 0, 245f, -55f ), new Vector3( 560f, 28f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// クリップ用デザイン
		/// </summary>
		public static mDesign Clip = new mDesign( "Clip", new Vector3( 0, -5f, -602f ), new Vector3( 690f, 480f, 0f ), mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// 背景
		/// </summary>
		public static mDesign Background = new mDesign( "replace", new Vector3( 0, 0f, -5f ), new Vector3( 800f, 500f, 1f ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// スケール
		/// </summary>
		public static Vector3 Scale = new Vector3( 0.85f, 0.85f, 1f );
		
		/// <summary>
		/// キャラスケール
		/// </summary>
		public static Vector3 CharaScale = new Vector3( 0.65f, 0.65f, 1f );

		/// <summary>
		/// クエスト情報系
		/// </summary>
		public static class QuestData
		{
			/// <summary>
			/// 背景
			/// </summary>
			public static mDesign Background = new mDesign( "WindowFrame01", "MainAtlas", new Vector3( 0, -100f, 0f ), new Vector3( 600f, 250f, 1f ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
			
			/// <summary>
			/// ラベル
			/// </summary>
			public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( -250, -45f, -55f ), new Vector3( 500f, 80f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// 件名
			/// </summary>
			public static mDesign Subject = new mDesign( "replace", "MainFont", new Vector3( 0, -15f, -55f ), new Vector3( 560f, 28f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		}

		/// <summary>
		/// 達成度
		/// </summary>
		public static class AcheaveData
		{
			/// <summary>
			/// ラベル
			/// </summary>
			public static mDesign Label = new mDesign( "replace", "NumFont", new Vector3( 260f, -170f, -60f ), new Vector3( 560f, 80f, 1f ), new mFont( 80, UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2( 3f, 3f ) ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// 件名
			/// </summary>
			public static mDesign Subject = new mDesign( "replace", "MainFont", new Vector3( -270, -140f, -55f ), new Vector3( 560f, 28f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ゲージBG
			/// </summary>
			public static mDesign BarBG = new mDesign( "Plane", "MainAtlas", new Vector3( -270f, -175f, -2f ), new Vector3( 540f, 36f, 1f ), ColorSet.Mono.black, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ゲージFG
			/// </summary>
			public static mDesign BarFG = new mDesign( "Plane", "MainAtlas", new Vector3( -270f, -175f, -3f ), new Vector3( 540f, 36f, 1f ), ColorSet.Blue.c, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );
		}
	}

	/// <summary>
	/// Holds the same three kinds of value as CharactorInfomationWindow, with identical numbers: a
	/// height of 750, a heading at Y 245 and a scale of 0.85 on X and Y. Each value is a separate
	/// object.
	/// </summary>
	public static class FusionInfomationWindow
	{
		public static int Height = 750;
		
		/// <summary>
		/// 表示内容
		/// </summary>
		public static mDesign Infomation = new mDesign( "replace", "MainFont", new Vector3( 0, 245f, -55f ), new Vector3( 560f, 28f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// スケール
		/// </summary>
		public static Vector3 Scale = new Vector3( 0.85f, 0.85f, 1f );
	}

	/// <summary>
	/// フュージョンリスト用
	/// </summary>
	public static class FusionListWindow
	{
		/// <summary>
		/// View takes its grid settings from InfomationBox.Grid. That unqualified name cannot mean
		/// the nested Window.InfomationBox, which is not in scope here and has no Grid member. The
		/// panel and its scroll bar are both 510 tall, and UpLinePosition's Y of 213 differs from
		/// GamePauseMenu's 243.
		/// </summary>
		public static int Height = 750;
		
		/// <summary>
		/// ラベル
		/// </summary>
		public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( 0, 245f, -55f ), new Vector3( 560f, 28f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// 区切り線のデザイン
		/// </summary>
		public static mDesign Line = new mDesign( "Plane", "MainAtlas", new Vector3( 0, -223f, -5f ), new Vector3( 698f, 4f, 1f ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// 上部区切り線の位置
		/// </summary>
		public static Vector3 UpLinePosition = new Vector3( 0, 213f, -5f );

		/// <summary>
		/// 表示部分
		/// </summary>
		public static mScrollPanel View = new mScrollPanel( UIDrawCall.Clipping.SoftClip, new Vector3( 0, 0, 0 ), UIScrollView.Movement.Vertical, 60f, UIScrollView.DragEffect.MomentumAndSpring, new mGrid( InfomationBox.Grid ), new mDesign( "ItemView", new Vector3( 400f, 646f, 0f ), mDesign.PositionType.ABSOLUTE ), new mDesign( "ItemView", new Vector3( 0, 0, 5f ), new Vector3( 800f, 510f, 1f ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE ), new mScrollBar( 15, 510, UIProgressBar.FillDirection.TopToBottom, new mDesign( "ScrollBar", new Vector3( 791f, 646f, 0f ), mDesign.PositionType.ABSOLUTE ), Page.ScrollBar.Foreground, Page.ScrollBar.Background ) );
		
		/// <summary>
		/// スケール
		/// </summary>
		public static Vector3 Scale = new Vector3( 0.85f, 0.85f, 0.85f );
	}

	/// <summary>
	/// イベント情報用
	/// </summary>
	public static class EventWindow
	{
		/// <summary>
		/// Matches FusionListWindow value for value, except that its grid comes from
		/// InfomationBox.Event.Grid. The ItemView anchor at (400, 646) and the scroll bar at X 791
		/// use absolute positions, unlike the relative designs around them.
		/// </summary>
		public static int Height = 750;
		
		/// <summary>
		/// ラベル
		/// </summary>
		public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( 0, 245f, -55f ), new Vector3( 560f, 28f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// 区切り線のデザイン
		/// </summary>
		public static mDesign Line = new mDesign( "Plane", "MainAtlas", new Vector3( 0, -223f, -5f ), new Vector3( 698f, 4f, 1f ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// 上部区切り線の位置
		/// </summary>
		public static Vector3 UpLinePosition = new Vector3( 0, 213f, -5f );

		/// <summary>
		/// 表示部分
		/// </summary>
		public static mScrollPanel View = new mScrollPanel( UIDrawCall.Clipping.SoftClip, new Vector3( 0, 0, 0 ), UIScrollView.Movement.Vertical, 60f, UIScrollView.DragEffect.MomentumAndSpring, new mGrid( InfomationBox.Event.Grid ), new mDesign( "ItemView", new Vector3( 400f, 646f, 0f ), mDesign.PositionType.ABSOLUTE ), new mDesign( "ItemView", new Vector3( 0, 0, 5f ), new Vector3( 800f, 510f, 1f ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE ), new mScrollBar( 15, 510, UIProgressBar.FillDirection.TopToBottom, new mDesign( "ScrollBar", new Vector3( 791f, 646f, 0f ), mDesign.PositionType.ABSOLUTE ), Page.ScrollBar.Foreground, Page.ScrollBar.Background ) );
		
		/// <summary>
		/// スケール
		/// </summary>
		public static Vector3 Scale = new Vector3( 0.85f, 0.85f, 0.85f );
	}

	/// <summary>
	/// エラーウィンドウ
	/// </summary>
	public static class ErrorWindow
	{
		/// <summary>
		/// The label repeats ContinueBonusWindow.Label's position and its 570 by 180 box but sets
		/// UILabel.Overflow.ShrinkContent, under which NGUI scales the text down until it fits that
		/// box.
		/// </summary>
		public static int Height = 500;

		/// <summary>
		/// 件名
		/// </summary>
		public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( -285f, 105f, -50f ), new Vector3( 570f, 180f, 1f ), new mFont( 36, UILabel.Overflow.ShrinkContent ), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE );
	}

	/// <summary>
	/// ダウンロードウィンドウ
	/// </summary>
	public static class DownloadWindow
	{
		/// <summary>
		/// At 400 this is the smallest window height in these settings. The bar pair shares
		/// position (-210, -32) and a 530 by 12 size; the LoadingBar foreground is at Z -3 and the
		/// black Plane backing at Z -2, so resizing one means resizing both.
		/// </summary>
		public static int Height = 400;

		/// <summary>
		/// 件名
		/// </summary>
		public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( -200f, 30f, -50f ), new Vector3( 570f, 180f, 1f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// Right-pivoted at X 320, Y 55, so its text ends on the right side. Label instead starts
		/// at X -200 with a top-left pivot; both use the same 570 by 180 box and 36-size font.
		/// </summary>
		public static mDesign Count = new mDesign( "replace", "MainFont", new Vector3( 320f, 55f, -50f ), new Vector3( 570f, 180f, 1f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// ローディングアイコン
		/// </summary>
		public static mDesign LoadingIcon = new mDesign( "LoadingIcon", "LoadingAtlas", new Vector3( -270, 0, -30f ), new Vector3( 96f, 96f, 1f ), mLayout.color(), UIWidget.Pivot.Center,  mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// バーのBG位置
		/// </summary>
		public static mDesign BarBG = new mDesign( "Plane", "BaseAtlas", new Vector3( -210.0f, -32.0f, -2.0f ), new Vector3( 530f, 12f, 1f ), mLayout.color( ColorSet.Mono.black, 1f ), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );
	
		/// <summary>
		/// バーのFG位置
		/// </summary>
		public static mDesign BarFG = new mDesign( "LoadingBar", "BaseAtlas", new Vector3( -210.0f, -32.0f, -3f ), new Vector3( 530f, 12f, 1f ), mLayout.color(), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );
	}
}
