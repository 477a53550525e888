/*
 * Value types inside GameSkillEffect that bundle the objects each skill animation needs. Click
 * feedback comes either as particle systems or as a sprite with a SkillAnimationEffect controller.
 * Damage and cure effects sit on a label, and status texts are labels swapped with enableHeavy and
 * disableHeavy. Each constructor assigns every field, leaving the members of the other variant
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム上スキル用線関係
/// </summary>
public partial class GameSkillEffect : mObject {

    public struct ClickAnimation{
		public ParticleSystem main;
		public ParticleSystem sub;
		public GameObject obj;
        public EffectController<SkillAnimationEffect> noneffect;
        public SpriteRenderer sprite;
        public Transform transform;
        public Transform spriteTransform;
        /// <summary>
        /// Particle variant; obj must be non-null because its transform is cached here.
        /// </summary>
        public ClickAnimation(
            GameObject obj,
            ParticleSystem main,
            ParticleSystem sub
        ){
            this.obj = obj;
            this.main = main;
            this.sub = sub;
            this.noneffect = null;
            this.sprite=null;
            this.transform=obj.transform;
            this.spriteTransform=null;
        }
        /// <summary>
        /// Sprite variant; obj and sprite must both be non-null, and the particle fields stay null.
        /// </summary>
        public ClickAnimation(
            GameObject obj,
            SpriteRenderer sprite,
            EffectController<SkillAnimationEffect> main
        ){
            this.obj = obj;
            this.noneffect = main;
            this.sprite=sprite;
            this.main = null;
            this.sub = null;
            this.transform=obj.transform;
            this.spriteTransform=sprite.transform;
        }
	}
	
	public struct SkillDamageAnimation{
		public UILabel label;
		public EffectController<DamageAnimation> anime;
		public EffectController<CureAnimation> cure;
		public SkillDamageAnimation(
			UILabel label,
			EffectController<DamageAnimation> anime,
			EffectController<CureAnimation> cure
		){
			this.label = label;
			this.anime = anime;
			this.cure = cure;
		}
	}

    public struct SkillTextAnimation
    {
        public mParams.StatusEffect now;
        public Dictionary<mParams.StatusEffect, UILabel> label;
        public Dictionary<mParams.StatusEffect, UILabel> effect;
        public EffectController<TextScaleWait> anime;
        public UILabel sLabel;
        public UILabel eLabel;
        public float startTime;
        public float endTime;
        /// <summary>
        /// Dictionary variant used by changeText; now starts at NONE.
        /// </summary>
        public SkillTextAnimation(
            Dictionary<mParams.StatusEffect, UILabel> label,
            Dictionary<mParams.StatusEffect, UILabel> effect,
            EffectController<TextScaleWait> anime
        ){
            
			this.sLabel=null;
            this.startTime=0;
            this.endTime=0;
            this.eLabel=null;
            this.now=mParams.StatusEffect.NONE;
            this.label = label;
            this.effect = effect;
            this.anime = anime;
        }
        /// <summary>
        /// Single-label variant; the label dictionary is null, while changeText and disableText
        /// index it, so those methods need the other variant.
        /// </summary>
        public SkillTextAnimation(
			UILabel label,
			UILabel eLabel,
           
            EffectController<TextScaleWait> anime
        )
		{
            this.startTime=0;
            this.endTime=0;
            
			this.label=null;
			this.eLabel=eLabel;
			this.effect=null;
            this.now = mParams.StatusEffect.NONE;
			this.sLabel = label;
            this.anime = anime;
        }
        /// <summary>
        /// Hides the label for now if it is shown, then shows the label for id. id must be a key of
        /// the dictionary or the indexer throws KeyNotFoundException. Because this is a struct, the
        /// new now is kept only on the instance called, not on copies.
        /// </summary>
        public void changeText(mParams.StatusEffect id)
        {
            if ( this.label!=null && this.label.ContainsKey(now) && mUtil.checkHeavy(this.label[now]) ){
                mUtil.disableHeavy(this.label[now]);
            }
            mUtil.enableHeavy(this.label[id]);
            now = id;
        }
        public void disableText()
        {
            // Needs a label for now; right after construction that is the NONE key.
            mUtil.disableHeavy(this.label[now]);
        }
    }
}
