/*
 * Shows a message dialog with either a close button alone or submit and close buttons. setWindow
 * lays these out and wires them by method name to a MessageWindowReceiver, which forwards the
 * clicked mButton's functionID with functionName. The set overloads reuse a built window: they
 * overwrite the fields and type, refresh the labels, rebuild the buttons through setButton, and
 * re-run the base setup with the existing receiver.
 */
using UnityEngine;

public class MessageWindow : Window
{
	public bool isLoadUse;
	public enum Type {One, Two};

	public string title;
	public string msg;

	public mButton close, submit;

	public Type type;
	public UILabel msgLabel;
	public GenericButton closeButton, submitButton;

	public MessageWindow(GameObject target, string functionName, string title, string msg, mButton submit, mButton close)
	{
		this.type = Type.Two;

		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.submit = submit;
		this.close = close;
	}

	public MessageWindow(GameObject target, string functionName, string title, string msg, mButton close)
	{
		this.type = Type.One;

		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;
	}

	/// <summary>
	/// Requires setWindow to have run, because titleLabel, msgLabel and controller are used
	/// directly. Changing type here takes effect because setButton rebuilds the buttons.
	/// </summary>
	public MessageWindow set(GameObject target, string functionName, string title, string msg, mButton submit, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.submit = submit;
		this.close = close;

		type = Type.Two;

		titleLabel.text = title;
		msgLabel.text = msg;

		// The controller's keyboard manager is copied to mResource.WinKeyManager only when
		// present; otherwise the earlier value is kept.
		if (controller.keyboardManager != null)
		{
			mResource.WinKeyManager = controller.keyboardManager;
		}

		setButton();

		reiniWindow(controller);
		return this;
	}

	public MessageWindow set(GameObject target, string functionName, string title, string msg, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;

		type = Type.One;

		titleLabel.text = title;
		msgLabel.text = msg;

		if (controller.keyboardManager != null)
		{
			mResource.WinKeyManager = controller.keyboardManager;
		}

		setButton();

		reiniWindow(controller);
		return this;
	}

	/// <summary>
	/// Updates only the message text; the buttons and title stay as they are.
	/// </summary>
	public MessageWindow set(string msg)
	{
		this.msg = msg;
		msgLabel.text = msg;
		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<MessageWindowReceiver>());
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

		// functionValue starts as the close button's ID, which is also handed to setFrame.
		functionValue = close.functionID;

		((MessageWindowReceiver)receiver).init(this);
		setFrame(title, Setting.MessageWindow.Height, close.functionID, panel);

		msgLabel = mLayout.setLabel(Setting.MessageWindow.Label.clone.set(msg).set(panel.transform));

		setButton();
	}

	/// <summary>
	/// Destroys the previous buttons first so that repeated calls don't stack copies. For example,
	/// switching from Two to One destroys submitButton and recreates only closeButton, now in the
	/// big style and the single-button slot.
	/// </summary>
	public void setButton()
	{
		destroyButtons();

		// Submit gets ID 1 and the Two.Button02 slot; close gets ID 2 and the smaller MenuWindow
		// style beside it.
		if (type == Type.Two)
		{
			submitButton = GenericButton.Initialize(1, receiver.gameObject, "setSubmit", string.IsNullOrEmpty(submit.image) ? "SubmitIcon" : submit.image, submit.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
		}

		closeButton = GenericButton.Initialize(2, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, type == Type.Two ? GenericButton.Mode.MenuWindow : GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + (type == Type.Two ? Setting.Window.Two.Button01 : Setting.Window.One.Button01));
	}

	public void destroyButtons()
	{
		if (submitButton != null)
		{
			UnityEngine.Object.Destroy(submitButton.gameObject);
		}

		if (closeButton != null)
		{
			UnityEngine.Object.Destroy(closeButton.gameObject);
		}
	}
}

public class MessageWindowReceiver : WindowReceiver
{
	MessageWindow window;

	public void init(MessageWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		set(functionName, window.close.functionID);
	}

	public void setSubmit()
	{
		set(functionName, window.submit.functionID);
	}
}
