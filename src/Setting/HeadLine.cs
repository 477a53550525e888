/*
 * Fixed layout for the headline module: an absolutely positioned container and its outlined label.
 */
using UnityEngine;

namespace Setting {
	public static class HeadLine {
		static public mDesign Design = new mDesign(
			"HeadLineModule", new Vector3(400, 640, 0),
			mDesign.PositionType.ABSOLUTE
		);
		/// <summary>
		/// With a left pivot at -375 and width 750, the label spans -375 to 375.
		/// </summary>
		static public mDesign Label = new mDesign(
			"replace", "MainFont",
			new Vector3(-375, -30, -55),
			new Vector3(750, 150, 1),
			new mFont(100, UILabel.Effect.Outline8,
			          ColorSet.Mono.black,
			          new Vector2(6, 6)
			),
			ColorSet.Mono.e,
			UIWidget.Pivot.Left
		);
	}
}
