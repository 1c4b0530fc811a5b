/*
 * Switches between the login, sign-up, lobby and password screens on the GameObject shared with
 * their managers. Awake posts the version and records a device id. Start sets up the camera and
 * password windows, initialises the managers and opens Login. Each Update calls the per-frame
 * method of the one manager whose window flag is on, then reacts to button flags set elsewhere in
 * c_globals. setMenuStatus clears every window flag and hides every screen before showing the one
 * it is given. While a new version is flagged, everything stays hidden and the update window is
 * shown.
 */
using UnityEngine;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

public class c_menuManager : MonoBehaviour 
{
	/// <summary>
	/// Holds SystemInfo.deviceUniqueIdentifier, which ShowMyIP writes here and into
	/// c_globals.macID.
	/// </summary>
	public static string PhysicalAddress=string.Empty;

	//references
	private c_updateApplication g_update;
	private c_loginManager g_login;
	private c_signUpManager g_signUp;
	private c_lobbyManager g_lobby;
	//external GameObjects
	private GameObject forgotPwdWindow;
	private GameObject changePwdWindow;
	//flags
	public static bool g_isLoginWindowOn=false;
	public static bool g_isSignUpWindowOn=false;
	public static bool g_isForgotPwdWindowOn=false;
	public static bool g_isChangePwdWindowOn=false;
	public static bool g_isLobbyWindowOn=false;
	public GameObject g_levelBg;
	public TextMesh g_levelText;
	public GameObject g_OkButton;
	public Camera g_mainCamera;
	public string info;
	/// <summary>
	/// Awake runs before Start, so the version is posted and the id is set before any manager is
	/// initialised.
	/// </summary>
	void Awake() 
	{
		g_update = gameObject.GetComponent<c_updateApplication>();
		g_update.postVersionData (c_globals.version);
		ShowMyIP ();
	}
	public void ShowMyIP()
	{
		PhysicalAddress = SystemInfo.deviceUniqueIdentifier ;
		c_globals.macID = PhysicalAddress;
	}
	/// <summary>
	/// Appends each adapter's physical address to info as two-digit hex bytes joined by hyphens,
	/// followed by a blank line, then logs the text. Bytes 0x0A and 0x1B give "0A-1B". Repeated
	/// calls keep adding to info.
	/// </summary>
	public void ShowNetworkInterfaces()
	{
		IPGlobalProperties computerProperties = 
			IPGlobalProperties.GetIPGlobalProperties();
		NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
		foreach (NetworkInterface adapter in nics)
		{
			PhysicalAddress address = adapter.GetPhysicalAddress();
			byte[] bytes = address.GetAddressBytes();
			string mac = null;

			for (int i = 0; i < bytes.Length; i++)
			{
				// Display the physical address in hexadecimal.
				mac = mac + string.Format("{0}", bytes[i].ToString("X2"));
				// Insert a hyphen after each byte, unless we are at the end of the 
				// address.
				if (i != bytes.Length - 1)
				{
					mac = mac + "-";
				}
			}
			info += mac + "\n";
			
			info += "\n";
		}
		Debug.Log(info);
	}
	void Start () 
	{
		print ("Start Game...");
		// initLobby must find the password windows before setMenuStatus toggles them, and
		// initManagers must fetch the managers that setMenuStatus calls.
		initLobby ();
		initManagers();
		setMenuStatus(c_globals.screen.Login);
	}
	void Update () 
	{

		if (!c_globals.isNewVersionAvailable)
		{
			//reset control flow
			if(c_globals.isResetting)
			{
				setMenuStatus(c_globals.screen.Lobby);
				c_globals.isResetting = false;
			}
			// The else-if chain runs at most one screen's logic per frame. setMenuStatus sets
			// these flags so that at most one is on.
			if (g_isLoginWindowOn) 
			{//login manager
				g_login.manageLoginManager();		
			}
			else if (g_isSignUpWindowOn) 
			{//signup manager
				 g_signUp.manageSignUpManager();	
			}
			else if (g_isLobbyWindowOn) 
			{//lobby manager
				 g_lobby.manageLobbyManager();
			}
			else if (g_isForgotPwdWindowOn) 
			{//renderers
				forgotPwdWindow.SetActive(true);
				changePwdWindow.SetActive(false);
			}
			else if (g_isChangePwdWindowOn) 
			{//renderers
				changePwdWindow.SetActive(true);
				forgotPwdWindow.SetActive(false);
			}
			//levelup acheived
			if(c_globals.islevelOKButtonPressed)
			{	
				hidelevelWindow();
				c_globals.islevelOKButtonPressed=false;
				g_isLobbyWindowOn = true;
				g_lobby.displayLobby();
				g_lobby.setLobbyStatus(c_globals.activeLobbyButton);
			}
			//go to change password
			if(c_globals.isChangePasswordPressed)
			{
				setMenuStatus(c_globals.screen.ChangePwd);
				c_globals.isChangePasswordOn=true;
				c_globals.isChangePasswordPressed=false;
			}///go to forgot password
			if(c_globals.isForgotPasswordPressed)
			{	
				setMenuStatus(c_globals.screen.ForgotPwd);
				c_globals.isForgotPasswordOn=true;
				c_globals.isForgotPasswordPressed=false;
			}//come back to login
			if(c_globals.isBackToLoginPressed)
			{	
				setMenuStatus(c_globals.screen.Login);
				c_globals.isForgotPasswordOn=false;
				c_globals.isChangePasswordOn=false;
				changePwdWindow.SetActive(false);
				forgotPwdWindow.SetActive(false);
				c_globals.isBackToLoginPressed=false;
			}
		}	//new version update pending
		else
		{
			// While an update is pending, every flag and screen is reset on each frame.
			resetFlags();
			resetDisplays();		
			g_update.showUpdateWindow();	
		}
	}
	////////////public interfase to get menus
	public void setMenuStatus(c_globals.screen l_currentScreen) 
	{
		resetFlags ();
		resetDisplays ();
		switch(l_currentScreen)
		{
			case c_globals.screen.Login:	
			g_isLoginWindowOn=true;
			g_login.displayLogin ();
			c_globals.isForgotPasswordOn=false;
			c_globals.isChangePasswordOn=false;
			changePwdWindow.SetActive(false);
			forgotPwdWindow.SetActive(false);
			break;
			case c_globals.screen.SignUp:
			g_isSignUpWindowOn=true;
			g_signUp.displaySignUp ();
			c_globals.isForgotPasswordOn=false;
			c_globals.isChangePasswordOn=false;
			changePwdWindow.SetActive(false);
			forgotPwdWindow.SetActive(false);
			break;
			case c_globals.screen.Lobby:
			// This case does not set the lobby flag itself. checkIflevelIncreased sets it when
			// there is no level-up, and otherwise the level window waits for its OK press in
			// Update.
			c_globals.isConnectOn=true;
			checkIflevelIncreased ();
			c_globals.isForgotPasswordOn=false;
			c_globals.isChangePasswordOn=false;
			changePwdWindow.SetActive(false);
			forgotPwdWindow.SetActive(false);
			break;
		case c_globals.screen.ForgotPwd:
			forgotPwdWindow.SetActive(true);
			c_globals.isForgotPasswordOn=false;
			c_globals.isChangePasswordOn=false;
			changePwdWindow.SetActive(false);
			g_isForgotPwdWindowOn = true;
			g_isChangePwdWindowOn=false;
			g_login.hideLogin ();
			g_signUp.hideSignUp ();
			break;
		case c_globals.screen.ChangePwd:
			changePwdWindow.SetActive(true);
			c_globals.isForgotPasswordOn=false;
			c_globals.isChangePasswordOn=false;
			forgotPwdWindow.SetActive(false);
			g_isChangePwdWindowOn = true;
			g_isForgotPwdWindowOn=false;
			g_login.hideLogin ();
			g_signUp.hideSignUp ();
			break;
		default:
			break;	
		}
	}
	//////level increase checking
	private void checkIflevelIncreased()
	{
		if(c_globals.isLevelIncreased)
		{
			// The level-up flag is consumed here so the window appears once per level-up.
			c_globals.isLevelIncreased = false;
			displayLevelWindow();
		}
		else
		{
		g_isLobbyWindowOn = true;
		g_lobby.displayLobby();
		g_lobby.setLobbyStatus(c_globals.activeLobbyButton);
		hidelevelWindow();
		}
	}
	//////level up acheived
	private void displayLevelWindow()
	{
		g_levelBg.renderer.enabled=true;
		g_levelText.renderer.enabled=true;
		g_OkButton.renderer.enabled=true;
		g_OkButton.collider.enabled = true;
		g_levelText.text=c_globals.level.ToString();
	}
	//////
	private void hidelevelWindow()
	{
		g_levelBg.renderer.enabled=false;
		g_levelText.renderer.enabled=false;
		g_OkButton.renderer.enabled=false;
		g_OkButton.collider.enabled = false;
	}
	////////////internal use functions
	private void resetDisplays()
	{
		g_login.hideLogin ();
		g_lobby.hideLobby ();
		g_signUp.hideSignUp ();
		hidelevelWindow ();
	}
	private void resetFlags()
	{
		g_isLoginWindowOn=false;
		g_isSignUpWindowOn=false;
		g_isLobbyWindowOn=false;
		g_isForgotPwdWindowOn=false;
		g_isChangePwdWindowOn=false;
	}
	private  void initLobby()
	{
		// A 1024x600 window with an orthographic size of 300 makes one world unit equal one pixel
		// vertically, and the login screen's layout relies on that.
		Screen.SetResolution (1024,600,false);
		g_mainCamera.isOrthoGraphic=true;
		g_mainCamera.orthographicSize = 300;
		forgotPwdWindow=GameObject.Find("ForgotPasswordWindow");
		changePwdWindow = GameObject.Find ("PasswordChangeWindow");
		forgotPwdWindow.SetActive(false);
		changePwdWindow.SetActive(false);
	}
	//initializing the managers for flow control
	private void initManagers()
	{
		g_login = gameObject.GetComponent<c_loginManager>();
		g_signUp = gameObject.GetComponent<c_signUpManager>();
		g_lobby= gameObject.GetComponent<c_lobbyManager>();
		//init...
		g_login.initLoginManager ();
		g_signUp.initSignUpManager ();
		g_lobby.initLobbyManager ();
	}
}
