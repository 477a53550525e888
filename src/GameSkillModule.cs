using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Component that owns the table of skill handlers and the coroutines that play a skill for either
/// side. Started, which initProcess sets, is not declared in this class and comes through mObject;
/// controller.Started is a separate flag that the network waits below check every frame.
/// </summary>
public class GameSkillModule : mObject
{
    /// <summary>
    /// Shared game controller. Initialize assigns it, and initProcess passes it to each handler
    /// family. The coroutines reach through it for the cut-in windows, skill and damage effects, HP
    /// gauges, audio, enemy images and score, so it must be set before any coroutine here runs.
    /// </summary>
    public GameController controller;
    /// <summary>
    /// Transform that setFrame lays the module's GameObject out under. Initialize assigns it before
    /// it calls setFrame, which reads it at once, so the two assignments there must stay ahead of
    /// that call.
    /// </summary>
    public Transform parent;
    /// <summary>
    /// Name passed to the layout clone in setFrame. It is a public field, so a subclass or caller
    /// can change it, but a change only takes effect if it happens before setFrame runs.
    /// </summary>
    public string ModuleName = "GameSkillModule";
    /// <summary>
    /// Maps a skill's script string (skill.skill.script) to the SKILL handler that applies it. It
    /// stays null until initProcess creates it. Every lookup below tests ContainsKey first, so a
    /// skill whose script has no entry skips set and damage without error and still runs its
    /// animations.
    /// </summary>
    public Dictionary<string, SKILL> skillScript;
    /// <summary>
    /// Final argument to every HP gauge animation clone in addSkill. setFrame sets it to
    /// Vector3.one in Practice, PracticeTutorial and Adjust modes, and to
    /// Setting.GameCommon.BigScale in every other mode.
    /// </summary>
    public Vector3 bigScale;

    /// <summary>
    /// Left empty because the component is created through AddComponent in Initialize, and Unity
    /// runs this constructor itself. Setup lives in Initialize and setFrame instead.
    /// </summary>
    public GameSkillModule()
    {
    }

    /// <summary>
    /// Factory that creates a fresh GameObject, attaches this component and wires it to the
    /// controller and parent before laying it out. Callers still have to run initProcess as a
    /// coroutine before any skill coroutine, because skillScript is only created there.
    /// </summary>
    public static GameSkillModule Initialize(Transform transform, GameController controller)
    {
        // An unnamed object; setFrame places it under parent through the layout settings.
        GameObject gameObject = new GameObject();
        GameSkillModule module = gameObject.AddComponent<GameSkillModule>();
        // Both fields are set before setFrame, which reads parent while laying the object out.
        module.controller = controller;
        module.parent = transform;
        module.setFrame();
        return module;
    }

    /// <summary>
    /// Places the GameObject with a clone of the skill design settings, tagged with ModuleName and
    /// parented to parent, then picks bigScale from the current game mode. It is virtual, so a
    /// subclass can change the layout while Initialize still calls it.
    /// </summary>
    public virtual void setFrame()
    {
        // The clone is named and parented with the chained set calls before mLayout.setObject
        // applies it to this component's GameObject.
        mLayout.setObject(base.gameObject, Setting.Game.Skill.Design.clone.set(ModuleName).set(parent));
        // Only Practice, PracticeTutorial and Adjust keep gauges at unit scale. For example, a
        // normal match gets Setting.GameCommon.BigScale, and every later gauge animation in
        // addSkill is passed that value.
        if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust) bigScale = Vector3.one;
        else bigScale = Setting.GameCommon.BigScale;
    }

    /// <summary>
    /// Two-stage setup run as a coroutine. It first registers every skill handler into a new
    /// dictionary, then waits for the skill effect controller's own initialisation to finish before
    /// it marks the module Started.
    /// </summary>
    public virtual IEnumerator initProcess()
    {
        // A new dictionary replaces any earlier one, so running initProcess again drops the
        // previous registrations. 16 is only the starting capacity and does not cap the number of
        // entries.
        skillScript = new Dictionary<string, SKILL>(16);
        // ATK, ST and UNST each receive the same dictionary, this component's transform and the
        // controller. Whatever keys they add become the script names that skill data can refer to.
        ATK.Initialize(skillScript, transform, controller);
        ST.Initialize(skillScript, transform, controller);
        UNST.Initialize(skillScript, transform, controller);
        // The nested coroutine blocks this one until controller.skillEffect.initProcess completes,
        // so skill animations exist before Started turns true.
        yield return StartCoroutine(controller.skillEffect.initProcess());
        // Stops every coroutine started on this component, including any skill coroutine begun on
        // it before initialisation finished, so nothing from setup keeps running past this point.
        StopAllCoroutines();
        Started = true;
    }

    /// <summary>
    /// Resolves the skill for score entry n of one participant into its skillData, marks it ready
    /// and calls its set once. When the result is computed locally, the skill comes from
    /// getChargedSkill on the entry's attribution. Otherwise it comes from the skillSID in the
    /// network record fullScore.mdata[itemFullNum].net[networkNum].skill[0], and only when loadCalc
    /// is true. It returns early if skillData is already set, if the team slot or enemy is null, or
    /// if the skill is non-local and loadCalc is false.
    /// </summary>
    public void getSkill(int n, int k, mParams.Target me, bool loadCalc = false)
    {
        // Any target other than Me takes the enemy path, including Target.Test.
        if (me == mParams.Target.Me)
        {
            // A negative k selects mResource.Game.me; otherwise k indexes mResource.Game.mes.
            if (k < 0)
            {
                // Calling getSkill twice for the same entry is harmless because a skill that is
                // already set returns here, before anything is replaced.
                if (mResource.Game.me.score.mdata[n].data.me.skillData != null && mResource.Game.me.score.mdata[n].data.me.skillData.isSet)
                {
                    return;
                }
                // k is negative in this branch, so the conditional resolves to me.ID. isCalc with
                // that ID and entry n decides between the local source and the network source.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                {
                    // runSkill passes loadCalc true only after it has waited for the network skill
                    // flag, so a plain call with the default false leaves non-local entries
                    // untouched.
                    if (!loadCalc)
                    {
                        return;
                    }
                    // Only the first network skill slot, skill[0], identifies the main skill;
                    // follow-up slots are read by addSkill through additionalPoint.
                    mResource.Game.me.score.mdata[n].data.me.skillData = mResource.Game.me.getChargedSkill(mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[0].skillSID);
                    if (mResource.Game.me.score.mdata[n].data.me.skillData != null)
                    {
                        // isReady is raised only when getChargedSkill returned a skill, so a null
                        // result leaves the entry unready and runSkill later treats it as a
                        // missing skill.
                        mResource.Game.me.score.mdata[n].data.me.skillData.isReady = true;
                    }
                }
                else
                {
                    // In the local path, the entry's attribution picks which charged skill to
                    // take.
                    mResource.Game.me.score.mdata[n].data.me.skillData = mResource.Game.me.getChargedSkill(mResource.Game.me.score.mdata[n].attribution);
                    if (mResource.Game.me.score.mdata[n].data.me.skillData != null)
                    {
                        mResource.Game.me.score.mdata[n].data.me.skillData.isReady = true;
                    }
                }
                // set runs at most once per entry because isSet is checked first. Its target comes
                // from mParams.getTarget applied to the skill's target setting relative to the
                // acting side me.
                if (mResource.Game.me.score.mdata[n].data.me.skillData != null && !mResource.Game.me.score.mdata[n].data.me.skillData.isSet)
                {
                    mResource.Game.me.score.mdata[n].data.me.skillData.set(mResource.Game.me.score.mdata[n].data.me.scoreData, me, 0, mParams.getTarget(mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.target, me), 0);
                }
            }
            else
            {
                // An empty team slot yields no skill, and runSkill then reads a null skillData and
                // takes its fallback.
                if (mResource.Game.mes[k] == null)
                {
                    return;
                }
                if (mResource.Game.mes[k].score.mdata[n].data.me.skillData != null && mResource.Game.mes[k].score.mdata[n].data.me.skillData.isSet)
                {
                    return;
                }
                // k is zero or more here, so the ID checked is mes[k].ID.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                {
                    if (!loadCalc)
                    {
                        return;
                    }
                    // The team member's own networkNum selects its column of the shared network
                    // record for this score item.
                    mResource.Game.mes[k].score.mdata[n].data.me.skillData = mResource.Game.mes[k].getChargedSkill(mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[0].skillSID);
                    if (mResource.Game.mes[k].score.mdata[n].data.me.skillData != null)
                    {
                        mResource.Game.mes[k].score.mdata[n].data.me.skillData.isReady = true;
                    }
                }
                else
                {
                    // For a team member, getChargedSkill is called on mes[k], so the skill comes
                    // from that member, not from the leader.
                    mResource.Game.mes[k].score.mdata[n].data.me.skillData = mResource.Game.mes[k].getChargedSkill(mResource.Game.mes[k].score.mdata[n].attribution);
                    if (mResource.Game.mes[k].score.mdata[n].data.me.skillData != null)
                    {
                        mResource.Game.mes[k].score.mdata[n].data.me.skillData.isReady = true;
                    }
                }
                // The acting side passed to set is the caller's me argument, which here equals
                // Target.Me.
                if (mResource.Game.mes[k].score.mdata[n].data.me.skillData != null && !mResource.Game.mes[k].score.mdata[n].data.me.skillData.isSet)
                {
                    mResource.Game.mes[k].score.mdata[n].data.me.skillData.set(mResource.Game.mes[k].score.mdata[n].data.me.scoreData, me, 0, mParams.getTarget(mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.target, me), 0);
                }
            }
        }
        else
        {
            // A null enemy ends the call even when k points into enemies, so team enemies are
            // resolved only while the main enemy exists.
            if (mResource.Game.enemy == null)
            {
                return;
            }
            if (k < 0)
            {
                // Enemy entries keep their skill under data.enemy rather than data.me, and every
                // read and write in this branch uses that record.
                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData != null && mResource.Game.enemy.score.mdata[n].data.enemy.skillData.isSet)
                {
                    return;
                }
                // With k negative, the ID passed to isCalc is enemy.ID.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                {
                    if (!loadCalc)
                    {
                        return;
                    }
                    // The network source for the enemy is the first skill slot in the enemy's own
                    // net column (enemy.networkNum).
                    mResource.Game.enemy.score.mdata[n].data.enemy.skillData = mResource.Game.enemy.getChargedSkill(mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[0].skillSID);
                    if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData != null)
                    {
                        mResource.Game.enemy.score.mdata[n].data.enemy.skillData.isReady = true;
                    }
                }
                else
                {
                    // The local path reads the enemy entry's attribution, the same way as on the
                    // Me side.
                    mResource.Game.enemy.score.mdata[n].data.enemy.skillData = mResource.Game.enemy.getChargedSkill(mResource.Game.enemy.score.mdata[n].attribution);
                    if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData != null)
                    {
                        mResource.Game.enemy.score.mdata[n].data.enemy.skillData.isReady = true;
                    }
                }
                // set receives the target argument unchanged, so the acting side here is whatever
                // non-Me value the caller passed.
                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData != null && !mResource.Game.enemy.score.mdata[n].data.enemy.skillData.isSet)
                {
                    mResource.Game.enemy.score.mdata[n].data.enemy.skillData.set(mResource.Game.enemy.score.mdata[n].data.enemy.scoreData, me, 0, mParams.getTarget(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.target, me), 0);
                }
            }
            else
            {
                // An empty enemy team slot returns without touching any data.
                if (mResource.Game.enemies[k] == null)
                {
                    return;
                }
                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData != null && mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.isSet)
                {
                    return;
                }
                // k is zero or more, so isCalc checks enemies[k].ID.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                {
                    if (!loadCalc)
                    {
                        return;
                    }
                    // Uses enemies[k].networkNum to pick that member's column in the network
                    // record.
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData = mResource.Game.enemies[k].getChargedSkill(mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[0].skillSID);
                    if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData != null)
                    {
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.isReady = true;
                    }
                }
                else
                {
                    // A local enemy team member takes its charged skill from its own attribution.
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData = mResource.Game.enemies[k].getChargedSkill(mResource.Game.enemies[k].score.mdata[n].attribution);
                    if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData != null)
                    {
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.isReady = true;
                    }
                }
                // The same once-only set call as above, applied to the enemy team member's entry.
                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData != null && !mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.isSet)
                {
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.set(mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData, me, 0, mParams.getTarget(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.target, me), 0);
                }
            }
        }
    }

    /// <summary>
    /// Shorthand for the single participant: forwards with k = -1.
    /// </summary>
    public IEnumerator runSkill(int n, mParams.Target target) { return runSkill(n, -1, target); }
    /// <summary>
    /// Plays one skill for entry n. After a frame's delay and the retiredStop check, it marks the
    /// score as skill-moving, waits for network data if needed and resolves the skill through
    /// getSkill. It then checks the skill's condition, applies set when the result is local, shows
    /// the cut-in window and plays sound and particles. Finally it assigns func.*.endSkill to
    /// mResource.Thread.gameTask. A missing skill or failed condition takes a fallback, and a
    /// timed-out wait or ended window breaks without queueing endSkill.
    /// </summary>
    public IEnumerator runSkill(int n, int k, mParams.Target me)
    {
        // The first yield pushes all work to the next frame. retiredStop is only checked at this
        // point, so a retirement raised later does not stop a coroutine already past it.
        yield return null; if (controller.retiredStop) yield break;
        // Test mode only plays the effect controller's test animation and skips all score, network
        // and window handling.
        if (me == mParams.Target.Test)
        {
            controller.skillEffect.AnimationTest();
            yield break;
        }
        // When the measured frame rate is below WaitFrameRate, one extra frame is spent here,
        // giving slow devices a breather before the heavy part.
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS()) yield return null;
        
        if (me == mParams.Target.Me)
        {
            if (k < 0)
            {
                // isSkillMove is raised before the network wait, and nothing in this method lowers
                // it again if the wait below times out.
                mResource.Game.me.score.mdata[n].data.me.scoreData.isSkillMove = true;
            }
            else
            {
                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.isSkillMove = true;
            }
            // Without a local result, the skill's identity must come from the network, so the
            // coroutine waits for the first network skill slot to be filled.
            if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
            {
                if (k < 0)
                {
                    // The deadline is fixed once. For example, with time at 12.0 and
                    // NetworkBufferWaitTime at 3.0, wtime is 15.0, and the loop gives up on the
                    // first frame where time exceeds 15.0.
                    float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    // The flag is re-read each frame from the shared network record, so another
                    // routine filling fullScore is what ends this loop.
                    while (!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[0].isSkillSet)
                    {
                        // Gives up if the controller stops or the deadline passes. network.unset
                        // then records the entry with the tag string, and the coroutine ends
                        // without showing or queueing anything.
                        if ((!controller.Started) || (wtime < mResource.Time.time))
                        {
                            mResource.Game.network.unset(mResource.Game.me.ID, n, "runSkillMe");
                            yield break;
                        }
                        yield return null;
                    }
                }
                else
                {
                    // The team member's wait reads its own networkNum column and uses its own ID
                    // in unset.
                    float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    while (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[0].isSkillSet)
                    {
                        if ((!controller.Started) || (wtime < mResource.Time.time))
                        {
                            mResource.Game.network.unset(mResource.Game.mes[k].ID, n, "runSkillMes");
                            yield break;
                        }
                        yield return null;
                    }
                }
            }
            if (k < 0)
            {
                yield return null;
                yield return null;
                // loadCalc is true here so that a network-sourced skill is loaded too; the wait
                // above has already made sure its skill slot is set. The two frames on each side
                // spread the lookup away from other work.
                getSkill(n, k, me, true);
                yield return null;
                yield return null;
                // A null skillData or a failed condition stops the skill. isGo receives the
                // skill's conditionID and eData plus me, enemy, mes and enemies, with the acting
                // side listed first.
                if (mResource.Game.me.score.mdata[n].data.me.skillData == null || !Setting.SkillCondition.isGo(mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.conditionID, mResource.Game.me.score.mdata[n].data.me.skillData.eData, mResource.Game.me, mResource.Game.enemy, mResource.Game.mes, mResource.Game.enemies))
                {
                    // The logs record the entry index, its attribution and the skill data so the
                    // failed case can be traced.
                    Debug.Log("MeSkillNull:" + n + " " + mResource.Game.me.score.mdata[n].attribution);
                    Debug.Log(mResource.Game.me.score.mdata[n].data.me.skillData);
                    // The fallback for the leader swaps the skill by attribution and hands
                    // footerUpdateGage to the game task instead of endSkill.
                    mResource.Game.me.exchangeSkill(mResource.Game.me.score.mdata[n].attribution);
                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.footerUpdateGage;
                    yield break;
                }
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                // set runs here only for locally computed results; endSkill calls set for the
                // network case. A script with no handler skips both calls.
                if (mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n) && skillScript.ContainsKey(mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.script].set(mResource.Game.me.score.mdata[n].data.me.skillData, n, k, me);
                }
                yield return null;
                // If the cut-in window has already ended, the skill stops before any visuals and
                // endSkill is never queued.
                if (controller.specialWindow.isEnd)
                {
                    yield break;
                }
                // The window is flagged as shown and collapsed to zero scale before its text,
                // image and colour change, so the content swap is not seen before slideInLeft
                // grows it.
                controller.specialWindow.isShow = true;
                controller.specialWindow.cachedTransform.localScale = Vector3.zero;
                yield return null;
                // The window shows the skill's name and description from its text block.
                controller.specialWindow.changeText(mResource.Game.me.score.mdata[n].data.me.skillData.skill.text.name, mResource.Game.me.score.mdata[n].data.me.skillData.skill.text.text);
                yield return null;
                // Image and attribution colour come from the skill's eData and attribution, and
                // each change is spread one per frame.
                controller.specialWindow.changeImage(mResource.Game.me.score.mdata[n].data.me.skillData.eData.largeImage);
                yield return null;
                // The enum value of the skill's attribution indexes mParams.attributionColor, so
                // every attribution value needs an entry in that array.
                controller.specialWindow.UVAnime.color = mParams.attributionColor[(int)mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.attribution];
                yield return null;
                controller.specialWindow.SetActive(true);
                // Plays the slide-in over Setting.Game.SpecialWindow.AnimationTime using a fresh
                // clone of the animation settings.
                controller.specialWindow.slideInLeft.Play(controller.specialWindow.cachedGameObject, controller.specialWindow.cachedTransform, Setting.Game.SpecialWindow.AnimationTime, controller.specialWindow.slideInLeft.clone);
                // The loop ends when the slide animation reports no further step; only then is the
                // window hidden again.
                while (controller.specialWindow.slideInLeft.next)
                {
                    yield return null;
                }
                controller.specialWindow.SetActive(false);
                controller.specialWindow.isShow = false;
                yield return null;
                yield return null;
                yield return null;
                // skillAnimation is indexed by the skill's SID, so each skill reuses the same slot
                // and this assignment replaces whatever skill played there before.
                controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill = mResource.Game.me.score.mdata[n].data.me.skillData;
                // isTest is cleared just before the check, so the sound plays when the slot has an
                // audio source and the skill's sound timing is Before.
                controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].isTest = false;
                if (!controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].isTest && controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].audio != null)
                {
                    if (controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.sound.timing == FixedSetting.Skill.SoundTiming.Before)
                    {
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].audio.Play();
                    }
                }
                yield return null;
                yield return null;
                // The particle effect plays only when the skill's EnemyType differs from Me and
                // the animation setting is on; otherwise the else branch waits two frames and
                // queues endSkill directly.
                if (mResource.Game.me.score.mdata[n].data.me.skillData.EnemyType != mParams.Target.Me && mResource.Mode.setting.Animation)
                {
                    // Stay effects sit at one position for a fixed time; every other type moves
                    // from a start point to a target and ends when its tween finishes.
                    if (controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay)
                    {
                        // The slot's attribution is copied from the skill's own attribution
                        // through the nested skill.skill.skill chain.
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].attribution = controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.skill.attribution;
                        yield return null;
                        // The position comes from PotisionMe or PotisionEnemy, indexed by the
                        // effect's position setting, and the particle is placed there on the next
                        // line.
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].position = mResource.Game.me.score.mdata[n].data.me.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.effect.position];
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].particleTransform.localPosition = controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].position;
                        yield return null;
                        // Timing uses the seek clock. For example, with seek at 10.0 and
                        // ms2s(effect.time) returning 1.5, endTime is 11.5, and the loop below
                        // yields until seek reaches 11.5.
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].startTime = mResource.Time.seek;
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].endTime = controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].startTime + mUtil.ms2s(controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.effect.time);
                        yield return null;
                        // enableHeavy on the particle pairs with disableHeavy in endSkill, which
                        // runs under the same EnemyType and animation condition.
                        mUtil.enableHeavy(controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].particle);
                        yield return null;
                        // The slot is played first and then flagged Started; the flag is cleared
                        // before Stop, one frame apart, at the end.
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].Play();
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].Started = true;
                        while (mResource.Time.seek < controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].endTime)
                        {
                            yield return null;
                        }
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].Started = false;
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].Stop();
                        yield return null;
                        yield return null;
                        yield return null;
                        // Once the effect has stopped and three frames have passed, endSkill for
                        // this entry becomes the next game task.
                        mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.endSkill;
                    }
                    else
                    {
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].attribution = controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.skill.attribution;
                        yield return null;
                        // A moving effect starts from a random entry of MovePositionMe or
                        // MovePositionEnemy and travels to the fixed Potision entry chosen by
                        // effect.position.
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].position = mResource.Game.me.score.mdata[n].data.me.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.MovePositionMe[mResource.Random.range(0, controller.skillEffect.MovePositionMe.Length)] : controller.skillEffect.MovePositionEnemy[mResource.Random.range(0, controller.skillEffect.MovePositionEnemy.Length)];
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].target = mResource.Game.me.score.mdata[n].data.me.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.effect.position];
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].particleTransform.localPosition = controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].position;
                        yield return null;
                        mUtil.enableHeavy(controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].particle);
                        yield return null;
                        // The effect tween runs for the skill's effect time from position to
                        // target with QUAD_IN easing.
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].effect.Play(controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].skill.skill.effect.time, controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].effect.clone.set(controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].position, controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].target, mTransform.EASETYPE.QUAD_IN));
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].Play();
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].Started = true;
                        // The tween is stepped by hand: c() advances it once a frame for as long
                        // as chk() reports it is still running.
                        while (controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].effect.chk())
                        {
                            controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].effect.c();
                            yield return null;
                        }
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].Started = false;
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].Stop();
                        yield return null;
                        yield return null;
                        yield return null;
                        // As in the Stay case, endSkill is queued only after the effect has been
                        // stopped and three frames have passed.
                        mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.endSkill;
                    }
                }
                else
                {
                    // With no particle effect, endSkill is still queued after two frames, so the
                    // damage stage runs either way.
                    yield return null;
                    yield return null;
                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.endSkill;
                }
            }
            else
            {
                // Team member path: the same sequence as for the leader, reading mes[k]
                // throughout.
                yield return null;
                yield return null;
                getSkill(n, k, me, true);
                yield return null;
                yield return null;
                // The condition check for a team member takes the same participant lists in the
                // same order as the leader's.
                if (mResource.Game.mes[k].score.mdata[n].data.me.skillData == null || !Setting.SkillCondition.isGo(mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.conditionID, mResource.Game.mes[k].score.mdata[n].data.me.skillData.eData, mResource.Game.me, mResource.Game.enemy, mResource.Game.mes, mResource.Game.enemies))
                {
                    Debug.Log("MesSkillNull:" + n + " " + mResource.Game.mes[k].score.mdata[n].attribution);
                    Debug.Log(mResource.Game.mes[k].score.mdata[n].data.me.skillData);
                    // On failure a team member's score entry is closed through ScoreEnd before the
                    // skill swap, and no game task is assigned, unlike the leader's fallback.
                    controller.score.ScoreEnd(n, k, mParams.Target.Me, true);
                    mResource.Game.mes[k].exchangeSkill(mResource.Game.mes[k].score.mdata[n].attribution);
                    yield break;
                }
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                // k is zero or more here, so isCalc checks mes[k].ID before the handler's set.
                if (mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n) && skillScript.ContainsKey(mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.script].set(mResource.Game.mes[k].score.mdata[n].data.me.skillData, n, k, me);
                }
                yield return null;
                // An ended window stops the team member's skill too, without queueing endSkill.
                if (controller.specialWindow.isEnd)
                {
                    yield break;
                }
                controller.specialWindow.isShow = true;
                controller.specialWindow.cachedTransform.localScale = Vector3.zero;
                yield return null;
                controller.specialWindow.changeText(mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.text.name, mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.text.text);
                yield return null;
                controller.specialWindow.changeImage(mResource.Game.mes[k].score.mdata[n].data.me.skillData.eData.largeImage);
                yield return null;
                controller.specialWindow.UVAnime.color = mParams.attributionColor[(int)mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.attribution];
                yield return null;
                // The Me-side window is shown and hidden through its own SetActive method, while
                // the enemy window below toggles its cached GameObject.
                controller.specialWindow.SetActive(true);
                controller.specialWindow.slideInLeft.Play(controller.specialWindow.cachedGameObject, controller.specialWindow.cachedTransform, Setting.Game.SpecialWindow.AnimationTime, controller.specialWindow.slideInLeft.clone);
                while (controller.specialWindow.slideInLeft.next)
                {
                    yield return null;
                }
                controller.specialWindow.SetActive(false);
                controller.specialWindow.isShow = false;
                yield return null;
                yield return null;
                yield return null;
                // Team members share the skillAnimation table with the leader, keyed by the
                // skill's SID.
                controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill = mResource.Game.mes[k].score.mdata[n].data.me.skillData;
                controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].isTest = false;
                if (!controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].isTest && controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].audio != null)
                {
                    if (controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.sound.timing == FixedSetting.Skill.SoundTiming.Before)
                    {
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].audio.Play();
                    }
                }
                yield return null;
                yield return null;
                // The same effect condition as for the leader: EnemyType other than Me and
                // animation enabled.
                if (mResource.Game.mes[k].score.mdata[n].data.me.skillData.EnemyType != mParams.Target.Me && mResource.Mode.setting.Animation)
                {
                    if (controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay)
                    {
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].attribution = controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.skill.attribution;
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].position = mResource.Game.mes[k].score.mdata[n].data.me.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.effect.position];
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].particleTransform.localPosition = controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].position;
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].startTime = mResource.Time.seek;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].endTime = controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].startTime + mUtil.ms2s(controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.effect.time);
                        yield return null;
                        mUtil.enableHeavy(controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].particle);
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].Play();
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].Started = true;
                        // Waits on the seek clock until the endTime computed just above.
                        while (mResource.Time.seek < controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].endTime)
                        {
                            yield return null;
                        }
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].Started = false;
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].Stop();
                        yield return null;
                        yield return null;
                        yield return null;
                        mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.endSkill;
                    }
                    else
                    {
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].attribution = controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.skill.attribution;
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].position = mResource.Game.mes[k].score.mdata[n].data.me.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.MovePositionMe[mResource.Random.range(0, controller.skillEffect.MovePositionMe.Length)] : controller.skillEffect.MovePositionEnemy[mResource.Random.range(0, controller.skillEffect.MovePositionEnemy.Length)];
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].target = mResource.Game.mes[k].score.mdata[n].data.me.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.effect.position];
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].particleTransform.localPosition = controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].position;
                        yield return null;
                        mUtil.enableHeavy(controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].particle);
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].effect.Play(controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].skill.skill.effect.time, controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].effect.clone.set(controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].position, controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].target, mTransform.EASETYPE.QUAD_IN));
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].Play();
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].Started = true;
                        // The moving effect is stepped each frame until its tween reports
                        // completion.
                        while (controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].effect.chk())
                        {
                            controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].effect.c();
                            yield return null;
                        }
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].Started = false;
                        yield return null;
                        controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].Stop();
                        yield return null;
                        yield return null;
                        yield return null;
                        mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.endSkill;
                    }
                }
                else
                {
                    yield return null;
                    yield return null;
                    // With animation off, the team member still reaches endSkill after two frames.
                    mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.endSkill;
                }
            }
        }
        else
        {
            if (k < 0)
            {
                // Enemy side: the score entry under data.enemy is marked as skill-moving before
                // any waiting.
                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.isSkillMove = true;
            }
            else
            {
                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.isSkillMove = true;
            }
            // Enemy IDs decide whether the enemy's result is local; a non-local result waits on
            // the enemy's network column.
            if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
            {
                if (k < 0)
                {
                    // The deadline works as on the Me side: now plus NetworkBufferWaitTime,
                    // checked each frame.
                    float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    while (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[0].isSkillSet)
                    {
                        if ((!controller.Started) || (wtime < mResource.Time.time))
                        {
                            // The timeout tag differs per path, so network.unset receives which
                            // wait gave up.
                            mResource.Game.network.unset(mResource.Game.enemy.ID, n, "runSkillEnemy");
                            yield break;
                        }
                        yield return null;
                    }
                }
                else
                {
                    float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    while (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[0].isSkillSet)
                    {
                        if ((!controller.Started) || (wtime < mResource.Time.time))
                        {
                            mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "runSkillEnemies");
                            yield break;
                        }
                        yield return null;
                    }
                }
            }
            if (k < 0)
            {
                yield return null;
                yield return null;
                // The enemy's skill is resolved with loadCalc true after the wait, reading
                // data.enemy.
                getSkill(n, k, me, true);
                yield return null;
                yield return null;
                // For the enemy, isGo receives enemy, me, enemies and mes, so the acting side
                // comes first, the mirror of the Me call.
                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData == null || !Setting.SkillCondition.isGo(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.conditionID, mResource.Game.enemy.score.mdata[n].data.enemy.skillData.eData, mResource.Game.enemy, mResource.Game.me, mResource.Game.enemies, mResource.Game.mes))
                {
                    Debug.Log("EnemySkillNull:" + n + " " + mResource.Game.enemy.score.mdata[n].attribution);
                    Debug.Log(mResource.Game.enemy.score.mdata[n].data.enemy.skillData);
                    // The enemy failure log adds the network skill SID, showing which skill the
                    // network asked for.
                    Debug.Log(mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[0].skillSID);
                    mResource.Game.enemy.exchangeSkill(mResource.Game.enemy.score.mdata[n].attribution);
                    // The enemy fallback queues statusEffect rather than footerUpdateGage.
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusEffect;
                    yield break;
                }
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                // With k negative, isCalc checks enemy.ID; set runs here only for a local result.
                if (mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n) && skillScript.ContainsKey(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.script].set(mResource.Game.enemy.score.mdata[n].data.enemy.skillData, n, k, me);
                }
                yield return null;
                double time = 0;
                // The enemy cut-in window is optional. When it is null, the coroutine instead
                // waits Setting.GameCommon.AnimationTime on the time clock, so the pacing roughly
                // matches.
                if (controller.specialWindowEnemy != null)
                {
                    // An ended enemy window stops the skill without queueing endSkill, as on the
                    // Me side.
                    if (controller.specialWindowEnemy.isEnd)
                    {
                        yield break;
                    }
                    controller.specialWindowEnemy.isShow = true;
                    controller.specialWindowEnemy.cachedTransform.localScale = Vector3.zero;
                    yield return null;
                    controller.specialWindowEnemy.changeText(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.text.name, mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.text.text);
                    yield return null;
                    controller.specialWindowEnemy.changeImage(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.eData.largeImage);
                    yield return null;
                    controller.specialWindowEnemy.UVAnime.color = mParams.attributionColor[(int)mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.attribution];
                    yield return null;
                    // The enemy window is toggled through its cached GameObject.
                    controller.specialWindowEnemy.cachedGameObject.SetActive(true);
                    controller.specialWindowEnemy.slideInLeft.Play(controller.specialWindowEnemy.cachedGameObject, controller.specialWindowEnemy.cachedTransform, Setting.Game.SpecialWindow.AnimationTime, controller.specialWindowEnemy.slideInLeft.clone);
                    while (controller.specialWindowEnemy.slideInLeft.next)
                    {
                        yield return null;
                    }
                    controller.specialWindowEnemy.cachedGameObject.SetActive(false);
                    controller.specialWindowEnemy.isShow = false;
                    yield return null;
                    yield return null;
                    yield return null;
                }
                else
                {
                    // For example, with time at 20.0 and ms2s(AnimationTime) returning 1.2, time
                    // is 21.2, and the loop yields until the clock passes 21.2.
                    time = mResource.Time.time + mUtil.ms2s((float)Setting.GameCommon.AnimationTime);
                    while (time >= mResource.Time.time)
                    {
                        yield return null;
                    }
                    yield return null;
                    yield return null;
                }
                // Enemy skills use the separate skillAnimationEnemy table, keyed by SID as well.
                controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill = mResource.Game.enemy.score.mdata[n].data.enemy.skillData;
                controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].isTest = false;
                if (!controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].isTest && controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].audio != null)
                {
                    if (controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.sound.timing == FixedSetting.Skill.SoundTiming.Before)
                    {
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].audio.Play();
                    }
                }
                yield return null;
                yield return null;
                // The enemy's effect plays when its EnemyType differs from Enemy, the mirror of
                // the Me-side test.
                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData.EnemyType != mParams.Target.Enemy && mResource.Mode.setting.Animation)
                {
                    if (controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay)
                    {
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].attribution = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.skill.attribution;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].position = mResource.Game.enemy.score.mdata[n].data.enemy.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.position];
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].particleTransform.localPosition = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].position;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].startTime = mResource.Time.seek;
                        // endTime is startTime plus the converted effect time, checked against
                        // seek as on the Me side.
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].endTime = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].startTime + mUtil.ms2s(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.time);
                        yield return null;
                        mUtil.enableHeavy(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].particle);
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].Play();
                        // The enemy path spends one extra frame between Play and raising Started.
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].Started = true;
                        while (mResource.Time.seek < controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].endTime)
                        {
                            yield return null;
                        }
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].Started = false;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].Stop();
                        yield return null;
                        yield return null;
                        yield return null;
                        // As on the Me side, endSkill for the enemy entry is queued after Stop and
                        // three frames.
                        mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.endSkill;
                    }
                    else
                    {
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].attribution = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.skill.attribution;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].position = mResource.Game.enemy.score.mdata[n].data.enemy.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.MovePositionMe[mResource.Random.range(0, controller.skillEffect.MovePositionMe.Length)] : controller.skillEffect.MovePositionEnemy[mResource.Random.range(0, controller.skillEffect.MovePositionEnemy.Length)];
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].target = mResource.Game.enemy.score.mdata[n].data.enemy.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.position];
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].particleTransform.localPosition = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].position;
                        yield return null;
                        mUtil.enableHeavy(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].particle);
                        yield return null;
                        // The enemy's moving effect uses the same tween setup, from a random move
                        // position to the fixed target.
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].effect.Play(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.time, controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].effect.clone.set(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].position, controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].target, mTransform.EASETYPE.QUAD_IN));
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].Play();
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].Started = true;
                        while (controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].effect.chk())
                        {
                            controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].effect.c();
                            yield return null;
                        }
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].Started = false;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].Stop();
                        yield return null;
                        yield return null;
                        yield return null;
                        mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.endSkill;
                    }
                }
                else
                {
                    yield return null;
                    yield return null;
                    // With animation off, the enemy still reaches endSkill after two frames.
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.endSkill;
                }
            }
            else
            {
                yield return null;
                yield return null;
                // Enemy team member path, reading enemies[k] and data.enemy throughout.
                getSkill(n, k, me, true);
                yield return null;
                yield return null;
                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData == null || !Setting.SkillCondition.isGo(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.conditionID, mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.eData, mResource.Game.enemy, mResource.Game.me, mResource.Game.enemies, mResource.Game.mes))
                {
                    Debug.Log("EnemiesSkillNull:" + n + " " + mResource.Game.enemies[k].score.mdata[n].attribution);
                    Debug.Log(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData);
                    // On failure an enemy team member's entry is closed with ScoreEnd for the
                    // Enemy side, and no task is queued.
                    controller.score.ScoreEnd(n, k, mParams.Target.Enemy, true);
                    mResource.Game.enemies[k].exchangeSkill(mResource.Game.enemies[k].score.mdata[n].attribution);
                    yield break;
                }
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                // k is zero or more, so the isCalc check uses enemies[k].ID.
                if (mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n) && skillScript.ContainsKey(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.script].set(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData, n, k, me);
                }
                yield return null;
                double time = 0;
                if (controller.specialWindowEnemy != null)
                {
                    if (controller.specialWindowEnemy.isEnd)
                    {
                        yield break;
                    }
                    controller.specialWindowEnemy.isShow = true;
                    controller.specialWindowEnemy.cachedTransform.localScale = Vector3.zero;
                    yield return null;
                    controller.specialWindowEnemy.changeText(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.text.name, mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.text.text);
                    yield return null;
                    controller.specialWindowEnemy.changeImage(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.eData.largeImage);
                    yield return null;
                    controller.specialWindowEnemy.UVAnime.color = mParams.attributionColor[(int)mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.attribution];
                    yield return null;
                    controller.specialWindowEnemy.cachedGameObject.SetActive(true);
                    controller.specialWindowEnemy.slideInLeft.Play(controller.specialWindowEnemy.cachedGameObject, controller.specialWindowEnemy.cachedTransform, Setting.Game.SpecialWindow.AnimationTime, controller.specialWindowEnemy.slideInLeft.clone);
                    while (controller.specialWindowEnemy.slideInLeft.next)
                    {
                        yield return null;
                    }
                    controller.specialWindowEnemy.cachedGameObject.SetActive(false);
                    controller.specialWindowEnemy.isShow = false;
                    yield return null;
                    yield return null;
                    yield return null;
                }
                else
                {
                    // Without an enemy window, a fixed AnimationTime wait stands in for the
                    // slide-in.
                    time = mResource.Time.time + mUtil.ms2s((float)Setting.GameCommon.AnimationTime);
                    while (time >= mResource.Time.time)
                    {
                        yield return null;
                    }
                    yield return null;
                    yield return null;
                }
                // Enemy team members also use the skillAnimationEnemy slot keyed by SID.
                controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill = mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData;
                controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].isTest = false;
                if (!controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].isTest && controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].audio != null)
                {
                    if (controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.sound.timing == FixedSetting.Skill.SoundTiming.Before)
                    {
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].audio.Play();
                    }
                }
                yield return null;
                yield return null;
                // The effect condition matches the enemy leader's: EnemyType other than Enemy, and
                // animation on.
                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.EnemyType != mParams.Target.Enemy && mResource.Mode.setting.Animation)
                {
                    if (controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.type == FixedSetting.Skill.AnimationType.Stay)
                    {
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].attribution = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.skill.attribution;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].position = mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.position];
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].particleTransform.localPosition = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].position;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].startTime = mResource.Time.seek;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].endTime = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].startTime + mUtil.ms2s(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.time);
                        yield return null;
                        mUtil.enableHeavy(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].particle);
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].Play();
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].Started = true;
                        while (mResource.Time.seek < controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].endTime)
                        {
                            yield return null;
                        }
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].Started = false;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].Stop();
                        yield return null;
                        yield return null;
                        yield return null;
                        mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.endSkill;
                    }
                    else
                    {
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].attribution = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.skill.attribution;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].position = mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.MovePositionMe[mResource.Random.range(0, controller.skillEffect.MovePositionMe.Length)] : controller.skillEffect.MovePositionEnemy[mResource.Random.range(0, controller.skillEffect.MovePositionEnemy.Length)];
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].target = mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.EnemyType == mParams.Target.Me ? controller.skillEffect.PotisionMe[controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.position] : controller.skillEffect.PotisionEnemy[controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.position];
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].particleTransform.localPosition = controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].position;
                        yield return null;
                        mUtil.enableHeavy(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].particle);
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].effect.Play(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].skill.skill.effect.time, controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].effect.clone.set(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].position, controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].target, mTransform.EASETYPE.QUAD_IN));
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].Play();
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].Started = true;
                        while (controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].effect.chk())
                        {
                            controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].effect.c();
                            yield return null;
                        }
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].Started = false;
                        yield return null;
                        controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].Stop();
                        yield return null;
                        yield return null;
                        yield return null;
                        // The moving-effect case ends by queueing endSkill for the enemy team
                        // member's entry.
                        mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.endSkill;
                    }
                }
                else
                {
                    yield return null;
                    yield return null;
                    mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.endSkill;
                }
            }
        }
        // After every branch, the enumerator produces one final value, -1, before it finishes.
        yield return -1;
    }

    /// <summary>
    /// Shorthand for the single participant: forwards with k = -1.
    /// </summary>
    public IEnumerator endSkill(int n, mParams.Target target) { return endSkill(n, -1, target); }
    /// <summary>
    /// Finishes a skill for entry n. It releases the particle and runs a small GC pass when the
    /// effect played, and waits for the network skill and damage flags when the result is not
    /// local. Then it calls the handler's set for non-local results, since runSkill already did so
    /// for local ones, and finally the handler's damage. It reads skillData without a null check,
    /// so it expects runSkill to have resolved the entry. A network timeout calls unset and skips
    /// both handler calls.
    /// </summary>
    public IEnumerator endSkill(int n, int k, mParams.Target me)
    {
        // The same one-frame delay and retiredStop check as in runSkill.
        yield return null; if (controller.retiredStop) yield break;
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS()) yield return null;
        
        if (me == mParams.Target.Me)
        {
            if (k < 0)
            {
                // This condition matches the one under which runSkill enabled the particle, so
                // disableHeavy releases exactly what was enabled.
                if (mResource.Game.me.score.mdata[n].data.me.skillData.EnemyType != mParams.Target.Me && mResource.Mode.setting.Animation)
                {
                    mUtil.disableHeavy(controller.skillEffect.skillAnimation[mResource.Game.me.score.mdata[n].data.me.skillData.SID].particle);
                    yield return null;
                    yield return null;
                    // A small GC pass runs between pairs of yields, after the particle is
                    // released.
                    mFreeMemory.execGameMiniGC();
                    yield return null;
                    yield return null;
                }
                // Non-local results must wait for both the skill and the damage flags, because
                // damage values come from the network record too.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                {
                    if (k < 0)
                    {
                        // Here the deadline is again now plus NetworkBufferWaitTime. The loop
                        // continues while either flag is missing, so both must arrive before time
                        // passes the deadline.
                        float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                        while (
                            (!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[0].isSkillSet) ||
                            (!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[0].isSkillDamageSet)
                            )
                        {
                            if ((!controller.Started) || (wtime < mResource.Time.time))
                            {
                                // On timeout the entry is unset and neither set nor damage runs.
                                mResource.Game.network.unset(mResource.Game.me.ID, n, "endSkillMe");
                                yield break;
                            }
                            yield return null;
                        }
                    }
                    else
                    {
                        float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                        while (
                            (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[0].isSkillSet) ||
                            (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[0].isSkillDamageSet)
                            )
                        {
                            if ((!controller.Started) || (wtime < mResource.Time.time))
                            {
                                mResource.Game.network.unset(mResource.Game.mes[k].ID, n, "endSkillMes");
                                yield break;
                            }
                            yield return null;
                        }
                    }
                }
                // set runs here only for network results, the counterpart of runSkill applying it
                // only for local ones.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n) && skillScript.ContainsKey(mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.script].set(mResource.Game.me.score.mdata[n].data.me.skillData, n, k, me);
                }
                // damage runs whenever the skill's script has a handler, whether the result is
                // local or not.
                if (skillScript.ContainsKey(mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.me.score.mdata[n].data.me.skillData.skill.skill.script].damage(mResource.Game.me.score.mdata[n].data.me.skillData, n, k, me);
                }
            }
            else
            {
                // Team member path; the particle is released under the same condition runSkill
                // used to enable it.
                if (mResource.Game.mes[k].score.mdata[n].data.me.skillData.EnemyType != mParams.Target.Me && mResource.Mode.setting.Animation)
                {
                    mUtil.disableHeavy(controller.skillEffect.skillAnimation[mResource.Game.mes[k].score.mdata[n].data.me.skillData.SID].particle);
                    yield return null;
                    yield return null;
                    mFreeMemory.execGameMiniGC();
                    yield return null;
                    yield return null;
                }
                // k is zero or more in this branch, so isCalc checks mes[k].ID.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                {
                    if (k < 0)
                    {
                        float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                        while (
                            (!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[0].isSkillSet) ||
                            (!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[0].isSkillDamageSet)
                            )
                        {
                            if ((!controller.Started) || (wtime < mResource.Time.time))
                            {
                                mResource.Game.network.unset(mResource.Game.me.ID, n, "ensSkillMe");
                                yield break;
                            }
                            yield return null;
                        }
                    }
                    else
                    {
                        // The team member waits on its own network column for both the skill and
                        // damage flags.
                        float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                        while (
                            (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[0].isSkillSet) ||
                            (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[0].isSkillDamageSet)
                            )
                        {
                            if ((!controller.Started) || (wtime < mResource.Time.time))
                            {
                                mResource.Game.network.unset(mResource.Game.mes[k].ID, n, "endSkillMes");
                                yield break;
                            }
                            yield return null;
                        }
                    }
                }
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n) && skillScript.ContainsKey(mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.script))
                {
                    // Network-sourced team member skills get their set here before damage.
                    skillScript[mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.script].set(mResource.Game.mes[k].score.mdata[n].data.me.skillData, n, k, me);
                }
                if (skillScript.ContainsKey(mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.mes[k].score.mdata[n].data.me.skillData.skill.skill.script].damage(mResource.Game.mes[k].score.mdata[n].data.me.skillData, n, k, me);
                }
            }
        }
        else
        {
            // Enemy path: when the effect played, the coroutine first waits AnimationTime on the
            // time clock before releasing the particle.
            if (k < 0)
            {
                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillData.EnemyType != mParams.Target.Enemy && mResource.Mode.setting.Animation)
                {
                    // For example, with time at 30.0 and ms2s(AnimationTime) returning 1.0, the
                    // particle is released once time passes 31.0.
                    double time = mResource.Time.time + mUtil.ms2s((float)Setting.GameCommon.AnimationTime);
                    while (time >= mResource.Time.time)
                    {
                        yield return null;
                    }
                    mUtil.disableHeavy(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.SID].particle);
                    yield return null;
                    yield return null;
                    mFreeMemory.execGameMiniGC();
                    yield return null;
                    yield return null;
                }
                // The enemy's network wait also needs both the skill and damage flags.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                {
                    if (k < 0)
                    {
                        float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                        while (
                            (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[0].isSkillSet) ||
                            (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[0].isSkillDamageSet)
                            )
                        {
                            if ((!controller.Started) || (wtime < mResource.Time.time))
                            {
                                mResource.Game.network.unset(mResource.Game.enemy.ID, n, "ensSkillEnemy");
                                yield break;
                            }
                            yield return null;
                        }
                    }
                    else
                    {
                        float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                        while (
                            (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[0].isSkillSet) ||
                            (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[0].isSkillDamageSet)
                            )
                        {
                            if ((!controller.Started) || (wtime < mResource.Time.time))
                            {
                                mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "ensSkillEnemies");
                                yield break;
                            }
                            yield return null;
                        }
                    }
                }
                // Enemy network results get set here; local ones already had it in runSkill.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n) && skillScript.ContainsKey(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.script].set(mResource.Game.enemy.score.mdata[n].data.enemy.skillData, n, k, me);
                }
                // The enemy's damage handler runs whenever a handler exists for the script.
                if (skillScript.ContainsKey(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.script].damage(mResource.Game.enemy.score.mdata[n].data.enemy.skillData, n, k, me);
                }
            }
            else
            {
                // The enemy team member also waits AnimationTime before releasing its particle.
                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.EnemyType != mParams.Target.Enemy && mResource.Mode.setting.Animation)
                {
                    double time = mResource.Time.time + mUtil.ms2s((float)Setting.GameCommon.AnimationTime);
                    while (time >= mResource.Time.time)
                    {
                        yield return null;
                    }
                    mUtil.disableHeavy(controller.skillEffect.skillAnimationEnemy[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.SID].particle);
                    yield return null;
                    yield return null;
                    mFreeMemory.execGameMiniGC();
                    yield return null;
                    yield return null;
                }
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                {
                    if (k < 0)
                    {
                        float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                        while (
                            (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[0].isSkillSet) ||
                            (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[0].isSkillDamageSet)
                            )
                        {
                            if ((!controller.Started) || (wtime < mResource.Time.time))
                            {
                                mResource.Game.network.unset(mResource.Game.enemy.ID, n, "endSkillEnemy");
                                yield break;
                            }
                            yield return null;
                        }
                    }
                    else
                    {
                        float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                        while (
                            (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[0].isSkillSet) ||
                            (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[0].isSkillDamageSet)
                            )
                        {
                            if ((!controller.Started) || (wtime < mResource.Time.time))
                            {
                                mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "endSkillEnemies");
                                yield break;
                            }
                            yield return null;
                        }
                    }
                }
                // Enemy team member: set for network results, then damage below.
                if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n) && skillScript.ContainsKey(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.script].set(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData, n, k, me);
                }
                if (skillScript.ContainsKey(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.script))
                {
                    skillScript[mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.script].damage(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData, n, k, me);
                }
            }
        }
        // Every path that reaches the end produces a final -1.
        yield return -1;
    }

    /// <summary>
    /// Shorthand for the single participant: forwards with k = -1.
    /// </summary>
    public IEnumerator addSkill(int n, mParams.Target target) { return addSkill(n, -1, target); }
    /// <summary>
    /// Plays the chain of follow-up skills hanging off entry n's skill. addSkillData starts at the
    /// main skill, and each loop pass waits AdditionalWaitTime and steps to additionalData. It
    /// checks the condition, waits for that follow-up's network slot when needed, applies set and
    /// damage, and shows damage, buff, debuff, miss or cure feedback chosen by damageType and
    /// isReflect. The loop repeats while the current follow-up names a further additionalSkill.
    /// Afterwards the skill is swapped by attribution, and the leader queues its next task while a
    /// team member is closed through ScoreEnd.
    /// </summary>
    public IEnumerator addSkill(int n, int k, mParams.Target me)
    {
        yield return null; if (controller.retiredStop) yield break;
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS()) yield return null;
        
        if (me == mParams.Target.Me)
        {
            int fullN = k < 0 ? mResource.Game.me.score.mdata[n].itemFullNum : mResource.Game.mes[k].score.mdata[n].itemFullNum;
            if (k < 0)
            {
                // Starting from the main skill means the first pass steps straight to its first
                // follow-up.
                mResource.Game.me.score.mdata[n].data.me.addSkillData = mResource.Game.me.score.mdata[n].data.me.skillData;
            }
            else
            {
                mResource.Game.mes[k].score.mdata[n].data.me.addSkillData = mResource.Game.mes[k].score.mdata[n].data.me.skillData;
            }
            do
            {
                // The wait uses the tick clock. For example, with tick at 5.0 and
                // ms2s(AdditionalWaitTime) returning 0.5, the next follow-up starts once tick
                // passes 5.5.
                double time = mResource.Time.tick + mUtil.ms2s((float)Setting.GameCommon.AdditionalWaitTime);
                while (time >= mResource.Time.tick)
                {
                    yield return null;
                }
                yield return null;
                if (k < 0)
                {
                    // Each pass replaces addSkillData with the next link in the chain, so the
                    // previous follow-up is no longer reachable from this field.
                    mResource.Game.me.score.mdata[n].data.me.addSkillData = mResource.Game.me.score.mdata[n].data.me.addSkillData.additionalData;
                    yield return null;
                    // The end of the chain (null) and a failed condition share one exit. The Me
                    // side tests the follow-up's own conditionID against the main skill's eData.
                    if (mResource.Game.me.score.mdata[n].data.me.addSkillData == null || !Setting.SkillCondition.isGo(mResource.Game.me.score.mdata[n].data.me.addSkillData.skill.skill.conditionID, mResource.Game.me.score.mdata[n].data.me.skillData.eData, mResource.Game.me, mResource.Game.enemy, mResource.Game.mes, mResource.Game.enemies))
                    {
                        // The leader's fallback matches runSkill's: swap the skill by attribution
                        // and queue footerUpdateGage.
                        mResource.Game.me.exchangeSkill(mResource.Game.me.score.mdata[n].attribution);
                        mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.footerUpdateGage;
                        yield break;
                    }
                    // A follow-up with a non-empty conditionID gets its own add window before it
                    // is applied.
                    if (!string.IsNullOrEmpty(mResource.Game.me.score.mdata[n].data.me.addSkillData.skill.skill.conditionID))
                    {
                        // Two add windows alternate: the index is incremented and wrapped past 1.
                        // Starting from 0 it becomes 1; starting from 1 it becomes 2 and is reset
                        // to 0.
                        if (++controller.specialAddWindowSeq > 1)
                        {
                            controller.specialAddWindowSeq = 0;
                        }
                        controller.specialAddWindow[controller.specialAddWindowSeq].isShow = true;
                        // setPlay receives the main skill data and returns the task handed to the
                        // game task. The coroutine then waits until that window clears isShow.
                        mResource.Thread.gameTask = controller.specialAddWindow[controller.specialAddWindowSeq].setPlay(mResource.Game.me.score.mdata[n].data.me.skillData);
                        while (controller.specialAddWindow[controller.specialAddWindowSeq].isShow)
                        {
                            yield return null;
                        }
                    }
                    // k is negative in this branch, so isCalc checks me.ID.
                    if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                    {
                        if (k < 0)
                        {
                            float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                            // A follow-up's network flag sits at its additionalPoint slot, not at
                            // slot 0, so each link waits on its own slot.
                            while (!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[mResource.Game.me.score.mdata[n].data.me.addSkillData.additionalPoint].isSkillSet)
                            {
                                if ((!controller.Started) || (wtime < mResource.Time.time))
                                {
                                    // A timeout unsets the entry and abandons the rest of the
                                    // chain, including the final skill swap.
                                    mResource.Game.network.unset(mResource.Game.me.ID, n, "addSkillMe");
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                        else
                        {
                            float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                            while (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.additionalPoint].isSkillSet)
                            {
                                if ((!controller.Started) || (wtime < mResource.Time.time))
                                {
                                    mResource.Game.network.unset(mResource.Game.mes[k].ID, n, "addSkillMes");
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                    }
                    // Each follow-up gets its own set call, with its target resolved relative to
                    // the acting side.
                    mResource.Game.me.score.mdata[n].data.me.addSkillData.set(mResource.Game.me.score.mdata[n].data.me.scoreData, me, 0, mParams.getTarget(mResource.Game.me.score.mdata[n].data.me.addSkillData.skill.skill.target, me), 0);
                    // Every follow-up copies isReflect from the main skill, so the whole chain
                    // shows feedback on the same side.
                    mResource.Game.me.score.mdata[n].data.me.addSkillData.isReflect = mResource.Game.me.score.mdata[n].data.me.skillData.isReflect;
                    yield return null;
                    yield return null;
                    // Follow-ups apply set and damage immediately, with no separate endSkill
                    // stage.
                    if (skillScript.ContainsKey(mResource.Game.me.score.mdata[n].data.me.addSkillData.skill.skill.script))
                    {
                        skillScript[mResource.Game.me.score.mdata[n].data.me.addSkillData.skill.skill.script].set(mResource.Game.me.score.mdata[n].data.me.addSkillData, n, k, me);
                        skillScript[mResource.Game.me.score.mdata[n].data.me.addSkillData.skill.skill.script].damage(mResource.Game.me.score.mdata[n].data.me.addSkillData, n, k, me);
                    }
                }
                else
                {
                    // Team member chain: steps mes[k]'s addSkillData to its next follow-up.
                    mResource.Game.mes[k].score.mdata[n].data.me.addSkillData = mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.additionalData;
                    yield return null;
                    if (mResource.Game.mes[k].score.mdata[n].data.me.addSkillData == null || !Setting.SkillCondition.isGo(mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.skill.skill.conditionID, mResource.Game.mes[k].score.mdata[n].data.me.skillData.eData, mResource.Game.me, mResource.Game.enemy, mResource.Game.mes, mResource.Game.enemies))
                    {
                        // A team member's chain ends through ScoreEnd and the skill swap, and no
                        // game task is assigned.
                        controller.score.ScoreEnd(n, k, mParams.Target.Me, true);
                        mResource.Game.mes[k].exchangeSkill(mResource.Game.mes[k].score.mdata[n].attribution);
                        yield break;
                    }
                    if (!string.IsNullOrEmpty(mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.skill.skill.conditionID))
                    {
                        // The team member uses the same alternating add-window index as the
                        // leader.
                        if (++controller.specialAddWindowSeq > 1)
                        {
                            controller.specialAddWindowSeq = 0;
                        }
                        controller.specialAddWindow[controller.specialAddWindowSeq].isShow = true;
                        mResource.Thread.gameTask = controller.specialAddWindow[controller.specialAddWindowSeq].setPlay(mResource.Game.mes[k].score.mdata[n].data.me.skillData);
                        while (controller.specialAddWindow[controller.specialAddWindowSeq].isShow)
                        {
                            yield return null;
                        }
                    }
                    // k is zero or more here, so isCalc checks mes[k].ID.
                    if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.me.ID : mResource.Game.mes[k].ID, n))
                    {
                        if (k < 0)
                        {
                            float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                            while (!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].skill[mResource.Game.me.score.mdata[n].data.me.addSkillData.additionalPoint].isSkillSet)
                            {
                                if ((!controller.Started) || (wtime < mResource.Time.time))
                                {
                                    mResource.Game.network.unset(mResource.Game.me.ID, n, "addSkillMe");
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                        else
                        {
                            float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                            // The team member waits on its own column at the follow-up's
                            // additionalPoint slot.
                            while (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].skill[mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.additionalPoint].isSkillSet)
                            {
                                if ((!controller.Started) || (wtime < mResource.Time.time))
                                {
                                    mResource.Game.network.unset(mResource.Game.mes[k].ID, n, "addSkillMes");
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                    }
                    mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.set(mResource.Game.mes[k].score.mdata[n].data.me.scoreData, me, 0, mParams.getTarget(mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.skill.skill.target, me), 0);
                    mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.isReflect = mResource.Game.mes[k].score.mdata[n].data.me.skillData.isReflect;
                    yield return null;
                    yield return null;
                    if (skillScript.ContainsKey(mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.skill.skill.script))
                    {
                        skillScript[mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.skill.skill.script].set(mResource.Game.mes[k].score.mdata[n].data.me.addSkillData, n, k, me);
                        // For team members the handler's damageProcess is called after set, in
                        // place of damage.
                        skillScript[mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.skill.skill.script].damageProcess(mResource.Game.mes[k].score.mdata[n].data.me.addSkillData, n, k, me);
                    }
                }
                yield return null;
                yield return null;
                // atr stays 0 in this method, so every feedback below uses animation group 0.
                int atr = 0;
                // The conditional picks the leader's or the team member's data record, and the
                // damageType of the current follow-up picks the feedback.
                if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damageType == GameScoreEffect.DamageEffectType.Skill)
                {
                    // A reflected damaging follow-up on the Me side lands on the Me side: the 3D
                    // view flashes, the root panel shakes and the Me HP gauge animates.
                    if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.isReflect)
                    {
                        yield return null;
                        // The damage label slots form a ring. For example, with Count at 4 the
                        // index runs 0, 1, 2, 3 and then back to 0, so a label is reused only
                        // after three others.
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        // Both the cure and damage tweens of the reused slot are toggled with
                        // OnPlayPause before the slot is set up again.
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        // Critical feedback needs both a Crytical result and damageAdjust above 1;
                        // otherwise the normal damage sound plays. Either sound is skipped while
                        // it is already playing, so overlapping hits do not restart it.
                        if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1)
                        {
                            if (!controller.audio.DamageCrytical.isPlaying)
                            {
                                controller.audio.DamageCrytical.Play();
                            }
                        }
                        else
                        {
                            if (!controller.audio.Damage.isPlaying)
                            {
                                controller.audio.Damage.Play();
                            }
                        }
                        // The label gets a gradient from the start and end arrays indexed by the
                        // follow-up's attribution.
                        mLayout.setLabelGradiate(mParams.attributionGradStart[(int)(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.skill.skill.attribution], mParams.attributionGradEnd[(int)(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.skill.skill.attribution], controller.skillEffect.damageAnimation[atr][seq].label);
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1 ? (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize) : (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize);
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            // Portrait and landscape use different label positions, and the
                            // animation below starts at the matching one.
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
                        }
                        yield return null;
                        // A damage flash one frame long: the 3D view is switched into damage and
                        // back on the next frame.
                        controller.threeD.setDamage(true);
                        yield return null;
                        controller.threeD.setDamage(false);
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            // The damage number tweens from the chosen position over AnimationTime
                            // on the time clock.
                            controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation[atr][seq].anime.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionEnemy), EffectController.TimeResource.Time);
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation[atr][seq].anime.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape), EffectController.TimeResource.Time);
                        }
                        // Screen shake runs only with animations enabled, and Test targets use the
                        // shorter TestTime.
                        if (mResource.Mode.setting.Animation)
                        {
                            controller.effect.Shake.Play(mResource.Instance.rootPanel.cachedGameObject, mResource.Instance.rootPanel.cachedTransform, (me == mParams.Target.Test ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime), controller.effect.Shake.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1 ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Time);
                        }
                        yield return null;
                        // The gauge tweens from the stored gageSize to the current me.life, and
                        // gageSize is updated at once so the next animation starts where this one
                        // ends.
                        controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale));
                        controller.myGUI.gageSize = mResource.Game.me.life;
                        // Both loops step the gauge and the number until the number's tween ends;
                        // the shake is only stepped when it was started.
                        if (mResource.Mode.setting.Animation)
                        {
                            while (controller.skillEffect.damageAnimation[atr][seq].anime.chk())
                            {
                                controller.effect.MyHPGage.c();
                                controller.skillEffect.damageAnimation[atr][seq].anime.c();
                                controller.effect.Shake.c();
                                yield return null;
                            }
                        }
                        else
                        {
                            while (controller.skillEffect.damageAnimation[atr][seq].anime.chk())
                            {
                                controller.effect.MyHPGage.c();
                                controller.skillEffect.damageAnimation[atr][seq].anime.c();
                                yield return null;
                            }
                        }
                        controller.myGUI.changeColor();
                        // The root panel is put back at zero after the shake, so a shake cut short
                        // cannot leave it offset.
                        mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero;
                        yield return null;
                        // disableLight balances the enableLight called before the number played.
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                    }
                    else
                    {
                        // The non-reflected case lands on the enemy side: the enemy image and each
                        // team member play a damage motion, and the enemy HP gauge animates.
                        yield return null;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        yield return null;
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        yield return null;
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        yield return null;
                        if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1)
                        {
                            if (!controller.audio.DamageCrytical.isPlaying)
                            {
                                controller.audio.DamageCrytical.Play();
                            }
                        }
                        else
                        {
                            if (!controller.audio.Damage.isPlaying)
                            {
                                controller.audio.Damage.Play();
                            }
                        }
                        mLayout.setLabelGradiate(mParams.attributionGradStart[(int)(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.skill.skill.attribution], mParams.attributionGradEnd[(int)(k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.skill.skill.attribution], controller.skillEffect.damageAnimation[atr][seq].label);
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1 ? Setting.Game.SkillEffect.DamageAnimation.FontSizeCrytical : Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;

                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
                        }
                        yield return null;
                        // The enemy image is put into damage state, its motion effect is armed and
                        // stopped a frame later, and then damage state is cleared.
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
                        // enemyTeam is indexed with the length of mResource.Game.enemies, so it
                        // must hold at least that many entries.
                        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                        {
                            for (int t = 0; t < mResource.Game.enemies.Length; t++)
                            {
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
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation[atr][seq].anime.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.Position), EffectController.TimeResource.Time);
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation[atr][seq].anime.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionLandscape), EffectController.TimeResource.Time);
                        }
                        yield return null;
                        // The enemy gauge tweens from its stored gageSize to enemy.life, and
                        // gageSize is updated afterwards.
                        controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale));
                        yield return null;
                        // Body motions run on the seek clock while the number and gauges run on
                        // the time clock, and the shake strength follows the same critical test as
                        // the sound.
                        controller.enemyImage.motionEffect.effect.damage.Play(controller.enemyImage.cachedGameObject, controller.enemyImage.charaImage.cachedTransform, Setting.Game.Motion.Damage.AnimationTime, controller.enemyImage.motionEffect.effect.damage.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1 ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Seek);
                        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                        {
                            for (int t = 0; t < mResource.Game.enemies.Length; t++)
                            {
                                controller.enemyTeam[t].motionEffect.effect.damage.Play(controller.enemyTeam[t].cachedGameObject, controller.enemyTeam[t].charaImage.cachedTransform, Setting.Game.Motion.Damage.AnimationTime, controller.enemyTeam[t].motionEffect.effect.damage.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).damageAdjust > 1 ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Seek);
                            }
                        }
                        controller.enemyGUI.gageSize = mResource.Game.enemy.life;
                        // The loop steps the gauge, the enemy motion, the number and every team
                        // motion until the number's tween ends.
                        while (controller.skillEffect.damageAnimation[atr][seq].anime.chk())
                        {
                            controller.effect.EnemyHPGage.c();
                            controller.enemyImage.motionEffect.effect.damage.c();
                            controller.skillEffect.damageAnimation[atr][seq].anime.c();
                            if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                            {
                                for (int t = 0; t < mResource.Game.enemies.Length; t++)
                                {
                                    controller.enemyTeam[t].motionEffect.effect.damage.c();
                                }
                            }
                            yield return null;
                        }
                        controller.enemyGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                        // Motion flags are cleared and each image is returned to its end pose,
                        // with one frame between team members.
                        controller.enemyImage.motionEffect.isPlaying = false;
                        controller.enemyImage.motionEffect.damagePlaying = false;
                        controller.enemyImage.motionEffect.setEnd(controller.enemyImage.charaImage);
                        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                        {
                            for (int t = 0; t < mResource.Game.enemies.Length; t++)
                            {
                                yield return null;
                                controller.enemyTeam[t].motionEffect.isPlaying = false;
                                controller.enemyTeam[t].motionEffect.damagePlaying = false;
                                controller.enemyTeam[t].motionEffect.setEnd(controller.enemyTeam[t].charaImage);
                            }
                        }
                    }
                }
                else if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damageType == GameScoreEffect.DamageEffectType.Buff)
                {
                    // For Buff follow-ups, the reflected case shows status text on the enemy text
                    // slot, whose second label mirrors the first.
                    if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.isReflect)
                    {
                        yield return null;
                        atr = 0;
                        controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
                        yield return null;
                        // The text is the entry for the skill's condition, or NONE when the enemy
                        // entry is flagged updateOnly.
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? mParams.StatusEffect.NONE : (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.skill.skill.condition];
                        controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
                        mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                        yield return null;
                        // The text tween width is sized from the label text with the enemy
                        // animation scale and font size.
                        controller.skillEffect.textAnimationEnemy[atr].anime.Play(controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size)));
                        // The coroutine waits until the text tween reports no next step, then
                        // releases the label.
                        while (controller.skillEffect.textAnimationEnemy[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                        yield return null;
                    }
                    else
                    {
                        // The non-reflected Buff shows on the Me text slot. Here the NONE choice
                        // depends on the Me entry's updateOnly, and landscape borrows the enemy
                        // animation settings.
                        yield return null;
                        atr = 0;
                        controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[(k < 0 ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? mParams.StatusEffect.NONE : (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.skill.skill.condition];
                        mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimation[atr].anime.Play(controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size)));
                        while (controller.skillEffect.textAnimation[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                    }
                }
                else if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damageType == GameScoreEffect.DamageEffectType.DeBuff)
                {
                    // A reflected DeBuff uses the Me text slot with the enemy's updateOnly flag;
                    // the non-reflected case below uses the enemy slot with the Me flag.
                    if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.isReflect)
                    {
                        yield return null;
                        atr = 0;
                        controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? mParams.StatusEffect.NONE : (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.skill.skill.condition];
                        mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimation[atr].anime.Play(controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size)));
                        while (controller.skillEffect.textAnimation[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                    }
                    else
                    {
                        yield return null;
                        atr = 0;
                        controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
                        yield return null;
                        // The enemy text slot copies its text into eLabel as well before it plays.
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[(k < 0 ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? mParams.StatusEffect.NONE : (k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.skill.skill.condition];
                        controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
                        mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].anime.Play(controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size)));
                        while (controller.skillEffect.textAnimationEnemy[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                    }
                }
                else if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damageType == GameScoreEffect.DamageEffectType.SkillMiss)
                {
                    // A missed follow-up shows the Miss text: on the Me slot when reflected, on
                    // the enemy slot otherwise.
                    if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.isReflect)
                    {
                        atr = 0;
                        yield return null;
                        controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
                        yield return null;
                        // The Miss entry of textAnimationData is shown regardless of updateOnly.
                        controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
                        mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimation[atr].anime.Play(controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size)));
                        while (controller.skillEffect.textAnimation[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                    }
                    else
                    {
                        atr = 0;
                        controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
                        controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
                        mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].anime.Play(controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size)));
                        while (controller.skillEffect.textAnimationEnemy[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                    }
                }
                else if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damageType == GameScoreEffect.DamageEffectType.SkillCure)
                {
                    // A reflected SkillCure heals the Me side: the cure number plays at the
                    // enemy-side label position and the Me gauge animates. The Cure sound plays
                    // here but not in the non-reflected branch.
                    if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.isReflect)
                    {
                        yield return null;
                        atr = 0;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        if (!controller.audio.Cure.isPlaying)
                        {
                            controller.audio.Cure.Play();
                        }
                        yield return null;
                        // Portrait and landscape pick different font sizes for the cure number.
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
                        }
                        yield return null;
                        // Cure numbers always use the gradient at index 1, not the skill's
                        // attribution.
                        mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        // The cure tween starts from wherever the label was just placed and shows
                        // the follow-up's damage value.
                        controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time);
                        controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale));
                        controller.myGUI.gageSize = mResource.Game.me.life;
                        // The loop steps the cure number and the Me gauge together until the cure
                        // tween finishes.
                        while (controller.skillEffect.damageAnimation[atr][seq].cure.chk())
                        {
                            controller.skillEffect.damageAnimation[atr][seq].cure.c();
                            controller.effect.MyHPGage.c();
                            yield return null;
                        }
                        controller.myGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                    }
                    else
                    {
                        // The non-reflected SkillCure shows at the Me-side label position and
                        // animates the enemy gauge.
                        yield return null;
                        atr = 0;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
                        }
                        yield return null;
                        mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time);
                        yield return null;
                        // The enemy gauge moves from its stored size to enemy.life, then gageSize
                        // is updated.
                        controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale));
                        controller.enemyGUI.gageSize = mResource.Game.enemy.life;
                        while (controller.skillEffect.damageAnimation[atr][seq].cure.chk())
                        {
                            controller.skillEffect.damageAnimation[atr][seq].cure.c();
                            controller.effect.EnemyHPGage.c();
                            yield return null;
                        }
                        controller.enemyGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                    }
                }
                else if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure)
                {
                    // SkillActiveCure shows a score point rather than the follow-up's damage. When
                    // reflected it shows the enemy entry's point and animates the enemy gauge.
                    if ((k < 0 ? mResource.Game.me.score.mdata[n].data.me : mResource.Game.mes[k].score.mdata[n].data.me).addSkillData.isReflect)
                    {
                        atr = 0;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
                        }
                        yield return null;
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        // The number shown is the enemy record's scoreData.point for this entry,
                        // chosen by k.
                        controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point), Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time);
                        yield return null;
                        controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale));
                        controller.enemyGUI.gageSize = mResource.Game.enemy.life;
                        while (controller.skillEffect.damageAnimation[atr][seq].cure.chk())
                        {
                            controller.skillEffect.damageAnimation[atr][seq].cure.c();
                            controller.effect.EnemyHPGage.c();
                            yield return null;
                        }
                        controller.enemyGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                    }
                    else
                    {
                        atr = 0;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        // The Cure sound is skipped for Test targets.
                        if (me != mParams.Target.Test && !controller.audio.Cure.isPlaying)
                        {
                            controller.audio.Cure.Play();
                        }
                        yield return null;
                        mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
                        }
                        yield return null;
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        // The non-reflected case shows the Me entry's own point and animates the
                        // Me gauge.
                        controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(k < 0 ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time);
                        controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale));
                        controller.myGUI.gageSize = mResource.Game.me.life;
                        while (controller.skillEffect.damageAnimation[atr][seq].cure.chk())
                        {
                            controller.skillEffect.damageAnimation[atr][seq].cure.c();
                            controller.effect.MyHPGage.c();
                            yield return null;
                        }
                        controller.myGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        // A Test target ends right after the cure feedback, skipping the rest of
                        // the chain, the skill swap and the queued task.
                        if (me == mParams.Target.Test)
                        {
                            yield break;
                        }
                        yield return null;
                    }
                }
            }
            while (k < 0 ? !string.IsNullOrEmpty(mResource.Game.me.score.mdata[n].data.me.addSkillData.skill.skill.additionalSkill) : !string.IsNullOrEmpty(mResource.Game.mes[k].score.mdata[n].data.me.addSkillData.skill.skill.additionalSkill));
            if (k < 0)
            {
                // Once the chain is done the participant's skill is swapped by the entry's
                // attribution.
                mResource.Game.me.exchangeSkill(mResource.Game.me.score.mdata[n].attribution);
            }
            else
            {
                mResource.Game.mes[k].exchangeSkill(mResource.Game.mes[k].score.mdata[n].attribution);
            }
            // The leader hands footerUpdateGage to the game task, and a team member closes its
            // score entry with ScoreEnd instead.
            if (k < 0)
            {
                mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.footerUpdateGage;
            }
            else
            {
                controller.score.ScoreEnd(n, k, mParams.Target.Me, true);
            }
        }
        else
        {
            // Enemy chain: the same loop over data.enemy with mirrored feedback.
            int fullN = k < 0 ? mResource.Game.enemy.score.mdata[n].itemFullNum : mResource.Game.enemies[k].score.mdata[n].itemFullNum;
            if (k < 0)
            {
                // The chain starts from the enemy's main skill, so the first pass steps to its
                // first follow-up.
                mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData = mResource.Game.enemy.score.mdata[n].data.enemy.skillData;
            }
            else
            {
                mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData = mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData;
            }
            do
            {
                // The same tick-clock pause before each follow-up as on the Me side.
                double time = mResource.Time.tick + mUtil.ms2s((float)Setting.GameCommon.AdditionalWaitTime);
                while (time >= mResource.Time.tick)
                {
                    yield return null;
                }
                yield return null;
                if (k < 0)
                {
                    mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData = mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.additionalData;
                    yield return null;
                    // On the enemy side the condition checked is the main skill's conditionID,
                    // using the participant lists with the enemy side first.
                    if (mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData == null || !Setting.SkillCondition.isGo(mResource.Game.enemy.score.mdata[n].data.enemy.skillData.skill.skill.conditionID, mResource.Game.enemy.score.mdata[n].data.enemy.skillData.eData, mResource.Game.enemy, mResource.Game.me, mResource.Game.enemies, mResource.Game.mes))
                    {
                        mResource.Game.enemy.exchangeSkill(mResource.Game.enemy.score.mdata[n].attribution);
                        // The enemy leader's fallback queues statusEffect, as in runSkill.
                        mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusEffect;
                        yield break;
                    }
                    // The enemy side shows no add window and goes straight to the network wait for
                    // the follow-up's slot.
                    if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                    {
                        if (k < 0)
                        {
                            float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                            // Waits on the follow-up's additionalPoint slot in the enemy's network
                            // column until the deadline.
                            while (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.additionalPoint].isSkillSet)
                            {
                                if ((!controller.Started) || (wtime < mResource.Time.time))
                                {
                                    mResource.Game.network.unset(mResource.Game.enemy.ID, n, "addSkillEnemy");
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                        else
                        {
                            float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                            while (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.additionalPoint].isSkillSet)
                            {
                                if ((!controller.Started) || (wtime < mResource.Time.time))
                                {
                                    mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "addSkillEnemies");
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                    }
                    mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.set(mResource.Game.enemy.score.mdata[n].data.enemy.scoreData, me, 0, mParams.getTarget(mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.skill.skill.target, me), 0);
                    // Every enemy follow-up takes isReflect from the enemy's main skill.
                    mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.isReflect = mResource.Game.enemy.score.mdata[n].data.enemy.skillData.isReflect;
                    yield return null;
                    yield return null;
                    // Enemy follow-ups call set and then damage.
                    if (skillScript.ContainsKey(mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.skill.skill.script))
                    {
                        skillScript[mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.skill.skill.script].set(mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData, n, k, me);
                        skillScript[mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.skill.skill.script].damage(mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData, n, k, me);
                    }
                }
                else
                {
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData = mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.additionalData;
                    yield return null;
                    if (mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData == null || !Setting.SkillCondition.isGo(mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.skill.skill.conditionID, mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.eData, mResource.Game.enemy, mResource.Game.me, mResource.Game.enemies, mResource.Game.mes))
                    {
                        // An enemy team member's chain ends through ScoreEnd on the Enemy side
                        // plus the skill swap.
                        controller.score.ScoreEnd(n, k, mParams.Target.Enemy, true);
                        mResource.Game.enemies[k].exchangeSkill(mResource.Game.enemies[k].score.mdata[n].attribution);
                        yield break;
                    }
                    if (!mResource.Game.network.isCalc(k < 0 ? mResource.Game.enemy.ID : mResource.Game.enemies[k].ID, n))
                    {
                        if (k < 0)
                        {
                            float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                            while (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].skill[mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.additionalPoint].isSkillSet)
                            {
                                if ((!controller.Started) || (wtime < mResource.Time.time))
                                {
                                    mResource.Game.network.unset(mResource.Game.enemy.ID, n, "addSkillEnemy");
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                        else
                        {
                            float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                            // The enemy team member waits on its own column at the follow-up slot.
                            while (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].skill[mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.additionalPoint].isSkillSet)
                            {
                                if ((!controller.Started) || (wtime < mResource.Time.time))
                                {
                                    mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "addSkillEnemies");
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                    }
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.set(mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData, me, 0, mParams.getTarget(mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.skill.skill.target, me), 0);
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.isReflect = mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData.isReflect;
                    yield return null;
                    yield return null;
                    if (skillScript.ContainsKey(mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.skill.skill.script))
                    {
                        skillScript[mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.skill.skill.script].set(mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData, n, k, me);
                        // Enemy team members use damage here.
                        skillScript[mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.skill.skill.script].damage(mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData, n, k, me);
                    }
                }
                yield return null;
                yield return null;
                // Animation group 0 again serves every enemy-side feedback.
                int atr = 0;
                if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damageType == GameScoreEffect.DamageEffectType.Skill)
                {
                    // A reflected enemy damaging follow-up lands on the enemy side, the mirror of
                    // the Me side: enemy image and team motions plus the enemy gauge.
                    if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.isReflect)
                    {
                        yield return null;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        yield return null;
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        yield return null;
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        yield return null;
                        if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1)
                        {
                            if (!controller.audio.DamageCrytical.isPlaying)
                            {
                                controller.audio.DamageCrytical.Play();
                            }
                        }
                        else
                        {
                            if (!controller.audio.Damage.isPlaying)
                            {
                                controller.audio.Damage.Play();
                            }
                        }
                        // Enemy-side damage numbers take a flat colour from damageAnimationColor
                        // by attribution instead of a gradient.
                        controller.skillEffect.damageAnimation[atr][seq].label.color = controller.skillEffect.damageAnimationColor[(int)(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.skill.skill.attribution];
                        // Critical enemy hits use FontSizeCrytical, and other hits the animation's
                        // default font size.
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1 ? Setting.Game.SkillEffect.DamageAnimation.FontSizeCrytical : Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
                        }
                        yield return null;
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
                        // Each enemy team member is flashed in turn, one frame apart, for every
                        // entry of mResource.Game.enemies.
                        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                        {
                            for (int t = 0; t < mResource.Game.enemies.Length; t++)
                            {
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
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation[atr][seq].anime.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.Position), EffectController.TimeResource.Time);
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation[atr][seq].anime.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionLandscape), EffectController.TimeResource.Time);
                        }
                        yield return null;
                        // The enemy gauge tweens to enemy.life, then its stored size is updated.
                        controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale));
                        yield return null;
                        controller.enemyImage.motionEffect.effect.damage.Play(controller.enemyImage.cachedGameObject, controller.enemyImage.charaImage.cachedTransform, Setting.Game.Motion.Damage.AnimationTime, controller.enemyImage.motionEffect.effect.damage.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1 ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Seek);
                        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                        {
                            for (int t = 0; t < mResource.Game.enemies.Length; t++)
                            {
                                controller.enemyTeam[t].motionEffect.effect.damage.Play(controller.enemyTeam[t].cachedGameObject, controller.enemyTeam[t].charaImage.cachedTransform, Setting.Game.Motion.Damage.AnimationTime, controller.enemyTeam[t].motionEffect.effect.damage.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1 ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Seek);
                            }
                        }
                        controller.enemyGUI.gageSize = mResource.Game.enemy.life;
                        // The number's tween decides when the loop ends, and every motion and the
                        // gauge are stepped alongside it.
                        while (controller.skillEffect.damageAnimation[atr][seq].anime.chk())
                        {
                            controller.effect.EnemyHPGage.c();
                            controller.enemyImage.motionEffect.effect.damage.c();
                            controller.skillEffect.damageAnimation[atr][seq].anime.c();
                            if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                            {
                                for (int t = 0; t < mResource.Game.enemies.Length; t++)
                                {
                                    controller.enemyTeam[t].motionEffect.effect.damage.c();
                                }
                            }
                            yield return null;
                        }
                        controller.enemyGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                        controller.enemyImage.motionEffect.isPlaying = false;
                        controller.enemyImage.motionEffect.damagePlaying = false;
                        controller.enemyImage.motionEffect.setEnd(controller.enemyImage.charaImage);
                        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                        {
                            for (int t = 0; t < mResource.Game.enemies.Length; t++)
                            {
                                yield return null;
                                controller.enemyTeam[t].motionEffect.isPlaying = false;
                                controller.enemyTeam[t].motionEffect.damagePlaying = false;
                                controller.enemyTeam[t].motionEffect.setEnd(controller.enemyTeam[t].charaImage);
                            }
                        }
                    }
                    else
                    {
                        // The non-reflected enemy hit lands on the Me side: 3D flash, optional
                        // screen shake and the Me gauge.
                        yield return null;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1)
                        {
                            if (!controller.audio.DamageCrytical.isPlaying)
                            {
                                controller.audio.DamageCrytical.Play();
                            }
                        }
                        else
                        {
                            if (!controller.audio.Damage.isPlaying)
                            {
                                controller.audio.Damage.Play();
                            }
                        }
                        controller.skillEffect.damageAnimation[atr][seq].label.color = controller.skillEffect.damageAnimationColor[(int)(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.skill.skill.attribution];
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1 ? (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize) : (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize);
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
                        }
                        yield return null;
                        controller.threeD.setDamage(true);
                        yield return null;
                        controller.threeD.setDamage(false);
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation[atr][seq].anime.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionEnemy), EffectController.TimeResource.Time);
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].anime.Play(Setting.Game.SkillEffect.DamageAnimation.AnimationTime, controller.skillEffect.damageAnimation[atr][seq].anime.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.DamageFont, Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape), EffectController.TimeResource.Time);
                        }
                        if (mResource.Mode.setting.Animation)
                        {
                            // The shake strength follows the enemy entry's critical test, and Test
                            // targets use TestTime.
                            controller.effect.Shake.Play(mResource.Instance.rootPanel.cachedGameObject, mResource.Instance.rootPanel.cachedTransform, (me == mParams.Target.Test ? Setting.Game.Motion.TestTime : Setting.Game.Motion.Damage.AnimationTime), controller.effect.Shake.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).scoreData.fantastic == GameData.FantasticEffect.Crytical && (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).damageAdjust > 1 ? Setting.GameCommon.CryticalDamageShake : Setting.GameCommon.NormalDamageShake), EffectController.TimeResource.Time);
                        }
                        yield return null;
                        // The Me gauge moves from its stored size to me.life, and gageSize follows
                        // at once.
                        controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale));
                        controller.myGUI.gageSize = mResource.Game.me.life;
                        if (mResource.Mode.setting.Animation)
                        {
                            while (controller.skillEffect.damageAnimation[atr][seq].anime.chk())
                            {
                                controller.effect.MyHPGage.c();
                                controller.effect.Shake.c();
                                controller.skillEffect.damageAnimation[atr][seq].anime.c();
                                yield return null;
                            }
                        }
                        else
                        {
                            while (controller.skillEffect.damageAnimation[atr][seq].anime.chk())
                            {
                                controller.effect.MyHPGage.c();
                                controller.skillEffect.damageAnimation[atr][seq].anime.c();
                                yield return null;
                            }
                        }
                        controller.myGUI.changeColor();
                        // The root panel is reset after the shake.
                        mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero;
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                    }
                }
                else if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damageType == GameScoreEffect.DamageEffectType.Buff)
                {
                    // A reflected enemy Buff shows on the Me text slot, with NONE chosen by the Me
                    // entry's updateOnly.
                    if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.isReflect)
                    {
                        yield return null;
                        atr = 0;
                        controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[(k < 0 ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? mParams.StatusEffect.NONE : (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.skill.skill.condition];
                        mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimation[atr].anime.Play(controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size)));
                        while (controller.skillEffect.textAnimation[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                    }
                    else
                    {
                        // A non-reflected enemy Buff shows on the enemy slot, with NONE chosen by
                        // the enemy entry's updateOnly.
                        yield return null;
                        atr = 0;
                        controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? mParams.StatusEffect.NONE : (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.skill.skill.condition];
                        controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
                        mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].anime.Play(controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size)));
                        while (controller.skillEffect.textAnimationEnemy[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                        yield return null;
                    }
                }
                else if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damageType == GameScoreEffect.DamageEffectType.DeBuff)
                {
                    // A reflected enemy DeBuff uses the enemy text slot with the Me entry's
                    // updateOnly flag.
                    if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.isReflect)
                    {
                        yield return null;
                        atr = 0;
                        controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[(k < 0 ? mResource.Game.me.score.mdata[n].data.me.updateOnly : mResource.Game.mes[k].score.mdata[n].data.me.updateOnly) ? mParams.StatusEffect.NONE : (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.skill.skill.condition];
                        controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
                        mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].anime.Play(controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size)));
                        while (controller.skillEffect.textAnimationEnemy[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                    }
                    else
                    {
                        // A non-reflected enemy DeBuff uses the Me text slot and the enemy's own
                        // updateOnly flag.
                        yield return null;
                        atr = 0;
                        controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.updateOnly : mResource.Game.enemies[k].score.mdata[n].data.enemy.updateOnly) ? mParams.StatusEffect.NONE : (k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.skill.skill.condition];
                        mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimation[atr].anime.Play(controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size)));
                        while (controller.skillEffect.textAnimation[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                    }
                }
                else if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damageType == GameScoreEffect.DamageEffectType.SkillMiss)
                {
                    // An enemy miss shows the Miss text: on the enemy slot when reflected, on the
                    // Me slot otherwise.
                    if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.isReflect)
                    {
                        atr = 0;
                        controller.skillEffect.textAnimationEnemy[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
                        controller.skillEffect.textAnimationEnemy[atr].eLabel.text = controller.skillEffect.textAnimationEnemy[atr].sLabel.text;
                        mUtil.enableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimationEnemy[atr].anime.Play(controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimationEnemy[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimationEnemy[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimationEnemy[atr].sLabel.text, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.scale, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size)));
                        while (controller.skillEffect.textAnimationEnemy[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimationEnemy[atr].sLabel);
                    }
                    else
                    {
                        atr = 0;
                        yield return null;
                        controller.skillEffect.textAnimation[atr].anime.OnPlayPause();
                        yield return null;
                        controller.skillEffect.textAnimation[atr].sLabel.text = controller.skillEffect.textAnimationData[mParams.StatusEffect.Miss];
                        mUtil.enableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                        yield return null;
                        controller.skillEffect.textAnimation[atr].anime.Play(controller.skillEffect.textAnimation[atr].sLabel.cachedGameObject, controller.skillEffect.textAnimation[atr].sLabel.cachedTransform, Setting.Game.SkillEffect.TextAnimation.AnimationTime, controller.skillEffect.textAnimation[atr].anime.clone.set(mLayout.setLabelWidth(controller.skillEffect.textAnimation[atr].sLabel.text, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).scale, (mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime).fontStyle.size)));
                        while (controller.skillEffect.textAnimation[atr].anime.next)
                        {
                            yield return null;
                        }
                        mUtil.disableHeavy(controller.skillEffect.textAnimation[atr].sLabel);
                    }
                }
                else if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damageType == GameScoreEffect.DamageEffectType.SkillCure)
                {
                    // A reflected enemy SkillCure heals the enemy side: the number plays at the
                    // Me-side label position and the enemy gauge animates, with no Cure sound.
                    if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.isReflect)
                    {
                        yield return null;
                        atr = 0;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
                        }
                        yield return null;
                        mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        // The cure number shows the enemy follow-up's damage value from the
                        // label's current position.
                        controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time);
                        yield return null;
                        controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale));
                        controller.enemyGUI.gageSize = mResource.Game.enemy.life;
                        while (controller.skillEffect.damageAnimation[atr][seq].cure.chk())
                        {
                            controller.skillEffect.damageAnimation[atr][seq].cure.c();
                            controller.effect.EnemyHPGage.c();
                            yield return null;
                        }
                        controller.enemyGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                    }
                    else
                    {
                        // A non-reflected enemy SkillCure plays the Cure sound, shows at the
                        // enemy-side position and animates the Me gauge.
                        yield return null;
                        atr = 0;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        if (!controller.audio.Cure.isPlaying)
                        {
                            controller.audio.Cure.Play();
                        }
                        yield return null;
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
                        }
                        yield return null;
                        mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damage, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time);
                        controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale));
                        controller.myGUI.gageSize = mResource.Game.me.life;
                        while (controller.skillEffect.damageAnimation[atr][seq].cure.chk())
                        {
                            controller.skillEffect.damageAnimation[atr][seq].cure.c();
                            controller.effect.MyHPGage.c();
                            yield return null;
                        }
                        controller.myGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        yield return null;
                    }
                }
                else if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.damageType == GameScoreEffect.DamageEffectType.SkillActiveCure)
                {
                    // A reflected enemy SkillActiveCure shows the Me entry's point and animates
                    // the Me gauge; Test targets stop afterwards.
                    if ((k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy : mResource.Game.enemies[k].score.mdata[n].data.enemy).addSkillData.isReflect)
                    {
                        atr = 0;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        if (me != mParams.Target.Test && !controller.audio.Cure.isPlaying)
                        {
                            controller.audio.Cure.Play();
                        }
                        yield return null;
                        mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.DamageAnimation.FontSize : Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemy;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionEnemyLandscape;
                        }
                        yield return null;
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        // The point comes from the Me record for this entry, chosen by k.
                        controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(k < 0 ? mResource.Game.me.score.mdata[n].data.me.scoreData.point : mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time);
                        controller.effect.MyHPGage.Play(controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale));
                        controller.myGUI.gageSize = mResource.Game.me.life;
                        while (controller.skillEffect.damageAnimation[atr][seq].cure.chk())
                        {
                            controller.skillEffect.damageAnimation[atr][seq].cure.c();
                            controller.effect.MyHPGage.c();
                            yield return null;
                        }
                        controller.myGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        // A Test target leaves here, skipping the rest of the enemy chain and the
                        // swap.
                        if (me == mParams.Target.Test)
                        {
                            yield break;
                        }
                        yield return null;
                    }
                    else
                    {
                        // A non-reflected enemy SkillActiveCure shows the enemy entry's point and
                        // animates the enemy gauge.
                        atr = 0;
                        if (controller.skillEffect.damageAnimationSeq[atr] >= Setting.Game.SkillEffect.DamageAnimation.Count - 1)
                        {
                            controller.skillEffect.damageAnimationSeq[atr] = 0;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimationSeq[atr]++;
                        }
                        int seq = controller.skillEffect.damageAnimationSeq[atr];
                        controller.skillEffect.damageAnimation[atr][seq].cure.OnPlayPause();
                        controller.skillEffect.damageAnimation[atr][seq].anime.OnPlayPause();
                        mLayout.setLabelGradiate(mParams.attributionGradStart[1], mParams.attributionGradEnd[1], controller.skillEffect.damageAnimation[atr][seq].label);
                        controller.skillEffect.damageAnimation[atr][seq].label.fontSize = Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.Position;
                        }
                        else
                        {
                            controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.SkillEffect.DamageAnimation.PositionLandscape;
                        }
                        yield return null;
                        yield return null;
                        mUtil.enableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                        // The enemy record's point is used, chosen by k, at the label's current
                        // position.
                        controller.skillEffect.damageAnimation[atr][seq].cure.Play(Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.skillEffect.damageAnimation[atr][seq].cure.clone.set(k < 0 ? mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point : mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point, Setting.Game.SkillEffect.DamageAnimation.CureFont, controller.skillEffect.damageAnimation[atr][seq].label.cachedTransform.localPosition), EffectController.TimeResource.Time);
                        yield return null;
                        controller.effect.EnemyHPGage.Play(controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone.set(controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale));
                        controller.enemyGUI.gageSize = mResource.Game.enemy.life;
                        while (controller.skillEffect.damageAnimation[atr][seq].cure.chk())
                        {
                            controller.skillEffect.damageAnimation[atr][seq].cure.c();
                            controller.effect.EnemyHPGage.c();
                            yield return null;
                        }
                        controller.enemyGUI.changeColor();
                        yield return null;
                        mUtil.disableLight(controller.skillEffect.damageAnimation[atr][seq].label);
                    }
                }
            }
            while (k < 0 ? !string.IsNullOrEmpty(mResource.Game.enemy.score.mdata[n].data.enemy.addSkillData.skill.skill.additionalSkill) : !string.IsNullOrEmpty(mResource.Game.enemies[k].score.mdata[n].data.enemy.addSkillData.skill.skill.additionalSkill));
            // Two frames pass before the enemy skill is swapped by attribution, and two more
            // before the next step is chosen.
            yield return null;
            yield return null;
            if (k < 0)
            {
                mResource.Game.enemy.exchangeSkill(mResource.Game.enemy.score.mdata[n].attribution);
            }
            else
            {
                mResource.Game.enemies[k].exchangeSkill(mResource.Game.enemies[k].score.mdata[n].attribution);
            }
            yield return null;
            yield return null;
            // The enemy leader queues statusEffect, and an enemy team member closes its entry with
            // ScoreEnd on the Enemy side.
            if (k < 0)
            {
                mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusEffect;
            }
            else
            {
                controller.score.ScoreEnd(n, k, mParams.Target.Enemy, true);
            }
        }
        // The enemy chain finishes with the same final -1 as the other coroutines.
        yield return -1;
    }
}
