/*
 * Forwards clicks from a TunerInfomationWindow: change, remove and close send that button's
 * functionID under functionName, and setSelect sends the chosen id under SkillFunction. init must
 * run before any click.
 */
using UnityEngine;

public class TunerInfomationWindowReceiver : WindowReceiver
{
	private TunerInfomationWindow window;

	public void init(TunerInfomationWindow window)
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
		set(window.SkillFunction, id);
	}
}
