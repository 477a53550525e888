/*
 * Builds a login-bonus dialog. The constructors only store the target, callback name, texts and
 * one or two mButton specs, and setWindow later lays out the labels, icons and buttons on the
 * given panel. Each button is bound by method name to a LoginBonusWindowReceiver created in
 * iniWindow. On a click, the receiver hands the clicked mButton's functionID to the inherited set
 * along with functionName. The set overloads reuse a built window by rewriting its fields and
 * label texts, then re-running the base setup with the same receiver.
 */
using UnityEngine;

public class LoginBonusWindow : Window
{
	public bool isLoadUse;
	/// <summary>
	/// Selects the button layout in setWindow: Two builds the no and yes buttons, and any other
	/// value builds only yes.
	/// </summary>
	public enum Type {One, Two, Three};
	public Type type = Type.One;

	public string title;
	public string msg;

	public mButton yes, no;

	public UILabel msgLabel;
	public UILabel pointLabel;
	public UILabel prizmLabel;
	public UILabel supportLabel;
	public GenericButton yesButton, noButton;

	public LoginBonusWindow(GameObject target, string functionName, string title, string msg, mButton yes)
	{
		type = Type.One;

		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.yes = yes;
	}

	public LoginBonusWindow(GameObject target, string functionName, string title, string msg, mButton yes, mButton no)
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
	/// Relabels an already shown window, so setWindow must have run first to create titleLabel,
	/// yesButton and msgLabel. The type chosen by the constructor is left unchanged.
	/// </summary>
	public LoginBonusWindow set(GameObject target, string functionName, string title, string msg, mButton yes)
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

	public LoginBonusWindow set(GameObject target, string functionName, string title, string msg, mButton yes, mButton no)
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
	/// Writes the sum of prizm_charge and prizm_free into pointLabel as decimal text; for example,
	/// 30 and 5 give "35".
	/// </summary>
	public LoginBonusWindow set()
	{
		pointLabel.text = string.Empty + (mResource.User.prizm_charge + mResource.User.prizm_free);

		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		// Each call creates a fresh GameObject to host the receiver. reiniWindow instead passes
		// the existing receiver, so reusing the window does not add another one.
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<LoginBonusWindowReceiver>());
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, this.controller, receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		// Without a receiver, the buttons would have no object to send their callbacks to, so
		// nothing is built.
		if (receiver == null)
		{
			return;
		}

		((LoginBonusWindowReceiver)receiver).init(this);

		// The receiver was given this window just above, so its setYes and setNo can read the yes
		// and no specs.
		setFrame(title, Setting.LoginBonusWindow.Height, null, panel);

		msgLabel = mLayout.setLabel(Setting.LoginBonusWindow.Label.clone.set(msg).set(panel.transform));

		mLayout.setLabel(Setting.LoginBonusWindow.Login.Subject.clone.set(Localization.Get("LoginBonus")).set(panel.transform));
		// The gold amount label after this icon shows loginBonusGold only when loginBonus is true,
		// and otherwise shows "0".
		mLayout.setSprite(Setting.LoginBonusWindow.Login.Icon.clone.set(panel.transform));

		// main ----------

		pointLabel = mLayout.setLabelWidth(1.0f, Setting.LoginBonusWindow.Login.Label, mLayout.setLabel(Setting.LoginBonusWindow.Login.Label.clone.set(string.Empty + (mResource.User.loginBonus ? mResource.User.loginBonusGold : 0)).set(panel.transform)));
		mLayout.setSprite(Setting.LoginBonusWindow.LoginPrizm.Icon.clone.set(panel.transform));
		prizmLabel = mLayout.setLabelWidth(1.0f, Setting.LoginBonusWindow.LoginPrizm.Label, mLayout.setLabel(Setting.LoginBonusWindow.LoginPrizm.Label.clone.set(string.Empty + mResource.User.getPrizmTmp).set(panel.transform)));

			mLayout.setLabel(Setting.LoginBonusWindow.Support.Subject.clone.set(Localization.Get("SupportBonus")).set(panel.transform));
			mLayout.setSprite(Setting.LoginBonusWindow.Support.Icon.clone.set(panel.transform));
			supportLabel = mLayout.setLabelWidth(1.0f, Setting.LoginBonusWindow.Support.Label, mLayout.setLabel(Setting.LoginBonusWindow.Support.Label.clone.set(string.Empty + mResource.User.getGoldTmp).set(panel.transform)));

		// -----
		if (type == Type.Two)
		{
			// functionValue is preset to the no button's ID before any click; in the one-button
			// branch it is the yes button's ID.
			functionValue = no.functionID;

			// The button targets receiver.gameObject with the method name "setNo", which must
			// match LoginBonusWindowReceiver. An empty image falls back to "CloseIcon", and the
			// boolean argument is true only in Game mode during the Skill tutorial at step 4 or
			// earlier.
			noButton = GenericButton.Initialize(1, receiver.gameObject, "setNo", string.IsNullOrEmpty(no.image) ? "CloseIcon" : no.image, no.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Blue.c, (mResource.Mode.mode == ModeData.Mode.Game && mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq <= 4), panel.transform, buttonPos + Setting.Window.Two.Button01);
			yesButton = GenericButton.Initialize(2, receiver.gameObject, "setYes", string.IsNullOrEmpty(yes.image) ? "SubmitIcon" : yes.image, yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
		}
		else
		{
			functionValue = yes.functionID;

			yesButton = GenericButton.Initialize(1, receiver.gameObject, "setYes", string.IsNullOrEmpty(yes.image) ? "SubmitIcon" : yes.image, yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
		}
	}
}

public class LoginBonusWindowReceiver : WindowReceiver
{
	LoginBonusWindow window;

	/// <summary>
	/// Must be called before any click, because setYes and setNo dereference window.
	/// </summary>
	public void init(LoginBonusWindow window)
	{
		this.window = window;
	}

	public void setYes()
	{
		set(functionName, window.yes.functionID);
	}

	public void setNo()
	{
		set(functionName, window.no.functionID);
	}
}
