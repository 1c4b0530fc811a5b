/*
 * On a new touch, raycasts up to 10 units and, on hitting the collider named updateButton, sets
 * isUpdateButtonPressed for showUpdateWindow to act on. It does not check isInputLocked, and it
 * never clears the flag itself.
 */
using UnityEngine;

public class updateTrigger : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {

                Ray r = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hitInfo = new RaycastHit();

                // trigger - ok button
                if (Physics.Raycast(r, out hitInfo, 10f))
                {
                    if (hitInfo.collider.name == "updateButton")
                    {
                        // event - ok button

                        c_globals.isUpdateButtonPressed = true;
                    }
                }
            }
        }
    }
}
