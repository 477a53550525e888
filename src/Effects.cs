/*
 * Time-driven Effect subclasses that animate scale, rotation, position, alpha, color and label
 * spacing, plus a holder that places a particle object and prewarms a move effect for it. Each
 * Effect works in the same order. A constructor or set stores the parameters and, when they are
 * complete, sets Inited. iniEffect forwards the timing to the base class, and setEffect arms
 * Started once the objects it needs are present. updateEffect is then called repeatedly with the
 * current time: while the base time window is open it interpolates with mTransform.getProgress,
 * and once time reaches the end it snaps to the final value and clears Started.
 */
using UnityEngine;

/// <summary>
/// Scales the effect's cachedTransform from source to distination over the base time window with
/// the chosen ease, ending exactly at distination.
/// </summary>
public class HitAnimationEffect:Effect{

	Vector3 source;
    Vector3 distination;
	Vector3 scaleSource;
    Vector3 scaleDistination;
	mTransform.EASETYPE easeType;

	public HitAnimationEffect(
		Vector3 scaleSource,
		Vector3 scaleDistination,
		Vector3 source,
		Vector3 distination,
		mTransform.EASETYPE easeType
	){
		this.scaleSource = scaleSource;
		this.scaleDistination = scaleDistination;
		this.source = source;
		this.distination = distination;
		this.easeType = easeType;
		// Every value arrives through the constructor, so the effect is ready once built;
		// setEffect still needs a target.
		Inited = true;
	}
	
	public override void iniEffect (
		double time, 
		GameObject target, 
		Transform transform, 
		long duration, 
		EffectController.TimeResource resource
	)
	{
		base.iniEffect(
			time, 
			target, 
			transform, 
			duration, 
			resource
		);
	}
	
	public override void setEffect(double time)
	{
		// Without a target there is nothing to animate, so Started stays false and updateEffect
		// returns at once.
		if(!this.Inited||this.target == null){return;
		}
		
		this.Started=true;
	}
	
	public override void updateEffect(double time)
	{
		
		if(!this.Started){return;
		}
		
		// While the window is open the scale is interpolated; the first call at or after time.end
		// falls to the else branch.
		if(this.time.isSet() && this.time.end>time)
        {
            // A skipped frame returns without touching Started, so the animation resumes on a
            // later call and still finishes at the end time. Frames are skipped when animation is
            // globally disabled or the measured FPS is below WaitFrameRate.
            if( !mTaskManager.isAnimeEnable() )return;
			if( mResource.Instance.WaitFrameRate>mUtil.getFPS() )return;
			
            cachedTransform.localScale = mTransform.scale(
				source,
				distination,
				mTransform.getProgress(
					time,
					this.time.start,
					this.time.end,
					this.easeType
				)
			);
		}else{
			// Snapping here makes the final scale exact even when the last frames were skipped.
			cachedTransform.localScale = distination;
			
			this.Started=false;
		}
		
	}

}

/// <summary>
/// Holds a particle GameObject with its audio, skill and scale data, places it under a parent and
/// prepares a manual move effect for it. isEnable records whether a particle was supplied and
/// guards the other members.
/// </summary>
public class ParticleAnimation{
	
	public string ModuleName="ParticleAnimation";

	public GameController controller;
	
	public Vector3 position;
	public Transform parent;
	
	public Vector3 target;
	
    public double warmTime;
    public double startTime;
    public double endTime;
	
	public GameObject particle;
	public Transform particleTransform;
	
	public GameController.AudioStruct audio;
	
	public mParams.Attribution attribution;
	
	public bool Started;
	
	public EffectController<MoveDirection> effect;
	
	public EquipmentData.SkillData skill;
	
	public bool isTest;
	
	public float scale;
	
	public bool isEnable=false;


	/// <summary>
	/// Factory that copies the arguments into a new instance and runs setFrame, so the returned
	/// object is already placed with its effect prewarmed, or is disabled when particle is null.
	/// </summary>
	public static ParticleAnimation Initialize(
		GameObject particle,
		GameController.AudioStruct audio,
		EquipmentData.SkillData skill,
		float scale,
		Transform transform,
		GameController controller
	)
	{
		ParticleAnimation r=new ParticleAnimation();
		r.controller=controller;
		r.parent=transform;
		r.particle=particle;
		r.audio=audio;
		r.skill=skill;
		r.scale=scale;
		r.setFrame();
		return r;
	}
	
	
	public virtual void setFrame()
	{
		
		// A null particle leaves isEnable false, which also makes isPlaying report false.
		if(particle==null){isEnable=false;return;}
		
		isEnable=true;
		// Places the particle with the skill animation layout design, parented to parent and set
		// to the test position.
		mLayout.setObject(particle,Setting.Game.SkillEffect.SkillAnimation.Design.clone.set(parent).set(Setting.Main.TestPosition));
			
		// The particle object must carry a ParticleSystem component, since its settings are
		// changed right away.
		var pt=particle.GetComponent<ParticleSystem>();
		pt.playOnAwake=true;
		particleTransform=particle.transform;
		mUtil.disableHeavy(particle);
		// Prewarms a MoveDirection effect named after the particle with the Manual and NeverSleep
		// options, then clears Started so nothing counts as running yet.
		effect=EffectController<MoveDirection>.Prewarm(particle,"ParticleMove_"+particle.name,
			new MoveDirection(),
			new EffectController.EffectOption[]{
                EffectController.EffectOption.Manual,
				EffectController.EffectOption.NeverSleep
			}
        );
		Started=false;
		
	}
	
	public void Play()
	{
		if(!isEnable)return;
	}
	
	/// <summary>
	/// Reads the live ParticleSystem state on each access instead of keeping a flag.
	/// </summary>
	public bool isPlaying{get{
		if(!isEnable)return false;
		return particle.GetComponent<ParticleSystem>().isPlaying;
	}}

	public void Stop()
	{
		if(!isEnable)return;
	}
	
	
	void OnDestroy()
	{
		isEnable=false;
	}
}

/// <summary>
/// Swings a sprite's rotation out by amount and back while fading its alpha in and then out. The
/// first half of the window uses easeTypeIn and fadeIn, the second half easeTypeOut and fadeOut;
/// afterwards the rotation returns to defaultAngle and the alpha to min.
/// </summary>
public class SkillAnimationEffect:Effect{
	
	SpriteRenderer widget;
	int min;
	int max;
	Vector3 amount;
	Vector3 defaultAngle;
	
	mTransform.EASETYPE easeTypeIn;
	mTransform.EASETYPE easeTypeOut;
	
	public SkillAnimationEffect(
		SpriteRenderer widget,
		int min,
		int max,
		Vector3 amount,
		Vector3 defaultAngle,
		mTransform.EASETYPE easeTypeIn,
		mTransform.EASETYPE easeTypeOut
	)
	{
		this.widget = widget;
		this.min=min;
		this.max=max;
		this.amount=amount;
		this.defaultAngle=defaultAngle;
		this.easeTypeIn=easeTypeIn;
		this.easeTypeOut=easeTypeOut;
		Inited=true;
	}
	
	public override void iniEffect (
		double time, 
		GameObject target, 
		Transform transform, 
		long duration, 
		EffectController.TimeResource resource
	)
	{
		base.iniEffect(
			time, 
			target, 
			transform, 
			duration, 
			resource
		);
	}
	
	public override void setEffect(double time)
	{
		// When a target was given it is replaced by the widget's own GameObject; with no target
		// the effect stays unstarted.
		if(this.target!=null){target = this.widget.gameObject;}
		if(!this.Inited||this.target == null){return;
		}
		
		this.Started=true;
	}
	
	public override void updateEffect(double time)
	{
		
		if(!this.Started){return;
		}
		
		// Phase one runs until end minus half of duration(). Example with start 0, end 1000 and a
		// duration of 1000: phase one covers times below 500, phase two covers 500 up to 1000, and
		// from 1000 on the else branch resets.
		if(this.time.isSet() && this.time.end-(this.time.duration()/2d)>time)
        {
            if( !mTaskManager.isAnimeEnable() )return;
			if( mResource.Instance.WaitFrameRate>mUtil.getFPS() )return;
            // The offset is added to defaultAngle, so the rotation follows the progress; the final
            // branch resets to defaultAngle.
            cachedTransform.localEulerAngles = defaultAngle + amount * mTransform.getProgress(time,this.time.start,this.time.start+(float)(this.time.end-this.time.start)/2f,this.easeTypeIn);
			// The fade uses linear progress (NONE) over phase one, independent of easeTypeIn.
			widget.color = mLayout.color(widget.color, mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end-this.time.duration()/2d, mTransform.EASETYPE.NONE)));
		}else if(this.time.isSet() && this.time.end>time){
			
            if( !mTaskManager.isAnimeEnable() )return;
			if( mResource.Instance.WaitFrameRate>mUtil.getFPS() )return;
			
			// Progress restarts at the midpoint and is inverted. If getProgress gives 1 at the end
			// of phase one and 0 at the start of phase two, an amount of (0,0,30) yields +30 on
			// both sides of the midpoint, so the rotation stays continuous.
			cachedTransform.localEulerAngles = defaultAngle + amount * (1f-mTransform.getProgress(time,this.time.start+(float)(this.time.end-this.time.start)/2f,this.time.end,this.easeTypeOut));
			widget.color = mLayout.color(widget.color, mTransform.fadeOut(this.min, this.max, mTransform.getProgress(time, this.time.end-this.time.duration()/2d, this.time.end, mTransform.EASETYPE.NONE)));
		}else{
			cachedTransform.localEulerAngles =defaultAngle;
			// The resting state puts the alpha back at the min level.
			widget.color = mLayout.color(widget.color, mLayout.alphaTrans(this.min));
			
			this.Started=false;
		}
		
	}
	
	public override void endEffect()
	{
		// A forced end restores only the rest angle; the widget color is left as it was.
		if(target!=null){
			cachedTransform.localEulerAngles =defaultAngle;
		}
	}
}





/// <summary>
/// Fades an optional icon, label and point from min to max and, when isMove is set, slides
/// cachedTransform from source to distination. Constructors without widgets leave Inited false, so
/// a set call that supplies widgets must come before setEffect can start it.
/// </summary>
public class SlideWindowEffect:Effect{
	
	UIWidget icon;
	UIWidget label;
	UIWidget point;
	Vector3 source;
    Vector3 distination;
	bool isMove;
	int min;
	int max;

	mTransform.EASETYPE easeType;
	
	public SlideWindowEffect(){
		Inited=false;
	}
	
	/// <summary>
	/// Stores only the fade range and ease; the widgets arrive later through set(icon, label).
	/// </summary>
	public SlideWindowEffect(
		int min,
		int max,
		mTransform.EASETYPE easeType
	)
	{
		reset();
		this.min=min;
		this.max=max;
		this.easeType = easeType;
		Inited=false;
	}
	
	
	/// <summary>
	/// Same as above, and also turns on movement between the two positions.
	/// </summary>
	public SlideWindowEffect(
		int min,
		int max,
		Vector3 source, 
		Vector3 dist,
		mTransform.EASETYPE easeType
	)
	{
		reset();
		isMove=true;
		this.source = source;
		this.distination = dist;
		this.min=min;
		this.max=max;
		this.easeType = easeType;
		Inited=false;
	}
	
	public SlideWindowEffect(
		UIWidget icon,
		UIWidget label,
		UIWidget point,
		int min,
		int max,
		mTransform.EASETYPE easeType
	)
	{
		reset();
		this.icon = icon;
		this.label = label;
		this.point = point;
		this.min=min;
		this.max=max;
		this.easeType = easeType;
		Inited=true;
	}
	
	public SlideWindowEffect(
		UIWidget icon,
		UIWidget label,
		UIWidget point,
		int min,
		int max,
		Vector3 source, 
		Vector3 dist,
		mTransform.EASETYPE easeType
	)
	{
		reset();
		isMove=true;
		this.icon = icon;
		this.point = point;
		this.label = label;
		this.source = source;
		this.distination = dist;
		this.min=min;
		this.max=max;
		this.easeType = easeType;
		Inited=true;
	}

    public SlideWindowEffect set(UIWidget icon, UIWidget label)
    {
        // reset clears isMove, so it is saved and restored to keep movement set up by a
        // constructor. min, max, the ease and the positions stay as they were, while point becomes
        // null.
        bool move = this.isMove;
        reset();
        this.isMove = move;
        this.icon = icon;
        this.label = label;
        this.Inited = true;
        return this;
    }

    public SlideWindowEffect set(
		UIWidget icon,
		UIWidget label,
		UIWidget point,
		int min,
		int max,
		mTransform.EASETYPE easeType
	)
	{
		reset();
		this.icon = icon;
		this.label = label;
		this.point = point;
		this.min=min;
		this.max=max;
		this.easeType = easeType;
		Inited=true;
		return this;
	}
	
	public SlideWindowEffect set(
		UIWidget icon,
		UIWidget label,
		UIWidget point,
		int min,
		int max,
		Vector3 source, 
		Vector3 dist,
		mTransform.EASETYPE easeType
	)
	{
		reset();
		isMove=true;
		this.icon = icon;
		this.point = point;
		this.label = label;
		this.source = source;
		this.distination = dist;
		this.min=min;
		this.max=max;
		this.easeType = easeType;
		Inited=true;
		return this;
	}

	/// <summary>
	/// Clears only the widgets and movement; the fade range, ease and positions survive so that
	/// set(icon, label) can reuse them.
	/// </summary>
	void reset()
	{
		point=null;
		icon=null;
		label=null;
		isMove=false;
	}

	public override void iniEffect (
		double time, 
		GameObject target, 
		Transform transform, 
		long duration, 
		EffectController.TimeResource resource
	)
	{
		base.iniEffect(
			time, 
			target, 
			transform, 
			duration, 
			resource
		);
	}
	
	public override void setEffect(double time)
	{
		// The label is the required widget; icon and point may be null and are skipped in
		// updateEffect.
		if(!this.Inited||this.label == null){return;
		}
		
		this.Started=true;
	}
	
	public override void updateEffect(double time)
	{
		
		if(!this.Started){return;
		}
		
		if(this.time.isSet() && this.time.end>time)
        {
            // No frame-rate check is made here, only the global animation switch.
            if( !mTaskManager.isAnimeEnable() )return;
			
			// Each widget uses the same eased progress; the icon goes through mLayout.color, while
			// the label and point take the value as alpha.
			if( icon != null ) icon.color = mLayout.color(icon.color, mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end, easeType)));
			if( label != null ) label.alpha = mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			if( point != null ) point.alpha = mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
			if(isMove){
				cachedTransform.localPosition = mTransform.moveDirection(this.source, this.distination, 
													mTransform.getProgress(
														time, 
														this.time.start, 
														this.time.end, 
														easeType
													)
				);
			}
		}else{
			// The final state puts max on every present widget and the destination position on the
			// transform, even if frames were skipped.
			if( icon != null )icon.color = mLayout.color(icon.color, max);
			if( label != null ) label.alpha = max;
			if( point != null ) point.alpha = max;
			if(isMove){
				cachedTransform.localPosition = distination;
			}
			this.Started=false;
		}
		
	}
	
	
}

/// <summary>
/// Animates a UILabel's spacingX from source to distination over the time window while stepping
/// through three sub-phases of length t01, t02 and t03. It stops at whichever comes first, the
/// window end or the end of the third phase, and both paths leave spacingX at distination.
/// </summary>
public class SpecialEffect:Effect{
	
	UILabel label;
	int source;
	int distination;

	int min;
	int max;
	int t01;
	int t02;
	int t03;
	int seq;
	mTime seqTime;
	mTransform.EASETYPE easeType;
	
	public SpecialEffect(){
		Inited=false;
	}
	
	public SpecialEffect(
		UILabel label,
		int source, 
		int distination,
		int min,
		int max,
		int t01,
		int t02,int t03,
		mTransform.EASETYPE easeType
	)
	{
		this.min=min;
		this.max=max;
		this.t01=t01;
		this.t02=t02;
		this.t03=t03;
		this.label = label;
		this.source = source;
		this.distination = distination;
		this.easeType = easeType;
		Inited=true;
	}
	
	/// <summary>
	/// new hides the inherited set member, so calls made through an Effect reference do not reach
	/// this overload.
	/// </summary>
	public new SpecialEffect set(
		UILabel label,
		int source, 
		int distination,
		int min,
		int max,
		int t01,
		int t02,int t03,
		mTransform.EASETYPE easeType
	)
	{
		this.min=min;
		this.max=max;
		this.t01=t01;
		this.t02=t02;
		this.t03=t03;
		this.label = label;
		this.source = source;
		this.distination = distination;
		this.easeType = easeType;
		Inited=true;
		return this;
	}
	
	/// <summary>
	/// Swaps only the label; Inited and all numbers stay as before.
	/// </summary>
	public new SpecialEffect set(UILabel label)
	{
		this.label=label;
		return this;
	}
	public override void iniEffect (
		double time, 
		GameObject target, 
		Transform transform, 
		long duration, 
		EffectController.TimeResource resource
	)
	{
		base.iniEffect(
			time, 
			target, 
			transform, 
			duration, 
			resource
		);
	}

	public override void setEffect(double time)
	{
		seq=0;
		// Phase lengths count as ticks when the resource is Tick, otherwise as milliseconds
		// converted with ms2s. The first phase is armed before the checks below, so it is reset
		// even when the effect does not start.
		seqTime.set(time,time+(resource==EffectController.TimeResource.Tick?t01:mUtil.ms2s((float)t01)));
		if(!this.Inited||this.label == null||this.target == null){return;
		}
		
		this.Started=true;
	}
	
	public override void updateEffect(double time)
	{
		
		if(!this.Started){return;
		}
		
		if(this.time.isSet() && this.time.end>time)
        {
			// spacingX follows the eased overall progress and is truncated to int.
			label.spacingX=(int)mTransform.value(
				this.source,
				this.distination,
				mTransform.getProgress(
					time,
					this.time.start,
					this.time.end,
					this.easeType)
			);
			
			// When the current phase is over, the next one starts at the current time. Example on
			// ticks with t01=10, t02=20 and t03=30 started at 100: the phases end near 110, 130
			// and 160, later if frames land past a boundary. With time.end at 150 the outer else
			// branch stops the effect first.
			if(!seqTime.isSet() || seqTime.end<=time){
				seq++;
				if(seq==1){
					seqTime.set(time,time+(
						resource==EffectController.TimeResource.Tick?
						t02:mUtil.ms2s((float)t02)
					));
				}else if(seq==2){
					seqTime.set(time,time+(
						resource==EffectController.TimeResource.Tick?
						t03:mUtil.ms2s((float)t03)
					));
				}else{
					label.spacingX = distination;
					this.Started=false;
				}
			}
		}else{
			label.spacingX = distination;
			this.Started=false;
		}
		
	}

	/// <summary>
	/// A forced end jumps to the final spacing; a null label is ignored.
	/// </summary>
	public override void endEffect()
	{
		if(label==null)return;
		label.spacingX = distination;
	}
}

/// <summary>
/// Runs cachedTransform through five timed phases: open from StartScale to normal size, hold at
/// Vector3.one for three phases with an optional screenshot in the third, then close back toward
/// StartScale. When mResource.Mode.setting.Animation is off, the open and close phases keep the
/// scale at one.
/// </summary>
public class SpecialMove:Effect{
	
	int t01;
	int t02;
	int t03;
	int t04;
	int t05;
	mTime seqTime;
	int seq;
	bool capture;
	mTransform.EASETYPE easeType;

	

	public SpecialMove(){
		Inited=false;
	}
	
	public SpecialMove(
		int t01,
		int t02,
		int t03,
		int t04,
		int t05,
		bool capture
	)
	{
		this.t01=t01;
		this.t02=t02;
		this.t03=t03;
		this.t04=t04;
		this.t05=t05;
		Inited=true;
		this.capture=capture;
		this.seqTime=default(mTime);
	}
	
	/// <summary>
	/// Collapsed start and end scale, with x at 3 and y at 0. If mTransform.scale blends linearly,
	/// a progress of 0.5 toward one gives (2, 0.5, 1).
	/// </summary>
	public static Vector3 StartScale = new Vector3(3.0f,0.0f,1.0f);
	/// <summary>
	/// Arms or cancels the one-shot screenshot for the next run.
	/// </summary>
	public SpecialMove set(bool capture)
	{
		this.capture=capture;
		return this;
	}
	
	public override void iniEffect (
		double time, 
		GameObject target, 
		Transform transform, 
		long duration, 
		EffectController.TimeResource resource
	)
	{
		base.iniEffect(
			time, 
			target, 
			transform, 
			duration, 
			resource
		);
	}

	public override void setEffect(double time)
	{
		
		// seq and the first phase window are reset only when Inited; a missing target still resets
		// them but leaves Started false.
		if(!this.Inited){return;
		}
		
		seq=0;
		seqTime.set(time,time+(resource==EffectController.TimeResource.Tick?t01:mUtil.ms2s((float)t01)));
		if(this.target == null){return;
		}
		
		this.Started=true;
	}
	
	public override void updateEffect(double time)
	{
		
		if(!this.Started){return;
		}
		
		if(this.time.isSet() && this.time.end>time)
        {
			// Inside an active phase the transform is driven; the frame that finds the phase
			// expired only advances seq and does not move the transform.
			if(seqTime.isSet() && seqTime.end>time){
	            // A disabled animation switch skips drawing but not phase advance, which happens
	            // in the else branch.
	            if( !mTaskManager.isAnimeEnable() )return;

				if(seq==0){
					if( mResource.Mode.setting.Animation
					 ){
						cachedTransform.localScale=mTransform.scale(
							StartScale,
							Vector3.one,
							mTransform.getProgress(
								time,
								seqTime.start,
								seqTime.end,
								mTransform.EASETYPE.QUAD_OUT
							)
						);
					}else{
						cachedTransform.localScale=mTransform.scale(
							Vector3.one,
							Vector3.one,
							mTransform.getProgress(
								time,
								seqTime.start,
								seqTime.end,
								mTransform.EASETYPE.QUAD_OUT
							)
						);
					}
				}
				else if(seq==1){
					cachedTransform.localScale=Vector3.one;
				}
				else if(seq==2){
					cachedTransform.localScale=Vector3.one;
					// capture is cleared before the call, so the screenshot is taken once per
					// arming even though this branch runs on every frame of the third phase.
					if(capture){
						capture=false;
						Application.CaptureScreenshot("ss02.png");
					}
				}
				else if(seq==3){cachedTransform.localScale=Vector3.one;}
				else{
					if( mResource.Mode.setting.Animation
					 ){
						cachedTransform.localScale=mTransform.scale(
							Vector3.one,
							StartScale,
							mTransform.getProgress(
								time,
								seqTime.start,
								seqTime.end,
								mTransform.EASETYPE.QUAD_OUT
							)
						);
					}else{
						cachedTransform.localScale=mTransform.scale(
							Vector3.one,
							Vector3.one,
							mTransform.getProgress(
								time,
								seqTime.start,
								seqTime.end,
								mTransform.EASETYPE.QUAD_OUT
							)
						);
					}
				}
			}else{
				// Each expiry loads the next length, t02 to t05, starting from the current time;
				// after t05 the scale is set to StartScale and the effect stops.
				seq++;
				if(seq==1){
					seqTime.set(time,time+(resource==EffectController.TimeResource.Tick?t02:mUtil.ms2s((float)t02)));
				}else if(seq==2){
					seqTime.set(time,time+(resource==EffectController.TimeResource.Tick?t03:mUtil.ms2s((float)t03)));
				}else if(seq==3){
					seqTime.set(time,time+(resource==EffectController.TimeResource.Tick?t04:mUtil.ms2s((float)t04)));
				}else if(seq==4){
					seqTime.set(time,time+(resource==EffectController.TimeResource.Tick?t05:mUtil.ms2s((float)t05)));
				}else{
					cachedTransform.localScale=StartScale;
					this.Started=false;
				}
			}
		}else{
			// The overall window can end before the five phases do; the transform still finishes
			// at StartScale.
			cachedTransform.localScale=StartScale;
			this.Started=false;
		}
	
		
	}
}

/// <summary>
/// Blends a background widget's color from startBGColor to endBGColor with eased progress over the
/// whole window, then sets endBGColor exactly. The window is split at its midpoint only to raise
/// changed in the second half; both halves compute the color the same way.
/// </summary>
public class SuperiorityChange : Effect{

	bool changed;
	UIWidget bg;
	Color startBGColor;
	Color endBGColor;
    mTransform.EASETYPE easeType;
	
	public SuperiorityChange(){
		Inited=false;
	}
	public SuperiorityChange set(
		UIWidget bg,
		Color startBGColor,
		Color endBGColor,
        mTransform.EASETYPE easeType
    )
	{
		this.bg = bg;
		this.startBGColor=startBGColor;
		this.endBGColor=endBGColor;
		this.easeType=easeType;
		Inited=true;
		
		return this;
	}
	
	public override void iniEffect (
		double time, 
		GameObject target, 
		Transform transform, 
		long duration, 
		EffectController.TimeResource resource
	)
	{
		base.iniEffect(
			time, 
			target, 
			transform, 
			duration, 
			resource
		);
	}
	
	public override void setEffect(double time)
	{
		if(!this.Inited||this.bg == null){return;
		}
		
		this.Started=true;
		// changed is cleared on each start so that the second half can raise it again.
		this.changed=false;
	}
	
	public override void updateEffect(double time)
	{
		
		if(!this.Started){return;
		}
		
		if(this.time.isSet() && this.time.end-(this.time.duration()/2d)>time)
        {
            if( !mTaskManager.isAnimeEnable() )return;
			if( mResource.Instance.WaitFrameRate>mUtil.getFPS() )return;
			
			// Progress spans the full window even in the first half, so the color keeps moving
			// across the midpoint without a jump.
			bg.color = mTransform.color(this.startBGColor, this.endBGColor, 
				mTransform.getProgress(time, this.time.start, this.time.end, this.easeType)
			);
		}else if(this.time.isSet() && this.time.end>time){
			
            if( !mTaskManager.isAnimeEnable() )return;
			if( mResource.Instance.WaitFrameRate>mUtil.getFPS() )return;
			
			if(!this.changed){
				this.changed=true;
			}
			bg.color = mTransform.color(this.startBGColor, this.endBGColor, 
				mTransform.getProgress(time, this.time.start, this.time.end, this.easeType)
			
			);
		}else{
			bg.color = endBGColor;
			this.Started=false;
		}
		
	}
}

/// <summary>
/// Makes one or two labels appear: alpha rises linearly from startFade to endFade, and scale grows
/// with QUAD_OUT from a start size to an end size times effectSize. The labels are switched on with
/// enableLight at start, and off with disableLight at the end or in endEffect.
/// </summary>
public class TextAppearAnimation : Effect{

	UILabel fade1;
	UILabel fade2;
	Vector3 start1;
	Vector3 start2;
	Vector3 end1;
	Vector3 end2;
	int startFade;
	int endFade;
	float effectSize;

    public TextAppearAnimation()
    {
        Inited = false;
    }

    public TextAppearAnimation(
		UILabel fade1,
		UILabel fade2,
		Vector3 start,
		Vector3 end,
		int startFade,
		int endFade,
		float EffectSize
	)
	{
		this.fade1 = fade1;
		// Only the x component of start and end is used, as a uniform factor on each label's
		// current scale: a label at (2,2,1) with start.x 0.5 starts at (1,1,0.5). Both labels must
		// be non-null here.
		this.start1=fade1.cachedTransform.localScale*start.x;
		this.start2=fade2.cachedTransform.localScale*start.x;
		this.fade2 = fade2;
		this.end1=fade1.cachedTransform.localScale*end.x;
		this.end2=fade2.cachedTransform.localScale*end.x;
		this.startFade=startFade;
		this.endFade=endFade;
		this.effectSize = EffectSize;
		Inited=true;
	}

	public TextAppearAnimation set(
		UILabel fade1,
		UILabel fade2,
		Vector3 start,
		Vector3 end,
		int startFade,
		int endFade,
		float EffectSize
	)
	{
		this.fade1 = fade1;
		this.fade2 = fade2;
		this.startFade=startFade;
		this.endFade=endFade;
		this.effectSize = EffectSize;
		Inited=true;
		
		return this;
	}

	public override void iniEffect (
		double time, 
		GameObject target, 
		Transform transform, 
		long duration, 
		EffectController.TimeResource resource
	)
	{
		base.iniEffect(
			time, 
			target, 
			transform, 
			duration, 
			resource
		);
	}

	public override void setEffect(double time)
	{
		if(!this.Inited||this.target == null){return;
		}
		
		// Alpha is zeroed before the label is enabled, so the first visible frame starts
		// transparent.
		if(fade1!=null){
			fade1.alpha = 0;
		}
		if(fade1!=null && !mUtil.checkLight(fade1)){
			mUtil.enableLight(this.fade1);
		}
		
		if(fade2!=null){
			fade2.alpha = 0;
		}
		if(fade2!=null && !mUtil.checkLight(fade2)){
			mUtil.enableLight(this.fade2);
		}
		
		this.Started=true;
	}
	
	public override void updateEffect(double time)
	{
		
		if(!this.Started){return;
		}
		
		if(this.time.isSet() && this.time.end>time)
        {
			if(fade1!=null){
				fade1.alpha = mTransform.fadeIn(this.startFade, this.endFade, 
					mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.NONE)
				);
				// The end size is end1*effectSize, the same value used by the final branch and
				// endEffect.
				fade1.cachedTransform.localScale=mTransform.scale(start1, end1*effectSize, 
					mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT)
				);
			}
			
			if(fade2!=null){
				fade2.alpha = mTransform.fadeIn(this.startFade, this.endFade, 
					mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.NONE)
				);
				fade2.cachedTransform.localScale=mTransform.scale(start2, end2*effectSize, 
					mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT)
				);
			}
		}else{
			if(fade1!=null){
				fade1.alpha = endFade;
				fade1.cachedTransform.localScale=end1*effectSize;
			}
			if(fade2!=null){
				fade2.alpha = endFade;
				fade2.cachedTransform.localScale=end2*effectSize;
			}
			
			// Labels are disabled only after the final state is written; the check skips labels
			// that are already off.
			if(fade1!=null && mUtil.checkLight(fade1)){
				mUtil.disableLight(this.fade1);
			}
			
			if( fade2!=null && mUtil.checkLight(fade2)){
				mUtil.disableLight(this.fade2);
			}
			this.Started=false;
		}
		
	}

	/// <summary>
	/// A forced end writes the same final alpha and scale as normal completion and disables the
	/// labels, but does not clear Started.
	/// </summary>
	public override void endEffect()
	{
		if(fade1!=null){
			fade1.alpha = this.endFade;
			fade1.cachedTransform.localScale=end1*effectSize;
		}
		
		if(fade2!=null){
			fade2.alpha = this.endFade;
			fade2.cachedTransform.localScale=end2*effectSize;
		}
		
		if(fade1!=null && mUtil.checkLight(fade1)){
			mUtil.disableLight(this.fade1);
		}
		
		if( fade2!=null && mUtil.checkLight(fade2)){
			mUtil.disableLight(this.fade2);
		}
	}
}
