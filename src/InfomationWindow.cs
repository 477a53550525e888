/*
 * Shows a message window with a title and either one close button or a submit and close pair, and
 * reports the pressed button's functionID through an InfomationWindowReceiver. Type decides the
 * layout: the five-argument constructor and set give One, and the six-argument forms give Two.
 * setWindow builds the frame and the message label once. The set overloads later change the text
 * in place and rebuild the buttons, so one instance can be reused for new messages.
 */
using UnityEngine;
using Setting;

public class InfomationWindow : Window
{
	public bool isLoadUse;
	
	public string title;
	public string msg;
	public mButton close;
	public mButton submit;
	public Type type;

	public UILabel msgLabel;
	public GenericButton closeButton;
	public GenericButton submitButton;
	
	public enum Type {
		One,
		Two
	}
	public InfomationWindow(GameObject target, string functionName, string title, string msg, mButton submit, mButton close)
	{
		this.type = Type.Two;
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.submit = submit;
		this.close = close;
	}

	public InfomationWindow(GameObject parent, string Back, string Title, string Text, mButton Close)
	{
		this.type = Type.One;
		this.target = parent;
		this.functionName = Back;
		this.title = Title;
		this.msg = Text;
		this.close = Close;
	}

	public InfomationWindow set(GameObject target, string functionName, string title, string msg, mButton submit, mButton close)

	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.submit = submit;
		this.close = close;

		// Type is set before setButton runs, because setButton reads it to decide whether a submit
		// button is made.
		this.type = Type.Two;
		titleLabel.text = title;
		msgLabel.text = msg;
		// mResource takes the controller's keyboard manager only when one exists; otherwise it
		// keeps the one it already had.
		if (controller.keyboardManager != null) mResource.WinKeyManager = controller.keyboardManager;
		// The buttons are rebuilt rather than relabelled, since the type may have switched between
		// One and Two.
		setButton(); // ボタン作成
		reiniWindow(controller);
		return this;
	}

	public InfomationWindow set(GameObject target, string functionName, string title, string msg, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;

		this.type = Type.One;
		titleLabel.text = title;
		msgLabel.text = msg;
		if (controller.keyboardManager != null) mResource.WinKeyManager = controller.keyboardManager;
		setButton(); // ボタン作成
		reiniWindow(controller);
		return this;
	}
	
	/// <summary>
	/// This changes only the message text; the title, type and buttons stay as they were.
	/// </summary>
	public InfomationWindow set(string msg)
	{
		this.msg = msg;
		msgLabel.text = msg;
		return this;
	}
	
	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, (new GameObject()).AddComponent<InfomationWindowReceiver>());
	}
	
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, this.controller, receiver);
	}
	
	public override void setWindow(UIPanel panel)
	{
		if (receiver == null)
		{
			return;
		}
		// close.functionID becomes the default result. The receiver is bound before setButton,
		// because its setClose and setSubmit read this window's buttons.
		functionValue = close.functionID;
		(receiver as InfomationWindowReceiver).init(this);

		setFrame(title, Setting.InfomationWindow.Height, close.functionID, panel);
		
		msgLabel = mLayout.setLabel(Setting.InfomationWindow.Label.clone.set(msg).set(panel.transform));
		
		setButton();
	}

	public void setButton()
	{
		// The old buttons are destroyed first, so repeated calls from set do not pile new buttons
		// on top of old ones.
		destroyButtons();
		// The close position depends on whether submit is non-null, not on type: with a submit it
		// sits at Two.Button01, otherwise at One.Button01. Its mode still follows type.
		if (type == Type.Two)
		{
			submitButton = GenericButton.Initialize(1, receiver.gameObject, "setSubmit", string.IsNullOrEmpty(submit.image) ? "SubmitIcon" : submit.image, submit.label, null, GenericButton.Mode.BigMenuWindow, ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
		}
		// 閉じるボタン
		closeButton = GenericButton.Initialize(2, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, type == Type.Two ? GenericButton.Mode.BigMenuWindow : GenericButton.Mode.MenuWindow, ColorSet.Red.c, false, panel.transform, buttonPos + (submit != null ? Setting.Window.Two.Button01 : Setting.Window.One.Button01));
	}

	/// <summary>
	/// Object.Destroy removes the objects at the end of the frame. The fields keep their
	/// references, so a later call finds them destroyed.
	/// </summary>
	public void destroyButtons()
	{
		if (submitButton != null)
		{
			Object.Destroy(submitButton.gameObject);
		}
		if (closeButton != null)
		{
			Object.Destroy(closeButton.gameObject);
		}
	}
}
