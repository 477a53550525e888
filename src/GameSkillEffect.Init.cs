/*
 * Prepares and controls the skill effects for a match. initProcess builds two dictionaries keyed
 * by skill ID. One is for the player side (me plus mes) and one is for the opponent side (enemy
 * plus enemies). Each entry is a ParticleAnimation built from a sound and, when animation is
 * enabled, a particle, both loaded under keys derived from the ID. The other methods walk these
 * dictionaries to hide particles, apply the SE volume, or play every sound silently for a timed
 * test, so they rely on initProcess having created the dictionaries first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GameSkillEffect : mObject
{
	public IEnumerator initProcess ()
	{
		// Both dictionaries are created before the mode check, so practice, tutorial and adjust
		// modes leave them empty rather than null.
		skillAnimation = new Dictionary<string, ParticleAnimation>(16);
		skillAnimationEnemy = new Dictionary<string, ParticleAnimation>(16);
		
		if ( mResource.Game.mode == GameData.GameMode.Practice ||
			 mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
			 mResource.Game.mode == GameData.GameMode.Adjust ){
			// In these modes no skill assets are loaded and Started is not set here.
			yield break;
		}
		
		if ( mResource.Game.me.skill.Count > 0 ){
			foreach (EquipmentData.SkillData _skill in mResource.Game.me.skill){
			
				// A skill ID already in the dictionary is skipped, so a skill equipped by several
				// player-side characters is loaded and registered once; without this check Add
				// would throw on the duplicate key.
				if ( skillAnimation.ContainsKey( _skill.SID ) ){
					continue;
				}
				
				// The sound is registered under "Sound_"+SID and the particle under "Effect_"+SID,
				// and the same keys are used below to look them up, so the two must stay in step.
				mResource.Asset.loadSound(
					new mDefine("AudioClip", Setting.Game.Skill.Sound + "/" + _skill.skill.sound.data, "Sound_" + _skill.SID )
				);
				
				if ( mResource.Mode.setting.Animation )
				{
					mResource.Component.loadParticle(
						new mDefine( "Particle", Setting.Game.Skill.Path + "/" + _skill.skill.effect.data, "Effect_" + _skill.SID )
					);
				}
				
				GameController.AudioStruct audio = null;
				// The sound is checked by key after loading; if it is not present the entry keeps
				// a null audio, which the volume, stop and test methods skip.
				if (mResource.Asset.hasSound("Sound_" + _skill.SID) )
				{
					audio = new GameController.AudioStruct("Sound_" + _skill.SID, controller.gameObject);
				}
				// With animation disabled no particle is loaded and null is passed, so the entry
				// carries only the sound. Player-side effects use scale 1.
				if ( mResource.Mode.setting.Animation ){
					skillAnimation.Add(
						_skill.SID,
						ParticleAnimation.Initialize( mResource.Component.getParticle("Effect_" + _skill.SID),audio, _skill, 1F, controller.threeD.transform, controller)
					);
				}else{
					skillAnimation.Add(
						_skill.SID,
						ParticleAnimation.Initialize( null,audio, _skill, 1F, controller.threeD.transform, controller)
					);
				}
			}
		}

		if ( mResource.Game.enemy.skill.Count > 0 ){
			foreach (EquipmentData.SkillData _skill in mResource.Game.enemy.skill){
			
				// The opponent side has its own dictionary, so an ID present on both sides is
				// loaded for each side and registered in both.
				if ( skillAnimationEnemy.ContainsKey( _skill.SID ) ){
					continue;
				}
				
				mResource.Asset.loadSound(
					new mDefine("AudioClip", Setting.Game.Skill.Sound + "/" + _skill.skill.sound.data, "Sound_" + _skill.SID )
				);
				
				if ( mResource.Mode.setting.Animation )
				{
					mResource.Component.loadParticle(
						new mDefine( "Particle", Setting.Game.Skill.Path + "/" + _skill.skill.effect.data, "Effect_" + _skill.SID )
					);
				}
				
				GameController.AudioStruct audio = null;
				if (mResource.Asset.hasSound("Sound_" + _skill.SID) )
				{
					audio = new GameController.AudioStruct("Sound_" + _skill.SID, controller.gameObject);
				}
				if ( mResource.Mode.setting.Animation ){
					// Opponent effects pass the configured SkillAnimation scale both to
					// getParticle and to Initialize, unlike the player side's fixed 1.
					skillAnimationEnemy.Add(
						_skill.SID,
						ParticleAnimation.Initialize( mResource.Component.getParticle("Effect_" + _skill.SID,Setting.Game.SkillEffect.SkillAnimation.Scale), audio, _skill, Setting.Game.SkillEffect.SkillAnimation.Scale, controller.threeD.transform, controller)
					);
				}else{
					skillAnimationEnemy.Add(
						_skill.SID,
						ParticleAnimation.Initialize( null, audio, _skill, Setting.Game.SkillEffect.SkillAnimation.Scale, controller.threeD.transform, controller)
					);
				}
			}
		}

		// Additional player-side characters feed the same skillAnimation dictionary as me, so IDs
		// already added from me are skipped here.
		if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0){
			for (int i=0; i<mResource.Game.mes.Length; i++){
				if ( mResource.Game.mes[i].skill.Count > 0 ){
					foreach (EquipmentData.SkillData _skill in mResource.Game.mes[i].skill){

						if ( skillAnimation.ContainsKey( _skill.SID ) ){
							continue;
						}

						mResource.Asset.loadSound(
							new mDefine("AudioClip", Setting.Game.Skill.Sound + "/" + _skill.skill.sound.data, "Sound_" + _skill.SID )
						);
						
						if ( mResource.Mode.setting.Animation )
						{
							mResource.Component.loadParticle(
								new mDefine( "Particle", Setting.Game.Skill.Path + "/" + _skill.skill.effect.data, "Effect_" + _skill.SID )
							);
						}
						
						GameController.AudioStruct audio = null;
						if (mResource.Asset.hasSound("Sound_" + _skill.SID) )
						{
							audio = new GameController.AudioStruct("Sound_" + _skill.SID, controller.gameObject);
						}
						if ( mResource.Mode.setting.Animation ){
							skillAnimation.Add(
								_skill.SID,
								ParticleAnimation.Initialize( mResource.Component.getParticle("Effect_" + _skill.SID), audio, _skill, 1F, controller.threeD.transform, controller)
							);
						}else{
							skillAnimation.Add(
								_skill.SID,
								ParticleAnimation.Initialize( null,audio, _skill, 1F, controller.threeD.transform, controller)
							);
						}
					}
				}
			}
		}
		
		// Additional opponents feed skillAnimationEnemy and follow the same skip rule and scale as
		// enemy.
		if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0){
			for (int i=0; i<mResource.Game.enemies.Length; i++){
				if ( mResource.Game.enemies[i].skill.Count > 0 ){
					foreach (EquipmentData.SkillData _skill in mResource.Game.enemies[i].skill){

						if ( skillAnimationEnemy.ContainsKey( _skill.SID ) ){
							continue;
						}
						
						mResource.Asset.loadSound(
							new mDefine("AudioClip", Setting.Game.Skill.Sound + "/" + _skill.skill.sound.data, "Sound_" + _skill.SID )
						);
						
						if ( mResource.Mode.setting.Animation )
						{
							mResource.Component.loadParticle(
								new mDefine( "Particle", Setting.Game.Skill.Path + "/" + _skill.skill.effect.data, "Effect_" + _skill.SID )
							);
						}
						
						GameController.AudioStruct audio = null;
						if (mResource.Asset.hasSound("Sound_" + _skill.SID) )
						{
							audio = new GameController.AudioStruct("Sound_" + _skill.SID, controller.gameObject);
						}

						if ( mResource.Mode.setting.Animation ){
							skillAnimationEnemy.Add(
								_skill.SID,
								ParticleAnimation.Initialize( mResource.Component.getParticle("Effect_" + _skill.SID,Setting.Game.SkillEffect.SkillAnimation.Scale),audio, _skill, Setting.Game.SkillEffect.SkillAnimation.Scale, controller.threeD.transform, controller)
							);
						}else{
							skillAnimationEnemy.Add(
								_skill.SID,
								ParticleAnimation.Initialize( null,audio, _skill, Setting.Game.SkillEffect.SkillAnimation.Scale, controller.threeD.transform, controller)
							);
						}
					}
				}
			}
		}
		
		// Started is set only after both sides have been registered.
		Started = true;

		yield break;
	}
	
	public IEnumerator TextTest ()
	{
		yield return null;
	}

	public void stop(){
		foreach (KeyValuePair<string,ParticleAnimation> p in skillAnimation){
			if ( p.Value.audio == null )
				continue;
			if ( p.Value.particle != null ){
				p.Value.particle.SetActive(false);
			}
		}
		// The opponent pass is skipped when its dictionary is null or empty.
		if ( skillAnimationEnemy == null || skillAnimationEnemy.Count <= 0 ){
			return;
		}
		foreach (KeyValuePair<string,ParticleAnimation> p in skillAnimationEnemy){
			if ( p.Value.audio == null )
				continue;
			if ( p.Value.particle != null ){
				p.Value.particle.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Applies the current SE volume and mute setting to every skill sound. When the player
	/// dictionary is null the opponent side is not updated either.
	/// </summary>
	public void setAudioVolume(){
		
		if ( skillAnimation == null ){
			return;
		}
			
		foreach (KeyValuePair<string,ParticleAnimation> p in skillAnimation)
		{
			if ( p.Value.audio == null )
				continue;
			// The volume is derived from the SE volume and mute settings through
			// mUtil.TransVolumeFloat, and the same calculation is applied to each opponent sound
			// below.
			p.Value.audio.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.SEVolume, mResource.Mode.setting.SoundMute);
		}
		
		if ( skillAnimationEnemy == null || skillAnimationEnemy.Count <= 0 ){
			return;
		}
		foreach (KeyValuePair<string,ParticleAnimation> p in skillAnimationEnemy)
		{
			if ( p.Value.audio == null )
				continue;
			p.Value.audio.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.SEVolume, mResource.Mode.setting.SoundMute);
		}
	}
	
	public IEnumerator AudioTest ()
	{
		foreach (KeyValuePair<string,ParticleAnimation> tmp in skillAnimation)
		{
			if ( tmp.Value.audio == null )
				continue;
			// Each sound is muted and then played on the next frame, so every registered sound
			// starts without being heard, one sound per frame.
			tmp.Value.audio.volume = 0F;
			yield return null;
			tmp.Value.audio.Play();
		}

		foreach (KeyValuePair<string,ParticleAnimation> tmp in skillAnimationEnemy)
		{
			if ( tmp.Value.audio == null )
				continue;
			tmp.Value.audio.volume = 0F;
			yield return null;
			tmp.Value.audio.Play();
		}

		float startTime = mResource.Time.time;
		// TestTime goes through mUtil.ms2s before being added to startTime. The loop then yields
		// once per frame until mResource.Time.time reaches endTime.
		float endTime = startTime + mUtil.ms2s( (float)Setting.Game.SkillEffect.SkillAnimation.TestTime );
		while ( mResource.Time.time < endTime ){
			yield return null;
		}
		
		foreach (KeyValuePair<string,ParticleAnimation> tmp in skillAnimation)
		{
			if ( tmp.Value.audio == null )
				continue;
			// After the wait each sound is stopped, and a frame later its volume is restored from
			// the current SE settings, because the play pass left it at zero.
			tmp.Value.audio.Stop();
			yield return null;
			tmp.Value.audio.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.SEVolume, mResource.Mode.setting.SoundMute);	
		}
		foreach (KeyValuePair<string,ParticleAnimation> tmp in skillAnimationEnemy)
		{
			if ( tmp.Value.audio == null )
				continue;
			tmp.Value.audio.Stop();
			yield return null;
			tmp.Value.audio.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.SEVolume, mResource.Mode.setting.SoundMute);	
		}
	}
}
