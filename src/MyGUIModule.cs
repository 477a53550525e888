/*
 * Builds and refreshes the player's life gauge and point label. Initialize attaches the component
 * to a new GameObject, stores controller and parent, then calls setFrame. setFrame lays out a
 * panel from the portrait or landscape MyGUI settings, picks its widgets by game mode and leaves
 * the bar empty. setShow draws once through updateGage and sets Started. Later updateGage calls
 * redraw only when life or the play score has moved, and getGageSize reports the last drawn life
 * as a fraction of maxLife.
 */
using UnityEngine;

public class MyGUIModule: mObject
{
	/// <summary>
	/// Scale of an empty bar: an x of 0 collapses the bar's width while y and z stay at 1, the same
	/// shape updateGage produces for a life bar value of 0.
	/// </summary>
	public static Vector3 ZeroGage = new Vector3(0, 1, 1);
	public GameController controller;
	public Transform parent;
	public UILabel point;
	public UISprite gage;
	public UIPanel panel;
	/// <summary>
	/// Life value last drawn into the bar; updateGage compares against it to skip redundant
	/// redraws, and getGageSize divides it by maxLife.
	/// </summary>
	public float gageSize;
	/// <summary>
	/// Play score last written to the point label. updateGage compares and writes
	/// controller.myGUI.pointLabel, which is this field only when this instance is the controller's
	/// myGUI.
	/// </summary>
	public float pointLabel;

	public string ModuleName = "MyGUIModule";

	/*************************************************
	 * 初期設定 
	 **************************************************/

	
	/* 生成・初期化 */
	public static MyGUIModule Initialize(Transform transform, GameController controller)
	{
		GameObject obj = new GameObject();
		MyGUIModule module = obj.AddComponent<MyGUIModule>();
		module.controller = controller;
		module.parent = transform;
		// parent must be set before setFrame, which passes it to the panel settings; assigned
		// afterwards, the panel would be laid out with a null parent.
		module.setFrame();
		
		return module;
	}

	/* 設定 */
	public virtual void setFrame()
	{
		// Both branches build the same structure from different setting sets. Practice shows a
		// Score caption, a numeric point label and a framed gauge. PracticeTutorial and Adjust
		// show fixed TUTORIAL or TIMING text instead and leave point null. Every other mode uses
		// the HP settings, with a point label and an unframed bar.
		if(!mResource.Instance.scene.isLandscape)
		{
			panel = mLayout.setPanel(gameObject, Setting.Game.MyGUI.Design.clone.set(ModuleName).set(parent));
			panel.depth = 15;
			if(mResource.Game.mode == GameData.GameMode.Practice){
				mLayout.setLabel(Setting.Game.MyGUI.HPFree.PointSubject.clone.setStatic().set(Localization.Get("Score")).set(transform));
				point			= mLayout.setLabel(Setting.Game.MyGUI.HPFree.Point.clone.set("0").set(transform));
				mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageBG.clone.setStatic().set(transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.CenterEmpty, mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageWaku.clone.setStatic().set(transform)));
				gage 			= mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageFG.clone.set(transform)));
			}
			else if(mResource.Game.mode == GameData.GameMode.PracticeTutorial)
			{
				mLayout.setLabel(Setting.Game.MyGUI.HPFree.Point.clone.set("TUTORIAL").set(transform));
				mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageBG.clone.setStatic().set(transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.CenterEmpty, mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageWaku.clone.setStatic().set(transform)));
				gage 			= mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageFG.clone.set(transform)));
			}
			else if(mResource.Game.mode == GameData.GameMode.Adjust)
			{
				mLayout.setLabel(Setting.Game.MyGUI.HPFree.Point.clone.setStatic().set("TIMING").set(transform));
				mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageBG.clone.setStatic().set(transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.CenterEmpty, mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageWaku.clone.setStatic().set(transform)));
				gage 			= mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.MyGUI.HPFree.GageFG.clone.set(transform)));
			}
			else{
				point 			= mLayout.setLabel(Setting.Game.MyGUI.HP.Point.clone.set("0").set(transform));
				mLayout.setSprite(Setting.Game.MyGUI.HP.GageBG.clone.setStatic().set(transform));
				gage 			= mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.MyGUI.HP.GageFG.clone.set(transform)));
			}
		}
		else
		{
			panel = mLayout.setPanel(gameObject, Setting.Game.MyGUILandscape.Design.clone.set(ModuleName).set(parent));
			panel.depth = 15;
			if(mResource.Game.mode == GameData.GameMode.Practice){
				mLayout.setLabel(Setting.Game.MyGUILandscape.HPFree.PointSubject.clone.setStatic().set(Localization.Get("Score")).set(transform));
				point			= mLayout.setLabel(Setting.Game.MyGUILandscape.HPFree.Point.clone.set("0").set(transform));
				mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageBG.clone.setStatic().set(transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.CenterEmpty, mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageWaku.clone.setStatic().set(transform)));
				gage 			= mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageFG.clone.set(transform)));
			}
			else if(mResource.Game.mode == GameData.GameMode.PracticeTutorial)
			{
				mLayout.setLabel(Setting.Game.MyGUILandscape.HPFree.Point.clone.set("TUTORIAL").set(transform));
				mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageBG.clone.setStatic().set(transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.CenterEmpty, mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageWaku.clone.setStatic().set(transform)));
				gage 			= mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageFG.clone.set(transform)));
			}
			else if(mResource.Game.mode == GameData.GameMode.Adjust)
			{
				mLayout.setLabel(Setting.Game.MyGUILandscape.HPFree.Point.clone.setStatic().set("TIMING").set(transform));
				mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageBG.clone.setStatic().set(transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.CenterEmpty, mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageWaku.clone.setStatic().set(transform)));
				gage 			= mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.MyGUILandscape.HPFree.GageFG.clone.set(transform)));
			}
			else{
				point 			= mLayout.setLabel(Setting.Game.MyGUILandscape.HP.Point.clone.set("0").set(transform));
				mLayout.setSprite(Setting.Game.MyGUILandscape.HP.GageBG.clone.setStatic().set(transform));
				gage 			= mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.MyGUILandscape.HP.GageFG.clone.set(transform)));
			}
		}

		// Starting from an empty bar and zeroed trackers means the first updateGage redraws unless
		// life and the compared play score are both already 0.
		gage.cachedTransform.localScale = ZeroGage;
		pointLabel = 0;
		gageSize	= 0;
	}	
	
	/* 生成 */
	public virtual void setContents()
	{
		
	}

	/* 表示 */
	public virtual void setShow()
	{
		updateGage();
		Started = true;
	}

	public void updateGage()
	{
		// Nothing is redrawn unless life or the play score differs from the last drawn value. While both stay the
		// same, the bar, the point text and pointLabel all keep their earlier values.
		if(mResource.Game.me.life == gageSize && mResource.Game.battle.playPoint == controller.myGUI.pointLabel){
			return;
		}

		// Only x takes the life bar value: for getLifeBar() of 0.4 the scale is (0.4, 1, 1), since
		// one minus right leaves (0, 1, 1) and the bar term adds 0.4 on x.
		gage.cachedTransform.localScale = mResource.Game.me.getLifeBar() * Vector3.right + Vector3.one - Vector3.right;
		gageSize = mResource.Game.me.life;
		
		controller.myGUI.pointLabel = mResource.Game.battle.playPoint;
		// In the practice-style modes the label shows the play score, and point may be null there
		// because only Practice creates it. In other modes it shows life rounded by
		// Mathf.RoundToInt, which rounds halves to even, so 72.5 life shows as 72.
		if(mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
		{
			if(point != null) point.text = "" + Mathf.RoundToInt(mResource.Game.battle.playPoint);
		}
		else
		{
			point.text = "" + Mathf.RoundToInt(mResource.Game.me.life);
		}
		changeColor();
	}

	public void changeColor()
	{		
	}
	
	/// <summary>
	/// Uses the last drawn life, not the live value, so it lags until updateGage next redraws; 50
	/// drawn against a maxLife of 200 gives 0.25.
	/// </summary>
	public float getGageSize()
	{
		return gageSize / mResource.Game.me.maxLife;
	}

	/// <summary>
	/// Clears the Started flag that setShow raised.
	/// </summary>
	public void stop()
	{
		Started = false;
	}
}
