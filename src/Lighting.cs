/*
 * Sweeps a light band across a widget by animating its drawRegion. An on phase of OnDuration
 * interpolates from startScale to endScale, and an off phase of OffDuration holds waitScale. The
 * two phases alternate until, at a phase boundary, the overall window from iniEffect has passed.
 * Stopping and endEffect both set waitScale.
 */
using UnityEngine;

/// <summary>
/// 点滅表示エフェクト
///
/// <para><b>設定後は必ず呼び出すこと</b></para>
/// </summary>
public class Lighting : Effect {
	UIWidget widget;

	private float width;
	private mTransform.EASETYPE easeType;
	/// <summary>
	/// Static and never written, so every instance shares the same region for the off phase and the
	/// final state.
	/// </summary>
	private static Vector4 waitScale = new Vector4(0, 0, 0, 0);
	private Vector4 startScale;
	private Vector4 endScale;

	/// <summary>
	/// True during an on phase; only then does an update write drawRegion.
	/// </summary>
	private bool onOff;

	private mTime OnOffTime;
	private int OnDuration;
	private int OffDuration;

	public Lighting() {
		this.Inited = false;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='width'>
	/// 光の幅
	/// </param>
	/// <param name='onduration'>
	/// 点灯時間(ms)
	/// </param>
	/// <param name='offduration'>
	/// 消灯時間(ms)
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Lighting(float width, int onduration, int offduration, mTransform.EASETYPE easeType) {
		this.OnDuration = onduration;
		this.width = width;
		this.OffDuration = offduration;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='target'>
	/// 演出対象のUIWidget。
	/// </param>
	/// <param name='width'>
	/// 光の幅
	/// </param>
	/// <param name='onduration'>
	/// 点灯時間(ms)
	/// </param>
	/// <param name='offduration'>
	/// 消灯時間(ms)
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Lighting(UIWidget target, float width, int onduration, int offduration, mTransform.EASETYPE easeType) {
		this.OnDuration = onduration;
		this.width = width;
		this.OffDuration = offduration;
		reset();
		this.widget = target;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <param name='target'>
	/// 演出対象のUIWidget。
	/// </param>
	public Lighting set(UIWidget target) {
		reset();
		this.widget = target;
		this.Inited = true;
		return this;
	}

	/// <param name='target'>
	/// 演出対象のUIWidget。
	/// </param>
	/// <param name='width'>
	/// 光の幅
	/// </param>
	/// <param name='onduration'>
	/// 点灯時間(ms)
	/// </param>
	/// <param name='offduration'>
	/// 消灯時間(ms)
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Lighting set(UIWidget target, float width, int onduration, int offduration, mTransform.EASETYPE easeType) {
		this.OnDuration = onduration;
		this.width = width;
		this.OffDuration = offduration;
		reset();
		this.widget = target;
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

		OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? OnDuration : mUtil.ms2s(OnDuration)));
		this.onOff = true;
		// The band's start and end depend on width: width 0.2 gives a start of (-0.3, 0, 0, 1) and
		// an end of (1, 0, 1.3, 1), which mTransform.scale interpolates with eased progress.
		this.startScale = new Vector4(-width - 0.1f, 0f, 0f, 1f);
		this.endScale = new Vector4(1f, 0f, 1.1f + width, 1f);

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

		// In the off phase this branch writes nothing, so the region set at the switch stays until
		// the next on phase.
		if(OnOffTime.isSet() && OnOffTime.end > time) {
			if(!mTaskManager.isAnimeEnable()) {
				return;
			}
			if(this.onOff) {
				this.widget.drawRegion = mTransform.scale(this.startScale, this.endScale, mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, this.easeType));
			}
		} else {
			// This is checked only at a phase boundary; a zero-length overall window never
			// matches, so the sweep repeats until the controller stops it.
			if(!this.time.isSet() || (this.time.start != this.time.end) && this.time.end <= time) {
				this.widget.drawRegion = waitScale;
				this.Started = false;
			}

			// The toggle still runs after Started is cleared, but no later update gets past the
			// Started check.
			if(this.onOff) {
				this.onOff = false;
				this.widget.drawRegion = waitScale;
				// The off phase sets waitScale at once rather than leaving the last interpolated
				// region in place.
				OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? OffDuration : mUtil.ms2s(OffDuration)));
			} else {
				this.onOff = true;
				OnOffTime.set(time, time + (resource == EffectController.TimeResource.Tick ? OnDuration : mUtil.ms2s(OnDuration)));
			}
		}
	}

	public override void endEffect() {
		if(this.widget == null) {
			return;
		}
		this.widget.drawRegion = waitScale;
	}
}
