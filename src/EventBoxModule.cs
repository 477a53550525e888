/*
 * Shows one advertised event as a clickable UI box, with its title, description and thumbnail
 * looked up in Setting.Advertise.Data under the data key. One of the Initialize overloads creates
 * the GameObject and fills the fields, then calls setFrame, which builds all widgets either on
 * pooled objects or as fresh ones. It also prewarms three highlight effects and, when a target
 * exists, turns on a collider and registers with a keyboard manager. Update polls the shared image
 * cache until the thumbnail arrives. Clicks forward data to the target through SendMessage, and
 * OnDestroy returns the pool if one was taken.
 */
using UnityEngine;

/**
 * Buttonパーツのプレハブ.
 * 任意のメソッドを紐付けて稼動させます.
 * 対象のGameObjectに渡したいデータをdataに格納します.
 * <FUNCTION>.\n
 * void 任意のメソッド名(string data) ;\n
 */
public class EventBoxModule : ItemModule
{
	/// <summary>
	/// Mode has one value, EventWindow; in setFrame it sets isWindow, which picks the window key
	/// manager over the main one.
	/// </summary>
	public EventBoxModule.Mode mode;

	/// <summary>
	/// Chooses the pooled branch in setFrame and whether OnDestroy returns the pool; the
	/// eight-argument Initialize sets it to the negation of mResource.Mode.inGame.
	/// </summary>
	public bool isUsePool ;
	/// <summary>
	/// Taken in setFrame by BoxObjectDequeue and handed back by BoxPoolEnd in OnDestroy, so both
	/// must see the same instance.
	/// </summary>
	protected ItemModule.BoxPoolStructure pool ;

	public UITexture texture;
	/// <summary>
	/// Key into Setting.Advertise.Data, payload passed to the target on click, and prefix for the
	/// prewarmed effect names.
	/// </summary>
	protected string data;
	protected Color color;
	/// <summary>
	/// Only used for the object name "(9999 - num)_data": num 3 with data "a" gives "9996_a", so a
	/// larger num yields a smaller prefix.
	/// </summary>
	protected int num;

	protected UILabel title, explain;
	protected UISprite clickFrame;

	/// <summary>
	/// Starts true so Update does nothing; setFrame sets it false once a placeholder texture
	/// exists, and Update sets it true again when the thumbnail is found.
	/// </summary>
	protected bool isLoaded = true;

	public enum Mode
	{
		EventWindow,
	}

	/// <summary>
	/// Does nothing when disabled or when target or functionName is missing, so boxes made without
	/// a target never send; base.send runs only after the message is delivered.
	/// </summary>
	public override void send()
	{
		if (!enabled) return;
		if (target == null || functionName == null) return;
		target.SendMessage(functionName, data);
		base.send() ;
	}
	/// <summary>
	/// Appends "_long" to the method name and uses DontRequireReceiver, so a target without a
	/// long-press handler raises no error; base.sendLong is not called.
	/// </summary>
	public override void sendLong()
	{
		if (!enabled) return;
		if (target == null || functionName == null) return;
		target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// clickFrame is null only when setFrame returned early, and then touchFG was never prewarmed
	/// either, so this guard also keeps Play off an unset effect.
	/// </summary>
	public override void clickDown()
	{
		if (!enabled) return;
		if (clickFrame == null) return;
		touchFG.Play
		(
			1000L,
			touchFG.effect,
			new EffectController.EffectOption[]
			{
				EffectController.EffectOption.Disable
			}
		) ;
	}
	public override void clickUp()
	{
		if (!enabled) return;
		if (clickFrame == null) return;
	}

	/// <summary>
	/// Routes through send, so the same enabled and target checks apply.
	/// </summary>
	public override void clickExec()
	{
		send() ;
	}

	/// <summary>
	/// Every field that setFrame reads is assigned first, which is why setFrame is the last step.
	/// </summary>
	public static EventBoxModule Initialize
	(
		int num,
		GameObject target, string functionID,
		EventBoxModule.Mode mode, string data, Color color,
		Transform transform, Vector3 position, bool isUsePool
	)
	{
		GameObject m = new GameObject() ;
		EventBoxModule component = m.AddComponent<EventBoxModule>() ;
		component.num = num ;

		component.mode = mode ;
		component.target = target ;
		component.functionName = functionID ;
		component.isUsePool = isUsePool ;

		component.data = data ;
		component.parent = transform ;
		component.color = color ;
		component.position = position;
		component.setFrame() ;

		return component ;
	}

	/// <summary>
	/// Leaves the pooling decision to the current game mode.
	/// </summary>
	public static EventBoxModule Initialize
	(
		int num,
		GameObject target, string functionID,
		EventBoxModule.Mode mode, string data, Color color,
		Transform transform, Vector3 position
	)
	{
		return Initialize
		(
			num,
			target, functionID,
			mode, data, color,
			transform, position, ! mResource.Mode.inGame
		) ;
	}

	/// <summary>
	/// Passes a null target and function, so setFrame adds no collider and send never fires.
	/// </summary>
	public static EventBoxModule Initialize
	(
		int num,
		EventBoxModule.Mode mode, string data, Color color,
		Transform transform, Vector3 position
	)
	{
		return Initialize
		(
			num,
			null, null,
			mode, data, color,
			transform, position
		) ;
	}

	protected override void setFrame()
	{
		// When data has no advertise entry, no widget is built: clickFrame, title, explain and
		// texture stay null and isLoaded stays true.
		if (!Setting.Advertise.Data.ContainsKey(data)) return;

		// The two branches use the same settings; the pooled one hands pool objects to the mLayout
		// calls and parents them to pool.root, the other creates new widgets under this transform.
		if (isUsePool)
		{
			//プールからの取得
			pool = BoxObjectDequeue() ;
			if (mode == EventBoxModule.Mode.EventWindow)
			{
				isWindow = true ;
			}
			mLayout.setObject
			(
				gameObject,
				Setting.InfomationBox.Design
					.clone
					.set("" + (9999 - num) + "_" + data)
					.set(position)
					.set(parent)
			);

			// BoxPoolStart runs after setObject has placed gameObject, and the pool parts are laid
			// out only after it.
			BoxPoolStart(pool, transform) ;
			mLayout.setSprite
			(
				pool.frame,

				Setting.InfomationBox.Event.Background
					.clone
					.set(pool.root.transform)
					.set(UIBasicSprite.Type.Tiled)
			) ;
			mLayout.setSprite
			(
				pool.dummy,
				Setting.InfomationBox.Event.Dummy
					.clone
					.set(pool.root.transform)
					.set(UIBasicSprite.Type.Simple)
			) ;

			// The texture first shows the alternative menu image, and Update replaces it once the
			// thumbnail reaches mResource.Asset.images.
			texture = mLayout.setTexture
			(
				pool.image,
				Setting.InfomationBox.Event.Thumb
					.clone
					.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage))
					.set(pool.root.transform)
			) ;
			isLoaded = false;

			// LoadImage gets the thumb value as key together with the advertise thumbnail URL;
			// Update only watches the image cache for that key.
			LoadImage load = gameObject.AddComponent<LoadImage>();
			load.init
			(
				Setting.Advertise.Data[data].ad.thumb,
				LoadImage.getURL(LoadImage.Type.AdvertiseThumb),
				Setting.Advertise.Data[data].ad.thumb,
				Setting.Advertise.Data[data].ad.thumb,
				Setting.InfomationBox.Event.Thumb.scale,
				null,
				mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)
			);

			clickFrame = mLayout.setSprite
			(
				pool.click,
				Setting.InfomationBox.Event.Select
					.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(pool.root.transform).set(0)
			);
			title = mLayout.setLabelWidth
			(
				1, Setting.InfomationBox.Event.Title,
				mLayout.setLabel
				(
					pool.label,
					Setting.InfomationBox.Event.Title
						.clone
						.set(Setting.Advertise.Data[data].text.name)
						.set(pool.root.transform)
				)
			);
			explain = mLayout.setLabelWidth
			(
				1, Setting.InfomationBox.Event.Label,
				mLayout.setLabel
				(
					pool.val,
					Setting.InfomationBox.Event.Label
						.clone
						.set(Setting.Advertise.Data[data].text.text)
						.set(pool.root.transform)
				)
			);

			effectFGSprite = mLayout.setSprite
			(
				pool.effectFG,
				Setting.InfomationBox.Event.Select
					.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(color)
					.set(pool.root.transform).set(false)
			);
			appearFGSprite = mLayout.setSprite
			(
				pool.appearFG,
				Setting.InfomationBox.Event.Select
					.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(color)
					.set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax)
			);
			touchFGSprite = mLayout.setSprite
			(
				pool.touchFG,
				Setting.InfomationBox.Event.Select
					.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(color)
					.set(pool.root.transform).set(false)
			);
			// The flash and appear overlays sit one depth above the Select base, and the touch
			// overlay two above, so the touch effect draws over both.
			effectFGSprite.depth += 1 ;
			appearFGSprite.depth += 1 ;
			touchFGSprite.depth += 2 ;

			// Effect names are prefixed with data, so boxes for different advertise keys prewarm
			// under different names.
			effectFG = EffectController<Flash>.Prewarm
			(
				effectFGSprite.gameObject, data + "LightEffectFG",
				new Flash
				(
					effectFGSprite,
					Setting.Common.Effect.TouchEffectMax,
					0,
					effectFGSprite.transform.localScale,
					effectFGSprite.transform.localScale * 1.5f,
					Setting.Common.Effect.LightEffectTime,
					mTransform.EASETYPE.QUART_OUT
				)
			) ;
			appearFG =  EffectController<Lighting>.Prewarm
			(
				appearFGSprite.gameObject, data + "LightEffectAppear",
				new Lighting
				(
					appearFGSprite,
					Setting.Common.Effect.LightEffectSize,
					Setting.Common.Effect.LightEffectOnTime,
					Setting.Common.Effect.LightEffectOffTime,
					mTransform.EASETYPE.QUAD_OUT
				)
			) ;
			touchFG =  EffectController<TouchAppear>.Prewarm
			(
				touchFGSprite.gameObject, data + "LightEffectTouch",
				new TouchAppear
				(
					touchFGSprite,
					0,
					Setting.Common.Effect.TouchEffectMax,
					Setting.Common.Effect.TouchEffectEnd,
					Setting.Common.Effect.LightEffectOnTime,
					Setting.Common.Effect.LightEffectOffTime,
					mTransform.EASETYPE.QUINT_OUT
				)
			) ;
			// The touch overlay starts at its start region with alpha 0, so it stays invisible
			// until clickDown plays touchFG.
			touchFGSprite.drawRegion = TouchAppear.Start ;
			touchFGSprite.alpha = 0 ;
		}
		else
		{
			if (mode == EventBoxModule.Mode.EventWindow)
			{
				isWindow = true ;
			}

			mLayout.setObject
			(
				gameObject,
				Setting.InfomationBox.Design
					.clone
					.set("" + (9999 - num) + "_" + data)
					.set(position)
					.set(parent)
			);
			mLayout.setSprite
			(
				Setting.InfomationBox.Event.Background
					.clone
					.set(transform)
					.set(UIBasicSprite.Type.Tiled)
			) ;
			mLayout.setSprite
			(
				Setting.InfomationBox.Event.Dummy
					.clone
					.set(transform)
					.set(UIBasicSprite.Type.Simple)
			) ;

			texture = mLayout.setTexture
			(
				Setting.InfomationBox.Event.Thumb
					.clone
					.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage))
					.set(transform)
			) ;
			isLoaded = false;

			LoadImage load = gameObject.AddComponent<LoadImage>();
			load.init
			(
				Setting.Advertise.Data[data].ad.thumb,
				LoadImage.getURL(LoadImage.Type.AdvertiseThumb),
				Setting.Advertise.Data[data].ad.thumb,
				Setting.Advertise.Data[data].ad.thumb,
				Setting.InfomationBox.Event.Thumb.scale,
				null,
				mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)
			);

			clickFrame = mLayout.setSprite
			(
				Setting.InfomationBox.Event.Select
					.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(transform).set(0)
			);
			title = mLayout.setLabelWidth
			(
				1, Setting.InfomationBox.Event.Title,
				mLayout.setLabel
				(
					Setting.InfomationBox.Event.Title
						.clone
						.set(Setting.Advertise.Data[data].text.name)
						.set(transform)
				)
			);
			explain = mLayout.setLabelWidth
			(
				1, Setting.InfomationBox.Event.Label,
				mLayout.setLabel
				(
					Setting.InfomationBox.Event.Label
						.clone
						.set(Setting.Advertise.Data[data].text.text)
						.set(transform)
				)
			);

			effectFGSprite = mLayout.setSprite
			(
				Setting.InfomationBox.Event.Select
					.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(color)
					.set(transform).set(false)
			);
			appearFGSprite = mLayout.setSprite
			(
				Setting.InfomationBox.Event.Select
					.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(color)
					.set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax)
			);
			touchFGSprite = mLayout.setSprite
			(
				Setting.InfomationBox.Event.Select
					.clone
					.set(UIBasicSprite.Type.Tiled)
					.set(color)
					.set(transform).set(false)
			);
			effectFGSprite.depth += 1 ;
			appearFGSprite.depth += 1 ;
			touchFGSprite.depth += 2 ;

			effectFG = EffectController<Flash>.Prewarm
			(
				effectFGSprite.gameObject, data + "LightEffectFG",
				new Flash
				(
					effectFGSprite,
					Setting.Common.Effect.TouchEffectMax,
					0,
					effectFGSprite.transform.localScale,
					effectFGSprite.transform.localScale * 1.5f,
					Setting.Common.Effect.LightEffectTime,
					mTransform.EASETYPE.QUART_OUT
				)
			) ;
			appearFG =  EffectController<Lighting>.Prewarm
			(
				appearFGSprite.gameObject, data + "LightEffectAppear",
				new Lighting
				(
					appearFGSprite,
					Setting.Common.Effect.LightEffectSize,
					Setting.Common.Effect.LightEffectOnTime,
					Setting.Common.Effect.LightEffectOffTime,
					mTransform.EASETYPE.QUAD_OUT
				)
			) ;
			touchFG =  EffectController<TouchAppear>.Prewarm
			(
				touchFGSprite.gameObject, data + "LightEffectTouch",
				new TouchAppear
				(
					touchFGSprite,
					0,
					Setting.Common.Effect.TouchEffectMax,
					Setting.Common.Effect.TouchEffectEnd,
					Setting.Common.Effect.LightEffectOnTime,
					Setting.Common.Effect.LightEffectOffTime,
					mTransform.EASETYPE.QUINT_OUT
				)
			) ;
			touchFGSprite.drawRegion = TouchAppear.Start ;
			touchFGSprite.alpha = 0 ;
		}

		//とりあえずコライダーはOnにしておく.
		if (target != null)
		{
			col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.Event.ColSize);
			if (col != null) col.enabled = true;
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
			// With no target, any collider already present is turned off so the box cannot be
			// clicked.
			if (col != null) col.enabled = false;
		}
	}

	void OnDestroy()
	{
		// Non-pooled boxes never took a pool, so there is nothing to return.
		if (!isUsePool) return ;

		BoxPoolEnd(pool) ;
	}

	void Update()
	{
		// Each early return leaves isLoaded false, so the check repeats next frame until the
		// thumbnail is cached under its key.
		if (isLoaded) return ;
		if (!Setting.Advertise.Data.ContainsKey(data)) return ;
		if (string.IsNullOrEmpty(Setting.Advertise.Data[data].ad.thumb)) return ;
		if (texture == null) return ;

		if (mResource.Asset.images.ContainsKey(Setting.Advertise.Data[data].ad.thumb))
		{
			isLoaded = true ;

			// Setting isLoaded first stops further polling once the cached texture is assigned.
			texture.mainTexture = mResource.Asset.images[Setting.Advertise.Data[data].ad.thumb] ;
		}
	}

	//Description:無効.
	//Nothing   :-.
	public void setDisable()
	{
		// Disabling the collider stops clicks; the frame and both labels are recoloured with the
		// disabled colours from settings.
		if (col != null) col.enabled = false;

		clickFrame.color	= Setting.InfomationBox.DisableColor;
		title.color
		= explain.color		= Setting.InfomationBox.DisableFGColor;
	}

	//Description:焦点を当てられている時に表示する.
	//Nothing   :-.
	public void setHighlight()
	{
		// The collider is turned off here too, so a highlighted box cannot be clicked until
		// something enables it again.
		if (col != null) col.enabled = false;

		clickFrame.color = Setting.InfomationBox.HighLightColor;
	}

	/// <summary>
	/// Hides the base set so chained calls keep the EventBoxModule type; the base method does the
	/// work.
	/// </summary>
	public new EventBoxModule set(UIDragScrollView panel)
	{
		base.set(panel);
		return this;
	}

	public new EventBoxModule set(mGestureWatcher panel)
	{
		base.set(panel);
		return this;
	}
}
