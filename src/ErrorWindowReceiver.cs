/*
 * Turns ErrorWindow button presses into set calls with functionName: setReturn sends
 * back.functionID, setRetry sends retry.functionID and setClose sends close.functionID. init must
 * run first, because each handler reads through window.
 */
using UnityEngine;

public class ErrorWindowReceiver : WindowReceiver {

	private ErrorWindow window;
	
	public ErrorWindowReceiver()
	{
	}
	
	public void init(ErrorWindow window)
	{
		this.window = window;
	}

	public void setReturn()
	{
		this.set(this.functionName,this.window.back.functionID);
	}

	public void setRetry()
	{
		this.set(this.functionName,this.window.retry.functionID);
	}

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
