/*
 * A base component for touchable items, plus shared static pools of prebuilt icon and box widgets.
 * OnPress and OnDrag receive touch messages and forward them to an optional scroll view and
 * gesture watcher. Control-enable flags then gate the press, and it is turned into clickDown,
 * clickUp and clickExec, or into sendLong after Setting.Main.LongPressTime; subclasses fill in
 * these virtual hooks. The pools are built by IconObjectPool and BoxObjectPool, handed out in
 * rotation by the Dequeue methods, attached with the Start methods and reset with the End methods.
 * BoxObjectPool parents its widgets under IconPoolRoot, so IconObjectPool must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region class ItemModule
public class ItemModule : mObject
{
	#region member val
	protected Controller controller;
	public BoxCollider col;
	/// <summary>
	/// Becomes the four-digit prefix that setNameNumber adds to the object name.
	/// </summary>
	protected int secNumber;
	public GameObject target;
	public string functionName;
	public bool isWindow;
	public Transform parent;
	public Vector3 position;
	public UIDragScrollView scrollPanel;
	public mGestureWatcher gestureWatcher;
	/// <summary>
	/// Set on the first press and never cleared here. Every later press and release therefore
	/// reuses the nowPos captured that first time.
	/// </summary>
	public bool posFlag;
	public Vector3 nowPos;

	// effect BG
	protected UISprite effectFGSprite;
	protected EffectController<Flash> effectFG;

	// appear effect
	protected UISprite appearFGSprite;
	protected EffectController<Lighting> appearFG;

	// touch effect
	protected UISprite touchFGSprite;
	protected EffectController<TouchAppear> touchFG;

	protected bool isLongPress;

	/// <summary>
	/// Static, so every ItemModule shares one icon pool and one box pool.
	/// </summary>
	public static GameObject IconPoolRoot;	
	public static Queue<IconPoolStructure> IconPool;
	public static GameObject BoxPoolRoot;	
	public static Queue<BoxPoolStructure> BoxPool;
#endregion

	public ItemModule() { }

	public virtual void send()
	{
		// Plays the controller's click sound, or "Click01" when no controller was given.
		if( controller != null ) {
			mResource.Audio.audioPlay( controller.sClick() );
		}
		else {
			mResource.Audio.audioPlay( "Click01" );
		}
	}
	public virtual void sendLong()
	{ }

	public virtual void clickDown()
	{ }
	public virtual void clickUp()
	{ }
	public virtual void clickExec()
	{ }

	void OnPress( bool isDown )
	{
		// The first press records the resting position, and any other event restores it. With
		// nowPos (0,0,0) and PressedMove (0,-2,0), a press shows the item at (0,-2,0) and a
		// release puts it back at (0,0,0).
		if( isDown && !posFlag ) {
			nowPos = cachedTransform.localPosition;
			posFlag = true;
		}
		else {
			cachedTransform.localPosition = nowPos;
		}

		// Forwarded before the gating checks, so the scroll view still scrolls while controls are
		// disabled.
		if( scrollPanel != null ) {
			scrollPanel.SendMessage("OnPress", isDown );
		}

		// コントロールの有無
		if(!isWindow && mResource.Mode.mode != ModeData.Mode.Game && !mResource.Status.chk(Setting.Flag.Control.Enable)) {
			return;
		}
		if(!isWindow && mResource.Mode.mode == ModeData.Mode.Game && !mResource.Status.chk(Setting.Flag.Control.EnableGame)) {
			return;
		}
		if( mResource.NetworkController != null && mResource.NetworkController.isKilling ) {
			return;
		}
		if( isWindow && !mResource.Status.chk(Setting.Flag.Control.EnableWindow)) {
			return;
		}
		if( enabled == false ) {
			return;
		}
		// Check gesture status
		if( gestureWatcher != null ) {
			gestureWatcher.SendMessage( "OnPress", isDown );
		}

		mControl.touch( isDown );

		if( isDown ) {
			isLongPress = false;
			// If the release arrives before this delay, the invoke is cancelled and the press
			// counts as a click. Otherwise LongPressInvoke sets isLongPress and the release no
			// longer runs clickExec.
			Invoke( "LongPressInvoke", Setting.Main.LongPressTime );
			clickDown();
			cachedTransform.localPosition = nowPos + Setting.Page.PressedMove;
		} 
		else {
			if( IsInvoking("LongPressInvoke") ) {
				CancelInvoke("LongPressInvoke");
			}

			clickUp();
			// clickExec runs only when no long press fired and the "OnDrag" status flag is not
			// set.
			if( !isLongPress && !mResource.Status.chk( "OnDrag" )) {
				clickExec();
			}
		}

		mControl.drag( isDown );
	}

	void OnDrag( Vector2 delta )
	{
		mControl.drag( delta );

		// 長押し判定をキャンセル
		if( IsInvoking("LongPressInvoke") ) {
			CancelInvoke("LongPressInvoke");
		}
        
		if( scrollPanel != null ) {
			scrollPanel.SendMessage("OnDrag", delta );
		}
	}

	public void LongPressInvoke()
	{
		isLongPress = true;
		sendLong();
	}

    /// <summary>
    /// Creates the item disabled, so OnPress ignores it until something enables it. parent and
    /// position are only stored; this method neither reparents nor moves the object.
    /// </summary>
    public static ItemModule Initialize( int num, GameObject target, string functionName, Transform transform, Vector3 position, PageController controller )
    {
        GameObject gameObject = new GameObject();
        ItemModule item = gameObject.AddComponent<ItemModule>();
		item.controller = controller;
        item.enabled = false;
        item.secNumber = num;
        item.target = target;
        item.functionName = functionName;
        item.parent = transform;
        item.position = position;
        return item;
    }

	public void setWindowMode( bool isWindow )
	{
		this.isWindow = isWindow;
	}
    protected virtual void setFrame()
    { }

	protected virtual void setNameNumber()
	{
		// For secNumber 7 and name "Item", the result is "0007_Item".
		name = string.Format("{0:D4}_" + name, secNumber );
	}

	public virtual void set( UIDragScrollView panel )
	{
		scrollPanel = panel;
		// The item is registered with the window or main key manager only when a collider is set,
		// and only if that manager exists.
		if( col != null ) {
			if( isWindow ) {
				if( mResource.WinKeyManager != null ) {
					mResource.WinKeyManager.set( gameObject, panel );
				}
			}
			else {
				if( mResource.MainKeyManager != null ) {
					mResource.MainKeyManager.set( gameObject, panel );
				}
			}
		}
	}

	public virtual void set( mGestureWatcher gesture )
	{
		gestureWatcher = gesture;
	}
	public virtual void setLight()
	{
		// Returns while the flash is already playing, so repeated calls do not restart it.
		if( effectFG != null && effectFG.isPlaying() ) {
			return;
		}
		effectFGSprite.cachedGameObject.SetActive(true);
		effectFG.Play( 0, effectFG.clone );
	}
	public virtual void disableLight()
	{
		if( effectFG != null ) {
			// Pauses the effect before hiding its sprite.
			effectFG.OnPlayPause();
		}
		effectFGSprite.cachedGameObject.SetActive(false);
	}

	public virtual void setAppear()
	{
		if( effectFG != null && effectFG.isPlaying() ) {
			return;
		}
		appearFGSprite.cachedGameObject.SetActive(true);
		appearFG.Play( 0, appearFG.clone );
	}
	public virtual void disableAppear()
	{
		if( appearFG != null ) {
			appearFG.OnPlayPause();
		}
		appearFGSprite.cachedGameObject.SetActive(false);
	}

	public static void IconObjectPool( Transform parent )
	{
		// Calling this again replaces the queue and creates a new root. Widgets already handed out
		// keep their old parents.
		IconPool = new Queue<IconPoolStructure>();
		IconPoolRoot = mLayout.setObject( "IconPool", parent );
		IconPoolRoot.SetActive(false);

		// Each entry gets a root with every child widget created inactive, all under an inactive
		// pool root.
		for( int i = 0; i < Setting.Page.Module.IconObjectPoolCount; i ++ ) {

			GameObject root = mLayout.setObject( Setting.Common.Design.clone.set( ItemModule.IconPoolRoot.transform ).set(false) );

			UITexture	image		= mLayout.setTexture( Setting.CharactorIcon.Chara.clone.set( root.transform ).set(false) );
			UISprite	frame		= mLayout.setSprite( Setting.CharactorIcon.Frame.clone.set( root.transform ).set(false) );
			UISprite	editFrame	= mLayout.setSprite( Setting.CharactorIcon.EditFrame.clone.set( root.transform ).set(false) );
			UISprite	icon		= mLayout.setSprite( Setting.CharactorIcon.Lock.clone.set( root.transform ).set(false) );
			UISprite	favicon		= mLayout.setSprite( Setting.CharactorIcon.Fav.clone.set( root.transform ).set(false) );
			UISprite	dummy		= mLayout.setSprite( Setting.CharactorIcon.Dummy.clone.set( root.transform ).set(false) );
			UISprite	blink		= mLayout.setSprite( Setting.CharactorIcon.Select.clone.set( root.transform ).set(false) );
			UISprite	click		= mLayout.setSprite( Setting.CharactorIcon.Select.clone.set( root.transform ).set(false) );
			UISprite	effectFG	= mLayout.setSprite( Setting.CharactorIcon.Select.clone.set( root.transform ).set(false) );
			UISprite	appearFG	= mLayout.setSprite( Setting.CharactorIcon.Select.clone.set( root.transform ).set(false) );
			UILabel		label		= mLayout.setLabel( Setting.CharactorIcon.Level.clone.set( root.transform ).set(false) );
			UILabel		val			= mLayout.setLabel( Setting.CharactorIcon.LevelLabel.clone.set( root.transform ).set(false) );

			// option
			GameObject	option		= mLayout.setObject( Setting.CharactorIcon.Option.Design.clone.set( root.transform ).set(false) );
			UISprite	optionFrame	= mLayout.setSprite( Setting.CharactorIcon.Option.Frame.clone.set( option.transform ).set(false) );
			UILabel		optionLabel	= mLayout.setLabel( Setting.CharactorIcon.Option.Label.clone.set( option.transform ).set(false) );

			IconPool.Enqueue( new IconPoolStructure( root, frame, image, icon, editFrame, dummy, blink, favicon, label, val, click, effectFG, appearFG, option, optionLabel, optionFrame ) );

		}
	}

	public static void IconPoolStart( IconPoolStructure item, Transform parent )
	{
		// Attaches the entry at the parent's origin with unit scale and activates only the root.
		// Child widgets stay hidden until the caller enables the ones it needs.
		item.root.transform.parent = parent;
		item.root.transform.localPosition = Vector3.zero;
		item.root.transform.localScale = Vector3.one;
		item.root.SetActive( true );
	}

	public static void IconPoolEnd( IconPoolStructure item )
	{
		// The root is hidden first. Then each child is switched off and the entry is moved back
		// under IconPoolRoot, ready for its next use.
		item.root.SetActive( false );
		item.root.transform.localScale = Vector3.one;

		item.frame.gameObject.SetActive(false);
		item.image.gameObject.SetActive(false);
		item.editFrame.gameObject.SetActive(false);
		item.icon.gameObject.SetActive(false);

		item.favicon.gameObject.SetActive(false);

		item.dummy.gameObject.SetActive(false);
		item.click.gameObject.SetActive(false);
		item.effectFG.gameObject.SetActive(false);
		item.appearFG.gameObject.SetActive(false);
		item.touchFG.gameObject.SetActive(false);

		item.label.gameObject.SetActive(false);
		item.val.gameObject.SetActive(false);
		item.option.gameObject.SetActive(false);
		item.optionBG.gameObject.SetActive(false);
		item.optionLabel.gameObject.SetActive(false);

		item.root.transform.parent = ItemModule.IconPoolRoot.transform;
	}

	public static IconPoolStructure IconObjectDequeue()
	{
		// An empty pool returns a default struct whose fields are all null.
		if( IconPool.Count <= 0 ) {
			return new IconPoolStructure();
		}
		// The entry goes straight back to the end of the queue, so entries are handed out in
		// rotation and never leave the pool. With entries A, B, C, calls return A, B, C, A.
		// Holding more than Count entries at once means two users share one widget set.
		IconPoolStructure item = IconPool.Dequeue();
		IconPool.Enqueue(item);

		return item;
	}

	/// <summary>
	/// A struct that holds references, so every copy points at the same widgets.
	/// </summary>
	public struct IconPoolStructure
	{
		public GameObject root;
		public UISprite frame;
		public UITexture image;
		public UILabel label;
		public UILabel val;
		public UISprite editFrame;
		public UISprite icon;
		public UISprite effectFG;
		public UISprite appearFG;
		public UISprite touchFG;
		public UISprite click;
		public UISprite favicon;

		public GameObject option;
		public UILabel optionLabel;
		public UISprite optionBG;

		public UISprite dummy;

		public IconPoolStructure( GameObject root, UISprite frame, UITexture image, UISprite icon, UISprite editFrame, UISprite dummy, UISprite click, UISprite favicon, UILabel label, UILabel val, UISprite effectFG, UISprite appearFG, UISprite touchFG, GameObject option, UILabel optionLabel, UISprite optionBG )
		{
			this.root = root;
			this.frame = frame;
			this.label = label;
			this.image = image;
			this.icon = icon;
			this.editFrame = editFrame;
			this.dummy = dummy;
			this.val = val;
			this.effectFG = effectFG;
			this.appearFG = appearFG;
			this.touchFG = touchFG;
			this.option = option;
			this.optionLabel = optionLabel;
			this.optionBG = optionBG;
			this.click = click;
			this.favicon = favicon;
		}
	}
	public static void BoxObjectPool( Transform parent )
	{
		// Works like IconObjectPool but uses the box designs and MenuObjectPoolCount. Its roots
		// are placed under IconPoolRoot, and BoxPoolRoot stays empty.
		BoxPool = new Queue<BoxPoolStructure>();
		BoxPoolRoot = mLayout.setObject( "BoxPool", parent );
		BoxPoolRoot.SetActive(false);

		for( int i = 0; i < Setting.Page.Module.MenuObjectPoolCount; i ++ ) {

			GameObject root = mLayout.setObject( Setting.Common.Design.clone.set( ItemModule.IconPoolRoot.transform ).set(false) );

			UITexture	image		= mLayout.setTexture( Setting.InfomationBox.Menu.Thumb.clone.set( root.transform ).set(false) );
			UISprite	frame		= mLayout.setSprite( Setting.InfomationBox.Background.clone.set( root.transform ).set(false) );
			UISprite	fore		= mLayout.setSprite( Setting.InfomationBox.Foreground.clone.set( root.transform ).set(false) );
			UISprite	dummy		= mLayout.setSprite( Setting.InfomationBox.Dummy.clone.set( root.transform ).set(false) );
			UISprite	line		= mLayout.setSprite( Setting.InfomationBox.Line.clone.set( root.transform ).set(false) );
			UISprite	blink		= mLayout.setSprite( Setting.InfomationBox.Select.clone.set( root.transform ).set(false) );
			UISprite	click		= mLayout.setSprite( Setting.InfomationBox.Select.clone.set( root.transform ).set(false) );
			UISprite	effectFG	= mLayout.setSprite( Setting.InfomationBox.Select.clone.set( root.transform ).set(false) );
			UISprite	appearFG	= mLayout.setSprite( Setting.InfomationBox.Select.clone.set( root.transform ).set(false) );
			UILabel		label		= mLayout.setLabel( Setting.InfomationBox.Title.clone.set( root.transform ).set(false) );
			UILabel		val			= mLayout.setLabel( Setting.InfomationBox.Label.clone.set( root.transform ).set(false) );

			BoxPool.Enqueue( new BoxPoolStructure( root, frame, fore, image, line, dummy, blink, label, val, click, effectFG, appearFG ) );
		}
	}

	public static void BoxPoolStart( BoxPoolStructure item, Transform parent )
	{
		item.root.transform.parent = parent;
		item.root.transform.localPosition = Vector3.zero;
		item.root.transform.localScale = Vector3.one;
		// Resets the thumbnail's scale and uvRect to the full texture, undoing any zoom or crop
		// from the previous user.
		item.image.transform.localScale = Vector3.one;
		item.image.uvRect = new Rect( 0, 0, 1, 1 );

		item.root.SetActive( true );
	}

	public static void BoxPoolEnd( BoxPoolStructure item )
	{
		// Hides the root and its children, restores the thumbnail's scale and UV rect, and returns
		// the entry under IconPoolRoot.
		item.root.SetActive( false );
		item.root.transform.localScale = Vector3.one;
		item.image.transform.localScale = Vector3.one;
		item.image.uvRect = new Rect( 0, 0, 1, 1 );

		item.frame.gameObject.SetActive(false);
		item.fore.gameObject.SetActive(false);
		item.line.gameObject.SetActive(false);
		item.image.gameObject.SetActive(false);

		item.dummy.gameObject.SetActive(false);
		item.click.gameObject.SetActive(false);
		item.effectFG.gameObject.SetActive(false);
		item.appearFG.gameObject.SetActive(false);
		item.touchFG.gameObject.SetActive(false);

		item.label.gameObject.SetActive(false);
		item.val.gameObject.SetActive(false);

		item.root.transform.parent = ItemModule.IconPoolRoot.transform;
	}

	public static BoxPoolStructure BoxObjectDequeue()
	{
		// Same rotation as IconObjectDequeue. A default struct with null fields is returned when
		// the pool is empty.
		if( BoxPool.Count <= 0 ) {
			return new BoxPoolStructure();
		}
		BoxPoolStructure item = BoxPool.Dequeue();
		BoxPool.Enqueue(item);

		return item;
	}

	/// <summary>
	/// Holds references like IconPoolStructure, so copies share the same widgets.
	/// </summary>
	public struct BoxPoolStructure
	{
		public GameObject root;
		public UISprite frame;
		public UITexture image;
		public UILabel label;
		public UILabel val;
		public UISprite fore;
		public UISprite line;
		public UISprite effectFG;
		public UISprite appearFG;
		public UISprite touchFG;
		public UISprite click;

		public UISprite dummy;

		public BoxPoolStructure( GameObject root, UISprite frame, UISprite fore, UITexture image, UISprite line, UISprite dummy, UISprite click, UILabel label, UILabel val, UISprite effectFG, UISprite appearFG, UISprite touchFG )
		{
			this.root = root;
			this.frame = frame;
			this.label = label;
			this.image = image;
			this.dummy = dummy;
			this.fore = fore;
			this.line = line;
			this.val = val;
			this.effectFG = effectFG;
			this.appearFG = appearFG;
			this.touchFG = touchFG;
			this.click = click;
		}
	}
}
#endregion
