/*
 * Holds layout values for a 750-high scrolling list window that adds SPLabel, a top-left message
 * block, to the heading, divider, scroll view and scale. Both labels carry 'replace' as their
 * text. SPLabel uses a size-36 font in a 570 by 180 box, while Label is a centred size-28 line.
 * Each field is a mutable public static built before first use.
 */
using UnityEngine;


namespace Setting
{
    public static class PrizmWindow
    {
		public static int Height = 750;
		
        /// <summary>
        /// Top-left at (-285, 105) and 570 wide, so it spans x -285 to 285. Its 180 height reaches
        /// down to y -75.
        /// </summary>
        public static mDesign SPLabel = new mDesign("replace", "MainFont",
                                new Vector3(-285, 105, -50),
                                new Vector3(570, 180, 1),
                                new mFont(36),
                                ColorSet.Mono.f,
                                UIWidget.Pivot.TopLeft,
                                mDesign.PositionType.RELATIVE);
		
		/// <summary>
		/// Centred at y 245, above SPLabel's top edge of 105.
		/// </summary>
		public static mDesign Label = new mDesign("replace", "MainFont",
                                new Vector3(0, 245, -55),
                                new Vector3(560, 28, 1),
                                new mFont(28),
                                ColorSet.Mono.e,
                                UIWidget.Pivot.Center,
                                mDesign.PositionType.RELATIVE);
        
		
        /// <summary>
        /// 391-614 gives y -223 for this 698 by 4 plane.
        /// </summary>
        public static mDesign Line = new mDesign("Plane", "MainAtlas",
                                                  new Vector3(0, 391-614, -5),
                                                  new Vector3(698, 4, 1),
                                                  ColorSet.Mono.e,
                                                  UIWidget.Pivot.Center,
                                                  mDesign.PositionType.RELATIVE);

        /// <summary>
        /// 391-178 gives y 213, so this position and Line's are 436 units apart.
        /// </summary>
        public static Vector3 UpLinePosition = new Vector3(0, 391-178, -5);
        
        
        /// <summary>
        /// The second argument to mScrollBar, 510, equals the relative view's height of 510.
        /// </summary>
        public static mScrollPanel View = new mScrollPanel(UIDrawCall.Clipping.SoftClip,
            new Vector3(0, 0, 0),
            UIScrollView.Movement.Vertical,
            60f,
            UIScrollView.DragEffect.MomentumAndSpring,
            new mGrid(InfomationBox.Grid),
            new mDesign("ItemView",
                        new Vector3(400, 646, 0),
                        mDesign.PositionType.ABSOLUTE),
            new mDesign("ItemView",
                        new Vector3(0, 0, 5),
                        new Vector3(800, 510, 1),
                        mLayout.color(),
                        UIWidget.Pivot.Center,
                        mDesign.PositionType.RELATIVE),
            new mScrollBar(15, 510,
                           UIProgressBar.FillDirection.TopToBottom,
                           new mDesign("ScrollBar",
                                       new Vector3(791, 646, 0),
                                       mDesign.PositionType.ABSOLUTE),
                           Page.ScrollBar.Foreground,
                           Page.ScrollBar.Background));
		
		public static Vector3 Scale = new Vector3(0.85f,0.85f, 0.85f);
    }

}
