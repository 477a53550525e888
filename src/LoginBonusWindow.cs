/*
 * Shows the login bonus list in a ScrollListModule inside a dimmed contents panel, with a close
 * button. setWindow builds the frame, scroll collider and contents, creates the list with a view
 * setting that carries PriestessDuration and starts it at once, then prewarms a fade. setShow
 * shows the list and waits for the fade. set gives a built window a new title, reinitialises it
 * and calls setContents.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class LoginBonusWindow : Window {
		
	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//アセットロードを使用する場合
	public bool isLoadUse=true;

	//ウィンドウオープン時に指定
	public string title;
	public mButton close;

	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/

	//ボタン
	public GenericButton closeButton;

	public ScrollListModule viewModule;
	public EffectController<Fade> contentsFade;

	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/
	

	public LoginBonusWindow(GameObject target,string functionName,string title,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.close = close;
	}
	
	public LoginBonusWindow set(GameObject target,string functionName,string title,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.close = close;
		
		this.titleLabel.text = title;
		this.closeButton.text = close.label;


		this.reiniWindow(this.controller);
		
		this.setContents();
		
		return this;

	}
	

	public override void iniWindow(WindowController controller)
	{
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<LoginBonusWindowReceiver>() as WindowReceiver);
	}
	
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}
	
	public override void setWindow(UIPanel panel)
	{
        if(this.receiver==null) return;
		this.functionValue = this.close.functionID;
        ((LoginBonusWindowReceiver)this.receiver).init(this);

        this.setFrame(this.title,Setting.LoginBonusWindow.Height,this.close.functionID,panel);

        this.setScrollColider();

        this.setContentsPanel();

        mLayout.setHiudePanel(this.contents,0.8f);

		// The list sits at the origin of contents; its view setting is a clone of
		// LoginBonusWindow.View with mResource.Content.LoginBonusWindow.PriestessDuration set on
		// it.
		this.viewModule = ScrollListModule.Initialize("LoginBonusList",ScrollListModule.Type.LoginBonus,this.receiver.gameObject,"setNone",Window.Setting.LoginBonusWindow.View.clone.set(mResource.Content.LoginBonusWindow.PriestessDuration),this.contents.transform,new Vector3(0f,0f,0f),this.controller,false);
		// onStart runs during setWindow; the module's setShow is called later from setShow.
		this.viewModule.onStart();

        //決定
        this.closeButton = GenericButton.Initialize(0,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"MinusIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Window.Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Window.Setting.Window.One.Button01);

		// Prewarmed in manual mode and played only from setShow.
		this.contentsFade = EffectController<Fade>.Prewarm(this.controller.gameObject,"ContentsFade",new Fade(this.contents,0,255,mTransform.EASETYPE.NONE),EffectController.EffectOption.Manual);
	
	}
	

	
	public override IEnumerator setShow()
	{
		
		// The list is shown before the fade on contents starts.
		this.viewModule.setShow();

		this.contentsFade.Play(this.controller.cachedGameObject,this.controller.cachedTransform,(long)Setting.Window.AnimationTimeFade,this.contentsFade.clone,EffectController.TimeResource.Time);

		while(this.contentsFade.next)
		{
			yield return null;
		}

	}

	public override void setEnd()
	{

	}
		
}
