/*
 * Runs the poker-style lobby scene's front end: it builds the background, play button, four tab
 * buttons and name/points labels, then drives sibling components on the same GameObject (lobby
 * list, account, cashier, newsletter, chat, buy-in, network error). initLobbyManager must run once
 * first, because it looks up those components, initialises them and loads the resources every
 * later call uses. After that, manageLobbyManager polls one-shot flags in c_globals, acts on each
 * and clears it. setLobbyStatus is the single switch between screens; it also controls which
 * sub-manager gets its manage call through the three window flags.
 */
using System;
using UnityEngine;


public class c_lobbyManager : MonoBehaviour
{
    private c_lobbyDataManager g_lobby;
    private c_accountManager g_account;
    private c_cashierManager g_cashier;
    private c_newsletterManager g_newsletter;
    private c_chatManager g_chat;
    private c_buyInManager g_buyIn;
    private c_networkErrorManager g_error;
    //Resources
		private GameObject g_userAvatarImgObj;
    private Texture2D g_imgLobbyBg;
    private Texture2D g_imgCashierBg;
    private GameObject g_quadPrefab;
    private GameObject g_lobbyButtonPrefab;

    //LobbyBg

    private GameObject g_lobbyBg;

    //Play Button

    private GameObject g_buttonPrefab;
    private Texture2D g_imgPlayButton;
    private GameObject g_playButton;
    private c_button[] g_lobbyButtons;
    private Texture2D g_imgButtonActive;
    private Texture2D g_imgButtonNormal;

    //Text Objects

    private GameObject g_textGameObject;
    private TextMesh g_textMeshPrefab;

    //Text Elements

    private TextMesh g_userNameText;
    private TextMesh g_userPointsText;

    //Vectors

    private Vector3 g_lobbyButtonPos = new Vector3(-50, 230, -1);
    private Vector3 g_playButtonPos = new Vector3(300, -250, -1);

    /// <summary>
    /// Must not exceed the length of g_buttonText, since initButtons labels button i with
    /// g_buttonText[i].
    /// </summary>
    private int g_numberofLobbyButtons = 4;
    private int g_buttonOffset = 20;

    /// <summary>
    /// Indexes 0 to 2 line up with the buttons setLobbyStatus selects for MainLobby, Account and
    /// Cashier; no case selects the fourth.
    /// </summary>
    private string[] g_buttonText = new string[]{"Lobby","Account","Cashier","Play For Fun"};
    /// <summary>
    /// These flags decide which sub-manager manageLobbyManager updates; more than one can be true
    /// at once.
    /// </summary>
    private bool g_isLobbyWindowOn;
    private bool g_isAccountWindowOn;
    private bool g_isCashierWindowOn;

    /// <summary>
    /// Order matters: loadTextMesh and loadResources must run before initButtons and initPrefab,
    /// which clone the text template and read texture sizes. No screen is chosen here, so the
    /// window flags stay false until setLobbyStatus is called.
    /// </summary>
    public void initLobbyManager()
    {
        // The avatar object is shown only if an avatar was already fetched; otherwise it stays
        // hidden until manageLobbyManager sees isUserAvatarDisplayOnce.
        if(!c_globals.isUserAvatarGetOnce)
        {
						g_userAvatarImgObj = GameObject.Find("UserAvatar");
						g_userAvatarImgObj.SetActive(false);
				}
				if(c_globals.isUserAvatarGetOnce)
        {
						g_userAvatarImgObj = GameObject.Find("UserAvatar");
						g_userAvatarImgObj.renderer.material.mainTexture = c_globals.playerAvatarImage;
						g_userAvatarImgObj.SetActive(true);
				}
        g_lobby = gameObject.GetComponent<c_lobbyDataManager>();
        g_account = gameObject.GetComponent<c_accountManager>();
        g_cashier = gameObject.GetComponent<c_cashierManager>();
        g_newsletter = gameObject.GetComponent<c_newsletterManager>();
        g_chat = gameObject.GetComponent<c_chatManager>();
        g_buyIn = gameObject.GetComponent<c_buyInManager>();
        g_error = gameObject.GetComponent<c_networkErrorManager>();

        g_lobby.initLobbyDataManager();
        g_cashier.initCashierManager();
        g_account.initAccountManager();
        g_newsletter.initNewsletter();
        g_chat.initChat();
        g_buyIn.initBuyIn();
        g_error.initErrorManager();

        // Player counts are cleared only when no update flag is pending, so counts already
        // received are kept.
        initPlayersInRoom();

        loadTextMesh();
        loadResources();
        initButtons();
        g_lobbyBg = initPrefab(g_quadPrefab,Vector3.zero,g_imgCashierBg,"LobbyBg");
        g_playButton = initPrefab(g_buttonPrefab,g_playButtonPos,g_imgPlayButton,"PlayButton");

        resetDisplays();
    }

    public void manageLobbyManager()
    {
				// The avatar may arrive after init; this flag shows it once and is then cleared.
				if(c_globals.isUserAvatarDisplayOnce)
        {
						g_userAvatarImgObj.renderer.material.mainTexture = c_globals.playerAvatarImage;
						g_userAvatarImgObj.SetActive(true);
						c_globals.isUserAvatarDisplayOnce = false;
				}
				if (g_isLobbyWindowOn)
        {
            g_lobby.manageLobbyDataManager();
            g_newsletter.displayNewsletter();
        }
        if (g_isAccountWindowOn)
        {
            g_account.manageAccountManager();
        }
        if (g_isCashierWindowOn)
        {
            g_cashier.manageCashierManager();
        }
        // Each block below handles a one-shot request flag set elsewhere and clears it, so the
        // action runs once per request.
        if(c_globals.isLobbyButtonPressed)
        {
            setLobbyStatus(c_globals.activeLobbyButton);
            c_globals.isLobbyButtonPressed = false;
        }
        if(c_globals.isPlayButtonOn)
        {
            // A play press with no game selected is still consumed, so it has no later effect.
            if(c_globals.isGameSelected)
            {
                setLobbyStatus(c_globals.lobbyScreen.BuyIn);
            }
            c_globals.isPlayButtonOn = false;
        }
        // Leaving buy-in also releases the input lock that the BuyIn screen set.
        if(c_globals.isBackBuyIn)
        {
            setLobbyStatus(c_globals.lobbyScreen.MainLobby);
            c_globals.isBackBuyIn = false;
            c_globals.isInputLocked = false;
        }
        if(c_globals.isAmountSelected)
        {
            // The stake is taken from the points before scene 1 loads; Application.LoadLevel
            // switches scenes at the end of the frame, so the flag is still cleared.
            c_globals.points -= c_globals.gameAmount;
            Application.LoadLevel(1);
            c_globals.isAmountSelected = false;
        }
        if(c_globals.isDisconnectOn)
        {
            // A disconnect reported while returning from a game is dropped without showing the
            // error screen.
            if(!c_globals.isbackFromGame)
            {
                setLobbyStatus(c_globals.lobbyScreen.Error);
            }
            c_globals.isDisconnectOn = false;
        }
        
		    if (c_globals.isNewsLetterDisplay)
        {
            g_lobby.displayLobby();
        }
        // Refreshed every call so points changes, such as a buy-in deduction, appear on screen.
        g_userPointsText.text = c_globals.points.ToString();

        g_chat.manageChat();
    }

    public void setLobbyStatus(c_globals.lobbyScreen l_currentScreen)
    {
        // Every switch starts from all panels hidden and all buttons reset; the cashier background
        // is the default, and only MainLobby replaces it.
        resetDisplays();
        g_lobbyBg.renderer.material.mainTexture = g_imgCashierBg;
        switch (l_currentScreen)
        {
            case c_globals.lobbyScreen.MainLobby:
                g_lobby.displayLobby();
                g_isLobbyWindowOn = true;
                g_lobbyButtons[0].selectButton();
                g_userNameText.text = c_globals.userName;
                g_userPointsText.text = c_globals.points.ToString();
                g_lobbyBg.renderer.material.mainTexture = g_imgLobbyBg;
          break;
            case c_globals.lobbyScreen.Account:
                g_account.displayAccount();
                g_isAccountWindowOn = true;
                g_lobbyButtons[1].selectButton();
          break;
            case c_globals.lobbyScreen.Cashier:
                g_cashier.displayCashier();
                g_isCashierWindowOn = true;
                g_lobbyButtons[2].selectButton();
          break;
            // BuyIn and Error stop the lobby list and newsletter updates and lock input; the input
            // lock is released through isBackBuyIn.
            case c_globals.lobbyScreen.BuyIn:
                c_globals.isGameSelected = false;
                g_isLobbyWindowOn = false;
                c_globals.isInputLocked = true;
                g_buyIn.showBuyIn(c_globals.minAmount,c_globals.maxAmount);
          break;
            case c_globals.lobbyScreen.Error:
                c_globals.isInputLocked = true;
                g_isLobbyWindowOn = false;
                g_error.showError();
          break;
          default:
          break;
        }
    }

    /// <summary>
    /// The play button's collider is turned off along with its renderer, so hidden buttons cannot
    /// be clicked.
    /// </summary>
    public void hideLobby()
    {
        g_lobbyBg.renderer.enabled = false;
        g_playButton.renderer.enabled = false;
        g_playButton.collider.enabled = false;

        hideButtons();

        g_newsletter.hideNewsletter();
        g_chat.hideChat();
    }

    public void displayLobby()
    {
        g_lobbyBg.renderer.enabled = true;
        g_playButton.renderer.enabled = true;
        g_playButton.collider.enabled = true;

        displayButtons();

        g_newsletter.displayNewsletter();
        g_chat.displayChat();
    }

    private void initPlayersInRoom()
    {
        // Zeroes each entry of the shared per-room player count array.
        if(!c_client.isUpdatePlayerFlag)
        {
            for(int i=0; i<c_client.totalNoOfPlayers.Length;i++)
            {
                c_client.totalNoOfPlayers[i] = 0;
            }
        }
    }

    private void resetDisplays()
    {
        g_lobby.hideLobby();
        g_account.hideAccount();
        g_cashier.hideCashier();
        g_buyIn.hideBuyIn();
        // The lobby flag stays on: its manager hides the insufficient-balance warning once it is
        // closed, whichever screen it was left open over.
        g_isAccountWindowOn = false;
        g_isCashierWindowOn = false;

        // All buttons return to their unselected look; setLobbyStatus then selects the one that
        // matches the screen.
        for(int i=0;i<g_lobbyButtons.Length;i++)
        {
            g_lobbyButtons[i].resetButton();
        }
    }

    private void hideButtons()
    {
        for(int i=0;i<g_lobbyButtons.Length;i++)
        {
            g_lobbyButtons[i].hideButton();
        }
    }

    private void displayButtons()
    {
        for(int i=0;i<g_lobbyButtons.Length;i++)
        {
            g_lobbyButtons[i].displayButton();
        }
    }

    /// <summary>
    /// Builds a throwaway TextMesh used only as a template for cloning; initButtons destroys it at
    /// the end.
    /// </summary>
    private void loadTextMesh()
    {
        g_textGameObject = new GameObject("TextObject");
        g_textMeshPrefab = g_textGameObject.AddComponent<TextMesh>();
        Font l_font = Resources.Load("Lobby/Fonts/Raspoutine") as Font;
        g_textMeshPrefab.font = l_font;
        g_textMeshPrefab.characterSize = 12;
        g_textMeshPrefab.alignment = TextAlignment.Center;
        g_textMeshPrefab.anchor = TextAnchor.MiddleCenter;
        // The renderer must use the font's own material, or the glyphs do not draw with that font.
        g_textMeshPrefab.renderer.material = l_font.material;
    }

    private void loadResources()
    {
        // Resources.Load returns null for a missing path, and the later texture width reads would
        // then fail.
        g_imgLobbyBg = Resources.Load("Lobby/Textures/imgLobbyBg") as Texture2D;
        g_imgCashierBg = Resources.Load("Lobby/Textures/imgBgCashier") as Texture2D;
        g_quadPrefab = Resources.Load("Lobby/Prefabs/quadPrefab") as GameObject;
        g_buttonPrefab = Resources.Load("Lobby/Prefabs/playButtonPrefab") as GameObject;
        g_lobbyButtonPrefab = Resources.Load("Lobby/Prefabs/lobbyButtonPrefab") as GameObject;

        g_imgButtonNormal = Resources.Load("Lobby/Textures/imgButtonNormal") as Texture2D;
        g_imgButtonActive = Resources.Load("Lobby/Textures/imgButtonActive") as Texture2D;
        g_imgPlayButton = Resources.Load("Lobby/Textures/imgPlayButton") as Texture2D;
    }

    private void initButtons()
    {
        // Fixed positions in the same pixel-sized space initPrefab sets up, with the points label
        // 30 units below the name.
        Vector3 l_userNamePos = new Vector3(-235,245,-1);
        Vector3 l_userPointsPos= new Vector3(-235,215,-1);
        
        g_userNameText = Instantiate(g_textMeshPrefab, l_userNamePos, Quaternion.identity) as TextMesh;
        g_userPointsText = Instantiate(g_textMeshPrefab, l_userPointsPos, Quaternion.identity) as TextMesh;

        g_lobbyButtons = new c_button[g_numberofLobbyButtons];
        // Buttons are laid out left to right: each step adds the normal texture width plus
        // g_buttonOffset. For a 150-wide texture, x runs -50, 120, 290, 460.
        Vector3 l_buttonpos = g_lobbyButtonPos;
        for(int i=0;i<g_lobbyButtons.Length;i++)
        {
            g_lobbyButtons[i] = gameObject.AddComponent<c_button>();
            g_lobbyButtons[i].initButton(g_lobbyButtonPrefab, g_textMeshPrefab,l_buttonpos , g_imgButtonActive, g_imgButtonNormal, g_buttonText[i], g_buttonText[i]);
            l_buttonpos.x += g_imgButtonNormal.width + g_buttonOffset;
        }
        g_lobbyButtons[0].selectButton();
        
        // The template is destroyed only after the name and points labels and all buttons have
        // been set up from it.
        Destroy(g_textGameObject);
    }

    /// <summary>
    /// Creates a quad-style object whose scale equals the texture's pixel size, so one world unit
    /// matches one texture pixel. A 1024x768 background is scaled to (1024, 768, 1).
    /// </summary>
    private GameObject initPrefab(GameObject l_prefab, Vector3 l_pos, Texture2D l_texture, String l_name)
    {
        GameObject l_obj = Instantiate(l_prefab, l_pos, Quaternion.identity) as GameObject;
        l_obj.renderer.material.mainTexture = l_texture;
        l_obj.transform.localScale = new Vector3(l_texture.width,l_texture.height,1);
        l_obj.name = l_name;

        return l_obj;
    }
}
