/// <summary>
/// Three int prize-kind codes, numbered 1 to 3 in declaration order.
/// </summary>
public static class PrizeType
{
	public const int VipPrizeType = 1, TigerPrizeType = 2, LoginDayType = 3;
}
