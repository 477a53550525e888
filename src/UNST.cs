/*
 * Registers a handler under the key UNST and runs two phases for a skill that clears a status
 * condition. updateProcess picks an actor from the Me side or the other side: the single actor
 * when k is below zero, otherwise entry k. It then either copies isSuccess, damage and damage type
 * from the shared fullScore table, or fixes them to success with zero damage and, in a networked
 * game, sends that result. damageProcess reads the stored outcome, calls unsetCondition on the
 * controller's score object, and then runs the damage effect. All state is shared through the
 * static mResource.Game object and the SkillData passed in, so updateProcess must run before
 * damageProcess for the same skill, n and k.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no state of its own; it only uses the controller and parent members inherited from SKILL,
/// which Initialize fills in.
/// </summary>
public class UNST : SKILL
{
    /// <summary>
    /// Leaves controller unset, so an instance built only through this constructor fails with a
    /// null reference in damageProcess, which dereferences controller on every path.
    /// </summary>
    public UNST()
    {
    }
    /// <summary>
    /// Creates one instance, wires it to the game controller and parent transform, and stores it
    /// under the literal key UNST. Dictionary.Add throws ArgumentException when the key already
    /// exists, so a second call on the same dictionary fails and does not replace the first
    /// handler.
    /// </summary>
    public static void Initialize(Dictionary<string, SKILL> dict, Transform transform, GameController controller)
    {
        UNST p = new UNST();
        // damageProcess reaches controller.score and controller.scoreEffect on every branch, so
        // this assignment must happen before the handler is used.
        p.controller = controller;
        p.parent = transform;
        dict.Add("UNST", p);
    }

    /// <summary>
    /// Decides and records the skill's outcome without returning anything; the results are left in
    /// skill.isSuccess, skill.damage and skill.damageType, and non-special skills also get a score
    /// record. n indexes the actor's score.mdata, k below zero selects Game.me or Game.enemy, k
    /// from zero up selects mes[k] or enemies[k], and specialNum picks the combo row when isSpecial
    /// is true.
    /// </summary>
    public override void updateProcess(EquipmentData.SkillData skill, int n, int k, mParams.Target me, bool isSpecial, int specialNum)
    {
        // Only Target.Me takes this branch. Any other value of me, not just Enemy, falls through
        // to the final else and works on enemy-side data.
        if (me == mParams.Target.Me)
        {
            // The debuff-set test fixes which damage type the locally settled outcome gets: DeBuff
            // inside this block and Buff in the later else. A condition missing from the debuff
            // set is handled as a buff. The copying paths in the two cases are the same.
            if (mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(skill.skill.skill.condition))
            {
                // isCalc is asked about the chosen actor's ID and score index n. For example, k =
                // -1 queries me.ID and k = 1 queries mes[1].ID. A false answer means the outcome
                // is copied from fullScore and nothing is sent.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, false))
                {
                    // Special (combo) results sit in combo[specialNum][additionalPoint], and plain
                    // skills use skill[additionalPoint]. Neither special path writes the score
                    // record.
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Worked trace: with k = -1, n = 2, me.score.mdata[2].itemFullNum = 5,
                            // me.networkNum = 1, specialNum = 0 and additionalPoint = 3, all three
                            // values come from fullScore.mdata[5].net[1].combo[0][3].
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;

                        }
                        else
                        {
                            // Same lookup, keyed by mes[k]: that entry's own itemFullNum and
                            // networkNum select the row. k is not range-checked, so it must be a
                            // valid index into mes.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // isSuccess is read first. The score record for entry n is then filled
                            // from the same fullScore element, so scoreData and skill end up
                            // holding the same damage and damageType.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                            // On the Me side the copied outcome is recorded as Type.Condition. The
                            // enemy side records Type.Atk on the matching path, and the locally
                            // settled outcome uses ConditionCure on both sides.
                            mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Condition;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].damage;
                            // point gets the damage value unchanged, with no scaling or clamping.
                            mResource.Game.me.score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[skill.additionalPoint].damage;

                        }
                        else
                        {
                            // Indexed form for mes[k]. It writes into
                            // mes[k].score.mdata[n].data.me, the same sub-record that the k below
                            // zero path uses on Game.me.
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
                    // isCalc returned true, so the result is settled here: success, zero damage,
                    // DeBuff damage type. Nothing is read from fullScore on this path.
                    if (!isSpecial)
                    {
                        if (k < 0)
                        {
                            mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                            // ConditionCure with point 0 marks the entry as a removal rather than
                            // damage. The record's damageType matches the one put on skill, so the
                            // record and any message sent below agree.
                            mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.ConditionCure;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.point = 0;
                            mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                            // These skill fields must be set before the send below, because
                            // skill.damage, skill.isSuccess and skill.damageType are passed to it
                            // as arguments.
                            skill.isSuccess = true;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                        }
                        else
                        {
                            // Indexed form: the record written is mes[k].score.mdata[n].data.me,
                            // with the same four values as the single-actor case.
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.ConditionCure;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = 0;
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                            skill.isSuccess = true;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                        }
                    }
                    else
                    {
                        // Special skills get the same fixed outcome but leave the score record
                        // alone, as the copied special path does.
                        skill.isSuccess = true;
                        skill.damage = 0;
                        skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                    }
                    // A message goes out only when the game is networked and isSend approves this
                    // actor ID and index n. Otherwise the result stays in skill and, for plain
                    // skills, in the score record.
                    if (mResource.Game.network.isNetwork)
                    {
                        if (isSpecial)
                        {
                            // The combo message carries networkNum, itemFullNum, k, specialNum and
                            // additionalPoint, the same keys the copied path uses to address
                            // fullScore. It also carries Target.Me to name the side.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                            {
                                // Every argument that depends on the actor repeats the k below
                                // zero choice. attribution, paralysis and seal all come from the
                                // same score entry n as the other fields.
                                mResource.NetworkController.SendDamageComboSkill(k < 0 ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum, k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, specialNum, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis, k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
                            }
                        }
                        else
                        {
                            // The same isSend check as the combo case, keyed by actor ID and n.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                            {
                                // The plain-skill message differs from the combo one: it carries
                                // skillRunner and damageAdjust from the score entry instead of
                                // specialNum, and k is passed raw, negative values included.
                                mResource.NetworkController.SendDamageSkill(k < 0 ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum, k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, k < 0 ? mResource.Game.me.score.mdata[n].data.me.skillRunner : mResource.Game.mes[k].score.mdata[n].data.me.skillRunner, k < 0 ? mResource.Game.me.score.mdata[n].data.me.damageAdjust : mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis, k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
                            }
                        }
                    }
                }
            }
            else if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, false))
            {
                // Condition outside the debuff set with isCalc false. The copying is the same as
                // in the debuff branch, because the condition kind only changes the fixed damage
                // type and the status type damageProcess later clears.
                if (isSpecial)
                {
                    if (k < 0)
                    {
                        // With k = -1 the row is
                        // fullScore.mdata[me.score.mdata[n].itemFullNum].net[me.networkNum],
                        // indexed further by combo[specialNum][additionalPoint].
                        skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                        skill.damage = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].damage;
                        skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;

                    }
                    else
                    {
                        // Indexed form reading through mes[k]. As in every special path, no score
                        // record is touched.
                        skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                        skill.damage = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
                        skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                    }
                }
                else
                {
                    if (k < 0)
                    {
                        // Same writes as the plain debuff path: Type.Condition on the Me side,
                        // damage copied into both skill.damage and scoreData.point.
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
                        // Indexed form on mes[k].score.mdata[n].data.me. The three values read
                        // from fullScore all come from the same skill[additionalPoint] element.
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
                // isCalc is true for a non-debuff condition: the same fixed success and zero
                // damage as before, but with the Buff damage type.
                if (!isSpecial)
                {
                    if (k < 0)
                    {
                        mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                        mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.ConditionCure;
                        mResource.Game.me.score.mdata[n].data.me.scoreData.point = 0;
                        // The record's damageType is Buff here, against DeBuff in the matching
                        // debuff path. This is the only difference between the two settled
                        // records.
                        mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Buff;
                        skill.isSuccess = true;
                        skill.damage = 0;
                        skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                    }
                    else
                    {
                        // Indexed form writing the Buff-typed ConditionCure record into
                        // mes[k].score.mdata[n].data.me.
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me = mParams.Target.Me;
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.ConditionCure;
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = 0;
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Buff;
                        skill.isSuccess = true;
                        skill.damage = 0;
                        skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                    }
                }
                else
                {
                    // A special skill with a non-debuff condition gets only the skill fields,
                    // again with Buff as the type.
                    skill.isSuccess = true;
                    skill.damage = 0;
                    skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                }
                // Same send rules as the debuff branch. Of the values sent, only skill.damageType
                // differs, now Buff.
                if (mResource.Game.network.isNetwork)
                {
                    if (isSpecial)
                    {
                        // The combo message is built exactly as in the debuff branch and tagged
                        // Target.Me.
                        if (mResource.Game.network.isSend(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                        {
                            mResource.NetworkController.SendDamageComboSkill(k < 0 ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum, k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, specialNum, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis, k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
                        }
                    }
                    else
                    {
                        // The plain message is built exactly as in the debuff branch, with
                        // skillRunner and damageAdjust taken from entry n.
                        if (mResource.Game.network.isSend(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                        {
                            mResource.NetworkController.SendDamageSkill(k < 0 ? mResource.Game.me.networkNum : mResource.Game.mes[k].networkNum, k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum, k, mParams.Target.Me, k < 0 ? mResource.Game.me.score.mdata[n].data.me.skillRunner : mResource.Game.mes[k].score.mdata[n].data.me.skillRunner, k < 0 ? mResource.Game.me.score.mdata[n].data.me.damageAdjust : mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.me.score.mdata[n].attribution : mResource.Game.mes[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.me.score.mdata[n].data.me.paralysis : mResource.Game.mes[k].score.mdata[n].data.me.paralysis, k < 0 ? mResource.Game.me.score.mdata[n].data.me.seal : mResource.Game.mes[k].score.mdata[n].data.me.seal);
                        }
                    }
                }
            }
        }
        else
        {
            // Mirror of the Me branch using Game.enemy and Game.enemies[k]. It writes into the
            // data.enemy sub-record of each score entry and tags records and messages with
            // Target.Enemy.
            if (mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(skill.skill.skill.condition))
            {
                // isCalc is queried with enemy.ID for k below zero and enemies[k].ID otherwise,
                // paired with the same score index n.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // Worked trace: with k = -1, n = 0, enemy.score.mdata[0].itemFullNum =
                            // 4, enemy.networkNum = 2, specialNum = 1 and additionalPoint = 0, the
                            // values come from fullScore.mdata[4].net[2].combo[1][0].
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;

                        }
                        else
                        {
                            // Indexed form through enemies[k]. k must be a valid index into
                            // enemies.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // Copies isSuccess first, then fills the enemy-side score record from
                            // the same fullScore element.
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].isSuccess;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                            // On this side the copied outcome is recorded as Type.Atk, whereas the
                            // Me side records Type.Condition for the same path.
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
                            skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
                            // point receives the copied damage unchanged, as on the Me side.
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;

                        }
                        else
                        {
                            skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[skill.additionalPoint].isSuccess;
                            // Indexed form: the record lives at
                            // enemies[k].score.mdata[n].data.enemy and is tagged Target.Enemy.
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
                    // isCalc is true on the enemy side with a debuff condition: fixed success,
                    // zero damage, DeBuff type. Only non-special skills write the record.
                    if (!isSpecial)
                    {
                        if (k < 0)
                        {
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                            // ConditionCure with point 0, the same record shape as on the Me side
                            // but stored under data.enemy.
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.ConditionCure;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = 0;
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                            skill.isSuccess = true;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                        }
                        else
                        {
                            // Indexed form writing the ConditionCure record into
                            // enemies[k].score.mdata[n].data.enemy.
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.ConditionCure;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = 0;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                            skill.isSuccess = true;
                            skill.damage = 0;
                            skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                        }
                    }
                    else
                    {
                        // Special skills only get the fixed skill fields; the enemy score record
                        // is left unchanged.
                        skill.isSuccess = true;
                        skill.damage = 0;
                        skill.damageType = GameScoreEffect.DamageEffectType.DeBuff;
                    }
                    // The send is gated on isNetwork and then on isSend for the enemy actor's ID
                    // and n.
                    if (mResource.Game.network.isNetwork)
                    {
                        if (isSpecial)
                        {
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                            {
                                // The combo message uses the enemy actor's networkNum,
                                // itemFullNum, attribution, paralysis and seal, and is tagged
                                // Target.Enemy.
                                mResource.NetworkController.SendDamageComboSkill(k < 0 ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum, k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, specialNum, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
                            }
                        }
                        else
                        {
                            // Same isSend check for plain skills, keyed by the enemy actor's ID.
                            if (mResource.Game.network.isSend(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                            {
                                // The plain message takes skillRunner and damageAdjust from the
                                // enemy score entry's data.enemy record.
                                mResource.NetworkController.SendDamageSkill(k < 0 ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum, k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner : mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust : mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
                            }
                        }
                    }
                }
            }
            else if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, false))
            {
                // Enemy side, non-debuff condition, isCalc false: the same copying as the enemy
                // debuff branch.
                if (isSpecial)
                {
                    if (k < 0)
                    {
                        // For k below zero the row is
                        // fullScore.mdata[enemy.score.mdata[n].itemFullNum].net[enemy.networkNum].
                        skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                        skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].damage;
                        skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;

                    }
                    else
                    {
                        // Indexed form through enemies[k]; the score record is not written on
                        // special paths.
                        skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].isSuccess;
                        skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].damage;
                        skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].combo[specialNum][skill.additionalPoint].skillDamageType;
                    }
                }
                else
                {
                    if (k < 0)
                    {
                        // Plain copy on the enemy side: isSuccess, damageType and damage come from
                        // skill[additionalPoint].
                        skill.isSuccess = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].isSuccess;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                        // Again Type.Atk on the enemy side for a copied outcome.
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Atk;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
                        skill.damageType = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].skillDamageType;
                        skill.damage = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[skill.additionalPoint].damage;
                    }
                    else
                    {
                        // Indexed form filling enemies[k].score.mdata[n].data.enemy from the same
                        // fullScore element.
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
                // Enemy side, non-debuff, isCalc true: fixed success, zero damage, Buff type.
                if (!isSpecial)
                {
                    if (k < 0)
                    {
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.ConditionCure;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = 0;
                        // A Buff-typed ConditionCure record with point 0 under data.enemy.
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Buff;
                        skill.isSuccess = true;
                        skill.damage = 0;
                        skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                    }
                    else
                    {
                        // Indexed form for enemies[k], with the same four record values.
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me = mParams.Target.Enemy;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.ConditionCure;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = 0;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Buff;
                        skill.isSuccess = true;
                        skill.damage = 0;
                        skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                    }
                }
                else
                {
                    // Special skills get only the fixed Buff-typed skill fields.
                    skill.isSuccess = true;
                    skill.damage = 0;
                    skill.damageType = GameScoreEffect.DamageEffectType.Buff;
                }
                // The send rules match the other three settled branches, keyed to the enemy actor.
                if (mResource.Game.network.isNetwork)
                {
                    if (isSpecial)
                    {
                        if (mResource.Game.network.isSend(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                        {
                            // The combo message is tagged Target.Enemy and carries damageType
                            // Buff.
                            mResource.NetworkController.SendDamageComboSkill(k < 0 ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum, k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, specialNum, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
                        }
                    }
                    else
                    {
                        // isSend is checked against the enemy actor's ID and n before the plain
                        // message goes out.
                        if (mResource.Game.network.isSend(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                        {
                            // The plain message carries the enemy entry's skillRunner and
                            // damageAdjust along with the fixed outcome.
                            mResource.NetworkController.SendDamageSkill(k < 0 ? mResource.Game.enemy.networkNum : mResource.Game.enemies[k].networkNum, k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum, k, mParams.Target.Enemy, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner : mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust : mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust, skill.additionalPoint, skill.ID, k < 0 ? mResource.Game.enemy.score.mdata[n].attribution : mResource.Game.enemies[k].score.mdata[n].attribution, skill.SID, skill.isReflect, skill.damage, skill.isSuccess, skill.damageType, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.paralysis : mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.seal : mResource.Game.enemies[k].score.mdata[n].data.enemy.seal);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the outcome chosen by updateProcess by calling controller.score.unsetCondition, then
    /// runs controller.scoreEffect.damageEffectProcess with the same n, k, me and isSpecial. Inside
    /// each group the k and isSpecial branches make identical calls, so only me, the debuff test,
    /// isCalc and the gate decide what is cleared.
    /// </summary>
    public override void damageProcess(EquipmentData.SkillData skill, int n, int k, mParams.Target me, bool isSpecial, int specialNum)
    {
        // On the Me side a debuff condition is removed from Target.Enemy and a non-debuff
        // condition is removed as a Buff from Target.Me.
        if (me == mParams.Target.Me)
        {
            // The same debuff-set test as updateProcess, so both phases take matching branches for
            // a given condition.
            if (mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(skill.skill.skill.condition))
            {
                // When isCalc is false the removal is gated: it happens only if the stored
                // isSuccess is true, this client is master, and isAutomatic is exactly 0. A value
                // of 1, for instance, skips the removal even on success.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // skill.isSuccess here is the value updateProcess copied from
                            // fullScore. Without that step the gate would test whatever value
                            // skill held before.
                            if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                            {
                                // Clears the DeBuff status type from Target.Enemy. The enemy
                                // branch below targets Target.Me for the same case.
                                controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
                            }
                        }
                        else
                        {
                            if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                            {
                                controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
                            }
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            // The plain path uses the same three-part gate and call as the special
                            // path.
                            if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                            {
                                controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
                            }
                        }
                        else
                        {
                            if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                            {
                                controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
                            }
                        }
                    }
                }
                else
                {
                    // When isCalc is true the removal is unconditional: no isSuccess, isMaster or
                    // isAutomatic check. This matches updateProcess, which fixed isSuccess to true
                    // on this path.
                    if (!isSpecial)
                    {
                        if (k < 0)
                        {
                            // Single-actor and indexed forms both call unsetCondition with the
                            // same three arguments.
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
                        }
                        else
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
                        }
                        else
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Enemy);
                        }
                    }
                }
            }
            else if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n, false))
            {
                // Non-debuff condition on the Me side with isCalc false: the same three-part gate,
                // but the Buff status type is cleared from Target.Me.
                if (isSpecial)
                {
                    if (k < 0)
                    {
                        if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                        {
                            // Here Target.Me is the side that loses the buff, unlike the debuff
                            // case, which acts on Target.Enemy.
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Me);
                        }
                    }
                    else
                    {
                        if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Me);
                        }
                    }
                }
                else
                {
                    if (k < 0)
                    {
                        // Plain skills follow the same gated buff removal as special ones.
                        if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Me);
                        }
                    }
                    else
                    {
                        if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Me);
                        }
                    }
                }
            }
            else
            {
                // isCalc is true with a non-debuff condition, so the buff is removed from
                // Target.Me with no gate.
                if (!isSpecial)
                {
                    if (k < 0)
                    {
                        controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Me);
                    }
                    else
                    {
                        controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Me);
                    }
                }
                else
                {
                    if (k < 0)
                    {
                        controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Me);
                    }
                    else
                    {
                        controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Me);
                    }
                }
            }

            // Runs after the condition step on every Me-side path, including when the gate skipped
            // unsetCondition, so the damage effect is processed for every call.
            controller.scoreEffect.damageEffectProcess(n, k, me, isSpecial);
        }
        else
        {
            // For any side other than Me the targets swap: a debuff is removed from Target.Me and
            // a buff from Target.Enemy.
            if (mParams.StatusEffectArea[mParams.StatusEffect.DeBuff].Contains(skill.skill.skill.condition))
            {
                // isCalc is queried for the enemy actor, enemy.ID or enemies[k].ID, with index n.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, false))
                {
                    if (isSpecial)
                    {
                        if (k < 0)
                        {
                            // The same gate as on the Me side: stored success, master client, and
                            // isAutomatic equal to 0.
                            if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                            {
                                // Clears the DeBuff status type from Target.Me, the mirror of the
                                // Me branch.
                                controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
                            }
                        }
                        else
                        {
                            if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                            {
                                controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
                            }
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                            {
                                controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
                            }
                        }
                        else
                        {
                            if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                            {
                                controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
                            }
                        }
                    }
                }
                else
                {
                    // With isCalc true the debuff is removed from Target.Me without any gate, for
                    // every k and isSpecial combination.
                    if (!isSpecial)
                    {
                        if (k < 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
                        }
                        else
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
                        }
                    }
                    else
                    {
                        if (k < 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
                        }
                        else
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.DeBuff, mParams.Target.Me);
                        }
                    }
                }
            }
            else if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n, false))
            {
                // Non-debuff condition on the enemy side with isCalc false: gated removal of the
                // Buff status type from Target.Enemy.
                if (isSpecial)
                {
                    if (k < 0)
                    {
                        if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                        {
                            // Target.Enemy loses the buff here, the mirror of the Me branch, which
                            // clears it from Target.Me.
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Enemy);
                        }
                    }
                    else
                    {
                        if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Enemy);
                        }
                    }
                }
                else
                {
                    if (k < 0)
                    {
                        if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Enemy);
                        }
                    }
                    else
                    {
                        if (skill.isSuccess && mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0)
                        {
                            controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Enemy);
                        }
                    }
                }
            }
            else
            {
                // isCalc is true with a non-debuff condition: the buff is removed from
                // Target.Enemy unconditionally.
                if (!isSpecial)
                {
                    if (k < 0)
                    {
                        controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Enemy);
                    }
                    else
                    {
                        controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Enemy);
                    }
                }
                else
                {
                    if (k < 0)
                    {
                        controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Enemy);
                    }
                    else
                    {
                        controller.score.unsetCondition(skill.skill.skill.condition, mParams.StatusEffectType.Buff, mParams.Target.Enemy);
                    }
                }
            }
            // As on the Me side, the damage effect runs on every enemy-side path after the
            // condition step, whether or not unsetCondition was called.
            controller.scoreEffect.damageEffectProcess(n, k, me, isSpecial);
        }
    }
}
