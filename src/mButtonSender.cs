/*
 * Relays a press to a chosen GameObject: init sets the target and the method name, and each
 * OnPress calls that method with the press state.
 */
using UnityEngine;

/*
#################################
# mButtonSender
# 
# mButton Register - Send Press Object Function
#
# Version : 2014.1007
#################################
*/

public class mButtonSender : MonoBehaviour
{
    private GameObject target;
    private string functionID;

    public void init(GameObject target, string functionID)
    {
        this.target = target;
        this.functionID = functionID;
    }

    void OnPress(bool isDown)
    {
        target.SendMessage(functionID, isDown, SendMessageOptions.DontRequireReceiver);
    }
}
