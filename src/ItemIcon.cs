/*
 * Creates and runs one on-screen icon for an item, tuner, scout map or ticket, music entry, prizm,
 * gold or empty slot. A static Initialize creates a GameObject, attaches this component, stores
 * the caller's arguments and calls setFrame. setFrame picks a layout branch from type and builds
 * the frame, placeholder image, star label, selection background, collider, highlight sprites and
 * effects. It builds them either on parts taken from an icon pool or on freshly created sprites.
 * Remote images arrive through LoadImage; pooled icons poll the image cache in Update, and
 * unpooled ones register their texture with SetLoadedImage. Touch input goes through the click
 * overrides to send, which forwards sendData to target by SendMessage, and OnDestroy returns
 * pooled parts.
 */
using UnityEngine;

/// <summary>
/// Most part fields below stay null for types whose setFrame branch does not create them, which is
/// why several public methods null-check them before use.
/// </summary>
public class ItemIcon : ItemModule
{
	/// <summary>
	/// Selects the setFrame branch. None falls into the blank placeholder branch; Rare and
	/// RareWindow have no branch of their own and reach the item branch, which adds the rare-drop
	/// decorations.
	/// </summary>
	public Type	type	= Type.None;

	/// <summary>
	/// When true, setFrame lays out parts from an icon pool instead of creating new ones, and
	/// OnDestroy gives them back. Initialize overloads without this argument use
	/// !mResource.Mode.inGame.
	/// </summary>
	public bool isUsePool;
	/// <summary>
	/// Entry taken by IconObjectDequeue at the start of the pooled half of setFrame and released by
	/// IconPoolEnd in OnDestroy; unused when isUsePool is false.
	/// </summary>
	protected IconPoolStructure pool;

	/// <summary>
	/// Display order passed to Initialize; this class only stores it.
	/// </summary>
	public int			num;
	/// <summary>
	/// Holds the deserialized ID after Initialize. It is the key for the Setting.*.Data lookups
	/// and the effect names.
	/// </summary>
	public string		data;
	/// <summary>
	/// Optional value from Initialize; when it is non-empty it replaces data as the message
	/// payload.
	/// </summary>
	public string		uri;
	/// <summary>
	/// Payload for send and sendLong: the uri when non-empty, otherwise the data string exactly as
	/// passed to Initialize, before deserialization. Example: data "abc" with uri null gives
	/// sendData "abc".
	/// </summary>
	public string		sendData;
	/// <summary>
	/// Item definition from Setting.Item.Data; assigned only in the item branch of setFrame and
	/// null for every other type.
	/// </summary>
	public FixedSetting.Item item;
	/// <summary>
	/// Optional object that hosts the LoadImage component (and, unpooled, SetLoadedImage) instead
	/// of this icon's own object; null when the overload used has no loader argument.
	/// </summary>
	public GameObject	loader;
	/// <summary>
	/// Theme color chosen by the setFrame branch; it tints the frame, in several branches the
	/// placeholder image, and the non-rare highlight sprites.
	/// </summary>
	public	Color		color;

	/// <summary>
	/// Stays null for Prizm, PrizmPiece, Gold, Music, TunerFusion, TunerName, Disable and the blank
	/// placeholder, whose branches create no background.
	/// </summary>
	public UISprite		bg;								// 汎用ボタン背景表示用

	/// <summary>
	/// Read by setFrame when deciding whether to enable a new collider; setActive, setDisable and
	/// setHidden keep it in step with col.enabled.
	/// </summary>
	public	bool		isDisable	= false;		//選択不可
	/// <summary>
	/// Set by setSelect; nothing in this class clears it.
	/// </summary>
	public	bool		isSelect	= false;		//選択枠AON/OFF

	/// <summary>
	/// Placeholder image created by setFrame; Update or SetLoadedImage later replaces its contents,
	/// and setHidden dims it.
	/// </summary>
	protected	UITexture texture;					// アイテムの画像
	/// <summary>
	/// Created in every setFrame branch, so setHidden can normally recolor it.
	/// </summary>
	public		UISprite frame;						// 枠
	protected	UISprite iconFrame;					// アイテム種類アイコンの枠
	protected	UISprite icon;						// アイテム種類アイコン

	/// <summary>
	/// Text is the localized "Star" string followed by the rank or rarity cast to int, so a rarity
	/// of 3 appends "3".
	/// </summary>
	protected UILabel			rank;				// 星数を表示

	/// <summary>
	/// Created hidden at the end of both halves of setFrame and shown by setFav or setCheck.
	/// </summary>
	public UISprite		fav;						// お気に入り

	/// <summary>
	/// Badge built hidden only for Tuner and TunerName icons; setOption fills and shows it, and
	/// returns early while it is null.
	/// </summary>
	protected	GameObject	option;
	protected	UISprite	optionBG;
	protected	UILabel		optionLabel;

	/// <summary>
	/// Update polls the image cache only while this is false; only the pooled Tuner and item
	/// branches clear it, so unpooled icons never poll.
	/// </summary>
	protected	bool		isLoaded	= true;
	/// <summary>
	/// Set only in the pooled Tuner and item branches, to the same image name passed to LoadImage,
	/// and used by Update as the cache key.
	/// </summary>
	protected	string		imageKey;					// 画像キャッシュのキー

	/// <summary>
	/// Layout selector for setFrame; several values share one branch, as noted there.
	/// </summary>
	public enum Type {
		None,
		Empty,
		Disable,
		Prizm,
		ItemEmpty,
		Item,
		Tuner,
		TunerFusion,
		Rare,
		RareWindow,
		ScoutMap,
		ScoutTicket,
		Music,
		Gold,
		TunerName,
		PrizmPiece,
	}

	/// <summary>
	/// Forwards sendData to target's functionName handler, then runs the base send. Nothing happens
	/// while the component is disabled or target or functionName is null. Unity's default
	/// SendMessage option requires a receiver, unlike sendLong below.
	/// </summary>
	public override void send(){
		if(!enabled){
			return;
		}
		if(target == null || functionName == null){
			return;
		}
		target.SendMessage(functionName, sendData);
		base.send();
	}

	/// <summary>
	/// Long-press variant: calls functionName with "_long" appended, so "OnSelect" becomes
	/// "OnSelect_long", and DontRequireReceiver lets targets without that handler ignore it. Unlike
	/// send, it does not call base.send.
	/// </summary>
	public override void sendLong(){
		if(!enabled){
			return;
		}
		if(target == null || functionName == null){
			return;
		}
		target.SendMessage(functionName+"_long", sendData, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Plays the touch highlight on press; touchFG is prewarmed at the end of setFrame, so this
	/// relies on setFrame having run.
	/// </summary>
	public override void clickDown(){
		if(!enabled){
			return;
		}
		touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
	}
	/// <summary>
	/// Release only checks enabled and adds no effect of its own.
	/// </summary>
	public override void clickUp(){
		if(!enabled){
			return;
		}
	}
	/// <summary>
	/// A completed click goes straight to send, so the same enabled and target checks apply.
	/// </summary>
	public override void clickExec(){
		send();
	}

	// init : (
	//	int				num 		: コマが表示される順番
	//	GameObject		target		: メッセージ送信対象(nullならコマの数・クリック受付・選択枠表示されない)
	//	string			function	: メッセージ送信イベント名(nullならクリック受付・選択枠表示されない)
	//	Type			type		: 
	//	string			data		: 
	//	GameObject		transform 	: 親オブジェクト
	//	Vector3			position	: 表示位置
	//	)
	public static ItemIcon Initialize( int num, GameObject target, string functionName, Type type, string data, string uri, Vector3 position, Transform transform, GameObject loader, bool isUsePool ){
		// Full form that every other overload calls. The object is created without a parent;
		// parent and position are stored before setFrame because its container layout uses both.
		GameObject obj		= new GameObject();
		ItemIcon module		= obj.AddComponent<ItemIcon>();
		module.type			= type;
		module.loader		= loader;
		module.num 			= num;
		module.isUsePool	= isUsePool;

		module.parent		= transform;
		module.position		= position;

		module.uri = uri;
		// The payload keeps the raw data string, not the deserialized ID, unless a non-empty uri
		// is given.
		module.sendData = string.IsNullOrEmpty(uri) ? data : uri;
		// Deserialized ID used as the key into the Setting tables inside setFrame. For item-like
		// types a missing or empty key leads to the placeholder branch, while the Tuner and Scout
		// branches index their tables with no such check.
		module.data 		= mParams.DesirializeStringID(data);
		module.target		= target;
		module.functionName	= functionName;
		// Runs last because it reads every field assigned above.
		module.setFrame();

		return module;
	}

	/// <summary>
	/// Without a uri or isUsePool argument: uri is null and pooling is used only outside in-game
	/// mode (isUsePool = !mResource.Mode.inGame).
	/// </summary>
	public static ItemIcon Initialize( int num, GameObject target, string functionName, Type type, string data, Vector3 position, Transform transform, GameObject loader ){
		return Initialize( num, target, functionName, type, data, null, position, transform, loader, !mResource.Mode.inGame );
	}
	/// <summary>
	/// No loader either, so images load on the icon's own object.
	/// </summary>
	public static ItemIcon Initialize( int num, GameObject target, string functionName, Type type, string data, Vector3 position, Transform transform ){
		return Initialize( num, target, functionName, type, data, null, position, transform, null, !mResource.Mode.inGame );
	}
	/// <summary>
	/// Explicit pooling choice, with no uri and no loader.
	/// </summary>
	public static ItemIcon Initialize( int num, GameObject target, string functionName, Type type, string data, Vector3 position, Transform transform, bool isUsePool ){
		return Initialize( num, target, functionName, type, data, null, position, transform, null, isUsePool );
	}
	/// <summary>
	/// With a uri and a loader; pooling again follows mResource.Mode.inGame.
	/// </summary>
	public static ItemIcon Initialize( int num, GameObject target, string functionName, Type type, string data, string uri, Vector3 position, Transform transform, GameObject loader ){
		return Initialize( num, target, functionName, type, data, uri, position, transform, loader, !mResource.Mode.inGame );
	}
	/// <summary>
	/// With a uri only; no loader, pooling follows mResource.Mode.inGame.
	/// </summary>
	public static ItemIcon Initialize( int num, GameObject target, string functionName, Type type, string data, string uri, Vector3 position, Transform transform ){
		return Initialize( num, target, functionName, type, data, uri, position, transform, null, !mResource.Mode.inGame );
	}
	/// <summary>
	/// With a uri and an explicit pooling choice, but no loader.
	/// </summary>
	public static ItemIcon Initialize( int num, GameObject target, string functionName, Type type, string data, string uri, Vector3 position, Transform transform, bool isUsePool ){
		return Initialize( num, target, functionName, type, data, uri, position, transform, null, isUsePool );
	}

	/// <summary>
	/// Builds the icon's parts for its type. The outer split is isUsePool: pooled branches place
	/// pool parts under pool.root.transform, unpooled branches create new sprites under this
	/// transform. Types are tested in a fixed order. The blank-placeholder test on data comes
	/// before the Disable test, so a Disable icon whose data is empty or unknown gets the
	/// placeholder look. Both halves finish by building the highlight sprites, the hidden fav
	/// sprite and the three effects.
	/// </summary>
	protected override void setFrame(){


		// TunerName icons are flagged as window icons before any branch runs; RareWindow sets the
		// same flag inside the item branch.
		if(type == Type.TunerName){
			isWindow = true;
		}

		if(isUsePool){// ---- ScrollView,ブレードなど表示OBJ生成数>画面に出るOBJの最大数で、全OBJが画面外になることもある場合に使用する

			// The entry whose parts the branches below fill; it stays in pool until OnDestroy
			// returns it.
			pool = IconObjectDequeue();

			//! EMPTY ================================================

			if(type == Type.Empty || type == Type.ItemEmpty){
				// Empty and ItemEmpty use the selection color and get no image or star label.
				color 				= Setting.ItemIcon.Select.color;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				// Called after the container is laid out and before any part is parented to
				// pool.root.transform, which every call below uses.
				IconPoolStart(pool, transform);
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone.set(pool.root.transform) ));

				// Only Empty shows the add sign; ItemEmpty shows just the frame and the
				// background.
				if(type == Type.Empty){
					//アイコン表示
					mLayout.setSprite( pool.icon,
						Setting.ItemIcon.Add.clone.set(pool.root.transform) );
				}

				// ボタン用背景
				bg					= mLayout.setSprite( pool.click,
										Setting.ItemIcon.Select.clone
											.set(UIBasicSprite.Type.Tiled)
											.set(pool.root.transform)
											.set(0) );

				// A collider is added only when the icon can send, that is when target and
				// functionName are both set.
				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				// col can still be null here when no collider was added; a new one is enabled
				// unless isDisable is true.
				if(!isDisable && col != null){
					col.enabled = true;
				}

			}
			//! PRIZM =================================================
			else
			if(type == Type.Prizm || type == Type.PrizmPiece){
				// Prizm and PrizmPiece show a built-in image tinted by mLayout.color() inside a
				// red frame; this pooled branch requests no remote image and adds no collider.
				color 				= Setting.ColorSet.Red.c;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				IconPoolStart(pool, transform);
				// アイコン表示
				texture				= mLayout.setTexture( pool.image, 
					Setting.ItemIcon.Icon.clone
						.set( mResource.Asset.getAlternativeImage(type==Type.Prizm? mLayout.AlternativeImageType.Prizm : mLayout.AlternativeImageType.PrizmPiece) )
						.set(mLayout.color())
						.set(pool.root.transform) );
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone
							.set(color)
							.set(pool.root.transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Dummy.clone.set(transform) );
			}
			//! GOLD =================================================
			else
			if(type == Type.Gold){
				// Gold shows the built-in gold image inside a yellow frame; like Prizm it builds
				// no star label, background or collider.
				color 				= Setting.ColorSet.Yellow.b;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				IconPoolStart(pool, transform);
				// アイコン表示
				texture				= mLayout.setTexture( pool.image, 
					Setting.ItemIcon.Icon.clone
						.set( mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Gold) )
						.set(mLayout.color())
						.set(pool.root.transform) );
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone
							.set(color)
							.set(pool.root.transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Dummy.clone.set(transform) );
			}
			//! TUNER MAP ================================================
			else
			if(type == Type.ScoutMap || type == Type.ScoutTicket){
				// Scout maps and tickets keep their built-in image, so isLoaded stays true and
				// Update never polls. The star label reads the map rank from
				// Setting.Map.Data[data], so data must be a key there.
				color 				= mParams.ItemTypeColor[8];
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				IconPoolStart(pool, transform);
				// アイコン表示
				texture				= mLayout.setTexture( pool.image, 
					Setting.ItemIcon.Icon.clone
						.set( mResource.Asset.getAlternativeImage(type==Type.ScoutMap ? mLayout.AlternativeImageType.ScoutMap : mLayout.AlternativeImageType.ScoutTicket) )
						.set(color)
						.set(pool.root.transform) );
				isLoaded			= true;//デフォルト画像で代替
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone
							.set(color)
							.set(pool.root.transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite( pool.dummy,
					Setting.ItemIcon.Dummy.clone.set(pool.root.transform) );
				if(type != Type.TunerFusion){
					//星数表示
					rank				= mLayout.setLabel( pool.val,
											Setting.ItemIcon.Rank.clone
												.set(Localization.Get("Star")+(int)Setting.Map.Data[data].map.rank)
												.set(pool.root.transform) );
					//選択ボタン背景表示
					bg					= mLayout.setSprite( pool.click,
											Setting.ItemIcon.Select.clone
												.set(UIBasicSprite.Type.Tiled)
												.set(pool.root.transform)
												.set(0) );
				}
				if(type == Type.Rare || type == Type.RareWindow){
					if(target != null && functionName != null){
						col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Rare.ColSize, Setting.ItemIcon.Rare.ColOffset );
					}
				} else if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}

			}
			//! TUNER ================================================
			else
			if(type == Type.Tuner || type == Type.TunerFusion || type == Type.TunerName){
				// Frame and placeholder take the tuner's attribution color; data must be a key of
				// Setting.Tuner.Data.
				color = mParams.attributionColor[(int)Setting.Tuner.Data[data].tuner.attribution];
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				IconPoolStart(pool, transform);
				// アイコン表示
				texture				= mLayout.setTexture( pool.image, 
					Setting.ItemIcon.Icon.clone
						.set( mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Tuner) )
						.set(color)
						.set(pool.root.transform) );

				// imageKey together with isLoaded = false below makes Update swap in the cached
				// image once it arrives.
				imageKey = Setting.Tuner.Data[data].image;
				// Either way LoadImage fetches the same tuner image with the tuner image as
				// fallback; the loader only changes which object hosts the component.
				if(loader != null){// ---- 指定した空のオブジェから画像参照が可能
					isLoaded = false;
					loader.AddComponent<LoadImage>().init( Setting.Tuner.Data[data].image, LoadImage.getURL(LoadImage.Type.ItemIcon), Setting.Tuner.Data[data].image, Setting.Tuner.Data[data].image, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Tuner) );
				} else {
					isLoaded = false;
					gameObject.AddComponent<LoadImage>().init( Setting.Tuner.Data[data].image, LoadImage.getURL(LoadImage.Type.ItemIcon), Setting.Tuner.Data[data].image, Setting.Tuner.Data[data].image, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Tuner) );
				}

				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone
							.set(color)
							.set(pool.root.transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite( pool.dummy,
					Setting.ItemIcon.Dummy.clone.set(pool.root.transform) );
				// ボタン用背景
				if(type != Type.TunerFusion){
					// TunerFusion gets neither star label, background nor option badge. TunerName
					// gets the badge at NamePosition but no star label or background.
					if(type != Type.TunerName){
						//星数表示
						rank				= mLayout.setLabel( pool.val,
												Setting.ItemIcon.Rank.clone
													.set(Localization.Get("Star")+(int)Setting.Tuner.Data[data].tuner.rank)
													.set(pool.root.transform) );
						//選択ボタン背景表示
						bg					= mLayout.setSprite( pool.click,
												Setting.ItemIcon.Select.clone
													.set(UIBasicSprite.Type.Tiled)
													.set(pool.root.transform)
													.set(0) );
						// The option badge starts inactive with an empty label; setOption fills
						// and shows it later.
						option						= mLayout.setObject( pool.option, Setting.SkillIcon.Option.Design.clone.set(pool.root.transform).set(false) );
						optionBG					= mLayout.setSprite( pool.optionBG, Setting.SkillIcon.Option.Frame.clone.set(UIBasicSprite.Type.Sliced).set(option.transform) );
						optionLabel					= mLayout.setLabelWidth( Setting.SkillIcon.Option.Label, mLayout.setLabel( pool.optionLabel, Setting.SkillIcon.Option.Label.clone.set(string.Empty).set(option.transform) ) );
					} else {
						option						= mLayout.setObject( pool.option, Setting.SkillIcon.Option.Design.clone.set(Setting.SkillIcon.Option.NamePosition).set(pool.root.transform).set(false) );
						optionBG					= mLayout.setSprite( pool.optionBG, Setting.SkillIcon.Option.Frame.clone.set(UIBasicSprite.Type.Sliced).set(option.transform) );
						optionLabel					= mLayout.setLabelWidth( Setting.SkillIcon.Option.Label, mLayout.setLabel( pool.optionLabel, Setting.SkillIcon.Option.Label.clone.set(string.Empty).set(option.transform) ) );
					}
				}

				if(type == Type.Rare || type == Type.RareWindow){
					if(target != null && functionName != null){
						col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Rare.ColSize, Setting.ItemIcon.Rare.ColOffset );
					}
				} else
				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}

			}
			//! MUSIC ================================================
			else
			if(type == Type.Music){
				// Music shows only the built-in music icon in its type color, with no remote
				// image, star label or background.
				color = mParams.ItemTypeColor[4];
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				IconPoolStart(pool, transform);
				// アイコン表示
				texture				= mLayout.setTexture( pool.image, 
					Setting.ItemIcon.Icon.clone
						.set( mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicIcon) )
						.set(color)
						.set(pool.root.transform) );
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone
							.set(color)
							.set(pool.root.transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite( pool.dummy,
					Setting.ItemIcon.Dummy.clone.set(pool.root.transform) );

				if(type == Type.Rare || type == Type.RareWindow){
					if(target != null && functionName != null){
						col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Rare.ColSize, Setting.ItemIcon.Rare.ColOffset );
					}
				} else
				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}
			}
			//! ITEM =================================================
			else if((type == Type.None) || string.IsNullOrEmpty(data) || !Setting.Item.Data.ContainsKey(data)) {
				// Blank placeholder: reached for type None, and for any type not handled above
				// whose data is empty or not a key of Setting.Item.Data. It shows the frame and
				// the add sign, with no collider.
				color 				= Setting.ItemIcon.Select.color;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				IconPoolStart(pool, transform);
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone.set(pool.root.transform) ));
				//アイコン表示
				mLayout.setSprite( pool.icon,
					Setting.ItemIcon.Add.clone.set(pool.root.transform) );

			} else
			if(type == Type.Disable) {
				// Like the placeholder, but frame and add sign are set up with the additional
				// value 50; no collider is added.
				color 				= Setting.ItemIcon.Select.color;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				IconPoolStart(pool, transform);
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone
							.set(pool.root.transform)
							.set(50) ));
				//アイコン表示
				mLayout.setSprite( pool.icon,
					Setting.ItemIcon.Add.clone.set(pool.root.transform).set(50) );

			} else {
				// Item icons: item and color come from the item's data, and c, the placeholder's
				// tint, starts out equal to color.
				item 				= Setting.Item.Data[data];
				color				= mParams.GetItemTypeColor(data);
				Color c				= color;
				mLayout.AlternativeImageType altType	= mLayout.AlternativeImageType.Item;
				
				// The placeholder image follows the item's own type, and a later match would
				// override an earlier one. Prizm and PrizmPiece items tint it with mLayout.color()
				// instead of the item color.
				if(item.item.type == mParams.ItemType.Tuner){
					altType	= mLayout.AlternativeImageType.Tuner;
				}
				if(item.item.type == mParams.ItemType.ScoutMap){
					altType	= mLayout.AlternativeImageType.ScoutMap;
				}
				if(item.item.type == mParams.ItemType.Music){
					altType	= mLayout.AlternativeImageType.MusicIcon;
				}
				if(item.item.type == mParams.ItemType.ScoutTicket){
					altType	= mLayout.AlternativeImageType.ScoutTicket;
				}
				if(item.item.type == mParams.ItemType.PrizmPiece){
					altType	= mLayout.AlternativeImageType.PrizmPiece;
					c		= mLayout.color();
				}
				if(item.item.type == mParams.ItemType.Prizm){
					altType	= mLayout.AlternativeImageType.Prizm;
					c		= mLayout.color();
				}
				// RareWindow additionally marks the icon as a window.
				if(type == Type.RareWindow){
					isWindow = true;
				}
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				IconPoolStart(pool, transform);
				// アイコン表示
				texture				= mLayout.setTexture( pool.image, 
					Setting.ItemIcon.Icon.clone
						.set( mResource.Asset.getAlternativeImage(altType) )
						.set( c )
						.set(pool.root.transform) );
				// Same deferred swap as the pooled Tuner branch: Update replaces the placeholder
				// once mResource.Asset.images holds item.image.
				imageKey = item.image;

				if(loader != null){// ---- 指定した空のオブジェから画像参照が可能
					isLoaded = false;
					loader.AddComponent<LoadImage>().init( item.image, LoadImage.getURL(LoadImage.Type.ItemIcon), item.image, item.image, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(altType) );
				} else {
					isLoaded = false;
					gameObject.AddComponent<LoadImage>().init( item.image, LoadImage.getURL(LoadImage.Type.ItemIcon), item.image, item.image, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(altType) );
				}
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( pool.frame,
						Setting.ItemIcon.Frame.clone
							.set(color)
							.set(pool.root.transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite( pool.dummy,
					Setting.ItemIcon.Dummy.clone.set(pool.root.transform) );
				//星数表示
				rank				= mLayout.setLabel( pool.val,
					Setting.ItemIcon.Rank.clone
						.set(Localization.Get("Star")+(int)item.item.rarity)
						.set(pool.root.transform) );

				// Rare and RareWindow add a frame, the fixed "RARE DROP" title, the item's name, a
				// line and a background under this transform rather than pool.root.transform. They
				// use the rare selection sprite as their background.
				if(type == Type.Rare || type == Type.RareWindow){
					mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.ItemIcon.Rare.Frame.clone.set(transform)));// レア度表示に必要なパーツを生成
					mLayout.setLabelWidth( 1.0f,Setting.ItemIcon.Rare.Title, mLayout.setLabel(Setting.ItemIcon.Rare.Title.clone.set("RARE DROP").set(transform)));
					mLayout.setLabelWidth( 1.0f,Setting.ItemIcon.Rare.Label, mLayout.setLabel(Setting.ItemIcon.Rare.Label.clone.set(item.text.name).set(transform)));
					mLayout.setSprite(Setting.ItemIcon.Rare.Line.clone.set(transform));
					mLayout.setSprite(Setting.ItemIcon.Rare.Background.clone.set(transform));
					//選択ボタン背景表示
					bg					= mLayout.setSprite( pool.click,
											Setting.ItemIcon.Rare.Select.clone
												.set(UIBasicSprite.Type.Tiled)
												.set(pool.root.transform)
												.set(0) );
				} else {
					//選択ボタン背景表示
					bg					= mLayout.setSprite( pool.click,
											Setting.ItemIcon.Select.clone
												.set(UIBasicSprite.Type.Tiled)
												.set(pool.root.transform)
												.set(0) );
				}
				// Rare icons get a collider sized and offset by Setting.ItemIcon.Rare, others the
				// plain selection scale; in both cases target and functionName must be set.
				if(type == Type.Rare || type == Type.RareWindow){
					if(target != null && functionName != null){
						col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Rare.ColSize, Setting.ItemIcon.Rare.ColOffset );
					}
				} else
				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}
			}

			//! FG EFFECT =================================================

			if(type == Type.Rare || type == Type.RareWindow){
				// Three highlight sprites, all created inactive: rare icons use the rare selection
				// sprite untinted, others the selection sprite in color; the appear sprite also
				// receives TouchEffectMax.
				effectFGSprite	= mLayout.setSprite( pool.effectFG, Setting.ItemIcon.Rare.Select.clone.set(pool.root.transform).set(false) );
				appearFGSprite	= mLayout.setSprite( pool.appearFG, Setting.ItemIcon.Rare.Select.clone.set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax) );
				touchFGSprite	= mLayout.setSprite( pool.touchFG, Setting.ItemIcon.Rare.Select.clone.set(pool.root.transform).set(false) );
			} else {
				effectFGSprite	= mLayout.setSprite( pool.effectFG, Setting.ItemIcon.Select.clone.set(color).set(pool.root.transform).set(false) );
				appearFGSprite	= mLayout.setSprite( pool.appearFG, Setting.ItemIcon.Select.clone.set(color).set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax) );
				touchFGSprite	= mLayout.setSprite( pool.touchFG, Setting.ItemIcon.Select.clone.set(color).set(pool.root.transform).set(false) );
			}

			//! FAV =================================================

			fav				= mLayout.setSprite( pool.favicon, Setting.SkillIcon.Fav.clone.set(pool.root.transform).set(false) );
			// Disabled icons get their favourite mark in the skill icons' disable color.
			if(type == Type.Disable){
				fav.color		= Setting.SkillIcon.DisableColor;
			}

			//! その他 =================================================

			// 重なり順序調整
			effectFGSprite.depth		+= 1;
			// Raises the flash and appear sprites by one depth step and the touch sprite by two,
			// so the touch highlight draws above the other two.
			appearFGSprite.depth		+= 1;
			touchFGSprite.depth			+= 2;

			// 光らせる演出
			effectFG		= EffectController<Flash>.Prewarm( effectFGSprite.gameObject, data+"LightEffectFG", new Flash( effectFGSprite, Setting.Common.Effect.TouchEffectMax , 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT ) );
			// Effects are prewarmed under names built from data plus a fixed suffix: data "x"
			// gives "xLightEffectFG", "xLightEffectAppear" and "xLightEffectTouch". The flash
			// grows its sprite from its current scale to 1.5 times that scale.
			appearFG		= EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data+"LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
			touchFG			= EffectController<TouchAppear>.Prewarm( touchFGSprite.gameObject, data+"LightEffectTouch", 
							new TouchAppear( touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT ) );
			// The touch sprite starts at TouchAppear.Start with alpha 0, so it stays invisible
			// until clickDown plays touchFG.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha		= 0;

		} else {//---- スクロールしない（パーツ数=OBJ生成数）の場合

			//! EMPTY ================================================

			if(type == Type.Empty || type == Type.ItemEmpty){
				// Unpooled Empty and ItemEmpty: the same parts as the pooled branch, created
				// directly under this transform.
				color 				= Setting.ItemIcon.Select.color;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( Setting.ItemIcon.Frame.clone.set(transform) ));

				if(type == Type.Empty){
					//アイコン表示
					mLayout.setSprite(
						Setting.ItemIcon.Add.clone.set(transform) );
				}

				// ボタン用背景
				bg					= mLayout.setSprite(
										Setting.ItemIcon.Select.clone
											.set(UIBasicSprite.Type.Tiled)
											.set(transform)
											.set(0) );

				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}

			}
			//! PRIZM =================================================
			else
			if(type == Type.Prizm || type == Type.PrizmPiece){
				// Unlike the pooled branch, unpooled Prizm icons also request a remote image keyed
				// by data, with the prizm image as fallback, and register texture with
				// SetLoadedImage under the same key.
				color 				= Setting.ColorSet.Red.c;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				// アイコン表示
				texture				= mLayout.setTexture(
					Setting.ItemIcon.Icon.clone.set( mResource.Asset.getAlternativeImage(type==Type.Prizm? mLayout.AlternativeImageType.Prizm : mLayout.AlternativeImageType.PrizmPiece) ).set(transform).set(mLayout.color()) );
				// With a loader both components go on the loader object; otherwise LoadImage sits
				// on this object and SetLoadedImage on the texture's object.
				if(loader != null){// ---- 指定した空のオブジェから画像参照が可能
					loader.AddComponent<LoadImage>().init( data, LoadImage.getURL(LoadImage.Type.ItemIcon), data, data, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Prizm) );
					loader.AddComponent<SetLoadedImage>().init( data, texture );
				} else {
					gameObject.AddComponent<LoadImage>().init( data, LoadImage.getURL(LoadImage.Type.ItemIcon), data, data, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Prizm) );
					texture.gameObject.AddComponent<SetLoadedImage>().init( data, texture );
				}
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( Setting.ItemIcon.Frame.clone.set(transform).set(color) ));
				//各種特殊アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Dummy.clone.set(transform) );
			}
			//! TUNER MAP ================================================
			else
			if(type == Type.ScoutMap || type == Type.ScoutTicket){
				// Same layout as the pooled Scout branch, built without pool parts; data must be a
				// key of Setting.Map.Data.
				color 				= mParams.ItemTypeColor[8];
				Debug.Log(color);
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				// アイコン表示
				texture				= mLayout.setTexture(
					Setting.ItemIcon.Icon.clone
						.set( mResource.Asset.getAlternativeImage(type==Type.ScoutMap ? mLayout.AlternativeImageType.ScoutMap : mLayout.AlternativeImageType.ScoutTicket) )
						.set(color)
						.set(transform) );
				isLoaded			= true;//デフォルト画像で代替
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( Setting.ItemIcon.Frame.clone.set(color).set(transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Dummy.clone.set(transform) );
				//星数表示
				if(type != Type.TunerFusion){
					rank				= mLayout.setLabel(Setting.ItemIcon.Rank.clone.set(Localization.Get("Star")+(int)Setting.Map.Data[data].map.rank).set(transform));
					//選択ボタン背景表示
					bg					= mLayout.setSprite( Setting.ItemIcon.Select.clone
											.set(UIBasicSprite.Type.Tiled)
											.set(transform)
											.set(0) );
				}
				if(type == Type.Rare || type == Type.RareWindow){
					if(target != null && functionName != null){
						col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Rare.ColSize, Setting.ItemIcon.Rare.ColOffset );
					}
				} else
				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}
			}
			//! TUNER ================================================
			else
			if(type == Type.Tuner || type == Type.TunerFusion || type == Type.TunerName){
				// Unpooled tuners use the generic item placeholder and fallback instead of the
				// tuner one. They rely on SetLoadedImage rather than Update, since imageKey is not
				// set here.
				color = mParams.attributionColor[(int)Setting.Tuner.Data[data].tuner.attribution];
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				// アイコン表示
				texture				= mLayout.setTexture(
					Setting.ItemIcon.Icon.clone.set( mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Item) ).set(color).set(transform) );
				if(loader != null){// ---- 指定した空のオブジェから画像参照が可能
					loader.AddComponent<LoadImage>().init( Setting.Tuner.Data[data].image, LoadImage.getURL(LoadImage.Type.ItemIcon), Setting.Tuner.Data[data].image, Setting.Tuner.Data[data].image, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Item) );
					loader.AddComponent<SetLoadedImage>().init( Setting.Tuner.Data[data].image, texture );
				} else {
					gameObject.AddComponent<LoadImage>().init( Setting.Tuner.Data[data].image, LoadImage.getURL(LoadImage.Type.ItemIcon), Setting.Tuner.Data[data].image, Setting.Tuner.Data[data].image, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Item) );
					texture.gameObject.AddComponent<SetLoadedImage>().init( Setting.Tuner.Data[data].image, texture );
				}
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( Setting.ItemIcon.Frame.clone.set(color).set(transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Dummy.clone.set(transform) );
				// Same option rules as the pooled half: nothing for TunerFusion, and for TunerName
				// a badge at NamePosition without stars or background.
				if(type != Type.TunerFusion){
					if(type != Type.TunerName){
						// 星数
						rank = mLayout.setLabel(
							Setting.ItemIcon.Rank.clone.set(Localization.Get("Star")+(int)Setting.Tuner.Data[data].tuner.rank).set(transform) );
						//選択ボタン背景表示
						bg = mLayout.setSprite(Setting.ItemIcon.Select.clone
											.set(UIBasicSprite.Type.Tiled)
											.set(transform)
											.set(0) );
						option						= mLayout.setObject( Setting.SkillIcon.Option.Design.clone.set(transform).set(false) );
						optionBG					= mLayout.setSprite( Setting.SkillIcon.Option.Frame.clone.set(UIBasicSprite.Type.Sliced).set(option.transform) );
						optionLabel					= mLayout.setLabelWidth( Setting.SkillIcon.Option.Label, mLayout.setLabel( Setting.SkillIcon.Option.Label.clone.set(string.Empty).set(option.transform) ) );
					} else {
						option						= mLayout.setObject( Setting.SkillIcon.Option.Design.clone.set(Setting.SkillIcon.Option.NamePosition).set(transform).set(false) );
						optionBG					= mLayout.setSprite( Setting.SkillIcon.Option.Frame.clone.set(UIBasicSprite.Type.Sliced).set(option.transform) );
						optionLabel					= mLayout.setLabelWidth( Setting.SkillIcon.Option.Label, mLayout.setLabel( Setting.SkillIcon.Option.Label.clone.set(string.Empty).set(option.transform) ) );
					}
				}
				if(type == Type.Rare || type == Type.RareWindow){
					if(target != null && functionName != null){
						col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Rare.ColSize, Setting.ItemIcon.Rare.ColOffset );
					}
				} else
				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}
			}
			//! MUSIC ================================================
			else
			if(type == Type.Music){
				// Music uses the built-in icon only, as in the pooled half.
				color = mParams.ItemTypeColor[4];
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				// アイコン表示
				texture				= mLayout.setTexture(
					Setting.ItemIcon.Icon.clone.set( mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicIcon) ).set(color).set(transform) );
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( Setting.ItemIcon.Frame.clone.set(color).set(transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Dummy.clone.set(transform) );

				if(type == Type.Rare || type == Type.RareWindow){
					if(target != null && functionName != null){
						col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Rare.ColSize, Setting.ItemIcon.Rare.ColOffset );
					}
				} else
				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}
			}
			//! ITEM =================================================
			else if((type == Type.None) || string.IsNullOrEmpty(data) || !Setting.Item.Data.ContainsKey(data)) {
				// Same placeholder rule as the pooled half: None, empty data or data missing from
				// Setting.Item.Data.
				color 				= Setting.ItemIcon.Select.color;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( Setting.ItemIcon.Frame.clone.set(transform) ));
				//アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Add.clone.set(transform) );

			} else
			if(type == Type.Disable) {
				// Same dimmed frame and add sign as the pooled Disable branch, without pool parts.
				color 				= Setting.ItemIcon.Select.color;
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( Setting.ItemIcon.Frame.clone.set(transform).set(50) ));
				//アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Add.clone.set(transform).set(50) );
			} else {
				// Unpooled items always use the Item placeholder and take color from ItemTypeColor
				// indexed by the item type's integer value. The pooled branch calls
				// GetItemTypeColor and picks a type-specific placeholder instead.
				item 				= Setting.Item.Data[data];
				color				= mParams.ItemTypeColor[(int)item.item.type];
				if(type == Type.RareWindow){
					isWindow = true;
				}
				//コンテナ作成
				mLayout.setObject( gameObject, 	
					Setting.ItemIcon.Design.clone.set(parent).set(position) );
				// アイコン表示
				texture				= mLayout.setTexture(
					Setting.ItemIcon.Icon.clone.set( mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Item) ).set(color).set(transform) );
				// The image reaches texture through SetLoadedImage; isLoaded stays true, so Update
				// does nothing for this icon.
				if(loader != null){// ---- 指定した空のオブジェから画像参照が可能
					loader.AddComponent<LoadImage>().init( item.image, LoadImage.getURL(LoadImage.Type.ItemIcon), item.image, item.image, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Item) );
					loader.AddComponent<SetLoadedImage>().init( item.image, texture );
				} else {
					gameObject.AddComponent<LoadImage>().init( item.image, LoadImage.getURL(LoadImage.Type.ItemIcon), item.image, item.image, Setting.ItemIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Item) );
					texture.gameObject.AddComponent<SetLoadedImage>().init( item.image, texture );
				}
				//外枠表示
				frame				= mLayout.setSpriteAttribute( mLayout.SpriteType.None, 
					mLayout.setSprite( Setting.ItemIcon.Frame.clone.set(color).set(transform) ));
				//各種特殊アイコン表示
				mLayout.setSprite(
					Setting.ItemIcon.Dummy.clone.set(transform) );
				//星数表示
				rank				= mLayout.setLabel(
					Setting.ItemIcon.Rank.clone.set(Localization.Get("Star")+(int)item.item.rarity).set(transform) );
				// ボタン用背景
				if(type == Type.Rare || type == Type.RareWindow){
					// Rare decorations as in the pooled half, parented to this transform.
					mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.ItemIcon.Rare.Frame.clone.set(transform)));// レア度表示に必要なパーツを生成
					mLayout.setLabelWidth( 1.0f,Setting.ItemIcon.Rare.Title, mLayout.setLabel(Setting.ItemIcon.Rare.Title.clone.set("RARE DROP").set(transform)));
					mLayout.setLabelWidth( 1.0f,Setting.ItemIcon.Rare.Label, mLayout.setLabel(Setting.ItemIcon.Rare.Label.clone.set(item.text.name).set(transform)));
					mLayout.setSprite(Setting.ItemIcon.Rare.Line.clone.set(transform));
					mLayout.setSprite(Setting.ItemIcon.Rare.Background.clone.set(transform));
					//選択ボタン背景表示
					bg = mLayout.setSprite(Setting.ItemIcon.Rare.Select.clone
											.set(UIBasicSprite.Type.Tiled)
											.set(transform)
											.set(0) );
				} else {
					//選択ボタン背景表示
					bg = mLayout.setSprite(Setting.ItemIcon.Select.clone
											.set(UIBasicSprite.Type.Tiled)
											.set(transform)
											.set(0) );
				}

				// Collider rules match the pooled item branch: rare size and offset for Rare and
				// RareWindow, selection scale otherwise.
				if(type == Type.Rare || type == Type.RareWindow){
					if(target != null && functionName != null){
						col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Rare.ColSize, Setting.ItemIcon.Rare.ColOffset );
					}
				} else
				if(target != null && functionName != null){
					col = mLayout.AddWidgetCollider( gameObject, Setting.ItemIcon.Select.scale );
				}
				if(!isDisable && col != null){
					col.enabled = true;
				}
			}
			//! FG EFFECT =================================================

			if(type == Type.Rare || type == Type.RareWindow){
				// Highlight, favourite, depth and effect setup mirror the pooled half, with every
				// sprite created under this transform.
				effectFGSprite	= mLayout.setSprite( Setting.ItemIcon.Rare.Select.clone.set(transform).set(false) );
				appearFGSprite	= mLayout.setSprite( Setting.ItemIcon.Rare.Select.clone.set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax) );
				touchFGSprite	= mLayout.setSprite( Setting.ItemIcon.Rare.Select.clone.set(transform).set(false) );
			} else {
				effectFGSprite	= mLayout.setSprite( Setting.ItemIcon.Select.clone.set(color).set(transform).set(false) );
				appearFGSprite	= mLayout.setSprite( Setting.ItemIcon.Select.clone.set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax) );
				touchFGSprite	= mLayout.setSprite( Setting.ItemIcon.Select.clone.set(color).set(transform).set(false) );
			}

			//! FAV =================================================

			fav				= mLayout.setSprite( Setting.SkillIcon.Fav.clone.set(transform).set(false) );
			if(type == Type.Disable){
				fav.color		= Setting.SkillIcon.DisableColor;
			}

			//! その他 =================================================

			// 重なり順序調整
			effectFGSprite.depth		+= 1;
			appearFGSprite.depth		+= 1;
			touchFGSprite.depth			+= 2;

			// 光らせる演出
			effectFG		= EffectController<Flash>.Prewarm( effectFGSprite.gameObject, data+"LightEffectFG", new Flash( effectFGSprite, Setting.Common.Effect.TouchEffectMax , 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT ) );
			appearFG		= EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data+"LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
			touchFG			= EffectController<TouchAppear>.Prewarm( touchFGSprite.gameObject, data+"LightEffectTouch", 
							new TouchAppear( touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT ) );
			// Touch highlight starts hidden until clickDown, as in the pooled half.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha		= 0;

		}
	}//setFrame
	/// <summary>
	/// Returns the pool entry when the icon is destroyed; unpooled icons have nothing to return
	/// here.
	/// </summary>
	void OnDestroy(){
		if(!isUsePool){
			return;
		}
		IconPoolEnd(pool);
	} // OnDestroy
	
	/// <summary>
	/// Polls once per frame until the image cache holds an entry for imageKey, then swaps the
	/// placeholder for it. Returns early while imageKey is empty or no texture was created.
	/// </summary>
	private void Update(){
		if(isLoaded){return;}
		if(string.IsNullOrEmpty(imageKey) || texture == null){return;}
		// The key is checked before indexing, so the lookup cannot miss; after the swap isLoaded
		// stops further polling.
		if(mResource.Asset.images.ContainsKey(imageKey)){
			isLoaded			= true;
			texture.mainTexture	= mResource.Asset.images[imageKey];
		}
	}
	/// <summary>
	/// Shows or hides the favourite mark; does nothing when fav was not built.
	/// </summary>
	public void setFav(bool isFav){
		if(fav == null){return;}
		fav.gameObject.SetActive(isFav);
	}
	/// <summary>
	/// Uses the character icon's option frame and label colors as defaults.
	/// </summary>
	public void setOption( string label ){
		setOption( label, Setting.CharactorIcon.Option.Frame.color, Setting.CharactorIcon.Option.Label.color );
	}
	/// <summary>
	/// Only Tuner and TunerName icons have a badge; for others option is null and the call returns.
	/// The label width is refitted after the text changes, then the badge is shown.
	/// </summary>
	public void setOption( string label, Color bgColor, Color fgColor ){
		if(option == null){return;}
		optionLabel.text									= label;
		mLayout.setLabelWidth( 1.0f, Setting.SkillIcon.Option.Label, optionLabel );
		optionBG.color										= bgColor;
		optionLabel.color									= fgColor;
		option.SetActive( true );
	}
	//お気に入りチェックマーク用
	public void setCheck(bool isFav){
		// Turns the favourite sprite into a green check mark. Sprite name and color are not
		// restored afterwards, so a later setFav shows the check mark too.
		if(fav == null){return;}
		fav.spriteName		= "CheckIcon";
		fav.color			= Setting.ColorSet.Green.c;
		fav.gameObject.SetActive(isFav);
	}

	/// <summary>
	/// Re-enables clicks; when no collider exists, only the flag changes.
	/// </summary>
	public void setActive(){
		isDisable			= false;
		if(col != null){col.enabled	= true;}
		if(col != null){col.enabled	= true;}
	}
	/// <summary>
	/// Blocks clicks through the collider without changing how the icon looks.
	/// </summary>
	public void setDisable(){
		isDisable			= true;
		if(col != null){col.enabled	= false;}
		if(col != null){col.enabled	= false;}
	}
	/// <summary>
	/// Blocks clicks like setDisable and also dims the image, frame and star label wherever they
	/// exist.
	/// </summary>
	public void setHidden(){
		isDisable			= true;
		if(col != null){col.enabled	= false;}
		if(col != null){col.enabled	= false;}
		if(texture != null){
			texture.color				= Setting.ItemIcon.DisableBGColor;
		}
		if(frame != null){
			frame.color					= Setting.ItemIcon.DisableBGColor;
		}
		if(rank != null){
			rank.color					= Setting.ItemIcon.DisableColor;
		}
	}

	/// <summary>
	/// Marks the icon selected and recolors its background with DisableBGColor at the selection
	/// color's alpha. bg must exist here: it is assigned only for Empty, ItemEmpty, Scout, Tuner
	/// and item icons.
	/// </summary>
	public void setSelect(){
		isSelect = true;
		
		bg.color	= mLayout.color(Setting.ItemIcon.DisableBGColor, Setting.ItemIcon.Select.color.a);		
	}
	#region SET
	
	//SET類
	public new ItemIcon set( UIDragScrollView panel){
		// new hides the base set so chained calls keep the ItemIcon type; the base call does the
		// work.
		base.set(panel);
		return this;
	}
	
	/// <summary>
	/// Same chaining wrapper for a gesture watcher.
	/// </summary>
	public new ItemIcon set( mGestureWatcher panel){
		base.set(panel);
		return this;
	}
	
	#endregion
}
