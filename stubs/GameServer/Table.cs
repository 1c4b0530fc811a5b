// Plain stand-in for the game's servers, written here from what the scripts ask: one poker table socket.
// JSON with the key "messsage", read by Main_script.decide_action: seat ids run 0..6 (keys player1..player7 are
// seats 0..6), a turn of 10 means nobody is to act, cards are numbered 1..52 (0: no card; other players' hole cards
// are sent as 53, a face-down card). Blinds 10 and 20, as the table script charges them from its min_bet. No poker
// hands are ranked: the player still in with the highest card rank, (card - 1) % 13, wins; a tie splits the pot.
using System.Text.Json.Nodes;

namespace GameServer;

sealed class Seat
{
	public int Id;
	public Connection Connection;
	public string Name = "";
	public string Image = "";
	public int Stack;
	public Account Account;
	public int BackupBalance;
	public bool Welcomed, Folded, AllIn, Acted;
	public int RoundBet, Committed, Card1, Card2;
	public bool IsHouse => Connection == null;
}

sealed class Table
{
	const int SmallBlind = 10, BigBlind = 20, NoTurn = 10, HiddenCard = 53, HouseStack = 10000, HouseSeat = 3;
	static readonly string[] rankNames = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };

	public readonly int Port;
	readonly int room;
	readonly Server server;
	readonly Seat[] seats = new Seat[7];
	readonly List<Seat> hand = new List<Seat>();
	readonly int[] board = new int[5];
	int dealer = -1, turn = NoTurn, street, tableTop, turnCount, handCount;
	bool playing, dealPending;

	/// <summary>Real players seated (the house player left out), for the lobby's counts.</summary>
	public volatile int Players;

	public Table(Server server, int port, int room)
	{
		this.server = server;
		Port = port;
		this.room = room;
	}

	public void Accept(Connection connection)
	{
		_ = connection.ReadLoop(text => Received(connection, text), () => Leave(connection));
	}

	void Received(Connection connection, string text)
	{
		foreach (string part in JsonObjects(text))
		{
			JsonNode message = JsonNode.Parse(part);
			lock (this)
			{
				Seat seat = seats.FirstOrDefault(s => s != null && s.Connection == connection);
				switch (Text(message, "Action"))
				{
					case "Join_request" when seat == null: Join(connection, message); break;
					case "Bet" when seat != null: Act(seat, Text(message, "Betstatus"), Number(message, "my_bet")); break;
				}
			}
		}
	}

	void Join(Connection connection, JsonNode message)
	{
		int id = Array.IndexOf(seats, null);
		if (id < 0)
		{
			connection.Send(new JsonObject { ["messsage"] = "reset" }.ToJsonString());
			return;
		}
		var seat = new Seat
		{
			Id = id, Connection = connection, Name = Text(message, "Player_name"), Image = Text(message, "Player_Img_URL"),
			Stack = Math.Max(0, Number(message, "Total_value")), BackupBalance = Number(message, "Backup_balance"),
		};
		if (Port != Server.FunPort) seat.Account = server.FindAccount(Number(message, "uid"));
		if (seat.Account != null) server.ChangePoints(seat.Account, -seat.Stack);
		server.Log($"[{Port}] {seat.Name} sits at seat {id} with {seat.Stack} (account {seat.Account?.Points.ToString() ?? "none"}, Backup_balance {seat.BackupBalance})");
		seats[id] = seat;
		PlayersChanged();
		if (!playing) ArrangeHouse();
		connection.Send(SeatList("Seated", seat).ToJsonString());
		seat.Welcomed = true;
		Broadcast(SeatList("Players_list", null), seat);
		Deal(1000);
	}

	/// <summary>A closed socket is a player leaving (the table script sends nothing): the stack goes back to the account.</summary>
	void Leave(Connection connection)
	{
		lock (this)
		{
			Seat seat = seats.FirstOrDefault(s => s != null && s.Connection == connection);
			if (seat == null) return;
			if (seat.Account != null) server.ChangePoints(seat.Account, seat.Stack);
			server.Log($"[{Port}] {seat.Name} leaves seat {seat.Id}; {seat.Stack} back to the account ({seat.Account?.Points.ToString() ?? "none"})");
			seat.Stack = 0;
			seats[seat.Id] = null;
			PlayersChanged();
			bool inHand = playing && hand.Contains(seat) && !seat.Folded;
			bool ends = inHand && hand.Count(s => !s.Folded && s != seat) == 1;
			Broadcast(Disconnect(seat.Id, ends ? "gameover" : ""));
			if (inHand && turn == seat.Id) Act(seat, "fold", 0);
			else if (inHand)
			{
				seat.Folded = true;
				if (ends) WinByFold(hand.First(s => !s.Folded));
			}
			else if (!playing) ArrangeHouse();
		}
	}

	/// <summary>A house player sits with a player who would play alone, and leaves when there are none or two.</summary>
	void ArrangeHouse()
	{
		Seat house = seats.FirstOrDefault(s => s != null && s.IsHouse);
		int able = seats.Count(s => s != null && !s.IsHouse && s.Stack >= BigBlind);
		if (able == 1 && house == null)
		{
			int id = seats[HouseSeat] == null ? HouseSeat : Array.IndexOf(seats, null);
			seats[id] = new Seat { Id = id, Name = "House", Image = Server.AvatarUrl("house"), Stack = HouseStack, Welcomed = true };
			Broadcast(SeatList("Players_list", null));
		}
		else if (able != 1 && house != null)
		{
			seats[house.Id] = null;
			Broadcast(Disconnect(house.Id, ""));
		}
		else if (house != null && house.Stack < BigBlind) house.Stack = HouseStack;
	}

	void Deal(int delay)
	{
		if (playing || dealPending || seats.Count(s => s != null && s.Stack >= BigBlind) < 2) return;
		dealPending = true;
		Later(delay, () =>
		{
			dealPending = false;
			StartHand();
		});
	}

	void StartHand()
	{
		List<Seat> players = seats.Where(s => s != null && s.Stack >= BigBlind).ToList();
		if (playing || players.Count < 2) return;
		playing = true;
		handCount++;
		street = 0;
		hand.Clear();
		hand.AddRange(players);
		foreach (Seat seat in hand)
		{
			seat.Folded = seat.AllIn = seat.Acted = false;
			seat.RoundBet = seat.Committed = 0;
		}
		dealer = Next(dealer).Id;
		Seat small = hand.Count == 2 ? hand.First(s => s.Id == dealer) : Next(dealer);
		Seat big = Next(small.Id);
		int[] deck = server.TakeDeck();
		int card = 0;
		foreach (Seat seat in hand)
		{
			seat.Card1 = deck[card++];
			seat.Card2 = deck[card++];
		}
		for (int i = 0; i < board.Length; i++) board[i] = deck[card++];
		Put(small, SmallBlind);
		Put(big, BigBlind);
		tableTop = BigBlind;
		SetTurn(NextActor(big.Id));
		foreach (Seat viewer in seats.Where(s => s != null && !s.IsHouse && s.Welcomed))
		{
			var message = new JsonObject { ["messsage"] = "start_game" };
			for (int i = 0; i < 7; i++)
			{
				Seat seat = seats[i];
				bool dealt = seat != null && hand.Contains(seat);
				string key = i == 0 ? "card_numb" : $"card_numb{i + 1}";
				message[key + "1"] = !dealt ? 0 : seat == viewer ? seat.Card1 : HiddenCard;
				message[key + "2"] = !dealt ? 0 : seat == viewer ? seat.Card2 : HiddenCard;
			}
			message["total_bet"] = PotText();
			message["dealer"] = dealer;
			message["small_blind"] = small.Id;
			message["big_blind"] = big.Id;
			message["table_top"] = tableTop;
			message["turn"] = turn;
			AddBalances(message, false);
			viewer.Connection.Send(message.ToJsonString());
		}
	}

	/// <summary>A Bet from the table script: my_bet is the player's whole bet in this round.</summary>
	void Act(Seat seat, string status, int myBet)
	{
		if (!playing || seat.Id != turn || !hand.Contains(seat)) return;
		int owed = tableTop - seat.RoundBet;
		if (status == "fold") seat.Folded = true;
		else
		{
			int amount = status == "All_in" ? seat.Stack : status == "check" ? 0 : Math.Max(0, myBet - seat.RoundBet);
			if (amount < owed) amount = owed;
			Put(seat, amount);
			status = seat.AllIn ? "All_in" : status == "check" && amount > 0 ? "Call" : status;
			if (seat.RoundBet > tableTop)
			{
				tableTop = seat.RoundBet;
				foreach (Seat other in hand) other.Acted = false;
			}
		}
		seat.Acted = true;
		List<Seat> contenders = hand.Where(s => !s.Folded).ToList();
		Seat next = contenders.Count > 1 ? NextActor(seat.Id) : null;
		SetTurn(next);
		Broadcast(new JsonObject
		{
			["messsage"] = "turn_change", ["table_top"] = tableTop, ["last_player"] = seat.Id, ["last_status"] = status,
			["last_balance"] = seat.Stack.ToString(), ["last_betvalue"] = seat.Folded ? 0 : seat.RoundBet,
			["turn"] = turn, ["total_bet"] = PotText(),
		});
		if (contenders.Count == 1) WinByFold(contenders[0]);
		else if (next == null) NextStreet();
	}

	void NextStreet()
	{
		street++;
		foreach (Seat seat in hand)
		{
			seat.RoundBet = 0;
			seat.Acted = false;
		}
		tableTop = 0;
		if (street == 4)
		{
			Showdown();
			return;
		}
		Seat next = hand.Count(s => !s.Folded && !s.AllIn) >= 2 ? NextActor(dealer) : null;
		SetTurn(next);
		var message = new JsonObject { ["messsage"] = "community_cards" + street };
		if (street == 1)
		{
			message["community_card1"] = board[0];
			message["community_card2"] = board[1];
			message["community_card3"] = board[2];
		}
		else message["community_card" + (street + 2)] = board[street + 1];
		message["turn"] = turn;
		AddBalances(message, false);
		message["total_bet"] = PotText();
		Broadcast(message);
		if (next == null)
		{
			int thisHand = handCount, thisStreet = street;
			Later(1500, () => { if (playing && handCount == thisHand && street == thisStreet) NextStreet(); });
		}
	}

	/// <summary>Pays the pot by layers of what each player put in (so an all-in player wins only what he matched).</summary>
	void Showdown()
	{
		List<Seat> contenders = hand.Where(s => !s.Folded).ToList();
		var won = new Dictionary<Seat, int>();
		List<Seat> mainWinners = null;
		int previous = 0, top = contenders.Max(s => s.Committed);
		foreach (int level in contenders.Select(s => s.Committed).Distinct().Order())
		{
			int layer = hand.Sum(s => level == top ? Math.Max(0, s.Committed - previous) : Math.Clamp(s.Committed - previous, 0, level - previous));
			List<Seat> eligible = contenders.Where(s => s.Committed >= level).ToList();
			int best = eligible.Max(Rank);
			List<Seat> winners = eligible.Where(s => Rank(s) == best).ToList();
			mainWinners ??= winners;
			for (int i = 0; i < winners.Count; i++)
			{
				int share = layer / winners.Count + (i == 0 ? layer % winners.Count : 0);
				winners[i].Stack += share;
				won[winners[i]] = won.GetValueOrDefault(winners[i]) + share;
			}
			previous = level;
		}
		string rank = rankNames[Rank(mainWinners[0])];
		JsonObject message;
		if (mainWinners.Count == 1)
			message = ShowCard(mainWinners[0], won[mainWinners[0]], mainWinners[0].Card1, mainWinners[0].Card2, "High card " + rank);
		else
		{
			message = new JsonObject { ["messsage"] = "show_split" };
			for (int i = 0; i < 7; i++)
			{
				Seat seat = mainWinners.FirstOrDefault(s => s.Id == i);
				message[$"card{i + 1}1"] = seat?.Card1 ?? 0;
				message[$"card{i + 1}2"] = seat?.Card2 ?? 0;
			}
			AddBalances(message, true);
			message["win_combination"] = "Split pot, high card " + rank;
		}
		Broadcast(message);
		EndHand();
	}

	void WinByFold(Seat winner)
	{
		int pot = hand.Sum(s => s.Committed);
		winner.Stack += pot;
		Broadcast(ShowCard(winner, pot, 0, 0, "Others folded"));
		EndHand();
	}

	JsonObject ShowCard(Seat winner, int amount, int card1, int card2, string combination)
	{
		var message = new JsonObject
		{
			["messsage"] = "show_card", ["card1"] = card1, ["card2"] = card2, ["winner_card"] = winner.Id,
			["won_player"] = winner.Name, ["win_amount"] = amount.ToString(), ["win_combination"] = combination,
		};
		AddBalances(message, true);
		return message;
	}

	void EndHand()
	{
		var balances = new JsonObject { ["messsage"] = "all_balance" };
		AddBalances(balances, true);
		Broadcast(balances);
		playing = false;
		hand.Clear();
		SetTurn(null);
		ArrangeHouse();
		Deal(server.Options.HandPauseMs);
	}

	/// <summary>Gives the turn; the house player acts after a pause, a real player is folded when his time runs out.</summary>
	void SetTurn(Seat seat)
	{
		turn = seat?.Id ?? NoTurn;
		int thisTurn = ++turnCount;
		if (seat == null) return;
		if (seat.IsHouse)
			Later(server.Options.HouseDelayMs, () =>
			{
				if (turnCount != thisTurn) return;
				int owed = Math.Min(tableTop - seat.RoundBet, seat.Stack);
				Act(seat, owed <= 0 ? "check" : owed == seat.Stack ? "All_in" : "Call", seat.RoundBet + owed);
			});
		else
			Later(server.Options.TurnSeconds * 1000, () =>
			{
				if (turnCount != thisTurn) return;
				server.Log($"[{Port}] {seat.Name}'s time ran out");
				Act(seat, "fold", seat.RoundBet);
			});
	}

	Seat Next(int id) => Enumerable.Range(1, 7).Select(step => (id + step + 7) % 7).Select(i => hand.FirstOrDefault(s => s.Id == i)).First(s => s != null);

	Seat NextActor(int id) => Enumerable.Range(1, 7).Select(step => (id + step + 7) % 7)
		.Select(i => hand.FirstOrDefault(s => s.Id == i && !s.Folded && !s.AllIn && (!s.Acted || s.RoundBet < tableTop)))
		.FirstOrDefault(s => s != null);

	static void Put(Seat seat, int amount)
	{
		amount = Math.Min(amount, seat.Stack);
		seat.Stack -= amount;
		seat.RoundBet += amount;
		seat.Committed += amount;
		if (seat.Stack == 0) seat.AllIn = true;
	}

	static int Rank(Seat seat) => Math.Max((seat.Card1 - 1) % 13, (seat.Card2 - 1) % 13);

	string PotText() => "Pot: " + hand.Sum(s => s.Committed);

	void PlayersChanged()
	{
		Players = seats.Count(s => s != null && !s.IsHouse);
		server.CountsChanged();
	}

	JsonObject SeatList(string kind, Seat you)
	{
		var message = new JsonObject { ["messsage"] = kind };
		if (you != null)
		{
			message["your_id"] = you.Id;
			message["your_room_id"] = room;
		}
		for (int i = 0; i < 7; i++)
		{
			Seat seat = seats[i];
			message[$"player{i + 1}"] = seat == null ? 0 : 1;
			message[$"player_name_{i + 1}"] = seat?.Name ?? "";
			message[$"player_balance_{i + 1}"] = seat?.Stack.ToString() ?? "";
			message[$"player_image_{i + 1}"] = seat?.Image ?? "";
		}
		return message;
	}

	static JsonObject Disconnect(int id, string gameEnd) => new JsonObject { ["messsage"] = "Disconnect", ["disconnect_id"] = id, ["game_end"] = gameEnd };

	/// <summary>playerN_balance (text) for seats 0..6, and with add the addbalanceN numbers the script takes its stack from.</summary>
	void AddBalances(JsonObject message, bool add)
	{
		for (int i = 0; i < 7; i++)
		{
			message[$"player{i + 1}_balance"] = seats[i]?.Stack.ToString() ?? "";
			if (add) message[$"addbalance{i}"] = seats[i]?.Stack ?? 0;
		}
	}

	void Broadcast(JsonObject message, Seat except = null)
	{
		string text = message.ToJsonString();
		foreach (Seat seat in seats)
			if (seat != null && !seat.IsHouse && seat.Welcomed && seat != except) seat.Connection.Send(text);
	}

	void Later(int milliseconds, Action action)
	{
		CancellationToken token = server.Token;
		Task.Delay(milliseconds, token).ContinueWith(delay =>
		{
			if (delay.IsCanceled) return;
			lock (this)
			{
				try { action(); }
				catch (Exception exception) { server.Log($"[{Port}] error: {exception}"); }
			}
		}, TaskScheduler.Default);
	}

	static string Text(JsonNode message, string key) => message?[key] is JsonValue value && value.TryGetValue(out string text) ? text : "";

	static int Number(JsonNode message, string key)
	{
		if (message?[key] is not JsonValue value) return 0;
		if (value.TryGetValue(out int number)) return number;
		if (value.TryGetValue(out double real)) return (int)real;
		return int.TryParse(Text(message, key), out number) ? number : 0;
	}

	/// <summary>The JSON objects in one read (normally one; two if the client's writes were joined).</summary>
	static IEnumerable<string> JsonObjects(string text)
	{
		int depth = 0, start = 0;
		bool quoted = false, escaped = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (escaped) escaped = false;
				else if (c == '\\') escaped = true;
				else if (c == '"') quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == '{' && depth++ == 0) start = i;
			else if (c == '}' && depth > 0 && --depth == 0) yield return text.Substring(start, i - start + 1);
		}
	}
}
