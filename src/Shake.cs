/*
 * Jitters a transform's local position around its starting point. It moves in legs that each last
 * antiSpeed and end at a random offset, and the offset range shrinks as the effect's window
 * progresses. iniEffect records the current local position as the rest point and builds the first
 * leg. updateEffect drives the position through mTransform.moveReturn and starts a new leg from
 * the rest point whenever one finishes. When the window ends, it puts the transform back at the
 * rest point.
 */
using UnityEngine;

// 揺れ表現の設定クラス
public class Shake : Effect
{
    int value = 0; // 揺れの幅
    int antiSpeed = 0; // 初期位置に戻る速度
    Vector3 defaultPosition;
    /// <summary>
    /// The current leg: start and end positions, plus the time span over which moveReturn is
    /// applied between them.
    /// </summary>
    mTimePosition position;


    public Shake()
    {
        Inited = false;
    }


    public Shake(int shakeValue, int antiSpeed, Vector3 defaultPosition)
    {
        Inited = true;
        this.value = shakeValue;
        this.antiSpeed = antiSpeed;
        this.defaultPosition = defaultPosition;
    }
    // 再利用時に
    public Shake set(int shakeValue)
    {
        Inited = true;
        this.value = shakeValue;

        return this;
    }
    public Shake set(int shakeValue, int antiSpeed, Vector3 defaultPosition)
    {
        Inited = true;
        this.value = shakeValue;
        this.antiSpeed = antiSpeed;
        this.defaultPosition = defaultPosition;

        return this;
    }


    /// <summary>
    /// Adds random whole-number offsets to x and y and keeps z. Random.Range with int arguments
    /// excludes the upper bound, so value 3 gives offsets from -3 to 2, and value 0 gives no
    /// offset.
    /// </summary>
    Vector3 setPosition(int value)
    {
        float x = UnityEngine.Random.Range(-value, value);
        float y = UnityEngine.Random.Range(-value, value);
        return new Vector3(defaultPosition.x + x, defaultPosition.y + y, defaultPosition.z);
    }

    public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
    {
        base.iniEffect(time, target, transform, duration, resource);
        // The rest point is read from the transform here and replaces any defaultPosition given to
        // the constructor or to set.
        defaultPosition = cachedTransform.localPosition;

        // this.resource is read after base.iniEffect, which receives the resource argument, so the
        // first leg's length uses the same Tick or ms2s rule as later legs.
        position = new mTimePosition(
            new mTime(
                    time,
                    time +
                    (this.resource == EffectController.TimeResource.Tick ?
                    antiSpeed
                    : mUtil.ms2s(antiSpeed))
                ),
            cachedTransform.localPosition,
            setPosition(value));
    }

    public override void setEffect(double time)
    {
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

        // If the leg or either window is missing, the effect stops without restoring the rest
        // position.
        if (
            !position.isSet()
            || !position.time.isSet()
            || !this.time.isSet())
        {
            Started = false;
            return;
        }

        if (!mTaskManager.isAnimeEnable())
        {
            return;
        }

        cachedTransform.localPosition = mTransform.moveReturn(
            position.start, position.end,
            mTransform.getProgress(time, position.time.start, position.time.end, mTransform.EASETYPE.QUART_INOUT));

        if (position.isSet() && position.time.isSet() && time > position.time.end)
        {
            // The range shrinks with the QUAD_OUT progress through the whole window. For example,
            // with value 10 at progress 0.75, the factor is 0.25 and the new amplitude is (int)2.5
            // = 2, giving offsets from -2 to 1.
            float progress = 1f - mTransform.getProgress(
                time,
                this.time.start,
                this.time.end,
                mTransform.EASETYPE.QUAD_OUT);

            position.start = defaultPosition;
            position.end = setPosition((int)(value * progress));
            position.time.start = time;
            position.time.end = time +
                    (resource == EffectController.TimeResource.Tick ?
                    antiSpeed
                    : mUtil.ms2s(antiSpeed));

            // The window end is checked only when a leg finishes, so the shake can run up to one
            // leg past this.time.end before snapping back.
            if (this.time.isSet() && time > this.time.end)
            {
                cachedTransform.localPosition = defaultPosition;
                Started = false;
            }
        }
    }

    public override void endEffect()
    {
        // Restores the rest point but leaves Started unchanged.
        cachedTransform.localPosition = defaultPosition;
    }
}
