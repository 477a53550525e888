/*
 * Builds a scrollable list of gold bet boxes, one per value in Setting.GoldList.BetList, and greys
 * out any bet larger than the user's current gold. Initialize creates the host object and calls
 * setFrame, which builds the scroll view and then fills it through setData. setShow hands
 * adjustPosition to the frame task runner. adjustPosition restores a saved scroll position from
 * mResource.Asset.data when one exists, then hooks recPosition so that each time scrolling stops,
 * the position is written to both Asset.data and mResource.Mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoldListModule : mObject {
	protected	mScrollPanel		scrollDesign;
	private		PurchasableItem[]	items;
	public		UIDragScrollView	scrollPanel;
	public		Transform			parent;
	public		Vector3				position;
	
	protected	GameObject			target;
	protected	string				functionID;
	
	protected	bool				inPurchase = false;
	protected	string				developerPayload;
	protected	WindowController	controller;		
	public		bool				isError = false;
	
	
	/// <summary>
	/// Creates a fresh GameObject, attaches the module and stores the arguments. setFrame runs
	/// before returning, so the caller receives a list that is already built.
	/// </summary>
	public 		static GoldListModule Initialize(
		GameObject target,
		string functionID,
		mScrollPanel scrollDesign,
		Transform transform,
		Vector3 position,
		WindowController controller
	) {
		GameObject o = new GameObject();
		GoldListModule p = o.AddComponent<GoldListModule>();
		p.scrollDesign = scrollDesign;
		p.target = target;
		p.functionID = functionID;
		p.parent = transform;
		p.position = position;
		p.controller = controller;
		p.setFrame();
		return p;
	}
	
	
	/// <summary>
	/// Forwards with a null target and functionID, so the boxes it creates have no receiver or
	/// callback name.
	/// </summary>
	public		static GoldListModule Initialize(
		ItemData data,
		mScrollPanel scrollDesign,
		Transform transform,
		Vector3 position,
		WindowController controller
	) {
		return Initialize(null, null, scrollDesign, transform, position, controller);
	}
	
				
	
	protected	virtual void setFrame() {
		mLayout.setObject(gameObject, Setting.Common.ScrollDesign.clone.set(position).set(parent));
		
		scrollPanel = mLayout.setDragScrollView(
			mScrollPanel.clone(scrollDesign, scrollDesign.panelDesign.clone.set(transform), scrollDesign.design.clone, mScrollBar.clone(scrollDesign.scrollBar, scrollDesign.scrollBar.design.clone.set(transform))).set(Setting.Flag.Control.EnableWindow)
		);
		// Raises the cloned panel's depth by 605 so the list draws above panels with a lower
		// depth.
		scrollPanel.scrollView.panel.depth +=605;
		setData();
	}
	
	public void setData() {
		int count = 0;
		
		// Each bet yields one box whose label, value and text all come from the same integer.
		foreach(int bet in Setting.GoldList.BetList) {
			ItemBoxModule box = ItemBoxModule.Initialize(
				0,
				target,
				functionID,
				ItemBoxModule.Mode.Gold,
				bet.ToString(),
				bet,
				bet.ToString(),
				Setting.ColorSet.Yellow.b,
				scrollPanel.transform,
				new Vector3(400f,640f,0f),
				false
			).set(scrollPanel);
			 
			
			bool isGoldMinus = false;
			// A bet equal to the gold balance gives 0 and stays enabled. For example, gold 300
			// with bet 500 gives -200, so that box is disabled.
			if(mResource.User.gold - bet < 0) { isGoldMinus = true; }
			
			if(isGoldMinus) {
				box.setDisable();
			}
			
			count++;
		}
		
		// The row count comes from the Mode entry "SeqCount" and falls back to the number of bets
		// when it is not set.
		mLayout.setDragScrollView(scrollPanel, mResource.Mode.now<int>("SeqCount",Setting.GoldList.BetList.Count), scrollDesign, new Vector3(0f,0f,0f));
	}
	
	public void setShow() {
		mResource.Thread.frameTask = adjustPosition();
	}
	
	public IEnumerator adjustPosition() {
		// The default start runs first, and any saved position is applied on top of it.
		yield return StartCoroutine(mLayout.startDragScrollView(scrollPanel));
		if(mResource.Asset.data.ContainsKey("ListPositionX_Gold")) {
			// Only the X key is checked, which relies on recPosition always writing all four keys
			// together. Of the clip region, only y is replaced; x, z and w keep their current
			// values.
			yield return StartCoroutine(
				mLayout.startDragScrollView(
					scrollPanel,
					new Vector3(
						(float)mResource.Asset.data["ListPositionX_Gold"],
						(float)mResource.Asset.data["ListPositionY_Gold"],
						0f
					),
					new Vector3(
						0f,
						(float)mResource.Asset.data["ListOffset_Gold"],
						0f
					),
					new Vector4(
						scrollPanel.scrollView.panel.baseClipRegion.x,
						(float)mResource.Asset.data["ListCenter_Gold"],
						scrollPanel.scrollView.panel.baseClipRegion.z,
						scrollPanel.scrollView.panel.baseClipRegion.w
					)
				)
			);
		}
		// The handler is attached only after the restore coroutines finish, so stops caused by the
		// restore itself are not recorded.
		scrollPanel.scrollView.onStoppedMoving += recPosition;
	}
	
	public void recPosition() {
		// Existing keys are assigned through the indexer because Add on a dictionary throws for a
		// key that is already present.
		if(mResource.Asset.data.ContainsKey("ListPositionX_Gold")) {
			mResource.Asset.data["ListPositionX_Gold"] = scrollPanel.scrollView.transform.localPosition.x;
			mResource.Asset.data["ListPositionY_Gold"] = scrollPanel.scrollView.transform.localPosition.y;
			mResource.Asset.data["ListOffset_Gold"] = scrollPanel.scrollView.panel.clipOffset.y;
			mResource.Asset.data["ListCenter_Gold"] = scrollPanel.scrollView.panel.baseClipRegion.y;
		}
		else {
			mResource.Asset.data.Add("ListPositionX_Gold",scrollPanel.scrollView.transform.localPosition.x);
			mResource.Asset.data.Add("ListPositionY_Gold",scrollPanel.scrollView.transform.localPosition.y);
			mResource.Asset.data.Add("ListOffset_Gold",scrollPanel.scrollView.panel.clipOffset.y);
			mResource.Asset.data.Add("ListCenter_Gold",scrollPanel.scrollView.panel.baseClipRegion.y);
		}
		// The same four values are mirrored into mResource.Mode under the same key names.
		mResource.Mode.set("ListPositionX_Gold",scrollPanel.scrollView.transform.localPosition.x);
		mResource.Mode.set("ListPositionY_Gold",scrollPanel.scrollView.transform.localPosition.y);
		mResource.Mode.set("ListOffset_Gold",scrollPanel.scrollView.panel.clipOffset.y);
		mResource.Mode.set("ListCenter_Gold",scrollPanel.scrollView.panel.baseClipRegion.y);
	}
	
	/// <summary>
	/// Removes Mode entries whose keys are the list prefix followed by type.ToString().
	/// </summary>
	public static void deletePosition(Type type) {
		mResource.Mode.delete("ListPositionX_Gold" + type.ToString());
		mResource.Mode.delete("ListPositionY_Gold" + type.ToString());
		mResource.Mode.delete("ListOffset_Gold" + type.ToString());
		mResource.Mode.delete("ListCenter_Gold" + type.ToString());
	}
}
