/*
 * Combines a hop with a spin, both split at the midpoint of the effect time. Position goes from
 * source to source + offset and back, while localEulerAngles go from defaultAngle toward
 * defaultAngle + amount and back. The first half uses easeTypeIn for both and the second uses
 * easeTypeOut. When time.end is reached, or time is unset, position and angles return to source
 * and defaultAngle and Started is cleared; endEffect applies the same rest pose.
 */
using UnityEngine;

public class MotionJumpSpin : Effect
{
	Vector3 source;
	Vector3 offset;
	/// <summary>
	/// Rotation added at the top of the hop; with amount (0, 0, 90), the angle reaches defaultAngle
	/// + (0, 0, 90) as the first-half progress reaches 1, then falls back over the second half.
	/// </summary>
	Vector3 amount;
	/// <summary>
	/// Rest rotation, restored at the end and by endEffect.
	/// </summary>
	Vector3 defaultAngle;
	mTransform.EASETYPE easeTypeIn;
	mTransform.EASETYPE easeTypeOut;

	/// <summary>
	/// Inited stays false, so nothing starts until set(...) supplies the parameters.
	/// </summary>
	public MotionJumpSpin()
	{
		this.Inited = false;
	}

	public MotionJumpSpin(Vector3 source, Vector3 offset, Vector3 amount, Vector3 defaultAngle, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.amount = amount;
		this.defaultAngle = defaultAngle;
		this.source = source;
		this.offset = offset;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;
	}

	public MotionJumpSpin set(Vector3 source, Vector3 offset, Vector3 amount, Vector3 defaultAngle, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.amount = amount;
		this.defaultAngle = defaultAngle;
		this.source = source;
		this.offset = offset;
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
		// Needs both Inited and a target; otherwise Started stays false and updateEffect returns
		// at once.
		if(!this.Inited || this.target == null)return;
		this.Started = true;
	}
	
	public override void updateEffect(double time)
	{
		if(!this.Started)return;
		// Position and angle in this half use the same progress over [start, midpoint], so the hop
		// height and the turn stay in step.
		if(this.time.isSet() && this.time.start + (float)(this.time.end - this.time.start) / 2f > time){
			//begin
			this.cachedTransform.localPosition = mTransform.moveDirection(this.source, 				//出発地
			                                                            this.source + this.offset, //行き先
			                                                              mTransform.getProgress(time, 
			                                                            					  this.time.start, 
			                                                            					  this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                            					  this.easeTypeIn));
			// The eased amount is added to defaultAngle, so the turn follows the progress.
			this.cachedTransform.localEulerAngles = this.defaultAngle + this.amount * mTransform.getProgress(time, 
			                                                                              this.time.start, 
			                                                                              this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                                              this.easeTypeIn);
		}
		else if(this.time.isSet() && this.time.end > time){
			//middle
			this.cachedTransform.localPosition = mTransform.moveDirection(this.source + this.offset,
			                                                            this.source, 
			                                                            mTransform.getProgress(time, this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                            					  this.time.end, 
			                                                            					  this.easeTypeOut));
			// The second half adds a shrinking share, 1 minus the progress, to defaultAngle.
			this.cachedTransform.localEulerAngles = this.defaultAngle + this.amount * (1.0f - mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                                                     this.time.end, 
			                                                                                     this.easeTypeOut));
		}
		else{
			// Ending snaps the angles back to defaultAngle.
			this.cachedTransform.localEulerAngles = this.defaultAngle;
			this.cachedTransform.localPosition = this.source;
			this.Started = false;
		}

	}
	
	/// <summary>
	/// Restores the rest pose only when a target exists, whatever phase the motion stopped in.
	/// </summary>
	public override void endEffect()
	{
		if(this.target != null){
			this.cachedTransform.localPosition = this.source;
			this.cachedTransform.localEulerAngles = this.defaultAngle;
		}
	}
}
