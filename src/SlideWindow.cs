/*
 * Presents a slider dialog that edits one numeric setting described by an
 * InputSlider.SliderStructure, with an OK button and, for the Two and TwoGame types, a close
 * button. setWindow turns the stored value into a slider position and a label, registers the
 * slider with the keyboard manager when one exists, and routes slider changes through
 * SlideWindowReceiver.setChange back to the window's setChange. setChange writes each new position
 * straight into settings: the game types save a timing offset, SettingPlayersSpeed2 saves an
 * integer index, and other IDs save the raw position. The buttons report only functionIDs, because
 * setChange has already stored the value.
 */
using UnityEngine;

//スライド入力ウィンドウ
public class SlideWindow : Window{
    public bool isLoadUse = false;
    /// <summary>
    /// Two and TwoGame add a close button; OneGame and TwoGame use the timing-offset conversion.
    /// </summary>
    public enum Type{
        One,
        Two,
        OneGame,
        TwoGame
    }
    public Type type;
    /// <summary>
    /// Holds the caller's value when passed in, but setChange and setInput overwrite it with the
    /// raw slider position.
    /// </summary>
    public float val;
    public string title;
    public string msg;
    public mButton ok;
    public mButton close;
    public UILabel infomation;
    public UISlider slider;
    public UISprite bg;
    public UILabel label;
    public GenericButton closeButton;
    public GenericButton okButton;
    public InputSlider.SliderStructure data;
    /// <summary>
    /// This constructor leaves close null, and Type.Two or Type.TwoGame read close in setWindow, so
    /// those types need the overload that takes close.
    /// </summary>
    public SlideWindow(GameObject target,string functionName,Type type,InputSlider.SliderStructure data,string title,string msg,float defVal,mButton ok){ 
        this.type = type;
        this.data = data;
        this.val = defVal;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.ok = ok;
    }
    public SlideWindow(GameObject target,string functionName,Type type,InputSlider.SliderStructure data,string title,string msg,float defVal,mButton ok,mButton close){ 
        this.type = type;
        this.data = data;
        this.val = defVal;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.ok = ok;
        this.close = close;
    }

    /// <summary>
    /// Relabels an existing window and reruns base setup; closeButton is left untouched.
    /// </summary>
    public SlideWindow set(GameObject target,string functionName,Type type,InputSlider.SliderStructure data,string title,string msg,float defVal,mButton ok){
        this.type = type;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.ok = ok;
        this.data = data;
        this.val = defVal;
        this.titleLabel.text = title;
        this.infomation.text = msg;
        this.okButton.text = ok.label;
        this.reiniWindow(controller);
        return this;
    }
    public SlideWindow set(GameObject target,string functionName,Type type,InputSlider.SliderStructure data,string title,string msg,float defVal,mButton ok,mButton close){
        this.type = type;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.ok = ok;
        this.close = close;
        this.data = data;
        this.val = defVal;
        this.titleLabel.text = title;
        this.infomation.text = msg;
        this.okButton.text = ok.label;
        this.closeButton.text = close.label;
        this.reiniWindow(controller);
        return this;
    }
    /// <summary>
    /// Changes only the message text and val; the slider position and value label stay as they are.
    /// </summary>
    public SlideWindow set(string msg,float defVal){
        this.msg = msg;
        this.val = defVal;
        this.infomation.text = msg;
        return this;
    }
    
    public override void iniWindow(WindowController controller){
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<SlideWindowReceiver>());
    }
    public override void reiniWindow(WindowController controller){
        base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
    }
    public override void setWindow(UIPanel panel){
        if(this.receiver == null){ return; }
        // Unlike most windows, the default result value here is ok's functionID rather than
        // close's.
        this.functionValue = this.ok.functionID;
        ((SlideWindowReceiver)this.receiver).init(this);
        this.setFrame(this.title,Setting.SlideWindow.Height,this.ok.functionID,panel);
        // The initial text comes from data.infomation; msg reaches this label only through set().
        this.infomation = mLayout.setLabel(Setting.SlideWindow.Infomation.clone.set(this.data.infomation).set(panel.transform));
        mLayout.setSprite(Setting.SlideWindow.Bar.BarBG.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
        // The foreground bar sprite carries the UISlider and is its foreground widget, so the
        // slider drives this sprite.
        this.bg = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile,mLayout.setSprite(Setting.SlideWindow.Bar.BarFG.clone.set(panel.transform)));
        this.slider = this.bg.gameObject.AddComponent<UISlider>();
        this.slider.foregroundWidget = this.bg;
        if(this.type == Type.OneGame || this.type == Type.TwoGame){
            float adjustTime = mResource.Instance.AndroidSlideAdjustTime;
            // Maps the stored offset to a position: val 0.2 with adjustTime 0.2 gives 0.4 / 0.8 =
            // 0.5.
            this.slider.value = (this.val + adjustTime) / 0.8f;
            this.slider.numberOfSteps = 81;
            // The label is measured from position 0.5: with scale 100, position 0.8 gives
            // (int)(0.3 * 100 / 10) * 10 = 30, and position 0.5 gives 0.
            this.label = mLayout.setLabel(Setting.SlideWindow.Bar.Label.clone.set(
                string.Format("{0}",((int)((slider.value - 0.5f ) * this.data.scale / 10f)) * 10
            )).set(panel.transform));
        }else{
            // For SettingPlayersSpeed2, val is an index into Setting.Game.PlaySpeedArray, shown as
            // the position val / scale on a four-step slider. At position 1 the index equals
            // scale, so the array needs scale + 1 entries.
            if(this.data.ID == "SettingPlayersSpeed2") {
                this.slider.value = (this.val / this.data.scale);
            } else {
                // Other IDs use val directly as the 0 to 1 slider position.
                this.slider.value = this.val;
            }
            if(this.data.ID == "SettingPlayersSpeed2") {
                this.slider.numberOfSteps = 4;
            } else {
                this.slider.numberOfSteps = 11;
            }
            if(this.data.ID == "SettingPlayersSpeed2") {
                this.label = mLayout.setLabel(Setting.SlideWindow.Bar.Label.clone.set(
                    "x" + (Setting.Game.PlaySpeedArray[(int)(this.slider.value * this.data.scale)]).ToString()
                ).set(panel.transform));
            } else {
                // The label rounds down to tens: scale 100 and position 0.57 give (int)5.7 * 10 =
                // 50, padded to width 3 as " 50".
                this.label = mLayout.setLabel(Setting.SlideWindow.Bar.Label.clone.set(
                    string.Format("{0,3}",((int)(this.slider.value * this.data.scale / 10f) * 10 ))
                ).set(panel.transform));
            }
        }
        // Added after the starting position is set; each later change runs setChange through the
        // receiver.
        this.slider.onChange.Add(new EventDelegate(
            (SlideWindowReceiver)this.receiver,"setChange"
        ));
        BoxCollider sliderCollider = mLayout.AddWidgetCollider(this.bg.gameObject,Setting.SlideWindow.Bar.BarBG.scale);
        // The collider is sized from the background bar and shifted right by half the foreground
        // bar's width; the keyboard registration below uses the same offset.
        sliderCollider.center = new Vector3(Setting.SlideWindow.Bar.BarFG.scale.x / 2f,0f,0f);
        if(
            mResource.WinKeyManager != null
        ){
            // Keyboard registration happens only when a WinKeyManager exists.
            mResource.WinKeyManager.set(KeyboardManager.Group.Main,KeyboardManager.KeyboardStructure.Type.SliderObject,this.bg.gameObject,this.bg.gameObject,new Vector3(Setting.SlideWindow.Bar.BarFG.scale.x / 2f,0f,0f),sliderCollider.size,this.slider);
        }
        
        // Two and TwoGame use the two-slot layout with close; every other type gets OK alone in
        // the single slot.
        switch(this.type){
            case Type.Two:
            case Type.TwoGame:
                this.closeButton = GenericButton.Initialize(
                    1,this.receiver.gameObject,"setClose",string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image,close.label,null,
                    GenericButton.Mode.MenuWindow,
                    Setting.ColorSet.Red.c,
                    false,panel.transform,
                    buttonPos + Setting.Window.Two.Button01
                );
                this.okButton = GenericButton.Initialize(
                    2,this.receiver.gameObject,"setOK",string.IsNullOrEmpty(ok.image) ? "SubmitIcon" : ok.image,ok.label,null,
                    GenericButton.Mode.BigMenuWindow,
                    Setting.ColorSet.Green.c,
                    false,panel.transform,
                    buttonPos + Setting.Window.Two.Button02
                );
                break;
            default:
                this.okButton = GenericButton.Initialize(
                    2,this.receiver.gameObject,"setOK",string.IsNullOrEmpty(this.ok.image) ? "SubmitIcon" : this.ok.image,this.ok.label,null,GenericButton.Mode.BigMenuWindow,
                    Setting.ColorSet.Green.c,
                    false,panel.transform,
                    buttonPos + Setting.Window.One.Button01
                );
                break;
        }
    }
    /// <summary>
    /// Runs on every slider change, so the setting is saved before OK is pressed.
    /// </summary>
    public void setChange(){
        if(this.type == Type.OneGame || this.type == Type.TwoGame){
            float adjustTime = mResource.Instance.AndroidSlideAdjustTime;
            // val takes the raw position, not the offset computed below.
            this.val = this.slider.value;
            this.label.text = string.Format("{0}",((int)((slider.value - 0.5f ) * this.data.scale / 10f)) * 10);
            // Reverses the mapping in setWindow: position 0.5 with adjustTime 0.2 saves 0.5 * 0.8
            // - 0.2 = 0.2. The PlayerPrefs key is the sha256 of Setting.Flag.State.UserTiming.
            PlayerPrefs.SetFloat(mUtil.sha256(Setting.Flag.State.UserTiming),slider.value * 0.8f - adjustTime);
            mResource.Instance.UserAdjustTime = slider.value * 0.8f - adjustTime;
        }else{
            if(this.data.ID == "SettingPlayersSpeed2") {
                this.val = this.slider.value;
                // Saves the integer index; for example, position 1 with scale 3 saves 3.
                mResource.Mode.setSetting(this.data.ID,(int)(this.val * this.data.scale));
                this.label.text = "x" + Setting.Game.PlaySpeedArray[(int)(this.slider.value * this.data.scale)];
            } else {
                this.val = this.slider.value;
                // Saves the 0 to 1 position itself as a float.
                mResource.Mode.setSetting(this.data.ID,(float)this.val);
                this.label.text = string.Format("{0,3}",(int)(this.slider.value * this.data.scale / 10f) * 10 );
            }
        }
    }
    /// <summary>
    /// Records the position, then reports ok's functionID; the value is not part of the result.
    /// </summary>
    public void setInput(){
        this.val = this.slider.value;
        ((SlideWindowReceiver)this.receiver).setOK();
    }
}
//スライド入力ウィンドウレシーバー
public class SlideWindowReceiver : WindowReceiver{
    private SlideWindow window;
    public void init(SlideWindow window){
        this.window = window;
    }
    public void setOK(){
        set(this.functionName,this.window.ok.functionID);
    }
    public void setClose(){
        set(this.functionName,this.window.close.functionID);
    }
    public void setChange(){
        this.window.setChange();
    }
    public void setInput(){
        this.window.setInput();
    }
}
