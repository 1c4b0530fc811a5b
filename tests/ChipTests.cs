// The chip accounting of the table's action buttons (Main_script.OnGUI): what a tap leaves in balance
// and my_bet, what is shown, and the Bet message sent to the table server.
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class ChipTests
{
	/// <summary>
	/// Pre-flop at seat 0, blinds 10 / 20 from min_bet, my turn: as the small blind (10 in, 10 to call)
	/// or as the big blind (20 in, nothing to call). The slider, the new total of a raise or bet, set to 100.
	/// </summary>
	[Theory]
	[InlineData(500, false, "Call:10", 480, 20, "Call")]
	[InlineData(500, false, "Raise", 400, 100, "Raise")]
	[InlineData(45, false, "All Inn", 0, 45, "All_in")] // 35 behind: short of a raise to 40
	[InlineData(15, false, "All Inn", 0, 15, "All_in")] // 5 behind: short of the call
	[InlineData(500, false, "Fold", 490, 10, "fold")]
	[InlineData(500, true, "check", 480, 20, "check")]
	[InlineData(500, true, "Bet", 400, 100, "Bet")]
	[InlineData(40, true, "All Inn", 0, 40, "All_in")] // 20 behind: no more than min_bet
	public void ActionChargesOnlyTheChipsAdded(int stack, bool bigBlind, string button, int balance, int bet, string status)
	{
		using TableLink table = new TableLink(stack);
		table.Deal(bigBlind ? 3 : 0, bigBlind ? 0 : 3, 0);
		table.Main.repairOmeter = 100;
		table.Game.Tap(button);
		Assert.Equal(balance, table.Main.balance);
		Assert.Equal(bet, table.Main.my_bet);
		JsonObject sent = table.Sent();
		Assert.Equal(("Bet", status, bet, balance), ((string)sent["Action"], (string)sent["Betstatus"], (int)sent["my_bet"], (int)sent["Total_value"]));
		Assert.Equal(balance.ToString(), Game.Text("Balance1"));
		Assert.False(TableLink.Gui("Fold"));
		Assert.True(table.SentNothing);
	}

	/// <summary>
	/// As the big blind (20 in) with a toggle ticked before my turn: the raise to 60 that gives me
	/// the turn sends the pre-selected action at once.
	/// </summary>
	[Theory]
	[InlineData("CAll", "Call", 60, 440)]
	[InlineData("FOLD", "fold", 20, 480)]
	public void PreselectedActionIsSentWhenMyTurnComes(string toggle, string status, int bet, int balance)
	{
		using TableLink table = RaisedWith(500, toggle, 60);
		Assert.Equal((bet, balance), (table.Main.my_bet, table.Main.balance));
		JsonObject sent = table.Sent();
		Assert.Equal((status, bet, balance), ((string)sent["Betstatus"], (int)sent["my_bet"], (int)sent["Total_value"]));
	}

	[Fact]
	public void PreselectedCallIsNotSentAsAnAllIn()
	{
		using TableLink table = RaisedWith(100, "CAll", 200);
		Assert.Equal((20, 80), (table.Main.my_bet, table.Main.balance));
		Assert.True(table.SentNothing);
		Assert.True(TableLink.Gui("All Inn"));
	}

	static TableLink RaisedWith(int stack, string toggle, int top)
	{
		TableLink table = new TableLink(stack);
		table.Deal(3, 0, 3);
		table.Game.Tap(toggle);
		table.Receive("turn_change", $"'table_top':{top},'last_player':3,'last_status':'Raise','last_balance':'900','last_betvalue':{top},'turn':0");
		return table;
	}
}
