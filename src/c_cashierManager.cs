/*
 * Runs the cashier screen, which has two tab buttons, BuyPoints and Transfer, plus a prize panel.
 * initCashierManager fetches the sibling buy-points and transfer components, builds the tab
 * buttons and hides them. manageCashierManager is then polled: it reacts to c_globals flags set
 * elsewhere, switches which tab is active and forwards per-frame work to the active component.
 * displayCashier picks between the tabs and the prize panel by player level. InAppWindow is
 * switched on or off whenever a tab button is shown or hidden.
 */
using UnityEngine;

public class c_cashierManager : MonoBehaviour {
	private c_buyPointsManager g_buyPoints;
	private c_transferManager g_transfer;
	private GameObject g_InAppWindow;
	
	public GameObject g_buyPrizeBg;
	public GameObject g_buyPrizeButton;
	
	private GameObject g_buttonPrefab ;
	private GameObject g_BuyPointsButton;
	private GameObject g_BuyCashButton;
	private GameObject g_TransferButton;

	private Texture2D g_imgBuyPointsNormal;
	private Texture2D g_imgBuyPointsActive;
	private Texture2D g_imgTransferNormal;
	private Texture2D g_imgTransferActive;
	
	private bool g_isTransferWindowOn = false;
	private bool g_isBuyPointsOn = false;
	
	/// <summary>
	/// Finds InAppWindow while it is still active, because GameObject.Find does not return inactive
	/// objects, then hides it.
	/// </summary>
	void Awake(){
		g_InAppWindow = GameObject.Find("InAppWindow");
		g_InAppWindow.SetActive(false);
	}
	
	public void initCashierManager(){
		g_buyPoints = gameObject.GetComponent<c_buyPointsManager>();
		g_transfer = gameObject.GetComponent<c_transferManager>();
		// The buy-points component is initialised before this component builds its own buttons.
		g_buyPoints.initBuyPoints();
		loadResources();
		initCashierButtons();
		hideButtons();
	}
	
	public void manageCashierManager(){
		if(c_globals.isCashierClicked){
			// A click first resets both tabs to their normal textures and hides both panels, so at
			// most one tab is active after the switch.
			resetCashier();
			switch(c_globals.cashierButton){
			case "BuyPoints":
				// These flags are set before displayBuyPoints calls manageBuyPoints, so the
				// payment page opens within this same call.
				c_globals.isConfirmBuyPoints = true;
				c_globals.isPaymentGateway = true;
				displayBuyPoints();
				break;
			case "Transfer":
				c_globals.isConfirmBuyCash = true;
				g_transfer.manageTransfer();
				displayTransfer();
				break;
			default:
				break;
			}
			// An unknown cashierButton value only clears the click flag.
			c_globals.isCashierClicked = false;
		}
		
		if(g_isBuyPointsOn){
			g_buyPoints.manageBuyPoints();
		}
		if(g_isTransferWindowOn){
			g_transfer.manageTransfer();
		}
		if(c_globals.isCashierReset){
			c_globals.cashierButton = string.Empty;
			resetCashier();
			c_globals.isCashierReset = false;
		}
		
		if(c_globals.islevelOKButtonPressed){
			c_globals.islevelOKButtonPressed = false;
			displayButtons ();
			// Raising isCashierClicked again makes the next call rerun the switch with the last
			// cashierButton value; after a reset that value is empty and falls to the default
			// case.
			c_globals.isCashierClicked = true;
			hidePrize();
		}
	}
	
	public void displayCashier(){
		// Levels up to 14 get the tab buttons, and through isCashierClicked the next manage call
		// reselects the last tab. Higher levels see only the prize panel.
		if(c_globals.level <= 14)
		{
			displayButtons();
			
			c_globals.isCashierClicked = true;
		}
		else{
			displayPrize();
		}
	}
	
	public void hideCashier(){
		g_buyPoints.hideBuyPoints();	
		g_transfer.hideTransfer();
		hideButtons();
		hidePrize();
	}
	
	void displayPrize(){
		g_buyPrizeBg.renderer.enabled = true;
		g_buyPrizeButton.renderer.enabled = true;
		g_buyPrizeButton.collider.enabled =true;
	}
	
	void hidePrize(){
		g_buyPrizeBg.renderer.enabled =false;
		g_buyPrizeButton.renderer.enabled =false;
		g_buyPrizeButton.collider.enabled =false;
	}
	
	private void resetCashier(){
		g_isTransferWindowOn = false;
		g_isBuyPointsOn = false;
		g_buyPoints.hideBuyPoints();
		g_transfer.hideTransfer();
		g_BuyPointsButton.renderer.material.mainTexture = g_imgBuyPointsNormal;
		g_TransferButton.renderer.material.mainTexture = g_imgTransferNormal;
	}
	
	private void displayBuyPoints(){
		g_BuyPointsButton.renderer.material.mainTexture = g_imgBuyPointsActive;
		g_isBuyPointsOn = true;
		g_buyPoints.manageBuyPoints();
		g_buyPoints.displayBuyPoints();
	}
	
	private void displayTransfer(){
		g_TransferButton.renderer.material.mainTexture = g_imgTransferActive;
		g_isTransferWindowOn = true;
		g_transfer.displayTransfer();
	}
	
	private void hideButtons(){
		hideButton(g_BuyPointsButton);
		hideButton(g_TransferButton);
		hidePrize();
	}
	
	private void displayButtons(){
		enableButton(g_BuyPointsButton);
		enableButton(g_TransferButton);
	}
	
	private void loadResources(){
		g_buttonPrefab = Resources.Load("Lobby/Prefabs/CashierButtonPrefab")as GameObject;
		g_imgBuyPointsNormal = Resources.Load("Lobby/Textures/buyPointsButton")as Texture2D;
		g_imgBuyPointsActive = Resources.Load("Lobby/Textures/buyPointsButtonActive")as Texture2D;
		g_imgTransferNormal = Resources.Load("Lobby/Textures/transferButton")as Texture2D;
		g_imgTransferActive = Resources.Load("Lobby/Textures/transferButtonActive")as Texture2D;
	}
	
	private void initCashierButtons(){
		Vector3 l_buttonPos = new Vector3(-310, 40, -2);
		g_BuyPointsButton = initButton(g_buttonPrefab, l_buttonPos, g_imgBuyPointsNormal, "BuyPoints");
		l_buttonPos += new Vector3((g_imgBuyPointsNormal.width+130),0,0);
		g_TransferButton = initButton(g_buttonPrefab,l_buttonPos, g_imgTransferNormal, "Transfer");
	}
	
	private GameObject initButton(GameObject l_buttonPrefab, Vector3 l_buttonPos, Texture2D l_normalTexture, string l_name){
		GameObject l_button = Instantiate(l_buttonPrefab, l_buttonPos, Quaternion.identity) as GameObject;
		l_button.name = l_name;	
		l_button.transform.localScale = new Vector3(l_normalTexture.width, l_normalTexture.height, 1);
		l_button.renderer.material.mainTexture = l_normalTexture;
		return l_button;
	}
	
	/// <summary>
	/// Each single button shown or hidden also switches InAppWindow, so the window's state follows
	/// the last button toggled.
	/// </summary>
	private void hideButton(GameObject l_button){
		l_button.renderer.enabled = false;
		l_button.collider.enabled = false;
		g_InAppWindow.SetActive (false);
	}
	
	private void enableButton(GameObject l_button){
		l_button.renderer.enabled = true;
		l_button.collider.enabled = true;
		g_InAppWindow.SetActive(true);
	}
}
