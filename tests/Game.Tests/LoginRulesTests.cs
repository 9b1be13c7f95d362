/*
 * Checks in-process how the client turns a login reply (message 1_1) into the local player and
 * login state, and how the account file keeps saved logins. Decode creates the objects the decoder
 * touches, calls the private DecodeMsg_1_1 through reflection, and captures what event_Login
 * reports. Reply writes a message header and the result byte, and the test then appends the body
 * fields in the order the decoder reads them.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// Rules the start rests on, in-process: the login reply (1_1) decoded into the local player, and the account file.
[Collection("GameRun")]
public class LoginRulesTests
{
	/// <summary>
	/// Config is loaded first because the expected keys and account ids use GameConfig.GameId.
	/// </summary>
	public LoginRulesTests() { GameConfig.ConfigInit(); }

	static (int ret, string desc) Decode(MessageDate m)
	{
		var logic = MessageLogic.instance ?? new GameObject().AddComponent<MessageLogic>();
		// When there is no instance, one is stored into the private static self field so the
		// decoder finds it.
		if (velnetraTalkingData.Self == null)
			typeof(velnetraTalkingData).GetField("self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new GameObject().AddComponent<velnetraTalkingData>());
		// Seat 0 is the local player that the reply fills.
		Desk.Players[0] ??= new Player();
		(MessageLogic.MyGameInfo.userid, MessageLogic.MyGameInfo.pwd) = ("bob", "secret");
		(int, string) got = default;
		// got stays default if the event never fires; the handler is removed in finally so a
		// throwing decode cannot leave it attached.
		Event_Login seen = (ret, p, desc) => got = (ret, desc);
		MessageLogic.event_Login += seen;
		try { typeof(MessageLogic).GetMethod("DecodeMsg_1_1", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(logic, new object[] { m }); }
		finally { MessageLogic.event_Login -= seen; }
		return got;
	}

	static MessageDate Reply(byte ret)
	{
		var m = new MessageDate();
		m.InitMessageHead(1, 1, 1024, 0, 0);
		m.WriteDate(ret);
		return m;
	}

	[Fact]
	public void LoginReplyFillsThePlayer()
	{
		Host.DataPath = Directory.CreateTempSubdirectory("rules").FullName;
		MessageDate m = Reply(1);
		m.WriteDate(1); m.WriteDate(0x12345678); m.WriteDate("Bob", 32); m.WriteDate(100042);
		// Writes seven coin slots of 1000 to 7000, which are read back through GetCoin.
		for (long i = 1; i <= 7; i++) m.WriteDate(i * 1000);
		m.WriteDate((byte)3); m.WriteDate((byte)2); m.WriteDate(0); m.WriteDate(5L); m.WriteDate(6L); m.WriteDate(0); m.WriteDate(0); m.WriteDate(0);
		m.WriteDate(0x0100007F); m.WriteDate(0x0100007F); m.WriteDate(4003); m.WriteDate(1700000000); m.WriteDate((byte)0);
		m.WriteDate(14); m.WriteDate((byte)2); m.WriteDate(1500); m.WriteDate((byte)1); m.WriteDate(0); m.WriteDate((byte)3); m.WriteDate((byte)2);
		m.WriteDate(7); m.WriteDate((short)4); m.WriteDate("my sign", 120);
		Assert.Equal(1, Decode(m).ret);
		Player p = Desk.Players[0];
		Assert.Equal(("Bob", 100042, 3, 2), (p.Nick.TrimEnd('\0'), p.Uid, p.TouX, p.sp));
		Assert.Equal(new long[] { 1000, 2000, 3000, 4000, 5000, 6000, 7000 }, Enumerable.Range(0, 7).Select(p.GetCoin));
		Assert.Equal((7, 0, 0, 7, true, 1500), (p.LoginDay, p.VipPrizeCount, p.Kinghucount, p.KingHuKG, p.IsBankPwd, MessageLogic.MinSaveMoney));
		// Newhead joins the uid and the short head value 4 as "100042_4", and pwdMd5 is
		// JalrevexPwdMd5 of the password set in MyGameInfo.
		Assert.Equal(("100042_4", "my sign", MessageDate.JalrevexPwdMd5("secret")), (p.Newhead, p.Autograph.TrimEnd('\0'), p.pwdMd5));
		Assert.Equal(p.pwdMd5, PlayerPrefs.GetString("JALREVEX_PWD" + GameConfig.GameId));
		// The token is kept XORed with 0xFF00FFFF. Login state becomes 2 on success and 100 after
		// the failing reply below.
		Assert.Equal((0x12345678 ^ unchecked((int)0xFF00FFFF), 100042, 2), (p.Token, MessageLogic.MyGameInfo.uid, MessageLogic.m_LoginState));

		m = Reply(6);
		// A failing result carries its error text as UTF-8 bytes, which the event passes on as
		// desc.
		m.WriteDate(System.Text.Encoding.UTF8.GetBytes("wrong password"));
		Assert.Equal((6, "wrong password"), Decode(m));
		Assert.Equal(100, MessageLogic.m_LoginState);
	}

	[Fact]
	public void AccountFileKeepsTheLastLoginFirstAndEachAccountOnce()
	{
		string path = Path.Combine(Directory.CreateTempSubdirectory("account").FullName, "account", "Account.xml");
		string userid = "", pwd = "", nick = "";
		int sp = 0, gameid = 0;
		var list = new AccountListInfo();
		// With no file yet, reading reports false.
		Assert.False(Account.GetUserInfoFromPubpath_Local(path, ref list, ref userid, ref pwd, ref nick, ref sp, ref gameid));
		// ann is saved twice; the file keeps a single entry for her and lists her first as the
		// last login.
		foreach (var (uid, name) in new[] { (100001, "ann"), (100002, "bob"), (100001, "ann") })
			Account.SaveAccountList(path, list, new MyInifo { uid = uid, userid = name, pwd = name + "pw", nick = name.ToUpper(), sp = 2, head = "1" });
		var read = new AccountListInfo();
		Assert.True(Account.GetUserInfoFromPubpath_Local(path, ref read, ref userid, ref pwd, ref nick, ref sp, ref gameid));
		// The password comes back hashed with JalrevexPwdMd5, and gameid is the configured GameId.
		Assert.Equal(("ann", MessageDate.JalrevexPwdMd5("annpw"), "ANN", 2, GameConfig.GameId), (userid, pwd, nick, sp, gameid));
		Assert.Equal(new[] { "ann", "bob" }, read.AccountList.Select(a => a.userid));
		Assert.Equal("bob", read.GetAccountInfoByUid(100002).userid);
	}
}
