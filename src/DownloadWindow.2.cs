/*
 * Sets up a download window that builds only a frame with an empty title and ends at once when
 * shown. DownloadWindowReceiver reports the outcome to functionName through its success, error and
 * close handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DownloadWindow : Window {

	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//ウィンドウオープン時に指定
	public string successName;
	/// <summary>
	/// Must be set before setWindow runs, because its functionID is read there for the frame.
	/// </summary>
	public mButton close;


	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/


	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/

	public void init()
	{

	}

	public void refresh()
	{
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(this.target, this.functionName, controller, new GameObject().AddComponent<DownloadWindowReceiver>() as WindowReceiver);
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target, this.functionName, this.controller, this.receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		// Without a receiver from iniWindow nothing is built, since init below casts it.
		if(this.receiver==null) return;
		((DownloadWindowReceiver)this.receiver).init(this);

		this.setFrame("", Window.Setting.Width,this.close.functionID,panel);


	}

	public override IEnumerator setShow()
	{
		// Calls setEnd straight away, so showing this window plays no animation.
		this.setEnd();
		yield break;
	}

}
