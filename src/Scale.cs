/*
 * Animates a transform's local scale from source to distination over the effect's time window,
 * using eased progress, then snaps to distination and stops. In setEffect, targetObj (when given)
 * replaces the target passed to iniEffect. The scale itself is always written through
 * cachedTransform.
 */
using UnityEngine;

// スケール変更設定
public class Scale : Effect
{
    private GameObject targetObj;

    Vector3 source;
    Vector3 distination;
    mTransform.EASETYPE easeType;

    public Scale()
    {
        Inited = false;
    }


    public Scale(Vector3 source, Vector3 distination, mTransform.EASETYPE easeType)
    {
        this.source = source;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;
    }

    public Scale(GameObject target, Vector3 source, Vector3 distination, mTransform.EASETYPE easeType)
    {
        targetObj = target;
        this.source = source;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;
    }

    public Scale set(Vector3 source, Vector3 distination, mTransform.EASETYPE easeType)
    {
        this.source = source;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;

        return this;
    }
    public Scale set(GameObject target, Vector3 source, Vector3 distination, mTransform.EASETYPE easeType)
    {
        targetObj = target;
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

        // Without Inited or a target, Started stays false and updateEffect never scales.
        if (!Inited || target == null)
        {
            return;
        }

        Started = true;
    }

    public override void updateEffect(double time)
    {
        if (!Started)
        {
            return;
        }

        // While the window runs, a frame in which mTaskManager.isAnimeEnable is false is skipped
        // rather than finished. The scale then holds its last value until animation resumes or the
        // window ends.
        if (this.time.isSet() && this.time.end > time)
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
        else
        {
            // An unset or elapsed window snaps straight to distination, so the transform ends at
            // the exact end scale even if the last in-range frame was missed.
            cachedTransform.localScale = distination;
            Started = false;
        }
    }

    public override void endEffect()
    {
        // Does nothing when there is no target. Otherwise it snaps to distination but leaves
        // Started unchanged.
        if (target == null)
        {
            return;
        }
        cachedTransform.localScale = distination;

    }
}
