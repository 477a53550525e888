/*
 * Builds one selectable UI box for an entry in Setting.Map.Data, keyed by the data string, showing
 * the entry's title, description and thumbnail, plus a cost panel in Map mode. The static
 * Initialize creates a new GameObject, copies its arguments into fields, then calls setFrame.
 * setFrame lays out the widgets, either onto objects taken from a pool or as new children of its
 * own transform, prewarms three highlight effects, and adds a collider and key registration only
 * when a target is given. Update polls each frame until the entry's image is cached, then swaps it
 * into the thumbnail once. Clicks forward data to the target through SendMessage, and OnDestroy
 * returns a pooled box.
 */
using UnityEngine;

/// <summary>
/// Fields used below but not declared here, such as target, functionName, parent, position, col,
/// isWindow and the effect sprites and controllers, come from ItemModule.
/// </summary>
public class MapBoxModule : ItemModule
{
	/// <summary>表示モード</summary>
	public enum Mode
	{
		Map,
		Present,
	}

	#region Variable
	public MapBoxModule.Mode	mode;
	/// <summary> Poolから引っ張ってくるか否か</summary>
	public bool					isUsePool;
	/// <summary>Pool</summary>
	protected BoxPoolStructure	pool;
	/// <summary>データ</summary>
	protected string			data;
	/// <summary>発光色</summary>
	protected Color				color;
	/// <summary>ボックス番号</summary>
	protected int				num;
	/// <summary>実際に使用時のチケット枚数</summary>
	protected int				isTicket;
	/// <summary>タイトル</summary>
	protected UILabel			title;
	/// <summary>ボックス内容</summary>
	protected UILabel			explain;
	/// <summary>画像格納</summary>
	public UITexture			texture;
	/// <summary>押下時の拡大枠</summary>
	protected UISprite			clickFrame;
	/// <summary>ロードフラグ</summary>
	protected bool				isLoaded = false;
	#endregion Variable

	#region BuiltIn
	#region Update
	/// <summary>
	/// Each early return just waits for a later frame: the key may be unknown, the entry may have
	/// no image name, or setFrame may not have assigned texture yet.
	/// </summary>
	void Update()
	{
		if (!isLoaded)
		{
			if(!Setting.Map.Data.ContainsKey(data))					{ return; }
			if(string.IsNullOrEmpty(Setting.Map.Data[data].image))	{ return; }
			if(texture == null) { return; }
			// The flag is set only when the asset cache actually holds the image, so an image that
			// loads late is picked up on the first frame after it arrives.
			if (mResource.Asset.images.ContainsKey(Setting.Map.Data[data].image))
			{
				isLoaded = true;
				texture.mainTexture = mResource.Asset.images[Setting.Map.Data[data].image];
			}
		}
	}
	#endregion Update
	#endregion BuiltIn

	#region Original

	#region Sent
	#region send
	/// <summary>
	/// Passes data as the message argument. Without SendMessageOptions, Unity reports an error if
	/// no component on target has functionName. base.send runs only after the message has been
	/// sent.
	/// </summary>
	public override void send()
	{
		//動作禁止中なら抜ける
		if (!enabled)											{ return;													}
		// A box built without a target or function name sends nothing.
		if (target == null	||	functionName == null)			{ return;													}
		target.SendMessage(functionName, data);
		base.send();
	}
	#endregion send

	#region sendLong
	public override void sendLong()
	{
		//動作禁止中なら抜ける
		if (!enabled)											{ return;													}
		if (target == null	||	functionName == null)			{ return;													}
		// Sends "<functionName>_long", so with functionName "OnSelect" the target receives
		// "OnSelect_long". DontRequireReceiver lets targets skip a long-press handler. Unlike
		// send, this does not call the base method.
		target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}
	#endregion sendLong
	#endregion Sent

	#region Click
	#region clickDown
	/// <summary>
	/// clickFrame is set only by a completed setFrame, so its null check also skips the effect when
	/// setFrame returned early for an unknown key.
	/// </summary>
	public override void clickDown()
	{
		if (!enabled)				{ return;						}
		if(clickFrame == null)		{ return;						}
		// Plays the touch effect prepared in setFrame, passing the Disable option.
		touchFG.Play(1000L, touchFG.effect, new EffectController.EffectOption[] { EffectController.EffectOption.Disable });
	}
	#endregion clickDown

	#region clickUp
	/// <summary>
	/// Only the guards run; releasing the press triggers no visual change.
	/// </summary>
	public override void clickUp()
	{
		if (!enabled)				{ return;						}
		if(clickFrame == null)		{ return;						}
	}
	#endregion clickUp

	#region clickExec
	/// <summary>
	/// Delegates to send, so the enabled, target and function-name checks apply here too.
	/// </summary>
	public override void clickExec()
	{
		send();
	}
	#endregion clickExec
	#endregion Click

	#region Initialize
	public static MapBoxModule Initialize
	(
		int num,
		GameObject target, string functionID,
		Mode mode, string data, Color color,
		int isTicket,
		Transform transform, Vector3 position
	)
	{
		// Pooling is chosen whenever mResource.Mode.inGame is not true.
		return Initialize(num,target,functionID,mode,data,color,isTicket,transform,position,mResource.Mode.inGame != true);
	}

	public static MapBoxModule Initialize
	(
		int num,
		GameObject target, string functionID,
		Mode mode, string data, Color color,
		int isTicket,
		Transform transform, Vector3 position,
		bool isUsePool
	)
	{
		// Every field is copied before setFrame because it reads data, mode, num, isTicket,
		// position, parent, color and target.
		GameObject	gm	= new GameObject();
		MapBoxModule	item	= gm.AddComponent<MapBoxModule>();
		item.num										= num;
		item.mode										= mode;
		item.isTicket									= isTicket;
		item.target										= target;
		item.functionName								= functionID;
		item.isUsePool									= isUsePool;
		item.data										= data;
		item.parent										= transform;
		item.color										= color;
		item.position									= position;
		item.setFrame();
		return item;
	}

	public static MapBoxModule Initialize(int num,Mode mode, string data, Color color, int isTicket, Transform transform, Vector3 position)
	{
		// With no target or function name, setFrame attaches no collider and send does nothing.
		return Initialize(num,null,null,mode,data,color,isTicket,transform,position);
	}
	#endregion Initialize

	#region setFrame
	protected override void setFrame()
	{
		// An unknown key leaves the box empty: no widgets, labels or effects are created, and
		// clickFrame, title and explain stay null.
		if(!Setting.Map.Data.ContainsKey(data))			{ return; }
		// Pooled branch: names and places the root, starts the dequeued pool under this transform,
		// then fills the pool's prepared widgets instead of creating new ones. The layout matches
		// the else branch item for item.
		if(isUsePool)
		{
			pool															= BoxObjectDequeue();
			mLayout.setObject(gameObject																				,Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - num) + "_" + Setting.Map.Data[data].ID).@set(position)	.@set(parent));
			BoxPoolStart(pool, transform);
			mLayout.setSprite(							pool.dummy																						,Setting.InfomationBox.Dummy.clone.@set(pool.root.transform).@set(UIBasicSprite.Type.Simple));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(	pool.frame																						,Setting.InfomationBox.Background.clone.@set(pool.root.transform)));
			texture																		= mLayout.setTexture(				pool.image																						,Setting.InfomationBox.Menu.Thumb.clone.@set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)).@set(pool.root.transform));
			// Three cost layouts. With tickets, a prizm background with the ticket icon and count
			// is shifted by PrizmOffset. With gold enabled, there are gold and prizm backgrounds,
			// both prices and an "OR" label, and no shift. Otherwise a prizm background and price
			// are shifted by PrizmOffset.
			if(mode == MapBoxModule.Mode.Map)
			{
				GameObject panel														= mLayout.setObject(										Setting.InfomationBox.Menu.Infomation.Map.Design.clone														.@set(transform));
				if (isTicket > 0)
				{
					mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
																								Setting.InfomationBox.Menu.Infomation.Map.BackgroundPrizm.clone																.@set(panel.transform)));
					mLayout.setSprite(							Setting.InfomationBox.Menu.Infomation.Map.PrizmTitle			.clone	.@set(Setting.InfomationBox.Menu.Infomation.Map.TicketIcon)							.@set(panel.transform));
					mLayout.setLabelWidth(1
																,	Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel
																,	mLayout.setLabel(	Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel		.clone	.@set(panel.transform)	.@set("" + isTicket)));
					panel.transform.localPosition											+= Setting.InfomationBox.Menu.Infomation.Map.PrizmOffset;
				}
				else{
					if(Setting.Map.Data[data].map.enableGold)
					{
						mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
																							Setting.InfomationBox.Menu.Infomation.Map.BackgroundGold	.clone	.@set(panel.transform)));
						mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
																							Setting.InfomationBox.Menu.Infomation.Map.BackgroundPrizm	.clone	.@set(panel.transform)));
						mLayout.setSprite(						Setting.InfomationBox.Menu.Infomation.Map.PrizmTitle		.clone	.@set(panel.transform)					);
						mLayout.setSprite(						Setting.InfomationBox.Menu.Infomation.Map.GoldTitle			.clone	.@set(panel.transform)					);
						mLayout.setLabelWidth(1
																,	Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel
																,	mLayout.setLabel(Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel.clone.@set(panel.transform).@set("" + Setting.Map.Data[data].map.prizm)));
						mLayout.setLabelWidth(1
																,	Setting.InfomationBox.Menu.Infomation.Map.GoldLabel
																,	mLayout.setLabel(Setting.InfomationBox.Menu.Infomation.Map.GoldLabel.clone.@set(panel.transform).@set((Setting.Map.Data[data].map.enableGold)?"" + Setting.Map.Data[data].map.gold:"--")));
						mLayout.setLabel(						Setting.InfomationBox.Menu.Infomation.Map.Or				.clone	.@set("OR")								.@set(panel.transform));
					}else{
						mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
																							Setting.InfomationBox.Menu.Infomation.Map.BackgroundPrizm	.clone	.@set(panel.transform)));
						mLayout.setSprite(						Setting.InfomationBox.Menu.Infomation.Map.PrizmTitle		.clone	.@set(panel.transform)					);
						mLayout.setLabelWidth(1
																,	Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel
																,	mLayout.setLabel(Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel.clone.@set(panel.transform).@set("" + Setting.Map.Data[data].map.prizm)));
						panel.transform.localPosition										+= Setting.InfomationBox.Menu.Infomation.Map.PrizmOffset;
					}
				}
			}
			clickFrame												= mLayout.setSprite(			pool.click																						,Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(pool.root.transform)			.@set(0));
			title													= mLayout.setLabelWidth(		Setting.InfomationBox.Menu.Title,	mLayout.setLabel(						pool.label,	Setting.InfomationBox.Menu.Title.clone	.@set(Setting.Map.Data[data].text.name)										.@set(pool.root.transform)));
			explain													= mLayout.setLabelWidth(		Setting.InfomationBox.Menu.Label,	mLayout.setLabel(						pool.val,	Setting.InfomationBox.Menu.Label.clone	.@set(Setting.Map.Data[data].text.text)				.@set(pool.root.transform)));
			// All three effect sprites are cloned from the same Select template, are tinted with
			// the box color and start hidden.
			effectFGSprite											= mLayout.setSprite(			pool.effectFG																					,Setting.InfomationBox.Select.clone		.@set(UIBasicSprite.Type.Tiled)	.@set(color)	.@set(pool.root.transform)		.@set(false));
			appearFGSprite											= mLayout.setSprite(			pool.appearFG																					,Setting.InfomationBox.Select.clone		.@set(UIBasicSprite.Type.Tiled)	.@set(color)	.@set(pool.root.transform)		.@set(false)	.@set(Setting.Common.Effect.TouchEffectMax));
			touchFGSprite											= mLayout.setSprite(			pool.touchFG																					,Setting.InfomationBox.Select.clone		.@set(UIBasicSprite.Type.Tiled)	.@set(color)	.@set(pool.root.transform)		.@set(false));
			// Raises the effect and appear sprites one step and the touch sprite two, so the touch
			// highlight draws above the others.
			effectFGSprite.depth++; appearFGSprite.depth++; touchFGSprite.depth+=2;
			// Effect names join the entry ID with a suffix, so ID "A" gives "ALightEffectFG". The
			// flash grows from the sprite's scale to 1.5 times it, for example from 1 to 1.5 on
			// each axis.
			effectFG												= EffectController<Flash>		.Prewarm(	effectFGSprite.gameObject,	Setting.Map.Data[data].ID + "LightEffectFG",		new Flash(		effectFGSprite,		Setting.Common.Effect.TouchEffectMax,	0,	effectFGSprite.transform.localScale,	effectFGSprite.transform.localScale * 1.5f,	Setting.Common.Effect.LightEffectTime,	mTransform.EASETYPE.QUART_OUT));
			appearFG												= EffectController<Lighting>	.Prewarm(	appearFGSprite.gameObject,	Setting.Map.Data[data].ID + "LightEffectAppear",	new Lighting(	appearFGSprite,		Setting.Common.Effect.LightEffectSize,	Setting.Common.Effect.LightEffectOnTime,	Setting.Common.Effect.LightEffectOffTime,							mTransform.EASETYPE.QUAD_OUT	));
			touchFG													= EffectController<TouchAppear>	.Prewarm(	touchFGSprite.gameObject,	Setting.Map.Data[data].ID + "LightEffectTouch",		new TouchAppear(touchFGSprite,	0,										Setting.Common.Effect.TouchEffectMax,	Setting.Common.Effect.TouchEffectEnd,	Setting.Common.Effect.LightEffectOnTime,	Setting.Common.Effect.LightEffectOffTime,			mTransform.EASETYPE.QUINT_OUT	));
			// The touch sprite starts at its initial region and fully transparent, so it stays
			// invisible until clickDown plays it.
			touchFGSprite.drawRegion								= TouchAppear.Start;
			touchFGSprite.alpha										= 0;
		}else{
			// Non-pooled branch: builds the same widgets as new children of this transform.
			mLayout.setObject(gameObject																		,Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - num) + "_" + Setting.Map.Data[data].ID).@set(position)	.@set(parent));
			mLayout.setSprite(							Setting.InfomationBox.Dummy			.clone	.@set(transform)															.@set(UIBasicSprite.Type.Simple));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(	Setting.InfomationBox.Background	.clone	.@set(transform)));
			texture																= mLayout.setTexture(				Setting.InfomationBox.Menu.Thumb	.clone	.@set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)).@set(transform));
			if(mode == MapBoxModule.Mode.Map)
			{
				GameObject panel														= mLayout.setObject(										Setting.InfomationBox.Menu.Infomation.Map.Design.clone														.@set(transform));
				if (isTicket > 0)
				{
					mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
																								Setting.InfomationBox.Menu.Infomation.Map.BackgroundPrizm.clone																.@set(panel.transform)));
					mLayout.setSprite(							Setting.InfomationBox.Menu.Infomation.Map.PrizmTitle			.clone	.@set(Setting.InfomationBox.Menu.Infomation.Map.TicketIcon)							.@set(panel.transform));
                    mLayout.setLabelWidth(1, Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel, mLayout.setLabel(Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel.clone.@set(panel.transform).@set("" + isTicket)));
					panel.transform.localPosition											+= Setting.InfomationBox.Menu.Infomation.Map.PrizmOffset;
				}
				else{
					if(Setting.Map.Data[data].map.enableGold)
					{
						mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
																							Setting.InfomationBox.Menu.Infomation.Map.BackgroundGold	.clone	.@set(panel.transform)));
						mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
																							Setting.InfomationBox.Menu.Infomation.Map.BackgroundPrizm	.clone	.@set(panel.transform)));
						mLayout.setSprite(						Setting.InfomationBox.Menu.Infomation.Map.PrizmTitle		.clone	.@set(panel.transform)					);
						mLayout.setSprite(						Setting.InfomationBox.Menu.Infomation.Map.GoldTitle			.clone	.@set(panel.transform)					);
						mLayout.setLabelWidth(1
																,	Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel
																,	mLayout.setLabel(Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel.clone.@set(panel.transform).@set("" + Setting.Map.Data[data].map.prizm)));
						mLayout.setLabelWidth(1
																,	Setting.InfomationBox.Menu.Infomation.Map.GoldLabel
																,	mLayout.setLabel(Setting.InfomationBox.Menu.Infomation.Map.GoldLabel.clone.@set(panel.transform).@set((Setting.Map.Data[data].map.enableGold)?"" + Setting.Map.Data[data].map.gold:"--")));
						mLayout.setLabel(						Setting.InfomationBox.Menu.Infomation.Map.Or				.clone	.@set("OR")								.@set(panel.transform));
					}else{
						mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
																							Setting.InfomationBox.Menu.Infomation.Map.BackgroundPrizm	.clone	.@set(panel.transform)));
						mLayout.setSprite(						Setting.InfomationBox.Menu.Infomation.Map.PrizmTitle		.clone	.@set(panel.transform)					);
						mLayout.setLabelWidth(1
																,	Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel
																,	mLayout.setLabel(Setting.InfomationBox.Menu.Infomation.Map.PrizmLabel.clone.@set(panel.transform).@set("" + Setting.Map.Data[data].map.prizm)));
						panel.transform.localPosition										+= Setting.InfomationBox.Menu.Infomation.Map.PrizmOffset;
					}
				}
			}
			clickFrame												= mLayout.setSprite(			Setting.InfomationBox.Select.clone	.@set(UIBasicSprite.Type.Tiled)										.@set(transform)			.@set(0));
			title													= mLayout.setLabelWidth(		Setting.InfomationBox.Menu.Title,	mLayout.setLabel(						Setting.InfomationBox.Menu.Title.clone	.@set(Setting.Map.Data[data].text.name)										.@set(transform)));
			explain													= mLayout.setLabelWidth(		Setting.InfomationBox.Menu.Label,	mLayout.setLabel(						Setting.InfomationBox.Menu.Label.clone	.@set(Setting.Map.Data[data].text.text)				.@set(transform)));
			effectFGSprite											= mLayout.setSprite(			Setting.InfomationBox.Select.clone	.@set(UIBasicSprite.Type.Tiled).@set(color)			.@set(transform)			.@set(false));
			appearFGSprite											= mLayout.setSprite(			Setting.InfomationBox.Select.clone	.@set(UIBasicSprite.Type.Tiled).@set(color)			.@set(transform)			.@set(false)	.@set(Setting.Common.Effect.TouchEffectMax));
			touchFGSprite											= mLayout.setSprite(			Setting.InfomationBox.Select.clone	.@set(UIBasicSprite.Type.Tiled).@set(color)			.@set(transform)			.@set(false));
			effectFGSprite.depth++; appearFGSprite.depth++; touchFGSprite.depth+=2;
		    effectFG												= EffectController<Flash>		.Prewarm(	effectFGSprite.gameObject,	Setting.Map.Data[data].ID + "LightEffectFG",		new Flash(		effectFGSprite,		Setting.Common.Effect.TouchEffectMax,	0,	effectFGSprite.transform.localScale,	effectFGSprite.transform.localScale * 1.5f,	Setting.Common.Effect.LightEffectTime,	mTransform.EASETYPE.QUART_OUT));
		    appearFG												= EffectController<Lighting>	.Prewarm(	appearFGSprite.gameObject,	Setting.Map.Data[data].ID + "LightEffectAppear",	new Lighting(	appearFGSprite,		Setting.Common.Effect.LightEffectSize,	Setting.Common.Effect.LightEffectOnTime,	Setting.Common.Effect.LightEffectOffTime,							mTransform.EASETYPE.QUAD_OUT	));
		    touchFG													= EffectController<TouchAppear>	.Prewarm(	touchFGSprite.gameObject,	Setting.Map.Data[data].ID + "LightEffectTouch",		new TouchAppear(touchFGSprite,	0,										Setting.Common.Effect.TouchEffectMax,	Setting.Common.Effect.TouchEffectEnd,	Setting.Common.Effect.LightEffectOnTime,	Setting.Common.Effect.LightEffectOffTime,			mTransform.EASETYPE.QUINT_OUT	));
			touchFGSprite.drawRegion								= TouchAppear.Start;
			touchFGSprite.alpha										= 0;
		}
		//ターゲットが指定してあれば当たり判定を付与
		if (target != null)
		{
			// The collider is sized from Setting.InfomationBox.ColSize and enabled only when a
			// target exists, so target-less boxes cannot be clicked.
			col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.ColSize);
			if (col != null)	{ col.enabled = true; }
			// Registers the box for key navigation with the window key manager if isWindow is set,
			// otherwise with the main manager. Each registration is skipped when that manager is
			// null.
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
			// Without a target, any existing collider is switched off.
			if (col != null)	{ col.enabled = false; }
		}
	}
	#endregion setFrame

	#region OnDestroy
	void OnDestroy()
	{
		// Non-pooled widgets are ordinary children of this GameObject, so only the pooled case
		// needs explicit release.
		if (!isUsePool)
		{
			return;
		}
		BoxPoolEnd(pool);
	}
	#endregion OnDestroy

	/// <summary>
	/// Turns off clicks and greys the frame and both labels. It relies on setFrame having built
	/// clickFrame, title and explain.
	/// </summary>
	public void setDisable()
	{
		if (col != null)								{ col.enabled = false; }
		clickFrame.color								= Setting.InfomationBox.DisableColor;
		title.color = explain.color						= Setting.InfomationBox.DisableFGColor;
	}

	/// <summary>
	/// Also disables clicks, but recolors only the frame and leaves the text colors unchanged.
	/// </summary>
	public void setHighlight()
	{
		if (col != null)								{ col.enabled = false; }
		clickFrame.color								= Setting.InfomationBox.HighLightColor;
	}

    /// <summary>
    /// These hide the base overloads so chained calls keep returning MapBoxModule rather than the
    /// base type.
    /// </summary>
    public new MapBoxModule set(UIDragScrollView panel) { base.set(panel); return this; }
    public new MapBoxModule set(mGestureWatcher panel) { base.set(panel); return this; }
	#endregion Original
}
