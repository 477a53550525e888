/*
 * Static layout values for a background module: paired portrait (802 by 1282) and landscape (1282
 * by 802) designs, a thumbnail design with an alternative position, a 1280-unit square UV-animated
 * layer with its rectangle and per-step Y shift, and a 300 animation time.
 */
using UnityEngine;

namespace Setting {
	public static class Background {
		public static mDesign Design		= new mDesign("BackgroundModule",new Vector3(0.0f,0.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE);
		public static mDesign BG			= new mDesign("replace",new Vector3(0.0f,0.0f,0.0f),new Vector3(802.0f,1282.0f,1.0f),ColorSet.Mono.c,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		/// <summary>
		/// Front is 280 units shorter than BG and centred 155 units lower, so with centre pivots
		/// its bottom edge sits at -656 against BG's -641.
		/// </summary>
		public static mDesign Front			= new mDesign("replace",new Vector3(0.0f,-155.0f,0.0f),new Vector3(802.0f,1002.0f,1.0f),ColorSet.Mono.c,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		
		public static mDesign BGLandscape	= new mDesign("replace",new Vector3(0.0f,0.0f,0.0f),new Vector3(1282.0f,802.0f,1.0f),ColorSet.Mono.c,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		public static mDesign FrontLandscape = new mDesign("replace",new Vector3(0.0f,0.0f,0.0f),new Vector3(1282.0f,802.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		
		public static mDesign Thumb			= new mDesign("replace",new Vector3(800.0f,-50.0f,-3.0f),new Vector3(400.0f,640.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);

		public static mDesign UVAnime		= new mDesign("replace",new Vector3(0.0f,0.0f,-2.0f),new Vector3(1280.0f,1280.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		public static Rect UVScaleY			= new Rect(0.0f,0.0f,1.0f,1.0f);
		public static float UVMoveY			= -0.0025f;

		/// <summary>
		/// Differs from Thumb's own x of 800 by 300 units and sits at z -2 instead of -3.
		/// </summary>
		public static Vector3 ThumbPosition	= new Vector3(500.0f,-50.0f,-2.0f);

		public static int AnimationTime		= 300;
	}
}
