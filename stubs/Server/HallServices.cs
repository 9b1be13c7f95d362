// Stand-in for the hall services of the game server and web service: ranking lists, the login advert (its landing and
// the activity pages, Active_Url, are only opened in a browser), the invite QR picture, the horn (broadcast) item, and the exit gift pack.
using System.IO.Compression;
using System.Security;
using System.Text;

public partial class GameServer
{
	// The gift pack offered on exit (UIFrmLibaoDl, arr12 of the login prize) until the account holds Extra["pack1"] (bought).
	public bool OfferExitPack = true;

	// Ranking 0 coins, 1 beans, 2 membership (Coins[6] points, shown as their level), 3 charm; the top 100, newer first among equals.
	[Web("URL_Rank")]
	object Rank(WebRequest r)
	{
		int type = int.Parse(r.Path[1]), coin = new[] { 0, 1, 6, 3 }[type], rank = 0;
		StringBuilder sb = new("<allUserInfo><info>");
		foreach (Account a in Accounts.Values.Where(a => a.PwdHash != null).OrderByDescending(a => a.Coins[coin]).ThenByDescending(a => a.Uid).Take(100))
			sb.Append($"<userInfo><userId>{a.Uid}</userId><userNick>{SecurityElement.Escape(a.Nick)}</userNick><userData>{(type == 2 ? MemberLevel(a.Coins[6]) : a.Coins[coin])}</userData><userRank>{++rank}</userRank></userInfo>");
		return sb.Append("</info></allUserInfo>").ToString();
	}

	// The level of membership points: the next level needs 1.87 times the points of the one before, from 400.
	public static int MemberLevel(long points)
	{
		int level = 0;
		for (double next = 400; points > next; next *= 1.87f) level++;
		return Math.Max(level - 1, 0);
	}

	[Web("Active_adsUrl")]
	object Ads(WebRequest r) => Json(new { info = "", status = "0", data = new { img = WebBase + "/AdsImg/ads" + r["arr1"] + ".png", url = WebBase + "/Active_Url", action_flag = "1", duijiang_flag = "1" } });

	[Web("AdsImg")]
	object AdsImage(WebRequest r) => Png(64, 32, (x, y) => (x / 8 + y / 8) % 2 == 0);

	// The invite QR picture for the account in uid: a 25x25 pattern of the uid's bits (no real QR code), 4 pixels a module.
	public readonly List<int> InviteAsked = new();

	[Web("URL_PC_ScanMa")]
	object InviteQr(WebRequest r)
	{
		int uid = int.Parse(r["uid"]);
		if (!Accounts.ContainsKey(uid)) return null;
		InviteAsked.Add(uid);
		return Png(100, 100, (x, y) => (x < 28 && y < 28) || ((uid >> ((x / 4 + y / 4 * 25) % 31)) & 1) == 1);
	}

	// A grey-scale PNG, dark where dark(x, y).
	public static byte[] Png(int w, int h, Func<int, int, bool> dark)
	{
		MemoryStream raw = new();
		using (ZLibStream z = new(raw, CompressionLevel.Fastest, true))
			for (int y = 0; y < h; y++)
			{
				z.WriteByte(0);
				for (int x = 0; x < w; x++) z.WriteByte(dark(x, y) ? (byte)0 : (byte)255);
			}
		MemoryStream png = new();
		png.Write([137, 80, 78, 71, 13, 10, 26, 10]);
		void Chunk(string type, byte[] data)
		{
			byte[] b = [.. Encoding.ASCII.GetBytes(type), .. data];
			uint c = ~0u;
			foreach (byte v in b)
			{
				c ^= v;
				for (int k = 0; k < 8; k++) c = c >> 1 ^ (0xEDB88320u & (uint)-(int)(c & 1));
			}
			png.Write(BigEndian((uint)data.Length));
			png.Write(b);
			png.Write(BigEndian(~c));
		}
		Chunk("IHDR", [.. BigEndian((uint)w), .. BigEndian((uint)h), 8, 0, 0, 0, 0]);
		Chunk("IDAT", raw.ToArray());
		Chunk("IEND", []);
		return png.ToArray();
	}

	static byte[] BigEndian(uint v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];

	// The horn (item 1, use type 3), a hook of 2_74: the line goes to every logged-in client as a 3_10 horn line (type 3,
	// type2 2, frmId 0x02).
	string UseItem1(Conn c, ItemUse u)
	{
		Account a = c.Account;
		MessageDate line = Msg(3, 10);
		line.WriteDate((byte)3);
		line.WriteDate((byte)2);
		line.WriteDate((byte)0);
		line.WriteDate(0x02);
		line.WriteDate((int)a.Head);
		line.WriteDate(a.Uid);
		line.WriteDate(0);
		line.WriteDate(0);
		line.WriteDate(a.Site);
		Text(line, u.Text);
		Broadcast(line);
		return null;
	}

	// The exit gift pack for arr12 of the login prize (arr7 3), or null.
	public object ExitPack(Account a) => OfferExitPack && !a.Extra.ContainsKey("pack1") ? new
	{
		id = "1", m = "6", t = "1", s1 = "exit pack", s2 = "60000 coins", s3 = "Gift pack", s4 = "", s5 = "", s6 = "6 CNY", title = "Gift pack",
		tools = new[] { new { type = "0", val = "60000", prizeid = "0", des = "coins", s = "60000", t = "0" } }
	} : null;
}
