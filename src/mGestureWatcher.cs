/*
 * Detects a horizontal swipe between press and release and sends its direction to a named method
 * on the target: 1 when x decreases, -1 when it increases.
 */
using UnityEngine;

/*
#################################
# mGestureWatcher
# 
# Gesture Watcher Utility Object
#
# Version : 2014.1007
#################################
*/

public class mGestureWatcher : mObject
{
    private GameObject target;
    private string functionID;

    private Vector3 beforeInput;

    public void init()
    {
        target = null;
    }

    public mGestureWatcher init(GameObject target, string functionID)
    {
        this.target = target;
        this.functionID = functionID;

        return this;
    }

    void OnPress(bool isDown)
    {
        if (target == null || target.gameObject == null) return;

        if (isDown)
        {
            beforeInput = mLayout.input();
        }
        else
        {
            var v = mLayout.input();

            // A release more than GestureLengthY above or below the press point counts as no
            // swipe. Otherwise, with GestureLengthX at 50, pressing at x 300 and releasing at x
            // 200 sends 1, while a move of 50 or less sends nothing.
            if(beforeInput.y + Setting.Page.GestureLengthY < v.y || beforeInput.y - Setting.Page.GestureLengthY > v.y) return;

            if (beforeInput.x - Setting.Page.GestureLengthX > v.x)
            {
                target.SendMessage(functionID, 1);
            }
            else if (beforeInput.x + Setting.Page.GestureLengthX < v.x)
            {
                target.SendMessage(functionID, -1);
            }
        }
    }
}
