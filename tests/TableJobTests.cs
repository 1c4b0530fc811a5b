// One test for each table job (10-13 in DESIGN.md), run through the Player's scenes on the engine
// stand-in against the game server stand-in, from the lobby by taps.
using GameServer;
using UnityEngine;
using Xunit;

public class TableJobTests
{
	static Main_script Table => Host.LoadedLevel == 1 ? GameObject.Find("Main")?.GetComponent<Main_script>() : null;

	static bool Seated => Table?.connected_to_room == 1;

	[Fact]
	public void PlayForFun()
	{
		using Game game = new Game(new ServerOptions());
		game.LogInNew("ann", 5000);
		game.Tap("Play For Fun");
		game.Until(() => Seated && Game.Text("Name1") == "ann");
		Assert.Equal(1000, Table.balance + Table.my_bet);
		Assert.Equal(8, c_globals.selectedGame);
		Assert.Equal(1, game.Server.PlayerCounts()[8]);
		Assert.True(TableLink.Shows("Players1"));
	}

	/// <summary>
	/// At the fun table against the house (seat 3): ann, the small blind, calls, checks the flop, bets
	/// 20 on the turn and checks the river; her aces beat the house's low cards.
	/// </summary>
	[Fact]
	public void PlayAHand()
	{
		using Game game = new Game(new ServerOptions { HouseDelayMs = 400, HandPauseMs = 60000 });
		game.Server.SetNextDeck(13, 26, 2, 3, 4, 5, 6, 7, 8);
		game.LogInNew("ann", 5000);
		game.Tap("Play For Fun");
		game.Until(() => TableLink.Gui("Call:10"));
		string screen = game.Screen;
		Assert.Equal("House", Game.Text("Name4"));
		Assert.Matches("object \"card\\(Clone\\)\" at .* texture \"card13\"", screen);
		Assert.Matches("object \"card\\(Clone\\)\" at .* texture \"card26\"", screen);
		Assert.Contains("object \"SmallBlindIcon\" at (-280, -150, 0)", screen);
		Assert.Contains("object \"BigBlindIcon\" at (-3, 170, 0)", screen);
		Assert.Contains("object \"TimerSlider\" at (-250, -180, -1)", screen);
		Assert.Equal(("10", "20", "990", "Pot: 30"), (Game.Text("ChipsValue1"), Game.Text("ChipsValue4"), Game.Text("Balance1"), Game.Text("GameStatus")));

		game.Tap("Call:10");
		game.Until(() => Game.Text("LastAction1") == "Call" && Game.Text("ChipsValue1") == "20");
		Assert.Equal("980", Game.Text("Balance1"));
		game.Until(() => TableLink.Gui("check"));
		Assert.Equal("check", Game.Text("LastAction4"));
		Assert.Matches("object \"card\\(Clone\\)\" at \\(-140, 30, -7\\) .* texture \"card4\"", game.Screen);
		game.Tap("check");
		game.Until(() => TableLink.Gui("Bet") && game.Screen.Contains("texture \"card7\""));
		game.Tap("Bet");
		game.Until(() => TableLink.Gui("check") && game.Screen.Contains("texture \"card8\""));
		Assert.Equal(960, Table.balance);
		game.Tap("check");

		game.Until(() => Game.Text("GameStatus") == "Game Over");
		Assert.Equal(("ann", "Wins: 80", "1040"), (Game.Text("WinnerName"), Game.Text("WinnerAmount"), Game.Text("Balance1")));
		Assert.Equal(1040, Table.balance);
		Assert.False(TableLink.Shows("TimerSlider"));
		Assert.Empty(Host.LastGui);
	}

	[Fact]
	public void LeaveTheTable()
	{
		using Game game = new Game(new ServerOptions());
		Account account = game.LogInNew("ann", 5000);
		game.Tap("3");
		game.Tap("PlayButton");
		game.Tap("buyInOkButton");
		game.Until(() => Seated);
		Assert.Equal(4900, account.Points);
		game.Tap("Lobby");
		game.Until(() => Host.LoadedLevel == 0 && c_menuManager.g_isLobbyWindowOn && c_globals.points == account.Points && account.Points > 4900);
		Assert.Contains("\"" + account.Points + "\"", game.Screen);
		Assert.Contains("object \"PlayButton\"", game.Screen);
	}

	[Fact]
	public void NoTableServer()
	{
		using Game game = new Game(new ServerOptions { Tables = false });
		game.LogInNew("ann", 5000);
		game.Tap("Play For Fun");
		game.Until(() => TableLink.Shows("NetworkErrorWarningObj"));
		Assert.Equal(1, Host.LoadedLevel);
		// Back in the lobby, and the table server up again: the next table shows no network error.
		game.Server.Stop();
		game.Server.Options.Tables = true;
		game.StartServer();
		game.Tap("Lobby");
		game.Until(() => c_menuManager.g_isLobbyWindowOn && game.Screen.Contains("\"Play For Fun\""));
		game.Tap("Play For Fun");
		game.Until(() => Seated);
		Assert.False(TableLink.Shows("NetworkErrorWarningObj"));
	}
}
