// The game server's stand-in: one port on 127.0.0.1 for both the HTTP API (a tiny HTTP/1.1 reader) and the chat socket
// (a connection whose first line starts with "[" carries one JSON event per line, see Chat.cs), and the client's encryption
// (Rijndael-256 CBC as src/Crypto.cs, form fields enc1/enc2 as src/WWWEx.cs). Usage: mono GameServer.exe --port N --data <folder>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

static class Program
{
	static Game game;
	static readonly Chat chat = new Chat();

	static int Main(string[] args)
	{
		int port = 0;
		string data = "data";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port") int.TryParse(args[++i], out port);
			else if (args[i] == "--data") data = args[++i];
		}
		if (port <= 0 || !Directory.Exists(data))
		{
			Console.Error.WriteLine("usage: mono GameServer.exe --port N --data <folder>");
			return 2;
		}

		game = new Game(data);
		game.Url = "http://127.0.0.1:" + port + "/";
		chat.GuildOf = no => { lock (game) return game.GuildOf(no); };
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");

		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Connection(client)) { IsBackground = true }.Start();
		}
	}

	static void Connection(TcpClient client)
	{
		try
		{
			using (client)
			{
				var conn = new LineStream(client.GetStream());
				string first = conn.ReadLine();
				if (first == null) return;
				if (first.TrimStart().StartsWith("[")) chat.Serve(conn, first);
				else ServeHttp(conn, first);
			}
		}
		catch (Exception e) { Console.Error.WriteLine("connection: " + e.Message); }
	}

	// One HTTP request (the connection is closed after the reply): form fields, decrypted when enc1/enc2 are there
	// -> handler -> encrypted JSON reply {"enc1", "enc2"} whose plain JSON holds rs and ti.
	static void ServeHttp(LineStream conn, string requestLine)
	{
		string[] request = requestLine.Split(' ');
		var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		string line;
		while (!string.IsNullOrEmpty(line = conn.ReadLine()))
		{
			int colon = line.IndexOf(':');
			if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
		}
		string value;
		if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
			conn.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
		int length = headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0;
		Dictionary<string, string> form = ParseForm(Encoding.UTF8.GetString(conn.ReadBytes(length)));

		// the API path is the last two segments of the URL ("gamedata/check_version.php"), whatever base the client uses
		string path = request.Length > 1 ? request[1].Split('?')[0] : "/";
		string[] parts = path.Trim('/').Split('/');
		string api = parts.Length >= 2 ? parts[parts.Length - 2] + "/" + parts[parts.Length - 1] : parts[0];
		byte[] file = parts[0] == "resource" ? game.Resource(parts[parts.Length - 1]) : null;   // a resource download (Resource.cs)
		if (file != null)
		{
			conn.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/zip\r\nContent-Length: " + file.Length + "\r\nConnection: close\r\n\r\n"));
			conn.Write(file);
			return;
		}

		JObject reply;
		try
		{
			Dictionary<string, string> param = form;
			string enc1, enc2;
			if (form.TryGetValue("enc1", out enc1) && form.TryGetValue("enc2", out enc2))
			{
				param = new Dictionary<string, string>();
				foreach (var pair in JObject.Parse(Crypto.Decrypt(enc1, enc2)))
					param[pair.Key] = pair.Value.Type == JTokenType.String ? (string)pair.Value : pair.Value.ToString(Formatting.None);
			}
			lock (game) reply = game.Handle(api, param);
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("error: " + api + ": " + e);
			reply = new JObject { { "rs", -1 } };
		}
		if (reply["rs"] == null) reply["rs"] = 0;
		reply["ti"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		string iv;
		string enc = Crypto.Encrypt(reply.ToString(Formatting.None), out iv);
		byte[] body = Encoding.UTF8.GetBytes(new JObject { { "enc1", enc }, { "enc2", iv } }.ToString(Formatting.None));
		conn.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
			+ body.Length + "\r\nConnection: close\r\n\r\n"));
		conn.Write(body);
	}

	// application/x-www-form-urlencoded, as WWWForm sends it
	static Dictionary<string, string> ParseForm(string body)
	{
		var form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			if (pair.Length == 0) continue;
			int eq = pair.IndexOf('=');
			string key = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? "" : pair.Substring(eq + 1);
			form[Unescape(key)] = Unescape(value);
		}
		return form;
	}

	static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
}

/// <summary>A connection read as UTF-8 lines or raw bytes, written under a lock (chat replies come from other connections' threads).</summary>
class LineStream
{
	readonly Stream stream;
	readonly BufferedStream input;

	public LineStream(Stream stream)
	{
		this.stream = stream;
		input = new BufferedStream(stream);
	}

	/// <summary>The next line without its "\r\n"; null at the end of the stream.</summary>
	public string ReadLine()
	{
		var bytes = new MemoryStream();
		int b;
		while ((b = input.ReadByte()) >= 0 && b != '\n') bytes.WriteByte((byte)b);
		if (b < 0 && bytes.Length == 0) return null;
		return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
	}

	public byte[] ReadBytes(int count)
	{
		var data = new byte[count];
		int read = 0, n;
		while (read < count && (n = input.Read(data, read, count - read)) > 0) read += n;
		return data;
	}

	public void Write(byte[] data)
	{
		lock (this)
		{
			stream.Write(data, 0, data.Length);
			stream.Flush();
		}
	}
}

/// <summary>The client's encryption: key = UTF-8 bytes of the lowercase hex MD5 of the key phrase, IV = UTF-8 bytes of a 32-hex-char string.</summary>
static class Crypto
{
	static readonly byte[] Key = Encoding.UTF8.GetBytes(Md5Hex("ENCRYPTION_KEY_PLACEHOLDER"));

	static string Md5Hex(string text)
	{
		var sb = new StringBuilder();
		using (var md5 = MD5.Create())
			foreach (byte b in md5.ComputeHash(Encoding.ASCII.GetBytes(text))) sb.AppendFormat("{0:x2}", b);
		return sb.ToString();
	}

	static RijndaelManaged Cipher(string iv)
	{
		return new RijndaelManaged { KeySize = 256, BlockSize = 256, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, Key = Key, IV = Encoding.UTF8.GetBytes(iv) };
	}

	public static string Decrypt(string enc1, string iv)
	{
		byte[] data = Convert.FromBase64String(enc1);
		using (RijndaelManaged r = Cipher(iv))
		using (ICryptoTransform t = r.CreateDecryptor())
			return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
	}

	public static string Encrypt(string plain, out string iv)
	{
		var random = new byte[16];
		using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(random);
		iv = BitConverter.ToString(random).Replace("-", "").ToLowerInvariant();
		byte[] data = Encoding.UTF8.GetBytes(plain);
		using (RijndaelManaged r = Cipher(iv))
		using (ICryptoTransform t = r.CreateEncryptor())
			return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
	}
}
