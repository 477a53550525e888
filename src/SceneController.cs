/*
 * Runs the app's startup sequence and then switches between its screen modes. Awake detects the
 * device class, sets quality and initializes the shared resources. Start may first run a SmartPath
 * license check, then reads the base data list and downloads base assets. It then loads the asset,
 * alternative-image and audio bundles in parallel, parses every CSV table into the Setting stores
 * and opens the first mode. The stages coordinate through shared flags (isError, isLoading,
 * isDownload, smartPathFlag): window callbacks and license callbacks set or clear them, and the
 * coroutines poll them each frame. Error windows send their retry button to recoveryErrorBaseData,
 * which runs Start again from the top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CSV;

/**
 * アプリ全体を管理
 */
public class SceneController : MainController {

    /// <summary>
    /// Chooses the Test download paths in loadBaseData and setTextDataProcess, and the test public
    /// key for the license check in Start.
    /// </summary>
    public bool TestMode = false;
    [HideInInspector]
    public bool DemoMode = false;
    [HideInInspector]
    public bool EnglishTest = false;
    [HideInInspector]
    public bool isUseCommand = false;
    [HideInInspector]
    public bool isCommandRecv = false;
    [HideInInspector]
    public bool isCommandDebug = false;
    public bool isAutoPlay = false;
    [HideInInspector]
    public bool isSmartPath = false;
    /// <summary>
    /// Awake sets SmartTVBox automatically from the device model. The chosen value is passed to
    /// mLayout.SetUpQuaritySetting together with isLandscape.
    /// </summary>
    public enum LandscapeMode {
        None = 0,
        SmartTVBox,
        OVR,
        Demo,
        DemoView
    };
    public LandscapeMode Landscape = LandscapeMode.None;
    /// <summary>
    /// Start creates a KeyboardManager only when this is true. Awake sets it for SmartTVBox
    /// devices.
    /// </summary>
    [HideInInspector]
    public bool isUseKeyboard = false;
    [HideInInspector]
    public bool isLandscape = false;
    [HideInInspector]
    public bool isVR = false;
    /// <summary>
    /// Shared failure flag. Loaders, SmartPath error callbacks and showError set it, and Start's
    /// wait loops poll it. showErrorBaseData and showErrorSPData clear it when they open their
    /// window, and Start clears it at the beginning, so a retry starts without a leftover error.
    /// </summary>
    [HideInInspector]
    public bool isError = false;
    /// <summary>
    /// Stays true while a download window is open. The setDonwload* window callbacks clear it,
    /// which releases the wait loop in loadBaseData.
    /// </summary>
    [HideInInspector]
    public bool isDownload = false;
    [HideInInspector]
    public bool isPushSetting = false;
    [HideInInspector]
    private bool isInfomation = false;
    /// <summary>
    /// True while the CSV tables are being parsed. setTextDataProcess clears it only after it
    /// reaches its end without an error, and Start waits on it before opening the first mode.
    /// </summary>
    [HideInInspector]
    public bool isLoading = false;
    public bool SavePlayLog = false;

    public int AppVersion = 4;
    public string AppVersionID = "1.3.3";
    public string AppPackageName = "jp.co.cyrerex.beatandmagicians";
    [HideInInspector]
    public bool PushDeveloper = true;

    [HideInInspector]
    public int PlayerNumber = 1;
    [HideInInspector]
    public ModeData.Mode topMode = ModeData.Mode.Play;

    public bool isSkillFullMode = false;
    [HideInInspector]
    public bool EnableScoutType;

    [HideInInspector]
    public GameObject OVRObject;
    [HideInInspector]
    public GameObject KinectManager;
    public bool clearPrayerPref = false;

    [HideInInspector]
    public bool isSmartPathTest = false;

    /// <summary>
    /// Created in Start only when isSmartPath is set and isSmartPathTest is not. Its four callbacks
    /// are bound to the SmartPath region methods at the end of the class.
    /// </summary>
    AlmlController AlmlController;

    /// <summary>
    /// True while a license check is pending. Each of the four SmartPath callbacks clears it, which
    /// ends the wait loop in Start.
    /// </summary>
    bool smartPathFlag = false;
    /// <summary>
    /// Filled by the SmartPath error callbacks. showErrorSPData shows it in place of the localized
    /// default text when it is not empty.
    /// </summary>
    string errorMessage;
    /// <summary>
    /// The splash texture shown while assets and tables load. Start destroys it before creating a
    /// new one, so a retry does not stack splashes.
    /// </summary>
    UITexture splashTex;

    public enum GameDebug {
        NONE,
        CLEAR,
        NOTCLEAR,
        DRAW,
        ALLLOST
    }
    public GameDebug debug = GameDebug.NONE;

    [HideInInspector]
    public ModeData.Mode topLoadMode;
    [HideInInspector]
    public GameData.GameLevel gameLevel;

    public bool disableNetwork;
    public bool unreachableNetwork;
    public bool loadAlways;
    public bool loadAlwaysSound;


    /**
     * 最初に読み込まれるクラス
     * 各種コンポーネント初期化
     */
    void Awake() {
        // Reset on every launch, whatever value the inspector holds.
        isSkillFullMode = false;
        // Substring match: the device counts as a SmartTVBox if any list entry appears anywhere in
        // SystemInfo.deviceModel. For example, an entry "AB" matches the model "XAB-1".
        foreach(string s in mResource.SmartTVBoxList) {
            if(SystemInfo.deviceModel.IndexOf(s) >= 0) {
                Landscape = LandscapeMode.SmartTVBox;
            }
        }
        // SmartTVBox devices are forced into landscape with keyboard navigation. Start reads
        // isUseKeyboard to decide whether to create the keyboard manager.
        if(Landscape == LandscapeMode.SmartTVBox) {
            isLandscape = true;
            isUseKeyboard = true;
        }

        // Runs before mResource.Initialize, so the quality setup sees the landscape decision made
        // just above.
        mLayout.SetUpQuaritySetting(Landscape, isLandscape);

        // GameObjects named "Camera" and "Panel" must exist in the scene. GameObject.Find returns
        // null otherwise, and reading .transform on null throws.
        mResource.Initialize(this, GameObject.Find("Camera").transform, GameObject.Find("Panel").transform);


        // -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on while the app runs.
        Screen.sleepTimeout = -1;

        // Setting.Main must be initialized before the next calls read Setting.Main.DefineResource.
        Setting.Main.Init();

        mResource.Mode.loaddata();

        mResource.Component.loadResource(Setting.Main.DefineResource);
        mUtil.SetLocationDefault();
        // The location iterator is stored in mResource.Thread.main with argument -1.
        // iosRegisterPushConfimation later replaces it with argument 1.
        mResource.Thread.main = mResource.Instance.LocationStart(-1);
    }

    /**
     * 各種データダウンロード
     */
    IEnumerator Start() {

        // The callbacks are wired before LicenseCheck runs, so any result reaches this object and
        // clears smartPathFlag.
        if(isSmartPath && !isSmartPathTest) {
            AlmlController = new AlmlController();
            AlmlController.OnBindError = OnBindError;
            AlmlController.OnAuthSuccess = OnAuthSuccess;
            AlmlController.OnAuthError = OnAuthError;
            AlmlController.OnClearCacheSuccess = OnClearCacheSuccess;
            smartPathFlag = true;
        }

        // Reset here because recoveryErrorBaseData reruns Start after a failure, and the loops
        // below must not stop at once on a stale error.
        mResource.Instance.scene.isError = false;
        mResource.Instance.scene.isLoading = true;

        if(mResource.Instance.scene.isUseKeyboard) mResource.MainKeyManager = KeyboardManager.Initialize(Setting.Flag.Control.Enable, KeyboardManager.Group.Menu, KeyboardManager.Mode.Landscape, mResource.Instance.root);
        if(mResource.Instance.scene.isUseCommand) mResource.CommandManager = mCommandManager.Initialize();

        // The camera clears to solid black during loading. It is switched back to Skybox once the
        // tables are parsed.
        mResource.Instance.setFadeEffect();
        mResource.Instance.uiCamera.cachedCamera.backgroundColor = Setting.ColorSet.Mono.black;
        mResource.Instance.uiCamera.cachedCamera.clearFlags = CameraClearFlags.Color;

        yield return null;

        // TestMode chooses which public key the license check uses.
        if(isSmartPath && !isSmartPathTest) {
            smartPathFlag = true;
            if(TestMode) {
                AlmlController.LicenseCheck(false, Setting.www.SmartpathPublicKey);
            } else {
                AlmlController.LicenseCheck(false, Setting.www.SmartpathPublicMainKey);
            }

            // Polls each frame until a SmartPath callback clears smartPathFlag. The error path
            // opens an exit-only window and ends Start, so a failed license check leaves no retry.
            while(smartPathFlag) {
                if(isError) {
                    showErrorSPData();
                    yield break;
                }
                yield return null;
            }
            // Checked again after the loop because a callback can set isError and clear the flag
            // before the loop's next iteration sees it.
            if(isError) {
                showErrorSPData();
                yield break;
            }
        }

        yield return null;

        mLayout.SetUpVSyncSetting();

        // Runs the whole base-data step inline, including any download window, before going on.
        yield return StartCoroutine(loadBaseData());

        // On failure an error window with a retry button is shown. The retry calls Start again
        // from the top.
        if(isError) {
            showErrorBaseData();
            yield break;
        }

        // Removes a splash left from an earlier run of Start before creating a new one.
        if(splashTex != null && splashTex.gameObject != null) Destroy(splashTex.gameObject);
        splashTex = mLayout.setTexture(Setting.Main.SplashScreenDesign.clone.set(mResource.Instance.rootPanel.transform).set(Resources.Load(Setting.Main.SplashScreenTex) as Texture));


        yield return null;

        // All three flags are set before the loaders start. Otherwise the wait loop below could
        // see false and pass straight through before any loader has begun.
        mAsset.loadAssetAltImageFlag = mAsset.loadAssetAudioFlag = mComponent.loadAssetFlag = true;
        // The showErrorStart iterator is created here and handed to the loader unstarted. This
        // method does not run it itself.
        StartCoroutine(mComponent.loadAsset(Setting.Main.DefineAssetResource, showErrorStart(Localization.Get("network related exception"))));
        StartCoroutine(mAsset.loadAssetAltImage(Setting.Main.AlternativeImagePath, showErrorStart(Localization.Get("network related exception"))));
        StartCoroutine(mAsset.loadAssetAudio(Setting.Main.DefineAssetSoundResource, showErrorStart(Localization.Get("network related exception"))));

        // Waits until all three loaders report they are finished. If a loader raises its error
        // flag, the flag is reset and Start ends without opening a window of its own.
        while(mComponent.loadAssetFlag || mAsset.loadAssetAudioFlag || mAsset.loadAssetAltImageFlag) {
            if(mAsset.loadAssetError) {
                mAsset.loadAssetError = false;
                yield break;
            }
            if(mComponent.loadAssetError) {
                mComponent.loadAssetError = false;
                yield break;
            }
            yield return null;
        }
        // Checked again after the loop in case an error flag was raised in the same frame that the
        // last busy flag dropped.
        if(mAsset.loadAssetError) {
            mAsset.loadAssetError = false;
            yield break;
        }
        if(mComponent.loadAssetError) {
            mComponent.loadAssetError = false;
            yield break;
        }


        // The parsing iterator is stored in mResource.Thread.main. Start then waits on isLoading,
        // which setTextDataProcess clears only after every table is added.
        mResource.Thread.main = mResource.Instance.scene.setTextDataProcess();
        while(mResource.Instance.scene.isLoading) {
            if(mResource.Instance.scene.isError) {
                showErrorBaseData(Localization.Get("CantGetData"));
                yield break;
            }
            yield return null;
        }
        if(mResource.Instance.scene.isError) {
            showErrorBaseData(Localization.Get("CantGetData"));
            yield break;
        }

        // Loading is done, so the camera goes back to Skybox and the fade and tutorial windows are
        // set up.
        mResource.Instance.uiCamera.cachedCamera.clearFlags = CameraClearFlags.Skybox;
        mResource.Instance.setFadeTexture();
        mResource.Instance.setTutorialWindow();

        // A saved mode, stored under the SHA-256 of "Mode", resumes through loadState. Otherwise
        // startup begins at topMode, and a topMode of None becomes TutorialMain.
        if(PlayerPrefs.HasKey(mUtil.sha256("Mode"))) loadState();
        else mResource.Thread.main = modeInit(topMode == ModeData.Mode.None ? ModeData.Mode.TutorialMain : topMode);

        Destroy(splashTex.gameObject);

        mResource.Instance.setPushSetting();
    }

    /// <summary>
    /// Shows a waiting window while the base data list downloads. It parses that list into
    /// remoteBaseList, then asks mResource.CreateBaseDownloadList what is missing. If anything is,
    /// it opens a DownloadWindow and waits for isDownload to drop before saving the list. Failures
    /// set isError and isLoading false for Start to handle.
    /// </summary>
    public IEnumerator loadBaseData() {
        WindowController waitWindow = WindowController.Init("WaitTIme", new WaitingWindow(gameObject, "close", Localization.Get("BaseDataChecking"), Localization.Get("BaseDataCheckingExplain"), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show, WindowController.WindowOption.NoneBlackOUT);
        string AssetPath = mResource.Instance.scene.TestMode ? FixedSetting.DLData.Test.BaseDataPath : FixedSetting.DLData.Main.BaseDataPath;
        LoadText m = gameObject.AddComponent<LoadText>().init(AssetPath, LoadText.getURL(LoadText.Type.Asset) + AssetPath, Setting.Flag.Process.LoadProcess + AssetPath, null, true);
        // Waits until the text is in mResource.Asset.query and Progress.chk no longer reports the
        // path. A loader error or an outside isError closes the waiting window and ends this
        // coroutine.
        while(!mResource.Asset.query.ContainsKey(AssetPath) || mResource.Progress.chk(AssetPath)) {
            yield return null;
            if(m.isError || isError) {
                waitWindow.OnPlayExit();
                isLoading = false;
                isError = true;
                yield break;
            }
        }

        // Rebuilt on every run, so a retry does not keep entries from an earlier attempt.
        mResource.DL.remoteBaseList = new Dictionary<string, long>();
        // An empty download leaves remoteBaseList empty and only logs, so CreateBaseDownloadList
        // works from an empty remote list.
        if(mResource.Asset.query[AssetPath].Length > 0) {
            try {
                // Each row is a CSV line with a path in column 0 and a size in column 1. Rows
                // whose path does not contain AssetBundleFolder are skipped. The id is the second
                // '/'-separated segment, so "A/B/C" gives id "B".
                string[] adData = CSV.Parser.ParseText(mResource.Asset.query[AssetPath]);
                foreach(string tmp in adData) {
                    if(string.IsNullOrEmpty(tmp)) continue;
                    string[] data = CSV.Parser.SplitCsvLine(tmp);
                    string key = data[0];
                    if(key.IndexOf(Setting.www.AssetBundleFolder) < 0) continue;
                    string id = key.Split("/"[0])[1];

                    // Duplicate ids keep the first size seen. long.Parse throws on a non-numeric
                    // size, and that exception ends parsing.
                    if(!mResource.DL.remoteBaseList.ContainsKey(id)) mResource.DL.remoteBaseList.Add(id, long.Parse(data[1]));

                }
            } catch(System.Exception e) {
                // Any exception stops the loop at that row. Entries already added stay in
                // remoteBaseList, and the method carries on to build the download list.
                Debug.Log(e.Message);
            }
        } else {
            Debug.Log("Error");
        }


        waitWindow.OnPlayExit();

        mResource.CreateBaseDownloadList();
        // DL.Count is filled by CreateBaseDownloadList. Zero means nothing to fetch, so no window
        // is shown and nothing is saved.
        if(mResource.DL.Count > 0) {
            mResource.Instance.scene.isDownload = true;
            // The window reports its result to setDonwloadBaseFinish, whose success and cancel
            // paths clear isDownload.
            WindowController.Init("DownloadManager", new DownloadWindow(gameObject, "setDonwloadBaseFinish", "success", DownloadWindow.Mode.Base, Localization.Get("DownloadBaseAsset"), new mButton("close", Localization.Get("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
            while(mResource.Instance.scene.isDownload) {
                yield return null;
            }

            // Saves the download list as comma-joined "id:size" pairs under a hashed key. For
            // example, {a:10, b:20} becomes "a:10,b:20". Empty keys are dropped.
            List<string> list = new List<string>();
            foreach(KeyValuePair<string, long> tmp in mResource.DL.downloadBaseList) {
                if(string.IsNullOrEmpty(tmp.Key)) continue;
                list.Add(tmp.Key + ":" + tmp.Value);
            }
            PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.BaseDownloadList), string.Join(",", list.ToArray()));
            PlayerPrefs.Save();
        }
    }

    /**
     * 最初のモードで初期化
     */
    public IEnumerator modeInit(ModeData.Mode mode) {
        // Always starts through TitleController.init, even for a restored non-title mode, which is
        // passed along as the argument.
        StartCoroutine(mResource.Component.instance<TitleController>().init(mode));
        yield return null;
    }

    /// <summary>
    /// The Title branch passes topMode, not the mode argument. Game passes the mode. Every other
    /// mode goes to PageController. Each branch first resets the parent transform to the root.
    /// </summary>
    private IEnumerator modeUpdate(ModeData.Mode mode) {
        switch(mode) {
            case ModeData.Mode.Title:
                mResource.Instance.parent = mResource.Instance.root;
                StartCoroutine(mResource.Component.instance<TitleController>().init(topMode));
                break;
            case ModeData.Mode.Game:
                mResource.Instance.parent = mResource.Instance.root;
                StartCoroutine(mResource.Component.instance<GameController>().init(mode));
                break;
            default:
                mResource.Instance.parent = mResource.Instance.root;
                StartCoroutine(mResource.Component.instance<PageController>().init(mode));
                break;
        }
        yield break;
    }

    public void mode(ModeData.Mode mode) {
        StartCoroutine(modeUpdate(mode));
    }

    /// <summary>
    /// Both history stacks must be non-empty, which is the same test prevMode uses before popping.
    /// </summary>
    public bool isPrevMode() {
        if(mResource.Mode.pastMode.Count < 1 || mResource.Mode.pastData.Count < 1) return false;
        return true;
    }

    public void prevMode() {
        // With no history, it falls back to topMode. Otherwise it pops both stacks together so the
        // mode and its data stay paired.
        if(mResource.Mode.pastMode.Count < 1 || mResource.Mode.pastData.Count < 1) { mode(topMode); return; }
        mResource.Mode.mode = mResource.Mode.pastMode.Pop();
        mResource.Mode.data = mResource.Mode.pastData.Pop();
        mode(mResource.Mode.mode);
    }

    /// <summary>
    /// Marks the launch as a restart in global status before resuming. The saved int is cast
    /// straight back to ModeData.Mode.
    /// </summary>
    void loadState() {
        mResource.Status.set(Setting.Flag.State.Restart, mStatus.Type.Global);
        mResource.Thread.main = modeInit((ModeData.Mode)PlayerPrefs.GetInt(mUtil.sha256("Mode")));
    }

    /// <summary>
    /// Loads the data asset bundle, reads all its TextAssets asynchronously and adds each table to
    /// its Setting store in a fixed order. It yields one frame between most tables. A table that
    /// throws is reloaded from the Resources copy at the same path. If the bundle entry is null,
    /// every table comes from Resources instead.
    /// </summary>
    public IEnumerator setTextDataProcess() {
        isError = false;
        isLoading = true;
        mResource.Progress.set(Setting.Flag.Process.CSVLoadProcess, 0f);
        string basePath = mResource.Instance.scene.TestMode ? FixedSetting.DLData.Test.DataAssetPath : FixedSetting.DLData.Main.DataAssetPath;
        // The last arguments are passed through to LoadAsset. Completion is detected by the wait
        // loop below, not by a callback.
        LoadAsset m = gameObject.AddComponent<LoadAsset>().init(basePath, LoadAsset.Type.Data, basePath, Setting.Flag.Process.LoadProcess + basePath, null, false, 1, true);

        // Same wait pattern as loadBaseData: the bundle must be in mResource.Asset.asset and no
        // longer reported by Progress.chk. Errors clear isLoading and set isError for Start's
        // loop.
        while(!mResource.Asset.asset.ContainsKey(basePath) || mResource.Progress.chk(basePath)) {
            yield return null;
            if(m.isError || isError) {
                Debug.Log("filenotfound");
                isLoading = false;
                isError = true;
                yield break;
            }
        }

        string path = null;
        string presentData = null;
        string codeData = null;

        // A present but null bundle entry takes the Resources branch below instead of failing.
        if(mResource.Asset.asset[basePath] != null) {
            // The CSV progress entry mirrors the request's progress, from 0 to 1, each frame until
            // it is done.
            AssetBundleRequest request = mResource.Asset.asset[basePath].LoadAllAssetsAsync<TextAsset>();
            while(request.isDone == false) {
                mResource.Progress.set(Setting.Flag.Process.CSVLoadProcess, request.progress);
                yield return null;
            }

            // Bundle asset names lack the "Data/" prefix, so a path "Data/X" matches an asset
            // named X. If no asset matches, the store gets nothing, because the Resources fallback
            // runs only inside the catch.
            path = FixedSetting.CSVData.EquipmentDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                // If adding the bundle text throws, the Resources copy is added instead. The
                // fallback call itself is not wrapped, so an exception there ends the coroutine.
                try {
                    Setting.Equipment.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Equipment.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.EquipmentDataPath)).text);
                }
            }

            yield return null;

            path = FixedSetting.CSVData.AbilityDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Ability.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Ability.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.AbilityDataPath)).text);
                }
            }

            yield return null;

            path = FixedSetting.CSVData.SkillDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Skill.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Skill.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.SkillDataPath)).text);
                }
            }

            yield return null;
            

            path = FixedSetting.CSVData.SkillConditionPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.SkillCondition.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.SkillCondition.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.SkillConditionPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.FusionDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Fusion.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Fusion.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.FusionDataPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.TunerDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Tuner.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Tuner.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.TunerDataPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.ItemDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Item.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Item.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.ItemDataPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.MapDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    // The second argument is false for the base tables of Map, DummyUser,
                    // BattleTower, Artist and Music. The event tables for Map, DummyUser and
                    // BattleTower pass true.
                    Setting.Map.Add(((TextAsset)request.allAssets[i]).text, false);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Map.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MapDataPath)).text, false);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.HelpDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Help.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Help.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.HelpDataPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.DummyUserDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.DummyUser.Add(((TextAsset)request.allAssets[i]).text, false);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.DummyUser.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.DummyUserDataPath)).text, false);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.BattleTowerDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.BattleTower.Add(((TextAsset)request.allAssets[i]).text, false);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.BattleTower.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.BattleTowerDataPath)).text, false);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.AdDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Advertise.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Advertise.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.AdDataPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.TutorialDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.TutorialData.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.TutorialData.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.TutorialDataPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.AdEventPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    // The event ad table is added to the same Advertise store that already holds
                    // the base ad table.
                    Setting.Advertise.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Advertise.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.AdEventPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.MapEventDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    // Advertise.Scout is called right after the event map table is added, in both
                    // the bundle and the fallback paths. Chara, Tower and ColQuest below follow
                    // the same pattern after their tables.
                    Setting.Map.Add(((TextAsset)request.allAssets[i]).text, true);
                    Setting.Advertise.Scout();
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Map.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MapEventDataPath)).text, true);
                    Setting.Advertise.Scout();
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.EventUserDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.DummyUser.Add(((TextAsset)request.allAssets[i]).text, true);
                    Setting.Advertise.Chara();
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.DummyUser.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.EventUserDataPath)).text, true);
                    Setting.Advertise.Chara();
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.ArtistDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Artist.Add(((TextAsset)request.allAssets[i]).text, false);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Artist.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.ArtistDataPath)).text, false);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.MusicDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Music.Add(((TextAsset)request.allAssets[i]).text, false);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Music.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MusicDataPath)).text, false);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.EventTowerDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.BattleTower.Add(((TextAsset)request.allAssets[i]).text, true);
                    Setting.Advertise.Tower();
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.BattleTower.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.EventTowerDataPath)).text, true);
                    Setting.Advertise.Tower();
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.FamousDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.FamousPlayer.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.FamousPlayer.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.FamousDataPath)).text);
                }
            }

            yield return null;


            path = FixedSetting.CSVData.MediaDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.Media.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.Media.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MediaDataPath)).text);
                }
            }

            // No frame is yielded between the Media and MediaEvent tables.
            path = FixedSetting.CSVData.MediaEventPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.MediaEvent.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.MediaEvent.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MediaEventPath)).text);
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.ColQuestPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.ColQuest.Add(((TextAsset)request.allAssets[i]).text);
                    Setting.Advertise.ColQuest();
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.ColQuest.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.ColQuestPath)).text);
                    Setting.Advertise.ColQuest();
                }
            }

            yield return null;
            
            // The present and code-list texts are collected first and combined in one Present.Add
            // call. If either asset is missing from the bundle, its variable stays null.
            path = FixedSetting.CSVData.PresentDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    presentData = ((TextAsset)request.allAssets[i]).text;
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    presentData = ((TextAsset)Resources.Load(FixedSetting.CSVData.PresentDataPath)).text;
                }
            }

            yield return null;
            
            path = FixedSetting.CSVData.CodeListPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    codeData = ((TextAsset)request.allAssets[i]).text;
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    codeData = ((TextAsset)Resources.Load(FixedSetting.CSVData.CodeListPath)).text;
                }
            }

            yield return null;

            // If the combined add throws, for example on a missing text, both texts are reloaded
            // from Resources and added together.
            try {
                Setting.Present.Add(presentData, codeData, false);
            } catch(System.Exception e) {
                Debug.Log(e.Message);
                Setting.Present.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.PresentDataPath)).text, ((TextAsset)Resources.Load(FixedSetting.CSVData.CodeListPath)).text, false);
            }

            yield return null;
            
            path = FixedSetting.CSVData.NGWordDataPath;

            for(int i = 0; i < request.allAssets.Length; i++) {
                if(((Object)request.allAssets[i]).name != path.Replace("Data/", string.Empty)) continue;
                try {
                    Setting.NGWord.Add(((TextAsset)request.allAssets[i]).text);
                } catch(System.Exception e) {
                    Debug.Log(e.Message);
                    Setting.NGWord.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.NGWordDataPath)).text);
                }
            }

            yield return null;
        } else {
            // Same order and same Add flags as the bundle branch, but with no exception handling.
            Setting.Equipment.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.EquipmentDataPath)).text);
            
            yield return null;

            Setting.Ability.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.AbilityDataPath)).text);
            
            yield return null;

            Setting.Skill.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.SkillDataPath)).text);
            
            yield return null;
            
            Setting.SkillCondition.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.SkillConditionPath)).text);
            
            yield return null;
            
            Setting.Fusion.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.FusionDataPath)).text);
            
            yield return null;
            
            Setting.Tuner.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.TunerDataPath)).text);
            
            yield return null;
            
            Setting.Item.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.ItemDataPath)).text);
            
            yield return null;
            
            Setting.Map.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MapDataPath)).text, false);
            
            yield return null;
            
            Setting.Help.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.HelpDataPath)).text);
            
            yield return null;
            
            Setting.DummyUser.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.DummyUserDataPath)).text, false);
            
            yield return null;
            
            Setting.BattleTower.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.BattleTowerDataPath)).text, false);
            
            yield return null;

            Setting.Advertise.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.AdDataPath)).text);
            
            yield return null;

            Setting.TutorialData.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.TutorialDataPath)).text);
            
            yield return null;
            
            Setting.Advertise.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.AdEventPath)).text);
            
            yield return null;
            
            Setting.Map.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MapEventDataPath)).text, true);
            Setting.Advertise.Scout();

            yield return null;
            
            Setting.DummyUser.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.EventUserDataPath)).text, true);
            Setting.Advertise.Chara();

            yield return null;
            
            Setting.Artist.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.ArtistDataPath)).text, false);
            
            yield return null;
            
            Setting.Music.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MusicDataPath)).text, false);
            
            yield return null;
            
            Setting.BattleTower.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.EventTowerDataPath)).text, true);
            Setting.Advertise.Tower();

            yield return null;
            
            Setting.FamousPlayer.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.FamousDataPath)).text);

            yield return null;

            Setting.Media.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MediaDataPath)).text);

            yield return null;

            Setting.MediaEvent.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.MediaEventPath)).text);

            yield return null;
            
            Setting.ColQuest.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.ColQuestPath)).text);
            Setting.Advertise.ColQuest();
            
            yield return null;

            presentData = ((TextAsset)Resources.Load(FixedSetting.CSVData.PresentDataPath)).text;
            
            yield return null;
            
            codeData = ((TextAsset)Resources.Load(FixedSetting.CSVData.CodeListPath)).text;

            Setting.Present.Add(presentData, codeData, false);

            yield return null;
            
            Setting.NGWord.Add(((TextAsset)Resources.Load(FixedSetting.CSVData.NGWordDataPath)).text);
        }

        // If isError was raised during parsing, isLoading stays true and the progress entry stays
        // set. Start's wait loop then leaves through its isError check.
        mResource.Progress.set(Setting.Flag.Process.CSVLoadProcess, 1f);
        if(isError) yield break;

        isLoading = false;
        mResource.Progress.unset(Setting.Flag.Process.CSVLoadProcess);
        // ToShortDateString formats using the current culture, so the stored string's layout
        // depends on device settings.
        mResource.Instance.CSVLoadDate = System.DateTime.UtcNow.ToShortDateString();
    }

    /**
     * ダウンロードしますか
     */
    public void setDonwloadConfimation(string mode) {
        // "yes" opens a cache-mode download window that reports to setDonwloadFinish. Any other
        // value marks everything as downloaded and shows a skip notice whose close releases
        // isDownload.
        if(mode == "yes") {
            WindowController.Init("DownloadManager", new DownloadWindow(gameObject, "setDonwloadFinish", "success", DownloadWindow.Mode.Cache, Localization.Get("DownloadAsset"), new mButton("close", Localization.Get("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
        } else {
            mResource.DownloadedAllList();
            WindowController.Init("DownloadManager", new ErrorWindow(gameObject, "setDonwloadFinishConfimation", Localization.Get("DownloadAssetSkip"), Localization.Get("DownloadAssetSkipExplain"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
        }
    }


    /// <summary>
    /// Success shows a notice. "errorfs" and "error" save the remaining downloadList under a hashed
    /// key and offer a retry. Any other value ends the wait at once.
    /// </summary>
    public void setDonwloadFinish(string mode) {
        if(mode == "success") {
            WindowController.Init("DownloadManager", new ErrorWindow(gameObject, "setDonwloadFinishConfimation", Localization.Get("DownloadAssetSuccess"), Localization.Get("DownloadAssetSuccessExplain"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
        } else if(mode == "errorfs") {
            // The unfinished list is saved before the retry prompt, so it is kept even if the user
            // declines.
            PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList), string.Join(",", mResource.DL.downloadList.ToArray()));
            PlayerPrefs.Save();

            WindowController.Init("DownloadManager", new ErrorWindow(gameObject, "setDonwloadFinishError", Localization.Get("DownloadAssetErrorFS"), Localization.Get("DownloadAssetErrorExplainFS"), new mButton("yes", Localization.Get("RETRY"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);

        } else if(mode == "error") {
            PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList), string.Join(",", mResource.DL.downloadList.ToArray()));
            PlayerPrefs.Save();
            WindowController.Init("DownloadManager", new ErrorWindow(gameObject, "setDonwloadFinishError", Localization.Get("DownloadAssetError"), Localization.Get("DownloadAssetErrorExplain"), new mButton("yes", Localization.Get("RETRY"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
        } else {
            isDownload = false;
        }
    }
    /// <summary>
    /// "yes" rebuilds the download list and reopens the download window. Anything else gives up and
    /// releases isDownload.
    /// </summary>
    public void setDonwloadFinishError(string mode) {
        if(mode == "yes") {
            mResource.CreateDownloadList();
            setDonwloadConfimation("yes");
        } else {
            isDownload = false;
        }
    }

    /// <summary>
    /// Base downloads offer only a retry button on error, so the loop in loadBaseData keeps waiting
    /// until a download succeeds or another mode value clears isDownload.
    /// </summary>
    public void setDonwloadBaseFinish(string mode) {
        if(mode == "success") {
            isDownload = false;
        } else if(mode == "errorfs") {
            WindowController.Init("DownloadManager", new ErrorWindow(gameObject, "setDonwloadBaseFinishError", Localization.Get("DownloadAssetErrorFS"), Localization.Get("DownloadAssetErrorExplainFS"), new mButton("yes", Localization.Get("RETRY"), "SubmitIcon")), WindowController.WindowOption.Show);
        } else if(mode == "error") {
            WindowController.Init("DownloadManager", new ErrorWindow(gameObject, "setDonwloadBaseFinishError", Localization.Get("DownloadAssetError"), Localization.Get("DownloadAssetErrorExplain"), new mButton("yes", Localization.Get("RETRY"), "SubmitIcon")), WindowController.WindowOption.Show);
        } else {
            isDownload = false;
        }
    }
    /// <summary>
    /// The mode value is ignored. The base download list is rebuilt and the download window
    /// reopened.
    /// </summary>
    public void setDonwloadBaseFinishError(string mode) {
        mResource.CreateBaseDownloadList();
        WindowController.Init("DownloadManager", new DownloadWindow(gameObject, "setDonwloadBaseFinish", "success", DownloadWindow.Mode.Base, Localization.Get("DownloadAsset"), new mButton("close", Localization.Get("CANCEL"), "CloseIcon")), WindowController.WindowOption.Show);
    }
    public void setDonwloadFinishConfimation(string mode) {
        isDownload = false;
    }

    /**
     * エラー表示
     */
    public IEnumerator showError(string msg) {
        if(isError) yield break;
        Debug.Log(msg);
        isError = true;
        mResource.Status.unset(Setting.Flag.Process.FirstProcess);

        WindowController.Init("ErrorWindow", Error(false).set(msg), WindowController.WindowOption.Show);
        yield return null;
    }
    //Starで表示する専用のエラー
    public IEnumerator showErrorStart(string msg) {
        if(isError) yield break;
        Debug.Log(msg);
        isError = true;
        mResource.Status.unset(Setting.Flag.Process.FirstProcess);

        WindowController.Init("ErrorBaseData", new ErrorWindow(gameObject, "recoveryErrorBaseData", Localization.Get("ERROR"), msg, new mButton("retry", Localization.Get("RETRY"), "SubmitIcon")), WindowController.WindowOption.Show, WindowController.WindowOption.NoneBlackOUT);
        yield return null;
    }

    public void showErrorBaseData() {
        showErrorBaseData(Localization.Get("network related exception"));
    }

    /// <summary>
    /// The opposite guard: it acts only while isError is set, and clears it so a later showError or
    /// showErrorStart is not blocked.
    /// </summary>
    public void showErrorBaseData(string msg) {

        if(!isError) return;
        isError = false;
        mResource.Status.unset(Setting.Flag.Process.FirstProcess);

        WindowController.Init("ErrorBaseData", new ErrorWindow(gameObject, "recoveryErrorBaseData", Localization.Get("ERROR"), msg, new mButton("retry", Localization.Get("RETRY"), "SubmitIcon")), WindowController.WindowOption.Show, WindowController.WindowOption.NoneBlackOUT);
    }

    /// <summary>
    /// Reruns Start from the top, including the SmartPath check and the base data download. Awake
    /// is not run again.
    /// </summary>
    public void recoveryErrorBaseData(string mode) {
        StartCoroutine(Start());
    }

    /// <summary>
    /// Shows the stored SmartPath message, or a localized default when it is empty. The only button
    /// quits the app.
    /// </summary>
    public void showErrorSPData() {

        if(!isError) return;
        isError = false;
        mResource.Status.unset(Setting.Flag.Process.FirstProcess);

        WindowController.Init("ErrorBaseData", new InfomationWindow(gameObject, "spAppExit", Localization.Get("ERROR"), string.IsNullOrEmpty(errorMessage) ? Localization.Get("SmartPathError") : errorMessage, new mButton("exit", Localization.Get("Exit"), "CloseIcon")), WindowController.WindowOption.Show, WindowController.WindowOption.NoneBlackOUT);
    }
    public void spAppExit(string mode) {
        Application.Quit();
    }

    /**
     * iOSのPUSH機能を使うかどうか
     */
    public void iosRegisterPushConfimation(string mode) {
        UserData.InstallPush();
        mResource.Thread.main = mResource.Instance.LocationStart(1);
        mResource.Instance.scene.isPushSetting = false;
    }

    #region SmartPath
    /// <summary>
    /// isError and the message are set before smartPathFlag is cleared, so the error is in place
    /// when Start's wait loop ends.
    /// </summary>
    public void OnBindError(int errorCode, string errorMessage) {
        isError = true;
        smartPathFlag = false;
        this.errorMessage = errorMessage;
        Debug.Log("SmartPath BindError:" + errorCode + "," + errorMessage);
    }

    /// <summary>
    /// Success only ends the wait, so Start goes on to the base data step.
    /// </summary>
    public void OnAuthSuccess(string message) {
        smartPathFlag = false;
        Debug.Log("SmartPath AuthSuccess:" + message);
    }

    public void OnAuthError(bool isApassError, int errorCode, string errorMessage) {
        isError = true;
        smartPathFlag = false;
        this.errorMessage = errorMessage;
        Debug.Log("SmartPath AuthError:(" + isApassError + ")" + errorCode + "," + errorMessage);
    }

    /// <summary>
    /// Also ends the wait without setting isError, so Start continues as on success.
    /// </summary>
    public void OnClearCacheSuccess() {
        smartPathFlag = false;
        Debug.Log("SmartPath ClearCacheSuccess");
    }
    #endregion
}
