/*
 * Builds a row of skill icons from a list of skill keys and lets callers light, disable or rebuild
 * them. Initialize creates the host GameObject, copies its arguments into fields and calls
 * setFrame, which lays out the frame and then calls setContents. setUpdate destroys the previous
 * contents object and runs setContents again, so callers change skillList, changeList or slot
 * first and then call it.
 */
using UnityEngine;
using System.Collections.Generic;

//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

public class SkillViewModule : mObject
{
	protected Controller controller;

	public Mode mode = Mode.FusionList;
	public SkillIcon[] skillItem = null;
	public int slot = 0;

	public List<string> skillList = null;
	public Dictionary<string, string> changeList = null;
	public enum Mode
	{
		FusionList = 0,
	}

	public GameObject contents = null;

	public Vector3 position = Vector3.zero;
	public Transform parent = null;
	public GameObject target;
	public string functionName;

	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	//	Instance.

	static public SkillViewModule Initialize(GameObject target, string functionID, List<string> skillData, 
		Dictionary<string, string> changeList, int slot, Mode mode, Transform transform, Vector3 position, Controller controller)
	{
		GameObject obj = new GameObject();
		SkillViewModule instance = obj.AddComponent<SkillViewModule>();
		instance.changeList = changeList;
		instance.target = target;
		instance.functionName = functionID;
		instance.skillList = skillData;
		instance.slot = slot;
		instance.controller = controller;
		instance.mode = mode;
		
		instance.parent = transform;
		instance.position = position;
		instance.setFrame();
		return instance;
	}

	protected virtual void setFrame()
	{
		mLayout.setObject(this.gameObject, Setting.SkillView.Design.clone.@set(position).@set(parent));
		
		//	*	*	*	*	*	*	

		setContents();
	}

	protected virtual void setContents()
	{
		//	Contents.
		contents = mLayout.setObject(Setting.SkillView.Contents.clone.@set(this.transform));

		//	SkillData.
		skillItem = new SkillIcon[slot+1];
		// Each of the slot positions gets an icon at Position + Grid * i, so with slot 3 the icons
		// sit at 0, 1 and 2 grid steps. The array holds slot+1 entries and its last entry stays
		// null.
		for (int i = 0; i < slot; i++)
		{
			if (skillList!=null && skillList.Count > i)
			{
				// Each listed skill key must also be a key of changeList, or the dictionary
				// indexer throws KeyNotFoundException.
				skillItem[i] = SkillIcon.Initialize(-1, target, this.functionName, SkillIcon.Type.Normal, changeList[skillList[i]], skillList[i], 
				                                    Setting.SkillView.Position + Setting.SkillView.Grid * i, contents.transform);
			}
			else
			{
				// Slots past the end of skillList, or every slot when skillList is null, get an
				// Empty icon with no target or callback.
				skillItem[i] = SkillIcon.Initialize(-1, null, null, SkillIcon.Type.Empty, null, null, 
				                                    Setting.SkillView.Position + Setting.SkillView.Grid * i, contents.transform);
			}
		}
	}

	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	public void setUpdate()
	{
		if (contents != null)	Destroy(contents.gameObject);
		setContents();
	}

	/// <summary>
	/// The index must name a built slot below slot; the trailing null entry, or an index past the
	/// array, fails here.
	/// </summary>
	public void activeLight(int i){
		skillItem[i].setLight();
	}
	public void disableLight(int i){
		skillItem[i].disableLight();
	}

	public void setDisable(bool disable=true){
		if (skillItem==null) return;
		for(int i=0;i<skillItem.Length;i++){
			// Skips the trailing unused entry of the array.
			if(skillItem[i]==null) continue;
			if(disable){
				skillItem[i].setDisable();
			}else{
				skillItem[i].setActive();
			}
		}
	}

	public void setShow()
	{
	}
}
