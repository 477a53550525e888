namespace Setting
{
	using UnityEngine;

	// フロントモジュールの設定.
	public static class Front
	{
		// Modules.
		public static mDesign Design = new mDesign("FrontModule",
		                                           new Vector3(0.0f, 0.0f, 0.0f),
		                                           new Vector3(1.0f, 1.0f, 1.0f),
		                                           mDesign.PositionType.RELATIVE);

		// for Portrate.
		public static class Portrate
		{
			// 上部の背景.
			public static mDesign TopBack = new mDesign("Plane",
			                                            "MainAtlas",
			                                            new Vector3(0.0f, 840.0f, 0.0f),
			                                            new Vector3(1280.0f, 400.0f, 1.0f),
			                                            Color.black,
			                                            UIWidget.Pivot.Center,
			                                            mDesign.PositionType.RELATIVE);

			// 下部の背景.
			public static mDesign BottomBack = new mDesign("Plane",
			                                               "MainAtlas",
			                                               new Vector3(0.0f, -840.0f, 0.0f),
			                                               new Vector3(1280.0f, 400.0f, 1.0f),
			                                               Color.black,
			                                               UIWidget.Pivot.Center,
			                                               mDesign.PositionType.RELATIVE);

			// 左部の背景.
			public static mDesign LeftBack = new mDesign("Plane",
			                                             "MainAtlas",
			                                             new Vector3(-600.0f, 0.0f, 0.0f),
			                                             new Vector3( 400.0f, 1380.0f, 1.0f),
			                                             Color.black,
			                                             UIWidget.Pivot.Center,
			                                             mDesign.PositionType.RELATIVE);

			// 右部の背景.
			public static mDesign RightBack = new mDesign("Plane",
			                                              "MainAtlas",
			                                              new Vector3(600.0f, 0.0f, 0.0f),
			                                              new Vector3( 400.0f, 1380.0f, 1.0f),
			                                              Color.black,
			                                              UIWidget.Pivot.Center,
			                                              mDesign.PositionType.RELATIVE);
		}
			// for Landscape.
		public static class Landscape
		{
			// 上部の背景.
			public static mDesign TopBack = new mDesign("Plane",
			                                            "MainAtlas",
			                                            new Vector3(0.0f, 600.0f, 0.0f),
			                                            new Vector3(1600.0f, 400.0f, 1.0f),
			                                            Color.black,
			                                            UIWidget.Pivot.Center,
			                                            mDesign.PositionType.RELATIVE);

			// 下部の背景.
			public static mDesign BottomBack = new mDesign("Plane",
			                                               "MainAtlas",
			                                               new Vector3(0.0f, -600.0f, 0.0f),
			                                               new Vector3(1600.0f, 400.0f, 1.0f),
			                                               Color.black,
			                                               UIWidget.Pivot.Center,
			                                               mDesign.PositionType.RELATIVE);

			// 左部の背景.
			public static mDesign LeftBack = new mDesign("Plane",
			                                             "MainAtlas",
			                                             new Vector3(-840.0f, 0.0f, 0.0f),
			                                             new Vector3( 400.0f, 1000.0f, 1.0f),
			                                             Color.black,
			                                             UIWidget.Pivot.Center,
			                                             mDesign.PositionType.RELATIVE);

			// 右部の背景.
			public static mDesign RightBack = new mDesign("Plane",
			                                              "MainAtlas",
			                                              new Vector3(840.0f, 0.0f, 0.0f),
			                                              new Vector3( 400.0f, 1000.0f, 1.0f),
			                                              Color.black,
			                                              UIWidget.Pivot.Center,
			                                              mDesign.PositionType.RELATIVE);
		}
	}
}
