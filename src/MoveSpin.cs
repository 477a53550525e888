/*
 * Rotates the target's local Euler angles from sourceRotate toward targetRotate plus targetAngle,
 * eased over the effect's time window. An instance is filled through a constructor or set and then
 * driven by iniEffect, setEffect and repeated updateEffect calls. updateEffect does nothing until
 * setEffect has marked it Started.
 */
using UnityEngine;

public class MoveSpin : Effect
{
	Vector3 sourceRotate;
	Vector3 targetRotate;
	Vector3 targetAngle;
	mTransform.EASETYPE easeType;
	
	
	/// <summary>
	/// Leaves Inited false, so setEffect will not start the effect until a set overload supplies
	/// the rotations.
	/// </summary>
	public MoveSpin()
	{
		Inited = false;
	}
	
	public MoveSpin(Vector3 sourceRotate, Vector3 targetRotate, Vector3 targetAngle, mTransform.EASETYPE easeType)
	{		
		this.sourceRotate = sourceRotate;
		this.targetRotate = targetRotate;
		this.targetAngle = targetAngle;
		this.easeType = easeType;
		
		Inited = true;
	}
	
	/// <summary>
	/// Same as the four-argument form with no extra angle, so the final pose is just targetRotate
	/// times 360.
	/// </summary>
	public MoveSpin(Vector3 sourceRotate, Vector3 targetRotate, mTransform.EASETYPE easeType)
	{		
		this.sourceRotate = sourceRotate;
		this.targetRotate = targetRotate;
		this.targetAngle = Vector3.zero;
		this.easeType = easeType;
		
		Inited = true;
	}
	
	public MoveSpin set(Vector3 sourceRotate, Vector3 targetRotate, Vector3 targetAngle, mTransform.EASETYPE easeType)
	{		
		this.sourceRotate = sourceRotate;
		this.targetRotate = targetRotate;
		this.targetAngle = targetAngle;
		this.easeType = easeType;
		
		Inited = true;
		return this;
	}
	
	public MoveSpin set(Vector3 sourceRotate, Vector3 targetRotate, mTransform.EASETYPE easeType)
	{		
		this.sourceRotate = sourceRotate;
		this.targetRotate = targetRotate;
		this.targetAngle = Vector3.zero;
		this.easeType = easeType;
		
		Inited = true;
		return this;
	}
	
	public override void iniEffect (double time, UnityEngine.GameObject target, UnityEngine.Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect (time, target, transform, duration, resource);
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
		
		if(this.time.isSet() && this.time.end > time)
		{
			// While animation is disabled the angles stay put, but progress comes from the clock,
			// so they jump forward when it is enabled again.
			if(!mTaskManager.isAnimeEnable())
				return;
			
			cachedTransform.localEulerAngles = mTransform.moveSpin(sourceRotate, targetRotate, targetAngle, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
		}
		else
		{
			// Snaps to the exact end pose once the window has passed or was never set; for example
			// targetRotate (0,2,0) with targetAngle (0,45,0) ends at (0,765,0).
			cachedTransform.localEulerAngles = (targetRotate * 360) + targetAngle;
			Started = false;
		}
	}
}
