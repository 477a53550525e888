/*
 * Plays scripted motions on one game piece: a jump, a spin, a spinning jump, a damage flash, a
 * pre-death tilt and a death fade. Initialize records the transform's local position and scale as
 * the rest pose, then setFrame zeroes the rotation and builds one prewarmed effect controller per
 * motion from that pose. Each coroutine checks Started and the shared isPlaying, damagePlaying and
 * diePlaying flags, waits a few frames, resets the transform through setInit and pauses the other
 * effects through StopEffect. It then steps its own controller once per frame until it ends and
 * restores the position through setEnd. The caller must run the returned enumerators as
 * coroutines, and after Die clears Started every motion exits at once until setFrame runs again.
 */
using UnityEngine;
using System.Collections;
using static mTransform;

/// <summary>
/// ゲーム中動きを管理するクラスです。
/// </summary>
public class GameMotionEffect {

    // Effect 管理用クラス
    public class Effect {
        /// <summary>
        /// setFrame fills each of these; die stays null when no widget was given, so StopEffect and
        /// Die guard against that case.
        /// </summary>
        public EffectController<MotionSpin>		spin;
        public EffectController<MotionJump>		jump;
        public EffectController<MotionJumpSpin>	spinJump;
        public EffectController<MotionDamage>	damage;
        public EffectController<Fade>			die;
        public EffectController<MotionPreDie>	predie;
    }

#region Controllparameter

    /// <summary>
    /// ゲームコントローラー
    /// </summary>
	public GameController		controller;

    /// <summary>
    /// エフェクト
    /// </summary>
	public Effect   effect;

    /// <summary>
    /// 再生しているか
    /// </summary>
    public bool     isPlaying;
    /// <summary>
    /// ダメージ
    /// </summary>
    public bool     damagePlaying;
    /// <summary>
    /// 死亡モーション中
    /// </summary>
    public bool     diePlaying;

    /// <summary>
    /// ターゲットの制御座標
    /// </summary>
	public Vector3 position;
    /// <summary>
    /// ターゲットの制御角度
    /// </summary>
	public Vector3 angle;
    /// <summary>
    /// ターゲットの制御スケール
    /// </summary>
    public Vector3 scale;
    /// <summary>
    /// 死んだ時の角度
    /// </summary>
    public Vector3 dieAngle;

    /// <summary>
    /// 初期化フラグ
    /// </summary>
    public bool     Started;

    /// <summary>
    /// 制御マニュアル対象
    /// </summary>
	public GameObject	target;

	/// <summary>
	/// ダメージ対象
	/// </summary>
	public UIWidget	widget;

    /// <summary>
    /// 制御対象ゲームオブジェクト
    /// </summary>
	public GameObject cachedObject;

    /// <summary>
    /// 制御対象トランスフォーム
    /// </summary>
	public Transform cachedTransform;

#endregion

#region 初期化/フレームセット
    /// <summary>
    /// モーションを初期化します。
    /// </summary>
    /// <param name="ob">モーションを割り当てるオブジェクト</param>
    /// <param name="widget">コマの色を変色させる場合のウィジット</param>
    /// <param name="trm">モーションを割り当てるトランスフォーム</param>
    /// <param name="controller">ゲームコントローラ</param>
    /// <returns>MotionEffectクラスのインスタンス</returns>
    public static GameMotionEffect Initialize(GameObject ob, UIWidget widget, Transform trm, GameController controller)
    {
		// The position and scale read here become the rest pose that setInit and setEnd write back
		// after each motion.
		var meff = new GameMotionEffect ();

		meff.controller		= controller;
		meff.position		= trm.localPosition;
		meff.angle			= trm.localEulerAngles;
		meff.scale			= trm.localScale;
		meff.target			= ob;

		meff.cachedObject	= ob;
		meff.cachedTransform= trm;
		
		meff.widget			= widget;

		// setFrame must come after position, target and widget are set, because the effects are
		// built from those values.
		meff.setFrame ();
		return meff;
	}


    /// <summary>
    /// 制御マニュアルをセットアップします。
    /// </summary>
    public virtual void setFrame()
    {
        // Rotation is zeroed on the transform and in angle before any effect is built, so the
        // angle read in Initialize is replaced and the spin and pre-death motions start from an
        // upright pose.
        cachedTransform.localEulerAngles = angle = Vector3.zero;

        effect                  = new Effect();
        effect.jump             = EffectController<MotionJump>.Prewarm(target, "MotionJump", new MotionJump(position, Setting.Game.Motion.Attack01.AttackMove, EASETYPE.QUINT_OUT, EASETYPE.QUINT_IN), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        effect.spin             = EffectController<MotionSpin>.Prewarm(target, "MotionSpin", new MotionSpin(Setting.Game.Motion.Attack02.AttackSpin, angle, EASETYPE.QUINT_OUT, EASETYPE.QUINT_IN), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        effect.spinJump         = EffectController<MotionJumpSpin>.Prewarm(target, "MotionSpinJump", new MotionJumpSpin(position, Setting.Game.Motion.Attack01.AttackMove, Setting.Game.Motion.Attack02.AttackSpin, angle, EASETYPE.QUINT_OUT, EASETYPE.QUINT_IN), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        effect.damage           = EffectController<MotionDamage>.Prewarm(target, "MotionDamage", new MotionDamage(widget, 50, 200, Setting.ColorSet.Red.c, Color.white, position), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        // Only the death fade needs a widget; without one effect.die is never created and Die
        // stops at its widget check.
        if (widget != null)
        {
            effect.die          = EffectController<Fade>.Prewarm(target, "MotionDie", new Fade(255, 0, EASETYPE.QUART_IN), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);
        }
        effect.predie           = EffectController<MotionPreDie>.Prewarm(target, "MotionPreDie", new MotionPreDie(position, Setting.Game.Motion.PreDie.AttackMove, Setting.Game.Motion.PreDie.AttackRotate, angle, EASETYPE.QUINT_OUT, EASETYPE.QUINT_IN), EffectController.EffectOption.Manual, EffectController.EffectOption.NeverSleep);

        dieAngle                = Vector3.zero;

        // Resetting every flag here lets motions play again, including after Die has set Started
        // to false.
        Started                 = true;
        isPlaying               = false;
        diePlaying              = false;
        damagePlaying           = false;
    }

    /// <summary>
    /// エフェクト用のフレームをリセットします。
    /// </summary>
    public virtual void setShow()
    {
    }

#endregion

#region モーション再生/コルーチン

    /// <summary>
    /// 攻撃モーションをランダムに選びます。
    /// </summary>
    /// <returns>選ばれたモーションのコルーチン</returns>
    public IEnumerator Attack()
    {
		// Attack returns null while damaged or dying, and also when the drawn type matches none of
		// the three attacks, so callers must check for null before starting it.
		if (damagePlaying || diePlaying)
			return null;

		var r = mResource.Random.range (0, FixedSetting.Motion.typeList.Length);
		var t = FixedSetting.Motion.typeList[r];
		if (t == FixedSetting.Motion.Type.Attack01)
		{
			return Attack01 ();
		}
		if (t == FixedSetting.Motion.Type.Attack02)
		{
			return Attack02 ();
		}
		if (t == FixedSetting.Motion.Type.Attack03)
		{
			return Attack03 ();
		}
		return null;
	}

    /// <summary>
    /// 跳ねる。
    /// </summary>
    /// <returns>コルーチン</returns>
    public IEnumerator Attack01()
    {
        if (!Started)
            yield break;

        // The StopMotion setting decides whether a new jump may interrupt a running motion; when
        // it is false, a call made during another motion ends at once.
        if (isPlaying && !Setting.Game.Motion.Attack01.StopMotion)
            yield break;

        // isPlaying is set only after this three-frame wait, so the guard above sees the state
        // from before the wait.
        yield return null;
        yield return null;
        yield return null;

        isPlaying = true;
        // The transform returns to the rest pose, and a frame later the other effects are paused,
        // so the jump starts from rest rather than from where an interrupted motion left it.
        setInit(cachedObject, cachedTransform);
        yield return null;
        StopEffect();
        yield return null;
        effect.jump.Play(cachedObject, cachedTransform, Setting.Game.Motion.Attack01.AttackTime, effect.jump.clone, EffectController.TimeResource.Seek);
        // chk reports whether the effect is still running and c advances it one step; yielding
        // inside the loop gives one step per frame.
        while (effect.jump.chk())
        {
            effect.jump.c();
            yield return null;
        }
        // setEnd restores only the position, and only when both controller and object still exist.
        isPlaying = false;
        if (controller != null && cachedObject != null)
            setEnd(cachedObject);
    }

    /// <summary>
    /// 回転する。
    /// </summary>
    /// <returns>コルーチン</returns>
    public IEnumerator Attack02()
    {
        // Same sequence as Attack01, driving the spin effect with the Attack02 settings.
        if (!Started)
            yield break;

        if (isPlaying && !Setting.Game.Motion.Attack02.StopMotion)
            yield break;

        yield return null;
        yield return null;
        yield return null;

        isPlaying = true;
        setInit(cachedObject, cachedTransform);
        yield return null;
        StopEffect();
        yield return null;
        effect.spin.Play(cachedObject, cachedTransform, Setting.Game.Motion.Attack02.AttackTime, effect.spin.clone, EffectController.TimeResource.Seek);

        while (effect.spin.chk())
        {
            effect.spin.c();
            yield return null;
        }

        isPlaying = false;
        if (controller != null && cachedObject != null)
            setEnd(cachedObject);
    }

    /// <summary>
    /// 跳ねながら回転する。
    /// </summary>
    /// <returns>コルーチン</returns>
    public IEnumerator Attack03()
    {
        // Same sequence as Attack01, driving the combined spin-jump effect with the Attack03
        // settings.
        if (!Started)
            yield break;

        if (isPlaying && !Setting.Game.Motion.Attack03.StopMotion)
            yield break;

        yield return null;
        yield return null;
        yield return null;

        isPlaying = true;
        setInit(cachedObject, cachedTransform);
        yield return null;
        StopEffect();
        yield return null;

        effect.spinJump.Play(cachedObject, cachedTransform, Setting.Game.Motion.Attack03.AttackTime, effect.spinJump.clone, EffectController.TimeResource.Seek);
        while (effect.spinJump.chk())
        {
            effect.spinJump.c();
            yield return null;
        }

        isPlaying = false;
        if (controller != null && cachedObject != null)
            setEnd(cachedObject);
    }

    /// <summary>
    /// ダメージを食らった
    /// </summary>
    /// <param name="n">戦力</param>
    /// <returns></returns>
    public IEnumerator Damage(int n)
    {
        // Damage has no isPlaying or StopMotion check, so it can start during an attack; while it
        // runs, damagePlaying makes Attack return null.
        if (!Started)
            yield break;

        yield return null;
        isPlaying       = true;
        damagePlaying   = true;

        setInit(cachedObject, cachedTransform);
        yield return null;
        StopEffect();
        yield return null;
        effect.damage.Play(cachedObject, cachedTransform, Setting.Game.Motion.Damage.AnimationTime, effect.damage.clone, EffectController.TimeResource.Seek);

        while (effect.damage.chk())
        {
            effect.damage.c();
            yield return null;
        }

        isPlaying       = false;
        damagePlaying   = false;

        if (controller != null && cachedObject != null)
            setEnd(cachedObject);

        // One extra frame passes after the position is restored before the coroutine ends.
        yield return null;
    }

    /// <summary>
    /// 死ぬ一歩手前
    /// </summary>
    /// <param name="onSound"></param>
    /// <returns></returns>
    public IEnumerator PreDie(bool onSound)
    {
        if (!Started)
            yield break;

        // A running death motion blocks the pre-death motion, since both use diePlaying.
        if (diePlaying)
            yield break;

        if (isPlaying && !Setting.Game.Motion.PreDie.StopMotion)
            yield break;

        yield return null;
        yield return null;
        yield return null;
        yield return null;

        isPlaying       = true;
        diePlaying      = true;

        setInit(cachedObject, cachedTransform);
        yield return null;
        yield return null;
        StopEffect();
        yield return null;
        yield return null;
        // The heartbeat sound starts only when requested and not already playing, so repeated
        // calls do not restart it.
        if (!controller.audio.DamageBeat.isPlaying && onSound)
            controller.audio.DamageBeat.Play ();
        yield return null;
        effect.predie.Play(cachedObject, cachedTransform, Setting.Game.Motion.PreDie.AnimationTime, effect.predie.clone, EffectController.TimeResource.Seek);

        while (effect.predie.chk())
        {
            effect.predie.c();
            yield return null;
        }

        // After the tilt ends, UpdateMotion makes the pre-death rotation the new rest angle, so
        // later attacks reset to that tilted pose; setEnd is not called here, so the position is
        // left as the motion ended it.
        UpdateMotion();
		isPlaying       = false;
		diePlaying      = false;
	}

    /// <summary>
    /// 死んだ時
    /// </summary>
    /// <param name="widget"></param>
    /// <param name="onSound"></param>
    /// <returns></returns>
	public IEnumerator Die(UIWidget widget, bool onSound)
	{
        if (!Started)
            yield break;

        if (diePlaying)
            yield break;

        // The check uses the widget given to Initialize, because effect.die exists only when that
        // widget was present; the widget parameter is the one actually faded.
        if (this.widget == null)
            yield break;

        if (isPlaying && !Setting.Game.Motion.Die.StopMotion)
            yield break;

        yield return null;
        yield return null;
        yield return null;
        yield return null;

        isPlaying       = true;
        diePlaying      = true;

        setInit(cachedObject, cachedTransform);
        yield return null;
        yield return null;
        StopEffect();
        yield return null;
        yield return null;
        if (!controller.audio.DamageBeat.isPlaying && onSound)
            controller.audio.DamageBeat.Play ();
        yield return null;
        // clone.set points the fade at the passed widget and sets it to go from 255 to 0 with a
        // quartic ease-in before playback.
        effect.die.Play(cachedObject, cachedTransform, Setting.Game.Motion.Die.AnimationTime, effect.die.clone.set(widget, 255, 0, EASETYPE.QUART_IN), EffectController.TimeResource.Seek);
        while (effect.die.chk())
        {
            effect.die.c();
            yield return null;
        }

        isPlaying       = false;
        diePlaying      = false;
        // With Started false, every coroutine here exits at its first check until setFrame runs
        // again.
        Started         = false;

		// A drop is fetched only when neither an item nor a prism piece is held yet; the treasure
		// is then shown if either is now present.
		if (mResource.Game.item == null && mResource.Game.prizmPiece <= 0)
		{
			GameLoadModule.getDrop (); // コマ入手
		}

		if (!string.IsNullOrEmpty (mResource.Game.item) || mResource.Game.prizmPiece > 0) {
			controller.threeD.setTresure ();
		}

		// 打ち止めボーナス
		if (!mResource.Game.isGetBonus
		  && (int)mResource.Game.isAutomatic == 0
		  && mResource.Game.mode == GameData.GameMode.VS
		  && mResource.Game.me.getLifeBar () > mResource.Game.enemy.getLifeBar ())
		{
			// The bonus is granted at most once per game: only in VS mode, when isAutomatic is 0
			// and the own life bar is longer than the enemy's. Setting isGetBonus blocks repeats,
			// and the bonus window function is queued as the pending game task.
			mResource.Game.isGetBonus = true;
			mResource.Thread.gameTask = controller.bonusWindow.bonusFunc;
		}
    }

    /// <summary>
    /// 各モーションのエフェクトを停止する
    /// </summary>
    public void StopEffect()
    {
        // Pauses the attack, damage and death controllers so that only the effect started next
        // moves the transform; die is checked because it may be null.
        effect.jump.OnPlayPause();
        effect.spin.OnPlayPause();
        effect.spinJump.OnPlayPause();
        if (effect.die != null)
        {
            effect.die.OnPlayPause();
        }
        effect.damage.OnPlayPause();
    }
#endregion

    /// <summary>
    /// モーション更新
    /// </summary>
    public void UpdateMotion()
    {
        // Replaces the rest angle and death angle with configured values, then rebuilds the spin
        // and spin-jump parameters so those motions use the new angle; for example, after PreDie
        // an attack spin starts from the pre-death rotation instead of zero.
        angle = Setting.Game.Motion.PreDie.AttackRotate;
        dieAngle = Setting.Game.Motion.Die.DieAngleAdjust;

		effect.spin.clone.set (Setting.Game.Motion.Attack02.AttackSpin, angle, EASETYPE.QUINT_OUT, EASETYPE.QUINT_IN);
		effect.spinJump.clone.set (position, Setting.Game.Motion.Attack01.AttackMove, Setting.Game.Motion.Attack02.AttackSpin, angle, EASETYPE.QUINT_OUT, EASETYPE.QUINT_IN);
	}

    #region 削除

    /// <summary>
    /// エフェクト削除
    /// </summary>
    private void OnDestroy()
    {
        // Releases each controller built in setFrame.
        effect.jump.Dispose();
        effect.spin.Dispose();
        effect.spinJump.Dispose();
        effect.damage.Dispose();
        effect.die.Dispose();
        effect.predie.Dispose();
    }
    #endregion
    #region リセット用メソッド

    /// <summary>
    /// 初期化用
    /// </summary>
    /// <param name="tex">画像</param>
    public void setInit(UITexture tex)
	{
		// This overload accepts a null texture and writes the full rest pose to its transform.
		if (tex == null)
			return;

		tex.cachedTransform.localPosition	= position;
		tex.cachedTransform.localEulerAngles= angle;
		tex.cachedTransform.localScale		= scale;
	}
    /// <summary>
    /// 初期化用
    /// </summary>
    /// <param name="obj">ゲームオブジェクト</param>
    /// <param name="tfm">トランスフォーム</param>
    public void setInit(GameObject obj, Transform tfm)
	{
		// Writes the full rest pose to tfm, so position, rotation and scale all return to the
		// stored values.
		tfm.localPosition	= position;
		tfm.localEulerAngles= angle;
		tfm.localScale		= scale;
	}

    /// <summary>
    /// 終了用
    /// </summary>
    /// <param name="tex">画像</param>
    public void setEnd(UITexture tex)
	{
		// Only the position is restored, so rotation and scale stay as the motion left them; after
		// a spin, for example, the piece keeps its last angle.
		if (tex == null)
			return;

		tex.cachedTransform.localPosition	= position;
	}
    /// <summary>
    /// 終了用
    /// </summary>
    /// <param name="obj">ゲームオブジェクト</param>
    public void setEnd(GameObject obj) 
	{
		// Writes through obj.transform rather than cachedTransform, again restoring only the
		// position.
		obj.transform.localPosition = position;
	}
	#endregion
}
