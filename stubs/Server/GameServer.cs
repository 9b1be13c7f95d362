// Stand-in for the game's login server (TCP 4002), game server (TCP 4003) and web service (HTTP 18080), on 127.0.0.1.
// The core: listeners, handler tables, accounts and sessions. Areas add handlers in their own files of this partial
// class: [Tcp(cmd, scmd)] void X(Conn, MessageDate) and [Web("Path"[, "arr0"])] object X(WebRequest) (string, byte[] or
// null = 404). Handlers run one at a time, holding Lock.
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// The TCP listeners and the HTTP prefix are bound to loopback, so only clients on the same machine
/// can reach them, unlike the servers these imitate; accounts and sessions live only in this
/// object's dictionaries, so a new instance starts with no accounts and hands out uids from 100001.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class TcpAttribute(int cmd, int scmd) : Attribute
{
	public readonly int Cmd = cmd, SCmd = scmd;
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class WebAttribute(string path, string oper = null) : Attribute
{
	public readonly string Path = path, Oper = oper;
}

// One client connection, to the login port or the game port.
public class Conn(TcpClient client, bool game)
{
	public readonly bool Game = game;
	public readonly NetworkStream Stream = client.GetStream();
	public readonly IPEndPoint Local = (IPEndPoint)client.Client.LocalEndPoint;
	public Account Account;

	public void Send(MessageDate m)
	{
		try { lock (Stream) Stream.Write(m.ToBytes()); }
		catch (Exception) { }
	}

	public void Close() { client.Close(); }
}

// An HTTP request: path segments, and the query and url-encoded form fields together.
public class WebRequest
{
	public string[] Path;
	public string ContentType;
	public byte[] Body;
	public readonly Dictionary<string, string> Form = new();
	public readonly Dictionary<string, byte[]> Files = new();
	public string this[string key] => Form.GetValueOrDefault(key);
}

public partial class GameServer
{
	public readonly string Resources;
	public int LoginPort, GamePort, WebPort;
	public Action<string> Log = Console.WriteLine;
	public readonly object Lock = new();
	public readonly Dictionary<(int, int), Action<Conn, MessageDate>> TcpHandlers = new();
	public readonly Dictionary<(string, string), Func<WebRequest, object>> WebHandlers = new();
	public readonly Dictionary<int, Account> Accounts = new();
	public readonly Dictionary<int, Conn> Sessions = new();
	readonly HashSet<Conn> conns = new();
	readonly List<TcpListener> listeners = new();
	readonly HttpListener http = new();
	int nextUid = 100001;
	static readonly JsonSerializerOptions jsonOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public GameServer(string resources, int loginPort = 4002, int gamePort = 4003, int webPort = 18080)
	{
		Resources = resources;
		(LoginPort, GamePort, WebPort) = (loginPort, gamePort, webPort);
		foreach (MethodInfo mi in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			foreach (TcpAttribute t in mi.GetCustomAttributes<TcpAttribute>())
				TcpHandlers[(t.Cmd, t.SCmd)] = mi.CreateDelegate<Action<Conn, MessageDate>>(this);
			foreach (WebAttribute w in mi.GetCustomAttributes<WebAttribute>())
				WebHandlers[(w.Path, w.Oper)] = mi.CreateDelegate<Func<WebRequest, object>>(this);
		}
	}

	public string WebBase => "http://127.0.0.1:" + WebPort;
	public static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	public static string FindResources(string given)
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new(start); given == null && d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) given = Path.Combine(d.FullName, "src", "Resources");
		return Path.GetFullPath(given ?? "src/Resources");
	}

	public void Start()
	{
		LoginPort = Listen(LoginPort, false);
		GamePort = Listen(GamePort, true);
		http.Prefixes.Add(WebBase + "/");
		http.Start();
		Task.Run(WebLoop);
	}

	public void Stop()
	{
		listeners.ForEach(l => l.Stop());
		http.Close();
		lock (Lock) foreach (Conn c in conns) c.Close();
	}

	int Listen(int port, bool game)
	{
		TcpListener l = new(IPAddress.Loopback, port);
		l.Start();
		listeners.Add(l);
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient tc;
				try { tc = await l.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				new Thread(() => Serve(new Conn(tc, game))) { IsBackground = true }.Start();
			}
		});
		return ((IPEndPoint)l.LocalEndpoint).Port;
	}

	void Serve(Conn c)
	{
		lock (Lock) conns.Add(c);
		try
		{
			while (true)
			{
				MessageDate m = MessageDate.ReadFrom(c.Stream);
				lock (Lock)
					if (TcpHandlers.TryGetValue((m.MessageCmd, m.MessageSCmd), out var h)) Run(() => h(c, m), m.MessageCmd + "_" + m.MessageSCmd);
					else Log("no handler for " + m.MessageCmd + "_" + m.MessageSCmd);
			}
		}
		catch (Exception) { }
		lock (Lock)
		{
			conns.Remove(c);
			if (c.Account != null && Sessions.GetValueOrDefault(c.Account.Uid) == c) { Sessions.Remove(c.Account.Uid); Closed(c.Account); }
		}
		c.Close();
	}

	partial void Closed(Account a);

	void Run(Action a, string what)
	{
		try { a(); }
		catch (Exception e) { Log(what + ": " + e); }
	}

	async Task WebLoop()
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = await http.GetContextAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Answer(ctx));
		}
	}

	void Answer(HttpListenerContext ctx)
	{
		HttpListenerRequest q = ctx.Request;
		WebRequest r = new() { Path = q.Url.AbsolutePath.Trim('/').Split('/'), ContentType = q.ContentType ?? "" };
		using (MemoryStream ms = new()) { q.InputStream.CopyTo(ms); r.Body = ms.ToArray(); }
		AddFields(r.Form, q.Url.Query.TrimStart('?'));
		if (r.ContentType.StartsWith("application/x-www-form-urlencoded")) AddFields(r.Form, Encoding.UTF8.GetString(r.Body));
		if (r.ContentType.StartsWith("multipart/form-data")) AddParts(r);
		object reply = null;
		lock (Lock)
			if (WebHandlers.TryGetValue((r.Path[0], r["arr0"]), out var h) || WebHandlers.TryGetValue((r.Path[0], null), out h)) Run(() => reply = h(r), q.Url.PathAndQuery);
			else Log("no web handler for " + q.Url.PathAndQuery);
		byte[] b = reply as byte[] ?? (reply == null ? null : Encoding.UTF8.GetBytes(reply.ToString()));
		if (b == null) ctx.Response.StatusCode = 404;
		else ctx.Response.OutputStream.Write(b);
		ctx.Response.Close();
	}

	static void AddFields(Dictionary<string, string> form, string s)
	{
		foreach (string kv in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int i = kv.IndexOf('=');
			form[WebUtility.UrlDecode(i < 0 ? kv : kv[..i])] = i < 0 ? "" : WebUtility.UrlDecode(kv[(i + 1)..]);
		}
	}

	// Multipart fields go to Form, file parts (those with a filename) to Files.
	static void AddParts(WebRequest r)
	{
		byte[] sep = Encoding.ASCII.GetBytes("--" + r.ContentType.Split("boundary=")[1].Trim('"'));
		ReadOnlySpan<byte> b = r.Body;
		for (int i = b.IndexOf(sep); i >= 0;)
		{
			b = b[(i + sep.Length)..];
			int head = b.IndexOf("\r\n\r\n"u8);
			i = b.IndexOf(sep);
			if (i < 0 || head < 0 || head > i) break;
			string h = Encoding.UTF8.GetString(b[..head]);
			byte[] v = b[(head + 4)..(i - 2)].ToArray();
			string name = System.Text.RegularExpressions.Regex.Match(h, "\\bname=\"?([^\";\r\n]*)").Groups[1].Value;
			if (h.Contains("filename=")) r.Files[name] = v;
			else r.Form[name] = Encoding.UTF8.GetString(v);
		}
	}

	public static string Json(object o) => JsonSerializer.Serialize(o, jsonOptions);

	public static MessageDate Msg(int cmd, int scmd)
	{
		MessageDate m = new();
		m.InitMessageHead((ushort)cmd, (ushort)scmd, 1024, 0, 0);
		return m;
	}

	// A fixed-width string field of a request, cut at its first NUL.
	public static string Str(MessageDate m, int len) => m.ReadUTf8String(len).Split('\0')[0];

	// A text that the client reads with ReadString (the rest of the body).
	public static void Text(MessageDate m, string s) => m.WriteDate(Encoding.UTF8.GetBytes(s));

	public Account FindAccount(string name) => Accounts.Values.FirstOrDefault(a => a.Name == name.ToLowerInvariant());

	public Account NewAccount()
	{
		Account a = new() { Uid = nextUid++ };
		Accounts[a.Uid] = a;
		return a;
	}

	public void Push(int uid, MessageDate m) => Sessions.GetValueOrDefault(uid)?.Send(m);

	public void Broadcast(MessageDate m)
	{
		foreach (Conn c in Sessions.Values) c.Send(m);
	}
}
