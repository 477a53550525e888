/*
 * Shows one character, me, in a UnitViewModule under a frame with no title, with a single close
 * button. setWindow binds the receiver, builds the frame and the view and places the button.
 * setShow only asks the view to show itself and waits one frame. set swaps in another character on
 * a built window, reinitialises and calls setContents.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class GameCharaWindow : Window {
	
	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//ウィンドウオープン時に指定
	public string title;
	public mButton close;

	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/

	//ボタン
	public GenericButton closeButton;

	//データ
	public UnitViewModule unitView;

	#region データ
	/// <summary>
	/// Character passed to UnitViewModule.Initialize; set replaces it.
	/// </summary>
	public CharaData me;
	#endregion

	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/

	public GameCharaWindow(GameObject target,string functionName,string title,CharaData me,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.me = me;
		this.close = close;
	}


	/// <summary>
	/// Writes titleLabel and closeButton directly, so the window must already be built; setWindow
	/// gave the frame an empty title.
	/// </summary>
	public GameCharaWindow set(GameObject target,string functionName,string title,CharaData me,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.me = me;
		this.close = close;
		
		this.titleLabel.text = title;
		this.closeButton.text = close.label;


		this.reiniWindow(this.controller);
		
		this.setContents();
		
		return this;
		
	}

	public override void iniWindow(WindowController controller)
	{
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<GameCharaWindowReceiver>() as WindowReceiver);
	}
	
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}

    public override void setWindow(UIPanel panel)
    {
        // Without a receiver from iniWindow nothing is built.
        if(this.receiver==null) return;
        //基本信息
        this.functionValue = this.close.functionID;
        ((GameCharaWindowReceiver)this.receiver).init(this);

        this.setFrame("",Setting.GameCharaWindow.Height,this.close.functionID,panel);

		// BattleTower wrapper mode selects the TowerView layout; every other mode uses View.
		// The view is parented to the panel itself, not to a contents panel.
		this.unitView = UnitViewModule.Initialize(null,null,this.me,mResource.Game.wapperMode==GameData.WrapperMode.BattleTower?UnitViewModule.Mode.TowerView:UnitViewModule.Mode.View,this.panel.transform,new Vector3(400f,585f,0f),this.controller);
		this.unitView.transform.localScale = Setting.GameCharaWindow.Scale;
		//決定
		this.closeButton = GenericButton.Initialize(0,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"MinusIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Setting.Window.One.Button01);

	}
	
	public override IEnumerator setShow()
	{
		// No fade or count here: the view is shown and the coroutine ends after one frame.
		this.unitView.setShow();
		yield return null;
	}

	public override void setEnd()
	{
	}
}
