extern alias server;
using System.Net.Http;
using System.Text.Json;
using Xunit;
using GameServer = server::GameServer;

[Collection("Server")]
public class ServerLoginTests
{
	static MessageDate Req(int cmd, int scmd, int uid = 0, int token = 0)
	{
		var m = new MessageDate();
		m.InitMessageHead((ushort)cmd, (ushort)scmd, 1024, uid, token);
		return m;
	}

	static MessageDate Ask(clientSocket s, MessageDate m)
	{
		s.SendMessage(m);
		return NetTests.Wait(s.pre_Decode);
	}

	static clientSocket Connect(int port)
	{
		var s = new clientSocket("127.0.0.1", port, port == 4002 ? 1 : 2);
		s.SockConnect();
		return s;
	}

	static MessageDate Login(string name, string hash)
	{
		MessageDate m = Req(1, 1);
		m.WriteDate(name, 32); m.WriteDate(hash, 32); m.WriteDate((short)1); m.WriteDate("", 32);
		m.WriteDate((byte)2); m.WriteDate(1); m.WriteDate(258); m.WriteDate((byte)2); m.WriteDate((byte)0);
		m.WriteDate((short)269); m.WriteDate(0); m.WriteDate("device", 50);
		return Ask(Connect(4002), m);
	}

	static async System.Threading.Tasks.Task<Dictionary<string, string>> Post(HttpClient http, string path, Dictionary<string, string> form)
	{
		var reply = await http.PostAsync("http://127.0.0.1:18080/" + path, new FormUrlEncodedContent(form));
		return JsonSerializer.Deserialize<Dictionary<string, string>>(await reply.Content.ReadAsStringAsync());
	}

	[Fact]
	public async System.Threading.Tasks.Task GuestRegistersLogsInReachesTheHallAndTakesOverItsSession()
	{
		try
		{
			using var http = new HttpClient();
			Assert.Equal("0", await http.GetStringAsync("http://127.0.0.1:18080/ConfigCheck?gameid=1&ver=1&fid=0"));
			var guest = await Post(http, "URL_AUTOREGEST_INFO", new() { ["type"] = "2", ["sp"] = "1", ["gameid"] = "1" });
			string name = guest["uid"], hash = MessageDate.JalrevexPwdMd5(guest["pwd"]);
			var reg = await Post(http, "REG_URL", new() { ["uname"] = name, ["nick"] = guest["nick"], ["sp"] = "1", ["pwd"] = hash, ["sex"] = "1", ["head"] = "0" });
			Assert.Equal(("0", name), (reg["ret"], reg["uname"]));

			Assert.Equal(6, Login(name, MessageDate.JalrevexPwdMd5("wrong")).ReadByte());
			MessageDate r = Login(name, hash);
			Assert.Equal((1, 294), (r.ReadByte(), (int)r.MessageSize));
			r.ReadInt32();
			int token = r.ReadInt32();
			Assert.Equal(guest["nick"], r.ReadUTf8String(32).TrimEnd('\0'));
			int uid = r.ReadInt32();
			Assert.Equal(20000, r.ReadInt64());
			Assert.Equal((0x0100007F, 0x0100007F, 4003), (BitConverter.ToInt32(r.MessageValue, 135), BitConverter.ToInt32(r.MessageValue, 139), BitConverter.ToInt32(r.MessageValue, 143)));
			Assert.NotEqual(0, BitConverter.ToInt32(r.MessageValue, 147));

			clientSocket game = Connect(4003);
			MessageDate g = Req(2, 1, uid, token ^ unchecked((int)0xFF00FFFF));
			g.WriteDate(1); g.WriteDate(1); g.WriteDate(name, 32); g.WriteDate(hash, 32); g.WriteDate(new byte[] { 2, 0, 0, 0, 2 }); g.WriteDate(258);
			r = Ask(game, g);
			Assert.Equal((1, 164), (r.ReadByte(), (int)r.MessageSize));
			r.ReadInt32(); r.ReadUTf8String(32);
			Assert.Equal(uid, r.ReadInt32());
			MessageDate rooms = Req(2, 10);
			rooms.WriteDate((byte)1);
			r = Ask(game, rooms);
			Assert.Equal((3, 1, 100), (r.ReadByte(), r.ReadInt32(), BitConverter.ToInt32(r.MessageValue, 7)));
			foreach (var (cmd, scmd, size) in new[] { (2, 12, 397), (2, 33, 18), (2, 32, 9), (2, 60, 38), (2, 73, 8), (3, 5, 141), (100, 1, 8) })
			{
				MessageDate q = Req(cmd, scmd);
				q.WriteDate(1);
				Assert.Equal(size, Ask(game, q).MessageSize);
			}

			clientSocket second = Connect(4002);
			MessageDate l = Req(1, 1);
			l.WriteDate(name, 32); l.WriteDate(hash, 32); l.WriteDate(new byte[101]);
			Assert.Equal(3, Ask(second, l).ReadByte());
			MessageDate kick = Req(1, 2);
			kick.WriteDate((byte)1);
			Assert.Equal(1, Ask(second, kick).MessageValue[2]);
			MessageDate kicked = NetTests.Wait(game.pre_Decode);
			Assert.Equal((2, 2), (kicked.MessageCmd, kicked.MessageSCmd));
			Assert.Equal(1, Login(name, hash).ReadByte());
		}
		finally
		{
		}
	}
}
