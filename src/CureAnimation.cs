/*
 * Shows a rounded number with a prefix on a label and slides the target from source to
 * source+offset along one eased curve over the whole time window. setEffect writes the text and
 * starts the effect. updateEffect moves the target while the window is open and pins it at
 * source+offset afterward, which is also where endEffect leaves it.
 */
using UnityEngine;

public class CureAnimation : Effect
{
	private UILabel label;
	
	private float point;
	private string abs;
	
	private int keta;
	
	private Vector3 source;
	private Vector3 offset;
	
	private mTransform.EASETYPE easeType;
	
	public CureAnimation()
	{
		Inited = false;
	}
	public CureAnimation(UILabel label, Vector3 source, Vector3 offset, mTransform.EASETYPE easeType)
	{
		this.label = label;
		
		this.source = source;
		this.offset = offset;
		
		this.easeType = easeType;
		
		Inited = true;		
	}
	
	/// <summary>
	/// Does not change Inited, so it only readies an instance built with the full constructor. The
	/// new source also shifts the end point, since the end point is source+offset.
	/// </summary>
	public CureAnimation set(float point, string abs, Vector3 source)
	{
		this.point = point;
		this.abs = abs;
		
		this.source = source;
		
		return this;
	}
	
	public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect(time, target, transform, duration, resource);
	}
	
		
	public override void setEffect(double time)
	{
		if(!Inited)
			return;
		
		if(target == null)
			return;
		
		keta = Mathf.RoundToInt(point).ToString().Length;
		// Mathf.RoundToInt rounds halves to even, so a point of 2.5 shows as abs followed by 2,
		// and 3.5 shows as abs followed by 4.
		label.text = abs+Mathf.RoundToInt(point);
        Started = true;
	}
	
	public override void updateEffect(double time)
	{
		if(!Started)
			return;
		
		if(this.time.isSet() && this.time.start+(float)(this.time.end - this.time.start)/2f > time)
		{
			if(!mTaskManager.isAnimeEnable())
				return;
			
			mTaskManager.avoidDupFlag++;
			cachedTransform.localPosition = mTransform.moveDirection(source, source+offset, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			if(Skip())
				return;
		}
		else if(this.time.isSet() && this.time.end > time)
		{
			if(!mTaskManager.isAnimeEnable())
				return;

			mTaskManager.avoidDupFlag++;
			cachedTransform.localPosition = mTransform.moveDirection(source, source+offset, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
		}
		else
		{
			cachedTransform.localPosition = source+offset;
			
			Started = false;
		}
	}

	public override void endEffect ()
	{
		if(label == null || cachedTransform == null)
			return;
		
		cachedTransform.localPosition = source+offset;
	}
}
