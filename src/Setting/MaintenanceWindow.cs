using UnityEngine;

namespace Setting
{
	/// <summary>
	/// Maintenance notice; the label is anchored to the top and bottom of the frame by the window, so
	/// a long notice keeps inside it.
	/// </summary>
	public static class MaintenanceWindow
	{
		public static int Height = 750;

		/// <summary>
		/// ShrinkContent scales long text down to fit the 620 by 450 box starting from the top-left
		/// at (-300, 235).
		/// </summary>
		public static mDesign Label = new mDesign("replace",
		                                          "MainFont",
		                                          new Vector3(-300, 235, -50),
		                                          new Vector3(620, 450, 1),
		                                          new mFont(36, UILabel.Overflow.ShrinkContent),
		                                          ColorSet.Mono.f,
		                                          UIWidget.Pivot.TopLeft,
		                                          mDesign.PositionType.RELATIVE);
	}
}
