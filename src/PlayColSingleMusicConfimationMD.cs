/*
 * Runs a roulette that picks one of two players' music for a single collaboration match, then
 * moves on to unit selection. setInit maps each participant's user ID to a music ID in mData and,
 * on the network master, draws the user whose music wins; setContents draws one button per side
 * and shares that user through network data. setShow starts setPlay, which flashes a select box
 * between the two buttons until at least five seconds pass and the box rests on the drawn user,
 * then publishes the music and a MusicDecision step. Update scrolls the background texture and
 * marks the opponent connected once it reaches that step. The OK window calls setConfimation,
 * which stores the music and loads Play_Col_Single_UnitSelect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayColSingleMusicConfimationMD : PageModule
{
	/// <summary>
	/// User ID to that user's music ID; filled in setInit and read by the thumbnails, the sample
	/// player, the status labels and the final choice.
	/// </summary>
	protected Dictionary<string, string> mData;
	public GenericButton[] meButton, enemyButton;
	public EffectController<MoveDirection>[] myEffect;
	public EffectController<MoveDirection>[] enemyEffect;
	protected GenericButton DetailButton;
	public CharaData[] me, enemy;
	public string[] myID, myURI, enemyID, enemyURI;
	/// <summary>
	/// Set in setShow; Update does nothing before then because UVAnime, the buttons and mData come
	/// from the setup steps.
	/// </summary>
	public bool isStarted;
	public UISprite selectBox;
	/// <summary>
	/// selectedUser is the ID whose music wins, drawn by the master or read from network data;
	/// selectedData is that user's music ID once the roulette stops.
	/// </summary>
	public string selectedData, selectedUser;
	public UIPanel blackOut;
	public UILabel subject, label;
	public EffectController<SpecialEffect> effect;
	public SampleSoundPlayer samplePlayer;
	public UITexture UVAnime;

	protected override void initData() { initData("PlayColSingleMusicConfimation", "ICol",
			Localization.Get("PlayMusicConfimationPage"), Localization.Get("ColMode"), false, ModeData.Mode.Play,
			false, false, true, true, true); }

	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		// Full-screen cover created hidden; setPlay shows it for the subject text effect and hides
		// it when the effect ends.
		blackOut = mLayout.setPanel(Setting.Common.BlackOut.DesignBig.clone.set(transform).add(mResource.Instance.scene.isLandscape ? -Setting.Common.LandscapeOffset : Vector3.zero).set(0).set(false));
		var back = mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled).set(mLayout.color(Setting.ColorSet.Mono.black, 0.75f)));
		if(mResource.Instance.scene.isLandscape) {
			subject = mLayout.setLabel(Setting.PlayMusicSelect.SubjectLandscape.clone.set("MUSICSELECT").set(blackOut.transform));
			subject.spacingX = -15;
			subject.transform.localScale = new Vector3(0.85f, 1, 1);
			label = mLayout.setLabel(Setting.PlayMusicSelect.LabelLandscape.clone.set(Localization.Get("ColRandomMusicSelect")).set(blackOut.transform));
			UVAnime = mLayout.setTexture(Setting.PlayMusicSelect.UVAnimeLandscape.clone.set(blackOut.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed))); }
		else {
			subject = mLayout.setLabel(Setting.PlayMusicSelect.Subject.clone.set("MUSICSELECT").set(blackOut.transform));
			subject.spacingX = -15;
			subject.transform.localScale = new Vector3(0.85f, 1, 1);
			label = mLayout.setLabel(Setting.PlayMusicSelect.Label.clone.set(Localization.Get("ColRandomMusicSelect")).set(blackOut.transform));
			UVAnime = mLayout.setTexture(Setting.PlayMusicSelect.UVAnime.clone.set(blackOut.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed))); }
		effect = EffectController<SpecialEffect>.Prewarm(gameObject, "TextSpace", new SpecialEffect(null, -15, Setting.Game.SkillEffect.SpecialSkill.AnimationMove, 0, 255, 500, 1000, 500, mTransform.EASETYPE.QUART_IN));
		controller.footerModule.setAllDisable();
		// Back and scout stay disabled while on this page, so the draw cannot be left through
		// them.
		controller.nowPage.disableBack = true;
		controller.nowPage.disableScout = true;
	}
	protected override void setContents() {
		base.setContents();
		// One slot per side; the loops below run over me.Length and enemy.Length, which setInit
		// also sets to one.
		meButton = new GenericButton[1];
		enemyButton = new GenericButton[1];
		myEffect = new EffectController<MoveDirection>[1];
		enemyEffect = new EffectController<MoveDirection>[1];
		for(int i = 0; i < me.Length; i++) {
			// Buttons are named by index, "0" for the player and "3" plus the index for the
			// opponent, and are disabled below so they only display.
			meButton[i] = GenericButton.Initialize(0, gameObject, "setSelect", null, i.ToString(),
												  me[i], GenericButton.Mode.MatchingSingle, Setting.ColorSet.Blue.c, false, contents.transform,
												  Setting.PlayUserSelect.ColSessionPositionMe[i]);
			// Each thumbnail starts at AnimationPos with the alternative music image and slides to
			// MusicThumb.position when setThumbAnimation plays its effect.
			var icon = mLayout.setTexture(Setting.GenericButton.MatchingSingle.MusicThumb.clone.set(meButton[i].panel.transform).set(Setting.GenericButton.MatchingSingle.AnimationPos).set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)));
			icon.gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mData[me[i].ID]].ID,
														   LoadImage.getURL(LoadImage.Type.MusicThumb),
														   Setting.Music.Data[mData[me[i].ID]].music.thumb,
														   Setting.Music.Data[mData[me[i].ID]].music.thumb,
														   Setting.GenericButton.MatchingSingle.MusicThumb.scale,
														   null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
			icon.gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mData[me[i].ID]].ID, icon);
			myEffect[i] = EffectController<MoveDirection>.Prewarm(icon.gameObject, "MyEffect", new MoveDirection(Setting.GenericButton.MatchingSingle.AnimationPos, Setting.GenericButton.MatchingSingle.MusicThumb.position, mTransform.EASETYPE.BACK_OUT));
			meButton[i].setDisable(true);
		}
		for(int i = 0; i < enemy.Length; i++) {
			enemyButton[i] = GenericButton.Initialize(0, gameObject, "setSelect", null, (i + 3).ToString(),
													  enemy[i], GenericButton.Mode.MatchingSingle, Setting.ColorSet.Red.c, false, contents.transform,
													  Setting.PlayUserSelect.ColSessionPositionEnemy[i]);
			var icon = mLayout.setTexture(Setting.GenericButton.MatchingSingle.MusicThumb.clone.set(enemyButton[i].panel.transform).set(Setting.GenericButton.MatchingSingle.AnimationPos).set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)));
			icon.gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mData[enemy[i].ID]].ID,
														   LoadImage.getURL(LoadImage.Type.MusicThumb),
														   Setting.Music.Data[mData[enemy[i].ID]].music.thumb,
														   Setting.Music.Data[mData[enemy[i].ID]].music.thumb,
														   Setting.GenericButton.MatchingSingle.MusicThumb.scale,
														   null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
			icon.gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mData[enemy[i].ID]].ID, icon);
			enemyEffect[i] = EffectController<MoveDirection>.Prewarm(icon.gameObject, "EnemyEffect", new MoveDirection(Setting.GenericButton.MatchingSingle.AnimationPos, Setting.GenericButton.MatchingSingle.MusicThumb.position, mTransform.EASETYPE.BACK_OUT));
			enemyButton[i].setDisable(true);
		}
		// Only the player's own button gets its music name now, marked StatusYou; the opponent's
		// label is filled by Update.
		meButton[0].setNetworkStatus(Setting.Music.Data[mResource.Mode.get<string>("MusicID", null)].text.name, Setting.GenericButton.MatchingSingle.StatusYou);
		selectBox = mLayout.setSprite(Setting.PlayMusicSelect.SelectSingle.clone.set(contents.transform).set(false));
		// The box starts on the player's button, which is where Sequence.My0 expects it at the
		// start of setPlay.
		selectBox.transform.localPosition = meButton[0].transform.localPosition;
		selectBox.centerType = UIBasicSprite.AdvancedType.Invisible;
		selectBox.type = UIBasicSprite.Type.Sliced;
		// The master shares its drawn user so that setPlay on other clients can pick it up through
		// getMusicUser.
		if(mResource.NetworkController.isMaster) mResource.NetworkController.data.setMusicUser(selectedUser);
	}
	protected override void setShow() {
		base.setShow();
		isStarted = true;
		controller.infomationModule.set("MusicConfimationCol");
		mResource.Instance.Disable(false);
		StartCoroutine(setPlay());
	}
	public IEnumerator setThumbAnimation(CharaData me, EffectController<MoveDirection> effect) {
		while(!mResource.Asset.images.ContainsKey(mData[me.ID])) yield return null;
		effect.Play(Setting.GenericButton.MatchingMulti.AnimationTime, effect.clone);
	}

	public System.Collections.IEnumerator setPlay() {
		// Eight frames pass before the thumbnails animate and four more before the roulette
		// starts.
		yield return null; yield return null; yield return null; yield return null;
		yield return null; yield return null; yield return null; yield return null;
		for(int i = 0; i < me.Length; i++) StartCoroutine(setThumbAnimation(me[i], myEffect[i]));
		for(int i = 0; i < enemy.Length; i++) StartCoroutine(setThumbAnimation(enemy[i], enemyEffect[i]));
		if(mResource.Mode.setting.SampleSound) {
			var list = new List<string>();
			// The sample player is given every participant's music ID so it can play whichever one
			// wins.
			foreach(KeyValuePair<string, string> tmp in mData) list.Add(tmp.Value);
			samplePlayer = SampleSoundPlayer.Initialize(list);
		}
		yield return null; yield return null; yield return null; yield return null;

		// range is the pause between roulette steps, time the moment the current step ends, and
		// end the earliest moment the roulette may stop, five seconds after it starts.
		float range = 1.0f;
		float time = mResource.Time.time + range;
		float end = mResource.Time.time + 5f;
		Sequence seq = Sequence.My0;
		selectBox.gameObject.SetActive(true);
		blackOut.alpha = 1f;
		blackOut.gameObject.SetActive(true);
		effect.Play(cachedGameObject, cachedTransform, Setting.PlayMusicSelect.AnimationTime,
					effect.clone.set(subject));
		mResource.Audio.audioPlay(controller.sRare());
		while(true) {
			// The cover stays up only while the subject text effect plays.
			if(!effect.isPlaying() && blackOut.gameObject.activeSelf) blackOut.gameObject.SetActive(false);
			// On clients that did not draw the user themselves, selectedUser stays empty until the
			// master's choice arrives in network data.
			if(string.IsNullOrEmpty(selectedUser) && !string.IsNullOrEmpty(mResource.NetworkController.data.getMusicUser())) selectedUser = mResource.NetworkController.data.getMusicUser();
			// The pause is halved each step with mUtil.range bounding it by 0.05 and 1.0, so
			// starting from 1.0 the steps last 0.5, 0.25, 0.125 and 0.0625 seconds, then 0.05 from
			// there on.
			range = mUtil.range(range / 2, 0.05f, 1.0f);
			time = mResource.Time.time + range;
			if(seq == Sequence.My0) {
				// The roulette stops only while the box sits on the drawn user's button and at
				// least five seconds have passed; before that, or with selectedUser still empty,
				// it keeps alternating.
				if(end < mResource.Time.time && me[0].ID == selectedUser) {
					selectedData = mData[me[0].ID];
					break;
				}
				// Each step plays the sequence sound and moves the box to the other side, so the
				// next check of Enemy0 finds the box on the opponent.
				seq = Sequence.Enemy0; mResource.Audio.audioPlay(controller.sSequence()); selectBox.transform.localPosition = enemyButton[0].transform.localPosition; }
			else if(seq == Sequence.Enemy0) {
				if(end < mResource.Time.time && enemy[0].ID == selectedUser) {
					selectedData = mData[enemy[0].ID];
					break;
				}
				seq = Sequence.My0; mResource.Audio.audioPlay(controller.sSequence()); selectBox.transform.localPosition = meButton[0].transform.localPosition; }
			// At least one frame passes per step even when the pause is already over.
			yield return null;
			while(time > mResource.Time.time) yield return null;
		}
		// After the stop, the winning sample plays, the music and a MusicDecision step are written
		// to network data, and two seconds later the window opens.
		if(samplePlayer != null) samplePlayer.Play(selectedData);
		mResource.NetworkController.data.setMusic(selectedData);
		mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.MusicDecision);
		yield return new WaitForSeconds(2f);
		WindowController.Init("MusicSelected", new ErrorWindow(gameObject, "setConfimation", Localization.Get("Confimation"),
															  string.Format(Localization.Get("ColRandomMusicConfimation"), Setting.Music.Data[selectedData].text.name),
															  new mButton("ok", Localization.Get("OK"), "SubmitIcon")),
							  WindowController.WindowOption.Show);
	}
	/// <summary>
	/// The window's answer is not checked; MusicID is replaced by the drawn music while the other
	/// keys are passed on unchanged.
	/// </summary>
	public void setConfimation(string mode) {
		mResource.Mode.transfer("MediaID");
		mResource.Mode.transfer("VSUserPhone");
		mResource.Mode.set("MusicID", selectedData);
		mResource.Mode.transfer("VSUserID");
		mResource.Mode.transfer("VSUserURI");
		mResource.Mode.transfer("VSUserType");
		mResource.Mode.transfer("VSUserIsDummy");
		mResource.Mode.transfer("VSUserIsLocal");
		mResource.Mode.transfer("VSUserPartyPoint");
		mResource.Mode.transfer("VSUserExp");
		mResource.Mode.transfer("ColInvited");
		controller.loadModule(ModeData.Mode.Play_Col_Single_UnitSelect);
	}

	public override void setExit() { if(samplePlayer == null) return; samplePlayer.Destroy(); }

	void Update() {
		if(!isStarted) return;
		// The texture's UV rect shifts sideways by UVMoveX every frame, scrolling the speed image.
		UVAnime.uvRect = new Rect(UVAnime.uvRect.x + Setting.Common.Repeatile.UVMoveX,
								  UVAnime.uvRect.y,
								  UVAnime.uvRect.width, UVAnime.uvRect.height);

		// Starts at 1 so me[0] keeps its StatusYou label; with one slot this loop does not run.
		for(int i = 1; i < me.Length; i++) {
			if(me[i] != null && meButton[i] != null) {
				if(me[i].isLocal) {
					me[i].isConnect = true;
					meButton[i].setNetworkStatus(Localization.Get(Setting.Music.Data[mData[me[i].ID]].text.name), Setting.GenericButton.MatchingSingle.StatusConnected); }
				else if(mResource.NetworkController.data.getProcess(me[i].ID) >= NetworkData.Process.MusicDecision) {
					me[i].isConnect = true;
					meButton[i].setNetworkStatus(Localization.Get(Setting.Music.Data[mData[me[i].ID]].text.name), Setting.GenericButton.MatchingSingle.StatusConnected); } } }
		// A local or dummy opponent is shown connected at once; a remote one only after its
		// network process reaches MusicDecision.
		for(int i = 0; i < enemy.Length; i++) {
			if(enemy[i] != null && enemyButton[i] != null) {
				if(enemy[i].isLocal) {
					enemy[i].isConnect = true;
					enemyButton[i].setNetworkStatus(Localization.Get(Setting.Music.Data[mData[enemy[i].ID]].text.name), Setting.GenericButton.MatchingSingle.StatusConnected); }
				else if(mResource.NetworkController.data.getProcess(enemy[i].ID) >= NetworkData.Process.MusicDecision) {
					enemy[i].isConnect = true;
					enemyButton[i].setNetworkStatus(Localization.Get(Setting.Music.Data[mData[enemy[i].ID]].text.name), Setting.GenericButton.MatchingSingle.StatusConnected); } } }
	}

	public override void setControl(ModeData.ControlMode mode) {
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if(mode == ModeData.ControlMode.Standerd) return;
		if(mode == ModeData.ControlMode.Back) controller.backModule();
	}
	public override void setCommand(mCommandManager.Command command) {
	}
	protected override IEnumerator setInit(bool overwrite) {
		try {
			mResource.Random.seed((int)mUtil.DateTime2UnixTime(System.DateTime.UtcNow)); //同じキャラを選ぶ, 同じ音楽を選ぶを防ぐ
			int i = 0;
			mData = new Dictionary<string, string>();
			// The player's own entry comes first, using the MusicID chosen before this page.
			mData.Add(mResource.User.ID, mResource.Mode.get<string>("MusicID", null));
			me = new CharaData[1];
			enemy = new CharaData[1];
			myID = new string[1];
			enemyID = new string[1];
			myURI = new string[1];
			enemyURI = new string[1];
			me[0] = mResource.User.chara;
			if(!string.IsNullOrEmpty(mResource.Mode.get<string>("VSUserID", null))) {
				enemyID[0] = mResource.Mode.get<string>("VSUserID", null);
				// A dummy opponent is built from Setting.DummyUser at the player's character level
				// and supplies its own music without any network lookup.
				if(mResource.Mode.get<int>("VSUserIsDummy", 0) > 0) {
					enemy[0] = CharaData.GetCharaData(Setting.DummyUser.Data[enemyID[0]].get(mResource.User.chara.charaLevel));
					enemy[0].isLocal = enemy[0].isDummy = true;
					mData.Add(enemy[0].ID, enemy[0].getMyMusic());
				}
				else
					enemyURI[0] = mResource.Mode.get<string>("VSUserURI", null);
			}
			// Each remote opponent is loaded from its URI; UseChara picks the character, with 0
			// when the record lacks it.
			for(int k = 0; k < enemyURI.Length; k++) {
				if(string.IsNullOrEmpty(enemyURI[k])) continue;
				var saveData = KiiWrapperObject.CreateByUri(new System.Uri(enemyURI[k]), KiiWrapper.SaveLevel.UnSaveAndKeep);
				var data = new CharaData(saveData, saveData.Has("UseChara") ? saveData.GetInt("UseChara") : 0);
				data.isLocal = mResource.NetworkController.data.isLocal(data.ID);
				if(enemyID[0] == data.ID) enemy[0] = data;
				// The music already announced in network data wins; otherwise the opponent's
				// LastPlayMusic is used.
				if(string.IsNullOrEmpty(mResource.NetworkController.data.getMusic(data.ID)))
					mData.Add(data.ID, data.LastPlayMusic);
				else
					mData.Add(data.ID, mResource.NetworkController.data.getMusic(data.ID));
			}
			// Only the master draws: users marked local on either side are left out, the rest are
			// shuffled and the first becomes selectedUser.
			if(mResource.NetworkController.isMaster) {
				var list = new List<string>();
				foreach(KeyValuePair<string, string> data in mData) {
					bool isL = false;
					for(i = 0; i < me.Length; i++)
						if(me[i].ID == data.Key && me[i].isLocal) isL = true;
					for(i = 0; i < enemy.Length; i++)
						if(enemy[i].ID == data.Key && enemy[i].isLocal) isL = true;
					if(!isL) list.Add(data.Key); }
				mUtil.sShuffle(list);
				// With no non-local user the list is empty, list[0] throws, and the catch below
				// turns that into an error page.
				selectedUser = list[0]; }
			setInitEndProcess();
		} catch(System.Exception e) { Debug.Log(e.StackTrace); mResource.Thread.main = Error(Localization.Get(e.Message)); yield break; }
		if(!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
	/// <summary>
	/// Roulette positions; setPlay steps only between My0 and Enemy0.
	/// </summary>
	public enum Sequence { My0, My2, Enemy2, Enemy0, Enemy1, My1 }
}
