// The Player's asset table: what the scripts Resources.Load, and the table's card prefab. Textures
// are blank placeholders sized for the layout; fonts (each with its material) and sounds are empty.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Builds Host.Assets: Resources paths (case-insensitive) to fresh asset objects.</summary>
internal static class AssetTable
{
	/// <summary>Path of the table scene's card prefab (referenced by Main_script.cards, not loaded by a script).</summary>
	internal const string CardPrefab = "Table/Prefabs/card";

	// "name width height" of each lobby texture the scripts load and use; buttons and backgrounds
	// are scaled to their texture's size, so these sizes are the layout.
	static readonly string[] LobbyTextures =
	{
		"imgLogin 1024 600", "imgSignUp 1024 600", "imgLobbyBg 1024 600", "imgBgCashier 1024 600", "imgLoading 1024 600",
		"imgLoginButton 150 50", "imgSignUpButton 150 50", "imgForgotPasswordButton 160 40", "imgChangePasswordButton 160 40",
		"imgButtonNormal 100 40", "imgButtonActive 100 40", "imgPlayButton 150 60", "scrollBar 20 100",
		"buyPointsButton 200 60", "buyPointsButtonActive 200 60", "transferButton 200 60", "transferButtonActive 200 60",
		"imgOKButton 120 50", "imgCloseButton 40 40", "imgCloseButtonActive 40 40",
	};

	static readonly string[] LobbyFonts = { "AUBREY", "apple", "arial", "Raspoutine" };

	internal static Dictionary<string, Object> Build()
	{
		Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		foreach (string entry in LobbyTextures)
		{
			string[] parts = entry.Split(' ');
			assets["Lobby/Textures/" + parts[0]] = Scenes.Blank(parts[0], int.Parse(parts[1]), int.Parse(parts[2]));
		}
		foreach (string name in LobbyFonts)
		{
			assets["Lobby/Fonts/" + name] = new Font(name);
		}
		assets["pokerchip15"] = Sound("pokerchip15");
		assets["slot_machine_win_25"] = Sound("slot_machine_win_25");

		// Prefabs, with the scripts and parts Unity would have on them. Scripts set position,
		// scale and texture of each copy; the sizes here are those of a fresh copy.
		assets["Lobby/Prefabs/quadPrefab"] = Prefab("quadPrefab", 100, 100, 0, false);
		assets["Lobby/Prefabs/menuButtonPrefab"] = Prefab("menuButtonPrefab", 100, 100, 0, true, typeof(menuButtonTrigger));
		assets["Lobby/Prefabs/lobbyButtonPrefab"] = Prefab("lobbyButtonPrefab", 100, 40, 0, true, typeof(lobbyButtonTrigger));
		assets["Lobby/Prefabs/CashierButtonPrefab"] = Prefab("CashierButtonPrefab", 200, 60, 0, true, typeof(cashierButtonTrigger));
		assets["Lobby/Prefabs/playButtonPrefab"] = Prefab("playButtonPrefab", 150, 60, 0, true);
		assets["Lobby/Prefabs/scrollPrefab"] = Prefab("scrollPrefab", 20, 100, 0, true, typeof(scrollBarTrigger));
		// Text field colliders are on layer 11 (textFieldTrigger's mask 2048), table rows on layer
		// 10 (tableColliderTrigger's mask 1024); a row is one line of the lobby's table list.
		assets["Lobby/Prefabs/textFieldColliderPrefab"] = Prefab("textFieldColliderPrefab", 380, 36, 11, true);
		assets["Lobby/Prefabs/tableCollider"] = Prefab("tableCollider", 600, 29, 10, true);

		GameObject card = Prefab("card", 50, 70, 0, false);
		card.renderer.material.mainTexture = Scenes.Blank("cardBack", 50, 70);
		assets[CardPrefab] = card;
		return assets;
	}

	/// <summary>A prefab asset: a quad with a renderer, optionally a box collider and scripts.</summary>
	static GameObject Prefab(string name, float width, float height, int layer, bool collider, params Type[] scripts)
	{
		GameObject prefab = Scenes.Quad(name, 0, 0, 0, width, height, null, collider);
		prefab.layer = layer;
		foreach (Type script in scripts)
		{
			prefab.AddComponent(script);
		}
		return prefab;
	}

	/// <summary>An empty sound (the sound card is a device of the engine stand-in).</summary>
	static AudioClip Sound(string name)
	{
		return AudioClip.Create(name, 1, 1, 44100, false);
	}
}
