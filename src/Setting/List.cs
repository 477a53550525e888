namespace Setting
{
	using UnityEngine;

	/// <summary>
	/// Time values are numbers without a stated unit and are shared by every list. A drag of up to
	/// ClickMoveMax (75) still counts as a click. A drag of at least AnimationMoveMin (120) starts
	/// the list animation. Keeping the first value below the second leaves a gap where neither
	/// applies.
	/// </summary>
	public static class List
	{

		/// <summary>
		/// リストの最小移動数
		/// </summary>
		public static int ListMinMove = 3;

		/// <summary>
		/// リストの最大数
		/// </summary>
		public static int LoopCount = 50;

		/// <summary>
		/// リストのアニメーション時間
		/// </summary>
		public static int AnimationTime = 300;

		/// <summary>
		/// 複数件アニメーションの移動量
		/// </summary>
		public static int MultiAnimationMove = 450;

		/// <summary>
		/// セレクトアニメーション時間
		/// </summary>
		public static int SelectAnimationTime = 300;

		/// <summary>
		/// アニメーションをする為の最小のドラッグ量
		/// </summary>
		public static int AnimationMoveMin = 120;

		/// <summary>
		/// クリックさせる為の移動幅の最大値
		/// </summary>
		public static int ClickMoveMax = 75;

		/// <summary>
		/// ポインターの設定
		/// </summary>
		public static class Pointer
		{
			/// <summary>
			/// ポインターのグループオブジェクトのデザイン
			/// </summary>
			public static mDesign Design = new mDesign
			(
				"Pointer",
				new Vector3(0, 0, 0),
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// ポイントのデザイン
			/// </summary>
			public static mDesign Point = new mDesign
			(
				"Pointer", "MainAtlas",
				new Vector3(0, 0, -25),
				new Vector3(24, 24, 0),
				mLayout.color(ColorSet.Mono.d, 0.9f)
			);

			/// <summary>
			/// 指示中のポイントのデザイン
			/// </summary>
			public static mDesign PointPos = new mDesign
			(
				"PointerFull", "MainAtlas",
				new Vector3(0, 0, -24),
				new Vector3(24, 24, 0),
				mLayout.color(ColorSet.Mono.d, 0.95f)
			);
		}

		/// <summary>
		/// ページネーションの設定
		/// </summary>
		public static class Pagenation
		{

			/// <summary>
			/// 次へのボタンのスプライト名
			/// </summary>
			public static string NextButton = "NextIcon";

			/// <summary>
			/// 前へのボタンのスプライト名
			/// </summary>
			public static string PrevButton = "BackIcon";

			/// <summary>
			/// ボタンの共通サイズ
			/// </summary>
			public static Vector3 CircleButtonScale = new Vector3(0.8f, 0.8f, 1);

			/// <summary>
			/// 次へのボタンの座標
			/// </summary>
			public static Vector3 NextPosition = new Vector3(350, 312, -1);

			/// <summary>
			/// 前へのボタンの座標
			/// </summary>
			public static Vector3 PrevPosition = new Vector3(260, 312, -1);

			/// <summary>
			/// ランスケープの座標
			/// </summary>
			public static Vector3 LandscapePosition = new Vector3(240, -25, 0);

			/// <summary>
			/// 次へのボタンの色
			/// </summary>
			public static Color NextColor = ColorSet.Blue.b;

			/// <summary>
			/// 前へのボタンの色
			/// </summary>
			public static Color PrevColor = ColorSet.Red.b;


			/// <summary>
			/// ソート設定ボタンの座標
			/// </summary>
			public static Vector3 SortPosition = new Vector3(-300, 312, -1);

			/// <summary>
			/// 右ソート設定ボタンの座標
			/// </summary>
			public static Vector3 RightSortPosition = new Vector3(300, 312, -1);

			/// <summary>
			/// ソート設定ボタンの色
			/// </summary>
			public static Color SortColor = ColorSet.Red.b;
		}
	}
}
