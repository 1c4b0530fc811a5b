/*
 * Runs the buy-cash screen: three amount buttons, then a confirm or back step, then a POST to the
 * server and a success or failure image. Other code sets the c_globals flags buyCashValue,
 * isConfirmBuyCash and isBackBuyCash. manageBuyCash reacts to these flags and clears them. The
 * picked amount stays in g_cash from the confirm step until the reply comes back. On success it is
 * added to c_globals.cash. While a confirmed request is pending, the loading quad shows and
 * c_globals.isInputLocked is true.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class c_buyCashManager : MonoBehaviour {

	GameObject g_buttonPrefab;
	GameObject g_quadPrefab;
	GameObject g_message;

	GameObject g_buyCashButton_250;
	GameObject g_buyCashButton_500;
	GameObject g_buyCashButton_1000;
	
	GameObject g_confirmButton;
	GameObject g_backButton;
	
	GameObject g_textGameObject;

	Texture2D g_imgLoading;
	GameObject g_loading;


	private TextMesh g_textMeshPrefab;
	private TextMesh g_messageText;	

	private Vector3 g_buyCashButtonPos = new Vector3 (-400, 15, -3);
	private Vector3 g_confirmButtonPos = new Vector3 (35, -150, -3);
	private Vector3 g_backButtonPos = new Vector3 (35, 0, -3);

	Texture2D g_imgBuyCash_250;
	Texture2D g_imgBuyCash_500;
	Texture2D g_imgBuyCash_1000;
	Texture2D g_imgConfirm;
	Texture2D g_imgBack;
	Texture2D g_imgSuccess;
	Texture2D g_imgFailure;
	int g_cash;
	
	/// <summary>
	/// loadTextMesh and loadResources must run before initButtons, which clones the template and
	/// reads the texture sizes. Everything then starts hidden and unlocked.
	/// </summary>
	public void initBuyCash () {
		
		loadTextMesh ();		
		loadResources ();
		initButtons ();
		
		hideBuyCash ();
		hideLoadingScreen ();
	}
	
	/// <summary>
	/// A non-zero buyCashValue means an amount was picked. The confirm and back flags are checked
	/// in the same call, so if several are set, all their steps run in this order.
	/// </summary>
	public void manageBuyCash () {			
		if (c_globals.buyCashValue != 0) {
			checkConfirmation ();
		}
		if (c_globals.isConfirmBuyCash) {			
			sendBuyRequestToServer ();
		}
		if (c_globals.isBackBuyCash) {
			revertToBuyScreen ();
		}
	}
	
	public void displayBuyCash () {	
		displayCashButtons ();		
	}
	
	public void hideBuyCash () {
		hideCashButtons ();
		hideBackButton ();
		hideConfirmButton ();		
		g_messageText.renderer.enabled = false;
		g_message.renderer.enabled = false;
		hideLoadingScreen ();
	}

	/// <summary>
	/// Posts the given amount directly. It skips the confirm step and does not show the loading
	/// screen.
	/// </summary>
	public void buyCashforprize (int l_cash) {
		postBuyCashRequest (l_cash);
	}

	private void postBuyCashRequest (int l_cash) {		
		string url = "http://game-server.example/texas_new/index.php/cash/buycash?";	
		WWWForm wwwForm = new WWWForm ();
		// The player's loginId and the amount go in the form as decimal text.
		wwwForm.AddField ("loginid", c_globals.loginId.ToString());	
		wwwForm.AddField ("cash", l_cash.ToString());	
				
		WWW cashWWW = new WWW (url, wwwForm.data);
		StartCoroutine (WaitForCashTransferRequest (cashWWW));
	}

	/// <summary>
	/// Waits for the reply. On a network error or an empty body none of the steps below run, so the
	/// message, buttons and input lock stay as they were.
	/// </summary>
	IEnumerator WaitForCashTransferRequest (WWW cashWWW) {
		yield return cashWWW;
		if(cashWWW.error == null && string.Empty != cashWWW.text){
			g_messageText.renderer.enabled = false;
			g_message.renderer.enabled = true;

			XmlDocument l_doc = new XmlDocument ();
			l_doc.LoadXml (cashWWW.text);
			
			// Every data/status node is checked. With several nodes the last one decides the
			// image, and each matching node adds g_cash again.
			XmlNodeList l_cash = l_doc.SelectNodes ("data/status");
			hideConfirmButton ();
			foreach (XmlNode l_status in l_cash) {	

				// Success requires this exact text, spacing and spelling included. Any other
				// status shows the failure image.
				if (l_status.InnerText == "Cash  added  successfullly") {					
					c_globals.cash += g_cash;
					g_message.renderer.material.mainTexture = g_imgSuccess;
				} else {
					g_message.renderer.material.mainTexture = g_imgFailure;
				}			
			}
			hideLoadingScreen ();
		}
	}

	/// <summary>
	/// Moves the picked amount into g_cash and clears buyCashValue at once, so the next
	/// manageBuyCash call does not run this step again.
	/// </summary>
	void checkConfirmation () {		
		g_cash = c_globals.buyCashValue;
		g_messageText.text = "Confirm Buying Cash :" + g_cash.ToString (); 
		g_messageText.renderer.enabled = true;

		c_globals.buyCashValue = 0;
		hideCashButtons ();
		displayBackButton ();
		displayConfirmButton ();
	}

	/// <summary>
	/// Clears g_cash, the pending amount and the back flag, so the screen stays on the three
	/// buttons until another one is picked.
	/// </summary>
	void revertToBuyScreen () {		
		g_cash = 0;
		hideBackButton ();
		hideConfirmButton ();
		displayCashButtons ();
		c_globals.buyCashValue = 0;
		c_globals.isBackBuyCash = false;
		g_messageText.renderer.enabled = false;
		g_message.renderer.enabled = false;
	}

	/// <summary>
	/// The confirm flag is cleared first so one confirmation posts only one request.
	/// </summary>
	void sendBuyRequestToServer () {	
		c_globals.isConfirmBuyCash = false;		
		postBuyCashRequest (g_cash);
		showLoadingScreen ();
	}
	
	void showLoadingScreen () {
		g_loading.renderer.enabled = true;
		// Other scripts read isInputLocked. hideLoadingScreen clears it, so hideBuyCash and
		// initBuyCash also unlock input.
		c_globals.isInputLocked = true;
	}
		
	void hideLoadingScreen () {
		g_loading.renderer.enabled = false;	
		c_globals.isInputLocked = false;
	}

	void displayCashButtons () {
		g_buyCashButton_250.renderer.enabled = true;
		g_buyCashButton_250.collider.enabled = true;
		g_buyCashButton_500.renderer.enabled = true;
		g_buyCashButton_500.collider.enabled = true;
		g_buyCashButton_1000.renderer.enabled = true;
		g_buyCashButton_1000.collider.enabled = true;
	}
	
	void hideCashButtons () {
		g_buyCashButton_250.renderer.enabled = false;
		g_buyCashButton_250.collider.enabled =  false;
		g_buyCashButton_500.renderer.enabled = false;
		g_buyCashButton_500.collider.enabled = false;
		g_buyCashButton_1000.renderer.enabled = false;
		g_buyCashButton_1000.collider.enabled = false;
	}
	
	void hideBackButton () {
		g_backButton.renderer.enabled = false;
		g_backButton.collider.enabled = false;
	}
	
	void displayBackButton () {
		g_backButton.renderer.enabled = true;
		g_backButton.collider.enabled = true;
	}
	
	void hideConfirmButton () {
		g_confirmButton.renderer.enabled = false;
		g_confirmButton.collider.enabled = false;
	}
	
	void displayConfirmButton () {
		g_confirmButton.renderer.enabled = true;
		g_confirmButton.collider.enabled = true;
	}
	
	void initButtons () {
		
		// The buttons run left to right from x -400. Each step is the 250 image's width plus a 25
		// unit gap, so with a 200 pixel wide image the 500 button sits at x -175 and the 1000
		// button at x 50.
		g_buyCashButton_250 = instantiatePrefab (g_buttonPrefab, g_buyCashButtonPos, g_imgBuyCash_250, "250");
		g_buyCashButtonPos += new Vector3 (g_imgBuyCash_250.width + 25, 0, 0);
		g_buyCashButton_500 = instantiatePrefab (g_buttonPrefab, g_buyCashButtonPos, g_imgBuyCash_500, "500");
		g_buyCashButtonPos += new Vector3 (g_imgBuyCash_250.width + 25, 0, 0);
		g_buyCashButton_1000 = instantiatePrefab (g_buttonPrefab, g_buyCashButtonPos, g_imgBuyCash_1000, "1000");
		
		g_backButton = instantiatePrefab (g_buttonPrefab, g_backButtonPos, g_imgBack, "Back");
		g_confirmButton = instantiatePrefab (g_buttonPrefab, g_confirmButtonPos, g_imgConfirm, "Confirm");
	
		// Only the renderers are turned off here. The colliders stay on until hideBuyCash runs at
		// the end of initBuyCash.
		g_backButton.renderer.enabled = false;
		g_confirmButton.renderer.enabled = false;
	
		Vector3 l_pos_1 = new Vector3 (0, 0, -5);
		g_loading = initPrefab (g_quadPrefab, l_pos_1, g_imgLoading, "Loading");
	
		Vector3 l_pos = new Vector3 (-170, -60, -2);
		g_message = instantiatePrefab (g_quadPrefab, l_pos, g_imgSuccess, "Message");

		g_message.renderer.enabled = false;


		Vector3 messagePos = new Vector3 (-300, 40, -2);
		g_messageText = Instantiate (g_textMeshPrefab , messagePos, Quaternion.identity) as TextMesh;
		g_messageText.renderer.enabled = false;
		// The template draws at fontSize 50 with characterSize 1, and this clone is then scaled by
		// 5 on each axis.
		g_messageText.transform.localScale = new Vector3 (5, 5, 5);
		g_messageText.name = "Buy Points Message";
	}

	void loadResources () {
		g_imgLoading = Resources.Load ("Lobby/Textures/imgLoading") as Texture2D;
		g_buttonPrefab = Resources.Load ("Lobby/Prefabs/buyCashButtonPrefab") as GameObject;		
		g_quadPrefab = Resources.Load ("Lobby/Prefabs/quadPrefab") as GameObject;
		
		g_imgBuyCash_250 = Resources.Load ("Lobby/Textures/imgBuyCash250") as Texture2D;
		g_imgBuyCash_500 = Resources.Load ("Lobby/Textures/imgBuyCash500") as Texture2D;			
		g_imgBuyCash_1000 = Resources.Load ("Lobby/Textures/imgBuyCash1000") as Texture2D;
	
		g_imgBack = Resources.Load ("Lobby/Textures/img_backButton") as Texture2D;
		g_imgConfirm = Resources.Load ("Lobby/Textures/img_confirmButton") as Texture2D;	
		g_imgSuccess = Resources.Load ("Lobby/Textures/imgMessageSuccess") as Texture2D;
		g_imgFailure = Resources.Load ("Lobby/Textures/imgMessageFailure") as Texture2D;
	}

	/// <summary>
	/// Clones the prefab and scales it to the texture's pixel size, so one world unit matches one
	/// texel. initPrefab below does the same steps.
	/// </summary>
	private GameObject instantiatePrefab (GameObject l_prefab, Vector3 l_pos, 
			Texture2D l_texture, string l_name) {
		GameObject l_obj = Instantiate (l_prefab, l_pos, Quaternion.identity) as GameObject;
		l_obj.transform.localScale = new Vector3 (l_texture.width, l_texture.height, 1);
		l_obj.renderer.material.mainTexture = l_texture;
		l_obj.name = l_name;
		return l_obj;
	}
	
	private void loadTextMesh () {		
		g_textGameObject = new GameObject ("TextObject");
		g_textMeshPrefab = g_textGameObject.AddComponent <TextMesh> ();
		
		// This template sets a font size and centres text on its anchor, both axes.
		Font myFont = Resources.Load ("Lobby/Fonts/apple") as Font;
		g_textMeshPrefab.font = myFont;
		g_textMeshPrefab.characterSize = 1;
		g_textMeshPrefab.lineSpacing = 0;
		g_textMeshPrefab.fontSize = 50;
		g_textMeshPrefab.alignment = TextAlignment.Center;
		g_textMeshPrefab.anchor = TextAnchor.MiddleCenter;
		g_textMeshPrefab.renderer.material = myFont.material;	
	}

	private GameObject initPrefab (GameObject l_prefab, Vector3 l_pos, 
		Texture2D l_texture, string l_name) {
		GameObject l_obj = Instantiate (l_prefab, l_pos, Quaternion.identity) as GameObject;
		l_obj.renderer.material.mainTexture = l_texture;
		l_obj.transform.localScale = new Vector3 (l_texture.width, l_texture.height, 1);
		l_obj.name = l_name;
		return l_obj;
	}


}
