/*
 * Receiver for BetResultWindow; setClose, wired to the close button, passes the window's
 * close.functionID to set together with functionName.
 */
using UnityEngine;

public class BetResultWindowReceiver : WindowReceiver {

	private BetResultWindow window;
	
	public BetResultWindowReceiver()
	{
	}
	
	public void init(BetResultWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
