/*
 * Moves a scroll view's content transform from source to distination while sliding the panel's
 * clip region toward an end region derived from the destination, both on the same eased progress.
 * setEffect captures the starting clip and computes the end clip, and updateEffect interpolates
 * both each frame. The final call snaps both to their end values and clears Started.
 */
using UnityEngine;

public class MoveDirectionWizDraggablePanel : Effect {
	#region class-define-vars
	UIScrollView panel;
	/// <summary>
	/// Moved in the non-depth branch; the depth branch writes the inherited cachedTransform
	/// instead.
	/// </summary>
	Transform pTransform;
	Vector3 source;
	Vector4 panelSource;
	Vector3 distination;
	/// <summary>
	/// Added to the negated destination to place the end clip centre.
	/// </summary>
	Vector3 offset;
	Vector4 panelDistination;
	
	double sourceDepth;
	double distDepth;
	bool depth;
	
	mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE;
	#endregion
	#region constructor
	public MoveDirectionWizDraggablePanel () {
		Inited = false;
	}
	
	public MoveDirectionWizDraggablePanel (UIScrollView panel, Transform transform, Vector3 source, 
	                                       Vector3 distination, Vector3 offset, mTransform.EASETYPE easeType) {
		this.panel = panel;
		this.pTransform = transform;
		this.source = source;
		this.distination = distination;
		depth = false;
		
		Inited = true;
		this.easeType = easeType;
		this.offset = offset;
	}
	public MoveDirectionWizDraggablePanel (UIScrollView panel, Transform transform, Vector3 source, 
	                                       Vector3 distination, Vector3 offset, 
	                                       double sourceDepth, double distDepth, mTransform.EASETYPE easeType) {
		this.panel = panel;
		this.pTransform = transform;
		this.source = source;
		this.distination = distination;
		
		this.sourceDepth = sourceDepth;
		Inited = true;
		this.distDepth = distDepth;
		depth = true;
		
		this.easeType = easeType;
		this.offset = offset;
	}
	
	public MoveDirectionWizDraggablePanel set (UIScrollView panel, Transform transform, Vector3 source, 
	                                           Vector3 distination, Vector3 offset, mTransform.EASETYPE easeType) {
		this.panel = panel;
		this.pTransform = transform;
		this.source = source;
		this.distination = distination;
		depth = false;
		
		Inited = true;
		this.easeType = easeType;
		this.offset = offset;
		return this;
	}
	public MoveDirectionWizDraggablePanel set (UIScrollView panel, Transform transform, Vector3 source, 
	                                           Vector3 distination, Vector3 offset, 
	                                           double sourceDepth, double distDepth, mTransform.EASETYPE easeType) {
		this.panel = panel;
		this.pTransform = transform;
		this.source = source;
		this.distination = distination;
		
		this.sourceDepth = sourceDepth;
		Inited = true;
		this.distDepth = distDepth;
		depth = true;
		
		this.easeType = easeType;
		this.offset = offset;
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
		// Needs a scroll view from the constructor or set; the base target is not checked.
		if (!Inited || panel == null) {
			return;
		}
		panelSource = panel.panel.baseClipRegion;
		// The clip centre moves opposite to the content. For example, distination (200, -50) with
		// offset (10, 0) gives an end centre of (-190, 50), keeping the starting clip's size (z,
		// w).
		panelDistination = new Vector4(-distination.x + offset.x, -distination.y + offset.y, panelSource.z, panelSource.w);
		
		Started = true;
	}

	public override void updateEffect (double time) {
		if (!Started) return;
		// An inactive panel skips the frame without finishing, so the effect resumes when the
		// panel is shown again.
		if (panel != null && panel.panel != null && !panel.panel.cachedGameObject.activeSelf) return;
		if (this.time.isSet() && this.time.end > time) {
			if (depth) {
				cachedTransform.localPosition =  
					mTransform.moveDepth(
						mTransform.moveDirection(source,distination,
						                         mTransform.getProgress(time, this.time.start, this.time.end, easeType))
						, (float)sourceDepth, (float)distDepth,
						mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			} else {
				pTransform.localPosition = 
					mTransform.moveDirection(source,distination,
					                         mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			}
			// Uses the same eased progress as the position so clip and content arrive together.
			panel.panel.baseClipRegion = 
				mTransform.moveDirection(panelSource,panelDistination,
				                         mTransform.getProgress(time, this.time.start, this.time.end, easeType));

		} else {
			if (depth) {
				cachedTransform.localPosition = new Vector3(distination.x, distination.y, (float)distDepth);
			} else {
				pTransform.localPosition = distination;
			}
			// The end clip is the precomputed panelDistination, not a value read back from the
			// panel.
			panel.panel.baseClipRegion = panelDistination;
			Started = false;
		}
	}

	#endregion
}
