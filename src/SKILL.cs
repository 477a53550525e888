/*
 * Base type for skills: set and damage pass all their arguments unchanged to updateProcess and
 * damageProcess, which are empty here, so a subclass's overrides decide what a skill does.
 */
using UnityEngine;

public class SKILL {
	public GameController controller;
	public Transform parent;


	public SKILL(){
	}

	public virtual void set(EquipmentData.SkillData skill, int n, int k, mParams.Target me, bool isSpecial = false, int specialNum = -1){
		updateProcess(skill, n, k, me, isSpecial, specialNum);
	}

	public virtual void damage(EquipmentData.SkillData skill, int n, int k, mParams.Target me, bool isSpecial = false, int specialNum = -1){
		damageProcess(skill, n, k, me, isSpecial, specialNum);
	}

	public virtual void updateProcess(EquipmentData.SkillData skill, int n, int k, mParams.Target me, bool isSpecial = false, int specialNum = -1){
	}

	public virtual void damageProcess(EquipmentData.SkillData skill, int n, int k, mParams.Target me, bool isSpecial = false, int specialNum = -1){
	}

	/// <summary>
	/// Scales a value by the game-wide Setting.Game.SkillAdjust factor, for example 10 with a
	/// factor of 1.5 gives 15.
	/// </summary>
	public static float AdjustAttack(float f){
		return f * Setting.Game.SkillAdjust;
	}

}
