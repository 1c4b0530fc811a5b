// Plain stand-in for the game's servers, written here from what the scripts ask: the console start.
// Usage: dotnet run --project stubs/GameServer -- [--version 2.0] [--no-web] [--no-lobby] [--no-tables] [--delay MS] [--quiet]
using System.Runtime.InteropServices;

namespace GameServer;

public static class Program
{
	public static int Main(string[] args)
	{
		var options = new ServerOptions();
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--version" when i + 1 < args.Length: options.Version = args[++i]; break;
				case "--delay" when i + 1 < args.Length: options.MessageDelayMs = int.Parse(args[++i]); break;
				case "--no-web": options.Web = false; break;
				case "--no-lobby": options.Lobby = false; break;
				case "--no-tables": options.Tables = false; break;
				case "--quiet": options.Quiet = true; break;
				default:
					Console.Error.WriteLine("usage: GameServer [--version 1.0] [--no-web] [--no-lobby] [--no-tables] [--delay MS] [--quiet]");
					return 2;
			}
		}
		using var server = new Server(options);
		try { server.Start(); }
		catch (Exception exception) when (exception is IOException or System.Net.Sockets.SocketException)
		{
			Console.Error.WriteLine("Cannot start the game server stand-in: " + exception.Message);
			return 1;
		}
		Console.WriteLine($"Game server stand-in running (version {options.Version}; web {options.Web}, lobby {options.Lobby}, tables {options.Tables}); Ctrl-C stops it.");
		using var stopped = new ManualResetEventSlim();
		using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, context => { context.Cancel = true; stopped.Set(); });
		using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; stopped.Set(); });
		stopped.Wait();
		server.Stop();
		return 0;
	}
}
