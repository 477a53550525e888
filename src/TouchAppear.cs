/*
 * Makes a UIWidget blink repeatedly until the effect's window ends. The on phase fades alpha from
 * min to max while drawRegion opens from Start to End. The off phase keeps the full region and
 * fades from max to end. setEffect resets the widget to invisible and collapsed and starts the
 * first on phase; updateEffect switches phase whenever the current one runs out.
 */
using UnityEngine;

public class TouchAppear : Effect
{
	UIWidget widget;
	int min;
	int max;
	
	int end;
	mTransform.EASETYPE easeType;
	
	/// <summary>
	/// As NGUI drawRegion values (xMin, yMin, xMax, yMax), Start is a zero-size region at the
	/// centre and End covers the whole widget.
	/// </summary>
	public static Vector4 Start = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
	public static Vector4 End = new Vector4(0, 0, 1, 1);
	
	bool onOff;
	mTime OnOffTime;
	int OnDuration;
	int OffDuration;
	
	public TouchAppear()
	{
		Inited = false;
	}
	
	/// <summary>
	/// Leaves widget unset, so setEffect does nothing until set(UIWidget) supplies one, even though
	/// Inited is already true.
	/// </summary>
	public TouchAppear(int min, int max, int end, int onduration, int offduration, mTransform.EASETYPE easeType)
	{
		this.OnDuration = onduration;
		this.end = end;
		this.OffDuration = offduration;
		
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		
		Inited = true;
	}
	
	public TouchAppear(UIWidget target, int min, int max, int end, int onduration, int offduration, mTransform.EASETYPE easeType)
	{
		this.OnDuration = onduration;
		this.end = end;
		this.OffDuration = offduration;
		
		reset();
		widget = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		
		Inited = true;
	}
	
	public TouchAppear set(UIWidget target)
	{
		reset();
		widget = target;
		
		Inited = true;
		return this;
	}
	
	public TouchAppear set(UIWidget target, int min, int max, int end, int onduration, int offduration, mTransform.EASETYPE easeType)
	{
		this.OnDuration = onduration;
		this.end = end;
		this.OffDuration = offduration;
		
		reset();
		widget = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		
		Inited = true;
		return this;
	}
	
	void reset()
	{
		widget = null;
	}
	
	public override void iniEffect (double time, UnityEngine.GameObject target, UnityEngine.Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect (time, target, transform, duration, resource);
	}
	
	public override void setEffect (double time)
	{
		if(!Inited || widget == null)
			return;
		
		OnOffTime.set(time, time + ((resource == EffectController.TimeResource.Tick) ? OnDuration : mUtil.ms2s(OnDuration)));
		onOff = true;
		Started = true;
		
		widget.alpha = 0.0f;
		widget.drawRegion = Start;
	}
	
	public override void updateEffect (double time)
	{
		if(!Started)
			return;
		
		if(widget != null && !widget.cachedGameObject.activeSelf)
			return;
		
		if(OnOffTime.isSet() && OnOffTime.end > time)
		{
			if(!mTaskManager.isAnimeEnable())
				return;
			
			if(onOff)
			{
				widget.alpha = mTransform.fadeIn(min, max, mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType));
				widget.drawRegion = mTransform.scale(Start, End, mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType));
			}
			else
			{
				widget.drawRegion = End;
				widget.alpha = mTransform.fadeIn(max, end, mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType));
			}
		}
		else
		{
			// Stopping needs a window with distinct start and end, so a zero-length or unset
			// window keeps the blink running indefinitely.
			if(this.time.isSet() &&
				this.time.start != this.time.end && this.time.end <= time)
			{
				widget.alpha = mLayout.alphaTrans(end);
				widget.drawRegion = Start;
				Started = false;
			}
			
			// Phase toggling runs at every phase boundary, including the one where the effect
			// stops.
			if(onOff)
			{
				onOff = false;
				OnOffTime.set(time, time + ((resource == EffectController.TimeResource.Tick) ? OffDuration : mUtil.ms2s(OffDuration)));
			}
			else
			{
				onOff = true;
				OnOffTime.set(time, time + ((resource == EffectController.TimeResource.Tick) ? OnDuration : mUtil.ms2s(OnDuration)));
			}
		}
	}
	
	public override void endEffect ()
	{
		if(widget == null)
			return;
		
		widget.alpha = mLayout.alphaTrans(end);
		widget.drawRegion = Start;
	}
}
