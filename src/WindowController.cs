/*
 * Creates, shows and closes a dialog around a Window object, keeping the global status flags, key
 * managers, blackout and command manager in step with it. Init builds a hidden GameObject with
 * this component, a BoxCollider and the frame panel. Show then sets the status flags and activates
 * the object, and OnEnable runs initProcess. initProcess closes other active dialogs, plays the
 * open effect and continues into startProcess, either directly or through the Window's setInit.
 * Every close path sets WindowExit and runs exitProcess, which fades out, restores input, destroys
 * or hides the object, then messages the Window's target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowController : Controller
{
    //ウィンドウオプション
    public enum WindowOption
    {
        None,
        /// <summary>
        /// Destroy and Show flip their flag in getOptions rather than set it; either flag makes
        /// exitProcess destroy the object instead of hiding it.
        /// </summary>
        Destroy,
        Show,
        SoundMute,
        NoneBlackOUT,
        DisableBackKey,
        /// <summary>
        /// Leaves the page usable: Show neither disables it nor records enableFlag, and OnEnable
        /// skips Disable.
        /// </summary>
        EnablePage,
        SpecialEffect,
        SlowFade,
        /// <summary>
        /// Clears isSendCommand, so sendCommand returns without contacting the command manager.
        /// </summary>
        DontSendCommand,
    }

    /// <summary>
    /// Window IDs and button IDs that pages pass by name (ToString).
    /// </summary>
    public enum Register
    {
        NetworkWait,
        InfomationWindow,
    }

    public enum WindowButton
    {
        close,
    }
    /// <summary>
    /// Also used as a status flag name: Show sets it, and OnDisable and OnDestroy unset it.
    /// </summary>
    private string ID;
    public string WindowName;
    public Window window;//インスタンスされる中身のクラス参照
    /// <summary>
    /// Records in Show whether Control.Enable was on before this dialog disabled the page, so
    /// exitProcess re-enables the page only in that case.
    /// </summary>
    public bool enableFlag;//Window終了時にBaseEnable状態にするか判言するフラグ
    public UIPanel panel;
    /// <summary>
    /// Read by Window.startSound for the appear sound and by keyDownBack for the click sound.
    /// </summary>
    public bool isSound = true;
    public bool isBlackOut = true;//裏に黒布を出すか
    /// <summary>
    /// Set when a close begins; Update and OnPlayExit check it so they do not start a second close.
    /// </summary>
    public bool isExit;
    public bool isTutorial;
    /// <summary>
    /// Holds the EnableTutorialWindow flag taken in initProcess so exitProcess can give it back
    /// together with EnableWindow.
    /// </summary>
    public bool isTutorialWindowEnable;
    public bool isFaceCam;
    public bool isDestroy;
    public bool isShow;
    public bool isMute;
    public bool disableBack;//バックボタン効き初めた時
    public bool isEnablePage;
    public bool isSlowFade;
    public bool isSpecialEffect;
    public bool isSendCommand = true;
    public BoxCollider disableCollider;//Click時に下層の　UIを効かなくするため
    public PageController pagecontroller;
    public KeyboardManager keyboardManager;//Window用キー制御の管理クラス
    //window時用
    public EffectController<Scale> windowFadeIn;//生成時のエフェクト
    public EffectController<Scale> windowFadeOut;//破壊時のエフェクト
    //sp
    public EffectController<Scale> windowSpEffectScale;//生成時のエフェクト
    public EffectController<Fade> windowSpEffectFade;//破壊時のエフェクト

    /// <summary>
    /// Returns null without creating anything when the window or its target is missing. initWindow
    /// builds the object and then hides it, so nothing appears until Show runs, which happens at
    /// once when WindowOption.Show is passed. Adding the component to the new active object already
    /// fires OnEnable, but that call skips initProcess because panel is still null then.
    /// </summary>
    public static WindowController Init(string ID,Window window,params WindowOption[] options)
    {
        if (window == null || window.target == null)
            return null;
        GameObject obj = new GameObject();
        WindowController mc = obj.AddComponent<WindowController>();
        mc.transform.parent = mResource.Instance.parent;
        mc.name = ID;
        mc.ID = ID;
        mc.WindowName = ID;
        mc.transform.localScale = mLayout.scale();
        mc.transform.localPosition = mLayout.position();
        // Options are read before anything else is set up; a later Show call with no options keeps
        // these values.
        getOptions(mc, options);
        // When the scene uses a keyboard, the new manager also becomes the global window key
        // manager straight away.
        if (mResource.Instance.scene.isUseKeyboard)
            mResource.WinKeyManager = mc.keyboardManager = KeyboardManager.Initialize(Setting.Flag.Control.EnableWindow, KeyboardManager.Group.SubMenu,KeyboardManager.Mode.Portrate, mc.transform,false,-150);
        mc.disableCollider = mc.gameObject.AddComponent<BoxCollider>();
        mc.disableCollider.size = Setting.Window.Collider.scale;
        mc.disableCollider.center = Setting.Window.Collider.position;
        mc.window = window;
        // Only the parameterless initData and the one-argument iniWindow are called here; the
        // overloads taking an ID or callback data are left to the caller.
        mc.window.initData();
        mc.window.iniWindow(mc);
        // Must follow iniWindow: it creates the panel passed to window.setWindow and hides the
        // object.
        mc.initWindow();
        if (mc.isShow)
            Show(mc,mc.window);
        return mc;
    }
    /// <summary>
    /// Same sequence as the other Init, but it also requires a live page controller, which is told
    /// before the dialog opens and after it closes.
    /// </summary>
    public static WindowController Init(PageController pagecontroller, string ID, Window window, params WindowOption[] options)
    {
        if (window == null || window.target == null)
            return null;
        if (pagecontroller == null || pagecontroller.gameObject == null)
            return null;
        GameObject obj = new GameObject();
        WindowController mc = obj.AddComponent<WindowController>();
        mc.pagecontroller = pagecontroller;
        mc.transform.parent = mResource.Instance.parent;
        mc.name = ID;
        mc.ID = ID;
        mc.WindowName = ID;
        mc.transform.localScale = mLayout.scale();
        mc.transform.localPosition = mLayout.position();
        getOptions(mc, options);
        if (mResource.Instance.scene.isUseKeyboard)
            mResource.WinKeyManager = mc.keyboardManager = KeyboardManager.Initialize(Setting.Flag.Control.EnableWindow, KeyboardManager.Group.SubMenu, KeyboardManager.Mode.Portrate, mc.transform, false, -150);
        mc.disableCollider = mc.gameObject.AddComponent<BoxCollider>();
        mc.disableCollider.size = Setting.Window.Collider.scale;
        mc.disableCollider.center = Setting.Window.Collider.position;
        mc.window = window;
        mc.window.initData();
        mc.window.iniWindow(mc);
        mc.initWindow();
        if (mc.isShow)
            Show(mc, mc.window);
        return mc;
    }
    //各フラグのオプションを取得
    private static void getOptions(WindowController controller, WindowOption[] options)
    {

        // With no options every flag keeps its current value. With any options, the six flags
        // below first return to their defaults, while isShow, isDestroy and isSpecialEffect are
        // not reset.
        if (options == null || options.Length <= 0)
        {
            return;
        }
        controller.isMute = false;
        controller.isBlackOut = true;
        controller.disableBack = false;
        controller.isEnablePage = false;
        controller.isSlowFade = false;
        controller.isSendCommand = true;
        for (int a = 0; a < options.Length; a++)
        {
            // Toggled, not set: Init(..., Show) makes isShow true, but passing Show twice, or
            // again in a later call with options, turns it back off.
            if (options[a] == WindowOption.Show)
                controller.isShow = !controller.isShow;
            if (options[a] == WindowOption.Destroy)
                controller.isDestroy = !controller.isDestroy;
            if (options[a] == WindowOption.SoundMute)
                controller.isMute = true;
            if (options[a] == WindowOption.NoneBlackOUT)
                controller.isBlackOut = false;
            if (options[a] == WindowOption.DisableBackKey)
                controller.disableBack = true;
            if (options[a] == WindowOption.SpecialEffect)
                controller.isSpecialEffect = true;
            if (options[a] == WindowOption.EnablePage)
                controller.isEnablePage = true;
            if (options[a] == WindowOption.SlowFade)
                controller.isSlowFade = true;
            if (options[a] == WindowOption.DontSendCommand)
                controller.isSendCommand = false;
        }

    }
    /// <summary>
    /// Returns null when the window, its target or the controller is missing. It sets the view and
    /// ID status flags and activates the object, which fires OnEnable and initProcess. The window
    /// argument is only checked, and the controller keeps its own window.
    /// </summary>
    public static WindowController Show(WindowController controller,Window window, params WindowOption[] options)
    {
        if (window == null || window.target == null)
            return null;
        if (controller == null || controller.gameObject == null)
            return null;
        //各フラグのオプションを取得
        getOptions(controller, options);
        if (controller.isEnablePage)
            controller.enableFlag = false;
        else
        {
            // Remember whether the page was enabled before disabling it, so the close restores
            // only what was on.
            controller.enableFlag = mResource.Status.chk(Setting.Flag.Control.Enable);
            mResource.Instance.Disable(false);
        }
        controller.isExit = false;
        if (controller.keyboardManager != null)
        {
            mResource.WinKeyManager = controller.keyboardManager;//WindowKey情報切り替え
        }
        mResource.Status.set(Setting.Flag.View.Window);//Window表示状態
        mResource.Status.set(controller.ID);//ウィンドウ内部からの操作を効かなくする処理
        controller.startWindow();//本体初期化
        return controller;
    }

    //継承元のウィンドウ設定情報呼び出し
    public T e<T>() where T : Window
    {
        // Unchecked cast: asking for the wrong Window subclass throws InvalidCastException.
        return (T)window;
    }
    //終了時に送信するコマンド付きで終了
    public void exit(GameObject target, string function, string value)
    {
        if (!mResource.Status.chk(Setting.Flag.Control.EnableWindow))
            return;//処理中なら抜ける
        mResource.Status.set(Setting.Flag.Process.WindowExit);//処理中フラグ
        mResource.Instance.DisableWindow();//Window内部ボタンを無効化
        // Started true lets exitProcess deliver the SendMessage callback at its end.
        Started = true;
        StartCoroutine(exitProcess(target, function, value));
    }
    //VRでデータを見失うため残存コントローラーを処理優先で破壊
    public void shutdown(GameObject target, string function, string value)
    {
        // Unlike exit, it does not require EnableWindow, only an active object, so it can close a
        // dialog whose input is switched off.
        if (!gameObject.activeSelf)
            return;
        mResource.Status.set(Setting.Flag.Process.WindowExit);//処理中フラグ
        mResource.Instance.DisableWindow();//Window内部ボタンを無効化
        Started = true;
        if (gameObject.activeSelf)
            StartCoroutine(exitProcess(target, function, value));
    }
    //終了処理
    private IEnumerator exitProcess(GameObject target, string function, string value)
    {
        // Set first so Update and OnPlayExit do not start another close while this one runs.
        isExit = true;
        // exitProcess runs synchronously up to its first yield, so this entry leaves the list at
        // once; that is why initProcess walks the list backwards while calling ErrorExit.
        mResource.Instance.windowList.Remove(this);
        if (mResource.WinKeyManager != null)
        {
            mResource.WinKeyManager.off();//キー操作ができないようにする
        }
        if (mResource.CommandManager != null)
        {
            mResource.CommandManager.windowController = null;//送信情報リセット
        }
        // Window hook before the fade-out; setEnd follows once the dialog is no longer visible.
        window.setExit();
        yield return Setting.Window.AnimationWait;
        // The command goes out before the fade-out, and only when the scene is not itself
        // receiving commands.
        if (mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv)
        {
            sendCommand(function, value);
        }
        windowFadeIn.OnPlayPause();
        windowFadeOut.OnPlayPause();
        windowSpEffectFade.OnPlayPause();
        windowSpEffectScale.OnPlayPause();
        //Windowを消す
        if (isSpecialEffect)
        {
            // Special close: the Window's panel fades from alpha 255 to 0 while the object scales
            // to 4x, both over the normal or slow duration; the loop keeps going while either
            // effect's chk() is true.
            windowSpEffectFade.Play(cachedGameObject, cachedTransform, isSlowFade ? Setting.Window.AnimationTimeSlow : Setting.Window.AnimationTime, windowSpEffectFade.clone.set(window.panel, 255, 0, mTransform.EASETYPE.NONE));
            windowSpEffectScale.Play(cachedGameObject, cachedTransform, isSlowFade ? Setting.Window.AnimationTimeSlow : Setting.Window.AnimationTime, windowSpEffectScale.clone);
            while (windowSpEffectFade.chk() || windowSpEffectScale.chk())
            {
                windowSpEffectFade.c();
                windowSpEffectScale.c();
                yield return null;
            }
        }
        else
        {
            // Normal close shrinks the object from full scale to zero.
            windowFadeOut.Play(cachedGameObject, cachedTransform, isSlowFade ? Setting.Window.AnimationTimeSlow : Setting.Window.AnimationTime, windowFadeOut.clone);
            //エフェクトが終了するまで待機
            while (windowFadeOut.next)
            {
                //全フレーム共通処理
                yield return null;
            }
        }
        yield return new WaitForSeconds(0.2f);
        window.setEnd();
        //Black　OUTをウィンドウが完全に見えなくなってから消す場合
        if (mResource.Black != null)
            mResource.Black.hidden();
        // WindowExit clears only after setEnd and the blackout hide, which releases Error and
        // initProcess waiting on it.
        mResource.Status.unset(Setting.Flag.Process.WindowExit);
        // A tutorial dialog hands the EnableTutorialWindow flag back and turns window input on.
        if (isTutorialWindowEnable)
        {
            mResource.Status.set(Setting.Flag.Control.EnableWindow);
            mResource.Status.set(Setting.Flag.Control.EnableTutorialWindow);
            isTutorialWindowEnable = false;
        }
        else
        {
            mResource.Status.unset(Setting.Flag.Control.EnableTutorialWindow);
        }
        if (isFaceCam)
        {
            isFaceCam = false;
        }
        mResource.Status.unset(Setting.Flag.View.Window);//Window解除
        
        // Restores the page only if it was enabled when Show ran.
        if (enableFlag)
            mResource.Instance.Enable();
        if (pagecontroller != null)
            pagecontroller.afterWindowClose();
        // Dialogs opened with the Show option or marked Destroy are destroyed; others are only
        // hidden and can be shown again. Unity defers Destroy to the end of the frame, so the
        // lines below still run.
        if (isDestroy || isShow)
        {
            Destroy(gameObject);//オブジェクト破壊
        }
        else
        {
            gameObject.SetActive(false);//オブジェクト非表示
        }
        // Main keys come back only outside Game mode. The callback below needs no error, a
        // non-null target, function and value, Started true and an active target; Update's forced
        // close passes nulls with Started false, so a vanished target is not messaged.
        if (mResource.MainKeyManager != null)
        {
            if(mResource.Mode.mode != ModeData.Mode.Game)
                mResource.MainKeyManager.on();//メインのキー操作を復帰
        }
        //何らかの理由でエラー終了していない場合処理
        if ((!window.isError)
            &&(target != null && function != null && value != null && Started//単純にウィンドウが実行されていない
            && !(target == null) && target.activeSelf))//対象情報がなくなっている、もしくは非アクティブだった場合無視する
        {
            //画像など、対象コントローラーの操作のない処理の場合ここで処理する
            //エラーの場合「ErrorExit」で処理してあるのでアクセスしない
            target.SendMessage(function, value);
        }
    }

    //フラグを持たない強制終了処理用
    private IEnumerator exitProcess()
    {
        // Forced close with no callback, used by Update when the target is gone.
        yield return StartCoroutine(exitProcess(null, null, null));
    }
    //ウィンドウ初期化
    public void initWindow()
    {
        //WindowFadeIn　共通の座標取得用
        windowFadeIn = EffectController<Scale>.Prewarm(gameObject, "WindowFadeOut", new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
        //WindowFadeIn　共通の座標取得用
        windowFadeOut = EffectController<Scale>.Prewarm(gameObject, "WindowFadeIn", new Scale(Vector3.one, Vector3.zero, mTransform.EASETYPE.QUAD_IN), EffectController.EffectOption.Manual);
        //WindowSpLE　共通の座標取得用
        windowSpEffectFade = EffectController<Fade>.Prewarm(gameObject, "WindowFadeOutSp", new Fade(255, 0, mTransform.EASETYPE.QUART_IN), EffectController.EffectOption.Manual);
        //WindowSpEffectOut　共通の座標取得用
        windowSpEffectScale = EffectController<Scale>.Prewarm(gameObject, "WindowScaleOutSp", new Scale(Vector3.one, new Vector3(4, 4, 1),mTransform.EASETYPE.QUAD_IN), EffectController.EffectOption.Manual);
        // The effects above are prewarmed in manual mode. windowFadeIn scales from zero to one
        // with back-out easing and windowFadeOut from one to zero. The special fade goes from
        // alpha 255 to 0 and the special scale from one to 4x. Input stays off from here until
        // startProcess calls EnableWindow.
        mResource.Instance.DisableWindow();//ウィンドウセットが終わるまでは下層を効かないようにしておく
        panel = mLayout.setPanel
            (cachedGameObject, Setting.Window.Design.clone.set(getThisID())//深度を最大にする
            .set(mResource.Instance.root).set(0)//rootに登録し、Windowの深度取得するのに使う座標の取得用
            );
        panel.cachedTransform.localPosition += Setting.Window.NotVRPosition;
        // The Window builds its frame on this panel; window.panel, which the special effects fade,
        // is whatever the Window stores, for example through setFrame.
        window.setWindow(panel);
        // Hidden so the next activation, from startWindow, runs OnEnable with panel set and starts
        // initProcess.
        gameObject.SetActive(false);
    }
    //本体を表示するだけ
    public void startWindow()
    {
        if(gameObject != null)
            gameObject.SetActive(true);//表示状態を開始
    }
    //表示開始後初期処理
    private IEnumerator initProcess()
    {
        //コントローラーが即時破壊されていた場合処理
        if (gameObject == null)
            yield break;
        //更新情報が取れていない場合処理
        if (window == null || window.target == null)
            yield break;

        //異常終了したらこの処理も終了を繰り返しているので新しく生成されたら止める
        if (mResource.Instance.windowList.Count > 0)
        {
            // Iterating from the end matters because each ErrorExit removes its own entry from the
            // list immediately. Every active dialog still listed is closed, and the loop below
            // waits until their closes clear WindowExit.
            for (var a = mResource.Instance.windowList.Count - 1; a >= 0; a--)
            {
                if (mResource.Instance.windowList[a] == null)
                    continue;
                if (mResource.Instance.windowList[a].gameObject == null)
                    continue;
                if (!mResource.Instance.windowList[a].gameObject.activeSelf)
                    continue;
                mResource.Instance.windowList[a].ErrorExit();
            }
            //終了処理が終わるまで待機
            while (mResource.Status.chk(Setting.Flag.Process.WindowExit))
            {
                yield return null;
            }
        }
        // Registered only after the older dialogs have finished closing.
        mResource.Instance.windowList.Add(this);
        if (mResource.CommandManager != null)
        {
            mResource.CommandManager.windowController = this;//返信情報更新
        }
        //キーがメインのキーに残ってるかもしれないので
        if (mResource.MainKeyManager != null)
        {
            mResource.MainKeyManager.off();//メインの操作切る
        }
        if (mResource.WinKeyManager != null)
        {
            mResource.WinKeyManager.start();//キー操作を無条件に更新時処理起動
        }
        if (pagecontroller != null)
            pagecontroller.beforeWindowOpen();
        if (isBlackOut && mResource.Black != null)
        {
            //黒フェード
            mResource.Black.show(true);
        }
        mResource.Instance.DisableWindow();
        // The tutorial flag moves into this dialog so exitProcess can restore it.
        if (mResource.Status.chk(Setting.Flag.Control.EnableTutorialWindow))
        {
            mResource.Status.unset(Setting.Flag.Control.EnableTutorialWindow);
            isTutorialWindowEnable = true;
        }


        //初期化前処理
        window.setContents();//中身の初期化
        //全アニメーションが終了するまで待機
        yield return Setting.Window.AnimationWait;
        //音声生成
        if(!isMute)
            window.startSound();
        //プレビュー限定繁栄前処理
        if (mResource.Mode.mode != ModeData.Mode.Game)
        {
            isFaceCam = true;
        }
        //ウィンドウエフェクト
        panel.alpha = 1;
        windowFadeIn.OnPlayPause();
        windowFadeOut.OnPlayPause();
        windowSpEffectFade.OnPlayPause();
        windowSpEffectScale.OnPlayPause();
        if (isSpecialEffect)
        {
            // Special open: the Window's panel starts transparent at full scale and fades from 0
            // to 255; the scale effect is not used when opening.
            window.panel.alpha = 0;
            cachedTransform.localScale = Vector3.one;
            windowSpEffectFade.Play(cachedGameObject, cachedTransform, isSlowFade ? Setting.Window.AnimationTimeSlow : Setting.Window.AnimationTime, windowSpEffectFade.clone.set(window.panel, 0, 255, mTransform.EASETYPE.NONE));
            while (windowSpEffectFade.next)
            {
                yield return null;
            }
        }
        else
        {
            windowFadeIn.Play(cachedGameObject, cachedTransform, isSlowFade ? Setting.Window.AnimationTimeSlow : Setting.Window.AnimationTime, windowFadeIn.effect);
            //エフェクトが終了するまで待機
            while (windowFadeIn.next)
            {
                //全フレーム共通処理
                yield return null;
            }
        }
        //なぜかインターネットが切れた場合処理
        if (window.isLoad && Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Only loading dialogs check connectivity. When there is none, Error closes this
            // dialog and opens an ErrorWindow instead of loading; otherwise setInit or
            // startProcess finishes the opening below.
            mResource.Thread.main = window.Error(Localization.Get("network related exception"));
            yield break;
        }
        //ロード表示処理が必要かどうか
        if (window.isLoad)
        {
            //リロードする内容
            mResource.Thread.load = window.setInit();
        }
        else
        {
            //リロードしない段取り
            StartCoroutine(startProcess());
        }
    }

    //表示開始時初期処理
    public IEnumerator startProcess()
    {
        //コントローラーが即時破壊されていた場合処理
        if (gameObject == null)
            yield break;
        //更新情報が取れていない場合処理
        if (window == null || window.target == null)
            yield break;

        //ウィンドウ表示中に自動処理を受け付ける
        yield return StartCoroutine(window.setShow());
        
        //処理待機中にコントローラーブレーク対応
        if (mResource.WinKeyManager != null)
        {
            mResource.WinKeyManager.start();//キー操作を無条件に更新時処理起動
        }
        //キー操作できるようにする
        mResource.Instance.EnableWindow();
        //キーマネージャーがonになっていない場合ボタン効かない
        if (mResource.WinKeyManager != null)
        {
            // Input opens in this order: key manager started, window input enabled, then keys on.
            // setAfterShow is started without waiting for it.
            mResource.WinKeyManager.on();//キー操作をアクティブに
        }
        //ウィンドウが表示された後に行う処理
        StartCoroutine(window.setAfterShow());
    }

    //VRオートで選択中の項目を選択
    public void VRAutoControl()
    {
        // Simulates Enter on the window key manager to pick the current item; does nothing without
        // a manager.
        if (mResource.WinKeyManager == null)
            return;
        mResource.WinKeyManager.SetKey(KeyCode.KeypadEnter);
    }

    void Update()
    {
        // A missing or inactive target closes the dialog with no callback; the WindowExit and
        // isExit checks stop a second close from starting on later frames.
        if (window.target == null || !window.target.activeSelf)
        {
            if (mResource.Status.chk(Setting.Flag.Process.WindowExit))
                return;//終了処理中に来た場合は除外
            if (isExit)
                return;
            isExit = true;
            mResource.Status.set(Setting.Flag.Process.WindowExit);//処理中フラグ
            mResource.Instance.DisableWindow();//Window内部ボタンを無効化
            // Started false, together with the null arguments, keeps exitProcess from messaging
            // the target.
            Started = false;
            StartCoroutine(exitProcess());
            return;//操作情報を破棄して終了してしまったので更新処理を止める
        }
        //操作無効時なぜか表示がなくなるとき用
        if (isBlackOut && gameObject.activeSelf && mResource.Black != null && !mResource.Black.isShow)
        {
            mResource.Black.show(true);
        }
        //バック処理がある場合処理
        if (KeyboardManager.isCencel(KeyboardManager.KeyState.Down))
        {
            keyDownBack();
        }
        //Windowが開いた後に送信する内容検証
        if (mResource.Instance.scene.isCommandDebug && Input.GetKeyDown(KeyCode.Space))
        {
            // Debug check that resends the Window's stored callback name and value.
            sendCommand(window.functionName, window.functionValue);
        }
    }
    //バック時の操作部分
    private void keyDownBack()
    {
        //main.cs以外で使用した場合処理
        if (mResource.Instance.turoailWindow == null)
            return;

        //チュートリアル用表示されてたら処理しない
        if (mResource.Instance.turoailWindow.cachedGameObject.activeSelf)
            return;
        //購入処理中はPADの都合上閉じない
        if (mResource.Status.chk(Setting.Flag.Process.PurchaseProcess))
            return;
        // Back closes the dialog with the Window's stored callback, but only while window input is
        // on and neither DisableBackKey nor a tutorial lock applies. While the loading screen
        // shows, it instead interrupts a load whose Window set isLoadUse.
        if (mResource.Status.chk(Setting.Flag.Control.EnableWindow))
        {
            if (disableBack)
                return;//バックボタン無効
            // A tutorial dialog can be backed out of only while EnableTutorialWindow is set.
            if (isTutorial && !mResource.Status.chk(Setting.Flag.Control.EnableTutorialWindow))
                return;//チュートリアルフラグ起ってるとき
            mResource.Status.set(Setting.Flag.Process.WindowExit);//処理中フラグ
            mResource.Instance.DisableWindow();//Window内部ボタンを無効化
            if (isSound)//決定音の再生
                mResource.Audio.audioPlay(sClickMain());
            Started = true;
            StartCoroutine(exitProcess(window.target, window.functionName, window.functionValue));
        }
        else if(mResource.Loading.isShow)
        {
            //ロード画面用の中断処理
            if (window != null && window.isLoadUse)
                mResource.Thread.main = window.Error(Localization.Get("InterruptProcess"));
        }
    }

    /// <summary>
    /// VRリセンターで起動したときに中断して終了する用
    /// </summary>
    public void ErrorExit()
    {
        // Unlike Close it has no active or WindowExit check; initProcess and Window.Error call it
        // to force a dialog closed.
        mResource.Status.set(Setting.Flag.Process.WindowExit);//処理中フラグ
        mResource.Instance.DisableWindow();//Window内部ボタンを無効化
        Started = true;
        StartCoroutine(exitProcess(window.target, window.functionName, window.functionValue));
    }


    /// <summary>
    /// ダイアログシステム用閉じるボタン対応
    /// </summary>
    public void Close()
    {
        // Skips hidden dialogs and any close already in progress.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (mResource.Status.chk(Setting.Flag.Process.WindowExit))
        {
            return;//処理中フラグである場合除外
        }
        isExit = true;
        mResource.Status.set(Setting.Flag.Process.WindowExit);//処理中フラグ
        mResource.Instance.DisableWindow();//Window内部ボタンを無効化
        Started = true;
        StartCoroutine(exitProcess(window.target, window.functionName, window.functionValue));
    }
    /// <summary>
    /// Returns if already closing, then leaves the remaining checks to Close.
    /// </summary>
    public void OnPlayExit()
    {
        if (!gameObject.activeSelf)
            return;//無効なオブジェクトなら抜ける
        if (isExit)
            return;
        Close();
    }
    //Click音の変更用
    public string sClick()
    {
        return "Click01";
    }
    public string sClickMain()
    {
        return "Click01";
    }
    //Equip時
    public string sSequence()
    {
        return "Sequence";
    }
    public string sAppear()
    {
        return "Info";
    }
    //背景設定
    public void setBackground()
    {
        // Needs the panel from initWindow. Depths come from the blackout design's z: for a z of
        // -600 the frame panel gets 590 and the contents 595.
        if (panel == null)
            return;
        //背景深度の調整
        panel.depth = (int)(-Setting.BlackOut.Design.position.z - 10);
        if (window != null && window.contents != null)
        {
            //中身の深度調整
            window.contents.depth = (int)(-Setting.BlackOut.Design.position.z - 5);
        }
    }
    //クリック時、ドロップ時処理
    private void OnPress(bool isDown)
    {
        // Press and drag reach the Window only while window input is enabled.
        if (!mResource.Status.chk(Setting.Flag.Control.EnableWindow))
            return;//操作不能であれば即戻り
        window.click(isDown);
    }
    private void OnDrag(Vector2 delta)
    {
        if (!mResource.Status.chk(Setting.Flag.Control.EnableWindow))
            return;//操作不能であれば即戻り
        window.drag(delta);
    }
    //アクティブになったとき
    private void OnEnable()
    {
        //canvasにリンクするために強制無効化
        if(panel != null)
        {
            // A dialog whose target is gone is destroyed, and initProcess is not started.
            if (window.target == null || !window.target.activeSelf)
            {
                Destroy(gameObject);//オブジェクト破壊
                return;
            }
            // With EnablePage the page stays enabled behind the dialog.
            if (!isEnablePage)
                mResource.Instance.Disable();
            // Every activation after initWindow runs initProcess again, so a hidden dialog shown
            // again repeats the whole open sequence.
            StartCoroutine(initProcess());
        }
    }
    private void OnDisable()
    {
        // Both flags set in Show are cleared whenever the object is hidden or destroyed, which
        // covers every close path.
        mResource.Status.unset(Setting.Flag.View.Window);
        mResource.Status.unset(ID);
    }
    private void OnDestroy()
    {
        mResource.Status.unset(Setting.Flag.View.Window);
        mResource.Status.unset(ID);
    }
    public void Destroy()
    {
        if(gameObject != null)
            Destroy(gameObject);
    }

    //連続再生用
    public void setCommand(mCommandManager.Command command)
    {
        // The command's stringCommand becomes the callback name and its Value entry, if present,
        // the close value; exit ignores the request unless window input is enabled.
        if (window == null)
            return;
        //置換
        if (command.data.ContainsKey("Value"))
            exit(window.target, command.stringCommand, (string)command.data["Value"]);
        else
            exit(window.target, command.stringCommand, null);
    }
    public void sendCommand(string functionName, string functionValue)
    {
        // Nothing is sent unless commands are allowed, a manager exists, and both name and value
        // are non-empty; a Window closing with a null functionValue sends nothing.
        if (!isSendCommand)
            return;
        if (mResource.CommandManager == null)
            return;
        if (string.IsNullOrEmpty(functionName) || string.IsNullOrEmpty(functionValue))
            return;
        //コマンドのリスナーに即送信
        mResource.CommandManager.send
            (mCommandManager.getQuery
            (ModeData.Mode.Window, functionName, new Dictionary<string, object>() { { "Value", functionValue } })
            );
    }
}
