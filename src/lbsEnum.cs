/// <summary>
/// Three members valued 1 to 3; 0 has no name.
/// </summary>
public enum lbsEnum { GetCoin = 1, GetBonus = 2, Cishushangxian = 3 }
