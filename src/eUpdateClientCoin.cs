/// <summary>
/// One member, ECOIN_ADD, valued 1; the default value 0 is unnamed.
/// </summary>
public enum eUpdateClientCoin { ECOIN_ADD = 1 }
