/*
 * Plays the on-screen and audio feedback for a skill triggered on note n, and then hands that
 * note's skill routine to the game task slot. The `me` argument picks the side: Me or Test use the
 * player's data (`data.me`), and any other value uses the enemy's data (`data.enemy`). Within each
 * side, k < 0 selects the single primary participant (`me` or `enemy`), and k >= 0 selects entry k
 * of the team list (`mes` or `enemies`). The coroutine advances shared ring-buffer counters to
 * pick pooled effect objects, and it spreads its work across frames with yields. Along the way it
 * sends the skill over the network, updates the combo display, shows a judgement label and a
 * critical pop-up, and waits for team movement and fixed delays. Reaching the end, it assigns
 * `runSkill` to `mResource.Thread.gameTask`.
 */
using UnityEngine;
using System.Collections;

public partial class GameSkillEffect : mObject
{
  /// <summary>
  /// Forwards with k = -1, so the primary participant's data is used rather than a team member's.
  /// </summary>
  public IEnumerator click(int n, mParams.Target target) { return click(n, -1, target); }
  /// <summary>
  /// n indexes `score.mdata` of the chosen participant. Test follows the player path but skips
  /// score points, the combo display and the final gameTask handoff.
  /// </summary>
  public IEnumerator click (int n, int k, mParams.Target me) {
    // All work is delayed by one frame. Because the `retiredStop` check runs after that frame, a
    // stop raised during it still prevents any effect from starting.
    yield return null;
    if (controller.retiredStop) yield break;

    // atr is fixed at 0, so every pool and counter lookup below uses row 0 of the per-row arrays.
    int atr = 0;

    // The counter advances before it is used and wraps at Count - 1. With Count 3 and a current
    // value of 0, successive calls use slots 1, 2, 0, 1, and so on, so overlapping clicks take
    // different pooled animations.
    if (clickAnimationSeq[atr] >= Setting.Game.SkillEffect.ClickAnimation.Count - 1) {
      clickAnimationSeq[atr] = 0;
    } else {
      clickAnimationSeq[atr] ++;
    }

    // The slot is captured now because the shared counter may be advanced by another call while
    // this coroutine is suspended.
    int seq = clickAnimationSeq[atr];

    if (me == mParams.Target.Me || me == mParams.Target.Test) {
      // `getSkill` runs before any of the `scoreData` fields below are read.
      controller.skill.getSkill(n, k, me);

      // peq is the integer result of `GameData.chkPlay` for this note's score. Later it indexes
      // `GameData.PlayPointLabel` for the judgement sprite, and the value 5 opens the fantastic
      // sound and pop-up branch.
      int peq = (int)GameData.chkPlay((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.score);

      // Only the primary player's notes outside Test add score points; team members and Test calls
      // skip this.
      if (me != mParams.Target.Test && k < 0) {
        controller.score.setScorePoint(n);
      }

      // The flick counter advances here only for the primary participant's Flick notes. The block
      // below advances it again for SupportFlick notes with a non-zero swipe.
      if (k < 0) {
        if ((k < 0 ? mResource.Game.me.score.mdata[n].getType() : mResource.Game.mes[k].score.mdata[n].getType()) == MusicScoreData.Type.Flick) {
          if (controller.scoreEffect.flickAminationSeq[atr] >= Setting.Game.ScoreEffect.FlickAnimation.Count - 1) {
            controller.scoreEffect.flickAminationSeq[atr] = 0;
          } else {
            controller.scoreEffect.flickAminationSeq[atr] ++;
          }
        }
      }
      if (k < 0 && mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.SupportFlick && mResource.Game.me.score.mdata[n].obj.swipeInt != 0) {
        if (controller.scoreEffect.flickAminationSeq[atr] >= Setting.Game.ScoreEffect.FlickAnimation.Count - 1) {
          controller.scoreEffect.flickAminationSeq[atr] = 0;
        } else {
          controller.scoreEffect.flickAminationSeq[atr] ++;
        }
        // In any automatic mode, the AI is given the note's swipe value and attribution.
        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None) {
          controller.ai.CalcSupportFlick(n, mResource.Game.me.score.mdata[n].obj.swipeInt, mResource.Game.me.score.mdata[n].attribution);
        }
      }

      // The judgement-label counter advances on every player-side call, using the same wrap rule
      // as the click counter.
      if (controller.scoreEffect.missAnimationSeq[atr] >= Setting.Game.ScoreEffect.MissAnimation.Count - 1) {
        controller.scoreEffect.missAnimationSeq[atr] = 0;
      } else {
        controller.scoreEffect.missAnimationSeq[atr] ++;
      }

      // meq and feq are read now for later use. If no flick counter advanced on this call, feq is
      // simply the slot left by the previous flick.
      int meq = controller.scoreEffect.missAnimationSeq[atr];
      int feq = controller.scoreEffect.flickAminationSeq[atr];

      controller.score.setScorePointEffect(n);

      // For a team member, the skill is activated on that member. The coroutine then polls
      // `isMove` each frame and only continues once it is false, so nothing after this runs while
      // the member is moving.
      if (k >= 0) {
        controller.myTeam[k].SkillActive(mResource.Game.mes[k].score.mdata[n].itemFullNum);
        while (controller.myTeam[k].isMove) {
          yield return null;
        }
      }

      // Both particle layers take the same colour, taken from `clickAnimationColorMini` indexed by
      // the note's `attributionNum`.
      if (k < 0) {
        clickAnimation[atr][seq].main.startColor = clickAnimationColorMini[  mResource.Game.me.score.mdata[n].attributionNum  ];
        clickAnimation[atr][seq].sub.startColor = clickAnimationColorMini[  mResource.Game.me.score.mdata[n].attributionNum  ];
      } else {
        clickAnimation[atr][seq].main.startColor = clickAnimationColorMini[  mResource.Game.mes[k].score.mdata[n].attributionNum  ];
        clickAnimation[atr][seq].sub.startColor = clickAnimationColorMini[  mResource.Game.mes[k].score.mdata[n].attributionNum  ];
      }

      // Crytical with `damageAdjust` above 1.0 plays the critical move sound; everything else
      // plays the normal one. Each sound starts only if it is not already playing, so rapid clicks
      // do not restart it.
      if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1.0f) {
        if (!controller.audio.SkillMoveCrytical.isPlaying) controller.audio.SkillMoveCrytical.Play();
      } else {
        if (!controller.audio.SkillMove.isPlaying) controller.audio.SkillMove.Play();
      }

      yield return null;

      // The skill is sent only when all four conditions hold: the note has `skillData`, networking
      // is on, and both `isCalc` and `isSend` return true for this participant's ID and note. In
      // this branch the target argument is always Me, and k is passed through unchanged.
      if (k < 0) {
        if (mResource.Game.me.score.mdata[n].data.me.skillData != null && mResource.Game.network.isNetwork && mResource.Game.network.isCalc(mResource.Game.me.ID, n) && mResource.Game.network.isSend(mResource.Game.me.ID, n)) {
          mResource.NetworkController.SendSkill(mResource.Game.me.networkNum, mResource.Game.me.score.mdata[n].itemFullNum, k, mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.skillRunner, mResource.Game.me.score.mdata[n].data.me.damageAdjust, mResource.Game.me.score.mdata[n].data.me.skillData.ID, mResource.Game.me.score.mdata[n].attribution, mResource.Game.me.score.mdata[n].data.me.skillData.SID, mResource.Game.me.score.mdata[n].data.me.paralysis, mResource.Game.me.score.mdata[n].data.me.seal);
        }
      } else {
        if (mResource.Game.mes[k].score.mdata[n].data.me.skillData != null && mResource.Game.network.isNetwork && mResource.Game.network.isCalc(mResource.Game.mes[k].ID, n) && mResource.Game.network.isSend(mResource.Game.mes[k].ID, n)) {
          mResource.NetworkController.SendSkill(mResource.Game.mes[k].networkNum, mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, mResource.Game.mes[k].score.mdata[n].data.me.skillRunner, mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust, mResource.Game.mes[k].score.mdata[n].data.me.skillData.ID, mResource.Game.mes[k].score.mdata[n].attribution, mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID, mResource.Game.mes[k].score.mdata[n].data.me.paralysis, mResource.Game.mes[k].score.mdata[n].data.me.seal);
        }
      }

      // The combo display is driven only by the primary player, never by team members or Test.
      if (k < 0 && me != mParams.Target.Test) {
        // There are three cases. Fantastic combo above 0 outside the Adjust, Practice,
        // PracticeTutorial and Tutorial modes shows the fantastic display. Otherwise, combo above
        // 0 shows the regular display. Otherwise, all four labels are hidden. In those four modes
        // `fcombo` is ignored, so a running combo always takes the regular path.
        if (mResource.Game.me.fcombo > 0 && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Tutorial) {
          // effectSeq rotates through LightEffectCount echo-label slots using the same
          // wrap-at-Count-1 rule.
          if (controller.scoreEffect.comboAnimation.effectSeq >= Setting.GameCommon.LightEffectCount - 1) {
            controller.scoreEffect.comboAnimation.effectSeq = 0;
          } else {
            controller.scoreEffect.comboAnimation.effectSeq ++;
          }

          // Both running tweens are paused before the labels and transform are reconfigured below.
          controller.scoreEffect.comboAnimation.change.OnPlayPause();
          controller.scoreEffect.comboAnimation.anime.OnPlayPause();

          controller.scoreEffect.comboAnimation.label.text = "" + mResource.Game.me.combo;
          controller.scoreEffect.comboAnimation.labelSub.text = "" + mResource.Game.me.fcombo;

          // `changeFlag` records the display state: 0 is regular, 1 is fantastic, and a negative
          // value is treated as neither. Going from 0 to 1 plays only the change animation with
          // `set(false)`. When already at 1 or negative, the flag is forced to 1 and the pop
          // animation runs instead.
          if (controller.scoreEffect.comboAnimation.changeFlag == 0) {
            controller.scoreEffect.comboAnimation.changeFlag = 1;

            controller.scoreEffect.comboAnimation.change.Play(controller.scoreEffect.comboAnimation.obj, controller.scoreEffect.comboAnimation.transform, Setting.GameCommon.LightEffectTime, controller.scoreEffect.comboAnimation.change.clone.set(false));

          } else {

            if (controller.scoreEffect.comboAnimation.changeFlag < 0) {
              controller.scoreEffect.comboAnimation.changeFlag = 1;
            }

            // The echo label in the current effectSeq slot copies the fantastic count text.
            controller.scoreEffect.comboAnimation.labelEffect[controller.scoreEffect.comboAnimation.effectSeq].text = controller.scoreEffect.comboAnimation.labelSub.text;

            // The scale is reset to the start value, so the pop below always animates from
            // LightEffectSourceStart to LightEffectSourceEnd.
            controller.scoreEffect.comboAnimation.transform.localScale = Setting.GameCommon.LightEffectSourceStart;

            controller.scoreEffect.comboAnimation.label.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.ComboPosition;
            controller.scoreEffect.comboAnimation.label.cachedTransform.localScale = Setting.Game.ScoreEffect.ComboAnimation.ComboScale;

            controller.scoreEffect.comboAnimation.labelSub.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.position;
            controller.scoreEffect.comboAnimation.labelSub.cachedTransform.localScale = Vector3.one;

            controller.scoreEffect.comboAnimation.titleSub.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position;
            controller.scoreEffect.comboAnimation.titleSub.alpha = 1.0f;

            // The visibility toggles and the animation start happen one frame after the layout
            // values above are written.
            yield return null;
            // The fantastic layout hides the regular title and shows `labelSub` and `titleSub`.
            // Each label's visibility is checked first, so it is only switched when it differs.
            if (mUtil.checkLight(controller.scoreEffect.comboAnimation.title)) mUtil.disableLight(controller.scoreEffect.comboAnimation.title);
            if (!mUtil.checkLight(controller.scoreEffect.comboAnimation.labelSub)) mUtil.enableLight(controller.scoreEffect.comboAnimation.labelSub);
            if (!mUtil.checkLight(controller.scoreEffect.comboAnimation.titleSub)) mUtil.enableLight(controller.scoreEffect.comboAnimation.titleSub);
            controller.scoreEffect.comboAnimation.anime.Play(controller.scoreEffect.comboAnimation.obj, controller.scoreEffect.comboAnimation.transform, Setting.GameCommon.LightEffectTime, controller.scoreEffect.comboAnimation.anime.clone.set(Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, mTransform.EASETYPE.BACK_OUT));
            // The echo label animates between the same start and end scales with fade-in and
            // fade-out. Its extra scale is `getCryticalValue` for the current `fcombo`, game level
            // and session flag, passed through `mUtil.range` with LightEffectEffectScaleMin and
            // LightEffectEffectScaleMax.
            controller.scoreEffect.comboAnimation.labelAnime[controller.scoreEffect.comboAnimation.effectSeq].Play(controller.scoreEffect.comboAnimation.labelEffect[controller.scoreEffect.comboAnimation.effectSeq].cachedGameObject, controller.scoreEffect.comboAnimation.labelEffect[controller.scoreEffect.comboAnimation.effectSeq].cachedTransform, Setting.GameCommon.LightEffectTime, controller.scoreEffect.comboAnimation.labelAnime[controller.scoreEffect.comboAnimation.effectSeq].clone.set(controller.scoreEffect.comboAnimation.labelEffect[controller.scoreEffect.comboAnimation.effectSeq], controller.scoreEffect.comboAnimation.titleEffect[controller.scoreEffect.comboAnimation.effectSeq], Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, Setting.GameCommon.LightEffectFadeIn, Setting.GameCommon.LightEffectFadeOut, mUtil.range(mParams.getCryticalValue(mResource.Game.me.fcombo, mResource.Game.me.gameLevel, mResource.Game.isSession), Setting.GameCommon.LightEffectEffectScaleMin, Setting.GameCommon.LightEffectEffectScaleMax)));
          }

          yield return null;

        } else if (mResource.Game.me.combo > 0) {
          controller.scoreEffect.comboAnimation.change.OnPlayPause();
          controller.scoreEffect.comboAnimation.anime.OnPlayPause();

          controller.scoreEffect.comboAnimation.label.text = "" + mResource.Game.me.combo;

          // Leaving the fantastic display (flag 1) outside the four practice-type modes sets the
          // flag to 0 and plays the change animation with `set(true)`. In those modes this test is
          // never true, so the pop branch below always runs.
          if (controller.scoreEffect.comboAnimation.changeFlag == 1 && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Tutorial) {
            controller.scoreEffect.comboAnimation.changeFlag = 0;

            controller.scoreEffect.comboAnimation.change.Play(controller.scoreEffect.comboAnimation.obj, controller.scoreEffect.comboAnimation.transform, Setting.GameCommon.LightEffectTime, controller.scoreEffect.comboAnimation.change.clone.set(true));

          } else {
            // A negative flag is normalised to 0 here, so the next fantastic combo takes the
            // change path at the line that checks for 0.
            if (controller.scoreEffect.comboAnimation.changeFlag < 0) {
              controller.scoreEffect.comboAnimation.changeFlag = 0;
            }

            controller.scoreEffect.comboAnimation.labelEffect[controller.scoreEffect.comboAnimation.effectSeq].text = controller.scoreEffect.comboAnimation.label.text;

            controller.scoreEffect.comboAnimation.transform.localScale = Setting.GameCommon.LightEffectSourceStart;
            controller.scoreEffect.comboAnimation.transform.localScale = Setting.GameCommon.LightEffectSourceStart;

            controller.scoreEffect.comboAnimation.label.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Label.position;
            controller.scoreEffect.comboAnimation.label.cachedTransform.localScale = Vector3.one;

            controller.scoreEffect.comboAnimation.title.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Subject.position;
            controller.scoreEffect.comboAnimation.title.alpha = 1.0f;

            yield return null;

            // The regular layout shows `label` and `title` and hides the two fantastic labels.
            if (!mUtil.checkLight(controller.scoreEffect.comboAnimation.label)) mUtil.enableLight(controller.scoreEffect.comboAnimation.label);
            if (!mUtil.checkLight(controller.scoreEffect.comboAnimation.title)) mUtil.enableLight(controller.scoreEffect.comboAnimation.title);
            if (mUtil.checkLight(controller.scoreEffect.comboAnimation.labelSub)) mUtil.disableLight(controller.scoreEffect.comboAnimation.labelSub);
            if (mUtil.checkLight(controller.scoreEffect.comboAnimation.titleSub)) mUtil.disableLight(controller.scoreEffect.comboAnimation.titleSub);
            controller.scoreEffect.comboAnimation.anime.Play(controller.scoreEffect.comboAnimation.obj, controller.scoreEffect.comboAnimation.transform, Setting.GameCommon.LightEffectTime, controller.scoreEffect.comboAnimation.anime.clone.set(Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, mTransform.EASETYPE.BACK_OUT));
            // In the regular-combo branch, the echo-label animation plays only in the Adjust,
            // Practice, PracticeTutorial and Tutorial modes.
            if (mResource.Game.mode == GameData.GameMode.Adjust || mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Tutorial) {
              controller.scoreEffect.comboAnimation.labelAnime[controller.scoreEffect.comboAnimation.effectSeq].Play(controller.scoreEffect.comboAnimation.labelEffect[controller.scoreEffect.comboAnimation.effectSeq].cachedGameObject, controller.scoreEffect.comboAnimation.labelEffect[controller.scoreEffect.comboAnimation.effectSeq].cachedTransform, Setting.GameCommon.LightEffectTime, controller.scoreEffect.comboAnimation.labelAnime[controller.scoreEffect.comboAnimation.effectSeq].clone.set(controller.scoreEffect.comboAnimation.labelEffect[controller.scoreEffect.comboAnimation.effectSeq], controller.scoreEffect.comboAnimation.titleEffect[controller.scoreEffect.comboAnimation.effectSeq], Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, Setting.GameCommon.LightEffectFadeIn, Setting.GameCommon.LightEffectFadeOut, mUtil.range(mParams.getCryticalValue(mResource.Game.me.fcombo, mResource.Game.me.gameLevel, mResource.Game.isSession), Setting.GameCommon.LightEffectEffectScaleMin, Setting.GameCommon.LightEffectEffectScaleMax)));
            }
          }

          yield return null;

        } else {

          // With no combo, all four combo labels are hidden.
          if (mUtil.checkLight(controller.scoreEffect.comboAnimation.label)) mUtil.disableLight(controller.scoreEffect.comboAnimation.label);
          if (mUtil.checkLight(controller.scoreEffect.comboAnimation.title)) mUtil.disableLight(controller.scoreEffect.comboAnimation.title);
          if (mUtil.checkLight(controller.scoreEffect.comboAnimation.labelSub)) mUtil.disableLight(controller.scoreEffect.comboAnimation.labelSub);
          if (mUtil.checkLight(controller.scoreEffect.comboAnimation.titleSub)) mUtil.disableLight(controller.scoreEffect.comboAnimation.titleSub);

          yield return null;
        }
      }

      // Because && binds tighter than ||, this reads as (primary and Flick) or (primary and
      // SupportFlick with non-zero swipe). `LocationNumber` is used 1-based, so lane 1 maps to
      // array index 0.
      if (k < 0 && mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Flick || k < 0 && mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.SupportFlick && mResource.Game.me.score.mdata[n].obj.swipeInt != 0) {
        controller.scoreEffect.flickAnimation[atr][feq].transform.localPosition = Setting.Game.ScoreEffect.FlickAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1];
        controller.scoreEffect.flickAnimation[atr][feq].anime.startColor = controller.scoreEffect.flickAnimationColor[mResource.Game.me.score.mdata[n].attributionNum];
        controller.scoreEffect.flickAnimation[atr][feq].sub1.startColor = controller.scoreEffect.flickAnimationColor[mResource.Game.me.score.mdata[n].attributionNum];
        controller.scoreEffect.flickAnimation[atr][feq].sub2.startColor = controller.scoreEffect.flickAnimationColor[mResource.Game.me.score.mdata[n].attributionNum];
      }

      // Special mode on the 3D view is switched on, held for one frame while the click animation
      // is placed, and then switched off.
      controller.threeD.setSpecial(true);

      yield return null;

      // The primary participant's click appears at its lane position. A team member's click
      // appears at `MyTeam.Position[k]`. Landscape uses the parallel Landscape arrays.
      if (k < 0) {
        if (!mResource.Instance.scene.isLandscape) {
          clickAnimation[atr][seq].transform.localPosition = Setting.Game.SkillEffect.ClickAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1];
        } else {
          clickAnimation[atr][seq].transform.localPosition = Setting.Game.SkillEffect.ClickAnimation.PositionLandscape[mResource.Game.me.score.mdata[n].LocationNumber - 1];
        }
      } else {
        if (!mResource.Instance.scene.isLandscape) {
          clickAnimation[atr][seq].transform.localPosition = Setting.Game.MyTeam.Position[k];
        } else {
          clickAnimation[atr][seq].transform.localPosition = Setting.Game.MyTeam.PositionLandscape[k];
        }
      }

      controller.threeD.setSpecial(false);

      // The flick effect travels from the lane position to `PositionTarget[direction][lane]` with
      // no easing, using the Disable option.
      if (k < 0 && mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Flick) {
        mUtil.enableLight(controller.scoreEffect.flickAnimation[atr][feq].obj);
        controller.scoreEffect.flickAnimation[atr][feq].effect.Play(Setting.Game.ScoreEffect.FlickAnimation.AnimationTime, controller.scoreEffect.flickAnimation[atr][feq].effect.clone.set(Setting.Game.ScoreEffect.FlickAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1], Setting.Game.ScoreEffect.FlickAnimation.PositionTarget[mResource.Game.me.score.mdata[n].direction][mResource.Game.me.score.mdata[n].LocationNumber - 1], mTransform.EASETYPE.NONE), EffectController.EffectOption.Disable);
      }
      if (k < 0 && mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.SupportFlick && mResource.Game.me.score.mdata[n].obj.swipeInt != 0) {
        mUtil.enableLight(controller.scoreEffect.flickAnimation[atr][feq].obj);
        // A SupportFlick picks its target from the swipe sign: negative goes to the UpLeft target
        // and positive to UpRight. Zero never reaches here because of the condition above.
        controller.scoreEffect.flickAnimation[atr][feq].effect.Play(Setting.Game.ScoreEffect.FlickAnimation.AnimationTime, controller.scoreEffect.flickAnimation[atr][feq].effect.clone.set(Setting.Game.ScoreEffect.FlickAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1], (mResource.Game.me.score.mdata[n].obj.swipeInt < 0 ? Setting.Game.ScoreEffect.FlickAnimation.PositionTarget[MusicScoreData.Direction.UpLeft][mResource.Game.me.score.mdata[n].LocationNumber - 1] : Setting.Game.ScoreEffect.FlickAnimation.PositionTarget[MusicScoreData.Direction.UpRight][mResource.Game.me.score.mdata[n].LocationNumber - 1]), mTransform.EASETYPE.NONE), EffectController.EffectOption.Disable);
      }

      // The click animation object is shown and its main particle layer is played.
      mUtil.enableLight(clickAnimation[atr][seq].obj);
      mUtil.Play(clickAnimation[atr][seq].main);

      // For the primary participant, the judgement label is staged over three frames: it is
      // positioned, then its sprite is set from `PlayPointLabel[peq]`, then it is shown.
      if (k < 0) {
        if (mResource.Instance.scene.isLandscape) {
          controller.scoreEffect.missAnimation[atr][meq].transform.localPosition = Setting.Game.ScoreEffect.MissAnimation.PositionLandscape[mResource.Game.me.score.mdata[n].LocationNumber - 1];
        } else {
          controller.scoreEffect.missAnimation[atr][meq].transform.localPosition = Setting.Game.ScoreEffect.MissAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1];
        }

        yield return null;

        controller.scoreEffect.missAnimation[atr][meq].subject.sprite = mAtlas.Get(Setting.Game.ScoreEffect.MissAnimation.Design.resource, GameData.PlayPointLabel[peq]);

        yield return null;

        mUtil.enableLight(controller.scoreEffect.missAnimation[atr][meq].subject);
        // peq 5 outside the four practice-type modes plays the fantastic sound and may show the
        // critical pop-up.
        if (peq == 5 && mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.mode != GameData.GameMode.Tutorial) {
          if (!controller.audio.Fantastic.isPlaying) {
            // Pitch is 0.7 plus 0.1 per fantastic combo, bounded by `mUtil.range` with 0 and 10.
            // For example, if the value 3 comes back unchanged, the pitch is 0.7 + 0.3 = 1.0.
            controller.audio.Fantastic.engine.pitch = 0.7f + 0.1f * mUtil.range((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fcombo, 0, 10);
            controller.audio.Fantastic.Play();
          }

          // The critical pop-up uses its own ring counter. It appears for any fantastic kind
          // except None.
          if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic != GameData.FantasticEffect.None) {
            if (controller.skillEffect.criticalAnimationSeq[atr] >= Setting.Game.SkillEffect.CriticalAnimation.Count - 1) {
              controller.skillEffect.criticalAnimationSeq[atr] = 0;
            } else {
              controller.skillEffect.criticalAnimationSeq[atr] ++;
            }

            int ceq = controller.skillEffect.criticalAnimationSeq[atr];

            // The FantasticEffect sound plays for every non-Crytical kind. A Crytical result with
            // `damageAdjust` at or below 1.0 goes to the blue branch below without this sound.
            if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic != GameData.FantasticEffect.Crytical) {
              if (!controller.audio.FantasticEffect.isPlaying) controller.audio.FantasticEffect.Play();
            }

            if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1.0f) {
              if (!mResource.Instance.scene.isLandscape) {
                controller.skillEffect.criticalAnimation[atr][ceq].transform.localPosition = Setting.Game.SkillEffect.CriticalAnimation.PositionStart;
              } else {
                controller.skillEffect.criticalAnimation[atr][ceq].transform.localPosition = Setting.Game.SkillEffect.CriticalAnimation.PositionLandscapeStart;
              }
              controller.skillEffect.criticalAnimation[atr][ceq].title.text = controller.scoreEffect.fantasticString[(int)mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic];
              // The multiplier is shown to one decimal place. For example, 1.34 gives
              // RoundToInt(13.4) = 13, which displays as 1.3. Mathf.RoundToInt sends halves to the
              // even integer, so 1.25 gives 12, which displays as 1.2.
              controller.skillEffect.criticalAnimation[atr][ceq].label.text = "" + (Mathf.RoundToInt(10.0f * (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust) / 10.0f);
              // The depths grow by 2 every time a slot is reused, so they keep increasing across
              // calls rather than being reset.
              controller.skillEffect.criticalAnimation[atr][ceq].x.depth += 2;
              controller.skillEffect.criticalAnimation[atr][ceq].label.depth += 2;
              controller.skillEffect.criticalAnimation[atr][ceq].title.depth += 2;
              // The red gradient is used with the multiplier shown. The other branch uses a blue
              // gradient and hides both the x mark and the multiplier label.
              mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Red.g.Start, controller.skillEffect.criticalAnimation[atr][ceq].title);
              if (!mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].x)) mUtil.enableLight(controller.skillEffect.criticalAnimation[atr][ceq].x);
              if (!mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].label)) mUtil.enableLight(controller.skillEffect.criticalAnimation[atr][ceq].label);
              if (!mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].obj)) mUtil.enableLight(controller.skillEffect.criticalAnimation[atr][ceq].obj);
              controller.skillEffect.criticalAnimation[atr][ceq].effect.Play(controller.skillEffect.criticalAnimation[atr][ceq].obj, controller.skillEffect.criticalAnimation[atr][ceq].transform, Setting.Game.SkillEffect.CriticalAnimation.AnimationTotalTime, controller.skillEffect.criticalAnimation[atr][ceq].effect.clone, EffectController.EffectOption.Disable);
            } else {
              if (!mResource.Instance.scene.isLandscape) {
                controller.skillEffect.criticalAnimation[atr][ceq].transform.localPosition = Setting.Game.SkillEffect.CriticalAnimation.PositionStart;
              } else {
                controller.skillEffect.criticalAnimation[atr][ceq].transform.localPosition = Setting.Game.SkillEffect.CriticalAnimation.PositionLandscapeStart;
              }
              controller.skillEffect.criticalAnimation[atr][ceq].title.text = controller.scoreEffect.fantasticString[(int)mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic];

              controller.skillEffect.criticalAnimation[atr][ceq].x.depth += 2;
              controller.skillEffect.criticalAnimation[atr][ceq].label.depth += 2;
              controller.skillEffect.criticalAnimation[atr][ceq].title.depth += 2;
              mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Blue.c, controller.skillEffect.criticalAnimation[atr][ceq].title);
              if (mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].x)) mUtil.disableLight(controller.skillEffect.criticalAnimation[atr][ceq].x);
              if (mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].label)) mUtil.disableLight(controller.skillEffect.criticalAnimation[atr][ceq].label);
              if (!mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].obj)) mUtil.enableLight(controller.skillEffect.criticalAnimation[atr][ceq].obj);
              controller.skillEffect.criticalAnimation[atr][ceq].effect.Play(controller.skillEffect.criticalAnimation[atr][ceq].obj, controller.skillEffect.criticalAnimation[atr][ceq].transform, Setting.Game.SkillEffect.CriticalAnimation.AnimationTotalTime, controller.skillEffect.criticalAnimation[atr][ceq].effect.clone, EffectController.EffectOption.Disable);
            }
          }
        }

        // The judgement label moves from its lane position by AnimationMove over 300 with QUAD_OUT
        // easing.
        if (mResource.Instance.scene.isLandscape) {
          controller.scoreEffect.missAnimation[atr][meq].moveEffect.Play(300, controller.scoreEffect.missAnimation[atr][meq].moveEffect.clone.set(Setting.Game.ScoreEffect.MissAnimation.PositionLandscape[mResource.Game.me.score.mdata[n].LocationNumber - 1], Setting.Game.ScoreEffect.MissAnimation.PositionLandscape[mResource.Game.me.score.mdata[n].LocationNumber - 1] + Setting.Game.ScoreEffect.MissAnimation.AnimationMove, mTransform.EASETYPE.QUAD_OUT));
        } else {
          controller.scoreEffect.missAnimation[atr][meq].moveEffect.Play(300, controller.scoreEffect.missAnimation[atr][meq].moveEffect.clone.set(Setting.Game.ScoreEffect.MissAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1], Setting.Game.ScoreEffect.MissAnimation.Position[mResource.Game.me.score.mdata[n].LocationNumber - 1] + Setting.Game.ScoreEffect.MissAnimation.AnimationMove, mTransform.EASETYPE.QUAD_OUT));
        }

        // This coroutine drives the move itself: it calls `c()` once per frame for as long as
        // `chk()` reports that the move is still running, so the following steps wait for it.
        while (controller.scoreEffect.missAnimation[atr][meq].moveEffect.chk()) {
          controller.scoreEffect.missAnimation[atr][meq].moveEffect.c();

          yield return null;
        }

      } else {
        // A team member gets no judgement label and no fantastic sounds. Its pop-up appears only
        // outside the four practice-type modes, and only for the Crytical case with `damageAdjust`
        // above 1.0.
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.mode != GameData.GameMode.Tutorial && mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic != GameData.FantasticEffect.None) {
          if (controller.skillEffect.criticalAnimationSeq[atr] >= Setting.Game.SkillEffect.CriticalAnimation.Count - 1) {
            controller.skillEffect.criticalAnimationSeq[atr] = 0;
          } else {
            controller.skillEffect.criticalAnimationSeq[atr] ++;
          }

          int ceq = controller.skillEffect.criticalAnimationSeq[atr];

          if (mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1.0f) {
            if (!mResource.Instance.scene.isLandscape) {
              controller.skillEffect.criticalAnimation[atr][ceq].transform.localPosition = Setting.Game.SkillEffect.CriticalAnimation.PositionStart;
            } else {
              controller.skillEffect.criticalAnimation[atr][ceq].transform.localPosition = Setting.Game.SkillEffect.CriticalAnimation.PositionLandscapeStart;
            }
            controller.skillEffect.criticalAnimation[atr][ceq].title.text = controller.scoreEffect.fantasticString[(int)mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic];
            controller.skillEffect.criticalAnimation[atr][ceq].label.text = "" + (Mathf.RoundToInt(10.0f * (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust) / 10.0f);

            controller.skillEffect.criticalAnimation[atr][ceq].x.depth += 2;
            controller.skillEffect.criticalAnimation[atr][ceq].label.depth += 2;
            controller.skillEffect.criticalAnimation[atr][ceq].title.depth += 2;
            mLayout.setLabelGradiate(Setting.ColorSet.Mono.f, Setting.ColorSet.Red.g.Start, controller.skillEffect.criticalAnimation[atr][ceq].title);
            if (!mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].x)) mUtil.enableLight(controller.skillEffect.criticalAnimation[atr][ceq].x);
            if (!mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].label)) mUtil.enableLight(controller.skillEffect.criticalAnimation[atr][ceq].label);
            if (!mUtil.checkLight(controller.skillEffect.criticalAnimation[atr][ceq].obj)) mUtil.enableLight(controller.skillEffect.criticalAnimation[atr][ceq].obj);
            controller.skillEffect.criticalAnimation[atr][ceq].effect.Play(controller.skillEffect.criticalAnimation[atr][ceq].obj, controller.skillEffect.criticalAnimation[atr][ceq].transform, Setting.Game.SkillEffect.CriticalAnimation.AnimationTotalTime, controller.skillEffect.criticalAnimation[atr][ceq].effect.clone, EffectController.EffectOption.Disable);
          }
        }

        // Instead of the label move, a team member's click is held for 0.5 of
        // `mResource.Time.time`, checked once per frame.
        float time = mResource.Time.time;
        while (time + 0.5f > mResource.Time.time) {
          yield return null;
        }
      }

      // The primary participant's judgement label is hidden here; the team path waits two frames
      // instead, so both paths take time before the click is hidden.
      if (k < 0) {
        mUtil.disableLight(controller.scoreEffect.missAnimation[atr][meq].subject);

        yield return null;
      } else {
        yield return null;
        yield return null;
      }

      // After the click animation is hidden, four more frames pass before the skill is handed off.
      mUtil.disableLight(clickAnimation[atr][seq].obj);

      yield return null;
      yield return null;
      yield return null;
      yield return null;

      // Test calls end here, so they never assign gameTask.
      if (me == mParams.Target.Test) {
        yield break;
      }

      // The note's `runSkill` becomes the game task when any automatic mode is on, or when
      // `isCalc` is true for this participant and note.
      if (k >= 0) {
        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None || mResource.Game.network.isCalc(mResource.Game.mes[k].ID, n)) {
          mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.runSkill;
        }
      } else {
        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None || mResource.Game.network.isCalc(mResource.Game.me.ID, n)) {
          mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.runSkill;
        }
      }

    } else {
      // The enemy path has no scoring, combo, judgement label, flick or critical pop-up. It only
      // colours, places and shows the click, sends the skill over the network and hands off
      // `runSkill`.
      controller.skill.getSkill(n, k, me);

      yield return null;

      // The two colour writes are spread over separate frames.
      if (k < 0) {
        clickAnimation[atr][seq].main.startColor = clickAnimationColorMini[  mResource.Game.enemy.score.mdata[n].attributionNum  ];
        yield return null;
        clickAnimation[atr][seq].sub.startColor = clickAnimationColorMini[  mResource.Game.enemy.score.mdata[n].attributionNum  ];
        yield return null;
      } else {
        clickAnimation[atr][seq].main.startColor = clickAnimationColorMini[  mResource.Game.enemies[k].score.mdata[n].attributionNum  ];
        yield return null;
        clickAnimation[atr][seq].sub.startColor = clickAnimationColorMini[  mResource.Game.enemies[k].score.mdata[n].attributionNum  ];
        yield return null;
      }

      // The sound choice matches the player path but reads `data.enemy`.
      if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1.0f) {
        if (!controller.audio.SkillMoveCrytical.isPlaying) controller.audio.SkillMoveCrytical.Play();
      } else {
        if (!controller.audio.SkillMove.isPlaying) controller.audio.SkillMove.Play();
      }

      yield return null;

      // Enemy skills are sent with target Enemy, under the same four conditions as the player
      // path.
      if (k < 0) {
        if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData != null && mResource.Game.network.isNetwork && mResource.Game.network.isCalc(mResource.Game.enemy.ID, n) && mResource.Game.network.isSend(mResource.Game.enemy.ID, n)) {
          mResource.NetworkController.SendSkill(mResource.Game.enemy.networkNum, mResource.Game.enemy.score.mdata[n].itemFullNum, k, mParams.Target.Enemy, mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner, mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust, mResource.Game.enemy.score.mdata[n].data.enemy.skillData.ID, mResource.Game.enemy.score.mdata[n].attribution, mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID, mResource.Game.enemy.score.mdata[n].data.enemy.paralysis, mResource.Game.enemy.score.mdata[n].data.enemy.seal);
        }
      } else {
        if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData != null && mResource.Game.network.isNetwork && mResource.Game.network.isCalc(mResource.Game.enemies[k].ID, n) && mResource.Game.network.isSend(mResource.Game.enemies[k].ID, n)) {
          mResource.NetworkController.SendSkill(mResource.Game.enemies[k].networkNum, mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner, mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust, mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.ID, mResource.Game.enemies[k].score.mdata[n].attribution, mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID, mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
        }
      }

      controller.enemyImage.setSpecial(true);
      yield return null;

      yield return null;
      if (!mResource.Instance.scene.isLandscape) {
        // The enemy position arrays are indexed by k + 1, so the primary enemy (k = -1) uses index
        // 0 and `enemies[0]` uses index 1.
        clickAnimation[atr][seq].transform.localPosition = Setting.Game.SkillEffect.ClickAnimation.PositionEnemy[(k+1)];
      } else {
        clickAnimation[atr][seq].transform.localPosition = Setting.Game.SkillEffect.ClickAnimation.PositionEnemyLandscape[(k+1)];
      }
      controller.enemyImage.setSpecial(false);

      yield return null;

      mUtil.enableLight(clickAnimation[atr][seq].obj);
      mUtil.Play(clickAnimation[atr][seq].main);

      // The click stays visible for 0.5 of `mResource.Time.time` before it is hidden.
      float time = mResource.Time.time;
      while (time + 0.5f > mResource.Time.time) {
        yield return null;
      }

      mUtil.disableLight(clickAnimation[atr][seq].obj);
      yield return null;

      yield return null;
      yield return null;
      yield return null;

      // The handoff uses `func.enemy.runSkill` under the same automatic-or-`isCalc` rule as the
      // player side.
      if (k >= 0) {
        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None || mResource.Game.network.isCalc(mResource.Game.enemies[k].ID, n)) {
          mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.runSkill;
        }
      } else {
        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None || mResource.Game.network.isCalc(mResource.Game.enemy.ID, n)) {
          mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.runSkill;
        }
      }

    }

    // Every path that reaches here produces -1 as its final value; the retired and Test exits end
    // without yielding it.
    yield return -1;
  }
}
