/*
 * On each frame with input unlocked and a touch just begun, raycasts up to 10 units; hitting
 * PlayButton sets isPlayButtonOn and clears isUserAvatarGetOnce, the flag WaitForAvatarDownLoad
 * sets after a download.
 */
using UnityEngine;

public class playButtonTrigger : MonoBehaviour
{
    void Update()
    {
        if ((!c_globals.isInputLocked) && (Input.touchCount > 0))
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hitInfo = new RaycastHit();
                // trigger - ok button
                if (Physics.Raycast(r, out hitInfo, 10f))
                {
                    if (hitInfo.collider.name == "PlayButton")
                        {
                            c_globals.isPlayButtonOn = true;
                            c_globals.isUserAvatarGetOnce = false;
                        }
                }
            }
        }
    }
}
