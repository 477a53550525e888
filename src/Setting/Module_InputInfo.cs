/*
 * Defines designs for text inputs. InputCode lays out three code fields in a row, with a box and a
 * separator text. Input.Text lays out one wide field with its box and highlight colours. Each
 * mInput is built from two mDesign values: a label design and one named Collider.
 */
namespace Setting
{
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// The Data entries differ only in label x: -240, 0 and 240 by list index, one Grid step of 240
	/// apart. Box shares the first x of -240, and Sep sits at -120, halfway between the first two
	/// fields. Data is a mutable List, so its count and order can change at runtime.
	/// </summary>
	public static class InputCode
	{
		/// <summary>
		/// 背景の設定
		/// </summary>
		public static mDesign Box = new mDesign
		(
			"Plane", "MainAtlas",
			new Vector3(-240, 0, -2),
			new Vector3(180, 100, 1),
			mLayout.color(ColorSet.Mono.b, 1)
		);

		/// <summary>
		/// 横のグリッド設定
		/// </summary>
		public static Vector3 Grid = new Vector3(240, 0, 0);

		/// <summary>
		/// 区切りテキストの設定
		/// </summary>
		public static mDesign Sep = new mDesign
		(
			"replace", "MainFont",
			new Vector3(-120, -3, -55),
			new Vector3(96, 96, 1), new mFont(96), ColorSet.Mono.e
		);

		/// <summary>
		/// コード入力情報
		/// </summary>
		/// <remarks>
		/// 右・真ん中・左の順番で設定する
		/// </remarks>
		public static List<mInput> Data = new List<mInput>
		{
			new mInput
			(
				"Text",
				0, ColorSet.Mono.e,
				UIInput.KeyboardType.Default,
				UIInput.InputType.Standard,
				new mDesign
				(
					"replace", "MainFont",
					new Vector3(-240, -5, -55),
					new Vector3(150, 52, 1), new mFont(52), ColorSet.Mono.d
				),
				new mDesign
				(
					"Collider",
					new Vector3(0, 5, 0),
					new Vector3(180, 100, 1)
				)
			),
			new mInput
			(
				"Text",
				0, ColorSet.Mono.e,
				UIInput.KeyboardType.Default,
				UIInput.InputType.Standard,
				new mDesign
				(
					"replace", "MainFont",
					new Vector3(0, -5, -55),
					new Vector3(150, 52, 1), new mFont(52), ColorSet.Mono.d
				),
				new mDesign
				(
					"Collider",
					new Vector3(0, 5, 0),
					new Vector3(180, 100, 1)
				)
			),
			new mInput
			(
				"Text",
				0, ColorSet.Mono.e,
				UIInput.KeyboardType.Default,
				UIInput.InputType.Standard,
				new mDesign
				(
					"replace", "MainFont",
					new Vector3(240, -5, -55),
					new Vector3(150, 52, 1), new mFont(52), ColorSet.Mono.d
				),
				new mDesign
				(
					"Collider",
					new Vector3(0, 5, 0),
					new Vector3(180, 100, 1)
				)
			),
		};
	}

	/// <summary>
	/// Inside namespace Setting, the bare name Input resolves to this class ahead of
	/// UnityEngine.Input from the using directive, so code here must qualify the Unity type.
	/// </summary>
	public static class Input
	{

		/// <summary>
		/// The label starts at x -250 with a Left pivot and is 500 wide, inside a Box that is 600
		/// wide at x 0. Both highlight colours are Mono.e.
		/// </summary>
		public static class Text
		{
			/// <summary>
			/// 背景の設定
			/// </summary>
			public static mDesign Box = new mDesign
			(
				"Plane", "MainAtlas",
				new Vector3(0, 0, -2),
				new Vector3(600, 100, 1),
				mLayout.color(ColorSet.Mono.b, 1)
			);

			/// <summary>
			/// 入力情報
			/// </summary>
			public static mInput Data = new mInput
			(
				"Text",
				0, ColorSet.Mono.f,
				UIInput.KeyboardType.Default,
				UIInput.InputType.Standard,
				new mDesign
				(
					"replace", "MainFont",
					new Vector3(-250, -3, -50),
					new Vector3(500, 52, 1), new mFont(52), ColorSet.Mono.b,
					UIWidget.Pivot.Left
				),
				new mDesign
				(
					"Collider",
					new Vector3(250, 3, 0),
					new Vector3(750, 180, 1)
				)
			);

			/// <summary>
			/// ハイライト時のラベル色
			/// </summary>
			public static Color HighLightLabelColor = ColorSet.Mono.e;

			/// <summary>
			/// ハイライト時の背景色
			/// </summary>
			public static Color HighLightBGColor = ColorSet.Mono.e;
		}
	}
}
