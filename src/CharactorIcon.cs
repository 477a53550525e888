using UnityEngine;

/// <summary>
/// Menu icon for one character or slot: it builds a frame, image, level or rank labels, touch
/// effects and keyboard focus, with its look set by Type. Parts come from an icon pool when
/// isUsePool is set, or are created fresh under this transform otherwise.
/// </summary>
public class CharactorIcon : ItemModule {
	public enum Type {
		Normal,
		Select,
		ControlBar,
		None,
		Empty,
		EmptySelected,
		Disable,
		Leader,
		Support,
		SupportEmpty,
		Header,
		User,
		List,
		ScoutList,
		ListSelect,
		Icon,
		EditLeader,
		EditEmpty,
		EditDisable,
		EditSupport,
		EditSupportEmpty,
		Edit,
		SupportList,
		Game,
		Replace,
		Name,
		NameEmpty,
		Player
	}

	public Type type;
	public bool isUsePool;
	protected IconPoolStructure pool;

	public CharaData cData;
	public EquipmentData data;
	public string ID;
	public GameObject loader;

	protected Color color;
	public UISprite bg;
	public bool isDisable, isSelect;
	public UITexture texture;
	public UISprite frame;
	protected UISprite iconFrame;
	protected UISprite editFrame;
	protected UISprite icon;
	protected UILabel level;
	protected UILabel levelLabel;
	protected UILabel rank;
	public UISprite fav;

	protected GameObject option;
	protected UISprite optionBG;
	protected UILabel optionLabel;

	protected bool isLoaded = true;

	public Color Color {
		get {
			return texture.color;
		}
		set {
			texture.color = value;
		}
	}

	/// <summary>
	/// Forwards a tap to target.functionName with the equipment data, but only while enabled and
	/// wired to a receiver.
	/// </summary>
	public override void send( ){
		if( !enabled )
			return;
		if( target == null || functionName == null )
			return;
		// A Select icon sends only when AllSelect is off, or when AllSelect is on and the icon is
		// already disabled. It disables itself before sending, so its collider is switched off and
		// a second tap cannot reach this again.
		if( type == Type.Select ){
			if( !mResource.Status.chk( Setting.Flag.State.AllSelect ) || ( mResource.Status.chk( Setting.Flag.State.AllSelect ) && isDisable ) ){
				setDisable( );
				target.SendMessage( functionName, data );
				base.send( );
			}

		} else {
			target.SendMessage( functionName, data );
			base.send( );
		}
	}

	/// <summary>
	/// A long press calls the handler name with "_long" appended, for example "onTap_long".
	/// DontRequireReceiver means a target without that method is silently ignored.
	/// </summary>
	public override void sendLong(){
		if( !enabled )
			return;
		if( target == null || functionName == null )
			return;
		target.SendMessage( functionName + "_long", data, SendMessageOptions.DontRequireReceiver );
	}

	/// <summary>
	/// Plays the touch overlay prepared in setFrame, passing the Disable option to the effect.
	/// </summary>
	public override void clickDown( ){
		if( !enabled )
			return;
		touchFG.Play( 1000, touchFG.effect, new EffectController.EffectOption[ 1 ] { EffectController.EffectOption.Disable } );
	}

	public override void clickUp( ){
		if( !enabled )
			return;
	}

	public override void clickExec( ){
		send( );
	}

//Iconの初期化
	public static CharactorIcon Initialize( GameObject target, string functionName, Type type, EquipmentData data, UIDragScrollView  scrollView, Vector3 position, Transform transform, GameObject loader, bool isUsePool ){
		GameObject iconObject = new GameObject( );
		CharactorIcon root = iconObject.AddComponent< CharactorIcon >( );

		//タイプの選択
		root.type         = type;
		root.loader = loader;
		root.parent       = transform;
		root.position     = position;
		root.scrollPanel  = scrollView;
		root.isUsePool    = isUsePool;
		root.data         = data;
		root.target       = target;
		root.functionName = functionName;
	//メインゲーム中はIconプールの使用を不可にする
		if( mResource.Mode.inGame )
			root.isUsePool    = false;
		root.setFrame( );
		return root;
	}

	/// <summary>
	/// The overloads without an isUsePool argument use the pool exactly when mResource.Mode.inGame
	/// is false.
	/// </summary>
	public static CharactorIcon Initialize( GameObject target, string functionName, Type type, EquipmentData data, UIDragScrollView  scrollView, Vector3 position, Transform transform ){
		return Initialize( target, functionName, type, data, scrollView, position, transform, null, !mResource.Mode.inGame );
	}

	/// <summary>
	/// Initialize the specified data and position and transform.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="functionName">Function name.</param>
	/// <param name="data">Data.</param>
	/// <param name="position">Position.</param>
	/// <param name="transform">Transform.</param>
	public static CharactorIcon Initialize( GameObject target, string functionName, EquipmentData data, Vector3 position, Transform transform ){
		return Initialize( target, functionName, Type.Normal, data, null, position, transform, null, !mResource.Mode.inGame );
	}

	public static CharactorIcon Initialize( GameObject target, string functionName, Type type, EquipmentData data, Vector3 position, Transform transform ){
		return Initialize( target, functionName, type, data, null, position, transform, null, !mResource.Mode.inGame );
	}

	public static CharactorIcon Initialize( GameObject target, string functionName, Type type, EquipmentData data, Vector3 position, Transform transform, GameObject loader ){
		return Initialize( target, functionName, type, data, null, position, transform, loader, !mResource.Mode.inGame );
	}

	public static CharactorIcon Initialize( GameObject target, string functionName, EquipmentData data, UIDragScrollView  scrollView, Vector3 position, Transform transform ){
		return Initialize( target, functionName, Type.Normal, data, scrollView, position, transform, null, !mResource.Mode.inGame );
	}

	public static CharactorIcon Initialize( EquipmentData data, Vector3 position, Transform transform ){
		return Initialize( null, null, Type.Normal, data, null, position, transform, null, !mResource.Mode.inGame );
	}

	public static CharactorIcon Initialize( Type type, EquipmentData data, Vector3 position, Transform transform ){
		return Initialize( null, null, type, data, null, position, transform, null, !mResource.Mode.inGame );
	}

	public static CharactorIcon Initialize( GameObject target, string functionName, Type type, EquipmentData data, UIDragScrollView  scrollView, Vector3 position, Transform transform, bool isUsePool ){
		return Initialize( target, functionName, type, data, scrollView, position, transform, null, isUsePool );
	}

	public static CharactorIcon Initialize( GameObject target, string functionName, EquipmentData data, Vector3 position, Transform transform, bool isUsePool ){
		return Initialize( target, functionName, Type.Normal, data, null, position, transform, null, isUsePool );
	}

	public static CharactorIcon Initialize( GameObject target, string functionName, Type type, EquipmentData data, Vector3 position, Transform transform, bool isUsePool ){
		return Initialize( target, functionName, type, data, null, position, transform, null, isUsePool );
	}

	public static CharactorIcon Initialize( GameObject target, string functionName, Type type, EquipmentData data, Vector3 position, Transform transform, GameObject loader, bool isUsePool ){
		return Initialize( target, functionName, type, data, null, position, transform, loader, isUsePool );
	}

	public static CharactorIcon Initialize( GameObject target, string functionName, EquipmentData data, UIDragScrollView  scrollView, Vector3 position, Transform transform, bool isUsePool ){
		return Initialize( target, functionName, Type.Normal, data, scrollView, position, transform, null, isUsePool );
	}

	public static CharactorIcon Initialize( EquipmentData data, Vector3 position, Transform transform, bool isUsePool ){
		return Initialize( null, null, Type.Normal, data, null, position, transform, null, isUsePool );
	}

	public static CharactorIcon Initialize( Type type, EquipmentData data, Vector3 position, Transform transform, bool isUsePool ){
		return Initialize( null, null, type, data, null, position, transform, null, isUsePool );
	}

	/// <summary>
	/// Builds an icon from a character record, showing its leader equipment. isUsePool keeps its
	/// default of false, so this always takes the non-pooled path. data must not be null because
	/// data.leader is read here. Header and User types need this overload, since they show
	/// cData.level as the rank.
	/// </summary>
	public static CharactorIcon Initialize( Type type, CharaData data, Vector3 position, Transform transform ){
		GameObject iconObject = new GameObject( );
		CharactorIcon root = iconObject.AddComponent< CharactorIcon >( );

		//タイプの選択
		root.type         = type;
		root.parent       = transform;
		root.position     = position;
		root.cData        = data;
		root.data         = data.leader;
		root.setFrame( );
		return root;
	}

	/// <summary>
	/// Builds the icon's parts according to type. The pooled and non-pooled branches mirror each
	/// other, so a change to one branch needs the same change in the other. Empty, locked and
	/// disabled types never read data. The full-info and icon-only types read data.attribution as
	/// an index into mParams.attributionColor, so data must be set for them.
	/// </summary>
	protected override void setFrame( ){
		// A Name icon registers with the window keyboard manager instead of the main one at the
		// end of this method.
		if( type == Type.Name )
			isWindow = true;

		if( isUsePool ){
		//Iconプールアロケート
			pool = IconObjectDequeue( );
		//Noneアイコン初期化
			if( type == Type.None || type == Type.Replace ){
				color = Setting.CharactorIcon.Select.color;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				// The pooled parts are re-parented under this icon's transform before any of them
				// is styled.
				IconPoolStart( pool, transform );
				frame         = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.frame, Setting.CharactorIcon.Frame.clone.@set( pool.root.transform ) ) );
				if( type == Type.Replace )
					mLayout.setSprite( pool.icon, Setting.CharactorIcon.Replace.clone.@set( pool.root.transform ).@set( 50 ) );
				else
					mLayout.setSprite( pool.icon, Setting.CharactorIcon.Lock.clone.@set( pool.root.transform ).@set( 50 ) );
		//空アイコン初期化
			} else if( type == Type.Empty || type == Type.EditEmpty || type == Type.NameEmpty ){
				color = Setting.CharactorIcon.Select.color;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				frame        = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.frame, Setting.CharactorIcon.Frame.clone.@set( pool.root.transform ) ) );
				IconPoolStart( pool, transform );
			texture         = mLayout.setTexture( pool.image, Setting.CharactorIcon.Chara.clone.@set( mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) ).@set( pool.root.transform ) );
				if( type == Type.EditEmpty ){
					editFrame    = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.editFrame, Setting.CharactorIcon.EditFrame.clone.@set( pool.root.transform ) ) );
					bg           = mLayout.setSprite( pool.click, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( pool.root.transform ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( 0 ) );
					if( target != null && functionName != null )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScale );
					// The collider is only enabled here when the icon is not already disabled.
					// Without a target or function name no collider exists, so the icon cannot be
					// tapped.
					if( !isDisable && col != null )
						col.enabled = true;
				}
		//サポート空アイコン初期化
			} else if( type == Type.SupportEmpty || type == Type.EditSupportEmpty ){
				color = Setting.CharactorIcon.Select.color;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				IconPoolStart( pool, transform );
				frame         = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.frame, Setting.CharactorIcon.Frame.clone.@set( pool.root.transform ) ) );
				mLayout.setSprite( pool.icon, Setting.CharactorIcon.Lock.clone.@set( Setting.CharactorIcon.SupportIcon ).@set( pool.root.transform ).@set( 50 ) );
				if( type == Type.EditSupportEmpty ){
					editFrame    = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.editFrame, Setting.CharactorIcon.EditFrame.clone.@set( pool.root.transform ) ) );
					bg           = mLayout.setSprite( pool.click, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( pool.root.transform ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( 0 ) );
					if( target != null && functionName != null )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScale );
					if( !isDisable && col != null )
						col.enabled = true;
				}
		//空アイコン初期化（使用不可）
			} else if( type == Type.Disable || type == Type.EditDisable ){
				color = Setting.CharactorIcon.Select.color;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				IconPoolStart( pool, transform );
				frame        = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.frame, Setting.CharactorIcon.Frame.clone.@set( pool.root.transform ).@set( 50 ) ) );
				mLayout.setSprite( pool.icon, Setting.CharactorIcon.Lock.clone.@set( pool.root.transform ).@set( 50 ) );
				if( type == Type.EditDisable ){
					mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.editFrame, Setting.CharactorIcon.EditFrame.clone.@set( pool.root.transform ).@set( 50 ) ) );
					bg          = mLayout.setSprite( pool.click, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( pool.root.transform ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( 0 ) );
					if( target != null && functionName != null )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScale );
					if( !isDisable && col != null )
						col.enabled = true;
				}
		//初期化（フル情報あり)
			} else if( type == Type.Normal || type == Type.Select || type == Type.ListSelect || type == Type.Edit || type == Type.EditSupport || type == Type.EditLeader || type == Type.Name ){
				// The attribute colour drives the frame tint and the touch effect colours below.
				color = mParams.attributionColor[ ( int )data.attribution ];
				// ID is copied only for types that carry data. It prefixes the effect names later
				// in this method.
				ID = data.ID;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				IconPoolStart( pool, transform );
				texture       = mLayout.setTexture( pool.image, Setting.CharactorIcon.Chara.clone.@set( mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) ).@set( data.color ).@set( pool.root.transform ) );
				// The image loader is attached to the shared loader object when one is given,
				// otherwise to the icon itself. Either way isLoaded is cleared so that Update
				// polls the asset cache until the image arrives.
				if( loader != null ){
					isLoaded = false;
					LoadImage load = loader.AddComponent< LoadImage >( );
					load.init( data.image, LoadImage.getURL( LoadImage.Type.CharactorIcon ), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) );
				} else {
					isLoaded = false;
					LoadImage load = gameObject.AddComponent< LoadImage >( );
					load.init( data.image, LoadImage.getURL( LoadImage.Type.CharactorIcon ), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) );
				}
				frame         = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.frame, Setting.CharactorIcon.Frame.clone.@set( pool.root.transform ).@set( mLayout.color( mParams.attributionColor[ ( int )data.attribution ], Setting.CharactorIcon.Frame.color.a ) ) ) );
				// Support icons draw the level in the support colour; other types use the default
				// label colour.
				if( type == Type.EditSupport ){
					level         = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( pool.label, Setting.CharactorIcon.Level.clone.@set( Setting.InfomationBox.Chara.SupportLevelColor ).@set( "Lv" ).@set( pool.root.transform ) ) );
					levelLabel    = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( pool.val, Setting.CharactorIcon.LevelLabel.clone.@set( Setting.InfomationBox.Chara.SupportLevelColor ).@set( "" + data.level ).@set( pool.root.transform ) ) );
				} else {
					level         = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( pool.label, Setting.CharactorIcon.Level.clone.@set( "Lv" ).@set( pool.root.transform ) ) );
					levelLabel    = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( pool.val, Setting.CharactorIcon.LevelLabel.clone.@set( "" + data.level ).@set( pool.root.transform ) ) );
				}
				if( type == Type.ListSelect ){
					mLayout.setSprite( pool.dummy, Setting.CharactorIcon.Dummy.clone.@set( pool.root.transform ) );
				}
				// Edit types get an edit frame and a larger hit area. EditLeader uses the leader
				// frame and scale, and its collider is offset to the leader frame position.
				if( type == Type.Edit || type == Type.EditSupport || type == Type.EditLeader ){
					mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.editFrame, type != Type.EditLeader ? Setting.CharactorIcon.EditFrame.clone.@set( pool.root.transform ) : Setting.CharactorIcon.LeaderEditFrame.clone.@set( pool.root.transform ) ) );
					bg          = mLayout.setSprite( pool.click, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( pool.root.transform ).@set( type != Type.EditLeader ? new mScale( Setting.CharactorIcon.EditScale ) : new mScale( Setting.CharactorIcon.EditScaleLeader ) ).@set( 0 ) );
				if( target != null && functionName != null && type != Type.EditLeader )
					col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScale );
				if( target != null && functionName != null && type == Type.EditLeader )
					col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScaleLeader, Setting.CharactorIcon.LeaderEditFrame.position );
				} else {
					bg          = mLayout.setSprite( pool.click, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( pool.root.transform ).@set( 0 ) );
					if( target != null && functionName != null )
					col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.Select.scale );
				}
				if( !isDisable && col != null )
					col.enabled = true;
		//アイコンのみ初期化
			} else {
				color = mParams.attributionColor[ ( int )data.attribution ];
				ID = data.ID;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				IconPoolStart( pool, transform );
				texture       = mLayout.setTexture( pool.image, Setting.CharactorIcon.Chara.clone.@set( mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) ).@set( data.color ).@set( pool.root.transform ) );
				if( loader != null ){
					isLoaded = false;
					LoadImage load = loader.AddComponent< LoadImage >( );
					load.init( data.image, LoadImage.getURL( type == Type.Player ? LoadImage.Type.CharactorIcon : LoadImage.Type.CharactorIcon ), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) );
				} else {
					isLoaded = false;
					LoadImage load = gameObject.AddComponent< LoadImage >( );
					load.init( data.image, LoadImage.getURL( type == Type.Player ? LoadImage.Type.CharactorIcon : LoadImage.Type.CharactorIcon ), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) );
				}
				frame        = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( pool.frame, Setting.CharactorIcon.Frame.clone.@set( pool.root.transform ).@set( mLayout.color( mParams.attributionColor[ ( int )data.attribution ], Setting.CharactorIcon.Frame.color.a ) ) ) );
				if( type == Type.Icon ){
				} else if( type == Type.Support || type == Type.SupportList ){
					level        = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( pool.label, Setting.CharactorIcon.Level.clone.@set( Setting.InfomationBox.Chara.SupportLevelColor ).@set( "Lv" ).@set( pool.root.transform ) ) );
					levelLabel   = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( pool.val, Setting.CharactorIcon.LevelLabel.clone.@set( Setting.InfomationBox.Chara.SupportLevelColor ).@set( "" + data.level ).@set( pool.root.transform ) ) );
				} else if( type == Type.Header || type == Type.User ){
					// Header and User show "Rank" with the character's level from cData, not the
					// equipment level.
					level        = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( pool.label, Setting.CharactorIcon.Level.clone.@set( "Rank" ).@set( pool.root.transform ) ) );
					levelLabel   = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( pool.val, Setting.CharactorIcon.LevelLabel.clone.@set( "" + cData.level ).@set( pool.root.transform ) ) );
				} else if( type == Type.ScoutList ){
					// ScoutList shows only a rarity caption, for example the localized "Star" text
					// followed by 3 for rarity 3, and has no value label.
					level        = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( pool.label, Setting.CharactorIcon.Level.clone.@set( Localization.Get( "Star" ) + ( int )data.rariry ).@set( pool.root.transform ) ) );
				} else if( type != Type.Game ){
					level        = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( pool.label, Setting.CharactorIcon.Level.clone.@set( "Lv" ).@set( pool.root.transform ) ) );
					levelLabel   = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( pool.val, Setting.CharactorIcon.LevelLabel.clone.@set( "" + data.level ).@set( pool.root.transform ) ) );
				}
				// The header icon is scaled on top of its layout scale, with a different factor in
				// landscape.
				if( type == Type.Header ){
					if( !mResource.Instance.scene.isLandscape )
						gameObject.transform.localScale *= Setting.CharactorIcon.HeaderScale;
					else
						gameObject.transform.localScale *= Setting.CharactorIcon.HeaderScaleLandscape;
				} else if( type == Type.List || type == Type.ScoutList || type == Type.SupportList ){
					mLayout.setSprite( pool.dummy, Setting.CharactorIcon.Dummy.clone.@set( pool.root.transform ) );
					if( target != null && functionName != null )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.Select.scale );
					if( !isDisable && col != null )
						col.enabled = true;
				}
			}
		//ステートシーン以外の初期化
			if( type != Type.Game ){
				option       = mLayout.setObject( pool.option, Setting.CharactorIcon.Option.Design.clone.@set( pool.root.transform ).@set( false ) );
				optionBG     = mLayout.setSprite( pool.optionBG, Setting.CharactorIcon.Option.Frame.clone.@set( UIBasicSprite.Type.Sliced ).@set( option.transform ) );
				optionLabel  = mLayout.setLabelWidth( Setting.CharactorIcon.Option.Label, mLayout.setLabel( pool.optionLabel, Setting.CharactorIcon.Option.Label.clone.@set( "" ).@set( option.transform ) ) );
				if( type == Type.EditLeader ){
					// The leader edit effects are placed at the leader frame position and scale so
					// that they cover the same area as its collider.
					effectFGSprite          = mLayout.setSprite( pool.effectFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( Setting.CharactorIcon.LeaderEditFrame.position ).@set( new mScale( Setting.CharactorIcon.EditScaleLeader ) ).@set( color ).@set( pool.root.transform ).@set( false ) );
					appearFGSprite          = mLayout.setSprite( pool.appearFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( Setting.CharactorIcon.LeaderEditFrame.position ).@set( new mScale( Setting.CharactorIcon.EditScaleLeader ) ).@set( color ).@set( pool.root.transform ).@set( false ).@set( Setting.Common.Effect.TouchEffectMax ) );//UIWidget.Pivot.Topだとスプライト座標が中央に固定される為、サイズ変更時の演出に支障をきたす。
					touchFGSprite           = mLayout.setSprite( pool.touchFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( Setting.CharactorIcon.LeaderEditFrame.position ).@set( new mScale( Setting.CharactorIcon.EditScaleLeader ) ).@set( color ).@set( pool.root.transform ).@set( false ) );
				} else if( type == Type.Edit || type == Type.EditDisable || type == Type.EditEmpty || type == Type.EditSupport || type == Type.EditSupportEmpty ){
					effectFGSprite          = mLayout.setSprite( pool.effectFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( color ).@set( pool.root.transform ).@set( false ) );
					appearFGSprite          = mLayout.setSprite( pool.appearFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( color ).@set( pool.root.transform ).@set( false ).@set( Setting.Common.Effect.TouchEffectMax ) );
					touchFGSprite           = mLayout.setSprite( pool.touchFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( color ).@set( pool.root.transform ).@set( false ) );
				} else {
					effectFGSprite          = mLayout.setSprite( pool.effectFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( pool.root.transform ).@set( false ) );
					appearFGSprite          = mLayout.setSprite( pool.appearFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( pool.root.transform ).@set( false ).@set( Setting.Common.Effect.TouchEffectMax ) );
					touchFGSprite           = mLayout.setSprite( pool.touchFG, Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( pool.root.transform ).@set( false ) );
				}
				fav                       = mLayout.setSprite( pool.favicon, Setting.CharactorIcon.Fav.clone.@set( pool.root.transform ).@set( false ) );
				if( type == Type.Disable || type == Type.EditDisable ){
					fav.color = Setting.CharactorIcon.DisableColor;
				}
				// Raises the effect sprites above the icon, with the touch overlay drawn above the
				// other two.
				effectFGSprite.depth             += 1;
				appearFGSprite.depth             += 1;
				touchFGSprite.depth              += 2;
				// Effect instances are keyed by ID plus a suffix, so icons with the same ID share
				// the same names.
				effectFG                  = EffectController< Flash >.Prewarm( effectFGSprite.gameObject, ID + "LightEffectFG",
					new Flash( effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT ) );
				appearFG                  = EffectController< Lighting >.Prewarm( appearFGSprite.gameObject, ID + "LightEffectAppear",
					new Lighting(  appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT ) );
				touchFG                   = EffectController< TouchAppear >.Prewarm( touchFGSprite.gameObject, ID + "LightEffectTouch",
					new TouchAppear(  touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT ) );
				// The touch overlay starts invisible and at its start region until clickDown plays
				// it.
				touchFGSprite.drawRegion  = TouchAppear.Start;
				touchFGSprite.alpha       = 0.0f;
			}
		} else {
		//Noneアイコン初期化
			if( type == Type.None || type == Type.Replace ){
				color = Setting.CharactorIcon.Select.color;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				frame         = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.Frame.clone.@set( transform ) ) );
				if( type == Type.Replace )
					mLayout.setSprite( Setting.CharactorIcon.Replace.clone.@set( transform ).@set( 50 ) );
				else
					mLayout.setSprite( Setting.CharactorIcon.Lock.clone.@set( transform ).@set( 50 ) );
		//空アイコン初期化
			} else if( type == Type.Empty || type == Type.EditEmpty || type == Type.NameEmpty ){
				color = Setting.CharactorIcon.Select.color;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				frame         = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.Frame.clone.@set( transform ) ) );
				texture       = mLayout.setTexture( Setting.CharactorIcon.Chara.clone.@set( mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) ).@set( transform ) );
				if( type == Type.EditEmpty ){
					mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.EditFrame.clone.@set( transform ) ) );
					bg          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( transform ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( 0 ) );
					if( target != null && functionName != null )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScale );
					if( !isDisable && col != null )
						col.enabled = true;
				}
		//サポート空アイコン初期化
			} else if( type == Type.SupportEmpty || type == Type.EditSupportEmpty ){
				color = Setting.CharactorIcon.Select.color;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				frame         = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.Frame.clone.@set( transform ) ) );
				mLayout.setSprite( Setting.CharactorIcon.Lock.clone.@set( Setting.CharactorIcon.SupportIcon ).@set( transform ).@set( 50 ) );
				if( type == Type.EditSupportEmpty ){
					mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.EditFrame.clone.@set( transform ) ) );
					bg          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( transform ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( 0 ) );
					if( target != null && functionName != null )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScale );
					if( !isDisable && col != null )
						col.enabled = true;
				}
		//空アイコン初期化（使用不可）
			} else if( type == Type.Disable || type == Type.EditDisable ){
				color = Setting.CharactorIcon.Select.color;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				frame        = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.Frame.clone.@set( transform ).@set( 50 ) ) );
				mLayout.setSprite( Setting.CharactorIcon.Lock.clone.@set( transform ).@set( 50 ) );
				if( type == Type.EditDisable ){
					mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.EditFrame.clone.@set( transform ).@set( 50 ) ) );
					bg          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( transform ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( 0 ) );
					if( target != null && functionName != null )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScale );
					if( !isDisable && col != null )
						col.enabled = true;
				}
		//初期化（フル情報あり)
			} else if( type == Type.Normal || type == Type.Select || type == Type.ListSelect || type == Type.Edit || type == Type.EditSupport || type == Type.EditLeader || type == Type.Name ){
				color = mParams.attributionColor[ ( int )data.attribution ];
				ID = data.ID;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				texture       = mLayout.setTexture( Setting.CharactorIcon.Chara.clone.@set( mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) ).@set( data.color ).@set( transform ) );
				if( loader != null ){
					isLoaded = false;
					LoadImage load = loader.AddComponent< LoadImage >( );
					load.init( data.image, LoadImage.getURL( LoadImage.Type.CharactorIcon ), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) );
				} else {
					isLoaded = false;
					LoadImage load = gameObject.AddComponent< LoadImage >( );
					load.init( data.image, LoadImage.getURL( LoadImage.Type.CharactorIcon ), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) );
				}
				frame         = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.Frame.clone.@set( transform ).@set( mLayout.color( mParams.attributionColor[ ( int )data.attribution ], Setting.CharactorIcon.Frame.color.a ) ) ) );
				if( type == Type.EditSupport ){
					level         = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( Setting.CharactorIcon.Level.clone.@set( Setting.InfomationBox.Chara.SupportLevelColor ).@set( "Lv" ).@set( transform ) ) );
					levelLabel    = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( Setting.CharactorIcon.LevelLabel.clone.@set( Setting.InfomationBox.Chara.SupportLevelColor ).@set( "" + data.level ).@set( transform ) ) );
				} else {
					level         = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( Setting.CharactorIcon.Level.clone.@set( "Lv" ).@set( transform ) ) );
					levelLabel    = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( Setting.CharactorIcon.LevelLabel.clone.@set( "" + data.level ).@set( transform ) ) );
				}
				if( type == Type.ListSelect ){
					mLayout.setSprite( Setting.CharactorIcon.Dummy.clone.@set( transform ) );
				}
				if( type == Type.Edit || type == Type.EditSupport || type == Type.EditLeader ){
					mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( type != Type.EditLeader ? Setting.CharactorIcon.EditFrame.clone.@set( transform ) : Setting.CharactorIcon.LeaderEditFrame.clone.@set( transform ) ) );
					bg          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( transform ).@set( type != Type.EditLeader ? new mScale( Setting.CharactorIcon.EditScale ) : new mScale( Setting.CharactorIcon.EditScaleLeader ) ).@set( 0 ) );
					if( target != null && functionName != null && type != Type.EditLeader )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScale );
					if( target != null && functionName != null && type == Type.EditLeader )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.EditScaleLeader, Setting.CharactorIcon.LeaderEditFrame.position );
				} else {
					bg          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( transform ).@set( 0 ) );
					if( target != null && functionName != null )
					col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.Select.scale );
				}
				if( !isDisable && col != null )
					col.enabled = true;
		//アイコンのみ初期化
			} else {
				color = mParams.attributionColor[ ( int )data.attribution ];
				ID = data.ID;
				mLayout.setObject( gameObject, Setting.CharactorIcon.Design.clone.@set( parent ).@set( position ) );
				texture       = mLayout.setTexture( Setting.CharactorIcon.Chara.clone.@set( mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) ).@set( data.color ).@set( transform ) );
				if( loader != null ){
					isLoaded = false;
					LoadImage load = loader.AddComponent< LoadImage >( );
					load.init( data.image, LoadImage.getURL( type == Type.Player ? LoadImage.Type.CharactorIcon : LoadImage.Type.CharactorIcon ), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) );
				} else {
					isLoaded = false;
					LoadImage load = gameObject.AddComponent< LoadImage >( );
					load.init( data.image, LoadImage.getURL( type == Type.Player ? LoadImage.Type.CharactorIcon : LoadImage.Type.CharactorIcon ), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage( mLayout.AlternativeImageType.Chara ) );
				}
				frame        = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.CharactorIcon.Frame.clone.@set( transform ).@set( mLayout.color( mParams.attributionColor[ ( int )data.attribution ], Setting.CharactorIcon.Frame.color.a ) ) ) );
				if( type == Type.Icon ){
				} else if( type == Type.Support || type == Type.SupportList ){
					level        = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( Setting.CharactorIcon.Level.clone.@set( Setting.InfomationBox.Chara.SupportLevelColor ).@set( "Lv" ).@set( transform ) ) );
					levelLabel   = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( Setting.CharactorIcon.LevelLabel.clone.@set( Setting.InfomationBox.Chara.SupportLevelColor ).@set( "" + data.level ).@set( transform ) ) );
				} else if( type == Type.Header || type == Type.User ){
					level        = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( Setting.CharactorIcon.Level.clone.@set( "Rank" ).@set( transform ) ) );
					levelLabel   = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( Setting.CharactorIcon.LevelLabel.clone.@set( "" + cData.level ).@set( transform ) ) );
				} else if( type == Type.ScoutList ){
					level        = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( Setting.CharactorIcon.Level.clone.@set( Localization.Get( "Star" ) + ( int )data.rariry ).@set( transform ) ) );
				} else if( type != Type.Game ){
					level        = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Level, mLayout.setLabel( Setting.CharactorIcon.Level.clone.@set( "Lv" ).@set( transform ) ) );
					levelLabel   = mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.LevelLabel, mLayout.setLabel( Setting.CharactorIcon.LevelLabel.clone.@set( "" + data.level ).@set( transform ) ) );
				}
				if( type == Type.Header ){
					if( !mResource.Instance.scene.isLandscape )
						gameObject.transform.localScale *= Setting.CharactorIcon.HeaderScale;
					else
						gameObject.transform.localScale *= Setting.CharactorIcon.HeaderScaleLandscape;
				} else if( type == Type.List || type == Type.ScoutList || type == Type.SupportList ){
					mLayout.setSprite( Setting.CharactorIcon.Dummy.clone.@set( transform ) );
					if( target != null && functionName != null )
						col           = mLayout.AddWidgetCollider( gameObject, Setting.CharactorIcon.Select.scale );
					if( !isDisable && col != null )
						col.enabled = true;
				}
			}
		//ステートシーン以外の初期化
			if( type != Type.Game ){
				option       = mLayout.setObject( Setting.CharactorIcon.Option.Design.clone.@set( transform ).@set( false ) );
				optionBG     = mLayout.setSprite( Setting.CharactorIcon.Option.Frame.clone.@set( UIBasicSprite.Type.Sliced ).@set( option.transform ) );
				optionLabel  = mLayout.setLabelWidth( Setting.CharactorIcon.Option.Label, mLayout.setLabel( Setting.CharactorIcon.Option.Label.clone.@set( "" ).@set( option.transform ) ) );
				if( type == Type.EditLeader ){
					effectFGSprite          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( Setting.CharactorIcon.LeaderEditFrame.position ).@set( new mScale( Setting.CharactorIcon.EditScaleLeader ) ).@set( color ).@set( transform ).@set( false ) );
					appearFGSprite          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( Setting.CharactorIcon.LeaderEditFrame.position ).@set( new mScale( Setting.CharactorIcon.EditScaleLeader ) ).@set( color ).@set( transform ).@set( false ).@set( Setting.Common.Effect.TouchEffectMax ) );//UIWidget.Pivot.Topだとスプライト座標が中央に固定される為、サイズ変更時の演出に支障をきたす。
					touchFGSprite           = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( Setting.CharactorIcon.LeaderEditFrame.position ).@set( new mScale( Setting.CharactorIcon.EditScaleLeader ) ).@set( color ).@set( transform ).@set( false ) );
				} else if( type == Type.Edit || type == Type.EditDisable || type == Type.EditEmpty || type == Type.EditSupport || type == Type.EditSupportEmpty ){
					effectFGSprite          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( color ).@set( transform ).@set( false ) );
					appearFGSprite          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( color ).@set( transform ).@set( false ).@set( Setting.Common.Effect.TouchEffectMax ) );
					touchFGSprite           = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( new mScale( Setting.CharactorIcon.EditScale ) ).@set( color ).@set( transform ).@set( false ) );
				} else {
					effectFGSprite          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( transform ).@set( false ) );
					appearFGSprite          = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( transform ).@set( false ).@set( Setting.Common.Effect.TouchEffectMax ) );
					touchFGSprite           = mLayout.setSprite( Setting.CharactorIcon.Select.clone.@set( UIBasicSprite.Type.Tiled ).@set( color ).@set( transform ).@set( false ) );
				}
				fav                       = mLayout.setSprite( Setting.CharactorIcon.Fav.clone.@set( transform ).@set( false ) );
				if( type == Type.Disable || type == Type.EditDisable ){
					fav.color = Setting.CharactorIcon.DisableColor;
				}
				effectFGSprite.depth             += 1;
				appearFGSprite.depth             += 1;
				touchFGSprite.depth              += 2;
				effectFG                  = EffectController< Flash >.Prewarm( effectFGSprite.gameObject, ID + "LightEffectFG",
					new Flash( effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT ) );
				appearFG                  = EffectController< Lighting >.Prewarm( appearFGSprite.gameObject, ID + "LightEffectAppear",
					new Lighting(  appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT ) );
				touchFG                   = EffectController< TouchAppear >.Prewarm( touchFGSprite.gameObject, ID + "LightEffectTouch",
					new TouchAppear(  touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT ) );
				touchFGSprite.drawRegion  = TouchAppear.Start;
				touchFGSprite.alpha       = 0.0f;
			}
		}
//リーダー編集タイプは特殊な為、変数によって処理を分ける
		if( type == Type.EditLeader ){
			if( col != null ){
				if( isWindow ){
					if( mResource.WinKeyManager != null )
						mResource.WinKeyManager.set( KeyboardManager.Group.Main, gameObject, Setting.CharactorIcon.LeaderEditFrame.position, col.size );
				} else {
					if( mResource.MainKeyManager != null )
						mResource.MainKeyManager.set( KeyboardManager.Group.Main, gameObject, Setting.CharactorIcon.LeaderEditFrame.position - new Vector3( 25.0f, 0.0f, 0.0f ), col.size );
				}
			}
		} else {
			if( col != null ){
				if( isWindow ){
					if( mResource.WinKeyManager != null )
						mResource.WinKeyManager.set( KeyboardManager.Group.Main, gameObject, col.size );
				} else {
					if( mResource.MainKeyManager != null )
						mResource.MainKeyManager.set( KeyboardManager.Group.Main, gameObject, col.size );
				}
			}
		}
	}

	/// <summary>
	/// Returns the pooled parts. Non-pooled parts are destroyed together with this object.
	/// </summary>
	void OnDestroy( ){
		if( !isUsePool )
			return;
		IconPoolEnd( pool );
	}

	/// <summary>
	/// Polls each frame until the image named by data.image appears in the shared image cache. The
	/// texture is then swapped in once, and polling stops.
	/// </summary>
	void Update( ){
		if( isLoaded )
			return;
		if( data == null || string.IsNullOrEmpty( data.image ) || texture == null )
			return;
		if( mResource.Asset.images.ContainsKey( data.image ) ){
				isLoaded = true;
				texture.mainTexture = mResource.Asset.images[ data.image ];
		}
	}

	/// <summary>
	/// Re-tints the frame for another attribute, keeping the frame's configured alpha.
	/// </summary>
	public void setAttribution( mParams.Attribution att ){
		if( frame == null )
			return;
		frame.color = mLayout.color( mParams.attributionColor[ ( int )att ], Setting.CharactorIcon.Frame.color.a );
	}

	/// <summary>
	/// Reuses the favourite sprite as a green check mark. After this, setFav shows the check
	/// instead of the favourite mark.
	/// </summary>
	public void setCheck( bool isCheck = true ){
		if( fav == null )
			return;
		fav.spriteName = "CheckIcon";
		fav.color      = Setting.ColorSet.Green.c;
		fav.gameObject.SetActive( isCheck );
	}

	public void setOption( string label ){
		setOption( label, Setting.CharactorIcon.Option.Frame.color, Setting.CharactorIcon.Option.Label.color );
	}

	/// <summary>
	/// Shows the option badge with the given text and colours. The badge exists only for types
	/// other than Game. Name types move the badge to their name position first.
	/// </summary>
	public void setOption( string label, Color bgColor, Color fgColor ){
		if( option == null )
			return;
		if( type == Type.Name || type == Type.NameEmpty )
			option.transform.localPosition = Setting.CharactorIcon.Option.NamePosition;
		optionLabel.text = label;
		mLayout.setLabelWidth( 1.0f, Setting.CharactorIcon.Option.Label, optionLabel );
		optionBG.color         = bgColor;
		optionLabel.color      = fgColor;
		option.SetActive( true );
	}

	public void setFav( bool isFav ){
		if( fav == null )
			return;
		fav.gameObject.SetActive( isFav );
	}

	/// <summary>
	/// Re-enables tapping. setDisable does the opposite, and neither call changes colours.
	/// </summary>
	public void setActive( ){
		isDisable      = false;
		if( col != null )
			col.enabled = true;
	}

	public void setDisable( ){
		isDisable        = true;
		if( col != null )
			col.enabled   = false;
	}

	/// <summary>
	/// Disables the icon and greys out each part that exists for this type.
	/// </summary>
	public void setHidden( ){
		setDisable( );
		if( texture != null )
			texture.color       = Setting.CharactorIcon.DisableBGColor;
		if( frame != null )
			frame.color         = Setting.CharactorIcon.DisableBGColor;
		if( level != null )
			level.color         = Setting.CharactorIcon.DisableColor;
		if( fav != null )
			fav.color           = Setting.CharactorIcon.DisableColor;
		if( levelLabel != null )
			levelLabel.color    = Setting.CharactorIcon.DisableColor;
	}

	/// <summary>
	/// Marks the icon selected by tinting the hit background. bg must exist for this call.
	/// </summary>
	public void setSelect( ){
		isSelect     = true;
		bg.color     = mLayout.color( Setting.CharactorIcon.DisableBGColor, Setting.CharactorIcon.Select.color.a );
	}

	/// <summary>
	/// These hide the base setters so that calls can be chained while keeping the CharactorIcon
	/// type.
	/// </summary>
	public new CharactorIcon set( UIDragScrollView panel ){
		base.set( panel );
		return this;
	}

	public new CharactorIcon set( mGestureWatcher panel ){
		base.set( panel );
		return this;
	}
}
