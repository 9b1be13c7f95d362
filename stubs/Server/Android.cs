// Stand-in for the web service's app-version check (Android) and for the game server's side of a paid Android
// purchase: the recharge notice 3_5 type 3 and the gift-pack notice 3_8. Nothing here takes a payment.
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
		a.Extra["exitpack"] = id.ToString();
		MessageDate r = Msg(3, 8);
		r.WriteDate((byte)1);
		r.WriteDate(id);
		r.WriteDate(1);
		Push(a.Uid, r);
	}
}
