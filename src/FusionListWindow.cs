/*
 * Lists fusions for baseID in a scrollable FusionListModule under a localized title and
 * explanation. initData asks the base for "GetMoneyList" data. setWindow builds the frame, divider
 * lines, contents panel, fade and close button. setShow creates the list module, fades the
 * contents in and only then calls the module's setShow. Fusion and character picks come back
 * through the receiver to fusionFunction and charaFunction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class FusionListWindow : Window {

	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	protected int purchaseCount;

	//ウィンドウオープン時に指定
	public mButton close;
	public mButton baught;
	public string fusionFunction;
	public string charaFunction;
	/// <summary>
	/// Passed to FusionListModule.Initialize as the base the list is built for.
	/// </summary>
	public string baseID;

	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/

	//ボタン
	public GenericButton closeButton;

	public EffectController<Fade> contentsFade;
	public FusionListModule moneyModule;

	//アセットロードを使用する場合
	public bool isLoadUse=true;

	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/

	public FusionListWindow(GameObject parent,string Back,string Method,string CharaMethod,string Type,mButton Close)
	{
		// Type fills baseID, Method fills fusionFunction, CharaMethod fills charaFunction, and
		// Back becomes the functionName.
		this.baseID = Type;
		this.charaFunction = CharaMethod;
		this.fusionFunction = Method;
		this.target = parent;
		this.functionName = Back;
		this.close = Close;
	}

	public override void initData()
	{
		base.initData("GetMoneyList",false);
	}

	/// <summary>
	/// Writes the given title to titleLabel, while setWindow titles the frame from Localization
	/// "FusionListTitle"; it needs titleLabel and closeButton from an earlier build.
	/// </summary>
	public FusionListWindow set(GameObject target,string functionName,string fusionFunction,string charaFunction,string title,string explain,string baseID,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.close = close;
		this.baseID = baseID;
		this.charaFunction = charaFunction;
		this.fusionFunction = fusionFunction;

		this.titleLabel.text = title;
		this.closeButton.text = close.label;


		this.reiniWindow(this.controller);

		this.setContents();

		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<FusionListWindowReceiver>() as WindowReceiver);
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		// Without a receiver from iniWindow nothing is built.
		if(this.receiver==null) return;
		this.functionValue = this.close.functionID;
		((FusionListWindowReceiver)this.receiver).init(this);

		this.setFrame(Localization.Get("FusionListTitle"),Setting.FusionListWindow.Height,this.close.functionID,panel);

		this.setScrollColider();

		//説明
		mLayout.setLabel(Setting.FusionListWindow.Label.clone.set(Localization.Get("FusionListExplain")).set(panel.transform));

		this.setContentsPanel();

		mLayout.setSprite(Setting.FusionListWindow.Line.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		mLayout.setSprite(Setting.FusionListWindow.Line.clone.set(panel.transform).set(Setting.FusionListWindow.UpLinePosition).set(UIBasicSprite.Type.Tiled));

		this.contentsFade = EffectController<Fade>.Prewarm(this.controller.gameObject,"ContentsFade",new Fade(this.contents,0,255,mTransform.EASETYPE.NONE),EffectController.EffectOption.Manual);

		this.closeButton = GenericButton.Initialize(1,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"CloseIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,panel.transform,this.buttonPos+Setting.Window.One.Button01);
	}

	public override IEnumerator setShow()
	{
		// Created on each setShow, under contents, with receiver callbacks for item, character and
		// fusion picks.
		this.moneyModule = FusionListModule.Initialize(this.receiver.gameObject,"setItem","setChara","setFusion",this.baseID,Setting.FusionListWindow.View,this.contents.transform,new Vector3(400f,640f,0f),this.controller);
		this.moneyModule.transform.localScale = Setting.FusionListWindow.Scale;

		this.contentsFade.Play(this.controller.cachedGameObject,this.controller.cachedTransform,(long)Setting.Window.AnimationTimeFade,this.contentsFade.clone,EffectController.TimeResource.Time);

		while(this.contentsFade.next)
		{
			yield return null;
		}

		// The list is shown only after the fade has finished.
		this.moneyModule.setShow();
	}

}
