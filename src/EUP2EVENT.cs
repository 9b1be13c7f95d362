/// <summary>
/// Event enumeration whose single member PS_DEFAULT carries the value 0.
/// </summary>
public enum EUP2EVENT { PS_DEFAULT = 0 }
