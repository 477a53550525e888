/*
 * Plays one combo turn as a Unity coroutine. After the mode and score guards, practice mode shows
 * a scripted banner and window, while the player and enemy paths look up the turn's combo id in
 * the acting unit's comboSkill dictionary and run each listed skill. For each skill the coroutine
 * shows a special window, plays its particle effect, calls the skill script's set() and damage(),
 * animates the result that damageType and isReflect select, and then follows the additionalData
 * chain. Online, the combo is broadcast through SendCombo, and peers that do not compute the turn
 * wait for fullScore's isSkillSet flags before they apply results. Shared state lives on
 * controller and mResource: pooled labels, the damageAnimationSeq cursor, windows, HP gauges and
 * the battle's isComboBonus flag. Every tween is advanced by c() or next inside its own wait loop,
 * so the coroutine must be stepped once per frame to make progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SpecialSkillModule : mObject {

  /// <summary>
  /// Overload that passes k = -1, so the main unit (me or enemy) acts instead of a party member.
  /// The target argument is forwarded unchanged as the side selector, and the enumerator returned
  /// is the one from the full overload.
  /// </summary>
  public IEnumerator comboSkill(int n, mParams.Target target) { return comboSkill(n, -1, target); }
  /// <summary>
  /// Coroutine that plays one combo skill. k &lt; 0 selects the single main unit (me or enemy); k
  /// &gt;= 0 selects that index in mes or enemies. n indexes the per-turn score data, and me picks
  /// which side's branch runs: Me runs the player side, and any value other than Practice or Me
  /// runs the enemy side.
  /// </summary>
  public IEnumerator comboSkill(int n, int k, mParams.Target me) {
		// The first yield defers all work by one frame, so the guards below see state as of the
		// next frame rather than the caller's frame.
		yield return null;
		// A retired battle ends the coroutine before any sound, window or network message is
		// produced.
		if (controller.retiredStop) {
			yield break;
		}
		// No combo is played once the player's score reports its last entry.
		if (mResource.Game.me.score.isLast ()) {
			yield break;
		}
		// Tutorial, practice tutorial and adjust modes never play combos, and they send nothing
		// over the network either.
		if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust) {
			yield break;
		}
		// When the frame rate is below the wait threshold, one extra frame is given up before the
		// heavy effects begin.
		if (mResource.Instance.WaitFrameRate > mUtil.getFPS ()) {
			yield return null;
		}
		// Practice mode plays only a scripted banner and window and then waits for the combo time.
		// It never calls skill scripts or sends anything over the network.
		if(mResource.Game.mode == GameData.GameMode.Practice) {
			// isCombo stays true for the whole practice sequence and is cleared only at the end. A
			// yield break at the window check below leaves it set.
			isCombo=true;
			// The Bonus sound starts only when it is not already playing, so a combo that overlaps
			// a running Bonus clip does not restart it.
			if(!controller.audio.Bonus.isPlaying) {
				controller.audio.Bonus.Play();
			}
			// The bare yield puts the sound start and the background start in separate frames. The
			// deadline is captured one frame after the background starts.
			yield return null;
			// The background started here is stopped at the end of practice only when isFever is
			// false. An early exit at the window check leaves it playing.
			mResource.Instance.Background.Play ();
			// The deadline is measured in ticks: 60*32 times ComboTick past the current tick. With
			// ComboTick = 1 it ends 1920 ticks later. It is captured before the banner and window
			// animations, so their running time counts toward the wait.
			double time = mResource.Time.tick + 60*32*Setting.Game.ComboTick;
			yield return null;
			// The banner label receives its fixed text before the effect that animates it is
			// started. The effect is then bound to this same label.
			meLabelSingle.text = "COMBO";
			yield return null;
			// Heavy rendering is enabled on the label only while its effect runs and is disabled
			// right after the effect finishes.
			mUtil.enableHeavy(meLabelSingle);
			// The banner effect runs for SpecialSkill.AnimationTime on this module's cached object
			// and transform. Its target label is meLabelSingle, set through clone.set, and
			// progress is polled in the loop below.
			effect.Play (cachedGameObject, cachedTransform, Setting.Game.SkillEffect.SpecialSkill.AnimationTime, effect
				.clone
				.set (meLabelSingle));
			// effect.next advances the effect; the loop yields once per frame until it reports the
			// end.
			while(effect.next) {
				yield return null;
			}
			// This call pairs with the enableHeavy call above. Any new exit placed between the two
			// would leave the label in heavy mode.
			mUtil.disableHeavy(meLabelSingle);
			// If the special window has already ended, the coroutine stops here and isCombo is
			// left true.
			if (controller.specialWindow.isEnd) {
				yield break;
			}
			// isShow is raised before the window is configured and lowered once its slide ends, so
			// it covers the whole span in which the window is in use.
			controller.specialWindow.isShow = true;
			// The window starts at zero scale so that slideInLeft can grow it in from nothing.
			controller.specialWindow.cachedTransform.localScale = Vector3.zero;
			// Practice always uses the Blue tint. The live paths instead tint the window by the
			// skill's attribution through attributionColor.
			controller.specialWindow.UVAnime.color = Setting.ColorSet.Blue.b;
			yield return null;
			// The title line is the player's talk entry for "ComboSkill", and the body is the
			// localized "ComboTimeExplain" text.
			controller.specialWindow.changeText (
				mParams.GetTalk("ComboSkill",mResource.Game.me.talk),
				Localization.Get("ComboTimeExplain")
			);
			yield return null;
			// Practice shows the player leader's large image. The live paths show the slot's eData
			// large image instead.
			controller.specialWindow.changeImage (
				mResource.Game.me.leader.largeImage
			);
			yield return null;
			// The window is activated only after its text and image are set, so it never shows
			// stale content.
			controller.specialWindow.SetActive (true);
			// slideInLeft plays on the window's own object and transform for
			// SpecialWindow.AnimationTime. The loop below polls next until the slide is complete.
			controller.specialWindow.slideInLeft.Play (
				controller.specialWindow.cachedGameObject,
				controller.specialWindow.cachedTransform,
				Setting.Game.SpecialWindow.AnimationTime,
				controller.specialWindow.slideInLeft.clone
			);
			while(controller.specialWindow.slideInLeft.next) {
				yield return null;
			}
			// The window is hidden as soon as the slide ends, so it is not on screen while the
			// tick deadline is awaited below.
			controller.specialWindow.SetActive (false);
			controller.specialWindow.isShow = false;
			// One more frame passes before the tick wait begins. By this point the banner and
			// window time has already counted toward the deadline.
			yield return null;
			// Waits until the tick deadline computed before the banner has passed.
			while(time >= mResource.Time.tick) {
				yield return null;
			}
			// The background is stopped only when fever mode is off, because fever also uses it.
			if (!isFever) {
				mResource.Instance.Background.Stop ();
			}
			// Marks that the combo bonus applied for this battle.
			mResource.Game.battle.isComboBonus=true;
			// This is the only place in the method that clears isCombo. The player and enemy paths
			// never set it or clear it.
			isCombo=false;
    } else if (me == mParams.Target.Me) {
      // fullN is the index into the full-score table. It is passed to ComboActive for party
      // members.
      var fullN = k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum;
      // A comboSkill id of 0 or less means this turn has no combo, and nothing is played.
      if((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill>0) {
        // The id must also be a key in the unit's comboSkill dictionary. Otherwise the indexing
        // below would throw.
        if((k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill.ContainsKey((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill)) {

          // Reaching this point requires a positive combo id that is also a dictionary key. If
          // either check fails, the method skips straight to the closing frames and the mini GC,
          // with no sound, message or log.
          yield return null;
          // The team array is read once. When k >= 0 it must have a slot at index k, or the
          // ComboActive call below throws.
          var myTeam = controller.myTeam;

          // Only party members (k >= 0) have a team slot to light up. The main unit does not.
          if(k >= 0) {
            // ComboActive receives fullN, the itemFullNum of member k for turn n.
            myTeam[k].ComboActive(fullN);
          }

					// Online, only the side that computes this turn (isCalc with false) and is
					// permitted to send (isSend) broadcasts the combo, so each peer sends it at
					// most once. The -1 or k in the message tells the receiver which unit it was.
					if (mResource.Game.network.isNetwork) {
            // For k < 0 the main unit's data is sent with index -1. Otherwise mes[k]'s data is
            // sent with k. Both are tagged Target.Me.
            if(k < 0) {
					  // The send path calls isCalc with false as its last argument. The script and
					  // network waits below call it with true, so the two flags can pick different
					  // peers.
					  if (mResource.Game.network.isCalc (mResource.Game.me.ID, n, false)) {
						  if (mResource.Game.network.isSend(mResource.Game.me.ID,n)) {
							  // The message carries networkNum, itemFullNum, the unit index (-1
							  // here), the side, the combo id and the seal value from turn n's me
							  // data.
							  mResource.NetworkController.SendCombo (mResource.Game.me.networkNum,mResource.Game.me.score.mdata[n].itemFullNum,-1,mParams.Target.Me,mResource.Game.me.score.mdata[n].data.me.comboSkill,mResource.Game.me.score.mdata[n].data.me.seal);
						  }
					  }
            } else if (mResource.Game.network.isCalc (mResource.Game.mes[k].ID, n, false)) {
              if (mResource.Game.network.isSend(mResource.Game.mes[k].ID,n)) {
                // Same payload as the main-unit send, taken from mes[k] and tagged with index k so
                // the receiver can locate the member.
                mResource.NetworkController.SendCombo (mResource.Game.mes[k].networkNum,mResource.Game.mes[k].score.mdata[n].itemFullNum,k ,mParams.Target.Me,mResource.Game.mes[k].score.mdata[n].data.me.comboSkill,mResource.Game.mes[k].score.mdata[n].data.me.seal);
              }
            }
					}

					// The banner, sound and background run only when animations are enabled in
					// settings. Skill logic below runs either way.
					if (mResource.Mode.setting.Animation) {
					// Bonus starts only if it is not already playing. As in practice, an
					// overlapping clip is not restarted.
					if (!controller.audio.Bonus.isPlaying) {
						controller.audio.Bonus.Play();
					}
					// Two frames separate the sound start from the background start, and two more
					// come before the banner text is set.
					yield return null;
					yield return null;
					mResource.Instance.Background.Play ();
					yield return null;
					yield return null;
					// The banner text is the fixed "COMBO", the same label and text that practice
					// mode uses.
					meLabelSingle.text = "COMBO";
					yield return null;
					yield return null;
					// Heavy mode on meLabelSingle covers only the banner effect and is released as
					// soon as the effect loop ends.
					mUtil.enableHeavy(meLabelSingle);
					effect.Play (cachedGameObject, cachedTransform, Setting.Game.SkillEffect.SpecialSkill.AnimationTime, effect
						.clone
						.set (meLabelSingle));
					while(effect.next) {
						yield return null;
					}
					mUtil.disableHeavy(meLabelSingle);
					// Three idle frames follow the banner before the first combo slot is examined.
					// With animations off, these lines are skipped and the slots start sooner.
					yield return null;
					yield return null;
					yield return null;
					}

					// Iterates every skill in this combo. Null slots are skipped, and each skill
					// must pass its condition check.
					for(var i = 0; i < (k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill].Count; i++) {
						// Each access re-resolves the list through k, n and the combo id, so every
						// long expression in this loop refers to slot i of the same list. Changing
						// any of them inside the loop would change what they resolve to.
						if((k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i] != null) {
							// conditionID goes to isGo together with the slot's eData and both
							// teams. An empty id is passed as it is.
							var conditionID=(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].skill.skill.conditionID;
							// isGo is called with the acting side first (me, enemy, mes, enemies).
							// The enemy branch swaps that order. Started must also still be true,
							// so a stopped module skips the remaining skills.
							if(Setting.SkillCondition.isGo(conditionID,(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].eData,mResource.Game.me,mResource.Game.enemy,mResource.Game.mes,mResource.Game.enemies) && Started) {
								// skillData is the slot entry itself. Later steps still reach the
								// same entry through the long lookup expression.
								var skillData=(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i];
								// Resets the skill's runtime target for this side before the
								// script or its effects use it.
								skillData.set(me,0,mParams.getTarget(skillData.skill.skill.target,me),0);
							
								// Two frames pass between resetting the target and the script
								// call, so the reset is not in the same frame as set().
								yield return null;
								yield return null;
								// Only the computing peer runs set() here. Non-computing peers
								// wait for the networked result in the do-loop below before they
								// call set().
								if(mResource.Game.network.isCalc (k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, true)) {
									// Scripts are keyed by skill.skill.script. If the key is
									// missing, neither set() nor damage() runs for the skill, but
									// its window and effect still play.
									if(controller.skill.skillScript.ContainsKey((k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].skill.skill.script)) {
										var skillScript=controller.skill.skillScript[(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].skill.skill.script];
										// set() receives the slot entry, turn n, unit index k,
										// side me, true and slot index i. damage() is later called
										// with the same arguments.
										skillScript.set((k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i],n,k,me,true,i);
									}
								}
								yield return null;
								// atr picks the damage and text animation slot. Every branch below
								// assigns 0 again, so in this method it is only ever 0.
								var atr=0;
                // A special window that has already ended aborts the whole coroutine. In that case
                // the background is not stopped and no arena log is written.
                if(controller.specialWindow.isEnd){
                  yield break;
                }
                // This is the same specialWindow that practice mode uses. isShow brackets its use
                // while it shows this skill.
                controller.specialWindow.isShow = true;
                controller.specialWindow.cachedTransform.localScale = Vector3.zero;
								// The window tint comes from the skill's attribution, used as an
								// index into attributionColor.
								controller.specialWindow.UVAnime.color = mParams.attributionColor [(int)(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].skill.skill.attribution];
								yield return null;
								// Title and body text come from the skill's text record, name and
								// text. The window receives them through changeText.
								controller.specialWindow.changeText (
									(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].skill.text.name,
									(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].skill.text.text
								);
								yield return null;
								// The portrait comes from the slot's eData.largeImage, which is
								// the same eData that isGo received.
								controller.specialWindow.changeImage(
									(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].eData.largeImage
								);
								yield return null;
								controller.specialWindow.SetActive (true);
								// The slide runs over SpecialWindow.AnimationTime, as in practice.
								// The loop below keeps the coroutine here until next reports the
								// end.
								controller.specialWindow.slideInLeft.Play (
									controller.specialWindow.cachedGameObject,
									controller.specialWindow.cachedTransform,
									Setting.Game.SpecialWindow.AnimationTime,
									controller.specialWindow.slideInLeft.clone
								);
								while(controller.specialWindow.slideInLeft.next) {
									yield return null;
								}
								// The window is deactivated and isShow cleared right after the
								// slide, before the skill's particle effect starts.
								controller.specialWindow.SetActive (false);
								controller.specialWindow.isShow = false;
								yield return null;
                  
								// Two more frames pass before the pooled animation entry is
								// fetched and bound to this skill.
								yield return null;
								yield return null;
								// ps and the repeated lookups all refer to the same skillAnimation
								// entry, keyed by the skill's SID.
								var ps=controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID];
								// Binding the slot entry to ps.skill means the reads of
								// skill.skill.* that follow, such as sound timing, effect type,
								// position and time, come from the current skill.
								ps.skill=(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i];
								// isTest is cleared just before it is checked, so the sound block
								// that follows always runs for live play.
								controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].isTest = false;
								if (!controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].isTest) {
		    					    		  // A pooled entry with no audio source plays no skill
		    					    		  // sound at this point. The effect still plays.
		    					    		  if(controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].audio!=null) {
										// Sound is played here only for skills whose timing is
										// Before. Other timings are not handled in this method.
										if (controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.sound.timing == FixedSetting.Skill.SoundTiming.Before) {
									controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].audio.Play ();
									  }
								}
								}
								// Two frames separate the sound start from the effect setup.
								yield return null;
								yield return null;
								// The particle effect is shown only for skills that don't target
								// the caster's own side, and only when animations are enabled.
								if (
									(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].EnemyType 
									!= mParams.Target.Me && 
									mResource.Mode.setting.Animation
								) {
									// Stay-type effects play in place at a fixed slot for as long
									// as the skill's effect time lasts. Every other type flies
									// from a random start point to the target slot.
									if (controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay) {
										// Stay effects copy their attribution from the bound skill
										// record before the position is chosen.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].attribution =
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.skill.attribution;
										yield return null;
										// position indexes PotisionMe when EnemyType is Me and
										// PotisionEnemy otherwise, using effect.position. The
										// enclosing check has already excluded Me, so the
										// PotisionEnemy slot is the one used here.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].position =
											(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].EnemyType == mParams.Target.Me ?
											controller.skillEffect.PotisionMe [controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.effect.position] 
											: controller.skillEffect.PotisionEnemy [controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.effect.position];
										// The particle transform is moved to the chosen slot
										// before Play, so the effect starts at that point.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].particleTransform.localPosition =
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].position;
										yield return null;
										// Timing uses seek time here. endTime = startTime +
										// effect.time ms converted to seconds: 1500 ms ends 1.5 s
										// after start.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].startTime=mResource.Time.seek;
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].endTime=
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].startTime+
											mUtil.ms2s (
												controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.effect.time
											);
										yield return null;
										// Heavy mode on the particle stays on through the wait and
										// is released after the type branches, once either effect
										// kind has finished.
										mUtil.enableHeavy (
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].particle
										);
										yield return null;
										// Play starts the pooled entry. Started is raised one
										// frame later and lowered once seek passes endTime.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].Play ();
										yield return null;
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].Started = true;
										// The wait is measured against mResource.Time.seek, so it
										// finishes only as seek advances. A seek that does not
										// move keeps the coroutine here.
										while(mResource.Time.seek < controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].endTime) {
											yield return null;
										}
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].Started = false;
										yield return null;
										// Stop comes one frame after Started is cleared, so for
										// that frame the entry is marked not started but has not
										// yet been stopped.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].Stop ();
										yield return null;
									} else {
										// Flying effects take their attribution from the skill
										// record in the same way as stay effects.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].attribution =
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.skill.attribution;
										yield return null;
										// The random start point is drawn from MovePositionMe or
										// MovePositionEnemy, and the target is the fixed
										// PotisionMe or PotisionEnemy slot for the skill's effect
										// position.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].position =
											(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].EnemyType == mParams.Target.Me ?
											controller.skillEffect.MovePositionMe [mResource.Random.range(0,controller.skillEffect.MovePositionMe.Length)] 
											: controller.skillEffect.MovePositionEnemy [mResource.Random.range(0,controller.skillEffect.MovePositionEnemy.Length)];

										// target is the fixed slot for effect.position. Because
										// EnemyType is not Me here, this is PotisionEnemy, and the
										// start point drawn above comes from MovePositionEnemy.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].target =
											(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].EnemyType == mParams.Target.Me ?
											controller.skillEffect.PotisionMe [controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.effect.position] 
											: controller.skillEffect.PotisionEnemy [controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.effect.position];
										// The particle begins at the random start point, and the
										// tween that follows carries it to target.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].particleTransform.localPosition =
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].position;
										yield return null;
										// Heavy mode goes on just before the tween starts and
										// stays on until the shared disableHeavy after both
										// branches.
										mUtil.enableHeavy (
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].particle
										);
										yield return null;
											// The flying effect eases with QUAD_IN from the random
											// point to the target over effect.time.
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID]
											.effect
											.Play (		
												controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].skill.skill.effect.time,
												controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].effect.clone
												.set(
													controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].position,
													controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].target,
													mTransform.EASETYPE.QUAD_IN
												)
											);
										// The tween is started one frame before the entry's Play,
										// and Started is raised one frame after that.
										yield return null;
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].Play ();
										yield return null;
										// Started stays true for as long as the chk and c loop
										// runs, and is cleared as soon as chk reports the end.
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].Started = true;
										// chk() reports that the effect is still running and c()
										// advances it one step. Both must be called every frame or
										// the loop never ends.
										while(controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].effect.chk()) {
											controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].effect.c ();
											yield return null;
										}
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].Started = false;
										yield return null;
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].Stop ();
										yield return null;
									}
									// This frame and disableHeavy run for stay and flying effects
									// alike, and only when animations are on and EnemyType is not
									// Me.
									yield return null;
									mUtil.disableHeavy (
										controller.skillEffect.skillAnimation [(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].SID].particle
									);
									yield return null;
								}

								// The do-loop plays the base skill and then follows its
								// additionalData chain. isAdditional is true on every pass after
								// the first.
								var isAdditional=false;
								// tmpSkillData starts as the slot entry and is replaced by each
								// follow-up in turn. The follow-up passes reset its target and
								// carry over its reflect flag.
								var tmpSkillData=(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i];
								
								do {
									// Follow-up skills wait AdditionalWaitTime ms (converted to
									// ticks) before they start. A follow-up stops the chain if it
									// is missing, fails its condition, or the module is no longer
									// Started.
									if(isAdditional) {
										// ms2s turns the wait from milliseconds to seconds. With
										// AdditionalWaitTime = 500 the deadline is tick + 0.5, and
										// the loop yields until tick passes that value.
										var tick = mResource.Time.tick+mUtil.ms2s(Setting.GameCommon.AdditionalWaitTime);
										while(tick >= mResource.Time.tick) {
											yield return null;
										}
										// add is read before tmpSkillData moves on, so the checks
										// below test the follow-up while tmpSkillData still holds
										// its predecessor.
										var add = tmpSkillData.additionalData;
										// The condition is checked against the base combo slot's
										// eData, not the eData of the follow-up.
										if(add==null || !Setting.SkillCondition.isGo(add.skill.skill.conditionID,(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill[(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill][i].eData,mResource.Game.me,mResource.Game.enemy,mResource.Game.mes,mResource.Game.enemies) || !Started) {
											// break leaves only the do-loop. The outer for-loop
											// continues with the next combo slot, and the closing
											// steps still run.
											break;
										}
										// The follow-up window is shown only for skills that have
										// a condition. The two specialAddWindow slots alternate 0,
										// 1, 0, so back-to-back follow-ups use different windows.
										if(!string.IsNullOrEmpty(add.skill.skill.conditionID)) {
											controller.specialAddWindowSeq++;
											if(controller.specialAddWindowSeq>1) {
												controller.specialAddWindowSeq=0;
											}
											// isShow is raised before setPlay, and the loop below
											// waits until the window clears it again.
											controller.specialAddWindow[controller.specialAddWindowSeq].isShow=true;
											// setPlay receives tmpSkillData, which is still the
											// preceding skill at this point. The value it returns
											// is stored in Thread.gameTask.
											mResource.Thread.gameTask=controller.specialAddWindow[controller.specialAddWindowSeq].setPlay(tmpSkillData);
											// This wait has no time limit. It ends only when the
											// window sets isShow to false.
											while(controller.specialAddWindow[controller.specialAddWindowSeq].isShow) {
												yield return null;
											}
										}
										// A follow-up inherits the reflect flag of the skill it
										// follows.
										var reflect=tmpSkillData.isReflect;
										// From here on, tmpSkillData is the follow-up. Its target
										// is reset for side me, in the same way the base slot was
										// reset.
										tmpSkillData=tmpSkillData.additionalData;
										tmpSkillData.set(me,0,mParams.getTarget(tmpSkillData.skill.skill.target,me),0);
										// The inherited flag is assigned after set(), so it is the
										// value that remains whatever set() stored.
										tmpSkillData.isReflect=reflect;
										yield return null;
										yield return null;
										// Non-computing peers block until the remote result for
										// combo slot i and this follow-up point arrives. If it
										// takes longer than NetworkBufferWaitTime, or the
										// controller stops, the turn is unset and the coroutine
										// ends.
										if (!mResource.Game.network.isCalc (k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, true)) {
											if(k < 0) {
												// wtime is an absolute deadline. With
												// NetworkBufferWaitTime = 5 and time at 10, the turn
												// is unset once time passes 15.
												var wtime=mResource.Time.time+Setting.www.NetworkBufferWaitTime;
												while(!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet) {
													if(!controller.Started || wtime < mResource.Time.time) {
														// unset receives the unit ID, turn n and the tag
														// "comboSkillMe". The yield break then skips the
														// background stop, the log, the combo bonus and the
														// mini GC.
														mResource.Game.network.unset(mResource.Game.me.ID,n,"comboSkillMe");
														yield break;
													}
													yield return null;
												}
											} else {
												// Same wait for party member k, using mes[k]'s
												// itemFullNum and networkNum and the tag
												// "comboSkillMes" on timeout.
												var wtime=mResource.Time.time+Setting.www.NetworkBufferWaitTime;
												while(!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet) {
													if(!controller.Started || wtime < mResource.Time.time) {
														mResource.Game.network.unset(mResource.Game.mes[k].ID,n,"comboSkillMes");
														yield break;
													}
													yield return null;
												}
											}
										}
										// On follow-up passes set() runs on every peer, computing
										// or not, once any network wait has finished.
										if (controller.skill.skillScript.ContainsKey (tmpSkillData.skill.skill.script)) {
											controller.skill.skillScript [tmpSkillData.skill.skill.script].set (tmpSkillData,n,k,me,true,i);
										}
										yield return null;
										atr=0;
									} else {
										// The first pass waits for the networked result in the
										// same way. It then runs set() only on non-computing
										// peers, because the computing peer already called it
										// above.
										if (!mResource.Game.network.isCalc (k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, true)) {
											if(k < 0) {
												// For the first pass, additionalPoint comes from the
												// base slot entry, because tmpSkillData has not
												// moved yet.
												var wtime=mResource.Time.time+Setting.www.NetworkBufferWaitTime;
												while(!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet) {
													if(!controller.Started || wtime < mResource.Time.time) {
														mResource.Game.network.unset(mResource.Game.me.ID,n,"comboSkillMe");
														yield break;
													}
													yield return null;
												}
											} else {
												var wtime=mResource.Time.time+Setting.www.NetworkBufferWaitTime;
												while(!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet) {
													if(!controller.Started || wtime < mResource.Time.time) {
														mResource.Game.network.unset(mResource.Game.mes[k].ID,n,"comboSkillMes");
														yield break;
													}
													yield return null;
												}
											}
										}
										// The test repeats the isCalc(..., true) check made before
										// the window. Between this call and the earlier one, set()
										// runs exactly once on each peer for the base skill.
										if (!mResource.Game.network.isCalc (k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, true)) {
											if (controller.skill.skillScript.ContainsKey (tmpSkillData.skill.skill.script)) {
												controller.skill.skillScript [tmpSkillData.skill.skill.script].set (tmpSkillData,n,k,me,true,i);
											}
										}
									}
									// Cleared here so that the effect branches below treat every
									// skill with the first-pass visuals. It is raised again at the
									// bottom if a follow-up exists.
									isAdditional=false;
									// damage() applies the result and fills in damageType, damage
									// and isReflect, which pick the branch below.
									if (controller.skill.skillScript.ContainsKey (tmpSkillData.skill.skill.script)) {
										controller.skill.skillScript [tmpSkillData.skill.skill.script].damage (tmpSkillData,n,k,me,true,i);
									}
									// Two frames pass after damage() before its damageType and
									// damage value are turned into visuals.
									yield return null;
									yield return null;
									// Skill damage: a reflected hit lands on the player's side (my
									// gauge, screen shake). An unreflected hit lands on the enemy
									// and every team member.
									if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.Skill) {
										if (tmpSkillData.isReflect) {
											yield return null;
											// damageAnimationSeq cycles through Count pooled
											// labels: with Count = 3 it goes 0, 1, 2, 0. This lets
											// consecutive hits use different labels.
											if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
												controller.skillEffect.damageAnimationSeq [atr] = 0;
											} else {
												controller.skillEffect.damageAnimationSeq [atr]+=1;
											}
											// seq is read after the advance, so this hit uses the
											// label that was just selected. The Count-based wrap
											// keeps it inside damageAnimation[atr].
											var seq = controller.skillEffect.damageAnimationSeq [atr];
											// Pausing both the cure and damage tweens of this slot
											// clears any playback left over before it is reused.
											controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
											controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
											if (!isAdditional) {
												// The shake is paused here and started again further
												// down with the damage settings.
												controller.effect.Shake.OnPlayPause();
											}
											if (!isAdditional) {
												// The enemy text slot is paused before it is reused
												// for the Reflect label.
												controller.skillEffect.textAnimationEnemy [atr].anime.OnPlayPause ();
												// The Ref sound is skipped in Test runs and when it
												// is already playing.
												if (me != mParams.Target.Test  && !controller.audio.Ref.isPlaying) {
													controller.audio.Ref.Play();
												}
												yield return null;
												// The Reflect text comes from textAnimationData, and
												// eLabel copies sLabel's text so both labels match.
												controller.skillEffect.textAnimationEnemy [atr].sLabel.text = controller.skillEffect.textAnimationData [mParams.StatusEffect.Reflect];
												controller.skillEffect.textAnimationEnemy [atr].eLabel.text = controller.skillEffect.textAnimationEnemy [atr].sLabel.text;
												yield return null;
												mUtil.enableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
												// setLabelWidth gets the label text, the AnimeEnemy
												// scale and font size, and 1, and its result
												// configures the text tween, which runs on real time
												// (TimeResource.Time).
												controller.skillEffect.textAnimationEnemy [atr].anime.Play (
                          controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
                          controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
                          Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                          controller.skillEffect.textAnimationEnemy[atr].anime.clone
														.set (
															mLayout.setLabelWidth (
																controller.skillEffect.textAnimationEnemy[atr].sLabel.text,
																Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,
																Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,
																1
															)
														),
													EffectController.TimeResource.Time
													);
												yield return null;
											}
											// The Damage sound starts only if it is idle, so
											// back-to-back hits do not restart it.
											if(!controller.audio.Damage.isPlaying) {
												controller.audio.Damage.Play();
											}
											// Reflected damage uses the enemy-style font and
											// position, because the number appears over the
											// player's side.
											controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
											// Both gradient ends are indexed by the skill's
											// attribution cast to int, so they match the window
											// tint chosen earlier.
											mLayout.setLabelGradiate (
												mParams.attributionGradStart[(int)tmpSkillData.skill.skill.attribution],
												mParams.attributionGradEnd[(int)tmpSkillData.skill.skill.attribution],
												controller.skillEffect.damageAnimation [atr] [seq].label
											);
											// Portrait uses PositionEnemy and landscape uses
											// PositionEnemyLandscape. The damage tween below is
											// given the same point.
											if (!mResource.Instance.scene.isLandscape) {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
											} else {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
											}

											yield return null;
											// The 3D damage state is held for exactly one frame.
											controller.threeD.setDamage(true);
											yield return null;
											controller.threeD.setDamage(false);
											yield return null;

											// enableLight pairs with disableLight after the wait
											// loop and frame below.
											mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											if (!mResource.Instance.scene.isLandscape) {
												// The number tween gets tmpSkillData.damage,
												// DamageFont and the same portrait position that the
												// label was moved to.
												controller.skillEffect.damageAnimation [atr] [seq].anime.Play (
													Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation [atr] [seq].anime.clone
														.set (
															tmpSkillData.damage,
															Setting.Game.SkillEffect.DamageAnimation.DamageFont,
															Setting.Game.SkillEffect.DamageAnimation.PositionEnemy
													), EffectController.TimeResource.Time
												);
											} else {
												controller.skillEffect.damageAnimation [atr] [seq].anime.Play (
													Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation [atr] [seq].anime.clone
														.set (
															tmpSkillData.damage,
															Setting.Game.SkillEffect.DamageAnimation.DamageFont,
															Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape
													), EffectController.TimeResource.Time
												);
											}
											// The shake runs only with animations on. Test runs
											// use Motion.TestTime for its length, and all other
											// runs use Damage.AnimationTime.
											if (mResource.Mode.setting.Animation) {
												controller.effect.Shake.Play (mResource.Instance.rootPanel.cachedGameObject, mResource.Instance.rootPanel.cachedTransform, (me == mParams.Target.Test ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime),controller.effect.Shake.clone.set(Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Time);
											}
											yield return null;
											// The gauge tween goes from myGUI.gageSize to me.life
											// and also receives getGageSize, getLifeBar and
											// bigScale. It runs for CureAnimationTime on real
											// time.
											controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
												.set(
													controller.myGUI.point,
													controller.myGUI.gageSize,
													mResource.Game.me.life,
													controller.myGUI.getGageSize(),
													mResource.Game.me.getLifeBar(),
													Vector3.one,
													bigScale,
													mTransform.EASETYPE.NONE
												), EffectController.TimeResource.Time
											);
											// gageSize is updated only after the gauge tween has
											// captured its old value as the start point.
											controller.myGUI.gageSize = mResource.Game.me.life;
											// On the first pass with animations, the loop waits
											// for the reflect text and the damage number.
											// Otherwise it waits only for the number.
											if (!isAdditional && mResource.Mode.setting.Animation) {
												while(
													controller.skillEffect.textAnimationEnemy [atr].anime.chk() ||
													controller.skillEffect.damageAnimation [atr] [seq].anime.chk()
												) {
													controller.skillEffect.textAnimationEnemy [atr].anime.c ();
													controller.effect.MyHPGage.c();
													controller.skillEffect.damageAnimation [atr] [seq].anime.c ();
													controller.effect.Shake.c();
													yield return null;
												}
											} else {
												// Without the text animation, only the number ends
												// this loop. The gauge is advanced alongside it but
												// may still be running when the loop exits.
												while(
													controller.skillEffect.damageAnimation [atr] [seq].anime.chk()
												) {
													controller.effect.MyHPGage.c();
													controller.skillEffect.damageAnimation [atr] [seq].anime.c ();
													yield return null;
												}
											}
											// changeColor runs after the number tween has ended
											// and before the root panel is reset.
											controller.myGUI.changeColor();
											// Resets the root panel after the shake in case the
											// tween left it off center.
											mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero;
											yield return null;
											// The label leaves light mode one frame after the
											// panel reset.
											mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											yield return null;
										} else {
											// An unreflected hit lands on the enemy side. The
											// label cursor advances exactly as on the reflected
											// path.
											yield return null;
											if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
												controller.skillEffect.damageAnimationSeq [atr] = 0;
											} else {
												controller.skillEffect.damageAnimationSeq [atr]+=1;
											}
											var seq = controller.skillEffect.damageAnimationSeq [atr];
											yield return null;
											// Here each pause call gets its own frame, whereas the
											// reflected path makes both calls in the same frame.
											controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
											yield return null;
											controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
											yield return null;
											if(!controller.audio.Damage.isPlaying) {
												controller.audio.Damage.Play();
											}
											// Unreflected hits use the Anime font size and the
											// Position or PositionLandscape points, not the
											// enemy-style values.
											controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
											mLayout.setLabelGradiate (
												mParams.attributionGradStart[(int)tmpSkillData.skill.skill.attribution],
												mParams.attributionGradEnd[(int)tmpSkillData.skill.skill.attribution],
												controller.skillEffect.damageAnimation [atr] [seq].label
											);
											if (!mResource.Instance.scene.isLandscape) {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
											} else {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
											}
											yield return null;
											// The main enemy image is flashed: setDamage(true),
											// motion init, StopEffect, then setDamage(false), with
											// a frame between each step.
											controller.enemyImage.setDamage(true);
											yield return null;
											controller.enemyImage.motionEffect.isPlaying=true;
											controller.enemyImage.motionEffect.damagePlaying=true;
											controller.enemyImage.motionEffect.setInit(controller.enemyImage.charaImage);
											yield return null;
											controller.enemyImage.motionEffect.StopEffect();
											yield return null;
											controller.enemyImage.setDamage(false);
											yield return null;
											// enemies may be null or empty when there is no team,
											// and then only the main enemy image reacts. enemyTeam
											// must have at least enemies.Length entries.
											if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
												for(var t = 0; t < mResource.Game.enemies.Length; t++){
													// Each team member is flashed in turn over two
													// frames. A team of 3 therefore adds 6 frames before
													// the number appears.
													controller.enemyTeam[t].setDamage(true);
													controller.enemyTeam[t].motionEffect.isPlaying=true;
													controller.enemyTeam[t].motionEffect.damagePlaying=true;
													controller.enemyTeam[t].motionEffect.setInit(controller.enemyTeam[t].charaImage);
													yield return null;
													controller.enemyTeam[t].motionEffect.StopEffect();
													controller.enemyTeam[t].setDamage(false);
													yield return null;
												}
											}
											// The number tween uses the same Position or
											// PositionLandscape point that the label was moved to
											// above.
											mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											if (!mResource.Instance.scene.isLandscape) {
												controller.skillEffect.damageAnimation [atr] [seq].anime.Play (Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation [atr] [seq].anime.clone
													.set (
														tmpSkillData.damage,
														Setting.Game.SkillEffect.DamageAnimation.DamageFont,
														Setting.Game.SkillEffect.DamageAnimation.Position
													), EffectController.TimeResource.Time
												);
											} else {
												controller.skillEffect.damageAnimation [atr] [seq].anime.Play (Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation [atr] [seq].anime.clone
													.set (
														tmpSkillData.damage,
														Setting.Game.SkillEffect.DamageAnimation.DamageFont,
														Setting.Game.SkillEffect.DamageAnimation.PositionLandscape
													), EffectController.TimeResource.Time
												);
											}
											yield return null;
											// EnemyHPGage tweens from enemyGUI.gageSize to
											// enemy.life, and gageSize is then set to life once
											// all hit motions have started.
											controller.effect.EnemyHPGage.Play (controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone
												.set(
													controller.enemyGUI.point,
													controller.enemyGUI.gageSize,
													mResource.Game.enemy.life,
													controller.enemyGUI.getGageSize(),
													mResource.Game.enemy.getLifeBar(),
													Vector3.one,
													bigScale,
													mTransform.EASETYPE.NONE
												), EffectController.TimeResource.Time
											);
											yield return null;
											// The body-hit motion runs on seek time, whereas
											// labels and gauges run on real time.
											controller.enemyImage.motionEffect.effect.damage.Play (
												controller.enemyImage.cachedGameObject,
												controller.enemyImage.charaImage.cachedTransform,
												Setting.Game.Motion.Damage.AnimationTime,
												controller.enemyImage.motionEffect.effect.damage.clone,
												EffectController.TimeResource.Seek
											);
											// Team members start their hit motion in the same
											// frame as the main image, all on seek time.
											if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
												for(var t = 0; t < mResource.Game.enemies.Length; t++){
													controller.enemyTeam[t].motionEffect.effect.damage.Play (
														controller.enemyTeam[t].cachedGameObject,
														controller.enemyTeam[t].charaImage.cachedTransform,
														Setting.Game.Motion.Damage.AnimationTime,
														controller.enemyTeam[t].motionEffect.effect.damage.clone,
														EffectController.TimeResource.Seek
													);
												}
											}

											controller.enemyGUI.gageSize = mResource.Game.enemy.life;
											// Only the number's chk() ends this loop. The gauge
											// and the body motions are advanced in the same frames
											// but may not have finished when it exits.
											while(
												controller.skillEffect.damageAnimation [atr] [seq].anime.chk()
												) {
												controller.effect.EnemyHPGage.c();
												controller.enemyImage.motionEffect.effect.damage.c ();
												controller.skillEffect.damageAnimation [atr] [seq].anime.c ();
												if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
													for(var t = 0; t < mResource.Game.enemies.Length; t++){
														controller.enemyTeam[t].motionEffect.effect.damage.c ();
													}
												}
												yield return null;
											}
											// changeColor updates the enemy gauge after the number
											// tween ends.
											controller.enemyGUI.changeColor();
											yield return null;
											mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											yield return null;
											// Motion flags are cleared and setEnd restores the
											// main image. Each team member is then restored one
											// frame apart.
											controller.enemyImage.motionEffect.isPlaying=false;
											controller.enemyImage.motionEffect.damagePlaying=false;
											controller.enemyImage.motionEffect.setEnd(controller.enemyImage.charaImage);
											if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
												for(var t = 0; t < mResource.Game.enemies.Length; t++){
													yield return null;
													controller.enemyTeam[t].motionEffect.isPlaying=false;
													controller.enemyTeam[t].motionEffect.damagePlaying=false;
													controller.enemyTeam[t].motionEffect.setEnd(controller.enemyTeam[t].charaImage);
												}
											}
										}
									} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.Buff) {
										// Buff text: when updateOnly is set, NotEffect is shown
										// instead of the skill's condition. A reflected buff reads
										// the enemy's flag and uses the enemy text slot; otherwise
										// the caster's flag and the player's slot are used.
										if (tmpSkillData.isReflect) {
											// Buff branches only show text. They set no gauge and
											// no number and play no sound.
											yield return null;
											atr = 0;
											controller.skillEffect.textAnimationEnemy [atr].anime.OnPlayPause ();
											yield return null;
											// If updateOnly is set, index NONE is used. Otherwise
											// the skill's condition, cast to StatusEffect, picks
											// the textAnimationData entry.
											controller.skillEffect.textAnimationEnemy [atr].sLabel.text = controller.skillEffect.textAnimationData [(mParams.StatusEffect)((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? (int)mParams.StatusEffect.NONE : (int)tmpSkillData.skill.skill.condition)];
											controller.skillEffect.textAnimationEnemy [atr].eLabel.text = controller.skillEffect.textAnimationEnemy [atr].sLabel.text;
											// Heavy mode is turned on before the tween and
											// released once next reports that the tween has ended.
											mUtil.enableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
											yield return null;
											controller.skillEffect.textAnimationEnemy [atr].anime.Play(
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
                        Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                        controller.skillEffect.textAnimationEnemy[atr].anime.clone
												.set (
													mLayout.setLabelWidth (
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.text,
														Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,
														Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,
														1
													)
												),
												EffectController.TimeResource.Time
											);
											while(
												controller.skillEffect.textAnimationEnemy [atr].anime.next
											) {
												yield return null;
											}
											mUtil.disableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
											yield return null;
										} else {
											yield return null;
											atr = 0;
											controller.skillEffect.textAnimation [atr].anime.OnPlayPause ();
											yield return null;
											// The unreflected buff reads updateOnly from the
											// caster's me data for turn n.
											controller.skillEffect.textAnimation [atr].sLabel.text = controller.skillEffect.textAnimationData [(mParams.StatusEffect)((k < 0 ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? (int)mParams.StatusEffect.NONE : (int)tmpSkillData.skill.skill.condition)];
											mUtil.enableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
											yield return null;
											// Portrait sizes the text with Anime's scale and font
											// size, and landscape with AnimeEnemy's.
											controller.skillEffect.textAnimation [atr].anime.Play(
                        controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
                        controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
                        Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                        controller.skillEffect.textAnimation[atr].anime.clone
												.set (
													mLayout.setLabelWidth (
                            controller.skillEffect.textAnimation[atr].sLabel.text,
														(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale,
														(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size,
														1
													)
												),
												EffectController.TimeResource.Time
											);
											while(
												controller.skillEffect.textAnimation [atr].anime.next
											) {
												yield return null;
											}
											mUtil.disableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
											yield return null;
										}
									} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.DeBuff) {
										// Debuff text uses the mirrored slots: the player's slot
										// when reflected and the enemy slot when not.
										if (tmpSkillData.isReflect) {
											yield return null;
											atr = 0;
											controller.skillEffect.textAnimation [atr].anime.OnPlayPause ();
											yield return null;
											// A reflected debuff reads the enemy's updateOnly for
											// turn n, as the reflected buff does.
											controller.skillEffect.textAnimation [atr].sLabel.text = controller.skillEffect.textAnimationData [(mParams.StatusEffect)((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? (int)mParams.StatusEffect.NONE : (int)tmpSkillData.skill.skill.condition)];
											mUtil.enableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
											yield return null;
											controller.skillEffect.textAnimation [atr].anime.Play(
                        controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
                        controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
                        Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                        controller.skillEffect.textAnimation[atr].anime.clone
												.set (
													mLayout.setLabelWidth (
                            controller.skillEffect.textAnimation[atr].sLabel.text,
														(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale,
														(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size,
														1
													)
												),
												EffectController.TimeResource.Time
											);
											while(
												controller.skillEffect.textAnimation [atr].anime.next
											) {
												yield return null;
											}
											mUtil.disableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
											yield return null;
										} else {
											yield return null;
											atr = 0;
											controller.skillEffect.textAnimationEnemy [atr].anime.OnPlayPause ();
											// On this path the text is set in the same frame as
											// the pause, without a yield between them.
											controller.skillEffect.textAnimationEnemy [atr].sLabel.text = controller.skillEffect.textAnimationData [(mParams.StatusEffect)((k < 0 ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? (int)mParams.StatusEffect.NONE : (int)tmpSkillData.skill.skill.condition)];
											controller.skillEffect.textAnimationEnemy [atr].eLabel.text = controller.skillEffect.textAnimationEnemy [atr].sLabel.text;
											mUtil.enableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
											yield return null;
											controller.skillEffect.textAnimationEnemy [atr].anime.Play(
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
                        Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                        controller.skillEffect.textAnimationEnemy[atr].anime.clone
												.set (
													mLayout.setLabelWidth (
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.text,
														Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,
														Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,
														1
													)
												),
												EffectController.TimeResource.Time
											);
											while(
												controller.skillEffect.textAnimationEnemy [atr].anime.next
											) {
												yield return null;
											}
											mUtil.disableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
										}
									} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillMiss) {
										if (tmpSkillData.isReflect) {
											// The Miss entry is fixed. A reflected miss uses the
											// player text slot, and an unreflected one uses the
											// enemy slot with eLabel mirrored.
											atr = 0;
											yield return null;
											controller.skillEffect.textAnimation [atr].anime.OnPlayPause ();
											yield return null;
											controller.skillEffect.textAnimation [atr].sLabel.text = controller.skillEffect.textAnimationData [mParams.StatusEffect.Miss];
											mUtil.enableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
											yield return null;
											controller.skillEffect.textAnimation [atr].anime.Play(
                        controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
                        controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
                        Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                        controller.skillEffect.textAnimation[atr].anime.clone
												.set (
													mLayout.setLabelWidth (
                            controller.skillEffect.textAnimation[atr].sLabel.text,
														(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale,
														(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size,
														1
													)
												),
												EffectController.TimeResource.Time
											);
											while(
												controller.skillEffect.textAnimation [atr].anime.next
											) {
												yield return null;
											}
											mUtil.disableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
											yield return null;
										} else {
											atr = 0;
											controller.skillEffect.textAnimationEnemy [atr].anime.OnPlayPause ();
											yield return null;
											// The unreflected miss sets the Miss text on the enemy
											// slot and copies it to eLabel, as the debuff path
											// does.
											controller.skillEffect.textAnimationEnemy [atr].sLabel.text = controller.skillEffect.textAnimationData [mParams.StatusEffect.Miss];
											controller.skillEffect.textAnimationEnemy [atr].eLabel.text = controller.skillEffect.textAnimationEnemy [atr].sLabel.text;
											mUtil.enableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
											yield return null;
											controller.skillEffect.textAnimationEnemy [atr].anime.Play(
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
                        Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                        controller.skillEffect.textAnimationEnemy[atr].anime.clone
												.set (
													mLayout.setLabelWidth (
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.text,
														Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,
														Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,
														1
													)
												),
												EffectController.TimeResource.Time
											);
											while(
												controller.skillEffect.textAnimationEnemy [atr].anime.next
											) {
												yield return null;
											}
											mUtil.disableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
										}
									} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillCure) { 
										if (tmpSkillData.isReflect) {
											// Cure branches play the cure tween instead of anime.
											// The gradient is fixed at index 1 of both gradient
											// tables rather than taken from the skill's
											// attribution.
											yield return null;
											atr = 0;
											if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
												controller.skillEffect.damageAnimationSeq [atr] = 0;
											} else {
												controller.skillEffect.damageAnimationSeq [atr]+=1;
											}
											var seq = controller.skillEffect.damageAnimationSeq [atr];
											controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
											controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
											// This reflected cure plays the Cure sound without
											// checking for Test. Only the SkillActiveCure paths
											// add that check.
											if(!controller.audio.Cure.isPlaying) {
												controller.audio.Cure.Play();
											}
											yield return null;
											controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
											if (!mResource.Instance.scene.isLandscape) {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
											} else {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
											}
											yield return null;
											mLayout.setLabelGradiate (
												mParams.attributionGradStart[1],
												mParams.attributionGradEnd[1],
												controller.skillEffect.damageAnimation [atr] [seq].label
											);
											yield return null;
											mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											// The cure tween is placed at the label's current
											// localPosition, which was set just above from the
											// orientation.
											controller.skillEffect.damageAnimation [atr] [seq].cure.Play (Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation [atr] [seq].cure.clone
												.set (
													tmpSkillData.damage,
													Setting.Game.SkillEffect.DamageAnimation.CureFont,
													controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition
												), EffectController.TimeResource.Time
											);
											// The player gauge tweens from gageSize to me.life,
											// and gageSize is updated immediately after the tween
											// captures its start value.
											controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
												.set(
													controller.myGUI.point,
													controller.myGUI.gageSize,
													mResource.Game.me.life,
													controller.myGUI.getGageSize(),
													mResource.Game.me.getLifeBar(),
													Vector3.one,
													bigScale,
													mTransform.EASETYPE.NONE
												), EffectController.TimeResource.Time
											);
											controller.myGUI.gageSize=mResource.Game.me.life; 
											// Only the cure tween ends this loop. MyHPGage is
											// advanced in the same frames.
											while(
												controller.skillEffect.damageAnimation [atr] [seq].cure.chk()
											) {
												controller.skillEffect.damageAnimation [atr] [seq].cure.c ();
												controller.effect.MyHPGage.c();
												yield return null;
											}
											controller.myGUI.changeColor();
											yield return null;
											mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											yield return null;
										} else {
											// An unreflected cure moves the enemy gauge and uses
											// the player-side font size and Position points. It
											// plays no sound.
											yield return null;
											atr = 0;
											if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
												controller.skillEffect.damageAnimationSeq [atr] = 0;
											} else {
												controller.skillEffect.damageAnimationSeq [atr]+=1;
											}
											var seq = controller.skillEffect.damageAnimationSeq [atr];

											controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
											controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
											controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
											if (!mResource.Instance.scene.isLandscape) {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
											} else {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
											}
											yield return null;
											mLayout.setLabelGradiate (
												mParams.attributionGradStart[1],
												mParams.attributionGradEnd[1],
												controller.skillEffect.damageAnimation [atr] [seq].label
											);
											yield return null;
											mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											controller.skillEffect.damageAnimation [atr] [seq].cure.Play (Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation [atr] [seq].cure.clone
												.set (
													tmpSkillData.damage,
													Setting.Game.SkillEffect.DamageAnimation.CureFont,
													controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition
												), EffectController.TimeResource.Time
											);
											yield return null;
											// EnemyHPGage starts one frame after the cure tween
											// and is advanced together with it in the loop below.
											controller.effect.EnemyHPGage.Play (controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone
												.set(
													controller.enemyGUI.point,
													controller.enemyGUI.gageSize,
													mResource.Game.enemy.life,
													controller.enemyGUI.getGageSize(),
													mResource.Game.enemy.getLifeBar(),
													Vector3.one,
													bigScale,
													mTransform.EASETYPE.NONE
												), EffectController.TimeResource.Time
											);
											controller.enemyGUI.gageSize = mResource.Game.enemy.life;
											while(
												controller.skillEffect.damageAnimation [atr] [seq].cure.chk()
											) {
												controller.skillEffect.damageAnimation [atr] [seq].cure.c ();
												controller.effect.EnemyHPGage.c();
												yield return null;
											}
											controller.enemyGUI.changeColor();
											yield return null;
											mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											yield return null;
										}
									} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure) {
										if (tmpSkillData.isReflect) {
											// A reflected active cure updates the enemy gauge, and
											// an unreflected one updates the player's gauge.
											atr = 0;
											if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
												controller.skillEffect.damageAnimationSeq [atr] = 0;
											} else {
												controller.skillEffect.damageAnimationSeq [atr]+=1;
											}
											var seq = controller.skillEffect.damageAnimationSeq [atr];
											controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
											controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
											// The gradient and font are set in the same frame as
											// the pause calls, and no sound is played on this
											// path.
											mLayout.setLabelGradiate (
												mParams.attributionGradStart[1],
												mParams.attributionGradEnd[1],
												controller.skillEffect.damageAnimation [atr] [seq].label
											);
											controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
											if (!mResource.Instance.scene.isLandscape) {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
											} else {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
											}
											yield return null;
											yield return null;
											mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											// The cure number uses CureFont at the label position
											// set above, over CureAnimationTime.
											controller.skillEffect.damageAnimation [atr] [seq].cure.Play (Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation [atr] [seq].cure.clone
												.set (
													tmpSkillData.damage,
													Setting.Game.SkillEffect.DamageAnimation.CureFont,
													controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition
												), EffectController.TimeResource.Time
											);
											yield return null;
											controller.effect.EnemyHPGage.Play (controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone
												.set(
													controller.enemyGUI.point,
													controller.enemyGUI.gageSize,
													mResource.Game.enemy.life,
													controller.enemyGUI.getGageSize(),
													mResource.Game.enemy.getLifeBar(),
													Vector3.one,
													bigScale,
													mTransform.EASETYPE.NONE
												), EffectController.TimeResource.Time
											);
											controller.enemyGUI.gageSize = mResource.Game.enemy.life;
											while(
												controller.skillEffect.damageAnimation [atr] [seq].cure.chk()
											) {
												controller.skillEffect.damageAnimation [atr] [seq].cure.c ();
												controller.effect.EnemyHPGage.c();
												yield return null;
											}
											controller.enemyGUI.changeColor();
											yield return null;
											mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
										} else {
											// The unreflected active cure advances the label
											// cursor in the same way and then uses the enemy-style
											// font and positions.
											atr = 0;
											if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
												controller.skillEffect.damageAnimationSeq [atr] = 0;
											} else {
												controller.skillEffect.damageAnimationSeq [atr]+=1;
											}
											var seq = controller.skillEffect.damageAnimationSeq [atr];
											controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
											controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
											// On this path the Cure sound is suppressed in Test
											// runs.
											if(me!=mParams.Target.Test && !controller.audio.Cure.isPlaying) {
												controller.audio.Cure.Play();
											}
											yield return null;
											mLayout.setLabelGradiate (
												mParams.attributionGradStart[1],
												mParams.attributionGradEnd[1],
												controller.skillEffect.damageAnimation [atr] [seq].label
											);
											controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
											if (!mResource.Instance.scene.isLandscape) {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
											} else {
												controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
											}
											yield return null;
											yield return null;
											mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											controller.skillEffect.damageAnimation [atr] [seq].cure.Play (Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation [atr] [seq].cure.clone
												.set (
													tmpSkillData.damage,
													Setting.Game.SkillEffect.DamageAnimation.CureFont,
													controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition
												), EffectController.TimeResource.Time
											);
											
											// The player gauge tween starts in the same frame as
											// the cure number, without a yield between them.
											controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
												.set(
													controller.myGUI.point,
													controller.myGUI.gageSize,
													mResource.Game.me.life,
													controller.myGUI.getGageSize(),
													mResource.Game.me.getLifeBar(),
													Vector3.one,
													bigScale,
													mTransform.EASETYPE.NONE
												), EffectController.TimeResource.Time
											);
											controller.myGUI.gageSize=mResource.Game.me.life; 
											while(
												controller.skillEffect.damageAnimation [atr] [seq].cure.chk()
											) {
												controller.skillEffect.damageAnimation [atr] [seq].cure.c ();
												controller.effect.MyHPGage.c();
												yield return null;
											}
											controller.myGUI.changeColor();
											yield return null;
											mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											// In Test runs the coroutine ends here, after the
											// first unreflected active cure. Follow-ups, later
											// slots, the background stop, the log, the combo bonus
											// and the mini GC are all skipped.
											if(me == mParams.Target.Test){
												yield break;
											}
											yield return null;
										}
									}
									// Loops once more for a follow-up. The next pass replaces
									// tmpSkillData with the follow-up only after its own checks
									// succeed.
									if(!isAdditional && tmpSkillData.additionalData!=null) {
										// Setting isAdditional makes the do-condition true. The
										// next pass then waits, checks add and only after that
										// advances tmpSkillData.
										isAdditional=true;
									}
								} while(isAdditional);
							}
						}
					}
					// Three frames pass after the last slot before the background is stopped.
					yield return null;
					yield return null;
					yield return null;
					// Stops the background that was started with the banner. It was started only
					// when animations are on.
					if (mResource.Mode.setting.Animation) {
						mResource.Instance.Background.Stop ();
					}
					yield return null;
					yield return null;
					// Only manual arena battles log the combo. The log call is stored in
					// Thread.load, and this coroutine does not wait for it.
					if (mResource.Game.isAutomatic == GameData.AutomaticMode.None && mResource.Game.wapperMode == GameData.WrapperMode.Collosseum) {
						// setLogCombo receives itemFullNum, ComboType.Enemy, teamNum, the turn's
						// attribution, the acting unit, the main player unit, the combo list, the
						// combo id, and the paralysis, seal and harmonyEffect values for turn n.
						var load=mResource.Thread;
						load.load=mResource.LocalNetworkController.setLogCombo (
							k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum,
							mLocalNetworkManager.ComboType.Enemy,
							k < 0 ? mResource.Game.me.teamNum : mResource.Game.mes[k].teamNum,
							k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution,
							k < 0 ? mResource.Game.me : mResource.Game.mes[k],
							mResource.Game.me,
							(k < 0 ? mResource.Game.me : mResource.Game.mes[k]).comboSkill [(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill],
							(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).comboSkill,
							k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis,
							k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal,
							k < 0 ? mResource.Game.me.score.mdata[n].data.me.harmonyEffect : mResource.Game.mes[k].score.mdata[n].data.me.harmonyEffect
						);
					}
					// One frame passes between handing off the log and setting the bonus flag.
					yield return null;
					// Set only after every skill has played, so an early yield break leaves the
					// bonus unset.
					mResource.Game.battle.isComboBonus=true;
				}
			}
      } else {
      	// Enemy branch: the same flow as the player branch, with enemy data, the enemy special
      	// window and the skillAnimationEnemy pool.
      	var fullN = k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum;
		// A combo id of 0 or less skips the whole enemy path, as it does on the player side.
		if((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill>0) {
			// The id must be a key of the acting enemy's comboSkill dictionary, because the
			// for-loop indexes it directly.
			if((k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill.ContainsKey((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill)) {


				// There is no ComboActive call here. The enemy path lights no team slot.
				yield return null;

				// Enemy combos are sent tagged Target.Enemy, with -1 or k as the index, from the
				// enemy-side data for turn n.
				if (mResource.Game.network.isNetwork) {
          if(k < 0) {
					  if (mResource.Game.network.isCalc (mResource.Game.enemy.ID, n, false)) {
						  if (mResource.Game.network.isSend(mResource.Game.enemy.ID,n)) {
							  mResource.NetworkController.SendCombo (mResource.Game.enemy.networkNum,mResource.Game.enemy.score.mdata[n].itemFullNum,-1,mParams.Target.Enemy ,mResource.Game.enemy.score.mdata[n].data.enemy.comboSkill,mResource.Game.enemy.score.mdata[n].data.enemy.seal);
						  }
					  }
					} else if(mResource.Game.network.isCalc (mResource.Game.enemies[k].ID, n, false)) {
						if (mResource.Game.network.isSend(mResource.Game.enemies[k].ID,n)) {
							mResource.NetworkController.SendCombo (mResource.Game.enemies[k].networkNum,mResource.Game.enemies[k].score.mdata[n].itemFullNum,k ,mParams.Target.Enemy ,mResource.Game.enemies[k].score.mdata[n].data.enemy.comboSkill,mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
						}
					}
				}

				// The banner setup matches the player's until the text, which here goes through
				// changeText with the key "ComboSkill".
				if (mResource.Mode.setting.Animation) {
					if (!controller.audio.Bonus.isPlaying) {
						controller.audio.Bonus.Play();
					}
					yield return null;
					yield return null;
					mResource.Instance.Background.Play ();
					yield return null;
					yield return null;
					// The enemy's banner uses changeText and stays in heavy mode until the end of
					// the branch, instead of playing a one-shot effect.
					changeText ("ComboSkill");
					yield return null;
					// Heavy mode is enabled only when animations are on, but the
					// disableHeavy(enemy) at the end of the path runs either way.
					mUtil.enableHeavy (enemy);
				}

				// The slots are iterated as on the player side, against the enemy's or
				// enemies[k]'s combo list.
				for(var i = 0; i < (k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill].Count; i++) {
					if((k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i] != null) {
						var conditionID=(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].skill.skill.conditionID;
						// isGo receives the enemy side first here, which is the mirror of the
						// player branch.
						if(Setting.SkillCondition.isGo(conditionID,(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].eData,mResource.Game.enemy,mResource.Game.me,mResource.Game.enemies,mResource.Game.mes) && Started) {
							// The target is reset for the value passed in me. Here that value is
							// neither Practice nor Me.
							var skillData=(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i];
								skillData.set(me,0,mParams.getTarget(skillData.skill.skill.target,me),0);

								yield return null;
								yield return null;
								// Only the computing peer runs set() at this point. The other
								// peers run it after the network wait in the do-loop.
								if(mResource.Game.network.isCalc (k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, true)) {
									if(controller.skill.skillScript.ContainsKey((k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].skill.skill.script)) {
										var skillScript=controller.skill.skillScript[(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].skill.skill.script];
										skillScript.set((k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i],n,k,me,true,i);
									}
								}
								yield return null;
								// time holds the deadline for the fixed waits below. It is 0 until
								// one of them assigns it.
								var atr=0;
                var time = 0d;
                // The enemy window is optional. Without it, the coroutine waits a fixed
                // AnimationTime in its place so the pacing stays the same.
                if(controller.specialWindowEnemy != null){
                  // A finished enemy window ends the coroutine, as on the player side.
                  if(controller.specialWindowEnemy.isEnd){
                    yield break;
                  }
                  controller.specialWindowEnemy.isShow = true;
                  controller.specialWindowEnemy.cachedTransform.localScale = Vector3.zero;
                  // The enemy window is tinted by the skill's attribution, as the player window
                  // is.
                  controller.specialWindowEnemy.UVAnime.color = mParams.attributionColor [(int)(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].skill.skill.attribution];
                  yield return null;
                  controller.specialWindowEnemy.changeText (
                    (k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].skill.text.name,
                    (k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].skill.text.text
                  );
                  yield return null;
                  controller.specialWindowEnemy.changeImage(
                    (k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].eData.largeImage
                  );
                  yield return null;
                  // The enemy window activates its cachedGameObject directly rather than calling
                  // SetActive on the window itself.
                  controller.specialWindowEnemy.cachedGameObject.SetActive(true);
                  controller.specialWindowEnemy.slideInLeft.Play (
                    controller.specialWindowEnemy.cachedGameObject,
                    controller.specialWindowEnemy.cachedTransform,
                    Setting.Game.SpecialWindow.AnimationTime,
                    controller.specialWindowEnemy.slideInLeft.clone
                  );
                  while(controller.specialWindowEnemy.slideInLeft.next) {
                    yield return null;
                  }
                  controller.specialWindowEnemy.cachedGameObject.SetActive(false);
                  controller.specialWindowEnemy.isShow = false;
                  yield return null;
								  yield return null;
                  yield return null;
                } else {
                  // With AnimationTime = 800, ms2s gives 0.8, so the wait lasts until time passes
                  // now + 0.8. This happens only when there is no enemy window.
                  time = mResource.Time.time + mUtil.ms2s(Setting.GameCommon.AnimationTime);
                  while(time >= mResource.Time.time) {
                    yield return null;
                  }
                  yield return null;
                  yield return null;
                }
								var ps=controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID];
								// The bound entry comes from the skillAnimationEnemy pool, keyed
								// by SID, so enemy effects never reuse the player pool.
								ps.skill=(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i];
								controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].isTest = false;
								if (!controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].isTest) {
									if(controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].audio!=null) {
										if (controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.sound.timing == FixedSetting.Skill.SoundTiming.Before) {
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].audio.Play ();
										}
									}
								}
								// Three frames separate the sound from the effect setup. The
								// player side uses two.
								yield return null;
								yield return null;
								yield return null;
								// The effect is skipped when the skill targets the enemy's own
								// side.
								if (
									(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].EnemyType 
									!= mParams.Target.Enemy &&
									mResource.Mode.setting.Animation
								) {
									// EnemyType is not Enemy here, so a stay slot is PotisionMe
									// when EnemyType is Me and PotisionEnemy for any other value.
									if (controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay) {
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].attribution =
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.skill.attribution;
										yield return null;
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].position =
											(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].EnemyType == mParams.Target.Me ?
											controller.skillEffect.PotisionMe [controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.effect.position] 
											: controller.skillEffect.PotisionEnemy [controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.effect.position];
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].particleTransform.localPosition =
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].position;
										yield return null;
									// Stay timing uses seek time, and endTime is startTime plus
									// effect.time converted from milliseconds.
									controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].startTime=mResource.Time.seek;
									controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].endTime=
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].startTime+
											mUtil.ms2s (
												controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.effect.time
											);
										yield return null;
										mUtil.enableHeavy (
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].particle
										);
										yield return null;
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].Play ();
										yield return null;
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].Started = true;
										while(mResource.Time.seek < controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].endTime) {
											yield return null;
										}
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].Started = false;
										yield return null;
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].Stop ();
										yield return null;
									} else {
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].attribution =
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.skill.attribution;
										yield return null;
										// The start point is a random MovePositionMe entry when
										// the skill targets Me, and a random MovePositionEnemy
										// entry otherwise.
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].position =
											(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].EnemyType == mParams.Target.Me ?
											controller.skillEffect.MovePositionMe [mResource.Random.range(0,controller.skillEffect.MovePositionMe.Length)] 
											: controller.skillEffect.MovePositionEnemy [mResource.Random.range(0,controller.skillEffect.MovePositionEnemy.Length)];

										// target picks the same fixed slot that a stay effect
										// would use for this EnemyType and effect.position.
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].target =
											(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].EnemyType == mParams.Target.Me ?
											controller.skillEffect.PotisionMe [controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.effect.position] 
											: controller.skillEffect.PotisionEnemy [controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.effect.position];
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].particleTransform.localPosition =
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].position;
										yield return null;
										mUtil.enableHeavy (
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].particle
										);
										yield return null;
										// The flying tween eases with QUAD_IN over effect.time,
										// from the random point to target.
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].effect.Play (
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].skill.skill.effect.time,
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].effect.clone
												.set(
													controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].position,
													controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].target,
													mTransform.EASETYPE.QUAD_IN
												)
										);
										yield return null;
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].Play ();
										yield return null;
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].Started = true;
										// As with the player pool, chk() must be polled and c()
										// called every frame or the loop never ends.
										while(controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].effect.chk()) {
											controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].effect.c ();
											yield return null;
										}
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].Started = false;
										yield return null;
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].Stop ();
										yield return null;
									}
                  // Each effect is followed by a fixed AnimationTime pause before its particle is
                  // released.
                  time = mResource.Time.time + mUtil.ms2s(Setting.GameCommon.AnimationTime);
                  // This fixed pause runs only when the effect played, because it sits inside the
                  // animation check, and it comes before the particle leaves heavy mode.
                  while(time >= mResource.Time.time) {
                    yield return null;
                  }
									mUtil.disableHeavy (
										controller.skillEffect.skillAnimationEnemy [(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i].SID].particle
									);
									yield return null;
								}

										// The follow-up chain works as on the player side, and the
										// first pass handles the base slot entry.
										var isAdditional=false;
										var tmpSkillData=(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill][i];
										do {
											if(isAdditional) {
												// The wait before a follow-up uses
												// AdditionalWaitTime on tick, the same as on the
												// player side.
												var tick = mResource.Time.tick+mUtil.ms2s(Setting.GameCommon.AdditionalWaitTime);
												while(tick >= mResource.Time.tick) {
													yield return null;
												}
												var add = tmpSkillData.additionalData;
												// Unlike the player branch, the follow-up condition
												// here uses the follow-up's own eData. No follow-up
												// window is shown on this side.
												if(add==null || !Setting.SkillCondition.isGo(add.skill.skill.conditionID,tmpSkillData.additionalData.eData,mResource.Game.enemy,mResource.Game.me,mResource.Game.enemies,mResource.Game.mes) || !Started) {
													break;
												}
												// The reflect flag is saved before tmpSkillData
												// moves on, and it is assigned again after set()
												// resets the target.
												var reflect=tmpSkillData.isReflect;
												tmpSkillData=tmpSkillData.additionalData;
												tmpSkillData.set(me,0,mParams.getTarget(tmpSkillData.skill.skill.target,me),0);
												tmpSkillData.isReflect=reflect;
												yield return null;
												yield return null;
												if (!mResource.Game.network.isCalc (k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, true)) {
													if(k < 0) {
														var wtime=mResource.Time.time+Setting.www.NetworkBufferWaitTime;
														while(!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet) {
													  	if(!controller.Started || wtime < mResource.Time.time) {
														  // Each wait point passes its own tag string to
														  // unset. This one uses "comboSkillEnemyAdditional",
														  // and the coroutine ends right after.
														  mResource.Game.network.unset(mResource.Game.enemy.ID,n,"comboSkillEnemyAdditional");
													  	yield break;
												  		}
												  		yield return null;
											  			}
													} else {
														var wtime=mResource.Time.time+Setting.www.NetworkBufferWaitTime;
														while(!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet) {
													  	if(!controller.Started || wtime < mResource.Time.time) {
														  mResource.Game.network.unset(mResource.Game.enemies[k].ID,n,"comboSkillEnemiesAdditional");
													  	yield break;
												  		}
												  		yield return null;
											  			}
													}
												}
												// On follow-up passes set() runs on every peer once
												// any network wait is done, as on the player side.
												if (controller.skill.skillScript.ContainsKey (tmpSkillData.skill.skill.script)) {
													controller.skill.skillScript [tmpSkillData.skill.skill.script].set (tmpSkillData,n,k,me,true,i);
												}
												yield return null;
												atr=0;
											} else {
												// On the first pass, non-computing peers wait for
												// combo[i] at the base entry's additionalPoint
												// before running set().
												if (!mResource.Game.network.isCalc (k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, true)) {
													if(k < 0) {
														var wtime=mResource.Time.time+Setting.www.NetworkBufferWaitTime;
														while(!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet) {
													  	if(!controller.Started || wtime < mResource.Time.time) {
														  mResource.Game.network.unset(mResource.Game.enemy.ID,n,"comboSkillEnemy");
													  	yield break;
												  		}
												  		yield return null;
											  			}
													} else {
														var wtime=mResource.Time.time+Setting.www.NetworkBufferWaitTime;
														while(!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[i][tmpSkillData.additionalPoint].isSkillSet) {
													  	if(!controller.Started || wtime < mResource.Time.time) {
														  mResource.Game.network.unset(mResource.Game.enemies[k].ID,n,"comboSkillEnemies");
													  	yield break;
												  		}
												  		yield return null;
											  			}
													}
												}
												// The repeated isCalc test means set() runs once per
												// peer for the base skill: here for non-computing
												// peers, and earlier for the computing one.
												if (!mResource.Game.network.isCalc (k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, true)) {
													if (controller.skill.skillScript.ContainsKey (tmpSkillData.skill.skill.script)) {
														controller.skill.skillScript [tmpSkillData.skill.skill.script].set (tmpSkillData,n,k,me,true,i);
													}
												}
											}
											isAdditional=false;
											if (controller.skill.skillScript.ContainsKey (tmpSkillData.skill.skill.script)) {
												// damage() fills in damageType, damage and
												// isReflect, which choose among the branches below.
												controller.skill.skillScript [tmpSkillData.skill.skill.script].damage (tmpSkillData,n,k,me,true,i);
											}
											yield return null;
											yield return null;
											// A reflected enemy skill hits the enemy, and an
											// unreflected one hits the player.
											if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.Skill) {
												// A reflected enemy hit uses the player text slot
												// for Reflect, the Anime font and the Position
												// points, and flashes the main enemy image and team.
												if (tmpSkillData.isReflect) {
													yield return null;
													if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
														controller.skillEffect.damageAnimationSeq [atr] = 0;
													} else {
														controller.skillEffect.damageAnimationSeq [atr]+=1;
													}
													var seq = controller.skillEffect.damageAnimationSeq [atr];
													yield return null;
													controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
													yield return null;
													controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
													yield return null;
													if (!isAdditional) {
														// The player text slot is paused before it shows the
														// Reflect label. Ref plays unless this is a Test run
														// or the sound is already playing.
														controller.skillEffect.textAnimation [atr].anime.OnPlayPause ();
														if (me != mParams.Target.Test && !controller.audio.Ref.isPlaying) {
															controller.audio.Ref.Play();
														}
														yield return null;
														controller.skillEffect.textAnimation [atr].sLabel.text = controller.skillEffect.textAnimationData [mParams.StatusEffect.Reflect];
														yield return null;
														mUtil.enableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
														controller.skillEffect.textAnimation [atr].anime.Play (
                              controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
                              controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
                              Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                              controller.skillEffect.textAnimation[atr].anime.clone
															.set (
																mLayout.setLabelWidth (
                                  controller.skillEffect.textAnimation[atr].sLabel.text,
																	(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale,
																	(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size,
																	1
																)
															),
															EffectController.TimeResource.Time
														);
														yield return null;
													}
													if(!controller.audio.Damage.isPlaying) {
												controller.audio.Damage.Play();
											}
													// Reflected enemy hits use the Anime font size,
													// while the unreflected path picks FontSize or
													// EnemyFontSize by orientation.
													controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
													mLayout.setLabelGradiate (
														mParams.attributionGradStart[(int)tmpSkillData.skill.skill.attribution],
														mParams.attributionGradEnd[(int)tmpSkillData.skill.skill.attribution],
														controller.skillEffect.damageAnimation [atr] [seq].label
													);
													if (!mResource.Instance.scene.isLandscape) {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
													} else {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
													}
													yield return null;
													// The main enemy image flashes over four frames
													// before the team members do.
													controller.enemyImage.setDamage(true);
													yield return null;
													controller.enemyImage.motionEffect.isPlaying=true;
													controller.enemyImage.motionEffect.damagePlaying=true;
													controller.enemyImage.motionEffect.setInit(controller.enemyImage.charaImage);
													yield return null;
													controller.enemyImage.motionEffect.StopEffect();
													yield return null;
													controller.enemyImage.setDamage(false);
													yield return null;
											// An empty or null enemies array skips the team flash,
											// and enemyTeam must cover enemies.Length.
											if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
												for(var t = 0; t < mResource.Game.enemies.Length; t++){
													controller.enemyTeam[t].setDamage(true);
													controller.enemyTeam[t].motionEffect.isPlaying=true;
													controller.enemyTeam[t].motionEffect.damagePlaying=true;
													controller.enemyTeam[t].motionEffect.setInit(controller.enemyTeam[t].charaImage);
													yield return null;
													controller.enemyTeam[t].motionEffect.StopEffect();
													controller.enemyTeam[t].setDamage(false);
													yield return null;
												}
											}
													mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													if (!mResource.Instance.scene.isLandscape) {
														controller.skillEffect.damageAnimation [atr] [seq].anime.Play (
															Setting.Game.SkillEffect.DamageAnimation.AnimationTime,
															controller.skillEffect.damageAnimation [atr] [seq].anime.clone
																.set (
																	tmpSkillData.damage,
																	Setting.Game.SkillEffect.DamageAnimation.DamageFont,
																	Setting.Game.SkillEffect.DamageAnimation.Position
															),
															EffectController.TimeResource.Time
														);
													} else {
														controller.skillEffect.damageAnimation [atr] [seq].anime.Play (
															Setting.Game.SkillEffect.DamageAnimation.AnimationTime,
															controller.skillEffect.damageAnimation [atr] [seq].anime.clone
																.set (
																	tmpSkillData.damage,
																	Setting.Game.SkillEffect.DamageAnimation.DamageFont,
																	Setting.Game.SkillEffect.DamageAnimation.PositionLandscape
															),
															EffectController.TimeResource.Time
														);
													}
													yield return null;
													// EnemyHPGage tweens from enemyGUI.gageSize to
													// enemy.life, and gageSize is updated once the hit
													// motions have started.
													controller.effect.EnemyHPGage.Play (controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone
														.set(
															controller.enemyGUI.point,
															controller.enemyGUI.gageSize,
															mResource.Game.enemy.life,
															controller.enemyGUI.getGageSize(),
															mResource.Game.enemy.getLifeBar(),
															Vector3.one,
															bigScale,
															mTransform.EASETYPE.NONE
														), EffectController.TimeResource.Time
													);
													yield return null;
													controller.enemyImage.motionEffect.effect.damage.Play (
														controller.enemyImage.cachedGameObject,
														controller.enemyImage.charaImage.cachedTransform,
														Setting.Game.Motion.Damage.AnimationTime,
														controller.enemyImage.motionEffect.effect.damage.clone,
														EffectController.TimeResource.Seek
													);
											if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
												for(var t = 0; t < mResource.Game.enemies.Length; t++){
													controller.enemyTeam[t].motionEffect.effect.damage.Play (
														controller.enemyTeam[t].cachedGameObject,
														controller.enemyTeam[t].charaImage.cachedTransform,
														Setting.Game.Motion.Damage.AnimationTime,
														controller.enemyTeam[t].motionEffect.effect.damage.clone,
														EffectController.TimeResource.Seek
													);
												}
											}
													controller.enemyGUI.gageSize = mResource.Game.enemy.life;
													// This first-pass wait covers both the text and the
													// number. It does not also require animations to be
													// on, unlike the player path.
													if (!isAdditional) {
														while(
															controller.skillEffect.textAnimation [atr].anime.chk() ||
															controller.skillEffect.damageAnimation [atr] [seq].anime.chk()
														) {
															controller.skillEffect.textAnimation [atr].anime.c ();
															controller.effect.EnemyHPGage.c();
															controller.enemyImage.motionEffect.effect.damage.c ();
															controller.skillEffect.damageAnimation [atr] [seq].anime.c ();
											if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
												for(var t = 0; t < mResource.Game.enemies.Length; t++){
													controller.enemyTeam[t].motionEffect.effect.damage.c ();
												}
											}
															yield return null;
														}
													} else {
														while(
															controller.skillEffect.damageAnimation [atr] [seq].anime.chk()
														) {
															controller.effect.EnemyHPGage.c();
															controller.enemyImage.motionEffect.effect.damage.c ();
															controller.skillEffect.damageAnimation [atr] [seq].anime.c ();
											if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
												for(var t = 0; t < mResource.Game.enemies.Length; t++){
													controller.enemyTeam[t].motionEffect.effect.damage.c ();
												}
											}
															yield return null;
														}
													}
													// changeColor runs one frame before the label leaves
													// light mode.
													controller.enemyGUI.changeColor();
											yield return null;
													mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
											yield return null;
													controller.enemyImage.motionEffect.isPlaying=false;
													controller.enemyImage.motionEffect.damagePlaying=false;
													controller.enemyImage.motionEffect.setEnd(controller.enemyImage.charaImage);
											if(mResource.Game.enemies!=null && mResource.Game.enemies.Length>0){
												for(var t = 0; t < mResource.Game.enemies.Length; t++){
												yield return null;
													controller.enemyTeam[t].motionEffect.isPlaying=false;
													controller.enemyTeam[t].motionEffect.damagePlaying=false;
													controller.enemyTeam[t].motionEffect.setEnd(controller.enemyTeam[t].charaImage);
												}
											}
												} else {
													// An unreflected enemy hit lands on the player:
													// shake, threeD flash, player gauge and enemy-style
													// number position.
													yield return null;
													if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
														controller.skillEffect.damageAnimationSeq [atr] = 0;
													} else {
														controller.skillEffect.damageAnimationSeq [atr]+=1;
													}
													var seq = controller.skillEffect.damageAnimationSeq [atr];
													controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
													controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
													// The shake is paused here so that the Shake.Play
													// further down starts from a stopped state.
													if (!isAdditional) {
														controller.effect.Shake.OnPlayPause();
													}
													if(!controller.audio.Damage.isPlaying) {
												controller.audio.Damage.Play();
											}
													// Landscape uses FontSize and portrait uses
													// EnemyFontSize, which matches the reflected
													// player-side hit.
													controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
													mLayout.setLabelGradiate (
														mParams.attributionGradStart[(int)tmpSkillData.skill.skill.attribution],
														mParams.attributionGradEnd[(int)tmpSkillData.skill.skill.attribution],
														controller.skillEffect.damageAnimation [atr] [seq].label
													);
													if (!mResource.Instance.scene.isLandscape) {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
													} else {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
													}
													yield return null;
													// threeD's damage state is true for exactly one
													// frame, as on the player side.
													controller.threeD.setDamage(true);
													yield return null;
													controller.threeD.setDamage(false);
													yield return null;
													mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													if (!mResource.Instance.scene.isLandscape) {
														controller.skillEffect.damageAnimation [atr] [seq].anime.Play (
															Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation [atr] [seq].anime.clone
																.set (
																	tmpSkillData.damage,
																	Setting.Game.SkillEffect.DamageAnimation.DamageFont,
																	Setting.Game.SkillEffect.DamageAnimation.PositionEnemy
															), EffectController.TimeResource.Time
														);
													} else {
														controller.skillEffect.damageAnimation [atr] [seq].anime.Play (
															Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation [atr] [seq].anime.clone
																.set (
																	tmpSkillData.damage,
																	Setting.Game.SkillEffect.DamageAnimation.DamageFont,
																	Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape
															), EffectController.TimeResource.Time
														);
													}
													// The shake plays only with animations on, and its
													// length is TestTime for Test runs.
													if (mResource.Mode.setting.Animation) {
														controller.effect.Shake.Play (mResource.Instance.rootPanel.cachedGameObject, mResource.Instance.rootPanel.cachedTransform, (me == mParams.Target.Test ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime),controller.effect.Shake.clone.set(Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Time);

													}
													yield return null;
													controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
														.set(
															controller.myGUI.point,
															controller.myGUI.gageSize,
															mResource.Game.me.life,
															controller.myGUI.getGageSize(),
															mResource.Game.me.getLifeBar(),
															Vector3.one,
															bigScale,
															mTransform.EASETYPE.NONE
														), EffectController.TimeResource.Time
													);
													controller.myGUI.gageSize = mResource.Game.me.life;
													// The text tween is not part of this loop. Only the
													// damage number ends it, while Shake and MyHPGage
													// are advanced alongside.
													if (!isAdditional && mResource.Mode.setting.Animation) {
														while(
															controller.skillEffect.damageAnimation [atr] [seq].anime.chk()
														) {
															controller.effect.Shake.c();
															controller.effect.MyHPGage.c();
															controller.skillEffect.damageAnimation [atr] [seq].anime.c ();
															yield return null;
														}
													} else {
														while(
															controller.skillEffect.damageAnimation [atr] [seq].anime.chk()
														) {
															controller.effect.MyHPGage.c();
															controller.skillEffect.damageAnimation [atr] [seq].anime.c ();
															yield return null;
														}
													}
													// The root panel is reset before changeColor here,
													// the reverse of the order on the player side.
													mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero;
													controller.myGUI.changeColor();
													yield return null;
													mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													yield return null;
												}
											} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.Buff) {
												// A reflected enemy buff reads the player's
												// updateOnly for turn n and shows its text in the
												// player text slot.
												if (tmpSkillData.isReflect) {
													yield return null;
													atr = 0;
													controller.skillEffect.textAnimation [atr].anime.OnPlayPause ();
													yield return null;
													controller.skillEffect.textAnimation [atr].sLabel.text = controller.skillEffect.textAnimationData [(mParams.StatusEffect)((k < 0 ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? (int)mParams.StatusEffect.NONE : (int)tmpSkillData.skill.skill.condition)];
													mUtil.enableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
													yield return null;
													controller.skillEffect.textAnimation [atr].anime.Play(
                            controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
                            controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
                            Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                            controller.skillEffect.textAnimation[atr].anime.clone
														.set (
															mLayout.setLabelWidth (
                                controller.skillEffect.textAnimation[atr].sLabel.text,
																(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale,
																(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size,
																1
															)
														),
														EffectController.TimeResource.Time
													);
													while(
														controller.skillEffect.textAnimation [atr].anime.next
													) {
														yield return null;
													}
													mUtil.disableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
													yield return null;
												} else {
													// An unreflected enemy buff reads the enemy's own
													// updateOnly and uses the enemy text slot with
													// eLabel mirrored.
													yield return null;
													atr = 0;
													controller.skillEffect.textAnimationEnemy [atr].anime.OnPlayPause ();
													yield return null;
													controller.skillEffect.textAnimationEnemy [atr].sLabel.text = controller.skillEffect.textAnimationData [(mParams.StatusEffect)((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? (int)mParams.StatusEffect.NONE : (int)tmpSkillData.skill.skill.condition)];
													controller.skillEffect.textAnimationEnemy [atr].eLabel.text = controller.skillEffect.textAnimationEnemy [atr].sLabel.text;
													mUtil.enableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
													yield return null;
													controller.skillEffect.textAnimationEnemy [atr].anime.Play(
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
                            Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                            controller.skillEffect.textAnimationEnemy[atr].anime.clone
														.set (
															mLayout.setLabelWidth (
                                controller.skillEffect.textAnimationEnemy[atr].sLabel.text,
																Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,
																Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,
																1
															)
														),
														EffectController.TimeResource.Time
													);
													while(
														controller.skillEffect.textAnimationEnemy [atr].anime.next
													) {
														yield return null;
													}
													mUtil.disableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
													yield return null;
												}
											} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.DeBuff) {
												// A reflected enemy debuff reads the player's
												// updateOnly and uses the enemy text slot.
												if (tmpSkillData.isReflect) {
													yield return null;
													atr = 0;
													controller.skillEffect.textAnimationEnemy [atr].anime.OnPlayPause ();
													controller.skillEffect.textAnimationEnemy [atr].sLabel.text = controller.skillEffect.textAnimationData [(mParams.StatusEffect)((k < 0 ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? (int)mParams.StatusEffect.NONE : (int)tmpSkillData.skill.skill.condition)];
													controller.skillEffect.textAnimationEnemy [atr].eLabel.text = controller.skillEffect.textAnimationEnemy [atr].sLabel.text;
													mUtil.enableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
													yield return null;
													controller.skillEffect.textAnimationEnemy [atr].anime.Play(
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
                            Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                            controller.skillEffect.textAnimationEnemy[atr].anime.clone
														.set (
															mLayout.setLabelWidth (
                                controller.skillEffect.textAnimationEnemy[atr].sLabel.text,
																Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,
																Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,
																1
															)
														),
														EffectController.TimeResource.Time
													);
													while(
														controller.skillEffect.textAnimationEnemy [atr].anime.next
													) {
														yield return null;
													}
													mUtil.disableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
												} else {
													// An unreflected enemy debuff reads the enemy's
													// updateOnly and uses the player text slot.
													yield return null;
													atr = 0;
													controller.skillEffect.textAnimation [atr].anime.OnPlayPause ();
													yield return null;
													controller.skillEffect.textAnimation [atr].sLabel.text = controller.skillEffect.textAnimationData [(mParams.StatusEffect)((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? (int)mParams.StatusEffect.NONE : (int)tmpSkillData.skill.skill.condition)];
													mUtil.enableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
													yield return null;
													controller.skillEffect.textAnimation [atr].anime.Play(
                            controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
                            controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
                            Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                            controller.skillEffect.textAnimation[atr].anime.clone
														.set (
															mLayout.setLabelWidth (
                                controller.skillEffect.textAnimation[atr].sLabel.text,
																(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale,
																(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size,
																1
															)
														),
														EffectController.TimeResource.Time
													);
													while(
														controller.skillEffect.textAnimation [atr].anime.next
													) {
														yield return null;
													}
													mUtil.disableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
													yield return null;
												}
											} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillMiss) {
												// A reflected enemy miss shows Miss in the enemy
												// text slot, with eLabel mirrored.
												if (tmpSkillData.isReflect) {
													atr = 0;
													controller.skillEffect.textAnimationEnemy [atr].anime.OnPlayPause ();
													yield return null;
													controller.skillEffect.textAnimationEnemy [atr].sLabel.text = controller.skillEffect.textAnimationData [mParams.StatusEffect.Miss];
													controller.skillEffect.textAnimationEnemy [atr].eLabel.text = controller.skillEffect.textAnimationEnemy [atr].sLabel.text;
													mUtil.enableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
													yield return null;
													controller.skillEffect.textAnimationEnemy [atr].anime.Play(
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject,
                            controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform,
                            Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                            controller.skillEffect.textAnimationEnemy[atr].anime.clone
														.set (
															mLayout.setLabelWidth (
                                controller.skillEffect.textAnimationEnemy[atr].sLabel.text,
																Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale,
																Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size,
																1
															)
														),
														EffectController.TimeResource.Time
													);
													while(
														controller.skillEffect.textAnimationEnemy [atr].anime.next
													) {
														yield return null;
													}
													mUtil.disableHeavy (controller.skillEffect.textAnimationEnemy [atr].sLabel);
												} else {
													// An unreflected enemy miss shows Miss in the player
													// text slot, sized by orientation.
													atr = 0;
													yield return null;
													controller.skillEffect.textAnimation [atr].anime.OnPlayPause ();
													yield return null;
													controller.skillEffect.textAnimation [atr].sLabel.text = controller.skillEffect.textAnimationData [mParams.StatusEffect.Miss];
													mUtil.enableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
													yield return null;
													controller.skillEffect.textAnimation [atr].anime.Play(
                            controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject,
                            controller.skillEffect.textAnimation[atr].sLabel.cachedTransform,
                            Setting.Game.SkillEffect.TextAnimation.AnimationTime,
                            controller.skillEffect.textAnimation[atr].anime.clone
														.set (
															mLayout.setLabelWidth (
                                controller.skillEffect.textAnimation[atr].sLabel.text,
																(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale,
																(mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size,
																1
															)
														),
														EffectController.TimeResource.Time
													);
													while(
														controller.skillEffect.textAnimation [atr].anime.next
													) {
														yield return null;
													}
													mUtil.disableHeavy (controller.skillEffect.textAnimation [atr].sLabel);
													yield return null;
												}
											} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillCure) { 
												// A reflected enemy cure raises the enemy gauge
												// using the player-side font and positions. No sound
												// plays on this path.
												if (tmpSkillData.isReflect) {
													yield return null;
													atr = 0;
													if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
														controller.skillEffect.damageAnimationSeq [atr] = 0;
													} else {
														controller.skillEffect.damageAnimationSeq [atr]+=1;
													}
													var seq = controller.skillEffect.damageAnimationSeq [atr];
													controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
													controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
													controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
													if (!mResource.Instance.scene.isLandscape) {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
													} else {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
													}
													yield return null;
													mLayout.setLabelGradiate (
														mParams.attributionGradStart[1],
														mParams.attributionGradEnd[1],
														controller.skillEffect.damageAnimation [atr] [seq].label
													);
													yield return null;
													mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													controller.skillEffect.damageAnimation [atr] [seq].cure.Play (Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation [atr] [seq].cure.clone
														.set (
															tmpSkillData.damage,
															Setting.Game.SkillEffect.DamageAnimation.CureFont,
															controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition
														), EffectController.TimeResource.Time
													);
													yield return null;
													controller.effect.EnemyHPGage.Play (controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone
														.set(
															controller.enemyGUI.point,
															controller.enemyGUI.gageSize,
															mResource.Game.enemy.life,
															controller.enemyGUI.getGageSize(),
															mResource.Game.enemy.getLifeBar(),
															Vector3.one,
															bigScale,
															mTransform.EASETYPE.NONE
														), EffectController.TimeResource.Time
													);
													controller.enemyGUI.gageSize = mResource.Game.enemy.life;
													while(
														controller.skillEffect.damageAnimation [atr] [seq].cure.chk()
													) {
														controller.skillEffect.damageAnimation [atr] [seq].cure.c ();
														controller.effect.EnemyHPGage.c();
														yield return null;
													}
													controller.enemyGUI.changeColor();
													yield return null;
													mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													yield return null;
												} else {
													// An unreflected enemy cure raises the player's
													// gauge and plays Cure without a Test check.
													yield return null;
													atr = 0;
													if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
														controller.skillEffect.damageAnimationSeq [atr] = 0;
													} else {
														controller.skillEffect.damageAnimationSeq [atr]+=1;
													}
													var seq = controller.skillEffect.damageAnimationSeq [atr];
													controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
													controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
													if(!controller.audio.Cure.isPlaying) {
														controller.audio.Cure.Play();
													}
													yield return null;
													controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
													if (!mResource.Instance.scene.isLandscape) {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
													} else {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
													}
													yield return null;
													mLayout.setLabelGradiate (
														mParams.attributionGradStart[1],
														mParams.attributionGradEnd[1],
														controller.skillEffect.damageAnimation [atr] [seq].label
													);
													yield return null;
													mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													controller.skillEffect.damageAnimation [atr] [seq].cure.Play (Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation [atr] [seq].cure.clone
														.set (
															tmpSkillData.damage,
															Setting.Game.SkillEffect.DamageAnimation.CureFont,
															controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition
														), EffectController.TimeResource.Time
													);
													controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
														.set(
															controller.myGUI.point,
															controller.myGUI.gageSize,
															mResource.Game.me.life,
															controller.myGUI.getGageSize(),
															mResource.Game.me.getLifeBar(),
															Vector3.one,
															bigScale,
															mTransform.EASETYPE.NONE
														), EffectController.TimeResource.Time
													);
													controller.myGUI.gageSize=mResource.Game.me.life;
													while(
														controller.skillEffect.damageAnimation [atr] [seq].cure.chk()
													) {
														controller.skillEffect.damageAnimation [atr] [seq].cure.c ();
														controller.effect.MyHPGage.c();
														yield return null;
													}
													controller.myGUI.changeColor();
													yield return null;
													mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													yield return null;
												}
											} else if (tmpSkillData.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure) {
												// A reflected enemy active cure raises the player's
												// gauge, and the Cure sound is skipped in Test runs.
												if (tmpSkillData.isReflect) {
													atr = 0;
													if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
														controller.skillEffect.damageAnimationSeq [atr] = 0;
													} else {
														controller.skillEffect.damageAnimationSeq [atr]+=1;
													}
													var seq = controller.skillEffect.damageAnimationSeq [atr];
													controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
													controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
													if (me != mParams.Target.Test && !controller.audio.Cure.isPlaying) {
														controller.audio.Cure.Play();
													}
													yield return null;
													mLayout.setLabelGradiate (
														mParams.attributionGradStart[1],
														mParams.attributionGradEnd[1],
														controller.skillEffect.damageAnimation [atr] [seq].label
													);
													controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
													if (!mResource.Instance.scene.isLandscape) {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
													} else {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
													}
													yield return null;
													yield return null;
													mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													controller.skillEffect.damageAnimation [atr] [seq].cure.Play (Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation [atr] [seq].cure.clone
														.set (
															tmpSkillData.damage,
															Setting.Game.SkillEffect.DamageAnimation.CureFont,
															controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition
														), EffectController.TimeResource.Time
													);
													controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone
														.set(
															controller.myGUI.point,
															controller.myGUI.gageSize,
															mResource.Game.me.life,
															controller.myGUI.getGageSize(),
															mResource.Game.me.getLifeBar(),
															Vector3.one,
															bigScale,
															mTransform.EASETYPE.NONE
														), EffectController.TimeResource.Time
													);
													controller.myGUI.gageSize=mResource.Game.me.life;
													while(
														controller.skillEffect.damageAnimation [atr] [seq].cure.chk()
													) {
														controller.skillEffect.damageAnimation [atr] [seq].cure.c ();
														controller.effect.MyHPGage.c();
														yield return null;
													}
													controller.myGUI.changeColor();
													yield return null;
													mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													// In Test runs the coroutine ends here, skipping the
													// remaining chain, the slots, the closing steps and
													// the mini GC.
													if(me == mParams.Target.Test){
														yield break;
													}
													yield return null;
												} else {
													// An unreflected enemy active cure raises the enemy
													// gauge using the Anime font and Position points. No
													// sound plays on this path.
													atr = 0;
													if (controller.skillEffect.damageAnimationSeq [atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1) {
														controller.skillEffect.damageAnimationSeq [atr] = 0;
													} else {
														controller.skillEffect.damageAnimationSeq [atr]+=1;
													}
													var seq = controller.skillEffect.damageAnimationSeq [atr];
													controller.skillEffect.damageAnimation [atr] [seq].cure.OnPlayPause ();
													controller.skillEffect.damageAnimation [atr] [seq].anime.OnPlayPause ();
													mLayout.setLabelGradiate (
														mParams.attributionGradStart[1],
														mParams.attributionGradEnd[1],
														controller.skillEffect.damageAnimation [atr] [seq].label
													);
													controller.skillEffect.damageAnimation [atr] [seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
													if (!mResource.Instance.scene.isLandscape) {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
													} else {
														controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
													}
													yield return null;
													yield return null;
													mUtil.enableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
													controller.skillEffect.damageAnimation [atr] [seq].cure.Play (Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation [atr] [seq].cure.clone
														.set (
															tmpSkillData.damage,
															Setting.Game.SkillEffect.DamageAnimation.CureFont,
															controller.skillEffect.damageAnimation [atr] [seq].label.cachedTransform.localPosition
														), EffectController.TimeResource.Time
													);
													yield return null;
													controller.effect.EnemyHPGage.Play (controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone
														.set(
															controller.enemyGUI.point,
															controller.enemyGUI.gageSize,
															mResource.Game.enemy.life,
															controller.enemyGUI.getGageSize(),
															mResource.Game.enemy.getLifeBar(),
															Vector3.one,
															bigScale,
															mTransform.EASETYPE.NONE
														), EffectController.TimeResource.Time
													);
													controller.enemyGUI.gageSize = mResource.Game.enemy.life;
													while(
														controller.skillEffect.damageAnimation [atr] [seq].cure.chk()
													) {
														controller.skillEffect.damageAnimation [atr] [seq].cure.c ();
														controller.effect.EnemyHPGage.c();
														yield return null;
													}
													controller.enemyGUI.changeColor();
													yield return null;
													mUtil.disableLight (controller.skillEffect.damageAnimation [atr] [seq].label);
												}
											}
											// A follow-up is queued only after a first pass that
											// has additionalData. The next pass checks it before
											// tmpSkillData moves on.
											if(!isAdditional && tmpSkillData.additionalData!=null) {
												isAdditional=true;
											}
										} while(isAdditional);
							}
						}
					}
          // Three frames pass after the last enemy slot before the background is stopped.
          yield return null;
					yield return null;
          yield return null;
					if (mResource.Mode.setting.Animation) {
						mResource.Instance.Background.Stop ();
					}
					yield return null;
					yield return null;
					// The enemy log passes the acting enemy, mResource.Game.me and the enemy-side
					// combo id, paralysis, seal and harmonyEffect for turn n.
					if (mResource.Game.isAutomatic == GameData.AutomaticMode.None && mResource.Game.wapperMode == GameData.WrapperMode.Collosseum) {
						var load=mResource.Thread;
							load.load=mResource.LocalNetworkController.setLogCombo (
							k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum,
							mLocalNetworkManager.ComboType.Enemy,
							k < 0 ? mResource.Game.enemy.teamNum : mResource.Game.enemies[k].teamNum,
							k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution,
							k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k],
							mResource.Game.me,
							(k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).comboSkill [(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill],
							(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).comboSkill,
							k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis,
							k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal,
							k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.harmonyEffect : mResource.Game.enemies[k].score.mdata[n].data.enemy.harmonyEffect
						);
					}
					// One frame passes after the log is handed off before the enemy banner leaves
					// heavy mode. Unlike the player path, this path does not set isComboBonus.
					yield return null;
					// Releases the heavy mode on the enemy banner that was enabled when the branch
					// started.
					mUtil.disableHeavy (enemy);
				}
			}
		}
		// These closing frames run on every path that did not end early, including calls where no
		// combo was found for either side.
		yield return null;
		yield return null;
		// A small collection runs after every call, including ones that played nothing.
		mFreeMemory.execGameMiniGC();
		// Two frames pass after the collection before the final value is yielded.
		yield return null;
		yield return null;
		// Yields -1 as the final value before the coroutine ends.
		yield return -1;
	}
}
