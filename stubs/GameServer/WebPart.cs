// Plain stand-in for the game's servers, written here from what the scripts ask: the web part (HTTP 80, HTTPS 443).
// Login, registration, point balance and version answer <data>...</data> XML; the images are blank placeholder PNGs.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;

namespace GameServer;

static class WebPart
{
	static readonly byte[] newsletter = Png(300, 150);
	static readonly byte[] notification = Png(400, 200);
	static readonly byte[] avatar = Png(100, 100);

	public static WebApplication Start(Server server)
	{
		var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
		builder.Logging.ClearProviders();
		string crt = Path.Combine(server.Options.CertificateDirectory, "server.crt");
		string key = Path.Combine(server.Options.CertificateDirectory, "server.key");
		X509Certificate2 certificate = File.Exists(crt) && File.Exists(key) ? X509Certificate2.CreateFromPemFile(crt, key) : null;
		if (certificate == null) server.Log($"[web] no {crt} / {key} (run stubs/setup.sh): HTTPS is off");
		builder.WebHost.ConfigureKestrel(kestrel =>
		{
			kestrel.Listen(IPAddress.Loopback, 80);
			if (certificate != null) kestrel.Listen(IPAddress.Loopback, 443, listen => listen.UseHttps(certificate));
		});
		WebApplication app = builder.Build();
		app.Run(context => Answer(server, context));
		app.StartAsync().GetAwaiter().GetResult();
		return app;
	}

	static async Task Answer(Server server, HttpContext context)
	{
		HttpRequest request = context.Request;
		string path = request.Path.Value ?? "";
		string body = await new StreamReader(request.Body).ReadToEndAsync();
		Dictionary<string, string> form = QueryHelpers.ParseQuery(body).ToDictionary(pair => pair.Key, pair => pair.Value.ToString());
		string Field(string name) => form.GetValueOrDefault(name) ?? "";
		server.Log($"[web] {request.Method} {request.Scheme}://{request.Host}{path} {string.Join(" ", form.Where(pair => pair.Key != "password").Select(pair => pair.Key + "=" + pair.Value))}");

		if (path.EndsWith("/data/login"))
			await Xml(context, Login(server, Field("username"), Field("password")));
		else if (path.EndsWith("/data/register"))
			await Xml(context, Register(server, Field("username"), Field("password"), Field("email")));
		else if (path.EndsWith("/balanceupdation/point_balance"))
		{
			Account account = int.TryParse(Field("player_id"), out int id) ? server.FindAccount(id) : null;
			await Xml(context, ("balance", (account?.Points ?? 0).ToString()), ("avathar", Server.AvatarUrl(account?.Id.ToString() ?? "guest")));
		}
		else if (path.EndsWith("/version/select_version"))
			await Xml(context, ("version", server.Options.Version));
		else if (path.EndsWith("/uploads/newsLetter.png"))
			await Image(context, newsletter);
		else if (path.EndsWith("/uploads/imgNotification.png"))
			await Image(context, notification);
		else if (path.StartsWith("/uploads/avatar/") && path.EndsWith(".png"))
			await Image(context, avatar);
		else
			context.Response.StatusCode = 404;
	}

	static (string, string)[] Login(Server server, string name, string password)
	{
		Account account = server.FindAccount(name);
		if (account == null || account.Password != password) return new[] { ("status", "Fail") };
		bool first = !account.OfferTaken;
		if (first)
		{
			account.OfferTaken = true;
			server.ChangePoints(account, server.Options.OfferPoints);
		}
		return new[]
		{
			("status", "ok"), ("uid", account.Id.ToString()), ("offer_flag", first ? "0" : "1"),
			("offer_points", server.Options.OfferPoints.ToString()), ("point_balance", account.Points.ToString()),
			("email", account.Email), ("image", Server.AvatarUrl(account.Id.ToString())),
		};
	}

	static (string, string)[] Register(Server server, string name, string password, string email)
	{
		if (name.Length == 0 || password.Length == 0) return new[] { ("status", "User name and password are required") };
		if (server.AddAccount(name, password, email, server.Options.StartPoints) == null)
			return new[] { ("status", "User name already exists") };
		return new[] { ("status", "ok") };
	}

	static Task Xml(HttpContext context, params (string Name, string Value)[] nodes)
	{
		var data = new XElement("data", nodes.Select(node => new XElement(node.Name, node.Value)));
		context.Response.ContentType = "text/xml; charset=utf-8";
		return context.Response.WriteAsync(data.ToString(SaveOptions.DisableFormatting));
	}

	static Task Image(HttpContext context, byte[] png)
	{
		context.Response.ContentType = "image/png";
		return context.Response.Body.WriteAsync(png).AsTask();
	}

	/// <summary>A plain grey RGB picture of the given size.</summary>
	static byte[] Png(int width, int height)
	{
		var pixels = new byte[(width * 3 + 1) * height];
		for (int i = 0; i < pixels.Length; i++) pixels[i] = i % (width * 3 + 1) == 0 ? (byte)0 : (byte)0xB0;
		var compressed = new MemoryStream();
		using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true)) zlib.Write(pixels);
		var header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, width);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
		header[8] = 8;  // bit depth
		header[9] = 2;  // RGB
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", compressed.ToArray());
		Chunk(png, "IEND", Array.Empty<byte>());
		return png.ToArray();
	}

	static void Chunk(Stream png, string type, byte[] data)
	{
		var number = new byte[4];
		BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
		png.Write(number);
		byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		png.Write(typed);
		uint crc = 0xFFFFFFFF;
		foreach (byte value in typed)
		{
			crc ^= value;
			for (int bit = 0; bit < 8; bit++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
		png.Write(number);
	}
}
