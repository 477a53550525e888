/*
 * Plays the harmony bonus for note n as a coroutine, advancing roughly one step per frame. The own
 * side plays when the target is Me and the enemy side plays otherwise; k is a member index, or
 * negative for the main unit. It exits early when play has retired, the score is on its last note,
 * or the game is in a practice, tutorial or adjust mode. It also exits when that side's harmony
 * for the note has already run or is None. Otherwise it marks the harmony as run, shows the
 * HARMONY banner, and then either heals with a life gauge animation or fully charges skills with a
 * text animation. isHarmony covers the banner and effect, and colosseum games log the result.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SpecialSkillModule : mObject
{
	/// <summary>
	/// Delegates with k = -1, so the main unit rather than a member is the actor.
	/// </summary>
	public IEnumerator harmonySkill(int n, mParams.Target target) { return harmonySkill(n, -1, target); }
	public IEnumerator harmonySkill(int n, int k, mParams.Target me)
	{
		// Waits one frame before any check, so the guards below read the state of the next frame.
		yield return null;

		if (controller.retiredStop) {
			yield break;
		}

		if (mResource.Game.me.score.isLast()) {
			yield break;
		}

		if (mResource.Game.mode == GameData.GameMode.Practice ||
			mResource.Game.mode == GameData.GameMode.Tutorial ||
			mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
			mResource.Game.mode == GameData.GameMode.Adjust) {
			yield break;
		}
		
		// Yields one extra frame when the measured frame rate is below WaitFrameRate.
		if (mResource.Instance.WaitFrameRate > mUtil.getFPS()) {
			yield return null;
		}
		
		// Any target other than Me takes the enemy branch below.
		if (me == mParams.Target.Me) {
			if (mResource.Game.fullScore.mdata[n].data.me.movedHarmony) {
				yield break;
			}

			if (mResource.Game.fullScore.mdata[n].data.me.harmonyEffect == GameData.HarmonyEffect.None) {
				yield break;
			}

			// No yield lies between the checks above and this line, so a later call for the same
			// note and side exits at the movedHarmony check instead of playing the harmony twice.
			mResource.Game.fullScore.mdata[n].data.me.movedHarmony = true;
		
			if (!controller.audio.Bonus.isPlaying) {
				controller.audio.Bonus.Play();
			}
			yield return null;


			yield return null;
			// isHarmony stays true from here until the end of this branch, covering the banner and
			// the effect.
			isHarmony = true;
			if (mResource.Mode.setting.Animation) {
				mResource.Instance.Background.Play();
			}
			yield return null;

			meLabelSingle.text = "HARMONY";
			// The localisation key is built from the enum name, for example Harmony_Cure or
			// Harmony_FullCharge.
			harmonyLabel.text = Localization.Get("Harmony_" + mResource.Game.fullScore.mdata[n].data.me.harmonyEffect.ToString());
			mLayout.setLabelWidth(1, Setting.Game.SkillEffect.SpecialSkill.Harmony, harmonyLabel);
			yield return null;
			yield return null;
			mUtil.enableHeavy(harmonyLabel);
			mUtil.enableHeavy(meLabelSingle);

			// Plays the banner effect on this module's object and waits frame by frame while
			// effect.next reports it still running.
			effect.Play(cachedGameObject, cachedTransform, Setting.Game.SkillEffect.SpecialSkill.AnimationTime, effect.clone.set(meLabelSingle));
			while (effect.next) {
				yield return null;
			}

			mUtil.disableHeavy(meLabelSingle);
			yield return null;

			yield return null;

			if (mResource.Game.fullScore.mdata[n].data.me.harmonyEffect == GameData.HarmonyEffect.Cure)
			{
				int atr = 0;
				
				// Advances a round-robin index over the pooled damage animations of slot 0,
				// wrapping to 0 at Count-1. With Count 3 the index runs 1, 2, 0, 1, so
				// back-to-back effects use different objects.
				if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count-1) {
					controller.skillEffect.damageAnimationSeq[atr] = 0;
				} else {
					controller.skillEffect.damageAnimationSeq[atr]++;
				}
				
				int seq = controller.skillEffect.damageAnimationSeq[atr];
				
				// The heal is the larger of maxLife times HarmonyCureAdjust and half the life gap
				// to the enemy. For example, with maxLife 1000, an adjust of 0.1 and lives of 300
				// against 900, the values are 100 and 300, so 300 is healed. When own life is
				// higher, the gap is negative and the first value stands.
				float scorePoint = mResource.Game.me.maxLife * Setting.Game.HarmonyCureAdjust;
				float reducePoint = (mResource.Game.enemy.life - mResource.Game.me.life) / 2;
				if (scorePoint < reducePoint) {
					scorePoint = reducePoint;
				}

				// When the network does not compute this unit's result, only a master in
				// non-automatic play applies the heal and debuff removal, and other clients record
				// the amount with setDamageStats. When it does compute it, the heal and debuff
				// removal are applied directly.
				if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID )) {
					if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None) {
						controller.score.setLife(GameScoreModule.Type.Cure, scorePoint, n, k, mParams.Target.Me, mParams.Target.NONE, false);
						controller.score.unsetCondition(mParams.StatusEffect.DebuffRemove, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
					} else {
						controller.score.setDamageStats(GameScoreModule.Type.Cure, scorePoint, n, k, mParams.Target.Me, mParams.Target.NONE);
					}
				} else {
					controller.score.setLife(GameScoreModule.Type.Cure, scorePoint, n, k, mParams.Target.Me, mParams.Target.NONE, false);
					controller.score.unsetCondition(mParams.StatusEffect.DebuffRemove, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
				}
				controller.score.setScorePointEffect(n);

				
				// 表示。
				
				controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
				controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
				if (!controller.audio.Cure.isPlaying) {
					controller.audio.Cure.Play();
				}

				yield return null;


				mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);

				// Landscape uses the normal font size with the landscape enemy position; portrait
				// uses the enemy font size with the enemy position.
				controller.skillEffect.damageAnimation[atr][seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
				if (!mResource.Instance.scene.isLandscape) {
					controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
				} else {
					controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
				}

				yield return null;

				yield return null;
				mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
				
				// The cure number starts at the label's local position, so that position must be
				// set above before this call.
				controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(scorePoint, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));

				if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust) {
					controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.pointLabel, mResource.Game.battle.playPoint, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale, mTransform.EASETYPE.NONE));
				} else {
					// The gauge animates from the stored gageSize to the current life. gageSize
					// and pointLabel are updated right after, so the next gauge animation starts
					// from the new values.
					controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale, mTransform.EASETYPE.NONE));
				}
				controller.myGUI.gageSize = mResource.Game.me.life;
				controller.myGUI.pointLabel = mResource.Game.battle.playPoint;

				// Steps the cure number and the HP gauge together by hand each frame until the
				// cure effect reports done, then recolours the gauge.
				while (controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
					controller.skillEffect.damageAnimation[atr][seq].cure.c();
					controller.effect.MyHPGage.c();
					yield return null;
				}

				controller.myGUI.changeColor();

				yield return null;
				mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
			}
			else if (mResource.Game.fullScore.mdata[n].data.me.harmonyEffect == GameData.HarmonyEffect.FullCharge)
			{
				if (!controller.audio.FantasticEffect.isPlaying) {
					controller.audio.FantasticEffect.Play();
				}

				// Every attribution from Perf through Leaf inclusive is charged, for the main unit
				// and each member. This relies on those enum values being contiguous.
				for(int i=(int)mParams.Attribution.Perf;i<=(int)mParams.Attribution.Leaf;i++){
					mResource.Game.me.chargeSkill((mParams.Attribution)i, 0f, true);
					
					// Members are charged only when the mes array exists and is non-empty; the
					// main unit is charged in every pass of the loop.
					if (mResource.Game.mes != null && mResource.Game.mes.Length > 0) {
						for (int j = 0; j < mResource.Game.mes.Length; j++) {
							mResource.Game.mes[j].chargeSkill((mParams.Attribution)i, 0f, true);
						}
					}
				}
				
				yield return null;
				int atr = 0;
				controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
				
				yield return null;
				
				controller.skillEffect.textAnimation[atr].sLabel.text = Localization.Get("SkillFullCharge");
				mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
				yield return null;
				// Text slot 0 shows the localised SkillFullCharge text. It is sized by
				// setLabelWidth with the enemy-side scale and font size in landscape and the
				// own-side ones in portrait.
				controller.skillEffect.textAnimation[atr].anime.Play(controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text, mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale : Setting.Game.SkillEffect.TextAnimation.Anime.scale, mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, 1)));
				while(controller.skillEffect.textAnimation[atr].anime.next){
					yield return null;
				}
				mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
				yield return null;
			}

			// This cleanup runs after either effect: it stops the background animation started
			// above and hides the harmony label.
			if (mResource.Mode.setting.Animation) {
				mResource.Instance.Background.Stop();
			}
			mUtil.disableHeavy(harmonyLabel);
			
			// Only colosseum games in non-automatic play log the harmony. The log gets the acting
			// unit's team number and object, picked by k as above, plus the note's attribution.
			if (mResource.Game.isAutomatic == GameData.AutomaticMode.None && mResource.Game.wapperMode == GameData.WrapperMode.Collosseum) {
				mResource.Thread.load = mResource.LocalNetworkController.setLogHarmony(n, k < 0 ? mResource.Game.me.teamNum : mResource.Game.mes[k].teamNum, mResource.Game.fullScore.mdata[n].attribution,  k < 0 ? mResource.Game.me : mResource.Game.mes[k], mResource.Game.me, mResource.Game.fullScore.mdata[n].data.me.harmonyEffect);
			}
			
			yield return null;
			isHarmony = false;
		} else {
			
			// Mirrors the own-side checks, but on the note's enemy data.
			if (mResource.Game.fullScore.mdata[n].data.enemy.movedHarmony) {
				yield break;
			}
			
			if (mResource.Game.fullScore.mdata[n].data.enemy.harmonyEffect == GameData.HarmonyEffect.None) {
				yield break;
			}
			
			mResource.Game.fullScore.mdata[n].data.enemy.movedHarmony = true;

			if (!controller.audio.Bonus.isPlaying) {
				controller.audio.Bonus.Play();
			}
			yield return null;


			yield return null;
			isHarmony = true;
			if (mResource.Mode.setting.Animation) {
				mResource.Instance.Background.Play();
			}
			yield return null;

			meLabelSingle.text = "HARMONY";
			harmonyLabel.text = Localization.Get("Harmony_" + mResource.Game.fullScore.mdata[n].data.enemy.harmonyEffect.ToString());
			mLayout.setLabelWidth(1, Setting.Game.SkillEffect.SpecialSkill.Harmony, harmonyLabel);
			yield return null;
			mUtil.enableHeavy(harmonyLabel);

			// The enemy's speech bubble gets a talk line keyed by the effect name, and is shown
			// with the enemy object just below.
			if (mResource.Game.fullScore.mdata[n].data.enemy.harmonyEffect == GameData.HarmonyEffect.Cure)
			{
				changeText("Cure");
			}
			else if (mResource.Game.fullScore.mdata[n].data.enemy.harmonyEffect == GameData.HarmonyEffect.FullCharge)
			{
				changeText("FullCharge");
			}
			yield return null;
			mUtil.enableHeavy(enemy);
			yield return null;
			mUtil.enableHeavy(meLabelSingle);
			effect.Play(cachedGameObject, cachedTransform, Setting.Game.SkillEffect.SpecialSkill.AnimationTime, effect.clone.set(meLabelSingle));
			while (effect.next) {
				yield return null;
			}

			mUtil.disableHeavy(meLabelSingle);
			yield return null;
			yield return null;

			// The bonus sound is started again after the banner if it has stopped.
			if (!controller.audio.Bonus.isPlaying) {
				controller.audio.Bonus.Play();
			}
			yield return null;

			yield return null;

			if (mResource.Game.fullScore.mdata[n].data.enemy.harmonyEffect == GameData.HarmonyEffect.Cure)
			{
				int atr = 0;
				
				
				if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count-1) {
					controller.skillEffect.damageAnimationSeq[atr] = 0;
				} else {
					controller.skillEffect.damageAnimationSeq[atr]++;
				}
				
				int seq = controller.skillEffect.damageAnimationSeq[atr];
				
				
				// Same heal rule as the own side with the roles swapped: the larger of enemy
				// maxLife times HarmonyCureAdjust and half of own life minus enemy life.
				float scorePoint = mResource.Game.enemy.maxLife * Setting.Game.HarmonyCureAdjust;
				float reducePoint = (mResource.Game.me.life - mResource.Game.enemy.life) / 2;
				if (scorePoint < reducePoint) {
					scorePoint = reducePoint;
				}

				if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID )) {
					if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None) {
						controller.score.setLife(GameScoreModule.Type.Cure, scorePoint, n, k, mParams.Target.Enemy, mParams.Target.NONE, false);
						controller.score.unsetCondition(mParams.StatusEffect.DebuffRemove, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
					} else {
						controller.score.setDamageStats(GameScoreModule.Type.Cure, scorePoint, n, k, mParams.Target.Enemy, mParams.Target.NONE);
					}
				} else {
					controller.score.setLife(GameScoreModule.Type.Cure, scorePoint, n, k, mParams.Target.Enemy, mParams.Target.NONE, false);
					controller.score.unsetCondition(mParams.StatusEffect.DebuffRemove, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
				}
				controller.score.setScorePointEffect(n);
				

				// 表示。
				
				controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
				controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();

				// Unlike the own side, the enemy label uses one font size in both orientations;
				// only its position depends on orientation.
				controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
				if (!mResource.Instance.scene.isLandscape) {
					controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
				} else {
					controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
				}
				yield return null;

				mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);

				yield return null;
				mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
				
				controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(scorePoint, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
				yield return null;
				


				controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale, mTransform.EASETYPE.NONE));
				// Only the enemy gageSize is stored afterwards; there is no point label update on
				// this side.
				controller.enemyGUI.gageSize = mResource.Game.enemy.life;
				


				while (controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
					controller.skillEffect.damageAnimation[atr][seq].cure.c();
					controller.effect.EnemyHPGage.c();
					yield return null;
				}
				controller.enemyGUI.changeColor();
				
				yield return null;
				mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
			}
			else if (mResource.Game.fullScore.mdata[n].data.enemy.harmonyEffect == GameData.HarmonyEffect.FullCharge)
			{
				if (!controller.audio.FantasticEffect.isPlaying) {
					controller.audio.FantasticEffect.Play();
				}

				for(int i=(int)mParams.Attribution.Perf;i<=(int)mParams.Attribution.Leaf;i++){
					mResource.Game.enemy.chargeSkill((mParams.Attribution)i, 0, true);
					if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
						for (int j = 0; j < mResource.Game.enemies.Length; j++) {
							mResource.Game.enemies[j].chargeSkill((mParams.Attribution)i, 0, true);
						}
					}
				}
				
				yield return null;

				int atr = 0;
				controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();

				yield return null;

				controller.skillEffect.textAnimationEnemy[atr].sLabel.text = Localization.Get("SkillFullCharge");
				// The enemy text animation also copies the text into eLabel.
				controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
				mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);

				yield return null;

				controller.skillEffect.textAnimationEnemy[atr].anime.Play(controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, 1)));
				while(controller.skillEffect.textAnimationEnemy[atr].anime.next){
					yield return null;
				}
				
				mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
				yield return null;
			}

			if (mResource.Mode.setting.Animation) {
				mResource.Instance.Background.Stop();
			}
			// Also hides the enemy speech object shown before the banner.
			mUtil.disableHeavy(enemy);
			mUtil.disableHeavy(harmonyLabel);
			
			isHarmony = false;
			// The enemy side clears isHarmony before logging, where the own side clears it one
			// frame after.
			if (mResource.Game.isAutomatic == GameData.AutomaticMode.None && mResource.Game.wapperMode == GameData.WrapperMode.Collosseum) {
				mResource.Thread.load = mResource.LocalNetworkController.setLogHarmony(n, k < 0 ? mResource.Game.enemy.teamNum : mResource.Game.enemies[k].teamNum, mResource.Game.fullScore.mdata[n].attribution, k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k], mResource.Game.enemy, mResource.Game.fullScore.mdata[n].data.enemy.harmonyEffect);
			}
			
			yield return null;
		}
		
		// After either side, waits two frames, runs the small memory cleanup, waits two more, and
		// yields -1 as its last value.
		yield return null;
		yield return null;

		mFreeMemory.execGameMiniGC();

		yield return null;
		yield return null;

		yield return -1;
	}

	public void changeText(string id) {
		
		// Takes the talk line for id from the enemy's talk data and fits the label width to the
		// speech bubble text setting.
		enemyLabelSingle.text = mParams.GetTalk(id, mResource.Game.enemy.talk);
		mLayout.setLabelWidth(1, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text, enemyLabelSingle);

	}

	/// <summary>
	/// Shows the COMBO banner for four frames, plus the enemy bubble with the FeverSkill line
	/// outside practice, adjust and tutorial modes. The background animation runs while animations
	/// are on, and everything is hidden again afterwards.
	/// </summary>
	public IEnumerator TextTest()
	{
		yield return null;

		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Tutorial) {
			mUtil.enableHeavy(enemy);
			changeText("FeverSkill");
		}
		mUtil.enableHeavy(meLabelSingle);
		meLabelSingle.text = "COMBO";
		if (mResource.Mode.setting.Animation) {
			mResource.Instance.Background.Play();
		}

		yield return null;
		yield return null;
		yield return null;
		yield return null;
		if (mResource.Mode.setting.Animation) {
			mResource.Instance.Background.Stop();
		}
		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Tutorial) {
			mUtil.disableHeavy(enemy);
		}
		mUtil.disableHeavy(meLabelSingle);
	}

	public void stop()
	{
		// Only clears Started.
		Started = false;
	}
}
