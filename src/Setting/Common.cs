/*
 * Holds shared layout presets, counts and timing values in public static fields that are not
 * readonly, so any code can change them at runtime. The nested classes group values for the
 * black-out overlay, effects, the slide window and repeated UV scrolling. ArtistBoxModule reads
 * the Effect values to build its highlight animations.
 */
using UnityEngine;
 
namespace Setting {
	public static class Common {
		public static mDesign				Design					= new mDesign( "Module" );
		public static mDesign				ScrollDesign			= new mDesign( "ScrollListModule", new Vector3( 400f, 640f, 0f ), mDesign.PositionType.ABSOLUTE );
		public static mDesign				Collider				= new mDesign( "Collider", new Vector3( 0f, 0f, 0f ), new Vector3( 1280f, 1280f, 0f ), mDesign.PositionType.RELATIVE );
		public static mDesign				Chara					= new mDesign( "replace", new Vector3( 0f, 0f, 0f ), new Vector3( 600f, 800f, 0f ), Color.white, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE );
		public static mScrollPanel			ListView				= new mScrollPanel(
																		UIDrawCall.Clipping.SoftClip, new Vector3( 0f, 0f, 0f ), new mDesign(
																			"ClipView", new Vector3( 0f, 0f, 1f ), new Vector3( 800f, 700f, 1f ), mLayout.color()
																		)
																	);
		/// <summary>
		/// The vertical scroll list uses InfomationBox.Grid for its cells and Page.ScrollBar
		/// sprites, so those statics must be readable when this one initialises.
		/// </summary>
		public static mScrollPanel			ScrollView				= new mScrollPanel(
																		UIDrawCall.Clipping.SoftClip, new Vector3( 0f, 0f, 0f ), UIScrollView.Movement.Vertical, 60f, UIScrollView.DragEffect.MomentumAndSpring, new mGrid(
																			InfomationBox.Grid
																		), new mDesign(
																			"ScrollView", new Vector3( 400f, 695f, -1f ), mDesign.PositionType.ABSOLUTE
																		), new mDesign(
																			"ScrollView", new Vector3( 0f, 0f, 5f ), new Vector3( 800f, 690f, 1f ), mLayout.color()
																		), new mScrollBar( 
																			15, 690, UIProgressBar.FillDirection.TopToBottom, new mDesign(
																			"ScrollBar", new Vector3( 792.5f, 695f, 0f ), mDesign.PositionType.ABSOLUTE ), Page.ScrollBar.Foreground, Page.ScrollBar.Background )
																	);
		/// <summary>
		/// Same panel as ScrollView, but with a grid of 150 by 150 cells and 5 per row. That is 750
		/// of the 800 width.
		/// </summary>
		public static mScrollPanel			GridView				= new mScrollPanel(
																		UIDrawCall.Clipping.SoftClip, new Vector3( 0f, 0f, 0f ), UIScrollView.Movement.Vertical, 60f, UIScrollView.DragEffect.MomentumAndSpring, new mGrid(
																			new Vector3( 150f, 150f, 0f ), 5, UIGrid.Arrangement.Horizontal
																		), new mDesign(
																			"GridView", new Vector3( 400f, 695f, -1f ), mDesign.PositionType.ABSOLUTE
																		), new mDesign(
																			"GridView", new Vector3( 0f, 0f, 5f ), new Vector3( 800f, 690f, 1f ), mLayout.color()
																		), new mScrollBar( 
																			15, 690, UIProgressBar.FillDirection.TopToBottom, new mDesign(
																			"ScrollBar", new Vector3( 792.5f, 695f, 0f ), mDesign.PositionType.ABSOLUTE ), Page.ScrollBar.Foreground, Page.ScrollBar.Background )
																	);
		/// <summary>
		/// Upper bounds for loading, grid, list and ranking counts. Callers decide how each bound
		/// applies.
		/// </summary>
		public static int					LoadMaxCount				= 200;
		public static int					GridMaxCount				= 100;
		public static int					ListMaxCount				= 50;
		public static int					RankingMaxCount				= 200;
		public static int					TimeoutTime					= 30;
		public static int					ThumbCheckWaitTime			= 5;
		public static Vector3				LandscapeOffset				= new Vector3( 240f, 0f, 0f );
		public static int					AttributionMatching			= 20;
		public static int					LevelUpAnimationTime		= 500;
		/// <summary>
		/// Shares its index order with Effect.AttName: both have seven entries with "None" at 0, so
		/// index 4 gives "FireBall" here and "Fire" there.
		/// </summary>
		public static string[]				AttIconName					= new string[] { "None", "CureBall", "LightBall", "DarkBall", "FireBall", "WaterBall", "LeafBall" };
		
		//------------------------------------------------
		// Presetting
		//------------------------------------------------
		public static class BlackOut {
			public static mDesign			Design 					= new mDesign( "BlackOut", new Vector3( 0f, 0f, -1f ) );
			/// <summary>
			/// Same overlay as Design but with z -100 instead of -1.
			/// </summary>
			public static mDesign			DesignBig 				= new mDesign( "BlackOut", new Vector3( 0f, 0f, -100f ) );
 
			public static mDesign			Background				= new mDesign(
																		"Plane", "MainAtlas", new Vector3( 0f, 0f, -1f ), new Vector3( 802f, 800f, 1f ), mLayout.color( ColorSet.Mono.black )
																	);
			/// <summary>
			/// A 1280 square, matching the size of Collider, where Background is only 802 by 800.
			/// </summary>
			public static mDesign			BackgroundBig			= new mDesign("Plane", "MainAtlas", new Vector3( 0f, 0f, -1f ), new Vector3( 1280f, 1280f, 1f ), mLayout.color( ColorSet.Mono.black ) );
			public static mDesign			Label					= new mDesign(
																		"replace", "MainFont", new Vector3( 0f, 0f, -55f ), new Vector3( 800f, 56f, 1f ), new mFont(
																			56, UILabel.Effect.Outline, ColorSet.Mono.black, new Vector2( 4f, 4f )
																		), ColorSet.Mono.f
																	);
			public static int				AnimationTime			= 1000;
		}
		
		//------------------------------------------------
		// Effect
		//------------------------------------------------
		public static class Effect {
			public static string			ParticlePath			= "Material/MagicCircle/";
			public static string			ParticleName			= "MagicCircle";
			public static string			SkillParticlePath		= "Game/Skill/";
			public static string			SkillParticleName		= "SkillParticle";
			public static string[]			AttName					= new string[] { "None", "Cure", "Light", "Dark", "Fire", "Water", "Leaf" };
			/// <summary>
			/// The on time of 250 plus the off time of 750 equals the 1000 in LightEffectTime.
			/// ArtistBoxModule passes these on and off times to its Lighting and TouchAppear
			/// effects.
			/// </summary>
			public static int				LightEffectOnTime		= 250;
			public static int				LightEffectOffTime		= 750;
			public static int				LightEffectTime			= 1000;
			public static Color				LightEffectColor		= mLayout.color( Color.white, 0.5f );
			public static float				LightEffectSize			= 0.12f;
			/// <summary>
			/// ArtistBoxModule uses 128 as the starting value of its Flash effect and of the appear
			/// sprite. TouchAppear runs between 0 and this value and ends at TouchEffectEnd.
			/// </summary>
			public static int				TouchEffectMax			= 128;
			public static int				TouchEffectEnd			= 0;
		}
		
		public static class SlideWindow {
			public static mDesign			Design					= new mDesign( "WindowContents", new Vector3( 0f, -400f, 0f ) );
			/// <summary>
			/// Values for the slide window, which moves 130 units on y per step with a 250
			/// animation time and a 5000 wait.
			/// </summary>
			public static int				Count					= 5;
			public static int				AnimationTime			= 250;
			public static int				AnimationWait			= 5000;
			public static Vector3			AnimationMove			= new Vector3( 0f, 130f, 0f );
		}
		
		public static class Repeatile {
			public static mDesign			UVAnime					= new mDesign( "replace", new Vector3( 0f, 0f, -1f ), new Vector3( 1280f, 1282f, 1f ), mLayout.color() );
			/// <summary>
			/// The rect starts at y 0.25 with height 0.75, so it spans the upper three quarters of
			/// the texture's v range.
			/// </summary>
			public static Rect				UVScaleY				= new Rect( 0f, 0.25f, 1f, 0.75f );
			/// <summary>
			/// A negative step, so the UV offset moves toward smaller x.
			/// </summary>
			public static float				UVMoveX					= -0.025f;
		}
	}
}
