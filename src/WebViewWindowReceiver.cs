/*
 * Turns the web view window's button presses into web view actions and results: the arrows scroll
 * the page by 50 pixels, and close or submit hide the view before reporting the button's
 * functionID.
 */
using UnityEngine;
using System.Security.Cryptography;

public class WebViewWindowReceiver : WindowReceiver
{
	WebViewWindow window;
	
	public void init( WebViewWindow window)
	{
		this.window = window;
	}

	///<summary>
	/// 閉じるボタン.
	///</summary>
	public void setClose()
	{
		window.webViewObject.SetVisibility (false);
		// Invoke finds the method by name, so it must match setCloseInvoke. The 0.5 second delay
		// lets the view hide before the result is reported.
		Invoke ("setCloseInvoke", 0.5f);
	}

	public void setUp()
	{
		window.webViewObject.EvaluateJS ("scrollBy(0,-50);");
	}

	public void setDown()
	{
		window.webViewObject.EvaluateJS ("scrollBy(0,50);");
	}
	///<summary>
	/// 送信ボタン.
	///</summary>
	public void setSubmit()
	{
		window.webViewObject.SetVisibility (false);
		// The submit result is reported the same way, half a second after hiding, as
		// submit.functionID.
		Invoke ("setSubmitInvoke",0.5f);
	}
	public void setCloseInvoke()
	{
		this.set ( functionName, window.close.functionID );
	}
	
	public void setSubmitInvoke()
	{
		this.set ( functionName, window.submit.functionID );
	}

}
