/*
 * Stretches the target along x only, from scaleStart to scaleEnd over the time window, and can
 * also drive a label with a number. In large mode the label is scaled to scaleDist at the start,
 * its text counts from pointStart to pointEnd during the stretch, and it returns to unit scale at
 * the end. In the plain mode the label shows pointEnd at once. In-window ticks are skipped while
 * animation is disabled or the measured FPS is below mResource.Instance.WaitFrameRate.
 */
using UnityEngine;

public class GageAnimationEffect : Effect
{
	private UILabel label;
	
	/// <summary>
	/// Chooses between the counting-label mode and the plain-text mode. The label-less constructor
	/// and set leave it unchanged, which has no effect there because no label is used.
	/// </summary>
	private bool largeFlag;
	
	private float pointStart;
	private float pointEnd;
	
	private float scaleStart;
	private float scaleEnd;
	
	private Vector3 source;
	private Vector3 distination;
	
	private mTransform.EASETYPE easeType;
	
    private Vector3 scaleSource;
    private Vector3 scaleDist;

	public GageAnimationEffect()
	{
		Inited = false;
	}
	public GageAnimationEffect(UILabel label, float pointStart, float pointEnd, float scaleStart, float scaleEnd, mTransform.EASETYPE easeType)
	{
		largeFlag = false;
		
		this.label = label;

		this.pointStart = pointStart;
		this.pointEnd = pointEnd;
		
		this.scaleStart = scaleStart;
		this.scaleEnd = scaleEnd;

		this.easeType = easeType;
		
		Inited = true;
	}
    public GageAnimationEffect(UILabel label, float pointStart, float pointEnd, float scaleStart, float scaleEnd, Vector3 scaleSource, Vector3 scaleDist, mTransform.EASETYPE easeType)
    {
        this.scaleSource = scaleSource;
        this.scaleDist = scaleDist;

        largeFlag = true;

        this.label = label;

        this.pointStart = pointStart;
        this.pointEnd = pointEnd;

        this.scaleStart = scaleStart;
        this.scaleEnd = scaleEnd;

        this.easeType = easeType;

        Inited = true;
    }
    public GageAnimationEffect(float pointStart, float pointEnd, float scaleStart, float scaleEnd, mTransform.EASETYPE easeType)
    {
        label = null;

        this.pointStart = pointStart;
        this.pointEnd = pointEnd;

        this.scaleStart = scaleStart;
        this.scaleEnd = scaleEnd;

        this.easeType = easeType;

        Inited = true;
    }

	private static string DefString = string.Empty;
	public GageAnimationEffect set(UILabel label, float pointStart, float pointEnd, float scaleStart, float scaleEnd, mTransform.EASETYPE easeType)
	{
		largeFlag = false;
		
		this.label = label;
		
		this.pointStart = pointStart;
		this.pointEnd = pointEnd;
		
		this.scaleStart = scaleStart;
		this.scaleEnd = scaleEnd;
		
		this.easeType = easeType;
		
		Inited = true;
		return this;
	}
    public GageAnimationEffect set(UILabel label, float pointStart, float pointEnd, float scaleStart, float scaleEnd, Vector3 scaleSource, Vector3 scaleDist, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        this.scaleSource = scaleSource;
        this.scaleDist = scaleDist;

        largeFlag = true;

        this.label = label;

        this.pointStart = pointStart;
        this.pointEnd = pointEnd;

        this.scaleStart = scaleStart;
        this.scaleEnd = scaleEnd;

        this.easeType = easeType;

        Inited = true;

        return this;
    }
	public GageAnimationEffect set(float pointStart, float pointEnd, float scaleStart, float scaleEnd, mTransform.EASETYPE easeType)
	{
		label = null;
		
		this.pointStart = pointStart;
		this.pointEnd = pointEnd;
		
		this.scaleStart = scaleStart;
		this.scaleEnd = scaleEnd;
		
		this.easeType = easeType;
		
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

		// Only x comes from the settings, while y and z stay 1. For example, scaleStart 0.2 and
		// scaleEnd 0.8 give (0.2, 1, 1) and (0.8, 1, 1).
		source = Vector3.right * scaleStart + (Vector3.one-Vector3.right);
		distination = Vector3.right * scaleEnd + (Vector3.one-Vector3.right);

		// Cached once per run, so a label assigned after setEffect is not used until the next
		// setEffect.
		labelExist = label != null;
		
		if(labelExist)
		{
			if(largeFlag)
            {
                label.cachedTransform.localScale = scaleDist;
			}
			else
            {
                label.text = string.Empty + Mathf.RoundToInt(pointEnd);
			}
		}

        Started = true;
	}

	bool labelExist;
	public override void updateEffect(double time)
	{
		if(!Started)
			return;

		if(this.time.isSet() && this.time.end > time)
        {
            if (!mTaskManager.isAnimeEnable())
                return;

            // Ticks while FPS is below WaitFrameRate skip only the in-window update. Once the
            // window has passed, the final values are still written.
            if(mResource.Instance.WaitFrameRate > mUtil.getFPS())
                return;

            cachedTransform.localScale = mTransform.scale(source, distination, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			if(Skip())
				return;

			// The counter uses linear progress whatever easeType is set. For example, with
			// pointStart 100 and pointEnd 200, a quarter of the way through the window the label
			// shows 125.
			if(labelExist && largeFlag)
                label.text = string.Empty+Mathf.RoundToInt(pointStart + (pointEnd - pointStart) * mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.NONE));
		}
		else
		{
			if(labelExist)
			{
				if(largeFlag)
                    label.text = string.Empty+Mathf.RoundToInt(pointEnd);

                // The label returns to unit scale in both modes, although only large mode scaled
                // it at the start.
                label.cachedTransform.localScale = Vector3.one;
			}
			
			cachedTransform.localScale = distination;
			
			Started = false;
		}
	}
}
