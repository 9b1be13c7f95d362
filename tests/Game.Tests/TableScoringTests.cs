extern alias server;
using Xunit;
using GameServer = server::GameServer;
using TableSeat = server::TableSeat;

// The stand-in server scores a hand as the client's score sheet (SuanfenRet) reads its flags: same hand names, same fan.
public class TableScoringTests
{
	static TableScoringTests() { GameString.cnString = new CNString(); foreach (var f in typeof(CNString).GetFields()) f.SetValue(GameString.cnString, f.Name); }

	static byte[] T(string s) => s.Split(' ').Select(byte.Parse).ToArray();

	[Theory]
	[InlineData("10 10 10 11 12 13 14 15 16 32 33 34 5", "", 5, 0, "Hu_PiHu", 1)]                      // plain, self-drawn
	[InlineData("10 10 10 11 11 11 14 14 14 32 32 32 5", "", 5, 3, "Hu_PengPengHu", 2)]               // all triplets, on a discard
	[InlineData("10 10 11 11 12 12 14 14 32 32 33 33 5", "", 5, 0, "Hu_QiDui", 4)]                    // seven pairs
	[InlineData("10 10 10 10 11 11 14 14 32 32 33 33 5", "", 5, 0, "Hu_LongHu_QiDui", 8)]             // seven pairs with four alike
	[InlineData("10 11 12 13 14 15 16 17 18 12 13 14 11", "", 11, 3, "Hu_QingYiSe", 4)]               // one suit
	[InlineData("5 5 5 6 6 6 7 7 11 12 13 32 32", "", 7, 3, "Hu_DaSanYuan", 8)]                      // three dragon triplets
	[InlineData("5 5 5 6 6 7 7 11 12 13 32 32 32", "", 6, 0, "Hu_XiaoSanYuan", 4)]                   // two dragon triplets and a dragon pair
	[InlineData("10 10 10 13 15 11 12 13 32 33 34 5 5", "", 14, 3, "Hu_KaWuXing", 2)]                 // the 5 between 4 and 6
	[InlineData("11 12 13 14 15 16 32 33 34 5", "7", 5, 9, "Hu_QiangGang", 2)]               // robbed gang, with a peng
	public void ServerFanIsTheScoreSheetsFan(string hand, string pengs, byte tile, int how, string names, long fan)
	{
		var seat = new TableSeat();
		seat.Hand.AddRange(T(hand));
		foreach (string p in pengs.Split(' ', StringSplitOptions.RemoveEmptyEntries)) seat.Melds.Add((7, byte.Parse(p)));
		if (how == 0) seat.Hand.Add(tile);
		Assert.True(GameServer.Wins(seat, how == 0 ? null : tile));
		long[] f = GameServer.Flags(seat, tile, how == 0 ? null : tile, false, how);
		var sheet = new SuanfenRet { fengdinglevel = 64 };
		sheet.Sethutype(f[0], f[1], f[2], 1);
		Assert.Equal(names, string.Join(" ", sheet.huname[1]));
		Assert.Equal(fan, GameServer.Fan(f, false));
		Assert.Equal(fan, sheet.Allfanshu[1]);
		Assert.Equal(fan * 2, GameServer.Fan(f, true));
		Assert.Equal(how == 0, sheet.zimo == 1);
		Assert.Equal(how != 0, sheet.isdianpao);
	}

	[Theory]
	[InlineData("10 10 10 11 12 13 14 15 16 32 33 34", 5)]
	[InlineData("10 11 12 13 14 15 16 32 33 34 5 6 7", 5)]
	[InlineData("10 10 11 11 12 12 14 14 32 32 33 33 5", 6)]
	public void NearMissesDoNotWin(string hand, byte tile)
	{
		var seat = new TableSeat();
		seat.Hand.AddRange(T(hand));
		Assert.False(GameServer.Wins(seat, tile));
	}
}
