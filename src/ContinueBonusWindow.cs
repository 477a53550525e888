/*
 * Shows a titled message with the user's continue prizm count and one or two buttons. The
 * constructor with only yes selects Type.One, and the one with yes and no selects Type.Two.
 * setWindow builds the frame, message, prizm icon and label, and the buttons wired to a new
 * ContinueBonusWindowReceiver. The set overloads retitle a window that is already built, call
 * reiniWindow to keep the receiver, and then call setContents.
 */
using UnityEngine;

public class ContinueBonusWindow : Window {
    /// <summary>
    /// Only the constructors assign type, and the set overloads leave it as it is, so the button
    /// layout stays as it was first built.
    /// </summary>
    public enum Type { One, Two, Three }
    public bool isLoadUse;
    public Type type;
    public string title;
    public string msg;
    public mButton yes, no;
    public UILabel msgLabel, pointLabel, prizmLabel, supportLabel;
    public GenericButton yesButton, noButton;

    public ContinueBonusWindow(GameObject target, string functionName, string title, string msg, mButton yes)
    {
        type = Type.One;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.yes = yes;
    }

    public ContinueBonusWindow(GameObject target, string functionName, string title, string msg, mButton yes, mButton no)
    {
        type = Type.Two;
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.msg = msg;
        this.yes = yes;
        this.no = no;
    }

    /// <summary>
    /// Refreshes a window that is already built; yesButton and msgLabel must exist from an earlier
    /// setWindow.
    /// </summary>
    public ContinueBonusWindow set(GameObject target, string functionName, string title, string msg, mButton yes)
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
    /// Two-button refresh that also relabels noButton, which setWindow creates only for Type.Two.
    /// </summary>
    public ContinueBonusWindow set(GameObject target, string functionName, string title, string msg, mButton yes, mButton no)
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
    /// Writes the sum of charged and free prizm into pointLabel: for example, 120 charged and 30
    /// free shows 150.
    /// </summary>
    public ContinueBonusWindow set()
    {
        pointLabel.text = "" + (mResource.User.prizm_charge + mResource.User.prizm_free);
        return this;
    }

    public override void iniWindow(WindowController controller)
    {
        // First-time setup with a newly created receiver GameObject.
        base.iniWindow(target, functionName, controller, new GameObject().AddComponent<ContinueBonusWindowReceiver>());
    }

    public override void reiniWindow(WindowController controller)
    {
        // Ignores its parameter and reuses this.controller and the existing receiver.
        base.iniWindow(target, functionName, this.controller, receiver);
    }

    public override void setWindow(UIPanel panel)
    {
        // Without a receiver nothing can be wired, so the build is skipped.
        if (receiver == null) return;
        ((ContinueBonusWindowReceiver)receiver).init(this);
        // setFrame receives null where other windows pass a close functionID.
        setFrame(title, Setting.ContinueBonusWindow.Height, null, panel);
        msgLabel = mLayout.setLabel(Setting.ContinueBonusWindow.Label.clone.set(msg).set(panel.transform));
        mLayout.setSprite(Setting.ContinueBonusWindow.LoginPrizm.Icon.clone.set(panel.transform));
        // Shows getPrizmContinue next to the prizm icon, fitted through setLabelWidth against the
        // layout's label settings.
        prizmLabel = mLayout.setLabelWidth(1f, Setting.ContinueBonusWindow.LoginPrizm.Label, mLayout.setLabel(Setting.ContinueBonusWindow.LoginPrizm.Label.clone.set("" + mResource.User.getPrizmContinue).set(panel.transform)));

        // Two buttons: no's functionID becomes functionValue. For one button, yes's functionID
        // does.
        if (type == Type.Two)
        {
            functionValue = no.functionID;
            // The no button passes true in its bool argument only in game mode during the Skill
            // tutorial up to step 4: tutorialModeSeq 4 gives true and 5 gives false.
            noButton = GenericButton.Initialize(1, receiver.gameObject, "setNo", string.IsNullOrEmpty(no.image) ? "CloseIcon" : no.image, no.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Blue.c, mResource.Mode.mode == ModeData.Mode.Game && mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq <= 4, panel.transform, buttonPos + Setting.Window.Two.Button01);
            yesButton = GenericButton.Initialize(2, receiver.gameObject, "setYes", string.IsNullOrEmpty(yes.image) ? "SubmitIcon" : yes.image, yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
        }
        else
        {
            functionValue = yes.functionID;
            yesButton = GenericButton.Initialize(1, receiver.gameObject, "setYes", string.IsNullOrEmpty(yes.image) ? "SubmitIcon" : yes.image, yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
        }
    }
}
