/*
 * Effect that changes nothing: setEffect starts it once a target exists, and updateEffect only
 * clears Started after the time window ends, so it just occupies a span of time.
 */
using UnityEngine;

public class NoneEffect : Effect {
	
	public NoneEffect () {
		Inited = true;
	}

	public override void iniEffect (double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		base.iniEffect(time, target, transform, duration, resource);
	}

	public override void setEffect (double time) {
		if (!Inited || target == null) {
			return;
		}

		Started = true;
	}

	public override void updateEffect (double time) {
		if (!Started) return;

		if (this.time.isSet() && this.time.end > time) {
		} else {
			Started = false;
		}
	}
}
