/*
 * Builds and holds the UI for a special-skill display in the game scene. Initialize creates a new
 * GameObject with this component, stores the controller and parent, then calls setFrame, which
 * lays the panel out under that parent. setFrame picks landscape or portrait layouts, creates the
 * enemy object and its label only outside Practice, PracticeTutorial and Adjust modes, hides the
 * created elements through mUtil.disableHeavy, and prewarms the effect controller. initProcess
 * marks the module started one frame later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public partial class SpecialSkillModule : mObject
{
	public GameController controller;
	public Transform parent;

	public UIPanel panel;

	public Dictionary<string, UILabel> meLabel;
	public UILabel meLabelSingle;
	public GameObject enemy;
	public Dictionary<string, UILabel> enemyLabel;
	public UILabel enemyLabelSingle;
	public string enemyNow;

	public UILabel harmonyLabel;


	public Vector3 bigScale;

	public EffectController<SpecialEffect> effect,effectEnemy;

	public bool isCombo,isFever,isHarmony;


	public string ModuleName = "SpecialSkillModule";
	
	public static SpecialSkillModule Initialize(Transform transform,GameController controller)
	{
		GameObject gameObject = new GameObject ();
		SpecialSkillModule module = gameObject.AddComponent<SpecialSkillModule> ();
		module.controller = controller;
		// setFrame reads parent, so it must be assigned before the call below.
		module.parent = transform;
		module.setFrame ();
		return module;
	}


	public virtual void setFrame (){
		panel = mLayout.setPanel (this.gameObject,Setting.Game.Skill.Design.clone.set(ModuleName).set(parent));
		panel.depth = 30;	

		if (mResource.Instance.scene.isLandscape) {
			meLabelSingle = mLayout.setLabel (Setting.Game.SkillEffect.SpecialSkill.AnimeLandscape.clone.set (transform));
		} else {
			meLabelSingle = mLayout.setLabel (Setting.Game.SkillEffect.SpecialSkill.Anime.clone.set (transform));
		}

		// In Practice, PracticeTutorial and Adjust modes this block is skipped, so enemy and
		// enemyLabelSingle stay null and any code using them must allow for that.
		if(mResource.Game.mode!=GameData.GameMode.Practice && 
			mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
			mResource.Game.mode != GameData.GameMode.Adjust
		){
			if(!mResource.Instance.scene.isLandscape){
				enemy = mLayout.setObject(Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Design.clone.set(transform));
			}else{
				enemy = mLayout.setPanel(Setting.Game.SkillEffect.SpecialSkill.Fukidashi.DesignLandscape.clone.set(transform)).gameObject;
			}
			mLayout.setSprite(Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Background.clone.set(enemy.transform));
			enemyLabelSingle = mLayout.setLabel(Setting.Game.SkillEffect.SpecialSkill.Fukidashi.Text.clone.set(enemy.transform));
			mUtil.disableHeavy(enemy);
		}

		mUtil.disableHeavy (meLabelSingle);

		// These three modes keep bigScale at Vector3.one, so scaling by it leaves sizes unchanged;
		// every other mode takes Setting.GameCommon.BigScale.
		if(mResource.Game.mode == GameData.GameMode.Practice || 
			mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
			mResource.Game.mode == GameData.GameMode.Adjust
		){
			bigScale = Vector3.one;
		}else{
			bigScale = Setting.GameCommon.BigScale;
		}

		// The effect is prewarmed under the name TextSpace from a template SpecialEffect whose
		// first argument is null, with the Manual and NeverSleep options.
		effect = EffectController<SpecialEffect>.Prewarm(this.gameObject,"TextSpace",new SpecialEffect(null,0,Setting.Game.SkillEffect.SpecialSkill.AnimationMove,0,255,500,1000,500,mTransform.EASETYPE.QUART_IN),new EffectController.EffectOption[]{EffectController.EffectOption.Manual,EffectController.EffectOption.NeverSleep});


		if (mResource.Instance.scene.isLandscape) {
			harmonyLabel = mLayout.setLabelWidth (1f, Setting.Game.SkillEffect.SpecialSkill.HarmonyLandscape, 
			mLayout.setLabel (Setting.Game.SkillEffect.SpecialSkill.HarmonyLandscape.clone.set (transform)));
		} else {
			harmonyLabel = mLayout.setLabelWidth (1f, Setting.Game.SkillEffect.SpecialSkill.Harmony, mLayout.setLabel (Setting.Game.SkillEffect.SpecialSkill.Harmony.clone.set (transform)));
		}

		mUtil.disableHeavy(harmonyLabel);
	}


	
	
	public virtual IEnumerator initProcess(){


		// Yielding once delays setting Started until the frame after the coroutine begins.
		yield return null;
		this.Started = true;
	}
	
	
	
	
}
