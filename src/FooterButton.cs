/*
 * Implements a footer tab button that sends its ModeData.Mode to a target handler and shows
 * selection, disabled state and a numeric badge. Initialize stores the settings and calls
 * setFrame. setFrame builds the background, icon, label, three light-effect overlays, the badge
 * and a collider, then applies setStable. setSelect and setDisable each change one flag and rerun
 * setStable, which picks the colours and the enabled state from both flags together. Because
 * setStable uses the sprites and the label, these calls must come after setFrame. clickExec calls
 * send, which calls the handler with mode and plays the click sound.
 */
using UnityEngine;

public class FooterButton : ItemModule
{
	public ModeData.Mode mode;
	protected string image;
	protected string text;
	/// <summary>
	/// Badge count; any value below 1 hides the badge.
	/// </summary>
	protected int batch;
	protected UISprite bg;
	protected UISprite fg;
	protected UILabel label;
	public GameObject batchObj;
	public UILabel batchLabel;
	protected bool isSelect;
	protected bool isDisable;


	public override void send()
	{
		if (!enabled)
			return;

		if (target == null || functionName == null)
			return;

		disableLight();

		// Unlike the back button, the message always carries mode, and a receiver is required.
		target.SendMessage(functionName, mode);
		// Initialize must be given a controller, because the click sound is taken from it.
		mResource.Audio.audioPlay(controller.sClickMain());
	}

	public override void sendLong()
	{
		if (!enabled)
			return;

		if (target == null || functionName == null)
			return;

		target.SendMessage(functionName + "_long", mode, SendMessageOptions.DontRequireReceiver);
	}

	public override void clickDown()
	{
		// The touch sprite is activated first because setFrame creates it inactive.
		touchFGSprite.cachedGameObject.SetActive(true);
		touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
	}

	public override void clickUp()
	{
	}

	public override void clickExec()
	{
		send();
	}

	public static FooterButton Initialize(int num, GameObject target, string functionName, string image, string label, ModeData.Mode mode, bool isSelect, bool isDisable, int batch, Transform transform, Vector3 position, PageController controller)
	{
		var obj = new GameObject();
		var script = obj.AddComponent<FooterButton>();
		script.controller = controller;
		script.enabled = false;
		script.mode = mode;
		script.image = image;
		script.isSelect = isSelect;
		script.isDisable = isDisable;
		script.target = target;
		script.functionName = functionName;
		script.parent = transform;
		script.position = position;
		script.secNumber = num;
		script.batch = batch;
		script.text = label;
		script.setFrame();
		return script;
	}

	/// <summary>
	/// Overload for buttons without a badge: batch -1 keeps the badge hidden.
	/// </summary>
	public static FooterButton Initialize(int num, GameObject target, string functionName, string image, string label, ModeData.Mode mode, bool isSelect, bool isDisable, Transform transform, Vector3 position, PageController controller)
	{
		return FooterButton.Initialize(num, target, functionName, image, label, mode, isSelect, isDisable, -1, transform, position, controller);
	}

	public FooterButton setSelect(bool isSelect)
	{
		this.isSelect = isSelect;
		setStable();
		return this;
	}

	public FooterButton setDisable(bool isDisable)
	{
		this.isDisable = isDisable;
		setStable();
		return this;
	}

	protected void setStable()
	{
		// Selection decides the colours: a selected button uses the selected colours whatever
		// isDisable is, and isDisable only decides whether input is enabled. An unselected,
		// disabled button uses the disabled colours. Otherwise the design's own colours apply.
		if (isSelect)
		{
			if (isDisable)
			{
				enabled = false;
				label.color = fg.color = Setting.Footer.Button.SelectedFGColor;
			}
			else
			{
				enabled = true;
				label.color = fg.color = Setting.Footer.Button.SelectedFGColor;
			}
			bg.color = Setting.Footer.Button.SelectedBGColor;
		}
		else if (isDisable)
		{
			enabled = false;
			label.color = fg.color = Setting.Footer.Button.DisabledFGColor;
			bg.color = Setting.Footer.Button.DisabledBGColor;
		}
		else
		{
			enabled = true;
			label.color = fg.color = Setting.Footer.Button.Design.labelDesign.color;
			bg.color = Setting.Footer.Button.Design.buttonDesign.color;
		}
	}

	public void setBatch(int batch)
	{
		// Without a badge object the call changes nothing, not even the stored count.
		if (batchObj == null)
			return;

		this.batch = batch;
		// Only positive counts are shown: 3 shows "3", while 0 or -1 hides the badge.
		if (this.batch > 0)
		{
			batchLabel.text = string.Empty + this.batch;
			batchObj.SetActive(true);
		}
		else
			batchObj.SetActive(false);
	}

	protected override void setFrame()
	{
		var fObj = mLayout.setObject(gameObject, Setting.Footer.Button.Design.design.clone.set(parent).add(position));
		setNameNumber();
		bg = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(Setting.Footer.Button.Design.buttonDesign.clone.set(fObj.transform).set(isSelect ? Setting.Footer.Button.SelectedBGColor : Setting.Footer.Button.Design.buttonDesign.color)));
		fg = mLayout.setSprite(Setting.Footer.Button.Design.labelDesign.clone.set(image).set(fObj.transform).set(isSelect ? Setting.Footer.Button.SelectedFGColor : Setting.Footer.Button.Design.labelDesign.color));
		label = mLayout.setLabelWidth(Setting.Footer.Button.Label, mLayout.setLabel(Setting.Footer.Button.Label.clone.set(fObj.transform).set(text).set(isSelect ? Setting.Footer.Button.SelectedFGColor : Setting.Footer.Button.Design.labelDesign.color)));

		effectFGSprite = mLayout.setSprite(Setting.Footer.Button.Touch.clone.set(transform).set(false));
		appearFGSprite = mLayout.setSprite(Setting.Footer.Button.Touch.clone.set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
		touchFGSprite = mLayout.setSprite(Setting.Footer.Button.Touch.clone.set(transform).set(false));
		effectFGSprite.depth ++;
		appearFGSprite.depth ++;
		touchFGSprite.depth += 2;

		// The footer flash grows to three times its starting size, larger than the back button's
		// 1.5.
		effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, label + "LightEffectFG",
		                                           new Flash(
		                                                     effectFGSprite,
		                                                     Setting.Common.Effect.TouchEffectMax,
		                                                     0,
		                                                     effectFGSprite.transform.localScale,
		                                                     effectFGSprite.transform.localScale * 3f,
		                                                     Setting.Common.Effect.LightEffectTime,
		                                                     mTransform.EASETYPE.QUART_OUT));
		appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, label + "LightEffectAppear",
		                                              new Lighting(
		                                                           appearFGSprite,
		                                                           Setting.Common.Effect.LightEffectSize,
		                                                           Setting.Common.Effect.LightEffectOnTime,
		                                                           Setting.Common.Effect.LightEffectOffTime,
		                                                           mTransform.EASETYPE.QUART_OUT));
		touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, label + "LightEffectTouch",
		                                                new TouchAppear(
		                                                                touchFGSprite,
		                                                                0,
		                                                                Setting.Common.Effect.TouchEffectMax,
		                                                                Setting.Common.Effect.TouchEffectEnd,
		                                                                Setting.Common.Effect.LightEffectOnTime,
		                                                                Setting.Common.Effect.LightEffectOffTime,
		                                                                mTransform.EASETYPE.QUINT_OUT));
		// The touch overlay stays invisible until clickDown plays it.
		touchFGSprite.drawRegion = TouchAppear.Start;
		touchFGSprite.alpha = 0f;

		batchObj = mLayout.setObject(Setting.Footer.Button.Batch.Design.design.clone.set(transform));
		mLayout.setSprite(Setting.Footer.Button.Batch.Design.buttonDesign.clone.set(batchObj.transform));
		// The badge label is created with the starting count and then hidden below if that count
		// is less than 1.
		batchLabel = mLayout.setLabel(Setting.Footer.Button.Batch.Design.labelDesign.clone.set(string.Empty + batch).set(batchObj.transform));

		if (batch < 1)
			batchObj.SetActive(false);

		// The collider takes the button design's scale, and its size is registered under the Menu
		// keyboard group when a manager exists.
		col = mLayout.AddWidgetCollider(gameObject, Setting.Footer.Button.Design.buttonDesign.scale);

		if (mResource.MainKeyManager != null)
			mResource.MainKeyManager.set(KeyboardManager.Group.Menu, gameObject, col.size);

		// setStable below then sets the final enabled state from isSelect and isDisable together.
		if (!isSelect)
			enabled = true;
		setStable();
	}

}
