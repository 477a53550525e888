/*
 * Relays this window's button presses to the target, passing the matching button's functionID
 * through the base class's set.
 */
using static FixedSetting;

public class UserInfomationWindowReceiver : WindowReceiver
{
	UserInfomationWindow window;
	
	public void init( UserInfomationWindow window)
	{
		// Must run before any button press, because each handler reads the button definitions from
		// this window.
		this.window = window;
	}
	
	public void setChange()
	{
		this.set ( functionName, window.change.functionID );
	}
	
	public void setRemove()
	{
		this.set ( functionName, window.remove.functionID );
	}
	
	public void setClose()
	{
		this.set ( functionName, window.close.functionID );
	}
}
