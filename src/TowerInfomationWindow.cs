/*
 * Shows details of a battle tower entry: a floor-and-name title, a line naming the tower boss, a
 * landscape background, the boss leader's 2D image and a TowerDetailModule, with a close button
 * and, in Confimation mode, a yes button. The constructor picks Normal or Confimation by whether
 * yes is given, iniWindow creates the receiver, and setWindow builds the frame and buttons.
 * setShow then adds the detail module and fades the contents in, and clicks go through
 * TowerInfomationWindowReceiver.
 */
using System.Collections;
using UnityEngine;

public class TowerInfomationWindow : Window
{
	public enum Mode
	{
		Normal,
		Confimation
	}

	public bool isLoadUse;

	public Mode mode;

	public string functionItem;

	public bool disable;

	/// <summary>
	/// Key into Setting.BattleTower.Data for setWindow and setShow; the set overloads instead read
	/// the title and text from Setting.Ability.Data with it.
	/// </summary>
	public string data;

	public mButton yes;

	public mButton close;

	public UILabel infomation;

	public UIInput label;

	public GenericButton closeButton;

	public GenericButton yesButton;

	public UITexture background;

	public TowerDetailModule charaDetail;

	public Charactor2DImage chara2DImage;

	public EffectController<Fade> contentsFade;

	public TowerInfomationWindow(GameObject target, string functionName, string functionItem, string data, bool disable, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.functionItem = functionItem;
		this.disable = disable;
		mode = Mode.Normal;
		this.data = data;
		this.close = close;
	}

	public TowerInfomationWindow(GameObject target, string functionName, string functionItem, string data, bool disable, mButton yes, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.functionItem = functionItem;
		this.disable = disable;
		mode = Mode.Confimation;
		this.data = data;
		this.yes = yes;
		this.close = close;
	}

	public TowerInfomationWindow set(GameObject target, string functionName, string functionItem, string data, int number, bool disable, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.functionItem = functionItem;
		this.disable = disable;
		mode = Mode.Normal;
		this.data = data;
		this.close = close;
		// titleLabel, infomation and closeButton must already exist from setWindow, and infomation
		// is only created there when a boss name was found.
		titleLabel.text = Setting.Ability.Data[this.data].text.name;
		infomation.text = Setting.Ability.Data[this.data].text.text;
		closeButton.text = close.label;
		reiniWindow(controller);
		return this;
	}

	public TowerInfomationWindow set(GameObject target, string functionName, string functionItem, string data, bool disable, mButton yes, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.functionItem = functionItem;
		this.disable = disable;
		mode = Mode.Confimation;
		this.data = data;
		this.yes = yes;
		this.close = close;
		titleLabel.text = Setting.Ability.Data[this.data].text.name;
		infomation.text = Setting.Ability.Data[this.data].text.text;
		closeButton.text = close.label;
		yesButton.text = yes.label;
		reiniWindow(controller);
		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<TowerInfomationWindowReceiver>());
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, this.controller, receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		if (!(receiver == null))
		{
			// functionValue is the close button's ID in both modes.
			functionValue = close.functionID;
			(receiver as TowerInfomationWindowReceiver).init(this);
			// The title is the start floor plus "F " and the tower name, e.g. floor 10 gives "10F
			// " before the name; event towers show "?F " instead.
			setFrame((((!Setting.BattleTower.Data[data].battleTower.isEvent) ? Setting.BattleTower.Data[data].battleTower.startFloor.ToString() : "?") + "F ") + Setting.BattleTower.Data[data].text.name, Setting.TowerInfomationWindow.Height, close.functionID, panel);
			string key = string.Empty;
			// If several stages are boss or event-boss stages, the last one's userID wins; with
			// none, key keeps its initial value.
			foreach (FixedSetting.BattleTower.BattleTowerData.StageData stageDatum in Setting.BattleTower.Data[data].battleTower.stageData)
			{
				if (stageDatum.type == FixedSetting.BattleTower.StageType.Boss || stageDatum.type == FixedSetting.BattleTower.StageType.EventBoss)
				{
					key = stageDatum.userID;
				}
			}
			// The boss line and, further down, the boss image are only made when key is in the
			// dummy-user table, and both use this same check.
			if (Setting.DummyUser.Data.ContainsKey(key))
			{
				infomation = mLayout.setLabel(Setting.TowerInfomationWindow.Infomation.clone.set(string.Format(Localization.Get("TowerBoss"), Setting.DummyUser.Data[key].text.name)).set(panel.transform));
			}
			UIPanel clip = mLayout.setClip(mLayout.setPanel(Setting.TowerInfomationWindow.Clip.clone.set(new mScale(1f, 1f, 1f)).set(panel.transform)), Setting.TowerInfomationWindow.Clip);
			background = mLayout.setTexture(Setting.TowerInfomationWindow.Background.clone.set(clip.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand)));
			// Called before contents is used by the fade and the character image below.
			setContentsPanel();
			contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE), EffectController.EffectOption.Manual);
			if (Setting.DummyUser.Data.ContainsKey(key))
			{
				// The image shows the leader of a CharaData built from the dummy user's stored
				// data.
				chara2DImage = Charactor2DImage.Initialize(0, new CharaData(Setting.DummyUser.Data[key].data).leader, Charactor2DImage.Mode.Single, contents.transform, new Vector3(400f, 540f, 0f));
				chara2DImage.transform.localScale = Setting.TowerInfomationWindow.CharaScale;
			}
			if (mode == Mode.Confimation)
			{
				// In Confimation, close sits on the left and yes, wired to setChange, sits on the
				// right; in Normal, close alone takes the large single-button slot.
				closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(this.close.image) ? "CloseIcon" : this.close.image, this.close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Two.Button01);
				yesButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(yes.image) ? "SubmitIcon" : yes.image, yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
			}
			else
			{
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
		// The detail module calls setSelect on the receiver, which forwards the chosen id under
		// functionItem.
		charaDetail = TowerDetailModule.Initialize(receiver.gameObject, "setSelect", TowerDetailModule.Mode.TowerWindow, data, contents.transform, new Vector3(400f, 540f, 0f));
		charaDetail.transform.localScale = Setting.TowerInfomationWindow.Scale;
		// Plays the prewarmed fade of contents from 0 to 255, and the coroutine waits one frame at
		// a time until the fade reports no next step.
		contentsFade.Play(controller.cachedGameObject, controller.cachedTransform, Setting.Window.AnimationTimeFade, contentsFade.clone, EffectController.TimeResource.Time);
		while (contentsFade.next)
		{
			yield return null;
		}
	}
}
