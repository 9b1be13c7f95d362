/// <summary>
/// Tip kinds with sparse values 2, 3, 5 and 10; default 0 is unnamed.
/// </summary>
public enum TipType { TipYes = 2, TipType_3 = 3, TipType_5 = 5, tPlayerShow = 10 }
