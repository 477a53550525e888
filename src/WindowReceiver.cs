using UnityEngine;

/// <summary>
/// Base of every window's receiver, the object the window's buttons call. It keeps the caller
/// (target and functionName) and the WindowController, and set hands the chosen button's ID back
/// through controller.exit, which closes the window and then sends it to the caller.
/// </summary>
public class WindowReceiver : MonoBehaviour {

	/// <summary>
	/// 呼び出し元
	/// </summary>
	public GameObject target;

	/// <summary>
	/// 終了時に呼び出し元で呼ぶ関数名
	/// </summary>
	public string functionName;

	/// <summary>
	/// このウィンドウを管理するコントローラー
	/// </summary>
	public WindowController controller;

	public void initBase(GameObject target, string functionName, WindowController controller)
	{
		this.target = target;
		this.functionName = functionName;
		this.controller = controller;
	}

	/// <summary>
	/// Closes the window; once it is gone, target receives functionName(functionID).
	/// </summary>
	public void set(string functionName, string functionID)
	{
		controller.exit(target, functionName, functionID);
	}
}
