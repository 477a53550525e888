/*
 * Base class for screen controllers. It holds a readiness flag and builds or shows localized error
 * dialogs from fixed text keys. It maps server error codes in a response dictionary to those
 * dialogs. It also offers empty virtual hooks for init, close, exit and finish, plus click-sound
 * names, for subclasses to override. Shown dialogs go through WindowController.Init with the Show
 * option, and the ShowErrorWindow and InvalidError paths then release the named query through
 * mResource.Asset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Controller : mObject {
	/// <summary>
	/// Returned by isReadyToStart. Nothing in this class assigns it, so a subclass must set it to
	/// true once the controller can run.
	/// </summary>
	protected	bool	amb = false;

	public	Controller()
	{
	}

	/// <summary>
	/// ビューコントローラの処理を実行できる状態か取得
	/// </summary>
	public	bool	isReadyToStart()
	{
		return	amb;
	}

	/// <summary>
	/// ビューコントローラの初期化
	/// </summary>
	public virtual void init()
	{
	}

	#region GameErrorProcess
	/// <summary>
	/// エラーウインドウを返す（テキストのキーは固定）
	/// </summary>
	public virtual ErrorWindow Error(GameObject obj,  bool returnFlag, bool autoBack = false)
	{
		// Button choice: returnFlag with autoBack gives only Return; returnFlag alone gives Retry
		// and Return; without returnFlag only Retry, whatever autoBack is. The window is built and
		// returned but not shown.
		if(returnFlag == true && autoBack)
		{
			return	new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("DataInvalid"),
							   new mButton("return",Localization.Get("RETURN")));
		}
		else if(returnFlag == true)
		{
			return	new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("DataInvalid"),
							   new mButton("retry",Localization.Get("RETRY")),
							   new mButton("return",Localization.Get("RETURN")));
		}
		else
		{
			return	new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("DataInvalid"),
							   new mButton("retry",Localization.Get("RETRY")));
		}
	}

	/// <summary>
	/// ネットワークエラーウインドウを返す（テキストのキーは固定）
	/// </summary>
	public virtual ErrorWindow NetworkError(GameObject obj, string queryKey, bool returnFlag, bool autoBack = false)
	{
		// Same button rules as Error; only the body text differs, using the CantGetData key.
		if(returnFlag == true && autoBack)
		{
			return	new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("CantGetData"),
							   new mButton("return",Localization.Get("RETURN")));
		}
		else if(returnFlag == true)
		{
			return	new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("CantGetData"),
							   new mButton("retry",Localization.Get("RETRY")),
							   new mButton("return",Localization.Get("RETURN")));
		}
		else
		{
			return	new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("CantGetData"),
							   new mButton("retry",Localization.Get("RETRY")));
		}
	}

	/// <summary>
	/// エラーウインドウを表示（テキストのキーは固定）
	/// </summary>
	public virtual void InvalidError(GameObject obj, string queryKey, bool returnFlag, bool autoBack = false)
	{
		// Shows the DataInvalid dialog at once, with the same three button layouts as Error.
		if(returnFlag == true && autoBack)
		{
			WindowController.Init("ErrorWindow",
					new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("DataInvalid"),
					   new mButton("return",Localization.Get("RETURN"))),
					new WindowController.WindowOption[]{WindowController.WindowOption.Show});
		}
		else
		{
			WindowController.Init("ErrorWindow",
					returnFlag ?
					new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("DataInvalid"),
							   new mButton("retry",Localization.Get("RETRY")),
							   new mButton("return",Localization.Get("RETURN"))) :
					new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get("DataInvalid"),
							   new mButton("retry",Localization.Get("RETRY"))),
					new WindowController.WindowOption[]{WindowController.WindowOption.Show});
		}
		// The query is destroyed only after the window has been handed to WindowController. A null
		// queryKey skips this step, so callers with no pending query pass null.
		if(queryKey != null)
			mResource.Asset.destroyQuery(queryKey);
	}

	/// <summary>
	/// エラーウインドウを表示
	/// </summary>
	public virtual void ShowErrorWindow(GameObject obj, string textKey, string queryKey, bool returnFlag, bool autoBack = false)
	{
		// Like InvalidError, but the body text comes from the caller's key: textKey
		// "InMaintenance" shows Localization.Get("InMaintenance") under the ERROR title.
		if(returnFlag == true && autoBack)
		{
			WindowController.Init("ErrorWindow",
					new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get(textKey),
					   new mButton("return",Localization.Get("RETURN"))),
					new WindowController.WindowOption[]{WindowController.WindowOption.Show});
		}
		else
		{
			WindowController.Init("ErrorWindow",
					returnFlag ?
					new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get(textKey),
							   new mButton("retry",Localization.Get("RETRY")),
							   new mButton("return",Localization.Get("RETURN"))) :
					new ErrorWindow(obj,"exit",Localization.Get("ERROR"),Localization.Get(textKey),
							   new mButton("retry",Localization.Get("RETRY"))),
					new WindowController.WindowOption[]{WindowController.WindowOption.Show});
		}
		if(queryKey != null)
			mResource.Asset.destroyQuery(queryKey);
	}

	/// <summary>
	/// エラーコードのチェック＆エラーウインドウの表示
	/// </summary>
	public virtual void ErrorCodeProcess(IDictionary dict, GameObject obj, string queryKey, bool returnFlag)
	{
		// A response without an "error" entry counts as success, and nothing is shown.
		if(!dict.Contains("error"))
			return;

		// The value is unboxed as long and then narrowed to int, so it must be stored as a boxed
		// long; a boxed int would throw InvalidCastException. Each branch maps one
		// Setting.ErrorCode value to its text key. autoBack is never passed, so these dialogs
		// always offer Retry, plus Return when returnFlag is set.
		if((int)(long)dict["error"] == Setting.ErrorCode.Comunicate.Failure)
		{
			ShowErrorWindow(obj,"CantGetData",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Comunicate.DataInvalid)
		{
			ShowErrorWindow(obj,"DataInvalid",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Comunicate.Maintenance)
		{
			ShowErrorWindow(obj,"InMaintenance",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Comunicate.ServiceStop)
		{
			ShowErrorWindow(obj,"ServiceStop",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.ItemCodeUsed)
		{
			ShowErrorWindow(obj,"ItemCodeUsed",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.ItemCodeInvalid)
		{
			ShowErrorWindow(obj,"ItemCodeInvalid",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.PresentWordUsed)
		{
			ShowErrorWindow(obj,"PresentWordUsed",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.PresentWordInvalid)
		{
			ShowErrorWindow(obj,"PresentWordInvalid",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.FriendCodeUsed)
		{
			ShowErrorWindow(obj,"FriendCodeUsed",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.FriendCodeUnUsed)
		{
			ShowErrorWindow(obj,"FriendCodeUnUsed",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.FriendCodeInvalid)
		{
			ShowErrorWindow(obj,"FriendCodeInvalid",queryKey,returnFlag);
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.MoneyNotEnough)
		{
		}
		else if((int)(long)dict["error"] == Setting.ErrorCode.Data.VersionInvalid)
		{
			// A version mismatch opens an information window instead of an error window, and only
			// when the response carries a "url". Without it nothing is shown and the query is not
			// destroyed.
			if(!dict.Contains("url"))
				return;

			// The URL string itself is used as the button key, paired with the toAppSite action.
			WindowController.Init("InvalidError", new InfomationWindow(obj,"toAppSite",Localization.Get("Confimation"),Localization.Get("VersionInvalid"),
										  new mButton((string)dict["url"],Localization.Get("GoVersionUp"))),
										  new WindowController.WindowOption[]{WindowController.WindowOption.Show});
		}
		else
		{
			// Any code not matched above falls back to the generic DataInvalid message.
			ShowErrorWindow(obj,"DataInvalid",queryKey,returnFlag);
		}
	}
	#endregion

	/// <summary>
	/// クリック音
	/// </summary>
	public virtual string sClick()
	{
		// Both click-sound getters return the same name; a subclass overrides either one to use a
		// different sound.
		return	"Click01";
	}

	/// <summary>
	/// メインのクリック音
	/// </summary>
	public virtual string sClickMain()
	{
		return	"Click01";
	}

	/// <summary>
	/// 画面の終了処理
	/// </summary>
	public virtual void close()
	{
	}

	/// <summary>
	/// 画面の終了処理(mode)
	/// </summary>
	/// <param name="mode">
	/// A <see cref="System.String"/>
	/// </param>
	public virtual void close(string mode)
	{
	}

	/// <summary>
	/// 画面の終了処理
	/// </summary>
	public virtual void exit()
	{
	}

	/// <summary>
	/// 画面の終了処理
	/// </summary>
	public virtual void exit(string mode)
	{
	}

	/// <summary>
	/// 画面の終了処理(mode)
	/// </summary>
	/// <param name="mode">
	/// A <see cref="System.String"/>
	/// </param>
	public virtual void finish(string mode)
	{
	}
}
