/*
 * Receives the button presses of a PayPrizmWindow and reports the matching button's function ID
 * through the base set, using the window's functionName. Each frame it also rewrites the balance
 * label when the user's charged plus free prizm total has changed.
 */
using UnityEngine;

/// <summary>
/// プリズム購入ウインドウの入力を担うスクリプト。
/// </summary>
public class PayPrizmWindowReceiver : WindowReceiver
{
    private PayPrizmWindow window;

    public void init (PayPrizmWindow window)
    {
        this.window = window;
    }

    public void setYes ()
    {
        set(functionName, window.yes.functionID);
    }

    public void setNo ()
    {
        set(functionName, window.no.functionID);
    }

    public void setCure ()
    {
        set(functionName, window.cure.functionID);
    }
    
    void Update ()
    {
        if (window == null)
        {
            return;
        }

        // ゲストはチェックしない
        if (mResource.User.isGuest)
        {
            return;
        }

        if (window.pointLabel == null)
        {
            return;
        }
        else
        {
            // For example, if the label shows "150" and the user now has 120 charged and 50 free,
            // the total is 170 and the label is rewritten. int.Parse throws if the label is not an
            // integer.
            if (int.Parse(window.pointLabel.text) != mResource.User.prizm_charge + mResource.User.prizm_free)
            {
                window.pointLabel.text = string.Empty + ( mResource.User.prizm_charge + mResource.User.prizm_free );
            }
        }
    }
}
