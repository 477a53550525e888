/*
 * Scales a transform from source to distination like Scale, then keeps the effect running for wait
 * more time before stopping. updateEffect steps through four states driven by end and the base
 * time window. It animates while end is false and the window runs, snaps and starts the wait when
 * the window ends, idles while the wait window runs, and clears Started when that window ends. The
 * wait overwrites this.time, so the base window differs once the scaling has finished.
 */
using UnityEngine;

// スケール変更完了後に指定時間待機
public class ScaleWait : Effect
{
    private GameObject targetObj;
    Vector3 source;
    Vector3 distination;
    mTransform.EASETYPE easeType;
    /// <summary>
    /// Hold time after the scaling completes. It is used as-is with a Tick resource and passed
    /// through mUtil.ms2s otherwise.
    /// </summary>
    int wait;

    /// <summary>
    /// False during scaling and true during the wait. setEffect clears it so a reused instance
    /// scales again from the start.
    /// </summary>
    private bool end = false;

    public ScaleWait()
    {
        Inited = false;
    }


    public ScaleWait(Vector3 source, Vector3 distination, int wait, mTransform.EASETYPE easeType)
    {
        this.source = source;
        this.wait = wait;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;
    }

    public ScaleWait(GameObject target, Vector3 source, Vector3 distination, int wait, mTransform.EASETYPE easeType)
    {
        targetObj = target;
        this.wait = wait;
        this.source = source;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;
    }

    public ScaleWait set(Vector3 source, Vector3 distination, int wait, mTransform.EASETYPE easeType)
    {
        this.source = source;
        this.wait = wait;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;

        return this;
    }
    public ScaleWait set(GameObject target, Vector3 source, Vector3 distination, int wait, mTransform.EASETYPE easeType)
    {
        targetObj = target;
        this.wait = wait;
        this.source = source;
        this.distination = distination;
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
        if (targetObj != null)
        {
            target = targetObj;
        }

        if (!Inited || target == null)
        {
            return;
        }

        end = false;
        Started = true;
    }

    public override void updateEffect(double time)
    {
        if (!Started)
        {
            return;
        }

        if (!end && this.time.isSet() && this.time.end > time)
        {
            if (!mTaskManager.isAnimeEnable())
            {
                return;
            }

            cachedTransform.localScale = mTransform.scale(
                source,
                distination,
                mTransform.getProgress(time, this.time.start, this.time.end, easeType));
        }
        else if (end && this.time.isSet() && this.time.end > time)
        {
            // During the wait nothing is written, because the scale already sits at distination.
            return;
        }
        else if (!end)
        {
            end = true;
            cachedTransform.localScale = distination;
            // For example, if scaling ends at time 5 with a Tick resource and wait 3, the window
            // becomes 5 to 8, and Started clears on the first update at or after 8. With wait 0,
            // the next update stops at once.
            this.time.set(time,
                time +
                (resource == EffectController.TimeResource.Tick ?
                wait
                : mUtil.ms2s(wait))
                );
        }
        else
        {
            Started = false;

        }
    }

    public override void endEffect()
    {
        if (target == null)
        {
            return;
        }
        cachedTransform.localScale = distination;

    }
}
