/*
 * Moves a transform's local position from source to distination over an eased time window, and can
 * also interpolate z between two depth values. The constructors or the chainable set overloads
 * store the path. iniEffect hands timing to the base Effect, and setEffect picks the target and
 * sets Started. updateEffect is then called repeatedly with the current time until the window
 * ends, when it snaps to the end position and clears Started.
 */
using UnityEngine;

public class MoveDirection : Effect {
	#region class-define-vars
	/// <summary>
	/// When non-null, this replaces the target given to iniEffect once setEffect runs.
	/// </summary>
	GameObject targetObj;
	Vector3 source;
	Vector3 distination;
	
	double sourceDepth;
	double distDepth;
	/// <summary>
	/// True only for the overloads that take depth values; it selects the moveDepth path and the z
	/// used at the final snap.
	/// </summary>
	bool depth;
	
	mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE;
	#endregion
	#region constructor
	public MoveDirection () {
		Inited = false;
	}
	
	public MoveDirection (Vector3 source, Vector3 distination, mTransform.EASETYPE easeType) {
		this.source = source;
		this.distination = distination;
		depth = false;
		
		this.easeType = easeType;
		Inited = true;
	}
	public MoveDirection (Vector3 source, Vector3 distination, double sourceDepth, double distDepth, mTransform.EASETYPE easeType) {
		this.source = source;
		this.distination = distination;
		
		this.sourceDepth = sourceDepth;
		this.distDepth = distDepth;
		depth = true;
		
		this.easeType = easeType;
		Inited = true;
	}
	public MoveDirection (GameObject target, Vector3 source, Vector3 distination, mTransform.EASETYPE easeType) {
		targetObj = target;
		this.source = source;
		this.distination = distination;
		depth = false;
		
		this.easeType = easeType;
		Inited = true;
	}
	public MoveDirection (GameObject target, Vector3 source, Vector3 distination, double sourceDepth, double distDepth, mTransform.EASETYPE easeType) {
		targetObj = target;
		this.source = source;
		this.distination = distination;
		
		this.sourceDepth = sourceDepth;
		this.distDepth = distDepth;
		depth = true;
		
		this.easeType = easeType;
		Inited = true;
	}
	
	/// <summary>
	/// Reuses this instance with new values and returns it so calls can chain; it sets Inited,
	/// which setEffect needs. Overloads without a target leave any earlier targetObj in place.
	/// </summary>
	public MoveDirection set (Vector3 source, Vector3 distination, mTransform.EASETYPE easeType) {
		this.source = source;
		this.distination = distination;
		depth = false;
		
		this.easeType = easeType;
		Inited = true;
		return this;
	}
	public MoveDirection set (Vector3 source, Vector3 distination, double sourceDepth, double distDepth, mTransform.EASETYPE easeType) {
		this.source = source;
		this.distination = distination;
		
		this.sourceDepth = sourceDepth;
		this.distDepth = distDepth;
		depth = true;
		
		this.easeType = easeType;
		Inited = true;
		return this;
	}
	public MoveDirection set (GameObject target, Vector3 source, Vector3 distination, mTransform.EASETYPE easeType) {
		targetObj = target;
		this.source = source;
		this.distination = distination;
		depth = false;
		
		this.easeType = easeType;
		Inited = true;
		return this;
	}
	public MoveDirection set (GameObject target, Vector3 source, Vector3 distination, double sourceDepth, double distDepth, mTransform.EASETYPE easeType) {
		targetObj = target;
		this.source = source;
		this.distination = distination;
		
		this.sourceDepth = sourceDepth;
		this.distDepth = distDepth;
		depth = true;
		
		this.easeType = easeType;
		Inited = true;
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
		// An explicit targetObj overrides the base target. An uninited instance also takes
		// targetObj, which is null unless one was given, so it fails the check below and never
		// starts.
		if (!Inited || targetObj != null) {
			
			target = targetObj;
		}
		if (target == null) {
			return;
		}
		
		Started = true;
	}

	public override void updateEffect (double time) {
		if (!Started) return;

		// Interpolation runs only while the window is set and has not reached end; an unset
		// window, or a time at or past end, goes straight to the snap below.
		if (this.time.isSet() && this.time.end > time) {
			// With animation disabled the frame is skipped without moving, but once end passes the
			// else branch still snaps to the destination.
			if (!mTaskManager.isAnimeEnable()) return;
			if (depth) {
				cachedTransform.localPosition = 
					mTransform.moveDepth(
						mTransform.moveDirection(source,distination,
						                         mTransform.getProgress(time, this.time.start, this.time.end, easeType))
						, (float)sourceDepth, (float)distDepth,
						mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			} else {
				cachedTransform.localPosition = 
					mTransform.moveDirection(source,distination,
					                         mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			}
		} else {
			// Lands exactly on distination, with z set to distDepth in depth mode, whatever the
			// last eased frame produced; clearing Started stops further updates.
			if (depth) {
				cachedTransform.localPosition = new Vector3(distination.x, distination.y, (float)distDepth);
			} else {
				cachedTransform.localPosition = distination;
			}
			Started = false;
		}
	}
	
	#endregion
}
