/*
 * Resolves one activation of the skill registered as "ATK" (damage or cure) for either side and
 * for the main character or an indexed party member, then applies it to the score. updateProcess
 * either copies a result already stored in fullScore.mdata[...].net[networkNum], when
 * network.isCalc is false for that character and note, or rolls one locally and, on a network
 * game, sends it with SendDamageSkill or SendDamageComboSkill. The result is kept in the skill's
 * isReflect, damage and damageType fields. damageProcess later reads damage and damageType back
 * and passes a signed amount to controller.score, then starts the damage effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static mParams;

/// <summary>
/// Stateless apart from the controller and parent set in Initialize; each call works on the
/// EquipmentData.SkillData passed in, so the per-activation result lives on that object, not on
/// this handler.
/// </summary>
public class ATK : SKILL {

	/// <summary>
	/// Builds one handler, gives it the game controller and parent transform, and registers it so
	/// callers can look it up by the key "ATK".
	/// </summary>
	public static void Initialize(Dictionary<string, SKILL> dict, Transform transform, GameController controller) {
		ATK skill = new ATK();
		skill.controller = controller;
		skill.parent = transform;
		// Dictionary.Add throws ArgumentException when "ATK" is already present, so Initialize can
		// run only once per dictionary.
		dict.Add("ATK", skill);
	}

	/// <summary>
	/// n indexes the character's score.mdata list. k &lt; 0 means the main me or enemy, otherwise
	/// mes[k] or enemies[k]. me picks the side, and isSpecial with specialNum switches from the
	/// skill table to the combo table.
	/// </summary>
	public override void updateProcess(EquipmentData.SkillData skill, int n, int k, Target me, bool isSpecial, int specialNum){
		
		// The Me and Enemy halves below have the same structure. They differ only in which
		// character list, score record (data.me or data.enemy) and Target value they use, and in
		// the order of the status-effect arguments.
		if (me == Target.Me) {
			// isCalc false means this client does not roll the result itself. It copies the one
			// stored under this note's itemFullNum and the character's networkNum, indexed by
			// skill.additionalPoint.
			if (!mResource.Game.network.isCalc(((k < 0) ? mResource.Game.me.ID : mResource.Game.mes[k].ID), n, false)) {
				// The combo path fills only the three skill fields and leaves the note's scoreData
				// untouched, as the locally rolled combo path further down also does.
				if (isSpecial) {
					if(k < 0){
						skill.isReflect = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].isReflect;
						skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].damage;
						skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
					}else{
						skill.isReflect = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].isReflect;
						skill.damage = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
						skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
					}
				}else{
					if(k < 0){
						// The normal path also writes the note's scoreData (side, Atk type,
						// damageType and point), so the score record matches what the skill now
						// holds without re-running the classification below.
						skill.isReflect = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].isReflect;
						mResource.Game.me.score.mdata[n].data.me.scoreData.me = Target.Me;
						mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Atk;
						mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].skillDamageType;
						skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].skillDamageType;
						skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].damage;
						mResource.Game.me.score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].damage;
					}else{
						skill.isReflect = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].isReflect;
						mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = Target.Me;
						mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Atk;
						mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].skillDamageType;
						skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].skillDamageType;
						skill.damage = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].damage;
						mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].damage;
					}
				}
				
			} else {
				// This is the only place that rolls with mResource.Random. Cure skills read the
				// Attribution.Perf parameter instead of the skill's own attribution. The stat
				// owner is chosen by skill.MyType, while the combo always comes from the main me
				// or enemy entry, whatever k is.
				float dmg = GameScoreModule.calcDamage(mResource.Random, skill.MyType == Target.Me ? (k < 0 ?mResource.Game.me : mResource.Game.mes[k]).getParam(skill.skill.skill.type == FixedSetting.Skill.Type.Cure ? Attribution.Perf : skill.skill.skill.attribution) : (k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).getParam(skill.skill.skill.type == FixedSetting.Skill.Type.Cure ? Attribution.Perf : skill.skill.skill.attribution),
				                      GameScoreModule.calcComboDamage(skill.MyType == Target.Me ? mResource.Game.me.combo : mResource.Game.enemy.combo), 1.0f, SKILL.AdjustAttack(skill.skill.skill.power), 1.0f, skill.skill.skill.cap);
				// The critical multiplier applies only to normal skills. For example, a rolled 50
				// on a Crytical note with damageAdjust 1.5 becomes 75 before the cure or
				// status-effect step.
				if(!isSpecial){
					MusicScoreData.Data.Me meData = (k < 0 ?	mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me);
					if(meData.scoreData.fantastic == GameData.FantasticEffect.Crytical){
						dmg *= (k < 0 ?	mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust;
					}
				}

				// A cure turns the value negative and skips GetStatusEffectDamage. Any other skill
				// is adjusted by the status and ability effects, passed with the Me side's effects
				// first.
				if (skill.skill.skill.type == FixedSetting.Skill.Type.Cure) {
					dmg = -dmg;
				}else{
					dmg = GameStatusEffectModule.GetStatusEffectDamage(mResource.Game.me.statusEffect, mResource.Game.enemy.statusEffect, mResource.Game.me.abilityEffect, mResource.Game.enemy.abilityEffect, dmg, skill.skill.skill.attribution);
				}
				
				// The checks below run in sequence and each may overwrite the previous one, so the
				// last matching case decides the stored point and type.
				if(!isSpecial){
					if (k < 0) {
						mResource.Game.me.score.mdata[n].data.me.scoreData.me = Target.Me;
						mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Atk;
						mResource.Game.me.score.mdata[n].data.me.scoreData.point = dmg;
						mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Skill;
						skill.damage = dmg;
						skill.damageType = GameScoreEffect.DamageEffectType.Skill;
						// A zero result is recorded as a miss in both the score record and the
						// skill.
						if(dmg == 0){
							mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
            	skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
						}
						// A negative result is stored as a positive point. The score record gets
						// SkillCure while the skill gets Cure, and damageProcess treats both as
						// healing.
						if(dmg < 0){
							mResource.Game.me.score.mdata[n].data.me.scoreData.point = -dmg;
							mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillCure;
							skill.damage = -dmg;
							skill.damageType = GameScoreEffect.DamageEffectType.Cure;
						}
						// For a cure skill this overrides the branch above. Example: a roll of 40
						// becomes -40 and first gives point 40, type Cure, and is then replaced by
						// 40 * SkillCureAdjust with SkillActiveCure. A cure that rolls 0 ends as
						// SkillActiveCure with 0 points, not SkillMiss.
						if (skill.skill.skill.type == FixedSetting.Skill.Type.Cure) {
							mResource.Game.me.score.mdata[n].data.me.scoreData.point = -dmg * Setting.Game.SkillCureAdjust;
							skill.damage = -dmg * Setting.Game.SkillCureAdjust;
							skill.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
							mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
						}
					} else {
						mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = Target.Me;
						mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Atk;
						mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = dmg;
						mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Skill;
						skill.damage = dmg;
						skill.damageType = GameScoreEffect.DamageEffectType.Skill;
						if(dmg == 0){
							mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
            	skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
						}
						if(dmg < 0){
							mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = -dmg;
							mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillCure;
							skill.damage = -dmg;
							skill.damageType = GameScoreEffect.DamageEffectType.Cure;
						}
						if (skill.skill.skill.type == FixedSetting.Skill.Type.Cure) {
							mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = -dmg * Setting.Game.SkillCureAdjust;
							skill.damage = -dmg * Setting.Game.SkillCureAdjust;
							skill.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
							mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
						}
					}
				}else{
					// Combo activations update only the skill, not the note's score record. Here a
					// negative non-cure result is typed SkillCure on the skill, whereas the normal
					// path above uses Cure.
					skill.damage = dmg;
					skill.damageType = GameScoreEffect.DamageEffectType.Skill;
					if(dmg == 0){
		      	skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
					}
					if(dmg < 0){
						skill.damage = -dmg;
						skill.damageType = GameScoreEffect.DamageEffectType.SkillCure;
					}
					if (skill.skill.skill.type == FixedSetting.Skill.Type.Cure) {
						skill.damage = -dmg * Setting.Game.SkillCureAdjust;
						skill.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
					}
				}

				// The return value is discarded here. damageProcess calls the same method again
				// and passes its result to setLife or setDamageStats.
				GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, skill.EnemyType, mResource.Game.me.statusEffect, mResource.Game.enemy.statusEffect, mResource.Game.me.abilityEffect, mResource.Game.enemy.abilityEffect, skill.skill.skill.attribution);

				// Only the side that rolled the value sends it. The fields sent (isReflect,
				// damage, damageType) are the same ones the copying branch reads from fullScore.
				if(mResource.Game.network.isNetwork){
					if (isSpecial) {
						// isSend is checked per character ID and note index, so a rolled result
						// may still stay local.
						if(mResource.Game.network.isSend(((k < 0) ? mResource.Game.me.ID : mResource.Game.mes[k].ID), n)){
							// k is sent as is, including a negative value for the main character,
							// together with the note's paralysis and seal flags.
							mResource.NetworkController.SendDamageComboSkill(
								(k < 0) ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum,
								(k < 0) ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum,
								k,
								mParams.Target.Me,
								specialNum,
								skill.additionalPoint,
								skill.ID,
								(k < 0) ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution,
								skill.SID,
								skill.isReflect,
								skill.damage,
								skill.isSuccess,
								skill.damageType,
								(k < 0) ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis,
								(k < 0) ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
						}
					}else{
						// The normal-skill message carries the note's skillRunner and damageAdjust
						// instead of specialNum.
						if(mResource.Game.network.isSend(((k < 0) ? mResource.Game.me.ID : mResource.Game.mes[k].ID), n)){
							mResource.NetworkController.SendDamageSkill(
								(k < 0) ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum,
								(k < 0) ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum,
								k,
								mParams.Target.Me,
								(k < 0) ? mResource.Game.me.score.mdata[n].data.me.skillRunner : mResource.Game.mes[k].score.mdata[n].data.me.skillRunner,
								(k < 0) ? mResource.Game.me.score.mdata[n].data.me.damageAdjust : mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust,
								skill.additionalPoint,
								skill.ID,
								(k < 0) ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution,
								skill.SID,
								skill.isReflect,
								skill.damage,
								skill.isSuccess,
								skill.damageType,
								(k < 0) ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis,
								(k < 0) ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
						}
					}
				}
			}

		} else {
			// Enemy-side mirror of the block above, keyed by the enemy or enemies[k] ID.
			if (!mResource.Game.network.isCalc(((k < 0) ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID), n, false)) {
				if (isSpecial) {
					if(k < 0){
						skill.isReflect = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].isReflect;
						skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].damage;
						skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
					}else{
						skill.isReflect = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].isReflect;
						skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
						skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
					}
				}else{
					if(k < 0){
						skill.isReflect = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].isReflect;
						// The enemy path writes data.enemy of the note and marks it Target.Enemy.
						// Otherwise the copied fields match the Me side.
						mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = Target.Enemy;
						mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
						mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
						skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
						skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
						mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
					}else{
						skill.isReflect = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].isReflect;
						mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = Target.Enemy;
						mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
						mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].skillDamageType;
						skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].skillDamageType;
						skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].damage;
						mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].damage;
					}
				}
				
			} else {
				// The same roll as the Me side, written out again, so any change to the formula or
				// its arguments has to be made in both places.
				float dmg = GameScoreModule.calcDamage(mResource.Random, skill.MyType == Target.Me ? (k < 0 ?mResource.Game.me : mResource.Game.mes[k]).getParam(skill.skill.skill.type == FixedSetting.Skill.Type.Cure ? Attribution.Perf : skill.skill.skill.attribution) : (k < 0 ? mResource.Game.enemy : mResource.Game.enemies[k]).getParam(skill.skill.skill.type == FixedSetting.Skill.Type.Cure ? Attribution.Perf : skill.skill.skill.attribution),
				                      GameScoreModule.calcComboDamage(skill.MyType == Target.Me ? mResource.Game.me.combo : mResource.Game.enemy.combo), 1.0f, SKILL.AdjustAttack(skill.skill.skill.power), 1.0f, skill.skill.skill.cap);

				if(!isSpecial){
					// As on the Me side, only normal skills on a Crytical note get the note's
					// damageAdjust multiplier.
					MusicScoreData.Data.Enemy enemy = (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy);
					if(enemy.scoreData.fantastic == GameData.FantasticEffect.Crytical){
						dmg *= (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust;
					}
				}

				if (skill.skill.skill.type == FixedSetting.Skill.Type.Cure) {
					dmg = -dmg;
				}else{
					// The arguments are swapped relative to the Me side: the enemy's status and
					// ability effects come first and the me effects second.
					dmg = GameStatusEffectModule.GetStatusEffectDamage(mResource.Game.enemy.statusEffect, mResource.Game.me.statusEffect, mResource.Game.enemy.abilityEffect, mResource.Game.me.abilityEffect, dmg, skill.skill.skill.attribution);
				}

				// The same overwrite sequence as the Me side. The only difference is that the miss
				// case sets the skill's type before the record's, which does not change the
				// outcome.
				if(!isSpecial){
					if (k < 0) {
						mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = Target.Enemy;
						mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
						mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = dmg;
						mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Skill;
						skill.damage = dmg;
						skill.damageType = GameScoreEffect.DamageEffectType.Skill;
						if(dmg == 0){
							skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
	          	mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
						}
						if(dmg < 0){
							mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = -dmg;
							mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillCure;
							skill.damage = -dmg;
							skill.damageType = GameScoreEffect.DamageEffectType.Cure;
						}
						// Cure override for the enemy side. Example: a roll of 40 stores 40 *
						// SkillCureAdjust with SkillActiveCure in both the record and the skill.
						if (skill.skill.skill.type == FixedSetting.Skill.Type.Cure) {
							mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = -dmg * Setting.Game.SkillCureAdjust;
							skill.damage = -dmg * Setting.Game.SkillCureAdjust;
							skill.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
							mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
						}
					} else {
						mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = Target.Enemy;
						mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
						mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = dmg;
						mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Skill;
						skill.damage = dmg;
						skill.damageType = GameScoreEffect.DamageEffectType.Skill;
						if(dmg == 0){
							skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
	          	mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
						}
						if(dmg < 0){
							mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = -dmg;
							mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillCure;
							skill.damage = -dmg;
							skill.damageType = GameScoreEffect.DamageEffectType.Cure;
						}
						if (skill.skill.skill.type == FixedSetting.Skill.Type.Cure) {
							mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = -dmg * Setting.Game.SkillCureAdjust;
							skill.damage = -dmg * Setting.Game.SkillCureAdjust;
							skill.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
							mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
						}
					}
				}else{
					// Enemy combo results are stored only on the skill, with the same miss,
					// negative and cure rules as the Me combo path.
					skill.damage = dmg;
					skill.damageType = GameScoreEffect.DamageEffectType.Skill;
					if(dmg == 0){
		      	skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
					}
					if(dmg < 0){
						skill.damage = -dmg;
						skill.damageType = GameScoreEffect.DamageEffectType.SkillCure;
					}
					if (skill.skill.skill.type == FixedSetting.Skill.Type.Cure) {
						skill.damage = -dmg * Setting.Game.SkillCureAdjust;
						skill.damageType = GameScoreEffect.DamageEffectType.SkillActiveCure;
					}
				}

				// Called with the enemy's effects first. The result is again unused here.
				GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, skill.EnemyType, mResource.Game.enemy.statusEffect, mResource.Game.me.statusEffect, mResource.Game.enemy.abilityEffect, mResource.Game.me.abilityEffect, skill.skill.skill.attribution);

				if(mResource.Game.network.isNetwork){
					if (isSpecial) {
						if(mResource.Game.network.isSend(((k < 0) ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID), n)){
							// Sent with Target.Enemy so the message names the enemy side.
							mResource.NetworkController.SendDamageComboSkill(
								(k < 0) ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum,
								k,
								mParams.Target.Enemy,
								specialNum,
								skill.additionalPoint,
								skill.ID,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution,
								skill.SID,
								skill.isReflect,
								skill.damage,
								skill.isSuccess,
								skill.damageType,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
						}
					}else{
						if(mResource.Game.network.isSend(((k < 0) ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID), n)){
							// Enemy normal-skill message, carrying the enemy note's skillRunner
							// and damageAdjust.
							mResource.NetworkController.SendDamageSkill(
								(k < 0) ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum,
								k,
								mParams.Target.Enemy,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner : mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust : mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust,
								skill.additionalPoint,
								skill.ID,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution,
								skill.SID,
								skill.isReflect,
								skill.damage,
								skill.isSuccess,
								skill.damageType,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis,
								(k < 0) ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the result that updateProcess left in skill.damage and skill.damageType. Cure,
	/// SkillCure and SkillActiveCure types are passed as negative amounts, so 60 with
	/// SkillActiveCure reaches the score as -60, while a Skill or SkillMiss amount passes
	/// unchanged.
	/// </summary>
	public override void damageProcess(EquipmentData.SkillData skill, int n, int k, Target me, bool isSpecial, int specialNum){
		if (me == Target.Me) {
			if (!mResource.Game.network.isCalc(((k < 0) ? mResource.Game.me.ID : mResource.Game.mes[k].ID), n, false)) {
				// For a copied result, the master in a non-automatic game changes life through
				// setLife. Every other client passes the amount to setDamageStats.
				if(mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None){
					// The reflect-target change is evaluated again here with the Me side's effects
					// first, and its result goes to setLife together with skill.EnemyType.
					controller.score.setLife(GameScoreModule.Type.Atk, skill.damageType == GameScoreEffect.DamageEffectType.Cure || skill.damageType == GameScoreEffect.DamageEffectType.SkillCure || skill.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure ? -skill.damage : skill.damage, n, k, GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, skill.EnemyType, mResource.Game.me.statusEffect, mResource.Game.enemy.statusEffect, mResource.Game.me.abilityEffect, mResource.Game.enemy.abilityEffect, skill.skill.skill.attribution), skill.EnemyType, false);
				}else{
					controller.score.setDamageStats(GameScoreModule.Type.Atk, skill.damageType == GameScoreEffect.DamageEffectType.Cure || skill.damageType == GameScoreEffect.DamageEffectType.SkillCure || skill.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure ? -skill.damage : skill.damage, n, k, GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, skill.EnemyType, mResource.Game.me.statusEffect, mResource.Game.enemy.statusEffect, mResource.Game.me.abilityEffect, mResource.Game.enemy.abilityEffect, skill.skill.skill.attribution), skill.EnemyType);
				}
			} else {
				// A locally rolled result is always applied to life, whatever the master or
				// automatic settings are.
				controller.score.setLife(GameScoreModule.Type.Atk, skill.damageType == GameScoreEffect.DamageEffectType.Cure || skill.damageType == GameScoreEffect.DamageEffectType.SkillCure || skill.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure ? -skill.damage : skill.damage, n, k, GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, skill.EnemyType, mResource.Game.me.statusEffect, mResource.Game.enemy.statusEffect, mResource.Game.me.abilityEffect, mResource.Game.enemy.abilityEffect, skill.skill.skill.attribution), skill.EnemyType, false);
			}
			// The damage effect starts on every Me-side path, after the score has been updated.
			controller.scoreEffect.damageEffectProcess(n, k, me, isSpecial);
		} else {
			// Enemy-side mirror, using the enemy or enemies[k] ID for isCalc and the enemy's
			// effects first.
			if (!mResource.Game.network.isCalc(((k < 0) ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID), n, false)) {
				if(mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None){
					controller.score.setLife(GameScoreModule.Type.Atk, skill.damageType == GameScoreEffect.DamageEffectType.Cure || skill.damageType == GameScoreEffect.DamageEffectType.SkillCure || skill.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure ? -skill.damage : skill.damage, n, k, GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, skill.EnemyType, mResource.Game.enemy.statusEffect, mResource.Game.me.statusEffect, mResource.Game.enemy.abilityEffect, mResource.Game.me.abilityEffect, skill.skill.skill.attribution), skill.EnemyType, false);
				}else{
					// Non-master or automatic clients only record the enemy-side amount through
					// setDamageStats.
					controller.score.setDamageStats(GameScoreModule.Type.Atk, skill.damageType == GameScoreEffect.DamageEffectType.Cure || skill.damageType == GameScoreEffect.DamageEffectType.SkillCure || skill.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure ? -skill.damage : skill.damage, n, k, GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, skill.EnemyType, mResource.Game.enemy.statusEffect, mResource.Game.me.statusEffect, mResource.Game.enemy.abilityEffect, mResource.Game.me.abilityEffect, skill.skill.skill.attribution), skill.EnemyType);
				}
			} else {
				// A locally rolled enemy-side result always goes to setLife.
				controller.score.setLife(GameScoreModule.Type.Atk, skill.damageType == GameScoreEffect.DamageEffectType.Cure || skill.damageType == GameScoreEffect.DamageEffectType.SkillCure || skill.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure ? -skill.damage : skill.damage, n, k, GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, skill.EnemyType, mResource.Game.enemy.statusEffect, mResource.Game.me.statusEffect, mResource.Game.enemy.abilityEffect, mResource.Game.me.abilityEffect, skill.skill.skill.attribution), skill.EnemyType, false);
			}
			// The damage effect starts on every Enemy-side path, once the score call has returned.
			controller.scoreEffect.damageEffectProcess(n, k, me, isSpecial);
		}
	}

}
