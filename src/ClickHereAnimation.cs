/*
 * Moves the target's local position out from source to source+offset and back, count times. Each
 * cycle splits the time window in half: the first half eases outward with easeTypeIn and the
 * second eases back with easeTypeOut. setEffect resets the cycle counter and starts the effect.
 * updateEffect runs on each tick against this.time. When a window expires it either opens a new
 * window of the same duration or, after the last cycle, snaps to source and stops.
 */
using UnityEngine;

public class ClickHereAnimation : Effect
{
	private Vector3 source;
	private Vector3 offset;
	
	private int count;
	private int i;
	
	private mTransform.EASETYPE easeTypeIn;
	private mTransform.EASETYPE easeTypeOut;
	
	public ClickHereAnimation()
	{
		Inited = false;
	}
	public ClickHereAnimation(Vector3 source, Vector3 offset, int count, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.count = count;
		
		this.source = source;
		this.offset = offset;
		
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		
		Inited = true;
	}
	
	public ClickHereAnimation set(Vector3 source, Vector3 offset, int count, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
		this.count = count;
		
		this.source = source;
		this.offset = offset;
		
		this.easeTypeIn = easeTypeIn;
		this.easeTypeOut = easeTypeOut;
		
		Inited = true;
		return this;
	}
	
	public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect(time, target, transform, duration, resource);
	}
	
	public override void setEffect(double time)
	{
		if(!Inited || target == null)
			return;
		
		i = 0;
		
		Started = true;
	}
	
	public override void updateEffect(double time)
	{
		if(!Started)
			return;
		
		// With start 0 and end 1, ticks before 0.5 take this branch and ticks from 0.5 up to 1
		// take the next one.
		if(this.time.isSet() && this.time.start + (float)(this.time.end - this.time.start)/2f > time)
		{
			if(!mTaskManager.isAnimeEnable())
				return;
			
			cachedTransform.localPosition = mTransform.moveDirection(source, source+offset, mTransform.getProgress(time, this.time.start, this.time.start+(float)(this.time.end - this.time.start)/2f, easeTypeIn));
		}
		else if(this.time.isSet() && this.time.end > time)
		{
			if(!mTaskManager.isAnimeEnable())
				return;
			
			cachedTransform.localPosition = mTransform.moveDirection(source+offset, source, mTransform.getProgress(time, this.time.start+(float)(this.time.end - this.time.start)/2f, this.time.end, easeTypeOut));			
		}
		else
		{
			// Reached once per expired window and also while this.time is unset, and isAnimeEnable
			// does not gate it. Count 3 gives three out-and-back trips; count 0 or 1 gives one.
			if(++i >= count)
			{
				cachedTransform.localPosition = source;
				Started = false;
			}
			else
			{
				cachedTransform.localPosition = source;
				
				// Tick mode uses duration as it is; other modes pass it through mUtil.ms2s first.
				this.time.set(time, time + (resource == EffectController.TimeResource.Tick ? duration : mUtil.ms2s((float)duration)));
			}
		}
	}
}
