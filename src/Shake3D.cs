/*
 * Shakes the target sideways on x and z around its resting position while keeping y fixed, and
 * shrinks the shake as the effect's overall window runs out. Each leg moves out to a random offset
 * and back over antiSpeed time units. When a leg ends, a new one starts with a smaller amplitude.
 */
using System;
using UnityEngine;

public class Shake3D : Effect
{
	float value;
	int antiSpeed;
	Vector3 defaultPosition;
	mTimePosition position;
	
	
	public Shake3D()
	{
		Inited = false;
	}
	
	public Shake3D(float shakeValue, int antiSpeed, Vector3 defaultPosition)
	{
		Inited = true;
		
		this.value = shakeValue;
		this.antiSpeed = antiSpeed;
		this.defaultPosition = defaultPosition;
	}
	
	public Shake3D set(float shakeValue, int antiSpeed, Vector3 defaultPosition)
	{
		Inited = true;
		
		this.value = shakeValue;
		this.antiSpeed = antiSpeed;
		this.defaultPosition = defaultPosition;
		
		return this;
	}
	
	Vector3 setPosition(float value)
	{
		// Draws independent offsets in [-value, value] for x and z; y is copied unchanged from
		// defaultPosition.
		float randX = UnityEngine.Random.Range(-value, value);
		float randZ = UnityEngine.Random.Range(-value, value);
		
		return new Vector3(defaultPosition.x + randX, defaultPosition.y, defaultPosition.z + randZ);
	}
	
	public override void iniEffect (double time, UnityEngine.GameObject target, UnityEngine.Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect (time, target, transform, duration, resource);
		
		// The resting position is read from the transform here, so the defaultPosition given to
		// the constructor or set is overwritten.
		defaultPosition = cachedTransform.localPosition;
		position = new mTimePosition(new mTime(time, (time + ((this.resource == EffectController.TimeResource.Tick) ? antiSpeed : mUtil.ms2s(antiSpeed)))), cachedTransform.localPosition, setPosition(value));
	}
	
	public override void setEffect (double time)
	{
		if(!Inited || target == null)
			return;
		
		Started = true;
	}
	
	public override void updateEffect (double time)
	{
		if(!Started)
			return;
		
		if(!position.isSet() || !position.time.isSet() || !this.time.isSet())
		{
			Started = false;
			return;
		}
		
		cachedTransform.localPosition = mTransform.moveReturn(position.start, position.end, mTransform.getProgress(time, position.time.start, position.time.end, mTransform.EASETYPE.QUART_INOUT));
		
		if(position.isSet() && position.time.isSet() && time > position.time.end)
		{
			// Amplitude falls with the overall window: with value 10 and QUAD_OUT progress 0.75,
			// the next leg uses 10 * 0.25 = 2.5.
			float progress = 1 - mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT);
			
			position.start = defaultPosition;
			// The shrunken amplitude is kept as a float, so amplitudes below 1 still move the
			// object until the effect ends.
			position.end = setPosition(value * progress);
			position.time.start = time;
			position.time.end = time + ((resource == EffectController.TimeResource.Tick) ? antiSpeed : mUtil.ms2s(antiSpeed));
			
			// This check runs only at a leg boundary, so the shake can outlast the effect window
			// by up to one leg before resetting to rest.
			if(this.time.isSet() && time > this.time.end)
			{
				cachedTransform.localPosition = defaultPosition;
				Started = false;
			}
		}
	}
	
	public override void endEffect ()
	{
		cachedTransform.localPosition = defaultPosition;
	}
}
