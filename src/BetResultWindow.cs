/*
 * Shows the gold result of a bet after a battle: a title, a message, a gold icon and an amount,
 * plus one close button. iniWindow creates a BetResultWindowReceiver on a new GameObject.
 * setWindow binds that receiver back to this window and lays out the labels. setShow then plays
 * the count on a win. set reuses a window that is already built, giving it new text and a new
 * amount, and the close button calls the receiver's setClose.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class BetResultWindow : Window {

	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//ウィンドウオープン時に指定
	public string title;
	/// <summary>
	/// Supplies the close button's label, image and functionID; that functionID also becomes
	/// functionValue and the frame's close value.
	/// </summary>
	public mButton close;
	public string msg;
	/// <summary>
	/// End value of the win count; setShow passes it to mUtil.range together with the room left
	/// below mResource.User.maxGold.
	/// </summary>
	public int betGold;

	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/

	//基本ラベル
	public UILabel pointLabel;
	//ボタン
	public GenericButton closeButton;

	public UILabel msgLabel;

	public EffectController<Count> countPoint;

	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/

	public BetResultWindow(GameObject target,string functionName,string title,string msg,int betGold,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.msg = msg;
		this.betGold = betGold;
		this.close = close;
	}

	/// <summary>
	/// Writes straight to titleLabel, closeButton and msgLabel, so it needs a window whose
	/// setWindow has already run; it then reinitialises with the stored controller and receiver and
	/// calls setContents.
	/// </summary>
	public BetResultWindow set(GameObject target,string functionName,string title,string msg,int betGold,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.msg = msg;
		this.betGold = betGold;
		this.close = close;

		this.titleLabel.text = title;
		this.closeButton.text = close.label;
		this.msgLabel.text = this.msg;


		this.reiniWindow(this.controller);

		this.setContents();

		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<BetResultWindowReceiver>() as WindowReceiver);
	}

	/// <summary>
	/// Ignores its argument and passes the stored controller and receiver, so no new receiver
	/// GameObject is made, unlike iniWindow.
	/// </summary>
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		// Without a receiver from iniWindow nothing is built; the cast below and the close button
		// both need it.
		if(this.receiver==null) return;
		this.functionValue = this.close.functionID;
		((BetResultWindowReceiver)this.receiver).init(this);

		this.setFrame(this.title,Setting.BetResultWindow.Height,this.close.functionID,panel);

		//説明
		this.msgLabel = mLayout.setLabel(Setting.BetResultWindow.Label.clone.set(this.msg).set(panel.transform));

		mLayout.setSprite(Setting.BetResultWindow.Money.Icon.clone.set(panel.transform));

		// The amount reads "0" on a win, ready to count up, and "--" for any other result, where
		// setShow plays no count.
		this.pointLabel = mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start,Setting.ColorSet.Yellow.e.End,mLayout.setLabel(Setting.BetResultWindow.Money.Label.clone.set(mResource.Game.battle.result==GameData.GameResult.WIN?"0":"--").set(panel.transform)));

		this.closeButton = GenericButton.Initialize(0,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"MinusIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,panel.transform,this.buttonPos+Setting.Window.One.Button01);

		// Prewarmed with a blank Count in manual mode; setShow fills in the real label and range
		// through clone.set.
		this.countPoint = EffectController<Count>.Prewarm(this.controller.gameObject,"CountPointWindow",new Count(),EffectController.EffectOption.Manual);
	}

	public override IEnumerator setShow()
	{
		if(mResource.Game.battle.result==GameData.GameResult.WIN)
		{
			// Counts up from 0, with betGold handed to mUtil.range with the bounds 0 and maxGold
			// minus gold: with betGold 500, maxGold 10000 and gold 9800, the bounds are 0 and 200.
			this.countPoint.Play(this.controller.cachedGameObject,this.controller.cachedTransform,(long)Setting.BetResultWindow.AnimationTime,this.countPoint.clone.set(this.pointLabel,0,mUtil.range(this.betGold,0,mResource.User.maxGold-mResource.User.gold),mTransform.EASETYPE.NONE),EffectController.TimeResource.Time);
		}

		// Steps the count by hand with c() once per frame until chk() reports it done; on a
		// non-win the effect was not played here.
		while(this.countPoint.chk())
		{
			this.countPoint.c();
			yield return null;
		}
	}

	public override void setEnd()
	{
	}

}
