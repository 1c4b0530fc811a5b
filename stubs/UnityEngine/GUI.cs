// Plain stand-in for the Unity engine, written here from what the game's scripts call:
// immediate-mode GUI (GUI coordinates: origin top left, y down). The frame's tap goes to the first
// control drawn under it; text controls take the keyboard when tapped and get the typed text.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other?.name ?? string.Empty; font = other?.font; }

		public string name { get; set; } = string.Empty;
		public Font font { get; set; }

		public static implicit operator GUIStyle(string styleName) => new GUIStyle { name = styleName };
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class GUISkin : ScriptableObject { }

	/// <summary>
	/// A GUI control drawn in a frame (host-facing, for the screen listing and tests). Name: the
	/// text of a Button, Toggle or Label; for a TextField, TextArea, PasswordField or
	/// HorizontalSlider its kind and number among that kind in the frame, e.g. "TextField1".
	/// </summary>
	public sealed class GuiControl
	{
		public string Kind { get; internal set; }
		public string Name { get; internal set; }
		public Rect Rect { get; internal set; }
		/// <summary>Toggle "on"/"off", slider value, field text (masked for a PasswordField); null for Button and Label.</summary>
		public string Value { get; internal set; }
		public bool Focused { get; internal set; }

		public override string ToString()
		{
			string line = "gui " + Kind + " \"" + Name + "\" at (" + Host.Format(Rect.x) + ", " + Host.Format(Rect.y) + ", "
				+ Host.Format(Rect.width) + ", " + Host.Format(Rect.height) + ")";
			if (Value is not null) line += Kind == "Toggle" || Kind == "HorizontalSlider" ? " = " + Value : " = \"" + Host.Escape(Value) + "\"";
			return Focused ? line + " [keyboard]" : line;
		}
	}

	public static class GUI
	{
		static GUISkin skinValue;
		static readonly GUISkin defaultSkin = new GUISkin { name = "GameSkin" };
		static List<GuiControl> controls = new List<GuiControl>();
		static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
		static Vector2? tap;
		static bool tapUsed, tapFocused, typedUsed;
		static string typed;
		internal static string focus;

		public static GUISkin skin { get => skinValue ?? defaultSkin; set => skinValue = value; }

		internal static void BeginFrame(Vector2? tapPoint, string typedText)
		{
			controls = new List<GuiControl>();
			counts.Clear();
			tap = tapPoint;
			typed = typedText;
			tapUsed = tapFocused = typedUsed = false;
		}

		/// <summary>Ends the frame's GUI: a tap that gave no text control the keyboard takes it away.</summary>
		internal static List<GuiControl> EndFrame()
		{
			if (tap.HasValue && !tapFocused) focus = null;
			tap = null;
			typed = null;
			return controls;
		}

		internal static void Forget()
		{
			skinValue = null;
			focus = null;
			controls = new List<GuiControl>();
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			bool pressed = TakeTap(position);
			Record("Button", text, position, null);
			return pressed;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			if (TakeTap(position)) value = !value;
			Record("Toggle", text, position, value ? "on" : "off");
			return value;
		}

		/// <summary>A tap on the slider sets the value under it.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (TakeTap(position))
			{
				float share = position.width > 0f ? Mathf.Clamp01((tap.Value.x - position.x) / position.width) : 0f;
				value = leftValue + share * (rightValue - leftValue);
			}
			Record("HorizontalSlider", null, position, Host.Format(value) + " (" + Host.Format(leftValue) + ".." + Host.Format(rightValue) + ")");
			return value;
		}

		public static void Label(Rect position, string text) => Record("Label", text, position, null);

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) => Edit("TextField", position, text, maxLength, '\0');
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) => Edit("TextArea", position, text, maxLength, '\0');
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) => Edit("PasswordField", position, password, -1, maskChar);
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) => Edit("PasswordField", position, password, maxLength, maskChar);

		/// <summary>
		/// A text control is known across frames by its kind and rectangle. Typed text is appended
		/// (a backspace character deletes) up to maxLength (-1: no limit).
		/// </summary>
		static string Edit(string kind, Rect position, string text, int maxLength, char mask)
		{
			text ??= string.Empty;
			string key = kind + string.Format(CultureInfo.InvariantCulture, " {0:F0} {1:F0} {2:F0} {3:F0}", position.x, position.y, position.width, position.height);
			if (TakeTap(position)) { focus = key; tapFocused = true; }
			if (focus == key && typed is not null && !typedUsed)
			{
				typedUsed = true;
				foreach (char c in typed)
				{
					if (c == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
					else if (maxLength < 0 || text.Length < maxLength) text += c;
				}
			}
			GuiControl control = Record(kind, null, position, mask == '\0' ? text : new string(mask, text.Length));
			control.Focused = focus == key;
			return text;
		}

		static bool TakeTap(Rect position)
		{
			if (!tap.HasValue || tapUsed || !position.Contains(tap.Value)) return false;
			tapUsed = true;
			return true;
		}

		static GuiControl Record(string kind, string text, Rect position, string value)
		{
			counts.TryGetValue(kind, out int count);
			counts[kind] = ++count;
			var control = new GuiControl { Kind = kind, Name = string.IsNullOrEmpty(text) ? kind + count : text, Rect = position, Value = value };
			controls.Add(control);
			return control;
		}
	}
}
