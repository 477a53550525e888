/*
 * Shows a detail window for one character's EquipmentData. The window holds a 2D portrait, an
 * optional artist label, a CharactorDetailModule and one to three bottom buttons chosen by Mode. A
 * constructor fills the fields and the mode. setWindow then builds the frame, labels, portrait,
 * contents fade and buttons, and wires them to a new CharactorInfomationWindowReceiver. setShow
 * adds the detail module and runs the fade. The set overloads reuse a window that is already
 * built: they overwrite the same fields, patch the existing label and button texts and call
 * reiniWindow, which keeps the first receiver.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CharactorInfomationWindow : Window
{
    public bool isLoadUse;
    /// <summary>
    /// Callback names the receiver uses for ids coming from the detail module. An empty or null
    /// skillFunction makes setShow give the module no callbacks at all, and fusionFunction adds the
    /// fusion callback only when it is not null.
    /// </summary>
    public string skillFunction, fusionFunction;
    /// <summary>
    /// Normal shows only the close button, Select adds change, and Edit adds remove and change.
    /// Each constructor and set overload fixes the mode according to which buttons it is given.
    /// </summary>
    public enum Mode{ Edit, Normal, Select }
    public Mode mode;
    public EquipmentData data;
    public mButton change, remove, close;
	/// <summary>
	/// Read by setShow: when true and the character is not a support, the detail module opens in
	/// CharactorWindowDisableLeader mode. Overloads without this parameter leave it unchanged, so
	/// it is false on a fresh instance.
	/// </summary>
	public bool disableLeader;
    /// <summary>
    /// Artist name label. It stays null when setWindow finds no artist for the equipment, and the
    /// set overloads skip it in that case.
    /// </summary>
    public UILabel infomation;
    public UIInput label;
    public GenericButton closeButton, changeButton, removeButton;
    public Charactor2DImage chara2DImage;
    public CharactorDetailModule charaDetail;
    /// <summary>
    /// Prepared in setWindow and played in setShow, so setWindow has to run before setShow.
    /// </summary>
    public EffectController<Fade> contentsFade;

    /// <summary>
    /// Normal-mode constructor: only close is given. change and remove stay null, and Normal mode
    /// builds no buttons for them.
    /// </summary>
    public CharactorInfomationWindow(GameObject parent, string Back, string SkillMethod, string Method, EquipmentData Data, mButton Close)
    {
        this.target = parent;
        this.fusionFunction = Method;
        this.functionName = Back;
        this.skillFunction = SkillMethod;
        mode = Mode.Normal;
        this.data = Data;
        this.close = Close;
    }

	public CharactorInfomationWindow(GameObject target, string functionName, string skillFunction, string fusionFunction, EquipmentData data, bool disableLeader, mButton close)
	{
		this.target = target;
		this.fusionFunction = fusionFunction;
		this.disableLeader = disableLeader;
		this.functionName = functionName;
		this.skillFunction = skillFunction;
		mode = Mode.Normal;
		this.data = data;
		this.close = close;
	}

    /// <summary>
    /// Select-mode constructor: Submit is stored as change and drives the green change button.
    /// </summary>
    public CharactorInfomationWindow(GameObject parent, string Back, string SkillMethod, string Method, EquipmentData Data, mButton Submit, mButton Close)
    {
        this.target = parent;
        this.fusionFunction = Method;
        this.functionName = Back;
        this.skillFunction = SkillMethod;
        mode = Mode.Select;
        this.data = Data;
        this.change = Submit;
        this.close = Close;
    }

    /// <summary>
    /// Edit-mode constructor that takes all three button definitions.
    /// </summary>
    public CharactorInfomationWindow(GameObject target, string functionName, string skillFunction, string fusionFunction, EquipmentData data, mButton change, mButton remove, mButton close)
    {
        this.target = target;
        this.fusionFunction = fusionFunction;
        this.functionName = functionName;
        this.skillFunction = skillFunction;
        mode = Mode.Edit;
        this.data = data;
        this.remove = remove;
        this.change = change;
        this.close = close;
    }

    /// <summary>
    /// Refreshes a window whose controls an earlier setWindow built: titleLabel, closeButton and
    /// the receiver must already exist. The artist label is rewritten only when both lookups
    /// succeed; otherwise it keeps its previous text. disableLeader is not touched here.
    /// </summary>
    public CharactorInfomationWindow set(GameObject target, string functionName, string skillFunction, string fusionFunction, EquipmentData data, mButton close)
    {
        this.target = target;
        this.fusionFunction = fusionFunction;
        this.functionName = functionName;
        this.skillFunction = skillFunction;
        mode = Mode.Normal;
        this.data = data;
        this.close = close;
        titleLabel.text = this.data.name;
        // Two lookups: the equipment ID must be in Setting.Equipment.Data, and then its
        // publisherID must be in Setting.Artist.Data.
        if (infomation != null && Setting.Equipment.Data.ContainsKey(this.data.ID))
        {
            if (Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[this.data.ID].equipment.publisherID))
            {
                infomation.text = Setting.Artist.Data[Setting.Equipment.Data[this.data.ID].equipment.publisherID].text.name;
            }
        }
        closeButton.text = close.label;
        // Rebinds the base window with the existing receiver instead of creating another one.
        reiniWindow(controller);
        return this;
    }

	/// <summary>
	/// Same as the Normal refresh above, but it also replaces disableLeader, which setShow reads
	/// when it builds the detail module.
	/// </summary>
	public CharactorInfomationWindow set(GameObject target, string functionName, string skillFunction, string fusionFunction, EquipmentData data, bool disableLeader, mButton close)
	{
		this.target = target;
		this.fusionFunction = fusionFunction;
		this.functionName = functionName;
		this.skillFunction = skillFunction;
		mode = Mode.Normal;
		this.data = data;
		this.close = close;
		titleLabel.text = this.data.name;
		this.disableLeader = disableLeader;
		if (infomation != null && Setting.Equipment.Data.ContainsKey(this.data.ID))
		{
			if (Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[this.data.ID].equipment.publisherID))
			{
				this.infomation.text = Setting.Artist.Data[Setting.Equipment.Data[this.data.ID].equipment.publisherID].text.name;
			}
		}
		this.closeButton.text = close.label;
		this.reiniWindow(this.controller);
		return this;
	}

    /// <summary>
    /// Select-mode refresh. It also relabels changeButton, which setWindow creates only in Select
    /// or Edit mode.
    /// </summary>
    public CharactorInfomationWindow set(GameObject target, string functionName, string skillFunction, string fusionFunction, EquipmentData data, mButton change, mButton close)
    {
        this.target = target;
        this.fusionFunction = fusionFunction;
        this.functionName = functionName;
        this.skillFunction = skillFunction;
        mode = Mode.Select;
        this.data = data;
        this.change = change;
        this.close = close;
        titleLabel.text = this.data.name;
        if (infomation != null && Setting.Equipment.Data.ContainsKey(this.data.ID))
        {
            if (Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[this.data.ID].equipment.publisherID))
            {
                infomation.text = Setting.Artist.Data[Setting.Equipment.Data[this.data.ID].equipment.publisherID].text.name;
            }
        }
        closeButton.text = close.label;
        changeButton.text = change.label;
        reiniWindow(controller);
        return this;
    }

    /// <summary>
    /// Edit-mode refresh that relabels the close, remove and change buttons. All three exist only
    /// if setWindow ran in Edit mode.
    /// </summary>
    public CharactorInfomationWindow set(GameObject target, string functionName, string skillFunction, string fusionFunction, EquipmentData data, mButton change, mButton remove, mButton close)
    {
        this.target = target;
        this.fusionFunction = fusionFunction;
        this.functionName = functionName;
        this.skillFunction = skillFunction;
        mode = Mode.Edit;
        this.data = data;
        this.remove = remove;
        this.change = change;
        this.close = close;
        titleLabel.text = this.data.name;
        if (infomation != null && Setting.Equipment.Data.ContainsKey(this.data.ID))
        {
            if (Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[this.data.ID].equipment.publisherID))
            {
                infomation.text = Setting.Artist.Data[Setting.Equipment.Data[this.data.ID].equipment.publisherID].text.name;
            }
        }
        closeButton.text = close.label;
        removeButton.text = remove.label;
        changeButton.text = change.label;
        reiniWindow(controller);
        return this;
    }

    /// <summary>
    /// First-time setup: creates a new GameObject carrying the receiver and hands it to the base
    /// window together with target and functionName.
    /// </summary>
    public override void iniWindow(WindowController controller)
    {
        base.iniWindow(target, functionName, controller, new GameObject().AddComponent<CharactorInfomationWindowReceiver>());
    }

    /// <summary>
    /// Ignores its parameter and passes this.controller and the existing receiver, so repeated set
    /// calls keep one receiver object.
    /// </summary>
    public override void reiniWindow(WindowController controller)
    {
        base.iniWindow(target, functionName, this.controller, receiver);
    }

    public override void setWindow(UIPanel panel)
    {
        // Without a receiver no button could be wired, so the whole build is skipped.
        if (receiver == null) return;
        // Close's functionID becomes the window's functionValue and is also passed to setFrame.
        functionValue = close.functionID;
        ((CharactorInfomationWindowReceiver)receiver).init(this);

        // Uses the character name as the frame title and the window height from
        // Setting.CharactorInfomationWindow.
        setFrame(data.name, Setting.CharactorInfomationWindow.Height, close.functionID, panel);
        if (Setting.Equipment.Data.ContainsKey(data.ID))
        {
            if (Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[data.ID].equipment.publisherID))
            {
                // Builds the artist label only when the same two lookups as in the set overloads
                // succeed; otherwise infomation stays null.
                infomation = mLayout.setLabel(Setting.CharactorInfomationWindow.Infomation.clone.set(Setting.Artist.Data[Setting.Equipment.Data[data.ID].equipment.publisherID].text.name).set(panel.transform));
            }
        }

        // The portrait is parented to the panel rather than to contents, and setShow shows it
        // through its own setShow call.
        chara2DImage = Charactor2DImage.Initialize(0, data, Charactor2DImage.Mode.Single, panel.transform, new Vector3(400f, 540f, 0f));
        // setContentsPanel runs before contents is used by the fade below and by setShow.
        setContentsPanel();

        // Prepared with EffectOption.Manual so it waits until setShow plays it; it takes contents
        // from 0 to 255.
        contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE), EffectController.EffectOption.Manual);
        chara2DImage.transform.localScale = Setting.CharactorInfomationWindow.Scale;

        // Button layout by mode: Edit uses the three-button positions, Select the two-button ones,
        // and Normal a single big close button. Each button names a receiver method (setClose,
        // setRemove or setChange) and falls back to a default icon when its mButton has no image.
        if (mode == Mode.Edit)
        {
            closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button01);
            // The remove button passes data.isLeader in the argument where the other buttons pass
            // false.
            removeButton = GenericButton.Initialize(1, receiver.gameObject, "setRemove", string.IsNullOrEmpty(remove.image) ? "MinusIcon" : remove.image, remove.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, data.isLeader, panel.transform, buttonPos + Setting.Window.Three.Button02);
            changeButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(change.image) ? "ExchangeIcon" : change.image, change.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Three.Button03);
        }
        else if (mode == Mode.Select)
        {
            closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Two.Button01);
            changeButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(change.image) ? "ExchangeIcon" : change.image, change.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
        }
        else
        {
            closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
        }
    }

    public override IEnumerator setShow()
    {
        if (chara2DImage != null)
        {
            chara2DImage.setShow();
        }
        // With no skillFunction, the detail module gets no receiver and no callback names.
        // Otherwise it calls back setSelect and, when fusionFunction is not null, also setFusion.
        if (string.IsNullOrEmpty(skillFunction))
        {
			// Module mode: a support character gets CharactorWindowCantNew whatever disableLeader
			// says. Otherwise disableLeader true gives CharactorWindowDisableLeader and false
			// gives CharactorWindow.
			charaDetail = CharactorDetailModule.Initialize(null, null, null, data.isSupport ? CharactorDetailModule.Mode.CharactorWindowCantNew : (disableLeader ? CharactorDetailModule.Mode.CharactorWindowDisableLeader : CharactorDetailModule.Mode.CharactorWindow), data, contents.transform, new Vector3(400f, 540f, 0f));
        }
        else
        {
            charaDetail = CharactorDetailModule.Initialize(receiver.gameObject, "setSelect", fusionFunction != null ? "setFusion" : null, data.isSupport ? CharactorDetailModule.Mode.CharactorWindowCantNew : (disableLeader ? CharactorDetailModule.Mode.CharactorWindowDisableLeader : CharactorDetailModule.Mode.CharactorWindow), data, contents.transform, new Vector3(400f, 540f, 0f));
        }
        // The detail module and the portrait both take Setting.CharactorInfomationWindow.Scale.
        charaDetail.transform.localScale = Setting.CharactorInfomationWindow.Scale;
        // Plays the fade prepared in setWindow over Setting.Window.AnimationTimeFade.
        contentsFade.Play(controller.cachedGameObject, controller.cachedTransform, (long)Setting.Window.AnimationTimeFade, contentsFade.clone, EffectController.TimeResource.Time);

        // The coroutine ends only once the fade reports no further step, checking once per frame.
        while (contentsFade.next)
        {
            yield return null;
        }
    }
}
