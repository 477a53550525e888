/*
 * Receiver for GameCharaWindow; its close handler passes close.functionID with functionName to
 * set.
 */
using UnityEngine;

public class GameCharaWindowReceiver : WindowReceiver {

	private GameCharaWindow window;
	
	public GameCharaWindowReceiver()
	{
	}
	
	public void init(GameCharaWindow window)
	{
		this.window = window;
	}
	
	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
