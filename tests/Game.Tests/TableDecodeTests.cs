/*
 * Feeds hand-built table messages straight into the client's GameMsg handlers in-process, then
 * reads the decoded state back from GameRun, MJHelper and the score sheet's UI items. The static
 * constructor loads Play.dll, registers and builds its scenes, loads the Game scene and runs three
 * frames. It then keeps the GameRun that scene set up. Each test instance puts that GameRun back
 * into the private static self and resets the three desk players before feeding messages. Private
 * fields and handler methods are reached by reflection.
 */
extern alias server;
using System.Reflection;
using UnityEngine;
using Xunit;

// The client's decoding of the deal (4_10), an operation (4_21) and the score sheet (4_50), fed to GameMsg in-process
// with the table scene that Play builds; the player sits at site 1, the others at 2 and 0.
[Collection("GameRun")]
public class TableDecodeTests
{
	/// <summary>
	/// Handle to GameRun's private static self, so it can be cleared before the scene loads and
	/// restored before every test.
	/// </summary>
	static readonly FieldInfo Self = typeof(GameRun).GetField("self", BindingFlags.NonPublic | BindingFlags.Static);
	static readonly GameRun run;
	static TableDecodeTests()
	{
		// Finds Play.dll by swapping the tests/Game.Tests part of the test's own output path for
		// Play, so both projects must build into matching paths.
		Assembly play = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "Game.Tests"), "Play"), "Play.dll"));
		Type scenes = play.GetType("Scenes");
		scenes.GetMethod("Register").Invoke(null, null);
		scenes.GetMethod("BuildHall").Invoke(null, null);
		// Clearing self before LoadScene means the GameRun.Self read after three frames is the one
		// that scene created.
		Self.SetValue(null, null);
		Host.LoadScene("Game", true);
		for (int i = 0; i < 3; i++) Host.RunFrame();
		run = GameRun.Self;
	}

	public TableDecodeTests()
	{
		// Index i sits at site (i + 1) % 3: player 0 at site 1, player 1 at site 2 and player 2 at
		// site 0. The rows and names below depend on this mapping.
		Self.SetValue(null, run);
		for (byte i = 0; i < 3; i++) { Desk.Players[i] ??= new Player(); Desk.Players[i].Enable = true; Desk.Players[i].Siteid = (byte)((i + 1) % 3); Desk.Players[i].Nick = "P" + i; }
	}

	static void Feed(int scmd, params object[] body)
	{
		MessageDate m = new();
		// The head carries main command 4 and the given sub command; the body fields follow in the
		// order given.
		m.InitMessageHead(4, (ushort)scmd, 256, 0, 0);
		foreach (object v in body)
			switch (v) { case byte b: m.WriteDate(b); break; case int n: m.WriteDate(n); break; case long l: m.WriteDate(l); break; }
		// The handler name is built from the command, for example Feed(21) calls the private
		// DealMsg_4_21.
		typeof(GameMsg).GetMethod("DealMsg_" + 4 + "_" + scmd, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameMsg.Self, new object[] { m });
	}

	static object[] B(params int[] v) => v.Select(x => (object)(byte)x).ToArray();

	[Fact]
	public void DealGivesThePlayerHisTilesThenHisPengTakesTwoFromTheHand()
	{
		Feed(10, B(1, 2, 3, 4, 5, 6, 0, 13, 10, 10, 10, 11, 12, 13, 14, 15, 16, 32, 33, 34, 5));
		Assert.Equal(2, run.currDeskData.CurrGameState);
		int[] hand = (int[])typeof(MJHelper).GetField("hand", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.mjHelper);
		// MJHelper's hand holds a count per tile value, so its sum is the number of tiles held.
		Assert.Equal(13, hand.Sum());
		Assert.Equal(3, hand[10]);
		Feed(21, B(1, 7, 10, 0)); // the player pengs the 10
		// The peng takes two of the three 10s from the hand, leaving 1.
		Assert.Equal(1, hand[10]);
		Assert.Equal("OPER_PENG:10", string.Join(" ", ((List<PlayerOper>)typeof(MJHelper).GetField("melds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.mjHelper)).Select(o => o.Oper + ":" + o.Pai)));
	}

	[Fact]
	public void ScoreSheetTakesEachSitesLineToItsPlayer()
	{
		Room.RoomList.Add(new RoomType { RoomIndex = 77, LimitCoin = { new Limit_RoomCoin { type = 0, limitMin = 1000 } } });
		Room.currRoomInfo.roomIndex = 77;
		// Coins 5000, 1500 and 1000 against the room's minimum of 1000; only the row of player 2
		// (1000 coins, -300) must end with "broke".
		Desk.Players[0].m_Coin0 = 5000; Desk.Players[1].m_Coin0 = 1500; Desk.Players[2].m_Coin0 = 1000;
		var seat = new server::TableSeat();
		seat.Hand.AddRange(new byte[] { 10, 10, 10, 11, 12, 13, 14, 15, 16, 32, 33, 34, 5, 5 });
		// Takes the winner's hand flags from the server's own scorer, so the sheet decodes the
		// same flags the server would send.
		long[] f = server::GameServer.Flags(seat, 5, null, false, 0);
		var body = new List<object>(B(3, 0)) { 100, 2, 0, 64, 0 };
		body.AddRange(B(0, 0, 0, 3));
		// Lines are sent for sites 2, 0, 1, so a row landing on the right player proves the client
		// matches lines by site, not by position.
		foreach (int site in new[] { 2, 0, 1 }) // not in site order
		{
			bool won = site == 1;
			body.AddRange(new object[] { (byte)site, (byte)0, 0L, site == 2 ? 200L : 0L, won ? 1L : 0L, (byte)0, won ? f[0] : 0L, won ? f[1] : 0L, won ? f[2] : 0L, (byte)0,
				won ? 400L : site == 2 ? -100L : -300L, 0L, (byte)9, (byte)9, (byte)0, (byte)0, (byte)0 });
		}
		Feed(50, body.ToArray());
		Assert.Equal(3, run.currDeskData.CurrGameState);
		// Runs frames for six seconds so the score sheet rows are created and filled before they
		// are read.
		for (var sw = System.Diagnostics.Stopwatch.StartNew(); sw.Elapsed.TotalSeconds < 6; Thread.Sleep(20)) Host.RunFrame();
		// One string per uiSfItem: its non-empty label texts joined by spaces, plus " broke" when
		// the private imgDafei sprite is enabled.
		var rows = run.GetComponentsInChildren<uiSfItem>(true).Select(r => string.Join(" ", r.GetComponentsInChildren<UILabel>(true).Select(l => l.text).Where(t => t != ""))
			+ (((UISprite)typeof(uiSfItem).GetField("imgDafei", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(r)).enabled ? " broke" : "")).ToArray();
		Assert.Matches("^P0 Sf_zimo Hu_PiHu +\\+1 .*Sf_GangQian 0 \\+400$", rows[0]);
		Assert.Matches("^P1 .*Sf_GangQian \\+200 -100$", rows[1]);
		Assert.Matches("^P2 .* -300 broke$", rows[2]);
	}
}
