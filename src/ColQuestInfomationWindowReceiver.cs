/*
 * Forwards ColQuestInfomationWindow button presses to the inherited set. yes and close send their
 * functionID, and setSelect sends an id under functionItem.
 */
using UnityEngine;

public class ColQuestInfomationWindowReceiver : WindowReceiver
{
	ColQuestInfomationWindow window;
	
	public void init (ColQuestInfomationWindow window)
	{
		this.window = window;
	}

	public void setChange()
	{
		set (functionName, window.yes.functionID);
	}
		
	public void setClose()
	{
		set (functionName, window.close.functionID);
	}

	public void setSelect (string id)
	{
		set (window.functionItem, id);
	}
}
