/*
 * Works out and applies the result of one status-effect skill use, split into two passes over the
 * same skill record. updateProcess decides the outcome (isSuccess, damage, damageType). It either
 * rolls the outcome locally or, when the network layer reports that this actor's result is not
 * computed here, copies it from the shared fullScore table. It then records the outcome in the
 * actor's scoreData at index n and, after a local roll in a networked game, sends it.
 * damageProcess later reads skill.isSuccess and places the condition through
 * controller.score.setCondition before running the score effect step. Both passes branch the same
 * way: acting side after reflection, debuff or other condition, copied or locally rolled, special
 * combo or regular use, and single actor (k below zero) or indexed actor.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Declares no fields of its own. Each call works on the SkillData it is given plus the global game
/// state reached through mResource.Game, and uses the controller set by Initialize.
/// </summary>
public class ST : SKILL
{
    /// <summary>
    /// Leaves controller and parent unset. damageProcess dereferences controller, so a usable
    /// instance comes from Initialize rather than from this constructor alone.
    /// </summary>
    public ST() { }
    /// <summary>
    /// Builds a single ST, wires it to the given controller and transform, and registers it under
    /// the key "ST". Dictionary.Add throws ArgumentException when the key already exists, so a
    /// second call on the same dictionary fails instead of replacing the entry.
    /// </summary>
    public static void Initialize(Dictionary<string, SKILL> dict, Transform transform, GameController controller)
    {
        ST skill = new ST();
        skill.controller = controller;
        skill.parent = transform;
        dict.Add("ST", skill);
    }
    /// <summary>
    /// Fills skill.isSuccess, skill.damage and skill.damageType for one use. n indexes the actor's
    /// score.mdata, k picks the actor (negative means the single me or enemy, otherwise mes[k] or
    /// enemies[k]), isSpecial selects the combo path and specialNum its combo index. damageProcess
    /// acts on the isSuccess left here, so this pass must run first for the same use.
    /// </summary>
    public override void updateProcess(EquipmentData.SkillData skill, int n, int k, mParams.Target me, bool isSpecial, int specialNum)
    {
        // Reflection may swap the side before any branching. Every later lookup, record and send
        // follows the swapped side. The Target.Me or Target.Enemy written to scoreData and passed
        // to the send calls is a constant of the branch, not the original argument.
        me = GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, me);
        // Me branch: the actor is me when k is negative, otherwise mes[k]. Debuffs from this side
        // are checked against the enemy, and buffs against me.
        if (me == mParams.Target.Me)
        {
            // A condition takes the debuff path only if it is listed in the DeBuff entry of
            // StatusEffectArea. Any other condition, including one missing from every set, falls
            // to the buff path in the else branch.
            if (mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(skill.skill.skill.condition))
            {
                // When isCalc is false, this actor's result for entry n is not rolled on this
                // machine. The outcome is then copied from fullScore, indexed by the entry's
                // itemFullNum and the actor's networkNum, the same values the send calls below
                // carry.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, false))
                {
                    // Special uses read combo[specialNum][additionalPoint] and fill only the skill
                    // record. scoreData is left as it was on this path.
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // itemFullNum of entry n picks the fullScore row and networkNum picks
                            // this actor's slot in it. additionalPoint must be a valid index into
                            // that combo array.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                        else
                        {
                            // Same copy for mes[k]. k must index an existing element of mes, and
                            // its entry n must exist in score.mdata.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                    }
                    else
                    {
                        // Regular uses read skill[additionalPoint] and also mirror the outcome
                        // into the actor's scoreData: side, Condition type, damage type and a
                        // point equal to the copied damage.
                        if (k < 0)
                        {
                            // isSuccess comes from the table as well, so damageProcess later acts
                            // on the remote decision rather than on a local roll.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].skillDamageType;
                            // The skill record and scoreData receive the same damage type from the
                            // same table cell, so the two stay in agreement.
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].damage;
                            // point takes the copied damage value, so a copied entry can carry a
                            // nonzero point even though a locally rolled condition always records
                            // 0.
                            mResource.Game.me.score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].damage;
                        }
                        else
                        {
                            // Regular copy for mes[k]; same fields and same table cell layout as
                            // for the single actor.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].skillDamageType;
                            // Damage type and damage are copied into the skill record in the same
                            // order as for the single actor.
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].damage;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].damage;
                        }
                    }
                }
                else
                {
                    // Local roll. crytical scales the success chance and stays at 1 unless this
                    // entry's scoreData.fantastic is Crytical.
                    float crytical = 1;
                    // me2 serves only the fantastic test; the multiplier itself is read again from
                    // the same entry just below.
                    MusicScoreData.Data.Me me2 = k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me;
                    if (me2.scoreData.fantastic == GameData.FantasticEffect.Crytical)
                    {
                        // The entry's damageAdjust becomes the multiplier. For example, a
                        // damageAdjust of 1.5 turns a success of 40 into 60 in the test below.
                        crytical = (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust;
                    }
                    // Success needs both parts: checkEffect on the enemy's current status and
                    // ability effects, and a roll through calcSuccess. The chance is success times
                    // crytical, truncated to int, passed twice to upAbilityPercent together with
                    // the enemy's resistance from statusEffectRegist.chk. Example: success 30 with
                    // crytical 1.25 gives 37.5, truncated to 37. Because && short-circuits,
                    // upAbilityPercent, chk and calcSuccess are not evaluated when checkEffect
                    // fails.
                    if (mParams.checkEffect(skill.skill.skill.condition, mResource.Game.enemy.statusEffect, mResource.Game.enemy.abilityEffect) && GameScoreModule.calcSuccess(mResource.Random, mParams.upAbilityPercent((int)(skill.skill.skill.success * crytical), (int)(skill.skill.skill.success * crytical), mResource.Game.enemy.statusEffectRegist.chk(mResource.Game.enemy, skill.skill.skill.condition))))
                    {
                        // On a hit, a regular use records a zero-point Condition entry typed
                        // DeBuff, and a special use sets only the skill record.
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                                mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                                // point is 0 because a condition hit carries no damage amount,
                                // unlike a copied entry.
                                mResource.Game.me.score.mdata[n].data.me.scoreData.point = 0;
                                mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                                skill.isSuccess = true;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                            }
                            else
                            {
                                // Same hit record for mes[k]; the side stays Target.Me because the
                                // recording actor is on the Me side, not the debuffed enemy.
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = 0;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                                skill.isSuccess = true;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                            }
                        }
                        else
                        {
                            // Special hit: scoreData is not touched, matching the special copy
                            // path above.
                            skill.isSuccess = true;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                        }
                    }
                    else
                    {
                        // Reached when checkEffect rejects the condition or the roll fails. The
                        // layout matches a hit, but the entry is typed SkillMiss and isSuccess is
                        // false.
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                                mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.me.score.mdata[n].data.me.scoreData.point = 0;
                                mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                                // isSuccess false here makes damageProcess skip setCondition for
                                // this use.
                                skill.isSuccess = false;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                            }
                            else
                            {
                                // Miss record for mes[k], with the same fields as for the single
                                // actor.
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = 0;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                                skill.isSuccess = false;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                            }
                        }
                        else
                        {
                            // Special miss: only the skill record changes.
                            skill.isSuccess = false;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                        }
                    }
                    // Only a locally rolled outcome is sent, and only in a networked game when
                    // isSend approves this actor's ID for entry n. The copy path earlier in this
                    // method never sends.
                    if (mResource.Game.network.isNetwork)
                    {
                        if (isSpecial)
                        {
                            // Special uses go out through the combo message, with specialNum and
                            // additionalPoint matching the combo indices the copy path reads.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                            {
                                // k is passed unchanged, so a negative k is sent for the single
                                // actor. The message carries the final isSuccess, damage and
                                // damageType of the skill record, plus the entry's attribution,
                                // paralysis and seal.
                                mResource.NetworkController.SendDamageComboSkill(k < 0 ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum, k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, specialNum, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis, k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
                            }
                        }
                        else
                        {
                            // Regular uses send the non-combo message when isSend approves.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                            {
                                // Unlike the combo message, this one carries the entry's
                                // skillRunner and damageAdjust in place of specialNum, with the
                                // same skill fields afterwards.
                                mResource.NetworkController.SendDamageSkill(k < 0 ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum, k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, k < 0 ? mResource.Game.me.score.mdata[n].data.me.skillRunner : mResource.Game.mes[k].score.mdata[n].data.me.skillRunner, k < 0 ? mResource.Game.me.score.mdata[n].data.me.damageAdjust : mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis, k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
                            }
                        }
                    }
                }
            }
            else
            {
                // The buff copy path reads exactly the same fullScore cells as the debuff copy
                // path. The condition kind changes nothing about what is copied.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Special buff copy: skill record only, from
                            // combo[specialNum][additionalPoint].
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                        else
                        {
                            // Special buff copy for mes[k].
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // Regular buff copy: the outcome also goes into scoreData, with point
                            // set to the copied damage.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].damage;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].damage;
                        }
                        else
                        {
                            // Regular buff copy for mes[k].
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].damage;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[skill.additionalPoint].damage;

                        }
                    }
                }
                else
                {
                    // The buff path has no random roll. The record starts as a miss and turns into
                    // a success only if checkEffect accepts the condition.
                    skill.isSuccess = false;
                    skill.damage = 0;
                    skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                    // Buffs land on the acting side, so me's own status and ability effects are
                    // checked here, where the debuff path checks the enemy.
                    if (mParams.checkEffect(skill.skill.skill.condition, mResource.Game.me.statusEffect, mResource.Game.me.abilityEffect))
                    {
                        // When checkEffect rejects the buff, the skill keeps the miss values set
                        // above, and scoreData is not written here. Those values are what get
                        // sent below.
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                // Accepted buff: a zero-point Condition entry typed Buff, mirrored
                                // into the skill record.
                                mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                                mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.me.score.mdata[n].data.me.scoreData.point = 0;
                                mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Buff;
                                skill.isSuccess = true;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                            }
                            else
                            {
                                // Accepted buff for mes[k], with the same fields.
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = 0;
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Buff;
                                skill.isSuccess = true;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                            }
                        }
                        else
                        {
                            // Special buffs set only the skill record, ending with isSuccess true,
                            // damage 0 and type Buff.
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                            skill.isSuccess = true;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                        }
                    }
                    // The buff result is sent even when checkEffect rejected it, using the miss
                    // values set before the check.
                    if (mResource.Game.network.isNetwork)
                    {
                        // Sending follows the same rules as on the debuff path: networked game,
                        // approved by isSend, local result only.
                        if (isSpecial)
                        {
                            // Combo message for a special buff, carrying Target.Me as the side.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                            {
                                mResource.NetworkController.SendDamageComboSkill(k < 0 ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum, k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, specialNum, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis, k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
                            }
                        }
                        else
                        {
                            // Regular buff message, with skillRunner and damageAdjust from entry
                            // n.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                            {
                                mResource.NetworkController.SendDamageSkill(k < 0 ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum, k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, k < 0 ? mResource.Game.me.score.mdata[n].data.me.skillRunner : mResource.Game.mes[k].score.mdata[n].data.me.skillRunner, k < 0 ? mResource.Game.me.score.mdata[n].data.me.damageAdjust : mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis, k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Enemy branch mirrors the Me branch, with enemy (k negative) or enemies[k] as the
            // actor. Debuffs are checked against me and buffs against the enemy.
            if (mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(skill.skill.skill.condition))
            {
                // isCalc is asked with the enemy actor's ID. If it is false, the outcome is copied
                // from fullScore by the enemy's itemFullNum and networkNum.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Special enemy copy: combo[specialNum][additionalPoint] into the
                            // skill record only.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                        else
                        {
                            // Special enemy copy for enemies[k]; k must index an existing element
                            // of enemies.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // Regular enemy copy writes under data.enemy with side Target.Enemy,
                            // and point takes the copied damage.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
                        }
                        else
                        {
                            // Regular enemy copy for enemies[k].
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].damage;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].damage;
                        }
                    }
                }
                else
                {
                    // Local debuff roll for the enemy side. crytical follows the same rule, read
                    // from the enemy entry's fantastic and damageAdjust.
                    float crytical = 1;
                    MusicScoreData.Data.Enemy enemy = k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy;
                    if (enemy.scoreData.fantastic == GameData.FantasticEffect.Crytical)
                    {
                        // Example: a damageAdjust of 2 doubles the success value before
                        // truncation, so 25 becomes 50.
                        crytical = (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust;
                    }
                    // Here the debuff target is me, so checkEffect and statusEffectRegist.chk look
                    // at me's effects and resistance. With crytical 1, a success of 50 reaches
                    // upAbilityPercent unchanged. As above, no roll happens when checkEffect
                    // fails.
                    if (mParams.checkEffect(skill.skill.skill.condition, mResource.Game.me.statusEffect, mResource.Game.me.abilityEffect) && GameScoreModule.calcSuccess(mResource.Random, mParams.upAbilityPercent((int)(skill.skill.skill.success * crytical), (int)(skill.skill.skill.success * crytical), mResource.Game.me.statusEffectRegist.chk(mResource.Game.me, skill.skill.skill.condition))))
                    {
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                // Enemy hit: a zero-point Condition entry typed DeBuff under
                                // data.enemy, with side Target.Enemy.
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = 0;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                                skill.isSuccess = true;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                            }
                            else
                            {
                                // Enemy hit for enemies[k], with the same fields.
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = 0;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                                skill.isSuccess = true;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                            }
                        }
                        else
                        {
                            // Special enemy hit: skill record only.
                            skill.isSuccess = true;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                        }
                    }
                    else
                    {
                        // Enemy miss: same layout as the hit but typed SkillMiss, with isSuccess
                        // false.
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = 0;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                                skill.isSuccess = false;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                            }
                            else
                            {
                                // Enemy miss for enemies[k].
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = 0;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                                skill.isSuccess = false;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                            }
                        }
                        else
                        {
                            // Special enemy miss: skill record only.
                            skill.isSuccess = false;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                        }
                    }
                    // Enemy results are sent under the same conditions as on the Me side, with
                    // Target.Enemy as the side.
                    if (mResource.Game.network.isNetwork)
                    {
                        if (isSpecial)
                        {
                            // isSend is asked with the enemy actor's ID and entry n.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                            {
                                // The combo message for the enemy side carries the enemy entry's
                                // attribution, paralysis and seal.
                                mResource.NetworkController.SendDamageComboSkill(k < 0 ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum, k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, specialNum, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
                            }
                        }
                        else
                        {
                            // Regular enemy results use the non-combo message.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                            {
                                // skillRunner and damageAdjust come from the enemy entry, and the
                                // outcome from the skill record.
                                mResource.NetworkController.SendDamageSkill(k < 0 ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum, k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner : mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust : mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
                            }
                        }
                    }
                }
            }
            else
            {
                // Enemy buff copy path: identical cells to the enemy debuff copy path.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Special enemy buff copy: skill record only.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                        else
                        {
                            // Special enemy buff copy for enemies[k].
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // Regular enemy buff copy, with point set to the copied damage.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
                        }
                        else
                        {
                            // Regular enemy buff copy for enemies[k].
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].damage;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].damage;
                        }
                    }
                }
                else
                {
                    // No roll for enemy buffs. The miss values stand, and are what gets sent,
                    // unless the check below accepts the condition.
                    skill.isSuccess = false;
                    skill.damage = 0;
                    skill.damageType = GameScoreEffect.DamageEffectType.SkillMiss;
                    // Enemy buffs land on the enemy, so the enemy's own status and ability effects
                    // are checked.
                    if (mParams.checkEffect(skill.skill.skill.condition, mResource.Game.enemy.statusEffect, mResource.Game.enemy.abilityEffect))
                    {
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                // Accepted enemy buff: a zero-point Condition entry typed Buff
                                // under data.enemy.
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = 0;
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Buff;
                                skill.isSuccess = true;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                            }
                            else
                            {
                                // Accepted enemy buff for enemies[k].
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Condition;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = 0;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Buff;
                                skill.isSuccess = true;
                                skill.damage = 0;
                                skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                            }
                        }
                        else
                        {
                            // Special enemy buff: skill record only.
                            skill.isSuccess = true;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                        }
                    }
                    // Sent whether or not the buff was accepted, as on the Me side.
                    if (mResource.Game.network.isNetwork)
                    {
                        if (isSpecial)
                        {
                            // Combo message for the enemy buff.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                            {
                                mResource.NetworkController.SendDamageComboSkill(k < 0 ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum, k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, specialNum, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
                            }
                        }
                        else
                        {
                            // Regular message for the enemy buff.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                            {
                                mResource.NetworkController.SendDamageSkill(k < 0 ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum, k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner : mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust : mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Applies the outcome that updateProcess left in skill.isSuccess by placing the condition with
    /// controller.score.setCondition. Afterwards it always runs
    /// controller.scoreEffect.damageEffectProcess for the side. Parameters have the same meaning as
    /// in updateProcess.
    /// </summary>
    public override void damageProcess(EquipmentData.SkillData skill, int n, int k, mParams.Target me, bool isSpecial, int specialNum)
    {
        // Same reflection as in updateProcess, so for the same skill and side both passes take the
        // same branch.
        me = GameStatusEffectModule.GetStatusEffectReflectTargetChange(skill, me);
        // Me side: debuffs are placed on Target.Enemy and buffs on Target.Me.
        if (me == mParams.Target.Me)
        {
            // Same debuff test as in updateProcess, so the condition kind chosen here matches the
            // recorded one.
            if (mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(skill.skill.skill.condition))
            {
                // Where this machine did not roll the result, the condition is placed only if the
                // copied outcome succeeded, this machine is the network master and isAutomatic is
                // 0. Otherwise nothing is placed here, and only the effect step below runs.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Both checks must pass; the nested if is equivalent to adding
                            // isAutomatic == 0 to this condition.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // Duration is length times OneTurnTick; for example, a length
                                    // of 3 with OneTurnTick 30 gives 90. k goes through unchanged,
                                    // including negative. setCondition's return becomes updateOnly
                                    // on entry n and, for special uses, on the skill record as
                                    // well.
                                    mResource.Game.me.score.mdata[n].data.me.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Enemy, false);
                                }
                        }
                        else
                        {
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // Same placement for mes[k], with the chained assignment
                                    // keeping the entry and the skill record equal.
                                    mResource.Game.mes[k].score.mdata[n].data.me.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Enemy, false);
                                }
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // Regular copy path for the single actor, under the same master and
                            // isAutomatic gate.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // Regular uses store updateOnly only on the score entry; the
                                    // skill record's updateOnly keeps its previous value.
                                    mResource.Game.me.score.mdata[n].data.me.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Enemy, false);
                                }
                        }
                        else
                        {
                            // Regular copy path for mes[k], under the same gate.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    mResource.Game.mes[k].score.mdata[n].data.me.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Enemy, false);
                                }
                        }
                    }
                }
                else
                {
                    // Locally rolled results skip the master and isAutomatic checks; isSuccess
                    // alone decides whether the condition is placed.
                    if (skill.isSuccess)
                    {
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                // Regular local debuff: updateOnly goes to the entry only.
                                mResource.Game.me.score.mdata[n].data.me.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Enemy, false);
                            }
                            else
                            {
                                // Regular local debuff for mes[k].
                                mResource.Game.mes[k].score.mdata[n].data.me.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Enemy, false);
                            }
                        }
                        else
                        {
                            if (k < 0)
                            {
                                // Special local debuff: updateOnly goes to both the entry and the
                                // skill record.
                                mResource.Game.me.score.mdata[n].data.me.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Enemy, false);
                            }
                            else
                            {
                                // Special local debuff for mes[k].
                                mResource.Game.mes[k].score.mdata[n].data.me.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Enemy, false);
                            }
                        }
                    }
                }
            }
            else
            {
                // Me-side buff: the same copy/local split and gating as the debuff branch, but
                // placed on Me as a Buff.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Special copied buff, gated on isSuccess, master and isAutomatic 0.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // A buff lands on Target.Me with StatusEffectType.Buff. It
                                    // uses the same duration and power fields as debuffs.
                                    mResource.Game.me.score.mdata[n].data.me.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Me, false);
                                }
                        }
                        else
                        {
                            // Special copied buff for mes[k].
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    mResource.Game.mes[k].score.mdata[n].data.me.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Me, false);
                                }
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // Regular copied buff for the single actor.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // updateOnly goes to the entry only for regular uses.
                                    mResource.Game.me.score.mdata[n].data.me.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Me, false);
                                }
                        }
                        else
                        {
                            // Regular copied buff for mes[k].
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    mResource.Game.mes[k].score.mdata[n].data.me.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Me, false);
                                }
                        }
                    }
                }
                else
                {
                    // Local buff: placed whenever isSuccess is set, which on the buff path means
                    // checkEffect accepted it.
                    if (skill.isSuccess)
                    {
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                // Regular local buff, entry only.
                                mResource.Game.me.score.mdata[n].data.me.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Me, false);
                            }
                            else
                            {
                                // Regular local buff for mes[k].
                                mResource.Game.mes[k].score.mdata[n].data.me.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Me, false);
                            }
                        }
                        else
                        {
                            if (k < 0)
                            {
                                // Special local buff: entry and skill record both receive
                                // updateOnly.
                                mResource.Game.me.score.mdata[n].data.me.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Me, false);
                            }
                            else
                            {
                                // Special local buff for mes[k].
                                mResource.Game.mes[k].score.mdata[n].data.me.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Me, false);
                            }
                        }
                    }
                }
            }
            // Runs whether or not a condition was placed, with the reflected side, so misses and
            // ungated copies still go through the effect step.
            controller.scoreEffect.damageEffectProcess(n, k, me, isSpecial);
        }
        else
        {
            // Enemy side mirrors the Me side with the targets swapped: enemy debuffs land on
            // Target.Me and enemy buffs on Target.Enemy.
            if (mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(skill.skill.skill.condition))
            {
                // isCalc is asked with the enemy actor's ID, as in updateProcess.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Copied special enemy debuff, gated on isSuccess, master and
                            // isAutomatic 0.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // The debuff lands on Target.Me, and updateOnly is stored
                                    // under data.enemy of the acting entry and on the skill
                                    // record.
                                    mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Me, false);
                                }
                        }
                        else
                        {
                            // Copied special enemy debuff for enemies[k].
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Me, false);
                                }
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // Copied regular enemy debuff for the single enemy.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // Regular use: updateOnly goes to the enemy entry only.
                                    mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Me, false);
                                }
                        }
                        else
                        {
                            // Copied regular enemy debuff for enemies[k].
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Me, false);
                                }
                        }
                    }
                }
                else
                {
                    // A locally rolled enemy debuff is placed on isSuccess alone.
                    if (skill.isSuccess)
                    {
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                // Regular local enemy debuff, entry only.
                                mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Me, false);
                            }
                            else
                            {
                                // Regular local enemy debuff for enemies[k].
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Me, false);
                            }
                        }
                        else
                        {
                            if (k < 0)
                            {
                                // Special local enemy debuff: entry and skill record.
                                mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Me, false);
                            }
                            else
                            {
                                // Special local enemy debuff for enemies[k].
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.DeBuff, k, mParams.Target.Me, false);
                            }
                        }
                    }
                }
            }
            else
            {
                // Enemy buff, with the same copy/local split and gating as the other branches.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Copied special enemy buff, gated on isSuccess, master and
                            // isAutomatic 0.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // An enemy buff lands on Target.Enemy with
                                    // StatusEffectType.Buff.
                                    mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Enemy, false);
                                }
                        }
                        else
                        {
                            // Copied special enemy buff for enemies[k].
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Enemy, false);
                                }
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // Copied regular enemy buff for the single enemy.
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    // Regular use: updateOnly goes to the enemy entry only.
                                    mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Enemy, false);
                                }
                        }
                        else
                        {
                            // Copied regular enemy buff for enemies[k].
                            if (skill.isSuccess && mResource.Game.network.isMaster)
                                if ( mResource.Game.isAutomatic == 0)
                                {
                                    mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Enemy, false);
                                }
                        }
                    }
                }
                else
                {
                    // A locally rolled enemy buff is placed on isSuccess alone.
                    if (skill.isSuccess)
                    {
                        if (!isSpecial)
                        {
                            if (k < 0)
                            {
                                // Regular local enemy buff, entry only.
                                mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Enemy, false);
                            }
                            else
                            {
                                // Regular local enemy buff for enemies[k].
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Enemy, false);
                            }
                        }
                        else
                        {
                            if (k < 0)
                            {
                                // Special local enemy buff: entry and skill record.
                                mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Enemy, false);
                            }
                            else
                            {
                                // Special local enemy buff for enemies[k].
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly = skill.updateOnly = controller.score.setCondition(skill.skill.skill.condition, skill.skill.skill.length * Setting.Game.OneTurnTick, skill.skill.skill.power, skill.skill.skill.cap, mParams.StatusEffectType.Buff, k, mParams.Target.Enemy, false);
                            }
                        }
                    }
                }
            }
            // As on the Me side, the effect step runs for the reflected side whether or not a
            // condition was placed.
            controller.scoreEffect.damageEffectProcess(n, k, me, isSpecial);
        }
    }
}
