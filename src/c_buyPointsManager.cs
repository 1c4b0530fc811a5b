/*
 * Drives the cashier's buy-points panel. A caller runs initBuyPoints once to build a text template
 * and load textures and prefabs, then polls manageBuyPoints, which reacts to flags in c_globals. A
 * confirmed purchase opens one of two web pages, chosen by the gateway flags, in the browser. It
 * then swaps the buy and gateway buttons for a refresh button and locks input. Pressing refresh
 * posts the player id to the balance service, unlocks input and restores the buttons, and a
 * coroutine later parses the XML reply into c_globals.points. The show and hide helpers toggle
 * both renderer and collider, so hidden buttons also stop taking clicks.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class c_buyPointsManager : MonoBehaviour
{
	private GameObject g_buttonPrefab;
	private GameObject g_quadPrefab;
	private GameObject g_message;
	private GameObject g_buyPointsButton_250;
	private GameObject g_buyPointsButton_500;
	private GameObject g_buyPointsButton_1000;
	private GameObject g_confirmButton;
	private GameObject g_backButton;
	private GameObject g_textGameObject;
	private Texture2D g_imgLoading;
	private GameObject g_loading;
	private TextMesh g_textMeshPrefab;
	private TextMesh g_messageText;
	private Texture2D g_imgBuyPoints_250;
	private Texture2D g_imgBuyPoints_500;
	private Texture2D g_imgBuyPoints_1000;
	private Texture2D g_imgConfirm;
	private Texture2D g_imgBack;
	private Texture2D g_imgSuccess;
	private Texture2D g_imgFailure;
	public 	GameObject g_buyPointsButton;
	public 	GameObject g_refreshButton;
	public 	GameObject g_paymentGatewayButton;
	/// <summary>
	/// Point amount awaiting confirmation: checkConfirmation copies it from c_globals.buyPointValue
	/// and revertToBuyScreen clears it to zero.
	/// </summary>
	private int g_points = 0;
	
	/// <summary>
	/// Left position of the first amount button. initButtons advances this field in place by a
	/// button width plus 25, so it no longer holds the starting point once the buttons are built.
	/// </summary>
	private Vector3 g_buyPointsButtonPos = new Vector3(-400, 15, -3);
	private Vector3 g_confirmButtonPos = new Vector3(35, -150f, -3f);
	private Vector3 g_backButtonPos = new Vector3(35, 0, -3);
	
	/// <summary>
	/// Order matters here. loadTextMesh must run before anything clones g_textMeshPrefab, and
	/// loadResources fills the textures whose pixel sizes set the button scales.
	/// </summary>
	public void initBuyPoints ()
	{
		loadTextMesh ();
		loadResources ();
	}
	
	public void manageBuyPoints ()
	{
		// The flag is cleared at the end of this block, so the page opens once per confirmation.
		// isPaymentGateway is checked first, so when both it and isBitCoin are set only the
		// gateway page opens. When neither is set, no page opens but the buttons still swap.
		if (c_globals.isConfirmBuyPoints) 
		{
			//Load payment gateway from website
			if(c_globals.isPaymentGateway)
			{
			Application.OpenURL("http://game-site.example/index.php/buy_points/payment");
			}
			else if(c_globals.isBitCoin)
			{
			Application.OpenURL("http://game-site.example/index.php/buy_points/index");	
			}
			g_buyPointsButton.renderer.enabled = false;
			g_buyPointsButton.collider.enabled = false;
			g_paymentGatewayButton.renderer.enabled = false;
			g_paymentGatewayButton.collider.enabled = false;
			g_refreshButton.renderer.enabled = true;
			g_refreshButton.collider.enabled = true;
			c_globals.isConfirmBuyPoints = false;
			// Input stays locked until the refresh branch below runs.
			c_globals.isInputLocked = true;
		}
		// If both flags are set in the same call, this branch immediately undoes the button swap
		// made above.
		if(c_globals.isRefreshButtonPressed)
		{
			// postRefresh only starts the request; the balance is written later by the coroutine,
			// so c_globals.points is not yet updated when this method returns.
			postRefresh();
			c_globals.isInputLocked=false;
			c_globals.isRefreshButtonPressed = false;
			g_refreshButton.renderer.enabled = false;
			g_refreshButton.collider.enabled = false;
			g_buyPointsButton.renderer.enabled = true;
			g_buyPointsButton.collider.enabled = true;
			g_paymentGatewayButton.renderer.enabled = true;
			g_paymentGatewayButton.collider.enabled = true;
			
		}
	}
	
	public void displayBuyPoints ()
	{
		g_buyPointsButton.renderer.enabled = true;
		g_buyPointsButton.collider.enabled = true;
		g_paymentGatewayButton.renderer.enabled = true;
		g_paymentGatewayButton.collider.enabled = true;
	}
	
	public void hideBuyPoints ()
	{
		g_buyPointsButton.renderer.enabled = false;
		g_buyPointsButton.collider.enabled = false;
		g_refreshButton.renderer.enabled = false;
		g_refreshButton.collider.enabled = false;
		g_paymentGatewayButton.renderer.enabled = false;
		g_paymentGatewayButton.collider.enabled = false;
	}
	public void buyPrizePoints(int l_points)
	{
		
	}
		
	private void checkConfirmation ()
	{
		// The pending value is moved out of c_globals and the global is reset to 0, so the same
		// selection is not confirmed a second time.
		g_points = c_globals.buyPointValue;
		g_messageText.text = "Confirm Buying Points :"+ g_points.ToString();
		g_messageText.renderer.enabled = true;
		c_globals.buyPointValue = 0;
		hidePointsButtons ();
		displayBackButton ();
		displayConfirmButton ();
	}
	
	/// <summary>
	/// Undoes checkConfirmation: it clears the pending amount and the back flag, and hides both the
	/// message text and the message image.
	/// </summary>
	private void revertToBuyScreen ()
	{
		g_points = 0;
		hideBackButton ();
		hideConfirmButton ();
		displayPointsButtons ();
		c_globals.buyPointValue = 0;
		c_globals.isBackBuyPoints = false;
		g_messageText.renderer.enabled = false;
		g_message.renderer.enabled = false;
	}
	
	private void sendBuyRequestToServer ()
	{
		c_globals.isConfirmBuyPoints = false;
		
	}
	
	private void postRefresh ()
	{
		string l_requestURL = "http://balance-server.example/texas_new/index.php/balanceupdation/point_balance?";
		// Passing l_form.data to WWW makes it send a POST with player_id as a form field, not a
		// GET.
		WWWForm l_form =new WWWForm();
		l_form.AddField ("player_id", c_globals.loginId.ToString ());
		WWW pointsWWW = new WWW (l_requestURL, l_form.data);
		// The coroutine runs on this MonoBehaviour, so it stops if this object is destroyed or
		// deactivated before the reply arrives.
		StartCoroutine (WaitForPointTransferRequest(pointsWWW));
	}

	
	IEnumerator WaitForPointTransferRequest (WWW pointsWWW)
	{
		yield return pointsWWW;
		// A failed request or an empty body leaves c_globals.points unchanged. Setting XmlResolver
		// to null keeps the parser from fetching external entities or DTDs.
		if (pointsWWW.error == null && pointsWWW.text != string.Empty) {
			XmlDocument l_doc = new XmlDocument ();
			l_doc.XmlResolver = null;
			l_doc.LoadXml (pointsWWW.text);
			// Every data/balance element is parsed in order and each one overwrites
			// c_globals.points, so the last one wins; for <data><balance>1200</balance></data> the
			// points become 1200. int.Parse throws on non-numeric text, which ends the coroutine.
			XmlNodeList l_balances = l_doc.SelectNodes ("data/balance");
			foreach (XmlNode l_balance in l_balances) {
				c_globals.points = int.Parse (l_balance.InnerText);
			}
		} 
	}

		
	private void displayPointsButtons ()
	{
		g_buyPointsButton.renderer.enabled = true;
	}
	
	private void hidePointsButtons ()
	{
		g_buyPointsButton_250.renderer.enabled = false;
		g_buyPointsButton_250.collider.enabled = false;
		g_buyPointsButton_500.renderer.enabled = false;
		g_buyPointsButton_500.collider.enabled = false;
		g_buyPointsButton_1000.renderer.enabled = false;
		g_buyPointsButton_1000.collider.enabled = false;
	}
	
	private void hideBackButton ()
	{
		g_backButton.renderer.enabled = false;
		g_backButton.collider.enabled = false;
	}
	
	private void displayBackButton ()
	{
		g_backButton.renderer.enabled = true;
		g_backButton.collider.enabled = true;
	}
	
	private void hideConfirmButton ()
	{
		g_confirmButton.renderer.enabled = false;
		g_confirmButton.collider.enabled = false;
	}

	private void displayConfirmButton ()
	{
		g_confirmButton.renderer.enabled = true;
		g_confirmButton.collider.enabled = true;
	}
	
	/// <summary>
	/// Lays out the 250, 500 and 1000 buttons left to right from g_buyPointsButtonPos. For a
	/// 150-pixel-wide texture the second button sits at x = -400 + 175 = -225 and the third at -50.
	/// </summary>
	private void initButtons ()
	{
		g_buyPointsButton_250 = instantiatePrefab (g_buttonPrefab, g_buyPointsButtonPos, g_imgBuyPoints_250, "250");
		g_buyPointsButtonPos += new Vector3 (g_imgBuyPoints_250.width + 25, 0, 0);
		
		g_buyPointsButton_500 = instantiatePrefab (g_buttonPrefab, g_buyPointsButtonPos, g_imgBuyPoints_500, "500");
		g_buyPointsButtonPos += new Vector3 (g_imgBuyPoints_250.width + 25, 0, 0);
		
		g_buyPointsButton_1000 = instantiatePrefab (g_buttonPrefab, g_buyPointsButtonPos, g_imgBuyPoints_1000, "1000");
		g_backButton = instantiatePrefab (g_buttonPrefab, g_backButtonPos, g_imgBack, "Back");
		g_confirmButton = instantiatePrefab (g_buttonPrefab, g_confirmButtonPos, g_imgConfirm, "Confirm");
		// Confirm starts hidden, while back and the amount buttons start visible.
		g_confirmButton.renderer.enabled = false;
		
		Vector3 l_pos = new Vector3(0,0,-5);
		g_loading = initPrefab(g_quadPrefab,l_pos, g_imgLoading,"Loading");
		
		Vector3 l_messagePos = new Vector3(-170, -60, -2);
		g_message = instantiatePrefab (g_quadPrefab, l_messagePos, g_imgSuccess, "Message");
		g_message.renderer.enabled = false;
		
		Vector3 l_textPos = new Vector3 (-300, 40, -2);
		// Clones the TextMesh template built by loadTextMesh, so that method must have run first.
		g_messageText = (TextMesh)Instantiate (g_textMeshPrefab, l_textPos, Quaternion.identity);
		g_messageText.renderer.enabled = false;
		g_messageText.transform.localScale = new Vector3 (5f, 5f, 5f);
		g_messageText.name = "Buy Points Message";
	}
	
	private void loadResources ()
	{
		g_imgLoading = Resources.Load ("Lobby/Textures/imgLoading") as Texture2D;
		g_buttonPrefab = Resources.Load ("Lobby/Prefabs/buyPointsButtonPrefab") as GameObject;
		g_quadPrefab = Resources.Load ("Lobby/Prefabs/quadPrefab") as GameObject;
		g_imgBuyPoints_250 = Resources.Load ("Lobby/Textures/imgBuyPoints250") as Texture2D;
		g_imgBuyPoints_500 = Resources.Load ("Lobby/Textures/imgBuyPoints500") as Texture2D;
		g_imgBuyPoints_1000 = Resources.Load ("Lobby/Textures/imgBuyPoints1000") as Texture2D;
		g_imgBack = Resources.Load ("Lobby/Textures/img_backButton") as Texture2D;
		g_imgConfirm = Resources.Load ("Lobby/Textures/img_confirmButton") as Texture2D;
		g_imgSuccess = Resources.Load ("Lobby/Textures/imgMessageSuccess") as Texture2D;
		g_imgFailure = Resources.Load ("Lobby/Textures/imgMessageFailure") as Texture2D;
	}
	
	/// <summary>
	/// Scales the quad to the texture's pixel width and height. Assigning through renderer.material
	/// gives the instance its own material copy, so the prefab's shared material keeps its texture.
	/// </summary>
	private GameObject instantiatePrefab (GameObject l_prefab, Vector3 l_pos, Texture2D l_texture, string l_name)
	{
		GameObject l_prefabInstance = Instantiate (l_prefab, l_pos, Quaternion.identity)as GameObject;
		l_prefabInstance.transform.localScale = new Vector3 (l_texture.width, l_texture.height, 1);

		l_prefabInstance.renderer.material.mainTexture = l_texture;
		l_prefabInstance.name = l_name;
		return l_prefabInstance;
	}
	
	/// <summary>
	/// Builds a TextMesh in the scene that serves only as a template for Instantiate. Its material
	/// is replaced by the font's material so glyphs render from the font atlas.
	/// </summary>
	private void loadTextMesh ()
	{
		
		g_textGameObject = new GameObject ("TextObject");
		g_textMeshPrefab = g_textGameObject.AddComponent<TextMesh> ();
		Font l_font = Resources.Load ("Lobby/Fonts/apple") as Font;
		g_textMeshPrefab.font = l_font; 
		g_textMeshPrefab.characterSize = 1;
		g_textMeshPrefab.lineSpacing = 0;
		g_textMeshPrefab.fontSize = 50;
		g_textMeshPrefab.alignment = TextAlignment.Center;
		g_textMeshPrefab.anchor = TextAnchor.MiddleCenter;
		g_textMeshPrefab.renderer.material = l_font.material;
	}
	
	/// <summary>
	/// Does the same as instantiatePrefab, only assigning the texture before scaling; the resulting
	/// object is identical.
	/// </summary>
	private GameObject initPrefab (GameObject l_prefab, Vector3 l_pos, Texture2D l_texture, string l_name)
	{
		GameObject l_prefabInstance = Instantiate (l_prefab, l_pos, Quaternion.identity)as GameObject;
		l_prefabInstance.renderer.material.mainTexture = l_texture;
		l_prefabInstance.transform.localScale = new Vector3 (l_texture.width, l_texture.height, 1);
		l_prefabInstance.name = l_name;
		
		return l_prefabInstance;
	}
	
}
