/*
 * Holds layout for a notice box at absolute (400, 640). It has a 300 by 90 background frame and a
 * centred 200 by 30 text label at size 30, set two units below centre.
 */
using UnityEngine;

namespace Setting {
	public static class NoticeBox {
		public static mDesign Design = new mDesign(
			"NoticeBoxModule",
			new Vector3(400, 640, 0),
			mDesign.PositionType.ABSOLUTE
			);
		
		public static mDesign Background = new mDesign(
			"OptionFrame03", "MainAtlas",
			new Vector3(0, 0, -10),
			new Vector3(300, 90, 1),
			mLayout.color(),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign Text = new mDesign(
			"replace", "MainFont",
			new Vector3(0, -2, -55),
			new Vector3(200, 30, 1),
			new mFont(30),
			ColorSet.Mono.a,
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
	}
}
