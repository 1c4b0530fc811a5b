// Plain stand-in for the Boomlagoon JSON plugin (Boomlagoon.JSON.JSONObject), written here from its
// callers in src/Main_script.cs, which read the table server's messages with it.
using System;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		readonly JsonElement root;

		JSONObject(JsonElement root) { this.root = root; }

		/// <summary>The first JSON object in the text (anything after it is ignored), or null when there is none.</summary>
		public static JSONObject Parse(string jsonString)
		{
			if (string.IsNullOrWhiteSpace(jsonString)) return null;
			try
			{
				var reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(jsonString));
				using JsonDocument document = JsonDocument.ParseValue(ref reader);
				return document.RootElement.ValueKind == JsonValueKind.Object ? new JSONObject(document.RootElement.Clone()) : null;
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>The string value of the key (a number or true/false as its text), or null when the key is missing.</summary>
		public string GetString(string key)
		{
			if (!root.TryGetProperty(key, out JsonElement value)) return null;
			return value.ValueKind switch
			{
				JsonValueKind.String => value.GetString(),
				JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => value.GetRawText(),
				_ => null,
			};
		}

		/// <summary>The number value of the key (a string holding a number is read too); 0 when missing or not a number.</summary>
		public double GetNumber(string key)
		{
			if (!root.TryGetProperty(key, out JsonElement value)) return 0;
			if (value.ValueKind == JsonValueKind.Number) return value.GetDouble();
			return value.ValueKind == JsonValueKind.String && double.TryParse(value.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : 0;
		}

		public override string ToString() => root.GetRawText();
	}
}
