// The Player's start: the host's frame loop. Installs the scenes, loads level 0 and runs frames at
// about 30 a second, taking one command a line from standard input between frames:
//   tap NAME | tap X Y | type TEXT | wait SECONDS | screen | quit
// The game's log (print, Debug.Log, exceptions, opened links, sounds) and the screen listing go to
// standard output. Art is blank placeholders.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	const double FrameSeconds = 1.0 / 30;

	public static int Main(string[] args)
	{
		Host.Out = Console.Out;
		Scenes.Install();
		Host.PrefsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".poker-client-prefs");
		Host.LoadLevel(Scenes.Lobby);

		// Standard input is read on its own thread, so frames go on while no line has come.
		BlockingCollection<string> commands = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				commands.Add(line);
			}
			commands.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		// Frames at about 30 a second; one command between two frames, so each tap or typing gets a
		// frame of its own. The player ends when a script calls Application.Quit (the close
		// button), or on quit / the end of the input, as when its window closes.
		Stopwatch clock = Stopwatch.StartNew();
		while (!Host.QuitRequested)
		{
			Host.Frame();
			string command;
			if (!Host.QuitRequested && commands.TryTake(out command) && !Run(command.TrimEnd('\r', '\n')))
			{
				Application.Quit();
				Host.Frame();
			}
			double rest = FrameSeconds - clock.Elapsed.TotalSeconds;
			if (rest > 0 && !Host.QuitRequested)
			{
				Thread.Sleep(TimeSpan.FromSeconds(rest));
			}
			clock.Restart();
		}
		return 0;
	}

	/// <summary>Applies one command; false for quit.</summary>
	static bool Run(string command)
	{
		// The verb, then the rest of the line (kept as it is for type, trimmed for the others).
		string line = command.TrimStart();
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string text = space < 0 ? string.Empty : line.Substring(space + 1);
		string argument = text.Trim();
		if (verb.Length == 0 || verb.StartsWith("#"))
		{
			return true;
		}
		switch (verb)
		{
			case "tap":
				string[] point = argument.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				float x, y;
				if (point.Length == 2 && Number(point[0], out x) && Number(point[1], out y))
				{
					Host.Tap(x, y);
				}
				else if (!Host.Tap(argument))
				{
					Host.Out.WriteLine("Player: nothing on screen is called \"" + argument + "\"");
				}
				return true;
			case "type":
				Host.Type(text);
				return true;
			case "wait":
				float seconds;
				if (Number(argument, out seconds))
				{
					Host.Wait(seconds);
				}
				else
				{
					Host.Out.WriteLine("Player: wait takes seconds, e.g. wait 1.5");
				}
				return true;
			case "screen":
				Host.Out.WriteLine(Host.Screen());
				return true;
			case "quit":
				return false;
			default:
				Host.Out.WriteLine("Player: commands are tap NAME, tap X Y, type TEXT, wait SECONDS, screen, quit");
				return true;
		}
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
}
