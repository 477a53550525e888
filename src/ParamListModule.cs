/*
 * Shows six character attributes as rows of icon, name and value, reading the player's or the
 * tower's character data. The Initialize overloads fill defaults (slot -1, no comparison data,
 * support on) and all reach the full version, which stores its arguments and calls setFrame.
 * setFrame picks the character and lays out the frame, then setContents builds the rows for the
 * chosen type. setUpdate throws the rows away and runs setContents again against the same
 * character.
 */
using UnityEngine;

public class ParamListModule : mObject
{
	public enum Type
	{
		Normal,
		Mini,
		MiniDiff,
		Select,
		TowerSelect
	}

	protected PageController	controller;

	public Type				type;

	protected int			number;
	protected mLayout.LinePosition line;

	protected Color			color;
	protected Color			labeColor;
	protected Color			pointColor;

	protected string		label;

	protected bool			useSupport;

	protected string		text;

	protected GameObject	contents;

	public UILabel[]		value;

	public Vector3			position;
	public Transform		parent;

	protected CharaData		userData;
	public CharaData		diffData;

	/// <summary>
	/// number below zero means the current character, otherwise an index into the character list;
	/// diffData is read only by MiniDiff.
	/// </summary>
	public static ParamListModule Initialize( Type type, Color color, int num, CharaData diffData, mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller, bool useSupport )
	{
		GameObject g =	new GameObject();
		ParamListModule s = g.AddComponent<ParamListModule>();

		s.type = type;

		s.number = num;
		s.diffData = diffData;

		s.useSupport = useSupport;

		s.controller = controller;
		s.line =		line;
		s.parent =		transform;
		s.color =		color;
		s.position =	position;
		s.setFrame();
		return s;
	}

	public static ParamListModule Initialize( Type type, Color color, int num, CharaData diffData, mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller )
	{
		return Initialize( type, color, num, diffData, line, transform, position, controller, true );
	}

	public static ParamListModule Initialize( Type type, Color color, int num, mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller, bool useSupport )
	{
		return Initialize( type, color, num, null, line, transform, position, controller, useSupport );
	}

	public static ParamListModule Initialize( Type type, Color color, int num, mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller )
	{
		return Initialize( type, color, num, null, line, transform, position, controller );
	}

	/// <summary>
	/// Uses slot -1, so the current character is the one compared against diffData.
	/// </summary>
	public static ParamListModule Initialize( Type type, Color color, CharaData diffData, mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller )
	{
		return Initialize( type, color, -1, diffData, line, transform, position, controller );
	}

	public static ParamListModule Initialize( Type type, Color color, mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller )
	{
		return Initialize( type, color, -1, null, line, transform, position, controller );
	}

	public static ParamListModule Initialize( Color color, mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller )
	{
		return Initialize( Type.Normal, color, line, transform, position, controller );
	}

	/// <summary>
	/// TowerSelect reads tower data and is then rewritten to Select, so setContents and setUpdate
	/// only ever see Select.
	/// </summary>
	protected virtual void setFrame()
	{
		if ( type == Type.TowerSelect )
		{
			type = Type.Select;
			if ( number < 0 )
			{
				userData = mResource.Tower.chara;
			}
			else
			{
				userData = mResource.Tower.charaData[ number ];
			}
		}
		else
		{
			if ( number < 0 )
			{
				userData = mResource.User.chara;
			}
			else
			{
				userData = mResource.User.charaData[ number ];
			}
		}

		// Mini and MiniDiff share the mini frame; only their contents differ.
		if ( type == Type.Normal || type == Type.Select )
		{
			mLayout.setObject(
				gameObject,
				Setting.ParamList.Design.clone.set( position ).set( parent ) );
		}
		else if ( type == Type.Mini )
		{
			mLayout.setObject(
				gameObject,
				Setting.MiniParamList.Design.clone.set( position ).set( parent ) );
		}
		else if ( type == Type.MiniDiff )
		{
			mLayout.setObject(
				gameObject,
				Setting.MiniParamList.Design.clone.set( position ).set( parent ) );
		}
		setContents();
	}

	protected virtual void setContents()
	{
		if ( type == Type.Normal || type == Type.Select )
		{
			contents = mLayout.setObject(
				Setting.ParamList.Contents.clone.set( base.transform ) );

			// Seven slots so attributes 1 to 6 index directly; slot 0 stays null.
			value = new UILabel[ 7 ];

			// Each row takes its position, frame, icon, name and colors from tables indexed by the
			// attribute number i.
			for ( int i = 1; i <= 6; i++ )
			{
				GameObject itemPanel = mLayout.setObject(
					Setting.ParamList.Item.clone.set( contents.transform ).set( Setting.ParamList.Position[i] ) );

				mLayout.setSprite(
					Setting.ParamList.Frame.clone.set( itemPanel.transform ).set( mParams.attributionColor[i] ) );

				mLayout.setSprite(
					Setting.ParamList.Icon.clone.set( itemPanel.transform ).set( mParams.attributionColor[i] ).set( Setting.ParamList.IconName[i] ) );

				mLayout.setLabelWidth( 1.0f, Setting.ParamList.Label,
					mLayout.setLabel(
						Setting.ParamList.Label.clone.set( itemPanel.transform ).set( Localization.Get(Setting.ParamList.Name[i]) ).set( mParams.attributionColor[i] ) ) );

				// Select scales each value by staminaReduce and truncates: 120 at a factor of 0.75
				// shows 90. Normal shows the value unscaled.
				value[i] = mLayout.setLabelWidth( 1.0f, Setting.ParamList.Top,
					mLayout.setLabel(
						Setting.ParamList.Top.clone.set( number < 0 ? "" + (int)( userData.getParam((mParams.Attribution)i, false, useSupport) * ( type == Type.Select ? mResource.User.staminaReduce() : 1.0f ) ) : "" + (int)( userData.getParam((mParams.Attribution)i, false, useSupport) * ( type == Type.Select ? mResource.User.staminaReduce() : 1.0f ) ) ).set( mParams.attributionColor[i] ).set( itemPanel.transform ) ) );
			}
		}
		else if ( type == Type.Mini )
		{
			contents = mLayout.setObject(
				Setting.ParamList.Contents.clone.set( base.transform ) );

			value = new UILabel[ 7 ];

			for ( int i = 1; i <= 6; i++ )
			{
				GameObject itemPanel = mLayout.setObject(
					Setting.MiniParamList.Item.clone.set( contents.transform ).set( Setting.MiniParamList.Position[i] ) );

				mLayout.setSprite(
					Setting.MiniParamList.Frame.clone.set( itemPanel.transform ).set( mParams.attributionColor[i] ) );

				mLayout.setSprite(
					Setting.MiniParamList.Icon.clone.set( itemPanel.transform ).set( mParams.attributionColor[i] ).set( Setting.ParamList.IconName[i] ) );

				// Mini shows the raw value without scaling.
				value[i] = mLayout.setLabelWidth( 1.0f, Setting.ParamList.Label,
					mLayout.setLabel(
						Setting.MiniParamList.Top.clone.set( number < 0 ? "" + userData.getParam((mParams.Attribution)i, false, useSupport) : "" + userData.getParam((mParams.Attribution)i, false, useSupport) ).set( mParams.attributionColor[i] ).set( itemPanel.transform ) ) );
			}
		}
		else if ( type == Type.MiniDiff )
		{
			contents = mLayout.setObject(
				Setting.ParamList.Contents.clone.set( base.transform ) );

			value = new UILabel[ 7 ];

			for ( int i = 1; i <= 6; i++ )
			{
				int user = number < 0 ? userData.getParam((mParams.Attribution)i, false, useSupport) : userData.getParam((mParams.Attribution)i, false, useSupport);
				// MiniDiff needs diffData set; its value is what the label shows, while user only
				// decides the arrow.
				int diff = diffData.getParam((mParams.Attribution)i, false, useSupport);

				GameObject itemPanel = mLayout.setObject(
					Setting.MiniParamList.Item.clone.set( contents.transform ).set( Setting.MiniParamList.Position[i] ) );

				mLayout.setSprite(
					Setting.MiniParamList.Frame.clone.set( itemPanel.transform ).set( mParams.attributionColor[i] ) );

				mLayout.setSprite(
					Setting.MiniParamList.Icon.clone.set( itemPanel.transform ).set( mParams.attributionColor[i] ).set( Setting.ParamList.IconName[i] ) );

				// Up arrow when the compared value is higher, down when lower, none when equal:
				// user 40 and diff 45 draw an up arrow.
				if ( diff - user > 0 )
				{
					UISprite ArrowUp = mLayout.setSprite(
						Setting.MiniParamList.Arrow.clone.set( itemPanel.transform ).set( Setting.MiniParamList.UpColor ) );

					ArrowUp.transform.localEulerAngles = Setting.MiniParamList.UpAngle;
				}
				else if ( diff - user < 0 )
				{
					UISprite ArrowDown = mLayout.setSprite(
						Setting.MiniParamList.Arrow.clone.set( itemPanel.transform ).set( Setting.MiniParamList.DownColor ) );

					ArrowDown.transform.localEulerAngles = Setting.MiniParamList.DownAngle;
				}

				value[i] = mLayout.setLabelWidth( 1.0f, Setting.ParamList.Label,
					mLayout.setLabel(
						Setting.MiniParamList.Top.clone.set( "" + diff ).set( mParams.attributionColor[i] ).set( itemPanel.transform ) ) );
			}
		}
	}

	/// <summary>
	/// Rebuilds the rows so that changed values of the same character show. The character is not
	/// looked up again. Destroy removes the old rows only at the end of the frame, so both sets
	/// exist briefly.
	/// </summary>
	public void setUpdate()
	{
		if ( contents != null )
		{
			Destroy( contents.gameObject );
		}

		setContents();
	}
}
