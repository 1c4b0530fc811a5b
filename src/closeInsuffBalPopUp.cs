/*
 * Closes the insufficient-balance popup on touch. Start loads the close-button textures into
 * shared globals and shows the active one. On each frame, a touch that has just begun is raycast
 * up to 10 units, and a hit on the collider named CloseWarning clears
 * c_lobbyDataManager.IsInsuffBalance.
 */
using UnityEngine;

public class closeInsuffBalPopUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
        c_globals.okButtonNatural = Resources.Load("Lobby/Textures/imgCloseButton") as Texture2D;
        c_globals.okButtonMouseOver = Resources.Load("Lobby/Textures/imgCloseButtonActive") as Texture2D;

        this.gameObject.renderer.material.mainTexture = c_globals.okButtonMouseOver; 
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray r = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hitInfo = new RaycastHit();
				
				// trigger - ok button
				if (Physics.Raycast(r, out hitInfo, 10f))
				{
					if (hitInfo.collider.name == "CloseWarning")
					{
						// event - ok button
						c_lobbyDataManager.IsInsuffBalance = false;
					}
				}
			}
		}
	}
}
