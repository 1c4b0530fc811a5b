/*
 * Shows a buy-in panel with an IMGUI slider laid over a scene object. The scene objects come from
 * the public fields. showBuyIn sets the range and shows the panel. While it is shown, each OnGUI
 * pass redraws the slider, shows its whole-number value in g_amount and writes that value to
 * c_globals.gameAmount.
 */
using UnityEngine;

public class c_buyInManager : MonoBehaviour {

	public GameObject g_bg;
	public GameObject g_OKButton;
	public GameObject g_backButton;
	public GameObject g_buyInReference;
	public TextMesh g_amount;
	
	public TextMesh g_maxAmount;
	public TextMesh g_minAmount;
	
	public GameObject reference;
	private Rect sliderRect;
	private float g_width;
		
	private Vector3 g_sliderPos;	
	private int minAmount = 100;
	private int maxAmount = 1000;
	private float hSliderValue = 100;
	private bool g_isShowBuyIn = true;
	
	
	// Use this for initialization
	public void initBuyIn () {
		calculateRectPosition ();			
		hideBuyIn ();		
	}
	
	void OnGUI () {		
		if (g_isShowBuyIn) {
			// The rect is rebuilt on each pass so the slider follows the reference object and the
			// current screen size.
			calculateRectPosition ();	
			hSliderValue = GUI.HorizontalSlider (sliderRect, hSliderValue, minAmount, maxAmount);			
			// The cast truncates, so a slider value of 250.9 shows and is stored as 250.
			g_amount.text = ((int)hSliderValue).ToString ();	
			c_globals.gameAmount = (int) hSliderValue;
		}
	}
		
	void calculateRectPosition () {		
		// The slider width is the reference object's x scale in screen pixels: both of its edges
		// are projected to the screen and subtracted.
		Vector3 leftPos = new Vector3 (reference.transform.position.x - reference.transform.localScale.x / 2, 0, 0);
		Vector3 rightPos = new Vector3 (reference.transform.position.x + reference.transform.localScale.x / 2, 0, 0);	
		
		Vector3 diff = Camera.main.WorldToScreenPoint (rightPos) - Camera.main.WorldToScreenPoint (leftPos);
		
		g_width = diff.x;
		g_sliderPos = Camera.main.WorldToScreenPoint (reference.transform.position);
		// Screen points count y up from the bottom while GUI rects count it down from the top,
		// hence the flip. The -12 offset roughly centres the 25 pixel tall rect on the object.
		g_sliderPos.y = Screen.height - g_sliderPos.y;
		sliderRect = new Rect (g_sliderPos.x - g_width / 2, g_sliderPos.y - 12, g_width, 25);
	}
	
	public void showBuyIn (int l_minAmount, int l_maxAmount) {	

		minAmount = l_minAmount;
		maxAmount = l_maxAmount;
		// The slider restarts at the minimum each time the panel opens.
		hSliderValue = l_minAmount;
		g_amount.text = l_minAmount.ToString ();
		g_bg.renderer.enabled = true;
		g_isShowBuyIn = true;
		g_amount.renderer.enabled = true;
		g_maxAmount.renderer.enabled = true;
		g_minAmount.renderer.enabled = true;
		g_OKButton.renderer.enabled = true;
		g_OKButton.collider.enabled = true;
		g_backButton.renderer.enabled = true;
		g_backButton.collider.enabled = true;

		g_maxAmount.text = l_maxAmount.ToString ();
		g_minAmount.text = l_minAmount.ToString ();
	}

	public void hideBuyIn () {
		g_bg.renderer.enabled = false;
		g_isShowBuyIn = false;
		g_amount.renderer.enabled = false;
		g_maxAmount.renderer.enabled = false;
		g_minAmount.renderer.enabled = false;
		g_OKButton.renderer.enabled = false;
		g_OKButton.collider.enabled = false;
		g_backButton.renderer.enabled = false;
		g_backButton.collider.enabled = false;
	}
}
