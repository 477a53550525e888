/*
 * Builds the page header, made of a tiled background and, in portrait for signed-in users, a label
 * with the user name. reset refreshes that label from mResource.User.
 */
using UnityEngine;


public class HeaderModule : mObject {
	protected PageController controller;

	/// <summary>
	/// Stays null for guests and in landscape, in which case reset does nothing.
	/// </summary>
	public UILabel userName;
	public static HeaderModule Initialize(PageController controller) {
		GameObject g = new GameObject();
		HeaderModule result = g.AddComponent<HeaderModule>();
		result.controller = controller;

		result.setFrame();
		return result;
	}

	public virtual void reset() {
		if ( userName == null )
			return;

		// The label is deactivated before its text changes and reactivated only for users who are
		// not guests.
		userName.cachedGameObject.SetActive(false);

		userName.text = mResource.User.name;
		userName.cachedGameObject.SetActive(! mResource.User.isGuest);
	}

	protected virtual void setFrame() {
		if ( ! mResource.Instance.scene.isLandscape ) {
			mLayout.setObject(gameObject, Setting.Header.Portrate.Design.clone.set(controller.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.Header.Portrate.Background.clone.set(transform)));

			if ( mResource.Instance.scene.isSmartPath ) {
				// In smart path mode the name gets an "[SP] " prefix and its own position.
				if ( ! mResource.User.isGuest )
					userName = mLayout.setLabel(Setting.Header.Portrate.UserLabel.clone.set("[SP] " + mResource.User.name).set(Setting.Header.Portrate.Position).set(transform));
			} else {
				if ( ! mResource.User.isGuest )
					userName = mLayout.setLabel(Setting.Header.Portrate.UserLabel.clone.set(mResource.User.name).set(transform));
			}

			// The collider covers the background, offset 5 along z from the background's position.
			mLayout.AddWidgetCollider(gameObject, Setting.Header.Portrate.Background.scale, Setting.Header.Portrate.Background.position + new Vector3(0, 0, 5));
		}
		else {
			mLayout.setObject(gameObject, Setting.Header.Landscape.Design.clone.set(controller.transform));

			// Landscape rotates the background -90 degrees about z, the opposite of the footer's
			// +90.
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Nothing, new Vector3(0, 0, -90), mLayout.setSprite(Setting.Header.Landscape.Background.clone.set(transform)));
		}
	}
}
