// Stand-in for the web service's side games (web.md 2.13): the lottery wheel (URL_ZhuanPan) and the dice (URL_SaiZi).
// Rounds run by time, one after another: a begin request after the last round ended starts the next. Bets are held per
// account and round, the result is drawn when the betting phases end, and each account's round is paid out once.
using System.Text.Json;

public class SideGame
{
	public int[] Phases;
	public int BetPhases, Boxes, Cap, MinCoins, Ranks, HistoryLength;
	public Func<Random, int[]> Draw;
	public Func<int[], long[], long> Win;
	public Func<int[], object> Shown;
	public int Round, Start = int.MinValue;
	public readonly Dictionary<int, int[]> Results = new();
	public readonly Dictionary<int, SideSeat> Seats = new();
	public int Length => Phases.Sum();
	public int BetEnd => Phases.Take(BetPhases).Sum();
}

// One account at a side game: its round, the bets held, the pay-out, and its past rounds.
public class SideSeat
{
	public int Round, Start;
	public long[] Bets = [];
	public long Won, Total;
	public bool Paid = true;
	public readonly List<(int Round, int[] Result, long Bet, long Won)> History = new();
}

public partial class GameServer
{
	public Random SideRandom = new();
	static readonly int[] WheelOdds = [2, 2, 5, 5, 10, 10, 30], WheelSlots = [4, 2, 2, 2, 2, 2, 2, 1, 1];
	static readonly int[] SumOdds = [40, 20, 13, 8, 6, 6, 5, 5, 6, 6, 8, 13, 20, 40];

	// Prizes 1-7 pay their slot at its odds, 8 pays every slot twice, 9 pays nothing (ZPPrize, UIGameZP.displayResultAndWait).
	public static long WheelWin(int[] prize, long[] bet) => prize[0] <= 7 ? bet[prize[0] - 1] * WheelOdds[prize[0] - 1] : prize[0] == 8 ? bet.Sum() * 2 : 0;

	// Boxes 0-5 faces, 6-19 sums 4-17, 20 small, 28 big, 21-23 and 25-27 triples of 1-6, 24 any triple (UIGameSZ.getResult).
	public static long DiceWin(int[] d, long[] bet)
	{
		long w = 0;
		int sum = d.Sum();
		if (d[0] == d[1] && d[1] == d[2]) w += bet[d[0] < 4 ? 20 + d[0] : 21 + d[0]] * 120 + bet[24] * 20;
		else w += bet[sum + 2] * SumOdds[sum - 4] + bet[sum < 11 ? 20 : 28] * 2;
		for (int f = 1; f <= 6; f++) if (d.Contains(f)) w += bet[f - 1] * (d.Count(x => x == f) + 1);
		return w;
	}

	public readonly SideGame Wheel = new()
	{
		Phases = [10, 3, 3], BetPhases = 2, Boxes = 7, Cap = 1000000, MinCoins = 100000, Ranks = 5, HistoryLength = 5,
		Draw = r => { int x = r.Next(WheelSlots.Sum()), p = 0; while ((x -= WheelSlots[p]) >= 0) p++; return [p + 1]; },
		Win = WheelWin, Shown = p => p[0],
	};

	public readonly SideGame Dice = new()
	{
		Phases = [2, 8, 3, 2, 2, 1, 3], BetPhases = 3, Boxes = 29, Cap = 200000, Ranks = 10, HistoryLength = 15,
		Draw = r => [r.Next(1, 7), r.Next(1, 7), r.Next(1, 7)], Win = DiceWin, Shown = d => string.Join(",", d),
	};

	[Web("URL_ZhuanPan")]
	object ZhuanPan(WebRequest r) => Side(Wheel, r);

	[Web("URL_SaiZi")]
	object SaiZi(WebRequest r) => Side(Dice, r);

	int[] Result(SideGame g, int round) => g.Results.TryGetValue(round, out int[] d) ? d : g.Results[round] = g.Draw(SideRandom);

	// Pays out the seat's round once its result is drawn.
	bool Settle(SideGame g, Account a, SideSeat s)
	{
		if (Now < s.Start + g.BetEnd) return false;
		if (s.Paid) return true;
		int[] d = Result(g, s.Round);
		s.Won = g.Win(d, s.Bets);
		s.Total += s.Won;
		a.Coins[0] += s.Won;
		Push(a.Uid, MoneyRecord(a, 1));
		s.Paid = true;
		s.History.Add((s.Round, d, s.Bets.Sum(), s.Won));
		return true;
	}

	object Side(SideGame g, WebRequest r)
	{
		if (!Accounts.TryGetValue(int.Parse(r["arr2"]), out Account a)) return Json(new { result = 1 });
		SideSeat s = g.Seats.TryGetValue(a.Uid, out s) ? s : g.Seats[a.Uid] = new();
		Dictionary<string, object> o = new() { ["result"] = 0 };
		int top = a.Coins[0] + (s.Paid ? 0 : s.Bets.Sum()) < g.MinCoins ? 0 : g.Cap;
		switch (r["arr1"])
		{
			case "1":
				if (Now >= g.Start + g.Length) (g.Round, g.Start) = (g.Round + 1, Now);
				if (s.Round != g.Round && Settle(g, a, s)) (s.Round, s.Start, s.Bets, s.Paid) = (g.Round, g.Start, new long[g.Boxes], false);
				top = a.Coins[0] < g.MinCoins ? 0 : g.Cap;
				var players = g.Seats.Values.Where(x => x.Round == g.Round).ToList();
				long all = players.Sum(x => x.Bets.Sum());
				(o["status"], o["uname"], o["p_number"], o["p_count"], o["p_total"], o["gold"], o["top"], o["all"], o["ntime"], o["stime"]) =
					(0, a.Nick, players.Count, players.Count(x => x.Bets.Sum() > 0), all, a.Coins[0], top, all, Now, g.Start);
				for (int i = 0; i < g.Phases.Length; i++) o["stime" + (i + 1)] = g.Phases[i];
				for (int i = 1; i <= g.HistoryLength; i++) o["h" + i] = g.Shown(Result(g, g.Round - i));
				Rank(g, o);
				break;
			case "2":
				long[] bet = JsonSerializer.Deserialize<long[]>(r["arr8"]).Take(g.Boxes).ToArray();
				long more = bet.Sum() - s.Bets.Sum();
				if (!bet.SequenceEqual(s.Bets) && (s.Round != g.Round || Now >= s.Start + g.BetEnd)) o["result"] = 2;
				else if (bet.Any(v => v < 0) || bet.Sum() > top || more > a.Coins[0]) o["result"] = 3;
				else
				{
					a.Coins[0] -= more;
					Push(a.Uid, MoneyRecord(a, 1));
					s.Bets = bet;
					o["bet"] = s.Bets;
				}
				break;
			case "3":
				if (!Settle(g, a, s)) return Json(new { result = 4 });
				o["dices"] = g.Shown(Result(g, s.Round));
				o["winlose"] = s.Won;
				o["gold"] = a.Coins[0];
				o["bet"] = s.Bets;
				Rank(g, o);
				break;
		}
		return Json(o);
	}

	// top1..topN: the accounts that have won most at this game.
	void Rank(SideGame g, Dictionary<string, object> o)
	{
		var best = g.Seats.Where(kv => kv.Value.Total > 0).OrderByDescending(kv => kv.Value.Total).Take(g.Ranks).ToList();
		for (int i = 0; i < g.Ranks; i++) o["top" + (i + 1)] = i < best.Count ? new object[] { Accounts[best[i].Key].Nick, best[i].Value.Total } : new object[] { "", 0 };
	}
}
