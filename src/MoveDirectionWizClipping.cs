/*
 * Slides a UIPanel's transform from source to distination while offsetting its baseClipRegion
 * along the axes picked by clipDirection. setEffect records the panel's clip region at start, and
 * updateEffect interpolates both position and clip with the same eased progress. At the end it
 * snaps the position to the destination and writes the recorded clip back.
 */
using UnityEngine;

public class MoveDirectionWizClipping : Effect {
	#region class-define-vars
	UIPanel targetObj;
	Vector3 source;
	Vector3 distination;
	/// <summary>
	/// Only the signs of x and y are read. Zero leaves that clip axis alone; negative or positive
	/// chooses which end of the clip motion carries the offset. z is ignored.
	/// </summary>
	Vector3 clipDirection;
	
	double sourceDepth;
	double distDepth;
	bool depth;
	
	/// <summary>
	/// Clip region captured in setEffect; both clip endpoints are built from it, and it is written
	/// back when the effect ends.
	/// </summary>
	Vector4 defaultClip;
	
	mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE;
	#endregion
	#region constructor
	public MoveDirectionWizClipping () {
		Inited = false;
	}
	
	public MoveDirectionWizClipping (UIPanel target, Vector3 source, Vector3 distination, Vector3 ClipDirection, mTransform.EASETYPE easeType) {
		targetObj = target;
		this.source = source;
		this.distination = distination;
		clipDirection = ClipDirection;
		Inited = true;
		depth = false;
		
		this.easeType = easeType;
	}
	public MoveDirectionWizClipping (UIPanel target, Vector3 source, Vector3 distination, Vector3 ClipDirection, double sourceDepth, double distDepth, mTransform.EASETYPE easeType) {
		targetObj = target;
		this.source = source;
		this.distination = distination;
		clipDirection = ClipDirection;
		Inited = true;
		
		this.sourceDepth = sourceDepth;
		this.distDepth = distDepth;
		depth = true;
		
		this.easeType = easeType;
	}
	
	public MoveDirectionWizClipping set (UIPanel target, Vector3 source, Vector3 distination, Vector3 ClipDirection, mTransform.EASETYPE easeType) {
		targetObj = target;
		this.source = source;
		this.distination = distination;
		clipDirection = ClipDirection;
		Inited = true;
		depth = false;
		
		this.easeType = easeType;
		return this;
	}
	public MoveDirectionWizClipping set (UIPanel target, Vector3 source, Vector3 distination, Vector3 ClipDirection, double sourceDepth, double distDepth, mTransform.EASETYPE easeType) {
		targetObj = target;
		this.source = source;
		this.distination = distination;
		clipDirection = ClipDirection;
		Inited = true;
		
		this.sourceDepth = sourceDepth;
		this.distDepth = distDepth;
		depth = true;
		
		this.easeType = easeType;
		return this;
	}
	#endregion
	
	#region class-initializer
	public override void iniEffect (double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		base.iniEffect(time, target, transform, duration, resource);
	}

	#endregion
	
	#region effector-target
	
	public override void setEffect (double time) {
		// Only the panel given to the constructor or set is used; the base target is not
		// consulted, and without a panel the effect never starts.
		if (!Inited || targetObj == null) return;
		// Reading the clip here, not in the constructor, takes the region as it is when the effect
		// starts.
		defaultClip = targetObj.baseClipRegion;
		Started = true;
	}

	public override void updateEffect (double time) {
		if (!Started) return;
		// An inactive panel pauses the effect: it returns without moving or finishing, and resumes
		// when reactivated, possibly already past end.
		if (targetObj != null && !targetObj.cachedGameObject.activeSelf) return;
		if (this.time.isSet() && this.time.end > time) {
			if (depth) {
				targetObj.cachedTransform.localPosition =  
					mTransform.moveDepth(
						mTransform.moveDirection(source,distination,
						                         mTransform.getProgress(time, this.time.start, this.time.end, easeType))
						, (float)sourceDepth, (float)distDepth,
						mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			} else {
				targetObj.cachedTransform.localPosition = 
					mTransform.moveDirection(source,distination,
					                         mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			}
			// Worked x example: source.x 0, distination.x 100, defaultClip.x 0. A negative
			// clipDirection.x runs clip x from 100 to 0 while position runs from 0 to 100, so
			// position plus clip is 100 at both ends. A positive one runs clip x from 0 to -100,
			// so the sum is 0 at both ends. Clip size (z, w) never changes.
			if (clipDirection.x != 0 && clipDirection.y != 0) { // both
				targetObj.baseClipRegion =
					mTransform.moveDirection(new Vector4( (clipDirection.x < 0 ? distination.x - source.x : 0) + defaultClip.x, 
					                                      (clipDirection.y < 0 ? distination.y - source.y : 0) + defaultClip.y, defaultClip.z, defaultClip.w), 
					                         new Vector4( (clipDirection.x > 0 ? source.x - distination.x : 0) + defaultClip.x, 
					                                      (clipDirection.y > 0 ? source.y - distination.y : 0) + defaultClip.y, defaultClip.z, defaultClip.w), 
					                         mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			} else if (clipDirection.x != 0) { // x - only
				targetObj.baseClipRegion =
					mTransform.moveDirection(new Vector4( (clipDirection.x < 0 ? distination.x - source.x : 0) + defaultClip.x,
					                                      defaultClip.y, defaultClip.z, defaultClip.w), 
					                         new Vector4( (clipDirection.x > 0 ? source.x - distination.x : 0) + defaultClip.x, 
					                                      defaultClip.y, defaultClip.z, defaultClip.w), 
					                         mTransform.getProgress(time, this.time.start, this.time.end, easeType));
				
			} else if (clipDirection.y != 0) { // y - only
				
				targetObj.baseClipRegion =
					mTransform.moveDirection(new Vector4(  defaultClip.x, (clipDirection.y < 0 ? distination.y - source.y : 0) + defaultClip.y, 
					                                     defaultClip.z, defaultClip.w), 
					                         new Vector4(  defaultClip.x, (clipDirection.y > 0 ? source.y - distination.y : 0) + defaultClip.y, 
					                                     defaultClip.z, defaultClip.w), 
					                         mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			}
		} else {
			if (depth) {
				targetObj.cachedTransform.localPosition = new Vector3(distination.x, distination.y, (float)distDepth);
			} else {
				targetObj.cachedTransform.localPosition = distination;
			}
			// Writes back the clip recorded at start. In the positive-direction case this differs
			// from the last interpolated clip by source minus distination.
			targetObj.baseClipRegion = defaultClip;
			Started = false;
		}
	}
	
	#endregion
}
