/*
 * Heights, margins and a near-white backing plane for a web view window, each in portrait and
 * landscape form.
 */
using UnityEngine;

namespace Setting
{
    public static class WebViewWindow
    {
        public static int Height = 1100;
        public static int HeightLandScape = 750;
        public static Vector4 Margin = new Vector4( 0.15f, 0.18f, 0.15f, 0.25f );
        /// <summary>
        /// Landscape margins are wider in the first and third components, 0.27 against 0.15.
        /// </summary>
        public static Vector4 MarginLand = new Vector4( 0.27f, 0.15f, 0.27f, 0.3f );
        /// <summary>
        /// All three colour channels are equal and just below 1; alpha takes the Color
        /// constructor's default of 1.
        /// </summary>
        public static mDesign WhiteBack = new mDesign( "Plane", "MainAtlas", new Vector3( 0 , 60, 0 ), new Vector3( 685, 914, 1 ), new Color( 0.984313725f , 0.984313725f , 0.984313725f ), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
        public static mDesign WhiteBackLandscape = new mDesign( "Plane", "MainAtlas", new Vector3( 0 , 70, 0 ), new Vector3( 685, 540, 1 ), new Color( 0.984313725f , 0.984313725f , 0.984313725f ), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
    }
}
