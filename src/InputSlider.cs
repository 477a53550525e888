/*
 * Builds a settings row with a draggable slider bound to a stored setting, keyed by the row data's
 * ID. The static Initialize overloads create a GameObject, add the component disabled, copy in
 * their arguments and call setFrame. setFrame lays out the sprites and labels, loads the stored
 * setting into the slider, hooks setChange to the slider's onChange, prewarms three highlight
 * effects and registers the bar with a keyboard manager. From then on each slider change is
 * written back to mResource.Mode and the label is rebuilt. get exposes the cached value.
 * set(UIDragScrollView) only links the keyboard manager once setFrame has created the collider.
 */
using UnityEngine;

public class InputSlider : ItemModule
{
    /// <summary>
    /// Describes one slider row. ID is the key for mResource.Mode.getSetting and setSetting.
    /// titleValue and infoValue hold localization keys. scale multiplies the 0–1 slider value when
    /// the label text is built.
    /// </summary>
    public class SliderStructure
    {
        public string infoValue;
        public string titleValue;
        public string ID;
        /// <summary>
        /// The setter stores the raw key and the getter runs Localization.Get on every read, so the
        /// constructor's title argument ends up in titleValue untranslated.
        /// </summary>
        public string title { get { return Localization.Get(this.titleValue); } set { this.titleValue = value; } }
        public string infomation { get { return Localization.Get(this.infoValue); } set { this.infoValue = value; } }
        public float value;
        /// <summary>
        /// Returns 0 while itemModule is null; otherwise it returns that component's cached slider
        /// value.
        /// </summary>
        public float get()
        {
            if (this.itemModule == null)
            {
                return 0f;
            }
            return this.itemModule.get();
        }
        public int scale;
        public InputSlider itemModule;
        /// <summary>
        /// title and infomation go through the property setters, so the fields receive keys rather
        /// than localized text.
        /// </summary>
        public SliderStructure(string ID, string title, string infomation, int scale)
        {
            this.ID = ID;
            this.title = title;
            this.infomation = infomation;
            this.scale = scale;
        }

    }

    public enum Type
    {
        Setting
    }

    public InputSlider.Type type;
    protected UILabel infomation;
    /// <summary>
    /// setFrame and setChange dereference data without a check, so Initialize must be given a
    /// non-null structure.
    /// </summary>
    protected InputSlider.SliderStructure data;
    public UISlider slider;
    public Color color;
    /// <summary>
    /// Mirrors slider.value; it is set once in setFrame and again on every change, and get returns
    /// it.
    /// </summary>
    public float value;
    protected int num;
    protected mLayout.LinePosition line;
    protected UILabel titile;
    protected UISprite bg;
    protected UILabel label;
    protected UIInput nextItem;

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
    }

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
    }

    /// <summary>
    /// The enabled guard matters because touchFG exists only after setFrame has prewarmed it.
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

    /// <summary>
    /// Goes through send, so the same enabled and target/functionName guards apply.
    /// </summary>
    public override void clickExec()
    {
        this.send();
    }

    /// <summary>
    /// The three shorter overloads forward here, defaulting type to Setting and line to
    /// LinePosition.None.
    /// </summary>
    public static InputSlider Initialize(int num, GameObject target, string functionName, InputSlider.Type type, InputSlider.SliderStructure data, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, Controller controller)
    {
        GameObject gameObject = new GameObject();
        InputSlider inputSlider = gameObject.AddComponent<InputSlider>();
        inputSlider.controller = controller;
        // The component stays disabled until setFrame switches it on partway through, so the
        // handlers' enabled guards return early before then.
        inputSlider.enabled = false;
        inputSlider.data = data;
        inputSlider.color = color;
        inputSlider.line = line;
        inputSlider.type = type;
        inputSlider.target = target;
        inputSlider.functionName = functionName;
        inputSlider.parent = transform;
        inputSlider.position = position;
        inputSlider.num = num;
        inputSlider.setFrame();
        return inputSlider;
    }

    public static InputSlider Initialize(int num, GameObject target, string functionName, InputSlider.SliderStructure data, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, Controller controller)
    {
        return InputSlider.Initialize(num, target, functionName, InputSlider.Type.Setting, data, color, line, transform, position, controller);
    }

    public static InputSlider Initialize(int num, GameObject target, string functionName, InputSlider.Type type, InputSlider.SliderStructure data, Color color, Transform transform, Vector3 position, Controller controller)
    {
        return InputSlider.Initialize(num, target, functionName, type, data, color, mLayout.LinePosition.None, transform, position, controller);
    }

    public static InputSlider Initialize(int num, GameObject target, string functionName, InputSlider.SliderStructure data, Color color, Transform transform, Vector3 position, Controller controller)
    {
        return InputSlider.Initialize(num, target, functionName, InputSlider.Type.Setting, data, color, mLayout.LinePosition.None, transform, position, controller);
    }

    protected override void setFrame()
    {
        // The string passed first is 9999 minus num, so num 3 gives "9996".
        mLayout.setObject(base.gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - this.num)).@set(this.parent).@set(this.position));
        mLayout.setSprite(Setting.InfomationBox.Dummy.clone.@set(base.transform).@set(UIBasicSprite.Type.Simple));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.@set(base.transform)));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone.@set(base.transform)));
        // The title label is sized against the Title template's width setting and shows the
        // localized title.
        this.titile = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title, mLayout.setLabel(Setting.InfomationBox.Menu.Title.clone.@set(this.data.title).@set(base.transform)));
        mLayout.setSprite(Setting.InfomationBox.Menu.Bar.BarBG.clone.@set(base.transform).@set(UIBasicSprite.Type.Tiled));
        this.bg = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.InfomationBox.Menu.Bar.BarFG.clone.@set(base.transform)));
        // The UISlider sits on the bar foreground object and uses that same sprite as its
        // foregroundWidget.
        this.slider = this.bg.gameObject.AddComponent<UISlider>();
        this.slider.foregroundWidget = this.bg;
        // The stored value is loaded before setChange is subscribed on the next line, so loading
        // the initial value does not write it straight back.
        this.slider.value = mResource.Mode.getSetting(this.data.ID);
        this.slider.onChange.Add(new EventDelegate(this, "setChange"));
        // Eleven steps snap the slider to 0, 0.1 … 1.0, so with scale 100 the label moves in tens
        // from 0 to 100.
        this.slider.numberOfSteps = 11;
        base.enabled = true;
        // The collider goes on the bar, not the whole row, so only the bar receives the touch.
        this.col = mLayout.AddWidgetCollider(this.bg.gameObject, Setting.InfomationBox.ColSize);
        // Shifts the collider center by half the bar foreground's x scale; a bar 400 wide gets a
        // center at x = 200.
        this.col.center = new Vector3(Setting.InfomationBox.Menu.Bar.BarFG.scale.x / 2f, 0f, 0f);
        // Bar dragging is handled by mDraggableInput, initialised with this row.
        this.bg.gameObject.AddComponent<mDraggableInput>().init(this);
        // The float product is divided by 10, truncated, multiplied by 10 and right-aligned to
        // width 3. With value 0.5 and scale 100 this gives 5 → 50 → " 50".
        this.label = mLayout.setLabel(Setting.InfomationBox.Bar.Label.clone.@set(string.Format("{0,3}", (int)(this.slider.value * this.data.scale / 10) * 10 + "")).@set(base.transform));
        this.value = this.slider.value;
        // Three overlay sprites are cloned from the Select template in the row colour. The effect
        // and appear layers sit one depth above the template and the touch layer two above, so the
        // touch layer draws on top.
        this.effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false));
        this.appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
        this.touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false));
        this.effectFGSprite.depth++;
        this.appearFGSprite.depth++;
        this.touchFGSprite.depth += 2;
        // Each effect is prewarmed on its own sprite's object under data.ID plus a suffix, so rows
        // with distinct IDs get distinct effect names.
        this.effectFG = EffectController<Flash>.Prewarm(this.effectFGSprite.gameObject, this.data.ID + "LightEffectFG", new Flash(this.effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, this.effectFGSprite.transform.localScale, this.effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT), new EffectController.EffectOption[0]);
        this.appearFG = EffectController<Lighting>.Prewarm(this.appearFGSprite.gameObject, this.data.ID + "LightEffectAppear", new Lighting(this.appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT), new EffectController.EffectOption[0]);
        this.touchFG = EffectController<TouchAppear>.Prewarm(this.touchFGSprite.gameObject, this.data.ID + "LightEffectTouch", new TouchAppear(this.touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT), new EffectController.EffectOption[0]);
        // The touch layer starts fully transparent at TouchAppear.Start until clickDown plays it.
        this.touchFGSprite.drawRegion = TouchAppear.Start;
        this.touchFGSprite.alpha = 0f;

        // The bar registers with MainKeyManager unless isWindow is set, in which case it goes to
        // WinKeyManager; a null manager skips registration.
        if (!this.isWindow)
        {
            if (mResource.MainKeyManager != null)
            {
                mResource.MainKeyManager.set(KeyboardManager.Group.Main, KeyboardManager.KeyboardStructure.Type.SelectOnTapTapDisable, bg.gameObject, this.gameObject, this.col.size);
            }
        }
        else if (mResource.WinKeyManager != null)
        {
            mResource.WinKeyManager.set(KeyboardManager.Group.Main, KeyboardManager.KeyboardStructure.Type.SelectOnTapTapDisable, bg.gameObject, this.gameObject, this.col.size);
        }
    }

    /// <summary>
    /// Runs through the slider's onChange delegate. It stores the new fraction under data.ID, then
    /// rebuilds the label the same way setFrame does; value 1.0 with scale 100 gives 10 → 100 →
    /// "100" with no padding.
    /// </summary>
    public void setChange()
    {
        value = this.slider.value;
        mResource.Mode.setSetting(this.data.ID, this.value);
        this.label.text = string.Format("{0,3}", (int)(this.slider.value * this.data.scale / 10) * 10 + "");
    }

    public virtual float get()
    {
        return this.value;
    }

    /// <summary>
    /// scrollPanel is always stored, but the keyboard-manager link needs col, so it happens only
    /// after setFrame. Returns this for chaining.
    /// </summary>
    public InputSlider set(UIDragScrollView panel)
    {
        this.scrollPanel = panel;
        if (this.col != null)
        {
            if (!this.isWindow)
            {
                if (mResource.MainKeyManager != null)
                {
                    mResource.MainKeyManager.set(bg.gameObject, panel);
                }
            }
            else if (mResource.WinKeyManager != null)
            {
                mResource.WinKeyManager.set(bg.gameObject, panel);
            }
        }
        // This second mDraggableInput goes on the root object rather than the bar and is
        // initialised with the scroll panel instead of the row.
        base.gameObject.AddComponent<mDraggableInput>().init(this.scrollPanel);
        return this;
    }
}
