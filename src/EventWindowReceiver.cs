/*
 * Receiver for EventWindow: setClose passes close.functionID, and setEvent passes the mode string
 * from a list entry, both through set with functionName.
 */
using UnityEngine;

public class EventWindowReceiver : WindowReceiver {

	private EventWindow window;
	
	public EventWindowReceiver()
	{
	}
	
	public void init(EventWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}

	public void setEvent(string mode)
	{
		this.set(this.functionName,mode);
	}
}
