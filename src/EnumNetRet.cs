/// <summary>
/// Network return code enumeration; Rscode_desk_no_full maps to the value 100.
/// </summary>
public enum EnumNetRet { Rscode_desk_no_full = 100 }
