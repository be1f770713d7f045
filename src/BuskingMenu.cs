/*
 * Ends the player's busking when this menu's close action is invoked.
 */
using UnityEngine;

public class BuskingMenu : MonoBehaviour
{

    public void DoClose()
    {
        Tramp.theTramp.stopBusking();
    }
}
