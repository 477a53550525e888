/*
 * Supplies one small "Plane" line design and a set of grid offsets. BasePrev and BaseNext sit 300
 * to either side of Base, half of XGrid's 600.
 */
namespace Setting
{
	using UnityEngine;
	using Pal = ColorSet;

	public static class FusionList
	{
		// Common Structures.
		public static mDesign Line = new mDesign("Plane",
		                                         "MainAtlas",
		                                         new Vector3(0.0f, 0.0f, 0.0f),
		                                         new Vector3(8.0f, 8.0f, 1.0f),
		                                         mLayout.color(Pal.Mono.f),
		                                         UIWidget.Pivot.Center,
		                                         mDesign.PositionType.RELATIVE);

		// for SelectGrid.
		public static Vector3 Base = new Vector3(0.0f, 0.0f, 0.0f);
		public static Vector3 BasePrev = new Vector3(-300.0f, 0.0f, 0.0f);
		public static Vector3 BaseNext = new Vector3(300.0f, 0.0f, 0.0f);
		/// <summary>
		/// XGrid is twice XButton's 300, and YGrid moves down by that same 300.
		/// </summary>
		public static Vector3 XGrid    = new Vector3(600.0f, 0.0f, 0.0f);
		public static Vector3 XButton  = new Vector3(300.0f, 0.0f, 0.0f);
		public static Vector3 YGrid    = new Vector3(0.0f, -300.0f, 0.0f);
	}
}
