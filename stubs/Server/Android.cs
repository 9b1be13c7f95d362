// Stand-in for the web service's app-version check (Android) and for the game server's side of a paid Android
// purchase: the recharge notice 3_5 type 3, the gift-pack notice 3_8 and the conversion of the beans 2_77. Nothing here
// takes a payment.
public partial class GameServer
{
	public int AppVercode = 2;
	public string ShareText = "Come and play mahjong with me";

	[Web("URL_CheckVer")]
	object CheckVer(WebRequest r) =>
		$"<root><data upstate=\"{(int.Parse(r["vercode"]) < AppVercode ? 2 : 0)}\" url=\"{WebBase}/URL_UpdateVer?vercode={AppVercode}\" title=\"version {AppVercode}\"/>"
		+ $"<share msg=\"{ShareText}\" surl=\"\"/></root>";

	// A recharge the billing reported paid: beans (coin type 1) credited, then 3_5 type 3.
	public void Recharge(Account a, long beans)
	{
		a.Coins[1] += beans;
		Push(a.Uid, MoneyRecord(a, 3, 1, beans));
	}

	// A gift pack the billing reported paid: no longer offered, then 3_8.
	public void GiftPack(Account a, int id)
	{
		a.Extra["pack1"] = id.ToString();
		MessageDate r = Msg(3, 8);
		r.WriteDate((byte)1);
		r.WriteDate(id);
		r.WriteDate(1);
		Push(a.Uid, r);
	}

	// Converts beans into coins at the pay list's rate (after a paid recharge): ret 1 with both amounts, else 0; then a text.
	[Tcp(2, 77)]
	void ConvertBeans(Conn c, MessageDate m)
	{
		Account a = c.Account;
		byte ct = m.ReadByte();
		int v = m.ReadInt32();
		bool ok = ct == 1 && v > 0 && a.Coins[1] >= v;
		long coins = ok ? (long)v * CoinsPerBean : 0;
		a.Coins[1] -= ok ? v : 0;
		a.Coins[0] += coins;
		byte[] text = System.Text.Encoding.UTF8.GetBytes(ok ? v + " beans converted into " + coins + " coins" : "not enough beans");
		MessageDate r = Msg(2, 77);
		r.WriteDate((byte)(ok ? 1 : 0));
		r.WriteDate(ct);
		r.WriteDate(v);
		r.WriteDate((byte)0);
		r.WriteDate(coins);
		r.WriteDate(text.Length);
		r.WriteDate(text);
		c.Send(r);
	}
}
