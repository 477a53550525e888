/*
 * Builds the page's footer navigation bar from Setting.Footer's left and right menus, keyed by
 * ModeData.Mode. setFrame draws the background for the current orientation and creates one
 * FooterButton per entry. Each button is stored in its entry's itemModule and routed by name to
 * setMode, which asks the controller to load the chosen mode. The remaining methods reach buttons
 * through the same dictionaries to change badges, selection, enabled state and highlight, so they
 * rely on setFrame having filled every itemModule. Lookups by key check the left menu first and
 * fall to the right only when the left has no usable button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class FooterModule : mObject {
	public PageController controller;

	/// <summary>
	/// These fields refer to the Setting.Footer dictionaries themselves, so the itemModule written
	/// into each entry is visible to anything else that reads those settings.
	/// </summary>
	public Dictionary<ModeData.Mode, MenuStructure> leftList;
	public Dictionary<ModeData.Mode, MenuStructure> rightList;

	public static FooterModule Initialize(PageController controller) {
		GameObject g = new GameObject();
		FooterModule result = g.AddComponent<FooterModule>();
		result.controller = controller;
		result.leftList = Setting.Footer.LeftMenu;
		result.rightList = Setting.Footer.RightMenu;

		result.setFrame();
		return result;
	}

	public virtual void setFrame() {
		if ( ! mResource.Instance.scene.isLandscape ) {
			mLayout.setObject(gameObject, Setting.Footer.Portrate.Design.clone.set(controller.transform));
			
			// Portrait stacks two tiled backgrounds, the first flipped vertically. It adds a
			// collider sized to the first background at z +1.
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically, mLayout.setSprite(Setting.Footer.Portrate.Background.clone.set(transform)));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Nothing, mLayout.setSprite(Setting.Footer.Portrate.Background2.clone.set(transform)));
			mLayout.AddWidgetCollider(gameObject, Setting.Footer.Portrate.Background.scale, new Vector3(0, 0, 1));
		}
		else {
			mLayout.setPanel(gameObject, Setting.Footer.Landscape.Design.clone.set(controller.transform));

			// Landscape uses one tiled background rotated 90 degrees about z and adds no collider.
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Nothing, new Vector3(0, 0, 90), mLayout.setSprite(Setting.Footer.Landscape.Background.clone.set(transform)));
		}

		if ( leftList.Count > 0 ) {
			int leftIndex = 0;
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in leftList ) {
				// A button starts selected when its mode is the current mode or the value
				// mResource.Mode.now returns for "Mode" with default 0. The guest flag and
				// controller are passed to each button. In portrait the position is leftIndex ×
				// Portrate.GridLeft + Portrate.LeftPosition, so index 1 sits one grid step from
				// the start.
				menuItem.Value.itemModule = FooterButton.Initialize(leftIndex, gameObject, "setMode", menuItem.Value.image, menuItem.Value.label, menuItem.Value.mode, (menuItem.Value.mode == mResource.Mode.mode || menuItem.Value.mode == mResource.Mode.now<ModeData.Mode>("Mode", 0)), mResource.User.isGuest, 0, transform, ! mResource.Instance.scene.isLandscape ? leftIndex * Setting.Footer.Portrate.GridLeft + Setting.Footer.Portrate.LeftPosition : leftIndex * Setting.Footer.Landscape.GridLeft + Setting.Footer.Landscape.LeftPosition, controller);

				// Badges: Other shows the number of new friend requests, Item shows the number of
				// unacquired items, and Shop shows a fixed 1 while isFukubiki holds and the scene
				// is not in smart path mode.
				if ( menuItem.Value.mode == ModeData.Mode.Other && mResource.User.newFriendRequest > 0 )
					menuItem.Value.itemModule.setBatch(mResource.User.newFriendRequest);

				if ( menuItem.Value.mode == ModeData.Mode.Shop && mResource.User.isFukubiki && ! mResource.Instance.scene.isSmartPath )
					menuItem.Value.itemModule.setBatch(1);

				if ( menuItem.Value.mode == ModeData.Mode.Item && mResource.User.unacquiredItem > 0 )
					menuItem.Value.itemModule.setBatch(mResource.User.unacquiredItem);

				leftIndex++;
			}
		}

		if ( rightList.Count > 0 ) {
			int rightIndex = 0;
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in rightList ) {
				menuItem.Value.itemModule = FooterButton.Initialize(rightIndex, gameObject, "setMode", menuItem.Value.image, menuItem.Value.label, menuItem.Value.mode, (menuItem.Value.mode == mResource.Mode.mode || menuItem.Value.mode == mResource.Mode.now<ModeData.Mode>("Mode", 0)), mResource.User.isGuest, 0, transform, ! mResource.Instance.scene.isLandscape ? rightIndex * Setting.Footer.Portrate.GridRight + Setting.Footer.Portrate.RightPosition: rightIndex * Setting.Footer.Landscape.GridRight + Setting.Footer.Landscape.RightPosition, controller);

				if ( menuItem.Value.mode == ModeData.Mode.Other && mResource.User.newFriendRequest > 0 )
					menuItem.Value.itemModule.setBatch(mResource.User.newFriendRequest);

				if ( menuItem.Value.mode == ModeData.Mode.Shop && mResource.User.isFukubiki )
					menuItem.Value.itemModule.setBatch(1);

				if ( menuItem.Value.mode == ModeData.Mode.Item && mResource.User.unacquiredItem > 0 )
					menuItem.Value.itemModule.setBatch(mResource.User.unacquiredItem);

				rightIndex++;
			}
		}
	}

	public void setMode(ModeData.Mode mode) {
		// Clicks are ignored while an animation runs or while the control flag is not enabled, and
		// None is never loaded.
		if ( mResource.Status.anime() || ! mResource.Status.chk(Setting.Flag.Control.Enable) ) 
			return;

		if ( mode == ModeData.Mode.None )
			return;
		
		controller.loadModule(mode);
	}

	/// <summary>
	/// Sets the badge count on the button for mode. A mode found in neither menu, or one without a
	/// built button, is ignored.
	/// </summary>
	public void setBatch(ModeData.Mode mode, int batch) {
		if ( leftList.ContainsKey(mode) && leftList[mode].itemModule != null )
			leftList[mode].itemModule.setBatch(batch);
		else if ( rightList.ContainsKey(mode) && rightList[mode].itemModule != null )
			rightList[mode].itemModule.setBatch(batch);
	}

	public void select(ModeData.Mode mode) {
		// Guests may select only modes listed in GuestMode, and other users only modes not in
		// Disablemode. A refused mode returns before unSelect, so the current selection stays as
		// it was.
		if ( mResource.User.isGuest && ! Setting.Page.GuestMode.Contains(mode) ) return;

		if ( ! mResource.User.isGuest && Setting.Page.Disablemode.Contains(mode) ) return;

		// Every button is cleared first, so at most one button ends up selected.
		unSelect();

		if ( leftList.ContainsKey(mode) && leftList[mode].itemModule != null )
			leftList[mode].itemModule.setSelect(true);
		else if ( rightList.ContainsKey(mode) && rightList[mode].itemModule != null )
			rightList[mode].itemModule.setSelect(true);
	}

	/// <summary>
	/// Calls every entry's itemModule without a null check, so this must run only after setFrame
	/// has built all buttons.
	/// </summary>
	public void unSelect() {
		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in leftList )
				menuItem.Value.itemModule.setSelect(false); 
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in rightList )
				menuItem.Value.itemModule.setSelect(false);
		}
	}

	/// <summary>
	/// This one-argument overload passes false, so it does the same as setDisable(mode, false).
	/// </summary>
	public void setDisable(ModeData.Mode mode) {
		if ( leftList.ContainsKey(mode) && leftList[mode].itemModule != null )
			leftList[mode].itemModule.setDisable(false);
		else if ( rightList.ContainsKey(mode) && rightList[mode].itemModule != null )
			rightList[mode].itemModule.setDisable(false);
	}

	public void setDisable(ModeData.Mode mode, bool disable) {
		if ( leftList.ContainsKey(mode) && leftList[mode].itemModule != null )
			leftList[mode].itemModule.setDisable(disable);
		else if ( rightList.ContainsKey(mode) && rightList[mode].itemModule != null )
			rightList[mode].itemModule.setDisable(disable);
	}

	public void setAllDisable() {
		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in leftList )
				menuItem.Value.itemModule.setDisable(true);
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in rightList )
				menuItem.Value.itemModule.setDisable(true);
		}
	}

	public void setAllEnable() {
		// In demo mode the buttons are not re-enabled, so an earlier setAllDisable stays in
		// effect.
		if ( mResource.Instance.scene.DemoMode ) return;

		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in leftList )
				menuItem.Value.itemModule.setDisable(false); 
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in rightList )
				menuItem.Value.itemModule.setDisable(false);
		}
	}

	/// <summary>
	/// Highlights the first entry whose mode matches, searching left before right; disableLight
	/// reverses it through the same search order.
	/// </summary>
	public void activeLight(ModeData.Mode mode) {
		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in leftList ) {
				if ( menuItem.Value.mode == mode ) {
					menuItem.Value.itemModule.setLight();
					return;
				}
			}
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in rightList ) {
				if ( menuItem.Value.mode == mode ) {
					menuItem.Value.itemModule.setLight();
					return;	
				}
			}
		}
	}

	public void disableLight(ModeData.Mode mode) {
		if ( leftList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in leftList ) {
				if ( menuItem.Value.mode == mode ) {
					menuItem.Value.itemModule.disableLight();
					return;
				}
			}
		}

		if ( rightList.Count > 0 ) {
			foreach ( KeyValuePair<ModeData.Mode, MenuStructure> menuItem in rightList ) {
				if ( menuItem.Value.mode == mode ) {
					menuItem.Value.itemModule.disableLight();
					return;
				}
			}
		}
	}

	/// <summary>
	/// One footer menu entry, holding the icon name, the mode it selects, and the FooterButton that
	/// setFrame builds for it.
	/// </summary>
	public class MenuStructure {
		public string image;
		/// <summary>
		/// The getter calls Localization.Get on labelValue at every read, so the stored value is
		/// the key and the displayed text is looked up fresh each time.
		/// </summary>
		public string label { get { return Localization.Get(labelValue); } set { labelValue = value; } }
		public ModeData.Mode mode;

		public string labelValue;
		public FooterButton itemModule;

		public MenuStructure(string image, string label, ModeData.Mode mode) {
			// Assigning through the label setter stores the constructor argument in labelValue.
			this.label = label;
			this.image = image;
			this.mode = mode;
		}
	}
}
