/*
 * Builds and drives the on-screen feedback for judged notes: pooled hit, flick, hold and charge
 * particles, a pool of judgement sprites, and one combo/FANTASTIC counter. Initialize wires the
 * controller and parent, and setFrame then creates everything once. The coroutines hit, normal and
 * gage each run for one note index n, with k choosing a team member or -1 for the main player or
 * enemy. Each waits a few frames, takes the next slot of a pool through a wrap-around sequence
 * number, plays animations, and hands follow-up work to mResource.Thread by assigning gameTask or
 * calc. damageEffectProcess picks which per-note handler goes into gameTask. The Started flag is
 * set at the end of setFrame and cleared by stop, and it lets normal's long loops exit early.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static GameData;

/// <summary>
/// Create instances through Initialize rather than by adding the component directly, because
/// setFrame reads controller and parent, which Initialize assigns first.
/// </summary>
public class GameScoreEffect : mObject
{
	/// <summary>
	/// Supplies the transform that every pooled particle is placed under, plus the GUI gauges,
	/// audio, footer, AI and skill-effect pools that the coroutines drive. It must be set before
	/// setFrame runs.
	/// </summary>
	public GameController controller;
	/// <summary>
	/// Root NGUI panel built from the ScoreEffect design in setFrame and given depth 20.
	/// </summary>
	public UIPanel panel;
	/// <summary>
	/// Transform passed into the panel design in setFrame, so the score-effect panel is laid out
	/// under it.
	/// </summary>
	public Transform parent;

	/// <summary>
	/// Per-attribute index of the hit particle slot used last. hit advances it before use, so it
	/// wraps from Count - 1 back to 0.
	/// </summary>
	public int[] hitAminationSeq;
	/// <summary>
	/// Jagged pools of hit particles. Only row 0 is allocated, holding HitAnimation.Count entries.
	/// </summary>
	public HitAnimation[][] hitAnimation;
	/// <summary>
	/// Particle start colours indexed by a note's attributionNum, built with the alpha of the hit
	/// design colour.
	/// </summary>
	public Color[] hitAnimationColor;

	/// <summary>
	/// Advanced once for a flick-type note and once more for a support flick with a nonzero
	/// swipeInt, so one note can move it two places.
	/// </summary>
	public int[] flickAminationSeq;
	/// <summary>
	/// Row 0 holds FlickAnimation.Count flick objects, each with its own prewarmed move effect.
	/// </summary>
	public FlickAnimation[][] flickAnimation;
	public Color[] flickAnimationColor;

	/// <summary>
	/// Reset to 0 in setFrame alongside the hold pool. The hold particle names registered for this
	/// pool are the ones OnDestroy releases.
	/// </summary>
	public int[] holdAminationSeq;
	public HoldAnimation[][] holdAnimation;
	public Color[] holdAnimationColor;

	/// <summary>
	/// Index of the charge sprite claimed last. normal claims the next slot for each charged
	/// equipment, wrapping after ChargeAnimation.Count - 1.
	/// </summary>
	public int[] chargeAnimationSeq;
	/// <summary>
	/// Charge sprites created by ChargeParticle.Initialize in the attribute-0 colour. normal fills
	/// their position, target, ticks and eases before flying them.
	/// </summary>
	public ChargeParticle[][] chargeAnimation;
	public Color[] chargeAnimationColor;

	public UIPanel missAnimationPanel;
	/// <summary>
	/// Localized banner titles indexed directly by a FantasticEffect value. Only indexes 1 to 4 are
	/// filled.
	/// </summary>
	public string[] fantasticString;
	/// <summary>
	/// Per-attribute index of the judgement sprite used last, rotated by hit the same way as the
	/// hit pool.
	/// </summary>
	public int[] missAnimationSeq;
	/// <summary>
	/// Judgement sprites built in setFrame with the sprite-and-move LabelAnimation constructor, one
	/// per MissAnimation.Count.
	/// </summary>
	public LabelAnimation[][] missAnimation;

	/// <summary>
	/// The single combo counter shared by every hit. It holds the COMBO pair, the FANTASTIC pair
	/// and the rotating text-appear overlays, and its effectSeq and changeFlag carry state from one
	/// hit to the next.
	/// </summary>
	public LabelAnimation comboAnimation;

	/// <summary>
	/// Selects the handler damageEffectProcess assigns. Each named kind has its own handler, and
	/// Skill splits further on the sign of the point and on isReflect. Normal and None both fall
	/// through to the normal handler.
	/// </summary>
	public enum DamageEffectType {
		Normal,
		Skill,
		Miss,
		Cure,
		Buff,
		DeBuff,
		SkillMiss,
		SkillCure,
		SkillActiveCure,
		None
	}

	public Color transparent;

	/// <summary>
	/// Caches a pooled hit object with its ParticleSystem and transform, so hit can recolour,
	/// reposition and play a slot directly.
	/// </summary>
	public struct HitAnimation
	{
		public ParticleSystem anime;
		public GameObject obj;
		public Transform transform;

		public HitAnimation (GameObject obj, ParticleSystem anime)
		{
			this.anime = anime;
			this.obj = obj;
			this.transform = obj.transform;
		}
	}
	/// <summary>
	/// In setFrame, anime is the flick object's own ParticleSystem, while sub1 and sub2 come from a
	/// scan of its child systems. hit recolours all three, and effect moves the object from the
	/// lane toward the flick target.
	/// </summary>
	public struct FlickAnimation
	{
		public ParticleSystem anime;
		public GameObject obj;
		public ParticleSystem sub1;
		public ParticleSystem sub2;
		public Transform transform;
		public EffectController<MoveDirection> effect;

		public FlickAnimation (GameObject obj, ParticleSystem anime, ParticleSystem sub1, ParticleSystem sub2, EffectController<MoveDirection> effect)
		{
			this.anime = anime;
			this.sub1 = sub1;
			this.sub2 = sub2;
			this.obj = obj;
			this.effect = effect;
			this.transform = obj.transform;
		}
	}
	/// <summary>
	/// Caches a pooled hold object with its ParticleSystem and transform.
	/// </summary>
	public struct HoldAnimation
	{
		public ParticleSystem anime;
		public GameObject obj;
		public Transform transform;

		public HoldAnimation (GameObject obj, ParticleSystem anime)
		{
			this.anime = anime;
			this.obj = obj;
			this.transform = obj.transform;
		}
	}

	/// <summary>
	/// Value type used both for the judgement sprites and for the combo counter. Each constructor
	/// fills only the members its use needs and sets the rest to null. Because this is a struct,
	/// hit changes effectSeq and changeFlag through the comboAnimation field itself; changes made
	/// to a local copy would not be kept.
	/// </summary>
	public struct LabelAnimation
	{
		public GameObject obj;
		public UILabel label;
		public UILabel title;
		public SpriteRenderer subject;
		public float time;
		public Transform transform;

		public UILabel labelSub;
		public UILabel titleSub;
		public UILabel[] labelEffect;
		public UILabel[] titleEffect;
		/// <summary>
		/// Which of the LightEffectCount overlay label slots plays next. It wraps to 0 after
		/// LightEffectCount - 1 and starts at 0.
		/// </summary>
		public int effectSeq;

		public EffectController<Scale> anime;
		/// <summary>
		/// -1 before the counter has shown anything, 0 while the COMBO pair is showing and 1 while
		/// the FANTASTIC pair is showing. A switch between 0 and 1 plays the change animation
		/// instead of the usual pop.
		/// </summary>
		public int changeFlag;
		public EffectController<ComboChangeAnimation> change;
		public EffectController<TextAppearAnimation>[] labelAnime;

		public UILabel effects;
		public EffectController<MoveDirection> moveEffect;

		/// <summary>
		/// Sprite-only label: keeps the SpriteRenderer as subject and hides it straight away.
		/// </summary>
		public LabelAnimation (GameObject obj, UILabel label, SpriteRenderer sub)
		{
			time = 0;
			title = null;
			this.obj = obj;
			effects = null;
			changeFlag = -1;
			transform = obj.transform;
			effectSeq = 0;
			labelSub = null;
			titleSub = null;
			change = null;
			labelEffect = null;
			anime = null;
			labelAnime = null;
			titleEffect = null;
			subject = sub;
			this.label = label;
			moveEffect = null;
			mUtil.disableLight (subject);
		}

		/// <summary>
		/// Label with a title: the second label is stored as title, and only the title is hidden.
		/// </summary>
		public LabelAnimation (GameObject obj, UILabel label, UILabel sub)
		{
			time = 0;
			subject = null;
			this.obj = obj;
			effects = null;
			changeFlag = -1;
			change = null;
			transform = obj.transform;
			effectSeq = 0;
			title = sub;
			labelSub = null;
			labelEffect = null;
			anime = null;
			labelAnime = null;
			titleEffect = null;
			titleSub = null;
			this.label = label;
			moveEffect = null;
			mUtil.disableLight (title);
		}

		/// <summary>
		/// Used for the judgement sprites. It keeps the sprite and the move effect that hit
		/// replays, and hides the sprite until a judgement shows it.
		/// </summary>
		public LabelAnimation (GameObject obj, SpriteRenderer sub, EffectController<MoveDirection> moveEffect)
		{
			time = 0;
			title = null;
			changeFlag = -1;
			change = null;
			this.obj = obj;
			effectSeq = 0;
			transform = obj.transform;
			subject = sub;
			label = null;
			effects = null;
			labelAnime = null;
			titleEffect = null;
			this.moveEffect = moveEffect;
			labelSub = null;
			labelEffect = null;
			anime = null;
			titleSub = null;
			mUtil.disableLight (subject);
		}

		/// <summary>
		/// Builds the combo counter. It stores both label pairs and the overlay arrays, hides
		/// title, label, titleSub and labelSub, then prewarms a BACK_OUT scale pop and a change
		/// animation that is given all four labels. Both are attached to obj.
		/// </summary>
		public LabelAnimation (GameObject obj, UILabel label, UILabel sub, UILabel labelSub, UILabel titleSub, UILabel[] labelEffect, UILabel[] titleEffect, EffectController<TextAppearAnimation>[] labelAnime)
		{
			time = 0;
			this.change = null;
			subject = null;
			this.obj = obj;
			effectSeq = 0;
			effects = null;
			transform = obj.transform;
			title = sub;
			this.labelSub = labelSub;
			this.titleEffect = titleEffect;
			this.titleSub = titleSub;
			this.label = label;
			moveEffect = null;
			this.labelEffect = labelEffect;
			mUtil.disableLight (title);
			mUtil.disableLight (this.label);
			mUtil.disableLight (this.titleSub);
			mUtil.disableLight (this.labelSub);
			this.labelAnime = labelAnime;
			changeFlag = -1;
			anime = EffectController<Scale>.Prewarm (obj, "ComboAnimation", new Scale (Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, mTransform.EASETYPE.BACK_OUT), EffectController.EffectOption.NeverSleep);
			this.change = EffectController<ComboChangeAnimation>.Prewarm (obj, "ChangeAnimation", new ComboChangeAnimation (label, sub, labelSub, titleSub), EffectController.EffectOption.NeverSleep);
		}
	}

	/// <summary>
	/// controller and parent are assigned before setFrame because setFrame reads parent for the
	/// panel and controller.transform for every pooled particle. Calling setFrame earlier would
	/// fail on those reads.
	/// </summary>
	public static GameScoreEffect Initialize (Transform transform, GameController controller)
	{
		GameObject obj = new GameObject ();

		GameScoreEffect effect = obj.AddComponent <GameScoreEffect> ();
		effect.controller = controller;
		effect.parent = transform;
		effect.setFrame ();
		return effect;
	}

	/// <summary>
	/// Creates every pool and the combo counter in one pass and sets Started last. Each call builds
	/// new objects and arrays, so run it once per instance.
	/// </summary>
	public virtual void setFrame ()
	{
		panel = mLayout.setPanel (gameObject, Setting.Game.ScoreEffect.Design.clone.set (parent));
		panel.depth = 20;
		// Portrait and landscape build the same combo counter. They differ only in which position
		// settings are applied to the counter object and to the overlay labels.
		if (!mResource.Instance.scene.isLandscape) {
			GameObject comboAnimationObj = null;
			// Practice, PracticeTutorial and Adjust are the free modes. In those modes the counter
			// object is placed with FreePosition instead of the plain design.
			if (mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Adjust) {
				comboAnimationObj = mLayout.setObject (Setting.Game.ScoreEffect.ComboAnimation.Design.clone.set (Setting.Game.ScoreEffect.ComboAnimation.FreePosition).set (transform));
			} else {
				comboAnimationObj = mLayout.setObject (Setting.Game.ScoreEffect.ComboAnimation.Design.clone.set (transform));
			}

			// One label/title pair per overlay slot, plus a text-appear controller for each. hit
			// chooses the slot through effectSeq, so successive hits play on different slots.
			UILabel[] comboAnimationLabel = new UILabel[Setting.GameCommon.LightEffectCount];
			UILabel[] comboAnimationTitle = new UILabel[Setting.GameCommon.LightEffectCount];
			EffectController<TextAppearAnimation>[] containerComboEffect = new EffectController<TextAppearAnimation>[Setting.GameCommon.LightEffectCount];

			for (int i = 0; i < Setting.GameCommon.LightEffectCount; i++) {
				// Inside this free-mode branch, the inner tests that also list Tutorial are always
				// true. Free modes therefore get EffectFreeColor, the Subject style and the text
				// COMBO, offset by FreePosition.
				if (mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Adjust) {
					comboAnimationLabel [i] = mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.Label.clone.set ((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.EffectFreeColor : Setting.Game.ScoreEffect.ComboAnimation.EffectColor).add (Setting.Game.ScoreEffect.ComboAnimation.FreePosition).set (transform));
					comboAnimationTitle [i] = mLayout.setLabelWidth (1.0f, (mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.Subject : Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic, mLayout.setLabel ((((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.Subject : Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic).clone.set (((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.EffectFreeColor : Setting.Game.ScoreEffect.ComboAnimation.EffectColor)).add (Setting.Game.ScoreEffect.ComboAnimation.FreePosition).set (((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? "COMBO" : "FANTASTIC")).set (transform))));
				} else {
					// In this branch the inner tests are true only for Tutorial. Tutorial gets
					// EffectFreeColor, the Subject style and COMBO, while any other mode gets
					// EffectColor, SubjectFantastic and FANTASTIC, all offset by the design
					// position.
					comboAnimationLabel [i] = mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.Label.clone.set ((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.EffectFreeColor : Setting.Game.ScoreEffect.ComboAnimation.EffectColor).add (Setting.Game.ScoreEffect.ComboAnimation.Design.position).set (transform));
					comboAnimationTitle [i] = mLayout.setLabelWidth (1.0f, (mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.Subject : Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic, mLayout.setLabel ((((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.Subject : Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic).clone.set (((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.EffectFreeColor : Setting.Game.ScoreEffect.ComboAnimation.EffectColor)).set (((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? "COMBO" : "FANTASTIC")).add (Setting.Game.ScoreEffect.ComboAnimation.Design.position).set (transform))));
				}
				// Each overlay gets its own controller, named ComboAnimation followed by its slot
				// index, for example ComboAnimation0 and ComboAnimation1. Each starts from the
				// minimum effect scale, and hit later replaces that scale through clone.set.
				containerComboEffect [i] = EffectController<TextAppearAnimation>.Prewarm (comboAnimationLabel [i].gameObject, "ComboAnimation" + i, new TextAppearAnimation (comboAnimationLabel [i], comboAnimationTitle [i], Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, Setting.GameCommon.LightEffectFadeIn, Setting.GameCommon.LightEffectFadeOut, Setting.GameCommon.LightEffectEffectScaleMin), EffectController.EffectOption.NeverSleep);
				// Moves the overlay label one NGUI depth step above the depth its design gave it,
				// then clears its outline effect and hides it until hit plays it.
				comboAnimationLabel [i].depth++;
				comboAnimationLabel [i].effectStyle = UILabel.Effect.None;
				mUtil.disableLight (comboAnimationLabel [i]);
			}

			// The counter's own labels are a yellow-gradient count with its title, and a
			// red-gradient fantastic count with a FANTASTIC title in EnemyColor, sized to the
			// Subject width. The overlay arrays built above are handed over too.
			comboAnimation = new LabelAnimation (comboAnimationObj, mLayout.setLabelGradiate (Setting.ColorSet.Yellow.e.Start, Setting.ColorSet.Yellow.e.End, mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.Label.clone.set (comboAnimationObj.transform))), mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.Subject.clone.set (comboAnimationObj.transform)), mLayout.setLabelGradiate (Setting.ColorSet.Red.g.Start, Setting.ColorSet.Red.g.End, mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.clone.set (comboAnimationObj.transform))), mLayout.setLabelWidth (1.0f, Setting.Game.ScoreEffect.ComboAnimation.Subject, mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.clone.set (comboAnimationObj.transform).set ("FANTASTIC").set (Setting.Game.ScoreEffect.ComboAnimation.EnemyColor))), comboAnimationLabel, comboAnimationTitle, containerComboEffect);

		} else {
			// Same build as portrait, with FreeLandscapePosition or LandscapePosition in place of
			// FreePosition and the design position.
			GameObject comboAnimationObj = null;
			if (mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Adjust) {
				comboAnimationObj = mLayout.setObject (Setting.Game.ScoreEffect.ComboAnimation.Design.clone.set (Setting.Game.ScoreEffect.ComboAnimation.FreeLandscapePosition).set (transform));
			} else {
				comboAnimationObj = mLayout.setObject (Setting.Game.ScoreEffect.ComboAnimation.Design.clone.set (Setting.Game.ScoreEffect.ComboAnimation.LandscapePosition).set (transform));
			}

			UILabel[] comboAnimationLabel = new UILabel[Setting.GameCommon.LightEffectCount];
			UILabel[] comboAnimationTitle = new UILabel[Setting.GameCommon.LightEffectCount];
			EffectController<TextAppearAnimation>[] containerComboEffect = new EffectController<TextAppearAnimation>[Setting.GameCommon.LightEffectCount];

			for (int i = 0; i < Setting.GameCommon.LightEffectCount; i++) {
				// The same mode rules as portrait: the free branch always resolves to the COMBO
				// look, and the other branch resolves to it only for Tutorial.
				if (mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Adjust) {
					comboAnimationLabel [i] = mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.Label.clone.set ((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.EffectFreeColor : Setting.Game.ScoreEffect.ComboAnimation.EffectColor).add (Setting.Game.ScoreEffect.ComboAnimation.FreeLandscapePosition).set (transform));
					comboAnimationTitle [i] = mLayout.setLabelWidth (1.0f, (mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.Subject : Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic, mLayout.setLabel ((((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.Subject : Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic).clone.set (((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.EffectFreeColor : Setting.Game.ScoreEffect.ComboAnimation.EffectColor)).add (Setting.Game.ScoreEffect.ComboAnimation.FreeLandscapePosition).set (((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? "COMBO" : "FANTASTIC")).set (transform))));
				} else {
					comboAnimationLabel [i] = mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.Label.clone.add (Setting.Game.ScoreEffect.ComboAnimation.LandscapePosition).set ((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.EffectFreeColor : Setting.Game.ScoreEffect.ComboAnimation.EffectColor).set (transform));
					comboAnimationTitle [i] = mLayout.setLabelWidth (1.0f, (mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.Subject : Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic, mLayout.setLabel ((((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.Subject : Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic).clone.set (((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? Setting.Game.ScoreEffect.ComboAnimation.EffectFreeColor : Setting.Game.ScoreEffect.ComboAnimation.EffectColor)).add (Setting.Game.ScoreEffect.ComboAnimation.LandscapePosition).set (((mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) ? "COMBO" : "FANTASTIC")).set (transform))));
				}
				containerComboEffect [i] = EffectController<TextAppearAnimation>.Prewarm (comboAnimationLabel [i].gameObject, "ComboAnimation" + i, new TextAppearAnimation (comboAnimationLabel [i], comboAnimationTitle [i], Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, Setting.GameCommon.LightEffectFadeIn, Setting.GameCommon.LightEffectFadeOut, Setting.GameCommon.LightEffectEffectScaleMin), EffectController.EffectOption.NeverSleep);
				comboAnimationLabel [i].depth++;
				comboAnimationLabel [i].effectStyle = UILabel.Effect.None;
				mUtil.disableLight (comboAnimationLabel [i]);
			}

			comboAnimation = new LabelAnimation (comboAnimationObj, mLayout.setLabelGradiate (Setting.ColorSet.Yellow.e.Start, Setting.ColorSet.Yellow.e.End, mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.Label.clone.set (comboAnimationObj.transform))), mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.Subject.clone.set (comboAnimationObj.transform)), mLayout.setLabelGradiate (Setting.ColorSet.Red.g.Start, Setting.ColorSet.Red.g.End, mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.clone.set (comboAnimationObj.transform))), mLayout.setLabelWidth (1.0f, Setting.Game.ScoreEffect.ComboAnimation.Subject, mLayout.setLabel (Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.clone.set (comboAnimationObj.transform).set ("FANTASTIC").set (Setting.Game.ScoreEffect.ComboAnimation.EnemyColor))), comboAnimationLabel, comboAnimationTitle, containerComboEffect);
		}

		// Seven attribute slots are allocated, but the loops below fill only slot 0, and every
		// coroutine here reads slot 0.
		hitAminationSeq = new int[7];
		flickAminationSeq = new int[7];
		holdAminationSeq = new int[7];
		chargeAnimationSeq = new int[7];

		hitAnimation = new HitAnimation[7][];
		flickAnimation = new FlickAnimation[7][];
		holdAnimation = new HoldAnimation[7][];
		chargeAnimation = new ChargeParticle[7][];
		// Colour tables keep each design's alpha. The charge table passes an extra true flag to
		// setAttributionColor.
		hitAnimationColor = mUtil.setAttributionColor (Setting.Game.ScoreEffect.HitAnimation.Anime.color.a);
		flickAnimationColor = mUtil.setAttributionColor (Setting.Game.ScoreEffect.FlickAnimation.Anime.color.a);
		holdAnimationColor = mUtil.setAttributionColor (Setting.Game.ScoreEffect.HoldAnimation.Anime.color.a);
		chargeAnimationColor = mUtil.setAttributionColor (Setting.Game.ScoreEffect.ChargeAnimation.Design.color.a, true);

		// Runs only for atr = 0.
		for (int atr = 0; atr <= 0; atr++) {
			hitAminationSeq [atr] = 0;
			hitAnimation [atr] = new HitAnimation[Setting.Game.ScoreEffect.HitAnimation.Count];
			for (int i = 0; i < Setting.Game.ScoreEffect.HitAnimation.Count; i++) {
				// Each pooled particle is registered under its own name, the setting's Name plus
				// the slot index (slot 2 uses Name + 2), and is then fetched by that same name.
				mResource.Component.loadParticle (new mDefine ("Particle", Setting.Game.ScoreEffect.HitAnimation.Path + Setting.Game.ScoreEffect.HitAnimation.Name, Setting.Game.ScoreEffect.HitAnimation.Name + i));
				GameObject line = null;
				if (!mResource.Instance.scene.isLandscape) {
					line = mLayout.setObject (mResource.Component.getParticle (Setting.Game.ScoreEffect.HitAnimation.Name + i), Setting.Game.ScoreEffect.HitAnimation.Anime.clone.set (controller.transform));
				} else {
					// Landscape fetches the particle with ParticleLandscapeScale. Both
					// orientations place it through the design cloned onto controller.transform.
					line = mLayout.setObject (mResource.Component.getParticle (Setting.Game.ScoreEffect.HitAnimation.Name + i, Setting.GameCommon.ParticleLandscapeScale), Setting.Game.ScoreEffect.HitAnimation.Anime.clone.set (controller.transform));
				}
				hitAnimation [atr] [i] = new HitAnimation (line, line.GetComponent <ParticleSystem> ());
			}

			flickAminationSeq [atr] = 0;
			flickAnimation [atr] = new FlickAnimation[Setting.Game.ScoreEffect.FlickAnimation.Count];
			for (int i = 0; i < Setting.Game.ScoreEffect.FlickAnimation.Count; i++) {
				mResource.Component.loadParticle (new mDefine ("Particle", Setting.Game.ScoreEffect.FlickAnimation.Path + Setting.Game.ScoreEffect.FlickAnimation.Name, Setting.Game.ScoreEffect.FlickAnimation.Name + i));
				GameObject line = null;
				if (!mResource.Instance.scene.isLandscape) {
					line = mLayout.setObject (mResource.Component.getParticle (Setting.Game.ScoreEffect.FlickAnimation.Name + i), Setting.Game.ScoreEffect.FlickAnimation.Anime.clone.set (controller.transform));
				} else {
					line = mLayout.setObject (mResource.Component.getParticle (Setting.Game.ScoreEffect.FlickAnimation.Name + i, Setting.GameCommon.ParticleLandscapeScale), Setting.Game.ScoreEffect.FlickAnimation.Anime.clone.set (controller.transform));
				}
				// Scans every ParticleSystem found on the flick object and its children. The first
				// one found becomes anim, and each later one overwrites sub1, so sub1 ends as the
				// last one found. With only one system found, sub1 stays null.
				int t = 0;
				ParticleSystem anim = null, sub1 = null, sub2 = null;
				foreach (ParticleSystem particle in line.GetComponentsInChildren <ParticleSystem> ()) {
					if (t == 0) {
						anim = particle;
					} else {
						sub1 = particle;
					}
					t++;
				}
				// Prewarmed with zero endpoints and no easing. hit supplies the real lane and
				// target positions through clone.set each time it plays.
				EffectController<MoveDirection> moveEffect = EffectController<MoveDirection>.Prewarm (line, "FlickMoveEffect", new MoveDirection (Vector3.zero, Vector3.zero, mTransform.EASETYPE.NONE));
				// The flick object stays hidden until hit enables it.
				mUtil.disableLight (line);
				// Stored as anime = the object's own system, struct sub1 = the scan's anim and
				// struct sub2 = the scan's sub1. hit sets startColor on all three, so the prefab
				// needs at least two systems for sub2 to be non-null.
				flickAnimation [atr] [i] = new FlickAnimation (line, line.GetComponent <ParticleSystem> (), anim, sub1, moveEffect);
			}

			holdAminationSeq [atr] = 0;
			holdAnimation [atr] = new HoldAnimation[Setting.Game.ScoreEffect.HoldAnimation.Count];
			for (int i = 0; i < Setting.Game.ScoreEffect.HoldAnimation.Count; i++) {
				mResource.Component.loadParticle (new mDefine ("Particle", Setting.Game.ScoreEffect.HoldAnimation.Path + Setting.Game.ScoreEffect.HoldAnimation.Name, Setting.Game.ScoreEffect.HoldAnimation.Name + i));
				GameObject line = null;
				if (!mResource.Instance.scene.isLandscape) {
					line = mLayout.setObject (mResource.Component.getParticle (Setting.Game.ScoreEffect.HoldAnimation.Name + i), Setting.Game.ScoreEffect.HoldAnimation.Anime.clone.set (controller.transform));
				} else {
					line = mLayout.setObject (mResource.Component.getParticle (Setting.Game.ScoreEffect.HoldAnimation.Name + i, Setting.GameCommon.ParticleLandscapeScale), Setting.Game.ScoreEffect.HoldAnimation.Anime.clone.set (controller.transform));
				}
				// Hold objects are hidden as soon as they are created.
				mUtil.disableLight (line);
				holdAnimation [atr] [i] = new HoldAnimation (line, line.GetComponent <ParticleSystem> ());
			}

			chargeAnimationSeq [atr] = 0;
			chargeAnimation [atr] = new ChargeParticle[Setting.Game.ScoreEffect.ChargeAnimation.Count];
			for (int i = 0; i < Setting.Game.ScoreEffect.ChargeAnimation.Count; i++) {
				// Charge sprites build themselves through ChargeParticle.Initialize in the
				// attribute-0 colour, under controller.transform.
				ChargeParticle line = ChargeParticle.Initialize (mParams.attributionSColor [atr], controller.transform, controller);
				chargeAnimation [atr] [i] = line;
			}
		}

		// The judgement-sprite pool follows the same seven-slot, row-0-only layout as the particle
		// pools.
		missAnimationSeq = new int[7];
		missAnimation = new LabelAnimation[7][];

		// Sized five so a FantasticEffect value can index it directly. Values 1 to 4 get
		// Localization keys made of Fantastic_ followed by the enum member's name as produced by
		// ToString.
		fantasticString = new string[5];
		for (int i = 1; i <= 4; i++) {
			fantasticString [i] = Localization.Get ("Fantastic_" + (FantasticEffect)i);
		}
		for (int atr = 0; atr <= 0; atr++) {
			missAnimationSeq [atr] = 0;
			missAnimation [atr] = new LabelAnimation[Setting.Game.ScoreEffect.MissAnimation.Count];
			for (int i = 0; i < Setting.Game.ScoreEffect.MissAnimation.Count; i++) {
				SpriteRenderer missSprite = null;
				EffectController<MoveDirection> moveEffect = null;
				Dictionary<FantasticEffect, UILabel> missLabel = new Dictionary<FantasticEffect, UILabel> ();
				if (!mResource.Instance.scene.isLandscape) {
					// Slot i starts at Position[i], so MissAnimation.Count must not exceed the
					// length of Position, or of PositionLandscape in landscape. hit later moves
					// the slot to the note's own lane.
					missSprite = mLayout.set2D (Setting.Game.ScoreEffect.MissAnimation.Design.clone.set (transform).set (Setting.Game.ScoreEffect.MissAnimation.Position [i]));
					// Manual move from the start position to that position plus PositionTeamMove,
					// with QUAD_OUT easing. hit replaces the endpoints with the lane and
					// AnimationMove before each play.
					moveEffect = EffectController<MoveDirection>.Prewarm (missSprite.gameObject, "MissAnimationMove", new MoveDirection (Setting.Game.ScoreEffect.MissAnimation.Position [i], Setting.Game.ScoreEffect.MissAnimation.Position [i] + Setting.Game.ScoreEffect.MissAnimation.PositionTeamMove, mTransform.EASETYPE.QUAD_OUT), EffectController.EffectOption.Manual);
				} else {
					missSprite = mLayout.set2D (Setting.Game.ScoreEffect.MissAnimation.Design.clone.set (transform).set (Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [i]));
					moveEffect = EffectController<MoveDirection>.Prewarm (missSprite.gameObject, "MissAnimationMove", new MoveDirection (Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [i], Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [i] + Setting.Game.ScoreEffect.MissAnimation.PositionTeamMove, mTransform.EASETYPE.QUAD_OUT), EffectController.EffectOption.Manual);
				}
				// Starts with the PlayPointLabel[0] sprite. hit swaps in the sprite for the judged
				// result before showing it.
				missSprite.sprite = mAtlas.Get (Setting.Game.ScoreEffect.MissAnimation.Design.resource, GameData.PlayPointLabel [atr]);
				// Each judgement sprite gets its own panel through mLayout.setPanel with -10, and
				// is hidden until used.
				mLayout.setPanel (missSprite.gameObject, -10);
				mUtil.disableLight (missSprite);
				missAnimation [atr] [i] = new LabelAnimation (missSprite.gameObject, missSprite, moveEffect);
			}
		}
		// Set last, so normal's Started checks only pass once every pool exists. stop clears it.
		Started = true;
	}

	/// <summary>
	/// Routes one judged note to its result handler by assigning it to mResource.Thread.gameTask;
	/// it runs no animation itself. n indexes the side's score data, and k &lt; 0 selects the
	/// single main enemy or player, k &gt;= 0 the team member at that index.
	/// </summary>
	public void damageEffectProcess (
		int n,
		int k,
		mParams.Target me,
		bool isSpecial = false)
	{
		// Special notes are never routed.
		if (isSpecial) {
			return;
		}
		// Enemy results are routed only outside the free modes. A Test target, or an enemy in a
		// free mode, leaves gameTask untouched.
		if (me == mParams.Target.Enemy && mResource.Game.mode != GameMode.Practice && mResource.Game.mode != GameMode.PracticeTutorial && mResource.Game.mode != GameMode.Adjust) {
			if (k < 0) {
				// Skill splits three ways: a negative point goes to skill cure, a reflect skill
				// goes to reflect, and anything else goes to damage. The sign is checked before
				// isReflect.
				if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.Skill) {
					if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.point < 0) {
						// The point is negated in place before the handler is assigned. A stored
						// -120 becomes 120, so the note's point reads positive from here on.
						mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.point *= -1;
						mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.skillCure;
					} else if (mResource.Game.enemy.score.mdata [n].data.enemy.skillData.isReflect) {
						mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.reflect;
					} else {
						mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.damage;
					}
				} else if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.Buff) {
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.buff;
				} else if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.DeBuff) {
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.debuff;
				} else if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.SkillMiss) {
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.skillMiss;
				} else if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.SkillCure) {
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.skillCure;
				} else if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.SkillActiveCure) {
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.skillActiveCure;
				} else if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.Miss) {
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.miss;
				} else if (mResource.Game.enemy.score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.Cure) {
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.cure;
				} else {
					// Normal and None both end here.
					mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.normal;
				}
			} else {
				// Team enemies use the same decision chain, read from enemies[k] instead of the
				// main enemy.
				if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.Skill) {
					if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.point < 0) {
						mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.point *= -1;
						mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.skillCure;
					} else if (mResource.Game.enemies [k].score.mdata [n].data.enemy.skillData.isReflect) {
						mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.reflect;
					} else {
						mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.damage;
					}
				} else if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.Buff) {
					mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.buff;
				} else if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.DeBuff) {
					mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.debuff;
				} else if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.SkillMiss) {
					mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.skillMiss;
				} else if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.SkillCure) {
					mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.skillCure;
				} else if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.SkillActiveCure) {
					mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.skillActiveCure;
				} else if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.Miss) {
					mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.miss;
				} else if (mResource.Game.enemies [k].score.mdata [n].data.enemy.scoreData.damageType == DamageEffectType.Cure) {
					mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.cure;
				} else {
					mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.normal;
				}
			}
		} else if (me == mParams.Target.Me) {
			// The main player reads me, and team members read mes[k]; the chain is the same as on
			// the enemy side.
			if (k < 0) {
				if (mResource.Game.me.score.mdata [n].data.me.scoreData.damageType == DamageEffectType.Skill) {
					if (mResource.Game.me.score.mdata [n].data.me.scoreData.point < 0) {
						mResource.Game.me.score.mdata [n].data.me.scoreData.point *= -1;
						mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.skillCure;
					} else if (mResource.Game.me.score.mdata [n].data.me.skillData.isReflect) {
						mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.reflect;
					} else {
						mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.damage;
					}
				} else if (mResource.Game.me.score.mdata [n].data.me.scoreData.damageType == DamageEffectType.Buff) {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.buff;
				} else if (mResource.Game.me.score.mdata [n].data.me.scoreData.damageType == DamageEffectType.DeBuff) {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.debuff;
				} else if (mResource.Game.me.score.mdata [n].data.me.scoreData.damageType == DamageEffectType.SkillMiss) {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.skillMiss;
				} else if (mResource.Game.me.score.mdata [n].data.me.scoreData.damageType == DamageEffectType.SkillCure) {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.skillCure;
				} else if (mResource.Game.me.score.mdata [n].data.me.scoreData.damageType == DamageEffectType.SkillActiveCure) {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.skillActiveCure;
				} else if (mResource.Game.me.score.mdata [n].data.me.scoreData.damageType == DamageEffectType.Miss) {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.miss;
				} else if (mResource.Game.me.score.mdata [n].data.me.scoreData.damageType == DamageEffectType.Cure) {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.cure;
				} else {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.normal;
				}
			} else {
				if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.damageType == DamageEffectType.Skill) {
					if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.point < 0) {
						mResource.Game.mes [k].score.mdata [n].data.me.scoreData.point *= -1;
						mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.skillCure;
					} else if (mResource.Game.mes [k].score.mdata [n].data.me.skillData.isReflect) {
						mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.reflect;
					} else {
						mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.damage;
					}
				} else if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.damageType == DamageEffectType.Buff) {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.buff;
				} else if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.damageType == DamageEffectType.DeBuff) {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.debuff;
				} else if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.damageType == DamageEffectType.SkillMiss) {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.skillMiss;
				} else if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.damageType == DamageEffectType.SkillCure) {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.skillCure;
				} else if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.damageType == DamageEffectType.SkillActiveCure) {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.skillActiveCure;
				} else if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.damageType == DamageEffectType.Miss) {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.miss;
				} else if (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.damageType == DamageEffectType.Cure) {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.cure;
				} else {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.normal;
				}
			}
		}
	}

	/// <summary>
	/// Passes k = -1, which selects the main player or main enemy.
	/// </summary>
	public IEnumerator hit(int n, mParams.Target target) { return hit(n, -1, target); }
	/// <summary>
	/// Per-note hit feedback. The main player (Me or Test with k &lt; 0) gets the pooled hit, flick
	/// and judgement effects plus the combo counter. Team members and enemies get no visuals here,
	/// only a delayed hand-off of scoreProcess to mResource.Thread.calc.
	/// </summary>
	public IEnumerator hit (int n, int k, mParams.Target me)
	{
		// The first yield defers all work to the next frame. A retired game stops here before
		// touching any pool.
		yield return null;
		if (controller.retiredStop) {
			yield break;
		}
		int atr = 0;
		if (me == mParams.Target.Me || me == mParams.Target.Test) {

			// Team member path: wait 0.3 on mResource.Time.time plus two more frames before
			// handing over the score calculation.
			if (k >= 0) {
				int combo = mResource.Game.me.combo;
				int peq = (int)GameData.chkPlay (mResource.Game.mes [k].score.mdata [n].data.me.scoreData.score);

				float time = mResource.Time.time;
				while (time + 0.3f > mResource.Time.time) {
					yield return null;
				}

				yield return null;
				yield return null;
				if (me != mParams.Target.Test) {
					// The calculation is handed over when play is automatic or when network.isCalc
					// returns true for this member's ID and note. A Test target never hands it
					// over.
					if (mResource.Game.isAutomatic != AutomaticMode.None || mResource.Game.network.isCalc (mResource.Game.mes [k].ID, n)) {
						mResource.Thread.calc = mResource.Game.mes [k].score.mdata [n].func.me.scoreProcess;
					}
				}
				yield break;
			}
			//--------------------

			// miss
			int a = (int)GameData.chkPlay (mResource.Game.me.score.mdata [n].data.me.scoreData.score);
			
			// hit recoruse seq
			if (hitAminationSeq [atr] >= Setting.Game.ScoreEffect.HitAnimation.Count - 1) {
				// Wraps at Count - 1. With a Count of 4 the slots go 1, 2, 3, 0, 1, so the very
				// first hit after setFrame uses slot 1, not 0.
				hitAminationSeq [atr] = 0;
			} else {
				hitAminationSeq [atr]++;
			}
			// miss recoruse seq
			if (missAnimationSeq [atr] >= Setting.Game.ScoreEffect.MissAnimation.Count - 1) {
				// The judgement-sprite sequence rotates the same way over MissAnimation.Count.
				missAnimationSeq [atr] = 0;
			} else {
				missAnimationSeq [atr]++;
			}
			if (mResource.Game.me.score.mdata [n].getType () == MusicScoreData.Type.Flick) {
				// flick recoruse seq
				if (flickAminationSeq [atr] >= Setting.Game.ScoreEffect.FlickAnimation.Count - 1) {
					// Advances only for flick-type notes, so the flick slot stays put for taps.
					flickAminationSeq [atr] = 0;
				} else {
					flickAminationSeq [atr] += 1;
				}
			}
			if (mResource.Game.me.score.mdata [n].wapperType == MusicScoreData.WrapperType.SupportFlick && mResource.Game.me.score.mdata [n].obj.swipeInt != 0) {
				// flick recoruse seq
				if (flickAminationSeq [atr] >= Setting.Game.ScoreEffect.FlickAnimation.Count - 1) {
					// A note that is both a Flick type and a support flick with a swipe advances
					// twice here, for example from 0 to 2.
					flickAminationSeq [atr] = 0;
				} else {
					flickAminationSeq [atr] += 1;
				}
				if (mResource.Game.isAutomatic != AutomaticMode.None) {
					// In automatic play, the AI's CalcSupportFlick receives the note index, its
					// swipeInt and its attribution.
					controller.ai.CalcSupportFlick (n, mResource.Game.me.score.mdata [n].obj.swipeInt, mResource.Game.me.score.mdata [n].attribution);
				}
			}

			// The slot indexes are read once here, so the rest of this coroutine keeps using them
			// across its frame waits even if later hits advance the shared counters.
			int seq = hitAminationSeq [atr];
			int feq = flickAminationSeq [atr];
			int meq = missAnimationSeq [atr];

			// The hit particle colour comes from the note's attributionNum.
			hitAnimation [atr] [seq].anime.startColor = hitAnimationColor [mResource.Game.me.score.mdata [n].attributionNum];
			if (!mResource.Instance.scene.isLandscape) {
				// LocationNumber is 1-based: lane 1 reads Position[0], and a value of 0 would
				// index -1 and throw.
				hitAnimation [atr] [seq].transform.localPosition = Setting.Game.ScoreEffect.HitAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1];
			} else {
				hitAnimation [atr] [seq].transform.localPosition = Setting.Game.ScoreEffect.HitAnimation.PositionLandscape [mResource.Game.me.score.mdata [n].LocationNumber - 1];
			}
			
			if (mResource.Game.me.score.mdata [n].getType () == MusicScoreData.Type.Flick || ((mResource.Game.me.score.mdata [n].wapperType == MusicScoreData.WrapperType.SupportFlick && mResource.Game.me.score.mdata [n].obj.swipeInt != 0))) {
				flickAnimation [atr] [feq].transform.localPosition = Setting.Game.ScoreEffect.FlickAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1];
				// All three flick systems get the same attribution colour; sub1 and sub2 must be
				// non-null for these lines.
				flickAnimation [atr] [feq].anime.startColor = flickAnimationColor [mResource.Game.me.score.mdata [n].attributionNum];
				flickAnimation [atr] [feq].sub1.startColor = flickAnimationColor [mResource.Game.me.score.mdata [n].attributionNum];
				flickAnimation [atr] [feq].sub2.startColor = flickAnimationColor [mResource.Game.me.score.mdata [n].attributionNum];
			}

			yield return null;
			if (me != mParams.Target.Test) {
				// FANTASTIC display: fcombo above zero outside the free modes and Tutorial. A Test
				// target skips the whole counter update.
				if (mResource.Game.me.fcombo > 0 && mResource.Game.mode != GameMode.Adjust && mResource.Game.mode != GameMode.Practice && mResource.Game.mode != GameMode.PracticeTutorial && mResource.Game.mode != GameMode.Tutorial) {
					// Picks the next overlay slot, wrapping after LightEffectCount - 1.
					if (comboAnimation.effectSeq >= Setting.GameCommon.LightEffectCount - 1) {
						comboAnimation.effectSeq = 0;
					} else {
						comboAnimation.effectSeq++;
					}
					comboAnimation.change.OnPlayPause ();
					comboAnimation.anime.OnPlayPause ();
					// The main label always shows the combo count, and labelSub shows the
					// fantastic count.
					comboAnimation.label.text = string.Empty + mResource.Game.me.combo;
					comboAnimation.labelSub.text = string.Empty + mResource.Game.me.fcombo;

					yield return null;

					// changeFlag 0 means COMBO is showing. The counter then plays the change
					// animation with set(false) instead of the pop and marks 1, and the overlay
					// text is not refreshed on this hit.
					if (comboAnimation.changeFlag == 0) {
						comboAnimation.changeFlag = 1;
						comboAnimation.change.Play (controller.scoreEffect.comboAnimation.obj, controller.scoreEffect.comboAnimation.transform, (long)Setting.GameCommon.LightEffectTime, comboAnimation.change.clone.set (false));
					} else {
						// First display (-1) or already FANTASTIC (1): reset the counter and label
						// layout to their fantastic positions, then pop.
						if (comboAnimation.changeFlag < 0) {
							comboAnimation.changeFlag = 1;
						}
						// The overlay slot copies the fantastic count shown in labelSub.
						comboAnimation.labelEffect [comboAnimation.effectSeq].text = comboAnimation.labelSub.text;
						controller.scoreEffect.comboAnimation.transform.localScale = Setting.GameCommon.LightEffectSourceStart;
						controller.scoreEffect.comboAnimation.label.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.ComboPosition;
						controller.scoreEffect.comboAnimation.label.cachedTransform.localScale = Setting.Game.ScoreEffect.ComboAnimation.ComboScale;
						controller.scoreEffect.comboAnimation.labelSub.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.LabelFantastic.position;
						controller.scoreEffect.comboAnimation.labelSub.cachedTransform.localScale = Vector3.one;
						controller.scoreEffect.comboAnimation.titleSub.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.SubjectFantastic.position;
						controller.scoreEffect.comboAnimation.titleSub.alpha = 1.0f;
						yield return null;

						// After this block the main label and both fantastic labels are lit, and
						// the COMBO title is hidden.
						if (!mUtil.checkLight (comboAnimation.label)) {
							mUtil.enableLight (comboAnimation.label);
						}
						if (mUtil.checkLight (comboAnimation.title)) {
							mUtil.disableLight (comboAnimation.title);
						}
						if (!mUtil.checkLight (comboAnimation.labelSub)) {
							mUtil.enableLight (comboAnimation.labelSub);
						}
						if (!mUtil.checkLight (comboAnimation.titleSub)) {
							mUtil.enableLight (comboAnimation.titleSub);
						}
						comboAnimation.anime.Play (controller.scoreEffect.comboAnimation.obj, controller.scoreEffect.comboAnimation.transform, (long)Setting.GameCommon.LightEffectTime, comboAnimation.anime.clone.set (Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, mTransform.EASETYPE.BACK_OUT));
						// The overlay scale comes from getCryticalValue over fcombo, game level
						// and the session flag, passed through mUtil.range with
						// LightEffectEffectScaleMin and LightEffectEffectScaleMax.
						comboAnimation.labelAnime [comboAnimation.effectSeq].Play (comboAnimation.labelEffect [comboAnimation.effectSeq].cachedGameObject, comboAnimation.labelEffect [comboAnimation.effectSeq].cachedTransform, (long)Setting.GameCommon.LightEffectTime, comboAnimation.labelAnime [comboAnimation.effectSeq].clone.set (comboAnimation.labelEffect [comboAnimation.effectSeq], comboAnimation.titleEffect [comboAnimation.effectSeq], Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, Setting.GameCommon.LightEffectFadeIn, Setting.GameCommon.LightEffectFadeOut, mUtil.range (mParams.getCryticalValue (mResource.Game.me.fcombo, mResource.Game.me.gameLevel, mResource.Game.isSession), Setting.GameCommon.LightEffectEffectScaleMin, Setting.GameCommon.LightEffectEffectScaleMax)));
					}
					yield return null;
				} else if (mResource.Game.me.combo > 0) {
					comboAnimation.change.OnPlayPause ();
					comboAnimation.anime.OnPlayPause ();
					comboAnimation.label.text = string.Empty + mResource.Game.me.combo;

					// Switching back from FANTASTIC, which happens only outside the free modes and
					// Tutorial, plays the change animation with set(true) and marks 0.
					if (comboAnimation.changeFlag == 1 && mResource.Game.mode != GameMode.Adjust && mResource.Game.mode != GameMode.Practice && mResource.Game.mode != GameMode.PracticeTutorial && mResource.Game.mode != GameMode.Tutorial) {
						comboAnimation.changeFlag = 0;
						comboAnimation.change.Play (controller.scoreEffect.comboAnimation.obj, controller.scoreEffect.comboAnimation.transform, (long)Setting.GameCommon.LightEffectTime, comboAnimation.change.clone.set (true));
					} else {
						if (comboAnimation.changeFlag < 0) {
							comboAnimation.changeFlag = 0;
						}
						// The overlay slot copies the combo count.
						comboAnimation.labelEffect [comboAnimation.effectSeq].text = comboAnimation.label.text;
						controller.scoreEffect.comboAnimation.transform.localScale = Setting.GameCommon.LightEffectSourceStart;
						controller.scoreEffect.comboAnimation.label.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Label.position;
						controller.scoreEffect.comboAnimation.label.cachedTransform.localScale = Vector3.one;
						controller.scoreEffect.comboAnimation.title.cachedTransform.localPosition = Setting.Game.ScoreEffect.ComboAnimation.Subject.position;
						controller.scoreEffect.comboAnimation.title.alpha = 1.0f;
						yield return null;

						// After this block the COMBO pair is lit and the fantastic pair is hidden.
						if (!mUtil.checkLight (comboAnimation.label)) {
							mUtil.enableLight (comboAnimation.label);
						}
						if (!mUtil.checkLight (comboAnimation.title)) {
							mUtil.enableLight (comboAnimation.title);
						}
						if (mUtil.checkLight (comboAnimation.labelSub)) {
							mUtil.disableLight (comboAnimation.labelSub);
						}
						if (mUtil.checkLight (comboAnimation.titleSub)) {
							mUtil.disableLight (comboAnimation.titleSub);
						}
						comboAnimation.anime.Play (controller.scoreEffect.comboAnimation.obj, controller.scoreEffect.comboAnimation.transform, (long)Setting.GameCommon.LightEffectTime, comboAnimation.anime.clone.set (Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, mTransform.EASETYPE.BACK_OUT));

						// The overlay text-appear plays here only in the free modes and Tutorial.
						// In other modes a plain combo only pops the counter.
						if (mResource.Game.mode == GameMode.Adjust || mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Tutorial) {
							controller.scoreEffect.comboAnimation.labelAnime [controller.scoreEffect.comboAnimation.effectSeq].Play (controller.scoreEffect.comboAnimation.labelEffect [controller.scoreEffect.comboAnimation.effectSeq].cachedGameObject, controller.scoreEffect.comboAnimation.labelEffect [controller.scoreEffect.comboAnimation.effectSeq].cachedTransform, (long)Setting.GameCommon.LightEffectTime, controller.scoreEffect.comboAnimation.labelAnime [controller.scoreEffect.comboAnimation.effectSeq].clone.set (controller.scoreEffect.comboAnimation.labelEffect [controller.scoreEffect.comboAnimation.effectSeq], controller.scoreEffect.comboAnimation.titleEffect [controller.scoreEffect.comboAnimation.effectSeq], Setting.GameCommon.LightEffectSourceStart, Setting.GameCommon.LightEffectSourceEnd, Setting.GameCommon.LightEffectFadeIn, Setting.GameCommon.LightEffectFadeOut, mUtil.range (mParams.getCryticalValue (mResource.Game.me.fcombo, mResource.Game.me.gameLevel, mResource.Game.isSession), Setting.GameCommon.LightEffectEffectScaleMin, Setting.GameCommon.LightEffectEffectScaleMax)));
						}
					}
					yield return null;
				} else {
					// A combo of zero hides all four labels; the overlays are left as they are.
					if (mUtil.checkLight (comboAnimation.label)) {
						mUtil.disableLight (comboAnimation.label);
					}
					if (mUtil.checkLight (comboAnimation.title)) {
						mUtil.disableLight (comboAnimation.title);
					}
					if (mUtil.checkLight (comboAnimation.labelSub)) {
						mUtil.disableLight (comboAnimation.labelSub);
					}
					if (mUtil.checkLight (comboAnimation.titleSub)) {
						mUtil.disableLight (comboAnimation.titleSub);
					}
					yield return null;
				}
			}

			// flick animation
			if (mResource.Game.me.score.mdata [n].getType () == MusicScoreData.Type.Flick) {
				// The flick object moves from the lane position to PositionTarget for the note's
				// direction in the same lane, over FlickAnimation.AnimationTime.
				mUtil.enableLight (flickAnimation [atr] [feq].obj);
				flickAnimation [atr] [feq].effect.Play ((long)Setting.Game.ScoreEffect.FlickAnimation.AnimationTime, flickAnimation [atr] [feq].effect.clone.set (Setting.Game.ScoreEffect.FlickAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1], Setting.Game.ScoreEffect.FlickAnimation.PositionTarget [mResource.Game.me.score.mdata [n].direction] [mResource.Game.me.score.mdata [n].LocationNumber - 1], mTransform.EASETYPE.NONE), EffectController.EffectOption.Disable);
			}
			if (mResource.Game.me.score.mdata [n].wapperType == MusicScoreData.WrapperType.SupportFlick && mResource.Game.me.score.mdata [n].obj.swipeInt != 0) {
				// A support flick uses the UpLeft target for a negative swipeInt and the UpRight
				// target for a positive one.
				mUtil.enableLight (flickAnimation [atr] [feq].obj);
				flickAnimation [atr] [feq].effect.Play ((long)Setting.Game.ScoreEffect.FlickAnimation.AnimationTime, flickAnimation [atr] [feq].effect.clone.set (Setting.Game.ScoreEffect.FlickAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1], mResource.Game.me.score.mdata [n].obj.swipeInt < 0 ? Setting.Game.ScoreEffect.FlickAnimation.PositionTarget [MusicScoreData.Direction.UpLeft] [mResource.Game.me.score.mdata [n].LocationNumber - 1] : Setting.Game.ScoreEffect.FlickAnimation.PositionTarget [MusicScoreData.Direction.UpRight] [mResource.Game.me.score.mdata [n].LocationNumber - 1], mTransform.EASETYPE.NONE), EffectController.EffectOption.Disable);
			}
			// hit animation
			mUtil.enableScore (hitAnimation [atr] [seq].obj);
			// The hit object is enabled on the line above and played here. Its isPlaying later
			// holds the cleanup loop open.
			mUtil.Play (hitAnimation [atr] [seq].anime);
			// miss move animation
			if (mResource.Instance.scene.isLandscape) {
				// Moves the reused judgement sprite to the note's lane before it is shown.
				controller.scoreEffect.missAnimation [atr] [meq].transform.localPosition = Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [mResource.Game.me.score.mdata [n].LocationNumber - 1];
			} else {
				controller.scoreEffect.missAnimation [atr] [meq].transform.localPosition = Setting.Game.ScoreEffect.MissAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1];
			}
			yield return null;
			// a is the judgement index that chkPlay returns for the note's score. It picks the
			// sprite from PlayPointLabel.
			missAnimation [atr] [meq].subject.sprite = mAtlas.Get (Setting.Game.ScoreEffect.MissAnimation.Design.resource, GameData.PlayPointLabel [a]);
			mUtil.enableLight (controller.scoreEffect.missAnimation [atr] [meq].subject);
			// Index 5 outside the free modes and Tutorial also plays the fantastic sound and, when
			// the note carries a FantasticEffect, shows a critical banner.
			if (a == 5 && mResource.Game.mode != GameMode.Practice && mResource.Game.mode != GameMode.PracticeTutorial && mResource.Game.mode != GameMode.Adjust && mResource.Game.mode != GameMode.Tutorial) {
				if (!controller.audio.Fantastic.isPlaying) {
					// Pitch rises by 0.1 per unit of the ranged fcombo from a base of 0.7, so a
					// value of 3 gives 1.0. The sound is not restarted while it is already
					// playing.
					controller.audio.Fantastic.engine.pitch = 0.7f + 0.1f * mUtil.range (mResource.Game.me.score.mdata [n].data.me.scoreData.fcombo, 0, 10);
					controller.audio.Fantastic.Play ();
				}

				// fantasticString has entries only at 1..4. None is excluded here, so slot 0 is
				// never read.
				if (mResource.Game.me.score.mdata [n].data.me.scoreData.fantastic != FantasticEffect.None) {
					// fantastic recoruse seq
					if (controller.skillEffect.criticalAnimationSeq [atr] >= Setting.Game.SkillEffect.CriticalAnimation.Count - 1) {
						// Borrows the skill effect's critical-animation pool and rotates its
						// sequence the same way as the local pools.
						controller.skillEffect.criticalAnimationSeq [atr] = 0;
					} else {
						controller.skillEffect.criticalAnimationSeq [atr]++;
					}
					int ceq = controller.skillEffect.criticalAnimationSeq [atr];

					if (!controller.audio.FantasticEffect.isPlaying) {
						controller.audio.FantasticEffect.Play ();
					}

					// position set
					if (!mResource.Instance.scene.isLandscape) {
						// The banner always starts from PositionStart, or PositionLandscapeStart
						// in landscape, whatever the note's lane.
						controller.skillEffect.criticalAnimation [atr] [ceq].transform.localPosition = Setting.Game.SkillEffect.CriticalAnimation.PositionStart;
					} else {
						controller.skillEffect.criticalAnimation [atr] [ceq].transform.localPosition = Setting.Game.SkillEffect.CriticalAnimation.PositionLandscapeStart;
					}
					// The banner title is the localized string for the note's FantasticEffect
					// value, from 1 to 4.
					controller.skillEffect.criticalAnimation [atr] [ceq].title.text = controller.scoreEffect.fantasticString [(int)mResource.Game.me.score.mdata [n].data.me.scoreData.fantastic];
					// Each use of a slot adds 2 to the depth of its x, label and title widgets.
					controller.skillEffect.criticalAnimation [atr] [ceq].x.depth += 2;
					controller.skillEffect.criticalAnimation [atr] [ceq].label.depth += 2;
					controller.skillEffect.criticalAnimation [atr] [ceq].title.depth += 2;
					// The title gets a Mono-to-Blue gradient on every use.
					mLayout.setLabelGradiate (Setting.ColorSet.Mono.f, Setting.ColorSet.Blue.c, controller.skillEffect.criticalAnimation [atr] [ceq].title);
					// disable
					if (mUtil.checkLight (controller.skillEffect.criticalAnimation [atr] [ceq].x)) {
						// Only the title shows: x and label are hidden, and the banner object
						// itself is lit before playing.
						mUtil.disableLight (controller.skillEffect.criticalAnimation [atr] [ceq].x);
					}
					if (mUtil.checkLight (controller.skillEffect.criticalAnimation [atr] [ceq].label)) {
						mUtil.disableLight (controller.skillEffect.criticalAnimation [atr] [ceq].label);
					}
					if (!mUtil.checkLight (controller.skillEffect.criticalAnimation [atr] [ceq].obj)) {
						mUtil.enableLight (controller.skillEffect.criticalAnimation [atr] [ceq].obj);
					}
					// play
					controller.skillEffect.criticalAnimation [atr] [ceq].effect.Play (controller.skillEffect.criticalAnimation [atr] [ceq].obj, controller.skillEffect.criticalAnimation [atr] [ceq].transform, (long)Setting.Game.SkillEffect.CriticalAnimation.AnimationTotalTime, controller.skillEffect.criticalAnimation [atr] [ceq].effect.clone, EffectController.EffectOption.Disable);
				}
			}
			// move animation play
			if (mResource.Instance.scene.isLandscape) {
				// The judgement sprite moves from the lane position by AnimationMove with QUAD_OUT
				// easing; 300 is the duration argument given to Play.
				controller.scoreEffect.missAnimation [atr] [meq].moveEffect.Play (300L, controller.scoreEffect.missAnimation [atr] [meq].moveEffect.clone.set (Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [mResource.Game.me.score.mdata [n].LocationNumber - 1], Setting.Game.ScoreEffect.MissAnimation.PositionLandscape [mResource.Game.me.score.mdata [n].LocationNumber - 1] + Setting.Game.ScoreEffect.MissAnimation.AnimationMove, mTransform.EASETYPE.QUAD_OUT));
			} else {
				controller.scoreEffect.missAnimation [atr] [meq].moveEffect.Play (300L, controller.scoreEffect.missAnimation [atr] [meq].moveEffect.clone.set (Setting.Game.ScoreEffect.MissAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1], Setting.Game.ScoreEffect.MissAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1] + Setting.Game.ScoreEffect.MissAnimation.AnimationMove, mTransform.EASETYPE.QUAD_OUT));
			}
			// Keeps the slots in use until both the sprite move (chk) and the hit particle finish,
			// calling c() on the move each frame. Count limits how many overlapping hits get
			// distinct slots.
			while (controller.scoreEffect.missAnimation [atr] [meq].moveEffect.chk () || hitAnimation [atr] [seq].anime.isPlaying) {
				controller.scoreEffect.missAnimation [atr] [meq].moveEffect.c ();
				yield return null;
			}
			// miss animation design disable
			mUtil.disableLight (missAnimation [atr] [meq].subject);
			// The judgement sprite is hidden first, then the hit object one frame later.
			yield return null;
			// hit animation design disable
			mUtil.disableScore (hitAnimation [atr] [seq].obj);
			yield return null;
		} else {
			//--------------------
			// enemy others
			float time = mResource.Time.time;
			// Any target other than Me or Test: wait 0.3 on mResource.Time.time, then hand
			// scoreProcess to calc under the same automatic or isCalc rule used for team members.
			while (time + 0.3f > mResource.Time.time) {
				yield return null;
			}

			if (k < 0) {
				if (mResource.Game.isAutomatic != AutomaticMode.None || mResource.Game.network.isCalc (mResource.Game.enemy.ID, n)) {
					mResource.Thread.calc = mResource.Game.enemy.score.mdata [n].func.enemy.scoreProcess;
				}
			} else {
				if (mResource.Game.isAutomatic != AutomaticMode.None || mResource.Game.network.isCalc (mResource.Game.enemies [k].ID, n)) {
					mResource.Thread.calc = mResource.Game.enemies [k].score.mdata [n].func.enemy.scoreProcess;
				}
			}
		}
		// The last value yielded is -1, not null.
		yield return -1;
	}

	/// <summary>
	/// Passes k = -1, which selects the main player or main enemy.
	/// </summary>
	public IEnumerator normal(int n, mParams.Target target) { return normal(n, -1, target); }
	/// <summary>
	/// Follow-up for a judged note. It animates HP gauges, may start fever or charged skills, flies
	/// equipment charge sprites to the footer gauges, and finishes by queuing the status-effect
	/// handler or calling ScoreEnd. It has three branches: main player (Me or Test with k &lt; 0),
	/// player team member (Me with k &gt;= 0), and everything else as enemy.
	/// </summary>
	public IEnumerator normal (int n, int k, mParams.Target me)
	{
		yield return null;
		if (controller.retiredStop) {
			yield break;
		}
		// An extra frame is yielded when mUtil.getFPS reports less than WaitFrameRate.
		if (mResource.Instance.WaitFrameRate > mUtil.getFPS ()) {
			yield return null;
		}
		int atr = 0;
		yield return null;
		if ((me == mParams.Target.Me || me == mParams.Target.Test) && k < 0) {
			// Score points are shown before the HP gauge starts; the running gauge animation is
			// paused before the new one is played.
			controller.score.setScorePointEffect (n);
			controller.effect.MyHPGage.OnPlayPause ();
			yield return null;
			// Free modes pass pointLabel and battle.playPoint to the gauge animation, and other
			// modes pass gageSize and me.life.
			if (mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Adjust) {
				// HP animation play
				controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, (long)Setting.Game.MyGUI.HP.AnimationTime, controller.effect.MyHPGage.clone.set (controller.myGUI.point, controller.myGUI.pointLabel, mResource.Game.battle.playPoint, controller.myGUI.getGageSize (), mResource.Game.me.getLifeBar (), mTransform.EASETYPE.NONE), EffectController.TimeResource.Time);
			} else {
				// HP animation play
				controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, (long)Setting.Game.MyGUI.HP.AnimationTime, controller.effect.MyHPGage.clone.set (controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize (), mResource.Game.me.getLifeBar (), mTransform.EASETYPE.NONE), EffectController.TimeResource.Time);
			}
			// value update
			controller.myGUI.gageSize = mResource.Game.me.life;
			// Both cached values are updated right after Play starts, so the next gauge animation
			// begins from the values this one is heading toward.
			controller.myGUI.pointLabel = mResource.Game.battle.playPoint;
			// Waits for the gauge animation, calling c() each frame, then recolours the gauge.
			while (controller.effect.MyHPGage.chk()) {
				controller.effect.MyHPGage.c ();
				yield return null;
			}
			controller.myGUI.changeColor ();
			yield return null;
			bool feverStarted = false;
			// In free modes, reaching max starts the fever skill once, guarded by
			// specialSkill.isFever. feverStarted stops the battle fever flag below from also being
			// set on that hit.
			if (mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Adjust) {
				if (mResource.Game.me.isMax () && !controller.specialSkill.isFever) {
					controller.specialSkill.isFever = true;
					mResource.Game.me.score.mdata [n].data.me.feverSkill = true;
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.feverSkill;
					feverStarted = true;
				}
			}
			if (!feverStarted && mResource.Game.me.isMax ()) {
				mResource.Game.battle.isFever = true;
			}
			
			// Skill fever needs skills enabled, a full gauge, at least one fever skill and a tick
			// past feverSkillTimer. A sealed note goes to footer.startSeal instead of the fever
			// task.
			if (mResource.Game.isUseSkill && mResource.Game.me.isMax () && mResource.Game.me.feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.me.feverSkillTimer) {
				mResource.Game.me.resetFever ();
				mResource.Game.me.score.mdata [n].data.me.feverSkill = true;
				if (mResource.Game.me.score.mdata [n].data.me.seal) {
					controller.footer.startSeal (n, 2, true);
				} else {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.feverSkill;
				}
				yield return null;
			}
			// Free modes end here after queuing statusEffect, except for Test. No equipment charge
			// runs in them.
			if (mResource.Game.mode == GameMode.Practice || mResource.Game.mode == GameMode.PracticeTutorial || mResource.Game.mode == GameMode.Adjust) {
				if (me != mParams.Target.Test) {
					mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.statusEffect;
				}
				yield break;
			}
			// equipment to skill gage effect
			for (int i = 0; i < mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution].Count; i++) {
				// Each equipment for the note's attribution whose charge.isGet() is true claims
				// one charge sprite. stop() ends the loop through Started.
				if(!Started){
					yield break;
				}
				if (!mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].charge.isGet ()) {
					continue;
				}
				// Wraps after ChargeAnimation.Count - 1, just like the other pools.
				if (chargeAnimationSeq [atr] >= Setting.Game.ScoreEffect.ChargeAnimation.Count - 1) {
					chargeAnimationSeq [atr] = 0;
				} else {
					chargeAnimationSeq [atr]++;
				}
				int seq = chargeAnimationSeq [atr];
				// The slot number is recorded on the note so the flight loop below knows which
				// sprites belong to this note.
				mResource.Game.me.score.mdata [n].data.me.chargeList.Add (seq);
				// endTick is set to now first, so the slot counts as landed until its real timing
				// is filled in below.
				chargeAnimation [atr] [seq].endTick = mResource.Time.tick;
				chargeAnimation [atr] [seq].attribution = mResource.Game.me.score.mdata [n].attribution;
				yield return null;
				// With animations off, only timing and attribution are set; the sprite is neither
				// coloured, positioned nor shown.
				if (mResource.Mode.setting.Animation) {
					// sprite color
					chargeAnimation [atr] [seq].sprite.color = chargeAnimationColor [mResource.Game.me.score.mdata [n].attributionNum];
					if (!mResource.Instance.scene.isLandscape) {
						// The flight starts at the note's lane (LocationNumber - 1) and aims at
						// the footer slot given by the equipment's number.
						chargeAnimation [atr] [seq].position = Setting.Game.ScoreEffect.ChargeAnimation.Position [mResource.Game.me.score.mdata [n].LocationNumber - 1];
						chargeAnimation [atr] [seq].target = Setting.Game.ScoreEffect.ChargeAnimation.Target [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number];
					} else {
						chargeAnimation [atr] [seq].position = Setting.Game.ScoreEffect.ChargeAnimation.PositionLandscape [mResource.Game.me.score.mdata [n].LocationNumber - 1];
						chargeAnimation [atr] [seq].target = Setting.Game.ScoreEffect.ChargeAnimation.TargetLandscape [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number];
					}
					chargeAnimation [atr] [seq].spriteTransform.localPosition = chargeAnimation [atr] [seq].position;
				}
				yield return null;
				// animation start
				chargeAnimation [atr] [seq].startTick = mResource.Time.tick;
				// A flight lasts AnimationTime ticks. For example, a startTick of 1000 with an
				// AnimationTime of 500 gives an endTick of 1500.
				chargeAnimation [atr] [seq].endTick = chargeAnimation [atr] [seq].startTick + Setting.Game.ScoreEffect.ChargeAnimation.AnimationTime;
				yield return null;
				if (mResource.Mode.setting.Animation) {
					// random position ease
					chargeAnimation [atr] [seq].xEase = Setting.Game.ScoreEffect.ChargeAnimation.xEase [UnityEngine.Random.Range (0, Setting.Game.ScoreEffect.ChargeAnimation.xEase.Length)];
					chargeAnimation [atr] [seq].yEase = Setting.Game.ScoreEffect.ChargeAnimation.yEase [UnityEngine.Random.Range (0, Setting.Game.ScoreEffect.ChargeAnimation.yEase.Length)];
				}
				yield return null;
				// The footer gauge animation runs only outside automatic play. Its duration equals
				// the flight, endTick - startTick, and it is timed on Tick.
				if (mResource.Game.isAutomatic == AutomaticMode.None) {
					controller.effect.EqGage [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number].Play (controller.footer.gage [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number].cachedGameObject, controller.footer.gage [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number].cachedTransform, chargeAnimation [atr] [seq].endTick - chargeAnimation [atr] [seq].startTick, controller.effect.EqGage [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number].clone.set (controller.footer.gageSize [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number], mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].charge.get ().point, controller.footer.getGageSize (mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number), mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].charge.get ().getPointBar (), mTransform.EASETYPE.QUAD_OUT), EffectController.TimeResource.Tick);
					// Skill Gage value update
					controller.footer.gageSize [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number] = mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].charge.get ().point;
					// The footer's cached gauge size is updated just after Play starts, in the
					// same way as the HP gauge above.
					yield return null;
					if (mResource.Mode.setting.Animation) {
						// sprite and animation to changed
						mUtil.enableLight (chargeAnimation [atr] [seq].sprite);
					}
				}
				// Marked Started whether or not the sprite was shown.
				chargeAnimation [atr] [seq].Started = true;
			}
			yield return null;
			// An empty chargeList skips the flight loop and the skill checks and goes straight to
			// the wait.
			if (mResource.Game.me.score.mdata [n].data.me.chargeList.size > 0) {
				bool start = true;
				bool flag = false;
				// Repeats each frame until a full pass finds no sprite still in flight.
				while (start) {
					flag = false;
					foreach (int seq in mResource.Game.me.score.mdata [n].data.me.chargeList) {
						if(!Started){
							yield break;
						}
						// Test snaps every sprite to its target and ends its flight at once.
						if (me == mParams.Target.Test) {
							// test
							if (mResource.Mode.setting.Animation) {
								chargeAnimation [atr] [seq].spriteTransform.localPosition = chargeAnimation [atr] [seq].target;
								mUtil.disableLight (chargeAnimation [atr] [seq].sprite);
							}
							chargeAnimation [atr] [seq].Started = false;
						} else if (mResource.Time.tick < chargeAnimation [atr] [seq].endTick) {
							flag = true;
							if (mResource.Mode.setting.Animation) {
								// position move
								float x = mTransform.getProgress (mResource.Time.tick, chargeAnimation [atr] [seq].startTick, chargeAnimation [atr] [seq].endTick, chargeAnimation [atr] [seq].xEase);
								float y = mTransform.getProgress (mResource.Time.tick, chargeAnimation [atr] [seq].startTick, chargeAnimation [atr] [seq].endTick, chargeAnimation [atr] [seq].yEase);
								chargeAnimation [atr] [seq].spriteTransform.localPosition = new Vector3 (x * (chargeAnimation [atr] [seq].target.x - chargeAnimation [atr] [seq].position.x) + chargeAnimation [atr] [seq].position.x, y * (chargeAnimation [atr] [seq].target.y - chargeAnimation [atr] [seq].position.y) + chargeAnimation [atr] [seq].position.y, chargeAnimation [atr] [seq].position.z);
							}
							// While any sprite flies, the footer gauge controller of each charged
							// equipment gets c() each frame, outside automatic play.
							if (mResource.Game.isAutomatic == AutomaticMode.None) {
								for (int i = 0; i < mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution].Count; i++) {
									if (!mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].charge.isGet ()) {
										continue;
									}
									controller.effect.EqGage [mResource.Game.me.equipmentAttList [(int)mResource.Game.me.score.mdata [n].attribution] [i].number].c ();
								}
							}
						} else {
							// A landed sprite is snapped to its target, hidden and marked not
							// Started.
							if (mResource.Mode.setting.Animation) {
								chargeAnimation [atr] [seq].spriteTransform.localPosition = chargeAnimation [atr] [seq].target;
								mUtil.disableLight (chargeAnimation [atr] [seq].sprite);
							}
							chargeAnimation [atr] [seq].Started = false;
						}
					}
					if (!flag) {
						start = false;
					}
					yield return null;
				}
				// charge
				if (mResource.Game.me.score.mdata [n].attribution != mParams.Attribution.Perf && mResource.Game.state >= Setting.GameCommon.PlaySpeedMaxDisplayState) {
					controller.footer.charge (mResource.Game.me.score.mdata [n].attribution);
					yield return null;
				}
				yield return null;
				// Offline automatic play checks isChargedSkillNonCalc. Otherwise chkStanbySkill
				// runs first and isChargedSkill(…, false) is checked. A result of 0 or more means
				// a skill is ready: the charge display is cleared, startOnOff runs, setSkillStanby
				// is queued and the coroutine ends with -1 without queuing statusEffect.
				if (mResource.Game.isAutomatic == AutomaticMode.Offline) {
					if (mResource.Game.me.isChargedSkillNonCalc (mResource.Game.me.score.mdata [n].attribution) >= 0) {
						if (mResource.Game.me.score.mdata [n].attribution != mParams.Attribution.Perf && mResource.Game.state >= Setting.GameCommon.PlaySpeedMaxDisplayState) {
							controller.footer.unsetCharge (mResource.Game.me.score.mdata [n].attribution);
							yield return null;
						}
						yield return null;
						controller.footer.startOnOff (mResource.Game.me.score.mdata [n].attribution);
						// charge skill
						yield return null;
						mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.setSkillStanby;
						
						yield return	-1;
						yield break;
					}
				} else {
					mResource.Game.me.chkStanbySkill (mResource.Game.me.score.mdata [n].attribution);
					if (mResource.Game.me.isChargedSkill (mResource.Game.me.score.mdata [n].attribution, false) >= 0) {
						if (mResource.Game.me.score.mdata [n].attribution != mParams.Attribution.Perf && mResource.Game.state >= Setting.GameCommon.PlaySpeedMaxDisplayState) {
							controller.footer.unsetCharge (mResource.Game.me.score.mdata [n].attribution);
							yield return null;
						}
						yield return null;
						controller.footer.startOnOff (mResource.Game.me.score.mdata [n].attribution);
						// charge skill
						yield return null;
						mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.setSkillStanby;
						
						yield return	-1;
						yield break;
					}
				}
			}
			// wait
			double time = mResource.Time.time + Setting.Game.Footer.Charge.AnimationWait;
			// Otherwise wait Footer.Charge.AnimationWait on mResource.Time.time; this wait also
			// runs when nothing charged.
			while (time >= mResource.Time.time) {
				yield return null;
			}
			if (mResource.Game.me.score.mdata [n].attribution != mParams.Attribution.Perf && mResource.Game.state >= Setting.GameCommon.PlaySpeedMaxDisplayState) {
				controller.footer.unsetCharge (mResource.Game.me.score.mdata [n].attribution);
			}
			
			// Below the threshold state, the status-effect handler is not queued.
			if(mResource.Game.state < Setting.GameCommon.PlaySpeedMaxDisplayState){
				yield break;
			}
			yield return null;
			
			mResource.Thread.gameTask = mResource.Game.me.score.mdata [n].func.me.statusEffect;
		} else if (me == mParams.Target.Me) {
			// Player team member: animate the shared player HP gauge from gageSize to me.life,
			// then wait for it to finish.
			controller.effect.MyHPGage.OnPlayPause ();
			yield return null;
			// HP animation play
			controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, (long)Setting.Game.MyGUI.HP.AnimationTime, controller.effect.MyHPGage.clone.set (controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize (), mResource.Game.me.getLifeBar (), mTransform.EASETYPE.NONE), EffectController.TimeResource.Time);
			// value update
			controller.myGUI.gageSize = mResource.Game.me.life;
			while (controller.effect.MyHPGage.chk()) {
				controller.effect.MyHPGage.c ();
				yield return null;
			}
			controller.myGUI.changeColor ();
			yield return null;
			// Team fever uses the main player's isMax, but the member's own fever list, timer and
			// seal. A sealed note goes to the member's startSeal.
			if (mResource.Game.isUseSkill && mResource.Game.me.isMax () && mResource.Game.mes [k].feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.mes [k].feverSkillTimer) {
				mResource.Game.mes [k].resetFever ();
				mResource.Game.mes [k].score.mdata [n].data.me.feverSkill = true;
				if (mResource.Game.mes [k].score.mdata [n].data.me.seal) {
					controller.myTeam [k].startSeal (n, k, true);
				} else {
					mResource.Thread.gameTask = mResource.Game.mes [k].score.mdata [n].func.me.feverSkill;
				}
				yield return null;
			}
			// Waits ChargeAnimation.AnimationTime ticks past now, leaving early if stop clears
			// Started.
			long tick = mResource.Time.tick + Setting.Game.ScoreEffect.ChargeAnimation.AnimationTime;
			// wait
			while (tick >= mResource.Time.tick) {
				yield return null;
				if (!Started) {
					yield break;
				}
			}
			// The member's standby check runs before ScoreEnd closes the note.
			mResource.Game.mes [k].chkStanbySkill (mResource.Game.mes [k].score.mdata [n].attribution);
			controller.score.ScoreEnd (n, k, mParams.Target.Me, true);
		} else {
			//--------------------
			// enemy
			controller.effect.EnemyHPGage.OnPlayPause ();
			yield return null;
			// HP animation play
			controller.effect.EnemyHPGage.Play (controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, (long)Setting.Game.EnemyGUI.HP.AnimationTime, controller.effect.EnemyHPGage.clone.set (controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize (), mResource.Game.enemy.getLifeBar (), mTransform.EASETYPE.NONE), EffectController.TimeResource.Time);
			// value update
			controller.enemyGUI.gageSize = mResource.Game.enemy.life;
			while (controller.effect.EnemyHPGage.chk()) {
				controller.effect.EnemyHPGage.c ();
				yield return null;
			}
			// Enemy HP gauge is animated and recoloured the same way as the player's, from
			// gageSize to enemy.life.
			controller.enemyGUI.changeColor ();
			yield return null;
			// k < 0 is the main enemy: fever check, tick wait, chkStanbySkill, then statusEffect.
			// A team enemy uses the main enemy's isMax with its own fever data, and ends with
			// ScoreEnd before chkStanbySkill.
			if (k < 0) {
				if (mResource.Game.isUseSkill && mResource.Game.enemy.isMax () && mResource.Game.enemy.feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.enemy.feverSkillTimer) {
					mResource.Game.enemy.resetFever ();
					mResource.Game.enemy.score.mdata [n].data.enemy.feverSkill = true;
					if (mResource.Game.enemy.score.mdata [n].data.enemy.seal) {
						controller.enemyImage.startSeal (n, 0, true);
					} else {
						mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.feverSkill;
					}
					yield return null;
				}
				long tick = mResource.Time.tick + Setting.Game.ScoreEffect.ChargeAnimation.AnimationTime;
				// wait
				while (tick >= mResource.Time.tick) {
					yield return null;
					if (!Started) {
						yield break;
					}
				}
				mResource.Game.enemy.chkStanbySkill (mResource.Game.enemy.score.mdata [n].attribution);
				mResource.Thread.gameTask = mResource.Game.enemy.score.mdata [n].func.enemy.statusEffect;
			} else {
				if (mResource.Game.isUseSkill && mResource.Game.enemy.isMax () && mResource.Game.enemies [k].feverSkill.Count > 0 && mResource.Time.tick > mResource.Game.enemies [k].feverSkillTimer) {
					mResource.Game.enemies [k].resetFever ();
					mResource.Game.enemies [k].score.mdata [n].data.enemy.feverSkill = true;
					if (mResource.Game.enemies [k].score.mdata [n].data.enemy.seal) {
						controller.enemyTeam [k].startSeal (n, k, true);
					} else {
						mResource.Thread.gameTask = mResource.Game.enemies [k].score.mdata [n].func.enemy.feverSkill;
					}
					yield return null;
				}
				long tick = mResource.Time.tick + Setting.Game.ScoreEffect.ChargeAnimation.AnimationTime;
				// wait
				while (tick >= mResource.Time.tick) {
					yield return null;
					if (!Started) {
						yield break;
					}
				}
				controller.score.ScoreEnd (n, k, mParams.Target.Enemy, true);
				mResource.Game.enemies [k].chkStanbySkill (mResource.Game.enemies [k].score.mdata [n].attribution);
			}
		}
		yield return -1;
	}

	/// <summary>
	/// Passes k = -1, which selects the main player or main enemy.
	/// </summary>
	public IEnumerator gage(int n, mParams.Target target) { return gage(n, -1, target); }
	/// <summary>
	/// Plays both HP gauges together over CureAnimationTime, each scaling from Vector3.one to
	/// skillEffect.bigScale. It then puts rootPanel back at the origin and recolours both gauges; k
	/// does not change anything here.
	/// </summary>
	public IEnumerator gage (int n, int k, mParams.Target me)
	{
		yield return null;
		if (controller.retiredStop) {
			yield break;
		}
		if (mResource.Instance.WaitFrameRate > mUtil.getFPS ()) {
			yield return null;
		}
		int atr = 0;

		yield return null;
		yield return null;

		controller.effect.MyHPGage.Play (controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.MyHPGage.clone.set (controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize (), mResource.Game.me.getLifeBar (), Vector3.one, controller.skillEffect.bigScale, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time);
		controller.effect.EnemyHPGage.Play (controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform, (long)Setting.Game.SkillEffect.DamageAnimation.CureAnimationTime, controller.effect.EnemyHPGage.clone.set (controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize (), mResource.Game.enemy.getLifeBar (), Vector3.one, controller.skillEffect.bigScale, mTransform.EASETYPE.NONE), EffectController.TimeResource.Time);
		// Both cached gauge sizes are updated after Play starts, so the next animation begins from
		// the new life values.
		controller.enemyGUI.gageSize = mResource.Game.enemy.life;
		controller.myGUI.gageSize = mResource.Game.me.life;
		// Test skips the wait, so the reset and recolour run while both gauges may still be
		// animating.
		if (me != mParams.Target.Test) {
			while (controller.effect.MyHPGage.chk() || controller.effect.EnemyHPGage.chk()) {
				controller.effect.EnemyHPGage.c ();
				controller.effect.MyHPGage.c ();
				yield return null;
			}
		}
		mResource.Instance.rootPanel.cachedTransform.localPosition = Vector3.zero;
		controller.myGUI.changeColor ();
		controller.enemyGUI.changeColor ();
		yield return -1;
	}

	/// <summary>
	/// Clearing Started makes normal's charge loops and tick waits exit at their next check. hit
	/// and gage do not read it, and setFrame sets it again.
	/// </summary>
	public void stop ()
	{
		Started = false;
	}

	//--------------------
	// Animation Coroutine
	public IEnumerator hidden ()
	{
		// Ends at once, yielding nothing.
		yield break;
	}

	/// <summary>
	/// Exercises the display: it lights label and labelSub with both titles hidden, counts 0 to 9
	/// one frame each, shows each judgement sprite in row 0 for three frames, then resets the count
	/// to 0 and hides all four labels.
	/// </summary>
	public IEnumerator TextTest ()
	{
		mUtil.enableLight (comboAnimation.label);
		mUtil.disableLight (comboAnimation.title);
		mUtil.enableLight (comboAnimation.labelSub);
		mUtil.disableLight (comboAnimation.titleSub);

		for (int i = 0; i <= 9; i++) {
			comboAnimation.label.text = string.Empty + i;
			yield return null;
		}

		for (int i = 0; i < Setting.Game.ScoreEffect.MissAnimation.Count; i++) {
			mUtil.enableLight (missAnimation [0] [i].subject);
			yield return null;
			yield return null;
			yield return null;
			mUtil.disableLight (missAnimation [0] [i].subject);
		}
		comboAnimation.label.text = string.Empty + 0;
		mUtil.disableLight (comboAnimation.title);
		mUtil.disableLight (comboAnimation.label);
		mUtil.disableLight (comboAnimation.titleSub);
		mUtil.disableLight (comboAnimation.labelSub);
	}

    private void OnDestroy()
    {
		// Releases the hold particle entries using the same Path + Name and Name + i keys that
		// setFrame registered, for attribute 0 only.
		for(int atr = 0;atr <= 0;atr ++){
			for(int i = 0;i < Setting.Game.ScoreEffect.HoldAnimation.Count;i ++){
				mResource.Component.clearParticle (new mDefine ("Particle", Setting.Game.ScoreEffect.HoldAnimation.Path + Setting.Game.ScoreEffect.HoldAnimation.Name, Setting.Game.ScoreEffect.HoldAnimation.Name + i));
			}
		}
    }

    /// <summary>
    /// Empty method.
    /// </summary>
    public void hide ()
	{}

}
