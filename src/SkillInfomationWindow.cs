/*
 * Shows the name, description and image of one ability, looked up in Setting.Ability.Data by the
 * data key, with a close button and, depending on the mode, change and remove buttons. Normal
 * shows one wide close button. Confimation pairs close with a change button labelled from the yes
 * argument. Edit lays out close, remove and change in three slots. Constructors only store their
 * arguments; iniWindow attaches a new receiver, setWindow builds the frame, text, image and
 * buttons, and setShow adds a detail module over the image and fades the contents in. Each button
 * makes the receiver report that mButton's functionID under functionName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//スキル情報ウィンドウ
public class SkillInfomationWindow : Window{
    public bool isLoadUse = false;
    public enum Mode{
        Edit,
        Normal,
        Confimation
    }
    public Mode mode = Mode.Normal;
    /// <summary>
    /// In Edit mode, disable and a negative number each set the boolean flag that setWindow passes
    /// when it builds the remove and change buttons.
    /// </summary>
    public bool disable = false;
    public int number;
    public string data;
    public mButton change;
    public mButton remove;
    public mButton close;
    public UILabel infomation;
    public UIInput label;
    public GenericButton closeButton;
    public GenericButton changeButton;
    public GenericButton removeButton;
    public Charactor2DImage chara2DImage;
    public CharactorDetailModule charaDetail;
    public EffectController<Fade> contentsFade;
    /// <summary>
    /// Normal-mode constructor: Back becomes functionName, ID the ability key, and isEdit is stored
    /// in disable.
    /// </summary>
    public SkillInfomationWindow(GameObject parent,string Back,string ID,int skillNum,bool isEdit,mButton Close){ 
        this.target = parent;
        this.functionName = Back;
        this.number = skillNum;
        this.disable = isEdit;
        this.mode = Mode.Normal;
        this.data = ID;
        this.close = Close;
    }
    /// <summary>
    /// Confimation-mode constructor: yes is stored as change, so setChange later reports yes's
    /// functionID.
    /// </summary>
    public SkillInfomationWindow(GameObject target,string functionName,string data,int number,bool disable,mButton yes,mButton close){ 
        this.target = target;
        this.functionName = functionName;
        this.number = number;
        this.disable = disable;
        this.mode = Mode.Confimation;
        this.data = data;
        this.change = yes;
        this.close = close;
    }
    /// <summary>
    /// Edit-mode constructor: keeps change, remove and close for the three-button layout.
    /// </summary>
    public SkillInfomationWindow(GameObject target,string functionName,string data,int number,bool disable,mButton change,mButton remove,mButton close){ 
        this.target = target;
        this.functionName = functionName;
        this.number = number;
        this.disable = disable;
        this.mode = Mode.Edit;
        this.data = data;
        this.remove = remove;
        this.change = change;
        this.close = close;
    }
    /// <summary>
    /// Relabels an existing window from the new ability entry and reruns base setup without
    /// rebuilding widgets; titleLabel, infomation and closeButton must already exist.
    /// </summary>
    public SkillInfomationWindow set(GameObject target,string functionName,string data,int number,bool disable,mButton close){
        this.target = target;
        this.functionName = functionName;
        this.number = number;
        this.disable = disable;
        this.mode = Mode.Normal;
        this.data = data;
        this.close = close;
        this.titleLabel.text = Setting.Ability.Data[this.data].text.name;
        this.infomation.text = Setting.Ability.Data[this.data].text.text;
        this.closeButton.text = close.label;
        this.reiniWindow(controller);
        return this;
    }
    /// <summary>
    /// changeButton exists only after a build in Edit or Confimation mode, so this overload needs
    /// one of those.
    /// </summary>
    public SkillInfomationWindow set(GameObject target,string functionName,string data,int number,bool disable,mButton yes,mButton close){
        this.target = target;
        this.functionName = functionName;
        this.number = number;
        this.disable = disable;
        this.mode = Mode.Confimation;
        this.data = data;
        this.change = yes;
        this.close = close;
        this.titleLabel.text = Setting.Ability.Data[this.data].text.name;
        this.infomation.text = Setting.Ability.Data[this.data].text.text;
        this.closeButton.text = close.label;
        this.changeButton.text = yes.label;
        this.reiniWindow(controller);
        return this;
    }
    /// <summary>
    /// removeButton is created only in Edit mode, so this overload needs a window first built in
    /// Edit mode.
    /// </summary>
    public SkillInfomationWindow set(GameObject target,string functionName,string data,int number,bool disable,mButton change,mButton remove,mButton close){
        this.target = target;
        this.functionName = functionName;
        this.number = number;
        this.disable = disable;
        this.mode = Mode.Edit;
        this.data = data;
        this.remove = remove;
        this.change = change;
        this.close = close;
        this.titleLabel.text = Setting.Ability.Data[this.data].text.name;
        this.infomation.text = Setting.Ability.Data[this.data].text.text;
        this.closeButton.text = close.label;
        this.removeButton.text = remove.label;
        this.changeButton.text = change.label;
        this.reiniWindow(controller);
        return this;
    }
    
    public override void iniWindow(WindowController controller){
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<SkillInfomationWindowReceiver>());
    }
    public override void reiniWindow(WindowController controller){
        // The controller argument is ignored; the stored controller and existing receiver are
        // reused.
        base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
    }
    public override void setWindow(UIPanel panel){
        if(this.receiver == null){ return; }
        // The close button's functionID is the default result value.
        this.functionValue = this.close.functionID;
        ((SkillInfomationWindowReceiver)this.receiver).init(this);
        // The frame title is the ability's name; this class keeps no separate title field.
        this.setFrame(Setting.Ability.Data[this.data].text.name,Setting.SkillInfomationWindow.Height,this.close.functionID,panel);
        this.infomation = mLayout.setLabel(Setting.SkillInfomationWindow.Infomation.clone.set(Setting.Ability.Data[this.data].text.text).set(panel.transform));
        // The skill image and the detail module added in setShow share position (400, 540), and
        // both are scaled to Setting.SkillInfomationWindow.Scale.
        this.chara2DImage = Charactor2DImage.Initialize(0,this.data,Charactor2DImage.Mode.Skill,panel.transform,new Vector3(400f,540f,0f));
        this.setContentsPanel();
        this.contentsFade = EffectController<Fade>.Prewarm(
            this.controller.gameObject,"ContentsFade",new Fade(this.contents,0,255,mTransform.EASETYPE.NONE),new EffectController.EffectOption[]{
            EffectController.EffectOption.Manual}
        );
        this.chara2DImage.transform.localScale = Setting.SkillInfomationWindow.Scale;
        if(this.mode == Mode.Edit){
            this.closeButton = GenericButton.Initialize(
                1,this.receiver.gameObject,"setClose",string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image,close.label,null,
                GenericButton.Mode.MenuWindow,
                Setting.ColorSet.Red.c,
                false,panel.transform,
                buttonPos + Setting.Window.Three.Button01
            );
            // The boolean flag is true when number is negative, disable is set, or tutorialMode is
            // at or below Unit.
            this.removeButton = GenericButton.Initialize(
                1,this.receiver.gameObject,"setRemove",string.IsNullOrEmpty(remove.image) ? "MinusIcon" : remove.image,remove.label,null,
                GenericButton.Mode.MenuWindow,
                Setting.ColorSet.Red.c,
                (this.number < 0 || this.disable || (int)mResource.User.tutorialMode <= (int)TutorialController.Mode.Unit) ? true : false,
                panel.transform,
                buttonPos + Setting.Window.Three.Button02
            );
            // Same test as remove but with a strict less-than on tutorialMode: with tutorialMode
            // equal to Unit, number 0 and disable false, remove gets true and change gets false.
            this.changeButton = GenericButton.Initialize(
                2,this.receiver.gameObject,"setChange",string.IsNullOrEmpty(change.image) ? "ExchangeIcon" : change.image,change.label,null,
                GenericButton.Mode.BigMenuWindow,
                Setting.ColorSet.Green.c,
                (this.number < 0 || this.disable || (int)mResource.User.tutorialMode < (int)TutorialController.Mode.Unit) ? true : false,
                panel.transform,
                buttonPos + Setting.Window.Three.Button03
            );
        }else
        if(this.mode == Mode.Confimation){
            // Confimation uses the two-slot layout, and its change button defaults to the Submit
            // icon rather than the Exchange icon.
            this.closeButton = GenericButton.Initialize(
                1,this.receiver.gameObject,"setClose",string.IsNullOrEmpty(this.close.image) ? "CloseIcon" : close.image,close.label,null,
                GenericButton.Mode.MenuWindow,
                Setting.ColorSet.Red.c,
                false,panel.transform,
                buttonPos + Setting.Window.Two.Button01
            );
            this.changeButton = GenericButton.Initialize(
                2,this.receiver.gameObject,"setChange",string.IsNullOrEmpty(change.image) ? "SubmitIcon" : change.image,change.label,null,
                GenericButton.Mode.BigMenuWindow,
                Setting.ColorSet.Green.c,
                false,panel.transform,
                buttonPos + Setting.Window.Two.Button02
            );
        }else{
            // Only Normal mode reaches this branch, so the wide BigMenuWindow style and the
            // single-button slot are the ones used.
            this.closeButton = GenericButton.Initialize(
                1,this.receiver.gameObject,"setClose",string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image,close.label,null,
                (mode == Mode.Normal) ? GenericButton.Mode.BigMenuWindow : GenericButton.Mode.MenuWindow,
                Setting.ColorSet.Red.c,
                false,panel.transform,
                (mode == Mode.Normal) ?
                buttonPos + Setting.Window.One.Button01 :
                buttonPos + Setting.Window.Two.Button01
            );
        }
    }
    
    public override IEnumerator setShow(){
        // The image is built in setWindow only after the receiver check passes, so it can still be
        // null here.
        if(this.chara2DImage != null){
            this.chara2DImage.setShow();
        }
        // Parented to panel rather than contents, and its callback is setSelect on the receiver.
        this.charaDetail = CharactorDetailModule.Initialize(
            this.receiver.gameObject,"setSelect",
            CharactorDetailModule.Mode.SkillWindow,
            this.data,
            panel.transform,
            new Vector3(400f,540f,0f)
        );
        this.charaDetail.transform.localScale = Setting.SkillInfomationWindow.Scale;
        this.contentsFade.Play(this.controller.cachedGameObject,this.controller.cachedTransform,Setting.Window.AnimationTimeFade,this.contentsFade.clone);
        // The coroutine yields each frame until the contents fade reports that it has finished.
        while(this.contentsFade.next){ yield return null; }
    }
}
//スキル情報ウィンドウレシーバー
public class SkillInfomationWindowReceiver : WindowReceiver{
    private SkillInfomationWindow window;
    /// <summary>
    /// setWindow calls this before building buttons, so each handler below has a window to read.
    /// </summary>
    public void init(SkillInfomationWindow window){
        this.window = window;
    }
    /// <summary>
    /// Runs for both the Edit change button and the Confimation yes button, since both are stored
    /// in change.
    /// </summary>
    public void setChange(){
        set(this.functionName,this.window.change.functionID);
    }
    /// <summary>
    /// Only Edit mode creates the button bound to this handler.
    /// </summary>
    public void setRemove(){
        set(this.functionName,this.window.remove.functionID);
    }
    public void setClose(){
        set(this.functionName,this.window.close.functionID);
    }
}
