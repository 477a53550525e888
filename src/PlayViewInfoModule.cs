/*
 * Lays out a read-only summary panel for one play-history entry, drawing the player's side and the
 * opposing side as disabled character buttons. Initialize stores the entry and its placement, then
 * setFrame builds the panel and buttons and prewarms a manual fade. set must be called afterwards
 * to run that fade-in as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayViewInfoModule : mObject
{
	public PageController							controller;
	
	public enum Mode
	{
		PlayView,
		PlayViewWindow
	}
	
	public PlayViewInfoModule.Mode					mode;
	
	protected UIPanel								InfomationPanel;
	public EffectController<Fade>					ListInfomationPanelFadeIn;
	
	protected PlayViewBoxModule.BoxStructure			data;
	protected GameObject							target;
	protected string								functionID;
	
	public Vector3									position;
	public Transform								parent;
	
	public static PlayViewInfoModule Initialize (GameObject target, string functionID, Mode mode, PlayViewBoxModule.BoxStructure data, Transform transform, Vector3 position, PageController controller)
	{
		GameObject _object						= new GameObject();
		PlayViewInfoModule mode_class					= _object.AddComponent<PlayViewInfoModule>();
		mode_class.parent						= transform;
		mode_class.position						= position;
		mode_class.mode							= mode;
		mode_class.data							= data;
		mode_class.target						= target;
		mode_class.functionID					= functionID;
		mode_class.controller					= controller;
		mode_class.setFrame();
		
		return mode_class;
	}
	
	protected virtual void setFrame ()
	{
		InfomationPanel							= mLayout.setPanel(this.gameObject, Setting.PlayViewInfo.Design.clone
				.set(position)
				.set(parent)
				.set(0).set(0));
		
		// In window mode the panel depth is the negated z position, so z -30 gives depth 30.
		if (mode == Mode.PlayViewWindow)
		{
			InfomationPanel.depth				= (int)-position.z;
		}
		
		// With party members, data.me takes slot 0 and each mes element takes slot i + 1, labeled
		// "1", "2" and so on. Three members give four buttons, so ColSessionPositionMe needs at
		// least Length + 1 entries. Otherwise data.me alone uses the single layout.
		if (data.mes != null && data.mes.Length > 0)
		{
			GenericButton me						= GenericButton.Initialize(0, target, functionID, null, "0", data.me, GenericButton.Mode.MatchingMultiWindow, Setting.ColorSet.Blue.c, false, this.transform, 
					Setting.PlayUserSelect.ColSessionPositionMe[0] + Setting.PlayViewInfo.MeOffeset);
			// Disabled because these buttons only display characters here.
			me.setDisable(true);
			
			for (int i = 0; i < data.mes.Length; ++i)
			{
				GenericButton me2					= GenericButton.Initialize(0, target, functionID, null, (i + 1).ToString(), data.mes[i], GenericButton.Mode.MatchingMultiWindow, Setting.ColorSet.Blue.c, false, this.transform, 
						Setting.PlayUserSelect.ColSessionPositionMe[i + 1] + Setting.PlayViewInfo.MeOffeset);
				me2.setDisable(true);
			}
		}
		else
		{
			GenericButton me						= GenericButton.Initialize(0, target, functionID, null, "0", data.me, GenericButton.Mode.MatchingSingleWindow, Setting.ColorSet.Blue.c, false, this.transform, 
					Setting.PlayUserSelect.ColSessionPositionMe[0] + Setting.PlayViewInfo.MeOffeset);
			me.setDisable(true);
		}
		
		// The enemy side follows the same slot rule, using enemy, enemies and
		// ColSessionPositionEnemy.
		if (data.enemies != null && data.enemies.Length > 0)
		{
			GenericButton enemy = GenericButton.Initialize(0, target, functionID, null, "0", data.enemy, GenericButton.Mode.MatchingMultiWindow, Setting.ColorSet.Blue.c, false, this.transform,
					Setting.PlayUserSelect.ColSessionPositionEnemy[0] + Setting.PlayViewInfo.EnemyOffeset);
			enemy.setDisable(true);
			
			for (int i = 0; i < data.enemies.Length; ++i)
			{
				GenericButton enemy2 = GenericButton.Initialize(0, target, functionID, null, (i + 1).ToString(), data.enemies[i], GenericButton.Mode.MatchingMultiWindow, Setting.ColorSet.Blue.c, false, this.transform,
						Setting.PlayUserSelect.ColSessionPositionEnemy[i + 1] + Setting.PlayViewInfo.EnemyOffeset);
				enemy2.setDisable(true);
			}
		}
		else
		{
			GenericButton enemy = GenericButton.Initialize(0, target, functionID, null, "0", data.enemy, GenericButton.Mode.MatchingSingleWindow, Setting.ColorSet.Blue.c, false, this.transform,
					Setting.PlayUserSelect.ColSessionPositionEnemy[0] + Setting.PlayViewInfo.EnemyOffeset);
			enemy.setDisable(true);
		}
		
		// With the Manual option the fade does not start on its own; it waits for setProcess to
		// play it.
		ListInfomationPanelFadeIn = EffectController<Fade>.Prewarm(this.gameObject, "ListInfomationPanelFadeIn", new Fade(), EffectController.EffectOption.Manual);
	}
	
	public void set ()
	{
		StartCoroutine(setProcess());
	}
	
	private IEnumerator setProcess ()
	{
		// Fades the panel from 0 to 255 over AnimationTime and yields once per frame while the
		// effect reports next.
		ListInfomationPanelFadeIn.Play(InfomationPanel.cachedGameObject, InfomationPanel.cachedTransform, Setting.PlayViewInfo.AnimationTime, ListInfomationPanelFadeIn.clone.set(InfomationPanel, 0, 255, mTransform.EASETYPE.NONE));
		while (ListInfomationPanelFadeIn.next)
		{
			yield return null;
		}
	}
}
