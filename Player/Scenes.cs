// The Player: the host's part of the game (what Unity's player does). The two scenes and the asset
// table are built here in code, as Unity would load them from the project; the art is blank
// placeholders (empty textures named after the asset, fonts and sounds without data).
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Installs the game's scenes (level 0: the lobby, level 1: the table) and its Resources asset
/// table into the engine stand-in. Used by the Player's Main and, in-process, by the tests.
/// </summary>
public static class Scenes
{
	public const int Lobby = 0;
	public const int Table = 1;

	/// <summary>Sets Host.BuildLevel and fills Host.Assets with fresh assets.</summary>
	public static void Install()
	{
		Host.Assets = AssetTable.Build();
		Host.BuildLevel = BuildLevel;
	}

	/// <summary>Builds level n's objects; called by the engine on Application.LoadLevel.</summary>
	public static void BuildLevel(int level)
	{
		if (level == Lobby)
		{
			LobbyScene.Build();
		}
		else if (level == Table)
		{
			TableScene.Build();
		}
		else
		{
			throw new ArgumentOutOfRangeException("level", level, "the game has levels 0 and 1");
		}
	}

	// ---- helpers shared by the scenes and the asset table ----

	/// <summary>A blank placeholder texture of the given size, named after what it stands for.</summary>
	internal static Texture2D Blank(string name, int width, int height)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		return texture;
	}

	/// <summary>An empty object at a position (world units are pixels, the camera at the centre).</summary>
	internal static GameObject Empty(string name, float x, float y, float z)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = new Vector3(x, y, z);
		return gameObject;
	}

	/// <summary>
	/// A quad: a renderer showing the texture, scaled to width x height; with a box collider when
	/// it is tapped. A null texture gets a blank one named after the object.
	/// </summary>
	internal static GameObject Quad(string name, float x, float y, float z, float width, float height,
		Texture texture, bool collider)
	{
		GameObject gameObject = Empty(name, x, y, z);
		gameObject.transform.localScale = new Vector3(width, height, 1);
		gameObject.AddComponent<MeshRenderer>();
		gameObject.renderer.material.mainTexture = texture ?? Blank(name, (int)width, (int)height);
		if (collider)
		{
			gameObject.AddComponent<BoxCollider>();
		}
		return gameObject;
	}

	/// <summary>A tappable quad (renderer and collider).</summary>
	internal static GameObject Button(string name, float x, float y, float z, float width, float height)
	{
		return Quad(name, x, y, z, width, height, null, true);
	}

	/// <summary>A quad that is in the scene but not drawn until a script turns its renderer on.</summary>
	internal static GameObject Hidden(string name, float x, float y, float z, float width, float height, bool collider)
	{
		GameObject gameObject = Quad(name, x, y, z, width, height, null, collider);
		gameObject.renderer.enabled = false;
		if (collider)
		{
			gameObject.collider.enabled = false;
		}
		return gameObject;
	}

	/// <summary>A text mesh with the font's material, centred on its position.</summary>
	internal static TextMesh Text(string name, float x, float y, float z, Font font, int fontSize, string text)
	{
		GameObject gameObject = Empty(name, x, y, z);
		TextMesh textMesh = gameObject.AddComponent<TextMesh>();
		if (gameObject.renderer == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
		textMesh.font = font;
		textMesh.fontSize = fontSize;
		textMesh.characterSize = 1;
		textMesh.anchor = TextAnchor.MiddleCenter;
		textMesh.alignment = TextAlignment.Center;
		textMesh.text = text;
		gameObject.renderer.material = font.material;
		return textMesh;
	}

	/// <summary>An orthographic camera of size 300 at z -10 (the whole 1024 x 600 screen is 1024 x 600 units).</summary>
	internal static Camera Camera(string name, string tag, float depth)
	{
		GameObject gameObject = Empty(name, 0, 0, -10);
		gameObject.tag = tag;
		Camera camera = gameObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 300;
		camera.depth = depth;
		return camera;
	}

	/// <summary>Makes child a child of parent (hidden with it); its world position and size stay.</summary>
	internal static GameObject Child(GameObject parent, GameObject child)
	{
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>An asset of the table, as the scene's inspector fields would reference it.</summary>
	internal static T Asset<T>(string path) where T : Object
	{
		return (T)Host.Assets[path];
	}
}
