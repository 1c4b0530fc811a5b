/*
 * Stores, as selectedTextField, the name of any layer-11 collider a new touch hits within 10
 * units, even while input is locked.
 */
using UnityEngine;

public class textFieldTrigger : MonoBehaviour
{
    void Update()
    {

        if (Input.touchCount > 0)
        {
            // 2048 is 1 << 11, which selects layer 11 only.
            int layerMask = 2048;
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hitInfo = new RaycastHit();
                // trigger - ok button
                if (Physics.Raycast(r, out hitInfo, 10f,layerMask))
                {
                    c_globals.selectedTextField = hitInfo.collider.gameObject.name;
                }

            }

        }
    }
}
