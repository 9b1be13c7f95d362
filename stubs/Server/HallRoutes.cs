// Stand-in for the item use (2_74) and login prize (URL_PrizeInfo arr7 3) routes, only as far as the hall services need them:
// their owner is the money area (jobs-money, Money.cs). When merged with it, drop this file; the login prize there adds
// arr12 = ExitPack(account).
public record ItemUse(int Item, int Num, byte UseType, int Target, int Site, string Text);

public partial class GameServer
{
	[Tcp(2, 74)]
	void UseItem(Conn c, MessageDate m)
	{
		Account a = c.Account;
		ItemUse u = new(m.ReadInt32(), m.ReadInt32(), m.ReadByte(), m.ReadInt32(), m.ReadInt32(), m.ReadUTf8String(m.ReadInt32()));
		string err = u.Item != 1 ? "no such item" : u.Num <= 0 || a.Bag.GetValueOrDefault(1) < u.Num ? "not enough items" : UseItem1(c, u);
		if (err == null && (a.Bag[1] -= u.Num) == 0) a.Bag.Remove(1);
		MessageDate r = Msg(2, 74);
		r.WriteDate((byte)(err == null ? 1 : 2));
		r.WriteDate(u.Item);
		r.WriteDate(u.Num);
		r.WriteDate(u.UseType);
		r.WriteDate(u.Target);
		if (err != null) Text(r, err);
		c.Send(r);
	}

	[Web("URL_PrizeInfo", "3")]
	object Prize(WebRequest r) => r["arr7"] != "3" ? null : Json(new { result = "0", msg = "", arr7 = "3", arr8 = r["arr8"], arr12 = ExitPack(Accounts[int.Parse(r["arr1"])]) });
}
