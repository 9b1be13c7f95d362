/*
 * Runs full hands from the Play client against the fixture's server, with robots in the other
 * seats. LivePlay starts Play.dll as a child process with a data directory, writes command lines
 * to its standard input, and gathers stdout and stderr into one buffer. Until repeatedly asks for
 * a screen and waits for it to be printed in full. The tests queue rigged walls on the server so
 * the deals are known, then read both the screens and the server's tables and accounts. Server
 * settings changed by a test are put back in finally blocks, because the fixture is shared.
 */
extern alias server;
using System.Diagnostics;
using System.Text;
using Xunit;
using GameServer = server::GameServer;

// Play driven line by line, looking at the screen between lines (the table deals tiles to places the client shuffles).
sealed class LivePlay : IDisposable
{
	/// <summary>
	/// One Play process for the life of this object; Dispose ends it.
	/// </summary>
	readonly Process p;
	/// <summary>
	/// Collects both output streams; the async read handlers and Output both lock on it.
	/// </summary>
	readonly StringBuilder output = new();

	public LivePlay(string data)
	{
		// Standard input is redirected so commands can be sent line by line, and both output
		// streams are read into one buffer.
		var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "Game.Tests"), "Play"), "Play.dll"));
		psi.ArgumentList.Add("--data"); psi.ArgumentList.Add(data);
		p = Process.Start(psi);
		// The handlers run on reader threads, so each append takes the lock; a null Data marks the
		// end of that stream and is skipped.
		DataReceivedEventHandler add = (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		p.OutputDataReceived += add; p.ErrorDataReceived += add;
		p.BeginOutputReadLine(); p.BeginErrorReadLine();
	}

	public string Output { get { lock (output) return output.ToString(); } }

	/// <summary>
	/// Writes every line at once without waiting; Play reads and runs them in order.
	/// </summary>
	public void Do(params string[] lines) { foreach (string l in lines) p.StandardInput.WriteLine(l); }

	// Shows the screen every half second (after the line "each", if given) until it holds the text; returns that screen.
	public string Until(string text, int seconds = 60, string each = null)
	{
		// Each round counts the screens printed so far, optionally sends `each` and a short wait,
		// and then asks for `show`.
		for (var sw = Stopwatch.StartNew(); sw.Elapsed.TotalSeconds < seconds; Thread.Sleep(500))
		{
			// With n screens printed, shown is n + 1. The inner loop waits until an (n + 1)th
			// "\n--\n" appears, meaning the new screen has been printed in full. For example, 3
			// screens give shown 4, and the loop ends when Split returns 5 parts.
			int shown = Output.Split("== screen ==").Length;
			if (each != null) Do(each, "wait 0.2");
			Do("show");
			while (Output.Split("\n--\n").Length <= shown && sw.Elapsed.TotalSeconds < seconds) Thread.Sleep(50);
			string screen = PlayRunner.Screen(Output);
			if (screen.Contains(text)) return screen;
		}
		// Assert.Fail throws, so the return after it is never reached.
		Assert.Fail("no " + text + " on the screen:\n" + Output);
		return null;
	}

	// The path of a hand tile of the given value, as `show` prints it.
	public static string Tile(string screen, int value) =>
		"GameRun/" + screen.Split('\n').First(l => l.Trim().StartsWith("HandsPai0/") && l.EndsWith("= tile " + value)).Trim().Split(" = ")[0];

	public void Dispose()
	{
		// Sends quit and closes standard input, then waits up to 30 s before killing the process
		// tree.
		Do("quit");
		p.StandardInput.Close();
		if (!p.WaitForExit(30000)) p.Kill(true);
	}
}

// The mahjong table, played from Play against the stand-in server and its two players.
[Collection("Server")]
public class TableTests
{
	/// <summary>
	/// The shared server; its walls, hands per game, bot delay and start coins are changed by these
	/// tests and set back afterwards.
	/// </summary>
	readonly ServerFixture fixture;
	public TableTests(ServerFixture fixture) { this.fixture = fixture; }

	// A wall that deals and draws the given tiles first, then the rest of the set (or nothing more).
	static List<byte> Wall(bool rest, params byte[] first)
	{
		// Builds four of each kind, removes one copy of each given tile, then puts the given tiles
		// in front. Wall(false, 5, 5) is just [5, 5]. A tile given more often than it has copies
		// stays in front, and the extra Remove calls change nothing.
		var all = GameServer.Kinds.SelectMany(k => Enumerable.Repeat(k, 4)).ToList();
		foreach (byte p in first) all.Remove(p);
		return first.Concat(rest ? all : new List<byte>()).ToList();
	}

	static readonly string[] Sit = { "wait 6", "click UIFrmRoom sm_roomItem0", "wait 1", "click UIFrmRoomInfo sm_ok_click" };

	[Fact]
	public void SitChoosePiaoLiangdaoAndWinSelfDrawnThenPlayAHandToAnEmptyWall()
	{
		// The given tiles come in rows of 14, 13 and 13, then 6, 6 and 5, followed by the rest of
		// the set.
		fixture.Server.RigWalls.Enqueue(Wall(true, 10, 10, 10, 11, 12, 13, 14, 15, 16, 32, 33, 34, 5, 6,
			17, 35, 37, 39, 7, 11, 13, 15, 33, 38, 40, 18, 32,
			12, 14, 16, 34, 36, 38, 40, 17, 33, 35, 37, 39, 7,
			6, 6, 5));
		byte[] apart = { 5, 6, 7, 10, 12, 14, 16, 18, 32, 34, 36, 38, 40 };
		// 14 + 13 + 13 + 3 = 43 tiles and nothing more, so the second hand plays until the wall is
		// empty.
		fixture.Server.RigWalls.Enqueue(Wall(false, apart.Append((byte)11).Concat(apart).Concat(apart).Concat(new byte[] { 13, 15, 17 }).ToArray()));
		try
		{
			using var play = new LivePlay(PlayRunner.NewData());
			play.Do("wait 6", "click UIFrmSystem sm_shop_click", "wait 1", "click UIFrmShop/itemRoot/PrebShopItem(Clone)#2 BtnBuy_OnClick",
				"click UIFrmShopBuyItem btnAdd", "click UIFrmShopBuyItem btnBuyItem", "wait 1"); // two double cards for 1,000 coins
			play.Do(Sit.Skip(1).Select(l => l.Replace("roomItem0", "roomItem1")).ToArray()); // the second room's desks offer piao
			string table = play.Until("lbNick = Robot");
			var server = fixture.Server;
			// The account with the highest Uid is taken as this client's, since the fresh data
			// directory has just made a new guest.
			var me = server.Accounts.Values.OrderBy(a => a.Uid).Last();
			play.Until("currHave = 2", 30);
			play.Do("click uiJiabeiFrm sm_2_Click");
			play.Until("[UIPiaoFen]", 30);
			play.Do("click UIPiaoFen/3");
			Assert.Contains("lbNick = Guest", table);
			string dealt = play.Until("HandsPai0/pai(Clone)#13 = tile");
			play.Until("objBtnArr/btnLiangdao = Liangdao");
			play.Do("click uiGameOper sm_Liangdao_click", "wait 0.5", "click uiGameOper sm_Anpu_click", "wait 0.5");
			// Clicks the hand tile showing 6, as found on the dealt screen, until it appears as
			// the player's first discard.
			play.Until("DachuPai0/pai(Clone)#0 = tile 6", 30, "click " + LivePlay.Tile(dealt, 6));
			play.Until("objBtnArr/btnHu = Hu");
			play.Do("click uiGameOper sm_hu_click");
			string hu = play.Until("[uiHuPai]");
			play.Until("[uiSfItem]");
			play.Do("wait 4");
			string sheet = play.Until("[uiSfItem]");
			Assert.Contains("txtHuname[0] = Hu_PiHu", hu);
			Assert.Contains("jiabeiArr[0] = 2 strLoginTip10", play.Output); // the two double cards on the own panel
			Assert.Contains("lbNick = " + me.Nick + "\n  objItem[0]/txt00 = Sf_zimo Sf_LiangDao Hu_PiHu \n  objItem[0]/txt01 = +4000", sheet);
			Assert.Contains("objItem[1]/txt00 = Sf_Piao2\n  objItem[1]/txt01 = +2000", sheet);
			Assert.Contains("txtDefen = +6000", sheet);
			// Each of the other two seats shows -3000 on the sheet.
			Assert.Equal(2, sheet.Split("txtDefen = -3000").Length - 1);
			// 20,000 starting coins, minus 1,000 for the two cards, plus the +6,000 from the
			// sheet, gives 25,000.
			Assert.Equal(25000, me.Coins[0]);
			var desk = server.TableOf(me);
			// Clicks the last hand tile once a second, up to 90 times, until the desk has played
			// its second hand and is Over.
			for (int i = 0; i < 90 && !(desk.Hands == 2 && desk.Phase == server::Table.Over); i++) { play.Do("click GameRun/HandsPai0/pai(Clone)#13"); Thread.Sleep(1000); }
			play.Do("wait 5");
			string sheet2 = play.Until("[uiSfItem]");
			Assert.DoesNotContain("txt01 = +", sheet2);
			Assert.DoesNotContain("txt01 = -", sheet2);
			Assert.Equal(3, sheet2.Split("txtDefen = +0\n").Length - 1); // a drawn hand scores nothing, not the last hand's scores
			// The drawn hand leaves the coins at 25,000.
			Assert.Equal(25000, me.Coins[0]);
			PlayRunner.NoException(play.Output);
		}
		finally { fixture.Server.RigWalls.Clear(); }
	}

	[Fact]
	public void LeavingRefusedInAHandQuitAndBackAtTheTableThenAfterHandsContinueChangeTableWinTheDealtHandAndBackToTheHall()
	{
		var server = fixture.Server;
		// dealt holds 14 + 13 + 13 tiles. The first wall adds nine draws after them, the second
		// adds none, and the third starts with fourteen given tiles.
		byte[] apart = { 5, 6, 7, 10, 12, 14, 16, 18, 32, 34, 36, 38, 40 }, dealt = apart.Append((byte)11).Concat(apart).Concat(apart).ToArray();
		server.RigWalls.Enqueue(Wall(false, dealt.Concat(new byte[] { 13, 15, 17, 33, 35, 37, 39, 13, 15 }).ToArray()));
		server.RigWalls.Enqueue(Wall(false, dealt));
		server.RigWalls.Enqueue(Wall(false, new byte[] { 10, 10, 10, 11, 12, 13, 14, 15, 16, 32, 33, 34, 5, 5 }.Concat(apart).Concat(apart).ToArray()));
		// One hand per game and slower bots for this test; the finally block puts back 2 and 0.5.
		server.HandsPerGame = 1;
		server.BotDelay = 2;
		string data = PlayRunner.NewData();
		LivePlay play = null;
		try
		{
			play = new LivePlay(data);
			play.Do(Sit);
			play.Until("HandsPai0/pai(Clone)#13 = tile");
			play.Do("click uiBtnFunction sm_btnBack_click");
			Assert.Contains("strNoLeave", play.Until("[UIFrmGirlTips]"));
			var me = server.Accounts.Values.OrderBy(a => a.Uid).Last();
			var first = server.TableOf(me);
			play.Do("click UIFrmGirlTips sm_ok_click");
			play.Dispose(); // quit mid-hand: the server plays the seat until the player is back
			PlayRunner.NoException(play.Output);
			// Set to null before the new LivePlay is made, so a failing constructor does not leave
			// finally disposing the old, already disposed client.
			play = null;
			play = new LivePlay(data);
			// The restarted client uses the same data, and its first screen is expected to be the
			// table, with no room list.
			string back = play.Until("DachuPai0/pai(Clone)#0 = tile");
			Assert.DoesNotContain("[UIFrmRoom]", back);
			Assert.Same(first, server.TableOf(me));
			// Keeps discarding the last hand tile until the end-of-hand buttons appear; after
			// Ready the second hand is played the same way.
			play.Until("btnArr[0] = ", 60, "click GameRun/HandsPai0/pai(Clone)#13");
			play.Do("click uiMainOper sm_Ready_Click");
			play.Until("btnArr[0] = ", 60, "click GameRun/HandsPai0/pai(Clone)#13");
			// The first table has played both of its hands.
			Assert.Equal(2, first.Hands);
			// After Leave the player is seated at a new table, whose deal comes from the third
			// wall.
			play.Do("click uiMainOper sm_Leave_Click");
			play.Until("objBtnArr/btnHu = Hu");
			play.Do("click uiGameOper sm_hu_click");
			play.Until("[uiHuPai]");
			var second = server.TableOf(me);
			Assert.NotSame(first, second);
			// The old table is no longer in the server's list.
			Assert.DoesNotContain(first, server.Tables);
			Assert.Equal(1, second.Hands);
			Assert.True(second.Seats[0].Hu > 0); // the dealer's dealt winning hand was offered Hu and won
			Assert.Contains("btnArr[1] = ", play.Until("[uiSfItem]"));
			play.Do("click uiBtnFunction sm_btnBack_click"); // back to the hall while the score sheet is still up
			string hall = play.Until("[UIFrmSystem]");
			Assert.DoesNotContain("[uiGameOper]", hall);
			Assert.Null(server.TableOf(me));
			// Going back from the sheet removes the player from any table and sets the room index
			// to 0.
			Assert.Equal(0, me.RoomIndex);
			play.Do(Sit);
			// Checks that the sheet from the last table does not reappear at the new table.
			Assert.DoesNotContain("[uiSfItem]", play.Until("HandsPai0/pai(Clone)#12 = tile")); // the old sheet is gone at the next table
			PlayRunner.NoException(play.Output);
		}
		finally { play?.Dispose(); server.HandsPerGame = 2; server.BotDelay = 0.5; server.RigWalls.Clear(); }
	}

	[Fact]
	public void ChatLookAtAPlayerThrowItemsScreenshotAnd3D()
	{
		var server = fixture.Server;
		string data = PlayRunner.NewData();
		using (var play = new LivePlay(data))
		{
			play.Do(Sit);
			play.Until("lbNick = Robot");
			play.Do("click UIFrmGameChat ShowChatPanel", "set UIFrmGameChat/Input_Chat hello desk", "click UIFrmGameChat btnSend",
				"click UIFrmGameChat ShowChatPanel", "set UIFrmGameChat/Input_Chat  ", "click UIFrmGameChat btnSend");
			string chat = play.Until("hello desk");
			Assert.Equal(2, chat.Split('\n').Count(l => l.EndsWith("hello desk"))); // the bubble and the history; the empty text sent nothing
			play.Do("click UIFrmGameChat Begin_RecordSound");
			play.Until("strVipChat"); // voice chat is for VIP players
			play.Until("HandsPai0/pai(Clone)#13 = tile");
			play.Do("click uiUserinfo/userArr[1] sm_userClick");
			string card = play.Until("[uiUserfrm]");
			Assert.Contains("txtNick = Robot", card);
			play.Do("click uiUserfrm sm_flower_click");
			Assert.Contains("[UIFrmShopBuyItem]", play.Until("[UIFrmShopBuyItem]"));
			play.Do("click uiBtnFunction sm_pic_click", "wait 1", "click uiBtnFunction sm_3d_click", "wait 1");
			play.Until("[uiBtnFunction]");
			// The screenshot button wrote a .png file into the data directory.
			Assert.NotEmpty(Directory.GetFiles(data, "*.png"));
			PlayRunner.NoException(play.Output);
		}
		var me = server.Accounts.Values.OrderBy(a => a.Uid).Last();
		server.BotDelay = 0.05; // the hand quit mid-way is played out by the server, so the next start is in the hall
		// Polls up to 150 times at 200 ms (about 30 s) until the server shows the player at no
		// table.
		for (int i = 0; i < 150 && server.TableOf(me) != null; i++) Thread.Sleep(200);
		server.BotDelay = 0.5;
		// Sets the server-side account directly: item counts for keys 5, 4 and 6, and VIP, before
		// the client logs in again.
		me.Bag[5] = 2; me.Bag[4] = 1; me.Bag[6] = 1; me.Vip = 1000;
		using (var play = new LivePlay(data))
		{
			play.Do(Sit);
			play.Until("HandsPai0/pai(Clone)#13 = tile");
			play.Do("click UIFrmGameChat Begin_RecordSound", "wait 2", "click UIFrmGameChat End_RecordSound"); // VIP: silence recorded, uploaded, 3_11 to the desk, played back
			// Waits up to 10 s for the upload line to show in the output.
			for (int i = 0; i < 20 && !play.Output.Contains("www.bytes="); i++) Thread.Sleep(500);
			Assert.Contains("/Voice/" + me.Uid + "_", play.Output);
			Assert.Contains(server.Voices.Keys, k => k.StartsWith(me.Uid + "_"));
			var robot = server.TableOf(me).Seats[1].Acc;
			play.Until("[uiUserfrm]", 30, "click uiUserinfo/userArr[1] sm_userClick");
			play.Do("click uiUserfrm sm_flower_click", "wait 1", "click uiUserinfo/userArr[1] sm_userClick", "wait 1", "click uiUserfrm sm_nospeak_click", "wait 2",
				"click uiUserinfo/userArr[1] sm_userClick", "wait 1", "click uiUserfrm sm_egg_click", "wait 4"); // the egg's frames play and end
			// Waits up to 10 s for items 4 and 6 to leave the bag; item 5 goes from 2 to 1.
			for (int i = 0; i < 20 && (me.Bag.ContainsKey(4) || me.Bag.ContainsKey(6)); i++) Thread.Sleep(500);
			Assert.False(me.Bag.ContainsKey(6));
			Assert.Equal(1, me.Bag[5]);
			Assert.False(me.Bag.ContainsKey(4));
			Assert.True(robot.Extra.ContainsKey("muted"));
			PlayRunner.NoException(play.Output);
		}
		// A new guest now starts with no coins; 20,000 is put back in finally.
		server.StartCoins = 0;
		try
		{
			using var poor = new LivePlay(PlayRunner.NewData());
			poor.Do(Sit);
			poor.Until("[UIFrmPayOne]"); // too few coins for the room: the quick recharge opens, no seat is taken
			Assert.Null(server.TableOf(server.Accounts.Values.OrderBy(a => a.Uid).Last()));
			PlayRunner.NoException(poor.Output);
		}
		finally { server.StartCoins = 20000; }
	}

	[Fact]
	public void CreateAPrivateRoomThenJoinItByNumber()
	{
		var server = fixture.Server;
		// Opens the fourth room entry; the owner then adds to the base and creates a desk.
		string[] charter = { "wait 6", "click UIFrmRoom sm_roomitem3", "wait 1" };
		using var owner = new LivePlay(PlayRunner.NewData());
		owner.Do(charter.Concat(new[] { "click UIFrmCharteredRoom btnAdd1OnClick", "click UIFrmCharteredRoom btnCreate1OnClick" }).ToArray());
		string tip = owner.Until("strCreateDeskTip");
		// Single requires exactly one table with a positive number, so it throws if any other
		// private desk remains.
		var desk = server.Tables.Single(t => t.Pwd > 0);
		Assert.Contains("strCreateDeskTip " + desk.Pwd, tip);
		// The created desk's stake is twice the first room's DiJin.
		Assert.Equal(2 * server.Rooms[0].DiJin, desk.Stake);
		using var guest = new LivePlay(PlayRunner.NewData());
		guest.Do(charter.Concat(new[] { "click UIFrmCharteredRoom btnFindOnClick", "wait 1" }).ToArray());
		// Types each digit of 99999 on the number pad and then presses OK, expecting no desk to
		// match.
		guest.Do("99999".Select(d => "click UIFrmInputNum sm_" + d + "_click").Append("click UIFrmInputNum sm_ok_click").ToArray());
		Assert.Contains("no desk has the number 99999", guest.Until("[UIFrmGirlTips]"));
		guest.Do("click UIFrmGirlTips sm_ok_click", "wait 1", "click UIFrmCharteredRoom btnFindOnClick", "wait 1");
		guest.Do(desk.Pwd.ToString().Select(d => "click UIFrmInputNum sm_" + d + "_click").Append("click UIFrmInputNum sm_ok_click").ToArray());
		string found = guest.Until("[UIFrmFindDesk]");
		Assert.Contains("lbDijing = " + desk.Stake + "\n", found);
		Assert.Contains("lbHost = " + desk.Seats[0].Acc.Nick + "\n", found);
		Assert.Matches("lbMenkan = .+\n", found);
		guest.Do("click UIFrmFindDesk btnEnterOnClick");
		guest.Until("HandsPai0/pai(Clone)#13 = tile", 60);
		owner.Until("HandsPai0/pai(Clone)#13 = tile", 30);
		// Both humans hold seats at the desk.
		Assert.Equal(2, desk.Seats.Count(s => !s.Bot));
		PlayRunner.NoException(owner.Output);
		PlayRunner.NoException(guest.Output);
	}

	[Fact]
	public void PengAndGangOnDiscardsThenTheLastScoreSheetAgain()
	{
		var server = fixture.Server;
		// Clears leftover walls so the wall below deals this hand.
		server.RigWalls.Clear();
		// Rows of 14, 13 and 13 given tiles, then four draws, with nothing after them.
		server.RigWalls.Enqueue(Wall(false, 5, 5, 6, 6, 6, 10, 12, 14, 16, 32, 36, 40, 7, 18,
			11, 11, 11, 13, 13, 13, 15, 15, 15, 33, 33, 33, 17,
			12, 12, 12, 14, 14, 14, 16, 16, 16, 34, 34, 38, 38,
			5, 6, 17, 39));
		using var play = new LivePlay(PlayRunner.NewData());
		play.Do(Sit);
		string dealt = play.Until("HandsPai0/pai(Clone)#13 = tile");
		play.Until("DachuPai0/pai(Clone)#0 = tile 7", 30, "click " + LivePlay.Tile(dealt, 7));
		play.Until("objBtnArr/btnPeng = Peng");
		play.Do("click uiGameOper sm_peng_click");
		var desk = server.TableOf(server.Accounts.Values.OrderBy(a => a.Uid).Last());
		play.Until("DachuPai0/pai(Clone)#1 = tile 18", 30, "click " + LivePlay.Tile(dealt, 18));
		// The server records the pair (7, 5) for the player's peng of the discarded 5.
		Assert.Contains((7, (byte)5), desk.Seats[0].Melds);
		play.Until("objBtnArr/btnGang = Gang");
		play.Do("click uiGameOper sm_gang_click");
		string melds = play.Until("CpgPai0/pai(Clone)#6 = tile 6");
		Assert.Contains((8, (byte)6), desk.Seats[0].Melds);
		// The gang on a discard credits the player with twice the desk's stake.
		Assert.Equal(2 * desk.Stake, desk.Seats[0].Gang);
		Assert.Contains("CpgPai0/pai(Clone)#0 = tile 5", melds);
		// Discards the first and the last hand tile every half second, up to 60 times, until the
		// hand is Over.
		for (int i = 0; i < 60 && desk.Phase != server::Table.Over; i++) { play.Do("click GameRun/HandsPai0/pai(Clone)#0", "click GameRun/HandsPai0/pai(Clone)#13"); Thread.Sleep(500); }
		string sheet = play.Until("Sf_GangQian\n  objItem[2]/txt01 = +200");
		// After the sheet closes, the zhanji button shows the last sheet again with the same +200
		// line.
		play.Do("wait 12", "click uiBtnFunction sm_zhanji_click", "wait 2");
		Assert.Contains("objItem[2]/txt01 = +200", play.Until("[uiSfItem]"));
		PlayRunner.NoException(play.Output);
	}
}
