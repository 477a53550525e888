/*
 * Base class for effects that a controller drives in a fixed order: iniEffect stores the target,
 * transform, time source and duration and sets the time window, setEffect decides whether to
 * start, updateEffect runs each frame until a subclass clears Started, and endEffect handles early
 * stops. isDestroy reports the cleared Started flag.
 */
using UnityEngine;
using System.Runtime;

/// <summary>
/// タスク内で独立して実行できる演出を描画するクラスです。
/// </summary>
public class Effect {
	protected mTime time = new mTime();
	public GameObject target;
	protected long duration;
	public bool Inited;
	public bool Started;
	public Transform cachedTransform;
	private int skipCount;
	protected EffectController.TimeResource resource;

	public Effect() {
		this.Inited = false;
	}

	protected mTime adjust(mTime obj, double time) {
		obj.start += time;
		obj.end += time;
		return obj;
	}

	public bool isDestroy() {
		return !Started;
	}

	public bool isTarget() {
		return this.target != null;
	}

	public virtual void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		this.target = target;
		this.skipCount = 0;
		this.resource = resource;
		this.duration = duration;
		this.cachedTransform = transform;
		this.time.set(time, time + (resource == EffectController.TimeResource.Tick ? duration : mUtil.ms2s(duration)));
	}

	/// <summary>
	/// 遅延後アニメ開始.
	/// </summary>
	public virtual void setEffect(double time) {
	}

	/// <summary>
	/// アニメ更新.
	/// </summary>
	public virtual void updateEffect(double time) {
	}

	/// <summary>
	/// 遅延前アニメ更新.
	/// </summary>
	public virtual void setSwitch(double time) {
	}

	public virtual void endEffect() {
	}

	/// <summary>
	/// Returns true on all but every CountSkip-th call: with CountSkip 3 the calls give true, true,
	/// false, and then the count restarts.
	/// </summary>
	public bool Skip() {
		this.skipCount++;
		if(this.skipCount < mTaskManager.CountSkip) {
			return true;
		}
		this.skipCount = 0;
		return false;
	}
}
