/*
 * Relays ItemInfomationWindow button presses to the caller under functionName as the change,
 * remove or close functionID; Confimation's yes is reported as change.
 */
using UnityEngine;

public class ItemInfomationWindowReceiver : WindowReceiver
{
	ItemInfomationWindow window;
	
	public ItemInfomationWindowReceiver()
	{
	}
	
	public void init(ItemInfomationWindow window)
	{
		this.window = window;
	}
	
	public void setChange()
	{
		set(functionName, window.change.functionID);
	}

	public void setRemove()
	{
		set(functionName, window.remove.functionID);
	}

	public void setClose()
	{
		set(functionName, window.close.functionID);
	}
}
