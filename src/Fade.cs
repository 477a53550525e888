/*
 * Fades one target's alpha or volume from min to max over the base time window. A constructor or
 * set call picks the target and clears any other, and setEffect starts only if one is present.
 * Each updateEffect then writes an eased value until the window ends, writes max and clears
 * Started. endEffect writes the same end values, so a fade stopped early still lands on max.
 * Sprite and material colours pass through mLayout.color, and the panel end value through
 * mLayout.alphaTrans.
 */
using UnityEngine;

/// <summary>
/// フェードイン/アウトエフェクト
///
/// <para><b>設定後は必ず呼び出すこと</b></para>
/// </summary>
public class Fade : Effect {
	/// <summary>
	/// At most one of these five is non-null after any constructor or set that takes a target,
	/// because each calls reset first; updateEffect and endEffect pick the first non-null one in
	/// this order.
	/// </summary>
	SpriteRenderer sprite;
	UIWidget widget;
	UIPanel panel;
	AudioSource audio;
	Material material;

	private int min;
	private int max;
	private mTransform.EASETYPE easeType;

	public Fade() {
		this.Inited = false;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='min'>
	/// 最小値
	/// </param>
	/// <param name='max'>
	/// 最大値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Fade(int min, int max = 0, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		// No target is assigned and reset is not called, so setEffect will not start until a set
		// overload supplies one.
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='target'>
	/// 演出対象のSprite。
	/// </param>
	/// <param name='min'>
	/// 最小値
	/// </param>
	/// <param name='max'>
	/// 最大値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Fade(SpriteRenderer target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.sprite = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='target'>
	/// 演出対象のUIWidget。
	/// </param>
	/// <param name='min'>
	/// 最小値
	/// </param>
	/// <param name='max'>
	/// 最大値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Fade(UIWidget target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.widget = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='target'>
	/// 演出対象のUIPanel。
	/// </param>
	/// <param name='min'>
	/// 最小値
	/// </param>
	/// <param name='max'>
	/// 最大値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Fade(UIPanel target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.panel = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='target'>
	/// 演出対象のAudioSource。
	/// </param>
	/// <param name='min'>
	/// 最小値
	/// </param>
	/// <param name='max'>
	/// 最大値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Fade(AudioSource target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.audio = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='target'>
	/// 演出対象のMaterial。
	/// </param>
	/// <param name='min'>
	/// 最小値
	/// </param>
	/// <param name='max'>
	/// 最大値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Fade(Material target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.material = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
	}

	/// <summary>
	/// Keeps the existing min, max and easeType; only the target changes.
	/// </summary>
	public Fade set(SpriteRenderer target) {
		reset();
		this.sprite = target;
		this.Inited = true;
		return this;
	}

	public Fade set(UIWidget target) {
		reset();
		this.widget = target;
		this.Inited = true;
		return this;
	}

	public Fade set(UIPanel target) {
		reset();
		this.panel = target;
		this.Inited = true;
		return this;
	}

	public Fade set(AudioSource target) {
		reset();
		this.audio = target;
		this.Inited = true;
		return this;
	}

	public Fade set(SpriteRenderer target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.sprite = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
		return this;
	}

	public Fade set(UIWidget target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.widget = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
		return this;
	}

	public Fade set(UIPanel target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.panel = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
		return this;
	}

	public Fade set(AudioSource target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.audio = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
		return this;
	}

	public Fade set(Material target, int min, int max, mTransform.EASETYPE easeType = mTransform.EASETYPE.NONE) {
		reset();
		this.material = target;
		this.min = min;
		this.max = max;
		this.easeType = easeType;
		this.Inited = true;
		return this;
	}

	private void reset() {
		this.sprite = null;
		this.widget = null;
		this.panel = null;
		this.audio = null;
		this.material = null;
	}

	/// <summary>
	/// Adds nothing to the base set-up; the window length comes from the duration the controller
	/// passes.
	/// </summary>
	public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		base.iniEffect(time, target, transform, duration, resource);
	}

	/// <summary>
	/// 遅延後アニメ開始.
	/// </summary>
	public override void setEffect(double time) {
		// && binds tighter than ||, so this returns when the effect is not initialised or when
		// every target is null; Started then stays false and the controller pauses it on its first
		// update.
		if(!this.Inited || this.sprite == null && this.widget == null && this.panel == null && this.audio == null && this.material == null) {
			return;
		}
		this.Started = true;
	}

	/// <summary>
	/// アニメ更新.
	/// </summary>
	public override void updateEffect(double time) {
		if(!this.Started) {
			return;
		}

		// While the target's GameObject is inactive nothing is written and Started stays set;
		// progress comes from the clock, so if the window has passed when the object is active
		// again, the next update goes straight to the end branch.
		if(this.sprite != null && !this.sprite.gameObject.activeSelf) {
			return;
		}
		if(this.widget != null && !this.widget.cachedGameObject.activeSelf) {
			return;
		}
		if(this.audio != null && !this.audio.gameObject.activeSelf) {
			return;
		}

		// isSet guards an unset window; the comparison is strict, so at a time equal to end the
		// end branch runs.
		if(this.time.isSet() && this.time.end > time) {
			if(!mTaskManager.isAnimeEnable()) {
				return;
			}
			if(this.sprite != null) {
				// Progress from getProgress, with the window and easeType, feeds mTransform.fadeIn
				// between min and max; sprite and material combine the result with their current
				// colour through mLayout.color.
				this.sprite.color = mLayout.color(this.sprite.color, mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end, this.easeType)));
			} else if(this.widget != null) {
				this.widget.alpha = mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end, this.easeType));
			} else if(this.panel != null) {
				this.panel.alpha = mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end, this.easeType));
			} else if(this.audio != null) {
				this.audio.volume = mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end, this.easeType));
			} else if(this.material != null) {
				this.material.color = mLayout.color(this.material.color, mTransform.fadeIn(this.min, this.max, mTransform.getProgress(time, this.time.start, this.time.end, this.easeType)));
			}
		} else {
			if(this.sprite != null) {
				this.sprite.color = mLayout.color(this.sprite.color, this.max);
			} else if(this.widget != null) {
				this.widget.alpha = (float)this.max;
			} else if(this.panel != null) {
				this.panel.alpha = mLayout.alphaTrans(this.max);
			} else if(this.audio != null) {
				// The volume end value is max divided by 255, so max 255 gives 1.0 and max 0 gives
				// silence.
				this.audio.volume = (float)this.max / 255.0f;
			} else if(this.material != null) {
				this.material.color = mLayout.color(this.material.color, this.max);
			}
			// Clearing Started makes isDestroy true, which is how the controller learns the fade
			// is over and pauses it.
			this.Started = false;
		}
	}

	/// <summary>
	/// EffectController calls this when it stops or disposes the effect while it still has an ID;
	/// it forces the same end values as normal completion.
	/// </summary>
	public override void endEffect() {
		if(this.sprite != null) {
			this.sprite.color = mLayout.color(this.sprite.color, this.max);
		} else if(this.widget != null) {
			this.widget.alpha = (float)this.max;
		} else if(this.panel != null) {
			this.panel.alpha = mLayout.alphaTrans(this.max);
		} else if(this.audio != null) {
			this.audio.volume = (float)this.max / 255.0f;
		} else if(this.material != null) {
			this.material.color = mLayout.color(this.material.color, this.max);
		}
	}
}
