/*
 * Turns CharactorInfomationWindow button and detail-module callbacks into calls to the inherited
 * set. Buttons send their mButton functionID under functionName, while setSelect and setFusion
 * send an id under skillFunction or fusionFunction. init must run first.
 */
using UnityEngine;

public class CharactorInfomationWindowReceiver : WindowReceiver
{
    CharactorInfomationWindow window;

    public void init(CharactorInfomationWindow window)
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

    public void setSelect(string id)
    {
        set(window.skillFunction, id);
    }

    public void setFusion(string id)
    {
        set(window.fusionFunction, id);
    }
}
