/*
 * Static layout and timing values for a versus intro screen: dimming planes, a character animation
 * panel, the VS banner with two captions, solo and three-slot character placements, and unit name
 * labels. Every field is public, static and writable, so a change made at run time is seen by
 * every later reader. Player and enemy positions are mirrored through the origin throughout.
 */
using UnityEngine;

namespace Setting
{
    public static class VSInfomationWindow
    {
        /// <summary>
        /// One WaitForSeconds that pauses a coroutine for 2 seconds each time it is yielded; being
        /// static, it is shared by every caller.
        /// </summary>
        public static WaitForSeconds AnimationWait = new WaitForSeconds( 2f );
        /// <summary>
        /// VRBackground and BlackOut differ only in height, 800 here against 1282 (a square) there;
        /// both are black at 0.75 and sit at z 11, behind the negative-z items below.
        /// </summary>
        public static mDesign VRBackground = new mDesign( "Plane", "MainAtlas", new Vector3( 0, 00, 11), new Vector3( 1282, 800, 1 ), mLayout.color( ColorSet.Mono.black, 0.75f ), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
        public static mDesign BlackOut = new mDesign( "Plane", "MainAtlas", new Vector3( 0, 00, 11), new Vector3( 1282, 1282, 1 ), mLayout.color( ColorSet.Mono.black, 0.75f ), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

        public static class CharaAnimation
        {
            public static mDesign Design = new mDesign( "UnitInfomationPanel", new Vector3( 0, 0, -602 ), mDesign.PositionType.RELATIVE );
            public static mDesign Clip = new mDesign( "Clip", new Vector3( 0, 0, -602 ), new Vector3( 800, 800, 0 ), mDesign.PositionType.RELATIVE );
            public static mDesign Background = new mDesign( "UVAnime", new Vector3( 0, 0, 10 ), new Vector3( 1000, 1000, 1f ), mLayout.color( ColorSet.Blue.c, 0.5f ), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
            public static mDesign LargeChara = new mDesign( "replace", new Vector3( 0, 0, -2), new Vector3( 600, 800, 1 ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
            /// <summary>
            /// All four move vectors are zero, so as initialised a move from source to destination
            /// goes nowhere until a caller assigns other values.
            /// </summary>
            public static Vector3 MoveSourceVertical = new Vector3(0, 0, 0);
            public static Vector3 MoveDistVertical = new Vector3(0, 0, 0);
            public static Vector3 MoveSourceHorizonal = new Vector3(0, 0, 0);
            public static Vector3 MoveDistHorizonal = new Vector3(0, 0, 0);
            /// <summary>
            /// MoveTime, 400, is twice FadeTime, 200.
            /// </summary>
            public static int FadeTime = 200;
            public static int MoveTime = 400;
        }

        public static class VS
        {
            /// <summary>
            /// The two bands mirror each other: BackgroundUp is anchored by its right pivot at x
            /// 640, 150 up, and BackgroundBottom by its left pivot at x -640, 150 down, so each
            /// 1282-wide band stretches from its pivot across to about the opposite side.
            /// </summary>
            public static mDesign BackgroundUp = new mDesign( "UVAnime", new Vector3( 640, 150, -10), new Vector3( 1282, 100, 1 ), ColorSet.Blue.c, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE );
            public static mDesign BackgroundBottom = new mDesign( "UVAnime", new Vector3( -640, -150, -10), new Vector3( 1282, 100, 1 ), ColorSet.Blue.c, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );
            /// <summary>
            /// Text and Small share x and z; Small sits 80 lower (y 8 against -72), with font 36
            /// against 156 and outline 3 against 6, and both at z -55 stay in front of the bands at
            /// z -10.
            /// </summary>
            public static mDesign Text = new mDesign( "replace", "MainFont", new Vector3( 0, 8, -55), new Vector3( 1500, 120, 1 ), new mFont( 156, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 6, 6), UILabel.Overflow.ResizeFreely), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
            public static mDesign Small = new mDesign( "replace", "MainFont", new Vector3( 0, -72, -55), new Vector3( 1200, 120, 1 ), new mFont( 36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 3, 3), UILabel.Overflow.ResizeFreely), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
            public static int AnimationTime = 300;
        }

        public static class Chara
        {
            /// <summary>
            /// The designs sit off to the side and the Position fields nearer the centre: Me is at
            /// (-800,-350) against MyPosition (250,-350), Enemy at (800,350) against EnemyPosition
            /// (-250,350), each on its own row.
            /// </summary>
            public static mDesign LargeChara = new mDesign( "replace", new Vector3(-800, 0, -2), new Vector3( 400, 800, 1 ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
            public static mDesign LargeCharaMe = new mDesign( "replace", new Vector3(-800, -350, -2), new Vector3( 300, 400, 1 ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
            public static mDesign LargeCharaEnemy = new mDesign( "replace", new Vector3( 800, 350, -2), new Vector3( 300, 400, 1 ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
            public static Vector3 Position = new Vector3( 260, 0, 0);
            public static Vector3 MyPosition = new Vector3( 250, -350, 0);
            public static Vector3 EnemyPosition = new Vector3(-250, 350, 0);

            public static class Session
            {
                public static mDesign LargeCharaMe = new mDesign( "replace", new Vector3(-800, -350, -2), new Vector3( 300, 400, 1 ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
                public static mDesign LargeCharaEnemy = new mDesign( "replace", new Vector3( 800, 350, -2), new Vector3( 300, 400, 1 ), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// Three slots per side, 150 apart in x on one row: mine at 280, 130, -20 and the
                /// enemy's at -280, -130, 20; the length is fixed at 3, so index 3 or more throws
                /// IndexOutOfRangeException.
                /// </summary>
                public static Vector3[] MyPosition = new Vector3[3] {
                    new Vector3( 280, -350, 0),
                    new Vector3( 130, -350, 0),
                    new Vector3( -20, -350, 0),
                };

                public static Vector3[] EnemyPosition = new Vector3[3] {
                    new Vector3( -280, 350, 0),
                    new Vector3(  -130, 350, 0),
                    new Vector3(  20, 350, 0),
                };

                /// <summary>
                /// Every before slot equals the matching Session design position, so all three
                /// characters of a side share one off-centre point.
                /// </summary>
                public static Vector3[] MyBeforePosition = new Vector3[3] {
                    new Vector3(-800, -350, 0),
                    new Vector3(-800, -350, 0),
                    new Vector3(-800, -350, 0),
                };

                public static Vector3[] EnemyBeforePosition = new Vector3[3] {
                    new Vector3( 800, 350, 0),
                    new Vector3( 800, 350, 0),
                    new Vector3( 800, 350, 0),
                };
            }
        }

        public static class Unit
        {
            /// <summary>
            /// Design is the only ABSOLUTE position here; every other entry in this file is
            /// RELATIVE.
            /// </summary>
            public static mDesign Design = new mDesign( "UnitInfomationPanel", new Vector3( 400, 640, 0 ), mDesign.PositionType.ABSOLUTE );
            /// <summary>
            /// MyName is left-pivoted at x -370 and EnemyName right-pivoted at x 370, so each label
            /// is anchored at its outer end and a longer name extends toward the centre.
            /// </summary>
            public static mDesign MyName = new mDesign( "Window", "MainFont", new Vector3( -370, -152, -56), new Vector3( 1200, 120, 1 ), new mFont( 48, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 3, 3), UILabel.Overflow.ResizeFreely), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
            public static mDesign EnemyName = new mDesign( "Window", "MainFont", new Vector3( 370, 148, -56), new Vector3( 1200, 120, 1 ), new mFont( 48, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 3, 3), UILabel.Overflow.ResizeFreely), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
            /// <summary>
            /// These share the y of MyName (-152) and EnemyName (148).
            /// </summary>
            public static Vector3 MyPosition = new Vector3( 800, -152, 0);
            public static Vector3 EnemyPosition = new Vector3( -800, 148, 0);
        }
    }
}
