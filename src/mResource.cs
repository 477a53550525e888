/*
 * Holds the game's shared runtime state and drives startup, asset download planning, in-app
 * purchase completion, push intake, location lookup and ranking callbacks. Initialize builds the
 * singleton and the static helpers, and must run first. After it, setFadeTexture creates the
 * loading, blackout and toast boxes that Enable and Disable rely on. CreateBaseDownloadList and
 * CreateDownloadList compare resource tables against local files and saved records, then fill the
 * static DL lists, which DownloadedAllList later merges. Each purchase path writes a BillingStatus
 * record, then hands coroutines to Thread.load and Thread.main in turn, and ends in chkItemEnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using KiiCorp.Cloud.Storage;
using Kayac.Lobi.SDK;
using UnityStandardAssets.ImageEffects;


/// <summary>
/// Most members are static, so every caller shares one set of managers and flags no matter which
/// instance it reaches. Instance points at the object built by Initialize.
/// </summary>
public class mResource : MonoBehaviour
{
	/// <summary>
	/// Shared scratch state for the download planners. Every list is rebuilt by its Create method,
	/// so read a list only after the method that fills it has run.
	/// </summary>
	public static class DL
	{
		/// <summary>
		/// Number of distinct entries queued for download since the last reset.
		/// CreateBaseDownloadList and CreateDownloadList each set it back to zero, and every list
		/// builder adds one per newly queued name.
		/// </summary>
		public static int Count;
		/// <summary>
		/// Atlas resources whose local copy is missing or older than the remote version.
		/// </summary>
		public static List<string> baseTexList;
		public static List<string> baseFontList;
		/// <summary>
		/// Alternative image bundles, named as the lowercased path plus ".unity3d".
		/// </summary>
		public static List<string> altTexList;
		public static List<string> baseSoundList;
		public static List<string> movieSoundList;
		public static List<string> movieList;
		public static List<string> charaList;
		public static List<string> itemList;
		public static List<string> musicList;
		public static List<string> artistList;
		public static List<string> bgList;
		public static List<string> adList;
		public static List<string> modeList;
		public static List<string> soundList;
		public static List<string> fullSoundList;
		/// <summary>
		/// Names already present in the cache, loaded from a comma-separated PlayerPrefs value and
		/// extended as cached files are found. It stores the original image or sound names, not the
		/// cache file names.
		/// </summary>
		public static List<string> downloadList;
		/// <summary>
		/// Resource name to remote version number. It must be filled before CreateBaseList runs,
		/// because every base entry is looked up here first.
		/// </summary>
		public static Dictionary<string, long> remoteBaseList;
		/// <summary>
		/// Resource name to the locally recorded version, parsed from saved "name:version" pairs.
		/// Movies found on disk are added with the current Unix time.
		/// </summary>
		public static Dictionary<string, long> downloadBaseList;
	}

	public static string PlayerID;

	/// <summary>
	/// Set by Initialize. Static helpers such as CreateMovieList read Instance.scene and
	/// Instance.lang through it.
	/// </summary>
	public static mResource Instance;

	/// <summary>
	/// Not assigned in this file; the purchase, location and ranking code needs it to be set before
	/// those paths run.
	/// </summary>
	public static UserData User;

	public static GameData Game;

	public static TowerData Tower;

	public static ModeData Mode;

	/// <summary>
	/// Bit-flag store read with chk and changed with set and unset. The control, window, restart
	/// and purchase flags used here all live in it.
	/// </summary>
	public static mStatus Status;

	public static mProgress Progress;

	public static mDownload Download;

	public static mRandom Random;
	
	/// <summary>
	/// Inside this class the name Time resolves to this mTimeManager field rather than
	/// UnityEngine.Time, so Time.time in the purchase timeout reads the manager's clock.
	/// </summary>
	public static mTimeManager Time;

	public static mTempo Tempo;

	public BackgroundModule Background;

	public FrontModule frontModule;

	public static mAudio Audio;

	public static mAsset Asset;

	public static mComponent Component;

	public static LoadingBox Loading;

	public static BlackOut Black;

	public static ToastBox Toast;

	public static mVibrate Vibrate;

	public static mBeep Beep;

	/// <summary>
	/// Task runner found in the scene. Assigning a coroutine to its load or main member is how the
	/// purchase steps chain one after another.
	/// </summary>
	public static mTaskManager Thread;

	public SceneController scene;

	public static AdController Ad;

	public static UnityAdsController UnityAds;

	public static KiiCorp.Cloud.Unity.KiiPushPlugin Push;

	public static PushReceiver PushManager;

	public static KeyboardManager MainKeyManager;

	public static KeyboardManager WinKeyManager;

	public static KeyboardManager TutorialKeyManager;

	public static mCommandManager CommandManager;

	public static mNetworkController NetworkController;

	public static mLocalNetworkManager LocalNetworkController;

	public LobiRec lobi;

	/// <summary>
	/// Filled before LocationStart reads it for User.location; see LocationStart.
	/// </summary>
	public double Latitude;

	public double Longitude;

	public Transform anchor;

	public Transform root;

	public UIPanel rootPanel;

	public Transform parent;

	public UIRoot uiRoot;

	public Transform uiRootTransform;

	public Camera mainCamera;

	public UICamera uiCamera;

	public BloomOptimized bloom;

	public float initHeight;

	public float initWidth;

	public UIPanel fadeFront;

	public UIPanel fadeBack;

	public EffectController<Fade> soundFade;

	public EffectController<Fade> fadeIn;

	public EffectController<Fade> fadeOut;

	public EffectController<Scale> FadeOutVR;

	public EffectController<Scale> FadeInVR;

	public List<WindowController> windowList;

	/// <summary>
	/// WWW objects waiting to be disposed. Update takes at most one per frame.
	/// </summary>
	public Queue<WWW> disposeQueue;

	/// <summary>
	/// Both paths are set to Application.persistentDataPath in Initialize. The image and sound
	/// planners test cache files under CacheDataPath, while the base and movie planners build paths
	/// from persistentDataPath directly.
	/// </summary>
	public string DataPath;

	public string CacheDataPath;

	public TutorialController turoailWindow;

	public bool infomationShowed;

	public bool externalService;

	/// <summary>
	/// Maps name fragments to fractional offsets. The values are kept as given.
	/// </summary>
	public static Dictionary<string, float> DeviceAdjust = new Dictionary<string, float>()
	{
		{ "iPad", 0.15f },
		{ "SHL21", 0.1f },
		{ "Nexus", 0.1f },
		{ "samsung", 0.1f },
		{ "Sony", 0.1f }
	};

	/// <summary>
	/// Replaced in getModelName by the value saved under the hashed UserTiming key, if one exists.
	/// </summary>
	public float UserAdjustTime = 0.2f;
	public float DefaultViewAjdustTime = 0.2f;
	/// <summary>
	/// getModelName always overwrites this with AndroidViewAdjustTime, so the declared 0.2 only
	/// holds before that call.
	/// </summary>
	public float ViewAdjustTime = 0.2f;
	public float AndroidViewAdjustTime = 0.2f;
	public float IphoneViewAdjustTime = 0.15f;

	public float DefaultSlideAdjustTime = 0.2f;
	public float AndroidSlideAdjustTime = 0.25f;
	public float IphoneSlideAdjustTime = 0.25f;

	public float NoteAudioAdjustTime = 0.2f;

	public Vector3 NotePositionAdjust = new Vector3(0.0f, 0.0f, 0.0f);

	public Vector3 NotePositionAdjustLandscape = new Vector3(0.0f, 0.0f, 0.0f);

	public bool isNotSupportEveryPlay;

	/// <summary>
	/// Starts empty. getModelName sets isNotSupportEveryPlay only when a name added here appears in
	/// the device model string.
	/// </summary>
	public static List<string> EveryPlayUnSupport = new List<string>();

	/// <summary>
	/// Static, so once getModelName matches a name in DeviceRejectAd the flag stays set for the
	/// whole process.
	/// </summary>
	public static bool isRejectAd = false;

	public static List<string> DeviceRejectAd = new List<string>() { "TOSHIBA AT7-C" };

	/// <summary>
	/// Keys ascend from 500 to 1000000 while values fall from 10.0 to -10.0, so a larger key always
	/// pairs with a smaller offset.
	/// </summary>
	public static Dictionary<int, float> MemoryAdjust = new Dictionary<int, float>()
	{
		{ 500, 10.0f },
		{ 1000, 5.0f },
		{ 1500, 2.5f },
		{ 2500, 1.0f },
		{ 4000, 0.0f },
		{ 7000, -1.0f },
		{ 10000, -2.5f },
		{ 50000, -5.0f },
		{1000000, -10.0f }
	};

	public static int MemoryAdjustPoint = 2500;
	public static int MemoryAdjustBillinear = 5000;

	public GameObject Colosseum;
	public GameObject ColosseumLight;

	// スカイボックス
	public Material SkyBox;

	public GameObject Model;
	public UILabel testLabel;
	public int APICall;

	// LastPush
	public Dictionary<string, object> lastPushMessage;

	public static int FastestQuality = 2560;
	public static int FastQuality = 4096;

	public static float FastestFixedUpdateStep = 0.03f;
	public static float FastFixedUpdateStep = 0.02f;
	public static float FixedUpdateStep = 0.02f;
	public static float LowFrameUpdateStep = 0.035f;
	public float WaitFrameRate = 0.005f;

	public Language lang;

	public string CSVLoadDate;

	public string ModelName;

	/// <summary>
	/// Initialize picks Japanese only when the system language is Japanese and English otherwise.
	/// The choice selects the cloud app keys, the movie sets and the purchase request's lang field.
	/// </summary>
	public enum Language
	{
		Japanese, English
	}

	/// <summary>
	/// Re-enables input and hides the loading box. It does nothing while a window flag is set, so a
	/// window keeps input locked until it clears that flag and Enable is called again.
	/// </summary>
	public void Enable(bool strong = false)
	{
		if (Status.chk(Setting.Flag.View.Window))
		{
			return;
		}
		Loading.hidden(strong, true);
		Status.set(Setting.Flag.Control.Enable);
	}

	/// <summary>
	/// Unlike Enable, this always sets EnableWindow; passing true also hides the loading box.
	/// </summary>
	public void EnableWindow(bool blackOut = false)
	{
		if (blackOut)
		{
			Loading.hidden(false, true);
		}
		Status.set(Setting.Flag.Control.EnableWindow);
	}

	/// <summary>
	/// Clears the Enable flag at once in every case. With blackOut and a positive delay, the
	/// loading box is only scheduled. For example, Disable(true, 0.5f) followed by Enable() at 0.3
	/// s leaves DisableInvoke nothing to show at 0.5 s. With a delay but no blackOut, no box is
	/// ever shown.
	/// </summary>
	public void Disable(bool blackOut, float delay)
	{
		if (delay > 0f)
		{
			if (blackOut)
			{
				// Invoke finds the target by name, so renaming DisableInvoke silently stops the
				// delayed loading box.
				Invoke("DisableInvoke", delay);
			}
		}
		else if (blackOut)
		{
			Loading.show(Localization.Get("LoadingData"));
		}
		Status.unset(Setting.Flag.Control.Enable);
	}

	public void DisableInvoke()
	{
		// If input came back before the delay ran out, the delayed box would cover a screen that
		// is already usable, so it is skipped.
		if (Status.chk(Setting.Flag.Control.Enable))
		{
			return;
		}
		Loading.show(Localization.Get("LoadingData"));
	}

	public void Disable(bool blackOut = false)
	{
		Disable(blackOut, 0f);
	}

	public void DisableWindow(bool blackOut = false)
	{
		if (blackOut)
		{
			Loading.show(Localization.Get("LoadingData"));
		}
		Status.unset(Setting.Flag.Control.EnableWindow);
	}

	public string getPlayID()
	{
		// A 12-digit UTC timestamp followed by the user ID. An ID of "123" gives a 15-character
		// string, and IDs sort by creation second.
		return DateTime.UtcNow.ToString("yyMMddHHmmss") + User.ID;
	}

	public enum IOSType
	{
		NoIOS, iPhone, iPad
	}

	public IOSType iOSType;

	public static List<string> iOSNameList = new List<string>() { "NoiOS", "iPhone", "iPad" };

	public static List<string> SmartTVBoxList = new List<string>() { "SMARTTVBOX" };

	public static string getRandomUserID()
	{
		// Integer Random.Range excludes its upper bound, so the number is 0 to 999999998 and is
		// padded to nine digits after a leading 9. For example, 42 gives "9000000042", always ten
		// characters.
		return string.Format("9{0:000000000}", UnityEngine.Random.Range(0, 999999999));
	}

	public static string getRandomPlayID()
	{
		// 12 timestamp digits plus the 10-character random ID give 22 characters.
		return DateTime.UtcNow.ToString("yyMMddHHmmss") + getRandomUserID();
	}

	// =============================================================================
	// Initilize Function

	public static mResource Initialize(SceneController scene, Transform anchor, Transform parent)
	{
		// Builds the singleton from the prefab path and wires up every static manager. The order
		// of steps matters: scene must be assigned before anything reads Instance.scene, uiRoot
		// and uiCamera must be found before their transform and camera are taken, and lang must be
		// decided before the cloud app keys are chosen. User, Game and Tower are not created here.
		mResource mResource = Instantiate(Resources.Load(Setting.Main.mResourcePath, typeof(mResource))) as mResource;

		PlayerID = Setting.www.DefaultPlayerID.Android;

		mResource.scene = scene;

		Instance = mResource;

		Mode = new ModeData(ModeData.Mode.None);

		Status = new mStatus();

		Progress = new mProgress();

		Download = new mDownload();

		Random = new mRandom();

		Tempo = new mTempo();

		Time = new mTimeManager();

		Asset = new mAsset();

		Audio = new mAudio();

		Component = new mComponent();

		Vibrate = new mVibrate();

		// FindObjectOfType yields null when no such object is in the scene, and later uses of Ad
		// or Thread depend on one being present.
		Ad = FindObjectOfType(typeof(AdController)) as AdController;

		Thread = FindObjectOfType(typeof(mTaskManager)) as mTaskManager;

		LocalNetworkController = new mLocalNetworkManager();

		mResource.uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;

		mResource.windowList = new List<WindowController>();

		UnityAds = Resources.Load("mResource/UnityAdsController", typeof(UnityAdsController)) as UnityAdsController;

		mResource.uiRootTransform = mResource.uiRoot.transform;

		mResource.uiCamera = FindObjectOfType(typeof(UICamera)) as UICamera;

		// The main camera is the Camera on the UI camera's object, so ResizeScreen and
		// setFadeTexture act on that same camera.
		mResource.mainCamera = mResource.uiCamera.gameObject.GetComponent<Camera>();

		mLayout.InitGameObject(mResource.gameObject, "Resource", parent);

		mResource.root = parent;

		mResource.parent = parent;

		mResource.anchor = anchor;

		mResource.rootPanel = mResource.parent.GetComponent<UIPanel>();

		// Runs after anchor and parent are set, but only touches device and timing fields.
		mResource.getModelName();

		mResource.infomationShowed = false;
		if (mUtil.getSystemLanguage() == SystemLanguage.Japanese)
		{
			mResource.lang = Language.Japanese;
		}
		else
		{
			mResource.lang = Language.English;
		}


		// In landscape the layout width and height are swapped, so the manual size always follows
		// the screen's long side. Both branches record the starting screen size in pixels.
		if (!mResource.scene.isLandscape)
		{
			mResource.uiRoot.manualWidth = mLayout.UIRootWidth;
			mResource.uiRoot.manualHeight = mLayout.UIRootHeight;
			if (mUtil.iOS7Check())
			{
				// Adds twice the adjustment height, one for each edge, and shifts the root by the
				// matching vector.
				mResource.uiRoot.manualHeight += Setting.Main.AdjustiOS7Height() * 2;
				mResource.root.transform.localPosition += Setting.Main.AdjustiOS7Vector();
			}
			mResource.initHeight = UnityEngine.Screen.height;
			mResource.initWidth = UnityEngine.Screen.width;
		}
		else
		{
			mResource.uiRoot.manualWidth = mLayout.UIRootHeight;
			mResource.uiRoot.manualHeight = mLayout.UIRootWidth;
			if (mUtil.iOS7Check())
			{
				mResource.uiRoot.manualHeight += Setting.Main.AdjustiOS7Height() * 2;
				mResource.root.transform.localPosition += Setting.Main.AdjustiOS7Vector();
			}
			mResource.initHeight = UnityEngine.Screen.height;
			mResource.initWidth = UnityEngine.Screen.width;
		}

		Destroy(Instance.scene.OVRObject);

		// Uses += so every call to Initialize adds one more handler to the process-wide
		// certificate check.
		System.Net.ServicePointManager.ServerCertificateValidationCallback += mUtil.OnRemoteCertificateValidationCallback;

		// 接続先DBの切り替え
		if (Instance.scene.TestMode)
		{
			// Test mode always uses the test keys; otherwise the language picks the JP or EN app
			// ID and key pair together with a site.
			Kii.Initialize(Setting.www.Test.KiiCloudAPPID, Setting.www.Test.KiiCloudAPPKEY, Kii.Site.US);
		}
		else
		{
			if (Instance.lang == Language.Japanese)
			{
				Kii.Initialize(Setting.www.JP.KiiCloudAPPID, Setting.www.JP.KiiCloudAPPKEY, Kii.Site.US);
			}
			else
			{
				Kii.Initialize(Setting.www.EN.KiiCloudAPPID, Setting.www.EN.KiiCloudAPPKEY, Kii.Site.JP);
			}
		}

		NetworkController = FindObjectOfType<mNetworkController>();

		PushManager = FindObjectOfType<PushReceiver>();

		Push = FindObjectOfType<KiiCorp.Cloud.Unity.KiiPushPlugin>();

		// The persistent data folder outlives app updates, which is why the download planners can
		// find files from earlier runs there.
		mResource.DataPath = Application.persistentDataPath;	//PersistendDataPath

		mResource.CacheDataPath = Application.persistentDataPath;	//PersistendDataPath

		mResource.disposeQueue = new Queue<WWW>();

		mResource.externalService = false;

		return mResource;
	}

	// PUSH通知
	public void setPushSetting()
	{
		// The message dictionary is reset before reading, so a missing last message leaves it
		// empty rather than stale.
		Instance.lastPushMessage = new Dictionary<string, object>();
		// isQueueControl is held true while a message is enqueued and set back to false
		// afterwards, around both the startup message and each live one.
		PushManager.isQueueControl = true;
		string lastMessage = Push.GetLastMessage();
		if(lastMessage != null)
		{
			Debug.Log(lastMessage);
			// MiniJSON yields a string-keyed dictionary. Mode arrives as a string and is parsed,
			// and mode falls back to 5 when absent. Text fields fall back to empty strings, and
			// "can" becomes true whenever the key exists, whatever its value. The final false
			// marks a message read at startup.
			Instance.lastPushMessage = MiniJSON.Json.Deserialize(lastMessage) as Dictionary<string, object>;
			PushManager.Enqueue(new PushReceiver.PushReceiverStructure(
			(ModeData.Mode)(Instance.lastPushMessage.ContainsKey("mode") ? int.Parse((string)Instance.lastPushMessage["mode"]) : 5),
			Instance.lastPushMessage.ContainsKey("id")?(string)Instance.lastPushMessage["id"]:string.Empty,
			Instance.lastPushMessage.ContainsKey("name") ? (string)Instance.lastPushMessage["name"] : string.Empty,
			Instance.lastPushMessage.ContainsKey("msg") ? (string)Instance.lastPushMessage["msg"] : string.Empty,
			Instance.lastPushMessage.ContainsKey("val") ? (string)Instance.lastPushMessage["val"] : string.Empty,
			Instance.lastPushMessage.ContainsKey("valID") ? (string)Instance.lastPushMessage["valID"] : string.Empty,
			Instance.lastPushMessage.ContainsKey("can"),
			false));		}
		// The handler is added on every setPushSetting call, so calling it twice delivers each
		// live message twice. A null message is ignored.
		Push.OnPushMessageReceived += (message) => {

			if(message == null) return;

			PushManager.isQueueControl = true;
			string json = Push.GetLastMessage();

			switch (message.PushMessageType)
			{
			case KiiCorp.Cloud.Storage.ReceivedMessage.MessageType.PUSH_TO_APP:
				break;       
			case KiiCorp.Cloud.Storage.ReceivedMessage.MessageType.PUSH_TO_USER:
				break;     
			case KiiCorp.Cloud.Storage.ReceivedMessage.MessageType.DIRECT_PUSH:
				break;
			}
			// Same field mapping as the startup message, but read through the message's typed
			// getters, with mode read as an int and the final flag set to true.
			PushManager.Enqueue(new PushReceiver.PushReceiverStructure(
			(ModeData.Mode)(message.Has("mode") ? message.GetInt("mode") : 5),
			message.Has("id") ? message.GetString("id") : string.Empty,
			message.Has("name") ? message.GetString("name") : string.Empty,
			message.Has("msg") ? message.GetString("msg") : string.Empty,
			message.Has("val") ? message.GetString("val") : string.Empty,
			message.Has("valID") ? message.GetString("valID") : string.Empty,
			message.Has("can"),
			true));
			PushManager.isQueueControl = false;

		};
		PushManager.isQueueControl = false;
	}

	/// <summary>
	/// Despite the name, this sets timing and device flags rather than returning anything. The view
	/// timing starts from the Android value on every device.
	/// </summary>
	private void getModelName()
	{
		// アンドロイドを基本に
		ViewAdjustTime = AndroidViewAdjustTime;
		Debug.Log("Android Base: " + ViewAdjustTime);

		ModelName = SystemInfo.deviceModel;

		foreach(string model in DeviceRejectAd) {
			// Substring match on the model string, so any model whose name contains a listed entry
			// is matched.
			if (ModelName.IndexOf(model) >= 0) {
				Debug.Log("AdReject: " + model);
				isRejectAd = true;
			}
		}

		foreach(string model in EveryPlayUnSupport) {
			if (ModelName.IndexOf(model) >= 0) {
				isNotSupportEveryPlay = true;
			}
		}

		// Always NoIOS here; no branch in this method chooses iPhone or iPad.
		iOSType = IOSType.NoIOS;
		Debug.Log("ModelName " + ModelName + " ViewAdjustTime: " + ViewAdjustTime + " ResolutionRate: " + Screen.currentResolution.refreshRate + " ProceccsorCount: " + SystemInfo.processorCount  + " OS: " + SystemInfo.operatingSystem + " GraphicMemorySize: " + SystemInfo.graphicsMemorySize + " MemorySize: " + SystemInfo.systemMemorySize);

		// Saved preferences use the SHA-256 of the key name as the PlayerPrefs key, so a value
		// stored under the plain name would not be found.
		if(PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.UserTiming)))
		{
			UserAdjustTime = PlayerPrefs.GetFloat(mUtil.sha256(Setting.Flag.State.UserTiming));
		}
	}

	/// <summary>
	/// Only in test mode does this create a panel with a very high sorting order, so the diagnostic
	/// label sits above the game UI.
	/// </summary>
	public void setTestModule()
	{
		if (!Instance.scene.TestMode)
		{
			return;
		}

		UIPanel panel = mLayout.setPanel(this.gameObject, 0);
		panel.sortingOrder = 30000;
		APICall = 0;

		// The label starts with the API call count of zero formatted into the test text template.
		testLabel = mLayout.setLabel(Setting.TestModule.TestString.clone.set(this.transform).set(string.Format(Setting.TestModule.Text, 0)));
	}

	/// <summary>
	/// Called from Update every frame, but it returns early outside test mode or before
	/// setTestModule has created the label.
	/// </summary>
	public void undateTestModule()
	{
		if (!Instance.scene.TestMode)
		{
			return;
		}

		if (testLabel == null)
		{
			return;
		}

		uint m = UnityEngine.Profiler.GetMonoUsedSize();
		uint mo = UnityEngine.Profiler.GetMonoHeapSize();
		uint t = UnityEngine.Profiler.GetTotalAllocatedMemory();
		uint to = UnityEngine.Profiler.GetTotalReservedMemory();
		// Sizes are shown in KB by integer division and the ratios as doubles. For example,
		// 3,145,728 bytes used of 4,194,304 shows 3072/4096 kb (75.0%). A zero heap size gives a
		// non-finite percentage rather than an exception.
		string memory = string.Format("mono:{0}/{1} kb({2:f1}%)\ntotal:{3}/{4} kb({5:f1}%)\n",
			m / 1024, mo / 1024, 100.0 * m / mo,
			t / 1024, to / 1024, 100.0 * t / to
		);

		testLabel.text = string.Format(Setting.TestModule.Text, APICall) + "\n" + memory;
	}

	public void setFadeEffect()
	{
		{
			// Every effect is prewarmed with the Manual option, so callers start each one
			// themselves. The "ViewFadeIn" object goes from 0xFF to 0 and is stored as fadeOut,
			// while "ViewFadeOut" goes from 0 to 0xFF and is stored as fadeIn.
			soundFade = EffectController<Fade>.Prewarm(this.gameObject, "SoundFade", new Fade(), EffectController.EffectOption.Manual);
			fadeOut = EffectController<Fade>.Prewarm(this.gameObject, "ViewFadeIn", new Fade(0xFF, 0, mTransform.EASETYPE.NONE), EffectController.EffectOption.Manual);
			fadeIn = EffectController<Fade>.Prewarm(this.gameObject, "ViewFadeOut", new Fade(0, 0xFF, mTransform.EASETYPE.NONE), EffectController.EffectOption.Manual);
			// The VR pair scales between zero and one: growing eases with BACK_OUT, shrinking with
			// QUAD_IN.
			FadeInVR = EffectController<Scale>.Prewarm(this.gameObject, "FadeInVR", new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
			FadeOutVR = EffectController<Scale>.Prewarm(this.gameObject, "FadeOutVR", new Scale(Vector3.one, Vector3.zero, mTransform.EASETYPE.QUAD_IN), EffectController.EffectOption.Manual);
		}
	}

	/// <summary>
	/// Must run after Initialize, since it uses mainCamera, anchor and scene. Bloom starts
	/// disabled.
	/// </summary>
	public void setFadeTexture()
	{
		bloom = this.mainCamera.gameObject.GetComponent<BloomOptimized>();
		this.bloom.enabled = false;

		if (this.scene.isLandscape)
		{
			// Both orientations use the same front and back textures; only the panel and design
			// settings switch to the landscape variants.
			this.fadeFront = mLayout.setPanelBackground(
				mBackGround.clone(Setting.Main.FadeTextureFront,
					Setting.Main.FadeTextureFrontLand.panel.clone.set(this.anchor).set(0).set(false),
					Setting.Main.FadeTextureFrontLand.design.clone));
			this.fadeBack = mLayout.setPanelBackground(
				mBackGround.clone(Setting.Main.FadeTextureBack,
					Setting.Main.FadeTextureBackLand.panel.clone.set(this.anchor).set(0).set(false),
					Setting.Main.FadeTextureBackLand.design.clone));
		}
		else
		{
			this.fadeFront = mLayout.setPanelBackground(
				mBackGround.clone(Setting.Main.FadeTextureFront,
					Setting.Main.FadeTextureFront.panel.clone.set(this.anchor).set(0).set(false),
					Setting.Main.FadeTextureFront.design.clone));
			this.fadeBack = mLayout.setPanelBackground(
				mBackGround.clone(Setting.Main.FadeTextureBack,
					Setting.Main.FadeTextureBack.panel.clone.set(this.anchor).set(0).set(false),
					Setting.Main.FadeTextureBack.design.clone));
		}

		if (mUtil.iOS7Check())
		{
			// Sets the position outright rather than adding to it, so repeated calls do not drift.
			this.fadeFront.transform.localPosition = Setting.Main.AdjustiOS7Vector();
			this.fadeBack.transform.localPosition = Setting.Main.AdjustiOS7Vector();
		}

		// These modules are created only here. Enable, Disable and the purchase toasts use Loading
		// and Toast, so they fail until this method has run.
		this.frontModule = FrontModule.Initialize();

		this.Background = BackgroundModule.Initialize();

		Loading = LoadingBox.Initialize(anchor);

		Black = BlackOut.Initialize(anchor);

		Toast = ToastBox.Initialize(anchor);

		this.setTestModule();

	}

	/// <summary>
	/// Destroys and rebuilds just the two fade panels, choosing the landscape or portrait settings
	/// as setFadeTexture does. The modules created there are left untouched.
	/// </summary>
	public void resetFadeTexture()
	{
		Destroy(this.fadeBack.gameObject);
		Destroy(this.fadeFront.gameObject);

		if (this.scene.isLandscape)
		{
			this.fadeFront = mLayout.setPanelBackground(
				mBackGround.clone(Setting.Main.FadeTextureFront,
					Setting.Main.FadeTextureFrontLand.panel.clone.set(this.anchor).set(0).set(false),
					Setting.Main.FadeTextureFrontLand.design.clone));
			this.fadeBack = mLayout.setPanelBackground(
				mBackGround.clone(Setting.Main.FadeTextureBack,
					Setting.Main.FadeTextureBackLand.panel.clone.set(this.anchor).set(0).set(false),
					Setting.Main.FadeTextureBackLand.design.clone));
		}
		else
		{
			this.fadeFront = mLayout.setPanelBackground(
				mBackGround.clone(Setting.Main.FadeTextureFront,
					Setting.Main.FadeTextureFront.panel.clone.set(this.anchor).set(0).set(false),
					Setting.Main.FadeTextureFront.design.clone));
			this.fadeBack = mLayout.setPanelBackground(
				mBackGround.clone(Setting.Main.FadeTextureBack,
					Setting.Main.FadeTextureBack.panel.clone.set(this.anchor).set(0).set(false),
					Setting.Main.FadeTextureBack.design.clone));
		}
	}

	public void setTutorialWindow()
	{
		this.turoailWindow = TutorialController.Initialize();
	}

	// =============================================================================
	// Start、End Function

	public bool startObject(ModeData.Mode mode, MainController obj, Transform parent)
	{
		return startObject(mode, obj, parent, null, null);
	}

	public bool startObject(ModeData.Mode mode, MainController obj, Transform parent, mDefine[] loadResource)
	{
		return startObject(mode, obj, parent, loadResource, null);
	}

	/// <summary>
	/// Records the mode, the new parent and the controller, and loads only the resource sets that
	/// are passed. The return value only reports whether the Restart flag is set, so callers can
	/// branch into their restart handling.
	/// </summary>
	public bool startObject(ModeData.Mode mode, MainController obj, Transform parent, mDefine[] loadResource, mDefine[] createResource)
	{
		Mode.mode = mode;

		this.parent = parent;

		Mode.controlelr = obj;

		if (loadResource != null)
		{
			Component.loadResource(loadResource);
		}

		if (createResource != null)
		{
			Component.loadObject(createResource);
		}

		if (Status.chk(Setting.Flag.State.Restart))
		{
			return true;
		}

		return false;
	}

	public IEnumerator endObject(Transform root) { return endObject(null, root); }

	/// <summary>
	/// Two-argument form always deletes save data, through the three-argument form.
	/// </summary>
	public IEnumerator endObject(GameObject obj, Transform parent)
	{
		yield return StartCoroutine(endObject(obj, parent, true));
	}

	/// <summary>
	/// Optionally wipes preferences except the listed keys, then stops every coroutine running on
	/// this component before yielding one frame.
	/// </summary>
	public IEnumerator endObject(GameObject obj, Transform parent, bool delPref)
	{
		this.parent = parent;

		if (delPref)
		{
			DeleteSaveData();
		}

		StopAllCoroutines();

		yield return null;
	}

	// =============================================================================
	// Save data

	public static void DeleteSaveData()
	{
		// Snapshot, wipe, restore: values under the listed keys are copied out, then PlayerPrefs
		// and the encrypted store are cleared, then the copies are written back under the same
		// hashed keys. The dictionaries are keyed by the plain name, which is hashed again on
		// restore.
		Dictionary<string, int> IntDictionary = new Dictionary<string, int>(32);

		Dictionary<string, float> FloatDictionary = new Dictionary<string, float>(32);

		Dictionary<string, string> StringDictionary = new Dictionary<string, string>(32);

		Dictionary<string, int> EncIntDictionary = new Dictionary<string, int>(32);

		Dictionary<string, float> EncFloatDictionary = new Dictionary<string, float>(32);

		Dictionary<string, string> EncStringDictionary = new Dictionary<string, string>(32);

		foreach (string s in Setting.Main.SaveKeyInt)
		{
			if (PlayerPrefs.HasKey(mUtil.sha256(s)))
			{
				IntDictionary[s] = PlayerPrefs.GetInt(mUtil.sha256(s));
			}
		}

		foreach (string s in Setting.Main.SaveKeyFloat)
		{
			if (PlayerPrefs.HasKey(mUtil.sha256(s)))
			{
				FloatDictionary[s] = PlayerPrefs.GetFloat(mUtil.sha256(s));
			}
		}

		foreach (string s in Setting.Main.SaveKeyString)
		{
			if (PlayerPrefs.HasKey(mUtil.sha256(s)))
			{
				StringDictionary[s] = PlayerPrefs.GetString(mUtil.sha256(s));
			}
		}

		foreach (string s in Setting.Main.SaveKeyEncInt)
		{
			// The encrypted reads return the given default when a key is missing, so a stored 0 or
			// 0f cannot be told apart from a missing one and is not kept.
			if (ZMonoSingleton<ZDatabase>.instance.ReadEncInt(mUtil.sha256(s), 0) != 0)
			{
				EncIntDictionary[s] = ZMonoSingleton<ZDatabase>.instance.ReadEncInt(mUtil.sha256(s), 0);
			}
		}

		foreach (string s in Setting.Main.SaveKeyEncFloat)
		{
			if (ZMonoSingleton<ZDatabase>.instance.ReadEncFloat(mUtil.sha256(s), 0f) != 0f)
			{
				EncFloatDictionary[s] = ZMonoSingleton<ZDatabase>.instance.ReadEncFloat(mUtil.sha256(s), 0f);
			}
		}

		foreach (string s in Setting.Main.SaveKeyEncString)
		{
			if (ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256(s)) != null)
			{
				EncStringDictionary[s] = ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256(s));
			}
		}

		PlayerPrefs.DeleteAll();

		ZMonoSingleton<ZDatabase>.instance.RemoveAllFields();

		foreach (KeyValuePair<string, int> s in IntDictionary)
		{
			PlayerPrefs.SetInt(mUtil.sha256(s.Key), s.Value);
		}

		foreach (KeyValuePair<string, float> s in FloatDictionary)
		{
			PlayerPrefs.SetFloat(mUtil.sha256(s.Key), s.Value);
		}

		foreach (KeyValuePair<string, string> s in StringDictionary)
		{
			// Empty or null strings are not restored, so a key that held "" is gone after the
			// wipe.
			if (s.Value != null && s.Value.Length > 0)
			{
				PlayerPrefs.SetString(mUtil.sha256(s.Key), s.Value);
			}
		}

		foreach (KeyValuePair<string, int> s in EncIntDictionary)
		{
			ZMonoSingleton<ZDatabase>.instance.WriteEnc(mUtil.sha256(s.Key), s.Value);
		}

		foreach (KeyValuePair<string, float> s in EncFloatDictionary)
		{
			ZMonoSingleton<ZDatabase>.instance.WriteEnc(mUtil.sha256(s.Key), s.Value);
		}

		foreach (KeyValuePair<string, string> s in EncStringDictionary)
		{
			if (s.Value != null && s.Value.Length > 0)
			{
				ZMonoSingleton<ZDatabase>.instance.WriteEnc(mUtil.sha256(s.Key), s.Value);
			}
		}

		IntDictionary.Clear();
		IntDictionary = null;

		FloatDictionary.Clear();
		FloatDictionary = null;

		StringDictionary.Clear();
		StringDictionary = null;

		EncIntDictionary.Clear();
		EncIntDictionary = null;

		EncFloatDictionary.Clear();
		EncFloatDictionary = null;

		EncStringDictionary.Clear();
		EncStringDictionary = null;
	}

	public static void prizmUpdate(string localid)
	{
		// The previous charge is kept in reburtPrizmCharge before any change.
		User.reburtPrizmCharge = User.prizm_charge;

		if (localid == "prizm001")
		{
			// Each known ID adds its amount and passes the result to mUtil.range with 0 and
			// User.maxPrizm. For example, "prizm010" with a charge of 5 gives range(15, 0,
			// maxPrizm). An unknown ID leaves the charge unchanged.
			User.prizm_charge = mUtil.range(User.prizm_charge + 1, 0, User.maxPrizm);
		}
		if (localid == "prizm003")
		{
			User.prizm_charge = mUtil.range(User.prizm_charge + 3, 0, User.maxPrizm);
		}
		if (localid == "prizm005")
		{
			User.prizm_charge = mUtil.range(User.prizm_charge + 5, 0, User.maxPrizm);
		}
		if (localid == "prizm010")
		{
			User.prizm_charge = mUtil.range(User.prizm_charge + 10, 0, User.maxPrizm);
		}
		if (localid == "prizm020")
		{
			User.prizm_charge = mUtil.range(User.prizm_charge + 20, 0, User.maxPrizm);
		}
		if (localid == "prizm030")
		{
			User.prizm_charge = mUtil.range(User.prizm_charge + 30, 0, User.maxPrizm);
		}
		if (localid == "prizm050")
		{
			User.prizm_charge = mUtil.range(User.prizm_charge + 50, 0, User.maxPrizm);
		}
		if (localid == "prizm100")
		{
			User.prizm_charge = mUtil.range(User.prizm_charge + 100, 0, User.maxPrizm);
		}
		if (localid == "stamina_full")
		{
			// Sets stamina straight to the maximum instead of adding to it.
			User.stamina = User.maxStamina;
		}
	}

	/// <summary>
	/// Has no body; the Unity and iPhone paths call it between the local update and User.Update,
	/// and the Android path calls it before User.Refresh.
	/// </summary>
	public static void prizmPaymentUpdate(string localid)	//ここで入金,ユーザーの情報更新はミドルウェアでやる
	{
	}

	// =============================================================================
	// Get Save Gameplay Info. Download Assets

	public static void CreateBaseDownloadList()
	{
		// Must run after DL.remoteBaseList is filled. It resets the count, loads the saved version
		// record, then builds the movie list before the base list. The movie step may add entries
		// to downloadBaseList that CreateBaseList then sees.
		DL.Count = 0;

		DL.downloadBaseList = new Dictionary<string, long>();

		if(PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.BaseDownloadList)))
		{
			// ","[0] and ":"[0] are the single characters used to split. Each entry must have a
			// colon followed by an integer, or long.Parse or the index throws.
			List<string> tmpSaveList = new List<string>(PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.BaseDownloadList)).Split(","[0]));

			foreach(string s in tmpSaveList)
			{
				// When a name repeats in the saved string, the first version wins.
				if(DL.downloadBaseList.ContainsKey(s.Split(":"[0])[0]))
				{
					continue;
				}

				DL.downloadBaseList.Add(s.Split(":"[0])[0], long.Parse(s.Split(":"[0])[1]));
			}
		}

		CreateMovieList();

		CreateBaseList();
	}

	/// <summary>
	/// Queues every defined base resource that the remote list knows and whose local copy is
	/// missing or older. For example, a remote version of 5 against a recorded 4 is re-downloaded,
	/// while a recorded 5 with the file present is skipped. A stale file is deleted before queuing,
	/// so an interrupted download never leaves an old copy behind.
	/// </summary>
	public static void CreateBaseList()
	{
		DL.baseTexList = new List<string>();
		DL.baseFontList = new List<string>();

		for (int i = 0; i < Setting.Main.DefineAssetResource.Length; i++)
		{
			// Resources the remote list does not name are never downloaded or deleted.
			if(!DL.remoteBaseList.ContainsKey(Setting.Main.DefineAssetResource[i].resource))
			{
				continue;
			}
			if (
				DL.downloadBaseList.ContainsKey(Setting.Main.DefineAssetResource[i].resource) &&
				File.Exists(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetResource[i].resource) &&
				DL.downloadBaseList[Setting.Main.DefineAssetResource[i].resource] >= DL.remoteBaseList[Setting.Main.DefineAssetResource[i].resource])
			{
				continue;
			}
			if(File.Exists(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetResource[i].resource))
			{
				Debug.Log("Delete: " + Setting.Main.DefineAssetResource[i].resource);
				File.Delete(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetResource[i].resource);
			}
			// The component string alone decides whether a resource goes to the texture list or
			// the font list.
			if (Setting.Main.DefineAssetResource[i].component == "UIAtlas")
			{
				// The Main, Title and Game tables share these lists, so a resource in more than
				// one table is counted once.
				if (!DL.baseTexList.Contains(Setting.Main.DefineAssetResource[i].resource))
				{
					DL.Count++;
					DL.baseTexList.Add(Setting.Main.DefineAssetResource[i].resource);
				}
			}
			if (Setting.Main.DefineAssetResource[i].component == "UIFont")
			{
				if (!DL.baseFontList.Contains(Setting.Main.DefineAssetResource[i].resource))
				{
					DL.Count++;
					DL.baseFontList.Add(Setting.Main.DefineAssetResource[i].resource);
				}
			}
		}

		for (int i = 0; i < Setting.Title.DefineAssetResource.Length; i++)
		{
			if(!DL.remoteBaseList.ContainsKey(Setting.Title.DefineAssetResource[i].resource))
			{
				continue;
			}
			if (
				DL.downloadBaseList.ContainsKey(Setting.Title.DefineAssetResource[i].resource) &&
				File.Exists(Application.persistentDataPath + @"/" + Setting.Title.DefineAssetResource[i].resource) &&
				DL.downloadBaseList[Setting.Title.DefineAssetResource[i].resource] >= DL.remoteBaseList[Setting.Title.DefineAssetResource[i].resource])
			{
				continue;
			}
			if(File.Exists(Application.persistentDataPath + @"/" + Setting.Title.DefineAssetResource[i].resource))
			{
				Debug.Log("Delete: " + Setting.Title.DefineAssetResource[i].resource);
				File.Delete(Application.persistentDataPath + @"/" + Setting.Title.DefineAssetResource[i].resource);
			}
			if (Setting.Title.DefineAssetResource[i].component == "UIAtlas")
			{
				if (!DL.baseTexList.Contains(Setting.Title.DefineAssetResource[i].resource))
				{
					DL.Count++;
					DL.baseTexList.Add(Setting.Title.DefineAssetResource[i].resource);
				}
			}
			if (Setting.Title.DefineAssetResource[i].component == "UIFont")
			{
				if (!DL.baseFontList.Contains(Setting.Title.DefineAssetResource[i].resource))
				{
					DL.Count++;
					DL.baseFontList.Add(Setting.Title.DefineAssetResource[i].resource);
				}
			}
		}

		for (int i = 0; i < Setting.Game.DefineAssetResource.Length; i++)
		{
			if(!DL.remoteBaseList.ContainsKey(Setting.Game.DefineAssetResource[i].resource))
			{
				continue;
			}
			if (
				DL.downloadBaseList.ContainsKey(Setting.Game.DefineAssetResource[i].resource) &&
				File.Exists(Application.persistentDataPath + @"/" + Setting.Game.DefineAssetResource[i].resource) &&
				DL.downloadBaseList[Setting.Game.DefineAssetResource[i].resource] >= DL.remoteBaseList[Setting.Game.DefineAssetResource[i].resource])
			{
				continue;
			}
			if (File.Exists(Application.persistentDataPath + @"/" + Setting.Game.DefineAssetResource[i].resource))
			{
				Debug.Log("Delete: " + Setting.Game.DefineAssetResource[i].resource);
				File.Delete(Application.persistentDataPath + @"/" + Setting.Game.DefineAssetResource[i].resource);
			}
			if (Setting.Game.DefineAssetResource[i].component == "UIAtlas")
			{
				if (!DL.baseTexList.Contains(Setting.Game.DefineAssetResource[i].resource))
				{
					DL.Count++;
					DL.baseTexList.Add(Setting.Game.DefineAssetResource[i].resource);
				}
			}
			if (Setting.Game.DefineAssetResource[i].component == "UIFont")
			{
				if (!DL.baseFontList.Contains(Setting.Game.DefineAssetResource[i].resource))
				{
					DL.Count++;
					DL.baseFontList.Add(Setting.Game.DefineAssetResource[i].resource);
				}
			}
		}

		DL.altTexList = new List<string>();

		foreach (KeyValuePair<mLayout.AlternativeImageType, string> path in Setting.Main.AlternativeImagePath)
		{
			// Alternative images are looked up by lowercased path plus ".unity3d"; a path "UI/Alt"
			// becomes "ui/alt.unity3d".
			string assetName = path.Value.ToLower() + ".unity3d";
			if (!DL.remoteBaseList.ContainsKey(assetName))
			{
				continue;
			}
			if (
				DL.downloadBaseList.ContainsKey(assetName) &&
				DL.remoteBaseList.ContainsKey(assetName) &&
				File.Exists(Application.persistentDataPath + @"/" + assetName) &&
				DL.downloadBaseList[assetName] >= DL.remoteBaseList[assetName])
			{
				continue;
			}
			if (File.Exists(Application.persistentDataPath + @"/" + assetName))
			{
				Debug.Log("Delete: " + assetName);
				File.Delete(Application.persistentDataPath + @"/" + assetName);
			}
			if (!DL.altTexList.Contains(assetName))
			{
				DL.Count++;
				DL.altTexList.Add(assetName);
			}
		}

		DL.baseSoundList = new List<string>();

		// Main and Game sound tables merge into one list with the same version rules as the
		// textures.
		for (int i = 0; i < Setting.Main.DefineAssetSoundResource.Length; i++)
		{
			if(!DL.remoteBaseList.ContainsKey(Setting.Main.DefineAssetSoundResource[i].resource))
			{
				continue;
			}
			if (
				DL.downloadBaseList.ContainsKey(Setting.Main.DefineAssetSoundResource[i].resource) &&
				File.Exists(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetSoundResource[i].resource) &&
				DL.downloadBaseList[Setting.Main.DefineAssetSoundResource[i].resource] >= DL.remoteBaseList[Setting.Main.DefineAssetSoundResource[i].resource])
			{
				continue;
			}
			if (File.Exists(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetSoundResource[i].resource))
			{
				Debug.Log("Delete: " + Setting.Main.DefineAssetSoundResource[i].resource);
				File.Delete(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetSoundResource[i].resource);
			}
			if (!DL.baseSoundList.Contains(Setting.Main.DefineAssetSoundResource[i].resource))
			{
				DL.Count++;
				DL.baseSoundList.Add(Setting.Main.DefineAssetSoundResource[i].resource);
			}
		}

		for (int i = 0; i < Setting.Game.DefineAssetSoundResource.Length; i++)
		{
			if(!DL.remoteBaseList.ContainsKey(Setting.Game.DefineAssetSoundResource[i].resource))
			{
				continue;
			}
			if (
				DL.downloadBaseList.ContainsKey(Setting.Game.DefineAssetSoundResource[i].resource) &&
				File.Exists(Application.persistentDataPath + @"/" + Setting.Game.DefineAssetSoundResource[i].resource) &&
				DL.downloadBaseList[Setting.Game.DefineAssetSoundResource[i].resource] >= DL.remoteBaseList[Setting.Game.DefineAssetSoundResource[i].resource])
			{
				continue;
			}
			if (File.Exists(Application.persistentDataPath + @"/" + Setting.Game.DefineAssetSoundResource[i].resource))
			{
				Debug.Log("Delete: " + Setting.Game.DefineAssetSoundResource[i].resource);
				File.Delete(Application.persistentDataPath + @"/" + Setting.Game.DefineAssetSoundResource[i].resource);
			}
			if (!DL.baseSoundList.Contains(Setting.Game.DefineAssetSoundResource[i].resource))
			{
				DL.Count++;
				DL.baseSoundList.Add(Setting.Game.DefineAssetSoundResource[i].resource);
			}
		}

		DL.movieSoundList = new List<string>();

		for (int i = 0; i < Setting.Main.DefineAssetMovieSoundResource.Length; i++)
		{
			if(!DL.remoteBaseList.ContainsKey(Setting.Main.DefineAssetMovieSoundResource[i].resource))
			{
				continue;
			}
			if (
				DL.downloadBaseList.ContainsKey(Setting.Main.DefineAssetMovieSoundResource[i].resource) &&
				File.Exists(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetMovieSoundResource[i].resource) &&
				DL.downloadBaseList[Setting.Main.DefineAssetMovieSoundResource[i].resource] >= DL.remoteBaseList[Setting.Main.DefineAssetMovieSoundResource[i].resource])
			{
				continue;
			}
			if (File.Exists(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetMovieSoundResource[i].resource))
			{
				Debug.Log("Delete: " + Setting.Main.DefineAssetMovieSoundResource[i].resource);
				File.Delete(Application.persistentDataPath + @"/" + Setting.Main.DefineAssetMovieSoundResource[i].resource);
			}
			if (!DL.movieSoundList.Contains(Setting.Main.DefineAssetMovieSoundResource[i].resource))
			{
				DL.Count++;
				DL.movieSoundList.Add(Setting.Main.DefineAssetMovieSoundResource[i].resource);
			}
		}
	}

	/// <summary>
	/// Resets the count, restores the saved cache list, then plans images before music. Both
	/// planners append names to downloadList as they find cached files.
	/// </summary>
	public static void CreateDownloadList()
	{
		DL.Count = 0;

		DL.downloadList = new List<string>();

		if(PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.DownloadList)))
		{
			DL.downloadList = new List<string>(PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.DownloadList)).Split(","[0]));
		}

		CreateImageList();

		CreateMusicList();
	}

	/// <summary>
	/// A movie counts as present when "&lt;name&gt;.ogv" exists in the persistent folder. A present
	/// movie missing from the version record is recorded with the current Unix time, so later
	/// comparisons treat it as current. Empty names and names already queued are skipped.
	/// </summary>
	public static void CreateMovieList()
	{
		DL.movieList = new List<string>();

		if (Instance.scene.isLandscape)
		{
			foreach (string s in Setting.Main.DefineMovieResourceLandscape)
			{
				if (string.IsNullOrEmpty(s))
				{
					continue;
				}
				if (DL.movieList.Contains(s))
				{
					continue;
				}
				if (File.Exists(Application.persistentDataPath + @"/" + s + ".ogv"))
				{
					if (!DL.downloadBaseList.ContainsKey(s))
					{
						DL.downloadBaseList.Add(s, mUtil.DateTime2UnixTime(DateTime.UtcNow));
					}
				}
				else
				{
					DL.Count++;
					DL.movieList.Add(s);
				}
			}
			// The common set is followed by the Japanese or English set chosen by Instance.lang,
			// in whichever orientation the scene uses.
			if (Instance.lang == Language.Japanese)
			{
				foreach (string s in Setting.Main.DefineMovieJPResourceLandscape)
				{
					if (string.IsNullOrEmpty(s))
					{
						continue;
					}
					if (DL.movieList.Contains(s))
					{
						continue;
					}
					if (File.Exists(Application.persistentDataPath + @"/" + s + ".ogv"))
					{
						if (!DL.downloadBaseList.ContainsKey(s))
						{
							DL.downloadBaseList.Add(s, mUtil.DateTime2UnixTime(DateTime.UtcNow));
						}
					}
					else
					{
						DL.Count++;
						DL.movieList.Add(s);
					}
				}
			}
			else
			{
				foreach (string s in Setting.Main.DefineMovieENResourceLandscape)
				{
					if (string.IsNullOrEmpty(s))
					{
						continue;
					}
					if (DL.movieList.Contains(s))
					{
						continue;
					}
					if (File.Exists(Application.persistentDataPath + @"/" + s + ".ogv"))
					{
						if (!DL.downloadBaseList.ContainsKey(s))
						{
							DL.downloadBaseList.Add(s, mUtil.DateTime2UnixTime(DateTime.UtcNow));
						}
					}
					else
					{
						DL.Count++;
						DL.movieList.Add(s);
					}
				}
			}
		}
		else
		{
			foreach (string s in Setting.Main.DefineMovieResource)
			{
				if (string.IsNullOrEmpty(s))
				{
					continue;
				}
				if (DL.movieList.Contains(s))
				{
					continue;
				}
				if (File.Exists(Application.persistentDataPath + @"/" + s + ".ogv"))
				{

					if (!DL.downloadBaseList.ContainsKey(s))
					{
						DL.downloadBaseList.Add(s, mUtil.DateTime2UnixTime(DateTime.UtcNow));
					}
				}
				else
				{
					DL.Count++;
					DL.movieList.Add(s);
				}
			}
			if (Instance.lang == Language.Japanese)
			{
				foreach (string s in Setting.Main.DefineMovieJPResource)
				{
					if (string.IsNullOrEmpty(s))
					{
						continue;
					}
					if (DL.movieList.Contains(s))
					{
						continue;
					}
					if (File.Exists(Application.persistentDataPath + @"/" + s + ".ogv"))
					{

						if (!DL.downloadBaseList.ContainsKey(s))
						{
							DL.downloadBaseList.Add(s, mUtil.DateTime2UnixTime(DateTime.UtcNow));
						}
					}
					else
					{
						DL.Count++;
						DL.movieList.Add(s);
					}
				}
			}
			else
			{
				foreach (string s in Setting.Main.DefineMovieENResource)
				{
					if (string.IsNullOrEmpty(s))
					{
						continue;
					}
					if (DL.movieList.Contains(s))
					{
						continue;
					}
					if (File.Exists(Application.persistentDataPath + @"/" + s + ".ogv"))
					{

						if (!DL.downloadBaseList.ContainsKey(s))
						{
							DL.downloadBaseList.Add(s, mUtil.DateTime2UnixTime(DateTime.UtcNow));
						}
					}
					else
					{
						DL.Count++;
						DL.movieList.Add(s);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the character, item, music-art, background, artist, mode and ad lists. Names already
	/// in downloadList are skipped. A cached file moves its name into downloadList, and a missing
	/// one queues it once and counts it.
	/// </summary>
	public static void CreateImageList()
	{
		DL.charaList = new List<string>();

		foreach (KeyValuePair<string, FixedSetting.Equipment> pair in Setting.Equipment.Data)
		{
			if (string.IsNullOrEmpty(pair.Value.image))
			{
				continue;
			}

			// The cache file name replaces the extension, dot included, with "unity3d" and then
			// lowercases. "Chara01.png" becomes "chara01unity3d". The replacement is
			// case-sensitive, so ".PNG" stays in the name.
			string query = pair.Value.image.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

			if (DL.downloadList.Contains(pair.Value.image))
			{
				continue;
			}

			if (!File.Exists(Instance.CacheDataPath + @"/" + query))
			{
				if (!DL.charaList.Contains(pair.Value.image))
				{
					DL.Count++;
					DL.charaList.Add(pair.Value.image);
				}
			}
			else if (!DL.downloadList.Contains(pair.Value.image))
			{
				DL.downloadList.Add(pair.Value.image);
			}

			// The "L"-prefixed entry is checked against the same cache file as the plain image, so
			// the pair is always queued or marked present together.
			if (!File.Exists(Instance.CacheDataPath + @"/" + query))
			{
				if (!DL.charaList.Contains("L" + pair.Value.image))
				{
					DL.Count++;
					DL.charaList.Add("L" + pair.Value.image);
				}
			}
			else if (!DL.downloadList.Contains("L" + pair.Value.image))
			{
				DL.downloadList.Add("L" + pair.Value.image);
			}
		}

		DL.itemList = new List<string>();

		foreach (KeyValuePair<string, FixedSetting.Ability> pair in Setting.Ability.Data)
		{
			if (string.IsNullOrEmpty(pair.Value.image))
			{
				continue;
			}

			if (DL.downloadList.Contains(pair.Value.image))
			{
				continue;
			}

			string query = pair.Value.image.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

			if (File.Exists(Instance.CacheDataPath + @"/" + query))
			{
				if (!DL.downloadList.Contains(pair.Value.image))
				{
					DL.downloadList.Add(pair.Value.image);
				}
			}
			else if (!DL.itemList.Contains(pair.Value.image))
			{
				DL.Count++;
				DL.itemList.Add(pair.Value.image);
			}
		}

		DL.bgList = new List<string>();
		DL.musicList = new List<string>();

		foreach (KeyValuePair<string, FixedSetting.Music> pair in Setting.Music.Data)
		{
			// A track is planned only when all four images are named, and it is skipped entirely
			// once any of them is in downloadList.
			if (string.IsNullOrEmpty(pair.Value.music.thumb))
			{
				continue;
			}
			if (string.IsNullOrEmpty(pair.Value.music.thumbLand))
			{
				continue;
			}
			if (string.IsNullOrEmpty(pair.Value.music.gameBackground))
			{
				continue;
			}
			if (string.IsNullOrEmpty(pair.Value.music.gameLandground))
			{
				continue;
			}

			if (DL.downloadList.Contains(pair.Value.music.thumb))
			{
				continue;
			}

			if (DL.downloadList.Contains(pair.Value.music.thumbLand))
			{
				continue;
			}

			if (DL.downloadList.Contains(pair.Value.music.gameBackground))
			{
				continue;
			}

			if (DL.downloadList.Contains(pair.Value.music.gameLandground))
			{
				continue;
			}

			string query = null;

			// Landscape scenes plan the thumbnail, the landscape thumbnail and the landscape
			// background, while portrait scenes plan the portrait background. The thumbnail is
			// checked again below for both orientations, but the list check stops a second count.
			if (Instance.scene.isLandscape)
			{
				query = pair.Value.music.thumb.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

				if (!File.Exists(Instance.CacheDataPath + @"/" + query))
				{
					if (!DL.musicList.Contains(pair.Value.music.thumb))
					{
						DL.Count++;
						DL.musicList.Add(pair.Value.music.thumb);
					}
				}
				else if (!DL.downloadList.Contains(pair.Value.music.thumb))
				{
					DL.downloadList.Add(pair.Value.music.thumb);
				}

				query = pair.Value.music.thumbLand.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

				if (!File.Exists(Instance.CacheDataPath + @"/" + query))
				{
					if (!DL.musicList.Contains(pair.Value.music.thumbLand))
					{
						DL.Count++;
						DL.musicList.Add(pair.Value.music.thumbLand);
					}
				}
				else if (!DL.downloadList.Contains(pair.Value.music.thumbLand))
				{
					DL.downloadList.Add(pair.Value.music.thumbLand);
				}

				if (Instance.scene.isLandscape)
				{
					query = pair.Value.music.gameLandground.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

					if (!File.Exists(Instance.CacheDataPath + @"/" + query))
					{
						if (!DL.bgList.Contains(pair.Value.music.gameLandground))
						{
							DL.Count++;
							DL.bgList.Add(pair.Value.music.gameLandground);
						}
					}
					else if (!DL.downloadList.Contains(pair.Value.music.gameLandground))
					{
						DL.downloadList.Add(pair.Value.music.gameLandground);
					}
				}
			}

			query = pair.Value.music.thumb.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

			if (!File.Exists(Instance.CacheDataPath + @"/" + query))
			{
				if (!DL.musicList.Contains(pair.Value.music.thumb))
				{
					DL.Count++;
					DL.musicList.Add(pair.Value.music.thumb);
				}
			}
			else if (!DL.downloadList.Contains(pair.Value.music.thumb))
			{
				DL.downloadList.Add(pair.Value.music.thumb);
			}

			if (!Instance.scene.isLandscape)
			{
				query = pair.Value.music.gameBackground.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

				if (!File.Exists(Instance.CacheDataPath + @"/" + query))
				{
					if (!DL.bgList.Contains(pair.Value.music.gameBackground))
					{
						DL.Count++;
						DL.bgList.Add(pair.Value.music.gameBackground);
					}
				}
				else if (!DL.downloadList.Contains(pair.Value.music.gameBackground))
				{
					DL.downloadList.Add(pair.Value.music.gameBackground);
				}
			}
		}

		DL.artistList = new List<string>();

		foreach (KeyValuePair<string, FixedSetting.Artist> pair in Setting.Artist.Data)
		{
			if (string.IsNullOrEmpty(pair.Value.image))
			{
				continue;
			}

			if (DL.downloadList.Contains(pair.Value.image))
			{
				continue;
			}

			string query = pair.Value.image.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

			if (File.Exists(Instance.CacheDataPath + @"/" + query))
			{
				if (!DL.downloadList.Contains(pair.Value.image))
				{
					DL.downloadList.Add(pair.Value.image);
				}
			}
			else if (!DL.artistList.Contains(pair.Value.image))
			{
				DL.Count++;
				DL.artistList.Add(pair.Value.image);
			}
		}

		DL.modeList = new List<string>();

		for (int i = 0; i < Setting.Play.ModeImage.Length; i++)
		{
			if (string.IsNullOrEmpty(Setting.Play.ModeImage[i]))
			{
				continue;
			}

			if (DL.downloadList.Contains(Setting.Play.ModeImage[i]))
			{
				continue;
			}

			string query = Setting.Play.ModeImage[i].Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

			if (File.Exists(Instance.CacheDataPath + @"/" + query))
			{
				if (!DL.downloadList.Contains(Setting.Play.ModeImage[i]))
				{
					DL.downloadList.Add(Setting.Play.ModeImage[i]);
				}
			}
			else if (!DL.modeList.Contains(Setting.Play.ModeImage[i]))
			{
				DL.Count++;
				DL.modeList.Add(Setting.Play.ModeImage[i]);
			}
		}

		DL.adList = new List<string>();

		foreach (KeyValuePair<string, FixedSetting.Advertise> pair in Setting.Advertise.Data)
		{
			if (string.IsNullOrEmpty(pair.Value.ad.thumb))
			{
				continue;
			}

			if (DL.downloadList.Contains(pair.Value.ad.thumb))
			{
				continue;
			}

			string query = pair.Value.ad.thumb.Replace(".jpeg", "unity3d").Replace(".jpg", "unity3d").Replace(".png", "unity3d").ToLower();

			if (File.Exists(Instance.CacheDataPath + @"/" + query))
			{
				if (!DL.downloadList.Contains(pair.Value.ad.thumb))
				{
					DL.downloadList.Add(pair.Value.ad.thumb);
				}
			}
			else if (!DL.adList.Contains(pair.Value.ad.thumb))
			{
				DL.Count++;
				DL.adList.Add(pair.Value.ad.thumb);
			}
		}
	}

	/// <summary>
	/// Each track has a short clip, "S" plus the sound name, and a full one. Only the short clip's
	/// cache file is checked first. For example, "Song.mp3" maps to "ssong.unity3d". The full clip,
	/// "song.unity3d", is examined only when the short one is missing, and then goes to
	/// downloadList or fullSoundList.
	/// </summary>
	public static void CreateMusicList()
	{
		DL.soundList = new List<string>();

		DL.fullSoundList = new List<string>();

		foreach (KeyValuePair<string, FixedSetting.Music> pair in Setting.Music.Data)
		{
			if (string.IsNullOrEmpty(pair.Value.music.sound))
			{
				continue;
			}

			string query = ("S" + pair.Value.music.sound).Replace(".mp3", ".unity3d").ToLower();

			if (DL.downloadList.Contains("S" + pair.Value.music.sound))
			{
				continue;
			}

			if (File.Exists(Instance.CacheDataPath + @"/" + query))
			{
				if (!DL.downloadList.Contains("S" + pair.Value.music.sound))
				{
					DL.downloadList.Add("S" + pair.Value.music.sound);
				}
			}
			else
			{
				if (!DL.soundList.Contains("S" + pair.Value.music.sound))
				{
					DL.Count++;
					DL.soundList.Add("S" + pair.Value.music.sound);
				}

				if (DL.downloadList.Contains(pair.Value.music.sound))
				{
					continue;
				}

				query = pair.Value.music.sound.Replace(".mp3", ".unity3d").ToLower();

				if (DL.downloadList.Contains(pair.Value.music.sound))
				{
					continue;
				}

				if (File.Exists(Instance.CacheDataPath + @"/" + query))
				{
					if (!DL.downloadList.Contains(pair.Value.music.sound))
					{
						DL.downloadList.Add(pair.Value.music.sound);
					}
				}
				else if (!DL.fullSoundList.Contains(pair.Value.music.sound))
				{
					DL.Count++;
					DL.fullSoundList.Add(pair.Value.music.sound);
				}
			}
		}
	}

	/// <summary>
	/// Marks everything just planned as downloaded by merging the movie, image, background, ad and
	/// short-clip lists into downloadList without duplicates. The base lists and fullSoundList are
	/// not merged, and nothing is saved to PlayerPrefs here. The lists must already exist, so both
	/// Create passes have to run first.
	/// </summary>
	public static void DownloadedAllList()
	{
		foreach (string s in DL.movieList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}

		foreach (string s in DL.charaList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}

		foreach (string s in DL.itemList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}

		foreach (string s in DL.musicList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}

		foreach (string s in DL.artistList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}

		foreach (string s in DL.bgList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}

		foreach (string s in DL.modeList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}

		foreach (string s in DL.adList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}

		foreach (string s in DL.soundList)
		{
			if (string.IsNullOrEmpty(s))
			{
				continue;
			}

			if (!DL.downloadList.Contains(s))
			{
				DL.downloadList.Add(s);
			}
		}
	}

	// =============================================================================
	// Unity AppStore Method

	public static void chkItemUnity(GameObject target, string functionID, string localid, Dictionary<string, object> res, IEnumerator error, bool isSave)
	{
		// A BillingStatus record is written to the encrypted store before processing starts, and
		// only chkItemEnd or the Android send step removes it. A failed run therefore leaves the
		// record in place. Stamina purchases store maxStamina; all others store maxPrizm.
		ZMonoSingleton<ZDatabase>.instance.WriteEnc(mUtil.sha256("BillingStatus"), mUtil.CreateBillingStatus(localid, res, User.AuthID, (localid == "stamina_full" ? User.maxStamina : User.maxPrizm)));

		Thread.load = chkItemUnityProcess(target, functionID, localid, res, error, isSave);
	}

	public static IEnumerator chkItemUnityProcess(GameObject target, string functionID, string localid, Dictionary<string, object> res, IEnumerator error, bool isSave)
	{
		// Updates the local balance, optionally logs the purchase, then saves the user. Any
		// exception calls User.Reburt, clears the purchase flag and hands the caller's error
		// coroutine to Thread.main.
		try
		{
			prizmUpdate(localid);

			if(isSave)
			{
				Setting.Bucket.SetPurchaseLog(localid, string.Empty, string.Empty, string.Empty);
			}

			prizmPaymentUpdate(localid);

			User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);

		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
			User.Reburt();
			Status.unset(Setting.Flag.Process.PurchaseProcess);
			if (error != null)
			{
				Thread.main = error;
			}
			yield break;
		}

		// Runs only when the try block finished without an exception.
		Thread.main = chkItemEnd(target, functionID, localid, res);

	}

	// =============================================================================
	// iPhone AppStore Method

	public static void chkItemIPhone(GameObject target, string functionID, string localid, Dictionary<string, object> res, IEnumerator error, bool isSave)
	{
		ZMonoSingleton<ZDatabase>.instance.WriteEnc(mUtil.sha256("BillingStatus"), mUtil.CreateBillingStatus(localid, res, User.AuthID, (localid == "stamina_full" ? User.maxStamina : User.maxPrizm)));

		Thread.load = chkItemIPhoneProcess(target, functionID, localid, res, error, isSave);
	}

	/// <summary>
	/// Same steps as the Unity path, including the local prizmUpdate before the user is saved.
	/// </summary>
	public static IEnumerator chkItemIPhoneProcess(GameObject target, string functionID, string localid, Dictionary<string, object> res, IEnumerator error, bool isSave)
	{
		try
		{

			prizmUpdate(localid);

			if(isSave)
			{
				Setting.Bucket.SetPurchaseLog(localid, string.Empty, string.Empty, string.Empty);
			}

			prizmPaymentUpdate(localid);

			User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);

		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
			User.Reburt();
			Status.unset(Setting.Flag.Process.PurchaseProcess);
			if (error != null)
			{
				Thread.main = error;
			}
			yield break;
		}
		Debug.Log("Update OK");

		Thread.main = chkItemEnd(target, functionID, localid, res);
	}

	/// <summary>
	/// Final step of every successful purchase. It removes the billing record, clears the stored
	/// transactions, ends the purchase state and shows a toast. It then calls functionID on the
	/// target with the product ID.
	/// </summary>
	public static IEnumerator chkItemEnd(GameObject target, string functionID, string localid, Dictionary<string, object> res)
	{
		Debug.Log("Clear OK");
		ZMonoSingleton<ZDatabase>.instance.RemoveField(mUtil.sha256("BillingStatus"));
		Unibiller.clearTransactions();
		Status.unset(Setting.Flag.Process.PurchaseProcess);
		Toast.show(Localization.Get("PrizmBoartAtToast"));
		if (target != null)
		{
			target.SendMessage(functionID, localid);
		}
		yield break;
	}

	// =============================================================================
	// Android AppStore Method

	public static void chkItemAndroid(GameObject target, string functionID, string localid, Dictionary<string, object> res, IEnumerator error = null, bool isSave = false)
	{
		ZMonoSingleton<ZDatabase>.instance.WriteEnc(mUtil.sha256("BillingStatus"), mUtil.CreateBillingStatus(localid, res, User.AuthID, (localid == "stamina_full" ? User.maxStamina : User.maxPrizm)));

		Thread.load = chkItemAndroidDataReady(target, functionID, localid, res, error, isSave);
	}

	/// <summary>
	/// The Android path does not call prizmUpdate. This step only logs the purchase when asked to;
	/// a missing productId, orderId or purchaseToken makes the cast throw and takes the error path.
	/// </summary>
	public static IEnumerator chkItemAndroidDataReady(GameObject target, string functionID, string localid, Dictionary<string, object> res, IEnumerator error, bool isSave)
	{
		try
		{
			if (isSave)
			{
				Setting.Bucket.SetPurchaseLog(localid, (string)res["productId"], (string)res["orderId"], (string)res["purchaseToken"]);
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
			User.Reburt();
			if (error != null)
			{
				Thread.main = error;
			}
			Status.unset(Setting.Flag.Process.PurchaseProcess);
			yield break;
		}

		Debug.Log("Update OK");

		Thread.main = chkItemAndroidDataSend(target, functionID, localid, res, error);
	}

	public static IEnumerator chkItemAndroidDataSend(GameObject target, string functionID, string localid, Dictionary<string, object> res, IEnumerator error)
	{
		// Sends the order details to the "GoogleInApps" endpoint. The developerPayload defaults to
		// empty, and isTest is "1" in test or demo mode. The max value is sent as text through
		// string concatenation, so a maximum of 300 is sent as "300".
		LoadData mod = Instance.gameObject.AddComponent<LoadData>().init("GoogleInApps", "GoogleInApps", new Dictionary<string, object>()
			{
				{ "order", (string)res["productId"] },
				{ "order_id", (string)res["orderId"] },
				{ "package", (string)res["packageName"] },
				{ "order_token", (string)res["purchaseToken"] },
				{ "order_payload", res.ContainsKey("developerPayload") ? (string)res["developerPayload"] : string.Empty },
				{ "isTest", Instance.scene.TestMode || Instance.scene.DemoMode ? "1" : "0" },
				{ "lang", Instance.lang == Language.Japanese ? "JP" : "EN"},
				{ "user", User.AuthID },
				{ "maxPrizm", (localid == "stamina_full" ? string.Empty + User.maxStamina : string.Empty + User.maxPrizm) }
			}
		, "GoogleInApps", true);
		double time = Time.time;
		// Waits until a response is stored and no longer in progress, checking each frame for a
		// timeout on the mTimeManager clock or a request error.
		while (!Asset.query.ContainsKey("GoogleInApps") || Progress.chk("GoogleInApps"))
		{
			yield return null;
			
			if (time + Setting.Common.TimeoutTime < Time.time || mod.isError)
			{
				if (error != null)
				{
					Thread.main = error;
				}
				Status.unset(Setting.Flag.Process.PurchaseProcess);
				yield break;
			}
		}

		int status = 0;

		Loading.hidden(false, true);

		// A missing, empty or non-numeric reply queues this same send step again on Thread.main.
		// It also calls functionID on the target with an empty string, so the target is told once
		// for each retry.
		if (!Asset.query.ContainsKey("GoogleInApps") || string.IsNullOrEmpty(Asset.query["GoogleInApps"]) || !int.TryParse(Asset.query["GoogleInApps"], out status))
		{
			Thread.main = chkItemAndroidDataSend(target, functionID, localid, res, error);
			if (target != null)
			{
				target.SendMessage(functionID, string.Empty);
			}
		}
		else if (int.Parse(Asset.query["GoogleInApps"]) > 0)
		{
			Debug.Log("Update NG");
			ZMonoSingleton<ZDatabase>.instance.RemoveField(mUtil.sha256("BillingStatus"));
			Thread.main = chkItemEnd(target, functionID, localid, res);
		}
		else
		{
			ZMonoSingleton<ZDatabase>.instance.RemoveField(mUtil.sha256("BillingStatus"));
			Thread.load = updateItemAndroid(target, functionID, localid, res, error);
		}
	}


	/// <summary>
	/// Refreshes the user rather than updating it, which is the only user change on the Android
	/// path. Failures follow the same Reburt and error-coroutine route as the other stores.
	/// </summary>
	public static IEnumerator updateItemAndroid(GameObject target, string functionID, string localid, Dictionary<string, object> res, IEnumerator error)
	{
		//ここで入金
		try
		{
			prizmPaymentUpdate(localid);

			User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);

		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
			User.Reburt();
			Status.unset(Setting.Flag.Process.PurchaseProcess);
			if (error != null)
			{
				Thread.main = error;
			}
			yield break;
		}

		Debug.Log("Update OK");
		
		Thread.main = chkItemEnd(target, functionID, localid, res);
	}

	// Screen resize

	public void ResizeScreen(float height)
	{
		// Landscape scenes keep their camera size. In portrait, a screen height of 1920 with a
		// height argument of 960 gives an orthographic size of 2. The argument must be nonzero.
		if (Instance.scene.isLandscape)
			return;

		mainCamera.orthographicSize = UnityEngine.Screen.height / height;

		if(Instance.Background != null)
		{
			Instance.Background.resize(height);
		}
	}

	/// <summary>
	/// isSave picks what follows a successful reading: 1 saves the user's meta data, 2 stores the
	/// point in User.location, and the default -1 only logs it.
	/// </summary>
	public IEnumerator LocationStart(int isSave = -1) {

		if (!Input.location.isEnabledByUser)
		{
			Debug.Log("MyLocation: Don't Enable");
			yield break;
		}

		Input.location.Start();
		// Waits up to 360 frames for the service to leave the initializing state, so the real time
		// limit depends on the frame rate.
		int maxWait = 360;
		while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
		{
			yield return null;
			maxWait--;
		}

		if (maxWait < 1)
		{
			Debug.Log("MyLocation: Time out");
			yield break;
		}

		if (Input.location.status == LocationServiceStatus.Failed)
		{
			Debug.Log("MyLocation: Faild");
			yield break;
		}

		mUtil.SetLocation();

		if(isSave == 1)
		{
			User.UpdateMetaInMain(KiiWrapper.SaveLevel.Save);
		}
		if(isSave == 2)
		{
			// Uses the Instance coordinates that mUtil.SetLocation has just been called to fill.
			User.location = new KiiGeoPoint(Instance.Latitude, Instance.Longitude);
		}

		Debug.Log("MyLocation: " + Instance.Latitude + " " + Instance.Longitude);

		// Stops the service after a successful reading, so each call takes one reading.
		Input.location.Stop();
	}

	// Update is called once per frame

	void Update()
	{
		// Advances the shared clock first, so code later in the frame sees the updated time.
		Time.timeUpdate();

		undateTestModule();

		// Only one WWW is disposed per frame, which spreads the cost out; three queued objects
		// take three frames.
		if (Instance.disposeQueue.Count > 0)
		{
			WWW www = Instance.disposeQueue.Dequeue();
			if (www != null)
			{
				www.Dispose();
			}
			www = null;
		}
	}

	/// <summary>
	/// Runs after all Update calls, so any movement of the UI camera during the frame is undone
	/// before rendering.
	/// </summary>
	private void LateUpdate()
	{
		this.uiCamera.transform.localPosition = Vector3.zero;
		this.uiCamera.transform.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Lobi replies by calling a method named by string on the object named Instance.name, so the
	/// callback names must match these methods. The first call per game submits the score, and
	/// LobiCallBack then fetches the rank. Later calls fetch the rank directly.
	/// </summary>
	public void UserCheckCallback(string message)
	{
		// isReady stays false until RankingCallBack has read a complete reply.
		Game.isReady = false;
		if (!Game.isUpdate)
		{
			LobiRankingAPIBridge.SendRanking(Instance.name, "LobiCallBack", Game.music.ID, (long)Game.battle.playPoint);
			Game.isUpdate = true;
		}
		else
		{
			LobiRankingAPIBridge.GetRanking(Instance.name, "RankingCallBack", Game.music.ID, Mode.setting.SortModeLobi, LobiRankingAPIBridge.RankingCursorOrigin.Self, 1, 1);
		}
	}

	public void LobiCallBack(string msg)
	{
		LobiRankingAPIBridge.GetRanking(Instance.name, "RankingCallBack", Game.music.ID, Mode.setting.SortModeLobi, LobiRankingAPIBridge.RankingCursorOrigin.Self, 1, 1);
	}

	public void RankingCallBack(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return;
		}

		// Requires a "result" object that contains a "self_order" key, then walks the "orders"
		// list. Rank and score come from the entry whose "is_self" is nonzero. Any missing layer
		// returns early and leaves isReady false.
		IDictionary result = (IDictionary)MiniJSON.Json.Deserialize(json);

		if (!result.Contains("result"))
		{
			return;
		}

		IDictionary resultResult = (IDictionary)result["result"];

		if (!resultResult.Contains("self_order"))
		{
			return;
		}

		List<object> selfOrder = (List<object>)resultResult["orders"];

		foreach (IDictionary instance in selfOrder)
		{
			if (instance == null)
			{
				continue;
			}

			if (!instance.Contains("is_self"))
			{
				continue;
			}

			// The numeric fields arrive as strings and are parsed, so a non-numeric value throws.
			if (int.Parse((string)instance["is_self"]) == 0)
			{
				continue;
			}

			if (instance.Contains("rank"))
			{
				Game.rankingNum = int.Parse((string)instance["rank"]);
			}

			if (instance.Contains("score"))
			{
				Game.rankingPoint = long.Parse((string)instance["score"]);
			}
		}

		// Set even when no entry was marked as self, in which case the previous rank and score
		// stay as they were.
		Game.isReady = true;
	}

	// =============================================================================
	// Instance Close
	public virtual void close()
	{

	}

	public virtual void close(string mode)
	{

	}

	// =============================================================================
	// Instance Release
	public virtual void exit()
	{

	}

	public virtual void exit(string mode)
	{

	}

	public virtual void finish(string mode)
	{

	}
}
