/*
 * Builds a character cut-in window and plays it when play starts and again at the result. The
 * window holds a panel with a large character image, two text labels and a scrolling background
 * texture. Initialize creates the GameObject and calls setFrame. setFrame lays out the widgets for
 * portrait or landscape, prewarms two slide-in effects, primes the two end enumerators and hands a
 * long list of strings to the controller's text cache, then leaves the window inactive. setStart
 * and setEnd are IEnumerators that an outside driver steps frame by frame: each swaps the labels
 * and icon into a shown pose, activates the window for one slide-in, and deactivates it again. The
 * isShow, isEnd and isFinished flags record that progress, and FixedUpdate scrolls the background
 * while the window is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Character cut-in window shown at the start and end of a game
/// </summary>
public class GameSpecialWindow : mObject
{
    /// <summary>
    /// Supplies the text cache, audio sources, pause window, team and enemy views and 3D backdrop
    /// used by this window. It must be assigned before setFrame runs, which Initialize does,
    /// because setFrame calls setTextCache on it.
    /// </summary>
    public GameController controller;

    /// <summary>
    /// Transform passed into the panel design in setFrame; Initialize assigns it before setFrame
    /// reads it.
    /// </summary>
    public Transform parent;

    /// <summary>
    /// Panel built on this GameObject from the orientation's Design setting.
    /// </summary>
    public UIPanel panel = null;
    /// <summary>
    /// Separate child panel named "UVAnime" that carries only the scrolling background texture.
    /// </summary>
    public UIPanel uvPanel = null;

    /// <summary>
    /// Five slots are allocated, but setFrame fills only slot 0 and changeImage writes only to slot
    /// 0. The coroutines index this array by the leader's number.
    /// </summary>
    public UITexture[] Icon = null;
    public UITexture IconImage = null;

    /// <summary>
    /// Both dictionaries are created empty in setFrame, and nothing in this class adds entries to
    /// them.
    /// </summary>
    public Dictionary<string, UILabel> charaText = null;
    public Dictionary<string, UILabel> charaTextSmall = null;

    /// <summary>
    /// Large label for the character's spoken line. Its text is set by changeText(string, string)
    /// and its pivot, position and angle by changeText(bool).
    /// </summary>
    public UILabel charaTextLabel = null;
    /// <summary>
    /// Smaller label that shows the leader's name during a cut-in, passed as the second argument of
    /// changeText(string, string).
    /// </summary>
    public UILabel charaTextSmallLabel = null;

    public double time = 0;

    /// <summary>
    /// Both effects are prewarmed in setFrame under the same "SpecialSlideIn" name and differ only
    /// in their SpecialMove arguments. slideInRight drives every visible cut-in. slideInLeft only
    /// receives OnPlayPause when the result judgement begins.
    /// </summary>
    public EffectController<SpecialMove> slideInLeft;
    public EffectController<SpecialMove> slideInRight;

    /// <summary>
    /// True while setStart or setEnd is running. setEnd sets it on its second step and leaves it
    /// true if it returns early because the game was already finished.
    /// </summary>
    public bool isShow = false;
    /// <summary>
    /// Set on setEnd's second step and never cleared in this class, so it marks that the end
    /// sequence has been entered at least once.
    /// </summary>
    public bool isEnd = false;
    /// <summary>
    /// Copied from mResource.Game.isFinished in setFrame and set to true at the end of setEnd.
    /// setEnd reads it before doing any work, so once it is true a later run of setEnd shows
    /// nothing.
    /// </summary>
    public bool isFinished = false;

    /// <summary>
    /// End enumerators, one per side, built in setFrame and advanced once there. Because setEnd
    /// recomputes the winner unless the target is Test, both decide the same outcome from the life
    /// bars; whichever finishes first sets isFinished.
    /// </summary>
    public IEnumerator endMe;
    public IEnumerator endEnemy;

    /// <summary>
    /// Background texture on uvPanel. Its uvRect x is shifted on every qualifying FixedUpdate, and
    /// its color marks which side the cut-in belongs to.
    /// </summary>
    public UITexture UVAnime;

    public string NowID;

    public int NowNum = 0;
    /// <summary>
    /// Side index from Initialize. Zero or less selects MeColor and lets the start and result
    /// sounds play; any larger value selects EnemyColor and keeps both sounds silent. The losing
    /// branch of setEnd swaps the two colours.
    /// </summary>
    public int number = 0;

    /// <summary>
    /// Character whose talk lines, leader name, leader large image and leader number feed the texts
    /// and icon of every cut-in.
    /// </summary>
    public CharaData me;

    /// <summary>
    /// Creates the window.
    /// </summary>
    public static GameSpecialWindow Initialize(int number, CharaData me, Transform transform, GameController controller)
    {
        // A new GameObject is created on each call, and the component is added to it. The new
        // object gets no parent here; only the panel design receives the passed transform, inside
        // setFrame.
        GameObject obj = new GameObject();

        GameSpecialWindow window;
        window = obj.AddComponent<GameSpecialWindow>();

        // All four fields are assigned before setFrame because setFrame reads parent for the
        // panel, controller for the text cache and me.talk for the character lines. number is only
        // read later, by the coroutines.
        window.controller = controller;
        window.parent = transform;
        window.number = number;
        window.me = me;

        window.setFrame();

        return window;
    }

    /// <summary>
    /// Sets the frame.
    /// </summary>
    public virtual void setFrame()
    {
        // Portrait and landscape differ only in which Setting group supplies the panel design,
        // icon and label settings. Both branches fill the same fields, so later code can use them
        // without checking orientation again.
        if (!mResource.Instance.scene.isLandscape)
        {
            panel = mLayout.setPanel(gameObject, Setting.Game.SpecialWindow.Design.clone.set(parent));
            // Only slot 0 receives a texture. It starts with the alternative LargeImage picture
            // and keeps it until changeImage finds the leader's image in the asset table.
            Icon = new UITexture[5];
            Icon[0] = mLayout.setTexture(Setting.Game.SpecialWindow.Icon.clone.set(transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.LargeImage)));
            charaText = new Dictionary<string, UILabel>();
            charaTextSmall = new Dictionary<string, UILabel>();

            // setLabel creates the label from the setting. setLabelWidth then applies the width
            // from the same setting, the same pairing changeText(string, string) repeats after
            // every text change.
            charaTextLabel = mLayout.setLabelWidth(Setting.Game.SpecialWindow.Text, mLayout.setLabel(Setting.Game.SpecialWindow.Text.clone.set(transform)));
            charaTextSmallLabel = mLayout.setLabelWidth(Setting.Game.SpecialWindow.Small, mLayout.setLabel(Setting.Game.SpecialWindow.Small.clone.set(transform)));
        }
        else
        {
            panel = mLayout.setPanel(gameObject, Setting.Game.SpecialWindowLandscape.Design.clone.set(parent));
            Icon = new UITexture[5];
            Icon[0] = mLayout.setTexture(Setting.Game.SpecialWindowLandscape.Icon.clone.set(transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.LargeImage)));
            charaText = new Dictionary<string, UILabel>();
            charaTextSmall = new Dictionary<string, UILabel>();

            charaTextLabel = mLayout.setLabelWidth(Setting.Game.SpecialWindowLandscape.Text, mLayout.setLabel(Setting.Game.SpecialWindow.Text.clone.set(transform)));
            charaTextSmallLabel = mLayout.setLabelWidth(Setting.Game.SpecialWindowLandscape.Small, mLayout.setLabel(Setting.Game.SpecialWindow.Small.clone.set(transform)));
        }

        // Both effects share the "SpecialSlideIn" name, take different SpecialMove arguments, and
        // use the Manual and NeverSleep options. They are prewarmed on this GameObject and played
        // later with cachedGameObject and cachedTransform as targets.
        slideInRight = EffectController<SpecialMove>.Prewarm(gameObject, "SpecialSlideIn", new SpecialMove(100, 300, 600, 100, 150, false), new EffectController.EffectOption[] { EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep });
        slideInLeft = EffectController<SpecialMove>.Prewarm(gameObject, "SpecialSlideIn", new SpecialMove(100, 100, 300, 100, 150, false), new EffectController.EffectOption[] { EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep });

        // The background gets its own panel under this transform so that its depth can be set
        // apart from the main panel.
        uvPanel = mLayout.setPanel("UVAnime", transform);
        // A negative depth places this panel before panels of depth 0 or more in NGUI's draw
        // order, so the scrolling texture draws behind the window content.
        uvPanel.depth = -1;
        if (!mResource.Instance.scene.isLandscape)
        {
            UVAnime = mLayout.setTexture(Setting.Game.SpecialWindow.Background.clone.set(uvPanel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)));
        }
        else
        {
            UVAnime = mLayout.setTexture(Setting.Game.SpecialWindowLandscape.Background.clone.set(uvPanel.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)));
        }
        // uvRect starts from the shared Repeatile UVScaleY rectangle. FixedUpdate then moves only
        // its x and keeps y, width and height.
        UVAnime.uvRect = Setting.Common.Repeatile.UVScaleY;

        // Both flags start false, so a freshly built window reports no cut-in in progress and no
        // end sequence entered.
        isShow = false;
        isEnd = false;

        // isFinished records the game's state when the window is built. A window built after the
        // game has ended skips its whole result display when setEnd is driven.
        if (mResource.Game.isFinished)
        {
            isFinished = true;
        }
        else
        {
            isFinished = false;
        }

        // Each call only creates an enumerator; no part of setEnd's body runs until MoveNext is
        // called.
        endMe = setEnd(mParams.Target.Me);
        endEnemy = setEnd(mParams.Target.Enemy);

        // setEnd begins with a yield, so this first MoveNext stops right there, with no flag
        // change, network send or UI work. The caller's next MoveNext then starts by setting isEnd
        // and isShow.
        endMe.MoveNext();
        endEnemy.MoveNext();

        // Resting pose of the icon: mirrored horizontally, at SkillScale, at the Icon position,
        // with a depth taken from that position's z. setStart returns the icon to this same pose
        // after each cut-in.
        Icon[0].flip = UIBasicSprite.Flip.Horizontally;

        if (!mResource.Instance.scene.isLandscape)
        {
            // The depth is the negated z of the icon position cast to int. For example, a z of
            // -5.0 gives depth 5, and a z of -2.7 gives 2 because the cast truncates.
            Icon[0].cachedTransform.localScale = Setting.Game.SpecialWindow.SkillScale;
            Icon[0].depth = (int)-Setting.Game.SpecialWindow.Icon.position.z;
            Icon[0].cachedTransform.localPosition = Setting.Game.SpecialWindow.Icon.position;
        }
        else
        {
            Icon[0].cachedTransform.localScale = Setting.Game.SpecialWindowLandscape.SkillScale;
            Icon[0].depth = (int)-Setting.Game.SpecialWindowLandscape.Icon.position.z;
            Icon[0].cachedTransform.localPosition = Setting.Game.SpecialWindowLandscape.Icon.position;
        }

        // Each string a later screen may draw is handed to the controller together with the font
        // size and style width of the label that will show it. This list must stay in step with
        // those labels' settings. The landscape and portrait blocks follow the same order and
        // differ only in which Setting groups supply the sizes.
        if (mResource.Instance.scene.isLandscape)
        {
            // The character's own lines, fetched by talk key, at the main Text size. They include
            // the keys setStart and setEnd pass to changeText, plus the two skill lines.
            controller.setTextCache(mParams.GetTalk("Play", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("Fight", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("FullComboPlay", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("FullCombo", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("Clear", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("NotClear", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("Lose", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("ComboSkill", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("FeverSkill", me.talk), Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
            // The two explanation texts use the Small label size instead of the Text size.
            controller.setTextCache(Localization.Get("ComboTimeExplain"), Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth); 
            controller.setTextCache(Localization.Get("FeverTimeExplain"), Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth); 

            // Score Effect Message
            controller.setTextCache(Localization.Get("Fantastic_FullChargeAll"), Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Fantastic_FullCharge"), Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Fantastic_Fever"), Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Fantastic_Crytical"), Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);
            // Character set for the numbers in score effect messages: x, X, the digits and the
            // decimal point.
            controller.setTextCache("xX0123456789.", Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);

            // Skill Effect Message
            controller.setTextCache(Localization.Get("Harmony_Cure"), Setting.Game.SkillEffect.SpecialSkill.Harmony.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Harmony.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Harmony_FullCharge"), Setting.Game.SkillEffect.SpecialSkill.Harmony.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Harmony.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Miss_Condition"), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Update_Condition"), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Ref_Condition"), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("SkillFullCharge"), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
            // The values 1 to 4 of GameData.FantasticEffect become localisation keys through their
            // enum names. For example, i = 2 gives "Fantastic_" followed by the name of the member
            // whose value is 2. Value 0 is left out.
            for (int i = 1; i <= 4; ++i)
            {
                controller.setTextCacheNum(Localization.Get("Fantastic_" + ((GameData.FantasticEffect)i).ToString()), Setting.Game.SkillEffect.CriticalAnimation.Title.fontStyle.size, Setting.Game.SkillEffect.CriticalAnimation.Title.fontStyle.styleWidth);
            }
            // Number sets go through setTextCacheNum. Several identical sets appear with different
            // sizes because each animation's size is handed over as a separate call.
            controller.setTextCacheNum("+-0123456789", Setting.Game.SkillEffect.CriticalAnimation.Label.fontStyle.size, Setting.Game.SkillEffect.CriticalAnimation.Label.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789x", Setting.Game.SkillEffect.CriticalAnimation.X.fontStyle.size, Setting.Game.SkillEffect.CriticalAnimation.X.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.StatusEffect.DamageAnimation.Anime.fontStyle.size, Setting.Game.StatusEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.StatusEffect.DamageAnimation.EnemyFontSize, Setting.Game.StatusEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.ScoreEffect.ComboAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.ComboAnimation.Label.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.ScoreEffect.ComboAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.ComboAnimation.Label.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.ScoreEffect.MissAnimation.Combo.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Combo.fontStyle.styleWidth);
            // Uppercase letter sets at the combo subject size, given as letters rather than whole
            // localised words.
            controller.setTextCacheNum("COMBOFANTASTIC", Setting.Game.ScoreEffect.ComboAnimation.Subject.fontStyle.size, Setting.Game.ScoreEffect.ComboAnimation.Subject.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize, Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.SkillEffect.DamageAnimation.FontSizeCrytical, Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.SkillEffect.DamageAnimation.EnemyFontSizeCrytical, Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            // Letter set for the special skill animation at its own size.
            controller.setTextCacheNum("COMBOFEVERHARMONYU", Setting.Game.SkillEffect.SpecialSkill.Anime.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Anime.fontStyle.styleWidth);

            // HP Gauge
            controller.setTextCacheNum("+-0123456789.", Setting.Game.MyGUILandscape.HP.Point.fontStyle.size, Setting.Game.MyGUILandscape.HP.Point.fontStyle.styleWidth);
            // The free-HP and enemy HP points get their own landscape GUI sizes alongside the
            // player's HP size.
            controller.setTextCacheNum("+-0123456789.", Setting.Game.MyGUILandscape.HPFree.Point.fontStyle.size, Setting.Game.MyGUILandscape.HPFree.Point.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.EnemyGUILandscape.HP.Point.fontStyle.size, Setting.Game.EnemyGUILandscape.HP.Point.fontStyle.styleWidth);
            // Music Info
            controller.setTextCache("-0123456789:/", Setting.Game.MusicInfomationLandscape.Time.fontStyle.size, Setting.Game.MusicInfomationLandscape.Time.fontStyle.styleWidth);

            // Each status effect label is localised and registered at the player's animation size.
            // Outside Practice, PracticeTutorial and Adjust it is registered again at the enemy
            // animation size, the same mode rule the enemy block below uses.
            for (int i = 0; i < mParams.StatusEffectLabel.Length; ++i)
            {
                controller.setTextCache(Localization.Get(mParams.StatusEffectLabel[i]), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
                // The same three-mode check recurs throughout this file and setEnd; a new
                // practice-like mode would need adding to every copy.
                if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
                {
                    controller.setTextCache(Localization.Get(mParams.StatusEffectLabel[i]), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.styleWidth);
                }
            }
            // Player equipment walk. Null slots are skipped. Each piece adds its name and its
            // three Ready lines, and an empty list adds nothing.
            for (int j = 0; j < mResource.Game.me.equipment.Count; ++j)
            {
                if (mResource.Game.me.equipment[j] != null)
                {
                    controller.setTextCache(mResource.Game.me.equipment[j].name, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready1", mResource.Game.me.equipment[j].talk), Setting.Game.Footer.Active.Label.fontStyle.size, Setting.Game.Footer.Active.Label.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready2", mResource.Game.me.equipment[j].talk), Setting.Game.Footer.Active.Label.fontStyle.size, Setting.Game.Footer.Active.Label.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready3", mResource.Game.me.equipment[j].talk), Setting.Game.Footer.Active.Label.fontStyle.size, Setting.Game.Footer.Active.Label.fontStyle.styleWidth);
                    // Null abilities are skipped. Only abilities with isSkill set add their skill
                    // name at the Text size and their description at the Small size.
                    for (int k = 0; k < mResource.Game.me.equipment[j].ability.Count; ++k)
                    {
                        if (mResource.Game.me.equipment[j].ability[k] != null)
                        {
                            if (mResource.Game.me.equipment[j].ability[k].isSkill)
                            {
                                controller.setTextCache(mResource.Game.me.equipment[j].ability[k].skill.skill.text.name, Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
                                controller.setTextCache(mResource.Game.me.equipment[j].ability[k].skill.skill.text.text, Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth);
                            }
                        }
                    }
                }
            }
            // Enemy strings are registered only outside Practice, PracticeTutorial and Adjust. The
            // same condition in setEnd skips the enemy die motions, so these strings are handed
            // over only in modes that have an opposing side.
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            {
                // Score Effect Message
                controller.setTextCache(Localization.Get("Fantastic_FullChargeAll"), Setting.Game.EnemyImageLandscape.Label.fontStyle.size, Setting.Game.EnemyImageLandscape.Label.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Fantastic_FullCharge"), Setting.Game.EnemyImageLandscape.Label.fontStyle.size, Setting.Game.EnemyImageLandscape.Label.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Fantastic_Fever"), Setting.Game.EnemyImageLandscape.Label.fontStyle.size, Setting.Game.EnemyImageLandscape.Label.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Fantastic_Crytical"), Setting.Game.EnemyImageLandscape.Label.fontStyle.size, Setting.Game.EnemyImageLandscape.Label.fontStyle.styleWidth);
                controller.setTextCache("xX0123456789.", Setting.Game.EnemyImageLandscape.Label.fontStyle.size, Setting.Game.EnemyImageLandscape.Label.fontStyle.styleWidth);

                // Skill Effect Message
                controller.setTextCache(Localization.Get("Miss_Condition"), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Update_Condition"), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Ref_Condition"), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("SkillFullCharge"), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
                // The enemy's own lines use the Fukidashi text size rather than the window's Text
                // size.
                controller.setTextCache(mParams.GetTalk("ComboSkill", mResource.Game.enemy.talk), Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.styleWidth);
                controller.setTextCache(mParams.GetTalk("FeverSkill", mResource.Game.enemy.talk), Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.styleWidth);
                controller.setTextCache(mParams.GetTalk("FullCharge", mResource.Game.enemy.talk), Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.styleWidth);
                controller.setTextCache(mParams.GetTalk("Cure", mResource.Game.enemy.talk), Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.styleWidth);

                // Same null-skipping walk as for the player, over the single enemy's equipment,
                // but without Ready lines.
                for (int i = 0; i < mResource.Game.enemy.equipment.Count; ++i)
                {
                    if (mResource.Game.enemy.equipment[i] != null)
                    {
                        controller.setTextCache(mResource.Game.enemy.equipment[i].name, Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth);
                        for (int j = 0; j < mResource.Game.enemy.equipment[i].ability.Count; ++j)
                        {
                            if (mResource.Game.enemy.equipment[i].ability[j] != null)
                            {
                                if (mResource.Game.enemy.equipment[i].ability[j].isSkill)
                                {
                                    controller.setTextCache(mResource.Game.enemy.equipment[i].ability[j].skill.skill.text.name, Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
                                    controller.setTextCache(mResource.Game.enemy.equipment[i].ability[j].skill.skill.text.text, Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth);
                                }
                            }
                        }
                    }
                }

            }

            // Team members: a null or empty mes array skips this block. Each member's leader adds
            // thirteen talk lines at the Fukidashi name size, plus the fantastic messages at the
            // team label size, then the same equipment walk.
            if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
            {
                for (int n = 0; n < mResource.Game.mes.Length; ++n)
                {
                    // Score Effect Message
                    controller.setTextCache(mParams.GetTalk("TFight", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("TWin", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("TDraw", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("TLose", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Miss", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Cure", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Thanks", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Support", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);

                    controller.setTextCache(mParams.GetTalk("ComboSkill", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("FeverSkill", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready1", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready2", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready3", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(Localization.Get("Fantastic_FullChargeAll"), Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);
                    controller.setTextCache(Localization.Get("Fantastic_FullCharge"), Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);
                    controller.setTextCache(Localization.Get("Fantastic_Fever"), Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);
                    controller.setTextCache(Localization.Get("Fantastic_Crytical"), Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);
                    controller.setTextCache("xX0123456789.", Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);

                    // Per-member equipment walk; skill names and descriptions use the landscape
                    // window sizes.
                    for (int i = 0; i < mResource.Game.mes[n].equipment.Count; ++i)
                    {
                        if (mResource.Game.mes[n].equipment[i] != null)
                        {
                            controller.setTextCache(mResource.Game.mes[n].equipment[i].name, Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth);
                            for (int j = 0; j < mResource.Game.mes[n].equipment[i].ability.Count; ++j)
                            {
                                if (mResource.Game.mes[n].equipment[i].ability[j] != null)
                                {
                                    if (mResource.Game.mes[n].equipment[i].ability[j].isSkill)
                                    {
                                        controller.setTextCache(mResource.Game.mes[n].equipment[i].ability[j].skill.skill.text.name, Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
                                        controller.setTextCache(mResource.Game.mes[n].equipment[i].ability[j].skill.skill.text.text, Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Enemy team members add only equipment names and skill texts. Unlike the single enemy
            // block, this one is not gated by game mode, only by enemies being non-null and
            // non-empty.
            if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
            {
                for (int n = 0; n < mResource.Game.enemies.Length; ++n)
                {
                    for (int i = 0; i < mResource.Game.enemies[n].equipment.Count; ++i)
                    {
                        if (mResource.Game.enemies[n].equipment[i] != null)
                        {
                            controller.setTextCache(mResource.Game.enemies[n].equipment[i].name, Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth);
                            for (int j = 0; j < mResource.Game.enemies[n].equipment[i].ability.Count; ++j)
                            {
                                if (mResource.Game.enemies[n].equipment[i].ability[j] != null)
                                {
                                    if (mResource.Game.enemies[n].equipment[i].ability[j].isSkill)
                                    {
                                        controller.setTextCache(mResource.Game.enemies[n].equipment[i].ability[j].skill.skill.text.name, Setting.Game.SpecialWindowLandscape.Text.fontStyle.size, Setting.Game.SpecialWindowLandscape.Text.fontStyle.styleWidth);
                                        controller.setTextCache(mResource.Game.enemies[n].equipment[i].ability[j].skill.skill.text.text, Setting.Game.SpecialWindowLandscape.Small.fontStyle.size, Setting.Game.SpecialWindowLandscape.Small.fontStyle.styleWidth);
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }// LandScape
        else
        {
            // Portrait branch. It follows the same sequence as the landscape branch, with
            // SpecialWindow, MyGUI, EnemyGUI, MusicInfomation and EnemyImage settings in place of
            // their landscape counterparts.
            controller.setTextCache(mParams.GetTalk("Play", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("Fight", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("FullComboPlay", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("FullCombo", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("Clear", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("NotClear", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("Lose", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("ComboSkill", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(mParams.GetTalk("FeverSkill", me.talk), Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("ComboTimeExplain"), Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth); 
            controller.setTextCache(Localization.Get("FeverTimeExplain"), Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth); 

            // Score Effect Message
            controller.setTextCache(Localization.Get("Fantastic_FullChargeAll"), Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Fantastic_FullCharge"), Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Fantastic_Fever"), Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Fantastic_Crytical"), Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);
            controller.setTextCache("xX0123456789.", Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Label.fontStyle.styleWidth);

            // Skill Effect Message
            controller.setTextCache(Localization.Get("Harmony_Cure"), Setting.Game.SkillEffect.SpecialSkill.Harmony.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Harmony.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Harmony_FullCharge"), Setting.Game.SkillEffect.SpecialSkill.Harmony.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Harmony.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Miss_Condition"), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Update_Condition"), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("Ref_Condition"), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCache(Localization.Get("SkillFullCharge"), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
            // Same four FantasticEffect keys as in landscape, at the critical title size.
            for (int i = 1; i <= 4; ++i)
            {
                controller.setTextCacheNum(Localization.Get("Fantastic_" + ((GameData.FantasticEffect)i).ToString()), Setting.Game.SkillEffect.CriticalAnimation.Title.fontStyle.size, Setting.Game.SkillEffect.CriticalAnimation.Title.fontStyle.styleWidth);
            }
            controller.setTextCacheNum("+-0123456789", Setting.Game.SkillEffect.CriticalAnimation.Label.fontStyle.size, Setting.Game.SkillEffect.CriticalAnimation.Label.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789x", Setting.Game.SkillEffect.CriticalAnimation.X.fontStyle.size, Setting.Game.SkillEffect.CriticalAnimation.X.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.StatusEffect.DamageAnimation.Anime.fontStyle.size, Setting.Game.StatusEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.StatusEffect.DamageAnimation.EnemyFontSize, Setting.Game.StatusEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.ScoreEffect.ComboAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.ComboAnimation.Label.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.ScoreEffect.ComboAnimation.Label.fontStyle.size, Setting.Game.ScoreEffect.ComboAnimation.Label.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.ScoreEffect.MissAnimation.Combo.fontStyle.size, Setting.Game.ScoreEffect.MissAnimation.Combo.fontStyle.styleWidth);
            controller.setTextCacheNum("COMBOFANTASTIC", Setting.Game.ScoreEffect.ComboAnimation.Subject.fontStyle.size, Setting.Game.ScoreEffect.ComboAnimation.Subject.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.SkillEffect.DamageAnimation.EnemyFontSize, Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.SkillEffect.DamageAnimation.FontSizeCrytical, Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.SkillEffect.DamageAnimation.EnemyFontSizeCrytical, Setting.Game.SkillEffect.DamageAnimation.Anime.fontStyle.styleWidth);
            controller.setTextCacheNum("COMBOFEVERHARMONYU", Setting.Game.SkillEffect.SpecialSkill.Anime.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Anime.fontStyle.styleWidth);

            // HP Gauge
            controller.setTextCacheNum("+-0123456789.", Setting.Game.MyGUI.HP.Point.fontStyle.size, Setting.Game.MyGUI.HP.Point.fontStyle.styleWidth);
            // Portrait HP sizes come from MyGUI and EnemyGUI instead of the landscape GUI groups.
            controller.setTextCacheNum("+-0123456789.", Setting.Game.MyGUI.HPFree.Point.fontStyle.size, Setting.Game.MyGUI.HPFree.Point.fontStyle.styleWidth);
            controller.setTextCacheNum("+-0123456789.", Setting.Game.EnemyGUI.HP.Point.fontStyle.size, Setting.Game.EnemyGUI.HP.Point.fontStyle.styleWidth);
            controller.setTextCache("-0123456789:/", Setting.Game.MusicInfomation.Time.fontStyle.size, Setting.Game.MusicInfomation.Time.fontStyle.styleWidth);

            // Status labels at player size, and again at enemy size outside the three
            // practice-like modes.
            for (int i = 0; i < mParams.StatusEffectLabel.Length; ++i)
            {
                controller.setTextCache(Localization.Get(mParams.StatusEffectLabel[i]), Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
                if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
                {
                    controller.setTextCache(Localization.Get(mParams.StatusEffectLabel[i]), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.styleWidth);
                }
            }
            // Player equipment walk with the portrait Text and Small sizes for skill texts.
            for (int j = 0; j < mResource.Game.me.equipment.Count; ++j)
            {
                if (mResource.Game.me.equipment[j] != null)
                {
                    controller.setTextCache(mResource.Game.me.equipment[j].name, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready1", mResource.Game.me.equipment[j].talk), Setting.Game.Footer.Active.Label.fontStyle.size, Setting.Game.Footer.Active.Label.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready2", mResource.Game.me.equipment[j].talk), Setting.Game.Footer.Active.Label.fontStyle.size, Setting.Game.Footer.Active.Label.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready3", mResource.Game.me.equipment[j].talk), Setting.Game.Footer.Active.Label.fontStyle.size, Setting.Game.Footer.Active.Label.fontStyle.styleWidth);
                    for (int k = 0; k < mResource.Game.me.equipment[j].ability.Count; ++k)
                    {
                        if (mResource.Game.me.equipment[j].ability[k] != null)
                        {
                            if (mResource.Game.me.equipment[j].ability[k].isSkill)
                            {
                                controller.setTextCache(mResource.Game.me.equipment[j].ability[k].skill.skill.text.name, Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
                                controller.setTextCache(mResource.Game.me.equipment[j].ability[k].skill.skill.text.text, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                            }
                        }
                    }
                }
            }
            // Enemy block, gated by the same three-mode check as the landscape one.
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            {
                // Score Effect Message
                controller.setTextCache(Localization.Get("Fantastic_FullChargeAll"), Setting.Game.EnemyImage.Label.fontStyle.size, Setting.Game.EnemyImage.Label.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Fantastic_FullCharge"), Setting.Game.EnemyImage.Label.fontStyle.size, Setting.Game.EnemyImage.Label.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Fantastic_Fever"), Setting.Game.EnemyImage.Label.fontStyle.size, Setting.Game.EnemyImage.Label.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Fantastic_Crytical"), Setting.Game.EnemyImage.Label.fontStyle.size, Setting.Game.EnemyImage.Label.fontStyle.styleWidth);
                controller.setTextCache("xX0123456789.", Setting.Game.EnemyImage.Label.fontStyle.size, Setting.Game.EnemyImage.Label.fontStyle.styleWidth);

                // Skill Effect Message
                controller.setTextCache(Localization.Get("Miss_Condition"), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Update_Condition"), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("Ref_Condition"), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.styleWidth);
                controller.setTextCache(Localization.Get("SkillFullCharge"), Setting.Game.SkillEffect.TextAnimation.AnimeEnemy.fontStyle.size, Setting.Game.SkillEffect.TextAnimation.Anime.fontStyle.styleWidth);
                controller.setTextCache(mParams.GetTalk("ComboSkill", mResource.Game.enemy.talk), Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.styleWidth);
                controller.setTextCache(mParams.GetTalk("FeverSkill", mResource.Game.enemy.talk), Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.styleWidth);
                controller.setTextCache(mParams.GetTalk("FullCharge", mResource.Game.enemy.talk), Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.styleWidth);
                controller.setTextCache(mParams.GetTalk("Cure", mResource.Game.enemy.talk), Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.size, Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.fontStyle.styleWidth);

                for (int i = 0; i < mResource.Game.enemy.equipment.Count; ++i)
                {
                    if (mResource.Game.enemy.equipment[i] != null)
                    {
                        controller.setTextCache(mResource.Game.enemy.equipment[i].name, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                        for (int j = 0; j < mResource.Game.enemy.equipment[i].ability.Count; ++j)
                        {
                            if (mResource.Game.enemy.equipment[i].ability[j] != null)
                            {
                                if (mResource.Game.enemy.equipment[i].ability[j].isSkill)
                                {
                                    controller.setTextCache(mResource.Game.enemy.equipment[i].ability[j].skill.skill.text.name, Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
                                    controller.setTextCache(mResource.Game.enemy.equipment[i].ability[j].skill.skill.text.text, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                                }
                            }
                        }
                    }
                }

            }

            // Team members, skipped when mes is null or empty, as in landscape.
            if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
            {
                for (int n = 0; n < mResource.Game.mes.Length; ++n)
                {
                    // Score Effect Message
                    controller.setTextCache(mParams.GetTalk("TFight", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("TWin", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("TDraw", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("TLose", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Miss", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Cure", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Thanks", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Support", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);

                    controller.setTextCache(mParams.GetTalk("ComboSkill", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("FeverSkill", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready1", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready2", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(mParams.GetTalk("Ready3", mResource.Game.mes[n].leader.talk), Setting.Game.MyTeam.Fukidashi.Name.fontStyle.size, Setting.Game.MyTeam.Fukidashi.Name.fontStyle.styleWidth);
                    controller.setTextCache(Localization.Get("Fantastic_FullChargeAll"), Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);
                    controller.setTextCache(Localization.Get("Fantastic_FullCharge"), Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);
                    controller.setTextCache(Localization.Get("Fantastic_Fever"), Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);
                    controller.setTextCache(Localization.Get("Fantastic_Crytical"), Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);
                    controller.setTextCache("xX0123456789.", Setting.Game.MyTeam.Label.fontStyle.size, Setting.Game.MyTeam.Label.fontStyle.styleWidth);

                    for (int i = 0; i < mResource.Game.mes[n].equipment.Count; ++i)
                    {
                        if (mResource.Game.mes[n].equipment[i] != null)
                        {
                            controller.setTextCache(mResource.Game.mes[n].equipment[i].name, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                            for (int j = 0; j < mResource.Game.mes[n].equipment[i].ability.Count; ++j)
                            {
                                if (mResource.Game.mes[n].equipment[i].ability[j] != null)
                                {
                                    if (mResource.Game.mes[n].equipment[i].ability[j].isSkill)
                                    {
                                        controller.setTextCache(mResource.Game.mes[n].equipment[i].ability[j].skill.skill.text.name, Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
                                        controller.setTextCache(mResource.Game.mes[n].equipment[i].ability[j].skill.skill.text.text, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Enemy team equipment and skill texts, with no mode check.
            if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
            {
                for (int n = 0; n < mResource.Game.enemies.Length; ++n)
                {
                    for (int i = 0; i < mResource.Game.enemies[n].equipment.Count; ++i)
                    {
                        if (mResource.Game.enemies[n].equipment[i] != null)
                        {
                            controller.setTextCache(mResource.Game.enemies[n].equipment[i].name, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                            for (int j = 0; j < mResource.Game.enemies[n].equipment[i].ability.Count; ++j)
                            {
                                if (mResource.Game.enemies[n].equipment[i].ability[j] != null)
                                {
                                    if (mResource.Game.enemies[n].equipment[i].ability[j].isSkill)
                                    {
                                        controller.setTextCache(mResource.Game.enemies[n].equipment[i].ability[j].skill.skill.text.name, Setting.Game.SpecialWindow.Text.fontStyle.size, Setting.Game.SpecialWindow.Text.fontStyle.styleWidth);
                                        controller.setTextCache(mResource.Game.enemies[n].equipment[i].ability[j].skill.skill.text.text, Setting.Game.SpecialWindow.Small.fontStyle.size, Setting.Game.SpecialWindow.Small.fontStyle.styleWidth);
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }// Portrate

        // Puts both labels into the resting right-pivot pose before any cut-in runs.
        changeText(true);

        // Start Non-Active
        SetActive(false);
    }

    /// <summary>
    /// Start frame.
    /// </summary>
    public IEnumerator setStart(mParams.Target me)
    {
        // The parameter me is only a target value, used to silence the start sound for Test. The
        // character field is this.me, which is why every character lookup below goes through this.
        isShow = true;

        // The icon is unmirrored for the shown pose; setFrame and the end of this method leave it
        // flipped horizontally.
        Icon[this.me.leader.number].flip = UIBasicSprite.Flip.Nothing;

        // The window's own scale is zeroed before any content changes. In this class only the
        // slide-in effect, which receives cachedTransform, touches this transform afterwards.
        cachedTransform.localScale = Vector3.zero;
        // Each yield moves the next step of the setup to a separate frame of whatever steps this
        // enumerator.
        yield return null;

        // Side colour: number 0 or less gives MeColor. For example, number 1 gives EnemyColor.
        if (number <= 0)
        {
            UVAnime.color = Setting.GameCommon.MeColor;
        }
        else
        {
            UVAnime.color = Setting.GameCommon.EnemyColor;
        }
        // Full scale and the window's display depth replace the resting SkillScale and the depth
        // derived from the icon position's z.
        Icon[this.me.leader.number].cachedTransform.localScale = Vector3.one;
        Icon[this.me.leader.number].depth = Setting.Game.SpecialWindow.Depth;
        // Switches both labels to the shown pose: left pivot, TextRightPos positions and the
        // AngleStart rotation.
        changeText(false);
        yield return null;

        // Practice, PracticeTutorial and Adjust show the Play line, and every other mode shows
        // Fight. The leader's name goes into the small label.
        if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
        {
            changeText(mParams.GetTalk("Play", this.me.talk), this.me.leader.name);
        }
        else
        {
            changeText(mParams.GetTalk("Fight", this.me.talk), this.me.leader.name);
        }
        yield return null;

        // changeImage keeps the current texture when the leader's largeImage key is not present in
        // the asset table.
        changeImage(this.me.leader.largeImage);
        yield return null;

        // The icon moves to IconRightPos for the shown pose and returns to the Icon position after
        // the slide.
        if (!mResource.Instance.scene.isLandscape)
        {
            Icon[this.me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindow.IconRightPos;
        }
        else
        {
            Icon[this.me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindowLandscape.IconRightPos;
        }
        yield return null;

        // The start sound plays only for the first side (number 0 or less), not for a Test run,
        // and not again while it is already playing.
        if (me != mParams.Target.Test && number <= 0 && !controller.audio.Start.isPlaying)
        {
            controller.audio.Start.Play();
        }
        yield return null;

        // The window is active only for the slide. Play always uses the portrait SpecialWindow
        // AnimationTime, whatever the orientation, and the effect's plain clone settings.
        SetActive(true);
        slideInRight.Play(cachedGameObject, cachedTransform, (long)Setting.Game.SpecialWindow.AnimationTime, slideInRight.clone, new EffectController.EffectOption[] { });

        // Waits one frame at a time until the effect stops reporting a next step.
        while (slideInRight.next)
        {
            yield return null;
        }

        // Hidden again, then the icon and labels are put back into the resting pose from setFrame,
        // so the next cut-in starts from the same state.
        SetActive(false);

        Icon[this.me.leader.number].flip = UIBasicSprite.Flip.Horizontally;

        if (!mResource.Instance.scene.isLandscape)
        {
            Icon[this.me.leader.number].cachedTransform.localScale = Setting.Game.SpecialWindow.SkillScale;
            Icon[this.me.leader.number].depth = (int)-Setting.Game.SpecialWindow.Icon.position.z;
            Icon[this.me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindow.Icon.position;
        }
        else
        {
            Icon[this.me.leader.number].cachedTransform.localScale = Setting.Game.SpecialWindowLandscape.SkillScale;
            Icon[this.me.leader.number].depth = (int)-Setting.Game.SpecialWindowLandscape.Icon.position.z;
            Icon[this.me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindowLandscape.Icon.position;
        }

        // Labels return to the right-pivot resting pose.
        changeText(true);

        // isShow drops back to false only here, after the window has been hidden and reset.
        isShow = false;
    }

    /// <summary>
    /// End frame.
    /// </summary>
    public IEnumerator setEnd(mParams.Target winner)
    {
        // setFrame spends this first step on its priming MoveNext, so the flags change only once
        // the caller actually drives the end sequence.
        yield return null;
        // isEnd is never reset in this class, and isShow stays true until the last lines of this
        // method, or stays true for good if the early exit below is taken.
        isEnd = true;
        isShow = true;

        // A window built after the game finished, or one whose setEnd already ran to completion,
        // stops here with nothing shown and isShow left true.
        if (isFinished)
        {
            yield break;
        }

        // Four empty frames pass before the result is sent, and four more pass afterwards before
        // the pause check.
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        ///Send result to other network device, only in non-automatic play 
        if (mResource.Game.isAutomatic == 0 && mResource.Game.network.isCalc(mResource.Game.me.ID))
        {
            // Sent only when isAutomatic is 0 and the network's isCalc accepts the player's ID.
            // The other arguments are fixed values.
            mResource.NetworkController.SendResult(mResource.Game.me.networkNum, 0, -1, mParams.Target.Me);
        }

        yield return null;
        yield return null;
        yield return null;
        yield return null;

        // Pause Now
        if (controller.pause != null && controller.pause.gameObject.activeSelf)
        {
            // Close is requested once. The loop then waits frame by frame until the pause object
            // is actually inactive, so the result cut-in never runs while the pause window is
            // still open.
            controller.pause.Close();

            while (controller.pause.gameObject.activeSelf)
            {
                yield return null;
            }
        }
        // Called once for each result that gets past the pause check.
        slideInLeft.OnPlayPause();

        // Final Judgement
        if (winner == mParams.Target.Test)
        {
            // The passed winner survives only when it is Test. Every other value is recomputed
            // from the life bars below, so the argument given for endMe or endEnemy does not
            // decide the outcome.
            winner = mParams.Target.Test;
        }
        else if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
        {
            // Practice-like modes compare the player's life bar with FreePlayClear, and reaching
            // the threshold exactly counts as a clear. With a threshold of 70, a bar of 70 gives
            // Me and a bar of 69 gives Enemy.
            if (mResource.Game.me.getLifeBar() >= Setting.Game.FreePlayClear)
            {
                winner = mParams.Target.Me;
            }
            else
            {
                winner = mParams.Target.Enemy;
            }
        }
        else if (mResource.Game.me.getLifeBar() > mResource.Game.enemy.getLifeBar())
        {
            // Other modes need a strictly higher bar than the enemy's. A tie, such as 50 against
            // 50, goes to Enemy.
            winner = mParams.Target.Me;
        }
        else
        {
            winner = mParams.Target.Enemy;
        }


        // Test branch: repeats setStart's show sequence with clone.set(true) and no sound.
        // Afterwards it resets only the labels, not the icon's flip, scale, depth or position.
        if (winner == mParams.Target.Test)// TEST Start
        {
            Icon[me.leader.number].flip = UIBasicSprite.Flip.Nothing;

            // Same zeroed scale and one-frame steps as in setStart.
            cachedTransform.localScale = Vector3.zero;
            yield return null;

            Icon[me.leader.number].cachedTransform.localScale = Vector3.one;

            if (number <= 0)
            {
                UVAnime.color = Setting.GameCommon.MeColor;
            }
            else
            {
                UVAnime.color = Setting.GameCommon.EnemyColor;
            }
            Icon[me.leader.number].depth = Setting.Game.SpecialWindow.Depth;
            changeText(false);

            yield return null;

            if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
            {
                changeText(mParams.GetTalk("Play", me.talk), me.leader.name);
            }
            else
            {
                changeText(mParams.GetTalk("Fight", me.talk), me.leader.name);
            }
            yield return null;

            changeImage(me.leader.largeImage);
            yield return null;

            if (!mResource.Instance.scene.isLandscape)
            {
                Icon[me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindow.IconRightPos;
            }
            else
            {
                Icon[me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindowLandscape.IconRightPos;
            }
            yield return null;

            SetActive(true);
            // Result slides pass clone.set(true) to the effect, unlike setStart's plain clone.
            slideInRight.Play(cachedGameObject, cachedTransform, (long)Setting.Game.SpecialWindow.AnimationTime, slideInRight.clone.set(true), new EffectController.EffectOption[] { });

            while (slideInRight.next)
            {
                yield return null;
            }

            // Labels go back to the resting pose before the window is hidden.
            changeText(true);
            SetActive(false);

        }// TEST End
        else if (winner == mParams.Target.Me)
        {
            // Win branch: setStart's show sequence plus team reactions, a result line chosen by
            // misses, the Last sound and, outside the practice-like modes, the enemy die motions
            // after the slide.
            Icon[me.leader.number].flip = UIBasicSprite.Flip.Nothing;
            cachedTransform.localScale = Vector3.zero;
            yield return null;

            if (number <= 0)
            {
                UVAnime.color = Setting.GameCommon.MeColor;
            }
            else
            {
                UVAnime.color = Setting.GameCommon.EnemyColor;
            }
            Icon[me.leader.number].cachedTransform.localScale = Vector3.one;
            Icon[me.leader.number].depth = Setting.Game.SpecialWindow.Depth;
            changeText(false);

            // controller.myTeam is indexed by position in mes, so it needs at least as many
            // entries as mes has.
            if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
            {
                for (int i = 0; i < mResource.Game.mes.Length; ++i)
                {
                    controller.myTeam[i].WinActive();
                }
            }
            yield return null;

            // numMiss below 1 selects the full-combo line. With 0 misses a versus game shows
            // FullCombo and a practice-like game shows FullComboPlay; with 1 miss they show Win
            // and Clear.
            if (mResource.Game.battle.numMiss < 1)
            {
                if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                {
                    changeText(mParams.GetTalk("FullComboPlay", me.talk), me.leader.name);
                }
                else
                {
                    changeText(mParams.GetTalk("FullCombo", me.talk), me.leader.name);
                }
            }
            else
            {
                if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                {
                    changeText(mParams.GetTalk("Clear", me.talk), me.leader.name);
                }
                else
                {
                    changeText(mParams.GetTalk("Win", me.talk), me.leader.name);
                }
            }
            yield return null;

            // The leader image is set after the text, one frame later, and missing keys keep the
            // previous texture.
            changeImage(me.leader.largeImage);
            yield return null;

            if (!mResource.Instance.scene.isLandscape)
            {
                Icon[me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindow.IconRightPos;
            }
            else
            {
                Icon[me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindowLandscape.IconRightPos;
            }
            yield return null;

            // The Last sound plays only for number 0 or less, and not while it is already playing.
            if (number <= 0 && !controller.audio.Last.isPlaying)
            {
                controller.audio.Last.Play();
            }
            yield return null;

            SetActive(true);
            // The window stays active for the slide only, and the coroutine waits below until the
            // effect ends.
            slideInRight.Play(cachedGameObject, cachedTransform, (long)Setting.Game.SpecialWindow.AnimationTime, slideInRight.clone.set(true), new EffectController.EffectOption[] { });

            while (slideInRight.next)
            {
                yield return null;
            }

            SetActive(false);

            // In modes that have an opposing side, the enemy's para object is hidden and the enemy
            // image's die motion is handed to mResource.Thread.gameTask.
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            {
                controller.statusEffect.paraObjEnemy.SetActive(false);

                mResource.Thread.gameTask = controller.enemyImage.motionEffect.Die(controller.enemyImage.charaImage, true);
                yield return null;

                // Each enemy team member's Die motion is assigned to gameTask in turn, one frame
                // apart, so each assignment replaces the previous value after a single frame.
                // controller.enemyTeam must have an entry for every element of enemies.
                if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                {
                    for (int i = 0; i < mResource.Game.enemies.Length; ++i)
                    {
                        mResource.Thread.gameTask = controller.enemyTeam[i].motionEffect.Die(controller.enemyTeam[i].charaImage, false);
                        yield return null;
                    }
                }
            }
        }
        else
        {
            // Lose branch: follows the same sequence as the win branch, but the colours are
            // swapped, so the first side (number 0 or less) shows EnemyColor here and a later side
            // shows MeColor.
            Icon[me.leader.number].flip = UIBasicSprite.Flip.Nothing;

            cachedTransform.localScale = Vector3.zero;
            yield return null;

            if (number <= 0)
            {
                UVAnime.color = Setting.GameCommon.EnemyColor;
            }
            else
            {
                UVAnime.color = Setting.GameCommon.MeColor;
            }

            Icon[me.leader.number].cachedTransform.localScale = Vector3.one;
            Icon[me.leader.number].depth = Setting.Game.SpecialWindow.Depth;
            changeText(false);

            // Each team slot gets LoseActive, indexed by position in mes as in the win branch.
            if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
            {
                for (int i = 0; i < mResource.Game.mes.Length; ++i)
                {
                    controller.myTeam[i].LoseActive();
                }
            }
            yield return null;

            // NotClear for the practice-like modes, Lose for every other mode.
            if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
            {
                changeText(mParams.GetTalk("NotClear", me.talk), me.leader.name);
            }
            else
            {
                changeText(mParams.GetTalk("Lose", me.talk), me.leader.name);
            }
            yield return null;

            changeImage(me.leader.largeImage);
            yield return null;

            if (!mResource.Instance.scene.isLandscape)
            {
                Icon[me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindow.IconRightPos;
            }
            else
            {
                Icon[me.leader.number].cachedTransform.localPosition = Setting.Game.SpecialWindowLandscape.IconRightPos;
            }
            yield return null;

            // Same sound rule as the win branch.
            if (number <= 0 && !controller.audio.Last.isPlaying)
            {
                controller.audio.Last.Play();
            }
            yield return null;

            SetActive(true);
            slideInRight.Play(cachedGameObject, cachedTransform, (long)Setting.Game.SpecialWindow.AnimationTime, slideInRight.clone.set(true), new EffectController.EffectOption[] { });

            while (slideInRight.next)
            {
                yield return null;
            }

            // One extra frame passes after hiding, before the die motion and the backdrop
            // animation start.
            SetActive(false);
            yield return null;

            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            {
                // The player's die motion runs only in modes that have an opposing side.
                mResource.Thread.gameTask = controller.myImage.Die();
            }
            yield return null;

            // The backdrop animation is skipped when no background is loaded. Otherwise
            // blackBackLast moves it from BackEnemy to BackEndEnemy with no easing, over the
            // SpecialWindow AnimationTime.
            if (mResource.Instance.Background.background != null)
            {
                controller.threeD.blackBackLast.Play((long)Setting.Game.SpecialWindow.AnimationTime, controller.threeD.blackBackLast.clone.set(mResource.Instance.Background.background, Setting.Game.ThreeD.BackEnemy, Setting.Game.ThreeD.BackEndEnemy, mTransform.EASETYPE.NONE), new EffectController.EffectOption[] { });
            }
        }


        // Reached by every branch except the early exit. isFinished makes any later run of setEnd
        // stop at that exit, and isShow is cleared only now.
        isFinished = true;
        isShow = false;
    }

    /// <summary>
    /// Changes the text.
    /// </summary>
    public void changeText(string text, string smallText)
    {
        // Both labels receive their new text first. setLabelWidth then runs with the current
        // orientation's Text and Small settings, the same setting-to-label pairing setFrame used
        // when building them.
        charaTextLabel.text = text;
        charaTextSmallLabel.text = smallText;

        if (!mResource.Instance.scene.isLandscape)
        {
            mLayout.setLabelWidth(Setting.Game.SpecialWindow.Text, charaTextLabel);
            mLayout.setLabelWidth(Setting.Game.SpecialWindow.Small, charaTextSmallLabel);
        }
        else
        {
            mLayout.setLabelWidth(Setting.Game.SpecialWindowLandscape.Text, charaTextLabel);
            mLayout.setLabelWidth(Setting.Game.SpecialWindowLandscape.Small, charaTextSmallLabel);
        }
    }

    /// <summary>
    /// Changes the text and transform.
    /// </summary>
    public void changeText(bool isRight)
    {
        // true restores the resting layout used between cut-ins: right pivot, the settings' Text
        // and Small positions, and Angle. false gives the shown layout: left pivot, TextRightPos
        // and TextSmallRightPos, and AngleStart. Both labels always move together.
        if (isRight)
        {
            if (!mResource.Instance.scene.isLandscape)
            {
                charaTextLabel.pivot = UIWidget.Pivot.Right;
                charaTextLabel.transform.localPosition = Setting.Game.SpecialWindow.Text.position;
                charaTextLabel.transform.localEulerAngles = Setting.Game.SpecialWindow.Angle;

                charaTextSmallLabel.pivot = UIWidget.Pivot.Right;
                charaTextSmallLabel.transform.localPosition = Setting.Game.SpecialWindow.Small.position;
                charaTextSmallLabel.transform.localEulerAngles = Setting.Game.SpecialWindow.Angle;
            }
            else
            {
                charaTextLabel.pivot = UIWidget.Pivot.Right;
                charaTextLabel.transform.localPosition = Setting.Game.SpecialWindowLandscape.Text.position;
                charaTextLabel.transform.localEulerAngles = Setting.Game.SpecialWindowLandscape.Angle;

                charaTextSmallLabel.pivot = UIWidget.Pivot.Right;
                charaTextSmallLabel.transform.localPosition = Setting.Game.SpecialWindowLandscape.Small.position;
                charaTextSmallLabel.transform.localEulerAngles = Setting.Game.SpecialWindowLandscape.Angle;
            }
        }
        else
        {
            // The shown pose is applied by setStart and by each branch of setEnd before the new
            // text is set.
            if (!mResource.Instance.scene.isLandscape)
            {
                charaTextLabel.pivot = UIWidget.Pivot.Left;
                charaTextLabel.transform.localPosition = Setting.Game.SpecialWindow.TextRightPos;
                charaTextLabel.transform.localEulerAngles = Setting.Game.SpecialWindow.AngleStart;

                charaTextSmallLabel.pivot = UIWidget.Pivot.Left;
                charaTextSmallLabel.transform.localPosition = Setting.Game.SpecialWindow.TextSmallRightPos;
                charaTextSmallLabel.transform.localEulerAngles = Setting.Game.SpecialWindow.AngleStart;
            }
            else
            {
                charaTextLabel.pivot = UIWidget.Pivot.Left;
                charaTextLabel.transform.localPosition = Setting.Game.SpecialWindowLandscape.TextRightPos;
                charaTextLabel.transform.localEulerAngles = Setting.Game.SpecialWindowLandscape.AngleStart;

                charaTextSmallLabel.pivot = UIWidget.Pivot.Left;
                charaTextSmallLabel.transform.localPosition = Setting.Game.SpecialWindowLandscape.TextSmallRightPos;
                charaTextSmallLabel.transform.localEulerAngles = Setting.Game.SpecialWindowLandscape.AngleStart;
            }

        }
    }

    /// <summary>
    /// Changes the image.
    /// </summary>
    public void changeImage(string image)
    {
        // A key missing from mResource.Asset.images leaves the current texture in place, such as
        // the LargeImage picture set in setFrame. An image that has not been loaded yet is
        // therefore never shown later by this call.
        if (!mResource.Asset.images.ContainsKey(image))
        {
            return;
        }
        // checkHeavy is tested on Icon[0] before its texture is replaced, and enableHeavy is
        // called only when that test returns false.
        if (!mUtil.checkHeavy(Icon[0]))
        {
            mUtil.enableHeavy(Icon[0]);
        }
        // Always writes slot 0 of Icon, whatever leader number the caller indexes with elsewhere.
        Icon[0].mainTexture = mResource.Asset.images[image];
    }

    /// <summary>
    /// Runs the start animation as a test.
    /// </summary>
    public IEnumerator TextTest()
    {
        // Waits one step, then assigns a Test-target start sequence to mResource.Thread.main. The
        // Test target keeps the start sound silent.
        yield return null;

        mResource.Thread.main = setStart(mParams.Target.Test);
    }

    /// <summary>
    /// Unity calls FixedUpdate only while the GameObject is active. In this class the window is
    /// active only during a slide, so the background scrolls only while a cut-in is visible.
    /// </summary>
    void FixedUpdate()
    {
        // Nothing moves when there is no background texture, animation is off in the mode
        // settings, mTaskManager reports animation disabled, or the measured frame rate is below
        // WaitFrameRate.
        if (UVAnime == null)
        {
            return;
        }

        if (!mResource.Mode.setting.Animation)
        {
            return;
        }

        if (!mTaskManager.isAnimeEnable())
        {
            return;
        }

        // With a WaitFrameRate of 30, a measured FPS of 25 skips this step, and an FPS of 30 or
        // more lets it run.
        if (mResource.Instance.WaitFrameRate > mUtil.getFPS())
        {
            return;
        }

        // The shared counter is raised once for each step that goes on to move the texture, and
        // not for skipped steps.
        mTaskManager.avoidDupFlag++;

        // Only x changes. For example, x 0.20 with a UVMoveX of 0.05 gives 0.25 on this step,
        // while y, width and height stay as they were.
        UVAnime.uvRect = new Rect(UVAnime.uvRect.x + Setting.Common.Repeatile.UVMoveX, UVAnime.uvRect.y, UVAnime.uvRect.width, UVAnime.uvRect.height);
    }

    /// <summary>
    /// Toggles the whole GameObject, which also starts or stops FixedUpdate's scrolling. setStart
    /// and setEnd call this on either side of each slide, and setFrame calls it last to start the
    /// window inactive.
    /// </summary>
    public void SetActive(bool flag)
    {
        cachedGameObject.SetActive(flag);
    }
}
