/*
 * Records which cashier button was clicked, by its object name, unless input is locked.
 */
using UnityEngine;

public class cashierButtonTrigger : MonoBehaviour
{
    void OnMouseDown()
    {
        if (!c_globals.isInputLocked)
        {
            c_globals.cashierButton = this.gameObject.name;
            c_globals.isCashierClicked = true;
        }
    }
}
