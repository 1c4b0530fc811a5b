// Plain stand-in for the Unity engine, written here from what the game's scripts call:
// WWW (real HTTP and HTTPS, in the background) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Starts the request when made: GET, or POST of the given (url-encoded form) data. A coroutine
	/// that yields it waits until isDone. error is null on success, else a message.
	/// </summary>
	public sealed class WWW
	{
		// The game's servers are reached directly (setup.sh maps their names to this machine), never through a proxy.
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

		volatile bool done;
		string errorText;
		byte[] data = Array.Empty<byte>();
		Texture2D textureValue;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			Task.Run(() => Fetch(postData));
		}

		public string url { get; }
		public bool isDone => done;
		public string error => done ? errorText : null;
		public byte[] bytes => done ? data : Array.Empty<byte>();
		public string text => done ? Encoding.UTF8.GetString(data) : string.Empty;

		/// <summary>
		/// The downloaded image, sized from its PNG header (8 x 8 when the data is no PNG), named
		/// after the last part of the URL.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				if (!done) return null;
				if (textureValue is null)
				{
					bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
					textureValue = png ? new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) : new Texture2D(8, 8);
					textureValue.name = url is null ? string.Empty : url.Substring(url.LastIndexOf('/') + 1);
				}
				return textureValue;
			}
		}

		static int BigEndian(byte[] bytes, int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];

		async Task Fetch(byte[] postData)
		{
			try
			{
				using var request = new HttpRequestMessage(postData is null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData is not null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				using HttpResponseMessage response = await client.SendAsync(request);
				data = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				errorText = e.InnerException is null ? e.Message : e.Message + " (" + e.InnerException.Message + ")";
			}
			finally
			{
				done = true;
			}
		}
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));

		/// <summary>The fields url-encoded: name=value&amp;name=value.</summary>
		public byte[] data
		{
			get
			{
				var text = new StringBuilder();
				foreach (KeyValuePair<string, string> entry in fields)
				{
					if (text.Length > 0) text.Append('&');
					text.Append(Uri.EscapeDataString(entry.Key)).Append('=').Append(Uri.EscapeDataString(entry.Value));
				}
				return Encoding.UTF8.GetBytes(text.ToString());
			}
		}
	}
}
