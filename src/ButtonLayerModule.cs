/*
 * Builds a page's overlay button layer: in portrait a screenshot-share button, in landscape a
 * button that toggles touch mode. Initialize creates the host object and calls setFrame, which
 * wires each button's click by method name to setSS or setTouch. setSS guards on the controller's
 * isShare flag, plays a click and hands setSSprocess to mResource.Thread.main, which captures the
 * screen and opens the share window. setTouch flips the TouchMode setting, persists it, and keeps
 * controlButton's icon and the key manager in step with it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class ButtonLayerModule : mObject {
	protected PageController controller;

	protected UIPanel panel;
	protected UITexture background;
	protected Camera backgroundCamera;
	protected UISprite controlButton;

	public static ButtonLayerModule Initialize(PageController controller) {
		GameObject g = new GameObject();
		ButtonLayerModule result = g.AddComponent<ButtonLayerModule>();
		// controller must be set before setFrame runs, because setFrame reads
		// controller.transform.
		result.controller = controller;

		result.setFrame();
		return result;
	}

	protected virtual void setFrame() {
		panel = mLayout.setPanel(gameObject, Setting.ButtonLayer.Design.clone.set(controller.transform));
		if ( ! mResource.Instance.scene.isLandscape ) {
			// In smart path portrait mode only the panel is built and no button is added.
			if ( mResource.Instance.scene.isSmartPath ) return;

			mLayout.setButton(mButton.clone(
					Setting.ButtonLayer.SSButton,
					Setting.ButtonLayer.SSButton.design.clone.set(transform),
					Setting.ButtonLayer.SSButton.buttonDesign.clone.set(UIBasicSprite.Type.Sliced),
					Setting.ButtonLayer.SSButton.labelDesign.clone)
				.set(new EventDelegate(this, "setSS"))
				.set(Setting.Flag.Control.Enable), true);
		}
		else {
			UIButton button = mLayout.setButton(mButton.clone(
					Setting.ButtonLayer.TouchButton,
					Setting.ButtonLayer.TouchButton.design.clone.set(transform),
					Setting.ButtonLayer.TouchButton.buttonDesign.clone.set(UIBasicSprite.Type.Sliced),
					Setting.ButtonLayer.TouchButton.labelDesign.clone)
				.set(new EventDelegate(this, "setTouch"))
				.set(Setting.Flag.Control.Enable), true);

			button.GetComponent<BoxCollider>().center = new Vector3(0, 0, -5);

			// The icon sprite is found among the children of the button's parent by matching the
			// label design's name, and the first match wins. If nothing matches, controlButton
			// stays null, and setTouch checks for that before using it.
			foreach (UISprite uiSprite in button.transform.parent.gameObject.GetComponentsInChildren<UISprite>()) {
				if ( uiSprite.name == Setting.ButtonLayer.TouchButton.labelDesign.name ) {
					controlButton = uiSprite;
					break;
				}
			}

			mLayout.setPanel(button.transform.parent.gameObject, 82);

			// When TouchMode is already on, the button starts with the controller icon.
			if ( mResource.Mode.setting.TouchMode ) controlButton.spriteName = Setting.ButtonLayer.ControllerIcon;
		}
	}

	public void setSS() {
		// isShare is set below and never cleared here, so later taps are ignored until something
		// else resets it.
		if ( controller.isShare ) return;
		if ( mResource.Instance.scene.DemoMode ) return;
		if ( mResource.Instance.scene.isSmartPath ) return;

		controller.isShare = true;
		mResource.Audio.audioPlay(controller.sClick());

		mResource.Thread.main = setSSprocess();
	}
	public IEnumerator setSSprocess() {
		// The coroutine yields two frames before the capture and two after, so the capture has
		// time to complete before ShareWindow receives its file name.
		yield return null;
		yield return null;

		// The file name is the current local time to the second plus .png, so two captures in the
		// same second share a name.
		string image = DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
		Application.CaptureScreenshot(image);
		yield return null;
		yield return null;
		WindowController.Init(controller, "SSShareWindow", new ShareWindow(controller.cachedGameObject, "setSSFinish", Localization.Get("CaptureShare"), Localization.Get("CaptureShareExplain"), Localization.Get("ShareCaptureTextValue"), image, new mButton("share", Localization.Get("SHARE")), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
	}

	public void setTouch() {
		mResource.Audio.audioPlay(controller.sClick());

		// Each branch flips TouchMode, stores 0 or 1 under the hashed key, swaps the icon and
		// saves the prefs. Turning touch mode on calls off(true) on the key manager, and turning
		// it off calls on().
		if ( mResource.Mode.setting.TouchMode ) {
			mResource.Mode.setting.TouchMode = false;
			PlayerPrefs.SetInt(mUtil.sha256("SettingTouchMode"), 0);

			if ( controlButton != null )
				controlButton.spriteName = Setting.ButtonLayer.TouchButton.labelDesign.name;
			
			PlayerPrefs.Save();

			if ( mResource.MainKeyManager != null )
				mResource.MainKeyManager.on();
		}
		else {
			mResource.Mode.setting.TouchMode = true;
			PlayerPrefs.SetInt(mUtil.sha256("SettingTouchMode"), 1);

			if ( controlButton != null )
				controlButton.spriteName = Setting.ButtonLayer.ControllerIcon;

			PlayerPrefs.Save();

			if ( mResource.MainKeyManager != null )
				mResource.MainKeyManager.off(true);
		}
	}
}
