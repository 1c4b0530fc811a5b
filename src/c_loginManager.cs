/*
 * Runs the login screen, from building its sprites through posting the credentials to routing the
 * player on. c_menuManager calls initLoginManager once, then calls manageLoginManager every frame
 * while the login window is on. A press sends the credentials through sendLoginDataToServer, and
 * g_isPostingData keeps it to one request at a time. The WaitForRequest coroutine parses the XML
 * reply into c_globals and moves on to the lobby or a notification, or shows an error and clears
 * the guard so the player can retry. After an avatar download succeeds, a typed login is saved to
 * PlayerPrefs and sent automatically on the next start.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using System.Net.NetworkInformation;
public class c_loginManager : MonoBehaviour {
	private c_textField g_textField;
	private c_menuManager g_menu;
	private c_notificationsManager g_notification;
	public  GUISkin g_customSkin;
	//private resources
	private c_updateApplication g_update;
	private Texture2D g_imgLoginButton;
	private Texture2D g_imgLoginBg;
	private Texture2D g_imgSignUpButton;
	private Texture2D g_imgForgotPwdButton;
	private Texture2D g_imgChangePwdButton;
	private Texture2D g_imgLoading;
	//UI gameobjects
	private GameObject g_loading;
	private GameObject g_quadPrefab;
	private GameObject g_buttonPrefab;
	private GameObject g_loginBg;
	private GameObject g_loginButton;
	private GameObject g_signUpButton;
	private GameObject g_forgotPwdButton;
	private GameObject g_changePwdButton;
	private GameObject g_textGameObject;
	private TextMesh g_textMeshPrefab;
	private TextMesh g_userNameText;
	private TextMesh g_ErrorMessage;
	private TextMesh g_passwordText;
	private GameObject g_textFieldColliderPrefab;
	private GameObject g_userNameCollider;
	private GameObject g_passwordCollider;
	//positions
	private Vector3 g_loginButtonPos = new Vector3 (  0f,-140,-1f);
	private Vector3 g_signUpButtonPos = new Vector3 (350f,-250,-1f);
	private Vector3 g_forgotPwdButtonPos = new Vector3 (100,-250,-1f);
	private Vector3 g_changePwdButtonPos = new Vector3 (-100,-250,-1f);
	/// <summary>
	/// Set when a request starts and cleared only by a failed, empty or unreachable reply, so while
	/// it is true further calls to sendLoginDataToServer post nothing. A successful login leaves it
	/// set.
	/// </summary>
	private bool g_isPostingData=false;
	private string g_userName = string.Empty;
	private string g_password = string.Empty;
	/// <summary>
	/// Set only by WaitForAvatarDownLoad after the avatar arrives. sendLoginDataToServer acts on it
	/// the next time it is called.
	/// </summary>
	private bool g_isFetchedData=false;
	/// <summary>
	/// Set when the reply has an offer_flag of "0". The reply then shows a notification instead of
	/// the lobby, and manageLoginManager waits for the notification press.
	/// </summary>
	private bool g_isNotification=false;
	/// <summary>
	/// These starting rects are replaced in OnGUI on every frame the fields are drawn.
	/// </summary>
	private Rect g_rect = new Rect((Screen.width-250)/2,(Screen.height+10)/2,280,35);
	private Rect g_rect1 = new Rect((Screen.width-250)/2,(Screen.height+110)/2,280,35);
	private bool g_isLoadingOn=false;
	private bool g_isloginOn=false;
	private Vector3 g_textPos;
	private Vector3 g_textPos2;
	public GameObject g_reference1;
	public GameObject g_reference2;
	public GameObject g_spin;
	private float g_width;
	private float g_width2;
	private GameObject loadingPage;
	private string isLoginOnce;
	private string playerName;
	private string playerPassword;
	//////////////////initializing the login screen
	public void initLoginManager()
	{
		// PlayerPrefs.GetString returns an empty string for a missing key, so a first run takes
		// the else branch below.
		isLoginOnce = PlayerPrefs.GetString ("_isLoginOnce");
		playerName = PlayerPrefs.GetString ("_playerName");
		playerPassword = PlayerPrefs.GetString ("_playerPassword");
		print (" playerName = "+ playerName);
		print (" isLoginOnce " + isLoginOnce);
		// Order matters: loadResources fetches the components, prefabs and textures that
		// loadTextMesh and initializeLogin use, and g_notification must exist before
		// initializeLogin calls initNotifications.
		loadResources();
		loadTextMesh();
		initializeLogin();
		calculateRectPositions();
		if (isLoginOnce == "True") 
		{
			loadingPage.SetActive(true);
			print (" isLoginOnce " + isLoginOnce);
			c_globals.userName = PlayerPrefs.GetString("_playerName");
			c_globals.userPassword = PlayerPrefs.GetString("_playerPassword");
			print (" c_globals.userName = "+ c_globals.userName);
			// Automatic login with the stored credentials. isLoginOnce stays "True", so
			// manageLoginManager and WaitForAvatarDownLoad leave the saved values alone.
			sendLoginDataToServer(c_globals.userName,c_globals.userPassword);
			c_globals.isLoginPressed=false;
			g_isloginOn=false;
		}else{
			loadingPage.SetActive(false);
			hideLoadingScreen();
		}
	}
	////login mangaer
	public void manageLoginManager()
	{
		// isLoginPressed is cleared below in the same frame, so each press sends exactly one call
		// to sendLoginDataToServer.
		if(c_globals.isLoginPressed)
		{
			// A typed login takes the place of a remembered one, and is remembered once it succeeds.
			if (g_userName != string.Empty) isLoginOnce = string.Empty;
			sendLoginDataToServer(g_userName,g_password);
			// For a typed login, the typed values are copied into c_globals so that
			// WaitForAvatarDownLoad can save them. An empty name leaves the values already in
			// c_globals as they were.
			if (isLoginOnce != "True") {
				print (" 	isLoginOnce  ="+isLoginOnce);
				if (g_userName != string.Empty) {
					c_globals.userName = g_userName;
					c_globals.userPassword = g_password;
				}
				print (" )()()()()()()()c_globals.userName = "+ c_globals.userName);
			}
			c_globals.isLoginPressed=false;
			g_isloginOn=false;
		}
		if(c_globals.isSignUpPressed)
		{
			g_menu.setMenuStatus(c_globals.screen.SignUp);//go to signup
			c_globals.isSignUpPressed=false;
			g_isloginOn=false;
		}
		// A notification press counts only when a login reply has raised the notification.
		if(g_isNotification && c_globals.isNotificationPressed)
		{
			c_globals.isNotificationPressed=false;
			g_isNotification=false;
			g_notification.hideNotification();
			g_menu.setMenuStatus(c_globals.screen.Lobby);
		}
		// Turns the spinner 3 degrees clockwise per frame, so its speed follows the frame rate.
		if (g_isLoadingOn) {
			g_spin.transform.Rotate (new Vector3 (0, 0, -3));
		}
	}
	//fetching data  from server
	void sendLoginDataToServer(string l_userName,string l_password)
	{
		// Posts only when no request is outstanding. Calls made while a request is pending reach
		// only the check below.
		if (!g_isPostingData) 
		{
			g_ErrorMessage.renderer.enabled=false;
			postData(l_userName,l_password);
			g_isPostingData=true;
			showLoadingScreen();
		}
		// Reached only if this method runs again after the avatar has downloaded. In the code
		// here, only a fresh login press or an automatic login calls it.
		if(g_isFetchedData)
		{
			loadingPage.SetActive(false);
			hideLoadingScreen();
			g_menu.setMenuStatus(c_globals.screen.Lobby);
			c_globals.isLoginPressed=false;
		}
	}
	//ongui function
	void OnGUI()
	{
		GUI.skin=g_customSkin;
		// Positions are recalculated every frame so the fields follow the reference objects. Each
		// rect is centred horizontally on its reference and is 25 px tall around its y. For
		// example, a width of 200 at (512, 300) gives a rect starting at x 412, y 288. Input is
		// capped at 25 characters and drawn in the "Label" style.
		if (g_isloginOn) {
			calculateRectPositions ();
			g_rect = new Rect (g_textPos.x - g_width / 2, g_textPos.y - 12 , g_width, 25);
			g_userName = GUI.TextField (g_rect, g_userName, 25, "Label");
                                               
			g_rect1 = new Rect (g_textPos2.x - g_width2 / 2, g_textPos2.y - 12, g_width2, 25); 
			g_password = GUI.PasswordField (g_rect1, g_password, '*', 25,"Label");
		}
	}
	//////////hide login screen
	public void hideLogin()
	{
		hideLoadingScreen ();
		g_loginBg.renderer.enabled=false;
		g_loginButton.renderer.enabled=false;
		g_loginButton.collider.enabled=false;
		g_signUpButton.renderer.enabled=false;
		g_signUpButton.collider.enabled=false;
		g_forgotPwdButton.SetActive (false);
		g_changePwdButton.SetActive (false);
		g_ErrorMessage.renderer.enabled=false;
		g_userNameText.renderer.enabled = false;
		g_passwordText.renderer.enabled = false;		
		g_userNameCollider.collider.enabled = false;
		g_passwordCollider.collider.enabled = false;
		g_textField.hideCursor ();
		g_notification.hideNotification ();
		g_isloginOn = false;
	}
	///////////display log in screen
	public void displayLogin()
	{
		g_loginBg.renderer.enabled=true;
		g_loginButton.renderer.enabled=true;
		g_loginButton.collider.enabled=true;
		g_signUpButton.renderer.enabled=true;
		g_signUpButton.collider.enabled=true;
		g_forgotPwdButton.SetActive (true);
		g_changePwdButton.SetActive (true);
		g_ErrorMessage.renderer.enabled=false;
		g_userNameText.renderer.enabled = true;
		g_passwordText.renderer.enabled = true;
		g_userNameCollider.collider.enabled = true;
		g_passwordCollider.collider.enabled = true;
		g_textField.showCursor ();
		g_isloginOn = true;
	}
	////////internal functions
	private void calculateRectPositions()
	{
		// Measures the on-screen width by projecting the reference's left and right edges, x ±
		// localScale.x/2, and subtracting. With the 300-unit orthographic size on a 600 px tall
		// screen, one unit equals one pixel, so a scale of 380 gives a width of 380.
		Vector3 l_referenceObject1left = new Vector3 (g_reference1.transform.position.x-g_reference1.transform.localScale.x / 2, 0, 0);
		Vector3 l_referenceObject1Right = new Vector3 (g_reference1.transform.position.x+g_reference1.transform.localScale.x / 2, 0, 0);
		Vector3 l_referenceObject1Width = Camera.main.WorldToScreenPoint(l_referenceObject1Right) - Camera.main.WorldToScreenPoint(l_referenceObject1left);
		g_width = l_referenceObject1Width.x;
		g_textPos = Camera.main.WorldToScreenPoint (g_reference1.transform.position);
		// GUI coordinates grow downward while screen points grow upward, so y is flipped.
		g_textPos.y = Screen.height - g_textPos.y;
	
		Vector3 l_referenceObject2left = new Vector3 (g_reference2.transform.position.x-g_reference2.transform.localScale.x / 2, 0, 0);
		Vector3 l_referenceObject2Right = new Vector3 (g_reference2.transform.position.x+g_reference2.transform.localScale.x / 2, 0, 0);
		Vector3 l_referenceObject2Width = Camera.main.WorldToScreenPoint(l_referenceObject2Right) - Camera.main.WorldToScreenPoint(l_referenceObject2left);
		g_width2 = l_referenceObject2Width.x;
		g_textPos2 = Camera.main.WorldToScreenPoint (g_reference2.transform.position);
		g_textPos2.y = Screen.height - g_textPos2.y;
	}
	////////////////post data to web
	private void postData(string l_userName,string l_password)
	{
		string url="https://game-server.example/index.php/data/login?";
		WWWForm form = new WWWForm();
		form.AddField("username",l_userName);
		form.AddField("password",l_password);
		// Passing form.data makes this a POST of the username and password fields.
		WWW www = new WWW(url, form.data);
		// The call returns at once, and WaitForRequest handles the reply when it arrives.
		StartCoroutine(WaitForRequest(www));
	}
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		//network connection check  
		if(www.error == null)
		{
			if(www.text!=string.Empty)
			{
				XmlDocument l_doc = new XmlDocument();
				l_doc.LoadXml(www.text);
				XmlNode l_User_Status = l_doc.SelectSingleNode("data/status");
				// The reply must be XML with a data root holding a status node. The text "ok"
				// means success, "Fail" means bad credentials, and any other text is shown as the
				// error.
				if(l_User_Status.InnerText =="ok")
				{
					XmlNodeList l_nodes = l_doc.SelectNodes("data/uid");
                
					// With several uid nodes, the last one wins. int.Parse throws if the text is
					// not an integer.
					foreach (XmlNode l_id in l_nodes) 
					{
						c_globals.loginId=int.Parse(l_id.InnerText);
					}
					l_nodes = l_doc.SelectNodes("data/offer_flag");
					foreach (XmlNode l_flag in l_nodes) 
					{
						// offer_points is read only when the offer flag is "0".
						if(l_flag.InnerText=="0")
						{
							g_isNotification=true;
							XmlNodeList l_offerPoints = l_doc.SelectNodes("data/offer_points");
							foreach (XmlNode l_points in l_offerPoints) 
							{
								c_globals.rewardAmount=int.Parse(l_points.InnerText);
							}
						}
					}
					l_nodes = l_doc.SelectNodes("data/point_balance");
					foreach (XmlNode l_points in l_nodes) 
					{
						c_globals.points=int.Parse(l_points.InnerText);
					}
					l_nodes = l_doc.SelectNodes("data/email");
					foreach (XmlNode l_email in l_nodes) 
					{
						c_globals.email=l_email.InnerText;
					}
					loadingPage.SetActive(false);
					XmlNode l_avatarUrl = l_doc.SelectSingleNode("data/image");
					// An image node must be present. If its text is empty, no avatar is fetched,
					// so g_isFetchedData stays false and the credentials are not saved.
					if(l_avatarUrl.InnerText!=string.Empty)
					{
						string imgUrl = l_avatarUrl.InnerText;
						c_globals.playerImageURL=imgUrl;
						WWW wwwImg = new WWW(imgUrl); 
						print("Image URL = "+imgUrl);
						StartCoroutine(WaitForAvatarDownLoad(wwwImg));
					}
					l_nodes = l_doc.SelectNodes("data/status");
					// Status is read again here. Because the outer branch has already matched
					// "ok", the first status node takes the success path.
					foreach (XmlNode l_status in l_nodes) 
					{
						if(l_status.InnerText =="ok")
						{
							hideLoadingScreen();
							hideLogin();
							g_ErrorMessage.renderer.enabled=false;
							if(g_isNotification==false)
							{
								g_menu.setMenuStatus(c_globals.screen.Lobby);
							}
							else
							{
								g_notification.displayNotification();
							}
						}
						else if(l_status.InnerText =="Fail")
						{
							g_isPostingData=false;
							c_globals.isLoginPressed=false;
							g_ErrorMessage.renderer.enabled=true;
							g_ErrorMessage.text="Invalid UserName / password :";
							hideLoadingScreen();
							g_isloginOn = true ;
						}
						else
						{
							g_isPostingData=false;
							c_globals.isLoginPressed=false;
							g_ErrorMessage.renderer.enabled=true;
							g_ErrorMessage.text=l_status.InnerText;
							hideLoadingScreen();
							g_isloginOn = true ;
						}
					}
				}
				else if(l_User_Status.InnerText=="Fail")
				{
					loadingPage.SetActive(false);
					g_isPostingData=false;
					c_globals.isLoginPressed=false;
					g_ErrorMessage.renderer.enabled=true;
					g_ErrorMessage.text="Invalid UserName / password :";
					hideLoadingScreen();
					g_isloginOn = true ;
				}
				else
				{
					loadingPage.SetActive(false);
					g_isPostingData=false;
					c_globals.isLoginPressed=false;
					g_ErrorMessage.renderer.enabled=true;
					g_ErrorMessage.text=l_User_Status.InnerText;
					hideLoadingScreen();
					g_isloginOn = true ;
				}
			}
			else
			{
				loadingPage.SetActive(false);
				hideLoadingScreen();
				g_isPostingData=false;
				c_globals.isLoginPressed=false;
				g_isloginOn = true ;
			}
		} 
		else 
		{
			// On a network error, the message is shown and the guard is cleared so the player can
			// retry.
			loadingPage.SetActive(false);
			hideLoadingScreen();
			g_isPostingData=false;
			g_ErrorMessage.renderer.enabled=true;
			g_ErrorMessage.text="Connection Failure:";
			g_isloginOn = true ;
		}
	}
	////
	IEnumerator WaitForAvatarDownLoad(WWW www)
	{
		// Waits for the avatar image, which WaitForRequest requested from the reply's image URL.
		yield return www;
		if (www.error == null) 
		{
			c_globals.playerAvatarImage = www.texture;
			c_globals.isUserAvatarDisplayOnce=true;
			c_globals.isUserAvatarGetOnce=true;
			g_isFetchedData=true;
			loadingPage.SetActive(false);
			// Credentials are saved only for a typed login. An automatic login keeps the stored
			// values.
			if(isLoginOnce!="True")
			{
				PlayerPrefs.SetString ("_isLoginOnce","True");
				PlayerPrefs.SetString ("_playerName",c_globals.userName);
				PlayerPrefs.SetString ("_playerPassword",c_globals.userPassword);
				print (" c_globals.userName = "+ c_globals.userName);
			}
		}
		else {  
			print("Error"); 
		}
	}
	/////loading screens
	private void showLoadingScreen()
	{
		// Locks input, hides the text meshes and cursor and starts the spinner. hideLoadingScreen
		// reverses each of these steps.
		g_spin.renderer.enabled=true;	
		g_loading.renderer.enabled=true;
		g_textField.hideCursor();
		c_globals.isInputLocked=true;
		g_userNameText.renderer.enabled = false;
		g_passwordText.renderer.enabled = false;
		g_isLoadingOn = true;
	}
	//////
	private void hideLoadingScreen()
	{
		g_spin.renderer.enabled=false;	
		g_loading.renderer.enabled=false;
		g_textField.showCursor();
		c_globals.isInputLocked=false;
		g_userNameText.renderer.enabled = true;
		g_passwordText.renderer.enabled = true;
		g_isLoadingOn = false;
	}
	
	
	void manageInputs()
	{
	}
	///////////////////////////////////////////
	//private functions
	private void initializeLogin()
	{
		g_notification.initNotifications ();
		// World positions. Under the orthographic camera set up by c_menuManager, these map
		// roughly one unit per pixel from the screen centre.
		Vector3 l_namePos = new Vector3(-145,-5,-1); 
		Vector3 l_passwordPos = new Vector3(-145,-60,-1); 
		Vector3 l_loadingPos = new Vector3(0,0,-5); 
		Vector3 l_messagePos = new Vector3(-200,-185,-1); 
		//init img sprites
		g_loading=initPrefab(g_quadPrefab,l_loadingPos,g_imgLoading,"Loading");
		g_loginBg=initPrefab(g_quadPrefab,Vector3.zero,g_imgLoginBg,"LoginBg");
		g_loginButton=initPrefab(g_buttonPrefab,g_loginButtonPos,g_imgLoginButton,"Login");
		g_signUpButton=initPrefab(g_buttonPrefab,g_signUpButtonPos,g_imgSignUpButton,"SignUp");
		g_forgotPwdButton=initPrefab(g_buttonPrefab,g_forgotPwdButtonPos,g_imgForgotPwdButton,"ForgotPwd");
		g_changePwdButton = initPrefab (g_buttonPrefab, 
			g_changePwdButtonPos, g_imgChangePwdButton, "ChangePwd");
		//init textMeshes
		g_userNameText = Instantiate(g_textMeshPrefab,l_namePos,Quaternion.identity) as TextMesh;
		g_passwordText = Instantiate(g_textMeshPrefab,l_passwordPos,Quaternion.identity) as TextMesh;
		g_ErrorMessage = Instantiate(g_textMeshPrefab,l_messagePos,Quaternion.identity) as TextMesh;
		// The text mesh's characterSize of 1 scaled by 5 sets the text size.
		g_ErrorMessage.transform.localScale = new Vector3(5,5,5);//text scaling-text size
		g_ErrorMessage.name = "Error Login";
		g_ErrorMessage.color=Color.red;
		//textMeshes for login
		g_userNameText.transform.localScale = new Vector3(5,5,5);//text scaling-text size
		g_passwordText.transform.localScale = new Vector3(5,5,5);//text scaling-text size
		g_userNameText.name = "UserName Field";
		g_passwordText.name = "Password Field";
		//init textfield colliders
		l_namePos = new Vector3(5,-20,-1); 
		l_passwordPos = new Vector3(5,-80,-1);
		g_userNameCollider=initPrefab(g_textFieldColliderPrefab,l_namePos,g_imgLoginButton,"UserName Collider");
		g_passwordCollider=initPrefab(g_textFieldColliderPrefab,l_passwordPos,g_imgLoginButton,"Password Collider");
		g_userNameCollider.renderer.enabled = false;
		g_passwordCollider.renderer.enabled = false;
		g_userNameCollider.transform.localScale = new Vector3 (380, 36, 1);
		g_passwordCollider.transform.localScale = new Vector3 (380, 36, 1);
	}
	private void loadResources()
	{
		g_menu = gameObject.GetComponent<c_menuManager>();
		g_textField  = gameObject.GetComponent<c_textField>();
		g_notification = gameObject.GetComponent<c_notificationsManager>();
		g_update = gameObject.GetComponent<c_updateApplication>();
		// GameObject.Find returns only active objects, so LoadingPage2 must be active when the
		// scene starts.
		loadingPage = GameObject.Find("LoadingPage2");
		g_imgLoading = Resources.Load ("Lobby/Textures/imgLoading") as Texture2D;
		g_textFieldColliderPrefab = Resources.Load("Lobby/Prefabs/textFieldColliderPrefab") as GameObject;
		g_imgLoginBg = Resources.Load ("Lobby/Textures/imgLogin") as Texture2D;
		g_imgSignUpButton = Resources.Load ("Lobby/Textures/imgSignUpButton") as Texture2D;
		g_imgForgotPwdButton = Resources.Load ("Lobby/Textures/imgForgotPasswordButton") as Texture2D;
		g_imgChangePwdButton = Resources.Load ("Lobby/Textures/imgChangePasswordButton") as Texture2D;
		g_imgLoginButton = Resources.Load ("Lobby/Textures/imgLoginButton") as Texture2D;
		g_quadPrefab = Resources.Load ("Lobby/Prefabs/quadPrefab") as GameObject;
		g_buttonPrefab = Resources.Load ("Lobby/Prefabs/menuButtonPrefab") as GameObject;
	}
	private void loadTextMesh()
	{
		g_textGameObject = new GameObject ("TextObject");
		// A TextMesh on a bare GameObject serves as the template that initializeLogin clones with
		// Instantiate.
		g_textMeshPrefab = g_textGameObject.AddComponent<TextMesh>();
		//load font
		Font l_font = Resources.Load("Lobby/Fonts/AUBREY") as Font;
		g_textMeshPrefab.font = l_font;
		//prefab settings
		g_textMeshPrefab.characterSize = 1;
		g_textMeshPrefab.lineSpacing = 0;
		g_textMeshPrefab.fontSize = 50;
		g_textMeshPrefab.alignment = TextAlignment.Left;
		g_textMeshPrefab.anchor = TextAnchor.MiddleLeft;
		g_textMeshPrefab.renderer.material = l_font.material;
	}
	//////////
	private GameObject initPrefab(GameObject l_prefab,Vector3 l_pos,Texture2D l_texture,string l_name)
	{
		GameObject l_instance = Instantiate (l_prefab,l_pos,Quaternion.identity) as GameObject;
		l_instance.renderer.material.mainTexture = l_texture;
		// Scales the quad to the texture's pixel size, so at one unit per pixel the sprite shows
		// at its native size.
		l_instance.transform.localScale = new Vector3(l_texture.width,l_texture.height,1);
		l_instance.name = l_name;
		return l_instance;
	}
}
