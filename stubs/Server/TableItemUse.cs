// Stand-in for the item-use route (2_74), only as far as the desk needs it: its owner is the money area (jobs-money,
// Money.cs, which calls the same UseItem<id> hooks). Drop this file when merging with it.
using System.Reflection;

public record ItemUse(int Item, int Num, byte UseType, int Target, int Site, string Text);

public partial class GameServer
{
	[Tcp(2, 74)]
	void UseItem(Conn c, MessageDate m)
	{
		Account a = c.Account;
		ItemUse u = new(m.ReadInt32(), m.ReadInt32(), m.ReadByte(), m.ReadInt32(), m.ReadInt32(), m.ReadUTf8String(m.ReadInt32()));
		string err = u.Num <= 0 || a.Bag.GetValueOrDefault(u.Item) < u.Num ? "not enough items"
			: (string)GetType().GetMethod("UseItem" + u.Item, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(this, new object[] { c, u });
		if (err == null && (a.Bag[u.Item] -= u.Num) == 0) a.Bag.Remove(u.Item);
		MessageDate r = Msg(2, 74);
		r.WriteDate((byte)(err == null ? 1 : 2));
		r.WriteDate(u.Item); r.WriteDate(u.Num); r.WriteDate(u.UseType); r.WriteDate(u.Target);
		if (err != null) Text(r, err);
		c.Send(r);
	}
}
