/*
 * Turns a first-touch tap on the buy-in back or OK button into a c_globals flag, and acts only
 * while isInputLocked is true.
 */
using UnityEngine;

public class c_buyInOKTrigger : MonoBehaviour {

	void Update () {
		if (c_globals.isInputLocked) {
			if (Input.touchCount > 0) { 				
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);					
					RaycastHit hit = new RaycastHit ();				
					// The ray reaches only 10 units, and buttons are matched by object name.
					if (Physics.Raycast(ray, out hit, 10)) {
						if(hit.collider.gameObject.name == "backButton"){
							c_globals.isBackBuyIn = true;
							return;
						}
						if(hit.collider.gameObject.name == "buyInOkButton"){
							c_globals.isAmountSelected = true;
							return;
						}	
					}
				} 
			}
		}
	}
}
