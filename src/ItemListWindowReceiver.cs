/*
 * Relays ItemListWindow events: a picked id goes to itemFunction, and the close functionID goes to
 * functionName.
 */
using UnityEngine;

public class ItemListWindowReceiver : WindowReceiver
{
	ItemListWindow window;

	public ItemListWindowReceiver()
	{
	}
	
	public void init(ItemListWindow window)
	{
		this.window = window;
	}
	
	public void setClose()
	{
		set(functionName, window.close.functionID);
	}

	public void setItem(string id)
	{
		set(window.itemFunction, id);
	}
}
