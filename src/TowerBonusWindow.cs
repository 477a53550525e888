/*
 * Shows a tower bonus prompt with a message, an optional bonus-point row and one or two buttons,
 * and hands clicks to a TowerBonusWindowReceiver. A constructor stores the contents and picks
 * Type.One or Type.Two by whether a no button is given. iniWindow then creates the receiver, and
 * setWindow builds the labels and buttons on the panel. The set overloads reuse a window that is
 * already built: they store new contents, rewrite the existing labels, rerun the base setup with
 * the same receiver and call setContents.
 */
using UnityEngine;

public class TowerBonusWindow : Window
{
	public enum Type
	{
		One,
		Two,
		Three
	}

	public bool isLoadUse;

	/// <summary>
	/// Only Two gets the two-button layout in setWindow; One and Three both get a single yes
	/// button.
	/// </summary>
	public Type type;

	public string title;

	public string msg;

	public mButton yes;

	public mButton no;

	public string id;

	public bool disable;

	public UILabel msgLabel;

	public UILabel pointLabel;

	public UILabel supportLabel;

	public GenericButton yesButton;

	public GenericButton noButton;

	public TowerBonusWindow(GameObject target, string functionName, string title, string msg, string id, bool disable, mButton yes)
	{
		type = Type.One;
		this.target = target;
		this.functionName = functionName;
		this.id = id;
		this.disable = disable;
		this.title = title;
		this.msg = msg;
		this.yes = yes;
	}

	public TowerBonusWindow(GameObject target, string functionName, string title, string msg, string id, bool disable, mButton yes, mButton no)
	{
		type = Type.Two;
		this.target = target;
		this.functionName = functionName;
		this.id = id;
		this.disable = disable;
		this.title = title;
		this.msg = msg;
		this.yes = yes;
		this.no = no;
	}

	public TowerBonusWindow set(GameObject target, string functionName, string title, string msg, string id, bool disable, mButton yes)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.id = id;
		this.disable = disable;
		this.msg = msg;
		this.yes = yes;
		titleLabel.text = title;
		yesButton.text = yes.label;
		msgLabel.text = msg;
		reiniWindow(controller);
		setContents();
		return this;
	}

	public TowerBonusWindow set(GameObject target, string functionName, string title, string msg, string id, bool disable, mButton yes, mButton no)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.id = id;
		this.disable = disable;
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

	public TowerBonusWindow set()
	{
		// Overwrites whatever setWindow put in pointLabel with the sum of the user's charged and
		// free prizm, e.g. 30 + 5 shows "35". pointLabel only exists if setWindow found id in the
		// BattleTower table.
		pointLabel.text = string.Empty + (mResource.User.prizm_charge + mResource.User.prizm_free);
		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<TowerBonusWindowReceiver>());
	}

	/// <summary>
	/// Ignores its argument and reruns the base setup with the stored controller and the receiver
	/// made by iniWindow, so no second receiver object is created.
	/// </summary>
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, this.controller, receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		if (!(receiver == null))
		{
			(receiver as TowerBonusWindowReceiver).init(this);
			setFrame(title, Setting.TowerBonusWindow.Height, null, panel);
			msgLabel = mLayout.setLabel(Setting.TowerBonusWindow.Label.clone.set(msg).set(panel.transform));
			if (Setting.BattleTower.Data.ContainsKey(id))
			{
				mLayout.setLabel(Setting.TowerBonusWindow.Login.Subject.clone.set(Localization.Get("TowerBonus")).set(panel.transform));
				mLayout.setSprite(Setting.TowerBonusWindow.Login.Icon.clone.set(panel.transform));
				// Shows the tower's bonusGold only when disable is true; otherwise the label reads
				// 0.
				pointLabel = mLayout.setLabelWidth(1f, Setting.TowerBonusWindow.Login.Label, mLayout.setLabel(Setting.TowerBonusWindow.Login.Label.clone.set(string.Empty + ((!disable) ? 0 : Setting.BattleTower.Data[id].battleTower.bonusGold)).set(panel.transform)));
			}
			if (type == Type.Two)
			{
				// functionValue takes the no button's ID in the two-button layout and the yes
				// button's ID in the one-button layout.
				functionValue = no.functionID;
				// No is disabled during the game's skill tutorial at step 4 or earlier, e.g. step
				// 4 is disabled and step 5 is enabled.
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
}
