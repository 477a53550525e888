/*
 * Turns a transform from defaultAngle toward defaultAngle + amount over the first half of the
 * effect time with easeTypeIn, then back over the second half with easeTypeOut; position is not
 * touched. At time.end, or when time is unset, the angle returns to defaultAngle and Started is
 * cleared. endEffect restores the same angle.
 */
using UnityEngine;

public class MotionSpin : Effect
{
	/// <summary>
	/// Peak rotation offset added to defaultAngle at the midpoint.
	/// </summary>
	Vector3 amount;
	Vector3 defaultAngle;
	mTransform.EASETYPE easeTypeIn;
	mTransform.EASETYPE easeTypeOut;

	/// <summary>
	/// Inited stays false, so setEffect will not start it until set(...) is called.
	/// </summary>
	public MotionSpin()
	{
		this.Inited = false;
	}

	public MotionSpin(Vector3 amount, Vector3 defaultAngle, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.amount = amount;
		this.defaultAngle = defaultAngle;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;
	}

	public MotionSpin set(Vector3 amount, Vector3 defaultAngle, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.amount = amount;
		this.defaultAngle = defaultAngle;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;

		return this;
	}

	public override void iniEffect (double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect(time, target, transform, duration, resource);
	}

	public override void setEffect (double time)
	{
		// Requires parameters and a target before Started is set.
		if(!this.Inited || this.target == null)return;
		this.Started = true;
	}

	public override void updateEffect(double time)
	{
		if(!this.Started)return;
		// With start 0 and end 1, time 0.25 is halfway through [0, 0.5], so the angle is
		// defaultAngle + amount times the eased value of that progress.
		if(this.time.isSet() && this.time.start + (float)(this.time.end - this.time.start) / 2f > time){
			//begin
			this.cachedTransform.localEulerAngles = this.defaultAngle + this.amount * mTransform.getProgress(time, 
			                                                                                                                      this.time.start, 
			                                                                                                                      this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                                                                                      this.easeTypeIn);
		}
		else if(this.time.isSet() && this.time.end > time){
			//middle
			this.cachedTransform.localEulerAngles = this.defaultAngle + this.amount * (1.0f - mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                                                     this.time.end, 
			                                                                                     this.easeTypeOut));
		}
		else{
			this.cachedTransform.localEulerAngles = this.defaultAngle;
			this.Started = false;
		}

	}

	public override void endEffect()
	{
		// Only restores the angle when a target exists.
		if(this.target != null){
			this.cachedTransform.localEulerAngles = this.defaultAngle;
		}
	}
}
