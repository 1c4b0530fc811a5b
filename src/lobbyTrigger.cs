/*
 * Clicking this object's collider sets Main_script's static disconnect flag; nothing else happens
 * here.
 */
using UnityEngine;

public class lobbyTrigger : MonoBehaviour {

	void OnMouseDown () {
        Main_script.isDisconnect = true;
	}
}
