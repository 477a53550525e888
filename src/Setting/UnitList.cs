/*
 * Static layout data for the unit list: designs for unit thumbnails and status labels in the
 * editing view, for an updating item, and, under Select, for the selection view with its arrows,
 * tap zones, colliders and an information panel holding an attribute-matching bar and a grid of
 * attribute icons. UnitListModule reads Design, the Select values and the information panel
 * entries when it builds its frame and handles input.
 */
using UnityEngine;
using mFrameWork.Module;
using mFrameWork.Graphic;
using mFrameWork;

namespace Setting {
	public static class UnitList {
		public static mDesign Design					= new mDesign("UnitListModule",new Vector3(0.0f,0.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE);
		
		//Editing
		public static mDesign Edit						= new mDesign("EditUnitListModule",new Vector3(0.0f,0.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE);
		public static mDesign PageButton				= new mDesign("PageButton",new Vector3(0.0f,-150.0f,0.0f),mDesign.FIT,mDesign.PositionType.RELATIVE);
		/// <summary>
		/// Icon and Guard form a pair: Guard is 30 wider and 30 taller than the 80 by 100 icon and
		/// sits one unit back at z -1, offset by (-17, -25) from it; the Updating pair below keeps
		/// the same sizes and offset.
		/// </summary>
		public static mDesign Icon						= new mDesign("replace","BaseAtlas",new Vector3(-51.0f,-65.0f,0.0f),new Vector3(80.0f,100.0f,1.0f),new Vector3(-1.0f,1.0f,1.0f),mLayout.color(),UIWidget.Pivot.TopLeft,mDesign.PositionType.RELATIVE);
		public static mDesign Guard						= new mDesign("replace","BaseAtlas",new Vector3(-68.0f,-90.0f,-1.0f),new Vector3(110.0f,130.0f,1.0f),mLayout.color(),mDesign.PositionType.RELATIVE);
		public static mDesign Title						= new mDesign("replace","MainFont",new Vector3(-48.0f,40.0f,0.0f),new Vector3(65.0f,25.0f,1.0f),new mFont(25,UILabel.Overflow.ShrinkContent),new Vector3(0.0f,0.5f,0.0f),ColorSet.Mono.d,UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE);
		public static mDesign Rename					= new mDesign("replace",new Vector3(65.0f,40.0f,0.0f),UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE);
		public static mDesign Update					= new mDesign("replace",new Vector3(70.0f,40.0f,0.0f),UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE);
		
		/// <summary>
		/// Status labels share a 25-point font that shrinks content to fit; Rank, Level and Equip
		/// step down 35 units each from y 10, and the attribute icon follows 25 lower at -85.
		/// </summary>
		public static mDesign StatusRank				= new mDesign("replace","MainFont",new Vector3(-30.0f,10.0f,0.0f),new Vector3(50.0f,25.0f,1.0f),new mFont(25,UILabel.Overflow.ShrinkContent),new Vector3(1.0f,0.5f,0.0f),ColorSet.Mono.d,UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE);
		public static mDesign StatusLevel				= new mDesign("replace","MainFont",new Vector3(-30.0f,-25.0f,0.0f),new Vector3(70.0f,25.0f,1.0f),new mFont(25,UILabel.Overflow.ShrinkContent),new Vector3(1.0f,0.5f,0.0f),ColorSet.Mono.d,UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE);
		public static mDesign StatusEquip				= new mDesign("replace","MainFont",new Vector3(-30.0f,-60.0f,0.0f),new Vector3(70.0f,25.0f,1.0f),new mFont(25,UILabel.Overflow.ShrinkContent),new Vector3(1.0f,0.5f,0.0f),ColorSet.Mono.d,UIWidget.Pivot.BottomLeft,mDesign.PositionType.RELATIVE);
		public static mDesign StatusAttribute			= new mDesign("replace",new Vector3(-30.0f,-85.0f,0.0f),new Vector3(1.3f,1.3f,1.0f),mLayout.color(),UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE);
		
		public static mDesign EditFunction				= new mDesign("replace",new Vector3(30.0f,50.0f,0.0f),UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE);
		public static mDesign EditFunctionComfirmation	= new mDesign("replace",new Vector3(30.0f,30.0f,0.0f),UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE);
		public static mDesign EditUnitFrame				= new mDesign("replace",new Vector3(0.0f,0.0f,0.0f),UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE);
		/// <summary>
		/// Edit arrows are 40 by 60 at x ±80; the Select arrows below are larger, 80 by 80 at x
		/// ±60.
		/// </summary>
		public static mDesign LeftArrow					= new mDesign("replace","MainAtlas",new Vector3(-80.0f,-20.0f,0.0f),new Vector3(40.0f,60.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		public static mDesign RightArrow				= new mDesign("replace","MainAtlas",new Vector3(80.0f,-20.0f,0.0f),new Vector3(40.0f,60.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		
		public static mDesign EditingUpdating			= new mDesign("UpdatingModule",new Vector3(0,0,0));
		public static mDesign EditingUpdatingItem		= new mDesign("UpdatingItem",new Vector3(0.0f,-145.0f,0.0f),mDesign.FIT);
		public static mDesign EditingUpdatingIcon		= new mDesign("UpdatingIcon","BaseAtlas",new Vector3(-33.0f,-42.0f,0.0f),new Vector3(80.0f,100.0f,1.0f),new Vector3(-1.0f,1.0f,1.0f),mLayout.color(),UIWidget.Pivot.TopLeft,mDesign.PositionType.RELATIVE);
		public static mDesign EditingUpdatingGuard		= new mDesign("UpdatingGuard","BaseAtlas",new Vector3(-50.0f,-67.0f,-1.0f),new Vector3(110.0f,130.0f,1.0f),mLayout.color(),mDesign.PositionType.RELATIVE);
		public static mDesign EditingUpdatingStatusRank	= new mDesign("UpdatingStatusRank","MainFont",new Vector3(-14.0f,13.0f,0.0f),new Vector3(40.0f,25.0f,1.0f),new mFont(25,UILabel.Overflow.ShrinkContent),new Vector3(1.0f,0.5f,0.0f),ColorSet.Mono.d,UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE);
		public static mDesign EditingUpdatingStatusLevel= new mDesign("UpdatingStatusLevel","MainFont",new Vector3(-14.0f,-22.0f,0.0f),new Vector3(55.0f,25.0f,1.0f),new mFont(25,UILabel.Overflow.ShrinkContent),new Vector3(1.0f,0.5f,0.0f),ColorSet.Mono.d,UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE);
		public static mDesign EditingUpdatingStatusAttribute	= new mDesign("UpdatingStatusAttribute",new Vector3(-14.0f,-63.0f,0.0f),new Vector3(1.3f,1.3f,1.0f),mLayout.color(),UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE);

		//Select
		public static class Select {
			public static mDesign Design				= new mDesign("UnitListModule",new Vector3(0.0f,0.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE);
			
			public static Vector3 NormalColliderOffset	= new Vector3(0.0f,-85.0f,0.0f);
			/// <summary>
			/// UnitListModule applies TowerColliderOffset outside the play modes: the list collider
			/// centre moves down 70 and the panel moves up 70 to match.
			/// </summary>
			public static Vector3 TowerColliderOffset	= new Vector3(0.0f,-70.0f,0.0f);
			
			/// <summary>
			/// UnitListModule flips the left arrow horizontally and restores both arrows to these
			/// colours at the end of each list move, undoing the ClickArrowColor tint set on press.
			/// </summary>
			public static mDesign LeftArrow				= new mDesign("replace","MainAtlas",new Vector3(-60.0f,-40.0f,0.0f),new Vector3(80.0f,80.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
			public static mDesign RightArrow			= new mDesign("replace","MainAtlas",new Vector3(60.0f,-40.0f,0.0f),new Vector3(80.0f,80.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
			
			public static class InfomationPanel {
				/// <summary>
				/// The panel sits 410 below the list centre; UnitListModule builds it only in Play,
				/// TowerPlay and ColPlay, and trims 120 units, the Background height, off the
				/// bottom of the list collider so the collider no longer covers that band.
				/// </summary>
				public static mDesign Design			= new mDesign("InfomationPanel",new Vector3(0.0f,-410.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE);
				public static mDesign Background		= new mDesign("replace","LeftInfo",new Vector3(0.0f,12.0f,0.0f),new Vector3(802.0f,120.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
				public static class Matching {
					public static mDesign Design		= new mDesign("UnitMatching",new Vector3(0.0f,0.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),mDesign.PositionType.RELATIVE);
					/// <summary>
					/// BarFG lies one unit in front of BarBG in z; UnitListModule starts BarFG at x
					/// scale 0 and animates it to the match value over 100, tinting it from BarFG's
					/// colour toward BarColorMax by the same fraction.
					/// </summary>
					public static mDesign BarBG			= new mDesign("replace","BaseFrame",new Vector3(0.0f,65.0f,0.0f),new Vector3(429.0f,29.0f,1.0f),ColorSet.Mono.d,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
					public static mDesign BarFG			= new mDesign("replace","BaseFrame",new Vector3(0.0f,65.0f,-1.0f),new Vector3(429.0f,29.0f,1.0f),ColorSet.Blue.d,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
					public static Color BarColorMax		= ColorSet.Blue.d;
					public static mDesign Title			= new mDesign("replace",new Vector3(-215.0f,82.0f,0.0f),new Vector3(130.0f,36.0f,1.0f),new mFont(36,UILabel.Overflow.ResizeFreely),ColorSet.Mono.d,UIWidget.Pivot.Left,mDesign.PositionType.RELATIVE);
					/// <summary>
					/// Holds the match number as text, which UnitListModule parses back as an
					/// integer to start each count animation.
					/// </summary>
					public static mDesign Label			= new mDesign("replace",new Vector3(180.0f,83.0f,0.0f),new Vector3(1.0f,1.0f,1.0f),new mFont(36,UILabel.Overflow.ClampContent),ColorSet.Mono.d,UIWidget.Pivot.Right,mDesign.PositionType.RELATIVE);
				}
				public static class Attribution {
					/// <summary>
					/// UnitListModule places ten icons from this origin, icon i offset by the
					/// single value GridX*(i%5)+GridY*(i/5); for i=7 that is 40*2 + (-60)*1 = 20.
					/// </summary>
					public static mDesign Design		= new mDesign(new Vector3(-180.0f,18.0f,0.0f));
					public static float GridX			= 40.0f;
					public static float GridY			= -60.0f;
					public static mDesign Icon			= new mDesign("replace","MainAtlas",new Vector3(0.0f,0.0f,0.0f),new Vector3(30.0f,50.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
				}
				/// <summary>
				/// Duration given to the matching count, scale and colour effects.
				/// </summary>
				public static int AnimationTime			= 300;
			}
			
			/// <summary>
			/// Tap zones: an input x at or below -180 after the area offset counts as the left
			/// arrow, at or above 180 as the right arrow, and anything between as a tap on the
			/// current unit.
			/// </summary>
			public static float LeftMoveX				= -180.0f;
			public static float RightMoveX				= 180.0f;
			/// <summary>
			/// 400 by 360 tiled frame that UnitListModule lays over the scroll panel and later
			/// replaces with the current item's own click sprite.
			/// </summary>
			public static mDesign Click					= new mDesign("replace","MainAtlas",new Vector3(0.0f,0.0f,0.0f),new Vector3(400.0f,360.0f,1.0f),mLayout.color(),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
			public static Color ClickArrowColor			= new Color(0.0f,174.0f/255.0f,102.0f/255.0f,1.0f);
			
			public static mDesign Background			= new mDesign("replace",new Vector3(0.0f,-10.0f,0.0f),new Vector3(802.0f,1282.0f,1.0f),ColorSet.Mono.c,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
			public static mDesign Front					= new mDesign("replace",new Vector3(0.0f,-155.0f,0.0f),new Vector3(802.0f,1002.0f,1.0f),ColorSet.Mono.c,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
		}
		
		//ListThumb
		public static mDesign[] Key					= new mDesign[] {
			new mDesign("replace","MainAtlas",new Vector3(0.0f,0.0f,0.0f),new Vector3(360.0f,92.0f,1.0f),ColorSet.Mono.e,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE),
			new mDesign("replace","MainFont",new Vector3(0.0f,0.0f,-1.0f),new Vector3(350.0f,69.0f,1.0f),new mFont(36,UILabel.Overflow.ResizeFreely),UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE)
		};
	}
}
