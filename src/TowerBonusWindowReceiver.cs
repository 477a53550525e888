/*
 * Forwards button clicks from a TowerBonusWindow, sending the clicked button's functionID under
 * functionName through the inherited set; init must run before any click.
 */
using UnityEngine;

public class TowerBonusWindowReceiver : WindowReceiver
{
	private TowerBonusWindow window;

	public void init(TowerBonusWindow window)
	{
		this.window = window;
	}

	public void setYes()
	{
		set(functionName, window.yes.functionID);
	}

	public void setNo()
	{
		set(functionName, window.no.functionID);
	}
}
