/*
 * Receiver for GameExpWindow; setClose hands close.functionID to set with functionName.
 */
using UnityEngine;

public class GameExpWindowReceiver : WindowReceiver {

	private GameExpWindow window;
	
	public GameExpWindowReceiver()
	{
	}
	
	public void init(GameExpWindow window)
	{
		this.window = window;
	}
	
	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
