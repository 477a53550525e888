/*
 * Shows one quest from Setting.ColQuest.Data, found by the string key in data. The window has the
 * quest name as title, a banner image, the quest text, the win count val with a progress bar, and
 * a bonus button when the quest has bonuses. Normal mode has only a close button, while
 * Confimation adds a yes button. setWindow builds everything and wires a new
 * ColQuestInfomationWindowReceiver. setShow only runs the contents fade. The set overloads patch a
 * window that is already built and call reiniWindow so the same receiver stays in use.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ColQuestInfomationWindow : Window
{
	public bool isLoadUse;
	public string functionItem;
	public enum Mode { Normal, Confimation }
	public Mode mode;
	public bool disable;
	/// <summary>
	/// Key into Setting.ColQuest.Data. setWindow indexes that dictionary directly, so a missing key
	/// throws KeyNotFoundException.
	/// </summary>
	public string data;
	/// <summary>
	/// Win count, shown as text and used as the numerator of the progress bar.
	/// </summary>
	public int val;
	public mButton yes, close;
	public UILabel infomation;
	public UIInput label;
	public GenericButton closeButton, yesButton;
	public UITexture background;
    public TowerDetailModule charaDetail;
    public Charactor2DImage chara2DImage;
	public EffectController<Fade> contentsFade;

	/// <summary>
	/// Normal-mode constructor: only a close button.
	/// </summary>
	public ColQuestInfomationWindow(GameObject target, string functionName, string functionItem, string data, int val, bool disable, mButton close)
	{
	    this.target = target;
	    this.val = val;
	    this.functionName = functionName;
	    this.functionItem = functionItem;
	    this.disable = disable;
	    this.mode = Mode.Normal;
	    this.data = data;
	    this.close = close;
	}

	/// <summary>
	/// Confimation-mode constructor: yes drives the green button.
	/// </summary>
	public ColQuestInfomationWindow(GameObject target, string functionName, string functionItem, string data, int val, bool disable, mButton yes, mButton close)
	{
        this.target = target;
        this.functionName = functionName;
        this.val = val;
        this.functionItem = functionItem;
        this.disable = disable;
        this.mode = Mode.Confimation;
        this.data = data;
        this.yes = yes;
        this.close = close;
	}

	/// <summary>
	/// Refreshes a window that is already built; closeButton must exist from an earlier setWindow.
	/// </summary>
	public ColQuestInfomationWindow set(GameObject target, string functionName, string functionItem, string data, int val, bool disable, mButton close)
	{
        this.target = target;
        this.functionName = functionName;
        this.val = val;
        this.functionItem = functionItem;
        this.disable = disable;
        this.mode = Mode.Normal;
        this.data = data;
        this.close = close;
        this.titleLabel.text = Setting.Ability.Data[this.data].text.name;
        this.infomation.text = Setting.Ability.Data[this.data].text.text;
        closeButton.text = close.label;
        reiniWindow(controller);
        return this;
	}

	public ColQuestInfomationWindow set(GameObject target, string functionName, string functionItem, string data, int val, bool disable, mButton yes, mButton close)
	{
        this.target = target;
        this.functionName = functionName;
        this.val = val;
        this.functionItem = functionItem;
        this.disable = disable;
        this.mode = Mode.Confimation;
        this.data = data;
        this.yes = yes;
        this.close = close;
        this.titleLabel.text = Setting.Ability.Data[this.data].text.name;
        this.infomation.text = Setting.Ability.Data[this.data].text.text;
        this.closeButton.text = close.label;
        // yesButton is created only in Confimation mode, so it is null-checked here.
        if (this.yesButton != null) this.yesButton.text = yes.label;
        reiniWindow(controller);
        return this;
	}

	public override void iniWindow (WindowController controller)
	{
		// First-time setup with a newly created receiver GameObject.
		base.iniWindow (target, functionName, controller, new GameObject ().AddComponent<ColQuestInfomationWindowReceiver>());
	}

	public override void reiniWindow (WindowController controller)
	{
		// Ignores its parameter and reuses this.controller and the existing receiver.
		base.iniWindow (target, functionName, this.controller, receiver);
	}

	public override void setWindow (UIPanel panel)
	{
        // Without a receiver nothing can be wired, so the build is skipped.
        if (receiver == null) return;
        functionValue = close.functionID;
        ((ColQuestInfomationWindowReceiver)receiver).init(this);
        
		setFrame (Setting.ColQuest.Data[data].getName(), Setting.ColQuestInfomationWindow.Height, close.functionID, panel);
		// Reuses the TowerInfomationWindow label layout for a fixed localized caption.
		mLayout.setLabel (Setting.TowerInfomationWindow.Infomation.clone.set (Localization.Get ("OntheColQuest")).set(panel.transform));
        // A clip panel at full scale. The background texture below is parented to it, so the image
        // is drawn inside that panel.
        UIPanel clip = mLayout.setClip(mLayout.setPanel(Setting.ColQuestInfomationWindow.Clip.clone.set(new mScale(1f, 1f, 1f)).set(panel.transform)), Setting.ColQuestInfomationWindow.Clip);
		background = mLayout.setTexture(Setting.ColQuestInfomationWindow.Background.clone.set(clip.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.ColosseumLand)));


		setContentsPanel ();
		// Quest section: a tiled background, a localized heading and the quest's own text.
		mLayout.setSpriteAttribute (mLayout.SpriteType.TileTileTile, mLayout.setSprite (Setting.ColQuestInfomationWindow.QuestData.Background.clone.set (contents.transform)));
        mLayout.setLabel(Setting.ColQuestInfomationWindow.QuestData.Subject.clone.set (Localization.Get ("ColQuestSub")).set (contents.transform));
        mLayout.setLabel(Setting.ColQuestInfomationWindow.QuestData.Label.clone.set (Setting.ColQuest.Data[data].getText()).set (contents.transform));
        // Achievement section: a localized heading, val drawn with a blue gradient, and a
        // two-sprite bar.
        mLayout.setLabel(Setting.ColQuestInfomationWindow.AcheaveData.Subject.clone.set (Localization.Get ("QuestWin")).set (contents.transform));
		mLayout.setLabelGradiate (Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, mLayout.setLabel (Setting.ColQuestInfomationWindow.AcheaveData.Label.clone.set ("" + val).set (contents.transform)));
		mLayout.setSpriteAttribute (mLayout.SpriteType.Bar, mLayout.setSprite (Setting.ColQuestInfomationWindow.AcheaveData.BarBG.clone.set (contents.transform)));
		UISprite barFG = mLayout.setSpriteAttribute (mLayout.SpriteType.Bar, mLayout.setSprite (Setting.ColQuestInfomationWindow.AcheaveData.BarFG.clone.set (contents.transform)));
		// Copies val to a float so the division below is floating point. For val 3 and quest.count
		// 10 the x scale is 0.3, where integer division would give 0. The ratio is not clamped, so
		// val 12 of 10 gives 1.2.
		float progress = val;
		barFG.transform.localScale = new Vector3 (progress / Setting.ColQuest.Data[data].quest.count, 1f, 1f);
		// Prepared as manual and played in setShow; it takes contents from 0 to 255.
		contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE), EffectController.EffectOption.Manual);

		// Bonus button appears only for quests with at least one bonus. It targets setSelect and
		// carries data where the bottom buttons pass null.
		if (Setting.ColQuest.Data[data].quest.bonus.Count > 0)
		{
			GenericButton.Initialize (0, receiver.gameObject, "setSelect", "ItemIcon", Localization.Get ("ColQuestBonus"), data, GenericButton.Mode.MenuWindow, Setting.ColorSet.Yellow.b, false, contents.transform, new Vector3 (-225f, 190f, 0f));
		}

		// Confimation places close and yes at the two-button positions, with yes wired to
		// setChange. Normal places one big close button.
		if (mode == Mode.Confimation)
		{
			closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Two.Button01);
			yesButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(yes.image) ? "SubmitIcon" : yes.image, yes.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
		}
		else
		{
			closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
		}
	}
	
	public override IEnumerator setShow()
	{
		// Uses a fixed duration argument of 200; the coroutine then waits frame by frame until the
		// fade has no next step.
		contentsFade.Play (controller.cachedGameObject, controller.cachedTransform, 200, contentsFade.clone, EffectController.TimeResource.Time);
		while (contentsFade.next) 
		{
			yield return null;
		}
	}
}
