/*
 * Builds a settings row that shows a localized title and the localized "ClickButton" hint, and
 * forwards the row's ID to a target object when clicked. Initialize stores the fields with the
 * component disabled, and setFrame builds the layout, collider and effect overlays, then turns the
 * component on. InputButtonStructure holds the localization keys and ID for the row, and can reach
 * back to its module through itemModule to read the current value via get.
 */
using System;
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class InputButton : ItemModule
{
    public enum Type {
        Setting
    }
    /// <summary>
    /// Setting is the only value, and the shorter Initialize overloads use it as the default.
    /// </summary>
    public Type type;
    protected InputButton.InputButtonStructure data;
    protected Color color;
    protected UILabel infomation;
    protected int num;
    /// <summary>
    /// Stored from Initialize; the overloads without a line argument pass LinePosition.None.
    /// </summary>
    protected mLayout.LinePosition line;
    protected UILabel titile;

    public InputButton() : base() { }

    /// <summary>
    /// Sends data.ID instead of a display string, and unlike HelpBoxModule it does not call
    /// base.send.
    /// </summary>
    public override void send()
    {
        if(!enabled) return;
        if(target == null || functionName == null) return;
        // The default SendMessage option applies, so a missing handler on the target logs an
        // error.
        target.SendMessage(functionName, data.ID);
    }
    public override void sendLong()
    {
        if(!enabled) return;
        if(target == null || functionName == null) return;
        // Handlers are looked up as functionName + "_long"; DontRequireReceiver lets targets
        // ignore long presses.
        target.SendMessage(functionName + "_long", data.ID, SendMessageOptions.DontRequireReceiver);
    }

    public override void clickDown()
    {
        if(!enabled) return;
        // No clickFrame guard here, because setFrame always prewarms touchFG before enabling the
        // component.
        touchFG.Play(1000L, touchFG.effect, EffectController.EffectOption.Disable);
    }

    public override void clickUp() {
        if(!enabled) return;
    }

    public override void clickExec()
    {
        send();
    }

    /// <summary>
    /// The component stays disabled while fields are set; setFrame turns it on, so clicks cannot
    /// fire against a half-built row.
    /// </summary>
    public static InputButton Initialize(int num, GameObject target, string functionName, Type type, InputButton.InputButtonStructure data, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, Controller controller)
    {
        GameObject obj = new GameObject();
        InputButton item = obj.AddComponent<InputButton>();
        item.controller = controller;
        item.enabled = false;
        item.data = data;
        item.color = color;
        item.line = line;
        item.type = type;
        item.target = target;
        item.functionName = functionName;
        item.parent = transform;
        item.position = position;
        item.num = num;
        item.setFrame();
        return item;
    }

    public static InputButton Initialize(int num, GameObject target, string functionName, InputButton.InputButtonStructure data, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, Controller controller)
    {
        return InputButton.Initialize(num, target, functionName, Type.Setting, data, color, line, transform, position, controller);
    }

    public static InputButton Initialize(int num, GameObject target, string functionName, Type type, InputButton.InputButtonStructure data, Color color, Transform transform, Vector3 position, Controller controller)
    {
        return InputButton.Initialize(num, target, functionName, type, data, color, mLayout.LinePosition.None, transform, position, controller);
    }

    public static InputButton Initialize(int num, GameObject target, string functionName, InputButton.InputButtonStructure data, Color color, Transform transform, Vector3 position, Controller controller)
    {
        return InputButton.Initialize(num, target, functionName, Type.Setting, data, color, mLayout.LinePosition.None, transform, position, controller);
    }

    protected override void setFrame()
    {
        // The object name is 9999 - num as a string, e.g. num 2 gives "9997"; the ID is not part
        // of it.
        mLayout.setObject(this.gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - num)).@set(this.parent).@set(this.position));
        mLayout.setSprite(Setting.InfomationBox.Dummy.clone.@set(this.transform).@set(UIBasicSprite.Type.Simple));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.@set(this.transform)));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone.@set(this.transform)));
        this.titile = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title, mLayout.setLabel(Setting.InfomationBox.Menu.Title.clone.@set(data.title).@set(this.transform)));
        // The hint label uses the localization key "ClickButton" and is not stored, so it cannot
        // be recoloured later.
        mLayout.setLabel(Setting.InfomationBox.Info.clone.@set(Localization.Get("ClickButton")).@set(this.transform));
        // Enabled before the collider is added, so the row is live as soon as the collider exists.
        this.enabled = true;
        // Unlike HelpBoxModule, the collider is added no matter whether target is set.
        this.col = mLayout.AddWidgetCollider(this.gameObject, Setting.InfomationBox.ColSize);
        this.effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(this.transform).@set(false));
        this.appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(this.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
        this.touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(this.transform).@set(false));
        // The effect and appear overlays sit one depth step up and the touch overlay two, so touch
        // draws above them when they start equal.
        this.effectFGSprite.depth++;
        this.appearFGSprite.depth++;
        this.touchFGSprite.depth += 2;
        // The effect names are the row ID plus a suffix, e.g. "soundLightEffectFG" for ID "sound".
        this.effectFG = EffectController<Flash>.Prewarm(this.effectFGSprite.gameObject, data.ID + "LightEffectFG"
            , new Flash(this.effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, this.effectFGSprite.transform.localScale, this.effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
        this.appearFG = EffectController<Lighting>.Prewarm(this.appearFGSprite.gameObject, data.ID + "LightEffectAppear"
            , new Lighting(this.appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
        this.touchFG = EffectController<TouchAppear>.Prewarm(this.touchFGSprite.gameObject, data.ID + "LightEffectTouch"
            , new TouchAppear(this.touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
        // The touch overlay starts hidden at its start region until clickDown plays it.
        this.touchFGSprite.drawRegion = TouchAppear.Start;
        this.touchFGSprite.alpha = 0;
        // isWindow is not set in this class, so the manager used depends on the inherited value at
        // this point.
        if(isWindow) {
            if(mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, this.gameObject, this.col.size);
        } else {
            if(mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, this.col.size);
        }
    }

    public void setInput()
    {
        // Sends the same message as send but skips the enabled and null checks, so target and
        // functionName must both be set.
        this.target.SendMessage(this.functionName, this.data.ID);
    }

    public virtual string get()
    {
        // Returns the ID here; subclasses override this to return what the user entered.
        return this.data.ID;
    }

    public new InputButton set(UIDragScrollView panel)
    {
        base.set(panel);
        // Adds an mDraggableInput fed with the inherited scrollPanel, so drags that start on this
        // row scroll that panel.
        gameObject.AddComponent<mDraggableInput>().init(scrollPanel);
        return this;
    }

    /// <summary>
    /// Holds the localization keys for a row; the title, infomation and label getters localize on
    /// every read, so language changes show up without rebuilding.
    /// </summary>
    public class InputButtonStructure
    {
        public string infoValue;
        public string titleValue;
        public string labelValue;
        public string ID;
        public string value;
        /// <summary>
        /// Set from outside; until then get returns null.
        /// </summary>
        public InputButton itemModule;

        public InputButtonStructure(string ID, string title, string infomation, string label)
        {
            this.labelValue = label;
            this.ID = ID;
            // These assignments go through the property setters, so the raw keys land in
            // titleValue and infoValue.
            this.title = title;
            this.infomation = infomation;
        }

        public string title {
            get {
                return Localization.Get(titleValue);
            }
            set {
                this.titleValue = value;
            }
        }

        public string infomation {
            get {
                return Localization.Get(infoValue);
            }
            set {
            this.infoValue = value;
            }
        }

        public string label {
            get {
                return Localization.Get(labelValue);
            }
            set {
                this.labelValue = value;
            }
        }
        public string get()
        {
            if(itemModule == null) return null;
            // Delegates to the attached module, so for an InputCode it returns the joined code
            // text instead of the ID.
            return itemModule.get();
        }
    }
}
