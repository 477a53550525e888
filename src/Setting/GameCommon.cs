/*
 * Holds game-wide layout and timing settings as public static fields: widget designs, the main
 * collider, player colours, wait intervals, shake strengths, light-effect values and the
 * TresureBox presentation. None of the fields are readonly, so any code can replace a value and
 * every later reader sees the change.
 */
using UnityEngine;

namespace Setting
{	
	public static class GameCommon
	{
		/// <summary>
		/// Enlarges x and y by 15% while z stays 1, so flat widgets grow without changing depth.
		/// </summary>
		public static Vector3 BigScale = new Vector3(1.15f, 1.15f, 1.0f);
		public static float ParticleLandscapeScale = 1.25f;
		
		public static mDesign TitleThumbPanel = new mDesign("ThumbPanel", new Vector3(400, 640, -500), mDesign.PositionType.ABSOLUTE);
		/// <summary>
		/// TitleThumb and TitleThumbLand share name and pivot and only swap the 805 and 1285 sizes
		/// between portrait and landscape.
		/// </summary>
		public static mDesign TitleThumb = new mDesign("Thumb", new Vector3(0, 0, 0), new Vector3(805, 1285, 1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
		public static mDesign TitleThumbLand = new mDesign("Thumb", new Vector3(0, 0, 0), new Vector3(1285, 805, 1), mLayout.color(), UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
		/// <summary>
		/// Both text caches sit 1500 units below their parent and differ only in font name; size 24
		/// with ResizeHeight overflow lets the height follow the text inside an 800-wide box.
		/// </summary>
		public static mDesign TextCache = new mDesign("replace", "MainFont", new Vector3(0, -1500, 0), new Vector3(800, 800, 1), new mFont(24, UILabel.Overflow.ResizeHeight), Color.black, UIWidget.Pivot.Top, mDesign.PositionType.RELATIVE);
		public static mDesign TextCacheNum = new mDesign("replace", "NumFont", new Vector3(0, -1500, 0), new Vector3(800, 800, 1), new mFont(24, UILabel.Overflow.ResizeHeight), Color.black, UIWidget.Pivot.Top, mDesign.PositionType.RELATIVE);
		public static mDesign Controller = new mDesign("Controller", new Vector3(0, 0, 0), new Vector3(1, 1, 1), mDesign.PositionType.RELATIVE);
		
		public static mCollider MainCollider = new mCollider(new Vector3(400, 640, 0), new Vector3(800, 1285, 1), mCollider.PositionType.ABSOLUTE);
		
		public static string GameBackgroundName = "GameBG";
		
		public static Color MeColor = ColorSet.Blue.b;
		public static Color EnemyColor = ColorSet.Red.b;
		
		public static int AnimationTime = 100;
		public static int AdditionalWaitTime = 120;
		public static int AnimationWait = 3000;
		
		public static float EndWaitTime = 5.0f;
		
		/// <summary>
		/// Each WaitForSeconds is created once and can be yielded again by coroutines, giving a
		/// one-second game check and 0.05-second score and deletion checks without a new object per
		/// wait.
		/// </summary>
		public static WaitForSeconds GameCheckTime = new WaitForSeconds(1);
		public static WaitForSeconds ScoreCheckTime = new WaitForSeconds(0.05f);
		public static WaitForSeconds DelCheckTime = new WaitForSeconds(0.05f);
		public static Color SealColor = ColorSet.Mono.c;
		
		public static int NormalDamageShake = 10;
		/// <summary>
		/// CryticalDamageShake is five times NormalDamageShake (50 against 10).
		/// </summary>
		public static int CryticalDamageShake = 50;
		
		public static int LightEffectCount = 3;
		public static Vector3 LightEffectSourceStart = new Vector3(0.85f, 0.85f, 0);
		public static Vector3 LightEffectSourceEnd = Vector3.one;
		public static float LightEffectEffectScaleMin = 1.5f;
		public static float LightEffectEffectScaleMax = 2.0f;
		public static int LightEffectFadeIn = 200;
		public static int LightEffectFadeOut = 0;
		public static int LightEffectTime = 200;
		/// <summary>
		/// Footer charge marks and status effects are shown from this game state on.
		/// </summary>
		public static GameData.GameState PlaySpeedMaxDisplayState = GameData.GameState.START;

		/// <summary>
		/// TresureBox settings, with Landscape variants where a layout differs; MovePosition keeps
		/// the design's x and y but changes z (45 to 30, or 40 to 35 in landscape).
		/// </summary>
		public static class TresureBox
		{
			public static mDesign Design = new mDesign("TresureBox", new Vector3(0, -400, 45), new Vector3(2, 2, 2), mDesign.PositionType.RELATIVE);
			public static mDesign DesignLandscape = new mDesign("TresureBox", new Vector3(0, -160, 40), new Vector3(1, 1, 1), mDesign.PositionType.RELATIVE);
			public static Vector3 Angle = new Vector3(0, 45, 0);
			
			public static string Path = "Movie/";
			public static string Name = "BoxSpace";
			public static string RareEffect = "RareEffect";
			public static string OpenEffect = "OpenEffect";
			public static string TresureLoof = "TresureLoof";
			
			public static Vector3 MovePosition = new Vector3(0, -400, 30);
			public static Vector3 MovePositionLandscape = new Vector3(0, -160, 35);
			public static Vector3 OpenAngle = new Vector3(-50, 0, 0);
			public static int AnimationTime = 1000;
			public static int AnimationOpenTime = 2000;
		}
	}
}
