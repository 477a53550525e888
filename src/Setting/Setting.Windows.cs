/*
 * Holds layout constants for the game's pop-up windows as public static fields, grouped in nested
 * static classes with one class per window kind. Every entry is built once, when its class is
 * initialized, from literal positions, sizes, sprite or font names, colors, pivots and position
 * types; nothing here computes a value. The fields are not readonly, so an assignment at run time
 * changes what every later reader of that field gets. Several windows repeat the same literal
 * numbers instead of sharing one instance, so editing one window's copy leaves the others
 * unchanged.
 */
using UnityEngine;

namespace Setting
{
	/// <summary>
	/// Base values for the generic window: its root, contents and collider designs, timing values,
	/// frame and title, close button, and fixed button positions for layouts of one to four
	/// buttons. Design and Contents share X and Y (400, 640) and differ only in Z (-600 against 0).
	/// AnimationWait is one WaitForSeconds object of 0.1 seconds, so every yield that uses it
	/// shares that instance. In each button layout the last button sits at Y 89 and the others at
	/// 69; Four spaces its buttons 200 apart, from X -300 to 300.
	/// </summary>
	public static class Window
	{
		/// <summary>
		/// ウィンドウのデザイン
		/// </summary>
		public static mDesign Design = new mDesign( "Window", new Vector3( 400f, 640f, -600f ) );

		/// <summary>
		/// コンテンツ（中身）のデザイン
		/// </summary>
		public static mDesign Contents = new mDesign( "Contents", new Vector3( 400f, 640f, 0f ) );

		/// <summary>
		/// コライダーのデザイン
		/// </summary>
		public static mDesign Collider = new mDesign( "Collider", new Vector3( 0f, 0f, 100f ), new Vector3( 1280f, 1280f, 1f ), mDesign.PositionType.RELATIVE );

		/// <summary>
		/// VRの時のウィンドウの位置
		/// </summary>
		public static Vector3 VRPosition = new Vector3( 0f, 0f, -50f );

		/// <summary>
		/// VRじゃない時のウィンドウの位置
		/// </summary>
		public static Vector3 NotVRPosition = new Vector3( 0f, 0f, -110f );

		/// <summary>
		/// ウィンドウのアニメーション時間
		/// </summary>
		public static int AnimationTime = 300;

		/// <summary>
		/// ウィンドウのゆっくりなアニメーション時間
		/// </summary>
		public static int AnimationTimeSlow = 600;

		/// <summary>
		/// ウィンドウのフェード時間
		/// </summary>
		public static int AnimationTimeFade = 70;

		/// <summary>
		/// アニメーションの待ち時間
		/// </summary>
		public static WaitForSeconds AnimationWait = new WaitForSeconds( 0.1f );

		/// <summary>
		/// 背景のデザイン
		/// </summary>
		public static mDesign Background = new mDesign( "WindowFrame02", "BaseAtlas", new Vector3( 0f, 0f, 2f ), new Vector3( 750f, 1f, 1f ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// 前景のデザイン
		/// </summary>
		public static mDesign Foreground = new mDesign( "Plane", "BaseAtlas", new Vector3( 0, 68f, 1f ), new Vector3( 692f, 80f, 1f ), ColorSet.Mono.f, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// タイトルのデザイン
		/// </summary>
		public static mDesign Title = new mDesign( "replace", "MainFont", new Vector3( 0f, -80f, 0f ), new Vector3( 500f, 56f, 1f ), new mFont( 56, UILabel.Overflow.ResizeFreely ), ColorSet.Mono.f, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// 上部コライダーのデザイン
		/// </summary>
		public static mDesign UpperCollider = new mDesign( "WindowUpperCollider", new Vector3( 0f, -165f, 1f ), new Vector3( 1280f, 640f, 1f ), mDesign.PositionType.RELATIVE );

		/// <summary>
		/// 下部コライダーのデザイン
		/// </summary>
		public static mDesign DownerCollider = new mDesign( "WindowDownerCollider", new Vector3( 0f, 170f, 1f ), new Vector3( 1280f, 640f, 1f ), mDesign.PositionType.RELATIVE );

		/// <summary>
		/// 閉じるボタンの位置
		/// </summary>
		public static Vector3 CloseButton = new Vector3( 330f, -55f, 0f );

		/// <summary>
		/// 閉じるボタンの色
		/// </summary>
		public static Color CloseButtonColor = ColorSet.Red.c;

		/// <summary>
		/// ボタン
		/// </summary>
		public static class One
		{
			/// <summary>
			/// ボタン1
			/// </summary>
			public static Vector3 Button01 = new Vector3( 0f, 89f, 0f );
		}

		/// <summary>
		/// ボタン
		/// </summary>
		public static class Two
		{
			/// <summary>
			/// ボタン1
			/// </summary>
			public static Vector3 Button01 = new Vector3( -200f, 69f, 0f );

			/// <summary>
			/// ボタン2
			/// </summary>
			public static Vector3 Button02 = new Vector3( 170f, 89f, 0f );
		}

		/// <summary>
		/// ボタン
		/// </summary>
		public static class Three
		{
			/// <summary>
			/// ボタン1
			/// </summary>
			public static Vector3 Button01 = new Vector3( -230f, 69f, 0f );

			/// <summary>
			/// ボタン2
			/// </summary>
			public static Vector3 Button02 = new Vector3( -25f, 69f, 0f );

			/// <summary>
			/// ボタン3
			/// </summary>
			public static Vector3 Button03 = new Vector3( 205f, 89f, 0f );
		}

		/// <summary>
		/// ボタン
		/// </summary>
		public static class Four
		{
			/// <summary>
			/// ボタン1
			/// </summary>
			public static Vector3 Button01 = new Vector3( -300f, 69f, 0f );

			/// <summary>
			/// ボタン2
			/// </summary>
			public static Vector3 Button02 = new Vector3( -100f, 69f, 0f );

			/// <summary>
			/// ボタン3
			/// </summary>
			public static Vector3 Button03 = new Vector3( 100f, 69f, 0f );

			/// <summary>
			/// ボタン4
			/// </summary>
			public static Vector3 Button04 = new Vector3( 300f, 89f, 0f );
		}

		/// <summary>
		///  内容ボックス用
		/// </summary>
		public static class InfomationBox
		{
			/// <summary>
			/// 内容ボックスのデザイン
			/// </summary>
			public static mDesign Design = new mDesign( "InfomationBox", new Vector3( 0, 60f, -605f ), mDesign.PositionType.RELATIVE );

			/// <summary>
			/// 背景のデザイン
			/// </summary>
			public static mDesign Background = new mDesign( "WindowFrame01", "MainAtlas", new Vector3( 0, 0f, 2f ), new Vector3( 480f, 200f, 1f ), mLayout.color( 0.9f ), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// 内容のデザイン
			/// </summary>
			public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( -200f, 65f, 0f ), new Vector3( 400f, 96f, 1f ), new mFont( 32 ), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// アニメーション時間
			/// </summary>
			public static int AnimationTime = 300;

			/// <summary>
			/// プリズム用
			/// </summary>
			public static class Prizm
			{
				/// <summary>
				/// 件名
				/// </summary>
				public static mDesign Subject = new mDesign( string.Empty, "MainFont", new Vector3( -200f, -56f, -55f ), new Vector3( 225f, 30f, 0f ), new mFont( 30 ), ColorSet.Red.c, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

				/// <summary>
				/// ラベル
				/// </summary>
				public static mDesign Label = new mDesign( string.Empty, "NumFont", new Vector3( 40f, -60f, -60f ), new Vector3( 300f, 48f, 0f ), new mFont( 39 ), ColorSet.Red.c, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );
			}
		}
	}

	/// <summary>
	/// Layout for a text label plus a LoginPrizm row made of a subject, an icon and a number. The
	/// label and the subject both start at X -285, through a top-left pivot and a left pivot, and
	/// the number's right pivot ends its text at X 260, so the row spans most of the 570-wide label
	/// box.
	/// </summary>
	public static class ContinueBonusWindow
	{
		/// <summary>
		/// Height is a bare int with no unit given here. This window uses 500, as do
		/// BetResultWindow, GameUserRankWindow, GameExpWindow and ErrorWindow.
		/// </summary>
		public static int Height = 500;

		/// <summary>
		/// ラベル
		/// </summary>
		public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( -285f, 105f, -50f ), new Vector3( 570f, 180f, 1f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// プリズムの報酬用
		/// </summary>
		public static class LoginPrizm
		{
			/// <summary>
			/// 件名
			/// </summary>
			public static mDesign Subject = new mDesign( string.Empty, "MainFont", new Vector3( -285f, -70f, -55f ), new Vector3( 450f, 36f, 0f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// アイコン
			/// </summary>
			public static mDesign Icon = new mDesign( "PrizmPiece", "MainAtlas", new Vector3( 50f, -65f, -2f ), new Vector3( 64f, 64f, 1f ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ラベル
			/// </summary>
			public static mDesign Label = new mDesign( string.Empty, "NumFont", new Vector3( 260f, -72f, -60f ), new Vector3( 300f, 48f, 0f ), new mFont( 48 ), ColorSet.Red.c, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );
		}
	}

	/// <summary>
	/// Its Label copies ContinueBonusWindow.Label literally: the same position, size, font and
	/// pivot. BonusTitle and Money repeat the numbers used in GameUserRankWindow and GameExpWindow,
	/// each built as a separate object.
	/// </summary>
	public static class BetResultWindow
	{
		/// <summary>
		/// AnimationTime below is 1000, a plain int like Window.AnimationTime (300) but more than
		/// three times larger.
		/// </summary>
		public static int Height = 500;

		/// <summary>
		/// 内容
		/// </summary>
		public static mDesign BonusTitle = new mDesign( "replace", "MainFont", new Vector3( -313f, -210f, -55f ), new Vector3( 530f, 32f, 1f ), new mFont( 32 ), mLayout.color( ColorSet.Mono.b, 0.85f ), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// ラベル
		/// </summary>
		public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( -285f, 105f, -50f ), new Vector3( 570f, 180f, 1f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// アニメーション時間
		/// </summary>
		public static int AnimationTime = 1000;

		/// <summary>
		/// お金部分
		/// </summary>
		public static class Money
		{
			/// <summary>
			/// The gold icon has a right pivot at X -126, so it ends left of the amount label,
			/// whose right pivot is at X 308. The label's Z of -60 against the icon's -5 keeps the
			/// two at different depths.
			/// </summary>
			public static mDesign Icon = new mDesign( "MonoGold", "MainAtlas", new Vector3( -126f, -58f, -5f ), new Vector3( 72f, 72f, 1f ), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ラベル
			/// </summary>
			public static mDesign Label = new mDesign( string.Empty, "NumFont", new Vector3( 308f, -70f, -60f ), new Vector3( 350f, 64f, 0f ), new mFont( 64, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 3f, 3f ) ), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );
		}
	}

	/// <summary>
	/// チャレンジ表示用
	/// </summary>
	public static class ChallengeWindow
	{
		/// <summary>
		/// 背景
		/// </summary>
		public static mDesign Background = new mDesign( "UVAnime", new Vector3( 0f, 80f, 10f ), new Vector3( 802f, 200f, 1f ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// テキスト
		/// </summary>
		public static mDesign Text = new mDesign( "replace", "MainFont", new Vector3( 0f, 80f, -55f ), new Vector3( 1250f, 250f, 1f ), new mFont( 180, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 8f, 8f ), UILabel.Overflow.ResizeFreely ), ColorSet.Mono.f, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// 角度
		/// </summary>
		public static Vector3 Angle = new Vector3( 0f, 0f, 15f );

		/// <summary>
		/// アニメーション時間
		/// </summary>
		public static WaitForSeconds AnimationTime = new WaitForSeconds( 1f );
	}

	/// <summary>
	/// Carries only a height. Its 750 matches the list and information windows, not the 500 used by
	/// the result windows.
	/// </summary>
	public static class CharactorExchangeWindow
	{
		public static int Height = 750;
	}

	/// <summary>
	/// Pairs a height of 750 with a scale that shrinks X and Y to three quarters and leaves Z at 1.
	/// </summary>
	public static class GameCharaWindow
	{
		public static int Height = 750;

		/// <summary>
		/// Vector3 is a struct, so reading Scale yields a copy. Changing a component of that copy
		/// does not alter this field; only assigning the whole field does.
		/// </summary>
		public static Vector3 Scale = new Vector3( 0.75f, 0.75f, 1f );
	}

	/// <summary>
	/// Rank result layout made of a bonus title, an experience block with a gauge and level labels,
	/// and a money block. The Exp and Money classes hold the same literal values as GameExpWindow's
	/// but are separate objects, so both must be edited to keep the two windows alike.
	/// </summary>
	public static class GameUserRankWindow
	{
		public static int Height = 500;

		/// <summary>
		/// 内容
		/// </summary>
		public static mDesign BonusTitle = new mDesign( "replace", "MainFont", new Vector3( -313f, -210f, -55f ), new Vector3( 530f, 32f, 1f ), new mFont( 32 ), mLayout.color( ColorSet.Mono.b, 0.85f ), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// アニメーション時間
		/// </summary>
		public static int AnimationTime = 1000;

		/// <summary>
		/// 経験値部分
		/// </summary>
		public static class Exp
		{
			/// <summary>
			/// The subject text ends at X -140 through its right pivot, just left of the gauge. The
			/// gauge's left-pivoted bars start at X -115 and span 370 units, to X 255.
			/// </summary>
			public static mDesign Subject = new mDesign( string.Empty, "MainFont", new Vector3( -140f, 39f, -55f ), new Vector3( 150f, 48f, 0f ), new mFont( 48 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ラベル
			/// </summary>
			public static mDesign Label = new mDesign( string.Empty, "NumFont", new Vector3( 308f, 25f, -60f ), new Vector3( 350f, 64f, 0f ), new mFont( 64, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 3f, 3f ) ), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ゲージBG
			/// </summary>
			public static mDesign GageBG = new mDesign( "Plane", "MainAtlas", new Vector3( -115f, 42f, -5f ), new Vector3( 370f, 42f, 1f ), UnityEngine.Color.black, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ゲージFG
			/// </summary>
			public static mDesign GageFG = new mDesign( "Plane", "MainAtlas", new Vector3( -115f, 42f, -6f ), new Vector3( 370f, 42f, 1f ), ColorSet.Mono.d, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// Lv表示
			/// </summary>
			public static mDesign Lv = new mDesign( "replace", "MainFont", new Vector3( 40f, 111f, -55f ), new Vector3( 100f, 36f, 1f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// Lv表示の移動先
			/// </summary>
			public static Vector3 LvMove = new Vector3( -60f, 111f, -55f );

			/// <summary>
			/// レベル
			/// </summary>
			public static mDesign LevelLabel = new mDesign( "replace", "MainFont", new Vector3( 235f, 115f, -55f ), new Vector3( 104f, 52f, 1f ), new mFont( 52 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// Same size, font and Y as LevelLabel but 112 units further left (123 against 235).
			/// LevelNext's icon sits at X 145, between the two.
			/// </summary>
			public static mDesign PrevLevelLabel = new mDesign( "replace", "MainFont", new Vector3( 123f, 115f, -55f ), new Vector3( 104f, 52f, 1f ), new mFont( 52 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// The PlayIcon sprite is drawn at Z -6, the same depth as GageFG, and uses Mono.d, the
			/// color of the gauge foreground.
			/// </summary>
			public static mDesign LevelNext = new mDesign( "PlayIcon", "MainAtlas", new Vector3( 145f, 115f, -6f ), new Vector3( 36f, 46f, 1f ), ColorSet.Mono.d, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// Smaller 36-size text on the Lv row (Y 111, not the 115 of the level numbers). It is
			/// right-aligned at X 305, the rightmost element of the block.
			/// </summary>
			public static mDesign MaxLevelLabel = new mDesign( "replace", "MainFont", new Vector3( 305f, 111f, -55f ), new Vector3( 104f, 36f, 1f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );
		}

		/// <summary>
		/// お金部分
		/// </summary>
		public static class Money
		{
			/// <summary>
			/// Identical to BetResultWindow.Money.Icon. Each class constructs its own mDesign, so
			/// editing one leaves the other as it was.
			/// </summary>
			public static mDesign Icon = new mDesign( "MonoGold", "MainAtlas", new Vector3( -126f, -58f, -5f ), new Vector3( 72f, 72f, 1f ), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ラベル
			/// </summary>
			public static mDesign Label = new mDesign( string.Empty, "NumFont", new Vector3( 308f, -70f, -60f ), new Vector3( 350f, 64f, 0f ), new mFont( 64, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 3f, 3f ) ), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );
		}
	}

	/// <summary>
	/// Experience result layout. Apart from its centered Label at Y 115, every field repeats
	/// GameUserRankWindow's values literally.
	/// </summary>
	public static class GameExpWindow
	{
		/// <summary>
		/// Uses 500, like the other result windows, while GamePauseMenu and the list windows use
		/// 750.
		/// </summary>
		public static int Height = 500;

		/// <summary>
		/// 内容
		/// </summary>
		public static mDesign BonusTitle = new mDesign( "replace", "MainFont", new Vector3( -313f, -210f, -55f ), new Vector3( 530f, 32f, 1f ), new mFont( 32 ), mLayout.color( ColorSet.Mono.b, 0.85f ), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// ラベル
		/// </summary>
		public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( 0, 115f, -55f ), new Vector3( 560f, 28f, 1f ), new mFont( 28 ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

		/// <summary>
		/// アニメーション時間
		/// </summary>
		public static int AnimationTime = 1000;

		/// <summary>
		/// 経験値部分
		/// </summary>
		public static class Exp
		{
			/// <summary>
			/// GageBG and GageFG below share position and size and differ only in Z (-5 against -6)
			/// and color, black against Mono.d. Changing one rectangle without the other makes the
			/// two stop covering the same area.
			/// </summary>
			public static mDesign Subject = new mDesign( string.Empty, "MainFont", new Vector3( -140f, 39f, -55f ), new Vector3( 150f, 48f, 0f ), new mFont( 48 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ラベル
			/// </summary>
			public static mDesign Label = new mDesign( string.Empty, "NumFont", new Vector3( 308f, 25f, -60f ), new Vector3( 350f, 64f, 0f ), new mFont( 64, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 3f, 3f ) ), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ゲージBG
			/// </summary>
			public static mDesign GageBG = new mDesign( "Plane", "MainAtlas", new Vector3( -115f, 42f, -5f ), new Vector3( 370f, 42f, 1f ), UnityEngine.Color.black, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ゲージFG
			/// </summary>
			public static mDesign GageFG = new mDesign( "Plane", "MainAtlas", new Vector3( -115f, 42f, -6f ), new Vector3( 370f, 42f, 1f ), ColorSet.Mono.d, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// Lv表示
			/// </summary>
			public static mDesign Lv = new mDesign( "replace", "MainFont", new Vector3( 40f, 111f, -55f ), new Vector3( 100f, 36f, 1f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// Lv表示の移動先
			/// </summary>
			public static Vector3 LvMove = new Vector3( -60f, 111f, -55f );

			/// <summary>
			/// レベル
			/// </summary>
			public static mDesign LevelLabel = new mDesign( "replace", "MainFont", new Vector3( 235f, 115f, -55f ), new Vector3( 104f, 52f, 1f ), new mFont( 52 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// On the Y 115 row, from left to right, come this label's right edge at 123, the
			/// LevelNext icon centered at 145, then LevelLabel ending at 235. Lv at X 40 and LvMove
			/// at X -60 differ only by -100 in X.
			/// </summary>
			public static mDesign PrevLevelLabel = new mDesign( "replace", "MainFont", new Vector3( 123f, 115f, -55f ), new Vector3( 104f, 52f, 1f ), new mFont( 52 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// The icon is 36 wide and 46 tall with a centered pivot, so it spans X 127 to 163 and
			/// Y 92 to 138.
			/// </summary>
			public static mDesign LevelNext = new mDesign( "PlayIcon", "MainAtlas", new Vector3( 145f, 115f, -6f ), new Vector3( 36f, 46f, 1f ), ColorSet.Mono.d, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// Right edge at X 305 with a width of 104, so it starts at X 201. Its Y of 111 matches
			/// Lv and LvMove rather than the level labels' 115.
			/// </summary>
			public static mDesign MaxLevelLabel = new mDesign( "replace", "MainFont", new Vector3( 305f, 111f, -55f ), new Vector3( 104f, 36f, 1f ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );
		}

		/// <summary>
		/// お金部分
		/// </summary>
		public static class Money
		{
			/// <summary>
			/// Shares every value with the other two Money.Icon designs in this file. Each is its
			/// own object.
			/// </summary>
			public static mDesign Icon = new mDesign( "MonoGold", "MainAtlas", new Vector3( -126f, -58f, -5f ), new Vector3( 72f, 72f, 1f ), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );

			/// <summary>
			/// ラベル
			/// </summary>
			public static mDesign Label = new mDesign( string.Empty, "NumFont", new Vector3( 308f, -70f, -60f ), new Vector3( 350f, 64f, 0f ), new mFont( 64, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 3f, 3f ) ), mLayout.color(), UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );
		}
	}

	/// <summary>
	/// Pause menu layout: a divider line, a vertical soft-clipped scroll panel with
	/// momentum-and-spring dragging, and a uniform 0.85 scale that, unlike the other window scales,
	/// also shrinks Z. The panel's scroll-bar sprites come from Page.ScrollBar, which the list
	/// windows also use.
	/// </summary>
	public static class GamePauseMenu
	{
		/// <summary>
		/// In View the scroll area and the scroll bar are both 460 tall, and the bar sits at an
		/// absolute X of 731. Line and UpLinePosition share X 0 and Z -5 and differ only in Y (-223
		/// against 243).
		/// </summary>
		public static int Height = 750;

		/// <summary>
		/// 区切り線のデザイン
		/// </summary>
		public static mDesign Line = new mDesign( "Plane", "MainAtlas", new Vector3( 0, -223f, -5f ), new Vector3( 698f, 4f, 1f ), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		
		/// <summary>
		/// 上部区切り線の位置
		/// </summary>
		public static Vector3 UpLinePosition = new Vector3( 0, 243f, -5f );

		/// <summary>
		/// 表示部分
		/// </summary>
		public static mScrollPanel View = new mScrollPanel( UIDrawCall.Clipping.SoftClip, new Vector3( 0, 0, 0 ), UIScrollView.Movement.Vertical, 60f, UIScrollView.DragEffect.MomentumAndSpring, new mGrid( new Vector3( 0f, -150f, 0f ) ), new mDesign( "ItemView", new Vector3( 400f, 630f, 0f ), mDesign.PositionType.ABSOLUTE ), new mDesign( "ItemView", new Vector3( 0, 0, 5f ), new Vector3( 800f, 460f, 1f ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE ), new mScrollBar( 15, 460, UIProgressBar.FillDirection.TopToBottom, new mDesign( "ScrollBar", new Vector3( 731f, 630f, 0f ), mDesign.PositionType.ABSOLUTE ), Page.ScrollBar.Foreground, Page.ScrollBar.Background ) );

		/// <summary>
		/// スケール
		/// </summary>
		public static Vector3 Scale = new Vector3( 0.85f, 0.85f, 0.85f );
	}
}
