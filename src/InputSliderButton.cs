/*
 * Shows a stored setting as a slider row whose position is refreshed from outside rather than
 * written by the row. Clicking passes data.ID to target by SendMessage, and Update re-reads the
 * setting from mResource.Mode every frame to move the slider and relabel it. It reuses
 * InputSlider's nested SliderStructure and Type and mirrors its layout, but the collider, effects
 * and keyboard registration cover the whole row. No onChange listener is attached, and this class
 * never calls setSetting. The ID "SettingPlayersSpeed2" is labelled from
 * Setting.Game.PlaySpeedArray instead of as a rounded figure.
 */
using UnityEngine;

public class InputSliderButton : ItemModule
{
    public InputSlider.Type type;
    protected UILabel infomation;
    protected InputSlider.SliderStructure data;
    public UISlider slider;
    public Color color;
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
        this.target.SendMessage(this.functionName, data.ID);
        base.send();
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
    /// Creates the GameObject, adds the component disabled, copies every argument and builds the
    /// row with setFrame. The other overloads default type to Setting and line to
    /// LinePosition.None.
    /// </summary>
    public static InputSliderButton Initialize(int num, GameObject target, string functionName, InputSlider.Type type, InputSlider.SliderStructure data, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, Controller controller)
    {
        GameObject gameObject = new GameObject();
        InputSliderButton inputSlider = gameObject.AddComponent<InputSliderButton>();
        inputSlider.controller = controller;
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

    public static InputSliderButton Initialize(int num, GameObject target, string functionName, InputSlider.SliderStructure data, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, Controller controller)
    {
        return InputSliderButton.Initialize(num, target, functionName, InputSlider.Type.Setting, data, color, line, transform, position, controller);
    }

    public static InputSliderButton Initialize(int num, GameObject target, string functionName, InputSlider.Type type, InputSlider.SliderStructure data, Color color, Transform transform, Vector3 position, Controller controller)
    {
        return InputSliderButton.Initialize(num, target, functionName, type, data, color, mLayout.LinePosition.None, transform, position, controller);
    }

    public static InputSliderButton Initialize(int num, GameObject target, string functionName, InputSlider.SliderStructure data, Color color, Transform transform, Vector3 position, Controller controller)
    {
        return InputSliderButton.Initialize(num, target, functionName, InputSlider.Type.Setting, data, color, mLayout.LinePosition.None, transform, position, controller);
    }

    protected override void setFrame()
    {
        // The object is given a string of 9999 minus num, so num 10 gives "9989".
        mLayout.setObject(base.gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - this.num)).@set(this.parent).@set(this.position));
        mLayout.setSprite(Setting.InfomationBox.Dummy.clone.@set(base.transform).@set(UIBasicSprite.Type.Simple));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.@set(base.transform)));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone.@set(base.transform)));
        this.titile = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title, mLayout.setLabel(Setting.InfomationBox.Menu.Title.clone.@set(this.data.title).@set(base.transform)));
        mLayout.setSprite(Setting.InfomationBox.Menu.Bar.BarBG.clone.@set(base.transform).@set(UIBasicSprite.Type.Tiled));
        this.bg = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.InfomationBox.Menu.Bar.BarFG.clone.@set(base.transform)));
        this.slider = this.bg.gameObject.AddComponent<UISlider>();
        this.slider.foregroundWidget = this.bg;
        // The setting is loaded straight into the slider. The first Update replaces both slider
        // and label, converting for the speed ID.
        this.slider.value = mResource.Mode.getSetting(this.data.ID);
        this.slider.numberOfSteps = 11;
        base.enabled = true;
        // Unlike InputSlider, the collider covers the whole row.
        this.col = mLayout.AddWidgetCollider(this.gameObject, Setting.InfomationBox.ColSize);
        if (this.data.ID == "SettingPlayersSpeed2")
        {
            // For the speed ID the label indexes PlaySpeedArray with the truncated value × scale:
            // value 0.5 and scale 4 pick element 2, shown as "x" followed by that element.
            this.label = mLayout.setLabel(Setting.InfomationBox.Bar.Label.clone.@set(("x" + Setting.Game.PlaySpeedArray[(int)(this.slider.value * this.data.scale)])).@set(base.transform));
        }
        else
        {
            // Other IDs use the tens rounding: value 0.5 and scale 100 give " 50".
            this.label = mLayout.setLabel(Setting.InfomationBox.Bar.Label.clone.@set(string.Format("{0,3}", (int)(this.slider.value * this.data.scale / 10) * 10 + "")).@set(base.transform));
        }
        this.value = this.slider.value;
        this.effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false));
        this.appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
        this.touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.color).@set(base.transform).@set(false));
        this.effectFGSprite.depth++;
        this.appearFGSprite.depth++;
        this.touchFGSprite.depth += 2;
        // The effects are prewarmed on the root object rather than on each sprite's own object.
        this.effectFG = EffectController<Flash>.Prewarm(this.gameObject, this.data.ID + "LightEffectFG", new Flash(this.effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, this.effectFGSprite.transform.localScale, this.effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT), new EffectController.EffectOption[0]);
        this.appearFG = EffectController<Lighting>.Prewarm(this.gameObject, this.data.ID + "LightEffectAppear", new Lighting(this.appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT), new EffectController.EffectOption[0]);
        this.touchFG = EffectController<TouchAppear>.Prewarm(this.gameObject, this.data.ID + "LightEffectTouch", new TouchAppear(this.touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT), new EffectController.EffectOption[0]);
        this.touchFGSprite.drawRegion = TouchAppear.Start;
        this.touchFGSprite.alpha = 0f;

        if (!this.isWindow)
        {
            if (mResource.MainKeyManager != null)
            {
                // The whole row registers without a keyboard structure type, in whichever manager
                // matches isWindow.
                mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, this.col.size);
            }
        }
        else if (mResource.WinKeyManager != null)
        {
            mResource.WinKeyManager.set(KeyboardManager.Group.Main, this.gameObject, this.col.size);
        }
    }

    /// <summary>
    /// Returns until setFrame has created slider and label. After that, any change a send receiver
    /// makes to the setting appears on the next frame.
    /// </summary>
    void Update()
    {
        if (this.slider == null || this.label == null)
        {
            return;
        }
        if (this.data.ID == "SettingPlayersSpeed2")
        {
            // For the speed ID the stored setting is treated as an index: stored 2 with scale 4
            // puts the slider at 0.5 and the label at "x" plus PlaySpeedArray[2]. value keeps the
            // raw 2, so get returns 2, not 0.5.
            value = mResource.Mode.getSetting(this.data.ID);
            this.slider.value = this.value / (this.data.scale * 1f);
            this.label.text = ("x" + Setting.Game.PlaySpeedArray[(int)this.value]);
        }
        else
        {
            // Other IDs treat the stored setting as the slider fraction directly and rebuild the
            // tens label from it.
            value = mResource.Mode.getSetting(this.data.ID);
            this.slider.value = this.value;
            this.label.text = string.Format("{0,3}", (int)(this.slider.value * this.data.scale / 10) * 10 + "");
        }
    }

    /// <summary>
    /// Returns whatever Update last read from mResource.Mode, or the initial slider value before
    /// the first frame.
    /// </summary>
    public virtual float get()
    {
        return this.value;
    }

    /// <summary>
    /// Like InputSlider.set, but the root object is linked to the panel, and only when col already
    /// exists. Returns this for chaining.
    /// </summary>
    public InputSliderButton set(UIDragScrollView panel)
    {
        this.scrollPanel = panel;
        if (this.col != null)
        {
            if (!this.isWindow)
            {
                if (mResource.MainKeyManager != null)
                {
                    mResource.MainKeyManager.set(this.gameObject, panel);
                }
            }
            else if (mResource.WinKeyManager != null)
            {
                mResource.WinKeyManager.set(this.gameObject, panel);
            }
        }
        base.gameObject.AddComponent<mDraggableInput>().init(this.scrollPanel);
        return this;
    }
}
