/*
 * Drives four labels through a paired swap. In forward mode fade1 and fade3 move and rescale to
 * their combo spots while fade2 and fade4 fade in opposite directions along the same path; invert
 * mode plays the same motions backward. setEffect puts every non-null label at its start pose and
 * switches its light on through mUtil. updateEffect interpolates over this.time, and once the
 * window has passed it writes the final pose, switches off the lights of labels that end hidden,
 * and stops. endEffect writes that same final pose for the current direction, so an interrupted
 * run ends where a completed one would. Any label may be null and is then skipped.
 */
using UnityEngine;

public class ComboChangeAnimation : Effect
{
	/// <summary>
	/// Each of the four labels is moved, scaled or faded on its own, and any of them can be null.
	/// </summary>
	private UILabel fade1;
	private UILabel fade2;
	private UILabel fade3;
	private UILabel fade4;
	
	/// <summary>
	/// Picks the direction for the next run: false plays forward, true plays the reverse. It stays
	/// as set until set is called again.
	/// </summary>
	private bool invert;
	
	public ComboChangeAnimation()
	{
		Inited = false;
	}
	public ComboChangeAnimation(UILabel fade1, UILabel fade2, UILabel fade3, UILabel fade4)
	{
		this.fade1 = fade1;
		this.fade2 = fade2;
		this.fade3 = fade3;
		this.fade4 = fade4;
		
		Inited = true;
	}
	
	/// <summary>
	/// Only changes direction and marks the effect ready. The labels come only from the
	/// constructor, so an instance built with the empty constructor keeps all four null and a run
	/// moves nothing.
	/// </summary>
	public ComboChangeAnimation set(bool invert)
	{
		this.invert = invert;
		
		Inited = true;
		return this;		
	}
	
	public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect(time, target, transform, duration, resource);
	}
	
	public override void setEffect(double time)
	{
		if(!Inited || target == null)
			return;
		
		// Forward start pose: fade1 at full size on Label, fade2 opaque at Subject, fade3 at zero
		// scale on MovePosition, and fade4 transparent at Subject.
		if(!invert)
		{
			if(fade1 != null)
			{
				fade1.cachedTransform.localScale = Vector3.one;
				fade1.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Label.position;
				
				// A light is switched on only when mUtil.checkLight reports it off, so setting the
				// effect again does not enable it twice.
				if(!mUtil.checkLight(fade1))
					mUtil.enableLight(fade1);
			}
			if(fade2 != null)
			{
				fade2.alpha = 1;
				fade2.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Subject.position;
				
				if(!mUtil.checkLight(fade2))
				mUtil.enableLight(fade2);
			}
			if(fade3 != null)
			{
				fade3.cachedTransform.localScale = Vector3.zero;
				fade3.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.MovePosition;
				
				if(!mUtil.checkLight(fade3))
					mUtil.enableLight(fade3);
			}
			if(fade4 != null)
			{
				fade4.alpha = 0;
				fade4.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Subject.position;
				
				if(!mUtil.checkLight(fade4))
					mUtil.enableLight(fade4);
			}
		}
		else
		{
			// Reverse start pose places fade2 transparent and fade4 opaque at SubjectFantastic,
			// and fade3 at full size on LabelFantastic, matching where the forward run leaves
			// them.
			if(fade1 != null)
			{
				fade1.cachedTransform.localScale = Vector3.zero;
				fade1.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.ComboPosition;
				
				if(!mUtil.checkLight(fade1))
					mUtil.enableLight(fade1);
			}
			if(fade2 != null)
			{
				fade2.alpha = 0;
				fade2.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position;
				
				if(!mUtil.checkLight(fade2))
					mUtil.enableLight(fade2);
			}
			if(fade3 != null)
			{
				fade3.cachedTransform.localScale = Vector3.one;
				fade3.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.position;
				
				if(!mUtil.checkLight(fade3))
					mUtil.enableLight(fade3);
			}
			if(fade4 != null)
			{
				fade4.alpha = 1;
				fade4.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position;
				
				if(!mUtil.checkLight(fade4))
					mUtil.enableLight(fade4);
			}
		}
		
		Started = true;
	}
	
	/// <summary>
	/// Nothing here checks isAnimeEnable or frame rate, so every tick while Started writes a pose.
	/// </summary>
	public override void updateEffect(double time)
	{
		if(!Started)
			return;
		
		if(!invert)
		{
			// One QUAD_OUT progress value feeds every position and scale. The alphas use
			// EASETYPE.NONE progress instead.
			if(this.time.isSet() && this.time.end > time)
			{
				if(fade1 != null)
				{
					fade1.cachedTransform.localPosition = mTransform.moveDirection(Setting.Game.ScoreEffect.ComboAnimation.Label.position, Setting.Game.ScoreEffect.ComboAnimation.ComboPosition, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
					fade1.cachedTransform.localScale = mTransform.scale(Vector3.one, Setting.Game.ScoreEffect.ComboAnimation.ComboScale, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
				}
				if(fade2 != null)
				{
					// fade2 and fade4 get opposite fadeIn ranges, 255 to 0 and 0 to 255, over the
					// same progress, so one label goes as the other comes.
					fade2.alpha = mTransform.fadeIn(255, 0, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.NONE));
					fade2.cachedTransform.localPosition = mTransform.moveDirection(Setting.Game.ScoreEffect.ComboAnimation.Subject.position, Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
				}
				if(fade3 != null)
				{
					fade3.cachedTransform.localPosition = mTransform.moveDirection(Setting.Game.ScoreEffect.ComboAnimation.MovePosition, Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.position, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
					fade3.cachedTransform.localScale = mTransform.scale(Vector3.zero, Vector3.one, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
				}
				if(fade4 != null)
				{
					fade4.alpha = mTransform.fadeIn(0, 255, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.NONE));
					fade4.cachedTransform.localPosition = mTransform.moveDirection(Setting.Game.ScoreEffect.ComboAnimation.Subject.position, Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
				}
			}
			else
			{
				// The final forward pose is written exactly rather than taken from the last
				// progress value, because the last tick inside the window rarely lands on the end
				// time.
				if(fade1 != null)
				{
					fade1.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.ComboPosition;
					fade1.cachedTransform.localScale = Setting.Game.ScoreEffect.ComboAnimation.ComboScale;
				}
				if(fade2 != null)
				{
					fade2.alpha = 0;
					fade2.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position;
					
					// In forward mode only fade2 ends hidden, so only its light is switched off;
					// fade1, fade3 and fade4 stay lit.
					if(mUtil.checkLight(fade2))
						mUtil.disableLight(fade2);
				}
				if(fade3 != null)
				{
					fade3.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.position;
					fade3.cachedTransform.localScale = Vector3.one;
				}
				if(fade4 != null)
				{
					fade4.alpha = 1;
					fade4.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position;					
				}
				
				Started = false;
			}
		}
		else
		{
			// Every pair of endpoints is swapped relative to the forward branch, so a reverse run
			// retraces the forward path.
			if(this.time.isSet() && this.time.end > time)
			{
				if(fade1 != null)
				{
					fade1.cachedTransform.localPosition = mTransform.moveDirection(Setting.Game.ScoreEffect.ComboAnimation.ComboPosition, Setting.Game.ScoreEffect.ComboAnimation.Label.position, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
					fade1.cachedTransform.localScale = mTransform.scale(Setting.Game.ScoreEffect.ComboAnimation.ComboScale, Vector3.one, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
				}
				if(fade2 != null)
				{
					fade2.alpha = mTransform.fadeIn(0, 255, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.NONE));
					fade2.cachedTransform.localPosition = mTransform.moveDirection(Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position, Setting.Game.ScoreEffect.ComboAnimation.Subject.position, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
				}
				if(fade3 != null)
				{
					fade3.cachedTransform.localPosition = mTransform.moveDirection(Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.position, Setting.Game.ScoreEffect.ComboAnimation.MovePosition, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
					fade3.cachedTransform.localScale = mTransform.scale(Vector3.one, Vector3.zero, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
				}
				if(fade4 != null)
				{
					fade4.alpha = mTransform.fadeIn(255, 0, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
					fade4.cachedTransform.localPosition = mTransform.moveDirection(Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position, Setting.Game.ScoreEffect.ComboAnimation.Subject.position, mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT));
				}
			}
			else
			{
				// The final reverse pose equals the forward start pose, so the labels are ready
				// for another forward run.
				if(fade1 != null)
				{
					fade1.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Label.position;
					fade1.cachedTransform.localScale = Vector3.one;
				}
				if(fade2 != null)
				{
					fade2.alpha = 1;
					fade2.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Subject.position;
				}
				if(fade3 != null)
				{
					fade3.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.MovePosition;
					fade3.cachedTransform.localScale = Vector3.zero;
					
					// fade3 and fade4 end hidden in reverse, so their lights are switched off,
					// each only when checkLight reports it on.
					if(mUtil.checkLight(fade3))
						mUtil.disableLight(fade3);
				}
				if(fade4 != null)
				{
					fade4.alpha = 0;
					fade4.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Subject.position;
					
					if(mUtil.checkLight(fade4))
						mUtil.disableLight(fade4);
				}
				
				Started = false;
			}
		}
	}
	
	/// <summary>
	/// Writes the finished pose for the current invert value without checking Started or the time
	/// window. Calling it mid-run jumps straight to the end state and makes the same light changes
	/// as a normal finish.
	/// </summary>
	public override void endEffect()
	{
		// When invert is true this writes the reverse end pose, the same as the final reverse
		// branch of updateEffect.
		if(invert)
		{
			if(fade1 != null)
			{
				fade1.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Label.position;
				fade1.cachedTransform.localScale = Vector3.one;
			}
			if(fade2 != null)
			{
				fade2.alpha = 1;
				fade2.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Subject.position;
			}
			if(fade3 != null)
			{
				fade3.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.MovePosition;
				fade3.cachedTransform.localScale = Vector3.zero;
				
				if(mUtil.checkLight(fade3))
					mUtil.disableLight(fade3);
			}
			if(fade4 != null)
			{
				fade4.alpha = 0;
				fade4.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Subject.position;
				
				if(mUtil.checkLight(fade4))
					mUtil.disableLight(fade4);
			}
		}
		else
		{
			if(fade1 != null)
			{
				fade1.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.ComboPosition;
				fade1.cachedTransform.localScale = Setting.Game.ScoreEffect.ComboAnimation.ComboScale;
			}
			if(fade2 != null)
			{
				fade2.alpha = 0;
				fade2.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position;
				
				if(mUtil.checkLight(fade2))
					mUtil.disableLight(fade2);
			}
			if(fade3 != null)
			{
				fade3.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.position;
				fade3.cachedTransform.localScale = Vector3.one;
			}
			if(fade4 != null)
			{
				fade4.alpha = 1;
				fade4.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position;
			}
		}
	}
}
