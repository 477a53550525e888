/*
 * Builds a code-entry row: three input fields, each on a box background, joined visually by two
 * "-" separators and created from the entries of Setting.InputCode.Data. The change and submit
 * callbacks of each field are bound by method name to setChangeN and setInputN, where N is the
 * field index. These handlers keep texts in step with the fields, save typed values to
 * PlayerPrefs, and move focus to the next field in the cycle 0, 1, 2, 0. Update shows or hides the
 * fields according to the control flag and highlights the background of the selected field. get
 * joins the three parts with "-".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class InputCode : InputText
{
    /// <summary>
    /// Indexed in step with texts and bgs; Update colours bgs[i] for labels[i], so there must be no
    /// more inputs than backgrounds.
    /// </summary>
    public List<UIInput> labels;
    /// <summary>
    /// A cache of each field's value, written by the change and submit handlers and read by get.
    /// </summary>
    public List<string> texts;
    public List<UISprite> bgs;
    public InputCode() : base() { }

    /// <summary>
    /// Same order as the other modules: disabled while fields are set, and setFrame enables it at
    /// the end.
    /// </summary>
    public static InputCode Initialize(int num, GameObject target, string functionName, InputText.InputTextStructure data, mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller)
    {
        GameObject obj = new GameObject();
        InputCode item = obj.AddComponent<InputCode>();
        item.controller = controller;
        item.enabled = false;
        item.data = data;
        item.line = line;
        item.target = target;
        item.functionName = functionName;
        item.parent = transform;
        item.position = position;
        item.num = num;
        item.setFrame();
        return item;
    }

    public override void send()
    {
        if(!enabled) return;
        if(target == null || functionName == null) return;
        // The message carries only data.ID; the entered code itself is read through get.
        target.SendMessage(functionName, data.ID);
    }

    public override void sendLong()
    {
        if(!enabled) return;
        if(target == null || functionName == null) return;
        target.SendMessage(functionName + "_long", data.ID, SendMessageOptions.DontRequireReceiver);
    }

    protected override void setFrame()
    {
        // setObject returns the row object, and the inputs below are parented to its transform.
        GameObject item = mLayout.setObject(this.gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - num)).@set(this.parent).@set(this.position));
        mLayout.setSprite(Setting.InfomationBox.Dummy.clone.@set(this.transform).@set(UIBasicSprite.Type.Simple));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.@set(this.transform)));
        mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone.@set(this.transform)));
        this.bgs = new List<UISprite>();
        // The three boxes are spaced by Setting.InputCode.Grid, at offsets 0, Grid and 2 * Grid.
        for(int i = 0; i < 3; i ++) {
            bgs.Add(mLayout.setSpriteAttribute(mLayout.SpriteType.CenterEmpty, mLayout.setSprite(Setting.InputCode.Box.clone.@set(this.transform).add(Setting.InputCode.Grid * i))));
        }
        // The separators use offsets 0 and Grid from their own design position, so they fall
        // between the boxes.
        for(int i = 0; i < 2; i ++) {
            mLayout.setLabel(Setting.InputCode.Sep.clone.@set(this.transform).@set("-").add(Setting.InputCode.Grid * i));
        }
        int i2 = 0;
        this.labels = new List<UIInput>();
        this.texts = new List<string>();
        // i2 counts the fields, giving names such as data.ID + "0" and binding the callbacks
        // "setChange0" and "setInput0"; an entry without a matching handler method has nothing to
        // call.
        foreach(mInput mi in Setting.InputCode.Data) {
            labels.Add(mLayout.setInput(mInput.clone(mi, mi.design.clone.@set(string.Empty).@set(item.transform), mi.buttonDesign.clone.@set(string.Empty))
                .@set(data.inputType).@set(data.keyboardType).@set(data.limitHigh).@set(data.validator)
                .@set(data.ID + i2).setChange(new EventDelegate(this, "setChange"+i2)).setSubmit(new EventDelegate(this, "setInput"+i2))));
            // Seeds the cache with each field's starting text, so get works before any edit.
            texts.Add(labels[i2].label.text);
            if(isWindow) {
                if(mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, KeyboardManager.KeyboardStructure.Type.SelectOnTap, labels[i2].gameObject, mi.buttonDesign.scale);
            } else {
                if(mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, KeyboardManager.KeyboardStructure.Type.SelectOnTap, labels[i2].gameObject, mi.buttonDesign.scale);
            }
            i2 ++;
        }
        // The overlays use the fixed green colour instead of a colour passed in, since this
        // Initialize takes none.
        effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(Setting.ColorSet.Green.c).@set(this.transform).@set(false));
        appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(Setting.ColorSet.Green.c).@set(this.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
        touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(Setting.ColorSet.Green.c).@set(this.transform).@set(false));
        effectFGSprite.depth ++;
        appearFGSprite.depth ++;
        touchFGSprite.depth += 2;
        effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data.ID + "LightEffectFG"
            , new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
        appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data.ID + "LightEffectAppear"
            , new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
        touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data.ID + "LightEffectTouch"
            , new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
        touchFGSprite.drawRegion = TouchAppear.Start;
        touchFGSprite.alpha = 0;
        // Both flags are set last; Update uses isEnable to decide whether the fields are shown.
        enabled = true;
        isEnable = true;
    }

    public void setChange0()
    {
        // Every edit is saved under "Input" + ID + index, e.g. "Inputcode0" for ID "code".
        this.texts[0] = labels[0].value;
        UnityEngine.PlayerPrefs.SetString("Input" + this.data.ID + 0, this.texts[0]);
        this.send();
        // Typing a fourth character moves focus to the next field, so a code like ABCD-EFGH-IJKL
        // can be typed straight through.
        if(texts[0].Length >= 4) UICamera.selectedObject = labels[1].gameObject;
    }
    /// <summary>
    /// Submitting moves focus whatever the length; it does not write to PlayerPrefs.
    /// </summary>
    public void setInput0()
    {
        this.texts[0] = labels[0].value;
        this.send();
        UICamera.selectedObject = labels[1].gameObject;
    }
    public void setChange1()
    {
        this.texts[1] = labels[1].value;
        UnityEngine.PlayerPrefs.SetString("Input" + this.data.ID + 1, this.texts[1]);
        this.send();
        if(texts[1].Length >= 4) UICamera.selectedObject = labels[2].gameObject;
    }
    public void setInput1()
    {
        this.texts[1] = labels[1].value;
        this.send();
        UICamera.selectedObject = labels[2].gameObject;
    }
    public void setChange2()
    {
        this.texts[2] = labels[2].value;
        UnityEngine.PlayerPrefs.SetString("Input" + this.data.ID + 2, this.texts[2]);
        this.send();
        // The last field wraps focus back to the first.
        if(texts[2].Length >= 4) UICamera.selectedObject = labels[0].gameObject;
    }
    public void setInput2()
    {
        this.texts[2] = labels[2].value;
        this.send();
        UICamera.selectedObject = labels[0].gameObject;
    }

    public void setError(string text)
    {
    }

    public void setEnd()
    {
        // Deletes the saved keys for indices 0 to 3, covering the three written by the change
        // handlers.
        for(int i = 0; i < 4; i ++) {
            UnityEngine.PlayerPrefs.DeleteKey("Input" + this.data.ID + i);
        }
    }

    void Update()
    {
        // labels is null until setFrame runs, so Update idles before then.
        if(this.labels == null) return;
        int i = 0;
        // The fields are shown only while isEnable is set and the control flag is on; otherwise
        // they are hidden. SetActive is called only when the state differs.
        if(isEnable && mResource.Status.chk(Setting.Flag.Control.Enable)) {
            foreach(UIInput input in this.labels) {
                if(!input.gameObject.activeSelf) input.gameObject.SetActive(true);
            }
        } else if(!isEnable || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
            foreach(UIInput input in this.labels) {
                if(input.gameObject.activeSelf) input.gameObject.SetActive(false);
            }
        }
        foreach(UIInput input in this.labels) {
            if(input.isSelected) {
                // Selecting any field closes the tutorial window every frame it stays selected,
                // and its box takes the highlight colour.
                mResource.Instance.turoailWindow.Close();
                bgs[i].color = Setting.Input.Text.HighLightBGColor;
            } else {
                bgs[i].color = Setting.InfomationBox.Background.color;
            }
            i ++;
        }
    }

    public override string get() {
        // For example, texts "ABCD", "EFGH", "IJKL" give "ABCD-EFGH-IJKL"; three empty fields give
        // "--".
        return string.Join("-", this.texts.ToArray());
    }

    public InputCode setNextItem(UIInput item)
    {
        this.nextItem = item;
        return this;
    }

    public new InputCode set(UIDragScrollView panel)
    {
        base.set(panel);
        // Each field gets its own draggable so drags that start on an input still scroll the
        // panel; labels must already exist, so call this after Initialize.
        for(int i = 0; i < labels.Count; i ++) {
            labels[i].gameObject.AddComponent<mDraggableInput>().init(scrollPanel);
        }
        return this;
    }
}
