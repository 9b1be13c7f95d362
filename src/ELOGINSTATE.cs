/// <summary>
/// Login state enumeration whose single member LS_DEFAULT has the value 0.
/// </summary>
public enum ELOGINSTATE { LS_DEFAULT = 0 }
