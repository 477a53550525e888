/*
 * Runs one fever sequence in a battle as a coroutine that whoever iterates the returned enumerator
 * advances one step per frame. Practice mode plays a timed fever: a banner, a red explanation
 * window and the background effect, with no skills. Otherwise the me argument picks a side:
 * Target.Me walks the acting member's fever skill list, and any other value walks the enemy's. For
 * each skill that passes its condition, the calculating client runs the skill script's set step
 * while other clients poll fullScore for the peer's result; damage then fills the result, a branch
 * per damage type animates it, and chained follow-ups repeat this. Afterwards the combo may be
 * logged, the fever gauge is reset from the longest skill length, and a small collection runs.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class SpecialSkillModule : mObject {
	/*--------------------------------------------------------------------------------*/
	public IEnumerator feverSkill(int n, mParams.Target target) { return feverSkill(n, -1, target); }
	/// <summary>
	/// n indexes score.mdata of the acting member. k is -1 for Game.me or Game.enemy and otherwise
	/// an index into mes or enemies. me chooses the branch and is passed on to every set, damage
	/// and getTarget call. The two-argument overload always passes k = -1. Practice mode ignores n,
	/// k and me entirely. Every exit is either a yield break or the final yield. The body drives
	/// shared controller objects (special windows, label pools, gauges, the root panel), so any
	/// other step that uses them at the same time works on the same objects.
	/// </summary>
	public IEnumerator feverSkill(int n,int k,mParams.Target me) {
		// skill
		yield return null;
		// A retired battle or the last score entry ends the fever before anything is shown.
		if(controller.retiredStop) {
			yield break;
		}
		// last check
		if(mResource.Game.me.score.isLast()) {
			yield break;
		}
		// auto
		if(
			mResource.Game.mode == GameData.GameMode.Tutorial ||
			mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
			mResource.Game.mode == GameData.GameMode.Adjust
		) { 
			// Tutorial, practice tutorial and adjust modes never show the fever.
			yield break;
		}
		// heavy
		if(mResource.Instance.WaitFrameRate > mUtil.getFPS()) {
			// One extra frame is yielded when the measured frame rate is below WaitFrameRate. For
			// example, WaitFrameRate 30 and a measured 24 give one extra wait. This is a single if
			// rather than a loop, so a long slowdown still costs only one frame here.
			yield return null;
		}
		// Practice fevers use none of n, k, me or the skill lists. They show the banner and a red
		// window, keep the background running for a fixed number of ticks, and then clear isFever.
		// Every other mode falls through to the Me branch or the enemy branch below.
		if(mResource.Game.mode == GameData.GameMode.Practice) {
			// skip
			if(mResource.Game.battle.isFever) {
				// A fever that is already running in practice is not started a second time.
				yield break;
			}
			// sound 
			if(!controller.audio.Bonus.isPlaying) {
				// Bonus is started only when it is not already playing, so a fever that begins
				// while the sound is still going does not restart it from the beginning.
				controller.audio.Bonus.Play();
			}
			yield return null;
			yield return null;
			// battle.isFever is the flag tested just above to refuse a second practice fever. It
			// is set before the banner, so a second request that arrives during the banner or the
			// window is also refused. This module's own isFever is cleared only at the very end of
			// this branch.
			mResource.Game.battle.isFever = true;
			isFever = true;
			// Background is started before the end tick is taken, and it is stopped after the tick
			// wait below unless isCombo is set.
			mResource.Instance.Background.Play();
			// Practice fever length in ticks is 1920 times FeverTick. For example, with FeverTick
			// 2 the fever lasts 3840 ticks from now.
			double time = mResource.Time.tick + (1920 * Setting.Game.FeverTick);
			// animation
			yield return null;
		{
			// disp
			meLabelSingle.text = "FEVER";
			// The label text is set two frames before the label is put into heavy mode and
			// animated, so the new text is already in place when the effect starts.
			yield return null;
			yield return null;
			// play
			mUtil.enableHeavy(meLabelSingle);
			// The banner effect animates this module's own GameObject and transform for
			// SpecialSkill.AnimationTime, using a clone of the effect bound to meLabelSingle. The
			// effect's next property then reports whether it is still running.
			effect.Play(
				cachedGameObject,
				cachedTransform,
				Setting.Game.SkillEffect.SpecialSkill.AnimationTime,
				effect.clone.set(meLabelSingle)
			);
			// Control returns to the caller every frame while the banner plays, so the window
			// below never appears on top of it.
			while(effect.next) {
				yield return null;
			}
			// clear
			mUtil.disableHeavy(meLabelSingle);
			// meLabelSingle has just left heavy mode after the banner ended. These two frames
			// separate the banner from the window setup.
			yield return null;
			yield return null;
		}
			// disp
			if(controller.specialWindow.isEnd) {
				// An ended special window stops the practice fever here, before the window and
				// before the tick wait, so neither the Background stop nor the isFever reset below
				// runs on this path.
				yield break;
			}
			// isShow marks the window as in use for the slide-in, and it is cleared right after
			// the slide finishes. The setup steps below are each one frame apart.
			controller.specialWindow.isShow = true;
			// The window starts at zero scale so that the slide-in grows it from nothing.
			controller.specialWindow.cachedTransform.localScale = Vector3.zero;
			yield return null;
			// Practice tints the window with the fixed red colour, where skill fevers tint it by
			// the skill's attribute.
			controller.specialWindow.UVAnime.color = Setting.ColorSet.Red.c;
			yield return null;
			// The first text comes from the talk table under the FeverSkill key for this talk set.
			// The second text is the localized FeverTimeExplain line.
			controller.specialWindow.changeText(mParams.GetTalk("FeverSkill",mResource.Game.me.talk),Localization.Get("FeverTimeExplain"));
			yield return null;
			// Practice shows the leader's large image, where skill fevers show the large image of
			// the equipment behind each skill.
			controller.specialWindow.changeImage(mResource.Game.me.leader.largeImage);
			yield return null;
			// window
			controller.specialWindow.SetActive(true);
			// SetActive comes first so that the slide-in animates a visible window. The slide runs
			// for SpecialWindow.AnimationTime on the window's own GameObject and transform, using
			// a fresh clone of the slide effect.
			controller.specialWindow.slideInLeft.Play(
				controller.specialWindow.cachedGameObject,
				controller.specialWindow.cachedTransform,
				Setting.Game.SpecialWindow.AnimationTime,
				controller.specialWindow.slideInLeft.clone
			);
			while(controller.specialWindow.slideInLeft.next) {
				yield return null;
			}
		{
			// disp
			controller.specialWindow.SetActive(false);
			// The window is hidden as soon as the slide ends, so it stays on screen only for the
			// length of the slide-in animation.
			controller.specialWindow.isShow = false;
			yield return null;
			yield return null;
			// Three spare frames follow the window before the tick wait begins.
			yield return null;
			// wait
			while(time >= mResource.Time.tick) {
				// time was taken before the banner and the window, so their running time is part
				// of the fever length rather than added to it. The loop ends on the first frame on
				// which tick has passed time.
				yield return null;
			}
			// During a combo the background effect is kept running for the next step.
			if(!isCombo) {
				mResource.Instance.Background.Stop();
			}
		}
			// disp
			isFever = false;
		} else if(me == mParams.Target.Me) {
			// skip
			int fullN = (k < 0) ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum;
			// Only a score entry flagged for fever on this member runs the fever; k < 0 selects
			// the lead (me), and k >= 0 selects the team member mes[k].
			if(((k < 0) ? mResource.Game.me.score.mdata[n].data.me.feverSkill : mResource.Game.mes[k].score.mdata[n].data.me.feverSkill)) {
				// An empty fever skill list skips the whole sequence, so the fever gauge is not
				// reset and no log is written.
				if(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill.Count > 0) {
					// init
					int feverTick = 0;
					// start
					yield return null;
					// From here on, the acting member is chosen again at every access through k <
					// 0 ? Game.me : mes[k], and the same pattern picks score entries, IDs and
					// network numbers. Changing how k is interpreted means changing every one of
					// these expressions, including the network, sync and log calls.
					yield return null;
					// Team members also light their own fever indicator, keyed by the full score
					// index.
					if(k >= 0) {
						controller.myTeam[k].FeverActive(fullN);
					}
					// network
					if(mResource.Game.network.isNetwork) {
						if(k < 0) {
							// A fever is sent only by the client that both calculates and sends
							// for this member, so each fever goes out once.
							if(mResource.Game.network.isCalc(mResource.Game.me.ID,n,false) && mResource.Game.network.isSend(mResource.Game.me.ID,n)) {
								// The third argument mirrors k: -1 for Game.me here, and k itself
								// for a team member below. It is followed by Target.Me and this
								// score entry's seal flag. isCalc is called with false for
								// sending, while the skill steps below call it with true.
								mResource.NetworkController.SendFever(mResource.Game.me.networkNum,mResource.Game.me.score.mdata[n].itemFullNum,-1,mParams.Target.Me,mResource.Game.me.score.mdata[n].data.me.seal);
							}
						} else {
							if(mResource.Game.network.isCalc(mResource.Game.mes[k].ID,n,false) && mResource.Game.network.isSend(mResource.Game.mes[k].ID,n)) {
								mResource.NetworkController.SendFever(mResource.Game.mes[k].networkNum,mResource.Game.mes[k].score.mdata[n].itemFullNum,k,mParams.Target.Me,mResource.Game.mes[k].score.mdata[n].data.me.seal);
							}
						}
					}
					// sound 
					if(!controller.audio.Bonus.isPlaying) {
						controller.audio.Bonus.Play();
					}
					yield return null;
					yield return null;
					// With animations turned off, the banner is skipped, but skills and results
					// still run.
					if(mResource.Mode.setting.Animation) {
						// backgorund
						mResource.Instance.Background.Play();
						// The background is started only with animations on. The stop after the
						// skill loop uses the same setting, so the two stay paired as long as the
						// setting does not change during the fever.
						yield return null;
						yield return null;
					{
						// disp
						meLabelSingle.text = "FEVER";
						// play
						mUtil.enableHeavy(meLabelSingle);
						// The banner is the same effect as in practice, bound to meLabelSingle and
						// polled through next until it ends.
						effect.Play(
							cachedGameObject,
							cachedTransform,
							Setting.Game.SkillEffect.SpecialSkill.AnimationTime,
							effect.clone.set(meLabelSingle)
						);
						while(effect.next) {
							yield return null;
						}
						// clear
						mUtil.disableHeavy(meLabelSingle);
						yield return null;
						yield return null;
					}
					}
					// feverSkill
					for(int i = 0; i < ((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill.Count; i++) {
						// condition
						if(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i] == null || !Setting.SkillCondition.isGo(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].skill.skill.conditionID,((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].eData,mResource.Game.me,mResource.Game.enemy,mResource.Game.mes,mResource.Game.enemies) || !Started) {
							// A skipped entry adds nothing to feverTick, shows no window and runs
							// no script. The condition is checked with this entry's eData against
							// Game.me, Game.enemy, mes and enemies, in that order, even when a
							// team member acts. Started is this module's own flag, so once it
							// drops, every remaining entry is skipped and the loop ends without
							// further animation.
							continue;
						}
						// init
						((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].set(me,0,mParams.getTarget(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].skill.skill.target,me));
						// The fever length is the longest length among the skills that passed
						// their condition. It is later handed to resetFever. Skills that are
						// skipped do not count.
						if(feverTick < ((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].length) {
							// For example, lengths 300, then a skipped entry, then 500 leave
							// feverTick at 500. On this side the lengths of chained follow-ups are
							// not counted; only the list entries are.
							feverTick = ((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].length;
						}
						// start
						yield return null;
						// skill
						yield return null;
						// calc
						if(mResource.Game.network.isCalc((k < 0) ? mResource.Game.me.ID : mResource.Game.mes[k].ID,n,true)) {
							// special
							if(controller.skill.skillScript.ContainsKey(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].skill.skill.script)) {
								// On the calculating client, the script's set runs here, before
								// the window is shown. A skill whose script key is not in
								// skillScript runs neither set nor damage, and its result branch
								// reads whatever damageType the entry already holds. The last
								// argument i, the entry's index in the fever list, is the same
								// index that selects combo[i] in the network buffer polled below,
								// so list order must match on both clients.
								controller.skill.skillScript[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].skill.skill.script].set(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i],n,k,me,true,i);
							}
						}
						// feverSkillOnly
						yield return null;
						// skill
						int atr = 0;
						// activeWindow
						if(controller.specialWindow.isEnd) {
							// Leaving here ends the whole coroutine. The remaining skills, the
							// Background stop, the combo log and the gauge reset are all skipped.
							yield break;
						}
						// From here to the end of the slide-in, the window setup matches practice
						// except for the tint, the text and the image.
						controller.specialWindow.isShow = true;
						controller.specialWindow.cachedTransform.localScale = Vector3.zero;
						yield return null;
						// The attribute enum is cast to int to index attributionColor, so every
						// attribute value needs an entry in that array.
						controller.specialWindow.UVAnime.color = mParams.attributionColor[(int)((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].skill.skill.attribution];
						yield return null;
						// The window shows the skill's name as the first text and its description
						// as the second.
						controller.specialWindow.changeText(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].skill.text.name,((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].skill.text.text);
						yield return null;
						// The image is the equipment data's large image, not the leader's.
						controller.specialWindow.changeImage(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].eData.largeImage);
						yield return null;
						// window
						controller.specialWindow.SetActive(true);
						controller.specialWindow.slideInLeft.Play(
							controller.specialWindow.cachedGameObject,
							controller.specialWindow.cachedTransform,
							Setting.Game.SpecialWindow.AnimationTime,
							controller.specialWindow.slideInLeft.clone
						);
						while(controller.specialWindow.slideInLeft.next) {
							yield return null;
						}
					{
						// The window is hidden right after the slide-in ends. The following
						// frames, the animation slot setup and the start sound all happen after
						// the window is gone.
						controller.specialWindow.SetActive(false);
						controller.specialWindow.isShow = false;
						// skill
						yield return null;
						yield return null;
						yield return null;
						// data
						controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill = ((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i];
						controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].isTest = false;
						// isTest has just been set to false, so the start sound rule is checked
						// for every fever skill.
						if(!controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].isTest) {
							// effect
							if(controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].audio != null) {
								// The sound plays at this point only when the slot has an audio
								// source and the skill's sound timing is Before. Any other timing
								// plays nothing here.
								if((controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.sound.timing == FixedSetting.Skill.SoundTiming.Before)) {
									controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].audio.Play();
								}
							}
						}
					}
						// heavy
						yield return null;
						yield return null;
						yield return null;
						// animation
						if(((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].EnemyType != mParams.Target.Me && mResource.Mode.setting.Animation) {
							// normal
							if(controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay) {
								// set
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].attribution = controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.skill.attribution;
								// Particles run only for skills whose EnemyType is not Target.Me,
								// and only with animations on. Otherwise the whole block,
								// including the particle release at its end, is skipped. In the
								// Stay case the particle stays at one point for the skill's effect
								// time.
								yield return null;
								// This block only runs when EnemyType is not Me, so the ternary
								// takes PotisionEnemy, indexed by the skill's effect position.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].position = (((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].EnemyType == mParams.Target.Me) ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.effect.position];
								// The particle transform is moved to that point before the slot is
								// played, so the effect does not appear at the slot's previous
								// position.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].particleTransform.localPosition = controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].position;
								// start
								yield return null;
								// Start and end times are read from the seek clock, so the wait
								// below follows seek rather than a number of frames.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].startTime = mResource.Time.seek;
								// The effect's time is in milliseconds and the end time is on the
								// seek clock. For example, 800 ms from seek 10.0 ends at 10.8.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].endTime = controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].startTime + mUtil.ms2s(controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.effect.time);
								// particle
								yield return null;
								// heavy
								mUtil.enableHeavy(controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].particle);
								// The particle enters heavy mode a frame before Play, and it
								// leaves heavy mode only after the animation and two spare frames.
								yield return null;
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].Play();
								yield return null;
								// start
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].Started = true;
								// animationPlay
								while(mResource.Time.seek < controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].endTime) {
									// Stay effects end purely by time: the loop exits on the first
									// frame on which seek reaches endTime.
									yield return null;
								}
								// end
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].Started = false;
								// Started is cleared a frame before Stop is called on the slot.
								yield return null;
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].Stop();
								yield return null;
							} else {
								// set
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].attribution = controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.skill.attribution;
								yield return null;
								// Moving effects start from a random launch point on the target's
								// side and fly to the skill's fixed position.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].position = (((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].EnemyType == mParams.Target.Me) ? controller.skillEffect.MovePositionMe[mResource.Random.range(0,controller.skillEffect.MovePositionMe.Length)] : controller.skillEffect.MovePositionEnemy[mResource.Random.range(0,controller.skillEffect.MovePositionEnemy.Length)];
								// Because EnemyType is not Me in this block, the random launch
								// point comes from MovePositionEnemy, and the target is the
								// skill's fixed PotisionEnemy entry.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].target = (((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].EnemyType == mParams.Target.Me) ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.effect.position];
								// The particle is placed at the launch point before the move
								// effect is armed, so the flight starts from there and not from
								// the slot's previous position.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].particleTransform.localPosition = controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].position;
								// particle
								yield return null;
								// heavy
								mUtil.enableHeavy(controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].particle);
								yield return null;
								// The move effect is armed with a clone set to run from the launch
								// point to the target with QUAD_IN easing, using the skill's
								// effect time.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].effect.Play(
									controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].skill.skill.effect.time,
									controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].effect.clone.set(
										controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].position,
										controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].target,
										mTransform.EASETYPE.QUAD_IN
									)
								);
								// heavy
								yield return null;
								// Play on the slot comes one frame after the move effect is armed,
								// and Started is set one frame after that.
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].Play();
								// start
								yield return null;
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].Started = true;
								// The moving effect is advanced by hand each frame until chk
								// reports it has finished.
								while(controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].effect.chk()) {
									// animation
									controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].effect.c();
									// Unlike the Stay case, the end is decided by the move
									// effect's chk, not by the seek clock.
									yield return null;
								}
								// end
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].Started = false;
								yield return null;
								controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].Stop();
								yield return null;
							}
							// wait
							yield return null;
							// clear
							mUtil.disableHeavy(controller.skillEffect.skillAnimation[((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].SID].particle);
							// The particle leaves heavy mode two frames after Stop, at the end of
							// either effect type.
							yield return null;
						}
						// additional
						bool isAdditional = false;
						// tmpSkillData starts at the list entry and is reassigned to each
						// follow-up in turn. The list slot itself keeps pointing at the first
						// skill, so the log at the end receives the original list.
						EquipmentData.SkillData tmpSkillData = ((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i];
						// Each pass plays one skill and its result; a pass sets isAdditional only
						// when a follow-up exists. The next pass waits AdditionalWaitTime and then
						// re-checks the follow-up's condition and the Started flag, and breaks out
						// if either fails.
						do {
							// additional
							if(isAdditional) {
								// wait
								double tick = mResource.Time.tick + mUtil.ms2s(Setting.GameCommon.AdditionalWaitTime);
								// The wait is measured on the game tick clock, not on wall time,
								// so it stretches or shrinks with the battle clock.
								while(tick >= mResource.Time.tick) {
									// heavy
									yield return null;
								}
								// A null follow-up, a failed condition or a stopped module ends
								// the chain, but the for loop still goes on to the next fever
								// skill. The follow-up's condition ID is checked with the list
								// entry's eData, against the same four parties as the first skill.
								if(tmpSkillData.additionalData == null || !Setting.SkillCondition.isGo(tmpSkillData.additionalData.skill.skill.conditionID,((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill[i].eData,mResource.Game.me,mResource.Game.enemy,mResource.Game.mes,mResource.Game.enemies) || !Started) {
									break;
								}

								// activeWindow
								if(!string.IsNullOrEmpty(tmpSkillData.additionalData.skill.skill.conditionID)) {
									// The chained-skill window alternates between two slots, 0 → 1
									// → 0, so the next window can open while the previous one is
									// still closing.
									controller.specialAddWindowSeq++;
									if(controller.specialAddWindowSeq > 1)
										controller.specialAddWindowSeq = 0;
									// The chained-skill window is shown only when the follow-up
									// has a non-empty condition ID. setPlay's return value is kept
									// as gameTask, and the coroutine then waits until the window
									// clears its own isShow, so a window that never clears it
									// holds the fever here.
									controller.specialAddWindow[controller.specialAddWindowSeq].isShow = true;
									// window
									mResource.Thread.gameTask = controller.specialAddWindow[controller.specialAddWindowSeq].setPlay(tmpSkillData);
									// wait
									while(controller.specialAddWindow[controller.specialAddWindowSeq].isShow) {
										yield return null;
									}
								}
								// re-bind
								bool isReflrect = tmpSkillData.isReflect;
								// The chain moves on to the follow-up skill, but the reflect flag
								// of the skill that triggered it is carried over, so a reflected
								// skill keeps showing reflected follow-ups.
								tmpSkillData = tmpSkillData.additionalData;
								// The follow-up is re-targeted from its own target type rather
								// than inheriting the parent's target.
								tmpSkillData.set(me,0,mParams.getTarget(tmpSkillData.skill.skill.target,me));
								tmpSkillData.isReflect = isReflrect;

								// init
								yield return null;
								// wait
								yield return null;
								// sync
								if(!mResource.Game.network.isCalc((k < 0) ? mResource.Game.me.ID : mResource.Game.mes[k].ID,n,true)) {
									// wait
									if(k < 0) {
										// The deadline is fixed once, on entry, on the real-time
										// clock. With NetworkBufferWaitTime 5 and time 100.0, the
										// poll gives up once time passes 105.0. The buffer slot is
										// found through this entry's full score index and the
										// member's networkNum, then combo[i] and the follow-up's
										// additionalPoint.
										float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
										// When this client does not calculate the skill, it polls
										// until the peer's result for combo slot i, chained point
										// additionalPoint, has arrived. If the match stops or
										// NetworkBufferWaitTime passes first, the member is unset
										// and the coroutine ends with no further animation.
										while(mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet == false) {
											if(controller.Started == false || wtime < mResource.Time.time)
											{
												//call network error
												mResource.Game.network.unset(mResource.Game.me.ID, n, "feverSkillMe");
												// unset receives the member ID, n and a label naming
												// this branch. The coroutine then ends, so neither
												// the gauge reset nor the log runs.
												yield break;
											}
											yield return null;
										}
									} else {
										float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
										// Team members poll in the same way through mes[k]'s full
										// score index and networkNum, and they report under their
										// own label.
										while(mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet == false)
										{
											if(controller.Started == false || wtime < mResource.Time.time)
											{
												//call network error
												mResource.Game.network.unset(mResource.Game.mes[k].ID,n,"feverSkillMes");
												yield break;
											}
											yield return null;
										}
									}
								}
								// calc
								if(controller.skill.skillScript.ContainsKey(tmpSkillData.skill.skill.script)) {
									// For a follow-up, set runs on every client whose skillScript
									// has the key. The calculating client runs it straight away,
									// and the others run it only after the peer's result has
									// arrived through the poll above.
									controller.skill.skillScript[tmpSkillData.skill.skill.script].set(tmpSkillData,n,k,me,true,i);
								}
								// heavy
								yield return null;
								// hit
								atr = 0;
							} else {
								// wait
								if(!mResource.Game.network.isCalc((k < 0) ? mResource.Game.me.ID : mResource.Game.mes[k].ID,n,true)) {
									// wait
									if(k < 0) {
										// On the first pass the poll uses the list entry's own
										// additionalPoint in combo[i].
										float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
										while(mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet == false) {
											if(controller.Started == false || wtime < mResource.Time.time)
											{
												//call network error
												mResource.Game.network.unset(mResource.Game.me.ID, n, "feverSkillMe");
												yield break;
											}
											yield return null;
										}
									} else {
										float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
										while(mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet == false)
										{
											if(controller.Started == false || wtime < mResource.Time.time)
											{
												//call network error
												mResource.Game.network.unset(mResource.Game.mes[k].ID,n,"feverSkillMes");
												yield break;
											}
											yield return null;
										}
									}
								}
								// calc
								if(!mResource.Game.network.isCalc((k < 0) ? mResource.Game.me.ID : mResource.Game.mes[k].ID,n,true)) {
									// Only the non-calculating client runs set here, after its
									// wait. The calculating client already ran set before the
									// window, so for the first skill set runs once on each client.
									if(controller.skill.skillScript.ContainsKey(tmpSkillData.skill.skill.script)) {
										controller.skill.skillScript[tmpSkillData.skill.skill.script].set(tmpSkillData,n,k,me,true,i);
									}
								}
							}
							// additional
							isAdditional = false;
							// calc
							if(controller.skill.skillScript.ContainsKey(tmpSkillData.skill.skill.script)) {
								// damage runs on every client once set has been applied. It fills
								// damage and damageType, which the branches below read.
								controller.skill.skillScript[tmpSkillData.skill.skill.script].damage(tmpSkillData,n,k,me,true,i);
							}
							// damage has just been called on every client whose script exists. Two
							// frames pass before the result branch reads damageType and damage.
							yield return null;
							yield return null;
							// attack
							if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.Skill) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
									yield return null;
									// The damage label pool is used as a ring buffer per
									// attribute. With Count = 3 the index runs 0 → 1 → 2 → 0, so a
									// new hit does not restart a label that is still animating.
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									// seq is read after the step, so this hit uses the slot just
									// advanced to. atr is 0 on every pass of this method, so all
									// fever results rotate through pool 0.
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// guard
									if(!isAdditional) {
										// isAdditional was cleared before damage was called, so
										// this guard and the ones below it pass on every pass,
										// follow-ups included.
										controller.effect.Shake.OnPlayPause();
									}
									if(!isAdditional) {
										controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
										// play sound
										if(me != mParams.Target.Test && !controller.audio.Ref.isPlaying) {
											// The reflect sound is skipped for Target.Test and
											// when it is already playing.
											controller.audio.Ref.Play();
										}
										yield return null;
										// A reflected hit lands on this side, so the reflect text
										// uses the enemy-side text slot and the damage goes to my
										// gauge.
										controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Reflect];
										// eLabel is given the same text as sLabel.
										controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
										yield return null;
										mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
										// The width of the textAnimationEnemy label comes from
										// setLabelWidth with the AnimeEnemy scale and font size,
										// at factor 1.0.
										controller.skillEffect.textAnimationEnemy[atr].anime.Play(
											controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
											controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
											Setting.Game.SkillEffect.TextAnimation.AnimationTime,
											controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,1.0f))
										);
										yield return null;
									}
									// sound
									if(!controller.audio.Damage.isPlaying) {
										controller.audio.Damage.Play();
									}
									// damage
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
									mLayout.setLabelGradiate(mParams.attributionGradStart[(int)tmpSkillData.skill.skill.attribution],mParams.attributionGradEnd[(int)tmpSkillData.skill.skill.attribution],controller.skillEffect.damageAnimation[atr][seq].label);
									if(!mResource.Instance.scene.isLandscape) {
										// The label is placed at PositionEnemy or
										// PositionEnemyLandscape, and the same position is passed
										// to the number animation below.
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
									}
									yield return null;
									// Toggling damage on and off one frame apart gives a
									// single-frame hit flash.
									controller.threeD.setDamage(true);
									yield return null;
									controller.threeD.setDamage(false);
									yield return null;
									// The number label switches to light mode before its animation
									// starts, and it leaves light mode at the end of this branch.
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									// normal
									if(!mResource.Instance.scene.isLandscape) {
										// The number animation shows tmpSkillData.damage in
										// DamageFont, starting from the position the label was
										// just moved to.
										controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime,controller.skillEffect.damageAnimation[atr][seq].anime.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.DamageFont,Setting.Game.SkillEffect.DamageAnimation.PositionEnemy));
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime,controller.skillEffect.damageAnimation[atr][seq].anime.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.DamageFont,Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape));
									}
									// normal
									if(mResource.Mode.setting.Animation) {
										// The shake moves the root panel, and only with animations
										// on. Test targets use Motion.TestTime as its length, and
										// the others use the damage animation time.
										controller.effect.Shake.Play(mResource.Instance.rootPanel.cachedGameObject,mResource.Instance.rootPanel.cachedTransform,(me == mParams.Target.Test) ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime,controller.effect.Shake.clone.set(Setting.GameCommon.NormalDamageShake));
									}
									yield return null;
									// hp
									controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject,controller.myGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.MyHPGage.clone.set(controller.myGUI.point,controller.myGUI.gageSize,mResource.Game.me.life,controller.myGUI.getGageSize(),mResource.Game.me.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.myGUI.gageSize = mResource.Game.me.life;
									// guard
									if(!isAdditional && mResource.Mode.setting.Animation) {
										// wait
										while(controller.skillEffect.textAnimationEnemy[atr].anime.chk() || controller.skillEffect.damageAnimation[atr][seq].anime.chk()) {
											// heavy
											controller.effect.Shake.c();
											controller.skillEffect.textAnimationEnemy[atr].anime.c();
											controller.effect.MyHPGage.c();
											controller.skillEffect.damageAnimation[atr][seq].anime.c();
											// With animations on, the loop runs until both the
											// reflect text and the number report done, stepping
											// the shake and the gauge as well. Otherwise it waits
											// on the number only.
											yield return null;
										}
									}
									else {
										// wait
										while(controller.skillEffect.damageAnimation[atr][seq].anime.chk()) {
											// heavy
											controller.effect.MyHPGage.c();
											controller.skillEffect.damageAnimation[atr][seq].anime.c();
											yield return null;
										}
									}
									// end
									mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero;
									// The root panel is put back at zero, which undoes any shake
									// offset, before the gauge colour is refreshed.
									controller.myGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
								// normal
								} else {
									// animation
									yield return null;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									// The plain hit lands on the enemy. It uses the same slot
									// rotation as the reflected case, the Anime font size,
									// Position or PositionLandscape, the enemy image motion and
									// the enemy gauge.
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// sound
									if(!controller.audio.Damage.isPlaying) {
										controller.audio.Damage.Play();
									}
									// effect
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
									mLayout.setLabelGradiate(mParams.attributionGradStart[(int)tmpSkillData.skill.skill.attribution],mParams.attributionGradEnd[(int)tmpSkillData.skill.skill.attribution],controller.skillEffect.damageAnimation[atr][seq].label);
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
									}
									yield return null;
									// motion
									controller.enemyImage.setDamage(true);
									yield return null;
									// The lead enemy image is marked as playing a damage motion
									// and given its start state. StopEffect and setDamage(false)
									// follow on later frames, before the team members are handled.
									controller.enemyImage.motionEffect.isPlaying = true;
									controller.enemyImage.motionEffect.damagePlaying = true;
									controller.enemyImage.motionEffect.setInit(controller.enemyImage.charaImage);
									yield return null;
									controller.enemyImage.motionEffect.StopEffect();
									yield return null;
									controller.enemyImage.setDamage(false);
									yield return null;
									// Team enemies are shaken one per frame, after the lead enemy.
									if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
										// enemyTeam is indexed up to the length of Game.enemies,
										// so it needs at least as many entries. Each member costs
										// two frames.
										for(int t = 0;t < mResource.Game.enemies.Length;t++) {
											controller.enemyTeam[t].setDamage(true);
											controller.enemyTeam[t].motionEffect.isPlaying = true;
											controller.enemyTeam[t].motionEffect.damagePlaying = true;
											controller.enemyTeam[t].motionEffect.setInit(controller.enemyTeam[t].charaImage);
											yield return null;
											controller.enemyTeam[t].motionEffect.StopEffect();
											controller.enemyTeam[t].setDamage(false);
											yield return null;
										}
									}
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									// normal
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime,controller.skillEffect.damageAnimation[atr][seq].anime.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.DamageFont,Setting.Game.SkillEffect.DamageAnimation.Position));
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime,controller.skillEffect.damageAnimation[atr][seq].anime.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.DamageFont,Setting.Game.SkillEffect.DamageAnimation.PositionLandscape));
									}
									// gage
									yield return null;
									// The enemy gauge animates from its stored gageSize to
									// Game.enemy's life. gageSize is updated only after the motion
									// effects have started.
									controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject,controller.enemyGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point,controller.enemyGUI.gageSize,mResource.Game.enemy.life,controller.enemyGUI.getGageSize(),mResource.Game.enemy.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									yield return null;
									// damage
									controller.enemyImage.motionEffect.effect.damage.Play(controller.enemyImage.cachedGameObject,controller.enemyImage.charaImage.cachedTransform,Setting.Game.Motion.Damage.AnimationTime,controller.enemyImage.motionEffect.effect.damage.clone,EffectController.TimeResource.Seek);
									// The team damage motions run on the seek time source like the
									// lead enemy's, and all of them are stepped inside the wait
									// loop below.
									if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
										for(int t = 0;t < mResource.Game.enemies.Length;t++) {
											controller.enemyTeam[t].motionEffect.effect.damage.Play(controller.enemyTeam[t].cachedGameObject,controller.enemyTeam[t].charaImage.cachedTransform,Setting.Game.Motion.Damage.AnimationTime,controller.enemyTeam[t].motionEffect.effect.damage.clone,EffectController.TimeResource.Seek);
										}
									}
									controller.enemyGUI.gageSize = mResource.Game.enemy.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].anime.chk()) {
										// heavy
										controller.effect.EnemyHPGage.c();
										controller.enemyImage.motionEffect.effect.damage.c();
										controller.skillEffect.damageAnimation[atr][seq].anime.c();
										if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
											for(int t = 0;t < mResource.Game.enemies.Length;t++) {
												controller.enemyTeam[t].motionEffect.effect.damage.c();
											}
										}
										// The loop ends only when the damage number reports done.
										// The gauge and every damage motion are stepped alongside
										// it.
										yield return null;
									}
									// end
									controller.enemyGUI.changeColor();
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
									controller.enemyImage.motionEffect.isPlaying = false;
									controller.enemyImage.motionEffect.damagePlaying = false;
									// The lead enemy's motion flags are cleared and its end state
									// is set. Each team member follows one frame later.
									controller.enemyImage.motionEffect.setEnd(controller.enemyImage.charaImage);
									if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
										for(int t = 0;t < mResource.Game.enemies.Length;t++) {
											yield return null;
											controller.enemyTeam[t].motionEffect.isPlaying = false;
											controller.enemyTeam[t].motionEffect.damagePlaying = false;
											controller.enemyTeam[t].motionEffect.setEnd(controller.enemyTeam[t].charaImage);
										}
									}
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.Buff) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
									yield return null;
	                                atr = 0;
									// updateOnly shows status text 0 instead of the skill's
									// condition text.
									controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[(mParams.StatusEffect)((((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? 0 : (int)tmpSkillData.skill.skill.condition))];
									// updateOnly selects StatusEffect 0 instead of the skill's
									// condition. This reflected buff reads updateOnly from
									// Game.enemy's or enemies[k]'s score entry n with the same k,
									// and it shows in the textAnimationEnemy slot.
									controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
									mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimationEnemy[atr].anime.Play(
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimationEnemy[atr].anime.next) {
										// Text results end when the animation's next turns false,
										// and then the label leaves heavy mode.
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
								// normal
								} else {
									// animation
									yield return null;
	                                atr = 0;
									controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
									yield return null;
									// An unreflected buff reads updateOnly from the acting
									// member's own score entry and uses the textAnimation slot.
									// Its scale and font size follow the orientation: AnimeEnemy
									// values in landscape, Anime values in portrait.
									controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[(mParams.StatusEffect)((((k < 0) ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? 0 : (int)tmpSkillData.skill.skill.condition))];
									mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimation[atr].anime.Play(
										controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale : Setting.Game.SkillEffect.TextAnimation.Anime.scale,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimation[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.DeBuff) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
									yield return null;
	                                atr = 0;
									controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
									yield return null;
									// A reflected debuff shows in the textAnimation slot and reads
									// updateOnly from Game.enemy's or enemies[k]'s score entry.
									controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[(mParams.StatusEffect)((((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? 0 : (int)tmpSkillData.skill.skill.condition))];
									mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimation[atr].anime.Play(
										controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale : Setting.Game.SkillEffect.TextAnimation.Anime.scale,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimation[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
								// normal
								} else {
									// animation
									yield return null;
	                                atr = 0;
									controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
									yield return null;
									// An unreflected debuff uses the textAnimationEnemy slot with
									// the acting member's updateOnly, and eLabel mirrors sLabel.
									controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[(mParams.StatusEffect)((((k < 0) ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? 0 : (int)tmpSkillData.skill.skill.condition))];
									controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
									mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimationEnemy[atr].anime.Play(
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimationEnemy[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillMiss) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
	                                atr = 0;
									yield return null;
									controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
									yield return null;
									// Misses show the fixed Miss text whatever the skill's
									// condition is. A reflected miss uses the textAnimation slot.
									controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
									mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimation[atr].anime.Play(
										controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale : Setting.Game.SkillEffect.TextAnimation.Anime.scale,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimation[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
								// normal
								} else {
									// animation
	                                atr = 0;
									controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
									yield return null;
									// An unreflected miss uses the textAnimationEnemy slot, where
									// eLabel mirrors sLabel.
									controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
									controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
									mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimationEnemy[atr].anime.Play(
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimationEnemy[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillCure) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
									yield return null;
	                                atr = 0;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// sound
									if(!controller.audio.Cure.isPlaying) {
										// A reflected heal plays Cure when it is not already
										// playing, lays the label out at PositionEnemy with
										// FontSize or EnemyFontSize, and animates Game.me's gauge.
										controller.audio.Cure.Play();
									}
									// damage
									yield return null;
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
									}
									yield return null;
									// Heal numbers always use the gradient at attribute index 1,
									// whatever the skill's attribute.
									mLayout.setLabelGradiate(mParams.attributionGradStart[1],mParams.attributionGradEnd[1],controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									// The cure animation shows tmpSkillData.damage as the healed
									// amount in CureFont, starting from the label's current
									// position.
									controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.CureFont,controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
									// gage
									controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject,controller.myGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.MyHPGage.clone.set(controller.myGUI.point,controller.myGUI.gageSize,mResource.Game.me.life,controller.myGUI.getGageSize(),mResource.Game.me.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.myGUI.gageSize = mResource.Game.me.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
										// heavy
										controller.skillEffect.damageAnimation[atr][seq].cure.c();
										controller.effect.MyHPGage.c();
										// Heal results wait on the cure animation, not on anime,
										// since only cure was played.
										yield return null;
									}
									// end
									controller.myGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
								// normal
								} else {
									// animation
									yield return null;
	                                atr = 0;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// damage
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
									}
									yield return null;
									mLayout.setLabelGradiate(mParams.attributionGradStart[1],mParams.attributionGradEnd[1],controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.CureFont,controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
									// gage
									yield return null;
									// An unreflected heal uses the Anime font size and Position or
									// PositionLandscape, plays no sound, and animates the enemy
									// gauge.
									controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject,controller.enemyGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point,controller.enemyGUI.gageSize,mResource.Game.enemy.life,controller.enemyGUI.getGageSize(),mResource.Game.enemy.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.enemyGUI.gageSize = mResource.Game.enemy.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
										// heavy
										controller.skillEffect.damageAnimation[atr][seq].cure.c();
										controller.effect.EnemyHPGage.c();
										yield return null;
									}
									// end
									controller.enemyGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
	                                atr = 0;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// damage
									mLayout.setLabelGradiate(mParams.attributionGradStart[1],mParams.attributionGradEnd[1],controller.skillEffect.damageAnimation[atr][seq].label);
									// A reflected active heal plays no sound. The gradient is set
									// before the font size and position, which use the Anime size
									// and Position or PositionLandscape, and the enemy gauge is
									// animated.
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
									}
									yield return null;
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.CureFont,controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
									// gage
									yield return null;
									controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject,controller.enemyGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point,controller.enemyGUI.gageSize,mResource.Game.enemy.life,controller.enemyGUI.getGageSize(),mResource.Game.enemy.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.enemyGUI.gageSize = mResource.Game.enemy.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
										// heavy
										controller.skillEffect.damageAnimation[atr][seq].cure.c();
										controller.effect.EnemyHPGage.c();
										yield return null;
									}
									// end
									controller.enemyGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
								// normal
								} else {
									// animation
	                                atr = 0;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// sound
									if(me != mParams.Target.Test && !controller.audio.Cure.isPlaying) {
										// The unreflected active heal plays Cure except for
										// Target.Test. It lays the label out at PositionEnemy and
										// animates Game.me's gauge.
										controller.audio.Cure.Play();
									}
									// damage
									yield return null;
									mLayout.setLabelGradiate(mParams.attributionGradStart[1],mParams.attributionGradEnd[1],controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
									}
									yield return null;
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.CureFont,controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
									// gage
									controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject,controller.myGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.MyHPGage.clone.set(controller.myGUI.point,controller.myGUI.gageSize,mResource.Game.me.life,controller.myGUI.getGageSize(),mResource.Game.me.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.myGUI.gageSize = mResource.Game.me.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
										// heavy
										controller.skillEffect.damageAnimation[atr][seq].cure.c();
										controller.effect.MyHPGage.c();
										yield return null;
									}
									// end
									controller.myGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									// In test mode the coroutine ends right after the first active
									// heal, skipping the rest of the chain and the cleanup.
									if(me == mParams.Target.Test) {
										yield break;
									}
									yield return null;
								}
							}
							// additional
							if(!isAdditional && tmpSkillData.additionalData != null) {
								// This check sees isAdditional as false, so whenever the skill has
								// a follow-up the loop repeats, and the next pass starts with the
								// tick wait.
								isAdditional = true;
							}
						}
						while(isAdditional);
					}
					// feverSkill
					yield return null;
					yield return null;
					yield return null;
					// normal
					if(mResource.Mode.setting.Animation) {
						// The background is stopped under the same animation setting that started
						// it.
						mResource.Instance.Background.Stop();
					}
					yield return null;
					yield return null;
					// The combo is logged only in manual play in the colosseum. The task is stored
					// on the thread holder for later pickup.
					if((int)mResource.Game.isAutomatic == (int)GameData.AutomaticMode.None 
						&& mResource.Game.wapperMode == GameData.WrapperMode.Collosseum) {
						// The log receives the entry's full score index, the Fever combo type, the
						// acting member's team number and score attribute, the actor and Game.me,
						// the whole fever list including skipped entries, 0, and the paralysis,
						// seal and harmonyEffect flags of this score entry. Automatic play and
						// other wrapper modes write no log.
						mResource.Thread.load = mResource.LocalNetworkController.setLogCombo(
							(k < 0) ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, 
							mLocalNetworkManager.ComboType.Fever, 
							(k < 0) ? mResource.Game.me.teamNum : mResource.Game.mes[k].teamNum, 
							(k < 0) ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution,
							(k < 0) ? mResource.Game.me : mResource.Game.mes[k],
							mResource.Game.me,
							((k < 0) ? mResource.Game.me : mResource.Game.mes[k]).feverSkill,
							0,
							((k < 0) ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis),
							((k < 0) ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal),
							((k < 0) ? mResource.Game.me.score.mdata[n].data.me.harmonyEffect : mResource.Game.mes[k].score.mdata[n].data.me.harmonyEffect)
						);
					}
					// skip
					yield return null;
					// The fever gauge resets using the longest skill length collected above; 0
					// when every skill was skipped.
					mResource.Game.me.resetFever((long)feverTick);
					// isFeverBonus is set only on this side, after the gauge reset.
					mResource.Game.battle.isFeverBonus = true;
				}
			}
		// enemy
		} else {
			// skip
			int fullN = (k < 0) ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum;
			// Enemy side: k < 0 is the lead enemy and k >= 0 is enemies[k]. The condition check
			// swaps the sides, so the enemy is the acting party.
			if((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.feverSkill : mResource.Game.enemies[k].score.mdata[n].data.enemy.feverSkill) {
				// As on the other side, an empty list skips everything, including the network
				// send, the background and the gauge reset.
				if(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill.Count > 0) {
					// init
					int feverTick = 0;
					// start
					yield return null;
					if(mResource.Game.network.isNetwork) {
						if(k < 0) {
							if(mResource.Game.network.isCalc(mResource.Game.enemy.ID,n,false) && mResource.Game.network.isSend(mResource.Game.enemy.ID,n)) {
								// The enemy send uses Target.Enemy and the enemy score entry's
								// seal flag. Team members pass k, as on the other side.
								mResource.NetworkController.SendFever(mResource.Game.enemy.networkNum,mResource.Game.enemy.score.mdata[n].itemFullNum,-1,mParams.Target.Enemy,mResource.Game.enemy.score.mdata[n].data.enemy.seal);
							}
						} else {
							if(mResource.Game.network.isCalc(mResource.Game.enemies[k].ID,n,false) && mResource.Game.network.isSend(mResource.Game.enemies[k].ID,n)) {
								mResource.NetworkController.SendFever(mResource.Game.enemies[k].networkNum,mResource.Game.enemies[k].score.mdata[n].itemFullNum,k,mParams.Target.Enemy,mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
							}
						}
					}
					// sound 
					if(!controller.audio.Bonus.isPlaying) {
						controller.audio.Bonus.Play();
					}
					yield return null;
					yield return null;
					// On this side the banner, the background and the enemy object's heavy mode
					// all depend on the animation setting.
					if(mResource.Mode.setting.Animation) {
    					// backgorund
						mResource.Instance.Background.Play();
						yield return null;
						yield return null;
						changeText("FeverSkill");
    					meLabelSingle.text = "FEVER";
						// play
						mUtil.enableHeavy(meLabelSingle);
						effect.Play(
							cachedGameObject,
							cachedTransform,
							Setting.Game.SkillEffect.SpecialSkill.AnimationTime,
							effect.clone.set(meLabelSingle)
						);
						while(effect.next) {
							yield return null;
						}
					{
						// clear
						mUtil.disableHeavy(meLabelSingle);
						yield return null;
						yield return null;
						// The enemy stays in heavy mode for the whole fever and is released after
						// the skill loop.
						mUtil.enableHeavy(enemy);
					}
					}
					// feverSkill
					for(int i = 0; i < ((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill.Count; i++) {
						// condition
						if(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i] == null || !Setting.SkillCondition.isGo(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].skill.skill.conditionID,((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].eData,mResource.Game.enemy,mResource.Game.me,mResource.Game.enemies,mResource.Game.mes) || !Started) {
							continue;
						}
						// init
						((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].set(me,0,mParams.getTarget(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].skill.skill.target,me));
						if(feverTick < ((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].length) {
							// On this side feverTick also grows with each chained follow-up's
							// length inside the chain below.
							feverTick = ((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].length;
						}
						// start
						yield return null;
						// skill
						yield return null;

						if(mResource.Game.network.isCalc((k < 0) ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID,n,true)) {
							// special
							if(controller.skill.skillScript.ContainsKey(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].skill.skill.script)) {
								// The calculating-client rule is the same as on the other side:
								// set runs before the window, and only where isCalc with true
								// holds.
								controller.skill.skillScript[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].skill.skill.script].set(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i],n,k,me,true,i);
							}
						}
						// feverSkillOnly
						yield return null;
						// skill
						double time = 0;
						// Without an enemy special window, a fixed AnimationTime wait on the
						// real-time clock takes the window's place.
						if(controller.specialWindowEnemy != null) {
							if(controller.specialWindowEnemy.isEnd) {
								// An ended enemy window ends the coroutine. The background stop,
								// the enemy object's heavy release, the log and the gauge reset
								// are all skipped.
								yield break;
							}
							controller.specialWindowEnemy.isShow = true;
							controller.specialWindowEnemy.cachedTransform.localScale = Vector3.zero;
							yield return null;
							// The enemy window is set up like the other one: it is tinted by the
							// skill's attribute and shows the skill text and the equipment's large
							// image.
							controller.specialWindowEnemy.UVAnime.color = mParams.attributionColor[(int)((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].skill.skill.attribution];
							yield return null;
							controller.specialWindowEnemy.changeText(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].skill.text.name,((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].skill.text.text);
							yield return null;
							controller.specialWindowEnemy.changeImage(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].eData.largeImage);
							yield return null;
							// active
							controller.specialWindowEnemy.cachedGameObject.SetActive(true);
							// SetActive is called on the window's cached GameObject, and then the
							// same slide-in runs as on the other side.
							controller.specialWindowEnemy.slideInLeft.Play(
								controller.specialWindowEnemy.cachedGameObject,
								controller.specialWindowEnemy.cachedTransform,
								Setting.Game.SpecialWindow.AnimationTime,
								controller.specialWindowEnemy.slideInLeft.clone
							);
							while(controller.specialWindowEnemy.slideInLeft.next) {
								yield return null;
							}
							// wait
							controller.specialWindowEnemy.cachedGameObject.SetActive(false);
							controller.specialWindowEnemy.isShow = false;
							yield return null;
							yield return null;
							yield return null;
						} else {
							// wait
							time = mResource.Time.time + mUtil.ms2s(Setting.GameCommon.AnimationTime);
							// For example, an AnimationTime of 1000 ms becomes 1.0 s, so from time
							// 50.0 the loop waits until time passes 51.0.
							while(time >= mResource.Time.time) {
								// heavy
								yield return null;
							}
							yield return null;
							yield return null;
						}
						// skill
						int atr = 0;
						// data
						controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill = ((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i];
						// Enemy skills use the separate skillAnimationEnemy pool, again indexed by
						// SID and overwritten with this entry before any setting is read from it.
						controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].isTest = false;
						if(!controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].isTest) {
							// effect
							if(controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].audio != null) {
								if((controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.sound.timing == FixedSetting.Skill.SoundTiming.Before)) {
									controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].audio.Play();
								}
							}
						}
						// heavy
						yield return null;
						yield return null;
						yield return null;
						// animation
						if(((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].EnemyType == mParams.Target.Enemy && mResource.Mode.setting.Animation) {
							// normal
							if(controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay) {
								// set
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].attribution = controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.skill.attribution;
								// Enemy particles play only when the skill's EnemyType is Enemy
								// and animations are on, so here too the position ternaries take
								// the PotisionEnemy and MovePositionEnemy tables.
								yield return null;
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].position = (((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].EnemyType == mParams.Target.Me) ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.effect.position];
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].particleTransform.localPosition = controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].position;
								// start
								yield return null;
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].startTime = mResource.Time.seek;
								// endTime uses the same millisecond-to-seek conversion as on the
								// other side.
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].endTime = controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].startTime + mUtil.ms2s(controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.effect.time);
								// skill
								yield return null;
								// heavy
								mUtil.enableHeavy(controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].particle);
								yield return null;
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].Play();
								// heavy
								yield return null;
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].Started = true;
								// animationPlay
								while(mResource.Time.seek < controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].endTime) {
									yield return null;
								}
								// end
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].Started = false;
								yield return null;
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].Stop();
								yield return null;
							} else {
								// set
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].attribution = controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.skill.attribution;
								yield return null;
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].position = (((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].EnemyType == mParams.Target.Me) ? controller.skillEffect.MovePositionMe[mResource.Random.range(0,controller.skillEffect.MovePositionMe.Length)] : controller.skillEffect.MovePositionEnemy[mResource.Random.range(0,controller.skillEffect.MovePositionEnemy.Length)];
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].target = (((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].EnemyType == mParams.Target.Me) ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.effect.position];
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].particleTransform.localPosition = controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].position;
								// skill
								yield return null;
								// heavy
								mUtil.enableHeavy(controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].particle);
								yield return null;
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].effect.Play(
									controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].skill.skill.effect.time,
									controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].effect.clone.set(
										controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].position,
										controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].target,
										mTransform.EASETYPE.QUAD_IN
									)
								);
								// skill
								yield return null;
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].Play();
								// heavy
								yield return null;
								// start
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].Started = true;
								// The moving enemy effect runs until chk reports it done, as on
								// the other side.
								while(controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].effect.chk()) {
									// animation
									controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].effect.c();
									yield return null;
								}
								// end
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].Started = false;
								yield return null;
								// skill
								controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].Stop();
								yield return null;
							}
							// wait
							time = mResource.Time.time + mUtil.ms2s(Setting.GameCommon.AnimationTime);
							// After either effect type, this side waits a further AnimationTime on
							// the real-time clock before the particle leaves heavy mode. The other
							// side has no such wait.
							while(time >= mResource.Time.time) {
								// heavy
								yield return null;
							}
							// clear
							mUtil.disableHeavy(controller.skillEffect.skillAnimationEnemy[((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i].SID].particle);
							yield return null;
						}
						// additional
						bool isAdditional = false;
						EquipmentData.SkillData tmpSkillData = ((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill[i];
						do {
							// additional
							if(isAdditional) {
								// wait
								double tick = mResource.Time.tick + mUtil.ms2s(Setting.GameCommon.AdditionalWaitTime);
								// The wait between chained skills uses the tick clock, as on the
								// other side.
								while(tick >= mResource.Time.tick) {
									// heavy
									yield return null;
								}
								// The follow-up's condition is checked against its own equipment
								// data.
								if(tmpSkillData.additionalData == null || !Setting.SkillCondition.isGo(tmpSkillData.additionalData.skill.skill.conditionID,tmpSkillData.additionalData.eData,mResource.Game.enemy,mResource.Game.me,mResource.Game.enemies,mResource.Game.mes) || !Started) {
									// Unlike the other side, no chained-skill window is shown for
									// enemy follow-ups; the chain moves straight on to the
									// re-bind.
									break;
								}

								// re-bind
								bool isReflrect = tmpSkillData.isReflect;
								tmpSkillData = tmpSkillData.additionalData;
								tmpSkillData.set(me,0,mParams.getTarget(tmpSkillData.skill.skill.target,me));
								tmpSkillData.isReflect = isReflrect;
								// On this side the length of each chained follow-up also counts
								// toward the fever length.
								if(feverTick < tmpSkillData.length) {
									feverTick = tmpSkillData.length;
								}

								// init
								yield return null;
								// wait
								yield return null;
								// sync
								if(!mResource.Game.network.isCalc((k < 0) ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID,n,true)) {
									// wait
									if(k < 0) {
										float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
										while(mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet == false) {
											if(controller.Started == false || wtime < mResource.Time.time)
											{
												//call network error
												mResource.Game.network.unset(mResource.Game.enemy.ID, n, "feverSkillEnemy");
												// The lead enemy reports under its own label, and
												// team members below use feverSkillEnemies.
												yield break;
											}
											yield return null;
										}
									} else {
										float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
										while(mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet == false)
										{
											if(controller.Started == false || wtime < mResource.Time.time)
											{
												//call network error
												mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "feverSkillEnemies");
												yield break;
											}
											yield return null;
										}
									}
								}
								// calc
								if(controller.skill.skillScript.ContainsKey(tmpSkillData.skill.skill.script)) {
									// As on the other side, follow-ups run set on every client
									// once any needed wait is over.
									controller.skill.skillScript[tmpSkillData.skill.skill.script].set(tmpSkillData,n,k,me,true,i);
								}
								// heavy
								yield return null;
								// hit
								atr = 0;
							} else {
								// wait
								if(!mResource.Game.network.isCalc((k < 0) ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID,n,true)) {
									// wait
									if(k < 0) {
										float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
										while(mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet == false) {
											if(controller.Started == false || wtime < mResource.Time.time)
											{
												//call network error
												mResource.Game.network.unset(mResource.Game.enemy.ID, n, "feverSkillEnemy");
												yield break;
											}
											yield return null;
										}
									} else {
										float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
										while(mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet == false)
										{
											if(controller.Started == false || wtime < mResource.Time.time)
											{
												//call network error
												mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "feverSkillEnemies");
												yield break;
											}
											yield return null;
										}
									}
								}
								// calc
								if(!mResource.Game.network.isCalc((k < 0) ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID,n,true)) {
									if(controller.skill.skillScript.ContainsKey(tmpSkillData.skill.skill.script)) {
										// The first skill's set runs here only on non-calculating
										// clients, after the peer's result has arrived.
										controller.skill.skillScript[tmpSkillData.skill.skill.script].set(tmpSkillData,n,k,me,true,i);
									}
								}
							}
							// additional
							isAdditional = false;
							// calc
							if(controller.skill.skillScript.ContainsKey(tmpSkillData.skill.skill.script)) {
								// damage runs on every client whose script exists, and it fills
								// damageType and damage for the branches below.
								controller.skill.skillScript[tmpSkillData.skill.skill.script].damage(tmpSkillData,n,k,me,true,i);
							}
							yield return null;
							yield return null;
							// attack
							if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.Skill) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
									yield return null;
									// A reflected enemy hit shows the Reflect text in the
									// textAnimation slot, runs the enemy image motions and
									// animates the enemy gauge.
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// guard
									if(!isAdditional) {
										controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
										// play sound
										if(me != mParams.Target.Test && !controller.audio.Ref.isPlaying) {
											controller.audio.Ref.Play();
										}
										yield return null;
										controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Reflect];
										yield return null;
										mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
										// The text width follows the orientation: the AnimeEnemy
										// scale and size in landscape, and the Anime ones in
										// portrait.
										controller.skillEffect.textAnimation[atr].anime.Play(
											controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
											controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
											Setting.Game.SkillEffect.TextAnimation.AnimationTime,
											controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale : Setting.Game.SkillEffect.TextAnimation.Anime.scale,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size,1.0f))
										);
										yield return null;
									}
									// sound
									if(!controller.audio.Damage.isPlaying) {
										controller.audio.Damage.Play();
									}
									// damage
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
									mLayout.setLabelGradiate(mParams.attributionGradStart[(int)tmpSkillData.skill.skill.attribution],mParams.attributionGradEnd[(int)tmpSkillData.skill.skill.attribution],controller.skillEffect.damageAnimation[atr][seq].label);
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
									}
									yield return null;
									// motion
									controller.enemyImage.setDamage(true);
									yield return null;
									controller.enemyImage.motionEffect.isPlaying = true;
									controller.enemyImage.motionEffect.damagePlaying = true;
									controller.enemyImage.motionEffect.setInit(controller.enemyImage.charaImage);
									yield return null;
									controller.enemyImage.motionEffect.StopEffect();
									yield return null;
									controller.enemyImage.setDamage(false);
									yield return null;
									// Team enemies are handled one after another, two frames each,
									// using enemies.Length to index enemyTeam.
									if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
										for(int t = 0;t < mResource.Game.enemies.Length;t++) {
											controller.enemyTeam[t].setDamage(true);
											controller.enemyTeam[t].motionEffect.isPlaying = true;
											controller.enemyTeam[t].motionEffect.damagePlaying = true;
											controller.enemyTeam[t].motionEffect.setInit(controller.enemyTeam[t].charaImage);
											yield return null;
											controller.enemyTeam[t].motionEffect.StopEffect();
											controller.enemyTeam[t].setDamage(false);
											yield return null;
										}
									}
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									// normal
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime,controller.skillEffect.damageAnimation[atr][seq].anime.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.DamageFont,Setting.Game.SkillEffect.DamageAnimation.Position));
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime,controller.skillEffect.damageAnimation[atr][seq].anime.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.DamageFont,Setting.Game.SkillEffect.DamageAnimation.PositionLandscape));
									}
                                    // gage
									yield return null;
									controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject,controller.enemyGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point,controller.enemyGUI.gageSize,mResource.Game.enemy.life,controller.enemyGUI.getGageSize(),mResource.Game.enemy.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									yield return null;
									// damage
									controller.enemyImage.motionEffect.effect.damage.Play(controller.enemyImage.cachedGameObject,controller.enemyImage.charaImage.cachedTransform,Setting.Game.Motion.Damage.AnimationTime,controller.enemyImage.motionEffect.effect.damage.clone,EffectController.TimeResource.Seek);
									if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
										for(int t = 0;t < mResource.Game.enemies.Length;t++) {
											controller.enemyTeam[t].motionEffect.effect.damage.Play(controller.enemyTeam[t].cachedGameObject,controller.enemyTeam[t].charaImage.cachedTransform,Setting.Game.Motion.Damage.AnimationTime,controller.enemyTeam[t].motionEffect.effect.damage.clone,EffectController.TimeResource.Seek);
										}
									}
									controller.enemyGUI.gageSize = mResource.Game.enemy.life;
									// guard
									if(!isAdditional) {
										// wait
										while(controller.skillEffect.textAnimation[atr].anime.chk() || controller.skillEffect.damageAnimation[atr][seq].anime.chk()) {
											// heavy
											controller.skillEffect.textAnimation[atr].anime.c();
											controller.effect.EnemyHPGage.c();
											controller.enemyImage.motionEffect.effect.damage.c();
											controller.skillEffect.damageAnimation[atr][seq].anime.c();
											if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
												for(int t = 0;t < mResource.Game.enemies.Length;t++) {
													controller.enemyTeam[t].motionEffect.effect.damage.c();
												}
											}
											// This loop waits until both the reflect text and the
											// number are done, stepping the gauge and every damage
											// motion on each frame.
											yield return null;
										}
									}
									else {
										// wait
										while(controller.skillEffect.damageAnimation[atr][seq].anime.chk()) {
											// heavy
											controller.effect.EnemyHPGage.c();
											controller.enemyImage.motionEffect.effect.damage.c();
											controller.skillEffect.damageAnimation[atr][seq].anime.c();
											if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
												for(int t = 0;t < mResource.Game.enemies.Length;t++) {
													controller.enemyTeam[t].motionEffect.effect.damage.c();
												}
											}
											yield return null;
										}
									}
									// end
									controller.enemyGUI.changeColor();
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
									controller.enemyImage.motionEffect.isPlaying = false;
									controller.enemyImage.motionEffect.damagePlaying = false;
									controller.enemyImage.motionEffect.setEnd(controller.enemyImage.charaImage);
									if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
										for(int t = 0;t < mResource.Game.enemies.Length;t++) {
											yield return null;
											controller.enemyTeam[t].motionEffect.isPlaying = false;
											controller.enemyTeam[t].motionEffect.damagePlaying = false;
											controller.enemyTeam[t].motionEffect.setEnd(controller.enemyTeam[t].charaImage);
										}
									}
								// normal
								} else {
									// animation
									yield return null;
									// An unreflected enemy hit uses the shake, a one-frame threeD
									// flash, PositionEnemy with FontSize or EnemyFontSize, and
									// Game.me's gauge.
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// guard
									if(!isAdditional) {
										controller.effect.Shake.OnPlayPause();
									}
									// sound
									if(!controller.audio.Damage.isPlaying) {
										controller.audio.Damage.Play();
									}
									// effect
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
									mLayout.setLabelGradiate(mParams.attributionGradStart[(int)tmpSkillData.skill.skill.attribution],mParams.attributionGradEnd[(int)tmpSkillData.skill.skill.attribution],controller.skillEffect.damageAnimation[atr][seq].label);
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
									}
									yield return null;
									// threeD is switched on and off one frame apart, as in the
									// reflected hit on the other side.
									controller.threeD.setDamage(true);
									yield return null;
									controller.threeD.setDamage(false);
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									// normal
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime,controller.skillEffect.damageAnimation[atr][seq].anime.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.DamageFont,Setting.Game.SkillEffect.DamageAnimation.PositionEnemy));
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime,controller.skillEffect.damageAnimation[atr][seq].anime.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.DamageFont,Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape));
									}
									// normal
									if(mResource.Mode.setting.Animation) {
										controller.effect.Shake.Play(mResource.Instance.rootPanel.cachedGameObject,mResource.Instance.rootPanel.cachedTransform,(me == mParams.Target.Test) ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime,controller.effect.Shake.clone.set(Setting.GameCommon.NormalDamageShake));
									}
									yield return null;
									controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject,controller.myGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.MyHPGage.clone.set(controller.myGUI.point,controller.myGUI.gageSize,mResource.Game.me.life,controller.myGUI.getGageSize(),mResource.Game.me.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									// gageSize is updated right after the gauge animation starts,
									// so the next animation begins from this life value.
									controller.myGUI.gageSize = mResource.Game.me.life;
									// wait
									if(!isAdditional && mResource.Mode.setting.Animation) {
										// With animations on, the shake is stepped along with the
										// gauge and the number. Otherwise only the gauge and the
										// number are stepped.
										while(controller.skillEffect.damageAnimation[atr][seq].anime.chk()) {
											// heavy
											controller.effect.Shake.c();
											controller.effect.MyHPGage.c();
											controller.skillEffect.damageAnimation[atr][seq].anime.c();
											yield return null;
										}
									}
									else {
										// wait
										while(controller.skillEffect.damageAnimation[atr][seq].anime.chk()) {
											// heavy
											controller.effect.MyHPGage.c();
											controller.skillEffect.damageAnimation[atr][seq].anime.c();
											yield return null;
										}
									}
								    // end
									mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero;
									// The root panel goes back to zero to drop any shake offset
									// before the gauge colour changes.
									controller.myGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.Buff) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
									yield return null;
	                                atr = 0;
									controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
									yield return null;
									// On this side a reflected buff uses the textAnimation slot
									// and reads updateOnly from Game.me's or mes[k]'s score entry
									// n with the same k.
									controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[(mParams.StatusEffect)((((k < 0) ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? 0 : (int)tmpSkillData.skill.skill.condition))];
									mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimation[atr].anime.Play(
										controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale : Setting.Game.SkillEffect.TextAnimation.Anime.scale,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimation[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
								// normal
								} else {
									// animation
									yield return null;
	                                atr = 0;
									// An unreflected enemy buff uses the textAnimationEnemy slot
									// with the enemy's own updateOnly.
									controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[(mParams.StatusEffect)((((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? 0 : (int)tmpSkillData.skill.skill.condition))];
									controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
									mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimationEnemy[atr].anime.Play(
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimationEnemy[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.DeBuff) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
									yield return null;
	                                atr = 0;
									controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
									yield return null;
									// A reflected enemy debuff uses the textAnimationEnemy slot
									// and reads updateOnly from Game.me's or mes[k]'s score entry.
									controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[(mParams.StatusEffect)((((k < 0) ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? 0 : (int)tmpSkillData.skill.skill.condition))];
									controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
									mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimationEnemy[atr].anime.Play(
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimationEnemy[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
								// normal
								} else {
									// animation
									yield return null;
	                                atr = 0;
									controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
									yield return null;
									// An unreflected enemy debuff uses the textAnimation slot with
									// the enemy's own updateOnly.
									controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[(mParams.StatusEffect)((((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? 0 : (int)tmpSkillData.skill.skill.condition))];
									mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimation[atr].anime.Play(
										controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale : Setting.Game.SkillEffect.TextAnimation.Anime.scale,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimation[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillMiss) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
	                                atr = 0;
									controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
									yield return null;
									// A reflected enemy miss shows the Miss text in the
									// textAnimationEnemy slot.
									controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
									controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
									mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimationEnemy[atr].anime.Play(
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimationEnemy[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
								// normal
								} else {
									// animation
	                                atr = 0;
									yield return null;
									controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
									yield return null;
									controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
									mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
									controller.skillEffect.textAnimation[atr].anime.Play(
										controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
										controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
										Setting.Game.SkillEffect.TextAnimation.AnimationTime,
										controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale : Setting.Game.SkillEffect.TextAnimation.Anime.scale,(mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size,1.0f))
									);
									// wait
									while(controller.skillEffect.textAnimation[atr].anime.next) {
										yield return null;
									}
									// clear
									mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
									yield return null;
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillCure) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
									yield return null;
	                                atr = 0;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// damage
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
									}
									yield return null;
									mLayout.setLabelGradiate(mParams.attributionGradStart[1],mParams.attributionGradEnd[1],controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.CureFont,controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
									// gage
									yield return null;
									// A reflected enemy heal uses the Anime font size and Position
									// or PositionLandscape, plays no sound, and animates the enemy
									// gauge.
									controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject,controller.enemyGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point,controller.enemyGUI.gageSize,mResource.Game.enemy.life,controller.enemyGUI.getGageSize(),mResource.Game.enemy.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.enemyGUI.gageSize = mResource.Game.enemy.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
										// heavy
										controller.skillEffect.damageAnimation[atr][seq].cure.c();
										controller.effect.EnemyHPGage.c();
										yield return null;
									}
									// end
									controller.enemyGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
								// normal
								} else {
									// animation
									yield return null;
	                                atr = 0;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// sound
									if(!controller.audio.Cure.isPlaying) {
										// The unreflected enemy heal plays Cure when it is not
										// already playing, lays the label out at PositionEnemy,
										// and animates Game.me's gauge.
										controller.audio.Cure.Play();
									}
									// damage
									yield return null;
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
									}
									yield return null;
									mLayout.setLabelGradiate(mParams.attributionGradStart[1],mParams.attributionGradEnd[1],controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.CureFont,controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
									// gage
									controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject,controller.myGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.MyHPGage.clone.set(controller.myGUI.point,controller.myGUI.gageSize,mResource.Game.me.life,controller.myGUI.getGageSize(),mResource.Game.me.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.myGUI.gageSize = mResource.Game.me.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
										// heavy
										controller.skillEffect.damageAnimation[atr][seq].cure.c();
										controller.effect.MyHPGage.c();
										yield return null;
									}
									// end
									controller.myGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									yield return null;
								}
							} else if(tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure) {
								// reflect
								if(tmpSkillData.isReflect) {
									// animation
	                                atr = 0;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// sound
									if(me != mParams.Target.Test && !controller.audio.Cure.isPlaying) {
										// Test targets skip the Cure sound here, but the heal
										// animation itself still plays.
										controller.audio.Cure.Play();
									}
									// damage
									yield return null;
									mLayout.setLabelGradiate(mParams.attributionGradStart[1],mParams.attributionGradEnd[1],controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
									}
									yield return null;
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.CureFont,controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
									// gage
									controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject,controller.myGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.MyHPGage.clone.set(controller.myGUI.point,controller.myGUI.gageSize,mResource.Game.me.life,controller.myGUI.getGageSize(),mResource.Game.me.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.myGUI.gageSize = mResource.Game.me.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
										// heavy
										controller.skillEffect.damageAnimation[atr][seq].cure.c();
										controller.effect.MyHPGage.c();
										yield return null;
									}
									// end
									controller.myGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									// For Target.Test, the coroutine ends right after this
									// reflected active heal. The rest of the chain, the remaining
									// skills and all cleanup are skipped.
									if(me == mParams.Target.Test) {
										yield break;
									}
									yield return null;
								// normal
								} else {
									// animation
	                                atr = 0;
									if(controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
										controller.skillEffect.damageAnimationSeq[atr] = 0;
									}
									else {
										controller.skillEffect.damageAnimationSeq[atr]++;
									}
									int seq = controller.skillEffect.damageAnimationSeq[atr];
									controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
									controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
									// damage
									mLayout.setLabelGradiate(mParams.attributionGradStart[1],mParams.attributionGradEnd[1],controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
									if(!mResource.Instance.scene.isLandscape) {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
									}
									else {
										controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
									}
									yield return null;
									yield return null;
									mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
									controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(tmpSkillData.damage,Setting.Game.SkillEffect.DamageAnimation.CureFont,controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition));
									// gage
									yield return null;
									// The unreflected enemy active heal animates the enemy gauge
									// and plays no sound.
									controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject,controller.enemyGUI.gage.cachedTransform,Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime,controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point,controller.enemyGUI.gageSize,mResource.Game.enemy.life,controller.enemyGUI.getGageSize(),mResource.Game.enemy.getLifeBar(),Vector3.one,bigScale,mTransform.EASETYPE.NONE));
									controller.enemyGUI.gageSize = mResource.Game.enemy.life;
									// wait
									while(controller.skillEffect.damageAnimation[atr][seq].cure.chk()) {
										// heavy
										controller.skillEffect.damageAnimation[atr][seq].cure.c();
										controller.effect.EnemyHPGage.c();
										yield return null;
									}
									// end
									controller.enemyGUI.changeColor();
									yield return null;
									// clear
									mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
								}
							}
							// additional
							if(!isAdditional && tmpSkillData.additionalData != null) {
								isAdditional = true;
							}
						}
						while(isAdditional);
					}
					// feverSkill
					yield return null;
					yield return null;
					yield return null;
					// The enemy background is stopped whether or not animations are on.
					mResource.Instance.Background.Stop();
					// clear
					if(mResource.Mode.setting.Animation) {
						// The enemy object leaves heavy mode under the same animation setting that
						// put it into heavy mode.
						mUtil.disableHeavy(enemy);
					}
					yield return null;
					yield return null;
					if((int)mResource.Game.isAutomatic == (int)GameData.AutomaticMode.None 
						&& mResource.Game.wapperMode == GameData.WrapperMode.Collosseum) {
						// The enemy log has the same argument layout as the other side, with the
						// enemy as actor and Game.me as the second party.
						mResource.Thread.load = mResource.LocalNetworkController.setLogCombo(
							(k < 0) ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, 
							mLocalNetworkManager.ComboType.Fever, 
							(k < 0) ? mResource.Game.enemy.teamNum : mResource.Game.enemies[k].teamNum, 
							(k < 0) ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution,
							(k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k],
							mResource.Game.me,
							((k < 0) ? mResource.Game.enemy : mResource.Game.enemies[k]).feverSkill,
							0,
							((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis),
							((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal),
							((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.harmonyEffect : mResource.Game.enemies[k].score.mdata[n].data.enemy.harmonyEffect)
						);
					}
					// skip
					yield return null;
					// The gauge is reset on the lead enemy even when a team member (k >= 0) ran
					// the fever.
					mResource.Game.enemy.resetFever((long)feverTick);
				}
			}
		}
		// skip
		yield return null;
		// Two frames pass after either side finishes, or straight after the practice branch.
		yield return null;
		// A small collection runs once the fever is over, after the frames in which the effects
		// were released.
		mFreeMemory.execGameMiniGC();
		// skip
		yield return null;
		// -1 is the only non-null value this enumerator yields, and it comes last; after it the
		// enumerator finishes.
		yield return null;
		// exit
		yield return -1;
	}
	/*--------------------------------------------------------------------------------*/
}
