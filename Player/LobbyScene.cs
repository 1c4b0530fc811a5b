// The Player's level 0, the lobby scene, built in code: cameras, the manager object with the
// game's managers and tap scripts, the objects the scripts find by name, and the objects their
// inspector fields point at. Art is blank placeholders; positions are pixels from the screen centre.
using UnityEngine;

internal static class LobbyScene
{
	internal static void Build()
	{
		Font font = Scenes.Asset<Font>("Lobby/Fonts/apple");
		GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();

		// Cameras. The error camera is tagged like the main one, so that taps still have a
		// Camera.main while the error screen has the main camera off.
		Camera mainCamera = Scenes.Camera("Main Camera", "MainCamera", -1);
		Camera dataCamera = Scenes.Camera("DataCamera", "Untagged", 0);
		Camera errorCamera = Scenes.Camera("ErrorCamera", "MainCamera", 1);
		Camera notificationCamera = Scenes.Camera("NotificationCamera", "Untagged", 2);
		notificationCamera.gameObject.layer = 12;

		// Objects the scripts find by name (each active at first: the scripts hide them).
		GameObject forgotPasswordWindow = Window("ForgotPasswordWindow");
		GameObject passwordChangeWindow = Window("PasswordChangeWindow");
		Scenes.Quad("LoadingPage2", 0, 0, -6, 1024, 600, null, false);
		Scenes.Quad("UserAvatar", -330, 230, -1, 50, 50, null, false);
		// closeInsuffBalPopUp sits on the close button: its Start sets the button's own texture.
		GameObject warning = Scenes.Quad("InsufficientBalanceWarning", 0, 0, -6, 400, 200, null, false);
		Scenes.Child(warning, Scenes.Button("CloseWarning", 180, 80, -7, 40, 40)).AddComponent<closeInsuffBalPopUp>();
		Scenes.Quad("InAppWindow", 0, -110, -1, 800, 200, null, false);
		GameObject chatSendButton = Scenes.Button("_chatSendButton", 440, -160, -2, 60, 30);
		chatSendButton.AddComponent<c_sendButtonTrigger>();
		Scenes.Button("CloseButton", 482, 275, -2, 40, 40).AddComponent<closeButton>();

		// Windows and buttons the managers' inspector fields point at; the managers show them.
		GameObject userNameReference = Scenes.Hidden("UserNameReference", 5, -20, -1, 380, 36, false);
		GameObject passwordReference = Scenes.Hidden("PasswordReference", 5, -80, -1, 380, 36, false);
		GameObject spin = Scenes.Quad("Spin", 0, -100, -7, 64, 64, null, false);
		GameObject signUpBack = Scenes.Button("backButtonSignUp", -200, -207.5f, -1, 150, 50);
		GameObject levelBg = Scenes.Quad("LevelBg", 0, 0, -6, 400, 250, null, false);
		TextMesh levelText = Scenes.Text("LevelText", 0, 30, -7, font, 40, "0");
		GameObject levelOK = Scenes.Button("levelOK", 0, -70, -7, 120, 50);
		GameObject newVersionBg = Scenes.Hidden("NewVersionBg", 0, 0, -8, 500, 300, false);
		GameObject updateButton = Scenes.Hidden("updateButton", 0, -90, -9, 150, 50, true);
		GameObject buyPrizeBg = Scenes.Quad("BuyPrizeBg", 0, 0, -6, 400, 250, null, false);
		GameObject buyPrizeOk = Scenes.Button("buyPrizeOk", 0, -70, -7, 120, 50);
		GameObject buyPointsButton = Scenes.Button("buyPointsButton", -200, -110, -3, 200, 60);
		GameObject paymentGatewayButton = Scenes.Button("paymentGatewayButton", 50, -110, -3, 200, 60);
		GameObject redeemPointsButton = Scenes.Button("redeemPointsButton", -200, -110, -3, 200, 60);
		GameObject refreshButton = Scenes.Button("RefreshButton", 300, -110, -3, 150, 50);
		refreshButton.AddComponent<refreshButtonTrigger>();
		GameObject buyInBg = Scenes.Quad("BuyInBg", 0, 0, -4, 500, 300, null, false);
		TextMesh buyInAmount = Scenes.Text("BuyInAmount", 0, 60, -5, font, 40, "100");
		TextMesh buyInMinimum = Scenes.Text("BuyInMin", -150, 20, -5, font, 25, "100");
		TextMesh buyInMaximum = Scenes.Text("BuyInMax", 150, 20, -5, font, 25, "1000");
		GameObject sliderReference = Scenes.Hidden("SliderReference", 0, -20, -5, 300, 20, false);
		GameObject buyInOkButton = Scenes.Button("buyInOkButton", -80, -100, -5, 120, 50);
		GameObject buyInBackButton = Scenes.Button("backButton", 80, -100, -5, 120, 50);
		GameObject errorBg = Scenes.Quad("NetworkErrorBg", 0, 0, -8, 1024, 600, null, false);
		TextMesh rewardAmount = Scenes.Text("RewardAmount", 0, -40, -5, font, 40, "0");

		// The manager object: components in this order (Update runs in it; c_notificationsManager
		// after c_menuManager, so the notification's OK reaches the login manager first).
		GameObject manager = new GameObject("MenuManager");
		c_menuManager menu = manager.AddComponent<c_menuManager>();
		c_updateApplication update = manager.AddComponent<c_updateApplication>();
		c_loginManager login = manager.AddComponent<c_loginManager>();
		c_signUpManager signUp = manager.AddComponent<c_signUpManager>();
		manager.AddComponent<c_textField>();
		manager.AddComponent<c_lobbyManager>();
		c_lobbyDataManager lobbyData = manager.AddComponent<c_lobbyDataManager>();
		manager.AddComponent<c_accountManager>();
		c_cashierManager cashier = manager.AddComponent<c_cashierManager>();
		c_buyPointsManager buyPoints = manager.AddComponent<c_buyPointsManager>();
		c_transferManager transfer = manager.AddComponent<c_transferManager>();
		manager.AddComponent<c_newsletterManager>();
		c_chatManager chat = manager.AddComponent<c_chatManager>();
		c_buyInManager buyIn = manager.AddComponent<c_buyInManager>();
		c_networkErrorManager error = manager.AddComponent<c_networkErrorManager>();
		c_notificationsManager notifications = manager.AddComponent<c_notificationsManager>();
		c_cameraManager cameras = manager.AddComponent<c_cameraManager>();
		manager.AddComponent<playButtonTrigger>();
		manager.AddComponent<tableColliderTrigger>();
		manager.AddComponent<textFieldTrigger>();
		manager.AddComponent<c_buyInOKTrigger>();
		manager.AddComponent<levelOKTrigger>();
		manager.AddComponent<updateTrigger>();
		manager.AddComponent<c_signupBackButtonTrigger>();

		// Inspector fields.
		menu.g_mainCamera = mainCamera;
		menu.g_levelBg = levelBg;
		menu.g_levelText = levelText;
		menu.g_OkButton = levelOK;
		update.newVersionBg = newVersionBg;
		update.updateButton = updateButton;
		login.g_customSkin = skin;
		login.g_reference1 = userNameReference;
		login.g_reference2 = passwordReference;
		login.g_spin = spin;
		signUp.g_customSkin = skin;
		signUp.g_backButton = signUpBack;
		lobbyData.g_dataCamera = dataCamera;
		cashier.g_buyPrizeBg = buyPrizeBg;
		cashier.g_buyPrizeButton = buyPrizeOk;
		buyPoints.g_buyPointsButton = buyPointsButton;
		buyPoints.g_paymentGatewayButton = paymentGatewayButton;
		buyPoints.g_refreshButton = refreshButton;
		transfer.g_refreshButton = refreshButton;
		transfer.g_redeemPointsButton = redeemPointsButton;
		chat.g_sendButton = chatSendButton;
		buyIn.g_bg = buyInBg;
		buyIn.g_amount = buyInAmount;
		buyIn.g_minAmount = buyInMinimum;
		buyIn.g_maxAmount = buyInMaximum;
		buyIn.g_OKButton = buyInOkButton;
		buyIn.g_backButton = buyInBackButton;
		buyIn.reference = sliderReference;
		buyIn.g_buyInReference = sliderReference;
		error.g_errorBg = errorBg;
		error.g_mainCamera = mainCamera;
		error.g_dataCamera = dataCamera;
		error.g_errorCamera = errorCamera;
		notifications.g_rewardAmount = rewardAmount;
		cameras.g_mainCamera = mainCamera;
		cameras.g_dataCamera = dataCamera;

		// The lobby socket client (it keeps itself across the table scene).
		new GameObject("Client").AddComponent<c_client>();
	}

	/// <summary>A window found by name and switched with SetActive, with its "BackToLogin" button (menuButtonTrigger).</summary>
	static GameObject Window(string name)
	{
		GameObject window = Scenes.Quad(name, 0, 0, -2, 600, 400, null, false);
		Scenes.Child(window, Scenes.Button("BackToLogin", 0, -150, -3, 150, 50)).AddComponent<menuButtonTrigger>();
		return window;
	}
}
