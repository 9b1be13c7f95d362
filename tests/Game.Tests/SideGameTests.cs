/*
 * Checks the wheel and dice pay-out functions on fixed bets. It then plays two rounds of each game
 * through Play, with the results set in advance. It matches the screens, the logged prize lines,
 * the final coins and the seat history the server keeps.
 */
extern alias server;
using Xunit;
using GameServer = server::GameServer;

// The pay-out rules of the wheel and the dice.
[Collection("Server")]
public class SideGameTests
{
	readonly ServerFixture fixture;
	public SideGameTests(ServerFixture fixture) { this.fixture = fixture; }

	static long[] Bets(int n, params (int box, long v)[] bets)
	{
		// Boxes not named stay 0; a box named twice keeps its last stake.
		long[] b = new long[n];
		foreach (var (box, v) in bets) b[box] = v;
		return b;
	}

	[Fact]
	public void WheelPaysThePrizeSlotAtItsOddsOrEverySlotTwice()
	{
		long[] bet = Bets(7, (0, 20000), (2, 10000), (4, 50000), (6, 10000));
		// Prizes 1, 3, 5 and 7 pay the stakes in boxes 0, 2, 4 and 6 at 2, 5, 10 and 30 times
		// (20000 gives 40000, 50000 gives 500000). Prize 8 pays the whole 90000 staked twice, and
		// prizes 2, 4, 6 and 9 pay nothing.
		Assert.Equal(new long[] { 40000, 0, 50000, 0, 500000, 0, 300000, 180000, 0 }, Enumerable.Range(1, 9).Select(p => GameServer.WheelWin([p], bet)));
	}

	[Fact]
	public void DicePayFacesSumsSmallBigAndTriplesAsTheBoxesNameThem()
	{
		// Box 0 pays its stake times one plus the number of 1s rolled (2000 gives 6000 for two,
		// 8000 for three). Box 20 pays twice on small and box 28 twice on big.
		long[] bet = Bets(29, (0, 2000), (3, 1000), (7, 1000), (12, 500), (20, 10000), (28, 3000), (21, 100), (24, 200), (27, 100));
		Assert.Equal(2000 * 3 + 1000 * 20 + 10000 * 2, GameServer.DiceWin([1, 3, 1], bet));    // face 1 twice, sum 5, small
		Assert.Equal(1000 * 3 + 500 * 5 + 10000 * 2, GameServer.DiceWin([4, 2, 4], bet));         // face 4 twice, sum 10, small
		Assert.Equal(3000 * 2 + 1000 * 2, GameServer.DiceWin([4, 6, 5], bet));                 // big, face 4 once
		Assert.Equal(2000 * 4 + 100 * 120 + 200 * 20, GameServer.DiceWin([1, 1, 1], bet));      // triple 1: no small, face 1 thrice
		Assert.Equal(200 * 20 + 100 * 120, GameServer.DiceWin([6, 6, 6], bet));                 // triple 6: no big
	}

}

[Collection("Server")]
public class SideGameJobTests
{
	readonly ServerFixture fixture;
	public SideGameJobTests(ServerFixture fixture) { this.fixture = fixture; }

	/// <summary>
	/// Drops the text before the first screen, cuts each screen at its end marker and adds a
	/// newline back, so a line can be matched together with its trailing newline.
	/// </summary>
	static string[] Screens(string output) => output.Split("== screen ==\n").Skip(1).Select(x => x.Split("\n--\n")[0] + "\n").ToArray();

	// The guest's seat at the game, after its run; both rounds kept in its history.
	server::SideSeat Seat(server::SideGame g, string screen, long coins)
	{
		// Finds the account by the nick the game screen shows, so that nick must be unique among
		// the server's accounts.
		string nick = screen.Split("lbUserName = ")[1].Split('\n')[0];
		var a = fixture.Server.Accounts.Values.Single(x => x.Nick == nick);
		Assert.Equal(coins, a.Coins[0]);
		return g.Seats[a.Uid];
	}

	[Fact]
	public void NewUserSpinsTheWheelTwiceWithDifferentChipsAndABetBeyondTheCoinsIsRefused()
	{
		var g = fixture.Server.Wheel;
		// Moves the start to the smallest int and fixes the next two rounds' results in advance:
		// prize 1, then prize 9.
		g.Start = int.MinValue;
		(g.Results[g.Round + 1], g.Results[g.Round + 2]) = ([1], [9]);
		// 500000 coins buy exactly five 100000 chips; the finally puts 20000 back for the other
		// tests in the collection.
		fixture.Server.StartCoins = 500000;
		string output;
		try
		{
			output = PlayRunner.Run(PlayRunner.NewData(), "wait 6", "click UIFrmRoom sm_PlayRoomClick", "click UIFrmPlayRoom sm_Zhuanp_click", "wait 2",
				"click UIGameZP sm_Edu_click", "click UIGameZP/myEdufrm/currTog[2]", "click UIGameZP/myXiaZhu XiazhuCount0", "click UIGameZP/myXiaZhu XiazhuCount0",
				"click UIGameZP/myXiaZhu XiazhuCount6", "click UIGameZP/myXiaZhu XiazhuCount2", "click UIGameZP/myXiaZhu XiazhuCount2", "click UIGameZP/myXiaZhu XiazhuCount2",
				"wait 1", "show", "wait 22", "show", "click UIGameZP/function onExitButtonClicked", "wait 1", "show",
				"click UIFrmRoom sm_PlayRoomClick", "click UIFrmPlayRoom sm_Zhuanp_click", "wait 2", // back at the wheel: the chip is 1万 again, the toggle stays
				"click UIGameZP/myXiaZhu XiazhuCount1", "click UIGameZP/myXiaZhu XiazhuCount1", "click UIGameZP/myXiaZhu XiazhuCount1", "show", "wait 20", "show");
		}
		finally { fixture.Server.StartCoins = 20000; }
		PlayRunner.NoException(output);
		string[] s = Screens(output);
		// Six clicks were made and five accepted, staking all 500000 and leaving 0; the rejected
		// click shows the refusal.
		Assert.Contains("txtMsg = 您的金币余额不足", s[0]);
		Assert.Contains("lbxiazhu = 下注总额 10万 X 5 = 50万\n", s[0]);
		Assert.Contains("lbMoney = 0\n", s[0]);
		Assert.Contains("lbedu = 额度\\n10万\n", s[0]);
		Assert.Contains("prize id:1\n", output);
		Assert.Contains("gold:40\n", output);
		// Box 0 held 200000, and prize 1 pays it twice: 400000.
		Assert.Contains("lbMoney = 400000\n", s[1]);
		Assert.Contains("lbscore = [C2F3EC]400000[-]", s[1]);
		Assert.Contains("coinNum0 = 400,000\n", s[2]);
		Assert.Contains("currTog[2] = True\n", s[3]);
		Assert.Contains("lbxiazhu = 下注总额 1万 X 3 = 3万\n", s[3]);
		Assert.Contains("prize id:9\n", output);
		// The second round stakes three 10000 chips on box 1, and prize 9 pays nothing: 400000 -
		// 30000 = 370000.
		Assert.Contains("lbMoney = 370000\n", s[4]);
		var seat = Seat(g, s[4], 370000);
		Assert.Equal(new[] { (500000L, 400000L), (30000L, 0L) }, seat.History.Select(h => (h.Bet, h.Won)));
	}

	[Fact]
	public void NewUserBetsOnTheDiceTwiceAndABetBeyondTheCoinsIsRefused()
	{
		var g = fixture.Server.Dice;
		g.Start = int.MinValue;
		(g.Results[g.Round + 1], g.Results[g.Round + 2]) = ([1, 2, 3], [4, 5, 6]);
		string output = PlayRunner.Run(PlayRunner.NewData(), "wait 6", "click UIFrmRoom sm_PlayRoomClick", "click UIFrmPlayRoom sm_Saiz_click", "wait 4",
			"click UIGameSZ/myxiazhuFrm Edu1", "click UIGameSZ/mychoumaxiazhuFrm/20", "click UIGameSZ/mychoumaxiazhuFrm/20", "click UIGameSZ/mychoumaxiazhuFrm/20",
			"show", "wait 18.5", "show", "wait 7.5", "click UIGameSZ/myxiazhuFrm Edu0", "click UIGameSZ/mychoumaxiazhuFrm/28",
			"click UIGameSZ/mychoumaxiazhuFrm/0", "click UIGameSZ/mychoumaxiazhuFrm/0", "show", "wait 17.5", "show", "click UIGameSZ/function onExitButtonClicked", "wait 1", "show");
		PlayRunner.NoException(output);
		string[] s = Screens(output);
		// The 20000 start coins cover only one 20000 chip on box 20, so two of the three clicks
		// are refused.
		Assert.Contains("txtMsg = 您的投注超过封顶值", s[0]);
		Assert.Contains("LbParent/20 = 2万\n", s[0]);
		Assert.Contains("lbUserMoney = 0\n", s[0]);
		// Rolls 1, 2, 3 sum to 6, which is small, so box 20 pays its 20000 twice.
		foreach (string line in new[] { "jiangxiangs0 = 大小6", "peilvs0 = 1赔2", "choumas0 = 2万", "prizes0 = 4万", "diceValue0 = 6点", "diceValue1 = 小", "totalPrize = 4万金币", "lbUserMoney = 40000" })
			Assert.Contains(line + "\n", s[1]);
		// Second round: one 2000 chip on box 28 and two on box 0, 6000 in all, leaving 34000.
		Assert.Contains("lbCurMoney = 下注  6000\n", s[2]);
		Assert.Contains("lbUserMoney = 34000\n", s[2]);
		// Rolls 4, 5, 6 are big, so box 28 pays 4000 while box 0 wins nothing: 34000 + 4000 =
		// 38000.
		foreach (string line in new[] { "jiangxiangs0 = 大小15", "prizes0 = 4000", "jiangxiangs1 = ", "totalPrize = 4000金币", "rankValues0 = 4.4万", "lbUserMoney = 38000" })
			Assert.Contains(line + "\n", s[3]);
		Assert.Contains("coinNum0 = 38,000\n", s[4]);
		var seat = Seat(g, s[3], 38000);
		Assert.Equal(new[] { (20000L, 40000L), (6000L, 4000L) }, seat.History.Select(h => (h.Bet, h.Won)));
	}
}
