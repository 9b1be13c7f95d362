/*
 * Covers money features end to end through the Play client: bank deposits and withdrawals with the
 * safe-box password, shop purchases, using bag items, relief, the VIP gift, tiger coins and tasks.
 * Each test checks the server's account afterwards. Keys, Pwd and Lines build the command lists: a
 * number typed on the keypad, a password entry, and a flat list made from mixed strings and
 * arrays. A run that reuses a data directory comes back as the same account, so it sees changes
 * made by an earlier run or written straight into the account.
 */
extern alias server;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using Acct = server::Account;

// Safe box, shop, bag, relief, VIP gift, tiger coins, tasks and daily tasks, from Play.
[Collection("Server")]
public class MoneyTests
{
	readonly ServerFixture fixture;
	/// <summary>
	/// The balance sums below assume every guest starts with 20000 coins.
	/// </summary>
	public MoneyTests(ServerFixture fixture) { this.fixture = fixture; fixture.Server.StartCoins = 20000; }

	/// <summary>
	/// Parses the uid from the printed guest nickname and returns that server account.
	/// </summary>
	Acct Me(string output) => fixture.Server.Accounts[int.Parse(Regex.Match(output, @"nickName = Guest(\d+)").Groups[1].Value)];

	/// <summary>
	/// Keys("35") gives clicks on sm_3_click and sm_5_click, then sm_ok_click and a wait of 1.
	/// </summary>
	static string[] Keys(string number) => number.Select(d => "click UIFrmInputNum sm_" + d + "_click").Append("click UIFrmInputNum sm_ok_click").Append("wait 1").ToArray();

	static string[] Pwd(string pwd) => new[] { "set UIFrmInputPwd/txtVal " + pwd, "click UIFrmInputPwd sm_ok_click", "wait 1" };

	/// <summary>
	/// Lines("a", new[] { "b", "c" }) gives a, b, c; any part that is neither a string nor a string
	/// array fails the cast.
	/// </summary>
	static string[] Lines(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

	[Fact]
	public void DepositWithdrawAndSafeBoxPassword()
	{
		string data = PlayRunner.NewData();
		// Deposits 5000. It then types 3500, deletes back to 3 and adds 000 to deposit 3000.
		// Typing 99999 without OK shows 12000, the amount then in hand. Confirming an empty entry
		// throws a FormatException. Afterwards the password is changed, a wrong one is refused,
		// and the right one ends with all 20000 back in hand.
		string o = PlayRunner.Run(data, Lines("wait 6", "click UIFrmSystem sm_bank_click", "click UIFrmBank sm_btnIn_click", Keys("5000"), "show",
			"click UIFrmBank sm_btnIn_click", Keys("3500"), "show", "click UIFrmInputNum sm_del_click", "click UIFrmInputNum sm_del_click",
			"click UIFrmInputNum sm_del_click", Keys("000"), "show", "click UIFrmBank sm_btnIn_click", Keys("99999").SkipLast(2).ToArray(), "show",
			Enumerable.Repeat("click UIFrmInputNum sm_del_click", 5).ToArray(), "click UIFrmInputNum sm_ok_click",
			"click UIFrmInputNum sm_close_click", "click UIFrmSystem sm_bank_click", "click UIFrmBank sm_setpwd_click", Pwd("ab"), Pwd("secret1"), "click UIFrmBank sm_setpwd_click", Pwd("secret1"),
			Pwd("secret2"), "click UIFrmBank sm_btnOut_click", Pwd("wrong99"), "show", "click UIFrmGirlTips sm_ok_click", "click UIFrmSystem sm_bank_click", "click UIFrmBank sm_btnOut_click",
			Pwd("secret2"), "show"));
		string[] screens = o.Split("== screen ==");
		Assert.Contains("lbHaveCoin = 15,000\n  lbBankCoin = 5,000", screens[1]);
		Assert.Contains("lbVal = 3500", screens[2]);
		Assert.Contains("lbHaveCoin = 12,000\n  lbBankCoin = 8,000", screens[3]);
		Assert.Contains("lbVal = 12000", screens[4]);
		// The empty confirm throws on purpose, so this run is not checked with NoException.
		Assert.Contains("FormatException", o);
		Assert.Contains("lbMsg = strSafeBoxTip17", screens[5]);
		Assert.Contains("lbHaveCoin = 20,000\n  lbBankCoin = 0", screens[6]);
		Acct a = Me(o);
		// Coins[0] is the coins in hand, Coins[2] the bank, and BankPwd the hash of secret2.
		Assert.Equal((20000L, 0L, MessageDate.JalrevexPwdMd5("secret2")), (a.Coins[0], a.Coins[2], a.BankPwd));

		// Set directly on the server's account, so the next run on the same data starts with
		// 1,000,000 in hand.
		a.Coins[0] = 1000000;
		// After the 600000 deposit and the 100000 withdrawal, the hand holds 500000 and the bank
		// 500000. Asking for 550000 then ends at 950000 and 50000, so 450000 moved.
		o = PlayRunner.Run(data, Lines("wait 6", "click UIFrmSystem sm_bank_click", "click UIFrmBank sm_btnIn_click", Keys("600000"),
			"click UIFrmBank sm_btnOut_click", Pwd("secret2"), Keys("100000"), "show", "click UIFrmInputNum sm_close_click",
			"click UIFrmSystem sm_bank_click", "click UIFrmBank sm_btnOut_click", Pwd("secret2"), Keys("550000"), "show"));
		screens = o.Split("== screen ==");
		Assert.Contains("lbVal = 100000", screens[1]);
		Assert.Contains("lbHaveCoin = 950,000\n  lbBankCoin = 50,000", screens[2]);
		Assert.Equal((950000L, 50000L), (a.Coins[0], a.Coins[2]));
		PlayRunner.NoException(o);
	}

	[Fact]
	public void BuyInTheShopThenEquipACarFromTheBag()
	{
		string data = PlayRunner.NewData();
		// Shop rows are addressed by the clone name plus a #index suffix.
		const string Row = "UIFrmShop/itemRoot/PrebShopItem(Clone)#";
		// Buys row 0 with the quantity raised twice to 3, for 3000 in all. It then tries row 3,
		// which the server answers with ret 101, and no item 20 is given.
		string o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_shop_click", "wait 1", "click " + Row + "0 BtnBuy_OnClick",
			"click UIFrmShopBuyItem btnAdd", "click UIFrmShopBuyItem btnAdd", "show", "click UIFrmShopBuyItem btnBuyItem", "wait 1", "show",
			"click UIFrmSystem sm_shop_click", "click " + Row + "3 BtnBuy_OnClick", "click UIFrmShopBuyItem btnBuyItem", "wait 1");
		string[] screens = o.Split("== screen ==");
		Assert.Contains("lbAllPrice = 3000coinNameList_0", screens[1]);
		Assert.Contains("lbName = Horn  x3", screens[2]);
		Assert.Contains("ret = 101", o);
		Acct a = Me(o);
		// 20000 - 3000 = 17000.
		Assert.Equal((17000L, 3, false), (a.Coins[0], a.Bag[1], a.Bag.ContainsKey(20)));
		PlayRunner.NoException(o);

		// The second run starts with 117000 coins and 100 in slot 1. Mute from the second shop tab
		// costs 10 of slot 1, and the car costs 50000, giving 67000 and 90.
		a.Coins[0] += 100000;
		a.Coins[1] = 100;
		o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_shop_click", "wait 1", "set UIFrmShop/UIShopType[0] False",
			"set UIFrmShop/UIShopType[1] True", "wait 1", "click " + Row + "0 BtnBuy_OnClick", "show", "click UIFrmShopBuyItem btnBuyItem", "wait 1", "show",
			"click UIFrmSystem sm_shop_click", "set UIFrmShop/UIShopType[1] False", "set UIFrmShop/UIShopType[0] True", "wait 1",
			"click " + Row + "3 BtnBuy_OnClick", "click UIFrmShopBuyItem btnBuyItem", "wait 1", "show", "click UIFrmSystem sm_PlayerClick",
			"click UIFrmPlayerinfo sm_Bag_click", "click UIFrmBagItem/bagItemRoot/bagItemPrfb(Clone)#2 SelectItem", "click UIFrmBagItem btnUseOnClick",
			"wait 1", "show");
		screens = o.Split("== screen ==");
		Assert.Contains("lbName = Mute\n", screens[1]);
		Assert.Contains("lbMyCoin = strNiHaiYou 100 coinNameList_1", screens[1]);
		Assert.Contains("lbName = Mute  x1", screens[2]);
		Assert.Contains("lbName = Car  x1", screens[3]);
		Assert.Contains("lbItemInfo = strBagCarUse", screens[4]);
		// Bag[20] holds the car's expiry as Unix seconds, which the screen shows as a local date.
		string until = DateTimeOffset.FromUnixTimeSeconds(a.Bag[20]).LocalDateTime.ToString("yyyy-MM-dd");
		Assert.Contains("carTime = strCarTime " + until, screens[4]);
		Assert.Equal((67000L, 90L, 1, (short)20), (a.Coins[0], a.Coins[1], a.Bag[4], a.Car));
		PlayRunner.NoException(o);

		// A fresh run on the same data still shows that expiry.
		o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_PlayerClick", "show");
		Assert.Contains("carTime = strCarTime " + until, PlayRunner.Screen(o));
	}

	[Fact]
	public void ReliefIsGrantedOnceWhenShortOfCoins()
	{
		// TryAdd keeps any pay-config handler already registered under this key.
		fixture.Server.WebHandlers.TryAdd(("URL_PayConfig", null), r => "<root><list><opmoney rmb=\"6\" st=\"6\" kefu=\"tel\" coin=\"60000\" coindes=\"60000\" cointype=\"0\" idx=\"0\" val=\"60000\" val2=\"-1\" sb=\"0\"/></list></root>");
		// One round moves all coins in hand to the bank and tries room 0, which opens UIFrmPayOne;
		// closing that grants relief. In the second round the 2000 granted is deposited and the
		// second request is refused, leaving 0 in hand and 22000 in the bank.
		string[] broke = { "click UIFrmSystem sm_bank_click", "click UIFrmBank sm_btnIn_click", "click UIFrmInputNum sm_9_click", "click UIFrmInputNum sm_9_click",
			"click UIFrmInputNum sm_9_click", "click UIFrmInputNum sm_9_click", "click UIFrmInputNum sm_9_click", "click UIFrmInputNum sm_ok_click", "wait 1",
			"click UIFrmSystem sm_shop_click", "click UIFrmShop btnClose", "click UIFrmRoom sm_roomItem0", "wait 1", "click UIFrmRoomInfo sm_ok_click", "wait 2",
			"show", "click UIFrmPayOne sm_close", "wait 1", "show", "click UIFrmGirlTips sm_ok_click" };
		string o = PlayRunner.Run(PlayRunner.NewData(), Lines("wait 6", broke, broke));
		string[] screens = o.Split("== screen ==");
		Assert.Contains("[UIFrmPayOne]", screens[1]);
		Assert.Contains("lbMsg = strGetDiBao 2000", screens[2]);
		Assert.Contains("[UIFrmPayOne]", screens[3]);
		Assert.Contains("lbMsg = strGetDiBaoOver", screens[4]);
		Acct a = Me(o);
		Assert.Equal((0L, 22000L), (a.Coins[0], a.Coins[2]));
	}

	[Fact]
	public void VipGiftAndTigerCoins()
	{
		string data = PlayRunner.NewData();
		// Shows the VIP frame's second tab. With nothing earned, the tiger claim reports nothing
		// to claim and the coins stay at 20000.
		string o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_vip_click", "wait 1", "set UIFrmVipPrize/mUIToggle[0] False",
			"set UIFrmVipPrize/mUIToggle[1] True", "show", "click UIFrmSystem sm_Tiger_click", "show", "click UIFrmTiger sm_GetCoin_click", "wait 1", "show");
		string[] screens = o.Split("== screen ==");
		Assert.Contains("mLbText[0] = VIP2_0", screens[1]);
		Assert.Contains("lbinfo[2] = KingHuDesc_6", screens[2]);
		Assert.Contains("lbMsg = no tiger coins to claim", screens[3]);
		Acct a = Me(o);
		Assert.Equal(20000L, a.Coins[0]);

		(a.Vip, a.VipPrizeCount, a.KingHuKg, a.KingHuCount) = (6000, 1, 25, 1);
		// With Vip 6000, one prize count and 25 kg of tiger coins, the gift pays 10000 coins and 2
		// of item 1 once, and a second claim is refused. The tiger claim pays 25,000, so 20000 +
		// 10000 + 25000 = 55000.
		o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_vip_click", "wait 1", "click UIFrmVipPrize btnPrizeOnClick", "wait 1", "show",
			"click UIFrmVipPrize btnPrizeOnClick", "wait 1", "show", "click UIFrmSystem sm_Tiger_click", "show", "click UIFrmTiger sm_GetCoin_click", "wait 1", "show");
		screens = o.Split("== screen ==");
		Assert.Contains("lbNum[0] = +10000\n  lbNum[1] = +2", screens[1]);
		Assert.Contains("lbMsg = no VIP gift to claim", screens[2]);
		Assert.Contains("lbinfo[0] = 25kg\n  lbinfo[1] = 25,000", screens[3]);
		Assert.Contains("msg = strGetCoin 25,000", screens[4]);
		Assert.Equal((55000L, 2, (byte)0, (byte)0), (a.Coins[0], a.Bag[1], a.VipPrizeCount, a.KingHuCount));
		PlayRunner.NoException(o);
	}

	[Fact]
	public void DoATaskAndClaimItsReward()
	{
		const string Row = "UIFrmTask/TaskItemRoot/TaskItemPrb(Clone)#";
		string data = PlayRunner.NewData();
		// Row 0's prize is refused as unfinished, and row 5's do-task button opens the shop.
		// Claiming row 5 pays 500, and a repeat claim shows no tip.
		string o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_task_click", "wait 1", "click " + Row + "0 btnPrizeOnClick", "wait 1", "show",
			"click UIFrmGirlTips sm_ok_click", "click UIFrmSystem sm_task_click", "click " + Row + "5 btnDoTaskOnClick", "wait 1", "show", "click UIFrmSystem sm_task_click", "click " + Row + "5 btnPrizeOnClick",
			"wait 1", "show", "click UIFrmSystem sm_task_click", "click " + Row + "5 btnPrizeOnClick", "wait 1", "show");
		string[] screens = o.Split("== screen ==");
		Assert.Contains("lbMsg = task not finished", screens[1]);
		Assert.Contains("[UIFrmShop]", screens[2]);
		Assert.Contains("msg = strGetCoin 500", screens[3]);
		Assert.DoesNotContain("UIFrmGirlTips", screens[4]);
		Acct a = Me(o);
		// 20000 + 500; task 7 stands at 2 and task 1 has no entry.
		Assert.Equal((20500L, (byte)2, false), (a.Coins[0], a.Tasks[7], a.Tasks.ContainsKey(1)));
		PlayRunner.NoException(o);

		// A later run finds the reward already taken: no coin frame, no tip, and the balance is
		// unchanged.
		o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_task_click", "wait 1", "click " + Row + "5 btnPrizeOnClick", "wait 1", "show");
		Assert.DoesNotContain("[UIFrmGetCoin]", PlayRunner.Screen(o));
		Assert.DoesNotContain("[UIFrmGirlTips]", PlayRunner.Screen(o));
		Assert.Equal(20500L, a.Coins[0]);
	}

	[Fact]
	public async System.Threading.Tasks.Task ClaimADailyTaskReward()
	{
		string data = PlayRunner.NewData();
		Acct a = Me(PlayRunner.Run(data, "wait 6", "show"));
		using var http = new HttpClient();
		// Reports daily-task progress for this uid to the server's URL_Daytask page before the
		// client run reads it.
		var report = new FormUrlEncodedContent(new Dictionary<string, string> { ["arr0"] = "1", ["arr1"] = a.Uid + "", ["arr7"] = "1", ["arr8"] = "1,3" });
		await http.PostAsync("http://127.0.0.1:18080/URL_Daytask", report);
		// Enters room 0 and opens the daily tasks with sm_test. It selects item 1, then item 0,
		// and claims the shown prize.
		string o = PlayRunner.Run(data, "wait 6", "click UIFrmSystem sm_shop_click", "click UIFrmShop btnClose", "click UIFrmRoom sm_roomItem0", "wait 1", "click UIFrmRoomInfo sm_ok_click", "wait 3", "click UIFrmGameMatch sm_test",
			"wait 1", "show", "click UIFrmDayTask/myDayTaskItem[1] sm_click", "click UIFrmDayTask/myDayTaskItem[0] sm_click", "wait 1", "show",
			"click UIFrmDayTask sm_click_btnPrizeItem", "wait 1", "show");
		string[] screens = o.Split("== screen ==");
		// daytask3 must be listed with an empty count before daytask1, which shows a highlighted 1
		// of 3.
		Assert.Matches(@"lbTaskName = daytask3\n.*\n  lbTaskNum = \n(.*\n){1,3}  lbTaskName = daytask1\n.*\n  lbTaskNum = \[ffff00\]1\[-\]/3", screens[1]);
		Assert.Contains("lbPrizeDesc = prize 1", screens[2]);
		Assert.DoesNotContain("daytask3", screens[3]);
		// The claim adds one item 1, sets the third daily task's state to 2 and leaves the first
		// at 0.
		Assert.Equal((1, 2, 0), (a.Bag[1], fixture.Server.DayTasks[a.Uid].List[2].State, fixture.Server.DayTasks[a.Uid].List[0].State));
	}
}
