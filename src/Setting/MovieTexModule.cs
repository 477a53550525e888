/*
 * Holds layout for a movie texture view: a root, a panel, a black 1 by 1 Frame, a 128-square
 * loading icon, a resource path and an animation time. Design sits at (400, 640) like the other
 * module roots here, but it is RELATIVE rather than ABSOLUTE.
 */
using UnityEngine;

namespace Setting {
	public static class MovieTexModule {
		public static mDesign Design = new mDesign(
			"MovieTexModule",
			new Vector3(400, 640, 0),
			mDesign.PositionType.RELATIVE
			);
				
		public static mDesign Panel = new mDesign(
			"MovieTexPanel",
			new Vector3(0, 0, 0),
			mDesign.PositionType.RELATIVE
			);
		
		public static mDesign Frame = new mDesign(
		    "Plane", "MainAtlas",
		    new Vector3(0, 0, -2),
		    new Vector3(1, 1, 0),
		    Color.black,
		    UIWidget.Pivot.Center,
		    mDesign.PositionType.RELATIVE
		    );
	
		public static mDesign LoadingIcon = new mDesign(
			"LoadingIcon", "LoadingAtlas",
			new Vector3(0, 0, -3),
			new Vector3(128, 128, 1),
			mLayout.color(),
			UIWidget.Pivot.Center,
			mDesign.PositionType.RELATIVE
			);
		
		public static string Path = "mResource/MovieTexture";
		public static int AnimationTime = 1000;
	}	
}
