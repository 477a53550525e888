/*
 * Makes a sprite, UI widget, UI panel or material blink by switching or fading its alpha between
 * min and max, in phases of OnOffDuration. Every constructor and set overload that takes a target
 * calls reset before storing it, so at most one of the four target references is non-null. Each
 * alpha write checks them in the order sprite, widget, panel, material. setEffect reads the
 * target's current alpha to choose the starting phase and starts OnOffTime. updateEffect then
 * changes phase each time OnOffTime runs out, and when the effect's own window ends it writes
 * OnDestroyAlpha and stops.
 */
using UnityEngine;

// オン→オフ表現の設定クラス
public class OnOff : Effect
{
    /// <summary>
    /// HARD jumps straight between max and min at the end of each phase. SOFT changes alpha
    /// continuously during each phase through mTransform.fadeIn and mTransform.fadeOut.
    /// </summary>
    public enum OnOffType
    {
        HARD,
        SOFT
    }

    private SpriteRenderer sprite;
    private UIWidget widget;
    private UIPanel panel;
    private Material material;
    /// <summary>
    /// Length of one on or off phase. It is used as-is with a Tick resource and passed through
    /// mUtil.ms2s with any other resource.
    /// </summary>
    private int OnOffDuration = 0;
    /// <summary>
    /// HARD writes min and max through mLayout.alphaTrans, but SOFT passes them to fadeIn and
    /// fadeOut without that conversion.
    /// </summary>
    private int min = 0;
    private int max = 0;
    /// <summary>
    /// Ease curve for SOFT fades only; the HARD branch never reads it.
    /// </summary>
    mTransform.EASETYPE easeType;
    OnOffType type = OnOffType.HARD;
    /// <summary>
    /// For HARD this is true while alpha was last set to max. For SOFT it is true while the current
    /// phase uses fadeOut, and false while it uses fadeIn.
    /// </summary>
    private bool isOn = false;
    /// <summary>
    /// Alpha written when the effect's window ends in updateEffect, and again in endEffect.
    /// </summary>
    private int OnDestroyAlpha;
    /// <summary>
    /// reset replaces this with a fresh instance, so a reused effect does not carry over the
    /// previous phase end.
    /// </summary>
    private mTime OnOffTime = new mTime();


    /// <summary>
    /// Leaves Inited false, so setEffect does nothing until a set overload supplies a target.
    /// </summary>
    public OnOff()
    {
        Inited = false;
    }


    /// <summary>
    /// Stores timing and alpha settings without a target and without calling reset. setEffect
    /// therefore returns early until a set overload assigns a target.
    /// </summary>
    public OnOff(int OnOffDuration,
        int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {

        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;
    }
    public OnOff(SpriteRenderer target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        sprite = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;
    }
    /// <summary>
    /// When no OnOffType is passed, sprite and widget targets default to HARD, while panel and
    /// material targets default to SOFT.
    /// </summary>
    public OnOff(SpriteRenderer target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, mTransform.EASETYPE easeType)
    {
        reset();
        sprite = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = OnOffType.HARD;
        this.easeType = easeType;
    }

    public OnOff(UIWidget target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        widget = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;
    }
    /// <summary>
    /// These defaults let a caller pass only a widget and a duration, which gives min 0, max 255,
    /// OnDestroyAlpha 255 and HARD mode.
    /// </summary>
    public OnOff(UIWidget target, int OnOffDuration,
        int min = 0, int max = 255, int OnDestroyAlpha = 255, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        widget = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = OnOffType.HARD;
        this.easeType = easeType;
    }

    public OnOff(UIPanel target, int OnOffDuration,
      int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        panel = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;
    }
    public OnOff(UIPanel target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, mTransform.EASETYPE easeType)
    {
        reset();
        panel = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = OnOffType.SOFT;
        this.easeType = easeType;
    }

    public OnOff(Material target, int OnOffDuration,
      int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        material = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;
    }
    public OnOff(Material target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, mTransform.EASETYPE easeType)
    {
        reset();
        material = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = OnOffType.SOFT;
        this.easeType = easeType;
    }

    /// <summary>
    /// Swaps in a new widget but keeps the previous duration, alpha limits, mode and ease type,
    /// because reset clears only the targets and the timer.
    /// </summary>
    public OnOff set(UIWidget target)
    {
        reset();
        widget = target;
        Inited = true;

        return this;
    }
    /// <summary>
    /// Each set overload mirrors the matching constructor and returns this, so an instance can be
    /// reconfigured and reused in one expression.
    /// </summary>
    public OnOff set(SpriteRenderer target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        sprite = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;

        return this;
    }
    public OnOff set(SpriteRenderer target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, mTransform.EASETYPE easeType)
    {
        reset();
        sprite = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = OnOffType.HARD;
        this.easeType = easeType;

        return this;
    }

    public OnOff set(UIWidget target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        widget = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;

        return this;
    }
    public OnOff set(UIWidget target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, mTransform.EASETYPE easeType)
    {
        reset();
        widget = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = OnOffType.HARD;
        this.easeType = easeType;

        return this;
    }


    public OnOff set(UIPanel target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        panel = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;

        return this;
    }
    public OnOff set(UIPanel target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, mTransform.EASETYPE easeType)
    {
        reset();
        panel = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = OnOffType.SOFT;
        this.easeType = easeType;

        return this;
    }

    public OnOff set(Material target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, OnOffType type, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE)
    {
        reset();
        material = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = type;
        this.easeType = easeType;

        return this;
    }
    public OnOff set(Material target, int OnOffDuration,
        int min, int max, int OnDestroyAlpha, mTransform.EASETYPE easeType)
    {
        reset();
        material = target;
        this.OnOffDuration = OnOffDuration;
        this.min = min;
        this.max = max;
        Inited = true;
        this.OnDestroyAlpha = OnDestroyAlpha;
        this.type = OnOffType.SOFT;
        this.easeType = easeType;

        return this;
    }

    /// <summary>
    /// Clears sprite, widget, panel and material and restarts the blink timer.
    /// </summary>
    void reset()
    {
        sprite = null;
        widget = null;
        panel = null;
        material = null;
        OnOffTime = new mTime();
    }

    public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
    {
        base.iniEffect(time, target, transform, duration, resource);

    }

    public override void setEffect(double time)
    {
        // With no Inited flag or no target there is nothing to blink. Started stays false, so
        // updateEffect does nothing either.
        if (!Inited || (
            sprite == null &&
            widget == null &&
            panel == null &&
            material == null
            ))
        {
            return;
        }

        // The starting phase follows the target's current alpha. Exactly zero counts as off and
        // any other value as on, so a visible target starts in the on phase and a hidden one in
        // the off phase.
        if (sprite != null)
        {
            if (sprite.color.a == 0)
            {
                isOn = false;
            }
            else
            {
                isOn = true;
            }
        }
        else if (widget != null)
        {
            if (widget.alpha == 0)
            {
                isOn = false;
            }
            else
            {
                isOn = true;
            }
        }
        else if (panel != null)
        {
            if (panel.alpha == 0)
            {
                isOn = false;
            }
            else
            {
                isOn = true;
            }
        }
        else if (material != null)
        {
            if (material.color.a == 0)
            {
                isOn = false;
            }
            else
            {
                isOn = true;
            }
        }

        // The first phase lasts one OnOffDuration from now. For example, with a Tick resource and
        // OnOffDuration 30 at time 100, it ends at 130.
        OnOffTime.set(time, time +
            (resource == EffectController.TimeResource.Tick ? OnOffDuration : mUtil.ms2s(OnOffDuration)));

        Started = true;
    }

    public override void updateEffect(double time)
    {
        if (!Started)
        {
            return;
        }

        // Blinking is skipped while a sprite's or widget's GameObject is inactive. The return also
        // skips the window-end check below, so the effect cannot finish while inactive. Because
        // the phase timer keeps running, an overdue HARD phase changes on the first update after
        // reactivation.
        if (
            (sprite != null
            && !sprite.gameObject.activeSelf) ||
            (widget != null
            && !widget.cachedGameObject.activeSelf)
            )
        {
            return;
        }

        // HARD changes alpha only once OnOffTime.end has passed: an off target jumps to max and an
        // on target jumps to min. For example, with duration 2 on a Tick resource and a target
        // visible at time 10, alpha drops to min at 12 and returns to max at 14.
        if (type == OnOffType.HARD)
        {
            if (!isOn && OnOffTime.isSet() && OnOffTime.end <= time)
            {
                if (sprite != null)
                {
                    sprite.color = mLayout.color(sprite.color, mLayout.alphaTrans(max));
                }
                else if (widget != null)
                {
                    widget.alpha = mLayout.alphaTrans(max);
                }
                else if (panel != null)
                {
                    panel.alpha = mLayout.alphaTrans(max);
                }
                else if (material != null)
                {
                    material.color = mLayout.color(material.color, mLayout.alphaTrans(max));
                }

                // The next phase starts from the current time rather than from the old
                // OnOffTime.end. A late update therefore shifts all later phases by the delay
                // instead of catching up.
                OnOffTime.set(time, time +
                    (resource == EffectController.TimeResource.Tick ? OnOffDuration : mUtil.ms2s(OnOffDuration)));
                isOn = true;
            }
            else if (isOn && OnOffTime.isSet() && OnOffTime.end <= time)
            {
                if (sprite != null)
                {
                    sprite.color = mLayout.color(sprite.color, mLayout.alphaTrans(min));
                }
                else if (widget != null)
                {
                    widget.alpha = mLayout.alphaTrans(min);
                }
                else if (panel != null)
                {
                    panel.alpha = mLayout.alphaTrans(min);
                }
                else if (material != null)
                {
                    material.color = mLayout.color(material.color, mLayout.alphaTrans(min));
                }

                OnOffTime.set(time, time +
                    (resource == EffectController.TimeResource.Tick ? OnOffDuration : mUtil.ms2s(OnOffDuration)));
                isOn = false;
            }
        }
        else
        {
            // SOFT writes alpha during the phase rather than at its end. While the off phase runs,
            // alpha follows fadeIn(min, max) with the eased progress through OnOffTime.
            if (!isOn)
            {
                if (OnOffTime.isSet() && OnOffTime.end > time)
                {
                    if (sprite != null)
                    {
                        sprite.color = mLayout.color(
                            sprite.color,
                            mTransform.fadeIn(min, max,
                            mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType))
                            );
                    }
                    else if (widget != null)
                    {
                        widget.alpha = mTransform.fadeIn(min, max,
                            mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType));
                    }
                    else if (panel != null)
                    {
                        panel.alpha = mTransform.fadeIn(min, max,
                            mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType));
                    }
                    else if (material != null)
                    {
                        material.color = mLayout.color(
                            material.color,
                            mTransform.fadeIn(min, max,
                            mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType))
                            );
                    }
                }
                else
                {
                    // When the phase is over, no alpha is written this frame. The next phase
                    // starts from now and isOn flips, so the value from the last in-range frame
                    // stays for one extra update.
                    OnOffTime.set(time, time +
                        (resource == EffectController.TimeResource.Tick ? OnOffDuration : mUtil.ms2s(OnOffDuration)));
                    isOn = true;
                }
            }
            else
            {
                // Same timing as the off phase, but alpha follows fadeOut. When the on phase ends,
                // isOn clears and the next update begins a fadeIn phase.
                if (OnOffTime.isSet() && OnOffTime.end > time)
                {
                    if (sprite != null)
                    {
                        sprite.color = mLayout.color(
                            sprite.color,
                            mTransform.fadeOut(min, max,
                            mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType))
                            );
                    }
                    else if (widget != null)
                    {
                        widget.alpha = mTransform.fadeOut(min, max,
                            mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType));
                    }
                    else if (panel != null)
                    {
                        panel.alpha = mTransform.fadeOut(min, max,
                            mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType));
                    }
                    else if (material != null)
                    {
                        material.color = mLayout.color(
                            material.color,
                            mTransform.fadeOut(min, max,
                            mTransform.getProgress(time, OnOffTime.start, OnOffTime.end, easeType))
                            );
                    }
                }
                else
                {
                    OnOffTime.set(time, time +
                        (resource == EffectController.TimeResource.Tick ? OnOffDuration : mUtil.ms2s(OnOffDuration)));
                    isOn = false;
                }
            }
        }

        // The effect ends when its base window is unset, or when the window has nonzero length and
        // its end has passed. An unset window therefore stops after one update, and a window whose
        // start equals its end never ends the effect here.
        if (!this.time.isSet() || (this.time.start != this.time.end && this.time.end <= time))
        {
            if (sprite != null)
            {
                sprite.color = mLayout.color(sprite.color, mLayout.alphaTrans(OnDestroyAlpha));
            }
            else if (widget != null)
            {
                widget.alpha = mLayout.alphaTrans(OnDestroyAlpha);
            }
            else if (panel != null)
            {
                panel.alpha = mLayout.alphaTrans(OnDestroyAlpha);
            }
            else if (material != null)
            {
                material.color = mLayout.color(material.color, mLayout.alphaTrans(OnDestroyAlpha));
            }

            // Once Started is cleared, later updateEffect calls return at once, and setEffect must
            // run again to restart blinking.
            Started = false;
        }
    }

    /// <summary>
    /// Applies OnDestroyAlpha to a sprite, widget, panel or material target.
    /// </summary>
    public override void endEffect()
    {
        // Unlike the window-end branch in updateEffect, this writes the alpha but leaves Started
        // unchanged.
        if (sprite != null)
        {
            sprite.color = mLayout.color(sprite.color, mLayout.alphaTrans(OnDestroyAlpha));
        }
        else if (widget != null)
        {
            widget.alpha = mLayout.alphaTrans(OnDestroyAlpha);
        }
        else if (panel != null)
        {
            panel.alpha = mLayout.alphaTrans(OnDestroyAlpha);
        }
        else if (material != null)
        {
            material.color = mLayout.color(material.color, mLayout.alphaTrans(OnDestroyAlpha));
        }


    }
}
