// Test helper: one game in this process, as the Player joins it: the Player's scenes and assets on
// the engine stand-in, against the game server stand-in, driven by taps and typing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	public static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "poker-client-tests-" + Environment.ProcessId);
	static readonly Dictionary<FieldInfo, object> InitialStatics = new Dictionary<FieldInfo, object>();
	public readonly Server Server;

	/// <summary>Keeps the scripts' statics as they are before any test runs.</summary>
	[ModuleInitializer]
	internal static void KeepInitialStatics()
	{
		foreach (Type type in typeof(c_globals).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition)
				{
					object value = field.GetValue(null);
					InitialStatics[field] = value is Array array ? array.Clone() : value;
				}
	}

	public readonly StringWriter Log = new StringWriter();

	/// <summary>Starts the server with these options (none: no server) and the game at level 0.</summary>
	public Game(ServerOptions options = null, bool keepPrefs = false)
	{
		Host.Reset();
		// A fresh start of the program: every static of the scripts back to its initial value.
		foreach (KeyValuePair<FieldInfo, object> initial in InitialStatics)
			initial.Key.SetValue(null, initial.Value is Array array ? array.Clone() : initial.Value);
		if (!keepPrefs) File.Delete(PrefsPath);
		Host.Out = Log;
		Host.PrefsPath = PrefsPath;
		Scenes.Install();
		if (options != null)
		{
			options.Quiet = true;
			Server = new Server(options);
			StartServer();
		}
		Host.LoadLevel(0);
	}

	/// <summary>Starts the server (again after Stop); while another run on this machine holds one of its fixed ports, waits for it.</summary>
	public void StartServer()
	{
		for (DateTime end = DateTime.Now.AddSeconds(60); ; System.Threading.Thread.Sleep(300))
			try { Server.Start(); return; }
			catch (Exception e) when ((e is IOException || e is System.Net.Sockets.SocketException) && DateTime.Now < end) { }
	}

	/// <summary>Runs frames until the condition holds; fails with the screen and log after the time.</summary>
	public void Until(Func<bool> condition, float seconds = 15)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition())
		{
			if (DateTime.Now > end) Assert.Fail("timed out\n" + Host.Screen() + "\n" + Log);
			Host.Wait(0.05f);
		}
	}

	public string Screen => Host.Screen();

	/// <summary>The texts shown by TextMeshes of that name, or at that world position ("x, y"), in the listing's order.</summary>
	public static string[] Texts(string nameOrPosition) =>
		Regex.Matches(Host.Screen(), "^text \"(.*?)\" at \\((.*?)\\).* \"(.*)\"$", RegexOptions.Multiline)
			.Where(match => match.Groups[1].Value == nameOrPosition || match.Groups[2].Value.StartsWith(nameOrPosition + ","))
			.Select(match => match.Groups[3].Value).ToArray();

	/// <summary>The first text shown by that name or at that position, or null.</summary>
	public static string Text(string nameOrPosition) => Texts(nameOrPosition).FirstOrDefault();

	public void Tap(string name)
	{
		Assert.True(Host.Tap(name), name + " is not on screen\n" + Host.Screen());
		Host.Frame();
		Host.Frame();
	}

	public void Type(string text)
	{
		Host.Type(text);
		Host.Frame();
		Host.Frame();
	}

	/// <summary>Types into a GUI text control (e.g. "TextField1") after tapping it.</summary>
	public void Enter(string control, string text)
	{
		Tap(control);
		Type(text);
	}

	public void LogIn(string name, string password)
	{
		Until(() => c_menuManager.g_isLoginWindowOn);
		Enter("TextField1", name);
		Enter("PasswordField1", password);
		Tap("Login");
	}

	/// <summary>A registered account, logged in, with the lobby shown.</summary>
	public Account LogInNew(string name, int points = 5000)
	{
		Account account = Server.AddAccount(name, "secret1", name + "@example.com", points);
		account.OfferTaken = true;
		LogIn(name, "secret1");
		Until(() => c_menuManager.g_isLobbyWindowOn && Screen.Contains("\"PlayButton\""));
		return account;
	}

	public void Dispose()
	{
		Application.Quit();
		Host.Reset();
		Server?.Stop();
	}
}
