/*
 * Turns ContinueBonusWindow yes and no presses into inherited set calls carrying that button's
 * functionID. init must run first.
 */
using UnityEngine;

public class ContinueBonusWindowReceiver : WindowReceiver {
    ContinueBonusWindow window;

    public void init(ContinueBonusWindow window)
    {
        this.window = window;
    }

    public void setYes()
    {
        set(functionName, window.yes.functionID);
    }

    public void setNo()
    {
        set(functionName, window.no.functionID);
    }
}
