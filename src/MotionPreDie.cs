/*
 * Plays a hop from source to source + offset and back while tilting from defaultAngle to
 * targetAngle. The hop splits at the midpoint of the effect time, using easeTypeIn and then
 * easeTypeOut. The tilt instead uses one progress over the whole span with EASETYPE.NONE. The
 * rotation is left at targetAngle when the motion ends, both in the final branch and in endEffect.
 */
using UnityEngine;

public class MotionPreDie : Effect
{
	Vector3 source;
	Vector3 offset;
	/// <summary>
	/// Rotation held after the motion finishes.
	/// </summary>
	Vector3 targetAngle;
	/// <summary>
	/// Rotation at time.start; the tilt starts here and never returns to it.
	/// </summary>
	Vector3 defaultAngle;
	mTransform.EASETYPE easeTypeIn;
	mTransform.EASETYPE easeTypeOut;

	/// <summary>
	/// Inited stays false until set(...) is called, so setEffect will not start it.
	/// </summary>
	public MotionPreDie()
	{
		this.Inited = false;
	}

	public MotionPreDie(Vector3 source, Vector3 offset, Vector3 targetAngle, Vector3 defaultAngle, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.targetAngle = targetAngle;
		this.defaultAngle = defaultAngle;
		this.source = source;
		this.offset = offset;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;
	}

	public MotionPreDie set(Vector3 source, Vector3 offset, Vector3 targetAngle, Vector3 defaultAngle, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.targetAngle = targetAngle;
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
		// Starts only with parameters given and a target present.
		if(!this.Inited || this.target == null)return;
		this.Started = true;
	}
	
	public override void updateEffect(double time)
	{
		if(!this.Started)return;
		// The half split applies to position only; the angle formula is the same in both halves.
		if(this.time.isSet() && this.time.start + (float)(this.time.end - this.time.start) / 2f > time){
			//begin
			this.cachedTransform.localPosition = mTransform.moveDirection(this.source, 				//出発地
			                                                            this.source + this.offset, //行き先
			                                                              mTransform.getProgress(time, 
			                                                            					  this.time.start, 
			                                                            					  this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                            					  this.easeTypeIn));
			// The tilt runs from defaultAngle toward targetAngle over the whole span, in both halves.
			this.cachedTransform.localEulerAngles = mTransform.moveAngle(this.defaultAngle, this.targetAngle, mTransform.getProgress(time, 
			                                                                                                                       this.time.start, 
			                                                                                                                       this.time.end, 
			                                                                                                                       mTransform.EASETYPE.NONE));
		}
		else if(this.time.isSet() && this.time.end > time){
			//middle
			this.cachedTransform.localPosition = mTransform.moveDirection(this.source + this.offset,
			                                                            this.source, 
			                                                             mTransform.getProgress(time, this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                            					  this.time.end, 
			                                                            					  this.easeTypeOut));
			// With start 0 and end 2, time 1.5 sits at 0.75 of [start, end] for the angle, while
			// the hop is at 0.5 of its return half [1, 2].
			this.cachedTransform.localEulerAngles = mTransform.moveAngle(this.defaultAngle, this.targetAngle, mTransform.getProgress(time, 
			                                                                                                                       this.time.start, 
			                                                                                                                       this.time.end, 
			                                                                                                                       mTransform.EASETYPE.NONE));
		}
		else{
			// Reached at time.end or when time is unset; leaves the transform tilted at
			// targetAngle with position back on source.
			this.cachedTransform.localEulerAngles = this.targetAngle;
			this.cachedTransform.localPosition = this.source;
			this.Started = false;
		}

	}
	
	public override void endEffect()
	{
		// Without a target nothing is changed; otherwise the end pose matches the final branch.
		if(this.target != null){
			this.cachedTransform.localPosition = this.source;
			this.cachedTransform.localEulerAngles = this.targetAngle;
		}
	}
}
