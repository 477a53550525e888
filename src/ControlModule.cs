/*
 * Lays out a page's control menu buttons from two caller-supplied dictionaries, left and right,
 * keyed by ModeData.ControlMode. setFrame creates one GenericButton per entry, stores it back in
 * the entry's itemModule, and routes its clicks by the name "setControl" to the target object.
 * setText, setState, activeLight and disableLight find the first entry whose mode matches,
 * searching the left list before the right, and act on that entry's button. The left list's Back
 * entry gets no button in portrait and is skipped by every lookup in both orientations.
 */
using UnityEngine;
using System.Collections.Generic;


public class ControlModule : mObject {
	public PageController controller;
	public GameObject target;
	public Transform parent;

	/// <summary>
	/// The dictionaries are enumerated in their iteration order, which fixes each button's index
	/// and therefore its position.
	/// </summary>
	public Dictionary<ModeData.ControlMode, MenuStructure> leftList;
	public Dictionary<ModeData.ControlMode, MenuStructure> rightList;

	public static ControlModule Initialize(GameObject UIParent, Transform Parent, PageController Manager, Dictionary<ModeData.ControlMode, MenuStructure> LeftMenu, Dictionary<ModeData.ControlMode, MenuStructure> RightMenu) {
		GameObject g = new GameObject();
		ControlModule result = g.AddComponent<ControlModule>();
		result.controller = Manager;
		result.parent = Parent;
		result.target = UIParent;
		result.leftList = LeftMenu;
		result.rightList = RightMenu;

		// All fields must be assigned before setFrame, which reads every one of them.
		result.setFrame();
		return result;
	}

	public virtual void setFrame() {
		// Portrait uses a plain object plus a widget collider, while landscape uses a panel and
		// adds no collider.
		if ( ! mResource.Instance.scene.isLandscape )
			mLayout.setObject(gameObject, Setting.Control.Portrate.Design.clone.set(parent));
		else mLayout.setPanel(gameObject, Setting.Control.Landscape.Design.clone.set(parent));

		if ( ! mResource.Instance.scene.isLandscape ) {
			mLayout.AddWidgetCollider(gameObject, Setting.Control.Portrate.Collider.scale);
		}

		if ( ! mResource.Instance.scene.isLandscape ) {
			if ( leftList.Count > 0 ) {
				int leftIndex = 0;
				foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in leftList ) {
					// Back is skipped before leftIndex is incremented, so the remaining buttons
					// stay packed without a gap. With entries Back, A, B, button A takes index 0
					// and B takes index 1.
					if ( menuItem.Key == ModeData.ControlMode.Back )
						continue;

					// Position is index times spacing plus the list's start, with the spacing
					// chosen per entry from isDouble. The button at index 2 sits at 2 × GridLeft +
					// LeftPosition, or at 2 × GridLeftDouble + LeftPosition if that entry is
					// double.
					menuItem.Value.itemModule = GenericButton.Initialize(
						leftIndex, target, "setControl",
						menuItem.Value.image, menuItem.Value.label,
						menuItem.Value.mode, GenericButton.Mode.Menu,
						menuItem.Value.color, false, transform,
						leftIndex * (menuItem.Value.isDouble ? Setting.Control.Portrate.GridLeftDouble : Setting.Control.Portrate.GridLeft) + Setting.Control.Portrate.LeftPosition);

					leftIndex++;
				}
			}

			if ( rightList.Count > 0 ) {
				int rightIndex = 0;
				foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in rightList ) {
					menuItem.Value.itemModule = GenericButton.Initialize(
						rightIndex, target, "setControl", 
						menuItem.Value.image, menuItem.Value.label,
						menuItem.Value.mode, GenericButton.Mode.Menu,
						menuItem.Value.color, false, transform,
						rightIndex * (menuItem.Value.isDouble ? Setting.Control.Portrate.GridRightDouble : Setting.Control.Portrate.GridRight) + Setting.Control.Portrate.RightPosition);

					rightIndex++;
				}
			}
		}
		else {
			// Landscape uses LandMenu button mode and the Landscape grid values, and it also
			// builds a button for the left Back entry.
			if ( leftList.Count > 0 ) {
				int leftIndex = 0;
				foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in leftList ) {
					menuItem.Value.itemModule = GenericButton.Initialize(
						leftIndex, target, "setControl",
						menuItem.Value.image, menuItem.Value.label,
						menuItem.Value.mode, GenericButton.Mode.LandMenu,
						menuItem.Value.color, false, transform,
						leftIndex * (menuItem.Value.isDouble ? Setting.Control.Landscape.GridLeftDouble : Setting.Control.Landscape.GridLeft) + Setting.Control.Landscape.LeftPosition);

					leftIndex++;
				}
			}

			if ( rightList.Count > 0 ) {
				int rightIndex = 0;
				foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in rightList ) {
					menuItem.Value.itemModule = GenericButton.Initialize(
						rightIndex, target, "setControl", 
						menuItem.Value.image, menuItem.Value.label,
						menuItem.Value.mode, GenericButton.Mode.LandMenu,
						menuItem.Value.color, false, transform,
						rightIndex * (menuItem.Value.isDouble ? Setting.Control.Landscape.GridRightDouble : Setting.Control.Landscape.GridRight) + Setting.Control.Landscape.RightPosition);

					rightIndex++;
				}
			}
		}
	}

	/// <summary>
	/// Matches on the entry's mode rather than the dictionary key. An entry with a null label is
	/// passed over and the search continues, into the right list if needed. After the text is set,
	/// the label width is recomputed.
	/// </summary>
	public void setText(ModeData.ControlMode mode, string text) {
		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in leftList ) {
				if ( menuItem.Key == ModeData.ControlMode.Back ) continue;

				if ( menuItem.Value.mode == mode && menuItem.Value.itemModule.label != null ) {
					menuItem.Value.itemModule.label.text = text;
					mLayout.setLabelWidth(1, Setting.GenericButton.LandMenu.Button.labelDesign, menuItem.Value.itemModule.label);
					return;
				}
			}
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in rightList ) {
				if ( menuItem.Value.mode == mode && menuItem.Value.itemModule.label != null ) {
					menuItem.Value.itemModule.label.text = text;
					mLayout.setLabelWidth(1, Setting.GenericButton.LandMenu.Button.labelDesign, menuItem.Value.itemModule.label);
					return;
				}
			}
		}
	}

	/// <summary>
	/// display true enables the button and false disables it, because setDisable receives the
	/// negation. Only the first matching entry changes.
	/// </summary>
	public void setState(ModeData.ControlMode setting, bool display) {
		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in leftList ) {
				if ( menuItem.Key == ModeData.ControlMode.Back ) continue;

				if ( menuItem.Value.mode == setting ) {
					menuItem.Value.itemModule.setDisable(! display);
					return;
				}
			}
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in rightList ) {
				if ( menuItem.Value.mode == setting ) {
					menuItem.Value.itemModule.setDisable(! display);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Turns on the highlight of the first button whose entry mode matches; disableLight below
	/// reverses it through the same search order.
	/// </summary>
	public void activeLight(ModeData.ControlMode mode) {
		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in leftList ) {
				if ( menuItem.Key == ModeData.ControlMode.Back ) continue;

				if ( menuItem.Value.mode == mode ) {
					menuItem.Value.itemModule.setLight();
					return;
				}
			}
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in rightList ) {
				if ( menuItem.Value.mode == mode ) {
					menuItem.Value.itemModule.setLight();
					return;
				}
			}
		}
	}

	public void disableLight(ModeData.ControlMode mode) {
		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in leftList ) {
				if ( menuItem.Key == ModeData.ControlMode.Back ) continue;

				if ( menuItem.Value.mode == mode ) {
					menuItem.Value.itemModule.disableLight();
					return;
				}
			}
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.ControlMode, MenuStructure> menuItem in rightList ) {
				if ( menuItem.Value.mode == mode ) {
					menuItem.Value.itemModule.disableLight();
					return;
				}
			}
		}
	}
}
