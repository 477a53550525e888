/*
 * Shakes a widget around its rest position as a damage reaction, and the shake shrinks over the
 * effect's time. iniEffect records the rest position and sets up a first short leg toward a random
 * nearby point. updateEffect plays each leg, and once a leg's time passes it starts a new one from
 * the rest position with a smaller range, until the effect time ends.
 */
using UnityEngine;

public class MotionDamage : Effect
{
	int value;
	int antiSpeed;
	Vector3 defaultPosition;

	mTimePosition position;

	UIWidget widget;
	Color startColor;
	Color endColor;

	bool onoff = false;

	public MotionDamage()
	{
		this.Inited = false;
	}

	public MotionDamage(UIWidget widget, int MotionDamageValue, int antiSpeed, Color redColor, Color whiteColor, Vector3 defaultPosition)
	{
		this.widget = widget;
		this.startColor = redColor;
		this.endColor = whiteColor;
		this.Inited = true;

		this.value = MotionDamageValue;
		this.antiSpeed = antiSpeed;
		this.defaultPosition = defaultPosition;
	}

	public MotionDamage set(int MotionDamageValue)
	{
		this.Inited = true;

		this.value = MotionDamageValue;
		return this;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so value 4 yields offsets from -4 to
	/// 3 on x and y, while z stays at the rest depth.
	/// </summary>
	Vector3 setPosition(int value)
	{
		float X = Random.Range(-value, value);
		float Y = Random.Range(-value, value);
		

		return new Vector3(defaultPosition.x + X, defaultPosition.y + Y, defaultPosition.z);
	}


	public override void iniEffect (double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
	{
		base.iniEffect(time, target, transform, duration, resource);
		// The rest position is taken from the transform at init, replacing the one given to the
		// constructor.
		defaultPosition = this.cachedTransform.localPosition;

		// Each leg lasts antiSpeed, used as is for tick time and converted from milliseconds
		// otherwise.
		this.position = new mTimePosition(new mTime(time, time + (this.resource == EffectController.TimeResource.Tick ? this.antiSpeed : mUtil.ms2s(this.antiSpeed))),
                                  this.cachedTransform.localPosition,
                                  setPosition(this.value));
	}

	public override void setEffect (double time)
	{
		if(!this.Inited || this.target == null)return;

		this.onoff = true;

		this.Started = true;
	}
	public override void updateEffect(double time)
	{
		if(!this.Started)return;
		if(!this.position.isSet() || !this.position.time.isSet() || !this.time.isSet()){
			this.Started = false;
			return;
		}
		if(!mResource.Mode.setting.Animation)return;
		if(!mTaskManager.isAnimeEnable())return;

		
		this.cachedTransform.localPosition = mTransform.moveReturn(this.position.start, this.position.end, mTransform.getProgress(time, this.position.time.start, this.position.time.end, mTransform.EASETYPE.QUART_INOUT));
		
		if(this.position.isSet() && this.position.time.isSet() && time > this.position.time.end){

			// The remaining share of the overall effect time, with QUAD_OUT easing; value 10 at
			// ratio 0.4 gives (int)4 as the next leg's range.
			float ratio = 1.0f - mTransform.getProgress(time, this.time.start, this.time.end, mTransform.EASETYPE.QUAD_OUT);

			this.position.start = this.defaultPosition;
			this.position.end = setPosition((int)(this.value * ratio));
			this.position.time.start = time;
			this.position.time.end = time + (resource == EffectController.TimeResource.Tick ? this.antiSpeed : mUtil.ms2s(this.antiSpeed));

			if(this.time.isSet() && time > this.time.end){
				this.cachedTransform.localPosition = this.defaultPosition;
				this.Started = false;
			}
		}
	}

	public override void endEffect()
	{
		if(this.widget != null) this.widget.color = this.endColor;
		this.cachedTransform.localPosition = this.defaultPosition;
	}
}
