//+++++++++++++++++++
//
// ゲームシーンコントロール
//
//+++++++++++++++++++

using UnityEngine;
using System.Collections.Generic;

namespace Setting {
    //-------------------
    // プレイ楽曲選択
    public static class PlayLevelSelect {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "IconBack", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };


        // インフォメーション設定
        public static class Infomation {

            // 背景
            public static mDesign Background = new mDesign( "MainFrameWizMusic", "MainAtlas", new Vector3(400,426,-5), new Vector3(780,285,1), mLayout.color(ColorSet.Mono.e, 0.9f), UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE );

            // 曲目
            public static class Subject {

                /// <summary>
                /// Subject.Design and Music.Design share absolute coordinates with
                /// Infomation.Background, so the arithmetic can be checked directly. Background is
                /// centred at y 426 and is 285 tall, spanning 283.5 to 568.5. The Subject block at
                /// y 346 with its 120-tall Foreground spans 286 to 406. The Music block at y 480
                /// with its 144-tall Foreground spans 408 to 552. Both stacked blocks therefore
                /// fall inside the background's span.
                /// </summary>
                public static mDesign Design = new mDesign( "PlaySubjectModule", new Vector3(400,346,0), mDesign.PositionType.ABSOLUTE );
                /// <summary>
                /// This is the relative frame that the other Subject widgets sit on. At 780 wide
                /// and centred at x 0, it spans -390 to 390, so every child's x extent should be
                /// checked against that range.
                /// </summary>
                public static mDesign Foreground = new mDesign( "ThePlaceMiniFG", "MainAtlas", new Vector3(0,0,-6), new Vector3(780,120,1), ColorSet.Blue.b, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// The label is centred at x 60 and is 530 wide, so it spans -205 to 325. That
                /// leaves the left side of the 780-wide foreground free for the icon column at x
                /// -308. Its z of -7 is one step beyond the foreground's -6.
                /// </summary>
                public static mDesign Label = new mDesign( "replace", "BoldFont", new Vector3(60,-15,-7), new Vector3(530,48,1), new mFont(48), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// IconBG spans x -356 to -260, a 96-pixel square centred at the same x as Icon.
                /// </summary>
                public static mDesign IconBG = new mDesign( "IconMiniBG", "MainAtlas", new Vector3(-308,0,-6), new Vector3(96,96,1), ColorSet.Blue.b, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// Icon shares IconBG's x of -308 and y of 0, with a 64 size inside the 96 backing.
                /// This leaves a 16-pixel margin on each side. Its z of -7 is one step beyond
                /// IconBG's -6, the same step used between Foreground and Label.
                /// </summary>
                public static mDesign Icon = new mDesign( "replace", "MainAtlas", new Vector3(-308,0,-7), new Vector3(64,64,1), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
            }

            // 楽曲
            public static class Music {

                /// <summary>
                /// This is the music row's absolute anchor. Every widget below it uses RELATIVE
                /// offsets from this point, inside a 780 by 144 foreground that spans x -390 to 390
                /// and y -72 to 72.
                /// </summary>
                public static mDesign Design = new mDesign( "PlayMusicModule", new Vector3(400,480,0), mDesign.PositionType.ABSOLUTE );
                /// <summary>
                /// This foreground matches the Subject foreground's 780 width but is 144 tall
                /// rather than 120. That height equals Thumb's height, so the thumbnail fills the
                /// row vertically.
                /// </summary>
                public static mDesign Foreground = new mDesign( "MusicFG", "MainAtlas", new Vector3(0,0,-6), new Vector3(780,144,1), ColorSet.Yellow.b, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// The thumbnail is centred at x -310 and is 90 wide, so it spans -355 to -265 at
                /// the far left of the row. Unlike the labels, it takes no font or atlas argument.
                /// </summary>
                public static mDesign Thumb = new mDesign( "replace", new Vector3(-310,0,-7), new Vector3(90,144,1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// Title uses a Left pivot, so x -170 is its left edge and the 305 width runs it to
                /// 135. Centred at y 40 with height 36, it spans y 22 to 58, inside the row's -72
                /// to 72 range.
                /// </summary>
                public static mDesign Title = new mDesign( "replace", "BoldFont", new Vector3(-170,40,-7), new Vector3(305,36,1), new mFont(36), ColorSet.Mono.e, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// Artist mirrors Title at y -40 with the same left edge of -170. It is 30 pixels
                /// narrower, ending at 105 instead of 135.
                /// </summary>
                public static mDesign Artist = new mDesign( "replace", "BoldFont", new Vector3(-170,-40,-7), new Vector3(275,36,1), new mFont(36), ColorSet.Mono.e, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// Rank is centred at x 290 and is 80 wide, spanning 250 to 330. It is the largest
                /// text in the row at size 56.
                /// </summary>
                public static mDesign Rank = new mDesign( "replace", "MenuFont", new Vector3(290,35,-7), new Vector3(80,56,1), new mFont(56), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
                /// <summary>
                /// Level spans x 208 to 348. The NGUI ShrinkContent overflow mode scales text down
                /// to fit that 140 by 36 box instead of spilling past it, which matters here
                /// because the text sits near the row's right edge at 390.
                /// </summary>
                public static mDesign Level = new mDesign( "replace", "MenuFont", new Vector3(278,-42,-7), new Vector3(140,36,1), new mFont(36,UILabel.Overflow.ShrinkContent), ColorSet.Mono.e, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
            }

        }
    }


    //-------------------
    // プレイマップ選択
    public static class PlayMapSelect {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        /// <summary>
        /// This variant of LeftMenu adds a Fab entry after Back. The dictionary is keyed by
        /// ControlMode, and collection initialisers call Add. A second entry with an existing key
        /// throws when the class first initialises its statics, so each mode may appear only once
        /// per menu.
        /// </summary>
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenuLandscape = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
            { ModeData.ControlMode.Fab, new MenuStructure( "AtkIcon", "TowerEventFloor", ModeData.ControlMode.Fab, ColorSet.Yellow.b ) },
        };
    }


    //-------------------
    // プレイマップ詳細
    public static class PlayMediaDetail {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        /// <summary>
        /// The form fields are keyed by string, and the key here repeats the structure's first
        /// argument, "Phone". The entry uses NGUI's NumberPad keyboard type with an integer
        /// validator. As with the menus, a repeated key makes the initialiser throw.
        /// </summary>
        public static Dictionary<string, InputText.InputTextStructure> FormList = new Dictionary<string, InputText.InputTextStructure>(){
              { "Phone", new InputText.InputTextStructure( "Phone","YourPhone", "InputYourPhone", UIInput.InputType.Standard, UIInput.KeyboardType.NumberPad, InputValidator.Integer, 8,12)}
        };

        // サムネイル設定
        public static class Image {

            // 背景
            public static mDesign Background = new mDesign( "WindowFrame01", "MainAtlas", new Vector3(0,  105,-2), new Vector3(750,340,1), mLayout.color(), UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE  );

            // 動画再生枠
            public static mDesign Clip = new mDesign( "Clip", new Vector3(0,  52.5f,-10), new Vector3(735,340,0), mDesign.PositionType.RELATIVE );

            // ギルドアイコン座標設定
            public static Vector3 IconPosition = new Vector3(-260,  115,-20);

            // サムネイル設定
            public static mDesign Texture = new mDesign( "replace", new Vector3(0,  52.5f,-5), new Vector3(750,350,1), mLayout.color(),  UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE  );
            /// <summary>
            /// GuestLabel is right-pivoted at x 330, so its 560 width extends left to -230. Its
            /// outline offset of 2 by 2 is half of Subject's 4 by 4, matching the smaller font size
            /// of 35 against 56. The z of -55 places all three labels far beyond Texture at -5 and
            /// Clip at -10.
            /// </summary>
            public static mDesign GuestLabel = new mDesign( "replace", "MainFont", new Vector3(330,  150,-55), new Vector3(560,35,1), new mFont(35,UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2,2) ), ColorSet.Mono.e,  UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE  );
            /// <summary>
            /// Subject shares GuestLabel's right edge at x 330 and sits 60 lower at y 90. Its box
            /// is 1000 wide, so with the Right pivot it reaches x -670.
            /// </summary>
            public static mDesign Subject = new mDesign( "replace", "MainFont", new Vector3(330,  90,-55), new Vector3(1000,56,1), new mFont(56,UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(4,4) ), ColorSet.Mono.e,  UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE  );
            /// <summary>
            /// The TopLeft pivot makes (-325, 15) the upper-left corner. The 650 by 96 box
            /// therefore covers x -325 to 325 and y 15 down to -81. It uses ColorSet.Mono.f, while
            /// the two labels above use Mono.e.
            /// </summary>
            public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3(-325,  15,-55), new Vector3(650,96,1), new mFont(32,UILabel.Effect.Outline, ColorSet.Mono.a, new Vector2(2,2) ), ColorSet.Mono.f,  UIWidget.Pivot.TopLeft,mDesign.PositionType.RELATIVE  );
        }

        // 文章設定
        public static class Term {

            // 背景
            public static mDesign Background = new mDesign( "WindowFrame01", "MainAtlas", new Vector3(0,  -190,-2), new Vector3(750,80,1), mLayout.color(), UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE  );

            /// <summary>
            /// Term's Subject and Label share y -192, two below the background centre of -190. They
            /// are anchored at opposite ends: this one by its Left pivot at x -340, the next by its
            /// Right pivot at x 340. The pair reads as a left caption and a right value on one
            /// 80-tall bar.
            /// </summary>
            public static mDesign Subject = new mDesign( "replace", "MainFont", new Vector3(-340,  -192,-55), new Vector3(560,36,1), new mFont(36 ), ColorSet.Mono.e,  UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE  );
            /// <summary>
            /// With the Right pivot at x 340 and width 500, this label spans -160 to 340. It is the
            /// only Term widget coloured from ColorSet.Green.
            /// </summary>
            public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3(340,  -192,-55), new Vector3(500,36,1), new mFont(36 ), ColorSet.Green.c,  UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE  );
        }

        // メッセージ設定
        public static class Msg {

            // 背景
            public static mDesign Background = new mDesign( "WindowFrame01", "MainAtlas", new Vector3(0,  -315,-2), new Vector3(750,150,1), mLayout.color(), UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE  );
            /// <summary>
            /// The TopLeft corner sits at y -270, so the 96-tall box ends at -366. This lies inside
            /// the Msg background, which is centred at -315 and 150 tall, spanning -240 to -390.
            /// </summary>
            public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3(-340,  -270,-55), new Vector3(680,96,1), new mFont(32 ), ColorSet.Mono.e,  UIWidget.Pivot.TopLeft,mDesign.PositionType.RELATIVE  );
        }

    }


    //-------------------
    // プレイムービーモード
    public static class PlayMovie {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };


        // UVアニメ
        public static mDesign UVAnime = new mDesign( "replace", new Vector3(0,  0,-2), new Vector3(802,802,1), mLayout.color(),  UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE );
        /// <summary>
        /// Rect takes x, y, width and height. This one starts at 0,0 and covers half the width with
        /// a 0.5 width and the full height with a 1 height.
        /// </summary>
        public static Rect UVScaleX = new Rect( 0, 0, 0.5f, 1f );
        /// <summary>
        /// The magnitude of 0.0025 is 1/400 of a unit and 1/200 of UVScaleX's 0.5 width.
        /// </summary>
        public static float UVMoveX = -0.0025f;

    }


    //-------------------
    // プレイ楽曲モードセレクト
    public static class PlayMusicSelect {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        /// <summary>
        /// In landscape the right menu gains a Submit entry labelled "Detail". The portrait
        /// RightMenu above stays empty, so callers must choose between the two dictionaries by
        /// orientation.
        /// </summary>
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenuLandscape = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Submit, new MenuStructure("DetailIcon", "Detail", ModeData.ControlMode.Submit, ColorSet.Green.c ) },
        };

        /// <summary>
        /// Subject uses the 108-size NumFont across a 1600-wide box. At z -70 it sits beyond Label
        /// at -55 and the Select planes at -45.
        /// </summary>
        public static mDesign Subject = new mDesign( "replace", "NumFont", new Vector3(0,  -25,-70), new Vector3(1600,108,1), new mFont(108), mLayout.color(),  UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE );
        /// <summary>
        /// This is the sole timing pair in the class. AnimationMove is exactly half of
        /// AnimationTime: 1000 of 2000.
        /// </summary>
        public static int AnimationTime = 2000;
        /// <summary>
        /// This value is kept at half of AnimationTime. Changing one without the other alters that
        /// ratio.
        /// </summary>
        public static int AnimationMove = 1000;

        /// <summary>
        /// This label is centred 75 below Subject, at y -100 against -25. The landscape pair keeps
        /// the same 75 gap.
        /// </summary>
        public static mDesign Label = new mDesign( "replace", "MainFont", new Vector3(0,  -100,-55), new Vector3(600,52,1), new mFont(52), ColorSet.Mono.f,  UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE );

        /// <summary>
        /// Select and SelectSingle differ only in width. Both use the same sprite, colour, z of -45
        /// and height of 280, so the 280-pixel square and the 775-pixel bar align on the same
        /// centre.
        /// </summary>
        public static mDesign Select = new mDesign ( "Plane", "MainAtlas", new Vector3(0,  0, -45), new Vector3(280,280,1), ColorSet.Blue.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
        /// <summary>
        /// At 775 wide this bar spans -387.5 to 387.5.
        /// </summary>
        public static mDesign SelectSingle = new mDesign ( "Plane", "MainAtlas", new Vector3(0,  0, -45), new Vector3(775,280,1), ColorSet.Blue.c, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

        /// <summary>
        /// This is the only design in the class with a positive z of 10, on the opposite side of 0
        /// from every text and plane widget here.
        /// </summary>
        public static mDesign UVAnime = new mDesign( "UVAnime", new Vector3(0,-45,10), new Vector3(1282,200,1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

        /// <summary>
        /// Each landscape design is its portrait twin moved up 45. Subject goes from y -25 to 20,
        /// Label from -100 to -55 and UVAnime from -45 to 0. Sizes, fonts and z stay the same, so
        /// the relative layout is preserved.
        /// </summary>
        public static mDesign SubjectLandscape = new mDesign( "replace", "NumFont", new Vector3(0,  20,-70), new Vector3(1600,108,1), new mFont(108), mLayout.color(),  UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE );
        /// <summary>
        /// This is Label at y -55 instead of -100, still 75 below SubjectLandscape's 20.
        /// </summary>
        public static mDesign LabelLandscape = new mDesign( "replace", "MainFont", new Vector3(0,  -55,-55), new Vector3(600,52,1), new mFont(52), ColorSet.Mono.f,  UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE );
        /// <summary>
        /// This is UVAnime raised from y -45 to 0, with the width of 1282 and z of 10 unchanged.
        /// </summary>
        public static mDesign UVAnimeLandscape = new mDesign( "UVAnime", new Vector3(0,0,10), new Vector3(1282,200,1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

        /// <summary>
        /// Folder is declared as a plain class, not static like its siblings. Its members are still
        /// all static, so they are used through the type name.
        /// </summary>
        public class Folder {

            /// <summary>
            /// This Design uses the two-argument constructor with no PositionType, unlike every
            /// other module anchor in this file.
            /// </summary>
            public static mDesign Design = new mDesign( "Folder", new Vector3(100,400,-10) );

            /// <summary>
            /// The folder frame is 200 wide, spanning x -100 to 100, at z -25.
            /// </summary>
            public static mDesign FolderIcon = new mDesign( "WindowFrame01","MainAtlas", new Vector3(0,0,-25), new Vector3(200,64,1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );

            /// <summary>
            /// With the Left pivot at x -80 and a 160 width, the label spans -80 to 80, leaving a
            /// 20-pixel inset inside the 200-wide FolderIcon on each side. Its z of -55 is beyond
            /// the icon's -25.
            /// </summary>
            public static mDesign FolderLabel = new mDesign( "replace", "MainFont", new Vector3(-80,0,-55), new Vector3(160,26,1), new mFont(26), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE );
        }

    }


    //-------------------
    // プレイモード
    public static class Play {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        // モード設定
        public static ModeData.Mode[] ModeList = new ModeData.Mode[]{ ModeData.Mode.Play_VS_MusicSelect,   ModeData.Mode.Play_Practice_MusicSelect,  ModeData.Mode.Play_Tower_MapSelect, ModeData.Mode.Play_EventList, ModeData.Mode.Play_Col_ModeSelect,  ModeData.Mode.Play_Media_Menu };
        /// <summary>
        /// ModeLabel and ModeImage are parallel to ModeList: six entries each, matched by index.
        /// For example, index 2 pairs Play_Tower_MapSelect with "BattleTowerMode" and
        /// "MU0000040.png". Adding, removing or reordering a mode means editing all three arrays at
        /// the same position.
        /// </summary>
        public static string[] ModeLabel = new string[]{        "VSMode",                 "PracticeMode",                         "BattleTowerMode",          "EventList",            "ColMode",                  "MediaMode" };
        /// <summary>
        /// This array holds one image per ModeList entry, in the same order and with the same
        /// length of six.
        /// </summary>
        public static string[] ModeImage = new string[]{        "MU0000001.png",         "MU0000002.png",                          "MU0000040.png",            "MU0000030.png",        "MU0000041.png",            "MU0000051.png" };

        // タイムアタック,スコアアタック,イージーEX,ノーマルEX,HRD-EX,LUN-EX
        public static string[] LevelImage = new string[]{          "None",                 "MU0000003.png",          "MU0000004.png",            "MU0000005.png",        "MU0000006.png",        "MU0000034.png" };
    }


    //--------------------
    // サポートユニット選択
    public static class PlaySupportSelect {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        // スクロールビュー設定
        public static mScrollPanel ScrollView = new mScrollPanel( UIDrawCall.Clipping.SoftClip, Vector3.zero, UIScrollView.Movement.Vertical, 60, UIScrollView.DragEffect.MomentumAndSpring,
                                                                new mGrid( InfomationBox.Grid ),
                                                                new mDesign( "ScrollView", new Vector3(400,705,-1), mDesign.PositionType.ABSOLUTE  ),
                                                                new mDesign( "ScrollView", new Vector3(0,0,5), new Vector3(800,600,1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE  ),
                                                                new mScrollBar( 15, 600, UIProgressBar.FillDirection.TopToBottom, new mDesign( "ScrollBar", new Vector3(792.5f,695,0), mDesign.PositionType.ABSOLUTE ),Page.ScrollBar.Foreground, Page.ScrollBar.Background )
                                                                );

        // インフォメーション
        public static class InfomationPanel {

            /// <summary>
            /// This is the relative anchor for the information panel, at z -9.
            /// </summary>
            public static mDesign Design = new mDesign( "UnitListInfomationPanel", new Vector3(0,0,-9), mDesign.PositionType.RELATIVE  );
            /// <summary>
            /// Centred at y -340 and 120 tall, the background spans y -280 to -400. The Attribution
            /// panel's anchor at y -310 falls within that band.
            /// </summary>
            public static mDesign Background = new mDesign( "TitleFrame", "MainAtlas", new Vector3(0,-340,1), new Vector3(802,120,1), mLayout.color(), UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE  );


            // ユニット座標設定
            public static Vector3 UnitPosition = new Vector3(535,950,0);
            /// <summary>
            /// The scale is uniform at 0.5 on all three axes, so the unit is drawn at half size
            /// without distortion.
            /// </summary>
            public static Vector3 UnitScale = new Vector3(0.5f,0.5f,0.5f);


            // アニメーション
            public static int AnimationTime = 150;

            // 属性
            public static class Attribution {
                /// <summary>
                /// This anchors the attribute icons at x -350 and y -310, relative to the
                /// information panel.
                /// </summary>
                public static mDesign Design = new mDesign( "AttributionPanel",new Vector3(-350,-310,0), mDesign.PositionType.RELATIVE );
                /// <summary>
                /// This is a 64-pixel square centred on its own origin, at z -2.
                /// </summary>
                public static mDesign Icon = new mDesign( "replace", "MainAtlas", new Vector3(0,0,-2), new Vector3(64,64,1), ColorSet.Mono.e, UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE  );
                /// <summary>
                /// GridX's 64 step equals Icon's 64 width, so icons stepped along x sit edge to
                /// edge.
                /// </summary>
                public static Vector3 GridX = new Vector3(64,0,0);
                /// <summary>
                /// GridY steps 45 downward and also moves z by -1.
                /// </summary>
                public static Vector3 GridY = new Vector3(0,-45,-1);
            }
        }
    }


    //--------------------
    // ユニット確認
    public static class PlayUnitConfimation {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };
        /// <summary>
        /// Portrait RightMenu is empty, while landscape adds a Submit entry labelled "Start" in
        /// ColorSet.Red.c.
        /// </summary>
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenuLandscape = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Submit, new MenuStructure("SubmitIcon", "Start", ModeData.ControlMode.Submit, ColorSet.Red.c ) },
        };
    }


    //--------------------
    // プレイユーザ選択
    public static class PlayUserSelect {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "IconBack", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        // マルチ
        public static Vector3 ColSinglePositionMe = new Vector3(0,-245,0);
        /// <summary>
        /// The Me and Enemy single positions differ only in y: -245 for Me and 165 for Enemy, a 410
        /// gap.
        /// </summary>
        public static Vector3 ColSinglePositionEnemy = new Vector3(0,165,0);

        // セッション
        public static Vector3[] ColSessionPositionMe = new Vector3[]{
                                                                        new Vector3(0,-245,0),
                                                                        new Vector3(-262,-245,0),
                                                                        new Vector3( 262,-245,0)
                                                                    };
        /// <summary>
        /// Both session arrays hold three slots: index 0 at x 0, index 1 at -262 and index 2 at
        /// 262. Slot 0 equals the matching ColSingle position, and each Enemy slot is its Me slot
        /// with y 165 in place of -245.
        /// </summary>
        public static Vector3[] ColSessionPositionEnemy = new Vector3[]{
                                                                        new Vector3(0,165,0),
                                                                        new Vector3(-262,165,0),
                                                                        new Vector3( 262,165,0)
                                                                        };

        /// <summary>
        /// The icon is centred at x -305 and is 108 wide, spanning -359 to -251. This ends 31 short
        /// of the left edge at -220 shared by Subject and Control.
        /// </summary>
        public static mDesign LoadingIcon = new mDesign("LoadingIcon", "LoadingAtlas", new Vector3(-305,-45,-3), new Vector3(108,108,1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
        /// <summary>
        /// Subject is left-pivoted at x -220 and centred at y -20 with height 80, so it covers y
        /// -60 to 20.
        /// </summary>
        public static mDesign Subject = new mDesign( "replace", "MainFont", new Vector3(-220,  -20,-60), new Vector3(600,80,1), new mFont(80), ColorSet.Mono.f,  UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE );
        /// <summary>
        /// Control covers y -109.5 to -64.5, leaving 4.5 between it and Subject's bottom edge at
        /// -60.
        /// </summary>
        public static mDesign Control = new mDesign( "replace", "MainFont", new Vector3(-220,  -87,-60), new Vector3(600,45,1), new mFont(45), ColorSet.Mono.f,  UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE );

        /// <summary>
        /// Each landscape variant is its portrait twin moved up 45. LoadingIcon goes from y -45 to
        /// 0, Subject from -20 to 25 and Control from -87 to -42. All sizes and x positions are
        /// unchanged.
        /// </summary>
        public static mDesign LoadingIconLandscape = new mDesign("LoadingIcon", "LoadingAtlas", new Vector3(-305,0,-3), new Vector3(108,108,1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
        /// <summary>
        /// This is Subject at y 25 instead of -20, with the same 80 height and Left pivot at -220.
        /// </summary>
        public static mDesign SubjectLandscape = new mDesign( "replace", "MainFont", new Vector3(-220,  25,-60), new Vector3(600,80,1), new mFont(80), ColorSet.Mono.f,  UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE );
        /// <summary>
        /// This is Control at y -42 instead of -87, keeping the 67 spacing below SubjectLandscape.
        /// </summary>
        public static mDesign ControlLandscape = new mDesign( "replace", "MainFont", new Vector3(-220,  -42,-60), new Vector3(600,45,1), new mFont(45), ColorSet.Mono.f,  UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE );
    }

    //--------------------
    // プレイバーサス
    public static class PlayVS {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

    }
    

    //--------------------
    // 偵察確定
    public static class ScoutConfimation {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };


        // SE情報
        public static mDefine[] DefineSoundResource = new mDefine[]{ new mDefine( "AudioClip", "Material/Sound/ItemGet", "ItemGet" ) };
    }


    //--------------------
    // 偵察装備一覧
    public static class ScoutEquipList {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };
    }

    //--------------------
    // 偵察
    public static class Scout {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };
    }

    //--------------------
    // ショップアーティスト
    public static class ShopArtistSelect {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };
    }

    //--------------------
    // ショップ楽曲
    public static class ShopMusicSelect {

        // 左メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
            { ModeData.ControlMode.Back, new MenuStructure( "BackIcon", "Back", ModeData.ControlMode.Back, ColorSet.Blue.c ) },
        };

        // 右メニューOKキャンセル設定
        public static Dictionary<ModeData.ControlMode, MenuStructure> RightMenu = new Dictionary<ModeData.ControlMode, MenuStructure>(){
        };
    }
}
