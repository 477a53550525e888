/*
 * Writes a prefixed, rounded number to a label and bounces the target from source to source+offset
 * and back, count times. Each time window is split in half: the target eases out with easeTypeIn
 * and back with easeTypeOut. When a window expires, the counter either starts another window of
 * the same duration or ends the run at source. endEffect also leaves the target at source.
 */
using UnityEngine;

public class DamageAnimation : Effect
{
    private UILabel label;

    private Vector3 source;
    private Vector3 offset;

    private float point;
    private string abs;

    private int count;
    private int keta;
    private int i;

    private mTransform.EASETYPE easeTypeIn;
	private mTransform.EASETYPE easeTypeOut;

	public DamageAnimation()
	{
		Inited = false;
	}
	public DamageAnimation(UILabel label, Vector3 source, Vector3 offset, int count, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
	{
        this.label = label;
        this.count = count;

        this.source = source;
        this.offset = offset;

        this.easeTypeIn = easeTypeIn;
        this.easeTypeOut = easeTypeOut;

        Inited = true;
	}

    /// <summary>
    /// Changes only the number, the prefix and the start point. Count, offset, the eases and Inited
    /// stay as the constructor or the other set left them.
    /// </summary>
    public DamageAnimation set(float point, string abs, Vector3 source)
    {
        this.point = point;

        this.source = source;

        this.abs = abs;

        return this;
    }

    /// <summary>
    /// Reconfigures the bounce and marks the effect ready, but keeps the label, number and prefix
    /// already stored.
    /// </summary>
    public DamageAnimation set(Vector3 source, Vector3 offset, int count, mTransform.EASETYPE easeTypeIn, mTransform.EASETYPE easeTypeOut)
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

        keta = Mathf.RoundToInt(point).ToString().Length;
        label.text = abs + Mathf.RoundToInt(point);

        i = 0;

		Started = true;
	}
	
	public override void updateEffect(double time)
	{
		if(!Started)
			return;

        // The window is split at its midpoint: with a window from 2 to 4, ticks before 3 move
        // outward and ticks from 3 up to 4 move back.
        if (this.time.isSet() && this.time.start + (float)(this.time.end - this.time.start) / 2f > time)
        {
            if (!mTaskManager.isAnimeEnable())
                return;

            mTaskManager.avoidDupFlag++;
            cachedTransform.localPosition = mTransform.moveDirection(source, source + offset, mTransform.getProgress(time, this.time.start, this.time.start + (this.time.end - this.time.start) / 2f, easeTypeIn));
            if (Skip())
                return;
        }
        else if (this.time.isSet() && this.time.end > time)
        {
            if (!mTaskManager.isAnimeEnable())
                return;

            mTaskManager.avoidDupFlag++;
            cachedTransform.localPosition = mTransform.moveDirection(source + offset, source, mTransform.getProgress(time, this.time.start + (this.time.end - this.time.start) / 2f, this.time.end, easeTypeOut));
        }
        else
        {
            // Also reached while this.time is unset, and isAnimeEnable does not gate it, so cycles
            // are still counted while animation is disabled.
            if(++i >= count)
            {
                cachedTransform.localPosition = source;
                Started = false;
            }
            else
            {
                cachedTransform.localPosition = source;

                // Tick mode reuses duration directly; other modes pass it through mUtil.ms2s.
                this.time.set(time, time + (resource == EffectController.TimeResource.Tick ? duration : mUtil.ms2s((float)duration)));
            }
        }
	}

	public override void endEffect()
    {
        if (label == null || cachedTransform == null)
            return;
        
        cachedTransform.localPosition = source;
    }
}
