/*
 * Shows a plain message: a title, a bold message anchored to top and bottom and one close button,
 * with no show animation. iniWindow creates MessageWindowReceiver, and setWindow binds it and
 * builds the frame, label and button. setShow calls setEnd at once. set updates a built window's
 * title and button text, stores the new message, reinitialises with the stored receiver and calls
 * setContents.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MessageWindow : Window {
	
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

	public MessageWindow(GameObject target,string functionName,string title,string msg,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.close = close;
		this.msg = msg;
	}	


	public MessageWindow set(GameObject target,string functionName,string title,string msg,mButton close)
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
		base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<MessageWindowReceiver>() as WindowReceiver);
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}

    public override void setWindow(UIPanel panel)
    {
        // Without a receiver from iniWindow nothing is built, because the cast and the button
        // below both use it.
        if (this.receiver == null) return;

        // functionValue is the close functionID, the same value given to setFrame.
        this.functionValue = this.close.functionID;

		((MessageWindowReceiver)this.receiver).init(this);

        this.setFrame(this.title,Window.Setting.MessageWindow.Height,this.close.functionID,panel);

        mLayout.setLabelBold(Window.Setting.MessageWindow.Label.clone.set(this.msg).set(new UIAnchor.Side[]{UIAnchor.Side.Top,UIAnchor.Side.Bottom}).set(panel.transform));

        // Passes Vector3.one twice and (0.6,0.6,0.6) as the three trailing vectors, the same slots
        // MenuWindow fills with a scale and 0.85 times that scale.
        this.closeButton = GenericButton.Initialize(0, this.receiver.gameObject, "setClose", (string.IsNullOrEmpty(this.close.image) ? "MinusIcon" : this.close.image), this.close.label, null, GenericButton.Mode.BigMenuWindow, Window.Setting.ColorSet.Red.c, false, this.panel.transform, this.buttonPos + Window.Setting.Window.One.Button01,Vector3.one,Vector3.one,new Vector3(0.6f,0.6f,0.6f));
    }

    public override IEnumerator setShow()
    {
        // No animation: setEnd runs straight away and the coroutine stops.
        this.setEnd();
        yield break;
    }
}
