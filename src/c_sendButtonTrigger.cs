/*
 * Sets the global send flag when this object's collider is clicked.
 */
using UnityEngine;

public class c_sendButtonTrigger : MonoBehaviour {

	void OnMouseDown()
	{
		c_globals.isSendClicked = true;
	}
}
