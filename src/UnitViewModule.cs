/*
 * Builds a unit display out of child icons: either a leader, up to three member slots and one
 * support slot, or a row of up to six equipment icons. Each Initialize overload creates a new
 * GameObject, adds this component, fills its fields and calls setFrame. setFrame lays out the
 * frame, turns the tower modes into their base modes while choosing where the chara data comes
 * from, then calls setContents. setContents creates a contents child and fills equipItem or
 * equipBox by mode. setUpdate destroys that child and rebuilds it from the same fields, and the
 * light, disable and show methods act on the arrays afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitViewModule : mObject {
	/// <summary>
	/// TowerView and TowerList never reach setContents: setFrame uses them only to pick tower data,
	/// then replaces them with View and List. EquipList and EquipChangeList are set only by the
	/// equipment-list Initialize overload.
	/// </summary>
	public enum Mode{
		View,
		TowerView,
		Edit,
		Line,
		LineWithoutLeader,
		List,
		EquipList,
		EquipChangeList,
		TowerList,
		DummyLine,
		ViewLine,
	};

	/// <summary>
	/// Only its gameObject is used, and it is passed to every icon; when this is null, the icons
	/// get null instead.
	/// </summary>
	protected Controller controller;
	public Mode mode;

	/// <summary>
	/// Holds the icons for every mode except List, indexed by slot. Slot 0 is the leader, slots 1
	/// to 3 are members and slot 4 is the support. The equipment modes use indexes 0 to 5.
	/// </summary>
	public CharactorIcon[] equipItem;
	/// <summary>
	/// Used only in List mode, with the same slot layout as equipItem. In that mode equipItem is
	/// never assigned.
	/// </summary>
	public CharaBoxModule[] equipBox;

	/// <summary>
	/// Equipment whose URI equals this value is drawn as Select. If it equals the leader's URI,
	/// open empty slots are drawn as EmptySelected.
	/// </summary>
	public string selectedURI;
	/// <summary>
	/// When false, support entries are skipped and slot 4 shows a Replace icon instead.
	/// </summary>
	public bool useSupport;

	/// <summary>
	/// Read only in EquipList and EquipChangeList modes.
	/// </summary>
	public List<EquipmentData> equipList;

	/// <summary>
	/// Index into a charaData list, used only when userData is null. A negative value selects the
	/// single current chara instead.
	/// </summary>
	public int number;

	public CharaData userData;

	/// <summary>
	/// Parent of every slot icon. setUpdate destroys it before rebuilding.
	/// </summary>
	public GameObject contents;

	public Vector3 position;
	public Transform parent;

	/// <summary>
	/// target and functionName are passed unchanged to each CharactorIcon. The padding icons in
	/// EquipChangeList get null for both.
	/// </summary>
	public GameObject target;
	public string functionName;

	/// <summary>
	/// Main overload; the shorter ones forward here. Fields must be set before setFrame because
	/// setFrame and setContents read them immediately.
	/// </summary>
	public static UnitViewModule Initialize(GameObject target, string functionID, CharaData userData, int num, string SelectedURI, Mode mode, Transform transform, Vector3 position, Controller controller, bool useSupport){
		GameObject obj = new GameObject();

		UnitViewModule unitViewModule = obj.AddComponent<UnitViewModule>();
		unitViewModule.target		= target;
		unitViewModule.functionName = functionID;

		unitViewModule.selectedURI	= SelectedURI;
		unitViewModule.number		= num;
		unitViewModule.controller	= controller;
		unitViewModule.mode		 	= mode;
		unitViewModule.parent		= transform;
		unitViewModule.position		= position;

		unitViewModule.userData		= userData;
		unitViewModule.useSupport	= useSupport;

		unitViewModule.setFrame();

		return unitViewModule;
	}

	/// <summary>
	/// Defaults useSupport to true.
	/// </summary>
	public static UnitViewModule Initialize(GameObject target, string functionID, CharaData userData, int num, string SelectedURI, Mode mode, Transform transform, Vector3 position, Controller controller){
		return Initialize(target, functionID, userData, num, SelectedURI, mode, transform, position, controller, true);
	}

	/// <summary>
	/// Leaves userData null, so setFrame resolves it from number.
	/// </summary>
	public static UnitViewModule Initialize(GameObject target, string functionID, int num, string SelectedURI, Mode mode, Transform transform, Vector3 position, Controller controller, bool useSupport){
		return Initialize(target, functionID, null, num, SelectedURI, mode, transform, position, controller, useSupport);
	}

	public static UnitViewModule Initialize(GameObject target, string functionID, int num, string SelectedURI, Mode mode, Transform transform, Vector3 position, Controller controller){
		return Initialize(target, functionID, null, num, SelectedURI, mode, transform, position, controller);
	}

	/// <summary>
	/// num -1 makes setFrame fall back to the current chara rather than a charaData entry.
	/// </summary>
	public static UnitViewModule Initialize(GameObject target, string functionID, string SelectedURI, Mode mode, Transform transform, Vector3 position, Controller controller){
		return Initialize(target, functionID, -1, SelectedURI, mode, transform, position, controller);
	}

	public static UnitViewModule Initialize(GameObject target, string functionID, CharaData userData, Mode mode, Transform transform, Vector3 position, Controller controller){
		return Initialize(target, functionID, userData, -1, null, mode, transform, position, controller);
	}

	public static UnitViewModule Initialize(GameObject target, string functionID, Mode mode, Transform transform, Vector3 position, Controller controller){
		return Initialize(target, functionID, null, -1, null, mode, transform, position, controller);
	}

	/// <summary>
	/// Chooses the mode from the arguments: EquipChangeList if target is non-null and functionID is
	/// non-empty, otherwise EquipList with target and functionName cleared.
	/// </summary>
	public static UnitViewModule Initialize(GameObject target, string functionID, List<EquipmentData> equipList, Transform transform, Vector3 position, Controller controller){
		GameObject obj = new GameObject();

		UnitViewModule unitViewModule = obj.AddComponent<UnitViewModule>();
		unitViewModule.selectedURI	= null;
		// Because number is 0 and userData is null, setFrame still resolves userData to
		// mResource.User.charaData[0] even though the equipment modes do not read it.
		unitViewModule.number		= 0;
		unitViewModule.controller	= controller;

		if(target != null && !string.IsNullOrEmpty(functionID)){
			unitViewModule.target		= target;
			unitViewModule.functionName	= functionID;
			unitViewModule.mode		 	= Mode.EquipChangeList;
		}
		else{
			unitViewModule.target		= null;
			unitViewModule.functionName	= null;
			unitViewModule.mode		 	= Mode.EquipList;
		}

		unitViewModule.parent		= transform;
		unitViewModule.position		= position;
		
		unitViewModule.equipList	= equipList;
		
		unitViewModule.userData		= null;
		
		unitViewModule.setFrame();
		
		return unitViewModule;
	}

	/// <summary>
	/// With no target and no function this always yields EquipList mode.
	/// </summary>
	public static UnitViewModule Initialize(List<EquipmentData> equipList, Transform transform, Vector3 position, Controller controller){
		return Initialize(null, null, equipList, transform, position, controller);
	}

	/// <summary>
	/// Lays out this object from a clone of Setting.UnitView.Design set to position and parent,
	/// then resolves userData and builds the contents.
	/// </summary>
	protected virtual void setFrame(){
		mLayout.setObject(gameObject, Setting.UnitView.Design.clone.set(position).set(parent));

		if(mode == Mode.TowerView){
			mode = Mode.View;
			// userData, when already given, wins. Otherwise number picks the source. For example,
			// TowerView with number 2 reads mResource.Tower.charaData[2], and with number -1 reads
			// mResource.Tower.chara.
			userData = (userData != null) ? userData : ((number < 0) ? mResource.Tower.chara : mResource.Tower.charaData[number]);
		}
		else if(mode == Mode.TowerList){
			mode = Mode.List;
			// For TowerList a negative number reads mResource.Game.me, not the tower chara.
			userData = (userData != null) ? userData : ((number < 0) ? mResource.Game.me : mResource.Tower.charaData[number]);
		}
		else userData = (userData != null) ? userData : ((number < 0) ? mResource.User.chara : mResource.User.charaData[number]);

		// setContents relies on mode being already converted, so this call must stay after the
		// mode mapping.
		setContents();
	}

	/// <summary>
	/// Rebuilds every slot under a new contents object. It is called once from setFrame and again
	/// from setUpdate.
	/// </summary>
	protected virtual void setContents(){
		contents = mLayout.setObject(Setting.UnitView.Contents.clone.set(transform));

		// Next slot index to fill. The leader branches leave it at 1, and the member loop advances
		// it up to 4.
		int i = 0;
		// Set when a support entry is placed in slot 4. The placeholder after the loop is chosen
		// from it.
		bool isSupport = false;

		// Every call reallocates the arrays, so references held from a previous build point at
		// destroyed icons.
		if(mode == Mode.List){
			this.equipBox = new CharaBoxModule[5];
		} else if(mode == Mode.EquipList || mode == Mode.EquipChangeList){
			this.equipItem = new CharactorIcon[6];
		} else this.equipItem = new CharactorIcon[5];

		// The loop uses equipItem's six entries, so at most six equipments fit. Any unused entries
		// stay null.
		if(mode == Mode.EquipList){
			if(equipList != null){
				foreach(EquipmentData equipment in equipList){
					equipItem[i] = CharactorIcon.Initialize( target, functionName, 
					                                        CharactorIcon.Type.List, equipment,
					                                        Setting.UnitView.Position + Setting.UnitView.GridEquipList * i, 
					                                        contents.transform, (controller != null) ? controller.gameObject : null, 
				                                        (mode != Mode.EquipChangeList) );
					// EquipList icons are shown without their frame.
					equipItem[i].frame.gameObject.SetActive(false);
					i++;
				}
			}

			for(; i<6 ; i++);
		}
		else if(mode == Mode.EquipChangeList){
			if(equipList != null){
				foreach(EquipmentData equipment in equipList){
					// Icons here get false as their last argument. Every other mode passes true.
					equipItem[i] = CharactorIcon.Initialize( target, functionName, 
					                                        CharactorIcon.Type.Normal, equipment,
					                                        Setting.UnitView.Position + Setting.UnitView.GridChange * i, 
					                                        contents.transform, (controller != null) ? controller.gameObject : null, 
				                                        (mode != Mode.EquipChangeList) );
					i++;
				}
			
			}

			// Pads the row to six with Empty icons, so EquipChangeList always shows exactly six
			// slots.
			for(; i<6 ; i++){
				equipItem[i] = CharactorIcon.Initialize( null, null, 
				                                        CharactorIcon.Type.Empty, null,
				                                        Setting.UnitView.Position + Setting.UnitView.GridChange * i, 
				                                        contents.transform, (controller != null) ? controller.gameObject : null, 
				                                        (mode != Mode.EquipChangeList) );
			}
		}
		else{
			if(mode == Mode.View){
				// View puts the leader inside its own frame at Leader.Position. Because of this,
				// the member slots in View are offset by one grid step (i-1).
				GameObject frame = mLayout.setObject(Setting.UnitView.Leader.Design.set(contents.transform));

				equipItem[i] = CharactorIcon.Initialize( target, functionName, 
				                                        CharactorIcon.Type.Leader, userData.leader,
				                                        Setting.UnitView.Leader.Position, frame.transform, 
				                                        (controller != null) ? controller.gameObject : null, 
				                                        (mode != Mode.EquipChangeList) );
				
				mLayout.setSprite(Setting.UnitView.Leader.Line.clone.set(UIBasicSprite.Type.Tiled).set(equipItem[i].transform));
				mLayout.setLabel(Setting.UnitView.Leader.Subject.clone.set("LeaderSkill").set(equipItem[i].transform));
				// Needs userData.equipment[0] to exist, and its leaderAbility.ID must be a key of
				// Setting.Ability.Data. The same applies in Edit.
				mLayout.setLabelWidth(1f, Setting.UnitView.Leader.Label, mLayout.setLabel(Setting.UnitView.Leader.Label.clone.set(Setting.Ability.Data[userData.equipment[0].leaderAbility.ID].text.name).set(equipItem[i].transform)));
				mLayout.setLabelWidth(1f, Setting.UnitView.Leader.Text, mLayout.setLabel(Setting.UnitView.Leader.Text.clone.set(Setting.Ability.Data[userData.equipment[0].leaderAbility.ID].text.text).set(equipItem[i].transform)));
				i++;
			}
			else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
				// The line modes have no separate frame, so the leader takes grid position 0 and
				// members take grid positions i.
				equipItem[i] = CharactorIcon.Initialize( target, functionName, 
				                                        CharactorIcon.Type.List, userData.leader,
				                                        Setting.UnitView.Position + Setting.UnitView.Grid * i, 
				                                        contents.transform, (controller != null) ? controller.gameObject : null, 
				                                        (mode != Mode.EquipChangeList) );
				i++;
			}
			else if(mode == Mode.List){
				// The box color comes from mParams.attributionColor indexed by the leader's
				// attribution cast to int.
				equipBox[i] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, userData.leader, mParams.attributionColor[(int)userData.leader.attribution],
				                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * i);
				i++;
			}
			else if(mode == Mode.Edit){
				// Edit mirrors View but uses the LeaderEdit layout and Edit icon types.
				GameObject frame = mLayout.setObject(Setting.UnitView.LeaderEdit.Design.set(contents.transform));
			
				equipItem[i] = CharactorIcon.Initialize( target, functionName, 
				                                        CharactorIcon.Type.EditLeader, userData.leader,
				                                        Setting.UnitView.LeaderEdit.Position, frame.transform, 
				                                        (controller != null) ? controller.gameObject : null, 
				                                        (mode != Mode.EquipChangeList) );
				
				mLayout.setSprite(Setting.UnitView.LeaderEdit.Line.clone.set(UIBasicSprite.Type.Tiled).set(equipItem[i].transform));
				mLayout.setLabel(Setting.UnitView.LeaderEdit.Subject.clone.set("LeaderSkill").set(equipItem[i].transform));
				mLayout.setLabelWidth(1f, Setting.UnitView.Leader.Label, mLayout.setLabel(Setting.UnitView.LeaderEdit.Label.clone.set(Setting.Ability.Data[userData.equipment[0].leaderAbility.ID].text.name).set(equipItem[i].transform)));
				mLayout.setLabelWidth(1f, Setting.UnitView.Leader.Text, mLayout.setLabel(Setting.UnitView.LeaderEdit.Text.clone.set(Setting.Ability.Data[userData.equipment[0].leaderAbility.ID].text.text).set(equipItem[i].transform)));
				i++;
			}

			// Walks equipment entries 1 to 4 and assigns them to slots 1 to 3. For example, with
			// [leader, a, support, b, c], j=1 gives slot 1, j=2 goes to slot 4, j=3 gives slot 2,
			// and j=4 gives slot 3.
			for(int j=1;j<5;j++){
				// An entry counts as support when its parentID is non-empty and differs from the
				// chara's own ID.
				if(userData.equipment.Count > j && !string.IsNullOrEmpty(userData.equipment[j].parentID) && userData.equipment[j].parentID != userData.ID){
					if(!useSupport){
						// Skipping without advancing i lets the next entry take the current slot.
						// Slot 4 is filled after the loop.
						continue;
					}

					isSupport = true;

					// Support always goes into index 4, whatever i is. Its position is Grid 3 in
					// View (offset by the leader frame), Grid 4 in the line modes, GridList 4 in
					// List, and GridEdit 3 in Edit.
					if(mode == Mode.View){
						equipItem[4] = CharactorIcon.Initialize( target, functionName, 
						                                        CharactorIcon.Type.Support, userData.equipment[j],
						                                        Setting.UnitView.Position + Setting.UnitView.Grid * 3, 
						                                        contents.transform, (controller != null) ? controller.gameObject : null, 
						                                        (mode != Mode.EquipChangeList) );
					}
					else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
						equipItem[4] = CharactorIcon.Initialize( target, functionName, 
						                                        CharactorIcon.Type.SupportList, userData.equipment[j],
						                                        Setting.UnitView.Position + Setting.UnitView.Grid * 4, 
						                                        contents.transform, (controller != null) ? controller.gameObject : null, 
						                                        (mode != Mode.EquipChangeList) );
					} else if(mode == Mode.List){
						equipBox[4] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, userData.equipment[j], mParams.attributionColor[(int)userData.equipment[j].attribution],
						                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * 4f);
					}
					else{
						equipItem[4] = CharactorIcon.Initialize( target, functionName, 
						                                        CharactorIcon.Type.EditSupport, userData.equipment[j],
						                                        Setting.UnitView.PositionEdit + Setting.UnitView.GridEdit * 3, 
						                                        contents.transform, (controller != null) ? controller.gameObject : null, 
						                                        (mode != Mode.EquipChangeList) );
					}

					// This continue also skips the break check, so a support entry never ends the
					// loop.
					continue;
				}
				else if( ((mode != Mode.DummyLine && mode != Mode.ViewLine) || userData.leader.URI != "DUMMY") && userData.equipCount > i
				         || mode == Mode.DummyLine && userData.leader.URI == "DUMMY" && userData.equipment.Count > i || mode == Mode.ViewLine && userData.equipment.Count-1 > i ){
					// The outer test opens slot i when i is below equipCount. For DummyLine with a
					// DUMMY leader it uses the equipment count instead, and ViewLine also checks
					// the equipment count minus one. Here, the matching test against j finds that
					// the slot is open but has no equipment, so an empty icon is drawn.
					if( ((mode != Mode.DummyLine && mode != Mode.ViewLine) || userData.leader.URI != "DUMMY") && userData.equipment.Count <= j 
					         || mode == Mode.DummyLine && userData.leader.URI == "DUMMY" && userData.equipment.Count <= j || mode == Mode.ViewLine && userData.equipment.Count-1 <= j ){
						// When the leader itself is the selected URI, open empty slots are shown
						// as EmptySelected instead of Empty.
						if(userData.equipment[0].URI == selectedURI){							
							if(mode == Mode.View){
								// In View, slot i is placed at Grid * (i-1). For example, slot 1
								// sits at Grid 0 because the leader lives in its own frame.
								equipItem[i] = CharactorIcon.Initialize( target, functionName, 
								                                        CharactorIcon.Type.EmptySelected, new EquipmentData(i),
								                                        Setting.UnitView.Position + Setting.UnitView.Grid * (i-1), 
								                                        contents.transform, (controller != null) ? controller.gameObject : null, 
								                                        (mode != Mode.EquipChangeList) );
							}
							else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
								equipItem[i] = CharactorIcon.Initialize( target, functionName, 
								                                        CharactorIcon.Type.EmptySelected, new EquipmentData(i),
								                                        Setting.UnitView.Position + Setting.UnitView.Grid * i, 
								                                        contents.transform, (controller != null) ? controller.gameObject : null, 
								                                        (mode != Mode.EquipChangeList) );
							} else if(mode == Mode.List){
								// Empty and disabled boxes in List mode use the fixed Blue color
								// instead of an attribution color.
								equipBox[i] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, new EquipmentData(i), Setting.ColorSet.Blue.c,
								                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * i);
							}
							else{
								// Edit mode has no EmptySelected variant and draws the Edit type
								// here.
								equipItem[i] = CharactorIcon.Initialize( target, functionName, 
								                                        CharactorIcon.Type.Edit, new EquipmentData(i),
								                                        Setting.UnitView.PositionEdit + Setting.UnitView.GridEdit * (i-1), 
								                                        contents.transform, (controller != null) ? controller.gameObject : null, 
								                                        (mode != Mode.EquipChangeList) );
							}
						}
						else{
							if(mode == Mode.View){
								equipItem[i] = CharactorIcon.Initialize( target, functionName, 
								                                        CharactorIcon.Type.Empty, new EquipmentData(i),
								                                        Setting.UnitView.Position + Setting.UnitView.Grid * (i-1), 
								                                        contents.transform, (controller != null) ? controller.gameObject : null, 
								                                        (mode != Mode.EquipChangeList) );
							}
							else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
								equipItem[i] = CharactorIcon.Initialize( target, functionName, 
								                                        CharactorIcon.Type.Empty, new EquipmentData(i),
								                                        Setting.UnitView.Position + Setting.UnitView.Grid * i, 
								                                        contents.transform, (controller != null) ? controller.gameObject : null, 
								                                        (mode != Mode.EquipChangeList) );
							} else if(mode == Mode.List){
								equipBox[i] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, new EquipmentData(i), Setting.ColorSet.Blue.c,
								                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * i);
							}
							else{
								equipItem[i] = CharactorIcon.Initialize( target, functionName, 
								                                        CharactorIcon.Type.EditEmpty, new EquipmentData(i),
								                                        Setting.UnitView.PositionEdit + Setting.UnitView.GridEdit * (i-1), 
								                                        contents.transform, (controller != null) ? controller.gameObject : null, 
								                                        (mode != Mode.EquipChangeList) );
							}
						}
					
						// Every non-support branch advances i exactly once, so each entry either
						// fills one slot or is a skipped support.
						i++;
					}
					else if(!string.IsNullOrEmpty(selectedURI) && userData.equipment[j].URI == selectedURI){
						// Highlights the entry matching selectedURI. An empty selectedURI never
						// matches.
						if(mode == Mode.View){
							equipItem[i] = CharactorIcon.Initialize( target, functionName, 
							                                        CharactorIcon.Type.Select, userData.equipment[j],
							                                        Setting.UnitView.Position + Setting.UnitView.Grid * (i-1), 
							                                        contents.transform, (controller != null) ? controller.gameObject : null, 
							                                        (mode != Mode.EquipChangeList) );
						}
						else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
							equipItem[i] = CharactorIcon.Initialize( target, functionName, 
							                                        CharactorIcon.Type.Select, userData.equipment[j],
							                                        Setting.UnitView.Position + Setting.UnitView.Grid * i, 
							                                        contents.transform, (controller != null) ? controller.gameObject : null, 
							                                        (mode != Mode.EquipChangeList) );
						} else if(mode == Mode.List){
							equipBox[i] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, userData.equipment[j], mParams.attributionColor[(int)userData.equipment[j].attribution],
							                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * i);
						}
						else{
							equipItem[i] = CharactorIcon.Initialize( target, functionName, 
							                                        CharactorIcon.Type.Edit, userData.equipment[j],
							                                        Setting.UnitView.PositionEdit + Setting.UnitView.GridEdit * (i-1), 
							                                        contents.transform, (controller != null) ? controller.gameObject : null, 
							                                        (mode != Mode.EquipChangeList) );
						}
					
						i++;
					}
					else{
						// The regular case: View uses Normal, the line modes use List, and Edit
						// uses Edit.
						if(mode == Mode.View){							
							equipItem[i] = CharactorIcon.Initialize( target, functionName, 
							                                        CharactorIcon.Type.Normal, userData.equipment[j],
							                                        Setting.UnitView.Position + Setting.UnitView.Grid * (i-1), 
							                                        contents.transform, (controller != null) ? controller.gameObject : null, 
							                                        (mode != Mode.EquipChangeList) );
						}
						else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
							equipItem[i] = CharactorIcon.Initialize( target, functionName, 
							                                        CharactorIcon.Type.List, userData.equipment[j],
							                                        Setting.UnitView.Position + Setting.UnitView.Grid * i, 
							                                        contents.transform, (controller != null) ? controller.gameObject : null, 
							                                        (mode != Mode.EquipChangeList) );
						} else if(mode == Mode.List){
							equipBox[i] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, userData.equipment[j], mParams.attributionColor[(int)userData.equipment[j].attribution],
							                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * i);
						}
						else{
							equipItem[i] = CharactorIcon.Initialize( target, functionName, 
							                                        CharactorIcon.Type.Edit, userData.equipment[j],
							                                        Setting.UnitView.PositionEdit + Setting.UnitView.GridEdit * (i-1), 
							                                        contents.transform, (controller != null) ? controller.gameObject : null, 
							                                        (mode != Mode.EquipChangeList) );
						}
					
						i++;
					}
				}
				else{
					// The slot is not open by the count tests, so it is drawn disabled with a
					// placeholder EquipmentData(i).
					if(mode == Mode.View){
						equipItem[i] = CharactorIcon.Initialize( target, functionName, 
						                                        CharactorIcon.Type.Disable, new EquipmentData(i),
						                                        Setting.UnitView.Position + Setting.UnitView.Grid * (i-1), 
						                                        contents.transform, (controller != null) ? controller.gameObject : null, 
						                                        (mode != Mode.EquipChangeList) );
					}
					else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
						equipItem[i] = CharactorIcon.Initialize( target, functionName, 
						                                        CharactorIcon.Type.Disable, new EquipmentData(i),
						                                        Setting.UnitView.Position + Setting.UnitView.Grid * i, 
						                                        contents.transform, (controller != null) ? controller.gameObject : null, 
						                                        (mode != Mode.EquipChangeList) );
					} else if(mode == Mode.List){
						equipBox[i] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, new EquipmentData(i), Setting.ColorSet.Blue.c,
						                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * i);
					}
					else{
						equipItem[i] = CharactorIcon.Initialize( target, functionName, 
						                                        CharactorIcon.Type.EditDisable, new EquipmentData(i),
						                                        Setting.UnitView.PositionEdit + Setting.UnitView.GridEdit * (i-1), 
						                                        contents.transform, (controller != null) ? controller.gameObject : null, 
						                                        (mode != Mode.EquipChangeList) );
					}
					
					i++;
				}

				// Stops once slots 1 to 3 are filled (i reaches 4), so a fourth non-support entry
				// is never shown. Without a support, j=4 is never visited.
				if(i-1 >= 3) break;
			}

			// No support was found although supports are allowed, so slot 4 gets a SupportEmpty
			// placeholder.
			if(!isSupport && useSupport){
				if(mode == Mode.View){
					equipItem[4] = CharactorIcon.Initialize( target, functionName, 
					                                        CharactorIcon.Type.SupportEmpty, new EquipmentData(4),
					                                        Setting.UnitView.Position + Setting.UnitView.Grid * 3, 
					                                        contents.transform, (controller != null) ? controller.gameObject : null, 
					                                        (mode != Mode.EquipChangeList) );
				}
				else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
					equipItem[4] = CharactorIcon.Initialize( target, functionName, 
					                                        CharactorIcon.Type.SupportEmpty, new EquipmentData(4),
					                                        Setting.UnitView.Position + Setting.UnitView.Grid * 4, 
					                                        contents.transform, (controller != null) ? controller.gameObject : null, 
					                                        (mode != Mode.EquipChangeList) );
				} else if(mode == Mode.List){
					equipBox[4] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, new EquipmentData(4), Setting.ColorSet.Blue.c,
					                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * 4f);
				}
				else{
					equipItem[4] = CharactorIcon.Initialize( target, functionName, 
					                                        CharactorIcon.Type.EditSupportEmpty, new EquipmentData(4),
					                                        Setting.UnitView.PositionEdit + Setting.UnitView.GridEdit * 3, 
					                                        contents.transform, (controller != null) ? controller.gameObject : null, 
					                                        (mode != Mode.EquipChangeList) );
				}

				// During the tutorial up to the Skill phase the support slot cannot be pressed.
				// List mode is left out because there equipItem is null and the slot is an
				// equipBox.
				if(mode != Mode.List && mResource.User.tutorialMode <= TutorialController.Mode.Skill){
					equipItem[4].setDisable();
				}
			}
			else if(!useSupport){
				// With supports turned off, slot 4 shows Replace, except in Edit, which uses
				// EditSupportEmpty in both cases.
				if(mode == Mode.View){
					equipItem[4] = CharactorIcon.Initialize( target, functionName, 
					                                        CharactorIcon.Type.Replace, new EquipmentData(4),
					                                        Setting.UnitView.Position + Setting.UnitView.Grid * 3, 
					                                        contents.transform, (controller != null) ? controller.gameObject : null, 
					                                        (mode != Mode.EquipChangeList) );
				}
				else if(mode == Mode.Line || mode == Mode.LineWithoutLeader || mode == Mode.DummyLine || mode == Mode.ViewLine){
					equipItem[4] = CharactorIcon.Initialize( target, functionName, 
					                                        CharactorIcon.Type.Replace, new EquipmentData(4),
					                                        Setting.UnitView.Position + Setting.UnitView.Grid * 4, 
					                                        contents.transform, (controller != null) ? controller.gameObject : null, 
					                                        (mode != Mode.EquipChangeList) );
				} else if(mode == Mode.List){
					equipBox[4] = CharaBoxModule.Initialize(0, CharaBoxModule.Mode.Game, new EquipmentData(4), Setting.ColorSet.Blue.c,
					                                      contents.transform, Setting.UnitView.PositionList + Setting.UnitView.GridList * 4f);
				}
				else{
					equipItem[4] = CharactorIcon.Initialize( target, functionName, 
					                                        CharactorIcon.Type.EditSupportEmpty, new EquipmentData(4),
					                                        Setting.UnitView.PositionEdit + Setting.UnitView.GridEdit * 3, 
					                                        contents.transform, (controller != null) ? controller.gameObject : null, 
					                                        (mode != Mode.EquipChangeList) );
				}
				
				// The same tutorial rule as above; List is again excluded because it uses
				// equipBox.
				if(mode != Mode.List && mResource.User.tutorialMode <= TutorialController.Mode.Skill){
					equipItem[4].setDisable();
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the slots from the current fields without rerunning setFrame, so userData and mode
	/// stay as they were resolved. Unity defers Destroy until the end of the frame, so the old
	/// contents can briefly coexist with the new ones.
	/// </summary>
	public void setUpdate(){
		if(contents != null){
			Destroy(contents.gameObject);
		}

		setContents();
	}

	/// <summary>
	/// Indexes equipItem directly. i must name a slot that exists, such as 4 for the support. This
	/// cannot be used in List mode, where equipItem is unassigned.
	/// </summary>
	public void activeLight(int i){
		equipItem[i].setLight();
	}

	/// <summary>
	/// Same index rules as activeLight.
	/// </summary>
	public void disableLight(int i){
		equipItem[i].disableLight();
	}

	/// <summary>
	/// Skips null entries, such as the unused EquipList slots, and does nothing in List mode where
	/// equipItem stays null.
	/// </summary>
	public void setDisable(bool disable){
		if(equipItem == null) return;

		for(int i=0;i<equipItem.Length;i++){
			if(equipItem[i] == null) continue;

			if(disable)
				equipItem[i].setDisable();
			else equipItem[i].setActive();
		}
	}

	/// <summary>
	/// Acts only in List mode, calling setShow on each box that was created.
	/// </summary>
	public void setShow(){
		if(mode != Mode.List) return;
		if(mode == Mode.List && equipBox == null) return;

		foreach(CharaBoxModule box in equipBox){
			if(box != null){
				box.setShow();
			}
		}
	}
}
