/*
 * Shows a scrollable list of entries from Setting.Advertise.Get() under an explanation, with a
 * close button. setWindow builds the frame, explanation, two divider lines, the list module and a
 * prewarmed fade. setShow fills the list once, shows it and fades the contents in. Picking an
 * entry calls EventWindowReceiver.setEvent, which passes the entry's mode string on with
 * functionName.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class EventWindow : Window {

	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//アセットロードを使用する場合
	public bool isLoadUse=false;

	protected int purchaseCount;

	//ウィンドウオープン時に指定
	public string title;
	public string explain;
	/// <summary>
	/// Set to true once the first fade finishes; nothing in this class clears it, so later setShow
	/// calls stop right after their one-frame wait.
	/// </summary>
	public bool isShowed;
	public mButton close;

	/// <summary>
	/// Filled in setWindow and added to the list in setShow only while the list is still empty.
	/// </summary>
	public List<string> listData;

	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/

	//ボタン
	public GenericButton closeButton;

	public EffectController<Fade> contentsFade;
	public ScrollListModule listModule;

	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/

	public EventWindow(GameObject target,string functionName,string title,string explain,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.explain = explain;
		this.close = close;
	}

	/// <summary>
	/// Needs titleLabel and closeButton from an earlier build; it refreshes their text,
	/// reinitialises with the stored receiver and calls setContents.
	/// </summary>
	public EventWindow set(GameObject target,string functionName,string title,string explain,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.explain = explain;
		this.close = close;

		this.titleLabel.text = title;
		this.closeButton.text = close.label;


		this.reiniWindow(this.controller);

		this.setContents();

		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<EventWindowReceiver>() as WindowReceiver);
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		if(this.receiver==null) return;
		this.functionValue = this.close.functionID;
		((EventWindowReceiver)this.receiver).init(this);

		this.setFrame(this.title,Setting.EventWindow.Height,this.close.functionID,panel);

		this.setScrollColider();

		//説明
		mLayout.setLabel(Setting.EventWindow.Label.clone.set(this.explain).set(panel.transform));

		this.setContentsPanel();
		this.contents.alpha = 1f;

		mLayout.setSprite(Setting.EventWindow.Line.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		// The second line sits at UpLinePosition; the first keeps the position from
		// Setting.EventWindow.Line.
		mLayout.setSprite(Setting.EventWindow.Line.clone.set(panel.transform).set(Setting.EventWindow.UpLinePosition).set(UIBasicSprite.Type.Tiled));

		this.listData = Setting.Advertise.Get();

		// Entries call the receiver's setEvent; the list is parented to contents and stays empty
		// until setShow adds listData.
		this.listModule = ScrollListModule.Initialize("EventWindow",ScrollListModule.Type.EventList,this.receiver.gameObject,"setEvent",Setting.EventWindow.View,this.contents.transform,new Vector3(400f,640f,0f),this.controller,true);
		this.listModule.transform.localScale = Setting.EventWindow.Scale;

		this.contentsFade = EffectController<Fade>.Prewarm(this.controller.gameObject,"ContentsFade",new Fade(this.contents,0,255,mTransform.EASETYPE.NONE),EffectController.EffectOption.Manual);

		this.closeButton = GenericButton.Initialize(1,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"CloseIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,panel.transform,this.buttonPos+Setting.Window.One.Button01);
	}

	public override IEnumerator setShow()
	{
		// Waits one frame before any other step.
		yield return null;

		if(this.isShowed) yield break;

		// Adds listData only to an empty list, so the entries are not added twice.
		if(this.listModule.Count<1)
		{
			this.listModule.add(this.listData);
		}

		this.listModule.setShow(true);

		this.contentsFade.Play(this.controller.cachedGameObject,this.controller.cachedTransform,(long)Setting.Window.AnimationTimeFade,this.contentsFade.clone,EffectController.TimeResource.Time);

		// Waits frame by frame while the fade reports next; isShowed is set only after the fade
		// ends.
		while(this.contentsFade.next)
		{
			yield return null;
		}

		this.isShowed = true;
	}

}
