/*
 * Builds one clickable information box: an icon, a title, a divider line and a body text, picked
 * by Mode from the Setting tables or from numData and price. Each static Initialize overload
 * creates a new GameObject, adds this component, copies its arguments into fields and then calls
 * setFrame, which reads all of them. setFrame either reuses a BoxPoolStructure taken by
 * BoxObjectDequeue or creates fresh sprites, prewarms three foreground effects, and gives the box
 * a collider and a keyboard-manager entry only when a target is set. A click reaches clickExec and
 * then send, which passes data to target through SendMessage; a pooled box hands its structure
 * back through BoxPoolEnd in OnDestroy.
 */
using UnityEngine;
using System;

public class ItemBoxModule : ItemModule
{
    /// <summary>
    /// Chooses the lookup and icon path in setFrame. Skill reads Setting.Ability, Tuner reads
    /// Setting.Tuner, ScoutMap and ScoutTicket both read Setting.Map, and Item and ItemWindow read
    /// Setting.Item, all keyed by data. Prizm, PrizmPiece and Gold do no table lookup and are built
    /// from numData and price. Values are explicit ints from Skill = 0 upward, so Prizm is 1 and
    /// PrizmPiece is 8.
    /// </summary>
    public enum Mode : int
    {
        Skill = 0,
        Prizm,
        Item,
        ItemWindow,
        Tuner,
        ScoutMap,
        ScoutTicket,
        Gold,
        PrizmPiece,
    };

    public Mode mode = Mode.Skill;
    /// <summary>
    /// Selects the pooled branch of setFrame and whether OnDestroy returns pool. It must not change
    /// between setFrame and destruction, or a dequeued structure is not handed back.
    /// </summary>
    public bool isUsePool;
    /// <summary>
    /// Assigned only in the pooled branch of setFrame. It stays null when isUsePool is false.
    /// </summary>
    protected BoxPoolStructure pool;
    /// <summary>
    /// Used only by the Prizm, PrizmPiece and Gold modes, to format icon names and texts. Only the
    /// overloads that take price set it, so boxes made through the other overloads keep 0. For
    /// Gold, 0 selects the "none" texts.
    /// </summary>
    protected int   numData;
    /// <summary>
    /// Serves as the key into the Setting tables, the argument sent by send and sendLong, part of
    /// the GameObject name, and the prefix of the three effect names.
    /// </summary>
    protected string data;
    /// <summary>
    /// Tints the three foreground effect sprites created at the end of setFrame.
    /// </summary>
    protected Color color;

    public UITexture texture;
    /// <summary>
    /// Goes into the GameObject name as 9999 - num. For example, num 3 with data "A" gives the name
    /// "9996_A", so a larger num gives a smaller leading number.
    /// </summary>
    protected int num;
    /// <summary>
    /// Becomes the body text for Prizm and PrizmPiece. It is null when the box was created through
    /// an overload without price.
    /// </summary>
    protected string price;
    /// <summary>
    /// Assigned in both branches of setFrame before any Mode check, so it is non-null once setFrame
    /// has run, even when the data lookup returns early. clickDown and clickUp use it as a "frame
    /// built" gate, and setDisable and setHighlight recolor it without a null check.
    /// </summary>
    protected UISprite clickFrame;
    protected bool isLoaded = true;

    /// <summary>
    /// Does nothing while the component is disabled or when target or functionName is null, which
    /// is the case for boxes created by the display-only overloads. Otherwise it calls functionName
    /// on target with data as its single argument. That uses the default SendMessage option, which
    /// requires a receiver, and base.send runs only after the message has been delivered.
    /// </summary>
    public override void send()
    {
        if (!enabled)
        {
            return;
        }
        if ((target == null) || (functionName == null))
        {
            return;
        }
        target.SendMessage(functionName, data);

        base.send();
    }

	/// <summary>
	/// Sends to functionName with "_long" appended, so "onSelect" becomes "onSelect_long".
	/// DontRequireReceiver lets a target without that method ignore it silently. Unlike send, this
	/// never calls the base implementation.
	/// </summary>
	public override void sendLong()
	{
        if (!enabled)
        {
            return;
        }
        if ((target == null) || (functionName == null))
        {
            return;
        }
        target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}

    /// <summary>
    /// Plays the touch effect prewarmed at the end of setFrame. The clickFrame check skips a box
    /// whose setFrame has not yet run.
    /// </summary>
    public override void clickDown()
    {
        if (!enabled)
        {
            return;
        }
        if (clickFrame == null)
        {
            return;
        }
        touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
    }

    public override void clickUp()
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

    /// <summary>
    /// Routes a completed click through send, so the same enabled and target checks apply.
    /// </summary>
    public override void clickExec()
    {
        send();
        return;
    }
	
	/// <summary>
	/// Full overload without price. numData stays 0 and price stays null. Every field is assigned
	/// before setFrame, because setFrame reads mode, data, num, position, parent, color, isUsePool
	/// and target while building.
	/// </summary>
	public static ItemBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, string data, Color color, Transform transform, Vector3 position, bool isUsePool)
	{
		GameObject gameObject		= new GameObject();
        ItemBoxModule itemBoxModule	= gameObject.AddComponent<ItemBoxModule>();
        
        itemBoxModule.num        = num;
        itemBoxModule.mode       = mode;
        itemBoxModule.target     = target;
        itemBoxModule.functionName       = functionID;
        itemBoxModule.isUsePool  = isUsePool;
		itemBoxModule.data       = data;
        itemBoxModule.parent     = transform;
		itemBoxModule.color      = color;
        itemBoxModule.position   = position;
        itemBoxModule.setFrame();

		return itemBoxModule;
	}

    /// <summary>
    /// Defaults isUsePool to the inverse of mResource.Mode.inGame, so pooling is used only outside
    /// the in-game mode.
    /// </summary>
    public static ItemBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, string data, Color color, Transform transform, Vector3 position)
    {
        return Initialize(num, target, functionID, mode, data, color, transform, position, !mResource.Mode.inGame);
    }

    /// <summary>
    /// Display-only box with null target and functionName. setFrame then adds no collider, disables
    /// col if it already holds one, and send and sendLong return immediately.
    /// </summary>
    public static ItemBoxModule Initialize(int num, Mode mode, string data, Color color, Transform transform, Vector3 position)
    {
        return Initialize(num, null, null, mode, data, color, transform, position);
    }

	/// <summary>
	/// Same construction as the first overload, but it also stores price and numData, which the
	/// Prizm, PrizmPiece and Gold modes need.
	/// </summary>
	public static ItemBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, string data, int numData, string price, Color color, Transform transform, Vector3 position, bool isUsePool)
	{
		GameObject gameObject		= new GameObject();
        ItemBoxModule itemBoxModule	= gameObject.AddComponent<ItemBoxModule>();
        
        itemBoxModule.num        = num;
        itemBoxModule.mode       = mode;
        itemBoxModule.target     = target;
        itemBoxModule.functionName       = functionID;
		itemBoxModule.price      = price;
        itemBoxModule.data       = data;
        itemBoxModule.isUsePool  = isUsePool;
        itemBoxModule.numData    = numData;
        itemBoxModule.parent     = transform;
		itemBoxModule.color      = color;
        itemBoxModule.position   = position;
        itemBoxModule.setFrame();

		return itemBoxModule;
	}

    /// <summary>
    /// Derives isUsePool from mResource.Mode.inGame, as the shorter non-price overload does.
    /// </summary>
    public static ItemBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, string data, int numData, string price, Color color, Transform transform, Vector3 position)
    {
        return Initialize(num, target, functionID, mode, data, numData, price, color, transform, position, !mResource.Mode.inGame);
    }

	/// <summary>
	/// Display-only variant of the price overload: no target and no callback name.
	/// </summary>
	public static ItemBoxModule Initialize(int num, Mode mode, string data, int numData, string price, Color color, Transform transform, Vector3 position)
	{
        return Initialize(num, null, null, mode, data, numData, price, color, transform, position);
	}

    /// <summary>
    /// base.setFrame runs first, then one of two parallel branches builds the layout. The pooled
    /// branch reuses the sprites and labels held in pool under pool.root; the other creates new
    /// ones under this transform. The Mode checks are separate ifs, but mode holds one value, so at
    /// most one block runs. A data key missing from its table returns at once, which skips the
    /// effect prewarm and the collider and key-manager setup below.
    /// </summary>
    protected override void setFrame()
    {
        // Set only in the Item and ItemWindow block, where it is passed to ItemIcon.Initialize.
        // Skill-type items use SkillIcon instead.
        ItemIcon.Type type;

        base.setFrame();

        if (isUsePool)
        {
            // Takes a pooled structure whose members fill the parts below. OnDestroy returns it
            // through BoxPoolEnd.
            pool = BoxObjectDequeue();
            // Names, positions and parents this GameObject before BoxPoolStart receives its
            // transform, so the pooled objects attach to an already placed box.
            mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.set(string.Empty + (9999 - num) + "_" + data).set(position).set(parent));
            BoxPoolStart(pool, transform);
            // From here on, every pooled part is parented to pool.root.transform rather than
            // directly to this transform.
            mLayout.setSprite(pool.dummy, Setting.InfomationBox.Dummy.clone.set(pool.root.transform).set(UIBasicSprite.Type.Simple));

            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.frame, Setting.InfomationBox.Background.clone.set(pool.root.transform)));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.fore, Setting.InfomationBox.Foreground.clone.set(pool.root.transform)));
            // The select sprite used as the click frame, stored for clickDown, setDisable and
            // setHighlight.
            clickFrame  = mLayout.setSprite(pool.click, Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform).set(0));

            // The Ability entry's text.name becomes the title and text.text the body. The icon
            // sits at local x -282 on this transform in every mode.
            if (mode == Mode.Skill)
            {
                if (!Setting.Ability.Data.ContainsKey(data))
                {
                    return;
                }
                SkillIcon.Initialize(SkillIcon.Type.Normal, data, null, new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(Setting.Ability.Data[data].text.name    ).set(pool.root.transform)));
                mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(pool.val, Setting.InfomationBox.Label.clone.set(Setting.Ability.Data[data].text.text    ).set(pool.root.transform)));
            }
            if (mode == Mode.Tuner)
            {
                if (!Setting.Tuner.Data.ContainsKey(data))
                {
                    return;
                }
                ItemIcon.Initialize(0, null, null, ItemIcon.Type.Tuner, data, new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(Setting.Tuner.Data[data].text.name    ).set(pool.root.transform)));
                mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(pool.val, Setting.InfomationBox.Label.clone.set(Setting.Tuner.Data[data].text.text    ).set(pool.root.transform)));
            }
            // ScoutMap and ScoutTicket share Setting.Map.Data for both the key check and the
            // texts; only the icon type differs.
            if (mode == Mode.ScoutMap)
            {
                if (!Setting.Map.Data.ContainsKey(data))
                {
                    return;
                }
                ItemIcon.Initialize(0, null, null, ItemIcon.Type.ScoutMap, data, new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(Setting.Map.Data[data].text.name    ).set(pool.root.transform)));
                mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(pool.val, Setting.InfomationBox.Label.clone.set(Setting.Map.Data[data].text.text    ).set(pool.root.transform)));
            }
            if (mode == Mode.ScoutTicket)
            {
                if (!Setting.Map.Data.ContainsKey(data))
                {
                    return;
                }
                ItemIcon.Initialize(0, null, null, ItemIcon.Type.ScoutTicket, data, new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(Setting.Map.Data[data].text.name).set(pool.root.transform)));
                mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(pool.val, Setting.InfomationBox.Label.clone.set(Setting.Map.Data[data].text.text    ).set(pool.root.transform)));
            }
            // ItemWindow also sets isWindow, which later routes key registration to WinKeyManager
            // instead of MainKeyManager.
            if ((mode == Mode.Item) || (mode == Mode.ItemWindow))
            {
                if (!Setting.Item.Data.ContainsKey(data))
                {
                    return;
                }
                if (mode == Mode.ItemWindow)
                {
                    isWindow = true;
                }
                type = ItemIcon.Type.Item;
                // The icon is chosen from the item's own type and keyed by item.dataID, not by
                // data. An item type not matched by any branch gets no icon, but still gets its
                // title, line and body.
                if (Setting.Item.Data[data].item.type == mParams.ItemType.PrizmPiece)
                {
                    type = ItemIcon.Type.PrizmPiece;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.Prizm)
                {
                    type = ItemIcon.Type.Prizm;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.Tuner)
                {
                    type = ItemIcon.Type.Tuner;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.ScoutMap)
                {
                    type = ItemIcon.Type.ScoutMap;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.ScoutTicket)
                {
                    type = ItemIcon.Type.ScoutTicket;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.Music)
                {
                    type = ItemIcon.Type.Music;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.Skill)
                {
                    // Skill items use the skill icon path, keyed by the item's dataID.
                    SkillIcon.Initialize(SkillIcon.Type.Normal, Setting.Item.Data[data].item.dataID, null, new Vector3(-282, 0, 0), transform);
                }
                
                // The title and body always come from the Item entry itself, whichever icon was
                // chosen above.
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(Setting.Item.Data[data].text.name    ).set(pool.root.transform)));
                mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(pool.val, Setting.InfomationBox.Info.clone.set(Setting.Item.Data[data].text.text    ).set(pool.root.transform)));
            }
            // Marks the box as a window entry. numData fills the format arguments: with numData 5,
            // a "{0}" in PrizmIconPrefix or in the localized PrizmNamePrefix becomes "5". The body
            // shows price unchanged.
            if (mode == Mode.Prizm)
            {
                isWindow = true;

                ItemIcon.Initialize(0, null, null, ItemIcon.Type.Prizm, string.Format(Setting.Main.PrizmIconPrefix, numData), new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(string.Format(Localization.Get(Setting.Main.PrizmNamePrefix), numData)).set(pool.root.transform)));
                mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(pool.val, Setting.InfomationBox.Info.clone.set(price  ).set(pool.root.transform)));
            }
            // Built like Prizm, but with the PrizmPiece icon prefix and name prefix.
            if (mode == Mode.PrizmPiece)
            {
                isWindow = true;

                ItemIcon.Initialize(0, null, null, ItemIcon.Type.PrizmPiece, string.Format(Setting.Main.PrizmPieceIconPrefix, numData), new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(string.Format(Localization.Get(Setting.Main.PrizmPieceNamePrefix), numData)).set(pool.root.transform)));
                mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(pool.val, Setting.InfomationBox.Info.clone.set(price).set(pool.root.transform)));
            }
            // The icon name is formatted from numData even when it is 0 or negative.
            if (mode == Mode.Gold)
            {
                isWindow = true;

                ItemIcon.Initialize(0, null, null, ItemIcon.Type.Gold, string.Format(Setting.Main.GoldIconPrefix, numData), new Vector3(-282, 0, 0), transform);
                // A zero or negative amount shows the localized "none" title and text. Otherwise
                // the title is formatted with numData and the body with numData * 2, so 100 gives
                // 200. In C#'s default unchecked context, a numData above 1073741823 wraps to a
                // negative product.
                if (numData <= 0)
                {
                    mLayout.setLabelWidth(Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(Localization.Get(Setting.Main.GoldNoneNamePrefix)).set(pool.root.transform)));
                    mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                    mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(pool.val, Setting.InfomationBox.Info.clone.set(Localization.Get(Setting.Main.GoldNoneTextPrefix)).set(pool.root.transform)));
                }
                else
                {
                    mLayout.setLabelWidth(Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(string.Format(Localization.Get(Setting.Main.GoldNamePrefix), numData)        ).set(pool.root.transform)));
                    mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                    mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(pool.val, Setting.InfomationBox.Info.clone.set(string.Format(Localization.Get(Setting.Main.GoldTextPrefix), numData * 2)).set(pool.root.transform)));
                }
            }

            // Three select sprites tinted with color. appearFG is also given TouchEffectMax. The
            // depth bumps put the effect and appear sprites one step, and the touch sprite two
            // steps, above their base depth, so the touch layer draws over the other two.
            effectFGSprite = mLayout.setSprite(pool.effectFG, Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false));
            appearFGSprite = mLayout.setSprite(pool.appearFG, Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
            touchFGSprite  = mLayout.setSprite(pool.touchFG,  Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false));
            effectFGSprite.depth += 1;
            appearFGSprite.depth += 1;
            touchFGSprite.depth  += 2;
            // Effect names are data plus a fixed suffix. Flash scales its sprite from its current
            // localScale to 1.5 times that, for example from (1,1,1) to (1.5,1.5,1.5), over
            // LightEffectTime with a quartic ease-out.
            effectFG = EffectController<Flash     >.Prewarm(effectFGSprite.gameObject, data + "LightEffectFG"    , new Flash     (effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
            appearFG = EffectController<Lighting  >.Prewarm(appearFGSprite.gameObject, data + "LightEffectAppear", new Lighting  (appearFGSprite, Setting.Common.Effect.LightEffectSize , Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
            touchFG  = EffectController<TouchAppear>.Prewarm(touchFGSprite .gameObject, data + "LightEffectTouch" , new TouchAppear(touchFGSprite , 0    , Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
            // The touch sprite starts at TouchAppear.Start with alpha 0, so it stays invisible
            // until clickDown plays touchFG.
            touchFGSprite.drawRegion = TouchAppear.Start;
            touchFGSprite.alpha = 0.000f;
        }
        else
        {
            // The non-pooled branch builds the same layout, but every sprite and label is newly
            // created and parented directly to this transform.
            mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.set(string.Empty + (9999 - num) + "_" + data).set(position).set(parent));
            mLayout.setSprite(Setting.InfomationBox.Dummy.clone.set(transform).set(UIBasicSprite.Type.Simple));

            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.set(transform)));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone.set(transform)));
            clickFrame  = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(transform).set(0));

            // The same Ability lookup as in the pooled branch; a missing key returns before any
            // icon or label is made.
            if (mode == Mode.Skill)
            {
                if (!Setting.Ability.Data.ContainsKey(data))
                {
                    return;
                }
                SkillIcon.Initialize(SkillIcon.Type.Normal, data, null, new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(Setting.Ability.Data[data].text.name       ).set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(Setting.InfomationBox.Label.clone.set(Setting.Ability.Data[data].text.text    ).set(transform)));
            }
            if (mode == Mode.Tuner)
            {
                if (!Setting.Tuner.Data.ContainsKey(data))
                {
                    return;
                }
                ItemIcon.Initialize(0, null, null, ItemIcon.Type.Tuner, data, new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(Setting.Tuner.Data[data].text.name    ).set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(Setting.InfomationBox.Label.clone.set(Setting.Tuner.Data[data].text.text    ).set(transform)));
            }
            if (mode == Mode.ScoutMap)
            {
                if (!Setting.Map.Data.ContainsKey(data))
                {
                    return;
                }
                ItemIcon.Initialize(0, null, null, ItemIcon.Type.ScoutMap, data, new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(Setting.Map.Data[data].text.name).set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(Setting.InfomationBox.Label.clone.set(Setting.Map.Data[data].text.text).set(transform)));
            }
            if (mode == Mode.ScoutTicket)
            {
                if (!Setting.Map.Data.ContainsKey(data))
                {
                    return;
                }
                ItemIcon.Initialize(0, null, null, ItemIcon.Type.ScoutTicket, data, new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(Setting.Map.Data[data].text.name).set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(Setting.InfomationBox.Label.clone.set(Setting.Map.Data[data].text.text    ).set(transform)));
            }
            // Same item-type dispatch as the pooled branch, but here the body uses the Label style
            // instead of Info.
            if ((mode == Mode.Item) || (mode == Mode.ItemWindow))
            {
                if (!Setting.Item.Data.ContainsKey(data))
                {
                    return;
                }
                if (mode == Mode.ItemWindow)
                {
                    isWindow = true;
                }
                type = ItemIcon.Type.Item;
                if (Setting.Item.Data[data].item.type == mParams.ItemType.PrizmPiece)
                {
                    type = ItemIcon.Type.PrizmPiece;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.Prizm)
                {
                    type = ItemIcon.Type.Prizm;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.Tuner)
                {
                    type = ItemIcon.Type.Tuner;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.ScoutMap)
                {
                    type = ItemIcon.Type.ScoutMap;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.ScoutTicket)
                {
                    type = ItemIcon.Type.ScoutTicket;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.Music)
                {
                    type = ItemIcon.Type.Music;
                    ItemIcon.Initialize(0, null, null, type, Setting.Item.Data[data].item.dataID, new Vector3(-282, 0, 0), transform);
                }
                else if (Setting.Item.Data[data].item.type == mParams.ItemType.Skill)
                {
                    SkillIcon.Initialize(SkillIcon.Type.Normal, Setting.Item.Data[data].item.dataID, null, new Vector3(-282, 0, 0), transform);
                }
                
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(Setting.Item.Data[data].text.name    ).set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Label, mLayout.setLabel(Setting.InfomationBox.Label.clone.set(Setting.Item.Data[data].text.text    ).set(transform)));
            }
            // As in the pooled branch, Prizm takes its icon and title from numData and its body
            // from price.
            if (mode == Mode.Prizm)
            {
                isWindow = true;

                ItemIcon.Initialize(0, null, null, ItemIcon.Type.Prizm, string.Format(Setting.Main.PrizmIconPrefix, numData), new Vector3(-282, 0, 0), transform, false);
                mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(string.Format(Localization.Get(Setting.Main.PrizmNamePrefix), numData)).set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(Setting.InfomationBox.Info.clone.set(price).set(transform)));
            }
            if (mode == Mode.PrizmPiece)
            {
                isWindow = true;

                ItemIcon.Initialize(0, null, null, ItemIcon.Type.PrizmPiece, string.Format(Setting.Main.PrizmPieceIconPrefix, numData), new Vector3(-282, 0, 0), transform);
                mLayout.setLabelWidth(Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(string.Format(Localization.Get(Setting.Main.PrizmPieceNamePrefix), numData)).set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(Setting.InfomationBox.Info.clone.set(price).set(transform)));
            }
            // Same Gold split as the pooled branch: numData <= 0 shows the "none" texts, otherwise
            // numData and numData * 2 are shown.
            if (mode == Mode.Gold)
            {
                isWindow = true;

                ItemIcon.Initialize(0, null, null, ItemIcon.Type.Gold, string.Format(Setting.Main.GoldIconPrefix, numData), new Vector3(-282, 0, 0), transform);
                if (numData <= 0)
                {
                    mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(Localization.Get(Setting.Main.GoldNoneNamePrefix)).set(transform)));
                    mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                    mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(Setting.InfomationBox.Info.clone.set(Localization.Get(Setting.Main.GoldNoneTextPrefix)).set(transform)));
                }
                else
                {
                    mLayout.setLabelWidth(1.000f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(string.Format(Localization.Get(Setting.Main.GoldNamePrefix), numData)        ).set(transform)));
                    mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                    mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(Setting.InfomationBox.Info.clone.set(string.Format(Localization.Get(Setting.Main.GoldTextPrefix), numData * 2)).set(transform)));
                }
            }

            // The same three tinted foreground sprites and depth offsets as the pooled branch,
            // created fresh under this transform.
            effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
            appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
            touchFGSprite  = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
            effectFGSprite.depth += 1;
            appearFGSprite.depth += 1;
            touchFGSprite.depth  += 2;
            // Effects are prewarmed with the same names and parameters as in the pooled branch.
            effectFG = EffectController<Flash     >.Prewarm(effectFGSprite.gameObject, data + "LightEffectFG"    , new Flash     (effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
            appearFG = EffectController<Lighting  >.Prewarm(appearFGSprite.gameObject, data + "LightEffectAppear", new Lighting  (appearFGSprite, Setting.Common.Effect.LightEffectSize , Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
            touchFG  = EffectController<TouchAppear>.Prewarm(touchFGSprite .gameObject, data + "LightEffectTouch" , new TouchAppear(touchFGSprite , 0    , Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
            touchFGSprite.drawRegion = TouchAppear.Start;
            touchFGSprite.alpha = 0.000f;
        }

        // Only a box with a callback target gets a collider sized by ColSize. Its size is then
        // registered in the Main group of the key manager matching isWindow: WinKeyManager for
        // window entries, MainKeyManager otherwise. A manager that is null is skipped.
        if (target != null)
        {
            col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.ColSize);
            if (col != null)
            {
                col.enabled = true;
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
            // Without a target, a collider already held in col is disabled, so the box cannot be
            // clicked.
            if (col != null)
            {
                col.enabled = false;
            }
        }
    }

    /// <summary>
    /// Unity calls this when the object is destroyed. A pooled box returns its structure here; a
    /// non-pooled box has nothing to return, because its parts belong to its own hierarchy.
    /// </summary>
    private void OnDestroy()
    {
        if (!isUsePool)
        {
            return;
        }
        BoxPoolEnd(pool);
    }

    /// <summary>
    /// Disabling the collider stops further clicks. The frame takes DisableColor and depth 80.
    /// setFrame must have run first, because clickFrame is used without a null check.
    /// </summary>
    public void setDisable()
    {
        if (col != null)
        {
            col.enabled = false;
        }
        clickFrame.color  = Setting.InfomationBox.DisableColor;
        clickFrame.depth  = 80;
    }

    /// <summary>
    /// Also disables the collider, so a highlighted box is no longer clickable. Unlike setDisable,
    /// it keeps the frame's depth and only recolors it with HighLightColor.
    /// </summary>
    public void setHighlight()
    {
        if (col != null)
        {
            col.enabled = false;
        }
        clickFrame.color  = Setting.InfomationBox.HighLightColor;
    }

    /// <summary>
    /// Hides the base set with new so the call returns ItemBoxModule and can be chained, as in
    /// ItemBoxModule.Initialize(...).set(panel).
    /// </summary>
    public new ItemBoxModule set(UIDragScrollView panel)
    {
        base.set(panel);

        return this;
    }
}
