/*
 * Lays out a 750-high information window: a centred size-28 heading at y 250, a tall thumbnail
 * frame and a wide frame strip near the bottom, with x and y scaled to 0.85. Thumb and Background
 * both use the TitleFrame sprite. Background names MainAtlas, while Thumb is built with the
 * constructor that takes no atlas name.
 */
using UnityEngine;

namespace Setting
{
    public static class MusicInfomationWindow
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
        
		/// <summary>
		/// A 695 by 140 strip centred at y -200, spanning y -270 to -130.
		/// </summary>
		public static mDesign Background = new mDesign("TitleFrame", "MainAtlas",
                                                   new Vector3(0, -200, 1),
                                                   new Vector3(695, 140, 1),
                                                   mLayout.color(),
                                                   UIWidget.Pivot.Center,
                                                   mDesign.PositionType.RELATIVE);
		
        /// <summary>
        /// A 300 by 480 frame centred at y -15, spanning y -255 to 225. Its z is 2, against the
        /// strip's 1.
        /// </summary>
        public static mDesign Thumb = new mDesign("TitleFrame",
                                                   new Vector3(0, -15, 2),
                                                   new Vector3(300, 480, 1),
                                                   mLayout.color(),
                                                   UIWidget.Pivot.Center,
                                                   mDesign.PositionType.RELATIVE);
		
		public static Vector3 Scale = new Vector3(0.85f,0.85f, 1);
		
    }
}
