/*
 * Moves the target in three timed phases: from source to wait over t01 eased with QUART_OUT, then
 * a hold at wait for t02, then from wait to dist over t03 eased with QUART_IN. seq tracks the
 * current phase and seqTime holds that phase's window. The overall this.time window caps the whole
 * run and snaps the target to dist once it passes.
 */
using UnityEngine;

public class CriticalMove : Effect
{
	private int t01;
	private int t02;
	private int t03;
	private mTime seqTime;
	private int seq;
	
	private Vector3 source;
	private Vector3 wait;
	private Vector3 dist;
	
	public CriticalMove()
	{
		Inited = false;
	}
	public CriticalMove(Vector3 source, Vector3 wait, Vector3 dist, int t01, int t02, int t03)
	{
		this.t01 = t01;
		this.t02 = t02;
		this.t03 = t03;
		this.source = source;
		this.dist = dist;
		this.wait = wait;
		
		Inited = true;
		
		seqTime = new mTime();
	}
	public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect(time, target, transform, duration, resource);
	}
	
	public override void setEffect(double time)
	{
		if(!Inited)
			return;
		
		// seqTime is armed for phase 0 even when target is null, but the effect only starts when
		// there is a target.
		seq = 0;
		
		seqTime.set(time, time + (resource == EffectController.TimeResource.Tick ?  t01 : mUtil.ms2s((float)t01)));
		
		if(target == null)
			return;
		
		Started = true;
		
	}
	
	public override void updateEffect(double time)
	{
		if(!Started)
			return;
		
		if(this.time.isSet() && this.time.end > time)
		{
			if(seqTime.isSet() && seqTime.end > time)
			{
				if(!mTaskManager.isAnimeEnable())
					return;
				
				if(seq == 0)
				{
					cachedTransform.localPosition = mTransform.moveDirection(source, wait, mTransform.getProgress(time, seqTime.start, seqTime.end, mTransform.EASETYPE.QUART_OUT));
				}
				else if(seq == 1)
				{
					cachedTransform.localPosition = wait;
				}
				else
				{
					cachedTransform.localPosition = mTransform.moveDirection(wait, dist, mTransform.getProgress(time, seqTime.start, seqTime.end, mTransform.EASETYPE.QUART_IN));
				}
				
			}
			else
			{
				// A phase change only re-arms seqTime, and the position catches up on the next
				// tick. For example, in Tick mode with t01=10, t02=5 and t03=20, the first move
				// ends at start+10, the hold lasts until about +15 and the target lands near +35,
				// unless this.time ends first.
				seq++;
				
				if(seq == 1)
					seqTime.set(time, time + (resource == EffectController.TimeResource.Tick ?  t02 : mUtil.ms2s((float)t02)));
				else if(seq == 2)
					seqTime.set(time, time + (resource == EffectController.TimeResource.Tick ?  t03 : mUtil.ms2s((float)t03)));
				else
				{
					cachedTransform.localPosition = dist;
					Started = false;
				}
				
			}
		}
		else
		{
			cachedTransform.localPosition = dist;
			Started = false;
		}
	}
}
