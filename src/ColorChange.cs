/*
 * Fades the color of either a UIWidget or a SpriteRenderer from a start color to an end color
 * across the effect's time window. Constructors and set overloads choose the target and colors and
 * mark the effect Inited. setEffect marks it Started when at least one target is present.
 * updateEffect eases the color on each call until the window ends, then writes the end color and
 * clears Started.
 */
using UnityEngine;

public class ColorChange : Effect{
	
	private UIWidget widget;

	private SpriteRenderer spriteRenderer;
	
	private UIPanel panel;
	
	private AudioSource audio;
	
	private Color startColor;
	
	private Color endColor;
	
	private mTransform.EASETYPE easeType;
	
	public ColorChange(){
		
		this.Inited = false;
	}
	
	public ColorChange(UIWidget target, Color startColor, Color endColor, mTransform.EASETYPE easeType){
		
		this.widget = target;
		
		this.startColor = startColor;
		
		this.endColor = endColor;
		
		this.easeType = easeType;
		
		this.Inited = true;
	}

	public ColorChange(SpriteRenderer spriteRenderer, Color startColor, Color endColor, mTransform.EASETYPE easeType){
		
		this.spriteRenderer = spriteRenderer;
		
		this.startColor = startColor;
		
		this.endColor = endColor;
		
		this.easeType = easeType;
		
		this.Inited = true;
	}
	
	/// <summary>
	/// Sets only the target; colors and ease type keep whatever an earlier call stored, or their
	/// default values if none did.
	/// </summary>
	public ColorChange set (UIWidget target) {
		
		this.widget = target;

		this.Inited = true;
		
		return this;
	}

	public ColorChange set (SpriteRenderer target) {
		
		this.spriteRenderer = target;
		
		this.Inited = true;
		
		return this;
	}
	
	public ColorChange set (UIWidget target, Color startColor, Color endColor, mTransform.EASETYPE easeType) {
		
		this.widget = target;
		
		this.startColor = startColor;
		
		this.endColor = endColor;
		
		this.easeType = easeType;
		
		this.Inited = true;
		
		return this;
	}

	public ColorChange set (SpriteRenderer target, Color startColor, Color endColor, mTransform.EASETYPE easeType) {
		
		this.spriteRenderer = target;
		
		this.startColor = startColor;
		
		this.endColor = endColor;
		
		this.easeType = easeType;
		
		this.Inited = true;
		
		return this;
	}

	public override void iniEffect (double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		
		
		base.iniEffect(time, target, transform, duration, resource);
	}

	public override void setEffect (double time) {

		// && binds tighter than ||, so this returns when the effect is not Inited or when both
		// targets are null.
		if(!Inited || this.spriteRenderer == null && this.widget == null) return;
		
		this.Started = true;
		
	}
	
	public override void updateEffect (double time) {
		
		if(!Started) return;


		if(this.time.isSet() && this.time.end > time){

			// When both targets are set, only the widget is colored, here and in the final step
			// below.
			if(widget != null){

				widget.color = mTransform.color(startColor, endColor,
			                                          
			                                          mTransform.getProgress(time, this.time.start,this.time.end, easeType)
			                                          
			                                          );
			}else if (spriteRenderer != null){

				spriteRenderer.color = mTransform.color(startColor, endColor,
				                                        
				                                        mTransform.getProgress(time, this.time.start,this.time.end, easeType)
				                                        
				                                        );

			}
			
		}else{

			// Once time reaches the window end, or when no time window is set, the end color is
			// written directly and the effect stops updating.
			if(widget != null){

				widget.color = endColor;

			}else if (spriteRenderer != null){

				spriteRenderer.color = endColor;

			}
			
			this.Started = false;
		}
		
	}


}
