/*
 * Builds one text-entry row on a page and tracks what the user types into it. A static Initialize
 * creates a new GameObject, adds this component in a disabled state, stores the caller's settings
 * and calls setFrame. setFrame lays out the sprites, the UIInput and three prewarmed highlight
 * effects, then enables the component. The input's change and submit delegates call setChange and
 * setInput, which copy label.value into the cached text that get returns; setChange also saves it
 * in PlayerPrefs under "Input" plus the ID, and setEnd deletes that key. InputTextStructure
 * describes the field and reads the current text back through itemModule once that is assigned.
 */
using UnityEngine;

public class InputText : ItemModule {
	public enum Type {
		Line,
		Area
	}
	
	/// <summary>
	/// Describes one field; title and infomation store raw localization keys and translate them
	/// each time they are read.
	/// </summary>
	public class InputTextStructure {
		public string				ID;
		public string title
		{
			set { titleValue = value; }
			get { return Localization.Get( titleValue ); }
		}
		public string infomation
		{
			set { infoValue = value; }
			// Both limits are passed as format arguments, so the localized text can use {0} for
			// limitLow and {1} for limitHigh; with limits 4 and 16 those become "4" and "16".
			get { return string.Format( Localization.Get( infoValue ),limitLow, limitHigh ); }
		}
		public string				value;

		public string				infoValue;
		public string				titleValue;

		public int					limitLow;
		public int					limitHigh;
		public UIInput.InputType	inputType;
		public UIInput.KeyboardType	keyboardType;
		public UIInput.OnValidate	validator;
		
		#region LIFE page: constructor
		public InputTextStructure( string ID, string title, string infomation,
									UIInput.InputType inputType, UIInput.KeyboardType keybordType, UIInput.OnValidate validator,
			                        int limitLow, int limitHigh ) {
			this.ID				= ID;
			// Assigning through the properties stores the raw keys in titleValue and infoValue,
			// not translated text.
			this.title			= title;			
			this.infomation		= infomation;
			this.keyboardType	= keybordType;
			this.inputType		= inputType;
			this.validator		= validator;

			this.limitLow		= limitLow;
			this.limitHigh		= limitHigh;
		}
		#endregion
		
		#region LIFE page: get
		/// <summary>
		/// Returns null while itemModule is null; otherwise it returns that module's cached text.
		/// </summary>
		public string get() {
			if( itemModule == null )
				return null;
			return itemModule.get();
		}
		#endregion

		public InputText itemModule;
	}
	
	public  Type		 type;
	public UIInput		 label;
	public bool			 isEnable;
	/// <summary>
	/// text is the cached input value returned by get; num determines the frame object's name in
	/// setFrame.
	/// </summary>
	protected InputTextStructure data;
	protected string	 text;
	protected int		 num;
	protected mLayout.LinePosition line;
	
	protected UISprite		bg;
	protected UIInput		nextItem;

	#region PUBLIC page: send
	public override void send() {
		if( !enabled )
			return;
		if( target == null || functionName == null )
			return;
	}
	#endregion
	
	#region PUBLIC page: sendLong
	public override void sendLong() {
		if( !enabled )
			return;
		if( target == null || functionName == null )
			return;
	}
	#endregion

	#region PUBLIC page: clickDown
	public override void clickDown() {
		if( !enabled )
			return;
		// The touch highlight plays only once it exists; touchFG stays null until setFrame
		// prewarms it.
		if (touchFG != null) touchFG.Play(1000L, touchFG.effect, EffectController.EffectOption.Disable);
	}
	#endregion
	#region PUBLIC page: clickUp
	public override void clickUp() {
		if( !enabled )
			return;
	}
	#endregion

	#region PUBLIC page: clickExec
	public override void clickExec() {
		// Goes through send, so a disabled component or a missing target or functionName stops
		// here.
		send();
	}
	#endregion
	
	#region PUBLIC page: Initialize
	public static InputText Initialize( int num, GameObject target, string functionName, Type type, InputTextStructure data,
		                                mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller ) {
		GameObject main			= new GameObject();
		InputText inputText		= main.AddComponent<InputText>();

		inputText.controller	= controller;
		// Kept disabled until setFrame finishes, so click handlers return early during setup.
		inputText.enabled		= false;
		inputText.data			= data;
		inputText.line			= line;
		inputText.type			= type;
		inputText.target		= target;
		inputText.functionName	= functionName;
		inputText.parent		= transform;
		inputText.position		= position;
		inputText.num			= num;
		// setFrame reads data, num, parent and position, so every assignment above must come
		// first.
		inputText.setFrame();
		return inputText;
	}
	public static InputText Initialize( int num, GameObject target, string functionName, InputTextStructure data,
		                                mLayout.LinePosition line, Transform transform, Vector3 position, PageController controller ) {
		// Line type by default, with the given line position.
		return Initialize( num, target, functionName, Type.Line, data, line, transform, position, controller );
	}
	public static InputText Initialize( int num, GameObject target, string functionName, Type type, InputTextStructure data,
		                                Transform transform, Vector3 position, PageController controller ) {
		// LinePosition.None by default, with the given type.
		return Initialize( num, target, functionName, type, data, mLayout.LinePosition.None, transform, position, controller );
	}
	public static InputText Initialize( int num, GameObject target, string functionName, InputTextStructure data,
		Transform transform, Vector3 position, PageController controller ) {
		// Line type and LinePosition.None by default.
		return Initialize( num, target, functionName, Type.Line, data, mLayout.LinePosition.None, transform, position, controller );
	}
	#endregion
	#region PROTECTED page: setFrame
	protected override void setFrame() {
		// The frame is named 9999 minus num; num 3 gives "9996".
		GameObject design = mLayout.setObject( gameObject, Setting.InfomationBox.Design.clone.
			                                                    set((9999-num)+"").
			                                                    set(parent).
		                                                        set (position));


		mLayout.setSprite( Setting.InfomationBox.Dummy     .clone.set(transform)      .set(UIBasicSprite.Type.Simple) );
		mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, 
			 mLayout.setSprite( Setting.InfomationBox.Background.clone.set(transform) )  );
		mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, 
			 mLayout.setSprite( Setting.InfomationBox.Foreground.clone.set(transform) ) );

		// bg is kept so Update can recolor the box when selection changes.
		bg = mLayout.setSpriteAttribute(  mLayout.SpriteType.CenterEmpty, mLayout.setSprite( Setting.Input.Text.Box.clone.set(transform) )  );

		// Only limitHigh is passed to the input; limitLow appears only in the info text.
		label = mLayout.setInput( mInput.clone( Setting.Input.Text.Data,
		                                       Setting.Input.Text.Data.design.clone.set(string.Empty).set(design.transform),
		                                       Setting.Input.Text.Data.buttonDesign.clone.set(string.Empty)
		         ).set(data.inputType).set(data.keyboardType).set(data.limitHigh).set(data.validator).set(data.ID)
			// 変更イベント
			.setChange( new EventDelegate( this, "setChange" ) )
			// エンター、クリック解除イベント
			.setSubmit( new EventDelegate( this, "setInput" ) )
	    );
		// Set after label exists; Update returns early while label is still null.
		enabled = true;
		isEnable = true;
		
		label.gameObject.AddComponent<mDraggableInput>().init(this);
		// Seeds text from the input's initial value, so get works before any edit.
		text = label.value;

		effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select .clone.set(UIBasicSprite.Type.Tiled).set(Setting.ColorSet.Green.c).set(transform).set(false));
		appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select .clone.set(UIBasicSprite.Type.Tiled).set(Setting.ColorSet.Green.c).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
		touchFGSprite  = mLayout.setSprite(Setting.InfomationBox.Select .clone.set(UIBasicSprite.Type.Tiled).set(Setting.ColorSet.Green.c).set(transform).set(false));
		// Each effect sprite is raised above the depth it was created with, and the touch sprite
		// by two.
		effectFGSprite.depth++;
		appearFGSprite.depth++;
		touchFGSprite.depth+=2;

		// Effect names start with data.ID, which keeps each field's effects apart.
		effectFG = EffectController<Flash>.Prewarm(
			effectFGSprite.gameObject, data.ID+"LightEffectFG",
			new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale*1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT)
			);
		appearFG = EffectController<Lighting>.Prewarm(
			appearFGSprite.gameObject, data.ID+"LightEffectAppear",
			new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT)
			);
		touchFG = EffectController<TouchAppear>.Prewarm(
			touchFGSprite.gameObject, data.ID+"LightEffectTouch",
			new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT)
			);
		// The touch sprite starts at the TouchAppear start region with zero alpha, so it stays
		// hidden until touchFG plays.
		touchFGSprite.drawRegion = TouchAppear.Start;
		touchFGSprite.alpha = 0.0f;
		
		// Registers the input with the window or main keyboard manager for select-on-tap; the cast
		// throws unless the label's collider is a BoxCollider.
		if( isWindow ) {
			if( mResource.WinKeyManager != null )
				mResource.WinKeyManager.set( KeyboardManager.Group.Main, KeyboardManager.KeyboardStructure.Type.SelectOnTap, label.gameObject, gameObject, ((BoxCollider)label.GetComponent<Collider>()).size );
		} else {
			if( mResource.MainKeyManager != null )
				mResource.MainKeyManager.set( KeyboardManager.Group.Main, KeyboardManager.KeyboardStructure.Type.SelectOnTap, label.gameObject, gameObject, ((BoxCollider)label.GetComponent<Collider>()).size );
		}
	}
	#endregion
	
	#region PUBLIC page: setChange
	public void setChange() {
		text = label.value;

		// Every edit is saved under "Input" plus the ID; setEnd removes the same key.
		PlayerPrefs.SetString("Input"+data.ID, text);
		send();
	}
	#endregion
	#region PUBLIC page: setInput
	public void setInput() {
		text = label.value;
		send();
		// Deselects the field after submit, then moves focus to nextItem when one is set, so
		// fields can be chained.
		label.isSelected = false;
		if( nextItem != null )
			UICamera.selectedObject = nextItem.gameObject;
	}
	#endregion
	#region PUBLIC page: setError
	public void setError( string text ) {
	}
	#endregion
	#region PUBLIC page: setEnd
	public void setEnd() {
		PlayerPrefs.DeleteKey("Input"+data.ID);
	}
	#endregion
	#region PUBLIC page: Update
	// Update is called once per frame
	void Update() {
		if( label == null )
			return;
		// The else branch tests the exact opposite condition, so one of the two branches always
		// runs.
		if( isEnable && mResource.Status.chk(Setting.Flag.Control.Enable) ) {
			if( !label.gameObject.activeSelf )
				label.gameObject.SetActive( true );
		} else if( !isEnable || !mResource.Status.chk(Setting.Flag.Control.Enable) ) {
			if( label.gameObject.activeSelf )
				label.gameObject.SetActive( false );
		}

		if( label.isSelected ) {
			// While the field is selected, this calls Close on turoailWindow every frame and uses
			// the highlight colors.
			mResource.Instance.turoailWindow.Close();
			label.label.color = Setting.Input.Text.HighLightLabelColor;
			bg.color          = Setting.Input.Text.HighLightBGColor;
		} else {
			label.label.color = Setting.Input.Text.Data.buttonDesign.color;
			bg.color          = Setting.Input.Text.Box.color;
		}
	}
	#endregion
	#region PUBLIC page: get
	public virtual string get() {
		return text;
	}
	#endregion
	#region PUBLIC page: set
	/// <summary>
	/// Updates the cache, the displayed label and the input value together, and returns this for
	/// chaining.
	/// </summary>
	public InputText set( string data ) {
		text = data;
		label.label.text = data;
		label.value = data;
		return this;
	}
	#endregion

	#region PUBLIC page: setNextItem
	/// <summary>
	/// nextItem receives focus after submit in setInput.
	/// </summary>
	public InputText setNextItem( UIInput item ) {
		nextItem = item;
		return this;
	}
	#endregion
	#region PUBLIC page: set
	/// <summary>
	/// Hides the base set; after base.set, it attaches another mDraggableInput tied to scrollPanel,
	/// next to the one setFrame added.
	/// </summary>
	public new InputText set( UIDragScrollView panel ) {
		base.set( panel );
		label.gameObject.AddComponent<mDraggableInput>().init(scrollPanel);
		return this;
	}
	#endregion
}
