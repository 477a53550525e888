/*
 * Two fixed header layouts, one per orientation. Portrate has a container, a framed background and
 * a left-pivoted user label. Landscape has its own container position and a taller 800x350 frame.
 */
using UnityEngine;

namespace Setting {
	public static class Header {
		public static class Portrate {
			static public mDesign Design = new mDesign(
				"HeaderModule", new Vector3(0, 608, 0)
			);
			static public mDesign Background = new mDesign(
				"HeaderFrame", "MainAtlas",
				new Vector3(0, -94, 0),
				new Vector3(800, 270, 1),
				mLayout.color(),
				UIWidget.Pivot.Center
			);
			static public mDesign UserLabel = new mDesign(
				"replace", "MainFont",
				new Vector3(-285, 0, -55),
				new Vector3(300, 39, 1),
				new mFont(39),
				ColorSet.Mono.black,
				UIWidget.Pivot.Left
			);
			/// <summary>
			/// Same y and z as UserLabel, but 100 further left (-385 against -285).
			/// </summary>
			public static Vector3 Position = new Vector3(-385, 0, -55);
		}
		public static class Landscape {
			static public mDesign Design = new mDesign(
				"HeaderModule", new Vector3(-316, 0, 0)
			);
			static public mDesign Background = new mDesign(
				"SubMenuFrame", "MainAtlas",
				new Vector3(0, 0, 1),
				new Vector3(800, 350, 1),
				mLayout.color(),
				UIWidget.Pivot.Center
			);
		}
	}
}
