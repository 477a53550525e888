/*
 * Shows the experience and money from the last battle, read from mResource.Game.battle, and counts
 * each from its maximum to the amount actually kept. setWindow writes maxExp and maxMoney into the
 * labels and prewarms two Count effects. setShow plays both at once and steps them by hand each
 * frame until both finish. Closing passes close.functionID through GameExpWindowReceiver.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class GameExpWindow : Window {
	
	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//ウィンドウオープン時に指定
	public string title;
	public mButton close;

	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/

	//基本ラベル
	public UILabel expLabel;
	public UILabel pointLabel;
	//ボタン
	public GenericButton closeButton;

	/// <summary>
	/// Prewarmed blank in setWindow; setShow supplies the label, start and end of each count.
	/// </summary>
	public EffectController<Count> countExp;
	public EffectController<Count> countPoint;

	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/
	

	public GameExpWindow(GameObject target,string functionName,string title,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.close = close;
	}


	public GameExpWindow set(GameObject target,string functionName,string title,mButton close)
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
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<GameExpWindowReceiver>() as WindowReceiver);
	}
	
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}

    public override void setWindow(UIPanel panel)
    {
        if(this.receiver==null) return;
        //基本信息
        this.functionValue = this.close.functionID;
        ((GameExpWindowReceiver)this.receiver).init(this);

        this.setFrame(this.title,Setting.GameExpWindow.Height,this.close.functionID,panel);

		//説明
		mLayout.setLabel(Setting.GameExpWindow.Label.clone.set(Localization.Get("EarnBonusGameExplain")).set(this.panel.transform));

		// The labels start at maxExp and maxMoney, the same values setShow uses as the count
		// starts.
		this.expLabel = mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start,Setting.ColorSet.Blue.f.End,mLayout.setLabel(Setting.GameExpWindow.Exp.Label.clone.set(""+mResource.Game.battle.maxExp).set(this.panel.transform)));

		mLayout.setLabel(Setting.GameExpWindow.Exp.Subject.clone.set(Localization.Get("EarnExp")).set(this.panel.transform));

		//絆ポイントアイコン
		mLayout.setSprite(Setting.GameExpWindow.Money.Icon.clone.set(this.panel.transform));

		//絆ポイント数字
		this.pointLabel = mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start,Setting.ColorSet.Yellow.e.End,mLayout.setLabel(Setting.GameExpWindow.Money.Label.clone.set(""+mResource.Game.battle.maxMoney).set(this.panel.transform)));
		//決定
		this.closeButton = GenericButton.Initialize(0,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"MinusIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Setting.Window.One.Button01);

		this.countExp = EffectController<Count>.Prewarm(this.controller.gameObject,"CountExpWindow",new Count(),EffectController.EffectOption.Manual);
		this.countPoint = EffectController<Count>.Prewarm(this.controller.gameObject,"CountPointWindow",new Count(),EffectController.EffectOption.Manual);
	}
	
	public override IEnumerator setShow()
	{		
		// Experience runs from maxExp to maxExp, so it stays put, unless the result is LOSE; then
		// the end is getLowExp(exp, partyPoint, maxExp) times LoseExpAdjust, cast to int, so a
		// product of 22.5 ends as 22.
		this.countExp.Play(this.controller.cachedGameObject,this.controller.cachedTransform,(long)Setting.GameExpWindow.AnimationTime,this.countExp.clone.set(this.expLabel,mResource.Game.battle.maxExp,mResource.Game.battle.result!=GameData.GameResult.LOSE?mResource.Game.battle.maxExp:(int)(mParams.getLowExp(mResource.Game.me.exp,mResource.Game.me.partyPoint,mResource.Game.battle.maxExp)*Setting.Game.LoseExpAdjust),mTransform.EASETYPE.NONE),EffectController.TimeResource.Time);
		// Money stays at maxMoney only on WIN; any other result counts it down to 0, for example
		// from 300 to 0.
		this.countPoint.Play(this.controller.cachedGameObject,this.controller.cachedTransform,(long)Setting.GameExpWindow.AnimationTime,this.countPoint.clone.set(this.pointLabel,mResource.Game.battle.maxMoney,mResource.Game.battle.result==GameData.GameResult.WIN?mResource.Game.battle.maxMoney:0,mTransform.EASETYPE.NONE),EffectController.TimeResource.Time);
		
		// Runs until both counts are done; c() is called on each every frame, including one that
		// has already finished while the other still runs.
		while(this.countPoint.chk()||this.countExp.chk())
		{
			this.countExp.c();
			this.countPoint.c();
			yield return null;
		}
		
	}

	public override void setEnd()
	{
	}
	
}
