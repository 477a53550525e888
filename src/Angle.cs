/*
 * Animates a transform's local Euler angles from a source angle to a target angle across the
 * effect's time window. The constructor or set stores the angles and ease type and marks the
 * effect Inited. setEffect then marks it Started only if a target exists. updateEffect eases the
 * angle on each call until the window ends, then snaps to the target and clears Started.
 */
using UnityEngine;

public class Angle : Effect{
	
	private Vector3 sourceAngle;
	
	private Vector3 targetAngle;
	
	private mTransform.EASETYPE easeType;
	
	public Angle(){
		
		this.Inited = false;
	}
	
	public Angle(Vector3 sourceAngle, Vector3 targetAngle, mTransform.EASETYPE easeType){
		
		this.sourceAngle = sourceAngle;
		
		this.targetAngle = targetAngle;
		
		this.targetAngle = targetAngle;
		
		this.easeType = easeType;
		
		this.Inited = true;
	}
	
	public Angle set (Vector3 sourceAngle, Vector3 targetAngle, mTransform.EASETYPE easeType) {
		
		this.sourceAngle = sourceAngle;
		
		this.targetAngle = targetAngle;
		
		this.targetAngle = targetAngle;
		
		this.easeType = easeType;
		
		this.Inited = true;
		
		return this;
	}

	public override void iniEffect (double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		
		base.iniEffect(time, target, transform, duration, resource);
	}

	public override void setEffect (double time) {

		if(!Inited || this.target == null) return;

		this.Started = true;

	}
	
	public override void updateEffect (double time) {
		
		if(!Started) return;

		

		if(this.time.isSet() && this.time.end > time ){

			// While animation is disabled the angle is left untouched; the snap below still
			// happens once the window has passed.
			if(!mTaskManager.isAnimeEnable()){
				return;
			}

			cachedTransform.localEulerAngles = mTransform.moveAngle(sourceAngle, targetAngle,

			                                     mTransform.getProgress(time, this.time.start,this.time.end, easeType)

			                                     );

			
		}else{
			
			cachedTransform.localEulerAngles = targetAngle;
			this.Started = false;
		}
		
	}

}
