/*
 * Drives the title screen, from loading its assets and playing the title movie, through login or
 * new-account creation, to handing control to the chosen mode or the tutorial game. Each user step
 * opens a window that is given this object and the name of a method here, such as setName or
 * setTermConfimation, which then checks the pressed button id. Long work runs as iterators placed
 * in the mResource.Thread main, load and calc slots rather than through direct StartCoroutine
 * calls. Either login coroutine ends in startProcess, which sets up billing, the Lobi account,
 * downloads and image preloading, then fades out and calls finish or setTutorial. The global
 * FirstProcess flag and the isError field keep a login run from starting twice or continuing after
 * an error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kayac.Lobi.SDK;

public class TitleController : MainController {
	/// <summary>
	/// Set by showError. While it is true, later showError calls do nothing and the login
	/// coroutines stop before startProcess. init clears it when it replays the movie.
	/// </summary>
	private bool isError = false;
	/// <summary>
	/// Set once the new-user tutorial choice has been answered, so startProcess does not ask again.
	/// It also keeps a demo-mode override of mode from replacing the mode picked there.
	/// </summary>
	private bool isInfomation = false;
	private bool isLoading = false;
	/// <summary>
	/// Set when the user confirms auto reset or when the server data carries AutoReset. The login
	/// coroutines then reset the Kii cache, and startProcess clears tower and game data and falls
	/// back to the top mode.
	/// </summary>
	private bool isAutoReset = false;
	/// <summary>
	/// Last name the user typed. The name window reopens with it, or with a generated 4-character
	/// code when it is empty, and setSPConfimation passes it on as the login user name.
	/// </summary>
	private string tmpName;
	/// <summary>
	/// Mode to enter after the title. chk treats only Game differently. finish and exitProcess turn
	/// Title into Play before switching.
	/// </summary>
	public ModeData.Mode		mode;
	private TitleButtonIT		titleButton;
	private GenericButton		registerButton;
	protected CharaData			userData;
	protected TitleMovie titleMovie;
	/// <summary>
	/// Prewarmed in init as a fade from the current BGM volume down to 0. startProcess plays it
	/// only when heading to the tutorial or to Game.
	/// </summary>
	protected EffectController<Fade> bgmFade;

	/// <summary>
	/// Set by LobiCallBack. startProcess polls it while waiting on the Lobi signup and name update.
	/// </summary>
	public bool LobiUpdated;
	/// <summary>
	/// Polled during those same Lobi waits; when it is true, the wait ends with an InvalidData
	/// error.
	/// </summary>
	public bool LobiError;

	/// <summary>
	/// Loads sound and title assets and stops early if either asset load reports an error. It then
	/// sets SceneProcess and registers this controller with the push, loading and command managers.
	/// For Guest_Login and PassReset the screen stays covered and a guest login starts at once;
	/// every other mode plays the title movie and waits for input.
	/// </summary>
	public IEnumerator init(ModeData.Mode mode) {
		this.mode = mode;
		isAutoReset = false;

		isRestart = mResource.Instance.startObject(ModeData.Mode.Title, this, transform, Setting.Title.DefineResource);
		mResource.Asset.loadSound(Setting.Main.DefineSoundResource);
		// showError is passed as an unstarted iterator. Its body, which sets isError and opens the
		// error window, runs only if the loader iterates it.
		yield return StartCoroutine(mAsset.loadAssetAudio(Setting.Main.DefineAssetSoundResource, showError("network related exception")));
		if(mAsset.loadAssetError) {
			yield break;
		}
		yield return StartCoroutine(mComponent.loadAsset(Setting.Title.DefineAssetResource, showError("network related exception")));
		if(mComponent.loadAssetError) {
			yield break;
		}
		// Stays set until startProcess finishes its fade, marking the title scene as busy.
		mResource.Status.set(Setting.Flag.Process.SceneProcess, true, mStatus.Type.Global);

		// A movie left by an earlier init on this object is removed first, so re-entering the
		// title never stacks two movies.
		if(titleMovie != null && titleMovie.gameObject != null) {
			Destroy(titleMovie.gameObject);
		}
		mResource.Instance.Background.reset();

		// Clears the scene error flag that keyDownBack and startProcess test, so an error from a
		// previous run does not stop this one.
		mResource.Instance.scene.isError = false;
		mResource.PushManager.titleController = this;
		mResource.Loading.titleController = this;
		if(mResource.CommandManager != null) {
			mResource.CommandManager.titleController = this;
		}

		// chk is false only for Game. That case takes the else branch, which sets up the movie the
		// same way as the non-guest modes here.
		if(chk(this.mode)) {
			if(this.mode == ModeData.Mode.Guest_Login || this.mode == ModeData.Mode.PassReset) {
				// The front fade is shown fully opaque, so the title stays hidden while the guest
				// data loads below.
				mResource.Instance.fadeFront.cachedGameObject.SetActive(true);
				mResource.Instance.fadeFront.alpha = 1f;
			}else {
				// Runs returnAnimation when coming back to the title or when the front fade is
				// still visible, so the screen fades in from black.
				if(mResource.Status.chk(Setting.Flag.Process.TitleReturn) || mResource.Instance.fadeFront.cachedGameObject.activeSelf) {
					mResource.Thread.main = returnAnimation();
				}
				bgmFade = EffectController<Fade>.Prewarm(mResource.Instance.gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));

				titleMovie = TitleMovie.Initialize(this, transform);

				// After an error or a TitleRestart request, the movie plays once with PlayOneShot
				// instead of the normal Play. Both flags are cleared, so the next entry plays
				// normally.
				if(isError || mResource.Status.chk(Setting.Flag.State.TitleRestart)) {
					isError = false;
					mResource.Status.unset(Setting.Flag.State.TitleRestart);
					titleMovie.PlayOneShot();
				}else {
					titleMovie.Play();
				}
			}
		}else {
			if(mResource.Status.chk(Setting.Flag.Process.TitleReturn) || mResource.Instance.fadeFront.gameObject.activeSelf) {
				mResource.Thread.main = returnAnimation();
			}
			bgmFade = EffectController<Fade>.Prewarm(mResource.Instance.gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));

			titleMovie = TitleMovie.Initialize(this, transform);

				if(isError || mResource.Status.chk(Setting.Flag.State.TitleRestart)) {
					isError = false;
					mResource.Status.unset(Setting.Flag.State.TitleRestart);
					titleMovie.PlayOneShot();
				}else {
					titleMovie.Play();
				}

		}

		// Guest_Login and PassReset skip the start button. They show loading, set the tempo for
		// the Mode.None main BGM, start the clock, and play that BGM with its intro after
		// Tick2Time(480). They then schedule the guest-login path.
		if(this.mode == ModeData.Mode.Guest_Login || this.mode == ModeData.Mode.PassReset) {
			mResource.Progress.set("TitleProcess");
			mResource.Loading.show(Localization.Get("LoadingData"), "TitleProcess", true, true);
			mResource.Tempo.value = Setting.Sound.BGMTempo[Setting.Sound.BGMInit[ModeData.Mode.None]["main"]];
			mResource.Time.start();
			mResource.Audio.setAudioVolume();
			StartCoroutine(mResource.Audio.bgmPlay(Setting.Sound.BGMInit[ModeData.Mode.None]["main"], Setting.Sound.BGMInit[ModeData.Mode.None]["intro"], mResource.Time.Tick2Time(480)));
			mResource.Thread.main = dataLoadProcess(true);
		}
	}

	/// <summary>
	/// Fades fadeFront from 255 to 0 over FinishTime, stepping the effect with c() each frame while
	/// chk() reports it running. It then clears TitleReturn and calls Instance.Enable(false).
	/// </summary>
	public IEnumerator returnAnimation() {
		mResource.Instance.fadeOut.Play(
			mResource.Instance.fadeFront.cachedGameObject,
			mResource.Instance.fadeFront.cachedTransform,
			Setting.Game.Start.FinishTime,
			mResource.Instance.fadeOut.clone.set(mResource.Instance.fadeFront, 255, 0, mTransform.EASETYPE.NONE)
		);
		while(mResource.Instance.fadeOut.chk()) {
			mResource.Instance.fadeOut.c();
			yield return null;
		}
		mResource.Status.unset(Setting.Flag.Process.TitleReturn);
		mResource.Instance.Enable(false);
	}

	public void autoResetMode() {
		// The answer goes to autoResetModeConfimation.
		WindowController.Init("UserNameError", new ErrorWindow(gameObject, "autoResetModeConfimation", Localization.Get("Confimation"), Localization.Get("AutoResetMode"), new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// "no" re-enables the movie and sets Control.Enable, so the back key can exit again. "yes"
	/// marks the auto reset and enters the normal start path.
	/// </summary>
	public void autoResetModeConfimation(string mode) {
		if(mode != "yes") {
			titleMovie.enabled = true;
			mResource.Status.set(Setting.Flag.Control.Enable);
			return;
		}
		isAutoReset = true;
		setStart("start");
	}

	/// <summary>
	/// Entry point for the start and register actions; setCommand and autoResetModeConfimation also
	/// call it. mode is cast to string, so a non-string argument throws. An empty value, or a run
	/// already in progress, only re-enables the movie.
	/// </summary>
	public void setStart(object mode) {
		if(string.IsNullOrEmpty((string)mode)) {
			if(titleMovie != null) {
				titleMovie.setEnable();
			}
			return;
		}

		// FirstProcess stays set for the whole login run. showError, finish, setTutorial,
		// setNameIEnumerator and a refused new term clear it, so until then a second press is
		// ignored.
		if(mResource.Status.chk(Setting.Flag.Process.FirstProcess)) {
			if(titleMovie != null) {
				titleMovie.setEnable();
			}
			return;
		}

		if((string)mode == "start") {
			// With a stored access token, the user logs in automatically through
			// dataLoadProcess(false). Without one, name entry starts the account-creation chain
			// setName, setNameConfimation, setTermConfimation and setSPConfimation.
			if(KiiLoaderLogin.isAccessToken()) {
				mResource.Progress.set("TitleProcess");
				mResource.Loading.show(Localization.Get("LoadingData"), "TitleProcess", true, true);
				// FirstProcess is set before the reachability check; on the offline path,
				// showError clears it again.
				mResource.Status.set(Setting.Flag.Process.FirstProcess);
				if(Application.internetReachability == NetworkReachability.NotReachable) {
					mResource.Thread.main = showError(Localization.Get("network related exception"));
					return;
				}
				mResource.Thread.main = dataLoadProcess(false);
			}else {
				mResource.Loading.hidden(false, true);
				WindowController.Init("NameEdit", new TextWindow(gameObject, "setName", Setting.Title.FormList["Name"], Setting.Title.FormList["Name"].title, Setting.Title.FormList["Name"].infomation, (string.IsNullOrEmpty(tmpName) ? mUtil.GenerateCode(4) : tmpName), new mButton("close", Localization.Get("OK")), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
			}
		}else if((string)mode == "register") {
			mResource.Audio.audioPlay("Click01");
			mResource.Status.set(Setting.Flag.Process.FirstProcess);
			mResource.Progress.set("TitleProcess");
			mResource.Loading.show(Localization.Get("LoadingData"), "TitleProcess", true, true);
			mResource.Thread.main = dataLoadProcess(true);
		}
	}

	/// <summary>
	/// Checks the typed name. Empty input, or a run already in progress, only re-enables the movie.
	/// A name must be 2 to 8 characters long: "A" fails with the 2 and 8 limits filled into the
	/// message, while "Abc" passes. A non-empty result from NGWordCheck is the word that was found,
	/// and it is shown in the error. Otherwise the name goes to confirmation.
	/// </summary>
	public void setName(string name) {
		if(string.IsNullOrEmpty(name)) {
			if(titleMovie != null) {
				titleMovie.setEnable();
			}
			return;
		}

		if(mResource.Status.chk(Setting.Flag.Process.FirstProcess)) {
			if(titleMovie != null) {
				titleMovie.setEnable();
			}
			return;
		}

		mResource.Loading.hidden(false, true);

		if(name.Length < 2 || name.Length > 8) {
			if(!string.IsNullOrEmpty(name)) {
				tmpName = name;
			}
			// The single "start" button leads to resetName, which reopens name entry holding the
			// rejected name.
			WindowController.Init("UserNameError", new ErrorWindow(gameObject, "resetName", Localization.Get("ERROR"), string.Format(Localization.Get("InputInvalidUserName"), 2, 8), new mButton("start", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		}else if(!string.IsNullOrEmpty(mUtil.NGWordCheck(name))) {
			if(!string.IsNullOrEmpty(name)) {
				tmpName = name;
			}
			WindowController.Init("UserNameError", new ErrorWindow(gameObject, "resetName", Localization.Get("ERROR"), string.Format(Localization.Get("NGWordUserName"), mUtil.NGWordCheck(name)), new mButton("start", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		}else {
			// The narrowed form is what the user confirms and what later becomes the login user
			// name.
			name = mUtil.String2Narrow(name);
			tmpName = name;
			WindowController.Init("UserNameConfimation", new ErrorWindow(gameObject, "setNameConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("InputUserNameConfimation"), tmpName), new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// "yes" opens the terms page, which answers to setTermConfimation. Any other answer returns to
	/// name entry with the last name.
	/// </summary>
	public void setNameConfimation(string mode) {
		mResource.Loading.hidden(false, true);
		if(mode == "yes") {
			WindowController.Init("TermView", new WebViewWindow(gameObject, "setTermConfimation", Setting.www.TermURL, new mButton("yes", Localization.Get("AGREE")), new mButton("no", Localization.Get("DISAGREE"))), WindowController.WindowOption.Show);
		}else {
			WindowController.Init("NameEdit", new TextWindow(gameObject, "setName", Setting.Title.FormList["Name"], Setting.Title.FormList["Name"].title, Setting.Title.FormList["Name"].infomation, (string.IsNullOrEmpty(tmpName) ? mUtil.GenerateCode(4) : tmpName), new mButton("close", Localization.Get("OK")), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Once the terms are agreed, the smart pass explanation is shown only when scene.isSmartPath
	/// is set. Otherwise the flow continues as if that window had been answered "yes".
	/// </summary>
	public void setTermConfimation(string mode) {
		if(mode != "yes") {
			if(titleMovie != null) {
				titleMovie.setEnable();
			}
			return;
		}
		if(mResource.Instance.scene.isSmartPath) {
			WindowController.Init("UserCreateInfomation", new MessageWindow(gameObject, "setSPConfimation", Localization.Get("SmartPassTitle"), Localization.Get("SmartPassExplain"), new mButton("yes", Localization.Get("ConfimationYes"), "SubmitIcon"), new mButton("no", Localization.Get("ConfimationNo"), "CloseIcon")), WindowController.WindowOption.Show);
		}else {
			setSPConfimation("yes");
		}
	}

	/// <summary>
	/// Creates the new account. It sets the login name, marks FirstProcess, shows creating progress
	/// and stops with an error when offline. It then wipes PlayerPrefs and ZDatabase, keeping only
	/// the billing status and the two download lists, and starts an automatic login.
	/// </summary>
	public void setSPConfimation(string mode) {
		if(mode != "yes") {
			if(titleMovie != null) {
				titleMovie.setEnable();
			}
			return;
		}

		KiiLoaderLogin.UserName = tmpName;
		mResource.Status.set(Setting.Flag.Process.FirstProcess);
		mResource.Progress.set("TitleCreateProcess");
		mResource.Loading.show(Localization.Get("CreatingData"), "TitleCreateProcess", true, true);
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			mResource.Thread.main = showError(Localization.Get("network related exception"));
			return;
		}

		// These three values are read before the wipe. A value that is missing or empty stays null
		// and is not written back.
		string BillingStatus = null;
		string DownloadList = null;
		string BaseDownloadList = null;
		if(!string.IsNullOrEmpty(ZDatabase.instance.ReadEncString(mUtil.sha256("BillingStatus")))) {
			BillingStatus = ZDatabase.instance.ReadEncString(mUtil.sha256("BillingStatus"));
		}
		if(PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.DownloadList))) {
			DownloadList = PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.DownloadList));
		}
		if(PlayerPrefs.HasKey(mUtil.sha256(Setting.Flag.State.BaseDownloadList))) {
			BaseDownloadList = PlayerPrefs.GetString(mUtil.sha256(Setting.Flag.State.BaseDownloadList));
		}

		// Every PlayerPrefs key and every ZDatabase field is dropped at this point; only the three
		// values read above are written back.
		PlayerPrefs.DeleteAll();

		ZDatabase.instance.RemoveAllFields();
		mResource.Mode.loaddata();
		if(!string.IsNullOrEmpty(DownloadList)) {
			// Keys are SHA-256 hashes of the setting names, the same form used when reading them
			// above.
			PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList), DownloadList);
			PlayerPrefs.Save();
		}
		if(!string.IsNullOrEmpty(BaseDownloadList)) {
			PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.BaseDownloadList), BaseDownloadList);
			PlayerPrefs.Save();
		}
		if(!string.IsNullOrEmpty(BillingStatus)) {
			ZDatabase.instance.WriteEnc(mUtil.sha256("BillingStatus"), BillingStatus);
		}
		mResource.Mode.loaddata();
		mResource.Thread.main = dataLoadProcess(false);
	}

	/// <summary>
	/// Used when an automatic login fails with a non-network exception. It clears FirstProcess and
	/// shows DataInvalid, whose button leads to resetName so the user can enter a name again.
	/// </summary>
	public IEnumerator setNameIEnumerator() {
		mResource.Status.unset(Setting.Flag.Process.FirstProcess);
		WindowController.Init("UserNameError", new ErrorWindow(gameObject, "resetName", Localization.Get("ERROR"), Localization.Get("DataInvalid"), new mButton("start", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		yield break;
	}

	/// <summary>
	/// "start" reopens the name window with tmpName, or with a generated code when it is empty; any
	/// other answer re-enables the movie.
	/// </summary>
	public void resetName(string mode) {
		if(mode != "start") {
			if(titleMovie != null) {
				titleMovie.setEnable();
			}
			return;
		}

		WindowController.Init("NameEdit", new TextWindow(gameObject, "setName", Setting.Title.FormList["Name"], Setting.Title.FormList["Name"].title, Setting.Title.FormList["Name"].infomation, (string.IsNullOrEmpty(tmpName) ? mUtil.GenerateCode(4) : tmpName), new mButton("close", Localization.Get("OK")), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Only picks which login coroutine goes into the load slot: true means guest login, false
	/// means automatic login.
	/// </summary>
	private IEnumerator dataLoadProcess(bool isRegister) {
		if(isRegister) {
			mResource.Thread.load = communicateProcessRegister();
		}else {
			mResource.Thread.load = communicateProcess();
		}
		yield return null;
	}

	/// <summary>
	/// Logs in automatically and builds mResource.User. It stops at maintenance, or shows the
	/// update window when the server's versionAndroid is above AppVersion. It then runs version
	/// cleanup and builds the character data. Only yield break appears inside the try, because C#
	/// allows no yield return in a try that has a catch, so the whole login runs in one step.
	/// </summary>
	private IEnumerator communicateProcess() {
		try {
			if(isAutoReset) {
				KiiCacheSystem.ResetFile();
			}

			KiiWrapperUser json = KiiLoaderLogin.AutoLogin();
			mResource.User = new UserData(json);
			mResource.Progress.set("TitleCreateProcess", 0.5f);

			if(mResource.User.isMentainance) {
				mResource.Thread.main = showError(Localization.Get("MentainanceNow"));
				yield break;
			}
			if(mResource.User.versionAndroid > mResource.Instance.scene.AppVersion) {
				mResource.Thread.main = updateConfimation();
				yield break;
			}
			versionUpProcess();

			mResource.User.charaData = CharaData.GetCharaData(mResource.User.meta, mResource.User.maxEquipSet);
			// The server's AutoReset flag is cleared and saved. The request is carried in
			// isAutoReset so that startProcess clears local game data.
			if(mResource.User.AutoReset || isAutoReset) {
				mResource.User.AutoReset = false;
				isAutoReset = true;
				mResource.User.Update(KiiWrapper.SaveLevel.Save);
			}

		}catch(KiiCorp.Cloud.Storage.NetworkException e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}catch(System.Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = setNameIEnumerator();
			yield break;
		}
		// An error shown meanwhile, for example by the back key while loading, stops the chain
		// here.
		if(!isError) {
			mResource.Thread.main = startProcess(false);
		}
	}

	/// <summary>
	/// For user data version 8 or lower, removes 13 cached bundles: i runs from 0 to 12 inclusive
	/// and is formatted with three digits, so i = 5 gives g005.unity3d. It then saves the user.
	/// </summary>
	private void versionUpProcess() {
		Debug.Log("Version: " + mResource.User.version);
		if(mResource.User.version <= 8) {
			for(int i = 0; i <= 12; i++) {
				mUtil.CacheDirectryDelete(mResource.Instance.CacheDataPath, string.Format("g{0:000}.unity3d", i));
			}
			mResource.User.Update(KiiWrapper.SaveLevel.Save);
		}

	}

	/// <summary>
	/// Same as communicateProcess but with a guest login, progress steps of 0.85 and 1, and no
	/// fallback to name entry: every exception is shown as an error. It ends in startProcess(true),
	/// which skips the tutorial, terms and download steps.
	/// </summary>
	private IEnumerator communicateProcessRegister() {
		try {
			if(isAutoReset) {
				KiiCacheSystem.ResetFile();
			}
			KiiWrapperUser json = KiiLoaderLogin.GuestLogin();
			mResource.User = new UserData(json);
			mResource.Progress.set("TitleCreateProcess", 0.85f);
			if(mResource.User.isMentainance) {
				mResource.Thread.main = showError(Localization.Get("MentainanceNow"));
				yield break;
			}
			if(mResource.User.versionAndroid > mResource.Instance.scene.AppVersion) {
				mResource.Thread.main = updateConfimation();
				yield break;
			}
			versionUpProcess();

			mResource.User.charaData = CharaData.GetCharaData(mResource.User.meta, mResource.User.maxEquipSet);
			if(mResource.User.AutoReset || isAutoReset) {
				mResource.User.AutoReset = false;
				isAutoReset = true;
				mResource.User.Update(KiiWrapper.SaveLevel.Save);
			}

			mResource.Progress.set("TitleCreateProcess", 1f);
		}catch(System.Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}
		if(!isError) {
			mResource.Thread.main = startProcess(true);
		}
	}

	/// <summary>
	/// Shows the new-user tutorial choice only the first time. After that, the stored
	/// UserCreateFirstSkip value answers it: above 0 means skip, anything else means go to the
	/// tutorial.
	/// </summary>
	public void setUserCreateInfomation() {
		mResource.Loading.hidden(false, true);
		if(PlayerPrefs.HasKey(mUtil.sha256("UserCreateFirstSkip"))) {
			if(PlayerPrefs.GetInt(mUtil.sha256("UserCreateFirstSkip")) > 0) {
				setUserCreateInfomationConfimation("skip");
			}else {
				setUserCreateInfomationConfimation("close");
			}
			return;
		}
		WindowController.Init("UserCreateInfomation", new InfomationWindow(gameObject, "setUserCreateInfomationConfimation", Localization.Get("Infomation"), Localization.Get("NewUserDataCreated"), new mButton("close", Localization.Get("ToTutorial"), "PlayIcon"), new mButton("skip", Localization.Get("SkipTutorial"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Marks the choice as made. "skip" stores 1 and, through setUserCreateTutorialUpdate, sets the
	/// tutorial mode to VSPlay and the target mode to Play. Any other answer stores 0 and resumes
	/// startProcess while the tutorial mode is still FreePlay, which ends in setTutorial.
	/// </summary>
	public void setUserCreateInfomationConfimation(string mode) {
		isInfomation = true;
		if(mode == "skip") {
			PlayerPrefs.SetInt(mUtil.sha256("UserCreateFirstSkip"), 1);
			PlayerPrefs.Save();
			mResource.Thread.load = setUserCreateTutorialUpdate();
		}else {
			PlayerPrefs.SetInt(mUtil.sha256("UserCreateFirstSkip"), 0);
			PlayerPrefs.Save();
			mResource.Thread.main = startProcess(false);
		}
	}

	private IEnumerator setUserCreateTutorialUpdate() {
		try {
			mResource.User.tutorialMode = TutorialController.Mode.VSPlay;
			mode = ModeData.Mode.Play;
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}catch(System.Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}
		if(!isError) {
			mResource.Thread.main = startProcess(false);
		}
	}

	/// <summary>
	/// Finishes the title after login. Several steps can leave early and re-enter it later: the
	/// new-user choice, new terms, and the waits on network, Lobi, downloads, images and purchases.
	/// It ends by fading the screen out and calling either setTutorial or finish.
	/// </summary>
	private IEnumerator startProcess(bool register) {
		// The Title command is sent only while none has been received for this scene.
		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) {
			sendCommand();
		}
		// A user still in FreePlay tutorial mode is first asked about the tutorial.
		// setUserCreateInfomationConfimation restarts this method with isInfomation set.
		if(!register && !isInfomation && mResource.User.tutorialMode == TutorialController.Mode.FreePlay) {
			setUserCreateInfomation();
			yield break;
		}
		// A server terms version that differs from the one already read opens the terms page.
		// setNewTermConfimation saves the agreement and restarts this method.
		if(!register && mResource.User.versionTerm != mResource.User.readTerm) {
			mResource.Loading.hidden(false, true);
			WindowController.Init("TermView", new WebViewWindow(gameObject, "setNewTermConfimation", Setting.www.TermURL, new mButton("yes", Localization.Get("AGREE")), new mButton("no", Localization.Get("DISAGREE"))), WindowController.WindowOption.Show);
			yield break;
		}

		mResource.User.loadSaveData();

		// The billing handlers are unhooked in OnDestroy. Initialise is called only when billing
		// is not already initialised.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		if(!Unibiller.Initialised) {
			Unibiller.Initialise();
		}

		mResource.PushManager.Get();

		// A non-guest in demo mode goes to the top mode, unless the tutorial choice was just made.
		if(!mResource.User.isGuest && mResource.Instance.scene.DemoMode && !isInfomation) {
			mode = mResource.Instance.scene.topMode;
		}

		// Guests may enter only the modes in Setting.Page.GuestMode; any other target mode becomes
		// the top mode.
		if(mResource.User.isGuest) {
			bool isCheck = false;
			foreach(ModeData.Mode tmp in Setting.Page.GuestMode) {
				if(mode == tmp) {
					isCheck = true;
				}
			}
			if(!isCheck) {
				mode = mResource.Instance.scene.topMode;
			}
		}else {
			// A non-guest waits for the network for up to 1001 frames, since wait counts 0 to 1000
			// before the error. The user then signs up with Lobi and updates the Lobi name, each
			// step waiting for LobiCallBack.
			int wait = 0;
			while(Application.internetReachability == NetworkReachability.NotReachable) {
				if(wait > 1000) {
					mResource.Thread.main = showError(Localization.Get("network related exception"));
					yield break;
				}
				wait++;
				yield return null;
			}
			LobiCoreBridge.SetAccountBaseName(mResource.User.name);
			LobiCoreAPIBridge.SignupWithBaseName(name, "LobiCallBack", mResource.User.name);
			while(!LobiUpdated) {
				if(LobiError) {
					mResource.Thread.main = showError(Localization.Get("InvalidData"));
					yield break;
				}
				yield return null;
			}
			LobiCoreAPIBridge.UpdateUserName(name, "LobiCallBack", mResource.User.name);
			while(!LobiUpdated) {
				if(LobiError) {
					mResource.Thread.main = showError(Localization.Get("InvalidData"));
					yield break;
				}
				yield return null;
			}
		}

		// After an auto reset, tower data, game data and the mode history are dropped, and the
		// user starts from the top mode.
		if(isAutoReset) {
			mResource.Tower.clearData();
			mResource.Game.clearData();
			PageController.destroyModeHistory();
			mode = mResource.Instance.scene.topMode;
		}

		// When the download list is not empty, the prompt's handler runs on the scene object and
		// clears scene.isDownload, which ends the wait. The list is then stored comma-separated,
		// so {"a","b"} becomes "a,b".
		if(!register) {
			mResource.Mode.savetoken();
			mResource.CreateDownloadList();
			if(mResource.DL.Count > 0) {
				mResource.Instance.scene.isDownload = true;
				WindowController.Init("DownloadManager", new InfomationWindow(mResource.Instance.scene.gameObject, "setDonwloadConfimation", Localization.Get("DownloadAssetConfimation"), Localization.Get("DownloadAssetConfimationExplain"), new mButton("yes", Localization.Get("Download"), "PlayIcon"), new mButton("skip", Localization.Get("SkipDownload"), "CloseIcon")), WindowController.WindowOption.Show);
				while(mResource.Instance.scene.isDownload) {
					yield return null;
				}
				PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.DownloadList), string.Join(",", mResource.DL.downloadList.ToArray()));
				PlayerPrefs.Save();
			}
			UserData.InstallPush();
			mResource.Thread.main = mResource.Instance.LocationStart(1);

			if(mUtil.AvailableStorageMB(Application.persistentDataPath) <= Setting.www.FreeSpace) {
				WindowController con = WindowController.Init("DownloadManager", new ErrorWindow(gameObject, "close", Localization.Get("FileStrageError"), Localization.Get("FileStrageErrorExplain"), new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
				while(mResource.Status.chk(Setting.Flag.View.Window)) {
					yield return null;
				}
			}
		}

		if(!register) {
			// Coming back from the tower end movie or a game result, the pre-save to the server is
			// queued in the nonClearMain slot.
			if(this.mode == ModeData.Mode.Play_Tower_EndMovie || this.mode == ModeData.Mode.GameResult) {
				mResource.Thread.nonClearMain = GameData.preSaveToServer();
			}
		}

		mResource.Progress.set("TitleProcess", 0.25f);
		mResource.Loading.show(Localization.Get("LoadingData"), "TitleProcess", true, true);

		// One deadline, ImageWaitTime after now, covers all the image waits below, so their total
		// wait is bounded rather than each wait.
		float timer = mResource.Time.time + Setting.www.ImageWaitTime;
		// Keyed by image name, so an image shared by several equipment items or ads gets one
		// LoadImage component. All of them are added to this object.
		Dictionary<string, LoadImage> mods = new Dictionary<string, LoadImage>();
		foreach(CharaData cdata in mResource.User.charaData) {
			foreach(EquipmentData data in cdata.equipment) {
				if(!mods.ContainsKey(data.image)) {
					mods.Add(
						data.image,
						this.gameObject.AddComponent<LoadImage>().init(
							data.image,
							LoadImage.getURL(LoadImage.Type.CharactorIcon),
							data.image,
							data.image,
							Setting.CharactorIcon.Chara.scale,
							null,
							mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara)
						)
					);
				}
				if(!mods.ContainsKey(data.largeImage)) {
					mods.Add(
						data.largeImage,
						this.gameObject.AddComponent<LoadImage>().init(
							data.largeImage,
							LoadImage.getURL(LoadImage.Type.LargeImage),
							data.largeImage,
							data.largeImage,
							Setting.Common.Chara.scale,
							null,
							mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage)
						)
					);
				}
			}
		}
		foreach(string tmp in Setting.Advertise.Get()) {
			if(Setting.Advertise.Data.ContainsKey(tmp)) {
				if(!mods.ContainsKey(Setting.Advertise.Data[tmp].ad.thumb)) {
					mods.Add(
						Setting.Advertise.Data[tmp].ad.thumb,
						this.gameObject.AddComponent<LoadImage>().init(
							Setting.Advertise.Data[tmp].ad.thumb,
							LoadImage.getURL(LoadImage.Type.AdvertiseThumb),
							Setting.Advertise.Data[tmp].ad.thumb,
							Setting.Advertise.Data[tmp].ad.thumb,
							Setting.InfomationBox.Event.Thumb.scale,
							null,
							mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)
						)
					);
				}
			}
		}

		// Each image is waited on until it appears in Asset.images, the deadline passes, or its
		// loader reports isError. Progress moves to 0.5 after the character images and to 0.75
		// after the ads.
		foreach(CharaData cdata in mResource.User.charaData) {
			foreach(EquipmentData data in cdata.equipment) {
				while(!mResource.Asset.images.ContainsKey(data.image)) {
					if(timer < mResource.Time.time || mods[data.image].isError) {
						break;
					}
					yield return null;
				}
				while(!mResource.Asset.images.ContainsKey(data.largeImage)) {
					if(timer < mResource.Time.time || mods[data.largeImage].isError) {
						break;
					}
					yield return null;
				}
			}
		}
		mResource.Progress.set("TitleProcess", 0.5f);
		foreach(string tmp in Setting.Advertise.Get()) {
			// An advertise key with no Data entry is not waited on.
			while(Setting.Advertise.Data.ContainsKey(tmp) && !mResource.Asset.images.ContainsKey(Setting.Advertise.Data[tmp].ad.thumb)) {
				if(timer < mResource.Time.time || mods[Setting.Advertise.Data[tmp].ad.thumb].isError) {
					break;
				}
				yield return null;
			}
		}
		mResource.Progress.set("TitleProcess", 0.75f);

		// Every loader is stopped here, whether it finished or not, because the deadline may have
		// cut the waits short.
		foreach(KeyValuePair<string, LoadImage> tmp in mods) {
			if(tmp.Value != null) {
				tmp.Value.Stop();
			}
		}

		// For a non-guest with a stored billing status and no purchase running, the stored
		// purchase is checked again through chkItemAndroid. The loop waits until that check clears
		// PurchaseProcess.
		if(!mResource.User.isGuest && !string.IsNullOrEmpty(ZDatabase.instance.ReadEncString(mUtil.sha256("BillingStatus"))) && !mResource.Status.chk(Setting.Flag.Process.PurchaseProcess)) {
			Dictionary<string, object> res = mUtil.RestoreBillingStatus(ZDatabase.instance.ReadEncString(mUtil.sha256("BillingStatus")));
			mResource.Status.set(Setting.Flag.Process.PurchaseProcess);
			if(res != null) {
				mResource.chkItemAndroid(null, null, (string)res["_LocalID"], res, null, false);
				while(mResource.Status.chk(Setting.Flag.Process.PurchaseProcess)) {
					yield return null;
				}
			}
		}

		// An error raised during any wait above stops the flow before the screen is left.
		if(mResource.Instance.scene.isError) {
			yield break;
		}

		// A guest registration that was not started from Guest_Login continues to PassReset.
		if(register && mResource.User.isGuest && this.mode != ModeData.Mode.Guest_Login) {
			this.mode = ModeData.Mode.PassReset;
		}else {
			mResource.Instance.turoailWindow.init();
		}

		// The BGM fades out only when heading to the tutorial or to Game and BGM is actually
		// playing.
		if(bgmFade != null && !register) {
			if(mResource.User.tutorialMode == TutorialController.Mode.FreePlay || this.mode == ModeData.Mode.Game) {
				if(mResource.Audio.isPlaying(mAudio.AudioType.BGM)) {
					bgmFade.Play(Setting.Title.BGMFadeTime, bgmFade.clone.set(mResource.Audio.audioBGM));
				}
			}
		}

		// Both branches fade fadeFront from 0 to 255 over FadeAnimationTime, covering the screen
		// before it is torn down.
		if(chk(this.mode)) {
			mResource.Instance.fadeIn.Play(
				mResource.Instance.fadeFront.cachedGameObject,
				mResource.Instance.fadeFront.cachedTransform,
				Setting.Title.FadeAnimationTime,
				mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255, mTransform.EASETYPE.NONE)
			);
			while(mResource.Instance.fadeIn.chk()) {
				mResource.Instance.fadeIn.c();
				yield return null;
			}
		}else {
			mResource.Instance.fadeIn.Play(
				mResource.Instance.fadeFront.cachedGameObject,
				mResource.Instance.fadeFront.cachedTransform,
				Setting.Title.FadeAnimationTime,
				mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255, mTransform.EASETYPE.NONE)
			);
			while(mResource.Instance.fadeIn.chk()) {
				mResource.Instance.fadeIn.c();
				yield return null;
			}
		}
		if(titleMovie != null) {
			titleMovie.Close();
		}

		mResource.Status.unset(Setting.Flag.Process.SceneProcess);
		// Waits for purchase handling, which onPurchased can also start.
		while(mResource.Status.chk(Setting.Flag.Process.PurchaseProcess)) {
			yield return null;
		}

		// Unity objects compare equal to null once destroyed, so this stops if the controller was
		// torn down during the waits.
		if(mResource.Instance.scene.isError || this.gameObject == null || this == null) {
			yield break;
		}
		mResource.Progress.set("TitleProcess", 1f);

		if(bgmFade != null && !register) {
			if(mResource.User.tutorialMode == TutorialController.Mode.FreePlay || this.mode == ModeData.Mode.Game) {
				if(mResource.Audio.isPlaying(mAudio.AudioType.BGM)) {
					mResource.Audio.audioBGMIntro.Stop();
					mResource.Audio.audioBGM.Stop();
				}
			}
		}
		// A user still in FreePlay starts the tutorial game; everyone else goes to the chosen mode
		// through finish.
		if(!register && mResource.User.tutorialMode == TutorialController.Mode.FreePlay) {
			StartCoroutine(setTutorial());
		}else {
			StartCoroutine(finish());
		}
	}

	/// <summary>
	/// Refusing the new terms clears FirstProcess so the title can be started again. Agreeing saves
	/// the terms in the calc slot.
	/// </summary>
	public void setNewTermConfimation(string mode) {
		if(mode != "yes") {
			mResource.Status.unset(Setting.Flag.Process.FirstProcess);
			if(titleMovie != null) {
				titleMovie.setEnable();
			}
			return;
		}

		mResource.Thread.calc = setNewTermUpdate();
	}

	/// <summary>
	/// Marks the current terms version as read and saves it. It then re-enters startProcess through
	/// setNewTermRestart, which waits one frame first.
	/// </summary>
	private IEnumerator setNewTermUpdate() {
		try {
			mResource.User.readTerm = mResource.User.versionTerm;
			mResource.User.Update(KiiWrapper.SaveLevel.Save);
		}catch(System.Exception e) {
			Debug.Log(e.StackTrace);
			mResource.Thread.main = showError(Localization.Get(e.Message));
			yield break;
		}
		if(!isError) {
			mResource.Thread.main = setNewTermRestart();
		}
	}

	private IEnumerator setNewTermRestart() {
		yield return null;
		mResource.Thread.main = startProcess(false);
	}

	/// <summary>
	/// Builds a practice tutorial game with the tutorial music, the user's character as me and no
	/// enemy. It tears down the title objects and destroys this controller. It then clears
	/// FirstProcess, restores the sleep timeout and switches to Game. Next's upper bound is
	/// exclusive, so any dummy user can be picked; with no entries, keys[0] throws.
	/// </summary>
	public IEnumerator setTutorial() {
		List<string> keys = new List<string>(Setting.DummyUser.Data.Keys);
		string key = keys[mResource.Random.rand.Next(0, keys.Count)];

		mResource.Game.clearData();

		if(mResource.MainKeyManager != null) {
			mResource.MainKeyManager.off();
		}
		mResource.Game = new GameData(GameData.GameMode.PracticeTutorial, GameData.WrapperMode.None, mResource.Instance.getPlayID(), GameData.GameState.INIT, GameData.GameLevel.Simple, false, false, new GameData.MusicInfo(Setting.InitUserData.TutorialMusicID), new GameData.UserInfo(), new GameData.BattleInfo(GameData.GameResult.DRAW, 0, mResource.User.stamina, 0, 0, 0, 0f, 0f, 0L, 0L, 0, GameData.RatingMode.Normal, string.Empty), new GameData.NetworkInfo(false), string.Empty, GameData.AutomaticMode.None);
		mResource.Game.me = mResource.User.chara;
		mResource.Game.enemy = null;
		yield return StartCoroutine(mResource.Instance.endObject(null, mResource.Instance.root));
		GameObject.Destroy(gameObject);
		mResource.Status.unset(Setting.Flag.Process.FirstProcess);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		mResource.Instance.scene.mode(ModeData.Mode.Game);
	}

	private bool chk(ModeData.Mode mode) {
		if(mode == ModeData.Mode.Game) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks the back key every frame. The Space key sends the command only when command debug is
	/// on. With keyboard use, Enter stops the movie and the game-menu key starts registration.
	/// </summary>
	private void Update() {
		if(KeyboardManager.isCencel(KeyboardManager.KeyState.Down)) {
			keyDownBack();
		}

		if(mResource.Instance.scene.isCommandDebug && Input.GetKeyDown(KeyCode.Space)) {
			sendCommand();
		}

		if(mResource.Instance.scene.isUseKeyboard) {
			if(titleMovie == null) {
				return;
			}
			if(KeyboardManager.isEnter(KeyboardManager.KeyState.Down)) {
				titleMovie.stop();
			}
			if(KeyboardManager.isGameMenu(KeyboardManager.KeyState.Down)) {
				titleMovie.setRegister();
			}
		}
	}

	public void setKeyDownBack() {
		keyDownBack();
	}

	public void setKeyDownBack_long() {
		keyDownBack();
	}

	/// <summary>
	/// Ignored during animations, while a window is open, or during a download. When controls are
	/// enabled, the app starts exiting. While loading is shown, the first press marks a scene error
	/// and shows InterruptProcess, which stops the login chain.
	/// </summary>
	private void keyDownBack() {
		if(mResource.Status.anime() || mResource.Status.chk(Setting.Flag.View.Window) || mResource.Instance.scene.isDownload) {
			return;
		}
		if(mResource.Status.chk(Setting.Flag.Control.Enable)) {
			mResource.Instance.Disable(true);
			appExit("Exit");
		}else {
			if(mResource.Loading.isShow && !mResource.Instance.scene.isError) {
				mResource.Instance.scene.isError = true;
				mResource.Thread.main = showError(Localization.Get("InterruptProcess"));
			}
		}
	}

	/// <summary>
	/// Returns true in exactly the cases where keyDownBack would act.
	/// </summary>
	public bool isEnableKeyDownBack() {
		if(mResource.Status.anime() || mResource.Status.chk(Setting.Flag.View.Window) || mResource.Instance.scene.isDownload) {
			return false;
		}
		if(mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return true;
		}
		if(mResource.Loading.isShow && !mResource.Instance.scene.isError) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only "Exit" starts the exit animation; any other value is ignored.
	/// </summary>
	public override void appExit(string mode) {
		if(mode == "Exit") {
			StartCoroutine(exitAnimation());
		}
	}

	public override void exit(string mode) {
		StartCoroutine(exitProcess(mode));
	}

	/// <summary>
	/// Tears down the title and clears its resources and progress, turning Title into Play. It then
	/// starts the target mode through modeInit in the main slot.
	/// </summary>
	protected IEnumerator exitProcess(string mode) {
		yield return StartCoroutine(mResource.Instance.endObject(null, mResource.Instance.root));

		mResource.Loading.hidden(false, true);
		mResource.Progress.unset("TitleProcess");
		mResource.Progress.unset("TitleCreateProcess");

		StopAllCoroutines();

		if(bgmFade != null) {
			bgmFade.OnPlayPause();
		}
		Destroy(gameObject);

		if(titleMovie != null && titleMovie.gameObject != null) {
			Destroy(titleMovie.gameObject);
		}
		mResource.Component.clearResource(Setting.Title.DefineResource);
		mResource.Component.clearResource(Setting.Title.DefineAssetResource);
		if(this.mode == ModeData.Mode.Title) {
			this.mode = ModeData.Mode.Play;
		}

		mResource.Thread.main = mResource.Instance.scene.modeInit(this.mode);
	}

	/// <summary>
	/// Normal end of the title once login is done. It detaches from the command manager, clears
	/// FirstProcess and TitleRestart, and tears down the objects. It then clears the pending Thread
	/// tasks, destroys the title objects and switches straight to the target mode, with Title
	/// turned into Play.
	/// </summary>
	private IEnumerator finish() {
		if(mResource.CommandManager != null) {
			mResource.CommandManager.titleController = null;
		}

		mResource.Status.unset(Setting.Flag.Process.FirstProcess);
		yield return StartCoroutine(mResource.Instance.endObject(null, mResource.Instance.root));

		mResource.Loading.hidden(false, true);

		mResource.Status.unset(Setting.Flag.State.TitleRestart);

		if(bgmFade != null) {
			bgmFade.OnPlayPause();
		}

		mResource.Thread.clearTasks();
		Destroy(gameObject);
		if(titleMovie != null && titleMovie.gameObject != null) {
			Destroy(titleMovie.gameObject);
		}

		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		if(mode == ModeData.Mode.Title) {
			mode = ModeData.Mode.Play;
		}
		mResource.Instance.scene.mode(mode);
	}

	/// <summary>
	/// Only the first error is shown until init clears isError. It sets TitleRestart so the next
	/// init plays the movie once, and clears FirstProcess so start can be pressed again.
	/// </summary>
	private IEnumerator showError(string msg) {
		if(isError) {
			yield break;
		}

		Debug.Log(msg);
		isError = true;
		mResource.Status.set(Setting.Flag.State.TitleRestart);
		mResource.Status.unset(Setting.Flag.Process.FirstProcess);
		WindowController.Init("ErrorWindow", Error().set(msg), WindowController.WindowOption.Show);
		yield return null;
	}

	private IEnumerator updateConfimation() {
		// The "yes" button goes to updateLink, which opens the Google Play page.
		WindowController.Init("UpdateWindow", new ErrorWindow(gameObject, "updateLink", Localization.Get("UpdateNow"), Localization.Get("UpdateNowExplain"), new mButton("yes", Localization.Get("UpdateSite"))), WindowController.WindowOption.Show);
		yield return null;
	}

	private IEnumerator updateConfimationIOS() {
		WindowController.Init("UpdateWindow", new ErrorWindow(gameObject, "exit", Localization.Get("UpdateNow"), Localization.Get("UpdateNowExplainIOS"), new mButton("retry", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
		yield return null;
	}

	public void updateLink(string mode) {
		if(mode != "yes") {
			return;
		}
		Application.OpenURL(Setting.www.GooglePlayURL);
	}

	/// <summary>
	/// Closing any window hands control back to the title movie.
	/// </summary>
	public override void close() {
		if(titleMovie != null) {
			titleMovie.setEnable();
		}
	}

	public override void close(string mode) {
		if(titleMovie != null) {
			titleMovie.setEnable();
		}
	}

    void onBillerReady(UnibillState state) {
        Debug.Log("onBillerReady:" + state);
    }

    void onTransactionsRestored(bool success) {
        Debug.Log("Transactions restored.");
    }

    /// <summary>
    /// Sets PurchaseProcess, which startProcess waits on. The receipt is JSON whose "json" field
    /// holds a second JSON string, so it is decoded twice before being checked with the item's
    /// LocalId.
    /// </summary>
    void onPurchased(Unibill.PurchaseEvent e) {
        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log(string.Format("{0} has now been purchased {1} times.",
                                e.PurchasedItem.name,
                                Unibiller.GetPurchaseCount(e.PurchasedItem)));

		mResource.Status.set(Setting.Flag.Process.PurchaseProcess);
		Dictionary<string, object> json = (Dictionary<string, object>)Unibill.Impl.MiniJSON.jsonDecode((string)((Dictionary<string, object>)Unibill.Impl.MiniJSON.jsonDecode(e.Receipt))["json"]);

		mResource.chkItemAndroid(null, null, e.PurchasedItem.LocalId, json, null, false);
    }

    void onFailed( Unibill.PurchaseFailedEvent e ) {
        Debug.Log("Purchase failed: " + e.PurchasedItem.Id + e.PurchasedItem.ToString());
    }

	/// <summary>
	/// Any callback message counts as success; the message content is not read.
	/// </summary>
	public void LobiCallBack(string message) {
		LobiUpdated = true;
	}

	/// <summary>
	/// Returns false only when the form has an item module and its value's length lies within
	/// limitLow to limitHigh. With limits of 2 and 8, "abc" gives false, while "" or a 9-character
	/// value gives true.
	/// </summary>
	public bool setForm(string ID) {
		if(Setting.Title.FormList[ID].itemModule == null) {
			return true;
		}
		string UserName = Setting.Title.FormList[ID].get();
		if(UserName == null || UserName.Length < 1) {
			return true;
		}
		if(UserName.Length < Setting.Title.FormList[ID].limitLow || UserName.Length > Setting.Title.FormList[ID].limitHigh) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Removes the billing handlers that startProcess added.
	/// </summary>
	private void OnDestroy() {
		Unibiller.onBillerReady -= onBillerReady;
		Unibiller.onTransactionsRestored -= onTransactionsRestored;
		Unibiller.onPurchaseFailed -= onFailed;
		Unibiller.onPurchaseCompleteEvent -= onPurchased;
	}

	private void OnApplicationPause(bool pause) {
		saveState(false);
	}

	private void OnApplicationQuit() {
		saveState(true);
	}

	/// <summary>
	/// Saves mode data when it is set. neverSave, which OnApplicationQuit passes as true, marks
	/// isRestartSaved. isSave also flushes PlayerPrefs.
	/// </summary>
	public void saveState(bool neverSave, bool isSave = false) {
		if(mResource.Mode.isSet()) {
			mResource.Mode.savedata();
		}
		if(neverSave) {
			isRestartSaved = true;
		}
		if(isSave) {
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// A command without an AccessToken is ignored. Otherwise its mode and token are saved,
	/// controls are disabled and the normal start path runs.
	/// </summary>
	public void setCommand(mCommandManager.Command command) {
		if(!command.data.ContainsKey("AccessToken")) {
			return;
		}

		mResource.Mode.mode = command.modeCommand;
		mResource.Mode.setting.AccessToken = (string)command.data["AccessToken"];
		mResource.Mode.savedata();

		mResource.Status.unset(Setting.Flag.Control.Enable);
		setStart("start");
	}

	/// <summary>
	/// Sends nothing without a command manager or a stored token. Otherwise it sends a Title query
	/// carrying the current target mode and the token.
	/// </summary>
	public void sendCommand() {
		if(mResource.CommandManager == null) {
			return;
		}
		if(string.IsNullOrEmpty(mResource.Mode.setting.AccessToken)) {
			return;
		}
		mResource.CommandManager.send(mCommandManager.getQuery(ModeData.Mode.Title, mode, new Dictionary<string, object>(){{"AccessToken", mResource.Mode.setting.AccessToken}}));
	}

}
