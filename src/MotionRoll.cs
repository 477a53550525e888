/*
 * Moves a transform from startPosition to endPosition along an arc while turning from startAngle
 * to endAngle. Position is split at the midpoint of the effect time. The first half eases with
 * easeTypeIn toward the halfway point raised by offset, and the second eases with easeTypeOut down
 * to endPosition. Rotation uses one progress over the whole span with easeType. After time.end, or
 * when time is unset, the transform is left exactly at endPosition and endAngle, which endEffect
 * also applies.
 */
using UnityEngine;

public class MotionRoll : Effect
{
	Vector3 startAngle;
	Vector3 endAngle;

	Vector3 startPosition;
	Vector3 endPosition;

	/// <summary>
	/// Added to the halfway point only, so it sets the height of the arc's peak.
	/// </summary>
	Vector3 offset;

	/// <summary>
	/// Easing for rotation over the full span; easeTypeIn and easeTypeOut drive the two position
	/// halves.
	/// </summary>
	mTransform.EASETYPE easeType;
	mTransform.EASETYPE easeTypeIn;
	mTransform.EASETYPE easeTypeOut;

	/// <summary>
	/// Inited stays false until set(...) is called; setEffect will not start it before that.
	/// </summary>
	public MotionRoll()
	{
		this.Inited = false;
	}
	
	public MotionRoll(Vector3 startAngle, Vector3 endAngle, Vector3 startPosition, Vector3 endPosition, Vector3 offset, mTransform.EASETYPE easeType, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.startAngle = startAngle;
		this.endAngle = endAngle;
		this.startPosition = startPosition;
		this.endPosition = endPosition;
		this.offset = offset;
		this.easeType = easeType;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;
	}
	
	/// <summary>
	/// Reassigns every parameter and returns this so the call can be chained.
	/// </summary>
	public MotionRoll set(Vector3 startAngle, Vector3 endAngle, Vector3 startPosition, Vector3 endPosition, Vector3 offset, mTransform.EASETYPE easeType, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.startAngle = startAngle;
		this.endAngle = endAngle;
		this.startPosition = startPosition;
		this.endPosition = endPosition;
		this.offset = offset;
		this.easeType = easeType;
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
		if(!this.Inited || this.target == null)return;
		this.Started = true;
	}

	public override void updateEffect(double time)
	{
		if(!this.Started)return;
		// The peak is startPosition + (endPosition - startPosition) / 2 + offset; start (0, 0, 0),
		// end (100, 0, 0) and offset (0, 40, 0) give a peak of (50, 40, 0) at the midpoint time.
		if(this.time.isSet() && this.time.start + (float)(this.time.end - this.time.start) / 2f > time){
			//begin
			this.cachedTransform.localPosition = mTransform.moveDirection(this.startPosition, 				//出発地
			                                                              this.startPosition + (this.endPosition - this.startPosition) / 2f + this.offset, //行き先
			                                                              mTransform.getProgress(time, 
			                                                                                     this.time.start, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                                                     this.easeTypeIn));
			// Rotation interpolates by eased progress over [start, end], so it runs across both
			// halves without restarting at the midpoint.
			this.cachedTransform.localEulerAngles = this.startAngle + (this.endAngle - this.startAngle) * mTransform.getProgress(time, 
			                                                                                                                      this.time.start, 
			                                                                                                                      this.time.end, 
			                                                                                                                      this.easeType);
		}
		else if(this.time.isSet() && this.time.end > time){
			//middle
			this.cachedTransform.localPosition = mTransform.moveDirection(this.startPosition + (this.endPosition - this.startPosition) / 2f + this.offset, //出発地
			                                                                this.endPosition, 											//行き先
			                                                              mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                                                     this.time.end, 
			                                                    					  this.easeTypeOut));
			this.cachedTransform.localEulerAngles = this.startAngle + (this.endAngle - this.startAngle) * mTransform.getProgress(time, 
			                                                                                                                       this.time.start, 
			                                                                                                                       this.time.end, 
			                                                                                                                       this.easeType);
		}
		else{
			// Matches the pose endEffect sets, so finishing here and calling endEffect leave the
			// transform at the same end values.
			this.cachedTransform.localPosition = this.endPosition;
			this.cachedTransform.localEulerAngles = this.endAngle;
			this.Started = false;
		}
	}

	public override void endEffect()
	{

		// Skipped without a target; otherwise jumps to the end values regardless of progress.
		if(this.target != null){
			this.cachedTransform.localPosition = this.endPosition;
			this.cachedTransform.localEulerAngles = this.endAngle;
		}
	}

}
