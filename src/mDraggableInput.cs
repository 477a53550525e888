/*
 * Forwards press and drag events to a panel with SendMessage, so drags here act on that panel;
 * init with no argument clears the panel and stops forwarding.
 */
using UnityEngine;

/*
#################################
# mDraggableInput
# 
# Input Handler Utility Object
#
# Version : 2014.0911
#################################
*/

public class mDraggableInput : mObject
{
    private MonoBehaviour panel;

    public void init()
    {
        panel = null;
    }

    public void init(MonoBehaviour panel)
    {
        this.panel = panel;
    }

    void OnPress(bool isDown)
    {
        if (panel == null || panel.gameObject == null) return;

        panel.SendMessage("OnPress", isDown);
    }

    void OnDrag(Vector2 delta)
    {
        if (panel == null || panel.gameObject == null) return;

        panel.SendMessage("OnDrag", delta);
    }
}
