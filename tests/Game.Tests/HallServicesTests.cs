/*
 * Runs the Play client as a console session against the shared test server for each hall feature
 * and reads back what it printed. Each test starts Play from a new data directory, which gives a
 * new guest account. Screens cuts the console output into the text of each "show" command, and
 * Guest maps the printed guest nickname back to the server's account record. The assertions
 * compare those screens with server state read under the server's lock.
 */
extern alias server;
using Xunit;
using Acct = server::Account;

// Exit, ranking, notices, settings, invite, horn, web pages; a new guest each, through Play's console.
[Collection("Server")]
public class HallServicesTests
{
	readonly ServerFixture fixture;
	public HallServicesTests(ServerFixture fixture) { this.fixture = fixture; }

	/// <summary>
	/// Each dump starts after an "== screen ==" line and ends at a "--" line, and Skip(1) drops the
	/// output before the first one. E.g. "log\n== screen ==\nA\n--\nx== screen ==\nB\n--\n" gives
	/// ["A", "B"].
	/// </summary>
	static string[] Screens(string output) => output.Split("== screen ==\n").Skip(1).Select(s => s.Split("\n--\n")[0]).ToArray();

	Acct Guest(string output)
	{
		// Takes the first line containing "nickName = Guest" and parses the text after "Guest" as
		// the uid. E.g. "  nickName = Guest100042" gives 100042, which is the key into Accounts.
		string nick = output.Split('\n').First(l => l.Contains("nickName = Guest")).Split("Guest")[1];
		// Accounts is shared with the running server, so it is read under Server.Lock.
		lock (fixture.Server.Lock) return fixture.Server.Accounts[int.Parse(nick)];
	}

	[Fact]
	public void ExitOffersThePackThenQuitsAndEscapeDoesTheSameInTheEditor()
	{
		string data = PlayRunner.NewData();
		// Exit first offers the pack. Closing it reaches the exit frame, relogin shows the login
		// frame, and a second exit goes straight to UIFrmExit. The run then visits the bank and
		// rooms before exiting for good.
		string o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_exit_click", "wait 1", "show", "click UIFrmLibaoDl close_click", "wait 1", "show",
			"click UIFrmExit sm_btnRelogin_click", "wait 1", "show", "click UIFrmLogin sm_close_click", "click UIFrmSystem sm_exit_click", "wait 1", "show",
			"click UIFrmExit sm_btnClose_click", "click UIFrmSystem sm_bank_click", "click UIFrmBank sm_close_click", "click UIFrmRoom sm_roomItem0", "wait 1",
			"click UIFrmRoomInfo sm_close_click", "click UIFrmRoom sm_roomItem1", "wait 1", "show", // the room list stays under the closed frames
			"click UIFrmSystem sm_exit_click", "wait 1", "click UIFrmExit sm_btnExit_click", "wait 1", "show");
		string[] s = Screens(o);
		// There are six show commands but only five screens, because the show after
		// sm_btnExit_click never prints once the client has exited.
		Assert.Equal(5, s.Length);
		Assert.Contains("txtDes[0] = exit pack", s[0]);
		Assert.Contains("[UIFrmExit]", s[1]);
		Assert.Contains("txtName = " + Guest(o).Name, s[2]);
		Assert.Contains("[UIFrmExit]", s[3]);
		Assert.DoesNotContain("[UIFrmLibaoDl]", s[3]);
		Assert.Contains("[UIFrmRoomInfo]", s[4]);
		PlayRunner.NoException(o);

		// Uses the same data directory, now as the WindowsEditor platform: Escape must open the
		// same pack-then-exit chain that the exit button did.
		o = PlayRunner.RunOn("WindowsEditor", data, "wait 6", "key Escape", "wait 1", "show", "click UIFrmLibaoDl close_click", "wait 1", "show",
			"click UIFrmExit sm_btnExit_click", "wait 1", "show");
		s = Screens(o);
		// There are three shows and two screens; again the show after exiting prints nothing.
		Assert.Equal(2, s.Length);
		Assert.Contains("[UIFrmLibaoDl]", s[0]);
		Assert.Contains("[UIFrmExit]", s[1]);
	}

	[Fact]
	public void RankingListsRankAccountsByCoinsBeansMembershipAndCharm()
	{
		lock (fixture.Server.Lock)
		{
			Acct rich = fixture.Server.NewAccount();
			(rich.Name, rich.PwdHash, rich.Nick) = ("rich", "x", "Rich");
			// 1L << 40 (1,099,511,627,776) in slots 0, 3 and 6 sorts this account above ordinary
			// balances on the tabs ranked by those slots. Slot 1 stays 0.
			rich.Coins = new long[] { 1L << 40, 0, 0, 1L << 40, 0, 0, 1L << 40 };
		}
		string o = PlayRunner.Run(PlayRunner.NewData(), "wait 6", "click UIFrmSystem sm_PaiHang_click", "wait 1", "show",
			"click UIFrmPaiHang btnLadouRank", "wait 1", "show", "click UIFrmPaiHang btnLevelRank", "wait 1", "show", "click UIFrmPaiHang btnCharmRank", "wait 1", "show");
		string[] s = Screens(o);
		Acct me = Guest(o);
		for (int tab = 0; tab < 4; tab++)
		{
			// Maps each tab to a coin slot: tab 0 uses slot 0, tab 1 slot 1, tab 2 slot 6 and tab
			// 3 slot 3. The lbval label keys below follow the same order.
			int coin = new[] { 0, 1, 6, 3 }[tab];
			List<Acct> order;
			// Recomputes the expected order from server state: only accounts with a password hash,
			// highest slot value first, with ties going to the higher uid.
			lock (fixture.Server.Lock) order = fixture.Server.Accounts.Values.Where(a => a.PwdHash != null).OrderByDescending(a => a.Coins[coin]).ThenByDescending(a => a.Uid).ToList();
			// myrank is 1-based, hence IndexOf plus one.
			Assert.Contains("myrank = " + (order.IndexOf(me) + 1), s[tab]);
			Assert.Contains("lbval = " + new[] { "strCoinRank", "strVipRank", "strMenRank", "strCharmRank" }[tab], s[tab]);
			// The top row shows the value of the tab's slot, except on tab 2, where it shows a
			// membership name instead of a number.
			Assert.Contains("lbrank = 1\n  lbnick = " + order[0].Nick + "\n  lbval = " + (tab == 2 ? "LevelNameList_5strHuiYuan" : order[0].Coins[coin].ToString()), s[tab]);
		}
		// On the coin tab, the guest's own row pairs its nick with 20000.
		Assert.Contains("lbnick = " + me.Nick + "\n  lbval = 20000", s[0]);
		PlayRunner.NoException(o);
	}

	[Fact]
	public void NoticesFrameOpensEmptyAndClosesToTheHall()
	{
		string o = PlayRunner.Run(PlayRunner.NewData(), "wait 6", "click UIFrmSystem sm_sysmsg_click", "wait 1", "click UIFrmSysMsg sm_click_My", "show",
			"click UIFrmSysMsg sm_close_click", "wait 1", "show");
		string[] s = Screens(o);
		// The frame opens on toggle 0 with no notice items listed.
		Assert.Contains("[UIFrmSysMsg]\n  toggle0 = True", s[0]);
		Assert.DoesNotContain("SYSNoticeItem", s[0]);
		Assert.DoesNotContain("UIFrmSysMsg", s[1]);
		Assert.Contains("[UIFrmRoom]", s[1]);
		PlayRunner.NoException(o);
	}

	[Fact]
	public void SettingsPersistInGamesetAcrossARestartAndHelpShowsRulesAndFaq()
	{
		string data = PlayRunner.NewData();
		string o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_set_click", "wait 1", "set UIFrmSeting/MusicSlider 0.3", "click UIFrmSeting MusicSliderChange",
			"click UIFrmSeting/SoundMuteIco", "click UIFrmSeting SoundMuteIcoOnClick", "click UIFrmSeting btnHelpOnClick", "show",
			"set UIFrmSeting/ToggleType[0] false", "set UIFrmSeting/ToggleType[2] true", "click UIFrmSeting ToggleTypeOnClick", "show", "click UIFrmSeting btnCloseOnClick");
		string[] s = Screens(o);
		Assert.Contains("lbContent = RuleText", s[0]);
		Assert.Contains("lbContent = FAQText", s[1]);
		// Settings are saved as JSON in the gameset file in the data directory, and the 0.3 slider
		// value is stored as the integer 30.
		Assert.Contains("\"SountMute\":1,\"MusicVoice\":30", File.ReadAllText(Path.Combine(data, "gameset")));
		// A second run on the same data reads gameset back. Music 0.3 and the sound mute survive,
		// while the untouched sound slider shows 0.5.
		o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_set_click", "wait 1", "show");
		Assert.Contains("MusicSlider = 0.3\n  MusicMuteIco = False\n  SoundSlider = 0.5\n  SoundMuteIco = True", PlayRunner.Screen(o));
		PlayRunner.NoException(o);
	}

	[Fact]
	public void InviteFetchesTheQrPictureOfTheAccount()
	{
		string o = PlayRunner.Run(PlayRunner.NewData(), "wait 6", "click UIFrmSystem sm_yaoqing_click", "wait 2", "show");
		Assert.Contains("[UIFrmYaoQing]", PlayRunner.Screen(o));
		Assert.DoesNotContain("strMissConnaction", o);
		// InviteAsked holds the uids the server was asked about, so finding the guest's uid there
		// shows the request reached it.
		lock (fixture.Server.Lock) Assert.Contains(Guest(o).Uid, fixture.Server.InviteAsked);
		PlayRunner.NoException(o);
	}

	[Fact]
	public void HornGoesToEveryClientAndIntoTheHistoryAndWithoutOneTheShopOpens()
	{
		string a = PlayRunner.NewData();
		// With an empty bag, sending a horn opens the shop's horn purchase frame instead.
		string o = PlayRunner.Run(a, "wait 6", "click UIFrmLaba TestBtnClick", "wait 1", "set UIfrmSendLaba/inputLaba hi", "click UIfrmSendLaba btnSendLaba", "wait 1", "show");
		Assert.Contains("[UIFrmShopBuyItem]\n  lbName = Horn", PlayRunner.Screen(o));
		Acct me = Guest(o);
		// Gives the account four of item 1 before the next run, which the send frame then shows as
		// its horn count.
		lock (fixture.Server.Lock) me.Bag[1] = 4;
		// A second client runs at the same time and stays longer, so it is still connected when
		// the horn is sent and must show it in its history.
		var other = System.Threading.Tasks.Task.Run(() => PlayRunner.Run(PlayRunner.NewData(), "wait 12", "click UIFrmLaba onSelect", "wait 1", "show"));
		o = PlayRunner.Run(a, "wait 6", "click UIFrmLaba TestBtnClick", "wait 1", "show", "set UIfrmSendLaba/inputLaba hello all", "click UIfrmSendLaba btnSendLaba",
			"wait 1", "show", "click UIFrmLaba onSelect", "wait 1", "show", "click UIFrmLaba TestBtnClick", "wait 1", "set UIfrmSendLaba/inputLaba two",
			"click UIfrmSendLaba btnSendLaba", "wait 12", "click UIFrmLaba TestBtnClick", "wait 1", "set UIfrmSendLaba/inputLaba three", "click UIfrmSendLaba btnSendLaba", "wait 1", "show");
		string[] s = Screens(o);
		Assert.Contains("lblabaNum = strNiYou 4", s[0]);
		Assert.DoesNotContain("UIfrmSendLaba", s[1]);
		Assert.Contains("lbMsg = hello all\n  lbName = [00ff00]" + me.Nick + ":[-]", s[1]);
		// The history entry carries the sender's nick, an hh:mm time and the text.
		Assert.Matches("\\[LabaItem\\]\\n  nick = " + me.Nick + ":\\n  time = \\d\\d:\\d\\d\\n  lbsms = hello all", s[2]);
		Assert.Contains("lbMsg = two\n", s[3]);
		// Three horns were sent ("hello all", "two" and "three"), so the four given become one.
		lock (fixture.Server.Lock) Assert.Equal(1, me.Bag[1]);
		Assert.Contains("lbsms = hello all", PlayRunner.Screen(other.Result));
		PlayRunner.NoException(o);
	}

	[Fact]
	public void ActivityExchangeAndAdvertOpenTheirAddresses()
	{
		string o = PlayRunner.Run(PlayRunner.NewData(), "wait 6", "show", "click UIFrmAds sm_ads_click", "click UIFrmSystem sm_active_click", "click UIFrmSystem sm_convert_click", "wait 1");
		Assert.Contains("[UIFrmAds]", PlayRunner.Screen(o));
		int uid = Guest(o).Uid;
		foreach (int kind in new[] { 0, 1, 2 })
			Assert.Matches("OpenURL: http://127.0.0.1:18080/Active_Url\\?arr0=" + uid + "&arr1=1&arr2=1&arr3=\\d+&arr4=[0-9a-f]{32}&arr5=" + kind + "&arr6=2\n", o);
		PlayRunner.NoException(o);
	}
}
