/*
 * Builds one tappable info box for an artist entry and forwards taps to a target object by message
 * name. A static Initialize overload creates the GameObject, copies its arguments into fields and
 * calls setFrame. setFrame looks up the artist by the data key and lays out the frame, labels,
 * icon and three highlight effects, either on pooled widgets or on newly made ones. Update then
 * polls the shared image cache until the icon arrives. OnDestroy returns pooled widgets, and send
 * and sendLong pass the data string to the target.
 */
using UnityEngine;
 
/// <summary>
///  I N F O R M A T I O N B O X  M O D U L E 
/// </summary>
/// <remarks>
/// ボックスを作成します.
/// </remarks>
public class ArtistBoxModule : ItemModule {
	/// <summary>
	/// 描画方法
	/// </summary>
	public Mode mode 			= Mode.Shop;
 
	/// <summary>
	/// オブジェクトプールを使用
	/// </summary>
	public bool isUsePool		= false;
	
	/// <summary>
	/// プールするデータ
	/// </summary>
	protected BoxPoolStructure pool;
	
	/// <summary>
	/// データ
	/// </summary>
	protected string data		= null;
	
	/// <summary>
	/// Stays at its default until setFrame finds data in Setting.Artist.Data, and Update skips
	/// while its ID is null or empty.
	/// </summary>
	protected FixedSetting.Artist	artist		= default( FixedSetting.Artist );
	
	protected Color					color		= default( Color );
	
	/// <summary>
	/// Icon texture made by setFrame, showing the alternative Chara image until Update swaps in the
	/// loaded one.
	/// </summary>
	protected UITexture				texture		= null;
	
	/// <summary>
	/// Order value used to build the object name in setFrame.
	/// </summary>
	protected int					num			= 0;
	/// <summary>
	/// Stays null when setFrame returns early, which makes clickDown and clickUp do nothing.
	/// </summary>
	protected UISprite				clickFrame	= null;
 
	/// <summary>
	/// Starts true so Update stays idle; setFrame sets it false once it has queued the icon load.
	/// </summary>
	protected bool					isLoaded	= true;
 
//================================================================================
// O V E R R I D E
//================================================================================
#region OVERRIDE
	public override void send() {
		if( !enabled ) {
			return;
		}
 
		// A box built by the six-argument Initialize has no target or function name, so taps are
		// ignored.
		if( target == null || functionName == null ) {
			return;
		}
		
		// Uses Unity's default SendMessage options, so a target with no matching method logs an
		// error.
		target.SendMessage( functionName, data );
		
		base.send();
	}
 
	public override void sendLong() {
		if( !enabled ) {
			return;
		}
 
		if( target == null || functionName == null ) {
			return;
		}
		
		// Appends "_long" to the function name, so "onSelect" becomes "onSelect_long".
		// DontRequireReceiver lets a target without that method ignore it silently.
		target.SendMessage( functionName + "_long", data, SendMessageOptions.DontRequireReceiver );
	}
	
	public override void clickDown() {
		if( !enabled ) {
			return;
		}
 
		if( clickFrame == null ) {
			return;
		}
		// Plays the touch highlight prepared in setFrame, whose sprite setFrame left fully
		// transparent.
		touchFG.Play( 1000L, touchFG.effect, EffectController.EffectOption.Disable );
	}
	
	public override void clickUp() {
		if( !enabled ) {
			return;
		}
 
		if( clickFrame == null ) {
			return;
		}
	}
 
	public override void clickExec() {
		send();
	}
	
	#endregion
//================================================================================
// P U B L I C
//================================================================================
	#region PUBLIC
	public static ArtistBoxModule Initialize( int num, GameObject target, string functionID, Mode mode, string data, Color color, UnityEngine.Transform transform, Vector3 position, bool isUsePool ) {
		GameObject		gameObject	= new GameObject();
		ArtistBoxModule	script		= gameObject.AddComponent( typeof( ArtistBoxModule ) ) as ArtistBoxModule;
		
		script.num					= num;
		script.mode 				= mode;
		script.target				= target;
		script.functionName			= functionID;
		script.isUsePool 			= isUsePool;
		script.data					= data;
		script.parent				= transform;
		script.color				= color;
		script.position				= position;
		
		script.setFrame();
		
		return script;
	}
 
	public static ArtistBoxModule Initialize( int num, GameObject target, string functionID, Mode mode, string data, Color color, UnityEngine.Transform transform, Vector3 position ) {
		// Pools widgets only outside the game, taking the choice from mResource.Mode.inGame.
		return Initialize( num, target, functionID, mode, data, color, transform, position, !mResource.Mode.inGame );
	}
 
	public static ArtistBoxModule Initialize( int num, Mode mode, string data, Color color, UnityEngine.Transform transform, Vector3 position ) {
		// Builds a display-only box. With no target, setFrame disables any collider and send
		// returns early.
		return Initialize( num, null, null, mode, data, color, transform, position );
	}
	#endregion
 
//================================================================================
// P R I V A T E 
//================================================================================
	#region PRIVATE
	protected override void setFrame() {
		// An unknown key leaves the box empty and isLoaded true, so Update never polls.
		if( !Setting.Artist.Data.ContainsKey( data ) ) {
			return;
		}
		// Pool使用
		if( isUsePool ) {
			// The pooled branch reuses widgets from a dequeued BoxPoolStructure and parents them
			// to pool.root. The else branch creates the same widgets under this transform, so a
			// layout change must be made in both branches.
			pool = BoxObjectDequeue();
			
			artist	= Setting.Artist.Data[ data ];
			
			// 親付け
			mLayout.setObject( gameObject, Setting.InfomationBox.Design.clone.@set( string.Empty + ( 9999 - num ) + "_" + artist.ID ).@set( position ).@set( parent ) );
			
			// Runs after setObject, so the pool attaches to a transform that is already named,
			// positioned and parented.
			BoxPoolStart( pool, transform );
 
			// レイアウト
			mLayout.setSprite( pool.dummy, Setting.InfomationBox.Dummy.clone.@set( pool.root.transform ).@set( UIBasicSprite.Type.Simple ) );
			mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.frame, Setting.InfomationBox.Background.clone.@set( pool.root.transform ) ) );
			mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.fore, Setting.InfomationBox.Foreground.clone.@set( pool.root.transform ) ) );
			// Shows the alternative Chara image first. The LoadImage added next fetches the real
			// icon, and Update swaps it in.
			texture	= mLayout.setTexture( pool.image, Setting.InfomationBox.Artist.Icon.clone.@set( mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) ).@set( pool.root.transform ) );
			isLoaded = false;
			gameObject.AddComponent<LoadImage>().init( artist.ID, LoadImage.getURL( LoadImage.Type.TwitterIcon ), artist.image, artist.ID, Setting.InfomationBox.Artist.Icon.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ), false );
			clickFrame	= mLayout.setSprite( pool.click, Setting.InfomationBox.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( pool.root.transform ).@set(0) );
			mLayout.setLabelWidth( 1f, Setting.InfomationBox.Artist.Title, mLayout.setLabel( pool.label, Setting.InfomationBox.Artist.Title.clone.@set( artist.text.name ).@set( pool.root.transform ) ) );
			mLayout.setLabelWidth( 1f, Setting.InfomationBox.Artist.Label, mLayout.setLabel( pool.val, Setting.InfomationBox.Artist.Label.clone.@set( artist.text.text ).@set( pool.root.transform ) ) );
			mLayout.setSprite( pool.line, Setting.InfomationBox.Line.clone.@set( UIBasicSprite.Type.Tiled ).@set( pool.root.transform ) );
			
			// エフェクト
			effectFGSprite		= mLayout.setSprite( pool.effectFG, Setting.InfomationBox.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( pool.root.transform ).@set( false ) );
			appearFGSprite		= mLayout.setSprite( pool.appearFG, Setting.InfomationBox.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( pool.root.transform ).@set( false ).@set( Setting.Common.Effect.TouchEffectMax ) );
			touchFGSprite		= mLayout.setSprite( pool.touchFG, Setting.InfomationBox.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( pool.root.transform ).@set( false ) );
			
			// Raises the effect and appear sprites one step and the touch sprite two steps, so the
			// touch highlight draws above the other two.
			effectFGSprite.depth++;
			appearFGSprite.depth++;
			touchFGSprite.depth+=2;
			
			// Each effect is prewarmed under a name made from the artist ID and a suffix, for
			// example "a1LightEffectTouch".
			effectFG		= EffectController<Flash>.Prewarm( effectFGSprite.gameObject, artist.ID + "LightEffectFG", new Flash( effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT ) );
			appearFG		= EffectController<Lighting>.Prewarm( appearFGSprite.gameObject, artist.ID + "LightEffectAppear", new Lighting( appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT ) );
			touchFG			= EffectController<TouchAppear>.Prewarm( touchFGSprite.gameObject, artist.ID + "LightEffectTouch", new TouchAppear( touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT ) );
			// Starts the touch highlight at its start region and alpha 0, so it stays hidden until
			// clickDown plays it.
			touchFGSprite.drawRegion	= TouchAppear.Start;
			touchFGSprite.alpha			= 0f;
		} else {
			artist	= Setting.Artist.Data[ data ];
			
			// 親付け
			mLayout.setObject( gameObject, Setting.InfomationBox.Design.clone.@set( string.Empty + ( 9999 - num ) + "_" + artist.ID ).@set( position ).@set( parent ) );
			
			// レイアウト
			mLayout.setSprite( Setting.InfomationBox.Dummy.clone.@set( transform ).@set( UIBasicSprite.Type.Simple ) );
			mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.InfomationBox.Background.clone.@set( transform ) ) );
			mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.InfomationBox.Foreground.clone.@set( transform ) ) );
			texture	= mLayout.setTexture( Setting.InfomationBox.Artist.Icon.clone.@set( mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) ).@set( transform ) );
			isLoaded = false;
			gameObject.AddComponent<LoadImage>().init( artist.ID, LoadImage.getURL( LoadImage.Type.TwitterIcon ), artist.image, artist.ID, Setting.InfomationBox.Artist.Icon.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ), false );
			clickFrame	= mLayout.setSprite( Setting.InfomationBox.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( transform ).@set(0) );
			mLayout.setLabelWidth( 1f, Setting.InfomationBox.Artist.Title, mLayout.setLabel( Setting.InfomationBox.Artist.Title.clone.@set( artist.text.name ).@set( transform ) ) );
			mLayout.setLabelWidth( 1f, Setting.InfomationBox.Artist.Label, mLayout.setLabel( Setting.InfomationBox.Artist.Label.clone.@set( artist.text.text ).@set( transform ) ) );
			mLayout.setSprite( Setting.InfomationBox.Line.clone.@set( UIBasicSprite.Type.Tiled ).@set( transform ) );
			
			// エフェクト
			effectFGSprite		= mLayout.setSprite( Setting.InfomationBox.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( transform ).@set( false ) );
			appearFGSprite		= mLayout.setSprite( Setting.InfomationBox.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( transform ).@set( false ).@set( Setting.Common.Effect.TouchEffectMax ) );
			touchFGSprite		= mLayout.setSprite( Setting.InfomationBox.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( transform ).@set( false ) );
			
			effectFGSprite.depth++;
			appearFGSprite.depth++;
			touchFGSprite.depth+=2;
			
			effectFG		= EffectController<Flash>.Prewarm( effectFGSprite.gameObject, artist.ID + "LightEffectFG", new Flash( effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT ) );
			appearFG		= EffectController<Lighting>.Prewarm( appearFGSprite.gameObject, artist.ID + "LightEffectAppear", new Lighting( appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT ) );
			touchFG			= EffectController<TouchAppear>.Prewarm( touchFGSprite.gameObject, artist.ID + "LightEffectTouch", new TouchAppear( touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT ) );
			touchFGSprite.drawRegion	= TouchAppear.Start;
			touchFGSprite.alpha			= 0f;
		}
		// A collider and keyboard navigation entry exist only when there is a target. The window
		// key manager is used when isWindow is set, and the main one otherwise.
		if( target != null ) {
			col	= mLayout.AddWidgetCollider( gameObject, Setting.InfomationBox.ColSize );
			
			if( col != null ) {
				col.enabled	= true;
			}
			
			if( isWindow ) {
				if( mResource.WinKeyManager != null ) {
					mResource.WinKeyManager.set( KeyboardManager.Group.Main, gameObject, col.size );
				}
			} else {
				if( mResource.MainKeyManager != null ) {
					mResource.MainKeyManager.set( KeyboardManager.Group.Main, gameObject, col.size );
				}
			}
		} else {
			if( col != null ) {
				// Only reached with a null target, where any existing collider is switched off so
				// the box takes no input.
				col.enabled	= false;
			}
		}
	}
	
	/// <summary>
	/// OnDestroy()
	/// </summary>
	void OnDestroy() {
		// Only pooled boxes hand their widgets back through BoxPoolEnd.
		if( !isUsePool ) {
			return;
		}
		
		BoxPoolEnd( pool );
	}
		
	void Update() {
		// Polls once per frame after setFrame. It stops as soon as mResource.Asset.images holds an
		// entry for the artist ID, and after that the texture is assigned only once.
		if( isLoaded ) {
			return;
		}
		
		if( string.IsNullOrEmpty( artist.ID ) || texture == null ) {
			return;
		}
		
		if( mResource.Asset.images.ContainsKey( artist.ID ) ) {
			isLoaded 			= true;
			texture.mainTexture	= mResource.Asset.images[ artist.ID ];
		}
	}
	#endregion
//================================================================================
// A C C E S S O R
//================================================================================
	#region ACCESSOR
	public void setDisable() {
		// Both setDisable and setHighlight turn off input. They differ only in the click frame
		// colour.
		if( col != null ) {
			col.enabled	= false;
		}
		
		clickFrame.color = Setting.InfomationBox.DisableColor;
	}
	
	public void setHighlight() {
		if( col != null ) {
			col.enabled	= false;
		}
		
		clickFrame.color = Setting.InfomationBox.HighLightColor;
	}
 
	/// <summary>
	/// Hides the base set with new so that chained calls keep the ArtistBoxModule type.
	/// </summary>
	new public ArtistBoxModule set( UIDragScrollView panel ) {
		base.set( panel );
		return this;
	}
	
	new public ArtistBoxModule set( mGestureWatcher panel ) {
		base.set( panel );
		return this;
	}
	
	#endregion

	/// <summary>
	/// Shop is the only mode, and it is the default for the mode field.
	/// </summary>
	public enum Mode {
		Shop,
	}
}
