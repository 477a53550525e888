/*
 * Holds the shared button presets as public static fields. Each nested static class groups one
 * button kind's mButton preset with extra mDesign parts, vectors, colours and a LightIcon sprite
 * name. Callers read them by path, such as GenericButton.Menu.Button. Field initializers run in
 * textual order when each class is first initialized, and every nested class is its own type with
 * its own initializer, so touching GenericButton does not build the nested presets. Every field is
 * public and not readonly, so any caller can reassign one, and all later readers of that field see
 * the new value.
 */
using UnityEngine;

namespace Setting {
	/// <summary>
	/// ボタンの共通設定です
	/// </summary>
	public static class GenericButton {
		/// <summary>
		/// Passes only a name and Vector3.zero, with no PositionType argument, unlike the designs
		/// in the nested classes. Inside Batch, the unqualified name Design refers to Batch's own
		/// mButton field, not to this one.
		/// </summary>
		public static mDesign Design = new mDesign( "ControlModule" , Vector3.zero );

		// 汎用的なデザイン
		public static Color NormalBGColor = ColorSet.Mono.f;
		/// <summary>
		/// Same ColorSet member that DisabledBGColor below passes to mLayout.color, so the normal
		/// foreground and the disabled background begin from one source value.
		/// </summary>
		public static Color NormalFGColor = ColorSet.Mono.b;
		public static Color NormalFGColorWhite = ColorSet.Mono.f;
		/// <summary>
		/// Same value every mButton in the nested classes passes as its first argument. Changing
		/// this field later does not change those presets, because they were built from ColorSet
		/// directly.
		/// </summary>
		public static Color SelectedBGColor = ColorSet.Blue.c;
		public static Color SelectedFGColor = ColorSet.Mono.f;


		/// <summary>
		/// The only colour here that is computed through a call during initialization. If
		/// mLayout.color or ColorSet throws, the runtime reports a TypeInitializationException on
		/// first access to GenericButton, and the type stays unusable afterwards.
		/// </summary>
		public static Color DisabledBGColor = mLayout.color( ColorSet.Mono.b , 1f );
		/// <summary>
		/// The disabled foreground comes straight from ColorSet, while the disabled background
		/// above goes through mLayout.color with a second argument of 1f.
		/// </summary>
		public static Color DisabledFGColor = ColorSet.Mono.c;


		// 一斉移動
		public static Vector3 SubmitButtonPosition = new Vector3( 264f , -424f , 0f );
		/// <summary>
		/// The big submit button sits 72 units left of the normal one (264 to 192) and 14 units
		/// higher (-424 to -410).
		/// </summary>
		public static Vector3 SubmitBigButtonPosition = new Vector3( 192f , -410f , 0f );
		/// <summary>
		/// Each landscape position is the portrait one raised by 90 on y (-424 to -334 and -410 to
		/// -320), keeping the same 72 and 14 gaps between the normal and big variants.
		/// </summary>
		public static Vector3 SubmitButtonPositionLandscape = new Vector3( 264f , -334f , 0f );
		public static Vector3 SubmitBigButtonPositionLandscape = new Vector3( 192f , -320f , 0f );
		/// <summary>
		/// Lies one unit left of and ten units below SubmitLandButtonPosition (-547,70 against
		/// -546,80), so the two side placements are kept as separate values.
		/// </summary>
		public static Vector3 SubmitButtonSidePosition = new Vector3( -547f , 70f , 0f );
		/// <summary>
		/// Both offsets are the same -254 shift on x. Added to SubmitButtonPosition, the x would go
		/// from 264 to 10, and added to SubmitBigButtonPosition from 192 to -62. Vector3 is a
		/// struct, so a caller that adds to a read value does not change these fields.
		/// </summary>
		public static Vector3 SubmitButtonOffset = new Vector3( -254f , 0f , 0f );
		public static Vector3 SubmitBigButtonOffset = new Vector3( -254f , 0f , 0f );
		/// <summary>
		/// The cancel button sits 229 units left of the normal submit position (264 to 35) and 19
		/// units lower (-424 to -443).
		/// </summary>
		public static Vector3 CancelButtonPosition = new Vector3( 35f , -443f , 0f );

		// 横長画面の一斉移動
		public static Vector3 SubmitLandButtonPosition = new Vector3( -546f , 80f , 0f );
		
		/// <summary>
		/// Pattern used by most menu-style entries: a root design named MenuButton at zero, a
		/// MainAtlas sprite design at z -15, and a MainFont label design at z -55. An Icon design
		/// at z -16 sits between them. The label is shifted 26 right of centre, and the icon sits
		/// 52 left of it.
		/// </summary>
		public static class Menu {
			/// <summary>
			/// The sprite design is 196 by 88. The label is 140 by 36 with a 36 font and
			/// ResizeFreely overflow, which in NGUI lets the label size itself to its text rather
			/// than keep the given box.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "MenuFrame02" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 196f , 88f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 26f , -3f , -55f ) , new Vector3( 140f , 36f , 1f ) , new mFont( 36 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -52f , 0f , -16f ) , new Vector3( 45f , 45f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// LightIcon names a sprite string. Here it is the sprite design's name, MenuFrame02,
			/// with Light appended, a pattern most entries follow.
			/// </summary>
			public static string LightIcon = "MenuFrame02Light";
		}
		/// <summary>
		/// A larger version of Menu: the sprite grows from 196 by 88 to 256 by 124, the label
		/// shifts from 26 to 34, and the icon moves from -52 to -64 and grows from 45 to 56 square.
		/// </summary>
		public static class BigMenu {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "MenuFrame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 256f , 124f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 34f , -3f , -55f )  , new Vector3( 200f , 36f , 1f ) , new mFont( 36 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -64f , 0f , -16f ) , new Vector3( 56f , 56f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "MenuFrame03Light";
		}
		/// <summary>
		/// Shares BigMenu's geometry and LightIcon, but both the sprite and the icon come from
		/// BaseAtlas instead of MainAtlas. The label width drops from 200 to 120.
		/// </summary>
		public static class BigMenuBase {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "MenuFrame03" , "BaseAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 256f , 124f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 34f , -3f , -55f )  , new Vector3( 120f , 36f , 1f ) , new mFont( 36 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "BaseAtlas" , new Vector3( -64f , 0f , -16f ) , new Vector3( 56f , 56f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "MenuFrame03Light";
		}
		/// <summary>
		/// Reuses Menu's MenuFrame02 sprite at 400 by 150, with a 52 font and 320 wide label. Its
		/// LightIcon adds a Big suffix, MenuFrame02LightBig, instead of reusing Menu's.
		/// </summary>
		public static class UltraBigMenu {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "MenuFrame02" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 400f , 150f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 60f , -3f , -55f ) , new Vector3( 320f , 52f , 1f ) , new mFont( 52 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -95f , 0f , -16f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "MenuFrame02LightBig";
		}
		/// <summary>
		/// The label box is 400 wide while the Frame03 sprite is 360 wide. The ResizeFreely
		/// overflow mode means the given width is not what bounds the text in NGUI. The icon sits
		/// far left at -105.
		/// </summary>
		public static class LandMenu {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 360f , 120f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 35f , -3f , -55f )  , new Vector3( 400f , 36f , 1f ) , new mFont( 36 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -105f , 0f , -16f ) , new Vector3( 45f , 45f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
		}
		/// <summary>
		/// Uses MapButton as the root name and a square CharaFrame sprite of 108. Its Icon uses the
		/// mDesign overload with no atlas argument, at the same 108 size. LightIcon is Frame01,
		/// which does not match the sprite name.
		/// </summary>
		public static class Map {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MapButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "CharaFrame" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 108f , 108f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 34f , -3f , -55f ) , new Vector3( 120f , 36f , 1f ) , new mFont( 36 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , new Vector3( 0f , 0f , -16f ) , new Vector3( 108f , 108f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame01";
		}

		/// <summary>
		/// Holds two buttons on the same CircleFrame sprite. ButtonBig enlarges only the sprite,
		/// from 112 to 160, and keeps the 112 square label with its 64 font.
		/// </summary>
		public static class Circle {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "CircleFrame" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 112f , 112f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , 0f , -55f ) , new Vector3( 112f , 112f , 1f ) , new mFont( 64 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mButton ButtonBig = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "CircleFrame" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 160f , 160f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , 0f , -55f ) , new Vector3( 112f , 112f , 1f ) , new mFont( 64 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( 0f , 0f , -16f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// These mScale values (134 square and 45 square) differ from every size inside Button,
			/// ButtonBig and Icon, so they are read separately from the presets above.
			/// </summary>
			public static mScale BigButton = new mScale( 134f , 134f , 1f );
			public static mScale SmallIcon = new mScale( 45f , 45f , 1f );
			public static string LightIcon = "CircleFrameLight";
		}		
		/// <summary>
		/// A wide 750 by 180 Frame03 button with a centred 600 by 100 label and a 64 font. Its text
		/// colour is ColorSet.Mono.a rather than the Mono.e used by the menu-style entries. There
		/// is no Icon field.
		/// </summary>
		public static class InFrameBig {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 750f , 180f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , -2f , -55f ) , new Vector3( 600f , 100f , 1f ) , new mFont( 64 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.a , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static string LightIcon = "Frame03LightBig";
		}		
		/// <summary>
		/// The price buttons pair a 500 by 250 Frame06 sprite with a top-left anchored MainFont
		/// label and ClampContent overflow. A NumFont Label anchored on its right edge sits near
		/// the bottom right. This variant nudges the sprite 5 right, and the price ends at x 170.
		/// </summary>
		public static class InFramePriceLeft {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame06" , "MainAtlas" , new Vector3( 5f , 0f , -15f ) , new Vector3( 500f , 250f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -90f , 80f , -55f ) , new Vector3( 260f , 400f , 1f ) , new mFont( 48 , UILabel.Overflow.ClampContent ) , ColorSet.Mono.a , UIWidget.Pivot.TopLeft , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -65f , -58f , -20f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( 170f , -63f , -60f ) , new Vector3( 200f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame06Light";
		}
		/// <summary>
		/// Same sprite and icon as InFramePriceLeft. The title shrinks from 260 wide with a 48 font
		/// to 240 wide with a 42 font, and the price label moves from x 170 and 200 wide to x 130
		/// and 150 wide.
		/// </summary>
		public static class InFramePriceScoutLeft {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame06" , "MainAtlas" , new Vector3( 5f , 0f , -15f ) , new Vector3( 500f , 250f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -90f , 80f , -55f ) , new Vector3( 240f , 400f , 1f ) , new mFont( 42 , UILabel.Overflow.ClampContent ) , ColorSet.Mono.a , UIWidget.Pivot.TopLeft , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -65f , -58f , -20f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( 130f , -63f , -60f ) , new Vector3( 150f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame06Light";
		}
		/// <summary>
		/// A square 350 Frame08 variant with a centred title at y 40. SubLabel sits near the middle
		/// at y -7, and SPLabel sits above at y 100 in ColorSet.Yellow.b. Its LightIcon is the
		/// sprite name Frame08 itself, with no Light suffix.
		/// </summary>
		public static class InFramePriceCenter {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame08" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 350f , 350f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , 40f , -55f ) , new Vector3( 400f , 400f , 1f ) , new mFont( 64 , UILabel.Overflow.ClampContent ) , ColorSet.Mono.a , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -65f , -63f , -20f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( 100f , -68f , -60f ) , new Vector3( 200f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static mDesign SubLabel = new mDesign( "replace" , "MainFont" , new Vector3( 0f , -7f , -55f ) , new Vector3( 200f , 42f , 1f ) , new mFont( 36 ) , ColorSet.Mono.a , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign SPLabel = new mDesign( "replace" , "MainFont" , new Vector3( 0f , 100f , -55f ) , new Vector3( 200f , 42f , 1f ) , new mFont( 39 ) , ColorSet.Yellow.b , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame08";
		}
		/// <summary>
		/// Mirrors InFramePriceLeft with the sprite nudged 10 left instead of 5 right. The title
		/// moves from -90 to -160, the icon from -65 to -132, and the price from 170 to 95.
		/// </summary>
		public static class InFramePriceRight {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame06" , "MainAtlas" , new Vector3( -10f , 0f , -15f ) , new Vector3( 500f , 250f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -160f , 80f , -55f ) , new Vector3( 260f , 400f , 1f ) , new mFont( 48 , UILabel.Overflow.ClampContent ) , ColorSet.Mono.a , UIWidget.Pivot.TopLeft , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -132f , -58f , -20f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( 95f , -63f , -60f ) , new Vector3( 200f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame06Light";
		}
		/// <summary>
		/// Right variant with the smaller 42 font title at -115 and the icon at -95, so those two
		/// sit between the Left and Right positions. The price label matches InFramePriceRight.
		/// </summary>
		public static class InFramePriceScoutRight {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame06" , "MainAtlas" , new Vector3( -10f , 0f , -15f ) , new Vector3( 500f , 250f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -115f , 80f , -55f ) , new Vector3( 240f , 400f , 1f ) , new mFont( 42 , UILabel.Overflow.ClampContent ) , ColorSet.Mono.a , UIWidget.Pivot.TopLeft , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -95f , -58f , -20f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( 95f , -63f , -60f ) , new Vector3( 200f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame06Light";
		}
		/// <summary>
		/// Stretches the sprite to 900 wide and the title to 700 wide with a 68 font. Unlike the
		/// other price entries, its price Label uses MainFont, not NumFont, at 480 wide and font
		/// 49.
		/// </summary>
		public static class InFramePriceBigRight {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame06" , "MainAtlas" , new Vector3( -10f , 0f , -15f ) , new Vector3( 900f , 250f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -340f , 70f , -55f ) , new Vector3( 700f , 400f , 1f ) , new mFont( 68 , UILabel.Overflow.ClampContent ) , ColorSet.Mono.a , UIWidget.Pivot.TopLeft , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -50f , -50f , -20f ) , new Vector3( 72f , 72f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "MainFont" , new Vector3( 280f , -55f , -55f ) , new Vector3( 480f , 49f , 1f ) , new mFont( 49 ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame06Light";
		}
		/// <summary>
		/// The sprite height drops from 250 to 230. For a centre pivot that raises its bottom edge
		/// by 10 (-125 to -115), so the title moves from 80 to 75, the icon from -58 to -48, and
		/// the price from -63 to -53.
		/// </summary>
		public static class InFramePriceLeftFusion {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame06" , "MainAtlas" , new Vector3( 5f , 0f , -15f ) , new Vector3( 500f , 230f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -90f , 75f , -55f ) , new Vector3( 260f , 400f , 1f ) , new mFont( 42 , UILabel.Overflow.ClampContent ) , ColorSet.Mono.a , UIWidget.Pivot.TopLeft , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -65f , -48f , -20f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( 170f , -53f , -60f ) , new Vector3( 200f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame06Light";
		}
		/// <summary>
		/// The right-hand version of the 230-tall layout: the same y shifts as
		/// InFramePriceLeftFusion, with the x values of InFramePriceRight (-160, -132 and 95).
		/// </summary>
		public static class InFramePriceRightFusion {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame06" , "MainAtlas" , new Vector3( -10f , 0f , -15f ) , new Vector3( 500f , 230f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -160f , 75f , -55f ) , new Vector3( 260f , 400f , 1f ) , new mFont( 42 , UILabel.Overflow.ClampContent ) , ColorSet.Mono.a , UIWidget.Pivot.TopLeft , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -132f , -48f , -20f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( 95f , -53f , -60f ) , new Vector3( 200f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame06Light";
		}
		/// <summary>
		/// The Frame01 sprite is tinted through mLayout.color with Mono.f and 0.65f. The title uses
		/// an Outline effect with a 4 by 4 distance and Mono.f text, the reverse of the price
		/// buttons' Mono.a text.
		/// </summary>
		public static class InFrameTicket {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame01" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 700f , 260f , 1f ) , mLayout.color( ColorSet.Mono.f , 0.65f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -295f , 64f , -55f ) , new Vector3( 600f , 400f , 1f ) , new mFont( 64 , UILabel.Effect.Outline , ColorSet.Mono.a , new Vector2( 4f , 4f  ) , UILabel.Overflow.ClampContent ) , ColorSet.Mono.f , UIWidget.Pivot.TopLeft , mDesign.PositionType.RELATIVE ) );
			/// <summary>
			/// A black Plane one unit in front of the sprite on z (-16 against -15), 25 units
			/// smaller on each axis (675 by 235 against 700 by 260).
			/// </summary>
			public static mDesign Foreground = new mDesign( "Plane" , "MainAtlas" , new Vector3( 0f , 0f , -16f ) , new Vector3( 675f , 235f , 1f ) , Color.black , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Label = new mDesign( "replace" , "MainFont" , new Vector3( 295f , -50f , -60f ) , new Vector3( 400f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.f , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame01";
		}
		/// <summary>
		/// The third mButton argument here is a named sprite, FusionBaseIcon, at z -16 rather than
		/// a text design. Panel and ClipPanel are extra designs. The clip area of 360 by 128 is 60
		/// narrower and 32 shorter than the 420 by 160 sprite.
		/// </summary>
		public static class FusionBase {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame07" , "MainAtlas" , new Vector3( 0f , -5f , -15f ) , new Vector3( 420f , 160f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "FusionBaseIcon" , "MainAtlas" , new Vector3( 0f , -2f , -16f ) , new Vector3( 108f , 108f , 1f ) , mLayout.color( ColorSet.Mono.a , 0.5f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Panel = new mDesign( "Panel" , Vector3.zero , mDesign.PositionType.RELATIVE );
			public static mDesign ClipPanel = new mDesign( "Panel" , new Vector3( 0f , 1f , 0f ) , new Vector3( 360f , 128f , 1f ) , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// Vector3 scale of 2 on x and y. FusionTuner uses 0.9 instead, and FusionMaterial and
			/// both Matching classes use 2.
			/// </summary>
			public static Vector3 Scale = new Vector3( 2f , 2f , 1f );
			public static string LightIcon = "Frame07Light";
		}
		/// <summary>
		/// A narrower fusion slot: a 340 wide sprite with a 280 wide clip, keeping the same 60 and
		/// 32 margins as FusionBase.
		/// </summary>
		public static class FusionTuner {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame07" , "MainAtlas" , new Vector3( 0f , -5f , -15f ) , new Vector3( 340f , 160f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "FusionTunerIcon" , "MainAtlas" , new Vector3( 0f , -2f , -16f ) , new Vector3( 108f , 108f , 1f ) , mLayout.color( ColorSet.Mono.a , 0.5f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Panel = new mDesign( "Panel" , Vector3.zero , mDesign.PositionType.RELATIVE );
			public static mDesign ClipPanel = new mDesign( "Panel" , new Vector3( 0f , 1f , 0f ) , new Vector3( 280f , 128f , 1f ) , mDesign.PositionType.RELATIVE );
			public static Vector3 Scale = new Vector3( 0.9f , 0.9f , 1f );
			public static string LightIcon = "Frame07Light";			
		}
		/// <summary>
		/// Widest fusion slot. Its clip of 640 is 120 narrower than the 760 sprite, twice the 60
		/// margin of FusionBase and FusionTuner, while the 32 height margin is kept.
		/// </summary>
		public static class FusionMaterial {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame07" , "MainAtlas" , new Vector3( 0f , -5f , -15f ) , new Vector3( 760f , 160f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "FusionMaterialIcon" , "MainAtlas" , new Vector3( 0f , -2f , -16f ) , new Vector3( 108f , 108f , 1f ) , mLayout.color( ColorSet.Mono.a , 0.5f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Panel = new mDesign( "Panel" , Vector3.zero , mDesign.PositionType.RELATIVE );
			public static mDesign ClipPanel = new mDesign( "Panel" , new Vector3( 0f , 1f , 0f ) , new Vector3( 640f , 128f , 1f ) , mDesign.PositionType.RELATIVE );
			public static Vector3 Scale = new Vector3( 2f , 2f , 1f );
			public static string LightIcon = "Frame07Light";
		}
		/// <summary>
		/// Reuses FusionMaterial's 760 by 160 sprite but puts a MainFont label in the third slot.
		/// The label is 1000 wide with a 56 font and no overflow argument, and it is coloured
		/// through mLayout.color(Mono.a, 0.5f).
		/// </summary>
		public static class RandomMatching {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame07" , "MainAtlas" , new Vector3( 0f , -5f , -15f ) , new Vector3( 760f , 160f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , -2f , -55f ) , new Vector3( 1000f , 108f , 1f ) , new mFont( 56 ) , mLayout.color( ColorSet.Mono.a , 0.5f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static string LightIcon = "Frame07Light";
		}
		/// <summary>
		/// Both the sprite and the clip panel sit at y -5. The clip area of 345 by 110 is 65
		/// smaller on each axis than the 410 by 175 sprite. A 156 square Icon is placed at x -155.
		/// </summary>
		public static class FullSizeBig {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , -5f , -15f ) , new Vector3( 410f , 175f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 45f , -10f , -55f ) , new Vector3( 240f , 150f , 1f ) , new mFont( 36 ) , ColorSet.Mono.a, UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Panel = new mDesign( "Panel" , Vector3.zero , mDesign.PositionType.RELATIVE );
			public static mDesign ClipPanel = new mDesign( "Panel" , new Vector3( 0f , -5f , 0f ) , new Vector3( 345f , 110f , 1f ) , mDesign.PositionType.RELATIVE );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -155f , 0f , -16f ) , new Vector3( 156f , 156f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03";
		}
		/// <summary>
		/// A long 790 by 125 Frame03 bar whose label spans the full 790 width. Like FullSizeBig,
		/// its LightIcon repeats the sprite name Frame03 with no Light suffix.
		/// </summary>
		public static class FullSizeSmall {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , -5f , -15f ) , new Vector3( 790f , 125f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , -5f , -55f ) , new Vector3( 790f , 108f , 1f ) , new mFont( 42 ) , mLayout.color( ColorSet.Mono.a , 0.5f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static string LightIcon = "Frame03";
		}	
		/// <summary>
		/// The sprite sits at z -5 rather than the usual -15. The clip of 229 by 219 is 61 smaller
		/// each way than the 290 by 280 sprite, and it is offset 1 right. The third argument reuses
		/// FusionBase's FusionBaseIcon sprite.
		/// </summary>
		public static class MatchingMulti {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , -5f , -5f ) , new Vector3( 290f , 280f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "FusionBaseIcon" , "MainAtlas" , new Vector3( 0f , -2f , -16f ) , new Vector3( 108f , 108f , 1f ) , mLayout.color( ColorSet.Mono.a , 0.5f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Panel = new mDesign( "Panel" , Vector3.zero , mDesign.PositionType.RELATIVE );
			public static mDesign ClipPanel = new mDesign( "Panel" , new Vector3( 1f , -5f , 0f ) , new Vector3( 229f , 219f , 1f ) , mDesign.PositionType.RELATIVE );
			public static Vector3 Scale = new Vector3( 2f , 2f , 1f );
			/// <summary>
			/// The two 60-tall translucent bars use Top and Bottom pivots at y 105 and -117, so
			/// their anchored edges mark the top and bottom strips of the slot.
			/// </summary>
			public static mDesign UpBG = new mDesign( "Plane" , "MainAtlas" , new Vector3( 0f , 105f , -38f ) , new Vector3( 300f , 60f , 1f ) , mLayout.color( ColorSet.Mono.black , 0.75f ) , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE );
			public static mDesign BottomBG = new mDesign( "Plane" , "MainAtlas" , new Vector3( 0f , -117f , -38f ) , new Vector3( 300f , 60f , 1f ) , mLayout.color( ColorSet.Mono.black , 0.75f ) , UIWidget.Pivot.Bottom , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// Uses the mDesign overload with no atlas. AnimationPos keeps its y and z but lies 190
			/// to the right (90 to 280). AnimationTime is 500, the same as MatchingSingle.
			/// </summary>
			public static mDesign MusicThumb = new mDesign( "replace" , new Vector3( 90f , 0f , -37f ) , new Vector3( 188f , 300f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static Vector3 AnimationPos = new Vector3( 280f , 0f , -37f );
			public static int AnimationTime = 500;
			public static mDesign Label = new mDesign( "replace" , "MainFont" , new Vector3( 0f , -108f , -60f ) , new Vector3( 400f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.f , UIWidget.Pivot.Bottom , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// The status text is anchored by its bottom edge at y 52 and is 50 narrower than the
			/// 400 wide Label below it.
			/// </summary>
			public static mDesign Status = new mDesign( "replace" , "MainFont" , new Vector3( 0f , 52f , -60f ) , new Vector3( 350f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.f , UIWidget.Pivot.Bottom , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// The four status colours each pass a different ColorSet hue with the same 0.75f
			/// second argument. MatchingSingle repeats them in its own separate fields, so changing
			/// one set leaves the other unchanged.
			/// </summary>
			public static Color StatusConnecting = mLayout.color( ColorSet.Yellow.b , 0.75f );
			public static Color StatusConnected = mLayout.color( ColorSet.Green.b , 0.75f );
			public static Color StatusDisable = mLayout.color( ColorSet.Red.b , 0.75f );
			public static Color StatusYou = mLayout.color( ColorSet.Blue.b , 0.75f );
			public static string LightIcon = "Frame03Light";
		}
		/// <summary>
		/// The single-player version of MatchingMulti: the sprite widens from 290 to 780, the clip
		/// widens from 229 to 720, and the bars widen from 300 to 750. Heights and z values are
		/// unchanged.
		/// </summary>
		public static class MatchingSingle {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , -5f , -5f ) , new Vector3( 780f , 280f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "FusionBaseIcon" , "MainAtlas" , new Vector3( 0f , -2f , -16f ) , new Vector3( 108f , 108f , 1f ) , mLayout.color( ColorSet.Mono.a , 0.5f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Panel = new mDesign( "Panel" , Vector3.zero , mDesign.PositionType.RELATIVE );
			public static mDesign ClipPanel = new mDesign( "Panel" , new Vector3( 1f , -5f , 0f ) , new Vector3( 720f , 219f , 1f ) , mDesign.PositionType.RELATIVE );
			public static Vector3 Scale = new Vector3( 2f , 2f , 1f );
			public static mDesign UpBG = new mDesign( "Plane" , "MainAtlas" , new Vector3( 0f , 105f , -38f ) , new Vector3( 750f , 60f , 1f ) , mLayout.color( ColorSet.Mono.black , 0.75f ) , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE );
			public static mDesign BottomBG = new mDesign( "Plane" , "MainAtlas" , new Vector3( 0f , -117f , -38f ) , new Vector3( 750f , 60f , 1f ) , mLayout.color( ColorSet.Mono.black , 0.75f ) , UIWidget.Pivot.Bottom , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// The thumbnail moves to x -280, and AnimationPos lies 175 further left at -455, the
			/// opposite direction from MatchingMulti's shift of 190 to the right.
			/// </summary>
			public static mDesign MusicThumb = new mDesign( "replace" , new Vector3( -280f , 0f , -37f ) , new Vector3( 188f , 300f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static Vector3 AnimationPos = new Vector3( -455f , 0f , -37f );
			public static int AnimationTime = 500;
			/// <summary>
			/// The label and status use BottomRight and BottomLeft pivots at +315 and -315 with
			/// 1200 wide boxes, so the text grows inward from opposite sides.
			/// </summary>
			public static mDesign Label = new mDesign( "replace" , "MainFont" , new Vector3( 315f , -108f , -60f ) , new Vector3( 1200f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.f , UIWidget.Pivot.BottomRight , mDesign.PositionType.RELATIVE );
			public static mDesign Status = new mDesign( "replace" , "MainFont" , new Vector3( -315f , 52f , -60f ) , new Vector3( 1200f , 42f , 1f ) , new mFont( 42 ) , ColorSet.Mono.f , UIWidget.Pivot.BottomLeft , mDesign.PositionType.RELATIVE );
			public static Color StatusConnecting = mLayout.color( ColorSet.Yellow.b , 0.75f );
			public static Color StatusConnected = mLayout.color( ColorSet.Green.b , 0.75f );
			public static Color StatusDisable = mLayout.color( ColorSet.Red.b , 0.75f );
			public static Color StatusYou = mLayout.color( ColorSet.Blue.b , 0.75f );
			public static string LightIcon = "Frame03Light";
		}
		public static class FriendCode {
			/// <summary>
			/// A 380 by 150 Frame03 button with a centred 56 font label using ResizeFreely. Title
			/// sits at the upper left (-150, 47), anchored by its left edge, with a 3 by 3 outline.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 380f , 150f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , -4f , -55f ) , new Vector3( 350f , 150f , 1f ) , new mFont( 56 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.a , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Title = new mDesign( "replace" , "MainFont" , new Vector3( -150f , 47f , -55f ) , new Vector3( 250f , 39f , 1f ) , new mFont( 39 , UILabel.Effect.Outline ,  ColorSet.Mono.black , new Vector2( 3f , 3f ) ) , ColorSet.Mono.f , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
		}
		public static class Bet {
			/// <summary>
			/// The sprite uses a Top pivot, so its 365 height hangs downward from the origin. The
			/// heading is anchored bottom-left at (-145, -90) with an Outline8 effect.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 380f , 365f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -145f , -90f , -56f ) , new Vector3( 350f , 100f , 1f ) , new mFont( 42 , UILabel.Effect.Outline8 , ColorSet.Mono.black , new Vector2( 3f , 3f ) ) , ColorSet.Mono.f , UIWidget.Pivot.BottomLeft , mDesign.PositionType.RELATIVE ) );
			/// <summary>
			/// In the bet row, the background is at y -140, the Gold icon at -143 and the
			/// right-anchored number at -146. The get row below repeats this at -282, -284 and
			/// -288.
			/// </summary>
			public static mDesign BetGold = new mDesign( "replace" , "MainFont" , new Vector3( 132f , -146f , -56f ) , new Vector3( 350f , 100f , 1f ) , new mFont( 56 ) , ColorSet.Mono.f , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static mDesign BetBG = new mDesign( "Frame01" , "MainAtlas" , new Vector3( 0f , -140f , -16f ) , new Vector3( 300f , 80f , 1f ) , ColorSet.Mono.b , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign BetIcon = new mDesign( "Gold" , "MainAtlas" , new Vector3( -105f , -143f , -17f ) , new Vector3( 72f , 72f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );

			public static mDesign GetGold = new mDesign( "replace" , "MainFont" , new Vector3( 132f , -288f , -56f ) , new Vector3( 350f , 100f , 1f ) , new mFont( 56 ) , ColorSet.Mono.f , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// The get row's background uses ColorSet.Yellow.a, where BetBG uses ColorSet.Mono.b.
			/// </summary>
			public static mDesign GetBG = new mDesign( "Frame01" , "MainAtlas" , new Vector3( 0f , -282f , -16f ) , new Vector3( 300f , 80f , 1f ) , ColorSet.Yellow.a  , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign GetGoldTitle = new mDesign( "replace" , "MainFont" , new Vector3( -145f , -235f , -56f ) , new Vector3( 350f , 100f , 1f ) , new mFont( 42 , UILabel.Effect.Outline8 , ColorSet.Mono.black , new Vector2( 3f , 3f ) ) , ColorSet.Mono.f , UIWidget.Pivot.BottomLeft , mDesign.PositionType.RELATIVE );
			public static mDesign GetIcon = new mDesign( "Gold" , "MainAtlas" , new Vector3( -105f , -284f , -17f ) , new Vector3( 72f , 72f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			
			/// <summary>
			/// A centred plane at y -182 that is 310 tall spans y -337 to -27. That covers both the
			/// bet background (-180 to -100) and the get background (-322 to -242). Its z of -65,
			/// and the text's -70, are more negative than every gold element.
			/// </summary>
			public static mDesign DisablePlane = new mDesign( "Plane" , "MainAtlas" , new Vector3( 0f , -182f , -65f ) , new Vector3( 328f , 310f , 1f ) , mLayout.color( ColorSet.Mono.black , 0.85f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign DisableText = new mDesign( "replace" , "MainFont" , new Vector3( 0f , -182f , -70f ) , new Vector3( 250f , 300f , 1f ) , new mFont( 56 ) , ColorSet.Mono.f  , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
		}
		public static class Movie {
			/// <summary>
			/// The third design is the PlayStart sprite, not a label. With the sprite 240 tall on a
			/// Top pivot, its centre is at y -120, the same y as this 150 square sprite.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 380f , 240f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE ) , new mDesign( "PlayStart" , "MainAtlas" , new Vector3( 0f , -120f , -35f ) , new Vector3( 150f , 150f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			/// <summary>
			/// Uses the mDesign overload with no atlas. Top-anchored at y -30 and 180 tall, it
			/// spans -30 to -210, so its middle is also at -120.
			/// </summary>
			public static mDesign Thumb = new mDesign( "replace" , new Vector3( 0f , -30f , -25f ) , new Vector3( 320f , 180f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// Unity Rect takes x, y, width and height. Here y 0.125 plus height 0.875 reaches 1,
			/// and the rect covers the full width.
			/// </summary>
			public static Rect ThumbRect = new Rect( 0f , 0.125f , 1f , 0.875f );
			public static string LightIcon = "Frame03Light";
		}
		/// <summary>
		/// Info, Shop and Ranking share the label at (-85,-66) anchored on its left edge and the
		/// icon at (-120,-39) with a Top pivot. They differ mainly in sprite height: 125, 210 and
		/// 370.
		/// </summary>
		public static class Info {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 380f , 125f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -85f , -66f , -55f ) , new Vector3( 400f , 36f , 1f ) , new mFont( 36 ) , ColorSet.Mono.a , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -120f , -39f , -16f ) , new Vector3( 45f , 45f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
		}
		public static class Shop {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 380f , 210f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -85f , -66f , -55f ) , new Vector3( 400f , 36f , 1f ) , new mFont( 36 ) , ColorSet.Mono.a , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "PlayIcon" , "MainAtlas" , new Vector3( -120f , -39f , -16f ) , new Vector3( 45f , 45f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// Top-anchored at y -98 and 70 tall, the thumbnail spans -98 to -168, inside the 210
			/// tall Shop sprite.
			/// </summary>
			public static mDesign Thumb = new mDesign( "replace" , new Vector3( 0f , -98f , -25f ) , new Vector3( 280f , 70f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
		}
		public static class UserButton {
			/// <summary>
			/// The name label is anchored top-right at (145,-45). NameRev is anchored bottom-left
			/// at (-145,-165), and the two character positions are mirrored on x (-90 and 90).
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 380f , 200f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 145f , -45f , -56f ) , new Vector3( 300f , 100f , 1f ) , new mFont( 45 , UILabel.Effect.Outline8 , ColorSet.Mono.black , new Vector2( 4f , 4f ) ) , ColorSet.Mono.f , UIWidget.Pivot.TopRight , mDesign.PositionType.RELATIVE ) );
			public static mDesign NameRev = new mDesign( "replace" , "MainFont" , new Vector3( -145f , -165f , -56f ) , new Vector3( 350f , 100f , 1f ) , new mFont( 45 , UILabel.Effect.Outline8 , ColorSet.Mono.black , new Vector2( 4f , 4f ) ) , ColorSet.Mono.f , UIWidget.Pivot.BottomLeft , mDesign.PositionType.RELATIVE );
			public static Vector3 CharaPosition = new Vector3( -90f , -100f , 0f );
			public static Vector3 CharaPositionRev = new Vector3( 90f , -100f , 0f );
			/// <summary>
			/// A NumFont label centred at y -193 with a 56 font and Outline8 at 4 by 4, the same
			/// outline distance as the two name labels.
			/// </summary>
			public static mDesign VS = new mDesign( "replace" , "NumFont" , new Vector3( 0f , -193f , -60f ) , new Vector3( 300f , 100f , 1f ) , new mFont( 56 , UILabel.Effect.Outline8 ,  ColorSet.Mono.black , new Vector2( 4f , 4f ) ) , ColorSet.Mono.f , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
		}
		public static class Ranking {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 380f , 370f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -85f , -66f , -55f ) , new Vector3( 200f , 36f , 1f ) , new mFont( 36 ) , ColorSet.Mono.a , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "PlayIcon" , "MainAtlas" , new Vector3( -120f , -39f , -16f ) , new Vector3( 45f , 45f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE );
			public static mDesign Title = new mDesign( "replace" , "MainFont" , new Vector3( -150f , 0f , -55f ) , new Vector3( 190f , 36f , 1f ) , new mFont( 36 , UILabel.Effect.Outline ,  ColorSet.Mono.black , new Vector2( 2f , 2f ) , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.f , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// A right-anchored 80 by 5 Plane at x 160. Tower uses the same position with a 120
			/// wide line.
			/// </summary>
			public static mDesign Line = new mDesign( "Plane" , "MainAtlas" , new Vector3( 160f , 5f , -16f ) , new Vector3( 80f , 5f , 1f ) , ColorSet.Mono.b , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
			public static class Point {
				/// <summary>
				/// Subject is left-anchored at x 103 and the number is right-anchored at x 88,
				/// leaving a 15 unit gap between them.
				/// </summary>
				public static mDesign Subject = new mDesign( "replace" , "MainFont" , new Vector3( 103f , -172f , -55f ) , new Vector3( 100f , 32f , 1f ) , new mFont(  32 , UILabel.Effect.Outline ,  ColorSet.Mono.black , new Vector2( 2f , 2f ) , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.f , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE );
				public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( 88f , -167f , -60f ) , new Vector3( 230f , 56f , 1f ) , new mFont( 56 , UILabel.Effect.Outline8 , ColorSet.Mono.black , new Vector2( 3f , 3f ) , UILabel.Overflow.ResizeFreely ) , mLayout.color() , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			}
			public static class Rank {
				/// <summary>
				/// The same layout at a larger scale: Subject starts at x 95 and the 110 font
				/// number ends at x 75, a 20 unit gap.
				/// </summary>
				public static mDesign Subject = new mDesign( "replace" , "MainFont" , new Vector3( 95f , -310f , -55f ) , new Vector3( 100f , 52f , 1f ) , new mFont( 52 , UILabel.Effect.Outline ,  ColorSet.Mono.black , new Vector2( 3f , 3f ) , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.f , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE );
				public static mDesign Point = new mDesign( "replace" , "NumFont" , new Vector3( 75f , -306f , -60f ) , new Vector3( 220f , 110f , 1f ) , new mFont( 110 , UILabel.Effect.Outline8 , ColorSet.Mono.black , new Vector2( 6f , 6f ) , UILabel.Overflow.ResizeFreely ) , mLayout.color() , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );

				/// <summary>
				/// The English positions swap sides. The subject moves to -145 on the left, and the
				/// number's right edge moves out to 152.
				/// </summary>
				public static Vector3 EnglishSubject = new Vector3( -145f , -310f , -55f );
				public static Vector3 EnglishPoint = new Vector3( 152f , -306f , -60f );
			}
		}
		public static class Tower {
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 380f , 330f , 1f ) , mLayout.color() , UIWidget.Pivot.Top , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -145f , -66f , -55f ) , new Vector3( 500f , 36f , 1f ) , new mFont( 36 ) , ColorSet.Mono.a , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE ) );
			public static mDesign Line = new mDesign( "Plane" , "MainAtlas" , new Vector3( 160f , 5f , -16f ) , new Vector3( 120f , 5f , 1f ) , ColorSet.Mono.b , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// A right-anchored NumFont number at (145,-270) that is 250 wide with a 64 font and
			/// Outline8 at 4 by 4.
			/// </summary>
			public static mDesign Subject = new mDesign( "replace" , "NumFont" , new Vector3( 145f , -270f , -60f ) , new Vector3( 250f , 64f , 1f ) , new mFont( 64 , UILabel.Effect.Outline8, ColorSet.Mono.black , new Vector2( 4f , 4f ) , UILabel.Overflow.ResizeFreely ) , mLayout.color() , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
			public static class Point {
				public static mDesign Subject = new mDesign( "replace" , "MainFont" , new Vector3( 40f , -183f , -55f ) , new Vector3( 200f , 64f , 1f ) , new mFont(  64 , UILabel.Effect.Outline ,  ColorSet.Mono.black , new Vector2( 2f , 2f ) , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.f , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE );
				/// <summary>
				/// Unlike the other point labels, this one is centred rather than right-anchored,
				/// at x -70 and 240 wide with a 120 font.
				/// </summary>
				public static mDesign Label = new mDesign( "replace" , "NumFont" , new Vector3( -70f , -180f , -60f ) , new Vector3( 240f , 120f , 1f ) , new mFont( 120 , UILabel.Effect.Outline8 , ColorSet.Mono.black , new Vector2( 3f , 3f ) , UILabel.Overflow.ResizeFreely ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			}
			/// <summary>
			/// Holds the same values as Ranking.Rank, but in separate fields, so changing one
			/// class's positions does not move the other's.
			/// </summary>
			public static class Rank {
				public static mDesign Subject = new mDesign( "replace" , "MainFont" , new Vector3( 95f , -310f , -55f ) , new Vector3( 100f , 52f , 1f ) , new mFont( 52 , UILabel.Effect.Outline ,  ColorSet.Mono.black , new Vector2( 3f , 3f ) , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.f , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE );
				public static mDesign Point = new mDesign( "replace" , "NumFont" , new Vector3( 75f , -306f , -60f ) , new Vector3( 220f , 110f , 1f ) , new mFont( 110 , UILabel.Effect.Outline8 , ColorSet.Mono.black , new Vector2( 6f , 6f ) , UILabel.Overflow.ResizeFreely ) , mLayout.color() , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );

				public static Vector3 EnglishSubject = new Vector3( -145f , -310f , -55f );
				public static Vector3 EnglishPoint = new Vector3( 152f , -306f , -60f );
			}
		}
		public static class SlideWindow {
			public static mDesign Panel = new mDesign( "SlideWindowPanel" , Vector3.zero , mDesign.PositionType.RELATIVE );
			/// <summary>
			/// The 720 wide sprite reaches x ±360. The left-anchored label starts at -230, the icon
			/// is at -280, and the right-anchored Point in NumFont ends at 300.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame03" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 720f , 150f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( -230f , 0f , -55f ) , new Vector3( 460f , 42f , 0f ) , new mFont( 42 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.a , UIWidget.Pivot.Left , mDesign.PositionType.RELATIVE ) );
			public static mDesign Icon = new mDesign( "replace" , "MainAtlas" , new Vector3( -280f , 0f , -21f ) , new Vector3( 64f , 64f , 1f ) , ColorSet.Mono.a , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE );
			public static mDesign Point = new mDesign( "replace" , "NumFont" , new Vector3( 300f , -6f , -60f ) , new Vector3( 300f , 42f , 0f ) , new mFont( 42 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.a , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE );
			public static string LightIcon = "Frame03Light";
		}
		public static class TakeOver {
			/// <summary>
			/// The sprite comes from TitleAtlas, 200 square. The label box is 140 square and uses
			/// ShrinkContent, which in NGUI scales text down to fit the box instead of resizing it.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Button" , "TitleAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 200f , 200f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , 0f , -55f ) , new Vector3( 140f , 140f , 1f ) , new mFont( 36 , UILabel.Overflow.ShrinkContent ) , ColorSet.Mono.a , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static string LightIcon = "ButtonLight";
		}
		public static class MapSeek {
			/// <summary>
			/// The third design is a NextIcon sprite at x -160, not text. The label is a separate
			/// right-anchored design ending at x 160, in the Mono.f colour. LightIcon repeats the
			/// sprite name Frame04.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Frame04" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 800f , 100f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "NextIcon" , "MainAtlas" , new Vector3( -160f , 0f , -35f ) , new Vector3( 64f , 64f , 1f ) , ColorSet.Mono.f , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static mDesign Label = new mDesign( "replace" , "MainFont" , new Vector3( 160f , -6f , -60f ) , new Vector3( 300f , 42f , 0f ) , new mFont( 42 , UILabel.Overflow.ResizeFreely )  , ColorSet.Mono.f , UIWidget.Pivot.Right , mDesign.PositionType.RELATIVE);
			public static string LightIcon = "Frame04";
		}
		public static class Arrow {
			/// <summary>
			/// The only mButton here built from just two designs, a root and a 64 square Triangle
			/// sprite tinted through mLayout.color(0.75f). Its LightIcon is the sprite name itself.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "MenuButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "Triangle" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 64f , 64f , 1f ) , mLayout.color( 0.75f ) , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static string LightIcon = "Triangle";
		}
		public static class SortButton {
			/// <summary>
			/// Uses a SortButton root name with Menu's MenuFrame02 sprite at 180 by 88. The centred
			/// label box is 220 wide, wider than the sprite, with ResizeFreely overflow.
			/// </summary>
			public static mButton Button = new mButton( ColorSet.Blue.c , new mDesign( "SortButton" , Vector3.zero , mDesign.PositionType.RELATIVE ) , new mDesign( "MenuFrame02" , "MainAtlas" , new Vector3( 0f , 0f , -15f ) , new Vector3( 180f , 88f , 1f ) , mLayout.color() , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , -3f , -55f ) , new Vector3( 220f , 36f , 1f ) , new mFont( 36 , UILabel.Overflow.ResizeFreely ) , ColorSet.Mono.e , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
			public static string LightIcon = "MenuFrame02Light";
		}
		public static class Batch {
			/// <summary>
			/// This mButton is stored in a field named Design, not Button. Its root sits at (35,35)
			/// rather than zero, its 72 square BatchFrame is tinted ColorSet.Red.a at z -30, and
			/// the label is 72 by 36.
			/// </summary>
			public static mButton Design = new mButton( ColorSet.Blue.c , new mDesign( "Batch" , new Vector3( 35f , 35f , 0f ) , mDesign.PositionType.RELATIVE ) , new mDesign( "BatchFrame" , "MainAtlas" , new Vector3( 0f , 0f , -30f ) , new Vector3( 72f , 72f , 1f ) , ColorSet.Red.a , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) , new mDesign( "replace" , "MainFont" , new Vector3( 0f , -2f , -55f ) , new Vector3( 72f , 36f , 0f ) , new mFont( 36 ) , ColorSet.Mono.f , UIWidget.Pivot.Center , mDesign.PositionType.RELATIVE ) );
		}
	}
}
