/*
 * Shows details of a tuner from Setting.Tuner.Data: its name as the title, its description text, a
 * 2D image and a CharactorDetailModule, plus one, two or three buttons depending on mode. Each
 * constructor fixes the mode by which buttons it takes: close only is Normal, yes and close is
 * Confimation, and change, remove and close is Edit. iniWindow creates the receiver, setWindow
 * builds the frame, image and buttons, and setShow adds the detail module and fades the contents
 * in. Clicks go through TunerInfomationWindowReceiver, and a choice in the detail module is sent
 * under SkillFunction.
 */
using System.Collections;
using UnityEngine;

public class TunerInfomationWindow : Window
{
	public enum Mode
	{
		Edit,
		Normal,
		Confimation
	}

	public bool isLoadUse;

	public Mode mode;

	/// <summary>
	/// Set from isEdit in the first constructor; when true it disables change and remove in Edit
	/// mode.
	/// </summary>
	public bool disable;

	/// <summary>
	/// A negative number disables the change and remove buttons in Edit mode, e.g. -1 disables both
	/// whatever the tutorial state.
	/// </summary>
	public int number;

	public string data;

	public mButton change;

	public mButton remove;

	public mButton close;

	public string SkillFunction;

	public UILabel infomation;

	public UIInput label;

	public GenericButton closeButton;

	public GenericButton changeButton;

	public GenericButton removeButton;

	public Charactor2DImage chara2DImage;

	public CharactorDetailModule charaDetail;

	public EffectController<Fade> contentsFade;

	/// <summary>
	/// The parameter names differ from the fields: parent is target, Back is functionName,
	/// SkillMethod is SkillFunction, ID is data, skillNum is number and isEdit is disable.
	/// </summary>
	public TunerInfomationWindow(GameObject parent, string Back, string SkillMethod, string ID, int skillNum, bool isEdit, mButton Close)
	{
		this.target = parent;
		this.functionName = Back;
		SkillFunction = SkillMethod;
		this.number = skillNum;
		this.disable = isEdit;
		mode = Mode.Normal;
		this.data = ID;
		this.close = Close;
	}

	public TunerInfomationWindow(GameObject target, string functionName, string skillFunction, string data, int number, bool disable, mButton yes, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		SkillFunction = skillFunction;
		this.number = number;
		this.disable = disable;
		mode = Mode.Confimation;
		this.data = data;
		// In Confimation the yes button is stored as change, so it is relabelled through
		// changeButton and its clicks go to setChange.
		change = yes;
		this.close = close;
	}

	public TunerInfomationWindow(GameObject target, string functionName, string skillFunction, string data, int number, bool disable, mButton change, mButton remove, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		SkillFunction = skillFunction;
		this.number = number;
		this.disable = disable;
		mode = Mode.Edit;
		this.data = data;
		this.remove = remove;
		this.change = change;
		this.close = close;
	}

	/// <summary>
	/// Rewrites the labels from the Tuner table, as setWindow does, so data must be a key
	/// there. Each set overload changes the mode but not which buttons already
	/// exist, so the button it relabels must have been created earlier.
	/// </summary>
	public TunerInfomationWindow set(GameObject target, string functionName, string skillFunction, string data, int number, bool disable, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		SkillFunction = skillFunction;
		this.number = number;
		this.disable = disable;
		mode = Mode.Normal;
		this.data = data;
		this.close = close;
		titleLabel.text = Setting.Tuner.Data[this.data].text.name;
		infomation.text = Setting.Tuner.Data[this.data].text.text;
		closeButton.text = close.label;
		reiniWindow(controller);
		return this;
	}

	public TunerInfomationWindow set(GameObject target, string functionName, string skillFunction, string data, int number, bool disable, mButton yes, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		SkillFunction = skillFunction;
		this.number = number;
		this.disable = disable;
		mode = Mode.Confimation;
		this.data = data;
		change = yes;
		this.close = close;
		titleLabel.text = Setting.Tuner.Data[this.data].text.name;
		infomation.text = Setting.Tuner.Data[this.data].text.text;
		closeButton.text = close.label;
		changeButton.text = yes.label;
		reiniWindow(controller);
		return this;
	}

	public TunerInfomationWindow set(GameObject target, string functionName, string skillFunction, string data, int number, bool disable, mButton change, mButton remove, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		SkillFunction = skillFunction;
		this.number = number;
		this.disable = disable;
		mode = Mode.Edit;
		this.data = data;
		this.remove = remove;
		this.change = change;
		this.close = close;
		titleLabel.text = Setting.Tuner.Data[this.data].text.name;
		infomation.text = Setting.Tuner.Data[this.data].text.text;
		closeButton.text = close.label;
		removeButton.text = remove.label;
		changeButton.text = change.label;
		reiniWindow(controller);
		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<TunerInfomationWindowReceiver>());
	}

	public override void reiniWindow(WindowController controller)
	{
		// Ignores its argument and reruns the base setup with the stored controller and the
		// existing receiver.
		base.iniWindow(target, functionName, this.controller, receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		if (!(receiver == null))
		{
			// functionValue is the close button's ID in every mode.
			functionValue = close.functionID;
			(receiver as TunerInfomationWindowReceiver).init(this);
			setFrame(Setting.Tuner.Data[data].text.name, Setting.TunerInfomationWindow.Height, close.functionID, panel);
			infomation = mLayout.setLabel(Setting.TunerInfomationWindow.Infomation.clone.set(Setting.Tuner.Data[data].text.text).set(panel.transform));
			// The image is made for every tuner and parented to the panel rather than to contents,
			// so it exists whenever setWindow gets past the receiver check.
			chara2DImage = Charactor2DImage.Initialize(0, data, Charactor2DImage.Mode.Tuner, panel.transform, new Vector3(400f, 540f, 0f));
			setContentsPanel();
			contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE), EffectController.EffectOption.Manual);
			chara2DImage.transform.localScale = Setting.TunerInfomationWindow.Scale;
			if (mode == Mode.Edit)
			{
				// Edit puts close, remove and change in the three-button slots, with change as the
				// large button.
				closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(this.close.image) ? "CloseIcon" : this.close.image, this.close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button01);
				// Remove is disabled for a negative number, when disable is set, or at any
				// tutorial step up to and including Unit.
				removeButton = GenericButton.Initialize(1, receiver.gameObject, "setRemove", string.IsNullOrEmpty(remove.image) ? "MinusIcon" : remove.image, remove.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, number < 0 || disable || mResource.User.tutorialMode <= TutorialController.Mode.Unit, panel.transform, buttonPos + Setting.Window.Three.Button02);
				// Change uses a strict comparison, so it is already enabled at the Unit step,
				// while remove is not.
				changeButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(change.image) ? "ExchangeIcon" : change.image, change.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, number < 0 || disable || mResource.User.tutorialMode < TutorialController.Mode.Unit, panel.transform, buttonPos + Setting.Window.Three.Button03);
			}
			else if (mode == Mode.Confimation)
			{
				// Confimation uses a two-button layout with close and change; change falls back to
				// the submit icon here, not the exchange icon used in Edit.
				closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(this.close.image) ? "CloseIcon" : this.close.image, this.close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Two.Button01);
				changeButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(change.image) ? "SubmitIcon" : change.image, change.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
			}
			else
			{
				// Normal shows close alone in the large single-button slot.
				closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(this.close.image) ? "CloseIcon" : this.close.image, this.close.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
			}
		}
	}

	public override IEnumerator setShow()
	{
		if (chara2DImage != null)
		{
			chara2DImage.setShow();
		}
		// The detail module reports a choice through the receiver's setSelect, which forwards the
		// id under SkillFunction; it is parented to the panel, not to contents.
		charaDetail = CharactorDetailModule.Initialize(receiver.gameObject, "setSelect", CharactorDetailModule.Mode.TunerWindow, data, panel.transform, new Vector3(400f, 540f, 0f));
		charaDetail.transform.localScale = Setting.TunerInfomationWindow.Scale;
		// Fades contents from 0 to 255 and yields one frame at a time until the fade has no next
		// step.
		contentsFade.Play(controller.cachedGameObject, controller.cachedTransform, Setting.Window.AnimationTimeFade, contentsFade.clone, EffectController.TimeResource.Time);
		while (contentsFade.next)
		{
			yield return null;
		}
	}
}
