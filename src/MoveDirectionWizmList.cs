/*
 * Steps an mList by a given number of items over an eased time window while moving a transform
 * toward the panel position of the item count steps from the starting one. setEffect records the
 * direction and the list's current index. updateEffect calls next or prev just enough times to
 * keep the step counter in line with eased progress, and the last call finishes any remaining
 * steps and snaps to the list's current panel position.
 */
using UnityEngine;

public class MoveDirectionWizmList : Effect {
	#region class-define-vars
	mList mList;
	Vector3 source;
	mList.TRANSITION transition;
	/// <summary>
	/// Signed step count: positive steps with prev, negative steps with next, and zero moves the
	/// list nowhere.
	/// </summary>
	int count;
	/// <summary>
	/// Steps taken so far; it counts up for prev and down for next, so it shares count's sign.
	/// </summary>
	int pointer;
	/// <summary>
	/// List index at start; the moving transform heads for panelPostion(now + count).
	/// </summary>
	int now;
	
	double sourceDepth;
	double distDepth;
	bool depth;
	
	mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE;
	#endregion
	#region constructor
	public MoveDirectionWizmList () {
		Inited = false;
	}
	
	public MoveDirectionWizmList (Vector3 source, mList mList, int count, mTransform.EASETYPE easeType) {
		this.source = source;
		depth = false;
		
		this.easeType = easeType;
		this.mList = mList;
		Inited = true;
		this.count = count;
	}
	public MoveDirectionWizmList (Vector3 source, double sourceDepth, double distDepth, mList mList, int count, mDrag drag, mTransform.EASETYPE easeType) {
		this.source = source;
		
		this.sourceDepth = sourceDepth;
		this.distDepth = distDepth;
		depth = true;
		Inited = true;
		
		this.easeType = easeType;
		this.mList = mList;
		this.count = count;
	}
	public MoveDirectionWizmList set (Vector3 source, mList mList, int count, mTransform.EASETYPE easeType) {
		this.source = source;
		depth = false;
		
		this.easeType = easeType;
		this.mList = mList;
		Inited = true;
		this.count = count;
		return this;
	}
	public MoveDirectionWizmList set (Vector3 source, double sourceDepth, double distDepth, mList mList, int count, mDrag drag, mTransform.EASETYPE easeType) {
		this.source = source;
		
		this.sourceDepth = sourceDepth;
		this.distDepth = distDepth;
		depth = true;
		Inited = true;
		
		this.easeType = easeType;
		this.mList = mList;
		this.count = count;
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
		// Needs the base target from iniEffect as well as the list.
		if (!Inited || target == null || mList == null) {
			
			return;
		}
		if (count > 0) {
			transition = mList.TRANSITION.PREV;
		} else if (count < 0) {
			transition = mList.TRANSITION.NEXT;
		} else {
			transition = mList.TRANSITION.NONE;
		}
		pointer = 0;
		 
		now = mList.now();
		Started = true;
	}

	public override void updateEffect (double time) {
		if (!Started) return;

		if (this.time.isSet() && this.time.end > time) {
			
			// Example: count 3 at progress 0.4 gives RoundToInt(1.2) = 1, so one prev call moves
			// pointer from 0 to 1; count -3 gives -1 and one next call. One frame may take several
			// steps if progress jumps.
			int index = Mathf.RoundToInt(count * mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			while (pointer != index) {
				if (transition == mList.TRANSITION.NEXT) {
					mList.next(true);
					pointer--;
				}
				if (transition == mList.TRANSITION.PREV) {
					mList.prev(true);
					pointer++;
				}
			}
			if (depth) {
				cachedTransform.localPosition = 
					mTransform.moveDepth(
						mTransform.moveDirection(source,mList.panelPostion(now + count), 
						                         mTransform.getProgress(time, this.time.start, this.time.end, easeType))
						, (float)sourceDepth, (float)distDepth,
						mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			} else {
				cachedTransform.localPosition = 
					mTransform.moveDirection(source,mList.panelPostion(now + count),
					                         mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			}
		} else {
			// Finishing the remaining steps leaves the list count items away even if frames were
			// skipped; with count 0 the loop never runs.
			while (pointer != count) {
				if (transition == mList.TRANSITION.NEXT) {
					mList.next(true);
					pointer--;
				}
				if (transition == mList.TRANSITION.PREV) {
					mList.prev(true);
					pointer++;
				}
			}
			if (depth) {
				// Uses the list's index after stepping rather than now + count.
				cachedTransform.localPosition = 
					new Vector3(mList.panelPostion(mList.now()).x, mList.panelPostion(mList.now()).y, (float)distDepth);
			} else {
				cachedTransform.localPosition = mList.panelPostion(mList.now());
			}
			Started = false;
		}
	}
	
	#endregion
}
