/*
 * Creates a small laid-out box that shows a single text label. Initialize stores the parent,
 * position, text and mode, then setFrame places the object from a design setting, adds a tiled
 * background sprite and a label holding the text. The label's width comes from the text setting.
 * The label is kept in value so callers can change the text later.
 */
using UnityEngine;

public class KeyLabelBoxModule : mObject {
	public Mode mode;
	protected string text;
	public UILabel value;

	//base info
	public Vector3 position;
	public Transform parent;



	
	public enum Mode{
		Mini,
	}
	
	public
	static
	KeyLabelBoxModule Initialize (string text, Mode mode, Transform transform, Vector3 position) {
		GameObject go = new GameObject();
		KeyLabelBoxModule	popup = go.AddComponent<KeyLabelBoxModule>();
		popup.parent = transform;
		popup.text = text;
		popup.position = position;
		popup.mode = mode;
		popup.setFrame();
		return popup;
	}
	
	virtual protected
	void setFrame(){
		mLayout.setObject(gameObject,
		                  Setting.KeyLabelBox.Design.clone
		                  .set(position)
		                  .set(parent));
		//contents
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
		                           mLayout.setSprite(Setting.KeyLabelBox.Background.clone.set(transform)));
		value = mLayout.setLabelWidth(Setting.KeyLabelBox.Text,
		                              mLayout.setLabel(Setting.KeyLabelBox.Text.clone.set(text).set(transform)));

    }
}
