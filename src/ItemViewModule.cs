/*
 * Builds a panel of three item icon slots under a given parent and rebuilds it on request.
 * Initialize creates the GameObject, stores the item list, URI-to-id map, callback target and
 * controller, then calls setFrame, which lays out the frame and then setContents. setContents
 * creates a fresh contents object, fills one icon per listed item and pads the rest with empty
 * icons, keeping them in iconItem. The later calls (setUpdate, the light calls and setDisable) all
 * act on that array, so they need Initialize to have run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ItemViewModule : mObject {
	protected Controller	controller;
	public Mode mode;
	public ItemIcon[] iconItem;
	public string	selectedURI;
	public List<string> itemList;
	public Dictionary<string, string>	uri2id;
	public int number;
	public GameObject contents;
	//base info
	public Vector3 position;
	public Transform parent;
	// function Settings
	public GameObject target;
	public string functionName;


	public enum Mode{
		ChangeList,
	}

	public
	static
	ItemViewModule Initialize (GameObject target, string functionID, List<string> itemList, Dictionary<string,string> uri2id, Transform transform, Vector3 position, Controller controller) {
		GameObject go = new GameObject();
		ItemViewModule	view = go.AddComponent<ItemViewModule>();
		view.selectedURI = null;
		view.number = 0;
		view.controller = controller;
		view.mode = Mode.ChangeList;
		view.uri2id = uri2id;
		view.target = target;
		view.functionName = functionID;
		view.parent = transform;
		view.position = position;
		view.itemList = itemList;
		view.setFrame();
		return view;
	}
	
	virtual protected
	void setFrame(){
		mLayout.setObject(gameObject,
		                  Setting.ItemView.Design.clone
		                  .set(position)
		                  .set(parent));
		setContents();
	}
	
	virtual protected
	void setContents(){
		// Contents sit under their own child object so that setUpdate can destroy and rebuild
		// every icon in one step.
		contents = mLayout.setObject(Setting.ItemView.Contents.clone.set(transform));
		// i is shared by both loops below, so the padding loop starts at the first slot the items
		// left free.
		int i = 0;        if (mode == Mode.ChangeList) iconItem = new ItemIcon[3];

		// itemList must hold at most three entries, because the array has three slots, and each
		// entry must be a key in uri2id. For example, two URIs fill slots 0 and 1 at Position and
		// Position + GridChange, and slot 2 becomes an empty icon at Position + 2 × GridChange.
		if (mode == Mode.ChangeList) {
            if (iconItem != null)
    			foreach (var item in itemList) {
    				iconItem[i] = ItemIcon.Initialize(0, target, functionName,
    				                                  ItemIcon.Type.TunerFusion, uri2id[item], item,
    				                                  Setting.ItemView.Position + Setting.ItemView.GridChange * (float)i,
    				                                  contents.transform,
    				                                  controller != null ? controller.gameObject : null/*page controller*/, !(mode == Mode.ChangeList));
    				i++;
    			}

			// Pads the remaining slots with empty icons that have no target or URI, so the array
			// always holds three icons.
			for (;i < 3; i++) 
				iconItem[i] = ItemIcon.Initialize(0, null, null,
				                                  ItemIcon.Type.ItemEmpty, null, null,
				                                  Setting.ItemView.Position + Setting.ItemView.GridChange * (float)i,
 				                                  contents.transform,
				                                  controller != null ? controller.gameObject : null/*page controller*/, !(mode == Mode.ChangeList));
		} 
    }
	
	public
	void setUpdate()
	{
		// Destroying contents also removes its child icons, and setContents then replaces the
		// iconItem array. Changes made to itemList or uri2id take effect here.
		if (contents != null) Destroy(contents.gameObject);
		setContents();
	}

	
	public
	void activeLight(int i){
		iconItem[i].setLight();
	}
	
	public
	void disableLight(int i){
		iconItem[i].disableLight();
	}

    public
    void setDisable(bool disable){
        
        // Before any contents are built there is nothing to change; null slots are skipped.
        if (iconItem == null) return;

        for (int i = 0; i < iconItem.Length; i++) {
            if (iconItem[i] == null) continue;


            // true greys out each icon, and false returns it to its active state.
            if (disable)
                iconItem[i].setDisable();
            else
                iconItem[i].setActive();
        }
    }

	public 
	void setShow()
	{
	}

}
