/*
 * Coroutines that show on-screen feedback for battle skill outcomes and then pass control back to
 * the battle flow. The feedback is a Miss banner, a cure number with an HP gauge tween, a
 * status-clear banner that refreshes seal marks, or a full-charge banner. Each public pair has a
 * two-argument overload that passes k = -1 to mean the main unit, and a three-argument form where
 * k >= 0 picks an entry of mes or enemies. Every body waits a frame, quits if
 * controller.retiredStop is set, waits one more frame when the frame rate is low, then animates
 * shared label slots. The Miss and cure coroutines finish by queuing mResource.Thread.gameTask or
 * calling ScoreEnd, and all of them yield -1 last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameSkillEffect : mObject
{
    /// <summary>
    /// Convenience overload: k = -1 makes the body read mResource.Game.me or mResource.Game.enemy
    /// instead of an entry of the team lists.
    /// </summary>
    public IEnumerator skillMiss(int n, mParams.Target target) { return skillMiss(n, -1, target); }
    /// <summary>
    /// Shows the Miss text, waits for it to finish, then routes the turn on. With Target.Me the
    /// banner plays on the enemy-side label set and the follow-up reads the player's score data.
    /// Any other target uses the player-side label set, copies the text into eLabel, and follows up
    /// with enemy data.
    /// </summary>
    public IEnumerator skillMiss(int n, int k, mParams.Target me)
    {
        // The first frame is yielded before retiredStop is read, so a stop flag raised during the
        // starting frame is still honored before anything is drawn.
        yield return null;
        if (this.controller.retiredStop)
            yield break;
        // Adds one extra frame of delay when the measured frame rate is below the configured
        // WaitFrameRate. For example, WaitFrameRate 30 with getFPS() at 24 gives two frames before
        // the animation starts, while 60 FPS gives one.
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
            yield return null;
        // Only slot 0 of the per-attribute label arrays is used, so successive calls share and
        // overwrite the same banner label.
        int atr = 0;
        if (me == mParams.Target.Me)
        {
            // The shared label's animation goes through OnPlayPause one frame before its text is
            // replaced, because an earlier call may have left a run on this slot.
            this.textAnimationEnemy[atr].anime.OnPlayPause();
            yield return null;
            // The banner string comes from the controller's textAnimationData table, keyed by
            // StatusEffect.Miss.
            this.textAnimationEnemy[atr].sLabel.text = this.controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
            yield return null;
            mUtil.enableHeavy(this.textAnimationEnemy[atr].sLabel);
            // The label width is computed from the new text with the enemy-side scale and font
            // size. That result configures a clone of the animation settings, timed by
            // EffectController.TimeResource.Time with no extra options.
            this.textAnimationEnemy[atr].anime.Play(this.textAnimationEnemy[atr].sLabel.cachedGameObject, this.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            // Polls anime.next once per frame. The heavy render state switched on above is turned
            // off only after playback has stopped.
            while (this.textAnimationEnemy[atr].anime.next)
            {
                yield return null;
            }
            mUtil.disableHeavy(this.textAnimationEnemy[atr].sLabel);
            yield return null;
            if (me == mParams.Target.Test)
            {
                yield break;
            }
            // Hand-off for the main unit (k < 0): a skill carrying additionalData queues addSkill
            // as the next gameTask. Otherwise the attribution's skill is exchanged first and
            // footerUpdateGage is queued afterwards.
            if (k < 0)
            {
                if (mResource.Game.me.score.mdata[n].data.me.skillData.additionalData != null)
                {
                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.addSkill;
                }
                else
                {
                    mResource.Game.me.exchangeSkill(mResource.Game.me.score.mdata[n].attribution);
                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.footerUpdateGage;
                }
            }
            else if (mResource.Game.mes[k].score.mdata[n].data.me.skillData.additionalData != null)
            {
                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.addSkill;
            }
            else
            {
                // For a team member (k >= 0) without additionalData, no gameTask is queued.
                // ScoreEnd is called for slot n of member k on the Me side with true, and then
                // that member's skill is exchanged.
                this.controller.score.ScoreEnd(n, k, mParams.Target.Me, true);
                mResource.Game.mes[k].exchangeSkill(mResource.Game.mes[k].score.mdata[n].attribution);
            }
        }
        else
        {
            this.textAnimation[atr].anime.OnPlayPause();
            yield return null;
            this.textAnimation[atr].sLabel.text = this.controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
            // The player-side banner has two labels, and eLabel is given the same string as sLabel
            // so both show the Miss text.
            this.textAnimation[atr].eLabel.text = this.textAnimation[atr].sLabel.text;
            yield return null;
            mUtil.enableHeavy(this.textAnimation[atr].sLabel);
            // In landscape the player banner borrows the AnimeEnemy scale and font size; in
            // portrait it uses the Anime settings.
            this.textAnimation[atr].anime.Play(this.textAnimation[atr].sLabel.cachedGameObject, this.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            while (this.textAnimation[atr].anime.next)
            {
                yield return null;
            }
            mUtil.disableHeavy(this.textAnimation[atr].sLabel);
            yield return null;
            if (me == mParams.Target.Test)
            {
                yield break;
            }
            // Enemy hand-off mirrors the player one, except the main-unit path without
            // additionalData queues statusEffect instead of footerUpdateGage.
            if (k < 0)
            {
                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData.additionalData != null)
                {
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.addSkill;
                }
                else
                {
                    mResource.Game.enemy.exchangeSkill(mResource.Game.enemy.score.mdata[n].attribution);
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusEffect;
                }
            }
            else if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.additionalData != null)
            {
                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.addSkill;
            }
            else
            {
                // A team enemy ends its score slot through ScoreEnd with Target.Enemy before
                // exchangeSkill, and no gameTask is set.
                this.controller.score.ScoreEnd(n, k, mParams.Target.Enemy, true);
                mResource.Game.enemies[k].exchangeSkill(mResource.Game.enemies[k].score.mdata[n].attribution);
            }
        }
        // Yields -1 as the final value before ending; every earlier step in these coroutines
        // yields null.
        yield return -1;
        yield break;
    }

    public IEnumerator skillCure(int n, mParams.Target target) { return skillCure(n, -1, target); }
    /// <summary>
    /// Plays a cure number and an HP gauge tween. With Target.Me the number comes from the
    /// player-side scoreData.point and the enemy gauge moves. Any other target shows the enemy-side
    /// point and moves the player's gauge. Test shows 0 and stops before the hand-off.
    /// </summary>
    public IEnumerator skillCure(int n, int k, mParams.Target me)
    {
        yield return null;
        if (this.controller.retiredStop)
            yield break;
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
            yield return null;
        int atr = 0;
        // damageAnimationSeq[0] steps through a ring of Count label sets. With Count = 4, a stored
        // 3 wraps to 0 and a stored 1 becomes 2, so consecutive calls pick different sets until
        // Count calls have passed.
        if (this.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
            this.damageAnimationSeq[atr] = 0;
        else
            this.damageAnimationSeq[atr]++;
        int seq = this.damageAnimationSeq[atr];
        if (me == mParams.Target.Me)
        {
            // Both animations of the chosen set go through OnPlayPause before the label is
            // restyled, since the ring can hand back a set used by an earlier call.
            this.damageAnimation[atr][seq].cure.OnPlayPause();
            this.damageAnimation[atr][seq].anime.OnPlayPause();
            // Index 1 of the attribution gradient start and end tables colors the cure label.
            mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], this.damageAnimation[atr][seq].label);
            this.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
            // Portrait and landscape each use their own fixed label position from Setting.
            if (!mResource.Instance.scene.isLandscape)
            {
                this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
            }
            else
            {
                this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
            }
            // The label is styled and placed two frames before the light render state is enabled
            // and the number animation starts.
            yield return null;
            yield return null;
            mUtil.enableLight(this.damageAnimation[atr][seq].label);
            // The shown value is scoreData.point of the unit chosen by k. The label's
            // localPosition, set above, is passed as the animation's anchor.
            this.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.damageAnimation[atr][seq].cure.clone.set((k < 0) ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, this.controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            yield return null;
            // The enemy gauge tweens from the stored gageSize to the current enemy life. gageSize
            // is then set to that life so the next gauge animation starts from this value.
            this.controller.effect.EnemyHPGage.Play(this.controller.enemyGUI.gage.cachedGameObject, this.controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.controller.effect.EnemyHPGage.clone.set(this.controller.enemyGUI.point, this.controller.enemyGUI.gageSize, mResource.Game.enemy.life, this.controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, this.bigScale, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            this.controller.enemyGUI.gageSize = mResource.Game.enemy.life;
            // The cure number and the gauge are stepped together by calling c() on each once per
            // frame, as long as cure.chk() is true. After that, changeColor updates the bar for
            // its new value.
            while (this.damageAnimation[atr][seq].cure.chk())
            {
                this.damageAnimation[atr][seq].cure.c();
                this.controller.effect.EnemyHPGage.c();
                yield return null;
            }
            this.controller.enemyGUI.changeColor();
            yield return null;
            mUtil.disableLight(this.damageAnimation[atr][seq].label);
            yield return null;
            // Same player-side hand-off as in skillMiss: addSkill when additionalData exists,
            // otherwise exchangeSkill and then footerUpdateGage, or ScoreEnd plus exchangeSkill
            // for a team member.
            if (k < 0)
            {
                if (mResource.Game.me.score.mdata[n].data.me.skillData.additionalData != null)
                {
                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.addSkill;
                }
                else
                {
                    mResource.Game.me.exchangeSkill(mResource.Game.me.score.mdata[n].attribution);
                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.footerUpdateGage;
                }
            }
            else if (mResource.Game.mes[k].score.mdata[n].data.me.skillData.additionalData != null)
            {
                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.addSkill;
            }
            else
            {
                this.controller.score.ScoreEnd(n, k, mParams.Target.Me, true);
                mResource.Game.mes[k].exchangeSkill(mResource.Game.mes[k].score.mdata[n].attribution);
            }
        }
        else
        {
            this.damageAnimation[atr][seq].cure.OnPlayPause();
            this.damageAnimation[atr][seq].anime.OnPlayPause();
            // The cure sound starts only for a non-Test target and only when it is not already
            // playing, so overlapping cures do not restart it.
            if (me != mParams.Target.Test && !this.controller.audio.Cure.isPlaying)
                this.controller.audio.Cure.Play();
            yield return null;
            mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], this.damageAnimation[atr][seq].label);
            // Portrait uses EnemyFontSize and landscape uses FontSize, and the label is placed at
            // the enemy-side portrait or landscape position.
            this.damageAnimation[atr][seq].label.fontSize = ((!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize : Setting.Game.SkillEffect.DamageAnimation.FontSize);
            if (!mResource.Instance.scene.isLandscape)
            {
                this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
            }
            else
            {
                this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
            }
            yield return null;
            yield return null;
            mUtil.enableLight(this.damageAnimation[atr][seq].label);
            // A Test target shows 0 instead of reading score data, so this path never indexes
            // mdata with n.
            if (me == mParams.Target.Test)
            {
                this.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.damageAnimation[atr][seq].cure.clone.set(0f, Setting.Game.SkillEffect.DamageAnimation.CureFont, this.controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            }
            else
            {
                this.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.damageAnimation[atr][seq].cure.clone.set((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, this.controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            }
            // The player's gauge tweens from myGUI.gageSize to me.life, and gageSize is then
            // caught up, mirroring the enemy gauge handling in the Me branch.
            this.controller.effect.MyHPGage.Play(this.controller.myGUI.gage.cachedGameObject, this.controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.controller.effect.MyHPGage.clone.set(this.controller.myGUI.point, this.controller.myGUI.gageSize, mResource.Game.me.life, this.controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, this.bigScale, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            this.controller.myGUI.gageSize = mResource.Game.me.life;
            while (this.damageAnimation[atr][seq].cure.chk())
            {
                this.damageAnimation[atr][seq].cure.c();
                this.controller.effect.MyHPGage.c();
                yield return null;
            }
            this.controller.myGUI.changeColor();
            yield return null;
            mUtil.disableLight(this.damageAnimation[atr][seq].label);
            // Test ends here: after the visuals, but before any gameTask, ScoreEnd or
            // exchangeSkill.
            if (me == mParams.Target.Test)
            {
                yield break;
            }
            yield return null;
            // Enemy hand-off: the main unit queues addSkill, or statusEffect after exchangeSkill.
            // A team member gets ScoreEnd with Target.Enemy and then exchangeSkill.
            if (k < 0)
            {
                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData.additionalData != null)
                {
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.addSkill;
                }
                else
                {
                    mResource.Game.enemy.exchangeSkill(mResource.Game.enemy.score.mdata[n].attribution);
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusEffect;
                }
            }
            else if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.additionalData != null)
            {
                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.addSkill;
            }
            else
            {
                this.controller.score.ScoreEnd(n, k, mParams.Target.Enemy, true);
                mResource.Game.enemies[k].exchangeSkill(mResource.Game.enemies[k].score.mdata[n].attribution);
            }
        }
        yield return -1;
        yield break;
    }

    public IEnumerator skillActiveCure(int n, mParams.Target target) { return skillActiveCure(n, -1, target); }
    /// <summary>
    /// Same cure display as skillCure, but each side shows its own point on its own gauge.
    /// Target.Enemy reads enemy scoreData and moves the enemy gauge. Any other target reads the
    /// player's scoreData and moves the player gauge.
    /// </summary>
    public IEnumerator skillActiveCure(int n, int k, mParams.Target me)
    {
        yield return null;
        if (this.controller.retiredStop)
            yield break;
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
            yield return null;
        int atr = 0;
        // Uses the same damageAnimationSeq ring as skillCure, so the two methods rotate through
        // one pool of label sets.
        if (this.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
            this.damageAnimationSeq[atr] = 0;
        else
            this.damageAnimationSeq[atr]++;
        int seq = this.damageAnimationSeq[atr];
        // The Enemy branch styles the label like skillCure's Me branch, with the Anime font size
        // and Position or PositionLandscape, and plays no sound.
        if (me == mParams.Target.Enemy)
        {
            this.damageAnimation[atr][seq].cure.OnPlayPause();
            this.damageAnimation[atr][seq].anime.OnPlayPause();
            mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], this.damageAnimation[atr][seq].label);
            this.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
            if (!mResource.Instance.scene.isLandscape)
            {
                this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
            }
            else
            {
                this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
            }
            yield return null;
            yield return null;
            mUtil.enableLight(this.damageAnimation[atr][seq].label);
            // The number is the enemy's own scoreData.point: the main enemy for k < 0, otherwise
            // enemies[k].
            this.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.damageAnimation[atr][seq].cure.clone.set((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, this.controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            yield return null;
            this.controller.effect.EnemyHPGage.Play(this.controller.enemyGUI.gage.cachedGameObject, this.controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.controller.effect.EnemyHPGage.clone.set(this.controller.enemyGUI.point, this.controller.enemyGUI.gageSize, mResource.Game.enemy.life, this.controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, this.bigScale, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            this.controller.enemyGUI.gageSize = mResource.Game.enemy.life;
            while (this.damageAnimation[atr][seq].cure.chk())
            {
                this.damageAnimation[atr][seq].cure.c();
                this.controller.effect.EnemyHPGage.c();
                yield return null;
            }
            this.controller.enemyGUI.changeColor();
            yield return null;
            mUtil.disableLight(this.damageAnimation[atr][seq].label);
            yield return null;
            // Enemy hand-off, identical to the one at the end of skillCure's enemy branch.
            if (k < 0)
            {
                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData.additionalData != null)
                {
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.addSkill;
                }
                else
                {
                    mResource.Game.enemy.exchangeSkill(mResource.Game.enemy.score.mdata[n].attribution);
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusEffect;
                }
            }
            else if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.additionalData != null)
            {
                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.addSkill;
            }
            else
            {
                this.controller.score.ScoreEnd(n, k, mParams.Target.Enemy, true);
                mResource.Game.enemies[k].exchangeSkill(mResource.Game.enemies[k].score.mdata[n].attribution);
            }
        }
        else
        {
            this.damageAnimation[atr][seq].cure.OnPlayPause();
            this.damageAnimation[atr][seq].anime.OnPlayPause();
            // Test still styles and animates the label here but skips the cure sound.
            if (me != mParams.Target.Test && !this.controller.audio.Cure.isPlaying)
                this.controller.audio.Cure.Play();
            yield return null;
            mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], this.damageAnimation[atr][seq].label);
            this.damageAnimation[atr][seq].label.fontSize = ((!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize : Setting.Game.SkillEffect.DamageAnimation.FontSize);
            if (!mResource.Instance.scene.isLandscape)
            {
                this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
            }
            else
            {
                this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
            }
            yield return null;
            yield return null;
            mUtil.enableLight(this.damageAnimation[atr][seq].label);
            // There is no separate Test value here, so a Test call still reads scoreData.point
            // from me or mes[k] at index n.
            this.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.damageAnimation[atr][seq].cure.clone.set((k < 0) ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, this.controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            this.controller.effect.MyHPGage.Play(this.controller.myGUI.gage.cachedGameObject, this.controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.controller.effect.MyHPGage.clone.set(this.controller.myGUI.point, this.controller.myGUI.gageSize, mResource.Game.me.life, this.controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, this.bigScale, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            this.controller.myGUI.gageSize = mResource.Game.me.life;
            while (this.damageAnimation[atr][seq].cure.chk())
            {
                this.damageAnimation[atr][seq].cure.c();
                this.controller.effect.MyHPGage.c();
                yield return null;
            }
            this.controller.myGUI.changeColor();
            yield return null;
            mUtil.disableLight(this.damageAnimation[atr][seq].label);
            // Test stops after the gauge and label cleanup and never reaches the player hand-off
            // below.
            if (me == mParams.Target.Test)
            {
                yield break;
            }
            yield return null;
            // Player hand-off, the same routing as at the end of skillCure's Me branch.
            if (k < 0)
            {
                if (mResource.Game.me.score.mdata[n].data.me.skillData.additionalData != null)
                {
                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.addSkill;
                }
                else
                {
                    mResource.Game.me.exchangeSkill(mResource.Game.me.score.mdata[n].attribution);
                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.footerUpdateGage;
                }
            }
            else if (mResource.Game.mes[k].score.mdata[n].data.me.skillData.additionalData != null)
            {
                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.addSkill;
            }
            else
            {
                this.controller.score.ScoreEnd(n, k, mParams.Target.Me, true);
                mResource.Game.mes[k].exchangeSkill(mResource.Game.mes[k].score.mdata[n].attribution);
            }
        }
        yield return -1;
        yield break;
    }

    public IEnumerator statusFree(int n, mParams.Target target) { return statusFree(n, -1, target); }
    /// <summary>
    /// Shows which status was cleared by looking up textAnimationData with the unit's freeStatus,
    /// then refreshes seal indicators on that side. Me and Test share the player branch; every
    /// other target uses the enemy banner. No gameTask or ScoreEnd is set here.
    /// </summary>
    public IEnumerator statusFree(int n, int k, mParams.Target me)
    {
        yield return null;
        if (this.controller.retiredStop)
            yield break;
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
            yield return null;
        int atr = 0;
        if (me == mParams.Target.Me || me == mParams.Target.Test)
        {
            this.textAnimation[atr].anime.OnPlayPause();
            yield return null;
            if (k < 0)
            {
                // For k < 0 the key is the main unit's freeStatus at slot n, otherwise mes[k]'s,
                // and eLabel repeats sLabel's text.
                this.textAnimation[atr].sLabel.text = this.controller.skillEffect.textAnimationData[mResource.Game.me.score.mdata[n].data.me.freeStatus];
                this.textAnimation[atr].eLabel.text = this.textAnimation[atr].sLabel.text;
            }
            else
            {
                this.textAnimation[atr].sLabel.text = this.controller.skillEffect.textAnimationData[mResource.Game.mes[k].score.mdata[n].data.me.freeStatus];
                this.textAnimation[atr].eLabel.text = this.textAnimation[atr].sLabel.text;
            }
            yield return null;
            mUtil.enableHeavy(this.textAnimation[atr].sLabel);
            // As in the other player banners, landscape borrows the AnimeEnemy scale and font
            // size.
            this.textAnimation[atr].anime.Play(this.textAnimation[atr].sLabel.cachedGameObject, this.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            while (this.textAnimation[atr].anime.next)
            {
                yield return null;
            }
            mUtil.disableHeavy(this.textAnimation[atr].sLabel);
            yield return null;
            // The footer seal is refreshed first, then one myTeam entry for each element of mes,
            // so myTeam needs at least mes.Length entries. A null or empty mes skips the loop.
            this.controller.footer.setSeal();
            if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
            {
                for (int t = 0; t < mResource.Game.mes.Length; t++)
                {
                    this.controller.myTeam[t].setSeal();
                }
            }
        }
        else
        {
            this.textAnimationEnemy[atr].anime.OnPlayPause();
            yield return null;
            if (k < 0)
            {
                // The enemy banner has only sLabel; the key is the main enemy's or enemies[k]'s
                // freeStatus at slot n.
                this.textAnimationEnemy[atr].sLabel.text = this.controller.skillEffect.textAnimationData[mResource.Game.enemy.score.mdata[n].data.enemy.freeStatus];
            }
            else
            {
                this.textAnimationEnemy[atr].sLabel.text = this.controller.skillEffect.textAnimationData[mResource.Game.enemies[k].score.mdata[n].data.enemy.freeStatus];
            }
            yield return null;
            mUtil.enableHeavy(this.textAnimationEnemy[atr].sLabel);
            this.textAnimationEnemy[atr].anime.Play(this.textAnimationEnemy[atr].sLabel.cachedGameObject, this.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            while (this.textAnimationEnemy[atr].anime.next)
            {
                yield return null;
            }
            mUtil.disableHeavy(this.textAnimationEnemy[atr].sLabel);
            yield return null;
            // enemyImage is refreshed, then enemyTeam is walked by the length of enemies, with the
            // same null or empty guard as the player side.
            this.controller.enemyImage.setSeal();
            if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
            {
                for (int t = 0; t < mResource.Game.enemies.Length; t++)
                {
                    this.controller.enemyTeam[t].setSeal();
                }
            }
        }
        yield return -1;
        yield break;
    }

    public IEnumerator SkillCharge(int n, mParams.Target target) { return SkillCharge(n, -1, target); }
    /// <summary>
    /// Announces a full skill charge with the localized SkillFullCharge text. On the player side
    /// (Me or Test) it also plays FantasticEffect if it is idle, and activates support on a team
    /// slot. Nothing is queued afterwards.
    /// </summary>
    public IEnumerator SkillCharge(int n, int k, mParams.Target me)
    {
        yield return null;
        if (this.controller.retiredStop)
            yield break;
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
            yield return null;
        int atr = 0;
        if (me == mParams.Target.Me || me == mParams.Target.Test)
        {
            if (!this.controller.audio.FantasticEffect.isPlaying)
                this.controller.audio.FantasticEffect.Play();
            // supportSource from the main unit's score data at slot n indexes myTeam directly, and
            // itemFullNum from the same slot is passed to SupportActive.
            this.controller.myTeam[mResource.Game.me.score.mdata[n].data.me.supportSource].SupportActive(mResource.Game.me.score.mdata[n].itemFullNum);
            this.textAnimation[atr].anime.OnPlayPause();
            yield return null;
            // The text comes from Localization with the SkillFullCharge key rather than from
            // textAnimationData, and eLabel mirrors it.
            this.textAnimation[atr].sLabel.text = Localization.Get("SkillFullCharge");
            this.textAnimation[atr].eLabel.text = this.textAnimation[atr].sLabel.text;
            yield return null;
            mUtil.enableHeavy(this.textAnimation[atr].sLabel);
            this.textAnimation[atr].anime.Play(this.textAnimation[atr].sLabel.cachedGameObject, this.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            while (this.textAnimation[atr].anime.next)
            {
                yield return null;
            }
            mUtil.disableHeavy(this.textAnimation[atr].sLabel);
            yield return null;
        }
        else
        {
            // The enemy side only shows the banner on the enemy label set, with no sound and no
            // support activation.
            this.textAnimationEnemy[atr].anime.OnPlayPause();
            yield return null;
            this.textAnimationEnemy[atr].sLabel.text = Localization.Get("SkillFullCharge");
            yield return null;
            mUtil.enableHeavy(this.textAnimationEnemy[atr].sLabel);
            this.textAnimationEnemy[atr].anime.Play(this.textAnimationEnemy[atr].sLabel.cachedGameObject, this.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
            while (this.textAnimationEnemy[atr].anime.next)
            {
                yield return null;
            }
            mUtil.disableHeavy(this.textAnimationEnemy[atr].sLabel);
            yield return null;
        }
        // No hand-off follows: after the -1 the coroutine simply ends and control returns to
        // whatever is stepping it.
        yield return -1;
        yield break;
    }
}
