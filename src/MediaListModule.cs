/*
 * Media picker built on ListModule that mirrors the level picker but reads its layout from
 * Setting.MediaList and sends the centered entry's ID. setFrame builds the panel and arrows, calls
 * base.setFrame, then adds the selection frame, optional key control and pointer. setShow moves
 * the list toward the remembered entry. Edge presses step one entry, and a centre press sinks the
 * item and, on release, messages target. The centered ID is saved after each move under
 * "MediaList" plus the object name.
 */
using UnityEngine;
using System.Collections;

public class MediaListModule : ListModule {
	public static MediaListModule Initialize(
		GameObject target,
		string functionName,
		MediaList list,
		mScrollPanel scrollDesign,
		mDesign thumbDesign,
		Vector3 thumbGrid,
		string sound,
		Vector3 position,
		Transform transform,
		PageController controller
	) {
		GameObject o = new GameObject();
		MediaListModule p = o.AddComponent<MediaListModule>();
		p.controller = controller;
		p.target = target;
		p.functionName = functionName;
		p.parent = transform;
		p.position = position;
		p.list = list;
		// The entry count is taken from GameData.GameLevelLabel; below 1, setFrame and setShow do
		// nothing.
		p.Count = GameData.GameLevelLabel.Length - 1;
		p.scrollDesign = scrollDesign;
		p.thumbDesign = thumbDesign;
		p.thumbGrid = thumbGrid;
		p.sound = sound;
		p.enabled = false;
		p.allowMulti = false;
		p.setFrame();
		return p;
	}
	
	protected	override void setFrame() {
		// This early return leaves panel unset, so setShow checks Count again before touching it.
		if(Count < 1) { return; }
		panel = mLayout.setPanel(gameObject, Setting.MediaList.Design.clone.set(parent).set(position));
		
		rightArrow = mLayout.setSprite(Setting.MediaList.RightArrow.clone.set(transform).set(0));
		leftArrow = mLayout.setSpriteAttribute(mLayout.SpriteType.None,UIBasicSprite.Flip.Horizontally,mLayout.setSprite(Setting.MediaList.LeftArrow.clone.set(transform).set(0)));
		
		
		
		base.setFrame();
		
		clickFrame = mLayout.setSprite(Setting.MediaList.Select.clone.set(scrollPanel.transform).set(0));
		// Key control is created only while a main key manager exists, sized to the click frame.
		if(mResource.MainKeyManager != null) {
			ListModuleControlButton.Initialize(this, mLayout.setObject("KeyManager",transform,new Vector3(0f,0f,0f),Vector3.one), ListModuleControlButton.Mode.Enter, new Vector3(clickFrame.width, clickFrame.height, 0f));
		}

		Touch.effect.set(clickFrame);
		
		createPointer(new Vector3(0f,-300f,0f),350);
	}
	
	public override void setShow() {
		if(Count < 1) { return; }
		panel.alpha = 1f;
		list.activeAll(true);
		int count = getMoveCount();
		mResource.Thread.frameTask = listMove(true,0,count);
	}
	
	public override IEnumerator inStartListMove(int count,bool isStart) {
		// The arrows are hidden only when the list actually moves.
		if(count != 0) {
			unsetClickFrame();
			leftArrow.alpha = 0f;
			rightArrow.alpha = 0f;
		}
		yield break;
	}
	
	public override IEnumerator inEndListMove(int count,bool isStart) {
		// Unity's overloaded null check ends the coroutine if the module was destroyed before it
		// resumed.
		if(this == null) {yield break;}
		leftArrow.color = Setting.MediaList.LeftArrow.color;
		rightArrow.color = Setting.MediaList.RightArrow.color;
		
		// Each named list keeps its own saved position.
		setPosition("MediaList" + name, ((MediaList)list).get().ID);
		yield break;
	}
	
	public override void setProcessDown() {
		Vector3 press = setAreaOffset(mLayout.input());
		if(press.x <= Setting.MediaList.LeftMoveX) {
			leftArrow.color = Setting.MediaList.ClickArrowColor;
		}
		else if(press.x >= Setting.MediaList.RightMoveX) {
			rightArrow.color = Setting.MediaList.ClickArrowColor;
		}
		else {}
	}
	
	public override void setProcessUp() {
		Vector3 press = setAreaOffset(mLayout.input());
		if(press.x <= Setting.MediaList.LeftMoveX) {
			// The left zone moves +1 and the right zone -1, unless the list is flicking, dragging
			// or isMoveDisable is set.
			if(!list.isFlick && !list.isDrag && !isMoveDisable) {mResource.Thread.frameTask = listMove(false,Setting.List.AnimationTime,1);}
		}
		else if(press.x >= Setting.MediaList.RightMoveX) {
			if(!list.isFlick && !list.isDrag && !isMoveDisable) {mResource.Thread.frameTask = listMove(false,Setting.List.AnimationTime,-1);}
		}
		else {
			unsetClickFrame();
			// Selection is blocked by flick or drag only.
			if(!list.isFlick && !list.isDrag) {
				mResource.Audio.audioPlay(controller.sClick());
				mResource.Thread.fixedTask = sendMessageProcess();
			}
		}
	}
	
	public override void PressDown() {
		Vector3 press = setAreaOffset(mLayout.input());
		if(press.x <= Setting.MediaList.LeftMoveX) {
			clickObj = null;
		}
		else if(press.x >= Setting.MediaList.RightMoveX) {
			clickObj = null;
		}
		else  {
			setClickFrame();
			clickObj = ((MediaList)list).get().item.obj;
			clickTfm = clickObj.transform;
			// The item is lowered by PressedMove here and raised by the same amount in PressUp.
			clickTfm.localPosition += Setting.Page.PressedMove;
		}
	}
	
	public override void PressUp() {
		if(clickObj == null) {return;}
		clickTfm.transform.localPosition -= Setting.Page.PressedMove;
	}
	
	public override IEnumerator sendMessageProcess() {
		while(mResource.Status.anime()) {
			yield return Setting.Main.AnimationWait;
		}
		// Sends the centered entry's ID once no animation is running.
		target.SendMessage(functionName, ((MediaList)list).get().ID);
	}
	
	public override void setClickFrame() {
		if(clickFrame == null) { return; }
		
		// Swaps in the centered item's own click sprite before playing the touch effect on it.
		clickFrame = ((MediaList)list).get().item.click;

		Touch.Play(clickFrame.cachedGameObject, clickFrame.cachedTransform, 1000L, Touch.effect.set(clickFrame), EffectController.EffectOption.Disable);
	}
	
	public override void unsetClickFrame() {
		if(clickFrame == null) { return; }
	}
	
	protected override int getMoveCount() {
		int count = 0;
		// The default target is GameRank as a string. The Mode entry "MediaListTarget", then any
		// saved position, override it in turn.
		targetID = string.Empty + mResource.Mode.setting.GameRank;
		if(mResource.Mode.isGetNow("MediaListTarget")) {
			targetID = mResource.Mode.now<string>("MediaListTarget",string.Empty);
		}
		targetID = getPosition("MediaList" + name, ((MediaList)list).get().ID, targetID);
		
		if(((MediaList)list).ContainsKey(targetID)) {
			// The loop always takes ListMinMove steps before checking IDs and gives up below
			// -LoopCount. For example, with a minimum of 2 it checks -2, -3 and so on until an ID
			// matches.
			for(; count > -Setting.List.ListMinMove || ((MediaList)list).get(count).ID != targetID ; count--) {
				if(count < -Setting.List.LoopCount) {
					break;
				}
			}
		}
		else {
			// An unknown target falls back to the minimum move.
			count = -Setting.List.ListMinMove;
		}
		return count;
	}
	
	protected override void setTargetID() {
		// Stores the centered ID so that getMoveCount can find it next time.
		mResource.Mode.set("MediaListTarget", ((MediaList)list).get().ID);
	}
}
