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
	/// Close always reports "0" here, not the close button's functionID, so callers must treat "0"
	/// as cancel.
	/// </summary>
	public void setClose()
	{
		set(functionName, "0");
	}
	
	public void setItem(string id)
	{
		set(functionName, id);
	}

}
