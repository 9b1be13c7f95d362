/// <summary>
/// Nine prize members valued 1 to 9; each one after DaBianPao is one more than the previous.
/// </summary>
public enum ZPPrize { DaBianPao = 1, LvBaoMa, ChiBangShi, FeiQinShi, XiaoShi, BianDaShu, DaSiXi, HuoKuaiZi, LieHuo }
