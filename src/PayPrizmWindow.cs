/*
 * Shows a confirmation dialog with one, two or three buttons, together with the user's current
 * prizm balance (charged plus free prizm). The constructor that is called fixes the button layout
 * through type. iniWindow creates a PayPrizmWindowReceiver on a new GameObject, and setWindow
 * builds the frame, the labels and the buttons, wiring each button to a receiver method by name.
 * The receiver reports the chosen button's function ID and keeps the balance label in step with
 * the user data each frame. The set overloads reuse an already built window: they rewrite fields
 * and labels, then re-register the window with its existing receiver.
 */
using UnityEngine;
using System;

/// <summary>
/// プリズム購入ウィンドウ。
/// </summary>
public class PayPrizmWindow : Window
{
    /// <summary>
    /// タイプ。
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// 1ボタン。
        /// </summary>
        One,

        /// <summary>
        /// 2ボタン。
        /// </summary>
        Two,

        /// <summary>
        /// 3ボタン。
        /// </summary>
        Three
    }

    public bool isLoadUse;
    /// <summary>
    /// Set only by the constructors; the set overloads never change it, so it still decides which
    /// buttons setWindow builds.
    /// </summary>
    public Type type;
    public string title;
    public string msg;
    /// <summary>
    /// yes is passed by every constructor, no only by the Two and Three ones and cure only by the
    /// Three one, so the unused ones stay null.
    /// </summary>
    public mButton yes;
    public mButton no;
    public mButton cure;

    public UILabel msgLabel;
    /// <summary>
    /// Holds the balance as plain digits; PayPrizmWindowReceiver parses this text back with
    /// int.Parse, so it must hold an integer and nothing else.
    /// </summary>
    public UILabel pointLabel;
    public GenericButton yesButton;
    public GenericButton noButton;
    public GenericButton cureButton;

    /// <summary>
    /// The number of buttons passed decides the layout: this overload gives Type.One, the next
    /// gives Type.Two, and the last, taking yes, cure and no in that order, gives Type.Three.
    /// </summary>
    public PayPrizmWindow (GameObject target, string functionName, string title, string msg, mButton yes)
    {
        this.type = Type.One;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.yes = yes;
    }

    public PayPrizmWindow (GameObject target, string functionName, string title, string msg, mButton yes, mButton no)
    {
        this.type = Type.Two;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.yes = yes;
        this.no = no;
    }

    public PayPrizmWindow (GameObject target, string functionName, string title, string msg, mButton yes, mButton cure, mButton no)
    {
        this.type = Type.Three;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.yes = yes;
        this.cure = cure;
        this.no = no;
    }
    
    /// <summary>
    /// Refreshes a window that is already shown, in place. The labels created by setWindow are
    /// rewritten first, then reiniWindow re-registers the window with its existing receiver and
    /// controller, and then setContents runs. The buttons are not rebuilt.
    /// </summary>
    public PayPrizmWindow set (GameObject target, string functionName, string title, string msg, mButton yes)
    {
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.yes = yes;
        
        titleLabel.text = title;
        yesButton.text = yes.label;
        
        msgLabel.text = msg;

        reiniWindow(controller);

        setContents();

        return this;
    }

    /// <summary>
    /// noButton exists only if setWindow built the window with type Two or Three, so this overload
    /// needs such a window.
    /// </summary>
    public PayPrizmWindow set (GameObject target, string functionName, string title, string msg, mButton yes, mButton no)
    {
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.yes = yes;
        this.no = no;
        
        titleLabel.text = title;
        yesButton.text = yes.label;

        noButton.text = no.label;

        msgLabel.text = msg;

        reiniWindow(controller);

        setContents();

        return this;
    }

    /// <summary>
    /// The parameter order is yes, cure, no, the same as in the three-button constructor;
    /// cureButton exists only for type Three.
    /// </summary>
    public PayPrizmWindow set (GameObject target, string functionName, string title, string msg, mButton yes, mButton cure, mButton no)
    {
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.yes = yes;
        this.no = no;
        this.cure = cure;
        
        titleLabel.text = title;
        yesButton.text = yes.label;

        noButton.text = no.label;
        cureButton.text = cure.label;

        msgLabel.text = msg;

        reiniWindow(controller);

        setContents();

        return this;
    }

    /// <summary>
    /// Recomputes the balance text. For example, 120 charged plus 30 free gives "150";
    /// concatenating with string.Empty turns the int sum into its decimal text.
    /// </summary>
    public PayPrizmWindow set ()
    {
        this.pointLabel.text = string.Empty + ( mResource.User.prizm_charge + mResource.User.prizm_free );
        
        return this;
    }
    
    /// <summary>
    /// The first initialisation makes a fresh GameObject with a new PayPrizmWindowReceiver, which
    /// the buttons later call by method name.
    /// </summary>
    public override void iniWindow (WindowController controller)
    {
        base.iniWindow(target, functionName, controller, new GameObject().AddComponent<PayPrizmWindowReceiver>());
    }

    /// <summary>
    /// Unlike iniWindow, this passes the stored receiver and controller, so a refreshed window
    /// keeps its receiver and the buttons wired to it. The parameter is not used.
    /// </summary>
    public override void reiniWindow (WindowController controller)
    {
        base.iniWindow(target, functionName, this.controller, receiver);
    }
    
    public override void setWindow (UIPanel panel)
    {
        // Without a receiver no button could be wired, so nothing is built.
        if (receiver == null)
        {
            return;
        }

        // In the game's skill tutorial, up to step 2, the default result is yes. Otherwise it is
        // no, or yes when the window has no no button.
        if (mResource.Mode.mode == ModeData.Mode.Game && mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq <= 2)
        {
            functionValue = yes.functionID;
        }
        else
        {
            functionValue = (no != null ? no : yes).functionID;
        }

        (receiver as PayPrizmWindowReceiver).init(this);

        // Closing the frame itself reports the no function ID, or the yes one without a no button.
        setFrame(title, Setting.ErrorWindow.Height, (no != null ? no : yes).functionID, panel);
        
        // The created message label is kept so that the set overloads can rewrite it.
        this.msgLabel = mLayout.setLabel(Setting.ErrorWindow.Label.clone.set(msg).set(panel.transform));

        mLayout.setLabel(Setting.PayPrizmWindow.Prizm.Subject.clone.set(Localization.Get("HavePrizm")).set(panel.transform));
        // Uses the same balance text as set(); from here on, the receiver's Update keeps it
        // current.
        pointLabel = mLayout.setLabel(Setting.PayPrizmWindow.Prizm.Label.clone.set(string.Empty + ( mResource.User.prizm_charge + mResource.User.prizm_free )).set(panel.transform));

        if (this.type == Type.Three)
        {
            // In the three-button layout, no, cure and yes get indexes 1 to 3 and the positions
            // Button01 to Button03, with yes as the big green button. An empty image falls back to
            // a default icon name. The flag passed for the no button is true only in the game's
            // skill tutorial while the step is at most 4.
            this.noButton = GenericButton.Initialize(1, this.receiver.gameObject, "setNo", string.IsNullOrEmpty(this.no.image) ? "CloseIcon" : this.no.image, this.no.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Blue.c, (mResource.Mode.mode == ModeData.Mode.Game && mResource.User.tutorialMode == TutorialController.Mode.Skill && !(mResource.User.tutorialModeSeq > 4)), panel.transform, buttonPos + Setting.Window.Three.Button01);
            this.cureButton = GenericButton.Initialize(2, this.receiver.gameObject, "setCure", string.IsNullOrEmpty(this.cure.image) ? "CureIcon" : this.cure.image, this.cure.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button02);
            this.yesButton = GenericButton.Initialize(3, this.receiver.gameObject, "setYes", string.IsNullOrEmpty(this.yes.image) ? "SubmitIcon" : this.yes.image, this.yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Three.Button03);
        }
        else if (this.type == Type.Two)
        {
            // The two-slot version of the same layout: no goes first, then yes.
            this.noButton = GenericButton.Initialize(1, this.receiver.gameObject, "setNo", string.IsNullOrEmpty(this.no.image) ? "CloseIcon" : this.no.image, this.no.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Blue.c, (mResource.Mode.mode == ModeData.Mode.Game && mResource.User.tutorialMode == TutorialController.Mode.Skill && !(mResource.User.tutorialModeSeq > 4)), panel.transform, buttonPos + Setting.Window.Two.Button01);
            this.yesButton = GenericButton.Initialize(2, this.receiver.gameObject, "setYes", string.IsNullOrEmpty(this.yes.image) ? "SubmitIcon" : this.yes.image, this.yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
        }
        else
        {
            this.yesButton = GenericButton.Initialize(1, this.receiver.gameObject, "setYes", string.IsNullOrEmpty(this.yes.image) ? "SubmitIcon" : this.yes.image, this.yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
        }
    }
}
