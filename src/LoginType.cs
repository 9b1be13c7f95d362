/// <summary>
/// Login type enumeration whose single member LoginType_Normal has the value 0.
/// </summary>
public enum LoginType { LoginType_Normal = 0 }
