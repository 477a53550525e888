/*
 * Receiver for MessageWindow; closing calls set with functionName and the window's
 * close.functionID.
 */
using UnityEngine;

public class MessageWindowReceiver : WindowReceiver {

	private MessageWindow window;
	
	public MessageWindowReceiver()
	{
	}
	
	public void init(MessageWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
