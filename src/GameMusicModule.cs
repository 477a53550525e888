/*
 * Prepares each player's note list from the full score, synchronizes networked players, starts the
 * music with a volume fade and then drives per-frame note display, scoring and chart events. A
 * caller builds it with Initialize and then runs initProcess (note setup plus the network score
 * handshake), waitMusic (wait for network peers) and startMusic (audio, clock and catch-up).
 * createGroove derives shared index lists (cure, white, flick and support-flick stones) from the
 * full score and applies them to every player's notes; in networked games resetGroove reapplies
 * attributions taken from the exchanged score maps. startMusic sets Started and hands
 * updateProcess and eventProcess to mResource.Thread, and both loops run only while Started stays
 * true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Started and Destroid are not declared in this class, so they come from the mObject base.
/// </summary>
public class GameMusicModule : mObject {
	public GameController controller;
	public Transform parent;
	public ThreeDObjectModule ThreeD;
	/// <summary>
	/// Passed to the layout settings in setFrame as this module's name.
	/// </summary>
	public string ModuleName = "GameMusicModule";

	/// <summary>
	/// Clip position at which playback resumes. It is zero for a fresh start, is derived in
	/// initProcess for restarts and online automatic games, and is clamped so it is never negative.
	/// </summary>
	public double restartOffset;

	/// <summary>
	/// Manual fade effect that raises the audio source volume from 0 to the user's play volume;
	/// startMusic advances it each frame with c() until chk() turns false.
	/// </summary>
	EffectController<Fade> audioFade;
	
	/// <summary>
	/// Length of the current music clip, read in initProcess. It stays 0 when no clip is loaded,
	/// and the time label then shows "--:--" as the total.
	/// </summary>
	public float audioLength;

	/// <summary>
	/// Turns true only after the start fade has finished. isPlaying checks it to decide whether the
	/// end-of-song conditions apply yet.
	/// </summary>
	public bool isAudioStarted;

	/// <summary>
	/// Maps a player ID to one attribution integer per full-score note index. createGroove fills
	/// and publishes it, and resetGroove overwrites entries with the maps received from the
	/// network.
	/// </summary>
	Dictionary<string, List<int>> myScore;

	/// <summary>
	/// Factory: creates a bare GameObject, attaches this component, wires the controller, parent
	/// and 3D module, then runs setFrame. The returned component is the only handle to the new
	/// object.
	/// </summary>
	public static GameMusicModule Initialize(ThreeDObjectModule threeD, Transform transform, GameController controller) {
		var obj = new GameObject();
		var mod = obj.AddComponent<GameMusicModule>();
		mod.controller = controller;
		mod.parent = transform;
		mod.ThreeD = threeD;
		// Must run after parent is assigned, because setFrame passes parent to the layout call.
		mod.setFrame();
		return mod;
	}

	/// <summary>
	/// Resets per-session state. It attaches the object under parent through mLayout, prewarms the
	/// fade and zeroes the restart offset, so calling it again also discards any earlier offset.
	/// </summary>
	public virtual void setFrame() {
		isAudioStarted = false;
		mLayout.setObject(
			gameObject,
			Setting.GameCommon.Controller.clone.set(ModuleName).set(parent)
		);

		// Manual mode means the effect does not advance by itself; startMusic drives it frame by
		// frame.
		audioFade = EffectController<Fade>.Prewarm(gameObject, "AudioFade",
		    new Fade(),
		    EffectController.EffectOption.Manual
		);

		restartOffset = 0;
	}
	/// <summary>
	/// Empty virtual hooks kept for subclasses; nothing here calls them.
	/// </summary>
	public virtual void setContents() {
	}
	public virtual void setShow() {
	}
	
	/// <summary>
	/// Setup order matters: tempo and clip length are read first, then the restart offset is
	/// derived, the notes are built by createGroove, and in network games the handshake runs before
	/// resetGroove overwrites attributions.
	/// </summary>
	public virtual IEnumerator initProcess() {
		// With no clip loaded for the current music ID the coroutine ends here, so createGroove
		// and the handshake are skipped and audioLength keeps its previous value.
		if(!mResource.Asset.audios.ContainsKey(mResource.Game.music.ID)) {
			yield break;
		}
		mResource.Tempo = mResource.Game.me.score.tempo;
		audioLength = mResource.Asset.audios[mResource.Game.music.ID].length;
		if (controller.isRestart) {
			// Resume slightly before the saved time. For example, a saved game time of 30 with the
			// two delays converting to 2 gives an offset of 28.
			restartOffset = mResource.Game.time - mResource.Time.Tick2Time(Setting.Game.TickDelay + Setting.Game.RestertDelay);
		}
		// For an online automatic game with a known network start time, that start time replaces
		// any restart offset computed above.
		if(mResource.Game.isAutomatic == GameData.AutomaticMode.Online && mResource.NetworkController.data.startTime > 0) {
			restartOffset = mResource.NetworkController.data.startTime;
		}
		// A restart close to the start of the song yields a negative offset (saved time 1 minus 2
		// gives -1), which is clamped to 0.
		if(restartOffset < 0) {
			restartOffset = 0;
		}

		//スコア生成
		yield return StartCoroutine(createGroove());

		// Handshake: every peer marks MyScoreSet and waits for all peers to do so. The master then
		// publishes the shared stone lists and marks ScoreSet; the other peers wait for the
		// master's ScoreSet before marking their own, then read the maps and reapply attributions.
		if(mResource.Game.network.isNetwork) {
			mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.MyScoreSet);
			// If the controller has already started while this is still waiting, the coroutine
			// ends and the rest of the handshake, including resetGroove, does not run.
			while(!mResource.NetworkController.data.chkProcess(NetworkData.Process.MyScoreSet)) {
				if(controller.Started) {
					yield break;
				}
				yield return null;
			}
			if(mResource.Game.network.isMaster) {
				mResource.NetworkController.data.setScoreMap(
					mResource.Game.cureStone,
					mResource.Game.whiteStone,
					mResource.Game.flickStone,
					mResource.Game.sflickStone
				);
				// The ID used is the player's own game ID in non-automatic mode and the user ID
				// otherwise; the same choice is repeated for non-master peers below.
				mResource.NetworkController.data.setProcess((mResource.Game.isAutomatic == GameData.AutomaticMode.None ? mResource.Game.me.ID : mResource.User.ID), NetworkData.Process.ScoreSet);
			}
			while(!mResource.NetworkController.data.chkMasterProcess(NetworkData.Process.ScoreSet)) {
				if(controller.Started) {
					yield break;
				}
				yield return null;
			}
			if(!mResource.Game.network.isMaster) {
				mResource.NetworkController.data.setProcess((mResource.Game.isAutomatic == GameData.AutomaticMode.None ? mResource.Game.me.ID : mResource.User.ID), NetworkData.Process.ScoreSet);
			}
			// Called before resetGroove, which then reads each player's entries through
			// getScoreMap(id).
			mResource.NetworkController.data.getScoreMap();

			yield return StartCoroutine(resetGroove());
		}
	}

	//対戦相手が揃って読込するまで一時停止
	public IEnumerator waitMusic() {
		// Offline games return at once. Networked peers mark PlayReady and wait for every peer;
		// the master then sets a shared start time NetworkWatingTime seconds ahead, and all peers
		// wait until PhotonNetwork.time reaches it before marking PlayStart.
		if(mResource.Game.network.isNetwork) {
			Debug.Log("WaitMusic");
			mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.PlayReady);
			while(!mResource.NetworkController.data.chkProcess(NetworkData.Process.PlayReady)) {
				// Leaving network mode while waiting ends the wait, so a dropped session cannot
				// block here.
				if(!mResource.Game.network.isNetwork) {
					break;
				}
				yield return null;
			}
			if(mResource.Game.network.isMaster) {
				// Only the master sets the start time, so all peers wait for the same
				// PhotonNetwork.time value.
				mResource.NetworkController.data.setStartTime(PhotonNetwork.time + Setting.Game.NetworkWatingTime);
			}

			// A negative start time means the master's value has not arrived yet, so the loop
			// keeps waiting in that case too.
			while(mResource.NetworkController.data.getStartTime() < 0 || PhotonNetwork.time < mResource.NetworkController.data.getStartTime()) {
				if(!mResource.Game.network.isNetwork) {
					break;
				}
				yield return null;
			}
			mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.PlayStart);
		}
	}

	/// <summary>
	/// Three start paths: online automatic with a network start time, a restart outside the
	/// tutorial, and a fresh start. The two resume paths also catch up on notes and events that lie
	/// before the resume point. Every path then sets Started, starts the loops and fades the volume
	/// in.
	/// </summary>
	public IEnumerator startMusic() {
		// Audio starts silent; the fade at the end of this method raises the volume.
		mResource.Audio.audioSource.volume = 0;
		if(mResource.Game.isAutomatic == GameData.AutomaticMode.Online && mResource.NetworkController.data.startTime > 0) {
			// Moves the tempo state to the network start time before the clock starts, so
			// tick-to-time conversions match the resume point.
			mResource.Tempo.update(mResource.NetworkController.data.startTime);
			// Plays only when the clip exists and the offset is not past its end.
			if(mResource.Asset.audios.ContainsKey(mResource.Game.music.ID) && restartOffset <= mResource.Asset.audios[mResource.Game.music.ID].length) {
				mResource.Audio.audioPlay(
					mResource.Game.music.ID,
					mAudio.AudioType.Source,
					restartOffset,
					mResource.Time.startTime
				);
			}
			// The game clock starts only once the source is playing and its clip time has reached
			// 1, which keeps ticks aligned with audible playback.
			while(!mResource.Audio.audioSource.isPlaying || mResource.Audio.audioSource.time < 1) {
				yield return null;
			}
			// Started without an argument here, unlike the fresh-start branch, which passes 0.
			mResource.Time.start();
			
			// Catch-up: while the pointer advances to notes already behind the current tick and
			// each is still unflagged, record it as restartNum, tell the groove it is a restart
			// note, flag it and close its score through ScoreEnd. -1 marks the single main player.
			// The loop stops at the first note that is still ahead or already flagged.
			while(mResource.Game.me.score.updatePointer(mResource.Time.tick) && mResource.Game.me.score.get().getFlag(CIRCLEFLAG.NONE)) {
				mResource.Game.me.score.restartNum = mResource.Game.me.score.get().num;
				controller.groove.setRestartInit(mResource.Game.me.score.get());
				mResource.Game.me.score.get().setFlag();
				controller.score.ScoreEnd(
					mResource.Game.me.score.get().num,
					-1,
					mParams.Target.Me,
					false
				);
			}
			
			// Flags chart events that lie before the resume point so eventProcess does not fire
			// them. restartNum is taken from the note pointer through get().
			while(mResource.Game.fullScore.updateEventPointer(mResource.Time.tick) && mResource.Game.fullScore.getEvent().getFlag(CIRCLEFLAG.NONE)) {
				mResource.Game.fullScore.restartNum = mResource.Game.fullScore.get().num;
				mResource.Game.fullScore.getEvent().setFlag();
			}
			
			// The single opponent is caught up the same way, with the Enemy target.
			if(mResource.Game.enemy != null) {
				while(mResource.Game.enemy.score.updatePointer(mResource.Time.tick) && mResource.Game.enemy.score.get().getFlag(CIRCLEFLAG.NONE)) {
					mResource.Game.enemy.score.restartNum = mResource.Game.enemy.score.get().num;
					controller.groove.setRestartInit(mResource.Game.enemy.score.get());
					mResource.Game.enemy.score.get().setFlag();
					controller.score.ScoreEnd(
						mResource.Game.enemy.score.get().num,
						-1,
						mParams.Target.Enemy,
						false
					);
				}
			}
			
			// For each extra ally, its index j is passed to ScoreEnd in place of -1 to say which
			// one it is.
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0) {
				for(int j=0; j<mResource.Game.mes.Length; j++) {
					while(mResource.Game.mes[j].score.updatePointer(mResource.Time.tick) && mResource.Game.mes[j].score.get().getFlag(CIRCLEFLAG.NONE)) {
						mResource.Game.mes[j].score.restartNum = mResource.Game.mes[j].score.get().num;
						controller.groove.setRestartInit(mResource.Game.mes[j].score.get());
						mResource.Game.mes[j].score.get().setFlag();
						controller.score.ScoreEnd(
							mResource.Game.mes[j].score.get().num,
							j,
							mParams.Target.Me,
							false
						);
					}
				}
			}
			
			// Extra opponents are caught up like the allies, with their index and the Enemy
			// target.
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
				for(int j=0; j<mResource.Game.enemies.Length; j++) {
					while(mResource.Game.enemies[j].score.updatePointer(mResource.Time.tick) && mResource.Game.enemies[j].score.get().getFlag(CIRCLEFLAG.NONE)) {
						mResource.Game.enemies[j].score.restartNum = mResource.Game.enemies[j].score.get().num;
						controller.groove.setRestartInit(mResource.Game.enemies[j].score.get());
						mResource.Game.enemies[j].score.get().setFlag();
						controller.score.ScoreEnd(
							mResource.Game.enemies[j].score.get().num,
							j,
							mParams.Target.Enemy,
							false
						);
					}
				}
			}
			
		}
		else if(controller.isRestart && mResource.Game.time > 0 && mResource.Game.mode != GameData.GameMode.Tutorial) {
			//RestartSongTime
			mResource.Tempo.update(mResource.Game.time);
			// Restart branch: the tempo was moved to the saved game time, and the same catch-up as
			// the online branch follows. Tutorial restarts skip this branch and take the
			// fresh-start path.
			if(mResource.Asset.audios.ContainsKey(mResource.Game.music.ID) && restartOffset <= mResource.Asset.audios[mResource.Game.music.ID].length) {
				mResource.Audio.audioPlay(
					mResource.Game.music.ID,
					mAudio.AudioType.Source,
					restartOffset,
					mResource.Time.startTime
				);
			}
			// Waits until playback is audible past clip time 1 before the clock starts, as in the
			// online branch.
			while(!mResource.Audio.audioSource.isPlaying || mResource.Audio.audioSource.time < 1) {
				yield return null;
			}
			mResource.Time.start();
			
			// Same catch-up sequence as the online branch, keyed to the clock after the restart.
			while(mResource.Game.me.score.updatePointer(mResource.Time.tick) && mResource.Game.me.score.get().getFlag(CIRCLEFLAG.NONE)) {
				mResource.Game.me.score.restartNum = mResource.Game.me.score.get().num;
				controller.groove.setRestartInit(mResource.Game.me.score.get());
				mResource.Game.me.score.get().setFlag();
				controller.score.ScoreEnd(
					mResource.Game.me.score.get().num,
					-1,
					mParams.Target.Me,
					false
				);
			}
			
			while(mResource.Game.fullScore.updateEventPointer(mResource.Time.tick) && mResource.Game.fullScore.getEvent().getFlag(CIRCLEFLAG.NONE)) {
				mResource.Game.fullScore.restartNum = mResource.Game.fullScore.get().num;
				mResource.Game.fullScore.getEvent().setFlag();
			}
			
			if(mResource.Game.enemy != null) {
				while(mResource.Game.enemy.score.updatePointer(mResource.Time.tick) && mResource.Game.enemy.score.get().getFlag(CIRCLEFLAG.NONE)) {
					mResource.Game.enemy.score.restartNum = mResource.Game.enemy.score.get().num;
					controller.groove.setRestartInit(mResource.Game.enemy.score.get());
					mResource.Game.enemy.score.get().setFlag();
					controller.score.ScoreEnd(
						mResource.Game.enemy.score.get().num,
						-1,
						mParams.Target.Enemy,
						false
					);
				}
			}
			
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0) {
				for(int j=0; j<mResource.Game.mes.Length; j++) {
					while(mResource.Game.mes[j].score.updatePointer(mResource.Time.tick) && mResource.Game.mes[j].score.get().getFlag(CIRCLEFLAG.NONE)) {
						mResource.Game.mes[j].score.restartNum = mResource.Game.mes[j].score.get().num;
						controller.groove.setRestartInit(mResource.Game.mes[j].score.get());
						mResource.Game.mes[j].score.get().setFlag();
						controller.score.ScoreEnd(
							mResource.Game.mes[j].score.get().num,
							j,
							mParams.Target.Me,
							false
						);
					}
				}
			}
			
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
				for(int j=0; j<mResource.Game.enemies.Length; j++) {
					while(mResource.Game.enemies[j].score.updatePointer(mResource.Time.tick) && mResource.Game.enemies[j].score.get().getFlag(CIRCLEFLAG.NONE)) {
						mResource.Game.enemies[j].score.restartNum = mResource.Game.enemies[j].score.get().num;
						controller.groove.setRestartInit(mResource.Game.enemies[j].score.get());
						mResource.Game.enemies[j].score.get().setFlag();
						controller.score.ScoreEnd(
							mResource.Game.enemies[j].score.get().num,
							j,
							mParams.Target.Enemy,
							false
						);
					}
				}
			}
		}
		else {
			// Fresh start: tempo from 0 and audio from position 0.
			mResource.Tempo.update(0);
			if(mResource.Asset.audios.ContainsKey(mResource.Game.music.ID)) {
				mResource.Audio.audioPlay(
					mResource.Game.music.ID,
					mAudio.AudioType.Source,
					0,
					mResource.Time.startTime
				);
			}
			// Here the clock starts before waiting for audio, so ticks run from 0 while the source
			// spins up.
			mResource.Time.start(0);
			while(!mResource.Audio.audioSource.isPlaying || mResource.Audio.audioSource.time < 1) {
				yield return null;
			}
		}

		// Setting Started allows updateProcess, eventProcess and isPlaying to act.
		Started = true;
		// Places the score board for the current tick. At tick 0 it sits at ScoreBoardOffset;
		// after a resume it is moved back by speed times tick, so tick 480 with a speed of 0.01
		// along an axis moves it by -4.8.
		controller.threeD.scoreBoard.boardTransform.localPosition = (-controller.ScoreBoardSpeed * (float)mResource.Time.tick) + controller.ScoreBoardOffset;

		//録画再生スタート
		if(controller.autoController != null) {
			// Replays recorded input in step with the clock that has just started.
			controller.autoController.start();
		}

		// The per-frame loop is handed to the shared runner rather than started on this object,
		// which is deactivated below.
		mResource.Thread.gameTask = updateProcess();
		// The event loop is created only when the chart has events.
		if(mResource.Game.fullScore.edata != null && mResource.Game.fullScore.edata.Count > 0) {
			mResource.Thread.calc = eventProcess();
		}
		
		// Fades over TickDelay ticks from 0 to the volume that TransVolumeInt derives from the
		// play volume and mute setting, easing out quadratically, timed in game ticks.
		audioFade.Play(
			Setting.Game.TickDelay,
			audioFade.clone.set(
				mResource.Audio.audioSource,
				0,
				mUtil.TransVolumeInt(mResource.Mode.setting.PlayVolume, mResource.Mode.setting.SoundMute),
				mTransform.EASETYPE.QUAD_OUT
			),
			EffectController.TimeResource.Tick
		);
		
		// The manual fade is stepped each frame until it reports completion.
		while(audioFade.chk()) {
			audioFade.c();
			yield return null;
		}
		isAudioStarted = true;
		// Deactivating the object stops coroutines running on this component, so the loops that
		// must keep running are the ones already handed to mResource.Thread.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Builds notes in passes: full-score bookkeeping and the shared index lists; the main player's
	/// notes, lane links, stones and attributions; the published attribution map; then the single
	/// opponent, allies and opponents, each with its own lane links.
	/// </summary>
	public IEnumerator createGroove() {
		myScore = new Dictionary<string, List<int>>();
		// Holds the latest note seen in each lane, indexed by LocationNumber-1, so a note's
		// LocationNumber must be 1 to 3.
		MusicScoreData[] prevScore = new MusicScoreData[3];

		// The shared lists are rebuilt on every call. They hold full-score indices that player
		// notes refer to through itemFullNum.
		mResource.Game.whiteStone = new List<int>();
		mResource.Game.cureStone = new List<int>();
		mResource.Game.flickStone = new List<int>();
		mResource.Game.sflickStone = new List<int>();
		
		for(int i=0; i<mResource.Game.fullScore.mdata.Count; i++) {

			// num is set to the list index, which later code uses as the note's identity.
			mResource.Game.fullScore.mdata[i].num = i;
			mResource.Game.fullScore.mdata[i].net = MusicScoreData.setNetworkData(i);

			// Play-log storage is created only when the scene saves play logs.
			if(mResource.Instance.scene.SavePlayLog) {
				mResource.Game.fullScore.mdata[i].PlayLog = new Dictionary<string, string>();
			}
			// The full score is treated at the Hell level here, while player notes below use each
			// player's own level.
			MusicScoreData.SetHold(mResource.Game.fullScore.mdata, i, GameData.GameLevel.Hell);
			// ResetFrick is told whether this lane already has an earlier note.
			MusicScoreData.ResetFrick(mResource.Game.fullScore.mdata, i, (prevScore[mResource.Game.fullScore.mdata[i].LocationNumber-1] != null));
			mResource.Game.fullScore.mdata[i].setOther(false);

			// Links notes within the same lane in both directions; for example, lane 2 notes at
			// indices 3 and 7 give 3.next = 7 and 7.prev = 3.
			if(prevScore[mResource.Game.fullScore.mdata[i].LocationNumber-1] != null) {
				prevScore[mResource.Game.fullScore.mdata[i].LocationNumber-1].obj.nextLocData = mResource.Game.fullScore.mdata[i];
				mResource.Game.fullScore.mdata[i].obj.prevLocData = prevScore[mResource.Game.fullScore.mdata[i].LocationNumber-1]; 
			}

			// The current note becomes the lane's latest for the next link.
			prevScore[mResource.Game.fullScore.mdata[i].LocationNumber-1] = mResource.Game.fullScore.mdata[i];

			// Perf-attributed notes are recorded as cure stones; player notes that refer to them
			// are forced to Perf below.
			if(mResource.Game.fullScore.mdata[i].attribution == mParams.Attribution.Perf && !mResource.Game.cureStone.Contains(i)) {
				mResource.Game.cureStone.Add(i);
			}

			if(mResource.Game.fullScore.mdata[i].wapperType == MusicScoreData.WrapperType.WhiteStone && !mResource.Game.whiteStone.Contains(i)) {
				mResource.Game.whiteStone.Add(i);
			}

			if(mResource.Game.fullScore.mdata[i].wapperType == MusicScoreData.WrapperType.SupportFlick && !mResource.Game.sflickStone.Contains(i)) {
				mResource.Game.sflickStone.Add(i);
			}

			if(mResource.Game.fullScore.mdata[i].type == MusicScoreData.Type.Flick && !mResource.Game.flickStone.Contains(i)) {
				mResource.Game.flickStone.Add(i);
			}
		}
		
		// Lane links start over for the player's own notes.
		prevScore = new MusicScoreData[3];
		
		for(int i=0; i<mResource.Game.me.score.mdata.Count; i++) {
			mResource.Game.me.score.mdata[i].num = i;
			// full2num maps full-score indices to player note indices. It is padded with i until
			// it covers itemFullNum, so for player notes at full indices 0 and 3 it becomes
			// [0,1,1,1] and skipped full indices map to the next player note.
			while(mResource.Game.me.score.full2num.size <= mResource.Game.me.score.mdata[i].itemFullNum) {
				mResource.Game.me.score.full2num.Add(i);
			}
			MusicScoreData.SetHold(mResource.Game.me.score.mdata, i, mResource.Game.me.gameLevel);
			// initData is called before the stone is set up and before attributions are changed
			// below.
			controller.groove.initData(mResource.Game.me.score.mdata[i], mParams.Target.Me);

			// The final player note is marked as last.
			if(i >= mResource.Game.me.score.mdata.Count-1) {
				mResource.Game.me.score.mdata[i].setLast();
			}

			// Reuses a stone: when the oldest queued stone ends before this note starts, it is
			// dequeued and given to this note. For example, a stone ending at tick 100 serves a
			// note starting at tick 120; otherwise a new stone is created.
			if(mResource.Game.me.score.initQueue.Count > 0
				&& mResource.Game.me.score.initQueue.Peek() != null
				&& mResource.Game.me.score.initQueue.Peek().tickEnd < mResource.Game.me.score.mdata[i].tickStart) {
				mResource.Game.me.score.initQueue.Enqueue(controller.groove.setStone(mResource.Game.me.score.mdata[i], mResource.Game.me.score.initQueue.Dequeue()));
			}
			else {
				mResource.Game.me.score.initQueue.Enqueue(controller.groove.setStone(mResource.Game.me.score.mdata[i]));
			}


			if(prevScore[mResource.Game.me.score.mdata[i].LocationNumber-1] != null) {
				prevScore[mResource.Game.me.score.mdata[i].LocationNumber-1].obj.nextLocData = mResource.Game.me.score.mdata[i];
				mResource.Game.me.score.mdata[i].obj.prevLocData = prevScore[mResource.Game.me.score.mdata[i].LocationNumber-1]; 
			}
			prevScore[mResource.Game.me.score.mdata[i].LocationNumber-1] = mResource.Game.me.score.mdata[i];

			// The wrapper is cleared first, then set from the shared lists: cure stones become
			// Perf, and otherwise white stones become Normal with no attribution.
			mResource.Game.me.score.mdata[i].wapperType = MusicScoreData.WrapperType.None;
			if(mResource.Game.cureStone.Contains(mResource.Game.me.score.mdata[i].itemFullNum)) {
				mResource.Game.me.score.mdata[i].attribution = mParams.Attribution.Perf;
				mResource.Game.me.score.mdata[i].attributionNum = (int)mResource.Game.me.score.mdata[i].attribution;
			}
			else if(mResource.Game.whiteStone.Contains(mResource.Game.me.score.mdata[i].itemFullNum)) {
				mResource.Game.me.score.mdata[i].type = MusicScoreData.Type.Normal;
				mResource.Game.me.score.mdata[i].attribution = mParams.Attribution.NONE;
				mResource.Game.me.score.mdata[i].attributionNum = (int)mResource.Game.me.score.mdata[i].attribution;
				mResource.Game.me.score.mdata[i].wapperType = MusicScoreData.WrapperType.WhiteStone;
			}

			// Flick is reset to Normal and set again only if the full score marks the note as a
			// flick stone.
			if(mResource.Game.me.score.mdata[i].type == MusicScoreData.Type.Flick) {
				mResource.Game.me.score.mdata[i].type = MusicScoreData.Type.Normal;
			}

			// A flick is kept when not auto-playing and the level is not Simple, and is forced in
			// tutorial modes whatever the level.
			if(mResource.Game.flickStone.Contains(mResource.Game.me.score.mdata[i].itemFullNum)) {
				if(!mResource.Instance.scene.isAutoPlay && mResource.Game.me.score.mdata[i].level != GameData.GameLevel.Simple) {
					mResource.Game.me.score.mdata[i].type = MusicScoreData.Type.Flick;
					mResource.Game.me.score.mdata[i].setFlick(mResource.Game.me.score.mdata[i].itemFullNum);
				}

				if(mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Tutorial) {
					mResource.Game.me.score.mdata[i].type = MusicScoreData.Type.Flick;
					mResource.Game.me.score.mdata[i].setFlick(mResource.Game.me.score.mdata[i].itemFullNum);
				}
			}
			else if(mResource.Game.sflickStone.Contains(mResource.Game.me.score.mdata[i].itemFullNum)
				&& mResource.Game.me.score.mdata[i].attribution != mParams.Attribution.Perf
				&& mResource.Game.me.score.mdata[i].LocationNumber == 2
			) {
				// Support flick applies only to lane-2 notes in the support list that are not
				// Perf.
				mResource.Game.me.score.mdata[i].type = MusicScoreData.Type.Normal;
				mResource.Game.me.score.mdata[i].wapperType = MusicScoreData.WrapperType.SupportFlick;
			}
		}

		// Yields one frame between building the notes and publishing the map.
		yield return null;

		// One entry per full-score note, holding that note's own attribution, so the list length
		// equals the full score count.
		myScore.Add(mResource.Game.me.ID, new List<int>());
		for(int i=0; i<mResource.Game.fullScore.mdata.Count; i++) {
			int flag = -1;
			for(int j=0; j<mResource.Game.me.score.mdata.Count; j++) {
				if(mResource.Game.me.score.mdata[j].itemFullNum == i) {
					flag = (int)mResource.Game.me.score.mdata[j].attribution;
					break;
				}
			}
			if(flag > 0) {
				myScore[mResource.Game.me.ID].Add((int)mResource.Game.fullScore.mdata[i].attribution);
			}
			else {
				myScore[mResource.Game.me.ID].Add((int)mResource.Game.fullScore.mdata[i].attribution);
			}
		}
		
		// Published under the player's ID for the network handshake.
		mResource.NetworkController.data.setScoreMap(mResource.Game.me.ID, myScore[mResource.Game.me.ID]);

		// The single opponent gets the same attribution and flick rules, with ResetFrick told
		// false and no stone taken from the init queue.
		if(mResource.Game.enemy != null) {
			prevScore = new MusicScoreData[3];
			for(int i=0; i<mResource.Game.enemy.score.mdata.Count; i++) {
				mResource.Game.enemy.score.mdata[i].num = i;
				controller.groove.initData(mResource.Game.enemy.score.mdata[i], mParams.Target.Enemy);
				while(mResource.Game.enemy.score.full2num.size <= mResource.Game.enemy.score.mdata[i].itemFullNum) {
					mResource.Game.enemy.score.full2num.Add(i);
				}

				MusicScoreData.SetHold(mResource.Game.enemy.score.mdata, i, mResource.Game.enemy.gameLevel);
				MusicScoreData.ResetFrick(mResource.Game.enemy.score.mdata, i, false);
				
				controller.groove.initData(mResource.Game.enemy.score.mdata[i], mParams.Target.Enemy);

				if(i >= mResource.Game.enemy.score.mdata.Count-1) {
					mResource.Game.enemy.score.mdata[i].setLast();
				}

				if(prevScore[mResource.Game.enemy.score.mdata[i].LocationNumber-1] != null) {
					prevScore[mResource.Game.enemy.score.mdata[i].LocationNumber-1].obj.nextLocData = mResource.Game.enemy.score.mdata[i];
					mResource.Game.enemy.score.mdata[i].obj.prevLocData = prevScore[mResource.Game.enemy.score.mdata[i].LocationNumber-1]; 
				}
				prevScore[mResource.Game.enemy.score.mdata[i].LocationNumber-1] = mResource.Game.enemy.score.mdata[i];

				mResource.Game.enemy.score.mdata[i].wapperType = MusicScoreData.WrapperType.None;
				if(mResource.Game.cureStone.Contains(mResource.Game.enemy.score.mdata[i].itemFullNum)) {
					mResource.Game.enemy.score.mdata[i].attribution = mParams.Attribution.Perf;
					mResource.Game.enemy.score.mdata[i].attributionNum = (int)mResource.Game.enemy.score.mdata[i].attribution;
				}
				else if(mResource.Game.whiteStone.Contains(mResource.Game.enemy.score.mdata[i].itemFullNum)) {
					mResource.Game.enemy.score.mdata[i].type = MusicScoreData.Type.Normal;
					mResource.Game.enemy.score.mdata[i].attribution = mParams.Attribution.NONE;
					mResource.Game.enemy.score.mdata[i].attributionNum = (int)mResource.Game.enemy.score.mdata[i].attribution;
					mResource.Game.enemy.score.mdata[i].wapperType = MusicScoreData.WrapperType.WhiteStone;
				}

				if(mResource.Game.enemy.score.mdata[i].type == MusicScoreData.Type.Flick) {
					mResource.Game.enemy.score.mdata[i].type = MusicScoreData.Type.Normal;
				}

				if(mResource.Game.flickStone.Contains(mResource.Game.enemy.score.mdata[i].itemFullNum)) {
					if(!mResource.Instance.scene.isAutoPlay && mResource.Game.enemy.score.mdata[i].level != GameData.GameLevel.Simple) {
						mResource.Game.enemy.score.mdata[i].type = MusicScoreData.Type.Flick;
						mResource.Game.enemy.score.mdata[i].setFlick(mResource.Game.enemy.score.mdata[i].itemFullNum);
					}

					if(mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Tutorial) {
						mResource.Game.enemy.score.mdata[i].type = MusicScoreData.Type.Flick;
						mResource.Game.enemy.score.mdata[i].setFlick(mResource.Game.enemy.score.mdata[i].itemFullNum);
					}
				}
				else if(mResource.Game.sflickStone.Contains(mResource.Game.enemy.score.mdata[i].itemFullNum)
					&& mResource.Game.enemy.score.mdata[i].attribution != mParams.Attribution.Perf
					&& mResource.Game.enemy.score.mdata[i].LocationNumber == 2
				) {
					mResource.Game.enemy.score.mdata[i].type = MusicScoreData.Type.Normal;
					mResource.Game.enemy.score.mdata[i].wapperType = MusicScoreData.WrapperType.SupportFlick;
				}
			}

			// A map is built and published only for players this client calculates, as isCalc
			// reports.
			if(mResource.Game.network.isCalc(mResource.Game.enemy.ID)) {
				myScore.Add(mResource.Game.enemy.ID, new List<int>());
				for(int i=0; i<mResource.Game.fullScore.mdata.Count; i++) {
					int flag = -1;
					for(int j=0; j<mResource.Game.enemy.score.mdata.Count; j++) {
						if(mResource.Game.enemy.score.mdata[j].itemFullNum == i) {
							flag = (int)mResource.Game.enemy.score.mdata[j].attribution;
							break;
						}
					}
					if(flag > 0) {
						myScore[mResource.Game.enemy.ID].Add((int)mResource.Game.fullScore.mdata[i].attribution);
					}
					else {
						myScore[mResource.Game.enemy.ID].Add((int)mResource.Game.fullScore.mdata[i].attribution);
					}
				}
				mResource.NetworkController.data.setScoreMap(mResource.Game.enemy.ID, myScore[mResource.Game.enemy.ID]);
			}
		}
		
		// Each ally's lane links start over, and its notes are marked as belonging to another
		// player through setOther(true).
		if(mResource.Game.mes != null && mResource.Game.mes.Length > 0) {
			for(int j=0; j<mResource.Game.mes.Length; j++) {
				prevScore = new MusicScoreData[3];
				for(int i=0; i<mResource.Game.mes[j].score.mdata.Count; i++) {
					mResource.Game.mes[j].score.mdata[i].num = i;
					controller.groove.initData(mResource.Game.mes[j].score.mdata[i], mParams.Target.Me);
					while(mResource.Game.mes[j].score.full2num.size <= mResource.Game.mes[j].score.mdata[i].itemFullNum) {
						mResource.Game.mes[j].score.full2num.Add(i);
					}
					MusicScoreData.SetHold(mResource.Game.mes[j].score.mdata, i, mResource.Game.mes[j].gameLevel);
					MusicScoreData.ResetFrick(mResource.Game.mes[j].score.mdata, i, false);
					mResource.Game.mes[j].score.mdata[i].setOther(true);

					controller.groove.initData(mResource.Game.mes[j].score.mdata[i], mParams.Target.Me);

					if(i >= mResource.Game.mes[j].score.mdata.Count-1) {
						mResource.Game.mes[j].score.mdata[i].setLast();
					}

					if(prevScore[mResource.Game.mes[j].score.mdata[i].LocationNumber-1] != null) {
						prevScore[mResource.Game.mes[j].score.mdata[i].LocationNumber-1].obj.nextLocData = mResource.Game.mes[j].score.mdata[i];
						mResource.Game.mes[j].score.mdata[i].obj.prevLocData = prevScore[mResource.Game.mes[j].score.mdata[i].LocationNumber-1]; 
					}
					prevScore[mResource.Game.mes[j].score.mdata[i].LocationNumber-1] = mResource.Game.mes[j].score.mdata[i];

					mResource.Game.mes[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.None;
					if(mResource.Game.cureStone.Contains(mResource.Game.mes[j].score.mdata[i].itemFullNum)) {
						mResource.Game.mes[j].score.mdata[i].attribution = mParams.Attribution.Perf;
						mResource.Game.mes[j].score.mdata[i].attributionNum = (int)mResource.Game.mes[j].score.mdata[i].attribution;
					}
					else if(mResource.Game.whiteStone.Contains(mResource.Game.mes[j].score.mdata[i].itemFullNum)) {
						mResource.Game.mes[j].score.mdata[i].type = MusicScoreData.Type.Normal;
						mResource.Game.mes[j].score.mdata[i].attribution = mParams.Attribution.NONE;
						mResource.Game.mes[j].score.mdata[i].attributionNum = (int)mResource.Game.mes[j].score.mdata[i].attribution;
						mResource.Game.mes[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.WhiteStone;
					}

					if(mResource.Game.mes[j].score.mdata[i].type == MusicScoreData.Type.Flick) {
						mResource.Game.mes[j].score.mdata[i].type = MusicScoreData.Type.Normal;
					}

					if(mResource.Game.flickStone.Contains(mResource.Game.mes[j].score.mdata[i].itemFullNum)) {
						if(!mResource.Instance.scene.isAutoPlay && mResource.Game.mes[j].score.mdata[i].level != GameData.GameLevel.Simple) {
							mResource.Game.mes[j].score.mdata[i].type = MusicScoreData.Type.Flick;
							mResource.Game.mes[j].score.mdata[i].setFlick(mResource.Game.mes[j].score.mdata[i].itemFullNum);
						}

						if(mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Tutorial) {
							mResource.Game.mes[j].score.mdata[i].type = MusicScoreData.Type.Flick;
							mResource.Game.mes[j].score.mdata[i].setFlick(mResource.Game.mes[j].score.mdata[i].itemFullNum);
						}
					}
					else if(mResource.Game.sflickStone.Contains(mResource.Game.mes[j].score.mdata[i].itemFullNum)
						&& mResource.Game.mes[j].score.mdata[i].attribution != mParams.Attribution.Perf
						&& mResource.Game.mes[j].score.mdata[i].LocationNumber == 2
					) {
						mResource.Game.mes[j].score.mdata[i].type = MusicScoreData.Type.Normal;
						mResource.Game.mes[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.SupportFlick;
					}
				}
				// As with the opponent, a map is published only for allies this client calculates.
				if(mResource.Game.network.isCalc(mResource.Game.mes[j].ID)) {
					myScore.Add(mResource.Game.mes[j].ID, new List<int>());
					for(int i=0; i<mResource.Game.fullScore.mdata.Count; i++) {
						int flag = -1;
						for(int k=0; k<mResource.Game.mes[j].score.mdata.Count; k++) {
							if(mResource.Game.mes[j].score.mdata[k].itemFullNum == i) {
								flag = (int)mResource.Game.mes[j].score.mdata[k].attribution;
								break;
							}
						}
						if(flag > 0) {
							myScore[mResource.Game.mes[j].ID].Add((int)mResource.Game.fullScore.mdata[i].attribution);
						}
						else {
							myScore[mResource.Game.mes[j].ID].Add((int)mResource.Game.fullScore.mdata[i].attribution);
						}
					}
					mResource.NetworkController.data.setScoreMap(mResource.Game.mes[j].ID, myScore[mResource.Game.mes[j].ID]);
				}
			}
		}
		// Extra opponents follow the same steps as allies, without setOther.
		if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
			for(int j=0; j<mResource.Game.enemies.Length; j++) {
				prevScore = new MusicScoreData[3];
				for(int i=0; i<mResource.Game.enemies[j].score.mdata.Count; i++) {
					mResource.Game.enemies[j].score.mdata[i].num = i;
					controller.groove.initData(mResource.Game.enemies[j].score.mdata[i], mParams.Target.Enemy);
					while(mResource.Game.enemies[j].score.full2num.size <= mResource.Game.enemies[j].score.mdata[i].itemFullNum) {
						mResource.Game.enemies[j].score.full2num.Add(i);
					}
					MusicScoreData.SetHold(mResource.Game.enemies[j].score.mdata, i, mResource.Game.enemies[j].gameLevel);
					MusicScoreData.ResetFrick(mResource.Game.enemies[j].score.mdata, i, false);

					controller.groove.initData(mResource.Game.enemies[j].score.mdata[i], mParams.Target.Enemy);
					if(i >= mResource.Game.enemies[j].score.mdata.Count-1) {
						mResource.Game.enemies[j].score.mdata[i].setLast();
					}

					if(prevScore[mResource.Game.enemies[j].score.mdata[i].LocationNumber-1] != null) {
						prevScore[mResource.Game.enemies[j].score.mdata[i].LocationNumber-1].obj.nextLocData = mResource.Game.enemies[j].score.mdata[i];
						mResource.Game.enemies[j].score.mdata[i].obj.prevLocData = prevScore[mResource.Game.enemies[j].score.mdata[i].LocationNumber-1]; 
					}
					prevScore[mResource.Game.enemies[j].score.mdata[i].LocationNumber-1] = mResource.Game.enemies[j].score.mdata[i];

					mResource.Game.enemies[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.None;
					if(mResource.Game.cureStone.Contains(mResource.Game.enemies[j].score.mdata[i].itemFullNum)) {
						mResource.Game.enemies[j].score.mdata[i].attribution = mParams.Attribution.Perf;
						mResource.Game.enemies[j].score.mdata[i].attributionNum = (int)mResource.Game.enemies[j].score.mdata[i].attribution;
					}
					else if(mResource.Game.whiteStone.Contains(mResource.Game.enemies[j].score.mdata[i].itemFullNum)) {
						mResource.Game.enemies[j].score.mdata[i].type = MusicScoreData.Type.Normal;
						mResource.Game.enemies[j].score.mdata[i].attribution = mParams.Attribution.NONE;
						mResource.Game.enemies[j].score.mdata[i].attributionNum = (int)mResource.Game.enemies[j].score.mdata[i].attribution;
						mResource.Game.enemies[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.WhiteStone;
					}
					
					if(mResource.Game.enemies[j].score.mdata[i].type == MusicScoreData.Type.Flick) {
						mResource.Game.enemies[j].score.mdata[i].type = MusicScoreData.Type.Normal;
					}

					if(mResource.Game.flickStone.Contains(mResource.Game.enemies[j].score.mdata[i].itemFullNum)) {
						if(!mResource.Instance.scene.isAutoPlay && mResource.Game.enemies[j].score.mdata[i].level != GameData.GameLevel.Simple) {
							mResource.Game.enemies[j].score.mdata[i].type = MusicScoreData.Type.Flick;
							mResource.Game.enemies[j].score.mdata[i].setFlick(mResource.Game.enemies[j].score.mdata[i].itemFullNum);
						}

						if(mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Tutorial) {
							mResource.Game.enemies[j].score.mdata[i].type = MusicScoreData.Type.Flick;
							mResource.Game.enemies[j].score.mdata[i].setFlick(mResource.Game.enemies[j].score.mdata[i].itemFullNum);
						}
					}
					else if(mResource.Game.sflickStone.Contains(mResource.Game.enemies[j].score.mdata[i].itemFullNum)
						&& mResource.Game.enemies[j].score.mdata[i].attribution != mParams.Attribution.Perf
						&& mResource.Game.enemies[j].score.mdata[i].LocationNumber == 2
					) {
						mResource.Game.enemies[j].score.mdata[i].type = MusicScoreData.Type.Normal;
						mResource.Game.enemies[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.SupportFlick;
					}
				}
				// Published only when this client calculates this opponent.
				if(mResource.Game.network.isCalc(mResource.Game.enemies[j].ID)) {
					myScore.Add(mResource.Game.enemies[j].ID, new List<int>());
					for(int i=0; i<mResource.Game.fullScore.mdata.Count; i++) {
						int flag = -1;
						for(int k=0; k<mResource.Game.enemies[j].score.mdata.Count; k++) {
							if(mResource.Game.enemies[j].score.mdata[k].itemFullNum == i) {
								flag = (int)mResource.Game.enemies[j].score.mdata[k].attribution;
								break;
							}
						}
						if(flag > 0) {
							myScore[mResource.Game.enemies[j].ID].Add((int)mResource.Game.fullScore.mdata[i].attribution);
						}
						else {
							myScore[mResource.Game.enemies[j].ID].Add((int)mResource.Game.fullScore.mdata[i].attribution);
						}
					}
					mResource.NetworkController.data.setScoreMap(mResource.Game.enemies[j].ID, myScore[mResource.Game.enemies[j].ID]);
				}
			}
		}
	}
	
	/// <summary>
	/// Reapplies attributions after the network exchange: a positive value in a player's received
	/// map replaces a note's attribution, then the cure, white and flick rules run again. Unlike
	/// createGroove, tutorial modes do not get flicks here.
	/// </summary>
	public IEnumerator resetGroove() {
		// The main player's map is read back from the network whatever isCalc says.
		myScore[mResource.Game.me.ID] = mResource.NetworkController.data.getScoreMap(mResource.Game.me.ID);
		for(int i=0; i<mResource.Game.me.score.mdata.Count; i++) {
			mResource.Game.me.score.mdata[i].wapperType = MusicScoreData.WrapperType.None;
			// The lookup is by full-score index: if the map holds 2 at itemFullNum 5, the note's
			// attribution becomes that value cast to Attribution. Zero or negative values leave
			// the attribution unchanged.
			if(myScore[mResource.Game.me.ID].Count > i
				&& myScore[mResource.Game.me.ID][mResource.Game.me.score.mdata[i].itemFullNum] > 0) {
				mResource.Game.me.score.mdata[i].attribution = (mParams.Attribution)myScore[mResource.Game.me.ID][mResource.Game.me.score.mdata[i].itemFullNum];
				mResource.Game.me.score.mdata[i].attributionNum = (int)mResource.Game.me.score.mdata[i].attribution;
			}
			// The shared-list overrides run after the map, so a cure or white stone wins over a
			// received value.
			if(mResource.Game.cureStone.Contains(mResource.Game.me.score.mdata[i].itemFullNum)) {
				mResource.Game.me.score.mdata[i].attribution = mParams.Attribution.Perf;
				mResource.Game.me.score.mdata[i].attributionNum = (int)mResource.Game.me.score.mdata[i].attribution;
			}
			else if(mResource.Game.whiteStone.Contains(mResource.Game.me.score.mdata[i].itemFullNum)) {
				mResource.Game.me.score.mdata[i].type = MusicScoreData.Type.Normal;
				mResource.Game.me.score.mdata[i].attribution = mParams.Attribution.NONE;
				mResource.Game.me.score.mdata[i].attributionNum = (int)mResource.Game.me.score.mdata[i].attribution;
				mResource.Game.me.score.mdata[i].wapperType = MusicScoreData.WrapperType.WhiteStone;
			}
			
			if(mResource.Game.flickStone.Contains(mResource.Game.me.score.mdata[i].itemFullNum)) {
				if(!mResource.Instance.scene.isAutoPlay
					&& mResource.Game.me.score.mdata[i].level != GameData.GameLevel.Simple
					&& mResource.Game.mode != GameData.GameMode.PracticeTutorial
					&& mResource.Game.mode != GameData.GameMode.Tutorial) {
					mResource.Game.me.score.mdata[i].type = MusicScoreData.Type.Flick;
					mResource.Game.me.score.mdata[i].setFlick(mResource.Game.me.score.mdata[i].itemFullNum);
				}
			}
			else if(mResource.Game.sflickStone.Contains(mResource.Game.me.score.mdata[i].itemFullNum)
				&& mResource.Game.me.score.mdata[i].attribution != mParams.Attribution.Perf
				&& mResource.Game.me.score.mdata[i].LocationNumber == 2
			) {
				mResource.Game.me.score.mdata[i].type = MusicScoreData.Type.Normal;
				mResource.Game.me.score.mdata[i].wapperType = MusicScoreData.WrapperType.SupportFlick;
			}

		}
		// Passes the full score count for this player to ThroughSet when networked.
		if(mResource.Game.me != null && mResource.Game.network.isNetwork) {
			mResource.Game.network.ThroughSet(mResource.Game.me.ID, mResource.Game.fullScore.mdata.Count);
		}

		//通信相手
		if(mResource.Game.enemy != null && !mResource.Game.network.isCalc(mResource.Game.enemy.ID)) {
			// Players calculated elsewhere take their attributions from the received map; players
			// calculated here keep the values createGroove produced.
			myScore[mResource.Game.enemy.ID] = mResource.NetworkController.data.getScoreMap(mResource.Game.enemy.ID);
			for(int i=0; i<mResource.Game.enemy.score.mdata.Count; i++) {
				mResource.Game.enemy.score.mdata[i].wapperType = MusicScoreData.WrapperType.None;
				if(myScore[mResource.Game.enemy.ID].Count > i
					&& myScore[mResource.Game.enemy.ID][mResource.Game.enemy.score.mdata[i].itemFullNum] > 0) {
					mResource.Game.enemy.score.mdata[i].attribution = (mParams.Attribution)myScore[mResource.Game.enemy.ID][mResource.Game.enemy.score.mdata[i].itemFullNum];
					mResource.Game.enemy.score.mdata[i].attributionNum = (int)mResource.Game.enemy.score.mdata[i].attribution;
				}
				
				if(mResource.Game.cureStone.Contains(mResource.Game.enemy.score.mdata[i].itemFullNum)) {
					mResource.Game.enemy.score.mdata[i].attribution = mParams.Attribution.Perf;
					mResource.Game.enemy.score.mdata[i].attributionNum = (int)mResource.Game.enemy.score.mdata[i].attribution;
				}
				else if(mResource.Game.whiteStone.Contains(mResource.Game.enemy.score.mdata[i].itemFullNum)) {
					mResource.Game.enemy.score.mdata[i].type = MusicScoreData.Type.Normal;
					mResource.Game.enemy.score.mdata[i].attribution = mParams.Attribution.NONE;
					mResource.Game.enemy.score.mdata[i].attributionNum = (int)mResource.Game.enemy.score.mdata[i].attribution;
					mResource.Game.enemy.score.mdata[i].wapperType = MusicScoreData.WrapperType.WhiteStone;
				}
				
				if(mResource.Game.flickStone.Contains(mResource.Game.enemy.score.mdata[i].itemFullNum)) {
					if(!mResource.Instance.scene.isAutoPlay
						&& mResource.Game.enemy.score.mdata[i].level != GameData.GameLevel.Simple
						&& mResource.Game.mode != GameData.GameMode.PracticeTutorial
						&& mResource.Game.mode != GameData.GameMode.Tutorial) {
						mResource.Game.enemy.score.mdata[i].type = MusicScoreData.Type.Flick;
						mResource.Game.enemy.score.mdata[i].setFlick(mResource.Game.enemy.score.mdata[i].itemFullNum);
					}
				}
				else if(mResource.Game.sflickStone.Contains(mResource.Game.enemy.score.mdata[i].itemFullNum)
					&& mResource.Game.enemy.score.mdata[i].attribution != mParams.Attribution.Perf
					&& mResource.Game.enemy.score.mdata[i].LocationNumber == 2
				) {
					mResource.Game.enemy.score.mdata[i].type = MusicScoreData.Type.Normal;
					mResource.Game.enemy.score.mdata[i].wapperType = MusicScoreData.WrapperType.SupportFlick;
				}

			}
		}
		// ThroughSet runs for the opponent whenever the game is networked, whether or not its map
		// was reapplied.
		if(mResource.Game.enemy != null && mResource.Game.network.isNetwork) {
			mResource.Game.network.ThroughSet(mResource.Game.enemy.ID, mResource.Game.fullScore.mdata.Count);
		}
		if(mResource.Game.mes != null && mResource.Game.mes.Length > 0) {
			for(int j=0; j<mResource.Game.mes.Length; j++) {
				// Allies calculated elsewhere are reapplied from their maps, with the same rules
				// as the opponent.
				if(!mResource.Game.network.isCalc(mResource.Game.mes[j].ID)) {
					myScore[mResource.Game.mes[j].ID] = mResource.NetworkController.data.getScoreMap(mResource.Game.mes[j].ID);
					for(int i=0; i<mResource.Game.mes[j].score.mdata.Count; i++) {
						mResource.Game.mes[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.None;
						if(myScore[mResource.Game.mes[j].ID].Count > i
							&& myScore[mResource.Game.mes[j].ID][mResource.Game.mes[j].score.mdata[i].itemFullNum] > 0) {
							mResource.Game.mes[j].score.mdata[i].attribution = (mParams.Attribution)myScore[mResource.Game.mes[j].ID][mResource.Game.mes[j].score.mdata[i].itemFullNum];
							mResource.Game.mes[j].score.mdata[i].attributionNum = (int)mResource.Game.mes[j].score.mdata[i].attribution;
						}
						if(mResource.Game.cureStone.Contains(mResource.Game.mes[j].score.mdata[i].itemFullNum)) {
							mResource.Game.mes[j].score.mdata[i].attribution = mParams.Attribution.Perf;
							mResource.Game.mes[j].score.mdata[i].attributionNum = (int)mResource.Game.mes[j].score.mdata[i].attribution;
						}
						else if(mResource.Game.whiteStone.Contains(mResource.Game.mes[j].score.mdata[i].itemFullNum)) {
							mResource.Game.mes[j].score.mdata[i].type = MusicScoreData.Type.Normal;
							mResource.Game.mes[j].score.mdata[i].attribution = mParams.Attribution.NONE;
							mResource.Game.mes[j].score.mdata[i].attributionNum = (int)mResource.Game.mes[j].score.mdata[i].attribution;
							mResource.Game.mes[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.WhiteStone;
						}

						if(mResource.Game.flickStone.Contains(mResource.Game.mes[j].score.mdata[i].itemFullNum)) {
							if(!mResource.Instance.scene.isAutoPlay
								&& mResource.Game.mes[j].score.mdata[i].level != GameData.GameLevel.Simple
								&& mResource.Game.mode != GameData.GameMode.PracticeTutorial
								&& mResource.Game.mode != GameData.GameMode.Tutorial) {
								mResource.Game.mes[j].score.mdata[i].type = MusicScoreData.Type.Flick;
								mResource.Game.mes[j].score.mdata[i].setFlick(mResource.Game.mes[j].score.mdata[i].itemFullNum);
							}
						}
						else if(mResource.Game.sflickStone.Contains(mResource.Game.mes[j].score.mdata[i].itemFullNum)
							&& mResource.Game.mes[j].score.mdata[i].attribution != mParams.Attribution.Perf
							&& mResource.Game.mes[j].score.mdata[i].LocationNumber == 2
						) {
							mResource.Game.mes[j].score.mdata[i].type = MusicScoreData.Type.Normal;
							mResource.Game.mes[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.SupportFlick;
						}
					}
				}
				// ThroughSet runs for each ally in network games whether or not its map was
				// reapplied.
				if(mResource.Game.network.isNetwork) {
					mResource.Game.network.ThroughSet(mResource.Game.mes[j].ID, mResource.Game.fullScore.mdata.Count);
				}
			}
		}
		if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
			for(int j=0; j<mResource.Game.enemies.Length; j++) {
				// Opponents in the list are handled like allies.
				if(!mResource.Game.network.isCalc(mResource.Game.enemies[j].ID)) {
					myScore[mResource.Game.enemies[j].ID] = mResource.NetworkController.data.getScoreMap(mResource.Game.enemies[j].ID);
					for(int i=0; i<mResource.Game.enemies[j].score.mdata.Count; i++) {
						mResource.Game.enemies[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.None;
						if(myScore[mResource.Game.enemies[j].ID].Count > i
							&& myScore[mResource.Game.enemies[j].ID][mResource.Game.enemies[j].score.mdata[i].itemFullNum] > 0) {
							mResource.Game.enemies[j].score.mdata[i].attribution = (mParams.Attribution)myScore[mResource.Game.enemies[j].ID][mResource.Game.enemies[j].score.mdata[i].itemFullNum];
							mResource.Game.enemies[j].score.mdata[i].attributionNum = (int)mResource.Game.enemies[j].score.mdata[i].attribution;
						}

						if(mResource.Game.cureStone.Contains(mResource.Game.enemies[j].score.mdata[i].itemFullNum)) {
							mResource.Game.enemies[j].score.mdata[i].attribution = mParams.Attribution.Perf;
							mResource.Game.enemies[j].score.mdata[i].attributionNum = (int)mResource.Game.enemies[j].score.mdata[i].attribution;
						}
						else if(mResource.Game.whiteStone.Contains(mResource.Game.enemies[j].score.mdata[i].itemFullNum)) {
							mResource.Game.enemies[j].score.mdata[i].type = MusicScoreData.Type.Normal;
							mResource.Game.enemies[j].score.mdata[i].attribution = mParams.Attribution.NONE;
							mResource.Game.enemies[j].score.mdata[i].attributionNum = (int)mResource.Game.enemies[j].score.mdata[i].attribution;
							mResource.Game.enemies[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.WhiteStone;
						}
						
						if(mResource.Game.flickStone.Contains(mResource.Game.enemies[j].score.mdata[i].itemFullNum)) {
							if(!mResource.Instance.scene.isAutoPlay
								&& mResource.Game.enemies[j].score.mdata[i].level != GameData.GameLevel.Simple
								&& mResource.Game.mode != GameData.GameMode.PracticeTutorial
								&& mResource.Game.mode != GameData.GameMode.Tutorial) {
								mResource.Game.enemies[j].score.mdata[i].type = MusicScoreData.Type.Flick;
								mResource.Game.enemies[j].score.mdata[i].setFlick(mResource.Game.enemies[j].score.mdata[i].itemFullNum);
							}
						}
						else if(mResource.Game.sflickStone.Contains(mResource.Game.enemies[j].score.mdata[i].itemFullNum)
							&& mResource.Game.enemies[j].score.mdata[i].attribution != mParams.Attribution.Perf
							&& mResource.Game.enemies[j].score.mdata[i].LocationNumber == 2
						) {
							mResource.Game.enemies[j].score.mdata[i].type = MusicScoreData.Type.Normal;
							mResource.Game.enemies[j].score.mdata[i].wapperType = MusicScoreData.WrapperType.SupportFlick;
						}
					}
				}
				if(mResource.Game.network.isNetwork) {
					mResource.Game.network.ThroughSet(mResource.Game.enemies[j].ID, mResource.Game.fullScore.mdata.Count);
				}
			}
		}
		// Yields one frame before the caller continues.
		yield return null;
	}

	/// <summary>
	/// Per-frame loop that waits a frame, then updates the time label, reveals due notes,
	/// dispatches scoring for passed notes and handles misses and visual state for the player's own
	/// notes. It exits once Started is false or the object is destroyed.
	/// </summary>
	public IEnumerator updateProcess() {
		while(!Destroid && Started) {
			yield return null;
			// When Started has turned false during the yield, continue re-tests the while
			// condition, which then exits.
			if(!Started) {
				continue;
			}

			if(isPlaying() && controller.header.timeLabel != null) {
				// Without a known clip length only elapsed time is shown; seek 75.4 gives "01:15 /
				// --:--".
				if(audioLength <= 0) {
					controller.header.timeLabel.text = string.Format("{0:00}:{1:00} / --:--", (int)(mResource.Time.seek / 60), (int)(mResource.Time.seek % 60));
				}
				else if(mResource.Game.isFinished) {
					// After the game finishes, the total length is shown on both sides.
					controller.header.timeLabel.text = string.Format("{0:00}:{1:00} / {0:00}:{1:00}", (int)(audioLength / 60), (int)(audioLength % 60));
				}
				else {
					// The elapsed side uses mUtil.high of seek and length; with a length of 200
					// the total reads "03:20".
					controller.header.timeLabel.text = string.Format("{0:00}:{1:00} / {2:00}:{3:00}",
						(int)(mUtil.high(mResource.Time.seek, audioLength) / 60), (int)(mUtil.high(mResource.Time.seek, audioLength) % 60),
						(int)(audioLength / 60), (int)(audioLength % 60)
					);
				}
			}

			// Each newly reached note is flagged, marked shown and its setShow handed to gameTask,
			// with one frame per note, so several due notes are revealed one per frame.
			while(mResource.Game.me.score.updatePointer(mResource.Time.tick) && mResource.Game.me.score.get().getFlag(CIRCLEFLAG.NONE)) {
				mResource.Game.me.score.get().setFlag();
				mResource.Game.me.score.get().obj.Showed = true;
				mResource.Thread.gameTask = mResource.Game.me.score.get().func.me.setShow;
				yield return null;
			}
			
			// In automatic modes, each set note from restartNum onward whose timing tick has
			// passed (the hold timing for holds) gets setScore dispatched once, guarded by
			// ScoreSent.
			if(mResource.Game.isAutomatic != GameData.AutomaticMode.None && mResource.Game.me != null) {

				for(int i=mResource.Game.me.score.restartNum; i<mResource.Game.me.score.mdata.Count; i++) {
					if(mResource.Game.me.score.mdata[i] != null && mResource.Game.me.score.mdata[i].isSet()) {
						if((mResource.Game.me.score.mdata[i].getType() != MusicScoreData.Type.Hold 
							&& mResource.Time.tick > mResource.Game.me.score.mdata[i].tickTiming)
							|| (mResource.Game.me.score.mdata[i].getType() == MusicScoreData.Type.Hold 
							&& mResource.Time.tick > mResource.Game.me.score.mdata[i].tickHoldTiming)) {
							if(mResource.Game.network.isNetwork) {
								// In network games only the master dispatches, and only for
								// players that are local.
								if(!mResource.Game.me.score.mdata[i].data.me.ScoreSent && mResource.Game.network.isMaster && mResource.NetworkController.data.isLocal(mResource.Game.me.ID)) {
									mResource.Game.me.score.mdata[i].data.me.ScoreSent = true;
									mResource.Thread.calc = mResource.Game.me.score.mdata[i].func.me.setScore;
								}
							}
							else {
								if(!mResource.Game.me.score.mdata[i].data.me.ScoreSent) {
									mResource.Game.me.score.mdata[i].data.me.ScoreSent = true;
									mResource.Thread.calc = mResource.Game.me.score.mdata[i].func.me.setScore;
								}
							}
						}
					}
				}
			}
			// The opponent's scoring dispatch does not depend on the automatic mode; the rest of
			// the rule is the same as above.
			if(mResource.Game.enemy != null) {
				for(int i=mResource.Game.enemy.score.restartNum; i<mResource.Game.enemy.score.mdata.Count; i++) {
					if(mResource.Game.enemy.score.mdata[i] != null && mResource.Game.enemy.score.mdata[i].isSet()) {
						if((mResource.Game.enemy.score.mdata[i].getType() != MusicScoreData.Type.Hold 
							&& mResource.Time.tick > mResource.Game.enemy.score.mdata[i].tickTiming)
							|| (mResource.Game.enemy.score.mdata[i].getType() == MusicScoreData.Type.Hold
							&& mResource.Time.tick > mResource.Game.enemy.score.mdata[i].tickHoldTiming)) {
							if(mResource.Game.network.isNetwork) {
								if(!mResource.Game.enemy.score.mdata[i].data.enemy.ScoreSent && mResource.Game.network.isMaster && mResource.NetworkController.data.isLocal(mResource.Game.enemy.ID)) {
									mResource.Game.enemy.score.mdata[i].data.enemy.ScoreSent = true;
									mResource.Thread.calc = mResource.Game.enemy.score.mdata[i].func.enemy.setScore;
								}
							}
							else {
								if(!mResource.Game.enemy.score.mdata[i].data.enemy.ScoreSent) {
									mResource.Game.enemy.score.mdata[i].data.enemy.ScoreSent = true;
									mResource.Thread.calc = mResource.Game.enemy.score.mdata[i].func.enemy.setScore;
								}
							}
						}
					}
				}
			}
			// Allies use their me data and opponents use their enemy data for the ScoreSent guard
			// and setScore.
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0) {
				for(int j=0; j<mResource.Game.mes.Length; j++) {
					for(int i=mResource.Game.mes[j].score.restartNum; i<mResource.Game.mes[j].score.mdata.Count; i++) {
						if(mResource.Game.mes[j].score.mdata[i] != null && mResource.Game.mes[j].score.mdata[i].isSet()) {
							if((mResource.Game.mes[j].score.mdata[i].getType() != MusicScoreData.Type.Hold 
								&& mResource.Time.tick > mResource.Game.mes[j].score.mdata[i].tickTiming)
								|| (mResource.Game.mes[j].score.mdata[i].getType() == MusicScoreData.Type.Hold
								&& mResource.Time.tick > mResource.Game.mes[j].score.mdata[i].tickHoldTiming)) {
								if(mResource.Game.network.isNetwork) {
									if(!mResource.Game.mes[j].score.mdata[i].data.me.ScoreSent && mResource.Game.network.isMaster && mResource.NetworkController.data.isLocal(mResource.Game.mes[j].ID)) {
										mResource.Game.mes[j].score.mdata[i].data.me.ScoreSent = true;
										mResource.Thread.calc = mResource.Game.mes[j].score.mdata[i].func.me.setScore;
									}
								}
								else {
									if(!mResource.Game.mes[j].score.mdata[i].data.me.ScoreSent) {
										mResource.Game.mes[j].score.mdata[i].data.me.ScoreSent = true;
										mResource.Thread.calc = mResource.Game.mes[j].score.mdata[i].func.me.setScore;
									}
								}
							}
						}
					}
				}
			}
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0) {
				for(int j=0; j<mResource.Game.enemies.Length; j++) {
					for(int i=mResource.Game.enemies[j].score.restartNum; i<mResource.Game.enemies[j].score.mdata.Count; i++) {
						if(mResource.Game.enemies[j].score.mdata[i] != null && mResource.Game.enemies[j].score.mdata[i].isSet()) {
							if((mResource.Game.enemies[j].score.mdata[i].getType() != MusicScoreData.Type.Hold 
								&& mResource.Time.tick > mResource.Game.enemies[j].score.mdata[i].tickTiming)
								|| (mResource.Game.enemies[j].score.mdata[i].getType() == MusicScoreData.Type.Hold
								&& mResource.Time.tick > mResource.Game.enemies[j].score.mdata[i].tickHoldTiming)) {
								if(mResource.Game.network.isNetwork) {
									if(!mResource.Game.enemies[j].score.mdata[i].data.enemy.ScoreSent && mResource.Game.network.isMaster && mResource.NetworkController.data.isLocal(mResource.Game.enemies[j].ID)) {
										mResource.Game.enemies[j].score.mdata[i].data.enemy.ScoreSent = true;
										mResource.Thread.calc = mResource.Game.enemies[j].score.mdata[i].func.enemy.setScore;
									}
								}
								else {
									if(!mResource.Game.enemies[j].score.mdata[i].data.enemy.ScoreSent) {
										mResource.Game.enemies[j].score.mdata[i].data.enemy.ScoreSent = true;
										mResource.Thread.calc = mResource.Game.enemies[j].score.mdata[i].func.enemy.setScore;
									}
								}
							}
						}
					}
				}
			}
			
			
			// Visual and miss handling for the player's own notes: notes not yet enqueued or
			// already dequeued are skipped.
			for(int i=mResource.Game.me.score.restartNum; i<mResource.Game.me.score.mdata.Count; i++) {
				if(mResource.Game.me.score.mdata[i] != null && mResource.Game.me.score.mdata[i].isSet()) {
					if(!mResource.Game.me.score.mdata[i].obj.enQueued || mResource.Game.me.score.mdata[i].obj.deQueued) {
						continue;
					}
					// In manual play a note whose end window has passed (the hold end for holds)
					// without a score is a miss: it is dequeued, the combo counters are updated,
					// and it is scored as zero.
					if(mResource.Game.isAutomatic == GameData.AutomaticMode.None) {
						if((mResource.Game.me.score.mdata[i].getType() != MusicScoreData.Type.Hold
							&& mResource.Time.tick > mResource.Game.me.score.mdata[i].tickTimingEnd)
							|| (mResource.Game.me.score.mdata[i].getType() == MusicScoreData.Type.Hold
							&& mResource.Time.tick > mResource.Game.me.score.mdata[i].tickHoldTimingEnd)) {
							if(!mResource.Game.me.score.mdata[i].obj.scoreSent) {
								mResource.Game.me.score.mdata[i].obj.deQueued = mResource.Game.me.score.mdata[i].obj.Clicked = true;
								if(!mResource.Game.me.score.mdata[i].obj.scoreSent) {
									// A negative combo check resets the combo and the fantastic
									// combo, and any miss clears the full-combo flag.
									if(GameScoreModule.ComboCheck(i, -1, 0, mParams.Target.Me) < 0) {
										mResource.Game.me.combo = 0;
									}
									if(GameScoreModule.FantasticComboCheck(i, -1, 0, mParams.Target.Me) < 0) {
										mResource.Game.me.fcombo = 0;
									}
									mResource.Game.me.score.mdata[i].data.me.combo = mResource.Game.me.combo;
									mResource.Game.me.score.mdata[i].data.me.fcombo = mResource.Game.me.fcombo;
									mResource.Game.battle.isFullCombo = false;
									mResource.Game.me.score.mdata[i].obj.scoreSent = true;

									// Recorded as score 0 with no fantastic effect.
									mResource.Game.me.score.mdata[i].data.me.scoreData.set(0, mParams.Target.Me, GameData.FantasticEffect.None, 0);
									// Sent to the network only when this client calculates this
									// note and isSend allows it.
									if(mResource.Game.network.isCalc(mResource.Game.me.ID, i, false) && mResource.Game.network.isNetwork && mResource.Game.network.isSend(mResource.Game.me.ID, i)) {
										mResource.NetworkController.SendScore(
											mResource.Game.me.networkNum,
											mResource.Game.me.score.mdata[i].itemFullNum,
											-1,
											mParams.Target.Me,
											mResource.Game.me.score.mdata[i].data.me.scoreData.score,
											mResource.Game.me.score.mdata[i].data.me.combo,
											mResource.Game.me.score.mdata[i].data.me.fcombo,
											mResource.Game.me.score.mdata[i].data.me.scoreData.fantastic,
											mResource.Game.me.score.mdata[i].data.me.freeStatus,
											mResource.Game.me.score.mdata[i].data.me.supportFlickID,
											mResource.Game.me.score.mdata[i].data.me.paralysis,
											mResource.Game.me.score.mdata[i].data.me.seal,
											mResource.Game.me.score.mdata[i].data.me.skillRunner,
											mResource.Game.me.score.mdata[i].data.me.damageAdjust
										);
									}

									// The remaining score handling is queued on the calc runner.
									mResource.Thread.calc = mResource.Game.me.score.mdata[i].func.me.scoreProcess;
								}
							}
							
							// Advances the lane's head to this note's sequence once it is dequeued
							// and scored.
							if(mResource.Game.me.score.mdata[i].obj.deQueued && mResource.Game.me.score.mdata[i].obj.scoreSent) {
								controller.groove.head[mResource.Game.me.score.mdata[i].LocationNumber-1] = mResource.Game.me.score.mdata[i].locSeq;
							}
							controller.groove.stoneUpdate(i);
							// continue skips the visual steps below for a note that has just been
							// missed.
							continue;
						}
					}
					// The else-if chain enables at most one visual piece per note per frame: the
					// touch area first, then the main object, then the stone sprite, then colors
					// and arrows.
					if(mResource.Game.me.score.mdata[i].obj.enQueued
						&& !mResource.Game.me.score.mdata[i].obj.Clicked && !mResource.Game.me.score.mdata[i].obj.Click
						&& !mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.touchArea)) {

						GameTouchControlMiniModule touch = mResource.Game.me.score.mdata[i].obj.touchControl;
						int id = i;
						int lpos = mResource.Game.me.score.mdata[i].LocationNumber-1;
						float zpos;
						// The first note gets depth 100; each later note takes the previous note's
						// touch collider z minus ReduceDepthTouch, for example 40 minus 0.5 gives
						// 39.5.
						if(i < 1) {
							zpos = 100;
						}
						else {
							zpos = mResource.Game.me.score.mdata[i-1].obj.touchControl.collider.center.z - Setting.Game.GrooveScore.Stone.ReduceDepthTouch;
						}
						touch.Enable(id, lpos, zpos, controller.groove);
					}
					else if(mResource.Game.me.score.mdata[i].obj.enQueued && !mResource.Game.me.score.mdata[i].obj.dummyUseDarkness && !mResource.Game.me.score.mdata[i].obj.dummyUseDazzle
						&& !mResource.Game.me.score.mdata[i].obj.Clicked && !mResource.Game.me.score.mdata[i].obj.Click
						&& !mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.obj)) {
						
						// Notes using the darkness or dazzle dummies skip this and the later
						// visual steps.
						mUtil.enableScore(mResource.Game.me.score.mdata[i].obj.obj);
					}
					else if(mResource.Game.me.score.mdata[i].obj.enQueued && !mResource.Game.me.score.mdata[i].obj.dummyUseDarkness && !mResource.Game.me.score.mdata[i].obj.dummyUseDazzle
						&& !mResource.Game.me.score.mdata[i].obj.Clicked && !mResource.Game.me.score.mdata[i].obj.Click
						&& !mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.stone)) {

						// White stones use the rainbow sprite; other notes take the icon indexed
						// by attributionNum.
						if(mResource.Game.me.score.mdata[i].wapperType == MusicScoreData.WrapperType.WhiteStone) {
							mResource.Game.me.score.mdata[i].obj.stone.sprite = mAtlas.Get(Setting.Game.GrooveScore.Stone.Image.resource, Setting.Game.GrooveScore.Stone.RainbowStone);
						}
						else {
							mResource.Game.me.score.mdata[i].obj.stone.sprite = mAtlas.Get(Setting.Game.GrooveScore.Stone.Image.resource, Setting.Game.GrooveScore.Stone.IconName[mResource.Game.me.score.mdata[i].attributionNum]);
						}
						mUtil.enableScore(mResource.Game.me.score.mdata[i].obj.stone);
					}
					else {
						if(mResource.Game.me.score.mdata[i].obj.enQueued && !mResource.Game.me.score.mdata[i].obj.dummyUseDarkness && !mResource.Game.me.score.mdata[i].obj.dummyUseDazzle
							&& !mResource.Game.me.score.mdata[i].obj.Clicked && !mResource.Game.me.score.mdata[i].obj.Click) {
							// The skill highlight is recolored when its RGB differs from the
							// attribution's skill color, keeping its alpha; the arrows wait until
							// the colors match.
							if(mResource.Game.me.score.mdata[i].obj.skillActive.color.r != controller.groove.skillColor[(int)mResource.Game.me.score.mdata[i].attribution].r
								|| mResource.Game.me.score.mdata[i].obj.skillActive.color.g != controller.groove.skillColor[(int)mResource.Game.me.score.mdata[i].attribution].g
								|| mResource.Game.me.score.mdata[i].obj.skillActive.color.b != controller.groove.skillColor[(int)mResource.Game.me.score.mdata[i].attribution].b
							) {
								mResource.Game.me.score.mdata[i].obj.skillActive.color = mLayout.color(
									controller.groove.skillColor[(int)mResource.Game.me.score.mdata[i].attribution],
									mResource.Game.me.score.mdata[i].obj.skillActive.color.a
								);
							}
							else {
								// Support-flick notes show both arrows in the attribution color at
								// half alpha.
								if(mResource.Game.me.score.mdata[i].wapperType == MusicScoreData.WrapperType.SupportFlick) {
									if(!mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.Arrow) || !mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.ArrowDummy)) {
										mUtil.enableScore(mResource.Game.me.score.mdata[i].obj.Arrow);
										mUtil.enableScore(mResource.Game.me.score.mdata[i].obj.ArrowDummy);
										mResource.Game.me.score.mdata[i].obj.Arrow.color = mResource.Game.me.score.mdata[i].obj.ArrowDummy.color = mLayout.color(
											mParams.attributionColor[mResource.Game.me.score.mdata[i].attributionNum],
											0.5f
										);
									}
								}
								// Flick notes show the arrow at full attribution color; notes that
								// are neither flicks nor support flicks hide their arrows.
								if(mResource.Game.me.score.mdata[i].getType() == MusicScoreData.Type.Flick
									&& !mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.Arrow)){
									mUtil.enableScore(mResource.Game.me.score.mdata[i].obj.Arrow);
									mResource.Game.me.score.mdata[i].obj.Arrow.color = mParams.attributionColor[mResource.Game.me.score.mdata[i].attributionNum];
								}
								else if(mResource.Game.me.score.mdata[i].getType() != MusicScoreData.Type.Flick
									&& mResource.Game.me.score.mdata[i].wapperType != MusicScoreData.WrapperType.SupportFlick
									&& mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.Arrow)){
									mUtil.disableScore(mResource.Game.me.score.mdata[i].obj.Arrow);
								}
								else if(mResource.Game.me.score.mdata[i].wapperType != MusicScoreData.WrapperType.SupportFlick && mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.ArrowDummy)) {
									mUtil.disableScore(mResource.Game.me.score.mdata[i].obj.ArrowDummy);
								}
								
								// The skill highlight is hidden when the note is not on skill
								// standby.
								if(!mResource.Game.me.score.mdata[i].obj.skillStanby && mUtil.checkScore(mResource.Game.me.score.mdata[i].obj.skillActive)){
									mUtil.disableScore(mResource.Game.me.score.mdata[i].obj.skillActive);
								}
							}
						}
					}

					// Each set note is updated every frame, including notes skipped by the visual
					// chain.
					controller.groove.stoneUpdate(i);
				}
			}
		}

	}
	
	/// <summary>
	/// Polls chart events with two frames before and two after each check, firing each reached,
	/// unflagged event by handing its setEvent to gameTask, one event per frame.
	/// </summary>
	public IEnumerator eventProcess() {
		while(!Destroid && Started) {
			yield return null;
			yield return null;
			if(!Started) {
				continue;
			}
			while(mResource.Game.fullScore.updateEventPointer(mResource.Time.tick) && mResource.Game.fullScore.getEvent().getFlag(CIRCLEFLAG.NONE)) {
				mResource.Game.fullScore.getEvent().setFlag();
				mResource.Thread.gameTask = mResource.Game.fullScore.getEvent().func.setEvent;
				yield return null;
			}
			yield return null;
			yield return null;
		}
	}

	/// <summary>
	/// Handles chart event n one frame later and does nothing after a retire. Only events whose
	/// value is 3 are acted on.
	/// </summary>
	public IEnumerator setEvent(int n) {
		yield return null;
		if(controller.retiredStop) {
			yield break;
		}
		if(mResource.Game.fullScore.edata[n].value == 3) {
			if(mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial) {
				// In tutorials, the first such event opens the tutorial window, later ones advance
				// it, and one that arrives after the last step ends the game.
				if(!mResource.Instance.turoailWindow.isPlaying) {
					// SmartTVBox landscape mode uses its own tutorial ID.
					if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox) {
						mResource.Instance.turoailWindow.Play(Setting.Game.LandTutorialID, true, 15);
					}
					else {
						mResource.Instance.turoailWindow.Play(Setting.Game.FreeTutorialID, true, 15);
					}
				}
				else if(mResource.Instance.turoailWindow.isNext()) {
					mResource.Instance.turoailWindow.next();
					var now = mResource.Instance.turoailWindow.now;
					if(now.tutorial.type == TutorialController.Type.UnFree) {
						// UnFree steps trigger a garbage collection half a second later.
						Invoke("TutorialExecGC", 0.5f);
					}
				}
				else {
					// Ending: loops stop, the game is marked finished and the time is set past the
					// end (clip length plus TickDelay converted to time), play exits and the
					// result process starts.
					controller.Started = false;
					mResource.Game.isFinished = true;
					mResource.Game.time = controller.music.audioLength + mResource.Time.Tick2Time(Setting.Game.TickDelay);
					controller.pause.OnPlayExit();
					if(mResource.Game.mode == GameData.GameMode.Tutorial || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust) {
						mResource.Thread.coroutine = controller.result.TutorialProcess();
					}
					mResource.Instance.turoailWindow.Close();
				}
			}
			else if(mResource.Game.mode == GameData.GameMode.Adjust) {
				// In Adjust mode the event pauses the game and shows the adjust window.
				controller.setPause(true);
				WindowController.Show(controller.adjustWindow, controller.adjustWindow.e<SlideWindow>());
			}
		}
	}

	/// <summary>
	/// Full collection, wait for finalizers, then a second collection to reclaim objects those
	/// finalizers released.
	/// </summary>
	public void TutorialExecGC() {
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
	}

	/// <summary>
	/// Clearing Started ends both per-frame loops at their next check.
	/// </summary>
	public void stop(){
		Started = false;
	}

	/// <summary>
	/// With no clip loaded this reports true whether or not play has started. Once play and the
	/// fade have both started, it reports false when seek passes the clip length, the source stops,
	/// or the tick passes the last note. Otherwise it follows Started.
	/// </summary>
	public bool isPlaying() {
		if(!mResource.Asset.audios.ContainsKey(mResource.Game.music.ID)) {
			return true;
		}
		if(Started && isAudioStarted) {
			if(mResource.Time.seek > audioLength
				|| mResource.Audio.audioSource.isPlaying == false
				|| mResource.Time.tick > mResource.Game.fullScore.getLastTick()
			) {
				return false;
			}
		}
		if(Started) {
			return true;
		}
		return false;
	}
}
