/*
 * Shows the post-clear bonus sequence: a rotating set of small windows, each sliding and fading in
 * with a bonus name and value, then fading out. setFrame builds the windows. For every bonus that
 * has an experience or gold multiplier, it also creates a show coroutine already stepped to its
 * first yield, plus the setBonus coroutine that decides which bonuses apply. setBonus calls
 * setShow for each earned bonus, which scales the battle's maxExp or maxMoney and hands the
 * matching parked show coroutine to mResource.Thread.gameTask. All show runs share skillWindowSeq
 * and move, so a run's slot and position are fixed when it resumes, not when it is created.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameBonusWindow : mObject
{
	//コントローラ
	public GameController controller;

	//親オブジェクト
	public Transform parent;

	//ウィンドウのオブジェクト番号
	public int skillWindowSeq = 0;

	//ウィンドウフレーム配列
	public SkillWinow[] skillWindow;

	//移動値
	public Vector3 move = new Vector3();

	//ポーズ中の待ち時間
	public WaitForSeconds time;

	//モジュール名
	public string ModuleName = "GameBonusWindow";

	/* フレーム初期化 */
	public static GameBonusWindow Initialize(Transform transform, GameController controller)
	{
		// Builds a fresh GameObject for the component; parent must be set before setFrame, which
		// reads it for the panel, and show later uses controller for sound.
		GameObject frameObject = new GameObject();
		GameBonusWindow frame = frameObject.AddComponent<GameBonusWindow>();
		frame.controller = controller;
		frame.parent = transform;

		frame.setFrame();

		return frame;
	}

	/* フレーム表示 */
	public virtual void setFrame()
	{
		//パネル
		if (!mResource.Instance.scene.isLandscape)
		{
			// Portrait and landscape use separate panel designs; show reads the matching design
			// position when placing each window.
			panel = mLayout.setPanel(gameObject, Setting.Game.BonusWindow.Design.clone.set(ModuleName).set(parent));
		}
		else
		{
			panel = mLayout.setPanel(gameObject, Setting.Game.BonusWindow.DesignLandscape.clone.set(ModuleName).set(parent));
		}

		//オブジェクト数に合わせてウィンドウを設定
		skillWindowSeq = 0;
		// One slot per configured window; show picks among them by cycling skillWindowSeq.
		skillWindow = new SkillWinow[Setting.Game.BonusWindow.Window.Count];
		for (int i = 0; i < Setting.Game.BonusWindow.Window.Count; i++)
		{
			//ウィンドウ枠
			GameObject windowObj = mLayout.setObject(Setting.Game.BonusWindow.Window.Panel.clone.set(transform));
			UISprite icon = mLayout.setSprite(Setting.Game.BonusWindow.Window.Icon.clone.set(windowObj.transform).set(UIBasicSprite.Type.Sliced));
			icon.centerType = UIBasicSprite.AdvancedType.Tiled;
			UILabel name = mLayout.setLabel(Setting.Game.BonusWindow.Window.Label.clone.set(windowObj.transform));
			UILabel point = mLayout.setLabel(Setting.Game.BonusWindow.Window.Point.clone.set(windowObj.transform));
			// Window parts start disabled; show enables them only while it animates them and
			// disables them again at the end.
			mUtil.disableHeavy(icon);
			mUtil.disableHeavy(name);
			mUtil.disableHeavy(point);
			// show steps these effects itself by calling c() while chk() is true, matching the
			// Manual option; each slot gets its own uniquely named pair so slots never share
			// effect state.
			var fadeIn = EffectController<SlideWindowEffect>.Prewarm(gameObject, "BonusWindowFadeIn" + i, new SlideWindowEffect(), new EffectController.EffectOption[] {
				EffectController.EffectOption.Manual,
				EffectController.EffectOption.NeverSleep,
			});
			var fadeOut = EffectController<SlideWindowEffect>.Prewarm(gameObject, "BonusWindowFadeOut" + i, new SlideWindowEffect(), new EffectController.EffectOption[] {
				EffectController.EffectOption.Manual,
				EffectController.EffectOption.NeverSleep,
			});

			skillWindow[i] = new SkillWinow(windowObj, icon, name, point, fadeIn, fadeOut);
		}

		//ボーナス関数生成
		bonusFunc = setBonus();
		// Advances setBonus only to its first yield, so nothing is activated or awarded yet; the
		// rest runs when bonusFunc is resumed.
		bonusFunc.MoveNext();

		//ボーナス項目情報
		expVal = new Dictionary<mParams.GameClearBonus, IEnumerator>();
		goldVal = new Dictionary<mParams.GameClearBonus, IEnumerator>();
		windowVal = new Dictionary<mParams.GameClearBonus, SkillWinow>(16);
		// Prepares one show coroutine per bonus and reward kind found in the multiplier tables; a
		// bonus in neither table gets no entry, and setShow skips it by checking the same tables.
		// The value text is the localized format filled with the reward word and the multiplier.
		foreach (mParams.GameClearBonus idx in Enum.GetValues(typeof(mParams.GameClearBonus)))
		{
			if (mParams.GameClearExpBonus.ContainsKey(idx))
			{
				var exp = show(Localization.Get("GameBonusSub_" + idx.ToString()), String.Format(Localization.Get("GameBonus_" + idx.ToString()), Localization.Get("ThisExp"), mParams.GameClearExpBonus[idx]), false);
				// Stepping once parks the coroutine at its first yield, before skillWindowSeq or
				// move change, so creating all these entries leaves the shared state untouched.
				exp.MoveNext();
				expVal.Add(idx, exp);
			}

			if (mParams.GameClearGoldBonus.ContainsKey(idx))
			{
				var gold = show(Localization.Get("GameBonusSub_" + idx.ToString()), String.Format(Localization.Get("GameBonus_" + idx.ToString()), Localization.Get("ThisGold"), mParams.GameClearGoldBonus[idx]), false);
				gold.MoveNext();
				goldVal.Add(idx, gold);
			}
		}

		//座標初期化
		move = transform.localPosition;
		// Runs one display with isTest true: no sound and no hold time, and it ends by
		// deactivating this object. It also advances skillWindowSeq and move, so later bonus
		// windows start from the next slot and offset.
		mResource.Thread.gameTask = show("[ff0000]999999[-]9[0000ff]99[b]99[/b]99[-]", "[ffff00]99999[-]9999", true);

		//ポーズ中の待ち時間
		time = new WaitForSeconds(Setting.Game.BonusWindow.WindowWait);

		Started = true;
	}

	//ボーナス項目
	public System.Collections.IEnumerator bonusFunc;

	//経験値ボーナス
	public float exp = 0.0f;
	/// <summary>
	/// Each value is a single-use iterator, so a given bonus can be displayed once per setFrame
	/// call.
	/// </summary>
	public Dictionary<mParams.GameClearBonus, System.Collections.IEnumerator> expVal;

	//ゴールドボーナス
	public float gold = 0.0f;
	public Dictionary<mParams.GameClearBonus, IEnumerator> goldVal;

	//ボーナスポイントのパネル情報
	public UIPanel panel;
	public Dictionary<mParams.GameClearBonus, SkillWinow> windowVal;
	/// <summary>
	/// Handles for one display slot; pTrans caches panel.transform for the repositioning done in
	/// show.
	/// </summary>
	public struct SkillWinow
	{
		public GameObject panel;
		public Transform pTrans;
		public UISprite icon;
		public UILabel name;
		public UILabel point;
		public EffectController<SlideWindowEffect> fadeIn;
		public EffectController<SlideWindowEffect> fadeOut;

		public SkillWinow(GameObject panel, UISprite icon, UILabel name, UILabel point, EffectController<SlideWindowEffect> fadeIn, EffectController<SlideWindowEffect> fadeOut)
		{
			this.panel = panel;
			this.pTrans = panel.transform;
			this.icon = icon;
			this.name = name;
			this.point = point;
			this.fadeIn = fadeIn;
			this.fadeOut = fadeOut;
		}
	}

	//ボーナス表示タイプ
	public enum Type
	{
		Exp,
		Gold,
	}

	// ボーナス一覧開始
	public IEnumerator setBonus()
	{
		// setFrame takes this first step; the object is activated on the second step and
		// isGetBonus is set on the third.
		yield return null;
		gameObject.SetActive(true);
		yield return null;

		//演出開始
		mResource.Game.isGetBonus = true;

		//コンボボーナス
		if (mResource.Game.battle.isComboBonus)
		{
			// Each earned bonus gets one setShow call followed by one yield, so a single bonus is
			// applied per step of this coroutine.
			setShow(mParams.GameClearBonus.ComboSkill, GameBonusWindow.Type.Gold);
			yield return null;
		}

		//フィーバーボーナス
		if (mResource.Game.battle.isFeverBonus)
		{
			setShow(mParams.GameClearBonus.FeverSkill, GameBonusWindow.Type.Gold);
			yield return null;
		}

		//ダメージ量ボーナス
		if (mResource.Game.battle.numDamage > mResource.Game.battle.numDamageToMe)
		{
			// Awarded only when damage dealt strictly exceeds damage taken; a tie earns nothing.
			setShow(mParams.GameClearBonus.Damage, GameBonusWindow.Type.Exp);
			yield return null;
		}

		//フィーバーボーナス
		if (mResource.Game.battle.isFever)
		{
			setShow(mParams.GameClearBonus.Fever, GameBonusWindow.Type.Gold);
			yield return null;
		}

		//PerfectとFantasticだけで得点の何%占めていたか
		if ((mResource.Game.battle.getPercent(GameData.PlayPoint.Perfect) + mResource.Game.battle.getPercent(GameData.PlayPoint.Fantastic)) >= 100)
		{
			// Tiers are exclusive and checked from high to low on the summed Perfect and Fantastic
			// percentages: 85 gives only the Perfect80 experience bonus, while 100 or more gives
			// Perfect100 for both experience and gold.
			setShow(mParams.GameClearBonus.Perfect100, GameBonusWindow.Type.Exp);
			yield return null;

			setShow(mParams.GameClearBonus.Perfect100, GameBonusWindow.Type.Gold);
			yield return null;
		}
		else if ((mResource.Game.battle.getPercent(GameData.PlayPoint.Perfect) + mResource.Game.battle.getPercent(GameData.PlayPoint.Fantastic)) >= 90)
		{
			setShow(mParams.GameClearBonus.Perfect90, GameBonusWindow.Type.Exp);
			yield return null;
		}
		else if ((mResource.Game.battle.getPercent(GameData.PlayPoint.Perfect) + mResource.Game.battle.getPercent(GameData.PlayPoint.Fantastic)) >= 80)
		{
			setShow(mParams.GameClearBonus.Perfect80, GameBonusWindow.Type.Exp);
			yield return null;
		}

		//フルコンボ
		if (mResource.Game.battle.numMiss < 1)
		{
			// numMiss below 1 means no misses, and a full combo awards both experience and gold.
			setShow(mParams.GameClearBonus.FullCombo, GameBonusWindow.Type.Exp);
			yield return null;

			setShow(mParams.GameClearBonus.FullCombo, GameBonusWindow.Type.Gold);
			yield return null;
		}
	}

	/* 表示情報設定 */
	public void setShow(mParams.GameClearBonus bonus, GameBonusWindow.Type type)
	{
		if (type == GameBonusWindow.Type.Exp)
		{
			if (mParams.GameClearExpBonus.ContainsKey(bonus))
			{
				// Multipliers compound on whatever earlier bonuses left, and the long cast
				// truncates: maxExp 1000 with 1.5 becomes 1500, then 1.2 gives 1800. The header
				// receives the total cast to int.
				mResource.Game.battle.maxExp = (long)(mResource.Game.battle.maxExp * mParams.GameClearExpBonus[bonus]);
				// Replaces whatever is in the shared task slot with the parked show coroutine for
				// this bonus.
				mResource.Thread.gameTask = expVal[bonus];
				controller.header.updateCount(GameHeaderModule.Type.Exp, (int)mResource.Game.battle.maxExp);
			}
		}
		else
		{
			if (mParams.GameClearGoldBonus.ContainsKey(bonus))
			{
				// Gold works like experience but scales maxMoney and updates the header's Point
				// counter.
				mResource.Game.battle.maxMoney = (long)(mResource.Game.battle.maxMoney * mParams.GameClearGoldBonus[bonus]);
				mResource.Thread.gameTask = goldVal[bonus];
				controller.header.updateCount(GameHeaderModule.Type.Point, (int)mResource.Game.battle.maxMoney);
			}
		}
	}

	// スキル取得時表示
	public virtual IEnumerator show(string msg1, string msg2, bool isTest)
	{
		// Coroutines created in setFrame wait here, so the slot choice below happens on the first
		// resume, in the order they are resumed.
		yield return null;

		//切り替え
		if (skillWindowSeq >= (Setting.Game.BonusWindow.Window.Count - 1))
		{
			// Wraps after the last slot. Starting from 0, the first run uses slot 1, so with three
			// windows the order is 1, 2, 0, 1; with one window it stays 0.
			skillWindowSeq = 0;
		}
		else
		{
			skillWindowSeq++;
		}
		int seq = skillWindowSeq;

		//移動
		if (!mResource.Instance.scene.isLandscape)
		{
			// Places the slot at the negated cumulative offset plus the design position. move then
			// grows by AnimationMove, and the fade-in slides from that updated move one more step
			// further.
			skillWindow[seq].pTrans.localPosition = -(move + Setting.Game.BonusWindow.AnimationMove) + Setting.Game.BonusWindow.Design.position;
		}
		else
		{
			skillWindow[seq].pTrans.localPosition = -(move + Setting.Game.BonusWindow.AnimationMove) + Setting.Game.BonusWindow.DesignLandscape.position;
		}
		move += Setting.Game.BonusWindow.AnimationMove;
		yield return null;

		//値を変更
		skillWindow[seq].name.text = msg1;
		skillWindow[seq].point.text = msg2;
		yield return null;
		// With no value text, the name label is fitted to the full label width instead of its
		// normal scale.
		if (string.IsNullOrEmpty(msg2))
		{
			skillWindow[seq].name.cachedTransform.localScale = mLayout.setLabelWidth(skillWindow[seq].name.text, Setting.Game.BonusWindow.Window.FullLabelSize, Setting.Game.BonusWindow.Window.Label.fontStyle.size, 1.0f);
		}
		else
		{
			skillWindow[seq].name.cachedTransform.localScale = mLayout.setLabelWidth(skillWindow[seq].name.text, Setting.Game.BonusWindow.Window.Label.scale, Setting.Game.BonusWindow.Window.Label.fontStyle.size, 1.0f);
		}
		skillWindow[seq].point.cachedTransform.localScale = mLayout.setLabelWidth(skillWindow[seq].point.text, Setting.Game.BonusWindow.Window.Point.scale, Setting.Game.BonusWindow.Window.Point.fontStyle.size, 1.0f);
		yield return null;

		//初期化
		skillWindow[seq].icon.color = mLayout.color(skillWindow[seq].icon.color, 0);
		skillWindow[seq].name.alpha = 0.0f;
		skillWindow[seq].point.alpha = 0.0f;
		mUtil.enableHeavy(skillWindow[seq].icon);
		mUtil.enableHeavy(skillWindow[seq].name);
		mUtil.enableHeavy(skillWindow[seq].point);

		//音
		if (!isTest)
		{
			controller.audio.Combo.Play();
		}

		//エフェクト始動
		skillWindow[seq].fadeIn.Play(cachedGameObject, cachedTransform, (long)Setting.Game.BonusWindow.Window.AnimationTime, skillWindow[seq].fadeIn.clone.set(skillWindow[seq].icon, skillWindow[seq].name, skillWindow[seq].point, 0, 255, move, move + Setting.Game.BonusWindow.AnimationMove, mTransform.EASETYPE.QUAD_OUT), EffectController.TimeResource.Seek, new EffectController.EffectOption[]{});

		//エフェクト待ち
		while (skillWindow[seq].fadeIn.chk())
		{
			// Steps the manual effect once per frame until chk() reports it finished.
			skillWindow[seq].fadeIn.c();
			yield return null;
		}

		//テストなら表示待ちしない
		if (!isTest)
		{
			//表示待ち
			double timer = mResource.Time.time + Setting.Game.BonusWindow.WaitTime;
			// Holds the window for WaitTime seconds of mResource.Time before fading out; test runs
			// skip this hold.
			while (timer >= mResource.Time.time)
			{
				yield return null;
			}
		}

		//エフェクト始動
		skillWindow[seq].fadeOut.Play(skillWindow[seq].panel, skillWindow[seq].pTrans, (long)Setting.Game.BonusWindow.Window.AnimationTime, skillWindow[seq].fadeOut.clone.set(skillWindow[seq].icon, skillWindow[seq].name, skillWindow[seq].point, 255, 0, mTransform.EASETYPE.NONE), EffectController.TimeResource.Seek, new EffectController.EffectOption[]{});

		//エフェクト待ち
		while (skillWindow[seq].fadeOut.chk())
		{
			skillWindow[seq].fadeOut.c();
			yield return null;
		}

		//終了イベント
		mUtil.disableHeavy(skillWindow[seq].icon);
		// Disables the slot's parts again so a later show run can reuse the slot from a hidden
		// state.
		mUtil.disableHeavy(skillWindow[seq].name);
		mUtil.disableHeavy(skillWindow[seq].point);

		//終了
		if (isTest)
		{
			//結果用特殊-テストなら終了する
			gameObject.SetActive(false);
		}
	}
}
