/*
 * Builds and refreshes an enemy HP display: a panel with a number label, a static background
 * sprite and a bar whose x scale follows the enemy's life. Initialize creates the host GameObject
 * and runs setFrame, which must happen before updateGage because setFrame creates the label and
 * bar. setShow draws once and sets Started, and stop clears it.
 */
using UnityEngine;

public class EnemyGUIModule : mObject
{
	public GameController controller;
	public Transform parent;
	public UILabel point;
	public UIPanel panel;

	public UISprite gage;
	/// <summary>
	/// Life value last drawn, not a fraction; it is 0 until the first redraw.
	/// </summary>
	public float gageSize;

	public static Vector3 ZeroGage = new Vector3(0f, 1f, 1f);

	//SKILLWINDOW
	public GameObject skillWindowPanel;
	public int[] skillWindowSeq;

	public Vector3 move;

	public string ModuleName = "EnemyGUIModule";

	public static EnemyGUIModule Initialize(Transform transform, GameController controller)
	{
		GameObject baseModuleClass = new GameObject();
		EnemyGUIModule m = (EnemyGUIModule)baseModuleClass.AddComponent<EnemyGUIModule>();
		
		m.controller = controller;
		m.parent = transform;
		
		m.setFrame();
		
		return m;
	}
	
	public virtual void setFrame()
	{
		if(!mResource.Instance.scene.isLandscape){

			this.panel = mLayout.setPanel(this.gameObject, Setting.Game.EnemyGUI.Design.clone.set(ModuleName).set(this.parent));
			this.panel.depth = 15;

			this.point = mLayout.setLabel(Setting.Game.EnemyGUI.HP.Point.set("0").clone.set(this.transform));
			mLayout.setSprite(Setting.Game.EnemyGUI.HP.GageBG.clone.setStatic().set(this.transform));
			this.gage = mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.EnemyGUI.HP.GageFG.clone.set(this.transform)));

		}
		else { //横長

			this.panel = mLayout.setPanel(this.gameObject, Setting.Game.EnemyGUILandscape.Design.clone.set(ModuleName).set(this.parent));
			this.panel.depth = 15;

			this.point = mLayout.setLabel(Setting.Game.EnemyGUILandscape.HP.Point.set("0").clone.set(this.transform));
			mLayout.setSprite(Setting.Game.EnemyGUILandscape.HP.GageBG.clone.setStatic().set(this.transform));
			this.gage = mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.EnemyGUILandscape.HP.GageFG.clone.set(this.transform)));
		}
		
		this.gage.cachedTransform.localScale = ZeroGage; this.gageSize = 0f;
	}

	public virtual void setContents()
	{

	}

	public virtual void setShow()
	{
		this.updateGage();
		this.Started = true;
	}


	public void updateGage()
	{
		// Skips the redraw when life equals the cached value. Because gageSize starts at 0, an
		// enemy already at 0 keeps the empty bar and the "0" label from setFrame.
		if(mResource.Game.enemy.life == this.gageSize)return;

		// y and z stay 1 and x takes the bar value, so getLifeBar() returning 0.25 gives a scale
		// of (0.25, 1, 1).
		this.gage.cachedTransform.localScale = ((mResource.Game.enemy.getLifeBar()) * Vector3.right) + Vector3.one - Vector3.right;
		this.gageSize = mResource.Game.enemy.life;
		this.point.text = string.Empty + Mathf.RoundToInt(mResource.Game.enemy.life);
		this.changeColor();
	}

	public void changeColor()
	{
	}

	public float getGageSize()
	{
		// Based on the cached life, so it lags until updateGage runs; gageSize 30 with maxLife 120
		// gives 0.25.
		return this.gageSize / mResource.Game.enemy.maxLife;
	}

	public void stop()
	{
		this.Started = false;
	}
}
