// Plain stand-in for the JsonFx plugin (JsonFx.Json.JsonWriter), written here from its callers in
// src/Main_script.cs, which serialize a Level message for the table server.
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>The object's public fields and properties as one JSON object, e.g. {"Action":"Bet",...}.</summary>
		public static string Serialize(object value) => JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), options);
	}
}
