/*
 * Turns MenuWindow presses into set calls with functionName and the pressed slot's functionID;
 * setClose does the same with close.functionID. Each setSelect handler reads its slot when
 * pressed, so it uses the data from the latest set call. Only handlers of buttons that setButton
 * created are wired to a button.
 */
using UnityEngine;

public class MenuWindowReceiver : WindowReceiver {

	private MenuWindow window;
	
	public MenuWindowReceiver()
	{
	}
	
	public void init(MenuWindow window)
	{
		this.window = window;
	}

	public void setSelect01()
	{
		this.set(this.functionName,this.window.button01.functionID);
	}

	public void setSelect02()
	{
		this.set(this.functionName,this.window.button02.functionID);
	}	

	public void setSelect03()
	{
		this.set(this.functionName,this.window.button03.functionID);
	}	

	public void setSelect04()
	{
		this.set(this.functionName,this.window.button04.functionID);
	}	

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
