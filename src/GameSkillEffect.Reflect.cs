/*
 * Plays the reflect presentation and the skill preview effects for the battle screen, and frees
 * the skill and click assets when done. reflect picks the next damage-animation slot and branches
 * on the target. Me or Test plays the reflect text, damage number, shake and own HP gauge. Any
 * other target plays the enemy text, the main enemy image and the enemy team motions, and the
 * enemy HP gauge. Each branch ticks its tweens every frame until the text and damage tweens
 * finish, then sets mResource.Thread.gameTask or calls ScoreEnd to pick the next step.
 * AnimationTest assigns a preview coroutine per skill to that same gameTask, and destroyProcess
 * and OnDestroy clear the sound and particle entries keyed by skill SID or click index.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public partial class GameSkillEffect : mObject
{
	//=========================================================================
	// 反射演出
	//=========================================================================
	public IEnumerator reflect(int n, mParams.Target target) { return reflect(n, -1, target); }
	/// <summary>
	/// 反射演出
	/// </summary>
	public IEnumerator reflect( int n , int k , mParams.Target me )
	{
		//===== バグ修正により、通常のアニメーション後に攻撃を開いてないので、最初のフレームをスキップ =====
		yield return null ;

		//===== フレーム後スキップ処理 =====
		if( controller.retiredStop	)	{
			// When the controller's retiredStop is set after the first skipped frame, the
			// coroutine ends here. No animation is touched and no next task is assigned, so the
			// caller gets no follow-up from this reflect.
			yield break;	//途中終了
		}

		//===== バグ修正により、通常のアニメーション後に攻撃を開いてないので、最初のフレームをスキップ =====
		if(mResource.Instance.WaitFrameRate > mUtil.getFPS())
		{
			// The extra frame is waited only when the configured WaitFrameRate is above the
			// measured FPS. For example, WaitFrameRate 60 with getFPS 45 waits one more frame,
			// while getFPS 60 or higher continues at once.
			yield return null ;
		}

		//===== ダメージアニメーション更新 =====
		int	atr	=	0 ;		//攻撃属性
		// atr is fixed at 0, so only row 0 of the slot tables is used. The index wraps at Count-1:
		// with Count 3, a stored 0 becomes 1, 1 becomes 2, and 2 resets to 0. Successive reflects
		// therefore rotate through the damage label slots.
		if( damageAnimationSeq[atr]>=Setting.Game.SkillEffect.DamageAnimation.Count-1	)	damageAnimationSeq[atr]	=	0 ;
		else			damageAnimationSeq[atr] ++  ;

		//===== シーケンス取得 =====
		int	seq	=	damageAnimationSeq[atr]   ;	

		//===== 自キャラへの反射 =====
		if( me == mParams.Target.Me || me == mParams.Target.Test )
		{
			//===== アニメーション終了 =====
			damageAnimation[atr][seq].cure.OnPlayPause();
			// The chosen slot may still hold a running cure or damage tween from an earlier call,
			// so both are paused before the slot is reused.
			damageAnimation[atr][seq].anime.OnPlayPause();

			//===== 演出停止 =====
			textAnimationEnemy[atr].anime.OnPlayPause();
			// Stops any shake still running so the new shake started below begins from a paused
			// state.
			controller.effect.Shake.OnPlayPause();

			//===== エフェクト再生 =====
			if(	me != mParams.Target.Test )	{
				// The reflect sound starts only if it is not already playing, so overlapping
				// reflects do not restart it. Test targets stay silent here and in the damage
				// sound below.
				if(!controller.audio.Ref.isPlaying) controller.audio.Ref.Play();
			}
			// One frame passes between stopping the old effects and writing the new reflect text.
			yield return null ;

			//==== 相対側演出再生 =====
			textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Reflect];

			//===== レイアウト調整 [エネミー] のみ =====
			yield return null ;

			//===== アニメーション再生（敵） =====
			mUtil.enableHeavy( textAnimationEnemy[atr].sLabel );
			// The label width comes from mLayout.setLabelWidth, using the current text and the
			// AnimeEnemy scale and font size. That width feeds the tween's clone, so the text must
			// be set, a frame earlier, before this call.
			textAnimationEnemy[atr].anime.Play(
					textAnimationEnemy[atr].sLabel.cachedGameObject	,
					textAnimationEnemy[atr].sLabel.cachedTransform	,
					Setting.Game.SkillEffect.TextAnimation.AnimationTime	,
					textAnimationEnemy[atr].anime.clone.@set(
							mLayout.setLabelWidth( controller.skillEffect.textAnimationEnemy[atr].sLabel.text , Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size , 1.0f ) ),
					EffectController.TimeResource.Time
			);
			// Waits one frame after starting the text tween, before the damage sound and damage
			// label setup.
			yield return null ;

			//===== エフェクト再生 =====
			if( me != mParams.Target.Test	) {
				// k < 0 reads the single mResource.Game.me, otherwise mes[k]. The critical sound
				// needs both fantastic == Crytical and damageAdjust > 1.0. A Crytical hit with
				// damageAdjust exactly 1.0 plays the normal Damage sound.
				if( (( k < 0 ) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me ).scoreData.fantastic == GameData.FantasticEffect.Crytical && ( ( k < 0 ) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me ).damageAdjust > 1.0f )
				{
					if(!controller.audio.DamageCrytical.isPlaying) controller.audio.DamageCrytical.Play();
				}
				else	{
					if(!controller.audio.Damage.isPlaying) controller.audio.Damage.Play();
				}
			}

			//===== 発生ダメージのレイアウト調整 =====
			mLayout.setLabelGradiate( mParams.attributionGradStart[(int)( (k<0) ? mResource.Game.me.score.mdata[n] : mResource.Game.mes[k].score.mdata[n] ).data.me.skillData.skill.skill.attribution ]
					, mParams.attributionGradEnd[(int)( (k<0) ? mResource.Game.me.score.mdata[n] :mResource.Game.mes[k].score.mdata[n] ).data.me.skillData.skill.skill.attribution ]
							, damageAnimation[atr][seq].label
			);

			//===== ダメージ表示演出調整 =====
			if( (( k < 0 ) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me ).scoreData.fantastic == GameData.FantasticEffect.Crytical && ( ( k < 0 ) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me ).damageAdjust > 1.0f )
			{
				// Uses the same critical test as the sound. Landscape uses FontSizeCrytical, while
				// portrait uses EnemyFontSizeCrytical on this own-side branch.
				damageAnimation[atr][seq].label.fontSize  = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSizeCrytical : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSizeCrytical;
			}
			else
			{
				damageAnimation[atr][seq].label.fontSize  = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
			}

			//===== 縦画面 =====
			if(!mResource.Instance.scene.isLandscape)
			{
				// The start position must match the one given to the damage tween below
				// (PositionEnemy in portrait, PositionEnemyLandscape in landscape). Otherwise the
				// label would jump when the tween starts.
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
			}
			//===== 横画面 =====
			else
			{
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
			}

			//===== 3DGUIダメージ =====
			controller.threeD.setDamage( true );
			yield return null ;
			controller.threeD.setDamage( false );
			// Waits a frame after clearing the flash before the damage number becomes visible.
			yield return null ;

			//===== エネミーダメージ表示アニメーションを再生 =====
			mUtil.enableLight( damageAnimation[atr][seq].label );
			if(!mResource.Instance.scene.isLandscape)
			{
				// The displayed number is scoreData.point from the same me or mes[k] record chosen
				// by k. The start position repeats the portrait or landscape choice made above.
				damageAnimation[atr][seq].anime.Play( Setting.Game.SkillEffect.DamageAnimation.AnimationTime, damageAnimation[atr][seq].anime.clone.@set( ( k < 0 ) ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point , Setting.Game.SkillEffect.DamageAnimation.DamageFont , Setting.Game.SkillEffect.DamageAnimation.PositionEnemy ) , EffectController.TimeResource.Time );
			}
			else
			{
				damageAnimation[atr][seq].anime.Play( Setting.Game.SkillEffect.DamageAnimation.AnimationTime, damageAnimation[atr][seq].anime.clone.@set( ( k < 0 ) ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point , Setting.Game.SkillEffect.DamageAnimation.DamageFont , Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape ) , EffectController.TimeResource.Time );
			}

			//===== 画面のシェイクを再生 =====
			if( mResource.Mode.setting.Animation )	{
				// The shake runs only when the Animation setting is on, and it moves the root
				// panel. Test uses Motion.TestTime for the duration. Strength is
				// CryticalDamageShake under the same critical test, otherwise NormalDamageShake.
				controller.effect.Shake.Play( mResource.Instance.rootPanel.cachedGameObject , mResource.Instance.rootPanel.cachedTransform , me == mParams.Target.Test ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime , controller.effect.Shake.clone.@set( ( ( ( k < 0 ) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me ).scoreData.fantastic == GameData.FantasticEffect.Crytical && ( ( k < 0 ) ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me ).damageAdjust > 1.0f ) ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake ) , EffectController.TimeResource.Time );
			}

			//===== HPゲージのアニメーションを再生（自身） =====
			yield return null ;

			// The own gauge always tweens from myGUI.gageSize to mResource.Game.me.life, even when
			// k selects an entry of mes. It uses CureAnimationTime as its duration.
			controller.effect.MyHPGage.Play( controller.myGUI.gage.cachedGameObject , controller.myGUI.gage.cachedTransform
					, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime
					, controller.effect.MyHPGage.clone.@set( controller.myGUI.point , controller.myGUI.gageSize , mResource.Game.me.life , controller.myGUI.getGageSize() , mResource.Game.me.getLifeBar() , Vector3.one , this.bigScale , mTransform.EASETYPE.NONE )
					, EffectController.TimeResource.Time
			);
			// The stored size is moved to the new life right after the tween starts, so the next
			// gauge tween begins from this value.
			controller.myGUI.gageSize = mResource.Game.me.life ;

			//===== アニメーション待ち受け =====
			if( mResource.Mode.setting.Animation )	{
				// The loop exits only when both the text and damage tweens report done. The HP
				// gauge and shake are ticked while it runs but are not waited for. The root panel
				// position is then reset to zero to undo any leftover shake offset.
				while( textAnimationEnemy[atr].anime.chk() || damageAnimation[atr][seq].anime.chk() )	{
					textAnimationEnemy[atr].anime.c();
					controller.effect.MyHPGage.c();
					damageAnimation[atr][seq].anime.c();
					controller.effect.Shake.c();
					yield return null ;
				}
			}
			else	{
				// With Animation off the shake was never started, so this loop ticks everything
				// except the shake.
				while( textAnimationEnemy[atr].anime.chk() || damageAnimation[atr][seq].anime.chk() )	{
					textAnimationEnemy[atr].anime.c();
					controller.effect.MyHPGage.c();
					damageAnimation[atr][seq].anime.c();
					yield return null ;
				}
			}

			//===== HPゲージを通常色に戻す =====
			controller.myGUI.changeColor();

			//===== Initialize Shake =====
			mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero ;

			//===== エフェクト終了（相手） =====
			mUtil.disableHeavy( textAnimationEnemy[atr].sLabel );
			// The heavy text label is disabled one frame before the damage label, so each teardown
			// step gets its own frame.
			yield return null ;

			//===== エフェクト終了（自分） =====
			mUtil.disableLight( damageAnimation[atr][seq].label );
			yield return null ;

			//===== テスト演出 =====
			if( me == mParams.Target.Test )
			{
				// A Test run ends here, so it never changes skills, calls ScoreEnd or assigns a
				// next task.
				yield break ;
			}

			//===== 反射の次行動判定を行う =====
			if( k < 0 )
			{
				// If the skill has additionalData, the next task is its addSkill routine.
				// Otherwise the skill is exchanged by attribution first, and then footerUpdateGage
				// becomes the next task.
				if(mResource.Game.me.score.mdata[n].data.me.skillData.additionalData!=null) mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.addSkill;
				else		{
					mResource.Game.me.exchangeSkill( mResource.Game.me.score.mdata[n].attribution );
					mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.footerUpdateGage ;
				}
			}
			else
			{
				if(mResource.Game.mes[k].score.mdata[n].data.me.skillData.additionalData!=null) mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.addSkill;
				else		{
					// For a mes[k] entry with no additional data, no gameTask is assigned. Instead
					// ScoreEnd is called for that entry with Target.Me, and then the skill is
					// exchanged.
					controller.score.ScoreEnd( n , k , mParams.Target.Me , true );
					mResource.Game.mes[k].exchangeSkill( mResource.Game.mes[k].score.mdata[n].attribution );
				}
			}
		}
		//===== 相手への反射 =====
		else
		{
			//===== アニメーション終了 =====
			damageAnimation[atr][seq].cure.OnPlayPause();
			// This is the enemy-side branch, taken for any target other than Me and Test. It
			// reuses the same rotating damage slot, pausing its tweens first.
			damageAnimation[atr][seq].anime.OnPlayPause();

			//===== 演出停止 =====
			textAnimation[atr].anime.OnPlayPause();
			//===== エフェクト再生 =====
			if(	me != mParams.Target.Test )	{
				// Plays the reflect sound under the same not-already-playing and not-Test rules as
				// the own branch.
				if(!controller.audio.Ref.isPlaying) controller.audio.Ref.Play();
			}
			yield return null ;

			//==== 相対側演出再生 =====
			textAnimation[atr].sLabel.text  = controller.skillEffect.textAnimationData[mParams.StatusEffect.Reflect];
			// Both labels of this text animation get the same reflect text.
			textAnimation[atr].eLabel.text  = textAnimation[atr].sLabel.text ;

			//===== レイアウト調整 [エネミー] のみ =====
			yield return null ;

			//===== アニメーション再生（敵） =====
			mUtil.enableHeavy( textAnimation[atr].sLabel );
			// The width uses the AnimeEnemy style in landscape and the Anime style in portrait.
			// The own-side branch always uses AnimeEnemy.
			textAnimation[atr].anime.Play(
					textAnimation[atr].sLabel.cachedGameObject	,
					textAnimation[atr].sLabel.cachedTransform	,
					Setting.Game.SkillEffect.TextAnimation.AnimationTime	,
					textAnimation[atr].anime.clone.@set(
							mLayout.setLabelWidth( controller.skillEffect.textAnimation[atr].sLabel.text , ( mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime ).scale, ( mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime ).fontStyle.size , 1.0f ) ),
					EffectController.TimeResource.Time
			);
			// Waits one frame after starting the enemy-side text tween before the damage sound and
			// label setup.
			yield return null ;

			//===== エフェクト再生 =====
			if( me != mParams.Target.Test	) {
				// Reads enemy when k < 0, otherwise enemies[k]. The critical rule is the same:
				// Crytical with damageAdjust above 1.0.
				if( (( k < 0 ) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy ).scoreData.fantastic == GameData.FantasticEffect.Crytical && ( ( k < 0 ) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy ).damageAdjust > 1.0f )
				{
					if(!controller.audio.DamageCrytical.isPlaying) controller.audio.DamageCrytical.Play();
				}
				else	{
					if(!controller.audio.Damage.isPlaying) controller.audio.Damage.Play();
				}
			}

			//===== 発生ダメージのレイアウト調整 =====
			mLayout.setLabelGradiate( mParams.attributionGradStart[(int)( (k<0) ? mResource.Game.enemy.score.mdata[n] : mResource.Game.enemies[k].score.mdata[n] ).data.enemy.skillData.skill.skill.attribution ]
					, mParams.attributionGradEnd[(int)( (k<0) ? mResource.Game.enemy.score.mdata[n] :mResource.Game.enemies[k].score.mdata[n] ).data.enemy.skillData.skill.skill.attribution ]
							, damageAnimation[atr][seq].label
			);

			//===== ダメージ表示演出調整 =====
			if( (( k < 0 ) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy ).scoreData.fantastic == GameData.FantasticEffect.Crytical && ( ( k < 0 ) ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy ).damageAdjust > 1.0f )
			{
				// On this branch the critical font size does not depend on orientation. Normal
				// hits take their size from DamageAnimation.Anime.fontStyle.size.
				damageAnimation[atr][seq].label.fontSize  = Setting.Game.SkillEffect.DamageAnimation.FontSizeCrytical;
			}
			else
			{
				damageAnimation[atr][seq].label.fontSize  = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
			}

			//===== 縦画面 =====
			if(!mResource.Instance.scene.isLandscape)
			{
				// The portrait start position must match the position given to the damage tween
				// below.
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
			}
			//===== 横画面 =====
			else
			{
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
			}
			// Waits a frame after placing the damage label before flashing the enemy image.
			yield return null ;

			//===== 3DGUIダメージ =====
			controller.enemyImage.setDamage( true );
				// The motion flags are raised and the effect is initialised with the character
				// image before the one-frame damage flash.
				controller.enemyImage.motionEffect.isPlaying = true;
				controller.enemyImage.motionEffect.damagePlaying = true;
				controller.enemyImage.motionEffect.setInit(controller.enemyImage.charaImage);
			yield return null ;
				// After one frame the motion effect is stopped and the damage state cleared. The
				// image flashes for a single frame.
				controller.enemyImage.motionEffect.StopEffect();
			controller.enemyImage.setDamage( false );
			// Waits a frame after the main image flash before the team members flash.
			yield return null ;

			//==== 敵チームのモーション停止 =====
			if( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 )	{
				// Indexes controller.enemyTeam by the length of mResource.Game.enemies, so
				// enemyTeam needs at least that many entries. Members flash one after another, two
				// frames each, so three enemies add six frames.
				for(int i = 0 ; i < mResource.Game.enemies.Length ; i++ )	{
					controller.enemyTeam[i].setDamage( true );
						controller.enemyTeam[i].motionEffect.isPlaying	    = true;
						controller.enemyTeam[i].motionEffect.damagePlaying	    = true;
						controller.enemyTeam[i].motionEffect.setInit(controller.enemyTeam[i].charaImage);
					yield return null ;
						controller.enemyTeam[i].motionEffect.StopEffect();
					controller.enemyTeam[i].setDamage( false );
					yield return null ;
				}
			}

			//===== エネミーダメージ表示アニメーションを再生 =====
			mUtil.enableLight( damageAnimation[atr][seq].label );
			if(!mResource.Instance.scene.isLandscape)
			{
				// The displayed number is scoreData.point from enemy or enemies[k]. It starts at
				// Position in portrait or PositionLandscape in landscape.
				damageAnimation[atr][seq].anime.Play( Setting.Game.SkillEffect.DamageAnimation.AnimationTime, damageAnimation[atr][seq].anime.clone.@set( ( k < 0 ) ? mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point , Setting.Game.SkillEffect.DamageAnimation.DamageFont , Setting.Game.SkillEffect.DamageAnimation.Position ) , EffectController.TimeResource.Time );
			}
			else
			{
				damageAnimation[atr][seq].anime.Play( Setting.Game.SkillEffect.DamageAnimation.AnimationTime, damageAnimation[atr][seq].anime.clone.@set( ( k < 0 ) ? mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point , Setting.Game.SkillEffect.DamageAnimation.DamageFont , Setting.Game.SkillEffect.DamageAnimation.PositionLandscape ) , EffectController.TimeResource.Time );
			}

			//===== HPゲージのアニメーションを再生（相手） =====
			yield return null ;

			// The enemy gauge tweens from enemyGUI.gageSize to mResource.Game.enemy.life whatever
			// k is. Its stored size is updated only after the motions start.
			controller.effect.EnemyHPGage.Play( controller.enemyGUI.gage.cachedGameObject , controller.enemyGUI.gage.cachedTransform
					, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime
					, controller.effect.EnemyHPGage.clone.@set( controller.enemyGUI.point , controller.enemyGUI.gageSize , mResource.Game.enemy.life , controller.enemyGUI.getGageSize() , mResource.Game.enemy.getLifeBar() , Vector3.one, this.bigScale , mTransform.EASETYPE.NONE )
					, EffectController.TimeResource.Time
			);

			// Waits one frame between starting the enemy HP gauge tween and starting the damage
			// motions.
			yield return null ;

			//===== アニメーション再生 =====
				controller.enemyImage.motionEffect.effect.damage.Play( controller.enemyImage.cachedGameObject , controller.enemyImage.charaImage.cachedTransform , me == mParams.Target.Test ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime , controller.enemyImage.motionEffect.effect.damage.clone , EffectController.TimeResource.Time );

			//==== 敵チームのモーション再生 =====
			if( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 )	{
				for(int i = 0 ; i < mResource.Game.enemies.Length ; i++ )	{
						// Team members always use Damage.AnimationTime and TimeResource.Seek. The
						// main enemy image, by contrast, switches to TestTime for Test and uses
						// TimeResource.Time.
						controller.enemyTeam[i].motionEffect.effect.damage.Play( controller.enemyTeam[i].cachedGameObject , controller.enemyTeam[i].charaImage.cachedTransform , Setting.Game.Motion.Damage.AnimationTime , controller.enemyTeam[i].motionEffect.effect.damage.clone , EffectController.TimeResource.Seek );
				}
			}

			//===== ゲージサイズを保存 =====
			controller.enemyGUI.gageSize = mResource.Game.enemy.life ;

			//===== アニメーション待ち受け =====
			while( textAnimation[atr].anime.chk() || damageAnimation[atr][seq].anime.chk() )	{
				// The exit depends only on the text and damage tweens. The gauge, the main image
				// motion and each team motion are ticked every frame but may still be unfinished
				// when the loop ends.
				textAnimation[atr].anime.c();
				controller.effect.EnemyHPGage.c();
					controller.enemyImage.motionEffect.effect.damage.c();
				damageAnimation[atr][seq].anime.c();
				if( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 )	{
					for(int i = 0 ; i < mResource.Game.enemies.Length ; i++ )	{
							controller.enemyTeam[i].motionEffect.effect.damage.c();
					}
				}
				// Yields once per frame, so each tick of the wait loop covers a single frame.
				yield return null ;
			}

			//===== HPゲージを通常色に戻す =====
			controller.enemyGUI.changeColor();
			//===== エフェクト終了（相手） =====
			mUtil.disableHeavy( textAnimation[atr].sLabel );
			// The heavy text label is disabled one frame before the damage label.
			yield return null ;

			//===== エフェクト終了（自分） =====
			mUtil.disableLight( damageAnimation[atr][seq].label );
			// Waits a frame after disabling the damage label before the motion effects are reset.
			yield return null ;

				// The main image's motion flags are cleared, and setEnd returns the character
				// image to its normal state after both labels are gone.
				controller.enemyImage.motionEffect.isPlaying = false;
				controller.enemyImage.motionEffect.damagePlaying = false;
				//===== 状態を戻す =====
				controller.enemyImage.motionEffect.setEnd(controller.enemyImage.charaImage);

				//==== 敵チームのモーション停止 =====
				if( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 )	{
					for(int i = 0 ; i < mResource.Game.enemies.Length ; i++ )	{
						// Each team member waits one frame before its flags are cleared and setEnd
						// restores it, so n members add n frames.
						yield return null ;
						controller.enemyTeam[i].motionEffect.isPlaying = false;
						controller.enemyTeam[i].motionEffect.damagePlaying = false;
						controller.enemyTeam[i].motionEffect.setEnd(controller.enemyTeam[i].charaImage);
					}
				}

			//===== 反射の次行動判定を行う =====
			if( k < 0 )
			{
				// If the skill has additionalData, the next task is addSkill. Otherwise the skill
				// is exchanged, and statusEffect becomes the next task rather than the footer
				// gauge update used on the own side.
				if(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.additionalData!=null) mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.addSkill;
				else
				{
					mResource.Game.enemy.exchangeSkill( mResource.Game.enemy.score.mdata[n].attribution );
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusEffect ;
				}
			}
			else
			{
				if(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.additionalData!=null) mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.addSkill;
				else
				{
					// For an enemies[k] entry with no additional data, ScoreEnd is called with
					// Target.Enemy, and then the skill is exchanged without assigning a gameTask.
					controller.score.ScoreEnd( n , k , mParams.Target.Enemy , true );
					mResource.Game.enemies[k].exchangeSkill( mResource.Game.enemies[k].score.mdata[n].attribution );
				}
			}
		}

		//===== 正常終了 =====
		yield return -1 ;
	}

	//=========================================================================
	// スキル演出
	//=========================================================================

	//===== テストアニメーション再生 =====
	public	void AnimationTest()
	{
		//===== 特殊モードの場合省く =====
		if( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust )	return ;

		// Practice, PracticeTutorial and Adjust modes return above without previews. Otherwise
		// each own skill's preview coroutine is assigned to mResource.Thread.gameTask in list
		// order.
		foreach( EquipmentData.SkillData skill in mResource.Game.me.skill )	{
			mResource.Thread.gameTask = AnimationTestMe( skill );
		}

		//===== エネミー =====
		{
			// The enemy skills are then assigned the same way, after all own skills.
			foreach( EquipmentData.SkillData skill in mResource.Game.enemy.skill )
			{
				mResource.Thread.gameTask = AnimationTestEnemy( skill );
			}
		}
	}

	/// <summary>
	/// スキルアニメーションテスト処理
	/// </summary>
	public IEnumerator AnimationTestMe( EquipmentData.SkillData skill )
	{
		//===== 送りアニメーション条件を満たしていない場合終了 =====
		if( mResource.Mode.setting.Animation == false )
		{
			// No preview runs while the Animation setting is off. The coroutine ends before
			// touching any skill animation entry.
			yield break ;
		}

		//===== 初期化 =====
		controller.skillEffect.skillAnimation[skill.SID].skill      = skill;
		// The entry keyed by skill.SID receives the skill before its effect type is read below, so
		// the type check sees this skill's data.
		controller.skillEffect.skillAnimation[skill.SID].isTest     = false ;

		//==== タイプに合わせてアニメーションを再生 =====
		if( controller.skillEffect.skillAnimation[skill.SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay )
		{
			// Stay type: the particle sits at a fixed point. It is PotisionMe or PotisionEnemy
			// indexed by the skill's effect.position, chosen by skill.EnemyType.
			controller.skillEffect.skillAnimation[skill.SID].attribution    = controller.skillEffect.skillAnimation[skill.SID].skill.skill.skill.attribution;
			controller.skillEffect.skillAnimation[skill.SID].position       = ( skill.EnemyType == mParams.Target.Me ) ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimation[skill.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimation[skill.SID].skill.skill.effect.position];
			controller.skillEffect.skillAnimation[skill.SID].particleTransform.localPosition    = controller.skillEffect.skillAnimation[skill.SID].position;
			controller.skillEffect.skillAnimation[skill.SID].startTime  = mResource.Time.time ;
			// endTime is startTime plus TestTime converted by mUtil.ms2s, measured on the same
			// mResource.Time clock the wait loop reads.
			controller.skillEffect.skillAnimation[skill.SID].endTime    = controller.skillEffect.skillAnimation[skill.SID].startTime + mUtil.ms2s( Setting.Game.SkillEffect.SkillAnimation.TestTime );

			//==== パーティクルの再生 =====
			mUtil.enableHeavy( controller.skillEffect.skillAnimation[skill.SID].particle );
			// The particle object is enabled one frame before Play is called on it.
			yield return null ;
			controller.skillEffect.skillAnimation[skill.SID].Play();
			controller.skillEffect.skillAnimation[skill.SID].Started    = true ;
			// Timed by mResource.Time rather than by the effect, so Stay-type previews last
			// exactly TestTime.
			while( mResource.Time.time < controller.skillEffect.skillAnimation[skill.SID].endTime )
			{
				yield return null ;
			}

			//==== 演出終了 =====
			controller.skillEffect.skillAnimation[skill.SID].Started    = false;             //スキルアニメーションテスト中フラグ
			// Started is cleared before Stop, and the particle is disabled one frame later.
			controller.skillEffect.skillAnimation[skill.SID].Stop();
			yield return null ;
			mUtil.disableHeavy( controller.skillEffect.skillAnimation[skill.SID].particle );
		}
		//==== 動作演出 =====
		else
		{
			controller.skillEffect.skillAnimation[skill.SID].attribution    = controller.skillEffect.skillAnimation[skill.SID].skill.skill.skill.attribution;
			// Move type: the start point is a random entry of MovePositionMe or MovePositionEnemy.
			// The end point is the fixed position from effect.position, chosen by skill.EnemyType
			// as in the Stay case.
			controller.skillEffect.skillAnimation[skill.SID].position       = ( skill.EnemyType == mParams.Target.Me ) ? controller.skillEffect.MovePositionMe[ mResource.Random.range(0,controller.skillEffect.MovePositionMe.Length)] : controller.skillEffect.MovePositionEnemy[mResource.Random.range( 0 , controller.skillEffect.MovePositionEnemy.Length)];
			controller.skillEffect.skillAnimation[skill.SID].target         = ( skill.EnemyType == mParams.Target.Me ) ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimation[skill.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimation[skill.SID].skill.skill.effect.position];
			controller.skillEffect.skillAnimation[skill.SID].particleTransform.localPosition    = controller.skillEffect.skillAnimation[skill.SID].position;

			//==== パーティクルの再生 =====
			mUtil.enableHeavy( controller.skillEffect.skillAnimation[skill.SID].particle );
			yield return null ;
			// The move tween runs for TestTime from the random start to the target, using QUAD_IN
			// easing.
			controller.skillEffect.skillAnimation[skill.SID].effect.Play( Setting.Game.SkillEffect.SkillAnimation.TestTime , controller.skillEffect.skillAnimation[skill.SID].effect.clone.@set( controller.skillEffect.skillAnimation[skill.SID].position , controller.skillEffect.skillAnimation[skill.SID].target , mTransform.EASETYPE.QUAD_IN ) , EffectController.TimeResource.Time );
			controller.skillEffect.skillAnimation[skill.SID].Play();

			//==== 演出終了 =====
			controller.skillEffect.skillAnimation[skill.SID].Started    = true ;
			// For the move type, the preview lasts as long as the effect tween, ticked once per
			// frame.
			while( controller.skillEffect.skillAnimation[skill.SID].effect.chk() )
			{
				controller.skillEffect.skillAnimation[skill.SID].effect.c();
				yield return null ;
			}
			controller.skillEffect.skillAnimation[skill.SID].Started    = false;             //スキルアニメーションテスト中フラグ
			// Started is cleared and the animation stopped, then the particle is disabled a frame
			// later.
			controller.skillEffect.skillAnimation[skill.SID].Stop();
			yield return null ;
			mUtil.disableHeavy( controller.skillEffect.skillAnimation[skill.SID].particle );
		}
	}

	/// <summary>
	/// スキルアニメーションテスト処理
	/// </summary>
	public IEnumerator AnimationTestEnemy( EquipmentData.SkillData skill )
	{
		//===== 送りアニメーション条件を満たしていない場合終了 =====
		if( mResource.Mode.setting.Animation == false )
		{
			// Same early exit as the own preview when the Animation setting is off.
			yield break ;
		}

		//==== タイプに合わせてアニメーションを再生 =====
		if( controller.skillEffect.skillAnimationEnemy[skill.SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay )
		{
			// Unlike the own preview, this does not set skill or isTest on the entry. The
			// skillAnimationEnemy entry for this SID must already hold its skill.
			controller.skillEffect.skillAnimationEnemy[skill.SID].attribution    = controller.skillEffect.skillAnimationEnemy[skill.SID].skill.skill.skill.attribution;
			controller.skillEffect.skillAnimationEnemy[skill.SID].position       = ( skill.EnemyType == mParams.Target.Me ) ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimationEnemy[skill.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimationEnemy[skill.SID].skill.skill.effect.position];
			controller.skillEffect.skillAnimationEnemy[skill.SID].particleTransform.localPosition    = controller.skillEffect.skillAnimationEnemy[skill.SID].position;
			controller.skillEffect.skillAnimationEnemy[skill.SID].startTime  = mResource.Time.time ;
			// endTime is built the same way as in the own preview, from TestTime through
			// mUtil.ms2s.
			controller.skillEffect.skillAnimationEnemy[skill.SID].endTime    = controller.skillEffect.skillAnimationEnemy[skill.SID].startTime + mUtil.ms2s( Setting.Game.SkillEffect.SkillAnimation.TestTime );

			//==== パーティクルの再生 =====
			mUtil.enableHeavy( controller.skillEffect.skillAnimationEnemy[skill.SID].particle );
			yield return null ;
			controller.skillEffect.skillAnimationEnemy[skill.SID].Play();
			controller.skillEffect.skillAnimationEnemy[skill.SID].Started    = true ;
			while( mResource.Time.time < controller.skillEffect.skillAnimationEnemy[skill.SID].endTime )
			{
				yield return null ;
			}

			//==== 演出終了 =====
			controller.skillEffect.skillAnimationEnemy[skill.SID].Started    = false;             //スキルアニメーションテスト中フラグ
			controller.skillEffect.skillAnimationEnemy[skill.SID].Stop();
			yield return null ;
			mUtil.disableHeavy( controller.skillEffect.skillAnimationEnemy[skill.SID].particle );
		}
		//==== 動作演出 =====
		else
		{
			controller.skillEffect.skillAnimationEnemy[skill.SID].attribution    = controller.skillEffect.skillAnimationEnemy[skill.SID].skill.skill.skill.attribution;
			// The start point is picked at random as in the own preview. Only the animation table
			// differs.
			controller.skillEffect.skillAnimationEnemy[skill.SID].position       = ( skill.EnemyType == mParams.Target.Me ) ? controller.skillEffect.MovePositionMe[ mResource.Random.range(0,controller.skillEffect.MovePositionMe.Length)] : controller.skillEffect.MovePositionEnemy[mResource.Random.range( 0 , controller.skillEffect.MovePositionEnemy.Length)];
			controller.skillEffect.skillAnimationEnemy[skill.SID].target         = ( skill.EnemyType == mParams.Target.Me ) ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimationEnemy[skill.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimationEnemy[skill.SID].skill.skill.effect.position];
			controller.skillEffect.skillAnimationEnemy[skill.SID].particleTransform.localPosition    = controller.skillEffect.skillAnimationEnemy[skill.SID].position;

			//==== パーティクルの再生 =====
			mUtil.enableHeavy( controller.skillEffect.skillAnimationEnemy[skill.SID].particle );
			yield return null ;
			// Moves from the random start to the fixed target over TestTime with QUAD_IN.
			controller.skillEffect.skillAnimationEnemy[skill.SID].effect.Play( Setting.Game.SkillEffect.SkillAnimation.TestTime , controller.skillEffect.skillAnimationEnemy[skill.SID].effect.clone.@set( controller.skillEffect.skillAnimationEnemy[skill.SID].position , controller.skillEffect.skillAnimationEnemy[skill.SID].target , mTransform.EASETYPE.QUAD_IN ) , EffectController.TimeResource.Time );
			controller.skillEffect.skillAnimationEnemy[skill.SID].Play();

			//==== 演出終了 =====
			controller.skillEffect.skillAnimationEnemy[skill.SID].Started    = true ;
			// Waits on the move effect tween, ticking it each frame.
			while( controller.skillEffect.skillAnimationEnemy[skill.SID].effect.chk() )
			{
				controller.skillEffect.skillAnimationEnemy[skill.SID].effect.c();
				yield return null ;
			}
			controller.skillEffect.skillAnimationEnemy[skill.SID].Started    = false;             //スキルアニメーションテスト中フラグ
			controller.skillEffect.skillAnimationEnemy[skill.SID].Stop();
			yield return null ;
			// The particle is disabled one frame after Stop, as in the own preview.
			mUtil.disableHeavy( controller.skillEffect.skillAnimationEnemy[skill.SID].particle );
		}
	}

	public IEnumerator destroyProcess()
	{
		// Nothing is cleared when both the own and enemy skill animation tables are empty.
		if( skillAnimation.Count <= 0 && skillAnimationEnemy.Count <= 0 ) yield break ;

		foreach( KeyValuePair<string , ParticleAnimation> data in skillAnimation )
		{
			// The sound entry is named from Skill.Sound, "/" and the skill's sound data, with
			// "Sound_" plus the SID as its name. The particle entry follows the same pattern with
			// Skill.Path and "Effect_" plus the SID.
			mResource.Asset.clearSound( new mDefine( "AudioClip" , Setting.Game.Skill.Sound + "/" + data.Value.skill.skill.sound.data , "Sound_" + data.Value.skill.SID) );
			mResource.Component.clearParticle( new mDefine( "Particle" , Setting.Game.Skill.Path + "/" + data.Value.skill.skill.effect.data , "Effect_" + data.Value.skill.SID ) );
		}

		foreach( KeyValuePair<string , ParticleAnimation> data in skillAnimationEnemy )
		{
			// Enemy skill entries are cleared with the same path and name pattern as the own ones.
			mResource.Asset.clearSound( new mDefine( "AudioClip" , Setting.Game.Skill.Sound + "/" + data.Value.skill.skill.sound.data , "Sound_" + data.Value.skill.SID )  ) ;
			mResource.Component.clearParticle( new mDefine( "Particle" , Setting.Game.Skill.Path + "/" + data.Value.skill.skill.effect.data , "Effect_" + data.Value.skill.SID ) );
		}
		// Every clear call runs before the coroutine's first yield, so a single step does all the
		// work.
		yield break ;
	}

	/// <summary>
	/// Holds references to the parts of a critical-hit display: the base object, title and ×
	/// labels, the damage label, and its CriticalMove effect controller.
	/// </summary>
	public struct CriticalAnimation
	{
		public	GameObject				obj;							//クリティカルベース
		public	Transform				transform;							//クリティカルベース
		public	UILabel					title;						//文字列
		public	UILabel					x;						//×
		public	UILabel					label;						//ダメージ
		public	EffectController<CriticalMove>				effect;							//演出

		public CriticalAnimation(GameObject obj  , UILabel title , UILabel x , UILabel label , EffectController<CriticalMove> effect )
		{
			this.obj 	= obj						                ;
			// The transform is cached from obj at construction, so obj must not be null when the
			// struct is built.
			this.transform	= obj.transform			        ;
			this.title  = title                     ;
			this.x      = x                         ;
			this.label  = label                     ;
			this.effect = effect                    ;
		}
	}

	private	void	OnDestroy()
	{
		// The outer loop runs once, with p == 0 only.
		for(int p = 0 ; p <= 0 ; p ++ )
			for(int i = 0 ; i < Setting.Game.SkillEffect.ClickAnimation.Count ; i ++ )
			{
				// Clears one particle entry per click index, named Name plus the index. With Count
				// 3 the entries Name0, Name1 and Name2 are cleared.
				mResource.Component.clearParticle( new mDefine("Particle" , Setting.Game.SkillEffect.ClickAnimation.Path + Setting.Game.SkillEffect.ClickAnimation.Name , Setting.Game.SkillEffect.ClickAnimation.Name + i ) );
			}
	}
}
