/*
 * Shows a titled waiting window with a centred message and a looping loading animation. The
 * constructor stores the title, message and close definition. iniWindow attaches a new
 * WaitingWindowReceiver, and setWindow builds the frame, message label and animation. set updates
 * the title and message on the already built window and re-runs the base setup with the same
 * receiver. Pressing close is reported as close.functionID.
 */
using UnityEngine;
using static FixedSetting;


///<summary>
/// 汎用確認ウィンドウ.
///</summary>
public class WaitingWindow : Window
{
	public bool isLoadUse = true;
	public string title;
	public string msg;
	public mButton close;
	
	// ラベル.
	public UILabel msgLabel;
	
	// ボタン.
	public GenericButton closeButton;
	
	// 波状の白いゲージ.
	public UISpriteAnimation wait;

//================ コンストラクタ =====================
	public WaitingWindow(
		GameObject 	target, 
		string 		functionName,
		string 		title,
		string 		msg,
		mButton		close
		)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;
	}
	
	///<summary>
	/// 再描画時に再セットするウィンドウ.
	///</summary>
	public WaitingWindow set(
		GameObject 	target, 
		string 		functionName,
		string 		title,
		string 		msg,
		mButton		close
		){
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;
		
		// These labels exist only after setWindow has run, so set is for refreshing a window that
		// is already shown.
		titleLabel.text = this.title;
		msgLabel.text = this.msg;
		
		// Hands the controller's keyboard manager to mResource only when there is one, so a null
		// manager never replaces an existing one.
		if (controller.keyboardManager != null) mResource.WinKeyManager = controller.keyboardManager;

		// ボタンのセット.
		this.setButton();
		
		this.reiniWindow(controller);
		return this;
	}
	
	///<summary>
	/// ウィンドウを初期セットする.
	///</summary>
	public override void iniWindow (WindowController controller)
	{
		// 実処理はベースクラスを呼び出す.
		base.iniWindow( this.target, this.functionName, controller, new GameObject().AddComponent<WaitingWindowReceiver>() );
	}
	/// <summary>
	/// Reuses the stored controller and existing receiver and ignores its argument, unlike
	/// iniWindow, which creates a new receiver.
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
		// Nothing is built until iniWindow has supplied a receiver.
		if( this.receiver == null )
			return;
		
		// ウィンドウクラスからレシーバーを取得して初期化しておく.
		((WaitingWindowReceiver)receiver).init(this);
		
		// The close button's functionID goes into the frame along with the title and height.
		setFrame( this.title, Setting.WaitingWindow.Height, close.functionID, panel );		
		
		// サブテキストを見やすくするために地のテキストを画面中央に.
		msgLabel = mLayout.setLabel( Setting.WaitingWindow.Label.clone.set(this.msg).set(panel.transform) );
		
		// ボタン.
		this.setButton();
		
		// 波状の白ゲージ.
		wait = mLayout.setSpriteAnimation(Setting.WaitingWindow.LoadingIcon.clone.set(panel.transform), 15, Setting.WaitingWindow.LoadingIcon.name, true);
	}

	
	public void setButton()
	{
	}
}
