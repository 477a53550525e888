/*
 * Holds the player's character image area. Initialize attaches the component to a new GameObject,
 * stores controller and parent and calls setFrame, which places it from the MyImage settings and
 * sets Started. setSeal tints the character texture by status effect, and Die triggers the damage
 * sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyImageModule: mObject
{
	public GameController controller;
	public Transform parent;
	public Color specialColor;
	public Color damageColor;
	public UIPanel panel;
	public CharactorIcon chara;
	public GameMotionEffect motionEffect;
	public UIPanel imagePanel;
	public UITexture[] images;

	public string ModuleName = "MyImageModule";

	/*************************************************
	 * 初期設定 
	 **************************************************/
	
	/* 生成・初期化 */
	public static MyImageModule Initialize(Transform transform, GameController controller)
	{
		GameObject obj = new GameObject();
		MyImageModule module = obj.AddComponent<MyImageModule>();
		module.controller = controller;
		module.parent = transform;
		module.setFrame();
		
		return module;
	}
	
	/* 設定 */
	public virtual void setFrame()
	{
		mLayout.setObject(gameObject, Setting.Game.MyImage.Design.clone.set(ModuleName).set(parent));
		Started = true;
	}	
	
	/* 生成 */
	public virtual void setContents()
	{
		
	}

	/* 表示 */
	public virtual void setShow()
	{
		
	}

	
	/* カラー画像 */
	public void setSeal()
	{

		// Practice, PracticeTutorial and Adjust never tint. Outside them the texture turns
		// SealColor while the player's status effect at index 25 exists and is active, and white
		// otherwise, so each call reflects the current state.
		if(mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust){
			return;
		}
		if(chara == null || chara.texture == null){
			return;
		}

		if(mResource.Game.me.statusEffect[25] != null && mResource.Game.me.statusEffect[25].isActive){
			chara.texture.color = Setting.GameCommon.SealColor;
		}
		else{
			chara.texture.color = Color.white;
		}
	}

	/* 被ダメカラー */
	public void setDamage(bool flag)
	{

	}

	/* 攻撃カラー */
	public void setSpecial(bool flag)
	{
		
	}
	
	public IEnumerator Die()
	{
		// Checking isPlaying first keeps a DamageBeat that is already sounding from being started
		// again; the coroutine then ends on its first step.
		if(!controller.audio.DamageBeat.isPlaying)
		{
			controller.audio.DamageBeat.Play();
		}
		yield break;
	}
}
