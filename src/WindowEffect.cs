/*
 * Fades an optional sprite icon and a UIWidget between min and max over the effect's time window.
 * It can also move the transform from a source to a destination position. When the window is over
 * it leaves everything at the end values. Constructors or set overloads fill in the targets and
 * settings, and reset clears the targets and the move flag before each reconfiguration. setEffect
 * starts only once a label is present, and updateEffect drives each frame until it clears Started.
 */
using UnityEngine;

public class WindowEffect : Effect {
	private SpriteRenderer icon;
    private UIWidget label;
    private Vector3 source;
    private Vector3 distination;
    private bool isMove;
    private int min;
    private int max;
    private mTransform.EASETYPE easeType;

    public WindowEffect() {
        Inited = false;
    }

    //ボタンなどをフェードインフェードアウトさせたい時に使用
    public WindowEffect(int min, int max, mTransform.EASETYPE easeType) {
        reset();
        this.min = min;
        this.max = max;
        this.easeType = easeType;
        // Constructors without icon and label leave Inited false, so a set overload has to supply
        // them before setEffect will start.
        Inited = false;
    }

    //オブジェクトを移動させたい時に使用
    public WindowEffect(int min, int max, Vector3 source, Vector3 dist, mTransform.EASETYPE easeType) {
        reset();
        this.isMove = true;
        this.source = source;
        this.distination = dist;
        this.min = min;
        this.max = max;
        this.easeType = easeType;
        Inited = false;
    }

	//セーブリストなどタイトル＋ボタンを一緒にフェードインフェードアウトさせたい時に使用
	public WindowEffect(SpriteRenderer icon, UIWidget label, int min, int max, mTransform.EASETYPE easeType) {
        reset();
        this.icon = icon;
        this.label = label;
        this.min = min;
        this.max = max;
        this.easeType = easeType;
        Inited = true;
    }

	//ステージセレクト・セーブロードボタンを一緒にフェードインフェードアウトさせて少し移動させたい時に使用
	public WindowEffect(SpriteRenderer icon, UIWidget label, int min, int max, Vector3 source, Vector3 dist, mTransform.EASETYPE easeType) {
        reset();
        this.isMove = true;
        this.icon = icon;
        this.label = label;
        this.source = source;
        this.distination = dist;
        this.min = min;
        this.max = max;
        this.easeType = easeType;
        Inited = true;
    }

	public WindowEffect set(SpriteRenderer icon, UIWidget label) {
        // isMove is carried across reset so an effect built to move still moves; min, max, ease
        // type and positions keep their earlier values.
        bool move = this.isMove;
        reset();
        this.isMove = move;
        this.icon = icon;
        this.label = label;
        Inited = true;
        return this;
    }

	public WindowEffect set(SpriteRenderer icon, UIWidget label, int min, int max, mTransform.EASETYPE easeType) {
        // reset clears isMove, so this overload always gives a fade without movement.
        reset();
        this.icon = icon;
        this.label = label;
        this.min = min;
        this.max = max;
        this.easeType = easeType;
        Inited = true;

        return this;
    }

	public WindowEffect set(SpriteRenderer icon, UIWidget label, int min, int max, Vector3 source, Vector3 dist, mTransform.EASETYPE easeType) {
        reset();
        this.isMove = true;
        this.icon = icon;
        this.label = label;
        this.source = source;
        this.distination = dist;
        this.min = min;
        this.max = max;
        this.easeType = easeType;
        Inited = true;

        return this;
    }

    private void reset() {
        this.icon = null;
        this.label = null;
        this.isMove = false;
    }

    public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource) {
        base.iniEffect(time, target, transform, duration, resource);
    }

    public override void setEffect(double time) {
        // The icon may be null but the label may not; without a label the effect never starts.
        if(!Inited || null == label)return;
        Started = true;
    }

    public override void updateEffect(double time) {
        if(!Started)return;

        if(this.time.isSet() && this.time.end > time) {
            // While animation is disabled, frames inside the window change nothing and Started
            // stays set, so the end values are still applied once the window has passed.
            if(!mTaskManager.isAnimeEnable())return;
            if(null != icon) {
				icon.color = mLayout.color(icon.color, mTransform.fadeIn(min, max, mTransform.getProgress(time, this.time.start, this.time.end, easeType)));
            }
            if(null != label) {
                label.alpha = mTransform.fadeIn(min, max, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
            }
            if(isMove) {
                cachedTransform.localPosition = mTransform.moveDirection(source, distination, mTransform.getProgress(time, this.time.start, this.time.end, easeType));
            }
        } else {
            if(null != icon) {
                icon.color = mLayout.color(icon.color, max);
            }
            if(null != label) {
                label.alpha = max;
            }
            if(isMove) {
                cachedTransform.localPosition = distination;
            }
            Started = false;
        }
    }
}
