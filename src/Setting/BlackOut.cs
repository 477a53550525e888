/*
 * Static designs for a full-screen dimming layer: a root placed at z -550 and two black planes at
 * 0.85 alpha, one sized for portrait and one for landscape.
 */
using UnityEngine;

namespace Setting {
	public static class BlackOut {
		public static mDesign Design			= new mDesign("BlackOut",new Vector3(400.0f,640.0f,-550.0f));
		public static mDesign Background		= new mDesign("Plane","MainAtlas",new Vector3(0.0f,0.0f,0.0f),new Vector3(802.0f,1282.0f,1.0f),mLayout.color(ColorSet.Mono.black,0.85f),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		public static mDesign BackgroundLand	= new mDesign("Plane","MainAtlas",new Vector3(0.0f,0.0f,0.0f),new Vector3(1282.0f,802.0f,1.0f),mLayout.color(ColorSet.Mono.black,0.85f),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
	}
}
