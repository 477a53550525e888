using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Keeps no per-note state of its own apart from the playback tables. Everything a note needs is
/// read from and written back to mResource.Game, so the coroutines below carry their progress in
/// that shared data and in their own locals, not in fields here.
/// </summary>
public class GameAIModule : mObject
{
    /// <summary>
    /// Scene controller this module reports to. It supplies the note visuals (groove), the seal
    /// animations (footer, myTeam, enemyImage, enemyTeam), the life and charge updates (score), the
    /// damage effects (scoreEffect) and the audio. Its retiredStop flag makes both coroutines stop
    /// after their first frame.
    /// </summary>
    public GameController controller;

    /// <summary>
    /// Transform the module's GameObject is laid out under. setFrame reads it, so Initialize
    /// assigns it before calling setFrame.
    /// </summary>
    public Transform parent;

    /// <summary>
    /// Playback table for the lead player, taken from the lead's playData at the index of its
    /// gameLevel. The local branch of setScore calls get on it to produce a raw hit score for each
    /// note.
    /// </summary>
    public CharaData.PlayBackData playDataMe;

    /// <summary>
    /// Enemy lead's playback table, chosen the same way from the enemy's playData and read by the
    /// enemy's local scoring branch.
    /// </summary>
    public CharaData.PlayBackData playDataEnemy;

    /// <summary>
    /// One playback table per teammate, parallel to mResource.Game.mes so that index k matches. It
    /// stays null until setContents runs with a non-empty team. The teammate branch of setScore
    /// ends the coroutine if this array is null, too short, or holds null at k.
    /// </summary>
    public CharaData.PlayBackData[] playDataMes;

    /// <summary>
    /// Enemy-team tables, parallel to mResource.Game.enemies and guarded the same way in the
    /// enemy-team branch of setScore.
    /// </summary>
    public CharaData.PlayBackData[] playDataEnemies;

    /// <summary>
    /// Name given to the layout settings in setFrame.
    /// </summary>
    public string ModuleName = "GameAIModule";

    #region Initialize

    /// <summary>
    /// Creates a GameObject carrying this component, stores the controller and parent, and lays the
    /// object out. setContents is not called here, so setScore does nothing until the caller runs
    /// setContents and Started becomes true.
    /// </summary>
    public static GameAIModule Initialize(Transform transform, GameController controller)
    {
        // The object is built bare; its placement comes from setFrame through the layout helper.
        GameObject obj = new GameObject();
        // The component returned by AddComponent is the instance handed back to the caller.
        var c = obj.AddComponent<GameAIModule>();
        c.controller = controller;
        c.parent = transform;
        // Must follow the two assignments above, because setFrame reads parent and ModuleName from
        // this instance.
        c.setFrame();

        return c;
    }

    /// <summary>
    /// Applies a layout to this GameObject, built from Setting.GameCommon.Controller.clone with
    /// ModuleName and parent set on it. It is virtual, so a subclass can lay itself out differently
    /// while Initialize keeps the same call order.
    /// </summary>
    public virtual void setFrame()
    {
        mLayout.setObject(
            gameObject,
            Setting.GameCommon.Controller.clone.set(ModuleName).set(parent)
            );
    }

    /// <summary>
    /// Loads the playback table of every character at its current gameLevel and then marks the
    /// module started. The lead tables are always replaced. The team arrays are rebuilt only when
    /// the matching list in mResource.Game is non-null and non-empty.
    /// </summary>
    public virtual void setContents()
    {
        // The gameLevel enum cast to int is the index, so each character's playData needs an entry
        // for every level that can occur; a missing one fails here before play starts.
        playDataMe = mResource.Game.me.playData[(int)mResource.Game.me.gameLevel];
        playDataEnemy = mResource.Game.enemy.playData[(int)mResource.Game.enemy.gameLevel];

        // A null or empty team list leaves playDataMes as it was, so a value from an earlier call
        // can survive. The teammate branch of setScore checks the array's length and entries
        // before use.
        if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
        {
            // Sized to the current team so that playDataMes[k] pairs with mResource.Game.mes[k].
            playDataMes = new CharaData.PlayBackData[mResource.Game.mes.Length];
            for (var i = 0; i < mResource.Game.mes.Length; i++)
            {
                playDataMes[i] = mResource.Game.mes[i].playData[(int)mResource.Game.mes[i].gameLevel];
            }
        }
        // Same rule for the enemy team: rebuilt only when the list has members, otherwise left
        // unchanged.
        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
        {
            playDataEnemies = new CharaData.PlayBackData[mResource.Game.enemies.Length];
            for (var i = 0; i < mResource.Game.enemies.Length; i++)
            {
                playDataEnemies[i] = mResource.Game.enemies[i].playData[(int)mResource.Game.enemies[i].gameLevel];
            }
        }

        // Set last, so setScore cannot pass its Started check before the tables above exist.
        Started = true;
    }

    /// <summary>
    /// Has no body in this class. It is virtual, so a subclass may supply one.
    /// </summary>
    public virtual void setShow()
    {
    }

    #endregion

    #region 情報設定

    /// <summary>
    /// Shorthand for the lead of the given side. It passes k = -1, which setScore treats as
    /// mResource.Game.me or mResource.Game.enemy rather than a team member.
    /// </summary>
    public IEnumerator setScore(int n, mParams.Target target) { return setScore(n, -1, target); }
    /// <summary>
    /// 情報設定
    /// </summary>
    public IEnumerator setScore(int n, int k, mParams.Target me)
    {
        // One frame passes before any state is read, so the first decision happens on the update
        // after the coroutine starts.
        yield return null;

        // A retired game, or a module whose setContents has not run, leaves the note untouched.
        if (controller.retiredStop) yield break;
        if (!Started) yield break;

        // Player side. The enemy side further down mirrors each step with data.enemy and
        // func.enemy in place of data.me and func.me.
        if (me == mParams.Target.Me)
        {
            // Player lead. This branch alone also animates the note object (press, hold, destroy)
            // and sets the support-flick swipe direction on the note.
            if (k < 0)
            {
                // In any automatic mode a start log is written with the character ID, the note's
                // full-score index and its local index n, and one frame passes before scoring
                // continues.
                if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                {
                    mResource.LocalNetworkController.setStartLog(
                        mResource.Game.me.ID,
                        mResource.Game.me.score.mdata[n].itemFullNum,
                        n
                        );

                    yield return null;
                }

                // Declared outside both branches because the combo checks after them read it. In
                // the remote branch it holds the value copied from fullScore; in the local branch
                // it holds the adjusted or fantastic value.
                float score = 0f;
                // isCalc false means another peer computes this character's note, so the result is
                // read from fullScore.mdata[itemFullNum].net[networkNum] instead of being
                // generated here.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.me.ID, n
                    )
                   )
                {
                    var wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    // Polls once per frame until the peer's score for this note is flagged as set.
                    while (!mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].isScoreSet)
                    {
                        // On timeout, or when Started is cleared while waiting, network.unset
                        // releases the note with this branch's tag and the coroutine ends with
                        // nothing scored or scheduled.
                        if (!Started || wtime < mResource.Time.time)
                        {
                            mResource.Game.network.unset(mResource.Game.me.ID, n, "setScoreMeAi");
                            yield break;
                        }

                        yield return null;
                    }

                    // The peer's verdict is copied as is: raw score, combo, fantastic combo, and
                    // the paralysis and seal flags. The rest of this branch therefore works on the
                    // same values the peer used.
                    score =
                        mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].score;
                    mResource.Game.me.score.mdata[n].data.me.combo =
                        mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].comboNum;
                    mResource.Game.me.score.mdata[n].data.me.fcombo =
                        mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].fcomboNum;
                    // Paralysis and seal come from the peer, not from local status effects, so the
                    // seal checks further down follow the peer's decision.
                    mResource.Game.me.score.mdata[n].data.me.paralysis =
                        mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].Paralysis;
                    mResource.Game.me.score.mdata[n].data.me.seal =
                        mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].Seal;
                    // The fantastic effect is the peer's fantasticEffect rather than a local
                    // chkFantastic result; the lead's current fcombo goes in as the last argument.
                    mResource.Game.me.score.mdata[n].data.me.scoreData.set(
                        score,
                        mParams.Target.Me,
                        mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].fantasticEffect,
                        mResource.Game.me.fcombo
                        );

                    //オールファンタスティックのためのチェック
                    if (mResource.Game.isAutomatic == GameData.AutomaticMode.None &&
                        GameScoreModule.AllFantasticCheck(n, k, score, mParams.Target.Me) > 0)
                    {
                        // In manual play a positive AllFantasticCheck triggers harmony. It is
                        // broadcast only on a networked game, when the harmony has not already
                        // moved for this full-score entry and isSend allows this character and
                        // note. The harmony skill below is scheduled whether or not it was sent.
                        if (mResource.Game.network.isNetwork &&
                            !mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.movedHarmony &&
                            mResource.Game.network.isSend(mResource.Game.me.ID, n)
                            )
                        {
                            mResource.NetworkController.SendHarmony(
                                mResource.Game.me.networkNum,
                                mResource.Game.me.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Me,
                                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.harmonyEffect
                                );
                        }
                        // The full-score entry's harmonySkill routine for the player side is
                        // handed to mResource.Thread.main.
                        mResource.Thread.main =
                            mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].func.me.harmonySkill;
                    }

                    // In automatic mode the peer's fantastic-combo count overwrites the lead's
                    // counter instead of being incremented, and a positive FantasticComboCheck
                    // only records fcomboSet on the full-score entry.
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        mResource.Game.me.fcombo =
                            mResource.Game.me.score.mdata[n].data.me.fcombo;

                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.fcomboSet = true;
                        }
                    }
                }
                else
                {
                    // Local branch: this peer decides the result. Paralysis and the status effect
                    // at slot 25 are stamped onto the note before the score is drawn, so the skill
                    // choice and scoreProcess see them later.
                    if (GameStatusEffectModule.checkParalysis(mResource.Game.me.statusEffect))
                    {
                        mResource.Game.me.score.mdata[n].data.me.paralysis = true;
                    }
                    // Status slots may be null, so each slot is null-checked before isActive. An
                    // active slot 25 marks this note with seal.
                    if (mResource.Game.me.statusEffect[25] != null && mResource.Game.me.statusEffect[25].isActive)
                    {
                        mResource.Game.me.score.mdata[n].data.me.seal = true;
                    }

                    // Raw hit score from the playback table for the note's num. The level is the
                    // lead's playLevel, or the enemy's level when playLevel is 0 or less. During a
                    // continue it is reduced by setContinueLevels of the tower count in
                    // BattleTower, otherwise of the game count, and then passed through
                    // mUtil.range with limits 1 and 100. Example: playLevel 0, enemy level 30 and
                    // setContinueLevels returning 5 give 25. The tutorial flag, the Collosseum
                    // flag and gameLevel also go in.
                    score = playDataMe.get(
                        mResource.Game.me.score.mdata[n].num,
                        mResource.Game.me.playLevel <= 0 ?
                        mUtil.range(mResource.Game.enemy.level - (mResource.Tower.isContinue || mResource.Game.continued ? mResource.Game.me.setContinueLevels(mResource.Game.wapperMode == GameData.WrapperMode.BattleTower ? mResource.Tower.continueCount : mResource.Game.continueCount) : 0), 1, 100)
                        : mUtil.range(mResource.Game.me.playLevel - (mResource.Tower.isContinue || mResource.Game.continued ? mResource.Game.me.setContinueLevels(mResource.Game.wapperMode == GameData.WrapperMode.BattleTower ? mResource.Tower.continueCount : mResource.Game.continueCount) : 0), 1, 100),
                        TutorialController.isTutorial() || mResource.Game.mode == GameData.GameMode.Tutorial,
                        mResource.Game.wapperMode == GameData.WrapperMode.Collosseum,
                        mResource.Game.me.gameLevel
                        );

                    //Status_Effectによる特殊効果
                    if (mResource.Game.me.statusEffect[26] != null && mResource.Game.me.statusEffect[26].isActive)
                    {
                        // An active status slot 26 first caps a fantastic score at 1.0 and then
                        // subtracts Random.range(0, DazzleScoreAdjust * 100) / 10000. With an
                        // adjust of 5 the draw lies in 0 to 500, so at most 0.05 comes off, and
                        // 0.98 could drop to 0.93.
                        if (score > 1.0f) score = 1.0f;
                        score -= mResource.Random.range(0, Setting.Game.DazzleScoreAdjust * 100) / 10000.0f;
                        // A score at or below StatusEffectMissThreshold becomes exactly 0, which
                        // sends the note into the miss handling further down.
                        if (score <= Setting.Game.StatusEffectMissThreshold) score = 0;
                    }
                    if (mResource.Game.me.statusEffect[27] != null && mResource.Game.me.statusEffect[27].isActive)
                    {
                        // Slot 27 repeats the cap and subtraction with DarknessScoreAdjust. When
                        // both slots are active the two penalties add up, and the second cap has
                        // no effect because the score is already at most 1.0.
                        if (score > 1.0f) score = 1.0f;
                        score -= mResource.Random.range(0, Setting.Game.DarknessScoreAdjust * 100) / 10000.0f;
                        if (score <= Setting.Game.StatusEffectMissThreshold) score = 0;
                    }

                    // A value above 1.0 from the playback table marks a fantastic hit. The raw
                    // value is then replaced by a fantastic score that depends on the fantastic
                    // combo.
                    if (score > 1.0f)
                    {
                        // FantasticComboCheck decides whether this note extends the streak. Only a
                        // positive result increments the lead's fcombo and flags fcomboSet on the
                        // full-score entry.
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            mResource.Game.me.fcombo++;

                            mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.fcomboSet = true;
                        }

                        // The note stores the streak as it stands after this hit, whether or not
                        // it grew.
                        mResource.Game.me.score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;

                        // The final score comes from mParams.getFantasticValue of the updated
                        // fcombo, the lead's gameLevel and the session flag.
                        score =
                        mParams.getFantasticValue(
                            mResource.Game.me.fcombo,
                            mResource.Game.me.gameLevel,
                            mResource.Game.isSession
                            );

                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.AllFantasticCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            // Harmony is broadcast only on a networked game where this peer both
                            // computes and sends for this character and note. The harmonySkill
                            // handoff below happens either way.
                            if (mResource.Game.network.isNetwork &&
                                mResource.Game.network.isCalc(mResource.Game.me.ID, n) &&
                                mResource.Game.network.isSend(mResource.Game.me.ID, n)
                                )
                            {
                                mResource.NetworkController.SendHarmony(
                                    mResource.Game.me.networkNum,
                                    mResource.Game.me.score.mdata[n].itemFullNum,
                                    -1,
                                    mParams.Target.Me,
                                    mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.harmonyEffect
                                    );
                            }
                            mResource.Thread.main =
                                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].func.me.harmonySkill;
                        }
                    }
                    else
                    {
                        // In the non-fantastic case a negative FantasticComboCheck breaks the
                        // streak and sets the lead's fcombo back to 0; a zero or positive result
                        // leaves the counter as it was.
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Me) < 0)
                        {
                            if (score > 1.0f) score = 1.0f;

                            mResource.Game.me.fcombo = 0;
                        }
                        // The note records the counter after any reset, so a broken streak is
                        // stored as 0.
                        mResource.Game.me.score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;
                    }

                    // scoreData receives the final score, the side, the effect picked by
                    // GameData.chkFantastic, and the fcombo. In VS mode the lead's score
                    // parameters are multiplied by calcLPPercent of own life, enemy life and own
                    // max life; other modes pass them unscaled. The equipment count is the number
                    // of items in equipmentAttList for the note's attribution.
                    mResource.Game.me.score.mdata[n].data.me.scoreData.set(
                        score,
                        mParams.Target.Me,
                        mResource.Game.mode == GameData.GameMode.VS ? GameData.chkFantastic(
                            score,
                            mResource.Game.me.fcombo,
                            mResource.Game.me.feverSkillTimer,
                            mResource.Game.me.fantasticlTimer,
                            mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution].Count,
                            mResource.Game.me.score.getScoreParams() * GameScoreModule.calcLPPercent(mResource.Game.me.life, mResource.Game.enemy.life, mResource.Game.me.maxLife),
                            mResource.Game.me.gameLevel
                            )
                            : GameData.chkFantastic(
                            score,
                            mResource.Game.me.fcombo,
                            mResource.Game.me.feverSkillTimer,
                            mResource.Game.me.fantasticlTimer,
                            mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution].Count,
                            mResource.Game.me.score.getScoreParams(),
                            mResource.Game.me.gameLevel
                            ),
                        mResource.Game.me.fcombo
                        );
                }

                // A positive stored score is a hit. Misses, including scores zeroed by a status
                // effect, are handled in the else branch further down.
                if (mResource.Game.me.score.mdata[n].data.me.scoreData.score > 0f)
                {
                    // Normal and Flick notes are pressed once; every other type is played as a
                    // hold. Both wait one frame at a time until Time.tick reaches the note's
                    // tickTiming, so the press lands at the charted moment.
                    if (mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Normal ||
                        mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Flick
                        )
                    {
                        while (mResource.Game.me.score.mdata[n].tickTiming > mResource.Time.tick) yield return null;

                        // mUtil.checkScore on the note's object gates only the visuals. When it
                        // fails, no destroy, hold or touch-success happens, but the combo and
                        // skill work below still runs.
                        if (mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.obj))
                        {
                            // Removal is handed to Thread.main, while groove.touchSuccessFook is
                            // called at once with true.
                            mResource.Thread.main = mResource.Game.me.score.mdata[n].func.me.destroyObject;
                            controller.groove.touchSuccessFook(mResource.Game.me.score.mdata[n], true);
                        }
                    }
                    else
                    {
                        while (mResource.Game.me.score.mdata[n].tickTiming > mResource.Time.tick) yield return null;

                        if (mUtil.checkScore(mResource.Game.me.score.mdata[n].obj.obj))
                        {
                            // For a hold, Click is raised and touch success fires at the press.
                            mResource.Game.me.score.mdata[n].obj.Click = true;
                            controller.groove.touchSuccessFook(mResource.Game.me.score.mdata[n], true);
                            // timingHoldOn copies the note's timing before holdObject is handed to
                            // Thread.gameTask, so the hold starts from the charted press time.
                            mResource.Game.me.score.mdata[n].obj.timingHoldOn = mResource.Game.me.score.mdata[n].obj.timing;
                            // After this handoff the coroutine waits until Time.tick reaches
                            // tickHoldTiming before releasing the note.
                            mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.holdObject;

                            while (mResource.Game.me.score.mdata[n].tickHoldTiming > mResource.Time.tick) yield return null;

                            // Release: Click is cleared, destroyObject goes to Thread.main, and
                            // touchSuccessFook fires a second time for the end of the hold.
                            mResource.Game.me.score.mdata[n].obj.Click = false;
                            mResource.Thread.main = mResource.Game.me.score.mdata[n].func.me.destroyObject;
                            controller.groove.touchSuccessFook(mResource.Game.me.score.mdata[n], true);
                        }
                    }

                    // Automatic play takes the note's stored combo: the lead's counter is
                    // overwritten rather than incremented, and ComboCheck only decides whether
                    // comboSet is recorded.
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        mResource.Game.me.combo =
                            mResource.Game.me.score.mdata[n].data.me.combo;

                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.comboSet = true;
                        }
                    }
                    else
                    {
                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            // In manual play a positive ComboCheck flags comboSet and adds one to
                            // the lead's combo. A hit that fails the check keeps the old count;
                            // resets happen only in the miss branch.
                            mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.comboSet = true;

                            mResource.Game.me.combo += 1;
                        }
                        // The note stores the lead's combo after this update.
                        mResource.Game.me.score.mdata[n].data.me.combo =
                            mResource.Game.me.combo;
                    }

                    // Remote-computed hit: the support flick and skill choices come from the
                    // peer's record rather than from local charge state.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.me.ID, n
                        )
                       )
                    {
                        // A support flick runs when the chart marks the note as SupportFlick or
                        // when the peer reported a non-empty SupportFlickID.
                        if (
                            mResource.Game.me.score.mdata[n].wapperType ==
                                MusicScoreData.WrapperType.SupportFlick ||
                            !string.IsNullOrEmpty(
                                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].SupportFlickID
                                )
                            )
                        {
                            // The ID overload of CalcAISupportFlick charges the character that ID
                            // names, and the returned ID or null is stored as the note's
                            // supportFlickID.
                            mResource.Game.me.score.mdata[n].data.me.supportFlickID =
                                CalcAISupportFlick(
                                    n,
                                    -1,
                                    mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].SupportFlickID,
                                    mResource.Game.me.score.mdata[n].attribution,
                                    mParams.Target.Me
                                    );
                            // The same ID is turned into the note's swipeInt: -1 for the first
                            // teammate, 1 for the second, 0 for anyone else.
                            mResource.Game.me.score.mdata[n].obj.swipeInt =
                                CalcSupportFlickDirection(
                                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].SupportFlickID
                                );
                        }

                        //スキルチェック
                        mResource.Game.me.score.mdata[n].data.me.skillRunner = -1;
                        // skillRunner was reset to -1 just above, so a peer record whose runner is
                        // below zero leaves the note without a skill.
                        if (mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].runner >= 0)
                        {
                            // The peer's runner index is adopted as is.
                            mResource.Game.me.score.mdata[n].data.me.skillRunner =
                                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].runner;

                            // With skills on, VS mode, a runner, and a peer critical multiplier
                            // above 1.0, the note becomes Crytical.
                            if (mResource.Game.isUseSkill &&
                                mResource.Game.mode == GameData.GameMode.VS &&
                                mResource.Game.me.score.mdata[n].data.me.skillRunner >= 0 &&
                                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].crytical > 1.0f
                                )
                            {
                                // damageAdjust is set to the peer's multiplier, replacing any
                                // earlier value rather than multiplying it.
                                mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.Crytical;
                                mResource.Game.me.score.mdata[n].data.me.damageAdjust =
                                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].crytical;
                            }
                            else if (mResource.Game.isUseSkill &&
                                mResource.Game.me.isChargingSkill(mResource.Game.me.score.mdata[n].attribution) >= 0 &&
                                mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.FullCharge &&
                                mResource.Time.tick > mResource.Game.me.fantasticlTimer)
                            {
                                // When the lead is still charging a skill for this attribution,
                                // the note carries FullCharge and the tick is past
                                // fantasticlTimer, the lead's fantastic state is reset and one
                                // frame passes. The FullCharge label stays on the note.
                                mResource.Game.me.resetFantastic();

                                yield return null;
                            }
                            else if (mResource.Game.isUseSkill &&
                                mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.Fever &&
                                mResource.Game.me.feverSkill.Count > 0 &&
                                mResource.Time.tick > mResource.Game.me.feverSkillTimer)
                            {
                                // On this remote path the Fever case only waits a frame; fever is
                                // not reset here and feverSkill is not scheduled.
                                yield return null;
                            }
                            else
                            {
                                // No skill condition matched, so any effect label is cleared to
                                // None.
                                mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.None;
                            }
                        }

                        // On this path the hit or click handoff happens only in automatic mode; in
                        // manual play a remote-computed lead note schedules neither here.
                        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                        {
                            // A sealed note with a skill runner starts the seal animation on the
                            // footer with false as its last argument, and the note then gets the
                            // plain hit.
                            if (mResource.Game.me.score.mdata[n].data.me.seal)
                            {
                                //スキルチェック
                                if (mResource.Game.me.score.mdata[n].data.me.skillRunner >= 0)
                                {
                                    // Slot 0 is passed because the lead has no team index.
                                    controller.footer.startSeal(n, 0, false);
                                }

                                // A sealed note always ends with the hit routine, so its skill
                                // does not run.
                                mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.hit;
                            }
                            else
                            {
                                //スキルチェック
                                if (mResource.Game.me.score.mdata[n].data.me.skillRunner >= 0)
                                {
                                    // An unsealed note runs click when it carries a skill runner
                                    // and hit otherwise.
                                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.click;
                                }
                                else
                                {
                                    mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.hit;
                                }
                            }

                            // scoreProcess goes to Thread.calc only in automatic mode on this
                            // remote path.
                            mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.scoreProcess;
                        }
                    }
                    else
                    {
                        //コンボスキルチェック
                        if (mResource.Game.me.comboSkill.ContainsKey(mResource.Game.me.combo) &&
                            mResource.Game.isUseSkill
                            )
                        {
                            // Local hit path. When the lead's combo count has an entry in
                            // comboSkill and skills are on, a sealed note starts the seal
                            // animation with true. An unsealed note records the triggering combo
                            // and schedules comboSkill. Because this is a key lookup, an entry at
                            // 50 triggers only on the hit that makes combo exactly 50.
                            if (mResource.Game.me.score.mdata[n].data.me.seal)
                            {
                                controller.footer.startSeal(n, 0, true);
                            }
                            else
                            {
                                // The combo count is stored on the note before the comboSkill
                                // routine is handed to Thread.gameTask.
                                mResource.Game.me.score.mdata[n].data.me.comboSkill =
                                    mResource.Game.me.combo;

                                mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.comboSkill;
                            }
                        }

                        // Local support flick: the overload without an ID picks the target from
                        // SupportFlickTarget for the note's attribution.
                        if (mResource.Game.me.score.mdata[n].wapperType ==
                                MusicScoreData.WrapperType.SupportFlick)
                        {
                            mResource.Game.me.score.mdata[n].data.me.supportFlickID =
                                CalcAISupportFlick(
                                    n,
                                    -1,
                                    mResource.Game.me.score.mdata[n].attribution,
                                    mParams.Target.Me
                                    );
                        }

                        //スキルチェック
                        mResource.Game.me.score.mdata[n].data.me.skillRunner =
                            mResource.Game.me.isChargedSkill(mResource.Game.me.score.mdata[n].attribution, true);
                        // skillRunner is whatever isChargedSkill returns for this attribution; a
                        // negative value means no runner. A critical needs skills on, VS mode, a
                        // runner, a score above PlayPointThrethold[4], and slot 25 of the lead's
                        // status effects inactive.
                        if (mResource.Game.isUseSkill &&
                            mResource.Game.mode == GameData.GameMode.VS &&
                            mResource.Game.me.score.mdata[n].data.me.skillRunner >= 0 &&
                            mResource.Game.me.score.mdata[n].data.me.scoreData.score > GameData.PlayPointThrethold[4] &&
                            (mResource.Game.me.statusEffect[25] == null ||
                            !mResource.Game.me.statusEffect[25].isActive)
                            )
                        {
                            mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.Crytical;
                            // damageAdjust is multiplied by getCryticalValue of the fantastic
                            // combo stored in scoreData, so it builds on any adjustment already on
                            // the note.
                            mResource.Game.me.score.mdata[n].data.me.damageAdjust *=
                                mParams.getCryticalValue(
                                    mResource.Game.me.score.mdata[n].data.me.scoreData.fcombo,
                                    mResource.Game.me.gameLevel,
                                    mResource.Game.isSession
                                    );
                        }
                        else if (mResource.Game.isUseSkill &&
                            mResource.Game.me.isChargingSkill(mResource.Game.me.score.mdata[n].attribution) >= 0 &&
                            mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.FullCharge &&
                            mResource.Time.tick > mResource.Game.me.fantasticlTimer)
                        {
                            // FullCharge case: the lead's fantastic state is reset and one frame
                            // passes; the label stays.
                            mResource.Game.me.resetFantastic();

                            yield return null;
                        }
                        else if (mResource.Game.isUseSkill &&
                            mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.Fever &&
                            mResource.Game.me.feverSkill.Count > 0 &&
                            mResource.Time.tick > mResource.Game.me.feverSkillTimer)
                        {
                            // Local Fever case: the lead's fever state is reset and the note is
                            // flagged with feverSkill.
                            mResource.Game.me.resetFever();

                            // This flag records on the note that its fever skill fired.
                            mResource.Game.me.score.mdata[n].data.me.feverSkill = true;

                            if (mResource.Game.me.score.mdata[n].data.me.seal)
                            {
                                controller.footer.startSeal(n, 0, true);
                            }
                            else
                            {
                                // An unsealed note runs the feverSkill routine. A sealed one got
                                // the seal animation with true instead, and one frame passes
                                // either way.
                                mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.feverSkill;
                            }

                            // The effect label stays Fever after this frame.
                            yield return null;
                        }
                        else
                        {
                            // No skill condition matched, so the effect label is cleared to None.
                            mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.None;
                        }

                        // The full local result, including the effect and damageAdjust chosen
                        // above, is sent after the skill choice so peers get final values. It
                        // needs a networked game and isSend for this character and note; -1 marks
                        // the lead.
                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.me.ID, n)
                            )
                        {
                            mResource.NetworkController.SendScore(
                                mResource.Game.me.networkNum,
                                mResource.Game.me.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Me,
                                mResource.Game.me.score.mdata[n].data.me.scoreData.score,
                                mResource.Game.me.score.mdata[n].data.me.combo,
                                mResource.Game.me.score.mdata[n].data.me.fcombo,
                                mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic,
                                mResource.Game.me.score.mdata[n].data.me.freeStatus,
                                mResource.Game.me.score.mdata[n].data.me.supportFlickID,
                                mResource.Game.me.score.mdata[n].data.me.paralysis,
                                mResource.Game.me.score.mdata[n].data.me.seal,
                                mResource.Game.me.score.mdata[n].data.me.skillRunner,
                                mResource.Game.me.score.mdata[n].data.me.damageAdjust
                                );
                        }

                        // Same seal, click and hit dispatch as the remote path, but here it runs
                        // in every mode.
                        if (mResource.Game.me.score.mdata[n].data.me.seal)
                        {
                            //スキルチェック
                            if (mResource.Game.me.score.mdata[n].data.me.skillRunner >= 0)
                            {
                                controller.footer.startSeal(n, 0, false);
                            }
                            // A sealed note ends with hit even when it carries a runner; the
                            // runner only triggers the seal animation with false.
                            mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.hit;
                        }
                        else
                        {
                            //スキルチェック
                            if (mResource.Game.me.score.mdata[n].data.me.skillRunner >= 0)
                            {
                                mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.click;
                            }
                            else
                            {
                                mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.hit;
                            }
                        }

                        // scoreProcess follows on Thread.calc once the note's state is complete.
                        mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.scoreProcess;
                    }
                }
                else
                {
                    // Miss: the coroutine waits until the end of the note's timing window,
                    // tickTimingEnd for Normal and Flick or tickHoldTimingEnd for holds, so the
                    // counters change only once the window has closed.
                    if (mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Normal ||
                        mResource.Game.me.score.mdata[n].getType() == MusicScoreData.Type.Flick
                        )
                    {
                        while (mResource.Game.me.score.mdata[n].tickTimingEnd > mResource.Time.tick) yield return null;
                    }
                    else
                    {
                        while (mResource.Game.me.score.mdata[n].tickHoldTimingEnd > mResource.Time.tick) yield return null;
                    }

                    // Automatic mode restores both counters from the note's stored values.
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        mResource.Game.me.combo =
                            mResource.Game.me.score.mdata[n].data.me.combo;
                        mResource.Game.me.fcombo =
                            mResource.Game.me.score.mdata[n].data.me.fcombo;
                    }
                    else
                    {
                        // In manual play a negative ComboCheck resets the combo and a negative
                        // FantasticComboCheck resets the fantastic combo. The two checks are
                        // independent, so one counter can survive while the other goes to 0.
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Me) < 0)
                        {
                            mResource.Game.me.combo = 0;
                        }
                        // score is still 0 here, or the peer's value in the remote case, when it
                        // reaches these checks.
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Me) < 0)
                        {
                            mResource.Game.me.fcombo = 0;
                        }
                        mResource.Game.me.score.mdata[n].data.me.combo = mResource.Game.me.combo;
                        mResource.Game.me.score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;
                    }

                    // When this peer computes, the miss is sent if networked and allowed, and
                    // scoreProcess is scheduled.
                    if (mResource.Game.network.isCalc(
                        mResource.Game.me.ID, n
                        )
                       )
                    {
                        // The miss is sent with -1 as the team index and with whatever effect,
                        // skill runner and damageAdjust the note already carries.
                        if (mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.me.ID, n))
                        {
                            mResource.NetworkController.SendScore(
                                mResource.Game.me.networkNum,
                                mResource.Game.me.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Me,
                                mResource.Game.me.score.mdata[n].data.me.scoreData.score,
                                mResource.Game.me.score.mdata[n].data.me.combo,
                                mResource.Game.me.score.mdata[n].data.me.fcombo,
                                mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic,
                                mResource.Game.me.score.mdata[n].data.me.freeStatus,
                                mResource.Game.me.score.mdata[n].data.me.supportFlickID,
                                mResource.Game.me.score.mdata[n].data.me.paralysis,
                                mResource.Game.me.score.mdata[n].data.me.seal,
                                mResource.Game.me.score.mdata[n].data.me.skillRunner,
                                mResource.Game.me.score.mdata[n].data.me.damageAdjust
                                );
                        }

                        // Local misses always get a scoreProcess pass.
                        mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.scoreProcess;
                    }
                    else if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // A remote-computed miss schedules scoreProcess only in automatic mode.
                        mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.scoreProcess;
                    }
                }
            }
            else
            {
                // Teammate k of the player side. mes[k] is indexed directly, so k must lie within
                // mes. Unlike the lead branch, there is no wait for the note's timing and no
                // note-object animation.
                if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                {
                    // Automatic start log for the teammate's own ID and note, followed by one
                    // frame.
                    mResource.LocalNetworkController.setStartLog(
                        mResource.Game.mes[k].ID,
                        mResource.Game.mes[k].score.mdata[n].itemFullNum,
                        n
                        );

                    yield return null;
                }

                float score = 0f;
                // Same remote wait as the lead branch, using the teammate's ID, note and
                // networkNum.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.mes[k].ID, n
                    )
                   )
                {
                    // Deadline is current time plus NetworkBufferWaitTime.
                    var wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    while (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].isScoreSet)
                    {
                        if (!Started || wtime < mResource.Time.time)
                        {
                            // The unset tag names this branch so a released note can be traced to
                            // the teammate path.
                            mResource.Game.network.unset(mResource.Game.mes[k].ID, n, "setScoreMes");
                            yield break;
                        }

                        yield return null;
                    }

                    // The peer's score, combo counts, paralysis and seal are copied into the
                    // teammate's note.
                    score =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].score;
                    mResource.Game.mes[k].score.mdata[n].data.me.combo =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].comboNum;
                    mResource.Game.mes[k].score.mdata[n].data.me.fcombo =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].fcomboNum;
                    mResource.Game.mes[k].score.mdata[n].data.me.paralysis =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].Paralysis;
                    mResource.Game.mes[k].score.mdata[n].data.me.seal =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].Seal;
                    // The last argument is the lead's fcombo, because the team shares one
                    // fantastic-combo counter.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.set(
                        score,
                        mParams.Target.Me,
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].fantasticEffect,
                        mResource.Game.me.fcombo
                        );

                    //オールファンタスティックのためのチェック
                    if (mResource.Game.isAutomatic == GameData.AutomaticMode.None &&
                        GameScoreModule.AllFantasticCheck(n, k, score, mParams.Target.Me) > 0)
                    {
                        if (mResource.Game.network.isNetwork &&
                            !mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.movedHarmony &&
                            mResource.Game.network.isSend(mResource.Game.mes[k].ID, n)
                            )
                        {
                            // SendHarmony carries k so the receiving peer can tell which teammate
                            // produced the harmony.
                            mResource.NetworkController.SendHarmony(
                                mResource.Game.mes[k].networkNum,
                                mResource.Game.mes[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Me,
                                mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.harmonyEffect
                                );
                        }
                        // The full-score entry's harmonySkill for the player side is handed to
                        // Thread.main.
                        mResource.Thread.main =
                            mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].func.me.harmonySkill;
                    }

                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // In automatic mode the teammate note's fantastic combo overwrites the
                        // lead's shared counter.
                        mResource.Game.me.fcombo =
                            mResource.Game.mes[k].score.mdata[n].data.me.fcombo;

                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.fcomboSet = true;
                        }
                    }
                }
                else
                {
                    // The local path needs the teammate's playback table. Without it the coroutine
                    // ends before any state changes, and no unset is issued.
                    if (playDataMes == null || playDataMes.Length <= k || playDataMes[k] == null) yield break;

                    // Paralysis and slot 25 are read from the lead's status effects, not the
                    // teammate's, so effects on the lead apply to the whole team.
                    if (GameStatusEffectModule.checkParalysis(mResource.Game.me.statusEffect))
                    {
                        mResource.Game.mes[k].score.mdata[n].data.me.paralysis = true;
                    }
                    // An active slot 25 on the lead marks this teammate's note with seal.
                    if (mResource.Game.me.statusEffect[25] != null && mResource.Game.me.statusEffect[25].isActive)
                    {
                        mResource.Game.mes[k].score.mdata[n].data.me.seal = true;
                    }

                    // The level is the teammate's playLevel, or the lead's level when playLevel is
                    // 0 or less, with no continue reduction and no 1 to 100 limit. The tutorial
                    // argument is fixed to false, the Collosseum argument to true, and the
                    // teammate's own gameLevel is used.
                    score = playDataMes[k].get(
                        mResource.Game.mes[k].score.mdata[n].num,
                        mResource.Game.mes[k].playLevel <= 0 ? mResource.Game.me.level : mResource.Game.mes[k].playLevel,
                        false,
                        true,
                        mResource.Game.mes[k].gameLevel
                        );

                    //Status_Effectによる特殊効果
                    if (mResource.Game.me.statusEffect[26] != null && mResource.Game.me.statusEffect[26].isActive)
                    {
                        // Slots 26 and 27 are likewise read from the lead, with the same cap,
                        // random subtraction and miss threshold as in the lead branch.
                        if (score > 1.0f) score = 1.0f;
                        score -= mResource.Random.range(0, Setting.Game.DazzleScoreAdjust * 100) / 10000.0f;
                        if (score <= Setting.Game.StatusEffectMissThreshold) score = 0;
                    }
                    if (mResource.Game.me.statusEffect[27] != null && mResource.Game.me.statusEffect[27].isActive)
                    {
                        if (score > 1.0f) score = 1.0f;
                        // Both penalties add up when both lead slots are active.
                        score -= mResource.Random.range(0, Setting.Game.DarknessScoreAdjust * 100) / 10000.0f;
                        if (score <= Setting.Game.StatusEffectMissThreshold) score = 0;
                    }

                    // A fantastic hit can extend the lead's shared fcombo, so teammates and lead
                    // build one streak together.
                    if (score > 1.0f)
                    {
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            // The shared counter goes up and fcomboSet is recorded on the teammate
                            // note's full-score entry.
                            mResource.Game.me.fcombo++;

                            mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.fcomboSet = true;
                        }

                        mResource.Game.mes[k].score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;

                        // The fantastic value uses the shared fcombo but the teammate's own
                        // gameLevel.
                        score =
                        mParams.getFantasticValue(
                            mResource.Game.me.fcombo,
                            mResource.Game.mes[k].gameLevel,
                            mResource.Game.isSession
                            );

                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.AllFantasticCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            if (mResource.Game.network.isNetwork &&
                                mResource.Game.network.isCalc(mResource.Game.mes[k].ID, n) &&
                                mResource.Game.network.isSend(mResource.Game.mes[k].ID, n)
                                )
                            {
                                mResource.NetworkController.SendHarmony(
                                    mResource.Game.mes[k].networkNum,
                                    mResource.Game.mes[k].score.mdata[n].itemFullNum,
                                    k,
                                    mParams.Target.Me,
                                    mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.harmonyEffect
                                    );
                            }
                            mResource.Thread.main =
                                mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].func.me.harmonySkill;
                        }
                    }
                    else
                    {
                        // A negative check resets the shared lead fcombo to 0, so a teammate's
                        // break also ends the lead's streak.
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Me) < 0)
                        {
                            if (score > 1.0f) score = 1.0f;

                            mResource.Game.me.fcombo = 0;
                        }
                        mResource.Game.mes[k].score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;
                    }

                    // chkFantastic mixes the shared lead values (fcombo and life) with the
                    // teammate's own timers, equipment count, score parameters and gameLevel. VS
                    // scaling still uses the lead's life, the enemy's life and the lead's max
                    // life.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.set(
                        score,
                        mParams.Target.Me,
                        mResource.Game.mode == GameData.GameMode.VS ? GameData.chkFantastic(
                            score,
                            mResource.Game.me.fcombo,
                            mResource.Game.mes[k].feverSkillTimer,
                            mResource.Game.mes[k].fantasticlTimer,
                            mResource.Game.mes[k].equipmentAttList[(int)mResource.Game.mes[k].score.mdata[n].attribution].Count,
                            mResource.Game.mes[k].score.getScoreParams() * GameScoreModule.calcLPPercent(mResource.Game.me.life, mResource.Game.enemy.life, mResource.Game.me.maxLife),
                            mResource.Game.mes[k].gameLevel
                            )
                            : GameData.chkFantastic(
                            score,
                            mResource.Game.me.fcombo,
                            mResource.Game.mes[k].feverSkillTimer,
                            mResource.Game.mes[k].fantasticlTimer,
                            mResource.Game.mes[k].equipmentAttList[(int)mResource.Game.mes[k].score.mdata[n].attribution].Count,
                            mResource.Game.mes[k].score.getScoreParams(),
                            mResource.Game.mes[k].gameLevel
                            ),
                        mResource.Game.me.fcombo
                        );
                }

                // A teammate hit goes straight to the counters. There is no wait for tickTiming
                // and no destroy or hold handoff.
                if (mResource.Game.mes[k].score.mdata[n].data.me.scoreData.score > 0f)
                {
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // Automatic mode copies the teammate note's combo into the lead's shared
                        // counter.
                        mResource.Game.me.combo =
                            mResource.Game.mes[k].score.mdata[n].data.me.combo;

                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.comboSet = true;
                        }
                    }
                    else
                    {
                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Me) > 0)
                        {
                            // Manual play grows the lead's shared combo by one on a positive
                            // ComboCheck and flags comboSet on the teammate note's full-score
                            // entry.
                            mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.comboSet = true;

                            mResource.Game.me.combo += 1;
                        }
                        mResource.Game.mes[k].score.mdata[n].data.me.combo =
                            mResource.Game.me.combo;
                    }

                    // Remote-computed teammate hit. The support flick is resolved from the peer's
                    // ID with this teammate's k; no swipe direction is set.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.mes[k].ID, n
                        )
                       )
                    {
                        // Runs for a SupportFlick note or a non-empty peer SupportFlickID.
                        if (
                            mResource.Game.mes[k].score.mdata[n].wapperType ==
                                MusicScoreData.WrapperType.SupportFlick ||
                            !string.IsNullOrEmpty(
                                mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].SupportFlickID
                                )
                            )
                        {
                            mResource.Game.mes[k].score.mdata[n].data.me.supportFlickID =
                                CalcAISupportFlick(
                                    n,
                                    k,
                                    mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].SupportFlickID,
                                    mResource.Game.mes[k].score.mdata[n].attribution,
                                    mParams.Target.Me
                                    );
                        }

                        //スキルチェック
                        mResource.Game.mes[k].score.mdata[n].data.me.skillRunner = -1;
                        // The peer's runner is adopted only when it is zero or more; otherwise
                        // skillRunner stays -1.
                        if (mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].runner >= 0)
                        {
                            mResource.Game.mes[k].score.mdata[n].data.me.skillRunner =
                                mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].runner;

                            // Critical from the peer record: skills on, VS mode, a runner and a
                            // multiplier above 1.0; damageAdjust is then replaced by that
                            // multiplier.
                            if (mResource.Game.isUseSkill &&
                                mResource.Game.mode == GameData.GameMode.VS &&
                                mResource.Game.mes[k].score.mdata[n].data.me.skillRunner >= 0 &&
                                mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].crytical > 1.0f
                                )
                            {
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.Crytical;
                                mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust =
                                mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].crytical;
                            }
                            else if (mResource.Game.isUseSkill &&
                                mResource.Game.mes[k].isChargingSkill(mResource.Game.mes[k].score.mdata[n].attribution) >= 0 &&
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.FullCharge &&
                                mResource.Time.tick > mResource.Game.mes[k].fantasticlTimer)
                            {
                                // FullCharge reset uses the teammate's own charge state and timer.
                                // The Fever case that follows has an empty body here, with no
                                // frame wait.
                                mResource.Game.mes[k].resetFantastic();

                                yield return null;
                            }
                            else if (mResource.Game.isUseSkill &&
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.Fever &&
                                mResource.Game.mes[k].feverSkill.Count > 0 &&
                                mResource.Time.tick > mResource.Game.mes[k].feverSkillTimer)
                            {
                            }
                            else
                            {
                                // No matching condition clears the effect label to None.
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.None;
                            }

                            // For a remote note with a runner, the seal, click and hit dispatch
                            // runs here in every mode. The seal animation goes to
                            // controller.myTeam[k], with k passed along.
                            if (mResource.Game.mes[k].score.mdata[n].data.me.seal)
                            {
                                if (mResource.Game.mes[k].score.mdata[n].data.me.skillRunner >= 0)
                                {
                                    // A sealed note with a runner gets the seal animation with
                                    // false.
                                    controller.myTeam[k].startSeal(n, k, false);
                                }

                                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.hit;
                            }
                            else
                            {
                                if (mResource.Game.mes[k].score.mdata[n].data.me.skillRunner >= 0)
                                {
                                    mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.click;
                                }
                                else
                                {
                                    mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.hit;
                                }
                            }
                        }

                        // In automatic mode the dispatch runs here whether or not the peer
                        // reported a runner, using the same seal, click and hit rules.
                        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                        {
                            if (mResource.Game.mes[k].score.mdata[n].data.me.seal)
                            {
                                if (mResource.Game.mes[k].score.mdata[n].data.me.skillRunner >= 0)
                                {
                                    controller.myTeam[k].startSeal(n, k, false);
                                }

                                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.hit;
                            }
                            else
                            {
                                if (mResource.Game.mes[k].score.mdata[n].data.me.skillRunner >= 0)
                                {
                                    mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.click;
                                }
                                else
                                {
                                    mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.hit;
                                }
                            }
                        }
                    }
                    else
                    {
                        //コンボスキルチェック
                        if (mResource.Game.mes[k].comboSkill.ContainsKey(mResource.Game.me.combo) &&
                            mResource.Game.isUseSkill
                            )
                        {
                            // Combo skill for a teammate: the teammate's comboSkill table is
                            // looked up with the lead's shared combo count.
                            if (mResource.Game.mes[k].score.mdata[n].data.me.seal)
                            {
                                controller.myTeam[k].startSeal(n, k, true);
                            }
                            else
                            {
                                // The shared combo is stored on the teammate note before its
                                // comboSkill routine is handed over.
                                mResource.Game.mes[k].score.mdata[n].data.me.comboSkill =
                                    mResource.Game.me.combo;

                                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.comboSkill;
                            }
                        }

                        // A local support flick for a SupportFlick note uses this teammate's
                        // SupportFlickTarget through CalcAISupportFlick.
                        if (mResource.Game.mes[k].score.mdata[n].wapperType ==
                                MusicScoreData.WrapperType.SupportFlick)
                        {
                            mResource.Game.mes[k].score.mdata[n].data.me.supportFlickID =
                                CalcAISupportFlick(
                                    n,
                                    k,
                                    mResource.Game.mes[k].score.mdata[n].attribution,
                                    mParams.Target.Me
                                    );
                        }

                        //スキルチェック
                        mResource.Game.mes[k].score.mdata[n].data.me.skillRunner =
                            mResource.Game.mes[k].isChargedSkill(mResource.Game.mes[k].score.mdata[n].attribution, true);
                        // The teammate's charged skill is taken from its own isChargedSkill, but
                        // slot 25 of the lead's status effects blocks the critical.
                        if (mResource.Game.isUseSkill &&
                            mResource.Game.mode == GameData.GameMode.VS &&
                            mResource.Game.mes[k].score.mdata[n].data.me.skillRunner >= 0 &&
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.score > GameData.PlayPointThrethold[4] &&
                            (mResource.Game.me.statusEffect[25] == null ||
                            !mResource.Game.me.statusEffect[25].isActive)
                            )
                        {
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.Crytical;
                            // The critical multiplier uses the teammate's gameLevel and the fcombo
                            // stored in its scoreData.
                            mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust *=
                                mParams.getCryticalValue(
                                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fcombo,
                                    mResource.Game.mes[k].gameLevel,
                                    mResource.Game.isSession
                                    );
                        }
                        else if (mResource.Game.isUseSkill &&
                            mResource.Game.mes[k].isChargingSkill(mResource.Game.mes[k].score.mdata[n].attribution) >= 0 &&
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.FullCharge &&
                            mResource.Time.tick > mResource.Game.mes[k].fantasticlTimer)
                        {
                            // FullCharge case on the local path resets the teammate's fantastic
                            // state and waits one frame.
                            mResource.Game.mes[k].resetFantastic();

                            yield return null;
                        }
                        else if (mResource.Game.isUseSkill &&
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.Fever &&
                            mResource.Game.mes[k].feverSkill.Count > 0 &&
                            mResource.Time.tick > mResource.Game.mes[k].feverSkillTimer)
                        {
                            // The Fever case resets the teammate's fever, flags the note, and
                            // either starts the seal animation on myTeam[k] with true or schedules
                            // feverSkill, then waits a frame.
                            mResource.Game.mes[k].resetFever();

                            mResource.Game.mes[k].score.mdata[n].data.me.feverSkill = true;

                            if (mResource.Game.mes[k].score.mdata[n].data.me.seal)
                            {
                                controller.myTeam[k].startSeal(n, k, true);
                            }
                            else
                            {
                                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.feverSkill;
                            }

                            yield return null;
                        }
                        else
                        {
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic = GameData.FantasticEffect.None;
                        }

                        // The final local teammate result is sent with k, so the peer writes it to
                        // the matching teammate slot.
                        if (mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.mes[k].ID, n))
                        {
                            mResource.NetworkController.SendScore(
                                mResource.Game.mes[k].networkNum,
                                mResource.Game.mes[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Me,
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.score,
                                mResource.Game.mes[k].score.mdata[n].data.me.combo,
                                mResource.Game.mes[k].score.mdata[n].data.me.fcombo,
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic,
                                mResource.Game.mes[k].score.mdata[n].data.me.freeStatus,
                                mResource.Game.mes[k].score.mdata[n].data.me.supportFlickID,
                                mResource.Game.mes[k].score.mdata[n].data.me.paralysis,
                                mResource.Game.mes[k].score.mdata[n].data.me.seal,
                                mResource.Game.mes[k].score.mdata[n].data.me.skillRunner,
                                mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust
                                );
                        }

                        // Dispatch mirrors the lead: a sealed note gets hit (and the seal
                        // animation if it has a runner); an unsealed note gets click with a runner
                        // and hit without.
                        if (mResource.Game.mes[k].score.mdata[n].data.me.seal)
                        {
                            if (mResource.Game.mes[k].score.mdata[n].data.me.skillRunner >= 0)
                            {
                                controller.myTeam[k].startSeal(n, k, false);
                            }

                            mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.hit;
                        }
                        else
                        {
                            if (mResource.Game.mes[k].score.mdata[n].data.me.skillRunner >= 0)
                            {
                                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.click;
                            }
                            else
                            {
                                mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.hit;
                            }
                        }
                    }
                }
                else
                {
                    // Teammate misses skip the wait for the end of the timing window and go
                    // straight to the counters.
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        mResource.Game.me.combo =
                            mResource.Game.mes[k].score.mdata[n].data.me.combo;
                        mResource.Game.me.fcombo =
                            mResource.Game.mes[k].score.mdata[n].data.me.fcombo;
                    }
                    else
                    {
                        // Negative checks reset the lead's shared counters, and the teammate note
                        // stores the results.
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Me) < 0)
                        {
                            mResource.Game.me.combo = 0;
                        }
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Me) < 0)
                        {
                            mResource.Game.me.fcombo = 0;
                        }
                        mResource.Game.mes[k].score.mdata[n].data.me.combo = mResource.Game.me.combo;
                        mResource.Game.mes[k].score.mdata[n].data.me.fcombo = mResource.Game.me.fcombo;
                    }

                    // Send and scoreProcess scheduling follow the same rules as the lead's miss,
                    // using this teammate's ID and k.
                    if (mResource.Game.network.isCalc(
                        mResource.Game.mes[k].ID, n
                        )
                       )
                    {
                        if (mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.mes[k].ID, n))
                        {
                            mResource.NetworkController.SendScore(
                                mResource.Game.mes[k].networkNum,
                                mResource.Game.mes[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Me,
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.score,
                                mResource.Game.mes[k].score.mdata[n].data.me.combo,
                                mResource.Game.mes[k].score.mdata[n].data.me.fcombo,
                                mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic,
                                mResource.Game.mes[k].score.mdata[n].data.me.freeStatus,
                                mResource.Game.mes[k].score.mdata[n].data.me.supportFlickID,
                                mResource.Game.mes[k].score.mdata[n].data.me.paralysis,
                                mResource.Game.mes[k].score.mdata[n].data.me.seal,
                                mResource.Game.mes[k].score.mdata[n].data.me.skillRunner,
                                mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust
                                );
                        }

                        // Local teammate misses always get a scoreProcess pass.
                        mResource.Thread.calc = mResource.Game.mes[k].score.mdata[n].func.me.scoreProcess;
                    }
                    else if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // A remote teammate miss schedules scoreProcess only in automatic mode.
                        mResource.Thread.calc = mResource.Game.mes[k].score.mdata[n].func.me.scoreProcess;
                    }
                }
            }
        }
        else
        {
            // Enemy lead. It mirrors the player lead through data.enemy, func.enemy and the
            // enemy's own counters, but does not animate note objects or set a swipe direction.
            if (k < 0)
            {
                // Automatic start log for the enemy's ID and note, then one frame.
                if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                {
                    mResource.LocalNetworkController.setStartLog(
                        mResource.Game.enemy.ID,
                        mResource.Game.enemy.score.mdata[n].itemFullNum,
                        n
                        );

                    yield return null;
                }

                float score = 0f;
                // Remote wait with the enemy's ID and networkNum and the same deadline rule.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.enemy.ID, n
                    )
                   )
                {
                    var wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    while (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].isScoreSet)
                    {
                        if (!Started || wtime < mResource.Time.time)
                        {
                            // A timeout or cleared Started releases the note with the enemy tag
                            // and ends the coroutine.
                            mResource.Game.network.unset(mResource.Game.enemy.ID, n, "setScoreEnemy");
                            yield break;
                        }

                        yield return null;
                    }

                    score =
                        mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].score;
                    // Peer values go into data.enemy of the enemy's note.
                    mResource.Game.enemy.score.mdata[n].data.enemy.combo =
                        mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].comboNum;
                    mResource.Game.enemy.score.mdata[n].data.enemy.fcombo =
                        mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].fcomboNum;
                    mResource.Game.enemy.score.mdata[n].data.enemy.paralysis =
                        mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].Paralysis;
                    mResource.Game.enemy.score.mdata[n].data.enemy.seal =
                        mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].Seal;
                    // The effect comes from the peer; the enemy's fcombo is the last argument.
                    mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.set(
                        score,
                        mParams.Target.Enemy,
                        mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].fantasticEffect,
                        mResource.Game.enemy.fcombo
                        );

                    //オールファンタスティックのためのチェック
                    if (mResource.Game.isAutomatic == GameData.AutomaticMode.None &&
                        GameScoreModule.AllFantasticCheck(n, k, score, mParams.Target.Enemy) > 0)
                    {
                        if (mResource.Game.network.isNetwork &&
                            !mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.movedHarmony &&
                            mResource.Game.network.isSend(mResource.Game.enemy.ID, n)
                            )
                        {
                            // SendHarmony uses -1 for the enemy lead and the enemy-side
                            // harmonyEffect.
                            mResource.NetworkController.SendHarmony(
                                mResource.Game.enemy.networkNum,
                                mResource.Game.enemy.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Enemy,
                                mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.harmonyEffect
                                );
                        }
                        mResource.Thread.main =
                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].func.enemy.harmonySkill;
                    }

                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // Automatic mode overwrites the enemy's fcombo with the note's stored
                        // value.
                        mResource.Game.enemy.fcombo =
                            mResource.Game.enemy.score.mdata[n].data.enemy.fcombo;

                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.fcomboSet = true;
                        }
                    }
                }
                else
                {
                    // Local enemy scoring reads the enemy's own status effects.
                    if (GameStatusEffectModule.checkParalysis(mResource.Game.enemy.statusEffect))
                    {
                        mResource.Game.enemy.score.mdata[n].data.enemy.paralysis = true;
                    }
                    // An active slot 25 on the enemy marks the note with seal.
                    if (mResource.Game.enemy.statusEffect[25] != null && mResource.Game.enemy.statusEffect[25].isActive)
                    {
                        mResource.Game.enemy.score.mdata[n].data.enemy.seal = true;
                    }

                    // The level mirrors the player formula with the roles swapped: the enemy's
                    // playLevel, or the player's level when that is 0 or less, minus the enemy's
                    // setContinueLevels during a continue, passed through mUtil.range with limits
                    // 1 and 100. Example: enemy playLevel 40 and a continue worth 3 give 37.
                    score = playDataEnemy.get(
                        mResource.Game.enemy.score.mdata[n].num,
                        mResource.Game.enemy.playLevel <= 0 ?
                        mUtil.range(mResource.Game.me.level - (mResource.Tower.isContinue || mResource.Game.continued ? mResource.Game.enemy.setContinueLevels(mResource.Game.wapperMode == GameData.WrapperMode.BattleTower ? mResource.Tower.continueCount : mResource.Game.continueCount) : 0), 1, 100)
                        : mUtil.range(mResource.Game.enemy.playLevel - (mResource.Tower.isContinue || mResource.Game.continued ? mResource.Game.enemy.setContinueLevels(mResource.Game.wapperMode == GameData.WrapperMode.BattleTower ? mResource.Tower.continueCount : mResource.Game.continueCount) : 0), 1, 100),
                        TutorialController.isTutorial() || mResource.Game.mode == GameData.GameMode.Tutorial,
                        mResource.Game.wapperMode == GameData.WrapperMode.Collosseum,
                        mResource.Game.enemy.gameLevel
                        );

                    //Status_Effectによる特殊効果
                    if (mResource.Game.enemy.statusEffect[26] != null && mResource.Game.enemy.statusEffect[26].isActive)
                    {
                        // Slot 26 on the enemy caps at 1.0 and subtracts a random amount of up to
                        // DazzleScoreAdjust / 100. For example, an adjust of 5 takes off up to
                        // 0.05.
                        if (score > 1.0f) score = 1.0f;
                        score -= mResource.Random.range(0, Setting.Game.DazzleScoreAdjust * 100) / 10000.0f;
                        if (score <= Setting.Game.StatusEffectMissThreshold) score = 0;
                    }
                    if (mResource.Game.enemy.statusEffect[27] != null && mResource.Game.enemy.statusEffect[27].isActive)
                    {
                        if (score > 1.0f) score = 1.0f;
                        // Slot 27 subtracts up to DarknessScoreAdjust / 100 the same way; a score
                        // at or below the miss threshold becomes 0.
                        score -= mResource.Random.range(0, Setting.Game.DarknessScoreAdjust * 100) / 10000.0f;
                        if (score <= Setting.Game.StatusEffectMissThreshold) score = 0;
                    }

                    // Fantastic hit for the enemy: the streak may grow and the score is replaced
                    // by getFantasticValue.
                    if (score > 1.0f)
                    {
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            mResource.Game.enemy.fcombo++;

                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.fcomboSet = true;
                        }

                        mResource.Game.enemy.score.mdata[n].data.enemy.fcombo = mResource.Game.enemy.fcombo;

                        // The fantastic value uses the enemy's updated fcombo and gameLevel and
                        // the session flag.
                        score =
                        mParams.getFantasticValue(
                            mResource.Game.enemy.fcombo,
                            mResource.Game.enemy.gameLevel,
                            mResource.Game.isSession
                            );

                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.AllFantasticCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            if (mResource.Game.network.isNetwork &&
                                mResource.Game.network.isCalc(mResource.Game.enemy.ID, n) &&
                                mResource.Game.network.isSend(mResource.Game.enemy.ID, n)
                                )
                            {
                                mResource.NetworkController.SendHarmony(
                                    mResource.Game.enemy.networkNum,
                                    mResource.Game.enemy.score.mdata[n].itemFullNum,
                                    -1,
                                    mParams.Target.Enemy,
                                    mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.harmonyEffect
                                    );
                            }
                            mResource.Thread.main =
                                mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].func.enemy.harmonySkill;
                        }
                    }
                    else
                    {
                        // A negative check resets the enemy's fcombo, and the note stores the
                        // current count.
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Enemy) < 0)
                        {
                            if (score > 1.0f) score = 1.0f;

                            mResource.Game.enemy.fcombo = 0;
                        }
                        mResource.Game.enemy.score.mdata[n].data.enemy.fcombo = mResource.Game.enemy.fcombo;
                    }

                    // In VS mode the enemy's score parameters are scaled by calcLPPercent of the
                    // enemy's life, the player's life and the enemy's max life; the order is
                    // reversed from the player side.
                    mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.set(
                        score,
                        mParams.Target.Enemy,
                        mResource.Game.mode == GameData.GameMode.VS ? GameData.chkFantastic(
                            score,
                            mResource.Game.enemy.fcombo,
                            mResource.Game.enemy.feverSkillTimer,
                            mResource.Game.enemy.fantasticlTimer,
                            mResource.Game.enemy.equipmentAttList[(int)mResource.Game.enemy.score.mdata[n].attribution].Count,
                            mResource.Game.enemy.score.getScoreParams() * GameScoreModule.calcLPPercent(mResource.Game.enemy.life, mResource.Game.me.life, mResource.Game.enemy.maxLife),
                            mResource.Game.enemy.gameLevel
                            )
                            : GameData.chkFantastic(
                            score,
                            mResource.Game.enemy.fcombo,
                            mResource.Game.enemy.feverSkillTimer,
                            mResource.Game.enemy.fantasticlTimer,
                            mResource.Game.enemy.equipmentAttList[(int)mResource.Game.enemy.score.mdata[n].attribution].Count,
                            mResource.Game.enemy.score.getScoreParams(),
                            mResource.Game.enemy.gameLevel
                            ),
                        mResource.Game.enemy.fcombo
                        );
                }

                // Enemy hit: combo counters first, then the skill and support-flick choice; there
                // is no timing wait or object animation.
                if (mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.score > 0f)
                {
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // Automatic mode copies the note's combo into the enemy's counter.
                        mResource.Game.enemy.combo =
                            mResource.Game.enemy.score.mdata[n].data.enemy.combo;

                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.comboSet = true;
                        }
                    }
                    else
                    {
                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            // Manual play grows the enemy's combo by one on a positive check and
                            // flags comboSet.
                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.comboSet = true;

                            mResource.Game.enemy.combo += 1;
                        }
                        mResource.Game.enemy.score.mdata[n].data.enemy.combo =
                            mResource.Game.enemy.combo;
                    }

                    // Remote enemy hit: the support flick and skill come from the peer record.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.enemy.ID, n
                        )
                       )
                    {
                        if (
                            mResource.Game.enemy.score.mdata[n].wapperType ==
                                MusicScoreData.WrapperType.SupportFlick ||
                            !string.IsNullOrEmpty(
                                mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].SupportFlickID
                                )
                            )
                        {
                            // CalcAISupportFlick's ID overload on the enemy side with k = -1
                            // matches the ID against the enemy lead and the first two team
                            // members.
                            mResource.Game.enemy.score.mdata[n].data.enemy.supportFlickID =
                                CalcAISupportFlick(
                                    n,
                                    -1,
                                    mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].SupportFlickID,
                                    mResource.Game.enemy.score.mdata[n].attribution,
                                    mParams.Target.Enemy
                                    );
                        }

                        //スキルチェック
                        mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner = -1;
                        if (mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].runner >= 0)
                        {
                            // The peer's runner is adopted when it is zero or more.
                            mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner =
                                mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].runner;

                            // Critical from the peer: skills on, VS mode, a runner and a
                            // multiplier above 1.0 set Crytical and replace damageAdjust.
                            if (mResource.Game.isUseSkill &&
                                mResource.Game.mode == GameData.GameMode.VS &&
                                mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner >= 0 &&
                                mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].crytical > 1.0f
                                )
                            {
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic = GameData.FantasticEffect.Crytical;
                                mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust =
                                mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].crytical;
                            }
                            else if (mResource.Game.isUseSkill &&
                                mResource.Game.enemy.isChargingSkill(mResource.Game.enemy.score.mdata[n].attribution) >= 0 &&
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.FullCharge &&
                                mResource.Time.tick > mResource.Game.enemy.fantasticlTimer)
                            {
                                mResource.Game.enemy.resetFantastic();

                                // FullCharge case resets the enemy's fantastic state and waits one
                                // frame.
                                yield return null;
                            }
                            else if (mResource.Game.isUseSkill &&
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.Fever &&
                                mResource.Game.enemy.feverSkill.Count > 0 &&
                                mResource.Time.tick > mResource.Game.enemy.feverSkillTimer)
                            {
                                // The Fever case only waits a frame on this remote path.
                                yield return null;
                            }
                            else
                            {
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic = GameData.FantasticEffect.None;
                            }

                            // For a remote note with a runner, the dispatch runs here in every
                            // mode; the seal animation goes to controller.enemyImage with slot 0.
                            if (mResource.Game.enemy.score.mdata[n].data.enemy.seal)
                            {
                                //スキルチェック
                                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner >= 0)
                                {
                                    // A sealed note with a runner gets the seal animation with
                                    // false before the hit routine.
                                    controller.enemyImage.startSeal(n, 0, false);
                                }

                                mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.hit;
                            }
                            else
                            {
                                //スキルチェック
                                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner >= 0)
                                {
                                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.click;
                                }
                                else
                                {
                                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.hit;
                                }
                            }
                        }

                        // In automatic mode the dispatch runs here whether or not the peer
                        // reported a runner.
                        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                        {
                            if (mResource.Game.enemy.score.mdata[n].data.enemy.seal)
                            {
                                //スキルチェック
                                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner >= 0)
                                {
                                    controller.enemyImage.startSeal(n, 0, false);
                                }

                                mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.hit;
                            }
                            else
                            {
                                //スキルチェック
                                if (mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner >= 0)
                                {
                                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.click;
                                }
                                else
                                {
                                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.hit;
                                }
                            }
                        }
                    }
                    else
                    {
                        //コンボスキルチェック
                        if (mResource.Game.enemy.comboSkill.ContainsKey(mResource.Game.enemy.combo) &&
                            mResource.Game.isUseSkill
                            )
                        {
                            // Enemy combo skill: keyed by the enemy's own combo count. A sealed
                            // note starts the seal animation on enemyImage with true; an unsealed
                            // one stores the combo and schedules comboSkill.
                            if (mResource.Game.enemy.score.mdata[n].data.enemy.seal)
                            {
                                controller.enemyImage.startSeal(n, 0, true);
                            }
                            else
                            {
                                mResource.Game.enemy.score.mdata[n].data.enemy.comboSkill =
                                    mResource.Game.enemy.combo;

                                mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.comboSkill;
                            }
                        }

                        // A local support flick on a SupportFlick note uses the enemy's
                        // SupportFlickTarget for the note's attribution.
                        if (mResource.Game.enemy.score.mdata[n].wapperType ==
                                MusicScoreData.WrapperType.SupportFlick)
                        {
                            mResource.Game.enemy.score.mdata[n].data.enemy.supportFlickID =
                                CalcAISupportFlick(
                                    n,
                                    -1,
                                    mResource.Game.enemy.score.mdata[n].attribution,
                                    mParams.Target.Enemy
                                    );
                        }

                        //スキルチェック
                        mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner =
                            mResource.Game.enemy.isChargedSkill(mResource.Game.enemy.score.mdata[n].attribution, true);
                        // Local critical for the enemy needs skills on, VS mode, a charged runner,
                        // a score above PlayPointThrethold[4] and the enemy's slot 25 inactive.
                        if (mResource.Game.isUseSkill &&
                            mResource.Game.mode == GameData.GameMode.VS &&
                            mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner >= 0 &&
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.score > GameData.PlayPointThrethold[4] &&
                            (mResource.Game.enemy.statusEffect[25] == null ||
                            !mResource.Game.enemy.statusEffect[25].isActive)
                            )
                        {
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic = GameData.FantasticEffect.Crytical;
                            // damageAdjust is multiplied by the critical value, so it builds on
                            // any earlier adjustment.
                            mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust *=
                                mParams.getCryticalValue(
                                    mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fcombo,
                                    mResource.Game.enemy.gameLevel,
                                    mResource.Game.isSession
                                    );
                        }
                        else if (mResource.Game.isUseSkill &&
                            mResource.Game.enemy.isChargingSkill(mResource.Game.enemy.score.mdata[n].attribution) >= 0 &&
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.FullCharge &&
                            mResource.Time.tick > mResource.Game.enemy.fantasticlTimer)
                        {
                            // FullCharge case resets the enemy's fantastic state and waits a
                            // frame.
                            mResource.Game.enemy.resetFantastic();

                            yield return null;
                        }
                        else if (mResource.Game.isUseSkill &&
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.Fever &&
                            mResource.Game.enemy.feverSkill.Count > 0 &&
                            mResource.Time.tick > mResource.Game.enemy.feverSkillTimer)
                        {
                            // The Fever case resets the enemy's fever, flags the note, and starts
                            // either the seal animation on enemyImage with true or the feverSkill
                            // routine.
                            mResource.Game.enemy.resetFever();

                            mResource.Game.enemy.score.mdata[n].data.enemy.feverSkill = true;

                            if (mResource.Game.enemy.score.mdata[n].data.enemy.seal)
                            {
                                controller.enemyImage.startSeal(n, 0, true);
                            }
                            else
                            {
                                mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.feverSkill;
                            }

                            yield return null;
                        }
                        else
                        {
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic = GameData.FantasticEffect.None;
                        }

                        // The final enemy result is sent with -1 and Target.Enemy after the skill
                        // choice.
                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemy.ID, n)
                            )
                        {
                            mResource.NetworkController.SendScore(
                                mResource.Game.enemy.networkNum,
                                mResource.Game.enemy.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Enemy,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.score,
                                mResource.Game.enemy.score.mdata[n].data.enemy.combo,
                                mResource.Game.enemy.score.mdata[n].data.enemy.fcombo,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic,
                                mResource.Game.enemy.score.mdata[n].data.enemy.freeStatus,
                                mResource.Game.enemy.score.mdata[n].data.enemy.supportFlickID,
                                mResource.Game.enemy.score.mdata[n].data.enemy.paralysis,
                                mResource.Game.enemy.score.mdata[n].data.enemy.seal,
                                mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner,
                                mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust
                                );
                        }

                        // Local dispatch: a sealed note gets hit, plus the seal animation with
                        // false when it has a runner; an unsealed one gets click with a runner and
                        // hit without.
                        if (mResource.Game.enemy.score.mdata[n].data.enemy.seal)
                        {
                            //スキルチェック
                            if (mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner >= 0)
                            {
                                controller.enemyImage.startSeal(n, 0, false);
                            }
                            mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.hit;
                        }
                        else
                        {
                            //スキルチェック
                            if (mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner >= 0)
                            {
                                mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.click;
                            }
                            else
                            {
                                mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.hit;
                            }
                        }
                    }
                }
                else
                {
                    // Enemy misses go straight to the counters with no timing wait.
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        mResource.Game.enemy.combo =
                            mResource.Game.enemy.score.mdata[n].data.enemy.combo;

                        mResource.Game.enemy.fcombo =
                            mResource.Game.enemy.score.mdata[n].data.enemy.fcombo;
                    }
                    else
                    {
                        // Negative checks reset the enemy's combo and fantastic combo
                        // independently.
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Enemy) < 0)
                        {
                            mResource.Game.enemy.combo = 0;
                        }
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Enemy) < 0)
                        {
                            mResource.Game.enemy.fcombo = 0;
                        }
                        mResource.Game.enemy.score.mdata[n].data.enemy.combo = mResource.Game.enemy.combo;
                        mResource.Game.enemy.score.mdata[n].data.enemy.fcombo = mResource.Game.enemy.fcombo;
                    }

                    // When computing locally the miss is sent if allowed and scoreProcess is
                    // scheduled.
                    if (mResource.Game.network.isCalc(
                        mResource.Game.enemy.ID, n
                        )
                       )
                    {
                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemy.ID, n)
                            )
                        {
                            mResource.NetworkController.SendScore(
                                mResource.Game.enemy.networkNum,
                                mResource.Game.enemy.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Enemy,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.score,
                                mResource.Game.enemy.score.mdata[n].data.enemy.combo,
                                mResource.Game.enemy.score.mdata[n].data.enemy.fcombo,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic,
                                mResource.Game.enemy.score.mdata[n].data.enemy.freeStatus,
                                mResource.Game.enemy.score.mdata[n].data.enemy.supportFlickID,
                                mResource.Game.enemy.score.mdata[n].data.enemy.paralysis,
                                mResource.Game.enemy.score.mdata[n].data.enemy.seal,
                                mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner,
                                mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust
                                );
                        }

                        // Local enemy misses always get a scoreProcess pass.
                        mResource.Thread.calc = mResource.Game.enemy.score.mdata[n].func.enemy.scoreProcess;
                    }
                    else if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // A remote enemy miss schedules scoreProcess only in automatic mode.
                        mResource.Thread.calc = mResource.Game.enemy.score.mdata[n].func.enemy.scoreProcess;
                    }
                }
            }
            else
            {
                // Member k of the enemy team. It mirrors the player teammate branch and shares the
                // enemy lead's combo, fantastic combo and status effects.
                if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                {
                    mResource.LocalNetworkController.setStartLog(
                        mResource.Game.enemies[k].ID,
                        mResource.Game.enemies[k].score.mdata[n].itemFullNum,
                        n
                        );

                    yield return null;
                }

                float score = 0f;
                // Remote wait with enemies[k]'s ID, note and networkNum.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.enemies[k].ID, n
                    )
                   )
                {
                    var wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    while (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].isScoreSet)
                    {
                        if (!Started || wtime < mResource.Time.time)
                        {
                            // The unset tag names the enemy-team path.
                            mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "setScoreEnemies");
                            yield break;
                        }

                        yield return null;
                    }

                    // Peer values go into data.enemy of enemies[k]'s note.
                    score =
                        mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].score;
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.combo =
                        mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].comboNum;
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo =
                        mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].fcomboNum;
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis =
                        mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].Paralysis;
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.seal =
                        mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].Seal;
                    // The enemy lead's fcombo is the last argument, since the team shares that
                    // counter.
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.set(
                        score,
                        mParams.Target.Enemy,
                        mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].fantasticEffect,
                        mResource.Game.enemy.fcombo
                        );

                    //オールファンタスティックのためのチェック
                    if (mResource.Game.isAutomatic == GameData.AutomaticMode.None &&
                        GameScoreModule.AllFantasticCheck(n, k, score, mParams.Target.Enemy) > 0)
                    {
                        if (mResource.Game.network.isNetwork &&
                            !mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.movedHarmony &&
                            mResource.Game.network.isSend(mResource.Game.enemies[k].ID, n)
                            )
                        {
                            // SendHarmony carries k for the enemy team member.
                            mResource.NetworkController.SendHarmony(
                                mResource.Game.enemies[k].networkNum,
                                mResource.Game.enemies[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Enemy,
                                mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.harmonyEffect
                                );
                        }
                        mResource.Thread.main =
                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].func.enemy.harmonySkill;
                    }

                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // Automatic mode overwrites the enemy lead's shared fcombo from this
                        // member's note.
                        mResource.Game.enemy.fcombo =
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo;

                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.fcomboSet = true;
                        }
                    }
                }
                else
                {
                    // The local path needs this member's playback table and ends quietly without
                    // it.
                    if (playDataEnemies == null || playDataEnemies.Length <= k || playDataEnemies[k] == null) yield break;

                    // Paralysis and slot 25 come from the enemy lead's status effects and apply to
                    // this member's note.
                    if (GameStatusEffectModule.checkParalysis(mResource.Game.enemy.statusEffect))
                    {
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis = true;
                    }
                    if (mResource.Game.enemy.statusEffect[25] != null && mResource.Game.enemy.statusEffect[25].isActive)
                    {
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.seal = true;
                    }

                    // The level is the member's playLevel, or its own level when playLevel is 0 or
                    // less, with no continue reduction or limit; tutorial is false and the
                    // Collosseum argument true.
                    score = playDataEnemies[k].get(
                        mResource.Game.enemies[k].score.mdata[n].num,
                        mResource.Game.enemies[k].playLevel <= 0 ? mResource.Game.enemies[k].level : mResource.Game.enemies[k].playLevel,
                        false,
                        true,
                        mResource.Game.enemies[k].gameLevel
                        );

                    //Status_Effectによる特殊効果
                    if (mResource.Game.enemy.statusEffect[26] != null && mResource.Game.enemy.statusEffect[26].isActive)
                    {
                        // Slots 26 and 27 are read from the enemy lead, with the same cap,
                        // subtraction and miss threshold as above.
                        if (score > 1.0f) score = 1.0f;
                        score -= mResource.Random.range(0, Setting.Game.DazzleScoreAdjust * 100) / 10000.0f;
                        if (score <= Setting.Game.StatusEffectMissThreshold) score = 0;
                    }
                    if (mResource.Game.enemy.statusEffect[27] != null && mResource.Game.enemy.statusEffect[27].isActive)
                    {
                        if (score > 1.0f) score = 1.0f;
                        score -= mResource.Random.range(0, Setting.Game.DarknessScoreAdjust * 100) / 10000.0f;
                        if (score <= Setting.Game.StatusEffectMissThreshold) score = 0;
                    }

                    // A fantastic hit can grow the enemy lead's shared fcombo.
                    if (score > 1.0f)
                    {
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            mResource.Game.enemy.fcombo++;

                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.fcomboSet = true;
                        }

                        mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo = mResource.Game.enemy.fcombo;

                        // The fantastic value uses the shared counter and this member's gameLevel.
                        score =
                        mParams.getFantasticValue(
                            mResource.Game.enemy.fcombo,
                            mResource.Game.enemies[k].gameLevel,
                            mResource.Game.isSession
                            );

                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.AllFantasticCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            if (mResource.Game.network.isNetwork &&
                                mResource.Game.network.isCalc(mResource.Game.enemies[k].ID, n) &&
                                mResource.Game.network.isSend(mResource.Game.enemies[k].ID, n)
                                )
                            {
                                mResource.NetworkController.SendHarmony(
                                    mResource.Game.enemies[k].networkNum,
                                    mResource.Game.enemies[k].score.mdata[n].itemFullNum,
                                    k,
                                    mParams.Target.Enemy,
                                    mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.harmonyEffect
                                    );
                            }
                            mResource.Thread.main =
                                mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].func.enemy.harmonySkill;
                        }
                    }
                    else
                    {
                        // A negative check resets the shared enemy fcombo.
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Enemy) < 0)
                        {
                            if (score > 1.0f) score = 1.0f;

                            mResource.Game.enemy.fcombo = 0;
                        }
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo = mResource.Game.enemy.fcombo;
                    }

                    // chkFantastic mixes the shared enemy counter and life values with this
                    // member's timers, equipment, score parameters and gameLevel.
                    mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.set(
                        score,
                        mParams.Target.Enemy,
                        mResource.Game.mode == GameData.GameMode.VS ? GameData.chkFantastic(
                            score,
                            mResource.Game.enemy.fcombo,
                            mResource.Game.enemies[k].feverSkillTimer,
                            mResource.Game.enemies[k].fantasticlTimer,
                            mResource.Game.enemies[k].equipmentAttList[(int)mResource.Game.enemies[k].score.mdata[n].attribution].Count,
                            mResource.Game.enemies[k].score.getScoreParams() * GameScoreModule.calcLPPercent(mResource.Game.enemy.life, mResource.Game.me.life, mResource.Game.enemy.maxLife),
                            mResource.Game.enemies[k].gameLevel)
                            : GameData.chkFantastic(
                            score,
                            mResource.Game.enemy.fcombo,
                            mResource.Game.enemies[k].feverSkillTimer,
                            mResource.Game.enemies[k].fantasticlTimer,
                            mResource.Game.enemies[k].equipmentAttList[(int)mResource.Game.enemies[k].score.mdata[n].attribution].Count,
                            mResource.Game.enemies[k].score.getScoreParams(),
                            mResource.Game.enemies[k].gameLevel
                            ),
                        mResource.Game.enemy.fcombo
                        );
                }

                // Member hits go straight to the counters with no timing wait.
                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.score > 0f)
                {
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // Automatic mode copies the note's combo into the enemy lead's counter.
                        mResource.Game.enemy.combo =
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.combo;

                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.comboSet = true;
                        }
                    }
                    else
                    {
                        //オールファンタスティックのためのチェック
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Enemy) > 0)
                        {
                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.comboSet = true;

                            mResource.Game.enemy.combo += 1;
                        }
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.combo =
                            mResource.Game.enemy.combo;
                    }

                    // Remote member hit: the peer's SupportFlickID is resolved with this member's
                    // k.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.enemies[k].ID, n
                        )
                       )
                    {
                        if (
                            mResource.Game.enemies[k].score.mdata[n].wapperType ==
                                MusicScoreData.WrapperType.SupportFlick ||
                            !string.IsNullOrEmpty(
                                mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].SupportFlickID
                                )
                            )
                        {
                            // The charged character and its ID come from the ID overload on the
                            // enemy side.
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.supportFlickID =
                                CalcAISupportFlick(
                                    n,
                                    k,
                                    mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].SupportFlickID,
                                    mResource.Game.enemies[k].score.mdata[n].attribution,
                                    mParams.Target.Enemy
                                    );
                        }

                        //スキルチェック
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner = -1;
                        // The peer's runner is adopted when it is zero or more.
                        if (mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].runner >= 0)
                        {
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner =
                                mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].runner;

                            if (mResource.Game.isUseSkill &&
                                mResource.Game.mode == GameData.GameMode.VS &&
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner >= 0 &&
                                mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].crytical > 1.0f
                                )
                            {
                                // A peer multiplier above 1.0 in VS mode with skills on marks
                                // Crytical and replaces damageAdjust.
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic = GameData.FantasticEffect.Crytical;
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust =
                                mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].crytical;
                            }
                            else if (mResource.Game.isUseSkill &&
                                mResource.Game.enemy.isChargingSkill(mResource.Game.enemies[k].score.mdata[n].attribution) >= 0 &&
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.FullCharge &&
                                mResource.Time.tick > mResource.Game.enemy.fantasticlTimer)
                            {
                                mResource.Game.enemy.resetFantastic();

                                // One frame passes after the fantastic reset.
                                yield return null;
                            }
                            else if (mResource.Game.isUseSkill &&
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.Fever &&
                                mResource.Game.enemies[k].feverSkill.Count > 0 &&
                                mResource.Time.tick > mResource.Game.enemies[k].feverSkillTimer)
                            {
                                // The Fever case only waits a frame on this remote path.
                                yield return null;
                            }
                            else
                            {
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic = GameData.FantasticEffect.None;
                            }

                            // For a remote note with a runner, the dispatch runs here in every
                            // mode, with the seal animation on controller.enemyTeam[k].
                            if (mResource.Game.enemies[k].score.mdata[n].data.enemy.seal)
                            {
                                //スキルチェック
                                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner >= 0)
                                {
                                    // The seal animation gets this member's k and false.
                                    controller.enemyTeam[k].startSeal(n, k, false);
                                }

                                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.hit;
                            }
                            else
                            {
                                //スキルチェック
                                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner >= 0)
                                {
                                    mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.click;
                                }
                                else
                                {
                                    mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.hit;
                                }
                            }
                        }

                        // In automatic mode the dispatch runs here whether or not the peer
                        // reported a runner.
                        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                        {
                            if (mResource.Game.enemies[k].score.mdata[n].data.enemy.seal)
                            {
                                //スキルチェック
                                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner >= 0)
                                {
                                    controller.enemyTeam[k].startSeal(n, k, false);
                                }

                                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.hit;
                            }
                            else
                            {
                                //スキルチェック
                                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner >= 0)
                                {
                                    mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.click;
                                }
                                else
                                {
                                    mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.hit;
                                }
                            }
                        }
                    }
                    else
                    {
                        //コンボスキルチェック
                        if (mResource.Game.enemies[k].comboSkill.ContainsKey(mResource.Game.enemy.combo) &&
                            mResource.Game.isUseSkill
                            )
                        {
                            // Combo skill for a member: its own comboSkill table keyed by the
                            // enemy lead's shared combo. A sealed note starts the seal animation
                            // on enemyTeam[k] with true.
                            if (mResource.Game.enemies[k].score.mdata[n].data.enemy.seal)
                            {
                                controller.enemyTeam[k].startSeal(n, k, true);
                            }
                            else
                            {
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.comboSkill =
                                    mResource.Game.enemy.combo;

                                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.comboSkill;
                            }
                        }

                        if (mResource.Game.enemies[k].score.mdata[n].wapperType ==
                                MusicScoreData.WrapperType.SupportFlick)
                        {
                            // A local support flick uses this member's SupportFlickTarget.
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.supportFlickID =
                                CalcAISupportFlick(
                                    n,
                                    k,
                                    mResource.Game.enemies[k].score.mdata[n].attribution,
                                    mParams.Target.Enemy
                                    );
                        }

                        //スキルチェック
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner =
                            mResource.Game.enemies[k].isChargedSkill(mResource.Game.enemies[k].score.mdata[n].attribution, true);
                        // Local critical for a member: its own charged runner, a score above
                        // PlayPointThrethold[4], and the enemy lead's slot 25 inactive.
                        if (mResource.Game.isUseSkill &&
                            mResource.Game.mode == GameData.GameMode.VS &&
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner >= 0 &&
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.score > GameData.PlayPointThrethold[4] &&
                            (mResource.Game.enemy.statusEffect[25] == null ||
                            !mResource.Game.enemy.statusEffect[25].isActive)
                            )
                        {
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic = GameData.FantasticEffect.Crytical;
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust *=
                                mParams.getCryticalValue(
                                    mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fcombo,
                                    mResource.Game.enemies[k].gameLevel,
                                    mResource.Game.isSession
                                    );
                        }
                        else if (mResource.Game.isUseSkill &&
                            mResource.Game.enemies[k].isChargingSkill(mResource.Game.enemies[k].score.mdata[n].attribution) >= 0 &&
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.FullCharge &&
                            mResource.Time.tick > mResource.Game.enemies[k].fantasticlTimer)
                        {
                            // The member's fantastic state is reset and a frame passes.
                            mResource.Game.enemies[k].resetFantastic();

                            yield return null;
                        }
                        else if (mResource.Game.isUseSkill &&
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.Fever &&
                            mResource.Game.enemies[k].feverSkill.Count > 0 &&
                            mResource.Time.tick > mResource.Game.enemies[k].feverSkillTimer)
                        {
                            // The Fever case resets the member's fever, flags the note, and either
                            // starts the seal animation on enemyTeam[k] with true or schedules
                            // feverSkill.
                            mResource.Game.enemies[k].resetFever();

                            mResource.Game.enemies[k].score.mdata[n].data.enemy.feverSkill = true;

                            if (mResource.Game.enemies[k].score.mdata[n].data.enemy.seal)
                            {
                                controller.enemyTeam[k].startSeal(n, k, true);
                            }
                            else
                            {
                                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.feverSkill;
                            }

                            yield return null;
                        }
                        else
                        {
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic = GameData.FantasticEffect.None;
                        }

                        // The final member result is sent with k.
                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemies[k].ID, n)
                            )
                        {
                            mResource.NetworkController.SendScore(
                                mResource.Game.enemies[k].networkNum,
                                mResource.Game.enemies[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Enemy,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.score,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.combo,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.freeStatus,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.supportFlickID,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.seal,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust
                                );
                        }

                        // Dispatch as in the other local paths, with the seal animation on
                        // enemyTeam[k].
                        if (mResource.Game.enemies[k].score.mdata[n].data.enemy.seal)
                        {
                            //スキルチェック
                            if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner >= 0)
                            {
                                controller.enemyTeam[k].startSeal(n, k, false);
                            }
                            mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.hit;
                        }
                        else
                        {
                            //スキルチェック
                            if (mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner >= 0)
                            {
                                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.click;
                            }
                            else
                            {
                                mResource.Thread.gameTask = mResource.Game.enemies[k].score.mdata[n].func.enemy.hit;
                            }
                        }
                    }
                }
                else
                {
                    // Member misses restore or reset the enemy lead's shared counters.
                    if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        mResource.Game.enemy.combo =
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.combo;
                        mResource.Game.enemy.fcombo =
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo;
                    }
                    else
                    {
                        if (GameScoreModule.ComboCheck(n, k, score, mParams.Target.Enemy) < 0)
                        {
                            mResource.Game.enemy.combo = 0;
                        }
                        if (GameScoreModule.FantasticComboCheck(n, k, score, mParams.Target.Enemy) < 0)
                        {
                            mResource.Game.enemy.fcombo = 0;
                        }
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.combo = mResource.Game.enemy.combo;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo = mResource.Game.enemy.fcombo;
                    }

                    // A local miss is sent if allowed and always scheduled for scoreProcess.
                    if (mResource.Game.network.isCalc(
                        mResource.Game.enemies[k].ID, n
                        )
                       )
                    {
                        if (mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.enemies[k].ID, n))
                        {
                            mResource.NetworkController.SendScore(
                                mResource.Game.enemies[k].networkNum,
                                mResource.Game.enemies[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Enemy,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.score,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.combo,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.freeStatus,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.supportFlickID,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.seal,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust
                                );
                        }

                        mResource.Thread.calc = mResource.Game.enemies[k].score.mdata[n].func.enemy.scoreProcess;
                    }
                    else if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        // A remote member miss schedules scoreProcess only in automatic mode.
                        mResource.Thread.calc = mResource.Game.enemies[k].score.mdata[n].func.enemy.scoreProcess;
                    }
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Lead shorthand with k = -1. On the player side that returns at once, so in practice it
    /// scores only the enemy lead.
    /// </summary>
    public IEnumerator scoreProcess(int n, mParams.Target target) { return scoreProcess(n, -1, target); }
    /// <summary>
    /// 点数計算設定
    /// </summary>
    public IEnumerator scoreProcess(int n, int k, mParams.Target me)
    {
        // One frame passes before any state is read.
        yield return null;

        // A retired game stops scoring here.
        if (controller.retiredStop) yield break;

        if (me == mParams.Target.Me)
        {
            // The player lead never passes this point, so this side handles teammates only.
            if (k < 0) yield break;

            // Stays 0 on the remote path, where the points come from fullScore.
            float scorePoint = 0f;
            // Remote teammate note: wait with the same deadline and unset-on-timeout as setScore.
            if (!mResource.Game.network.isCalc(
                mResource.Game.mes[k].ID, n
                )
               )
            {
                // Deadline is current time plus NetworkBufferWaitTime.
                var wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                // Unlike setScore, this waits for the peer's point flag and for this note's own
                // scoreData.isSet as well as the score flag, so points are never applied before
                // all three are set.
                while (!mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].isScoreSet ||
                        !mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].isPointSet ||
                        !mResource.Game.mes[k].score.mdata[n].data.me.scoreData.isSet)
                {
                    // A timeout or cleared Started releases the note with the scoreProcess tag and
                    // ends.
                    if (!Started || wtime < mResource.Time.time)
                    {
                        mResource.Game.network.unset(mResource.Game.mes[k].ID, n, "scoreProcessMes");
                        yield break;
                    }

                    yield return null;
                }
            }

            //点数計算
            if (mResource.Game.mes[k].score.mdata[n].data.me.scoreData.score <= 0f)
            {
                // Remote miss: the peer's point is used unchanged.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.mes[k].ID, n
                    )
                   )
                {
                    //バーのライフ計算
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me =
                        mParams.getTarget(
                        mParams.Target.Me,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me
                        );

                    // The note is typed as a miss with the peer's point and a Miss damage effect.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Miss;
                    // The point is taken as the peer sent it; nothing is recomputed here.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].point;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Miss;

                    // Only the master in manual play changes life here; every other peer passes
                    // the same values to setDamageStats instead.
                    if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                    {
                        controller.score.setLife(
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point,
                            n,
                            k,
                            mParams.Target.Me,
                            mParams.Target.NONE,
                            false
                            );
                    }
                    else
                    {
                        // setDamageStats takes the same values but no final flag.
                        controller.score.setDamageStats(
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point,
                            n,
                            k,
                            mParams.Target.Me,
                            mParams.Target.NONE
                            );
                    }
                }
                else
                {
                    //バーのライフ計算
                    scorePoint = GameScoreModule.calcMiss(
                        mResource.Random,
                        mResource.Game.mes[k].getParam(mParams.Attribution.Perf, true),
                        1f,
                        1f,
                        1f,
                        Setting.Game.GameRankAdjustEnemy[mResource.Game.mes[k].gameLevel] * Setting.Game.PlayerRankAdjustEnemy[mResource.Game.enemy.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * Setting.Game.MissAdjust[mResource.Game.mes[k].gameLevel],
                        Setting.Game.MaxDamage
                        );

                    // The calcMiss result above comes from the random source, the teammate's Perf
                    // parameter, three factors of 1, a product of game-rank, player-rank,
                    // music-rank and miss multipliers, and the MaxDamage cap. For a player-side
                    // miss the rank multipliers come from the enemy-side tables with the enemy's
                    // rank. One frame passes before the result is stored.
                    yield return null;

                    // scoreData.me is rewritten through mParams.getTarget with Target.Me and its
                    // previous value.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me =
                        mParams.getTarget(
                        mParams.Target.Me,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me
                        );

                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Miss;
                    // The locally computed point replaces whatever was stored.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = scorePoint;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Miss;

                    // Local misses apply life directly, whatever the master flag.
                    controller.score.setLife(
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point,
                        n,
                        k,
                        mParams.Target.Me,
                        mParams.Target.NONE,
                        false
                        );

                    // The point is sent only on a networked game with isSend, carrying k, point,
                    // perfPoint and the damage type.
                    if (mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.mes[k].ID, n))
                    {
                        mResource.NetworkController.SendPoint(
                            mResource.Game.mes[k].networkNum,
                            mResource.Game.mes[k].score.mdata[n].itemFullNum,
                            k,
                            mParams.Target.Me,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.perfPoint,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType
                            );
                    }
                }

                // The damage effect plays for this note and teammate with false as the last
                // argument.
                controller.scoreEffect.damageEffectProcess(
                        n,
                        k,
                        mParams.Target.Me,
                        false
                        );
            }
            //回復
            else if (mResource.Game.mes[k].score.mdata[n].attribution == mParams.Attribution.Perf)
            {
                // Remote cure: the peer's point is used and rounded on the way to setLife or
                // setDamageStats.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.mes[k].ID, n
                    )
                   )
                {
                    //バーのライフ計算
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me =
                        mParams.getTarget(
                        mParams.Target.Me,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me
                        );

                    // The cure type and Cure damage effect are set before life is applied.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Cure;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].point;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Cure;

                    if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                    {
                        // Mathf.Round rounds halves to the even neighbour, so 12.5 becomes 12 and
                        // 13.5 becomes 14.
                        controller.score.setLife(
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                        Mathf.Round(mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point),
                        n,
                        k,
                        mParams.Target.Me,
                        mParams.Target.NONE,
                        false
                        );
                    }
                    else
                    {
                        // Non-master or automatic peers record the rounded cure as stats only.
                        controller.score.setDamageStats(
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                            Mathf.Round(mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point),
                            n,
                            k,
                            mParams.Target.Me,
                            mParams.Target.NONE
                            );
                    }
                }
                else
                {
                    //バーのライフ計算
                    scorePoint = GameScoreModule.calcPerf(
                        mResource.Random,
                        mResource.Game.mes[k].getParam(mParams.Attribution.Perf, true),
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.score,
                        1f,
                        1f,
                        Setting.Game.GameRankAdjustMe[mResource.Game.mes[k].gameLevel] * Setting.Game.PlayerRankAdjustMe[mResource.Game.me.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * (mResource.Game.isSession ? Setting.Game.CureAdjustSession[mResource.Game.mes[k].gameLevel] : Setting.Game.CureAdjust[mResource.Game.mes[k].gameLevel]) * GameScoreModule.calcComboCure(mResource.Game.me.combo) * GameScoreModule.calcCureAdjust(mResource.Game.me.getLifeBar(), mResource.Game.enemy.getLifeBar(), mResource.Game.mes[k].score.mdata[n]),
                        Setting.Game.MaxDamage
                        );

                    // The calcPerf result above is a cure that uses the hit score and a multiplier
                    // product: player-side rank tables, the cure adjust for session or normal
                    // play, calcComboCure of the lead's combo, and calcCureAdjust comparing the
                    // two life bars for this note.
                    yield return null;

                    // Paralysis cancels the cure after it has been calculated: the point becomes 0
                    // but setLife, the send and the effect still run.
                    if (mResource.Game.mes[k].score.mdata[n].data.me.paralysis)
                    {
                        scorePoint = 0f;
                    }
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me =
                        mParams.getTarget(
                        mParams.Target.Me,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me
                        );

                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Cure;
                    // The stored point is unrounded; only the value passed to setLife is rounded.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = scorePoint;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Cure;

                    // Local cure applies life directly with the rounded point.
                    controller.score.setLife(
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                        Mathf.Round(mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point),
                        n,
                        k,
                        mParams.Target.Me,
                        mParams.Target.NONE,
                        false
                        );

                    // The unrounded point is what gets sent.
                    if (mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.mes[k].ID, n))
                    {
                        mResource.NetworkController.SendPoint(
                            mResource.Game.mes[k].networkNum,
                            mResource.Game.mes[k].score.mdata[n].itemFullNum,
                            k,
                            mParams.Target.Me,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.perfPoint,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType
                            );
                    }
                }

                // The cure effect plays for this teammate.
                controller.scoreEffect.damageEffectProcess(
                        n,
                        k,
                        mParams.Target.Me,
                        false
                        );
            }
            else
            {
                // Remote performance hit: the peer's point and perfPoint are both copied, and life
                // uses perfPoint.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.mes[k].ID, n
                    )
                   )
                {
                    //バーのライフ計算
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me =
                        mParams.getTarget(
                        mParams.Target.Me,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me
                        );

                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Perf;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].point;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Normal;
                    // perfPoint is the value applied to life; point is kept alongside it.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.perfPoint =
                        mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].perfPoint;

                    if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                    {
                        // Only the master in manual play applies perfPoint to life.
                        controller.score.setLife(
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.perfPoint,
                        n,
                        k,
                        mParams.Target.Me,
                        mParams.Target.NONE,
                        false
                        );
                    }
                    else
                    {
                        controller.score.setDamageStats(
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.perfPoint,
                            n,
                            k,
                            mParams.Target.Me,
                            mParams.Target.NONE
                            );
                    }
                }
                else
                {
                    //バーのライフ計算
                    scorePoint = GameScoreModule.calcPerf(
                        mResource.Random,
                        mResource.Game.mes[k].getParam(mParams.Attribution.Perf, true),
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.score,
                        1f,
                        1f,
                        Setting.Game.GameRankAdjustMe[mResource.Game.mes[k].gameLevel] * Setting.Game.PlayerRankAdjustMe[mResource.Game.me.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * mResource.Game.mes[k].score.getScoreParams() * (mResource.Game.isSession ? Setting.Game.PerfAdjustSession[mResource.Game.mes[k].gameLevel] : Setting.Game.PerfAdjust[mResource.Game.mes[k].gameLevel]) * GameScoreModule.calcComboPerf(mResource.Game.me.combo),
                        Setting.Game.MaxDamage
                        );

                    // The calcPerf result above uses player-side rank tables, the teammate's score
                    // parameters, the perf adjust for session or normal play, and calcComboPerf of
                    // the lead's shared combo.
                    yield return null;

                    // Paralysis zeroes the damage after calculation, so perfPoint below also comes
                    // out 0.
                    if (mResource.Game.mes[k].score.mdata[n].data.me.paralysis)
                    {
                        scorePoint = 0f;
                    }
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me =
                        mParams.getTarget(
                        mParams.Target.Me,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.me
                        );
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Perf;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point = scorePoint;
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Normal;
                    // perfPoint, the value setLife receives, is scorePoint scaled by
                    // calcPerfAdjust of the lead's life and max life and then rounded; point keeps
                    // the unscaled value. Example: 80 with an adjust of 1.25 gives 100.
                    mResource.Game.mes[k].score.mdata[n].data.me.scoreData.perfPoint =
                        Mathf.Round(scorePoint * GameScoreModule.calcPerfAdjust(mResource.Game.me.life, mResource.Game.me.maxLife));

                    controller.score.setLife(
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.type,
                        mResource.Game.mes[k].score.mdata[n].data.me.scoreData.perfPoint,
                        n,
                        k,
                        mParams.Target.Me,
                        mParams.Target.NONE,
                        false
                        );
                    // Skill charge is updated only on this local performance path, not for misses
                    // or cures.
                    controller.score.setCharge(n, k, mParams.Target.Me);

                    // Both point and perfPoint are sent so the peer can apply the same values.
                    if (mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.mes[k].ID, n))
                    {
                        mResource.NetworkController.SendPoint(
                            mResource.Game.mes[k].networkNum,
                            mResource.Game.mes[k].score.mdata[n].itemFullNum,
                            k,
                            mParams.Target.Me,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.perfPoint,
                            mResource.Game.mes[k].score.mdata[n].data.me.scoreData.damageType
                            );
                    }
                }

                // The normal damage effect plays for this teammate.
                controller.scoreEffect.damageEffectProcess(
                        n,
                        k,
                        mParams.Target.Me,
                        false
                        );
            }
        }
        else
        {
            // Enemy lead, the only target the two-argument overload reaches.
            if (k < 0)
            {
                // Stays 0 on the remote path.
                float scorePoint = 0f;
                // Remote enemy note: waits for score, point and the note's own scoreData.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.enemy.ID, n
                    )
                   )
                {
                    var wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    while (!mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].isScoreSet ||
                            !mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].isPointSet ||
                            !mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.isSet)
                    {
                        if (!Started || wtime < mResource.Time.time)
                        {
                            // A timeout releases the enemy note with this tag.
                            mResource.Game.network.unset(mResource.Game.enemy.ID, n, "scoreProcessEnemy");
                            yield break;
                        }

                        yield return null;
                    }
                }

                //点数計算
                if (mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.score <= 0f)
                {
                    // Remote enemy miss uses the peer's point.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.enemy.ID, n
                        )
                       )
                    {
                        //バーのライフ計算
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Miss;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point =
                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].point;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Miss;

                        // Master in manual play applies it to life; other peers only record stats.
                        if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                        {
                            controller.score.setLife(
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point,
                                n,
                                k,
                                mParams.Target.Enemy,
                                mParams.Target.NONE,
                                false
                                );
                        }
                        else
                        {
                            controller.score.setDamageStats(
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE
                            );
                        }
                    }
                    else
                    {
                        //バーのライフ計算
                        scorePoint = GameScoreModule.calcMiss(
                            mResource.Random,
                            mResource.Game.enemy.getParam(mParams.Attribution.Perf, true),
                            1f,
                            1f,
                            1f,
                            Setting.Game.GameRankAdjustMe[mResource.Game.enemy.gameLevel] * Setting.Game.PlayerRankAdjustMe[mResource.Game.me.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * Setting.Game.MissAdjust[mResource.Game.enemy.gameLevel],
                            Setting.Game.MaxDamage
                            );

                        // An enemy miss is weighted with the player-side rank tables, the player's
                        // rank and the enemy's gameLevel, and one frame passes.
                        yield return null;

                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Miss;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = scorePoint;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Miss;

                        // Local enemy misses apply life directly.
                        controller.score.setLife(
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE,
                            false
                            );

                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemy.ID, n)
                            )
                        {
                            // Sent with -1 as the team index.
                            mResource.NetworkController.SendPoint(
                                mResource.Game.enemy.networkNum,
                                mResource.Game.enemy.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Enemy,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.perfPoint,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType
                                );
                        }
                    }

                    controller.scoreEffect.damageEffectProcess(
                        n,
                        k,
                        mParams.Target.Enemy,
                        false
                        );
                }
                //回復
                else if (mResource.Game.enemy.score.mdata[n].attribution == mParams.Attribution.Perf)
                {
                    // Remote enemy cure: the peer's point is used and rounded for life.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.enemy.ID, n
                        )
                       )
                    {
                        //バーのライフ計算
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Cure;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point =
                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].point;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Cure;

                        if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                        {
                            controller.score.setLife(
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                            Mathf.Round(mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point),
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE,
                            false
                            );
                        }
                        else
                        {
                            controller.score.setDamageStats(
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                            Mathf.Round(mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point),
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE
                            );
                        }
                    }
                    else
                    {
                        //バーのライフ計算
                        scorePoint = GameScoreModule.calcPerf(
                            mResource.Random,
                            mResource.Game.enemy.getParam(mParams.Attribution.Perf, true),
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.score,
                            1f,
                            1f,
                            Setting.Game.GameRankAdjustEnemy[mResource.Game.enemy.gameLevel] * Setting.Game.PlayerRankAdjustEnemy[mResource.Game.enemy.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * (mResource.Game.isSession ? Setting.Game.CureAdjustSession[mResource.Game.enemy.gameLevel] : Setting.Game.CureAdjust[mResource.Game.enemy.gameLevel]) * GameScoreModule.calcComboCure(mResource.Game.enemy.combo) * GameScoreModule.calcCureAdjust(mResource.Game.enemy.getLifeBar(), mResource.Game.me.getLifeBar(), mResource.Game.enemy.score.mdata[n]),
                            Setting.Game.MaxDamage
                            );

                        // The enemy cure uses enemy-side rank tables, calcComboCure of the enemy's
                        // combo, and calcCureAdjust with the enemy's life bar first.
                        yield return null;

                        // Paralysis on the enemy note zeroes the cure while keeping the rest of
                        // the step.
                        if (mResource.Game.enemy.score.mdata[n].data.enemy.paralysis)
                        {
                            scorePoint = 0f;
                        }
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Cure;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = scorePoint;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Cure;

                        controller.score.setLife(
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                            Mathf.Round(mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point),
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE,
                            false
                            );

                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemy.ID, n)
                            )
                        {
                            mResource.NetworkController.SendPoint(
                                mResource.Game.enemy.networkNum,
                                mResource.Game.enemy.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Enemy,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.perfPoint,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType
                                );
                        }
                    }

                    // The cure effect plays for the enemy lead.
                    controller.scoreEffect.damageEffectProcess(
                            n,
                            k,
                            mParams.Target.Enemy,
                            false
                            );
                }
                else
                {
                    // Remote enemy performance hit: point and perfPoint come from the peer.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.enemy.ID, n
                        )
                       )
                    {
                        //バーのライフ計算
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Perf;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point =
                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].point;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Normal;
                        // perfPoint is what life receives.
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.perfPoint =
                            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].perfPoint;

                        if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                        {
                            controller.score.setLife(
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.perfPoint,
                                n,
                                k,
                                mParams.Target.Enemy,
                                mParams.Target.NONE,
                                false
                                );
                        }
                        else
                        {
                            controller.score.setDamageStats(
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.perfPoint,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE
                            );
                        }
                    }
                    else
                    {
                        //バーのライフ計算
                        scorePoint = GameScoreModule.calcPerf(
                            mResource.Random,
                            mResource.Game.enemy.getParam(mParams.Attribution.Perf, true),
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.score,
                            1f,
                            1f,
                            Setting.Game.GameRankAdjustEnemy[mResource.Game.enemy.gameLevel] * Setting.Game.PlayerRankAdjustEnemy[mResource.Game.enemy.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * mResource.Game.enemy.score.getScoreParams() * (mResource.Game.isSession ? Setting.Game.PerfAdjustSession[mResource.Game.enemy.gameLevel] : Setting.Game.PerfAdjust[mResource.Game.enemy.gameLevel]) * GameScoreModule.calcComboPerf(mResource.Game.enemy.combo),
                            Setting.Game.MaxDamage
                            );

                        // The enemy damage uses enemy-side rank tables, the enemy's score
                        // parameters, the perf adjust and calcComboPerf of the enemy's combo.
                        yield return null;

                        if (mResource.Game.enemy.score.mdata[n].data.enemy.paralysis)
                        {
                            scorePoint = 0f;
                        }
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.me
                            );
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Perf;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point = scorePoint;
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Normal;
                        // Scaled by calcPerfAdjust of the enemy's own life and max life, then
                        // rounded.
                        mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.perfPoint =
                            Mathf.Round(scorePoint * GameScoreModule.calcPerfAdjust(mResource.Game.enemy.life, mResource.Game.enemy.maxLife));

                        controller.score.setLife(
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.perfPoint,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE,
                            false
                            );
                        // The enemy's skill charge updates on this local performance path.
                        controller.score.setCharge(n, k, mParams.Target.Enemy);

                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemy.ID, n)
                            )
                        {
                            mResource.NetworkController.SendPoint(
                                mResource.Game.enemy.networkNum,
                                mResource.Game.enemy.score.mdata[n].itemFullNum,
                                -1,
                                mParams.Target.Enemy,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.perfPoint,
                                mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.damageType
                                );
                        }
                    }

                    // The normal damage effect plays for the enemy lead.
                    controller.scoreEffect.damageEffectProcess(
                            n,
                            k,
                            mParams.Target.Enemy,
                            false
                            );
                }
            }
            else
            {
                // Member k of the enemy team, scored like the enemy lead with its own note and k.
                float scorePoint = 0f;
                // Remote member note: the same three-flag wait and deadline.
                if (!mResource.Game.network.isCalc(
                    mResource.Game.enemies[k].ID, n
                    )
                   )
                {
                    var wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
                    while (!mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].isScoreSet ||
                            !mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].isPointSet ||
                            !mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.isSet)
                    {
                        if (!Started || wtime < mResource.Time.time)
                        {
                            // A timeout releases the member's note with this tag.
                            mResource.Game.network.unset(mResource.Game.enemies[k].ID, n, "scoreProcessEnemies");
                            yield break;
                        }

                        yield return null;
                    }
                }

                //点数計算
                if (mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.score <= 0f)
                {
                    // Remote member miss uses the peer's point.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.enemies[k].ID, n
                        )
                       )
                    {
                        //バーのライフ計算
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Miss;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point =
                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].point;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Miss;

                        if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                        {
                            controller.score.setLife(
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE,
                            false
                            );
                        }
                        else
                        {
                            controller.score.setDamageStats(
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE
                            );
                        }
                    }
                    else
                    {
                        //バーのライフ計算
                        scorePoint = GameScoreModule.calcMiss(
                            mResource.Random,
                            mResource.Game.enemies[k].getParam(mParams.Attribution.Perf, true),
                            1f,
                            1f,
                            1f,
                            Setting.Game.GameRankAdjustMe[mResource.Game.enemies[k].gameLevel] * Setting.Game.PlayerRankAdjustMe[mResource.Game.me.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * Setting.Game.MissAdjust[mResource.Game.enemies[k].gameLevel],
                            Setting.Game.MaxDamage
                            );

                        // A member miss uses player-side rank tables, the player's rank and the
                        // member's gameLevel.
                        yield return null;

                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Miss;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = scorePoint;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Miss;

                        // Local member misses apply life directly, with k passed along.
                        controller.score.setLife(
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE,
                            false
                            );

                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemies[k].ID, n)
                            )
                        {
                            mResource.NetworkController.SendPoint(
                                mResource.Game.enemies[k].networkNum,
                                mResource.Game.enemies[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Enemy,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.perfPoint,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType
                                );
                        }
                    }

                    controller.scoreEffect.damageEffectProcess(
                        n,
                        k,
                        mParams.Target.Enemy,
                        false
                        );
                }
                //回復
                else if (mResource.Game.enemies[k].score.mdata[n].attribution == mParams.Attribution.Perf)
                {
                    // Remote member cure: the peer's point, rounded for life.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.enemies[k].ID, n
                        )
                       )
                    {
                        //バーのライフ計算
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Cure;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point =
                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].point;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Cure;

                        if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                        {
                            controller.score.setLife(
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                                Mathf.Round(mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point),
                                n,
                                k,
                                mParams.Target.Enemy,
                                mParams.Target.NONE,
                                false
                                );
                        }
                        else
                        {
                            controller.score.setDamageStats(
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                            Mathf.Round(mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point),
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE
                            );
                        }
                    }
                    else
                    {
                        //バーのライフ計算
                        scorePoint = GameScoreModule.calcPerf(
                            mResource.Random,
                            mResource.Game.enemies[k].getParam(mParams.Attribution.Perf, true),
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.score,
                            1f,
                            1f,
                            Setting.Game.GameRankAdjustEnemy[mResource.Game.enemies[k].gameLevel] * Setting.Game.PlayerRankAdjustEnemy[mResource.Game.enemy.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * (mResource.Game.isSession ? Setting.Game.CureAdjustSession[mResource.Game.enemies[k].gameLevel] : Setting.Game.CureAdjust[mResource.Game.enemies[k].gameLevel]) * GameScoreModule.calcComboCure(mResource.Game.enemy.combo) * GameScoreModule.calcCureAdjust(mResource.Game.enemy.getLifeBar(), mResource.Game.me.getLifeBar(), mResource.Game.enemies[k].score.mdata[n]),
                            Setting.Game.MaxDamage
                            );

                        // The member cure uses enemy-side tables, the enemy lead's rank and combo,
                        // and calcCureAdjust with the enemy lead's life bar.
                        yield return null;

                        if (mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis)
                        {
                            scorePoint = 0f;
                        }
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Cure;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = scorePoint;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Cure;

                        controller.score.setLife(
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                            Mathf.Round(mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point),
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE,
                            false
                            );

                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemies[k].ID, n)
                            )
                        {
                            mResource.NetworkController.SendPoint(
                                mResource.Game.enemies[k].networkNum,
                                mResource.Game.enemies[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Enemy,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.perfPoint,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType
                                );
                        }
                    }

                    controller.scoreEffect.damageEffectProcess(
                            n,
                            k,
                            mParams.Target.Enemy,
                            false
                            );
                }
                else
                {
                    // Remote member performance hit: point and perfPoint come from the peer.
                    if (!mResource.Game.network.isCalc(
                        mResource.Game.enemies[k].ID, n
                        )
                       )
                    {
                        //バーのライフ計算
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me
                            );

                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Perf;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point =
                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].point;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Normal;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.perfPoint =
                            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].perfPoint;

                        if (mResource.Game.network.isMaster && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                        {
                            controller.score.setLife(
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.perfPoint,
                                n,
                                k,
                                mParams.Target.Enemy,
                                mParams.Target.NONE,
                                false
                                );
                        }
                        else
                        {
                            controller.score.setDamageStats(
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.perfPoint,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE
                            );
                        }
                    }
                    else
                    {
                        //バーのライフ計算
                        scorePoint = GameScoreModule.calcPerf(
                            mResource.Random,
                            mResource.Game.enemies[k].getParam(mParams.Attribution.Perf, true),
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.score,
                            1f,
                            1f,
                            Setting.Game.GameRankAdjustEnemy[mResource.Game.enemies[k].gameLevel] * Setting.Game.PlayerRankAdjustEnemy[mResource.Game.enemy.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * mResource.Game.enemies[k].score.getScoreParams() * (mResource.Game.isSession ? Setting.Game.PerfAdjustSession[mResource.Game.enemies[k].gameLevel] : Setting.Game.PerfAdjust[mResource.Game.enemies[k].gameLevel]) * GameScoreModule.calcComboPerf(mResource.Game.enemy.combo),
                            Setting.Game.MaxDamage
                            );

                        // The member damage uses the member's score parameters with the enemy
                        // lead's rank and combo.
                        yield return null;

                        if (mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis)
                        {
                            scorePoint = 0f;
                        }
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me =
                            mParams.getTarget(
                            mParams.Target.Me,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.me
                            );
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type = GameScoreModule.Type.Perf;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point = scorePoint;
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType = GameScoreEffect.DamageEffectType.Normal;
                        // Scaled by calcPerfAdjust of the enemy lead's life and max life, then
                        // rounded.
                        mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.perfPoint =
                            Mathf.Round(scorePoint * GameScoreModule.calcPerfAdjust(mResource.Game.enemy.life, mResource.Game.enemy.maxLife));

                        controller.score.setLife(
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.type,
                            mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.perfPoint,
                            n,
                            k,
                            mParams.Target.Enemy,
                            mParams.Target.NONE,
                            false
                            );
                        // The member's skill charge updates on this local path.
                        controller.score.setCharge(n, k, mParams.Target.Enemy);

                        if (mResource.Game.network.isNetwork &&
                            mResource.Game.network.isSend(mResource.Game.enemies[k].ID, n)
                            )
                        {
                            mResource.NetworkController.SendPoint(
                                mResource.Game.enemies[k].networkNum,
                                mResource.Game.enemies[k].score.mdata[n].itemFullNum,
                                k,
                                mParams.Target.Enemy,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.perfPoint,
                                mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.damageType
                                );
                        }
                    }

                    // The normal damage effect plays for this member.
                    controller.scoreEffect.damageEffectProcess(
                            n,
                            k,
                            mParams.Target.Enemy,
                            false
                            );
                }
            }
        }
    }

    /// <summary>
    /// フィーバー終了処理
    /// </summary>
    public IEnumerator EndScore(int n)
    {
        // Waits one frame before ending the note.
        yield return null;

        // A retired game skips the end step.
        if (controller.retiredStop) yield break;

        // Only VS mode ends notes this way.
        if (mResource.Game.mode != GameData.GameMode.VS) yield break;

        // Ends note n for the enemy lead with -1 and true as the last argument.
        controller.score.ScoreEnd(n, -1, mParams.Target.Enemy, true);
    }

    #region Log作成

    /// <summary>
    /// ログ出力
    /// </summary>
    public static void OutputLog(
        int n, int team, float life,
        CharaData m,
        GameScoreModule.ScoreData score,
        EquipmentData.SkillData skill)
    {
        // Does nothing unless the scene enables play logs.
        if (!mResource.Instance.scene.SavePlayLog) return;

        // Builds the Charge column from each equipment entry of the note's attribution.
        var l = string.Empty;
        // Iterates the equipment list for the note's attribution; a null charge or one whose isGet
        // fails is skipped.
        for (var i = 0; i < m.equipmentAttList[(int)m.score.mdata[n].attribution].Count; i++)
        {
            // Each entry's charge object supplies the values for one summary item.
            var e = m.equipmentAttList[(int)m.score.mdata[n].attribution][i].charge;
            if (e != null && e.isGet())
            {
                // Each item is ID:point:ready:run:set with point to one decimal and the flags as 1
                // or 0. An ID of 7 with point 12.34, ready, not running and set gives
                // 7:12.3:1:0:1. Items are joined with no separator, so the CSV column stays whole.
                l += string.Format(
                    "{0}:{1:0.0}:{2}:{3}:{4}",
                    e.get().ID,
                    e.get().point,
                    e.get().isReady ? 1 : 0,
                    e.get().isRun ? 1 : 0,
                    e.get().isSet ? 1 : 0
                    );
            }
        }

        // Skill rows are written only for a non-null skill and a damage type other than None, Miss
        // or Cure; every other result uses the shorter row.
        if (skill != null && score.damageType != GameScoreEffect.DamageEffectType.None &&
            score.damageType != GameScoreEffect.DamageEffectType.Miss &&
            score.damageType != GameScoreEffect.DamageEffectType.Cure
            )
        {
            // The key is the character ID inside the note's full-score entry, and only the first
            // row per pair is kept; later calls are ignored. Fields follow the OutputLogString
            // header: N, attribute, team, name, score, fcombo, effect, life cut to int (57.9
            // becomes 57), perfPoint, charge, type, skill move, then skill ID, type, damage and
            // update.
            if (!mResource.Game.fullScore.mdata[m.score.mdata[n].itemFullNum].PlayLog.ContainsKey(m.ID))
            mResource.Game.fullScore.mdata[m.score.mdata[n].itemFullNum].PlayLog.Add(
                m.ID,
                string.Format(
                "{1},{2},{14},{3},{4:0.0},{5},{6},{7},{13:0.0},{8},{16},{15},{9},{10},{11:0.0},{12}",
                m.score.mdata[n].itemFullNum,
                n,
                m.score.mdata[n].attribution.ToString(),
                m.name,
                score.score,
                score.fcombo,
                score.fantastic.ToString(),
                (int)life,
                l,
                skill.ID,
                skill.damageType.ToString(),
                skill.damage,
                skill.updateOnly.ToString(),
                score.perfPoint,
                team,
                score.isSkillMove ? 1 : 0,
                score.damageType
                )
                );
        }
        else
        {
            // Shorter row with the same first twelve columns and no skill fields.
            if (!mResource.Game.fullScore.mdata[m.score.mdata[n].itemFullNum].PlayLog.ContainsKey(m.ID))
            mResource.Game.fullScore.mdata[m.score.mdata[n].itemFullNum].PlayLog.Add(
                m.ID,
                string.Format(
                "{1},{2},{10},{3},{4:0.0},{5},{6},{7},{9:0.0},{8},{12},{11}",
                m.score.mdata[n].itemFullNum,
                n,
                m.score.mdata[n].attribution.ToString(),
                m.name,
                score.score,
                score.fcombo,
                score.fantastic.ToString(),
                (int)life,
                l,
                score.perfPoint,
                team,
                score.isSkillMove ? 1 : 0,
                score.damageType
                )
                );
        }
    }

    public static string OutputLogString(string ID)
    {
        // Returns null when play logs are off.
        if (!mResource.Instance.scene.SavePlayLog) return null;

        // The header starts with FullN, which each row supplies itself before the stored PlayLog
        // string.
        var l = "FullN,N,Attribute,Team,Name,Score,Fcombo,Fantastic,Life,PerfPoint,Charge,ScoreType,SkillMove,SkillID,SkillType,Damage,Update,\n";
        // Rows run from index 0 to Count - 2, so the last element of mdata gets no row; with a
        // Count of 1 only the header comes back.
        for (var n = 0; n < mResource.Game.fullScore.mdata.Count - 1; n++)
        {
            if (mResource.Game.fullScore.mdata[n].PlayLog.ContainsKey(ID))
            {
                // Each row is the full-score index, the stored fields, and a trailing comma.
                l += n + "," + mResource.Game.fullScore.mdata[n].PlayLog[ID] + ",\n";
            }
            else
            {
                // Indices this character has no log for still get a row holding only the index.
                l += n + ",\n";
            }
        }

        // The string ends with a newline after the last row.
        return l;
    }

    public IEnumerator FileWrite()
    {
        // Skips all file work when play logs are off. Nothing in this method yields, so every file
        // is written during the first step of the coroutine.
        if (!mResource.Instance.scene.SavePlayLog) yield break;

        // Each file sits in CacheDataPath and is named from the lead player's ID and the logged
        // character's ID, so the lead's own log is named with its ID twice.
        var fi = new System.IO.FileInfo(mResource.Instance.CacheDataPath + "/" + mResource.Game.me.ID + "_" + mResource.Game.me.ID + ".csv");
        // CreateText creates the file or overwrites an existing one.
        var sw = fi.CreateText();
        sw.WriteLine(OutputLogString(mResource.Game.me.ID));
        sw.Flush();
        // Flush and Close follow each write, so each file is complete before the next one opens.
        sw.Close();

        // The enemy file is written only when an enemy exists.
        if (mResource.Game.enemy != null)
        {
            fi = new System.IO.FileInfo(mResource.Instance.CacheDataPath + "/" + mResource.Game.me.ID + "_" + mResource.Game.enemy.ID + ".csv");
            sw = fi.CreateText();
            sw.WriteLine(OutputLogString(mResource.Game.enemy.ID));
            sw.Flush();
            sw.Close();
        }

        // One file per teammate, named by the teammate's ID.
        if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
        {
            for (var i = 0; i < mResource.Game.mes.Length; i++)
            {
                fi = new System.IO.FileInfo(mResource.Instance.CacheDataPath + "/" + mResource.Game.me.ID + "_" + mResource.Game.mes[i].ID + ".csv");
                sw = fi.CreateText();
                sw.WriteLine(OutputLogString(mResource.Game.mes[i].ID));
                sw.Flush();
                sw.Close();
            }
        }

        // One file per enemy team member.
        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
        {
            for (var i = 0; i < mResource.Game.enemies.Length; i++)
            {
                fi = new System.IO.FileInfo(mResource.Instance.CacheDataPath + "/" + mResource.Game.me.ID + "_" + mResource.Game.enemies[i].ID + ".csv");
                sw = fi.CreateText();
                sw.WriteLine(OutputLogString(mResource.Game.enemies[i].ID));
                sw.Flush();
                sw.Close();
            }
        }
    }

    #endregion

    /// <summary>
    /// サポートフリック属性
    /// </summary>
    public string CalcSupportFlick(int n, int direction, mParams.Attribution att)
    {
        // Handles a support flick by direction: negative goes to teammate 0, positive to teammate
        // 1, zero returns null. Without teammates it returns null.
        if (mResource.Game.mes == null || mResource.Game.mes.Length <= 0) return null;

        // With a single teammate, a positive direction has no target and returns null.
        if (mResource.Game.mes.Length <= 1 && direction > 0) return null;

        // Negative direction picks teammate 0.
        if (direction < 0)
        {
            // In manual play that teammate's skill for the attribution is charged.
            if (mResource.Game.isAutomatic == GameData.AutomaticMode.None)
            {
                mResource.Game.mes[0].chargeSkill(att, 0f, true);
            }

            // The fantastic sound starts only if it is not already playing, so overlapping flicks
            // do not restart it.
            if (!controller.audio.FantasticEffect.isPlaying)
            controller.audio.FantasticEffect.Play();
            // The localized full-charge text is shown on that teammate's panel.
            controller.myTeam[0].setEffect(Localization.Get("Fantastic_FullCharge"));

            // ThanksActive receives the full-score index of the lead's note n.
            controller.myTeam[0].ThanksActive(mResource.Game.me.score.mdata[n].itemFullNum);

            // The returned ID is what the caller stores as the note's support target.
            return mResource.Game.mes[0].ID;
        }
        else if (direction > 0)
        {
            // Positive direction does the same for teammate 1.
            if (mResource.Game.isAutomatic == GameData.AutomaticMode.None)
            {
                mResource.Game.mes[1].chargeSkill(att, 0f, true);
            }

            if (!controller.audio.FantasticEffect.isPlaying)
            controller.audio.FantasticEffect.Play();
            // Same effect text on the second teammate's panel.
            controller.myTeam[1].setEffect(Localization.Get("Fantastic_FullCharge"));

            controller.myTeam[1].ThanksActive(mResource.Game.me.score.mdata[n].itemFullNum);

            return mResource.Game.mes[1].ID;
        }

        // Zero direction returns null with no charge or effect.
        return null;
    }

    /// <summary>
    /// サポートフリック方向
    /// </summary>
    public int CalcSupportFlickDirection(string id)
    {
        // Maps a support target ID back to a direction; without teammates the answer is 0.
        if (mResource.Game.mes == null || mResource.Game.mes.Length <= 0) return 0;

        // Teammate 0 maps to -1, matching CalcSupportFlick's negative direction. If both teammates
        // had the same ID, -1 wins because this check comes first.
        if (mResource.Game.mes[0].ID == id) return -1;
        // Teammate 1 maps to 1 only when a second teammate exists.
        if (mResource.Game.mes.Length > 1 && mResource.Game.mes[1].ID == id) return 1;

        // Any other ID, including the lead's own or null, gives 0.
        return 0;
    }

    /// <summary>
    /// サポートフリック属性
    /// </summary>
    public string CalcAISupportFlick(int n, int k, mParams.Attribution att, mParams.Target me)
    {
        // Chooses and charges the support target from the flicking character's SupportFlickTarget
        // for the attribution: negative means the lead, zero the first team member, positive the
        // second.
        if (me == mParams.Target.Me)
        {
            // No teammates, no support on the player side.
            if (mResource.Game.mes == null || mResource.Game.mes.Length <= 0) return null;

            // On the player side only a teammate's flick (k zero or more) selects a target;
            // otherwise the call returns null.
            if (k >= 0)
            {
                // A negative entry sends the charge to the player lead.
                if (mResource.Game.mes[k].SupportFlickTarget[(int)att] < 0)
                {
                    mResource.Game.me.chargeSkill(att, 0f, true);
                    // The lead's own note for the same full-score entry is found through full2num
                    // and records teammate k as its support source.
                    mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.supportSource = k;
                    // That note's skillCharge routine is handed to Thread.main.
                    mResource.Thread.main = mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].func.me.skillCharge;

                    return mResource.Game.me.ID;
                }
                else if (mResource.Game.mes[k].SupportFlickTarget[(int)att] == 0)
                {
                    // A zero entry charges teammate 0.
                    mResource.Game.mes[0].chargeSkill(att, 0f, true);

                    return mResource.Game.mes[0].ID;
                }
                else if (mResource.Game.mes[k].SupportFlickTarget[(int)att] > 0)
                {
                    // A positive entry charges teammate 1.
                    mResource.Game.mes[1].chargeSkill(att, 0f, true);

                    return mResource.Game.mes[1].ID;
                }
            }
        }
        else
        {
            // The enemy side needs a non-empty enemy team.
            if (mResource.Game.enemies == null || mResource.Game.enemies.Length <= 0) return null;

            // The enemy lead's flick reads the lead's own SupportFlickTarget.
            if (k < 0)
            {
                // Same mapping as the player side, but without the skillCharge handoff.
                if (mResource.Game.enemy.SupportFlickTarget[(int)att] < 0)
                {
                    mResource.Game.enemy.chargeSkill(att, 0f, true);

                    return mResource.Game.enemy.ID;
                }
                else if (mResource.Game.enemy.SupportFlickTarget[(int)att] == 0)
                {
                    mResource.Game.enemies[0].chargeSkill(att, 0f, true);

                    return mResource.Game.enemies[0].ID;
                }
                else if (mResource.Game.enemy.SupportFlickTarget[(int)att] > 0)
                {
                    mResource.Game.enemies[1].chargeSkill(att, 0f, true);

                    return mResource.Game.enemies[1].ID;
                }
            }
            else
            {
                // An enemy team member's flick reads that member's SupportFlickTarget with the
                // same mapping.
                if (mResource.Game.enemies[k].SupportFlickTarget[(int)att] < 0)
                {
                    mResource.Game.enemy.chargeSkill(att, 0f, true);

                    return mResource.Game.enemy.ID;
                }
                else if (mResource.Game.enemies[k].SupportFlickTarget[(int)att] == 0)
                {
                    mResource.Game.enemies[0].chargeSkill(att, 0f, true);

                    return mResource.Game.enemies[0].ID;
                }
                else if (mResource.Game.enemies[k].SupportFlickTarget[(int)att] > 0)
                {
                    mResource.Game.enemies[1].chargeSkill(att, 0f, true);

                    return mResource.Game.enemies[1].ID;
                }
            }
        }

        // Reached when no branch returned a target.
        return null;
    }
    /// <summary>
    /// サポートフリック属性
    /// </summary>
    public string CalcAISupportFlick(int n, int k, string id, mParams.Attribution att, mParams.Target me)
    {
        // Same routing as the overload above, but the target is the peer-reported ID instead of
        // SupportFlickTarget.
        if (me == mParams.Target.Me)
        {
            if (mResource.Game.mes == null || mResource.Game.mes.Length <= 0) return null;

            if (k >= 0)
            {
                // The ID names the player lead: charge it, mark teammate k as the source on the
                // lead's matching note, and hand over skillCharge.
                if (id == mResource.Game.me.ID)
                {
                    mResource.Game.me.chargeSkill(att, 0f, true);
                    // full2num converts the teammate note's full-score index into the lead's local
                    // note index.
                    mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.supportSource = k;
                    mResource.Thread.main = mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].func.me.skillCharge;

                    return mResource.Game.me.ID;
                }
                else if (id == mResource.Game.mes[0].ID)
                {
                    mResource.Game.mes[0].chargeSkill(att, 0f, true);

                    return mResource.Game.mes[0].ID;
                }
                else if (mResource.Game.mes.Length > 1 && id == mResource.Game.mes[1].ID)
                {
                    // Teammate 1 is matched only when it exists.
                    mResource.Game.mes[1].chargeSkill(att, 0f, true);

                    return mResource.Game.mes[1].ID;
                }
            }
        }
        else
        {
            // The enemy side needs a non-empty enemy team.
            if (mResource.Game.enemies == null || mResource.Game.enemies.Length <= 0) return null;

            // The enemy lead's and the members' flicks check the ID in the same order: lead,
            // member 0, member 1.
            if (k < 0)
            {
                if (id == mResource.Game.enemy.ID)
                {
                    mResource.Game.enemy.chargeSkill(att, 0f, true);

                    return mResource.Game.enemy.ID;
                }
                else if (id == mResource.Game.enemies[0].ID)
                {
                    mResource.Game.enemies[0].chargeSkill(att, 0f, true);

                    return mResource.Game.enemies[0].ID;
                }
                else if (mResource.Game.enemies.Length > 1 && id == mResource.Game.enemies[1].ID)
                {
                    mResource.Game.enemies[1].chargeSkill(att, 0f, true);

                    return mResource.Game.enemies[1].ID;
                }
            }
            else
            {
                // A member's flick matches the same three IDs.
                if (id == mResource.Game.enemy.ID)
                {
                    mResource.Game.enemy.chargeSkill(att, 0f, true);

                    return mResource.Game.enemy.ID;
                }
                else if (id == mResource.Game.enemies[0].ID)
                {
                    mResource.Game.enemies[0].chargeSkill(att, 0f, true);

                    return mResource.Game.enemies[0].ID;
                }
                else if (mResource.Game.enemies.Length > 1 && id == mResource.Game.enemies[1].ID)
                {
                    mResource.Game.enemies[1].chargeSkill(att, 0f, true);

                    return mResource.Game.enemies[1].ID;
                }
            }
        }

        // An ID that matches nobody charges nothing and returns null.
        return null;
    }

    public IEnumerator CalcAIAnimation(int n, int k)
    {
        // Starts the fantastic sound unless it is already playing.
        if (!controller.audio.FantasticEffect.isPlaying)
        controller.audio.FantasticEffect.Play();
        // Plays the support animation on teammate k's panel for note n.
        controller.myTeam[k].SupportActive(n);

        // Everything happens on the first step, so callers see no delay.
        yield break;
    }
}
