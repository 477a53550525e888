/*
 * Level picker built on ListModule. Presses in the left or right edge zones step the list one
 * entry, and a press in the middle selects the centered level and sends it to target. setFrame
 * creates the panel and arrows, lets the base class build the list, then adds the selection frame,
 * optional key control and pointer. setShow computes how many steps bring the remembered level to
 * the center. inEndListMove saves the centered ID under a per-name key, so the list reopens where
 * it was left.
 */
using UnityEngine;
using System.Collections;

public class LevelListModule : ListModule {
	public static LevelListModule Initialize(
		GameObject target,
		string functionName,
		LevelList list,
		mScrollPanel scrollDesign,
		mDesign thumbDesign,
		Vector3 thumbGrid,
		string sound,
		Vector3 position,
		Transform transform,
		PageController controller
	) {
		GameObject o = new GameObject();
		LevelListModule p = o.AddComponent<LevelListModule>();
		p.controller = controller;
		p.target = target;
		p.functionName = functionName;
		p.parent = transform;
		p.position = position;
		p.list = list;
		// Count is the label count minus one. For example, 4 labels give Count 3; a Count below 1
		// makes setFrame and setShow return early.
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
		// Returning here leaves panel unset, which is why setShow repeats the same Count check
		// before using it.
		if(Count < 1) { return; }
		panel = mLayout.setPanel(gameObject, Setting.LevelList.Design.clone.set(parent).set(position));
		
		rightArrow = mLayout.setSprite(Setting.LevelList.RightArrow.clone.set(transform).set(0));
		// The left arrow uses its own sprite, flipped horizontally.
		leftArrow = mLayout.setSpriteAttribute(mLayout.SpriteType.None,UIBasicSprite.Flip.Horizontally,mLayout.setSprite(Setting.LevelList.LeftArrow.clone.set(transform).set(0)));
		
		base.setFrame();
		
		clickFrame = mLayout.setSprite(Setting.LevelList.Select.clone.set(scrollPanel.transform).set(0));
		// Key control is added only when a main key manager exists, and it is sized to the click
		// frame.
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
		// A move of zero steps leaves the arrows and frame untouched.
		if(count != 0) {
			unsetClickFrame();
			leftArrow.alpha = 0f;
			rightArrow.alpha = 0f;
		}
		yield break;
	}
	
	public override IEnumerator inEndListMove(int count,bool isStart) {
		// A destroyed Unity object compares equal to null, so this stops a coroutine that resumes
		// after the module was destroyed.
		if(this == null) {yield break;}
		leftArrow.color = Setting.LevelList.LeftArrow.color;
		rightArrow.color = Setting.LevelList.RightArrow.color;
		
		setPosition("LevelList" + name, ((LevelList)list).get().ID);
		yield break;
	}
	
	public override void setProcessDown() {
		Vector3 press = setAreaOffset(mLayout.input());
		// Both bounds are inclusive; presses between LeftMoveX and RightMoveX count as the centre
		// zone.
		if(press.x <= Setting.LevelList.LeftMoveX) {
			leftArrow.color = Setting.LevelList.ClickArrowColor;
		}
		else if(press.x >= Setting.LevelList.RightMoveX) {
			rightArrow.color = Setting.LevelList.ClickArrowColor;
		}
		else {}
	}
	
	public override void setProcessUp() {
		Vector3 press = setAreaOffset(mLayout.input());
		if(press.x <= Setting.LevelList.LeftMoveX) {
			// The left zone moves by +1 and the right zone by -1. Moves are ignored while the list
			// is flicking or dragging, or while isMoveDisable is set.
			if(!list.isFlick && !list.isDrag && !isMoveDisable) {mResource.Thread.frameTask = listMove(false,Setting.List.AnimationTime,1);}
		}
		else if(press.x >= Setting.LevelList.RightMoveX) {
			if(!list.isFlick && !list.isDrag && !isMoveDisable) {mResource.Thread.frameTask = listMove(false,Setting.List.AnimationTime,-1);}
		}
		else {
			unsetClickFrame();
			// Selection checks flick and drag but not isMoveDisable.
			if(!list.isFlick && !list.isDrag) {
				mResource.Audio.audioPlay(controller.sClick());
				mResource.Thread.fixedTask = sendMessageProcess();
			}
		}
	}
	
	public override void PressDown() {
		Vector3 press = setAreaOffset(mLayout.input());
		if(press.x <= Setting.LevelList.LeftMoveX) {
			// Clearing clickObj tells PressUp there is no sunk item to restore.
			clickObj = null;
		}
		else if(press.x >= Setting.LevelList.RightMoveX) {
			clickObj = null;
		}
		else  {
			setClickFrame();
			clickObj = ((LevelList)list).get().item.obj;
			clickTfm = clickObj.transform;
			// Sinks the item by PressedMove; PressUp subtracts the same offset, so each press and
			// release must pair up.
			clickTfm.localPosition += Setting.Page.PressedMove;
		}
	}
	
	public override void PressUp() {
		if(clickObj == null) {return;}
		clickTfm.transform.localPosition -= Setting.Page.PressedMove;
	}
	
	public override IEnumerator sendMessageProcess() {
		// Polls every AnimationWait until no animation is running, so the message is never sent
		// mid-animation.
		while(mResource.Status.anime()) {
			yield return Setting.Main.AnimationWait;
		}
		target.SendMessage(functionName, ((LevelList)list).get().level);
	}
	
	public override void setClickFrame() {
		if(clickFrame == null) { return; }
		
		// After the first creation, clickFrame is replaced by the centered item's own click
		// sprite.
		clickFrame = ((LevelList)list).get().item.click;

		Touch.Play(clickFrame.cachedGameObject, clickFrame.cachedTransform, 1000L, Touch.effect.set(clickFrame), EffectController.EffectOption.Disable);
	}
	
	public override void unsetClickFrame() {
		if(clickFrame == null) { return; }
	}
	
	protected override int getMoveCount() {
		int count = 0;
		// Target priority is a saved position entry, then the Mode entry "LevelListTarget", then
		// GameRank as a string.
		targetID = string.Empty + mResource.Mode.setting.GameRank;
		if(mResource.Mode.isGetNow("LevelListTarget")) {
			targetID = mResource.Mode.now<string>("LevelListTarget",string.Empty);
		}
		targetID = getPosition("LevelList" + name, ((LevelList)list).get().ID, targetID);
		
		if(((LevelList)list).ContainsKey(targetID)) {
			// Steps at least ListMinMove times, then stops at the target. With ListMinMove 3,
			// count runs 0, -1, -2 regardless and stops at -3 or later on the first entry whose ID
			// matches. The walk gives up below -LoopCount.
			for(; count > -Setting.List.ListMinMove || ((LevelList)list).get(count).ID != targetID ; count--) {
				if(count < -Setting.List.LoopCount) {
					break;
				}
			}
		}
		else {
			// A target that is not in the list still gets the minimum move.
			count = -Setting.List.ListMinMove;
		}
		return count;
	}
	
	protected override void setTargetID() {
		mResource.Mode.set("LevelListTarget", ((LevelList)list).get().ID);
	}
}
