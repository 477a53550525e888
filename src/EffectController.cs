using System;
using System.Collections;
using UnityEngine;

public class EffectController {
	/// <summary>
	/// 再生メソッド共通オプション
	/// </summary>
	public enum EffectOption {
		/// <summary>
		/// 何もしない.
		/// </summary>
		None,
		/// <summary>
		/// エフェクト終了後OBJ非表示.
		///
		/// SetActive(false);
		/// </summary>
		Disable,
		/// <summary>
		/// エフェクト終了後OBJ破棄.
		/// </summary>
		Destroy,
		/// <summary>
		/// updateを実行しない.
		/// </summary>
		Manual,
		/// <summary>
		/// 非表示時もupdateを実行する.
		/// </summary>
		NeverSleep,
		/// <summary>
		/// Blockされない.
		/// </summary>
		UnBlock,
	}

	/// <summary>
	/// エフェクトの時間軸.
	/// </summary>
	public enum TimeResource {
		/// <summary>
		/// TotalSeconds.
		/// </summary>
		Time,
		/// <summary>
		/// フレーム.
		/// </summary>
		Tick,
		/// <summary>
		/// アニメのタイミング.
		/// </summary>
		Seek,
	}
}

/// <summary>
/// エフェクトを実行するためのコントローラー。
/// </summary>
public class EffectController<T> where T : Effect {
	/// <summary>
	/// 非表示時にupdate実行
	/// </summary>
	public bool enabled;

	/// <summary>
	/// 破棄イベント
	/// </summary>
	public bool destroid;

	/// <summary>
	/// エフェクトが可能かステートをチェック
	/// </summary>
	public bool Started;

	/// <summary>
	/// エフェクトID
	/// </summary>
	public string ID;

	/// <summary>
	/// エフェクト
	/// </summary>
	public T effect;

	/// <summary>
	/// 保持オブジェクト
	/// </summary>
	public GameObject target;

	/// <summary>
	/// trans
	/// </summary>
	public Transform transform;

	/// <summary>
	/// エフェクトの親オブジェクト
	/// </summary>
	public GameObject settle;

	/// <summary>
	/// エフェクト更新routine
	/// </summary>
	public IEnumerator coroutine;

	/// <summary>
	/// エフェクトの更新を手動で行う場合
	/// </summary>
	public bool isManual;

	/// <summary>
	/// エフェクト終了後にtarget非表示
	/// </summary>
	public bool isDisable;

	/// <summary>
	/// エフェクト終了後にtarget破棄
	/// </summary>
	public bool isDestroy;

	/// <summary>
	/// 非表示時に更新を続ける
	/// </summary>
	public bool isNeverSleep;

	/// <summary>
	/// ブロックされない
	/// </summary>
	public bool isUnBlock;

	private EffectController.TimeResource resource;

	/// <summary>
	/// 再生準備.
	/// </summary>
	/// <param name='settle'>
	/// 親オブジェクト.
	/// </param>
	/// <param name='ID'>
	/// エフェクトID.
	/// </param>
	/// <param name='effect'>
	/// 管理するエフェクト.
	/// </param>
	/// <param name='options'>
	/// オプション.
	/// </param>
	public static EffectController<T> Prewarm(GameObject settle, string ID, T effect, params EffectController.EffectOption[] options) {
		// A controller needs a parent, a non-empty ID and an effect; otherwise null is returned
		// and callers must check for it.
		if(settle == null || string.IsNullOrEmpty(ID) || effect == null) {
			return null;
		}

		EffectController<T> controller = new EffectController<T>();
		controller.target = settle;
		controller.effect = effect;
		controller.ID = ID;
		controller.settle = settle;
		controller.transform = settle.transform;
		controller.isUnBlock = false;

		//エフェクト更新オプションを取得
		getOptions(controller, options);

		// Prewarm initialises with zero duration and the Time resource, so the window is empty
		// until Play sets it again.
		controller.effect.iniEffect(controller.resource == EffectController.TimeResource.Tick ? mResource.Time.tick : (controller.resource == EffectController.TimeResource.Seek ? mResource.Time.seek : mResource.Time.time), settle, settle.transform, 0, EffectController.TimeResource.Time);
		controller.effect.setEffect(controller.resource == EffectController.TimeResource.Tick ? mResource.Time.tick : (controller.resource == EffectController.TimeResource.Seek ? mResource.Time.seek : mResource.Time.time));
		controller.coroutine = controller.updateProcess();
		// Advances past the first yield so later resumes go straight into the update loop.
		controller.coroutine.MoveNext();

		//非表示時にエフェクト再生できるか
		controller.enabled = controller.isNeverSleep;
		//エフェクト開始フラグ
		controller.Started = false;

		return controller;
	}

	/// <summary>
	/// 再生メソッド共通オプションにより、再生前のセットアップを行う。
	/// </summary>
	private static void getOptions(EffectController<T> controller, EffectController.EffectOption[] options) {
		if(options == null || options.Length <= 0) {
			return;
		}

		for(int i = 0; i < options.Length; i++) {
			if(options[i] == EffectController.EffectOption.Manual) {
				// Manual, Destroy and Disable only ever set their flag, so a later Play that passes
				// the option again keeps it; flags left over from an earlier Play carry into the next one.
				controller.isManual = true;
			}
			if(options[i] == EffectController.EffectOption.Destroy) {
				controller.isDestroy = true;
			}
			if(options[i] == EffectController.EffectOption.Disable) {
				controller.isDisable = true;
			}
			if(options[i] == EffectController.EffectOption.UnBlock) {
				// UnBlock only ever sets true; Play and Prewarm reset it to false before reading
				// options.
				controller.isUnBlock = true;
			}
			if(options[i] == EffectController.EffectOption.NeverSleep) {
				controller.isNeverSleep = true;
			}
		}
	}

	/// <summary>
	/// エフェクト再生
	/// </summary>
	/// <param name='target'>
	/// 演出対象オブジェクト
	/// </param>
	/// <param name='transform'>
	/// 演出トランス
	/// </param>
	/// <param name='duration'>
	/// 演出時間(ms)
	/// </param>
	/// <param name='effect'>
	/// 再生したいエフェクト。
	/// </param>
	/// <param name='resource'>
	/// エフェクトのタイムソース
	/// </param>
	/// <param name='options'>
	/// 再生方法オプション。
	/// </param>
	public EffectController<T> Play(GameObject target, Transform transform, long duration, T effect, EffectController.TimeResource resource, params EffectController.EffectOption[] options) {
		if(this.target != target) {
			this.target = target;
		}

		if(this.transform != transform) {
			this.transform = transform;
		}

		if(this.effect != effect) {
			this.effect = effect;
		}

		this.resource = resource;

		// Clears UnBlock so it applies only to a Play call that passes the option again.
		isUnBlock = false;

		//エフェクト更新オプションを取得
		getOptions(this, options);

		// Both the start time and each later update read the same clock chosen by resource, so the
		// window and the updates use one unit.
		this.effect.iniEffect(this.resource == EffectController.TimeResource.Tick ? mResource.Time.tick : (this.resource == EffectController.TimeResource.Seek ? mResource.Time.seek : mResource.Time.time), target, transform, duration, resource);
		this.effect.setEffect(this.resource == EffectController.TimeResource.Tick ? mResource.Time.tick : (this.resource == EffectController.TimeResource.Seek ? mResource.Time.seek : mResource.Time.time));
		// Activates the parent and target first, so the effect is not paused at once by the active
		// checks in the update loop.
		this.BeforeStart();

		//手動の場合は実行しない
		if(!this.isManual) {
			// In Manual mode nothing drives the coroutine; the caller must step it through next or
			// c().
			mResource.Thread.nonClearMain = this.coroutine;
		}

		if(!this.isNeverSleep) {
			this.enabled = true;
		}
		this.Started = true;

		return this;
	}

	/// <summary>
	/// エフェクト再生
	/// </summary>
	/// <param name='duration'>
	/// 演出時間(ms)
	/// </param>
	/// <param name='effect'>
	/// 再生したいエフェクト。
	/// </param>
	/// <param name='options'>
	/// 再生方法オプション。
	/// </param>
	public EffectController<T> Play(long duration, T effect, params EffectController.EffectOption[] options) {
		return this.Play(this.settle, this.transform, duration, effect, EffectController.TimeResource.Time, options);
	}

	/// <summary>
	/// エフェクト再生
	/// </summary>
	/// <param name='target'>
	/// 演出対象オブジェクト
	/// </param>
	/// <param name='transform'>
	/// 演出トランス
	/// </param>
	/// <param name='duration'>
	/// 演出時間(ms)
	/// </param>
	/// <param name='effect'>
	/// 再生したいエフェクト。
	/// </param>
	/// <param name='options'>
	/// 再生方法オプション。
	/// </param>
	public EffectController<T> Play(GameObject target, Transform transform, long duration, T effect, params EffectController.EffectOption[] options) {
		return this.Play(target, transform, duration, effect, EffectController.TimeResource.Time, options);
	}

	/// <summary>
	/// エフェクト再生（Prewarmで渡したエフェクトをそのまま使う）
	/// </summary>
	public EffectController<T> Play(GameObject target, Transform transform, long duration, params EffectController.EffectOption[] options) {
		return this.Play(target, transform, duration, this.effect, EffectController.TimeResource.Time, options);
	}

	/// <summary>
	/// エフェクト再生
	/// </summary>
	/// <param name='duration'>
	/// 演出時間(ms)
	/// </param>
	/// <param name='effect'>
	/// 再生したいエフェクト。
	/// </param>
	/// <param name='resource'>
	/// エフェクトのタイムソース
	/// </param>
	/// <param name='options'>
	/// 再生方法オプション。
	/// </param>
	public EffectController<T> Play(long duration, T effect, EffectController.TimeResource resource, params EffectController.EffectOption[] options) {
		return this.Play(this.settle, this.transform, duration, effect, resource, options);
	}

	/// <summary>
	/// 次の更新へ
	///
	/// falseを返した時は、演出は終っています。
	/// </summary>
	public bool next {
		get {
			return this.c();
		}
	}

	/// <summary>
	/// 次の更新へ
	/// </summary>
	public bool c() {
		if(this.coroutine == null) {
			return false;
		}
		updateProcessPlane();
		// Returns false once the effect has finished or been paused, which is how manual loops
		// know to stop.
		return this.Started;
	}

	/// <summary>
	/// 格納しているEffectを取得
	/// </summary>
	public T clone {
		get {
			return this.effect;
		}
	}

	/// <summary>
	/// Effect実行中かどうか
	/// </summary>
	public bool isPlaying() {
		return this.Started;
	}

	/// <summary>
	/// 再生状態を取得
	/// </summary>
	public bool chk() {
		return this.Started;
	}

	/// <summary>
	/// エフェクトの更新routine
	/// </summary>
	public IEnumerator updateProcess() {
		//初回は、更新しなくて良いモノも多い
		yield return null;
		while(!this.destroid) {
			if(!this.Started) {
				// Stays alive while stopped, so a later Play can reuse the same coroutine without
				// making a new one.
				yield return -1;
				continue;
			}

			// Any missing or inactive object ends the effect through Pause, not just skips a
			// frame.
			if(this.effect == null || target == null || settle == null || this.effect.target == null || !this.effect.target.activeInHierarchy || this.effect.cachedTransform == null || !target.activeInHierarchy || !settle.activeInHierarchy) {
				this.Pause();
				yield return -1;
				continue;
			}

			this.effect.updateEffect(this.resource == EffectController.TimeResource.Tick ? mResource.Time.tick : (this.resource == EffectController.TimeResource.Seek ? mResource.Time.seek : mResource.Time.time));

			if(this.effect.isDestroy()) {
				this.Pause();
				yield return -1;
				continue;
			}

			yield return null;
		}
	}

	/// <summary>
	/// エフェクト更新
	/// </summary>
	public void updateProcessPlane() {
		if(!this.Started) {
			return;
		}

		// Same checks as updateProcess, kept in step so manual and automatic updates end under the
		// same conditions.
		if(this.effect == null || target == null || settle == null || this.effect.target == null || !this.effect.target.activeInHierarchy || this.effect.cachedTransform == null || !target.activeInHierarchy || !settle.activeInHierarchy) {
			this.Pause();
			return;
		}

		this.effect.updateEffect(this.resource == EffectController.TimeResource.Tick ? mResource.Time.tick : (this.resource == EffectController.TimeResource.Seek ? mResource.Time.seek : mResource.Time.time));

		if(this.effect.isDestroy()) {
			this.Pause();
			return;
		}
	}

	/// <summary>
	/// エフェクト開始前に行う
	/// </summary>
	public void BeforeStart() {
		if(this.isNeverSleep) {
			return;
		}

		// Reactivates the parent, then the target, before playing; NeverSleep controllers keep
		// their active state unchanged.
		if(this.effect != null && this.settle != null && !this.settle.activeSelf) {
			this.settle.SetActive(true);
		}
		if(this.effect != null && this.effect.isTarget() && !this.effect.target.activeSelf) {
			this.effect.target.SetActive(true);
		}
	}

	/// <summary>
	/// エフェクト終了後に行う
	/// </summary>
	public void BeforeEnd() {
		if(this.isNeverSleep) {
			return;
		}

		if(!this.effect.isTarget()) {
			return;
		}

		// Disable and Destroy are one-shot: each flag is cleared after use so a later play does
		// not repeat it unless passed again.
		if(this.isDisable && this.effect.target.activeSelf) {
			this.effect.target.SetActive(false);
			this.isDisable = false;
		}

		if(this.isDestroy) {
			// Destruction is delayed 0.05 seconds, so the target stays usable for the rest of this
			// frame.
			UnityEngine.Object.Destroy(this.effect.target, 0.05f);
			this.isDestroy = false;
		}
	}

	/// <summary>
	/// エフェクトを破棄
	/// </summary>
	public void Dispose() {
		this.Started = false;
		this.effect.Started = false;
		// ID is nulled after endEffect, so a second Dispose does not apply the final state twice.
		if(this.ID != null) {
			this.effect.endEffect();
			this.ID = null;
		}
	}

	/// <summary>
	/// アニメを中止する。
	///
	/// (Stop)
	/// </summary>
	public void Pause() {
		// BeforeEnd runs before the stop, so hide or destroy take place while the effect still
		// holds its target.
		if(!this.Started) {
			return;
		}
		this.BeforeEnd();
		// NeverSleep keeps the ID, so endEffect may run again on every later Pause.
		if(this.isNeverSleep) {
			this.Started = false;
			this.effect.Started = false;
			if(this.ID != null) {
				this.effect.endEffect();
			}
		} else {
			this.Dispose();
		}
	}

	/// <summary>
	/// 再生中ならアニメを中止する。
	///
	/// (Stop)
	/// </summary>
	public void OnPlayPause() {
		if(this.isPlaying()) {
			this.Pause();
		}
	}
}
