// Stand-in for the login server, the game server's login and keep-alive, and the web service's config check and
// guest registration.
using System.Xml.Linq;

public partial class GameServer
{
	public long StartCoins = 20000;
	public int MinSaveMoney = 1000;
	public byte RelogDelay = 1;

	string ConfigControlFile => Path.Combine(Resources, "game", "gameconfigver_w.xml");

	[Web("ConfigCheck")]
	object ConfigCheck(WebRequest r) =>
		r["ver"] == (string)XElement.Load(ConfigControlFile).Attribute("ver") ? "0" : "1|" + WebBase + "/ConfigFile";

	// fid 0: the control file; else the config file that the control file lists under that fid.
	[Web("ConfigFile")]
	object ConfigFile(WebRequest r)
	{
		if (r["fid"] == "0") return File.ReadAllText(ConfigControlFile);
		string fn = (string)XElement.Load(ConfigControlFile).Descendants("f").FirstOrDefault(f => (string)f.Attribute("fid") == r["fid"])?.Attribute("fn");
		return fn == null ? null : File.ReadAllText(Directory.GetFiles(Path.Combine(Resources, Path.GetDirectoryName(fn)), Path.GetFileName(fn) + ".*")[0]);
	}

	// Hands out a new guest name and password; REG_URL then registers it.
	[Web("URL_AUTOREGEST_INFO")]
	object AutoRegister(WebRequest r)
	{
		Account a = NewAccount();
		a.Name = "guest" + a.Uid;
		a.Nick = "Guest" + a.Uid;
		a.Sp = int.Parse(r["sp"]);
		return Json(new { uid = a.Name, nick = a.Nick, sex = a.Sex.ToString(), head = a.Head.ToString(), pwd = Random.Shared.Next(100000, 1000000).ToString(), sp = a.Sp.ToString() });
	}

	[Web("REG_URL")]
	object Register(WebRequest r)
	{
		Account a = FindAccount(r["uname"]);
		if (a != null && a.PwdHash != null)
			return Json(new { ret = "1", str = "account name already taken", uname = a.Name, sp = r["sp"] });
		a ??= NewAccount();
		a.Name = r["uname"].ToLowerInvariant();
		a.PwdHash = r["pwd"];
		a.Nick = r["nick"];
		a.Sex = byte.Parse(r["sex"]);
		a.Head = byte.Parse(r["head"]);
		a.Sp = int.Parse(r["sp"]);
		a.Coins[0] = StartCoins;
		return Json(new { ret = "0", str = "", uname = a.Name, sp = a.Sp.ToString(), nick = a.Nick, sex = a.Sex.ToString(), head = a.Head.ToString() });
	}

	[Tcp(1, 1)]
	void Login(Conn c, MessageDate m)
	{
		Account a = FindAccount(Str(m, 32));
		string hash = Str(m, 32);
		m.ReadInt16();
		Str(m, 32);
		m.ReadByte();
		int gameId = m.ReadInt32();
		MessageDate r = Msg(1, 1);
		if (a == null || a.PwdHash != hash)
		{
			r.WriteDate((byte)(a == null ? 5 : 6));
			Text(r, a == null ? "no such account" : "wrong password");
			c.Send(r);
			return;
		}
		c.Account = a;
		if (Sessions.ContainsKey(a.Uid))
		{
			r.WriteDate((byte)3);
			Text(r, "account in use elsewhere");
			c.Send(r);
			return;
		}
		int now = Now, today = now / 86400, last = a.LastLoginTime / 86400;
		a.LoginDays = last == today ? Math.Max(a.LoginDays, 1) : last == today - 1 ? a.LoginDays + 1 : 1;
		a.Token = Random.Shared.Next(1, int.MaxValue);
		r.WriteDate((byte)1);
		r.WriteDate(gameId);
		r.WriteDate(a.Token);
		r.WriteDate(a.Nick, 32);
		r.WriteDate(a.Uid);
		foreach (long v in a.Coins) r.WriteDate(v);
		r.WriteDate(a.Head);
		r.WriteDate(a.Sex);
		r.WriteDate(a.PlayerType);
		r.WriteDate(a.WinNum);
		r.WriteDate(a.LoseNum);
		r.WriteDate(a.LastLoginIP);
		r.WriteDate(a.LastLoginTime);
		r.WriteDate(0);
		int ip = BitConverter.ToInt32(c.Local.Address.MapToIPv4().GetAddressBytes());
		r.WriteDate(ip);
		r.WriteDate(ip);
		r.WriteDate(GamePort);
		r.WriteDate(now);
		r.WriteDate((byte)0);
		r.WriteDate(a.LoginDays);
		r.WriteDate((byte)a.Sp);
		r.WriteDate(MinSaveMoney);
		r.WriteDate((byte)(a.BankPwd != "" ? 1 : 0));
		r.WriteDate(a.Vip);
		r.WriteDate(a.VipPrizeCount);
		r.WriteDate(a.KingHuCount);
		r.WriteDate(a.KingHuKg);
		r.WriteDate((short)a.CustomHead);
		r.WriteDate(a.Sign, 120);
		c.Send(r);
		a.LastLoginIP = ip;
		a.LastLoginTime = now;
	}

	// The user agreed to take over the account: kick the other session, then tell this client to log in again.
	[Tcp(1, 2)]
	void KickOther(Conn c, MessageDate m)
	{
		Kick(c.Account.Uid);
		MessageDate r = Msg(1, 2);
		r.WriteDate((short)0);
		r.WriteDate(RelogDelay);
		c.Send(r);
	}

	// Sends 2_2 (logged in elsewhere) to the account's game session and forgets the session, as a closed one (a seat in a
	// hand waits for the new session); its client closes.
	public void Kick(int uid)
	{
		if (Sessions.Remove(uid, out Conn old)) { old.Send(Msg(2, 2)); Closed(old.Account); }
	}

	[Tcp(2, 1)]
	void GameLogin(Conn c, MessageDate m)
	{
		m.ReadInt32();
		m.ReadInt32();
		Account a = FindAccount(Str(m, 32));
		string hash = Str(m, 32);
		MessageDate r = Msg(2, 1);
		if (a == null || a.PwdHash != hash || m.MessageUid != a.Uid || m.MessageToken != (a.Token ^ unchecked((int)0xFF00FFFF)))
		{
			r.WriteDate((byte)0);
			c.Send(r);
			return;
		}
		if (Sessions.GetValueOrDefault(a.Uid) != c) Kick(a.Uid);
		Sessions[a.Uid] = c;
		c.Account = a;
		r.WriteDate((byte)1);
		r.WriteDate(a.Token);
		r.WriteDate(a.Nick, 32);
		r.WriteDate(a.Uid);
		r.WriteDate((int)a.Head);
		r.WriteDate(a.Sex);
		foreach (long v in a.Coins) r.WriteDate(v);
		r.WriteDate(a.WinNum);
		r.WriteDate(a.LoseNum);
		r.WriteDate(0L);
		r.WriteDate(0L);
		r.WriteDate(a.GameWin);
		r.WriteDate(a.GameLose);
		r.WriteDate(0);
		r.WriteDate(a.ChatLevel);
		r.WriteDate(a.PlayerType);
		r.WriteDate(a.Site);
		r.WriteDate(a.DeskId);
		r.WriteDate(a.RoomIndex);
		r.WriteDate((byte)1);
		c.Send(r);
		Rejoin(c);
	}

	[Tcp(100, 1)]
	void KeepAlive(Conn c, MessageDate m)
	{
		MessageDate r = Msg(100, 1);
		r.WriteDate(m.ReadInt32());
		r.WriteDate(Now);
		c.Send(r);
	}
}
