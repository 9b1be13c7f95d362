// Stand-in for the game server's hall: the rooms, and the replies to the requests a client sends right after 2_1;
// the web service's pay list and room advert names, asked for right after login.
public class HallRoom
{
	public int Index, DiJin, Level, LimitMin, LimitMax, MaxDijing = 3, Piao;     // Piao: the most piao its desks offer (0 none)
	public byte Type, CoinType;
	public bool Create = true;
}

public partial class GameServer
{
	public long ReliefAmount = 2000;
	public int[] PayRmb = { 6, 30, 98 };
	public int BeansPerRmb = 10, CoinsPerBean = 1000;
	public string[] AdNames = { "false", "false", "false", "false" };

	public readonly List<HallRoom> Rooms = new()
	{
		new HallRoom { Index = 1, DiJin = 100, LimitMin = 1000 },
		new HallRoom { Index = 2, DiJin = 500, LimitMin = 10000, Piao = 2 },
		new HallRoom { Index = 3, DiJin = 2000, LimitMin = 100000 },
	};

	int People(HallRoom o) => Sessions.Values.Count(s => s.Account.RoomIndex == o.Index);

	[Tcp(2, 10)]
	void RoomList(Conn c, MessageDate m)
	{
		MessageDate r = Msg(2, 10);
		r.WriteDate((byte)Rooms.Count);
		foreach (HallRoom o in Rooms)
		{
			r.WriteDate(o.Index);
			r.WriteDate(o.Type);
			r.WriteDate(o.CoinType);
			r.WriteDate(o.DiJin);
			r.WriteDate(o.Level);
			r.WriteDate(People(o));
			r.WriteDate(0);
			r.WriteDate((byte)(o.Create ? 1 : 0));
			r.WriteDate((short)0);
			r.WriteDate("room " + o.Index, 36);
			r.WriteDate((byte)1);
			r.WriteDate(o.LimitMin);
			r.WriteDate(o.LimitMax);
		}
		c.Send(r);
	}

	[Tcp(2, 12)]
	void RoomTexts(Conn c, MessageDate m)
	{
		int index = m.ReadInt32();
		HallRoom o = Rooms.Find(x => x.Index == index);
		MessageDate r = Msg(2, 12);
		r.WriteDate(o.Index);
		r.WriteDate((byte)o.MaxDijing);
		r.WriteDate(0L);
		r.WriteDate("stake " + o.DiJin + ", coins " + o.LimitMin + (o.LimitMax > 0 ? "-" + o.LimitMax : "+"), 128);
		r.WriteDate("", 128);
		r.WriteDate("", 128);
		c.Send(r);
	}

	[Tcp(2, 14)]
	void RoomPeople(Conn c, MessageDate m)
	{
		MessageDate r = Msg(2, 14);
		r.WriteDate((byte)Rooms.Count);
		foreach (HallRoom o in Rooms)
		{
			r.WriteDate(o.Index);
			r.WriteDate(People(o));
		}
		c.Send(r);
	}

	[Tcp(2, 32)]
	void PhoneBinding(Conn c, MessageDate m)
	{
		long.TryParse(c.Account.Extra.GetValueOrDefault("phone"), out long phone);
		MessageDate r = Msg(2, 32);
		r.WriteDate(phone);
		r.WriteDate((byte)(phone > 0 ? 1 : 0));
		c.Send(r);
	}

	[Tcp(2, 33)]
	void ReliefInfo(Conn c, MessageDate m)
	{
		MessageDate r = Msg(2, 33);
		r.WriteDate((byte)1);
		r.WriteDate((byte)1);
		r.WriteDate(ReliefAmount);
		r.WriteDate(0L);
		c.Send(r);
	}

	[Tcp(2, 60)]
	void Achievements(Conn c, MessageDate m)
	{
		Account a = c.Account;
		MessageDate r = Msg(2, 60);
		r.WriteDate((byte)1);
		r.WriteDate(a.Uid);
		r.WriteDate(a.Site);
		foreach (int v in a.Achieve) r.WriteDate(v);
		c.Send(r);
	}

	[Tcp(2, 72)]
	void BagList(Conn c, MessageDate m)
	{
		MessageDate r = Msg(2, 72);
		r.WriteDate((byte)1);
		foreach (Dictionary<int, int> d in new[] { c.Account.Bag, c.Account.Received })
		{
			r.WriteDate((short)d.Count);
			foreach (var kv in d)
			{
				r.WriteDate(kv.Key);
				r.WriteDate(kv.Value);
			}
		}
		c.Send(r);
	}

	[Tcp(2, 73)]
	void CarInfo(Conn c, MessageDate m)
	{
		MessageDate r = Msg(2, 73);
		r.WriteDate((byte)1);
		r.WriteDate((byte)(c.Account.Car > 0 ? 1 : 0));
		r.WriteDate(c.Account.Car);
		r.WriteDate(c.Account.CarSeconds);
		c.Send(r);
	}

	[Tcp(2, 80)]
	void TaskStates(Conn c, MessageDate m)
	{
		MessageDate r = Msg(2, 80);
		r.WriteDate((byte)1);
		r.WriteDate((byte)1);
		r.WriteDate((byte)c.Account.Tasks.Count);
		foreach (var kv in c.Account.Tasks)
		{
			r.WriteDate(kv.Key);
			r.WriteDate(kv.Value);
		}
		c.Send(r);
	}

	[Tcp(3, 5)]
	void MoneyRecordRequest(Conn c, MessageDate m) => c.Send(MoneyRecord(c.Account, m.ReadInt32()));

	// 3_5: a player's money record; type 3 with coinType/amount is the recharge notice.
	public MessageDate MoneyRecord(Account a, int type, byte coinType = 0, long amount = 0)
	{
		MessageDate r = Msg(3, 5);
		r.WriteDate(type);
		r.WriteDate(coinType);
		r.WriteDate((byte)0);
		r.WriteDate(amount);
		r.WriteDate(a.Site);
		r.WriteDate(0L);
		r.WriteDate(a.Uid);
		r.WriteDate(a.ChatLevel);
		r.WriteDate(a.PlayerType);
		r.WriteDate(a.DiBao);
		r.WriteDate((byte)0);
		r.WriteDate(0);
		r.WriteDate(a.GameWin);
		r.WriteDate(a.GameLose);
		r.WriteDate(a.WinNum);
		r.WriteDate(a.LoseNum);
		foreach (long v in a.Coins) r.WriteDate(v);
		r.WriteDate(a.Title);
		r.WriteDate(0L);
		r.WriteDate((byte)0);
		return r;
	}

	// The price list (money), the quick offers for non-VIP (idx 0) and VIP (idx 1) players off Android (val2 -1), and the
	// coins a bean buys (label bl).
	[Web("URL_PayConfig")]
	object PayConfig(WebRequest r)
	{
		int y = PayRmb[0], ld = y * BeansPerRmb;
		return "<root><list>" + string.Concat(PayRmb.Select((x, i) => $"<money rmb=\"{x}\" ld=\"{x * BeansPerRmb}\" pic=\"{i + 1}\" vip=\"0\" giftbag=\"\" st=\"{x} CNY\" sb=\"0\"/>"))
			+ string.Concat(new[] { 0, 1 }.Select(i => $"<opmoney rmb=\"{y}\" st=\"{y} CNY\" kefu=\"\" coin=\"{ld * CoinsPerBean}\" coindes=\"{ld * CoinsPerBean} coins\" cointype=\"0\" idx=\"{i}\" val=\"{ld}\" val2=\"-1\" sb=\"0\"/>"))
			+ $"<label val=\"\" val2=\"\" bl=\"{CoinsPerBean}\"/></list></root>";
	}

	[Web("Ad_pic_url")]
	object AdNamesList(WebRequest r) => string.Join("|", AdNames);
}
