/*
 * Accepts a refresh click only while input is locked, raising the refresh and cashier-reset flags.
 */
using UnityEngine;

public class refreshButtonTrigger : MonoBehaviour
{
    void OnMouseDown()
    {
        if (c_globals.isInputLocked == true)
        {
            c_globals.isRefreshButtonPressed = true;
            c_globals.isCashierReset = true;
        }
    }



}
