/*
 * Forwards clicks from a TowerInfomationWindow: close and yes send their functionID under
 * functionName, while setSelect sends the chosen id under functionItem; init must run first.
 */
using UnityEngine;

public class TowerInfomationWindowReceiver : WindowReceiver
{
	private TowerInfomationWindow window;

	public void init(TowerInfomationWindow window)
	{
		this.window = window;
	}

	public void setChange()
	{
		set(functionName, window.yes.functionID);
	}

	public void setClose()
	{
		set(functionName, window.close.functionID);
	}

	public void setSelect(string id)
	{
		set(window.functionItem, id);
	}
}
