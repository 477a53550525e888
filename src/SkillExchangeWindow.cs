/*
 * Shows a skill exchange dialog with two character detail panels, one built from sourceData and
 * one from targetData, stacked in the contents area between up and down arrow sprites that carry
 * localized ExchangeAfter and ExchangeBefore labels. A constructor stores the arguments, iniWindow
 * attaches a new SkillExchangeWindowReceiver, setWindow builds the frame and buttons and hands the
 * window to the receiver, and setShow adds the two detail panels and runs the contents fade.
 * Button presses go to the receiver, which reports the chosen mButton's functionID under
 * functionName. A tap on a detail panel is sent instead to detailFunction along with that panel's
 * data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//スキル交換ウィンドウ
public class SkillExchangeWindow : Window{
    public bool isLoadUse = false;
    /// <summary>
    /// Edit adds an OK button beside close; Normal shows close alone.
    /// </summary>
    public enum Mode{
        Edit,
        Normal
    }
    public Mode mode = Mode.Normal;
    public string title;
    public string sourceData;
    public string targetData;
    public mButton ok;
    public mButton close;
    public UIInput label;
    public GenericButton closeButton;
    public GenericButton okButton;
    public CharactorDetailModule sourceDetail;
    public CharactorDetailModule targetDetail;
    public EffectController<Fade> contentsFade;
    public string detailFunction;
    /// <summary>
    /// Normal-mode constructor: ok stays null, so setWindow builds only the close button.
    /// </summary>
    public SkillExchangeWindow(GameObject target,string functionName,string detailFunction,string title,string sourceData,string targetData,mButton close){ 
        this.target = target;
        this.title = title;
        this.detailFunction = detailFunction;
        this.functionName = functionName;
        this.mode = Mode.Normal;
        this.sourceData = sourceData;
        this.targetData = targetData;
        this.close = close;
    }
    /// <summary>
    /// Edit-mode constructor: both ok and close are kept, so setWindow builds two buttons.
    /// </summary>
    public SkillExchangeWindow(GameObject target,string functionName,string detailFunction,string title,string sourceData,string targetData,mButton ok,mButton close){ 
        this.target = target;
        this.title = title;
        this.detailFunction = detailFunction;
        this.functionName = functionName;
        this.mode = Mode.Edit;
        this.sourceData = sourceData;
        this.targetData = targetData;
        this.ok = ok;
        this.close = close;
    }
    /// <summary>
    /// Relabels a window that is already built, then reruns base setup with the current controller
    /// and receiver. setWindow must have run first, because titleLabel and closeButton are used
    /// here.
    /// </summary>
    public SkillExchangeWindow set(GameObject target,string functionName,string detailFunction,string title,string sourceData,string targetData,mButton close){
        this.target = target;
        this.title = title;
        this.detailFunction = detailFunction;
        this.functionName = functionName;
        this.mode = Mode.Normal;
        this.sourceData = sourceData;
        this.targetData = targetData;
        this.close = close;
        this.titleLabel.text = this.title;
        this.closeButton.text = close.label;
        this.reiniWindow(controller);
        return this;
    }
    /// <summary>
    /// This overload also relabels okButton, which setWindow creates only in Edit mode, so the
    /// window must first have been built in Edit mode.
    /// </summary>
    public SkillExchangeWindow set(GameObject target,string functionName,string detailFunction,string title,string sourceData,string targetData,mButton ok,mButton close){
        this.target = target;
        this.title = title;
        this.detailFunction = detailFunction;
        this.functionName = functionName;
        this.mode = Mode.Edit;
        this.sourceData = sourceData;
        this.targetData = targetData;
        this.ok = ok;
        this.close = close;
        this.titleLabel.text = this.title;
        this.closeButton.text = close.label;
        this.okButton.text = ok.label;
        this.reiniWindow(controller);
        return this;
    }
    
    public override void iniWindow(WindowController controller){
        // Each call puts a new receiver on a new empty GameObject; reiniWindow reuses the existing
        // receiver instead.
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<SkillExchangeWindowReceiver>());
    }
    public override void reiniWindow(WindowController controller){
        // The controller argument is ignored; the stored controller and receiver are passed again.
        base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
    }

    public override void setWindow(UIPanel panel){
        // Without a receiver there is nothing to wire buttons to, so no widget is built.
        if(this.receiver == null){ return; }
        // The close button's functionID is the default result value, and the same ID is passed to
        // setFrame.
        this.functionValue = this.close.functionID;
        ((SkillExchangeWindowReceiver)this.receiver).init(this);
        // The frame gets an empty title here; the title field reaches titleLabel only through
        // set().
        this.setFrame(string.Empty,Setting.SkillExchangeWindow.Height,this.close.functionID,panel);
        this.setContentsPanel();
        // Prewarmed with the Manual option so it waits for setShow, which plays the fade from 0 to
        // 255 on the contents.
        this.contentsFade = EffectController<Fade>.Prewarm(
            this.controller.gameObject,"ContentsFade",new Fade(this.contents,0,255,mTransform.EASETYPE.NONE),new EffectController.EffectOption[]{
            EffectController.EffectOption.Manual}
        );
        // Both arrow sprites are flipped vertically.
        mLayout.setSpriteAttribute(mLayout.SpriteType.None,UIBasicSprite.Flip.Vertically,mLayout.setSprite(Setting.CharactorDetail.Exchange.Arrow.Up.clone.set(this.contents.transform)));
        mLayout.setSpriteAttribute(mLayout.SpriteType.None,UIBasicSprite.Flip.Vertically,mLayout.setSprite(Setting.CharactorDetail.Exchange.Arrow.Down.clone.set(this.contents.transform)));
        mLayout.setLabel(Setting.CharactorDetail.Exchange.Arrow.UpText.clone.set(Localization.Get("ExchangeAfter")).set(this.contents.transform));
        mLayout.setLabel(Setting.CharactorDetail.Exchange.Arrow.DownText.clone.set(Localization.Get("ExchangeBefore")).set(this.contents.transform));
        // Close takes the first slot of the two-button layout even in Normal mode, where the
        // second slot stays empty.
        this.closeButton = GenericButton.Initialize(
            1,this.receiver.gameObject,"setClose",string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image,close.label,null,
            GenericButton.Mode.MenuWindow,
            Setting.ColorSet.Red.c,false,
            panel.transform,
            buttonPos + Setting.Window.Two.Button01
            );

        // Normal mode stops here and leaves okButton null.
        if(this.mode != Mode.Edit){ return; }
        this.okButton = GenericButton.Initialize(
            2,this.receiver.gameObject,"setOK",string.IsNullOrEmpty(this.ok.image) ? "SubmitIcon" : this.ok.image,this.ok.label,null,GenericButton.Mode.BigMenuWindow,
            Setting.ColorSet.Green.c,false,
            panel.transform,
            buttonPos + Setting.Window.Two.Button02
        );
    }
    
    public override IEnumerator setShow(){
        // Both panels call setDetail on the receiver and share x = 400, with the source at y 455
        // and the target at y 740.
        sourceDetail = CharactorDetailModule.Initialize(
            this.receiver.gameObject,"setDetail",
            CharactorDetailModule.Mode.SkillExchange,
            sourceData,
            contents.transform,
            new Vector3(400f,455f,0f)
        );
        targetDetail = CharactorDetailModule.Initialize(
            this.receiver.gameObject,"setDetail",
            CharactorDetailModule.Mode.SkillExchange,
            targetData,
            contents.transform,
            new Vector3(400f,740f,0f)
        );
        // The coroutine yields once per frame until the fade's next reports that it has ended.
        this.contentsFade.Play(this.controller.cachedGameObject,this.controller.cachedTransform,Setting.Window.AnimationTimeFade,this.contentsFade.clone);
        while(this.contentsFade.next){ yield return null; }
    }
}
//スキル交換ウィンドウレシーバー
public class SkillExchangeWindowReceiver : WindowReceiver{
    private SkillExchangeWindow window;
    /// <summary>
    /// setWindow calls this before creating any button, so the handlers below always have a window.
    /// </summary>
    public void init(SkillExchangeWindow window){
        this.window = window;
    }
    /// <summary>
    /// Only reachable in Edit mode, since only that mode creates a button bound to setOK.
    /// </summary>
    public void setOK(){
        set(this.functionName,this.window.ok.functionID);
    }
    public void setClose(){
        set(this.functionName,this.window.close.functionID);
    }
    /// <summary>
    /// Skips functionName: it exits the controller toward target through detailFunction, passing
    /// the tapped panel's data string.
    /// </summary>
    public void setDetail(string data){
        controller.exit(this.target,this.window.detailFunction,data);
    }
}
