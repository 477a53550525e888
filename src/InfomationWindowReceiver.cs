/*
 * Forwards InfomationWindow button presses to the caller as the close or submit button's
 * functionID under functionName.
 */
using UnityEngine;

public class InfomationWindowReceiver : WindowReceiver
{
	InfomationWindow window;
	
	public InfomationWindowReceiver()
	{
	}
	
	public void init(InfomationWindow window)
	{
		this.window = window;
	}
	
	public void setClose()
	{
		set(functionName, window.close.functionID);
	}
	
	public void setSubmit()
	{
		set(functionName, window.submit.functionID);
	}
}
