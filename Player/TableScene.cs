// The Player's level 1, the table scene, built in code: Main_script with its inspector fields, the
// seats (Players1..7, Coins1..7 and their labels), markers, the error objects and the Lobby button.
// Art is blank placeholders; positions are pixels from the screen centre, matching Main_script's.
using System.Reflection;
using UnityEngine;

internal static class TableScene
{
	// Per seat 0..6: where Main_script puts the seat's timer (its name plate), the avatar beside
	// it, and where Main_script puts the seat's chips.
	static readonly Vector2[] Plates =
	{
		new Vector2(-250, -180), new Vector2(-450, 100), new Vector2(-410, 240), new Vector2(-55, 280),
		new Vector2(390, 240), new Vector2(430, 100), new Vector2(230, -180),
	};
	static readonly Vector2[] Avatars =
	{
		new Vector2(-335, -190), new Vector2(-365, 90), new Vector2(-325, 230), new Vector2(-140, 270),
		new Vector2(305, 230), new Vector2(345, 90), new Vector2(145, -190),
	};
	static readonly Vector2[] Chips =
	{
		new Vector2(-245, -125), new Vector2(-330, 30), new Vector2(-290, 120), new Vector2(-40, 120),
		new Vector2(280, 120), new Vector2(330, 30), new Vector2(245, -125),
	};

	internal static void Build()
	{
		Font font = Scenes.Asset<Font>("Lobby/Fonts/arial");
		Scenes.Camera("Main Camera", "MainCamera", -1);
		Scenes.Quad("TableBg", 0, 0, 1, 1024, 600, null, false);

		GameObject mainObject = new GameObject("Main");
		mainObject.AddComponent<AudioSource>();
		Main_script main = mainObject.AddComponent<Main_script>();
		mainObject.AddComponent<audio_manager>();
		mainObject.AddComponent<winsound>();

		// Seats: avatar (found by name), chips (found by name) and the seat's labels.
		for (int seat = 0; seat < 7; seat++)
		{
			string number = (seat + 1).ToString();
			Vector2 plate = Plates[seat];
			Vector2 chips = Chips[seat];
			Scenes.Quad("Players" + number, Avatars[seat].x, Avatars[seat].y, 0, 60, 60, null, false);
			Scenes.Quad("Coins" + number, chips.x, chips.y, -2.5f, 30, 30, null, false);
			Field(main, "textMesh_name" + number, Scenes.Text("Name" + number, plate.x, plate.y + 15, -2, font, 20, ""));
			Field(main, "textMesh_status" + number, Scenes.Text("Balance" + number, plate.x, plate.y - 20, -2, font, 18, ""));
			Field(main, "lastaction_status" + number, Scenes.Text("LastAction" + number, plate.x, plate.y - 40, -2, font, 18, ""));
			Field(main, "chips_value" + number, Scenes.Text("ChipsValue" + number, chips.x, chips.y - 25, -3, font, 16, ""));
		}

		main.g_data1 = Scenes.Text("TableName", -380, 285, -2, font, 20, "Texas Hold'em");
		main.g_data2 = Scenes.Text("TableLimit", -380, 265, -2, font, 16, "No Limit");
		main.g_data3 = Scenes.Text("TableBlinds", -380, 245, -2, font, 16, "Blinds 10 / 20");
		main.game_status = Scenes.Text("GameStatus", 0, 100, -2, font, 24, "");
		main.won_player_textMesh = Scenes.Text("WinnerName", 0, -90, -2, font, 22, "");
		main.won_amount_textMesh = Scenes.Text("WinnerAmount", 0, -112, -2, font, 22, "");
		main.timer_slider = Scenes.Quad("TimerSlider", 0, 0, -1, 100, 18, null, false).transform;
		main.timer_slider.localScale = new Vector3(100, 18, 0.18f);
		main.timer_plane = Scenes.Quad("TimerPlane", 0, 0, -1.5f, 110, 24, null, false).transform;
		main.winner_plane = Scenes.Quad("WinnerPlane", 0, 0, -2, 110, 30, null, false).transform;
		// The blind markers wait beside the table until the first hand places them.
		main.dealer_icon = Scenes.Quad("DealerIcon", 560, -60, 0, 24, 24, null, false).transform;
		main.smallblind_icon = Scenes.Quad("SmallBlindIcon", 560, -90, 0, 24, 24, null, false).transform;
		main.bigblind_icon = Scenes.Quad("BigBlindIcon", 560, -120, 0, 24, 24, null, false).transform;

		GameObject particles = Scenes.Empty("ChipParticles", 0, 0, -3);
		main.g_particles = particles.AddComponent<ParticleSystem>();
		main.cards = Scenes.Asset<GameObject>(AssetTable.CardPrefab);
		for (int card = 0; card <= 52; card++)
		{
			Field(main, "texture" + card, Scenes.Blank("card" + card, 50, 70));
		}
		main.font = font;
		main.button = Scenes.Blank("button", 90, 50);
		main.myButtonStyle = new GUIStyle();
		main.myButtonStyle.font = font;
		main.HitTexture = Scenes.Blank("Hit", 90, 50);
		main.StandTexture = Scenes.Blank("Stand", 90, 50);
		main.DoubleTexture = Scenes.Blank("Double", 90, 50);

		// Shown by Main_script's OnGUI: on a connection failure and on a reset.
		main.NetworkErrorObj = Scenes.Hidden("NetworkErrorWarningObj", 0, 0, -8, 500, 200, false);
		main.insufficientBalance = Scenes.Hidden("InsufficientBalance", 0, 0, -8, 500, 200, false);

		// Back to the lobby (lobbyTrigger raises Main_script.isDisconnect).
		Scenes.Button("Lobby", -450, 270, -2, 100, 40).AddComponent<lobbyTrigger>();
	}

	/// <summary>Sets one of Main_script's numbered inspector fields (texture0..52, textMesh_name1..7, ...).</summary>
	static void Field(Main_script main, string name, object value)
	{
		typeof(Main_script).GetField(name, BindingFlags.Public | BindingFlags.Instance).SetValue(main, value);
	}
}
