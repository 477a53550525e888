/*
 * Runs the page part of the app: it builds the shared frame (header, status, information, footer
 * and back button), then swaps PageModule components as the user moves between modes. Mode history
 * lives on four stacks in mResource.Mode (pastMode/pastData and futureMode/futureData), which
 * load, back, next, exit, reload and home each update in their own way. Most moves follow one
 * order: check the mode, maybe send a command, let the current page confirm, exit it into
 * pastPage, build the new page with newModule, init it, set mResource.Mode.mode and data, select
 * the footer tab, then call set. Back-key handling, saving history through ZDatabase, teardown to
 * the title or a reload, and command routing all work on this shared state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Uses the isRestart, isRestartSave, isSave and isRestartSaved flags inherited from MainController
/// to decide in saveState when history may be written; init hands this instance to the shared
/// managers.
/// </summary>
public class PageController : MainController {

	/// <summary>
	/// Each navigation method sets this to the kind of move it is handling; loadModule and
	/// reloadModule set it on entry, before any check that can return early.
	/// </summary>
	public enum State {
		Init,
		Load,
		Reload,
		Next,
		Back,
		Home,
		Title,
		Exit
	}

	/// <summary>
	/// Chooses the effect pair used to slide pages: Next brings the new page in from NextPosition
	/// and sends the old one to PrevPosition, Prev does the mirror image, and None starts no slide.
	/// </summary>
	public enum PageAnimation {
		Next,
		Prev,
		None,
	}

	public State state = State.Init;

	/// <summary>
	/// Set by the first showError call; while it is true, later showError calls return at once.
	/// </summary>
	public bool isError = false;
	private bool isLoading = false;

	/// <summary>
	/// The page in view; pastPage holds the page being replaced, so DeleteConflictResource and the
	/// start-process coroutines can handle it and then destroy it.
	/// </summary>
	public PageModule nowPage = null;
	public PageModule pastPage = null;

	public bool isShare = false;

	public HeaderModule headerModule;
	public StatusModule statusModule;
	public InfomationModule infomationModule;
	public FooterModule footerModule;

	public ButtonLayerModule buttonLayer;
	public BackButton backButton;

	/// <summary>
	/// Fades the BGM from the configured volume down to zero; backTitleProcess plays it.
	/// </summary>
	protected EffectController<Fade> bgmFade;

	public Effect effect;
	/// <summary>
	/// Holds the effect controllers prewarmed in init. If init stops on an asset error, effect
	/// stays null, so no page effect can be played before init completes.
	/// </summary>
	public class Effect {
		public EffectController<Fade> FrontFade;
		public EffectController<Fade> BGMFade;
		public EffectController<Fade> PageFade;
		public EffectController<MoveDirection> PageAnimationPrev;
		public EffectController<MoveDirection> PageAnimationNext;
		public EffectController<MoveDirection> PastAnimationPrev;
		public EffectController<MoveDirection> PastAnimationNext;
		public EffectController<Count> PrizmCount;
		public EffectController<Count> GoldCount;
		public EffectController<Count> LevelCount;
		public EffectController<Count> StaminaCount;
		public EffectController<Count> MaxStaminaCount;
		public EffectController<Scale> MoveExpBar;
		public EffectController<Scale> MoveStaminaBar;
		public EffectController<MoveDirection> GameStartMoveIn;
		public EffectController<Count> Count01;
		public EffectController<Count> Count02;
	}

	public IEnumerator init(ModeData.Mode mode) {
		// isRestart later gates saveState: on a restarted controller nothing is saved until
		// setSaveState(true) sets isRestartSave.
		isRestart =  mResource.Instance.startObject(mode, this, transform, Setting.Page.DefineResource, Setting.Page.DefineObject);

		//bgm
		mResource.Asset.loadSound(Setting.Main.DefineBGMResource);
		//効果音
		mResource.Asset.loadSound(Setting.Main.DefineSoundResource);
		// showError("...") only creates an iterator; its body runs only if loadAssetAudio starts
		// or steps it.
		yield return StartCoroutine(mAsset.loadAssetAudio(Setting.Main.DefineAssetSoundResource, showError("network related exception")));
		// On an asset error init stops here, so no effects, manager links or startProcess are set
		// up and no page is built.
		if(mAsset.loadAssetError) yield break;


		// Turns saving off until setSaveState(true), so OnApplicationPause and OnApplicationQuit
		// write nothing while the page starts up.
		setSaveState(false);

		// PageProcess stays set until startProcess clears it as its last step.
		mResource.Status.set(Setting.Flag.Process.PageProcess, true, mStatus.Type.Global);

		mResource.Instance.turoailWindow.pageController = this;
		
		mResource.Ad.set(this);

		mResource.Loading.pageController = this;

		mResource.PushManager.pageController = this;



		effect = new Effect();

		effect.PageFade = EffectController<Fade>.Prewarm(
			gameObject, "PageFade",
			new Fade(0, 255, mTransform.EASETYPE.NONE)
			);

		// Portrait and landscape take their points from different Setting tables. In both, the
		// Page effects end at DefaultPosition (incoming page) and the Past effects start there
		// (outgoing page).
		if(!mResource.Instance.scene.isLandscape) {

			// For Prev the new page enters from PrevPosition while PastAnimationPrev sends the old
			// page to NextPosition, so both pages move in the same direction.
			effect.PageAnimationPrev = EffectController<MoveDirection>.Prewarm(
				gameObject, "PageAnimationPrev",
				new MoveDirection(Setting.Page.Module.Portrate.PrevPosition, Setting.Page.Module.Portrate.DefaultPosition, mTransform.EASETYPE.QUAD_OUT)
				);

			// For Next the new page enters from NextPosition while PastAnimationNext sends the old
			// page to PrevPosition.
			effect.PageAnimationNext = EffectController<MoveDirection>.Prewarm(
				gameObject, "PageAnimationNext",
				new MoveDirection(Setting.Page.Module.Portrate.NextPosition, Setting.Page.Module.Portrate.DefaultPosition, mTransform.EASETYPE.QUAD_OUT)
				);

			effect.PastAnimationPrev = EffectController<MoveDirection>.Prewarm(
				gameObject, "PastAnimationPrev",
				new MoveDirection(Setting.Page.Module.Portrate.DefaultPosition, Setting.Page.Module.Portrate.NextPosition, mTransform.EASETYPE.QUAD_IN)
				);

			effect.PastAnimationNext = EffectController<MoveDirection>.Prewarm(
				gameObject, "PastAnimationNext",
				new MoveDirection(Setting.Page.Module.Portrate.DefaultPosition, Setting.Page.Module.Portrate.PrevPosition, mTransform.EASETYPE.QUAD_IN)
				);
		} else {
			effect.PageAnimationPrev = EffectController<MoveDirection>.Prewarm(
				gameObject, "PageAnimationPrev",
				new MoveDirection(Setting.Page.Module.Landspace.PrevPosition, Setting.Page.Module.Landspace.DefaultPosition, mTransform.EASETYPE.QUAD_OUT)
			);

			effect.PageAnimationNext = EffectController<MoveDirection>.Prewarm(
				gameObject, "PageAnimationNext",
				new MoveDirection(Setting.Page.Module.Landspace.NextPosition, Setting.Page.Module.Landspace.DefaultPosition, mTransform.EASETYPE.QUAD_OUT)
				);

			effect.PastAnimationPrev = EffectController<MoveDirection>.Prewarm(
				gameObject, "PastAnimationPrev",
				new MoveDirection(Setting.Page.Module.Landspace.DefaultPosition, Setting.Page.Module.Landspace.NextPosition, mTransform.EASETYPE.QUAD_IN)
			);

			effect.PastAnimationNext = EffectController<MoveDirection>.Prewarm(
				gameObject, "PastAnimationNext",
				new MoveDirection(Setting.Page.Module.Landspace.DefaultPosition, Setting.Page.Module.Landspace.PrevPosition, mTransform.EASETYPE.QUAD_IN)
			);
		}

		// Raises the BGM from 0 to the configured volume; startProcess plays a fresh clone set to
		// the same values.
		effect.BGMFade = EffectController<Fade>.Prewarm(
			gameObject, "FrontFadeOut",
			new Fade(mResource.Audio.audioBGM, 0, mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), mTransform.EASETYPE.NONE)
			);

		// Takes fadeFront from 255 to 0 to uncover the page once it has started.
		effect.FrontFade = EffectController<Fade>.Prewarm(
			gameObject, "FrontBGMFadeOut",
			new Fade(mResource.Instance.fadeFront, 255, 0, mTransform.EASETYPE.NONE)
			);

		// These counter and bar effects are created with default Count and Scale values.
		effect.PrizmCount = EffectController<Count>.Prewarm(gameObject, "PointCount", new Count());
		effect.GoldCount = EffectController<Count>.Prewarm(gameObject, "GoldCount", new Count());
		effect.LevelCount = EffectController<Count>.Prewarm(gameObject, "LevelCount", new Count());
		effect.StaminaCount = EffectController<Count>.Prewarm(gameObject, "StaminaCount", new Count());
		effect.MaxStaminaCount = EffectController<Count>.Prewarm(gameObject, "MaxStaminaCount", new Count());
		effect.MoveExpBar = EffectController<Scale>.Prewarm(gameObject, "MoveExpBar", new Scale());
		effect.MoveStaminaBar = EffectController<Scale>.Prewarm(gameObject, "MoveStaminaBar", new Scale());
		
		if(!mResource.Instance.scene.isLandscape) {
			// In portrait the slide starts at x = DefaultWidth, in landscape at x = DefaultHeight,
			// and in both cases it ends at mLayout.position().
			effect.GameStartMoveIn = EffectController<MoveDirection>.Prewarm(gameObject, "GameStartMoveIn", new MoveDirection(new Vector3(mLayout.DefaultWidth, 0, 0), mLayout.position(), mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
		} else {
			effect.GameStartMoveIn = EffectController<MoveDirection>.Prewarm(gameObject, "GameStartMoveIn", new MoveDirection(new Vector3(mLayout.DefaultHeight, 0, 0), mLayout.position(), mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.Manual);
		}

		effect.Count01 = EffectController<Count>.Prewarm(gameObject, "Count01", new Count());
		effect.Count02 = EffectController<Count>.Prewarm(gameObject, "Count02", new Count());

		// Created separately from effect.BGMFade; backTitleProcess plays it with the current BGM
		// source.
		bgmFade = EffectController<Fade>.Prewarm(gameObject, "BGMFadeOut", new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0, mTransform.EASETYPE.NONE));

		//コマンドマネージャー
		if(mResource.CommandManager != null) mResource.CommandManager.pageController = this;

		// startProcess runs as its own coroutine, so init returns to its caller before the frame
		// and the first page are built.
		StartCoroutine(startProcess(mode));
	}

	//ページ共通レイヤーセット
	private void setFrame() {
		// Hides the back fade layer before the shared modules are built on top.
		mResource.Instance.fadeBack.alpha = 0;
		mResource.Instance.fadeBack.cachedGameObject.SetActive(false);
		
		mResource.Instance.Background.reset();
		
		buttonLayer = ButtonLayerModule.Initialize(this);
		
		headerModule = HeaderModule.Initialize(this);
		
		statusModule = StatusModule.Initialize(this);
		
		infomationModule = InfomationModule.Initialize(this);
		
		footerModule = FooterModule.Initialize(this);
		
		// The string names setKeyDownBack on this object, which calls keyDownBack(false).
		backButton = BackButton.Initialize(
				0,
				gameObject,
				"setKeyDownBack",
				"PlayIcon",
				null,
				null,
				Setting.ColorSet.Blue.c,
				false,
				transform,
				new Vector3(-305, -442, -82)
		);

		// startProcess calls setFrame before initLoadModule creates a page, so on that path
		// nowPage is still null and only a positive stored Mode value can select a tab; a value of
		// 0 selects none.
		if(nowPage != null && nowPage.isTop) {
			footerModule.select(mResource.Mode.mode);
		} else if(mResource.Mode.now("Mode", 0) > 0) {
			footerModule.select((ModeData.Mode)mResource.Mode.now("Mode", 0));
		}

		setMenu();
	}

	/// <summary>
	/// Rebuilds footer availability from scratch. Every tab is disabled first; guests and demo mode
	/// stop there. Other users get each allowed mode enabled, and Setting.Page.Disablemode then
	/// disables its modes again, even ones the user is allowed.
	/// </summary>
	public void setMenu() {
		footerModule.setAllDisable();
		if(mResource.User.isGuest) {
			return;
		}
		if(mResource.Instance.scene.DemoMode) {
			return;
		}
		if(mResource.User.isAllowMode(ModeData.Mode.Play)) {
			footerModule.setDisable(ModeData.Mode.Play, false);
		}
		if(mResource.User.isAllowMode(ModeData.Mode.Status)) {
			footerModule.setDisable(ModeData.Mode.Status, false);
		}
		if(mResource.User.isAllowMode(ModeData.Mode.Item)) {
			footerModule.setDisable(ModeData.Mode.Item, false);
		}
		if(mResource.User.isAllowMode(ModeData.Mode.Scout)) {
			footerModule.setDisable(ModeData.Mode.Scout, false);
		}
		if(mResource.User.isAllowMode(ModeData.Mode.Shop)) {
			footerModule.setDisable(ModeData.Mode.Shop, false);
		}
		if(mResource.User.isAllowMode(ModeData.Mode.Other)) {
			footerModule.setDisable(ModeData.Mode.Other, false);
		}
		if(!mResource.User.isGuest) {
			foreach(ModeData.Mode mode in Setting.Page.Disablemode) {
				footerModule.setDisable(mode, true);
			}
		}
	}

	/// <summary>
	/// Builds the page after the scene change ends: it polls SceneProcess every AnimationWait, then
	/// builds the frame, the item pools and the first page with frames in between, starts the BGM
	/// at volume 0, and fades the cover and the BGM in together.
	/// </summary>
	private IEnumerator startProcess(ModeData.Mode mode) {

		while(mResource.Status.chk(Setting.Flag.Process.SceneProcess)) yield return Setting.Main.AnimationWait;

		setFrame();

		// Each pair of yields lets two frames pass between heavy steps, so object creation is
		// spread over several frames.
		yield return null;
		yield return null;

		ItemModule.IconObjectPool(transform);

		yield return null;
		yield return null;

		ItemModule.BoxObjectPool(transform);

		yield return null;
		yield return null;

		initLoadModule(mode);

		yield return null;
		yield return null;

		// Guests get no BGM: the volume is left as it is and no theme is played.
		if(!mResource.User.isGuest) mResource.Audio.audioBGM.volume = 0;

		yield return null;
		
		if(!mResource.User.isGuest) {
			mResource.Audio.audioPlay("mainTheme_main", mAudio.AudioType.BGM);
			mResource.Audio.audioBGM.loop = true;
		}

		yield return null;

		// The cover and the BGM fade over the same SplashDelTime. Invoke takes seconds, so the
		// same delay goes through mUtil.ms2s before VolumeInvoke sets the exact volume.
		effect.FrontFade.Play(mResource.Instance.fadeFront.cachedGameObject, mResource.Instance.fadeFront.cachedTransform, Setting.Page.SplashDelTime, effect.FrontFade.clone, EffectController.TimeResource.Time, EffectController.EffectOption.Disable);
		effect.BGMFade.Play(gameObject, transform, Setting.Page.SplashDelTime, effect.BGMFade.clone.set(mResource.Audio.audioBGM, 0, mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), mTransform.EASETYPE.NONE));
		Invoke("VolumeInvoke", mUtil.ms2s(Setting.Page.SplashDelTime));
		
		// Clearing PageProcess, which init set, marks the page as ready.
		mResource.Status.unset(Setting.Flag.Process.GameExitProcess);
		mResource.Status.unset(Setting.Flag.Process.PageProcess);
		yield break;
	}

	/// <summary>
	/// Sets the final BGM volume from the settings with TransVolumeFloat, after the integer-based
	/// fade has run.
	/// </summary>
	public void VolumeInvoke() {
		mResource.Audio.audioBGM.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute);
	}

	/// <summary>
	/// Opens the first page: unlike loadModule it exits no earlier page and pushes nothing itself,
	/// but loadModeData then restores the saved history and NowData before set runs.
	/// </summary>
	public void initLoadModule(ModeData.Mode mode) {

		state = State.Init;
		
		// Modes with no entry in ModeData.ModeModule fall back to Play, so newModule can index the
		// table. For example, a mode cast from -1, or one equal to ModeModule.Length, becomes
		// Play.
		if(0 > (int)mode || ModeData.ModeModule.Length <= (int)mode ) mode = ModeData.Mode.Play;
		// These modes are never opened as pages and become Play.
		if(mode == ModeData.Mode.Everyplay || mode == ModeData.Mode.AcountRemove
			 || mode == ModeData.Mode.Facebook_Share || mode == ModeData.Mode.Twitter_Share || mode == ModeData.Mode.Line_Share || mode == ModeData.Mode.Title) mode = ModeData.Mode.Play;
		
		// Guests may open only GuestMode modes, and other users nothing in Disablemode. When the
		// check fails, no page is created and nowPage keeps its old value.
		if(mResource.User.isGuest && !Setting.Page.GuestMode.Contains(mode)) return;
		if(!mResource.User.isGuest && Setting.Page.Disablemode.Contains(mode)) return;
		
		//現在のページを変更する
		nowPage = newModule(mode);

		nowPage.init(this, PageAnimation.Next);

		mResource.Mode.mode = mode;
		// Existing data is kept; loadModeData then passes it to setQuery together with any saved
		// NowData.
		if(mResource.Mode.data == null) mResource.Mode.data = new Dictionary<string, object>(32);
		
		loadModeData();
		
		// set runs last, after mode, data and history are in place.
		nowPage.set();
	}

	/// <summary>
	/// Opens a page going forward. The current page goes onto pastMode/pastData, forward history is
	/// dropped, and the new page starts with empty data.
	/// </summary>
	public void loadModule(ModeData.Mode mode) {

		state = State.Load;

		if(0 > (int)mode || ModeData.ModeModule.Length <= (int)mode ) mode = ModeData.Mode.Play;
		if(mode == ModeData.Mode.Everyplay || mode == ModeData.Mode.AcountRemove
		   || mode == ModeData.Mode.Facebook_Share || mode == ModeData.Mode.Twitter_Share || mode == ModeData.Mode.Line_Share || mode == ModeData.Mode.Title) mode = ModeData.Mode.Play;
		if(mResource.User.isGuest && !Setting.Page.GuestMode.Contains(mode)) return;
		if(!mResource.User.isGuest && Setting.Page.Disablemode.Contains(mode)) return;

		// A command is sent only when a CommandManager exists and scene.isCommandRecv is false, so
		// moves made while that flag is set send nothing.
		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) sendCommand(mode);

		if(mResource.MainKeyManager != null) mResource.MainKeyManager.reset();

		mResource.Status.unset(Setting.Flag.Control.EnablePush);

		//1つ前のページを削除する
		if(nowPage != null && mResource.Mode.mode != ModeData.Mode.None) {

			// When the page requires confirmation and has not had it yet, setMoveCheck receives
			// this object, the method name and the target mode, and nothing moves now.
			if(nowPage.MoveComfimation && !nowPage.MoveCheck) {
				nowPage.setMoveCheck(gameObject, "loadModule", mode);
				return;
			}

			nowPage.setPreExit();

			nowPage.setExit();

			pastPage = nowPage;

			// History grows only when the mode changes. Loading Status while on Status pushes
			// nothing, and the current data is replaced by the new empty dictionary.
			if(mResource.Mode.mode != mode) {
				mResource.Mode.pastMode.Push(mResource.Mode.mode);
				mResource.Mode.pastData.Push(mResource.Mode.data);
			}
		}

		// A new forward move leaves the old forward history with no way back to it, so it is
		// cleared.
		if(mResource.Mode.futureMode.Count > 0) mResource.Mode.futureMode.Clear();
		if(mResource.Mode.futureData.Count > 0) mResource.Mode.futureData.Clear();

		nowPage = newModule(mode);

		nowPage.init(this, PageAnimation.Next);

		PageModule.DeleteConflictResource(nowPage, pastPage);

		mResource.Mode.mode = mode;
		// The new page starts with an empty dictionary; the old data was pushed above if the mode
		// changed.
		mResource.Mode.data = new Dictionary<string, object>(32);
		
		// footerModule is null until setFrame runs. A top page selects its own mode; otherwise a
		// positive Mode value read through Mode.now picks the tab, and 0 leaves the selection
		// alone.
		if(footerModule != null) {
			if(nowPage.isTop) {
				footerModule.select(mode);
			} else if(mResource.Mode.now("Mode", 0) > 0) {
				footerModule.select((ModeData.Mode)mResource.Mode.now("Mode", 0));
			}
		}

		nowPage.set();
	}

	/// <summary>
	/// Rebuilds the current page in place. Mode and data are captured first and restored after the
	/// page is recreated; pastMode is left untouched, futureMode is cleared, and the page is inited
	/// with no animation and set(false).
	/// </summary>
	public void reloadModule() {

		state = State.Reload;

		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) sendCommand(mResource.Mode.mode, "_Reload");

		mResource.Status.unset(Setting.Flag.Control.EnablePush);

		ModeData.Mode mode = mResource.Mode.mode;
		// Holds a reference to the same dictionary, not a copy, captured before the old page
		// exits.
		Dictionary<string, object> data = mResource.Mode.data;

		if(mResource.MainKeyManager != null) mResource.MainKeyManager.reset();

		//1つ前のページを削除する
		if(nowPage != null && mResource.Mode.mode != ModeData.Mode.None) {

			if(nowPage.MoveComfimation && !nowPage.MoveCheck) {
				nowPage.setMoveCheck(gameObject, "reloadModule");
				return;
			}

			nowPage.setPreExit();

			nowPage.setExit();

			pastPage = nowPage;
		}

		mResource.Mode.futureMode.Clear();
		mResource.Mode.futureData.Clear();

		nowPage = newModule(mode);

		nowPage.init(this, PageAnimation.None);

		PageModule.DeleteConflictResource(nowPage, pastPage);

		mResource.Mode.mode = mode;
		mResource.Mode.data = data;

		if(footerModule != null) {
			if(nowPage.isTop) {
				footerModule.select(mode);
			} else if(mResource.Mode.now("Mode", 0) > 0) {
				footerModule.select((ModeData.Mode)mResource.Mode.now("Mode", 0));
			}
		}
		
		nowPage.set(false);
	}

	public void exitModule(int backCount = 1) {

		// The guest check only applies when past history exists; an empty history falls back to
		// reload below.
		if(mResource.Mode.pastMode.Count > 0 && mResource.User.isGuest && !Setting.Page.GuestMode.Contains(mResource.Mode.pastMode.Peek())) return;

		// A positive backCount on the page overrides the argument; backModule does the same.
		if(nowPage != null && nowPage.backCount > 0) backCount = nowPage.backCount;

		// When either stack is shorter than asked, the count is cut to the shallower stack's depth.
		// Example: backCount 3 with two past modes pops 2.
		if (mResource.Mode.pastMode.Count < backCount || mResource.Mode.pastData.Count < backCount) backCount = Mathf.Min(mResource.Mode.pastMode.Count, mResource.Mode.pastData.Count);
		
		// With nothing usable to go back to (both stacks empty, or a count of 0 or less), the
		// current page is reloaded instead.
		if(backCount < 1) {
			reloadModule();
			return;
		}
		
		if (mResource.Mode.pastMode.Count < 1) {
			reloadModule();
			return;
		}
		
		if(!mResource.User.isGuest && Setting.Page.Disablemode.Contains(mResource.Mode.pastMode.Peek())) return;
		
		// Unlike backModule, this move keeps nothing for nextModule: forward history is cleared
		// below.
		state = State.Exit;

		mResource.Status.unset(Setting.Flag.Control.EnablePush);

		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) sendCommand(mResource.Mode.mode, "_Exit");

		if(nowPage != null && mResource.Mode.mode != ModeData.Mode.None && nowPage.MoveComfimation && !nowPage.MoveCheck) {
			nowPage.setMoveCheck(gameObject, "exitModule");
			return;
		}

		// Pops backCount entries and keeps the last one. For example, with pastMode Play, Status,
		// Item (Item on top) and backCount 2, Item and then Status are popped, and Status opens
		// with its saved data.
		ModeData.Mode mode = mResource.Mode.pastMode.Pop();
		Dictionary<string, object> data = mResource.Mode.pastData.Pop();
		
		for(int i = 1; i < backCount; i++) {
			
			mode = mResource.Mode.pastMode.Pop();
			data = mResource.Mode.pastData.Pop();
		}
		
		if(mResource.MainKeyManager != null) mResource.MainKeyManager.reset();

		//1つ前のページを削除する
		if(nowPage != null && mResource.Mode.mode != ModeData.Mode.None) {

			if(nowPage.MoveComfimation && !nowPage.MoveCheck) {
				nowPage.setMoveCheck(gameObject, "exitModule");
				return;
			}

			nowPage.setPreExit();
			
			nowPage.setExit();
			
			pastPage = nowPage;
		}

		mResource.Mode.futureMode.Clear();
		mResource.Mode.futureData.Clear();
		
		nowPage = newModule(mode);

		nowPage.init(this, PageAnimation.Prev);

		PageModule.DeleteConflictResource(nowPage, pastPage);

		mResource.Mode.mode = mode;
		mResource.Mode.data = data;

		if(footerModule != null) {
			if(nowPage.isTop) {
				footerModule.select(mode);
			} else if(mResource.Mode.now("Mode", 0) > 0) {
				footerModule.select((ModeData.Mode)mResource.Mode.now("Mode", 0));
			}
		}

		nowPage.set();
	}

	/// <summary>
	/// Goes back like exitModule, but pushes the page being left onto futureMode/futureData so
	/// nextModule can return to it.
	/// </summary>
	public void backModule(int backCount) {

		if(nowPage != null && nowPage.backCount > 0) backCount = nowPage.backCount;

		// When either stack is shorter than asked, the count is cut to the shallower one.
		if (mResource.Mode.pastMode.Count < backCount || mResource.Mode.pastData.Count < backCount) backCount = Mathf.Min(mResource.Mode.pastMode.Count, mResource.Mode.pastData.Count);
		
		if(backCount < 1) {
			reloadModule();
			return;
		}

		// Both stacks hold at least one entry here, because backCount is at least 1 after the cut.
		if(mResource.User.isGuest && !Setting.Page.GuestMode.Contains(mResource.Mode.pastMode.Peek())) return;

		if(!mResource.User.isGuest && Setting.Page.Disablemode.Contains(mResource.Mode.pastMode.Peek())) return;

		mResource.Status.unset(Setting.Flag.Control.EnablePush);

		// backCount goes into the command as _Count, so setCommand on the receiving side calls
		// backModule with the same count.
		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) sendCommand(mResource.Mode.mode, "_Back", backCount);
		
		if(nowPage != null && nowPage.MoveComfimation && !nowPage.MoveCheck) {
			// setMoveCheck receives the destination mode and the count along with the method name.
			nowPage.setMoveCheck(gameObject, "backModule", mResource.Mode.pastMode.Peek(), backCount);
			return;
		}

		state = State.Back;

		ModeData.Mode mode = mResource.Mode.pastMode.Pop();
		Dictionary<string, object> data = mResource.Mode.pastData.Pop();

		for(int i = 1; i < backCount; i++) {

			mode = mResource.Mode.pastMode.Pop();
			data = mResource.Mode.pastData.Pop();
		}
		
		if(mResource.MainKeyManager != null) mResource.MainKeyManager.reset();

		//1つ前のページを削除する
		if(nowPage != null && mResource.Mode.mode != ModeData.Mode.None) {

			nowPage.setPreExit();

			nowPage.setExit();

			pastPage = nowPage;

			// Only the page being left is pushed forward; pages skipped by a count above 1 are
			// dropped. For example, going back 2 from Item over Status to Play keeps only Item for
			// nextModule.
			mResource.Mode.futureMode.Push(mResource.Mode.mode);
			mResource.Mode.futureData.Push(mResource.Mode.data);
		}

		nowPage = newModule(mode);

		nowPage.init(this, PageAnimation.Prev);

		PageModule.DeleteConflictResource(nowPage, pastPage);

		mResource.Mode.mode = mode;
		mResource.Mode.data = data;

		if(footerModule != null) {
			if(nowPage.isTop) {
				footerModule.select(mode);
			} else if(mResource.Mode.now("Mode", 0) > 0) {
				footerModule.select((ModeData.Mode)mResource.Mode.now("Mode", 0));
			}
		}

		nowPage.set();
	}
	/// <summary>
	/// Single-step back, as used by keyDownBack.
	/// </summary>
	public void backModule() {
		backModule(1);
	}

	/// <summary>
	/// Returns to Play with empty data and wipes all four history stacks. The guest check reads
	/// pastMode only when it has entries.
	/// </summary>
	public void backHome() {

		if (mResource.Mode.pastMode.Count > 0 && mResource.User.isGuest && !Setting.Page.GuestMode.Contains(mResource.Mode.pastMode.Peek())) return;

		mResource.Status.unset(Setting.Flag.Control.EnablePush);

		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) sendCommand(mResource.Mode.mode, "_Home");

		if(mResource.MainKeyManager != null) mResource.MainKeyManager.reset();

		if(nowPage != null && mResource.Mode.mode != ModeData.Mode.None) {

			if(nowPage.MoveComfimation && !nowPage.MoveCheck) {
				nowPage.setMoveCheck(gameObject, "backHome");
				return;
			}

			nowPage.setPreExit();

			nowPage.setExit();

			pastPage = nowPage;
		}

		state = State.Home;
		
		// History is cleared only after the old page has exited.
		if (mResource.Mode.pastMode.Count > 0) mResource.Mode.pastMode.Clear();
		if (mResource.Mode.pastData.Count > 0) mResource.Mode.pastData.Clear();
		if (mResource.Mode.futureMode.Count > 0) mResource.Mode.futureMode.Clear();
		if (mResource.Mode.futureData.Count > 0) mResource.Mode.futureData.Clear();
		
		nowPage = newModule(ModeData.Mode.Play);
		
		nowPage.init(this, PageAnimation.Prev);
		
		PageModule.DeleteConflictResource(nowPage, pastPage);
		
		mResource.Mode.mode = ModeData.Mode.Play;
		mResource.Mode.data = new Dictionary<string, object>(32);
		
		if(footerModule != null) {
			footerModule.select(ModeData.Mode.Play);
		}

		nowPage.set();
	}

	/// <summary>
	/// Counterpart of backModule: pops one forward entry and pushes the current page onto
	/// pastMode/pastData. With no forward entry, the current page is reloaded instead.
	/// </summary>
	public void nextModule() {
		
		if (mResource.Mode.futureMode.Count < 1 || mResource.Mode.futureData.Count < 1) {
			reloadModule();
			return;
		}

		// The access checks look at the forward entry being opened, which exists after the count
		// check above.
		if(mResource.User.isGuest && !Setting.Page.GuestMode.Contains(mResource.Mode.futureMode.Peek())) return;
		if(!mResource.User.isGuest && Setting.Page.Disablemode.Contains(mResource.Mode.futureMode.Peek())) return;

		mResource.Status.unset(Setting.Flag.Control.EnablePush);

		// The _Count of 1 lets setCommand match its _Next branch; nextModule itself always moves
		// one step.
		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) sendCommand(mResource.Mode.mode, "_Next", 1);
		
		state = State.Next;

		// Confirmation is checked before the forward entry is popped, so a cancelled move keeps it.
		if(nowPage != null && mResource.Mode.mode != ModeData.Mode.None && nowPage.MoveComfimation && !nowPage.MoveCheck) {
			nowPage.setMoveCheck(gameObject, "nextModule");
			return;
		}

		ModeData.Mode mode = mResource.Mode.futureMode.Pop();
		Dictionary<string, object> data = mResource.Mode.futureData.Pop();
		
		if(mResource.MainKeyManager != null) mResource.MainKeyManager.reset();

		//1つ前のページを削除する
		if(nowPage != null && mResource.Mode.mode != ModeData.Mode.None) {

			if(nowPage.MoveComfimation && !nowPage.MoveCheck) {
				nowPage.setMoveCheck(gameObject, "nextModule");
				return;
			}

			nowPage.setPreExit();

			nowPage.setExit();

			pastPage = nowPage;
			
			mResource.Mode.pastMode.Push(mResource.Mode.mode);
			mResource.Mode.pastData.Push(mResource.Mode.data);
		}
		
		nowPage = newModule(mode);
		
		nowPage.init(this, PageAnimation.Next);

		PageModule.DeleteConflictResource(nowPage, pastPage);

		mResource.Mode.mode = mode;
		mResource.Mode.data = data;

		if(footerModule != null) {
			if(nowPage.isTop) {
				footerModule.select(mode);
			} else if(mResource.Mode.now("Mode", 0) > 0) {
				footerModule.select((ModeData.Mode)mResource.Mode.now("Mode", 0));
			}
		}

		nowPage.set();
	}

	/// <summary>
	/// Passes a window-open notice to the current page; does nothing before the first page exists.
	/// </summary>
	public void beforeWindowOpen() {

		if (nowPage == null) return;

		nowPage.beforeWindowOpen();
	}
	
	/// <summary>
	/// Passes a window-close notice to the current page; does nothing before the first page exists.
	/// </summary>
	public void afterWindowClose() {

		if (nowPage == null) return;

		nowPage.afterWindowClose();
	}

	/// <summary>
	/// Creates a new GameObject and adds the component whose type name ModeData.ModeModule holds at
	/// the mode's index. loadModule and initLoadModule move out-of-range modes to Play before
	/// calling it.
	/// </summary>
	private PageModule newModule(ModeData.Mode mode) {

		GameObject obj = new GameObject();

		return (PageModule)obj.AddComponent(System.Type.GetType(ModeData.ModeModule[(int)mode]));
	}

	/// <summary>
	/// Ignores null, so callers can pass pastPage even when there was no earlier page.
	/// </summary>
	public void destroyModule(PageModule pastPage) {

		if(pastPage == null) return;

		pastPage.destroy();
	}

	/// <summary>
	/// Loads the resource and object definitions a page passes in, skipping either one when null,
	/// and returns true only while the Restart state flag is set.
	/// </summary>
	public bool startModule(PageModule obj, mDefine[] loadResource, mDefine[] createResource) {

		if (loadResource != null)  mResource.Component.loadResource(loadResource);

		if (createResource != null) mResource.Component.loadObject(createResource);

		if(mResource.Status.chk(Setting.Flag.State.Restart)) return true;
		
		return false;
	}

	/// <summary>
	/// Page teardown helper: when delPref is set it deletes the save data, then clears each
	/// resource group given and destroys obj. Destroy on a component removes only that component,
	/// not its GameObject.
	/// </summary>
	public void endModule(PageModule obj, bool delPref, params mDefine[][] clearResource) {

		if (delPref) mResource.DeleteSaveData();

		if(clearResource != null &&  clearResource.Length > 0) {
			foreach(mDefine[] r in clearResource) mResource.Component.clearResource(r);
		}

		if (obj != null)  Destroy(obj);
	}

	public void backTitle() {

		StartCoroutine(backTitleProcess());
	}

	/// <summary>
	/// Leaves the page system for the title. History is wiped and mode is reset to Play with empty
	/// data before toOtherController runs, so history ends up holding one Play entry. The BGM fades
	/// out while fadeFront goes opaque; only after that fade do audio stop, resources free, this
	/// object get destroyed and Title start.
	/// </summary>
	private IEnumerator backTitleProcess() {

		state = State.Title;

		mResource.Status.unset(Setting.Flag.Control.EnablePush);

		if(mResource.CommandManager != null && !mResource.Instance.scene.isCommandRecv) sendCommand(mResource.Mode.mode, "_Title");

		if(mResource.MainKeyManager != null) mResource.MainKeyManager.reset();

		mResource.Instance.Disable();

		mResource.Instance.scene.topMode = ModeData.Mode.Play;
		
		mResource.Mode.mode = ModeData.Mode.Play;
		mResource.Mode.data = new Dictionary<string, object>();
		
		if (mResource.Mode.pastMode.Count > 0) mResource.Mode.pastMode.Clear();
		if (mResource.Mode.pastData.Count > 0) mResource.Mode.pastData.Clear();
		if (mResource.Mode.futureMode.Count > 0) mResource.Mode.futureMode.Clear();
		if (mResource.Mode.futureData.Count > 0) mResource.Mode.futureData.Clear();
		
		mResource.Instance.turoailWindow.Close();
		
		// bgmFade runs for FadeOutTime while the cover uses FinishTime; the wait below follows
		// only the cover.
		bgmFade.Play(Setting.Game.Start.FadeOutTime, bgmFade.clone.set(mResource.Audio.audioBGM));
		
		mResource.Instance.fadeIn.Play(mResource.Instance.fadeFront.cachedGameObject, mResource.Instance.fadeFront.cachedTransform, Setting.Game.Start.FinishTime, mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255, mTransform.EASETYPE.NONE));
		while(mResource.Instance.fadeIn.next) yield return null;
		
		toOtherController();
		mResource.Audio.audioBGMIntro.Stop();
		mResource.Audio.audioBGM.Stop();
		
		yield return StartCoroutine(finish());

		// This object is destroyed only after finish has released the page resources.
		mResource.Component.destroy(gameObject);

		mResource.Status.set(Setting.Flag.Process.TitleReturn);

		mResource.Instance.scene.mode(ModeData.Mode.Title);
	}

	/// <summary>
	/// Places both pages at once, with no animation and the old page at NextPosition, then destroys
	/// the old page. Landscape adds Setting.Common.LandscapeOffset to the portrait positions.
	/// Unlike setModuleStartProcess, pastPage must not be null.
	/// </summary>
	public void setModuleStartProcessNotMove(PageModule pastPage) {

		if(!mResource.Instance.scene.isLandscape) {
			nowPage.cachedTransform.localPosition = Setting.Page.Module.Portrate.DefaultPosition;
			pastPage.cachedTransform.localPosition = Setting.Page.Module.Portrate.NextPosition;
		} else {
			nowPage.cachedTransform.localPosition = Setting.Page.Module.Portrate.DefaultPosition + Setting.Common.LandscapeOffset;
			pastPage.cachedTransform.localPosition = Setting.Page.Module.Portrate.NextPosition + Setting.Common.LandscapeOffset;
		}
	
		destroyModule(pastPage);
	}

	/// <summary>
	/// Coroutine that slides the old page out with the Past effect that matches anime and steps it
	/// with c() each frame while either Past effect reports running, then destroys the old page.
	/// With no old page it goes straight to destroyModule, which ignores null.
	/// </summary>
	public IEnumerator setModuleStartProcess(PageModule pastPage, PageAnimation anime) {

		//前画面インスタンスを消す
		if(pastPage != null) {
			
			if(anime == PageAnimation.Next) {
				effect.PastAnimationNext.Play(pastPage.cachedGameObject, pastPage.cachedTransform, Setting.Page.Module.AnimationIn);
			} else if(anime == PageAnimation.Prev) {
				effect.PastAnimationPrev.Play(pastPage.cachedGameObject, pastPage.cachedTransform, Setting.Page.Module.AnimationIn);
			}
		}
		while(pastPage != null && (effect.PastAnimationNext.chk() || effect.PastAnimationPrev.chk())) {
			
			if(anime == PageAnimation.Next) {
				effect.PastAnimationNext.c();
			} else {
				effect.PastAnimationPrev.c();
			}
			
			yield return null;
		}
		
		destroyModule(pastPage);
	}
	
	/// <summary>
	/// Same as setModuleStartProcess, but for the incoming page, so nowPage must be set. With None
	/// no effect is started here.
	/// </summary>
	public IEnumerator setNextModuleStartProcess(PageAnimation anime) {

		if(anime == PageAnimation.Next) {
			effect.PageAnimationNext.Play(nowPage.cachedGameObject, nowPage.cachedTransform, Setting.Page.Module.AnimationIn);
		} else if(anime == PageAnimation.Prev) {
			effect.PageAnimationPrev.Play(nowPage.cachedGameObject, nowPage.cachedTransform, Setting.Page.Module.AnimationIn);
		}
		while(effect.PageAnimationNext.chk() || effect.PageAnimationPrev.chk()) {
			
			if(anime == PageAnimation.Next) {
				effect.PageAnimationNext.c();
			} else {
				effect.PageAnimationPrev.c();
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Runs before the controller is torn down: it clears pending thread tasks and pushes the
	/// current page onto history, unless the mode is None.
	/// </summary>
	public void toOtherController() {

		mResource.Thread.clearTasks();

		if(mResource.Mode.mode != ModeData.Mode.None) {
			mResource.Mode.pastMode.Push(mResource.Mode.mode);
			mResource.Mode.pastData.Push(mResource.Mode.data);
		}
	}

	public bool havePast() {
		return mResource.Mode.pastMode.Count > 0;
	}

	/// <summary>
	/// Static: removes the four saved history fields and empties the four stacks in memory.
	/// </summary>
	public static void destroyModeHistory() {

		ZDatabase.instance.RemoveField(mUtil.sha256("PastMode"));
		ZDatabase.instance.RemoveField(mUtil.sha256("PastData"));
		ZDatabase.instance.RemoveField(mUtil.sha256("FutureMode"));
		ZDatabase.instance.RemoveField(mUtil.sha256("FutureData"));

		mResource.Mode.pastData.Clear();
		mResource.Mode.pastMode.Clear();
		mResource.Mode.futureData.Clear();
		mResource.Mode.futureMode.Clear();
	}

	/// <summary>
	/// These return sound keys for mAudio.audioPlay; keyDownBack plays the key from sClickMain.
	/// </summary>
	public override string sClick() {
		return "Click01";
	}

	public override string sClickMain() {
		return "Click01";
	}

	public string sLongPress() {
		return "Info";
	}

	public string sSequence() {
		return "Sequence";
	}

	public string sGameStart() {
		return "Close";
	}

	public string sEmergence() {
		return "Info";
	}

	public string sScout() {
		return "Quation";
	}

	public string sScoutSuccess() {
		return "StaminaCure";
	}

	public string sSuccess() {
		return "StaminaCure";
	}

	public string sRemove() {
		return "StaminaCure";
	}

	public string sCure() {
		return "StaminaCure";
	}

	public string sRare() {
		return "Rare";
	}

	public string sFailed() {
		return "Failed";
	}

	/// <summary>
	/// Runs each frame while a page exists: polls PushManager, keeps the back button's enabled
	/// state in line with isEnableKeyDownBack and the black overlay, and maps the cancel key to
	/// keyDownBack(true).
	/// </summary>
	private void Update() {
		
		if(nowPage == null) return;

		if(mResource.PushManager != null) mResource.PushManager.Get();

		// The enable branch fires only while the button is disabled and the disable branch only
		// while it is enabled, so setDisable is called once per change, not every frame. The
		// second argument is true when the overlay shows or the page disables scout or back.
		if(backButton != null && backButton.gameObject != null) {
			if(!mResource.Black.isShow && isEnableKeyDownBack() && !backButton.enabled) {
				backButton.setDisable(false);
			} else if(mResource.Black.isShow || !isEnableKeyDownBack()) {
				if(backButton.enabled) {
					backButton.setDisable(true, (mResource.Black.isShow || (nowPage.disableScout || nowPage.disableBack)));
				}
			}
		}

		if(KeyboardManager.isCencel(KeyboardManager.KeyState.Down)) keyDownBack(true);

		// Debug keys, active only with isCommandDebug: Space sends a Status command, the right
		// arrow sends a Move control of -1 and the left arrow one of 1.
		if(mResource.Instance.scene.isCommandDebug && Input.GetKeyDown(KeyCode.Space)) sendCommand(ModeData.Mode.Status);
		if(mResource.Instance.scene.isCommandDebug && Input.GetKeyDown(KeyCode.RightArrow)) nowPage.sendCommand(ModeData.ControlMode.Move, -1, true);
		if(mResource.Instance.scene.isCommandDebug && Input.GetKeyDown(KeyCode.LeftArrow)) nowPage.sendCommand(ModeData.ControlMode.Move, 1, true);
	}

	/// <summary>
	/// Target of the on-screen back button. Passing false means that at the Play root with no
	/// history it does nothing, instead of exiting the app.
	/// </summary>
	public void setKeyDownBack() {
		keyDownBack(false);
	}

	/// <summary>
	/// Passes true, so at the Play root it can exit the app.
	/// </summary>
	public void setKeyDownBack_long() {
		keyDownBack(true);
	}

	/// <summary>
	/// Each early return blocks back during a busy state. In the Control.Enable state it tries, in
	/// order: a guest on PassReset goes to the title, ReturnHomeMode or backToHome goes home, any
	/// history goes one page back, any mode other than Play goes home, and at Play the app exits
	/// when isEnableHome is set. During loading, or on an interruptible page, it aborts instead.
	/// </summary>
	public void keyDownBack(bool isEnableHome = true){

		//ページの準備ができていなければ処理しない
		if(nowPage == null) return;
		if(mResource.Instance.scene.DemoMode && !nowPage.isDemoUnUseCancel) return;
		
		//演出中、ウィンドウ表示中、ダウンロード中は処理しない
		if(mResource.Status.anime() || mResource.Status.chk(Setting.Flag.View.Window) || mResource.Instance.scene.isDownload) return;
		
		//追加ウィンドウが開いている場合は処理しない
		if(mResource.Instance.turoailWindow.cachedGameObject.activeSelf) return;
		
		//広告が開いている場合は処理しない
		if(mResource.Ad != null && mResource.Ad.isShow) return;
		
		//割り込み処理を許可していないなら処理しない
		if(nowPage.isCantInterrupt) return;

		//通信中は処理しない
		if(mResource.NetworkController != null && mResource.NetworkController.isKilling) return;
		
		//プレゼント支給中は処理しない
		if(mResource.Status.chk(Setting.Flag.Process.PurchaseProcess)) {
			return;
		}
		//操作可能状態なら
		else if(mResource.Status.chk(Setting.Flag.Control.Enable)) {
			
			//据え置いて表示しているWindowはこれで閉じる
			if(nowPage.keyDownBackFook()) return;
			
			if(nowPage.disableScout || nowPage.disableBack) return;
			
			if(mResource.User.isGuest && mResource.Mode.mode == ModeData.Mode.PassReset) {
				mResource.Audio.audioPlay(sClickMain());
				backTitle();
			} else if(mResource.Mode.get("ReturnHomeMode", 0) > 0 || (nowPage != null && nowPage.backToHome)) {
				mResource.Audio.audioPlay(sClickMain());
				backHome();
			} else if(mResource.Mode.pastMode.Count > 0) {
				mResource.Audio.audioPlay(sClickMain());
				backModule();
			} else if(mResource.Mode.mode != ModeData.Mode.Play) {
				mResource.Audio.audioPlay(sClickMain());
				backHome();
			} else {
				if(mResource.Mode.mode == ModeData.Mode.Play) {
					if(isEnableHome) {
						mResource.Audio.audioPlay(sClickMain());
						mResource.Instance.Disable(true);
						appExit("Exit");
					}
				} else if(isEnableHome) {
					mResource.Instance.Disable(true);
					appExit("Exit");
				}
			}
		}
		//ロード中は割り込み処理
		else if(mResource.Loading.isShow || nowPage.isInterrupt) {

			// With disableBack set the error is shown with false as its second argument; with
			// history the move goes through exit; otherwise the plain error is shown.
			if(nowPage.disableBack) {
				mResource.Thread.main = nowPage.Error(Localization.Get("InterruptProcess"), false);
			} else if (havePast()) {
				// "return" matches neither "retry" nor "home", so exit calls exitModule unless the
				// page has backToHome set.
				exit("return");
			} else {
				mResource.Thread.main = nowPage.Error(Localization.Get("InterruptProcess"));
			}
		}
	}

	/// <summary>
	/// Repeats keyDownBack's guards for Update, without the NetworkController and keyDownBackFook
	/// checks. Once past the disableScout/disableBack check, each branch returns true, so it
	/// reports whether a back press is handled at all, not where it leads.
	/// </summary>
	public bool isEnableKeyDownBack() {

		//ページの準備ができていなければ処理しない
		if(nowPage == null) return false;
		if(mResource.Instance.scene.DemoMode && !nowPage.isDemoUnUseCancel) return false;
		
		//演出中、ウィンドウ表示中、ダウンロード中は処理しない
		if(mResource.Status.anime() || mResource.Status.chk(Setting.Flag.View.Window) || mResource.Instance.scene.isDownload) return false;
		
		//追加ウィンドウが開いている場合は処理しない
		if(mResource.Instance.turoailWindow.cachedGameObject.activeSelf) return false;
		
		//広告が開いている場合は処理しない
		if(mResource.Ad != null && mResource.Ad.isShow) return false;
		
		//割り込み処理を許可していないなら処理しない
		if(nowPage.isCantInterrupt) return false;

		//プレゼント支給中は処理しない
		if(mResource.Status.chk(Setting.Flag.Process.PurchaseProcess)) {
			return false;
		}
		//操作可能状態なら
		else if(mResource.Status.chk(Setting.Flag.Control.Enable)) {
			
			if(nowPage.disableScout || nowPage.disableBack) return false;
			
			if(mResource.User.isGuest && mResource.Mode.mode == ModeData.Mode.PassReset) return true;
			if(mResource.Mode.get("ReturnHomeMode", 0) > 0) return true;
			if(mResource.Mode.pastMode.Count > 0) return true;
			
			if(mResource.Mode.mode != ModeData.Mode.Play) return true;

			if(mResource.Mode.mode == ModeData.Mode.Play) return true;

			return true;
		}
		//ロード中は割り込み処理
		else if(mResource.Loading.isShow || nowPage.isInterrupt) {
			
			if(nowPage.disableBack) {
				return true;
			} else {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Only "Exit" is handled: saveState(true) writes history and, when saving is on, sets
	/// isRestartSaved so later pause or quit saves are skipped; then exitAnimation runs.
	/// </summary>
	public override void appExit(string mode) {

		if(mode == "Exit") {

			saveState(true);

			StartCoroutine(exitAnimation());
		}
	}

	/// <summary>
	/// Runs the full teardown with no deny list.
	/// </summary>
	public IEnumerator finish() {
		yield return StartCoroutine(finish(null));
	}

	/// <summary>
	/// Tears down in a fixed order, each step waiting for the one before: detach from
	/// CommandManager, destroy the page, unload each sound group, then images (keeping those in
	/// denyList), audio, data and the instance root, and last clear the page definitions.
	/// </summary>
	public IEnumerator finish(List<string> denyList) {
		
		if(mResource.CommandManager != null) mResource.CommandManager.pageController = null;

		if(nowPage != null) nowPage.destroy(false);

		yield return StartCoroutine(mResource.Asset.clearSound(Setting.Main.DefineBGMResource));
		yield return StartCoroutine(mResource.Asset.clearSound(Setting.Main.DefineSoundResource));
		yield return StartCoroutine(mResource.Asset.clearSound(Setting.Main.DefineAssetSoundResource));
		
		yield return StartCoroutine(mResource.Asset.clearImage(denyList));
		yield return StartCoroutine(mResource.Asset.clearAudio(null));
		yield return StartCoroutine(mResource.Asset.clearData());
		
		yield return StartCoroutine(mResource.Instance.endObject(null, mResource.Instance.root, false));
		
		mResource.Component.clearResource(Setting.Page.DefineResource, Setting.Page.DefineObject);
	}

	/// <summary>
	/// "retry" reloads, "home" or a page with backToHome goes home, and any other string goes back
	/// through exitModule.
	/// </summary>
	public override void exit(string mode) {
		if(mode == "retry") reloadModule();
		else if(mode == "home" || (nowPage != null && nowPage.backToHome)) backHome();
		else exitModule();
	}

	/// <summary>
	/// Unlike destroyModeHistory, this also empties the current data and deletes all save data
	/// through mResource.DeleteSaveData.
	/// </summary>
	public static void DestroyHistory() {

		mResource.Mode.pastData.Clear();
		mResource.Mode.pastMode.Clear();
		mResource.Mode.futureData.Clear();
		mResource.Mode.futureMode.Clear();
		mResource.Mode.data.Clear();

		mResource.DeleteSaveData();
	}

	public void setReload() {
		
		// Ignored unless Control.Enable is set.
		if(!mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		StartCoroutine(setReloadProcess());
	}

	/// <summary>
	/// Restarts the page system into Play with no history. After the cover fades in and is forced
	/// fully opaque, toOtherController pushes the current page, DestroyHistory then clears it, and
	/// scene.mode(Play) is called after this object is destroyed.
	/// </summary>
	private IEnumerator setReloadProcess() {

		mResource.Instance.Disable(true);
		
		mResource.Instance.fadeIn.Play(mResource.Instance.fadeFront.cachedGameObject, mResource.Instance.fadeFront.cachedTransform, Setting.Title.FadeAnimationTime, mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255, mTransform.EASETYPE.NONE));
		while(mResource.Instance.fadeIn.next) yield return null;
		mResource.Instance.fadeFront.alpha = 1;
		
		toOtherController();
		
		yield return StartCoroutine(finish());

		DestroyHistory();
		
		mResource.Component.destroy(gameObject);
		
		mResource.Instance.Enable(false);

		mResource.Instance.scene.mode(ModeData.Mode.Play);
	}

	public void showVerification() {

		// The window passes the key of the chosen button (resend, logout or close) to setVerify on
		// this object.
		WindowController.Init("VerifyDialog",
				new ErrorWindow(gameObject, "setVerify", Localization.Get("ERROR"), Localization.Get("VerifyExplain"),
					new mButton("resend", Localization.Get("ResendEmail")),
					new mButton("logout", Localization.Get("ReRegister")),
					new mButton("close", Localization.Get("CLOSE"))),
				WindowController.WindowOption.Show);
	}

	/// <summary>
	/// "close" matches no branch. "unshow" stores VerifyShow as 1 in PlayerPrefs, "logout" opens
	/// the Other page and "resend" starts the resend coroutine.
	/// </summary>
	public void setVerify(string mode) {
		if(mode == "unshow") {
			PlayerPrefs.SetInt(Setting.Flag.View.VerifyShow, 1);
			PlayerPrefs.Save();
		} else if(mode == "logout") {
			loadModule(ModeData.Mode.Other);
		} else if(mode == "resend") {
			StartCoroutine(setVerifyProcess());
		}
	}

	/// <summary>
	/// An exception from either call becomes a page error, with the exception message used as a
	/// localization key; otherwise, if the page is not in error, the success window is shown.
	/// </summary>
	private IEnumerator setVerifyProcess() {
		
		try {
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			KiiCorp.Cloud.Storage.KiiUser.RequestResendEmailVerification();
		} catch(System.Exception e) {
			mResource.Thread.main = nowPage.Error(Localization.Get(e.Message));
			yield break;
		}

		if(!nowPage.isError) {
			mResource.Thread.main = setVerifySuccess();
		}
		yield break;
	}

	private IEnumerator setVerifySuccess() {
		
		// Input is re-enabled before the information window opens.
		mResource.Instance.Enable(false);

		WindowController.Init("InfomationWindow",
				new InfomationWindow(gameObject, "close", Localization.Get("Infomation"), Localization.Get("VerificationEmailSent"),
					new mButton("CLOSE", Localization.Get("CLOSE"))),
				WindowController.WindowOption.Show);
		yield break;
	}

	/// <summary>
	/// Logs out, replaces mResource.User with a guest user and rebuilds its character data; on
	/// success setLogoutSuccess removes the access token and reloads through setReload.
	/// </summary>
	private IEnumerator setLogoutProcess() {

		try {
			KiiWrapperUser.LogOut();
			mResource.User = new UserData(KiiLoaderLogin.GuestLogin(), true);
			mResource.User.charaData = CharaData.GetCharaData(mResource.User.meta, mResource.User.maxEquipSet);
		} catch(System.Exception e) {
			mResource.Thread.main = nowPage.Error(Localization.Get(e.Message));
			yield break;
		}

		if(!nowPage.isError) {
			mResource.Thread.main = setLogoutSuccess();
		}
		yield break;
	}

	private IEnumerator setLogoutSuccess() {
		KiiLoaderLogin.removeAccessToken();
		mResource.Instance.Enable(false);
		setReload();
		yield break;
	}

	/// <summary>
	/// Writes each stack from bottom to top: Stack.ToArray lists the top first and Reverse flips
	/// it. For example, pushing Play then Status gives ToArray [Status, Play], written as Play's
	/// number then Status's; loadModeData pushes them in that order, so Status is back on top.
	/// Modes are joined with ',' and data with '|', and an empty stack removes its field.
	/// </summary>
	public void saveModeData() {

		if(mResource.Mode.pastMode != null && mResource.Mode.pastMode.Count > 0) {

			List<string> pmode = new List<string>(8);
			foreach(ModeData.Mode p in mResource.Mode.pastMode.ToArray()) {
				pmode.Add(""+(int)p);
			}
			if(pmode.Count > 0) {
				pmode.Reverse();
				ZDatabase.instance.WriteEnc(mUtil.sha256("PastMode"), string.Join(",", pmode.ToArray()));
			}
		} else {
			ZDatabase.instance.RemoveField(mUtil.sha256("PastMode"));
		}
		if(mResource.Mode.futureMode != null && mResource.Mode.futureMode.Count > 0) {
			
			List<string> fmode = new List<string>(8);
			foreach(ModeData.Mode f in mResource.Mode.futureMode.ToArray()) {
				fmode.Add(""+(int)f);
			}
			if(fmode.Count > 0) {
				fmode.Reverse();
				ZDatabase.instance.WriteEnc(mUtil.sha256("FutureMode"), string.Join(",", fmode.ToArray()));
			}
		} else {
			ZDatabase.instance.RemoveField(mUtil.sha256("FutureMode"));
		}
		// NowData is written only when the current data has entries.
		if(mResource.Mode.data != null && mResource.Mode.data.Count > 0) {

			ZDatabase.instance.WriteEnc(mUtil.sha256("NowData"), mUtil.getQuery(mResource.Mode.data));
		}
		if(mResource.Mode.pastData != null && mResource.Mode.pastData.Count > 0) {
			
			List<string> pdata = new List<string>(8);
			foreach(Dictionary<string, object> p in mResource.Mode.pastData.ToArray()) {
				// Empty page data is kept as an empty entry, so PastData holds one entry for each
				// PastMode entry and the two stacks come back with the same depth.
				pdata.Add(mUtil.getQuery(p));
			}
			if(pdata.Count > 0) {
				pdata.Reverse();
				ZDatabase.instance.WriteEnc(mUtil.sha256("PastData"), string.Join("|", pdata.ToArray()));
			}
		} else {
			ZDatabase.instance.RemoveField(mUtil.sha256("PastData"));
		}
		if(mResource.Mode.futureData != null && mResource.Mode.futureData.Count > 0) {
			
			List<string> fdata = new List<string>(8);
			foreach(Dictionary<string, object> f in mResource.Mode.futureData.ToArray()) {
				fdata.Add(mUtil.getQuery(f));
			}
			if(fdata.Count > 0) {
				fdata.Reverse();
				ZDatabase.instance.WriteEnc(mUtil.sha256("FutureData"), string.Join("|", fdata.ToArray()));
			}
		} else {
			ZDatabase.instance.RemoveField(mUtil.sha256("FutureData"));
		}
	}

	/// <summary>
	/// Pushes the saved entries on top of whatever the stacks already hold, in stored order, which
	/// rebuilds the saved top. int.Parse throws on an entry that is not a whole number.
	/// </summary>
	private void loadModeData() {

		if(ZDatabase.instance.ReadEncString(mUtil.sha256("PastMode")) != null
			&& ZDatabase.instance.ReadEncString(mUtil.sha256("PastMode")).Length > 0
		   && ZDatabase.instance.ReadEncString(mUtil.sha256("PastMode")).Split(',').Length > 0) {

			foreach(string p in ZDatabase.instance.ReadEncString(mUtil.sha256("PastMode")).Split(',')) {
				mResource.Mode.pastMode.Push((ModeData.Mode)(int.Parse(p)));
			}
		}
		if(ZDatabase.instance.ReadEncString(mUtil.sha256("FutureMode")) != null
		   && ZDatabase.instance.ReadEncString(mUtil.sha256("FutureMode")).Length > 0
		   && ZDatabase.instance.ReadEncString(mUtil.sha256("FutureMode")).Split(',').Length > 0) {
			
			foreach(string f in ZDatabase.instance.ReadEncString(mUtil.sha256("FutureMode")).Split(',')) {
				mResource.Mode.futureMode.Push((ModeData.Mode)(int.Parse(f)));
			}
		}
		// Saved NowData is passed to setQuery along with the current data dictionary.
		if(ZDatabase.instance.ReadEncString(mUtil.sha256("NowData")) != null) {

			mResource.Mode.data = mUtil.setQuery(ZDatabase.instance.ReadEncString(mUtil.sha256("NowData")), mResource.Mode.data);
		}
		if(ZDatabase.instance.ReadEncString(mUtil.sha256("PastData")) != null
			&& ZDatabase.instance.ReadEncString(mUtil.sha256("PastData")).Split('|').Length > 0) {
			
			foreach(string p in ZDatabase.instance.ReadEncString(mUtil.sha256("PastData")).Split('|')) {
				// An empty entry (also the whole field, when the one page saved had no data) is a
				// page with no data: setQuery gives it back as an empty dictionary, so each entry
				// stays paired with its mode.
				mResource.Mode.pastData.Push(mUtil.setQuery(p, new Dictionary<string, object>(32)));
			}
		}
		if(ZDatabase.instance.ReadEncString(mUtil.sha256("FutureData")) != null
		   && ZDatabase.instance.ReadEncString(mUtil.sha256("FutureData")).Split('|').Length > 0) {
			
			foreach(string f in ZDatabase.instance.ReadEncString(mUtil.sha256("FutureData")).Split('|')) {
				mResource.Mode.futureData.Push(mUtil.setQuery(f, new Dictionary<string, object>(32)));
			}
		}
	}

	/// <summary>
	/// Callback that clears isShare; the mode argument is not read.
	/// </summary>
	public void setSSFinish(string mode) {
		isShare = false;
	}

	/// <summary>
	/// Opens the store page only when the answer is "yes".
	/// </summary>
	public void UpdateLink(string mode) {
		if(mode != "yes") return;
		Application.OpenURL(Setting.www.GooglePlayURL);
	}

	/// <summary>
	/// Sets the page's LobiUpdated flag when a page exists.
	/// </summary>
	public void LobiCallBack(string message) {

		if(nowPage == null) return;

		nowPage.LobiUpdated = true;
	}

	private void OnDestroy() {
	}

	/// <summary>
	/// Only the first call shows a window: it logs the message, clears FirstProcess and opens an
	/// ErrorWindow built from Error(false) with the message.
	/// </summary>
	public IEnumerator showError(string msg) {

		if (isError) yield break;
		Debug.Log(msg);
		isError = true;

		mResource.Status.unset(Setting.Flag.Process.FirstProcess);
		
		WindowController.Init("ErrorWindow", Error(false).set(msg), WindowController.WindowOption.Show);

		yield return null;
	}

	/// <summary>
	/// true allows saving, restarts included, and saves at once; false turns both flags off.
	/// </summary>
	public void setSaveState(bool flag) {

		if(flag) {
			isRestartSave = true;
			isSave = true;
			saveState();
		} else {
			isRestartSave = false;
			isSave = false;
		}
	}
	
	/// <summary>
	/// Saves on pause without marking the save as final, so later saves still happen.
	/// </summary>
	private void OnApplicationPause(bool pause) {
		if(pause) saveState();
	}
	
	/// <summary>
	/// Saves on quit with neverSave set, marking it as the final save.
	/// </summary>
	private void OnApplicationQuit() {
		saveState(true);
	}
	
	/// <summary>
	/// Saves only when this is not a restart or restart saving is allowed, no final save has
	/// happened yet, and the inherited isSave field is set. neverSave marks the save as final; the
	/// isSave parameter, which shadows the field, only decides whether PlayerPrefs.Save flushes.
	/// </summary>
	private void saveState(bool neverSave = false, bool isSave = false) {
		if(!isRestart || isRestartSave) {
			if(!isRestartSaved) {
				if(this.isSave) {
					if(mResource.Mode.isSet()) mResource.Mode.savedata();
					if(mResource.Mode.isSet()) saveModeData();
					if(mResource.Tower.isSet()) mResource.Tower.saveData();
					if(neverSave) isRestartSaved = true;
					if(isSave) PlayerPrefs.Save();
				}
			}
		}
	}

	/// <summary>
	/// Routes a received command by its reserved keys, first match wins: _Update, _Reload, _Back
	/// with _Count, _Next with _Count, _Exit, _Home, _Title, then Control commands go to the page
	/// and Mode commands to loadModule. Each branch first replaces Mode.data with command.data,
	/// reserved keys included.
	/// </summary>
	public void setCommand(mCommandManager.Command command) {

		// 汎用
		if(command.data.ContainsKey("_Update") && nowPage != null) {
			mResource.Mode.data = command.data;
			nowPage.update(command.controlCommand);
		} else if(command.data.ContainsKey("_Reload")) {
			mResource.Mode.data = command.data;
			reloadModule();
		} else if(command.data.ContainsKey("_Back") && command.data.ContainsKey("_Count")) {
			mResource.Mode.data = command.data;
			// _Count is unboxed as an int; sendCommand stores it as an int.
			backModule((int)command.data["_Count"]);
		} else if(command.data.ContainsKey("_Next") && command.data.ContainsKey("_Count")) {
			mResource.Mode.data = command.data;
			nextModule();
		} else if(command.data.ContainsKey("_Exit")) {
			mResource.Mode.data = command.data;
			exitModule();
		} else if(command.data.ContainsKey("_Home")) {
			mResource.Mode.data = command.data;
			backHome();
		} else if(command.data.ContainsKey("_Title")) {
			mResource.Mode.data = command.data;
			mResource.Instance.scene.topMode = command.modeCommand;
			backTitle();
		}
		// 個別
		else if(command.type == mCommandManager.Command.Type.Control && nowPage != null) {
			mResource.Mode.data = command.data;
			nowPage.setCommand(command);
		} else if(command.type == mCommandManager.Command.Type.Mode) {
			mResource.Mode.data = command.data;
			loadModule(command.modeCommand);
		}
	}
	
	/// <summary>
	/// Copies the current data, adds the marker key cmode with value 1, adds _Count when count is
	/// above 0, and sends both the current and the target mode. For example, backModule(2) on Item
	/// sends Item's data plus _Back=1 and _Count=2, which setCommand turns back into backModule(2).
	/// Game, Title and Window targets are never sent.
	/// </summary>
	public void sendCommand(ModeData.Mode mode, string cmode = "", int count = 0) {
		if(mResource.CommandManager == null) return;

		if(mode == ModeData.Mode.Game || mode == ModeData.Mode.Title || mode == ModeData.Mode.Window) return;

		Dictionary<string, object> tmp = new Dictionary<string, object>();
		foreach(KeyValuePair<string, object> d in mResource.Mode.data) {
			tmp.Add(d.Key, d.Value);
		}
		if(!string.IsNullOrEmpty(cmode)) tmp.Add(cmode, 1);
		if(count > 0) tmp.Add("_Count", count);

		mResource.CommandManager.send(mCommandManager.getQuery(mResource.Mode.mode, mode, tmp));
	}
	
	public void sendCommand(ModeData.ControlMode mode){
		if(mResource.CommandManager == null) return;
		
		Dictionary<string, object> tmp = new Dictionary<string, object>();
		foreach(KeyValuePair<string, object> d in mResource.Mode.data) {
			tmp.Add(d.Key, d.Value);
		}
		
		// _Update makes the receiving setCommand hand the command to nowPage.update.
		tmp.Add("_Update", 1);
		
		mResource.CommandManager.send(mCommandManager.getQuery(mResource.Mode.mode, mode, tmp));
	}
}
