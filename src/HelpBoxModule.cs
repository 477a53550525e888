/*
 * Builds one help-menu box: a framed thumbnail, a title taken from Setting.Help.Data, and three
 * overlay sprites for the flash, appear and touch effects. The static Initialize overloads fill
 * the fields first and then call setFrame, which reads all of them. In pooled mode, setFrame
 * builds the box on child objects dequeued from the shared box pool, and OnDestroy hands that pool
 * entry back. The thumbnail is fetched by LoadImage; Update polls the asset image cache until the
 * file appears and then puts it on the texture. Clicks forward the data string to the target
 * object through SendMessage.
 */
using System;
using UnityEngine;

public class HelpBoxModule : ItemModule
{
    /// <summary>
    /// Only MenuWindow changes behaviour: setFrame then sets isWindow, so keyboard navigation
    /// registers with the window key manager instead of the main one.
    /// </summary>
    public enum Mode {
        Menu
        , MenuWindow
    }
    public Mode mode;
    /// <summary>
    /// Read once in setFrame and again in OnDestroy, so it must not change after Initialize or the
    /// pool entry is not returned.
    /// </summary>
    public bool isUsePool;
    /// <summary>
    /// Starts true so Update does nothing until setFrame has started an image load and cleared it.
    /// </summary>
    protected bool isLoaded = true;
    protected ItemModule.BoxPoolStructure pool;
    /// <summary>
    /// Used three ways: as the key into Setting.Help.Data for the title, as the base of the
    /// thumbnail file name (data + ".png"), and as the payload sent on click.
    /// </summary>
    protected string data;
    protected Color color;
    /// <summary>
    /// Turned into the object name prefix 9999 - num, so a higher num gives a smaller prefix.
    /// </summary>
    protected int num;

    protected UILabel title;
    protected UILabel explain;
    public UITexture texture;
    protected UISprite clickFrame;

    public HelpBoxModule() : base() { }

    public override void send()
    {
        // Disabled boxes and boxes built without a target or function name send nothing, and
        // base.send is skipped too.
        if(!enabled) return;
        if(target == null || functionName == null) return;
        // Uses Unity's default SendMessage option, so a target without a matching method logs an
        // error, unlike sendLong.
        target.SendMessage(functionName, data);
        base.send();
    }

    public override void sendLong()
    {
        if(!enabled) return;
        if(target == null || functionName == null) return;
        // The long-press message is the function name plus "_long", e.g. "Open_long" for "Open";
        // DontRequireReceiver keeps a missing handler silent.
        target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
    }

    public override void clickDown()
    {
        if(!enabled) return;
        if(clickFrame == null) return;
        // Plays the prewarmed touch effect built in setFrame, which is why clickFrame is checked
        // first.
        touchFG.Play(1000L, touchFG.effect, EffectController.EffectOption.Disable);
    }

    public override void clickUp() {
        if(!enabled) return;
        if(clickFrame == null) return;
    }

    public override void clickExec()
    {
        send();
    }

    /// <summary>
    /// All fields must be assigned before setFrame, which reads mode, data, color, parent,
    /// position, num and target to build the box.
    /// </summary>
    public static HelpBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, string data, Color color, Transform transform, Vector3 position, bool isUsePool)
    {
        GameObject obj = new GameObject();
        HelpBoxModule item = obj.AddComponent<HelpBoxModule>();
        item.num = num;
        item.mode = mode;
        item.target = target;
        item.functionName = functionID;
        item.isUsePool = isUsePool;
        item.data = data;
        item.parent = transform;
        item.color = color;
        item.position = position;
        item.setFrame();
        return item;
    }

    public static HelpBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, string data, Color color, Transform transform, Vector3 position)
    {
        // Pooling is on exactly when mResource.Mode.inGame is false.
        return Initialize(num, target, functionID, mode, data, color, transform, position, !mResource.Mode.inGame);
    }

    public static HelpBoxModule Initialize(int num, Mode mode, string data, Color color, Transform transform, Vector3 position)
    {
        // With no target, setFrame adds no collider and no key registration, so the box is
        // display-only.
        return Initialize(num, null, null, mode, data, color, transform, position);
    }

    protected override void setFrame()
    {
        if(isUsePool) {
            pool = ItemModule.BoxObjectDequeue();
            if(mode == Mode.MenuWindow) isWindow = true;
            // The object is named from num and data, e.g. num 3 and data "intro" give
            // "9996_intro".
            mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999-num) + "_" + data).@set(position).@set(parent));
            ItemModule.BoxPoolStart(pool, transform);
            // Each part is placed on the matching pooled child object and reparented under
            // pool.root instead of creating new sprites.
            mLayout.setSprite(pool.dummy, Setting.InfomationBox.Dummy.clone.@set(pool.root.transform).@set(UIBasicSprite.Type.Simple));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.frame, Setting.InfomationBox.Background.clone.@set(pool.root.transform)));
            // The texture first shows the alternative menu image; Update swaps in the real
            // thumbnail once it has loaded.
            texture = mLayout.setTexture(pool.image, Setting.InfomationBox.Menu.Thumb.clone.@set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)).@set(pool.root.transform));
            // Cleared before LoadImage is added so Update starts polling for data + ".png".
            isLoaded = false;
            gameObject.AddComponent<LoadImage>().init(data + ".png", LoadImage.getURL(LoadImage.Type.ModeImage), data + ".png", data + ".png", Setting.InfomationBox.Menu.Thumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage));
            clickFrame = mLayout.setSprite(pool.click, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(pool.root.transform).@set(0));
            title = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Menu.Title.clone.@set(Setting.Help.Data[data].text.text).@set(pool.root.transform)));
            effectFGSprite = mLayout.setSprite(pool.effectFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false));
            appearFGSprite = mLayout.setSprite(pool.appearFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
            touchFGSprite = mLayout.setSprite(pool.touchFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false));
            // The two effect overlays go one step above the depth mLayout gave them and the touch
            // overlay two steps, so touch draws on top when they start equal.
            effectFGSprite.depth ++;
            appearFGSprite.depth ++;
            touchFGSprite.depth += 2;
            // The effect keys are the title text plus a suffix, so two boxes with the same title
            // share a key string.
            effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, Setting.Help.Data[data].text.text + "LightEffectFG"
                , new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
            appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, Setting.Help.Data[data].text.text + "LightEffectAppear"
                , new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
            touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, Setting.Help.Data[data].text.text + "LightEffectTouch"
                , new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
            // The touch overlay starts invisible, with alpha 0 and its draw region at the effect's
            // start, until clickDown plays it.
            touchFGSprite.drawRegion = TouchAppear.Start;
            touchFGSprite.alpha = 0;
        } else {
            // The unpooled branch builds the same parts in the same order, creating new sprites
            // under this transform.
            if(mode == Mode.MenuWindow) isWindow = true;
            mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999-num) + "_" + data).@set(position).@set(parent));
            mLayout.setSprite(Setting.InfomationBox.Dummy.clone.@set(transform).@set(UIBasicSprite.Type.Simple));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.@set(transform)));
            texture = mLayout.setTexture(Setting.InfomationBox.Menu.Thumb.clone.@set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)).@set(transform));
            isLoaded = false;
            gameObject.AddComponent<LoadImage>().init(data + ".png", LoadImage.getURL(LoadImage.Type.ModeImage), data + ".png", data + ".png", Setting.InfomationBox.Menu.Thumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage));
            clickFrame = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(transform).@set(0));
            title = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title, mLayout.setLabel(Setting.InfomationBox.Menu.Title.clone.@set(Setting.Help.Data[data].text.text).@set(transform)));
            effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(transform).@set(false));
            appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
            touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(transform).@set(false));
            effectFGSprite.depth ++;
            appearFGSprite.depth ++;
            touchFGSprite.depth += 2;
            effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, Setting.Help.Data[data].text.text + "LightEffectFG"
                , new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
            appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, Setting.Help.Data[data].text.text + "LightEffectAppear"
                , new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
            touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, Setting.Help.Data[data].text.text + "LightEffectTouch"
                , new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
            touchFGSprite.drawRegion = TouchAppear.Start;
            touchFGSprite.alpha = 0;
        }

        // Only boxes with a target become clickable: a collider of Setting.InfomationBox.ColSize
        // is added and registered for keyboard navigation with the window or main key manager,
        // chosen by isWindow.
        if(target != null) {
            col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.ColSize);
            if(col != null) col.enabled = true;
            if(isWindow) {
                if(mResource.WinKeyManager != null)
                mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
            } else {
                if(mResource.MainKeyManager != null)
                mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
            }
        } else if(col != null) col.enabled = false;
    }

    void OnDestroy()
    {
        // Unpooled boxes own their sprites directly, so only pooled ones have an entry to return.
        if(!isUsePool) return;
        ItemModule.BoxPoolEnd(pool);
    }

    void Update()
    {
        if(isLoaded) return;
        // Once the cache holds the image under the same key LoadImage was given, it is assigned
        // once and isLoaded stops further polling.
        if(string.IsNullOrEmpty(data + ".png") || texture == null) return;
        if(mResource.Asset.images.ContainsKey(data + ".png")) {
            isLoaded = true;
            texture.mainTexture = mResource.Asset.images[data + ".png"];
        }
    }

    public void setDisable()
    {
        // Turns off the collider so the box cannot be clicked, then greys the frame and title; it
        // uses clickFrame and title without a null check, so it must follow setFrame.
        if(col != null) col.enabled = false;
        clickFrame.color = Setting.InfomationBox.DisableColor;
        title.color = Setting.InfomationBox.DisableFGColor;
        if(explain != null) explain.color = Setting.InfomationBox.DisableFGColor;
    }

    public void setHighlight()
    {
        // Also disables clicking, but recolours only the frame and leaves the title unchanged.
        if(col != null) col.enabled = false;
        clickFrame.color = Setting.InfomationBox.HighLightColor;
    }

    /// <summary>
    /// Hides the base overloads only to return HelpBoxModule so calls can chain after Initialize.
    /// </summary>
    public new HelpBoxModule set(UIDragScrollView panel)
    {
        base.set(panel);
        return this;
    }

    public new HelpBoxModule set(mGestureWatcher panel)
    {
        base.set(panel);
        return this;
    }
}
