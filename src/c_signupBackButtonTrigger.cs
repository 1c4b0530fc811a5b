/*
 * Detects a touch on the sign-up back button by raycasting 10 units from where the first touch
 * begins, and sets the global back flag that c_signUpManager acts on. Touches are ignored while
 * input is locked.
 */
using UnityEngine;

public class c_signupBackButtonTrigger : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        if (c_globals.isInputLocked == false)
        {
            if (Input.touchCount > 0)
            {    
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {

                    Ray l_ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit l_hit;
                    if (Physics.Raycast(l_ray, out l_hit, 10f))
                    {
                        if (l_hit.collider.name == "backButtonSignUp")
                        {
                            c_globals.isbackSignUpPressed = true;
                        }
                    }
                }
            }
        }
	}
}
