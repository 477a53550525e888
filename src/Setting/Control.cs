/*
 * Gives the control module one set of placement values for portrait and one for landscape. Each
 * set has a Design, left and right positions, and grid offsets for single and double layouts.
 * Landscape moves the offsets from x onto y.
 */
namespace Setting
{
	using UnityEngine;

	// コントロールモジュールの設定.
	public static class Control
	{
		/// <summary>
		/// Portrate.Design uses the two-argument mDesign form with no position type, while
		/// Landscape.Design passes RELATIVE explicitly.
		/// </summary>
		public static class Portrate
		{
			// Modules.
			public static mDesign Design = new mDesign("ControlModule",
			                                           new Vector3(400.0f, 1083.0f, 0.0f));

			// for Single.
			public static Vector3 LeftPosition  = new Vector3(-110.0f, 0.0f, 0.0f);
			/// <summary>
			/// Left and right are not mirrored: -110 and 294 on x, 404 apart.
			/// </summary>
			public static Vector3 RightPosition = new Vector3( 294.0f, 0.0f, 0.0f);
			public static Vector3 GridLeft  = new Vector3( 200.0f, 0.0f, 0.0f);
			public static Vector3 GridRight = new Vector3(-200.0f, 0.0f, 0.0f);

			// for Double.
			public static Vector3 GridLeftDouble  = new Vector3( 200.0f, 0.0f, 0.0f);
			/// <summary>
			/// The Double values equal the Single ones, but each is its own Vector3 copy, so
			/// editing one leaves the other as it is.
			/// </summary>
			public static Vector3 GridRightDouble = new Vector3(-200.0f, 0.0f, 0.0f);

			// for colliders.
			public static mDesign Collider = new mDesign("ControlModule",
			                                             new Vector3(0.0f, 0.0f, 0.0f),
			                                             new Vector3(800.0f, 90.0f, 0.0f),
			                                             mDesign.PositionType.RELATIVE);
		}

		public static class Landscape
		{
			// Modules.
			public static mDesign Design = new mDesign("ControlModule",
			                                           new Vector3(-546.0f, 205.0f, -85.0f),
			                                           mDesign.PositionType.RELATIVE);

			// for Single.
			public static Vector3 LeftPosition  = new Vector3(0.0f,  140.0f, 0.0f);
			public static Vector3 RightPosition = new Vector3(0.0f, -140.0f, 0.0f);
			public static Vector3 GridLeft  = new Vector3(0.0f,  -90.0f, 0.0f);
			/// <summary>
			/// In landscape, the positions are ±140 on y and the grids ±90 on y; this class has no
			/// Collider entry.
			/// </summary>
			public static Vector3 GridRight = new Vector3(0.0f,   90.0f, 0.0f);

			// for Double.
			public static Vector3 GridLeftDouble  = new Vector3(0.0f,  -90.0f, 0.0f);
			public static Vector3 GridRightDouble = new Vector3(0.0f,   90.0f, 0.0f);
		}
	}
}
