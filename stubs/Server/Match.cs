// Stand-in for the game server's matches (2_20-2_26): one match of type 2 in the first room at a time; sign-up costs
// the fee, match cards (item 2, spent on 2_74 when the match starts) raise the score, which is the coins won meanwhile.
public class Match
{
	public int Index, ApplyTime, BTime, ETime, State = 1;
	public readonly Dictionary<int, (long Start, int Cards)> Players = new();
}

public partial class GameServer
{
	public int MatchWait = 600, MatchLength = 600, MatchFee = 1000, MatchAward = 100000;
	public Match Match;
	static readonly byte[] MatchShares = { 5, 3, 2, 0 };
	int nextMatch = 1;

	Match CurMatch()
	{
		if (Match != null && Match.State < 4) return Match;
		Match m = Match = new Match { Index = nextMatch++, ApplyTime = Now - 60, BTime = Now + MatchWait, ETime = Now + MatchWait + MatchLength };
		MatchAfter(MatchWait, m, () => { m.State = 3; m.BTime = Now; foreach (int u in m.Players.Keys.ToList()) m.Players[u] = (Accounts[u].Coins[0], 0); MatchState(m); });
		MatchAfter(MatchWait + MatchLength, m, () => { m.State = 4; m.ETime = Now; var r = Ranking(m); for (int i = 0; i < Math.Min(3, r.Count); i++) Accounts[r[i].Uid].Coins[0] += (long)MatchAward * MatchShares[i] / 10; MatchState(m); });
		return m;
	}

	void MatchAfter(double s, Match m, Action a) => Task.Delay(TimeSpan.FromSeconds(s)).ContinueWith(_ => { lock (Lock) if (Match == m) Run(a, "match " + m.Index); });

	void MatchState(Match m)
	{
		MessageDate r = Msg(2, 26);
		r.WriteDate(0); r.WriteDate(2); r.WriteDate(m.Index); r.WriteDate(m.State);
		foreach (Conn c in Sessions.Values) c.Send(r);
	}

	long Score(Match m, int uid) => m.State < 3 ? 0 : Math.Max(0, Accounts[uid].Coins[0] - m.Players[uid].Start) * (10 + m.Players[uid].Cards) / 10;

	List<(int Uid, long Score)> Ranking(Match m) => m.Players.Keys.Select(u => (u, Score(m, u))).OrderByDescending(x => x.Item2).ToList();

	[Tcp(2, 20)]
	void MatchList(Conn c, MessageDate m)
	{
		byte type = m.ReadByte();
		MessageDate r = Msg(2, 20);
		r.WriteDate(type);
		if (type != 2) { r.WriteDate((short)0); c.Send(r); return; }
		Match x = CurMatch();
		r.WriteDate((byte)1);
		r.WriteDate(type); r.WriteDate(x.Index); r.WriteDate(x.Index);
		foreach (int v in new[] { x.ApplyTime, x.BTime, x.ETime, 1, 100, x.Players.Count, 1, Rooms[0].Index }) r.WriteDate(v);
		r.WriteDate("match " + x.Index, 32);
		r.WriteDate((byte)1);
		foreach (byte v in new byte[] { 1, 10, 1, 3, 0 }) r.WriteDate(v);
		r.WriteDate(1000);
		c.Send(r);
	}

	[Tcp(2, 21)]
	void MatchInfo(Conn c, MessageDate m)
	{
		byte type = m.ReadByte();
		int index = m.ReadInt32();
		if (Match?.Index != index) return;
		MessageDate r = Msg(2, 21);
		r.WriteDate(type); r.WriteDate(index); r.WriteDate(0);
		r.WriteDate(Match.Players.Count); r.WriteDate(1);
		r.WriteDate("the most coins won between start and end", 100);
		for (int i = 0; i < 21; i++) r.WriteDate(i == 0 ? MatchAward : i == 7 ? MatchFee : 0);
		r.WriteDate(MatchShares);
		r.WriteDate(3);
		var k = Ranking(Match);
		r.WriteDate(k.Count > 0 && Match.State == 4 ? Accounts[k[0].Uid].Nick : "", 32);
		c.Send(r);
	}

	[Tcp(2, 22)]
	void MatchRanking(Conn c, MessageDate m)
	{
		byte type = m.ReadByte();
		int index = m.ReadInt32();
		if (Match?.Index != index) return;
		var k = Ranking(Match);
		int uid = c.Account.Uid;
		MessageDate r = Msg(2, 22);
		r.WriteDate(type); r.WriteDate(index); r.WriteDate(k.Count);
		r.WriteDate(k.FindIndex(x => x.Uid == uid) + 1);
		r.WriteDate((int)(Match.Players.ContainsKey(uid) ? Score(Match, uid) : 0));
		r.WriteDate(k.Count);
		foreach (var x in k) { r.WriteDate(Accounts[x.Uid].Nick, 32); r.WriteDate(x.Uid); r.WriteDate((int)x.Score); }
		int cards = Match.Players.GetValueOrDefault(uid).Cards;
		r.WriteDate((short)(cards * 10)); r.WriteDate((byte)cards);
		r.WriteDate((short)k.Count);
		foreach (var x in k) r.WriteDate((short)Match.Players[x.Uid].Cards);
		c.Send(r);
	}

	[Tcp(2, 23)]
	void MatchSignUp(Conn c, MessageDate m)
	{
		byte opt = m.ReadByte(), type = m.ReadByte();
		int index = m.ReadInt32();
		Account a = c.Account;
		string err = Match?.Index != index || Match.State != 1 ? "the match is not open for sign-up"
			: Match.Players.ContainsKey(a.Uid) ? "already signed up" : a.Coins[0] < MatchFee ? "not enough coins for the fee" : null;
		MessageDate r = Msg(2, 23);
		r.WriteDate((byte)(err == null ? 1 : 0)); r.WriteDate(opt);
		if (err != null) Text(r, err);
		else
		{
			a.Coins[0] -= MatchFee;
			Match.Players[a.Uid] = (0, 0);
			r.WriteDate(type); r.WriteDate(index); r.WriteDate(0); r.WriteDate(0);
		}
		c.Send(r);
	}

	[Tcp(2, 24)]
	void MyMatches(Conn c, MessageDate m)
	{
		bool on = Match != null && Match.State < 4 && Match.Players.ContainsKey(c.Account.Uid);
		MessageDate r = Msg(2, 24);
		r.WriteDate((byte)1); r.WriteDate((byte)(on ? 1 : 0));
		if (on) { r.WriteDate((byte)2); r.WriteDate(Match.Index); r.WriteDate(0); r.WriteDate((byte)0); }
		c.Send(r);
	}

	string UseItem2(Conn c, ItemUse u)
	{
		int uid = c.Account.Uid;
		if (Match == null || Match.State != 3 || !Match.Players.ContainsKey(uid)) return "no match running";
		Match.Players[uid] = (Match.Players[uid].Start, Match.Players[uid].Cards + u.Num);
		return null;
	}
}
