/*
 * Drives a horizontal scout carousel whose length is set by the game level labels. Initialize
 * builds the frame once. Centre taps press the item and send its ID to the target object by name,
 * and arrow taps step the list. Each finished move saves the centred ID under a key built from the
 * object's name. getMoveCount restores that saved ID, or else the current game rank, as the
 * starting offset, and the first move starts auto-play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoutListModule : ListModule {
	// The list as its own type, so get() and mData give the ScoutList entries.
	public new ScoutList list { get { return (ScoutList)base.list; } set { base.list = value; } }
	// Singleton
	public static ScoutListModule Initialize(GameObject target, string functionName, ScoutList list, mScrollPanel scrollDesign, mDesign thumbDesign, Vector3 thumbGrid, string sound, Vector3 position, Transform transform, PageController controller) {
		GameObject obj = new GameObject();
		ScoutListModule m = obj.AddComponent<ScoutListModule>();
		m.controller = controller;
		m.target = target;
		m.functionName = functionName;
		m.parent = transform;
		m.position = position;
		m.list = list;
		// Count comes from the level label table minus one, not from the list size, and allowMulti
		// is off.
		m.Count = GameData.GameLevelLabel.Length - 1;
		m.scrollDesign = scrollDesign;
		m.thumbDesign = thumbDesign;
		m.thumbGrid = thumbGrid;
		m.sound = sound;
		m.enabled = false;
		m.allowMulti = false;

		m.setFrame();
		return m;
	}

	protected override void setFrame() {
		if(Count < 1) return;

		// 親枠の作成
		panel = mLayout.setPanel(gameObject, Setting.ScoutList.Design.clone.set(parent).set(position));

		// リストモジュールの作成
		base.setFrame();
		clickFrame = mLayout.setSprite(Setting.ScoutList.Select.clone.set(scrollPanel.transform).set(0));

		// キー操作
		if(mResource.MainKeyManager != null) {
			// Key control uses a fixed 600 by 600 area, not the frame size.
			ListModuleControlButton.Initialize(this, mLayout.setObject("KeyManager", transform, new Vector3(0.0F, 0.0F, 0.0F), Vector3.one), ListModuleControlButton.Mode.Enter, new Vector3(600.0F, 600.0F, 0.0F));
		}

		// エフェクトをかけます
		Touch.effect.set(clickFrame);

		// ポインターを作ります
		createPointer(new Vector3(290.0F, 310.0F, 0.0F), 150);
	}

	// リストが動く直前（共通設定）
	public override IEnumerator inStartListMove(int count, bool isStart) {
		if(count == 0) yield break;

		unsetClickFrame();
	}

	// リストが動いた後（共通設定）
	public override IEnumerator inEndListMove(int count, bool isStart) {
		if(this == null) yield break;

		// データの保存
		setPosition("ScoutList" + name, list.get().ID);

		// 最初
		if(isStart) {
			Play(Setting.ScoutList.AutoPlayTime);
		}
	}

	// リストが動く直前
	public override void setProcessDown() {
		// The offset is computed but nothing changes on press-down; arrow and frame feedback come
		// in PressDown and setProcessUp.
		var pos = setAreaOffset(mLayout.input());
	}

	// リストが動いた後
	public override void setProcessUp() {
		var pos = setAreaOffset(mLayout.input());

		// 矢印
		if(pos.x <= Setting.ScoutList.LeftMoveX) {
			if(!list.isFlick && !list.isDrag && !isMoveDisable) {
				// 左へ移動
				mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, ( 1));
			}
		} else if(pos.x >= Setting.ScoutList.RightMoveX) {
			if(!list.isFlick && !list.isDrag && !isMoveDisable) {
				// 右へ移動
				mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, (-1));
			}
		} else {
			// A centre tap clears the frame before the move checks, and the callback then runs
			// only when not flicking or dragging.
			unsetClickFrame();
			if(!list.isFlick && !list.isDrag) {
				mResource.Audio.audioPlay(controller.sClick());
				mResource.Thread.fixedTask = sendMessageProcess();
			}
		}
	}

	// アイテムを押してからの遷移（押したときに使用されます）
	public override void PressDown() {
		var pos = setAreaOffset(mLayout.input());

		if(pos.x <= Setting.ScoutList.LeftMoveX) {
			clickObj = null;
		} else if(pos.x >= Setting.ScoutList.RightMoveX) {
			clickObj = null;
		} else {
			// The frame is set before the nudge, so the effect follows the item about to be
			// pressed.
			setClickFrame();

			clickObj = list.get().item.obj;
			clickTfm = clickObj.transform;
			clickTfm.localPosition += Setting.Page.PressedMove;
		}
	}

	// アイテムを押してからの遷移（押したときに使用されます）
	public override void PressUp() {
		if(clickObj == null) return;

		clickTfm.localPosition -= Setting.Page.PressedMove;
	}

	// コールバック（コールで処理されます）
	public override IEnumerator sendMessageProcess() {
		while(mResource.Status.anime()) yield return Setting.Main.AnimationWait;

		target.SendMessage(functionName, list.get().ID);
	}

	// 選択枠を合わせます
	public override void setClickFrame() {
		if(clickFrame == null) return;

		// The frame field is swapped for the centred item's own click sprite rather than moved, so
		// it tracks whichever item was last pressed.
		clickFrame = list.get().item.click;
		Touch.Play(clickFrame.cachedGameObject, clickFrame.cachedTransform, 1000L, Touch.effect.set(clickFrame), EffectController.EffectOption.Disable);
	}

	// 選択枠を外します
	public override void unsetClickFrame() {
		if(clickFrame == null) return;
	}

	// カウント取得
	protected override int getMoveCount() {
		int count = 0;

		// カウント取得
		targetID = string.Empty + mResource.Mode.setting.GameRank;
		if(mResource.Mode.isGetNow("ScoutListTarget")) {
			targetID = mResource.Mode.now<string>("ScoutListTarget", string.Empty);
		}

		// 最初
		targetID = getPosition("ScoutList" + name, list.get().ID, targetID);

		if(list.ContainsKey(targetID)) {
			while(count > (-Setting.List.ListMinMove) || list.get(count).ID != targetID) {
				if(count < (-Setting.List.LoopCount)) break;
				count--;
			}
		} else {
			// An unknown target still moves the list by the minimum step count, unlike a found
			// one, and the result is returned without a wrap adjustment.
			count = (-Setting.List.ListMinMove);
		}

		return count;
	}

	// 中心にあるデータのIDを保存
	protected override void setTargetID() {
		// Writes the ID that getMoveCount reads back through isGetNow and now.
		mResource.Mode.set("ScoutListTarget", list.get().ID);
	}
}
