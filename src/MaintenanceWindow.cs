/*
 * Shows a maintenance notice: a title, a bold message anchored at top and bottom and one close
 * button, with no show animation. iniWindow creates the receiver, and setWindow binds it and
 * builds the frame, label and button. setShow ends at once through setEnd. set gives a built
 * window new text, reinitialises with the stored receiver and calls setContents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MaintenanceWindow : Window {
	
	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//アセットロードを使用する場合
	public bool isLoadUse=false;
	
	//ウィンドウオープン時に指定
	public string title;
	public string msg;
	public mButton close;


	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/
	
	
	//ボタン
	public GenericButton closeButton;
	
	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/
	
	public MaintenanceWindow(GameObject target,string functionName,string title,string msg,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.close = close;
		this.msg = msg;
	}	
	
	
	/// <summary>
	/// Only titleLabel and closeButton text are written here; msg is stored for setWindow, which
	/// reads it when building the label.
	/// </summary>
	public MaintenanceWindow set(GameObject target,string functionName,string title,string msg,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.close = close;
		this.msg = msg;

		this.titleLabel.text = title;
		this.closeButton.text = close.label;
		

		this.reiniWindow(this.controller);
		
		this.setContents();

		return this;
		
	}
	
	public override void iniWindow(WindowController controller)
	{
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<MaintenanceWindowReceiver>() as WindowReceiver);
	}
	
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}
	
	public override void setWindow(UIPanel panel)
	{
        if(this.receiver==null) return;
		
        this.functionValue = this.close.functionID;

        ((MaintenanceWindowReceiver)this.receiver).init(this);

        this.setFrame(this.title,Setting.MaintenanceWindow.Height,this.close.functionID,panel);

		// Turns off clipping on the panel, so the message label anchored to the top and bottom
		// sides is drawn even past the panel's bounds.
		panel.clipping = UIDrawCall.Clipping.None;

		mLayout.setLabelBold(Setting.MaintenanceWindow.Label.clone.set(this.msg).set(new UIAnchor.Side[]{UIAnchor.Side.Top,UIAnchor.Side.Bottom}).set(panel.transform));

		this.closeButton = GenericButton.Initialize(1,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"MinusIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos + Setting.Window.One.Button01);

	}
	
	/// <summary>
	/// Shows without animation: setEnd runs immediately and the coroutine stops.
	/// </summary>
	public override IEnumerator setShow()
	{
		this.setEnd();
		yield break;
	}

}
