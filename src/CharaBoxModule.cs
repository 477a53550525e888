/*
 * Builds and runs one character row in a list or in a post-battle result view, as a Unity
 * component created through the static Initialize overloads. Initialize stores its arguments in
 * fields and then calls setFrame, which picks one of two layouts from mode: an experience view for
 * Game, or a tappable list row for the other modes, with the sprites taken from a pooled box
 * object when isUsePool is set. Taps go through clickDown and clickExec to send, which passes
 * data.ID to target by SendMessage. In Game mode, setShow adds the gained experience and animates
 * it, calling setLevel once for each level gained, which updates the level labels and plays the
 * level-up popup.
 */
using System.Collections;
using UnityEngine;

public class CharaBoxModule : ItemModule
{
    // Data
    public enum Mode
    {
        /// <summary>
        /// Game builds the experience layout in setFrame; the other three values build the list
        /// row, and ScoutCharactor differs from Charactor and PresentUser only in the icon type it
        /// requests.
        /// </summary>
        Charactor,
        PresentUser,
        Game,
        ScoutCharactor,
    }
    /// <summary>
    /// Read by setFrame to choose the layout and by setShow, which does nothing unless this is
    /// Game.
    /// </summary>
    public Mode mode;
    /// <summary>
    /// When true, setFrame takes sprites from a dequeued pool object and OnDestroy hands that
    /// object back through BoxPoolEnd.
    /// </summary>
    public bool isUsePool;
    /// <summary>
    /// Set by setFrame only when isUsePool is true; in the list layout its dummy, frame, fore,
    /// click, label, line and effect slots receive the sprites.
    /// </summary>
    protected BoxPoolStructure pool;
    protected bool isLoaded = true;
    /// <summary>
    /// Source of the ID sent to target, the name, the experience values and the equipment lookup;
    /// almost every method reads it without a null check, so it has to be given before setFrame
    /// runs.
    /// </summary>
    protected EquipmentData data;
    protected Color color;
    protected UISprite expBar;
    public UILabel expLabel;
    protected UILabel lvTitle;
    protected UILabel levelLabel;
    /// <summary>
    /// Created hidden in the Game layout, showing the starting level; setLevel makes it and
    /// prevLevelNext visible once a level is gained.
    /// </summary>
    protected UILabel prevLevelLabel;
    protected UISprite prevLevelNext;
    /// <summary>
    /// Counts expLabel up from 0 to the gained amount in setShowProcess; created only for Game
    /// boxes whose data is set and not support.
    /// </summary>
    public EffectController<Count> countExp;
    /// <summary>
    /// Animates the x scale of expBar across each level segment in setExpProcess; created under the
    /// same conditions as countExp.
    /// </summary>
    public EffectController<Scale> MoveExpBar;
    /// <summary>
    /// Created in the Game layout with the stat points for the current level, then played by
    /// setLevel with the points for each new level.
    /// </summary>
    protected LevelUpPopupBoxModule popup;
    /// <summary>
    /// Assigned only in the list layout, so setRare has no effect on Game boxes.
    /// </summary>
    protected CharactorIcon icon;
    /// <summary>
    /// Turned into the object name as 9999 minus num, so a larger num gives a smaller number in the
    /// name.
    /// </summary>
    protected int num;
    /// <summary>
    /// Assigned only in the list layout; clickDown and clickUp return early while it is null, and
    /// setDisable and setHighlight recolor it.
    /// </summary>
    protected UISprite clickFrame;

    public override void send()
    {
        // A disabled component ignores taps, and a box built without a target or function name has
        // no receiver to notify.
        if (!enabled) return;
        if (target == null || functionName == null) return;
        // Unity's SendMessage defaults to requiring a receiver, so the target must have a method
        // with this name that takes the ID.
        target.SendMessage(functionName, data.ID);
        base.send();
    }

    public override void sendLong()
    {
        if (!enabled) return;
        if (target == null || functionName == null) return;
        // The long-press call goes to the function name with "_long" appended; DontRequireReceiver
        // means a target without that method gets no error.
        target.SendMessage(functionName + "_long", data.ID,SendMessageOptions.DontRequireReceiver);
    }

    public override void clickDown()
    {
        if (!enabled) return;
        // clickFrame and the touchFG effect are created together in the list layout of setFrame,
        // so this guard also keeps Game boxes from using a touch effect they lack.
        if (clickFrame == null) return;
        // Plays the touch highlight for 1000 with the Disable option; touchFGSprite starts at
        // alpha 0, so this is what makes it visible.
        touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
    }

    public override void clickUp()
    {
        if (!enabled) return;
        // Nothing is done on release beyond these guards.
        if (clickFrame == null) return;
    }

    public override void clickExec()
    {
        // A completed tap sends data.ID to target; send checks enabled, target and functionName
        // itself.
        send();
    }

    // Function
    public static CharaBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, EquipmentData data, Color color, Transform transform, Vector3 position, bool isUsePool)
    {
        // The component needs a host object, so each call creates a new GameObject and adds the
        // script to it.
        var module = new GameObject();
        // Unity runs Awake during AddComponent, before any of the fields below are filled in.
        var script = module.AddComponent<CharaBoxModule>();
        script.num = num;
        script.mode = mode;
        script.target = target;
        script.functionName = functionID;
        script.isUsePool = isUsePool;
        script.data = data;
        script.parent = transform;
        script.color = color;
        script.position = position;
        // setFrame reads every field assigned above, so it has to be the last step; calling it
        // earlier would lay out the box with default values.
        script.setFrame();
        return script;
    }

    public static CharaBoxModule Initialize(int num,GameObject target, string functionID, Mode mode, EquipmentData data, Color color, Transform transform, Vector3 position)
    {
        // Pooling defaults to the opposite of mResource.Mode.inGame: pooled boxes outside the
        // game, unpooled ones in it.
        return Initialize(num, target, functionID, mode, data, color, transform, position, !mResource.Mode.inGame);
    }

    public static CharaBoxModule Initialize(int num,Mode mode, EquipmentData data, Color color, Transform transform, Vector3 position)
    {
        // Passing a null target and function name yields a display-only box: send and sendLong
        // return early, and the list layout disables its collider instead of adding one.
        return Initialize(num, null, null, mode, data, color, transform, position);
    }

    protected override void setFrame()
    {
        // Both halves build the same two layouts; the pooled half draws the list sprites into pool
        // slots under pool.root, while the other half creates fresh sprites under this transform.
        if (isUsePool)
        {
            // Dequeued before the mode check, so a pooled Game box also holds a pool object, which
            // OnDestroy returns even though this layout draws nothing into it.
            pool = BoxObjectDequeue();
            if (mode == Mode.Game)
            {
                // Example: num 3 names the object "9996"; the list layout below would add "_" and
                // the data ID.
                mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.set("" + (9999 - num)).set(position).set(parent));
                // An unset data still gets an Empty icon, but the rest of the experience view is
                // skipped, leaving expBar, levelLabel and popup null.
                if (!data.isSet()) CharactorIcon.Initialize(CharactorIcon.Type.Empty, data, new Vector3(-335, 0), transform);
                else CharactorIcon.Initialize(CharactorIcon.Type.Game, data, new Vector3(-335, 0), transform);
                if (data.isSet())
                {
                    // Support characters get a "not support" label in place of the bar, so expBar
                    // and the experience effects are never created for them.
                    if (!data.isSupport)
                    {
                        mLayout.setSprite(Setting.InfomationBox.Chara.Exp.GageBG.clone.set(transform).set(UIBasicSprite.Type.Tiled));
                        expBar = mLayout.setSprite(Setting.InfomationBox.Chara.Exp.GageFG.clone.set(transform).set(UIBasicSprite.Type.Tiled));
                        // Starts the bar at the rate Exp2NeedRate gives for the current
                        // experience; setExpProcess later animates this same x scale.
                        expBar.transform.localScale = new Vector3(mParams.Exp2NeedRate(data.exp), 1, 1);
                        // Starts at 0 because countExp counts this label up from 0 to the gained
                        // amount.
                        expLabel = mLayout.setLabel(Setting.InfomationBox.Chara.Exp.Label.clone.set("" + 0).set(transform));
                        mLayout.setLabel(Setting.InfomationBox.Chara.Exp.Subject.clone.set(Localization.Get("EarnExp")).set(transform));
                    }
                    else
                    {
                        mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start,Setting.ColorSet.Blue.f.End, mLayout.setLabelWidth(Setting.InfomationBox.Chara.Exp.NotSupport, mLayout.setLabel(Setting.InfomationBox.Chara.Exp.NotSupport.clone.set(Localization.Get("NotSupportExp")).set(transform))));
                    }
                    mLayout.setLabel(Setting.InfomationBox.Chara.Name.clone.set(data.name).set(transform));
                    lvTitle = mLayout.setLabel(Setting.InfomationBox.Chara.Exp.Lv.clone.set("Lv").set(transform));
                    levelLabel = mLayout.setLabel(Setting.InfomationBox.Chara.Exp.LevelLabel.clone.set("" + mParams.Exp2Level(data.exp)).set(transform));
                    // Both the previous-level label and its arrow are created inactive; setLevel
                    // turns them on when a level is gained.
                    prevLevelLabel = mLayout.setLabel(Setting.InfomationBox.Chara.Exp.PrevLevelLabel.clone.set("" + mParams.Exp2Level(data.exp)).set(transform).set(false));
                    prevLevelNext = mLayout.setSprite(Setting.InfomationBox.Chara.Exp.LevelNext.clone.set(transform).set(false));
                    mLayout.setLabel(Setting.InfomationBox.Chara.Exp.MaxLevelLabel.clone.set("/" + data.maxLevel).set(transform));
                    if (!data.isSupport)
                    {
                        // Manual option and names built from data.URI; setExpProcess and
                        // setShowProcess drive these with chk and c each frame.
                        MoveExpBar = EffectController<Scale>.Prewarm(gameObject, "MoveExpBar" + data.URI, new Scale(), EffectController.EffectOption.Manual);
                        countExp = EffectController<Count>.Prewarm(gameObject, "CountExpWindow" + data.URI, new Count(), EffectController.EffectOption.Manual);
                    }
                    // The popup is built with the perf and atk points that getPoint gives for the
                    // current level, read from the equipment table entry for data.ID, which must
                    // exist.
                    popup = LevelUpPopupBoxModule.Initialize(LevelUpPopupBoxModule.Mode.Chara, mParams.getPoint(mParams.Exp2Level(data.exp), data.maxLevel, Setting.Equipment.Data[data.ID].equipment.perf, Setting.Equipment.Data[data.ID].equipment.perfMax), mParams.getPoint(mParams.Exp2Level(data.exp), data.maxLevel, Setting.Equipment.Data[data.ID].equipment.atk, Setting.Equipment.Data[data.ID].equipment.atkMax), transform, new Vector3(85, -32, 0), 650);
                }
            }
            else
            {
                // Example: num 3 with data ID 42 names the object "9996_42".
                mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.set("" + (9999 - num) + "_" + data.ID).set(position).set(parent));
                // Has to run after setObject so the pooled objects are attached under this box's
                // transform before their sprites are set up.
                BoxPoolStart(pool, transform);
                mLayout.setSprite(pool.dummy, Setting.InfomationBox.Dummy.clone.set(pool.root.transform).set(UIBasicSprite.Type.Simple)); 
                mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.frame, Setting.InfomationBox.Background.clone.set(pool.root.transform)));
                mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.fore, Setting.InfomationBox.Foreground.clone.set(pool.root.transform)));
                clickFrame = mLayout.setSprite(pool.click, Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform).set(0));
                if (mode == Mode.ScoutCharactor) icon = CharactorIcon.Initialize(CharactorIcon.Type.ScoutList, data, new Vector3(-282, 0), transform);
                else icon = CharactorIcon.Initialize(CharactorIcon.Type.List, data, new Vector3(-282, 0), transform);
                // Takes the title width from the Title template, with 1 as the first argument.
                mLayout.setLabelWidth(1, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.set(data.name).set(pool.root.transform)));
                mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));
                // Subject and value pairs sit on a grid: multiplier 0 gives the performance row, 1
                // the attack row.
                mLayout.setLabelWidth(Setting.InfomationBox.User.Param.Subject, mLayout.setLabel(Setting.InfomationBox.User.Param.Subject.clone.add(Setting.InfomationBox.User.Param.Grid * 0).set(Localization.Get("PerformancePoint")).set(transform)));
                mLayout.setLabelWidth(1, Setting.InfomationBox.User.Param.Label, mLayout.setLabel(Setting.InfomationBox.User.Param.Label.clone.set("" + data.perfParam).add(Setting.InfomationBox.User.Param.Grid * 0).set(transform)));
                mLayout.setLabelWidth(Setting.InfomationBox.User.Param.Subject, mLayout.setLabel(Setting.InfomationBox.User.Param.Subject.clone.add(Setting.InfomationBox.User.Param.Grid * 1).set(Localization.Get("AtkPoint")).set(transform)));
                mLayout.setLabelWidth(1, Setting.InfomationBox.User.Param.Label, mLayout.setLabel(Setting.InfomationBox.User.Param.Label.clone.set("" + data.atkParams).add(Setting.InfomationBox.User.Param.Grid * 1).set(transform)));
                // All three effect sprites start from the Select template in the given color and
                // are created inactive.
                effectFGSprite = mLayout.setSprite(pool.effectFG, Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false));
                appearFGSprite = mLayout.setSprite(pool.appearFG, Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
                touchFGSprite = mLayout.setSprite(pool.touchFG, Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false));
                // effectFG and appearFG draw one step above the frame and touchFG two steps above,
                // so the touch highlight covers the other two.
                effectFGSprite.depth++;
                appearFGSprite.depth++;
                touchFGSprite.depth += 2;
                // Flash runs from TouchEffectMax to 0 while growing from the sprite's current
                // scale to 1.5 times that scale.
                effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data.ID + "LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
                appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data.ID + "LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
                touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data.ID + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
                // Reset to TouchAppear.Start with alpha 0 so the touch effect stays invisible
                // until clickDown plays it.
                touchFGSprite.drawRegion = TouchAppear.Start;
                touchFGSprite.alpha = 0;
                // Only a box with a target becomes clickable: it gets a collider and is registered
                // with the window or main keyboard manager at the collider's size.
                if (target != null)
                {
                    if (col != null) col.enabled = true;
                    // The new collider replaces col, so the enable on the line above applies to
                    // the previous collider, if any.
                    col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.ColSize);
                    if (isWindow)
                    {
                        // Either manager may be null; registration is skipped then, but the
                        // collider stays usable for pointer input.
                        if (mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
                    }
                    else
                    {
                        if (mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
                    }
                }
                else
                {
                    // Without a target an existing collider is turned off, so the box cannot be
                    // tapped.
                    if (col != null) col.enabled = false;
                }
            }
        }
        else
        {
            if (mode == Mode.Game)
            {
                // From here the unpooled half repeats the Game and list layouts, with sprites
                // created directly under this transform.
                mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.set("" + (9999 - num)).set(position).set(parent));
                if (!data.isSet()) CharactorIcon.Initialize(CharactorIcon.Type.Empty, data, new Vector3(-335, 0), transform);
                else CharactorIcon.Initialize(CharactorIcon.Type.Game, data, new Vector3(-335, 0), transform);
                if (data.isSet())
                {
                    if (!data.isSupport)
                    {
                        mLayout.setSprite(Setting.InfomationBox.Chara.Exp.GageBG.clone.set(transform).set(UIBasicSprite.Type.Tiled));
                        expBar = mLayout.setSprite(Setting.InfomationBox.Chara.Exp.GageFG.clone.set(transform).set(UIBasicSprite.Type.Tiled));
                        expBar.transform.localScale = new Vector3(mParams.Exp2NeedRate(data.exp), 1, 1);
                        expLabel = mLayout.setLabel(Setting.InfomationBox.Chara.Exp.Label.clone.set("" + 0).set(transform));
                        mLayout.setLabel(Setting.InfomationBox.Chara.Exp.Subject.clone.set(Localization.Get("EarnExp")).set(transform));
                    }
                    else
                    {
                        // Same "not support" label as the pooled Game branch, with 1f passed as
                        // the first width argument here.
                        mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start,Setting.ColorSet.Blue.f.End, mLayout.setLabelWidth(1f, Setting.InfomationBox.Chara.Exp.NotSupport, mLayout.setLabel(Setting.InfomationBox.Chara.Exp.NotSupport.clone.set(Localization.Get("NotSupportExp")).set(transform))));
                    }
                    mLayout.setLabel(Setting.InfomationBox.Chara.Name.clone.set(data.name).set(transform));
                    lvTitle = mLayout.setLabel(Setting.InfomationBox.Chara.Exp.Lv.clone.set("Lv").set(transform));
                    levelLabel = mLayout.setLabel(Setting.InfomationBox.Chara.Exp.LevelLabel.clone.set("" + mParams.Exp2Level(data.exp)).set(transform));
                    prevLevelLabel = mLayout.setLabel(Setting.InfomationBox.Chara.Exp.PrevLevelLabel.clone.set("" + mParams.Exp2Level(data.exp)).set(transform).set(false));
                    prevLevelNext = mLayout.setSprite(Setting.InfomationBox.Chara.Exp.LevelNext.clone.set(transform).set(false));
                    mLayout.setLabel(Setting.InfomationBox.Chara.Exp.MaxLevelLabel.clone.set("/" + data.maxLevel).set(transform));
                    if (!data.isSupport)
                    {
                        MoveExpBar = EffectController<Scale>.Prewarm(gameObject, "MoveExpBar" + data.URI, new Scale(), EffectController.EffectOption.Manual);
                        countExp = EffectController<Count>.Prewarm(gameObject, "CountExpWindow" + data.URI, new Count(), EffectController.EffectOption.Manual);
                    }
                    popup = LevelUpPopupBoxModule.Initialize(LevelUpPopupBoxModule.Mode.Chara, mParams.getPoint(mParams.Exp2Level(data.exp), data.maxLevel, Setting.Equipment.Data[data.ID].equipment.perf, Setting.Equipment.Data[data.ID].equipment.perfMax), mParams.getPoint(mParams.Exp2Level(data.exp), data.maxLevel, Setting.Equipment.Data[data.ID].equipment.atk, Setting.Equipment.Data[data.ID].equipment.atkMax), transform, new Vector3(85, -32, 0), 650);
                }
            }
            else
            {
                mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.set("" + (9999 - num) + "_" + data.ID).set(position).set(parent));
                mLayout.setSprite(Setting.InfomationBox.Dummy.clone.set(transform).set(UIBasicSprite.Type.Simple));
                mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.InfomationBox.Background.clone.set(transform)));
                mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.InfomationBox.Foreground.clone.set(transform)));
                clickFrame = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(transform).set(0));
                if (mode == Mode.ScoutCharactor) icon = CharactorIcon.Initialize(CharactorIcon.Type.ScoutList, data, new Vector3(-282, 0), transform);
                else icon = CharactorIcon.Initialize(CharactorIcon.Type.List, data, new Vector3(-282, 0), transform);
                mLayout.setLabelWidth(1, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.set(data.name).set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));
                mLayout.setLabelWidth(Setting.InfomationBox.User.Param.Subject, mLayout.setLabel(Setting.InfomationBox.User.Param.Subject.clone.add(Setting.InfomationBox.User.Param.Grid * 0).set(Localization.Get("PerformancePoint")).set(transform)));
                mLayout.setLabelWidth(1, Setting.InfomationBox.User.Param.Label, mLayout.setLabel(Setting.InfomationBox.User.Param.Label.clone.set("" + data.perfParam).add(Setting.InfomationBox.User.Param.Grid * 0).set(transform)));
                mLayout.setLabelWidth(Setting.InfomationBox.User.Param.Subject, mLayout.setLabel(Setting.InfomationBox.User.Param.Subject.clone.add(Setting.InfomationBox.User.Param.Grid * 1).set(Localization.Get("AtkPoint")).set(transform)));
                mLayout.setLabelWidth(1, Setting.InfomationBox.User.Param.Label, mLayout.setLabel(Setting.InfomationBox.User.Param.Label.clone.set("" + data.atkParams).add(Setting.InfomationBox.User.Param.Grid * 1).set(transform)));
                effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
                appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
                touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
                effectFGSprite.depth++;
                appearFGSprite.depth++;
                touchFGSprite.depth += 2;
                effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data.ID + "LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
                appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data.ID + "LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
                touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data.ID + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
                touchFGSprite.drawRegion = TouchAppear.Start;
                touchFGSprite.alpha = 0;
                if (target != null)
                {
                    // Unlike the pooled branch, the collider is added first and then enabled, so
                    // the enable applies to the new collider.
                    col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.ColSize);
                    if (col != null) col.enabled = true;
                    if (isWindow)
                    {
                        if (mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
                    }
                    else
                    {
                        if (mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
                    }
                }
                else
                {
                    if (col != null) col.enabled = false;
                }
            }
        }
    }

    void OnDestroy()
    {
        // Only pooled boxes hold a pool object; unpooled ones have nothing to return.
        if (!isUsePool) return;
        BoxPoolEnd(pool);
    }

    public void setRare()
    {
        // Only list-mode boxes keep an icon, so Game boxes ignore this call.
        if (icon == null) return;
        icon.setOption(Localization.Get("Rare"), Setting.CharactorIcon.Option.RareColor, Setting.CharactorIcon.Option.RareFGColor);
    }

    public void setDisable()
    {
        // Turning off the collider stops taps; the frame color marks the box as disabled.
        // clickFrame is read directly, so this expects a list-mode box.
        if (col != null) col.enabled = false;
        clickFrame.color = Setting.InfomationBox.DisableColor;
    }

    public void setHighlight()
    {
        // Same as setDisable except for the color: the box also stops taking taps while
        // highlighted.
        if (col != null) col.enabled = false;
        clickFrame.color = Setting.InfomationBox.HighLightColor;
    }

    public void setShow()
    {
        // Only a Game box with set, non-support data has the bar, label and effects that
        // setShowProcess uses.
        if (mode != Mode.Game) return;
        if (!data.isSet()) return;
        if (data.isSupport) return;
        // The enumerator is handed to mResource.Thread.coroutine, which has to step it for the
        // animation to run.
        mResource.Thread.coroutine = setShowProcess();
    }

    IEnumerator setShowProcess()
    {
        // Gain is battle.maxExp unless the result is LOSE; on a loss it is getLowExp scaled by
        // LoseExpAdjust and cut to an int. It is then clamped to [0, maxExp - exp]. Example: exp
        // 900, maxExp 1000 and a win with maxExp 300 clamp the gain to 100, so setExp gets 1000.
        setExp(data.exp + mUtil.range(mResource.Game.battle.result != GameData.GameResult.LOSE ? mResource.Game.battle.maxExp : (int)(mParams.getLowExp(mResource.Game.me.exp, mResource.Game.me.partyPoint, mResource.Game.battle.maxExp) * Setting.Game.LoseExpAdjust), 0, data.maxExp - data.exp));
        // Repeats the same gain formula so the counter runs from 0 to exactly the amount the bar
        // shows, over LevelUpAnimationTime.
        countExp.Play(Setting.Common.LevelUpAnimationTime, countExp.clone.set(expLabel, 0, mUtil.range(mResource.Game.battle.result != GameData.GameResult.LOSE ? mResource.Game.battle.maxExp : (int)(mParams.getLowExp(mResource.Game.me.exp, mResource.Game.me.partyPoint, mResource.Game.battle.maxExp) * Setting.Game.LoseExpAdjust), 0, data.maxExp - data.exp), mTransform.EASETYPE.NONE), EffectController.TimeResource.Time);
        // chk reports whether the count is still running; c advances it once per frame until it
        // ends.
        while (countExp.chk())
        {
            countExp.c();
            yield return null;
        }
    }

    // 経験値反映
    public virtual void setExp(long nextCount)
    {
        // ゲストはしない。
        if (mResource.User.isGuest || expBar == null) return;
        // Clamps the target to [0, data.maxExp]; data.exp is not changed here, only the display is
        // animated.
        nextCount = mUtil.range(nextCount, 0, data.maxExp);
        // Runs on mResource.Thread.main, separate from the counter that setShowProcess runs on the
        // coroutine slot.
        mResource.Thread.main = setExpProcess(data.exp, nextCount);
    }

    protected IEnumerator setExpProcess(long prevCount, long nextCount)
    {
        // プロセス開始
        int prevLevel = mParams.Exp2Level(prevCount);
        // Experience needed from prevCount to the next level; it sets the length of the first
        // segment.
        long firstNextExp = mParams.Exp2Need(prevCount);
        // One entry per segment of the bar; more than one entry means at least one level is
        // gained.
        long[] levelBar = mParams.Exp2DiffArray(prevCount, nextCount);
        for (int i = 0; i < levelBar.Length; ++i)
        {
            // Stops the animation if the bar is gone, for example when the box is destroyed
            // partway through.
            if (expBar == null) yield break;
            // 最初の処理
            // start-next(start)-...-(next)-end
            if (i == 0 && levelBar.Length > 1)
            {
                // Each segment's time is its share of the gain. Example: gain 300, firstNextExp
                // 100 and animation time 1000 give 333 after the int cast; the bar fills from the
                // current rate to full.
                MoveExpBar.Play(expBar.cachedGameObject, expBar.cachedTransform,
                    (long)(int)(Setting.Common.LevelUpAnimationTime * ((float)firstNextExp / (float)(nextCount - prevCount))),
                    MoveExpBar.clone.set(
                        new Vector3(mParams.Exp2NeedRate(prevCount), 1, 1),
                        Vector3.one,
                        mTransform.EASETYPE.NONE));
            }
            // Level+1 ~ Max-1の処理
            // start-next-...-(next)-end
            else if (i < levelBar.Length - 1)
            {
                // Segment i starts after i level-ups, so the level shown is prevLevel + i.
                // Example: prevLevel 5 gives 6 at i 1 and 7 at i 2.
                setLevel(prevLevel + i);
                // A full middle level: the bar runs from empty to full over levelBar[i]'s share of
                // the time.
                MoveExpBar.Play(expBar.cachedGameObject, expBar.cachedTransform,
                    (long)(int)(Setting.Common.LevelUpAnimationTime * ((float)levelBar[i] / (float)(nextCount - prevCount))),
                    MoveExpBar.clone.set(
                        new Vector3(0, 1, 1),
                        Vector3.one,
                        mTransform.EASETYPE.NONE));
            }
            // Maxの処理
            // start-next-...-(next)-(diff of end)
            else if (levelBar.Length > 1)
            {
                // The last segment of a level-up also raises the level first.
                setLevel(prevLevel + i);
                // The bar fills from empty only up to the rate at nextCount, leaving it where the
                // new total lies within the final level.
                MoveExpBar.Play(expBar.cachedGameObject, expBar.cachedTransform,
                    (long)(int)(Setting.Common.LevelUpAnimationTime * ((float)levelBar[i] / (float)(nextCount - prevCount))),
                    MoveExpBar.clone.set(
                        new Vector3(0, 1, 1),
                        new Vector3(mParams.Exp2NeedRate(nextCount), 1, 1),
                        mTransform.EASETYPE.NONE));
            }
            // 0Upの処理
            // start-next-end
            else
            {
                // No level gained: the bar moves from the old rate to the new one over the full
                // animation time.
                MoveExpBar.Play(expBar.cachedGameObject, expBar.cachedTransform,
                    (long)(int)(Setting.Common.LevelUpAnimationTime),
                    MoveExpBar.clone.set(
                        new Vector3(mParams.Exp2NeedRate(prevCount), 1, 1),
                        new Vector3(mParams.Exp2NeedRate(nextCount), 1, 1),
                        mTransform.EASETYPE.NONE));
            }
            // Each segment finishes before the next one starts, since the loop ticks c every frame
            // until chk turns false.
            while (MoveExpBar.chk())
            {
                MoveExpBar.c();
                yield return null;
            }
        }
    }

    public virtual void setLevel(int nextCount)
    {
        // ゲストはしない。
        if (mResource.User.isGuest || levelLabel == null) return;
        // Clamped to 0 through 999 before display.
        nextCount = mUtil.range(nextCount, 0, 999);
        levelLabel.text = "" + nextCount;
        // モードによって音声も変える。
        if (mResource.Mode.inGame) mResource.Audio.audioPlay("Combo");
        else mResource.Audio.audioPlay("Cure");
        // Recolors the level number with the red gradient to mark the rise.
        mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, levelLabel);
        // These use prevLevelLabel, prevLevelNext, lvTitle and popup without checks; all are
        // created with levelLabel in the Game layout, so the levelLabel guard covers them.
        prevLevelLabel.cachedGameObject.SetActive(true);
        prevLevelNext.cachedGameObject.SetActive(true);
        // lvTitle moves to LvMove to make room for the previous level and its arrow.
        lvTitle.cachedTransform.localPosition = Setting.InfomationBox.Chara.Exp.LvMove;
        // The popup shows the perf and atk points for the new level, from the same getPoint
        // formula and table entry used in setFrame.
        popup.Play(mParams.getPoint(nextCount, data.maxLevel, Setting.Equipment.Data[data.ID].equipment.perf, Setting.Equipment.Data[data.ID].equipment.perfMax), mParams.getPoint(nextCount, data.maxLevel, Setting.Equipment.Data[data.ID].equipment.atk, Setting.Equipment.Data[data.ID].equipment.atkMax));
    }

    /// <summary>
    /// Hides the base set so a chained call keeps the CharaBoxModule type; base.set does the work.
    /// </summary>
    public new CharaBoxModule set(UIDragScrollView panel)
    {
        base.set(panel);
        return this;
    }


    /// <summary>
    /// Same wrapper for a gesture watcher: base.set does the work and this box is returned for
    /// chaining.
    /// </summary>
    public new CharaBoxModule set(mGestureWatcher panel)
    {
        base.set(panel);
        return this;
    }

}
