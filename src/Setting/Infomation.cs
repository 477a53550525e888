/*
 * Holds the layout values for an information header: an artist icon, a framed background, a title
 * and a text line, two wait values, a group design for each screen orientation, and a nested
 * treasure group made of an icon and a label. Every value is a public static field that its
 * initializer sets on first use of the class. None is readonly, so an assignment elsewhere
 * replaces the value for all later readers.
 */
namespace Setting
{
	using UnityEngine;

	/// <summary>
	/// Title and Text share the colour Mono.e and a z of -55. Title sits at y 22 with font 52, and
	/// Text at y -20 with font 26, on either side of the Background's y of 0.
	/// </summary>
	public static class Infomation
	{
		/// <summary>
		/// 作者の設定
		/// </summary>
		public static mDesign Artist = new mDesign
		(
			"ArtistIcon", "MainAtlas",
			new Vector3(340, -30, -1),
			new Vector3(64, 64, 0),
			ColorSet.Yellow.b,
			UIWidget.Pivot.Center
		);

		/// <summary>
		/// タイトル背景の設定
		/// </summary>
		public static mDesign Background = new mDesign
		(
			"TitleFrame", "MainAtlas",
			new Vector3(0, 0, 1),
			new Vector3(802, 120, 1),
			mLayout.color()
		);

		/// <summary>
		/// タイトルの設定
		/// </summary>
		public static mDesign Title = new mDesign
		(
			"replace", "MainFont",
			new Vector3(0, 22, -55),
			new Vector3(620, 52, 1), new mFont(52), ColorSet.Mono.e
		);

		/// <summary>
		/// テキストの設定
		/// </summary>
		public static mDesign Text = new mDesign
		(
			"replace", "MainFont",
			new Vector3(0, -20, -55),
			new Vector3(780, 28, 1), new mFont(26), ColorSet.Mono.e
		);

		/// <summary>
		/// アニメーションの設定
		/// </summary>
		public static int AnimationWait = 20;

		/// <summary>
		/// セクション間で次へ進む時の待ち時間
		/// </summary>
		public static int AnimationWaitSection = 1500;

		/// <summary>
		/// タイトル比率の調整
		/// </summary>
		/// <remarks>
		/// 縦長か横長か
		/// </remarks>
		public static class Portrate
		{
			/// <summary>
			/// タイトルグループオブジェクトのデザイン
			/// </summary>
			public static mDesign Design = new mDesign
			(
				"InfomationModule",
				new Vector3(0, 340, 0),
				mDesign.PositionType.RELATIVE
			);
		}
		/// <summary>
		/// タイトル比率の調整
		/// </summary>
		/// <remarks>
		/// 縦長か横長か
		/// </remarks>
		public static class Landscape
		{
			/// <summary>
			/// タイトルグループオブジェクトのデザイン
			/// </summary>
			public static mDesign Design = new mDesign
			(
				"InfomationModule",
				new Vector3(240, 340, 0),
				mDesign.PositionType.RELATIVE
			);
		}
		/// <summary>
		/// Icon and Label share the colour Mono.f. The Label's x of 45 places it 45 units right of
		/// the Icon's x of 0, and its font of 36 matches the Icon's 36 by 36 size.
		/// </summary>
		public static class Treasure
		{
			/// <summary>
			/// お宝情報のグループ設定
			/// </summary>
			public static mDesign Design = new mDesign
			(
				"Treasure",
				new Vector3(-365, -15, 0),
				mDesign.PositionType.RELATIVE
			);

			/// <summary>
			/// お宝情報アイコンの設定
			/// </summary>
			public static mDesign Icon = new mDesign
			(
				"TreasureIcon", "MainAtlas",
				new Vector3(0, 0, 1),
				new Vector3(36, 36, 1), ColorSet.Mono.f
			);

			/// <summary>
			/// お宝情報ラベルの設定
			/// </summary>
			public static mDesign Label = new mDesign
			(
				"replace", "MainFont",
				new Vector3(45, -2, -55),
				new Vector3(80, 36, 1), new mFont(36), ColorSet.Mono.f
			);
		}

	}
}
