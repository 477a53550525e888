/*
 * Base page for a Unity UI flow. PageController calls init to attach and position the page, and
 * set then starts a coroutine chain. That chain builds the frame and runs the move animation. It
 * then either loads data through mResource.Thread and continues via setInitEnd, or goes straight
 * to startProcess, which builds the contents, shows pending popups and turns input back on. update
 * takes a parallel path: it fades the content panel out, reloads, rebuilds the panel and fades it
 * back in. Subclasses plug in through the empty virtual hooks, and several stages check isError so
 * they stop once an error window has been raised.
 */
using KiiCorp.Cloud.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class PageModule : Controller
{
    public string ID;
    public string objName;
    public string iconName;
    public string pageName;
    public string topName;
    public bool isTop;
    /// <summary>
    /// Mode written into mResource.Mode under the key "Mode" when this page is a top page;
    /// startProcess reads isTop to choose between this and the stored value.
    /// </summary>
    public ModeData.Mode topMode;
    public bool historyDestroy;
    public bool prefDestroy;
    /// <summary>
    /// When true, both the first show and every update go through mResource.Thread.load (setInit or
    /// setReload) and are refused while the network is unreachable; when false, they continue
    /// in-process at once.
    /// </summary>
    public bool isLoad;
    public bool dataReload;
    public List<object> InfomationText;
    /// <summary>
    /// Prefab and object definitions this page uses; initData replaces null with an empty array, so
    /// DeleteConflictResource and destroy can loop over them without null checks.
    /// </summary>
    protected mDefine[] DefineResource;
    protected mDefine[] DefineObject;
    protected PageController controller;
    protected ControlModule controlModule;
    /// <summary>
    /// Direction chosen in init; None means the page was placed immediately, and any other value
    /// makes setFrame place it off-screen and the start processes play the slide.
    /// </summary>
    protected PageController.PageAnimation animationFlag;
    protected bool isRestart;
    /// <summary>
    /// True from the moment loading or rebuilding begins until input is restored in startProcess or
    /// updateProcess, marking the page as busy.
    /// </summary>
    public bool isInterrupt;
    public bool isCantInterrupt;
    /// <summary>
    /// Root panel for page content; setFrame creates it opaque, and the update path destroys it
    /// with a fade and recreates it transparent in setContentsPanel.
    /// </summary>
    public UIPanel contents;
    public bool isError;
    protected bool isMove;
    public bool isAutoPush = true;
    public bool isPushCancel;
    /// <summary>
    /// Set to -1 by initData, so a page that was initialised holds -1 until something else assigns
    /// it.
    /// </summary>
    public int backCount;
    public bool autoBack;
    public KiiQuery query;
    public KiiWrapperResult result;
    public bool disableBack;
    public bool backToHome;
    public bool disableScout;
    public bool isDemoUnUseCancel;
    public bool showedInfomation;
    public bool isBlackOut;
    public bool LobiUpdated;
    public bool LobiError;
    public bool MoveComfimation;
    public bool MoveCheck;
    public string MoveCheckMessage;
    public GameObject MoveTarget;
    public string MoveFuncion;
    /// <summary>
    /// Argument replayed when a held move is confirmed: the back count for backModule, otherwise
    /// the value given to setMoveCheck, usually a ModeData.Mode.
    /// </summary>
    public object MoveValue;
    /// <summary>
    /// Destinations that skip the confirmation dialog; EnableMoveCheck replaces this list with the
    /// caller's own list object or with a fresh empty one.
    /// </summary>
    public List<ModeData.Mode> MoveIgnoreList = new List<ModeData.Mode>();

    public PageModule()
    {
    }

    /// <summary>
    /// Parameterless hook that init always calls; subclasses override it to call the full initData
    /// below with their own settings.
    /// </summary>
    protected virtual void initData()
    {
    }

    /// <summary>
    /// モジュール固有初期化処理
    /// </summary>
    /// <param name="ID">モジュールID</param>
    /// <param name="iconName">モジュールアイコン</param>
    /// <param name="name">モジュールタイトル</param>
    /// <param name="topName">モジュールトップタイトル</param>
    /// <param name="isTop">モジュールがトップかどうか</param>
    /// <param name="topMode">モジュールのトップ時のモード</param>
    /// <param name="historyDestroy">過去ページを削除するか</param>
    /// <param name="prefDestroy">使用リソースを削除するか</param>
    /// <param name="isLoad">データ読み込みをするか</param>
    /// <param name="dataReload">常にデータを読み込むかどうか</param>
    /// <param name="isBlackOut">暗転するか</param>
    /// <param name="DefineResource">使用プレファブ</param>
    /// <param name="DefineObject">使用オブジェクト</param>
    protected virtual void initData(string ID, string iconName, string name, string topName = "", bool isTop = false, ModeData.Mode topMode = ModeData.Mode.None, bool historyDestroy = false, bool prefDestroy = false, bool isLoad = true, bool dataReload = false, bool isBlackOut = false, mDefine[] DefineResource = null, mDefine[] DefineObject = null)
    {
        // Only plain fields are written here; nothing is loaded or shown until init and set run.
        this.ID = ID;
        this.isBlackOut = isBlackOut;
        this.iconName = iconName;
        this.pageName = name;
        this.topName = topName;
        this.isTop = isTop;
        this.topMode = topMode;
        this.historyDestroy = historyDestroy;
        this.isLoad = isLoad;
        this.prefDestroy = prefDestroy;
        this.dataReload = dataReload;
        // Null definition arrays become empty ones so later loops and clearResource receive a real
        // array.
        this.DefineResource = DefineResource ?? new mDefine[0];
        this.DefineObject = DefineObject ?? new mDefine[0];
        this.backCount = -1;
    }

    /// <summary>
    /// Prepares the page before set: it hides the loading indicator, clears pending thread tasks
    /// and runs beforeInit and initData in that order. It then registers the resources with the
    /// controller, enables keys, blocks the save state, parents the page and positions it. The
    /// order matters, because startModule needs the DefineResource and DefineObject that initData
    /// has just filled. this.controller is only assigned after that call, so startModule must use
    /// the parameter.
    /// </summary>
    public virtual PageModule init(PageController controller, PageController.PageAnimation anime)
    {
        mResource.Loading.hidden(false, true);
        mResource.Thread.clearTasks();

        this.beforeInit();

        this.initData();

        //リソース確認
        this.isRestart = controller.startModule(this, DefineResource, DefineObject);

        //コントローラ取得
        this.controller = controller;

        //画面を暗転を解除する
        mResource.Instance.Disable(isBlackOut, 0f);

        //コントロール有効右化
        if (mResource.MainKeyManager != null)
        {
            // Input is switched on early here, but key handling is only started in startProcess
            // after the animations finish.
            mResource.MainKeyManager.init(Setting.Flag.Control.Enable);
        }

        //ゲーム終了しないようにする
        this.controller.setSaveState(false);

        //親指定
        this.transform.parent = this.controller.transform;
        //名前をわかりやすくする
        this.name = ID;

        //位置指定
        if (anime == PageController.PageAnimation.None)
        {
            // With no animation, the page is placed directly at its final spot; otherwise, only
            // the direction is stored and setFrame moves the page to the start position of the
            // slide.
            if (mResource.Instance.scene.isLandscape == false)
            {
                this.transform.localPosition = Vector3.zero;
            }
            else
            {
                this.transform.localPosition = Setting.Common.LandscapeOffset;
            }
        }
        else
        {
            this.animationFlag = anime;
        }

        return this;
    }

    public virtual PageModule set() { return set(true); }

    /// <summary>
    /// モジュールをセットする
    /// </summary>
    public virtual PageModule set(bool move)
    {
        this.isError = false;

        if (this.chkInit() == false)
        {
            StartCoroutine(this.initProcess());
            return this;
        }

        this.objName = this.name;
        StartCoroutine(this.initProcess(move));
        return this;
    }

    private IEnumerator initProcess() { yield return StartCoroutine(this.initProcess(true)); }

    /// <summary>
    /// First half of page start. It waits for the status animation, then gives two idle frames
    /// before and after setFrame so layout objects exist before the controller starts moving pages.
    /// After that it either hands off to a load coroutine or starts startProcess directly. A
    /// missing network connection with isLoad set raises Error on the main thread and ends here.
    /// </summary>
    private IEnumerator initProcess(bool move)
    {
        this.isMove = move;

        if (this.controller.infomationModule != null)
        {
            this.controller.infomationModule.clear();
        }

        // Blocks while mResource.Status reports an animation running, so a new frame is never laid
        // out in the middle of one.
        while (mResource.Status.anime())
            yield return null;

        yield return null;
        yield return null;


        //レイアウトセット
        this.setFrame();

        yield return null;
        yield return null;
        //玉移動
        if (this.animationFlag != PageController.PageAnimation.None && move == true)
        {
            // The slide runs only when init received a real animation and set was called with move
            // true; otherwise, the controller swaps pages without movement.
            StartCoroutine(this.controller.setModuleStartProcess(this.controller.pastPage, this.animationFlag));
        }
        else
        {
            this.controller.setModuleStartProcessNotMove(this.controller.pastPage);
        }


        if (this.isLoad == true && Application.internetReachability == NetworkReachability.NotReachable)
        {
            mResource.Thread.main = this.Error(Localization.Get("network related exception"));
            yield break;
        }

        // Error may already have been raised, for example by code run during setFrame; the page
        // then never reaches startProcess.
        if (this.isError == true) yield break;


        this.isInterrupt = true;

        if (this.isLoad == true)
        {
            // The load coroutine is given to mResource.Thread instead of being started here; this
            // page only continues into startProcess through setInitEnd.
            mResource.Thread.load = this.setInit(this.dataReload);
        }
        else
        {
            StartCoroutine(this.startProcess());
        }
    }

    /// <summary>
    /// Second half of page start, reached after data is ready. Its order is: recover a stored
    /// purchase, record the mode, drop history, wait for the previous page to finish moving, build
    /// contents, slide in, wait for thumbnails and animation, and restore input. It then shows
    /// popups and calls setShow last. isError is checked again after each long wait, so a late
    /// error stops the sequence.
    /// </summary>
    private IEnumerator startProcess()
    {
        if (this.isError == true) yield break;

        // A non-empty encrypted value stored under the hashed BillingStatus key is replayed to
        // chkItemAndroid, but only for logged-in users with isLoad set and only when no purchase
        // is already being processed.
        if (this.isLoad == true && mResource.User.isGuest == false && !string.IsNullOrEmpty(ZDatabase.instance.ReadEncString(mUtil.sha256("BillingStatus"))) && mResource.Status.chk(Setting.Flag.Process.PurchaseProcess) == false)
        {
            var res = mUtil.RestoreBillingStatus(ZDatabase.instance.ReadEncString(mUtil.sha256("BillingStatus")));

            if (res != null)
            {
                // Setting PurchaseProcess first means that a second page started while this report
                // is pending skips the replay.
                mResource.Status.set(Setting.Flag.Process.PurchaseProcess);
                mResource.chkItemAndroid(null, null, (string)res["_LocalID"], res);
            }
        }


        // For a top page this writes the current mode; for any other page it writes back the
        // stored value unchanged. For example, a non-top page with a stored Mode of 3 leaves it at
        // 3.
        mResource.Mode.set("Mode", (int)(this.isTop == true ? mResource.Mode.mode : (ModeData.Mode)mResource.Mode.get<int>("Mode")));
        //履歴削除
        if (this.historyDestroy == true)
        {
            PageController.destroyModeHistory();
        }

        this.controller.setSaveState(true);
        mResource.Status.unset(Setting.Flag.State.Restart);

        // The new contents are not built until both directions of the previous page's animation
        // have finished.
        while (this.controller.effect.PastAnimationNext.chk() || this.controller.effect.PastAnimationPrev.chk())
            yield return null;

        if (this.isError == true) yield break;

        //レイアウトセット
        yield return null;
        yield return null;
        this.setContents();
        yield return null;
        yield return null;
        //玉移動
        if (this.animationFlag != PageController.PageAnimation.None && this.isMove == true)
        {
            StartCoroutine(this.controller.setNextModuleStartProcess(this.animationFlag));
        }

        // Subclasses can hold the sequence here until their thumbnails are visible; the base
        // version returns at once.
        yield return StartCoroutine(this.thumbCheck());

        while (this.controller.effect.PageAnimationNext.chk() || this.controller.effect.PageAnimationPrev.chk())
            yield return null;

        if (this.isError == true) yield break;

        //コントロール有効右化
        if (mResource.MainKeyManager != null)
        {
            mResource.MainKeyManager.start();
        }

        if (mResource.MainKeyManager != null) mResource.MainKeyManager.on();

        this.isInterrupt = false;
        //カメラ同期
        yield return null;
        yield return null;
        // Camera and input are re-enabled only after all animations are done, two frames after the
        // last layout change.
        mResource.Instance.Enable(true);

        this.controller.statusModule.setShow();

        // setInfomation waits until every window is closed, so setShow and push notifications come
        // only after the popups are dismissed.
        yield return StartCoroutine(this.setInfomation());

        this.setShow();

        // A page that called DisableAutoPush before this point keeps pushes off after it appears.
        if (this.isAutoPush == true)
        {
            mResource.Status.set(Setting.Flag.Control.EnablePush);
        }
    }

    /// <summary>
    /// 初期化前のデータを初期化がかかる前に配置する
    /// </summary>
    protected virtual void beforeInit()
    {
    }

    /// <summary>
    /// setが呼び出された後の状態を返す
    /// 初期化終了後はこの値はしようしない
    /// </summary>
    protected virtual bool chkInit()
    {
        // The base version always returns true, so set records objName and uses the move argument
        // it was given.
        return true;
    }

    /// <summary>
    /// フレーム設定の初期化
    /// </summary>
    protected virtual void setFrame()
    {
        // The content panel is created fully opaque, alpha 255; setContentsPanel uses 0 instead
        // because the update path fades it in.
        if (mResource.Instance.scene.isLandscape == false)
        {
            this.contents = mLayout.setPanel("Contents", this.transform, Setting.Page.Module.Portrate.PanelPosition, mLayout.scale(), 255);
        }
        else
        {
            this.contents = mLayout.setPanel("Contents", this.transform, Setting.Page.Module.Landspace.PanelPosition, mLayout.scale(), 255);
        }

        this.transform.localScale = mLayout.scale();

        if (mResource.Instance.scene.isLandscape == false)
        {
            // Any animation other than Next, including None, selects PrevPosition.
            this.transform.localPosition = this.animationFlag == PageController.PageAnimation.Next ? Setting.Page.Module.Portrate.NextPosition : Setting.Page.Module.Portrate.PrevPosition;
        }
        else
        {
            this.transform.localPosition = this.animationFlag == PageController.PageAnimation.Next ? Setting.Page.Module.Landspace.NextPosition : Setting.Page.Module.Landspace.PrevPosition;
        }
    }

    /// <summary>
    /// コンテンツ設定の初期化
    /// </summary>
    protected virtual void setContents()
    {
    }

    /// <summary>
    /// 要素の配置とデータの反映
    /// データ取得後に呼び出される
    /// </summary>
    protected virtual void setShow()
    {
    }

    /// <summary>
    /// ポップアップ表示処理
    /// </summary>
    protected virtual IEnumerator setInfomation()
    {
        // Shows at most one startup popup chain, chosen in priority order: maintenance, then a
        // newer app version, then the login bonus. A pending or running push, or an active
        // tutorial, suppresses all of them. Nothing is shown if a window is already open. The
        // routine always ends by waiting for every window to close.
        yield return null;
        if (mResource.Status.chk(Setting.Flag.View.Window) == true) yield break;

        if (mResource.User.isMentainance)
        {
            // The button calls setShutDown on this object, which exits the app.
            WindowController.Init("Mentenance", (Window)(new ErrorWindow(base.gameObject, "setShutDown", Localization.Get("ERROR"), Localization.Get("MentainanceNow"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon"))), WindowController.WindowOption.Show);
        }
        else if (mResource.User.versionAndroid > mResource.Instance.scene.AppVersion)
        {
            WindowController.Init("UpdateWindow", (Window)(new ErrorWindow(base.gameObject, "updateLink", Localization.Get("UpdateNow"), Localization.Get("UpdateNowExplainIOS"), new mButton("yes", Localization.Get("CLOSE"), "CloseIcon"))), WindowController.WindowOption.Show);
        }
        else if (mResource.PushManager && (mResource.PushManager.Has() || mResource.PushManager.isRun())) { }
        else if (TutorialController.isTutorial()) { }
        else if (mResource.User.getGoldTmp > 0 || mResource.User.loginBonus)
        {
            // The temporary bonus values are cleared one frame after the window is created, so
            // that the window is built before they are reset.
            WindowController.Init("BonusWindow", (Window)(new LoginBonusWindow(base.gameObject, "close", Localization.Get("LoginBonusTitle"), Localization.Get("LoginBonusExplain"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon"))), WindowController.WindowOption.Show);
            yield return null;
            mResource.User.getGoldTmp = 0;
            mResource.User.getPrizmTmp = 0;
            mResource.User.loginBonus = false;

            if (!TutorialController.isTutorial())
            {
                // A continuation bonus is shown only after the login bonus window has closed; it
                // waits on the same Window flag.
                if (mResource.User.getPrizmContinue > 0)
                {
                    while (mResource.Status.chk(Setting.Flag.View.Window) == true)
                        yield return null;

                    WindowController.Init("BonusWindow", (Window)(new ContinueBonusWindow(base.gameObject, "close", Localization.Get("ContinueBonusTitle"), Localization.Get("ContinueBonusExplain"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon"))), WindowController.WindowOption.Show);
                    yield return null;
                    mResource.User.getPrizmContinue = 0;
                    mResource.User.loginBonus = false;
                }
            }
        }
        //ウィンドウ消去まで待つ
        while (mResource.Status.chk(Setting.Flag.View.Window))
        {
            yield return null;
        }
    }

    /// <summary>
    /// 画面を最新状態に更新する
    /// </summary>
    protected virtual void setUpdate(ModeData.ControlMode mode)
    {
    }

    protected virtual void preUpdate(ModeData.ControlMode mode)
    {
    }

    /// <summary>
    /// 更新後
    /// </summary>
    /// <param name="mode"></param>
    protected virtual void setReshow(ModeData.ControlMode mode)
    {
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public virtual void setExit()
    {
        // Always closes the tutorial window when a page exits, whether or not one is open.
        mResource.Instance.turoailWindow.Close();
    }

    public virtual void setPreExit()
    {
        // Marks the page as leaving, so isExist returns false from now on even though the object
        // is still alive.
        Destroid = true;
    }

    /// <summary>
    /// 終了処理後
    /// </summary>
    protected virtual void setEnd()
    {
    }

    /// <summary>
    /// サムネイルが表示されているかのチェック
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator thumbCheck()
    {
        yield break;
    }

    /// <summary>
    /// Window callback named in setInfomation; the mode argument is ignored.
    /// </summary>
    public void setShutDown(string mode)
    {
        mResource.Instance.Disable(true);
        this.controller.appExit("Exit");
    }

    public void updateLink(string mode)
    {
        mResource.Instance.Disable(true);
        this.controller.appExit("Exit");

        Application.OpenURL(Setting.www.GooglePlayURL);
    }

    public virtual void beforeWindowOpen()
    {
    }

    public virtual void afterWindowClose()
    {
    }

    /// <summary>
    /// キー操作通知
    /// </summary>
    public virtual bool keyDownBackFook()
    {
        return false;
    }

    /// <summary>
    /// Recreates the content panel only when the old one is gone. It uses alpha 0, so the fade-in
    /// in updateProcess starts from invisible.
    /// </summary>
    protected virtual void setContentsPanel()
    {
        if (this.contents != null) return;


        if (mResource.Instance.scene.isLandscape == false)
        {
            this.contents = mLayout.setPanel("Contents", this.transform, Setting.Page.Module.Portrate.PanelPosition, mLayout.scale(), 0);
        }
        else
        {
            this.contents = mLayout.setPanel("Contents", this.transform, Setting.Page.Module.Landspace.PanelPosition, mLayout.scale(), 0);
        }
    }


    //<========================================> 画面リロード <========================================>

    public void update(ModeData.ControlMode mode)
    {
        mResource.Status.unset(Setting.Flag.Control.EnablePush);
        mResource.Instance.Disable(this.isBlackOut);
        StartCoroutine(this.setUpdateProcess(mode));
    }

    /// <summary>
    /// First half of a reload. It forwards the request to other players unless the scene is
    /// handling a received command, turns keys off and runs preUpdate. It then fades contents from
    /// 255 to 0 with the Destroy option, which removes the panel. After that it either hands off to
    /// setReload on the load thread or starts updateProcess directly.
    /// </summary>
    protected IEnumerator setUpdateProcess(ModeData.ControlMode mode)
    {
        if (mResource.CommandManager != null && mResource.Instance.scene.isCommandRecv == false)
        {
            this.controller.sendCommand(mode);
        }

        if (mResource.MainKeyManager != null) mResource.MainKeyManager.off();

        this.preUpdate(mode);

        // Play must run before the wait loop below, which polls PageFade.next until the fade
        // reports done.
        this.controller.effect.PageFade.Play(this.contents.cachedGameObject, this.contents.cachedTransform, Setting.Page.Module.FadeInTime, this.controller.effect.PageFade.clone.set(contents, 255, 0, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time, EffectController.EffectOption.Destroy);
        while (this.controller.effect.PageFade.next == true)
            yield return null;

        // Unlike initProcess, this path does not check isError before continuing.
        if (this.isLoad == true && Application.internetReachability == NetworkReachability.NotReachable)
        {
            mResource.Thread.main = this.Error(Localization.Get("network related exception"));
            yield break;
        }

        this.isInterrupt = true;

        if (this.isLoad == true)
        {
            mResource.Thread.load = this.setReload(mode, true);
        }
        else
        {
            StartCoroutine(this.updateProcess(mode));
        }

        yield break;
    }

    /// <summary>
    /// Second half of a reload. It replays a stored purchase, waits for the old panel to be
    /// destroyed and rebuilds it. It then calls setUpdate and waits for thumbnails. After that it
    /// fades the panel in from 0 to 255 and calls setReshow. Finally it restores keys, the screen
    /// and push.
    /// </summary>
    protected IEnumerator updateProcess(ModeData.ControlMode mode)
    {
        if (this.isLoad == true && mResource.User.isGuest == false && !string.IsNullOrEmpty(ZDatabase.instance.ReadEncString(mUtil.sha256("BillingStatus"))) && mResource.Status.chk(Setting.Flag.Process.PurchaseProcess) == false)
        {
            var res = mUtil.RestoreBillingStatus(ZDatabase.instance.ReadEncString(mUtil.sha256("BillingStatus")));

            // Here PurchaseProcess is set as soon as a stored value exists, before the result is
            // checked; startProcess sets it only when restoring succeeds.
            mResource.Status.set(Setting.Flag.Process.PurchaseProcess);
            //購入OKならサーバーにレポートする
            if (res != null)
            {
                mResource.chkItemAndroid(null, null, (string)res["_LocalID"], res);
            }
        }

        // The loop waits until contents compares equal to null, which Unity reports after the
        // fade's Destroy option has removed the panel. It then rebuilds the panel.
        while (this.controller.effect.PageFade.next == true || this.contents != null)
        {
            yield return null;
        }

        this.setContentsPanel();

        //最新状態に更新する
        this.setUpdate(mode);

        yield return StartCoroutine(this.thumbCheck());

        this.controller.effect.PageFade.Play(this.contents.cachedGameObject, this.contents.cachedTransform, Setting.Page.Module.FadeInTime, this.controller.effect.PageFade.clone.set(contents, 0, 255, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time, EffectController.EffectOption.None);
        while (this.controller.effect.PageFade.next == true)
            yield return null;

        this.setReshow(mode);

        if (mResource.MainKeyManager != null) mResource.MainKeyManager.start();
        if (mResource.MainKeyManager != null) mResource.MainKeyManager.on();
        this.isInterrupt = false;

        mResource.Instance.Enable(false);
        mResource.Status.set(Setting.Flag.Control.EnablePush);
    }

    protected virtual IEnumerator setInit(bool overwrite)
    { yield return null; }

    /// <summary>
    /// Continuation that a load coroutine uses to enter startProcess; the check stops it from
    /// starting a coroutine on a page that no longer has its GameObject.
    /// </summary>
    protected IEnumerator setInitEnd(bool overwrite)
    {
        if (this != null && this.gameObject != null)
            StartCoroutine(this.startProcess());
        yield return null;
    }

    protected virtual IEnumerator setReload(ModeData.ControlMode mode, bool overwrite) { yield return null; }

    /// <summary>
    /// Continuation that a reload coroutine uses to enter updateProcess.
    /// </summary>
    protected IEnumerator setReloadEnd(ModeData.ControlMode mode, bool overwrite)
    {
        StartCoroutine(this.updateProcess(mode));
        yield return null;
    }

    protected virtual void setInitEndProcess() { }

    protected virtual void setReloadEndProcess() { }

    /// <summary>
    /// Raises the page error once: a second call returns before logging. It hides loading, clears
    /// LoadProcess and opens the controller's error window. The window allows going back when the
    /// controller has a past page or backToHome is set.
    /// </summary>
    public IEnumerator Error(string key)
    {
        if (this.isError == true) yield break;
        Debug.Log(key);
        this.isError = true;
        this.isCantInterrupt = false;
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        WindowController.Init("ErrorWindow", (Window)(this.controller.Error(controller.cachedGameObject, this.controller.havePast() || this.backToHome, this.autoBack).set(key)), WindowController.WindowOption.Show);
        yield return null;
    }

    public IEnumerator Error(string key, bool returnFlag)
    {
        if (this.isError == true) yield break;
        Debug.Log(key);
        this.isError = true;
        this.isCantInterrupt = false;
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        // The && binds tighter than ||, so backToHome alone allows going back. For example,
        // returnFlag false and backToHome true gives true, while returnFlag true with no past page
        // and backToHome false gives false.
        WindowController.Init("ErrorWindow", (Window)(this.controller.Error(controller.cachedGameObject, returnFlag && this.controller.havePast() || this.backToHome, this.autoBack).set(key)), WindowController.WindowOption.Show);
        yield return null;
    }

    /// <summary>
    /// Input error that does not stop the page: isError is left unchanged. The screen is re-enabled
    /// and a plain close window is shown.
    /// </summary>
    protected virtual IEnumerator loadError(string text)
    {
        mResource.Instance.Enable(false);
        this.isCantInterrupt = false;
        WindowController.Init("InputError", (Window)(new ErrorWindow(this.gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE")))), WindowController.WindowOption.Show);
        yield return null;
    }

    /// <summary>
    /// Has no once-only guard and always sets isError. control chooses between re-enabling the
    /// screen and only hiding the loading indicator. The yes button leads to updateLink.
    /// </summary>
    public IEnumerator VersionError(string key, bool control)
    {
        yield return null;
        Debug.Log(key);
        this.isError = true;

        if (control)
        {
            mResource.Instance.Enable(false);
        }
        else
        {
            mResource.Loading.hidden(false, true);
        }
        
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        WindowController.Init(this.controller, "UpdateWindow", (Window)(new ErrorWindow(base.gameObject, "updateLink", Localization.Get("UpdateNow"), Localization.Get(key), new mButton("yes", Localization.Get("UpdateSite")), new mButton("no", Localization.Get("CLOSE")))), WindowController.WindowOption.Show);
        yield return null;
    }
    #region リソース削除
    /// <summary>
    /// 既に使われているリソースだった場合は削除する
    /// </summary>
    /// <param name="now">ページ</param>
    /// <param name="past">前のページ</param>
    public static void DeleteConflictResource(PageModule now, PageModule past)
    {
        if (now == null || past == null) return;

        for (int i = 0; i < past.DefineResource.Length; i++)
        {
            if (past.DefineResource[i].isInit == false) continue;

            for (int j = 0; j < now.DefineResource.Length; j++)
            {
                if (now.DefineResource[j].isInit == false) continue;

                if (now.DefineResource[j].name == past.DefineResource[i].name)
                {
                    past.DefineResource[i] = new mDefine();
                }
            }
        }

        for (int i = 0; i < past.DefineObject.Length; i++)
        {
            if (past.DefineObject[i].isInit == false) continue;

            for (int j = 0; j < now.DefineObject.Length; j++)
            {
                if (now.DefineObject[j].isInit == false) continue;

                if (now.DefineObject[j].name == past.DefineObject[i].name)
                {
                    past.DefineObject[i] = new mDefine();
                }
            }
        }
    }

    #endregion

    #region ページ移動制御
    /// <summary>
    /// Holds a move and asks for confirmation. For backModule the stored value is count; otherwise
    /// it is val. Destinations in MoveIgnoreList skip the dialog and replay the move at once
    /// through setMoveCheckConfimation("ignore"), which does not call setMoveCheckInterupt. In the
    /// dialog, yes and no call back setMoveCheckConfimation on this object.
    /// </summary>
    public virtual void setMoveCheck(GameObject target, string function, object val = null, int count = 1)
    {
        this.MoveTarget = target;
        this.MoveFuncion = function;

        if (this.MoveFuncion == "backModule")
        {
            this.MoveValue = count;
        }
        else
        {
            this.MoveValue = val;
        }

        //移動先がリストに入っていたら飛ばす
        if (this.MoveFuncion == "loadModule" && this.MoveIgnoreList.Contains((ModeData.Mode)val))
        {
            setMoveCheckConfimation("ignore");
            return;
        }

        //Backで戻る先が無視リストに入っていたら飛ばす
        if (this.MoveFuncion == "backModule" && this.MoveIgnoreList.Contains((ModeData.Mode)val))
        {
            setMoveCheckConfimation("ignore");
            return;
        }


        WindowController.Init("MoveCheck", (Window)(new ErrorWindow(this.gameObject, "setMoveCheckConfimation", Localization.Get("Confimation"), this.MoveCheckMessage, new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon"))), WindowController.WindowOption.Show);
    }

    public virtual void EnableAutoPush() { this.isAutoPush = true; }

    public virtual void DisableAutoPush() { this.isAutoPush = false; }

    /// <summary>
    /// Arms the move check with the dialog text. MoveCheck is reset to false so the next move is
    /// held; it becomes true once a move has been released.
    /// </summary>
    public virtual void EnableMoveCheck(string message, List<ModeData.Mode> ignoreList = null)
    {
        this.MoveCheckMessage = message;
        this.MoveComfimation = true;
        this.MoveCheck = false;

        if(ignoreList == null)
        {
            this.MoveIgnoreList = new List<ModeData.Mode>();
        }
        else
        {
            this.MoveIgnoreList = ignoreList; 
        }
    }

    public virtual void DisableMoveCheck()
    {
        this.MoveCheck = false;
        this.MoveComfimation = false;
    }

    /// <summary>
    /// Yesが押された時の処理
    /// </summary>
    public virtual void setMoveCheckInterupt()
    {
    }

    /// <summary>
    /// moveCheckが通った時の再処理
    /// </summary>
    public virtual void setMoveCheckConfimation(string mode)
    {
        // Only "no" discards the held move; "yes", "ignore" or any other mode replays it, and only
        // "yes" runs the interrupt hook first.
        if (mode == "no") return;

        if (this.MoveTarget == null || string.IsNullOrEmpty(MoveFuncion))
        {
            return;
        }

        // Set before the move is replayed, so a receiver that checks MoveCheck sees the move as
        // already confirmed.
        this.MoveCheck = true;

        if (mode == "yes") this.setMoveCheckInterupt();

        if (this.MoveFuncion == "loadModule")
        {
            // The stored value is unboxed to the type the receiver expects: a ModeData.Mode for
            // loadModule and an int for backModule. Other functions get no argument.
            // DontRequireReceiver means no error if nothing handles the message.
            this.MoveTarget.SendMessage(this.MoveFuncion, (ModeData.Mode)this.MoveValue, SendMessageOptions.DontRequireReceiver);
        }
        else if (this.MoveFuncion == "backModule")
        {
            this.MoveTarget.SendMessage(this.MoveFuncion, (int)this.MoveValue, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            this.MoveTarget.SendMessage(this.MoveFuncion, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion

    //*** spec-55 ***
    public virtual void setControl(ModeData.ControlMode mode) { }
    public virtual void setCancel(string ID, string Name){ }
    public virtual void setPrePushExit() { }
    public bool isExist()
    {
        // this == null uses Unity's overloaded equality, so a destroyed component also returns
        // false.
        if (this == null) return false;
        if (this.Destroid == true) return false;
        return true;
    }

    //***spec-57***
    /// <summary>
    /// モジュールを削除する処理
    /// </summary>
    public virtual void destroy(bool delObj = true)
    {
        this.setEnd();

        this.controller.endModule(delObj ? this : null, prefDestroy);

        if (delObj)
        {
            Destroy(this.gameObject);
        }

        mResource.Component.clearResource(new mDefine[][]{this.DefineResource, this.DefineObject});
    }

    //***spec-62 共闘***
    /// <summary>
    /// コマンドの受信処理
    /// </summary>
    /// <param name="command"></param>
    public virtual void setCommand(mCommandManager.Command command)
    {
    }

    //***spec-61***
    /// <summary>
    /// リロード要求を送る
    /// </summary>
    /// <param name="mode"></param>
    public virtual void sendCommand(ModeData.ControlMode mode, object val = null, bool enableDup = false)
    {
        if (mResource.CommandManager == null) return;
        var data = new Dictionary<string, object>();

        foreach (var d in mResource.Mode.data)
        {
            data.Add(d.Key, d.Value);
        }

        if (val != null)
        {
            data.Add("_Value", val);
        }

        if (enableDup)
        {
            // The timestamp makes two otherwise identical requests carry different data.
            data.Add("_Time", mUtil.DateTime2UnixTime(System.DateTime.Now));
        }

        mResource.CommandManager.send(mCommandManager.getQuery(mResource.Mode.mode, mode, data));
    }

}
