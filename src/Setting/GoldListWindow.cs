/*
 * Holds fixed layout values for a scrolling list window: its height, a centred size-28 heading, a
 * thin divider, a vertically scrolling soft-clipped view with a scroll bar, and a scale. Every
 * member is a public static field that is not readonly, initialized in textual order before first
 * use. A change made at runtime is therefore seen by every later reader.
 */
using UnityEngine;


namespace Setting
{
    public static class GoldListWindow
    {
		public static int Height = 750;
		
		public static mDesign Label = new mDesign("replace", "MainFont",
                                new Vector3(0, 245, -55),
                                new Vector3(560, 28, 1),
                                new mFont(28),
                                ColorSet.Mono.e,
                                UIWidget.Pivot.Center,
                                mDesign.PositionType.RELATIVE);
        
		
        /// <summary>
        /// 391-614 gives y -223, which puts this 698 by 4 plane well below the centre.
        /// </summary>
        public static mDesign Line = new mDesign("Plane", "MainAtlas",
                                                  new Vector3(0, 391-614, -5),
                                                  new Vector3(698, 4, 1),
                                                  ColorSet.Mono.e,
                                                  UIWidget.Pivot.Center,
                                                  mDesign.PositionType.RELATIVE);

        /// <summary>
        /// 391-178 gives y 213, which is 436 units above Line's y of -223.
        /// </summary>
        public static Vector3 UpLinePosition = new Vector3(0, 391-178, -5);
        
        
        /// <summary>
        /// The 510 passed to mScrollBar matches the 510 height of the relative view design, and
        /// both absolute designs use y 646. The grid comes from InfomationBox.Grid, which must
        /// already be initialized when this field is built.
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
