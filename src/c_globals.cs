using UnityEngine;

/// <summary>
/// This component holds all the variables that are accessible over all the components.
/// </summary>
public class c_globals : MonoBehaviour {
	
	public static float version = 1.0f;
	
	/// <summary>
	/// Other components read the player id from here; it is sent in both the socket Client message
	/// and the balance request.
	/// </summary>
	public static int loginId = 69;
	
	public static Texture2D playerAvatarImage;
	
	//Buy Chips for $ packages.
	public static int chipPack1 = 20000;
	public static int chipPack2 = 35000;
	public static int chipPack3 = 50000;
	public static int chipPack4 = 100000;
	
	public static Texture2D okButtonNatural ;
	public static Texture2D okButtonMouseOver;
	
	//User Informations
	public static string userName = "Django";
	public static string userPassword = string.Empty;
	public static string name = string.Empty;
	/// <summary>
	/// This balance decides which tables can be selected; a table needs points at least equal to
	/// its maximum buy-in.
	/// </summary>
	public static int points = 100;
	public static int cash  = 25;
	public static string email = "abc@xyz.com"; 
	
	//Buyin points value
	public static int buyIn = 0;
	public static int gameAmount = 0;
	public static int level = 0;
	//ports
	public static int lobbyPort = 13240;
	/// <summary>
	/// Holds the port list; the lobby socket uses lobbyPort instead.
	/// </summary>
	public static int[] ports = new int[]{13232,13233,13234,13235,13236,13237,13238,13239,13266};


	//Different Screens on the game
	public enum screen
	{
		Login = 1,
		SignUp = 2,
		Lobby = 3,
		ForgotPwd = 4,
		ChangePwd = 5
	}

	//different lobby buttons
	public enum lobbyScreen{
		MainLobby=1,
		Account=2,
		Cashier=3,
		LobbyHelp=4,
		BuyIn=5,
		Error=6
	}

	/// <summary>
	/// Selects which lobby panel is drawn, using the lobbyScreen values.
	/// </summary>
	public static lobbyScreen activeLobbyButton = lobbyScreen.MainLobby;
	

	
	//image url from server
	public static string playerImageURL = string.Empty;
	
	//currentclicked button
	public static string clickedButton = string.Empty;
	//cashier button.it may be summary or settings
	public static string cashierButton = "Summary";
	//current type textfield
	public static string selectedTextField = string.Empty;

	//newsletter check button
	public static bool isNewsLetterDisplay = false;
	
	//user image
	public static bool isUserAvatarGetOnce = false;
	public static bool isUserAvatarDisplayOnce = false;
	public static bool isUserAvatarDisableOnce = false;

	#region check button-clicked or not
	public static bool isNewVersionAvailable = false;
	public static bool isLoginPressed = false;
	public static bool isSignUpPressed = false;
	public static bool isBackToLoginPressed = false;
	public static bool isChangePasswordPressed = false;
	public static bool isForgotPasswordPressed = false;
	public static bool isChangePasswordOn = false;
	public static bool isForgotPasswordOn = false;
	public static bool isLobbyButtonPressed = false;
	public static bool isCashierClicked = false;
	public static bool isConfirmBuyCash = false;
	public static bool isBackBuyCash = false;
	public static bool isBackBuyIn = false;
	public static bool isConfirmBuyPoints = false;

	//Back button on buy points
	public static bool isBackBuyPoints = false;

	//Enter button on keyboard pressed
	public static bool isEnterPressed = false;
	//Play button in signup screen pressed
	public static bool isPlayButtonOn = false;

	//Jackpot field selected
	public static bool isAmountSelected = false;
	public static bool isGameSelected = false;
	//user input lock
	public static bool isInputLocked = false;
	//buttons reset calling
	public static bool isResetting = false;
	//notification button pressed
	public static bool isNotificationPressed = false;
	
	/// <summary>
	/// This is set and cleared together with the client's own connection flag; teardown requires
	/// both to be true.
	/// </summary>
	public static bool isConnectedToServer = false;
	
	//user level progress bar complete
	public static bool isLevelIncreased = false;
	//user click okay button on level progress bar
	public static bool islevelOKButtonPressed = false;

	//user refresh button in cashier
	public static bool isRefreshButtonPressed = false;

	public static bool isRefreshOn = false;

	/// <summary>
	/// Setting this makes the client request a fresh balance on its next Update.
	/// </summary>
	public static bool isbackFromGame = false;

	public static bool isPaymentGateway = false;
	public static bool isBitCoin = false;

	//user click update button 
	public static bool isUpdateButtonPressed = false;

	//user clicks back button on signup screen
	public static bool isbackSignUpPressed = false;
	//reset in cashier
	public static bool isCashierReset;
	#endregion
	
	#region other field values
	
	public static int buyInValue = 0;
	/// <summary>
	/// A value of -1 means no table click is waiting; any other value is a row on screen, before
	/// the scroll offset is added.
	/// </summary>
	public static int selectedField = -1;
	public static int buyCashValue = 0;
	public static int buyPointValue = 0;
	//for scrolling
	public static int FieldOffset = 0;

	//rewardAmount
	public static int rewardAmount = 0;
	/// <summary>
	/// Both are reset to 0 when the player cannot afford the selected table.
	/// </summary>
	public static int minAmount = 0;
	public static int maxAmount = 0;
	//machine id for device
	public static string macID = string.Empty;
	public static int selectedGame = 0;
	/// <summary>
	/// Only table index 7 sets this flag.
	/// </summary>
	public static bool isSundayContestSelected = false;
	#endregion
	
	//reset to null
	public static bool resetNames = false;

	//chatMessages
	public static string chatName = string.Empty;
	public static string chatMessage = string.Empty;
	public static bool isMessageReceived = false;
	public static bool isSendClicked = false;
	public static bool isCloseButtonPressed=false;
	/// <summary>
	/// Flags handled once per frame by c_client.Update, then cleared.
	/// </summary>
	public static bool isChaton = false;
	public static bool isConnectOn = false;
	public static bool isDisconnectOn = false;
	/// <summary>
	/// Text to be sent by the next chat request; cleared once sent.
	/// </summary>
	public static string clientMessage=string.Empty; 
}
