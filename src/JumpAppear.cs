/*
 * Bounces the transform given to iniEffect in bursts. Each jump spends the first half of move
 * going from source to source plus offset with easeTypeIn, and the second half coming back with
 * easeTypeOut. count jumps form a burst, and then it rests at source for wait before the next
 * burst. The overall window is checked on every update and snaps the position back to source when
 * it ends.
 */
using UnityEngine;

/// <summary>
/// ジャンピング表示エフェクト
///
/// <para><b>設定後は必ず呼び出すこと</b></para>
/// </summary>
public class JumpAppear : Effect {
	private Vector3 source;
	private Vector3 offset;
	private string abs;
	private int count;
	/// <summary>
	/// Number of jumps finished in the current burst, compared with count after each jump.
	/// </summary>
	private int i;
	private int wait;
	private mTransform.EASETYPE easeTypeIn;
	private mTransform.EASETYPE easeTypeOut;

	mTime OnOffTime;
	int move;
	bool isOn;

	public JumpAppear() {
		this.Inited = false;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public JumpAppear(Vector3 source, Vector3 offset, int count, int move, int wait, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut) {
		this.count = count;
		this.source = source;
		this.move = move;
		this.wait = wait;
		this.offset = offset;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;
	}

	public JumpAppear set(Vector3 source, Vector3 offset, int count, int move, int wait, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut) {
		this.count = count;
		this.source = source;
		this.move = move;
		this.wait = wait;
		this.offset = offset;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;
		return this;
	}

	public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		base.iniEffect(time, target, transform, duration, resource);
	}

	/// <summary>
	/// 遅延後アニメ開始.
	/// </summary>
	public override void setEffect(double time) {
		// target is the field set by iniEffect, so iniEffect must come first; cachedTransform from
		// the same call is what gets moved.
		if(!this.Inited || target == null) {
			return;
		}
		OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? move : mUtil.ms2s(move)));
		this.i = 0;
		this.isOn = true;
		this.Started = true;
	}

	/// <summary>
	/// アニメ更新.
	/// </summary>
	public override void updateEffect(double time) {
		if(!this.Started) {
			return;
		}

		if(this.isOn) {
			if(!mTaskManager.isAnimeEnable()) {
				return;
			}

			// With Tick, move 400 and a window starting at 100, the rise runs until 300 and the
			// fall until 500.
			if(OnOffTime.isSet() && (OnOffTime.start) + (float)(OnOffTime.end - OnOffTime.start) / 2 > time) {
				this.cachedTransform.localPosition = mTransform.moveDirection(this.source, this.source + this.offset, mTransform.getProgress(time, OnOffTime.start, (OnOffTime.start) + (float)(OnOffTime.end - OnOffTime.start) / 2, this.easeTypeIn));
			} else if(OnOffTime.isSet() && OnOffTime.end > time) {
				this.cachedTransform.localPosition = mTransform.moveDirection(this.source + this.offset, this.source, mTransform.getProgress(time, (OnOffTime.start) + (float)(OnOffTime.end - OnOffTime.start) / 2, OnOffTime.end, this.easeTypeOut));
			} else {
				// The pre-increment counts the jump just finished, so count 3 gives three jumps,
				// and a count of 0 or 1 gives one.
				if((++i) >= this.count) {
					this.isOn = false;
					this.cachedTransform.localPosition = this.source;
					OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? wait : mUtil.ms2s(wait)));
				} else {
					this.cachedTransform.localPosition = this.source;
					OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? move : mUtil.ms2s(move)));
				}
			}
		} else {
			if(!OnOffTime.isSet() || OnOffTime.end <= time) {
				this.i = 0;
				this.isOn = true;
				this.cachedTransform.localPosition = this.source;
				OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? move : mUtil.ms2s(move)));
			}
		}

		// A zero-length overall window never triggers this, so the bouncing continues until the
		// controller stops it.
		if(!this.time.isSet() || (this.time.start != this.time.end) && this.time.end <= time) {
			this.cachedTransform.localPosition = this.source;
			this.Started = false;
		}
	}
}
