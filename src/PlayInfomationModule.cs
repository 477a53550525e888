/*
 * Builds a stacked information panel for a play screen and picks its layout from Mode: opponent,
 * level, stamina and bonus before a match; outcome and ranking after one; placeholders for free
 * play; and link and shop buttons for an item view. Each static Initialize overload creates a new
 * GameObject, adds this component, copies its arguments into fields and then calls setFrame.
 * setFrame lays rows out downward from Setting.PlayInfomation.InitY, lowering offset by each row's
 * height plus SpaceY. It keeps the bet, result and rank labels and prewarms scale effects, so
 * setShow and setBet can animate or update them later. GenericButton registers the button handlers
 * by method name; each handler either opens a music link or sends a fixed string to target through
 * functionID.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayInfomationModule : mObject
{
    /// <summary>
    /// Selects which branch of setFrame builds the panel and which effects setShow plays. VS,
    /// TowerVS, ColSession, ColSingle, DM, PreDM, ConfDM and PlayView build the pre-match layout.
    /// VSResult, VSResultTutorial, Tower, ColSessionResult and ColSingleResult build the result
    /// layout. Practice, PracticeResult and PracticeResultTutorial build the free-play layouts.
    /// Item and PlayViewResult build the link and shop buttons.
    /// </summary>
    public enum Mode
    {
        VS,
        Practice,
        Item,
        VSResult,
        PracticeResult,
        VSResultTutorial,
        PracticeResultTutorial,
        DM,
        PreDM,
        ConfDM,
        Tower,
        TowerVS,
        ColSession,
        ColSessionResult,
        ColSingle,
        ColSingleResult,
        PlayView,
        PlayViewResult
    }
    /********
     * MEMBER
     * *****/
    public Mode mode;
    /// <summary>
    /// Running vertical position for the next row. setFrame resets it to InitY, and each block
    /// lowers it by that block's height plus SpaceY, so rows stack top to bottom without
    /// overlapping.
    /// </summary>
    protected float offset;
    public Vector3 position;
    public Transform parent;
    /// <summary>
    /// Only the overload that takes point and ranking sets this and ranking; the result and
    /// practice-result branches read them. A ranking of zero or below is shown as "-".
    /// </summary>
    protected long point;
    protected int ranking;
    /// <summary>
    /// Used as a key into Setting.Music.Data by the Item and PlayViewResult branch and by the link
    /// handlers, so it must be present in that table for those paths. The default pre-match branch
    /// also passes it to getUseStamina.
    /// </summary>
    protected string musicID;

    protected CharaData me;
    protected CharaData enemy;
    protected GameData.GameLevel level;

    /// <summary>
    /// Receiver of button callbacks. Every SendMessage handler below returns without sending when
    /// this or functionID is null, so panels built without a callback still draw their buttons but
    /// do nothing when they are pressed.
    /// </summary>
    protected GameObject target;
    protected string functionID;

    /// <summary>
    /// IDs of music already bought. The Item and PlayViewResult branch calls Contains on it to
    /// disable the shop button, so those modes need the full Initialize overload with a non-null
    /// list. The shorter overloads set this to null.
    /// </summary>
    protected List<string> baught;

    /// <summary>
    /// WINNER, LOSER or DRAW labels, created only in the non-Col result path. setShow animates them
    /// through meEffect and enemyEffect.
    /// </summary>
    protected UILabel meLabel;
    protected UILabel enemyLabel;
    /// <summary>
    /// Prewarmed scale effects that take the result labels from three times their size down to
    /// Vector3.one with QUAD_IN easing. They are only created when meLabel and enemyLabel exist.
    /// </summary>
    protected EffectController<Scale> meEffect;
    protected EffectController<Scale> enemyEffect;
    /// <summary>
    /// Bet summary labels, created only in the ColSession, ColSingle and matching result modes.
    /// setBet(int, int) returns early while either is null, so calling it in other modes changes
    /// nothing.
    /// </summary>
    protected UILabel betLabel;
    protected UILabel getLabel;
    /// <summary>
    /// Overlay shown over the bet button while no gold is bet. Only the ColSession and ColSingle
    /// branch creates these two.
    /// </summary>
    protected UILabel betDisableLabel;
    protected UISprite betDisablePlane;
    /// <summary>
    /// Holds the rank value label from the ranking rows, not the PT label. pointEffect animates
    /// this label.
    /// </summary>
    protected UILabel pointLabel;
    protected EffectController<Scale> pointEffect;
    /********
     * METHOD
     * *****/
    #region Create
    /// <summary>
    /// プレイインフォメーションウィンドウを生成
    /// </summary>
    /// <param name="target">コールバック対象</param>
    /// <param name="functionID">コールバック用メッセージID</param>
    /// <param name="baught">購入済みデータ</param>
    /// <param name="mode">モード</param>
    /// <param name="me">自分のキャラデータ</param>
    /// <param name="enemy">相手のキャラデータ</param>
    /// <param name="level">難易度</param>
    /// <param name="musicID">選択曲のデータ</param>
    /// <param name="transform">生成先のTransform</param>
    /// <param name="position">生成先のPosition</param>
    public static PlayInfomationModule Initialize(
        GameObject target, string functionID, List<string> baught, Mode mode, CharaData me, CharaData enemy, GameData.GameLevel level,
        string musicID, Transform transform, Vector3 position)
    {
        // The fields must all be assigned before setFrame runs, because setFrame reads mode,
        // position, parent, me, enemy, level, musicID and baught while it builds the rows.
        GameObject obj = new GameObject();
        PlayInfomationModule ret = obj.AddComponent<PlayInfomationModule>();
        ret.parent = transform;
        ret.position = position;
        ret.mode = mode;
        ret.baught = baught;
        ret.target = target;
        ret.functionID = functionID;
        ret.me = me;
        ret.enemy = enemy;
        ret.level = level;
        ret.musicID = musicID;
        // setFrame is called last, so the returned module is fully laid out and its labels and
        // effects exist as soon as Initialize returns.
        ret.setFrame();
        return ret;
    }
    /// <summary>
    /// Same as the full overload, but baught is null. Item and PlayViewResult therefore cannot use
    /// this overload, because they call Contains on baught.
    /// </summary>
    public static PlayInfomationModule Initialize(
        GameObject target, string functionID, Mode mode, CharaData me, CharaData enemy, GameData.GameLevel level,
        string musicID, Transform transform, Vector3 position)
    {
        return Initialize(target, functionID, null, mode, me, enemy, level, musicID, transform, position);
    }
    /// <summary>
    /// Builds a panel with no callback receiver. target and functionID are null, so ranking, bet,
    /// player and shop buttons do nothing, while the movie and mobile-shop links still open.
    /// </summary>
    public static PlayInfomationModule Initialize(Mode mode, CharaData me, CharaData enemy, GameData.GameLevel level,
        string musicID, Transform transform, Vector3 position)
    {
        return Initialize(null, null, null, mode, me, enemy, level, musicID, transform, position);
    }
    /// <summary>
    /// Result-screen overload: it takes point and ranking instead of level, musicID and baught.
    /// Those three keep their field defaults, with musicID and baught left null, so it suits only
    /// modes that do not read them.
    /// </summary>
    public static PlayInfomationModule Initialize(GameObject target, string functionID, Mode mode,
        CharaData me, CharaData enemy, long point, int ranking, Transform transform, Vector3 position)
    {
        GameObject obj = new GameObject();
        PlayInfomationModule ret = obj.AddComponent<PlayInfomationModule>();
        ret.parent = transform;
        ret.position = position;
        ret.mode = mode;
        ret.target = target;
        ret.functionID = functionID;
        ret.point = point;
        ret.ranking = ranking;
        ret.me = me;
        ret.enemy = enemy;
        ret.setFrame();
        return ret;
    }

    /// <summary>
    /// プレイインフォメーションウィンドウのフレームを作成
    /// </summary>
    protected virtual void setFrame()
    {
        // Reset here so the layout starts from the same top position whenever setFrame runs.
        offset = Setting.PlayInfomation.InitY;
        GameObject box = gameObject;

        // Places this component's own GameObject with the panel design at position under parent.
        // Every later row is parented to this transform, so moving the panel moves all rows.
        mLayout.setObject(box, Setting.PlayInfomation.Design.clone.set(position).set(parent));

        // Pre-match branch. It builds either a bet selector (Col modes) or two player rows,
        // followed by a shared box with level, stamina cost and expected bonus.
        if (mode == Mode.VS || mode == Mode.TowerVS
            || mode == Mode.ColSession
            || mode == Mode.ColSingle
            || mode == Mode.DM
            || mode == Mode.PreDM
            || mode == Mode.ConfDM
            || mode == Mode.PlayView)
        {
            // First box at the current offset. Only the non-Col path below uses it as the opponent
            // row.
            GameObject obj = mLayout.setObject(Setting.PlayInfomation.Box.clone.set(new Vector3(0, offset, 0)).set(transform));

            // Col modes show a bet selector instead of player rows. The button calls setBet() on
            // this object, the labels start at "0", and the disable plane and text stay visible
            // until setBet(int, int) receives a positive bet.
            if (mode == Mode.ColSession || mode == Mode.ColSingle)
            {
                GenericButton button = GenericButton.Initialize(0, gameObject, "setBet", null, null, null, GenericButton.Mode.BetSelector, Setting.ColorSet.Yellow.b, false, transform, new Vector3(0, offset));
                mLayout.setSprite(Setting.GenericButton.Bet.BetBG.clone.set(UIBasicSprite.Type.Sliced).set(button.transform));
                mLayout.setSprite(Setting.GenericButton.Bet.GetBG.clone.set(UIBasicSprite.Type.Sliced).set(button.transform));
                mLayout.setSprite(Setting.GenericButton.Bet.BetIcon.clone.set(button.transform));
                mLayout.setSprite(Setting.GenericButton.Bet.GetIcon.clone.set(button.transform));
                betLabel = mLayout.setLabel(Setting.GenericButton.Bet.BetGold.clone.set(button.transform).set("0"));
                getLabel = mLayout.setLabel(Setting.GenericButton.Bet.GetGold.clone.set(button.transform).set("0"));
                betDisablePlane = mLayout.setSprite(Setting.GenericButton.Bet.DisablePlane.clone.set(button.transform));
                betDisableLabel = mLayout.setLabel(Setting.GenericButton.Bet.DisableText.clone.set(Localization.Get("ClickAndBet")).set(button.transform));
                // Lowers offset past the bet button. For example, with offset 0, a button height
                // of 100 and SpaceY 10, the next box goes at -110.
                offset -= Setting.GenericButton.Bet.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;
            }
            else
            {
                // Opponent row background, tiled on all three axes through setSpriteAttribute.
                mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayInfomation.User.Background.clone.set(obj.transform)));
				

                // PreDM leaves out the opponent's icon and name, so enemy is not read in that
                // mode. The row still carries the VS label.
                if (mode != Mode.PreDM)
                {
                    // Outside PreDM, enemy must be non-null because its leader and name are read
                    // here.
                    CharactorIcon.Initialize(CharactorIcon.Type.Game, enemy.leader, Setting.PlayInfomation.User.CharaPosition, obj.transform);
					

                    mLayout.setLabel(Setting.PlayInfomation.User.Name.clone.set(enemy.name).set(obj.transform));
					
                }
                // The VS label is drawn in every non-Col pre-match mode, including PreDM, with the
                // red gradient.
                mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.PlayInfomation.User.VS.clone.set("VS").set(obj.transform)));
                offset -= Setting.PlayInfomation.User.Background.scale.y + Setting.PlayInfomation.SpaceY;


                // obj now points at a new box one row lower, which becomes the player's row.
                obj = mLayout.setObject(Setting.PlayInfomation.Box.clone.set(new Vector3(0, offset, 0)).set(transform));

                mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayInfomation.User.Background.clone.set(obj.transform)));
				

                // ConfDM leaves out the player's icon and name. In other modes they use the
                // reversed position and name designs, mirroring the opponent row.
                if (mode != Mode.ConfDM)
                {
                    CharactorIcon.Initialize(CharactorIcon.Type.Game, me.leader, Setting.PlayInfomation.User.CharaPositionRev, obj.transform);

                    mLayout.setLabel(Setting.PlayInfomation.User.NameRev.clone.set(me.name).set(obj.transform));
                }
                offset -= Setting.PlayInfomation.User.Background.scale.y + Setting.PlayInfomation.SpaceY;
            }



            // Level, stamina and bonus box, built for every pre-match mode, including the Col
            // modes after the bet selector.
            obj = mLayout.setObject(Setting.PlayInfomation.Box.clone.set(new Vector3(0, offset, 0)).set(transform));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayInfomation.Level.BackgroundVS.clone.set(obj.transform)));
            // GameLevel None shows no level label. Any other value is used directly as an index
            // into GameLevelColor and GameLevelLabel, so both arrays must cover every level.
            if (level != GameData.GameLevel.None)
            {
                mLayout.setLabel(Setting.PlayInfomation.Level.Label.clone.set(GameData.GameLevelColor[(int)level]).set(GameData.GameLevelLabel[(int)level]).set(obj.transform));
            }
            // Stamina and bonus sections share one box. Their titles and divider lines sit at y 0
            // and y -95 within it.
            mLayout.setLabel(Setting.PlayInfomation.VS.Title.clone.add(new Vector3(0, 0, 0)).set(Localization.Get("UseStamina")).set(obj.transform));
            mLayout.setSprite(Setting.PlayInfomation.VS.Line.clone.add(new Vector3(0, 0, 0)).set(UIBasicSprite.Type.Tiled).set(obj.transform));
            // PlayView takes level, music and bought state from mResource.Mode instead of the
            // level and musicID fields. It scales the cost by ColStaminaAdjust and truncates to
            // int.
            if (mode == Mode.PlayView)
            {
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Stamina, mLayout.setLabel(Setting.PlayInfomation.VS.Stamina.clone.set("" + (int)(mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)mResource.Mode.get("VSLevel", 0), mResource.Mode.get("MusicID", string.Empty), (mResource.Mode.get("MusicBaught", 0) > 0), false, null, 0, true, false, true) * Setting.Game.ColStaminaAdjust)).set(obj.transform)));
            }
            else if (mode == Mode.ColSession || mode == Mode.ColSingle)
            {
                // Col modes show 0 when the player was invited (ColInvited above zero) or a
                // MediaID is set. Otherwise the cost is scaled and truncated: a base of 10 with an
                // adjust of 0.75 gives 7.5, shown as 7. ColSession passes true for the session
                // flag.
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Stamina, mLayout.setLabel(Setting.PlayInfomation.VS.Stamina.clone.set(""
                    + ((mResource.Mode.get("ColInvited", 0) > 0 || !string.IsNullOrEmpty(mResource.Mode.get("MediaID", (string)null))) ? 0 : (int)(mParams.getUseStamina(mResource.User.useStamina, (GameData.GameLevel)mResource.Mode.get("VSLevel", 0), mResource.Mode.get("MusicID", string.Empty), (mResource.Mode.get("MusicBaught", 0) > 0), false, null, 0, true, mode == Mode.ColSession, false) * Setting.Game.ColStaminaAdjust))).set(obj.transform)));
            }
            else if (mode != Mode.PlayView)
            {
                // Remaining pre-match modes use the level and musicID fields without scaling. The
                // label shows "-" while a tower is set and continuing. TowerVS also passes the
                // tower ID and current stage number; other modes pass an empty ID and 0.
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Stamina, mLayout.setLabel(Setting.PlayInfomation.VS.Stamina.clone.set(""
                    + (mResource.Tower.isSet() && mResource.Tower.isContinue ? "-" : "" + mParams.getUseStamina(
                        mResource.User.useStamina, level, musicID, (mResource.Mode.get("MusicBaught", 0) > 0),
                        mode == Mode.TowerVS, mode == Mode.TowerVS ? mResource.Tower.ID : string.Empty,
                        mode == Mode.TowerVS ? mResource.Tower.nowStageNum : 0, false, false, false
                    ))).set(obj.transform)));
            }
            // Bonus section header and divider, 95 units below the stamina header.
            mLayout.setLabel(Setting.PlayInfomation.VS.Title.clone.add(new Vector3(0, -95, 0)).set(Localization.Get("EarnBonus")).set(obj.transform));
            mLayout.setSprite(Setting.PlayInfomation.VS.Line.clone.add(new Vector3(0, -95, 0)).set(UIBasicSprite.Type.Tiled).set(obj.transform));
            mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.ExpTitle.clone.set(Localization.Get("ThisExp")).set(obj.transform));

            // PlayView has no bonus preview, so the experience label shows "-".
            if (mode == Mode.PlayView)
            {
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.ExpLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.ExpLabel.clone.set("-").set(obj.transform)));
            }
            else if (mode == Mode.ColSession)
            {
                // ColSession computes experience from the MultiUser values for both sides, each
                // defaulting to 1, with a Random user type and ranking 0. The result is scaled by
                // ColExpAdjust and truncated to int.
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.ExpLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.ExpLabel.clone.set(""
                    + (int)(mParams.getBonusExp(
                        mResource.Mode.get("MultiUserExpMe", (long)1), mResource.Mode.get("MultiUserPartyPointMe", 1),
                        mResource.Mode.get("MultiUserPartyPointEnemy", 1), mResource.Mode.get("MultiUserExpEnemy", (long)1),
                        mParams.UserType.Random, 0, (GameData.GameLevel)mResource.Mode.get("VSLevel", 0),
                        mResource.Mode.get("MusicID", string.Empty), false, FixedSetting.BattleTower.StageType.Normal, true) * Setting.Game.ColExpAdjust)
                ).set(obj.transform)));
            }
            else if (mode == Mode.ColSingle)
            {
                // ColSingle uses the player's own experience and party point against the stored
                // VSUser values, then scales by ColExpAdjust like ColSession.
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.ExpLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.ExpLabel.clone.set(""
                    + (int)(mParams.getBonusExp(
                        mResource.User.exp, mResource.User.chara.partyPoint, mResource.Mode.get("VSUserPartyPoint", 1),
                        mResource.Mode.get("VSUserExp", (long)1), mParams.UserType.Random, 0, (GameData.GameLevel)mResource.Mode.get("VSLevel", 0),
                        mResource.Mode.get("MusicID", string.Empty), false, FixedSetting.BattleTower.StageType.Normal, true) * Setting.Game.ColExpAdjust)
                ).set(obj.transform)));
            }
            else
            {
                // DM and PreDM show "-". Other modes pass the stored opponent type and ranking
                // unscaled. TowerVS with a tower set uses the current stage's type, looked up by
                // tower ID and nowStageNum; otherwise the stage type is Normal.
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.ExpLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.ExpLabel.clone.set(""
                    + (mode == Mode.DM || mode == Mode.PreDM ? "-" : "" + (mParams.getBonusExp(
                        mResource.User.exp, mResource.User.chara.partyPoint, mResource.Mode.get("VSUserPartyPoint", 1),
                        mResource.Mode.get("VSUserExp", (long)1), (mParams.UserType)mResource.Mode.get("VSUserType", 0),
                        mResource.Mode.get("VSUserRanking", 0), (GameData.GameLevel)mResource.Mode.get("VSLevel", 0),
                        mResource.Mode.get("MusicID", string.Empty), (mode == Mode.TowerVS),
                        (mode == Mode.TowerVS && mResource.Tower.isSet()) ? Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].type : FixedSetting.BattleTower.StageType.Normal, false)
                    ))
                ).set(obj.transform)));
            }
            // Gold mirrors the experience rules above, using getBonusGold and ColGoldAdjust in
            // place of getBonusExp and ColExpAdjust.
            mLayout.setSprite(Setting.PlayInfomation.VS.Bonus.GoldTitle.clone.set(obj.transform));
            // As with experience, PlayView shows no gold preview.
            if (mode == Mode.PlayView)
            {
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.GoldLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.GoldLabel.clone.set("-").set(obj.transform)));
            }
            else if (mode == Mode.ColSession)
            {
                // Session gold uses the MultiUser values of both sides and ColGoldAdjust,
                // truncated to int.
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.GoldLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.GoldLabel.clone.set(""
                    + (int)(mParams.getBonusGold(
                        mResource.Mode.get("MultiUserExpMe", (long)1), mResource.Mode.get("MultiUserPartyPointMe", 1),
                        mResource.Mode.get("MultiUserPartyPointEnemy", 1), mResource.Mode.get("MultiUserExpEnemy", (long)1),
                        mParams.UserType.Random, 0, (GameData.GameLevel)mResource.Mode.get("VSLevel", 0),
                        mResource.Mode.get("MusicID", string.Empty), false, FixedSetting.BattleTower.StageType.Normal, true) * Setting.Game.ColGoldAdjust)
                ).set(obj.transform)));
            }
            else if (mode == Mode.ColSingle)
            {
                // Single-player Col gold pairs the player's own stats with the stored opponent
                // values.
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.GoldLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.GoldLabel.clone.set(""
                    + (int)(mParams.getBonusGold(
                        mResource.User.exp, mResource.User.chara.partyPoint, mResource.Mode.get("VSUserPartyPoint", 1),
                        mResource.Mode.get("VSUserExp", (long)1), mParams.UserType.Random, 0,
                        (GameData.GameLevel)mResource.Mode.get("VSLevel", 0),
                        mResource.Mode.get("MusicID", string.Empty), false, FixedSetting.BattleTower.StageType.Normal, true) * Setting.Game.ColGoldAdjust)
                ).set(obj.transform)));
            }
            else
            {
                // DM and PreDM show "-". Other modes compute unscaled gold and pick the tower
                // stage type in the same way as the experience label.
                mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.GoldLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.GoldLabel.clone.set(
                    "" + (mode == Mode.DM || mode == Mode.PreDM ? "-" : ""
                    + mParams.getBonusGold(
                        mResource.User.exp, mResource.User.chara.partyPoint, mResource.Mode.get("VSUserPartyPoint", 1), mResource.Mode.get("VSUserExp", (long)1), (mParams.UserType)mResource.Mode.get("VSUserType", 0),
                        mResource.Mode.get("VSUserRanking", 0),
                        (GameData.GameLevel)mResource.Mode.get("VSLevel", 0), mResource.Mode.get("MusicID", string.Empty), (mode == Mode.TowerVS),
                        (mode == Mode.TowerVS && mResource.Tower.isSet()) ? Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].type : FixedSetting.BattleTower.StageType.Normal, false))
                ).set(obj.transform)));
            }
        }
        else if (mode == Mode.VSResult || mode == Mode.ColSingleResult || mode == Mode.VSResultTutorial || mode == Mode.Tower || mode == Mode.ColSessionResult)
        {
            // Col results reuse the bet layout as a read-only summary. Disabling the collider
            // stops the button from calling setBet.
            if (mode == Mode.ColSessionResult || mode == Mode.ColSingleResult)
            {
                GenericButton button = GenericButton.Initialize(0, gameObject, "setBet", null, null, null, GenericButton.Mode.BetSelectorResult, Setting.ColorSet.Yellow.b, false, transform, new Vector3(0, offset));
                if (button.GetComponent<BoxCollider>() != null) button.GetComponent<BoxCollider>().enabled = false;
				

                mLayout.setSprite(Setting.GenericButton.Bet.BetBG.clone.set(UIBasicSprite.Type.Sliced).set(button.transform));
                mLayout.setSprite(Setting.GenericButton.Bet.GetBG.clone.set(UIBasicSprite.Type.Sliced).set(button.transform));
                mLayout.setSprite(Setting.GenericButton.Bet.BetIcon.clone.set(button.transform));
                mLayout.setSprite(Setting.GenericButton.Bet.GetIcon.clone.set(button.transform));
                betLabel = mLayout.setLabel(Setting.GenericButton.Bet.BetGold.clone.set(button.transform).set("" + mResource.Game.battle.betGold));
                // The win amount is double the bet on a WIN and 0 otherwise: a bet of 100 shows
                // 200 after a win and 0 after a loss or draw.
                getLabel = mLayout.setLabel(Setting.GenericButton.Bet.GetGold.clone.set(button.transform).set("" + (mResource.Game.battle.result == GameData.GameResult.WIN ? mResource.Game.battle.betGold * 2 : 0)));
                offset -= Setting.GenericButton.Bet.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;
            }
            else
            {
                // The opponent button is disabled while the tutorial mode is at or below Present.
                GenericButton button = GenericButton.Initialize(0, gameObject, "setEnemy", null, enemy.name, enemy.leader, GenericButton.Mode.UserButton, Setting.ColorSet.Red.c, (mResource.User.tutorialMode <= TutorialController.Mode.Present), transform, new Vector3(0, offset));
                // The opponent's label is the inverse of the player's result: a LOSE for the
                // player shows WINNER here, a WIN shows LOSER, and anything else shows DRAW.
                if (mResource.Game.battle.result == GameData.GameResult.LOSE)
                {
                    enemyLabel = mLayout.setLabelWidth(Setting.PlayInfomation.User.Winner,
                        mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start, Setting.ColorSet.Yellow.e.End, mLayout.setLabel(Setting.PlayInfomation.User.Winner.clone.set("WINNER").set(button.transform))));
                }
                else if (mResource.Game.battle.result == GameData.GameResult.WIN)
                {
                    enemyLabel = mLayout.setLabelWidth(Setting.PlayInfomation.User.Winner,
                        mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.PlayInfomation.User.Winner.clone.set("LOSER").set(button.transform))));
                }
                else
                {
                    enemyLabel = mLayout.setLabelWidth(Setting.PlayInfomation.User.Winner,
                        mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, mLayout.setLabel(Setting.PlayInfomation.User.Winner.clone.set("DRAW").set(button.transform))));
                }

                // Moves below the opponent button so the player's button is stacked under it.
                offset -= Setting.GenericButton.UserButton.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;
                // Player button; it calls setMe, which forwards "Me" to target.
                button = GenericButton.Initialize(0, gameObject, "setMe", null, me.name, me.leader, GenericButton.Mode.UserButtonRev, Setting.ColorSet.Blue.c, (mResource.User.tutorialMode <= TutorialController.Mode.Present), transform, new Vector3(0, offset));
                // The player's own label follows the battle result directly.
                if (mResource.Game.battle.result == GameData.GameResult.WIN)
                {
                    meLabel = mLayout.setLabelWidth(Setting.PlayInfomation.User.Winner,
                        mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start, Setting.ColorSet.Yellow.e.End, mLayout.setLabel(Setting.PlayInfomation.User.Winner.clone.set("WINNER").set(button.transform))));
                }
                else if (mResource.Game.battle.result == GameData.GameResult.LOSE)
                {
                    meLabel = mLayout.setLabelWidth(Setting.PlayInfomation.User.Winner,
                        mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.PlayInfomation.User.Winner.clone.set("LOSER").set(button.transform))));
                }
                else
                {
                    meLabel = mLayout.setLabelWidth(Setting.PlayInfomation.User.Winner,
                        mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, mLayout.setLabel(Setting.PlayInfomation.User.Winner.clone.set("DRAW").set(button.transform))));
                }
                // Both labels get the same tilt. This path always sets meLabel and enemyLabel
                // before reaching this line.
                meLabel.transform.localEulerAngles = enemyLabel.transform.localEulerAngles = Setting.PlayInfomation.User.WinnerAngle;
                offset -= Setting.GenericButton.UserButton.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;
            }
            // Tower results show the tower name and stage progress instead of a ranking. The
            // button gets no callback object, so pressing it calls nothing here.
            if (mode == Mode.Tower)
            {
                GenericButton button = GenericButton.Initialize(0, null, null, "RankingIcon", Setting.BattleTower.Data[mResource.Tower.ID].text.name, me.leader, GenericButton.Mode.TowerButton, Setting.ColorSet.Yellow.b, false, transform, new Vector3(0, offset));
                // Shows "/ " followed by the tower's floor count; the current stage number is
                // drawn beside it.
                mLayout.setLabel(Setting.GenericButton.Tower.Point.Subject.clone.set("/ " + Setting.BattleTower.Data[mResource.Tower.ID].battleTower.floorCount).set(button.transform).set(Setting.GenericButton.NormalFGColorWhite));
                // The blue gradient marks the current stage reaching the tower's floor count;
                // otherwise the stage number is drawn in yellow.
                if (Setting.BattleTower.Data[mResource.Tower.ID].battleTower.floorCount == mResource.Tower.nowStageNum)
                {
                    mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End
                    , mLayout.setLabelWidth(1.0f, Setting.GenericButton.Tower.Point.Label, mLayout.setLabel(Setting.GenericButton.Tower.Point.Label.clone.set("" + (mResource.Tower.nowStageNum + ((mResource.Game.battle.result == GameData.GameResult.WIN && !mResource.Tower.isClear) ? 1 : 1))).set(button.transform)))
                    );
                }
                else
                {
                    mLayout.setLabelGradiate(Setting.ColorSet.Yellow.e.Start, Setting.ColorSet.Yellow.e.End
                    , mLayout.setLabelWidth(1.0f, Setting.GenericButton.Tower.Point.Label, mLayout.setLabel(Setting.GenericButton.Tower.Point.Label.clone.set("" + (mResource.Tower.nowStageNum + ((mResource.Game.battle.result == GameData.GameResult.WIN && !mResource.Tower.isClear) ? 1 : 1))).set(button.transform)))
                    );
                }

                // Only a WIN shows CLEAR; a loss or a draw shows GAME OVER.
                if (mResource.Game.battle.result == GameData.GameResult.WIN)
                {
                    mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End
                    , mLayout.setLabelWidth(1.0f, Setting.GenericButton.Tower.Subject, mLayout.setLabel(Setting.GenericButton.Tower.Subject.clone.set("CLEAR").set(button.transform)))
                    );
                }
                else
                {
                    mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End
                    , mLayout.setLabelWidth(1.0f, Setting.GenericButton.Tower.Subject, mLayout.setLabel(Setting.GenericButton.Tower.Subject.clone.set("GAME OVER").set(button.transform)))
                    );
                }
            }
            else
            {
                // The ranking button and its labels are greyed out while the tutorial mode is at
                // or below Present.
                GenericButton button = GenericButton.Initialize(0, gameObject, "setRanking", "RankingIcon", Localization.Get("Ranking"), me.leader, GenericButton.Mode.RankingButton, Setting.ColorSet.Yellow.b, (mResource.User.tutorialMode <= TutorialController.Mode.Present), transform, new Vector3(0, offset));
                // The PT caption, point value and rank caption all switch to DisabledFGColor under
                // the same tutorial condition that disables the button.
                mLayout.setLabel(Setting.GenericButton.Ranking.Point.Subject.clone.set("PT").set(button.transform).set((mResource.User.tutorialMode <= TutorialController.Mode.Present) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite));
                // A disabled panel shows the point in the plain disabled color; otherwise it gets
                // a blue gradient.
                if (mResource.User.tutorialMode <= TutorialController.Mode.Present)
                {
                    mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Point.Label, mLayout.setLabel(Setting.GenericButton.Ranking.Point.Label.clone.set("" + point).set(button.transform).set(Setting.GenericButton.DisabledFGColor)));
                }
                else
                {
                    mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Point.Label, mLayout.setLabel(Setting.GenericButton.Ranking.Point.Label.clone.set("" + point).set(button.transform))));
                }
				

                // For English, the rank caption and value apply the EnglishSubject and
                // EnglishPoint designs on top of the base designs, changing their layout.
                if (mResource.Instance.lang == mResource.Language.English)
                {
					
                    mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Subject, mLayout.setLabel(
                        Setting.GenericButton.Ranking.Rank.Subject.clone
                            .set(Localization.Get("Rank"))
                            .set(Setting.GenericButton.Ranking.Rank.EnglishSubject)
                            .set(button.transform)
                            .set((mResource.User.tutorialMode <= TutorialController.Mode.Present) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite))
					);
					

                    if (mResource.User.tutorialMode <= TutorialController.Mode.Present)
                    {
						

                        // Rank text is the number when ranking is above zero, else "-": a ranking
                        // of 12 shows "12", and 0 shows "-".
                        pointLabel = mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Point,
                            mLayout.setLabel(
                                Setting.GenericButton.Ranking.Rank.Point.clone.set(button.transform)
                                    .set((ranking > 0) ? ("" + ranking) : "-")
                                    .set(Setting.GenericButton.Ranking.Rank.EnglishPoint)
                                    .set(Setting.GenericButton.DisabledFGColor))
                         );
                    }
                    else
                    {
                        // When enabled, the rank value gets the red gradient and is stored in
                        // pointLabel for the effect.
                        pointLabel = mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Point,
                            mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End
                            , mLayout.setLabel(Setting.GenericButton.Ranking.Rank.Point.clone.set(button.transform).set((ranking > 0) ? ("" + ranking) : "-").set(Setting.GenericButton.Ranking.Rank.EnglishPoint))));
                    }
                }
                else
                {
					
                    // Non-English layout uses the base rank designs only.
                    mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Subject,
                        mLayout.setLabel(Setting.GenericButton.Ranking.Rank.Subject.clone.set(Localization.Get("Rank")).set(button.transform).set((mResource.User.tutorialMode <= TutorialController.Mode.Present) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite)));
					

                    if (mResource.User.tutorialMode <= TutorialController.Mode.Present)
                    {
                        pointLabel = mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Point,
                            mLayout.setLabel(Setting.GenericButton.Ranking.Rank.Point.clone.set(button.transform).set((ranking > 0) ? ("" + ranking) : "-").set(Setting.GenericButton.DisabledFGColor)));
                    }
                    else
                    {
                        pointLabel = mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Point,
                            mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End
                            , mLayout.setLabel(Setting.GenericButton.Ranking.Rank.Point.clone.set(button.transform).set((ranking > 0) ? ("" + ranking) : "-"))));
                    }
                }
                // Lowers offset below the ranking button. Nothing else is placed after it in this
                // branch.
                offset -= Setting.GenericButton.Ranking.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;

                // The rank label is prewarmed to scale from three times down to Vector3.one.
                // setShow plays it last in VSResult.
                pointEffect = EffectController<Scale>.Prewarm(pointLabel.gameObject, "PlayInfoScalePoint"
                    , new Scale(3.0f * Vector3.one, Vector3.one, mTransform.EASETYPE.QUAD_IN)
                );
            }

            // Col results skip these effects because meLabel and enemyLabel are only created in
            // the non-Col path; prewarming would read their gameObject.
            if (mode != Mode.ColSessionResult && mode != Mode.ColSingleResult)
            {
                meEffect = EffectController<Scale>.Prewarm(meLabel.gameObject, "PlayInfoScaleMe"
                    , new Scale(3.0f * Vector3.one, Vector3.one, mTransform.EASETYPE.QUAD_IN));
                enemyEffect = EffectController<Scale>.Prewarm(enemyLabel.gameObject, "PlayInfoScaleEnemy"
                    , new Scale(3.0f * Vector3.one, Vector3.one, mTransform.EASETYPE.QUAD_IN));
            }
        }
        else if (mode == Mode.Practice)
        {
            // Free-play layout: two rows tinted with DisableColor, the first labelled FreePlay and
            // the second empty, then the level box with "-" for stamina, experience and gold.
            GameObject obj = mLayout.setObject(Setting.PlayInfomation.Box.clone.set(new Vector3(0, offset, 0)).set(transform));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayInfomation.User.Background.clone.set(obj.transform).set(Setting.PlayInfomation.User.DisableColor)));
            mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.User.VS, mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End
                , mLayout.setLabel(Setting.PlayInfomation.User.VS.clone.set("FreePlay").set(obj.transform))));
            offset -= Setting.PlayInfomation.User.Background.scale.y + Setting.PlayInfomation.SpaceY;

            obj = mLayout.setObject(Setting.PlayInfomation.Box.clone.set(new Vector3(0, offset, 0)).set(transform));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayInfomation.User.Background.clone.set(obj.transform).set(Setting.PlayInfomation.User.DisableColor)));
            offset -= Setting.PlayInfomation.User.Background.scale.y + Setting.PlayInfomation.SpaceY;


            // The level label follows the same None rule and array lookup as the pre-match branch.
            obj = mLayout.setObject(Setting.PlayInfomation.Box.clone.set(new Vector3(0, offset, 0)).set(transform));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayInfomation.Level.BackgroundVS.clone.set(obj.transform)));
            if (level != GameData.GameLevel.None)
            {
                mLayout.setLabel(Setting.PlayInfomation.Level.Label.clone.set(GameData.GameLevelColor[(int)level]).set(GameData.GameLevelLabel[(int)level]).set(obj.transform));
            }
            mLayout.setLabel(Setting.PlayInfomation.VS.Title.clone.add(new Vector3(0, 0, 0)).set(Localization.Get("UseStamina")).set(obj.transform));
            mLayout.setSprite(Setting.PlayInfomation.VS.Line.clone.add(new Vector3(0, 0, 0)).set(UIBasicSprite.Type.Tiled).set(obj.transform));
            // Free play shows "-" for cost and bonuses instead of calling the stamina or bonus
            // calculations.
            mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Stamina, mLayout.setLabel(Setting.PlayInfomation.VS.Stamina.clone.set("-").set(obj.transform)));
            mLayout.setLabel(Setting.PlayInfomation.VS.Title.clone.add(new Vector3(0, -95, 0)).set(Localization.Get("EarnBonus")).set(obj.transform));
            mLayout.setSprite(Setting.PlayInfomation.VS.Line.clone.add(new Vector3(0, -95, 0)).set(UIBasicSprite.Type.Tiled).set(obj.transform));
            mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.ExpTitle.clone.set(Localization.Get("ThisExp")).set(obj.transform));
            mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.ExpLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.ExpLabel.clone.set("-").set(obj.transform)));
            mLayout.setSprite(Setting.PlayInfomation.VS.Bonus.GoldTitle.clone.set(obj.transform));
            mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.VS.Bonus.GoldLabel, mLayout.setLabel(Setting.PlayInfomation.VS.Bonus.GoldLabel.clone.set("-").set(obj.transform)));
        }
        else if (mode == Mode.PracticeResult || mode == Mode.PracticeResultTutorial)
        {
            // Free-play result: the same two greyed rows, then a score ranking button in place of
            // the pre-match level box.
            GameObject obj = mLayout.setObject(Setting.PlayInfomation.Box.clone.set(new Vector3(0, offset, 0)).set(transform));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayInfomation.User.Background.clone.set(obj.transform).set(Setting.PlayInfomation.User.DisableColor)));
            mLayout.setLabelWidth(1.0f, Setting.PlayInfomation.User.VS, mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End
                , mLayout.setLabel(Setting.PlayInfomation.User.VS.clone.set("FreePlay").set(obj.transform))));
            offset -= Setting.PlayInfomation.User.Background.scale.y + Setting.PlayInfomation.SpaceY;

            obj = mLayout.setObject(Setting.PlayInfomation.Box.clone.set(new Vector3(0, offset, 0)).set(transform));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.PlayInfomation.User.Background.clone.set(obj.transform).set(Setting.PlayInfomation.User.DisableColor)));
            offset -= Setting.PlayInfomation.User.Background.scale.y + Setting.PlayInfomation.SpaceY;

            // The button calls setScoreRanking. PracticeResultTutorial disables it and greys all
            // its captions.
            GenericButton button = GenericButton.Initialize(0, gameObject, "setScoreRanking", "RankingIcon", Localization.Get("ScoreRanking"), me.leader, GenericButton.Mode.ScoreButton, Setting.ColorSet.Yellow.b, (mode == Mode.PracticeResultTutorial), transform, new Vector3(0, offset));
            mLayout.setLabel(Setting.GenericButton.Ranking.Point.Subject.clone.set("PT").set(button.transform).set((mode == Mode.PracticeResultTutorial) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite));
            // The tutorial variant keeps the point in the disabled color; otherwise it gets a blue
            // gradient.
            if (mode == Mode.PracticeResultTutorial)
            {
                mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Point.Label, mLayout.setLabel(Setting.GenericButton.Ranking.Point.Label.clone.set("" + point).set(button.transform).set(Setting.GenericButton.DisabledFGColor)));
            }
            else
            {
                mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start, Setting.ColorSet.Blue.f.End, mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Point.Label, mLayout.setLabel(Setting.GenericButton.Ranking.Point.Label.clone.set("" + point).set(button.transform))));
            }

            // English uses the English rank designs, as in the match result branch.
            if (mResource.Instance.lang == mResource.Language.English)
            {
                mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Subject, mLayout.setLabel(
                    Setting.GenericButton.Ranking.Rank.Subject.clone
                        .set(Localization.Get("Rank"))
                        .set(Setting.GenericButton.Ranking.Rank.EnglishSubject)
                        .set(button.transform)
                        .set((mode == Mode.PracticeResultTutorial) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite))
                );

                if (mode == Mode.PracticeResultTutorial)
                {
                    pointLabel = mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Point,
                        mLayout.setLabel(
                            Setting.GenericButton.Ranking.Rank.Point.clone.set(button.transform)
                                .set((ranking > 0) ? ("" + ranking) : "-")
                                .set(Setting.GenericButton.Ranking.Rank.EnglishPoint)
                                .set(Setting.GenericButton.DisabledFGColor))
                     );
                }
                else
                {
                    pointLabel = mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Point,
                        mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End
                        , mLayout.setLabel(Setting.GenericButton.Ranking.Rank.Point.clone.set(button.transform).set((ranking > 0) ? ("" + ranking) : "-").set(Setting.GenericButton.Ranking.Rank.EnglishPoint))));
                }
            }
            else
            {
                // Non-English layout with the base rank designs; the rank value follows the same
                // "-" rule for rankings of zero or below.
                mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Subject,
                    mLayout.setLabel(Setting.GenericButton.Ranking.Rank.Subject.clone.set(Localization.Get("Rank")).set(button.transform).set((mode == Mode.PracticeResultTutorial) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite)));

                if (mode == Mode.PracticeResultTutorial)
                {
                    pointLabel = mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Point,
                        mLayout.setLabel(Setting.GenericButton.Ranking.Rank.Point.clone.set(button.transform).set((ranking > 0) ? ("" + ranking) : "-").set(Setting.GenericButton.DisabledFGColor)));
                }
                else
                {
                    pointLabel = mLayout.setLabelWidth(1.0f, Setting.GenericButton.Ranking.Rank.Point,
                        mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End
                        , mLayout.setLabel(Setting.GenericButton.Ranking.Rank.Point.clone.set(button.transform).set((ranking > 0) ? ("" + ranking) : "-"))));
                }
            }
            // Lowers offset past the score button; it is the last row of this layout.
            offset -= Setting.GenericButton.Ranking.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;

            // Unlike the match result, this effect scales relative to the label's current
            // localScale: a scale of 0.8 animates from 2.4 down to 0.8.
            pointEffect = EffectController<Scale>.Prewarm(
                pointLabel.gameObject, "PlayInfoScalePoint",
                new Scale(3.0f * pointLabel.transform.localScale, pointLabel.transform.localScale, mTransform.EASETYPE.QUAD_IN)
            );
        }
        else if (mode == Mode.Item || mode == Mode.PlayViewResult)
        {
            // Item and PlayViewResult layout. The movie button is disabled when the music has no
            // movieLink. When isSmartPath is set, the movie, mobile shop and shop buttons are
            // disabled regardless of their links.
            GenericButton button = GenericButton.Initialize(0, gameObject, "setMovie", musicID, null, null, GenericButton.Mode.PlayInfoMovie, Setting.ColorSet.Blue.c, string.IsNullOrEmpty(Setting.Music.Data[musicID].music.movieLink), transform, new Vector3(0, offset));
            if (mResource.Instance.scene.isSmartPath)
                button.setDisable(true);

            offset -= Setting.GenericButton.Movie.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;
            // The mobile shop button is disabled when shopMobileLink is empty; it calls
            // setMobileShop.
            button = GenericButton.Initialize(0, gameObject, "setMobileShop", "MusicIcon", Localization.Get("Chakuuta"), null, GenericButton.Mode.PlayInfoMisc, Setting.ColorSet.Blue.c, string.IsNullOrEmpty(Setting.Music.Data[musicID].music.shopMobileLink), transform, new Vector3(0, offset));
            if (mResource.Instance.scene.isSmartPath)
                button.setDisable(true);

            offset -= Setting.GenericButton.Info.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;
            // Both ranking buttons are created with false for the disabled flag and rely on target
            // and functionID to do anything.
            GenericButton.Initialize(0, gameObject, "setRanking", "RankingIcon", Localization.Get("Ranking"), null, GenericButton.Mode.PlayInfoMisc, Setting.ColorSet.Blue.c, false, transform, new Vector3(0, offset));
            offset -= Setting.GenericButton.Info.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;
            GenericButton.Initialize(0, gameObject, "setScoreRanking", "RankingIcon", Localization.Get("ScoreRanking"), null, GenericButton.Mode.PlayInfoMisc, Setting.ColorSet.Blue.c, false, transform, new Vector3(0, offset));
            offset -= Setting.GenericButton.Info.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;
            // The shop button is disabled when baught already contains musicID, so baught must be
            // non-null here.
            button = GenericButton.Initialize(0, gameObject, "setShop", "U0000029.png", Localization.Get("BuyMusic"), null, GenericButton.Mode.PlayInfoShop, Setting.ColorSet.Blue.c, baught.Contains(musicID), transform, new Vector3(0, offset));
            if (mResource.Instance.scene.isSmartPath)
                button.setDisable(true);

            offset -= Setting.GenericButton.Shop.Button.buttonDesign.scale.y + Setting.PlayInfomation.SpaceY;


        }
    }
    #endregion
    #region Set
    /// <summary>
    /// Plays the prewarmed scale effects, so it must be called after Initialize. VSResult plays the
    /// player's label, the opponent's label and the rank label at delays of 500, 700 and 900.
    /// PracticeResult plays only the rank label at 900. Other modes play nothing.
    /// </summary>
    public void setShow()
    {
        if (mode == Mode.VSResult)
        {
            meEffect.Play(500, meEffect.clone);
            enemyEffect.Play(700, enemyEffect.clone);
            pointEffect.Play(900, pointEffect.clone);
        }
        else if (mode == Mode.PracticeResult)
        {
            pointEffect.Play(900, pointEffect.clone);
        }
    }
    #endregion
    #region Button
    /// <summary>
    /// Called by the bet selector button with no arguments; forwards "Bet" so the receiver can open
    /// its bet input.
    /// </summary>
    public void setBet()
    {
        if (target == null || functionID == null) return;
        target.SendMessage(functionID, "Bet");
    }
    /// <summary>
    /// Updates the bet summary. A bet above zero hides the disable plane and text; zero or negative
    /// shows them. For example, (0, 0) shows the "ClickAndBet" overlay with both labels at "0".
    /// </summary>
    public void setBet(int betGold, int getGold)
    {
        if (betLabel == null || getLabel == null) return;
        if (betGold > 0)
        {
            betDisableLabel.gameObject.SetActive(false);
            betDisablePlane.gameObject.SetActive(false);
        }
        else
        {
            betDisableLabel.gameObject.SetActive(true);
            betDisablePlane.gameObject.SetActive(true);
        }
        betLabel.text = "" + betGold;
        getLabel.text = "" + getGold;
    }
    /// <summary>
    /// Returns when the music has no movie link. It reads Setting.Music.Data with musicID, so
    /// musicID must be a valid key.
    /// </summary>
    public void setMovie()
    {
        if (string.IsNullOrEmpty(Setting.Music.Data[musicID].music.movieLink)) return;
        Application.OpenURL(Setting.Music.Data[musicID].music.movieLink);
    }
    /// <summary>
    /// Opens the mobile shop link under the same empty-link and musicID rules as setMovie.
    /// </summary>
    public void setMobileShop()
    {
        if (string.IsNullOrEmpty(Setting.Music.Data[musicID].music.shopMobileLink)) return;
        Application.OpenURL(Setting.Music.Data[musicID].music.shopMobileLink);
    }
    /// <summary>
    /// Opens freeLink under the same rules as the other link handlers.
    /// </summary>
    public void setOke()
    {
        if (string.IsNullOrEmpty(Setting.Music.Data[musicID].music.freeLink)) return;
        Application.OpenURL(Setting.Music.Data[musicID].music.freeLink);
    }
    /// <summary>
    /// Forwards "Ranking" to the receiver when both target and functionID are set.
    /// </summary>
    public void setRanking()
    {
        if (target == null || functionID == null) return;
        target.SendMessage(functionID, "Ranking");
    }
    /// <summary>
    /// Accepts an EquipmentData argument, ignores it and delegates to setRanking().
    /// </summary>
    public void setRanking(EquipmentData data)
    {
        setRanking();
    }
    /// <summary>
    /// Forwards "ScoreRanking" when a callback receiver is set.
    /// </summary>
    public void setScoreRanking()
    {
        if (target == null || functionID == null) return;
        target.SendMessage(functionID, "ScoreRanking");

    }
    /// <summary>
    /// Ignores data and delegates to the parameterless overload.
    /// </summary>
    public void setScoreRanking(EquipmentData data)
    {
        setScoreRanking();
    }
    /// <summary>
    /// Called by the player's result button; forwards "Me" when a receiver is set.
    /// </summary>
    public void setMe(EquipmentData data)
    {
        if (target == null || functionID == null) return;
        target.SendMessage(functionID, "Me");
    }
    /// <summary>
    /// Called by the opponent's result button; forwards "Enemy" when a receiver is set.
    /// </summary>
    public void setEnemy(EquipmentData data)
    {
        if (target == null || functionID == null) return;
        target.SendMessage(functionID, "Enemy");
    }
    /// <summary>
    /// Called by the shop button; forwards "Shop" when a receiver is set.
    /// </summary>
    public void setShop()
    {
        if (target == null || functionID == null) return;
        target.SendMessage(functionID, "Shop");
    }
    #endregion
}
