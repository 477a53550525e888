using UnityEngine;

/// <summary>
/// 数値カウントエフェクト.
///
/// <b>設定後は必ず呼び出すこと</b>
/// </summary>
public class Count : Effect {
	/// <summary>
	/// Effect target is this label; setEffect refuses to start while it is null, so every
	/// constructor and set overload assigns it before setting Inited.
	/// </summary>
	private UILabel label;
	private long start;
	private long end;
	private string format;
	/// <summary>
	/// When true, positive values are prefixed with "+"; zero and negatives get no sign prefix
	/// (negatives keep their own minus).
	/// </summary>
	private bool plusminus;
	private mTransform.EASETYPE easeType;

	/// <summary>
	/// Leaves Inited false, so setEffect will not start until one of the set overloads is called.
	/// </summary>
	public Count() {
		this.Inited = false;
	}

	/// <summary>
	/// コンストラクタ.
	///
	/// 表示フォーマットはそのままです
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count(UILabel label, int start, int end, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = null;
		this.easeType = easeType;
		Inited = true;
	}

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='format'>
	/// カウント表示フォーマット。
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count(UILabel label, int start, int end, string format, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = format;
		this.easeType = easeType;
		Inited = true;
	}

	/// <summary>
	/// コンストラクタ.
	///
	/// 表示フォーマットはそのままです。
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count(UILabel label, long start, long end, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = null;
		this.easeType = easeType;
		Inited = true;
	}

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='format'>
	/// カウント表示フォーマット。
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count(UILabel label, long start, long end, string format, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = format;
		this.easeType = easeType;
		Inited = true;
	}

	/// <summary>
	/// 対象ラベルを設定.
	/// </summary>
	/// <param name='label'>
	/// エフェクト対象となるlabel.
	/// </param>
	public Count set(UILabel label) {
		this.label = label;
		Inited = true;
		return this;
	}

	/// <summary>
	/// 設定.
	///
	/// 表示フォーマットはそのままです。
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count set(UILabel label, int start, int end, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = null;
		this.easeType = easeType;
		Inited = true;
		return this;
	}

	/// <summary>
	/// 設定.
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='format'>
	/// カウント表示フォーマット。
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count set(UILabel label, int start, int end, string format, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = format;
		this.easeType = easeType;
		Inited = true;
		return this;
	}

	/// <summary>
	/// 設定.
	///
	/// 表示フォーマットはそのままです。
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count set(UILabel label, long start, long end, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = null;
		this.easeType = easeType;
		Inited = true;
		return this;
	}

	/// <summary>
	/// 設定.
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='format'>
	/// カウント表示フォーマット。
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count set(UILabel label, long start, long end, string format, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = format;
		this.easeType = easeType;
		Inited = true;
		return this;
	}

	/// <summary>
	/// 設定.
	///
	/// 表示フォーマットはそのままです。
	/// </summary>
	/// <param name='start'>
	/// 開始値
	/// </param>
	/// <param name='end'>
	/// 終了値
	/// </param>
	/// <param name='plusminus'>
	/// 加算差分ラベル表示
	/// </param>
	/// <param name='easeType'>
	/// イージング種別
	/// </param>
	public Count set(UILabel label, long start, long end, bool plusminus, mTransform.EASETYPE easeType) {
		this.label = label;
		this.start = start;
		this.end = end;
		this.format = null;
		this.plusminus = plusminus;
		this.easeType = easeType;
		Inited = true;
		return this;
	}

	/// <summary>
	/// Only forwards to the base; the count range is fixed at construction or set time, not here.
	/// </summary>
	public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
		base.iniEffect(time, target, transform, duration, resource);
	}

	/// <summary>
	/// 遅延後アニメ開始.
	/// </summary>
	public override void setEffect(double time) {
		// Without a label or prior configuration the effect never becomes Started, so the
		// controller treats it as already finished.
		if(!this.Inited || this.label == null) {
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

		// A hidden label freezes the count without ending it; the effect stays Started and resumes
		// when the label is shown again.
		if(!this.label.cachedGameObject.activeSelf) {
			return;
		}

		// While inside the time window, show the eased value; once the end time is reached, fall
		// through to the exact final value.
		if(this.time.isSet() && this.time.end > time) {
			if(!mTaskManager.isAnimeEnable()) {
				return;
			}
			// Skip throttles text updates to one in every CountSkip frames, since rebuilding label
			// text each frame is costly.
			if(this.Skip()) {
				return;
			}
			if(this.plusminus) {
				// The value is truncated to int, so a long range beyond int limits wraps here even
				// though start and end are long. Example: start 0, end 100, progress 0.5 gives
				// "+50".
				this.label.text = ((int)(start + (end - start) * mTransform.getProgress(time, this.time.start, this.time.end, this.easeType)) > 0 ? "+" : string.Empty) + (int)(start + (end - start) * mTransform.getProgress(time, this.time.start, this.time.end, this.easeType));
			} else {
				if(this.format == null) {
					this.label.text = string.Empty + (int)(start + (end - start) * mTransform.getProgress(time, this.time.start, this.time.end, this.easeType));
				} else {
					this.label.text = string.Format(this.format, (int)(start + (end - start) * mTransform.getProgress(time, this.time.start, this.time.end, this.easeType)));
				}
			}
		} else {
			if(this.plusminus) {
				// The final write uses the long end value directly, so the last frame is exact
				// even when intermediate frames were skipped or truncated.
				this.label.text = (end > 0 ? "+" : string.Empty) + end;
			} else {
				if(this.format == null) {
					this.label.text = string.Empty + end;
				} else {
					this.label.text = string.Format(this.format, end);
				}
			}
			// Clearing Started makes isDestroy true, which the controller uses to end and pause
			// this effect.
			this.Started = false;
		}
	}
}
