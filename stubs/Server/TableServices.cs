// Stand-in for the game server's desk services: player cards (3_7), chat (3_10) and voice (3_11) relayed to the desk,
// and the items used at a desk (2_74 hooks): double card 3 (the number used multiplies the user's win in this hand),
// mute 4, flower 5, thrown object 6 (shown to the desk by 2_75).
public partial class GameServer
{
	[Tcp(3, 7)]
	void PlayerCard(Conn c, MessageDate m)
	{
		m.ReadByte();
		int uid = m.ReadInt32();
		byte site = m.ReadByte();
		Account a = TableOf(c.Account)?.Seats.FirstOrDefault(s => s?.Acc.Uid == uid)?.Acc;
		MessageDate r = Bytes(3, 7, a == null ? 0 : 1, 0, site);
		if (a == null) { c.Send(r); return; }
		r.WriteDate(0L); r.WriteDate(a.Uid); r.WriteDate(a.ChatLevel); r.WriteDate(a.PlayerType); r.WriteDate(a.DiBao);
		r.WriteDate((byte)0); r.WriteDate(0); r.WriteDate(a.GameWin); r.WriteDate(a.GameLose); r.WriteDate(a.WinNum); r.WriteDate(a.LoseNum);
		foreach (long v in a.Coins) r.WriteDate(v);
		r.WriteDate(a.Title); r.WriteDate(0L); r.WriteDate((byte)0);
		r.WriteDate((int)a.Head); r.WriteDate(a.Sex); r.WriteDate((short)a.CustomHead); r.WriteDate(a.Vip); r.WriteDate(a.KingHuKg);
		r.WriteDate(a.Sign, 120);
		foreach (Dictionary<int, int> d in new[] { a.Bag, a.Received })
		{
			r.WriteDate((short)d.Count);
			foreach (var kv in d) { r.WriteDate(kv.Key); r.WriteDate(kv.Value); }
		}
		c.Send(r);
	}

	// Desk chat and voice: the body goes back to every seat, the sender's included; a muted player's lines go nowhere.
	[Tcp(3, 10)]
	void DeskChat(Conn c, MessageDate m) => Relay(c, m);

	[Tcp(3, 11)]
	void DeskVoice(Conn c, MessageDate m) => Relay(c, m);

	void Relay(Conn c, MessageDate m)
	{
		Table t = TableOf(c.Account);
		if (t == null || c.Account.Extra.ContainsKey("muted")) return;
		MessageDate r = Msg(m.MessageCmd, m.MessageSCmd);
		r.WriteDate(m.MessageValue.Take(m.MessageSize).ToArray());
		ToAll(t, r);
	}

	string UseItem3(Conn c, ItemUse u) => DeskEffect(c, u, 0, t => t.Phase == Table.Piao && u.Num > 0);
	string UseItem4(Conn c, ItemUse u) => DeskEffect(c, u, 0, t => true);
	string UseItem5(Conn c, ItemUse u) => DeskEffect(c, u, 0, t => true);
	string UseItem6(Conn c, ItemUse u) => DeskEffect(c, u, 1, t => true);

	// 2_75 to the desk: who used the item on whom; a mute item silences its target.
	string DeskEffect(Conn c, ItemUse u, int thrown, Func<Table, bool> now)
	{
		Table t = TableOf(c.Account);
		if (t == null || !now(t)) return "not now";
		TableSeat target = t.Seats.FirstOrDefault(s => s?.Acc.Uid == u.Target);
		if (u.Item == 4 && target != null) target.Acc.Extra["muted"] = "1";
		if (u.Item == 3) Mine(c).Item2.Double = u.Num;
		MessageDate r = Msg(2, 75);
		r.WriteDate(u.Item); r.WriteDate(u.Num); r.WriteDate(0); r.WriteDate(c.Account.Uid); r.WriteDate(u.Target);
		r.WriteDate((byte)0); r.WriteDate(thrown); r.WriteDate(0);
		ToAll(t, r);
		return null;
	}
}
