// Rules, branches and error paths the lobby-side jobs rest on. The ones that hold are checked in
// the job tests (JobTests: the sign-up checks in their order, the affordability boundary, the "K"
// format, c_client's Update and Chat through the lobby socket, the chat slots, retrying a failed
// login or sign-up). These two hold the buy-in to the selected table.
using GameServer;
using UnityEngine;
using Xunit;
using static JobTests;

public class LobbyRuleTests
{
	[Fact]
	public void BuyInStartsAtTheTableMinimum()
	{
		using Game game = new Game(new ServerOptions());
		game.LogInNew("ann", 1000);
		game.Tap("5");
		game.Tap("PlayButton");
		Assert.Equal("200", Game.Text("BuyInAmount"));
		game.Tap("buyInOkButton");
		Assert.Equal(800, c_globals.points);
	}

	[Fact]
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
}
