/*
 * Builds and drives one clickable user row in a list: a framed box with an icon, a name, and a
 * stat area chosen by Mode. A static Initialize fills the fields and calls setFrame, which lays
 * out every child widget and prewarms three overlay effects. When isUsePool is set, those widgets
 * come from a dequeued BoxPoolStructure, and OnDestroy hands it back. Without a pool, the widgets
 * are created fresh under the box transform. Clicks reach the target object through SendMessage,
 * carrying data.ID. setMine, setDisable and setHighlight restyle the row after it is built, and
 * Update finishes a deferred icon texture for pooled ScoreRank rows.
 */
using UnityEngine;

public class UserBoxModule : ItemModule
{
    /// <summary>
    /// Selects which icon, title source and stat block setFrame draws, and whether send stores the
    /// row's data before messaging.
    /// </summary>
    public Mode mode;
    /// <summary>
    /// Chooses the pooled layout path in setFrame and the pool release in OnDestroy. The 8-argument
    /// Initialize sets it to true exactly when mResource.Mode.inGame is false.
    /// </summary>
    public bool isUsePool;
    /// <summary>
    /// Set only on the pooled path, where it is dequeued at the start of setFrame and returned in
    /// OnDestroy. It stays null when isUsePool is false.
    /// </summary>
    protected BoxPoolStructure pool;
    /// <summary>
    /// Source of every label and icon in the row. setFrame also writes data.exp into
    /// data.leader.exp for the non-support icon types, so the object is modified, not just read.
    /// </summary>
    public CharaData data;
    /// <summary>
    /// Tint for the three overlay effect sprites, and the colour setMine applies to the background.
    /// </summary>
    protected Color color;
    /// <summary>
    /// Background sprite kept so setMine can recolour it later without changing its alpha.
    /// </summary>
    protected UISprite bg;
    /// <summary>
    /// Assigned only in VSUser, RateRank and ScoreRank rows. It stays null otherwise, which is why
    /// setMine checks it.
    /// </summary>
    protected UILabel rating;
    /// <summary>
    /// Assigned only on the pooled ScoreRank path, as the target that Update fills once the image
    /// arrives.
    /// </summary>
    protected UITexture texture;
    /// <summary>
    /// Position index of the row, used only to build the object name as (9999 - num) + "_" +
    /// data.ID. For example, num 3 yields the prefix "9996_".
    /// </summary>
    protected int num;
    /// <summary>
    /// For VSUser and FamousPlayer, this holds the mParams.getStrongPoint result. For
    /// SupportUserTower and SupportUserCol on the pooled path, it holds the attribute match value.
    /// Both are drawn as a bar scaled by value / 100.
    /// </summary>
    public int strongPoint;
    /// <summary>
    /// Select-design sprite whose colour setDisable and setHighlight change. The click handlers
    /// also treat a null value as "setFrame has not run" and ignore input.
    /// </summary>
    protected UISprite clickFrame;
    /// <summary>
    /// Starts true so Update does nothing. Only the pooled ScoreRank path clears it, and Update
    /// sets it back once the cached image has been assigned.
    /// </summary>
    protected bool isLoaded = true;
    /// <summary>
    /// Row layouts. setFrame branches on these values for the icon type, the title text and the
    /// stat block. send treats VSUser and FamousPlayer specially.
    /// </summary>
    public enum Mode
    {
        VSUser,
        SupportUser,
        SupportUserTower,
        SupportUserCol,
        Friend,
        RateRank,
        ScoreRank,
        FamousPlayer,
    }

    public override void send()
    {
        // Disabled rows ignore the click entirely, so neither the message nor base.send runs.
        if (!enabled)
            return;
        // Rows built through the 6-argument Initialize have no target or function name, so they
        // never send anything.
        if (target == null || functionName == null)
            return;
        // The receiver gets only data.ID, so for versus-style rows the full CharaData is placed in
        // mResource.Asset.data under "UserVSData" before the message, for whoever handles it to
        // read.
        if (mode == Mode.VSUser || mode == Mode.FamousPlayer)
            mResource.Asset.data["UserVSData"] = data;
        // Uses the default SendMessage options, so the target is expected to have a method named
        // functionName that takes the ID. Unlike sendLong, this call does require a receiver.
        target.SendMessage(functionName, data.ID);
        // base.send runs only after the message, and only when both early returns passed.
        base.send();
    }

    public override void sendLong()
    {
        if (!enabled)
            return;
        if (target == null || functionName == null)
            return;
        // Long presses go to a separate method formed by appending "_long". For example,
        // functionName "onSelect" targets "onSelect_long". DontRequireReceiver lets targets skip
        // handling long presses. No "UserVSData" entry is stored here and base.sendLong is not
        // called.
        target.SendMessage(functionName + "_long", data.ID, SendMessageOptions.DontRequireReceiver);
    }

    public override void clickDown()
    {
        if (!enabled)
            return;
        if (clickFrame == null)
            return;
        // Plays the touch overlay that setFrame prewarmed, with 1000 as the first argument and the
        // Disable option. The overlay stays at alpha 0 until this runs.
        touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
    }

    public override void clickUp()
    {
        if (!enabled)
            return;
        if (clickFrame == null)
            return;
    }

    public override void clickExec()
    {
        // A click execution goes through the same path as send, including the enabled and target
        // checks.
        send();
    }

    /// <summary>
    /// Full factory: it creates a new GameObject, attaches the module, copies every argument into
    /// fields, and calls setFrame last. setFrame reads all of these fields, so their order of
    /// assignment does not matter, but each one must be set before that call.
    /// </summary>
    public static UserBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, CharaData data, Color color, Transform transform, Vector3 position, bool isUsePool)
    {
        GameObject gameObject = new GameObject();
        UserBoxModule userBoxModule = gameObject.AddComponent<UserBoxModule>();
        userBoxModule.num = num;
        userBoxModule.mode = mode;
        userBoxModule.target = target;
        userBoxModule.functionName = functionID;
        userBoxModule.isUsePool = isUsePool;
        userBoxModule.data = data;
        userBoxModule.parent = transform;
        userBoxModule.color = color;
        userBoxModule.position = position;
        userBoxModule.setFrame();
        return userBoxModule;
    }
    /// <summary>
    /// Picks the layout path from the game state: outside a game (mResource.Mode.inGame false) rows
    /// use pooled widgets, and inside a game they build their own.
    /// </summary>
    public static UserBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, CharaData data, Color color, Transform transform, Vector3 position)
    {
        return Initialize(num, target, functionID, mode, data, color, transform, position, !mResource.Mode.inGame);
    }
    /// <summary>
    /// Display-only row: with target and functionName null, send and sendLong return early, and
    /// setFrame leaves any collider disabled.
    /// </summary>
    public static UserBoxModule Initialize(int num, Mode mode, CharaData data, Color color, Transform transform, Vector3 position)
    {
        return Initialize(num, null, null, mode, data, color, transform, position);
    }

    protected override void setFrame()
    {
        // Both branches build the same visual layers in the same order: object, dummy, background,
        // foreground, select frame, icon, title, divider line, mode stats, and then overlay
        // effects. The pooled branch reuses the pool's prebuilt widgets instead of creating them.
        if (isUsePool)
        {
            // The pool must be dequeued before any pooled widget is touched, and BoxPoolStart
            // needs the root object already named and parented by setObject on the next line.
            pool = BoxObjectDequeue();
            // Names the box from num and data.ID, then places it at position under parent. With
            // num 5 and ID "u1", the name is "9994_u1".
            mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - num) + "_" + data.ID).@set(position).@set(parent));
            BoxPoolStart(pool, transform);
            // From here on, pooled sprites are parented to pool.root instead of this transform,
            // while the icon and stat widgets below still attach directly to transform.
            mLayout.setSprite(pool.dummy, Setting.InfomationBox.Dummy.clone.@set(pool.root.transform).@set(UIBasicSprite.Type.Simple));
            bg = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.frame, Setting.InfomationBox.Background.clone.@set(pool.root.transform)));
            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.fore, Setting.InfomationBox.Foreground.clone.@set(pool.root.transform)));
            // The select frame is created with 0 as its last setting, and clickDown, setDisable
            // and setHighlight rely on it being non-null.
            clickFrame = mLayout.setSprite(pool.click, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(pool.root.transform).@set(0));

            if (mode == Mode.ScoreRank)
            {
                // ScoreRank rows build their icon by hand from an image name rather than through
                // CharactorIcon. The root sits 282 units left, matching the other icon branches.
                var charaRoot = mLayout.setObject(Setting.CharactorIcon.Design.clone.@set(transform).@set(new Vector3(-282, 0, 0)));
                // Starts with the alternative character image as a placeholder. Update later swaps
                // in mResource.Asset.images[data.image].
                texture = mLayout.setTexture(Setting.CharactorIcon.Chara.clone.@set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara)).@set(charaRoot.transform));
                // Enables the polling in Update for this row.
                isLoaded = false;
                // LoadTexture is given data.image as three of its arguments, plus the URL for
                // LoadTexture.Type.LobiImage. Update looks for the result under the same
                // data.image key.
                gameObject.AddComponent<LoadTexture>().init(data.image, LoadTexture.getURL(LoadTexture.Type.LobiImage), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara));
                mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorIcon.Frame.clone.@set(charaRoot.transform)));
            }
            else if (mode == Mode.SupportUser || mode == Mode.SupportUserTower || mode == Mode.SupportUserCol)
                CharactorIcon.Initialize(CharactorIcon.Type.Support, data.leader, new Vector3(-282, 0, 0), transform);
            else if (mode == Mode.FamousPlayer)
            {
                // Copies the user's exp onto the leader before the icon is built from data, so the
                // icon sees the user's value.
                data.leader.exp = data.exp;
                CharactorIcon.Initialize(CharactorIcon.Type.Player, data, new Vector3(-282, 0, 0), transform);
            }
            else
            {
                data.leader.exp = data.exp;
                CharactorIcon.Initialize(CharactorIcon.Type.User, data, new Vector3(-282, 0, 0), transform);
            }

            // The title source depends on mode: support rows show the leader's name, ScoreRank
            // rows show data.name, and all others show data.userName.
            if (mode == Mode.SupportUser || mode == Mode.SupportUserTower || mode == Mode.SupportUserCol)
                mLayout.setLabelWidth(1f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.@set(data.leader.name).@set(pool.root.transform)));
            else if (mode == Mode.ScoreRank)
                mLayout.setLabelWidth(1f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.@set(data.name).@set(pool.root.transform)));
            else
                mLayout.setLabelWidth(1f, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.@set(data.userName).@set(pool.root.transform)));
            mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.@set(UIBasicSprite.Type.Tiled).@set(pool.root.transform));

            // Only these two modes draw the strength comparison between the local party
            // (mResource.User.partyPoint) and this user's party.
            if (mode == Mode.VSUser || mode == Mode.FamousPlayer)
            {
                strongPoint = mParams.getStrongPoint(mResource.User.partyPoint, data.partyPoint);

                // On this path, Ranker users get a points line (data.point + " pt") instead of the
                // strength bar.
                if (data.type != mParams.UserType.Ranker)
                {
                    mLayout.setLabel(Setting.InfomationBox.Bar.Subject.clone.@set(Localization.Get("StrongPoint")).@set(transform));
                    mLayout.setLabel(Setting.InfomationBox.Bar.Label.clone.@set(string.Empty + strongPoint).@set(transform));
                    mLayout.setSprite(Setting.InfomationBox.Bar.BarBG.clone.@set(UIBasicSprite.Type.Tiled).@set(transform));
                    var bar = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.InfomationBox.Bar.BarFG.clone.@set(transform)));
                    // The bar width tracks strongPoint as a fraction of 100. For example,
                    // strongPoint 75 scales the foreground to x = 0.75, and 0 collapses it.
                    bar.transform.localScale = new Vector3(strongPoint / 100f, 1, 1);
                }
                else
                    mLayout.setLabel(Setting.InfomationBox.Info.clone.@set(transform).@set(data.point + " pt"));

                // FamousPlayer rows skip the rating label, so rating stays null for them.
                if (mode == Mode.VSUser)
                    rating = mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Rating, mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.InfomationBox.User.Rating.clone.@set(string.Empty + data.rating).@set(transform))));

                // Rank badge for Ranker users. Japanese uses the default label and number
                // positions, while other languages override them with the English positions.
                if (data.type == mParams.UserType.Ranker)
                    if (mResource.Instance.lang == mResource.Language.Japanese)
                    {
                        mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                        mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(transform)));
                        mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(transform)));
                    }
                    else
                    {
                        mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                        mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(Setting.InfomationBox.User.Ranker.EnglishLabelPosition).@set(transform)));
                        mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(Setting.InfomationBox.User.Ranker.EnglishNumberPosition).@set(transform)));
                    }
            }
            else if (mode == Mode.SupportUserTower || mode == Mode.SupportUserCol)
            {
                // Match value against the current song ID from mResource.Mode ("MusicID", empty
                // when unset). Tower rows compare against mResource.Tower.chara, and column rows
                // against mResource.User.chara.
                var matching = 0;

                if (mode == Mode.SupportUserTower)
                    matching = mParams.getAttributionMatch(mResource.Tower.chara, mResource.Mode.get<string>("MusicID", string.Empty), false, data.leader);
                else
                    matching = mParams.getAttributionMatch(mResource.User.chara, mResource.Mode.get<string>("MusicID", string.Empty), false, data.leader);

                strongPoint = matching;
                // The bar colour is derived from the configured foreground colour, the configured
                // maximum colour and matching / 100. A match of 40 passes 0.4, and that same 0.4
                // becomes the bar's x scale.
                var col = mTransform.color(Setting.UnitList.Select.InfomationPanel.Matching.BarFG.color, Setting.UnitList.Select.InfomationPanel.Matching.BarColorMax, matching / 100f);
                mLayout.setLabel(Setting.InfomationBox.Bar.Subject.clone.@set(Localization.Get("AttMatching")).@set(transform));
                mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.InfomationBox.Bar.Label.clone.@set(string.Empty + matching).@set(transform)));
                mLayout.setSprite(Setting.InfomationBox.Bar.BarBG.clone.@set(UIBasicSprite.Type.Tiled).@set(transform));
                var bar = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.InfomationBox.Bar.BarFG.clone.@set(col).@set(transform)));
                bar.transform.localScale = new Vector3(matching / 100f, 1, 1);
                mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Infomation.Label, mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone.@set(data.userName).@set(transform)));
            }
            else if (mode == Mode.SupportUser)
            {
                // Two stacked parameter rows, offset by Grid * 0 and Grid * 1: performance first,
                // then attack, both read from the leader.
                mLayout.setLabelWidth(Setting.InfomationBox.User.Param.Subject, mLayout.setLabel(Setting.InfomationBox.User.Param.Subject.clone.@add(Setting.InfomationBox.User.Param.Grid * 0).@set(Localization.Get("PerformancePoint")).@set(transform)));
                mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Param.Label, mLayout.setLabel(Setting.InfomationBox.User.Param.Label.clone.@set(string.Empty + data.leader.perfParam).@add(Setting.InfomationBox.User.Param.Grid * 0).@set(transform)));
                mLayout.setLabelWidth(Setting.InfomationBox.User.Param.Subject, mLayout.setLabel(Setting.InfomationBox.User.Param.Subject.clone.@add(Setting.InfomationBox.User.Param.Grid * 1).@set(Localization.Get("AtkPoint")).@set(transform)));
                mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Param.Label, mLayout.setLabel(Setting.InfomationBox.User.Param.Label.clone.@set(string.Empty + data.leader.atkParams).@add(Setting.InfomationBox.User.Param.Grid * 1).@set(transform)));
                mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Infomation.Label, mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone.@set(data.userName).@set(transform)));
            }
            else if (mode == Mode.Friend)
            {
                // The favourite icon shows only when the "Favorite" key exists and is positive, so
                // a missing key and 0 both hide it.
                if (data.data.Has("Favorite") && data.data.GetInt("Favorite") > 0)
                    mLayout.setSprite(Setting.InfomationBox.User.FavIcon.clone.@set(transform));

                // If a phone number is present, it fills the pooled value label through the
                // localized "PhoneNumberLabel" format. Otherwise, a line of the user's units,
                // without the leader, is built and scaled in its place.
                if (!string.IsNullOrEmpty(data.phoneNumber))
                    mLayout.setLabelWidth(Setting.InfomationBox.User.Label, mLayout.setLabel(pool.val, Setting.InfomationBox.User.Label.clone.@set(string.Format(Localization.Get("PhoneNumberLabel"), data.phoneNumber)).@set(pool.root.transform)));
                else
                {
                    var userUnit = UnitViewModule.Initialize(null, null, data, 0, null, UnitViewModule.Mode.LineWithoutLeader, transform, Setting.InfomationBox.User.Unit.Position, controller);
                    userUnit.transform.localScale = Setting.InfomationBox.User.Unit.Scale;
                }
            }
            else if (mode == Mode.RateRank)
            {
                // The rating widget here holds the text "YOU" and is created with false, so it
                // stays hidden until setMine activates it. The actual rating value goes in the
                // Info label below.
                rating = mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Rating, mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.InfomationBox.User.Rating.clone.@set("YOU").@set(transform).@set(false))));
                mLayout.setLabel(Setting.InfomationBox.Info.clone.@set(transform).@set(string.Empty + data.rating));

                if (mResource.Instance.lang == mResource.Language.Japanese)
                {
                    mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(transform)));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(transform)));
                }
                else
                {
                    mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(Setting.InfomationBox.User.Ranker.EnglishLabelPosition).@set(transform)));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(Setting.InfomationBox.User.Ranker.EnglishNumberPosition).@set(transform)));
                }
            }
            else if (mode == Mode.ScoreRank)
            {
                rating = mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Rating, mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.InfomationBox.User.Rating.clone.@set("YOU").@set(transform).@set(false))));
                // Same layout as RateRank, except the Info label shows points with a " pt" suffix
                // instead of the rating.
                mLayout.setLabel(Setting.InfomationBox.Info.clone.@set(transform).@set(data.point + " pt"));

                if (mResource.Instance.lang == mResource.Language.Japanese)
                {
                    mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(transform)));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(transform)));
                }
                else
                {
                    mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(Setting.InfomationBox.User.Ranker.EnglishLabelPosition).@set(transform)));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(Setting.InfomationBox.User.Ranker.EnglishNumberPosition).@set(transform)));
                }
            }

            // Three overlays share the Select design and the row colour: flash, appear and touch.
            // They are created with false, and appearFG additionally starts at TouchEffectMax.
            effectFGSprite = mLayout.setSprite(pool.effectFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false));
            appearFGSprite = mLayout.setSprite(pool.appearFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
            touchFGSprite = mLayout.setSprite(pool.touchFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false));
            // Depth offsets put flash and appear one step above the frame, and the touch overlay
            // one step above those.
            effectFGSprite.depth += 1;
            appearFGSprite.depth += 1;
            touchFGSprite.depth += 2;

            // Each effect is prewarmed under a key of data.ID plus a suffix, so rows for different
            // IDs get separate controllers. The flash fades from TouchEffectMax to 0 while scaling
            // up to 1.5 times the sprite's size.
            effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data.ID + "LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
            appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data.ID + "LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
            touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data.ID + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
            // The touch overlay starts at TouchAppear.Start with alpha 0, so it stays invisible
            // until clickDown plays it.
            touchFGSprite.drawRegion = TouchAppear.Start;
            touchFGSprite.alpha = 0f;
        }
        else
        {
            // The non-pooled path creates every widget fresh under this transform, with the same
            // naming rule as the pooled path.
            mLayout.setObject(gameObject, Setting.InfomationBox.Design.clone.@set(string.Empty + (9999 - num) + "_" + data.ID).@set(position).@set(parent));
            mLayout.setSprite(Setting.InfomationBox.Dummy.clone.@set(transform).@set(UIBasicSprite.Type.Simple));
            bg = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.@set(transform)));

            mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone.@set(transform)));
            clickFrame = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(transform).@set(0));

            // Here the texture is not stored and isLoaded stays true. SetLoadedImage on the
            // texture object is handed data.image and the texture, so Update does no work for this
            // row.
            if (mode == Mode.ScoreRank)
            {
                var charaRoot = mLayout.setObject(Setting.CharactorIcon.Design.clone.@set(transform).@set(new Vector3(-282, 0, 0)));
                var chara = mLayout.setTexture(Setting.CharactorIcon.Chara.clone.@set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara)).@set(charaRoot.transform));
                gameObject.AddComponent<LoadTexture>().init(data.image, LoadTexture.getURL(LoadTexture.Type.LobiImage), data.image, data.image, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara));
                chara.gameObject.AddComponent<SetLoadedImage>().init(data.image, chara);
                mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorIcon.Frame.clone.@set(charaRoot.transform)));
            }
            else if (mode == Mode.SupportUser)
                CharactorIcon.Initialize(CharactorIcon.Type.Support, data.leader, new Vector3(-282, 0, 0), transform);
            else if (mode == Mode.FamousPlayer)
            {
                data.leader.exp = data.exp;
                CharactorIcon.Initialize(CharactorIcon.Type.Player, data, new Vector3(-282, 0, 0), transform);
            }
            else
            {
                data.leader.exp = data.exp;
                CharactorIcon.Initialize(CharactorIcon.Type.User, data, new Vector3(-282, 0, 0), transform);
            }

            // Only SupportUser uses the leader's name here. SupportUserTower and SupportUserCol
            // use data.userName.
            if (mode == Mode.SupportUser)
                mLayout.setLabelWidth(1f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.@set(data.leader.name).@set(transform)));
            else if (mode == Mode.ScoreRank)
                mLayout.setLabelWidth(1f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.@set(data.name).@set(transform)));
            else
                mLayout.setLabelWidth(1f, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.@set(data.userName).@set(transform)));
            mLayout.setSprite(Setting.InfomationBox.Line.clone.@set(UIBasicSprite.Type.Tiled).@set(transform));

            // Unlike the pooled path, the strength bar is drawn for every user type here, and
            // Ranker users get the rank badge in addition.
            if (mode == Mode.VSUser || mode == Mode.FamousPlayer)
            {
                strongPoint = mParams.getStrongPoint(mResource.User.partyPoint, data.partyPoint);
                mLayout.setLabel(Setting.InfomationBox.Bar.Subject.clone.@set(Localization.Get("StrongPoint")).@set(transform));
                mLayout.setLabel(Setting.InfomationBox.Bar.Label.clone.@set(string.Empty + strongPoint).@set(transform));
                mLayout.setSprite(Setting.InfomationBox.Bar.BarBG.clone.@set(UIBasicSprite.Type.Tiled).@set(transform));
                var bar = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.InfomationBox.Bar.BarFG.clone.@set(transform)));
                // The same strongPoint / 100 scale as the pooled path, so 50 gives a half-width
                // bar.
                bar.transform.localScale = new Vector3(strongPoint / 100f, 1, 1);

                if (mode == Mode.VSUser)
                    rating = mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Rating, mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.InfomationBox.User.Rating.clone.@set(string.Empty + data.rating).@set(transform))));

                if (data.type == mParams.UserType.Ranker)
                    if (mResource.Instance.lang == mResource.Language.Japanese)
                    {
                        mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                        mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(transform)));
                        mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(transform)));
                    }
                    else
                    {
                        mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                        mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(Setting.InfomationBox.User.Ranker.EnglishLabelPosition).@set(transform)));
                        mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(Setting.InfomationBox.User.Ranker.EnglishNumberPosition).@set(transform)));
                    }
            }
            else if (mode == Mode.SupportUser)
            {
                mLayout.setLabelWidth(Setting.InfomationBox.User.Param.Subject, mLayout.setLabel(Setting.InfomationBox.User.Param.Subject.clone.@add(Setting.InfomationBox.User.Param.Grid * 0).@set(Localization.Get("PerformancePoint")).@set(transform)));
                mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Param.Label, mLayout.setLabel(Setting.InfomationBox.User.Param.Label.clone.@set(string.Empty + data.leader.perfParam).@add(Setting.InfomationBox.User.Param.Grid * 0).@set(transform)));
                mLayout.setLabelWidth(Setting.InfomationBox.User.Param.Subject, mLayout.setLabel(Setting.InfomationBox.User.Param.Subject.clone.@add(Setting.InfomationBox.User.Param.Grid * 1).@set(Localization.Get("AtkPoint")).@set(transform)));
                mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Param.Label, mLayout.setLabel(Setting.InfomationBox.User.Param.Label.clone.@set(string.Empty + data.leader.atkParams).@add(Setting.InfomationBox.User.Param.Grid * 1).@set(transform)));
                mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Infomation.Label, mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone.@set(data.userName).@set(transform)));
            }
            else if (mode == Mode.Friend)
            {
                if (data.data.Has("Favorite") && data.data.GetInt("Favorite") > 0)
                    mLayout.setSprite(Setting.InfomationBox.User.FavIcon.clone.@set(transform));

                // The phone label is created new here rather than taken from pool.val.
                if (!string.IsNullOrEmpty(data.phoneNumber))
                    mLayout.setLabelWidth(Setting.InfomationBox.User.Label, mLayout.setLabel(Setting.InfomationBox.User.Label.clone.@set(string.Format(Localization.Get("PhoneNumberLabel"), data.phoneNumber)).@set(transform)));
                else
                {
                    var userUnit = UnitViewModule.Initialize(null, null, data, 0, null, UnitViewModule.Mode.LineWithoutLeader, transform, Setting.InfomationBox.User.Unit.Position, controller);
                    userUnit.transform.localScale = Setting.InfomationBox.User.Unit.Scale;
                }
            }
            else if (mode == Mode.RateRank)
            {
                rating = mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Rating, mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.InfomationBox.User.Rating.clone.@set("YOU").@set(transform).@set(false))));
                mLayout.setLabel(Setting.InfomationBox.Info.clone.@set(transform).@set(string.Empty + data.rating));

                if (mResource.Instance.lang == mResource.Language.Japanese)
                {
                    mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(transform)));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(transform)));
                }
                else
                {
                    mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(Setting.InfomationBox.User.Ranker.EnglishLabelPosition).@set(transform)));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(Setting.InfomationBox.User.Ranker.EnglishNumberPosition).@set(transform)));
                }
            }
            else if (mode == Mode.ScoreRank)
            {
                rating = mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Rating, mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.InfomationBox.User.Rating.clone.@set("YOU").@set(transform).@set(false))));
                mLayout.setLabel(Setting.InfomationBox.Info.clone.@set(transform).@set(data.point + " pt"));

                if (mResource.Instance.lang == mResource.Language.Japanese)
                {
                    mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(transform)));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(transform)));
                }
                else
                {
                    mLayout.setSprite(Setting.InfomationBox.User.Ranker.Background.clone.@set(UIBasicSprite.Type.Sliced).@set(transform));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Label, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Label.clone.@set(Localization.Get("Rank")).@set(Setting.InfomationBox.User.Ranker.EnglishLabelPosition).@set(transform)));
                    mLayout.setLabelWidth(1f, Setting.InfomationBox.User.Ranker.Number, mLayout.setLabel(Setting.InfomationBox.User.Ranker.Number.clone.@set(string.Empty + data.ranking).@set(Setting.InfomationBox.User.Ranker.EnglishNumberPosition).@set(transform)));
                }
            }

            // The overlays mirror the pooled path, parented to this transform.
            effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(transform).@set(false));
            appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
            touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(transform).@set(false));
            effectFGSprite.depth += 1;
            appearFGSprite.depth += 1;
            touchFGSprite.depth += 2;

            effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data.ID + "LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
            appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data.ID + "LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
            touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data.ID + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
            touchFGSprite.drawRegion = TouchAppear.Start;
            touchFGSprite.alpha = 0f;
        }

        // Only rows with a target become interactive: a collider of ColSize is added and enabled,
        // then registered for keyboard navigation.
        if (target != null)
        {
            col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.ColSize);

            if (col != null)
                col.enabled = true;
            // Window rows register with WinKeyManager, and all others with MainKeyManager. Either
            // one is skipped if that manager is null. The registration reads col.size, so it needs
            // the collider created above.
            if (isWindow)
            {
                if (mResource.WinKeyManager != null)
                    mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
            }
            else if (mResource.MainKeyManager != null)
                mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
        }
        else if (col != null)
            col.enabled = false;
    }

    void OnDestroy()
    {
        // Only pooled rows own a pool entry to return, and non-pooled widgets are destroyed with
        // the object.
        if (!isUsePool)
            return;
        BoxPoolEnd(pool);
    }

    /// <summary>
    /// Polls the shared image cache each frame until the ScoreRank icon for data.image appears,
    /// then assigns it once.
    /// </summary>
    void Update()
    {
        // isLoaded is true from the start except on the pooled ScoreRank path, so most rows leave
        // here at once.
        if (isLoaded)
            return;
        if (mode != Mode.ScoreRank)
            return;
        // Without an image name or a texture widget there is nothing to wait for. The row keeps
        // checking each frame but never assigns.
        if (data == null || string.IsNullOrEmpty(data.image) || texture == null)
            return;
        if (mResource.Asset.images.ContainsKey(data.image))
        {
            // Setting the flag first ends the polling after this single assignment.
            isLoaded = true;
            texture.mainTexture = mResource.Asset.images[data.image];
        }
    }

    /// <summary>
    /// Marks the row as the local user: it shows the hidden "YOU" rating label where one exists and
    /// tints the background with the row colour.
    /// </summary>
    public void setMine()
    {
        if (rating != null)
            rating.cachedGameObject.SetActive(true);
        // Keeps the background's current alpha while applying the row colour.
        bg.color = mLayout.color(color, bg.alpha);
    }

    /// <summary>
    /// Turns the collider off so the row no longer receives clicks, and recolours the select frame.
    /// It needs setFrame to have run, because clickFrame is used without a null check.
    /// </summary>
    public void setDisable()
    {
        if (col != null)
            col.enabled = false;
        clickFrame.color = Setting.InfomationBox.DisableColor;
    }

    /// <summary>
    /// Same input lockout as setDisable, but with the highlight colour on the select frame.
    /// </summary>
    public void setHighlight()
    {
        if (col != null)
            col.enabled = false;
        clickFrame.color = Setting.InfomationBox.HighLightColor;
    }

    /// <summary>
    /// Hides the base set so calls can be chained and still return UserBoxModule.
    /// </summary>
    public new UserBoxModule set(UIDragScrollView panel)
    {
        base.set(panel);
        return this;
    }
    /// <summary>
    /// Same chaining wrapper for a gesture watcher panel.
    /// </summary>
    public new UserBoxModule set(mGestureWatcher panel)
    {
        base.set(panel);
        return this;
    }
}
