/*
 * Static layout settings for a back button: a root design, a blue button made from a root, a 210
 * by 110 sprite and a 36-point label that resizes freely, and a separate 64 by 64 icon design.
 */
using UnityEngine;

namespace Setting {
	public static class BackButton {
		public static mDesign Design			= new mDesign("ControlModule",new Vector3(0.0f,0.0f,0.0f));
		public static mButton Button			= new mButton(ColorSet.Blue.c,
			new mDesign("MenuButton",new Vector3(0.0f,0.0f,0.0f),mDesign.PositionType.RELATIVE),
			new mDesign("BackButton","BaseAtlas",new Vector3(0.0f,0.0f,-15.0f),new Vector3(210.0f,110.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE),
			new mDesign("replace","MainFont",new Vector3(26.0f,-3.0f,-55.0f),new Vector3(75.0f,36.0f,1.0f),new mFont(36,UILabel.Overflow.ResizeFreely),ColorSet.Mono.e,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE)
		);
		public static mDesign Icon				= new mDesign("replace","MainAtlas",new Vector3(-22.0f,-7.0f,-16.0f),new Vector3(64.0f,64.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);

		/// <summary>
		/// Sprite name string, identical to the sprite name used inside Button.
		/// </summary>
		public static string LightIcon			= "BackButton";
	}
}
