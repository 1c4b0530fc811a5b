/*
 * Runs the sign-up screen. It builds quads, text meshes and hidden colliders, draws IMGUI fields
 * over those colliders for username, email, password and repeated password, checks the entries and
 * posts them to the register endpoint. initSignUpManager must run once before anything else,
 * because every other method uses the objects it creates. The caller polls manageSignUpManager,
 * which moves focus on Enter and starts the post when the global sign-up flag is set and the check
 * passes. The response coroutine reads an XML status and either shows a confirmation or shows the
 * returned text and allows another try.
 */
using System.Xml;
using System.Text.RegularExpressions;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class c_signUpManager : MonoBehaviour 
{
    public GameObject g_backButton;

    public GUISkin g_customSkin;

    c_textField g_textField;
    c_menuManager g_menu;

    /// <summary>
    /// Text meshes are placed at x = -70 from this value.
    /// </summary>
    int g_textOffsetX = 70;

    /// <summary>
    /// Index of the focused entry, 0 to 3; Enter increments it, and at 4 or more manageInputs
    /// raises the global sign-up flag.
    /// </summary>
    int g_currentFocus;

    string g_username = string.Empty;    
	string g_password = string.Empty;    
    string g_rePassword = string.Empty;
    string g_email = string.Empty;           
    

	/// <summary>
	/// Set when a post starts and cleared only by a failed or empty response or a network error, so
	/// it blocks a second post while one is pending and after an ok reply.
	/// </summary>
	bool g_isPostingData;

	/// <summary>
	/// Set on an ok reply; sendSignUpDataToServer clears it the next time it runs.
	/// </summary>
	bool g_isFetchedData;

    /// <summary>
    /// Gates the GUI fields in OnGUI; false while a request is pending.
    /// </summary>
    bool g_isSignUpOn;

    /// <summary>
    /// Screen-space GUI rects, recomputed in every OnGUI pass from the collider positions.
    /// </summary>
    Rect g_userNameRect;
    Rect g_emailRect;
    Rect g_passRect;
    Rect g_rePassRect;

    Texture2D g_imgSignUpBg;
    Texture2D g_imgSignUpButton;
    Texture2D g_imgLoading;
    
    Vector3 g_textPos1;
    Vector3 g_textPos2;
    Vector3 g_textPos3;
    Vector3 g_textPos4;

    float g_width1;
    float g_width2;
    float g_width3;
    float g_width4;

    Vector3 g_signUpButtonPos = new Vector3(200f, -207.5f, -1f);

    GameObject g_loading;

    GameObject g_quadPrefab; 
    GameObject g_buttonPrefab;
    GameObject g_signUpButton;
    GameObject g_signUpBg;

    GameObject g_textGameObject;

    TextMesh g_textMeshPrefab;

    TextMesh g_emailText;
    TextMesh g_userNameText;
	TextMesh g_passwordText;        
    TextMesh g_rePasswordText;
    TextMesh g_ErrorMessage;

    /// <summary>
    /// These colliders mark where each GUI field is drawn and take taps; initializeSignUp turns off
    /// their renderers.
    /// </summary>
    GameObject g_textFieldColliderPrefab;
    GameObject g_userNameCollider;
    GameObject g_passwordCollider;
    GameObject g_emailCollider;
    GameObject g_rePasswordCollider;

    //functions----------------------------

    public void initSignUpManager()
    {
        // Order matters: loadResources and loadTextMesh supply the prefabs, textures and text
        // template that initializeSignUp clones, and the hide calls and rect calculation need the
        // objects it creates.
        loadResources();
        loadTextMesh();
        initializeSignUp();
        hideSignUp();
        hideLoadingScreen();
        calculateRectPositions();
    }

    public void manageSignUpManager()
	{
        manageInputs();

        // checkValidity runs only when the flag is set and clears the flag itself, so a failed
        // check needs a new press.
        if (c_globals.isSignUpPressed && checkValidity())
        {
            c_globals.userName = g_username;
            // Because the flag is cleared, this runs once per press; g_isPostingData also blocks a
            // post while one is pending.
            sendSignUpDataToServer(g_username, g_password, g_email);
        }
        
        if (c_globals.isbackSignUpPressed)
        {
            // Going back clears both flags, so an old sign-up press is not acted on when the
            // screen returns.
            g_menu.setMenuStatus(c_globals.screen.Login);
            c_globals.isbackSignUpPressed = false;
            c_globals.isSignUpPressed = false;
        }
    }

    public void OnGUI()
    {
        GUI.skin = g_customSkin;

        if (g_isSignUpOn)
        {
            // Recomputed each GUI pass so the fields follow the colliders if the camera or the
            // screen size changes.
            calculateRectPositions();

            // Each field keeps at most 25 characters and uses the skin's Label style, so it draws
            // as plain text over its collider.
            g_username = GUI.TextArea(g_userNameRect, g_username, 25, "Label");
            g_email = GUI.TextArea(g_emailRect, g_email, 25, "Label");
            // Password fields draw every character as '*'.
            g_password = GUI.PasswordField(g_passRect, g_password, '*', 25, "Label");
            g_rePassword = GUI.PasswordField(g_rePassRect, g_rePassword, '*', 25, "Label");
        }
    }

    public void hideSignUp()
    {
        // hideLoadingScreen turns the four text meshes back on and unlocks input, so the lines
        // below switch those meshes off again.
        hideLoadingScreen();

        g_backButton.renderer.enabled = false;
        g_backButton.collider.enabled = false;

        g_signUpBg.renderer.enabled = false;
        g_signUpButton.renderer.enabled = false;
        g_signUpButton.collider.enabled = false;

        g_userNameText.renderer.enabled = false;
        g_passwordText.renderer.enabled = false;
        g_emailText.renderer.enabled = false;
        g_rePasswordText.renderer.enabled = false;
        g_ErrorMessage.renderer.enabled = false;

        g_userNameCollider.collider.enabled = false;
        g_passwordCollider.collider.enabled = false;
        g_emailCollider.collider.enabled = false;
        g_rePasswordCollider.collider.enabled = false;

        g_textField.hideCursor();

        g_isSignUpOn = false;
    }

    public void displaySignUp()
    {
        g_backButton.renderer.enabled = true;
        g_backButton.collider.enabled = true;

        g_signUpBg.renderer.enabled = true;
        g_signUpButton.renderer.enabled = true;
        g_signUpButton.collider.enabled = true;

        g_userNameText.renderer.enabled = true;
        g_passwordText.renderer.enabled = true;
        g_emailText.renderer.enabled = true;
        g_rePasswordText.renderer.enabled = true;
        // The error text stays hidden when the screen opens; only checkValidity and the response
        // handler show it.
        g_ErrorMessage.renderer.enabled = false;
        

        g_userNameCollider.collider.enabled = true;
        g_passwordCollider.collider.enabled = true;
        g_emailCollider.collider.enabled = true;
        g_rePasswordCollider.collider.enabled = true;

        g_textField.showCursor();

        g_isSignUpOn = true;
    }

    /// <summary>
    /// Turns each collider's world x extent into a screen width: the left and right edges (centre
    /// minus and plus half the x scale) are projected through the main camera and subtracted. The
    /// centre is also projected and its y flipped, because WorldToScreenPoint counts from the
    /// bottom while GUI rects count from the top. Each rect is 25 pixels high and starts 12 above
    /// the centre. Example: a collider at x 120 with scale 400 has edges at -80 and 320.
    /// </summary>
    private void calculateRectPositions()
    {
        Vector3 l_p1 = new Vector3(g_userNameCollider.transform.position.x - (g_userNameCollider.transform.localScale.x / 2f), 0f, 0f);
        Vector3 l_p2 = new Vector3(g_userNameCollider.transform.position.x + (g_userNameCollider.transform.localScale.x / 2f), 0f, 0f);
        Vector3 l_width = Camera.main.WorldToScreenPoint(l_p2) - Camera.main.WorldToScreenPoint(l_p1);
        g_width1 = l_width.x;

        g_textPos1 = Camera.main.WorldToScreenPoint(g_userNameCollider.transform.position);
        g_textPos1.y = Screen.height - g_textPos1.y;
        g_userNameRect = new Rect(g_textPos1.x - (g_width1 / 2f), g_textPos1.y - 12f, g_width1, 25f);

        //email rect
        l_p1 = new Vector3(g_emailCollider.transform.position.x - (g_emailCollider.transform.localScale.x / 2f), 0f, 0f);
        l_p2 = new Vector3(g_emailCollider.transform.position.x + (g_emailCollider.transform.localScale.x / 2f), 0f, 0f);
        l_width = Camera.main.WorldToScreenPoint(l_p2) - Camera.main.WorldToScreenPoint(l_p1);
        g_width2 = l_width.x;

        g_textPos2 = Camera.main.WorldToScreenPoint(g_emailCollider.transform.position);
        g_textPos2.y = Screen.height - g_textPos2.y;
        g_emailRect = new Rect(g_textPos2.x - (g_width2 / 2f), g_textPos2.y - 12f, g_width2, 25f);

        //password rect
        l_p1 = new Vector3(g_passwordCollider.transform.position.x - (g_passwordCollider.transform.localScale.x / 2f), 0f, 0f);
        l_p2 = new Vector3(g_passwordCollider.transform.position.x + (g_passwordCollider.transform.localScale.x / 2f), 0f, 0f);
        l_width = Camera.main.WorldToScreenPoint(l_p2) - Camera.main.WorldToScreenPoint(l_p1);
        g_width3 = l_width.x;

        g_textPos3 = Camera.main.WorldToScreenPoint(g_passwordCollider.transform.position);
        g_textPos3.y = Screen.height - g_textPos3.y;
        g_passRect = new Rect(g_textPos3.x - (g_width3 / 2f), g_textPos3.y - 12f, g_width3, 25f);


        //repassword rect
        l_p1 = new Vector3(g_rePasswordCollider.transform.position.x - (g_rePasswordCollider.transform.localScale.x / 2f), 0f, 0f);
        l_p2 = new Vector3(g_rePasswordCollider.transform.position.x + (g_rePasswordCollider.transform.localScale.x / 2f), 0f, 0f);
        l_width = Camera.main.WorldToScreenPoint(l_p2) - Camera.main.WorldToScreenPoint(l_p1);
        g_width4 = l_width.x;

        g_textPos4 = Camera.main.WorldToScreenPoint(g_rePasswordCollider.transform.position);
        g_textPos4.y = Screen.height - g_textPos4.y;
        g_rePassRect = new Rect(g_textPos4.x - (g_width4 / 2f), g_textPos4.y - 12f, g_width4, 25f);         
    }

    private void sendSignUpDataToServer(string l_userName, string l_password, string l_email)
    {
        // The post, the loader and hiding the GUI fields happen only on a call made while no
        // request is pending.
        if (!g_isPostingData)
        {
            postData(l_userName, l_email, l_password, c_globals.macID);

            g_isPostingData = true;
            showLoadingScreen();
            g_isSignUpOn = false;
        }

        if (g_isFetchedData)
        {
            g_isFetchedData = false;
        }
    }

    private bool checkValidity()
    {

        // The flag is cleared first, so each press is checked once, whatever the result.
        c_globals.isSignUpPressed = false;

        // Checks run in order: mismatch, then length, then email, and the first failure wins; each
        // failure moves focus to the password entry and empties the two password text meshes.
        if (g_password != g_rePassword)
        {
            g_ErrorMessage.renderer.enabled = true;
            g_ErrorMessage.text = "Passwords Do Not Match";
            g_currentFocus = 2;
            g_passwordText.text = string.Empty;
            g_rePasswordText.text = string.Empty;
            return false;
        }
        // A length under 5 fails, so 4 characters are rejected and 5 are accepted.
        if (g_password.Length < 5)
        {
            g_ErrorMessage.renderer.enabled = true;
            g_ErrorMessage.text = "Password lenght must be above 5";
            g_currentFocus = 2;
            g_passwordText.text = string.Empty;
            g_rePasswordText.text = string.Empty;
            return false;
        }

        if (!isValidEmail(g_email))
        {
            g_ErrorMessage.renderer.enabled = true;
            g_ErrorMessage.text = "Please Enter a valid Email";
            g_currentFocus = 2;
            g_passwordText.text = string.Empty;
            g_rePasswordText.text = string.Empty;
            return false;
        }

        g_ErrorMessage.renderer.enabled = false;
        return true;
    }

    bool isValidEmail(string l_email)
    {
        Regex l_regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        Match l_match = l_regex.Match(l_email);

        if (l_match.Success)
            return true;
        return false;
    }

    void postData(string l_userName, string l_email, string l_password, string macID)
    {
        string l_link = "https://lobby-server.example/index.php/data/register?";

        // Form fields carry the username, password, email and c_globals.macID.
        WWWForm l_form = new WWWForm();
        l_form.AddField("username", l_userName);
        l_form.AddField("password", l_password);
        l_form.AddField("email", l_email);
        l_form.AddField("macid", macID);
		
		print(" UserName:"+l_userName+" email :"+l_email+" macid :"+macID);

		// Passing form data makes WWW send a POST; WaitForRequest handles the reply.
		WWW www = new WWW(l_link, l_form.data);
		StartCoroutine (WaitForRequest (www));

    }

	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null) {
			if(www.text != string.Empty)
			{
				XmlDocument l_doc = new XmlDocument(); 
				// A null XmlResolver stops LoadXml from fetching external resources named in the
				// response.
				l_doc.XmlResolver = null;
				l_doc.LoadXml(www.text);
				// Expects a root element data with status children, such as
				// <data><status>ok</status></data>; every status is handled in turn.
				XmlNodeList l_statuses = l_doc.SelectNodes("data/status");
				
				foreach(XmlNode l_status in l_statuses)
				{
					// Only the exact text ok counts as success: the confirmation shows, the back
					// button is offered and the sign-up button is disabled.
					if(l_status.InnerText == "ok")
					{
						g_ErrorMessage.renderer.enabled = true;
						g_ErrorMessage.text = "Verification mail sent. Please login after Verification:";
						g_isFetchedData = true;
						hideLoadingScreen();
                        g_isSignUpOn = true;
                        c_globals.isSignUpPressed = false;

                        g_backButton.renderer.enabled = true;
                        g_backButton.collider.enabled = true;
                        
                        g_signUpButton.renderer.enabled = false;
                        g_signUpButton.collider.enabled = false;
						
					}
					else
					{
						// Any other status text is shown as the error, and the posting lock is
						// released so the user can retry.
						g_ErrorMessage.renderer.enabled = true;
                        g_isSignUpOn = true;
						g_ErrorMessage.text = l_status.InnerText;
						g_isPostingData = false;
						c_globals.isLoginPressed = false;
						g_currentFocus = 0;
						hideLoadingScreen();
					}
				}
			}
			else
			{
				// An empty body counts as a failure but shows no message.
				g_isSignUpOn = true;
				g_isPostingData = false;
				c_globals.isLoginPressed = false;
				g_currentFocus = 0;
				hideLoadingScreen();
			}
		}
		else
		{
			// On a network error the fields return and posting is unlocked; the error text is left
			// as it was.
			g_isSignUpOn = true;
			g_isPostingData = false;
			hideLoadingScreen();
		}
	}

    private void manageInputs()
    {
        // Each Enter moves focus on by one, so Enter on entry 3 gives 4 and triggers sign-up
        // below.
        if (c_globals.isEnterPressed)
        {
            c_globals.isEnterPressed = false;
            g_currentFocus++;
        }

        // A non-empty c_globals.selectedTextField is matched against the collider names to set
        // focus, then cleared so it is handled once; names that match no case leave focus as it
        // is.
        if (c_globals.selectedTextField != string.Empty)
        {
			g_textField.resetString();

            switch (c_globals.selectedTextField)
            {
                case "Name Collider":
                    g_currentFocus = 0;
                    break;
                case "UserName Collider":
                    g_currentFocus = 1;
                    break;
                case "Password Collider":
                    g_currentFocus = 2;
                    break;

                case "RePassword Collider":
                    g_currentFocus = 3;
                    break;
                default:
                    break;
            }

            c_globals.selectedTextField = string.Empty;
        }

        // Cases 0 to 3 do nothing; at 4 or more the sign-up flag is set again on every poll until
        // a failed check or response moves focus back.
        switch (g_currentFocus)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            default:
                if (g_currentFocus >= 4)
                {
					c_globals.userName = g_userNameText.text;
                    c_globals.isSignUpPressed = true;
                }
                break;
        }
    }

    void showLoadingScreen()
    {
        // Showing the loader locks global input and hides the cursor and the four text meshes;
        // hideLoadingScreen undoes each of these.
        g_loading.renderer.enabled = true;
        g_textField.hideCursor();
        c_globals.isInputLocked = true;

        g_userNameText.renderer.enabled = false;
        g_passwordText.renderer.enabled = false;
        g_rePasswordText.renderer.enabled = false;
        g_emailText.renderer.enabled = false;
    }

    void hideLoadingScreen()
    {
        g_loading.renderer.enabled = false;
        g_textField.showCursor();
        c_globals.isInputLocked = false;

        g_userNameText.renderer.enabled = true;
        g_passwordText.renderer.enabled = true;
        g_rePasswordText.renderer.enabled = true;
        g_emailText.renderer.enabled = true;
    }

    private void initializeSignUp()
    {
        // Text meshes sit at x = -70 in rows 30, -20, -70 and -123; the email mesh takes the first
        // row and the username mesh the second.
        Vector3 l_textPos1 = new Vector3(-g_textOffsetX, 30f, -1f);
        Vector3 l_textPos2 = new Vector3(-g_textOffsetX, -20f, -1f);
        Vector3 l_textPos3 = new Vector3(-g_textOffsetX, -70f, -1f);
        Vector3 l_textPos4 = new Vector3(-g_textOffsetX, -123f, -1f);
        Vector3 l_textPosError = new Vector3(-250f, -185f, -1f);

        Vector3 l_loadingPos = new Vector3(0f, 0f, -5f);

        g_loading = initPrefab(g_quadPrefab, l_loadingPos, g_imgLoading, "Loading");
        g_signUpBg = initPrefab(g_quadPrefab, Vector3.zero, g_imgSignUpBg, "LoginBg");
        g_signUpButton = initPrefab(g_buttonPrefab, g_signUpButtonPos, g_imgSignUpButton, "SignUp");

        g_emailText = Instantiate(g_textMeshPrefab, l_textPos1, Quaternion.identity) as TextMesh;
        g_userNameText = Instantiate(g_textMeshPrefab, l_textPos2, Quaternion.identity) as TextMesh;

        g_passwordText = Instantiate(g_textMeshPrefab, l_textPos3, Quaternion.identity) as TextMesh;
        g_rePasswordText = Instantiate(g_textMeshPrefab, l_textPos4, Quaternion.identity) as TextMesh;
        g_ErrorMessage = Instantiate(g_textMeshPrefab, l_textPosError, Quaternion.identity) as TextMesh;

        g_emailText.transform.localScale = new Vector3(5f, 5f, 5f);
        g_passwordText.transform.localScale = new Vector3(5f, 5f, 5f);
        g_userNameText.transform.localScale = new Vector3(5f, 5f, 5f);
        g_rePasswordText.transform.localScale = new Vector3(5f, 5f, 5f);
        g_ErrorMessage.transform.localScale = new Vector3(5f, 5f, 5f);

        g_emailText.name = "Name Field";
        g_userNameText.name = "UserName Field";
        g_passwordText.name = "Password Field";
        g_rePasswordText.name = "Re Password Field";
        g_ErrorMessage.name = "Error Signup";
        g_ErrorMessage.color = Color.red;

        // Colliders are textured and sized by initPrefab, then their renderers are hidden and each
        // is rescaled to 400 by 36; calculateRectPositions converts that width to screen space.
        Vector3 l_colliderScale = new Vector3(400f, 36f, 1f);

        // The username collider takes the top row (y 15) and the email collider the second (y
        // -35).
        l_textPos2 = new Vector3(120f, 15f, -1f);
        l_textPos1 = new Vector3(120f, -35f, -1f);
        l_textPos3 = new Vector3(120f, -85f, -1f);
        l_textPos4 = new Vector3(120f, -135f, -1f);

        g_userNameCollider = initPrefab(g_textFieldColliderPrefab, l_textPos2, g_imgSignUpButton, "UserName Collider");
        g_emailCollider = initPrefab(g_textFieldColliderPrefab, l_textPos1, g_imgSignUpButton, "Email Collider");
        g_passwordCollider = initPrefab(g_textFieldColliderPrefab, l_textPos3, g_imgSignUpButton, "Password Collider");
        g_rePasswordCollider = initPrefab(g_textFieldColliderPrefab, l_textPos4, g_imgSignUpButton, "RePassword Collider");

        g_emailCollider.renderer.enabled = false;
        g_userNameCollider.renderer.enabled = false;
        g_passwordCollider.renderer.enabled = false;
        g_rePasswordCollider.renderer.enabled = false;

        g_userNameCollider.transform.localScale = l_colliderScale;
        g_passwordCollider.transform.localScale = l_colliderScale;
        g_emailCollider.transform.localScale = l_colliderScale;
        g_rePasswordCollider.transform.localScale = l_colliderScale;
    }

    private void loadResources()
    {
        // Both components must be on this manager's GameObject; if they are missing, GetComponent
        // returns null and the later calls throw.
        g_menu = this.gameObject.GetComponent<c_menuManager>();
        g_textField = this.gameObject.GetComponent<c_textField>();       

        g_imgLoading = Resources.Load("Lobby/Textures/imgLoading") as Texture2D;
        g_textFieldColliderPrefab = Resources.Load("Lobby/Prefabs/textFieldColliderPrefab") as GameObject;

        g_imgSignUpBg = Resources.Load("Lobby/Textures/imgSignUp") as Texture2D;
        g_imgSignUpButton = Resources.Load("Lobby/Textures/imgSignUpButton") as Texture2D;

        g_quadPrefab = Resources.Load("Lobby/Prefabs/quadPrefab") as GameObject;
        g_buttonPrefab = Resources.Load("Lobby/Prefabs/menuButtonPrefab") as GameObject;
    }

    void loadTextMesh()
    {
        // A scene object with a TextMesh is the template that initializeSignUp clones for every
        // text entry.
        g_textGameObject = new GameObject("TextObject");
        g_textMeshPrefab = g_textGameObject.AddComponent<TextMesh>();

        Font l_font = Resources.Load("Lobby/Fonts/AUBREY") as Font;
        g_textMeshPrefab.font = l_font;
        g_textMeshPrefab.characterSize = 1f;
        g_textMeshPrefab.lineSpacing = 0f;
        g_textMeshPrefab.fontSize = 35;

        g_textMeshPrefab.alignment = TextAlignment.Left;
        g_textMeshPrefab.anchor = TextAnchor.MiddleLeft;
        // The renderer uses the font's own material so the glyphs draw from that font's texture.
        g_textMeshPrefab.renderer.material = l_font.material;
    }

    /// <summary>
    /// Instantiates with no rotation, applies the texture and scales the object to the texture's
    /// pixel size, so a 256 by 64 texture gives 256 by 64 units; the texture must be loaded.
    /// </summary>
    GameObject initPrefab(GameObject l_prefab, Vector3 l_pos, Texture2D l_texture, string l_name)
    {
        GameObject l_bgObject = (GameObject)Instantiate(l_prefab, l_pos, Quaternion.identity);

        l_bgObject.renderer.material.mainTexture = l_texture;
        l_bgObject.transform.localScale = new Vector3(l_texture.width, l_texture.height, 1f);
        l_bgObject.name = l_name;

        return l_bgObject;
    }
}
