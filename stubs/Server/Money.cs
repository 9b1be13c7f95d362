// Stand-in for the game server's money, item and reward services: safe box 2_31, relief 2_30,
// item use 2_74, shop purchase 2_76 and URL_BuyItem, VIP gift, tiger coins and login gift (URL_PrizeInfo), tasks
// (URL_TaskInfo), daily tasks (URL_Daytask). Prices, items, VIP gifts and task rewards come from the config files.
// An area gives an item its effect with a method `string UseItem<id>(Conn c, ItemUse u)` in its own file, called on
// 2_74 before the bag is debited: null to go on, or the refusal text.
using System.Reflection;
using System.Xml.Linq;

public record ItemUse(int Item, int Num, byte UseType, int Target, int Site, string Text);

public class DayTask
{
	public int Id, Type1, Type2, Total, Progress, PrizeType, PrizeNum, State;
	public string Desc;
}

public partial class GameServer
{
	public const string Poor = "not enough coins";
	public int CarDays = 30;
	public readonly Dictionary<int, (int Day, DayTask[] List)> DayTasks = new();
	// Daily tasks: id, kind (type1, type2 as the client reports them), total, prize type (client's table), prize number.
	static readonly int[][] DayTaskDefs = { new[] { 1, 1, 1, 3, 0, 1000 }, new[] { 2, 1, 2, 1, 0, 2000 }, new[] { 3, 2, 1, 1, 5, 1 } };
	static readonly int[] PrizeIco = { 0, 3, -1, 1, -1, 1, 2, 3, 4, -1, 5, 6 };

	XElement Config(string name) => XElement.Load(Path.Combine(Resources, "game", name + ".xml"));
	static int I(XElement e, string n) => (int)e.Element(n);
	bool IsCar(int item) => Config("srcitem").Descendants("ItemSrc").Any(e => I(e, "Srcid") == item && I(e, "SrcType") == 3);
	static int Today => Now / 86400;

	// Coins (10000 + coin type) or items into the account.
	static void Give(Account a, int what, long n)
	{
		if (what >= 10000) a.Coins[what - 10000] += n;
		else a.Bag[what] = a.Bag.GetValueOrDefault(what) + (int)n;
	}

	// Sends the logged-in client its coins (3_5) and bag (2_72) after a change it does not apply itself.
	void Refresh(Account a)
	{
		if (!Sessions.TryGetValue(a.Uid, out Conn c)) return;
		c.Send(MoneyRecord(a, 1));
		BagList(c, null);
	}

	string Reply(WebRequest r, string err, object extra = null)
	{
		var d = new Dictionary<string, object> { ["arr0"] = r["arr0"], ["arr1"] = r["arr1"], ["result"] = err == null ? "0" : err == Poor ? "101" : "1", ["msg"] = err ?? "" };
		foreach (PropertyInfo p in extra?.GetType().GetProperties() ?? []) d[p.Name] = p.GetValue(extra);
		return Json(d);
	}

	Account WebAccount(WebRequest r) => Accounts[int.Parse(r["arr1"])];

	// opt 1 check password, 2 set it, 3 deposit, 4 withdraw. ret 1 wrong password, 2 too few coins, 3 too little in the
	// safe box, 4 bad amount, 5 no new password.
	[Tcp(2, 31)]
	void Bank(Conn c, MessageDate m)
	{
		Account a = c.Account;
		byte opt = m.ReadByte();
		string pwd = Str(m, 32), newPwd = Str(m, 32);
		long v = m.ReadInt64();
		int ret = opt != 3 && pwd != a.BankPwd ? 1 : opt == 2 && newPwd == "" ? 5
			: opt > 2 && (v <= 0 || opt == 3 && v % MinSaveMoney != 0) ? 4 : opt == 3 && v > a.Coins[0] ? 2 : opt == 4 && v > a.Coins[2] ? 3 : 0;
		if (ret == 0 && opt == 2) a.BankPwd = newPwd;
		if (ret == 0 && opt > 2)
		{
			a.Coins[0] -= opt == 3 ? v : -v;
			a.Coins[2] += opt == 3 ? v : -v;
		}
		MessageDate r = Msg(2, 31);
		r.WriteDate(opt);
		r.WriteDate((byte)ret);
		r.WriteDate(a.Coins[0]);
		r.WriteDate(a.Coins[2]);
		c.Send(r);
	}

	// Relief: once a day, for a player with fewer coins than the first room asks. State 0 granted, 1 not short, 2 used up.
	[Tcp(2, 30)]
	void Relief(Conn c, MessageDate m)
	{
		Account a = c.Account;
		int state = a.Extra.GetValueOrDefault("relief") == Today + "" ? 2 : a.Coins[0] >= Rooms[0].LimitMin ? 1 : 0;
		if (state == 0)
		{
			a.Extra["relief"] = Today + "";
			a.Coins[0] += ReliefAmount;
		}
		MessageDate r = Msg(2, 30);
		r.WriteDate((byte)1);
		r.WriteDate((byte)state);
		r.WriteDate(state == 0 ? ReliefAmount : 0L);
		r.WriteDate((byte)0);
		c.Send(r);
	}

	// Use an item from the bag: a car (kept until it expires) becomes the player's car; other items are used up.
	[Tcp(2, 74)]
	void UseItem(Conn c, MessageDate m)
	{
		Account a = c.Account;
		ItemUse u = new(m.ReadInt32(), m.ReadInt32(), m.ReadByte(), m.ReadInt32(), m.ReadInt32(), m.ReadUTf8String(m.ReadInt32()));
		bool car = IsCar(u.Item);
		int have = a.Bag.GetValueOrDefault(u.Item);
		string err = u.Num <= 0 || (car ? have <= Now : have < u.Num) ? "not enough items"
			: (string)GetType().GetMethod("UseItem" + u.Item, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(this, new object[] { c, u });
		if (err == null && car) (a.Car, a.CarSeconds) = ((short)u.Item, have);
		else if (err == null && (a.Bag[u.Item] -= u.Num) == 0) a.Bag.Remove(u.Item);
		MessageDate r = Msg(2, 74);
		r.WriteDate((byte)(err == null ? 1 : 2));
		r.WriteDate(u.Item);
		r.WriteDate(u.Num);
		r.WriteDate(u.UseType);
		r.WriteDate(u.Target);
		if (err != null) Text(r, err);
		c.Send(r);
	}

	// Buys num of shop item id priced in coin type ct: the refusal text, or null with the item gained (10000 + coin type
	// for coins) and its amount; a car adds days, and the amount is what its expiry time grew by.
	(string, int, long) Purchase(Account a, int id, int num, int ct)
	{
		XElement s = Config("shop").Descendants("ShopItem").FirstOrDefault(e => I(e, "Itemid") == id && I(e, "CoinType") == ct);
		if (s == null || num <= 0) return ("no such item", 0, 0);
		long cost = (long)I(s, "CoinVal") * num, n = (long)I(s, "SrcNum") * num;
		if (a.Coins[ct] < cost) return (Poor, 0, 0);
		a.Coins[ct] -= cost;
		int src = I(s, "Srcid"), old = a.Bag.GetValueOrDefault(src);
		if (src < 10000 && IsCar(src)) n = (a.Bag[src] = Math.Max(old, Now) + (int)n * CarDays * 86400) - old;
		else Give(a, src, n);
		return (null, src, n);
	}

	[Tcp(2, 76)]
	void Buy(Conn c, MessageDate m)
	{
		int id = m.ReadInt32(), num = m.ReadInt32();
		byte ct = m.ReadByte();
		var (err, item, n) = Purchase(c.Account, id, num, ct);
		MessageDate r = Msg(2, 76);
		r.WriteDate((byte)(err == null ? 1 : err == Poor ? 101 : 2));
		r.WriteDate(id);
		r.WriteDate(num);
		r.WriteDate(ct);
		if (err == null)
		{
			r.WriteDate(item);
			r.WriteDate(n);
		}
		else Text(r, err);
		c.Send(r);
	}

	[Web("URL_BuyItem", "1")]
	object BuyByWeb(WebRequest r)
	{
		Account a = WebAccount(r);
		string err = Purchase(a, int.Parse(r["arr7"]), int.Parse(r["arr8"]), int.Parse(r["arr9"])).Item1;
		if (err == null) Refresh(a);
		return Reply(r, err, new { arr8 = new { uid = r["arr1"], tid = r["arr7"], tcount = r["arr8"], coin_type = r["arr9"] } });
	}

	// arr7 1: the VIP gift of the player's level; 2: tiger coins for the tiger's weight; 3: the login gift (none) with the pending exit pack.
	[Web("URL_PrizeInfo")]
	object Prize(WebRequest r)
	{
		if (r["arr7"] == "3") return Json(new { result = "0", msg = "", arr7 = "3", arr8 = r["arr8"], arr12 = ExitPack(WebAccount(r)) });
		Account a = WebAccount(r);
		XElement v = Config("vipinfo"), vip = v.Descendants("Vip").LastOrDefault(e => a.Vip >= I(e, "MinVal"));
		int type = int.Parse(r["arr7"]), n = int.Parse(r["arr8"]), begin = I(v, "KingHuBeginKg");
		string err = null;
		if (type == 1 && (vip == null || a.VipPrizeCount == 0)) err = "no VIP gift to claim";
		else if (type == 1)
		{
			a.VipPrizeCount--;
			n = I(vip, "VipLevel");
			foreach (XElement p in vip.Descendants("PrizeItem")) Give(a, I(p, "PrizeType"), I(p, "PrizeVal"));
		}
		else if (type == 2 && (a.KingHuKg < begin || a.KingHuCount == 0)) err = "no tiger coins to claim";
		else if (type == 2)
		{
			a.KingHuCount--;
			n = a.KingHuKg;
			Give(a, 10000, I(v, "KingHuBeginCoin") + (long)(n - begin) * I(v, "KingHuKg"));
		}
		if (err == null && type < 3) Refresh(a);
		return Reply(r, err, new { arr7 = type + "", arr8 = n + "" });
	}

	// arr8: 1 done, 2 claim the task's reward (only once done).
	[Web("URL_TaskInfo")]
	object TaskInfo(WebRequest r)
	{
		Account a = WebAccount(r);
		short id = short.Parse(r["arr7"]);
		byte state = byte.Parse(r["arr8"]), old = a.Tasks.GetValueOrDefault(id);
		XElement t = Config("task").Descendants("Task").FirstOrDefault(e => I(e, "TaskID") == id);
		string err = t == null ? "no such task" : state <= old ? "task already done" : state == 2 && old != 1 ? "task not finished" : null;
		if (err == null)
		{
			a.Tasks[id] = state;
			if (state == 2) Give(a, 10000 + I(t, "CoinType"), I(t, "CoinVal"));
			if (state == 2) Refresh(a);
		}
		return Reply(r, err, new { arr7 = id + "", arr8 = (err == null ? state : old) + "" });
	}

	// arr0 0: the list; 1: progress of the listed ids (comma-separated); 2: claim id arr8. Every reply is the full list.
	[Web("URL_Daytask")]
	object DayTaskOper(WebRequest r)
	{
		Account a = WebAccount(r);
		if (!DayTasks.TryGetValue(a.Uid, out var day) || day.Day != Today)
			DayTasks[a.Uid] = day = (Today, DayTaskDefs.Select(d => new DayTask { Id = d[0], Type1 = d[1], Type2 = d[2], Total = d[3], PrizeType = d[4], PrizeNum = d[5], Desc = "daytask" + d[0] }).ToArray());
		string err = null;
		foreach (string s in r["arr0"] == "0" ? [] : r["arr8"].Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			DayTask t = day.List.FirstOrDefault(x => x.Id + "" == s);
			if (t == null || r["arr0"] == "2" && t.State != 1) err = "task not finished";
			else if (r["arr0"] == "2")
			{
				t.State = 2;
				Give(a, (t.PrizeType < 5 ? 10000 : 0) + PrizeIco[t.PrizeType], t.PrizeNum);
				Refresh(a);
			}
			else if (t.State == 0 && ++t.Progress >= t.Total) t.State = 1;
		}
		return Reply(r, err, new
		{
			data = day.List.Select(t => new Dictionary<string, string>
			{
				["id"] = t.Id + "", ["type1"] = t.Type1 + "", ["type2"] = t.Type2 + "", ["totalp"] = t.Total + "", ["progress"] = t.Progress + "",
				["prize"] = "prize {0}", ["prize_type"] = t.PrizeType + "", ["prize_num"] = t.PrizeNum + "", ["desc"] = t.Desc, ["gameid"] = r["arr7"], ["state"] = t.State + ""
			})
		});
	}
}
