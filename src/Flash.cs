/*
 * Pulses a widget's alpha and scale again and again. Each cycle of OnOffDuration interpolates
 * alpha from min to max and scale from minScale to maxScale, then restarts, while the base window
 * set by iniEffect decides when the flashing stops. The stop check runs only at a cycle boundary,
 * so a flash ends on the first boundary at or after the overall end.
 */
using UnityEngine;

/// <summary>
/// フラッシュエフェクト
///
/// <para><b>設定後は必ず呼び出すこと</b></para>
/// </summary>
public class Flash : Effect {
	UIWidget widget;

	private int min;
	private int max;
	private Vector3 minScale;
	private Vector3 maxScale;
	private mTransform.EASETYPE easeType;

	/// <summary>
	/// Window of the current cycle, kept separate from the inherited overall window in time.
	/// </summary>
	private mTime OnOffTime;
	private int OnOffDuration;

	public Flash() {
		this.Inited = false;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='min'>
	/// 最小値
	/// </param>
	/// <param name='max'>
	/// 最大値
	/// </param>
	/// <param name='duration'>
	/// 演出時間(ms)
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Flash(int min, int max, Vector3 minScale, Vector3 maxScale, int duration, mTransform.EASETYPE easeType) {
		this.OnOffDuration = duration;
		this.minScale = minScale;
		this.maxScale = maxScale;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='target'>
	/// 演出対象のUIWidget。
	/// </param>
	/// <param name='min'>
	/// 最小値
	/// </param>
	/// <param name='max'>
	/// 最大値
	/// </param>
	/// <param name='duration'>
	/// 演出時間(ms)
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Flash(UIWidget target, int min, int max, Vector3 minScale, Vector3 maxScale, int duration, mTransform.EASETYPE easeType) {
		this.OnOffDuration = duration;
		this.minScale = minScale;
		this.maxScale = maxScale;
		reset();
		this.widget = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
	}

	public Flash set(UIWidget target) {
		reset();
		this.widget = target;
		this.Inited = true;
		return this;
	}

	/// <summary>
	/// Unlike set(target), this also replaces the cycle length, the ranges and the easing.
	/// </summary>
	public Flash set(UIWidget target, int min, int max, Vector3 minScale, Vector3 maxScale, int duration, mTransform.EASETYPE easeType) {
		this.OnOffDuration = duration;
		reset();
		this.widget = target;
		this.min = min;
		this.minScale = minScale;
		this.maxScale = maxScale;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
		return this;
	}

	private void reset() {
		this.widget = null;
	}

	public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		base.iniEffect(time, target, transform, duration, resource);
	}

	/// <summary>
	/// 遅延後アニメ開始.
	/// </summary>
	public override void setEffect(double time) {
		if(!this.Inited || this.widget == null) {
			return;
		}
		// The cycle length uses the resource stored by iniEffect, so iniEffect has to run before
		// this call.
		OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? OnOffDuration : mUtil.ms2s(OnOffDuration)));
		this.Started = true;
	}

	/// <summary>
	/// アニメ更新.
	/// </summary>
	public override void updateEffect(double time) {
		if(!this.Started) {
			return;
		}

		if(this.widget != null && !this.widget.cachedGameObject.activeSelf) {
			return;
		}

		if(OnOffTime.isSet() && OnOffTime.end > time) {
			if(!mTaskManager.isAnimeEnable()) {
				return;
			}
			this.widget.alpha = mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, this.easeType));
			this.widget.cachedTransform.localScale = mTransform.scale(this.minScale, this.maxScale, mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, this.easeType));
		} else {
			// A zero overall duration makes start equal end, so this never fires and the flash
			// repeats until the controller stops it.
			if(!this.time.isSet() || (this.time.start != this.time.end) && this.time.end <= time) {
				this.widget.alpha = mLayout.alphaTrans(this.max);
				this.widget.cachedTransform.localScale = this.maxScale;
				this.Started = false;
			}
			// Restarting from the current time rather than from the old end lets late frames shift
			// later cycles: with OnOffDuration 300 in Tick and a boundary reached at 305, the next
			// cycle runs from 305 to 605.
			OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? OnOffDuration : mUtil.ms2s(OnOffDuration)));
		}
	}

	public override void endEffect() {
		if(this.widget == null) {
			return;
		}
		this.widget.alpha = mLayout.alphaTrans(this.max);
		// Stopping early leaves the scale at minScale, while normal completion leaves maxScale.
		this.widget.cachedTransform.localScale = this.minScale;
	}
}
