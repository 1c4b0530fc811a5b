/*
 * On a new touch with input unlocked, raycasts up to 10 units against one layer, tints the hit
 * object red and stores its name, parsed as an integer, as selectedField.
 */
using UnityEngine;

public class tableColliderTrigger : MonoBehaviour
{
    void Update()
    {
        if ((!c_globals.isInputLocked) && (Input.touchCount > 0))
        {
            // 1024 is 1 << 10, so only colliders on layer 10 count; an object named "3" selects
            // field 3, and a non-numeric name makes int.Parse throw.
            int layerMask = 1024;

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray r = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hitInfo = new RaycastHit();
                // trigger - ok button
                if (Physics.Raycast(r, out hitInfo, 10f, layerMask))
                {
                    hitInfo.collider.gameObject.renderer.material.color = Color.red;
                    c_globals.selectedField = int.Parse(hitInfo.collider.gameObject.name);
                }


            }
        }
    }
}
