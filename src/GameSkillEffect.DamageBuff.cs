/*
 * Plays the on-screen feedback for a resolved skill and then hands the turn on. damage shows a
 * damage number, a sound, a screen or character shake and an HP gauge change, while buff and
 * debuff show a status text banner. Each coroutine takes a score entry index n, an optional team
 * index k and a target that picks whose data and widgets are used. The two-argument overloads pass
 * k = -1, which selects the single me or enemy object instead of the mes or enemies arrays. All
 * three wait one frame, quit early when the controller's retiredStop is set, run their animation
 * frame by frame, and finish by setting mResource.Thread.gameTask or by calling ScoreEnd and
 * exchangeSkill, before yielding -1.
 */
using Setting;
using static Setting.Game;
using System.Collections;
using UnityEngine;

public partial class GameSkillEffect : mObject
{
	/// <summary>
	/// Overload for the single-opponent case: k = -1 makes every lookup below read
	/// mResource.Game.enemy or mResource.Game.me rather than an indexed team member.
	/// </summary>
	public IEnumerator damage(int n, mParams.Target target) { return damage(n, -1, target); }
	/// <summary>
	/// n indexes score.mdata on the acting side, and k &gt;= 0 selects enemies[k] or mes[k]. Target
	/// Enemy or Test takes the first branch, where the enemy's entry drives a hit on the player's
	/// side (root panel shake, MyHPGage, threeD). Any other target takes the second branch, where
	/// the player's entry drives a hit on enemyImage, each enemyTeam member and EnemyHPGage. Test
	/// skips sounds, the frame-stepping loop and the hand-off.
	/// </summary>
	public IEnumerator damage(int n, int k, mParams.Target me)
	{
		// The first frame is always yielded before any check, so nothing is touched on the frame
		// the coroutine is started.
		yield return null;
		// With retiredStop set, the coroutine ends with no effect and no hand-off, so gameTask is
		// left as it was.
		if (this.controller.retiredStop)
		{
			yield break;
		}
		// When the measured frame rate is below WaitFrameRate, one extra frame is yielded before
		// the animation starts; only one frame is added, however low the rate is.
		if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
		{
			yield return null;
		}
		// Only slot group 0 is used; atr indexes both damageAnimationSeq and damageAnimation.
		int atr = 0;
		// Rotates the pooled damage animation slot. With a Count of 3 the sequence goes 0, 1, 2,
		// 0, so a new hit picks a different slot from the one just used. Because the reset
		// compares against Count - 1, the index stays inside 0..Count-1 as long as it started in
		// that range.
		if (this.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
		{
			this.damageAnimationSeq[atr] = 0;
		}
		else
		{
			this.damageAnimationSeq[atr]++;
		}
		// seq is read once after the rotation and used for every access below. The slot therefore
		// stays fixed even if another damage call rotates the counter while this one is still
		// yielding.
		int seq = this.damageAnimationSeq[atr];
		if (me == mParams.Target.Enemy || me == mParams.Target.Test)
		{
			// The slot's effects and the shared Shake are put through OnPlayPause before they are
			// reconfigured, because the same objects are replayed with new values below.
			this.damageAnimation[atr][seq].cure.OnPlayPause();
			this.damageAnimation[atr][seq].anime.OnPlayPause();
			this.controller.effect.Shake.OnPlayPause();
			if (me != mParams.Target.Test)
			{
				// A hit counts as critical only when fantastic is Crytical and damageAdjust is
				// above 1f. A Crytical result with damageAdjust of exactly 1f gets the normal
				// sound, size and shake. The same test is repeated for font size and shake
				// strength below.
				if (((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1f))
				{
					// The isPlaying checks keep overlapping hits from restarting a sound that is
					// already playing.
					if (!this.controller.audio.DamageCrytical.isPlaying)
					{
						this.controller.audio.DamageCrytical.Play();
					}
				}
				else if (!this.controller.audio.Damage.isPlaying)
				{
					this.controller.audio.Damage.Play();
				}
			}
			// Test has no score entry, so a fixed gradient at index 1 is used. Otherwise the
			// skill's attribution, cast to int, indexes both attributionGradStart and
			// attributionGradEnd.
			if (me == mParams.Target.Test)
			{
				mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], this.damageAnimation[atr][seq].label);
			}
			else
			{
				mLayout.setLabelGradiate(mParams.attributionGradStart[(int)((k < 0) ? mResource.Game.enemy.score.mdata[n] : mResource.Game.enemies[k].score.mdata[n]).data.enemy.skillData.skill.skill.attribution], mParams.attributionGradEnd[(int)((k < 0) ? mResource.Game.enemy.score.mdata[n] : mResource.Game.enemies[k].score.mdata[n]).data.enemy.skillData.skill.skill.attribution], this.damageAnimation[atr][seq].label);
			}
			// Portrait uses the Enemy font sizes and landscape uses the general ones; Test always
			// gets the non-critical size.
			if (me == mParams.Target.Test)
			{
				this.damageAnimation[atr][seq].label.fontSize = ((!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize : Setting.Game.SkillEffect.DamageAnimation.FontSize);
			}
			else if (((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1f))
			{
				this.damageAnimation[atr][seq].label.fontSize = ((!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.EnemyFontSizeCrytical : Setting.Game.SkillEffect.DamageAnimation.FontSizeCrytical);
			}
			else
			{
				this.damageAnimation[atr][seq].label.fontSize = ((!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize : Setting.Game.SkillEffect.DamageAnimation.FontSize);
			}
			// The label is placed at the orientation's enemy position, and the same position is
			// passed to the number animation below.
			if (!mResource.Instance.scene.isLandscape)
			{
				this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
			}
			else
			{
				this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
			}
			// The threeD damage state is on for exactly one frame and then turned off, with one
			// more frame yielded before the number appears.
			this.controller.threeD.setDamage(true);
			yield return null;
			this.controller.threeD.setDamage(false);
			yield return null;
			// enableLight here and disableLight after the wait loop bracket the whole time the
			// label is animated.
			mUtil.enableLight(this.damageAnimation[atr][seq].label);
			if (!mResource.Instance.scene.isLandscape)
			{
				// The value shown is scoreData.point from the acting entry, selected by k the same
				// way as every other lookup.
				this.damageAnimation[atr][seq].anime.Play((long)Setting.Game.SkillEffect.DamageAnimation.AnimationTime, this.damageAnimation[atr][seq].anime.clone.@set((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionEnemy), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			}
			else
			{
				this.damageAnimation[atr][seq].anime.Play((long)Setting.Game.SkillEffect.DamageAnimation.AnimationTime, this.damageAnimation[atr][seq].anime.clone.@set((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			}
			// Shake moves the whole rootPanel and is skipped when the Animation setting is off.
			// Its strength is CryticalDamageShake or NormalDamageShake, chosen by the critical
			// test.
			if (me != mParams.Target.Test && mResource.Mode.setting.Animation)
			{
				this.controller.effect.Shake.Play(mResource.Instance.rootPanel.cachedGameObject, mResource.Instance.rootPanel.cachedTransform, (me == mParams.Target.Test) ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime, this.controller.effect.Shake.clone.@set((((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1f)) ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			}
			yield return null;
			// MyHPGage tweens the player's gauge from the stored gageSize to whatever
			// mResource.Game.me.life holds at this moment.
			this.controller.effect.MyHPGage.Play(this.controller.myGUI.gage.cachedGameObject, this.controller.myGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.controller.effect.MyHPGage.clone.@set(this.controller.myGUI.point, this.controller.myGUI.gageSize, mResource.Game.me.life, this.controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, this.bigScale, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			// Storing life as the new gageSize makes the next gauge tween start from here; without
			// it, the next hit would animate again from the old value.
			this.controller.myGUI.gageSize = mResource.Game.me.life;
			// Test skips this loop, so for Test the number and gauge are started here but never
			// driven by this coroutine.
			if (me != mParams.Target.Test)
			{
				if (mResource.Mode.setting.Animation)
				{
					// Each frame calls c() on the running effects and yields, until the damage
					// number's chk() returns false. The gauge and the shake are not waited on
					// separately.
					while (this.damageAnimation[atr][seq].anime.chk())
					{
						this.controller.effect.Shake.c();
						this.controller.effect.MyHPGage.c();
						this.damageAnimation[atr][seq].anime.c();
						yield return null;
					}
				}
				else
				{
					// With Animation off no shake was started, so only the gauge and the number
					// are driven.
					while (this.damageAnimation[atr][seq].anime.chk())
					{
						this.controller.effect.MyHPGage.c();
						this.damageAnimation[atr][seq].anime.c();
						yield return null;
					}
				}
			}
			// Resets rootPanel to the origin in every case, which clears any offset the shake
			// left, even if the loop ended before the shake did.
			mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero;
			this.controller.myGUI.changeColor();
			yield return null;
			mUtil.disableLight(this.damageAnimation[atr][seq].label);
			yield return null;
			// Test ends here with no hand-off, so gameTask and the skills are left untouched.
			if (me == mParams.Target.Test)
			{
				yield break;
			}
			// Hand-off for the enemy side. With k < 0, an entry carrying additionalData queues
			// addSkill as the next gameTask; otherwise the skill for the entry's attribution is
			// exchanged first and statusEffect is queued. For team members (k >= 0), the case
			// without additionalData calls ScoreEnd before exchangeSkill and sets no gameTask
			// here.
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
			// Any target other than Enemy or Test reaches this branch. Here the player's score
			// entry supplies the values and the enemy side shows the hit.
			this.damageAnimation[atr][seq].cure.OnPlayPause();
			this.damageAnimation[atr][seq].anime.OnPlayPause();
			if (me != mParams.Target.Test)
			{
				if (((k < 0) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (((k < 0) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1f))
				{
					if (!this.controller.audio.DamageCrytical.isPlaying)
					{
						this.controller.audio.DamageCrytical.Play();
					}
				}
				else if (!this.controller.audio.Damage.isPlaying)
				{
					this.controller.audio.Damage.Play();
				}
			}
			// This branch has no Test case, so the entry's skill attribution always picks the
			// gradient.
			mLayout.setLabelGradiate(mParams.attributionGradStart[(int)((k < 0) ? mResource.Game.me.score.mdata[n] : mResource.Game.mes[k].score.mdata[n]).data.me.skillData.skill.skill.attribution], mParams.attributionGradEnd[(int)((k < 0) ? mResource.Game.me.score.mdata[n] : mResource.Game.mes[k].score.mdata[n]).data.me.skillData.skill.skill.attribution], this.damageAnimation[atr][seq].label);
			// Font size here does not depend on orientation: it is FontSizeCrytical for a critical
			// hit and the Anime style size otherwise.
			if (((k < 0) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (((k < 0) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1f))
			{
				this.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.FontSizeCrytical;
			}
			else
			{
				this.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
			}
			if (!mResource.Instance.scene.isLandscape)
			{
				this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
			}
			else
			{
				this.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
			}
			yield return null;
			// The main enemy image is flagged as damaged for one frame, with its motion flags
			// raised and setInit applied to charaImage. isPlaying and damagePlaying stay true
			// until near the end of the method, where setEnd is called.
			this.controller.enemyImage.setDamage(true);
			this.controller.enemyImage.motionEffect.isPlaying = true;
			this.controller.enemyImage.motionEffect.damagePlaying = true;
			this.controller.enemyImage.motionEffect.setInit(this.controller.enemyImage.charaImage);
			yield return null;
			this.controller.enemyImage.motionEffect.StopEffect();
			this.controller.enemyImage.setDamage(false);
			yield return null;
			// Each team member gets the same one-frame flash in turn, at two frames per member, so
			// three members add six frames. The loop runs to the length of mResource.Game.enemies
			// but indexes controller.enemyTeam, so enemyTeam needs at least that many entries.
			if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				for (int i = 0; i < mResource.Game.enemies.Length; i++)
				{
					this.controller.enemyTeam[i].setDamage(true);
					this.controller.enemyTeam[i].motionEffect.isPlaying = true;
					this.controller.enemyTeam[i].motionEffect.damagePlaying = true;
					this.controller.enemyTeam[i].motionEffect.setInit(this.controller.enemyTeam[i].charaImage);
					yield return null;
					this.controller.enemyTeam[i].motionEffect.StopEffect();
					this.controller.enemyTeam[i].setDamage(false);
					yield return null;
				}
			}
			// The number is shown only after every flash has run, at the orientation's player-side
			// position set on the label above.
			mUtil.enableLight(this.damageAnimation[atr][seq].label);
			if (!mResource.Instance.scene.isLandscape)
			{
				this.damageAnimation[atr][seq].anime.Play((long)Setting.Game.SkillEffect.DamageAnimation.AnimationTime, this.damageAnimation[atr][seq].anime.clone.@set((k < 0) ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.Position), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			}
			else
			{
				this.damageAnimation[atr][seq].anime.Play((long)Setting.Game.SkillEffect.DamageAnimation.AnimationTime, this.damageAnimation[atr][seq].anime.clone.@set((k < 0) ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionLandscape), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			}
			yield return null;
			// EnemyHPGage tweens from enemyGUI.gageSize to mResource.Game.enemy.life, reading the
			// single enemy object for every k.
			this.controller.effect.EnemyHPGage.Play(this.controller.enemyGUI.gage.cachedGameObject, this.controller.enemyGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, this.controller.effect.EnemyHPGage.clone.@set(this.controller.enemyGUI.point, this.controller.enemyGUI.gageSize, mResource.Game.enemy.life, this.controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, this.bigScale, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			yield return null;
			// The main enemy image shakes with critical or normal strength. Team members below
			// replay their effect's existing clone with TimeResource.Seek, so their motion does
			// not follow the critical test.
			this.controller.enemyImage.motionEffect.effect.damage.Play(this.controller.enemyImage.cachedGameObject, this.controller.enemyImage.charaImage.cachedTransform, (me == mParams.Target.Test) ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime, this.controller.enemyImage.motionEffect.effect.damage.clone.@set((((k < 0) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (((k < 0) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1f)) ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				for (int j = 0; j < mResource.Game.enemies.Length; j++)
				{
					this.controller.enemyTeam[j].motionEffect.effect.damage.Play(this.controller.enemyTeam[j].cachedGameObject, this.controller.enemyTeam[j].charaImage.cachedTransform, (long)Setting.Game.Motion.Damage.AnimationTime, this.controller.enemyTeam[j].motionEffect.effect.damage.clone, EffectController.TimeResource.Seek, new EffectController.EffectOption[0]);
				}
			}
			// Storing life as gageSize makes the next enemy gauge tween start from the value just
			// shown.
			this.controller.enemyGUI.gageSize = mResource.Game.enemy.life;
			// Unlike the enemy branch, this loop runs for every target that reaches it, whatever
			// the Animation setting. Each frame it calls c() on the gauge, on the main enemy's
			// damage motion, on the number and on each team member's motion, until the number's
			// chk() is false.
			while (this.damageAnimation[atr][seq].anime.chk())
			{
				this.controller.effect.EnemyHPGage.c();
				this.controller.enemyImage.motionEffect.effect.damage.c();
				this.damageAnimation[atr][seq].anime.c();
				if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
				{
					for (int j = 0; j < mResource.Game.enemies.Length; j++)
					{
						this.controller.enemyTeam[j].motionEffect.effect.damage.c();
					}
				}
				yield return null;
			}
			this.controller.enemyGUI.changeColor();
			yield return null;
			mUtil.disableLight(this.damageAnimation[atr][seq].label);
			yield return null;
			// Clears the motion flags raised at the start of the hit and calls setEnd; team
			// members are then reset one per frame, each after a yield.
			this.controller.enemyImage.motionEffect.isPlaying = false;
			this.controller.enemyImage.motionEffect.damagePlaying = false;
			this.controller.enemyImage.motionEffect.setEnd(this.controller.enemyImage.charaImage);
			if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				for (int j = 0; j < mResource.Game.enemies.Length; j++)
				{
					yield return null;
					this.controller.enemyTeam[j].motionEffect.isPlaying = false;
					this.controller.enemyTeam[j].motionEffect.damagePlaying = false;
					this.controller.enemyTeam[j].motionEffect.setEnd(this.controller.enemyTeam[j].charaImage);
				}
			}
			// The hand-off mirrors the enemy branch using the player's entry, except that the k <
			// 0 path queues footerUpdateGage after exchangeSkill.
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
		// -1 is the last value produced, after the frame waits that yield null; the retiredStop
		// and Test exits end without it.
		yield return -1;
		yield break;
	}

	/// <summary>
	/// Overload for the single-opponent case: k = -1 reads mResource.Game.me or
	/// mResource.Game.enemy instead of a team member.
	/// </summary>
	public IEnumerator buff(int n, mParams.Target target) { return buff(n, -1, target); }
	/// <summary>
	/// Shows a status text banner for a buff. Me and Test use the textAnimation banner, and any
	/// other target uses textAnimationEnemy. The text is looked up in textAnimationData, and the
	/// same hand-off as in damage follows once the banner finishes.
	/// </summary>
	public IEnumerator buff(int n, int k, mParams.Target me)
	{
		yield return null;
		if (this.controller.retiredStop)
		{
			yield break;
		}
		if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
		{
			yield return null;
		}
		// Nothing rotates here: slot 0 of the text animation arrays is always reused, so a new
		// call restyles the same banner.
		int atr = 0;
		if (me == mParams.Target.Me || me == mParams.Target.Test)
		{
			// The banner goes through OnPlayPause, and a frame is yielded before its text is
			// replaced.
			this.textAnimation[atr].anime.OnPlayPause();
			yield return null;
			if (me == mParams.Target.Test)
			{
				// Test shows the NONE entry, and eLabel is given the same text as sLabel.
				this.textAnimation[atr].sLabel.text = this.controller.skillEffect.textAnimationData[mParams.StatusEffect.NONE];
				this.textAnimation[atr].eLabel.text = this.textAnimation[atr].sLabel.text;
			}
			else
			{
				// The lookup key is the cast value 0 when updateOnly is set, and the skill's
				// condition as an int otherwise. For example, updateOnly false with a condition of
				// 3 reads textAnimationData[(StatusEffect)3].
				this.textAnimation[atr].sLabel.text = this.controller.skillEffect.textAnimationData[(mParams.StatusEffect)(((k < 0) ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? 0 : ((int)((k < 0) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).skillData.skill.skill.condition))];
				this.textAnimation[atr].eLabel.text = this.textAnimation[atr].sLabel.text;
			}
			yield return null;
			// enableHeavy here and disableHeavy after the wait bracket the banner's run on sLabel.
			mUtil.enableHeavy(this.textAnimation[atr].sLabel);
			// setLabelWidth sizes the effect to the new text. Portrait uses the Anime scale and
			// font size, and landscape uses the AnimeEnemy ones.
			this.textAnimation[atr].anime.Play(this.textAnimation[atr].sLabel.cachedGameObject, this.textAnimation[atr].sLabel.cachedTransform, (long)Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimation[atr].anime.clone.@set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimation[atr].sLabel.text, (!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.Anime.scale : Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, (!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			// Waits frame by frame while anime.next is true; unlike the damage loops, no c() call
			// is made here.
			while (this.textAnimation[atr].anime.next)
			{
				yield return null;
			}
			mUtil.disableHeavy(this.textAnimation[atr].sLabel);
			if (me == mParams.Target.Test)
			{
				// Test ends here without a hand-off.
				yield break;
			}
			// Player-side hand-off: addSkill when the entry carries additionalData, otherwise
			// exchangeSkill then footerUpdateGage for k < 0, or ScoreEnd then exchangeSkill for a
			// team member.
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
			// Other targets use the enemy banner, always at the AnimeEnemy scale and size whatever
			// the orientation, and its eLabel is not updated.
			this.textAnimationEnemy[atr].anime.OnPlayPause();
			yield return null;
			// Same key rule as the player branch: 0 when updateOnly is set, otherwise the enemy
			// skill's condition.
			this.textAnimationEnemy[atr].sLabel.text = this.controller.skillEffect.textAnimationData[(mParams.StatusEffect)(((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? 0 : ((int)((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).skillData.skill.skill.condition))];
			yield return null;
			mUtil.enableHeavy(this.textAnimationEnemy[atr].sLabel);
			this.textAnimationEnemy[atr].anime.Play(this.textAnimationEnemy[atr].sLabel.cachedGameObject, this.textAnimationEnemy[atr].sLabel.cachedTransform, (long)Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimationEnemy[atr].anime.clone.@set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			while (this.textAnimationEnemy[atr].anime.next)
			{
				yield return null;
			}
			mUtil.disableHeavy(this.textAnimationEnemy[atr].sLabel);
			// Enemy-side hand-off: addSkill when additionalData is present, otherwise
			// exchangeSkill then statusEffect for k < 0, or ScoreEnd then exchangeSkill for
			// enemies[k].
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
		// As in damage, -1 is yielded only on the path that reached a hand-off.
		yield return -1;
		yield break;
	}

	/// <summary>
	/// Overload for the single-opponent case: k = -1 reads mResource.Game.me or
	/// mResource.Game.enemy instead of a team member.
	/// </summary>
	public IEnumerator debuff(int n, mParams.Target target) { return debuff(n, -1, target); }
	/// <summary>
	/// Mirror of buff with the banners swapped: a debuff by Me or Test shows on textAnimationEnemy,
	/// and any other target uses textAnimation. The hand-off still follows the acting side, so Me
	/// queues the player's tasks.
	/// </summary>
	public IEnumerator debuff(int n, int k, mParams.Target me)
	{
		yield return null;
		if (this.controller.retiredStop)
		{
			yield break;
		}
		if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
		{
			yield return null;
		}
		int atr = 0;
		if (me == mParams.Target.Me || me == mParams.Target.Test)
		{
			// The opposite side's banner goes through OnPlayPause, and a frame is yielded before
			// its text changes.
			this.textAnimationEnemy[atr].anime.OnPlayPause();
			yield return null;
			if (me == mParams.Target.Test)
			{
				// Only sLabel is set on this banner; eLabel keeps whatever text it had.
				this.textAnimationEnemy[atr].sLabel.text = this.controller.skillEffect.textAnimationData[mParams.StatusEffect.NONE];
			}
			else
			{
				// Key is 0 when updateOnly is set, otherwise the player skill's condition cast to
				// int.
				this.textAnimationEnemy[atr].sLabel.text = this.controller.skillEffect.textAnimationData[(mParams.StatusEffect)(((k < 0) ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? 0 : ((int)((k < 0) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).skillData.skill.skill.condition))];
			}
			yield return null;
			mUtil.enableHeavy(this.textAnimationEnemy[atr].sLabel);
			// This banner always uses the AnimeEnemy scale and font size, whatever the
			// orientation.
			this.textAnimationEnemy[atr].anime.Play(this.textAnimationEnemy[atr].sLabel.cachedGameObject, this.textAnimationEnemy[atr].sLabel.cachedTransform, (long)Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimationEnemy[atr].anime.clone.@set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			while (this.textAnimationEnemy[atr].anime.next)
			{
				yield return null;
			}
			mUtil.disableHeavy(this.textAnimationEnemy[atr].sLabel);
			// Test ends here without a hand-off.
			if (me == mParams.Target.Test)
			{
				yield break;
			}
			// Player-side hand-off, identical to the one in buff.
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
			// The enemy's debuff uses the player's banner, with orientation-dependent scale and
			// with eLabel copied from sLabel as in buff.
			this.textAnimation[atr].anime.OnPlayPause();
			yield return null;
			this.textAnimation[atr].sLabel.text = this.controller.skillEffect.textAnimationData[(mParams.StatusEffect)(((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? 0 : ((int)((k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).skillData.skill.skill.condition))];
			this.textAnimation[atr].eLabel.text = this.textAnimation[atr].sLabel.text;
			yield return null;
			mUtil.enableHeavy(this.textAnimation[atr].sLabel);
			this.textAnimation[atr].anime.Play(this.textAnimation[atr].sLabel.cachedGameObject, this.textAnimation[atr].sLabel.cachedTransform, (long)Setting.Game.SkillEffect.TextAnimation.AnimationTime, this.textAnimation[atr].anime.clone.@set(mLayout.setLabelWidth(this.controller.skillEffect.textAnimation[atr].sLabel.text, (!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.Anime.scale : Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, (!mResource.Instance.scene.isLandscape) ? Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size : Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, 1f)), EffectController.TimeResource.Time, new EffectController.EffectOption[0]);
			while (this.textAnimation[atr].anime.next)
			{
				yield return null;
			}
			mUtil.disableHeavy(this.textAnimation[atr].sLabel);
			// Enemy-side hand-off, identical to the one in buff.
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
		// As in buff, -1 is yielded only after a hand-off.
		yield return -1;
		yield break;
	}
}
