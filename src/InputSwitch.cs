/*
 * Builds an ON/OFF row for a setting keyed by data.ID. Initialize creates the component disabled,
 * fills its fields and calls setFrame. setFrame lays out the row, shows OFF because isSelect is
 * still false, prewarms the highlight effects and registers the row with WinKeyManager when
 * isWindow is set (which Type.Game forces), or MainKeyManager otherwise. setSelect syncs the shown
 * state from mResource.Mode.isSelect. Each send flips the local state and label and passes data.ID
 * to target by SendMessage; a long press sends to functionName with an "_long" suffix.
 */
using UnityEngine;

public class InputSwitch : ItemModule
{
    /// <summary>
    /// Holds the row's settings key and localization keys, plus a disable flag that the constructor
    /// fills and set(bool) can change in a chain.
    /// </summary>
    public class InputSwitchStructure
    {
        public string infoValue;
        public string titleValue;
        public bool disable;
        public string ID;
        /// <summary>
        /// Stores the raw key; every read runs Localization.Get on it.
        /// </summary>
        public string title { get { return Localization.Get(this.titleValue); } set { this.titleValue = value; } }
        public string infomation { get { return Localization.Get(this.infoValue); } set { this.infoValue = value; } }
        public string value;
        /// <summary>
        /// Returns null while itemModule is null; otherwise it returns the module's get, which
        /// gives data.ID rather than the ON/OFF state.
        /// </summary>
        public string get()
        {
            if (this.itemModule == null)
            {
                return null;
            }
            return this.itemModule.get();
        }
        public InputSwitch itemModule;
        /// <summary>
        /// Returns the same structure, so the flag can be chained onto the constructor call.
        /// </summary>
        public InputSwitch.InputSwitchStructure set(bool disable)
        {
            this.disable = disable;
            return this;
        }
        /// <summary>
        /// The desable argument is stored in disable. title and infomation pass through the
        /// property setters, so they hold keys.
        /// </summary>
        public InputSwitchStructure(string ID, string title, string infomation, bool desable)
        {
            this.ID = ID;
            this.title = title;
            this.infomation = infomation;
            this.disable = desable;
        }
    }

    public enum Type
    {
        Setting,
        Game
    }

    public InputSwitch.Type type;
    protected UILabel infomation;
    protected InputSwitch.InputSwitchStructure data;
    protected Color color;
    protected int num;
    protected mLayout.LinePosition line;
    protected UILabel titile;
    /// <summary>
    /// Local ON/OFF state. It is false when setFrame builds the label, flipped by send and
    /// overwritten by setSelect.
    /// </summary>
    protected bool isSelect;

    //Mark Send
    public override void send()
    {
        if (!base.enabled)
        {
            return;
        }
        if (this.target == null || this.functionName == null)
        {
            return;
        }
        if (isSelect)
        {
            this.isSelect = false;
            this.infomation.text = Localization.Get("OFF");
            this.infomation.color = Setting.InfomationBox.OffColor;
        }
        else
        {
            this.isSelect = true;
            this.infomation.text = Localization.Get("ON");
            this.infomation.color = Setting.InfomationBox.OnColor;
        }
        this.target.SendMessage(functionName, data.ID);
    }

    /// <summary>
    /// With functionName "onSwitch" the message goes to "onSwitch_long". DontRequireReceiver lets a
    /// target without that method ignore it silently.
    /// </summary>
    public override void sendLong()
    {
        if (!base.enabled)
        {
            return;
        }
        if (this.target == null || this.functionName == null)
        {
            return;
        }
        this.target.SendMessage(functionName + "_long", data.ID,  SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Plays the touch highlight prewarmed in setFrame; the enabled guard stops it running before
    /// then.
    /// </summary>
    public override void clickDown()
    {
        if (!base.enabled)
        {
            return;
        }
        this.touchFG.Play(1000, this.touchFG.effect, new EffectController.EffectOption[]
        {
            EffectController.EffectOption.Disable
        });
    }

    public override void clickUp()
    {
        if (!base.enabled)
        {
            return;
        }
    }

    public override void clickExec()
    {
        this.send();
    }

    /// <summary>
    /// Adds the component disabled, copies the arguments and runs setFrame. The shorter overloads
    /// default type to Setting and line to LinePosition.None.
    /// </summary>
    public static InputSwitch Initialize(int num, GameObject target, string functionName, InputSwitch.Type type, InputSwitch.InputSwitchStructure data, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, Controller controller)
    {
        GameObject gameObject = new GameObject();
        InputSwitch inputSwitch = gameObject.AddComponent<InputSwitch>();
        inputSwitch.controller = controller;
        inputSwitch.enabled = false;
        inputSwitch.data = data;
        inputSwitch.color = color;
        inputSwitch.line = line;
        inputSwitch.type = type;
        inputSwitch.target = target;
        inputSwitch.functionName = functionName;
        inputSwitch.parent = transform;
        inputSwitch.position = position;
        inputSwitch.num = num;
        inputSwitch.setFrame();
        return inputSwitch;
    }

    public static InputSwitch Initialize(int num, GameObject target, string functionName, InputSwitch.InputSwitchStructure data, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, Controller controller)
    {
        return InputSwitch.Initialize(num, target, functionName, InputSwitch.Type.Setting, data, color, line, transform, position, controller);
    }

    public static InputSwitch Initialize(int num, GameObject target, string functionName, InputSwitch.Type type, InputSwitch.InputSwitchStructure data, Color color, Transform transform, Vector3 position, Controller controller)
    {
        return InputSwitch.Initialize(num, target, functionName, type, data, color, mLayout.LinePosition.None, transform, position, controller);
    }

    public static InputSwitch Initialize(int num, GameObject target, string functionName, InputSwitch.InputSwitchStructure data, Color color, Transform transform, Vector3 position, Controller controller)
    {
        return InputSwitch.Initialize(num, target, functionName, InputSwitch.Type.Setting, data, color, mLayout.LinePosition.None, transform, position, controller);
    }

    protected override void setFrame()
    {
        // isWindow must be set before the registration at the end of setFrame, which picks
        // WinKeyManager when it is true.
        if (this.type == Type.Game)
        {
            isWindow = true;
        }
        // The string passed first is 9999 minus num, so num 0 gives "9999".
        mLayout.setObject(base.gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - this.num)).@set(this.parent).@set(this.position));
        mLayout.setSprite(Setting.InfomationBox.Dummy.clone.@set(base.transform).@set(UIBasicSprite.Type.Simple));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.@set(base.transform)));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone.@set(base.transform)));
        this.titile = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title, mLayout.setLabel(Setting.InfomationBox.Menu.Title.clone.@set(this.data.title).@set(base.transform)));
        // On the call from Initialize, isSelect is still false, so this always shows the localized
        // "OFF" in OffColor until send or setSelect runs.
        this.infomation = mLayout.setLabel(Setting.InfomationBox.Info.clone.@set(this.isSelect ? Localization.Get("ON") : Localization.Get("OFF")).@set(base.transform).@set(isSelect ? Setting.InfomationBox.OnColor : Setting.InfomationBox.OffColor));
        base.enabled = true;
        // The collider spans the whole row, and its size is reused for the keyboard registration
        // below.
        this.col = mLayout.AddWidgetCollider(this.gameObject, Setting.InfomationBox.ColSize);
        this.effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false));
        this.appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
        this.touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false));
        this.effectFGSprite.depth++;
        this.appearFGSprite.depth++;
        this.touchFGSprite.depth += 2;
        // The three highlight effects are prewarmed on their own sprites under data.ID plus a
        // suffix.
        this.effectFG = EffectController<Flash>.Prewarm(this.effectFGSprite.gameObject, this.data.ID + "LightEffectFG", new Flash(this.effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, this.effectFGSprite.transform.localScale, this.effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT), new EffectController.EffectOption[0]);
        this.appearFG = EffectController<Lighting>.Prewarm(this.appearFGSprite.gameObject, this.data.ID + "LightEffectAppear", new Lighting(this.appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT), new EffectController.EffectOption[0]);
        this.touchFG = EffectController<TouchAppear>.Prewarm(this.touchFGSprite.gameObject, this.data.ID + "LightEffectTouch", new TouchAppear(this.touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT), new EffectController.EffectOption[0]);
        // The touch layer starts transparent at TouchAppear.Start until clickDown plays it.
        this.touchFGSprite.drawRegion = TouchAppear.Start;
        this.touchFGSprite.alpha = 0f;

        if (!this.isWindow)
        {
            if (mResource.MainKeyManager != null)
            {
                mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, this.col.size);
            }
        }
        else if (mResource.WinKeyManager != null)
        {
            mResource.WinKeyManager.set(KeyboardManager.Group.Main, this.gameObject, this.col.size);
        }
    }

    /// <summary>
    /// Reads the stored state for data.ID and updates isSelect, the text and the colour together,
    /// without messaging target. It needs infomation, so it must run after setFrame.
    /// </summary>
    public void setSelect()
    {
        if (mResource.Mode.isSelect(this.data.ID) == false)
        {
            this.isSelect = false;
            this.infomation.text = Localization.Get("OFF");
            this.infomation.color = Setting.InfomationBox.OffColor;
        }
        else
        {
            this.isSelect = true;
            this.infomation.text = Localization.Get("ON");
            this.infomation.color = Setting.InfomationBox.OnColor;
        }
    }

    /// <summary>
    /// Returns the settings key, not the ON/OFF state.
    /// </summary>
    public virtual string get()
    {
        return this.data.ID;
    }

    /// <summary>
    /// Runs ItemModule's set, then adds an mDraggableInput on the root initialised with
    /// scrollPanel. Returns this for chaining.
    /// </summary>
    public InputSwitch set(UIDragScrollView panel)
    {
        base.set(panel);
        base.gameObject.AddComponent<mDraggableInput>().init(this.scrollPanel);
        return this;
    }

    /// <summary>
    /// Only ItemModule's set runs here; no mDraggableInput is added for a gesture watcher.
    /// </summary>
    public InputSwitch set(mGestureWatcher panel)
    {
        base.set(panel);
        return this;
    }
}
