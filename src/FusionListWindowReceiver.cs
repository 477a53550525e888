/*
 * Routes FusionListWindow picks: both setChara forms go to charaFunction and setFusion goes to
 * fusionFunction. setClose sends the fixed value "no" with functionName rather than
 * close.functionID.
 */
using UnityEngine;

public class FusionListWindowReceiver : WindowReceiver {

	private FusionListWindow window;
	
	public FusionListWindowReceiver()
	{
	}
	
	public void init(FusionListWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		this.set(this.functionName,"no");
	}

	public void setChara(string id)
	{
		this.set(this.window.charaFunction,id);
	}

	public void setChara(EquipmentData data)
	{
		// A null EquipmentData becomes a null ID.
		this.set(this.window.charaFunction,data!=null?data.ID:null);
	}

	public void setFusion(string id)
	{
		this.set(this.window.fusionFunction,id);
	}
}
