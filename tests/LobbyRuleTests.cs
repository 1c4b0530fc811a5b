// Rules, branches and error paths the lobby-side jobs rest on. The ones that hold are checked in
// the job tests (JobTests: the sign-up checks in their order, the affordability boundary, the "K"
// format, c_client's Update and Chat through the lobby socket, the chat slots, retrying a failed
// login or sign-up). These show faults in src/ and are skipped until each is mended.
using GameServer;
using UnityEngine;
using Xunit;
using static JobTests;

public class LobbyRuleTests
{
	[Fact(Skip = "fault: c_buyInManager.showBuyIn leaves hSliderValue at its last value (100 at first), so OK takes an amount outside the table's range")]
	public void BuyInStartsAtTheTableMinimum()
	{
		using Game game = new Game(new ServerOptions());
		game.LogInNew("ann", 1000);
		game.Tap("5");
		game.Tap("PlayButton");
		Assert.Equal("200", Text(game, "BuyInAmount"));
		game.Tap("buyInOkButton");
		Assert.Equal(800, c_globals.points);
	}

	[Fact(Skip = "fault: c_lobbyDataManager.selectField keeps c_globals.isGameSelected when the table is unaffordable, so Play opens a 0 - 0 buy-in")]
	public void PlayAfterAnUnaffordableTableOpensNoBuyIn()
	{
		using Game game = new Game(new ServerOptions());
		game.LogInNew("ann", 1000);
		game.Tap("5");
		game.Tap("6");
		game.Tap("CloseWarning");
		game.Tap("PlayButton");
		Assert.DoesNotContain("\"buyInOkButton\"", game.Screen);
	}

	[Fact(Skip = "fault: c_loginManager.WaitForRequest leaves LoadingPage2 over the login screen when a remembered login fails")]
	public void FailedRememberedLogInShowsTheLoginScreen()
	{
		using (Game first = new Game(new ServerOptions()))
		{
			first.LogInNew("ann");
			first.Until(() => PlayerPrefs.GetString("_playerName") == "ann");
		}
		using Refused down = new Refused(80);
		using Game game = new Game(null, keepPrefs: true);
		game.Until(() => Text(game, "Error Login") == "Connection Failure:");
		Assert.DoesNotContain("\"LoadingPage2\"", game.Screen);
	}

	[Fact(Skip = "fault: without the offer image c_notificationsManager.displayNotification shows nothing and the first login stops on an empty screen")]
	public void FirstLogInWithoutTheOfferImageReachesTheLobby()
	{
		Refused down = new Refused(80);
		using Game game = new Game(new ServerOptions { Web = false });
		game.Server.AddAccount("ann", "secret1", "ann@example.com", 0);
		using (down)
		{
			game.LogIn("ann", "secret1");
			game.Until(() => Text(game, "Error Login") == "Connection Failure:"); // the offer image failed before
		}
		game.Server.Stop();
		game.Server.Options.Web = true;
		game.StartServer();
		game.Tap("Login");
		game.Until(() => c_menuManager.g_isLobbyWindowOn || game.Screen.Contains("object \"buttonNotification\""));
	}

	[Fact(Skip = "fault: c_client.ReadData reads 0 bytes in a loop once the lobby server closes the socket, and nothing shows the error screen")]
	public void LostLobbyConnectionShowsTheErrorScreen()
	{
		using Game game = new Game(new ServerOptions());
		game.LogInNew("ann");
		game.Until(() => game.Log.ToString().Contains("totalNoOfPlayers[15]"));
		game.Server.Stop();
		game.Until(() => game.Screen.Contains("object \"NetworkErrorBg\""));
	}
}
