/*
 * Lays out a box from a 180 by 72 background and one text with font 30, both centred on x 0. The
 * group uses ABSOLUTE positioning at (400, 640), and the text's width of 100 fits inside the
 * background's 180.
 */
namespace Setting
{
	using UnityEngine;

	public static class KeyLabelBox
	{
		/// <summary>
		/// キーボード設定表示のグループ設定
		/// </summary>
		public static mDesign Design = new mDesign
		(
			"KeyLabelBoxModule",
			new Vector3(400, 640, 0),
			mDesign.PositionType.ABSOLUTE
		);

		/// <summary>
		/// キーボード設定表示の背景設定
		/// </summary>
		public static mDesign Background = new mDesign
		(
			"OptionFrame03", "MainAtlas",
			new Vector3(0, 0, -10),
			new Vector3(180, 72, 1), ColorSet.Blue.b
		);

		/// <summary>
		/// キーボード設定表示のテキスト設定
		/// </summary>
		public static mDesign Text = new mDesign
		(
			"replace", "MainFont",
			new Vector3(0, -2, -55),
			new Vector3(100, 30, 1), new mFont(30), ColorSet.Mono.f
		);
	}
}
