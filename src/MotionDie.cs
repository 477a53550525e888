/*
 * Plays a defeat motion as three hops, each one effect duration long, so the motion runs to three
 * times the span between time.start and time.end. Each hop's first half moves, with easeTypeIn, to
 * a point half an endPosition further on plus offset. The second half then lands a full
 * endPosition further on, with easeTypeOut, and the last landing also adds finishPosition.
 * Rotation subtracts endAngle once per hop, and finishAngle is subtracted from the third hop on.
 * After the last hop, or when time is unset, the final pose is applied and Started is cleared.
 */
using UnityEngine;

public class MotionDie : Effect
{
	Vector3 startAngle;
	Vector3 endAngle;
	Vector3 startPosition;
	/// <summary>
	/// Per-hop step: each hop lands one endPosition further from startPosition.
	/// </summary>
	Vector3 endPosition;
	/// <summary>
	/// Added only at the mid-hop points, lifting each hop above its straight path.
	/// </summary>
	Vector3 offset;

	/// <summary>
	/// Extra displacement added only at the third landing and in the final pose.
	/// </summary>
	Vector3 finishPosition;
	/// <summary>
	/// Extra rotation subtracted at once from the third hop onward and kept in the final pose.
	/// </summary>
	Vector3 finishAngle;

	/// <summary>
	/// Easing for rotation, which runs over a full hop rather than a half.
	/// </summary>
	mTransform.EASETYPE easeType;
	mTransform.EASETYPE easeTypeIn;
	mTransform.EASETYPE easeTypeOut;

	/// <summary>
	/// Leaves Inited false, so setEffect will not start the motion until set(...) fills the
	/// parameters.
	/// </summary>
	public MotionDie()
	{
		this.Inited = false;
	}

	public MotionDie(Vector3 startAngle, Vector3 endAngle, Vector3 finishAngle, Vector3 startPosition, Vector3 endPosition, Vector3 finishPosition, Vector3 offset, mTransform.EASETYPE easeType, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.startAngle = startAngle;
		this.endAngle = endAngle;
		this.finishAngle = finishAngle;
		this.finishPosition = finishPosition;
		this.startPosition = startPosition;
		this.endPosition = endPosition;
		this.offset = offset;
		this.easeType = easeType;
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		this.Inited = true;
	}

	/// <summary>
	/// Makes the same assignments as the full constructor and returns this, so a reused instance
	/// can be configured in a chain.
	/// </summary>
	public MotionDie set(Vector3 startAngle, Vector3 endAngle, Vector3 finishAngle, Vector3 startPosition, Vector3 endPosition, Vector3 finishPosition, Vector3 offset, mTransform.EASETYPE easeType, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.startAngle = startAngle;
		this.endAngle = endAngle;
		this.finishAngle = finishAngle;
		this.finishPosition = finishPosition;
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
		// Starts only when parameters were given and a target exists; updateEffect does nothing
		// until Started is true.
		if(!this.Inited || this.target == null)return;
		this.Started = true;
	}

	public override void updateEffect(double time)
	{
		if(!this.Started)return;
		
		// Branches test time against start plus multiples of D = end - start, in half steps (0.5D,
		// 1D, 1.5D, 2D, 2.5D, 3D), and the first branch whose bound is still ahead wins. With
		// start 0 and end 1, time 1.2 fails the 0.5 and 1.0 tests and lands in the 1.5 branch.
		if(this.time.isSet() && this.time.start + (this.time.end - this.time.start) * 0.5 > time){
			//begin
			this.cachedTransform.localPosition = mTransform.moveDirection(this.startPosition, 				//出発地
			                                                            this.startPosition + this.endPosition / 2.0f + this.offset, //行き先(ブルンッ
			                                                            mTransform.getProgress(time, 
			                                                            					  this.time.start, 
			                                                            					  this.time.start + (float)(this.time.end - this.time.start) * 0.5f, //Durationの半分
			                                                            					  this.easeTypeIn));
			// Rotation for the first hop eases over [start, start + D], so at time start + D the
			// angle is startAngle - endAngle.
			this.cachedTransform.localEulerAngles = this.startAngle - (this.endAngle) * (mTransform.getProgress(time, this.time.start, this.time.start + (this.time.end - this.time.start) * 1.0, this.easeType));
		}
		else if(this.time.isSet() && this.time.start + (this.time.end - this.time.start) * (1.0) > time){
			//middle
			this.cachedTransform.localPosition = mTransform.moveDirection(this.startPosition + this.endPosition / 2.0f + this.offset, 				//出発地
			                                                              this.startPosition + this.endPosition, 									//行き先(ブルンッ
			                                                              mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * (0.5f),
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 1.0f, 
			                                                                                     this.easeTypeOut));
			// Shares the first hop's rotation curve; only the position switches to the descent
			// with easeTypeOut.
			this.cachedTransform.localEulerAngles = this.startAngle - (this.endAngle) * (mTransform.getProgress(time, this.time.start, this.time.start + (this.time.end - this.time.start) * (1.0), this.easeType));
		}
		else if(this.time.isSet() && this.time.start + (this.time.end - this.time.start) * (1.5) > time){
			//begin
			this.cachedTransform.localPosition = mTransform.moveDirection(this.startPosition + this.endPosition,											 				//出発地
			                                                              this.startPosition + this.endPosition * 1.5f + this.offset, 									//行き先(ブルンッ
			                                                              mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 1.0f,
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 1.5f,
			                                                                                     this.easeTypeIn));
			// The second hop's rotation starts from startAngle - endAngle and eases over [start +
			// D, start + 2D]. At time 1.2 with D 1, time is 0.2 of the way through that span,
			// while the position is 0.4 of the way through [1.0, 1.5].
			this.cachedTransform.localEulerAngles = this.startAngle - (this.endAngle) - (this.endAngle) * (mTransform.getProgress(time, this.time.start + (this.time.end - this.time.start) * 1.0, this.time.start + (this.time.end - this.time.start) * 2.0, this.easeType));
		}
		else if(this.time.isSet() && this.time.start + (this.time.end - this.time.start) * (2.0) > time){
			//middle
			this.cachedTransform.localPosition = mTransform.moveDirection(this.startPosition + this.endPosition * 1.5f + this.offset,									 				//出発地
			                                                              this.startPosition + this.endPosition * 2.0f,									 							//行き先(ブルンッ
			                                                              mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 1.5f,
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 2.0f, 
			                                                                                     this.easeTypeOut));
			this.cachedTransform.localEulerAngles = this.startAngle - (this.endAngle) - (this.endAngle) * (mTransform.getProgress(time, this.time.start + (this.time.end - this.time.start) * 1.0, this.time.start + (this.time.end - this.time.start) * 2.0, this.easeType));
		}
		else if(this.time.isSet() && this.time.start + (this.time.end - this.time.start) * (2.5) > time){
			//begin
			this.cachedTransform.localPosition = mTransform.moveDirection(this.startPosition + this.endPosition * 2.0f, 									//出発地
			                                                              this.startPosition + this.endPosition * 2.5f + this.offset, 									//行き先(ブルンッ
			                                                              mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 2.0f,
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 2.5f,
			                                                                                     this.easeTypeIn));
			// The third hop's rotation base subtracts 2 × endAngle and finishAngle in full, so
			// finishAngle takes effect in one step at 2D rather than easing in.
			this.cachedTransform.localEulerAngles = this.startAngle - (this.endAngle) * 2f - this.finishAngle - (this.endAngle) * (mTransform.getProgress(time, this.time.start + (this.time.end - this.time.start) * 2.0, this.time.start + (this.time.end - this.time.start) * 3.0, this.easeType));
		}
		else if(this.time.isSet() && this.time.start + (this.time.end - this.time.start) * (3.0) > time){
			//middle
			this.cachedTransform.localPosition = mTransform.moveDirection(this.startPosition + this.endPosition * 2.5f + this.offset, 									//出発地
			                                                              this.startPosition + this.finishPosition + this.endPosition * 3.0f, 								//行き先(ブルンッ
			                                                              mTransform.getProgress(time, 
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 2.5f,
			                                                                                     this.time.start + (float)(this.time.end - this.time.start) * 3.0f,
			                                                                                     this.easeTypeOut));
			this.cachedTransform.localEulerAngles = this.startAngle - (this.endAngle) * 2f - this.finishAngle - (this.endAngle) * (mTransform.getProgress(time, this.time.start + (this.time.end - this.time.start) * 2.0, this.time.start + (this.time.end - this.time.start) * 3.0, this.easeType));
		}
		else{
			// Reached once time passes start + 3D, or straight away if time is unset; sets the
			// same final pose as endEffect.
			this.cachedTransform.localEulerAngles = this.startAngle - (this.endAngle) * 3f - this.finishAngle;
			// Final position is startPosition + finishPosition + 3 × endPosition; with endPosition
			// (10, 0, 0) and finishPosition (0, -5, 0) that is startPosition + (30, -5, 0).
			this.cachedTransform.localPosition = this.startPosition + this.finishPosition + this.endPosition * 3.0f;
			this.Started = false;
		}
	}

	public override void endEffect()
	{
		// Applies the final pose only when a target exists, whatever phase the motion was in.
		if(this.target != null){
			this.cachedTransform.localEulerAngles = this.startAngle - (this.endAngle) * 3f - this.finishAngle;
			this.cachedTransform.localPosition = this.startPosition + this.finishPosition + this.endPosition * 3.0f;
		}
	}
}
