// Plain stand-in for the game's servers, written here from what the scripts ask: options, accounts in memory,
// the start and stop of the web server, the lobby socket and the table sockets, and one socket client.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Channels;
using Microsoft.AspNetCore.Builder;

namespace GameServer;

public class ServerOptions
{
	/// <summary>What index.php/version/select_version answers; above the game's 1.0 it shows the update window.</summary>
	public string Version { get; set; } = "1.0";
	public bool Web { get; set; } = true;
	public bool Lobby { get; set; } = true;
	public bool Tables { get; set; } = true;
	/// <summary>No console line per request or message.</summary>
	public bool Quiet { get; set; }
	/// <summary>Pause after each socket message, since the scripts apply what a message sets once a frame.</summary>
	public int MessageDelayMs { get; set; } = 200;
	/// <summary>How long the house player waits before it checks or calls.</summary>
	public int HouseDelayMs { get; set; } = 1000;
	/// <summary>A player who does not act in this time is folded (the table's own timer runs out after about 26 s).</summary>
	public int TurnSeconds { get; set; } = 30;
	/// <summary>Pause between the end of a hand and the next deal.</summary>
	public int HandPauseMs { get; set; } = 4000;
	/// <summary>Points a new account gets at registration, and the reward credited on its first login.</summary>
	public int StartPoints { get; set; } = 0;
	public int OfferPoints { get; set; } = 1000;
	/// <summary>Folder holding server.crt and server.key, made by stubs/setup.sh; without them HTTPS is left out.</summary>
	public string CertificateDirectory { get; set; } = Environment.GetEnvironmentVariable("GAME_SERVER_CERT_DIR") ?? "/etc/game-server-standin";
}

public class Account
{
	public int Id { get; init; }
	public string Name { get; init; }
	public string Password { get; set; }
	public string Email { get; set; }
	/// <summary>The point balance; chips on a table are not in it until the player leaves.</summary>
	public int Points { get; set; }
	/// <summary>Set by the first login, which credits the offer points.</summary>
	public bool OfferTaken { get; set; }
}

public sealed class Server : IDisposable
{
	/// <summary>The table ports in the order of c_globals.ports; the lobby's Update counts follow this order.</summary>
	public static readonly int[] TablePorts = { 13232, 13233, 13234, 13235, 13236, 13237, 13238, 13239, 13266 };
	public const int LobbyPort = 13240;
	/// <summary>The port whose table plays for fun: its chips are not taken from or given to accounts.</summary>
	public const int FunPort = 13266;

	public ServerOptions Options { get; }
	public bool Running => stopping != null;

	readonly object sync = new object();
	readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
	readonly List<TcpListener> listeners = new List<TcpListener>();
	readonly List<Connection> connections = new List<Connection>();
	readonly Queue<int[]> decks = new Queue<int[]>();
	readonly Random random = new Random();
	CancellationTokenSource stopping;
	WebApplication web;
	Lobby lobby;
	Table[] tables = Array.Empty<Table>();
	int nextId = 1;

	public Server(ServerOptions options = null) { Options = options ?? new ServerOptions(); }

	internal CancellationToken Token => stopping?.Token ?? new CancellationToken(true);

	/// <summary>Opens the parts the options ask for; throws if a port is taken.</summary>
	public void Start()
	{
		lock (sync)
		{
			if (stopping != null) throw new InvalidOperationException("The server is already running.");
			stopping = new CancellationTokenSource();
		}
		try
		{
			if (Options.Web) web = WebPart.Start(this);
			if (Options.Lobby)
			{
				lobby = new Lobby(this);
				Listen(LobbyPort, lobby.Accept);
			}
			if (Options.Tables)
			{
				tables = TablePorts.Select((port, room) => new Table(this, port, room)).ToArray();
				foreach (Table table in tables) Listen(table.Port, table.Accept);
			}
		}
		catch
		{
			Stop();
			throw;
		}
	}

	/// <summary>Closes every port and client; the accounts stay, so Start can be called again.</summary>
	public void Stop()
	{
		CancellationTokenSource cancel;
		TcpListener[] closing;
		Connection[] open;
		lock (sync)
		{
			cancel = stopping;
			stopping = null;
			closing = listeners.ToArray();
			listeners.Clear();
			open = connections.ToArray();
			connections.Clear();
		}
		if (cancel == null) return;
		cancel.Cancel();
		foreach (TcpListener listener in closing) listener.Stop();
		foreach (Connection connection in open) connection.Close();
		if (web != null)
		{
			web.StopAsync().GetAwaiter().GetResult();
			web.DisposeAsync().AsTask().GetAwaiter().GetResult();
			web = null;
		}
		lobby = null;
		tables = Array.Empty<Table>();
		Log("stopped");
	}

	public void Dispose() => Stop();

	/// <summary>Creates an account, as registration does; null if the name is taken.</summary>
	public Account AddAccount(string name, string password, string email, int points)
	{
		lock (sync)
		{
			if (FindAccount(name) != null) return null;
			var account = new Account { Id = nextId++, Name = name, Password = password, Email = email, Points = points };
			accounts[account.Id] = account;
			return account;
		}
	}

	public Account FindAccount(string name)
	{
		lock (sync) return accounts.Values.FirstOrDefault(account => account.Name == name);
	}

	public Account FindAccount(int id)
	{
		lock (sync) return accounts.GetValueOrDefault(id);
	}

	/// <summary>Adds (or with a negative amount takes, down to 0) points of an account.</summary>
	internal int ChangePoints(Account account, int amount)
	{
		lock (sync) return account.Points = Math.Max(0, account.Points + amount);
	}

	/// <summary>For a test: the next hand is dealt from these cards (1..52): two to each player in seat order, then the five community cards.</summary>
	public void SetNextDeck(params int[] cards)
	{
		lock (sync) decks.Enqueue(cards);
	}

	internal int[] TakeDeck()
	{
		lock (sync)
		{
			if (decks.Count > 0) return decks.Dequeue();
			int[] deck = Enumerable.Range(1, 52).ToArray();
			random.Shuffle(deck);
			return deck;
		}
	}

	/// <summary>Players seated at each table port, 16 numbers as the lobby's Update carries them.</summary>
	public int[] PlayerCounts()
	{
		var counts = new int[16];
		Table[] current = tables;
		for (int i = 0; i < current.Length; i++) counts[i] = current[i].Players;
		return counts;
	}

	internal void CountsChanged() => lobby?.SendCounts();

	internal static string AvatarUrl(string name) => $"http://lobby-server.example/uploads/avatar/{name}.png";

	internal void Log(string line)
	{
		if (!Options.Quiet) Console.WriteLine(line);
	}

	void Listen(int port, Action<Connection> accepted)
	{
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		listener.Start();
		lock (sync) listeners.Add(listener);
		CancellationToken token = Token;
		Task.Run(async () =>
		{
			try
			{
				while (true)
				{
					TcpClient client = await listener.AcceptTcpClientAsync(token);
					var connection = new Connection(this, client, port);
					lock (sync)
					{
						if (token.IsCancellationRequested) { connection.Close(); return; }
						connections.Add(connection);
					}
					Log($"[{port}] connected");
					accepted(connection);
				}
			}
			catch (Exception) { }
		});
	}

	internal void Forget(Connection connection)
	{
		lock (sync) connections.Remove(connection);
	}
}

/// <summary>A socket client. What it is sent goes out one message per write, spaced in time.</summary>
sealed class Connection
{
	readonly Server server;
	readonly TcpClient client;
	readonly NetworkStream stream;
	readonly Channel<string> outgoing = Channel.CreateUnbounded<string>();
	readonly CancellationToken token;
	readonly int port;

	public Connection(Server server, TcpClient client, int port)
	{
		this.server = server;
		this.client = client;
		this.port = port;
		stream = client.GetStream();
		token = server.Token;
		_ = WriteLoop();
	}

	public void Send(string message) => outgoing.Writer.TryWrite(message);

	async Task WriteLoop()
	{
		try
		{
			await foreach (string message in outgoing.Reader.ReadAllAsync(token))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(message);
				await stream.WriteAsync(bytes, token);
				server.Log($"[{port}] -> {message}");
				await Task.Delay(server.Options.MessageDelayMs, token);
			}
		}
		catch (Exception) { Close(); }
	}

	/// <summary>Hands each read to received until the client closes; then calls closed once.</summary>
	public async Task ReadLoop(Action<string> received, Action closed)
	{
		var buffer = new byte[65536];
		try
		{
			while (true)
			{
				int count = await stream.ReadAsync(buffer, token);
				if (count <= 0) break;
				string text = Encoding.UTF8.GetString(buffer, 0, count);
				server.Log($"[{port}] <- {text}");
				try { received(text); }
				catch (Exception exception) { server.Log($"[{port}] error: {exception}"); }
			}
		}
		catch (Exception) { }
		server.Log($"[{port}] closed");
		Close();
		server.Forget(this);
		try { closed(); }
		catch (Exception exception) { server.Log($"[{port}] error: {exception}"); }
	}

	public void Close()
	{
		outgoing.Writer.TryComplete();
		client.Close();
	}
}
