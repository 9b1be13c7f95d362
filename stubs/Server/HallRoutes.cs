// Stand-in routes of the hall services whose owners are other areas (2_74 item use: money; URL_PrizeInfo: money): only the
// horn and the login prize are handled here. When merged with the owner's handler, drop this file and call Horn/LoginPrize there.
public partial class GameServer
{
	[Tcp(2, 74)]
	void ItemUse(Conn c, MessageDate m)
	{
		int item = m.ReadInt32(), num = m.ReadInt32();
		byte usetype = m.ReadByte();
		m.ReadInt32();
		m.ReadInt32();
		int len = m.ReadInt32();
		if (item == 1) Horn(c, num, usetype, m.ReadUTf8String(len));
	}

	[Web("URL_PrizeInfo", "3")]
	object Prize(WebRequest r) => r["arr7"] == "3" ? LoginPrize(r) : null;
}
