/*
 * Scales the animated transform from a start size up to a destination size over the effect's time
 * window, while a companion UILabel grows and fades alongside it. It then holds for an extra wait
 * period before the effect stops. A constructor or set overload supplies the settings, and
 * setEffect prepares the label and works out when the hold ends. updateEffect runs an animation
 * phase and then a hold phase, which share the end flag and the base time window. endEffect forces
 * the same final state that the animation phase ends on.
 */
using UnityEngine;

public class TextScaleWait : Effect {
    /// <summary>
    /// When not null, this replaces the base target at the start of setEffect.
    /// </summary>
    private GameObject targetObj;
    private Vector3 source;
    private Vector3 distination;
    private mTransform.EASETYPE easeType;
    private UILabel fade;
    /// <summary>
    /// The extra hold after the animation, counted in ticks for a Tick resource and passed through
    /// mUtil.ms2s otherwise.
    /// </summary>
    private int wait;
    /// <summary>
    /// Set once the animation phase has finished and the hold phase has begun.
    /// </summary>
    private bool end;
    private double endTime;

    /// <summary>
    /// Inited stays false here, so setEffect does nothing until a set overload runs.
    /// </summary>
    public TextScaleWait() {
        Inited = false;
    }

    public TextScaleWait(UILabel fade, Vector3 source, Vector3 distination, int wait, mTransform.EASETYPE easeType) {
        this.source = source;
        this.fade = fade;
        this.wait = wait;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;
    }

    public TextScaleWait(GameObject target, UILabel fade, Vector3 source, Vector3 distination, int wait, mTransform.EASETYPE easeType) {
        this.targetObj = target;
        this.fade = fade;
        this.wait = wait;
        this.source = source;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;
    }

    /// <summary>
    /// Only the destination changes; the fade label, wait and ease type keep their earlier values.
    /// </summary>
    public TextScaleWait set(Vector3 distination) {
        this.distination = distination;
        Inited = true;
        return this;
    }

    public TextScaleWait set(Vector3 source, Vector3 distination, int wait, mTransform.EASETYPE easeType) {
        this.source = source;
        this.wait = wait;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;
        return this;
    }

    /// <summary>
    /// The fade argument replaces the stored fade label, and setEffect does nothing while it is
    /// null.
    /// </summary>
    public TextScaleWait set(UILabel fade, GameObject target, Vector3 source, Vector3 distination, int wait, mTransform.EASETYPE easeType) {
        this.targetObj = target;
        this.fade = fade;
        this.wait = wait;
        this.source = source;
        this.distination = distination;
        this.easeType = easeType;
        Inited = true;
        return this;
    }

    public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
        base.iniEffect(time, target, transform, duration, resource);
    }

    public override void setEffect(double time) {
        if(targetObj != null)target = targetObj;
        // The targetObj override is applied before this check, so a target given through a
        // constructor or set overload satisfies it.
        if(!Inited || null == target || null == fade)return;

        if(null != fade) {
            fade.alpha = 0.0f;
            // Places the label at the animated object's local position so that both start from the
            // same spot.
            fade.cachedTransform.localPosition = cachedTransform.localPosition;
            if(!mUtil.checkLight(fade))mUtil.enableLight(fade);
        }

           // Any source passed earlier is overwritten: the start scale is the destination times
           // the x component of LightEffectSourceStart. For example, destination (2,2,1) with an x
           // of 0.5 starts at (1,1,0.5).
           source= distination*(Setting.GameCommon.LightEffectSourceStart.x);
        end = false;
        endTime = this.time.end + (resource == EffectController.TimeResource.Tick ? this.wait : mUtil.ms2s(this.wait));
        Started = true;
   

    }

    public override void updateEffect(double time) {
        if(!Started)return;

        // Animation phase: the object eases with easeType, the label alpha follows linear
        // progress, and the label scale follows QUAD_OUT toward the destination times
        // LightEffectEffectScaleMin.
        if(!end && this.time.isSet() && this.time.end > time) {
            cachedTransform.localScale = mTransform.scale(this.source, this.distination, mTransform.getProgress(time, this.time.start, this.time.end, this.easeType));
            if(null != this.fade) {
                this.fade.alpha = mTransform.fadeIn(Setting.GameCommon.LightEffectFadeIn, Setting.GameCommon.LightEffectFadeOut, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.NONE));
                this.fade.cachedTransform.localScale = mTransform.scale(this.source, this.distination * Setting.GameCommon.LightEffectEffectScaleMin, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
            }
        } else if(!end || !this.time.isSet() || this.time.end <= time) {
            // On the first pass after the window, this snaps to the final values, turns the label
            // light off and reuses the time window as the hold, running from now until endTime.
            // During the hold neither branch runs, because end is true and time.end is still
            // ahead. After endTime the next call clears Started, and with a wait of zero that
            // happens on the very next call.
            if(!end) {
                end = true;
                cachedTransform.localScale = this.distination;
                if(null != this.fade) {
                    this.fade.alpha = Setting.GameCommon.LightEffectFadeOut;
                    this.fade.cachedTransform.localScale = this.distination * Setting.GameCommon.LightEffectEffectScaleMin;
                    if(mUtil.checkLight(this.fade))mUtil.disableLight(this.fade);
                }
                this.time.set(time, endTime);
            } else Started = false;
        }
    }

    /// <summary>
    /// Forces the final state however far the animation got, but does nothing at all when there is
    /// no target.
    /// </summary>
    public override void endEffect() {
        if(null == target)return;
        if(null != fade) {
            this.fade.alpha = Setting.GameCommon.LightEffectFadeOut;
            this.fade.cachedTransform.localScale = this.distination * Setting.GameCommon.LightEffectEffectScaleMin;
            if(mUtil.checkLight(this.fade))mUtil.disableLight(this.fade);
        }
        cachedTransform.localScale = this.distination;
    }
}
