/*
 * Hosts a web page in a native WebViewObject placed inside a framed window, with a close button
 * and, for Type.Two, a submit button. The constructor or a set overload stores the URL, the
 * buttons and the type. setWindow builds the frame, starts the web view, loads the URL and sets
 * pixel margins so the view fits inside the frame for the current orientation. setButton rebuilds
 * the buttons, adding scroll arrows in landscape. setShow reveals the web view one frame after the
 * window is shown, and setEnd destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using static FixedSetting;
using UnityEngine;

///<summary>
/// ウェブページ閲覧用WebViewを含むウィンドウ.
///</summary>
public class WebViewWindow : Window
{
	///<summary>
	/// WebViewWindowの挙動.
	///</summary>
	public enum Type
	{
		/// <summary>
		/// One has only a close button; Two adds a submit button and draws the close button in the
		/// smaller style.
		/// </summary>
		One,
		Two
	}
	public bool isLoadUse;
	public string url;
	public mButton close;
	public mButton submit;
	public Type type;

	
	// ボタン.
	public GenericButton closeButton;
	public GenericButton submitButton;

	public WebViewObject		webViewObject;

	public GenericButton upArrow;
	public GenericButton downArrow;
	// ***** コンストラクタ *****

	///<summary>
	/// 確認ウィンドウのコンストラクタ.
	///</summary>
	public WebViewWindow(
		GameObject 	target, 
		string 		functionName,
		string		url,
		mButton 	submit,
		mButton		close
		)
	{
		// Passing a submit button selects Type.Two.
		this.type = Type.Two;
		this.target = target;
		this.url = url;
		this.functionName = functionName;
		this.submit = submit;
		this.close = close;
	}
	
	public WebViewWindow(
		GameObject 	target, 
		string 		functionName,
		string		url,
		mButton		close
		){
		// Without a submit button the type is One and submit stays null, which moves the close
		// button to the single-button position in setButton.
		this.type = Type.One;
		this.target = target;
		this.url = url;
		this.functionName = functionName;
		this.close = close;
	}
	
	///<summary>
	/// 再描画時に再セットする.
	///</summary>
	public WebViewWindow set(
		GameObject 	target, 
		string 		functionName,
		string 		url,
		mButton 	submit,
		mButton		close
		){
		this.target = target;
		this.functionName = functionName;
		this.url = url;
		this.submit = submit;
		this.close = close;
		this.type = Type.Two;		
		// Copies the controller's keyboard manager only when one exists.
		if (controller.keyboardManager != null) mResource.WinKeyManager = controller.keyboardManager;

		// ボタンのセット.
		this.setButton();
		
		// The buttons are rebuilt before the base setup is re-run with the existing controller and
		// receiver.
		this.reiniWindow(controller);
		return this;
	}
	
	///<summary>
	/// 再描画時に再セットする.
	///</summary>
	public WebViewWindow set(
		GameObject 	target, 
		string 		functionName,
		mButton		close
		){
		// This overload takes no URL, so the window keeps the URL it already had.
		this.target = target;
		this.functionName = functionName;
		this.url = this.url;
		this.close = close;
		this.type = Type.One;
		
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
		base.iniWindow( this.target, this.functionName, controller, new GameObject().AddComponent<WebViewWindowReceiver>() );
	}
	/// <summary>
	/// Reuses this.controller and this.receiver rather than creating a receiver as iniWindow does.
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
		// Returns early until iniWindow's base call has supplied a receiver, which the buttons
		// target.
		if( this.receiver == null )
			return;
		
		// ウィンドウクラスからレシーバーを取得して初期化しておく.
		functionValue = close.functionID;
		((WebViewWindowReceiver)receiver).init(this);
		
		// The orientation sets the frame height (Height or HeightLandScape) and which white
		// backing sprite fills the frame behind the page.
		if( !mResource.Instance.scene.isLandscape )
		{
			setFrame( string.Empty, Setting.WebViewWindow.Height, close.functionID, panel );
			mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.WebViewWindow.WhiteBack.clone.set(this.panel.transform)));
		}
		else
		{	
			setFrame( string.Empty, Setting.WebViewWindow.HeightLandScape, close.functionID, panel );
			mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, 
			                           mLayout.setSprite(Setting.WebViewWindow.WhiteBackLandscape.clone.set(this.panel.transform)));
		}
		// WebView初期化.
		webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		
		//***** WebView Initializer *****
		webViewObject.Init (
			   msg =>
			   {
					// JSが読まれたらWebView削除.
					if ( msg == "clicked")
						webViewObject.SetVisibility(false);
					// The injected script below only sends "clicked", so this branch runs only
					// when the page itself calls Unity.call('showed'); it then re-enables the
					// submit button if one exists.
					if ( msg == "showed" )
					{
						// 送信ボタン表示.
						if( submitButton != null) submitButton.setDisable(false);
					}
			   },
			   // WebView閉じるボタンJS: the page is loaded after LoadURL returns, so the listener is
			   // added to each page once it has loaded.
			   ld: loaded =>
			   {
					// The listener is injected after every page load, so any click on any page
					// sends "clicked", which hides the web view.
					webViewObject.EvaluateJS("window.addEventListener('click', function() {" +
					                         "   Unity.call('clicked');" +
					                         "}, false);");
			   }
		);
		// Margins are in screen pixels from getSpaceX, getSpaceUp and getSpaceDown, and the same
		// horizontal margin is used on the left and the right.
		webViewObject.LoadURL (url);
		if( !mResource.Instance.scene.isLandscape )
			webViewObject.SetMargins ( getSpaceX(), getSpaceUp(),getSpaceX(),getSpaceDown());
		else
			webViewObject.SetMargins ( getSpaceX(), getSpaceUp(),getSpaceX(),getSpaceDown());
		// ボタンのセット.
		this.setButton();
	}
	
	public void setButton()
	{
		// 全てのボタンを削除する
		destroyButtons();

		// 送信ボタンなしは後から出現.
		if( type == Type.Two )
		{
			// Built only for Type.Two. It calls "setSubmit" on the receiver and falls back to the
			// "SubmitIcon" image when none is given.
			submitButton = GenericButton.Initialize(1,
			    receiver.gameObject,
				"setSubmit",
				string.IsNullOrEmpty( submit.image )? "SubmitIcon" : submit.image,
				submit.label,
				null,
				GenericButton.Mode.BigMenuWindow,
				Setting.ColorSet.Green.c,
				false,
				panel.transform,
				buttonPos + Setting.Window.Two.Button02
			);
		}
		// The close button uses the two-button slot whenever submit is non-null and the single
		// slot otherwise. Its style follows type: MenuWindow for Two, BigMenuWindow for One.
		closeButton = GenericButton.Initialize(2,
			receiver.gameObject,
			"setClose",
			string.IsNullOrEmpty( close.image )? "CloseIcon" : close.image,
			close.label,
			null,
			type == Type.Two? GenericButton.Mode.MenuWindow : GenericButton.Mode.BigMenuWindow,
			Setting.ColorSet.Red.c,
			false,
			panel.transform,
			buttonPos + (( this.submit != null )? Setting.Window.Two.Button01 : Setting.Window.One.Button01 )
		);
		
		// 横画面時のみ矢印ボタンが出現.
		if( mResource.Instance.scene.isLandscape )
		{
			// The arrows exist only in landscape, at fixed panel positions. They use blank images
			// and labels, and call "setUp" and "setDown" on the receiver.
			upArrow = GenericButton.Initialize(3,
				receiver.gameObject,
				"setUp",
				string.Empty,
				string.Empty,
				null,
				GenericButton.Mode.Arrow,
				Setting.ColorSet.Green.b,
				false,
				panel.transform,
				new Vector3(-300,-230,0)
			);
			downArrow = GenericButton.Initialize(4,
				receiver.gameObject,
				"setDown",
				string.Empty,
				string.Empty,
				null,
				GenericButton.Mode.Arrow,
				Setting.ColorSet.Green.b,
				false,
				panel.transform,
				new Vector3(-220,-230,0)
			);
			
			// Turning the two arrow buttons by +90 and -90 degrees makes them point in opposite
			// directions.
			upArrow.transform.localEulerAngles = new Vector3(0,0,90);
			downArrow.transform.localEulerAngles = new Vector3(0,0,-90);
		}
	}
	
	/// <summary>
	/// Returns the left and right web view margin in pixels. It takes the screen's horizontal span
	/// in design units, subtracts the window background width, halves the rest and adds a fixed
	/// inset (43 in landscape, 33 in portrait), then scales the result to real pixels. If
	/// activeHeight exceeds the default size, a default dimension is used as the span; otherwise
	/// the span is derived from the real aspect ratio. The initial orientation decides which real
	/// screen side is used. Example: RealScreenWidth 1080, RealScreenHeight 2160, DefaultHeight
	/// 1280, background 600 gives span 640, then (640-600)/2+33 = 53, and 53*1080/640 truncates to
	/// 89.
	/// </summary>
	int getSpaceX(){
		if( mResource.Instance.scene.isLandscape )
		{
			if( mResource.Instance.uiRoot.activeHeight > mLayout.DefaultWidth )
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					var tmp1 = (mLayout.DefaultHeight - Setting.Window.Background.scale.x )/ 2.0f + 43;
					return ((int)( tmp1 * ( (float)mLayout.RealScreenHeight / (float)mLayout.DefaultHeight )));
				}
				else
				{
					var tmp1 = (mLayout.DefaultHeight - Setting.Window.Background.scale.x )/ 2.0f + 43;
					return ((int)( tmp1 * ( (float)mLayout.RealScreenWidth / (float)mLayout.DefaultHeight )));
				}
			}
			else
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					var tmp2 = mLayout.RealScreenHeight * ( (float)mLayout.DefaultWidth / (float)mLayout.RealScreenWidth );
					var calcX = (tmp2- Setting.Window.Background.scale.x )/ 2.0f + 43;
					return ( (int)( calcX * ( mLayout.RealScreenHeight / tmp2 )));				
				}
				else{
					var tmp2 = mLayout.RealScreenWidth * ( (float)mLayout.DefaultWidth / (float)mLayout.RealScreenHeight );
					var calcX = (tmp2 - Setting.Window.Background.scale.x )/ 2.0f + 43;
					return ( (int)( calcX * ( mLayout.RealScreenWidth / tmp2 )));				
				}
			}
		}
		else
		{
			if( mResource.Instance.uiRoot.activeHeight > mLayout.DefaultHeight )
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					var tmp1 = (mLayout.DefaultWidth - Setting.Window.Background.scale.x )/ 2.0f + 33;
					return ((int)( tmp1 * ( (float)mLayout.RealScreenWidth / (float)mLayout.DefaultWidth )));
				}
				else
				{
					var tmp1 = (mLayout.DefaultWidth - Setting.Window.Background.scale.x )/ 2.0f + 33;
					return ((int)( tmp1 * ( (float)mLayout.RealScreenHeight / (float)mLayout.DefaultWidth )));
				}
			}
			else
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					var tmp2 = mLayout.RealScreenWidth * ( (float)mLayout.DefaultHeight / (float)mLayout.RealScreenHeight );
					var calcX = (tmp2- Setting.Window.Background.scale.x )/ 2.0f + 33;
					return ( (int)( calcX * ( mLayout.RealScreenWidth / tmp2 )));				
				}
				else{
					var tmp2 = mLayout.RealScreenHeight * ( (float)mLayout.DefaultHeight / (float)mLayout.RealScreenWidth );
					var calcX = (tmp2 - Setting.Window.Background.scale.x )/ 2.0f + 33;
					return ( (int)( calcX * ( mLayout.RealScreenHeight / tmp2 )));				
				}
			}
		}
	}

	/// <summary>
	/// Top margin in pixels. It uses the same span selection as getSpaceX, but subtracts the window
	/// height (HeightLandScape or Height) instead of the background width, and adds 43 in landscape
	/// and 46 or 33 in portrait before scaling to real pixels.
	/// </summary>
	int getSpaceUp(){
		float tmp; 
		if( mResource.Instance.scene.isLandscape )
		{
			if( mResource.Instance.uiRoot.activeHeight > mLayout.DefaultWidth )
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					var tmp1 = mLayout.RealScreenWidth * ( (float)mLayout.DefaultHeight / (float)mLayout.RealScreenHeight );
					tmp = (tmp1 - Setting.WebViewWindow.HeightLandScape );
					tmp /= 2.0f;
					tmp += 43;
					return ((int)( tmp * ( mLayout.RealScreenWidth / tmp1)));
				}
				else
				{
					var tmp2 = mLayout.RealScreenHeight * ( (float)mLayout.DefaultHeight / (float)mLayout.RealScreenWidth );
					tmp = (tmp2 - Setting.WebViewWindow.HeightLandScape );
					tmp /= 2.0f;
					tmp += 43;
					return ( (int)( tmp * ( mLayout.RealScreenHeight / tmp2 )));				
				}
			}
			else
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					tmp = (mLayout.DefaultWidth - Setting.WebViewWindow.HeightLandScape );
					tmp /= 2.0f;
					tmp += 43;
					return ((int)( tmp * ( (float)mLayout.RealScreenWidth / (float)mLayout.DefaultWidth )));				
				}
				else
				{
					tmp = (mLayout.DefaultWidth - Setting.WebViewWindow.HeightLandScape );
					tmp /= 2.0f;
					tmp += 43;
					return ((int)( tmp * ( (float)mLayout.RealScreenHeight / (float)mLayout.DefaultWidth )));				
				}
			}
		}
		else
		{
			if( mResource.Instance.uiRoot.activeHeight > mLayout.DefaultHeight )
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					var tmp1 = mLayout.RealScreenHeight * ( (float)mLayout.DefaultWidth / (float)mLayout.RealScreenWidth );
					tmp = (tmp1 - Setting.WebViewWindow.Height );
					tmp /= 2.0f;
					tmp += 46;
					return ((int)( tmp * ( mLayout.RealScreenHeight /tmp1 )));
				}
				else
				{
					var tmp1 = mLayout.RealScreenWidth * ( (float)mLayout.DefaultWidth / (float)mLayout.RealScreenHeight );
					tmp = (tmp1 - Setting.WebViewWindow.Height );
					tmp /= 2.0f;
					tmp += 46;
					return ((int)( tmp * ( mLayout.RealScreenWidth / tmp1 )));
				}
			}
			else
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					tmp = (mLayout.DefaultHeight - Setting.WebViewWindow.Height );
					tmp /= 2.0f;
					tmp += 33;
					return ((int)( tmp * ( (float)mLayout.RealScreenHeight / (float)mLayout.DefaultHeight )));				
				}
				else
				{
					tmp = (mLayout.DefaultHeight - Setting.WebViewWindow.Height );
					tmp /= 2.0f;
					tmp += 33;
					return ((int)( tmp * ( (float)mLayout.RealScreenWidth / (float)mLayout.DefaultHeight )));				
				}
			}
		}
	}

	/// <summary>
	/// Bottom margin in pixels. It is computed like getSpaceUp but adds a larger fixed inset (165,
	/// or 140 in the portrait default-size branch), so the web view ends higher above the frame's
	/// lower edge.
	/// </summary>
	int getSpaceDown(){
		float tmp;
		if( mResource.Instance.scene.isLandscape )
		{
			if( mResource.Instance.uiRoot.activeHeight > mLayout.DefaultWidth )
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					var tmp1 = mLayout.RealScreenWidth * ( (float)mLayout.DefaultHeight / (float)mLayout.RealScreenHeight );
					tmp = (tmp1 - Setting.WebViewWindow.HeightLandScape );
					tmp /= 2.0f;
					tmp += 165;
					return ((int)( tmp * ( mLayout.RealScreenWidth / tmp1)));
				}
				else
				{
					var tmp2 = mLayout.RealScreenHeight * ( (float)mLayout.DefaultHeight / (float)mLayout.RealScreenWidth );
					tmp = (tmp2 - Setting.WebViewWindow.HeightLandScape );
					tmp /= 2.0f;
					tmp += 165;
					return ( (int)( tmp * ( mLayout.RealScreenHeight / tmp2 )));				
				}
			}
			else
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					tmp = (mLayout.DefaultWidth - Setting.WebViewWindow.HeightLandScape );
					tmp /= 2.0f;
					tmp += 165;
					return ((int)( tmp * ( (float)mLayout.RealScreenWidth / (float)mLayout.DefaultWidth )));				
				}
				else
				{
					tmp = (mLayout.DefaultWidth - Setting.WebViewWindow.HeightLandScape );
					tmp /= 2.0f;
					tmp += 165;
					return ((int)( tmp * ( (float)mLayout.RealScreenHeight / (float)mLayout.DefaultWidth )));				
				}
			}
		}
		else
		{		
			if( mResource.Instance.uiRoot.activeHeight > mLayout.DefaultHeight )
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					var tmp1 = mLayout.RealScreenHeight * ( (float)mLayout.DefaultWidth / (float)mLayout.RealScreenWidth );
					tmp = (tmp1 - Setting.WebViewWindow.Height );
					tmp /= 2.0f ;
					tmp += 165;
					return ((int)( tmp * ( mLayout.RealScreenHeight /tmp1 )));
				}
				else
				{
					var tmp1 = mLayout.RealScreenWidth * ( (float)mLayout.DefaultWidth / (float)mLayout.RealScreenHeight );
					tmp = (tmp1 - Setting.WebViewWindow.Height );
					tmp /= 2.0f;
					tmp += 165;
					return ((int)( tmp * ( mLayout.RealScreenWidth / tmp1 )));
				}
			}
			else
			{
				if( mLayout.initialOrientation == ScreenOrientation.Portrait ||
				   mLayout.initialOrientation == ScreenOrientation.PortraitUpsideDown )
				{
					tmp = (mLayout.DefaultHeight - Setting.WebViewWindow.Height );
					tmp /= 2.0f;
					tmp += 140;
					return ((int)( tmp * ( (float)mLayout.RealScreenHeight / (float)mLayout.DefaultHeight )));				
				}
				else
				{
					tmp = (mLayout.DefaultHeight - Setting.WebViewWindow.Height );
					tmp /= 2.0f;
					tmp += 140;
					return ((int)( tmp * ( (float)mLayout.RealScreenWidth / (float)mLayout.DefaultHeight )));				
				}
			}
		}
	}
	///<summary>
	/// ボタンオブジェクトを初期化する.
	///</summary>
	public void destroyButtons()
	{
		// Null checks make the first call harmless before any button exists. The arrow buttons are
		// not touched here.
		if( submitButton != null)
			UnityEngine.Object.Destroy(submitButton.gameObject);
		if( closeButton != null)
			UnityEngine.Object.Destroy(closeButton.gameObject);
	}
		
	
	///<summary>
	/// ウィンドウ開閉演出用.
	///</summary>
	public override IEnumerator setShow()
	{
		// The one-frame wait means the web view is made visible only after the window's show step
		// has started.
		yield return null;
		webViewObject.SetVisibility (true);
	}
	public override void setEnd()
	{
		// Destroying the GameObject removes the native web view along with it when the window
		// ends.
		UnityEngine.Object.Destroy(webViewObject.gameObject);
	}
}
