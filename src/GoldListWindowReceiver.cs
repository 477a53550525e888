using UnityEngine;

public class GoldListWindowReceiver : WindowReceiver
{
	GoldListWindow window;
	public GoldListWindowReceiver()
	{
	}
	
	public void init(GoldListWindow window)
	{
		this.window = window;
	}
	
	/// <summary>
	/// Close reports the close button's functionID, the window's default result.
	/// </summary>
	public void setClose()
	{
		set(functionName, window.close.functionID);
	}
	
	public void setItem(string id)
	{
		set(functionName, id);
	}

}
