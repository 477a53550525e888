/*
 * Static layout values for a tower map that scrolls vertically: stacked background pieces, a guide
 * line, marker objects, a clipped scroll view with its bar, a tall collider, and the colors for
 * normal, next and event entries. All fields are public, static and writable, and are built when
 * TowerMap is first used.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Setting
{
	public static class TowerMap
	{
		/// <summary>
		/// The two-argument Vector3 constructor leaves z at 0. Entries 0 and 3 hold the same point
		/// (-100, 100).
		/// </summary>
		public static List<Vector3> EventPosition = new List<Vector3>(new Vector3[]{
			new Vector3(-100f,100f),
			new Vector3(100f,100f),
			new Vector3(-100f,-100f),
			new Vector3(-100f,100f),
		}); 
		/// <summary>
		/// Both background pieces use a bottom pivot. The bottom piece covers y 0 to 500, and this
		/// piece starts at 500 and runs 1800 up to 2300, which matches Grid.y.
		/// </summary>
		public static mDesign Background = new mDesign("TowerMid", "MainAtlas", new Vector3(0f,500f,-3f),new Vector3(800f,1800f,1f),mLayout.color(),UIWidget.Pivot.Bottom);
		public static mDesign BackgroundBottom = new mDesign("TowerBottom", "MainAtlas", new Vector3(0f,0f,-3f),new Vector3(800f,500f,1f),mLayout.color(),UIWidget.Pivot.Bottom);
		public static mDesign Line = new mDesign("MapLine", "MainAtlas", new Vector3(0f,0f,-10f),new Vector3(48f,1f,1f),mLayout.color(ColorSet.Mono.f,0.25f),UIWidget.Pivot.Bottom);
		public static mDesign SeekObj = new mDesign("SeekObj", new Vector3(0f,0f,0f));
		public static Vector3 Grid = new Vector3(0f,2300f,0f);
		/// <summary>
		/// GridNext is 100 above Grid.
		/// </summary>
		public static Vector3 GridNext = new Vector3(0f,2400f,0f);
		public static mDesign Upper = new mDesign("UpperObj", new Vector3(0f,1950f,0f));
		public static mDesign Downer = new mDesign("DownerObj", new Vector3(0f,350f,0f));

		/// <summary>
		/// Reading InfomationBox.Grid and Page.ScrollBar here runs the static initializers of those
		/// classes when TowerMap is first used. The view sits at absolute (400, 695), from 340 +
		/// 355. Its 690 height matches the 690 given to the bar. The bar's x, 400 + 392.5, is 7.5
		/// short of 800, which is half of the 15 also given to the bar.
		/// </summary>
		public static mScrollPanel ScrollView = new mScrollPanel(UIDrawCall.Clipping.SoftClip,
		                                                         new Vector3(0f,0f,0f),UIScrollView.Movement.Vertical,
		                                                         60f,UIScrollView.DragEffect.None,
		                                                         new mGrid(InfomationBox.Grid),
		                                                         new mDesign("ScrollView", new Vector3(400f,340+355f,6f),mDesign.PositionType.ABSOLUTE),
		                                                         new mDesign("ScrollView", new Vector3(0f,0f,5f),new Vector3(800f,690f,1f),mLayout.color()),
		                                                         new mScrollBar(15,690,UIProgressBar.FillDirection.TopToBottom,
		                                                                        new mDesign("ScrollBar", new Vector3(400 + 392.5f,340+355f,0f),mDesign.PositionType.ABSOLUTE),
		                                                                        Page.ScrollBar.Foreground,Page.ScrollBar.Background));

		public static Vector3 ColliderPosition = new Vector3(0f,1000f,0f);

		/// <summary>
		/// The width of 802 is 2 more than the 800 background. Taken as a box with centre y 1000,
		/// the height of 3000 spans y -500 to 2500, which covers the 0 to 2300 background.
		/// </summary>
		public static Vector3 ColliderSize = new Vector3(802f,3000f,0f);

		public static Color NormalColor = ColorSet.Green.c;

		public static Color NextColor = ColorSet.Red.c;
		public static Color EventColor = ColorSet.Blue.c;
	}
}
