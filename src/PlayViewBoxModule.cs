/*
 * Builds one tappable entry for a play-history list: a frame with a song title, a play time, an
 * optional battle badge and a thumbnail, plus three prewarmed highlight effects. A static
 * Initialize creates the GameObject, copies its arguments into fields and calls setFrame. setFrame
 * lays out every widget, either on a box taken from a pool or on new widgets under this transform.
 * Update then polls the shared image cache until the thumbnail keyed by the song ID arrives. Taps
 * forward the entry's BoxStructure to the target object through SendMessage, and OnDestroy returns
 * a pooled box.
 */
using System;
using UnityEngine;

public class PlayViewBoxModule : ItemModule
{
	/// <summary>
	/// Value-type record of one play-history entry. Because it is a struct, each copy stored in a
	/// box or passed through SendMessage is separate, but the CharaData references and arrays
	/// inside it are shared.
	/// </summary>
	public struct BoxStructure
	{
		public string			musicID;
		public string			name;
		public string			text;
		public string			mediaID;
		public CharaData			me;
		public CharaData			enemy;
		/// <summary>
		/// mes and enemies hold extra party members. PlayViewInfoModule uses them to pick the multi
		/// layouts, drawing me or enemy at slot 0 and each array element at the following slots.
		/// </summary>
		public CharaData[]		mes;
		public CharaData[]		enemies;
		/// <summary>
		/// Unix time, converted to local time for the label only when mediaID is empty.
		/// </summary>
		public long				time;
		public string			uri;
		public bool				isNetwork;
		
		public BoxStructure(bool isNetwork, string uri, string name, string text, string musicID, long time, string mediaID, CharaData me, CharaData enemy, CharaData[] mes, CharaData[] enemies)
		{
			this.uri		= uri;
			this.name		= name;
			this.text		= text;
			this.musicID	= musicID;
			this.time		= time;
			this.mediaID	= mediaID;
			this.isNetwork	= isNetwork;
			this.me			= me;
			this.enemy		= enemy;
			this.mes		= mes;
			this.enemies	= enemies;
		}
	}
	
	public PlayViewBoxModule.Mode		mode;
	/// <summary>
	/// When true, setFrame builds on a box taken from ItemModule's pool and OnDestroy hands it
	/// back; the 7-argument Initialize sets it to true exactly when not in game.
	/// </summary>
	public bool							isUsePool;
	
	protected BoxPoolStructure			pool;
	public BoxStructure				data;
	
	protected FixedSetting.Music		music;
	protected FixedSetting.MediaEvent	media;
	protected UITexture					texture;
	protected UILabel					title;
	protected UILabel					label;
	protected UIPanel					box;
	protected UILabel					gotItem;
	
	/// <summary>
	/// Starts true so Update does nothing until setFrame has started an image load; if setFrame
	/// returns early it stays true.
	/// </summary>
	protected bool						isLoaded	= true;
	/// <summary>
	/// Position index from Initialize, used only to build the object name.
	/// </summary>
	protected int						num;
	
	protected UISprite					clickFrame;
	
	public enum Mode
	{
		PlayView
	}
	
	public override void send ()
	{
		if (!enabled)
		{
			return;
		}
		
		if (target == null || functionName == null)
		{
			return;
		}
		
		// Uses SendMessage's default options, so the target must have a method named functionName;
		// the whole BoxStructure is passed as its single argument.
		target.SendMessage(functionName, data);
		
		base.send();
	}
	
	public override void sendLong ()
	{
		if (!enabled)
		{
			return;
		}
		
		if (target == null || functionName == null)
		{
			return;
		}
		
		// Long presses call functionName with "_long" appended, so "onSelect" becomes
		// "onSelect_long"; DontRequireReceiver lets a target skip long-press handling without an
		// error.
		target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}

	public override void clickDown ()
	{
		if (!enabled)
		{
			return;
		}
		// clickFrame is set only by a completed setFrame, so a null here means no frame and no
		// touchFG effect were built.
		if (clickFrame == null)
		{
			return;
		}
		// Plays the prewarmed touch flash; touchFG is assigned in setFrame alongside clickFrame.
		touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
	}

	/// <summary>
	/// Only the guards remain; releasing a tap changes nothing visible here.
	/// </summary>
	public override void clickUp ()
	{
		if (!enabled)
		{
			return;
		}
		if (clickFrame == null)
		{
			return;
		}
	}
	
	public override void clickExec ()
	{
		send();
	}
	
	/// <summary>
	/// The fields must be set before setFrame, because it reads data, num, position, parent, target
	/// and isUsePool while building.
	/// </summary>
	public static PlayViewBoxModule Initialize (int num, GameObject target, string functionID, Mode mode, BoxStructure data, Transform transform, Vector3 position, bool isUsePool)
	{
		GameObject _object						= new GameObject();
		PlayViewBoxModule box						= _object.AddComponent<PlayViewBoxModule>();
		box.num = num;
		box.mode								= mode;
		box.target								= target;
		box.functionName						= functionID;
		box.isUsePool							= isUsePool;
		
		box.data								= data;
		box.parent								= transform;
		box.position							= position;
		box.setFrame();
		
		return box;
	}
	
	public static PlayViewBoxModule Initialize (int num, GameObject target, string functionID, Mode mode, BoxStructure data, Transform transform, Vector3 position)
	{
		// Pooling is on outside the game scene and off inside it.
		return Initialize(num, target, functionID, mode, data, transform, position, !mResource.Mode.inGame);
	}
	
	/// <summary>
	/// Passes a null target and function, so setFrame enables no collider and registers no keys,
	/// and send and sendLong return early: the entry is display-only.
	/// </summary>
	public static PlayViewBoxModule Initialize (int num, Mode mode, BoxStructure data, Transform transform, Vector3 position)
	{
		return Initialize(num, null, null, mode, data, transform, position);
	}
	
	protected override void setFrame ()
	{
		// An unknown musicID leaves the object empty: no widgets, no effects and no collider, and
		// isLoaded stays true.
		if (!Setting.Music.Data.ContainsKey(data.musicID))
		{
			return;
		}
		
		// Both branches build the same widgets. The pooled branch reuses the pool's existing
		// sprites and labels, parented to pool.root; the other branch creates new ones under
		// this.transform.
		if (isUsePool)
		{
			pool				= ItemModule.BoxObjectDequeue();
			music				= Setting.Music.Data[data.musicID];
			// Only musicID is checked; a non-empty mediaID is assumed to exist in
			// Setting.MediaEvent.Data.
			if (!string.IsNullOrEmpty(data.mediaID))
			{
				media				= Setting.MediaEvent.Data[data.mediaID];
			}
			
			// Names the object from num and the song ID; num 3 with ID "m01" gives "9996_m01", so
			// a larger num gives smaller leading digits.
			mLayout.setObject(this.gameObject, Setting.InfomationBox.Design.clone
					.set(string.Empty + (9999 - num) + "_" + music.ID)
					.set(position)
					.set(parent));
			
			
			// Attaches the dequeued box to this transform before any pooled widget is set up on
			// pool.root.
			ItemModule.BoxPoolStart(pool, this.transform);
			mLayout.setSprite(pool.dummy, Setting.InfomationBox.Dummy.clone
					.set(pool.root.transform)
					.set(UIBasicSprite.Type.Simple));
			
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.frame, Setting.InfomationBox.Background.clone
					.set(pool.root.transform)));
			
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.fore, Setting.InfomationBox.Foreground.clone
					.set(pool.root.transform)));
			
			// gotItem sits under this.transform in both branches and starts hidden; setDisable
			// shows it.
			gotItem = mLayout.setLabel(Setting.InfomationBox.Artist.GotLabel.clone
					.set(this.transform)
					.set(Localization.Get("ItemIsGot"))
					.set(false));
			
			clickFrame = mLayout.setSprite(pool.click, Setting.InfomationBox.Select.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(pool.root.transform).set(0));
			
			// An entry with a mediaID shows the media event's name and its view date. Otherwise it
			// shows the song name and the Unix play time converted to local time. Both dates use
			// the localized PlayViewTimeFormat inside the PlayViewTime template.
			if (!string.IsNullOrEmpty(data.mediaID))
			{
				title						= mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone
						.set(media.text.name)
						.set(pool.root.transform)));

				label						= mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Artist.Label, mLayout.setLabel(pool.val, Setting.InfomationBox.Artist.Label.clone
						.set(string.Format(Localization.Get("PlayViewTime"), Setting.MediaEvent.Data[data.mediaID].media.getViewDate().ToString(Localization.Get("PlayViewTimeFormat"))))
						.set(pool.root.transform)));
			}
			else
			{
				title						= mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone
						.set(music.text.name)
						.set(pool.root.transform)));
				
				label						= mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Artist.Label, mLayout.setLabel(pool.val, Setting.InfomationBox.Artist.Label.clone
						.set(string.Format(Localization.Get("PlayViewTime"), new DateTimeOffset(mUtil.UnixTime2DateTime(data.time)).ToLocalTime().ToString(Localization.Get("PlayViewTimeFormat"))))
						.set(pool.root.transform)));
			}
			
			// オンライン対戦
			if (!string.IsNullOrEmpty(data.mediaID))
			{
				// A non-empty mediaID wins and shows the OnAirBattle text; otherwise isNetwork
				// shows RealTimeBattle, and with neither no badge is drawn. Badge widgets are
				// always created new under this.transform, even when pooling.
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone
						.set(this.transform)));
				
				mLayout.setLabelWidth(1.0f, Setting.InfomationBox.User.Infomation.Label, mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone
						.set(this.transform)
						.set(Localization.Get("OnAirBattle"))));
			}
			// リアルタイム対戦
			else if (data.isNetwork)
			{
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone
						.set(this.transform)));
				
				mLayout.setLabelWidth(1.0f, Setting.InfomationBox.User.Infomation.Label, mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone
						.set(this.transform)
						.set(Localization.Get("RealTimeBattle"))));
			}

			mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(pool.root.transform));
			
			// Shows the alternative music image until Update swaps in the loaded thumbnail.
			texture = mLayout.setTexture(pool.image, Setting.InfomationBox.Music.Icon.clone
					.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music))
					.set(pool.root.transform));
			
			// Arms Update's polling; LoadImage below is started with music.ID, the same key Update
			// looks up in mResource.Asset.images.
			isLoaded						= false;
			
			this.gameObject.AddComponent<LoadImage>().init(music.ID, LoadImage.getURL(LoadImage.Type.MusicThumb), music.music.miniThumb, music.music.miniThumb, Setting.InfomationBox.Music.Size, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music), false);
			// Crops the shown part of the thumbnail to the configured Trim rectangle.
			texture.uvRect					= Setting.InfomationBox.Music.Trim;
			
			// エフェクト準備
			effectFGSprite					= mLayout.setSprite(pool.effectFG, Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(Setting.ColorSet.Blue.c)
				.set(pool.root.transform)
				.set(false));
			appearFGSprite					= mLayout.setSprite(pool.appearFG, Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(Setting.ColorSet.Blue.c)
				.set(pool.root.transform)
				.set(false)
				.set(Setting.Common.Effect.TouchEffectMax));
			touchFGSprite					= mLayout.setSprite(pool.touchFG, Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(Setting.ColorSet.Blue.c)
				.set(pool.root.transform)
				.set(false));
			
			// Raising depth draws the effect sprites over the frame, with the touch sprite one
			// step above the flash and appear sprites.
			effectFGSprite.depth			+= 1;
			appearFGSprite.depth			+= 1;
			touchFGSprite.depth				+= 2;
			
			// Each effect is prewarmed under a key made of the song ID plus a fixed suffix; the
			// flash grows the sprite from its current scale to 1.5 times that scale.
			effectFG						= EffectController<Flash>.Prewarm(effectFGSprite.gameObject, music.ID + "LightEffectFG", new Flash(
				effectFGSprite,
				Setting.Common.Effect.TouchEffectMax, 0,
				effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f,
				Setting.Common.Effect.LightEffectTime,
				mTransform.EASETYPE.QUART_OUT));
			appearFG						= EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, music.ID + "LightEffectAppear", new Lighting(
				appearFGSprite, Setting.Common.Effect.LightEffectSize,
				Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime,
				mTransform.EASETYPE.QUAD_OUT));
			touchFG							= EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, music.ID + "LightEffectTouch", new TouchAppear(
				touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd,
				Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime,
				mTransform.EASETYPE.QUINT_OUT));
			// The touch sprite starts at TouchAppear.Start and fully transparent, so nothing shows
			// until clickDown plays it.
			touchFGSprite.drawRegion		= TouchAppear.Start;
			touchFGSprite.alpha				= 0.0f;
		}
		else
		{
			// Unpooled build: the same steps as above, with every widget created new under
			// this.transform; gotItem comes later in this order but still starts hidden.
			music							= Setting.Music.Data[data.musicID];
			if (!string.IsNullOrEmpty(data.mediaID))
			{
				media						= Setting.MediaEvent.Data[data.mediaID];
			}
			
			mLayout.setObject(this.gameObject, Setting.InfomationBox.Design.clone
					.set(string.Empty + (9999 - num) + "_" + music.ID)
					.set(position)
					.set(parent));
			
			
			mLayout.setSprite(Setting.InfomationBox.Dummy.clone
					.set(this.transform)
					.set(UIBasicSprite.Type.Simple));
			
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone
					.set(this.transform)));
			
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone
					.set(this.transform)));
			
			clickFrame = mLayout.setSprite(Setting.InfomationBox.Select.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(this.transform).set(0));
			
			if (!string.IsNullOrEmpty(data.mediaID))
			{
				title						= mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone
						.set(media.text.name)
						.set(this.transform)));

				label						= mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Artist.Label, mLayout.setLabel(Setting.InfomationBox.Artist.Label.clone
						.set(string.Format(Localization.Get("PlayViewTime"), Setting.MediaEvent.Data[data.mediaID].media.getViewDate().ToString(Localization.Get("PlayViewTimeFormat"))))
						.set(this.transform)));
			}
			else
			{
				title						= mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone
						.set(music.text.name)
						.set(this.transform)));
				
				label						= mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Artist.Label, mLayout.setLabel(Setting.InfomationBox.Artist.Label.clone
						.set(string.Format(Localization.Get("PlayViewTime"), new DateTimeOffset(mUtil.UnixTime2DateTime(data.time)).ToLocalTime().ToString(Localization.Get("PlayViewTimeFormat"))))
						.set(this.transform)));
			}
			
			// オンライン対戦
			if (!string.IsNullOrEmpty(data.mediaID))
			{
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone
						.set(this.transform)));
				
				mLayout.setLabelWidth(1.0f, Setting.InfomationBox.User.Infomation.Label, mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone
						.set(this.transform)
						.set(Localization.Get("OnAirBattle"))));
			}
			// リアルタイム対戦
			else if (data.isNetwork)
			{
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone
						.set(this.transform)));
				
				mLayout.setLabelWidth(1.0f, Setting.InfomationBox.User.Infomation.Label, mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone
						.set(this.transform)
						.set(Localization.Get("RealTimeBattle"))));
			}

			gotItem = mLayout.setLabel(Setting.InfomationBox.Artist.GotLabel.clone
					.set(this.transform)
					.set(Localization.Get("ItemIsGot"))
					.set(false));
			
			mLayout.setSprite(Setting.InfomationBox.Line.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(this.transform));
			
			texture = mLayout.setTexture(Setting.InfomationBox.Music.Icon.clone
					.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music))
					.set(this.transform));
			
			isLoaded						= false;
			
			this.gameObject.AddComponent<LoadImage>().init(music.ID, LoadImage.getURL(LoadImage.Type.MusicThumb), music.music.miniThumb, music.music.miniThumb, Setting.InfomationBox.Music.Size, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music), false);
			texture.uvRect					= Setting.InfomationBox.Music.Trim;
			
			// エフェクト準備
			effectFGSprite					= mLayout.setSprite(Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(Setting.ColorSet.Blue.c)
				.set(this.transform)
				.set(false));
			appearFGSprite					= mLayout.setSprite(Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(Setting.ColorSet.Blue.c)
				.set(this.transform)
				.set(false)
				.set(Setting.Common.Effect.TouchEffectMax));
			touchFGSprite					= mLayout.setSprite(Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(Setting.ColorSet.Blue.c)
				.set(this.transform)
				.set(false));
			
			effectFGSprite.depth			+= 1;
			appearFGSprite.depth			+= 1;
			touchFGSprite.depth				+= 2;
			
			effectFG						= EffectController<Flash>.Prewarm(effectFGSprite.gameObject, music.ID + "LightEffectFG", new Flash(
				effectFGSprite,
				Setting.Common.Effect.TouchEffectMax, 0,
				effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f,
				Setting.Common.Effect.LightEffectTime,
				mTransform.EASETYPE.QUART_OUT));
			appearFG						= EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, music.ID + "LightEffectAppear", new Lighting(
				appearFGSprite, Setting.Common.Effect.LightEffectSize,
				Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime,
				mTransform.EASETYPE.QUAD_OUT));
			touchFG							= EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, music.ID + "LightEffectTouch", new TouchAppear(
				touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd,
				Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime,
				mTransform.EASETYPE.QUINT_OUT));
			touchFGSprite.drawRegion		= TouchAppear.Start;
			touchFGSprite.alpha				= 0.0f;
		}
		
		// With a target, the entry gets a collider sized ColSize and registers its GameObject in
		// the Main key group, using the window key manager when isWindow is set and the main one
		// otherwise.
		if (target != null)
		{
			col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.ColSize);
			if (col != null)
			{
				col.enabled				= true;
			}
			
			if (isWindow)
			{
				if (mResource.WinKeyManager != null)
				{
					mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
				}
			}
			else
			{
				if (mResource.MainKeyManager != null)
				{
					mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
				}
			}
		}
		else
		{
			// Without a target, any collider already present is disabled, so taps do not reach
			// send.
			if (col != null)
			{
				col.enabled				= false;
			}
		}
	}
	
	/// <summary>
	/// Only pooled entries return their box; unpooled widgets are children of this object and are
	/// destroyed with it.
	/// </summary>
	void OnDestroy ()
	{
		if (!isUsePool)
		{
			return;
		}
		
		ItemModule.BoxPoolEnd(pool);
	}
	
	/// <summary>
	/// Polls once per frame until the thumbnail keyed by music.ID appears in the shared cache, then
	/// assigns it and stops by setting isLoaded.
	/// </summary>
	void Update ()
	{
		if (isLoaded)
		{
			return;
		}
		
		if (string.IsNullOrEmpty(music.ID) || texture == null)
		{
			return;
		}
		
		if (mResource.Asset.images.ContainsKey(music.ID))
		{
			isLoaded					= true;
			texture.mainTexture			= mResource.Asset.images[music.ID];
		}
	}
	
	/// <summary>
	/// Greys out an owned entry and shows the "got" label; needs a completed setFrame, since
	/// gotItem, label, title and clickFrame are dereferenced.
	/// </summary>
	public void setDisable ()
	{
		if (col != null)
		{
			col.enabled					= false;
		}
		
		if (box != null)
		{
			box.cachedGameObject.SetActive(false);
		}
		gotItem.gameObject.SetActive(true);
		label.color                                                 = title.color                                                   = Setting.InfomationBox.DisableFGColor;
		clickFrame.color											= Setting.InfomationBox.DisableColor;
	}
	
	/// <summary>
	/// Marks the entry as the current one: the collider is disabled so it takes no more taps, and
	/// clickFrame is recolored. Like setDisable, it needs clickFrame from a completed setFrame.
	/// </summary>
	public void setHighlight ()
	{
		if (col != null)
		{
			col.enabled					= false;
		}
		
		clickFrame.color											= Setting.InfomationBox.HighLightColor;
	}
	
	/// <summary>
	/// Hides the base set so it returns this type, letting calls chain after Initialize; the
	/// mGestureWatcher overload below does the same.
	/// </summary>
	public new PlayViewBoxModule set (UIDragScrollView panel)
	{
		base.set(panel);
		
		return this;
	}
	
	public new PlayViewBoxModule set (mGestureWatcher panel)
	{
		base.set(panel);
		
		return this;
	}
}
