/*
 * Receiver for LoginBonusWindow; the close button's handler passes close.functionID to set along
 * with functionName.
 */
using UnityEngine;

public class LoginBonusWindowReceiver : WindowReceiver {

	private LoginBonusWindow window;
	
	public LoginBonusWindowReceiver()
	{
	}
	
	public void init(LoginBonusWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
