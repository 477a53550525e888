/*
 * Builds a front-most frame under the instance anchor from four tiled border sprites (left, right,
 * top and bottom), each with its own collider. It uses the Portrate or Landscape settings to match
 * the current orientation. Everything is set up inside setFrame, which Initialize calls once.
 */
using UnityEngine;
using System;


public class FrontModule : mObject {
	public static FrontModule Initialize() {
		GameObject g = new GameObject();
		FrontModule result = g.AddComponent<FrontModule>();

		result.setFrame();
		return result;
	}

	protected virtual void setFrame() {
		UIPanel panel = mLayout.setPanel(gameObject, Setting.Front.Design.clone.set(mResource.Instance.anchor));
		// Depth 1000 draws this panel above panels of lower depth. widgetsAreStatic tells NGUI
		// these widgets will not move, so it can skip rechecking their positions.
		panel.depth = 1000;
		panel.widgetsAreStatic = true;

		// When iOS7Check returns true, the panel is shifted by Setting.Main.AdjustiOS7Vector.
		if ( mUtil.iOS7Check() )
			panel.transform.localPosition = Setting.Main.AdjustiOS7Vector();

		if ( ! mResource.Instance.scene.isLandscape ) {
			UISprite left = mLayout.setSprite(Setting.Front.Portrate.LeftBack.clone.set(transform).set(UIBasicSprite.Type.Tiled));
			UISprite right = mLayout.setSprite(Setting.Front.Portrate.RightBack.clone.set(transform).set(UIBasicSprite.Type.Tiled));
			UISprite top = mLayout.setSprite(Setting.Front.Portrate.TopBack.clone.set(transform).set(UIBasicSprite.Type.Tiled));
			UISprite bottom = mLayout.setSprite(Setting.Front.Portrate.BottomBack.clone.set(transform).set(UIBasicSprite.Type.Tiled));
			
			// Each collider is sized to its sprite's scale and offset to z -600, which places it
			// well in front of colliders near z 0.
			mLayout.AddWidgetCollider(left.gameObject, Setting.Front.Portrate.LeftBack.scale, new Vector3(0, 0, -600));
			mLayout.AddWidgetCollider(right.gameObject, Setting.Front.Portrate.RightBack.scale, new Vector3(0, 0, -600));
			mLayout.AddWidgetCollider(top.gameObject, Setting.Front.Portrate.TopBack.scale, new Vector3(0, 0, -600));
			mLayout.AddWidgetCollider(bottom.gameObject, Setting.Front.Portrate.BottomBack.scale, new Vector3(0, 0, -600));
		} else {
			UISprite left = mLayout.setSprite(Setting.Front.Landscape.LeftBack.clone.set(transform).set(UIBasicSprite.Type.Tiled));
			UISprite right = mLayout.setSprite(Setting.Front.Landscape.RightBack.clone.set(transform).set(UIBasicSprite.Type.Tiled));
			UISprite top = mLayout.setSprite(Setting.Front.Landscape.TopBack.clone.set(transform).set(UIBasicSprite.Type.Tiled));
			UISprite bottom = mLayout.setSprite(Setting.Front.Landscape.BottomBack.clone.set(transform).set(UIBasicSprite.Type.Tiled));
			
			mLayout.AddWidgetCollider(left.gameObject, Setting.Front.Landscape.LeftBack.scale, new Vector3(0, 0, -600));
			mLayout.AddWidgetCollider(right.gameObject, Setting.Front.Landscape.RightBack.scale, new Vector3(0, 0, -600));
			mLayout.AddWidgetCollider(top.gameObject, Setting.Front.Landscape.TopBack.scale, new Vector3(0, 0, -600));
			mLayout.AddWidgetCollider(bottom.gameObject, Setting.Front.Landscape.BottomBack.scale, new Vector3(0, 0, -600));
		}
	}
}
