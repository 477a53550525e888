/*
 * Static button designs for a layer module offset -80 in z: a camera button in enabled and
 * disabled colourings, a touch button placed elsewhere, and an icon name string.
 */
using UnityEngine;

namespace Setting {
	public static class ButtonLayer {
		public static mDesign Design			= new mDesign("ButtonLayerModule",new Vector3(0.0f,0.0f,-80.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE);
		
		public static mButton SSButton			= new mButton(ColorSet.Mono.f,
			new mDesign("MuteButton",new Vector3(-380.0f,640.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE),
			new mDesign("Frame02","MainAtlas",new Vector3(0.0f,0.0f,-1.0f),new Vector3(200.0f,204.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE),
			new mDesign("CameraIcon","MainAtlas",new Vector3(21.0f,-32.0f,-2.0f),new Vector3(64.0f,64.0f,1.0f),ColorSet.Mono.b,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE)
		);
		/// <summary>
		/// Same root position and sprite sizes as SSButton; only the colours differ, the frame
		/// taking Mono.b instead of the default layout colour and the icon Mono.c instead of
		/// Mono.b.
		/// </summary>
		public static mButton SSButtonDisable	= new mButton(ColorSet.Mono.f,
			new mDesign("MuteButton",new Vector3(-380.0f,640.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE),
			new mDesign("Frame02","MainAtlas",new Vector3(0.0f,0.0f,-1.0f),new Vector3(200.0f,204.0f,1.0f),ColorSet.Mono.b,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE),
			new mDesign("CameraIcon","MainAtlas",new Vector3(21.0f,-32.0f,-2.0f),new Vector3(64.0f,64.0f,1.0f),ColorSet.Mono.c,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE)
		);
		/// <summary>
		/// Placed at (650, 395) rather than (-380, 640), with its icon at (-47, -30) inside the 200
		/// by 204 frame.
		/// </summary>
		public static mButton TouchButton		= new mButton(ColorSet.Mono.f,
			new mDesign("MuteButton",new Vector3(650.0f,395.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE),
			new mDesign("Frame02","MainAtlas",new Vector3(0.0f,0.0f,-1.0f),new Vector3(200.0f,204.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE),
			new mDesign("TouchIcon","MainAtlas",new Vector3(-47.0f,-30.0f,-2.0f),new Vector3(64.0f,64.0f,1.0f),ColorSet.Mono.b,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE)
		);

		public static string ControllerIcon		= "ControllerIcon";
	}
}
