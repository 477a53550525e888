/*
 * Receives the button presses of a PlayViewInfomationWindow. Each handler first destroys the
 * window's sample player and then reports the matching button's function ID through the base set,
 * using the window's functionName.
 */
using UnityEngine;

/// <summary>
/// プレイビュー情報ウインドウの入力を担うスクリプト。
/// </summary>
public class PlayViewInfomationWindowReceiver : WindowReceiver
{
    private PlayViewInfomationWindow window;

    /// <summary>
    /// 初期化。
    /// </summary>
    /// <param name="window">紐づくウインドウ。</param>
    public void init (PlayViewInfomationWindow window)
    {
        this.window = window;
    }

    /// <summary>
    /// 変更ボタンが押下された。
    /// </summary>
    public void setChange ()
    {
        // window.samplePlayer is only set once setWindow has run, and this line needs it.
        window.samplePlayer.Destroy();
        set(functionName, window.change.functionID);
    }

    /// <summary>
    /// 外すボタンが押下された。
    /// </summary>
    public void setRemove ()
    {
        window.samplePlayer.Destroy();
        set(functionName, window.remove.functionID);
    }

    /// <summary>
    /// 閉じるボタンが押下された。
    /// </summary>
    public void setClose ()
    {
        window.samplePlayer.Destroy();
        set(functionName, window.close.functionID);
    }
}
