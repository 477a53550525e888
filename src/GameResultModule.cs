using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static KiiWrapper;
using Kayac.Lobi.SDK;

/// <summary>
/// The inherited Started flag is set by each of the four process coroutines and checked at their
/// start, so whichever process runs first is the only one that does anything; later calls end at
/// once.
/// </summary>
public class GameResultModule : Controller
{
    /* preference */
    public string ModuleName = "GameResultModule";
    /* inspector */
    public GameController controller;
    /// <summary>
    /// Transform handed to the layout setting in setFrame, so it must be assigned before setFrame
    /// is called, which Initialize does.
    /// </summary>
    public Transform parent;

    /* public */
    public bool isError;

    /* protected */
    protected int seq;
    /// <summary>
    /// Collider added in setFrame and kept disabled until a chest animation finishes; OnPress and
    /// Update act only while it is enabled, and OnPress turns it off at once so one press moves seq
    /// by exactly one step. The seq field above counts those steps: 0 after setFrame, 1 once a
    /// process starts the chest move, 2 after the lid coroutine has been started.
    /// </summary>
    protected BoxCollider col;

    /* function */
    public static GameResultModule Initialize(Transform transform, GameController controller) {
        // Builds a fresh GameObject carrying this component; controller and parent are filled in
        // before setFrame because setFrame reads parent and everything after it reads controller.
        GameObject obj = new GameObject();
        var script = obj.AddComponent<GameResultModule>();
        script.controller = controller;
        script.parent = transform;
        // setFrame is virtual, so a subclass override runs here in place of the base layout and
        // collider setup.
        script.setFrame();
        return script;
    }

    /// <summary>
    /// Places the object through the layout helper, prewarms the two effect controllers that move
    /// the chest and swing its lid, resets seq to 0 and adds the collider in a disabled state, so
    /// no press is handled before a chest animation enables it.
    /// </summary>
    public virtual void setFrame() {
        /* setting */
        mLayout.setObject(gameObject, Setting.GameCommon.Controller.clone
            .set(ModuleName).set(parent));
        // Both effects are prewarmed under the same "ItemOpen" key with the Manual option;
        // itemScale later moves tresureBox and itemAngle rotates tresureRoof, and each open
        // coroutine waits on its next flag.
        itemScale = EffectController<MoveDirection>.Prewarm(gameObject, "ItemOpen", new MoveDirection(),
            EffectController.EffectOption.Manual);
        itemAngle = EffectController<Angle>.Prewarm(gameObject, "ItemOpen", new Angle(),
            EffectController.EffectOption.Manual);

        /* initialize */
        seq = 0;

        // Disabled right after creation: Update and OnPress treat an enabled collider as the
        // signal that a press may advance the chest sequence.
        col = mLayout.AddWidgetCollider(gameObject, Setting.Common.Collider.scale);
        col.enabled = false;
    }

    public virtual void setContents() {

    }

    public virtual void setShow() {

    }

    /* properties */
    public EffectController<MoveDirection> itemScale;
    public EffectController<Angle> itemAngle;

    /// <summary>
    /// Filled by userData.set() near the end of each process coroutine and passed to
    /// GameUserRankWindow in the user-rank step of the win, draw and lose window chains.
    /// </summary>
    public GameUserRankWindow.UserData userData;

    /// <summary>
    /// Assigned from CharaData.CloneCharaData(mResource.Game.me) in each process coroutine before
    /// any window opens; GameCharaWindow receives this value in the unit-bonus step, while me
    /// itself is reset later by the end and continue paths.
    /// </summary>
    public CharaData userChara;

    /***********************************
     *  WIN
     * ********************************/

    public IEnumerator WinProcess()
    {
        // Guard on the inherited Started flag; a second call of any process coroutine stops here
        // without touching the game state.
        if (Started) yield break;
        // The object is activated first, so its Update can watch the Enter key and its collider
        // can take presses once the chest sequence enables it.
        gameObject.SetActive(true);
        controller.EnableController();

        Started = true;
        // The result is recorded before the first yield, so setRating runs with WIN already set
        // and the state is RECORD from the first frame of the sequence.
        mResource.Game.state = GameData.GameState.RECORD;
        mResource.Game.battle.result = GameData.GameResult.WIN;
        mResource.Game.setRating();

        // A win clears the continued flag that the paid continue and the tutorial continue set to
        // true.
        mResource.Game.continued = false;

        yield return null;

        // Polls in AnimationWait steps while the GamePause flag is set; EnableGame is cleared only
        // after this loop, so the sequence does not move on while the game is paused.
        while (mResource.Status.chk(Setting.Flag.State.GamePause))
            yield return Setting.Main.AnimationWait;

        mResource.Status.unset(Setting.Flag.Control.EnableGame);

        yield return null;

		mResource.Instance.uiCamera.allowMultiTouch = false;

		controller.infoWindow.cachedGameObject.SetActive(true);
		if (controller.infoWindowEnemy!=null)
			controller.infoWindowEnemy.cachedGameObject.SetActive(true);

		// The chest is shown only outside Practice, PracticeTutorial and Adjust and only when
		// there is an item name or at least one prizm piece; activeSelf is checked so an already
		// active box is left alone.
		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
            mResource.Game.mode != GameData.GameMode.Adjust) {
            if (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0) {
				if (!controller.threeD.tresureBox.activeSelf)
					controller.threeD.tresureBox.SetActive(true);
            }
        }

		if (controller.infoWindowEnemy != null) {
			controller.infoWindowEnemy.cachedGameObject.SetActive (true);
			controller.infoWindowEnemy.StartCoroutine (controller.infoWindowEnemy.setLose ());
		}

		controller.infoWindow.cachedGameObject.SetActive (true);
		yield return controller.infoWindow.StartCoroutine (controller.infoWindow.setWin ());

		yield return null;

		// controller.stop runs only after the player's win animation has completed and one more
		// frame has passed.
		controller.stop ();

		yield return null;

		/***** All result *******/
		if (controller.infoWindowEnemy != null) {
			// Both move-wait coroutines are awaited in turn, enemy first, so the mode history is
			// cleared only after both windows have finished moving.
			yield return controller.infoWindowEnemy.StartCoroutine (controller.infoWindowEnemy.moveWaitProcess ());
		}
		yield return controller.infoWindow.StartCoroutine (controller.infoWindow.moveWaitProcess ());

		// Clears the past and future mode lists in ZDatabase and in memory before the first save
		// below.
		destroyModeHistory ();

		yield return null;

		// First state save of the win; the branches below save again after they change
		// mResource.Mode.mode.
		controller.saveState (false, true);

		yield return null;


		// userData and userChara are captured before any result window opens; the user-rank and
		// unit-bonus windows later receive these fields.
		userData.set();

		userChara = CharaData.CloneCharaData(mResource.Game.me);
        // May start or register a tutorial window for PracticeTutorial or the VS Play tutorial;
        // see setTutorialWindow.
        setTutorialWindow();

            // Replay branch: needs an automatic mode, recording switched on, no restart and a
            // capture still running. It waits RecWaitTime, stops the capture, lets two frames pass
            // and opens the thumbnail window whose callback name is showedWinResultViewEnd.
            if (mResource.Game.isAutomatic != GameData.AutomaticMode.None
            && mResource.Game.isRec
            && !controller.isRestart
            && LobiRecBridge.IsCapturing()
            )
        {
            yield return Setting.Game.Start.RecWaitTime;

            LobiRecBridge.StopCapturing();

            yield return null;
            yield return null;

            SetEveryplayMeta();

            yield return null;

            // Inside this branch isAutomatic is not None, so the ternary picks the free
            // explanation text; the formatted bonus text applies where the same expression appears
            // in showedWinResultProcess.
            WindowController.Init("WinResult",
                new RecMovieThumb(gameObject, "showedWinResultViewEnd",
                Localization.Get("WatchRecMovie"),
                mResource.Game.mode == GameData.GameMode.Practice ||
                mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                mResource.Game.isAutomatic != GameData.AutomaticMode.None
                ? Localization.Get("WatchRecMovieFreeExplain")
                : string.Format(Localization.Get("WatchRecMovieExplain"),
                    (int)(mResource.Game.battle.maxMoney * (Setting.Game.ShareMovieBonus - 1.0f))),
                controller.recFilePath,
                controller,
                new mButton("share", Localization.Get("SHARE")),
                new mButton("close", Localization.Get("CLOSE"))
                ),
                WindowController.WindowOption.Show);

        }
        else if (mResource.Game.isAutomatic != GameData.AutomaticMode.None)
        {
            // Automatic play without a replay: sets the next mode (tower end movie for
            // BattleTower, GameResult otherwise), saves, starts the server pre-save and goes
            // straight to the fade-out, with no result windows at all.
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
                mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
            else
                mResource.Mode.mode = ModeData.Mode.GameResult;
            controller.saveState(false, true);
            dataSave();
            // The pre-save coroutine is handed to Thread.nonClearMain and not awaited here; the
            // fade-out is started on the controller right after.
            mResource.Thread.nonClearMain = GameData.preSaveToServer();
            controller.StartCoroutine(showedWinResultProcessEnd());

        }
        else
        {

            // Manual play: the chest sequence runs only in VS with a reward. seq is set to 1 so
            // that the first press after the box has moved takes the lid branch of OnPress rather
            // than starting the move again.
            if (mResource.Game.mode == GameData.GameMode.VS &&
                (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0))
            {

                seq = 1;
                mResource.Thread.main = showedWinResultItemOpen01();
            }
            else
            {
                // No chest: goes straight to the result windows; null is passed because the method
                // ignores its mode argument.
                showedWinResultItemOpened(null);
            }
        }
    }

    /// <summary>
    /// Callback named by the replay thumbnail in WinProcess; ends the same way as the automatic
    /// branch there: mode set, state and tower life saved, pre-save started, fade-out on the
    /// controller.
    /// </summary>
    public void showedWinResultViewEnd(string mode)
    {
        if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
        else
            mResource.Mode.mode = ModeData.Mode.GameResult;
        controller.saveState(false, true);
        dataSave();
        mResource.Thread.nonClearMain = GameData.preSaveToServer();
        controller.StartCoroutine(showedWinResultProcessEnd());
    }

    /// <summary>
    /// Moves the chest from its design position to the move position over AnimationTime with
    /// QUAD_IN easing, using the landscape pair of positions when the scene is landscape, waits
    /// while itemScale.next holds, adds the rare effect and enables col so the next press opens the
    /// lid.
    /// </summary>
    private IEnumerator showedWinResultItemOpen01()
    {
        yield return null;

        if (!mResource.Instance.scene.isLandscape)
        {
            itemScale.Play(
                controller.threeD.tresureBox,
                controller.threeD.tresureBox.transform,
                Setting.GameCommon.TresureBox.AnimationTime,
                itemScale.clone.set(
                    Setting.GameCommon.TresureBox.Design.position,
                    Setting.GameCommon.TresureBox.MovePosition,
                    mTransform.EASETYPE.QUAD_IN)
            );

        }
        else
        {
            itemScale.Play(
                controller.threeD.tresureBox,
                controller.threeD.tresureBox.transform,
                Setting.GameCommon.TresureBox.AnimationTime,
                itemScale.clone.set(
                    Setting.GameCommon.TresureBox.DesignLandscape.position,
                    Setting.GameCommon.TresureBox.MovePositionLandscape,
                    mTransform.EASETYPE.QUAD_IN)
            );
        }

        while (itemScale.next) yield return null;
        // The rare effect is added only after the move has ended, since the loop above yields
        // every frame until itemScale.next is false.
        controller.threeD.setRareEffect();

        col.enabled = true;

    }

    /// <summary>
    /// Plays the open and get sounds a frame apart, shows the open effect only when the Animation
    /// setting is on, rotates tresureRoof from zero to OpenAngle with QUINT_IN over
    /// AnimationOpenTime, then re-enables col so the next press, with seq now 2, goes to
    /// showedWinResultItemOpened.
    /// </summary>
    private IEnumerator showedWinResultItemOpen02()
    {
        mResource.Audio.audioPlay("ItemOpen");

        yield return null;

        mResource.Audio.audioPlay("ItemGet");

        yield return null;

        if (mResource.Mode.setting.Animation)
            controller.threeD.openEffect.SetActive(true);

        itemAngle.Play(
            controller.threeD.tresureRoof,
            controller.threeD.tresureRoof.transform,
            Setting.GameCommon.TresureBox.AnimationOpenTime,
            itemAngle.clone.set(
                Vector3.zero,
                Setting.GameCommon.TresureBox.OpenAngle,
                mTransform.EASETYPE.QUINT_IN)
        );

        while (itemAngle.next) yield return null;

        col.enabled = true;

        // The item name takes precedence over prizm pieces when both are set; an item key missing
        // from Setting.Item.Data formats an empty name instead of failing the lookup. With neither
        // reward no bonus window opens and only the collider waits for the next press.
        if (!string.IsNullOrEmpty(mResource.Game.item))
            mResource.Thread.main = controller.bonusWindow.show(string.Format(
                    Localization.Get("ItemIsGet"),
                    Setting.Item.Data.ContainsKey(mResource.Game.item) ? Setting.Item.Data[mResource.Game.item].text.name : ""
                ),
                string.Empty, false);
        else if (mResource.Game.prizmPiece > 0)
            mResource.Thread.main = controller.bonusWindow.show(string.Format(
                    Localization.Get("PrizmPieceIsGet"),
                    mResource.Game.prizmPiece
                ),
                string.Empty, false);

    }

    /// <summary>
    /// Entry to the win windows, reached directly from WinProcess or by the third chest press:
    /// registers the PlayTutorialFinish tutorial when due, raises the camera, sets and saves the
    /// next mode and starts the pre-save, then branches on the game mode.
    /// </summary>
    public void showedWinResultItemOpened(string mode)
    {
        setTutorialWindowBeforeWindow();
        controller.setCameraUp();

        if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
        else
            mResource.Mode.mode = ModeData.Mode.GameResult;
        controller.saveState(false, true);
        dataSave();
        mResource.Thread.nonClearMain = GameData.preSaveToServer();

        // VS gets the full window chain, Tutorial gets the continue-tutorial prompt, and every
        // other mode goes straight to showedWinResult.
        if (mResource.Game.mode == GameData.GameMode.VS)
        {
            // The window is given the next step by name; showedWinResultUserRank,
            // showedWinResultLevelUp, showedWinResultBetGold and showedWinResultItem then follow
            // in that order, each opening the next window.
            WindowController.Init(
                "WinResult",
                new GameExpWindow(
                    gameObject,
                    "showedWinResultUserRank",
                    Localization.Get("EarnBonus"),
                    new mButton("next", Localization.Get("NEXT"), "NextIcon")
                ),
                WindowController.WindowOption.Show,
                WindowController.WindowOption.DontSendCommand
            );

        }
        else if (mResource.Game.mode == GameData.GameMode.Tutorial)
        {
            // ErrorWindow serves as the prompt here, with setTutorial as its callback; only the
            // value "yes" continues the tutorial, and its "no" button leads to the end process.
            WindowController.Init("TutorialResult",
                new ErrorWindow(gameObject, "setTutorial",
                Localization.Get("DoYouContinueTutorial?"),
                Localization.Get("ContinueTutorial"),
                new mButton("no", Localization.Get("CLOSE"))
                ),
                WindowController.WindowOption.Show);
        }
        else
        {
            // Non-VS, non-tutorial modes skip the bonus, rank, unit and bet windows entirely.
            showedWinResult(null);
        }

    }

    /// <summary>
    /// Second window of the VS win chain: the user rank from userData captured in WinProcess, with
    /// showedWinResultLevelUp as next step.
    /// </summary>
    public void showedWinResultUserRank(string mode)
    {
        WindowController.Init(
                "WinResult",
                new GameUserRankWindow(
                    gameObject,
                    "showedWinResultLevelUp",
                    mResource.User.name,
                    userData,
                    new mButton("next", Localization.Get("NEXT"), "NextIcon")
                ),
                WindowController.WindowOption.Show,
                WindowController.WindowOption.DontSendCommand
            );
    }

    /// <summary>
    /// Third window: the unit bonus for userChara, with showedWinResultBetGold as next step.
    /// </summary>
    public void showedWinResultLevelUp(string mode)
    {
        WindowController.Init(
                "WinResult",
                new GameCharaWindow(
                    gameObject,
                    "showedWinResultBetGold",
                    Localization.Get("UnitBonusResult"),
                    userChara,
                    new mButton("next", Localization.Get("NEXT"), "NextIcon")
                ),
                WindowController.WindowOption.Show,
                WindowController.WindowOption.DontSendCommand
            );
    }

    public void showedWinResultBetGold(string mode)
    {

        // The bet window opens only when gold was bet, and the payout shown is twice the bet, e.g.
        // betGold 50 shows 100. With no bet the item step is called at once with "next".
        if (mResource.Game.battle.betGold > 0)
        {
            WindowController.Init(
                "BetGold",
                new BetResultWindow(
                    gameObject, "showedWinResultItem",
                    Localization.Get("GetBetGold"),
                    Localization.Get("GetBetGoldExplain"),
                    mResource.Game.battle.betGold * 2,
                    new mButton("next", Localization.Get("NEXT"), "NextIcon")
                ),
                WindowController.WindowOption.Show);
        }
        else
        {
            showedWinResultItem("next");
        }

    }

    /// <summary>
    /// Also reached from the draw and lose chains during the VS Play tutorial. In VS, until the
    /// PlayTutorialAdjust tutorial is recorded for the user, it calls turoailWindow.set with that
    /// name and opens the timing slider seeded with UserAdjustTime, whose OK leads to
    /// showedWinResultAdjust; otherwise it goes on to showedWinResult.
    /// </summary>
    public void showedWinResultItem(string mode)
    {
        if (mResource.Game.mode == GameData.GameMode.VS && !mResource.User.isTutorial("PlayTutorialAdjust")) {

            mResource.Instance.turoailWindow.set("PlayTutorialAdjust");

            WindowController.Init(
                "TimingAdjust",
                new SlideWindow(
                    gameObject,
                    "showedWinResultAdjust",
                    SlideWindow.Type.OneGame,
                    new InputSlider.SliderStructure(
                        Setting.Flag.State.UserTiming,
                        "TimingAdjust",
                        "TimingAdjustExplain",
                        800
                        ),
                    Localization.Get("TimingAdjust"),
                    Localization.Get("TimingAdjustExplain"),
                    mResource.Instance.UserAdjustTime,
                    new mButton("ok", Localization.Get("OK"), "SubmitIcon")
                ),
                WindowController.WindowOption.Show
            );

        } else {
            showedWinResult(null);
        }
    }

    /// <summary>
    /// Slider callback; its mode value is ignored and the flow continues as if no slider had been
    /// shown.
    /// </summary>
    public void showedWinResultAdjust(string mode)
    {
        showedWinResult(null);
    }

    /// <summary>
    /// The final step runs as a coroutine on the controller, so it is tied to the controller's
    /// GameObject rather than to this one.
    /// </summary>
    public void showedWinResult(string mode)
    {
        
        controller.StartCoroutine(showedWinResultProcess());
    }

    /// <summary>
    /// Last decision of the window chain: a running capture gets the replay thumbnail, a
    /// non-tutorial game may get the share prompt, and anything else fades out. Unlike WinProcess,
    /// the replay branch here does not require an automatic mode.
    /// </summary>
    public IEnumerator showedWinResultProcess()
    {

        // The replay here uses the same waits as WinProcess: RecWaitTime, then two frames after
        // stopping the capture, then one more frame before the window.
        if (
            mResource.Game.isRec
            && !controller.isRestart
            && LobiRecBridge.IsCapturing()
            )
        {

            yield return Setting.Game.Start.RecWaitTime;

            LobiRecBridge.StopCapturing();

            yield return null;
            yield return null;

            SetEveryplayMeta();

            yield return null;

            // Bonus text outside practice and automatic play: (int)(maxMoney * (ShareMovieBonus -
            // 1)), e.g. maxMoney 1000 with ShareMovieBonus 1.5 shows 500; the thumbnail's callback
            // is the parameterless showedWinResultProcessEndFunc.
            WindowController.Init("WinResult",
                new RecMovieThumb(gameObject, "showedWinResultProcessEndFunc",
                Localization.Get("WatchRecMovie"),
                mResource.Game.mode == GameData.GameMode.Practice ||
                mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                mResource.Game.isAutomatic != GameData.AutomaticMode.None
                ? Localization.Get("WatchRecMovieFreeExplain")
                : string.Format(Localization.Get("WatchRecMovieExplain"),
                    (int)(mResource.Game.battle.maxMoney * (Setting.Game.ShareMovieBonus - 1.0f))),
                controller.recFilePath,
                controller,
                new mButton("share", Localization.Get("SHARE")),
                new mButton("close", Localization.Get("CLOSE"))
                ),
                WindowController.WindowOption.Show);

        }
        else if (!TutorialController.isTutorial())
        {
            // The share prompt is skipped in demo mode, in smart-path scenes, while the special
            // window has not ended, and for any result other than WIN; the last test matters
            // because the draw and lose chains reach this method through showedWinResultItem.
            if (mResource.Instance.scene.DemoMode ||
                mResource.Instance.scene.isSmartPath ||
                !controller.specialWindow.isEnd ||
                mResource.Game.battle.result != GameData.GameResult.WIN) {
                controller.StartCoroutine(showedWinResultProcessEnd());
            } else {

                // Share bonus uses ShareBonus rather than ShareMovieBonus, e.g. maxMoney 1000 with
                // ShareBonus 1.2 shows 200; practice modes and automatic play get the free text.
                WindowController.Init("WinShare",
                    new ShareWindow(gameObject, "showedWinResultProcessEndFunc",
                    Localization.Get("ShareResult"),
                    mResource.Game.mode == GameData.GameMode.Practice ||
                    mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                    mResource.Game.isAutomatic != GameData.AutomaticMode.None
                    ? Localization.Get("ShareResultFreeExplain")
                    : string.Format(Localization.Get("ShareResultExplain"),
                        (int)(mResource.Game.battle.maxMoney * (Setting.Game.ShareBonus - 1.0f))),
                    controller,
                    new mButton("share", Localization.Get("SHARE")),
                    new mButton("close", Localization.Get("CLOSE"))
                ),
                WindowController.WindowOption.Show);


            }
        }
        else
        {
            // Tutorial games neither share nor show a replay at this point; they go straight to
            // the end coroutine.
            controller.StartCoroutine(showedWinResultProcessEnd());
        }
    }


    /// <summary>
    /// Parameterless callback used by the replay thumbnail and the share window; starts the end
    /// coroutine on the controller.
    /// </summary>
    public void showedWinResultProcessEndFunc()
    {
        controller.StartCoroutine(showedWinResultProcessEnd());
    }

    /// <summary>
    /// Ends a win: resets the player with reset(true), and the enemy as well outside Practice,
    /// PracticeTutorial and Adjust, calls mResource.Black.hidden(false) and waits for
    /// controller.fadeOut(false).
    /// </summary>
    private IEnumerator showedWinResultProcessEnd()
    {
        mResource.Game.me.reset(true);

		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
		    mResource.Game.mode != GameData.GameMode.Adjust)
            mResource.Game.enemy.reset(true);

        mResource.Black.hidden(false);
        yield return controller.StartCoroutine(controller.fadeOut(false));
    }




    /***********************************
     *  DRAW
     * ********************************/

    public IEnumerator DrawProcess()
    {
        // Same single-run guard as WinProcess; all four processes share the one Started flag.
        if (Started) yield break;
        gameObject.SetActive(true);
        controller.EnableController();

        Started = true;
        // A draw sets the header point count to 0 before the result is recorded.
        controller.header.updateCount(GameHeaderModule.Type.Point, 0);
        mResource.Game.state = GameData.GameState.RECORD;
        mResource.Game.battle.result = GameData.GameResult.DRAW;
        mResource.Game.setRating();

        yield return null;

        while (mResource.Status.chk(Setting.Flag.State.GamePause))
            yield return Setting.Main.AnimationWait;

        mResource.Status.unset(Setting.Flag.Control.EnableGame);

        yield return null;

		mResource.Instance.uiCamera.allowMultiTouch = false;

        // Music fades out when recording without a restart, or in VS; fadeOutAudio runs on this
        // component alongside the rest of the process and is not awaited.
        if ((mResource.Game.isRec && !controller.isRestart) || mResource.Game.mode == GameData.GameMode.VS)
            StartCoroutine(fadeOutAudio());
        
		yield return null;

		controller.infoWindow.cachedGameObject.SetActive(true);
		if (controller.infoWindowEnemy!=null)
			controller.infoWindowEnemy.cachedGameObject.SetActive(true);
        
        // Tutorial rewards: a drop is fetched only when item is null and there are no prizm
        // pieces, so an empty item string skips getDrop yet later counts as no reward through
        // IsNullOrEmpty. The VS Skill tutorial then clears both rewards, and setTresure is called
        // only if one is left.
        if (TutorialController.isTutorial()) {
            if (mResource.Game.item == null && mResource.Game.prizmPiece <= 0) {
                GameLoadModule.getDrop();
            }
            if (mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Skill) {
                mResource.Game.item = null;
                mResource.Game.prizmPiece = 0;
            }
            if (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0)
                controller.threeD.setTresure();
        }
        
		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
		    mResource.Game.mode != GameData.GameMode.Adjust) {
            if (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0) {
				if (!controller.threeD.tresureBox.activeSelf)
					controller.threeD.tresureBox.SetActive(true);
            }
        }

        if (controller.infoWindowEnemy != null) {
            controller.infoWindowEnemy.cachedGameObject.SetActive(true);
            // Unlike the win path, the enemy's draw animation is awaited before the player's
            // starts, so the two run one after the other.
            yield return controller.infoWindowEnemy.StartCoroutine(controller.infoWindowEnemy.setDraw());
		}

		controller.infoWindow.cachedGameObject.SetActive(true);
		yield return controller.infoWindow.StartCoroutine(controller.infoWindow.setDraw());
        yield return null;

		controller.stop ();
        
        yield return null;
		// Only the player's move-wait is awaited on a draw; the enemy window gets no move-wait
		// call here.
		yield return controller.infoWindow.StartCoroutine(controller.infoWindow.moveWaitProcess());
        yield return null;

        // Mode history is cleared before the state save, in the same order as on a win.
        destroyModeHistory();

        yield return null;

        controller.saveState(false, true);
        
        yield return null;
        
        userData.set();

		userChara = CharaData.CloneCharaData(mResource.Game.me);
        setTutorialWindow();

        // Replay branch for automatic play: the capture is stopped without the RecWaitTime wait
        // and extra frames used on a win, and the thumbnail's callback is showedDrawResultViewEnd.
        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None && mResource.Game.isRec &&
            !controller.isRestart && LobiRecBridge.IsCapturing()) {
            LobiRecBridge.StopCapturing();
            
            SetEveryplayMeta();
            
            WindowController.Init("WinResult",
                new RecMovieThumb(gameObject, "showedDrawResultViewEnd",
				Localization.Get("WatchRecMovie"),
				mResource.Game.mode == GameData.GameMode.Practice ||
				mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
				mResource.Game.isAutomatic != GameData.AutomaticMode.None
				? Localization.Get("WatchRecMovieFreeExplain")
				: Localization.Get("WatchRecMovieFreeExplain"),
                    controller.recFilePath,
                    controller,
                    new mButton("share", Localization.Get("SHARE")),
                    new mButton("close", Localization.Get("CLOSE"))
                ),
                WindowController.WindowOption.Show);

        } else if (mResource.Game.isAutomatic != GameData.AutomaticMode.None) {
            
            // Automatic play without a replay: next mode set, state and tower life saved, pre-save
            // started, then straight to the draw fade-out.
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
                mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
            else
                mResource.Mode.mode = ModeData.Mode.GameResult;
            controller.saveState(false, true);
            dataSave();
            mResource.Thread.nonClearMain = GameData.preSaveToServer();
            controller.StartCoroutine(showedDrawResultProcess());

        } else {

			// The chest runs on a draw only in VS during a tutorial with a reward, and not in the
			// Skill tutorial; yield break ends the process so showedDrawResultItemOpened is left
			// to the third press.
			if (mResource.Game.mode == GameData.GameMode.VS && TutorialController.isTutorial() &&
			    (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0))
            {
                if (mResource.User.tutorialMode != TutorialController.Mode.Skill)
                {
                    seq = 1;
                    mResource.Thread.main = showedDrawResultItemOpen01();
                    yield break;
                }
            }
            // Every other manual draw, including VS outside the tutorial, goes straight to the
            // draw result windows.
            showedDrawResultItemOpened(null);
        }
    }

    /// <summary>
    /// Callback of the automatic replay thumbnail on a draw; same ending as the automatic branch of
    /// DrawProcess.
    /// </summary>
    public void showedDrawResultViewEnd(string mode)
    {
        if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
        else
            mResource.Mode.mode = ModeData.Mode.GameResult;
        controller.saveState(false, true);
        dataSave();
        mResource.Thread.nonClearMain = GameData.preSaveToServer();
        controller.StartCoroutine(showedDrawResultProcess());
    }

    /// <summary>
    /// Same chest move as the win version; the next press reaches showedDrawResultItemOpen02
    /// through OnPress's last fallback, which is taken for any result that is neither WIN nor LOSE.
    /// </summary>
    private IEnumerator showedDrawResultItemOpen01() {
        yield return null;
        if (!mResource.Instance.scene.isLandscape)
        {
            itemScale.Play(
                controller.threeD.tresureBox,
                controller.threeD.tresureBox.transform,
                Setting.GameCommon.TresureBox.AnimationTime,
                itemScale.clone.set(
                    Setting.GameCommon.TresureBox.Design.position,
                    Setting.GameCommon.TresureBox.MovePosition,
                    mTransform.EASETYPE.QUAD_IN)
            );
            
        }
        else
        {
            itemScale.Play(
                controller.threeD.tresureBox,
                controller.threeD.tresureBox.transform,
                Setting.GameCommon.TresureBox.AnimationTime,
                itemScale.clone.set(
                    Setting.GameCommon.TresureBox.DesignLandscape.position,
                    Setting.GameCommon.TresureBox.MovePositionLandscape,
                    mTransform.EASETYPE.QUAD_IN)
            );
        }
        
        while (itemScale.next) yield return null;
        controller.threeD.setRareEffect();
        
        col.enabled = true;
        
    }
    
    /// <summary>
    /// Same lid sequence as the win version; after it the next press calls
    /// showedDrawResultItemOpened.
    /// </summary>
    private IEnumerator showedDrawResultItemOpen02()
    {
        mResource.Audio.audioPlay("ItemOpen");
        
        yield return null;
        
        mResource.Audio.audioPlay("ItemGet");
        
        yield return null;
        
        if (mResource.Mode.setting.Animation)
            controller.threeD.openEffect.SetActive(true);
        
        itemAngle.Play(
            controller.threeD.tresureRoof,
            controller.threeD.tresureRoof.transform,
            Setting.GameCommon.TresureBox.AnimationOpenTime,
            itemAngle.clone.set(
                Vector3.zero,
                Setting.GameCommon.TresureBox.OpenAngle,
                mTransform.EASETYPE.QUINT_IN)
            );
        
        while (itemAngle.next) yield return null;
        
        col.enabled = true;
        
        if (!string.IsNullOrEmpty(mResource.Game.item))
            mResource.Thread.main = controller.bonusWindow.show(string.Format(
                    Localization.Get("ItemIsGet"),
                    Setting.Item.Data.ContainsKey(mResource.Game.item) ? Setting.Item.Data[mResource.Game.item].text.name : ""
                    ),
                    string.Empty, false);
        else if (mResource.Game.prizmPiece > 0)
            mResource.Thread.main = controller.bonusWindow.show(string.Format(
                    Localization.Get("PrizmPieceIsGet"),
                    mResource.Game.prizmPiece
                    ),
                    string.Empty, false);
        
    }

    /// <summary>
    /// Unlike the win version this neither sets the mode nor saves: a running capture, automatic or
    /// not, is stopped and its thumbnail leads to showedDrawResultProcessContinue, Tutorial mode
    /// gets the continue-tutorial prompt, and other modes go straight to
    /// showedDrawResultProcessContinue.
    /// </summary>
    public void showedDrawResultItemOpened(string mode)
    {
        setTutorialWindowBeforeWindow();
        controller.setCameraUp();
        // The capture is stopped at once here, without the RecWaitTime wait used on a win.
        if (mResource.Game.isRec &&
            !controller.isRestart && LobiRecBridge.IsCapturing()) {
            LobiRecBridge.StopCapturing();
            
            SetEveryplayMeta();
            
            WindowController.Init("WinResult",
                new RecMovieThumb(gameObject, "showedDrawResultProcessContinue",
				Localization.Get("WatchRecMovie"),
				mResource.Game.mode == GameData.GameMode.Practice ||
				mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
				mResource.Game.isAutomatic != GameData.AutomaticMode.None
				? Localization.Get("WatchRecMovieFreeExplain")
				: Localization.Get("WatchRecMovieFreeExplain"),
                    controller.recFilePath,
                    controller,
                    new mButton("share", Localization.Get("SHARE")),
                    new mButton("close", Localization.Get("CLOSE"))
                ),
                    WindowController.WindowOption.Show);
            
        } else if (mResource.Game.mode == GameData.GameMode.Tutorial) {
            WindowController.Init("TutorialResult",
                new ErrorWindow(gameObject, "setTutorial",
	                          Localization.Get("DoYouContinueTutorial?"),
                              Localization.Get("ContinueTutorial"),
                              new mButton("no", Localization.Get("CLOSE"))
                ),
                              WindowController.WindowOption.Show);
        } else {
            showedDrawResultProcessContinue();
        }
    }

    /// <summary>
    /// isError is cleared first so that a later failure in drawPrizmReduce can show DrawError
    /// again; DrawError's close button comes back here and so repeats the offer.
    /// </summary>
    public void showedDrawResultProcessContinue() {
        isError = false;
        // In VS, BattleTower and Collosseum wrappers skip the continue offer; otherwise it is
        // offered when tutorialMode's integer value is at least that of Skill, and earlier
        // tutorial modes decline automatically with "no". Non-VS modes fade out at once.
        if (mResource.Game.mode == GameData.GameMode.VS) {
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower || mResource.Game.wapperMode == GameData.WrapperMode.Collosseum) {
                showedDrawResult("no");
            } else if ((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Skill ||
                       (mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq <= (int)TutorialController.SkillMode.Skill5)) {
                // The PayPrizmWindow buttons carry the values "yes" and "no" that showedDrawResult
                // tests; any other value is treated as "no".
                WindowController.Init("DrawResult", new PayPrizmWindow(gameObject, "showedDrawResult",
                                                                     Localization.Get("DoYouContinue?"),
                                                                     Localization.Get("ContinueExplain"),
                                                                     new mButton("yes", Localization.Get("YES")),
                                                                     new mButton("no", Localization.Get("NO")))
                                      , WindowController.WindowOption.Show);
            } else {
                showedDrawResult("no");
            }
        } else {
            controller.StartCoroutine(showedDrawResultProcess());
        }
        
    }
    
    /// <summary>
    /// Handles the continue answer: "yes" either opens the prizm shop or spends a prizm, and every
    /// other value ends the draw through the window chain.
    /// </summary>
    public void showedDrawResult(string mode)
    {
        if (mode == "yes") {
            // Total prizm below one opens the shop: 0 free and 0 charged gives 0 + 0 - 1 = -1, so
            // PrizmWindow opens with boughtPrizmDraw as callback, while 1 free and 0 charged gives
            // 0 and the paid continue goes ahead.
            if (mResource.User.prizm_free + mResource.User.prizm_charge - 1 < 0) {
                WindowController.Init("ItemWindow",
                new PrizmWindow(gameObject, "boughtPrizmDraw",
                Localization.Get("PrizmList"),
                Localization.Get("PrizmEmpty"),
                new mButton("close", Localization.Get("CANCEL")),
                new mButton("bought", Localization.Get("BOUGHT"))
                ),
                WindowController.WindowOption.Show);
            } else {
                // Interruption is blocked and the instance disabled before the paid continue runs
                // on Thread.load; setDrawPrizmReduce sets isCantInterrupt back to false and calls
                // Enable(false) when the payment has gone through.
                controller.isCantInterrupt = true;
                mResource.Instance.Disable(true);
                mResource.Thread.load = drawPrizmReduce();
            }
        } else {
            // Declined continue: the next mode is set and saved, BattleTower also sets
            // isWaitUpdate before the pre-save starts, then the draw window chain begins with the
            // earned-bonus window.
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
                mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
            else
                mResource.Mode.mode = ModeData.Mode.GameResult;
            controller.saveState(false, true);
            dataSave();
            // isWaitUpdate is set only for BattleTower, after dataSave has stored the tower life
            // ratio.
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
                mResource.Game.isWaitUpdate = true;
            mResource.Thread.nonClearMain = GameData.preSaveToServer();
            
            WindowController.Init(
                "WinResult",
                new GameExpWindow(
                    gameObject,
                    "showedDrawResultUserRank",
                    Localization.Get("EarnBonus"),
                    new mButton("next", Localization.Get("NEXT"), "NextIcon")
                ),
                WindowController.WindowOption.Show,
                WindowController.WindowOption.DontSendCommand
            );
        }
    }
    
    /// <summary>
    /// The next step named here is showedDrawResultExp, which opens the unit-bonus window and hands
    /// on to showedDrawResultLevelUp.
    /// </summary>
    public void showedDrawResultUserRank(string mode)
    {
        WindowController.Init(
            "WinResult",
            new GameUserRankWindow(
                gameObject,
                "showedDrawResultExp",
                mResource.User.name,
                userData,
                new mButton("next", Localization.Get("NEXT"), "NextIcon")
            ),
            WindowController.WindowOption.Show,
            WindowController.WindowOption.DontSendCommand
        );
    }

    /// <summary>
    /// Spends one prizm and turns the finished battle into a fresh one inside one try block: user
    /// data is refreshed, charged one prizm, stamped with the current UTC time in lastPaid and
    /// updated, then game time, state, score, flags and hit counters are set to their starting
    /// values and continueCount goes up by one. A failure anywhere in that block jumps to the catch
    /// with the later fields untouched.
    /// </summary>
    public IEnumerator drawPrizmReduce() {
        try {
            mResource.User.Refresh(SaveLevel.UnSaveAndKeep);
            int charge = mResource.User.redPrizm(1);
            mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
            mResource.User.Update(SaveLevel.UnSaveAndKeep);

            mResource.Game.time = 0.0f;
            mResource.Game.state = GameData.GameState.INIT;
            mResource.Game.battle.result = GameData.GameResult.DRAW;
            mResource.Game.battle.score = 0;
            mResource.Game.continued = true;
            mResource.Game.continueCount++;
            // The player is reset with false here, whereas the result-ending paths call
            // reset(true); the enemy still gets reset(true).
            mResource.Game.me.reset(false);
            
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
                mResource.Game.mode != GameData.GameMode.Adjust)
                mResource.Game.enemy.reset(true);
            
            mResource.Game.isFinished = false;
            mResource.Game.battle.numPerfect = 0;
            mResource.Game.battle.numGreat = 0;
            mResource.Game.battle.numGood = 0;
            mResource.Game.battle.numMiss = 0;
            mResource.Game.battle.numDamage = 0;
            mResource.Game.battle.numDamageToMe = 0;
            mResource.Game.battle.isFullCombo = true;
        } catch (System.Exception e) {
            // Any exception calls Reburt on the user data and shows DrawError with the localized
            // exception message as key, then ends this coroutine.
            mResource.User.Reburt();
            mResource.Thread.main = DrawError(Localization.Get(e.Message));
            yield break;
        }
        // Unity's overloaded == makes a destroyed controller compare equal to null, so a scene
        // torn down during the continue stops here before setDrawPrizmReduce runs.
        if (controller == null || controller.gameObject == null) yield break;
        // isError is set by DrawError; when it is set the continue is not finished and the error
        // window's callback takes over.
        if (!isError) {
            mResource.Thread.main = setDrawPrizmReduce();
        }
    }

    /// <summary>
    /// Finishes a paid continue: lifts the interruption block, passes ContinuePaid = 1 to
    /// mResource.Ad.set, saves the tower life ratio, calls saveInit, clears the Restart flag,
    /// stores the current query in restartQuery, calls Enable(false) and fades out through
    /// continueProcess on the controller.
    /// </summary>
    public IEnumerator setDrawPrizmReduce() {
        controller.isCantInterrupt = false;
        // ContinuePaid is reported only after drawPrizmReduce has completed without an exception.
        mResource.Ad.set(new Dictionary<string, object>() {{"ContinuePaid", 1}});
        dataSave();
        controller.saveInit(true, false);
        mResource.Status.unset(Setting.Flag.State.Restart);
        mResource.Game.restartQuery = mResource.Game.getQuery();
        mResource.Instance.Enable(false);
        controller.StartCoroutine(continueProcess());
        yield break;
    }
    
    /// <summary>
    /// Shop callback: "close" (the cancel button) returns to the continue prompt; any other value,
    /// such as "bought", shows a notice whose Back button sends "close" here, so the player comes
    /// back to the prompt and can answer yes again with the new balance.
    /// </summary>
    public void boughtPrizmDraw(string mode)
    {
        if (mode == "close") {
            WindowController.Init("DrawResult", new PayPrizmWindow(gameObject, "showedDrawResult",
                                                                 Localization.Get("DoYouContinue?"),
                                                                 Localization.Get("ContinueExplain"),
                                                                 new mButton("yes", Localization.Get("YES")),
                                                                 new mButton("no", Localization.Get("NO")))
                                  , WindowController.WindowOption.Show);
        } else {
            WindowController.Init("DrawResult",
                new InfomationWindow(gameObject, "boughtPrizmDraw",
                Localization.Get("Infomation"),
                Localization.Get("PrizmBought"),
                new mButton("close", Localization.Get("Back"), "BackIcon")
                ),
                WindowController.WindowOption.Show);
        }
    }
    
    /// <summary>
    /// Parameterless step of the draw chain: opens the unit-bonus window for userChara with
    /// showedDrawResultLevelUp as next step.
    /// </summary>
    public void showedDrawResultExp()
    {
        WindowController.Init(
            "WinResult",
            new GameCharaWindow(
                gameObject,
                "showedDrawResultLevelUp",
                Localization.Get("UnitBonusResult"),
                userChara,
                new mButton("next", Localization.Get("NEXT"), "NextIcon")
            ),
            WindowController.WindowOption.Show,
            WindowController.WindowOption.DontSendCommand
        );
    }
    
    /// <summary>
    /// Final step of the draw window chain, branching on VS mode and tutorial state.
    /// </summary>
    public void showedDrawResultLevelUp(string mode)
    {
        // The VS Play tutorial borrows the win chain's showedWinResultItem, whose last step skips
        // sharing because the result is not WIN. Otherwise this mirrors showedWinResultItem with
        // draw callbacks, and all other cases fade out through showedDrawResultProcess.
        if (mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Play) {
            showedWinResultItem(mode);
        } else if (mResource.Game.mode == GameData.GameMode.VS && !mResource.User.isTutorial("PlayTutorialAdjust")) {
            
            mResource.Instance.turoailWindow.set("PlayTutorialAdjust");
            
            WindowController.Init(
                "TimingAdjust",
                new SlideWindow(
                    gameObject,
                    "showedDrawResultAdjust",
                    SlideWindow.Type.OneGame,
                    new InputSlider.SliderStructure(
                        Setting.Flag.State.UserTiming,
                        "TimingAdjust",
                        "TimingAdjustExplain",
                        800
                        ),
                    Localization.Get("TimingAdjust"),
                    Localization.Get("TimingAdjustExplain"),
                    mResource.Instance.UserAdjustTime,
                    new mButton("ok", Localization.Get("OK"), "SubmitIcon")
                ),
                WindowController.WindowOption.Show
            );
        } else {
            controller.StartCoroutine(showedDrawResultProcess());
        }
        

    }

    public void showedDrawResultAdjust(string mode)
    {
        controller.StartCoroutine(showedDrawResultProcess());
    }

    /// <summary>
    /// Fade used for a continue: fadeOut(false, true), which differs from the end paths'
    /// fadeOut(false) only in the added true argument.
    /// </summary>
    private IEnumerator continueProcess() {
        mResource.Black.hidden(false);
        yield return controller.StartCoroutine(controller.fadeOut(false, true));
    }

    /// <summary>
    /// Same ending as showedWinResultProcessEnd: player reset, enemy reset outside Practice,
    /// PracticeTutorial and Adjust, Black.hidden(false), then the awaited fade-out.
    /// </summary>
    private IEnumerator showedDrawResultProcess()
    {
        mResource.Game.me.reset(true);

		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
		    mResource.Game.mode != GameData.GameMode.Adjust)
            mResource.Game.enemy.reset(true);

        mResource.Black.hidden(false);
		yield return controller.StartCoroutine(controller.fadeOut(false));
    }




    /***********************************
     * LOSE
     * ********************************/

    public IEnumerator LoseProcess()
    {
        // Same single-run guard as the other processes.
        if (Started) yield break;
        gameObject.SetActive(true);
        controller.EnableController();

        Started = true;
        // Exp header on a loss: getLowExp of the player's exp, party points and max battle exp is
        // scaled by LoseExpAdjust and cut to int, e.g. 15 × 0.5 = 7.5 becomes 7, then passed to
        // mUtil.range with 0 and the user's exp left to the maximum as bounds; with maxExp 100 and
        // exp 95 those bounds are 0 and 5.
        controller.header.updateCount(GameHeaderModule.Type.Exp,
            mUtil.range(
                (long)(int)(mParams.getLowExp(mResource.Game.me.exp, mResource.Game.me.partyPoint, mResource.Game.battle.maxExp) *
                Setting.Game.LoseExpAdjust), 0, mResource.User.maxExp - mResource.User.exp));
        // Point count is set to 0 on a loss, as on a draw.
        controller.header.updateCount(GameHeaderModule.Type.Point, 0);
        mResource.Game.state = GameData.GameState.RECORD;
        mResource.Game.battle.result = GameData.GameResult.LOSE;
        mResource.Game.setRating();

        yield return null;

        while (mResource.Status.chk(Setting.Flag.State.GamePause))
            yield return Setting.Main.AnimationWait;

        // EnableGame is cleared only after the pause loop above has ended.
        mResource.Status.unset(Setting.Flag.Control.EnableGame);

        yield return null;

		mResource.Instance.uiCamera.allowMultiTouch = false;

		// Music fades out under the same condition as on a draw: recording without a restart, or
		// VS.
		if ((mResource.Game.isRec && !controller.isRestart) || mResource.Game.mode == GameData.GameMode.VS)
			StartCoroutine(fadeOutAudio());
        
		yield return null;

		controller.infoWindow.cachedGameObject.SetActive(true);
		if (controller.infoWindowEnemy!=null)
			controller.infoWindowEnemy.cachedGameObject.SetActive(true);

        // Same tutorial reward handling as DrawProcess: getDrop only when item is null and no
        // prizm pieces are held, rewards cleared in the VS Skill tutorial, setTresure only if a
        // reward is left.
        if (TutorialController.isTutorial()) {
            if (mResource.Game.item == null && mResource.Game.prizmPiece <= 0) {
                GameLoadModule.getDrop();
            }
            if (mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Skill) {
                mResource.Game.item = null;
                mResource.Game.prizmPiece = 0;
            }
            if (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0)
                controller.threeD.setTresure();
        }
        
		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
		    mResource.Game.mode != GameData.GameMode.Adjust) {
            if (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0) {
				if (!controller.threeD.tresureBox.activeSelf)
					controller.threeD.tresureBox.SetActive(true);
            }
        }
        
		// The enemy's win animation is started without waiting, as the enemy's lose animation is
		// on a win.
		if (controller.infoWindowEnemy != null) {
			controller.infoWindowEnemy.cachedGameObject.SetActive(true);
			controller.infoWindowEnemy.StartCoroutine(controller.infoWindowEnemy.setWin());
		}
        
		controller.infoWindow.cachedGameObject.SetActive(true);
		yield return controller.infoWindow.StartCoroutine(controller.infoWindow.setLose());

		yield return null;

		controller.stop();
        
        yield return null;

		// The enemy move-wait is started but not awaited on a loss; only the player's is waited
		// for.
		if (controller.infoWindowEnemy != null)
			controller.infoWindowEnemy.StartCoroutine(controller.infoWindowEnemy.moveWaitProcess());
		yield return controller.infoWindow.StartCoroutine(controller.infoWindow.moveWaitProcess());
        
        yield return null;

        destroyModeHistory();
        yield return null;
        
        controller.saveState(false, true);
        
        yield return null;
        userData.set();

		userChara = CharaData.CloneCharaData(mResource.Game.me);
        setTutorialWindow();

        // Replay branch for automatic play, with showedLoseResultViewEnd as the thumbnail's
        // callback and no RecWaitTime wait before stopping the capture.
        if (mResource.Game.isAutomatic != GameData.AutomaticMode.None && mResource.Game.isRec &&
            !controller.isRestart && LobiRecBridge.IsCapturing()) {
            LobiRecBridge.StopCapturing();
            
            SetEveryplayMeta();
            
            WindowController.Init("WinResult",
                new RecMovieThumb(gameObject, "showedLoseResultViewEnd",
				Localization.Get("WatchRecMovie"),
				mResource.Game.mode == GameData.GameMode.Practice ||
				mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
				mResource.Game.isAutomatic != GameData.AutomaticMode.None
				? Localization.Get("WatchRecMovieFreeExplain")
				: Localization.Get("WatchRecMovieFreeExplain"),
                    controller.recFilePath,
                    controller,
                    new mButton("share", Localization.Get("SHARE")),
                    new mButton("close", Localization.Get("CLOSE"))
                ),
                WindowController.WindowOption.Show);

        } else if (mResource.Game.isAutomatic != GameData.AutomaticMode.None) {
            
            // Automatic play without a replay: next mode set, state and tower life saved, pre-save
            // started, then straight to the lose fade-out.
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
                mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
            else
                mResource.Mode.mode = ModeData.Mode.GameResult;
            controller.saveState(false, true);
            dataSave();
            mResource.Thread.nonClearMain = GameData.preSaveToServer();
            controller.StartCoroutine(showedLoseResultProcess());
            
        } else {
            
			// Same chest condition as on a draw: VS, tutorial, a reward, and not the Skill
			// tutorial; yield break leaves the rest to the press sequence.
			if (mResource.Game.mode == GameData.GameMode.VS && TutorialController.isTutorial() &&
			    (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0))
            {
                if (mResource.User.tutorialMode != TutorialController.Mode.Skill)
                {
                    seq = 1;
                    mResource.Thread.main = showedLoseResultItemOpen01();
                    yield break;
                }
            }
            // All other manual losses go straight to the lose result windows.
            showedLoseResultItemOpened(null);
        }

    }

    /// <summary>
    /// Callback of the automatic replay thumbnail on a loss; ends like the automatic branch of
    /// LoseProcess.
    /// </summary>
    public void showedLoseResultViewEnd(string mode)
    {
        if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
        else
            mResource.Mode.mode = ModeData.Mode.GameResult;
        controller.saveState(false, true);
        dataSave();
        mResource.Thread.nonClearMain = GameData.preSaveToServer();
        controller.StartCoroutine(showedLoseResultProcess());
    }

	/// <summary>
	/// Same chest move as the other results; OnPress sends the next press to
	/// showedLoseResultItemOpen02 because the result is LOSE.
	/// </summary>
	private IEnumerator showedLoseResultItemOpen01() {
		yield return null;
        if (!mResource.Instance.scene.isLandscape)
        {
            itemScale.Play(
                controller.threeD.tresureBox,
                controller.threeD.tresureBox.transform,
                Setting.GameCommon.TresureBox.AnimationTime,
                itemScale.clone.set(
                    Setting.GameCommon.TresureBox.Design.position,
                    Setting.GameCommon.TresureBox.MovePosition,
                    mTransform.EASETYPE.QUAD_IN)
            );
            
        }
        else
        {
            itemScale.Play(
                controller.threeD.tresureBox,
                controller.threeD.tresureBox.transform,
                Setting.GameCommon.TresureBox.AnimationTime,
                itemScale.clone.set(
                    Setting.GameCommon.TresureBox.DesignLandscape.position,
                    Setting.GameCommon.TresureBox.MovePositionLandscape,
                    mTransform.EASETYPE.QUAD_IN)
            );
        }
        
        while (itemScale.next) yield return null;
        controller.threeD.setRareEffect();
        
        col.enabled = true;
	}

	/// <summary>
	/// Same lid sequence; afterwards the next press calls showedLoseResultItemOpened.
	/// </summary>
	private IEnumerator showedLoseResultItemOpen02() {

		mResource.Audio.audioPlay("ItemOpen");
		
		yield return null;
		
		mResource.Audio.audioPlay("ItemGet");
		
		yield return null;
		
		if (mResource.Mode.setting.Animation)
			controller.threeD.openEffect.SetActive(true);
		
		itemAngle.Play(
            controller.threeD.tresureRoof,
            controller.threeD.tresureRoof.transform,
            Setting.GameCommon.TresureBox.AnimationOpenTime,
            itemAngle.clone.set(
                Vector3.zero,
                Setting.GameCommon.TresureBox.OpenAngle,
                mTransform.EASETYPE.QUINT_IN)
		);
		
		while (itemAngle.next) yield return null;
		
		col.enabled = true;
		
		if (!string.IsNullOrEmpty(mResource.Game.item))
			mResource.Thread.main = controller.bonusWindow.show(string.Format(
                    Localization.Get("ItemIsGet"),
                    Setting.Item.Data.ContainsKey(mResource.Game.item) ? Setting.Item.Data[mResource.Game.item].text.name : ""
            ),
			string.Empty, false);
        else if (mResource.Game.prizmPiece > 0)
            mResource.Thread.main = controller.bonusWindow.show(string.Format(
                    Localization.Get("PrizmPieceIsGet"),
                    mResource.Game.prizmPiece
                ),
                string.Empty, false);
	}

	/// <summary>
	/// Like the draw version: no mode change or save here, a running capture leads through its
	/// thumbnail to showedLoseResultProcessContinue, Tutorial mode gets the continue-tutorial
	/// prompt, and other modes go straight to showedLoseResultProcessContinue.
	/// </summary>
	public void showedLoseResultItemOpened(string mode)
	{
        setTutorialWindowBeforeWindow();
		controller.setCameraUp();

        // Unlike LoseProcess, this replay check does not require an automatic mode.
        if (mResource.Game.isRec && !controller.isRestart && LobiRecBridge.IsCapturing())
        {
            LobiRecBridge.StopCapturing();

			SetEveryplayMeta();

            WindowController.Init("WinResult",
			                      new RecMovieThumb(gameObject, "showedLoseResultProcessContinue",
                                                    Localization.Get("WatchRecMovie"),
                                                    mResource.Game.mode == GameData.GameMode.Practice ||
                                                    mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                                                    mResource.Game.isAutomatic != GameData.AutomaticMode.None
                                                    ? Localization.Get("WatchRecMovieFreeExplain")
                                                    : Localization.Get("WatchRecMovieFreeExplain"),
                                                    controller.recFilePath,
                                                    controller,
			                                        new mButton("share", Localization.Get("SHARE")),
			                                        new mButton("close", Localization.Get("CLOSE"))
		                                ),
	                                    WindowController.WindowOption.Show);
        } else if (mResource.Game.mode == GameData.GameMode.Tutorial) {
            WindowController.Init("TutorialResult",
                                  new ErrorWindow(gameObject, "setTutorial",
                                                    Localization.Get("DoYouContinueTutorial?"),
                                                    Localization.Get("ContinueTutorial"),
                                                    new mButton("no", Localization.Get("CLOSE"))
                                              ),
                                              WindowController.WindowOption.Show);
        } else {
            showedLoseResultProcessContinue();
        }
	}

    /// <summary>
    /// Same rules as showedDrawResultProcessContinue, with showedLoseResult as the answer handler;
    /// the window key "DrawResult" is shared with the draw flow.
    /// </summary>
    public void showedLoseResultProcessContinue() {
        // Cleared before the offer so that LoseError can show once more for a new attempt.
        isError = false;
        if (mResource.Game.mode == GameData.GameMode.VS) {
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower || mResource.Game.wapperMode == GameData.WrapperMode.Collosseum) {
                showedLoseResult("no");
            } else if ((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Skill ||
                       (mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq <= (int)TutorialController.SkillMode.Skill5)) {
                WindowController.Init("DrawResult", new PayPrizmWindow(gameObject, "showedLoseResult",
                                                                           Localization.Get("DoYouContinue?"),
                                                                           Localization.Get("ContinueExplain"),
                                                                           new mButton("yes", Localization.Get("YES")),
                                                                           new mButton("no", Localization.Get("NO")))
                                      , WindowController.WindowOption.Show);
            } else {
                showedLoseResult("no");
            }
        } else {
            controller.StartCoroutine(showedLoseResultProcess());
        }

	}

    public void showedLoseResult(string mode)
    {
        if (mode == "yes") {
            // Same balance test as on a draw: free plus charged prizm must be at least one,
            // otherwise the shop opens with boughtPrizmLose as callback.
            if (mResource.User.prizm_free + mResource.User.prizm_charge - 1 < 0) {
                WindowController.Init("ItemWindow",
                new PrizmWindow(gameObject, "boughtPrizmLose",
                Localization.Get("PrizmList"),
                Localization.Get("PrizmEmpty"),
                new mButton("close", Localization.Get("CANCEL")),
                new mButton("bought", Localization.Get("BOUGHT"))
                ),
                WindowController.WindowOption.Show);
            } else {
                // Blocks interruption and disables the instance until setLosePrizmReduce undoes
                // both after a successful payment.
                controller.isCantInterrupt = true;
                mResource.Instance.Disable(true);
                mResource.Thread.load = losePrizmReduce();
            }
        } else {
            // Declined continue on a loss: next mode set and saved, isWaitUpdate for BattleTower,
            // pre-save started, then the lose window chain from the earned-bonus window.
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
                mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
            else
                mResource.Mode.mode = ModeData.Mode.GameResult;
            controller.saveState(false, true);
            dataSave();
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
                mResource.Game.isWaitUpdate = true;
            mResource.Thread.nonClearMain = GameData.preSaveToServer();

            WindowController.Init(
                "WinResult",
                new GameExpWindow(
                    gameObject,
                    "showedLoseResultUserRank",
                    Localization.Get("EarnBonus"),
                    new mButton("next", Localization.Get("NEXT"), "NextIcon")
                ),
                WindowController.WindowOption.Show,
                WindowController.WindowOption.DontSendCommand
            );
        }
    }
    
    /// <summary>
    /// The next step named here is showedLoseResultExp, which opens the unit-bonus window.
    /// </summary>
    public void showedLoseResultUserRank(string mode)
    {
        WindowController.Init(
            "WinResult",
            new GameUserRankWindow(
                gameObject,
                "showedLoseResultExp",
                mResource.User.name,
                userData,
                new mButton("next", Localization.Get("NEXT"), "NextIcon")
            ),
            WindowController.WindowOption.Show,
            WindowController.WindowOption.DontSendCommand
        );
    }

    /// <summary>
    /// Same paid continue as drawPrizmReduce, with the battle result also set to DRAW; failures
    /// call Reburt and go to LoseError, whose close button returns to
    /// showedLoseResultProcessContinue.
    /// </summary>
    public IEnumerator losePrizmReduce() {
        try {
            mResource.User.Refresh(SaveLevel.UnSaveAndKeep);
            int charge = mResource.User.redPrizm(1);
            mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
            mResource.User.Update(SaveLevel.UnSaveAndKeep);

            mResource.Game.time = 0.0f;
            mResource.Game.state = GameData.GameState.INIT;
            mResource.Game.battle.result = GameData.GameResult.DRAW;
            mResource.Game.battle.score = 0;
            mResource.Game.continued = true;
            mResource.Game.continueCount++;
            mResource.Game.me.reset(false);
            
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
                mResource.Game.mode != GameData.GameMode.Adjust)
                mResource.Game.enemy.reset(true);
            
            mResource.Game.isFinished = false;
            mResource.Game.battle.numPerfect = 0;
            mResource.Game.battle.numGreat = 0;
            mResource.Game.battle.numGood = 0;
            mResource.Game.battle.numMiss = 0;
            mResource.Game.battle.numDamage = 0;
            mResource.Game.battle.numDamageToMe = 0;
            mResource.Game.battle.isFullCombo = true;
        } catch (System.Exception e) {
            mResource.User.Reburt();
            mResource.Thread.main = LoseError(Localization.Get(e.Message));
            yield break;
        }
        // A destroyed controller compares equal to null under Unity's overloaded ==, so the
        // continue is dropped when the scene has gone.
        if (controller == null || controller.gameObject == null) yield break;
        if (!isError) {
            mResource.Thread.main = setLosePrizmReduce();
        }
    }

    /// <summary>
    /// Finishes a paid continue after a loss in the same steps and order as setDrawPrizmReduce.
    /// </summary>
    public IEnumerator setLosePrizmReduce() {
        controller.isCantInterrupt = false;
        mResource.Ad.set(new Dictionary<string, object>() {{"ContinuePaid", 1}});
        dataSave();
        controller.saveInit(true, false);
        mResource.Status.unset(Setting.Flag.State.Restart);
        mResource.Game.restartQuery = mResource.Game.getQuery();
        mResource.Instance.Enable(false);
        controller.StartCoroutine(continueProcess());
        yield break;
    }
    
    /// <summary>
    /// Shop callback for the lose flow; "close" returns to the continue prompt with
    /// showedLoseResult as handler, any other value shows the purchase notice that leads back here
    /// with "close".
    /// </summary>
    public void boughtPrizmLose(string mode)
    {
        if (mode == "close") {
            WindowController.Init("DrawResult", new PayPrizmWindow(gameObject, "showedLoseResult",
                                                                 Localization.Get("DoYouContinue?"),
                                                                 Localization.Get("ContinueExplain"),
                                                                 new mButton("yes", Localization.Get("YES")),
                                                                 new mButton("no", Localization.Get("NO")))
                                  , WindowController.WindowOption.Show);
        } else {
            WindowController.Init("DrawResult",
                new InfomationWindow(gameObject, "boughtPrizmLose",
                Localization.Get("Infomation"),
                Localization.Get("PrizmBought"),
                new mButton("close", Localization.Get("Back"), "BackIcon")
                ),
                WindowController.WindowOption.Show);
        }
    }
    
    /// <summary>
    /// Parameterless step of the lose chain: unit-bonus window for userChara, next step
    /// showedLoseResultLevelUp.
    /// </summary>
    public void showedLoseResultExp()
    {
        WindowController.Init(
                    "WinResult",
                    new GameCharaWindow(
                        gameObject,
                        "showedLoseResultLevelUp",
                        Localization.Get("UnitBonusResult"),
                        userChara,
                        new mButton("next", Localization.Get("NEXT"), "NextIcon")
                    ),
                    WindowController.WindowOption.Show,
                    WindowController.WindowOption.DontSendCommand
                );
    }

    /// <summary>
    /// Final step of the lose window chain, with the same branches as showedDrawResultLevelUp.
    /// </summary>
    public void showedLoseResultLevelUp(string mode)
    {
        // The VS Play tutorial hands over to the win chain's item step, which ends without the
        // share prompt because the result is LOSE.
        if (mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Play) {
            showedWinResultItem(mode);
        } else if (mResource.Game.mode == GameData.GameMode.VS && !mResource.User.isTutorial("PlayTutorialAdjust")) {
            
            mResource.Instance.turoailWindow.set("PlayTutorialAdjust");
            
            WindowController.Init(
                "TimingAdjust",
                new SlideWindow(
                    gameObject,
                    "showedLoseResultAdjust",
                    SlideWindow.Type.OneGame,
                    new InputSlider.SliderStructure(
                        Setting.Flag.State.UserTiming,
                        "TimingAdjust",
                        "TimingAdjustExplain",
                        800
                        ),
                    Localization.Get("TimingAdjust"),
                    Localization.Get("TimingAdjustExplain"),
                    mResource.Instance.UserAdjustTime,
                    new mButton("ok", Localization.Get("OK"), "SubmitIcon")
                ),
                WindowController.WindowOption.Show
            );
        } else {
            controller.StartCoroutine(showedLoseResultProcess());
        }

    }

    /// <summary>
    /// Slider callback of the lose flow; the mode value is ignored and the lose fade-out starts.
    /// </summary>
    public void showedLoseResultAdjust(string mode)
    {
        controller.StartCoroutine(showedLoseResultProcess());
    }
    
    /// <summary>
    /// Same ending as the win and draw end coroutines.
    /// </summary>
    private IEnumerator showedLoseResultProcess()
    {
        mResource.Game.me.reset(true);

		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
		    mResource.Game.mode != GameData.GameMode.Adjust)
            mResource.Game.enemy.reset(true);
        
        mResource.Black.hidden(false);
		yield return controller.StartCoroutine(controller.fadeOut(false));
    }





	/***********************************
	 *  TUTORIAL
	 * ********************************/

	public IEnumerator TutorialProcess()
	{	
		// Same single-run guard as the other processes.
		if (Started) yield break;
		gameObject.SetActive(true);
		controller.EnableController();
		
		Started = true;
		mResource.Game.state = GameData.GameState.RECORD;
		// A tutorial is recorded as DRAW and setRating is not called here, unlike the win, draw
		// and lose processes.
		mResource.Game.battle.result = GameData.GameResult.DRAW;
		
		mResource.Game.continued = false;
		
		yield return null;
		
		while (mResource.Status.chk(Setting.Flag.State.GamePause))
			yield return Setting.Main.AnimationWait;
		
		mResource.Status.unset(Setting.Flag.Control.EnableGame);
		
		yield return null;

		mResource.Instance.uiCamera.allowMultiTouch = false;
		
		// This check reads tresureBox.gameObject.activeSelf; the rule is the same as in the other
		// processes: no chest in Practice, PracticeTutorial or Adjust, and only with a reward.
		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
		    mResource.Game.mode != GameData.GameMode.Adjust) {
			if (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0) {
				if (!controller.threeD.tresureBox.gameObject.activeSelf)
					controller.threeD.tresureBox.SetActive(true);
			}
		}

		// No info-window animations run on a tutorial; the game is stopped straight after the
		// chest check.
		controller.stop();

		yield return null;

		destroyModeHistory();

		yield return null;

		controller.saveState(false, true);

		yield return null;

        userData.set();

		userChara = CharaData.CloneCharaData(mResource.Game.me);
        setTutorialWindow();

        yield return null;

        // Waits until the tutorial window started by setTutorialWindow has stopped playing, so the
        // chest does not move underneath it; Update uses the same check to ignore Enter while it
        // plays.
        while (mResource.Instance.turoailWindow.isPlaying) {
            yield return null;
        }
        // Only Tutorial mode with a reward runs the chest, with seq 1 so the next press opens the
        // lid; OnPress also routes PracticeTutorial and Adjust to the tutorial coroutines.
        if (mResource.Game.mode == GameData.GameMode.Tutorial &&
            (!string.IsNullOrEmpty(mResource.Game.item) || mResource.Game.prizmPiece > 0))
        {
            seq = 1;
            mResource.Thread.main = showedTutorialResultItemOpen01();
            yield break;
        }
        // Without a chest the tutorial result ends at once through showedTutorialResultItemOpened.
        showedTutorialResultItemOpened(null);
	}

	/// <summary>
	/// Same chest move as the other results; the next press reaches showedTutorialResultItemOpen02
	/// because the tutorial modes are checked first in OnPress.
	/// </summary>
	private IEnumerator showedTutorialResultItemOpen01() {
		yield return null;
        if (!mResource.Instance.scene.isLandscape)
        {
            itemScale.Play(
                controller.threeD.tresureBox,
                controller.threeD.tresureBox.transform,
                Setting.GameCommon.TresureBox.AnimationTime,
                itemScale.clone.set(
                    Setting.GameCommon.TresureBox.Design.position,
                    Setting.GameCommon.TresureBox.MovePosition,
                    mTransform.EASETYPE.QUAD_IN)
            );
            
        }
        else
        {
            itemScale.Play(
                controller.threeD.tresureBox,
                controller.threeD.tresureBox.transform,
                Setting.GameCommon.TresureBox.AnimationTime,
                itemScale.clone.set(
                    Setting.GameCommon.TresureBox.DesignLandscape.position,
                    Setting.GameCommon.TresureBox.MovePositionLandscape,
                    mTransform.EASETYPE.QUAD_IN)
            );
        }
        
        while (itemScale.next) yield return null;
        controller.threeD.setRareEffect();
        
        col.enabled = true;
	}

	/// <summary>
	/// Same lid sequence; the bonus text here shows only the item name, read straight from
	/// Setting.Item.Data, with no prizm-piece text.
	/// </summary>
	private IEnumerator showedTutorialResultItemOpen02() {
		mResource.Audio.audioPlay("ItemOpen");
		
		yield return null;
		
		mResource.Audio.audioPlay("ItemGet");
		
		yield return null;
		
		if (mResource.Mode.setting.Animation)
			controller.threeD.openEffect.SetActive(true);
		
		itemAngle.Play(
            controller.threeD.tresureRoof,
            controller.threeD.tresureRoof.transform,
            Setting.GameCommon.TresureBox.AnimationOpenTime,
            itemAngle.clone.set(
                Vector3.zero,
                Setting.GameCommon.TresureBox.OpenAngle,
                mTransform.EASETYPE.QUINT_IN)
		);
		
		while (itemAngle.next) yield return null;
		
		col.enabled = true;
		
		mResource.Thread.main = controller.bonusWindow.show(string.Format(
                Localization.Get("ItemIsGet"),
                Setting.Item.Data[mResource.Game.item].text.name
            ),
            string.Empty, false);
	}

    /// <summary>
    /// Ends the tutorial result: raises the camera, sets and saves the next mode, starts the
    /// pre-save and finishes through setTutorial with "no", which fades out with
    /// setTutorialEndProcess.
    /// </summary>
    public void showedTutorialResultItemOpened(string mode)
    {
        controller.setCameraUp();

        if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            mResource.Mode.mode = ModeData.Mode.Play_Tower_EndMovie;
        else
            mResource.Mode.mode = ModeData.Mode.GameResult;
        controller.saveState(false, true);
        dataSave();
        mResource.Thread.nonClearMain = GameData.preSaveToServer();

        if (mResource.Game.mode == GameData.GameMode.Adjust)
        {
            setTutorial("no");
        }
        else
        {
            setTutorial("no");
        }

    }

    /// <summary>
    /// Callback of the continue-tutorial prompt; only the exact value "yes" restarts, and any other
    /// value, null included, ends.
    /// </summary>
    public void setTutorial(string mode) {
        if (mode == "yes") {
            controller.StartCoroutine(setTutorialContinueProcess());
        } else {
            controller.StartCoroutine(setTutorialEndProcess());
        }
    }
    
    /// <summary>
    /// Restarts without payment: saves the tower life ratio, resets the battle as the paid continue
    /// does, clears Restart, calls saveInit, stores restartQuery and calls Enable(false).
    /// </summary>
    public IEnumerator setTutorialContinueProcess() {
        dataSave();
        mResource.Game.time = 0.0f;
        mResource.Game.state = GameData.GameState.INIT;
        mResource.Game.battle.result = GameData.GameResult.DRAW;
        mResource.Game.battle.score = 0;
        mResource.Game.continued = true;
        mResource.Game.continueCount++;
        mResource.Game.me.reset(false);
        
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
            mResource.Game.mode != GameData.GameMode.Adjust)
            mResource.Game.enemy.reset(true);
        
        mResource.Game.isFinished = false;
        mResource.Game.battle.numPerfect = 0;
        mResource.Game.battle.numGreat = 0;
        mResource.Game.battle.numGood = 0;
        mResource.Game.battle.numMiss = 0;
        mResource.Game.battle.numDamage = 0;
        mResource.Game.battle.numDamageToMe = 0;
        mResource.Game.battle.isFullCombo = true;
        
        mResource.Status.unset(Setting.Flag.State.Restart);
        controller.saveInit(true, false);
        mResource.Game.restartQuery = mResource.Game.getQuery();
        mResource.Instance.Enable(false);
        // continueProcess is started on this component, so it runs only while this GameObject
        // stays active, unlike the controller-run coroutines elsewhere.
        StartCoroutine(continueProcess());
        yield break;
    }
    
    /// <summary>
    /// Same resets as the other end coroutines, then fadeOut(true) for Tutorial and Adjust and
    /// fadeOut(false) for every other mode.
    /// </summary>
    private IEnumerator setTutorialEndProcess()
    {
        mResource.Game.me.reset(true);

        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
            mResource.Game.mode != GameData.GameMode.Adjust)
            mResource.Game.enemy.reset(true);

        mResource.Black.hidden(false);
        if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.Adjust) {
            yield return controller.StartCoroutine(controller.fadeOut(true));
        } else {
            yield return controller.StartCoroutine(controller.fadeOut(false));
        }
    }

    /// <summary>
    /// The isError guard means only the first failure opens a window until
    /// showedDrawResultProcessContinue clears the flag; it also hides the loading display, clears
    /// LoadProcess and names showedDrawResultProcessContinue as the close callback, so closing
    /// offers the continue again.
    /// </summary>
    public virtual IEnumerator DrawError(string key) {
        if (isError) yield break;
        Debug.Log(key);
        isError = true;
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        WindowController.Init("ErrorWindow", controller.Error(controller.gameObject, false, false).set(
            gameObject, "showedDrawResultProcessContinue", Localization.Get("ERROR"), Localization.Get(key), new mButton("close", Localization.Get("CLOSE"))
            ), WindowController.WindowOption.Show);
        yield return null;
    }

    /// <summary>
    /// Lose counterpart of DrawError; its close callback is showedLoseResultProcessContinue, which
    /// clears isError before offering the continue again.
    /// </summary>
    public virtual IEnumerator LoseError(string key) {
        if (isError) yield break;
        Debug.Log(key);
        isError = true;
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        WindowController.Init("ErrorWindow", controller.Error(controller.gameObject, false, false).set(
            gameObject, "showedLoseResultProcessContinue", Localization.Get("ERROR"), Localization.Get(key), new mButton("close", Localization.Get("CLOSE"))
            ), WindowController.WindowOption.Show);
        yield return null;
    }

    /// <summary>
    /// Fades the audio source from the current play volume, taken from TransVolumeInt of PlayVolume
    /// and SoundMute, down to 0 over FinishTime with no easing on game time, calls c() each frame
    /// while chk() holds, then stops the source.
    /// </summary>
    public IEnumerator fadeOutAudio() {
        mResource.Instance.fadeOut.Play(
        mResource.Audio.audioSource.gameObject, mResource.Audio.audioSource.transform, Setting.Game.Start.FinishTime,
        mResource.Instance.fadeOut.clone.set(
        mResource.Audio.audioSource, mUtil.TransVolumeInt(mResource.Mode.setting.PlayVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE),
                                            EffectController.TimeResource.Time);

        while (mResource.Instance.fadeOut.chk()) {
            mResource.Instance.fadeOut.c();
            yield return null;
        }
        // The source is stopped only after the fade loop ends, so playback continues at a falling
        // volume until then.
        mResource.Audio.audioSource.Stop();
        
    }

	public void SetEveryplayMeta() {
	}

    /// <summary>
    /// Press handler for the chest collider, also called by Update for the Enter key. Release
    /// events return at once, and the collider is disabled before anything else so no second press
    /// is taken until the started coroutine enables it again.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (!isDown) return;
        col.enabled = false;

        // seq 0 starts the chest move for the mode or result; the result checks fall back to the
        // draw coroutines for any result that is neither WIN nor LOSE.
        if (seq == 0) {
            seq++;
                if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                    mResource.Thread.main = showedTutorialResultItemOpen01();
                else if (mResource.Game.battle.result == GameData.GameResult.WIN)
                    mResource.Thread.main = showedWinResultItemOpen01();
                else if (mResource.Game.battle.result == GameData.GameResult.LOSE)
                    mResource.Thread.main = showedLoseResultItemOpen01();
                else
                    mResource.Thread.main = showedDrawResultItemOpen01();
        }
        else if (seq == 1) {
            // Step 1 opens the lid, with the tutorial lid animation in the tutorial-type modes.
            seq++;
            if ( mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                mResource.Thread.main = showedTutorialResultItemOpen02();
            else if (mResource.Game.battle.result == GameData.GameResult.WIN)
                mResource.Thread.main = showedWinResultItemOpen02();
            else if (mResource.Game.battle.result == GameData.GameResult.LOSE)
                mResource.Thread.main = showedLoseResultItemOpen02();
            else
                mResource.Thread.main = showedDrawResultItemOpen02();
        } else {
            // Every press after the lid has opened goes on to the result windows of the mode and
            // the battle result, as the result process does when there is no chest.
            if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                showedTutorialResultItemOpened(null);
            else if (mResource.Game.battle.result == GameData.GameResult.WIN)
                showedWinResultItemOpened(null);
            else if (mResource.Game.battle.result == GameData.GameResult.LOSE)
                showedLoseResultItemOpened(null);
            else
                showedDrawResultItemOpened(null);
        }

	}
    
    /// <summary>
    /// Only in a BattleTower game with tower data set does this store me.life divided by me.maxLife
    /// in mResource.Tower.life; every other mode leaves the tower data unchanged.
    /// </summary>
    public void dataSave()
    {
        if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower && mResource.Tower.isSet()) {
            mResource.Tower.life = mResource.Game.me.life / mResource.Game.me.maxLife;
        }
    }

    /// <summary>
    /// The Enter key mirrors a press, but only while col is enabled and no tutorial window is
    /// playing; a key-up calls OnPress(false), which returns at once.
    /// </summary>
    private void Update()
    {
        if (!col.enabled) return;
        if (mResource.Instance.turoailWindow.isPlaying) return;
        if (KeyboardManager.isEnter(KeyboardManager.KeyState.Down))
            OnPress(true);
        if (KeyboardManager.isEnter(KeyboardManager.KeyState.Up))
            OnPress(false);
    }

    /// <summary>
    /// Called in each process coroutine after the result data is captured. PracticeTutorial in the
    /// FreePlay tutorial plays the end tutorial, with the landscape variant on a SmartTVBox scene;
    /// the VS Play tutorial registers PlayTutorialBoxFinish once, until the user has it recorded.
    /// </summary>
    public void setTutorialWindow() {
        if (mResource.Game.mode == GameData.GameMode.PracticeTutorial && mResource.User.tutorialMode == TutorialController.Mode.FreePlay) {
            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) {
                mResource.Instance.turoailWindow.Play("FreeTutorialLandscapeEnd");
            } else {
                mResource.Instance.turoailWindow.Play("FreeTutorialEnd");
            }
        }
        if (mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("PlayTutorialBoxFinish")) {
            mResource.Instance.turoailWindow.set("PlayTutorialBoxFinish");
        }
    }

    /// <summary>
    /// Called at the start of each ItemOpened step for win, draw and lose; registers
    /// PlayTutorialFinish for the VS Play tutorial until the user has it recorded.
    /// </summary>
    public void setTutorialWindowBeforeWindow() {
        if (mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("PlayTutorialFinish")) {
                mResource.Instance.turoailWindow.set("PlayTutorialFinish");
        }
    }

    /// <summary>
    /// Exposes the inherited Started flag that the four process coroutines set and check.
    /// </summary>
    public bool isStarted() {
        return Started;
    }

    /// <summary>
    /// Removes the four stored history fields, keyed by mUtil.sha256 of their names, from ZDatabase
    /// and clears the matching in-memory lists, so both stores are emptied together.
    /// </summary>
    public void destroyModeHistory() {
        ZDatabase.instance.RemoveField(mUtil.sha256("PastMode"));
        ZDatabase.instance.RemoveField(mUtil.sha256("PastData"));
        ZDatabase.instance.RemoveField(mUtil.sha256("FutureMode"));
        ZDatabase.instance.RemoveField(mUtil.sha256("FutureData"));
        mResource.Mode.pastData.Clear();
        mResource.Mode.pastMode.Clear();
        mResource.Mode.futureData.Clear();
        mResource.Mode.futureMode.Clear();
    }

}
