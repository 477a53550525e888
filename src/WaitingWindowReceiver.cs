/// <summary>
/// Reports a close press to the target as the close button's functionID.
/// </summary>
public class WaitingWindowReceiver : WindowReceiver
{
	WaitingWindow window;
	
	public void init( WaitingWindow window)
	{
		this.window = window;
	}
	
	public void setClose()
	{
		this.set ( functionName, window.close.functionID );
	}
}
