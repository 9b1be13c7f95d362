extern alias server;
using System.Net;
using System.Net.Sockets;
using Xunit;
using Acct = server::Account;
using Conn = server::Conn;
using GameServer = server::GameServer;
using Msg = server::MessageDate;

// The server's safe box, purchase and item-use rules, including the refusals the client never asks for.
public class MoneyRulesTests
{
	readonly GameServer s = new(GameServer.FindResources(null)) { Log = _ => { } };

	// Runs the server's handler of a request from account a; returns the reply.
	Msg Ask(Acct a, int cmd, int scmd, Action<Msg> body)
	{
		var m = new Msg();
		m.InitMessageHead((ushort)cmd, (ushort)scmd, 1024, a.Uid, 0);
		body(m);
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		using var client = new TcpClient();
		client.Connect((IPEndPoint)l.LocalEndpoint);
		using var peer = l.AcceptTcpClient();
		l.Stop();
		s.TcpHandlers[(cmd, scmd)](new Conn(client, true) { Account = a }, Msg.ReadFrom(new MemoryStream(m.ToBytes())));
		return Msg.ReadFrom(peer.GetStream());
	}

	[Fact]
	public void SafeBoxRefusesWhatTheAccountCannotDo()
	{
		Acct a = s.NewAccount();
		a.Coins[0] = 5000;
		(int, int, long, long) Bank(byte opt, string pwd, string newPwd, long v)
		{
			Msg r = Ask(a, 2, 31, m => { m.WriteDate(opt); m.WriteDate(pwd, 32); m.WriteDate(newPwd, 32); m.WriteDate(v); });
			return (r.ReadByte(), r.ReadByte(), r.ReadInt64(), r.ReadInt64());
		}
		Assert.Equal((3, 2, 5000L, 0L), Bank(3, "", "", 6000));
		Assert.Equal((3, 4, 5000L, 0L), Bank(3, "", "", 1500));
		Assert.Equal((3, 4, 5000L, 0L), Bank(3, "", "", 0));
		Assert.Equal((3, 0, 2000L, 3000L), Bank(3, "", "", 3000));
		Assert.Equal((4, 3, 2000L, 3000L), Bank(4, "", "", 4000));
		Assert.Equal((2, 5, 2000L, 3000L), Bank(2, "", "", 0));
		Assert.Equal((2, 0, 2000L, 3000L), Bank(2, "", "h1", 0));
		Assert.Equal((4, 1, 2000L, 3000L), Bank(4, "", "", 1000));
		Assert.Equal((1, 1, 2000L, 3000L), Bank(1, "bad", "", 0));
		Assert.Equal((2, 1, 2000L, 3000L), Bank(2, "bad", "h2", 0));
		Assert.Equal((1, 0, 2000L, 3000L), Bank(1, "h1", "", 0));
		Assert.Equal((4, 0, 5000L, 0L), Bank(4, "h1", "", 3000));
		Assert.Equal("h1", a.BankPwd);
	}

	[Fact]
	public void PurchaseAndItemUseRefusals()
	{
		Acct a = s.NewAccount();
		a.Coins[0] = 60000;
		Msg Buy(int id, int num, byte ct) => Ask(a, 2, 76, m => { m.WriteDate(id); m.WriteDate(num); m.WriteDate(ct); });
		Msg Use(int id) => Ask(a, 2, 74, m => { m.WriteDate(id); m.WriteDate(1); m.WriteDate((byte)0); m.WriteDate(0); m.WriteDate(0); m.WriteDate(0); });
		string Text(Msg r, int at) => System.Text.Encoding.UTF8.GetString(r.MessageValue, at, r.MessageSize - at);

		Assert.Equal(101, Buy(4, 1, 1).ReadByte());
		Msg r = Buy(1, 1, 1);
		Assert.Equal((2, 1, 1, 1), (r.ReadByte(), r.ReadInt32(), r.ReadInt32(), r.ReadByte()));
		Assert.Equal("no such item", Text(r, 10));
		Assert.Equal(2, Buy(3, 0, 0).ReadByte());

		r = Buy(20, 1, 0);
		Assert.Equal((1, 20, 1, 0, 20), (r.ReadByte(), r.ReadInt32(), r.ReadInt32(), r.ReadByte(), r.ReadInt32()));
		long until = r.ReadInt64();
		Assert.Equal((10000L, (int)until), (a.Coins[0], a.Bag[20]));
		Assert.InRange(until - GameServer.Now, 30 * 86400 - 5, 30 * 86400);
		Assert.Equal(101, Buy(20, 1, 0).ReadByte());
		a.Coins[0] = 50000;
		r = Buy(20, 1, 0);
		byte[] head = new byte[14];
		r.ReadDate(ref head);
		Assert.Equal((30L * 86400, until + 30 * 86400, 0L), (r.ReadInt64(), (long)a.Bag[20], a.Coins[0]));

		r = Use(3);
		Assert.Equal(2, r.ReadByte());
		Assert.Equal("not enough items", Text(r, 14));
		Assert.Equal((1, (short)20), (Use(20).ReadByte(), a.Car));
		a.Bag[20] = GameServer.Now - 1;
		Assert.Equal(2, Use(20).ReadByte());
		a.Bag[3] = 2;
		Assert.Equal((1, 1), (Use(3).ReadByte(), a.Bag[3]));
	}

	[Fact]
	public void ReliefOnlyWhenShortAndOnceADay()
	{
		Acct a = s.NewAccount();
		a.Coins[0] = 1000;
		(int, long) Relief() { Msg r = Ask(a, 2, 30, m => { m.WriteDate((byte)1); m.WriteDate(0L); }); r.ReadByte(); return (r.ReadByte(), r.ReadInt64()); }
		Assert.Equal((1, 0L), Relief());
		a.Coins[0] = 999;
		Assert.Equal((0, s.ReliefAmount), Relief());
		Assert.Equal(999 + s.ReliefAmount, a.Coins[0]);
		a.Coins[0] = 0;
		Assert.Equal((2, 0L), Relief());
		Assert.Equal(0, a.Coins[0]);
	}
}
