/*
 * Builds a horizontal music carousel, with arrow sprites, a selection frame, a sample-song player
 * and, outside Practice mode, a MusicInfoModule. Initialize copies its arguments into a disabled
 * component and calls setFrame once. Taps and key input come back through setProcessDown,
 * setProcessUp, PressDown and PressUp, which move the list or fire the callback. inStartListMove
 * and inEndListMove bracket each move: the first blanks the arrows and info, the second restores
 * them, saves the centred ID under a hashed PlayerPrefs key and plays its sample. getMoveCount
 * reads that saved key back to pick the starting offset, and in auto mode RandomMove spins the
 * list to a shuffled target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MusicListModule : ListModule {
	protected GameData.GameMode mode;
	protected MusicInfoModule musicInfo;
	public SampleSoundPlayer samplePlayer;
	public bool isTower;
	public bool isAutoFinish;
	public bool isRandomPlaying;
	// The list as its own type, so get() and mData give the MusicList entries.
	public new MusicList list { get { return (MusicList)base.list; } set { base.list = value; } }

	// Singleton
	public static MusicListModule Initialize(GameObject parent, string callback, GameData.GameMode gameMode, MusicList contentList, mScrollPanel viewType, mDesign designSetting, Vector3 gridSetting, string seInfomationModule, Vector3 windowSetting, Transform target, PageController controller, bool useMoveKey = false, bool isAuto = false) {
		// A new GameObject is created per call; the component stays disabled and setFrame runs
		// before it is returned.
		GameObject obj = new GameObject();
		MusicListModule m = obj.AddComponent<MusicListModule>();
		m.controller = controller;
		m.target = parent;
		m.functionName = callback;
		m.parent = target;
		m.position = windowSetting;
		m.list = contentList;
		// A null list or null mSource gives Count 0, and setFrame then returns before building
		// anything.
		m.Count = contentList != null && contentList.mSource != null ? contentList.mSource.Count : 0;
		m.scrollDesign = viewType;
		m.thumbDesign = designSetting;
		m.thumbGrid = gridSetting;
		m.sound = seInfomationModule;
		m.enabled = false;
		m.allowMulti = true;
		m.mode = gameMode;
		// isTower takes the useMoveKey argument and is later handed to MusicInfoModule.
		m.isTower = useMoveKey;
		m.isAuto = isAuto;

		m.setFrame();
		return m;
	}

	protected override void setFrame() {
		if(Count < 1) return;

		// 親枠の作成
		panel = mLayout.setPanel(gameObject, Setting.MusicList.Design.clone.set(parent).set(position));

		// 矢印の作成
		if(mode == GameData.GameMode.Practice) {
			// In Practice mode the arrows get an extra ArrowOffset and no info panel is built
			// below them.
			leftArrow = mLayout.setSpriteAttribute(mLayout.SpriteType.None, UIBasicSprite.Flip.Horizontally, mLayout.setSprite(Setting.MusicList.LeftArrow.clone.set(transform).add(Setting.MusicList.ArrowOffset).set(0)));
			rightArrow = mLayout.setSprite(Setting.MusicList.RightArrow.clone.set(transform).add(Setting.MusicList.ArrowOffset).set(0));
		} else {
			leftArrow = mLayout.setSpriteAttribute(mLayout.SpriteType.None, UIBasicSprite.Flip.Horizontally, mLayout.setSprite(Setting.MusicList.LeftArrow.clone.set(transform).set(0)));
			rightArrow = mLayout.setSprite(Setting.MusicList.RightArrow.clone.set(transform).set(0));
		}

		// 情報枠の作成
		if(mode != GameData.GameMode.Practice) {
			musicInfo = MusicInfoModule.Initialize(target, "setArtist", mode == GameData.GameMode.VS ? MusicInfoModule.Mode.VS : MusicInfoModule.Mode.Item, transform, new Vector3(0.0F, -305.0F, -9.0F), controller, isTower, isAuto);
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically, mLayout.setSprite(Setting.MusicInfo.Background.clone.set(transform)));
		}

		// リストモジュールの作成
		base.setFrame();
		// The collider and scrollPanel are read only after base.setFrame has run. Raising the
		// centre by half the info background height and shrinking the size by the full height
		// lifts the bottom edge by that height and keeps the top fixed; for a height of 100, the
		// centre rises 50, the size drops 100, and taps on the info strip no longer hit the list.
		if(mode != GameData.GameMode.Practice) {
			var col = gameObject.GetComponent<BoxCollider>();
			col.center += new Vector3(0.0F, Setting.MusicInfo.Background.scale.y / 2.0F, 0.0F);
			col.size -= new Vector3(0.0F, Setting.MusicInfo.Background.scale.y, 0.0F);
		}
		clickFrame = mLayout.setSprite(Setting.MusicList.Item.Select.clone.set(scrollPanel.transform).set(0));

		// キー操作
		if(mResource.MainKeyManager != null) {
			if(mode == GameData.GameMode.Practice) {
				ListModuleControlButton.Initialize(this, mLayout.setObject("KeyManager", transform, new Vector3(0.0F, 0.0F, 0.0F), Vector3.one), ListModuleControlButton.Mode.Enter, new Vector3(clickFrame.width, clickFrame.height, 0.0F));
			} else {
				// Outside Practice mode the key-control object sits 50 units higher, matching the
				// collider shrunk above.
				ListModuleControlButton.Initialize(this, mLayout.setObject("KeyManager", transform, new Vector3(0.0F, 50.0F, 0.0F), Vector3.one), ListModuleControlButton.Mode.Enter, new Vector3(clickFrame.width, clickFrame.height, 0.0F));
			}
		}

		// エフェクトをかけます
		Touch.effect.set(clickFrame);

		// サンプルサウンドプレイヤーの生成
		List<string> dataIDs = new List<string>();
		foreach(var item in list.mData) {
			// Only file entries with an ID that has data in Setting.Music.Data get a sample, so
			// folders and unknown IDs are skipped.
			if(item.Value.ID == null || item.Value.type != mParams.MusicFileType.File || !Setting.Music.Data.ContainsKey(item.Value.ID)) continue;
			dataIDs.Add(item.Value.ID);
		}
		samplePlayer = SampleSoundPlayer.Initialize(dataIDs);
	}

	// リストが動く直前（共通設定）
	public override IEnumerator inStartListMove(int count, bool isStart) {
		// A zero-step move changes nothing, so arrows, colours and info are left as they are.
		if(count == 0) yield break;

		unsetClickFrame();

		leftArrow.alpha = 0.0F;
		rightArrow.alpha = 0.0F;
		list.changeAll(Setting.MusicList.Item.Thumb.color);
		// The info panel is cleared one frame after the visual reset, and not on the first
		// positioning move.
		yield return null;
		if(!isStart) {
			if(musicInfo != null) {
				musicInfo.unset();
			}
		}
	}

	// リストが動いた後（共通設定）
	public override IEnumerator inEndListMove(int count, bool isStart) {
		// Unity's overloaded equality reports a destroyed component as null, so a move ending
		// after teardown stops here.
		if(this == null) yield break;

		if(!isAuto) {
			leftArrow.color = Setting.MusicList.LeftArrow.color;
			rightArrow.color = Setting.MusicList.RightArrow.color;
		}

		list.change(Setting.MusicList.UnDisableColor);

		// The key chosen by mode is the one getMoveCount reads, so the next open starts on this
		// song; any mode other than Tower or VS writes the practice key.
		if(mResource.Mode.mode == ModeData.Mode.Play_Tower_MusicSelect) {
			PlayerPrefs.SetString(mUtil.sha256("MusicTowerTarget"), list.get().ID);
		} else if(mResource.Mode.mode == ModeData.Mode.Play_VS_MusicSelect) {
			PlayerPrefs.SetString(mUtil.sha256("MusicVSTarget"), list.get().ID);
		} else {
			PlayerPrefs.SetString(mUtil.sha256("MusicPracticeTarget"), list.get().ID);
		}
		PlayerPrefs.Save();

		// データの更新
		yield return null;
		// The info panel is only refreshed after a real move.
		if(count != 0) {
			if(this == null) yield break;

			if(musicInfo != null) {
				musicInfo.set(list.get().ID, list.get().type, list.get().campaign, list.get().isBaught);
			}
		}

		// 音楽の再生
		if(!isAuto) {
			if(samplePlayer != null) {
				samplePlayer.Play(list.get().ID);
			}
		} else {
			// While isAutoFinish is false, each finished move starts RandomMove. RandomMove sets
			// the flag before its final move, so that move plays the sample instead.
			if(!isAutoFinish) {
				StartCoroutine(RandomMove());
			} else if(samplePlayer != null) {
				samplePlayer.Play(list.get().ID);
			}
		}
	}

	// リストが動く直前
	public override void setProcessDown() {
		// Positions at or beyond LeftMoveX or RightMoveX are arrow zones; only the middle band
		// counts as pressing the centred item.
		var pos = setAreaOffset(mLayout.input());

		if(pos.x <= Setting.MusicList.LeftMoveX) {
			leftArrow.color = Setting.MusicList.ClickArrowColor;
			return;
		}

		if(pos.x >= Setting.MusicList.RightMoveX) {
			rightArrow.color = Setting.MusicList.ClickArrowColor;
			return;
		}

		setClickFrame();

		leftArrow.alpha = 0.0F;
		rightArrow.alpha = 0.0F;
		list.changeAll(Setting.MusicList.Item.Thumb.color);
	}

	// リストが動いた後
	public override void setProcessUp() {
		var pos = setAreaOffset(mLayout.input());

		// 矢印
		if(pos.x <= Setting.MusicList.LeftMoveX) {
			// Arrow taps are ignored during a flick or drag or while isMoveDisable is set. Left
			// steps the list by +1 and right by -1.
			if(!list.isFlick && !list.isDrag && !isMoveDisable) {
				// 左へ移動
				mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, ( 1));
			}
		} else if(pos.x >= Setting.MusicList.RightMoveX) {
			if(!list.isFlick && !list.isDrag && !isMoveDisable) {
				// 右へ移動
				mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, (-1));
			}
		} else {
			// A centre tap still selects while isMoveDisable is set; only flick and drag block it.
			if(!list.isFlick && !list.isDrag) {
				mResource.Audio.audioPlay(controller.sClick());
				mResource.Thread.fixedTask = sendMessageProcess();
			}
		}
	}

	// アイテムを押してからの遷移（押したときに使用されます）
	public override void PressDown() {
		var pos = setAreaOffset(mLayout.input());

		if(pos.x <= Setting.MusicList.LeftMoveX) {
			// Clearing clickObj in the arrow zones makes PressUp skip its undo, so the nudge by
			// PressedMove is applied and removed in pairs.
			clickObj = null;
		} else if(pos.x >= Setting.MusicList.RightMoveX) {
			clickObj = null;
		} else {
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

	// 破棄の前処理
	public void PreDestroy() {
		// Call before destroying the object so the sample player is released.
		if(samplePlayer == null) return;

		samplePlayer.Destroy();
	}

	// コールバック
	public override IEnumerator sendMessageProcess() {
		while(mResource.Status.anime()) yield return Setting.Main.AnimationWait;

		// The callback waits until mResource.Status.anime() reports false, then sends the centred
		// ID by name to the target object.
		target.SendMessage(functionName, list.get().ID);
	}

	// 選択枠を合わせます
	public override void setClickFrame() {
		if(clickFrame == null) return;

		// The one shared frame is moved onto the centred item's position before the touch effect
		// plays on it.
		clickFrame.cachedTransform.localPosition = list.get().item.tfm.localPosition;
		Touch.Play(clickFrame.cachedGameObject, clickFrame.cachedTransform, 1000L, Touch.effect.set(clickFrame), EffectController.EffectOption.Disable);
	}

	// 選択枠を外します
	public override void unsetClickFrame() {
		if(clickFrame == null) return;
	}

	// ランダム変更
	public IEnumerator RandomMove() {
		// Seeding from the current Unix time gives a different spin each run. isRandomPlaying
		// stays true until the final landing wait ends.
		mResource.Random.seed((int)mUtil.DateTime2UnixTime(DateTime.UtcNow));
		isRandomPlaying = true;

		yield return null;
		yield return null;
		yield return null;
		yield return null;

		List<string> list2 = new List<string>();
		foreach(var item in list.mData) {
			list2.Add(item.Value.ID);
		}
		mUtil.sShuffle(list2);

		// The first shuffled ID becomes the landing target, so mData needs at least one entry.
		targetID = list2[0];

		yield return null;
		yield return null;
		yield return null;
		yield return null;

		// Three phases step left for 1 s, 1 s and 2 s, waiting a full, half and then quarter
		// animation time between steps, so the spin speeds up.
		float timer = mResource.Time.time + 1.0F;
		while(timer > mResource.Time.time) {
			// まず1つ左へ
			mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, -1);
			yield return new WaitForSeconds((mUtil.ms2s(Setting.List.AnimationTime) / 1.0F));
		}

		timer = mResource.Time.time + 1.0F;
		while(timer > mResource.Time.time) {
			// まず1つ左へ
			mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, -1);
			yield return new WaitForSeconds((mUtil.ms2s(Setting.List.AnimationTime) / 2.0F));
		}

		timer = mResource.Time.time + 2.0F;
		while(timer > mResource.Time.time) {
			mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, -1);
			yield return new WaitForSeconds((mUtil.ms2s(Setting.List.AnimationTime) / 4.0F));
		}

		int count = 0;
		isAutoFinish = true;
		// The search walks back from 0 until at least ListMinMove steps have passed and the entry
		// matches targetID, stopping once past LoopCount. With ListMinMove 3 and the target at -5,
		// count ends at -5.
		while(count > (-Setting.List.ListMinMove) || list.get(count).ID != targetID) {
			if(count < (-Setting.List.LoopCount)) break;
			count--;
		}
		mResource.Thread.frameTask = listMove(true, mUtil.CalcListTime(Setting.List.AnimationTime, (-mUtil.low(count, -list.mData.Count * 2))), mUtil.low(count, -list.mData.Count * 2));
		yield return new WaitForSeconds(1.0F);

		isRandomPlaying = false;
	}

	// カウント取得
	protected override int getMoveCount() {
		// targetID stays empty in modes with no saved key, which sends the search to the fallback
		// branches.
		int count = 0;

		targetID = string.Empty;
		if(mResource.Mode.mode == ModeData.Mode.Play_Tower_MusicSelect) {
			if(PlayerPrefs.HasKey(mUtil.sha256("MusicTowerTarget"))) {
				targetID = PlayerPrefs.GetString(mUtil.sha256("MusicTowerTarget"), string.Empty);
			}
		} else if(mResource.Mode.mode == ModeData.Mode.Play_VS_MusicSelect) {
			if(PlayerPrefs.HasKey(mUtil.sha256("MusicVSTarget"))) {
				targetID = PlayerPrefs.GetString(mUtil.sha256("MusicVSTarget"), string.Empty);
			}
		} else if(mResource.Mode.mode == ModeData.Mode.Item_Music || mResource.Mode.mode == ModeData.Mode.Play_Practice_MusicSelect) {
			if(PlayerPrefs.HasKey(mUtil.sha256("MusicPracticeTarget"))) {
				targetID = PlayerPrefs.GetString(mUtil.sha256("MusicPracticeTarget"), string.Empty);
			}
		}

		// チュートリアル対応
		if(mResource.User.tutorialMode == TutorialController.Mode.Shop && mResource.User.tutorialModeSeq >= TutorialController.Shop.Item.SwitchMusicGenre) {
			while(count > (-Setting.List.ListMinMove) || list.get(count).type != mParams.MusicFileType.Folder || string.IsNullOrEmpty(list.get(count).ID)) {
				if(count < (-Setting.List.LoopCount)) break;
				count--;
			}
		} else if(mResource.User.tutorialMode == TutorialController.Mode.Support) {
			while(count > (-Setting.List.ListMinMove) || list.get(count).type != mParams.MusicFileType.Folder) {
				if(count < (-Setting.List.LoopCount)) break;
				count--;
			}
		} else if(!string.IsNullOrEmpty(targetID) && list.ContainsKey(targetID)) {
			while(count > (-Setting.List.ListMinMove) || list.get(count).ID != targetID) {
				if(count < (-Setting.List.LoopCount)) break;
				count--;
			}
		} else if(mResource.Mode.isGet("EventGenreWeekly") && !string.IsNullOrEmpty(targetID) && list.ContainsKey(targetID) && Setting.Music.Data.ContainsKey(list.get(count).ID)) {
			while(count > (-Setting.List.ListMinMove) || (int)mParams.GenreDayType[Setting.Music.Data[list.get(count).ID].music.genre] != mResource.Mode.get<int>("EventGenreWeekly", 0)) {
				if(count < (-Setting.List.LoopCount)) break;
				count--;
			}
		} else if(mResource.Mode.isGet("EventGenreMonthly") && !string.IsNullOrEmpty(targetID) && list.ContainsKey(targetID) && Setting.Music.Data.ContainsKey(list.get(count).ID)) {
			while(count > (-Setting.List.ListMinMove) || mParams.GenreDateType[Setting.Music.Data[list.get(count).ID].music.genre] != mResource.Mode.get<int>("EventGenreMonthly", 0)) {
				if(count < (-Setting.List.LoopCount)) break;
				count--;
			}
		} else {
			while(count > (-Setting.List.ListMinMove) || list.get(count).type == mParams.MusicFileType.Folder) {
				if(count < (-Setting.List.LoopCount)) break;
				count--;
			}
		}

		// ループ処理
		return mUtil.low(count, -list.mData.Count * 2);
	}

	// 中心にあるデータのIDを保存
	protected override void setTargetID() {
		// The centred ID is also kept in mode data under "ListTarget".
		mResource.Mode.set("ListTarget", list.get().ID);
	}
}
