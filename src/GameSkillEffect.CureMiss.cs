/*
 * Runs the on-screen sequences for a cure and for a miss as Unity coroutines. Each one advances a
 * little per frame, yielding between steps, and works on either the player side (Me or Test) or
 * the enemy side, for the main character (k < 0) or team member k. Each picks a pooled animation
 * slot round-robin, plays a number or label animation alongside an HP gauge tween, and steps both
 * with c() until chk() reports done. It then checks whether a fever skill should fire and finally
 * hands control on. The hand-off is ScoreEnd for team members, or writing the next task into
 * mResource.Thread.gameTask for the main character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameSkillEffect : mObject
{
	/// <summary>
	/// Has an empty body, so calling it has no effect.
	/// </summary>
	public void hide()
	{
	}

	/// <summary>
	/// Passes k = -1, which every branch below reads as the main player or main enemy rather than a
	/// team member.
	/// </summary>
	public IEnumerator cure(int n, mParams.Target target) { return cure(n, -1, target); }
	public IEnumerator cure(int n, int k, mParams.Target me)
	{
		// The first resume only yields, so no work happens on the frame the coroutine is started.
		yield return null;

		// Stops the whole sequence before anything is shown or changed if the controller has been
		// retired.
		if (controller.retiredStop)
			yield break;

		// Waits one extra frame when the measured FPS is below the configured wait frame rate.
		if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
			yield return null;

		// atr is fixed at 0, so only row 0 of the damageAnimation and damageAnimationSeq arrays is
		// used here.
		int atr = 0;
		// Round-robin over the DamageAnimation pool: with Count = 3 the index goes 0, 1, 2, 0.
		// Using >= also resets a value that is already out of range.
		if (damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
			damageAnimationSeq[atr] = 0;
		else
			damageAnimationSeq[atr]++;
		int seq = damageAnimationSeq[atr];

		// Me and Test share the player-side path; any other target value takes the enemy-side path
		// below.
		if (me == mParams.Target.Me || me == mParams.Target.Test) {
			// Only a team member (k >= 0) gets CureActive, fed with that member's itemFullNum for
			// skill n.
			if (k >= 0)
				controller.myTeam [k].CureActive (mResource.Game.mes [k].score.mdata [n].itemFullNum);
			
			controller.score.setScorePointEffect(n);

			// Calls OnPlayPause on both animations of the reused slot before it is reconfigured
			// for this cure.
			damageAnimation[atr][seq].cure.OnPlayPause();
			damageAnimation[atr][seq].anime.OnPlayPause();

			// Starts the cure sound only if it is not already playing, so overlapping cures do not
			// restart it.
			if(!controller.audio.Cure.isPlaying)
				controller.audio.Cure.Play();

			yield return null;

			// Gradient index 1 is used for cures; the miss paths use index 0.
			mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], damageAnimation[atr][seq].label);
			// Font size and position are chosen by orientation, using the DamageAnimation settings
			// named Enemy for the player side.
			damageAnimation[atr][seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
			if (!mResource.Instance.scene.isLandscape)
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
			else
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;

			yield return null;
			yield return null;

			// The label is lit before Play and switched off again near the end, after the fever
			// check.
			mUtil.enableLight(damageAnimation[atr][seq].label);
			// Shows skill n's scoreData.point, taken from the main player when k < 0 or from team
			// member k. The label's localPosition is read here, so it must already have been set
			// above.
			damageAnimation[atr][seq].cure.Play((long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, damageAnimation[atr][seq].cure.clone
			                                    .set(k < 0 ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
			// In Practice, PracticeTutorial and Adjust modes the gauge tweens from pointLabel to
			// battle.playPoint; in other modes it goes from gageSize to me.life.
			if (mResource.Game.mode == GameData.GameMode.Practice ||
				mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
				mResource.Game.mode == GameData.GameMode.Adjust)
				controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
					.set(controller.myGUI.point, controller.myGUI.pointLabel, mResource.Game.battle.playPoint, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale, mTransform.EASETYPE.NONE));
			else
			controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
				.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale, mTransform.EASETYPE.NONE));
			// Stores the new values as the start of the next gauge tween. This has to come after
			// set(), which read the old ones.
			controller.myGUI.gageSize = mResource.Game.me.life;
			controller.myGUI.pointLabel = mResource.Game.battle.playPoint;
			// Steps the cure number and the player gauge once per frame while the cure animation
			// reports it is still running; both were started with CureAnimationTime.
			while (damageAnimation [atr] [seq].cure.chk ())
			{
				damageAnimation[atr][seq].cure.c();
				controller.effect.MyHPGage.c();
				yield return null;
			}

			controller.myGUI.changeColor();

			yield return null;

			// In the practice modes, the first time the player is at max while specialSkill is not
			// in fever, fever is switched on and the fever skill task is queued. Otherwise
			// reaching max just sets battle.isFever.
			if ((mResource.Game.mode == GameData.GameMode.Practice ||
			    mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
			    mResource.Game.mode == GameData.GameMode.Adjust) &&
			    mResource.Game.me.isMax() && !controller.specialSkill.isFever)
			{
				controller.specialSkill.isFever = true;
				mResource.Game.me.score.mdata[n].data.me.feverSkill = true;
				mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.feverSkill;
			}
			else if (mResource.Game.me.isMax())
			{
				mResource.Game.battle.isFever = true;
			}

			// A fever skill fires only if skills are enabled, the player is at max, the fever
			// skill list is not empty and the tick is past feverSkillTimer. A sealed skill starts
			// the seal effect instead of queuing the task.
			if (k < 0) {
				if (mResource.Game.isUseSkill && mResource.Game.me.isMax () &&
				    mResource.Game.me.feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.me.feverSkillTimer) {
					mResource.Game.me.resetFever ();
					mResource.Game.me.score.mdata [n].data.me.feverSkill = true;
					if (mResource.Game.me.score.mdata [n].data.me.seal) {
						controller.footer.startSeal (n, 2, true);
					} else {
						mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.feverSkill;
					}
					yield return null;
				}
			} else {
				// For a team member, the max check uses the main player's gauge while the list,
				// timer, reset and seal are team member k's own.
				if (mResource.Game.isUseSkill && mResource.Game.me.isMax () &&
				    mResource.Game.mes [k].feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.mes [k].feverSkillTimer) {
					mResource.Game.mes [k].resetFever ();
					mResource.Game.mes [k].score.mdata [n].data.me.feverSkill = true;
					if (mResource.Game.mes [k].score.mdata [n].data.me.seal) {
						controller.myTeam [k].startSeal (n, k, true);
					} else {
						mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.feverSkill;
					}
					yield return null;
				}
			}

			mUtil.disableLight(damageAnimation[atr][seq].label);
			yield return null;

			// A team member ends through ScoreEnd and stops here, so statusEffect is not queued
			// for it.
			if (k >= 0) {
				controller.score.ScoreEnd (n, k, mParams.Target.Me, true);
				yield break;
			}

			// Test runs stop without queuing any follow-up task.
			if (me == mParams.Target.Test) {
				yield break;
			}
			// The main player's statusEffect for skill n becomes the next game task.
			mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.statusEffect;
		}
		else {
			// Enemy-side cure: the same slot reset as the player side, but with the non-Enemy
			// position settings and the Anime font size in both orientations.
			damageAnimation[atr][seq].cure.OnPlayPause();
			damageAnimation[atr][seq].anime.OnPlayPause();

			damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
			if (!mResource.Instance.scene.isLandscape)
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
			else
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;

			yield return null;

			mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], damageAnimation[atr][seq].label);

			yield return null;

			mUtil.enableLight(damageAnimation[atr][seq].label);
			// The number comes from the main enemy when k < 0 or from enemies[k], placed at the
			// label's current position.
			damageAnimation[atr][seq].cure.Play((long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, damageAnimation[atr][seq].cure.clone
			                                    .set(k < 0 ?
				mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : 
				mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));

			yield return null;

			// The enemy gauge always tweens from enemyGUI.gageSize to mResource.Game.enemy.life,
			// including when k >= 0.
			controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone
				.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale, mTransform.EASETYPE.NONE));
			// Saved after set() read the old value, so the next tween starts from this life.
			controller.enemyGUI.gageSize = mResource.Game.enemy.life;
			// Only the cure number's chk() decides when the loop ends; the gauge is stepped
			// alongside it.
			while (damageAnimation [atr] [seq].cure.chk ())
			{
				damageAnimation[atr][seq].cure.c();
				controller.effect.EnemyHPGage.c();
				yield return null;
			}

			controller.enemyGUI.changeColor();

			yield return null;

			// Same fever rule as the player side, checked against the enemy (k < 0) or enemies[k].
			// Seals go through enemyImage with 0 or enemyTeam[k] with k.
			if (k < 0) {
				if (mResource.Game.isUseSkill && mResource.Game.enemy.isMax () &&
				    mResource.Game.enemy.feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.enemy.feverSkillTimer) {
					mResource.Game.enemy.resetFever ();
					mResource.Game.enemy.score.mdata [n].data.enemy.feverSkill = true;
					if (mResource.Game.enemy.score.mdata [n].data.enemy.seal) {
						controller.enemyImage.startSeal (n, 0, true);
					} else {
						mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.feverSkill;
					}
					yield return null;
				}
			} else {
				if (mResource.Game.isUseSkill && mResource.Game.enemies [k].isMax () &&
				    mResource.Game.enemies [k].feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.enemies [k].feverSkillTimer) {
					mResource.Game.enemies [k].resetFever ();
					mResource.Game.enemies [k].score.mdata [n].data.enemy.feverSkill = true;
					if (mResource.Game.enemies [k].score.mdata [n].data.enemy.seal) {
						controller.enemyTeam [k].startSeal (n, k, true);
					} else {
						mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.feverSkill;
					}
					yield return null;
				}
			}

			mUtil.disableLight(damageAnimation[atr][seq].label);
			yield return null;

			// Enemy team members finish via ScoreEnd with Target.Enemy and stop before any task is
			// queued.
			if (k >= 0) {
				controller.score.ScoreEnd (n, k, mParams.Target.Enemy, true);
				yield break;
			}
			// The main enemy's statusEffect for skill n becomes the next game task.
			mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.statusEffect;
		}

		// Yields -1 as the last value, after the next task has been set.
		yield return -1;
	}

	/// <summary>
	/// Same k = -1 convention as the cure overload.
	/// </summary>
	public IEnumerator miss(int n, mParams.Target target) { return miss(n, -1, target); }
	public IEnumerator miss(int n, int k, mParams.Target me)
	{
		yield return null;

		if (controller.retiredStop)
			yield break;

		if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
			yield return null;

		// As in cure, only row 0 of the animation pools is used.
		int atr = 0;

		if (me == mParams.Target.Me || me == mParams.Target.Test) {
			// 現在の加算ポイントを更新
			controller.score.setScorePointEffect(n);
			// peq indexes GameData.PlayPointLabel to pick the miss sprite; seq is assigned only in
			// the non-practice branch, which is the only branch that uses it.
			int peq = 1;
			int seq;
			// Round-robin over the MissAnimation pool of scoreEffect, kept separately from
			// damageAnimationSeq.
			if (controller.scoreEffect.missAnimationSeq[atr] >= Setting.Game.ScoreEffect.MissAnimation.Count - 1)
				controller.scoreEffect.missAnimationSeq[atr] = 0;
			else
				controller.scoreEffect.missAnimationSeq[atr]++;
			int meq = controller.scoreEffect.missAnimationSeq[atr];

			// The practice modes show only the miss label and a gauge tween; the other modes add a
			// damage number.
			if (mResource.Game.mode == GameData.GameMode.Practice ||
			    mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
			    mResource.Game.mode == GameData.GameMode.Adjust)
			{
				// Test runs stay silent; otherwise the damage sound starts unless it is already
				// playing.
				if (me != mParams.Target.Test && ! controller.audio.Damage.isPlaying)
					controller.audio.Damage.Play();

				// The damage state stays on for two yielded frames before being cleared.
				controller.threeD.setDamage(true);

				yield return null;
				yield return null;
				
				controller.threeD.setDamage(false);
				
				yield return null;

				// The gauge tweens from pointLabel to battle.playPoint, using the cure duration
				// setting.
				controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform,
				                                (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
				                                .set(controller.myGUI.point, controller.myGUI.pointLabel, mResource.Game.battle.playPoint,
				     controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale, mTransform.EASETYPE.NONE));

				// LocationNumber is treated as 1-based: LocationNumber 3 selects Position[2]. A
				// value of 0 would index -1.
				if (mResource.Instance.scene.isLandscape)
					controller.scoreEffect.missAnimation[atr][meq].transform.localPosition = Setting.Game.ScoreEffect.MissAnimation.PositionLandscape[mResource.Game.me.score.mdata[n].LocationNumber - 1];
				else
					controller.scoreEffect.missAnimation[atr][meq].transform.localPosition = Setting.Game.ScoreEffect.MissAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1];

				yield return null;

				// Assigns the sprite for the miss label from the MissAnimation atlas, using the
				// PlayPointLabel entry at peq.
				controller.scoreEffect.missAnimation[atr][meq].subject.sprite = mAtlas.Get(Setting.Game.ScoreEffect.MissAnimation.Design.resource, GameData.PlayPointLabel[peq]);

				yield return null;

				mUtil.enableLight(controller.scoreEffect.missAnimation[atr][meq].subject);

				// Saved after set() read the old values, so the next gauge tween starts from here.
				controller.myGUI.gageSize = mResource.Game.me.life;
				controller.myGUI.pointLabel = mResource.Game.battle.playPoint;
				// Moves the label from its location slot to that slot plus AnimationMove over a
				// duration of 300 with QUAD_OUT easing. The start matches the position set above.
				if (mResource.Instance.scene.isLandscape)
					controller.scoreEffect.missAnimation[atr][meq].moveEffect.Play(300L, controller.scoreEffect.missAnimation[atr][meq].moveEffect.clone
					                                               .set(Setting.Game.ScoreEffect.MissAnimation.PositionLandscape[mResource.Game.me.score.mdata[n].LocationNumber - 1],
				     Setting.Game.ScoreEffect.MissAnimation.PositionLandscape[mResource.Game.me.score.mdata[n].LocationNumber - 1] + Setting.Game.ScoreEffect.MissAnimation.AnimationMove,
				     mTransform.EASETYPE.QUAD_OUT));
				else
					controller.scoreEffect.missAnimation[atr][meq].moveEffect.Play(300L, controller.scoreEffect.missAnimation[atr][meq].moveEffect.clone
					                                               .set(Setting.Game.ScoreEffect.MissAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1],
				     Setting.Game.ScoreEffect.MissAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1] + Setting.Game.ScoreEffect.MissAnimation.AnimationMove,
				     mTransform.EASETYPE.QUAD_OUT));

				// The miss label and the gauge advance once per frame until the miss label has
				// finished, as animations are stepped with c() elsewhere.
				while (controller.scoreEffect.missAnimation[atr][meq].moveEffect.chk())
				{
					controller.scoreEffect.missAnimation[atr][meq].moveEffect.c();
					controller.effect.MyHPGage.c();
					yield return null;
				}

				// The colour update runs only after the loop, once the miss label has finished
				// moving.
				controller.myGUI.changeColor();

				yield return null;

				// Same practice-mode fever rule as in cure: the first time the player is at max
				// without fever, fever starts and the task is queued; otherwise being at max sets
				// battle.isFever.
				if ((mResource.Game.mode == GameData.GameMode.Practice ||
				    mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
				    mResource.Game.mode == GameData.GameMode.Adjust) &&
				    mResource.Game.me.isMax() && !controller.specialSkill.isFever)
				{
					controller.specialSkill.isFever = true;
					mResource.Game.me.score.mdata[n].data.me.feverSkill = true;
					mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.feverSkill;
				}
				else if (mResource.Game.me.isMax())
				{
					mResource.Game.battle.isFever = true;
				}

				// The same fever skill trigger as in cure, including the check against the main
				// player's max for team members.
				if (k < 0) {
					if (mResource.Game.isUseSkill && mResource.Game.me.isMax () &&
					    mResource.Game.me.feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.me.feverSkillTimer) {
						mResource.Game.me.resetFever ();
						mResource.Game.me.score.mdata [n].data.me.feverSkill = true;
						if (mResource.Game.me.score.mdata [n].data.me.seal) {
							controller.footer.startSeal (n, 2, true);
						} else {
							mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.feverSkill;
						}
						yield return null;
					}
				} else {
					if (mResource.Game.isUseSkill && mResource.Game.me.isMax () &&
					    mResource.Game.mes [k].feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.mes [k].feverSkillTimer) {
						mResource.Game.mes [k].resetFever ();
						mResource.Game.mes [k].score.mdata [n].data.me.feverSkill = true;
						if (mResource.Game.mes [k].score.mdata [n].data.me.seal) {
							controller.myTeam [k].startSeal (n, k, true);
						} else {
							mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.feverSkill;
						}
						yield return null;
					}
				}

				// Switches off the miss label lit before its move started.
				mUtil.disableLight(controller.scoreEffect.missAnimation[atr][meq].subject);
				yield return null;
			} else {
				// Outside the practice modes a team member only gets MissActive and ScoreEnd, with
				// no animation.
				if (k >= 0) {
					controller.myTeam [k].MissActive (mResource.Game.mes [k].score.mdata [n].itemFullNum);
					controller.score.ScoreEnd (n, k, mParams.Target.Me, true);
					yield break;
				}

				// The main player takes the next damage slot round-robin, as in cure.
				if (damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
					damageAnimationSeq [atr] = 0;
				else
					damageAnimationSeq [atr] += 1;
				seq = damageAnimationSeq [atr];

				damageAnimation [atr] [seq].cure.OnPlayPause ();
				damageAnimation [atr] [seq].anime.OnPlayPause ();

				// Switches off any lit combo labels and titles, checking each one separately,
				// before the damage number appears.
				if (mUtil.checkLight (controller.scoreEffect.comboAnimation.label))
					mUtil.disableLight (controller.scoreEffect.comboAnimation.label);
				if (mUtil.checkLight (controller.scoreEffect.comboAnimation.title))
					mUtil.disableLight (controller.scoreEffect.comboAnimation.title);
				if (mUtil.checkLight (controller.scoreEffect.comboAnimation.labelSub))
					mUtil.disableLight (controller.scoreEffect.comboAnimation.labelSub);
				if (mUtil.checkLight (controller.scoreEffect.comboAnimation.titleSub))
					mUtil.disableLight (controller.scoreEffect.comboAnimation.titleSub);

				yield return null;

				// Test runs skip the sound here too.
				if (me != mParams.Target.Test && ! controller.audio.Damage.isPlaying)
					controller.audio.Damage.Play ();

				// Same orientation-based font size and Enemy-named positions as the player-side
				// cure.
				damageAnimation [atr] [seq].label.fontSize = mResource.Instance.scene.isLandscape ?
				Setting.Game.SkillEffect.DamageAnimation.FontSize :
					Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
				if (!mResource.Instance.scene.isLandscape)
					damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
				else
					damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;

				// Gradient index 0 marks damage, against index 1 for cures.
				mLayout.setLabelGradiate (mParams.attributionGradStart [0], mParams.attributionGradEnd [0], damageAnimation [atr] [seq].label);
			        
				// The damage state is set before the number plays and cleared a frame after Play
				// is called.
				controller.threeD.setDamage (true);

				yield return null;

				mUtil.enableLight (damageAnimation [atr] [seq].label);

				// The damage number starts from the Enemy-named position setting for the current
				// orientation, with DamageFont.
				if (!mResource.Instance.scene.isLandscape) {
					damageAnimation [atr] [seq].anime.Play ((long)Setting.Game.SkillEffect.DamageAnimation.AnimationTime, damageAnimation [atr] [seq].anime.clone
					                                       .set (k < 0 ?
						mResource.Game.me.score.mdata [n].data.me.scoreData.point : mResource.Game.mes [k].score.mdata [n].data.me.scoreData.point,
						Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionEnemy));
				} else {
					damageAnimation [atr] [seq].anime.Play ((long)Setting.Game.SkillEffect.DamageAnimation.AnimationTime, damageAnimation [atr] [seq].anime.clone
					                                       .set (k < 0 ?
						mResource.Game.me.score.mdata [n].data.me.scoreData.point : mResource.Game.mes [k].score.mdata [n].data.me.scoreData.point,
						Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape));
				}
				yield return null;
				controller.threeD.setDamage (false);
				yield return null;

				// The gauge tweens from gageSize to me.life here, not from the play points used in
				// the practice branch.
				controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
				.set (controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize (), mResource.Game.me.getLifeBar (), Vector3.one, bigScale, mTransform.EASETYPE.NONE));

				yield return null;

				// Places the miss label by LocationNumber - 1, as in the practice branch.
				if (mResource.Instance.scene.isLandscape)
					controller.scoreEffect.missAnimation [atr] [meq].transform.localPosition = Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [mResource.Game.me.score.mdata [n].LocationNumber - 1];
				else
					controller.scoreEffect.missAnimation [atr] [meq].transform.localPosition = Setting.Game.ScoreEffect.MissAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1];

				controller.scoreEffect.missAnimation[atr][meq].subject.sprite = mAtlas.Get(Setting.Game.ScoreEffect.MissAnimation.Design.resource, GameData.PlayPointLabel[peq]);

				yield return null;

				// The miss label is lit just before its move starts.
				mUtil.enableLight(controller.scoreEffect.missAnimation[atr][meq].subject);

				if (mResource.Instance.scene.isLandscape)
					controller.scoreEffect.missAnimation [atr] [meq].moveEffect.Play (300L, controller.scoreEffect.missAnimation [atr] [meq].moveEffect.clone
					                                                                   .set (Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [mResource.Game.me.score.mdata [n].LocationNumber - 1],
						Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [mResource.Game.me.score.mdata [n].LocationNumber - 1] + Setting.Game.ScoreEffect.MissAnimation.AnimationMove,
						mTransform.EASETYPE.QUAD_OUT));
				else
					controller.scoreEffect.missAnimation [atr] [meq].moveEffect.Play (300L, controller.scoreEffect.missAnimation [atr] [meq].moveEffect.clone
					                                                                   .set (Setting.Game.ScoreEffect.MissAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1],
				     Setting.Game.ScoreEffect.MissAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1] + Setting.Game.ScoreEffect.MissAnimation.AnimationMove,
				     mTransform.EASETYPE.QUAD_OUT));

				// Saved after the gauge's set() read the old gageSize.
				controller.myGUI.gageSize = mResource.Game.me.life;
				// Runs until both the damage number and the miss label have finished, stepping
				// both and the gauge each frame.
				while (damageAnimation [atr] [seq].anime.chk () || controller.scoreEffect.missAnimation [atr] [meq].moveEffect.chk ()) {
					damageAnimation [atr] [seq].anime.c ();
					controller.scoreEffect.missAnimation [atr] [meq].moveEffect.c ();
					controller.effect.MyHPGage.c ();
					yield return null;
				}

				controller.myGUI.changeColor ();

				yield return null;

				// Outside the practice modes, reaching max only sets battle.isFever; the skill is
				// handled by the check below.
				if (mResource.Game.me.isMax ())
					mResource.Game.battle.isFever = true;

				// The same fever skill trigger as the other paths.
				if (k < 0) {
					if (mResource.Game.isUseSkill && mResource.Game.me.isMax () &&
					    mResource.Game.me.feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.me.feverSkillTimer) {
						mResource.Game.me.resetFever ();
						mResource.Game.me.score.mdata [n].data.me.feverSkill = true;
						if (mResource.Game.me.score.mdata [n].data.me.seal) {
							controller.footer.startSeal (n, 2, true);
						} else {
							mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.feverSkill;
						}
						yield return null;
					}
				} else {
					if (mResource.Game.isUseSkill && mResource.Game.me.isMax () &&
					    mResource.Game.mes [k].feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.mes [k].feverSkillTimer) {
						mResource.Game.mes [k].resetFever ();
						mResource.Game.mes [k].score.mdata [n].data.me.feverSkill = true;
						if (mResource.Game.mes [k].score.mdata [n].data.me.seal) {
							controller.myTeam [k].startSeal (n, k, true);
						} else {
							mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.feverSkill;
						}
						yield return null;
					}
				}

				// The miss label is switched off one frame before the damage number.
				mUtil.disableLight (controller.scoreEffect.missAnimation [atr] [meq].subject);

				yield return null;

				mUtil.disableLight (damageAnimation [atr] [seq].label);
			
				yield return null;
			}

			// Team members reach this only from the practice branch and stop without ScoreEnd or a
			// queued task.
			if (k >= 0) {
				yield break;
			}

			if (me == mParams.Target.Test) {
				yield break;
			}
			// The main player's statusEffect for skill n becomes the next game task.
			mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.statusEffect;
		}
		else {
			// Enemy-side miss: takes a damage slot round-robin and shows the enemy's damage
			// number.
			int seq;
			if (damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
				damageAnimationSeq[atr] = 0;
			else
				damageAnimationSeq[atr] += 1;
			seq = damageAnimationSeq[atr];

			damageAnimation[atr][seq].cure.OnPlayPause();
			damageAnimation[atr][seq].anime.OnPlayPause();

			// No Test check is needed here, since Test always takes the player-side path.
			if (!controller.audio.Damage.isPlaying)
				controller.audio.Damage.Play();

			damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
			if (!mResource.Instance.scene.isLandscape)
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
			else
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;

			mLayout.setLabelGradiate(mParams.attributionGradStart[0], mParams.attributionGradEnd[0], damageAnimation[atr][seq].label);

			// The enemy image is flagged as damaged for two yielded frames, around the start of
			// the damage number.
			controller.enemyImage.setDamage(true);

			yield return null;

			// Shows skill n's point for the main enemy (k < 0) or enemies[k], at the orientation's
			// non-Enemy position.
			if (!mResource.Instance.scene.isLandscape)
				damageAnimation[atr][seq].anime.Play((long)Setting.Game.SkillEffect.DamageAnimation.AnimationTime, damageAnimation[atr][seq].anime.clone
				                                    .set(k < 0 ?
					mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : 
					mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point,
					Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.Position));
			else
				damageAnimation[atr][seq].anime.Play((long)Setting.Game.SkillEffect.DamageAnimation.AnimationTime, damageAnimation[atr][seq].anime.clone
				                                    .set(k < 0 ?
					mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : 
					mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point,
					Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionLandscape));
			yield return null;

			controller.enemyImage.setDamage(false);

			yield return null;

			// Unlike the player side, the label is lit after its animation has already started.
			mUtil.enableLight(damageAnimation[atr][seq].label);

			// The enemy gauge tweens from enemyGUI.gageSize to mResource.Game.enemy.life, whatever
			// k is.
			controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone
				.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale, mTransform.EASETYPE.NONE));

			controller.enemyGUI.gageSize = mResource.Game.enemy.life;
			// Only the damage number's chk() decides when the loop ends; the enemy gauge is
			// stepped alongside it.
			while (damageAnimation [atr] [seq].anime.chk ())
			{
				damageAnimation[atr][seq].anime.c();
				controller.effect.EnemyHPGage.c();
				yield return null;
			}

			controller.enemyGUI.changeColor();
			yield return null;

			// Same fever rule as the enemy-side cure, with seals through enemyImage or
			// enemyTeam[k].
			if (k < 0) {
				if (mResource.Game.isUseSkill && mResource.Game.enemy.isMax () &&
				    mResource.Game.enemy.feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.enemy.feverSkillTimer) {
					mResource.Game.enemy.resetFever ();
					mResource.Game.enemy.score.mdata [n].data.enemy.feverSkill = true;
					if (mResource.Game.enemy.score.mdata [n].data.enemy.seal) {
						controller.enemyImage.startSeal (n, 0, true);
					} else {
						mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.feverSkill;
					}
					yield return null;
				}
			} else {
				if (mResource.Game.isUseSkill && mResource.Game.enemies [k].isMax () &&
				    mResource.Game.enemies [k].feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.enemies [k].feverSkillTimer) {
					mResource.Game.enemies [k].resetFever ();
					mResource.Game.enemies [k].score.mdata [n].data.enemy.feverSkill = true;
					if (mResource.Game.enemies [k].score.mdata [n].data.enemy.seal) {
						controller.enemyTeam [k].startSeal (n, k, true);
					} else {
						mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.feverSkill;
					}
					yield return null;
				}
			}

			mUtil.disableLight(damageAnimation[atr][seq].label);
			yield return null;

			// Enemy team members finish via ScoreEnd with Target.Enemy.
			if (k >= 0) {
				controller.score.ScoreEnd (n, k, mParams.Target.Enemy, true);
				yield break;
			}
			// The main enemy's statusEffect for skill n becomes the next game task.
			mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.statusEffect;
		}

		// Yields -1 as the last value, after the next task has been set.
		yield return -1;
	}
}
