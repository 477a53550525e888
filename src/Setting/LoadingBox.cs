/*
 * Layout values for a loading box: an icon, a subject label, a click label and a two-layer
 * progress bar. It also holds landscape alternatives and a nested tips panel that has portrait and
 * landscape designs. WaitTime (1f) and Tips.AnimationTime (300) are stored with no unit shown.
 */
using UnityEngine;

namespace Setting
{
	public static class LoadingBox
	{
		/// <summary>
		/// This is the only constructor call in the file without a PositionType argument.
		/// LandscapePosition holds an alternative root position as a bare Vector3.
		/// </summary>
		public static mDesign Design = new mDesign("LoadingBox",
		                                            new Vector3(400f, 1180f, -590f));

		public static Vector3 LandscapePosition = new Vector3(400f, 940f, 0f);

		/// <summary>
		/// The 108-wide icon centred at x -305 spans -359 to -251, which leaves a 36 gap before the
		/// Subject and bar left edge at -215.
		/// </summary>
		public static mDesign LoadingIcon = new mDesign("LoadingIcon", "LoadingAtlas",
		                                                 new Vector3(-305f, 0f, -3f), new Vector3(108f, 108f, 1f), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

		public static mDesign Subject = new mDesign("replace", "NumFont",
		                                             new Vector3(-215f, 4f, -60f), new Vector3(570f, 64f, 1f), new mFont(64, UILabel.Overflow.ResizeFreely),
		                                             ColorSet.Mono.d, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

		public static mDesign ClickLabel = new mDesign("replace", "MainFont",
		                                                new Vector3(380f, -75f, -55f), new Vector3(800f, 80f, 1f), new mFont(32),
		                                                ColorSet.Mono.e, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);

		/// <summary>
		/// This z of -55 matches ClickLabel's z, so only x and y change when it is used in place of
		/// ClickLabel's offset.
		/// </summary>
		public static Vector3 LandscapeClickLabelPos = new Vector3(620f, 670f, -55f);


		/// <summary>
		/// BarBG and BarFG have the same left-pivoted rectangle (x -215, y -32, 570x12), and its
		/// width and left edge match Subject's. The two differ only in sprite, colour and z (-2 vs
		/// -3).
		/// </summary>
		public static mDesign BarBG = new mDesign("Plane", "MainAtlas",
		                                           new Vector3(-215f, -32f, -2f), new Vector3(570f, 12f, 1f), mLayout.color(ColorSet.Mono.black, 1f), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

		public static mDesign BarFG = new mDesign("LoadingBar", "MainAtlas",
		                                           new Vector3(-215f, -32f, -3f), new Vector3(570f, 12f, 1f), mLayout.color(), UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);

		public static float WaitTime = 1f;


		/// <summary>
		/// Design and DesignLandscape differ only in y (950 vs 500). The TopLeft label at (-250,72)
		/// with size 500x150 spans x -250 to 250 and y 72 to -78, inside the 560x200 background.
		/// </summary>
		public static class Tips
		{
			public static mDesign Design = new mDesign("TipsBox",
			                                            new Vector3(0f, 950f, 0f), mDesign.PositionType.RELATIVE);

			public static mDesign DesignLandscape = new mDesign("TipsBox",
			                                                     new Vector3(0f, 500f, 0f), mDesign.PositionType.RELATIVE);

			public static mDesign Background = new mDesign("WindowFrame01", "MainAtlas",
			                                                new Vector3(0f, 0f, 2f), new Vector3(560f, 200f, 1f), mLayout.color(0.9f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);

			public static mDesign Label = new mDesign("replace", "MainFont",
			                                           new Vector3(-250f, 72f, 0f), new Vector3(500f, 150f, 1f), new mFont(30),
			                                           ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE);

			/// <summary>
			/// This is an int, while WaitTime is a float.
			/// </summary>
			public static int AnimationTime = 300;
		}
	}	
}
