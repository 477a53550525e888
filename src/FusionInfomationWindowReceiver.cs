/*
 * Routes FusionInfomationWindow events: setClose sends close.functionID with functionName,
 * setSelectChara sends a character ID to charaFunction and setSelectItem sends an item ID to
 * itemFunction.
 */
using UnityEngine;

public class FusionInfomationWindowReceiver : WindowReceiver {

	private FusionInfomationWindow window;
	
	public FusionInfomationWindowReceiver()
	{
	}
	
	public void init(FusionInfomationWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		this.set(this.functionName,this.window.close.functionID);
	}

	public void setSelectChara(EquipmentData id)
	{
		// A null EquipmentData is passed on as a null ID rather than dereferenced.
		this.set(this.window.charaFunction,id!=null?id.ID:null);
	}

	public void setSelectItem(string id)
	{
		this.set(this.window.itemFunction,id);
	}
}
