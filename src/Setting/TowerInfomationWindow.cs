/*
 * Lays out a 750-high information window: a centred size-28 heading, a 690 by 480 Clip design, and
 * a 1280 by 800 background named 'replace'. It carries two scales, 0.85 for the window and 0.65 on
 * x and y held in CharaScale.
 */
using UnityEngine;

namespace Setting
{
    public static class TowerInfomationWindow
    {
		
		public static int Height = 750;
        public static mDesign Infomation = new mDesign("replace",
		                                               "MainFont",
		                                               new Vector3(0, 245, -55),
		                                               new Vector3(560, 28, 1),
		                                               new mFont(28),
		                                               ColorSet.Mono.e,
		                                               UIWidget.Pivot.Center,
		                                               mDesign.PositionType.RELATIVE);
        
		
		/// <summary>
		/// 391-396 gives y -5. Clip is built with a position, a size and a position type but no
		/// sprite colour or pivot. Its z of -602 is far below any other z in this class, and its
		/// size has z 0.
		/// </summary>
		public static mDesign Clip = new mDesign("Clip",
		                                                 new Vector3(0, 391-396, -602),
		                                                 new Vector3(690, 480, 0),
		                                                 mDesign.PositionType.RELATIVE);
		/// <summary>
		/// The background uses the constructor without an atlas name. At z -5 it lies between
		/// Clip's -602 and zero.
		/// </summary>
		public static mDesign Background = new mDesign("replace",
		                                               new Vector3(0, 0, -5),
		                                               new Vector3(1280, 800, 1),
		                                               mLayout.color(),
		                                               UIWidget.Pivot.Center,
		                                               mDesign.PositionType.RELATIVE);
        
		public static Vector3 Scale = new Vector3(0.85f,0.85f, 1);
		/// <summary>
		/// Shrinks x and y to 0.65, less than the window's 0.85; z stays at 1.
		/// </summary>
		public static Vector3 CharaScale = new Vector3(0.65f,0.65f, 1);
		
    }
}
