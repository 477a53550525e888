/*
 * Shows a titled window with an explanation and a scrolling list of item ids. Each picked id goes
 * to itemFunction and the close functionID goes to functionName, both on the same target, through
 * an ItemListWindowReceiver. setWindow builds the frame, labels, divider lines, a prewarmed
 * content fade and the close button. setShow then fills the list from list and fades it in. set
 * swaps the target, callbacks, list and texts on a window that is already built, then refreshes
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Setting;

public class ItemListWindow : Window
{
	protected int purchaseCount;
	
	public string title;
	public string explain;
	public mButton close;
	public GenericButton closeButton;
	
	public EffectController<Fade> contentsFade;
	public ScrollListModule listModule;
	/// <summary>
	/// This is the separate callback name for list picks, so the target can handle item choices
	/// apart from closing.
	/// </summary>
	public string itemFunction;
	public List<string> list;
	
	public bool isLoadUse = true;
	
	public ItemListWindow(GameObject target, string functionName, string itemFunction, string title, string explain, List<string> list, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.itemFunction = itemFunction;
		this.list = list;

		this.title = title;
		this.explain = explain;
		this.close = close;
	}

	public override void initData()
	{
		base.initData("GetMoneyList", false);
	}
	
	public ItemListWindow set(GameObject target, string functionName, string itemFunction, string title, string explain, List<string> list, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.itemFunction = itemFunction;
		this.list = list;

		this.title = title;
		this.explain = explain;
		this.close = close;
		titleLabel.text = title;
		closeButton.text = close.label;
		reiniWindow(controller);
		setContents();
		return this;
	}
	
	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, (new GameObject()).AddComponent<ItemListWindowReceiver>());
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

		// close.functionID is the default result. The receiver is bound before the close button,
		// because its setClose reads window.close.
		functionValue = close.functionID;
		(receiver as ItemListWindowReceiver).init(this);

		setFrame(title, Setting.ItemListWindow.Height, close.functionID, panel);
		
		setScrollColider();
		
		mLayout.setLabel(Setting.ItemListWindow.Label.clone.set(explain).set(panel.transform));
		
		setContentsPanel();
		
		// ライン
		mLayout.setSprite(Setting.ItemListWindow.Line.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		// This second divider is placed at UpLinePosition, while the first keeps the Line preset's
		// own position.
		mLayout.setSprite(Setting.ItemListWindow.Line.clone.set(panel.transform).set(Setting.ItemListWindow.UpLinePosition).set(UIBasicSprite.Type.Tiled));

		// コンテンツ作成
		
		contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE), new EffectController.EffectOption[]{EffectController.EffectOption.Manual});
		
		// ボタン作成
		
		closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image,
		                                       close.label, null, GenericButton.Mode.BigMenuWindow, ColorSet.Red.c,
		                                       false, panel.transform, buttonPos + Setting.Window.One.Button01);
	}
	
	public override IEnumerator setShow()
	{
		// The module sits under contents at (400, 640) and sends picks to the receiver's setItem,
		// which forwards them to itemFunction.
		listModule = ScrollListModule.Initialize("ItemListWindow", ScrollListModule.Type.ItemListWindow, receiver.gameObject, "setItem", Setting.ItemListWindow.View, contents.transform, new Vector3(400, 640, 0), controller, false);
		// The list is added on the frame after the module is created, not in the same frame.
		yield return null; 
		listModule.add(list);
		// アイテム追加

		listModule.transform.localScale = Setting.ItemListWindow.Scale;
		// The module is shown before the fade starts, so the contents fade covers it.
		listModule.setShow(true);
		contentsFade.Play(controller.cachedGameObject, controller.cachedTransform, Setting.Window.AnimationTimeFade, contentsFade.clone);

		while (contentsFade.next) yield return null;
		// The contents end fully opaque, whatever alpha the fade stopped at.
		contents.alpha = 1;
	}
}
