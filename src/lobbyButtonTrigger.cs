/*
 * Maps a clicked lobby button, by its object name, to a screen in c_globals.activeLobbyButton, and
 * ignores clicks while input is locked. Tournament opens the LobbyHelp screen, while Play For Fun
 * instead loads scene 1 with 1000 points.
 */
using UnityEngine;

public class lobbyButtonTrigger : MonoBehaviour
{
    void OnMouseDown()
    {
        if (!c_globals.isInputLocked)
        {
            // Set on any unlocked click, even when the name matches none of the cases.
            c_globals.isLobbyButtonPressed = true;
            string l_btnClicked = this.gameObject.name;

            switch (l_btnClicked)
            {
                case "Lobby":
                    c_globals.activeLobbyButton = c_globals.lobbyScreen.MainLobby;
                    break;
                case "Account":
                    c_globals.activeLobbyButton = c_globals.lobbyScreen.Account;
                    break;
                case "Cashier":
                    c_globals.activeLobbyButton = c_globals.lobbyScreen.Cashier;
                    break;
                case "Play For Fun":
                    // give the 1000 free when hit the play for fun button
                    c_globals.points = 1000;
                    // The free 1000 points become the game amount.
                    c_globals.gameAmount = c_globals.points;
                    c_globals.selectedField = 10;
                    c_globals.selectedGame = 8;
                    c_globals.isUserAvatarGetOnce = false;
                    // Scene index 1 loads directly, and activeLobbyButton is left unchanged.
                    Application.LoadLevel(1);
                    print("Play For Fun");
                    break;
                case "Tournament":
                    c_globals.activeLobbyButton = c_globals.lobbyScreen.LobbyHelp;
                    break;

            }
        }

    }


}
