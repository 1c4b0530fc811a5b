// Plain stand-in for the Unity engine, written here from what the game's scripts call:
// input (a touch screen), screen, time, application, log, player preferences, resources, physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public int tapCount { get; internal set; }
	}

	/// <summary>A tap is one touch, in phase Began, for the one frame it happens in.</summary>
	public static class Input
	{
		internal static Touch? current;

		public static int touchCount => current.HasValue ? 1 : 0;

		public static Touch GetTouch(int index)
		{
			if (index != 0 || !current.HasValue) throw new ArgumentException("Index out of bounds.");
			return current.Value;
		}
	}

	/// <summary>A fixed 1024 x 600 screen.</summary>
	public static class Screen
	{
		public static int width => 1024;
		public static int height => 600;

		public static void SetResolution(int width, int height, bool fullscreen) { }
	}

	/// <summary>Seconds from the real clock, taken at the start of each frame.</summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(int index) => Host.RequestLevel(index);

		/// <summary>OnApplicationQuit to every script, then Host.QuitRequested: at the end of the frame (at once when the host calls it between frames).</summary>
		public static void Quit() => Host.RequestQuit();

		/// <summary>The browser is a host program: the link is printed.</summary>
		public static void OpenURL(string url) => Host.Log("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Log(message is null ? "Null" : message.ToString());
	}

	public static class SystemInfo
	{
		/// <summary>A stable id made from the machine and user names.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	/// <summary>Kept in the text file Host.PrefsPath (one "key TAB value" a line), written on each change.</summary>
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static Dictionary<string, string> values;
		static string loadedFrom;

		public static string GetString(string key) => GetString(key, string.Empty);

		public static string GetString(string key, string defaultValue)
		{
			lock (gate) return Values().TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			lock (gate) { Values()[key] = value ?? string.Empty; Save(); }
		}

		public static void DeleteAll()
		{
			lock (gate) { Values().Clear(); Save(); }
		}

		public static void Save()
		{
			lock (gate)
			{
				var text = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in Values())
					text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
				string directory = Path.GetDirectoryName(Path.GetFullPath(Host.PrefsPath));
				if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
				File.WriteAllText(Host.PrefsPath, text.ToString());
			}
		}

		/// <summary>Drops what was read, so the next call reads Host.PrefsPath again.</summary>
		internal static void Forget()
		{
			lock (gate) values = null;
		}

		static Dictionary<string, string> Values()
		{
			if (values is not null && loadedFrom == Host.PrefsPath) return values;
			values = new Dictionary<string, string>();
			loadedFrom = Host.PrefsPath;
			if (File.Exists(loadedFrom))
				foreach (string line in File.ReadAllLines(loadedFrom))
				{
					int tab = line.IndexOf('\t');
					if (tab >= 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			return values;
		}

		static string Escape(string text) => text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string text)
		{
			var result = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] != '\\' || i + 1 == text.Length) { result.Append(text[i]); continue; }
				char next = text[++i];
				result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
			}
			return result.ToString();
		}
	}

	/// <summary>Assets from Host.Assets, by path in any letter case; null when missing.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			Host.SweepAssets();
			Dictionary<string, Object> assets = Host.Assets;
			if (assets is null || path is null) return null;
			if (assets.TryGetValue(path, out Object asset)) return asset;
			foreach (KeyValuePair<string, Object> pair in assets)
				if (string.Equals(pair.Key, path, StringComparison.OrdinalIgnoreCase)) return pair.Value;
			return null;
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers, and the project's own layer the lobby's table text is put on.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5, ["dataText"] = 8,
		};

		public static int NameToLayer(string layerName) => layerName is not null && layers.TryGetValue(layerName, out int layer) ? layer : -1;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);

		/// <summary>The nearest enabled collider of an active object on a layer in the mask, within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default;
			float nearest = float.PositiveInfinity;
			foreach (GameObject candidate in Host.SceneObjects())
			{
				if (!candidate.activeInHierarchy || (layerMask & (1 << candidate.layer)) == 0) continue;
				foreach (Component component in candidate.components)
				{
					if (component is not Collider collider || !collider.enabled) continue;
					float? hit = HitBox(ray, candidate.transform.position, candidate.transform.lossyScale);
					if (hit is float d && d <= distance && d < nearest)
					{
						nearest = d;
						hitInfo = new RaycastHit { collider = collider, distance = d, point = ray.GetPoint(d) };
					}
				}
			}
			return hitInfo.collider is not null;
		}

		/// <summary>Distance along the ray to the box, or null (also when the ray starts inside it).</summary>
		static float? HitBox(Ray ray, Vector3 center, Vector3 size)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] middle = { center.x, center.y, center.z }, half = { Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f, Math.Abs(size.z) / 2f };
			for (int axis = 0; axis < 3; axis++)
			{
				float low = middle[axis] - half[axis], high = middle[axis] + half[axis];
				if (Math.Abs(direction[axis]) < 1e-9f)
				{
					if (origin[axis] < low || origin[axis] > high) return null;
					continue;
				}
				float t1 = (low - origin[axis]) / direction[axis], t2 = (high - origin[axis]) / direction[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (far < near || near < 0f) return null;
			return near;
		}
	}
}
