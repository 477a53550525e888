/*
 * Layout for a 500-high waiting box: a text label pivoted at its top-left corner and a 128-square
 * loading icon below it.
 */
using UnityEngine;

namespace Setting
{
    public static class WaitingWindow
    {
        public static int Height = 500;
        /// <summary>
        /// With x -285 and width 570 the label spans -285 to 285, centred horizontally.
        /// </summary>
        public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3( -285, 105, -50), new Vector3( 570, 180, 1 ), new mFont( 36 ), ColorSet.Mono.f, UIWidget.Pivot.TopLeft, mDesign.PositionType.RELATIVE);
        public static mDesign LoadingIcon = new mDesign( "LoadingIcon", "LoadingAtlas", new Vector3( 0, -60, -30 ), new Vector3( 128, 128, 1 ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
    }
}
