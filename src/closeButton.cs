using UnityEngine;

public class closeButton : MonoBehaviour {
	
	// flag to reset color once
	private bool isResetButtonColorOnce = false;
	
	// Use this for initialization	
	void Start()
	{
        // Loads the same textures into the same globals as closeInsuffBalPopUp. Whichever Start
        // runs last sets them.
        c_globals.okButtonNatural = Resources.Load("Lobby/Textures/imgCloseButton") as Texture2D;
        c_globals.okButtonMouseOver = Resources.Load("Lobby/Textures/imgCloseButtonActive") as Texture2D;

        // At rest the button shows the imgCloseButtonActive texture, and on hover it shows
        // imgCloseButton.
        this.gameObject.renderer.material.mainTexture = c_globals.okButtonMouseOver; 
	}
	
	// event handler - mouse down
	void OnMouseDown()
	{
        Application.Quit();

	}
	
	// event handler - mouse hover
	void OnMouseOver()
	{
        this.gameObject.renderer.material.mainTexture = c_globals.okButtonNatural; 
	}

	// event handler - mouse exit
	void OnMouseExit()
	{
         this.gameObject.renderer.material.mainTexture = c_globals.okButtonMouseOver; 
	}

}
