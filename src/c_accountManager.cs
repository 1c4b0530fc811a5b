/*
 * Shows the player's account details as five text lines filled from c_globals. initAccountManager
 * must run first: it builds a TextMesh template, clones it five times at fixed positions, fills
 * the clones and hides them. displayAccount reads c_globals again before turning the renderers on,
 * so values changed since init appear. hideAccount only turns renderers off.
 */
using UnityEngine;

public class c_accountManager : MonoBehaviour {
	
	//textmeshs	
	private TextMesh g_textMeshPrefab;	
	private TextMesh g_userNameText;
	private TextMesh g_userIdText;
	private TextMesh g_emailText;
	private TextMesh g_pointsText;
	private TextMesh g_cashText;

	private GameObject g_textGameObject;

	/// <summary>
	/// Order matters: initTextMeshes clones the g_textMeshPrefab that loadTextMesh builds, and
	/// assignData and hideAccount use the five clones.
	/// </summary>
	public void initAccountManager () {
		loadTextMesh ();
		initTextMeshes ();

		assignData ();
		hideAccount ();
	}
	
	public void manageAccountManager () {
	
	}
	
	public void displayAccount () {
		assignData ();
		g_userIdText.renderer.enabled = true;
		g_userNameText.renderer.enabled = true;
		g_emailText.renderer.enabled = true;
		g_pointsText.renderer.enabled = true;
		g_cashText.renderer.enabled = true;
	}
	
	public void hideAccount () {
		g_userIdText.renderer.enabled = false;
		g_userNameText.renderer.enabled = false;
		g_emailText.renderer.enabled = false;
		g_pointsText.renderer.enabled = false;
		g_cashText.renderer.enabled = false;
	}
	
	void assignData () {
		// The runs of tabs pad each label so the colons line up, given the tabSize of 20 set on
		// the template.
		g_userIdText.text = "User Id\t\t\t\t\t:\t" + c_globals.loginId.ToString ();
		g_userNameText.text = "User Name\t\t\t:\t" + c_globals.userName;
		g_pointsText.text = "Points\t\t\t\t\t:\t" + c_globals.points.ToString ();
		g_emailText.text = "Email\t\t\t\t\t:\t" + c_globals.email;

		g_cashText.text = "Cash\t\t\t\t\t:\t" + c_globals.cash.ToString ();
	}

	void initTextMeshes () {
		// Rows are 40 units apart, from y 40 down to -120, all at x -450 and z -3. With the
		// MiddleLeft anchor each row starts at x -450.
		Vector3 vpos_userId = new Vector3 (-450, 40, -3);
		Vector3 vpos_username = new Vector3 (-450, +0, -3);
		Vector3 vpos_Email = new Vector3 (-450, -40, -3);
		Vector3 vpos_amount = new Vector3 (-450, -80, -3);
		Vector3 vpos_cash = new Vector3 (-450, -120, -3);
			
		g_userIdText = Instantiate (g_textMeshPrefab , vpos_userId, Quaternion.identity) as TextMesh;
		g_userNameText = Instantiate (g_textMeshPrefab , vpos_username, Quaternion.identity) as TextMesh;
		g_emailText = Instantiate (g_textMeshPrefab , vpos_Email, Quaternion.identity) as TextMesh;
		g_pointsText = Instantiate (g_textMeshPrefab, vpos_amount, Quaternion.identity) as TextMesh;	
		g_cashText = Instantiate (g_textMeshPrefab , vpos_cash, Quaternion.identity) as TextMesh;

		g_userIdText.name = "UserId";		
		g_userNameText.name = "UserName";
		g_pointsText.name = "Points";
		g_emailText.name = "Email";
		g_cashText.name = "Cash";
	}

	private void loadTextMesh () {		
		// The template is a scene object with a TextMesh added in code, not a loaded asset. Each
		// clone copies its font, size, tab size and material.
		g_textGameObject = new GameObject ("TextObject");
		g_textMeshPrefab = g_textGameObject.AddComponent <TextMesh> ();
		
		Font myFont = Resources.Load ("Lobby/Fonts/arial") as Font;
		g_textMeshPrefab.font = myFont;
		g_textMeshPrefab.characterSize = 10;
		g_textMeshPrefab.tabSize = 20;
		g_textMeshPrefab.fontStyle = FontStyle.Normal;
		g_textMeshPrefab.alignment = TextAlignment.Center;
		g_textMeshPrefab.anchor = TextAnchor.MiddleLeft;
		// The renderer uses the font's own material so the glyphs are drawn from the loaded font.
		g_textMeshPrefab.renderer.material = myFont.material;	
	}
}
