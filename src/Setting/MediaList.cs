/*
 * Describes the layout of a media list view. It has an ABSOLUTE group at (400, 640, -1), a frame,
 * a thumb panel, a title, an onAir text, left and right arrows and a selection frame. A nested Box
 * group holds channel, time and message texts over one of two backgrounds. The arrows mirror each
 * other around x 0: they sit at -370 and 370, share the Triangle sprite, and move by -300 and 300.
 * All fields are public, static and not readonly, so a value changed at runtime is seen by every
 * later reader.
 */
namespace Setting
{
	using UnityEngine;

	/// <summary>
	/// Select reuses Background's Frame01 sprite and 600 by 500 size, so both frames cover the same
	/// area. Select differs in its z of -45 instead of 2 and in its Blue.c colour at 0.5 instead of
	/// Mono.f at 0.65. In Box, Background and BackgroundMsg differ only in height, 90 against 150.
	/// Channel and ChannelTime differ only in y, 14 against -18, a gap of 32 that equals their font
	/// size. Message mirrors them at x -245 with a TopLeft pivot, where they use x 245 with a Right
	/// pivot.
	/// </summary>
	public static class MediaList
	{
		/// <summary>
		/// 位置設定
		/// </summary>
		public static mDesign Design = new mDesign
		(
			"UnitListModule",
			new Vector3(400, 640, -1),
			mDesign.PositionType.ABSOLUTE
		);

		/// <summary>
		/// 選択の背景設定
		/// </summary>
		public static mDesign Background = new mDesign
		(
			"Frame01", "MainAtlas",
			new Vector3(0, 0, 2),
			new Vector3(600, 500, 1),
			mLayout.color(ColorSet.Mono.f, 0.65f)
		);

		/// <summary>
		/// 画像描画パネルの設定
		/// </summary>
		public static mDesign Thumb = new mDesign
		(
			"replace",
			new Vector3(0, 130, 1),
			new Vector3(560, 220, 1),
			mLayout.color()
		);

		/// <summary>
		/// タイトル設定
		/// </summary>
		public static mDesign Title = new mDesign
		(
			"replace", "MainFont",
			new Vector3(-280, 230, -55),
			new Vector3(520, 140, 1),
			new mFont(108, UILabel.Effect.Outline8, ColorSet.Mono.black, new Vector2(6, 6), UILabel.Overflow.ResizeFreely),
			ColorSet.Mono.f,
			UIWidget.Pivot.Left
		);

		/// <summary>
		/// onAir設定
		/// </summary>
		public static mDesign OnAir = new mDesign
		(
			"replace", "MainFont",
			new Vector3(0, 110, -55),
			new Vector3(520, 140, 1),
			new mFont(108), ColorSet.Red.c
		);

		/// <summary>
		/// 画面送りの設定
		/// </summary>
		public static Vector3 Grid = new Vector3(640, 0, 0);

		/// <summary>
		/// 左矢印の設定
		/// </summary>
		public static mDesign LeftArrow = new mDesign
		(
			"Triangle", "MainAtlas",
			new Vector3(-370, 0, -65),
			new Vector3(80, 80, 1),
			mLayout.color(0.75f)
		);

		/// <summary>
		/// 右矢印の設定
		/// </summary>
		public static mDesign RightArrow = new mDesign
		(
			"Triangle", "MainAtlas",
			new Vector3(370, 0, -65),
			new Vector3(80, 80, 1),
			mLayout.color(0.75f)
		);

		/// <summary>
		/// クリック時矢印の色
		/// </summary>
		public static Color ClickArrowColor = mLayout.color(ColorSet.Blue.c, 0.95f);

		/// <summary>
		/// 左矢印の移動量
		/// </summary>
		public static int LeftMoveX = -300;

		/// <summary>
		/// 右矢印の移動量
		/// </summary>
		public static int RightMoveX = 300;

		/// <summary>
		/// 上下・ON AIRボタンの選択背景設定
		/// </summary>
		public static mDesign Select = new mDesign
		(
			"Frame01", "MainAtlas",
			new Vector3(0, 0, -45),
			new Vector3(600, 500, 1),
			mLayout.color(ColorSet.Blue.c, 0.5f)
		);

		/// <summary>
		/// 文字表示の設定
		/// </summary>
		public static class Box
		{
			/// <summary>
			/// 位置設定
			/// </summary>
			public static mDesign Design = new mDesign
			(
				"Box",
				new Vector3(0, 0, -1),
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// 背景設定
			/// </summary>
			public static mDesign Background = new mDesign
			(
				"Frame01", "MainAtlas",
				new Vector3(0, 0, 2),
				new Vector3(560, 90, 1),
				mLayout.color(ColorSet.Mono.black, 0.95f)
			);

			/// <summary>
			/// 背景設定
			/// </summary>
			public static mDesign BackgroundMsg = new mDesign
			(
				"Frame01", "MainAtlas",
				new Vector3(0, 0, 2),
				new Vector3(560, 150, 1),
				mLayout.color(ColorSet.Mono.black, 0.95f)
			);

			/// <summary>
			/// チャンネル名表示の設定
			/// </summary>
			public static mDesign Channel = new mDesign
			(
				"replace", "MainFont",
				new Vector3(245, 14, -60),
				new Vector3(900, 64, 1), new mFont(32), ColorSet.Mono.e,
				UIWidget.Pivot.Right
			);

			/// <summary>
			/// 時間表示の設定
			/// </summary>
			public static mDesign ChannelTime = new mDesign
			(
				"replace", "MainFont",
				new Vector3(245, -18, -60),
				new Vector3(900, 64, 1), new mFont(32), ColorSet.Mono.e,
				UIWidget.Pivot.Right
			);

			/// <summary>
			/// メッセージ表示の設定
			/// </summary>
			public static mDesign Message = new mDesign
			(
				"replace", "MainFont",
				new Vector3(-245, 54, -60),
				new Vector3(490, 150, 1), new mFont(27), ColorSet.Mono.e,
				UIWidget.Pivot.TopLeft
			);
		}
	}
}
