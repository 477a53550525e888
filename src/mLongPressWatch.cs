/*
 * Forwards press and drag events to mControl and, if a press is held for
 * Setting.Main.LongPressTime without release or drag, sends functionID with true to target.
 */
using UnityEngine;

public class mLongPressWatch : mObject
{
	public GameObject target;
	public string functionID;
	
	// ボタンを登録
	public void init(GameObject target, string functionID)
	{
		this.target = target;
		this.functionID = functionID;
	}
	
	// 押された時
	void OnPress(bool isDown)
	{
		if (!enabled) return;
		
		// ロングプレス
		mControl.touch(isDown);
		if (isDown) Invoke("LongPressInvoke", Setting.Main.LongPressTime);
		else if (IsInvoking("LongPressInvoke")) CancelInvoke("LongPressInvoke");
		
		// ドラッグ
		mControl.drag(isDown);
	}
	
	// ドラッグされた時
	void OnDrag(Vector2 delta)
	{
		mControl.drag(delta);
		// Any drag movement cancels a pending long press, so only a stationary hold triggers it.
		if (IsInvoking("LongPressInvoke")) CancelInvoke("LongPressInvoke");
	}
	
	// ロングプレス発動
	public void LongPressInvoke()
	{
		if (target != null && !string.IsNullOrEmpty(functionID))
		{
			// If target has no method named functionID, nothing happens and no error is raised.
			target.SendMessage(functionID, true, SendMessageOptions.DontRequireReceiver);
		}
	}
}
