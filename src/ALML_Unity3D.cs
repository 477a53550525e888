/*
 * Lets Unity code run a license check or a cache clear in an Android Java library and get the
 * outcome through C# delegates. LicenseCheck and ClearCache both go through CallAlml. On the
 * Android UI thread, CallAlml builds a new Java library object with an AlmlListener proxy wrapped
 * around this controller, then calls the named Java method. The Java side later calls the proxy's
 * methods by name. Each of those forwards to the matching Fire method, which invokes its delegate
 * only when one is assigned.
 */
using UnityEngine;

public class AlmlController : IAlmlListener {
	public delegate void BindError(int errorCode, string errorMessage);
	public BindError OnBindError;

	public delegate void AuthSuccess(string message);
	public AuthSuccess OnAuthSuccess;

	public delegate void AuthError(bool isApassError, int errorCode, string errorMessage);
	public AuthError OnAuthError;

	public delegate void ClearCacheSuccess();
	public ClearCacheSuccess OnClearCacheSuccess;

	/// <summary>
	/// constructor
	/// </summary>
	public AlmlController() {}

	/// <summary>
	/// ライセンス認証開始
	/// </summary>
	/// <param name="checkSmartpass">Whethe or not to use Smartpass.</param>
	/// <param name="publicKey">Public key.</param>
	public void LicenseCheck(bool checkSmartpass, string publicKey)
	{
		CallAlml("requestLicense", checkSmartpass, publicKey);
	}

	/// <summary>
	/// キャッシュクリア
	/// </summary>
	public void ClearCache()
	{
		// The false flag and null key only feed the Java constructor; clearCache itself is called
		// with no arguments.
		CallAlml("clearCache", false, null);
	}

	/// <summary>
	/// ALML共通処理
	/// </summary>
	/// <param name="methodName">Method name.</param>
	/// <param name="checkSmartpass">Whethe or not to use Smartpass.</param>
	/// <param name="publicKey">Public key.</param>
	private void CallAlml(string methodName, bool checkSmartpass, string publicKey)
	{
		// The current activity is fetched once and used twice: as the target of runOnUiThread and
		// as a constructor argument for the Java object.
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		// The lambda is queued on the UI thread, so CallAlml returns before the Java object exists
		// and results come back only through the listener.
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			// Each call builds a fresh Java object and a fresh proxy that holds this controller.
			AndroidJavaObject alml = new AndroidJavaObject("jp.co.cyrerex.smartpass.lib.AlmlLicense", checkSmartpass, activity, new AlmlListener(this));
			// Any other method name still constructs the Java object but invokes nothing on it.
			if (methodName == "requestLicense") {
				alml.Call(methodName, publicKey);
			} else if (methodName == "clearCache") {
				alml.Call(methodName);
			}
		}));
	}

	/// <summary>
	/// With no delegate assigned, the callback is dropped without error; the other three Fire
	/// methods follow the same rule.
	/// </summary>
	public void FireOnBindError(int errorCode, string errorMessage) {
		if (OnBindError != null) {
			OnBindError(errorCode, errorMessage);
		}
	}

	public void FireOnAuthSuccess(string message) {
		if (OnAuthSuccess != null) {
			OnAuthSuccess(message);
		}
	}

	public void FireOnAuthError(bool isApassError, int errorCode, string errorMessage) {
		if (OnAuthError != null) {
			OnAuthError(isApassError, errorCode, errorMessage);
		}
	}

	public void FireOnClearCacheSuccess() {
		if (OnClearCacheSuccess != null) {
			OnClearCacheSuccess();
		}
	}
}

/// <summary>
/// Unity routes each call the Java side makes on the named interface to the C# method of the same
/// name here, so these private lowercase methods are reached only from Java.
/// </summary>
public class AlmlListener : AndroidJavaProxy {

	private IAlmlListener IAlmlListener;

	/// <summary>
	/// constructor
	/// </summary>
	/// <param name="listener">Listener.</param>
	public AlmlListener(IAlmlListener listener) : base("jp.co.cyrerex.smartpass.lib.UnityAlmlListener") {
		IAlmlListener = listener;
	}

	/// <summary>
	/// 認証処理エラー時に実行する
	/// </summary>
	void onBindError(int errorCode, string errorMessage)
	{
		if (IAlmlListener != null) {
			IAlmlListener.FireOnBindError (errorCode, errorMessage);
		}
	}

	/// <summary>
	/// ライセンス認証成功時に実行する
	/// </summary>
	void onAuthorizationSuccess(string message) {
		if (IAlmlListener != null) {
			IAlmlListener.FireOnAuthSuccess (message);
		}
	}

	/// <summary>
	/// ライセンス認証失敗時に実行する
	/// </summary>
	void onAuthorizationError(bool isApassError, int errorCode, string errorMessage) {
		if (IAlmlListener != null) {
			IAlmlListener.FireOnAuthError (isApassError, errorCode, errorMessage);
		}
	}

	/// <summary>
	/// キャッシュクリア完了時に実行する
	/// </summary>
	void onClearCacheSuccess() {
		if (IAlmlListener != null) {
			IAlmlListener.FireOnClearCacheSuccess ();
		}
	}
}
