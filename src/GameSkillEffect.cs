/*
 * Builds the on-screen battle effects and keeps them in fields. Initialize creates a new
 * GameObject, adds this component, stores the controller and parent transform, and then calls
 * setFrame. setFrame does the heavy work. It loads click particles, damage and cure number labels,
 * critical-hit popups and status-effect text labels, and stores each group in a jagged array slot.
 * It then fills the localized status-text table and the skill position tables for the current
 * screen orientation. setMessage later creates per-condition text labels on demand, adding them to
 * dictionaries that the caller owns and passes in.
 */
using UnityEngine;
using System.Collections.Generic;

///<summary>
/// ゲーム内演出制御関連
/// </summary>
public partial class GameSkillEffect : mObject
{
	public GameController controller;
	public UIPanel panel;
	public Transform parent;
	public int[] clickAnimationSeq;
	/// <summary>
	/// Outer index is a slot (only slot 0 is built in setFrame). The inner array holds
	/// Setting.Game.SkillEffect.ClickAnimation.Count prepared instances.
	/// </summary>
	public ClickAnimation[][] clickAnimation;
	public Color[] clickAnimationColor;
	/// <summary>
	/// After setFrame this field refers to the same array as clickAnimationColor, because both are
	/// assigned from one call, so writing an element through either field changes both.
	/// </summary>
	public Color[] clickAnimationColorMini;
	public int[] damageAnimationSeq;
	public SkillDamageAnimation[][] damageAnimation;
	public Color[] damageAnimationColor;
	/// <summary>
	/// Maps each status effect to its localized display string. Rebuilt from scratch inside
	/// setFrame, so calling setFrame again drops any earlier entries.
	/// </summary>
	public Dictionary<mParams.StatusEffect,string> textAnimationData;
	public SkillTextAnimation[] textAnimation;
	public SkillTextAnimation[] textAnimationEnemy;
	public Dictionary<string,ParticleAnimation> skillAnimation;
	public Dictionary<string,ParticleAnimation> skillAnimationEnemy;
	/// <summary>
	/// Skill effect anchor positions for the player side, keyed by animation position. setFrame
	/// copies them from the portrait or landscape settings and subtracts the iOS7 adjustment vector
	/// when mUtil.iOS7Check() is true.
	/// </summary>
	public Dictionary<FixedSetting.Skill.AnimationPosition,Vector3> PotisionMe;
	public Dictionary<FixedSetting.Skill.AnimationPosition,Vector3> PotisionEnemy;
	public Vector3[] MovePositionMe;
	public Vector3[] MovePositionEnemy;
	public int[] criticalAnimationSeq;
	public CriticalAnimation[][] criticalAnimation;
	/// <summary>
	/// Vector3.one in Practice, PracticeTutorial and Adjust modes, otherwise
	/// Setting.GameCommon.BigScale.
	/// </summary>
	public Vector3 bigScale;
	/// <summary>
	/// Overwritten for every click particle built, so after setFrame it holds the start size taken
	/// from the last one.
	/// </summary>
	public float clickAnimationSize;
	
	///<summary>
	/// コントローラー初期化
	/// </summary>
	public static GameSkillEffect Initialize(Transform transform,GameController controller)
	{
		// controller and parent are set before setFrame runs because setFrame reads both: parent
		// for the panel and controller.transform as the click particles' parent.
		GameObject obj = new GameObject();
		GameSkillEffect instance = obj.AddComponent<GameSkillEffect>();
		instance.controller = controller;
		instance.parent = transform;
		instance.setFrame();
		return instance;
	}

	///<summary>
	/// 描画フレームの初期化
	/// </summary>
	public virtual void setFrame()
	{
		panel = mLayout.setPanel(gameObject,Setting.Game.SkillEffect.Design.clone.set(parent));
		// Every per-slot array is sized 7, but the loop below only runs for index 0. Slots 1 to 6
		// of the jagged arrays and text arrays stay null, and each sequence counter starts at 0.
		clickAnimationSeq = new int[7];
		damageAnimationSeq = new int[7];
		criticalAnimationSeq = new int[7];
		clickAnimation = new ClickAnimation[7][];
		damageAnimation = new SkillDamageAnimation[7][];
		criticalAnimation = new CriticalAnimation[7][];
		textAnimation = new SkillTextAnimation[7];
		textAnimationEnemy = new SkillTextAnimation[7];
		// Attribution colors are derived from the alpha of the configured design colors. The
		// boolean differs between the click and damage sets.
		clickAnimationColor = clickAnimationColorMini = mUtil.setAttributionColor(Setting.Game.SkillEffect.ClickAnimation.Anime.color.a,false);
		damageAnimationColor = mUtil.setAttributionColor(Setting.Game.SkillEffect.DamageAnimation.Anime.color.a,true);
		for(int i = 0;i <= 0;i ++)
		{
			clickAnimationSeq[i] = 0;
			clickAnimation[i] = new ClickAnimation[Setting.Game.SkillEffect.ClickAnimation.Count];
			for(int j = 0;j < Setting.Game.SkillEffect.ClickAnimation.Count;j ++)
			{
				GameObject obj = null;
				// The particle is loaded under the key Name + j and then fetched by that same key.
				// In landscape it is fetched with Setting.GameCommon.ParticleLandscapeScale. The
				// instance is parented to controller.transform rather than this object.
				mResource.Component.loadParticle(new mDefine("Particle",Setting.Game.SkillEffect.ClickAnimation.Path + Setting.Game.SkillEffect.ClickAnimation.Name,Setting.Game.SkillEffect.ClickAnimation.Name + j));
				if(!mResource.Instance.scene.isLandscape)
				{
					obj = mLayout.setObject(mResource.Component.getParticle(Setting.Game.SkillEffect.ClickAnimation.Name + j),Setting.Game.SkillEffect.ClickAnimation.Anime.clone.set(controller.transform));
				}
				else
				{
					obj = mLayout.setObject(mResource.Component.getParticle(Setting.Game.SkillEffect.ClickAnimation.Name + j,Setting.GameCommon.ParticleLandscapeScale),Setting.Game.SkillEffect.ClickAnimation.Anime.clone.set(controller.transform));
				}
				// Starts from the root ParticleSystem and walks all systems in the hierarchy,
				// switching to any whose name differs from the one currently held. With a root A
				// and children B and C, this ends on C. If every system shares the root's name,
				// the root stays selected.
				ParticleSystem tmp = obj.GetComponent<ParticleSystem>();
				foreach(ParticleSystem particle in obj.GetComponentsInChildren<ParticleSystem>())
				{
					if(particle.name != tmp.name)
					{
						tmp = particle;
					}
				}
				clickAnimationSize = tmp.startSize;
				mUtil.disableLight(obj);
				// Each ClickAnimation keeps the instance, its root ParticleSystem and the system
				// chosen above.
				clickAnimation[i][j] = new ClickAnimation(obj,obj.GetComponent<ParticleSystem>(),tmp);
			}
			damageAnimationSeq[i] = 0;
			damageAnimation[i] = new SkillDamageAnimation[Setting.Game.SkillEffect.DamageAnimation.Count];
			for(int j = 0;j < Setting.Game.SkillEffect.DamageAnimation.Count;j ++)
			{
				// Damage labels are children of this component's transform in the 2D dimension.
				UILabel label = mLayout.setLabel(Setting.Game.SkillEffect.DamageAnimation.Anime.clone.set(transform).set(mDesign.Dimention.Two));
				// Two effect controllers are prewarmed on the same label under the same name. One
				// drives a jump-style damage move, the other a cure move, so a single label can
				// play either. Both use the Manual and NeverSleep options.
				EffectController<DamageAnimation> effect1 = EffectController<DamageAnimation>.Prewarm(label.gameObject,"SkillDamageAnimation_" + j,new DamageAnimation(label,Vector3.zero,Setting.Game.SkillEffect.DamageAnimation.JumpOffeset,Setting.Game.SkillEffect.DamageAnimation.JumpCount,mTransform.EASETYPE.QUINT_OUT,mTransform.EASETYPE.QUINT_IN),new EffectController.EffectOption[]{ EffectController.EffectOption.Manual,EffectController.EffectOption.NeverSleep});
				EffectController<CureAnimation> effect2 = EffectController<CureAnimation>.Prewarm(label.gameObject,"SkillDamageAnimation_" + j,new CureAnimation(label,Setting.Game.SkillEffect.DamageAnimation.AnimationMove,Setting.Game.SkillEffect.DamageAnimation.JumpOffeset,mTransform.EASETYPE.QUAD_OUT),new EffectController.EffectOption[]{ EffectController.EffectOption.Manual,EffectController.EffectOption.NeverSleep});
				// The label color comes from the attribution color at the slot index, here always
				// element 0.
				label.color = damageAnimationColor[i];
				mUtil.disableLight(label);
				damageAnimation[i][j] = new SkillDamageAnimation(label,effect1,effect2);
			}
			criticalAnimationSeq[i] = 0;
			criticalAnimation[i] = new CriticalAnimation[Setting.Game.SkillEffect.CriticalAnimation.Count];
			for(int j = 0;j < Setting.Game.SkillEffect.CriticalAnimation.Count;j ++)
			{
				// Each critical popup is a container object with three child labels: title, an "x"
				// mark and the value. Each label gets its own two-color gradient.
				GameObject top = mLayout.setObject(Setting.Game.SkillEffect.CriticalAnimation.Design.clone.set(transform).set(mDesign.Dimention.Two));
				UILabel base1 = mLayout.setLabel(Setting.Game.SkillEffect.CriticalAnimation.Title.clone.set(top.transform));
				UILabel base2 = mLayout.setLabel(Setting.Game.SkillEffect.CriticalAnimation.X.clone.set(top.transform).set("x"));
				UILabel base3 = mLayout.setLabel(Setting.Game.SkillEffect.CriticalAnimation.Label.clone.set(top.transform));
				mLayout.setLabelGradiate(Setting.ColorSet.Mono.f,Setting.ColorSet.Mono.e,base1);
				mLayout.setLabelGradiate(Setting.ColorSet.Mono.f,Setting.ColorSet.Red.g.Start,base2);
				mLayout.setLabelGradiate(Setting.ColorSet.Red.g.Start,Setting.ColorSet.Red.g.End,base3);
				EffectController<CriticalMove> effect = null;
				// Orientation picks which start, middle and end positions the CriticalMove uses.
				// The animation time is passed both as the in time and the out time, with the
				// configured wait in between.
				if(!mResource.Instance.scene.isLandscape)
				{
					effect = EffectController<CriticalMove>.Prewarm(top,"CriticalDamageAnimation_" + j,new CriticalMove(Setting.Game.SkillEffect.CriticalAnimation.PositionStart,Setting.Game.SkillEffect.CriticalAnimation.Position,Setting.Game.SkillEffect.CriticalAnimation.PositionEnd,Setting.Game.SkillEffect.CriticalAnimation.AnimationTime,Setting.Game.SkillEffect.CriticalAnimation.AnimationWait,Setting.Game.SkillEffect.CriticalAnimation.AnimationTime),new EffectController.EffectOption[]{ EffectController.EffectOption.NeverSleep});
				}
				else
				{
					effect = EffectController<CriticalMove>.Prewarm(top,"CriticalDamageAnimation_" + j,new CriticalMove(Setting.Game.SkillEffect.CriticalAnimation.PositionLandscapeStart,Setting.Game.SkillEffect.CriticalAnimation.PositionLandscape,Setting.Game.SkillEffect.CriticalAnimation.PositionLandscapeEnd,Setting.Game.SkillEffect.CriticalAnimation.AnimationTime,Setting.Game.SkillEffect.CriticalAnimation.AnimationWait,Setting.Game.SkillEffect.CriticalAnimation.AnimationTime),new EffectController.EffectOption[]{ EffectController.EffectOption.NeverSleep});
				}
				mUtil.disableLight(top);
				criticalAnimation[i][j] = new CriticalAnimation(top,base1,base2,base3,effect);
			}
			UILabel label1 = null;
			UILabel label2 = null;
			UILabel label3 = null;
			UILabel label4 = null;
			{
				// In landscape the player's status text reuses the enemy design, so both sides
				// share styling there. Only their positions differ.
				mDesign meDesign = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime;
				mDesign enemyDesign = Setting.Game.SkillEffect.TextAnimation.AnimeEnemy;
				// label1 is the gradient-colored copy. label2 is placed at the same position with
				// plain Mono.f color and no label effect, and it is the one the scale effect
				// animates.
				label1 = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f,Setting.ColorSet.Mono.e,mLayout.setLabelWidth(meDesign,mLayout.setLabel(meDesign.clone.set(transform).set(Localization.Get("Update_Condition")).set(false).set(meDesign.fontStyle).set(mDesign.Dimention.Two).set(!mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.Position : Setting.Game.SkillEffect.TextAnimation.PositionLandscape))));
				label2 = mLayout.setLabelWidth(meDesign,mLayout.setLabel(meDesign.clone.set(transform).set(Localization.Get("Update_Condition")).set(false).set(Setting.ColorSet.Mono.f).set(meDesign.fontStyle).set(mDesign.Dimention.Two).set(!mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.Position : Setting.Game.SkillEffect.TextAnimation.PositionLandscape)));
				label2.effectStyle= UILabel.Effect.None;
				// The enemy labels are forced to unit scale and pass an extra argument of 1 to
				// setLabelWidth. The player labels do not pass it.
				label3 = mLayout.setLabelGradiate(Setting.ColorSet.Mono.f,Setting.ColorSet.Mono.e,mLayout.setLabelWidth(enemyDesign,mLayout.setLabel(enemyDesign.clone.set(transform).set(Localization.Get("Update_Condition")).set(false).set(enemyDesign.fontStyle).set(mDesign.Dimention.Two).set(!mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.PositionEnemy : Setting.Game.SkillEffect.TextAnimation.PositionEnemyLandscape).set(new mScale(Vector3.one))),1));
				label4 = mLayout.setLabelWidth(enemyDesign,mLayout.setLabel(enemyDesign.clone.set(transform).set(Localization.Get("Update_Condition")).set(false).set(Setting.ColorSet.Mono.f).set(enemyDesign.fontStyle).set(mDesign.Dimention.Two).set(!mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.PositionEnemy : Setting.Game.SkillEffect.TextAnimation.PositionEnemyLandscape).set(new mScale(Vector3.one))),1);
				label4.effectStyle= UILabel.Effect.None;
			}
			// Both text scale effects are prewarmed on this component's own GameObject, with
			// distinct names for the player and enemy sides.
			EffectController<TextScaleWait> effect3 = EffectController<TextScaleWait>.Prewarm(this.gameObject,"SkillTextAnimation_Me",new TextScaleWait(label2,Setting.GameCommon.LightEffectSourceStart,Setting.GameCommon.LightEffectSourceEnd,Setting.Game.SkillEffect.TextAnimation.AnimationWait,mTransform.EASETYPE.BACK_OUT),new EffectController.EffectOption[]{ EffectController.EffectOption.Manual,EffectController.EffectOption.NeverSleep});
			textAnimation[i] = new SkillTextAnimation(label1,label2,effect3);
			EffectController<TextScaleWait> effect4 = EffectController<TextScaleWait>.Prewarm(this.gameObject,"SkillTextAnimation_Enemy",new TextScaleWait(label4,Setting.GameCommon.LightEffectSourceStart,Setting.GameCommon.LightEffectSourceEnd,Setting.Game.SkillEffect.TextAnimation.AnimationWait,mTransform.EASETYPE.BACK_OUT),new EffectController.EffectOption[]{ EffectController.EffectOption.Manual,EffectController.EffectOption.NeverSleep});
			textAnimationEnemy[i] = new SkillTextAnimation(label3,label4,effect4);
			textAnimationData = new Dictionary<mParams.StatusEffect,string>();
			// The three fixed entries are added first. The fill loop below skips them through
			// ContainsKey, so Add never hits an existing key.
			textAnimationData.Add(mParams.StatusEffect.NONE,Localization.Get("Update_Condition"));
			textAnimationData.Add(mParams.StatusEffect.Miss,Localization.Get("Miss_Condition"));
			textAnimationData.Add(mParams.StatusEffect.Reflect,Localization.Get("Ref_Condition"));
			// The inner loop does not read equip. It adds localized labels for status effects 0
			// through 64 from mParams.StatusEffectLabel on the first pass, and later passes find
			// every key present. With an empty equipment list, only the three fixed entries exist.
			foreach(EquipmentData equip in mResource.Game.me.equipment)
			{
				for(int j = 0;j <= 64;j ++)
				{
					if(textAnimationData.ContainsKey((mParams.StatusEffect)j))
					{
						continue;
					}
					textAnimationData.Add((mParams.StatusEffect)j,Localization.Get(mParams.StatusEffectLabel[j]));
				}
			}
		}
		if(mResource.Game.mode == GameData.GameMode.Practice || 
		   mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
		   mResource.Game.mode == GameData.GameMode.Adjust)
		{
			bigScale = Vector3.one;
		}
		else
		{
			bigScale = Setting.GameCommon.BigScale;
		}
		// Positions are copied rather than referenced, so the iOS7 adjustment is applied to these
		// copies and not to the settings dictionaries.
		if(!mResource.Instance.scene.isLandscape)
		{
			PotisionMe = new Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>();
			foreach(KeyValuePair<FixedSetting.Skill.AnimationPosition, Vector3> data in Setting.Game.SkillEffect.SkillAnimation.PositionMe)
			{
				PotisionMe.Add(data.Key,data.Value - (mUtil.iOS7Check() ? Setting.Main.AdjustiOS7Vector() : Vector3.zero));
			}
			PotisionEnemy = new Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>();
			foreach(KeyValuePair<FixedSetting.Skill.AnimationPosition, Vector3> data in Setting.Game.SkillEffect.SkillAnimation.PositionEnemy)
			{
				PotisionEnemy.Add(data.Key,data.Value - (mUtil.iOS7Check() ? Setting.Main.AdjustiOS7Vector() : Vector3.zero));
			}
		}
		else
		{
			PotisionMe = new Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>();
			foreach(KeyValuePair<FixedSetting.Skill.AnimationPosition, Vector3> data in Setting.Game.SkillEffect.SkillAnimation.PositionMeLandscape)
			{
				PotisionMe.Add(data.Key,data.Value - (mUtil.iOS7Check() ? Setting.Main.AdjustiOS7Vector() : Vector3.zero));
			}
			PotisionEnemy = new Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>();
			foreach(KeyValuePair<FixedSetting.Skill.AnimationPosition, Vector3> data in Setting.Game.SkillEffect.SkillAnimation.PositionEnemyLandscape)
			{
				PotisionEnemy.Add(data.Key,data.Value - (mUtil.iOS7Check() ? Setting.Main.AdjustiOS7Vector() : Vector3.zero));
			}
		}

		// The array length comes from the portrait setting in both orientations. In landscape,
		// MovePositionMeLandscape must therefore be at least as long, or indexing throws.
		MovePositionMe = new Vector3[Setting.Game.SkillEffect.SkillAnimation.MovePositionMe.Length];
		for(int i = 0;i < Setting.Game.SkillEffect.SkillAnimation.MovePositionMe.Length;i ++)
		{
			if(!mResource.Instance.scene.isLandscape)
			{
				MovePositionMe[i] = Setting.Game.SkillEffect.SkillAnimation.MovePositionMe[i] - (mUtil.iOS7Check() ? Setting.Main.AdjustiOS7Vector() : Vector3.zero);
			}
			else
			{
				MovePositionMe[i] = Setting.Game.SkillEffect.SkillAnimation.MovePositionMeLandscape[i] - (mUtil.iOS7Check() ? Setting.Main.AdjustiOS7Vector() : Vector3.zero);
			}
		}
		// The same length rule applies to the enemy side: MovePositionEnemyLandscape needs at
		// least MovePositionEnemy.Length entries.
		MovePositionEnemy = new Vector3[Setting.Game.SkillEffect.SkillAnimation.MovePositionEnemy.Length];
		for(int i = 0;i < Setting.Game.SkillEffect.SkillAnimation.MovePositionEnemy.Length;i ++)
		{
			if(!mResource.Instance.scene.isLandscape)
			{
				MovePositionEnemy[i] = Setting.Game.SkillEffect.SkillAnimation.MovePositionEnemy[i] - (mUtil.iOS7Check() ? Setting.Main.AdjustiOS7Vector() : Vector3.zero);
			}
			else
			{
				MovePositionEnemy[i] = Setting.Game.SkillEffect.SkillAnimation.MovePositionEnemyLandscape[i] - (mUtil.iOS7Check() ? Setting.Main.AdjustiOS7Vector() : Vector3.zero);
			}
		}
	}

	///<summary>
	/// スキルテキスト初期化
	/// </summary>
	public void setMessage(ref Dictionary<mParams.StatusEffect,UILabel> lme,ref Dictionary<mParams.StatusEffect,UILabel> lenemy,EquipmentData.SkillData data,mParams.Target target)
	{
		// Both branches add the skill's condition label to lme and to lenemy, each only when the
		// condition is not NONE and has no label yet. This keeps repeated calls from creating
		// duplicates. The label text comes from StatusEffectLabel, indexed by the condition's
		// integer value.
		if(target == mParams.Target.Me)
		{
			if(data.skill.skill.condition != mParams.StatusEffect.NONE && !lme.ContainsKey(data.skill.skill.condition)){
				mDesign meDesign = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime;
				lme.Add(data.skill.skill.condition,mLayout.setLabelWidth(meDesign,mLayout.setLabel(meDesign.clone.set(transform).set(Localization.Get(mParams.StatusEffectLabel[(int)data.skill.skill.condition])).set(meDesign.fontStyle).set(false).set(mDesign.Dimention.Two).set(!mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.Position : Setting.Game.SkillEffect.TextAnimation.PositionLandscape))));}
			if(data.skill.skill.condition != mParams.StatusEffect.NONE && !lenemy.ContainsKey(data.skill.skill.condition)){
				mDesign enemyDesign = Setting.Game.SkillEffect.TextAnimation.AnimeEnemy;
				lenemy.Add(data.skill.skill.condition,mLayout.setLabelWidth(enemyDesign,mLayout.setLabel(enemyDesign.clone.set(transform).set(Localization.Get(mParams.StatusEffectLabel[(int)data.skill.skill.condition])).set(enemyDesign.fontStyle).set(false).set(mDesign.Dimention.Two).set(!mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.PositionEnemy : Setting.Game.SkillEffect.TextAnimation.PositionEnemyLandscape))));}
			// Recurses into the chained additional skill while additionalSkill is non-empty, so a
			// skill that chains to two more gets labels for all three conditions. The recursion
			// ends only when some link in the chain has an empty additionalSkill.
			if(!string.IsNullOrEmpty(data.skill.skill.additionalSkill)){setMessage(ref lme,ref lenemy,data.additionalData,target);}
		}
		else
		{
			// Same steps as the Me branch, except that setLabelWidth receives an extra 1.0F
			// argument for both labels.
			if(data.skill.skill.condition != mParams.StatusEffect.NONE && !lme.ContainsKey(data.skill.skill.condition)){
				mDesign meDesign = mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.AnimeEnemy : Setting.Game.SkillEffect.TextAnimation.Anime;
				lme.Add(data.skill.skill.condition,mLayout.setLabelWidth(meDesign,mLayout.setLabel(meDesign.clone.set(transform).set(Localization.Get(mParams.StatusEffectLabel[(int)data.skill.skill.condition])).set(meDesign.fontStyle).set(false).set(mDesign.Dimention.Two).set(!mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.Position : Setting.Game.SkillEffect.TextAnimation.PositionLandscape)),1.0F));}
			if(data.skill.skill.condition != mParams.StatusEffect.NONE && !lenemy.ContainsKey(data.skill.skill.condition)){
				mDesign enemyDesign = Setting.Game.SkillEffect.TextAnimation.AnimeEnemy;
				lenemy.Add(data.skill.skill.condition,mLayout.setLabelWidth(enemyDesign,mLayout.setLabel(enemyDesign.clone.set(transform).set(Localization.Get(mParams.StatusEffectLabel[(int)data.skill.skill.condition])).set(enemyDesign.fontStyle).set(false).set(mDesign.Dimention.Two).set(!mResource.Instance.scene.isLandscape ? Setting.Game.SkillEffect.TextAnimation.PositionEnemy : Setting.Game.SkillEffect.TextAnimation.PositionEnemyLandscape)),1.0F));}
			// The recursion keeps the original target, so every chained skill is handled by this
			// same branch.
			if(!string.IsNullOrEmpty(data.skill.skill.additionalSkill)){setMessage(ref lme,ref lenemy,data.additionalData,target);}
		}
	}
}
