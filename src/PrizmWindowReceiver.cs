/*
 * Receives PrizmWindow input: close and bought report their function IDs through the base set, and
 * setItem, which the money list calls, passes the item ID on to window.update.
 */
using UnityEngine;

/// <summary>
/// プリズム購入ウインドウの入力を担うスクリプト。
/// </summary>
public class PrizmWindowReceiver : WindowReceiver
{
    private PrizmWindow window;

    public void init (PrizmWindow window)
    {
        this.window = window;
    }

    public void setClose ()
    {
        set(functionName, window.close.functionID);
    }

    public void setBought ()
    {
        set(functionName, window.baught.functionID);
    }
    
    public void setItem (string id)
    {
        window.update(id);
    }
}
