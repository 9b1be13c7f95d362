/*
 * Runs Play for two or three accounts against the shared server and checks the radar map's social
 * features end to end. These are nearby players, pickups, cards, friends, text and voice chat,
 * messages, gifts, radar upgrades, the god of wealth, posted activities and venues, and the game
 * list. Assertions read the printed screens, the server's social and account state, and the chat
 * history files Play writes under its data folder. A separate test checks how a chat history
 * record merges a received message.
 */
extern alias server;
using Xunit;
using GameServer = server::GameServer;

// The radar map and its social panels, with two accounts (A and B, each a Play with its own data folder).
[Collection("Server")]
public class SocialTests
{
	readonly ServerFixture fixture;
	public SocialTests(ServerFixture fixture)
	{
		this.fixture = fixture;
		// xUnit builds the class anew for each test, so every test starts with no socials or
		// posts; the clearing is done under the server lock.
		lock (Server.Lock) { Server.Socials.Clear(); Server.Posts.Clear(); }
	}
	GameServer Server => fixture.Server;

	const string Radar = "click UIFrmSystem sm_leida_click";

	// Runs Play with the radar map open; returns the output (no exception logged) and the newest account's uid.
	(string Out, int Uid) Play(string data, params string[] lines)
	{
		// Each run first waits, opens the radar map and waits again before the test's own lines.
		string o = PlayRunner.Run(data, ["wait 6", Radar, "wait 4", .. lines]);
		PlayRunner.NoException(o);
		// The run's account is taken to be the one with the highest uid on the server.
		return (o, Server.Accounts.Keys.Max());
	}

	static string[] Screens(string o) => o.Split("== screen ==").Skip(1).ToArray();

	/// <summary>
	/// The chat history with one friend is a file named by the friend's uid, inside a folder named
	/// by the player's own uid.
	/// </summary>
	static string History(string data, int uid, int friend) => File.ReadAllText(Path.Combine(data, "jalrevexdata1", uid.ToString(), friend.ToString()));

	// 47 map and nearby, 56 pickups, 55 card, 49 add from the nearby list and from a message, 48 friend list, 51 text chat, 52 messages.
	[Fact]
	public void NearbyPlayerPickupCardFriendChatAndMessages()
	{
		string da = PlayRunner.NewData(), db = PlayRunner.NewData();
		var (_, a) = Play(da);
		Assert.True(Server.Socials[a].Placed);
		string nickA = Server.Accounts[a].Nick;
		lock (Server.Lock)
		{
			// A third account, Lily, is placed 0.001 degrees from the server's IP location on Y,
			// about 111 metres, the distance B's nearby list shows.
			var c = Server.NewAccount();
			(c.Nick, c.Sex) = ("Lily", 2);
			var sc = Server.S(c.Uid);
			(sc.X, sc.Y, sc.Placed) = (Server.IpX, Server.IpY + 0.001, true);
			// Set to 1 for the pickup check, and set back to 3 once B's run is over.
			Server.RadarLevels[0][1] = 1;
		}
		var (ob, b) = Play(db, "click RightPanel sm_click_nv", "click MyFriendPanel/NearItems[0] sm_click", "click NearBtns sm_click_btn1", "wait 1", "show",
			"click RightPanel sm_click_nan", "click UiFrmNewLBS sm_click_MapZoomIn", "wait 3", "show",
			"click MyFriendPanel/NearItems[0] sm_click", "click NearBtns sm_click_btn0", "wait 1", "show",
			"click MyFriendPanel/NearItems[0] sm_click", "click NearBtns sm_click_btn0", "wait 1", "show",
			"click MyFriendPanel/NearItems[0] sm_click", "click NearBtns sm_click_btn1", "wait 1", "show",
			"click MyFriendPanel/NearItems[0] sm_click", "click NearBtns sm_click_btn2", "click Confirm sm_click_yes", "wait 2", "show",
			"click MyFriendPanel/MyFriendItems[0] sm_click", "click FriendBtns sm_click_btn2", "wait 0.5",
			"set ChatTip/myInput υσξ", "click ChatTip sm_click_SendChat", "set ChatTip/myInput hello A", "click ChatTip sm_click_SendChat", "wait 1", "show");
		// The first screen comes from the female filter; the slice then drops it, so the next
		// indices follow the male-filter screens in order.
		string[] screens = Screens(ob);
		Assert.Contains("[InfoTip]\n  lbnick = Lily", screens[0]);
		Assert.Contains("[NearItem]\n  lbnick = Lily\n  lbdis = 111strMi\n  lbsex = strNv", screens[0]);
		screens = screens[1..];
		Assert.Contains("[NearItem]\n  lbnick = " + nickA + "\n  lbdis = 0strMi\n  lbsex = strNan", screens[0]);
		Assert.Contains("msg = strGetCoin 100", screens[1]);
		// A second pickup is refused and the radar upgrade dialog opens instead; the one accepted
		// pickup adds 100 coins to B's start coins.
		Assert.Contains("[LeiDaUp]", screens[2]);
		Assert.Contains("lbshengji = strNoJianJinBi\\nstrLeiDaUp3", screens[2]);
		Server.RadarLevels[0][1] = 3;
		Assert.Equal(Server.StartCoins + 100, Server.Accounts[b].Coins[0]);
		Assert.Contains("[InfoTip]\n  lbnick = " + nickA, screens[3]);
		Assert.Contains("[MyFriendItem]\n  lbnick = " + nickA, screens[4]);
		Assert.Equal([a], Server.Socials[b].Friends);
		Assert.Contains("lbsms1 = hello A", screens[5]);
		// The separator-only text added nothing: A's inbox holds just the one message, its fields
		// joined by the separator with B's uid among them.
		Assert.Single(Server.Socials[a].Inbox);
		Assert.Contains("υσξhello Aυσξ" + b + "υσξ", Server.Socials[a].Inbox[0].Sms);
		// History files hold JSON text, so escape sequences are turned back into characters before
		// searching.
		Assert.Contains("hello A", System.Text.RegularExpressions.Regex.Unescape(History(db, b, a)));

		// A opens the message, adds B from it, replies and deletes the message.
		var (oa, _) = Play(da, "click UiFrmNewLBS sm_click_Email", "wait 1", "click Email/MsgItems[0]", "wait 0.5", "show",
			"click MsgTip sm_click_add", "wait 1.5", "click MsgTip sm_click_huifu", "set MsgTip/myInput hi B", "click MsgTip sm_click_sendsms", "wait 1", "click MsgTip sm_click_del", "wait 1", "show");
		screens = Screens(oa);
		Assert.Contains("[MsgTip]\n  lbnick = " + Server.Accounts[b].Nick + "\n  lbid = " + b, screens[0]);
		Assert.Contains("lbmsg = hello A", screens[0]);
		Assert.Contains("lbtip = message deleted", screens[1]);
		Assert.Empty(Server.Socials[a].Inbox);
		Assert.Equal([b], Server.Socials[a].Friends);
		Assert.Contains("υσξhi Bυσξ", Server.Socials[b].Inbox.Single().Sms);
		string history = System.Text.RegularExpressions.Regex.Unescape(History(da, a, b));
		Assert.Contains("hello A", history);
		Assert.Contains("hi B", history);
		// B's next chat lists the messages kept in both directions; a text holding a lone σ is
		// sent whole.
		string chat = PlayRunner.Screen(Play(db, "click MyFriendPanel Sm_click_Friend", "wait 1", "click MyFriendPanel/MyFriendItems[0] sm_click", "click FriendBtns sm_click_btn2", "wait 1",
			"set ChatTip/myInput hi σ B", "click ChatTip sm_click_SendChat", "wait 1", "show").Out);
		Assert.Contains("lbsms0 = hi B", chat);
		Assert.Contains("lbsms1 = hello A", chat);
		Assert.Contains("lbsms1 = hi σ B", chat);
	}

	// 49 add by ID (and an unknown ID), 53 gifts (not owned opens the shop, bought there for coins; a Flower and an Egg are sent), 55 card with gift counts,
	// 54 sent gifts and claiming the received ones, 50 remove a friend.
	[Fact]
	public void AddByIdGiftCardClaimAndRemove()
	{
		string da = PlayRunner.NewData(), db = PlayRunner.NewData();
		int a = Play(da).Uid;
		// B first looks up an ID no account has, then A's uid, and adds A.
		var (ob, b) = Play(db, "click RightPanel Sm_click_AddUid", "set AddUid/input 99999999", "click AddUid sm_click_find", "wait 1", "show",
			"set AddUid/input " + a, "click AddUid sm_click_find", "wait 1", "show", "click AddUid sm_click_add", "click Confirm sm_click_yes", "wait 2",
			"click MyFriendPanel/MyFriendItems[0] sm_click", "click FriendBtns sm_click_btn3", "click Gift/myGiftItem[0] sm_click", "wait 0.5", "show",
			"click UIFrmShopBuyItem btnAdd", "click UIFrmShopBuyItem btnBuyItem", "wait 1",
			"click MyFriendPanel/MyFriendItems[0] sm_click", "click FriendBtns sm_click_btn3", "click Gift/myGiftItem[1] sm_click", "wait 0.5", "click UIFrmShopBuyItem btnBuyItem", "wait 1");
		string[] s = Screens(ob);
		Assert.Contains("[AddUid]\n  lbnick = no such player", s[0]);
		Assert.Contains("[AddUid]\n  lbnick = " + Server.Accounts[a].Nick, s[1]);
		Assert.Equal([a], Server.Socials[b].Friends);
		// Giving a gift B does not own opens the shop instead, where B buys it.
		Assert.Contains("[UIFrmShopBuyItem]", s[2]);

		ob = Play(db, "click MyFriendPanel Sm_click_Friend", "wait 1", "click MyFriendPanel/MyFriendItems[0] sm_click", "click FriendBtns sm_click_btn3", "click Gift/myGiftItem[0] sm_click", "wait 0.3", "show",
			"click Gift sm_confirm", "wait 1.5", "show", "click MyFriendPanel/MyFriendItems[0] sm_click", "click FriendBtns sm_click_btn3", "click Gift/myGiftItem[1] sm_click", "wait 0.5", "click Gift sm_confirm", "wait 1.5", "click UiFrmNewLBS sm_click_Email", "wait 1", "click Email sm_click_Sendgift", "wait 1", "show",
			"click MyFriendPanel/MyFriendItems[0] sm_click", "click FriendBtns sm_click_btn4", "click Confirm sm_click_yes", "wait 2", "show").Out;
		s = Screens(ob);
		string nickA = Server.Accounts[a].Nick;
		Assert.Contains("lbGiftName = gifttips Flower " + nickA, s[0]);
		Assert.Contains("lbtip = gift sent", s[1]);
		Assert.Contains("lbmsg = strSendTo" + nickA, s[2]);
		// Sent gifts are recorded in B's own gift_send file, naming A as the receiver.
		Assert.Contains("\"ToUid\":\"" + a + "\"", File.ReadAllText(Path.Combine(db, "jalrevexdata1", b.ToString(), "gift_send" + b)));
		Assert.DoesNotContain("lbnick = " + nickA, s[3]);
		// B's bag still holds one of tool 5 after sending, and A has one pending gift each of
		// tools 5 and 6.
		Assert.Equal(1, Server.Accounts[b].Bag[5]);
		Assert.Equal([5, 6], Server.Socials[a].Gifts.Select(g => g.Tool).Order());
		// Split gives one more part than there are matches, so subtracting 1 counts them: exactly
		// two sends are listed.
		Assert.Equal(2, s[2].Split("lbmsg = strSendTo" + nickA).Length - 1);
		Assert.Empty(Server.Socials[b].Friends);

		string oa = Play(da, "click UiFrmNewLBS sm_click_Email", "wait 1", "click Email sm_click_gift", "wait 0.5", "click Email/GiftListItems[0]", "wait 0.5", "show",
			"click GiftTip sm_click_Shouqu", "wait 1.5", "show",
			"click Email/GiftListItems[0]", "wait 0.5", "click GiftTip sm_click_Shouqu", "wait 1.5").Out;
		s = Screens(oa);
		Assert.Contains("[GiftTip]\n  lbnick = " + Server.Accounts[b].Nick, s[0]);
		Assert.Contains("lbtip = strShouLiwu Flower desc2", s[1]);
		// Claiming both gifts empties A's pending list and adds one to each received count.
		Assert.Empty(Server.Socials[a].Gifts);
		Assert.Equal((1, 1), (Server.Accounts[a].Received[5], Server.Accounts[a].Received[6]));
	}

	// 57 radar upgrade (and refused for coins), 58 god of wealth (win, lose, limit), 59 activities, 60 venues, 61 game list.
	[Fact]
	public void RadarUpgradeGodPostsVenuesAndGames()
	{
		string d = PlayRunner.NewData();
		// GodOdds 1 makes the god of wealth pay, and 10000 start coins leave too little for the
		// VIP venue post; the finally restores 20000.
		Server.GodOdds = 1;
		Server.StartCoins = 10000;
		string o; int u;
		try { (o, u) = Play(d, "click RightPanel sm_click_Upleida", "click LeiDaUp sm_click_ConfirmL1", "click LeiDaUp sm_click_btn1", "wait 1", "show",
			"click UiFrmNewLBS sm_click_caishen", "click Caishen btnBai", "wait 2.5", "show",
			"click MyFriendPanel sm_click_FBHD", "click LbsbtnActivity sm_p0Confirm", "click LbsbtnActivity btnsendSms", "show",
			"set LbsbtnActivity/inputName Party", "set LbsbtnActivity/inputphone 13800000000", "set LbsbtnActivity/inputdizhi Here",
			"set LbsbtnActivity/inputSend Come along", "click LbsbtnActivity btnsendSms", "wait 1.5",
			"click UiFrmNewLBS sm_click_HD", "wait 1.5", "click MyFriendPanel/HDItems[0] sm_click", "show",
			"click MyFriendPanel sm_click_FBVIP", "click FBQPSVIP sm_p0Confirm", "set FBQPSVIP/inputName Club", "set FBQPSVIP/inputphone 13800000001",
			"set FBQPSVIP/inputdizhi There", "set FBQPSVIP/inputSend VIP room", "click FBQPSVIP btnsendSms", "show", "wait 6", "show"); }
		finally { Server.StartCoins = 20000; }
		string[] s = Screens(o);
		Assert.Contains("lbcoin = 2coinScale_4coinNameList_0", s[0]);
		Assert.Contains("lbnomoney = coinNameList_0strBuZu", s[0]);
		Assert.Equal(1, Server.Socials[u].Radar);
		s = s[1..];
		// The god's win is one of 2000, 4000, 6000 or 8000.
		Assert.Matches("lbbingo = [2468]000coinNameList_0", s[0]);
		Assert.Contains("[UIFrmGetCoin]", s[0]);
		Assert.Contains("lbtip = strShuruHDName", s[1]);
		Assert.Contains("[HDTip]\n  lbname = Party", s[2]);
		Assert.Contains("lbtip = coinNameList_0strBuZu", s[3]);
		Assert.DoesNotContain("lbtip = coinNameList_0strBuZu", s[4]); // the tip was shown for 5 seconds
		var act = Server.Posts.Single(x => x.Uid == u);
		Assert.Equal(("Party", 0, 86400), (act.Name, act.Type, act.End - act.Time));
		long won = long.Parse(System.Text.RegularExpressions.Regex.Match(s[0], "lbbingo = (\\d+)").Groups[1].Value);
		// For a win of 4000 the balance is 10000 - 2000 + 4000 - 10000 = 2000.
		Assert.Equal(10000 - 2000 + won - 10000, Server.Accounts[u].Coins[0]);

		// Between runs the server's state is edited directly: plenty of coins, a god that does not
		// pay, and a god count of 4.
		Server.Accounts[u].Coins[0] = 2000000;
		Server.GodOdds = 0;
		Server.Socials[u].Gods = 4;
		s = Screens(PlayRunner.Run(d, "wait 6", Radar, "wait 4", "click RightPanel sm_click_Upleida", "click LeiDaUp sm_click_ConfirmL1", "click LeiDaUp sm_click_btn1", "wait 1.5",
			"click UiFrmNewLBS sm_click_caishen", "click Caishen btnBai", "wait 2.5", "show",
			"click Caishen btnBai", "wait 2.5", "show",
			"click MyFriendPanel sm_click_FBVIP", "click FBQPSVIP sm_p0Confirm", "set FBQPSVIP/inputName Club", "set FBQPSVIP/inputphone 13800000001",
			"set FBQPSVIP/inputdizhi There", "set FBQPSVIP/inputSend VIP room", "click FBQPSVIP btnsendSms", "wait 1.5",
			"click UiFrmNewLBS sm_click_QPS", "wait 1.5", "click MyFriendPanel/QPSItems[0] sm_click", "show",
			"click UiFrmNewLBS sm_click_Game", "wait 2", "show"));
		Assert.Contains("lbbingo = no luck this time", s[0]);
		// With Gods at 4, the second prayer gets the limit tip.
		Assert.Contains("lbnomoeny = strCTip2 \\n", s[1]);
		Assert.Equal(1, Server.Posts.Single(x => x.Uid == u && x.Name == "Club").Type);
		Assert.Equal(2, Server.Socials[u].Radar);
		// Three charges came off: 2000000 - 20000 - 2000 - 300000 = 1678000.
		Assert.Equal(2000000 - 20000 - 2000 - 300000, Server.Accounts[u].Coins[0]);
		Assert.Contains("[QPSTip]\n  lbnick = Club\n  lbphone = 13800000001", s[2]);
		Assert.Contains("lbnick = Venue A", s[2]);
		Assert.Contains("lbgame = Mahjong\n  lbNum = 1", s[3]);
		Assert.Contains("lbguanggao = Other games\\nPlay with your friends", s[3]);
	}

	// 51 voice: a VIP records (the stand-in microphone), the clip is uploaded and sent; the other side downloads and plays it.
	[Fact]
	public void VoiceChat()
	{
		string da = PlayRunner.NewData(), db = PlayRunner.NewData();
		int a = Play(da).Uid;
		int b = Play(db).Uid;
		// Vip 1000 lets B record voice.
		Server.Accounts[b].Vip = 1000;
		// Builds a ten-field message text joined by the separator, with the time as the fourth
		// field, the text fifth and B's uid sixth.
		string M10(int t, string text) => string.Join("υσξ", "nick", "0", "0", t, text, b, "0", "0", "1", "null");
		int now = (int)DateTimeOffset.Now.ToUnixTimeSeconds();
		Directory.CreateDirectory(Path.Combine(db, "jalrevexdata1", b.ToString()));
		// B's history with A is seeded with one message eight days old and one a day old.
		File.WriteAllText(Path.Combine(db, "jalrevexdata1", b.ToString(), a.ToString()), LitJson.JsonMapper.ToJson(new Smsdetail { fuid = a.ToString(),
			msgs = [new smstotime { msg = M10(now - 8 * 86400, "last week"), ToOrRecive = "To", stime = (now - 8 * 86400).ToString() }, new smstotime { msg = M10(now - 86400, "yesterday"), ToOrRecive = "To", stime = (now - 86400).ToString() }] }));
		string ob = Play(db, "click RightPanel Sm_click_AddUid", "set AddUid/input " + a, "click AddUid sm_click_find", "wait 1", "click AddUid sm_click_add",
			"click Confirm sm_click_yes", "wait 2", "click MyFriendPanel/MyFriendItems[0] sm_click", "click FriendBtns sm_click_btn2", "wait 0.5",
			"click ChatTip sm_click_yuyin", "click ChatTip Begin_RecordSound", "wait 8", "show").Out;
		string oa = Play(da, "click UiFrmNewLBS sm_click_Email", "wait 1", "show", "click Email/MsgItems[0]", "wait 0.5", "click MsgTip sm_yuyin", "wait 2", "show").Out;
		Assert.Contains("lbsms1 = strBoFangYuYin", Screens(ob)[0]);
		Assert.Contains("lbsms1 = yesterday", Screens(ob)[0]);
		string clip = Server.WebBase + "/Voice/" + b + "_", history = System.Text.RegularExpressions.Regex.Unescape(History(db, b, a));
		Assert.Contains(clip, history);
		Assert.Contains("yesterday", history);
		// After B's run the eight-day-old entry is gone and the day-old one stays.
		Assert.DoesNotContain("last week", history);
		string[] s = Screens(oa);
		Assert.Contains("lbmsg = strYuYin", s[0]);
		Assert.Contains("[MsgTip]\n  lbnick = " + Server.Accounts[b].Nick, s[1]);
		Assert.Contains("lbmsg = strBoFangYuYin1", s[1]);
		// A's output logs the download: the clip URL ending in 0, and a byte count equal to the
		// clip the server stored under b_0.
		Assert.Contains("url=" + clip + "0www.bytes=" + Server.Voices[b + "_0"].Length, oa);
	}
}

// The chat history record of a friend: OperWWW.MergerJson adds a received message once.
public class ChatHistoryTests
{
	[Fact]
	public void MergerJsonAddsEachMessageOnce()
	{
		// OperWWW is a Unity component, so it is added to a new GameObject rather than
		// constructed.
		OperWWW w = new UnityEngine.GameObject().AddComponent<OperWWW>();
		string sms = string.Join("υσξ", "nick", "0", "0", "100", "hi", "7", "0", "0", "1", "null");
		// With no history yet, a record is made for the sender holding just this message.
		Smsdetail first = LitJson.JsonMapper.ToObject<Smsdetail>(w.MergerJson(new Msginfo { fuid = "7", sms = sms, stime = "100" }, null));
		Assert.Equal(("7", sms, "100"), (first.fuid, first.msgs.Single().msg, first.msgs[0].stime));
		// The same message with the same time is not added again.
		Assert.Single(LitJson.JsonMapper.ToObject<Smsdetail>(w.MergerJson(new Msginfo { fuid = "7", sms = sms, stime = "100" }, first)).msgs);
		// A new time is appended after the first: 100, then 200.
		Smsdetail two = LitJson.JsonMapper.ToObject<Smsdetail>(w.MergerJson(new Msginfo { fuid = "7", sms = sms, stime = "200" }, first));
		Assert.Equal(["100", "200"], two.msgs.Select(m => m.stime));
		// A message from a uid other than the record's yields null.
		Assert.Null(w.MergerJson(new Msginfo { fuid = "8", sms = sms, stime = "300" }, two));
	}
}
