// decide_action: what each table message sets on Main_script, and what the table's next frame shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The table scene (level 1) joined to a local socket standing in for the table server: messages
/// go to decide_action on the main thread, and what the table sends is read back as JSON.
/// </summary>
sealed class TableLink : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly NetworkStream peer;
	public readonly Game Game;
	public readonly Main_script Main;

	/// <summary>Seated at seat myId with that stack; the Join_request is read.</summary>
	public TableLink(int stack = 500, int myId = 0)
	{
		listener.Start();
		Game = new Game();
		c_globals.ports = new[] { ((IPEndPoint)listener.LocalEndpoint).Port };
		c_globals.selectedGame = 0;
		c_globals.gameAmount = stack;
		Host.LoadLevel(1);
		Host.Frame();
		peer = listener.AcceptTcpClient().GetStream();
		peer.ReadTimeout = 5000;
		Main = GameObject.Find("Main").GetComponent<Main_script>();
		Assert.Equal("Join_request", (string)Sent()["Action"]);
		Main.my_id = myId;
	}

	/// <summary>One message (fields in JSON with ' for "), then a frame.</summary>
	public void Receive(string kind, string fields = "")
	{
		Main.decide_action("{\"messsage\":\"" + kind + "\"" + (fields == "" ? "" : "," + fields.Replace('\'', '"')) + "}");
		Host.Frame();
	}

	/// <summary>A hand with me (seat myId) to act or not: start_game with the blinds at those seats.</summary>
	public void Deal(int small, int big, int turn) =>
		Receive("start_game", $"'card_numb1':13,'card_numb2':26,'dealer':{small},'small_blind':{small},'big_blind':{big},'table_top':20,'turn':{turn},'total_bet':'Pot: 30'");

	/// <summary>The next message the table sent.</summary>
	public JsonObject Sent()
	{
		byte[] buffer = new byte[4096];
		int count = peer.Read(buffer, 0, buffer.Length);
		return JsonNode.Parse(Encoding.ASCII.GetString(buffer, 0, count)).AsObject();
	}

	public bool SentNothing => !peer.DataAvailable;

	/// <summary>Raw bytes from the table server, as one write.</summary>
	public void Write(byte[] bytes) => peer.Write(bytes);

	public void Dispose()
	{
		Game.Dispose();
		peer.Close();
		listener.Stop();
	}

	public static bool Shows(string name) => Host.Screen().Contains("object \"" + name + "\"");

	public static bool Gui(string name) => Host.LastGui.Exists(control => control.Name == name);
}

public class TableMessageTests
{
	[Fact]
	public void SeatedShowsTheSeatedPlayersAndBlanksTheOthers()
	{
		using TableLink table = new TableLink();
		table.Receive("Seated", "'your_id':2,'your_room_id':5,'player1':1,'player_name_1':'ann','player_balance_1':'300','player_image_1':'',"
			+ "'player3':1,'player_name_3':'bob','player_balance_3':'450','player_image_3':''");
		Assert.Equal(2, table.Main.my_id);
		Assert.Equal(5, table.Main.my_roomid);
		Assert.Equal("ann", Game.Text("Name1"));
		Assert.Equal("450", Game.Text("Balance3"));
		Assert.True(TableLink.Shows("Players1") && TableLink.Shows("Players3"));
		Assert.False(TableLink.Shows("Players2"));
	}

	/// <summary>The messages come without delimiter: two in one read, and one over two reads, cut inside a character.</summary>
	[Fact]
	public void MessagesAreTakenWholeHoweverTheyArrive()
	{
		using TableLink table = new TableLink();
		byte[] bytes = Encoding.UTF8.GetBytes("{\"messsage\":\"Seated\",\"your_id\":0,\"player1\":1,\"player_name_1\":\"ann\",\"player_balance_1\":\"500\"}"
			+ "{\"messsage\":\"Players_list\",\"player1\":1,\"player_name_1\":\"ann\",\"player_balance_1\":\"500\",\"player4\":1,\"player_name_4\":\"Zoë\",\"player_balance_4\":\"300\"}");
		int cut = Array.IndexOf(bytes, (byte)0xAB); // the second byte of ë
		table.Write(bytes[..cut]);
		Thread.Sleep(200);
		table.Write(bytes[cut..]);
		table.Game.Until(() => Game.Text("Name4") == "Zoë", 5);
		Assert.Equal("ann", Game.Text("Name1"));
		Assert.Equal("300", Game.Text("Balance4"));
	}

	[Fact]
	public void PlayersListShowsAPlayerWhoSatDown()
	{
		using TableLink table = new TableLink();
		table.Receive("Seated", "'your_id':0,'player1':1,'player_name_1':'ann','player_balance_1':'500'");
		table.Receive("Players_list", "'player1':1,'player_name_1':'ann','player_balance_1':'500','player4':1,'player_name_4':'House','player_balance_4':'10000'");
		Assert.Equal("House", Game.Text("Name4"));
		Assert.Equal("10000", Game.Text("Balance4"));
		Assert.True(TableLink.Shows("Players1") && TableLink.Shows("Players4"));
	}

	/// <summary>The blinds are charged from min_bet (20); the action buttons only on my turn, else the pre-select toggles.</summary>
	[Theory]
	[InlineData(0, 3, 0, 490, "Call:10", "FOLD")]
	[InlineData(3, 0, 3, 480, "CAll", "Fold")]
	[InlineData(1, 2, 0, 500, "Call:20", "CHECK")]
	public void StartGameChargesMyBlindAndOpensMyTurn(int small, int big, int turn, int balance, string shown, string hidden)
	{
		using TableLink table = new TableLink();
		table.Deal(small, big, turn);
		Assert.Equal(balance, table.Main.balance);
		Assert.Equal(500 - balance, table.Main.my_bet);
		Assert.Equal(balance.ToString(), Game.Text("Balance1"));
		Assert.True(TableLink.Gui(shown), shown + "\n" + Host.Screen());
		Assert.False(TableLink.Gui(hidden), hidden + "\n" + Host.Screen());
	}

	[Theory]
	[InlineData(3, "Raise", 60, true)]
	[InlineData(6, "fold", 0, false)]
	public void TurnChangeShowsTheLastAction(int seat, string status, int bet, bool chips)
	{
		using TableLink table = new TableLink();
		table.Deal(0, 3, 5);
		table.Receive("turn_change", $"'table_top':60,'last_player':{seat},'last_status':'{status}','last_balance':'940','last_betvalue':{bet},'turn':5,'total_bet':'Pot: 90'");
		string number = (seat + 1).ToString();
		Assert.Equal(status, Game.Text("LastAction" + number));
		Assert.Equal("940", Game.Text("Balance" + number));
		Assert.Equal(chips ? bet.ToString() : null, Game.Text("ChipsValue" + number));
		Assert.Equal(chips, TableLink.Shows("Coins" + number));
		Assert.Equal("Pot: 90", Game.Text("GameStatus"));
		Assert.Equal(60, table.Main.table_top_bet);
	}

	public static readonly IEnumerable<object[]> Streets =
		from street in new[] { new object[] { "community_cards1", "'community_card1':4,'community_card2':5,'community_card3':6", -140, 4 },
			new object[] { "community_cards2", "'community_card4':7", 70, 7 }, new object[] { "community_cards3", "'community_card5':8", 140, 8 } }
		from turn in new[] { new object[] { 0, "check" }, new object[] { 3, "CHECK" }, new object[] { 10, null } }
		select street.Concat(turn).ToArray();

	/// <summary>Each street: its cards on the board, bets back to 0, and to act: me (buttons), another (toggles) or nobody (10).</summary>
	[Theory]
	[MemberData(nameof(Streets))]
	public void CommunityCardsStartABettingRound(string kind, string cards, int x, int card, int turn, string control)
	{
		using TableLink table = new TableLink();
		table.Deal(0, 3, 0);
		table.Receive(kind, cards + $",'turn':{turn},'player1_balance':'480','total_bet':'Pot: 40'");
		Assert.Matches($"object \"card\\(Clone\\)\" at \\({x}, 30, -7\\) .* texture \"card{card}\"", Host.Screen());
		Assert.Equal(0, table.Main.my_bet);
		Assert.Equal(0, table.Main.table_top_bet);
		Assert.Null(Game.Text("ChipsValue1"));
		Assert.Equal("480", Game.Text("Balance1"));
		Assert.Equal("Pot: 40", Game.Text("GameStatus"));
		Assert.True(control == null ? Host.LastGui.Count == 0 : TableLink.Gui(control), Host.Screen());
	}

	/// <summary>The end of a hand sets my stack from addbalance of my seat; below min_bet (20), as on a reset, the insufficient-balance object shows.</summary>
	[Theory]
	[InlineData("show_card", 0, 1040, 1040, false)]
	[InlineData("show_split", 4, 15, 15, true)]
	[InlineData("all_balance", 6, 20, 20, false)]
	[InlineData("reset", 2, 900, 500, true)]
	public void HandEndTakesMyStackFromMySeat(string kind, int me, int added, int balance, bool insufficient)
	{
		using TableLink table = new TableLink(myId: me);
		table.Deal((me + 1) % 7, (me + 2) % 7, (me + 1) % 7);
		table.Receive(kind, $"'addbalance{(me + 1) % 7}':7,'addbalance{me}':{added}");
		Assert.Equal(balance, table.Main.balance);
		Assert.Equal(insufficient, TableLink.Shows("InsufficientBalance"));
	}

	[Fact]
	public void ShowCardShowsTheWinnerAndHisHand()
	{
		using TableLink table = new TableLink();
		table.Deal(0, 3, 0);
		table.Receive("show_card", "'card1':2,'card2':15,'winner_card':3,'won_player':'House','win_amount':'60','win_combination':'High card 3','addbalance0':480");
		Assert.Equal("House", Game.Text("WinnerName"));
		Assert.Equal("Wins: 60", Game.Text("WinnerAmount"));
		Assert.Equal("High card 3", Game.Text("GameStatus"));
		Assert.Contains("object \"WinnerPlane\" at (-45, 240, -2)", Host.Screen());
		Assert.Matches("object \"card\\(Clone\\)\" at \\(80, 240, -9\\) .* texture \"card2\"", Host.Screen());
		Assert.Matches("object \"card\\(Clone\\)\" at \\(40, 240, -10\\) .* texture \"card15\"", Host.Screen());
		Assert.False(TableLink.Shows("TimerSlider") || TableLink.Gui("Fold"));
	}

	[Fact]
	public void ShowSplitShowsEachSharingHand()
	{
		using TableLink table = new TableLink();
		table.Deal(0, 3, 0);
		table.Receive("show_split", "'card11':13,'card12':26,'card41':39,'card42':52,'win_combination':'Split pot, high card A','addbalance0':500");
		Assert.Matches("object \"card\\(Clone\\)\" at \\(-330, -200, -9\\) .* texture \"card13\"", Host.Screen());
		Assert.Matches("object \"card\\(Clone\\)\" at \\(40, 240, -10\\) .* texture \"card52\"", Host.Screen());
		Assert.Equal("Split pot, high card A", Game.Text("GameStatus"));
		Assert.False(TableLink.Shows("TimerSlider"));
	}

	/// <summary>A player who leaves is cleared from his seat; only a "gameover" ends the hand (buttons closed).</summary>
	[Theory]
	[InlineData("gameover", "Game Over", false)]
	[InlineData("", "Pot: 30", true)]
	public void DisconnectEmptiesTheSeat(string gameEnd, string status, bool buttons)
	{
		using TableLink table = new TableLink();
		table.Receive("Seated", "'your_id':0,'player1':1,'player_name_1':'ann','player_balance_1':'500','player4':1,'player_name_4':'bob','player_balance_4':'300'");
		table.Deal(0, 3, 0);
		table.Receive("Disconnect", $"'disconnect_id':3,'game_end':'{gameEnd}'");
		Assert.Null(Game.Text("Name4"));
		Assert.Null(Game.Text("Balance4"));
		Assert.False(TableLink.Shows("Players4"));
		Assert.Equal("ann", Game.Text("Name1"));
		Assert.Equal(status, Game.Text("GameStatus"));
		Assert.Equal(buttons, TableLink.Gui("Fold"));
	}

	[Fact]
	public void MyTimeRunningOutClosesTheButtons()
	{
		using TableLink table = new TableLink();
		table.Deal(0, 3, 0);
		Assert.True(TableLink.Shows("TimerSlider") && TableLink.Gui("Fold"));
		table.Main.timer_slider.localScale = new Vector3(1, 18, 0.18f);
		table.Game.Until(() => !TableLink.Gui("Fold"), 5);
		Assert.False(TableLink.Shows("TimerSlider"));
		table.Receive("turn_change", "'table_top':20,'last_player':3,'last_status':'check','last_balance':'480','last_betvalue':20,'turn':3");
		Assert.Empty(Host.LastGui);
	}
}
