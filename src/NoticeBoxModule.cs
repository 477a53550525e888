/*
 * Creates a small notice box. Initialize makes a host object, stores the text, mode, parent and
 * position, and calls setFrame once. setFrame lays out the object, a tiled background sprite and a
 * label holding the text, whose width is then set from the text design.
 */
using UnityEngine;

public class NoticeBoxModule : mObject
{
	public enum Mode
	{
		Mini
	}

	public Mode				mode;

	protected string		text;

	public UILabel		value;

	public Vector3			position;
	public Transform		parent;

	public static NoticeBoxModule Initialize( string text, Mode mode, Transform transform, Vector3 position )
	{
		GameObject g =	new GameObject();
		NoticeBoxModule s = g.AddComponent<NoticeBoxModule>();
		s.parent =		transform;

		s.text = text;

		s.position =	position;

		s.mode =		mode;

		s.setFrame();
		return s;
	}

	protected virtual void setFrame()
	{
		mLayout.setObject(
			gameObject,
			Setting.NoticeBox.Design.clone.set( position ).set( parent ) );

		mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.NoticeBox.Background.clone.set( base.transform ) ) );

		value = mLayout.setLabelWidth( Setting.NoticeBox.Text, mLayout.setLabel( Setting.NoticeBox.Text.clone.set( text ).set( base.transform ) ) );
	}
}
