/*
 * Sizes a 600-high window whose 'replace' label uses a size-36 font, is anchored top-left at
 * (-285, 150) and is 570 wide, so it reaches x 285 and is centred on x 0.
 */
using UnityEngine;

namespace Setting
{
	public static class InfomationWindow
	{
		public static int Height = 600;
		
		public static mDesign Label = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3(-285, 150, -50),
		                                          new Vector3(570, 280, 1),
		                                          new mFont(36),
		                                          ColorSet.Mono.f,
		                                          UIWidget.Pivot.TopLeft,
		                                          mDesign.PositionType.RELATIVE);
		
	}
}
