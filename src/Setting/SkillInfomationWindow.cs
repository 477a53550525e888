/*
 * Gives a 750-high window one centred size-28 heading at y 245, built from the 'replace' text in
 * MainFont, and a scale that shrinks x and y to 0.85 while keeping z at 1.
 */
using UnityEngine;

namespace Setting
{
    public static class SkillInfomationWindow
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
        
		
		public static Vector3 Scale = new Vector3(0.85f,0.85f, 1);
		
    }
}
