/*
 * Shows an error message with one of three button layouts chosen by Type: One has only close, Two
 * has retry and back, and Three has close, back and retry. Each constructor and set overload fixes
 * the type by which buttons it takes. setWindow builds the frame and message, then calls
 * setButton, which destroys old buttons and creates those of the current type. The set overloads
 * retarget a built window, copy the controller's keyboard manager into mResource.WinKeyManager and
 * rebuild the buttons before reinitialising. Presses go to ErrorWindowReceiver.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class ErrorWindow : Window {
    
    //タイプ
    public enum Type
    { 
        One,
        Two,
        Three,
    }
    


	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//アセットロードを使用する場合
	public bool isLoadUse=false;

	//ウィンドウオープン時に指定
	public string title;
	public string msg;
	
	//ボタンフィールド
	public mButton back;
	public mButton retry;
	public mButton close;

	//タイプ
	public ErrorWindow.Type type;


	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/

    //基本ラベル

	public UILabel msgLabel;

	//ボタン
	public GenericButton backButton;
	public GenericButton retryButton;
	public GenericButton closeButton;


	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/

	public ErrorWindow(GameObject parent,string Method,string Title,string Text,mButton Close)
	{
		this.target = parent;
		this.functionName = Method;
		this.title  = Title;
		this.msg = Text;
		this.close = Close;
		this.type = ErrorWindow.Type.One;
	}
	
	/// <summary>
	/// In this overload the Close argument fills back and Submit fills retry; close stays
	/// unassigned, which is why Type.Two code reads back instead of close.
	/// </summary>
	public ErrorWindow(GameObject parent,string Method,string Title,string Text,mButton Submit,mButton Close)
	{
		this.target = parent;
		this.functionName = Method;
		this.title  = Title;
		this.msg = Text;
		this.back = Close;
		this.retry = Submit;
		this.type =  ErrorWindow.Type.Two;
	}

	public ErrorWindow(GameObject target,string functionName,string title,string msg,mButton retry,mButton back,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.msg = msg;
		this.back = back;
		this.retry = retry;
		this.close = close;
		this.type =  ErrorWindow.Type.Three;
	}

	/// <summary>
	/// Retargets an already built window to the Type.One layout; titleLabel, msgLabel, panel and
	/// receiver must exist, so setWindow has to have run.
	/// </summary>
	public ErrorWindow set(GameObject target,string functionName,string title,string msg,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;
		this.type =  ErrorWindow.Type.One;

		this.titleLabel.text = this.title;
		this.msgLabel.text = this.msg;

		// Copies the controller's keyboard manager into the shared mResource.WinKeyManager only
		// when there is one; a null manager leaves the previous shared value in place.
		if(this.controller.keyboardManager!=null)
		{
			mResource.WinKeyManager = this.controller.keyboardManager;
		}


		// Rebuilds the buttons for the new type; setButton destroys the old ones first.
		this.setButton();

		this.reiniWindow(this.controller);

		return this;

	}

	/// <summary>
	/// Switches to Type.Two; close is not cleared here, but no Type.Two path reads it.
	/// </summary>
	public ErrorWindow set(GameObject target,string functionName,string title,string msg,mButton retry,mButton back)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.back = back;
		this.retry = retry;

		this.titleLabel.text = title;
		this.msgLabel.text = msg;

		this.type =  ErrorWindow.Type.Two;


		if(this.controller.keyboardManager!=null)
		{
			mResource.WinKeyManager = this.controller.keyboardManager;
		}


		this.setButton();

		this.reiniWindow(this.controller);
		
		return this;
		
	}

	/// <summary>
	/// Switches to Type.Three, where all three buttons are read, so retry, back and close must all
	/// be non-null.
	/// </summary>
	public ErrorWindow set(GameObject target,string functionName,string title,string msg,mButton retry,mButton back,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;
		this.back = back;
		this.retry = retry;

		this.titleLabel.text = this.title;
		this.msgLabel.text = this.msg;

		this.type =  ErrorWindow.Type.Three;

		if(this.controller.keyboardManager!=null)
		{
			mResource.WinKeyManager = this.controller.keyboardManager;
		}


		this.setButton();

		this.reiniWindow(this.controller);
		
		return this;
		
	}

	/// <summary>
	/// Changes only the message; the null check lets this run before setWindow has created
	/// msgLabel, and setWindow later builds the label from the stored msg.
	/// </summary>
	public ErrorWindow set(string msg)
	{
		this.msg = msg;
		if(msgLabel!=null)
		{
			this.msgLabel.text = msg;
		}

		this.reiniWindow(this.controller);

		return this;
	}


	public override void iniWindow(WindowController controller)
	{
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<ErrorWindowReceiver>() as WindowReceiver);
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}

	public override void setWindow(UIPanel panel)
	{

		if(this.receiver==null) return;
		((ErrorWindowReceiver)this.receiver).init(this);

        // Type.Two frames get back.functionID as the close value because the Two constructor
        // leaves close unset; One and Three use close.functionID.
        this.setFrame(this.title,Setting.ErrorWindow.Height,(this.type==ErrorWindow.Type.Two?this.back.functionID:this.close.functionID),panel);


		this.msgLabel = mLayout.setLabel(Setting.ErrorWindow.Label.clone.set(this.msg).set(panel.transform));

		this.setButton();

		return;
	}


	/// <summary>
	/// Works on this.panel and this.receiver, so it needs a built window; each branch also sets
	/// functionValue to the button that stands for closing: close for One and Three, back for Two.
	/// </summary>
	public void setButton()
	{
		// Removes buttons from any earlier layout, so switching from Three to One, for example,
		// leaves no back or retry button behind.
		this.destroyButtons();

		if(this.type==ErrorWindow.Type.Three)
		{
			this.functionValue = this.close.functionID;
			//戻る
			this.closeButton = GenericButton.Initialize(0,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"CloseIcon":this.close.image),this.close.label,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Setting.Window.Three.Button01);
			this.backButton = GenericButton.Initialize(1,this.receiver.gameObject,"setReturn",(string.IsNullOrEmpty(this.back.image)?"BackIcon":this.back.image),this.back.label,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Blue.c,false,this.panel.transform,this.buttonPos + Setting.Window.Three.Button02);
			// Retry uses BigMenuWindow mode while close and back here use MenuWindow, at the Three
			// layout positions.
			this.retryButton = GenericButton.Initialize(2,this.receiver.gameObject,"setRetry",(string.IsNullOrEmpty(this.retry.image)?"RefleshIcon":this.retry.image),this.retry.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Green.c,false,this.panel.transform,this.buttonPos + Setting.Window.Three.Button03);


		}
		else if(this.type==ErrorWindow.Type.Two)
		{
			this.functionValue = this.back.functionID;
			//戻る
			this.backButton = GenericButton.Initialize(1,this.receiver.gameObject,"setReturn",(string.IsNullOrEmpty(this.back.image)?"BackIcon":this.back.image),this.back.label,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Blue.c,false,this.panel.transform,this.buttonPos + Setting.Window.Two.Button01);
			// Type.Two places back and retry at the Two positions, with retry again in
			// BigMenuWindow mode.
			this.retryButton = GenericButton.Initialize(2,this.receiver.gameObject,"setRetry",(string.IsNullOrEmpty(this.retry.image)?"RefleshIcon":this.retry.image),this.retry.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Green.c,false,this.panel.transform,this.buttonPos + Setting.Window.Two.Button02);
		}
		else
		{
			// Type.One: a single close button in BigMenuWindow mode at the One position.
			this.functionValue = this.close.functionID;
			//戻る
			this.closeButton = GenericButton.Initialize(0,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"CloseIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Setting.Window.One.Button01);
		}
	}

	/// <summary>
	/// Destroys the GameObjects of any button fields that are set; the fields themselves keep their
	/// references.
	/// </summary>
	public void destroyButtons()
	{
		if(this.backButton!=null) UnityEngine.GameObject.Destroy(this.backButton.gameObject);
		if(this.retryButton!=null) UnityEngine.GameObject.Destroy(this.retryButton.gameObject);
		if(this.closeButton!=null) UnityEngine.GameObject.Destroy(this.closeButton.gameObject);
	}

	
}
