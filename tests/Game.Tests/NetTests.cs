/*
 * Checks the client socket against a raw loopback peer. Framed messages that arrive together or
 * split across reads are decoded one at a time, an outgoing message reaches the peer intact, a
 * closed peer is noticed, and a connect to a dead port reports failure. Every message is built by
 * one helper and checked by another, so both sides agree on its layout.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

public class NetTests
{
	static MessageDate Msg(ushort scmd, int v, string s)
	{
		var m = new MessageDate();
		m.InitMessageHead(2, scmd, 1024, 7, 9);
		// The body is 1+2+4+8 bytes, then an 8-byte fixed string, then 6 raw bytes: 29 in all, the
		// size Check expects.
		m.WriteDate((byte)1); m.WriteDate((short)-2); m.WriteDate(v); m.WriteDate(-5L);
		m.WriteDate(s, 8); m.WriteDate(Encoding.UTF8.GetBytes("tail\0x"));
		return m;
	}

	internal static T Wait<T>(Func<T> f) where T : class
	{
		// Polls for about five seconds (500 tries, 10 ms apart) and returns null if f never yields
		// a value.
		for (int i = 0; i < 500; i++) { T r = f(); if (r != null) return r; Thread.Sleep(10); }
		return null;
	}

	static void Check(MessageDate m, ushort scmd, int v, string s)
	{
		Assert.Equal((2, scmd, 29), (m.MessageCmd, m.MessageSCmd, (int)m.MessageSize));
		Assert.Equal((1, -2, v, -5L), (m.ReadByte(), m.ReadInt16(), m.ReadInt32(), m.ReadInt64()));
		Assert.Equal(s, m.ReadUTf8String(8));
		Assert.Equal("tail", m.ReadString(Encoding.UTF8));
	}

	static (clientSocket, Socket, TcpListener) Pair()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		var c = new clientSocket("127.0.0.1", ((IPEndPoint)l.LocalEndpoint).Port, 2);
		c.SockConnect();
		return (c, l.AcceptSocket(), l);
	}

	[Fact]
	public void FramesSeveralMessagesInOneReadAndOneSplitAcrossReads()
	{
		var (c, peer, l) = Pair();
		Assert.True(c.Connected);
		peer.Send(Msg(1, 100, "héllo").ToBytes().Concat(Msg(2, -3, "abcdefghij").ToBytes()).ToArray());
		Check(Wait(c.pre_Decode), 1, 100, "héllo");
		Check(Wait(c.pre_Decode), 2, -3, "abcdefgh");
		byte[] split = Msg(3, 42, "").ToBytes();
		// Five bytes cannot hold a whole frame, so decoding must keep them and yield nothing until
		// the rest arrives.
		peer.Send(split[..5]);
		Thread.Sleep(100);
		Assert.Null(c.pre_Decode());
		peer.Send(split[5..]);
		Check(Wait(c.pre_Decode), 3, 42, "");
		// Each frame is 45 bytes: the 29-byte body plus a 16-byte head.
		Assert.Equal(3 * 45, c.StateObj.totalBytesRead);

		c.SendMessage(Msg(4, 8, "up"));
		var got = MessageDate.ReadFrom(new NetworkStream(peer));
		Assert.Equal((7, 9), (got.MessageUid, got.MessageToken));
		Check(got, 4, 8, "up");
		c.DisConnect(); peer.Close(); l.Stop();
	}

	[Fact]
	public void PeerCloseTurnsConnectedFalse()
	{
		var (c, peer, l) = Pair();
		bool closed = false;
		c.SocketClose += s => closed = true;
		peer.Close();
		Assert.NotNull(Wait(() => c.Connected || !closed ? null : "closed"));
		l.Stop();
	}

	[Fact]
	public async System.Threading.Tasks.Task AsyncConnectReportsFailure()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		var c = new clientSocket("127.0.0.1", port, 1);
		var done = new TaskCompletionSource<bool>();
		c.ConnectFinish += (s, ok) => done.SetResult(ok);
		c.SockAsyncConnect();
		Assert.False(await done.Task.WaitAsync(TimeSpan.FromSeconds(6)) || c.Connected);
	}
}
