/*
 * Bounces a transform from source out to source + offset and back once over the effect time. The
 * first half moves out with easeTypeIn and the second returns with easeTypeOut. At or after
 * time.end, the transform is put back on source and Started is cleared.
 */
using UnityEngine;

public class MotionJump : Effect
{
	Vector3 source;
	Vector3 offset;
	mTransform.EASETYPE easeTypeIn;
	mTransform.EASETYPE easeTypeOut;

	/// <summary>
	/// Leaves Inited false; set(...) must be called before setEffect will start it.
	/// </summary>
	public MotionJump()
	{
		this.Inited = false;
	}
	
	public MotionJump(Vector3 source, Vector3 offset, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.source = source;
		this.offset = offset;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;
	}

	/// <summary>
	/// Reconfigures an existing instance and returns it for chaining.
	/// </summary>
	public MotionJump set(Vector3 source, Vector3 offset, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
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
		if(!this.Inited || this.target == null)return;
		this.Started = true;
	}

	public override void updateEffect(double time)
	{
		if(!this.Started)return;
		// The midpoint is start + (end - start) / 2; with start 2.0 and end 2.6, time 2.45 falls
		// in the return half at 0.5 of [2.3, 2.6] before easing.
		if(this.time.isSet() && this.time.start + (float)(this.time.end - this.time.start) / 2f > time){
			//begin
			this.cachedTransform.localPosition = mTransform.moveDirection(this.source, 				//出発地
			                                                            this.source + this.offset, //行き先
			                                                            mTransform.getProgress(time, 
			                                                            					  this.time.start, 
			                                                            					  this.time.start + (float)(this.time.end - this.time.start) / 2f, 
			                                                            					  this.easeTypeIn));
		}
		else if(this.time.isSet() && this.time.end > time){
			//middle
			this.cachedTransform.localPosition = mTransform.moveDirection(this.source + this.offset,
			                                                            this.source, 
			                                                            mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) / 2f,
			                                                                                     this.time.end, 
			                                                                                     this.easeTypeOut));
		}
		else{
			// Also reached when time is unset, so an unset span snaps straight to source and
			// stops.
			this.cachedTransform.localPosition = this.source;
			this.Started = false;
		}

	}
}
