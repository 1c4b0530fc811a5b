// Plain stand-in for the game's servers, written here from what the scripts ask: the lobby socket (port 13240).
// Text fields split on '|': "Client|3020|<id>" registers and is answered "Update|" with 16 comma-separated player
// counts (one per table port, in the order of c_globals.ports), sent again to every registered client when a count
// changes; "Chat|<name>|<message>" goes to every registered client, the sender too.
namespace GameServer;

sealed class Lobby
{
	readonly Server server;
	readonly List<Connection> clients = new List<Connection>();
	string lastUpdate;

	public Lobby(Server server) { this.server = server; }

	public void Accept(Connection connection)
	{
		_ = connection.ReadLoop(text => Received(connection, text), () => { lock (clients) clients.Remove(connection); });
	}

	void Received(Connection connection, string text)
	{
		string[] fields = text.Split('|');
		switch (fields[0])
		{
			case "Client":
				lock (clients)
				{
					if (!clients.Contains(connection)) clients.Add(connection);
					lastUpdate = Update();
					connection.Send(lastUpdate);
				}
				break;
			case "Chat" when fields.Length >= 3:
				lock (clients)
				{
					foreach (Connection client in clients) client.Send(text);
				}
				break;
		}
	}

	public void SendCounts()
	{
		lock (clients)
		{
			string update = Update();
			if (update == lastUpdate) return;
			lastUpdate = update;
			foreach (Connection client in clients) client.Send(update);
		}
	}

	string Update() => "Update|" + string.Join(",", server.PlayerCounts());
}
