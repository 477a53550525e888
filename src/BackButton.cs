/*
 * Builds and runs a touchable back-style button. Initialize creates a disabled GameObject and
 * stores the target, message name, optional data and colours. setFrame then builds the panel,
 * background, flipped icon, three light-effect overlays and a collider through setButton. OnPress
 * and OnDrag drive the press feedback and the long-press timer. A release with no long press and
 * no drag ends in send, which calls functionName on target through SendMessage. setDisable
 * switches both the component and its collider, so a disabled button stops getting touches and
 * shows the disabled colours.
 */
using UnityEngine;

public class BackButton : ItemModule
{
	/// <summary>
	/// Optional argument for the handler; while it is null, send and sendLong call the handler with
	/// no parameter.
	/// </summary>
	public object data;
	protected Color color;
	protected string labelText;
	protected string image;
	public UISprite bg;
	public UISprite icon;
	public UILabel label;
	protected bool isDisable;
	public UIPanel panel;

	/// <summary>
	/// Returns an empty string while no label exists, and writes are ignored in that case.
	/// </summary>
	public string text
	{
		get
		{
			if (label != null)
				return label.text;
			else
				return string.Empty;
		}
		set
		{
			if (label != null)
				label.text = value;
		}
	}

	public override void send()
	{
		if (!enabled)
			return;

		if (target == null || functionName == null)
			return;

		// No SendMessageOptions is given here, so Unity expects target to have a receiver for
		// functionName.
		if (data == null)
			target.SendMessage(functionName);
		else
			target.SendMessage(functionName, data);
	}

	public override void sendLong()
	{
		if (!enabled)
			return;

		if (target == null || functionName == null)
			return;

		// The long-press handler name is the plain name plus "_long", e.g. onBack becomes
		// onBack_long. DontRequireReceiver lets targets leave it out without an error.
		if (data == null)
			target.SendMessage(functionName + "_long", SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}

	public override void clickDown()
	{
		// A disabled button repaints its disabled colours instead of playing the touch highlight.
		if (isDisable)
		{
			icon.color = label.color = Setting.GenericButton.DisabledFGColor;
			bg.color = Setting.GenericButton.DisabledBGColor;
		}
		else
		{
			touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
		}
	}

	public override void clickUp()
	{
		if (isDisable)
		{
			icon.color = label.color = Setting.GenericButton.DisabledFGColor;
			bg.color = Setting.GenericButton.DisabledBGColor;
		}
	}

	public override void clickExec()
	{
		send();
	}

	new void OnPress(bool isDown)
	{
		// nowPos is captured only on the first press, because posFlag is never cleared here. Every
		// later call puts the button back at that rest position before a press offset is added, so
		// repeated presses never build up movement.
		if (isDown && !posFlag)
		{
			nowPos = cachedTransform.localPosition;
			posFlag = true;
		}
		else
			cachedTransform.localPosition = nowPos;

		// The scroll panel gets the press even while this button is disabled, so the content under
		// it can still scroll.
		if (scrollPanel != null)
			scrollPanel.SendMessage("OnPress", isDown);
		if (!enabled)
			return;
		if (gestureWatcher != null)
			gestureWatcher.SendMessage("OnPress", isDown);

		mControl.touch(isDown);

		if (isDown)
		{
			isLongPress = false;
			// Schedules the long-press callback; a release or a drag before LongPressTime cancels
			// it.
			Invoke("LongPressInvoke", Setting.Main.LongPressTime);
			clickDown();
			cachedTransform.localPosition = nowPos + Setting.Page.PressedMove;
		}
		else
		{
			if (IsInvoking("LongPressInvoke"))
				CancelInvoke("LongPressInvoke");
			clickUp();
			// The tap runs only if isLongPress is still false and no drag is reported, so a scroll
			// gesture that starts on the button does not trigger it.
			if (!isLongPress && !mResource.Status.chk("OnDrag"))
				clickExec();
		}

		mControl.drag(isDown);
	}

	new void OnDrag(Vector2 delta)
	{
		mControl.drag(delta);
		// Any drag movement cancels a pending long press.
		if (IsInvoking("LongPressInvoke"))
			CancelInvoke("LongPressInvoke");
		if (scrollPanel != null)
			scrollPanel.SendMessage("OnDrag", delta);
	}

	public static BackButton Initialize(int num, GameObject target, string functionName, string image, string label, object data, Color color, bool isDisable, Transform transform, Vector3 position)
	{
		var obj = new GameObject();
		var script = obj.AddComponent<BackButton>();
		// Stays disabled while its parts are built; setFrame enables it only when isDisable is
		// false.
		script.enabled = false;
		script.data = data;
		script.isDisable = isDisable;
		script.target = target;
		script.functionName = functionName;
		script.parent = transform;
		script.position = position;
		script.secNumber = num;
		script.labelText = label;
		script.image = image;
		script.color = color;
		script.setFrame();
		return script;
	}

	/// <summary>
	/// Disabling also turns off the collider, so touches stop reaching the button, and
	/// isChangeColor false keeps its current look. Enabling always restores the normal colours.
	/// Returns this so calls can be chained.
	/// </summary>
	public BackButton setDisable(bool isDisable, bool isChangeColor = true)
	{
		if (isDisable)
		{
			enabled = false;
			if (col != null)
				col.enabled = false;
			if (isChangeColor)
			{
				if (icon != null)
					icon.color = Setting.GenericButton.DisabledFGColor;
				if (label != null)
					label.color = Setting.GenericButton.DisabledFGColor;
				bg.color = Setting.GenericButton.DisabledBGColor;
			}
		}
		else
		{
			enabled = true;
			if (col != null)
				col.enabled = true;
			if (icon != null)
				icon.color = Setting.GenericButton.NormalFGColor;
			if (label != null)
				label.color = Setting.GenericButton.NormalFGColor;
			bg.color = Setting.GenericButton.NormalBGColor;
		}

		return this;
	}

	protected override void setFrame()
	{
		setButton(Setting.BackButton.Button, Setting.BackButton.LightIcon);

		// The icon sprite is flipped horizontally and tinted for the current disabled state.
		icon = mLayout.setSpriteAttribute(mLayout.SpriteType.None, UIBasicSprite.Flip.Horizontally, mLayout.setSprite(Setting.BackButton.Icon.clone.set(transform).set(image).set(isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor)));
		if (!isDisable)
			enabled = true;
		Started = true;
	}

	public void setButton(mButton button, string lightIcon)
	{
		var panel = mLayout.setPanel(gameObject, button.design.clone.set(parent).set(position));
		// The panel depth is the negated z, truncated to an integer: z = 3 gives depth -3 and z =
		// -2.5 gives 2, so a button placed at a lower z draws above one at a higher z.
		panel.depth = - (int)position.z;
		setNameNumber();
		bg = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(button.buttonDesign.clone.set(transform).set(isDisable ? Setting.GenericButton.DisabledBGColor : Setting.GenericButton.NormalBGColor)));
		// The touch overlay uses lightIcon tinted with color and starts inactive. It gets depth
		// +2, so it sits above the two overlays at +1.
		touchFGSprite = mLayout.setSprite(button.buttonDesign.clone.set(lightIcon).set(color).set(UIBasicSprite.Type.Sliced).set(transform).set(false));
		touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, "LightEffectTouch",
		                                                new TouchAppear(
		                                                                touchFGSprite,
		                                                                0,
		                                                                Setting.Common.Effect.TouchEffectMax,
		                                                                Setting.Common.Effect.TouchEffectEnd,
		                                                                Setting.Common.Effect.LightEffectOnTime,
		                                                                Setting.Common.Effect.LightEffectOffTime,
		                                                                mTransform.EASETYPE.QUINT_OUT));
		// Starts at the TouchAppear.Start region and fully transparent, so nothing shows until
		// clickDown plays it.
		touchFGSprite.drawRegion = TouchAppear.Start;
		touchFGSprite.alpha = 0f;
		touchFGSprite.depth += 2;

		effectFGSprite = mLayout.setSprite(button.buttonDesign.clone.set(lightIcon).set(color).set(UIBasicSprite.Type.Sliced).set(transform).set(false));
		appearFGSprite = mLayout.setSprite(button.buttonDesign.clone.set(lightIcon).set(color).set(UIBasicSprite.Type.Sliced).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
		effectFGSprite.depth ++;
		appearFGSprite.depth ++;

		// The flash scales its sprite from its starting size to 1.5 times that size while fading.
		effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, "LightEffectFG",
		                                           new Flash(
		                                                     effectFGSprite,
		                                                     Setting.Common.Effect.TouchEffectMax,
		                                                     0,
		                                                     effectFGSprite.transform.localScale,
		                                                     effectFGSprite.transform.localScale * 1.5f,
		                                                     Setting.Common.Effect.LightEffectTime,
		                                                     mTransform.EASETYPE.QUART_OUT));
		appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, "LightEffectAppear",
		                                              new Lighting(
		                                                           appearFGSprite,
		                                                           Setting.Common.Effect.LightEffectSize,
		                                                           Setting.Common.Effect.LightEffectOnTime,
		                                                           Setting.Common.Effect.LightEffectOffTime,
		                                                           mTransform.EASETYPE.QUART_OUT));

		// The collider matches the button design's scale. When a keyboard manager exists, the
		// collider's size is registered with it under the SubMenu group.
		col = mLayout.AddWidgetCollider(gameObject,button.buttonDesign.scale);

		const KeyboardManager.Group GROUP = KeyboardManager.Group.SubMenu;

		if (mResource.MainKeyManager != null)
			mResource.MainKeyManager.set(GROUP, gameObject, col.size);
	}

}
