/*
 * Receiver for MaintenanceWindow; setClose forwards close.functionID through set with
 * functionName.
 */
using UnityEngine;

public class MaintenanceWindowReceiver : WindowReceiver {

	private MaintenanceWindow window;
	
	public MaintenanceWindowReceiver()
	{
	}
	
	public void init(MaintenanceWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}
}
