/*
 * Static layout and timing values for the movie screen and the title screen, most given as
 * portrait and landscape pairs. Each mDesign bundles a sprite or font name, an atlas, a position,
 * a size, a color or font, a pivot and a position type, and is read by the screens that build
 * these widgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リソース：ムービー画面用設定
/// </summary>
namespace Setting
{
	public static class Movie
	{
		/// <summary>
		/// The movie root sits at z -705 relative to its parent.
		/// </summary>
		public static mDesign Design = new mDesign("Movie", new Vector3(0, 0, -705), mDesign.PositionType.RELATIVE);
		public static Vector3 PositionLandscape	=	new Vector3(-250, 0, 0);
		/// <summary>
		/// The three time values share a unit, so the thumbnail fade (300) runs under a third of
		/// the main fade and BGM fade (1000 each).
		/// </summary>
		public static int FadeAnimationTime = 1000;
		public static int ThumbFadeAnimationTime = 300;
		public static int BGMFadeTime = 1000;
		public static string ParticlePath = "Movie/";
		public static string ParticleName = "MovieParticle";
		/// <summary>
		/// TopLeft (-400, 640) and RightBottom (400, -640) span 800 by 1280; the landscape pair
		/// swaps this to 1280 by 800.
		/// </summary>
		public static mDesign TopLeft = new mDesign("Viewport", new Vector3(-400, 640, 0), mDesign.PositionType.RELATIVE);
		public static mDesign RightBottom = new mDesign("Viewport", new Vector3(400, -640, 0), mDesign.PositionType.RELATIVE);
		public static mDesign TopLeftLandscape = new mDesign("Viewport", new Vector3(-640, 400, 0), mDesign.PositionType.RELATIVE);
		public static mDesign RightBottomLandscape = new mDesign("Viewport", new Vector3(640, -400, 0), mDesign.PositionType.RELATIVE);
		/// <summary>
		/// Absolute position (400, 640) is half of that 800 by 1280 span, and the 2000 width
		/// exceeds either orientation's width.
		/// </summary>
		public static mDesign WhiteOut = new mDesign("Plane", "MainAtlas", new Vector3(400, 640, -50), new Vector3(2000, mLayout.ScreenHeight, Size.Stack), mLayout.color(),UIWidget.Pivot.Center, mDesign.PositionType.ABSOLUTE);
		public static mDesign Subject = new mDesign("replace", "MainFont", new Vector3(0, -500, -45), new Vector3(720, 128, Size.Stack), new mFont(128, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3, 3), UILabel.Overflow.ResizeFreely), ColorSet.Mono.f, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
		
		/// <summary>
		/// Identical to Subject except y, -300 instead of -500, to fit the shorter landscape
		/// height.
		/// </summary>
		public static mDesign SubjectLandscape = new mDesign("replace", "MainFont", new Vector3(0, -300, -45), new Vector3(720, 128, Size.Stack), new mFont(128, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3, 3), UILabel.Overflow.ResizeFreely), ColorSet.Mono.f, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
	}
	/// <summary>
	/// リソース：タイトル画面用設定
	/// </summary>
	public static class TitleMovie
	{
		/// <summary>
		/// 802 by 1282 is the portrait span plus 2 in each dimension; BlackLand swaps these for
		/// landscape.
		/// </summary>
		public static mDesign Black = new mDesign("Plane", "MainAtlas", new Vector3(0, 0, 1), new Vector3(802, 1282, Size.Stack), ColorSet.Mono.black, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
		public static mDesign BlackLand = new mDesign("Plane", "MainAtlas", new Vector3(0, 0, 1), new Vector3(1282, 802, Size.Stack), ColorSet.Mono.black, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
		public static mDesign BG = new mDesign("Background", "TitleAtlas", new Vector3(0, 0, 0), new Vector3(mLayout.ScreenWidth, mLayout.ScreenHeight, Size.Stack), mLayout.color(),UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
		public static mDesign BGLandscape = new mDesign("Landground", "TitleAtlas", new Vector3(0, 0, 0), new Vector3(mLayout.ScreenHeight, mLayout.ScreenWidth, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
		
		/// <summary>
		/// 現在のタイトル
		/// </summary>
		public static class Title
		{
			/// <summary> 縦画面時 </summary>
			public static class Portrate
			{
				/// <summary>
				/// The band is 300 high and centred on Text's y of 50; its width uses ScreenHeight
				/// in both orientations.
				/// </summary>
				public static mDesign Background = new mDesign("UVAnime", new Vector3(0, 50, -5), new Vector3(mLayout.ScreenHeight, 300, Size.Stack), mLayout.color(ColorSet.Mono.b, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Text = new mDesign("MainTitle", "TitleAtlas", new Vector3(0, 50, -10), new Vector3(800, 180, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// Up (y 135) and Down (y -35) sit 85 above and below Text (y 50).
				/// </summary>
				public static mDesign Up = new mDesign("SubTitle1", "TitleAtlas", new Vector3(0, 135, -10), new Vector3(800, 80, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Down = new mDesign("SubTitle2", "TitleAtlas", new Vector3(0, -35, -10), new Vector3(800, 80, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			}
			/// <summary> 横画面時 </summary>
			public static class Landscape
			{
				/// <summary>
				/// Landscape keeps the same ±85 spacing around y -225 and moves the images to x
				/// 250, leaving the band at x 0.
				/// </summary>
				public static mDesign Background = new mDesign("UVAnime", new Vector3(0, -225, -5), new Vector3(mLayout.ScreenHeight, 300, Size.Stack), mLayout.color(ColorSet.Mono.b, 0.75f), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Text = new mDesign("MainTitle", "TitleAtlas", new Vector3(250, -225, -10), new Vector3(800, 180, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Up = new mDesign("SubTitle1", "TitleAtlas", new Vector3(250, -140, -10), new Vector3(800, 80, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Down = new mDesign("SubTitle2", "TitleAtlas", new Vector3(250, -310, -10), new Vector3(800, 80, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			}
		}
		
		/// <summary>
		/// キャラ
		/// </summary>
		public static class Chara
		{
			/// <summary> 縦画面時 </summary>
			public static class Portrate
			{
				public static mDesign Icon = new mDesign("Pappet", "TitleAtlas", new Vector3(-72, -690, -25), new Vector3(800, 800, Size.Stack), mLayout.color(),UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Fukidashi = new mDesign("Fukidashi", "TitleAtlas", new Vector3(225, -300, -26), new Vector3(400, 250, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// The bubble text is identical in both orientations; only Icon and Fukidashi move.
				/// </summary>
				public static mDesign Text = new mDesign("replace", "MainFont", new Vector3(-5, 6, -55), new Vector3(250, 96, Size.Stack), new mFont(40), ColorSet.Mono.a, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				/// <summary>
				/// Both orientations tilt by -28 on z.
				/// </summary>
				public static Vector3 Angle = new Vector3(0, 0, -28);
			}
			/// <summary> 横画面 </summary>
			public static class Landscape
			{
				public static mDesign Icon = new mDesign("Pappet", "TitleAtlas", new Vector3(-465, -400, -25), new Vector3(800, 800, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Fukidashi = new mDesign("Fukidashi", "TitleAtlas", new Vector3(-180, 20, -26), new Vector3(400, 250, Size.Stack), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Text = new mDesign("replace", "MainFont", new Vector3(-5, 6, -55), new Vector3(250, 96, Size.Stack), new mFont(40), ColorSet.Mono.a, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static Vector3 Angle = new Vector3(0, 0, -28);
			}
		}
		
		/// <summary>
		/// その他
		/// </summary>
		public static class Other
		{
			/// <summary>
			/// Portrait pins the version label by its right edge at x 380; landscape pins it by its
			/// left edge at x -620.
			/// </summary>
			public static mDesign Version = new mDesign("replace", "MainFont", new Vector3(380, 600, -55), new Vector3(400, 36, Size.Stack), new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3, 3)), ColorSet.Mono.f, UIWidget.Pivot.Right, mDesign.PositionType.RELATIVE);
			
			public static mDesign VersionLandscape = new mDesign("replace", "MainFont", new Vector3(-620, 360, -55), new Vector3(400, 36, Size.Stack), new mFont(36, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2(3, 3)), ColorSet.Mono.f, UIWidget.Pivot.Left, mDesign.PositionType.RELATIVE);
		}
	}
}
