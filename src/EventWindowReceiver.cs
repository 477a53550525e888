using UnityEngine;

/// <summary>
/// Reports event window results under the window's functionName.
/// </summary>
public class EventWindowReceiver : WindowReceiver {

	private EventWindow window;
	
	public EventWindowReceiver()
	{
	}
	
	public void init(EventWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		// Closing reports an empty string, not close.functionID, so the opener treats "" as no
		// selection.
		this.set(this.functionName,string.Empty);
	}

	public void setEvent(string mode)
	{
		this.set(this.functionName,mode);
	}
}
