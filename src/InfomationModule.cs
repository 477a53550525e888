/*
 * Builds and drives an information panel with a background, a title label, a text label, a
 * circular artist button and a hidden treasure counter, placed under the controller's button layer
 * in a portrait or landscape design. Initialize creates the host object, stores the controller and
 * calls setFrame. setFrame creates every label, button and treasure reference, so it must run
 * before the other methods. set and msg stop the running text coroutine, store a new string in
 * label and restart animationProcess, which copies label into the text label. clear stops it and
 * empties both.
 */
using UnityEngine;
using System.Collections;

#region class InfomationModule
public class InfomationModule : mObject
{
	#region member val
	protected PageController controller;
	protected UILabel text;
	protected UILabel title;
	protected GameObject treasureContent;
	protected UILabel treasureLabel;

	protected string label;
	protected GenericButton artistButton;
	#endregion

	public InfomationModule() { }

	public static InfomationModule Initialize( PageController controller )
	{
		GameObject gameObject = new GameObject();
		InfomationModule item = gameObject.AddComponent<InfomationModule>();
		item.controller = controller;
		item.setFrame();
		return item;
	}

	/// <summary>
	/// Does nothing until setFrame has created text. Otherwise it blanks the visible label between
	/// deactivating and reactivating its object, and leaves label and any running coroutine
	/// untouched.
	/// </summary>
	public virtual void reset()
	{
		if( text == null ) {
			return;
		}

		text.cachedGameObject.SetActive(false);
		text.text = string.Empty;
		text.cachedGameObject.SetActive(true);
	}

	// Funtions
	public void sub( string text )
	{
		// The width rule from Setting.Infomation.Title is applied again after the text changes,
		// and the returned label is stored back into title.
		title.text = text;
		title = mLayout.setLabelWidth( Setting.Infomation.Title, title );
		if( artistButton.cachedGameObject.activeSelf ) {
			artistButton.cachedGameObject.SetActive(false);
		}
	}

	public virtual void set( string text, params string[] arg )
	{
		if( artistButton.cachedGameObject.activeSelf ) {
			artistButton.cachedGameObject.SetActive(false);
		}
		// Stopping by name before starting keeps a single animationProcess per message. The string
		// form of StopCoroutine only halts coroutines started with the same string, which is why
		// StartCoroutine also uses the name.
		StopCoroutine("animationProcess");
		// The argument is a key suffix: for text "Win" and arg {"3"}, the string found under
		// "Explain_Win" has its {0} replaced by "3".
		label = string.Format( Localization.Get( "Explain_" + text ), arg );
		StartCoroutine("animationProcess");
	}
	
	public virtual void msg( string text )
	{
		if( artistButton.cachedGameObject.activeSelf ) {
			artistButton.cachedGameObject.SetActive(false);
		}
		StopCoroutine("animationProcess");
		// Shows the string as given, with no localization lookup or formatting.
		label = text;   
		StartCoroutine("animationProcess");
	}

	public virtual void clear()
	{
		StopCoroutine("animationProcess");
		label = string.Empty;
		text.text = string.Empty;

		// Also ends any other coroutine this component started, not just the text one.
		StopAllCoroutines();
	}


	public void artist()
	{
		// Both artist overloads do nothing in a smart-path scene. This one only hides the button.
		if( mResource.Instance.scene.isSmartPath ) {
			return;
		}

		if( artistButton.cachedGameObject.activeSelf ) {
			artistButton.cachedGameObject.SetActive(false);
		}
	}
	public void artist( GameObject target, string function )
	{
		if( mResource.Instance.scene.isSmartPath ) {
			return;
		}
		// The button is wired to call function on target. A later sub, set or msg hides it again.
		artistButton.target = target;
		artistButton.functionName = function;
		artistButton.cachedGameObject.SetActive(true);
	}

	protected virtual void setFrame()
	{
		if( !mResource.Instance.scene.isLandscape ) {
			mLayout.setObject( gameObject, Setting.Infomation.Portrate.Design.clone.set( controller.buttonLayer.transform ) );
		}
		else {
			mLayout.setObject( gameObject, Setting.Infomation.Landscape.Design.clone.set( controller.buttonLayer.transform ) );
		}
		mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.Infomation.Background.clone.set( transform ) ) );
		title = mLayout.setLabelWidth( Setting.Infomation.Title, mLayout.setLabel( Setting.Infomation.Title.clone.set( string.Empty ).set( transform ) ) );
		text = mLayout.setLabel( Setting.Infomation.Text.clone.set( string.Empty ).set( transform ) );

		// artist
		artistButton = GenericButton.Initialize(
			0,
			gameObject, "setArtist",
			Setting.Infomation.Artist.name,
			Setting.Infomation.Artist.name,
			null,
			GenericButton.Mode.Circle,
			Setting.Infomation.Artist.color,
			false,
			transform,
			Setting.Infomation.Artist.position
		);
		// The treasure group is created inactive and stays hidden until setTreasure is called.
		treasureContent = mLayout.setObject( Setting.Infomation.Treasure.Design.clone.set( transform ).set( false ) );
		treasureLabel = mLayout.setLabel( Setting.Infomation.Treasure.Label.clone.set( "0" ).set( treasureContent.transform ) );
		mLayout.setSprite( Setting.Infomation.Treasure.Icon.clone.set( treasureContent.transform ) );

		// Collider
		mLayout.AddWidgetCollider( gameObject, Setting.Infomation.Background.scale );
	}

	public void setTreasure( int count )
	{
		// Converts the count to text, so 5 becomes "5", and shows the group if it is hidden.
		treasureLabel.text = string.Empty + count;
		if( !treasureContent.activeSelf ) {
			treasureContent.SetActive( true );
		}
	}

	public void unsetTreasure()
	{
		treasureContent.SetActive( false );
	}
	#region animation process
	protected virtual IEnumerator animationProcess()
	{
		// The base version shows label at once in a single step. Overrides can reveal it over
		// several frames.
		text.text = label;
		yield break;
	}
	#endregion
}
#endregion
