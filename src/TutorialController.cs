/*
 * Runs a step-by-step guide drawn over the rest of the UI. Play picks a step list from
 * Setting.TutorialData.Data by ID, apply renders the step at seq according to its Type, and next
 * either finishes the running typewriter text or increments seq and calls apply again, closing
 * after the last step. Steps can dim the screen with a cut-out circle, show a message window with
 * a character image, slide in a button window, change which modes are allowed, pause or resume the
 * game, or queue changes in UpdateTransaction that setUpdate writes to the user record before
 * setUpdateEnd moves on. Initialize must run first because setFrame builds every widget the other
 * methods use. Touches and keys both lead to next, and key managers turned off by Play are turned
 * back on 0.3 s after Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
using UnityEngine;

/// <summary>
/// Component that owns the guide overlay; it is also the target for touches on its own colliders
/// (OnPress) and for the slide-window buttons created in setFrame.
/// </summary>
public class TutorialController : Controller
{

   #region Constants
   /// <summary>
   /// Order matters: isTutorial compares with "&lt;" against Main, init folds every value above
   /// Play into Ver100, and setUpdate casts a ModeMove integer straight back to this enum.
   /// </summary>
   public enum Mode
            {
                None,
                FreePlay,
                VSPlay,
                Play,
                Skill,
                Unit,
                Support,
                Shop,
                Present,
                Ver100,
            }

            // チュートリアルの種類 終わり条件分岐
            public enum Type
            {
                /// <summary>
                /// A step of type None only refreshes the click prompt and the top and bottom
                /// frames; it does not advance, so the user must tap to go on.
                /// </summary>
                None,
                Free,
                UnFree,
                View,
                Msg,
                Point,
                PointClick,
                ModeOpen,
                ModeClose,
                ModeWindow,
                InfoWindow,
                StateMove,
                Prizm,
                GamePause,
                GameStart,
                GameSkillOn,
                GameSkillOff,
                Tips,
                ModeMove,
                Item,
                LoadModule,
            }

           
            /// <summary>
            /// Used as keys into Setting.Tutorial.CharaPostion and CharaPostionLandscape; the two
            /// right-hand values make Msg steps mirror the character horizontally.
            /// </summary>
            public enum CharaPosition
            {
                TopLeft,
                TopRight,
                BottomLeft,
                BottomRight
            }

            /// <summary>
            /// Used as keys into Setting.Tutorial.WindowPostion and WindowPostionLandscape to place
            /// the message window.
            /// </summary>
            public enum WindowPosition
            {
                Top,
                Bottom
            }

            // スキルチュートリアルの進行位置
            public enum SkillMode
            {
                Skill5 = 5,
            }

            // ショップチュートリアルの進行位置
            public static class Shop
            {
                public static class Item
                {
                    public const int SwitchMusicGenre = 0;
                }
            }

        #endregion

    /// <summary>
    /// Must be assigned by the caller after Initialize; setMode dereferences it without a null
    /// check and only bails out when its cachedGameObject is null.
    /// </summary>
    public PageController pageController;

    /// <summary>
    /// Must be assigned by the caller before a GamePause or GameStart step runs, because apply
    /// calls it directly.
    /// </summary>
    public GameController gameController;
    public WindowController windowController;

    /// <summary>
    /// Target guide level; a user whose saved tutorialMode is below this value still counts as
    /// being in the tutorial.
    /// </summary>
    public static Mode Main = Mode.Ver100;

    /// <summary>
    /// Fades the panel alpha, starting from its current value, in StartView and EndView.
    /// </summary>
    private EffectController<Fade> fade;

    /// <summary>
    /// True only while showTips is on screen; next sees it and closes the panel instead of
    /// stepping.
    /// </summary>
    public bool isTips = false;
    #region Value

    public UIPanel panel;
    /// <summary>
    /// When true, OnPress and Update ignore input. disableTouchAlt keeps the caller's value so that
    /// GamePause and data updates can unlock touch for a while and then restore it.
    /// </summary>
    public bool disableTouch = false;
    public bool disableTouchAlt = false;
    public UISprite background;
    public UISprite top;
    public UISprite bottom;
    public UILabel label;
    public UILabel clickLabel;
    public UILabel tips;
    public UITexture chara;

    public EffectController<OnOff> clickEffect;

    public UISprite black;
    public UITexture circle;
    public BoxCollider col;
    public BoxCollider colTop;
    public BoxCollider colBottom;
    public BoxCollider colLeft;
    public BoxCollider colRight;

    /// <summary>
    /// Index of the current step in Setting.TutorialData.Data[ID]; apply and now both read this
    /// entry, so it must stay within the list.
    /// </summary>
    public int seq = 0;
    /// <summary>
    /// Key of the running step list; showTips sets it to null so that next stops after closing.
    /// </summary>
    public string ID;
    /// <summary>
    /// Full text of the current message; animationProcess reveals growing prefixes of it, and next
    /// writes it whole when the user taps mid-reveal.
    /// </summary>
    public string text;
    /// <summary>
    /// True while a message is still being revealed. A tap then completes the text instead of
    /// advancing, and isNext counts it as remaining work.
    /// </summary>
    public bool inInput = false;

    public GameObject contents;
    public Transform contentsTransform;
    /// <summary>
    /// Rotating slot index into slideWindow; showMsg advances it before each use.
    /// </summary>
    public int slideWindowSeq;
    /// <summary>
    /// One panel, button and pair of effects per slot, built in setFrame; showMsg reuses the slots
    /// in turn.
    /// </summary>
    public SlideWinow[] slideWindow;

    /// <summary>
    /// Running offset of the slide-window container; starts at its local position and grows by
    /// Setting.Common.SlideWindow.AnimationMove on each showMsg.
    /// </summary>
    public Vector3 move;
    public WaitForSeconds time;
    #endregion

    /// <summary>
    /// Set by Play and cleared by Close; showTips does not change it.
    /// </summary>
    public bool isPlaying = false;
    public Texture Nyabe, Wonder;

    public KeyboardManager keyManager;

    /// <summary>
    /// Records that Play turned MainKeyManager off, so that Close schedules turning it back on; the
    /// window flag below does the same for WinKeyManager.
    /// </summary>
    public bool isKeyboardUsed = false;
    public bool isKeyboardUsedWindow = false;

    /// <summary>
    /// Used only by Msg steps whose own image is empty, and only when mResource.Asset.images holds
    /// this key.
    /// </summary>
    public string useDummyImage; //特別に差し込む用の画像

    #region Process Value

    /// <summary>
    /// Set when setUpdate throws; it keeps setUpdate from scheduling setUpdateEnd.
    /// </summary>
    public bool isError = false;
    /// <summary>
    /// Pending data changes keyed "Prizm", "Item", "SeqUp" and "ModeMove". apply adds to it with
    /// Dictionary.Add, which throws on a duplicate key, so it is cleared in Play, Close and
    /// setUpdateEnd before another step can add the same key.
    /// </summary>
    public Dictionary<string, object> UpdateTransaction;

    #endregion

    #region GetSet Data

    //現在の情報
    public FixedSetting.Tutorial now { get { return Setting.TutorialData.Data[ID][seq]; } }

    /// <summary>
    /// 次の情報がまだ残っているか
    /// </summary>
    /// <returns></returns>
    public bool isNext()
    {
        // Returns false only when seq is the last index and no text is still being revealed. With
        // 3 steps, seq 2 and inInput false, 3 <= 3 gives false; with inInput true it gives true,
        // because next would first complete the text.
        if (Setting.TutorialData.Data[ID].Count <= (seq + 1) && !inInput){ return false; }
        return true;
    }

    #endregion

    #region init

    /// <summary>
    /// 現在のチュートリアル状態からチュートリアルが必要か判定
    /// </summary>
    /// <returns></returns>
    public static bool isTutorial()
    {
        // Enum comparison by underlying value: with Main at Ver100, Play (4) is below it and
        // counts as tutorial, while Ver100 itself does not.
        return mResource.User.tutorialMode < Main;
    }

    /// <summary>
    /// 初期化
    /// GameObjectがものであれば、最初に呼ばれる
    /// </summary>
    public static TutorialController Initialize()
    {
        // Creates a bare GameObject, adds this component and builds all widgets; pageController
        // and gameController still have to be assigned afterwards.
        GameObject obj = new GameObject();
        TutorialController component = obj.AddComponent<TutorialController>();
        component.setFrame();
        return component;
    }

    /// <summary>
    /// フレーム設置処理
    /// 基本的な設置を行う
    /// </summary>
    private void setFrame()
    {
        // The panel is parented under the app root from the design settings and then shifted by
        // Setting.Tutorial.VRPosition.
        panel = mLayout.setPanel(gameObject, Setting.Tutorial.Design.clone.@set(mResource.Instance.root));
        panel.cachedTransform.localPosition = panel.cachedTransform.localPosition + Setting.Tutorial.VRPosition;

        // Full-screen tiled blackout, hidden at first; steps switch it on through their blackOut
        // flag, and Point steps always switch it on.
        black = mLayout.setSprite(Setting.Tutorial.BlackOut.clone
                    .@set(UIBasicSprite.Type.Tiled)
                    .@set(transform)
                    .@set(false));

        // Message window background, first placed at the bottom window position and hidden; Msg,
        // Point and showTips resize and move it later.
        background = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
        mLayout.setSprite(Setting.Tutorial.Background.clone
                                .@set(transform)
                                .@set(Setting.Tutorial.WindowPostion[WindowPosition.Bottom])
                                .@set(false)));
        // Portrait uses the design positions for the top and bottom frame sprites; landscape
        // overrides them with the landscape positions.
        if (!mResource.Instance.scene.isLandscape)
        {
            top = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
                mLayout.setSprite(Setting.Tutorial.Top.clone
                                        .@set(transform)
                                        .@set(false)));
            bottom = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
                mLayout.setSprite(Setting.Tutorial.Bottom.clone
                                        .@set(transform)
                                        .@set(false)));
        }
        else
        {
            top = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
                mLayout.setSprite(Setting.Tutorial.Top.clone
                                        .@set(Setting.Tutorial.TopLandscapePos)
                                        .@set(transform)
                                        .@set(false)));
            bottom = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
                mLayout.setSprite(Setting.Tutorial.Bottom.clone
                                        .@set(Setting.Tutorial.BottomLandscapePos)
                                        .@set(transform)
                                        .@set(false)));
        }

        #region Label

        // Smart TV box scenes get a different localized prompt and a landscape label position; all
        // other scenes use the "ClickNext" text.
        if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox)
        {
            clickLabel = mLayout.setLabel(Setting.Tutorial.ClickLabel.clone
                                    .@set(Localization.Get("ClickNextSTB"))
                                    .@set(Setting.Tutorial.LandscapeClickLabelPos)
                                    .@set(transform)
                                    .@set(false));

        }
        else
        {
            clickLabel = mLayout.setLabel(Setting.Tutorial.ClickLabel.clone
                                    .@set(Localization.Get("ClickNext"))
                                    .@set(transform)
                                    .@set(false));
        }
        // Prewarmed blinking effect on the click prompt; showClickLabel starts it and
        // unshowClickLabel pauses it.
        clickEffect = EffectController<OnOff>.Prewarm(clickLabel.gameObject, "ClickNextEffect",
            new OnOff(clickLabel, 2000, 1, 255, 0, OnOff.OnOffType.SOFT, mTransform.EASETYPE.NONE));

        if (!mResource.Instance.scene.isLandscape)
        {
            // Portrait uses the design label size; landscape scales it with
            // Setting.Tutorial.LandscapeLabelSize.
            label = mLayout.setLabel(Setting.Tutorial.Label.clone
                                    .@set(transform)
                                    .@set(false));
        }
        else
        {
            label = mLayout.setLabel(Setting.Tutorial.Label.clone
                                    .@set(new mScale(Setting.Tutorial.LandscapeLabelSize))
                                    .@set(transform)
                                    .@set(false));
        }
        // The tips label is parented to the background, so it follows the background when showTips
        // moves it.
        tips = mLayout.setLabel(Setting.Tutorial.Tips.clone.@set(background.transform));
        #endregion
        #region TextureSet

        // apply selects these two textures when a step's image string is exactly "Nyabe" or
        // "Wonder".
        Nyabe = mLayout.AlternativeImage(mLayout.AlternativeImageType.TutorialNyabe);

        Wonder = mLayout.AlternativeImage(mLayout.AlternativeImageType.TutorialWonder);

        // The character texture starts hidden, showing Nyabe at the bottom-left position, until a
        // Msg step sets it.
        chara = mLayout.setTexture(Setting.Tutorial.Chara.clone
            .@set(transform)
            .@set(false)
            .@set(Nyabe)
            .@set(Setting.Tutorial.CharaPostion[CharaPosition.BottomLeft]));

        #endregion

        #region KeyManagerSet

        // Only keyboard scenes get a guide key manager. It is published in mResource and turned
        // off at once; other methods null-check mResource.TutorialKeyManager for scenes without
        // one.
        if (mResource.Instance.scene.isUseKeyboard)
        {
            keyManager = KeyboardManager.Initialize(Setting.Flag.Control.Enable,
                                                    KeyboardManager.Group.Main,
                                                    KeyboardManager.Mode.Landscape,
                                                    transform, true, -50);
            mResource.TutorialKeyManager = keyManager;
            mResource.TutorialKeyManager.off();
        }
        #endregion

        // Created before any Play, because Play and apply use it without a null check.
        UpdateTransaction = new Dictionary<string, object>();

        // Cut-out texture that punches a visible hole in the blackout for Point steps; its depth
        // comes from the z of its design position, and the depth-cutout shader makes the hole.
        circle = mLayout.setTexture(Setting.Tutorial.Circle.clone.@set(transform).@set(false).@set(mLayout.AlternativeImage(mLayout.AlternativeImageType.CutOut)));
        circle.depth = (int)Setting.Tutorial.Circle.position.z;
        circle.shader = Shader.Find("Unlit/Depth Cutout");

        // Five colliders the size of the blackout: col covers the whole screen to block touches,
        // and the four edge colliders are resized by setCollider to frame a hole. At first only
        // col is enabled.
        col = mLayout.AddWidgetCollider(gameObject, Setting.Tutorial.BlackOut.scale, Vector3.zero, true);
        colTop = mLayout.AddWidgetCollider(gameObject, Setting.Tutorial.BlackOut.scale, Vector3.zero, true);
        colBottom = mLayout.AddWidgetCollider(gameObject, Setting.Tutorial.BlackOut.scale, Vector3.zero, true);
        colLeft = mLayout.AddWidgetCollider(gameObject, Setting.Tutorial.BlackOut.scale, Vector3.zero, true);
        colRight = mLayout.AddWidgetCollider(gameObject, Setting.Tutorial.BlackOut.scale, Vector3.zero, true);
        colTop.enabled = false;
        colBottom.enabled = false;
        colLeft.enabled = false;
        colRight.enabled = false;

        // Container for the slide windows; the loop fills one slot per
        // Setting.Common.SlideWindow.Count.
        contents = mLayout.setObject(Setting.Common.SlideWindow.Design.clone.@set(transform));
        contentsTransform = contents.transform;
        slideWindowSeq = 0;
        slideWindow = new SlideWinow[Setting.Common.SlideWindow.Count];
        for (int loop = 0; loop < Setting.Common.SlideWindow.Count; loop++)
        {
            GameObject panel = mLayout.setObject(Setting.GenericButton.SlideWindow.Panel.clone.@set(contents.transform));

            //GenericButton生成
            GenericButton button = GenericButton.Initialize(0, gameObject, "setMode", string.Empty, "button", (string.Empty),
                                                        GenericButton.Mode.SlideWindow, Setting.ColorSet.Blue.c, false
                                                        , panel.transform, new Vector3(0f, 0f, -5f));
            // Lighting is turned off here and turned back on in showMsg once the slot's contents
            // are set.
            mUtil.disableLight(button.gameObject);


            EffectController<SlideWindowEffect> fadeIn, fadeOut;

            // The effect names carry the slot index so each slot has its own pair; Manual and
            // NeverSleep are passed so showMsg can drive and poll them.
            fadeIn = EffectController<SlideWindowEffect>.Prewarm(this.gameObject, "SlideWindowFadeIn" + loop, new SlideWindowEffect(), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
            fadeOut = EffectController<SlideWindowEffect>.Prewarm(this.gameObject, "SlideWindowFadeOut" + loop, new SlideWindowEffect(), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);

            slideWindow[loop] = new SlideWinow(panel, button, fadeIn, fadeOut);
        }
        // Taken after the slots are added, as the starting point for the slide offsets.
        move = contents.transform.localPosition;

        #region Effect

        // Prewarmed fade on the whole panel, replayed with new alpha ranges by StartView and
        // EndView.
        fade = EffectController<Fade>.Prewarm(gameObject, "TutorialOutFade", new Fade(panel, 0, 255, mTransform.EASETYPE.NONE));

        #endregion

        // The guide starts invisible and inactive; StartView activates it and fades it in.
        panel.alpha = 0;
        panel.gameObject.SetActive(false);
        isPlaying = false;
    }

    /// <summary>
    /// 初期化
    /// 基本的な取得を行う
    /// </summary>
    public override void init()
    {
        // Normalizes the saved guide level. Users already at Ver100 get their step counter reset
        // to 0.
        if (mResource.User.tutorialMode == Mode.Ver100)
        {
            if (mResource.User.tutorialModeSeq > 0) { mResource.User.tutorialModeSeq = 0; }
        }

        // Any level between Play and Ver100 (Skill through Present) becomes Ver100; for example
        // Shop (7) is above Play (4) and is raised to Ver100.
        if (mResource.User.tutorialMode > Mode.Play && mResource.User.tutorialMode <= Mode.Ver100)
        {
            mResource.User.tutorialMode = Mode.Ver100;
        }

        // An unset level also becomes Ver100, so after init only FreePlay, VSPlay and Play remain
        // below Main.
        if (mResource.User.tutorialMode == Mode.None)
        {
            mResource.User.tutorialMode = Mode.Ver100;
        }

        // Raises the same five levels again, Skill through Present, so they also end at Ver100.
        if (mResource.User.tutorialMode == Mode.Skill
            || mResource.User.tutorialMode == Mode.Unit
            || mResource.User.tutorialMode == Mode.Support
            || mResource.User.tutorialMode == Mode.Shop
            || mResource.User.tutorialMode == Mode.Present)
        {
            mResource.User.tutorialMode = Mode.Ver100;
        }

        // For finished users, makes sure each of the six main modes is allowed.
        if (mResource.User.tutorialMode >= Mode.Ver100)
        {
            //チュートリアルが終わってるのに解放されてないのは解放コードが反映されてなかった時があったから
            if (!mResource.User.isAllowMode(ModeData.Mode.Play)) { mResource.User.setAllowMode(ModeData.Mode.Play); }
            if (!mResource.User.isAllowMode(ModeData.Mode.Status)) { mResource.User.setAllowMode(ModeData.Mode.Status); }
            if (!mResource.User.isAllowMode(ModeData.Mode.Item)) { mResource.User.setAllowMode(ModeData.Mode.Item); }
            if (!mResource.User.isAllowMode(ModeData.Mode.Scout)) { mResource.User.setAllowMode(ModeData.Mode.Scout); }
            if (!mResource.User.isAllowMode(ModeData.Mode.Shop)) { mResource.User.setAllowMode(ModeData.Mode.Shop); }
            if (!mResource.User.isAllowMode(ModeData.Mode.Other)) { mResource.User.setAllowMode(ModeData.Mode.Other); }
        }
    }

    #endregion

    #region Play
    /// <summary>
    /// Shorthand for set with no override image.
    /// </summary>
    public void set(string id)
    {
        set(id, null);
    }
    /// <summary>
    /// Plays a guide at most once per user. The ID is marked as seen before Play runs, so it stays
    /// marked even if Play then finds no data for it and returns.
    /// </summary>
    public void set(string id, string image)
    {
        if (mResource.User.isTutorial(id)) { return; }
        mResource.User.setTutorial(id);
        Play(id, image);
    }

    /// <summary>
    /// Plays regardless of history, then removes the seen mark and saves tutorialData in
    /// PlayerPrefs under a SHA-256 key built from the state flag and language, so the guide can
    /// play again.
    /// </summary>
    public void debug(string id)
    {
        Play(id);
        mResource.User.delTutorial(id);
        PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.Tutorial + mResource.Instance.lang.ToString()), mResource.User.tutorialData);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Overloads that fill in no image, touch enabled or a start step of 0.
    /// </summary>
    public void Play(string id)
    {
        Play(id, null, false, 0);
    }
    public void Play(string id, string image, int defSeq = 0)
    {
        Play(id, image, false, defSeq);
    }
    public void Play(string id, bool disableTouch, int defSeq = 0)
    {
        Play(id, null, disableTouch, defSeq);
    }
    /// <summary>
    /// Silently does nothing for a null or empty ID, an unknown ID or an empty step list. defSeq is
    /// not checked and must be a valid index, because apply reads that entry at once.
    /// </summary>
    public void Play(string id, string image, bool disableTouch, int defSeq = 0)
    {
        if (string.IsNullOrEmpty(id)) { return; }
        if (!Setting.TutorialData.Data.ContainsKey(id)) { return; }
        if (Setting.TutorialData.Data[id].Count <= 0) { return; }
        // Remembered for the whole run; Msg steps without their own image fall back to it.
        useDummyImage = image;

        mResource.Audio.audioPlay("Info");

        // Both fields take the caller's value so that GameStart and setUpdateEnd restore it after
        // temporary unlocks.
        this.disableTouch = disableTouch;
        disableTouchAlt = this.disableTouch;
        // Turns off the app's other key managers while the guide owns input, and flags each one so
        // that Close turns it back on.
        if (mResource.MainKeyManager != null && mResource.MainKeyManager.enabled)
        {
            mResource.MainKeyManager.off();
            isKeyboardUsed = true;
        }
        if (mResource.WinKeyManager != null && mResource.WinKeyManager.enabled)
        {
            mResource.WinKeyManager.off();
            isKeyboardUsedWindow = true;
        }

        ID = id;
        seq = defSeq;

        // Cleared before apply, because the first step may immediately add keys.
        UpdateTransaction.Clear();
        apply();
        // Runs after apply, so the prompt is shown and blinking at the start of every run, even
        // when apply hid it.
        showClickLabel();
        isPlaying = true;
    }

    /// <summary>
    /// Slide-window and LoadModule entry point. An empty mode just advances; a known name loads
    /// that module through pageController. Any non-empty name, known or not, clears both keyboard
    /// flags, so Close will not turn those key managers back on.
    /// </summary>
    public void setMode(string mode)
    {
        if (pageController.cachedGameObject == null) { return; }
        if (mResource.TutorialKeyManager != null) { mResource.TutorialKeyManager.off(); }
        if (string.IsNullOrEmpty(mode))
        {
            next();
        }
        else
        {
            isKeyboardUsed = false;
            isKeyboardUsedWindow = false;
            if (mode == "Home") { pageController.loadModule(ModeData.Mode.Play); }
            if (mode == "Unit") { pageController.loadModule(ModeData.Mode.Status); }
            if (mode == "Item") { pageController.loadModule(ModeData.Mode.Item); }
            if (mode == "Scout") { pageController.loadModule(ModeData.Mode.Scout); }
            if (mode == "Shop") { pageController.loadModule(ModeData.Mode.Shop); }
            if (mode == "Other") { pageController.loadModule(ModeData.Mode.Other); }
            if (mode == "Register") { pageController.loadModule(ModeData.Mode.Other_EmailChange); }

            if (mode == "FreePlay") { pageController.loadModule(ModeData.Mode.Play_Practice_MusicSelect); }
            if (mode == "BattleTower") { pageController.loadModule(ModeData.Mode.Play_Tower_MapSelect); }
            if (mode == "Colosseum") { pageController.loadModule(ModeData.Mode.Play_Col_ModeSelect); }
        }
    }

    /// <summary>
    /// Allows or forbids one of six modes by name; any other name, including the names only setMode
    /// accepts, does nothing.
    /// </summary>
    public void setModeOpen(string mode, bool flag)
    {
        if (mode == "Home") { setModeOpenProcess(ModeData.Mode.Play, flag); }
        if (mode == "Unit") { setModeOpenProcess(ModeData.Mode.Status, flag); }
        if (mode == "Item") { setModeOpenProcess(ModeData.Mode.Item, flag); }
        if (mode == "Scout") { setModeOpenProcess(ModeData.Mode.Scout, flag); }
        if (mode == "Shop") { setModeOpenProcess(ModeData.Mode.Shop, flag); }
        if (mode == "Other") { setModeOpenProcess(ModeData.Mode.Other, flag); }
    }

    /// <summary>
    /// True only during live gameplay: Game mode, not paused and in PLAYING state. apply uses it to
    /// hide the click prompt during play.
    /// </summary>
    bool isGameMode()
    {
        if (mResource.Mode.mode != ModeData.Mode.Game) { return false; }
        if (mResource.Status.chk(Setting.Flag.State.GamePause)) { return false; }
        if (mResource.Game.state != GameData.GameState.PLAYING) { return false; }
        return true;
    }

    /// <summary>
    /// Updates the footer button if one exists, then changes the user's allowed modes and saves
    /// allowMode in PlayerPrefs under a hashed, language-specific key.
    /// </summary>
    void setModeOpenProcess(ModeData.Mode mode, bool flag)
    {
        if (pageController != null && pageController.footerModule != null)
        {
            pageController.footerModule.setDisable(mode, !flag);
        }
        if (flag) { mResource.User.setAllowMode(mode); }
        else { mResource.User.delAllowMode(mode); }
        PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.AllowMode + mResource.Instance.lang.ToString()), mResource.User.allowMode);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows a one-off tip without a step list. ID null and isTips true make the next tap close it.
    /// The click prompt is not changed here, and unsetCollider makes col block touches outside the
    /// tip.
    /// </summary>
    public void showTips(string msg,bool blackOut, Vector3 position)
    {
        mResource.Audio.audioPlay("Info");
        ID = null;
        seq = 0;
        isTips = true;
        // The tip reuses the message background, resized to the tips scale and placed at the given
        // position.
        background.width = (int)Setting.Tutorial.TipsBackgroundScale.x;
        background.height = (int)Setting.Tutorial.TipsBackgroundScale.y;
        background.transform.localPosition = position;
        tips.text = msg;
        hiddenMsg();
        black.cachedGameObject.SetActive(blackOut);
        chara.cachedGameObject.SetActive(false);
        label.cachedGameObject.SetActive(false);
        background.cachedGameObject.SetActive(true);
        tips.cachedGameObject.SetActive(true);
        circle.cachedGameObject.SetActive(false);
        contents.SetActive(false);
        unsetCollider();
        StartView();
    }

    #endregion

    #region Apply
    /// <summary>
    /// 現在の処理を実行する
    /// </summary>
    public void apply()
    {
        // Cleared here so that a tip left open does not turn the next tap into a close.
        isTips = false;
        //チュートリアルの時だけ
        inInput = false;

        #region 進行処理が不足している時
        // Dispatch on the current step's type. Free, UnFree, ModeOpen, ModeClose, GamePause and
        // GameStart call next themselves, so runs of such steps chain within one call. Prizm,
        // Item, StateMove and ModeMove advance later through setUpdateEnd.
        if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.None)
        {
            // Outside live gameplay the prompt is shown if hidden; during live gameplay it is
            // hidden if shown.
            if (!isGameMode() && !clickLabel.cachedGameObject.activeSelf)
            {
                showClickLabel();
            }
            else if (isGameMode() && clickLabel.cachedGameObject.activeSelf)
            {
                unshowClickLabel();
            }
            

            // Each frame is shown only when it is hidden, the blackout is off and the prompt is
            // visible; a frame that is already visible is hidden. The same pattern follows in each
            // visible branch.
            if (!top.gameObject.activeSelf && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { top.gameObject.SetActive(true); }
            else if (top.gameObject.activeSelf) { top.gameObject.SetActive(false); }

            if (!bottom.gameObject.activeSelf && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { bottom.gameObject.SetActive(true); }
            else if (bottom.gameObject.activeSelf) { bottom.gameObject.SetActive(false); }
        }
        #endregion
        else
        {
            #region 閲覧用
            // View shows nothing but the optional blackout and waits for a tap; it does not
            // advance by itself.
            if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.View)
            {
                hiddenMsg();
                black.cachedGameObject.SetActive(Setting.TutorialData.Data[ID][seq].tutorial.blackOut);
                chara.cachedGameObject.SetActive(false);
                label.cachedGameObject.SetActive(false);
                background.cachedGameObject.SetActive(false);
                tips.cachedGameObject.SetActive(false);
                circle.cachedGameObject.SetActive(false);
                contents.SetActive(false);

                if (!isGameMode() && !clickLabel.cachedGameObject.activeSelf)
                {
                    showClickLabel();
                }
                else if (isGameMode() && clickLabel.cachedGameObject.activeSelf)
                {
                    unshowClickLabel();
                }


                if (!top.gameObject.activeSelf && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { top.gameObject.SetActive(true); }
                else if (top.gameObject.activeSelf) { top.gameObject.SetActive(false); }

                if (!bottom.gameObject.activeSelf && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { bottom.gameObject.SetActive(true); }
                else if (bottom.gameObject.activeSelf) { bottom.gameObject.SetActive(false); }

                unsetCollider();
                StartView();
            }
            #endregion
            else
            {
                #region 操作開始用
                // Free lets the user touch the screen underneath and moves on at once. col is
                // switched off after unsetCollider because unsetCollider itself turns col on.
                if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.Free)
                {
                    hiddenMsg();
                    black.cachedGameObject.SetActive(Setting.TutorialData.Data[ID][seq].tutorial.blackOut);
                    chara.cachedGameObject.SetActive(false);
                    label.cachedGameObject.SetActive(false);
                    background.cachedGameObject.SetActive(false);
                    tips.cachedGameObject.SetActive(false);
                    circle.cachedGameObject.SetActive(false);
                    contents.SetActive(false);
                    unsetCollider();
                    col.enabled = false;
                    StartView();
                    next();
                }
                #endregion
                #region 操作整地化
                else
                {
                    // UnFree turns the full-screen blocker on and moves on at once, leaving the
                    // other widgets as they were.
                    if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.UnFree)
                    {
                        //操作できないようにしている所
                        col.enabled = true;
                        next();
                    }
                    else
                    {
                        #region メッセージ表示用
                        // Msg shows the character and the message window, placed from the step's
                        // winPos and charaPos in the portrait or landscape tables, with the label
                        // offset from the window.
                        if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.Msg)
                        {
                            #region Position
                            if (!mResource.Instance.scene.isLandscape)
                            {
                                background.width = (int)Setting.Tutorial.Background.scale.x;
                                background.height = (int)Setting.Tutorial.Background.scale.y;
                                background.cachedTransform.localPosition = mLayout.align(Setting.Tutorial.WindowPostion[Setting.TutorialData.Data[ID][seq].tutorial.winPos]);
                                chara.cachedTransform.localPosition = mLayout.align(Setting.Tutorial.CharaPostion[Setting.TutorialData.Data[ID][seq].tutorial.charaPos]);
                                label.cachedTransform.localPosition = background.cachedTransform.localPosition + Setting.Tutorial.LabelOffset;
                            }
                            else
                            {
                                background.width = (int)Setting.Tutorial.LandscapeScale.x;
                                background.height = (int)Setting.Tutorial.LandscapeScale.y;
                                background.cachedTransform.localPosition = mLayout.align(Setting.Tutorial.WindowPostionLandscape[Setting.TutorialData.Data[ID][seq].tutorial.winPos]);
                                chara.cachedTransform.localPosition = mLayout.align(Setting.Tutorial.CharaPostionLandscape[Setting.TutorialData.Data[ID][seq].tutorial.charaPos]);
                                label.cachedTransform.localPosition = background.cachedTransform.localPosition + Setting.Tutorial.LabelOffsetLandscape;
                            }
                            #endregion
                            #region Direction
                            // Characters on the right side are mirrored horizontally; left
                            // positions are drawn as is.
                            if (Setting.TutorialData.Data[ID][seq].tutorial.charaPos == CharaPosition.BottomRight
                                || Setting.TutorialData.Data[ID][seq].tutorial.charaPos == CharaPosition.TopRight)
                            {
                                chara.flip = UIBasicSprite.Flip.Horizontally;
                            }
                            else
                            {
                                chara.flip = UIBasicSprite.Flip.Nothing;
                            }
                            #endregion
                            #region TextureSet
                            // Chooses the texture in this order: the step's own image (the two
                            // built-ins first, then the asset table), then the run's override
                            // image, otherwise none. A step image that is not found keeps whatever
                            // texture was there before.
                            if (!string.IsNullOrEmpty(Setting.TutorialData.Data[ID][seq].tutorial.image))
                            {
                                chara.cachedGameObject.SetActive(true);
                                if (Setting.TutorialData.Data[ID][seq].tutorial.image == "Nyabe")
                                {
                                    chara.mainTexture = Nyabe;
                                }
                                else if (Setting.TutorialData.Data[ID][seq].tutorial.image == "Wonder")
                                {
                                    chara.mainTexture = Wonder;
                                }
                                else if (mResource.Asset.images.ContainsKey(Setting.TutorialData.Data[ID][seq].tutorial.image))
                                {
                                    chara.mainTexture = mResource.Asset.images[Setting.TutorialData.Data[ID][seq].tutorial.image];
                                }
                            }
                            //特定のチュートリアルで指定した特別画像
                            else if (!string.IsNullOrEmpty(useDummyImage) && mResource.Asset.images.ContainsKey(useDummyImage))
                            {
                                chara.mainTexture = mResource.Asset.images[useDummyImage];
                            }
                            else
                            {
                                chara.cachedGameObject.SetActive(false);
                            }
                            #endregion
                            #region 1文字ずつ文字を入れるように出力(文字の間に特殊な処理文字を挟みたいため、自作文字送り)
                            // Starts the reveal: the label is cleared, the full text is stored and
                            // inInput is set. The glyphs are requested from the font up front so
                            // the reveal does not have to build them partway through.
                            label.text = string.Empty;
                            text = Setting.TutorialData.Data[ID][seq].text.text;
                            inInput = true;
                            label.trueTypeFont.RequestCharactersInTexture(text, label.fontSize, label.fontStyle);
                            #endregion
                            #region Showing
                            // hiddenMsg hides any slide-window buttons before the message is
                            // shown.
                            hiddenMsg();
                            black.cachedGameObject.SetActive(Setting.TutorialData.Data[ID][seq].tutorial.blackOut);
                            chara.cachedGameObject.SetActive(true);
                            label.cachedGameObject.SetActive(true);
                            background.cachedGameObject.SetActive(true);
                            tips.cachedGameObject.SetActive(false);
                            circle.cachedGameObject.SetActive(false);
                            contents.SetActive(false);
                            if (!isGameMode() && !clickLabel.cachedGameObject.activeSelf)
                            {
                                showClickLabel();
                            }
                            else if (isGameMode() && clickLabel.cachedGameObject.activeSelf)
                            {
                                unshowClickLabel();
                            }
                            if (!top.gameObject.activeSelf && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { top.gameObject.SetActive(true); }
                            else if (top.gameObject.activeSelf) { top.gameObject.SetActive(false); }
                            if (!bottom.gameObject.activeSelf && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { bottom.gameObject.SetActive(true); }
                            else if (bottom.gameObject.activeSelf) { bottom.gameObject.SetActive(false); }
                            unsetCollider();
                            StartView();
                            #endregion
                            //抜ける前にメッセージ表示処理
                            StartCoroutine(animationProcess());
                        }
                        #endregion
                        #region 操作導線表示用
                        else
                        {
                            // Point and PointClick dim the screen and cut a circle at the step's
                            // position and size (using the landscape values in landscape). When
                            // the step has text, a mini window shows it through the same reveal.
                            if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.Point
                                           || Setting.TutorialData.Data[ID][seq].tutorial.type == Type.PointClick)
                            {
                                if (!string.IsNullOrEmpty(Setting.TutorialData.Data[ID][seq].text.text))
                                {
                                    if (!mResource.Instance.scene.isLandscape)
                                    {
                                        background.width = (int)Setting.Tutorial.MiniWindowScale.x;
                                        background.height = (int)Setting.Tutorial.MiniWindowScale.y;
                                        background.cachedTransform.localPosition = mLayout.align(Setting.TutorialData.Data[ID][seq].tutorial.winManuPos);
                                        label.cachedTransform.localPosition = background.cachedTransform.localPosition + Setting.Tutorial.LabelOffsetMini;
                                    }
                                    else
                                    {
                                        background.width = (int)Setting.Tutorial.MiniWindowLandscapeScale.x;
                                        background.height = (int)Setting.Tutorial.MiniWindowLandscapeScale.y;
                                        background.cachedTransform.localPosition = mLayout.align(Setting.TutorialData.Data[ID][seq].tutorial.winManuPosLand);
                                        label.cachedTransform.localPosition = background.cachedTransform.localPosition + Setting.Tutorial.LabelOffsetLandscapeMini;
                                    }
                                    #region Msg
                                    label.text = string.Empty;
                                    text = Setting.TutorialData.Data[ID][seq].text.text;
                                    inInput = true;
                                    label.trueTypeFont.RequestCharactersInTexture(text, label.fontSize, label.fontStyle);
                                    #endregion
                                }
                                #region Scale
                                if (!mResource.Instance.scene.isLandscape)
                                {
                                    circle.width = (int)Setting.TutorialData.Data[ID][seq].tutorial.scale.x;
                                    circle.height = (int)Setting.TutorialData.Data[ID][seq].tutorial.scale.y;
                                    circle.cachedTransform.localPosition = mLayout.align(Setting.TutorialData.Data[ID][seq].tutorial.position);
                                }
                                else
                                {
                                    circle.width = (int)Setting.TutorialData.Data[ID][seq].tutorial.scaleLand.x;
                                    circle.height = (int)Setting.TutorialData.Data[ID][seq].tutorial.scaleLand.y;
                                    circle.cachedTransform.localPosition = mLayout.align(Setting.TutorialData.Data[ID][seq].tutorial.positionLand);
                                }
                                #endregion
                            #region Showing
                                hiddenMsg();
                                // The blackout is forced on here regardless of the step's blackOut
                                // flag, so the top and bottom frame checks below never show the
                                // frames.
                                black.cachedGameObject.SetActive(true);
                                chara.cachedGameObject.SetActive(false);
                                tips.cachedGameObject.SetActive(false);
                                circle.cachedGameObject.SetActive(true);
                                contents.SetActive(false);

                                if (!string.IsNullOrEmpty(Setting.TutorialData.Data[ID][seq].text.text))
                                {
                                    label.cachedGameObject.SetActive(true);
                                    background.cachedGameObject.SetActive(true);
                                }
                                else
                                {
                                    label.cachedGameObject.SetActive(false);
                                    background.cachedGameObject.SetActive(false);
                                }

                                if (!isGameMode() && !clickLabel.cachedGameObject.activeSelf)
                                {
                                    showClickLabel();
                                }
                                else if (isGameMode() && clickLabel.cachedGameObject.activeSelf)
                                {
                                    unshowClickLabel();
                                }



                                if (!top.gameObject.activeSelf
                                    && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { top.gameObject.SetActive(true); }
                                else if (top.gameObject.activeSelf) { top.gameObject.SetActive(false); }

                                if (!bottom.gameObject.activeSelf
                                    && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { bottom.gameObject.SetActive(true); }
                                else if (bottom.gameObject.activeSelf) { bottom.gameObject.SetActive(false); }

                                // PointClick frames the circle with the four edge colliders, so
                                // only touches inside the hole reach the UI below. Point keeps the
                                // full blocker, so only the guide itself receives taps.
                                if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.PointClick)
                                {
                                    if (!mResource.Instance.scene.isLandscape)
                                    {
                                        setCollider(circle.cachedTransform.localPosition, Setting.TutorialData.Data[ID][seq].tutorial.scale);
                                    }
                                    else
                                    {
                                        setCollider(circle.cachedTransform.localPosition, Setting.TutorialData.Data[ID][seq].tutorial.scaleLand);
                                    }
                                }
                                else
                                {
                                    unsetCollider();
                                }

                                StartView();
                                #endregion
                                if (!string.IsNullOrEmpty(Setting.TutorialData.Data[ID][seq].text.text))
                                {
                                    //抜ける前にメッセージ表示処理
                                    StartCoroutine(animationProcess());
                                }
                            }
                            #endregion
                            else
                            {
                                #region サブウィンドウ表示用
                                // ModeWindow and InfoWindow disable this component, which stops
                                // Update and OnPress, and disable the slot buttons. The slide
                                // window is then handed to mResource.Thread.frameTask, and showMsg
                                // re-enables everything and advances after its animation.
                                if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.ModeWindow || Setting.TutorialData.Data[ID][seq].tutorial.type == Type.InfoWindow)
                                {
                                    mResource.Audio.audioPlay("Info");
                                    enabled = false;
                                    setState(false);
                                    black.cachedGameObject.SetActive(Setting.TutorialData.Data[ID][seq].tutorial.blackOut);
                                    chara.cachedGameObject.SetActive(false);
                                    label.cachedGameObject.SetActive(false);
                                    tips.cachedGameObject.SetActive(false);
                                    background.cachedGameObject.SetActive(false);
                                    circle.cachedGameObject.SetActive(false);
                                    contents.SetActive(true);

                                    // Both branches end in unshowClickLabel, so the prompt is left
                                    // hidden while a window is up.
                                    if (!isGameMode() && !clickLabel.cachedGameObject.activeSelf)
                                    {
                                        unshowClickLabel();
                                    }
                                    else if (isGameMode() && clickLabel.cachedGameObject.activeSelf)
                                    {
                                        unshowClickLabel();
                                    }


                                    if (!top.gameObject.activeSelf
                                        && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { top.gameObject.SetActive(true); }
                                    else if (top.gameObject.activeSelf) { top.gameObject.SetActive(false); }

                                    if (!bottom.gameObject.activeSelf
                                        && !black.cachedGameObject.activeSelf && clickLabel.cachedGameObject.activeSelf) { bottom.gameObject.SetActive(true); }
                                    else if (bottom.gameObject.activeSelf) { bottom.gameObject.SetActive(false); }
                                    unsetCollider();
                                    StartView();
                                    // ModeWindow passes the step's data as the button data;
                                    // InfoWindow passes an empty string. The button starts
                                    // disabled (false) until setState(true) runs.
                                    mResource.Thread.frameTask = 
                                        showMsg(Setting.TutorialData.Data[ID][seq].text.text,
                                                        Setting.TutorialData.Data[ID][seq].tutorial.image,
                                                        Setting.TutorialData.Data[ID][seq].tutorial.type == Type.ModeWindow
                                                        ? Setting.TutorialData.Data[ID][seq].tutorial.data : string.Empty
                                                        ,false);
                                }
                                #endregion
                                #region モード変更時の挙動用
                                else
                                {
                                    //モード表示の時の挙動生成
                                    if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.ModeOpen)
                                    {
                                        // ModeOpen and ModeClose take a mode name from the step's
                                        // data and advance at once.
                                        setModeOpen(Setting.TutorialData.Data[ID][seq].tutorial.data, true);
                                        next();
                                    }
                                    else
                                    {
                                        if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.ModeClose)
                                        {
                                            setModeOpen(Setting.TutorialData.Data[ID][seq].tutorial.data, false);
                                            next();
                                        }
                                        else
                                        {

                                            // GamePause saves the current touch lock and unlocks
                                            // touch before calling setPause(false); the following
                                            // GameStart restores the saved lock and unpauses.
                                            if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.GamePause)
                                            {
                                                disableTouchAlt = disableTouch;
                                                disableTouch = false;
                                                gameController.setPause(false);
                                                next();
                                            }
                                            else
                                            {
                                                if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.GameStart)
                                                {
                                                    disableTouch = disableTouchAlt;
                                                    gameController.unsetPause();
                                                    next();
                                                }
                                                else
                                                {
                                                    // Prizm queues an amount to add plus a step-counter
                                                    // increment and starts the save. enabled is set
                                                    // first because setUpdateStart returns when the
                                                    // component is disabled. int.Parse throws on
                                                    // non-numeric data.
                                                    if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.Prizm)
                                                    {
                                                        enabled = true;
                                                        UpdateTransaction.Add("Prizm", int.Parse(Setting.TutorialData.Data[ID][seq].tutorial.data));
                                                        UpdateTransaction.Add("SeqUp", null);
                                                        setUpdateStart(true);
                                                    }
                                                    else
                                                    {
                                                        // Item queues the item ID from the step's data
                                                        // together with a step-counter increment.
                                                        if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.Item)
                                                        {
                                                            enabled = true;
                                                            UpdateTransaction.Add("Item", Setting.TutorialData.Data[ID][seq].tutorial.data);
                                                            UpdateTransaction.Add("SeqUp", null);
                                                            setUpdateStart(true);
                                                        }
                                                        else
                                                        {
                                                            // LoadModule asks setMode to load the named module
                                                            // and then closes the guide; an empty name makes
                                                            // setMode advance instead.
                                                            if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.LoadModule)
                                                            {
                                                                enabled = true;
                                                                setMode(Setting.TutorialData.Data[ID][seq].tutorial.data);
                                                                Close();
                                                            }
                                                            else
                                                            {
                                                                // StateMove queues only the step-counter increment.
                                                                if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.StateMove)
                                                                {
                                                                    enabled = true;
                                                                    UpdateTransaction.Add("SeqUp", null);
                                                                    setUpdateStart(true);
                                                                }
                                                                else
                                                                {
                                                                    // ModeMove queues a new guide level (dic is the same
                                                                    // dictionary as UpdateTransaction) without a counter
                                                                    // increment. Types not matched in this chain, such
                                                                    // as Tips, GameSkillOn and GameSkillOff, do nothing
                                                                    // here.
                                                                    if (Setting.TutorialData.Data[ID][seq].tutorial.type == Type.ModeMove)
                                                                    {
                                                                        enabled = true;
                                                                        Dictionary<string, object> dic = UpdateTransaction;
                                                                        dic.Add("ModeMove", int.Parse(Setting.TutorialData.Data[ID][seq].tutorial.data));
                                                                        setUpdateStart(true);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                }
                #endregion
            }
        }
    }
    #endregion

    #region WindowProssessing

    /// <summary>
    /// 次へいく、最後になれば終了する
    /// </summary>
    public void next()
    {
        // A tip closes here, and because showTips left ID null, the next check returns at once.
        if(isTips) { Close(); }
        if (ID == null){ return; }
        if (!Setting.TutorialData.Data.ContainsKey(ID)) { return; }
        // Closes on the last step once no reveal is running. With 2 steps and a Msg at seq 0: the
        // first tap completes the text, the second moves to seq 1, and a tap there after its text
        // is done closes the guide.
        if ((Setting.TutorialData.Data[ID].Count <= (seq + 1)) && !inInput) { Close(); }//終了
        else
        {
            // A tap during a reveal writes the full text and clears inInput, which stops
            // animationProcess at its next check.
            if (inInput)
            {
                label.text = text;
                inInput = false;
            }
            else
            {
                seq++;
                apply();
            }
        }
    }

    /// <summary>
    /// 文字送り処理
    /// 文字が確定するまで終了しない
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator animationProcess()
    {
        // Reveals text one prefix at a time. Nothing runs for empty text or when no reveal was
        // started.
        if (text.Length < 1 || !inInput) { yield break; }
        int loop = 0;
        // The loop runs up to text.Length inclusive, so the last pass shows the whole string. For
        // "ab" it shows "", "a" and "ab", each followed by a wait of
        // Setting.Infomation.AnimationWait milliseconds.
        while (loop <= text.Length)
        {
            if (!inInput) { yield break; }
            // At a '[' the index jumps to the matching ']' without updating the label, so a tag
            // appears whole. For "[b]x" the label goes straight from "" to "[b]" and then "[b]x".
            if (loop < text.Length && text.Substring(loop, 1) == "[")
            {
                //テキスト装飾された文字はとばす
                while (text.Substring(loop, 1) != "]" && loop < text.Length) { loop++; }
            }
            else
            {
                label.text = text.Substring(0, loop);
            }
            yield return new WaitForSeconds(mUtil.ms2s((float)Setting.Infomation.AnimationWait));
            loop++;
        }
        // Reached only when the reveal ran to the end without being cut short by a tap.
        inInput = false;
    }

    /// <summary>
    /// ウィンドウの表示処理
    /// </summary>
    /// <param name="msg1"></param>
    /// <returns></returns>
    public virtual IEnumerator showMsg(string msg1, string image, object data, bool enable)
    {
        // The yields between stages spread the setup over several frames.
        yield return null;

        // Rotates through the slots: with 3 slots the index goes 0, 1, 2, 0. Starting from 0, the
        // first call uses slot 1.
        if (slideWindowSeq >= Setting.Common.SlideWindow.Count - 1) { slideWindowSeq = 0; }
        else { slideWindowSeq++; }

        // This local seq is the slot index and hides the step-index field inside this coroutine.
        int seq = slideWindowSeq;

        // Places the slot one AnimationMove beyond the current offset, mirrored against the
        // container so that after the container moves the slot lands at the design position. The
        // offset is then advanced for the next window.
        slideWindow[seq].transform.localPosition = mLayout.Normalize(-(move + Setting.Common.SlideWindow.AnimationMove) + Setting.Common.SlideWindow.Design.position);

        move = move + Setting.Common.SlideWindow.AnimationMove;
        yield return null;
        #region Button

        slideWindow[seq].button.label.text = msg1;
        slideWindow[seq].button.icon.spriteName = image;
        slideWindow[seq].button.data = data;

        // apply passes false, so the button stays inert until setState(true) after the slide.
        slideWindow[seq].button.enabled = enable;
        #endregion
        yield return null;

        // Width is fitted a frame after the text is set.
        mLayout.setLabelWidth(Setting.GenericButton.SlideWindow.Button.labelDesign, slideWindow[seq].button.label);
        yield return null;
        mUtil.enableLight(slideWindow[seq].button.cachedGameObject);

        #region Process
        // Fades the slot's background, icon and label from 0 to 255 and moves the container from
        // move to move plus Setting.Game.BonusWindow.AnimationMove, easing out over the configured
        // time.
        slideWindow[seq].fadeIn.Play(contents,contentsTransform,(long)Setting.Common.SlideWindow.AnimationTime,
        slideWindow[seq].fadeIn.clone.@set(slideWindow[seq].button.bg,slideWindow[seq].button.icon,
                                           slideWindow[seq].button.label,0,255,move,move + Setting.Game.BonusWindow.AnimationMove,mTransform.EASETYPE.QUAD_OUT),
        EffectController.TimeResource.Time
        );

        // Polls the effect until it stops reporting next, that is until the animation ends.
        while (slideWindow[seq].fadeIn.next)
        {
            yield return null;
        }
        #endregion

        // After the animation the component and slot buttons are re-enabled and the step advances,
        // so a window step does not wait for a tap.
        enabled = true;
        setState(true);
        next();

    }

    /// <summary>
    /// Does nothing unless the slide-window container is active; otherwise hides every visible slot
    /// button and turns the guide key manager off.
    /// </summary>
    public void hiddenMsg()
    {
        if (!contents.activeSelf) { return; }
        for (int loop = 0; loop < Setting.Common.SlideWindow.Count; loop++)
        {
            if (slideWindow[loop].button.cachedGameObject.activeSelf)
            {
                slideWindow[loop].button.cachedGameObject.SetActive(false);
            }
        }
        if (mResource.TutorialKeyManager != null)
        {
            mResource.TutorialKeyManager.off();


            // Turns the key manager off again after 0.3 s through Unity's Invoke, which looks the
            // method up by name, so the method name must stay exactly as written.
            Invoke("InvokeSlideWindowHide", 0.3f);
        }
    }

    public void InvokeSlideWindowHide()
    {
        mResource.TutorialKeyManager.off();
    }
    /// <summary>
    /// Enables or disables only slot buttons that are visible and carry data. With a key manager
    /// present, it schedules turning keys back on after 0.3 s for either flag.
    /// </summary>
    void setState(bool flag)
    {
        for (int loop = 0; loop < Setting.Common.SlideWindow.Count; loop++)
        {
            if (slideWindow[loop].button.cachedGameObject.activeSelf && slideWindow[loop].button.data != null)
            {
                slideWindow[loop].button.enabled = flag;
            }
        }

        if (mResource.TutorialKeyManager != null)
        {
            Invoke("InvokeSlideWindow", 0.3f);
        }
    }

    public void InvokeSlideWindow()
    {
        // Turns the guide key manager on with the down arrow as its starting key.
        mResource.TutorialKeyManager.on(KeyCode.DownArrow);
    }

    /// <summary>
    /// Called for presses on this object's colliders; only the press-down advances. It is ignored
    /// while the component is disabled or touch is locked.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (!enabled || disableTouch) { return; }
        if (isDown)
        {
            next();
        }
    }

    /// <summary>
    /// Shows the prompt and starts its blink only if it is not already running, so repeated calls
    /// do not restart it.
    /// </summary>
    void showClickLabel()
    {
        if (!clickLabel.cachedGameObject.activeSelf)
        {
            clickLabel.cachedGameObject.SetActive(true);
        }

        if (!clickEffect.isPlaying())
        {
            clickEffect.Play(0, clickEffect.clone, EffectController.TimeResource.Time);
        }
    }
    void unshowClickLabel()
    {
        // Pauses the blink before hiding the label.
        clickEffect.OnPlayPause();
        if (clickLabel.cachedGameObject.activeSelf)
        {
            clickLabel.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Frames a hole of size scale centred at position, inside a square of side DefaultHeight (D).
    /// With D = 1280, scale 200×200 and position (100, 50): the top collider is 490 tall and spans
    /// y 150 to 640, the bottom is 590 tall and spans -640 to -50, the left spans x -640 to 0 and
    /// the right spans 200 to 640, leaving exactly the 200×200 hole open.
    /// </summary>
    public void setCollider(Vector3 position, Vector3 scale)
    {

        float widthHalf = (float)mLayout.DefaultHeight / 2;
        float heightHalf = (float)mLayout.DefaultHeight / 2;

        //EasyTouchで操作不能の時でも、操作させたい時の。。
        float heightCut = (float)mLayout.DefaultHeight - scale.y;
        float widthCut = (float)mLayout.DefaultHeight - scale.x;

        // The top and bottom strips span the full width and the left and right strips span the
        // full height, so they overlap at the corners.
        colTop.size = new Vector3(mLayout.DefaultHeight, heightCut / 2 - position.y);
        colBottom.size = new Vector3(mLayout.DefaultHeight, heightCut / 2 + position.y);
        colLeft.size = new Vector3((widthCut / 2 + position.x), mLayout.DefaultHeight);
        colRight.size = new Vector3((widthCut / 2 - position.x), mLayout.DefaultHeight);


        colTop.center = new Vector3(0, widthHalf - colTop.size.y / 2);
        colBottom.center = new Vector3(0, -widthHalf + colBottom.size.y / 2);
        colLeft.center = new Vector3(-heightHalf + colLeft.size.x / 2, 0);
        colRight.center = new Vector3(heightHalf - colRight.size.x / 2, 0);

        // The edge colliders take over and the full blocker is switched off, otherwise it would
        // cover the hole.
        colTop.enabled = true;
        colBottom.enabled = true;
        colLeft.enabled = true;
        colRight.enabled = true;
        col.enabled = false;
    }
    /// <summary>
    /// Turns the full blocker back on and the edge colliders off. When col is already enabled it
    /// changes nothing.
    /// </summary>
    public void unsetCollider()
    {
        if (col.enabled) { return; }
        colTop.enabled = false;
        colBottom.enabled = false;
        colLeft.enabled = false;
        colRight.enabled = false;
        col.enabled = true;
    }

    #endregion

    #region KeyProcess
    /// <summary>
    /// Unity does not call Update while the component is disabled, so keys are ignored during
    /// window animations and data saves. Cancel goes through keyDownBack.
    /// </summary>
    void Update()
    {
        if (disableTouch) { return; }
        if (KeyboardManager.isCencel(KeyboardManager.KeyState.Down))
        {
            keyDownBack();
        }
        // Enter advances only when a guide key manager exists and is off; while it is on, the
        // slide-window buttons own the keys.
        if (KeyboardManager.isEnter(KeyboardManager.KeyState.Down))
        {
            if (mResource.TutorialKeyManager != null && !mResource.TutorialKeyManager.enabled)
            {
                next();
            }
        }
    }

    /// <summary>
    /// Cancel is ignored in Game mode; elsewhere it acts like a tap.
    /// </summary>
    void keyDownBack()
    {
        if (mResource.Mode.mode == ModeData.Mode.Game) { return; }
        next();
    }

    #endregion

    /// <summary>
    /// Returns when the panel is already inactive, so a repeat call after the panel has been hidden
    /// does nothing.
    /// </summary>
    public void Close()
    {
        if (!panel.gameObject.activeSelf) { return; }
        hiddenMsg();
        UpdateTransaction.Clear();
        disableTouch = false;
        disableTouchAlt = false;
        // Key managers are turned back on after 0.3 s, and only when Play was the one that turned
        // them off.
        if (mResource.MainKeyManager != null && isKeyboardUsed)
        {

            Invoke("InvokeKeyboardOn", 0.3f);
        }
        if (mResource.WinKeyManager != null && isKeyboardUsedWindow)
        {
            Invoke("InvokeKeyboardOnWindow", 0.3f);
        }
        EndView();
        isPlaying = false;
    }

    #region perfab必須機能

    /// <summary>
    /// Activates the panel and fades it from its current alpha to 255 over 150 ms; at alpha 0.4 it
    /// starts at 102, so an interrupted fade-out does not jump.
    /// </summary>
    public void StartView()
    {
        panel.gameObject.SetActive(true);
        fade.OnPlayPause();
        fade.Play(150, fade.clone.@set(panel, (int)(panel.alpha * 255), 255, mTransform.EASETYPE.NONE));
    }

    /// <summary>
    /// Fades from the current alpha to 0 with the Disable option, which is passed to the effect
    /// controller for the end of the fade.
    /// </summary>
    public void EndView()
    {
        fade.OnPlayPause();
        fade.Play(150, fade.clone.@set(panel, (int)(panel.alpha * 255), 0, mTransform.EASETYPE.NONE), EffectController.EffectOption.Disable);
    }
    #endregion

    /// <summary>
    /// Invoked by name from Close; each one clears its flag and turns its key manager back on.
    /// </summary>
    public void InvokeKeyboardOn()
    {
        isKeyboardUsed = false;
        mResource.MainKeyManager.on();
    }
    public void InvokeKeyboardOnWindow()
    {
        isKeyboardUsedWindow = false;
        mResource.WinKeyManager.on();
    }

    #region データ更新処理開始

    /// <summary>
    /// データ更新処理
    /// 更新成功時
    /// エラーがあった場合、扱えないようにする処理
    /// </summary>
    protected void setUpdateStart(bool overwrite)
    {
        // Runs one save at a time: a disabled component returns at once, and the save disables it,
        // so a second call or a tap cannot start another. Touch is unlocked for the duration and
        // setUpdateEnd restores the saved lock.
        if (!enabled) { return; }
        enabled = false;
        disableTouchAlt = disableTouch;
        disableTouch = false;
        isError = false;

        // The save runs as mResource.Thread.calc and schedules its follow-up on
        // mResource.Thread.main.
        mResource.Thread.calc = setUpdate(overwrite);
    }

    /// <summary>
    /// Applies UpdateTransaction to the user record and saves it. The body has no yield return, so
    /// all of it runs in the first step of the coroutine.
    /// </summary>
    protected IEnumerator setUpdate(bool overwrite)
    {
        //一時的にデータを反映しておく
        try
        {
            // Refreshes the user before changing it.
            mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);

            if (UpdateTransaction != null && UpdateTransaction.Count > 0)
            {
                //データの更新
                foreach (KeyValuePair<string, object> tmp in UpdateTransaction)
                {
                    #region Prizm
                    if (tmp.Key == "Prizm")
                    {
                        // Free prizm is clamped to 0..maxPrizm; with 90 held, +20 added and a
                        // maximum of 100 the result is 100.
                        mResource.User.prizm_free = mUtil.range(mResource.User.prizm_free + (int)tmp.Value, 0, mResource.User.maxPrizm);
                    }
                    #endregion

                    #region Item
                    if (tmp.Key == "Item")
                    {
                        string id = (string)tmp.Value;

                        // Unknown item IDs are skipped. Only ScoutMap and ScoutTicket items change
                        // storage below; other types do nothing here.
                        if (!Setting.Item.Data.ContainsKey(id)) { continue; }
                        KiiQuery query = null;
                        KiiWrapperResult result = null;

                        #region OverBucketCheck
                        //所持上限かどうか
                        if (Setting.Item.Data[(string)tmp.Value].item.type == mParams.ItemType.ScoutMap
                            || Setting.Item.Data[(string)tmp.Value].item.type == mParams.ItemType.ScoutTicket)
                        {
                            #region Scout
                            KiiWrapperBucket bucketScout = KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.UnSaveAndKeep);
                            result = bucketScout.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
                            // When the scout list is full, the item goes to the unacquired bucket
                            // instead of the list.
                            if (result.Count >= mResource.User.maxItem)
                            {
                                #region UnacquireProcess
                                //アイテム獲得不可処理
                                KiiWrapperBucket bucketUnacquire = KiiWrapperUser.Bucket(Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep);

                                query = new KiiQuery();
                                query.SortByAsc("Time");
                                result = bucketUnacquire.Query(query, "MyList", ModeData.SortMode.None);

                                // The query sorts by Time ascending, so when that bucket is full,
                                // index 0, the oldest entry, is deleted to make room.
                                if (result.Count >= mResource.User.maxUnacquired)
                                {
                                    result[0].Delete(string.Empty);
                                }
                                KiiWrapperObject unacquireObject = bucketUnacquire.NewKiiObject();
                                unacquireObject["ID"] = id;
                                unacquireObject["Name"] = Setting.Item.Data[id].text.name;
                                unacquireObject["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
                                unacquireObject["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
                                unacquireObject["Type"] = Setting.Item.Data[id].item.type;
                                unacquireObject["Rank"] = Setting.Item.Data[id].item.rarity;
                                unacquireObject.Save(KiiWrapper.SaveLevel.SaveAndKeep);
                                // The cache entry is added alongside the saved object; the
                                // unacquired count is clamped to its maximum.
                                KiiCacheSystem.AddItem(Setting.Bucket.User.UnacquiredList + "MyList", unacquireObject.origin,KiiWrapper.SaveLevel.UnSaveAndKeep);
                                mResource.User.unacquiredItem = mUtil.range(mResource.User.unacquiredItem + 1, 0, mResource.User.maxUnacquired);
                                #endregion
                            }
                            else
                            {
                                #region ItemPossible
                                //マップを二重で獲得しないところ対策
                                if (Setting.Item.Data[id].item.type == mParams.ItemType.ScoutMap)
                                {
                                    KiiWrapperObject obj = null;
                                    foreach (KiiWrapperObject i in result)
                                    {
                                        if (i.GetString("ID") == Setting.Item.Data[id].item.dataID) { obj = i; }
                                    }

                                    //存在しなかった、入れる
                                    if (obj == null)
                                    {
                                        KiiWrapperObject getObject = bucketScout.NewKiiObject();
                                        getObject["ID"] = Setting.Item.Data[id].item.dataID;
                                        getObject["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
                                        getObject["Name"] = Setting.Map.Data[getObject.GetString("ID")].text.name;
                                        getObject["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
                                        getObject["Type"] = (int)Setting.Item.Data[id].item.type;
                                        getObject["Rank"] = (int)Setting.Map.Data[getObject.GetString("ID")].map.rank;
                                        getObject["Num"] = 1;
                                        getObject.Save(KiiWrapper.SaveLevel.SaveAndKeep);
                                        KiiCacheSystem.AddItem(Setting.Bucket.User.ScoutMapList + "MyList", getObject.origin,KiiWrapper.SaveLevel.UnSaveAndKeep);
                                    }
                                }
                                else
                                {
                                    // Other scout items add a new entry with Num 1, or increase
                                    // Num on an existing entry with the same data ID; an entry
                                    // without Num is set to 1.
                                    KiiWrapperObject obj = null;
                                    foreach (KiiWrapperObject i in result)
                                    {
                                        if (i.GetString("ID") == Setting.Item.Data[id].item.dataID) { obj = i; }
                                    }

                                    //存在しなかった、入れる
                                    if (obj == null)
                                    {
                                        KiiWrapperObject getObject = bucketScout.NewKiiObject();
                                        getObject["ID"] = Setting.Item.Data[id].item.dataID;
                                        getObject["Time"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
                                        getObject["Name"] = Setting.Map.Data[getObject.GetString("ID")].text.name;
                                        getObject["CreateTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
                                        getObject["Type"] = (int)Setting.Item.Data[id].item.type;
                                        getObject["Rank"] = (int)Setting.Map.Data[getObject.GetString("ID")].map.rank;
                                        getObject["Num"] = 1;
                                        getObject.Save(KiiWrapper.SaveLevel.SaveAndKeep);
                                        KiiCacheSystem.AddItem(Setting.Bucket.User.ScoutMapList + "MyList", getObject.origin,KiiWrapper.SaveLevel.UnSaveAndKeep);
                                    }
                                    #region 収納済み
                                    else
                                    {
                                        if (!obj.Has("Num"))
                                        {
                                            obj["Num"] = 1;
                                        }
                                        else
                                        {
                                            obj["Num"] = obj.GetInt("Num") + 1;
                                        }
                                        obj.Save(KiiWrapper.SaveLevel.SaveAndKeep);
                                    }

                                    #endregion                                
                                }
                                #endregion
                            }
                            #endregion
                        }
                        #endregion
                    }
                    #endregion

                    #region SeqUp
                    // Each SeqUp adds one to the saved guide step counter.
                    if (tmp.Key == "SeqUp")
                    {
                        mResource.User.tutorialModeSeq++;
                    }
                    #endregion

                    #region ModeMove
                    if (tmp.Key == "ModeMove")
                    {
                        // The integer from the step's data is cast straight to Mode.
                        mResource.User.tutorialMode = (Mode)(int)tmp.Value;
                    }
                    #endregion
                }
            }

            // 更新処理
            mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
        }
        catch (Exception e)
        {
            // On any failure the guide closes on the main thread and the component is enabled
            // again; setUpdateEnd does not run.
            isError = true;
            // Only the stack trace is logged.
            Debug.Log(e.StackTrace);
            mResource.Thread.main = setUpdateError();
            yield break;
        }

        // Reached only when no exception was caught.
        if (!isError)
        {
            mResource.Thread.main = setUpdateEnd(overwrite);
        }
    }

    /// <summary>
    /// Re-enables the component and closes; Close also clears the queue and the touch locks.
    /// </summary>
    private IEnumerator setUpdateError()
    {
        enabled = true;
        Close();
        yield break;
    }

    /// <summary>
    /// Restores the caller's touch lock, clears the queue so the next step can add the same keys,
    /// then advances past the step that queued the update. For steps Msg, Prizm, Msg, the save at
    /// seq 1 ends with next moving to seq 2.
    /// </summary>
    protected IEnumerator setUpdateEnd(bool overwrite)
    {
        enabled = true;
        disableTouch = disableTouchAlt; // 操作可能
        UpdateTransaction.Clear();
        next();
        yield break;
    }

    #endregion

}
