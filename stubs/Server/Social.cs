// Stand-in for the web service's social part: radar map, positions, nearby players, friends, messages,
// gifts, pickups, the god of wealth, activities, venues, the game list and voice files. M10 texts are kept as sent.
using System.IO.Compression;
using System.Text;

// One account's social state: position (X longitude, Y latitude), radar level, friends, inbox, gifts, daily counts.
public class Social
{
	public class Mail { public int From, Time; public string Sms; public bool Read; }
	public class Gift { public int Id, From, Tool, Num, Time; public string Str; }
	// An activity (Type 0) or a VIP venue (Type 1) posted at a place, shown until End.
	public class Post { public int Uid, Type, Time, End; public string Name, Tel, Addr, Detail; public double X, Y; }

	public double X, Y;
	public int PosTime, Radar = 1, Day, Picks, Gods;
	public bool Placed;
	public List<int> Friends = new();
	public List<Mail> Inbox = new();
	public List<Gift> Gifts = new();
}

public partial class GameServer
{
	// Position the IP service answers; radar levels: friends, pickups/day, coins a pickup, radius step, VIP rank to
	// upgrade, coins to upgrade from it, beans to reach it, god visits/day.
	public double IpX = 114.31749, IpY = 30.571145, GodOdds = 0.5;
	public long GodCost = 2000, PostCost = 10000;
	public readonly int[][] RadarLevels = { [5, 3, 100, 0, 0, 5000, 0, 3], [10, 5, 200, 1, 0, 20000, 10, 5], [20, 8, 300, 2, 1, 50000, 20, 8], [30, 10, 500, 3, 2, 100000, 50, 10], [50, 15, 1000, 4, 3, 0, 100, 15] };
	static readonly float[] RadarRange = { 625.6f, 1564f, 3128f, 6256f, 15640f };
	public readonly Dictionary<int, Social> Socials = new();
	public readonly List<Social.Post> Posts = new();
	public readonly List<(string Name, string Addr, string Tel, double X, double Y)> Places = new() { ("Venue A", "1 Main St", "02700000001", 114.318, 30.572), ("Venue B", "2 Main St", "02700000002", 114.316, 30.570) };
	public readonly Dictionary<string, byte[]> Voices = new();
	int nextGift = 1;

	public Social S(int uid)
	{
		Social s = Socials.TryGetValue(uid, out s) ? s : Socials[uid] = new Social();
		if (s.Day != Now / 86400) { s.Day = Now / 86400; s.Picks = s.Gods = 0; }
		return s;
	}

	Account Acc(string uid) => int.TryParse(uid, out int u) ? Accounts.GetValueOrDefault(u) : null;

	static object Std(WebRequest r, string result = "0", string msg = "") => new { arr0 = r["arr0"], arr1 = r["arr1"], result, msg };

	static string Join(object std, object extra)
	{
		string a = Json(std), b = Json(extra);
		return a[..^1] + "," + b[1..];
	}

	static double Meters(double x1, double y1, double x2, double y2)
	{
		double r = Math.PI / 180, a = (y1 - y2) * r, b = (x1 - x2) * r;
		return 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(y1 * r) * Math.Cos(y2 * r) * Math.Pow(Math.Sin(b / 2), 2))) * 6378137;
	}

	double Range(int uid) => RadarRange[RadarLevels[S(uid).Radar - 1][3]];

	static double D(string s) => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	static string F(double v) => v.ToString(System.Globalization.CultureInfo.InvariantCulture);

	// A player's card as the client's Uinfo reads it.
	object Uinfo(Account a) => new
	{
		uid = a.Uid.ToString(), nick = a.Nick, head = a.Head.ToString(), headindx = a.CustomHead.ToString(), sex = a.Sex.ToString(),
		game = "1", logind = a.LastLoginTime.ToString(), uinfo = a.Sign, viplv = a.Vip.ToString(), jfen = a.Coins[3].ToString(),
		coin1 = a.Coins[0].ToString(), credit = a.Coins[6].ToString()
	};

	void Credit(Account a, int coin, long v)
	{
		a.Coins[coin] += v;
		Push(a.Uid, MoneyRecord(a, 1));
	}

	[Web("URL_Friend")]
	object Friend(WebRequest r)
	{
		Account a = Acc(r["arr1"]), f = Acc(r["arr7"]);
		Social s = S(a.Uid);
		switch (r["arr0"])
		{
			case "1":
				var list = s.Friends.Select(Accounts.GetValueOrDefault).Select(Uinfo).ToList();
				return Join(Std(r), new { arr8 = new { count = list.Count.ToString(), jsonarr = list } });
			case "2":
				if (f == null || f == a) return Json(Std(r, "1", "no such player"));
				if (s.Friends.Contains(f.Uid)) return Json(Std(r, "1", "already a friend"));
				if (s.Friends.Count >= RadarLevels[s.Radar - 1][0]) return Json(Std(r, "1", "friend limit of the radar level reached"));
				s.Friends.Add(f.Uid);
				return Json(Std(r, "0", "friend added"));
			case "3":
				return Json(s.Friends.Remove(f?.Uid ?? 0) ? Std(r, "0", "friend removed") : Std(r, "1", "not a friend"));
			case "4":
				s.Inbox.RemoveAll(m => m.Time < Now - 7 * 86400);
				var msgs = s.Inbox.Select(m => new
				{
					tid = "0", tcount = "1", viplv = Accounts[m.From].Vip.ToString(), fuid = m.From.ToString(), sms = m.Sms, stime = m.Time.ToString(),
					stype = "1", otime = (m.Time + 7 * 86400).ToString(), gm = "0", fhao = "0", read = m.Read ? "1" : "0"
				}).ToList();
				return Join(Std(r), new { arr8 = new { count = msgs.Count.ToString(), jsonarr = msgs } });
			case "5":
				if (f == null) return Json(Std(r, "1", "no such player"));
				if (r["arr8"].Split("υσξ", StringSplitOptions.RemoveEmptyEntries).Length != 10) return Json(Std(r, "1", "bad message"));
				int t = Math.Max(Now, S(f.Uid).Inbox.Select(m => m.Time + 1).DefaultIfEmpty(0).Max());
				S(f.Uid).Inbox.Add(new Social.Mail { From = a.Uid, Time = t, Sms = r["arr8"] });
				return Join(Std(r), new { arr8 = new { stime = t.ToString() } });
			case "6":
				var found = r["arr7"].Split(',').Select(Acc).Where(x => x != null).Select(Uinfo).ToList();
				return found.Count == 0 ? Json(Std(r, "1", "no such player")) : Join(Std(r), new { arr8 = found });
			case "10":
				if (r["arr8"] == "0") s.Inbox.FindAll(m => m.From == f?.Uid).ForEach(m => m.Read = true);
				else if (s.Inbox.RemoveAll(m => m.From == f?.Uid && m.Time.ToString() == r["arr8"]) == 0) return Json(Std(r, "1", "no such message"));
				return Json(Std(r, "0", r["arr8"] == "0" ? "" : "message deleted"));
		}
		return null;
	}

	[Web("URL_Lbs")]
	object Gifts(WebRequest r)
	{
		Account a = Acc(r["arr1"]), f = Acc(r["arr7"]);
		Social s = S(a.Uid);
		switch (r["arr0"])
		{
			case "2":
				return Join(Std(r), new { arr8 = a.Received.Select(kv => new { toolid = kv.Key.ToString(), num = kv.Value.ToString(), type = "2" }) });
			case "3":
				return Join(Std(r), new { arr8 = s.Gifts.Select(g => new { autoid = g.Id.ToString(), senduserid = g.From.ToString(), toolid = g.Tool.ToString(), num = g.Num.ToString(), sendt = g.Time.ToString(), str = g.Str }) });
			case "4":
				Social.Gift g = s.Gifts.Find(x => x.Id.ToString() == r["arr7"]);
				if (g == null) return Json(Std(r, "1", "no such gift"));
				s.Gifts.Remove(g);
				a.Received[g.Tool] = a.Received.GetValueOrDefault(g.Tool) + g.Num;
				return Join(Std(r), new { arr7 = r["arr7"], arr8 = g.Tool.ToString() });
			case "5":
				int tool = int.Parse(r["arr9"]), n = int.Parse(r["arr10"]);
				if (f == null) return Json(Std(r, "1", "no such player"));
				if (a.Bag.GetValueOrDefault(tool) < n) return Json(Std(r, "1", "not in the bag"));
				a.Bag[tool] -= n;
				S(f.Uid).Gifts.Add(new Social.Gift { Id = nextGift++, From = a.Uid, Tool = tool, Num = n, Time = Now, Str = r["arr8"] });
				return Join(Std(r, "0", "gift sent"), new { arr8 = new { tid = tool.ToString(), sms = r["arr8"], stime = Now.ToString() } });
		}
		return null;
	}

	static object Level(int[] l, int n) => new { level = n, friends_limit = l[0], get_num = l[1], get_coin = l[2], radii = l[3], vip = l[4], jb = l[5], ld = l[6], god = l[7] };

	string Radar(WebRequest r, Social s, string result = "0", string msg = "")
	{
		int up = Math.Min(s.Radar + 1, RadarLevels.Length);
		return Join(Std(r, result, msg), new { level = Level(RadarLevels[s.Radar - 1], s.Radar), uplevel = Level(RadarLevels[up - 1], up) });
	}

	[Web("URL_LBS_PHP")]
	object Lbs(WebRequest r)
	{
		Account a = Acc(r["arr1"]);
		Social s = S(a.Uid);
		int[] lv = RadarLevels[s.Radar - 1];
		switch (r["arr0"])
		{
			case "1":
				(s.X, s.Y, s.PosTime, s.Placed) = (D(r["arr7"]), D(r["arr8"]), Now, true);
				return Json(Std(r));
			case "3":
				double x = D(r["arr7"]), y = D(r["arr8"]), range = Range(a.Uid);
				var near = Socials.Where(kv => kv.Value.Placed && kv.Key != a.Uid && Meters(kv.Value.X, kv.Value.Y, x, y) <= range).ToList();
				return Join(Std(r), new { sum = near.Count.ToString(), no1 = "", arr7 = "", userarr = near.Select(kv => new { id = kv.Key.ToString(), sex = Accounts[kv.Key].Sex.ToString(), j = F(kv.Value.X), w = F(kv.Value.Y), t = kv.Value.PosTime.ToString() }) });
			case "4":
				x = D(r["arr7"]); y = D(r["arr8"]); range = Range(a.Uid);
				return Join(Std(r), new
				{
					placearr = Places.Where(p => Meters(p.X, p.Y, x, y) <= range).Select(p => new { name = p.Name, address = p.Addr, telephone = p.Tel, location = F(p.X) + "," + F(p.Y) }),
					acts = PostList(1, x, y, range)
				});
			case "6":
				return Radar(r, s);
			case "7":
				if (s.Radar == RadarLevels.Length) return Radar(r, s, "1", "the radar is at its top level");
				int[] next = RadarLevels[s.Radar];
				if (r["arr7"] == "1" ? a.Coins[1] < next[6] : a.Coins[0] < next[5]) return Radar(r, s, "1", "not enough coins");
				if (r["arr7"] == "1") Credit(a, 1, -next[6]);
				else Credit(a, 0, -next[5]);
				s.Radar++;
				return Radar(r, s, "0", "radar upgraded to level " + s.Radar);
			case "8":
				Account f = Acc(r["arr7"]);
				if (f == null) return Json(Std(r, "1", "no such player"));
				if (s.Picks >= lv[1]) return Json(Std(r, "121", "daily pickups used up"));
				s.Picks++;
				Credit(a, 0, lv[2]);
				return Join(Std(r), new { get_coin = lv[2] });
		}
		return null;
	}

	IEnumerable<object> PostList(int type, double x, double y, double range) =>
		Posts.Where(p => p.Type == type && p.End > Now && Meters(p.X, p.Y, x, y) <= range).Select(p => new
		{
			uid = p.Uid.ToString(), type = p.Type.ToString(), actname = p.Name, tel = p.Tel, addr = p.Addr, detail = p.Detail,
			stime = p.Time.ToString(), otime = p.End.ToString(), jingd = F(p.X), weid = F(p.Y)
		});

	[Web("URL_FBHD")]
	object PostRoute(WebRequest r)
	{
		Account a = Acc(r["arr1"]);
		if (r["arr0"] == "2") return Join(Std(r), new { acts = PostList(0, D(r["arr7"]), D(r["arr8"]), Range(a.Uid)) });
		int days = int.Parse(r["arr12"]), type = int.Parse(r["arr7"]);
		if (days < 1 || days > 30) return Json(Std(r, "1", "1 to 30 days"));
		if (a.Coins[0] < days * PostCost) return Json(Std(r, "1", "not enough coins"));
		Credit(a, 0, -days * PostCost);
		Posts.Add(new Social.Post { Uid = a.Uid, Type = type, Name = r["arr8"], Tel = r["arr9"], Addr = r["arr10"], Detail = r["arr11"], X = D(r["arr13"]), Y = D(r["arr14"]), Time = Now, End = Now + days * 86400 });
		return Json(Std(r, "0", "posted"));
	}

	[Web("URL_MoneyCost")]
	object God(WebRequest r)
	{
		Account a = Acc(r["arr1"]);
		Social s = S(a.Uid);
		if (s.Gods >= RadarLevels[s.Radar - 1][7]) return Json(new { ret = 2, value = 0, type = "0", result = "0", msg = "daily limit of the radar level reached" });
		if (a.Coins[0] < GodCost) return Json(new { ret = 3, value = 0, type = "0", result = "1", msg = "not enough coins" });
		s.Gods++;
		int win = Random.Shared.NextDouble() < GodOdds ? (int)GodCost * Random.Shared.Next(1, 4) : 0;
		Credit(a, 0, win - GodCost);
		return Json(new { ret = win > 0 ? 0 : 1, value = win, type = "0", result = "0", msg = win > 0 ? "" : "no luck this time" });
	}

	[Web("URL_GetPos")]
	object Position(WebRequest r) => Json(new { address = "", content = new { address = "", address_detai = new { city = "", city_code = 0, district = "", province = "", street = "", street_number = "" }, point = new { x = F(IpX), y = F(IpY) }, status = 0 } });

	[Web("URL_DownLoadMap")]
	object Map(WebRequest r) => Png(int.Parse(r["width"]), int.Parse(r["height"]));

	[Web("URL_GameIco")]
	object GameIcon(WebRequest r) => Png(64, 64);

	[Web("URL_GameXml")]
	object GameList(WebRequest r) => Json(new
	{
		logourl = WebBase + "/URL_GameIco/banner.png", logostr = "Other games|Play with your friends",
		Gamelist = new[] { new { id = "1", name = "Mahjong", ico = "1.png", num = Sessions.Count, state = "1" }, new { id = "2", name = "Landlord", ico = "2.png", num = 0, state = "2" }, new { id = "3", name = "Poker", ico = "3.png", num = 0, state = "0" } }
	});

	[Web("URL_GetgameNum")]
	object GameNum(WebRequest r) => "<root><g gid=\"1\" gn=\"" + Sessions.Count + "\"/><g gid=\"2\" gn=\"0\"/></root>";

	// Multipart upload (fields uid, utime, pwdmd5, file "sound"); the file is served back unchanged at the name it gets.
	[Web("URL_UpLoadYuYin")]
	object VoiceUpload(WebRequest r)
	{
		string body = Encoding.Latin1.GetString(r.Body), sep = "--" + r.ContentType.Split("boundary=")[1].Trim('"');
		Dictionary<string, string> parts = new();
		foreach (string p in body.Split(sep).Where(p => p.Contains("\r\n\r\n")))
			parts[System.Text.RegularExpressions.Regex.Match(p, "name=\"?([^\";\r]+)").Groups[1].Value] = p[(p.IndexOf("\r\n\r\n") + 4)..^2];
		if (!parts.ContainsKey("sound")) return Json(new { ret = 1, msg = "no file", name = "" });
		string name = parts.GetValueOrDefault("uid") + "_" + Voices.Count;
		Voices[name] = Encoding.Latin1.GetBytes(parts["sound"]);
		return Json(new { ret = 0, msg = "", name = WebBase + "/Voice/" + name });
	}

	[Web("Voice")]
	object Voice(WebRequest r) => Voices.GetValueOrDefault(r.Path[^1]);

	// A plain one-colour PNG of the asked size.
	public static byte[] Png(int w, int h)
	{
		MemoryStream raw = new();
		using (ZLibStream z = new(raw, CompressionLevel.Fastest, true))
			for (int i = 0; i < h; i++) { z.WriteByte(0); for (int j = 0; j < w; j++) z.Write([200, 220, 190]); }
		MemoryStream png = new();
		png.Write([137, 80, 78, 71, 13, 10, 26, 10]);
		void Chunk(string type, byte[] data)
		{
			byte[] td = [.. Encoding.ASCII.GetBytes(type), .. data];
			uint c = 0xFFFFFFFF;
			foreach (byte b in td) { c ^= b; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320 & (uint)-(int)(c & 1)); }
			png.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(data.Length)));
			png.Write(td);
			png.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(~c)));
		}
		Chunk("IHDR", [.. BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(w)), .. BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(h)), 8, 2, 0, 0, 0]);
		Chunk("IDAT", raw.ToArray());
		Chunk("IEND", []);
		return png.ToArray();
	}
}
