/*
 * Builds one tappable button of many layouts, chosen by a Mode value, and forwards taps to a
 * target GameObject through Unity's SendMessage. Initialize creates a fresh GameObject and adds
 * this component disabled. It copies every argument into fields and then calls setFrame. setFrame
 * first sets isWindow for window variants, then calls setButton for the shared parts: background,
 * light effects, collider, count object and keyboard registration. After that it adds the icons
 * and labels for the mode, and it enables the component only when the button was not created
 * disabled. After construction, clickExec dispatches through send, sendLong adds a "_long" suffix,
 * and setDisable, setBatch and setNetworkStatus adjust the built widgets, several of which exist
 * only in some modes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static FixedSetting;

/// <summary>
/// A button component whose whole widget tree is built once from its mode. The fields below are
/// filled by Initialize before setFrame reads them, so changing them afterwards does not rebuild
/// anything.
/// </summary>
public class GenericButton : ItemModule
{
	/// <summary>
	/// Chosen at Initialize and read by setFrame, setButton and setNetworkStatus to pick designs,
	/// colliders, effects and the keyboard group.
	/// </summary>
	public GenericButton.Mode mode;
	/// <summary>
	/// Passed to the target by send when non-null. setFrame also reads it as a different type per
	/// mode: a string key for MapIcon, EquipmentData for FusionBaseFrame and UserButton,
	/// List&lt;string&gt; for FusionTunerFrame, List&lt;EquipmentData&gt; for FusionMaterialFrame
	/// and CharaData for the Matching modes. A wrong type throws InvalidCastException. In the
	/// Matching modes it is replaced by an int parsed from labelText.
	/// </summary>
	public object data;
	/// <summary>
	/// Tint for the touch, flash and appear light sprites made in setButton. For MapIcon it is also
	/// the background colour.
	/// </summary>
	protected Color color;
	/// <summary>
	/// Label text given to Initialize. In the Matching modes it must hold an integer string, and
	/// setFrame swaps it for the character ID or null.
	/// </summary>
	public string labelText;
	/// <summary>
	/// The icon sprite name in most modes. In the InFrame price modes it is the price label text
	/// instead, and in PlayInfoMovie it is a key into Setting.Music.Data.
	/// </summary>
	protected string image;
	/// <summary>
	/// Count shown on the small object created by setButton; that object is visible only when the
	/// value is at least 1.
	/// </summary>
	protected int batch;

	/// <summary>
	/// Assigned by setButton, and every Mode branch of setFrame calls setButton. This lets
	/// clickDown, clickUp and setDisable recolour it without a null check.
	/// </summary>
	public UISprite bg;
	/// <summary>
	/// Assigned only by the modes that build an icon and otherwise left null. Locals named icon in
	/// the Fusion and Matching branches are separate objects and do not set this field.
	/// </summary>
	public UISprite icon;
	/// <summary>
	/// Null in the modes that build no main label, such as Arrow, MapIcon, the Fusion frames and
	/// the Matching modes. That is why the text property and the colour updates check it first.
	/// </summary>
	public UILabel label;
	/// <summary>
	/// Both batchObj and batchLabel are created by setButton for every mode and are driven by
	/// setBatch.
	/// </summary>
	public GameObject batchObj;
	public UILabel batchLabel;

	/// <summary>
	/// These three widgets exist only for Matching modes built with non-null data. setNetworkStatus
	/// does nothing without them.
	/// </summary>
	public UISprite networkUpBG;
	public UISprite networkBottomBG;
	public UILabel networkStatus;

	/// <summary>
	/// Written only by Initialize. setDisable's parameter of the same name does not change it, so
	/// clickDown and clickUp keep using the value the button was created with.
	/// </summary>
	protected bool isDisable;
	/// <summary>
	/// The clipping panel made for FullSizeBig and the Matching modes; it is null for the other
	/// modes. The Fusion branches use their own local panels.
	/// </summary>
	public UIPanel panel;


	/// <summary>
	/// Selects one branch of setFrame and also changes setButton's collider, effects and key group.
	/// The Window, Close, CircleWindow and Arrow values mark the button as part of a window, so it
	/// registers with WinKeyManager instead of MainKeyManager.
	/// </summary>
	public enum Mode
	{
		Menu,
		BigMenu,
		UltraBigMenu,
		LandMenu,
		Circle,
		CircleWindow,
		CircleMini,
		Close,
		MenuWindow,
		BigMenuWindow,
		InFrameLine,
		InFrameGold,
		InFramePrizm,
		FriendCode,
		PlayInfoMovie,
		PlayInfoMisc,
		PlayInfoShop,
		SlideWindow,
		TowerButton,
		UserButton,
		UserButtonRev,
		RankingButton,
		Pause,
		ScoreButton,
		TakeOver,
		Arrow,
		SortButton,
		InFrameTicket,
		InFrameMulti,
		InFrameGoldFusion,
		InFramePrizmFusion,
		FusionMaterialFrame,
		FusionBaseFrame,
		FusionTunerFrame,
		MapIcon,
		MapSeekIconUp,
		MapSeekIconDown,
		RandomMatching,
		MatchingSingle,
		MatchingMulti,
		MatchingSingleWindow,
		MatchingMultiWindow,
		BetSelector,
		BetSelectorResult,
		FullSizeSmall,
		FullSizeBig
	}

	/// <summary>
	/// Reads and writes the main label's text. The getter returns an empty string and the setter
	/// does nothing when the mode built no label.
	/// </summary>
	public string text {
		get {
			if (label != null) {
				return label.text;
			}

			return System.String.Empty;
		}

		set {
			if (label != null) {
				label.text = value;
			}
		}
	}

	// 選択されました。
	public override void send ()
	{
		// Returns without dispatching while the component is disabled. That is the state
		// Initialize leaves a disabled button in, and the state setDisable(true) sets.
		if (!enabled) {
			return;
		}

		// Both a target object and a method name are required; without either, neither the
		// dispatch nor base.send runs.
		if (target == null || functionName == null) {
			return;
		}

		// Null data calls the method with no argument; otherwise data is its single argument,
		// which is the parsed int in the Matching modes. The default SendMessage options require a
		// receiver, so Unity logs an error if the target has no such method.
		if (data == null) {
			target.SendMessage (functionName);
		} else {
			target.SendMessage (functionName, data);
		}

		// The base notification runs only after a successful dispatch.
		base.send ();
	}

	// 長押しされました。
	public override void sendLong ()
	{
		// Uses the same enabled and target guards as send, but does not call the base method
		// afterwards.
		if (!enabled) {
			return;
		}

		if (target == null || functionName == null) {
			return;
		}

		// The method name gets a "_long" suffix, so functionName "OnMenu" calls "OnMenu_long".
		// DontRequireReceiver lets a target without that method ignore long presses silently.
		if (data == null) {
			target.SendMessage (functionName + "_long", SendMessageOptions.DontRequireReceiver);
		} else {
			target.SendMessage (functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void clickDown ()
	{
		// A disabled button puts the disabled colours back on every press instead of playing the
		// touch effect.
		if (isDisable) {
			// label and icon are recoloured only when the mode created them.
			if (label != null) {
				label.color = Setting.GenericButton.DisabledFGColor;
			}
			if (icon != null) {
				icon.color = Setting.GenericButton.DisabledFGColor;
			}
			bg.color = Setting.GenericButton.DisabledBGColor;
		} else {
			// Plays the TouchAppear effect that setButton prewarmed on touchFGSprite.
			touchFG.Play (1000L, touchFG.effect, EffectController.EffectOption.Disable);
		}
	}

	public override void clickUp ()
	{
		// On release, a disabled button gets the disabled colours again; an enabled button needs
		// nothing here.
		if (isDisable) {
			if (label != null) {
				label.color = Setting.GenericButton.DisabledFGColor;
			}
			if (icon != null) {
				icon.color = Setting.GenericButton.DisabledFGColor;
			}
			bg.color = Setting.GenericButton.DisabledBGColor;
		} else {
		}
	}

	// 長押しはしてないし、まだスクロールしてない。
	public override void clickExec ()
	{
		// Delegates to send, so the enabled, target and function-name guards apply to normal taps
		// as well.
		send ();
	}

	public static GenericButton Initialize (int num, GameObject target, string functionName, string image, string label, System.Object data, Mode mode, Color color, bool isDisable, int batch, Transform transform, Vector3 position)
	{
		// Each call builds a new GameObject, so every button owns its own hierarchy and widgets.
		GameObject gameObject = new GameObject ();
		GenericButton genericButtonBase = gameObject.AddComponent<GenericButton> ();
		// Stays disabled while setFrame builds the widgets; setFrame enables it at the end only
		// when isDisable is false, so send ignores taps until then.
		genericButtonBase.enabled = false;
		genericButtonBase.data = data;
		genericButtonBase.isDisable = isDisable;
		genericButtonBase.mode = mode;
		genericButtonBase.target = target;
		genericButtonBase.functionName = functionName;
		// parent and position are consumed by setButton, which places the object under parent at
		// that position.
		genericButtonBase.parent = transform;
		genericButtonBase.position = position;
		genericButtonBase.secNumber = num;
		genericButtonBase.labelText = label;
		genericButtonBase.image = image;
		genericButtonBase.batch = batch;
		genericButtonBase.color = color;

		// Must come after every field assignment, because setFrame and setButton read mode, data,
		// labelText, image, batch, color and isDisable.
		genericButtonBase.setFrame ();

		return genericButtonBase;
	}

	public static GenericButton Initialize (int ID, GameObject target, string function, string spriteName, string spriteBG, System.Object texture, Mode mode, Color color, bool locale, Transform parent, Vector3 position)
	{

		// Forwards positionally with batch -1. Whatever the parameter names say, the fourth
		// argument becomes the image, the fifth the label text, the sixth data and the bool the
		// disabled flag. A batch of -1 is below 1, so the count object starts hidden.
		return Initialize (ID, target, function, spriteName, spriteBG, texture, mode, color, locale, -1, parent, position);
	}

	public GenericButton setDisable (bool isDisable = true)
	{
		// Toggles a built button at run time and returns this for chaining. Only the component,
		// the collider and the colours change; the isDisable field used by clickDown and clickUp
		// does not.
		if (isDisable) {
			// A disabled component makes send and sendLong return early.
			enabled = false;

			// インタフェースを表示させない。
			if (col != null) {
				// col is checked because BetSelectorResult never gets a collider in setButton.
				col.enabled = false;
			}

			if (icon != null) {
				icon.color = Setting.GenericButton.DisabledFGColor;
			}

			if (label != null) {
				label.color = Setting.GenericButton.DisabledFGColor;
			}

			bg.color = Setting.GenericButton.DisabledBGColor;
		} else {
			// Re-enabling restores the normal colours even in modes whose widgets were built with
			// other colours, such as the white labels.
			enabled = true;

			// インタフェースを表示させる。
			if (col != null) {
				col.enabled = true;
			}

			if (icon != null) {
				icon.color = Setting.GenericButton.NormalFGColor;
			}

			if (label != null) {
				label.color = Setting.GenericButton.NormalFGColor;
			}

			bg.color = Setting.GenericButton.NormalBGColor;
		}

		return this;
	}

	public void setBatch (int batch)
	{
		// Returns before storing the value when batchObj is null, so this.batch then keeps its old
		// value.
		if (batchObj == null) { // 存在しなくてもいい。
			return;
		}

		this.batch = batch;

		// A value of 3 shows "3" and activates the object. A value of 0 or less only hides the
		// object and leaves the old text in place.
		if (this.batch > 0) {
			batchLabel.text = string.Empty + this.batch;
			batchObj.SetActive (true);
		} else {
			batchObj.SetActive (false);
		}
	}

	public void setNetworkStatus (string text, Color color)
	{
		// Only Matching modes created with non-null data build these three widgets; every other
		// button returns here.
		if (networkStatus == null || networkBottomBG == null || networkUpBG == null) { // 存在しなくてもいい。
			return;
		}

		networkStatus.text = text;
		// Uses the MatchingSingle status design only when mode is MatchingSingle. Any other mode,
		// including MatchingSingleWindow, uses the MatchingMulti status design to size the text.
		mLayout.setLabelWidth (1.0f, (mode == Mode.MatchingSingle) ? Setting.GenericButton.MatchingSingle.Status : Setting.GenericButton.MatchingMulti.Status, networkStatus);
		networkBottomBG.color = color;
		networkUpBG.color = color;
	}

	//各枠の中身を作成
	protected override void setFrame ()
	{
		// Every branch calls setButton before adding children, because setButton places the
		// object, creates bg and the light sprites, and registers keys. Where isWindow matters, it
		// is set before setButton, because setButton reads it to choose the key manager.
		if (mode == Mode.Menu || mode == Mode.MenuWindow) {
			if (mode == Mode.MenuWindow) {
				isWindow = true;
			}

			// Menu and MenuWindow show an icon from image and a width-limited label from
			// labelText.
			setButton (Setting.GenericButton.Menu.Button, Setting.GenericButton.Menu.LightIcon);
			icon = Setting.GenericButton.Menu.Icon.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			label = mLayout.setLabelWidth (1.0f, Setting.GenericButton.Menu.Button.labelDesign, Setting.GenericButton.Menu.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
		} else if (mode == Mode.SortButton) {
			if (mode == Mode.MenuWindow) {
				isWindow = true;
			}

			// SortButton shows only a label, with no icon.
			setButton (Setting.GenericButton.SortButton.Button, Setting.GenericButton.SortButton.LightIcon);
			label = mLayout.setLabelWidth (1.0f, Setting.GenericButton.SortButton.Button.labelDesign, Setting.GenericButton.SortButton.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());

			// Puts the object back at position after its children are built.
			transform.localPosition = position;
		} else if (mode == Mode.BigMenu || mode == Mode.BigMenuWindow) {
			if (mode == Mode.BigMenuWindow) {
				isWindow = true;
			}

			// When "MainAtlas" is not among the loaded resources, the frame and icon use the
			// BigMenuBase designs. The label always uses the BigMenu design.
			if (!mResource.Component.load.ContainsKey ("MainAtlas")) {
				setButton (Setting.GenericButton.BigMenuBase.Button, Setting.GenericButton.BigMenuBase.LightIcon);
				icon = Setting.GenericButton.BigMenuBase.Icon.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			} else {
				setButton (Setting.GenericButton.BigMenu.Button, Setting.GenericButton.BigMenu.LightIcon);
				icon = Setting.GenericButton.BigMenu.Icon.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			}

			label = mLayout.setLabelWidth (1.0f, Setting.GenericButton.BigMenu.Button.labelDesign, Setting.GenericButton.BigMenu.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
		} else if (mode == Mode.UltraBigMenu) {
			// UltraBigMenu and LandMenu differ from the menu layout only in the design sets they
			// use.
			setButton (Setting.GenericButton.UltraBigMenu.Button, Setting.GenericButton.UltraBigMenu.LightIcon);
			icon = Setting.GenericButton.UltraBigMenu.Icon.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			label = mLayout.setLabelWidth (1.0f, Setting.GenericButton.UltraBigMenu.Button.labelDesign, Setting.GenericButton.UltraBigMenu.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
		} else if (mode == Mode.LandMenu) {
			setButton (Setting.GenericButton.LandMenu.Button, Setting.GenericButton.LandMenu.LightIcon);
			icon = Setting.GenericButton.LandMenu.Icon.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			label = mLayout.setLabelWidth (1.0f, Setting.GenericButton.LandMenu.Button.labelDesign, Setting.GenericButton.LandMenu.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
		} else if (mode == Mode.MapIcon) {
			setButton (Setting.GenericButton.Map.Button, Setting.GenericButton.Map.LightIcon);
			string userID = string.Empty;
			// data must be a string key into Setting.BattleTower.Data.
			var battleTower = Setting.BattleTower.Data [(string)data];
			// Keeps the user ID of the last Boss or EventBoss stage in the list, or the empty
			// string if there is none.
			foreach (FixedSetting.BattleTower.BattleTowerData.StageData stageData in battleTower.battleTower.stageData) {
				if (stageData.type == FixedSetting.BattleTower.StageType.Boss || stageData.type == FixedSetting.BattleTower.StageType.EventBoss) {
					userID = stageData.userID;
				}
			}
			// The character thumbnail is built only when that ID is found in
			// Setting.DummyUser.Data; otherwise the map icon has no character image.
			if (Setting.DummyUser.Data.ContainsKey (userID)) {
				// The texture starts on the character alternative image. LoadImage on this object
				// and SetLoadedImage on the texture are then both given charaData.image.
				UITexture texture = Setting.GenericButton.Map.Icon.clone.@set (transform).@set (mLayout.AlternativeImage (mLayout.AlternativeImageType.Chara)).setTexture ();
				CharaData charaData = new CharaData (Setting.DummyUser.Data [userID].data);
				gameObject.AddComponent<LoadImage> ().init (charaData.image, LoadImage.getURL (LoadImage.Type.CharactorIcon), charaData.image, charaData.image, Setting.GenericButton.Movie.Thumb.scale, (string)null, mResource.Asset.getAlternativeImage (mLayout.AlternativeImageType.Chara));
				texture.gameObject.AddComponent<SetLoadedImage> ().init (charaData.image, texture);
			}

			// Overrides the normal background colour that setButton applied with the colour given
			// to Initialize.
			bg.color = color;
			touchFGSprite.color = mLayout.color (touchFGSprite.alpha);
		} else if (mode == Mode.MapSeekIconUp || mode == Mode.MapSeekIconDown) {
			setButton (Setting.GenericButton.MapSeek.Button, Setting.GenericButton.MapSeek.LightIcon);
			// The arrow sprite comes from the button's labelDesign and gets no disabled colour.
			icon = Setting.GenericButton.MapSeek.Button.labelDesign.clone.@set (transform).setSprite ();
			label = Setting.GenericButton.MapSeek.Label.clone.@set (transform).@set (labelText).setLabel ();

			if (mode == Mode.MapSeekIconUp) {
				// Up turns the arrow 90 degrees about Z, and Down turns it -90.
				icon.transform.localEulerAngles = new Vector3 (0, 0, 90);
			} else {
				icon.transform.localEulerAngles = new Vector3 (0, 0, -90);
			}
		} else if (mode == Mode.Circle || mode == Mode.CircleWindow || mode == Mode.Pause || mode == Mode.CircleMini || mode == Mode.Close) {
			// Close and CircleWindow count as window buttons for keyboard registration.
			if (mode == Mode.Close || mode == Mode.CircleWindow) {
				isWindow = true;
			}

			// CircleWindow uses the larger ButtonBig design. In Circle mode, setButton also swaps
			// the background to the BigButton sprite.
			setButton ((mode == Mode.CircleWindow) ? Setting.GenericButton.Circle.ButtonBig : Setting.GenericButton.Circle.Button, Setting.GenericButton.Circle.LightIcon);

			if (mode == Mode.Close) {
				// Close shows a "×" label and no icon, so the icon field stays null.
				label = mLayout.setLabelWidth (Setting.GenericButton.Circle.Button.labelDesign, Setting.GenericButton.Circle.Button.labelDesign.clone.@set (transform).@set ("×").@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			} else if (mode == Mode.CircleMini) {
				// CircleMini applies the SmallIcon setting on top of the normal circle icon
				// design.
				icon = Setting.GenericButton.Circle.Icon.clone.@set (Setting.GenericButton.Circle.SmallIcon).@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			} else {
				icon = Setting.GenericButton.Circle.Icon.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			}

			// Only plain Circle moves the object back to position after building.
			if (mode == Mode.Circle) {
				transform.localPosition = position;
			}

		} else if (mode == Mode.InFrameLine) {
			// InFrameLine shows only a label, with no icon.
			setButton (Setting.GenericButton.InFrameBig.Button, Setting.GenericButton.InFrameBig.LightIcon);
			label = mLayout.setLabelWidth (Setting.GenericButton.InFrameBig.Button.labelDesign, Setting.GenericButton.InFrameBig.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
		} else if (mode == Mode.InFrameTicket) {  
			// The background is switched to the Advanced type with its right part invisible. image
			// becomes the price text next to a fixed "Ticket" sprite, and labelText becomes the
			// main label.
			setButton (Setting.GenericButton.InFramePriceBigRight.Button, Setting.GenericButton.InFramePriceBigRight.LightIcon);
			bg.type = UIBasicSprite.Type.Advanced;
			bg.rightType = UIBasicSprite.AdvancedType.Invisible;
			Setting.GenericButton.InFramePriceBigRight.Icon.clone.@set (transform).@set ("Ticket").setSprite ();
			mLayout.setLabelWidth (1.0f, Setting.GenericButton.InFramePriceBigRight.Label, Setting.GenericButton.InFramePriceBigRight.Label.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			label = Setting.GenericButton.InFramePriceBigRight.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
		} else if (mode == Mode.InFrameGold) {  
			// Same layout with the left part hidden. A disabled button shows the "MonoGold" sprite
			// instead of "Gold".
			setButton (Setting.GenericButton.InFramePriceScoutLeft.Button, Setting.GenericButton.InFramePriceScoutLeft.LightIcon);
			bg.type = UIBasicSprite.Type.Advanced;
			bg.leftType = UIBasicSprite.AdvancedType.Invisible;
			Setting.GenericButton.InFramePriceScoutLeft.Icon.clone.@set (transform).@set ((isDisable) ? "MonoGold" : "Gold").setSprite ();
			mLayout.setLabelWidth (1.0f, Setting.GenericButton.InFramePriceScoutLeft.Label, Setting.GenericButton.InFramePriceScoutLeft.Label.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			label = Setting.GenericButton.InFramePriceScoutLeft.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
		} else if (mode == Mode.InFramePrizm) {            
			// Mirrors the Gold layout on the right side, using "MonoPrizm" when disabled.
			setButton (Setting.GenericButton.InFramePriceScoutRight.Button, Setting.GenericButton.InFramePriceScoutRight.LightIcon);
			bg.type = UIBasicSprite.Type.Advanced;
			bg.rightType = UIBasicSprite.AdvancedType.Invisible;
			Setting.GenericButton.InFramePriceScoutRight.Icon.clone.@set (transform).@set ((isDisable) ? "MonoPrizm" : "Prizm").setSprite ();
			mLayout.setLabelWidth (1.0f, Setting.GenericButton.InFramePriceScoutRight.Label, Setting.GenericButton.InFramePriceScoutRight.Label.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			label = Setting.GenericButton.InFramePriceScoutRight.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
		} else if (mode == Mode.InFrameMulti) {            
			// Builds a centred price frame inside a panel set up on this object. It has a sub
			// label and a special label; the special label keeps its design colour unless the
			// button is disabled.
			setButton (Setting.GenericButton.InFramePriceCenter.Button, Setting.GenericButton.InFramePriceCenter.LightIcon);
			mLayout.setPanel (gameObject, 5);
			Setting.GenericButton.InFramePriceCenter.Icon.clone.@set (transform).@set ((isDisable) ? "MonoPrizm" : "Prizm").setSprite ();
			mLayout.setLabelWidth (1.0f, Setting.GenericButton.InFramePriceCenter.Label, Setting.GenericButton.InFramePriceCenter.Label.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			label = Setting.GenericButton.InFramePriceCenter.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
			// The main label is width-limited again after it is created.
			mLayout.setLabelWidth (1.0f, Setting.GenericButton.InFramePriceCenter.Button.labelDesign, label);
			Setting.GenericButton.InFramePriceCenter.SubLabel.clone.@set (transform).@set (Localization.Get ("ScoutLabel")).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
			Setting.GenericButton.InFramePriceCenter.SPLabel.clone.@set (transform).@set (Localization.Get ("ForceRare")).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.InFramePriceCenter.SPLabel.color).setLabel ();
		} else if (mode == Mode.InFrameGoldFusion) {  
			// The fusion price frames always use the coloured Gold or Prizm sprite, even when
			// disabled.
			setButton (Setting.GenericButton.InFramePriceLeftFusion.Button, Setting.GenericButton.InFramePriceLeftFusion.LightIcon);
			bg.type = UIBasicSprite.Type.Advanced;
			bg.leftType = UIBasicSprite.AdvancedType.Invisible;
			Setting.GenericButton.InFramePriceLeftFusion.Icon.clone.@set (transform).@set ("Gold").setSprite ();
			mLayout.setLabelWidth (1.0f, Setting.GenericButton.InFramePriceLeftFusion.Label, Setting.GenericButton.InFramePriceLeftFusion.Label.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			label = Setting.GenericButton.InFramePriceLeftFusion.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
		} else if (mode == Mode.InFramePrizmFusion) {            
			setButton (Setting.GenericButton.InFramePriceRightFusion.Button, Setting.GenericButton.InFramePriceRightFusion.LightIcon);
			bg.type = UIBasicSprite.Type.Advanced;
			bg.rightType = UIBasicSprite.AdvancedType.Invisible;
			Setting.GenericButton.InFramePriceRightFusion.Icon.clone.@set (transform).@set ("Prizm").setSprite ();
			mLayout.setLabelWidth (1.0f, Setting.GenericButton.InFramePriceRightFusion.Label, Setting.GenericButton.InFramePriceRightFusion.Label.clone.@set (transform).@set (image).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			label = Setting.GenericButton.InFramePriceRightFusion.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
		} else if (mode == Mode.FusionBaseFrame) {
			// Contents go into a soft-clipped panel. With EquipmentData in data it shows a
			// character icon at (0, -25) with its frame hidden; with null data it shows a
			// placeholder sprite.
			setButton (Setting.GenericButton.FusionBase.Button, Setting.GenericButton.FusionBase.LightIcon);
			UIPanel panel = Setting.GenericButton.FusionBase.Panel.clone.@set (transform).setPanel ().setClip (Setting.GenericButton.FusionBase.ClipPanel, UIDrawCall.Clipping.SoftClip, new Vector3 (20, 0, 0));
			if (data != null) {
				CharactorIcon icon = CharactorIcon.Initialize ((EquipmentData)data, new Vector3 (0, -25, 0), panel.transform);
				icon.transform.localScale = Setting.GenericButton.FusionBase.Scale;
				icon.frame.gameObject.SetActive (false);
			} else {
				Setting.GenericButton.FusionBase.Button.labelDesign.clone.@set (panel.transform).@set (mLayout.color ((isDisable) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor, 0.75f)).setSprite ();
			}
		} else if (mode == Mode.FusionTunerFrame) {
			setButton (Setting.GenericButton.FusionTuner.Button, Setting.GenericButton.FusionTuner.LightIcon);
			UIPanel panel = Setting.GenericButton.FusionTuner.Panel.clone.@set (transform).setPanel ().setClip (Setting.GenericButton.FusionTuner.ClipPanel, UIDrawCall.Clipping.SoftClip, new Vector3 (20, 0, 0));
			// Null or empty data shows the placeholder sprite instead of tuner icons.
			if ((data != null) && (((List<string>)data).Count > 0)) {
				int i = 0;
				// i counts only non-empty IDs, so icons are packed left to right at x = -50 + 50 *
				// i. For example, ["a", "", "b"] puts "a" at -50 and "b" at 0.
				foreach (var selectTunerId in (List<string>)data) {
					if (string.IsNullOrEmpty (selectTunerId)) {
						continue;
					}
					ItemIcon icon = ItemIcon.Initialize (0, (GameObject)null, (string)null, ItemIcon.Type.TunerFusion, selectTunerId, new Vector3 (-50, 0, 0) + (new Vector3 (50, 0, 0) * i), panel.transform);
					icon.transform.localScale = Setting.GenericButton.FusionTuner.Scale;
					i++;
				}
			} else {
				Setting.GenericButton.FusionTuner.Button.labelDesign.clone.@set (panel.transform).@set (mLayout.color ((isDisable) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor, 0.75f)).setSprite ();
			}
		} else if (mode == Mode.FusionMaterialFrame) {
			setButton (Setting.GenericButton.FusionMaterial.Button, Setting.GenericButton.FusionMaterial.LightIcon);
			UIPanel panel = Setting.GenericButton.FusionMaterial.Panel.clone.@set (transform).setPanel ().setClip (Setting.GenericButton.FusionMaterial.ClipPanel, UIDrawCall.Clipping.SoftClip, new Vector3 (20, 0, 0));
			// A non-empty List<EquipmentData> is shown through a UnitViewModule inside the clipped
			// panel; otherwise the placeholder sprite is shown.
			if ((data != null) && (((List<EquipmentData>)data).Count > 0)) {
				UnitViewModule view = UnitViewModule.Initialize ((List<EquipmentData>)data, panel.transform, new Vector3 (615, 530, 0), controller);
				view.transform.localScale = Setting.GenericButton.FusionMaterial.Scale;
			} else {
				Setting.GenericButton.FusionMaterial.Button.labelDesign.clone.@set (panel.transform).@set (mLayout.color ((isDisable) ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor, 0.75f)).setSprite ();
			}
		} else if (mode == Mode.RandomMatching || mode == Mode.FullSizeSmall || mode == Mode.FullSizeBig) {
			// RandomMatching, FullSizeSmall and FullSizeBig share this branch and pick their
			// design set by mode.
			setButton ((mode == Mode.RandomMatching) ? Setting.GenericButton.RandomMatching.Button : ((mode == Mode.FullSizeSmall) ? Setting.GenericButton.FullSizeSmall.Button : Setting.GenericButton.FullSizeBig.Button), (mode == Mode.RandomMatching) ? Setting.GenericButton.RandomMatching.LightIcon : ((mode == Mode.FullSizeSmall) ? Setting.GenericButton.FullSizeSmall.LightIcon : Setting.GenericButton.FullSizeBig.LightIcon));

			label = ((mode == Mode.RandomMatching) ? Setting.GenericButton.RandomMatching.Button : ((mode == Mode.FullSizeSmall) ? Setting.GenericButton.FullSizeSmall.Button : Setting.GenericButton.FullSizeBig.Button)).labelDesign.clone.@set (labelText).@set (transform).@set (mLayout.color (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor, 0.75f)).setLabel ();
			if (mode == Mode.FullSizeBig) {
				// Only FullSizeBig builds the panel field and puts the icon inside it.
				panel = Setting.GenericButton.FullSizeBig.Panel.clone.@set (transform).setPanel ().setClip (Setting.GenericButton.FullSizeBig.ClipPanel, UIDrawCall.Clipping.SoftClip, new Vector3 (0, 0, 0));
				icon = Setting.GenericButton.FullSizeBig.Icon.clone.@set (image).@set (panel.transform).@set (mLayout.color (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor, 0.75f)).setSprite ();
			}
		} else if (mode == Mode.MatchingMulti || mode == Mode.MatchingSingle || mode == Mode.MatchingMultiWindow || mode == Mode.MatchingSingleWindow) {
			// The Single and Multi variants differ only in their design sets, and in the character
			// icon being placed at x 234 for Single instead of 0.
			if (mode == Mode.MatchingMultiWindow || mode == Mode.MatchingSingleWindow) {
				isWindow = true;
			}

			setButton ((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.Button : Setting.GenericButton.MatchingMulti.Button, (mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.LightIcon : Setting.GenericButton.MatchingMulti.LightIcon);
			panel = ((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.Panel : Setting.GenericButton.MatchingMulti.Panel).clone.@set (transform).setPanel ().setClip ((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.ClipPanel : Setting.GenericButton.MatchingMulti.ClipPanel, UIDrawCall.Clipping.SoftClip, new Vector3 (0, 0, 0));
			if (mode == Mode.MatchingMultiWindow || mode == Mode.MatchingSingleWindow) {
				// Window variants get a fixed panel depth of 604.
				panel.depth = 604;
			}

			// data must be a CharaData. Its leader, user name and ID fill the widgets, and
			// networkStatus starts empty until setNetworkStatus is called.
			if (data != null) {
				networkUpBG = ((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.UpBG : Setting.GenericButton.MatchingMulti.UpBG).clone.@set (panel.transform).setSprite ();
				networkBottomBG = ((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.BottomBG : Setting.GenericButton.MatchingMulti.BottomBG).clone.@set (panel.transform).setSprite ();
				CharactorIcon icon = CharactorIcon.Initialize (CharactorIcon.Type.Game, ((CharaData)data).leader, new Vector3 ((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? 234 : 0, 0, 0), panel.transform);
				icon.frame.gameObject.SetActive (false);
				networkStatus = ((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.Status : Setting.GenericButton.MatchingMulti.Status).clone.@set (panel.transform).@set (string.Empty).setLabel ();
				mLayout.setLabelWidth (1.0f, (mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.Label : Setting.GenericButton.MatchingMulti.Label, ((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.Label : Setting.GenericButton.MatchingMulti.Label).clone.@set (((CharaData)data).userName).@set (panel.transform).@set (mLayout.color (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite)).setLabel ());
				icon.transform.localScale = (mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.Scale : Setting.GenericButton.MatchingMulti.Scale;
				// labelText must parse as an int, or int.Parse throws. With labelText "2" and
				// character ID "abc", data becomes 2 and labelText becomes "abc", so send later
				// passes 2 to the target.
				string tmpStr = ((CharaData)data).ID;
				data = int.Parse (labelText);
				labelText = tmpStr;
			} else {
				((mode == Mode.MatchingSingle || mode == Mode.MatchingSingleWindow) ? Setting.GenericButton.MatchingSingle.Button : Setting.GenericButton.MatchingMulti.Button).labelDesign.clone.@set (transform).@set (mLayout.color (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor, 0.75f)).setSprite ();
				// Without character data, only the placeholder sprite is shown, and data still
				// becomes the int parsed from labelText.
				data = int.Parse (labelText);
				labelText = null;
			}
		} else if (mode == Mode.FriendCode) {
			setButton (Setting.GenericButton.FriendCode.Button, Setting.GenericButton.FriendCode.LightIcon);
			// Adds the localized "FriendCode" title above the label that holds labelText.
			mLayout.setLabelWidth (Setting.GenericButton.FriendCode.Title, Setting.GenericButton.FriendCode.Title.clone.@set (transform).@set (Localization.Get ("FriendCode")).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setLabel ());
			label = Setting.GenericButton.FriendCode.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
		} else if (mode == Mode.BetSelector || mode == Mode.BetSelectorResult) {
			setButton (Setting.GenericButton.Bet.Button, Setting.GenericButton.Bet.LightIcon);
			// The label text comes from localization by mode, not from labelText.
			// BetSelectorResult gets no collider in setButton, so it cannot be tapped.
			label = Setting.GenericButton.Bet.Button.labelDesign.clone.@set ((mode == Mode.BetSelector) ? Localization.Get ("BetGoldTitle") : Localization.Get ("BetGoldTitleResult")).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setLabel ();
			Setting.GenericButton.Bet.GetGoldTitle.clone.@set (transform).@set ((mode == Mode.BetSelector) ? Localization.Get ("GetGoldTitle") : Localization.Get ("GetGoldTitleResult")).setLabel ();
		} else if (mode == Mode.PlayInfoMovie) {
			setButton (Setting.GenericButton.Movie.Button, Setting.GenericButton.Movie.LightIcon);
			icon = Setting.GenericButton.Movie.Button.labelDesign.clone.@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setSprite ();

			// image is a key into Setting.Music.Data. The thumbnail shows the movie alternative
			// image until the load finishes.
			UITexture texture = Setting.GenericButton.Movie.Thumb.clone.@set (transform).@set (mResource.Asset.getAlternativeImage (mLayout.AlternativeImageType.Movie)).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setTexture ();
			texture.uvRect = Setting.GenericButton.Movie.ThumbRect;
			// The loader and the SetLoadedImage on the texture share the key "Movie_" plus the
			// music ID. An ID of "m01" gives the key "Movie_m01" and the file name "m01Y.jpg".
			gameObject.AddComponent<LoadTexture> ().init ("Movie_" + Setting.Music.Data [image].ID, Setting.Music.Data [image].music.movieThumb, (string)null, Setting.Music.Data [image].ID + "Y.jpg", Setting.GenericButton.Movie.Thumb.scale, (string)null, mResource.Asset.getAlternativeImage (mLayout.AlternativeImageType.Movie));
			texture.gameObject.AddComponent<SetLoadedImage> ().init ("Movie_" + Setting.Music.Data [image].ID, texture);
		} else if (mode == Mode.PlayInfoMisc) {
			setButton (Setting.GenericButton.Info.Button, Setting.GenericButton.Info.LightIcon);
			// PlayInfoMisc shows labelText and an icon named by image.
			label = mLayout.setLabelWidth (1.0f, Setting.GenericButton.Info.Button.labelDesign, Setting.GenericButton.Info.Button.labelDesign.clone.@set (labelText).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			icon = Setting.GenericButton.Info.Icon.clone.@set (image).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
		} else if (mode == Mode.PlayInfoShop) {
			setButton (Setting.GenericButton.Shop.Button, Setting.GenericButton.Shop.LightIcon);
			label = mLayout.setLabelWidth (1.0f, Setting.GenericButton.Shop.Button.labelDesign, Setting.GenericButton.Shop.Button.labelDesign.clone.@set (labelText).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			// PlayInfoShop's icon uses its design sprite rather than image, and its thumbnail
			// shows the menu alternative image.
			icon = Setting.GenericButton.Shop.Icon.clone.@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			UITexture texture = Setting.GenericButton.Shop.Thumb.clone.@set (transform).@set (mResource.Asset.getAlternativeImage (mLayout.AlternativeImageType.MenuImage)).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setTexture ();
		} else if (mode == Mode.UserButton || mode == Mode.UserButtonRev) {
			setButton (Setting.GenericButton.UserButton.Button, Setting.GenericButton.UserButton.LightIcon);
			// Both variants take EquipmentData in data. UserButton uses the button label design
			// and CharaPosition, while UserButtonRev uses NameRev and CharaPositionRev.
			if (mode == Mode.UserButton) {
				label = Setting.GenericButton.UserButton.Button.labelDesign.clone.@set (labelText).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setLabel ();
				CharactorIcon.Initialize (CharactorIcon.Type.Game, (EquipmentData)data, Setting.GenericButton.UserButton.CharaPosition, transform);
			} else {
				label = Setting.GenericButton.UserButton.NameRev.clone.@set (labelText).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setLabel ();
				CharactorIcon.Initialize (CharactorIcon.Type.Game, (EquipmentData)data, Setting.GenericButton.UserButton.CharaPositionRev, transform);
			}
		} else if (mode == Mode.RankingButton || mode == Mode.ScoreButton) {
			setButton (Setting.GenericButton.Ranking.Button, Setting.GenericButton.Ranking.LightIcon);
			label = mLayout.setLabelWidth (Setting.GenericButton.Ranking.Button.labelDesign, Setting.GenericButton.Ranking.Button.labelDesign.clone.@set (labelText).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			icon = Setting.GenericButton.Ranking.Icon.clone.@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
			// Two localized titles are placed 115 and 216 units below the Title design position.
			// Tiled line sprites are drawn at the same two offsets; the first title reads
			// RatingPoint for RankingButton and BestScore for ScoreButton.
			mLayout.setLabelWidth (Setting.GenericButton.Ranking.Title, Setting.GenericButton.Ranking.Title.clone.@add (new Vector3 (0, -115, 0)).@set ((mode == Mode.RankingButton) ? Localization.Get ("RatingPoint") : Localization.Get ("BestScore")).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setLabel ());
			mLayout.setLabelWidth (Setting.GenericButton.Ranking.Title, Setting.GenericButton.Ranking.Title.clone.@add (new Vector3 (0, -216, 0)).@set (Localization.Get ("YourRank")).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColorWhite).setLabel ());
			Setting.GenericButton.Ranking.Line.clone.@add (new Vector3 (0, -115, 0)).@set (UIBasicSprite.Type.Tiled).@set (transform).setSprite ();
			Setting.GenericButton.Ranking.Line.clone.@add (new Vector3 (0, -216, 0)).@set (UIBasicSprite.Type.Tiled).@set (transform).setSprite ();
		} else if (mode == Mode.TowerButton) {
			setButton (Setting.GenericButton.Tower.Button, Setting.GenericButton.Tower.LightIcon);
			label = mLayout.setLabelWidth (1.0f, Setting.GenericButton.Tower.Button.labelDesign, Setting.GenericButton.Tower.Button.labelDesign.clone.@set (labelText).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ());
			// TowerButton shows a label and one line sprite, at the first of the ranking offsets.
			Setting.GenericButton.Tower.Line.clone.@add (new Vector3 (0, -115, 0)).@set (UIBasicSprite.Type.Tiled).@set (transform).setSprite ();
		} else if (mode == Mode.SlideWindow) {
			setButton (Setting.GenericButton.SlideWindow.Button, Setting.GenericButton.SlideWindow.LightIcon);
			// SlideWindow shows labelText and an icon named by image.
			label = Setting.GenericButton.SlideWindow.Button.labelDesign.clone.@set (labelText).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();
			icon = Setting.GenericButton.SlideWindow.Icon.clone.@set (image).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setSprite ();
		} else if (mode == Mode.TakeOver) {
			setButton (Setting.GenericButton.TakeOver.Button, Setting.GenericButton.TakeOver.LightIcon);
			label = Setting.GenericButton.TakeOver.Button.labelDesign.clone.@set (transform).@set (labelText).@set (isDisable ? Setting.GenericButton.DisabledFGColor : Setting.GenericButton.NormalFGColor).setLabel ();

			// Moves the object back to position after the label is added.
			transform.localPosition = position;
		} else if (mode == Mode.Arrow) {
			// Arrow is always a window button and adds nothing beyond setButton's parts.
			isWindow = true;
			setButton (Setting.GenericButton.Arrow.Button, Setting.GenericButton.Arrow.LightIcon);
		}

		// A button created disabled stays disabled, so it ignores taps until setDisable(false) is
		// called.
		if (isDisable == false) {
			enabled = true;
		}
	}

	public void setButton (mButton button, string lightIcon)
	{
		// Places this object from the button design under parent at position. Every widget created
		// afterwards hangs off transform.
		mLayout.setObject (gameObject, button.design.clone.@set (parent).@set (position));
		setNameNumber ();
        
		// Circle swaps the background sprite for BigButton. InFramePrizm and InFrameTicket keep
		// their design colour even when disabled.
		if (mode == Mode.Circle) {
			bg = mLayout.setSpriteAttribute (mLayout.SpriteType.TileTileTile, button.buttonDesign.clone.@set (Setting.GenericButton.Circle.BigButton).@set (transform).@set (isDisable ? Setting.GenericButton.DisabledBGColor : Setting.GenericButton.NormalBGColor).setSprite ());

		} else if (mode == Mode.InFramePrizm || mode == Mode.InFrameTicket) {
			bg = mLayout.setSpriteAttribute (mLayout.SpriteType.TileTileTile, button.buttonDesign.clone.@set (transform).setSprite ());
		} else {
			bg = mLayout.setSpriteAttribute (mLayout.SpriteType.TileTileTile, button.buttonDesign.clone.@set (transform).@set (isDisable ? Setting.GenericButton.DisabledBGColor : Setting.GenericButton.NormalBGColor).setSprite ());
		}

		// touchFGSprite uses the lightIcon sprite, tinted with color, sliced, and built with
		// @set(false). It is the sprite for the TouchAppear effect that clickDown plays.
		touchFGSprite = button.buttonDesign.clone.@set (lightIcon).@set (color).@set (UIBasicSprite.Type.Sliced).@set (transform).@set (false).setSprite ();
		touchFG = EffectController<TouchAppear>.Prewarm (touchFGSprite.gameObject, "LightEffectTouch", new TouchAppear (touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
		touchFGSprite.drawRegion = TouchAppear.Start;
		// Starts fully transparent and two depth steps above its design depth, so the effect draws
		// over the background.
		touchFGSprite.alpha = 0f;
		touchFGSprite.depth += 2;

		// Pause gets no flash or appear effect; effectFG and appearFG are not assigned here for
		// it.
		if (mode != Mode.Pause) {
			effectFGSprite = button.buttonDesign.clone.@set (lightIcon).@set (color).@set (UIBasicSprite.Type.Sliced).@set (transform).@set (false).setSprite ();
			appearFGSprite = button.buttonDesign.clone.@set (lightIcon).@set (color).@set (UIBasicSprite.Type.Sliced).@set (transform).@set (false).@set (Setting.Common.Effect.TouchEffectMax).setSprite ();
			effectFGSprite.depth++;
			appearFGSprite.depth++;
			// The flash grows from the sprite's scale to 1.5 times that scale while it fades;
			// appear runs the Lighting effect on its own sprite.
			effectFG = EffectController<Flash>.Prewarm (effectFGSprite.gameObject, "LightEffectFG", new Flash (effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
			appearFG = EffectController<Lighting>.Prewarm (appearFGSprite.gameObject, "LightEffectAppear", new Lighting (appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUART_OUT));
		}

		// For these modes the collider is moved down by half the button height. A design 200 high
		// gives a collider centred at (0, -100).
		if (mode == Mode.BetSelector || mode == Mode.PlayInfoMisc || mode == Mode.PlayInfoMovie || mode == Mode.PlayInfoShop || mode == Mode.UserButton || mode == Mode.UserButtonRev || mode == Mode.RankingButton || mode == Mode.ScoreButton) {
			col = mLayout.AddWidgetCollider (
                      gameObject,
                      button.buttonDesign.scale,
                      new Vector3 (0f, -button.buttonDesign.scale.y / 2, 0f)
			);
		} else if (mode != Mode.BetSelectorResult) {
				// BetSelectorResult gets no collider here, so the keyboard registration below is
				// skipped for it unless col is set elsewhere.
				col = mLayout.AddWidgetCollider (gameObject, button.buttonDesign.scale);
		}

		// The count object is built for every mode, which setBatch relies on.
		batchObj = mLayout.setObject (Setting.GenericButton.Batch.Design.design.clone.@set (transform));
		Setting.GenericButton.Batch.Design.buttonDesign.clone.@set (batchObj.transform).setSprite ();
		batchLabel = Setting.GenericButton.Batch.Design.labelDesign.clone.@set (string.Empty + batch).@set (batchObj.transform).setLabel ();
		// Hidden for counts below 1, such as the -1 from the shorter Initialize.
		if (batch < 1) {
			batchObj.SetActive (false);
		}

		// Keys register under the Main group unless a menu mode below changes that.
		KeyboardManager.Group lower = KeyboardManager.Group.Main;
		if (col != null) {
			if (mode == Mode.SlideWindow) {
				if (mResource.TutorialKeyManager != null) {
					// SlideWindow registers only with the tutorial key manager, when that manager
					// exists.
					mResource.TutorialKeyManager.set (KeyboardManager.Group.Main, gameObject, col.size);
				}
			} else if (mode == Mode.RankingButton || mode == Mode.ScoreButton || mode == Mode.UserButton || mode == Mode.UserButtonRev || mode == Mode.PlayInfoMovie || mode == Mode.PlayInfoMisc || mode == Mode.PlayInfoShop) {
				if (isWindow) {
					if (mResource.WinKeyManager != null) {
						// These modes register with the same half-height downward offset as their
						// collider, on the window or main manager according to isWindow.
						mResource.WinKeyManager.set (lower, gameObject, new Vector3 (0, -col.size.y / 2, 0), col.size);
					}
				} else {
					if (mResource.MainKeyManager != null) {
						mResource.MainKeyManager.set (lower, gameObject, new Vector3 (0, -col.size.y / 2, 0), col.size);
					}
				}
			} else {
				if (mode == Mode.BigMenu || mode == Mode.BigMenuWindow || mode == Mode.Menu || mode == Mode.MenuWindow || mode == Mode.LandMenu) {
					// The menu layouts register in the SubMenu group instead of Main.
					lower = KeyboardManager.Group.SubMenu;
				}
				if (isWindow) {
					if (mResource.WinKeyManager != null) {
						mResource.WinKeyManager.set (lower, gameObject, col.size);
					}
				} else {
					if (mResource.MainKeyManager != null) {
						mResource.MainKeyManager.set (lower, gameObject, col.size);
					}
				}
			}
		}
	}

	public GenericButton @set (UIDragScrollView panel)
	{
		// Passes the drag-scroll view to the base and returns this, so chained calls keep the
		// GenericButton type.
		base.@set (panel);

		return this;
	}

	public GenericButton @set (mGestureWatcher panel)
	{
		// Same chaining wrapper for a gesture watcher.
		base.@set (panel);

		return this;
	}
}
