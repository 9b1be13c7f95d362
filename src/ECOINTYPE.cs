/// <summary>
/// Coin type enumeration whose single member CT_CASH has the value 0.
/// </summary>
public enum ECOINTYPE { CT_CASH = 0 }
