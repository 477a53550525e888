/*
 * Runs the tower-mode page shown after a tower battle ends. It plays closing dialogue (a tutorial
 * line or the stage's dummy-user message), and on a win it also plays an end movie, using the
 * treasure variant when the stage has an item. It then goes to the result page or to a continue
 * prompt. setFrame builds the page hidden behind a blackout panel with both movie players, the
 * dummy user's image and a scrolling UV texture, and setContents keeps the contents at alpha 0.
 * setShow saves tower state and starts towerStart, which reveals the page only after dialogue and
 * movie finish. Non-winning runs move through window callbacks (setContinue,
 * setContinueConfimation, setLoseConfimation, boughtPrizm) until the player continues, which
 * reloads the stage start movie, or gives up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayTowerEndMovieMD : PageModule
{
	/// <summary>
	/// Full-screen panel built in setFrame; towerStart deactivates it once dialogue and movie are
	/// done.
	/// </summary>
	[SerializeField]
	public UIPanel blackOut;
	[SerializeField]
	public CharaData chara;

	/// <summary>
	/// Prewarmed in setFrame to fade BGM from the configured volume to 0 before a movie, then
	/// replayed with the range reversed after it.
	/// </summary>
	protected EffectController<Fade> bgmFade;
	/// <summary>
	/// Prewarmed in setContents; setExit plays this and kiriFade over 150 ms to fade the page and
	/// the UV texture out.
	/// </summary>
	protected EffectController<Fade> ExitFade;
	protected EffectController<Fade> kiriFade;

	protected MovieTexModule movie;
	/// <summary>
	/// Treasure variant of the end movie, used instead of movie when the tower's stageItem is
	/// non-empty.
	/// </summary>
	protected MovieTexModule movieTreasure;

	[SerializeField]
	public UITexture UVAnime;
	/// <summary>
	/// Gates the per-frame UV scroll in Update; set true in setShow and false in setFrame and
	/// setEnd.
	/// </summary>
	[SerializeField]
	public bool UVAnimeStarted = false;
	/// <summary>
	/// Effect on UVAnime started in setShow and paused in setExit.
	/// </summary>
	protected EffectController<OnOff> fade;

	protected override void initData()
	{
		base.initData("PlayTowerEndMovie", "ITower", 
		              Localization.Get("PlayTowerEndMoviePage"), Localization.Get("TowerMode"),
		              false, ModeData.Mode.Play, false, false, true, true, true);
	}

	/// <summary>
	/// Builds every visual and effect the rest of the page needs and locks navigation; setShow and
	/// towerStart assume all of these exist.
	/// </summary>
	protected override void setFrame()
	{
		base.setFrame();

		this.controlModule = ControlModule.Initialize(this.gameObject, this.transform, this.controller,
		                                              Setting.PlayMovie.LeftMenu, Setting.PlayMovie.RightMenu);

		// Later lookups index Setting.BattleTower.Data by Tower.ID, so tower data is loaded first
		// when absent; if it is still unset, those lookups are skipped and setShow sends the
		// player home.
		if(!mResource.Tower.isSet())
			mResource.Tower  = TowerData.loadData();

		if(!mResource.Game.isSet())
			mResource.Game = GameData.loadData();

		if(mResource.Tower.isSet() && mResource.Tower.item != null)
			this.controller.infomationModule.setTreasure(mResource.Tower.item.Count);

		if(mResource.Tower.isSet())
			this.controller.infomationModule.sub(Setting.BattleTower.Data[mResource.Tower.ID].getTitle(mResource.Tower.nowStageNum));

		// In landscape the blackout is shifted by the negated landscape offset, while the movie
		// players below are shifted by the positive offset.
		this.blackOut = mLayout.setPanel(Setting.Common.BlackOut.DesignBig.clone.set(this.transform)
		                                 .add(mResource.Instance.scene.isLandscape ? -Setting.Common.LandscapeOffset : Vector3.zero).set(0).set(false));
		mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.set(this.blackOut.transform).set(UIBasicSprite.Type.Tiled).set(Color.white));

		// Start volume comes from the user's BGM volume and mute setting; the end volume is 0.
		this.bgmFade = EffectController<Fade>.Prewarm(this.gameObject, "BGMFadeOut", 
		                                              new Fade(mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0));

		// Both orientations anchor the plain end movie at (0, -45, 0) on the root panel; only the
		// landscape offset differs.
		if(mResource.Instance.scene.isLandscape)
			this.movie = MovieTexModule.Initialize("DangeonMoveMovieEnd", 1.5f, new Vector3(80f, 0f, 80f), true, 
			                                       MovieTexModule.FadeType.BlackWhite, mResource.Instance.rootPanel.transform, new Vector3(0f, -45f, 0f) + Setting.Common.LandscapeOffset, this.controller);
		else
			this.movie = MovieTexModule.Initialize("DangeonMoveMovieEnd", 1.5f, new Vector3(80f, 0f, 80f), true, 
			                                       MovieTexModule.FadeType.BlackWhite, mResource.Instance.rootPanel.transform, new Vector3(0f, -45f, 0f), this.controller);

		// Japanese gets the JP treasure file and every other language the EN file; towerStart
		// plays either one under the same name, DangeonMoveMovieEndTreasure.
		if(mResource.Instance.scene.isLandscape)
		{
			if(mResource.Instance.lang == mResource.Language.Japanese)
				this.movieTreasure = MovieTexModule.Initialize("DangeonMoveMovieEndTreasureJP", 
				                                               1.5f, new Vector3(80f, 0f, 80f), false, MovieTexModule.FadeType.BlackWhite, 
				                                               mResource.Instance.rootPanel.transform, new Vector3(0f, -45f, 0f) + Setting.Common.LandscapeOffset, this.controller);
			else
				this.movieTreasure = MovieTexModule.Initialize("DangeonMoveMovieEndTreasureEN", 
				                                               1.5f, new Vector3(80f, 0f, 80f), false, MovieTexModule.FadeType.BlackWhite, 
				                                               mResource.Instance.rootPanel.transform, new Vector3(0f, -45f, 0f) + Setting.Common.LandscapeOffset, this.controller);
		}
		else
		{
			if(mResource.Instance.lang == mResource.Language.Japanese)
				this.movieTreasure = MovieTexModule.Initialize("DangeonMoveMovieEndTreasureJP", 
				                                               1.5f, new Vector3(80f, 0f, 80f), false, MovieTexModule.FadeType.BlackWhite, 
				                                               mResource.Instance.rootPanel.transform, new Vector3(0f, -45f, 0f), this.controller);
			else
				this.movieTreasure = MovieTexModule.Initialize("DangeonMoveMovieEndTreasureEN", 
				                                               1.5f, new Vector3(80f, 0f, 80f), false, MovieTexModule.FadeType.BlackWhite, 
				                                               mResource.Instance.rootPanel.transform, new Vector3(0f, -45f, 0f), this.controller);
		}

		// chara comes from the dummy user assigned to the current stage, and towerStart passes its
		// largeImage to every dialogue window it opens.
		if(mResource.Tower.isSet())
		{
			this.chara = new CharaData(Setting.DummyUser.Data[Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].userID].data);

			this.gameObject.AddComponent<LoadImage>().init(this.chara.largeImage,
			                                               LoadImage.getURL(LoadImage.Type.LargeImage), this.chara.largeImage,
			                                               this.chara.largeImage, Setting.Common.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage));
		}

		if(mResource.Instance.scene.isLandscape)
		{
			// TowerBG is cached once in the shared image dictionary, so an entry added earlier is
			// kept whatever the current orientation.
			if(!mResource.Asset.images.ContainsKey("TowerBG"))
				mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand));
		}
		else
		{
			if(!mResource.Asset.images.ContainsKey("TowerBG"))
				mResource.Asset.images.Add("TowerBG", mLayout.AlternativeImage(mLayout.AlternativeImageType.Tower));
		}

		mResource.Instance.Background.change("TowerBG");

		// uvRect starts at UVScaleX; Update then shifts its x every frame while UVAnimeStarted is
		// true.
		this.UVAnime = mLayout.setTexture(Setting.PlayMovie.UVAnime.clone.set(this.transform).set(0).set(false)
		                                  .set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Kiri)));
		this.UVAnime.uvRect = Setting.PlayMovie.UVScaleX;

		this.fade = EffectController<OnOff>.Prewarm(this.gameObject, "KiriFade", new OnOff(this.UVAnime, 2000, 80, 156, 0, OnOff.OnOffType.SOFT));
		this.UVAnimeStarted = false;

		// Back, Edit, footer, back and scout stay disabled until setShow (no tower),
		// setItemConfimation or setContinueReduceEnd restores navigation.
		this.controlModule.setState(ModeData.ControlMode.Back, false);
		this.controlModule.setState(ModeData.ControlMode.Edit, false);

		this.controller.footerModule.setAllDisable();

		this.controller.nowPage.disableBack = true;
		this.controller.nowPage.disableScout = true;
	}

	/// <summary>
	/// Contents stay at alpha 0 here and are only set to 1 at the end of towerStart.
	/// </summary>
	protected override void setContents()
	{
		base.setContents();

		this.ExitFade = EffectController<Fade>.Prewarm(this.gameObject, "ExitFade", new Fade(this.contents, 255, 0));
		this.kiriFade = EffectController<Fade>.Prewarm(this.gameObject, "KiriFade", new Fade(this.UVAnime, 255, 0));

		this.contents.alpha = 0f;
	}

	/// <summary>
	/// Without tower data, navigation is restored and the player goes home; otherwise tower state
	/// is saved before the UV scroll and towerStart begin.
	/// </summary>
	protected override void setShow()
	{
		base.setShow();

		if(!mResource.Tower.isSet())
		{
			this.controller.nowPage.disableBack = false;
			this.controller.nowPage.disableScout = false;

			this.controller.statusModule.setEnable();

			this.controller.setMenu();

			this.controller.backHome();
		}
		else
		{
			this.controller.setSaveState(true);

			mResource.Tower.saveData();

			this.UVAnime.gameObject.SetActive(true);

			this.UVAnimeStarted = true;
			// Starts the UVAnime effect with no delay.
			this.fade.Play(0L, this.fade.clone);

			StartCoroutine(this.towerStart());
		}
	}

	/// <summary>
	/// Sequences the whole end screen with input disabled: load the two audio clips, wait for page
	/// processing to clear, close any open dialogue, play dialogue, optionally play a movie, then
	/// reveal the page and branch on the battle result.
	/// </summary>
	public IEnumerator towerStart()
	{
		mResource.Instance.Disable();

		yield return StartCoroutine(mAsset.loadAssetAudio(new mDefine[]{new mDefine("AudioClip", "dangeonmovemovieend.unity3d", "DangeonMoveMovieEnd"),
			new mDefine("AudioClip", "dangeonmovemovieendtreasure.unity3d", "DangeonMoveMovieEndTreasure")},
		                                                       this.controller.showError(Localization.Get("network related exception"))));

		// Polls each frame until the PageProcess status flag clears, so dialogue does not start
		// while the page is still being processed.
		while(mResource.Status.chk(Setting.Flag.Process.PageProcess))
			yield return null;

		if(mResource.MainKeyManager != null)
			mResource.MainKeyManager.off();

		if(mResource.Instance.turoailWindow.isPlaying)
			mResource.Instance.turoailWindow.Close();

		// Set only when the tutorial-boss dialogue plays, so the dummy-user messages below are
		// skipped in that case.
		bool isBossTutorial = false;

		// Applies only on the initial tower, before the TowerFirstBoss tutorial is marked, and
		// only on a Boss stage; setItemConfimation marks it after a win.
		if(!mResource.User.isTutorial("TowerFirstBoss") && mResource.Tower.ID == Setting.InitUserData.InitTowerID)
		{
			FixedSetting.BattleTower Data = Setting.BattleTower.Data[mResource.Tower.ID];

			if(Data.battleTower.stageData[mResource.Tower.nowStageNum].type == FixedSetting.BattleTower.StageType.Boss)
			{
				isBossTutorial = true;

				// WIN maps to the clear line and a non-retired DRAW to the draw line; every other
				// result, including a retired DRAW, maps to the end line.
				if(mResource.Game.battle.result == GameData.GameResult.WIN)
				{
					mResource.Instance.turoailWindow.Play("BattleClear02", this.chara.largeImage);
					// One frame passes after Play before isPlaying is polled.
					yield return null;

					while(mResource.Instance.turoailWindow.isPlaying)
						yield return null;
				}
				else if(mResource.Game.battle.result == GameData.GameResult.DRAW && !mResource.Tower.isRetire)
				{
					mResource.Instance.turoailWindow.Play("BattleDraw02", this.chara.largeImage);
					yield return null;
					
					while(mResource.Instance.turoailWindow.isPlaying)
						yield return null;
				}
				else
				{
					mResource.Instance.turoailWindow.Play("BattleEnd02", this.chara.largeImage);
					yield return null;
					
					while(mResource.Instance.turoailWindow.isPlaying)
						yield return null;
				}
			}
		}

		// Uses the same three-way mapping as the tutorial branch, but with the stage dummy user's
		// texts; an empty message plays no window.
		if(!isBossTutorial)
		{
			if(mResource.Game.battle.result == GameData.GameResult.WIN)
			{
				FixedSetting.DummyUser User = Setting.DummyUser.Data[Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].userID];

				if(!string.IsNullOrEmpty(User.text.clearMessage))
				{
					mResource.Instance.turoailWindow.Play(Setting.DummyUser.Data[Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].userID].text.clearMessage, this.chara.largeImage);
					yield return null;
					
					while(mResource.Instance.turoailWindow.isPlaying)
						yield return null;
				}
			}
			else if(mResource.Game.battle.result == GameData.GameResult.DRAW && !mResource.Tower.isRetire)
			{
				FixedSetting.DummyUser User = Setting.DummyUser.Data[Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].userID];
				
				if(!string.IsNullOrEmpty(User.text.drawMessage))
				{
					mResource.Instance.turoailWindow.Play(Setting.DummyUser.Data[Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].userID].text.drawMessage, this.chara.largeImage);
					yield return null;
					
					while(mResource.Instance.turoailWindow.isPlaying)
						yield return null;
				}
			}
			else
			{
				FixedSetting.DummyUser User = Setting.DummyUser.Data[Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].userID];
				
				if(!string.IsNullOrEmpty(User.text.endMessage))
				{
					mResource.Instance.turoailWindow.Play(Setting.DummyUser.Data[Setting.BattleTower.Data[mResource.Tower.ID].battleTower.stageData[mResource.Tower.nowStageNum].userID].text.endMessage, this.chara.largeImage);
					yield return null;
					
					while(mResource.Instance.turoailWindow.isPlaying)
						yield return null;
				}
			}
		}

		// A movie plays only on a win, and only if the file for the chosen variant is ready. For
		// example, with stageItem set and the treasure file not ready, no movie plays even if the
		// plain one is ready.
		if(mResource.Game.battle.result == GameData.GameResult.WIN)
		{
			if((string.IsNullOrEmpty(mResource.Tower.stageItem) && this.movie.isFileReady()) ||
			   (!string.IsNullOrEmpty(mResource.Tower.stageItem) && this.movieTreasure.isFileReady()))
			{
				this.bgmFade.Play(Setting.Game.Start.FadeOutTime, this.bgmFade.clone.set(mResource.Audio.audioBGM));
				
				if(string.IsNullOrEmpty(mResource.Tower.stageItem))
					this.movie.Play("DangeonMoveMovieEnd");
				else
					this.movieTreasure.Play("DangeonMoveMovieEndTreasure");

				// Waits on both players, since either one may be the one playing.
				while((this.movie != null && this.movie.isPlaying) || (this.movieTreasure != null && this.movieTreasure.isPlaying))
					yield return null;
				
				// Restores BGM over 500 ms from 0 back to the configured volume.
				this.bgmFade.Play(500L, this.bgmFade.clone.set(mResource.Audio.audioBGM, 0, mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute)));
			}
		}

		// Reveals the page only now, after all dialogue and movie playback.
		this.contents.alpha = 1f;
		this.blackOut.cachedGameObject.SetActive(false);

		mResource.Instance.Enable();

		this.controller.infomationModule.msg(string.Empty);

		// A win skips the continue prompt: setLoseConfimation("yes") leads to setItemConfimation,
		// which loads the result page, or the clear movie if the tower is retired.
		if(mResource.Game.battle.result == GameData.GameResult.WIN)
			setLoseConfimation("yes");
		else
			setContinue();
	}

	/// <summary>
	/// Unloads the two clips loaded in towerStart and destroys both movie objects explicitly before
	/// fading the page out.
	/// </summary>
	public override void setExit()
	{
		mResource.Asset.clearSound(new mDefine[]{new mDefine("AudioClip", "dangeonmovemovieend.unity3d", "DangeonMoveMovieEnd"),
			new mDefine("AudioClip", "dangeonmovemovieendtreasure.unity3d", "DangeonMoveMovieEndTreasure")});

		this.controller.infomationModule.unsetTreasure();

		if(this.movie != null && this.movie.gameObject != null)
			Destroy(this.movie.gameObject);

		if(this.movieTreasure != null && this.movieTreasure.gameObject != null)
			Destroy(this.movieTreasure.gameObject);

		this.fade.OnPlayPause();

		if(this.ExitFade != null)
			this.ExitFade.Play(150L, this.ExitFade.clone.set(this.contents, 255, 0));

		// The fade starts from the texture's current alpha, e.g. alpha 0.6 gives (int)153, fading
		// to 0 over 150 ms.
		if(this.kiriFade != null)
			this.kiriFade.Play(150L, this.kiriFade.clone.set(this.UVAnime, (int)(this.UVAnime.alpha * 255), 0));
	}

	/// <summary>
	/// Reloads the tower background and stops the UV scroll.
	/// </summary>
	protected override void setEnd()
	{
		base.setEnd();

		mResource.Instance.Background.reload(mResource.Mode.mode, BackgroundModule.Mode.Tower);

		this.UVAnimeStarted = false;
	}

	/// <summary>
	/// LOSE or retire gets the paid continue window; otherwise (a non-retired draw) an error-style
	/// window with the draw explanation. Both report "yes" or "no" to setContinueConfimation.
	/// </summary>
	public void setContinue()
	{
		if(mResource.Game.battle.result == GameData.GameResult.LOSE || mResource.Tower.isRetire)
		{
			WindowController.Init("DrawResult",
			                      new PayPrizmWindow(this.gameObject, "setContinueConfimation",
			                                         Localization.Get("DoYouContinue?"), Localization.Get("ContinueExplain"),
			                                         new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))), WindowController.WindowOption.Show);
		}
		else
		{
			WindowController.Init("DrawResult",
			                      new ErrorWindow(this.gameObject, "setContinueConfimation",
			                                      Localization.Get("DoYouContinue?"), Localization.Get("ContinueDrawExplain"),
			                                      new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Any answer other than "yes" asks to confirm giving up, and declining that returns to
	/// setContinue, so the two windows alternate until a "yes".
	/// </summary>
	public void setContinueConfimation(string mode)
	{
		if(mode != "yes")
		{
			WindowController.Init("LoseConfimation",
			                      new ErrorWindow(this.gameObject, "setLoseConfimation",
			                                      Localization.Get("DoYouLose?"), Localization.Get("TowerLoseExplain"),
			                                      new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))), WindowController.WindowOption.Show);
		}
		else
		{
			// Balance is checked only for LOSE: free 0 + charge 0 - 1 = -1 opens the purchase
			// list, while free 0 + charge 1 - 1 = 0 proceeds.
			if(mResource.Game.battle.result == GameData.GameResult.LOSE && mResource.User.prizm_free + mResource.User.prizm_charge - 1 < 0)
			{
				WindowController.Init("ItemWindow",
				                      new PrizmWindow(this.gameObject, "boughtPrizm",
				                                      Localization.Get("PrizmList"), Localization.Get("PrizmEmpty"),
				                                      new mButton("close", Localization.Get("CANCEL")), new mButton("bought", Localization.Get("BOUGHT"))), WindowController.WindowOption.Show);
			}
			else
			{
				// Input is disabled and the charge runs as a coroutine on the load thread.
				this.isCantInterrupt = false;
		
				mResource.Instance.Disable(true);

				mResource.Thread.load = this.setContinueReduce();
			}
		}
	}

	public void setLoseConfimation(string mode)
	{
		if(mode != "yes")
		{
			setContinue();
		}
		else
		{
			// Clears isWaitUpdate on the game data before leaving through setItemConfimation.
			if(mResource.Game.isSet())
				mResource.Game.isWaitUpdate = false;

			setItemConfimation("close");
		}
	}

	/// <summary>
	/// Restores navigation, records the tutorial if due, then leaves for the clear movie (retired)
	/// or the result page.
	/// </summary>
	public void setItemConfimation(string mode)
	{
		this.controller.nowPage.disableBack = false;
		this.controller.nowPage.disableScout = false;

		this.controller.statusModule.setEnable();

		this.controller.setMenu();

		mResource.Mode.set("TowerData", mResource.Tower.ID);

		// Marks TowerFirstBoss only on a win at the initial tower's Boss stage, so the tutorial
		// dialogue in towerStart repeats until then.
		if(!mResource.User.isTutorial("TowerFirstBoss") && mResource.Tower.ID == Setting.InitUserData.InitTowerID)
		{
			FixedSetting.BattleTower Data = Setting.BattleTower.Data[mResource.Tower.ID];
			
			if(Data.battleTower.stageData[mResource.Tower.nowStageNum].type == FixedSetting.BattleTower.StageType.Boss)
			{
				if(mResource.Game.battle.result == GameData.GameResult.WIN)
					mResource.User.setTutorial("TowerFirstBoss");
			}
		}

		if(mResource.Tower.isRetire)
		{
			mResource.Tower.isFinish = true;
			mResource.Tower.saveData();

			this.controller.loadModule(ModeData.Mode.Play_Tower_ClearMovie);
		}
		else
		{
			this.controller.loadModule(ModeData.Mode.GameResult);
		}
	}

	/// <summary>
	/// Runs on the load thread. For LOSE or retire, user data is refreshed, one prizm is removed
	/// via redPrizm(1), lastPaid is set to the current UTC Unix time, and the user is updated. On
	/// any exception the user is reverted with Reburt and an error runs on the main thread.
	/// </summary>
	public IEnumerator setContinueReduce()
	{
		try
		{
			if(mResource.Game.battle.result == GameData.GameResult.LOSE || mResource.Tower.isRetire)
			{
				mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);

				int charge = mResource.User.redPrizm(1);

				mResource.User.lastPaid = mUtil.DateTime2UnixTime(DateTime.UtcNow);
				
				mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
			}

			// Continue flags are set on every path, including a non-retired draw where no prizm is
			// charged.
			mResource.Tower.isContinue = true;
			mResource.Tower.continueCount++;
		}
		catch (Exception e)
		{
			mResource.User.Reburt();
			mResource.Thread.main = Error(Localization.Get(e.Message));

			yield break;
		}
		
		// Stops if the page is gone; otherwise, without error, finishing moves to the main thread.
		if(!isExist()) yield break;
		
		if(!isError)
			mResource.Thread.main = setContinueReduceEnd();
	}

	/// <summary>
	/// Restores navigation, resets tower flags, saves, and reloads the stage through the start
	/// movie.
	/// </summary>
	public IEnumerator setContinueReduceEnd()
	{
		this.isCantInterrupt = false;
		
		this.controller.nowPage.disableBack = false;
		this.controller.nowPage.disableScout = false;

		this.controller.statusModule.setEnable();

		this.controller.setMenu();

		mResource.Mode.set("TowerData", mResource.Tower.ID);

		// Life is zeroed only for a retired run, before the retire flag is cleared.
		if(mResource.Tower.isRetire)
			mResource.Tower.life = 0f;

		mResource.Tower.isRetire = false;

		if(mResource.Game.isSet())
			mResource.Game.quitUpdate = true;

		mResource.Tower.saveData();

		this.controller.loadModule(ModeData.Mode.Play_Tower_StartMovie);

		yield break;
	}

	/// <summary>
	/// "close" reopens the paid continue window; any other id shows an info window whose only
	/// button sends "close" back here, which returns to that window.
	/// </summary>
	public void boughtPrizm(string mode)
	{
		if(mode == "close")
		{
			WindowController.Init("DrawResult",
			                      new PayPrizmWindow(this.gameObject, "setContinueConfimation",
			                                         Localization.Get("DoYouContinue?"), Localization.Get("ContinueExplain"),
			                                         new mButton("yes", Localization.Get("YES")), new mButton("no", Localization.Get("NO"))), WindowController.WindowOption.Show);
		}
		else
		{
			WindowController.Init("DrawResult",
			                      new InfomationWindow(this.gameObject, "boughtPrizm",
			                                           Localization.Get("Infomation"), Localization.Get("PrizmBought"),
			                                           new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show);
		}
	}

	/// <summary>
	/// Only guard checks run; no control mode triggers any action on this page.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;

		if(mode == ModeData.ControlMode.NULL) return;
	}

	/// <summary>
	/// Shifts uvRect.x by UVMoveX each frame; e.g. with UVMoveX 0.01, x grows by 0.01 per frame
	/// while width and height stay fixed.
	/// </summary>
	private void Update()
	{
		if(this.UVAnime == null || !this.UVAnimeStarted) return;

		if(!mTaskManager.isAnimeEnable()) return;

		this.UVAnime.uvRect = new Rect(this.UVAnime.uvRect.x + Setting.PlayMovie.UVMoveX, this.UVAnime.uvRect.y, this.UVAnime.uvRect.width, this.UVAnime.uvRect.height);
	}

	/// <summary>
	/// Finishes initialisation; an exception runs an error with its localized message on the main
	/// thread instead of setInitEnd.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			setInitEndProcess();
		}
		catch (Exception e)
		{
			mResource.Thread.main = Error(Localization.Get(e.Message));
			
			yield break;
		}
		
		if(!isError)
			mResource.Thread.main = setInitEnd(overwrite);
	}
}
