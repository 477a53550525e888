/*
 * Lays out a 750-high user window: a centred size-28 heading, a wide TitleFrame strip low in the
 * window, and an icon area at the upper left made of a Plane background with a slightly smaller
 * Plane drawn over it. x and y are scaled to 0.85.
 */
using UnityEngine;

namespace Setting
{
    public static class UserInfomationWindow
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
		/// 391-561 gives y -170, so the 695 by 190 strip spans y -265 to -75.
		/// </summary>
		public static mDesign Background = new mDesign("TitleFrame", "MainAtlas",
                                                   new Vector3(0, 391-561, 1),
                                                   new Vector3(695, 190, 1),
                                                   mLayout.color(),
                                                   UIWidget.Pivot.Center,
                                                   mDesign.PositionType.RELATIVE);
		
        /// <summary>
        /// 391-191 gives y 200, so the 200 by 200 square centred at (-200, 200) spans x -300 to
        /// -100 and y 100 to 300.
        /// </summary>
        public static mDesign IconBackground = new mDesign("Plane", "MainAtlas",
                                                   new Vector3(-200, 391-191, 1),
                                                   new Vector3(200, 200, 1),
                                                   ColorSet.Mono.f,
                                                   UIWidget.Pivot.Center,
                                                   mDesign.PositionType.RELATIVE);
        /// <summary>
        /// Same centre as IconBackground but 190 by 190, which leaves a 5-unit border of the
        /// ColorSet.Mono.f background on each side. The two designs must keep the same centre for
        /// that border to stay even.
        /// </summary>
        public static mDesign Icon = new mDesign("Plane",
                                                   new Vector3(-200, 391-191, 1),
                                                   new Vector3(190, 190, 1),
                                                   ColorSet.Mono.a,
                                                   UIWidget.Pivot.Center,
                                                   mDesign.PositionType.RELATIVE);
        
		
		public static Vector3 Scale = new Vector3(0.85f,0.85f, 1);
		
    }
}
