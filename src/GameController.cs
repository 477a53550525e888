using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Kayac.Lobi.SDK;

#if UNITY_5_3
using UnityEngine.SceneManagement;
#endif

/// <summary>
/// ゲーム制御クラス
/// </summary>
public class GameController : MainController {
	public int Me = 0;
	public int Enemy = 1;
	public string recFilePath;
	#region 動作
	
	public UIPanel panel;
	public EffectController<Fade> panelFade;
	public GameLoadModule loader;
	public GameMusicModule music;
	public GameScoreModule score;
	public GameSkillModule skill;
	public SpecialSkillModule specialSkill;
	public GameAbilityModule ability;
	public GameStatusEffectModule statusEffect;
	public GameAIModule ai;
	public ThreeDObjectModule threeD;
	public GameTouchControlModule[] touch;
	public GameResultModule result;
	public GrooveScoreModule groove;
	public MyGUIModule myGUI;
	public EnemyGUIModule enemyGUI;
	public MyImageModule myImage;
	public EnemyImageModule enemyImage;
	public MyTeamModule[] myTeam;
	public EnemyImageModule[] enemyTeam;
	public GameHeaderModule header;
	public GameFooterModule footer;
	public GameBonusWindow bonusWindow;
	public GameInfoWindow infoWindow;
	public GameInfoWindow infoWindowEnemy;
	public GameSpecialWindow specialWindow;
	public GameSpecialWindow specialWindowEnemy;
	public int specialAddWindowSeq = 0;
	public GameSpecialAddWindow[] specialAddWindow;
	public GameScoreEffect scoreEffect;
	public GameSkillEffect skillEffect;
    public Dictionary<int, UILabel> textCacheArray = new Dictionary<int, UILabel>();
    public Dictionary<int, UILabel> textCacheArrayNum = new Dictionary<int, UILabel>();
	
	public WindowController pause;
	public WindowController pauseConfimation;
	private UnityUtil unityUtil = null;
    public bool retiredStop = false;
    public bool isCantInterrupt = false;
    private float endWaitTime = 0;
    public WindowController unitInfomation;
    public WindowController adjustWindow;
    public Vector3 ScoreBoardSpeed;
    public Vector3 ScoreBoardOffset;
    public mAutoController autoController;

    /// <summary>
    /// 開始処理
    /// </summary>
    /// <param name="mode">モードデータ</param>
	public IEnumerator init(ModeData.Mode mode){
        isRestart = mResource.Instance.startObject(mode, this, transform, Setting.Game.DefineResource, Setting.Game.DefineObject);
        mResource.Loading.gameController = this;
        mResource.PushManager.gameController = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        mResource.Asset.loadSound(Setting.Game.DefineSoundResource);
        yield return StartCoroutine(mAsset.loadAssetAudio(Setting.Game.DefineAssetSoundResource, showError("network related exception")));
        if(mAsset.loadAssetError)
            yield break;
        yield return StartCoroutine(mComponent.loadAsset(Setting.Game.DefineAssetResource, showError("network related exception")));
        if(mComponent.loadAssetError)
            yield break;
        mResource.Component.load2DAtlas(Setting.Game.Define2DResource);
        
		mResource.Instance.turoailWindow.gameController = this;
        if (!mResource.Tower.isSet())
            mResource.Tower = TowerData.loadData();
        setSaveState(false);
		
		mResource.Status.set(Setting.Flag.Process.GameProcess, true);

        ItemModule.IconObjectPool(transform);
        effect = new Effect();
        effect.PageFade = EffectController<Fade>.Prewarm(gameObject, "PageFade", new Fade(0, 255), EffectController.EffectOption.Manual);
        effect.MyHPGage = EffectController<GageAnimationEffect>.Prewarm(gameObject, "MyHPGage", new GageAnimationEffect(), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        effect.EnemyHPGage = EffectController<GageAnimationEffect>.Prewarm(gameObject, "EnemyHPGage", new GageAnimationEffect(), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        effect.Shake = EffectController<Shake>.Prewarm(mResource.Instance.rootPanel.gameObject, "GameInfoWindow", new Shake(50, 200, Vector3.zero), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        effect.EqGage = new EffectController<GageAnimationEffect>[5];
        effect.EqGageEnemy = new EffectController<GageAnimationEffect>[5];
        for (int i = 0; i < 5; i++)
        {
            effect.EqGage[i] = EffectController<GageAnimationEffect>.Prewarm(gameObject, "AttGage" + i, new GageAnimationEffect(), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
            effect.EqGageEnemy[i] = EffectController<GageAnimationEffect>.Prewarm(gameObject, "AttGageE" + i, new GageAnimationEffect(), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        }

        audio = new Audio();
        audio.Damage = new AudioStruct(sDamage(), gameObject);
        audio.DamageCrytical = new AudioStruct(sDamageCrytical(), gameObject);
        audio.SkillMoveCrytical = new AudioStruct(sSkillMoveCrytical(), gameObject);
        audio.DamageBeat = new AudioStruct(sDamageBeat(), gameObject);
        audio.Charged = new AudioStruct(sCharged(), gameObject);
        audio.SkillMove = new AudioStruct(sSkillMove(), gameObject);
        audio.Fantastic = new AudioStruct(sFantastic(), gameObject);
        audio.FantasticEffect = new AudioStruct(sFantasticEffect(), gameObject);
        audio.Bonus = new AudioStruct(sBonus(), gameObject);
        audio.Combo = new AudioStruct(sCombo(), gameObject);
        audio.Start = new AudioStruct(sStart(), gameObject);
        audio.Cure = new AudioStruct(sCure(), gameObject);
        audio.Last = new AudioStruct(sLast(), gameObject);
        audio.End = new AudioStruct(sEnd(), gameObject);
        audio.Tam = new AudioStruct(sTam(), gameObject);
        audio.Seal = new AudioStruct(sSeal(), gameObject);
        audio.Paralysis = new AudioStruct(sParalysis(), gameObject);
        audio.Poison = new AudioStruct(sPoison(), gameObject);
        audio.Abs = new AudioStruct(sAbs(), gameObject);
        audio.Ref = new AudioStruct(sRef(), gameObject);
        audio.Dazzle = new AudioStruct(sDazzle(), gameObject);
        audio.Darkness = new AudioStruct(sDarkness(), gameObject);
        audio.Additional = new AudioStruct(sAdditional(), gameObject);
        
        if (mResource.Game.isRec && !isRestart)
            LobiRecBridge.RegisterDismissingPostVideoViewNotification(gameObject.name, "UploadDidStartDelegate");
        
        if (mResource.CommandManager != null)
            mResource.CommandManager.gameController = this;
        setFrame();

        if (mResource.Game.network.isNetwork && mResource.NetworkController != null)
            mResource.NetworkController.controller = this;
		
		StartCoroutine (bootProcess (mode));
	}

    /// <summary>
    /// フレームの作成
    /// </summary>
    private void setFrame(){
		UIPanel panel = mLayout.setPanel(gameObject, 5);
		panel.sortingOrder = -1;

        mResource.Mode.inGame = true;
        mResource.Instance.Background.unsetThumb();

        textCacheArray = new Dictionary<int, UILabel>();
        textCacheArrayNum = new Dictionary<int, UILabel>();

        loader = GameLoadModule.Initialize(transform, this);
        threeD = ThreeDObjectModule.Initialize(this);
        music =  GameMusicModule.Initialize(threeD, transform, this);
        score = GameScoreModule.Initialize(threeD, transform, this);
        groove = GrooveScoreModule.Initialize(transform, this);
        infoWindow = GameInfoWindow.Initialize(0, transform, this);
		result = GameResultModule.Initialize(transform, this);
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            ai = GameAIModule.Initialize(transform, this);
        statusEffect = GameStatusEffectModule.Initialize(transform, this);
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            bonusWindow = GameBonusWindow.Initialize(transform, this);
        mResource.Instance.Background.reset();

        touch = new GameTouchControlModule[3];
        for (int i = 0; i < 3; i++)
            touch[i] = GameTouchControlModule.Initialize(i, transform, this);
	}
	
    /// <summary>
    /// コンテンツの作成
    /// </summary>
	private void setContents(){
        mResource.Beep = new mBeep();
        music.setContents();
        score.setContents();
        groove.setContents();
        threeD.setContents();
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            ai.setContents();
        statusEffect.setContents();
        mResource.Instance.Background.change(Setting.GameCommon.GameBackgroundName);
        if (mResource.Instance.Background.gameFrontPanel != null)
            mResource.Instance.Background.gameFrontPanel.cachedGameObject.SetActive(true);
        if (mResource.Instance.Background.background != null)
            mResource.Instance.Background.background.color = Setting.Game.ThreeD.Back;
        header = GameHeaderModule.Initialize(transform, this);
        footer = GameFooterModule.Initialize(transform, this);
        specialWindow = GameSpecialWindow.Initialize(0, mResource.Game.me, transform, this);
        specialAddWindow = new GameSpecialAddWindow[2];
        specialAddWindowSeq = 0;
        specialAddWindow[0] = GameSpecialAddWindow.Initialize(true, mResource.Game.me, transform, this);
        specialAddWindow[1] = GameSpecialAddWindow.Initialize(false, mResource.Game.me, transform, this);

        if (!mResource.Instance.scene.isLandscape)
        {
            ScoreBoardOffset = mResource.Instance.NotePositionAdjust;
            ScoreBoardSpeed = Setting.Game.BoardMoveSpeed[mResource.Game.me.gameLevel] * Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed];
        }
        else
        {
            ScoreBoardOffset = mResource.Instance.NotePositionAdjustLandscape;
            ScoreBoardSpeed = Setting.Game.BoardMoveSpeedLandscape[mResource.Game.me.gameLevel] * Setting.Game.PlaySpeedArray[mResource.Mode.setting.playSpeed];
        }

        setFunc();
		
        pause = WindowController.Init("GamePauseMenu", new GamePauseMenuWindow(this.gameObject, "appExit", Localization.Get("PauseMenu"), mResource.Game.mode == GameData.GameMode.VS && mResource.Game.isAutomatic == 0 ? Setting.Game.MenuList : mResource.Game.mode == GameData.GameMode.Adjust ? Setting.Game.MenuListAdjust : Setting.Game.MenuListFree, new mButton("Return", Localization.Get("REPLAY"), "PlayIcon")));
        pauseConfimation = WindowController.Init("GamePauseConfimation", new ErrorWindow(this.gameObject, "appExitConfimation", mResource.Game.mode == GameData.GameMode.VS ? Localization.Get("DoYouRetire?") : Localization.Get("DoYouFinish?"), mResource.Game.mode == GameData.GameMode.VS ? Localization.Get("RetireExplainVS") : Localization.Get("RetireExplainFree"), new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))));

        unitInfomation = WindowController.Init("VSInfomation", new VSInfomationWindow(this.gameObject, "close", mResource.Game.mode, mResource.Game.me, mResource.Game.enemy, new mButton("close", Localization.Get("CLOSE"))));
        if (mResource.Game.mode == GameData.GameMode.Adjust)
            adjustWindow = WindowController.Init("TimingAdjust", new SlideWindow(this.gameObject, "setAdjust", SlideWindow.Type.TwoGame, new InputSlider.SliderStructure(Setting.Flag.State.UserTiming, "TimingAdjust", "TimingAdjustExplain", 800), Localization.Get("TimingAdjust"), Localization.Get("TimingAdjustExplain"), mResource.Instance.UserAdjustTime, new mButton("ok", Localization.Get("RETRY"), "RefleshIcon"), new mButton("no", Localization.Get("Exit"), "BackIcon")));
        else
            adjustWindow = WindowController.Init("TimingAdjust", new SlideWindow(this.gameObject, "setAdjust", SlideWindow.Type.OneGame, new InputSlider.SliderStructure(Setting.Flag.State.UserTiming, "TimingAdjust", "TimingAdjustExplain", 800), Localization.Get("TimingAdjust"), Localization.Get("TimingAdjustExplain"), mResource.Instance.UserAdjustTime, new mButton("ok", Localization.Get("OK"), "SubmitIcon")));

        if (mResource.Instance.scene.isAutoPlay)
            autoController = mAutoController.Initialize(touch, threeD.scoreBoard, mResource.Game.me.score.mdata);
        if (mResource.Game.network.isNetwork)
            mResource.NetworkController.data.InitGameData();

        mResource.Instance.Background.UVSetup();
    }

    /// <summary>
    /// コンテンツを表示
    /// </summary>
    private void setShow() {
        music.setShow();
        score.setShow();
        footer.setShow();
        statusEffect.setShow();
        threeD.setShow();
    }
    /// <summary>
    /// ロード
    /// </summary>
    /// <param name="mode">モード</param>
    public IEnumerator bootProcess(ModeData.Mode mode){
        mResource.Progress.set(Setting.Flag.Process.GameProcess, 0);
        mResource.Loading.show(isRestart ? Localization.Get("LoadRestart") : Localization.Get("LoadingData"), Setting.Flag.Process.GameProcess, show3D: true, showProgress: true);
        yield return new WaitForSeconds(0.4f);

        if (isRestart)
        {
            if (!mResource.Game.isSet())
                mResource.Game = GameData.loadData();
            else
                mResource.Game.update(GameData.loadData());
        }
        if (!mResource.Game.isSet()) {
            Debug.Log("GameData is null");
            mResource.Instance.scene.prevMode();
            yield break;
        }
        if (mResource.Game.isAutomatic == GameData.AutomaticMode.Online) {
            if (!PhotonNetwork.connected || !PhotonNetwork.inRoom)
            {
                Debug.Log("NetworkData is null");
                mResource.Instance.scene.mode(mResource.Instance.scene.topMode);
                yield break;
            }
        }
        yield return null;
        if(mResource.Game.network.isNetwork) {
            mResource.NetworkController.setWindow();
            yield return new WaitForSeconds(0.4f);
        }
        mResource.Loading.tips();
        yield return new WaitForSeconds(0.2f);

        mFreeMemory.setMemorySpace();

        mResource.Game.state = GameData.GameState.LOADDATA;

        yield return Resources.UnloadUnusedAssets();

        yield return StartCoroutine(loader.initProcess());
        yield return null;
        
        mResource.NetworkController.unsetWindow();
        
        yield return new WaitForSeconds(0.2f);

        if (loader.isError)
            yield break;

        mResource.Progress.set(Setting.Flag.Process.GameProcess, 1);
        yield return score.StartCoroutine(score.initProcess());

        yield return StartCoroutine(mFreeMemory.execGC());
		
        yield return new WaitForSeconds(0.2f);
		
        yield return music.StartCoroutine(music.initProcess());
        yield return null;
        
        if (loader.isError)
            yield break;

        yield return null;
        yield return StartCoroutine(mFreeMemory.execGC());
        yield return null;

        if (mResource.Game.network.isNetwork)
        {
            Debug.Log("WindowStart");
            mResource.NetworkController.data.setProcess(mResource.Game.isAutomatic == 0 ? mResource.Game.me.ID : mResource.User.ID, NetworkData.Process.WindowStart);
            while (!mResource.NetworkController.data.chkProcess(NetworkData.Process.WindowStart))
            {
                if (isError || loader.isError)
                    yield break;
                yield return null;
            }
        }

        yield return null;
		isCantInterrupt = true;
        mResource.Status.set(Setting.Flag.Process.GameCharaLoad);
        mResource.Thread.load = loader.setGameData();
		while(mResource.Status.chk(Setting.Flag.Process.GameCharaLoad)){
            if (loader.isError)
            {
                if (unitInfomation != null)
                    unitInfomation.OnPlayExit();
                yield break;
            }
			yield return null;
        }
		yield return null;

        mResource.Loading.hidden(destroy: false, showHeader: true);
		isCantInterrupt = false;
        yield return new WaitForSeconds(0.4f);
		
		yield return null;
        Application.CaptureScreenshot("ss01.png");
        yield return null;
		yield return null;

        setContents();

        WindowController.Show(unitInfomation, unitInfomation.e<VSInfomationWindow>(), WindowController.WindowOption.NoneBlackOUT, WindowController.WindowOption.SlowFade, WindowController.WindowOption.SpecialEffect, WindowController.WindowOption.DontSendCommand);

        yield return null;
        if (mResource.Audio.audioBGM.isPlaying)
            mResource.Audio.audioBGM.Stop();
        result.destroyModeHistory();
        isSave = true;
        if (mResource.Game.wapperMode == GameData.WrapperMode.Collosseum && mResource.NetworkController != null && mResource.LocalNetworkController != null)
        {
            mResource.LocalNetworkController.init(mResource.Game.me, mResource.Game.enemy, mResource.Game.mes, mResource.Game.enemies, isRestart);
            if (mResource.Game.isAutomatic != 0)
            {
                mResource.LocalNetworkController.statusSeq = 0;
                mResource.LocalNetworkController.statusData = new List<mLocalNetworkManager.StatusData>();
                if (mResource.Game.me != null)
                    mResource.LocalNetworkController.setInitLog(mResource.Game.me.ID);
                if (mResource.Game.enemy != null)
                    mResource.LocalNetworkController.setInitLog(mResource.Game.enemy.ID);
                if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
                {
                    for (int i = 0; i < mResource.Game.mes.Length; i++)
                        mResource.LocalNetworkController.setInitLog(mResource.Game.mes[i].ID);
                }
                if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
                {
                    for (int i = 0; i < mResource.Game.enemies.Length; i++)
                        mResource.LocalNetworkController.setInitLog(mResource.Game.enemies[i].ID);
                }
                if (mResource.LocalNetworkController.statusData.Count > 0)
                    mResource.LocalNetworkController.statusData.Sort((mLocalNetworkManager.StatusData a, mLocalNetworkManager.StatusData b) => { return (int)((a.time * 100000f) - (b.time * 100000f)); });
            }
        }
        if (mResource.Game.network.isNetwork)
            mResource.NetworkController.startRecv = true;
        saveState(false, false);

        yield return null;

        mResource.Game.state = GameData.GameState.TEST;
        
        if (mResource.Game.network.isNetwork && PhotonNetwork.GetPing() > Setting.www.PingTimeout) {
            Debug.Log("DropPing:" + PhotonNetwork.GetPing());
            mResource.Thread.calc = mResource.NetworkController.LeaveRoomInCalc();
        }
        
        yield return mResource.Instance.StartCoroutine(mFreeMemory.freeMemorySpace());
		yield return StartCoroutine (setTest());
        yield return null;

        if (mResource.Game.isRec && !isRestart)
        {
            if (mResource.Game.isFaceCam)
            {
                LobiRecBridge.SetMicEnable(true);
                LobiRecBridge.SetMicVolume(0.9f);
                LobiRecBridge.SetGameSoundVolume(0.1f);
                LobiRecBridge.SetLiveWipeStatus(LobiRecBridge.LiveWipeStatus.InCamera);
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                LobiRecBridge.SetMicEnable(false);
                LobiRecBridge.SetGameSoundVolume(1f);
                LobiRecBridge.SetLiveWipeStatus(LobiRecBridge.LiveWipeStatus.None);
                yield return new WaitForSeconds(0.2f);
            }
            setCameraUp();
            LobiRecBridge.SetCapturePerFrame(1);
            LobiRecBridge.StartCapturing();
            yield return null;
            header.recLabel.gameObject.SetActive(true);
        }
        
        mResource.Loading.hidden(destroy: false, showHeader: true);
        yield return new WaitForSeconds(0.5f);
        while (((VSInfomationWindow)unitInfomation.window).isPlaying)
            yield return null;
        ((VSInfomationWindow)unitInfomation.window).exit();

        yield return Setting.Game.Start.RecWaitTime;
        mResource.Game.state = GameData.GameState.READY;
        mResource.Game.state = GameData.GameState.START;

        setCameraMain();

        if (mResource.Instance.fadeFront.gameObject.activeSelf)
            mResource.Instance.fadeFront.gameObject.SetActive(false);
		if(mResource.Mode.thumbTexture != null){
            Destroy(mResource.Mode.thumbTexture.gameObject);
		}
        
		if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust){
			foreach(EquipmentData tmp in mResource.Game.enemy.equipment){
                if (tmp.isLeader)
                    continue;
                if (mResource.Asset.images.ContainsKey(tmp.image))
                {
                    bool flag = false;
                    foreach (EquipmentData tmp2 in mResource.Game.me.equipment)
                    {
                        if (tmp2.image == tmp.image)
                            flag = true;
                    }
                    if (!flag)
                        mResource.Asset.destroyImage(tmp.image);
                }
                if (mResource.Asset.images.ContainsKey(tmp.largeImage))
                {
                    bool flag = false;
                    foreach (EquipmentData tmp2 in mResource.Game.me.equipment)
                    {
                        if (tmp2.largeImage == tmp.largeImage)
                            flag = true;
                    }
                    if (!flag)
                        mResource.Asset.destroyImage(tmp.largeImage);
                }
			}
        }
        
        setVolume();

        yield return StartCoroutine(mFreeMemory.execGC());

        if (!isRestart && mResource.Game.mode == GameData.GameMode.VS && mResource.Game.mes != null && mResource.Game.mes.Length > 0 && mResource.Game.isAutomatic == GameData.AutomaticMode.None)
        {
            if (mResource.Instance.scene.DemoMode || !mResource.User.isTutorial(Setting.Game.SessionTutorialID))
            {
                if (mResource.Instance.scene.DemoMode)
                    mResource.Instance.turoailWindow.Play(Setting.Game.SessionTutorialID);
                else
                    mResource.Instance.turoailWindow.set(Setting.Game.SessionTutorialID);
                while (mResource.Instance.turoailWindow.isPlaying)
                    yield return null;
            }
        }
        else if (!isRestart && mResource.Game.mode == GameData.GameMode.VS && mResource.Instance.scene.DemoMode)
        {
            mResource.Instance.turoailWindow.Play(Setting.Game.PlayTutorialID);
            while (mResource.Instance.turoailWindow.isPlaying)
                yield return null;
        }
        
        threeD.scoreBoard.ClickHereStart();
        yield return StartCoroutine(music.waitMusic());
        startAdjust();
        isRestartSave = true;
        if(!isRestart)
            saveState(false, false);
        music.StartCoroutine(music.startMusic());
        setShow();
        if (!isRestart || mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
            yield return StartCoroutine(specialWindow.setStart(mParams.Target.Me));

		mResource.Status.unset(Setting.Flag.Process.GameProcess);
        mResource.Game.state = GameData.GameState.PLAYING;

        if (isRestart)
        {
            float startwaittime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
            while (!music.Started && startwaittime > mResource.Time.time)
                yield return null;
            if (!music.isPlaying())
            {
                Started = false;
                mResource.Game.isFinished = true;
                mResource.Game.time = music.audioLength + mResource.Time.Tick2Time(Setting.Game.TickDelay);
                pause.OnPlayExit();
                if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                    mResource.Thread.coroutine = result.TutorialProcess();
                else if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
                {
                    if (mResource.Game.me.getLifeBar() > mResource.Game.enemy.getLifeBar())
                        mResource.Thread.coroutine = result.WinProcess();
                    else if (mResource.Game.me.getLifeBar() < mResource.Game.enemy.getLifeBar())
                        mResource.Thread.coroutine = result.LoseProcess();
                    else
                        mResource.Thread.coroutine = result.DrawProcess();
                }
                else
                {
                    if (mResource.Game.me.getLifeBar() >= Setting.Game.FreePlayClear)
                        mResource.Thread.coroutine = result.WinProcess();
                    else
                        mResource.Thread.coroutine = result.LoseProcess();
                }
                yield break;
            }
            if (mResource.Game.initState >= GameData.GameState.START)
            {
                if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                    mResource.Thread.coroutine = result.TutorialProcess();
                else if (mResource.Game.battle.result == GameData.GameResult.WIN)
                    mResource.Thread.coroutine = result.WinProcess();
                else if (mResource.Game.battle.result == GameData.GameResult.LOSE)
                    mResource.Thread.coroutine = result.LoseProcess();
                else if (mResource.Game.battle.result == GameData.GameResult.DRAW)
                    mResource.Thread.coroutine = result.DrawProcess();
                yield break;
            }
        }
		
        mResource.Instance.uiCamera.allowMultiTouch = true;
        if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
            mResource.Game.isUseSkill = false;
        else
            mResource.Game.isUseSkill = true;
        DisableController();
        mResource.Status.set(Setting.Flag.Control.EnableGame);
        Started = true;
        mResource.Mode.ErrorCount = 0;
        mResource.Thread.gameTask = chkGameProcess();

        yield return null;
        yield return null;
        if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial)
        {
            if (mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox)
                mResource.Instance.turoailWindow.Play("FreeTutorialLandscapeStart");
            else
                mResource.Instance.turoailWindow.Play("FreeTutorialStart");
        }
        if (!isRestart && mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.VSPlay && !mResource.User.isTutorial(Setting.Game.VSTutorialID))
            mResource.Instance.turoailWindow.set(Setting.Game.VSTutorialID);
        if (!isRestart && mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial(Setting.Game.PlayTutorialID))
            mResource.Instance.turoailWindow.set(Setting.Game.PlayTutorialID);
        if (!isRestart && mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq == 3 && !mResource.User.isTutorial("PlayInSkill"))
            mResource.Instance.turoailWindow.set("PlayInSkill");
        if (!isRestart && mResource.Game.mode == GameData.GameMode.VS && mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq >= 4 && !mResource.User.isTutorial("PlayContinueInSkill"))
            mResource.Instance.turoailWindow.set("PlayContinueInSkill");
        
        yield return null;

        while (mResource.Instance.turoailWindow.isPlaying)
            yield return null;
        mFreeMemory.GCGameMode();
        if (mResource.Game.wapperMode == GameData.WrapperMode.Collosseum && mResource.NetworkController != null && mResource.LocalNetworkController != null && mResource.Game.isAutomatic != 0)
            mResource.LocalNetworkController.start();
	}

    /// <summary>
    /// フェードを開始
    /// </summary>
    /// <returns></returns>
    private IEnumerator WindowFadeOut()
    {
        if (isRestart)
            effect.PageFade.Play(mResource.Instance.fadeFront.cachedGameObject, 
                    mResource.Instance.fadeFront.cachedTransform, 
                    Setting.Game.Start.SplashDelTime,
                    effect.PageFade.clone.set(mResource.Instance.fadeFront, 255, 0) );
        else if (mResource.Game.continued)
            effect.PageFade.Play(mResource.Instance.fadeFront.cachedGameObject, 
                    mResource.Instance.fadeFront.cachedTransform, 
                    Setting.Game.Start.SplashDelTime,
                    effect.PageFade.clone.set(mResource.Instance.fadeFront, 255, 0) );
        else{
            if(mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust){
                if(mResource.User.tutorialMode == TutorialController.Mode.FreePlay)
                    effect.PageFade.Play(mResource.Instance.fadeFront.cachedGameObject, 
                            mResource.Instance.fadeFront.cachedTransform, 
                            Setting.Game.Start.SplashDelTime,
                            effect.PageFade.clone.set(mResource.Instance.fadeFront, 255, 0) );
                else
                    effect.PageFade.Play(mResource.Instance.fadeFront.cachedGameObject, 
                            mResource.Instance.fadeFront.cachedTransform, 
                            Setting.Game.Start.SplashDelTime,
                            effect.PageFade.clone.set(mResource.Instance.fadeFront, 255, 0) );
            }
            else {
                if(mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                    effect.PageFade.Play(mResource.Instance.fadeFront.cachedGameObject, 
                            mResource.Instance.fadeFront.cachedTransform, 
                            Setting.Game.Start.SplashDelTime,
                            effect.PageFade.clone.set(mResource.Instance.fadeFront, 255, 0) );
                else
                effect.PageFade.Play(mResource.Mode.thumbTexture.cachedGameObject, 
                        mResource.Mode.thumbTexture.cachedTransform, 
                        Setting.Game.Start.SplashDelTime,
                        effect.PageFade.clone.set(mResource.Mode.thumbTexture, 255, 0) );
            }
        }

        while (effect.PageFade.chk())
        {
            effect.PageFade.c();
            yield return null;
        }
    }

    /// <summary>
    /// オーディオテスト
    /// </summary>
    /// <returns></returns>
    public IEnumerator AudioTest()
    {
        mResource.Thread.gameTask = skillEffect.AudioTest();
        audio.Damage.volume = 0;
        audio.DamageCrytical.volume = 0;
        audio.SkillMoveCrytical.volume = 0;
        audio.DamageBeat.volume = 0;
        audio.Charged.volume = 0;
        audio.SkillMove.volume = 0;
        audio.Fantastic.volume = 0;
        audio.FantasticEffect.volume = 0;
        audio.Bonus.volume = 0;
        audio.Combo.volume = 0;
        audio.Start.volume = 0;
        audio.Last.volume = 0;
        audio.End.volume = 0;
        audio.Tam.volume = 0;
        audio.Seal.volume = 0;
        audio.Paralysis.volume = 0;
        audio.Poison.volume = 0;
        audio.Abs.volume = 0;
        audio.Ref.volume = 0;
        audio.Dazzle.volume = 0;
        audio.Darkness.volume = 0;
        audio.Additional.volume = 0;

        yield return null;

        audio.Damage.Play();
        audio.DamageBeat.Play();
        audio.DamageCrytical.Play();
        audio.SkillMoveCrytical.Play();
        audio.Charged.Play();
        audio.SkillMove.Play();
        audio.Fantastic.Play();
        audio.FantasticEffect.Play();
        audio.Bonus.Play();
        audio.Combo.Play();
        audio.Start.Play();
        audio.Cure.Play();
        audio.Last.Play();
        audio.End.Play();
        audio.Tam.Play();
        audio.Darkness.Play();
        audio.Seal.Play();
        audio.Paralysis.Play();
        audio.Abs.Play();
        audio.Ref.Play();
        audio.Poison.Play();
        audio.Dazzle.Play();
        audio.Additional.Play();

        float startTime = mResource.Time.time;
        float endTime = startTime + mUtil.ms2s(Setting.Game.SkillEffect.SkillAnimation.TestTime);
        while (mResource.Time.time < endTime)
            yield return null;

        audio.Damage.Stop();
        audio.DamageBeat.Stop();
        audio.DamageCrytical.Stop();
        audio.SkillMoveCrytical.Stop();
        audio.Charged.Stop();
        audio.SkillMove.Stop();
        audio.Fantastic.Stop();
        audio.FantasticEffect.Stop();
        audio.Bonus.Stop();
        audio.Combo.Stop();
        audio.Start.Stop();
        audio.Cure.Stop();
        audio.Last.Stop();
        audio.End.Stop();
        audio.Tam.Stop();
        audio.Darkness.Stop();
        audio.Seal.Stop();
        audio.Paralysis.Stop();
        audio.Abs.Stop();
        audio.Ref.Stop();
        audio.Poison.Stop();
        audio.Dazzle.Stop();
        audio.Additional.Stop();

        yield return null;

        audio.Damage.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.DamageCrytical.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.SkillMoveCrytical.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.DamageBeat.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Charged.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.SkillMove.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Fantastic.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.FantasticEffect.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Bonus.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Combo.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Start.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Last.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.End.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Tam.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Seal.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Paralysis.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Poison.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Ref.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Abs.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Dazzle.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Darkness.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Additional.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
    }

    /// <summary>
    /// テスト処理
    /// </summary>
    public IEnumerator setTest(){
        mResource.Thread.gameTask = AudioTest();

        mResource.Thread.gameTask = spriteTest();
        mResource.Thread.gameTask = scoreEffect.TextTest();
        mResource.Thread.gameTask = statusEffect.TextTest();
        mResource.Thread.gameTask = skill.runSkill(0, target: mParams.Target.Test);
        mResource.Thread.gameTask = scoreEffect.hit(0, target: mParams.Target.Test);
        mResource.Thread.gameTask = scoreEffect.normal(0, target: mParams.Target.Test);
        mResource.Thread.gameTask = skillEffect.click(0, target: mParams.Target.Test);
        mResource.Thread.gameTask = skillEffect.cure(0, target: mParams.Target.Test);
        mResource.Thread.gameTask = skillEffect.miss(0, target: mParams.Target.Test);
        mResource.Thread.gameTask = skillEffect.buff(0, target: mParams.Target.Test);
        mResource.Thread.gameTask = skillEffect.debuff(0, target: mParams.Target.Test);
        mResource.Thread.gameTask = skillEffect.skillMiss(0, target: mParams.Target.Test);
        if (mResource.Game.mode == GameData.GameMode.VS)
        {
            mResource.Thread.gameTask = skillEffect.damage(0, target: mParams.Target.Test);
            mResource.Thread.gameTask = skillEffect.skillCure(0, target: mParams.Target.Test);
        }
        if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
        {
            for (int i = 0; i < mResource.Game.mes.Length; i++)
            {
                mResource.Thread.gameTask = scoreEffect.hit(0, i, mParams.Target.Test);
            }
        }
        yield return StartCoroutine(specialSkill.TextTest());
        yield return StartCoroutine(skillEffect.TextTest());
        yield return StartCoroutine(footer.TextTest());
        yield return StartCoroutine(specialWindow.TextTest());
        yield return StartCoroutine(scoreEffect.TextTest());
        for (int i = 0; i < specialAddWindow.Length; i++)
            yield return StartCoroutine(specialAddWindow[i].TextTest());
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            yield return StartCoroutine(enemyImage.TextTest());

        if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
        {
            for (int i = 0; i < mResource.Game.mes.Length; i++)
            {
                yield return StartCoroutine(myTeam[i].TextTest());
            }
        }
        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
        {
            for (int i = 0; i < mResource.Game.enemies.Length; i++)
            {
                yield return StartCoroutine(enemyTeam[i].TextTest());
            }
        }
    }

    /// <summary>
    /// ファンクションの設定
    /// </summary>
    public void setFunc(){
        for(int i = 0;i < mResource.Game.fullScore.edata.Count;i++){
            mResource.Game.fullScore.edata[i].func.setEvent = music.setEvent(i);
        }
        for (int i = 0; i < mResource.Game.fullScore.mdata.Count; i++)
        {
            mResource.Game.fullScore.mdata[i].func.me.harmonySkill = specialSkill.harmonySkill(i, target: mParams.Target.Me);
            mResource.Game.fullScore.mdata[i].func.me.harmonySkill.MoveNext();
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            {
                mResource.Game.fullScore.mdata[i].func.enemy.harmonySkill = specialSkill.harmonySkill(i, target: mParams.Target.Enemy);
                mResource.Game.fullScore.mdata[i].func.enemy.harmonySkill.MoveNext();
            }
        }
        for (int i = 0; i < mResource.Game.me.score.mdata.Count; i++){
			mResource.Game.me.score.mdata[i].func.me.touchObject = threeD.scoreBoard.touchScore(i);
			mResource.Game.me.score.mdata[i].func.me.setShow = groove.setShow(i);
			mResource.Game.me.score.mdata[i].func.me.holdObject = groove.holdObject(i);
			mResource.Game.me.score.mdata[i].func.me.destroyObject = groove.destroyObject(i);
            mResource.Game.me.score.mdata[i].func.me.setSkillStanby = groove.setSkillStanby(i);
            mResource.Game.me.score.mdata[i].func.me.unsetSkillStanby = groove.unsetSkillStanby(i);
			mResource.Game.me.score.mdata[i].func.me.touchObject.MoveNext();
			mResource.Game.me.score.mdata[i].func.me.setShow.MoveNext();
			mResource.Game.me.score.mdata[i].func.me.holdObject.MoveNext();
			mResource.Game.me.score.mdata[i].func.me.destroyObject.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.setSkillStanby.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.unsetSkillStanby.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.hit = scoreEffect.hit(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.normal = scoreEffect.normal(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.gageAnime = scoreEffect.gage(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.click = skillEffect.click(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.cure = skillEffect.cure(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.miss = skillEffect.miss(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.damage = skillEffect.damage(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.reflect = skillEffect.reflect(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.buff = skillEffect.buff(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.debuff = skillEffect.debuff(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.skillMiss = skillEffect.skillMiss(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.skillCure = skillEffect.skillCure(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.skillActiveCure = skillEffect.skillActiveCure(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.hit.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.normal.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.click.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.cure.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.miss.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.damage.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.reflect.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.buff.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.debuff.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.skillMiss.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.skillCure.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.skillActiveCure.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.skillCharge = skillEffect.SkillCharge(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.statusFree = skillEffect.statusFree(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.statusFree.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.skillCharge.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.statusEffect = statusEffect.updateProcessMe(i);
            mResource.Game.me.score.mdata[i].func.me.statusEffect.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.comboSkill = specialSkill.comboSkill(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.feverSkill = specialSkill.feverSkill(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.harmonySkill = specialSkill.harmonySkill(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.comboSkill.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.feverSkill.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.harmonySkill.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.scoreProcess = score.scoreProcess(i);
            mResource.Game.me.score.mdata[i].func.me.setPlayRecord = score.setPlayRecord(i);
            mResource.Game.me.score.mdata[i].func.me.changeWinner = score.changeWinner(i, target: mParams.Target.Me);
            mResource.Game.me.score.mdata[i].func.me.endLog = score.ScoreEndLog(i, target: mParams.Target.Me);
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            {
                mResource.Game.me.score.mdata[i].func.me.setScore = ai.setScore(i, target: mParams.Target.Me);
                mResource.Game.me.score.mdata[i].func.me.endScore = ai.EndScore(i);
            }
            mResource.Game.me.score.mdata[i].func.me.scoreProcess.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.setPlayRecord.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.changeWinner.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.endLog.MoveNext();
            if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            {
                mResource.Game.me.score.mdata[i].func.me.endScore.MoveNext();
                mResource.Game.me.score.mdata[i].func.me.setScore.MoveNext();
            }
            if(mResource.Game.network.isNetwork){
				mResource.Game.me.score.mdata[i].func.me.scoreSend = mResource.NetworkController.data.setScoreData(i, target : mParams.Target.Me);
				mResource.Game.me.score.mdata[i].func.me.scoreSend.MoveNext();
			}
			mResource.Game.me.score.mdata[i].func.me.runSkill = skill.runSkill(i, target: mParams.Target.Me);
			mResource.Game.me.score.mdata[i].func.me.endSkill = skill.endSkill(i, target: mParams.Target.Me);
			mResource.Game.me.score.mdata[i].func.me.addSkill = skill.addSkill(i, target: mParams.Target.Me);
			mResource.Game.me.score.mdata[i].func.me.runSkill.MoveNext();
			mResource.Game.me.score.mdata[i].func.me.endSkill.MoveNext();
			mResource.Game.me.score.mdata[i].func.me.addSkill.MoveNext();
            mResource.Game.me.score.mdata[i].func.me.footerUpdateGage = footer.updateGage(i);
            mResource.Game.me.score.mdata[i].func.me.footerUpdateGage.MoveNext();

            mResource.Game.me.score.mdata[i].func.me.startSealProcess = footer.startSealProcess(i);
            mResource.Game.me.score.mdata[i].func.me.startSealProcess.MoveNext();
        }
		if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust){
            for (int i = 0; i < mResource.Game.enemy.score.mdata.Count; i++)
            {
                mResource.Game.enemy.score.mdata[i].func.enemy.hit = scoreEffect.hit(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.normal = scoreEffect.normal(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.gageAnime = scoreEffect.gage(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.click = skillEffect.click(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.cure = skillEffect.cure(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.miss = skillEffect.miss(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.damage = skillEffect.damage(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.reflect = skillEffect.reflect(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.buff = skillEffect.buff(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.debuff = skillEffect.debuff(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.skillMiss = skillEffect.skillMiss(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.skillCure = skillEffect.skillCure(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.skillActiveCure = skillEffect.skillActiveCure(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.hit.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.normal.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.click.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.cure.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.miss.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.damage.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.reflect.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.buff.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.debuff.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.skillMiss.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.skillCure.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.skillActiveCure.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.statusFree = skillEffect.statusFree(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.skillCharge = skillEffect.SkillCharge(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.skillCharge.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.statusFree.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.statusEffect = statusEffect.updateProcessEnemy(i);
                mResource.Game.enemy.score.mdata[i].func.enemy.statusEffect.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.comboSkill = specialSkill.comboSkill(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.feverSkill = specialSkill.feverSkill(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.harmonySkill = specialSkill.harmonySkill(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.comboSkill.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.feverSkill.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.harmonySkill.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.setScore = ai.setScore(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.scoreProcess = ai.scoreProcess(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.setPlayRecord = score.setPlayRecord(i);
                mResource.Game.enemy.score.mdata[i].func.enemy.changeWinner = score.changeWinner(i, target: mParams.Target.Enemy);
                if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
                    mResource.Game.enemy.score.mdata[i].func.enemy.endScore = ai.EndScore(i);
                mResource.Game.enemy.score.mdata[i].func.enemy.endLog = score.ScoreEndLog(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.setScore.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.endLog.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.scoreProcess.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.setPlayRecord.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.changeWinner.MoveNext();
                if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
                    mResource.Game.enemy.score.mdata[i].func.enemy.endScore.MoveNext();

                mResource.Game.enemy.score.mdata[i].func.enemy.runSkill = skill.runSkill(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.endSkill = skill.endSkill(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.addSkill = skill.addSkill(i, target: mParams.Target.Enemy);
                mResource.Game.enemy.score.mdata[i].func.enemy.runSkill.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.endSkill.MoveNext();
                mResource.Game.enemy.score.mdata[i].func.enemy.addSkill.MoveNext();

                mResource.Game.enemy.score.mdata[i].func.enemy.startSealProcess = enemyImage.startSealProcess(i);
                mResource.Game.enemy.score.mdata[i].func.enemy.startSealProcess.MoveNext();
                if (mResource.Game.network.isNetwork)
                {
                    mResource.Game.enemy.score.mdata[i].func.enemy.scoreSend = mResource.NetworkController.data.setScoreData(i, target: mParams.Target.Enemy);
                    mResource.Game.enemy.score.mdata[i].func.enemy.scoreSend.MoveNext();
                }
			}
        }
		if(mResource.Game.mes != null && mResource.Game.mes.Length > 0){
            for (int i = 0; i < mResource.Game.mes.Length; i++)
            {
                for (int j = 0; j < mResource.Game.mes[i].score.mdata.Count; j++)
                {
                    mResource.Game.mes[i].score.mdata[j].func.me.hit = scoreEffect.hit(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.normal = scoreEffect.normal(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.gageAnime = scoreEffect.gage(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.click = skillEffect.click(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.cure = skillEffect.cure(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.miss = skillEffect.miss(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.damage = skillEffect.damage(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.reflect = skillEffect.reflect(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.buff = skillEffect.buff(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.debuff = skillEffect.debuff(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.skillMiss = skillEffect.skillMiss(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.skillCure = skillEffect.skillCure(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.skillActiveCure = skillEffect.skillActiveCure(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.hit.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.normal.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.click.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.cure.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.miss.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.damage.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.reflect.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.buff.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.debuff.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.skillMiss.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.skillCure.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.skillActiveCure.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.statusFree = skillEffect.statusFree(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.statusFree.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.statusEffect = statusEffect.updateProcessMe(j, i);
                    mResource.Game.mes[i].score.mdata[j].func.me.statusEffect.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.comboSkill = specialSkill.comboSkill(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.feverSkill = specialSkill.feverSkill(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.comboSkill.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.feverSkill.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.setScore = ai.setScore(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.scoreProcess = ai.scoreProcess(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.setPlayRecord = score.setPlayRecord(j, i);
                    mResource.Game.mes[i].score.mdata[j].func.me.changeWinner = score.changeWinner(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.endLog = score.ScoreEndLog(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.setScore.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.endLog.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.scoreProcess.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.setPlayRecord.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.changeWinner.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.runSkill = skill.runSkill(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.endSkill = skill.endSkill(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.addSkill = skill.addSkill(j, i, mParams.Target.Me);
                    mResource.Game.mes[i].score.mdata[j].func.me.runSkill.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.endSkill.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.addSkill.MoveNext();
                    mResource.Game.mes[i].score.mdata[j].func.me.teamAppear = myTeam[i].Play(j, i);
                    if (mResource.Game.network.isNetwork)
                    {
                        mResource.Game.mes[i].score.mdata[j].func.me.scoreSend = mResource.NetworkController.data.setScoreData(j, i, mParams.Target.Me);
                        mResource.Game.mes[i].score.mdata[j].func.me.scoreSend.MoveNext();
                    }
                    mResource.Game.mes[i].score.mdata[j].func.me.startSealProcess = myTeam[i].startSealProcess(j, i);
                    mResource.Game.mes[i].score.mdata[j].func.me.startSealProcess.MoveNext();
                }
			}
        }
		if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0){
            for (int i = 0; i < mResource.Game.enemies.Length; i++)
            {
                for (int j = 0; j < mResource.Game.enemies[i].score.mdata.Count; j++)
                {
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.hit = scoreEffect.hit(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.normal = scoreEffect.normal(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.gageAnime = scoreEffect.gage(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.click = skillEffect.click(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.cure = skillEffect.cure(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.miss = skillEffect.miss(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.damage = skillEffect.damage(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.reflect = skillEffect.reflect(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.buff = skillEffect.buff(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.debuff = skillEffect.debuff(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillMiss = skillEffect.skillMiss(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillCure = skillEffect.skillCure(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillActiveCure = skillEffect.skillActiveCure(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.hit.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.normal.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.click.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.cure.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.miss.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.damage.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.reflect.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.buff.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.debuff.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillMiss.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillCure.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillActiveCure.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.statusFree = skillEffect.statusFree(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.statusFree.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.statusEffect = statusEffect.updateProcessEnemy(j, i);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.statusEffect.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.comboSkill = specialSkill.comboSkill(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.feverSkill = specialSkill.feverSkill(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.comboSkill.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.feverSkill.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.setScore = ai.setScore(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.scoreProcess = ai.scoreProcess(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.setPlayRecord = score.setPlayRecord(j, i);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.changeWinner = score.changeWinner(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.endLog = score.ScoreEndLog(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.setScore.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.endLog.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.scoreProcess.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.setPlayRecord.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.changeWinner.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.runSkill = skill.runSkill(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.endSkill = skill.endSkill(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.addSkill = skill.addSkill(j, i, mParams.Target.Enemy);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.runSkill.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.endSkill.MoveNext();
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.addSkill.MoveNext();
                    if (mResource.Game.network.isNetwork)
                    {
                        mResource.Game.enemies[i].score.mdata[j].func.enemy.scoreSend = mResource.NetworkController.data.setScoreData(j, i, mParams.Target.Enemy);
                        mResource.Game.enemies[i].score.mdata[j].func.enemy.scoreSend.MoveNext();
                    }
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.startSealProcess = enemyTeam[i].startSealProcess(j, i);
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.startSealProcess.MoveNext();
                }
			}
        }
	}
	/// <summary>
	/// ゲーム削除時の派生元ファンクション解除
	/// </summary>
	public void unsetFunc(){
		if(Started)
			return;

        if (mResource.Game.me == null)
            return;
        if (mResource.Game.me.score.mdata == null)
            return;

        for (int i = 0; i < mResource.Game.me.score.mdata.Count; i++)
		{
			mResource.Game.me.score.mdata[i].func.me.touchObject = null;
			mResource.Game.me.score.mdata[i].func.me.setShow = null;
			mResource.Game.me.score.mdata[i].func.me.holdObject = null;
			mResource.Game.me.score.mdata[i].func.me.destroyObject = null;
            mResource.Game.me.score.mdata[i].func.me.setSkillStanby = null;
            mResource.Game.me.score.mdata[i].func.me.unsetSkillStanby = null;
            mResource.Game.me.score.mdata[i].func.me.hit = null;
            mResource.Game.me.score.mdata[i].func.me.normal = null;
            mResource.Game.me.score.mdata[i].func.me.click = null;
            mResource.Game.me.score.mdata[i].func.me.cure = null;
            mResource.Game.me.score.mdata[i].func.me.miss = null;
            mResource.Game.me.score.mdata[i].func.me.damage = null;
            mResource.Game.me.score.mdata[i].func.me.buff = null;
            mResource.Game.me.score.mdata[i].func.me.debuff = null;
            mResource.Game.me.score.mdata[i].func.me.skillMiss = null;
            mResource.Game.me.score.mdata[i].func.me.skillCure = null;
            mResource.Game.me.score.mdata[i].func.me.skillActiveCure = null;
            mResource.Game.me.score.mdata[i].func.me.statusEffect = null;
            mResource.Game.me.score.mdata[i].func.me.comboSkill = null;
            mResource.Game.me.score.mdata[i].func.me.feverSkill = null;
            mResource.Game.me.score.mdata[i].func.me.scoreProcess = null;
            mResource.Game.me.score.mdata[i].func.me.setPlayRecord = null;
            mResource.Game.me.score.mdata[i].func.me.changeWinner = null;
            mResource.Game.me.score.mdata[i].func.me.runSkill = null;
            mResource.Game.me.score.mdata[i].func.me.endSkill = null;
            mResource.Game.me.score.mdata[i].func.me.footerUpdateGage = null;
            mResource.Game.me.score.mdata[i].func.me.scoreSend = null;
        }
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
        {
            if (mResource.Game.enemy != null && mResource.Game.enemy.score.mdata != null)
            {
                for (int i = 0; i < mResource.Game.enemy.score.mdata.Count; i++)
                {
                    mResource.Game.enemy.score.mdata[i].func.enemy.hit = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.normal = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.click = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.cure = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.miss = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.damage = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.buff = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.debuff = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.skillMiss = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.skillCure = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.skillActiveCure = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.statusEffect = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.comboSkill = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.feverSkill = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.setScore = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.scoreProcess = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.setPlayRecord = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.changeWinner = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.runSkill = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.endSkill = null;
                    mResource.Game.enemy.score.mdata[i].func.enemy.scoreSend = null;
                }
            }
        }
        if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
        {
            for (int i = 0; i < mResource.Game.mes.Length; i++)
            {
                if (mResource.Game.mes[i] == null)
                    continue;
                if (mResource.Game.mes[i].score.mdata == null)
                    continue;

                for (int j = 0; j < mResource.Game.mes[i].score.mdata.Count; j++)
                {
                    mResource.Game.mes[i].score.mdata[j].func.me.hit = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.normal = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.click = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.cure = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.miss = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.damage = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.buff = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.debuff = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.skillMiss = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.skillCure = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.skillActiveCure = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.statusEffect = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.comboSkill = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.feverSkill = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.setScore = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.scoreProcess = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.setPlayRecord = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.changeWinner = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.runSkill = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.endSkill = null;
                    mResource.Game.mes[i].score.mdata[j].func.me.scoreSend = null;
                }
            }
        }
        if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
        {
            for (int i = 0; i < mResource.Game.enemies.Length; i++)
            {
                if (mResource.Game.enemies[i] == null)
                    continue;
                if (mResource.Game.enemies[i].score.mdata == null)
                    continue;

                for (int j = 0; j < mResource.Game.enemies[i].score.mdata.Count; j++)
                {
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.hit = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.normal = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.click = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.cure = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.miss = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.damage = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.buff = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.debuff = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillMiss = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillCure = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.skillActiveCure = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.statusEffect = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.comboSkill = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.feverSkill = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.setScore = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.scoreProcess = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.setPlayRecord = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.changeWinner = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.runSkill = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.endSkill = null;
                    mResource.Game.enemies[i].score.mdata[j].func.enemy.scoreSend = null;
                }
            }
        }
    }
	
	public IEnumerator spriteTest(){
		yield return null;
	}
	
	#endregion
	
	#region 動作時処理
	public void DisableController(){
		groove.gameObject.SetActive(false);
        infoWindow.gameObject.SetActive(false);
        if (infoWindowEnemy != null)
            infoWindowEnemy.gameObject.SetActive(false);
		result.gameObject.SetActive(false);
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
			ai.gameObject.SetActive(false);
		myImage.gameObject.SetActive(false);
		skill.gameObject.SetActive(false);
		unityUtil = FindObjectOfType(typeof(UnityUtil)) as UnityUtil;
		if(unityUtil != null)
			unityUtil.enabled = false;
	}

	public void EnableController(){
		if(unityUtil != null)
			unityUtil.enabled = true;
	}

	public void setVolume(){
        audio.Damage.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.DamageBeat.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Charged.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.SkillMove.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Fantastic.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.FantasticEffect.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Bonus.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Seal.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Paralysis.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Combo.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
		audio.Start.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Cure.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
		audio.Last.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
		audio.End.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
		audio.Tam.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Poison.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Abs.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Ref.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Dazzle.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
        audio.Darkness.volume = mResource.Mode.setting.SEVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);
    }
	/// <summary>
	/// 戻る場所ができるかどうか
	/// </summary>
	/// <returns><c>true</c>, if past was havened, <c>false</c> otherwise.</returns>
	public bool havePast(){
		return mResource.Mode.pastMode.Count > 0;
	}
	#endregion
	
	#region 音声処理
	public override string sClick(){ return "Click01"; }
	/// <summary>
	/// 撃破SEの取得
	/// </summary>
	public string sDamage(){ return "Damage02"; }
	/// <summary>
	/// クリティカルSEの取得
	/// </summary>
	public string sDamageCrytical(){ return "Damage05"; }
	/// <summary>
	/// ビートSEの取得
	/// </summary>
	public string sDamageBeat(){ return "Damage01"; }
	/// <summary>
	/// チャージ中SEの取得
	/// </summary>
	public string sCharge(){ return "Charge"; }
	/// <summary>
	/// チャージ完了SEの取得
	/// </summary>
	public string sCharged(){ return "Charged"; }
	/// <summary>
	/// 必殺技SEの取得
	/// </summary>
	public string sSkillMove(){ return "SkillMove02"; }
	/// <summary>
	/// 必殺技クリティカルSEの取得
	/// </summary>
	public string sSkillMoveCrytical(){ return "SkillMove01"; }
	/// <summary>
	/// ファンタスティックSEの取得
	/// </summary>
	public string sFantastic(){ return "Fantastic"; }
	/// <summary>
	/// ファンタスティックエフェクトSEの取得
	/// </summary>
	public string sFantasticEffect(){ return "FantasticEffect"; }
	/// <summary>
	/// ボーナスSEの取得
	/// </summary>
	public string sBonus(){ return "Bonus"; }
	/// <summary>
	/// コンボSEの取得
	/// </summary>
	public string sCombo(){ return "Combo"; }
	/// <summary>
	/// 開始SEの取得
	/// </summary>
	public string sStart(){ return "Start"; }
    /// <summary>
	/// 回復SEの取得
	/// </summary>
	public string sCure() { return "Cure"; }
	/// <summary>
	/// LASTSEの取得
	/// </summary>
	public string sLast(){ return "Last"; }
	/// <summary>
	/// 終了SEの取得
	/// </summary>
	public string sEnd(){ return "Close"; }
	/// <summary>
	/// タムSEの取得
	/// </summary>
	public string sTam(){ return "Tam"; }
	/// <summary>
	/// 封印SEの取得
	/// </summary>
	public string sSeal(){ return "Boo"; }
	/// <summary>
	/// 麻痺SEの取得
	/// </summary>
	public string sParalysis(){ return "Paralysis"; }
	/// <summary>
	/// 毒SEの取得
	/// </summary>
	public string sPoison(){ return "Poison"; }
	/// <summary>
	/// 無効SEの取得
	/// </summary>
	public string sAbs(){ return "Abs"; }
	public string sRef(){ return "Ref"; }
	public string sDazzle(){ return "Dazzle"; }
	public string sDarkness() { return "Dazzle"; }
    public string sAdditional() { return "Shield"; }
    #endregion

    /// <summary>
    /// Update is called once per frame.
    /// キー押下時の動作を記述
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.JoystickButton7))
            keyDownBack();
        if (!Started)
            return;
        if (mResource.Game.isAutomatic == GameData.AutomaticMode.Online){
			if (!mResource.NetworkController.InRoom) {
                if (mResource.Status.chk(Setting.Flag.State.GamePause))
                    return;
                setPause();
                WindowController.Init("NetworkDisconnect", new ErrorWindow(this.gameObject, "appExitConfimation", Localization.Get("ERROR"), Localization.Get("network related exception"), new mButton("yes", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
                return;
            }
		}
        else if (mResource.Game.isAutomatic == GameData.AutomaticMode.Offline && mResource.LocalNetworkController != null)
            mResource.LocalNetworkController.Update();
        
        if (mResource.PushManager != null)
            mResource.PushManager.Get();
		threeD.scoreBoard.boardTransform.localPosition = -ScoreBoardSpeed * mResource.Time.tick + ScoreBoardOffset;
	}
    /// <summary>
    /// テキストキャッシュを作成(単位)
    /// </summary>
    /// <param name="text">テキスト</param>
    /// <param name="size">サイズ</param>
    /// <param name="border">ボーダー</param>
    public void setTextCache(string text, int size, Vector2 border)
    {
        if (textCacheArray == null)
            return;
        if (textCacheArray.ContainsKey(size))
            textCacheArray[size].text = mUtil.removeDupulicateText(textCacheArray[size].text + text);
        else{
            text = mUtil.removeDupulicateText(text);
            textCacheArray.Add(size, mLayout.setLabel(Setting.GameCommon.TextCache.clone.set(transform.transform).set(text)));
            textCacheArray[size].fontSize = size;
        }
    }

    /// <summary>
    /// テキストキャッシュを作成(数値)
    /// </summary>
    /// <param name="text">テキスト</param>
    /// <param name="size">サイズ</param>
    /// <param name="border">ボーダー</param>
    public void setTextCacheNum(string text, int size, Vector2 border)
    {
        if (textCacheArrayNum == null)
            return;
        if (textCacheArrayNum.ContainsKey(size))
            textCacheArrayNum[size].text = mUtil.removeDupulicateText(textCacheArrayNum[size].text + text);
        else
        {
            text = mUtil.removeDupulicateText(text);
            textCacheArrayNum.Add(size, mLayout.setLabel(Setting.GameCommon.TextCacheNum.clone.set(transform.transform).set(text)));
            textCacheArrayNum[size].fontSize = size;
        }
    }

    /// <summary>
    /// ゲーム進行プロセス
    /// </summary>
    /// <returns></returns>
    public IEnumerator chkGameProcess()
    {
        if (!Started)
            yield break;

        while (!Destroid && Started){
            yield return null;
            yield return null;
            yield return null;
            
            if (header.networkIcon != null && header.networkIcon.cachedGameObject != null && mResource.Game.network.isNetwork == false && header.networkIcon.spriteName == Setting.Game.MusicInfomation.Network.Connect)
                header.networkIcon.spriteName = Setting.Game.MusicInfomation.Network.Icon.name;

            yield return null;
            yield return null;
            yield return null;
            
            if (mResource.Instance.scene.debug == SceneController.GameDebug.CLEAR){
                if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
                    mResource.Game.enemy.setLife(0);
                mResource.Game.battle.exp = 1;
                mResource.Game.battle.money = 1;
                mResource.Thread.coroutine = result.WinProcess();
            }
            else if (mResource.Instance.scene.debug == SceneController.GameDebug.NOTCLEAR){
                mResource.Game.me.setLife(0);
                mResource.Thread.coroutine = result.LoseProcess();
            }
            else if (mResource.Instance.scene.debug == SceneController.GameDebug.DRAW){
                mResource.Thread.coroutine = result.DrawProcess();
            }
            else if (mResource.Instance.scene.debug == SceneController.GameDebug.ALLLOST){
				mResource.Game.me.setLife(0);
				if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
					mResource.Game.enemy.setLife(0);
				mResource.Thread.coroutine = result.LoseProcess();
			}
            
            yield return null;
			yield return null;
			yield return null;
            yield return null;
            yield return null;
            
            if (!music.isPlaying() && mResource.Game.isFinished == false){
                mResource.Game.isFinished = true;
                mResource.Game.time = music.audioLength + mResource.Time.Tick2Time(Setting.Game.TickDelay);
                endWaitTime = mResource.Time.time;

                if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial)
                    mResource.Instance.turoailWindow.Close();
            }
            if (!music.isPlaying() && mResource.Game.isFinished == true){
                if (specialWindow.isFinished || endWaitTime + Setting.GameCommon.EndWaitTime < mResource.Time.time){
                    if (mResource.Game.me.score.lastTimer <= 0)
                        mResource.Game.me.score.lastTimer = mResource.Time.time + Setting.Game.LastWaitTime;
                    if (mResource.Game.me.score.isLast()){
                        Started = false;
                        if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                            mResource.Thread.coroutine = result.TutorialProcess();
                        else if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
                        {
                            if (mResource.Game.me.getLifeBar() > mResource.Game.enemy.getLifeBar())
                                mResource.Thread.coroutine = result.WinProcess();
                            else if (mResource.Game.me.getLifeBar() < mResource.Game.enemy.getLifeBar())
                                mResource.Thread.coroutine = result.LoseProcess();
                            else
                                mResource.Thread.coroutine = result.DrawProcess();
                        }
                        else
                        {
                            if (mResource.Game.me.getLifeBar() >= Setting.Game.FreePlayClear)
                                mResource.Thread.coroutine = result.WinProcess();
                            else
                                mResource.Thread.coroutine = result.LoseProcess();
                        }
                    }
                }
            }
			yield return null;
        }
        yield return -1;
    }

    /// <summary>
    /// バック動作処理
    /// </summary>
    public void keyDownBack()
    {
        if(isCantInterrupt)
			return;
        if (mResource.Game.state != GameData.GameState.PLAYING || !music.isPlaying())
        {
            if (!mResource.Loading.isShow)
                return;
            if (mResource.Game.state == GameData.GameState.RECORD)
            {
                Debug.Log("ResultError");
                if (mResource.Game.battle.result == GameData.GameResult.LOSE)
                    mResource.Thread.main = result.LoseError(Localization.Get("InterruptProcess"));
                else
                    mResource.Thread.main = result.DrawError(Localization.Get("InterruptProcess"));
            }
            else if (loader != null)
            {
                Debug.Log("LoadingError");
                loader.isBackOpen = true;
                mResource.Thread.main = loader.Error(Localization.Get("InterruptProcess"));
            }
        }
        else if(mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial){
			if(mResource.Status.chk(Setting.Flag.State.GamePause))
				return;
			if(!Started)
				return;
            if (!mResource.Status.chk(Setting.Flag.Control.EnableGame))
                return;
            if (mResource.Instance.turoailWindow.isPlaying && mResource.Instance.turoailWindow.col.enabled)
                return;
            setPause();
            StartCoroutine(setPauseProcess());
        }
        else{
			if(mResource.Status.chk(Setting.Flag.State.GamePause))
				return;
			if(!Started)
				return;
            if (!mResource.Status.chk(Setting.Flag.Control.EnableGame) || mResource.Status.chk(Setting.Flag.View.Window))
                return;
            setPause();
            StartCoroutine(setPauseProcess());
        }
    }

    /// <summary>
    /// キーが押されてもよいかどうか
    /// </summary>
    /// <returns></returns>
    public bool isEnableKeyDownBack()
    {
        if (isCantInterrupt)
            return false;
        if (mResource.Game.state != GameData.GameState.PLAYING || !music.isPlaying())
        {
            if (!mResource.Loading.isShow)
                return false;
            if (mResource.Game.state == GameData.GameState.RECORD)
                return true;
            else if (loader != null)
                return true;
        }
        else if (mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial)
        {
            if (mResource.Status.chk(Setting.Flag.State.GamePause))
                return false;
            if (!Started)
                return false;
            if (!mResource.Status.chk(Setting.Flag.Control.EnableGame))
                return false;
            if (mResource.Instance.turoailWindow.isPlaying && mResource.Instance.turoailWindow.col.enabled)
                return false;
            return true;
        }
        else
        {
            if (mResource.Status.chk(Setting.Flag.State.GamePause))
                return false;
            if (!Started)
                return false;
            if (!mResource.Status.chk(Setting.Flag.Control.EnableGame) || mResource.Status.chk(Setting.Flag.View.Window))
                return false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// ポーズを抜けて終了
    /// </summary>
    /// <param name="mode">モード</param>
    public override void appExit(string mode){
        if (!mResource.Status.chk(Setting.Flag.State.GamePause))
            return;
        if (mode == "Exit"){
            if (mResource.Game.isAutomatic != GameData.AutomaticMode.None || mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust) {
                if (mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                    saveState(true);
                stop();
                mResource.Game.state = GameData.GameState.FINISH;
                mResource.Instance.turoailWindow.Close();
                StartCoroutine(fadeOut(true, false, false));
            }
            else if(mResource.Game.mode == GameData.GameMode.VS)
                WindowController.Show(pauseConfimation, pauseConfimation.e<ErrorWindow>());
            else if(mResource.Game.mode == GameData.GameMode.Practice)
                WindowController.Show(pauseConfimation, pauseConfimation.e<ErrorWindow>());
        }
        else if (mode == "Adjust")
        {
            WindowController.Show(adjustWindow, adjustWindow.window);
        }
        else{
            unsetPause();
        }
    }

    public void setSkip(string mode)
    {
        if (!Started)
            return;
        if (mResource.Game.mode != GameData.GameMode.Tutorial && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            return;
        saveState(true);
        mResource.Game.state = GameData.GameState.FINISH;
        stop();
        StartCoroutine(fadeOut(true, false, false));
    }

    /// <summary>
    /// 確認
    /// </summary>
    /// <param name="mode">モード</param>
    public void appExitConfimation(string mode)
    {
        if (mode == "yes")
        {
            if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
            {
                WindowController.Init("GameTowerPauseConfimation", new ErrorWindow(this.gameObject, "appTowerExitConfimation", Localization.Get("DoYouLose?"), Localization.Get("TowerLoseExplain"), new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))), WindowController.WindowOption.Show);
            }
            else
            {
                saveState(true);
                stop();
                mResource.Game.state = GameData.GameState.FINISH;
                StartCoroutine(fadeOut(true, false, false));
            }
        }
        else
        {
            WindowController.Show(pause, pause.window);
        }
    }
    /// <summary>
    /// 確認
    /// </summary>
    /// <param name="mode">モード</param>
    public void appTowerExitConfimation(string mode)
    {
        if (mode == "yes")
        {
            mResource.Tower.isRetire = true;
            mResource.Tower.saveData();
            saveState(true);
            mResource.Game.state = GameData.GameState.FINISH;
            stop();
            StartCoroutine(fadeOut(true, false, false));
        }
        else
        {
            WindowController.Show(pause, pause.window);
        }
    }

    public void setAdjust(string mode)
    {
        if (mResource.Game.mode == GameData.GameMode.Adjust)
        {
            if (mode == "no")
            {
                unsetPause();
                saveState(true);
                stop();
                mResource.Game.state = GameData.GameState.FINISH;
                StartCoroutine(fadeOut(true, false, false));
            }
            else
            {
                unsetPause();
            }
        }
        else
        {
            WindowController.Show(pause, pause.window);
        }
    }

    /// <summary>
    /// ポーズウィンドウの作成
    /// </summary>
    public void setPauseWindow()
    {
        if (mResource.Status.chk(Setting.Flag.State.GamePause))
            return;
        if (!mResource.Status.chk(Setting.Flag.Control.EnableGame))
            return;
        setPause();
        StartCoroutine(setPauseProcess());
    }

    /// <summary>
    /// ポーズウィンドウの作成の処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator setPauseProcess()
    {
        yield return null;
        
        WindowController.Show(pause, pause.window);
    }

    /// <summary>
    /// ポーズ開始
    /// </summary>
    /// <param name="networkRemove">ネットワークを切断するかどうか</param>
    public void setPause(bool networkRemove = true){
        if (!Started)
            return;
        if (!mResource.Audio.audioSource.isPlaying)
            return;
        if (mResource.Game.network.isNetwork && networkRemove)
            mResource.NetworkController.Disconnect(networkRemove: true);
        mResource.Status.set(Setting.Flag.State.GamePause);
        mFreeMemory.GCNormalMode();
        mResource.Status.unset(Setting.Flag.Control.EnableGame);
        mResource.Instance.uiCamera.allowMultiTouch = false;
        music.isAudioStarted = false;
        mResource.Time.pause();
        mResource.Audio.audioSource.Pause();
        setCameraUp();
    }

    /// <summary>
    /// ポーズ終了
    /// </summary>
    public void unsetPause(){
        mResource.Status.unset(Setting.Flag.State.GamePause);
        mResource.Instance.uiCamera.allowMultiTouch = true;
        mFreeMemory.GCGameMode();
        music.isAudioStarted = true;
        mResource.Status.set(Setting.Flag.Control.EnableGame);
        mResource.Time.unpause();
        mResource.Audio.audioSource.Play();
        setCameraMain();
		if(mResource.MainKeyManager != null)
			mResource.MainKeyManager.off();
	}

    /// <summary>
    /// フェードアウト
    /// </summary>
    /// <param name="returnTop">トップに戻る</param>
    /// <param name="exit">終了</param>
    /// <param name="wait">待つ</param>
    /// <returns></returns>
    public IEnumerator fadeOut(bool returnTop, bool exit, bool wait)
    {
        if (mResource.Game.mode != GameData.GameMode.Tutorial && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && wait)
        {
            while (mResource.Status.chk(Setting.Flag.State.GamePause))
                yield return Setting.Main.AnimationWait;
        }
        yield return Setting.Game.Start.FinishWaitTime;
        if(LobiRecBridge.IsCapturing())
            LobiRecBridge.StopCapturing();
        if (mResource.Game.network.isNetwork)
            mResource.NetworkController.Disconnect(networkRemove: true);

        mResource.Instance.fadeOut.Play(mResource.Audio.audioSource.gameObject,
            mResource.Audio.audioSource.transform,
            Setting.Game.Start.FinishTime,
            mResource.Instance.fadeOut.clone.set(mResource.Audio.audioSource, mResource.Mode.setting.PlayVolume.TransVolumeInt(mResource.Mode.setting.SoundMute), 0));
        mResource.Instance.fadeIn.Play(
                mResource.Instance.fadeFront.cachedGameObject,
                mResource.Instance.fadeFront.cachedTransform,
                Setting.Game.Start.FinishTime,
                mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255));
        while(mResource.Instance.fadeIn.chk()){
            mResource.Instance.fadeOut.c();
            mResource.Instance.fadeIn.c();
            yield return null;
        }
        yield return Setting.Game.Start.FinishWaitTime;
        if (exit)
            this.exit("reload");
        else
            finish(returnTop);
    }
    
    /// <summary>
    /// フェードアウト
    /// </summary>
    /// <param name="returnTop">トップに戻る</param>
    /// <param name="exit">終了</param>
    /// <returns></returns>
    public IEnumerator fadeOut(bool returnTop, bool exit){
        yield return StartCoroutine(fadeOut(returnTop, exit, true));
    }

    /// <summary>
    /// フェードアウト
    /// </summary>
    /// <param name="returnTop">トップに戻る</param>
    /// <returns></returns>
    public IEnumerator fadeOut(bool returnTop){
        yield return StartCoroutine(fadeOut(returnTop, false, true));
    }

    /// <summary>
    /// リロードプロセスを開始
    /// </summary>
    /// <param name="mode">モード</param>
    public override void exit(string mode){
        StartCoroutine(reloadProcess(mode));
    }

    /// <summary>
    /// リロードプロセス
    /// </summary>
    /// <param name="mode">モード</param>
    private IEnumerator reloadProcess(string mode)
    {
        if (mResource.Instance.fadeFront.alpha < 1){
            mResource.Instance.fadeOut.Play(mResource.Audio.audioSource.gameObject,
                mResource.Audio.audioSource.transform,
                Setting.Game.Start.FinishTime,
                mResource.Instance.fadeOut.clone.set(mResource.Audio.audioSource, mResource.Mode.setting.PlayVolume.TransVolumeInt(mResource.Mode.setting.SoundMute), 0));
            mResource.Instance.fadeIn.Play(
                    mResource.Instance.fadeFront.cachedGameObject,
                    mResource.Instance.fadeFront.cachedTransform,
                    Setting.Game.Start.FinishTime,
                    mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255));
            while (mResource.Instance.fadeIn.chk()){
                mResource.Instance.fadeOut.c();
                mResource.Instance.fadeIn.c();
                yield return null;
            }
        }
        if (mode == "return"){
			if(mResource.Mode.thumbTexture != null){
                Destroy(mResource.Mode.thumbTexture.gameObject);
			}
            if (isReadyToStart()){
                StartCoroutine(fadeOut(true));
            }else{
                finish(true);
            }
        }
		else{
            mResource.Instance.Background.UVDestroy();
            if (mResource.Game.network.isNetwork)
                mResource.NetworkController.Disconnect(networkRemove: true);
            endAdjust();
            unsetFunc();
            mResource.Instance.uiCamera.allowMultiTouch = false;
			mResource.Audio.audioSource.Stop();
            mResource.Instance.rootPanel.alpha = 1f;
            mResource.Audio.audioSource.volume = mResource.Mode.setting.PlayVolume.TransVolumeFloat(mResource.Mode.setting.SoundMute);

            if (mResource.Game.isSet() && mResource.Asset.asset.ContainsKey(mResource.Game.music.ID))
            {
                mResource.Asset.asset[mResource.Game.music.ID].Unload(true);
                mResource.Asset.asset[mResource.Game.music.ID] = null;
                mResource.Asset.asset.Remove(mResource.Game.music.ID);
            }
            
            yield return StartCoroutine(mResource.Asset.clearSound(Setting.Game.DefineSoundResource));
            yield return StartCoroutine(mResource.Asset.clearSound(Setting.Game.DefineAssetSoundResource));
            if (skillEffect != null)
                yield return StartCoroutine(skillEffect.destroyProcess());
			yield return StartCoroutine(mResource.Instance.endObject(root: mResource.Instance.root));
            mResource.Instance.Background.reload();
            if (mResource.Instance.Background.gameFrontPanel != null)
                mResource.Instance.Background.gameFrontPanel.cachedGameObject.SetActive(false);

			StopAllCoroutines();
            if (threeD != null)
                Destroy(threeD.gameObject);

            mResource.Component.clear2DAtlas(Setting.Game.Define2DResource);
            mResource.Component.clearResource(Setting.Game.DefineResource, Setting.Game.DefineObject);
            mResource.Component.clearResource(Setting.Game.DefineAssetResource);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            mResource.Thread.clearTasks();
            if (mResource.Game.network.isNetwork)
                mResource.NetworkController.unsetWindow();
            Destroy(gameObject);
			EnableController();
			
			if(mResource.Mode.ErrorCount > 2 && !isRestart){
				mResource.Status.set(Setting.Flag.Process.GameExitProcess);
				mResource.Mode.ErrorCount = 0;
				mResource.Game.clearData();
				mResource.Game.Dispose();
                if (mResource.Mode.thumbTexture != null)
                {
                    Destroy(mResource.Mode.thumbTexture.gameObject);
                }
                if (!mResource.Audio.audioBGM.isPlaying)
                    mResource.Audio.audioBGM.Play();

                mResource.Instance.scene.mode(ModeData.Mode.Play);
			}
			else{
				mResource.Mode.ErrorCount++;
                mResource.Instance.scene.mode(ModeData.Mode.Game);
			}
		}
    }

    /// <summary>
    /// ゲーム終了
    /// </summary>
    /// <param name="returnTop">トップに戻る</param>
	public void finish(bool returnTop){
		StartCoroutine(finishProcess(returnTop));
	}

    /// <summary>
    /// ゲーム終了処理
    /// </summary>
    /// <param name="returnTop">トップに戻る</param>
    /// <returns></returns>
    private IEnumerator finishProcess(bool returnTop){
        mResource.Instance.Background.UVDestroy();
        if (mResource.CommandManager != null)
            mResource.CommandManager.gameController = null;
        if (mResource.Game.network.isNetwork)
            mResource.NetworkController.Disconnect(networkRemove: true);
        endAdjust();
        unsetFunc();
        if (mResource.Status.chk(Setting.Flag.State.GamePause))
        {
            mResource.Status.unset(Setting.Flag.State.GamePause);
            mResource.Time.unpause();
        }
        mResource.Time.stop();
        mResource.Audio.audioSource.Stop();
        
        if(mResource.Instance.scene.SavePlayLog)
            mResource.Thread.load = ai.FileWrite();
        if (autoController != null)
            Destroy(autoController.gameObject);
        mResource.Instance.uiCamera.allowMultiTouch = false;
        mResource.Audio.audioSource.volume = mResource.Mode.setting.PlayVolume.TransVolumeInt(mResource.Mode.setting.SoundMute);
        if (mResource.Asset.asset.ContainsKey(mResource.Game.music.ID))
        {
            mResource.Asset.asset[mResource.Game.music.ID].Unload(true);
            mResource.Asset.asset[mResource.Game.music.ID] = null;
            mResource.Asset.asset.Remove(mResource.Game.music.ID);
        }
        mResource.Asset.destroyWWWAudio(mResource.Game.music.ID);
        yield return StartCoroutine(mResource.Asset.clearSound(Setting.Game.DefineSoundResource));
        yield return StartCoroutine(mResource.Asset.clearSound(Setting.Game.DefineAssetSoundResource));
        if (skillEffect != null)
            yield return StartCoroutine(skillEffect.destroyProcess());
		yield return StartCoroutine(mResource.Instance.endObject(root: mResource.Instance.root));
        mResource.Instance.Background.reload();
        if (mResource.Instance.Background.gameFrontPanel != null)
            mResource.Instance.Background.gameFrontPanel.cachedGameObject.SetActive(false);
        if (!mResource.Audio.audioBGM.isPlaying)
            mResource.Audio.audioBGM.Play();

        if (threeD != null)
            Destroy(threeD.gameObject);
        mResource.Component.clear2DAtlas(Setting.Game.Define2DResource);
        mResource.Component.clearResource(Setting.Game.DefineResource, Setting.Game.DefineObject);
        mResource.Component.clearResource(Setting.Game.DefineAssetResource);

        List<string> denyList = new List<string>();
        foreach (CharaData cdata in mResource.User.charaData)
        {
            foreach (EquipmentData data in cdata.equipment)
            {
                if (!denyList.Contains(data.image))
                    denyList.Add(data.image);
            }
        }
        denyList.Add(mResource.Game.music.ID);
        foreach (string tmp in Setting.Play.ModeImage)
            denyList.Add(tmp);

        yield return StartCoroutine(mResource.Asset.clearImage(denyList));
        yield return StartCoroutine(mResource.Asset.clearAudio());
        yield return StartCoroutine(mResource.Asset.clearData());

        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        if (returnTop)
            mResource.Thread.clearTasks();
        if (mResource.Game.network.isNetwork)
            mResource.NetworkController.unsetWindow();
        Destroy(gameObject);
        EnableController();
        
		mResource.Game.Dispose();

        mResource.Status.set(Setting.Flag.Process.GameExitProcess);
        if(returnTop){
            if (mResource.Mode.pastMode.Count > 0)
            {
                mResource.Instance.scene.prevMode();
            }
            else
			{
				if((mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust) && mResource.User.tutorialMode == TutorialController.Mode.FreePlay)
                    mResource.Instance.scene.mode(ModeData.Mode.GameResult);
				else if (mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
                    mResource.Instance.scene.mode(ModeData.Mode.Play_Tower_EndMovie);
                else
					mResource.Instance.scene.mode(ModeData.Mode.Play);
            }
        } else if(mResource.Game.wapperMode == GameData.WrapperMode.BattleTower){
            mResource.Instance.scene.mode(ModeData.Mode.Play_Tower_EndMovie);
        } else {
            mResource.Instance.scene.mode(ModeData.Mode.GameResult);
        }
    }

    /// <summary>
    /// ストップ処理
    /// </summary>
	public void stop(){
        endAdjust();

        Started = false;
        retiredStop = true;
        mFreeMemory.GCNormalMode();
        footer.stop();
        music.stop();
        score.stop();
        groove.stop();
        if (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
            statusEffect.stop();

        specialSkill.stop();
        scoreEffect.stop();
        skillEffect.stop();
        mResource.Instance.Background.Stop();
        for (int i = 0; i < 3; i++)
            touch[i].gameObject.SetActive(false);

        pause.OnPlayExit();
        if (autoController != null)
            autoController.stop();
        if (mResource.Game.network.isNetwork)
            mResource.NetworkController.Disconnect(networkRemove: true);
        if (mResource.Game.wapperMode == GameData.WrapperMode.Collosseum && mResource.LocalNetworkController != null)
            mResource.LocalNetworkController.stop();
    }

    /// <summary>
    /// オブジェクトが削除されるときに呼ばれます。
    /// 主に、ポーズ中に終了を選択されたときなどの動作。
    /// </summary>
    void OnDestroy(){
        mResource.Mode.inGame = false;
        if (effect != null && effect.PageFade != null)
            effect.PageFade.Dispose();
        if (effect != null && effect.MyHPGage != null)
            effect.MyHPGage.Dispose();
        if (effect != null && effect.EnemyHPGage != null)
            effect.EnemyHPGage.Dispose();
        if (pause != null)
            pause.Destroy();
        if (pauseConfimation != null)
            pauseConfimation.Destroy();
        if (unitInfomation != null)
            unitInfomation.Destroy();
        if (adjustWindow != null)
            adjustWindow.Destroy();
    }
    


    public void UploadDidStartDelegate(string message){
        mResource.Game.isUpload = true;
    }

    public void setCameraUp() {
        threeD.stop();
        threeD.scoreBoard.stop();
        if(panelFade != null)
            panelFade.Play(400, panelFade.clone.set(panel, 255, 0));
        if (!mResource.Game.isRec || isRestart)
            return;
        if (mResource.Instance.iOSType == mResource.IOSType.iPad || SystemInfo.deviceType != DeviceType.Handheld)
        {
            LobiRecBridge.SetWipePositionX(75);
            LobiRecBridge.SetWipePositionY(15);
            LobiRecBridge.SetWipeSquareSize(128);
        }
        else
        {
            LobiRecBridge.SetWipePositionX(15);
            LobiRecBridge.SetWipePositionY(15);
            LobiRecBridge.SetWipeSquareSize(64);
        }
    }
    public void setCameraMain() {
        if (!mResource.Game.isRec || isRestart)
            return;
        if (mResource.Instance.iOSType == mResource.IOSType.iPad || SystemInfo.deviceType != DeviceType.Handheld)
        {
            LobiRecBridge.SetWipePositionX(75);
            if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                LobiRecBridge.SetWipePositionY(70);
            else
                LobiRecBridge.SetWipePositionY(70);
            LobiRecBridge.SetWipeSquareSize(128);
        }
        else
        {
            LobiRecBridge.SetWipePositionX(15);
            if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
                LobiRecBridge.SetWipePositionY(35);
            else
                LobiRecBridge.SetWipePositionY(35);
            LobiRecBridge.SetWipeSquareSize(64);
        }
    }
    public void ThumbnailReadyAtFilePathDelegate(string path) {
        recFilePath = path;
    }

    public void setSaveState(bool flag) {
        if (flag){
            isRestartSave = true;
            isSave = true;
            saveState(false);
        }
        else{
            isRestartSave = false;
            isSave = false;
        }
    }
    public void setItemGetLocalSave() {
        mResource.Game.state = GameData.GameState.GAMERESULT;
        saveState(true);
    }
    
	public void startAdjust() {
        if (mResource.Mode.setting.LowFrame)
            Application.targetFrameRate = Setting.Game.LowFrameFPS;
        else
            Application.targetFrameRate = Setting.Game.TargetFPS;

        if (mResource.Mode.setting.LowFrame)
        {
            QualitySettings.vSyncCount = 2;
			mResource.Instance.WaitFrameRate = Setting.Game.ProcessUpdateFramerate / 2f;
            Time.maximumDeltaTime = Setting.Game.MaxFPSVeryMild;
            Time.fixedDeltaTime = mResource.LowFrameUpdateStep;
        }
        else
        {
            mResource.Instance.WaitFrameRate = Setting.Game.ProcessUpdateFramerate;
            if (mLayout.isFastest == mLayout.Fastest.Fastest)
            {
                Debug.Log("Fastest");
                QualitySettings.vSyncCount = 1;
                Time.maximumDeltaTime = Setting.Game.MaxFPSVeryMild;
                Time.fixedDeltaTime = mResource.FastestFixedUpdateStep;
            }
            else if (mLayout.isFastest == mLayout.Fastest.Fast)
            {
                Debug.Log("Fast");
                QualitySettings.vSyncCount = 1;
                Time.maximumDeltaTime = Setting.Game.MaxFPSMild;
                Time.fixedDeltaTime = mResource.FastFixedUpdateStep;
            }
            else
            {
                Debug.Log("Normal");
                QualitySettings.vSyncCount = 1;
                Time.maximumDeltaTime = Setting.Game.MaxFPS;
                Time.fixedDeltaTime = mResource.FixedUpdateStep;
            }
        }
    }

    public void endAdjust() {
        QualitySettings.vSyncCount = 1;
        if (mResource.Mode.setting.LowFrame)
        {
            Application.targetFrameRate = Setting.Game.LowFrameFPS;
        }
        else
        {
            Application.targetFrameRate = Setting.Game.DefaultTargetFPS;
        }

        if (mLayout.isFastest == mLayout.Fastest.Fastest)
        {
            Time.fixedDeltaTime = mResource.FastestFixedUpdateStep;
        }
        else if (mLayout.isFastest == mLayout.Fastest.Fast)
        {
            Time.fixedDeltaTime = mResource.FastFixedUpdateStep;
        }
        else
            Time.fixedDeltaTime = mResource.FixedUpdateStep;
        Time.maximumDeltaTime = Setting.Game.DefaultMaxFPS;
    }

    private bool isError = false;
    public IEnumerator showError(string msg)
    {
        if (isError)
            yield break;
        Debug.Log(msg);
        isError = true;
        mResource.Loading.hidden(false);
        mResource.Status.unset(Setting.Flag.Process.LoadProcess);
        WindowController.Init("ErrorWindow", Error(this.gameObject, havePast()).set(msg), WindowController.WindowOption.Show);
        yield return null;
    }

    public void LobiCallBack(string message) {
        if (this.loader == null)
            return;
        this.loader.LobiUpdated = true;
    }
    
    /// <summary>
    /// ゲームの記録を残す
    /// </summary>
    /// <param name="id">楽曲のID</param>
    /// <param name="n">順番</param>
    /// <param name="score">スコア</param>
    /// <param name="fant">FANTASTIC数</param>
    /// <param name="sid">スキルのID</param>
    /// <param name="fid">フィーバースキルのID</param>
    /// <param name="att">キャラクターのアトリビュート</param>
    public void setGameScore(string id, int n, float score, int fant, string sid, string fid, mParams.Attribution att){
		if(mResource.Game.enemy == null || ai == null || ai.playDataEnemy == null)
			return;
		if(!string.IsNullOrEmpty(sid)){
            ai.playDataEnemy.setSkill(n, sid);
		}
		if(!string.IsNullOrEmpty(fid)){
            ai.playDataEnemy.setFever(n, fid);
		}
        ai.playDataEnemy.set(n, score, (GameData.FantasticEffect)fant);
    }

    /// <summary>
    /// アプリケーションのポーズ時呼び出し
    /// </summary>
    /// <param name="pause">ポーズに入ったかどうか</param>
    void OnApplicationPause(bool pause){
        if (Started && header.recLabel.cachedGameObject.activeSelf)
            header.recLabel.cachedGameObject.SetActive(false);
        if (pause)
        {
            if (mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                saveState(false);
        }
        else
        {
            if (Started)
                keyDownBack();
        }
        if (mResource.Game.network.isNetwork)
            mResource.NetworkController.Disconnect(networkRemove: true);
    }

    /// <summary>
    /// 終了時呼び出し
    /// </summary>
    void OnApplicationQuit()
    {
        if (mResource.Game.network.isNetwork)
            mResource.NetworkController.Disconnect(networkRemove: true);
        if (mResource.Game.isAutomatic == GameData.AutomaticMode.None)
            saveState(true);
    }

    /// <summary>
    /// アプリケーション破棄時の強制保存
    /// </summary>
    /// <param name="isSave">永久保存するかどうか</param>
    public void saveState(bool neverSave, bool isSave = false)
    {
        if ((isRestart && !isRestartSave) || isRestartSaved || !this.isSave)
            return;
        if(mResource.Time.seek > 0 && mResource.Game.state == GameData.GameState.PLAYING || mResource.Game.state == GameData.GameState.PLAYINGEND)
            mResource.Game.time = mResource.Time.seek + mResource.Time.Tick2Time(Setting.Game.TickDelay);
        if(mResource.Mode.isSet())
            mResource.Mode.savedata();
        if (mResource.Mode.isSet() && mResource.Game.isSet())
            mResource.Game.saveData();
        if(mResource.NetworkController != null && mResource.LocalNetworkController != null)
            mResource.LocalNetworkController.saveData();
        if (neverSave)
            isRestartSaved = true;
        if (isSave)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// アプリケーション破棄時の強制保存(イベントファンクション用)
    /// </summary>
    /// <param name="isSave">永久保存するかどうか</param>
    public void saveInit(bool neverSave, bool isSave = false)
    {
        if ((isRestart && !isRestartSave) || isRestartSaved || !this.isSave)
            return;
        mResource.Game.time = 0;
        if (mResource.Mode.isSet())
            mResource.Mode.savedata();
        if (mResource.Mode.isSet() && mResource.Game.isSet())
            mResource.Game.saveData();
        if (neverSave)
            isRestartSaved = true;
        if (isSave)
            PlayerPrefs.Save();
    }
    public Effect effect;
    public class Effect{
        public EffectController<Fade> PageFade = null;
        public EffectController<GageAnimationEffect> MyHPGage = null;
        public EffectController<GageAnimationEffect> EnemyHPGage = null;
        public EffectController<GageAnimationEffect>[] EqGage;
        public EffectController<GageAnimationEffect>[] EqGageEnemy;
        public EffectController<Shake> Shake = null;
        public Effect() { }
    }
    public Audio audio;
    public class Audio{
        public AudioStruct Damage;
        public AudioStruct DamageCrytical;
        public AudioStruct DamageBeat;
        public AudioStruct Charged;
        public AudioStruct SkillMove;
        public AudioStruct SkillMoveCrytical;
        public AudioStruct Fantastic;
        public AudioStruct FantasticEffect;
        public AudioStruct Bonus;
        public AudioStruct Combo;
        public AudioStruct Start;
        public AudioStruct Cure;
        public AudioStruct Last;
        public AudioStruct End;
        public AudioStruct Tam;
        public AudioStruct Seal;
        public AudioStruct Paralysis;
        public AudioStruct Poison;
        public AudioStruct Abs;
        public AudioStruct Ref;
        public AudioStruct Dazzle;
        public AudioStruct Darkness;
        public AudioStruct Additional;
        public Audio() { }
    }
    /// <summary>
    /// 楽曲再生構造体
    /// </summary>
    public class AudioStruct{
        public string source;
        public AudioSource engine;
        public AudioStruct(string value, GameObject obj){
            source = value;
            engine = mAudio.CreateAudioSource(obj, 0, source);
        }
        public float volume{
			get { return engine.volume; }
			set { engine.volume = value; }
		}
		public bool isPlaying{
			get { return engine.isPlaying; }
		}
        public void Play()
        {
            mTaskManager.avoidDupFlag++;
            engine.Play();
        }
        public void Stop()
        {
            mTaskManager.avoidDupFlag++;
            engine.Stop();
        }
    }

    public void setCommand(mCommandManager.Command command)
    {
    }
}
