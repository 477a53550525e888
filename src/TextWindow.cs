/*
 * Shows a single-line text entry dialog configured from an InputText.InputTextStructure, with
 * close and OK buttons. The input's change and submit events go to TextWindowReceiver, which
 * passes them back to the window so that its text field follows the input's value. OK or submit
 * reports that text under functionName, and close reports an empty string, so the caller receives
 * the entered text rather than a function ID.
 */
using UnityEngine;
//テキスト入力ウィンドウ
public class TextWindow : Window {
    public bool isLoadUse = false;
    public string text;
    public string title;
    public string msg;
    public mButton ok;
    public mButton close;
    public UILabel infomation;
    public UIInput label;
    public GenericButton closeButton;
    public GenericButton okButton;
    public InputText.InputTextStructure data;
    public TextWindow(GameObject target,string functionName,InputText.InputTextStructure data,string title,string msg,string defText,mButton ok,mButton close){ 
        this.data = data;
        this.text = defText;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.ok = ok;
        this.close = close;
    }

    /// <summary>
    /// Relabels an existing window, replaces the input's value with defText, and reruns base setup.
    /// </summary>
    public TextWindow set(GameObject target,string functionName,InputText.InputTextStructure data,string title,string msg,string defText,mButton ok,mButton close){
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.close = close;
        this.ok = ok;
        this.data = data;
        this.text = defText;
        this.titleLabel.text = title;
        this.infomation.text = msg;
        this.label.value = defText;
        this.okButton.text = ok.label;
        this.closeButton.text = close.label;
        this.reiniWindow(controller);
        return this;
    }
    /// <summary>
    /// Changes only the message and the input text, without rerunning base setup.
    /// </summary>
    public TextWindow set(string msg,string defText){
        this.msg = msg;
        this.text = defText;
        this.infomation.text = msg;
        this.label.value = defText;
        return this;
    }

    public override void iniWindow(WindowController controller){
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<TextWindowReceiver>());
    }
    public override void reiniWindow(WindowController controller){
        base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
    }
    public override void setWindow(UIPanel panel){
        if(this.receiver == null){ return; }
        // The default result is an empty string, the same value setClose reports.
        this.functionValue = string.Empty;
        ((TextWindowReceiver)this.receiver).init(this);
        // close's functionID is given to setFrame, although the receiver never reports it.
        this.setFrame(this.title,Setting.TextWindow.Height,this.close.functionID,panel);
        // data.infomation is the initial message; msg reaches this label only through set().
        this.infomation = mLayout.setLabel(Setting.TextWindow.Infomation.clone.set(this.data.infomation).set(panel.transform));
        UISprite bg = mLayout.setSpriteAttribute(mLayout.SpriteType.CenterEmpty,mLayout.setSprite(Setting.Input.Text.Box.clone.set(Setting.Input.Text.HighLightBGColor).set(panel.transform)));
        // The input takes inputType, keyboardType, limitHigh, validator and ID from data, and
        // sends its change and submit events to the receiver's setChange and setInput.
        this.label = mLayout.setInput(
            mInput.clone(Setting.Input.Text.Data,Setting.Input.Text.Data.design.clone.set(this.text).set(panel.transform),Setting.Input.Text.Data.buttonDesign.clone.set(string.Empty))
            .set(this.data.inputType)
            .set(this.data.keyboardType)
            .set(this.data.limitHigh)
            .set(this.data.validator).
            set(this.data.ID)
            .setChange(new EventDelegate(this.receiver,"setChange"))
            .setSubmit(new EventDelegate(this.receiver,"setInput"))
        );
        if(mResource.WinKeyManager != null){
            // The cast requires the input's collider to be a BoxCollider; any other collider type
            // throws an InvalidCastException here.
            mResource.WinKeyManager.set(KeyboardManager.Group.Main,KeyboardManager.KeyboardStructure.Type.SelectOnTap,this.label.gameObject,bg.gameObject,((BoxCollider)this.label.GetComponent<Collider>()).size);
        }
        this.closeButton = GenericButton.Initialize(
            1,this.receiver.gameObject,"setClose",string.IsNullOrEmpty(this.close.image) ? "CloseIcon" : this.close.image,this.close.label,null,
            GenericButton.Mode.MenuWindow,
            Setting.ColorSet.Red.c,false,
            panel.transform,
            buttonPos + Setting.Window.Two.Button01
        );
        this.okButton = GenericButton.Initialize(
            2,this.receiver.gameObject,"setOK",string.IsNullOrEmpty(this.ok.image) ? "SubmitIcon" : this.ok.image,this.ok.label,null,GenericButton.Mode.BigMenuWindow,
            Setting.ColorSet.Green.c,false,
            panel.transform,
            buttonPos + Setting.Window.Two.Button02
        );
    }
    public void setChange(){
        this.text = this.label.value;
    }

    public void setInput(){
        // Copies the value again before reporting, so the latest text is sent even when no change
        // event came first.
        this.text = this.label.value;
        ((TextWindowReceiver)this.receiver).setOK();
    }
}
///テキスト入力ウィンドウレシーバー
public class TextWindowReceiver : WindowReceiver{
    private TextWindow window;
    
    public void init(TextWindow window){
        this.window = window;
    }
    /// <summary>
    /// Sends the entered text rather than ok.functionID.
    /// </summary>
    public void setOK(){
        set(this.functionName,this.window.text);
    }
    /// <summary>
    /// An empty string here cannot be told apart from submitting an empty input.
    /// </summary>
    public void setClose(){
        set(this.functionName,string.Empty);
    }
    public void setChange(){
        this.window.setChange();
    }
    public void setInput(){
        this.window.setInput();
    }
    
}
