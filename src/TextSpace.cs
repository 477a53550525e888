/*
 * Animates a UILabel's horizontal character spacing from source to distination with easing over
 * the effect window. It pins the spacing at distination when the window ends or the effect is
 * ended early.
 */
using UnityEngine;

public class TextSpace : Effect
{
	UILabel label;
	int source;
	int distination;
	mTransform.EASETYPE easeType;
	
	
	public TextSpace()
	{
		Inited = false;
	}
	
	public TextSpace(UILabel label, int source, int distination, mTransform.EASETYPE easeType)
	{
		this.label = label;
		
		this.source = source;
		this.distination = distination;
		this.easeType = easeType;
		
		Inited = true;
	}
	
	public TextSpace set(UILabel label, int source, int distination, mTransform.EASETYPE easeType)
	{
		this.label = label;
		
		this.source = source;
		this.distination = distination;
		this.easeType = easeType;
		
		Inited = true;
		return this;
	}
	
	public override void iniEffect (double time, UnityEngine.GameObject target, UnityEngine.Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect (time, target, transform, duration, resource);
	}
	
	public override void setEffect (double time)
	{
		// Starting requires both the label and the target object, although only the label is
		// written afterwards.
		if(!Inited || label == null || target == null)
			return;
		
		Started = true;
	}
	
	public override void updateEffect (double time)
	{
		if(!Started)
			return;
		
		// Updates pause while the label is inactive, yet progress comes from the clock, so spacing
		// jumps ahead on reactivation.
		if(label != null && !label.cachedGameObject.activeSelf)
			return;
		
		if(this.time.isSet() && this.time.end > time)
		{
			if(!mTaskManager.isAnimeEnable())
				return;
			
			mTaskManager.avoidDupFlag ++;
			label.spacingX = mTransform.value(source, distination, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
		}
		else
		{
			// Also reached when the window was never set, which applies distination at once.
			label.spacingX = distination;
			Started = false;
		}
	}
	
	public override void endEffect ()
	{
		if(label == null)
			return;
		
		label.spacingX = distination;
	}
}
