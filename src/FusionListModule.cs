using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

#if NETFX_CORE
using Windows = global::Windows;
#endif

public class FusionListModule : mObject {
	protected	mScrollPanel		scrollDesign;
	public		UIDragScrollView	scrollPanel;
	public		Transform			parent;
	public		Vector3				position;
	public		UICenterOnChild		center;
	
	protected	GameObject			target;
	protected	string				functionID;
	protected	string				baseID;
	protected	string				charaFunction;
	protected	string				fusionFunction;
	protected	List<string>		fusionList;
	protected	List<string>		prevList;
	
	protected	bool				inPurchase = false;
	protected	string				developerPayload;
	protected	WindowController	controller;		
	public		bool				isError = false;
	public		Vector3				basePos;
	public		Vector3				xGrid;
	public		Vector3				xButton;
	public		Vector3				yGrid;
	
	
	public 		static FusionListModule Initialize(
		GameObject target,
		string functionID,
		string charaFunction,
		string fusionFunction,
		string baseID,
		mScrollPanel scrollDesign,
		Transform transform,
		Vector3 position,
		WindowController controller
	) {
		GameObject o = new GameObject();
		FusionListModule p = o.AddComponent<FusionListModule>();
		p.scrollDesign = scrollDesign;
		p.target = target;
		p.functionID = functionID;
		p.charaFunction = charaFunction;
		p.fusionFunction = fusionFunction;
		p.parent = transform;
		p.position = position;
		p.controller = controller;
		p.baseID = baseID;
		p.setFrame();
		return p;
	}
	
	
	public		static FusionListModule Initialize(
		string charaFunction,
		string fusionFunction,
		string baseID,
		mScrollPanel scrollDesign,
		Transform transform,
		Vector3 position,
		WindowController controller
	) {
		return Initialize(null, null, charaFunction, fusionFunction, baseID, scrollDesign, transform, position, controller);
	}
	
				
	
	protected	virtual void setFrame() {
		mLayout.setObject(gameObject, Setting.Common.ScrollDesign.clone.set(position).set(parent));
		
		scrollPanel = mLayout.setDragScrollView(
			mScrollPanel.clone(scrollDesign, scrollDesign.panelDesign.clone.set(transform), scrollDesign.design.clone, mScrollBar.clone(scrollDesign.scrollBar, scrollDesign.scrollBar.design.clone.set(transform))).set(Setting.Flag.Control.EnableWindow)
		);
		scrollPanel.scrollView.panel.depth +=605;
		setData();
	}
	
	public void setData() {
		fusionList = Setting.Fusion.relationalSearch(baseID);
		prevList = Setting.Fusion.relationalPrevSearch(baseID);
		
		if(fusionList.Count > 0 && prevList.Count > 0) {
			basePos = Setting.FusionList.Base;
			xGrid = Setting.FusionList.XGrid/2f;
			xButton = Setting.FusionList.XButton/2f;
			yGrid = Setting.FusionList.YGrid;
		}
		else if(fusionList.Count > 0) {
			basePos = Setting.FusionList.BasePrev;
			xGrid = Setting.FusionList.XGrid;
			xButton = Setting.FusionList.XButton;
			yGrid = Setting.FusionList.YGrid;
		}
		else {
			basePos = Setting.FusionList.BaseNext;
			xGrid = Setting.FusionList.XGrid;
			xButton = Setting.FusionList.XButton;
			yGrid = Setting.FusionList.YGrid;
		}
		
		CharactorIcon icon = CharactorIcon.Initialize( target,charaFunction, CharactorIcon.Type.Name,	new EquipmentData(baseID,0L,0),basePos,scrollPanel.transform);
		icon.setOption(Setting.Equipment.Data[baseID].text.name);
		
		center = icon.gameObject.AddComponent<UICenterOnChild>();
		center.onCenter += CenteredFunc;
		
		if(fusionList.Count > 0)
			mLayout.setSprite(Setting.FusionList.Line.clone.set(basePos).set(UIWidget.Pivot.Left).set(new mScale(xButton.x,Setting.FusionList.Line.scale.y,1f)).set(scrollPanel.transform));
		
		if(prevList.Count > 0)
			mLayout.setSprite(Setting.FusionList.Line.clone.set(basePos).set(UIWidget.Pivot.Right).set(new mScale(xButton.x,Setting.FusionList.Line.scale.y,1f)).set(scrollPanel.transform));
		
		int count = 0;
		GenericButton button;
		foreach(string fusion in fusionList) {
			icon = CharactorIcon.Initialize(target,charaFunction,CharactorIcon.Type.Normal,	new EquipmentData(Setting.Fusion.Data[fusion].fusion.charaID,0L,0),getPosition(1,count,fusionList.Count),scrollPanel.transform);
			button = GenericButton.Initialize(0,target,fusionFunction,"ListIcon",null,(object)fusion,GenericButton.Mode.CircleWindow,Setting.ColorSet.Blue.c,false,scrollPanel.transform,getPosition(1,count,fusionList.Count) - xButton);
			if(basePos.y < getPosition(1,count,fusionList.Count).y) {
				mLayout.setSprite(Setting.FusionList.Line.clone.set(basePos+xButton).set(UIWidget.Pivot.Bottom).set(new mScale(Setting.FusionList.Line.scale.x,Mathf.Abs(basePos.y-getPosition(1,count,fusionList.Count).y),1f)).set(scrollPanel.transform));
				mLayout.setSprite(Setting.FusionList.Line.clone.set(getPosition(1,count,fusionList.Count)).set(UIWidget.Pivot.Right).set(new mScale(xButton.x,Setting.FusionList.Line.scale.y,1f)).set(scrollPanel.transform));
				
			}
			else {
				mLayout.setSprite(Setting.FusionList.Line.clone.set(basePos+xButton).set(UIWidget.Pivot.Top).set(new mScale(Setting.FusionList.Line.scale.x,Mathf.Abs(basePos.y-getPosition(1,count,fusionList.Count).y),1f)).set(scrollPanel.transform));
				mLayout.setSprite(Setting.FusionList.Line.clone.set(getPosition(1,count,fusionList.Count)).set(UIWidget.Pivot.Right).set(new mScale(xButton.x,Setting.FusionList.Line.scale.y,1f)).set(scrollPanel.transform));
			}
			icon.setOption(Setting.Equipment.Data[Setting.Fusion.Data[fusion].fusion.charaID].text.name);
			count += 1;
		}
		
		count = 0;
		foreach(string prev in prevList) {
			if(string.IsNullOrEmpty(Setting.Fusion.Data[prev].fusion.baseID)) {continue;}
			icon = CharactorIcon.Initialize(target,charaFunction,CharactorIcon.Type.Normal,	new EquipmentData(Setting.Fusion.Data[prev].fusion.baseID,0L,0),getPrevPosition(1,count,prevList.Count),scrollPanel.transform);
			button = GenericButton.Initialize(0,target,fusionFunction,"ListIcon",null,(object)prev,GenericButton.Mode.CircleWindow,Setting.ColorSet.Blue.c,false,scrollPanel.transform,getPrevPosition(1,count,prevList.Count) + xButton);
			if(basePos.y < getPrevPosition(1,count,prevList.Count).y) {
				mLayout.setSprite(Setting.FusionList.Line.clone.set(basePos-xButton).set(UIWidget.Pivot.Bottom).set(new mScale(Setting.FusionList.Line.scale.x,Mathf.Abs(basePos.y-getPrevPosition(1,count,prevList.Count).y),1f)).set(scrollPanel.transform));
				mLayout.setSprite(Setting.FusionList.Line.clone.set(getPrevPosition(1,count,prevList.Count)).set(UIWidget.Pivot.Left).set(new mScale(xButton.x,Setting.FusionList.Line.scale.y,1f)).set(scrollPanel.transform));
			}
			else {
				mLayout.setSprite(Setting.FusionList.Line.clone.set(basePos-xButton).set(UIWidget.Pivot.Top).set(new mScale(Setting.FusionList.Line.scale.x,Mathf.Abs(basePos.y-getPrevPosition(1,count,prevList.Count).y),1f)).set(scrollPanel.transform));
				mLayout.setSprite(Setting.FusionList.Line.clone.set(getPrevPosition(1,count,prevList.Count)).set(UIWidget.Pivot.Left).set(new mScale(xButton.x,Setting.FusionList.Line.scale.y,1f)).set(scrollPanel.transform));
			}
			icon.setOption(Setting.Equipment.Data[Setting.Fusion.Data[prev].fusion.baseID].text.name);
			count += 1;
		}
		
		scrollPanel.GetComponent<BoxCollider>().size = new Vector3(800f,5000f,1f);
	}
	
	public void setShow() {
	}
	
	public Vector3 getPrevPosition(int x,int y,int count) {
		Vector3 tmp = basePos - xGrid*x;
		if(count%2 == 0) {
			return tmp + yGrid*y - yGrid*Mathf.FloorToInt(count*0.5f) + yGrid*0.5f;
		}
		 return tmp + yGrid*y - yGrid*Mathf.FloorToInt(count*0.5f);
	}
	
	public Vector3 getPosition(int x,int y,int count) {
		Vector3 tmp = basePos + xGrid*x;
		if(count%2 == 0) {
			return tmp + yGrid*y - yGrid*Mathf.FloorToInt(count*0.5f) + yGrid*0.5f;
		}
		 return tmp + yGrid*y - yGrid*Mathf.FloorToInt(count*0.5f);
	}
	
	public void CenteredFunc(GameObject obj) {
		center.enabled = false;
	}
}
