/*
 * Shows a titled window with an explanation and a scrolling gold list, and reports the choice back
 * through a GoldListWindowReceiver. The constructor or set stores the target, the callback name
 * and the buttons. setWindow then builds the frame, labels, divider lines, a prewarmed content
 * fade and the close button. setShow creates the list module inside the contents and fades it in.
 * List picks and the close button both report under the same functionName, so the caller tells
 * them apart by the value it receives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Setting;

public class GoldListWindow : Window
{
	protected int purchaseCount;
	
	public string title;
	public string explain;
	public mButton close;
	public mButton baught;
	public GenericButton closeButton;

	public EffectController<Fade> contentsFade;
	public GoldListModule moneyModule;
	public bool isLoadUse = true;
	
	public GoldListWindow(GameObject target, string functionName, string title, string explain, mButton close, mButton bought)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.explain = explain;
		this.close = close;
		this.baught = bought;
	}

	public override void initData()
	{
		base.initData("GetMoneyList", false);
	}
	
	public GoldListWindow set(GameObject target, string functionName, string title, string explain, mButton close, mButton bought)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.explain = explain;
		this.close = close;
		this.baught = bought;

		titleLabel.text = title;
		closeButton.text = close.label;
		// set works on a window that is already built: it updates the labels in place, then
		// re-registers target and functionName with the stored controller and receiver before the
		// contents are refreshed.
		reiniWindow(controller);
		setContents();
		return this;
	}
	
	public override void iniWindow(WindowController controller)
	{
		// Each first initialisation makes a fresh GameObject carrying the receiver, and the
		// buttons and list module later send their callbacks to it by method name.
		base.iniWindow(target, functionName, controller, (new GameObject()).AddComponent<GoldListWindowReceiver>());
	}
	
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName,  this.controller, receiver);
	}
	
	public override void setWindow(UIPanel panel)
	{
		if (receiver == null)
		{
			return;
		}
		
		// The close functionID is the default result. The receiver gets this window before any
		// button is wired to it, because setClose reads window.close.
		functionValue = close.functionID;
		(receiver as GoldListWindowReceiver).init(this);

		setFrame(title, Setting.GoldListWindow.Height, close.functionID, panel);
		
		setScrollColider();
		
		mLayout.setLabel(Setting.GoldListWindow.Label.clone.set(explain).set(panel.transform));
		
		setContentsPanel();
		
		// ライン
		mLayout.setSprite(Setting.GoldListWindow.Line.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		// This second divider is placed at UpLinePosition, while the first keeps the Line preset's
		// own position.
		mLayout.setSprite(Setting.GoldListWindow.Line.clone.set(panel.transform).set(Setting.GoldListWindow.UpLinePosition).set(UIBasicSprite.Type.Tiled));

		// コンテンツ作成

		contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE), new EffectController.EffectOption[]{EffectController.EffectOption.Manual});

		closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.BigMenuWindow, ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
	}
	
	public override IEnumerator setShow()
	{
		// The module is made here, under contents, so the fade prepared in setWindow covers it,
		// which means setWindow must have run first.
		moneyModule = GoldListModule.Initialize(receiver.gameObject, "setItem", Setting.GoldListWindow.View, contents.transform, new Vector3(400, 640, 0), controller);
		moneyModule.transform.localScale = Setting.GoldListWindow.Scale;
		contentsFade.Play(controller.cachedGameObject, controller.cachedTransform, Setting.Window.AnimationTimeFade, contentsFade.clone);
		while (contentsFade.next) yield return null;
		// The list module is shown only after the fade loop has finished.
		moneyModule.setShow();
	}
	
}
