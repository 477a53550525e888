/*
 * Builds and refreshes a window that shows a character's name, portrait, unit line and optional
 * text, with one to three buttons depending on the mode. A constructor stores the target, callback
 * name, data and button definitions. iniWindow then hands the base class a new
 * UserInfomationWindowReceiver. setWindow lays out the frame, labels, image and buttons, and
 * setShow animates the portrait and unit view in over several frames. The set overloads reuse an
 * already built window: they overwrite the stored fields, relabel the existing labels and buttons,
 * and re-run the base setup with the same receiver. The receiver reports each button press back as
 * that button's functionID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static FixedSetting;
using MiniJSON;

///<summary>
/// ユーザー情報ウィンドウ.
///</summary>
public class UserInfomationWindow : Window
{
	/// <summary>
	/// Selects the button layout in setWindow: Select and View give close and change, Normal gives
	/// close only, and Edit (the else branch) gives close, remove and change; View also switches
	/// the unit view to ViewLine.
	/// </summary>
	public enum Mode{
		Edit,
		Normal,
		Select,
		View,
	}
	public bool isLoadUse;
	public Mode mode;
	public CharaData data;
	
	public mButton change;
	public mButton remove;
	public mButton close;
	
	public string text;
	public UILabel infomation;
	public UIInput label;
	
	// ボタン.
	public GenericButton closeButton;
	public GenericButton changeButton;
	public GenericButton removeButton;
	public Charactor2DImage chara2DImage;
	public CharactorDetailModule charaDetail;
	
	public GenericButton friendCode;
	public UnitViewModule unitView;
	
	public UITexture tex;
	
	/// <summary>
	/// Only this constructor and the matching set overload take the mode as an argument, so this is
	/// where View can be chosen; the other constructors fix the mode by which buttons they receive.
	/// </summary>
	public UserInfomationWindow(
		GameObject 	target, 
		string 		functionName,
		string 		text,
		CharaData	data,
		Mode 		mode,
		mButton 	change,
		mButton		close
		)
	{
		this.target = target;
		this.functionName = functionName;
		this.text = text;
		this.mode = mode;
		this.data = data;
		this.change = change;
		this.close = close;
	}
	
	/// <summary>
	/// With only a close button the mode is fixed to Normal, so setWindow builds a single centred
	/// close button.
	/// </summary>
	public UserInfomationWindow(
		GameObject 	target, 
		string 		functionName,
		string 		text,
		CharaData	data,
		mButton		close
		){
		this.target = target;
		this.functionName = functionName;
		this.text = text;
		this.mode = Mode.Normal;
		this.data = data;
		this.close = close;
	}
	
	//**********************************************
	// 選択ウィンドウ.
	//**********************************************
	public UserInfomationWindow(
		GameObject 	target, 
		string 		functionName,
		string 		text,
		CharaData	data,
		mButton 	change,
		mButton		close
		){
		// Supplying change without remove fixes the mode to Select, which gives the two-button
		// layout.
		this.target = target;
		this.functionName = functionName;
		this.text = text;
		this.mode = Mode.Select;
		this.data = data;
		this.change = change;
		this.close = close;
	}

	//**********************************************
	// 編集ウィンドウ.
	//**********************************************
	public UserInfomationWindow(
		GameObject 	target, 
		string 		functionName,
		string 		text,
		CharaData	data,
		mButton		change,
		mButton		remove,
		mButton		close
		)
	{
		// Supplying remove as well fixes the mode to Edit, the only mode that builds removeButton.
		this.target = target;
		this.functionName = functionName;
		this.text = text;
		this.mode = Mode.Edit;
		this.data = data;
		this.remove = remove;
		this.change = change;
		this.close = close;
	}

	///<summary>
	/// 再描画時に再セットするウィンドウ.
	///</summary>
	public UserInfomationWindow set(
		GameObject 	target, 
		string 		functionName,
		string 		text,
		CharaData 	data,
		Mode 		mode,
		mButton 	change,
		mButton		close
		){
		// Expects setWindow to have already run, because it writes straight into titleLabel,
		// infomation, closeButton and changeButton, which setWindow creates.
		this.target = target;
		this.functionName = functionName;
		this.text = text;
		this.mode = mode;
		this.data = data;
		this.change = change;
		this.close = close;
		
		// The title follows data.name. When data.ID is an Equipment key and that entry's
		// publisherID is an Artist key, the info label then shows the artist's name; if either
		// lookup misses, the label keeps its previous text.
		titleLabel.text = this.data.name;
		
		// 楽曲情報は特別ラベルに.
		if( Setting.Equipment.Data.ContainsKey(this.data.ID) )
		{
			// 楽曲の製作者情報の取得.
			if( Setting.Artist.Data.ContainsKey( Setting.Equipment.Data[this.data.ID].equipment.publisherID ) )
				infomation.text = Setting.Artist.Data[ Setting.Equipment.Data[this.data.ID].equipment.publisherID ].text.name;
		}

		// Only the captions change here; the button images and handlers set up by setWindow stay
		// as they are.
		closeButton.text = close.label;
		changeButton.text = change.label;
		
		// Re-runs the base setup with the stored controller and existing receiver instead of
		// creating a new receiver.
		this.reiniWindow(controller);
		return this;
	}
	
	/// <summary>
	/// Normal-mode refresh: it relabels only the close button, matching the single button that
	/// Normal builds.
	/// </summary>
	public UserInfomationWindow set(
		GameObject 	target, 
		string 		functionName,
		string 		text,
		CharaData 	data,
		mButton		close
		){
		this.target = target;
		this.functionName = functionName;
		this.text = text;
		this.mode = Mode.Normal;
		this.data = data;
		this.close = close;
		
		titleLabel.text = this.data.name;
		
		// 楽曲情報は特別ラベルに.
		if( Setting.Equipment.Data.ContainsKey(this.data.ID) )
		{
			// 楽曲の製作者情報の取得.
			if( Setting.Artist.Data.ContainsKey( Setting.Equipment.Data[this.data.ID].equipment.publisherID ) )
				infomation.text = Setting.Artist.Data[ Setting.Equipment.Data[this.data.ID].equipment.publisherID ].text.name;
		}

		closeButton.text = close.label;
		
		this.reiniWindow(controller);
		return this;
	}
	
	///<summary>
	/// 再描画時に再セットするウィンドウ.
	///</summary>
	public UserInfomationWindow set(
		GameObject 	target, 
		string 		functionName,
		string 		text,
		CharaData 	data,
		mButton 	change,
		mButton		close
		){
		this.target = target;
		this.functionName = functionName;
		this.text = text;
		this.mode = Mode.Select;
		this.data = data;
		this.change = change;
		this.close = close;
		
		titleLabel.text = this.data.name;
		
		// 楽曲情報は特別ラベルに.
		if( Setting.Equipment.Data.ContainsKey(this.data.ID) )
		{
			// 楽曲の製作者情報の取得.
			if( Setting.Artist.Data.ContainsKey( Setting.Equipment.Data[this.data.ID].equipment.publisherID ) )
				infomation.text = Setting.Artist.Data[ Setting.Equipment.Data[this.data.ID].equipment.publisherID ].text.name;
		}

		closeButton.text = close.label;
		changeButton.text = change.label;
		
		this.reiniWindow(controller);
		return this;
	}
	
	///<summary>
	/// 再描画時に再セットするウィンドウ.
	///</summary>
	public UserInfomationWindow set(
		GameObject 	target, 
		string 		functionName,
		string 		text,
		CharaData 	data,
		mButton 	change,
		mButton		remove,
		mButton		close
		){
		this.target = target;
		this.functionName = functionName;
		this.text = text;
		this.mode = Mode.Edit;
		this.data = data;
		this.remove = remove;
		this.change = change;
		this.close = close;
		
		titleLabel.text = this.data.name;
		
		// 楽曲情報は特別ラベルに.
		if( Setting.Equipment.Data.ContainsKey(this.data.ID) )
		{
			// 楽曲の製作者情報の取得.
			if( Setting.Artist.Data.ContainsKey( Setting.Equipment.Data[this.data.ID].equipment.publisherID ) )
				infomation.text = Setting.Artist.Data[ Setting.Equipment.Data[this.data.ID].equipment.publisherID ].text.name;
		}

		closeButton.text = close.label;
		// The Edit refresh also relabels removeButton, which exists only when setWindow ran in
		// Edit mode.
		removeButton.text = remove.label;
		changeButton.text = change.label;
		
		this.reiniWindow(controller);
		return this;
	}
	
	///<summary>
	/// ウィンドウを初期セットする.
	///</summary>
	public override void iniWindow (WindowController controller)
	{
		// 実処理はベースクラスを呼び出す.
		base.iniWindow( this.target, this.functionName, controller, new GameObject().AddComponent<UserInfomationWindowReceiver>() );
	}
	/// <summary>
	/// Unlike iniWindow, which attaches a new UserInfomationWindowReceiver to a fresh GameObject,
	/// this passes this.controller and this.receiver and ignores its controller argument, so
	/// repeated refreshes keep one receiver.
	/// </summary>
	public override void reiniWindow (WindowController controller)
	{
		// 実処理はベースクラスを呼び出す.
		base.iniWindow( this.target, this.functionName, this.controller, this.receiver );
	}
	
	///<summary>
	/// ウィンドウ必須の部品をセットする.
	///</summary>
	public override void setWindow(UIPanel panel)
	{
		// Returns without building anything until a receiver exists. The receiver comes from
		// iniWindow's call to the base class, and the buttons below send their messages to it.
		if( this.receiver == null )
			return;
		
		// ウィンドウクラスからレシーバーを取得して初期化しておく.
		functionValue = close.functionID;
		((UserInfomationWindowReceiver)receiver).init(this);
		
		// A FamousPlayer entry replaces the frame title with that player's name and, just below,
		// adds a label showing the localized player type; otherwise data.name is used and no label
		// is created here.
		if( Setting.FamousPlayer.Data.ContainsKey(data.ID) )
			setFrame( Setting.FamousPlayer.Data[data.ID].text.name, Setting.UserInfomationWindow.Height, close.functionID, panel );
		else
			setFrame( this.data.name, Setting.UserInfomationWindow.Height, close.functionID, panel );

		// キャラクターの場合は特別ラベルに.
		if( Setting.FamousPlayer.Data.ContainsKey(data.ID) )
			this.infomation = mLayout.setLabel(
				Setting.UserInfomationWindow.Infomation.clone.set( Localization.Get( Setting.FamousPlayer.Data[data.ID].player.type.ToString() ) ).set(panel.transform)
				);

		// キャラクター画像.
		chara2DImage = Charactor2DImage.Initialize(0, data.leader, Charactor2DImage.Mode.Single, panel.transform, new Vector3(400f, 540f, 0f));
		// The tiled background sprite is flipped vertically and added after the portrait.
		mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically, mLayout.setSprite(Setting.UserInfomationWindow.Background.clone.set(panel.transform)));	
		
		// スケール補正.
		chara2DImage.transform.localScale = Setting.UserInfomationWindow.Scale;
		
		// An empty or null text skips the info box; otherwise the text is prepared here but only
		// shown when setShow calls showInfomationBox.
		if( !string.IsNullOrEmpty (text))
			this.setInfomationBox(text, false);

		// ボタン.
		if( mode == Mode.Select || mode == Mode.View )
		{
			// Each button sends the named method ("setClose", "setChange", "setRemove") to the
			// receiver's GameObject. An empty image on the mButton falls back to a default icon
			// name.
			closeButton = GenericButton.Initialize(1,
				receiver.gameObject,
				"setClose",
				string.IsNullOrEmpty( close.image )? "CloseIcon" : close.image,
				close.label,
				null,
				GenericButton.Mode.MenuWindow,
				Setting.ColorSet.Red.c,
				false,
				panel.transform,
				buttonPos + Setting.Window.Two.Button01
			);
			
			changeButton = GenericButton.Initialize(2,
				receiver.gameObject,
				"setChange",
				string.IsNullOrEmpty( change.image )? "ExchangeIcon" : change.image,
				change.label,
				null,
				GenericButton.Mode.BigMenuWindow,
				Setting.ColorSet.Green.c,
				false,
				panel.transform,
				buttonPos + Setting.Window.Two.Button02
			);
		}
		// 通常ウィンドウ.
		else if( mode == Mode.Normal )
		{
			// Normal mode uses the one-button position, so the close button sits alone.
			closeButton = GenericButton.Initialize(1,
				receiver.gameObject,
				"setClose",
				string.IsNullOrEmpty( close.image )? "CloseIcon" : close.image,
				close.label,
				null,
				GenericButton.Mode.MenuWindow,
				Setting.ColorSet.Red.c,
				false,
				panel.transform,
				buttonPos + Setting.Window.One.Button01
			);
		}
		// 編集ウィンドウ.
		else
		{
			// The Edit branch also catches any mode not tested above, and places its three buttons
			// on the three-button positions.
			closeButton = GenericButton.Initialize(1,
				receiver.gameObject,
				"setClose",
				string.IsNullOrEmpty( close.image )? "CloseIcon" : close.image,
				close.label,
				null,
				GenericButton.Mode.MenuWindow,
				Setting.ColorSet.Red.c,
				false,
				panel.transform,
				buttonPos + Setting.Window.Three.Button01
			);
			
			removeButton = GenericButton.Initialize(1,
				receiver.gameObject,
				"setRemove",
				string.IsNullOrEmpty( remove.image )? "MinusIcon" : remove.image,
				remove.label,
				null,
				GenericButton.Mode.MenuWindow,
				Setting.ColorSet.Red.c,
				false,
				panel.transform,
				buttonPos + Setting.Window.Three.Button02
			);
			
			changeButton = GenericButton.Initialize(2,
				receiver.gameObject,
				"setChange",
				string.IsNullOrEmpty( change.image )? "ExchangeIcon" : change.image,
				change.label,
				null,
				GenericButton.Mode.BigMenuWindow,
				Setting.ColorSet.Green.c,
				false,
				panel.transform,
				buttonPos + Setting.Window.Three.Button03
			);
		}
	}
	
	///<summary>
	/// ウィンドウ開閉演出用.
	///</summary>
	public override IEnumerator setShow()
	{
		// The portrait may be null if setWindow returned early because there was no receiver.
		if( this.chara2DImage != null)
			chara2DImage.setShow();

		// Waiting one frame lets the portrait start its show effect before the unit view is
		// created.
		yield return null;
		// ユニット表示枠に増加時の演出を上書き設定.
		unitView = UnitViewModule.Initialize(
			null,
			null,
			this.data, 
			0,
			null,
			mode == Mode.View
			? 	UnitViewModule.Mode.ViewLine 
			: 	UnitViewModule.Mode.Line, 
			panel.transform, 
			new Vector3(337f, 750f, 0f),
			controller
		);
		// The unit view uses the same scale correction as the portrait, so the two line up.
		unitView.transform.localScale = Setting.UserInfomationWindow.Scale;
		// Deactivating it and reactivating it a frame later makes Unity run its components'
		// disable and enable steps again; the existing note calls this overriding the increase
		// effect. The info box appears only after that.
		unitView.gameObject.SetActive(false);
		yield return null;
		unitView.gameObject.SetActive(true);
		this.showInfomationBox();
	}
}
