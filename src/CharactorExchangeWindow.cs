/*
 * Shows a dialog with two equipment detail panels, one per EquipmentData, with arrows and labels
 * marking the exchange before and after. The constructor or @set overload chosen fixes the mode:
 * the one taking an ok button selects Edit, which adds an OK button, and the other selects Normal,
 * with only a close button. setWindow builds the frame, arrows, labels and buttons; setShow then
 * creates the detail panels and fades the contents in. The receiver turns button presses and panel
 * events into calls on the target. It uses functionName for buttons and detailFunction or
 * fusionFunction for panel events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharactorExchangeWindow : Window {
	public enum Mode {
		Edit,
		Normal
		}
	public bool isLoadUse;
	public Mode mode;
	public string title;
	public EquipmentData sourceData;
	public EquipmentData targetData;
	public mButton ok;
	public mButton close;
	public UIInput label;
	public GenericButton closeButton;
	public GenericButton okButton;
    public CharactorDetailModule sourceDetail;
    public CharactorDetailModule targetDetail;
	public EffectController<Fade> contentsFade;
	public string detailFunction;
	public string fusionFunction;
	/// <summary>
	/// In Normal mode ok stays null, so setWindow builds no OK button.
	/// </summary>
	public CharactorExchangeWindow (GameObject target, string functionName, string detailFunction, string fusionFunction, string title, EquipmentData sourceData, EquipmentData targetData, mButton close) {
		this.target = target;
		this.fusionFunction = fusionFunction;
		this.title = title;
		this.detailFunction = detailFunction;
		this.functionName = functionName;
		mode = Mode.Normal;
		this.sourceData = sourceData;
		this.targetData = targetData;
        this.close = close;
	}
	/// <summary>
	/// Same fields as the Normal constructor, plus the ok button and Edit mode.
	/// </summary>
	public CharactorExchangeWindow (GameObject target, string functionName, string detailFunction, string fusionFunction, string title, EquipmentData sourceData, EquipmentData targetData, mButton ok, mButton close) {
		this.target = target;
		this.fusionFunction = fusionFunction;
		this.title = title;
		this.detailFunction = detailFunction;
		this.functionName = functionName;
		mode = Mode.Edit;
		this.sourceData = sourceData;
		this.targetData = targetData;
		this.ok = ok;
        this.close = close;
    }
	public CharactorExchangeWindow @set (GameObject target, string functionName, string detailFunction, string fusionFunction, string title, EquipmentData sourceData, EquipmentData targetData, mButton close) {
		this.target = target;
		this.fusionFunction = fusionFunction;
		this.title = title;
		this.detailFunction = detailFunction;
		this.functionName = functionName;
		mode = Mode.Normal;
		this.sourceData = sourceData;
		this.targetData = targetData;
        this.close = close;
		titleLabel.text = this.title;
        closeButton.text = close.label;
		// reiniWindow ignores its argument and reuses this.controller and the existing receiver,
		// so no new receiver object is made.
		reiniWindow(controller);
		return this;
	}
	public CharactorExchangeWindow @set (GameObject target, string functionName, string detailFunction, string fusionFunction, string title, EquipmentData sourceData, EquipmentData targetData, mButton ok, mButton close) {
		this.target = target;
		this.fusionFunction = fusionFunction;
		this.title = title;
		this.detailFunction = detailFunction;
		this.functionName = functionName;
		mode = Mode.Edit;
		this.sourceData = sourceData;
		this.targetData = targetData;
		this.ok = ok;
        this.close = close;
		titleLabel.text = this.title;
        closeButton.text = close.label;
        // okButton exists only if the window was last built in Edit mode, and it is relabelled
        // before reiniWindow runs.
        okButton.text = ok.label;
		reiniWindow(controller);
		return this;
	}
	public override void iniWindow(WindowController controller) {
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<CharactorExchangeWindowReceiver>());
	}
	public override void reiniWindow(WindowController controller) {
		base.iniWindow(target, functionName, this.controller, receiver);
	}
	public override void setWindow(UIPanel panel) {
		if ( receiver == null ) {
			return;
		}
		functionValue = close.functionID;
		((CharactorExchangeWindowReceiver)receiver).init(this);
		// The frame title is empty here; the title reaches the screen only through titleLabel in
		// the @set overloads.
		setFrame(string.Empty, Setting.CharactorExchangeWindow.Height, close.functionID, panel);
		setContentsPanel();
		// The fade takes the contents from 0 to 255 and is started only by setShow.
		contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255), new EffectController.EffectOption[]{EffectController.EffectOption.Manual});
		// UP
		mLayout.setSpriteAttribute(mLayout.SpriteType.None, UIBasicSprite.Flip.Vertically,
		                        mLayout.setSprite(Setting.CharactorDetail.Exchange.Arrow.Up.clone.set(contents.transform))
		                        );
		// DOWN
		mLayout.setSpriteAttribute(mLayout.SpriteType.None, UIBasicSprite.Flip.Vertically,
		                        mLayout.setSprite(Setting.CharactorDetail.Exchange.Arrow.Down.clone.set(contents.transform))
		                        );
		
		// The top label shows the localized ExchangeAfter text and the bottom one shows
		// ExchangeBefore.
		mLayout.setLabel(Setting.CharactorDetail.Exchange.Arrow.UpText.clone.set(Localization.Get("ExchangeAfter")).set(contents.transform));
		mLayout.setLabel(Setting.CharactorDetail.Exchange.Arrow.DownText.clone.set(Localization.Get("ExchangeBefore")).set(contents.transform));

		// The button calls the receiver's setClose by name; a null or empty image falls back to
		// CloseIcon.
		closeButton = GenericButton.Initialize(1, receiver.gameObject,
										 "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon": close.image, close.label,
                       null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform,
                       buttonPos + Setting.Window.Two.Button01);
		// Only Edit mode gets the OK button, wired to setOK with SubmitIcon as the fallback image.
		if (mode == Mode.Edit) {
			okButton = GenericButton.Initialize(2, receiver.gameObject,
											 "setOK", string.IsNullOrEmpty(ok.image) ? "SubmitIcon": ok.image, ok.label,
	                      null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform,
	                      buttonPos + Setting.Window.Two.Button02);
		}
	}
    public override IEnumerator setShow() {
        // The detail panels are made in setShow, not setWindow, so every show creates two new
        // ones: source at y 455 and target at y 740. Both report to setDetail and setFusion on the
        // receiver.
        sourceDetail = CharactorDetailModule.Initialize(receiver.gameObject, "setDetail", "setFusion", CharactorDetailModule.Mode.CharactorExchange, sourceData,
                                                        contents.transform, new Vector3(400, 455, 0));
        targetDetail = CharactorDetailModule.Initialize(receiver.gameObject, "setDetail", "setFusion", CharactorDetailModule.Mode.CharactorExchange, targetData,
                                                        contents.transform, new Vector3(400, 740, 0));

    
    	// The coroutine ends only once the fade reports no further steps.
    	contentsFade.Play(controller.cachedGameObject, controller.cachedTransform, Setting.Window.AnimationTimeFade,
    	                          contentsFade.clone, EffectController.TimeResource.Time);
    	while(contentsFade.next) {yield return null;}
    }
}
public class CharactorExchangeWindowReceiver : WindowReceiver {
	CharactorExchangeWindow window;
    public void init (CharactorExchangeWindow window) { this.window = window; }
	/// <summary>
	/// setOK and setClose report the pressed button's function ID under functionName.
	/// </summary>
	public void setOK() {
		set(functionName, window.ok.functionID);
	}
	public void setClose () {
		set(functionName, window.close.functionID);
	}
    /// <summary>
    /// Panel events pass their data string on unchanged, under the panel's own function name rather
    /// than functionName.
    /// </summary>
    public void setDetail (string data) {
		set(window.detailFunction,data);
	}
	public void setFusion(string data) {
		set(window.fusionFunction,data);
	}
}
