/*
 * Lays out a 750-high information window in the same shape as MusicInfomationWindow: a centred
 * heading at y 250, a 300 by 480 TitleFrame thumbnail and a 695 by 140 TitleFrame strip at y -200.
 * It differs in the scale, which shrinks x and y to 0.75.
 */
using UnityEngine;

namespace Setting
{
    public static class PlayViewInfomationWindow
    {
		
		public static int Height = 750;
        
		
        public static mDesign Infomation = new mDesign("replace",
		                                               "MainFont",
		                                               new Vector3(0, 250, -55),
		                                               new Vector3(560, 28, 1),
		                                               new mFont(28),
		                                               ColorSet.Mono.e,
		                                               UIWidget.Pivot.Center,
		                                               mDesign.PositionType.RELATIVE);
        
		public static mDesign Background = new mDesign("TitleFrame", "MainAtlas",
                                                   new Vector3(0, -200, 1),
                                                   new Vector3(695, 140, 1),
                                                   mLayout.color(),
                                                   UIWidget.Pivot.Center,
                                                   mDesign.PositionType.RELATIVE);
		
        /// <summary>
        /// 391-406 gives y -15, so the thumbnail spans y -255 to 225.
        /// </summary>
        public static mDesign Thumb = new mDesign("TitleFrame",
                                                   new Vector3(0, 391-406, 2),
                                                   new Vector3(300, 480, 1),
                                                   mLayout.color(),
                                                   UIWidget.Pivot.Center,
                                                   mDesign.PositionType.RELATIVE);
		
		/// <summary>
		/// 0.75 on x and y, smaller than MusicInfomationWindow's 0.85; z stays at 1.
		/// </summary>
		public static Vector3 Scale = new Vector3(0.75f,0.75f, 1);
		
    }
}
