/// <summary>
/// Nests TypeTable1, an enum of three cost kinds valued 0 to 2.
/// </summary>
public class ShopCoinType
{
	public enum TypeTable1 { Cost_Money = 0, Cost_Money2 = 1, Cost_Vip = 2 }
}
