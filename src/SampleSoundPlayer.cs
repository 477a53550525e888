/*
 * Plays short previews of the songs in list, crossfading between two AudioSources and turning down
 * the BGM while a preview plays. Initialize calls setFrame, which does its work only if the
 * SampleSound setting is on and list is non-empty. It adds two silent sources, one LoadSound per
 * known song and four fade controllers, then sets Started. Play alternates between the sources
 * using seq, fading the new clip in and the old clip and BGM out. Stop and Update fade the sources
 * out and bring the BGM back, and Destroy waits for those fades before releasing the preview
 * assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SampleSoundPlayer : mObject{
	// 仕様
	public int seq;
	/// <summary>
	/// The last requested ID; repeating the same ID returns without restarting.
	/// </summary>
	public string prevID = null;
	public List<string> list;
	public AudioSource source1;
	public AudioSource source2;
	/// <summary>
	/// Each length is the clip length minus one second. Update fades a source out once its time
	/// passes this; for example, a 30 s clip stops at 29 s.
	/// </summary>
	public float length1;
	public float length2;
	public bool isPlaying;
	// エフェクト
	public EffectController<Fade> fadeStart;
	public EffectController<Fade> fadeEnd;
	public EffectController<Fade> fadeBGMStart;
	public EffectController<Fade> fadeBGMEnd;

	// 初期化
	public static SampleSoundPlayer Initialize(List<string> list) {
		// オブジェクト作成
		GameObject module = new GameObject();
		SampleSoundPlayer script = module.AddComponent<SampleSoundPlayer>();

		// 各種セット
		script.list = list;

		// フレームの取り付け
		script.setFrame();

		return script;
	}
	protected virtual void setFrame() {
		// いらない場合は作成しない
		if(!mResource.Mode.setting.SampleSound) { return; }
		// 引数のリストチェック
		if(list == null || list.Count <= 0) { return; }

		// オブジェクト
		mLayout.setObject(gameObject,Setting.Common.Design.clone.set(mResource.Instance.rootPanel.transform));

		// 仕様
		seq = 0;
		// Two sources let one clip fade in while the other fades out.
		source1 = gameObject.AddComponent<AudioSource>();
		source2 = gameObject.AddComponent<AudioSource>();
		source1.playOnAwake = source2.playOnAwake = false;
		source1.loop = source2.loop = false;
		isPlaying = false;
		// Both sources start silent; the fade controllers raise and lower their volume.
		source1.volume = source2.volume = 0.0f;

		// 情報読み込み
		foreach(string tmp in list) {
			// Null or unknown IDs are skipped. Each clip loads under the key "Sample"+ID, which
			// Play looks up.
			if(tmp == null || !Setting.Music.Data.ContainsKey(tmp)) { continue; }
			LoadSound sound = gameObject.AddComponent<LoadSound>();
			sound.init("Sample"+tmp,"S"+Setting.Music.Data[tmp].music.sound,Setting.Flag.Process.LoadProcess+tmp);
		}

		// エフェクト
		fadeStart        = EffectController<Fade>.Prewarm(gameObject,"SampleStart",new Fade(0,(int)(255*mResource.Mode.setting.PlayVolume),mTransform.EASETYPE.NONE));
		fadeEnd          = EffectController<Fade>.Prewarm(gameObject,"SampleEnd",new Fade((int)(255*mResource.Mode.setting.PlayVolume),0,mTransform.EASETYPE.NONE));
		fadeBGMStart     = EffectController<Fade>.Prewarm(gameObject,"SampleBGMStart",new Fade(0,(int)(255*mResource.Mode.setting.BGMVolume),mTransform.EASETYPE.NONE));
		fadeBGMEnd       = EffectController<Fade>.Prewarm(gameObject,"SampleBGMEnd",new Fade((int)(255*mResource.Mode.setting.BGMVolume),0,mTransform.EASETYPE.NONE));

		// 終了
		Started = true;
	}

	// 再生＆停止
	public void Play(string ID) {
		if(!Started) { return; }
		// いらない場合は作成しない
		if(!mResource.Mode.setting.SampleSound) { return; }
		// 音源がない場合
		if(source1 == null || source2 == null) { return; }
		// 既にロードされているか確認
		if(!mResource.Asset.audios.ContainsKey("Sample"+ID) || mResource.Asset.audios["Sample"+ID] == null) { prevID = ID;Stop();return; }
		if(prevID == ID) { return; }
		prevID = ID;

		// フェード停止
		fadeEnd.OnPlayPause();fadeStart.OnPlayPause();

		// シーケンス
		if(seq == 0) {
			// seq 0 plays on source2 and flips seq to 1. The other branch plays on source1 and
			// flips it back to 0.
			seq = 1;
			// 再生時間
			isPlaying = true;
			// 音量
			source2.volume = 0.0f;
			source2.clip = mResource.Asset.audios["Sample"+ID];
			// 再生ポインタ
			source2.time = 0.0f;
			length2 = source2.clip.length - 1.0f;
			// 再生
			source2.Play();
			// 前の楽曲の停止フェード
			if(source1.isPlaying && source1.volume > 0.0f) {
				fadeEnd.Play(500,fadeEnd.clone.set(source1));
			}
			// BGMの停止フェード
			if(mResource.Audio.audioBGM.volume > 0.0f && !fadeBGMEnd.isPlaying()) {
				fadeBGMEnd.Play(500,fadeBGMEnd.clone.set(mResource.Audio.audioBGM));
			}
			// このフェード
			fadeStart.Play(500,fadeStart.clone.set(source2));
		} else {
			seq = 0;
			// 再生時間
			isPlaying = true;
			// 音量
			source1.volume = 0.0f;
			source1.clip = mResource.Asset.audios["Sample"+ID];
			// 再生ポインタ
			source1.time = 0.0f;
			length1 = source1.clip.length - 1.0f;
			// 再生
			source1.Play();
			// 前の楽曲の停止フェード
			if(source2.isPlaying && source2.volume > 0.0f) {
				fadeEnd.Play(500,fadeEnd.clone.set(source2));
			}
			// BGMの停止フェード
			if(mResource.Audio.audioBGM.volume > 0.0f && !fadeBGMEnd.isPlaying()) {
				fadeBGMEnd.Play(500,fadeBGMEnd.clone.set(mResource.Audio.audioBGM));
			}
			// このフェード
			fadeStart.Play(500,fadeStart.clone.set(source1));
		}
	}
	public void Stop() { Stop(0); }
	/// <summary>
	/// The parameter shadows the field: 0 stops both sources, 1 stops only source1 and 2 stops only
	/// source2. fadeEnd is one shared controller, so a source is skipped while it is already
	/// fading.
	/// </summary>
	public void Stop(int seq) {
		if(!Started) { return; }
		// いらない場合は作成しない
		if(!mResource.Mode.setting.SampleSound) { return; }
		// 音源がない場合
		if(source1 == null || source2 == null) { return; }

		// フェード停止
		isPlaying = false;

		// BGM
		if(mResource.Audio.audioBGM.volume <= 0.0f && !fadeBGMStart.isPlaying()) {
			// The BGM fades back in only when it is silent, after cancelling any BGM fade-out.
			fadeBGMEnd.OnPlayPause();fadeBGMStart.Play(1000,fadeBGMStart.clone.set(mResource.Audio.audioBGM));
		}

		// 止める音源の再生フェードアウト
		if(seq == 0 || seq == 1) {
			if(source1.isPlaying && source1.volume > 0.0f && !fadeEnd.isPlaying()) {
				fadeEnd.Play(1000,fadeEnd.clone.set(source1));
			}
		}
		if(seq == 0 || seq == 2) {
			if(source2.isPlaying && source2.volume > 0.0f && !fadeEnd.isPlaying()) {
				fadeEnd.Play(1000,fadeEnd.clone.set(source2));
			}
		}
	}
	void Update() {
		// 初期化されていなければ何もしない
		if(!Started) { return; }
		// いらない場合は作成しない
		if(!mResource.Mode.setting.SampleSound) { return; }
		// 音源がない場合
		if(source1 == null || source2 == null) { return; }
		// 時間に合わせて止める
		if(source1.isPlaying && source1.volume > 0.0f) {
			// Clearing isPlaying through Stop also makes this check fade out any source that is
			// still audible.
			if(length1 < source1.time || !isPlaying) { Stop(1); }
		}
		if(source2.isPlaying && source2.volume > 0.0f) {
			if(length2 < source2.time || !isPlaying) { Stop(2); }
		}
	}
	/// <summary>
	/// With previews active, fades run before teardown; otherwise the object is destroyed at once.
	/// </summary>
	public void Destroy() {
		// 破棄プロセスがなければ実行しない
		if(mResource.Mode.setting.SampleSound && Started && gameObject != null) { StartCoroutine(DestroyProcess()); }
		else {
			Destroy(gameObject);
		}
	}
	private IEnumerator DestroyProcess() {
		// 破棄までのフェード処理
		Stop();
		while(fadeBGMStart.isPlaying() || fadeEnd.isPlaying()) {yield return null;
			if(Destroid) { yield break; }
		}

		// 破棄
		source1.Stop();
		source2.Stop();
		// The BGM volume is reset to its setting. Destroy is deferred until the end of the frame,
		// so the asset release below still runs.
		mResource.Audio.audioBGM.volume = mResource.Mode.setting.BGMVolume;
		Destroy(gameObject);

		// 音源の破棄
		foreach(string tmp in list) {
			if(tmp == null || !Setting.Music.Data.ContainsKey(tmp)) { continue; }
			// 破棄
			mResource.Asset.destroyAsset("Sample"+tmp);
		}
	}

	void OnDestroy() {
		Destroid = true;
	}
}
